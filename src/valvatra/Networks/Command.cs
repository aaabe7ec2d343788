public class Command
{
    //============客户端发出的请求=============
    /// <summary>
    /// 登录
    /// </summary>
    public const string LOGIN = "login";
    /// <summary>
    /// 注册
    /// </summary>
    public const string REGISTER = "register";
    /// <summary>
    /// 时间戳
    /// </summary>
    public const string TIMESTAMP = "timestamp";
    /// <summary>
    /// 广播
    /// </summary>
    public const string BROADCAST = "broadcast";
    /// <summary>
    /// 发送广播
    /// </summary>
    public const string SENDBROADCAST = "sendBroadcast";
    /// <summary>
    /// 创建角色
    /// </summary>
    public const string CREATEAVATAR = "createAvatar";
    /// <summary>
    /// 请求角色
    /// </summary>
    public const string REQUESTAVATAR = "reqAvatarList";
    /// <summary>
    /// 保存角色
    /// </summary>
    public const string SAVEPLAYER = "savePlayer";
    /// <summary>
    /// 消息队列
    /// </summary>
    public const string DEFAULTEVENT = "defaultEvent";
    /// <summary>
    /// 试用佣兵
    /// </summary>
    public const string TRY_MERCENARY = "MercenaryConfig";
    /// <summary>
    /// 掉落倍率
    /// </summary>
    public const string DROPOUT = "DropoutConfig";
    /// <summary>
    /// 经验倍率
    /// </summary>
    public const string EXP = "EpxConfg";
    /// <summary>
    /// 副本控制key
    /// </summary>
    public const string ECTYPE = "EctypeConfig";
    /// <summary>
    /// 随机玩家
    /// </summary>
    public const string RANDOMPLAYER = "randomPlayer";
    /// <summary>
    /// 请求世界boss数据
    /// </summary>
    public const string REQBOSSINFO = "reqBossInfo";
    /// <summary>
    /// 攻击世界boss
    /// </summary>
    public const string ATTACKBOSS = "attackBoss";
    /// <summary>
    /// 世界boss排行数据
    /// </summary>
    public const string BOSSSCORE = "bossScore";
    /// <summary>
    /// 世界boss排行数据
    /// </summary>
    public const string BOSSREWARDLIST = "bossRewardList";
    /// <summary>
    /// 查询角色是否存在
    /// </summary>
    public const string EXISTPLAYER = "existPlayer";
    /// <summary>
    /// 世界地图上获取的世界
    /// </summary>
    public const string WORLDMAP = "onWorldMap";
    /// <summary>
    /// 当前的使用的版本号
    /// </summary>
    public const string VERSION = "currVersion";
    /// <summary>
    /// 渠道日志
    /// </summary>
    public const string REFLOG = "reflogs";
    /// <summary>
    /// 登入时间
    /// </summary>
    public const string UPGRADE = "upgrade";
    /// <summary>
    /// 同上
    /// </summary>
    public const string LEGEND = "legend";
    /// <summary>
    /// 同上
    /// </summary>
    public const string RECHARGE = "recharge";
    /// <summary>
    /// 请求玩家排行
    /// </summary>
    public const string PLAYERRANDK = "playerRank";
    /// <summary>
    /// 探险家登陆
    /// </summary>
    public const string LUMISIGN = "lumiSign";
    /// <summary>
    /// 签到信息
    /// </summary>
    public const string SIGNREWARD = "MainichiConfig";
    /// <summary>
    /// 玩家第一次充值信息
    /// </summary>
    public const string FRLIST = "surefr";
    /// <summary>
    /// 发送玩家属性
    /// </summary>
    public const string SENDPROPERTY = "combatPval";
    /// <summary>
    /// 请求综合战力排行
    /// </summary>
    public const string GETRANK = "combatPvalRank";
    /// <summary>
    /// 请求世界boss活动排行
    /// </summary>
    public const string BOSSRANK = "bossRank";
    /// <summary>
    /// 客户端通知服务器绑定装备
    /// </summary>
    public const string BINDEQUIPMENT = "bindEquipment";
    /// <summary>
    /// 重置装备
    /// </summary>
    public const string REPEATEQUIPMENT = "repeatEquipment";
    /// <summary>
    /// 请求竞技场
    /// </summary>
    public const string ARENARANK = "arenaRank";
    /// <summary>
    /// 关卡玩家信息
    /// </summary>
    public const string ARENAPLAYER = "arenaListPlayer";
    /// <summary>
    /// 加载玩家信息
    /// </summary>
    public const string LOADPLAYER = "usePidLoadPlayer";
    /// <summary>
    /// 提交竞技场信息
    /// </summary>
    public const string ARENASCORE = "arenaScore";
    /// <summary>
    /// 请求竞技场日志
    /// </summary>
    public const string ARENALOGS = "araneLogs";
    /// <summary>
    /// 请求玩家竞技场排名
    /// </summary>
    public const string ARENAPLAYERRANK = "arenaPlayerRank";
    /// <summary>
    /// 获取签到配表
    /// </summary>
    public const string SIGNCONFIG = "signConfig";
    /// <summary>
    /// 获得道具
    /// </summary>
    public const string PROPSOUT = "propsOut";
    /// <summary>
    /// 使用道具
    /// </summary>
    public const string PROPSUSE = "propsUse";
    /// <summary>
    /// 使用key
    /// </summary>
    public const string USEKEY = "useKey";
    /// <summary>
    /// 累计消费
    /// </summary>
    public const string AGGREGATECONSUMPTION = "aggregateConsumption";
    /// <summary>
    /// 公告
    /// </summary>
    public const string NOTICE = "notice";

    /// <summary>
    /// 服务器列表
    /// </summary>
    public const string SVRLIST = "svrList";
    /// <summary>
    /// 服务器状态
    /// </summary>
    public const string SVRSTATUS = "svrStatus";
    /// <summary>
    /// 闯关排行
    /// </summary>
    public const string PASSRANK = "passRank";
    /// <summary>
    /// 闯关上传
    /// </summary>
    public const string UPPASS = "upPass";
    /// <summary>
    /// IOS 验证
    /// </summary>
    public const string IAPVERIFY = "iapVerify";
    /// <summary>
    /// 查询隐藏上线时间
    /// </summary>
    public const string UPLV = "uplv";
    /// <summary>
    /// 注册统计
    /// </summary>
    public const string ASDKLOGIN = "asdkLogin";



    //=============服务器返回的消息==================
    /// <summary>
    /// 登录失败
    /// </summary>
    public const string LOGINFAIL = "onLoginFail";
    /// <summary>
    /// 登录成功
    /// </summary>
    public const string LOGINSUCCESS = "onLoginSuccess";
    /// <summary>
    /// 注册成功
    /// </summary>
    public const string REGISTSUCCESS = "onRegisterSuccess";
    /// <summary>
    /// 注册失败
    /// </summary>
    public const string REGISTFAIL = "onRegisterFail";
    /// <summary>
    /// 角色创建成功
    /// </summary>
    public const string CREATEAVASUCCESS = "onCreateAvatarSuccsess";
    /// <summary>
    /// 角色创建失败
    /// </summary>
    public const string CREATEAVAFAIL = "onCreateAvatarFail";
    /// <summary>
    /// 角色请求成功
    /// </summary>
    public const string REQAVASUCCESS = "onReqAvatarListSuccess";
    /// <summary>
    /// 角色请求失败
    /// </summary>
    public const string REQAVAFAIL = "onReqAvatarListFail";
    /// <summary>
    /// 绑定成功
    /// </summary>
    public const string BINDSUCCESS = "bindSuccess";
    /// <summary>
    /// 绑定失败
    /// </summary>
    public const string BINDFAIL = "bindFail";
    /// <summary>
    /// 不重复
    /// </summary>
    public const string ONUNIQUE = "onUnique";
    /// <summary>
    /// 重复
    /// </summary>
    public const string ONREPEAT = "onRepeat";

    /// <summary>
    /// 竞技场检测
    /// </summary>
    public const string ONARENASCORE = "onArenaScore";

    /// <summary>
    /// 检测签到
    /// </summary>
    public const string ONSIGNCONFIG = "onSignConfig";
    /// <summary>
    /// 检测key
    /// </summary>
    public const string ONUSEKEY = "onUseKey";
    /// <summary>
    /// 检测消费累计
    /// </summary>
    public const string ONAGGREGATECONSUMPTION = "onAggregateConsumption";
    /// <summary>
    /// 检测公告
    /// </summary>
    public const string ONNOTICE = "onNotice";
    /// <summary>
    /// 检测隐藏上限时间
    /// </summary>
    public const string ONUPLV = "onUpLv";

    public const string ONASDKLOGIN = "onAsdkLogin";

}
