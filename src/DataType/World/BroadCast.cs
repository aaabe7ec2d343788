/*
 * MsgRaw copies content and type from a parsed dictionary; both keys must exist and be non-null.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
public class MsgRaw
{
    public string content;
    public string type;

    public MsgRaw(Dictionary<string, object> obj)
    {
        content = obj["content"].ToString();
        type = obj["type"].ToString();
    }

}
