/// <summary>
/// The map list a PVEHomeNormalItem shows.
/// </summary>
public enum MapType
{
    MAP_Normal,
    MAP_Hard,
    MAP_Event,
}
