using System.Collections.Generic;

/// <summary>
/// Keeps the cards whose CardData.Type is in TypeSet.
/// </summary>
public class CardFilter
{
    public List<int> TypeSet = new List<int>();

    public bool RetainType(CardInfo info)
    {
        return TypeSet.Contains(info.Data.Type);
    }
}
