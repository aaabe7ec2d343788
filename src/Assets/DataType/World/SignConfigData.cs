/*
 * Holds three integers, _id, Prop and Number, with no behaviour.
 */
using System.Web;

public class SignConfigData
{
    public int _id;
    public int Prop;
    public int Number;
}
