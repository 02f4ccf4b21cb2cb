/*
 * Three hurt kinds for the battle logic: basic, skill and buffer.
 */
namespace LogicModule
{
    public enum AG_HURT_TYPE
    {
        AG_HURT_BASIC,
        AG_HURT_SKILL,
        AG_HURT_BUFFER
    }
}
