/*
 * Scales damage by comparing health percentages. The ATTACKUP types multiply outgoing results by 1
 * + _Param1 when the owner is above or below the target. The DEFENDUP types multiply incoming
 * results by 1 - _Param1 when the owner is above or below the attacker. The size of the gap does
 * not change the factor.
 */
using UnityEngine;
namespace LogicModule
{
    public class HpDeltaBuff : GameBuff
	{
		public HpDeltaBuff()
		{
		
		}
		public override void DoAttack (Agent target, ref HpDeltaInfo result)
		{
			base.DoAttack (target, ref result);
            if (type == BF_TYPE.BF_TYPE_ABOVEHPPERCENTATTACKUP)
            {
                if (owner.HpPercent > target.HpPercent)
                {
                    float hpDelta = owner.HpPercent - target.HpPercent;
                    float value = result.value;
                    // Example: -100 with _Param1 0.2 gives -120. Math.Ceiling rounds negative
                    // fractions toward zero, so -120.4 would become -120.
                    value *= 1 + m_Param1;
					//伤害修正为整数
					result.value = System.Convert.ToInt64 (System.Math.Ceiling (value));
                }
            }
            
			if(type == BF_TYPE.BF_TYPE_BELOWHPPERCENTATTACKUP)
			{
				if ( owner.HpPercent < target.HpPercent)
				{
					float hpDelta = target.HpPercent - owner.HpPercent;
					float value = result.value;
					value *= 1 + m_Param1; 
					//伤害修正为整数
					result.value = System.Convert.ToInt64 (System.Math.Ceiling (value));
				}
			}
            
		}
        public override void DoDefend(Agent fromAg, ref HpDeltaInfo result)
        {
            base.DoDefend(fromAg, ref result);
            // Incoming changes that have no source agent are left unchanged.
            if (fromAg == null)
            {
                return;
            }
            
            if(type == BF_TYPE.BF_TYPE_ABOVEHPPERCENTDEFENDUP)
			{
				if (owner.HpPercent > fromAg.HpPercent)
                {
                    float hpDelta = owner.HpPercent - fromAg.HpPercent;
                    float value = result.value;
                    // Example: -100 with _Param1 0.3 gives -70, and a _Param1 of 1 reduces it to
                    // 0.
                    value *= 1 - m_Param1;
					//伤害修正为整数
					result.value = System.Convert.ToInt64(System.Math.Ceiling(value));
				}
			}
			
			if (type == BF_TYPE.BF_TYPE_BELOWHPPERCENTDEFENDUP)
			{
				if (owner.HpPercent < fromAg.HpPercent)
				{
					float hpDelta = fromAg.HpPercent - owner.HpPercent ;
					float value = result.value;
					value *= 1 - m_Param1; 
					//伤害修正为整数
					result.value = System.Convert.ToInt64 (System.Math.Ceiling (value));
				}
			}
        }
	}
}
