/*
 * Holds a single integer, useCount, and has no behaviour.
 */
using System.Web;

public class AllUseDiamondData
{
    public int useCount;
}
