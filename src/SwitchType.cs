/// <summary>
/// How PanelManagerCtrl.BringIn changes panels: at once, behind the fade dialog or behind the move dialog.
/// </summary>
public enum SwitchType
{
    None,
    Fade,
    Move,
}
