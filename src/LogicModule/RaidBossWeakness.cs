namespace LogicModule
{
    /// <summary>
    /// A weak point of a raid boss. It never acts and breaks at the first hit, which then lands
    /// on its boss at double strength.
    /// </summary>
    public class RaidBossWeakness : Agent
    {
        public RaidBoss owner;

        public RaidBossWeakness()
        {
            type = AgentType.BossWeakness;
        }

        public override void DoDamage(Agent from, float amount, EMT_TYPE _element, ref HpDeltaInfo info)
        {
            base.DoDamage(from, amount, _element, ref info);
            if (!IsAlive && owner.IsAlive)
            {
                HpDeltaInfo bossInfo = new HpDeltaInfo(info.type, 0, owner.id, info.fromId);
                owner.DoDamage(from, amount * 2, _element, ref bossInfo);
                info.value = bossInfo.value;
            }
        }
    }
}
