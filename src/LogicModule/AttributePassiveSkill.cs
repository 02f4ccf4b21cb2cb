/*
 * On birth, adds param1 to the owner's attribute bound chosen by subType; for subType 6 it
 * rebuilds max health from cachedHealth and that health bound.
 */
using System;

namespace LogicModule
{
	public class AttributePassiveSkill : PassiveSkill
	{
		public AttributePassiveSkill (int _id, Agent _ag) : base(_id, _ag)
		{
		}

		public override void OnBorn ()
		{
			base.OnBorn ();
			this.owner.attributeBound [(AttributeType)(this.subType)] += param1;
			if (this.subType == 6) {
				long hpBefore = this.owner.maxHealth;
				// Example: cachedHealth 1000 with a health bound of 0.25 gives max health
				// floor(1250) = 1250.
				this.owner.maxHealth = (int)Math.Floor ((float)this.owner.cachedHealth * (1.0f + this.owner.attributeBound [AttributeType.ATT_HEALTH]));
				if (hpBefore < this.owner.maxHealth) {
					// Only a rise in max health is added to current health; otherwise HPChange is
					// still called with 0.
					this.owner.HPChange (this.owner.maxHealth - hpBefore, null);
				} else {
					this.owner.HPChange (0L, null);
				}
			}
			
		}
	}

}
