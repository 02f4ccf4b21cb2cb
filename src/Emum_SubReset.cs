/// <summary>
/// Reported by Tutorial.ClickTip instead of a sub-step id; TutorialController restarts the step on
/// -1 and repeats the sub-step on -2.
/// </summary>
public enum Emum_SubReset
{
    Reset = -1,
    NotReset = -2,
}
