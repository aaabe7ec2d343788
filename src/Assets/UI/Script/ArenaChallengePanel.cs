/*
 * Lets the player set up an arena team before challenging another player, with slots for skills
 * and mercenaries, the current exercise and a live battle power readout. Init builds one icon per
 * skill and mercenary slot. Every tap arrives in procTouchUp and is matched on the tapped object's
 * name. Slot icons open SelectPanel, and a choice picked there goes into the slot holding the
 * select frame. The challenge button stores the skill slots, records the attempt, saves, and loads
 * the opponent by playerID, after which LoadPlayerBack enters the arena scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaChallengePanel : ButtonInterface
{
    /// <summary>
    /// Highlight frame that is reparented onto the chosen skill slot; its parent is read as the
    /// target slot when a skill is picked.
    /// </summary>
    public Transform SkillIconBtnSelect;
    /// <summary>
    /// Same as SkillIconBtnSelect, for the mercenary slots.
    /// </summary>
    public Transform MercenaryIconSelect;
    public UIGrid SkillIconBtns;
    public UIGrid MercenaryIcons;
    public UISprite ExeIcon;
    public UILabel ExeNameLabel;
    public ArenaSelectPanel SelectPanel;


    private ArenaSkillIconBtn[] skillIcons;
    private ArenaMercenaryIconBtn[] mercenaryIcons;
    /// <summary>
    /// Opponent ID given to Init and used when the opponent is loaded.
    /// </summary>
    private string playerID;

    /// <summary>
    /// Recomputes the player's current properties before the battle power figure is shown.
    /// </summary>
    void Start()
    {
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().ResetCurrentPro();
        WorldMapView.InitBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
    }

    /// <summary>
    /// Slot counts come from the stored arena lists, so skillIcons[i] matches list entry i. Icons
    /// carry 1-based indexes, so the third slot gets 3. Each icon is renamed so that procTouchUp's
    /// name switch can match it, and both select frames start on the first slot.
    /// </summary>
    public void Init(string playerID)
    {
        this.playerID = playerID;
        List<int> skillIDList= Singleton<PlayerData>.Instance.selfData.GetArenaUsedSkillList();
        MercenarInfo[] merList = Singleton<PlayerData>.Instance.selfData.GetArenaCurrentMercenar();
        SetExeIcon(Singleton<PlayerData>.Instance.selfData.GetCurrentExeciseInfo());
        skillIcons = new ArenaSkillIconBtn[skillIDList.Count];
        mercenaryIcons = new ArenaMercenaryIconBtn[merList.Length];
        for(int i=0;i<skillIDList.Count;i++)
        {
               ArenaSkillIconBtn icon = PrefabManager.instance.CreateObject("ArenaSkillIconBtn", SkillIconBtns.transform).GetComponent<ArenaSkillIconBtn>();
               icon.name = "ArenaSkillIconBtn";
               icon.GetComponent<Btn>().bin = gameObject;
               icon.Init(gameObject,Singleton<PlayerData>.Instance.selfData.GetSkill(skillIDList[i]),i+1);
               if(i == 0)
               {
                   SkillIconBtnSelect.SetParent(icon.transform, false);
               }
               skillIcons[i] = icon;
        }
        for (int i = 0; i < merList.Length; i++)
        {
            ArenaMercenaryIconBtn icon = PrefabManager.instance.CreateObject("ArenaMercenaryIconBtn", MercenaryIcons.transform).GetComponent<ArenaMercenaryIconBtn>();
            icon.Init(gameObject, merList[i],i+1);
            icon.name = "ArenaMercenaryIconBtn";
            icon.GetComponent<Btn>().bin = gameObject;
            if (i == 0)
            {
                MercenaryIconSelect.SetParent(icon.transform, false);
            }
            mercenaryIcons[i] = icon;
        }
        // Both grids are repositioned once, after all icons are added.
        MercenaryIcons.Reposition();
        SkillIconBtns.Reposition();
    }

    /// <summary>
    /// SelectPanel.Init takes mode 1 for mercenaries and 2 for skills in the cases below.
    /// </summary>
    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                // Back saves the mercenaries, arena counts and player data, then destroys this
                // panel.
                Singleton<BatNet>.Instance.SaveMercanars();
                Singleton<BatNet>.Instance.SaveArenaCounts();
                Singleton<BatNet>.Instance.SavePlayerData();
                Destroy(gameObject);
                break;
            case "ArenaMercenaryIconBtn":
                SelectPanel.Init(gameObject, 1);
                MercenaryIconSelect.SetParent(n.transform,false);
                break;
            case "ArenaSkillIconBtn":
                SelectPanel.Init(gameObject, 2);
                SkillIconBtnSelect.SetParent(n.transform,false);
                break;
            case "SkillCloseBtn":
                SelectPanel.Init(gameObject, 2);
                // Close buttons are children of a slot icon, so the parent's component is the slot
                // being cleared.
                SetChangeSkill(n.transform.parent.GetComponent<ArenaSkillIconBtn>(), null);
                break;
            case "MerCloseBtn":
                SelectPanel.Init(gameObject, 1);
                SetChangeMercenary(n.transform.parent.GetComponent<ArenaMercenaryIconBtn>(), null);
                break;
            case "SkillSelectIcon":
                // Puts the chosen skill into whichever slot currently holds SkillIconBtnSelect.
                SetChangeSkill(SkillIconBtnSelect.parent.GetComponent<ArenaSkillIconBtn>(), n.GetComponent<ArenaSelectIcon>().GetSkillInfo());
                break;
            case "MercenarySelectIcon":
                SetChangeMercenary(MercenaryIconSelect.parent.GetComponent<ArenaMercenaryIconBtn>(), n.GetComponent<ArenaSelectIcon>().GetMercenarInfo());
                break;
            case "ExeLeftArrowBtn":
                List<ExerciseInfo> einfo = Singleton<PlayerData>.Instance.selfData.GetAllExrecises();
                // Steps one back from the current exercise's position. ChangeExr wraps the index
                // and skips inactive exercises.
                int index = einfo.IndexOf(Singleton<PlayerData>.Instance.selfData.GetCurrentExeciseInfo()) - 1;
                ChangeExr(index,einfo,-1 );
                break;
            case "ExeRightArrowBtn":
                 einfo = Singleton<PlayerData>.Instance.selfData.GetAllExrecises();
                 index = einfo.IndexOf(Singleton<PlayerData>.Instance.selfData.GetCurrentExeciseInfo()) + 1;
                 ChangeExr(index, einfo,1);
                break;
            case "TweenBG":
                SelectPanel.Close();
                break;
            case "ArenaChallengeBtn": 
                // Copies every slot into the stored list in order, with 0 for an empty slot,
                // before the attempt is recorded and saved.
                List<int> skillids = Singleton<PlayerData>.Instance.selfData.GetArenaUsedSkillList();
                for (int i = 0; i < skillIcons.Length; ++i)
                {
                    if (skillIcons[i].GetSkillInfo() == null)
                    {
                        skillids[i] = 0;
                    }
                    else
                    {
                        skillids[i] = skillIcons[i].GetSkillInfo().GetId();
                    }
                    Debug.Log(skillids[i]);
                }
                Singleton<PlayerData>.Instance.selfData.SetArenaUsedSkillList(skillids);
                Singleton<PlayerData>.Instance.SetArenaCounts();
                Singleton<PlayerData>.Instance.SetArenaTimes(GameTimer.getTime());
                Singleton<BatNet>.Instance.SaveArenaCounts();
                Singleton<BatNet>.Instance.SavePlayerData();
                // The loading overlay stays up until LoadPlayerBack resets it.
                ShowLoading.Soon();
                Singleton<BatNet>.Instance.LoadPlayer(LoadPlayerBack, playerID);
                break;
        }
    }

    /// <summary>
    /// After the opponent loads, switches to the arena scene. If the loaded data left the first
    /// opponent's pid null, it is filled in with playerID.
    /// </summary>
    void LoadPlayerBack()
    {
         ShowLoading.Reset();
         UILoading.LoadingTo("GameSceneArena", 0, null);
        if(Singleton<PlayerData>.Instance.otherData[0].pid == null)
        {
            Singleton<PlayerData>.Instance.otherData[0].pid = playerID;
        }
    }

    /// <summary>
    /// Puts a skill into btn's 1-based slot, or clears that slot when changeInfo is null. A skill
    /// can sit in only one slot. For example, if skill 12 is in slot 1 and is picked for slot 3,
    /// slot 1 is reset to 0 with an empty icon and slot 3 becomes 12. The list is then stored and
    /// the select panel refreshed.
    /// </summary>
    void SetChangeSkill(ArenaSkillIconBtn btn, SkillInfo changeInfo)
    {
        int index = btn.GetIndex();
        List<int> skillIds = Singleton<PlayerData>.Instance.selfData.GetArenaUsedSkillList();
        if (changeInfo != null)
        {
            for (int i = 0; i < skillIds.Count; ++i)
            {
                if (changeInfo.GetId() == skillIds[i])
                {
                    skillIcons[i].Init(gameObject,null, i + 1);
                    skillIds[i] = 0;
                }
            }
            skillIds[index - 1] = changeInfo.GetId();
        }
        else
        {
            skillIds[index - 1] = 0;
        }
        Singleton<PlayerData>.Instance.selfData.SetArenaUsedSkillList(skillIds);
        btn.Init(gameObject, changeInfo, index);
        SelectPanel.Refresh();
    }
    /// <summary>
    /// Slot 3 takes only BOSS-type mercenaries, and the other slots reject them. A mismatch shows a
    /// tip and returns before anything changes. If the chosen mercenary already sits in another
    /// slot, that array entry and its icon are cleared. The mercenary is then stored at index-1 and
    /// the battle power figure is updated.
    /// </summary>
    void SetChangeMercenary(ArenaMercenaryIconBtn btn, MercenarInfo changeInfo)
    {
        int index = btn.GetIndex();
        if (changeInfo != null)
        {

            if (index == 3)
            {
                if (changeInfo.GetMercanarType() != MercenarType.BOSS)
                {
                    TipTools.ShowTip("请选择召唤佣兵", 2f);
                    return;
                }
            }
            else
            {
                if (changeInfo.GetMercanarType() == MercenarType.BOSS)
                {
                    TipTools.ShowTip("请选择普通佣兵", 2f);
                    return;
                }
            }

            MercenarInfo[] merList =Singleton<PlayerData>.Instance.selfData.GetArenaCurrentMercenar();
            for (int i = 0; i < merList.Length; ++i)
            {
                if (merList[i] != null)
                {
                    if (changeInfo.GetId() == merList[i].GetId())
                    {
                        mercenaryIcons[i].Init(gameObject, null, i + 1);
                        merList[i] = null;
                    }
                }
            }

        }
        

        // Also runs when changeInfo is null, which empties the slot.
        Singleton<PlayerData>.Instance.selfData.SetArenaCurrentMercenar(index-1,changeInfo);
        btn.Init(gameObject, changeInfo, index);
        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum()); 
        SelectPanel.Refresh();
    }

    /// <summary>
    /// Non-male characters use IDs offset by 14, so ID 15 maps to ExerciseIcon1.
    /// </summary>
    void SetExeIcon(ExerciseInfo info)
    {
        int index = 0;
        if (!Singleton<PlayerData>.Instance.selfData.IsMan())
        {
            index = 14;
        }
        ExeIcon.spriteName = "ExerciseIcon" + (info.GetId() - index);
        ExeNameLabel.SetText(info.GetName());
    }

    /// <summary>
    /// left is the step, 1 or -1. An out-of-range index wraps to 0 when the step is 1, otherwise to
    /// the last entry. Inactive exercises are skipped by recursing one more step. For example, with
    /// 5 exercises, current index 4 and step 1, index 5 wraps to 0, and if 0 is inactive it tries
    /// 1. The first active exercise becomes current and its icon is shown.
    /// </summary>
    void ChangeExr(int index ,List<ExerciseInfo> einfo,int left)
    {
        if (index >= einfo.Count || index < 0)
        {
            if (left == 1)
            {
                ChangeExr(0, einfo,left);
            }
            else
            {
                ChangeExr(einfo.Count - 1, einfo,left);
            }
            
        }
        else
        {
           
            if(einfo[index].IsActive())
            {
                Singleton<PlayerData>.Instance.selfData.GetRoleInfo().UpdateExerciseInfo(einfo[index]);
                SetExeIcon(einfo[index]);
            }
            else
            {
                ChangeExr(index + left, einfo,left);
            }
        }
        // Properties and battle power are recomputed so the figure reflects the new exercise.
        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().ResetCurrentPro();
        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum()); 

    }
}
