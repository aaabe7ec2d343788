/*
 * Pairs an eventname string with its args, kept as a TinyJSON Variant.
 */
using System;
using System.Web;
using TinyJSON;
[Serializable]
public class PushRevData
{
    public string eventname;
    public Variant args;
}
