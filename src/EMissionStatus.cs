/// <summary>
/// The daily mission state that waits for its reward (EMissionState.COMPLETE).
/// </summary>
public enum EMissionStatus
{
    EMS_REWARD = 4,
}
