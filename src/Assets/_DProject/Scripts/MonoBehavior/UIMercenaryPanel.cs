/*
 * Runs the mercenary screen: three active slots above a scrolling grid of owned mercenaries,
 * filtered by the tab picked with Btn1–Btn5. Init fills the slots, then AutoCompose shows any
 * pending compositions one by one and, once none remain, opens tab 1 and refreshes the tab dots.
 * Touches are routed by button name in procTouchUp; drag callbacks from the grid icons reach
 * ChangeMercenary, and closing the detail view reaches back, which rebuilds the current tab. Each
 * slot change writes to PlayerData, saves through BatNet and refreshes the battle power display.
 * The isGuide flag runs the tutorial across ChangeMercenarys, ChangeMercenary and IconClick.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIMercenaryPanel : ButtonInterface
{
    public UILabel MercenaryStateLabel;//状态Label
    /// <summary>
    /// Slot views, indexed 0–2; they line up with MercenaryCloseBtns, unLocakLabel and the player's
    /// current mercenary array.
    /// </summary>
    public GameObject[] uiMercenarys;//UI佣兵
    public GameObject[] MercenaryCloseBtns;//UI佣兵
    public UILabel[] unLocakLabel;//解锁Label
    public UISprite[] Points;//小绿点
    public UISprite[] MercenaryTypeBtns;//佣兵操作部位按钮


    public UIGrid MercenaryGrid;//佣兵
    public UIScrollView MercenaryScrollView;//scrollview

    /// <summary>
    /// Icons built for the open tab; they are destroyed and rebuilt on each tab change.
    /// </summary>
    private List<GameObject> Mercenarys;
    /// <summary>
    /// Open tab, 1-based. It starts at 0, so the first ChangeMercenaryBtn(1) is not skipped; back
    /// sets it to -1 to force a rebuild.
    /// </summary>
    private int oldIndex;

    /// <summary>
    /// 背包那边传过来的委托
    /// </summary>
    private System.Action backAction;

    /// <summary>
    /// Created on the first pending composition and reused for later ones.
    /// </summary>
    private EquipCompose compose;

    private bool isGuide = false;
    /// <summary>
    /// Tutorial copy of the first grid icon, destroyed once the drag step ends.
    /// </summary>
    private GameObject mercenary;
    /// <summary>
    /// The callback is kept and run when BackBtn is pressed.
    /// </summary>
    public void Init(System.Action back)
    {
        WorldMapView.InitBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
        for (int i = 0; i < MercenaryCloseBtns.Length; i++)
        {
            // Shows a slot's remove button only when that slot holds a mercenary.
            MercenaryCloseBtns[i].SetActive(Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[i] != null);
        }
        backAction = back;
        MercenaryStateLabel.SetText("现役佣兵 [FF7900]{0}[-]/3", Singleton<PlayerData>.Instance.selfData.GetUseMercenarCount());
        SetUnlock();
        // Called last, so the first tab is built only after all pending compositions are shown.
        AutoCompose();
    }
    /// <summary>
    /// Sets each tab's dot from type i+1: red if any mercenary can advance or is new, else green if
    /// any can upgrade, else no image. An empty type gets no image.
    /// </summary>
    private void CheckPoints()
    {
        for (int i = 0; i < MercenaryTypeBtns.Length; i++)
        {
            bool upgrade = false;
            bool isAdvanced = false;
            List<MercenarInfo> ms = Singleton<PlayerData>.Instance.GetMercenaryByType(i + 1);
            for (int j = 0; j < ms.Count; j++)
            {
                isAdvanced = ms[j].CheckAdvanced();
                if (ms[j].IsNewItem())
                {
                    // A new item counts as advanceable, so it turns the dot red.
                    isAdvanced = true;
                }
                if (!upgrade)
                {
                    upgrade = ms[j].CheckUpdrage();
                }
                if (isAdvanced)
                {
                    // Red outranks green, so the loop stops at the first advanceable entry.
                    break;
                }
            }
            if (isAdvanced)
            {
                Points[i].spriteName = "RedPoint";
            }
            else if (upgrade)
            {
                Points[i].spriteName = "GreenPoint";
            }
            else
            {
                Points[i].spriteName = "noImage";
            }
        }
    }

    /// <summary>
    /// Loops by passing itself as the compose callback. Each time the compose view is done, the
    /// next pending mercenary is fetched, until none is left.
    /// </summary>
    private void AutoCompose()
    {
        ItemInfo info = Singleton<PlayerData>.Instance.GetAutoCompseMercenary();
        if (info != null)
        {
            Debug.Log("need show ... " + info.GetName());
            if (compose == null)
            {
                compose = PrefabManager.instance.CreateObject("EquipCompose", transform).GetComponent<EquipCompose>();
            }
            compose.Init(info, AutoCompose);
        }
        else
        {
            if (compose != null)
            {
                compose.Dis();
            }
            OpenNoviceGuide();//开启新手教程
            // Opens tab 1, unless tab 1 is already open.
            ChangeMercenaryBtn(1);
            CheckPoints();
        }
    }
    /// <summary>
    /// 设置解锁后的部位
    /// </summary>
    private void SetUnlock()
    {
        // Every slot is first reset to locked and empty, then opened if the player's level has
        // reached that slot's unlock level.
        for (int i = 0; i < uiMercenarys.Length; i++)
        {
            unLocakLabel[i].transform.parent.gameObject.SetActive(true);
            if (i == uiMercenarys.Length - 1)
            {
                // The last slot gets the boss mercenary wording.
                unLocakLabel[i].SetText("{0}召唤BOSS佣兵", GameDB.GetRoleTitle(GameDB.GetSettings().GetMerUnloack(i)));
            }
            else
            {
                unLocakLabel[i].SetText("{0}解锁佣兵空位", GameDB.GetRoleTitle(GameDB.GetSettings().GetMerUnloack(i)));
            }
            uiMercenarys[i].SetActive(false);
            uiMercenarys[i].transform.FindChild("content").gameObject.SetActive(false);
            if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv(false) >= GameDB.GetSettings().GetMerUnloack(i))
            {
                unLocakLabel[i].transform.parent.gameObject.SetActive(false);
                uiMercenarys[i].SetActive(true);
                if (Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[i] != null)
                {
                    uiMercenarys[i].transform.FindChild("content").gameObject.SetActive(true);
                    // Null callbacks make the slot icon display-only.
                    uiMercenarys[i].GetComponent<MercenaryIcon>().Init(null, null, Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[i], false);
                }

            }
        }
    }
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "Btn1":
            case "Btn2":
            case "Btn3":
            case "Btn4":
            case "Btn5":
                // "Btn3".Substring(3) gives "3", so the tab number is 1-based.
                ChangeMercenaryBtn(int.Parse(n.name.Substring(3)));
                break;
            case "BackBtn":
                if (backAction != null)
                {
                    backAction();
                }
                break;
            case "Mercenary1":
            case "Mercenary2":
            case "Mercenary3":
                // "Mercenary2".Substring(9) gives "2", which becomes array index 1. An empty slot
                // passes null, which IconClick ignores.
                IconClick(Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[int.Parse(n.name.Substring(9)) - 1]);
                break;
			case "MercenaryClose1":
			case "MercenaryClose2":
			case "MercenaryClose3":
                // The 1-based number is passed on; RemoveMercenary subtracts 1 itself.
                RemoveMercenary(int.Parse(n.name.Substring(14)));
				break;
            case "MercenaryIcon":
                Debug.Log("获取途径");
                MercenarInfo info = n.GetComponentInParent<MercenaryIcon>().GetInfo();
                // The acquisition-path view opens only for mercenaries that are not active.
                if(!info.IsActive())
                PrefabManager.instance.CreateObject("ClipPathway", transform.parent).GetComponent<ClipPathway>().Init(info,null);
                break;
        }
    }
    /// <summary>
    /// 切换tag
    /// </summary>
    public void ChangeMercenaryBtn(int index)
    {
        // Clicking the open tab or passing a value below 1 does nothing.
        if (oldIndex == index || index < 1) return;
        oldIndex = index;
		for(int i = 0; i < MercenaryTypeBtns.Length; i++)
        {
            MercenaryTypeBtns[i].spriteName = "noimage";
			if(i == index-1)
            {
                MercenaryTypeBtns[i].spriteName = "skillsBtn";
            }
        }
        // Each type button takes the selected sprite only for its own tab, then the grid is
        // rebuilt.
        ChangeMercenarys(index);
    }

    /// <summary>
    /// 换类型
    /// </summary>
    private void ChangeMercenarys(int index)
    {
        if (Mercenarys != null)
        {
            for (int i = 0; i < Mercenarys.Count; i++)
            {
                Mercenarys[i].SetActive(false);
                // Destroy takes effect at the end of the frame. Moving the icon out of the grid
                // first keeps Reposition below from laying out icons that are about to go.
                Mercenarys[i].transform.SetParent(transform);
                Destroy(Mercenarys[i]);
            }
        }
        MercenaryScrollView.SetDragAmount(0, 0, false);
        List<MercenarInfo> mers = Singleton<PlayerData>.Instance.GetMercenaryByType(index);
        Mercenarys = new List<GameObject>();
        for (int i = 0; i < mers.Count; i++)
        {
            // Skips mercenaries whose portrait is not in GameConfig.EnableList, and the one
            // portrait named here.
            if (GameConfig.EnableList.IndexOf(mers[i].GetPortrait()) == -1 || mers[i].GetPortrait() == "210Dark king") continue;
            GameObject obj = PrefabManager.instance.CreateObject("MercenaryIcon", MercenaryGrid.transform);
            // This name matches the "MercenaryIcon" case in procTouchUp.
            obj.name = "MercenaryIcon";
            obj.SetActive(true);
            Mercenarys.Add(obj);
            MercenaryIcon icon = obj.GetComponent<MercenaryIcon>();
            icon.Init(IconClick, this.ChangeMercenary, mers[i], false);
            icon.SetIsUsed(false);
            icon.SetBtnBin(gameObject);
            for (int j = 0; j < Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar().Length; j++)
            {
                // An icon whose mercenary sits in a slot is marked used, and that slot's remove
                // button is shown.
                if (Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[j] != null && Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[j].GetId() == mers[i].GetId())
                {
                    MercenaryCloseBtns[j].SetActive(true);
                    icon.SetIsUsed(true);
                }
            }
            
        }
        MercenaryGrid.Reposition();

        ///
        /// UI引导
        ///
        if(isGuide && Mercenarys.Count > 0)
        {
            Mercenarys[0].SetActive(false);
            mercenary = PrefabManager.instance.CreateObject("MercenaryIcon", Mercenarys[0].transform);
            mercenary.name = "MercenaryIcon";
            mercenary.SetActive(true);
            MercenaryIcon icon = mercenary.GetComponent<MercenaryIcon>();
            //拖拽上阵
            icon.Init(IconClick, this.ChangeMercenary, mers[0],true);
            icon.SetBtnBin(gameObject);
            icon.SetIsUsed(false);
            NoviceGuide.SetHightLight(mercenary.transform, "点击佣兵头像并向上拖拽，可使佣兵上阵", -1, true);
            NoviceGuide.SetHightLight(uiMercenarys[0].transform);
            NoviceGuide.SetHandMove(Vector3.zero,new Vector3(96,360));
        }
    }
    /// <summary>
    /// 删除佣兵
    /// </summary>
    private void RemoveMercenary(int index)
    {
        // Turns the 1-based button number into a slot index.
        index--;
        MercenarInfo[] info = Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar();
        for (int i = 0; i < Mercenarys.Count; i++)
        {
            // Clears the used mark on the grid icon for the mercenary being taken out.
            if (info[index] != null && Mercenarys[i].GetComponent<MercenaryIcon>().GetInfo().GetId() == info[index].GetId())
            {
                Mercenarys[i].GetComponent<MercenaryIcon>().SetIsUsed(false);
            }
        }
        uiMercenarys[index].transform.FindChild("content").gameObject.SetActive(false);
        MercenaryCloseBtns[index].SetActive(false);
        // The slot is cleared before the count label is set, so the label shows the new count.
        Singleton<PlayerData>.Instance.selfData.SetCurrentMercenar(index, null);
        this.MercenaryStateLabel.SetText("现役佣兵 [FF7900]{0}[-]/3", Singleton<PlayerData>.Instance.selfData.GetUseMercenarCount());
        Singleton<BatNet>.Instance.SaveMercanars();
        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
    }

    /// <summary>
    /// 切换佣兵，交换
    /// </summary>
    private void ChangeMercenary(MercenaryIcon obj, int index, MercenarInfo inf)
    {
        //
        // 佣兵拖拽新手引导
        //
        if(isGuide)
        {
            // Ends the drag step of the tutorial: the real first icon comes back, the copy is
            // removed, and the next hint points at the first icon.
            Mercenarys[0].SetActive(true);
            Destroy(mercenary);
            NoviceGuide.ClearHightLight();
            NoviceGuide.SetHightLight(Mercenarys[0].transform, "点击佣兵头像可查看属性，\n可进行升级和进阶", -1, true);
            Mercenarys[0].GetComponent<MercenaryIcon>().SetIsDarg(true);
        }
        //判定拖拽的UI是否已经有东西了，有交换
        MercenarInfo[] info = Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar();
        for (int i = 0; i < info.Length; i++)
        {
            if (info[i] != null && info[i].GetId() == obj.GetInfo().GetId())
            {
                uiMercenarys[i].transform.FindChild("content").gameObject.SetActive(false);
                MercenaryCloseBtns[i].SetActive(false);
                Singleton<PlayerData>.Instance.selfData.SetCurrentMercenar(i, null);
            }
        }
        //判定是不是要取代已经使用过的佣兵
        for (int i = 0; i < Mercenarys.Count; i++)
        {
            // Clears the used mark on the icon of whoever held the target slot before.
            if (info[index-1] != null && Mercenarys[i].GetComponent<MercenaryIcon>().GetInfo().GetId() == info[index-1].GetId())
            {
                Mercenarys[i].GetComponent<MercenaryIcon>().SetIsUsed(false);
            }
        }
        //当前这个佣兵UI状态改变
        AudioTools.instance.GetAudioManager().PlaySE("SetMercenary", 0);
        obj.SetIsUsed(true);

        
        // Converts to a 0-based index, after the 1-based value was used in the loop above.
        index--;
        uiMercenarys[index].transform.FindChild("content").gameObject.SetActive(true);
        MercenaryCloseBtns[index].SetActive(true);
        uiMercenarys[index].GetComponent<MercenaryIcon>().Init(null, null, inf, false);
        Singleton<PlayerData>.Instance.selfData.SetCurrentMercenar(index, inf);
        this.MercenaryStateLabel.SetText("现役佣兵 [FF7900]{0}[-]/3", Singleton<PlayerData>.Instance.selfData.GetUseMercenarCount());
        Singleton<BatNet>.Instance.SaveMercanars();
        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
    }
    /// <summary>
    /// Runs when the detail view closes. Levels or unlocks may have changed, so the dots and slots
    /// are refreshed. Example: on tab 2, old is 2 and oldIndex becomes -1, so ChangeMercenaryBtn(2)
    /// passes its same-tab check and rebuilds the grid.
    /// </summary>
    private void back()
    {
        CheckPoints();
        SetUnlock();
        int old = oldIndex;
        oldIndex = -1;
        ChangeMercenaryBtn(old);
    }
    /// <summary>
    /// 打开佣兵详细。
    /// </summary>
    private void IconClick(MercenarInfo obj)
    {
        // Null comes from clicking an empty slot and opens nothing.
        if (obj != null)
        {
            if(isGuide)
            {
                Mercenarys[0].GetComponent<MercenaryIcon>().SetIsDarg(false);
                // Opening a detail view ends the mercenary tutorial.
                EndNoviceGuide();
            }
            // Clearing the new flag stops it from turning this type's dot red at the next
            // CheckPoints.
            obj.ResetNewItem();
            GameObject info = PrefabManager.instance.CreateObject("MercenaryDetail", transform.parent);
            info.GetComponent<UIMercenaryDetail>().Init(obj, back);
        }
    }
    // 新手引导
    // 功能按钮
    public void OpenNoviceGuide()
    {
        // Only turns the guide on; isGuide is cleared in EndNoviceGuide.
        if(Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Mercenary))
        {
            isGuide = true;
        }
    }
    // 新手引导
    // 关闭按钮
    public void EndNoviceGuide()
    {
        isGuide = false;
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        // Marks the mercenary guide as done in PlayerData.
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.Mercenary);
    }



}
