/// <summary>
/// Two group types: TorredexGroupTypePublic = 0 and TorredexGroupTypePrivate = 1.
/// </summary>
public enum TorredexGroupType
{
    TorredexGroupTypePublic,
    TorredexGroupTypePrivate
}
