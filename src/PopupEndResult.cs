/// <summary>
/// The button that closed a popup: OK, cancel (also a wait timeout) or the alternative button.
/// </summary>
public enum PopupEndResult
{
    OK,
    CANCEL,
    ALT,
}
