/// <summary>
/// Keys of PlayerInfomation.DeckData. The PvE team is deck 1, as GetAllRewardItem and
/// Panel_SelectBagEvolve read it.
/// </summary>
public enum DeckType
{
    PVE_Type = 1,
}
