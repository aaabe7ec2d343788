/*
 * Builds the world map screen and the state machine for its panels. WorldMapFSM creates the map
 * prefab, gives the map state one transition to each panel and gives each panel one ToWorldMap
 * transition back, then runs the current state's RunState on every FSMUpdate. The map state works
 * as a hub: a panel that wants another panel calls the two-argument PerformTransition, which
 * queues both the target and the way back and routes through the map. The map's RunState then
 * opens the target first and the origin on a later visit. Panels parent their prefabs under the
 * transform returned by GetUIRoot.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMapState : FSMState {

    /// <summary>
    /// Transitions back to panels that asked for a detour. RunState takes from this queue only
    /// while toQuene is empty.
    /// </summary>
    private Queue<Transition> fromQuene;
    /// <summary>
    /// Pending detour targets; RunState serves these before anything in fromQuene.
    /// </summary>
    private Queue<Transition> toQuene;


    public WorldMapState(WorldMapFSM w)
    {
        fromQuene = new Queue<Transition>();
        toQuene = new Queue<Transition>();
        world = w;
        stateID = FSMStateID.WorldMap;

    }

    public void AddFromQuene(Transition ts)
    {
        fromQuene.Enqueue(ts);
    }

    public void AddToQuene(Transition ts)
    {
        toQuene.Enqueue(ts);
    }

    /// <summary>
    /// Callback handed to WorldMapView.Show, so taps on the map reach here. It plays the open-panel
    /// sound, then transitions.
    /// </summary>
    public void ChangeState(Transition ts)
    {
        AudioTools.instance.GetAudioManager().PlaySE("OpenPanel", 0);
        world.PerformTransition(ts);
    }

    /// <summary>
    /// Takes at most one transition per call. Example: SkillsPanelState.OpenStore queues
    /// ToSkillsPanel in fromQuene and ToShopPanel in toQuene. The first map update opens the shop.
    /// If control later returns to the map, toQuene is empty, so the next update reopens the skills
    /// panel.
    /// </summary>
    public override void RunState()
    {
        if (toQuene.Count > 0)
        {
            world.PerformTransition(toQuene.Dequeue());
        }
        else
        {
            if (fromQuene.Count > 0)
            {
                world.PerformTransition(fromQuene.Dequeue());
            }
        }
    }

}

public class WorldMapFSM : FSM {
    /// <summary>
    /// Transform of the map prefab's "UI Root" child, set in Initialize. Every panel state parents
    /// its prefab here through GetUIRoot.
    /// </summary>
    Transform root;
    float tempTime = 0;
    private WorldMapState world;
    private WorldMapView worldView;
    public WorldMapFSM()
    {
    }

    /// <summary>
    /// Prepares player data when the map loads: it stops the player's fight, lets role properties
    /// update again, and applies the double-exp and double-drop server events when they are
    /// present.
    /// </summary>
    void Awake()
    {
        Singleton<PlayerData>.Instance.selfData.GetFight().Stop();
        Singleton<PlayerData>.Instance.stopUpdateRolePro = false;
        // A non-null event sets its time window on the dynamic party and a 2x multiplier; a null
        // event leaves the multiplier untouched.
        if (Singleton<PlayerData>.Instance.serverData.expDouble != null)
        {
            Singleton<PlayerData>.Instance.GetDynParty().SetDoubleExpTime(Singleton<PlayerData>.Instance.serverData.expDouble.startTime, Singleton<PlayerData>.Instance.serverData.expDouble.endingTime);
            Singleton<PlayerData>.Instance.SetMultExp(2);
        }

        if (Singleton<PlayerData>.Instance.serverData.dropDouble != null)
        {
            Singleton<PlayerData>.Instance.GetDynParty().SetDoubleDropTime(Singleton<PlayerData>.Instance.serverData.dropDouble.startTime, Singleton<PlayerData>.Instance.serverData.dropDouble.endingTime);
            Singleton<PlayerData>.Instance.SetMultReward(2);
        }

        // These requests pass a null callback, so nothing here waits on the replies.
        Singleton<BatNet>.Instance.GetTimeStamp(null);
        Singleton<BatNet>.Instance.GetTryMercenary(null);
        Singleton<BatNet>.Instance.SendProperty(null);
    }

    /// <summary>
    /// Detour helper: to is the panel to open now, and from is the transition that later returns to
    /// the calling panel. Both queues must be filled before switching to the map, because the map's
    /// RunState reads them on its next update.
    /// </summary>
    public void PerformTransition(Transition from, Transition to )
    {
        world.AddFromQuene(from);
        world.AddToQuene(to);
        PerformTransition(Transition.ToWorldMap);

    }

    /// <summary>
    /// This hides the base method instead of overriding it, so the map view refreshes only when the
    /// call goes through a WorldMapFSM reference. The refresh runs after the base transition.
    /// </summary>
    public new void PerformTransition(Transition from)
    {
        base.PerformTransition(from);
        worldView.Refresh();
    }

    protected override void Initialize()
    {
        GameObject map = PrefabManager.instance.CreateObject("WorldMap", null);
        // Panels are parented under this child. If the prefab has no "UI Root" child, FindChild
        // returns null and the .transform access throws.
        root = map.transform.FindChild("UI Root").transform;
        // Keeps the device screen awake while the map is in use.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        world = new WorldMapState(this);
        worldView = map.GetComponent<WorldMapView>();
        worldView.Show(world.ChangeState);

        // Map-to-panel edges: each Transition value leads to the FSMStateID of one panel state
        // created below.
        world.AddTransition(Transition.ToExercises, FSMStateID.Exercises);
        world.AddTransition(Transition.ToLuckDraw, FSMStateID.LuckDraw);
        world.AddTransition(Transition.ToSkillsPanel, FSMStateID.SkillsPanel);
        world.AddTransition(Transition.ToEquipPanel, FSMStateID.EquipPanel);
        world.AddTransition(Transition.ToPlayerPanel, FSMStateID.PlayerPanel);
        world.AddTransition(Transition.ToMercenaryPanel, FSMStateID.MercenaryPanel);
        world.AddTransition(Transition.ToForgePanel, FSMStateID.ForgePanel);
        world.AddTransition(Transition.ToVIPPanel, FSMStateID.VIPPanel);
        world.AddTransition(Transition.ToGameAchievement, FSMStateID.GameAchievement);
        world.AddTransition(Transition.ToTaskPanel, FSMStateID.TaskPanel);
        world.AddTransition(Transition.ToEnergyPanel, FSMStateID.EnergyPanel);
        world.AddTransition(Transition.ToShopPanel, FSMStateID.ShopPanel);
        world.AddTransition(Transition.ToSettingPanel, FSMStateID.SettingPanel);
        world.AddTransition(Transition.ToEmailPanel,FSMStateID.EmailPanel);
        world.AddTransition(Transition.ToPechargeStorePanel, FSMStateID.PechargeStorePanel);
        world.AddTransition(Transition.ToFightingSpirit, FSMStateID.FightingSpirit);
        world.AddTransition(Transition.ToInternalForce, FSMStateID.InternalForce);
        world.AddTransition(Transition.ToBattlePanel, FSMStateID.BattlePanel);
        world.AddTransition(Transition.ToInstanceZones, FSMStateID.InstanceZones);
        world.AddTransition(Transition.ToArenaPanel, FSMStateID.ArenaPanel);
        world.AddTransition(Transition.ToSignRewardPanel, FSMStateID.SignRewardPanel);
        world.AddTransition(Transition.ToWorldBossPanel, FSMStateID.WorldBossPanel);
        world.AddTransition(Transition.ToMercenaryShop, FSMStateID.MercenaryShop);
        world.AddTransition(Transition.ToOpenServiceAward, FSMStateID.OpenServiceAward);
        world.AddTransition(Transition.ToRankPanel, FSMStateID.RankPanel);
        world.AddTransition(Transition.ToFruitLuckDraw, FSMStateID.FruitLuckDraw);

        // Each panel gets only a ToWorldMap edge, so any panel-to-panel move has to go through the
        // map. The two-argument PerformTransition provides that route.
        ExercisesState e_state = new ExercisesState(this);
        e_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        LuckDrawState luck_state = new LuckDrawState(this);
        luck_state.AddTransition(Transition.ToWorldMap,FSMStateID.WorldMap);

        SkillsPanelState skills_state = new SkillsPanelState(this);
        skills_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        EquipPanelState equip_state = new EquipPanelState(this);
        equip_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        PlayerPanelState player_state = new PlayerPanelState(this);
        player_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        MercenaryPanelState mercenary_state = new MercenaryPanelState(this);
        mercenary_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        ForgeState forge_state = new ForgeState(this);
        forge_state.AddTransition(Transition.ToWorldMap,FSMStateID.WorldMap);

        VIPPanelState vip_state = new VIPPanelState(this);
        vip_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        GameAchievementState game_achievement = new GameAchievementState(this);
        game_achievement.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        TaskPanelState task_state = new TaskPanelState(this);
        task_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        EnergyPanelState energy_state = new EnergyPanelState(this);
        energy_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);


        ShopPanelState shop_state = new ShopPanelState(this);
        shop_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        SettingPanelState setting_state = new SettingPanelState(this);
        setting_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        EmailPanelState email_state = new EmailPanelState(this);
        email_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        RechargeStorePanelState recharge_state = new RechargeStorePanelState(this);
        recharge_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        FightingSpiritState fight_spirit_state = new FightingSpiritState(this);
        fight_spirit_state.AddTransition(Transition.ToWorldMap,FSMStateID.WorldMap);

        InternalForceState inter_state = new InternalForceState(this);
        inter_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        BattlePanelState battle_state = new BattlePanelState(this);
        battle_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        InstanceZonesState instance_state = new InstanceZonesState(this);
        instance_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        ArenaPanelState arena_state = new ArenaPanelState(this);
        arena_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        SignRewardPanelState sign_state = new SignRewardPanelState(this);
        sign_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        WorldBossState boss_State = new WorldBossState(this);
        boss_State.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        MercenaryShopState merSp_State = new MercenaryShopState(this);
        merSp_State.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        OpenServiceAwardState open_state = new OpenServiceAwardState(this);
        open_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        RankPanelState rank_state = new RankPanelState(this);
        rank_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        FruitLuckDrawState fruit_state = new FruitLuckDrawState(this);
        fruit_state.AddTransition(Transition.ToWorldMap, FSMStateID.WorldMap);

        AddFSMState(world);
        AddFSMState(e_state);
        AddFSMState(luck_state);
        AddFSMState(skills_state);
        AddFSMState(equip_state);
        AddFSMState(player_state);
        AddFSMState(mercenary_state);
        AddFSMState(forge_state);
        AddFSMState(vip_state);
        AddFSMState(task_state);
        AddFSMState(energy_state);
        AddFSMState(shop_state);
        AddFSMState(setting_state);
        AddFSMState(email_state);
        AddFSMState(recharge_state);
        AddFSMState(fight_spirit_state);
        AddFSMState(game_achievement);
        AddFSMState(inter_state);
        AddFSMState(battle_state);
        AddFSMState(instance_state);
        AddFSMState(arena_state);
        AddFSMState(sign_state);
        AddFSMState(boss_State);
        AddFSMState(merSp_State);
        AddFSMState(open_state);
        AddFSMState(rank_state);
        AddFSMState(fruit_state);
        // Starts the looping map background music once all states are registered.
        AudioTools.instance.GetAudioManager().PlayBGM("MapBG", true);
    }
    protected override void FSMUpdate()
    {
        // Skips the update while no state is current.
        if (CurrentState != null)
            CurrentState.RunState();
    }

    protected override void FSMFixedUpdate()
    {
        

    }

    /// <summary>
    /// Returns null until Initialize has set root.
    /// </summary>
    public Transform GetUIRoot()
    {
        return root;
    }

}
