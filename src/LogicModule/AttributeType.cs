/*
 * Enum of attribute kinds, numbered from zero in declaration order, with ATT_NOTHING as the
 * default value 0.
 */
namespace LogicModule
{
    public enum AttributeType
    {
        ATT_NOTHING,
        ATT_WATER_DAMAGE,
        ATT_FIRE_DAMAGE,
        ATT_WIND_DAMAGE,
        ATT_EARTH_DAMAGE,
        ATT_ALL_DAMAGE,
        ATT_HEALTH,
        ATT_ALL_DEFEND,
        ATT_MOVE,
        ATT_BE_HEALED,
        ATT_DODGE,
        ATT_CIRT,
        ATT_WATER_DEFEND,
        ATT_FIRE_DEFEND,
        ATT_WIND_DEFEND,
        ATT_EARTH_DEFEND,
        ATT_DEDAMAGE,
        ATT_COOLDOWN,
        ATT_AP,
        ATT_APSTOP,
        ATT_CRIT_DAMAGE,
        /// <summary>
        /// Being last, ATT_MAX gets the value 21, the count of members above it.
        /// </summary>
        ATT_MAX
    }
}
