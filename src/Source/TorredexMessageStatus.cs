/// <summary>
/// Six message statuses numbered 0 to 5, from TorredexMessageStatusCreated to
/// TorredexMessageStatusSendingFailed.
/// </summary>
public enum TorredexMessageStatus
{
    TorredexMessageStatusCreated,
    TorredexMessageStatusUnread,
    TorredexMessageStatusRead,
    TorredexMessageStatusSending,
    TorredexMessageStatusSent,
    TorredexMessageStatusSendingFailed
}
