/*
 * Two-value enum: Player is 0 and AI is 1.
 */
namespace LogicModule
{
    public enum ControlType
    {
        Player,
        AI
    }
}
