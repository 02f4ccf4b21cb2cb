/// <summary>
/// Where a material can be found (one SearchGoItem row each).
/// </summary>
public enum SearchMaterialType
{
    SM_MapID,
    SM_RaidBoss,
    SM_RaidShop,
    SM_PVPShop,
    Sm_LsShop,
    Sm_Gshop,
    Sm_Daily,
    Sm_Summon,
}
