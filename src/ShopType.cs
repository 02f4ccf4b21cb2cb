/// <summary>
/// The currency shops of Panel_ShopArena. BOSS and Boss are both used for the raid boss shop.
/// </summary>
public enum ShopType
{
    PVP,
    Boss,
    BOSS = Boss,
    LostIsland,
}
