/*
 * Shows three leaderboards (battle power, boss damage and arena) from rank data handed to Init.
 * Tab buttons set btnIndex, list taps set chooseIndex, and every change calls Refresh. Refresh
 * destroys and rebuilds the list items, then fills the detail area for the selected entry: name,
 * title, stats, an outfit on the matching gender model and mercenary icons. When the active list
 * is empty, the detail area falls back to the local player's own data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIRankPanel : ButtonInterface
{
    public UILabel LevelLabel;
    public UILabel RankLabel;
    public UILabel NameLabel;
    public UILabel BattleLabel;
    public UILabel Title2Label;
    public RankMercenaryIcon[] RankMercenaryIcons;
    public UIGrid RankMercenaryIconsGrid;
    public RolePropertyUI RoleUI;
    public UISprite[] RankBtns;
    public GameObject ListItem;
    public Transform ListItems;
    public UIGrid ListItemsGrid;
    public Transform ListItemSelect;
    public ChangeEquController ChangeEquMan;
    public ChangeEquController ChangeEquGirl;
    public GameObject NoRankLabel;
    /// <summary>
    /// Whichever of the two gender models is shown for the current entry.
    /// </summary>
    ChangeEquController changeEqu;

    /// <summary>
    /// Holds a ClickBtnType value; Refresh highlights the tab at position btnIndex - 1.
    /// </summary>
    int btnIndex;
    int oldBtnIndex;

    RoleInfo roleInfo;

    System.Action backAction;
    private RankData batRank;
    private BossRankData bossRankData;
    private ArenaRankData arenaRankData;
    /// <summary>
    /// Stores the three rank data sets and opens on the battle-power tab; tab switches reuse these
    /// stored sets.
    /// </summary>
    public void Init(System.Action back, RankData brd, BossRankData bossRank, ArenaRankData rdate)
    {
        batRank = brd;
        bossRankData = bossRank;
        arenaRankData = rdate;
        backAction = back;
        roleInfo = Singleton<PlayerData>.Instance.selfData.GetRoleInfo();

        btnIndex = (int)ClickBtnType.BattleRank;
        Refresh();
    }
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BattleRankBtn":
                // Switching tabs resets the selection to the first entry so that chooseIndex stays
                // inside the new list.
                chooseIndex = 0;
                btnIndex = (int)ClickBtnType.BattleRank;
                Refresh();
                break;
            case "HurtRankBtn":
                chooseIndex = 0;
                btnIndex = (int)ClickBtnType.HurtRank;
                Refresh();
                break;
            case "ArenaRankBtn":
                chooseIndex = 0;
                btnIndex = (int)ClickBtnType.ArenaRank;
                Refresh();
                break;
            case "ListItem":
                // Moves the selection marker onto the tapped item. Each item shows its list
                // position plus one as its rank, so subtracting one gives chooseIndex.
                ListItemSelect.SetParent(n.transform, false);
                ListItemSelect.localPosition = Vector3.zero;
                chooseIndex = n.GetComponent<WorldBossRankLiatPanelItem>().GetRank() - 1;
                Refresh();
                break;
            case "BackBtn":
                if (backAction != null) backAction();
                break;
        }
    }


    /// <summary>
    /// Returns one slot per team id, in team order: id 0 or an id with no match gives null, and a
    /// match gives a MercenarInfo. For example, ids {5, 0, 9} with mercenaries {9, 5} give [5,
    /// null, 9]. The arena tab uses the arena team when the entry has one.
    /// </summary>
    private List<MercenarInfo> GetMercenaryInfo(RankInfo info)
    {
        List<nMercenarData> nLists = info.nMercanarList;
        List<MercenarInfo> mlist = new List<MercenarInfo>();
        int[] currents = info.currentMercanar;
        if(btnIndex == (int)ClickBtnType.ArenaRank)
        {
            if(info.arenaCurrentMercanar == null)
            {
                currents = info.currentMercanar;
            }
            else
            {
                currents = info.arenaCurrentMercanar;
            }
        }
        for (int i = 0; i < currents.Length; i++)
        {
            int before = mlist.Count;
            for (int j = 0; j < nLists.Count; j++)
            {
                if (currents[i] == 0)
                {
                    mlist.Add(null);
                    break;
                }
                if (currents[i] == nLists[j].id)
                {
                    mlist.Add(new MercenarInfo(nLists[j]));
                }
            }
            // Adds a null when the inner loop added nothing, including when nLists is empty, which
            // keeps the result aligned with currents.
            if (mlist.Count == before) mlist.Add(null);
        }
        return mlist;
    }
    /// <summary>
    /// Index into the active list of the entry shown in the detail area.
    /// </summary>
    int chooseIndex = 0;
    private void Refresh()
    {
        for (int i = 0; i < RankBtns.Length; i++)
        {
            if (i == btnIndex - 1)
            {
                RankBtns[i].spriteName = "RankBtnBG";
            }
            else RankBtns[i].spriteName = "noImage";
        }
        // Moves the marker out of ListItems first so it survives the clean-up below and can be
        // reattached.
        ListItemSelect.SetParent(transform);

        // GetComponentsInChildren includes ListItems itself, hence the name check. Each child is
        // reparented before Destroy because Destroy takes effect only at the end of the frame, and
        // the grid would otherwise still count the old items.
        Transform[] ts = ListItems.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < ts.Length; i++)
        {
            if (ts[i].name != "ListItems")
            {
                ts[i].SetParent(transform);
                Destroy(ts[i].gameObject);
            }
        }
        List<RankInfo> lists = new List<RankInfo>();
        switch (btnIndex)
        {
            case (int)ClickBtnType.BattleRank:
                Title2Label.SetText("战力");
                RankLabel.text = batRank.crank + string.Empty;
                lists = batRank.rankList;
                break;
            case (int)ClickBtnType.HurtRank:
                lists = bossRankData.rankList;
                Title2Label.SetText("伤害量");
                // A boss rank of 0 is shown as the unranked text instead of a number.
                if (bossRankData.crank == 0) RankLabel.SetText("无排名");
                else RankLabel.text = bossRankData.crank + string.Empty;
                break;
            case (int)ClickBtnType.ArenaRank:
                Title2Label.SetText("战力");
                RankLabel.text = arenaRankData.currRank + string.Empty;
                lists = arenaRankData.rankList;
                break;
        }
        for (int i = 0; i < lists.Count; i++)
        {
            GameObject obj = Instantiate(ListItem);
            obj.SetActive(true);
            obj.name = "ListItem";
            obj.transform.SetParent(ListItems, false);

            // Value column: power for battle, damage for boss, and power for arena when the entry
            // has combat data, else "0".
            string p = "0";
            if(btnIndex == (int)ClickBtnType.BattleRank)
            {
                p = lists[i].svr_combat.combatPowerVal.ToString();
            }
            else if(btnIndex == (int)ClickBtnType.HurtRank)
            {
                p = lists[i].attack.ToString();
            }
            else if(btnIndex == (int)ClickBtnType.ArenaRank)
            {
                if (lists[i].svr_combat != null)
                    p = lists[i].svr_combat.combatPowerVal.ToString();
            }
            string nick = lists[i].nickName;
            // For entries with this uid, everything up to the first '-' is removed: "abc-Name"
            // becomes "Name". Without a '-', IndexOf gives -1, so the whole name is kept.
            if (lists[i].uid == "arenaplayer")
                nick = nick.Substring(nick.IndexOf("-") + 1);
            // The rank shown is the list position plus one; the ListItem tap relies on this.
            Ranks info = new Ranks(nick, p, i + 1);

            obj.GetComponent<WorldBossRankLiatPanelItem>().Init(info);
            if (i == chooseIndex)
            {
                ListItemSelect.SetParent(obj.transform, false);
                ListItemSelect.localPosition = Vector3.zero;
            }
        }
        ChangeEquMan.gameObject.SetActive(false);
        ChangeEquGirl.gameObject.SetActive(false);
        // chooseIndex must be a valid index here: tab switches reset it to 0, and list taps take
        // it from a rank in this list.
        if (lists.Count > 0)
        {
            ListItemSelect.gameObject.SetActive(true);
            NoRankLabel.SetActive(false);
            if (lists[chooseIndex].svr_combat != null)
            {
                BattleLabel.text = lists[chooseIndex].svr_combat.combatPowerVal + string.Empty;
                RoleUI.Init(lists[chooseIndex].svr_combat);
            }
            LevelLabel.text = GameDB.GetRoleTitle(lists[chooseIndex].role.id, lists[chooseIndex].role.lv);
            string nick = lists[chooseIndex].nickName;
            if (lists[chooseIndex].uid == "arenaplayer")
                nick = nick.Substring(nick.IndexOf("-") + 1);
            NameLabel.text = nick;
            if (lists[chooseIndex].role.id == GameConfig.MAN_PLAYER)
            {
                changeEqu = ChangeEquMan;
            }
            else
            {
                changeEqu = ChangeEquGirl;
            }
            changeEqu.gameObject.SetActive(true);
            // Fashion entries show a fixed suit for each gender. Otherwise each equipped item is
            // applied in turn, taken from the second equipment set when isEquip2 is set.
            if(lists[chooseIndex].isFashion)
            {
                if (lists[chooseIndex].role.id == GameConfig.MAN_PLAYER)
                {
                    changeEqu.ChangeSuit(13,GameConfig.MAN_PLAYER);
                }
                else
                {
                    changeEqu.ChangeSuit(26, GameConfig.WOMAN_PLAYER);
                }
            }
            else
            {
                int[] equiplist = lists[chooseIndex].isEquip2 ? lists[chooseIndex].currentEquips2 : lists[chooseIndex].currentEquips;
                for (int i = 0; i < equiplist.Length; i++)
                {
                    ItemInfo info = new ItemInfo(equiplist[i]);
                    changeEqu.ChangeEquip(info, lists[chooseIndex].role.id);
                }
            }

            // Combat values for the three mercenary icons, all zero when the entry has no combat
            // data; the arena tab reads its own fields.
            int[] cpvs = new int[]{0,0,0};
            if (lists[chooseIndex].svr_combat != null)
            {
                if (btnIndex == (int)ClickBtnType.ArenaRank)
                {
                    cpvs = new int[]{lists[chooseIndex].svr_combat.arenam1cpv,lists[chooseIndex].svr_combat.arenam2cpv,
                lists[chooseIndex].svr_combat.arenam3cpv
            };
                }
                else
                {
                    cpvs = new int[]{lists[chooseIndex].svr_combat.m1cpv,lists[chooseIndex].svr_combat.m2cpv,
                lists[chooseIndex].svr_combat.m3cpv
            };
                }
            }
            
            
            List<MercenarInfo> mlist = GetMercenaryInfo(lists[chooseIndex]);
            // Needs at least as many mercenary slots as icons, and no more than three icons, to
            // match cpvs. Each icon is switched on before the null check so that an icon hidden
            // for an earlier entry can appear again.
            for (int i = 0; i < RankMercenaryIcons.Length; i++)
            {
                RankMercenaryIcons[i].gameObject.SetActive(true);
                if (mlist[i] == null)
                {
                    RankMercenaryIcons[i].gameObject.SetActive(false);
                }
                else
                {
                    RankMercenaryIcons[i].Init(mlist[i], cpvs[i]);
                }
            }
            // Repositions both grids after icons are shown or hidden and items are added, so that
            // gaps close.
            RankMercenaryIconsGrid.Reposition();
            ListItemsGrid.Reposition();
        }
        else
        {
            // Empty list: the local player is shown instead, with -1 passed where a rank entry
            // would supply a role id or combat value.
            if (Singleton<PlayerData>.Instance.selfData.IsMan())
            {
                changeEqu = ChangeEquMan;
            }
            else
            {
                changeEqu = ChangeEquGirl;
            }
            changeEqu.gameObject.SetActive(true);
            ListItemSelect.gameObject.SetActive(false);
            NoRankLabel.SetActive(true);
            BattleLabel.text = Singleton<PlayerData>.Instance.GetSelfDataBattleNum()+string.Empty;
            LevelLabel.text = GameDB.GetRoleTitle(Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv(false));
            NameLabel.text = Singleton<PlayerData>.Instance.GetNickName();
            if (Singleton<PlayerData>.Instance.selfData.UseFashion())
            {
                if (Singleton<PlayerData>.Instance.selfData.IsMan())
                {
                    changeEqu.ChangeSuit(13,-1);
                }
                else
                {
                    changeEqu.ChangeSuit(26,-1);
                    Debug.Log("这个是女角的时装");
                }
            }
            else
            {
                ItemInfo[] eqs = Singleton<PlayerData>.Instance.selfData.GetCurrentEquips();
                for (int i = 0; i < eqs.Length; i++)
                {
                    changeEqu.ChangeEquip(eqs[i],-1);
                }
            }
            for (int i = 0; i < RankMercenaryIcons.Length; i++)
            {
                if(Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[i] == null)
                {
                    RankMercenaryIcons[i].gameObject.SetActive(false);
                }
                else
                {
                    RankMercenaryIcons[i].Init(Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar()[i], -1);
                }
            }
            RankMercenaryIconsGrid.Reposition();
            RoleUI.Init(Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetCurrentPro());
        }
    }
}
