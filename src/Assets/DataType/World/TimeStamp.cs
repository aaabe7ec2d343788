/*
 * Holds a single long timestamp field and nothing more.
 */
using UnityEngine;
using MiniJSON;
public class TimeStamp
{

    public long timestamp;
}
