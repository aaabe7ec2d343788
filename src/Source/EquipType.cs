/// <summary>
/// Six equipment types, explicitly numbered from WEAPON = 1 through RING = 6.
/// </summary>
public enum EquipType
{
    WEAPON = 1,
    HELM = 2,
    ARMOUR = 3,
    LEG = 4,
    TORQUE = 5,
    RING = 6
}
