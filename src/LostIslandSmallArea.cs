/// <summary>
/// Stage marker of the lost island map; after the island reward is taken it re-reads its state
/// (the current stage may have moved on).
/// </summary>
public class LostIslandSmallArea : PveSmallArea
{
    public override void UpdateInfo()
    {
        Init();
    }
}
