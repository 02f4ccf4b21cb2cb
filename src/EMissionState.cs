/// <summary>
/// SDailyMissionTrackInfo.state: 3 in progress, 4 reward waiting (the lists test these literals),
/// 5 reward taken.
/// </summary>
public enum EMissionState
{
    UN_COMPLETE = 3,
    COMPLETE = 4,
    COMMITED = 5,
}
