/*
 * Hands three chat SDK callbacks to the TorredexManager singleton: a send result, an incoming
 * message, and a finished media download, which is played at once. Every other callback has an
 * empty body, so those events are dropped.
 */
using torredex;
using System.Collections.Generic;
using UnityEngine;

public class ListenerChat : ChatListener, TorredexListener
{
    /// <summary>
    /// Only the status code is passed on; the sent message itself is not forwarded.
    /// </summary>
    public void onSendMessage(TorredexStatusCode code, TorredexMessage message)
    {
        TorredexManager.Instance.SendMessageBack(code);
    }

    public void onReceiveMessage(TorredexMessage message)
    {
        TorredexManager.Instance.ReceiveMessage(message);
    }

    /// <summary>
    /// The message is played whatever the status code is, so a failed download still reaches
    /// PlayMessage.
    /// </summary>
    public void onDownloadMediaInMessage(TorredexStatusCode code, TorredexMessage message)
    {
        TorredexManager.Instance.api.PlayMessage(message);
    }

    public void onReport(TorredexStatusCode code, TorredexMessage message)
    {
    }

    public void onStartTalk(TorredexStatusCode code, TorredexChatTarget target, bool isRealTime)
    {
    }

    public void onStopTalk(TorredexStatusCode code, bool realtime, TorredexMessage message)
    {
    }

    public void onDecodeMessage(TorredexStatusCode code, TorredexMessage message)
    {
    }

    /// <summary>
    /// Empty bodies here and below must still be present because the class implements the listener
    /// interfaces.
    /// </summary>
    public void onGetMessageList(TorredexStatusCode code, List<TorredexMessage> list)
    {

    }

    public void onRequestCS(TorredexStatusCode code, TorredexUser user)
    {
    }

    public void onSetGroupMsgConfig(TorredexStatusCode code, TorredexGroup group, TorredexGroupMsgConfig msgConfig)
    {
    }
    public void onGetGroupMsgConfig(TorredexStatusCode code, TorredexGroup group, TorredexGroupMsgConfig msgConfig)
    {
    }
    public void onGetOfflineMessageList(TorredexStatusCode code, List<TorredexMessage> msgList)
    {
    }
    public void onGetHistoryMessageList(TorredexStatusCode code, List<TorredexMessage> msgList)
    {
    }
    public void onStartAPNS(TorredexStatusCode code)
    {
    }
    public void onStopAPNS(TorredexStatusCode code) { }
    public void onUpdateUnreadMessageCount(TorredexStatusCode code) { }

    public void onGetLastMessage(TorredexChatTarget target, TorredexMessage message) { }
    public void onGetSessionList(List<TorredexChatTarget> list) { }
    public void onGetUnreadMessageCount(TorredexChatTarget target, int count) { }
    public void onGetTotalUnreadMessageCount(int count) { }
    public void onGetTotalUnreadMessageCountOfTypes(List<TorredexChatTargetType> types, int count) { }

}
