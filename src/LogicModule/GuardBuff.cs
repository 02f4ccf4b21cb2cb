/*
 * Redirects damage: DoDefend sends a negative result to the buff's source agent, scaled by _Param1
 * and rounded up toward zero, and the owner takes nothing.
 */
using UnityEngine;

namespace LogicModule
{
	/// <summary>
	/// 保护buff
	/// </summary>
	public class GuardBuff : GameBuff
	{
		protected override void BuffStart (float _Param1, float _Param2, int _TimeParam)
		{
			base.BuffStart (_Param1, _Param2, _TimeParam);

		}

		public override void DoDefend (Agent fromAg, ref HpDeltaInfo result)
		{

			base.DoDefend (fromAg, ref result);
			if (result.value < 0) {
				//伤害修正为整数
				fromAgent.HPChange (System.Convert.ToInt64(System.Math.Ceiling(result.value * m_Param1)), null);
				result.value = 0;
			}

		}

	}

}
