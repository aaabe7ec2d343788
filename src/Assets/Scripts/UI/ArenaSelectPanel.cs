/*
 * Builds a scrollable picker of the player's mercenaries or skills for the arena lineup, plus the
 * skill icon used during an arena fight. Init clears the grid, fills it from PlayerData, marks
 * entries already in the arena lineup and plays the position tween forward. Refresh re-marks the
 * same icons against the current lineup, using the type stored by the last Init. Close plays the
 * tween backwards, and TweenEnd hides the panel once it sits at x = 0. ArenaSkillIcon tracks one
 * skill's cooldown and whether the current MP can pay for it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaSelectPanel : MonoBehaviour
{

    public TweenPosition TP;
    public GameObject TweenPanel;
    public UILabel ChangeTitleLabel;
    public UIGrid SelectScrollView;
    public UIScrollBar ScrollBar;
    private List<ArenaSelectIcon> selectIconList;
    /// <summary>
    /// 1 means the grid lists mercenaries; any other value lists skills. Refresh reads it, so Init
    /// must run first.
    /// </summary>
    private int type;

    public void Init(GameObject bin, int type)
    {
        gameObject.SetActive(true);
        this.type = type;
        // The result includes the grid's own transform, which the name check below keeps; every
        // other active descendant is removed.
        Transform[] ts = SelectScrollView.GetComponentsInChildren<Transform>(false);
        for (int i = 0; i < ts.Length; i++)
        {
            if (ts[i].name != "SelectScrollView")
            {
                // Destroy only takes effect at the end of the frame, so each child is first moved
                // out of the grid so that Reposition below no longer lays it out.
                ts[i].SetParent(transform);
                Destroy(ts[i].gameObject);
            }
        }
        selectIconList = new List<ArenaSelectIcon>();
        // The title text, the source list, the atlas and the sprite prefix all depend on this
        // branch.
        if (type == 1)
        {
            ChangeTitleLabel.SetText("请选择佣兵");
            List<MercenarInfo> mer = PlayerData.Instance.GetAllMercenarInfo();
            for (int i = 0; i < mer.Count; i++)
            {
                // Entries whose state is 0 are not listed, so the NotHave marker that
                // SetMercenarInfo sets is never shown in this list.
                if (mer[i].GetState() != 0)
                {
                    GameObject obj = PrefabManager.instance.CreateObject("ArenaSelectIcon", SelectScrollView.transform);
                    obj.name = "MercenarySelectIcon";
                    ArenaSelectIcon asi = obj.GetComponent<ArenaSelectIcon>();
                    // The atlas is set before Init so that the sprite name given to Init is looked
                    // up in the matching atlas: ItemIcon for mercenaries, WorldMap for skills.
                    asi.Icon.atlas = asi.ItemIcon;
                    asi.Init(bin, "MercenaryIcon" + mer[i].GetId());
                    asi.SetUse(IsUseMercenary(mer[i]));
                    asi.SetMercenarInfo(mer[i]);
                    selectIconList.Add(asi);

                }
            }
        }
        else
        {
            ChangeTitleLabel.SetText("请选择技能");
            List<SkillInfo> infos = PlayerData.Instance.selfData.GetHasSkill();
            for (int i = 0; i < infos.Count; i++)
            {
                if (infos[i].GetState() != 0)
                {
                    GameObject obj = PrefabManager.instance.CreateObject("ArenaSelectIcon", SelectScrollView.transform);
                    obj.name = "SkillSelectIcon";
                    ArenaSelectIcon asi = obj.GetComponent<ArenaSelectIcon>();
                    asi.Icon.atlas = asi.WorldMap;
                    asi.Init(bin, "SkillIcon" + infos[i].GetIconID());
                    asi.SetUse(IsUseSkill(infos[i]));
                    asi.SetSkillInfo(infos[i]);
                    selectIconList.Add(asi);
                }
            }
        }
        // Called once after all icons are added so the grid lays them out in one pass; the scroll
        // bar is reset to the start.
        SelectScrollView.Reposition();
        ScrollBar.value = 0;
        TP.PlayForward();

    }

    /// <summary>
    /// Re-marks every existing icon without rebuilding the grid, for example after a mercenary or
    /// skill is added to or removed from the lineup.
    /// </summary>
    public void Refresh()
    {
        if (type == 1)
        {
            for (int i = 0; i < selectIconList.Count; i++)
            {
                selectIconList[i].SetUse(IsUseMercenary(selectIconList[i].GetMercenarInfo()));
            }
        }
        else
        {
            for (int i = 0; i < selectIconList.Count; i++)
            {
                selectIconList[i].SetUse(IsUseSkill(selectIconList[i].GetSkillInfo()));
            }
        }
    }

    /// <summary>
    /// Matches by id against the arena lineup array, whose empty slots are null and skipped.
    /// </summary>
    private bool IsUseMercenary(MercenarInfo info)
    {
        var mer = PlayerData.Instance.selfData.GetArenaCurrentMercenar();
        for (int i = 0; i < mer.Length; i++)
        {
            if (mer[i] != null && mer[i].GetId() == info.GetId())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The arena skill list holds skill ids, so the match compares ids rather than SkillInfo
    /// objects.
    /// </summary>
    private bool IsUseSkill(SkillInfo info)
    {
        List<int> inf = PlayerData.Instance.selfData.GetArenaUsedSkillList();
        for (int i = 0; i < inf.Count; i++)
        {
            if (inf[i] == info.GetId())
            {
                return true;
            }
        }
        return false;
    }

    public void Close()
    {
        TP.PlayReverse();
    }

    /// <summary>
    /// Hides the panel only when TweenPanel's local x is exactly 0; a tween that ends anywhere else
    /// leaves it active.
    /// </summary>
    public void TweenEnd()
    {
        if (TweenPanel.transform.localPosition.x == 0)
        {
            gameObject.SetActive(false);
        }
    }
}
public class ArenaSkillIcon : MonoBehaviour
{
    public UILabel NumLabel;
    public UISprite Icon;
    public UISprite IconMask;
    /// <summary>
    /// Seconds of cooldown left. It is set to the full CD by ShowCD and counts down in Update.
    /// </summary>
    private float cdTime;
    private SkillInfo skillInfo;
    /// <summary>
    /// True when the skill's MP cost is greater than the MP passed to SetMP, meaning the skill
    /// cannot be paid for.
    /// </summary>
    private bool isEnabel;

    public void Init(SkillInfo info, int index)
    {
        skillInfo = info;
        NumLabel.text = index + "";
        Icon.spriteName = "SkillIcon" + info.GetIconID();
        IconMask.fillAmount = 0;
    }

    public void SetMP(int mp)
    {

        // Example: a cost of 30 with mp 25 gives true, and the icon turns grey; with mp 30 it
        // gives false and the icon keeps its colours.
        isEnabel = skillInfo.GetRoleAskillConfig().GetMp(skillInfo.GetLv(false)) > mp;
        GreyUIController.GetInstance().ChangeUISpriteToGray(Icon, isEnabel, GreyUIController.AtlasName.GameScene);
    }

    public void ShowCD()
    {
        cdTime = (float)skillInfo.GetRoleAskillConfig().CD;
    }

    /// <summary>
    /// True while the skill is cooling down or cannot be paid for; either case blocks its use.
    /// </summary>
    public bool GetIsCD()
    {
        return cdTime > 0 || isEnabel;
    }

    void Update()
    {
        if (cdTime > 0)
        {
            cdTime -= Time.deltaTime;
            // The mask shows the fraction of cooldown left. Example: CD 4 with 3 seconds left
            // gives a fill of 0.75.
            IconMask.fillAmount = cdTime / skillInfo.GetRoleAskillConfig().CD;
        }
    }
}
