/*
 * Detail view for one exercise, opened from the exercise list with the tapped item. It shows
 * rarity and next rarity, level cap, speed bonus, description and unlocked skills. It embeds its
 * own copy of the item, whose completion refreshes this view, and an advancement component, whose
 * success re-inits both copies. While an upgrade reports complete, FixedUpdate keeps refreshing.
 * Back runs the caller's callback, then destroys the view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIExercisesDetailed : ButtonInterface {

    public ExercisesAdvanced eadv;

    public ExercisesSkillItem[] Skills;

    public ExercisesItem Exercise;

    public UISprite RareIcon;
    public UISprite NextRareIcon;

    public UILabel RareLabel;
    public UILabel NextRareLabel;

    public UILabel MaxLabel;
    public UILabel NoteLabel;
    public UILabel SpeedLabel;
    public UILabel DescLabel;

    public GameObject Advanced;
    public GameObject SkillsDescPanel;
    public SkillsDescLabel SkillDescLabel;

    public UIGrid SkillGrid;

    public GameObject Max;
    public GameObject Upgrade;

    public Transform BackBtn;

    private ExerciseInfo exeInfo;
    private int mLvl = 0;
    private ExercisesItem exeItem;
    private RoleSkillConfig mSkillConfig;
    private Action backAction;
    private bool isGuide = false;


    public void Init(ExercisesItem it, Action back)
    {
        backAction = back;
        exeItem = it;
        exeInfo = exeItem.GetExerciseInfo();
        // The gain speed shows as the multiplier minus one, as a whole percent, e.g. 1.25 becomes
        // 25.
        mLvl = exeInfo.GetLv(false);
        NoteLabel.text = exeInfo.GetNote();
        SetIconScale();
        MaxLabel.text = Singleton<TextTool>.Instance.LanguageForNGUI("等级上限\n") + Singleton<PlayerData>.Instance.selfData.LevelToTitle(exeInfo.GetLvMax());
        SpeedLabel.SetText("人物修炼速度提升{0}%", ((exeInfo.GetRoleLevupSpeed() - 1) * 100).ToString("f0"));
        // The fourth argument is the completion callback. Here it refreshes this view, where the
        // list passes its CompleteBack instead.
        Exercise.Init(exeInfo, null, null, Refresh);
        Exercise.OneKeyBack = oneKeyBack;
        // Quality 4 is treated as the top rarity, so the advancement section is hidden there.
        Advanced.SetActive((exeInfo.GetQuality() == 4) ? false : true);
        eadv.Init(exeInfo, ExercisesAdvancedFinish,GuideEnd);
        Refresh();

    }

    void oneKeyBack() {
        Refresh();
    }

    /// <summary>
    /// After an advance, the source list item and the embedded copy are re-initialised so both show
    /// the new quality. The advance section closes once quality reaches 4.
    /// </summary>
    void ExercisesAdvancedFinish()
    {
        SetIconScale();
        exeItem.Init(exeItem.GetExerciseInfo(), null, null, null);
        Exercise.Init(exeInfo, null, null, null);
        if (exeInfo.GetQuality() == 4)
        {
            Advanced.SetActive(false);
        }
        DescLabel.text = exeInfo.GetBufNot();

        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
    }
    /// <summary>
    /// Reached when the advancement part of the guide ends. From here the back button clears the
    /// highlight.
    /// </summary>
    void GuideEnd() 
    {
        isGuide = true;
        NoviceGuide.ClearHightLight();
        NoviceGuide.SetHightLight(BackBtn,"退出");
    }

	public override void procTouchUp (GameObject n){
        switch (n.name)
        {
            case "BackBtn":
                if (isGuide)
                {
                    NoviceGuide.ClearHightLight();
                }
                if (backAction != null)
                {
                    backAction();
                }
                GameObject.Destroy(gameObject);
                break;
            case "IntroductionBG":
                SkillsDescPanel.SetActive(false);
                break;
            // The touched object is the icon, so the owning skill item is found by searching
            // upward.
            case "SkillDescIcon":
                SkillDescLabel.Init(n.GetComponentInParent<ExercisesSkillItem>().GetSkillInfo());
                SkillsDescPanel.SetActive(true);
                break;
            // The sourcing panel calls ClipRefresh on return, so the advancement costs reflect
            // newly gained items.
            case "AddBtn":
                GameObject temp = PrefabManager.instance.CreateObject("ClipPathway", transform.parent);
                ClipPathway pathway = temp.GetComponent<ClipPathway>();
                pathway.Init(exeInfo, ClipRefresh);
                break;
        }

	}

    void ClipRefresh() {
        eadv.Refresh();
    }

    /// <summary>
    /// Polls every physics step and refreshes for as long as UpgradeIsComplate stays true.
    /// </summary>
    void FixedUpdate()
    {
        if (exeInfo != null && exeInfo.UpgradeIsComplate())
        {
            Refresh();
        }
    }

    void Refresh()
    {
        DescLabel.text = exeInfo.GetBufNot();
        List<SkillInfo> infos = exeInfo.GetSkills();
        // All slots are hidden first, then the first infos.Count are filled. More skills than
        // Skills slots would throw an IndexOutOfRangeException.
        for (int i = 0; i < Skills.Length; i++)
        {
            Skills[i].gameObject.SetActive(false);
        }
        //出现的招式
        for (int i = 0; i < infos.Count; i++)
        {
            mSkillConfig = GameDB.GetRoleSkillConfig(infos[i].GetId());

            Skills[i].gameObject.SetActive(true);
            Skills[i].Init(infos[i]);
        }
        SkillGrid.Reposition();
        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());

    }

    /// <summary>
    /// Below quality 4, both rarity arrays are read at quality-1 (current) and quality (next). For
    /// example, quality 2 shows SkillBtn2 → SkillBtn3 and entries 1 → 2. Quality must therefore be
    /// at least 1.
    /// </summary>
    void SetIconScale()
    {
        if (exeInfo.GetQuality() < 4)
        {
            Max.SetActive(false);
            Upgrade.SetActive(true);
            RareIcon.spriteName = "SkillBtn" + (exeInfo.GetQuality());
            NextRareIcon.spriteName = "SkillBtn" + (exeInfo.GetQuality() + 1);
            RareLabel.SetText(GameConfig.EXE_RARESTRING[exeInfo.GetQuality()-1] , Singleton<TextTool>.Instance.LanguageForNGUI(GameConfig.EXE_RARE_STRING[exeInfo.GetQuality() - 1]));
            NextRareLabel.SetText(GameConfig.EXE_RARESTRING[exeInfo.GetQuality()], Singleton<TextTool>.Instance.LanguageForNGUI(GameConfig.EXE_RARE_STRING[exeInfo.GetQuality()]));
        }
        else
        {
            Max.SetActive(true);
            Upgrade.SetActive(false);
        }
    }
}
