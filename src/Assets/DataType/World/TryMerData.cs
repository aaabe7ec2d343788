/*
 * Serializable holder for an mid string and integer Start and End values.
 */
using System;
using System.Web;
[Serializable]
public class TryMerRevData
{
    public string mid;
    public int Start;
    public int End;
}
