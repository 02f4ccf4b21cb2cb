/// <summary>
/// The five equipment parts, named after the elements, with the part numbers of EEquipmentPart
/// (5 to 9) that EquipmentData.EquipType holds.
/// </summary>
public enum EquipType
{
    WoodName = EEquipmentPart.EEquipCuirass,
    FireName = EEquipmentPart.EEquipRing,
    EarthName = EEquipmentPart.EEquipArmor,
    GoldName = EEquipmentPart.EEquipNecklace,
    WaterName = EEquipmentPart.EEquipWeapon,
}
