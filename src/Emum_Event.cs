/// <summary>
/// Event ids of WaitForEvent tutorial steps (column SubType of the tutorial tables).
/// </summary>
public enum Emum_Event
{
    ShowWorldView = 1,
    ShowNewCard = 2,
    BattleEnd = 3,
    CtrlButtomAlpha = 4,
    WaitForLevelUp = 5,
    BringInPanel = 6,
    WaitForScene = 7,
}
