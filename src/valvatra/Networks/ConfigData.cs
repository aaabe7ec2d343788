/*
 * Serializable holder for an integer multiple and integer StartDate and EndtDate.
 */
using System;
using System.Web;
[Serializable]
public class ConfigRevData
{

    public int multiple;

    public int StartDate;

    public int EndtDate;
}
