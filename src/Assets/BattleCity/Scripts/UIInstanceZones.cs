/*
 * Runs the screen for the four team instance maps. They are numbered 201 to 204 and indexed 0 to 3
 * by subtracting 201, the same index used for the per-map challenge counts from PlayerData.
 * Init(Action) blanks the labels, hides the buttons and asks BatNet which maps are open; the reply
 * goes through GetTeamMode into Init(List<int>), which fills the labels. Choosing a map opens
 * SelectionDifficulty, choosing a difficulty loads GameScene2D, and a three-star button starts a
 * sweep in MopupUI whose close callback, MopupBack, redraws the counts. Every entry path first
 * requires a challenge count above zero.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class UIInstanceZones : ButtonInterface
{
    public GameObject SelectionDifficulty;

    public GameObject[] ChallengesBtns;
    public UILabel[] MapStateLabels;
    public GameObject[] ThreeStarsBtns;
    public Stars[] ThreeStars;

    public MopupUI Mopup;

    private LevelInfo threeStarInfo;

    private Action backAction;
    private bool[] openLevel;

    public void Init(Action back)
    {
        backAction = back;
        // Assumes at least four entries in MapStateLabels and ChallengesBtns; the buttons stay
        // hidden until the BatNet reply arrives.
        for (int i = 0; i < 4; i++)
        {
            MapStateLabels[i].SetText(string.Empty);
            ChallengesBtns[i].SetActive(false);
        }
        Singleton<BatNet>.Instance.EctypeConfig(GetTeamMode);
    }

    private void GetTeamMode(ResponsePackage rp)
    {
        List<int> opens = rp.GetResData<List<int>>();
        Init(opens);
    }

    public void Init(List<int> opens)
    {
        openLevel = new bool[4];
        for (int i = 0; i < opens.Count; i++)
        {
            // Each open ID must lie in 201 to 204; for example 203 sets openLevel[2].
            openLevel[opens[i] - 201] = true;
        }
        for (int i = 0; i < openLevel.Length; i++)
        {
            if (openLevel[i])
            {
                MapStateLabels[i].SetText("挑战次数[ff0000]{0}[-]/{1}", Singleton<PlayerData>.Instance.GetTeamBatCount()[i], GameConfig.MAX_TEAMBAT_COUNT);
                ChallengesBtns[i].SetActive(true);
            }
            else
            {
                // Sets the closed map's count to zero through the collection PlayerData returns.
                Singleton<PlayerData>.Instance.GetTeamBatCount()[i] = 0;
                // Maps 0 and 1 share one weekday schedule label, maps 2 and 3 the other.
                if (i < 2)
                {
                    MapStateLabels[i].SetText("一、三、五、日开启");
                }
                else
                {
                    MapStateLabels[i].SetText("二、四、六、日开启");
                }
                ChallengesBtns[i].SetActive(false);
            }
        }
        if(Singleton<PlayerData>.Instance.NeedGuide(GuideIndex.Raids))
        {
            Singleton<PlayerData>.Instance.CloseGuide(GuideIndex.Raids);
        }
    }

    public override void procTouchUp(GameObject n)
    {
        switch (n.name)
        {
            case "ChallengesBtn1":
            case "ChallengesBtn2":
            case "ChallengesBtn3":
            case "ChallengesBtn4":
                // The digit after the prefix picks the map: ChallengesBtn3 gives 3, which means
                // map 203 and count index 2.
                int index = int.Parse(n.name.Substring("ChallengesBtn".Length));
                if (Singleton<PlayerData>.Instance.GetTeamBatCount()[index - 1] > 0)
                {
                    Debug.Log("选择的地图是:" + index);
                    List<LevelConfig> configs = GameDB.GetInstanceZonesConfigs(index + 200);
                    List<LevelInfo> levels = Singleton<PlayerData>.Instance.GetLevelByMap(index + 200, LevelType.TEAM);
                    // A three-star button is shown for each of the map's levels already cleared
                    // with three stars; the level list must not be longer than ThreeStarsBtns.
                    for (int i = 0; i < levels.Count; i++)
                    {
                        ThreeStarsBtns[i].SetActive(levels[i].GetStar() == 3);
                    }
                    SelectionDifficulty.SetActive(true);
                    // Passes the map's configs, its remaining count and its count index.
                    SelectionDifficulty.GetComponent<SelectionDifficulty>().Init(configs, Singleton<PlayerData>.Instance.GetTeamBatCount()[index - 1], index-1);
                }
                else
                {
                    TipTools.ShowTip("已达到每日最高挑战次数", 2.0f);
                }
                break;
            case "SelectionDifficultyBG":
                SelectionDifficulty.SetActive(false);
                break;
            case "Item1":
            case "Item2":
            case "Item3":
            case "Item4":
            case "Item5":
                LevelConfig configLevel = n.GetComponent<InstanceZonesReward>().GetLevelConfig();
                // The level's own MapID, not the pressed button, picks which count is checked.
                if (Singleton<PlayerData>.Instance.GetTeamBatCount()[configLevel.MapID -201] > 0)
                {
                    // Role level must reach OpenLv and power must be at least 5; either failure
                    // shows a tip and returns without loading.
                    if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv() < configLevel.OpenLv)
                    {
                        TipTools.ShowTip(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("需要达到{0}才能挑战"), GameDB.GetRoleTitle(configLevel.OpenLv)), 2.0f);
                        return;
                    }

                    if (Singleton<PlayerData>.Instance.GetPowerInfo().GetPower() < 5)
                    {
                        TipTools.ShowTip("体力不足。", 2.0f);
                        return;
                    }

                    // The level ID is stored on GameManager before UILoading switches to
                    // GameScene2D.
                    Singleton<GameManager>.Instance.SetLvlID(configLevel._id);
                    UILoading.LoadingTo("GameScene2D");

                    Debug.Log("选择的难度系数是:" + n.name.Substring("Item".Length));
                    Debug.Log("地图ID：" + n.GetComponent<InstanceZonesReward>().GetLevelID());
                }
                else
                {
                    TipTools.ShowTip("已达到每日最高挑战次数", 2.0f);
                }
                break;
            case "BackBtn":
                AudioTools.instance.GetAudioManager().StopSE("Raids");
                if (backAction != null)
                {
                    backAction();
                }
                break;
            case "ThreeStarsBtn":

                // The button sits under an InstanceZonesReward row; its config gives both the
                // level looked up for the sweep and the map whose count is checked.
                LevelConfig configLevel3 = n.transform.parent.GetComponent<InstanceZonesReward>().GetLevelConfig();
                threeStarInfo = Singleton<PlayerData>.Instance.GetlevelById(configLevel3._id);
               
                if (Singleton<PlayerData>.Instance.GetTeamBatCount()[configLevel3.MapID - 201] <= 0)
                {
                    TipTools.ShowTip("已达到每日最高挑战次数", 2.0f);
                    return;
                }

                // Sweeping needs a VIP level above 1 or a player level of at least OPEN_TEAM_LV,
                // followed by the same role-level and power checks as a normal entry.
                if (Singleton<PlayerData>.Instance.GetVip() > 1 || Singleton<PlayerData>.Instance.selfData.GetLv() >= GameConfig.OPEN_TEAM_LV)
                {
                    if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetLv() < configLevel3.OpenLv)
                    {
                        TipTools.ShowTip(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("需要达到{0}才能挑战"), GameDB.GetRoleTitle(configLevel3.OpenLv)), 2.0f);
                        return;
                    }

                    if (Singleton<PlayerData>.Instance.GetPowerInfo().GetPower() < 5)
                    {
                        TipTools.ShowTip("体力不足。", 2.0f);
                        return;
                    }

                    Mopup.gameObject.SetActive(true);

                    // For TEAM levels, the map index goes to SetTeamBatCount and task condition 13
                    // is recorded here, before MopupUI starts.
                    if (threeStarInfo.GetLevelType() == LevelType.TEAM)
                    {
                        Singleton<PlayerData>.Instance.SetTeamBatCount(threeStarInfo.GetMapID() - 201);
                        Singleton<PlayerData>.Instance.AddTaskCondition(13, 1);
                    }

                    Mopup.Init(threeStarInfo, MopupBack);

                    Debug.Log("地图ID：" + configLevel3.LevelID);
                }
                else
                {
                    TipTools.ShowTip(string.Format(Singleton<TextTool>.Instance.LanguageForNGUI("VIP2或到达{0}开启扫荡活动副本"), GameDB.GetRoleTitle(GameConfig.OPEN_TEAM_LV)), 1.0f);
                }
                break;
        }

    }

    /// <summary>
    /// Depends on threeStarInfo from the last ThreeStarsBtn press and on openLevel from
    /// Init(List&lt;int&gt;). It hands the swept map's current count to the selector, then repeats
    /// the label loop from Init so every map shows its new count.
    /// </summary>
    private void MopupBack()
    {
        Mopup.gameObject.SetActive(false);
        SelectionDifficulty.GetComponent<SelectionDifficulty>().SetCount(Singleton<PlayerData>.Instance.GetTeamBatCount()[threeStarInfo.GetMapID() - 201]);
        for (int i = 0; i < openLevel.Length; i++)
        {
            if (openLevel[i])
            {
                MapStateLabels[i].SetText("挑战次数[ff0000]{0}[-]/{1}", Singleton<PlayerData>.Instance.GetTeamBatCount()[i], GameConfig.MAX_TEAMBAT_COUNT);
                ChallengesBtns[i].SetActive(true);
            }
            else
            {
                Singleton<PlayerData>.Instance.GetTeamBatCount()[i] = 0;
                if (i < 2)
                {
                    MapStateLabels[i].SetText("一、三、五、日开启");
                }
                else
                {
                    MapStateLabels[i].SetText("二、四、六、日开启");
                }
                ChallengesBtns[i].SetActive(false);
            }
        }
    }

}
