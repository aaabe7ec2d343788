/*
 * One slot on a fruit-machine style board. Init loads the slot's config by index and shows the one
 * visual matching the config type. Type 1 shows an icon with a multiplier and zoom, type 2 an icon
 * with a multiplier, and type 3 an icon only. Bets accumulate per slot. Lighten, TurnOff and
 * Twinkle drive the highlight and the payout count-up.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class FruitLuckDrawItem : MonoBehaviour
{

    public GameObject[] LuckObjs;
    public UILabel OddsLabel;
    public UISprite MerIcon;
    public UILabel BetCountLabel;
    public UISprite DiamondIcon;
    public UILabel DiamondLabel;
    public GameObject LightSprite;
    public GameObject BetCount;
    public TweenScale LightTS;
    public Transform Diamond;
    private int index;
    private int betCount;
    private FruitLuckDrawConfig luckConfig;

    public bool isOn;
    // Use this for initialization
    public void Init(int index)
    {
        BetCount.SetActive(false);
        luckConfig = GameDB.GetFruitLuckDrawConfig(index);
        this.index = index;
        LightSprite.SetActive(false);
        for (int i = 0; i < LuckObjs.Length; i++)
        {
            // Shows only the object at position Type - 1. Example: Type 2 shows LuckObjs[1] and
            // hides the rest.
            LuckObjs[i].SetActive(i + 1 == luckConfig.Type);
        }
        switch (luckConfig.Type)
        {
            case 1:
                MerIcon.spriteName = "MercenaryIcon" + luckConfig.IconID;
                OddsLabel.SetText("{0}倍",luckConfig.Times);
                MerIcon.transform.localScale = new Vector3(luckConfig.Zoom, luckConfig.Zoom);
                break;
            case 2:
                DiamondIcon.spriteName = "LuckDrawIcon" + luckConfig.IconID;
                DiamondLabel.SetText("{0}倍", luckConfig.Times);
                break;
            case 3:
                LuckObjs[2].GetComponent<UISprite>().spriteName = "LuckDrawIcon" + luckConfig.IconID;
                break;
        }
    }


    /// <summary>
    /// Bets add up across calls, 100 by default. Type 3 slots refuse bets and return false.
    /// </summary>
    public bool SetBetCount(int count=100)
    {
        if(luckConfig.Type!=3)
        {
            betCount += count;
            BetCount.SetActive(betCount>0);
            BetCountLabel.text = betCount.ToString();
            return true;
        }
        return false;
    }


    public void ResetBetCount()
    {
         betCount=0;
         BetCount.SetActive(betCount > 0);
         BetCountLabel.text = betCount.ToString();
        LightSprite.SetActive(betCount > 0);
        LightTS.enabled=true;
        LightSprite.GetComponent<UISprite>().alpha = 1;
    }

    public int GetLuckBetCount()
    {
        // Example: a bet of 200 on a slot with Times 3 returns 600.
        return betCount * luckConfig.Times;
    }

    public int GetBetCount()
    {
        return betCount;
    }

    public int GetTimes()
    {
        return luckConfig.Times;
    }

    public int GetLuckConfigID()
    {
        return luckConfig.IconID;
    }
    public int GetIndex()
    {
        return index;
    }


    

    public void Lighten(bool autoOff=true)
    {
        LightTS.enabled=false;
        this.LightSprite.transform.localScale = Vector3.one;
        this.LightSprite.SetActive(true);
        this.LightSprite.GetComponent<UISprite>().alpha = 1;

        // With autoOff and the slot not already on, the light fades to 0 over 0.5 seconds.
        // Otherwise the slot stays lit and is marked on, so later autoOff calls no longer fade it.
        if(autoOff&&!isOn)
        {
            TweenAlpha.Begin(LightSprite, 0.5f, 0);
            isOn = false;
        }
        else
        {
            isOn = true;
        }

        AudioTools.instance.GetAudioManager().PlaySE("FruitsRun", 0f);
    }
    public void TurnOff()
    {
        // Hides the light by alpha only; the object stays active.
        this.LightSprite.GetComponent<UISprite>().alpha = 0;
        isOn = false;
        
    }

    public void Twinkle()
    {
        if (betCount > 0)
        {
            LightSprite.SetActive(true);
            this.LightTS.enabled=true;
            int diaNums = (betCount);
            // Counts the label up from the bet to bet times Times over one second. Example: 100
            // with Times 3 runs to 300. The count-up works on a local copy, so betCount itself is
            // unchanged.
            DOTween.To(() => { return diaNums; }, x => diaNums = x, (betCount) * luckConfig.Times, 1f).OnUpdate(() =>
            {
                BetCountLabel.text = diaNums.ToString();
            });
            
        }
        
    }
}
