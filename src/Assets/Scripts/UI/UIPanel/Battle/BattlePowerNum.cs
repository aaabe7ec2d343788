/*
 * Shows an integer as one digit sprite per slot, and SetNum adds an arrow for whether the value
 * rose or fell, placed just after the last digit.
 */
using UnityEngine;

public class BattlePowerNum : MonoBehaviour
{
    public UISprite[] Nums;
    public UIGrid NumsGrid;
    public UISprite Arrow;
    private System.Action backAction;
    private int oldNum;
    private int crtNum;
    private int step;
	public void Init(int num)
	{
		oldNum = num;
		crtNum = num;
		SetNumSprite(num);
	}

    public void SetNum(int num)
    {
        if (crtNum == num)
        {
            Arrow.spriteName = "noImage";

        }
        else
        {
            // Equality is handled above, so down here means the old value was larger.
            Arrow.spriteName =  crtNum >= num ? "EquipDownDown" : "EquipUpUp";

        }
        crtNum = num;
        SetNumSprite(crtNum);
      
    }
	public int GetCrtNum()
	{
		return crtNum;
	}
	private void SetNumSprite(int num)
	{
		string str = num.ToString();
        for (int i = 0; i < Nums.Length; i++)
		{
			if (str.Length >  i)
			{
				Nums[i].spriteName = "combo" + str[i];
			}
			else
			{
                Nums[i].spriteName = "noImage";
			}
		}
        // For 123 in five slots the arrow sits on slot 3; extra digits beyond the slot count are
        // dropped and the arrow uses the last slot.
        Arrow.transform.SetParent(Nums[Mathf.Min(str.Length, Nums.Length - 1)].transform, false);
        Arrow.transform.localPosition = Vector3.zero;
	}


}
