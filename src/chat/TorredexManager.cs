// 聊天管理：用 Torredex 聊天 SDK 以玩家的 uid 和昵称登录，进入玩家所在服务器的聊天室（服务器列表的 chatRoomId），发送聊天，把收到的聊天交给 UIChatPanel，并保存本次登录的聊天记录。
using System;
using System.Collections.Generic;
using torredex;

public class TorredexManager : Singleton<TorredexManager>
{
    /**服务器没有给聊天室 id 时用的世界聊天室*/
    public const string WorldRoomId = "world";

    public TorredexAPI api;

    private ListenerChat listener;
    /**收到的新聊天（"昵称||内容"），UIChatPanel 每 0.5 秒取走*/
    private List<string> messageList = new List<string>();
    /**已显示过的聊天记录 {昵称, 内容}，聊天面板重新打开时先显示它们*/
    private List<string[]> oldMessageList = new List<string[]>();
    /**已发出、等待 SDK 回复的发送回调，按发送顺序*/
    private Queue<Action<bool>> sendBacks = new Queue<Action<bool>>();
    /**已进入的聊天室*/
    private string roomId;

    public TorredexManager()
    {
        api = TorredexAPI.GetInstance();
        listener = new ListenerChat();
        // The listener is added once, when the singleton is created.
        api.AddListener(listener);
    }

    /**玩家所在服务器的聊天室*/
    private string GetRoomId()
    {
        ServerListData server = Singleton<PlayerData>.Instance.serverData;
        if (server == null || string.IsNullOrEmpty(server.chatRoomId))
        {
            return WorldRoomId;
        }
        return server.chatRoomId;
    }

    /**以当前玩家登录并进入所在服务器的聊天室（还没登录、换了账号或换了服务器时）*/
    private void JoinWorldRoom()
    {
        string uid = Singleton<PlayerData>.Instance.uid;
        // With no uid yet, neither login nor a room change happens.
        if (string.IsNullOrEmpty(uid))
        {
            return;
        }
        // A first login or a different uid logs in again and clears roomId, which forces the room
        // below to be entered afresh.
        if (api.CurrentUser == null || api.CurrentUser.userId != uid)
        {
            api.Login(uid, Singleton<PlayerData>.Instance.GetNickName());
            roomId = null;
        }
        string room = GetRoomId();
        // Leaves the old room before entering the new one, so this manager keeps at most one room;
        // e.g. moving from a server with room "a" to one without leaves "a" and enters "world".
        if (roomId != room)
        {
            if (roomId != null)
            {
                api.LeaveRoom(roomId);
            }
            roomId = room;
            api.EnterRoom(roomId);
        }
    }

    /**发送一条聊天到所在服务器的聊天室，callback 在下一帧告知是否发送成功*/
    public void TorredexSendMessage(string text, Action<bool> callback)
    {
        JoinWorldRoom();
        // SendMessageBack pairs each result with the oldest queued callback, so replies are
        // matched to sends purely by order.
        sendBacks.Enqueue(callback);
        api.SendTextMessage(new TorredexChatTarget(TorredexChatTargetType.Room, roomId), text);
    }

    /**SDK 回复发送结果*/
    public void SendMessageBack(TorredexStatusCode code)
    {
        // A result with nothing queued is dropped; a null callback is still dequeued, which keeps
        // later results paired with the right sends.
        if (sendBacks.Count == 0)
        {
            return;
        }
        Action<bool> callback = sendBacks.Dequeue();
        if (callback != null)
        {
            callback(code == TorredexStatusCode.Success);
        }
    }

    /**收到聊天；自己发的那条聊天面板发送成功时已经显示，不再加入*/
    public void ReceiveMessage(TorredexMessage message)
    {
        if (message.sender != null && api.CurrentUser != null && message.sender.userId == api.CurrentUser.userId)
        {
            return;
        }
        messageList.Add(message.content);
    }

    /**新收到的聊天，取走后由调用者从列表里删除*/
    public List<string> GetMessageList()
    {
        // Polling also rejoins, so a changed account or server is picked up the next time the
        // panel reads messages; the live list is returned, not a copy, so the caller's removals
        // apply here.
        JoinWorldRoom();
        return messageList;
    }

    public List<string[]> GetOldMessageList()
    {
        return oldMessageList;
    }

    /**离开聊天室并登出*/
    public void QuitRoom()
    {
        if (roomId != null)
        {
            api.LeaveRoom(roomId);
            roomId = null;
        }
        // Logout runs even when no room was joined.
        api.Logout();
    }
}
