/*
 * Holds an integer code, id and uid strings, and an integer timestamp.
 */
using UnityEngine;

public class LoginR
{
    public int code;
    public string id;
    public string uid;
    public int timestamp;

}
