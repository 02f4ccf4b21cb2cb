/// <summary>
/// Tabs of PVEHome_Panel, assigned to the int Panel_HomePve.DefaultMapType. Skill points come from
/// the event maps (tab 2).
/// </summary>
public static class HomeMapType
{
    public const int eWashStone = 2;
}
