/*
 * Describes one server entry: its _id, name, release time, status, chat room id and index, plus
 * several PartyTime windows that each carry a start, an end and a use count.
 */
using System;
using System.Web;
[Serializable]
public class ServerListData
{
    public string _id;
    public string svrName;
    public long releaseTime;
    public long status;
    public PartyTime upgrade;
    public PartyTime legend;
    public PartyTime recharge;
    //战斗经验翻倍
    public PartyTime expDouble;
    //战斗掉落翻倍
    public PartyTime dropDouble;
    //副本翻倍（精简合一）
    public PartyTime ectypeAll;
    //累计送钻
    public PartyTime aggregateConsumption;
    //聊天室id
    public string chatRoomId;
    public int index;
}
