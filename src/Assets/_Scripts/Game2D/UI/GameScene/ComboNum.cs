/*
 * Shows a combo count as digit sprites and replays a scale tween on each call. Slot i shows
 * "combo" plus digit i. Extra slots are hidden, so 47 with four slots shows two.
 */
using UnityEngine;

public class ComboNum : MonoBehaviour {

    public UISprite[] Nums;
    public TweenScale TS;

    public void SetNum(int num)
    {
        TS.ResetToBeginning();
        TS.PlayForward();
        string numString = num.ToString();
        for (int i = 0; i < Nums.Length; i++)
        {
            if (i >= numString.Length)
            {
                Nums[i].gameObject.SetActive(false);
            }
            else
            {
                Nums[i].gameObject.SetActive(true);
                Nums[i].spriteName = "combo" + numString[i];
            }
        }
    }
	
}
