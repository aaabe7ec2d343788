/*
 * Runs a ring-shaped fruit lottery where the player places diamond bets on 20 tiles, then a light
 * races around the ring and stops on a weighted-random tile. Init builds the tiles, and
 * procTouchUp takes bets and starts a run. FruitsStart animates the main spin and hands off to
 * DoLucky, which may light extra tiles, and then LuckDrawStop pays out the sum of the bets on
 * every lit tile. ResetGame flies the won diamonds back to the counter through PickUpDiamond and
 * AddDiamond. luckIDs, hitPos and diamondCount are carried across these calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class FruitsLuckDraw : ButtonInterface
{
    public Transform Items;
    public UILabel BetCountLabel;
    public UISprite StartBtn;
    public UISprite CancelBtn;
    public UILabel DaimondLabel;
    public GameObject ShowLuckDraw;
    public GameObject ShowLose;
    public UILabel ShowLuckDrawCountLabel;
    public Transform DiamondTrans;

    private Action backAction;
    /// <summary>
    /// Tiles in ring order, so a list index is a ring position from 0 to ITEM_NUMS - 1.
    /// </summary>
    private List<FruitLuckDrawItem> luckDrawItems;
    private int allBetCount;
    /// <summary>
    /// Position of the moving light, advanced and wrapped by LightenNext.
    /// </summary>
    private int currPos;
    /// <summary>
    /// Tile where the previous spin stopped, so the next spin and the extra runs in DoLucky start
    /// from it.
    /// </summary>
    private int hitPos;
    private float oddsCount;
    /// <summary>
    /// Running totals of tile weights built by GetStopPos, not per-tile weights.
    /// </summary>
    private List<float> itemOdds;
    private bool isStart = false;
    /// <summary>
    /// Diamond total after the bet is paid, raised by AddDiamond as each flying diamond lands.
    /// </summary>
    private int diamondCount;
    /// <summary>
    /// Every tile lit in the current round: the main stop plus any extra tiles from RandomLuckPos.
    /// Payout and diamond pickup read this list.
    /// </summary>
    private List<int> luckIDs = new List<int>();
    /// <summary>
    /// Extra tiles to light after landing on a red or green tile, rebuilt on each RandomLuckPos
    /// call.
    /// </summary>
    private List<int> LuckyPos;
    /// <summary>
    /// Scale punch on the diamond counter, kept so the next pickup can rewind it first.
    /// </summary>
    private Tweener punch;

    /// <summary>
    /// Must equal the tile count Init creates: 7 + 3 + 7 + 3 = 20.
    /// </summary>
    public static int ITEM_NUMS = 20;
    public static int RED_LUCK_ID = 18;
    public static int GREEN_LUCK_ID = 8;

    //! 初始化
    public void Init(Action back)
    {
        isStart = false;

        ShowLuckDraw.SetActive(false);
        ShowLose.SetActive(false);

        DaimondLabel.text = Singleton<PlayerData>.Instance.GetDaimond().ToString();
        backAction = back;
        luckDrawItems = new List<FruitLuckDrawItem>();
        itemOdds = new List<float>();

        GameObject itemObj = LoadResource.GetResource<GameObject>("Prefab/UI/Common/FruitLuckDrawItem");

        allBetCount = 0;
        BetCountLabel.text = allBetCount.ToString();
        int index = 0;
        // The tiles form a clockwise loop of 120-unit cells. The top row covers indexes 0 to 6,
        // from x -360 to 360 at y 0. The right column covers 7 to 9, at x 360 from y -120 to -360.
        // The bottom row covers 10 to 16, from x 360 back to -360 at y -480. The left column
        // covers 17 to 19, at x -360 from y -360 up to -120.
        int mx = -360;
        int my = 0;
        for (int i = 0; i < 7; i++)
        {
            CreateLuckItem(itemObj, index, mx, my);
            mx += 120;
            index++;
        }
        mx = 360;
        my = -120;
        for (int i = 0; i < 3; i++)
        {
            CreateLuckItem(itemObj, index, mx, my);
            my -= 120;
            index++;
        }
        mx = 360;
        my = -480;
        for (int i = 0; i < 7; i++)
        {
            CreateLuckItem(itemObj, index, mx, my);
            mx -= 120;
            index++;
        }
        mx = -360;
        my = -360;
        for (int i = 0; i < 3; i++)
        {
            CreateLuckItem(itemObj, index, mx, my);
            my += 120;
            index++;
        }
        UpdateBtnState();
    }

    private void LuckDrawStart()
    {
        int stopPos = GetStopPos2();
        if (stopPos == -1)
        {
             stopPos = GetStopPos();
        }
        // The main stop goes first in luckIDs. Later extra tiles are appended after it.
        luckIDs.Add(stopPos);
        StartCoroutine(FruitsStart(stopPos));
    }

    private void LuckDrawStop()
    {
        int result = 0;
        // The result adds up the bet amounts on every lit tile. A round with no bet on any lit
        // tile counts as a loss.
        for (int i = 0; i < luckIDs.Count; i++)
        {
            result += luckDrawItems[luckIDs[i]].GetLuckBetCount();
            luckDrawItems[luckIDs[i]].Twinkle();
        }
        if (result > 0)
        {
            ShowLuckDraw.SetActive(true);
            ShowLuckDrawCountLabel.SetText("[DEDA78]获得[01CDEF]{0}钻石[-]", result);
            AudioTools.instance.GetAudioManager().PlayBGM("FruitBG", false);
            Singleton<PlayerData>.Instance.AddDaimond(result);
            Singleton<BatNet>.Instance.SavePlayerData();
            // The fruit-luck value set here is read in GetStopPos to pick its weighting mode.
            Singleton<PlayerData>.Instance.SetFruitLuck();
            Singleton<BatNet>.Instance.SaveFruitLuck();
        }
        else
        {
            ShowLose.SetActive(true);
        }
    }

    //! 重置
    private void ResetGame(bool isShowDaimond = true)
    {
        isStart = false;
        ShowLuckDraw.SetActive(false);
        ShowLose.SetActive(false);
        allBetCount = 0;
        BetCountLabel.text = allBetCount.ToString();
        if (isShowDaimond)
        {
            // allBetCount was zeroed just above, so the full balance is shown.
            DaimondLabel.text = (Singleton<PlayerData>.Instance.GetDaimond() - allBetCount).ToString();
        }
        // This loop must run before the bet counts are reset. Each coroutine reads its tile's bet
        // before its first yield, and the reset would zero that value.
        for (int i = 0; i < luckIDs.Count; i++)
        {
            if (luckDrawItems[luckIDs[i]].GetLuckBetCount() > 0)
            {
                StartCoroutine(PickUpDiamond(luckIDs[i]));
            }
        }
        luckIDs.Clear();
        for (int i = 0; i < luckDrawItems.Count; i++)
        {
            luckDrawItems[i].ResetBetCount();
        }
        AudioTools.instance.GetAudioManager().StopBGM();
    
        UpdateBtnState();
    }

    //! 事件
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "DiamondAddBtn":
                SureBuyDaimond();
                break;
            case "BackBtn":
                if (backAction != null)
                {
                    backAction();
                }
                break;
            case "Reset":
                ResetGame(false);
                break;
            case "CancelBtn":
                ResetGame(true);
                break;
            case "StartBtn":
                // UseDaimond takes the whole bet. If it fails, nothing starts.
                if (Singleton<PlayerData>.Instance.UseDaimond(allBetCount))
                {
                    diamondCount = Singleton<PlayerData>.Instance.GetDaimond();
                    isStart = true;
                    LuckDrawStart();
                }
                break;
            case "LuckItem":
                if (isStart) return;
                // Each click adds 100. If the running total would exceed the balance, the 100 is
                // taken back and the recharge dialog opens.
                if (n.GetComponent<FruitLuckDrawItem>().SetBetCount(100))
                {
                    allBetCount += 100;
                    if (Singleton<PlayerData>.Instance.GetDaimond() - allBetCount < 0)
                    {
                        allBetCount -= 100;
                        n.GetComponent<FruitLuckDrawItem>().SetBetCount(-100);
                        TipTools.ShowDailog("钻石不足，请充值钻石!", true, SureBuyDaimond, CancelBuy);
                    }
                    else
                    {
                        int lucid = n.GetComponent<FruitLuckDrawItem>().GetLuckConfigID();
                        int index = n.GetComponent<FruitLuckDrawItem>().GetIndex();
                        // Every other tile with the same luck config id also gets 100 added. The
                        // total bet rises only once, by 100.
                        for (int i = 0; i < luckDrawItems.Count; i++)
                        {
                            if (lucid == luckDrawItems[i].GetLuckConfigID() && luckDrawItems[i].GetIndex() != index)
                            {
                                luckDrawItems[i].SetBetCount(100);
                            }
                        }
                        BetCountLabel.text = allBetCount.ToString();
                        DaimondLabel.text = (Singleton<PlayerData>.Instance.GetDaimond() - allBetCount).ToString();
                    }
                }
                break;
            default:
                break;
        }
        // Runs after every event so both buttons match the current bet and run state.
        UpdateBtnState();
    }

    private void SureBuyDaimond()
    {
        GameObject tempObj = ResourceLoader.CreateCommonObj("RechargeStorePanel", this.transform.parent);
        tempObj.GetComponent<UIRechargeStorePanel>().Init(ShowDaimond, true);
    }

    private void CancelBuy()
    {
    }

    private void ShowDaimond()
    {
        DaimondLabel.text = (Singleton<PlayerData>.Instance.GetDaimond() - allBetCount).ToString();
    }

    //! 生成单个幸运抽
    private void CreateLuckItem(GameObject Item, int index, int mx, int my)
    {
        GameObject tempObj = Instantiate(Item);
        tempObj.transform.SetParent(Items, false);
        FruitLuckDrawItem tempItem = tempObj.GetComponent<FruitLuckDrawItem>();
        tempItem.Init(index);
        // The tile reports its clicks to this object, where procTouchUp handles them under the
        // name "LuckItem".
        tempItem.GetComponent<Btn>().bin = gameObject;
        tempItem.name = "LuckItem";
        tempObj.transform.localPosition = new Vector3(mx, my);
        luckDrawItems.Add(tempItem);
    }

    private IEnumerator FruitsStart(int stopPos)
    {
        float waitTime = 0.5f;
        // This is the spin budget. Each step subtracts its own delay, so the budget roughly tracks
        // seconds elapsed.
        float endTime = UnityEngine.Random.Range(4f, 6f);
        // Slowdown starts at the tile opposite the stop, so the slow phase always covers half the
        // ring. For example, stopPos 3 gives spDowmPos 13, which is 10 steps from the stop.
        int spDowmPos = (stopPos + ITEM_NUMS / 2) % ITEM_NUMS;
        bool isSpDown = false;
        // The light restarts from the last round's stop, and the new stop is saved for the next
        // round.
        currPos = hitPos;
        hitPos = stopPos;
        
        TurnOffAll();
        // Speeds the light up from 0.5 s to 0.05 s per step over 4 seconds.
        DOTween.To(() => waitTime, (x) => waitTime = x, 0.05f, 4f);
        luckDrawItems[currPos].Lighten(true);
        while (true)
        {
            if (isSpDown)
            {
                int nextPos = currPos + 1;
                if (nextPos >= ITEM_NUMS)
                {
                    nextPos = 0;
                }
                // In the slow phase the loop ends just before stepping onto the stop, which is
                // then lit directly.
                if (nextPos == stopPos)
                {
                    luckDrawItems[stopPos].Lighten(false);
                    currPos = stopPos;
                    StartCoroutine(DoLucky());
                    break;
                }
            }
            LightenNext();
            endTime -= waitTime;
            if (endTime < 0)
            {
                // After the budget runs out, the light keeps spinning fast until it passes the
                // opposite tile. Only then does it slow back to 0.5 s per step over 3 seconds.
                if (spDowmPos == currPos)
                {
                    DOTween.To(() => waitTime, (x) => waitTime = x, 0.5f, 3f);
                    isSpDown = true;
                }
            } 
            yield return new WaitForSeconds(waitTime);
        }
    }

    private IEnumerator DoLucky()
    {
        // A red stop adds 3 extra tiles, and a green stop adds 1 or 2, since the integer Range
        // excludes 3. Any other stop adds none.
        if (currPos == RED_LUCK_ID)
        {
            RandomLuckPos(3);
        }
        else if (currPos == GREEN_LUCK_ID)
        {
            RandomLuckPos(UnityEngine.Random.Range(1, 3));
        }
        else
        {
            RandomLuckPos(0);
        }
        int idx = 0;
        while (idx < LuckyPos.Count)
        {
            // A chosen tile that is already lit is skipped without a run.
            if (luckDrawItems[LuckyPos[idx]].isOn)
            {
                idx++;
                continue;
            }
            yield return new WaitForSeconds(0.6f);
            // Each extra run starts at the main stop and goes in a random direction at 0.05 s per
            // step until it reaches the chosen tile.
            currPos = hitPos;
            bool direct = UnityEngine.Random.Range(0, 2) == 0;
            while (true)
            {
                int nextPos;
                if (direct)
                {
                    nextPos = currPos + 1;
                }
                else
                {
                    nextPos = currPos - 1;
                }
                if (nextPos < 0)
                {
                    nextPos = ITEM_NUMS - 1;
                }
                if (nextPos >= ITEM_NUMS)
                {
                    nextPos = 0;
                }
                if (nextPos == LuckyPos[idx])
                {
                    luckDrawItems[nextPos].Lighten(false);
                    break;
                }
                LightenNext(direct);
                yield return new WaitForSeconds(0.05f);
            }
            idx++;
        }
        LuckDrawStop();
    }

    private void FruitsStop()
    {
        StopCoroutine("FruitsStart");
    }

    /// <summary>
    /// direct true steps clockwise and false steps back, wrapping at both ends of the ring.
    /// </summary>
    private void LightenNext(bool direct = true)
    {
        if (direct)
        {
            currPos++;
        }
        else
        {
            currPos--;
        }
        if (currPos < 0)
        {
            currPos = ITEM_NUMS -1;
        }
        if (currPos >= ITEM_NUMS)
        {
            currPos = 0;
        }
        luckDrawItems[currPos].Lighten(true);
    }

    private void RandomLuckPos(int count)
    {
        int index = 0;
        LuckyPos = new List<int>();
        while (index < count)
        {
            int temp = GetStopPos();
            // Red, green and repeated positions are redrawn, so count is the number of distinct
            // non-red, non-green tiles. Each one is also added to luckIDs so it is paid and
            // collected.
            if (temp == GREEN_LUCK_ID || temp == RED_LUCK_ID) continue;
            if (LuckyPos.IndexOf(temp) != -1) continue;  // 不重复
            LuckyPos.Add(temp);
            luckIDs.Add(temp);
            index++;
        }
    }

    //! 获取概率停止位置
    private int GetStopPos()
    {
        oddsCount = 0;
        itemOdds.Clear();
        for (int i = 0; i < luckDrawItems.Count; i++)
        {
            // This local name shadows the field. Inside the loop, this.itemOdds is the list and
            // itemOdds is one tile's weight.
            float itemOdds = GameDB.GetFruitLuckDrawConfig(luckDrawItems[i].GetIndex()).Odds;
            // With fruit luck above 1, each unbet tile adds 0.05 before its own weight. Otherwise
            // each tile with a bet has its weight tripled.
            if (Singleton<PlayerData>.Instance.GetFruitLuck() > 1)
            {
                if (luckDrawItems[i].GetLuckBetCount() == 0)
                {
                    oddsCount += 0.05f;
                }
            }
            else
            {
                if (luckDrawItems[i].GetLuckBetCount() > 0)
                {
                    itemOdds *= 3;  // 加概率
                }
            }
            oddsCount += itemOdds;
            this.itemOdds.Add(oddsCount);
        }
        int hitPos = 0;
        float rd = UnityEngine.Random.Range(0f, oddsCount);
        for (int i = 0; i < this.itemOdds.Count; i++)
        {
            if (rd <= this.itemOdds[i])
            {
                hitPos = i;
                break;
            }
        }
        return hitPos;
    }

    private int GetStopPos2()
    {
        return -1;
    }

    //! 隐藏所有Item选中
    private void TurnOffAll()
    {
        foreach (var item in luckDrawItems)
        {
            item.TurnOff();
        }
    }

    //! 刷新按钮状态
    private void UpdateBtnState()
    {
        if (isStart)
        {
            DisableStartBtn();
            DisableCancelBtn();
        }
        else
        {
            if (allBetCount == 0)
            {
                DisableStartBtn();
                DisableCancelBtn();
            }
            else
            {
                EnableStartBtn();
                EnableCancelBtn();
            }
        }
    }      

    private void EnableStartBtn()
    {
        StartBtn.GetComponent<BoxCollider>().enabled = true;
        GreyUIController.GetInstance().ChangeUISpriteToGray(StartBtn, false, GreyUIController.AtlasName.WorldMap);
    }

    private void DisableStartBtn()
    {
        StartBtn.GetComponent<BoxCollider>().enabled = false;
        GreyUIController.GetInstance().ChangeUISpriteToGray(StartBtn, true, GreyUIController.AtlasName.WorldMap);
    }

    private void EnableCancelBtn()
    {
        CancelBtn.GetComponent<BoxCollider>().enabled = true;
        GreyUIController.GetInstance().ChangeUISpriteToGray(CancelBtn, false, GreyUIController.AtlasName.WorldMap);
    }

    private void DisableCancelBtn()
    {
        CancelBtn.GetComponent<BoxCollider>().enabled = false;
        GreyUIController.GetInstance().ChangeUISpriteToGray(CancelBtn, true, GreyUIController.AtlasName.WorldMap);
    }

    //! 从当前格子拾起宝石飞回宝石栏
    private IEnumerator PickUpDiamond(int idx)
    {
        SpawnPool itemsPool = PoolManager.Pools["DiamondPool"];
        int valSum = luckDrawItems[idx].GetLuckBetCount();
        int val;
        int nums;
        // Up to 1000, each diamond is worth 100: a bet of 300 sends 3. Above 1000, 10 diamonds
        // share the amount: 2500 sends 10 worth 250 each.
        if (valSum <= 1000)
        {
            val = 100;
            nums = valSum / val;
        }
        else
        {
            nums = 10;
            val = valSum / nums;
        }
        for (int i = 0; i < nums; i++)
        {
            Transform inst = itemsPool.Spawn("Diamond");
            // Spawns at a random offset below the tile, up to 40 units sideways and down. One
            // diamond launches every 0.015 s.
            inst.localPosition = luckDrawItems[idx].transform.localPosition + new Vector3(UnityEngine.Random.Range(-40, 40), UnityEngine.Random.Range(-40, 0));
            inst.localScale = Vector3.one;
            FruitDiamondItem diamond = inst.GetComponent<FruitDiamondItem>();
            diamond.Init(DiamondTrans.position, val, AddDiamond);
            yield return new WaitForSeconds(0.015f);
        }
    }

    private void AddDiamond(int val)
    {
        diamondCount += val;
        DaimondLabel.text = diamondCount.ToString();
        AudioTools.instance.GetAudioManager().PlaySE("coin_pick");
        // Rewinding the previous punch first keeps rapid pickups from stacking scale changes on
        // the counter.
        if (punch != null)
        {
            punch.Rewind();
        }
        punch = DiamondTrans.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f);
    }

}
