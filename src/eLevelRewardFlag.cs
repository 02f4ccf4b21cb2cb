/// <summary>
/// LevelupRewardInfo.flag: 1 reached and not yet taken, 2 taken.
/// </summary>
public enum eLevelRewardFlag
{
    eNoReceive = 1,
}
