// Stand-in for the Torredex chat SDK: hands each event that DispatchEvents decodes to the listeners registered with TorredexAPI.
using System;
using System.Collections.Generic;

namespace torredex
{
    public class TorredexDelegateImp
    {
        private static void ToAll(Action<TorredexListener> call)
        {
            foreach (TorredexListener listener in TorredexAPI.GetInstance().GetListeners())
            {
                call(listener);
            }
        }

        private static void ToChat(Action<ChatListener> call)
        {
            foreach (TorredexListener listener in TorredexAPI.GetInstance().GetListeners())
            {
                ChatListener chat = listener as ChatListener;
                if (chat != null)
                {
                    call(chat);
                }
            }
        }

        public virtual void onLogin(TorredexStatusCode code, TorredexUser user)
        {
            ToAll(l => l.onLogin(code, user));
        }

        public virtual void onLogout(TorredexStatusCode code)
        {
            ToAll(l => l.onLogout(code));
        }

        public virtual void onGetProfile(TorredexStatusCode code, TorredexUser user)
        {
            ToAll(l => l.onGetProfile(code, user));
        }

        public virtual void onGetUserDetail(TorredexStatusCode code, TorredexUser user)
        {
            ToAll(l => l.onGetUserDetail(code, user));
        }

        public virtual void onModifyUserInfo(TorredexStatusCode code, TorredexUser user)
        {
            ToAll(l => l.onModifyUserInfo(code, user));
        }

        public virtual void onGetFriendList(TorredexStatusCode code, List<TorredexUser> list)
        {
            ToAll(l => l.onGetFriendList(code, list));
        }

        public virtual void onGetBlockedList(TorredexStatusCode code, List<TorredexUser> list)
        {
            ToAll(l => l.onGetBlockedList(code, list));
        }

        public virtual void onSearchUserList(TorredexStatusCode code, int page, List<TorredexUser> list, List<TorredexUser> onlineList)
        {
            ToAll(l => l.onSearchUserList(code, page, list, onlineList));
        }

        public virtual void onAddFriend(TorredexStatusCode code, TorredexUser user)
        {
            ToAll(l => l.onAddFriend(code, user));
        }

        public virtual void onAddBlocked(TorredexStatusCode code, TorredexUser user)
        {
            ToAll(l => l.onAddBlocked(code, user));
        }

        public virtual void onRemoveFriend(TorredexStatusCode code, TorredexUser user)
        {
            ToAll(l => l.onRemoveFriend(code, user));
        }

        public virtual void onRemoveBlocked(TorredexStatusCode code, TorredexUser user)
        {
            ToAll(l => l.onRemoveBlocked(code, user));
        }

        public virtual void onGetRoomList(TorredexStatusCode code, int page, List<TorredexRoom> list, List<TorredexRoom> hotList)
        {
            ToAll(l => l.onGetRoomList(code, page, list, hotList));
        }

        public virtual void onEnterRoom(TorredexStatusCode code, TorredexRoom room)
        {
            ToAll(l => l.onEnterRoom(code, room));
        }

        public virtual void onLeaveRoom(TorredexStatusCode code, TorredexRoom room)
        {
            ToAll(l => l.onLeaveRoom(code, room));
        }

        public virtual void onGetRoomMemberList(TorredexStatusCode code, TorredexRoom room, int page, List<TorredexUser> list, List<TorredexUser> onlineList)
        {
            ToAll(l => l.onGetRoomMemberList(code, room, page, list, onlineList));
        }

        public virtual void onSearchGroupList(TorredexStatusCode code, int page, List<TorredexGroup> list, List<TorredexGroup> hotList)
        {
            ToAll(l => l.onSearchGroupList(code, page, list, hotList));
        }

        public virtual void onCreateGroup(TorredexStatusCode code, TorredexGroup group)
        {
            ToAll(l => l.onCreateGroup(code, group));
        }

        public virtual void onJoinGroup(TorredexStatusCode code, TorredexGroup group)
        {
            ToAll(l => l.onJoinGroup(code, group));
        }

