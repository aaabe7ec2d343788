/*
 * Central holder for the current battle's controllers: the player, an opposing player, two boss
 * slots, and lists of enemies, Mer controllers, enemy Mer controllers and extra players. Init
 * clears all of these, and nothing in this class adds to the lists. Pause, Continue and DoFengYin
 * walk the same lists to freeze or resume each actor. GetEnemyList and GetSelfList build fresh
 * target lists by group, while Revive, ForceResult and the summon methods drive mode-specific flow
 * through the SceneManager held in Scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 此类是游戏中关键对象引用、数据引用及外围系统操作入口，请只在外切的地方调用它的方法
/// </summary>
public class GameManager : Singleton<GameManager>
{

    /// <summary>
    /// Main player controller; Pause, Continue, StartFight and Revive use it without a null check.
    /// </summary>
    public ControllerBase PlayerCtrl;

    /// <summary>
    /// May be null; Pause, Continue and GetEnemyList check for that.
    /// </summary>
    public ControllerBase EnemyPlayerCtrl;

    public ControllerBase MerBossCtrl;

    public ControllerBase EnemyMerBossCtrl;

    public ControllerBase Boss;

    public SceneManager Scene;

    public EGameType GameType;

    public List<ControllerBase> EnemyList = new List<ControllerBase>();


    public List<ControllerBase> MerList = new List<ControllerBase>();

    public List<ControllerBase> EnemyMerList = new List<ControllerBase>();

    public List<ControllerPlayer> PlayerList = new List<ControllerPlayer>();

    public int LvlID = 1000;
    private float mapBottom;

    private float mapTop;

    public bool isStartCameraMove;

    /// <summary>
    /// Clears every list and controller reference and unpauses, so anything registered before this
    /// call is dropped; it also sets PlayerData.stopUpdateRolePro.
    /// </summary>
    public void Init(SceneManager scene, EGameType type = EGameType.Normal)
    {
        Scene = scene;
        isPause = false;
        EnemyList.Clear();
        MerList.Clear();
        EnemyMerList.Clear();
		PlayerList.Clear();
        MerBossCtrl = null;
        EnemyMerBossCtrl = null;
        PlayerCtrl = null;
        EnemyPlayerCtrl = null;
        GameType = type;
        Boss = null;
        Singleton<PlayerData>.Instance.stopUpdateRolePro = true;
    }

    public void SetLvlID(int id)
    {
        LvlID = id;
    }

    /// <summary>
    /// Only the first Mer receives the AI, and that entry must be a ControllerEnemy.
    /// </summary>
    public void SetMerAI(ControllerEnemy.MerAI ai)
    {
        if (GetMer1() != null)
        {
            ((ControllerEnemy)GetMer1()).SetAI(ai);
        }
    }

    public void SpawnEnemy(string ai)
    {
        Scene.SpawnEnemy(ai);
    }

    public void DoAtkAll()
    {
        foreach (ControllerBase enemy in EnemyList)
        {
            enemy.GetComponent<BehaviorTree>().SendEvent("OnHurt");
        }
    }

    public void StartFight()
    {
        ((ControllerPlayer) PlayerCtrl).StartFight();
    }

    public ControllerBase GetMer1()
    {
        if (MerList.Count >= 1)
        {
            return MerList[0];
        }
        return null;
    }

    public ControllerBase GetMer2()
    {
        if (MerList.Count >= 2)
        {
            return MerList[1];
        }
        return null;
    }

    /// <summary>
    /// Random.Range with int bounds excludes 2, so this picks index 0 or 1. With one Mer it returns
    /// that one, and with none it returns null.
    /// </summary>
    public ControllerBase GetRandomMer()
    {
        if (MerList.Count >= 2)
        {
            int rand = UnityEngine.Random.Range(0, 2);
            return MerList[rand];
        }
        if (MerList.Count >= 1)
        {
            return MerList[0];
        }
        return null;
    }

    public void RemoveMer(ControllerBase mer)
    {
        MerList.Remove(mer);
    }
    public void RemoveEnemy(ControllerBase enemy)
    {
        EnemyList.Remove(enemy);
    }

    public float MapBottom
    {
        get { return mapBottom; }
        set { mapBottom = value; }
    }

    public float MapTop
    {
        get { return mapTop; }
        set { mapTop = value; }
    }

    public void KillAllEnemy()
    {
        foreach (ControllerBase enemy in EnemyList)
        {
            enemy.BeKilled();
        }
    }

    public void Revive()
    {
		var player = (ControllerPlayer) PlayerCtrl;
        // In WorldBoss mode with a living player, this runs a lead-in: actors move to start spots,
        // the camera pans, the boss warning shows and SpawnOtherPlayer starts.
        if (GameType == EGameType.WorldBoss)
        {
            if (!PlayerCtrl.isDie)
            {
                PlayerCtrl.SetPosition(new Vector2(-15, -3));
                if (MerList.Count > 0 && MerList[0] != null)
                {
                    MerList[0].SetPosition(new Vector2(-12, -4));
                }
                if (MerList.Count > 1 && MerList[1] != null)
                {
                    MerList[1].SetPosition(new Vector2(-12, -1));
                }
                CameraFollow script = Camera.main.GetComponent<CameraFollow>();
                script.SetTrack(false);
                isStartCameraMove = true;
                Camera.main.transform.position = new Vector3(5, 0, 0);
                // The camera starts at x 5, waits 1 s, then slides to x -5 over 2 s with tracking
                // off. Tracking then resumes and the warning reads EnemyList[0], which must exist
                // by that time.
                Camera.main.transform.DOLocalMoveX(-5, 2f).SetDelay(1f).OnComplete(() =>
                {
                    isStartCameraMove = false;
                    script.SetTrack(true);
					Scene.gameScenePanel.ShowBossWaring(EnemyList[0].AttrInfo);
                });
                ((SceneManagerBoss) Scene).StartCoroutine("SpawnOtherPlayer");
            }
            else
            {

                // A dead player in WorldBoss mode is revived at x -20 with the camera at x -5,
                // skipping the lead-in.
                Camera.main.transform.position = new Vector3(-5, 0, 0);
                PlayerCtrl.SetPosition(new Vector2(-20, -3));
                player.Revive();
                ReviveMer();
            }
        }
        else
        {
            player.Revive();
            ReviveMer();
        }
        // Touch controls are re-enabled on every path.
        Scene.TouchControls.gameObject.SetActive(true);
    }

    private void ReviveMer()
    {

        // Every MerList entry is cast to ControllerEnemy; entries of Boss type are not reset.
        foreach (ControllerEnemy enemy in MerList)
        {
            if (enemy.MerType != ControllerEnemy.EMerType.Boss)
            {
                enemy.Reset();
            }
        }
    }

    public bool isPause;

    /// <summary>
    /// Freezes every registered actor and stops BGM; PlayerCtrl must be set, while EnemyPlayerCtrl
    /// may be null.
    /// </summary>
    public void Pause()
    {
        isPause = true;
        foreach (ControllerBase enemy in EnemyList)
        {
            enemy.Pause();
        }
        foreach (ControllerBase mer in MerList)
        {
            mer.Pause();
        }
        PlayerCtrl.Pause();
        if (EnemyPlayerCtrl != null)
        {
            EnemyPlayerCtrl.Pause();
        }
        foreach (ControllerBase enemyMer in EnemyMerList)
        {
            enemyMer.Pause();
        }
        AudioTools.instance.GetAudioManager().StopBGM();
    }

    /// <summary>
    /// Mirror of Pause: resumes the same actors and restarts BGM.
    /// </summary>
    public void Continue()
    {
        isPause = false;
        foreach (ControllerBase enemy in EnemyList)
        {
            enemy.Continue();
        }

        foreach (ControllerBase mer in MerList)
        {
            mer.Continue();
        }
        PlayerCtrl.Continue();
        if (EnemyPlayerCtrl != null)
        {
            EnemyPlayerCtrl.Continue();
        }

        foreach (ControllerBase enemyMer  in EnemyMerList)
        {
            enemyMer.Continue();
        }
        AudioTools.instance.GetAudioManager().PlayBGM();
    }

    /// <summary>
    /// Story pauses also hide the touch controls; StoryContinue shows them again and restarts skill
    /// cooldowns before resuming.
    /// </summary>
    public void StoryPause()
    {
        Scene.TouchControls.gameObject.SetActive(false);
        Pause();
    }
    public void StoryContinue()
    {
        Scene.TouchControls.gameObject.SetActive(true);
        Scene.ReStartSkillCD();
        Continue();
    }

    public void CameraShake(float delay=0f,float strength=0.3f)
    {
        Camera.main.DOShakePosition(0.5f, strength, 15, 90f).SetDelay(delay);
    }

    public void CameraShakeDuration(float dura=1f, float delay = 0f)
    {
        Camera.main.DOShakePosition(dura, 0.2f, 15, 90f).SetDelay(delay);
    }

    private bool isInPunch;

    /// <summary>
    /// Zooms from size 6 to 5.9 and back, 0.05 s each way, then forces the size to 6; calls made
    /// while a punch is running are ignored.
    /// </summary>
    public void CameraPunch(float delay = 0f)
    {
        if (isInPunch)
        {
            return;
        }
        isInPunch = true;
        Camera.main.orthographicSize = 6f;
        Camera.main.DOOrthoSize(5.9f, 0.05f).SetDelay(delay).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
        {
            Camera.main.orthographicSize = 6f;
            isInPunch = false;
        });
    }

    /// <summary>
    /// Fail calls StartBallistic, then resumes play. Perfect applies FengYin for the full lock time
    /// and Success for 70% of it, so 5 s gives 3.5 s.
    /// </summary>
    public void ForceResult(ForceResultType result)
    {
        switch (result)
        {
            case ForceResultType.Fail:
                Debug.Log("ForceResultType.Fail");
                StartBallistic();
                Continue();
                break;
            case ForceResultType.Perfect:
                Debug.Log("ForceResultType.Perfect");
                DoFengYin(((ControllerPlayer) Singleton<GameManager>.Instance.PlayerCtrl).GetRoleData().GetForceInfo()
                    .GetLockTime());
                break;
            case ForceResultType.Success:
                Debug.Log("ForceResultType.Success");
                DoFengYin(((ControllerPlayer) Singleton<GameManager>.Instance.PlayerCtrl).GetRoleData().GetForceInfo()
                    .GetLockTime()*0.7f);
                break;
            default:
                Debug.LogWarning("ForceResultType error!!");
                break;
        }
    }

    /// <summary>
    /// Resumes only the Mer list and the player. Living enemies get DoFengYin(time) instead of
    /// Continue, and EnemyPlayerCtrl and EnemyMerList are left as they are.
    /// </summary>
    private void DoFengYin(float time)
    {
        isPause = false;
        foreach (ControllerBase mer in MerList)
        {
            mer.Continue();
        }
        Scene.ShowFengYin(time);
        foreach (ControllerBase enemy in EnemyList)
        {
            if (!enemy.isDie)
            {
                enemy.DoFengYin(time);
            }
        }
        PlayerCtrl.Continue();
        AudioTools.instance.GetAudioManager().PlayBGM("FengYinBG", true);
    }
    /// <summary>
    /// Activates the stored Mer boss at the player's position, facing the same way, and triggers
    /// its boss skill; it does nothing if no boss is set.
    /// </summary>
    public void SummonBoss()
    {
        if (MerBossCtrl != null)
        {
            MerBossCtrl.gameObject.SetActive(true);
            MerBossCtrl.SetPosition(PlayerCtrl.GetPosition());
            MerBossCtrl.SetLookAt(PlayerCtrl.FaceToRight);
            ((ControllerEnemy) MerBossCtrl).DoBossSkill();
        }
    }

    public enum EGameType
    {
        Normal,
        WorldBoss,
        PK,
        TeamCopy,
        Tutorial,
    }

    /// <summary>
    /// Returns a new list of opponents for the given group. The Enemy group gets the player side:
    /// PlayerCtrl always, plus living non-Boss Mers and living PlayerList entries. Any other group
    /// gets EnemyPlayerCtrl if set, living non-Boss EnemyMerList entries, and every EnemyList entry
    /// whether dead or alive.
    /// </summary>
    public IList GetEnemyList(ControllerBase.EGroup group)
    {
        IList list = new List<ControllerBase>();
        if (group == ControllerBase.EGroup.Enemy)
        {
            // Added without a null or isDie check.
            list.Add(PlayerCtrl);
            foreach (ControllerBase mer in MerList)
            {
                if(!mer.isDie && ((ControllerEnemy) mer).MerType != ControllerEnemy.EMerType.Boss)
                    list.Add(mer);
            }
			foreach (ControllerBase player in PlayerList)
			{
				if(!player.isDie)
					list.Add(player);
			}
        }
        else
        {
            if (EnemyPlayerCtrl != null)
            {
                list.Add(EnemyPlayerCtrl);
            }
            foreach (ControllerBase enemy in EnemyMerList)
            {
                if (!enemy.isDie && ((ControllerEnemy) enemy).MerType != ControllerEnemy.EMerType.Boss)
                {
                    list.Add(enemy);
                }
            }
            foreach (ControllerBase enemy in EnemyList)
            {
                list.Add(enemy);
            }
        }
        return list;
    }

    /// <summary>
    /// A group's allies are the opponents of the other side, so the group is flipped; any group
    /// other than Enemy yields the player side.
    /// </summary>
    public IList GetSelfList(ControllerBase.EGroup group)
    {
        if (@group == ControllerBase.EGroup.Enemy)
        {
            return GetEnemyList(ControllerBase.EGroup.Self);
        }
        return GetEnemyList(ControllerBase.EGroup.Enemy);
    }

    /// <summary>
    /// Tutorial games read TutorialData; every other mode uses selfData.
    /// </summary>
    public RoleData GetRoleData()
    {
        if (GameType == EGameType.Tutorial)
        {
            return Singleton<PlayerData>.Instance.TutorialData;
        }
        return Singleton<PlayerData>.Instance.selfData;
    }

    public void SwitchAutoGame()
    {
        if (PlayerCtrl != null)
        {
            ((ControllerPlayer) PlayerCtrl).SwitchAuto();
        }
    }

    public void ReleaseFightEnemy()
    {
        ((ControllerPlayer) Singleton<GameManager>.Instance.EnemyPlayerCtrl).StartFight();
    }

    /// <summary>
    /// Acts only in PK mode and only when an enemy Mer boss is stored; it places the boss on
    /// EnemyPlayerCtrl, which must then be set.
    /// </summary>
    public void SummonBossEnemy()
    {
        if(GameType != EGameType.PK) return;
        if (EnemyMerBossCtrl != null)
        {
            EnemyMerBossCtrl.gameObject.SetActive(true);
            EnemyMerBossCtrl.SetPosition(EnemyPlayerCtrl.GetPosition());
            EnemyMerBossCtrl.SetLookAt(EnemyPlayerCtrl.FaceToRight);
            ((ControllerEnemy) EnemyMerBossCtrl).DoBossSkill();
        }
    }

    public void StartBallistic()
    {
        // The Boss is told to start only if one is stored and its isSelfEnable returns true.
        if (Boss != null && Boss.isSelfEnable())
        {
            Boss.StartBallistic();
        }
    }
}
