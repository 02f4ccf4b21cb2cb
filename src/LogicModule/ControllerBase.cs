/*
 * Abstract base for move deciders. It keeps the owning Agent passed at construction, and
 * subclasses must implement MakeMove.
 */
namespace LogicModule
{

    public abstract class ControllerBase
    {

        protected Agent m_Owner;
        public ControllerBase( Agent _owner )
        {
            m_Owner = _owner;
        }

        /// <summary>
        /// 执行玩家操作，并将进攻技能Id，进攻目标，攻击力百分比，音效Id作为参数传入调用del函数
        /// </summary>
        /// <param name="del"></param>
        public abstract void MakeMove( controlEndDelegate del );
    }

}