        public virtual void onLeaveGroup(TorredexStatusCode code, TorredexGroup group)
        {
            ToAll(l => l.onLeaveGroup(code, group));
        }

        public virtual void onDismissGroup(TorredexStatusCode code, TorredexGroup group)
        {
            ToAll(l => l.onDismissGroup(code, group));
        }

        public virtual void onKickoutGroupMember(TorredexStatusCode code, TorredexGroup group, TorredexUser user)
        {
            ToAll(l => l.onKickoutGroupMember(code, group, user));
        }

        public virtual void onChangeGroupOwner(TorredexStatusCode code, TorredexGroup group, TorredexUser user)
        {
            ToAll(l => l.onChangeGroupOwner(code, group, user));
        }

        public virtual void onUserJoinGroup(TorredexGroup group, TorredexUser user)
        {
            ToAll(l => l.onUserJoinGroup(group, user));
        }

        public virtual void onUserLeaveGroup(TorredexGroup group, TorredexUser user)
        {
            ToAll(l => l.onUserLeaveGroup(group, user));
        }

        public virtual void onUserDismissGroup(TorredexGroup group, TorredexUser user)
        {
            ToAll(l => l.onUserDismissGroup(group, user));
        }

        public virtual void onUserKickedFromGroup(TorredexGroup group, TorredexUser user, TorredexUser byUser)
        {
            ToAll(l => l.onUserKickedFromGroup(group, user, byUser));
        }

        public virtual void onGetGroupList(TorredexStatusCode code, List<TorredexGroup> list)
        {
            ToAll(l => l.onGetGroupList(code, list));
        }

        public virtual void onModifyGroupInfo(TorredexStatusCode code, TorredexGroup group)
        {
            ToAll(l => l.onModifyGroupInfo(code, group));
        }

        public virtual void onGetGroupDetail(TorredexStatusCode code, TorredexGroup group)
        {
            ToAll(l => l.onGetGroupDetail(code, group));
        }

        public virtual void onGetGroupMemberList(TorredexStatusCode code, TorredexGroup group, int page, List<TorredexUser> list, List<TorredexUser> onlineList)
        {
            ToAll(l => l.onGetGroupMemberList(code, group, page, list, onlineList));
        }

        public virtual void onReceiveNotify(TorredexStatusCode code, TorredexNotify notify)
        {
            ToAll(l => l.onReceiveNotify(code, notify));
        }

        public virtual void onDownloadMedia(TorredexStatusCode code, TorredexMedia media)
        {
            ToAll(l => l.onDownloadMedia(code, media));
        }

        public virtual void onPlayStart(TorredexStatusCode code, TorredexMessage message)
        {
            ToAll(l => l.onPlayStart(code, message));
        }

        public virtual void onPlayStartReal(TorredexStatusCode code, TorredexRoom room, TorredexUser user)
        {
            ToAll(l => l.onPlayStartReal(code, room, user));
        }

        public virtual void onPlaying(TorredexStatusCode code, int volume)
        {
            ToAll(l => l.onPlaying(code, volume));
        }

        public virtual void onPlayStop()
        {
            ToAll(l => l.onPlayStop());
        }

        public virtual void onSendNotify(TorredexStatusCode code, TorredexNotify notify)
        {
            ToAll(l => l.onSendNotify(code, notify));
        }

        public virtual void onReconnecting(TorredexStatusCode code, TorredexUser user)
        {
            ToAll(l => l.onReconnecting(code, user));
        }

        public virtual void onGetLocalRoomList(List<TorredexRoom> list)
        {
            ToAll(l => l.onGetLocalRoomList(list));
        }

        public virtual void onGetRoomDetail(TorredexStatusCode code, TorredexRoom room)
        {
            ToAll(l => l.onGetRoomDetail(code, room));
        }

        public virtual void onGetRoomStatus(TorredexRoom room, bool isOpen)
        {
            ToAll(l => l.onGetRoomStatus(room, isOpen));
        }

