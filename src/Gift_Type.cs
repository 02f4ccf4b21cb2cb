/// <summary>
/// Kind of reward a GiftCompleteItem claims.
/// </summary>
public enum Gift_Type
{
    GIFT_Mission,
    GIFT_LevelUp,
    GIFT_Achievement,
}
