/*
 * Turns a finished chat operation into a call on the app's callback object. A caller packs its
 * results positionally into a WorkerUserState through SetArgs and passes it to
 * DispatchEvents.onDispatchEvents with an event code. Slot 0 must be a boxed int status on every
 * call, and it is read before the switch. The slots from 1 upward are cast to whatever types that
 * event's case expects. The receiver is the delegateImpl held by the TorredexAPI singleton, or a
 * freshly built TorredexDelegateImp when none is set. The dispatcher keeps no state between calls,
 * so the only contract is the slot layout each case reads.
 */
using System.Collections.Generic;

namespace torredex
{
    /// <summary>
    /// Holds no fields; all routing happens in the static onDispatchEvents, so creating an instance
    /// is never needed to dispatch.
    /// </summary>
    public class DispatchEvents
    {
        public DispatchEvents()
        {
        }

        /// <summary>
        /// Runs one callback, or two for history messages, chosen by eventCode. The callback gets
        /// the status from slot 0 plus that event's payload slots. An event code with no case does
        /// nothing. A payload slot of the wrong type throws InvalidCastException, and a missing
        /// slot throws IndexOutOfRangeException, before the callback is reached.
        /// </summary>
        public static void onDispatchEvents(TorredexEventCode eventCode, WorkerUserState userState)
        {
            // Both casts are needed: a boxed value can only be unboxed to its exact type, so
            // Args[0] must hold an int and not a byte, long or enum. The int is then converted to
            // the status enum. A null Args[0] throws NullReferenceException, and a null Args array
            // throws at the same place.
            TorredexStatusCode statusCode = (TorredexStatusCode)(int)userState.Args[0];

            // Read fresh on every dispatch, so replacing delegateImpl takes effect for the next
            // event without re-registering anything.
            TorredexDelegateImp listener = TorredexAPI.GetInstance().delegateImpl;
            if (listener == null)
            {
                // The fallback instance is local to this call and is dropped when the method
                // returns. Events dispatched while no delegate is set still run the default
                // implementation's handlers rather than throwing.
                listener = new TorredexDelegateImp();
            }
            // Cases differ in slot layout, so a new event needs its own case with the casts
            // matching exactly how the producer ordered its SetArgs arguments.
            switch (eventCode)
            {
                case TorredexEventCode.Login:
                {
                    // Reference casts let a null slot through as null, so onLogin can receive a
                    // null user. Only a non-null object of another type throws.
                    listener.onLogin(statusCode, (TorredexUser)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.Logout:
                {
                    listener.onLogout(statusCode);
                    break;
                }
                case TorredexEventCode.GetProfile:
                {
                    listener.onGetProfile(statusCode, (TorredexUser)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.GetUserInfo:
                {
                    listener.onGetUserDetail(statusCode, (TorredexUser)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.ModifyUserInfo:
                {
                    listener.onModifyUserInfo(statusCode, (TorredexUser)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.GetFriendList:
                {
                    // A generic list cast needs the exact constructed type: a List of some
                    // subclass or an IEnumerable in slot 1 throws rather than converting.
                    listener.onGetFriendList(statusCode, (List<TorredexUser>)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.GetBlockedList:
                {
                    listener.onGetBlockedList(statusCode, (List<TorredexUser>)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.SearchUserList:
                {
                    if (listener != null)
                        listener.onSearchUserList(statusCode, (int)userState.Args[1], (List<TorredexUser>)userState.Args[2], (List<TorredexUser>)userState.Args[3]);
                    break;
                }
                case TorredexEventCode.AddFriend:
                {
                    if (listener != null)
                        listener.onAddFriend(statusCode, (TorredexUser)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.AddBlocked:
                {
                    if (listener != null)
                        listener.onAddBlocked(statusCode, (TorredexUser)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.RemoveFriend:
                {
                    if (listener != null)
                        listener.onRemoveFriend(statusCode, (TorredexUser)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.RemoveBlocked:
                {
                    if (listener != null)
                        listener.onRemoveBlocked(statusCode, (TorredexUser)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.GetRoomList:
                {
                    if (listener != null)
                        listener.onGetRoomList(statusCode, (int)userState.Args[1], (List<TorredexRoom>)userState.Args[2], (List<TorredexRoom>)userState.Args[3]);
                    break;
                }
                case TorredexEventCode.EnterRoom:
                {
                    if (listener != null)
                        listener.onEnterRoom(statusCode, (TorredexRoom)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.LeaveRoom:
                {
                    if (listener != null)
                        listener.onLeaveRoom(statusCode, (TorredexRoom)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.GetUserList:
                {
                    if (listener != null)
                        listener.onGetRoomMemberList(statusCode, (TorredexRoom)userState.Args[1], (int)userState.Args[2], (List<TorredexUser>)userState.Args[3], (List<TorredexUser>)userState.Args[4]);
                    break;
                }
                case TorredexEventCode.GetHistoryMessageList:
                {
                    // The same list object is handed to both callbacks in sequence. Anything
                    // onGetHistoryMessageList adds or removes is already visible when
                    // onGetMessageList runs.
                    if (listener != null)
                        listener.onGetHistoryMessageList(statusCode, (List<TorredexMessage>)userState.Args[1]);

                    if (listener != null)
                        listener.onGetMessageList(statusCode, (List<TorredexMessage>)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.SearchGroup:
                {
                    if (listener != null)
                        listener.onSearchGroupList(statusCode, (int)userState.Args[3], (List<TorredexGroup>)userState.Args[1], (List<TorredexGroup>)userState.Args[2]);
                    break;
                }
                case TorredexEventCode.CreateGroup:
                {
                    if (listener != null)
                        listener.onCreateGroup(statusCode, (TorredexGroup)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.JoinGroup:
                {
                    if (listener != null)
                        listener.onJoinGroup(statusCode, (TorredexGroup)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.LeaveGroup:
                {
                    if (listener != null)
                        listener.onLeaveGroup(statusCode, (TorredexGroup)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.DismissGroup:
                {
                    if (listener != null)
                        listener.onDismissGroup(statusCode, (TorredexGroup)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.KickoutUser:
                {
                    if (listener != null)
                        listener.onKickoutGroupMember(statusCode, (TorredexGroup)userState.Args[1], (TorredexUser)userState.Args[2]);
                    break;
                }
                case TorredexEventCode.ChangeGroupOwner:
                {
                    if (listener != null)
                        listener.onChangeGroupOwner(statusCode, (TorredexGroup)userState.Args[1], (TorredexUser)userState.Args[2]);
                    break;
                }
                case TorredexEventCode.UserJoinGroup:
                {
                    // These group membership pushes pass no status to the callback. Slot 0 is
                    // still unboxed at the top, so producers must still put an int there.
                    if (listener != null)
                        listener.onUserJoinGroup((TorredexGroup)userState.Args[1], (TorredexUser)userState.Args[2]);
                    break;
                }
                case TorredexEventCode.UserLeaveGroup:
                {
                    if (listener != null)
                        listener.onUserLeaveGroup((TorredexGroup)userState.Args[1], (TorredexUser)userState.Args[2]);
                    break;
                }
                case TorredexEventCode.UserDismissGroup:
                {
                    if (listener != null)
                        listener.onUserDismissGroup((TorredexGroup)userState.Args[1], (TorredexUser)userState.Args[2]);
                    break;
                }
                case TorredexEventCode.UserKickedFromGroup:
                {
                    if (listener != null)
                        listener.onUserKickedFromGroup((TorredexGroup)userState.Args[1], (TorredexUser)userState.Args[2], (TorredexUser)userState.Args[3]);
                    break;
                }
                case TorredexEventCode.GetGroupList:
                {
                    if (listener != null)
                        listener.onGetGroupList(statusCode, (List<TorredexGroup>)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.ModifyGroupInfo:
                {
                    if (listener != null)
                        listener.onModifyGroupInfo(statusCode, (TorredexGroup)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.GetGroupInfo:
                {
                    if (listener != null)
                        listener.onGetGroupDetail(statusCode, (TorredexGroup)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.GetGroupUserList:
                {
                    if (listener != null)
                        listener.onGetGroupMemberList(statusCode, (TorredexGroup)userState.Args[1], (int)userState.Args[2], (List<TorredexUser>)userState.Args[3], (List<TorredexUser>)userState.Args[4]);
                    break;
                }
                case TorredexEventCode.ReceiveNotify:
                {
                    if (listener != null)
                        listener.onReceiveNotify(statusCode, (TorredexNotify)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.GetOfflineMessageList:
                {
                    // GetOfflineMessages further down routes to this same callback. Both event
                    // codes reach onGetOfflineMessageList with a message list in slot 1.
                    if (listener != null)
                        listener.onGetOfflineMessageList(statusCode, (List<TorredexMessage>)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.SendMessage:
                {
                    if (listener != null)
                        listener.onSendMessage(statusCode, (TorredexMessage)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.ReceiveMessage:
                {
                    // An incoming message is delivered without its status even though one was
                    // parsed from slot 0.
                    if (listener != null)
                        listener.onReceiveMessage((TorredexMessage)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.DownloadMessage:
                {
                    if (listener != null)
                        listener.onDownloadMediaInMessage(statusCode, (TorredexMessage)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.StartTalk:
                {
                    if (listener != null)
                        listener.onStartTalk(statusCode, (TorredexChatTarget)userState.Args[1], (bool)userState.Args[2]);
                    break;
                }
                case TorredexEventCode.StopTalk:
                {
                    if (listener != null)
                    {
                        // Unlike other cases, StopTalk tolerates null payload slots. It reads both
                        // as plain objects first and only casts the ones that are present.
                        object par1 = userState.Args[1];
                        object par2 = userState.Args[2];

                        TorredexMessage message = null;
                        bool recording = false;

                        // The slot order differs from the callback order: slot 1 is the recording
                        // flag and slot 2 the message, while onStopTalk takes recording before
                        // message. For example, SetArgs(0, null, msg) yields recording false with
                        // msg.
                        if (par2 != null)
                            message = (TorredexMessage)par2;
                        // A null slot 1 leaves recording at its default of false instead of
                        // throwing on unboxing. A non-null non-bool still throws.
                        if (par1 != null)
                            recording = (bool)par1;

                        listener.onStopTalk(statusCode, recording, message);
                    }
                    break;
                }
                case TorredexEventCode.DownloadMedia:
                {
                    if (listener != null)
                        listener.onDownloadMedia(statusCode, (TorredexMedia)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.PlayStart:
                {
                    if (listener != null)
                        listener.onPlayStart(statusCode, (TorredexMessage)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.RealPlayStart:
                {
                    if (listener != null)
                        listener.onPlayStartReal(statusCode, (TorredexRoom)userState.Args[1], (TorredexUser)userState.Args[2]);
                    break;
                }
                case TorredexEventCode.Playing:
                {
                    // Slot 1 must be a boxed int; the callback receives it unchanged alongside the
                    // status.
                    if (listener != null)
                        listener.onPlaying(statusCode, (int)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.PlayStop:
                {
                    // Only the event itself is signalled; neither the status nor any payload slot
                    // is passed on.
                    if (listener != null)
                        listener.onPlayStop();
                    break;
                }
                case TorredexEventCode.Report:
                {
                    if (listener != null)
                        listener.onReport(statusCode, (TorredexMessage)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.DecodeFinished:
                {
                    if (listener != null)
                        listener.onDecodeMessage(statusCode, (TorredexMessage)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.SendNotify:
                {
                    if (listener != null)
                        listener.onSendNotify(statusCode, (TorredexNotify)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.Reconnecting:
                {
                    if (listener != null)
                        listener.onReconnecting(statusCode, (TorredexUser)userState.Args[1]);
                    break;
                }
                case TorredexEventCode.SetGroupMsgConfig:
                {
                    if (listener != null)
                        listener.onSetGroupMsgConfig(statusCode, (TorredexGroup)userState.Args[1], (TorredexGroupMsgConfig)(int)userState.Args[2]);
                    break;
                }
                case TorredexEventCode.GetGroupMsgConfig:
                {
                    if (listener != null)
                        listener.onGetGroupMsgConfig(statusCode, (TorredexGroup)userState.Args[1], (TorredexGroupMsgConfig)(int)userState.Args[2]);
                    break;
                }
                case TorredexEventCode.GetOfflineMessages:
                {
                    if (listener != null)
                        listener.onGetOfflineMessageList(statusCode, (List<TorredexMessage>)userState.Args[1]);
                    break;
                }

                case TorredexEventCode.StartAPNS:
                    {
                        // The start and stop cases forward only the status, so producers need
                        // supply nothing beyond slot 0.
                        if (listener != null)
                            listener.onStartAPNS(statusCode);
                        break;
                    }

                case TorredexEventCode.StopAPNS:
                    {
                        if (listener != null)
                            listener.onStopAPNS(statusCode);
                        break;
                    }

                case TorredexEventCode.UpdateUnreadMessageCount:
                    {
                        // Only the status is forwarded; no count is read from the payload even
                        // though the event concerns a count.
                        if (listener != null)
                            listener.onUpdateUnreadMessageCount(statusCode);
                        break;
                    }
                case TorredexEventCode.GetLocalRoomList:
                    {
                        // No status is passed to this callback; the list in slot 1 is the whole
                        // result.
                        if (listener != null)
                            listener.onGetLocalRoomList((List<TorredexRoom>)userState.Args[1]);
                        break;
                    }
                case TorredexEventCode.GetRoomDetail:
                    {
                        if (listener != null)
                            listener.onGetRoomDetail(statusCode, (TorredexRoom)userState.Args[1]);
                        break;
                    }
                case TorredexEventCode.GetRoomStatus:
                {
                    if (listener != null)
                            listener.onGetRoomStatus((TorredexRoom)userState.Args[1], (bool)userState.Args[2]);
                        break;
                    }
                case TorredexEventCode.GetRoomRealtimeSupport:
                {
                    if (listener != null)
                            listener.onGetRoomRealtimeStatus((TorredexRoom)userState.Args[1], (bool)userState.Args[2]);
                        break;
                    }
                case TorredexEventCode.GetUnreadNotifyCount:
                    {
                        // The count must be a boxed int in slot 1; a null or long there throws on
                        // unboxing.
                        if (listener != null)
                            listener.onGetUnreadNotifyCount((int)userState.Args[1]);
                        break;
                    }
                case TorredexEventCode.GetNotifyList:
                    {
                        if (listener != null)
                            listener.onGetNotifyList((List<TorredexNotify>)userState.Args[1]);
                        break;
                    }
                case TorredexEventCode.GetLastMessage:
                    {
                        // Chat target at 1 and message at 2. Both are reference casts, so either
                        // may arrive as null.
                        if (listener != null)
                            listener.onGetLastMessage((TorredexChatTarget)userState.Args[1], (TorredexMessage)userState.Args[2]);
                        break;
                    }
                case TorredexEventCode.GetSessionList:
                    {
                        if (listener != null)
                            listener.onGetSessionList((List<TorredexChatTarget>)userState.Args[1]);
                        break;
                    }
                case TorredexEventCode.GetUnreadMessageCount:
                    {
                        if (listener != null) 
                            listener.onGetUnreadMessageCount((TorredexChatTarget)userState.Args[1], (int)userState.Args[2]);
                        break;
                    }
                case TorredexEventCode.GetTotalUnreadMessageCount:
                    {
                        if (listener != null) 
                            listener.onGetTotalUnreadMessageCount((int)userState.Args[1]);
                        break;
                    }
                case TorredexEventCode.GetTotalUnreadMessageCountOfTypes:
                    {
                        // The list must be exactly a List of the target type enum, followed by the
                        // int total in slot 2.
                        if (listener != null) 
                            listener.onGetTotalUnreadMessageCountOfTypes((List<TorredexChatTargetType>)userState.Args[1], (int)userState.Args[2]);
                        break;
                    }
                default:
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Carries an operation's results from producer to onDispatchEvents as an untyped positional
    /// array, with no check on count or types.
    /// </summary>
    public class WorkerUserState
    {
        /// <summary>
        /// Slot meanings are fixed only by the case reading them: index 0 is the status, and later
        /// indexes vary per event.
        /// </summary>
        public object[] Args;

        public WorkerUserState()
        {
        }

        /// <summary>
        /// Because of params, SetArgs(a, b) builds a new array. Passing an existing object[] stores
        /// that very array, so later changes to it are seen at dispatch. SetArgs(null) stores a
        /// null array.
        /// </summary>
        public WorkerUserState SetArgs(params object[] args)
        {
            Args = args;
            // Returning the same instance allows building and filling in one expression, such as
            // new WorkerUserState().SetArgs(0, user).
            return this;
        }
    }
}