        public virtual void onGetRoomRealtimeStatus(TorredexRoom room, bool isSupported)
        {
            ToAll(l => l.onGetRoomRealtimeStatus(room, isSupported));
        }

        public virtual void onGetUnreadNotifyCount(int count)
        {
            ToAll(l => l.onGetUnreadNotifyCount(count));
        }

        public virtual void onGetNotifyList(List<TorredexNotify> list)
        {
            ToAll(l => l.onGetNotifyList(list));
        }

        public virtual void onSendMessage(TorredexStatusCode code, TorredexMessage message)
        {
            ToChat(l => l.onSendMessage(code, message));
        }

        public virtual void onReceiveMessage(TorredexMessage message)
        {
            ToChat(l => l.onReceiveMessage(message));
        }

        public virtual void onDownloadMediaInMessage(TorredexStatusCode code, TorredexMessage message)
        {
            ToChat(l => l.onDownloadMediaInMessage(code, message));
        }

        public virtual void onReport(TorredexStatusCode code, TorredexMessage message)
        {
            ToChat(l => l.onReport(code, message));
        }

        public virtual void onStartTalk(TorredexStatusCode code, TorredexChatTarget target, bool isRealTime)
        {
            ToChat(l => l.onStartTalk(code, target, isRealTime));
        }

        public virtual void onStopTalk(TorredexStatusCode code, bool realtime, TorredexMessage message)
        {
            ToChat(l => l.onStopTalk(code, realtime, message));
        }

        public virtual void onDecodeMessage(TorredexStatusCode code, TorredexMessage message)
        {
            ToChat(l => l.onDecodeMessage(code, message));
        }

        public virtual void onGetMessageList(TorredexStatusCode code, List<TorredexMessage> list)
        {
            ToChat(l => l.onGetMessageList(code, list));
        }

        public virtual void onSetGroupMsgConfig(TorredexStatusCode code, TorredexGroup group, TorredexGroupMsgConfig msgConfig)
        {
            ToChat(l => l.onSetGroupMsgConfig(code, group, msgConfig));
        }

        public virtual void onGetGroupMsgConfig(TorredexStatusCode code, TorredexGroup group, TorredexGroupMsgConfig msgConfig)
        {
            ToChat(l => l.onGetGroupMsgConfig(code, group, msgConfig));
        }

        public virtual void onGetOfflineMessageList(TorredexStatusCode code, List<TorredexMessage> msgList)
        {
            ToChat(l => l.onGetOfflineMessageList(code, msgList));
        }

        public virtual void onGetHistoryMessageList(TorredexStatusCode code, List<TorredexMessage> msgList)
        {
            ToChat(l => l.onGetHistoryMessageList(code, msgList));
        }

        public virtual void onStartAPNS(TorredexStatusCode code)
        {
            ToChat(l => l.onStartAPNS(code));
        }

        public virtual void onStopAPNS(TorredexStatusCode code)
        {
            ToChat(l => l.onStopAPNS(code));
        }

        public virtual void onUpdateUnreadMessageCount(TorredexStatusCode code)
        {
            ToChat(l => l.onUpdateUnreadMessageCount(code));
        }

        public virtual void onGetLastMessage(TorredexChatTarget target, TorredexMessage message)
        {
            ToChat(l => l.onGetLastMessage(target, message));
        }

        public virtual void onGetSessionList(List<TorredexChatTarget> list)
        {
            ToChat(l => l.onGetSessionList(list));
        }

        public virtual void onGetUnreadMessageCount(TorredexChatTarget target, int count)
        {
            ToChat(l => l.onGetUnreadMessageCount(target, count));
        }

        public virtual void onGetTotalUnreadMessageCount(int count)
        {
            ToChat(l => l.onGetTotalUnreadMessageCount(count));
        }

        public virtual void onGetTotalUnreadMessageCountOfTypes(List<TorredexChatTargetType> types, int count)
        {
            ToChat(l => l.onGetTotalUnreadMessageCountOfTypes(types, count));
        }
    }
}
