/*
 * Two-value enum: TT_PLAYER is 0 and TT_ENEMY is 1.
 */
namespace LogicModule
{
    public enum TeamType
    {
        TT_PLAYER,
        TT_ENEMY
    }
}
