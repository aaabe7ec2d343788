/*
 * Builds the exercise list screen from the player's exercises and coordinates what happens around
 * it. It runs a chain of automatic compositions and queues the skills they unlock. The list is
 * only shown once no compositions remain. Unlocked skills are shown one at a time in a single
 * reused panel. Tapping an item opens a detail view held in tempObj until that view calls back.
 * During the first-time guide, isGuide drives a fixed order of highlights: tip, first item's
 * practice button, first item, back button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIExercises : ButtonInterface
{
    public Transform ItemList;
    public UIGrid ListGrid;
    public Transform BackBtn;
    public UIScrollBar ScrollBar;
    public Transform[] Layers;
    public UIScrollView ItemsScrollView;
    public int[] Offsets;
    public GameObject TipPanel;
    public GameObject ExeExplainPanel;

    public UILabel DiamondLabel;

    public UISprite SkillIcon;
    public UILabel SkillNameLabel;

    private ExercisesItem[] exercisesItems;
    private Action backAction;
    private EquipCompose compose;
    private List<SkillInfo> openSkillList;
    private GetSkillPanel SkillPanel;
    private GameObject tempObj;
    private bool isGuide = false;

    private Transform exeTrans;
    // Use this for initialization
    public void Init(Action back)
    {
        // The preview skill icon and name depend only on whether the player's character is male.
        if (Singleton<PlayerData>.Instance.selfData.IsMan())
        {
            SkillIcon.spriteName = "SkillIcon3";
            SkillNameLabel.SetText("爆裂斩");            
        }
        else 
        {
            SkillIcon.spriteName = "SkillIcon20";
            SkillNameLabel.SetText("烈焰冲击");    
        }

        WorldMapView.InitBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
        backAction = back;
        // When a drag ends, every item replays its animation for the new scroll position.
        ItemsScrollView.onDragFinished = onDragFinished;
        List<ExerciseInfo> infos = Singleton<PlayerData>.Instance.selfData.GetAllExrecises();
        exercisesItems = new ExercisesItem[infos.Count];
        int tempIndex = 0;
        // The guide only sets isGuide and shows TipPanel here, so running it before the items
        // exist is fine. The step that touches exercisesItems[0] waits for TipSureBtn.
        OpenNoviceGuide();
        for (int i = 0; i < infos.Count; i++)
        {
            GameObject item = PrefabManager.instance.CreateObject("ExerciseItem", ItemList);
            exercisesItems[i] = item.GetComponent<ExercisesItem>();
            item.GetComponent<ExercisesItem>().Init(infos[i], Refresh, ShowGetSkill, CompleteBack);
            // Routing touches to this object sends them to procTouchUp. The "item_i" name is what
            // its Split('_')[0] == "item" test matches.
            item.GetComponent<Btn>().bin = gameObject;
            item.name = "item_" + i;
        }
        ListGrid.Reposition();
        if (tempIndex != 0)
            ScrollBar.value = (tempIndex + 1) / (float)infos.Count;
        //打开技能界面.........
        openSkillList = new List<SkillInfo>();
        AutoCompose();
    }
    /// <summary>
    /// tempObj is destroyed in DetailedBack. Unity's overloaded null check then treats it as null,
    /// so a completion with no open detail view is ignored.
    /// </summary>
    void CompleteBack()
    {
        if (tempObj != null)
            tempObj.GetComponent<UIExercisesDetailed>().Exercise.SetComplete();
    }
    void Refresh()
    {
        DiamondLabel.text = Singleton<PlayerData>.Instance.GetDaimond().ToString();
        if (exercisesItems != null)
            for (int i = 0; i < exercisesItems.Length; i++)
            {
                exercisesItems[i].Refresh();
            }
        WorldMapView.SetBattlePowerNum(Singleton<PlayerData>.Instance.GetSelfDataBattleNum());
    }
    /// <summary>
    /// Re-entered through compose.Init's callback: each finished composition asks PlayerData for
    /// the next one. When none remain, the composer is dismissed, exercises are saved, and queued
    /// skills are shown if no skill panel is already open. Refresh runs at the end of every pass.
    /// </summary>
    void AutoCompose()
    {
        ItemInfo info = Singleton<PlayerData>.Instance.GetAutoComposeExerise();
        if (info != null)//组合老师
        {
            Debug.Log(" autoacomperar..........================");
            if (compose == null)
                compose = PrefabManager.instance.CreateObject("EquipCompose", transform).GetComponent<EquipCompose>();
            compose.Init(info, AutoCompose);
            //组合出招式
            int offset = 0;
            //根据性别获取技能id
            if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId() == GameConfig.WOMAN_PLAYER)
                offset = 14;
            ExerciseInfo eInfo = new ExerciseInfo(info.GetParam() + offset);
            List<SkillInfo> skillList = eInfo.GetSkills();
            foreach (var item in skillList)
            {
                // Only skills unlocked at level 1 are queued, since those become available as soon
                // as the exercise is composed.
                if (item.UnlockLv() == 1)
                    openSkillList.Add(item);
            }
        }
        else
        {
            if (compose != null)
            {
                compose.Dis();
                Singleton<BatNet>.Instance.SaveExecises();
            }
            if (SkillPanel == null)
                ShowSkill();
        }
        Refresh();
    }

    /// <summary>
    /// While a panel is open, new skills are queued and picked up through ShowSkill when it closes.
    /// Otherwise a panel is created with ShowSkill as its close callback.
    /// </summary>
    void ShowGetSkill(SkillInfo info)
    {
        if (SkillPanel != null)
        {
            //添加进集合
            Debug.Log("添加");
            openSkillList.Add(info);
            return;
        }
        Debug.Log("显示");
        SkillPanel = PrefabManager.instance.CreateObject("GetSkillPanel", transform.parent).GetComponent<GetSkillPanel>();
        SkillPanel.Init(info, ShowSkill);
    }

    /// <summary>
    /// Works the queue first in, first out, reusing one panel. Once the queue is empty, the panel
    /// is destroyed and nulled so the next ShowGetSkill creates a fresh one.
    /// </summary>
    void ShowSkill()
    {
        if (openSkillList.Count > 0)
        {
            if (SkillPanel == null)
                SkillPanel = PrefabManager.instance.CreateObject("GetSkillPanel", transform.parent).GetComponent<GetSkillPanel>();
            SkillPanel.Init(openSkillList[0], ShowSkill);
            openSkillList.RemoveAt(0);
        }
        else
        {
            if (SkillPanel != null)
            {
                GameObject.Destroy(SkillPanel.gameObject);
                SkillPanel = null;
            }

        }
    }

    void ExerciseItemClick(ExercisesItem exeInfo)
    {
        if (isGuide)
        {
            EndNoviceGuide();
        }
        tempObj = PrefabManager.instance.CreateObject("ExercisesDetailed", transform.parent);
        tempObj.GetComponent<UIExercisesDetailed>().Init(exeInfo, DetailedBack);
    }
    /// <summary>
    /// Called by the detail view's back button. It removes the view and refreshes the list, whose
    /// values may have changed. In the guide it moves the highlight to this screen's back button.
    /// </summary>
    void DetailedBack()
    {
        GameObject.Destroy(tempObj);
        Refresh();
        if (isGuide)
        {
            NoviceGuide.ClearHightLight();
            NoviceGuide.SetHightLight(BackBtn, "退出");
        }
    }

    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "BackBtn":
                if (isGuide)
                {
                    NoviceGuide.ClearHightLight();
                }
                if (backAction != null)
                {
                    Singleton<PlayerData>.Instance.UpdateRoleSkillPro();
                    backAction();
                }
                break;
            case "TipSureBtn":
                TipPanel.SetActive(false);
                if (isGuide)
                {
                    // Needs at least one item. When that item's own flow returns, NextNoviceGuide
                    // moves the highlight from its practice button to the item itself.
                    exercisesItems[0].SetBackAction(NextNoviceGuide);
                    exeTrans = exercisesItems[0].PracticeBtn.transform;
                    NoviceGuide.SetHightLight(exeTrans, "点击修炼，开始修炼秘籍，\n秘籍影响角色等级和技能的习得。");
                }
                break;
            case "ExeExplainBtn":
                ExeExplainPanel.SetActive(true);
                Debug.Log("秘籍说明");
                break;
            case "ExeExplainPanel":
                ExeExplainPanel.SetActive(false);
                break;
            case "DiamondAddBtn":
                GameObject execeObj = ResourceLoader.CreateCommonObj("RechargeStorePanel", transform.parent);
                execeObj.GetComponent<UIRechargeStorePanel>().Init(null,true);
                break;
        }
        // Runs after the switch, so any object named item_N reaches this branch.
        if (n.name.Split('_')[0] == "item")
        {
            if (isGuide)
            {
                NoviceGuide.ClearHightLight();
                // Sets the icon's render order back down after NextNoviceGuide raised it to 10000
                // above the guide overlay.
                exercisesItems[0].IconAnimation.GetComponent<Renderer>().sortingOrder = 3001;
            }
            // Items without exercise info show a tip instead of opening the detail view.
            if (n.GetComponent<ExercisesItem>().GetExerciseInfo() != null)
            {
                ExercisesItem exeInfo = n.GetComponent<ExercisesItem>();
                ExerciseItemClick(exeInfo);
            }
            else
            {
                TipTools.ShowTip("未获得该秘籍", 2f);
            }
        }
    }

    /// <summary>
    /// Parallax: each layer moves by its own offset times the scroll value, e.g. offset -200 at
    /// value 0.5 puts it at x = -100. Offsets needs at least as many entries as Layers.
    /// </summary>
    public void ScrollBarValueChange()
    {
        for (int i = 0; i < Layers.Length; i++)
        {
            Layers[i].localPosition = new Vector3(Offsets[i] * ScrollBar.value, 0, 0);
        }
    }

    public void onDragFinished()
    {
        for (int i = 0; i < exercisesItems.Length; i++)
        {
            exercisesItems[i].PlayAnim(ScrollBar.value);
        }
    }
    public void OpenNoviceGuide()
    {
        if (Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Exercises))
        {
            isGuide = true;
            TipPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the guide overlay and records in PlayerData that the exercises guide is finished.
    /// </summary>
    public void EndNoviceGuide()
    {        
        NoviceGuide.ClearHightLight();
        NoviceGuide.NoviceGuideGameObject.SetActive(false);
        Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.Exercises);
    }

    void NextNoviceGuide() 
    {
        NoviceGuide.ClearHightLight();
        exercisesItems[0].IconAnimation.GetComponent<Renderer>().sortingOrder = 10000;
        NoviceGuide.SetHightLight(exercisesItems[0].transform,"进入秘籍，查看详情");
    }
}
