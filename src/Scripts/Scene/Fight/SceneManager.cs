/*
 * Runs one side-scrolling battle from setup to the result dialog. Awake registers this scene with
 * the game manager and loads the level config. It then builds the map and the player, fills the
 * skill buttons, and prebuilds inactive monster and effect objects, which are kept in lists keyed
 * by prefab name. Start places the mercenaries and the first wave. After that, each Update checks
 * whether the enemy list is empty and starts the next wave coroutine once the player walks a
 * further camera width to the right. Monsters and effects are reused by activating the first idle
 * object in their list, so the prebuilt counts cap how many can be shown at once. Win and Lose
 * play a slow-motion zoom and then open the result dialog after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using BehaviorDesigner.Runtime;

public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Pool that Despawn returns instances to.
    /// </summary>
    public SpawnPool Pool;
    /// <summary>
    /// Overlay sprite whose alpha ShowMask and HideMask tween with DOTween.
    /// </summary>
    public SpriteRenderer Mask;
    public LevelConfig LvlConfig;//关卡信息

    public UIGameScenePanel gameScenePanel;

    public Transform TouchControls;
    public GameObject EffectFengYin;
    //技能按钮
    public SkillBtn BtnSkill1;
    public SkillBtn BtnSkill2;
    public SkillBtn BtnSkill3;
    public SkillBtn BtnSkill4;

    /// <summary>
    /// Raised by AddKillCount and passed to both result dialogs.
    /// </summary>
    private int KillCount = 0;

    /// <summary>
    /// Largest value passed to UpdateMaxHurt. It starts at 0, so negative values are never kept.
    /// </summary>
    protected int MaxHurt;

    /// <summary>
    /// One BattleMonsterConfig per wave of the current level, in the order the config dictionary
    /// yields them. BattleIndex walks this list.
    /// </summary>
    protected IList BattleList;//战斗配置列表
    /// <summary>
    /// Maps a monster portrait name to its list of prebuilt GameObjects. Each list is sized to the
    /// largest count of that monster in any single wave of the level.
    /// </summary>
    protected IDictionary MonsterDict;//生成的怪物
    /// <summary>
    /// Maps an effect prefab name to its pooled effect objects. A list grows each time
    /// GenerateAtkEffect or GenerateMerAtkEffect is called again for the same name.
    /// </summary>
    private IDictionary ATKEffectDict = new System.Collections.Generic.Dictionary<string, IList > () ;//攻击光效生成器

    /// <summary>
    /// Number of waves started so far, which is also the index of the next wave in BattleList. It
    /// is 1 after Start has launched the first wave.
    /// </summary>
    protected int BattleIndex;//战斗阶段序列
    /// <summary>
    /// True while a GenerateMonster coroutine is still spawning or waiting. UpdateBattle does
    /// nothing while it is set.
    /// </summary>
    protected bool isGenerating;

    protected CameraFollow cameraFollow;
    /// <summary>
    /// Camera x span measured once in Start. Wave n+1 is triggered one span further right than wave
    /// n.
    /// </summary>
    protected float cameraRange;

    /// <summary>
    /// Set when the "210Dark king" monster spawns. This class never clears it.
    /// </summary>
    public bool isDarkKing = false;

    /// <summary>
    /// The order of steps matters. GameManager.Init must run before LvlID is read.
    /// InitMonsterSpawner matches waves against the LvlConfig field, so LvlConfig has to be
    /// assigned before that call.
    /// </summary>
    public virtual void Awake()
    {
        Singleton<GameManager>.Instance.Init(this, GameManager.EGameType.Normal);

        LvlConfig = GameDB.GetLevelConfig(Singleton<GameManager>.Instance.LvlID);
        InitMap(LvlConfig);
        GenerateRole();

        InitSkillBtn();
        
        InitMonsterSpawner(LvlConfig);
    }

    /// <summary>
    /// The first wave starts at once, with no position check, and BattleIndex moves to 1. Later
    /// waves are gated in UpdateBattle by the camera span computed here.
    /// </summary>
    public virtual void Start()
    {
        GenerateMer();
        if (BattleList.Count > 0)
        {
            StartCoroutine(GenerateMonster(BattleList[0] as BattleMonsterConfig));
            BattleIndex++;
        }
        cameraFollow = Camera.main.GetComponent<CameraFollow>();
        // Example: minXAndY.x = 0 and maxXAndY.x = 12 give a span of 12. With BattleIndex 1, the
        // next wave then starts when the player reaches x >= 24.
        cameraRange = cameraFollow.maxXAndY.x - cameraFollow.minXAndY.x;  
        cameraFollow.SetCheckMargin(true);

        AudioTools.instance.GetAudioManager().PlayBGM("SceneBG",true);
        
    }
    
    /// <summary>
    /// A null config is ignored. The bounds stored in GameManager are used later as the vertical
    /// range for random monster and effect positions. The map prefab is parented under this object.
    /// </summary>
    protected void InitMap(LevelConfig levelcfg)
    {
        if (levelcfg != null)
        {
            Singleton<GameManager>.Instance.MapTop = levelcfg.BoundTop;
            Singleton<GameManager>.Instance.MapBottom = levelcfg.BoundBottom;
            GameObject obj = LoadResource.GetResource<GameObject>("Prefab/BattleSecne/" + levelcfg.SceneName);
            if (obj != null)
            {
                GameObject mapobj = Instantiate<GameObject>(obj);
                mapobj.transform.SetParent(transform);
            }
        }
    }

    /// <summary>
    /// Slot n of BattleUsedSkillList goes to button n. A skill id of 0 leaves that button untouched
    /// and not activated here. Entries after the fourth are ignored through the break.
    /// </summary>
    protected virtual void InitSkillBtn()
    {
        int index = 1;
        foreach (int skill in Singleton<PlayerData>.Instance.selfData.BattleUsedSkillList)
        {
            if (index == 1)
            {
                if (skill != 0)
                {
                    BtnSkill1.Init(skill);
                    BtnSkill1.gameObject.SetActive(true);
                }
            }
            else if (index == 2)
            {
                if (skill != 0)
                {
                    BtnSkill2.Init(skill);
                    BtnSkill2.gameObject.SetActive(true);
                }
            }
            else if (index == 3)
            {
                if (skill != 0)
                {
                    BtnSkill3.Init(skill);
                    BtnSkill3.gameObject.SetActive(true);
                }
            }
            else if (index == 4)
            {
                if (skill != 0)
                {
                    BtnSkill4.Init(skill);
                    BtnSkill4.gameObject.SetActive(true);
                }
            }
            else
            {
                break;
            }
            index++;
        }
    }
    
    /// <summary>
    /// Only idx 1 to 4 reach a button. Any other value does nothing.
    /// </summary>
    public void DoSkill(int idx)
    {
        if (idx == 1)
        {
            BtnSkill1.DoSkill();
        }
        else if (idx == 2)
        {
            BtnSkill2.DoSkill();
        }
        else if (idx == 3)
        {
            BtnSkill3.DoSkill();
        }
        else if (idx == 4)
        {
            BtnSkill4.DoSkill();
        }
    }

    /// <summary>
    /// idx 1 to 3 select that button, and any other value selects BtnSkill4. The result is true
    /// only when the button is active and its TouchButton is activated.
    /// </summary>
    public bool isSkillEnable(int idx)
    {
        SkillBtn sb;
        if (idx == 1)
        {
            sb = BtnSkill1;
        }
        else if (idx == 2)
        {
            sb = BtnSkill2;
        }
        else if (idx == 3)
        {
            sb = BtnSkill3;
        }
        else
        {
            sb = BtnSkill4;
        }

        if (sb.gameObject.activeSelf && sb.TouchButton.activated)
        {
            return true;
        }
        return  false;
    }

    /// <summary>
    /// Applies to all four buttons, including any left inactive by InitSkillBtn. The same holds for
    /// SetCurrMP and CleanSkillCD.
    /// </summary>
    public  void ReStartSkillCD()
    {
        BtnSkill1.ReStartCD();
        BtnSkill2.ReStartCD();
        BtnSkill3.ReStartCD();
        BtnSkill4.ReStartCD();
    }

    public void SetCurrMP(int mp)
    {
        BtnSkill1.SetCurrentMana(mp);
        BtnSkill2.SetCurrentMana(mp);
        BtnSkill3.SetCurrentMana(mp);
        BtnSkill4.SetCurrentMana(mp);
    }

    public void CleanSkillCD()
    {
        BtnSkill1.CleanCD();
        BtnSkill2.CleanCD();
        BtnSkill3.CleanCD();
        BtnSkill4.CleanCD();
    }
    
    void Update()
    {
        UpdateBattle();
    }

    /// <summary>
    /// The progress bar updates at the physics rate, while wave progression runs every frame in
    /// Update.
    /// </summary>
    void FixedUpdate()
    {
        UpdateBattleBar();
    }
    
    /// <summary>
    /// Example with span 12, minX 0 and BattleIndex 1: once no enemies remain, the camera's max x
    /// is set to 24 and the go prompt appears. When the player reaches x 24, wave 1 spawns and
    /// BattleIndex becomes 2. Once BattleIndex equals BattleList.Count, no further wave starts.
    /// </summary>
    private void UpdateBattle()
    {
        // Without this guard, killing every enemy during the 5-second pause inside GenerateMonster
        // would start the next wave before the current one had finished spawning.
        if (isGenerating)
            return;

        if (Singleton<GameManager>.Instance.PlayerCtrl == null)
            return;

        if (cameraFollow == null)
            return;
        
        if (Singleton<GameManager>.Instance.EnemyList.Count == 0)
        {
            //进入下一个阶段
            if (BattleIndex < BattleList.Count)
            {
                if (Singleton<GameManager>.Instance.PlayerCtrl.GetPosition().x >= cameraFollow.minXAndY.x + cameraRange * (BattleIndex+1))
                {
                    BattleMonsterConfig config = BattleList[BattleIndex] as BattleMonsterConfig;
                    BattleIndex++;
                    StartCoroutine(GenerateMonster(config));
                    gameScenePanel.ShowGoGoGO(false);
                    gameScenePanel.ShowEnemyWaring(true, true);
                }
                else
                {
                    // Lets the camera scroll exactly as far as the next wave's trigger line.
                    cameraFollow.maxXAndY = cameraFollow.minXAndY + new Vector2(cameraRange * (BattleIndex + 1), 0);
                    gameScenePanel.ShowGoGoGO(true);
                }
            }
        }
    }
    /// <summary>
    /// 初始化战斗战斗怪物生产工具
    /// </summary>
    /// <param name="config"></param>
    public void InitMonsterSpawner(LevelConfig config)
    {
        // The config parameter is not read. Waves are picked by comparing each config's LevelID
        // with the LvlConfig field.
        BattleList = new List<BattleMonsterConfig>();
        MonsterDict = new Dictionary<string, IList>();
        IDictionary allEnemys = new Dictionary<string,int>();
        Dictionary<int, ConfigBase> battleMonsterConfigs = GameDB.GetBattleMapMonsterConfigs();
        foreach (var bsc in battleMonsterConfigs.Values)
        {
            BattleMonsterConfig bmc = bsc as BattleMonsterConfig;
            if (bmc.LevelID == LvlConfig._id)//找到当前章节
            {
                BattleList.Add(bmc);
                IDictionary dict = bmc.GetEnemyCountDict();
                // Keeps the highest per-wave count of each monster. For example, if wave 1 needs 3
                // of a monster and wave 2 needs 5, the pool gets 5 objects, because objects are
                // reused across waves.
                foreach (string name in dict.Keys)
                {
                    if (allEnemys.Contains(name))
                    {
                        if ((int)allEnemys[name] < (int)dict[name])
                        {
                            allEnemys[name] = dict[name];
                        }
                    }
                    else
                    {
                        allEnemys.Add(name, dict[name]);
                    }
                }
            }
        }

        //根据所有怪物的量创建怪物对象
        foreach (string enemy in allEnemys.Keys)
        {
            // All objects are created inactive. The monster's attack effect pools below are sized
            // with the same count.
            IList list = new List<GameObject>();
            for (int i = 0; i < (int)allEnemys[enemy]; i++)
            {
                list.Add(GenerateMonster(enemy));
            }
            MonsterDict.Add(enemy, list);
            //创建攻击特效
            GenerateEnemyAtkEffect(enemy, (int)allEnemys[enemy]);
        }
    }
    /// <summary>
    /// 生成怪物
    /// </summary>
    /// <param name="bmc"></param>
    /// <returns></returns>
    IEnumerator GenerateMonster(BattleMonsterConfig bmc)
    {
        // EnemyIDValue and EnemyNumbValue are read with matching 1-based indexes: entry i gives a
        // monster id and how many of it to spawn.
        isGenerating = true;
        int count = 0;
        for (int i = 1; i <= bmc.EnemyIDValue.ListCount(); i++)
        {
            MonsterConfig config = GameDB.GetMonsterConfig((int) bmc.EnemyIDValue.GetValue(i));
            bool isBoss = false;
            // isBoss is reset for each monster type. Once it is set, it stays true for the rest of
            // that type's spawns.
            for (int j = 0; j < bmc.EnemyNumbValue.GetValue(i); j++)
            {
                count++;

                //这波是boss
                if (BattleIndex == BattleList.Count && i == bmc.EnemyIDValue.ListCount())
                {
                    isBoss = true;
                    gameScenePanel.SetForceBar(config.ForceLv, config.SLength, config.PLength);
                    AudioTools.instance.GetAudioManager().PlayBGM("ShowBoss",true);
                }
                SpawnMonster(config, bmc.EnemyLvl, isBoss);
                //出5个怪物停一下
                if (count % 5 == 0)
                {
                    yield return new WaitForSeconds(5f);
                }
                else
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
        isGenerating = false;
    }

    /// <summary>
    /// 生产玩家角色
    /// </summary>
    protected void GenerateRole()
    {
        string portrait;
        // The role id picks the prefab, and GeneratePlayerAtkEffect later picks effect pools from
        // the controller type.
        if (Singleton<PlayerData>.Instance.selfData.GetRoleInfo().GetRoleId() == GameConfig.WOMAN_PLAYER)
        {
            portrait = "PlayerGirl";
        }
        else
        {
            portrait = "PlayerMan";
        }

        GameObject playerObj = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/" + portrait);
        playerObj = Instantiate<GameObject>(playerObj);
        playerObj.transform.parent = gameObject.transform;
        // Fixed starting point, to the right of the mercenary slots at x -7.
        playerObj.transform.position = new Vector3(-3.0f, -2.0f, 0.0f);

        ControllerPlayer cp = playerObj.GetComponent<ControllerPlayer>();

        // The tutorial game type builds the player from TutorialData instead of the player's own
        // data.
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.Tutorial)
        {
            cp.Init(Singleton<PlayerData>.Instance.TutorialData, ControllerBase.EGroup.Self);
        }
        else
        {
            cp.Init(Singleton<PlayerData>.Instance.selfData, ControllerBase.EGroup.Self);
        }

        // UpdateBattle and UpdateBattleBar read the player position through this reference.
        Singleton<GameManager>.Instance.PlayerCtrl = cp;
        
        GeneratePlayerAtkEffect(cp);
       
    }


    protected virtual void GenerateMer()
    {
        MercenarInfo[] merInfos;
        // The PK game type uses the arena mercenary lineup.
        if (Singleton<GameManager>.Instance.GameType == GameManager.EGameType.PK)
        {
            merInfos =  Singleton<PlayerData>.Instance.selfData.GetArenaCurrentMercenar();
        }
        else
        {
            merInfos = Singleton<PlayerData>.Instance.selfData.GetCurrentMercenar();
        }
        
       
        // Counts non-boss mercenaries placed. Only the first two get slots, Mer1 at (-7, 0) and
        // Mer2 at (-7, -4). Any others are not instantiated, but their effects are still built at
        // the end of the loop.
        int i = 1;
        foreach (MercenarInfo mi in merInfos)
        {
            if (mi == null)
            {
                continue;
            }
            // A boss mercenary is built inactive, gets no AI or position here, and is handed to
            // GameManager as MerBossCtrl.
            if (mi.GetMercanarType() == MercenarType.BOSS)
            {
                GameObject merObj = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/" + mi.GetPortrait());
                merObj = Instantiate<GameObject>(merObj);
                merObj.transform.parent = gameObject.transform;

                ControllerEnemy ce = merObj.GetComponent<ControllerEnemy>();
                ce.Init(mi, ControllerBase.EGroup.Self,ControllerEnemy.EMerType.Boss);
                merObj.SetActive(false);
                //设置boss
                Singleton<GameManager>.Instance.MerBossCtrl = ce;
            }
            else if (i <= 2)
            {
                GameObject merObj = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/" + mi.GetPortrait());
                merObj = Instantiate<GameObject>(merObj);
                // The AI is attached before the object is parented and initialized. SetGameAI sets
                // the behavior so it does not start when the object is enabled.
                SetGameAI(merObj, mi);
                merObj.transform.parent = gameObject.transform;
                ControllerEnemy ce = merObj.GetComponent<ControllerEnemy>();
                if (i == 1)
                {
                    merObj.transform.position = new Vector3(-7.0f, 0f, 0.0f);
                    ce.Init(mi, ControllerBase.EGroup.Self, ControllerEnemy.EMerType.Mer1);   
                }
                else
                {
                    merObj.transform.position = new Vector3(-7.0f, -4f, 0.0f);
                    ce.Init(mi, ControllerBase.EGroup.Self, ControllerEnemy.EMerType.Mer2);
                }
                ce.SetLookAt(true);
                Singleton<GameManager>.Instance.MerList.Add(ce);
                i++;
            }
            // Runs for every non-null entry, boss or not, adding one more instance to each of the
            // mercenary's attack and skill effect pools.
            GenerateMerAtkEffect(mi.GetPortrait());

        }
    }
    
    /// <summary>
    /// 生成怪物对象
    /// </summary>
    /// <param name="config"></param>
    public void SpawnMonster(MonsterConfig config, int lvl, bool isBoss)
    {
        // Reuses the first pooled object that is inactive or flagged isRecoveryed. If none is
        // free, nothing spawns and only a warning is logged.
        if (MonsterDict.Contains(config.Portrait))
        {
            IList list = (IList) MonsterDict[config.Portrait];
            foreach (GameObject obj in list)
            {
                ControllerEnemy obj_config = obj.GetComponent<ControllerEnemy>();
                if (!obj.activeSelf || obj_config.isRecoveryed)
                {
                    obj.SetActive(true);
                    obj_config.Init(config._id, lvl, ControllerBase.EGroup.Enemy);
                    float left;
                    float right;
                    // Viewport x 0 and 1 give the world x of the view's left and right edges. The
                    // monster appears 3 to 7 units beyond one edge, at a random height between
                    // MapBottom and MapTop.
                    Vector3 _leftPos = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
                    left = _leftPos.x;
                    Vector3 _rightPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0));
                    right = _rightPos.x;
                    List<int> x = new List<int> {-1, 1};
                    // x holds -1 and 1. A negative pick places the monster off the left edge,
                    // otherwise off the right edge.
                    if (Utils.RandomNumb(x) < 0)
                    {
                        obj.transform.position = new Vector3(
                            Random.Range(left - 7f, left - 3f),
                            Random.Range(Singleton<GameManager>.Instance.MapBottom, Singleton<GameManager>.Instance.MapTop),
                            0);
                    }
                    else
                    {
                        obj.transform.position = new Vector3(
                            Random.Range(right + 3f, right + 7f),
                            Random.Range(Singleton<GameManager>.Instance.MapBottom, Singleton<GameManager>.Instance.MapTop),
                            0);
                    }
                    // This portrait overrides the random spot with a fixed point 6 units past the
                    // right edge at y -3.9. It also pushes the camera's max x out by 7 each time
                    // it spawns.
                    if (config.Portrait == "210Dark king")
                    {
                        obj.transform.position = new Vector3(right + 6, -3.9f, 0);
                        cameraFollow.maxXAndY += new Vector2(7f ,0);
                        isDarkKing = true;
                    } 
                    if (isBoss)
                    {
                        obj_config.SetBoss();
                    }
                    // UpdateBattle waits for this list to empty before moving to the next wave.
                    Singleton<GameManager>.Instance.EnemyList.Add(obj.GetComponent<ControllerBase>());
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

    /// <summary>
    /// Builds one inactive monster under this object for the pools filled in InitMonsterSpawner.
    /// </summary>
    public GameObject GenerateMonster(string name)
    {
        GameObject obj = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Monster/" + name);
        obj = Instantiate<GameObject>(obj);
        obj.transform.parent = gameObject.transform;
        obj.SetActive(false);
        return obj;
    }
    
    /// <summary>
    /// 怪物攻击特效
    /// </summary>
    /// <param name="name"></param>
    /// <param name="count"></param>
    protected void GenerateEnemyAtkEffect(string name, int count = 1)
    {
        // These two monsters get twice as many ATK1 effects. For a count of 4, "8Tiger army" gets
        // 8 ATK1 and 4 each of Skill1 to Skill3. Effects whose prefab does not load are skipped
        // inside GenerateAtkEffect.
        if (name == "8Tiger army" || name == "22Elf arrow")
        {
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.ATK1, count * 2);
        }
        else
        {
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.ATK1, count);
        }

        // This monster gets three Skill1 effects per instance.
        if (name == "205Zombie king" )
        {
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill1, count * 3);   
        }
        else
        {
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill1, count);  
        }

        GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill2, count);
        GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill3, count);
    }

    /// <summary>
    /// Builds pools for the basic attacks and for only the skills in battle slots 0 to 3. The
    /// Skill10 pool is built regardless of what is equipped.
    /// </summary>
    protected virtual void GeneratePlayerAtkEffect(ControllerPlayer player)
    {
        if (player is ControllerGirl)
        {
            GenerateAtkEffect("PlayerGirl_AtkSmall", 4);
            GenerateAtkEffect("PlayerGirl_Attack", 1);
            GenerateAtkEffect("PlayerGirl_Tornado", 2);
            for (int i = 0; i < 4; i++)
            {
                SkillInfo skill = player.GetRoleData().GetBattleSkillByIdx(i);
                if (skill != null)
                {
                    string skillpath = "PlayerGirl_" + skill.GetRoleAskillConfig().SkillNumb;
                    GenerateAtkEffect(skillpath, 1);
                    // Two skills need extra pools: Skill3 adds 10 Blizzard effects and Skill7 adds
                    // one TornadoBig.
                    if (skillpath == "PlayerGirl_Skill3")
                    {
                        GenerateAtkEffect("PlayerGirl_Blizzard",10);
                    }
                    else if (skillpath == "PlayerGirl_Skill7")
                    {
                        GenerateAtkEffect("PlayerGirl_TornadoBig",1);
                    }
                }
            }
            
            GenerateAtkEffect("PlayerGirl_" + ActiveSkillConfig.Skill10, 1);
        }
        else
        {
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.ATK1, 1);
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.ATK2, 1);
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.ATK3, 1);
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.ATK4, 1);
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.ATK5, 1);
            
            for (int i = 0; i < 4; i++)
            {
                SkillInfo skill = player.GetRoleData().GetBattleSkillByIdx(i);
                if (skill != null)
                {
                    string skillpath = "PlayerMan_" + skill.GetRoleAskillConfig().SkillNumb;
                    GenerateAtkEffect(skillpath, 1);
                    // Skill9 also needs 8 "PlayerMan_Skill9_2" effects.
                    if (skillpath == "PlayerMan_Skill9")
                    {
                        GenerateAtkEffect("PlayerMan_Skill9_2",8);
                    }
                }
            }
            
            GenerateAtkEffect("PlayerMan_" + ActiveSkillConfig.Skill10, 1);
        }
    }

    /// <summary>
    /// 创建玩家攻击特效
    /// </summary>
    /// <param name="name"></param>
    protected virtual void GeneratePlayerAtkEffect(string name)
    {
        // Unlike the overload above, this builds every skill effect for the named character,
        // whether equipped or not. Names other than the two handled build nothing.
        if (name == "PlayerGirl")
        {
            GenerateAtkEffect("PlayerGirl_AtkSmall", 4);
            GenerateAtkEffect("PlayerGirl_Attack", 1);
            GenerateAtkEffect("PlayerGirl_Tornado", 2);
            GenerateAtkEffect("PlayerGirl_TornadoBig",1);
            GenerateAtkEffect("PlayerGirl_Blizzard",10);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill1, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill2, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill3, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill4, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill5, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill6, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill7, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill8, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill9, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill10, 1);
        }
        else if (name == "PlayerMan")
        {
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.ATK1, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.ATK2, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.ATK3, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.ATK4, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.ATK5, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill1, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill2, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill3, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill4, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill5, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill6, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill7, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill8, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill9, 1);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill9 + "_2", 8);
            GenerateAtkEffect(name + "_" + ActiveSkillConfig.Skill10, 1);
        }
    }
    
    protected void GenerateMerAtkEffect(string name)
    {
        // Each of ATK1 and Skill1 to Skill3 follows the same pattern. If a pool already exists,
        // one instance is appended. Otherwise GenerateAtkEffect creates a new one-entry pool. A
        // prefab that does not load is skipped.
        string atkname = name + "_" + ActiveSkillConfig.ATK1;

        GameObject obj = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Effect/" + atkname);
        if (obj != null)
        {
            if (ATKEffectDict.Contains(atkname))
            {
                GameObject effobj = Instantiate<GameObject>(obj);
                effobj.transform.parent = gameObject.transform;
                effobj.SetActive(false);
                IList list = (IList) ATKEffectDict[atkname];
                list.Add(effobj);
            }
            else
            {
                GenerateAtkEffect(atkname, 1);
            }    
        }

        string skill1name = name + "_" + ActiveSkillConfig.Skill1;

        obj = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Effect/" + skill1name);
        if (obj != null)
        {
            if (ATKEffectDict.Contains(skill1name))
            {
                GameObject effobj = Instantiate<GameObject>(obj);
                effobj.transform.parent = gameObject.transform;
                effobj.SetActive(false);
                IList list = (IList) ATKEffectDict[skill1name];
                list.Add(effobj);
            }
            else
            {
                GenerateAtkEffect(skill1name, 1);
            }    
        }
        
        string skill2name = name + "_" + ActiveSkillConfig.Skill2;

        obj = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Effect/" + skill2name);
        if (obj != null)
        {
            if (ATKEffectDict.Contains(skill2name))
            {
                GameObject effobj = Instantiate<GameObject>(obj);
                effobj.transform.parent = gameObject.transform;
                effobj.SetActive(false);
                IList list = (IList) ATKEffectDict[skill2name];
                list.Add(effobj);
            }
            else
            {
                GenerateAtkEffect(skill2name, 1);
            }    
        }
        
        string skill3name = name + "_" + ActiveSkillConfig.Skill3;

        obj = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Effect/" + skill3name);
        if (obj != null)
        {
            if (ATKEffectDict.Contains(skill3name))
            {
                GameObject effobj = Instantiate<GameObject>(obj);
                effobj.transform.parent = gameObject.transform;
                effobj.SetActive(false);
                IList list = (IList) ATKEffectDict[skill3name];
                list.Add(effobj);
            }
            else
            {
                GenerateAtkEffect(skill3name, 1);
            }    
        }
    }
    
    /// <summary>
    /// 创建攻击特效表
    /// </summary>
    /// <param name="name"></param>
    /// <param name="count"></param>
    public void GenerateAtkEffect(string name, int count = 1)
    {
        // A missing prefab creates no pool, so ShowAtkEffect for that name shows nothing. A count
        // of 0 for a new name creates an empty list.
        GameObject obj = LoadResource.GetResource<GameObject>("SpineRes/Prefabs/Effect/" + name);
        if(obj == null)
        {
            return;
        }
        // Repeated calls add to the existing list rather than replacing it.
        if (ATKEffectDict.Contains(name))
        {
            IList list = (IList) ATKEffectDict[name];
            for (int i = 0; i < count; i++)
            {
                GameObject effobj = Instantiate<GameObject>(obj);
                effobj.transform.parent = gameObject.transform;
                effobj.SetActive(false);
                list.Add(effobj);
            }
        }
        else
        {
            IList list = new List<GameObject>();
            for (int i = 0; i < count; i++)
            {
                GameObject effobj = Instantiate<GameObject>(obj);
                effobj.transform.parent = gameObject.transform;
                effobj.SetActive(false);
                list.Add(effobj);
            }
            ATKEffectDict.Add(name,list);
        }
    }

    public void ShowAtkEffect(ControllerBase ctrl, string skillName = null, float yOffset = 0)
    {
        // The default name is the portrait plus the current attack state, for example "PlayerMan_"
        // + ATK1. This matches the names used when the pools were built.
        if (skillName == null)
        {
            skillName = ctrl.AttrInfo.GetPortrait() + "_" + ctrl.CurrAtkState;
        }
        if (ATKEffectDict.Contains(skillName))
        {
            IList list = (IList) ATKEffectDict[skillName];
            // Uses the first inactive effect. If every pooled effect is busy, the call shows
            // nothing.
            foreach (GameObject effobj in list)
            {
                if (!effobj.activeSelf)
                {
                    // Placed at the caster's position, raised by yOffset.
                    effobj.transform.position = ctrl.transform.position + new Vector3(0,yOffset,0);
                    effobj.SetActive(true);
                    EffectController ec = effobj.GetComponent<EffectController>();
                    if (ec != null)
                    {
                        // Skill6 gets extra timing and value arguments. The listed skills get the
                        // extra true flag. The method returns after initializing the first effect
                        // that has an EffectController.
                        if (skillName == "PlayerMan_Skill6")
                        {
                            ec.Init(ctrl, ctrl.CurrAtkState, 0.55f, 0.65f, 100);
                        }
                        else if (skillName == "PlayerMan_Skill1" || skillName == "PlayerMan_Skill2" || skillName == "PlayerMan_Skill5" || skillName == "PlayerMan_Skill7" || skillName == "PlayerGirl_Skill1" || skillName == "PlayerGirl_Skill5")
                        { 
                            ec.Init(ctrl, ctrl.CurrAtkState, true);
                        }
                        else
                        {
                            ec.Init(ctrl, ctrl.CurrAtkState);
                        }
                        
                        return;
                    }
                }
            }
        }
    }

    public void ShowRandomSkill(ControllerBase ctrl, string skillName,Vector2 pos = default(Vector2), string state = null)
    {
        if (ATKEffectDict.Contains(skillName))
        {
            IList list = (IList)ATKEffectDict[skillName];
            foreach (GameObject effobj in list)
            {
                if (!effobj.activeSelf)
                {
                    EffectController ec = effobj.GetComponent<EffectController>();
                    if (ec != null)
                    {
                        // Depth from the camera to this object, so the viewport-to-world
                        // conversion lands on the scene plane.
                        float z = transform.position.z - Camera.main.transform.position.z;
                        float left  = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, z)).x;
                        float right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, z)).x;

                        // A default pos means a random spot inside the view, 1 unit in from each
                        // side and 0.5 from the map bounds. An explicit (0, 0) is treated the same
                        // way.
                        if (pos == Vector2.zero)
                        {
                            effobj.transform.position =
                                new Vector3(
                                    Random.Range(
                                        left + 1f,
                                        right - 1f),
                                    Random.Range(
                                        Singleton<GameManager>.Instance.MapBottom + 0.5f,
                                        Singleton<GameManager>.Instance.MapTop - 0.5f),
                                    0);
                        }
                        else
                        {
                            effobj.transform.position = new Vector3(pos.x, pos.y, 0);
                        }
                        effobj.SetActive(true);
                        // state, when given, replaces the caster's CurrAtkState in the effect's
                        // Init.
                        if (state == null)
                        {
                            ec.Init(ctrl, ctrl.CurrAtkState);
                        }
                        else
                        {
                            ec.Init(ctrl, state);
                        }
                        return;
                    }
                }
            }
        }
    }

    public void ShowHurt2(Vector2 pos, bool fromLeft)
    {
        // (100, 100) marks a position for which no hurt effect is spawned.
        if (pos == new Vector2(100, 100))
        {
            return;
        }
        // Spawns a pooled "hurt" object with a random y rotation. It lands within 0.5 units of pos
        // on each axis.
        Transform tf = Singleton<GameManager>.Instance.Scene.Pool.Spawn("hurt");
        tf.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
        tf.position = new Vector3(Random.Range(pos.x-0.5f, pos.x+0.5f), Random.Range(pos.y-0.5f, pos.y+0.5f), 0);
        AnimBase anim = tf.GetComponent<AnimBase>();
        anim.Play();
    }

    /// <summary>
    /// Shows the overlay now and hides it after time seconds through Invoke.
    /// </summary>
    public void ShowFengYin(float time)
    {
        EffectFengYin.SetActive(true);
        Invoke("HideFengYin", time);
    }

    private void HideFengYin()
    {
        EffectFengYin.SetActive(false);
    }

    public void SpawnEnemy(string ai)
    {
        
    }
    #region Action

    /// <summary>
    /// Returns an instance to the same pool that ShowHurt2 spawns from when GameManager's Scene is
    /// this object.
    /// </summary>
    public void Despawn(Transform instance)
    {
        Pool.Despawn(instance);
    }

    IEnumerator Test()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            Singleton<GameManager>.Instance.DoAtkAll();
        }
    }

    /// <summary>
    /// Fades the mask to 0.8 alpha over 0.2 s. HideMask fades it back to 0 over 1 s.
    /// </summary>
    public void ShowMask()
    {
        Mask.DOFade(0.8f, 0.2f);
    }

    public void HideMask()
    {
        Mask.DOFade(0f, 1f);
    }

    /// <summary>
    /// Reuses an existing Behavior or adds one. It is set not to start on enable and to reset
    /// values on restart. The tree loaded from "AI/Mer_" plus the AI name is instantiated, so each
    /// mercenary gets its own copy.
    /// </summary>
    public void SetGameAI(GameObject go, MercenarInfo info)
    {
        Behavior bt = go.GetComponent<Behavior>();
        if (bt == null)
        {
            bt = go.AddComponent<Behavior>();
        }
        bt.StartWhenEnabled = false;
        bt.ResetValuesOnRestart = true;
        ExternalBehaviorTree tree =
            (ExternalBehaviorTree) Instantiate((ExternalBehaviorTree) Resources.Load("AI/Mer_" + info.GetAI()));
        bt.ExternalBehavior = tree;
    }

    /// <summary>
    /// Auto mode is turned off and the remaining enemies are killed before the slow-motion effect.
    /// The win dialog with stats follows 2.5 s later.
    /// </summary>
    public void Win()
    {
        (Singleton<GameManager>.Instance.PlayerCtrl as ControllerPlayer).SetAuto(false);
        gameScenePanel.GameWin();
        Singleton<GameManager>.Instance.KillAllEnemy();
        
        StartEndEffect();
        Invoke("ShowWinDlg", 2.5f);
    }

    public void Lose()
    {
        StartEndEffect();
        Invoke("ShowLoseDlg", 2.5f);
    }

    /// <summary>
    /// Touch input is switched off before the dialog opens and the game is paused. This call passes
    /// max hurt first and kill count second.
    /// </summary>
    protected virtual void ShowWinDlg()
    {
        //关闭触控
        TouchControls.gameObject.SetActive(false);
        gameScenePanel.GameWin(MaxHurt, KillCount);
        Singleton<GameManager>.Instance.Pause();
    }

    protected virtual void ShowLoseDlg()
    {
        //关闭触控
        TouchControls.gameObject.SetActive(false);
        // GameOver takes the same stats in the opposite order to GameWin: kill count first, then
        // max hurt.
        gameScenePanel.GameOver(KillCount,MaxHurt);
        Singleton<GameManager>.Instance.Pause();
    }

    /// <summary>
    /// Time slows to 0.2 and audio pitch drops to match. The zoom-in tween is set to ignore the
    /// time scale, so it takes 1.5 real seconds even in slow motion. When it completes, timeScale
    /// is tweened back to 1, the camera zooms out to size 6 and the pitch returns to 1.
    /// </summary>
    private void StartEndEffect()
    {
        AudioTools.instance.GetAudioManager().SetPitch(0.2f);
        Camera.main.DOOrthoSize(3.5f, 1.5f).OnComplete(() =>
        {
            DOTween.To(() => {
                    return Time.timeScale;
                }, x => {
                    Time.timeScale = x;
                }, 1, 1f);
            Camera.main.DOOrthoSize(6, 1f);
            AudioTools.instance.GetAudioManager().SetPitch(1f);
        }).SetUpdate(UpdateType.Late,true);

        Time.timeScale = 0.2f;
    }

    /// <summary>
    /// Keeps the largest value seen. For example, 120 then 80 leaves 120.
    /// </summary>
    public void UpdateMaxHurt(int hurt)
    {
        if (MaxHurt < hurt)
        {
            MaxHurt = hurt;
        }
    }

    public void AddKillCount()
    {
        KillCount++;
    }

    /// <summary>
    /// Maps the player x to bar progress. Up to x 6 the bar reads 0. After that, progress is (x -
    /// 6) / (12 * (waves - 1)), capped at 1. With 3 waves, x 18 gives 12 / 24 = 0.5, and x 30 or
    /// beyond gives 1.
    /// </summary>
    void UpdateBattleBar()
    {
        float range = 12;
        float PlayerX = Singleton<GameManager>.Instance.PlayerCtrl.GetPosition().x;
        if (PlayerX <= range/2)
        {
            gameScenePanel.UpdateBattleBar(0);
        }
        else
        {
            float value = (PlayerX - range / 2) / (range * (BattleList.Count-1));
            if (value > 1)
            {
                value = 1;
            }
            gameScenePanel.UpdateBattleBar(value);
        }
    }
    #endregion
}
