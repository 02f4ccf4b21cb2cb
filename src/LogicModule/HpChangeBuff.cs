/*
 * Changes the owner's health at each turn start by _Param1 times the owner's max health, caps
 * losses at twice the source agent's max health, and reports the change to MainGame.
 */
using UnityEngine;

namespace LogicModule
{
	/// <summary>
	/// 根据m数值提升（下降）生命
	/// </summary>
	public class HpChangeBuff : GameBuff
	{
		float m_Delta;
		float m_CurrentParam;
        protected long m_MaxValue;
		protected override void BuffStart (float _Param1, float _Param2, int _TimeParam)
		{
			base.BuffStart (_Param1, _Param2, _TimeParam);
			m_CurrentParam = _Param1;
			m_MaxValue = System.Convert.ToInt64(System.Math.Ceiling(fromAgent.maxHealth*-2.0f));

		}



		/// <summary>
		/// 回合开始生效的buff（如回复类等）
		/// </summary>
		public override void OnTurnStart ()
		{
			base.OnTurnStart ();
			
			HpDeltaInfo hp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_BUFFER,0,owner.id,fromAgent.id);

            hp.value = (int)System.Math.Ceiling(m_CurrentParam * owner.maxHealth);

            // Example: a source with max health 1000 gives m_MaxValue -2000. _Param1 -3 on an
            // owner with max health 1000 gives -3000, which is raised to -2000. Gains are not
            // capped.
            if (hp.value < m_MaxValue)
            {
                hp.value = m_MaxValue;
            }

			hp.paramId = (int)type;
            owner.HPChange(hp.value, null);
			
			MainGame.instance.AddAgentHpInfo(hp);
		}

		/// <summary>
		/// 回合结束生效的buff
		/// </summary>
		public override void OnTurnEnd ()
		{
			base.OnTurnEnd ();
		}



	}

}
