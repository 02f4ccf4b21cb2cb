/*
 * At OnBorn the owner's AP changes by param1, truncated to an int.
 */
namespace LogicModule
{
    public class BornSkill: PassiveSkill
    {
        public BornSkill(int _id, Agent _ag): base(_id, _ag){}

        public override void OnBorn()
        {
            base.OnBorn();
            owner.APChange((int)param1);
        }
    }
}
