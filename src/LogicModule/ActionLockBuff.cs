namespace LogicModule
{
    /// <summary>
    /// Stun, freeze, fear and the like: the owner cannot act while it lasts.
    /// </summary>
    public class ActionLockBuff : GameBuff
    {
        protected override void BuffStart(float _Param1, float _Param2, int _TimeParam)
        {
            base.BuffStart(_Param1, _Param2, _TimeParam);
            owner.actionLock++;
        }

        protected override void BuffEnd()
        {
            base.BuffEnd();
            owner.actionLock--;
        }
    }
}
