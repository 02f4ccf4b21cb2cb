/// <summary>
/// Called when a popup or wait dialog closes, with the button that closed it.
/// </summary>
public delegate void PopUpEndEvent(PopupEndResult result);
