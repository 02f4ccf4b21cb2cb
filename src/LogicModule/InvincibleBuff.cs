/*
 * After the base defence handling, any negative HP change aimed at the owner is set to 0 and flag
 * bit 4 is set; healing and zero values pass through unchanged.
 */
namespace LogicModule
{
    /// <summary>
    /// 被作用对象免疫一切伤害(目前只能处理来自敌人的伤害，不能处理自残或者被强制扣血)
    /// </summary>
    public class InvincibleBuff : GameBuff
    {
        public InvincibleBuff()
        {
            
        }

        public override void DoDefend(Agent fromAg, ref HpDeltaInfo result)
        {
            base.DoDefend(fromAg, ref result);
            if( result.value < 0 )
            {
                result.value = 0;
                result.flag |= 4;
            }
        }
    }
}
