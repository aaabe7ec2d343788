/// <summary>
/// Media statuses using the same member names and order as TorredexMessageStatus, numbered 0 to 5.
/// </summary>
public enum TorredexMediaStatus
{
    TorredexMessageStatusCreated,
    TorredexMessageStatusUnread,
    TorredexMessageStatusRead,
    TorredexMessageStatusSending,
    TorredexMessageStatusSent,
    TorredexMessageStatusSendingFailed
}
