/// <summary>
/// Three group message settings, ShieldingGroupMsg, ReceivingGroupMsg and NotifyingGroupMsg,
/// numbered 0 to 2.
/// </summary>
public enum TorredexGroupMsgConfig
{
    ShieldingGroupMsg,
    ReceivingGroupMsg,
    NotifyingGroupMsg
}
