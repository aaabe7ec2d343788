/// <summary>
/// None is value 0, so an unset field reads as None.
/// </summary>
public enum ServerType
{
    None,
    EquipmentSign,//装备符咒
    Maintain,//维护
}
