/*
 * Records one HP change on an agent: the amount, hurt type, effect flag bits, target and source
 * agent ids, and a parameter id. The constructor starts value and paramId at zero. Buffs in this
 * module OR extra bits such as 2 and 4 into flag.
 */
namespace LogicModule
{
    public class HpDeltaInfo
    {
        public enum HP_DELTA_FLAG
        {
            DF_FAULT = 1,
            DF_UNAFFECTED = 1024
        }

        /// <summary>
        /// HP改变值（正为治疗、负为扣减）
        /// </summary>
        public long value;
        /// <summary>
        /// 伤害类型
        /// </summary>
        public AG_HURT_TYPE type;
        /// <summary>
        /// 伤害附加效果标志
        /// </summary>
        public int flag;

        public int agentId;
        public int fromId;

        public int paramId;

        public HpDeltaInfo(AG_HURT_TYPE _type,int _flag,int _agId,int _fromId)
        {
            value = 0;
            type = _type;
            flag = _flag;
            agentId = _agId;
            fromId = _fromId;
            paramId = 0;
        }
    }
}
