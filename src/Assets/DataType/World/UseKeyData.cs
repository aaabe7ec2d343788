/*
 * Serializable holder for a single integer code.
 */
using System;
using System.Web;
[Serializable]
public class UseKeyData
{
    public int code;
}
