/*
 * Sets up the world boss fight. Awake fixes the level, sets the walkable band and builds the hero
 * and skill buttons. Start spawns the mercenaries, the boss and three helper heroes from other
 * players' data, resets the hero's current stats and pauses for the story. The boss goes into
 * EnemyList, and its damage totals go to the panel on a win. Helpers start inactive in PlayerList,
 * and SpawnOtherPlayer resets at most one of them every five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SceneManagerBoss : SceneManager
{
    public UIWorldBossPanel uiPanel;

    public SceneManagerBoss()
    {

    }
    public override void Awake()
    {
        Singleton<GameManager>.Instance.LvlID = 3001;
        Singleton<GameManager>.Instance.Init(this, GameManager.EGameType.WorldBoss);
        // The map band is set after Init, so these bounds are the ones in effect for this scene.
        Singleton<GameManager>.Instance.MapTop = -2.7f;
        Singleton<GameManager>.Instance.MapBottom = -5f;

        GenerateRole();
        InitSkillBtn();
    }

    public override void Start()
    {
        GenerateMer();
        GenerateBoss();
        GenerateOtherPlayer();

        Singleton<PlayerData>.Instance.selfData.GetRoleInfo().ResetCurrentPro();

        cameraFollow = Camera.main.GetComponent<CameraFollow>();
        cameraRange = cameraFollow.maxXAndY.x - cameraFollow.minXAndY.x;
        cameraFollow.SetCheckMargin(true);

        AudioTools.instance.GetAudioManager().PlayBGM("ShowBoss", true);

        Singleton<GameManager>.Instance.StoryPause();
    }

    void Update()
    {

    }

    void FixedUpdate()
    {

    }

    /// <summary>
    /// Each five-second tick resets the first helper that is inactive or recovered and then stops,
    /// so at most one helper returns per tick. Any helper that is not a ControllerBoyFake is
    /// treated as a ControllerGirlFake.
    /// </summary>
    private IEnumerator SpawnOtherPlayer()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            foreach (ControllerPlayer ctrler in Singleton<GameManager>.Instance.PlayerList)
            {
                if (!ctrler.gameObject.activeSelf || ctrler.isRecoveryed)
                {
                    if (ctrler is ControllerBoyFake)
                        (ctrler as ControllerBoyFake).Reset();
                    else
                        (ctrler as ControllerGirlFake).Reset();
                    break;
                }
            }
        }
    }

    private void GenerateOtherPlayer()
    {
        // Uses the first three entries of otherData, so it needs at least three. Each helper is
        // placed at (-20, -3) on the player's side and left inactive.
        for (int i = 1; i <= 3; i++)
        {
            string role;
            if (Singleton<PlayerData>.Instance.otherData[i - 1].GetRoleInfo().GetRoleId() == GameConfig.WOMAN_PLAYER)
            {
                role = "PlayerGirlFake";
            }
            else
            {
                role = "PlayerManFake";
            }

            GameObject go = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/" + role);
            go = GameObject.Instantiate(go) as GameObject;
            go.transform.parent = this.gameObject.transform;
            go.transform.position = new Vector3(-20, -3, 0);

            ControllerPlayer player = go.GetComponent<ControllerPlayer>();
            player.Init(Singleton<PlayerData>.Instance.otherData[i-1], ControllerBase.EGroup.Self);
            go.SetActive(false);
            GeneratePlayerAtkEffect(player);
            Singleton<GameManager>.Instance.PlayerList.Add(player);
        }
    }

    protected void GenerateBoss()
    {
        //create boss
        GameObject boss = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/204Python");
        boss = GameObject.Instantiate(boss) as GameObject;
        boss.transform.parent = this.gameObject.transform;
        boss.transform.position = new Vector3(10, -4, 0);

        ControllerEnemy ctrler = boss.GetComponent<ControllerEnemy>();
        // Without boss data the controller is not initialized, but it is still parented,
        // positioned and added to EnemyList.
        if (Singleton<PlayerData>.Instance.boss == null)
        {
            Debug.LogError("this is a error  call dev_morgan..");
        }
        else
        {
            ctrler.Init(Singleton<PlayerData>.Instance.boss.GetBossId(), Singleton<PlayerData>.Instance.boss.GetBossLv(), ControllerBase.EGroup.Enemy);
        }

        Singleton<GameManager>.Instance.EnemyList.Add(ctrler);

        gameScenePanel.SetForceBar(8, 1, 0.2f);

        GenerateEnemyAtkEffect("204Python");
    }

    protected override void ShowLoseDlg()
    {
        // On a loss the game is paused before the lose panel shows.
        Singleton<GameManager>.Instance.StoryPause();

        uiPanel.ShowLose();
        gameScenePanel.WorldBossEndHit();
    }

    protected override void ShowWinDlg()
    {
        TouchControls.gameObject.SetActive(false);
        // On a win the touch controls are hidden and the panel receives the boss data's total and
        // maximum damage values.
        gameScenePanel.WorldBossGameWin(Singleton<PlayerData>.Instance.boss.GetSumHurt(), Singleton<PlayerData>.Instance.boss.GetMaxHurt());
    }
}
