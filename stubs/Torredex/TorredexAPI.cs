// Stand-in for the Torredex chat SDK's entry point: an in-process chat network (log in, enter rooms, join groups, send messages); every event reaches the listeners through DispatchEvents.onDispatchEvents on the main thread in a later frame.
using System;
using System.Collections.Generic;

namespace torredex
{
    public class TorredexAPI
    {
        private static TorredexAPI instance;

        public TorredexDelegateImp delegateImpl = new TorredexDelegateImp();

        private readonly List<TorredexListener> listeners = new List<TorredexListener>();
        private readonly Dictionary<string, TorredexRoom> rooms = new Dictionary<string, TorredexRoom>();
        private readonly Dictionary<string, TorredexGroup> groups = new Dictionary<string, TorredexGroup>();
        private long nextMsgId = 1;

        public static TorredexAPI GetInstance()
        {
            if (instance == null)
            {
                instance = new TorredexAPI();
            }
            return instance;
        }

        public TorredexUser CurrentUser { get; private set; }

        public void AddListener(TorredexListener listener)
        {
            if (listener != null && !listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public void RemoveListener(TorredexListener listener)
        {
            listeners.Remove(listener);
        }

        internal List<TorredexListener> GetListeners()
        {
            return new List<TorredexListener>(listeners);
        }

        public void Login(string userId, string nickName)
        {
            if (CurrentUser != null)
            {
                LeaveAll();
            }
            CurrentUser = new TorredexUser(userId, nickName);
            Post(TorredexEventCode.Login, TorredexStatusCode.Success, CurrentUser);
        }

        public void Logout()
        {
            if (CurrentUser == null)
            {
                Post(TorredexEventCode.Logout, TorredexStatusCode.NotLogin);
                return;
            }
            LeaveAll();
            CurrentUser = null;
            Post(TorredexEventCode.Logout, TorredexStatusCode.Success);
        }

        public void EnterRoom(string roomId)
        {
            if (CurrentUser == null)
            {
                Post(TorredexEventCode.EnterRoom, TorredexStatusCode.NotLogin, (object)null);
                return;
            }
            TorredexRoom room;
            if (!rooms.TryGetValue(roomId, out room))
            {
                room = new TorredexRoom(roomId);
                rooms.Add(roomId, room);
            }
            if (!room.memberList.Contains(CurrentUser))
            {
                room.memberList.Add(CurrentUser);
            }
            Post(TorredexEventCode.EnterRoom, TorredexStatusCode.Success, room);
        }

        public void LeaveRoom(string roomId)
        {
            TorredexRoom room;
            if (CurrentUser == null)
            {
                Post(TorredexEventCode.LeaveRoom, TorredexStatusCode.NotLogin, (object)null);
            }
            else if (rooms.TryGetValue(roomId, out room) && room.memberList.Remove(CurrentUser))
            {
                Post(TorredexEventCode.LeaveRoom, TorredexStatusCode.Success, room);
            }
            else
            {
                Post(TorredexEventCode.LeaveRoom, TorredexStatusCode.NotInRoom, room);
            }
        }

        public void JoinGroup(string groupId)
        {
            if (CurrentUser == null)
            {
                Post(TorredexEventCode.JoinGroup, TorredexStatusCode.NotLogin, (object)null);
                return;
            }
            TorredexGroup group;
            if (!groups.TryGetValue(groupId, out group))
            {
                group = new TorredexGroup(groupId);
                group.owner = CurrentUser;
                groups.Add(groupId, group);
            }
            if (!group.memberList.Contains(CurrentUser))
            {
                group.memberList.Add(CurrentUser);
            }
            Post(TorredexEventCode.JoinGroup, TorredexStatusCode.Success, group);
        }

        public void LeaveGroup(string groupId)
        {
            TorredexGroup group;
            if (CurrentUser == null)
            {
                Post(TorredexEventCode.LeaveGroup, TorredexStatusCode.NotLogin, (object)null);
            }
            else if (groups.TryGetValue(groupId, out group) && group.memberList.Remove(CurrentUser))
            {
                Post(TorredexEventCode.LeaveGroup, TorredexStatusCode.Success, group);
            }
            else
            {
                Post(TorredexEventCode.LeaveGroup, TorredexStatusCode.NotInGroup, group);
            }
        }

        // Sends a text message: the sender hears onSendMessage, then every listener (the sender's included) hears onReceiveMessage.
        public void SendTextMessage(TorredexChatTarget target, string text)
        {
            TorredexMessage message = new TorredexMessage();
            message.msgId = nextMsgId++;
            message.sender = CurrentUser;
            message.target = target;
            message.content = text;
            message.time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

            TorredexStatusCode code = CanSend(target);
            if (code != TorredexStatusCode.Success)
            {
                message.status = TorredexMessageStatus.TorredexMessageStatusSendingFailed;
                Post(TorredexEventCode.SendMessage, code, message);
                return;
            }
            message.status = TorredexMessageStatus.TorredexMessageStatusSent;
            Post(TorredexEventCode.SendMessage, TorredexStatusCode.Success, message);

            TorredexMessage received = message.Copy();
            received.status = TorredexMessageStatus.TorredexMessageStatusUnread;
            Post(TorredexEventCode.ReceiveMessage, TorredexStatusCode.Success, received);
        }

        // Plays a voice message; there is no sound here, so playing starts and stops at once.
        public void PlayMessage(TorredexMessage message)
        {
            if (message == null || message.media == null)
            {
                Post(TorredexEventCode.PlayStart, TorredexStatusCode.NoMedia, message);
                return;
            }
            Post(TorredexEventCode.PlayStart, TorredexStatusCode.Success, message);
            Post(TorredexEventCode.PlayStop, TorredexStatusCode.Success);
        }

        private TorredexStatusCode CanSend(TorredexChatTarget target)
        {
            if (CurrentUser == null)
            {
                return TorredexStatusCode.NotLogin;
            }
            if (target == null)
            {
                return TorredexStatusCode.Failed;
            }
            TorredexRoom room;
            TorredexGroup group;
            switch (target.targetType)
            {
                case TorredexChatTargetType.Room:
                    if (!rooms.TryGetValue(target.targetId, out room) || !room.memberList.Contains(CurrentUser))
                    {
                        return TorredexStatusCode.NotInRoom;
                    }
                    break;
                case TorredexChatTargetType.Group:
                    if (!groups.TryGetValue(target.targetId, out group) || !group.memberList.Contains(CurrentUser))
                    {
                        return TorredexStatusCode.NotInGroup;
                    }
                    break;
            }
            return TorredexStatusCode.Success;
        }

        private void LeaveAll()
        {
            foreach (TorredexRoom room in rooms.Values)
            {
                room.memberList.Remove(CurrentUser);
            }
            foreach (TorredexGroup group in groups.Values)
            {
                group.memberList.Remove(CurrentUser);
            }
        }

        private static void Post(TorredexEventCode eventCode, TorredexStatusCode code, params object[] data)
        {
            object[] args = new object[data.Length + 1];
            args[0] = (int)code;
            Array.Copy(data, 0, args, 1, data.Length);
            WorkerUserState state = new WorkerUserState().SetArgs(args);
            UnityEngine.EngineLoop.Post(() => DispatchEvents.onDispatchEvents(eventCode, state));
        }
    }
}
