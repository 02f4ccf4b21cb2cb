namespace LogicModule
{
    /// <summary>
    /// Raises the owner's attribute bounds while it lasts: slot 0 by param1, slot 1 by param2
    /// (or param1 when param2 is 0). Unused slots stay ATT_NOTHING.
    /// </summary>
    public class AttributeBuff : GameBuff
    {
        public AttributeType[] attribute = new AttributeType[2];

        protected override void BuffStart(float _Param1, float _Param2, int _TimeParam)
        {
            base.BuffStart(_Param1, _Param2, _TimeParam);
            for (int i = 0; i < attribute.Length; i++)
                owner.attributeBound[attribute[i]] += slotValue(i);
        }

        protected override void BuffEnd()
        {
            base.BuffEnd();
            for (int i = 0; i < attribute.Length; i++)
                owner.attributeBound[attribute[i]] -= slotValue(i);
        }

        float slotValue(int i)
        {
            if (attribute[i] == AttributeType.ATT_NOTHING)
                return 0;
            return i == 0 || m_Param2 == 0 ? m_Param1 : m_Param2;
        }
    }
}
