using System;
using System.Collections.Generic;

namespace LogicModule
{
    /// <summary>
    /// One fighter: a card, a monster, a raid boss or one of its weak points. Health reaching 0
    /// puts it in the Dead state; MainGame then runs its death passives and moves it to AfterDead.
    /// </summary>
    public class Agent
    {
        public int id;
        public int cardId;
        public int teamId;
        public AgentType type;
        public AgentState state;
        public bool assist;
        public int posX;
        public int posY;
        public int level;
        public float size = 1f;
        public EMT_TYPE element;

        public long health;
        public long maxHealth;
        /// <summary>
        /// Max health before the ATT_HEALTH bound is applied.
        /// </summary>
        public long cachedHealth;
        public int attackValue;
        public int defendValue;
        /// <summary>
        /// Crit chance in percent.
        /// </summary>
        public float critValue;

        public int ap;
        public int maxAP;
        /// <summary>
        /// Turns left before acting; 0 means act now. TurnEnd sets it back to maxTurn.
        /// </summary>
        public int turn;
        public int maxTurn;
        /// <summary>
        /// Above 0 the agent cannot act and waits out its turn.
        /// </summary>
        public int actionLock;

        public AgentControlType controlType;
        public Dictionary<AttributeType, float> attributeBound = new Dictionary<AttributeType, float>();
        public Dictionary<GameBuff.BF_TYPE, GameBuff> buff = new Dictionary<GameBuff.BF_TYPE, GameBuff>();
        public GameSkill skill;
        public List<PassiveSkill> passiveSkill = new List<PassiveSkill>();

        ControlType m_ControlType;
        ControllerAI m_AI;

        public Agent()
        {
            for (AttributeType t = AttributeType.ATT_NOTHING; t < AttributeType.ATT_MAX; t++)
            {
                attributeBound[t] = 0;
            }
            m_AI = new ControllerAI(this);
        }

        public bool IsAlive
        {
            get { return health > 0; }
        }

        public float HpPercent
        {
            get { return maxHealth > 0 ? (float)health / maxHealth : 0f; }
        }

        /// <summary>
        /// AP stays within 0..maxAP. Gains are scaled by ATT_AP and blocked by ATT_APSTOP.
        /// </summary>
        public void APChange(int delta)
        {
            if (delta > 0)
            {
                if (attributeBound[AttributeType.ATT_APSTOP] > 0)
                    return;
                delta = (int)(delta * (1 + attributeBound[AttributeType.ATT_AP]));
            }
            ap = Math.Max(0, Math.Min(maxAP, ap + delta));
        }

        /// <summary>
        /// A skill needs a full AP bar, its own condition and the agent's turn (an assistant's: its
        /// team's turn), the moves MainGame.AgentMakeMove accepts.
        /// </summary>
        public bool CanUseSkill()
        {
            Agent current = MainGame.instance.currentAgent;
            return skill != null && ap >= maxAP && skill.CanUse() && current != null && (assist ? current.teamId == teamId : current == this);
        }

        public float GetActionValue(float rate)
        {
            return attackValue * rate;
        }

        /// <summary>
        /// Element advantage gives 1.5x, disadvantage 0.75x (WATER > FIRE > WIND > EARTH > WATER).
        /// </summary>
        static float elementRate(EMT_TYPE attacker, EMT_TYPE target, ref int flag)
        {
            if (attacker == EMT_TYPE.EMT_NORMAL || target == EMT_TYPE.EMT_NORMAL)
                return 1f;
            int diff = (int)attacker - (int)target;
            if (diff == -1 || diff == 3)
            {
                flag |= (int)GameData.DAMAGE_MASK.DM_ENHANCE;
                return 1.5f;
            }
            if (diff == 1 || diff == -3)
            {
                flag |= (int)GameData.DAMAGE_MASK.DM_RESIST;
                return 0.75f;
            }
            return 1f;
        }

