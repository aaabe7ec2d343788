/*
 * Drives the character equipment screen: six slot buttons, a scrollable list of the items for the
 * selected slot, and a detail view that can be swapped for strengthen or advance sub-panels. Every
 * touch arrives in procTouchUp and is dispatched by the touched GameObject's name. Init chooses
 * the gender model and looks for a new item, then AutoCompose shows compose popups until none
 * remain and finishes with Refresh. Refresh rebuilds the list through SetSelectButton, ChangeItems
 * and ChooseEquip, sharing btnIndex and currentEquip. Flags set by the sub-panel callbacks tell
 * ChangeItems which item to reselect, and most state changes end with BatNet SaveEquip.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEquipPanel : ButtonInterface
{
    /// <summary>
    /// Init enables only the controller matching the player's gender and keeps it in changeEqu,
    /// which Refresh then uses.
    /// </summary>
    public ChangeEquController PlayerManChangeEqu;
    public ChangeEquController PlayerGrilChangeEqu;

    public RolePropertyUI property;

    /// <summary>
    /// The list entry that is highlighted. Slot buttons set it to null. After a strengthen or
    /// advance, ChangeItems uses its index to reselect the same position.
    /// </summary>
    private EquipmentItem currentEquip;

    /// <summary>
    /// ChooseEquip shows these two markers when the selected item may advance its rarity or be
    /// strengthened.
    /// </summary>
    public GameObject allowUpgradRare;
    public GameObject allowLevup;

    public Transform ItemList;
    public UIProgressBar ItemListBar;
    public UIGrid ItemListGrid;
    public UILabel NameLabel;
    public GameObject VIP;
    public UILabel VIPLabel;
    public UILabel LatestFashionBtnLabel;
    public UILabel TitleLabel;
    /// <summary>
    /// Six slot titles indexed by btnIndex, in the same order procTouchUp maps slots: Weapon 0,
    /// Head 1, Clothes 2, Shoes 3, Necklace 4, Ring 5.
    /// </summary>
    readonly string[] titleNames = new string[] { "武器", "头部", "衣服", "裤子", "项链", "戒指" };
    public Transform ProgressPointsTrans;
    public UIGrid ProgressPointsGrid;
    /// <summary>
    /// A single selection marker that ChooseEquip moves under the dot of the chosen item.
    /// ChangeItems moves it back under the panel before destroying the old dots.
    /// </summary>
    public Transform ProgressPoint;

    public UILabel FashionDesLabel;
    public UILabel FashionLabel;

    int equipIndex = -1;//装备上的装备下标
    /// <summary>
    /// Slot buttons indexed like titleNames. The loops that fill them read GetShowEquips() with the
    /// same index.
    /// </summary>
    public PlayerEquipItem[] PlayerEquipItems;
    public GameObject Equipment;
    public GameObject Advanced;
    public GameObject Strengthen;
    EquConfig equConfig;

    public Transform EquipmentBtn;
    public Transform AdvancedBtn;
    public Transform StrengthenBtn;

    public GameObject TipPanel;
    public GameObject TipPanel2;

    public EquipSuitPanel SuitPanel;
    public UISprite SuitBtn1;
    public UISprite SuitBtn2;
    public GameObject SuitShowBtn;

    ChangeEquController changeEqu;
    /// <summary>
    /// The selected slot, 0–5. Init starts it at 1.
    /// </summary>
    int btnIndex;

    /// <summary>
    /// Invoked by BackBtn to leave the screen.
    /// </summary>
    System.Action backAction;

    ItemInfo sellItem;

    /// <summary>
    /// Dots that run parallel to the list: the dot at position i belongs to the EquipmentItem built
    /// with index i. ChooseEquip relies on this through cur.index.
    /// </summary>
    List<Transform> ProgressPoints;

    /// <summary>
    /// Runs in this order: pick the gender model, show the battle power, open the Equip guide tip,
    /// store the callback, fill the name and VIP labels, and find a new item. AutoCompose then ends
    /// in Refresh.
    /// </summary>
    public void Init(System.Action back)
    {
        PlayerManChangeEqu.gameObject.SetActive(false);
        PlayerGrilChangeEqu.gameObject.SetActive(false);
        if (Singleton<PlayerData>.Instance.selfData.IsMan())
        {
            changeEqu = PlayerManChangeEqu;
            PlayerManChangeEqu.gameObject.SetActive(true);
        }
        else
        {
            changeEqu = PlayerGrilChangeEqu;
            PlayerGrilChangeEqu.gameObject.SetActive(true);
        }

        WorldMapView.InitBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
        TipPanel.SetActive(false);
        OpenNoviceGuide();
        backAction = back;
        NameLabel.text = Singleton<PlayerData>.Instance.selfData.GetNickName();
        btnIndex = 1;
        VIP.SetActive(Singleton<PlayerData>.Instance.GetVip() > 0);
        VIPLabel.text = Singleton<PlayerData>.Instance.GetVip() + string.Empty;
        // Scans slots 0–5 for the first item that is flagged new and comes from the EQUIP table.
        // The inner break stops at that item and the outer break stops the slot scan. The item
        // feeds the equip-use guide.
        for (int i = 0; i < 6; i++)
        {
            ItemInfo[] tempInfo = Singleton<PlayerData>.Instance.selfData.GetEquipByTypes(i, false);
            for (int j = 0; j < tempInfo.Length; j++)
            {
                if (tempInfo[j].IsNewItem() && tempInfo[j].GetTableIndex()==ItemTabelIndex.EQUIP)
                {
                    newItem = tempInfo[j];
                    break;
                }
            }
            if (newItem != null)
            {
                break;
            }
        }
        // Refresh is not called here because AutoCompose reaches it only after no compose is
        // pending.
        AutoCompose();
        return;
    }

    /// <summary>
    /// Opens the slot of the new item, selects it in the list and scrolls to it. The scroll value
    /// is index/4, so index 2 gives 0.5. isUseGuide then keeps Refresh from calling SetSelectButton
    /// and replacing this selection.
    /// </summary>
    void StartEquipUse(ItemInfo newItem) {
        btnIndex = newItem.GetEquipPos();
        SetSelectButton(btnIndex);
        EquipmentItem[] items = ItemList.GetComponentsInChildren<EquipmentItem>();
        for (int i = 0; i < items.Length; i++)
        {
            if (newItem.GetId() == items[i].GetInfo().GetId())
            {
                ItemListBar.value = items[i].index / 4f;
                ChooseEquip(items[i]);
            }
        }
        isUseGuide = true;
        NoviceGuide.SetHightLight(EquipmentBtn, "点击装备，可更换当前装备");
    }

    /// <summary>
    /// Gets an item that can be composed and shows it in the compose popup, passing itself as the
    /// close callback. Each close therefore checks again until nothing is left. Only then does it
    /// start the use guide, dismiss the popup and Refresh. When no new item was found, the compose
    /// item becomes newItem.
    /// </summary>
    void AutoCompose()
    {
        ItemInfo info = Singleton<PlayerData>.Instance.GetAutoComposeItems();
        if (newItem == null)
        {
            newItem = info;
        }
        if (info != null)
        {
            if (compose == null)
            {
                compose = PrefabManager.instance.CreateObject("EquipCompose", transform).GetComponent<EquipCompose>();
            }
            compose.Init(info, AutoCompose);
        }
        else
        {
            UseEquipNoviceGuide();
            if (compose != null)
            {
                compose.Dis();
            }
            Refresh();
        }
    }

    /// <summary>
    /// Reuses or creates the compose popup to show an advance result. Its close still goes through
    /// AutoCompose, so any pending compose is handled before the screen refreshes.
    /// </summary>
    void ShowNewItem(ItemInfo infos)
    {
        if (compose == null)
        {
            compose = PrefabManager.instance.CreateObject("EquipCompose", transform).GetComponent<EquipCompose>();
        }
        compose.Init(infos, AutoCompose);
    }

    /// <summary>
    /// Recomputes equipment properties before the stats and slot icons read them. EquipStrengthen
    /// receives this method as its refresh callback.
    /// </summary>
    public void RefreshPropertyUI()
    {
        Debug.Log("refproui....");
        Singleton<PlayerData>.Instance.selfData.UpdateEquipPro();
        property.Init(Singleton<PlayerData>.Instance.selfData);
        for (int i = 0; i < PlayerEquipItems.Length; i++)
        {
            PlayerEquipItems[i].SetIconName(Singleton<PlayerData>.Instance.selfData.GetShowEquips()[i]);
        }
        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
    }

    /// <summary>
    /// Rebuilds the screen for the current mode. In fashion mode the equip actions and suit buttons
    /// are hidden and the fashion note is shown. In both modes the model is redressed and the suit
    /// buttons are synced.
    /// </summary>
    public void Refresh()
    {
        property.Init(Singleton<PlayerData>.Instance.selfData);
        SetShowFashion(Singleton<PlayerData>.Instance.selfData.UseFashion());
        // While the use guide is running, StartEquipUse's selection must be kept, so the list is
        // not rebuilt.
        if (!isUseGuide)
        {
            SetSelectButton(btnIndex);
        }
        FashionDesLabel.gameObject.SetActive(Singleton<PlayerData>.Instance.selfData.UseFashion());
        FashionLabel.gameObject.SetActive(Singleton<PlayerData>.Instance.selfData.UseFashion());
        if (Singleton<PlayerData>.Instance.selfData.UseFashion())
        {
            SuitBtn1.gameObject.SetActive(false);
            SuitBtn2.gameObject.SetActive(false);
            LatestFashionBtnLabel.SetText("装备");
            // In fashion mode the description is the suit note of the first shown equip.
            FashionDesLabel.SetText(Singleton<PlayerData>.Instance.selfData.GetShowEquips()[0].GetSuitConfig().Note);
        }
        else
        {
            LatestFashionBtnLabel.SetText("时装");
            SuitBtn1.gameObject.SetActive(true);
            SuitBtn2.gameObject.SetActive(true);
        }
        changeEqu.InitEquip();
        SetSuitBtn();
    }

    //设置装备类型
    public void SetSelectButton(int index)
    {
        btnIndex = index;
        ChangeItems();
        for (int i = 0; i < PlayerEquipItems.Length; i++)
        {
            PlayerEquipItems[i].Init(i == index, 3);
            PlayerEquipItems[i].SetIconName(Singleton<PlayerData>.Instance.selfData.GetShowEquips()[i]);
        }
    }

    //改变装备列表
    public void ChangeItems()
    {
        // The result includes ItemList itself, which the name check skips.
        Transform[] trans = ItemList.GetComponentsInChildren<Transform>(true);
        if (trans.Length > 0)
        {
            foreach (Transform child in trans)
            {
                if (child.name != "ItemList")
                {
                    // Destroy only takes effect at the end of the frame. Reparenting first keeps
                    // the dying children out of the Reposition calls below.
                    child.SetParent(this.transform);
                    Destroy(child.gameObject);
                }
            }

        }
        if (ProgressPoints != null)
        {
            foreach (Transform child in ProgressPoints)
            {
                if (child.name != "ProgressPoints")
                {
                    child.SetParent(transform);
                    Destroy(child.gameObject);
                }
            }
        }
        ProgressPoints = new List<Transform>();
        // The marker is moved out before its parent dot is destroyed and stays hidden until
        // ChooseEquip places it.
        ProgressPoint.SetParent(transform, false);
        ProgressPoint.GetComponent<UISprite>().enabled = false;

        TitleLabel.SetText(titleNames[btnIndex]);
        // The fashion flag decides whether fashion items or regular equipment are listed.
        ItemInfo[] infos = Singleton<PlayerData>.Instance.selfData.GetEquipByTypes(btnIndex, Singleton<PlayerData>.Instance.selfData.UseFashion());
        bool chooseItem = false;
        if (infos != null)
        {
            for (int i = 0; i < infos.Length; i++)
            {
                GameObject go = PrefabManager.instance.CreateObject("EquipmentItem", ItemList);
                go.SetActive(true);

                GameObject point = PrefabManager.instance.CreateObject("ProgressPoint", ProgressPointsTrans);
                ProgressPoints.Add(point.transform);


                EquipmentItem item = go.GetComponent<EquipmentItem>();
                item.SetBtn(gameObject);
                item.Init(infos[i], i);
                item.SetLight(false);
                item.name = "item";
                // Only the first match is selected. After a strengthen or advance, the entry at
                // currentEquip's index is chosen and both flags are cleared. Otherwise the entry
                // the player has equipped is chosen and scrolled to. If nothing matches, nothing
                // is selected here and the flags stay set.
                if (!chooseItem)
                {
                    if (currentEquip != null && (isStrengthen || isAdvanced))
                    {
                        if (currentEquip.index == i)
                        {
                            chooseItem = true;
                            isStrengthen = false;
                            isAdvanced = false;
                            ChooseEquip(item);
                        }
                    }
                    else {
                        if (Singleton<PlayerData>.Instance.selfData.CheckEquipById(infos[i].GetId()))
                        {
                            chooseItem = true;
                            ItemListBar.value = item.index / 4f;
                            ChooseEquip(item);
                        }
                    }
                }
            }
            ItemListGrid.Reposition();
            ProgressPointsGrid.Reposition();
        }
    }

    //显示时装
    void SetShowFashion(bool b)
    {
        EquipmentBtn.gameObject.SetActive(!b);
        AdvancedBtn.gameObject.SetActive(!b);
        StrengthenBtn.gameObject.SetActive(!b);
        SuitShowBtn.gameObject.SetActive(!b);
        Equipment.SetActive(true);
        Strengthen.SetActive(false);
        Advanced.SetActive(false);
        if (b)
        {
            Equipment.GetComponent<EquipmentPanel>().Init(null);
        }
    }

    /// <summary>
    /// Returns to the detail view and sets isAdvanced so the advanced item is reselected. If the
    /// parameter is non-null it goes to the popup, whose close leads through AutoCompose to
    /// Refresh; otherwise Refresh runs directly. Battle power is updated and equipment saved in
    /// both cases.
    /// </summary>
    void AdvancedCallBack(ItemInfo newItem)
    {
        Equipment.SetActive(true);
        Advanced.SetActive(false);
        isAdvanced = true;
        if (newItem != null)
        {
            ShowNewItem(newItem);
        }
        else
        {
            Refresh();
        }
        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
        Singleton<BatNet>.Instance.SaveEquip();
    }

    /// <summary>
    /// Returns true only outside fashion mode, while the EquipAdvanced guide is pending and the
    /// item is level 10 or higher. In that case it tops the bag up to the exact counts that
    /// advancing needs, resets to the detail view, sets isGuide and highlights AdvancedBtn.
    /// </summary>
    bool AdvancedTest(ItemInfo info)
    {
        if (Singleton<PlayerData>.Instance.selfData.UseFashion())
        {
            return false;
        }
        bool isguideAdvanced = false;

        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.EquipAdvanced) && info.GetLv() >= 10)
        {

            // Example: 20 chips needed and 5 owned adds 15. With none owned, all 20 are added.
            // Holding enough adds nothing.
            ItemInfo tempe = Singleton<PlayerData>.Instance.GetBag().GetEquipChip(info.GetCompId());
            if (tempe == null)
            {
                Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(info.GetCompId(), info.GetAdvancedNeedChipsCount(), false), false);
            }
            else
            {
                if (tempe.GetNum() < info.GetAdvancedNeedChipsCount())
                {
                    Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(tempe.GetId(), info.GetAdvancedNeedChipsCount() - tempe.GetNum(), false), false);
                }
            }
            // A count of 0 skips the first material. The second material below follows the same
            // rule.
            if (info.GetAdvancedCount1() != 0)
            {
                tempe = Singleton<PlayerData>.Instance.GetBag().GetEquipAdvItem(info.GetAdvancedId1());
                if (tempe == null)
                {
                    Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(info.GetAdvancedId1(), info.GetAdvancedCount1(), false), false);
                }
                else
                {
                    if (tempe.GetNum() < info.GetAdvancedCount1())
                    {
                        Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(tempe.GetId(), info.GetAdvancedCount1() - tempe.GetNum(), false), false);
                    }
                }
            }
            if (info.GetAdvancedCount2() != 0)
            {
                tempe = Singleton<PlayerData>.Instance.GetBag().GetEquipAdvItem(info.GetAdvacnedId2());
                if (tempe == null)
                {
                    Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(info.GetAdvacnedId2(), info.GetAdvancedCount2(), false), false);
                }
                else
                {
                    if (tempe.GetNum() < info.GetAdvancedCount2())
                    {
                        Singleton<PlayerData>.Instance.GetBag().AddItem(new ItemInfo(tempe.GetId(), info.GetAdvancedCount2() - tempe.GetNum(), false), false);
                    }
                }
            }
            Equipment.SetActive(true);
            Strengthen.SetActive(false);
            Advanced.SetActive(false);
            isGuide = true;
            isguideAdvanced = true;
            NoviceGuide.SetHightLight(AdvancedBtn, "点击进阶，可进入进阶界面");
        }
        return isguideAdvanced;
    }


    /// <summary>
    /// Ends the Equip guide when one is running, even if no item comes back. A null info returns
    /// early. Otherwise it sets isStrengthen so the item is reselected, refreshes, and lets
    /// AdvancedTest chain straight into the advance guide.
    /// </summary>
    void StrengthenCallBack(ItemInfo info)
    {
        if (isGuide)
        {
            NoviceGuide.ClearHightLight();
            EndNoviceGuide();
        }
        if (info == null)
        {
            return;
        }
        isStrengthen = true;
        Equipment.SetActive(true);
        Strengthen.SetActive(false);
        Refresh();
        AdvancedTest(info);
    }

    EquipCompose compose;

    /// <summary>
    /// Needs ProgressPoints as built by ChangeItems, with an entry at cur.index. It moves the
    /// marker, swaps the highlight and fills the detail panel and markers. Touching the selected
    /// entry again opens the acquisition panel when that entry comes from the CHIPS table.
    /// </summary>
    void ChooseEquip(EquipmentItem cur)
    {
        Equipment.SetActive(true);
        Strengthen.SetActive(false);
        Advanced.SetActive(false);
        ProgressPoint.GetComponent<UISprite>().enabled = true;
        ProgressPoint.SetParent(ProgressPoints[cur.index], false);
        ProgressPoint.localPosition = Vector3.zero;
        if (currentEquip == cur)
        {
            if (cur.GetInfo().GetTableIndex() == ItemTabelIndex.CHIPS)
            {
                Debug.Log("这个装备是碎片，获取碎片");
                Debug.Log("获取途径");
                PrefabManager.instance.CreateObject("ClipPathway", transform.parent).GetComponent<ClipPathway>().Init(cur.GetInfo());
            }

        }
        if (currentEquip != null)
        {
            currentEquip.SetLight(false);
        }
        currentEquip = cur;
        currentEquip.SetLight(true);

        Equipment.GetComponent<EquipmentPanel>().Init(currentEquip.GetInfo());
        allowUpgradRare.SetActive(false);
        allowLevup.SetActive(false);
        if (currentEquip.GetInfo().CheckAllowUpgradRare())
        {
            allowUpgradRare.SetActive(true);
        }

        if (currentEquip.GetInfo().CheckAllowStrength() && currentEquip.GetInfo().GetItemType() != ItemType.EQUIP_CHIP)
        {
            allowLevup.SetActive(true);
        }

        // The slot button compares the candidate with what is in the slot: an empty slot gets mode
        // 1, and an equipped item gets the result of Match. Only in the equipped case does the
        // stats panel preview the candidate.
        if (PlayerEquipItems[btnIndex].GetInfo() == null)
        {
            PlayerEquipItems[btnIndex].Init(true, 1);
        }
        else if (PlayerEquipItems[btnIndex].GetInfo().GetItemType() == ItemType.EQUIP)
        {
            PlayerEquipItems[btnIndex].Init(true, PlayerEquipItems[btnIndex].GetInfo().Match(currentEquip.GetInfo()));
            property.Init(Singleton<PlayerData>.Instance.selfData, currentEquip.GetInfo());
        }
        else
        {
            Debug.Log("not equip..................");
        }

    }

    /// <summary>
    /// Button GameObject names must match these cases exactly. Unknown names do nothing.
    /// </summary>
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            // Switches between equipment and fashion, then refreshes and saves.
            case "LatestFashionBtn":
                Singleton<PlayerData>.Instance.selfData.ChangeEquipOrFasion();
                Refresh();
                Singleton<BatNet>.Instance.SaveEquip();
                break;
            case "StrengthenBtn":
                if (currentEquip == null) break;
                if (isGuide)
                {
                    NoviceGuide.ClearHightLight();
                }
                // Only EQUIP-type items can be strengthened. Chips get a failure sound and a tip.
                if (currentEquip.GetInfo().GetItemType() == ItemType.EQUIP)
                {
                    Equipment.SetActive(false);
                    Strengthen.SetActive(true);
                    Strengthen.GetComponent<EquipStrengthen>().Init(currentEquip.GetInfo(), StrengthenCallBack, RefreshPropertyUI);
                }
                else {
                    AudioTools.instance.GetAudioManager().PlaySE("StrengthenLose", 0f);
                    TipTools.ShowTip("需要先凑齐碎片合成道具才能强化");
                }
                break;
            case "AdvancedBtn":
                if (currentEquip == null) break;
                if (isGuide)
                {
                    NoviceGuide.ClearHightLight();
                }
                if (currentEquip.GetInfo().GetItemType() == ItemType.EQUIP)
                {
                    // EquipAdvanced is initialized before AdvancedTest, so the guide opens on a
                    // panel that already has the item.
                    if (currentEquip.GetInfo().GetRare() != GameConfig.MAX_RARE)
                    {
                        Advanced.GetComponent<EquipAdvanced>().Init(currentEquip.GetInfo(), AdvancedCallBack);
                        if (AdvancedTest(currentEquip.GetInfo()))
                        {
                            Advanced.GetComponent<EquipAdvanced>().OpenNoviceGuide();
                        }
                        Equipment.SetActive(false);
                        Advanced.SetActive(true);
                    }
                    else
                    {
                        TipTools.ShowTip("已进阶到最高等级");
                    }


                }
                else {
                    TipTools.ShowTip("需要先凑齐碎片合成道具才能进阶");
                    AudioTools.instance.GetAudioManager().PlaySE("StrengthenLose", 0f);
                }
                break;
            // Clears the new flag on the item and the point on the slot button before selecting
            // it.
            case "item":

                if (n.GetComponent<EquipmentItem>() != null)
                {
                    n.GetComponent<EquipmentItem>().GetInfo().ResetNewItem();
                    n.GetComponent<EquipmentItem>().SetIsNew(false);
                    PlayerEquipItems[btnIndex].SetPoint();
                }
                ChooseEquip(n.GetComponent<EquipmentItem>());
                break;
            case "UseBtn":
                if (currentEquip == null) break;
                if (isUseGuide)
                {
                    UseEquipEndNoviceGuide();
                }
                // A chip opens its acquisition panel. Any other item is equipped, and the list is
                // refreshed so the new choice becomes the selection. SaveEquip runs in both
                // branches.
                if (currentEquip.GetInfo().GetItemType() == ItemType.EQUIP_CHIP)
                {
                    Debug.Log("获取途径");
                    PrefabManager.instance.CreateObject("ClipPathway", transform.parent).GetComponent<ClipPathway>().Init(currentEquip.GetInfo());
                    
                }
                else
                {
                    AudioTools.instance.GetAudioManager().PlaySE("WearEquipment", 0f);
                    Singleton<PlayerData>.Instance.selfData.Equip(currentEquip.GetInfo());
                    currentEquip.SetUsed(true);
                    Refresh();
                    WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
                }
                Singleton<BatNet>.Instance.SaveEquip();
                break;
            case "Head":
                // Clearing the selection makes ChangeItems select the equipped item rather than an
                // index from the previous slot.
                currentEquip = null;
                SetSelectButton(1);
                break;
            case "Clothes":
                currentEquip = null;
                SetSelectButton(2);
                break;
            case "Shoes":
                currentEquip = null;
                SetSelectButton(3);
                break;
            case "Necklace":
                currentEquip = null;
                SetSelectButton(4);
                break;
            case "Ring":
                currentEquip = null;
                SetSelectButton(5);
                break;
            case "Weapon":
                currentEquip = null;
                SetSelectButton(0);
                break;
            // In equipment mode the screen stays open when AdvancedTest starts the advance guide,
            // and closes otherwise.
            case "BackBtn":
                if (Singleton<PlayerData>.Instance.selfData.UseFashion())
                {
                    backAction();
                }
                else
                {
                    if (currentEquip != null && AdvancedTest(currentEquip.GetInfo()))
                    {
                    }
                    else
                    {
                        backAction();
                    }
                }
                break;
            case "TipSureBtn":
                // Closing the tip during the guide moves the highlight to StrengthenBtn, the next
                // guide step.
                if (isGuide)
                {
                    NoviceGuide.ClearHightLight();
                    NoviceGuide.SetHightLight(StrengthenBtn, "点击强化，可进入强化界面");
                }
                TipPanel.SetActive(false);
                TipPanel2.SetActive(false);
                break;
            case "SuitShowBtn":
                if (currentEquip == null) break;
                SuitPanel.gameObject.SetActive(true);
                SuitPanel.ShowSuit(currentEquip.GetInfo());
                break;
            case "SuitPanel":
                SuitPanel.gameObject.SetActive(false);
                break;
            case "EquipExplainBtn":
                // Shows the tip panel that matches the player's gender, the same choice
                // OpenNoviceGuide makes.
                TipPanel.SetActive(Singleton<PlayerData>.Instance.selfData.IsMan());
                TipPanel2.SetActive(!Singleton<PlayerData>.Instance.selfData.IsMan());
                break;
            case "SuitBtn1":
                // Switches between the two equipment sets. SetSuitBtn, called from Refresh,
                // updates the button sprites.
                Singleton<PlayerData>.Instance.selfData.SetUseEquip2(false);
                Refresh();
                Debug.Log("套装1");
                Singleton<BatNet>.Instance.SaveEquip();
                break;
            case "SuitBtn2":
                Singleton<PlayerData>.Instance.selfData.SetUseEquip2(true);
                Refresh();
                Debug.Log("套装2");
                Singleton<BatNet>.Instance.SaveEquip();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// SuitBtn1's spriteName records which set the buttons show. The work runs only when that
    /// disagrees with UseEquip2, so an unchanged Refresh does not recompute properties. Example:
    /// switching to set 2 while SuitBtn1 shows "SuitBtn2" enters the first branch and swaps the
    /// names.
    /// </summary>
    void SetSuitBtn()
    {
        if (Singleton<PlayerData>.Instance.selfData.UseEquip2() && SuitBtn1.spriteName != "SuitBtn1")
        {
            RefreshPropertyUI();
            if (currentEquip != null)
            {
                Equipment.GetComponent<EquipmentPanel>().Init(currentEquip.GetInfo());
            }
            SuitBtn1.spriteName = "SuitBtn1";
            SuitBtn2.spriteName = "SuitBtn2";
            WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
        }
        else if (!Singleton<PlayerData>.Instance.selfData.UseEquip2() && SuitBtn1.spriteName != "SuitBtn2")
        {
            RefreshPropertyUI();
            if (currentEquip != null)
            {
                Equipment.GetComponent<EquipmentPanel>().Init(currentEquip.GetInfo());
            }
            SuitBtn1.spriteName = "SuitBtn2";
            SuitBtn2.spriteName = "SuitBtn1";
            WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
        }
    }
    /// <summary>
    /// Set by the advance and strengthen callbacks and cleared by ChangeItems once it reselects the
    /// item.
    /// </summary>
    bool isAdvanced;
    bool isStrengthen;


    /// <summary>
    /// isGuide marks the Equip or advance guide and isUseGuide the equip-use guide. Both change how
    /// touches and Refresh behave.
    /// </summary>
    bool isGuide = false;
    bool isUseGuide = false;

    //引导
    public void OpenNoviceGuide()
    {
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Equip))
        {
            isGuide = true;
            TipPanel.SetActive(Singleton<PlayerData>.Instance.selfData.IsMan());
            TipPanel2.SetActive(!Singleton<PlayerData>.Instance.selfData.IsMan());
        }
    }

    /// <summary>
    /// Closes the Equip guide before calling UseEquipNoviceGuide, which only starts after the Equip
    /// guide no longer needs to run.
    /// </summary>
    public void EndNoviceGuide()
    {
        isGuide = false;
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.Equip);
        UseEquipNoviceGuide();
    }
    /// <summary>
    /// Set by Init's scan or by AutoCompose. It is the item the use guide points at.
    /// </summary>
    ItemInfo newItem;

    public void UseEquipNoviceGuide() {
        // Requires the use guide to be pending, a target item, and the Equip guide to be finished.
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.EquipUse) && newItem != null && !Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Equip))
        {
            StartEquipUse(newItem);
        }
    }

    /// <summary>
    /// Ends the equip-use guide so Refresh rebuilds the list again.
    /// </summary>
    public void UseEquipEndNoviceGuide()
    {
        isUseGuide = false;
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.EquipUse);
    }


   static Dictionary<string, int> jk;
}
