/*
 * Holds a single integer rank value and has no behaviour.
 */
using System.Web;

public class OnPlayerRank
{
    public int rank;
}
