// Stand-in for the Torredex chat SDK: the listener interfaces that the app registers with TorredexAPI.AddListener.
using System.Collections.Generic;

namespace torredex
{
    // Every listener; the callbacks that are not about chat messages do nothing unless the listener implements them.
    public interface TorredexListener
    {
        void onLogin(TorredexStatusCode code, TorredexUser user) { }
        void onLogout(TorredexStatusCode code) { }
        void onGetProfile(TorredexStatusCode code, TorredexUser user) { }
        void onGetUserDetail(TorredexStatusCode code, TorredexUser user) { }
        void onModifyUserInfo(TorredexStatusCode code, TorredexUser user) { }
        void onGetFriendList(TorredexStatusCode code, List<TorredexUser> list) { }
        void onGetBlockedList(TorredexStatusCode code, List<TorredexUser> list) { }
        void onSearchUserList(TorredexStatusCode code, int page, List<TorredexUser> list, List<TorredexUser> onlineList) { }
        void onAddFriend(TorredexStatusCode code, TorredexUser user) { }
        void onAddBlocked(TorredexStatusCode code, TorredexUser user) { }
        void onRemoveFriend(TorredexStatusCode code, TorredexUser user) { }
        void onRemoveBlocked(TorredexStatusCode code, TorredexUser user) { }
        void onGetRoomList(TorredexStatusCode code, int page, List<TorredexRoom> list, List<TorredexRoom> hotList) { }
        void onEnterRoom(TorredexStatusCode code, TorredexRoom room) { }
        void onLeaveRoom(TorredexStatusCode code, TorredexRoom room) { }
        void onGetRoomMemberList(TorredexStatusCode code, TorredexRoom room, int page, List<TorredexUser> list, List<TorredexUser> onlineList) { }
        void onSearchGroupList(TorredexStatusCode code, int page, List<TorredexGroup> list, List<TorredexGroup> hotList) { }
        void onCreateGroup(TorredexStatusCode code, TorredexGroup group) { }
        void onJoinGroup(TorredexStatusCode code, TorredexGroup group) { }
        void onLeaveGroup(TorredexStatusCode code, TorredexGroup group) { }
        void onDismissGroup(TorredexStatusCode code, TorredexGroup group) { }
        void onKickoutGroupMember(TorredexStatusCode code, TorredexGroup group, TorredexUser user) { }
        void onChangeGroupOwner(TorredexStatusCode code, TorredexGroup group, TorredexUser user) { }
        void onUserJoinGroup(TorredexGroup group, TorredexUser user) { }
        void onUserLeaveGroup(TorredexGroup group, TorredexUser user) { }
        void onUserDismissGroup(TorredexGroup group, TorredexUser user) { }
        void onUserKickedFromGroup(TorredexGroup group, TorredexUser user, TorredexUser byUser) { }
        void onGetGroupList(TorredexStatusCode code, List<TorredexGroup> list) { }
        void onModifyGroupInfo(TorredexStatusCode code, TorredexGroup group) { }
        void onGetGroupDetail(TorredexStatusCode code, TorredexGroup group) { }
        void onGetGroupMemberList(TorredexStatusCode code, TorredexGroup group, int page, List<TorredexUser> list, List<TorredexUser> onlineList) { }
        void onReceiveNotify(TorredexStatusCode code, TorredexNotify notify) { }
        void onDownloadMedia(TorredexStatusCode code, TorredexMedia media) { }
        void onPlayStart(TorredexStatusCode code, TorredexMessage message) { }
        void onPlayStartReal(TorredexStatusCode code, TorredexRoom room, TorredexUser user) { }
        void onPlaying(TorredexStatusCode code, int volume) { }
        void onPlayStop() { }
        void onSendNotify(TorredexStatusCode code, TorredexNotify notify) { }
        void onReconnecting(TorredexStatusCode code, TorredexUser user) { }
        void onGetLocalRoomList(List<TorredexRoom> list) { }
        void onGetRoomDetail(TorredexStatusCode code, TorredexRoom room) { }
        void onGetRoomStatus(TorredexRoom room, bool isOpen) { }
        void onGetRoomRealtimeStatus(TorredexRoom room, bool isSupported) { }
        void onGetUnreadNotifyCount(int count) { }
        void onGetNotifyList(List<TorredexNotify> list) { }
    }

    // A listener of chat messages and message lists.
    public interface ChatListener : TorredexListener
    {
        void onSendMessage(TorredexStatusCode code, TorredexMessage message);
        void onReceiveMessage(TorredexMessage message);
        void onDownloadMediaInMessage(TorredexStatusCode code, TorredexMessage message);
        void onReport(TorredexStatusCode code, TorredexMessage message);
        void onStartTalk(TorredexStatusCode code, TorredexChatTarget target, bool isRealTime);
        void onStopTalk(TorredexStatusCode code, bool realtime, TorredexMessage message);
        void onDecodeMessage(TorredexStatusCode code, TorredexMessage message);
        void onGetMessageList(TorredexStatusCode code, List<TorredexMessage> list);
        void onSetGroupMsgConfig(TorredexStatusCode code, TorredexGroup group, TorredexGroupMsgConfig msgConfig);
        void onGetGroupMsgConfig(TorredexStatusCode code, TorredexGroup group, TorredexGroupMsgConfig msgConfig);
        void onGetOfflineMessageList(TorredexStatusCode code, List<TorredexMessage> msgList);
        void onGetHistoryMessageList(TorredexStatusCode code, List<TorredexMessage> msgList);
        void onStartAPNS(TorredexStatusCode code);
        void onStopAPNS(TorredexStatusCode code);
        void onUpdateUnreadMessageCount(TorredexStatusCode code);
        void onGetLastMessage(TorredexChatTarget target, TorredexMessage message);
        void onGetSessionList(List<TorredexChatTarget> list);
        void onGetUnreadMessageCount(TorredexChatTarget target, int count);
        void onGetTotalUnreadMessageCount(int count);
        void onGetTotalUnreadMessageCountOfTypes(List<TorredexChatTargetType> types, int count);
    }
}
