/// <summary>
/// Equipment slots of a card, numbered as the EEquipmentPart codes (as EEquipmentType pairs them).
/// </summary>
public enum EEquipmentSlot
{
    EET_Armor = EEquipmentPart.EEquipCuirass,
    EET_Ring = EEquipmentPart.EEquipRing,
    EET_Helmet = EEquipmentPart.EEquipArmor,
    EET_Boot = EEquipmentPart.EEquipNecklace,
    EET_Weapon = EEquipmentPart.EEquipWeapon,
}
