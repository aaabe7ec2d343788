/*
 * Holds a single isFirst value, typed as a string rather than bool.
 */
using System.Web;

public class FirstList
{
    public string isFirst;
}
