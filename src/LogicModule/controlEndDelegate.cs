/*
 * Void callback type taking attackType, an Agent array and two ints.
 */
namespace LogicModule
{
    public delegate void controlEndDelegate(int attackType, Agent[] target, int param1, int param2);
}
