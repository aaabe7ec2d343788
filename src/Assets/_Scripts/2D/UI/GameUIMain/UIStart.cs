/*
 * Runs the start screen in order. Start shows why the player came back, refills the saved account
 * and password, and asks the server for the notice and the server list. Until the tables have been
 * loaded once in this run, it also asks for the table version. Taps do nothing until the tables
 * are loaded and the server list has arrived. Login goes ProcLogin → ReqAvata → ProcAvatars, which
 * either opens the create panel or enters with the first avatar. Creation goes CheckNickName →
 * CheckName → CreateAvata → ProcCreate. Both successful paths end in EnterGame.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BestHTTP;
using MiniJSON;
using UnityEngine;

// 开始场景(Start)的界面：公告、下载配置表、选服、登录/注册、创建角色，然后进入游戏
public class UIStart : ButtonInterface
{
    // 回到开始界面的原因(服务器维护、在其他设备登录)
    public static ServerType StartType = ServerType.None;

    public UILabel NoticeLabel;
    public UILabel ServerLabel;
    public UIInput Account;
    public UIInput Password;
    public GameObject LoginPanel;
    public GameObject CreatePanel;
    public UIInput NickName;
    public UILabel RoleLabel;

    /// <summary>
    /// Static, so TipTools.init runs once per app run even when the Start scene is loaded again.
    /// </summary>
    private static bool inited;
    /// <summary>
    /// Static and set only by InitDB; once true, later visits to this scene skip the version
    /// request and reuse the loaded GameDB.
    /// </summary>
    private static bool dbReady;
    private List<ServerListData> servers;
    /// <summary>
    /// Index into servers; ServerBtn advances it and SelectServer wraps it.
    /// </summary>
    private int serverIndex;
    private int roleId;

    void Start()
    {
        if (!inited)
        {
            inited = true;
            TipTools.init();
        }
        AudioTools.instance.GetAudioManager().PlayBGM("StartBG", true);
        if (StartType == ServerType.Maintain)
        {
            TipTools.ShowTip("服务器维护中，请稍后再试");
        }
        else if (StartType == ServerType.EquipmentSign)
        {
            TipTools.ShowTip("您的账号已在其他设备登录");
        }
        StartType = ServerType.None;
        Account.value = FileDB.Loads("RememberAccount");
        Password.value = FileDB.Loads("RememberPassword");
        CreatePanel.SetActive(false);
        SetRole(GameConfig.MAN_PLAYER);
        Singleton<BatNet>.Instance.GetNotice(ProcNotice);
        Singleton<BatNet>.Instance.GetSvrList(ProcSvrList);
        if (!dbReady)
        {
            Singleton<BatNet>.Instance.GetVersion(ProcVersion);
        }
    }

    void ProcNotice(ResponsePackage rp)
    {
        NoticeLabel.text = rp.GetResData<NoticeData>().notice;
    }

    void ProcSvrList(ResponsePackage rp)
    {
        servers = rp.GetResData<List<ServerListData>>();
        SelectServer(0);
    }

    void SelectServer(int index)
    {
        // Wraps around: with 3 servers, index 3 picks servers[0]. The chosen server also becomes
        // PlayerData.serverData, so later requests use it.
        serverIndex = index % servers.Count;
        Singleton<PlayerData>.Instance.serverData = servers[serverIndex];
        ServerLabel.text = servers[serverIndex].svrName;
    }

    // 配置表版本：下载服务器的配置表到数据目录，再读入GameDB
    void ProcVersion(ResponsePackage rp)
    {
        VersionData version = rp.GetResData<VersionData>();
        // A matching version is not enough on its own: if the NameConfig file is missing, all
        // tables are downloaded again.
        if (PlayerPrefs.GetInt("ConfigVersion") == version.versionCode && FileDB.LoadByte("NameConfig") != null)
        {
            InitDB();
            return;
        }
        TipTools.ShowMaskLoadingForce();
        new HTTPRequest(new Uri(version.downloadUri), HTTPMethods.Get, (request, response) =>
        {
            TipTools.DisMaskLoadingForce();
            if (response == null || response.StatusCode != 200)
            {
                // Retry calls ProcVersion with the same response. Since no version was recorded,
                // the check fails again and the download repeats.
                TipTools.ShowDailog("下载配置失败，是否重试？", true, () => ProcVersion(rp), null);
                return;
            }
            // The body is a JSON object mapping each table name to its content; each entry is
            // written as a file named after the table.
            Dictionary<string, object> tables = (Dictionary<string, object>)Json.Deserialize(response.DataAsText);
            foreach (KeyValuePair<string, object> table in tables)
            {
                FileDB.WriteByte(table.Key, Encoding.UTF8.GetBytes(table.Value.ToString()));
            }
            // Recorded only after every table is written, so a write that throws midway leaves the
            // old version and forces a new download next time.
            PlayerPrefs.SetInt("ConfigVersion", version.versionCode);
            InitDB();
        }).Send();
    }

    void InitDB()
    {
        GameDB.InitDBNew();
        dbReady = true;
    }

    void ProcLogin(ResponsePackage rp)
    {
        // Any event other than onLoginSuccess is reported as a wrong account or password.
        if (rp.eventname != "onLoginSuccess")
        {
            TipTools.ShowTip("账号或密码错误！");
            return;
        }
        LoginR data = rp.GetResData<LoginR>();
        Singleton<PlayerData>.Instance.uid = data.uid;
        // Credentials are remembered only after a successful login; Start reads them back into the
        // inputs.
        FileDB.Save("RememberAccount", Account.value);
        FileDB.Save("RememberPassword", Password.value);
        Singleton<BatNet>.Instance.ReqAvata(ProcAvatars);
    }

    void ProcAvatars(ResponsePackage rp)
    {
        List<PlayerPackage_R2> list = rp.GetResData<LoadSaveDataPackage>().list;
        if (list == null || list.Count == 0)
        {
            LoginPanel.SetActive(false);
            CreatePanel.SetActive(true);
            return;
        }
        // Only the first avatar in the list is used.
        EnterGame(list[0]);
    }

    void SetRole(int id)
    {
        roleId = id;
        RoleLabel.text = id == GameConfig.MAN_PLAYER ? "男" : "女";
    }

    void CheckName(bool ok)
    {
        if (!ok)
        {
            TipTools.ShowTip("名字不可用，请换一个！");
            return;
        }
        Singleton<BatNet>.Instance.CreateAvata(ProcCreate, NickName.value, roleId);
    }

    void ProcCreate(ResponsePackage rp)
    {
        if (rp.eventname != "onCreateAvatarSuccsess")
        {
            TipTools.ShowTip("创建角色失败！");
            return;
        }
        // Built locally from roleId, with only the id taken from the response. SavePlayer is sent
        // without a callback, and the game is entered without waiting for it.
        PlayerPackage_R2 pd = new PlayerPackage_R2(roleId, false);
        pd.pid = rp.GetResData<CreateAvaR>().player._id;
        pd.nickName = NickName.value;
        Singleton<PlayerData>.Instance.pids = pd.pid;
        Singleton<BatNet>.Instance.SavePlayer(null, pd);
        EnterGame(pd);
    }

    // 读入玩家数据，同步服务器时间后进入新手教程或世界地图
    void EnterGame(PlayerPackage_R2 pd)
    {
        Singleton<PlayerData>.Instance.pids = pd.pid;
        Singleton<PlayerData>.Instance.Init(pd);
        Singleton<BatNet>.Instance.BindEquipment();
        // The scene is chosen only once the time sync calls back; isTutoria sends the player to
        // the tutorial scene instead of the world map.
        Singleton<BatNet>.Instance.SynServerTime(() =>
        {
            Singleton<BatNet>.Instance.OnWorldMap();
            UILoading.LoadingTo(Singleton<PlayerData>.Instance.isTutoria ? "GameSceneTutorial" : "WorldMap");
        });
    }

    public override void procTouchUp(GameObject n)
    {
        // Taps that come before the tables are loaded or the server list arrives are dropped, not
        // queued.
        if (!dbReady || servers == null)
        {
            return;
        }
        switch (n.name)
        {
            case "LoginBtn":
                Singleton<BatNet>.Instance.Login(ProcLogin, Account.value, Password.value);
                break;
            case "RegistBtn":
                PrefabManager.instance.CreateObject("Regist", transform);
                break;
            case "ServerBtn":
                SelectServer(serverIndex + 1);
                break;
            case "ManBtn":
                SetRole(GameConfig.MAN_PLAYER);
                break;
            case "WomanBtn":
                SetRole(GameConfig.WOMAN_PLAYER);
                break;
            case "CreateBtn":
                // The name is checked first; CheckName sends CreateAvata only when the check
                // succeeds.
                Singleton<BatNet>.Instance.CheckNickName(CheckName, NickName.value);
                break;
        }
    }
}
