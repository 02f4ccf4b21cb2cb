using System.Collections.Generic;

namespace LogicModule
{
	/// <summary>
	/// Damages each target, then applies the same delta to the owner for each target that survived,
	/// recorded as an owner entry.
	/// </summary>
	public class ReturnSkill: GameSkill
	{
		public ReturnSkill(int _id, Agent _ag): base(_id, _ag){}

		protected override void SkillUse(Agent[] target, ref List<HpDeltaInfo> hpdict)
		{
			base.SkillUse(target, ref hpdict);
			foreach (var ag in target)
			{
				HpDeltaInfo tmp = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL,0, ag.id, owner.id);
				tmp.paramId = skillId;
				ag.DoDamage(owner, (owner).GetActionValue(param1), owner.element, ref tmp);
				hpdict.Add(tmp);
				if (ag.IsAlive)
				{
					HpDeltaInfo tmpOwner = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL,0, owner.id, owner.id);
					tmpOwner.paramId = skillId;
					tmpOwner.value = tmp.value;
					owner.HPChange(tmp.value, null);
					hpdict.Add(tmpOwner);
				}
			}
		}
	}
}