        /// <summary>
        /// Takes a positive amount and overwrites info.value with the (negative) change. Damage
        /// flagged DM_SECRECT_WEAPON is dealt as it is; other damage can be dodged, follows the
        /// element cycle, the attribute bounds, a crit roll and the target's defence (never below
        /// 10% of the hit, at least 1). Then the attacker's buffs (DoAttack) and the target's
        /// buffs (DoDefend) adjust it before it is applied.
        /// </summary>
        public virtual void DoDamage(Agent from, float amount, EMT_TYPE _element, ref HpDeltaInfo info)
        {
            Random rand = MainGame.instance.rand;
            float damage = amount;
            if ((info.flag & (int)GameData.DAMAGE_MASK.DM_SECRECT_WEAPON) == 0)
            {
                float dodge = attributeBound[AttributeType.ATT_DODGE];
                if (dodge > 0 && rand.Range(0f, 1f) < dodge)
                {
                    info.value = 0;
                    info.flag |= (int)HpDeltaInfo.HP_DELTA_FLAG.DF_FAULT;
                    return;
                }
                damage *= elementRate(_element, element, ref info.flag);
                float rate = 1 - attributeBound[AttributeType.ATT_DEDAMAGE];
                if (_element != EMT_TYPE.EMT_NORMAL)
                    rate -= attributeBound[AttributeType.ATT_WATER_DEFEND + ((int)_element - 1)];
                if (from != null)
                {
                    rate += from.attributeBound[AttributeType.ATT_ALL_DAMAGE];
                    if (_element != EMT_TYPE.EMT_NORMAL)
                        rate += from.attributeBound[AttributeType.ATT_WATER_DAMAGE + ((int)_element - 1)];
                    float crit = from.critValue / 100f + from.attributeBound[AttributeType.ATT_CIRT];
                    if ((info.flag & (int)GameData.DAMAGE_MASK.DM_CRITICAL) > 0 || (crit > 0 && rand.Range(0f, 1f) < crit))
                    {
                        info.flag |= (int)GameData.DAMAGE_MASK.DM_CRITICAL;
                        rate *= 1.5f + from.attributeBound[AttributeType.ATT_CRIT_DAMAGE];
                    }
                }
                damage *= Math.Max(rate, 0f);
                float def = defendValue * (1 + attributeBound[AttributeType.ATT_ALL_DEFEND]);
                damage = Math.Max(damage - def, damage * 0.1f);
                if (this is RaidBoss && MainGame.instance.bossDamageEnhance > 0)
                    damage *= MainGame.instance.bossDamageEnhance;
                damage = Math.Max(damage, 1f);
            }
            info.value = -(long)Math.Ceiling(damage);
            if (buff.ContainsKey(GameBuff.BF_TYPE.BF_TYPE_SPECIAL_ATTACK))
                info.flag |= (int)GameData.DAMAGE_MASK.DM_SPECIAL;

            if (from != null)
            {
                foreach (GameBuff b in new List<GameBuff>(from.buff.Values))
                    b.DoAttack(this, ref info);
            }
            foreach (GameBuff b in new List<GameBuff>(buff.Values))
                b.DoDefend(from, ref info);

            HPChange(info.value, from);
            if (!IsAlive)
                info.flag |= 256;
        }

        /// <summary>
        /// Writes the positive heal (scaled by ATT_BE_HEALED) into info.value and applies it.
        /// </summary>
        public void DoHeal(Agent from, float amount, ref HpDeltaInfo info)
        {
            info.value = (long)Math.Max(0f, amount * (1 + attributeBound[AttributeType.ATT_BE_HEALED]));
            HPChange(info.value, from);
        }

        /// <summary>
        /// Raw change past every buff. A dead agent is left alone; a gain stops at maxHealth. On
        /// reaching 0 the agent enters Dead and each buff gets OnAgentDead(from).
        /// </summary>
        public void HPChange(long delta, Agent from)
        {
            if (!IsAlive)
                return;
            health += delta;
            if (delta > 0 && health > maxHealth)
                health = Math.Max(maxHealth, health - delta);
            if (health <= 0)
            {
                health = 0;
                state = AgentState.Dead;
                foreach (GameBuff b in new List<GameBuff>(buff.Values))
                    b.OnAgentDead(from);
            }
        }

        public void TurnStart()
        {
            foreach (GameBuff b in new List<GameBuff>(buff.Values))
            {
                if (buff.ContainsValue(b))
                    b.OnTurnStart();
            }
        }

        public void TurnEnd()
        {
            foreach (GameBuff b in new List<GameBuff>(buff.Values))
            {
                if (buff.ContainsValue(b))
                    b.OnTurnEnd();
            }
            turn = maxTurn;
        }

        /// <summary>
        /// A locked agent waits; an AI agent moves at once; a player agent waits for its input.
        /// </summary>
        public void Move()
        {
            if (actionLock > 0)
                MainGame.instance.AgentMakeMove(this, new Agent[0], -1, 0, 0);
            else if (m_ControlType == ControlType.AI)
                m_AI.MakeMove(onControlEnd);
        }

        void onControlEnd(int attackType, Agent[] target, int param1, int param2)
        {
            MainGame.instance.AgentMakeMove(this, target, attackType, param1, param2);
        }

        public void SetControlType(ControlType _type)
        {
            m_ControlType = _type;
            controlType = _type == ControlType.Player ? AgentControlType.Active : AgentControlType.None;
        }

        /// <summary>
        /// Switching the waiting agent to AI makes it act at once, live and in replays alike.
        /// </summary>
        public void ChangeControlType(ControlType _type)
        {
            SetControlType(_type);
            if (_type == ControlType.AI && MainGame.instance.currentAgent == this)
                Move();
        }

        public override string ToString()
        {
            return string.Format("[Agent {0} card={1} team={2} hp={3}/{4} ap={5}]", id, cardId, teamId, health, maxHealth, ap);
        }
    }
}
