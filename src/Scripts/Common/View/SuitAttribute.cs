/*
 * Shows a suit's four set bonuses from the suit config for suitID. Tiers Three, Four, Five and Six
 * take the first through fourth attribute id and value pairs in order, each shown as an attribute
 * name and a "+value" label.
 */
using UnityEngine;

public class SuitAttribute : MonoBehaviour
{
    public UILabel ThreeLabel1;
    public UILabel ThreeLabel2;
    public UILabel FourLabel1;
    public UILabel FourLabel2;
    public UILabel FiveLabel1;
    public UILabel FiveLabel2;
    public UILabel SixLabel1;
    public UILabel SixLabel2;
    SuitConfig suitConfig;
    public void Init(int suitID)
    {
        suitConfig = GameDB.GetSuitConfig(suitID);
        ThreeLabel1.text = GameDB.GetAttributeConfig(suitConfig.AttID1).GetName();
        ThreeLabel2.text = "+" + suitConfig.AttValue1;

        FourLabel1.text = GameDB.GetAttributeConfig(suitConfig.AttID2).GetName();
        FourLabel2.text = "+" + suitConfig.AttValue2;

        FiveLabel1.text = GameDB.GetAttributeConfig(suitConfig.AttID3).GetName();
        FiveLabel2.text = "+" + suitConfig.AttValue3;

        SixLabel1.text = GameDB.GetAttributeConfig(suitConfig.AttID4).GetName();
        SixLabel2.text = "+" + suitConfig.AttValue4;

    }
}
