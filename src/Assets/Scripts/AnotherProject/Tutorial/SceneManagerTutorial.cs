/*
 * Runs the scripted tutorial battle. Awake builds tutorial player data and initializes the level,
 * skill buttons and monster spawner. Start hides the touch controls, places the hero and plays the
 * scene music, and ShowBtnMove, ShowBtnAtk and ShowBtnSkill each reveal a single control group.
 * UpdateBattle gates every wave behind a camera-width distance: when no enemies remain and the
 * hero passes the next boundary, it spawns the next BattleList wave from pooled monsters and
 * advances the tutorial tips. Winning clears the tutorial flag, saves and loads the world map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public class SceneManagerTutorial : SceneManager
{
    /// <summary>
    /// Drives the tip sequence; UpdateBattle advances it between waves and once the boss is on
    /// screen.
    /// </summary>
    public TutorialManager Tutorials;

    public ETCJoystick BtnMove;
    public ETCButton BtnEAtk;
    public ETCButton BtnESkill2;

    /// <summary>
    /// Containers for each control group; the ShowBtn methods toggle these to reveal one group per
    /// tutorial stage.
    /// </summary>
    public GameObject goMove, goAtk, goSkill1, goSkill2, goSkill3, goSkill4;

    /// <summary>
    /// Set by SpawnMonster when a boss-flagged monster spawns, and checked by UpdateBattle to
    /// decide when the final tip can show.
    /// </summary>
    private ControllerBase Boss;


    protected override void ShowWinDlg()
    {
        // The flag is cleared before saving so the saved data no longer marks the player as in the
        // tutorial.
        Singleton<PlayerData>.Instance.isTutoria = false;
        Singleton<BatNet>.Instance.SavePlayerData();

        UILoading.LoadingTo("WorldMap", 0);
    }

    public virtual void Awake()
    {
        // Tutorial data must exist before InitSkillBtn, which reads its BattleUsedSkillList.
        Singleton<PlayerData>.Instance.CreateTutorialData();

        Singleton<GameManager>.Instance.Init(this, GameManager.EGameType.Tutorial);
        LvlConfig = GameDB.GetLevelConfig(Singleton<GameManager>.Instance.LvlID);

        InitMap(LvlConfig);
        GenerateRole();

        InitSkillBtn();
        InitMonsterSpawner(LvlConfig);

    }

    // Use this for initialization
    public override void Start()
    {
        GenerateMer();

        cameraFollow = Camera.main.GetComponent<CameraFollow>();
        cameraRange = cameraFollow.maxXAndY.x - cameraFollow.minXAndY.x;
        cameraFollow.SetCheckMargin(true);

        AudioTools.instance.GetAudioManager().PlayBGM("SceneBG", true);

        // Touch controls start hidden until a ShowBtn method turns them back on.
        TouchControls.gameObject.SetActive(false);
        //移动摄像机
        cameraFollow.SetTrack(false);
        Camera.main.transform.position = new Vector3(0, 0, 0);
        // The hero is moved to (-15, -2.5) while tracking is off, so the camera stays at the
        // origin during the move and only follows afterward.
        Singleton<GameManager>.Instance.PlayerCtrl.SetPosition(new Vector2(-15f, -2.5f));
        cameraFollow.SetTrack(true);
    }

    void Update()
    {

    }

    protected override void InitSkillBtn()
    {
        // The first four entries map to skill buttons 1 to 4 in order, and a fifth entry ends the
        // loop. An entry of 0 leaves that button untouched. For [5, 0, 7], button 1 gets skill 5,
        // button 2 stays as it was and button 3 gets skill 7.
        int i = 1;
        foreach (int a in Singleton<PlayerData>.Instance.TutorialData.BattleUsedSkillList)
        {
            if (i == 1)
            {
                if (a != 0)
                {
                    BtnSkill1.Init(a);
                    BtnSkill1.gameObject.SetActive(true);
                }
            }
            else if (i == 2)
            {
                if (a != 0)
                {
                    BtnSkill2.Init(a);
                    BtnSkill2.gameObject.SetActive(true);
                }
            }
            else if (i == 3)
            {
                if (a != 0)
                {
                    BtnSkill3.Init(a);
                    BtnSkill3.gameObject.SetActive(true);
                }
            }
            else if (i == 4)
            {
                if (a != 0)
                {
                    BtnSkill4.Init(a);
                    BtnSkill4.gameObject.SetActive(true);

                }
            }
            else
                break;
            i++;
        }
    }

    public void ShowBtnMove()
    {
        TouchControls.gameObject.SetActive(true);
        goMove.SetActive(true);
        // Only the move control is shown; the second skill button's input is switched off as well
        // as every skill container hidden.
        BtnESkill2.activated = false;
        goAtk.SetActive(false);

        goSkill1.SetActive(false);
        goSkill2.SetActive(false);
        goSkill3.SetActive(false);
        goSkill4.SetActive(false);
    }

    public void ShowBtnAtk()
    {
        TouchControls.gameObject.SetActive(true);
        BtnMove.activated = false;
        goMove.SetActive(false);
        goAtk.SetActive(true);

        goSkill1.SetActive(false);
        goSkill2.SetActive(false);
        goSkill3.SetActive(false);
        goSkill4.SetActive(false);
    }

    public void ShowBtnSkill()
    {
        TouchControls.gameObject.SetActive(true);
        // ShowBtnSkill leaves goAtk's visibility as the previous stage set it, but switches off
        // move and attack input and shows only the second skill container.
        BtnMove.activated = false;
        goMove.SetActive(false);
        BtnEAtk.activated = false;
        goSkill1.SetActive(false);
        goSkill2.SetActive(true);
       
        goSkill3.SetActive(false);
        goSkill4.SetActive(false);
    }

    /// <summary>
    /// The tutorial gives the player one fixed boss-type mercenary instead of reading a lineup. It
    /// is created inactive and stored as MerBossCtrl.
    /// </summary>
    protected override void GenerateMer()
    {
        GameObject go = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/201Mr Zheng");
        go = GameObject.Instantiate(go) as GameObject;
        go.transform.parent = this.gameObject.transform;

        ControllerEnemy ctrler = go.GetComponent<ControllerEnemy>();
        ctrler.Init(new MercenarInfo(1101, 20, 1), ControllerBase.EGroup.Self, ControllerEnemy.EMerType.Boss);

        go.SetActive(false);

        Singleton<GameManager>.Instance.MerBossCtrl = ctrler;

        GenerateMerAtkEffect("201Mr Zheng");
    }

    public void GenerateBattleMonster(bool isTutorial)
    {
        // Reads the current wave and then advances BattleIndex, so while a wave spawns BattleIndex
        // already equals the number of waves started.
        BattleMonsterConfig bmc = BattleList[BattleIndex] as BattleMonsterConfig;
        BattleIndex ++;
        StartCoroutine(GenerateMonster(bmc, isTutorial));
    }

    private IEnumerator GenerateMonster(BattleMonsterConfig bmc, bool isTutorial)
    {
        // isGenerating stays true until every monster of the wave has been spawned.
        isGenerating = true;
        // EnemyIDValue and EnemyNumbValue are read with 1-based indices. Entry i gives a monster
        // type and how many of it to spawn, 0.1 s apart.
        for (int i = 1; i <= bmc.EnemyIDValue.ListCount(); i++ )
        {
            MonsterConfig mc = GameDB.GetMonsterConfig((int)bmc.EnemyIDValue.GetValue(i));
            for (int j = 0; j < bmc.EnemyNumbValue.GetValue(i); j++)
            {
                bool isBoss = false;
                // Only the last enemy type of the final wave is flagged as boss, and every copy of
                // that type gets the flag. With three waves, the third call leaves BattleIndex at
                // 3, equal to BattleList.Count, so its last type spawns as boss.
                if(BattleIndex == BattleList.Count && i == bmc.EnemyIDValue.ListCount())
                {
                    isBoss = true;
                }
                SpawnMonster(mc, bmc.EnemyLvl, isTutorial, isBoss);
                yield return new WaitForSeconds(0.1f);
            }
        }
        isGenerating = false;
    }

    public void UpdateBattle()
    {
        // Each wave unlocks one more camera width: the next wave starts when the hero reaches minX
        // + cameraRange * (BattleIndex + 1). With minX 0, cameraRange 20 and BattleIndex 1, the
        // hero must reach x 40.
        if (Singleton<GameManager>.Instance.EnemyList.Count == 0)
        {
            // All waves have started, so the next tip shows only once the boss exists and is on
            // screen.
            if (BattleIndex >= BattleList.Count)
            {
                if (Boss != null && Boss.isInScreen())
                {
                    Tutorials.ShowNextTutorialTips();
                }
            }
            else
            { 
                if (Singleton<GameManager>.Instance.PlayerCtrl.GetPosition().x >= cameraFollow.minXAndY.x + cameraRange * (BattleIndex + 1))
                {
                    // Waves before the last use the tutorial AI and advance the tips. The final
                    // wave uses normal AI and shows no tip here.
                    if (BattleIndex < BattleList.Count - 1)
                    {
                        Tutorials.ShowNextTutorialTips();
                        GenerateBattleMonster(true);
                    }
                    else
                    {
                        GenerateBattleMonster(false);
                    }
                    gameScenePanel.ShowGoGoGO(false);
                    gameScenePanel.ShowEnemyWaring(false);
                }
                else
                {
                    // Until the hero reaches the boundary, the camera's right limit is extended to
                    // it and the go prompt is shown.
                    cameraFollow.maxXAndY = cameraFollow.minXAndY + new Vector2(cameraRange * (BattleIndex + 1), 0);
                    gameScenePanel.ShowGoGoGO(true);
                }
            }
        }
        else
        {
            // While enemies remain, the right limit sits one segment ahead of the wave just
            // started, because BattleIndex was already incremented when that wave spawned.
            cameraFollow.maxXAndY = cameraFollow.minXAndY + new Vector2(cameraRange * (BattleIndex + 1), 0);
            if (BattleIndex >= BattleList.Count)
            {
                if (Boss != null && Boss.isInScreen())
                {
                    Tutorials.ShowNextTutorialTips();
                }
            }
        }
    }

    public void SpawnMonster(MonsterConfig config, int lvl, bool isTutorial, bool isBoss = false)
    {
        // MonsterDict maps a portrait name to a pool of instances. The first instance that is
        // inactive or recovered is reused and the method returns; otherwise a warning is logged
        // and nothing spawns.
        if (MonsterDict.Contains(config.Portrait))
        {
            IList a = MonsterDict[config.Portrait] as IList;
            foreach (GameObject go in a)
            {
                ControllerEnemy ctrler = go.GetComponent<ControllerEnemy>();
                if (!go.activeSelf || ctrler.isRecoveryed)
                {
                    go.SetActive(true);

                    // Tutorial waves get the tutorial tree, and normal-wave monsters other than
                    // the boss get their default AI back. A boss on a normal wave keeps whatever
                    // AI it has.
                    if (isTutorial)
                        SetTutorialAI(go);
                    else if(!isBoss)
                        SetNormalAI(go);

                    // The wander target is set relative to the hero by the current enemy count:
                    // first at (+3, 0), second at (+2, +1), third at (+2, -1). Later ones get a
                    // random offset with x between 2 and 4.
                    if (Singleton<GameManager>.Instance.EnemyList.Count == 0)
                    {
                        ctrler.WanderPos = Singleton<GameManager>.Instance.PlayerCtrl.GetPosition() + new Vector2(3, 0);
                    }
                    else if (Singleton<GameManager>.Instance.EnemyList.Count == 1)
                    {
                        ctrler.WanderPos = Singleton<GameManager>.Instance.PlayerCtrl.GetPosition() + new Vector2(2, 1);
                    }
                    else if (Singleton<GameManager>.Instance.EnemyList.Count == 2)
                    {
                        ctrler.WanderPos = Singleton<GameManager>.Instance.PlayerCtrl.GetPosition() + new Vector2(2, -1);
                    }
                    else
                    {
                        ctrler.WanderPos = Singleton<GameManager>.Instance.PlayerCtrl.GetPosition()
                        + new Vector2(UnityEngine.Random.Range(2f, 4), UnityEngine.Random.Range(2f, -2));
                    }

                    ctrler.Init(config._id, lvl, ControllerBase.EGroup.Enemy);
                    float x;
                    // The monster appears 3 to 7 units past the right edge of the viewport, at a
                    // random height between the map's bottom and top bounds.
                    Vector3 screenRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0));
                    x = screenRight.x;
                    go.transform.position = new Vector3(UnityEngine.Random.Range(x + 3f, x + 7),
                                                    UnityEngine.Random.Range(Singleton<GameManager>.Instance.MapBottom, Singleton<GameManager>.Instance.MapTop), 0);

                    Singleton<GameManager>.Instance.EnemyList.Add(ctrler);

                    // The boss reference is kept for the on-screen check in UpdateBattle.
                    if (isBoss)
                    {
                        ctrler.SetBoss();
                        Boss = ctrler;
                    }
                    return;
                }
            }
            Debug.LogWarning("The monster spawner is overflow,name is " + config.Portrait);
        }
        else
        {
            Debug.LogWarning("The monster spawner is no " + config.Portrait);
        }
    }

    public void SetTutorialAI(GameObject go)
    {
        // The current AI is saved before the tutorial tree replaces it.
        go.GetComponent<ControllerBase>().SaveDefaultAI();

        BehaviorDesigner.Runtime.Behavior behavior = go.GetComponent<BehaviorDesigner.Runtime.Behavior>();
        if (behavior == null)
            behavior = go.AddComponent<BehaviorDesigner.Runtime.Behavior>();
        // The tree does not start on enable and resets its variables on restart. A fresh copy of
        // the MonsterTutorial tree is instantiated for each monster, so pooled monsters do not
        // share one tree asset.
        behavior.StartWhenEnabled = false;
        behavior.ResetValuesOnRestart = true;
        BehaviorDesigner.Runtime.ExternalBehaviorTree tree = Instantiate(Resources.Load("AI/MonsterTutorial")) as BehaviorDesigner.Runtime.ExternalBehaviorTree;
        behavior.ExternalBehavior = tree;
    }

    public void SetNormalAI(GameObject go)
    {
        go.GetComponent<ControllerBase>().SetDefaultAI();
    }
}
