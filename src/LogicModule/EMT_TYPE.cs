/*
 * Enum of five values numbered 0 to 4, with EMT_NORMAL at zero.
 */
namespace LogicModule
{
    public enum EMT_TYPE
    {
        EMT_NORMAL,
        EMT_WATER,
        EMT_FIRE,
        EMT_WIND,
        EMT_EARTH
    }
}
