/*
 * Sets up an automated player-versus-player arena. Awake fixes the level, loads the map and spawns
 * the local hero and the opponent hero, who is built from the first entry of the other-player
 * data. Start then spawns both sides' mercenaries, freezes the camera at a fixed view and plays
 * the arena music. Every spawned non-boss mercenary starts with its behavior tree disabled.
 * ArenaStart waits four seconds, then switches both heroes to auto, re-enables those trees and
 * resumes camera tracking. Boss mercenaries are created inactive and only stored on GameManager,
 * which the rest of the battle reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManagerArena : SceneManager
{
    public SceneManagerArena()
    {
        
    }

    //*******************************Instance--Start***********************
    
    

    public override void Awake()
    {
        // LvlID is set before Init runs, and the level config is fetched by that ID only after
        // Init, so InitMap and the spawns work from the same GameManager state.
        Singleton<GameManager>.Instance.LvlID = 0;
        Singleton<GameManager>.Instance.Init(this, GameManager.EGameType.PK);


        LvlConfig = GameDB.GetLevelConfig(Singleton<GameManager>.Instance.LvlID);

        InitMap(LvlConfig);

        GenerateRole();
        // GenerateEnemyRole fills EnemyPlayerCtrl here in Awake; ArenaStart later casts that field
        // to ControllerPlayer, so it must be set before the coroutine starts.
        GenerateEnemyRole();

    }

    // Use this for initialization
    public override void Start()
    {
        GenerateMer();
        GenerateEnemyMer();

        cameraFollow = Camera.main.GetComponent<CameraFollow>();
        // cameraRange is the width of the camera's allowed x span, read from the follow bounds
        // before anything in this scene changes them.
        cameraRange = cameraFollow.maxXAndY.x - cameraFollow.minXAndY.x;

        // Tracking and margin checks stay off during the four-second intro, so the camera holds
        // the fixed arena view set below instead of following the hero.
        cameraFollow.SetTrack(false);
        cameraFollow.SetCheckMargin(false);
        Camera.main.transform.position = new Vector3(0.76f, 0, 0);

        AudioTools.instance.GetAudioManager().PlayBGM("ArenaBG", true);
        
        // The local mercenaries are held still here. The opponent's were already disabled as
        // GenerateEnemyMer created them, so both sides wait for ArenaStart.
        foreach (ControllerEnemy a in Singleton<GameManager>.Instance.MerList)
        {
            if (a.MerType != ControllerEnemy.EMerType.Boss)
            {
                a.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().DisableBehavior();
            }
        }

        StartCoroutine(ArenaStart());

    }

    private IEnumerator ArenaStart()
    {
        // After the pause both heroes switch to auto in the same frame, and every non-boss
        // mercenary on both sides is released with them, so neither side starts early.
        yield return new WaitForSeconds(4);
        (Singleton<GameManager>.Instance.PlayerCtrl as ControllerPlayer).SetAuto(true);
        (Singleton<GameManager>.Instance.EnemyPlayerCtrl as ControllerPlayer).SetAuto(true);

        foreach (ControllerEnemy ctrl in Singleton<GameManager>.Instance.MerList)
        {
            if (ctrl.MerType != ControllerEnemy.EMerType.Boss)
            {
                ctrl.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().EnableBehavior();
            }
        }

        foreach (ControllerEnemy ctrl in Singleton<GameManager>.Instance.EnemyMerList)
        {
            if (ctrl.MerType != ControllerEnemy.EMerType.Boss)
            {
                ctrl.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().EnableBehavior();
            }
        }

        cameraFollow = Camera.main.GetComponent<CameraFollow>();
        // Tracking resumes only now, ending the frozen intro view set up in Start.
        cameraFollow.SetTrack(true);
    }

    void Update()
    {

    }

    void FixedUpdate()
    {

    }

    //***************************Private--Start*******************************


    /// <summary>
    /// 生成对手角色
    /// </summary>
    private void GenerateEnemyRole()
    {
        // The prefab is chosen by the opponent's role id: the woman-player id picks the girl
        // prefab, and any other id falls back to the man prefab.
        string role;
        if (Singleton<PlayerData>.Instance.otherData[0].GetRoleInfo().GetRoleId() == GameConfig.WOMAN_PLAYER)
        {
            role = "PlayerGirl";
        }
        else
        {
            role = "PlayerMan";
        }

        GameObject go = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/" + role);
        go = GameObject.Instantiate(go) as GameObject;
        go.transform.parent = this.gameObject.transform;
        // The opponent stands at (4, -2), across the arena from the local mercenaries at x -7.
        go.transform.position = new Vector3(4, -2, 0);

        ControllerPlayer player = go.GetComponent<ControllerPlayer>();
        player.Init(Singleton<PlayerData>.Instance.otherData[0], ControllerBase.EGroup.Enemy);
        player.SetLookAt(false);

        GeneratePlayerAtkEffect(player);

        // ArenaStart reads this registration when it switches the opponent to auto mode.
        Singleton<GameManager>.Instance.EnemyPlayerCtrl = player;
    }

    /// <summary>
    /// 生成npc佣兵
    /// </summary>
    protected virtual void GenerateMer()
    {
        // Mercenaries come from the player's current arena lineup, and null slots are skipped.
        MercenarInfo[] mercs = Singleton<PlayerData>.Instance.selfData.GetArenaCurrentMercenar();
        // mercCount counts only spawned non-boss mercenaries, so a boss entry never uses up one of
        // the two field slots. For a lineup of [boss, A, B, C], the boss is stored, A becomes Mer1
        // at (-7, 0), B becomes Mer2 at (-7, -4) and C is not spawned.
        int mercCount = 1;
        foreach (MercenarInfo merc in mercs)
        {
            if (merc == null)
            {
                continue;
            }

            // A boss mercenary is created inactive with no position and is only stored as
            // MerBossCtrl. It never enters MerList, so the enable and disable loops in Start and
            // ArenaStart skip it.
            if (merc.GetMercanarType() == MercenarType.BOSS)
            {
                    GameObject go = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/" + merc.GetPortrait());
                    go = GameObject.Instantiate(go) as GameObject;
                    go.transform.parent = this.gameObject.transform;

                    ControllerEnemy ctrler = go.GetComponent<ControllerEnemy>();
                    ctrler.Init(merc, ControllerBase.EGroup.Self, ControllerEnemy.EMerType.Boss);
                    go.SetActive(false);

                    Singleton<GameManager>.Instance.MerBossCtrl = ctrler;
            }
            else
            {
                if (mercCount <= 2)
                {
                    GameObject go = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/" + merc.GetPortrait());
                    go = GameObject.Instantiate(go) as GameObject;
                    SetGameAI(go, merc);
                    go.transform.parent = this.gameObject.transform;

                    ControllerEnemy ctrler = go.GetComponent<ControllerEnemy>();
                    if (mercCount == 1)
                    {
                        go.transform.position = new Vector3(-7, 0, 0);
                        ctrler.Init(merc, ControllerBase.EGroup.Self, ControllerEnemy.EMerType.Mer1);
                    }
                    else
                    {
                        go.transform.position = new Vector3(-7, -4, 0);
                        ctrler.Init(merc, ControllerBase.EGroup.Self, ControllerEnemy.EMerType.Mer2);
                    }

                    ctrler.SetLookAt(true);
                    Singleton<GameManager>.Instance.MerList.Add(ctrler);
                    mercCount++;
                }

            }

            // Attack effects are generated for every non-null entry, including a boss and any
            // non-boss entry past the two-slot cap.
            GenerateMerAtkEffect(merc.GetPortrait() );
        }
    }

    private void GenerateEnemyMer()
    {
        // Mirrors GenerateMer for the opponent's lineup, placing mercenaries at x 8 and disabling
        // each spawned non-boss tree at once.
        MercenarInfo[] mercs = Singleton<PlayerData>.Instance.otherData[0].GetArenaCurrentMercenar();

        int mercCount = 1;
        foreach (MercenarInfo merc in mercs)
        {
            if (merc == null)
            {
                continue;
            }
            // Each mercenary's properties are refreshed from the opponent's data before its type
            // is read or it is initialized.
            merc.UpdateProperty(Singleton<PlayerData>.Instance.otherData[0]);
            if (merc.GetMercanarType() == MercenarType.BOSS)
            {
                GameObject boss = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/" + merc.GetPortrait());
                boss = GameObject.Instantiate(boss) as GameObject;
                boss.transform.parent = this.gameObject.transform;

                ControllerEnemy ctrler = boss.GetComponent<ControllerEnemy>();
                ctrler.Init(merc, ControllerBase.EGroup.Enemy, ControllerEnemy.EMerType.Boss);
                boss.SetActive(false);
                Singleton<GameManager>.Instance.EnemyMerBossCtrl = ctrler;
            }
            else
            {
                if (mercCount <= 2)
                {
                    GameObject go = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/" + merc.GetPortrait());
                    go = GameObject.Instantiate(go) as GameObject;
                    SetGameAI(go, merc);
                    go.transform.parent = this.gameObject.transform;

                    ControllerEnemy ctrler = go.GetComponent<ControllerEnemy>();
                    if (mercCount == 1)
                    {
                        go.transform.position = new Vector3(8, 0, 0);
                        ctrler.Init(merc, ControllerBase.EGroup.Enemy, ControllerEnemy.EMerType.Mer1);
                    }
                    else
                    {
                        go.transform.position = new Vector3(8, -4, 0);
                        ctrler.Init(merc, ControllerBase.EGroup.Enemy, ControllerEnemy.EMerType.Mer2);
                    }

                    // The tree is disabled at creation here, while the local mercenaries are
                    // disabled in Start; ArenaStart re-enables both lists together.
                    ctrler.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().DisableBehavior();
                    Singleton<GameManager>.Instance.EnemyMerList.Add(ctrler);
                    mercCount++;
                }

            }

            GenerateMerAtkEffect(merc.GetPortrait());
        }
    }

    /// <summary>
    /// Preloads the effects a hero can use: a fixed set of basic attacks, one effect for each
    /// filled arena skill slot out of four, and the Skill10 effect. The girl or man set is chosen
    /// by whether the controller is a ControllerGirl.
    /// </summary>
    protected override void GeneratePlayerAtkEffect(ControllerPlayer player)
    {
        if (player is ControllerGirl)
        {
            GenerateAtkEffect("PlayerGirl_AtkSmall", 4);
            GenerateAtkEffect("PlayerGirl_Attack");
            GenerateAtkEffect("PlayerGirl_Tornado", 2);

            for (int i = 0; i < 4; i++)
            {
                SkillInfo si = player.GetRoleData().GetArenaSkillByIdx(i);
                if (si != null)
                {
                    // The effect name is the role prefix plus the skill's SkillNumb. For example,
                    // Skill3 gives PlayerGirl_Skill3 and also pulls in PlayerGirl_Blizzard, while
                    // Skill7 adds PlayerGirl_TornadoBig.
                    string skillRes = "PlayerGirl_" + si.GetRoleAskillConfig().SkillNumb;
                    GenerateAtkEffect(skillRes);
                    if (skillRes == "PlayerGirl_Skill3")
                    {
                        GenerateAtkEffect("PlayerGirl_Blizzard", 10);
                    }
                    else if (skillRes == "PlayerGirl_Skill7")
                    {
                        GenerateAtkEffect("PlayerGirl_TornadoBig");
                    }
                }
            }

            GenerateAtkEffect("PlayerGirl_" + ActiveSkillConfig.Skill10);
        }
        else
        {
            // Any controller that is not a ControllerGirl gets the man's effects, starting with
            // the five basic attack entries.
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.ATK1);
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.ATK2);
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.ATK3);
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.ATK4);
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.ATK5);

            for (int i = 0; i < 4; i++)
            {
                SkillInfo si = player.GetRoleData().GetArenaSkillByIdx(i);
                if (si != null)
                {
                    string skillRes = "PlayerMan_" + si.GetRoleAskillConfig().SkillNumb;
                    GenerateAtkEffect(skillRes);
                    // For the man, Skill9 is the one slot skill that needs a second effect loaded
                    // alongside it.
                    if (skillRes == "PlayerMan_Skill9")
                    {
                        GenerateAtkEffect("PlayerMan_Skill9_2", 8);
                    }
                }
            }
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.Skill10);
        }
    }
}
