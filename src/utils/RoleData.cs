/*
 * Builds a player's in-memory character state from a PlayerPackage_R2 and derives combat stats
 * from it. The constructor fills the mercenary formations, exercises, role info, skills and three
 * six-slot equipment sets (main, spare, fashion). It then calls UpdateEquipPro and
 * UpdateRoleSkillPro, which cache equipPro, skillPro and mercenaryAddPro. The GetMax* stats read
 * those caches plus role, exercise and fight properties, so a change to equipment or skill
 * activity must be followed by the matching Update call before stats are read. The useEquip2 and
 * useFashion flags choose which equipment array other methods treat as current or shown.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 角色数据类容器
/// </summary>
public class RoleData
{
    //角色信息
    private RoleInfo rinfo;
    //装备属性
    private BaseProperty equipPro;
    //功法属性
    private BaseProperty skillPro;
    /// <summary>
    /// Sum of the properties of active type 2 skills, rebuilt by UpdateRoleSkillPro and exposed
    /// through GetMercenaryAddPro.
    /// </summary>
    private BaseProperty mercenaryAddPro;
    //战斗属性
    private FightInfo fight;
    //角色的内功列表
    private List<ExerciseInfo> exreciseList;
    //角色的功法列表
    private List<SkillInfo> skillList;
    //门派
    private ForceInfo forceInfo;
    //是否使用时装
    private bool useFashion = false;
    /// <summary>
    /// 是否使用备用装备
    /// </summary>
    private bool useEquip2 = false;
    //角色行囊
    public ItemBag bag;
    /// <summary>
    /// 装备列表
    /// </summary>
    public ItemInfo[] equips;
    /// <summary>
    /// 备用装备列表
    /// </summary>
    public ItemInfo[] equips2;
    /// <summary>
    /// 时装列表
    /// </summary>
    public ItemInfo[] equipsF;
    /// <summary>
    /// 角色昵称
    /// </summary>
    private string nickName;
    /// <summary>
    /// 竞技场保存的战斗技能id
    /// </summary>
    private List<int> ArenaUsedSkillList;
    /// <summary>
    /// 战斗中使用的技能，服务器初始同步的
    /// </summary>
    public List<int> BattleUsedSkillList;
    //当前使用的佣兵
    private MercenarInfo[] currentMercanar;
    /// <summary>
    /// Arena formation with the same slot layout as currentMercanar; a null slot means the position
    /// is empty.
    /// </summary>
    private MercenarInfo[] arenaCurrentMercanar;

    /// <summary>
    /// 自动战斗回调
    /// </summary>
    private Action<bool> fightCallback;

    /// <summary>
    /// Piece counts per suit ID, indexed by suit ID and rebuilt by UpdateEquipPro; suit IDs of
    /// current equipment must stay below 100.
    /// </summary>
    public int[] tempSuitArray = new int[100];

    /// <summary>
    /// 竞技场排名
    /// </summary>
    public int svr_arenaRank;
	public string pid;
    public long svr_createtimestamp;
    /// <summary>
    /// Arena players get both formations built from their package, and equipment missing from the
    /// bag is created from its ID. Other players keep currentMercanar all null here, and instead
    /// have the starting exercise's skills opened.
    /// </summary>
    public RoleData(PlayerPackage_R2 pd, bool isArenaPlayer = false)
    {
        svr_createtimestamp = pd.svr_createtimestamp;
        pid = pd.pid;
        // Both formation arrays are sized GameConfig.MAX_MERCENAR, not by the package's array
        // length.
        currentMercanar = new MercenarInfo[GameConfig.MAX_MERCENAR];
        arenaCurrentMercanar = new MercenarInfo[GameConfig.MAX_MERCENAR];
        bag = new ItemBag(pd);
        
        // When the package has no arena formation, the normal formation array is reused for it,
        // which also changes pd itself.
        if(pd.arenaCurrentMercanar == null)
        {
            pd.arenaCurrentMercanar = pd.currentMercanar;
        }
        if(isArenaPlayer)
        {

            //竞技场获取引导布阵
            for (int i = 0; i < pd.currentMercanar.Length; i++)
            {
                // A stored mercenary ID of 0 marks an empty slot.
                if (pd.currentMercanar[i] == 0)
                {
                    currentMercanar[i] = null;
                }
                else
                {
                    MercenarInfo m = new MercenarInfo(pd.GetMercenaryById(pd.currentMercanar[i]), true);
                    currentMercanar[i] = m;
                }
                if (pd.arenaCurrentMercanar[i] == 0)
                {
                    arenaCurrentMercanar[i] = null;
                }
                else
                {
                    MercenarInfo m = new MercenarInfo(pd.GetMercenaryById(pd.arenaCurrentMercanar[i]), true);
                    arenaCurrentMercanar[i] = m;
                    m.UpdateProperty();
                }

            }
        }
        //获取竞技场布阵
        for (int i = 0; i < pd.currentMercanar.Length; i++)
        {
            // Runs for every player, so the arena formation is always rebuilt. The loop is bounded
            // by pd.currentMercanar.Length, so the package's arena array must be at least that
            // long.
            if (pd.arenaCurrentMercanar[i] == 0)
            {
                arenaCurrentMercanar[i] = null;
            }
            else
            {
                MercenarInfo m = new MercenarInfo(pd.GetMercenaryById(pd.arenaCurrentMercanar[i]), true);
                arenaCurrentMercanar[i] = m;
                m.UpdateProperty();
            }

        }

        svr_arenaRank = pd.svr_arenaRank;
        exreciseList = new List<ExerciseInfo>();
        List<ItemInfo> exList = bag.GetItemInList(ItemType.EXERCISE);
        for (int i = 0; i < pd.nExreciseList.Count; i++)
        {
            ExerciseInfo exrecises = new ExerciseInfo(pd.nExreciseList[i]);
            exreciseList.Add(exrecises);
        }

        // The current exercise is looked up by pd.role.useExec in the list just built, so
        // exreciseList must be filled first; an unknown ID passes null.
        rinfo = new RoleInfo(pd.role);
        rinfo.InitCurrentExrecises(GetExrecisesById(pd.role.useExec));
        nickName = pd.nickName;
        forceInfo = new ForceInfo(pd.force);

        fight = new FightInfo(pd.fight);
        skillList = new List<SkillInfo>();
        List<RoleSkillConfig> rsList = GameDB.GetRoleSkillConfigs();
        for (int i = 0; i < rsList.Count; ++i)
        {
            // A skill the package has is always kept. A missing one is added as a fresh
            // SkillInfo(id, 1, 0) only when its config belongs to this role, so the list can still
            // hold other-role skills that come from the package.
            if (pd.GetSkillById(rsList[i]._id) == null)
            {
                if(rinfo.GetRoleId() == rsList[i].RoleID)
                    skillList.Add(new SkillInfo(rsList[i]._id, 1, 0));
            }
            else
            {
                skillList.Add(new SkillInfo(pd.GetSkillById(rsList[i]._id)));
            }
        }

        if (!isArenaPlayer)
        {
            List<int> addSkill = new List<int>();
            ExercisesConfig econfig = GameDB.GetExercisesConfig(1);
            // Exercise config 1 supplies the skill list, or config 15 when the role is
            // GameConfig.WOMAN_PLAYER.
            if (rinfo.GetRoleId() == GameConfig.WOMAN_PLAYER)
            {
                econfig = GameDB.GetExercisesConfig(15);
            }
            // SkillIDValue is read with 1-based indices, from 1 up to and including ListCount.
            for (int i = 1 ; i <= econfig.SkillIDValue.ListCount(); i++)
            {
                addSkill.Add((int)econfig.SkillIDValue.GetValue(i));
            }
            SkillInfo si = null;
            for (int i = 0; i < addSkill.Count; i++)
            {
                si = GetSkill(addSkill[i]);
                UnityEngine.Debug.Log(si.GetName());
                // Any of those skills still inactive is opened here, before skill properties are
                // computed at the end of the constructor.
                if(!si.IsActive())
                {
                    UnityEngine.Debug.Log("老帐号技能没有开启");
                    si.Open();
                }
            }
        }
		// Six equipment slots. Each stored ID is first mapped by ChangeEquipID to the variant for
		// this role, and 0 leaves the slot null.
		equips = new ItemInfo[6];
        for(int i = 0; i < pd.currentEquips.Length; ++i)
		{
            int tempID = pd.currentEquips[i];
            tempID = ChangeEquipID(tempID, rinfo.GetRoleId());
            if ( tempID != 0 )
			{
                // For arena players, an ID absent from the bag gets a new ItemInfo with its
                // properties updated. For others, the slot takes the bag lookup directly.
                if (isArenaPlayer)
                {
                    if (bag.GetEquipById(tempID) == null)
                    {
                        equips[i] = new ItemInfo(tempID);
                        equips[i].UpdateProperty();
                    }
                    else
                    {
                        equips[i] = bag.GetEquipById(tempID);
                    }
                }
                else
                {
                    equips[i] = bag.GetEquipById(tempID);
                }
			}
		}
		// The spare set uses the same role mapping but always reads from the bag. It stays all
		// null when the package has no spare array.
		equips2 = new ItemInfo[6];
        if (pd.currentEquips2 != null)
        {
            for (int i = 0; i < pd.currentEquips2.Length; ++i)
            {
                int tempID = pd.currentEquips2[i];
                tempID = ChangeEquipID(tempID, rinfo.GetRoleId());
                if (tempID != 0)
                {
                    equips2[i] = bag.GetEquipById(tempID);
                }
            }
        }
        // Fashion IDs are not role-mapped; a 0 ID leaves the slot null.
        equipsF = new ItemInfo[6];
        if (pd.currentFashion != null)
        {

            for (int i = 0; i < pd.currentFashion.LongLength; i++)
            {
                if (pd.currentFashion[i] != 0)
                {
                    equipsF[i] = bag.GetEquipById(pd.currentFashion[i]);
                }
            }
        }

        // The skill lists are taken from the package as they are; GetBattleSkillByIdx and
        // GetArenaSkillByIdx index into them directly.
        ArenaUsedSkillList = pd.arenaUsedSkillList;
        BattleUsedSkillList = pd.battleUsedSkillList;
        useFashion = pd.isFashion;
        useEquip2 = pd.isEquip2;
        // Both caches are built last, after the flags, equipment and skills are in place, since
        // the stat getters read them.
        UpdateEquipPro();
        UpdateRoleSkillPro();
    }
    /// <summary>
    /// 是否是男主
    /// </summary>
    public bool IsMan()
    {
        return GetRoleInfo().GetRoleId() == GameConfig.MAN_PLAYER;
    }
    /// <summary>
    /// 设置当前布阵中的佣兵
    /// </summary>
    /// <param name="ind">阵位编号</param>
    public void SetCurrentMercenar(int ind, MercenarInfo mer)
    {
        // ind is a formation slot from 0 to GameConfig.MAX_MERCENAR - 1; passing null clears the
        // slot.
        currentMercanar[ind] = mer;
    }

    public void SetArenaCurrentMercenar(int ind, MercenarInfo mer)
    {
        arenaCurrentMercanar[ind] = mer;
    }
    /// <summary>
    /// 获取使用佣兵数量
    /// </summary>
    public int GetUseMercenarCount()
    {
        // Counts only the normal formation, not the arena one.
        int count = 0;
        for (int i = 0; i < currentMercanar.Length; i++)
        {
            if (currentMercanar[i] != null)
                count++;
        }
        return count;
    }
    /// <summary>
    /// 当前布阵的佣兵
    /// </summary>
    public MercenarInfo[] GetCurrentMercenar()
    {
        // Returns the live array, so writes by callers change this role's formation.
        return currentMercanar;
    }
    public MercenarInfo[] GetArenaCurrentMercenar()
    {
        return arenaCurrentMercanar;
    }
    /// <summary>
    /// Converts the formation back to the package format. Each empty slot becomes 0, matching how
    /// the constructor reads it.
    /// </summary>
    public int[] GetCurrentMercenarSave()
    {
        int[] mids = new int[GameConfig.MAX_MERCENAR];
        for (int i = 0; i < currentMercanar.Length; i++)
        {
            if (currentMercanar[i] != null)
            {
                mids[i] = currentMercanar[i].GetId();
            }
        }
        return mids;
    }
    public int[] GetArenaCurrentMercenarSave()
    {
        int[] mids = new int[GameConfig.MAX_MERCENAR];
        for (int i = 0; i < arenaCurrentMercanar.Length; i++)
        {
            if (arenaCurrentMercanar[i] != null)
            {
                mids[i] = arenaCurrentMercanar[i].GetId();
            }
        }
        return mids;
    }
    /// <summary>
    /// 获取是否使用时装
    /// </summary>
    public bool UseFashion()
    {
        return useFashion;
    }
    public bool UseEquip2()
    {
        return useEquip2;
    }

    public void SetUseEquip2(bool b)
    {
        // Switching sets does not refresh equipPro; UpdateEquipPro must be called for stats to
        // follow the new set.
        useEquip2 = b;
    }

    public SkillInfo GetBattleSkillByIdx(int idx)
    {
        // idx indexes BattleUsedSkillList. The result is null when that skill is missing or has no
        // active skill ID.
        return GetActiveSkill(BattleUsedSkillList[idx]);
    }

    public BaseProperty GetEquipProperty()
    {
        return equipPro;
    }

    public void SetArenaUsedSkillList(List<int> list) {
        // Stores the list locally and also sends it through BatNet, so every call issues a save
        // request.
        ArenaUsedSkillList = list;
        Singleton<BatNet>.Instance.SaveArenaUsedSkillList(list);
    }
    public List<int> GetArenaUsedSkillList()
    {
        return ArenaUsedSkillList;
    }
    public SkillInfo GetArenaSkillByIdx(int idx)
    {
        return GetActiveSkill(ArenaUsedSkillList[idx]);
    }
    public void SetNickName(string n)
    {
        nickName = n;
    }
    public string GetNickName()
    {
        return nickName;
    }
    public List<ExerciseInfo> GetAllExrecises()
    {
        return exreciseList;
    }
    public ForceInfo GetForceInfo()
    {
        return forceInfo;
    }
    public RoleInfo GetRoleInfo()
    {
        return rinfo;
    }

    public SkillInfo  GetSkill(int id)
    {
        // Linear search returning the first skill with the ID, or null.
        foreach (SkillInfo si in skillList)
        {
            if(si.GetId() == id)
                return si;
        }
        return null;
    }
    public SkillInfo GetActiveSkill(int id)
    {
        foreach (SkillInfo si in skillList)
        {
            // The first skill with a matching ID decides the result. If it has no active skill ID,
            // the search stops with null instead of looking further.
            if (si.GetId() == id){
                if(si.GetActiveSkillID() != 0)
                    return si;
                return null;
            }
        }
        return null;
    }
    public SkillInfo GetSkillByActiveName(string activeName)
    {
        foreach (SkillInfo si in skillList)
        {
            // Matches only type 0 skills whose config SkillNumb equals activeName under string
            // CompareTo.
            if (si.GetType() == 0 && si.GetRoleAskillConfig().SkillNumb.CompareTo(activeName) == 0)
            {
                return si;
            }
        }
        return null;
    }
    public List<SkillInfo>[] GetSkillByType()
    {
        // Three buckets indexed by skill type 0, 1 and 2, each holding only skills of this role in
        // skillList order.
        List<SkillInfo>[] sis = new List<SkillInfo>[3];
        for (int i = 0; i < sis.Length; i++)
        {
            sis[i] = new List<SkillInfo>();
            for (int j = 0; j < skillList.Count; j++)
            {
                if (skillList[j].GetType() == i && rinfo.GetRoleId() == skillList[j].GetRoleId())
                {
                    sis[i].Add(skillList[j]);
                }
            }
        }
        // Swaps another type 0 skill into the first position: index 2 for GameConfig.MAN_PLAYER,
        // index 1 otherwise. This needs at least three, or two, type 0 skills for the role, or the
        // list indexer throws.
        if (rinfo.GetRoleId() == GameConfig.MAN_PLAYER)
        {
            SkillInfo tempSI = sis[0][2];
            sis[0][2] = sis[0][0];
            sis[0][0] = tempSI;
        }
        else
        {
            SkillInfo tempSI = sis[0][1];
            sis[0][1] = sis[0][0];
            sis[0][0] = tempSI;
        }
        return sis;
    }
    public List<SkillInfo> GetHasSkill()
    {
        List<SkillInfo> sitemp = new List<SkillInfo>();
        for (int j = 0; j < skillList.Count; j++)
        {
            // Keeps type 0 skills of this role whose state is nonzero.
            if (skillList[j].GetType() == 0 && skillList[j].GetRoleId() == rinfo.GetRoleId() && skillList[j].GetState() != 0)
            {
                sitemp.Add(skillList[j]);
            }
        }
        return sitemp;
    }
    public List<SkillInfo> GetAllSkill()
    {
        return skillList;
    }
    public ExerciseInfo GetExrecisesById(int id)
    {
        foreach (ExerciseInfo si in exreciseList)
        {
            if (si.GetId() == id)
                return si;
        }
        return null;
    }
    public int GetLv()
    {
        return rinfo.GetLv();
    }
    public bool CheckEquipById(int id)
    {
        // Checks only the active set: equips2 when useEquip2 is set, otherwise equips.
        for (int i = 0; i < GetCurrentEquips().Length; i++)
        {
			if (GetCurrentEquips()[i] != null && id == GetCurrentEquips()[i].GetId())
                return true;
        }
        return false;
    }
    public void ChangeEquip(ItemInfo newItem)
    {
        // Every occupied slot of the main set with a matching position is replaced, but only the
        // first match in the spare set. Empty slots are never filled, and equipPro is not
        // recalculated here.
        for (int i = 0; i < equips.Length; i++)
        {
            if(equips[i] != null)
                if (equips[i].GetEquipPos() == newItem.GetEquipPos())
                    equips[i] = newItem;
        }
        for (int i = 0; i < equips2.Length; i++)
        {
            if (equips2[i] != null)
                if (equips2[i].GetEquipPos() == newItem.GetEquipPos())
                {
                    equips2[i] = newItem;
                    break;
                }
        }
    }
    public ItemInfo GetEquipByPos(int index)
    {
        // Reads from the active set, ignoring the fashion set.
        if (useEquip2)
            return equips2[index];
        return equips[index];
    }

    /// <summary>
    /// 获取某类装备的列表
    /// </summary>
    public ItemInfo[] GetEquipByTypes(int ind, bool fashion = false)
    {
        return bag.GetEquipByTypes(ind, fashion);
    }

    public ItemInfo[] GetShowEquips()
    {
        // Fashion takes precedence for display; otherwise the active set is shown.
        if (useFashion)
            return equipsF;
        return useEquip2 ? equips2 : equips;
    }
    public ItemInfo[] GetCurrentEquips()
    {
        return useEquip2 ? equips2 : equips;
    }
    public ItemInfo[] GetEquip1()
    {
        return equips;
    }
    public ItemInfo[] getEquip2()
    {
        return equips2;
    }
    public void Equip(ItemInfo inf)
    {
        // The item's equip position is used as the slot index, so it must be 0 to 5; the stats
        // cache is refreshed right after.
        if (useEquip2)
            equips2[inf.GetEquipPos()] = inf;
        else
            equips[inf.GetEquipPos()] = inf;
        UpdateEquipPro();
    }
    public void EquipSuit(int suidId)
    {
        // The fashion set is rebuilt from scratch out of every bag equipment item with this suit
        // ID. If two items share a position, the later one stays. useFashion is not changed.
        equipsF = new ItemInfo[6];
        for (int i = 0; i < bag.equipList.Count; i++)
        {
            if(bag.equipList[i].GetSuitID() == suidId)
            {
                UnityEngine.Debug.Log(" suiid = " + suidId  + " equip name = " + bag.equipList[i].GetName());
                equipsF[bag.equipList[i].GetEquipPos()] = bag.equipList[i];
            }
            
        }
    }
    /// <summary>
    /// 转换时装状态
    /// </summary>
    public void ChangeEquipOrFasion()
    {
        // An empty first fashion slot is taken to mean no fashion is owned: a role-specific tip
        // shows for 2 seconds and the flag stays unchanged.
        if (equipsF[0] == null)
        {
            if (GetRoleInfo().GetRoleId() == GameConfig.MAN_PLAYER)
            {
                TipTools.ShowTip("尚未获得时装，充值VIP15赠送时装齐天大圣套！", 2.0f);

            }
            else
            {
                TipTools.ShowTip("尚未获得时装，充值VIP15赠送时装雅典娜套装！", 2.0f);
            }
            return;
        }
          
        useFashion = !useFashion;
    }

    /// <summary>
    /// 战斗时试换自己的装备
    /// </summary>
    /// <param name="index">装备位置</param>
    /// <param name="inf">装备</param>
    public void TryEquip(int index, ItemInfo inf)
    {
        // GetCurrentEquips returns the live array, so this writes straight into equips or equips2
        // and then recomputes the stats.
        GetCurrentEquips()[index] = inf;
        UpdateEquipPro();

    }
    public FightInfo GetFight()
    {
        return fight;
    }
    /// <summary>
    /// 更新装备属性
    /// </summary>
    public void UpdateEquipPro()
    {
        // Sums the properties of the active equipment set, never the fashion set, and counts
        // pieces per suit ID.
        equipPro = new BaseProperty();
        tempSuitArray = new int[100];
        for (int i = 0; i < GetCurrentEquips().Length; i++)
        {
			ItemInfo item = GetCurrentEquips()[i];
            if (item != null)
            {
                equipPro.AddPros(new BaseProperty(item.GetProperty(), false));
                tempSuitArray[item.GetSuitID()]++;
            }
        }
        // Each suit gets exactly one bonus tier by piece count: 3, 4, 5 or 6 pieces map to the
        // config's first to fourth attribute. Example: four pieces of suit 7 add only
        // AttID2/AttValue2 of suit 7, not the three-piece bonus as well. One or two pieces add
        // nothing.
        for (int i = 0; i < tempSuitArray.Length; i++)
        {
            switch (tempSuitArray[i])
            {
                case 3:
                    BaseProperty p3 = new BaseProperty(GameDB.GetSuitConfig(i).AttID1, GameDB.GetSuitConfig(i).AttValue1);
                    equipPro.AddPros(p3);
                    break;
                case 4:
                    BaseProperty p4 = new BaseProperty(GameDB.GetSuitConfig(i).AttID2, GameDB.GetSuitConfig(i).AttValue2);
                    equipPro.AddPros(p4);
                    break;
                case 5:
                    BaseProperty p5 = new BaseProperty(GameDB.GetSuitConfig(i).AttID3, GameDB.GetSuitConfig(i).AttValue3);
                    equipPro.AddPros(p5);
                    break;
                case 6:
                    BaseProperty p6 = new BaseProperty(GameDB.GetSuitConfig(i).AttID4, GameDB.GetSuitConfig(i).AttValue4);
                    equipPro.AddPros(p6);
                    break;
            }
        }
    }
    /// <summary>
    /// 开启挂机任务
    /// </summary>
    public void StartFightSys(Action<bool> callback)
    {
        // fight.Start is given UpdateFightTime, which calls the stored callback and then Stop when
        // the fight reports its end.
        fightCallback = callback;
        fight.Start(UpdateFightTime);

        // The current HP, MP and four multipliers are saved before ResetCurrentPro and restored
        // after it, so the reset clears the other current values while these survive.
        int hph = rinfo.GetCurrentPro().GetHp();
        int mph = rinfo.GetCurrentPro().GetMp();
        float hpm = rinfo.GetCurrentPro().GetHpMult();
        float mpm = rinfo.GetCurrentPro().GetMpMult();
        float am = rinfo.GetCurrentPro().GetAtkMult();
        float dm = rinfo.GetCurrentPro().GetDefMult();
        rinfo.ResetCurrentPro();
        rinfo.GetCurrentPro().SetHp(hph);
        rinfo.GetCurrentPro().SetMp(mph);
        rinfo.GetCurrentPro().SetHpMult(hpm);
        rinfo.GetCurrentPro().SetMpMult(mpm);
        rinfo.GetCurrentPro().SetAtkMult(am);
        rinfo.GetCurrentPro().SetDefMult(dm);

        // The fight's HP and MP bonuses are then added on top of the restored values.
        rinfo.AddHp(fight.GetCurrentPro().GetHp());
        rinfo.AddMp(fight.GetCurrentPro().GetMp());
    }
    private void UpdateFightTime(float time, bool isEnd)
    {
        // Ticks that are not the end are ignored; at the end the callback runs before Stop.
        if (isEnd)
        {
            if (fightCallback != null)
                fightCallback(isEnd);
            Stop();
        }
    }

    public void Stop()
    {
        // Clears the fight's bonuses first, then resets the role's current properties the same way
        // StartFightSys does. HP, MP and the multipliers are kept, but no fight bonus is added.
        fight.ResetCurrentPro();
        int hph = rinfo.GetCurrentPro().GetHp();
        int mph = rinfo.GetCurrentPro().GetMp();
        float hpm = rinfo.GetCurrentPro().GetHpMult();
        float mpm = rinfo.GetCurrentPro().GetMpMult();
        float am = rinfo.GetCurrentPro().GetAtkMult();
        float dm = rinfo.GetCurrentPro().GetDefMult();
        rinfo.ResetCurrentPro();
        rinfo.GetCurrentPro().SetHpMult(hpm);
        rinfo.GetCurrentPro().SetMpMult(mpm);
        rinfo.GetCurrentPro().SetAtkMult(am);
        rinfo.GetCurrentPro().SetDefMult(dm);
        rinfo.GetCurrentPro().SetHp(hph);
        rinfo.GetCurrentPro().SetMp(mph);

    }
    public void AddWorldBossPor(float f)
    {
    }

    public BaseProperty GetMercenaryAddPro()
    {
        return mercenaryAddPro;
    }
    /// <summary>
    /// 更新角色技能效果
    /// </summary>
    public void UpdateRoleSkillPro()
    {
        // Rebuilt from scratch: active type 1 skills feed skillPro, which the GetAttach* stats
        // add, and active type 2 skills feed mercenaryAddPro.
        skillPro = new BaseProperty();
        mercenaryAddPro = new BaseProperty();
        for (int i = 0; i < skillList.Count; ++i )
        {
            if (skillList[i].IsActive() && skillList[i].GetType() == 1)
            {
                skillPro.AddPros(skillList[i].GetProperty());
            }
            if (skillList[i].IsActive() && skillList[i].GetType() == 2)
            {
                mercenaryAddPro.AddPros(skillList[i].GetProperty());
            }
        }
    }
    private BaseProperty GetRoleProperty()
    {
        return rinfo.GetProperty();
    }
    public ExerciseInfo GetCurrentExeciseInfo()
    {
        // Taken from rinfo, which the constructor set from pd.role.useExec; the GetAttach* and
        // GetMax*Mult getters call this on every read.
        return rinfo.GetExerciseInfo();
    }
    /// <summary>
    /// 根据等级转换角色头衔
    /// </summary>
    public string GetLvString()
    {
        return LevelToTitle(GetLv());
    }
    public string LevelToTitle(int level)//level从1开始
    {
        string titlestr = string.Empty;
        titlestr = GameDB.GetRoleTitle(level);
        return titlestr;
    }
    public float GetMaxHpMult()
    {
        // Multipliers add up from a base of 1: role 0.1 plus equipment 0.05 plus exercise 0 gives
        // 1.15.
        float mult = 1;
        mult += GetRoleProperty().GetHpMult();
        mult += equipPro.GetHpMult();
        mult += GetCurrentExeciseInfo().GetProperty().GetHpMult();
        return mult;
    }
    public float GetMaxMpMult()
    {
        float mult = 1;
        mult += GetRoleProperty().GetMpMult();
        mult += equipPro.GetMpMult();
        mult += GetCurrentExeciseInfo().GetProperty().GetMpMult();
        return mult;
    }
    public float GetMaxAtkMult()
    {
        float mult = 1;
        mult += GetRoleProperty().GetAtkMult();
        mult += equipPro.GetAtkMult();
        mult += GetCurrentExeciseInfo().GetProperty().GetAtkMult();
        return mult;
    }
    public float GetMaxDefMult()
    {
        float mult = 1;
        mult += GetRoleProperty().GetDefMult();
        mult += equipPro.GetDefMult();
        mult += GetCurrentExeciseInfo().GetProperty().GetDefMult();
        return mult;
    }
    public int GetAttachHp()
    {
        // Flat bonus from the current exercise, the fight's current properties and active type 1
        // skills. It is added after the multiplier, so it is not scaled.
        return GetCurrentExeciseInfo().GetProperty().GetHp() + fight.GetCurrentPro().GetHp() + skillPro.GetHp();
    }
    public int GetAttachMp()
    {
        return GetCurrentExeciseInfo().GetProperty().GetMp() + fight.GetCurrentPro().GetMp() + skillPro.GetMp();
    }
    public int GetAttachAtk()
    {
        return GetCurrentExeciseInfo().GetProperty().GetAtk() + fight.GetCurrentPro().GetAtk() + skillPro.GetAtk();
    }
    public int GetAttachDef()
    {
        return GetCurrentExeciseInfo().GetProperty().GetDef() + fight.GetCurrentPro().GetDef() + skillPro.GetDef();
    }
    public float GetAttachCrit()
    {
        return GetCurrentExeciseInfo().GetProperty().GetCrit() + fight.GetCurrentPro().GetCrit() + skillPro.GetCrit();
    }
    public float GetAttachCritOdds()
    {
        return GetCurrentExeciseInfo().GetProperty().GetCritOdds() + fight.GetCurrentPro().GetCritOdds() + skillPro.GetCritOdds();
    }
    public float GetAttachVertigo()
    {
        return GetCurrentExeciseInfo().GetProperty().GetVertigo() + fight.GetCurrentPro().GetVertigo() + skillPro.GetVertigo();
    }
    public float GetAttachSpeed()
    {
        return GetCurrentExeciseInfo().GetProperty().GetSpeed() + fight.GetCurrentPro().GetSpeed() + skillPro.GetSpeed();
    }
    public float GetAttachRehp()
    {
        return GetCurrentExeciseInfo().GetProperty().GetReHp() + fight.GetCurrentPro().GetReHp() + skillPro.GetReHp();
    }
    public float GetAttachRemp()
    {
        return GetCurrentExeciseInfo().GetProperty().GetReMp() + fight.GetCurrentPro().GetReMp() + skillPro.GetReMp();
    }
    public float GetAttachVampire()
    {
        return GetCurrentExeciseInfo().GetProperty().GetVampire() + fight.GetCurrentPro().GetVampire() + skillPro.GetVampire();
    }
    public float GetAttachVertigoTime()
    {
        return GetCurrentExeciseInfo().GetProperty().GetVertigoTime() + fight.GetCurrentPro().GetVertigoTime() + skillPro.GetVertigoTime();
    }
    public float GetAttachAccuracy()
    {
        return GetCurrentExeciseInfo().GetProperty().GetAccuracy() + fight.GetCurrentPro().GetAccuracy() + skillPro.GetAccuracy();
    }
    public float GetAttachDodge()
    {
        return GetCurrentExeciseInfo().GetProperty().GetDodge() + fight.GetCurrentPro().GetDodge() + skillPro.GetDodge();
    }
    public float GetAttachBlock()
    {
        return GetCurrentExeciseInfo().GetProperty().GetBlock() + fight.GetCurrentPro().GetBlock() + skillPro.GetBlock();
    }
    public int GetAttachEarth()
    {
        // Element values come from the current exercise alone, with no fight or skill part.
        return GetCurrentExeciseInfo().GetProperty().GetEarth();
    }
    public int GetAttachWind()
    {
        return GetCurrentExeciseInfo().GetProperty().GetWind();
    }
    public int GetAttachWater()
    {
        return GetCurrentExeciseInfo().GetProperty().GetWater();
    }
    public int GetAttachFire()
    {
        return GetCurrentExeciseInfo().GetProperty().GetFire();
    }
    public int GetAttachThunder()
    {
        return GetCurrentExeciseInfo().GetProperty().GetThunder();
    }
    public int GetAttachLight()
    {
        return GetCurrentExeciseInfo().GetProperty().GetLight();
    }
    public int GetAttachDark()
    {
        return GetCurrentExeciseInfo().GetProperty().GetDark();
    }
    public int GetBaseHp()
    {
        // Role base plus equipment; these base values are the ones scaled by the GetMax*Mult
        // multipliers.
        return GetRoleProperty().GetHp() + equipPro.GetHp(true);
    }
    public int GetBaseMp()
    {
        return GetRoleProperty().GetMp() + equipPro.GetMp(true);
    }
    public int GetBaseAtk()
    {
        return GetRoleProperty().GetAtk() + equipPro.GetAtk(true);
    }
    public int GetBaseDef()
    {
        return GetRoleProperty().GetDef() + equipPro.GetDef(true);
    }
    public float GetBaseCrit()
    {
        return GetRoleProperty().GetCrit() + equipPro.GetCrit();
    }
    public float GetBaseCritOdds()
    {
        return GetRoleProperty().GetCritOdds() + equipPro.GetCritOdds();
    }
    public float GetBaseVertigo()
    {
        return GetRoleProperty().GetVertigo() + equipPro.GetVertigo();
    }
    public float GetBaseVertigoTime()
    {
        return GetRoleProperty().GetVertigoTime() + equipPro.GetVertigoTime(true);
    }
    public float GetBaseAccuracy()
    {
        return GetRoleProperty().GetAccuracy() + equipPro.GetAccuracy();
    }
    public float GetBaseSpeed()
    {
        return GetRoleProperty().GetSpeed() + equipPro.GetSpeed(true);
    }
    public float GetBaseRehp()
    {
        return GetRoleProperty().GetReHp() + equipPro.GetReHp();
    }
    public float GetBaseReMp()
    {
        return GetRoleProperty().GetReMp() + equipPro.GetReMp();
    }
    public float GetBasevampire()
    {
        return GetRoleProperty().GetVampire() + equipPro.GetVampire();
    }
    public float GetBaseDodge()
    {
        return GetRoleProperty().GetDodge() + equipPro.GetDodge();
    }
    public float GetBaseBlock()
    {
        return GetRoleProperty().GetBlock() + equipPro.GetBlock();
    }
    private float GetBaseHpMult()
    {
        return GetRoleProperty().GetHpMult() + equipPro.GetHpMult();
    }
    private float GetBaseMpMult()
    {
        return GetRoleProperty().GetMpMult() + equipPro.GetMpMult();
    }
    private float GetBaseAtkpMult()
    {
        return GetRoleProperty().GetAtkMult() + equipPro.GetAtkMult();
    }
    private float GetBaseDefMult()
    {
        return GetRoleProperty().GetDefMult() + equipPro.GetDefMult();
    }
    public int GetBaseEarth()
    {
        return GetRoleProperty().GetEarth() + equipPro.GetEarth();
    }
    public int GetBaseWind()
    {
        return GetRoleProperty().GetWind() + equipPro.GetWind();
    }
    public int GetBaseWater()
    {
        return GetRoleProperty().GetWater() + equipPro.GetWater();
    }
    public int GetBaseFire()
    {
        return GetRoleProperty().GetFire() + equipPro.GetFire();
    }
    public int GetBaseThunder()
    {
        return GetRoleProperty().GetThunder() + equipPro.GetThunder();
    }
    public int GetBaseLight()
    {
        return GetRoleProperty().GetLight() + equipPro.GetLight();
    }
    public int GetBaseDark()
    {
        return GetRoleProperty().GetDark() + equipPro.GetDark();
    }
    /// <summary>
    /// 获得角色的综合属性
    /// </summary>
    public int GetMaxHp()
    {
        // Example: base HP 1000 with multiplier 1.15 gives 1150 after truncation to int, and an
        // attach value of 200 makes 1350.
        int maxHp = (int)(GetBaseHp() * GetMaxHpMult()) + GetAttachHp();
        return maxHp;
    }
    public int GetMaxMp()
    {
        return (int)(GetBaseMp() * GetMaxMpMult()) + GetAttachMp();
    }
    public int GetMaxAtk()
    {
        return (int)(GetBaseAtk() * GetMaxAtkMult()) + GetAttachAtk();
    }
    public int GetMaxDef()
    {
        return (int)(GetBaseDef() * GetMaxDefMult()) + GetAttachDef();
    }
    public float GetMaxCrit()
    {
        // Rate-like stats are plain sums of base and attach values, with no multiplier.
        return GetBaseCrit() + GetAttachCrit();
    }
    public float GetMaxCritOdds()
    {
        return GetBaseCritOdds() + GetAttachCritOdds();
    }
    public float GetMaxAccuracy()
    {
        return GetBaseAccuracy() + GetAttachAccuracy();
    }
    public float GetMaxDodge()
    {
        return GetBaseDodge() + GetAttachDodge();
    }
    public float GetMaxSpeed()
    {
        return GetBaseSpeed() + GetAttachSpeed();
    }
    public float GetMaxReHp()
    {
        return GetBaseRehp() + GetAttachRehp();
    }
    public float GetMaxReMp()
    {
        return GetBaseReMp() + GetAttachRemp();
    }
    public float GetMaxVampire()
    {
        return GetBasevampire() + GetAttachVampire();
    }
    public float GetMaxVertigo()
    {
        return GetBaseVertigo() + GetAttachVertigo();
    }
    public float GetMaxVertigoTime()
    {
        return GetBaseVertigoTime() + GetAttachVertigoTime();
    }
    public float GetMaxBlock()
    {
        return GetBaseBlock() + GetAttachBlock();
    }
    public int GetMaxEarth()
    {
        return GetBaseEarth() + GetAttachEarth();
    }
    public int GetMaxWind()
    {
        return GetBaseWind() + GetAttachWind();
    }
    public int GetMaxWater()
    {
        return GetBaseWater() + GetAttachWater();
    }
    public int GetMaxFire()
    {
        return GetBaseFire() + GetAttachFire();
    }
    public int GetMaxThunder()
    {
        return GetBaseThunder() + GetAttachThunder();
    }
    public int GetMaxLight()
    {
        return GetBaseLight() + GetAttachLight();
    }
    public int GetMaxDark()
    {
        return GetBaseDark() + GetAttachDark();
    }
    //转换装备ID
    private int ChangeEquipID(int itemID, int roleID)
    {
        if (itemID < 1012 && itemID > 1015) return itemID;
        // 0 is returned before any ItemInfo is built, so empty slots stay 0.
        if (itemID == 0) return itemID;

        ItemInfo item = new ItemInfo(itemID);
        bool isMan = roleID == GameConfig.MAN_PLAYER;
        int relID = itemID;

        // Equipment IDs at or above 1078 move down by 78 for GameConfig.MAN_PLAYER, and IDs below
        // 1078 move up by 78 for any other role. For example, 1080 becomes 1002 for the man, and
        // 1002 becomes 1080 otherwise; IDs already on the right side are kept.
        if (item.GetItemType() == ItemType.EQUIP)
        {
            if (isMan && item.GetId() >= 1078)
            {
                relID = itemID - 78;
            }
            else if (!isMan && item.GetId() < 1078)
            {
                relID = itemID + 78;
            }
        }

        // Equipment chips use the same 78 offset around 2078, so 2080 becomes 2002 for the man.
        if (item.GetItemType() == ItemType.EQUIP_CHIP)
        {
            if (isMan && item.GetId() >= 2078)
            {
                relID = itemID - 78;
            }
            else if (!isMan && item.GetId() < 2078)
            {
                relID = itemID + 78;
            }
        }

        // Items of any other type keep their ID.
        return relID;
    }
}
