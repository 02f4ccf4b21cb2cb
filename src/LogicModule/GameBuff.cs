/*
 * Defines the base status effect attached to an Agent, and the static factory that creates these
 * effects. Each agent keeps buffs in a map keyed by BF_TYPE, so it holds at most one buff of each
 * type. AddBuffToAgent rejects dead targets and replaces an existing removable buff of the same
 * type. It then picks a subclass (and, for AttributeBuff, which attribute slots it drives),
 * registers the buff, wires owner and source, and only then calls BuffStart. During play,
 * OnTurnStart counts the remaining turns down and OnTurnEnd removes the buff at zero. Removal here
 * goes through RemoveBuffFromAgent, and DoAttack/DoDefend are empty hooks that subclasses use to
 * rewrite a damage record in place.
 */
using System;
using System.Collections.Generic;
using Common;
using AttributeModule = LogicModule;

namespace LogicModule
{
    /// <summary>
    /// Used directly, not through a subclass, for every BF_TYPE that reaches the switch default in
    /// AddBuffToAgent. Such a buff carries only its type and a turn countdown, and its attack and
    /// defend hooks change nothing.
    /// </summary>
    public class GameBuff
    {
        /// <summary>
        /// The agent whose buff map holds this instance. AddBuffToAgent sets it before BuffStart
        /// runs, and the expiry and death paths use it to find the map entry to delete.
        /// </summary>
        public Agent owner;
        /// <summary>
        /// The agent that applied the buff, as passed to AddBuffToAgent. Subclasses depend on it:
        /// GuardBuff sends redirected damage to it, and HpChangeBuff reads its max health in
        /// BuffStart.
        /// </summary>
        public Agent fromAgent;
        /// <summary>
        /// Must equal the key under which the buff sits in owner.buff, because OnTurnEnd and
        /// OnAgentDead remove by this value. AddBuffToAgent assigns it right after construction.
        /// </summary>
        public BF_TYPE type = GameBuff.BF_TYPE.BF_TYPE_EMPTY;

        /// <summary>
        /// When true, AddBuffToAgent will not replace this buff and returns null instead, and
        /// OnAgentDead leaves it in place. OnTurnEnd does not check this flag, so the buff still
        /// expires when its count reaches zero.
        /// </summary>
        public bool canNotRemove = false;

        /// <summary>
        /// Numeric values follow declaration order from 0, except the last two, which are set
        /// explicitly. AddBuffToAgent turns several members into AttributeType values by
        /// subtracting fixed positions, so inserting or reordering members before the tiered aura
        /// groups shifts those results. HpChangeBuff also reports these values as an int paramId.
        /// </summary>
        public enum BF_TYPE
        {
            BF_TYPE_EMPTY = 0,							// 空
            BF_TYPE_ATT_ALL_DAMAGE_SKILL,				// 提升技能伤害
            BF_TYPE_ATT_HEAL_SKILL,						// 提升技能治疗效果
            BF_TYPE_ATT_ALL_DEFEND_SKILL,				// 提升技能防御
            BF_TYPE_ATT_MOVE_SKILL,						// 提升技能移动速度
            BF_TYPE_ATT_WATER_DAMAGE_AURA,				// 提升水属性技能，并且公共技能伤害
            BF_TYPE_ATT_FIRE_DAMAGE_AURA,				// 提升火属性技能，并且公共技能伤害
            BF_TYPE_ATT_WIND_DAMAGE_AURA,				// 提升风属性技能，并且公共技能伤害
            BF_TYPE_ATT_EARTH_DAMAGE_AURA,				// 提升土属性技能，并且公共技能伤害
            BF_TYPE_ATT_ALL_DAMAGE_AURA,				// 提升所有技能，并且公共技能伤害
            BF_TYPE_ATT_DE_ALL_DAMAGE_AURA,				// 提升周围敌人技能伤害
            BF_TYPE_ATT_HEAL_AURA,						// 提升技能治疗效果
            BF_TYPE_ATT_DE_BE_HEAL_AURA,				// 降低治疗效果
            BF_TYPE_ATT_ALL_DEFEND_AURA,				// 提升防御
            BF_TYPE_ATT_DE_DEFEND_AURA,					// 降低防御
            BF_TYPE_ATT_MOVE_AURA,						// 提升移动速度
            BF_TYPE_ATT_DE_MOVE_AURA,					// 降低移动速度
            BF_TYPE_ATT_WATER_DEFEND_AURA,				// 水属性防御
            BF_TYPE_ATT_FIRE_DEFEND_AURA,				// 火属性防御
            BF_TYPE_ATT_WIND_DEFEND_AURA,				// 风属性防御
            BF_TYPE_ATT_EARTH_DEFEND_AURA,				// 土属性防御
            BF_TYPE_ATT_DODGE_SKILL,					// 提升闪避
            BF_TYPE_ATT_LUCKY_SKILL,					// 提升暴击概率
            BF_TYPE_ATT_RECOVER_SKILL,					// 提升生命回复
            BF_TYPE_LUCKY_WATER_SKILL,					// 提升水属性暴击概率
            BF_TYPE_LUCKY_FIRE_SKILL,					// 提升火属性暴击概率
            BF_TYPE_LUCKY_WIND_SKILL,					// 提升风属性暴击概率
            BF_TYPE_LUCKY_EARTH_SKILL,					// 提升土属性暴击概率
            BF_TYPE_WATER_DOT,							// 水属性伤害
            BF_TYPE_FIRE_DOT,							// 火属性伤害
            BF_TYPE_WIND_DOT,							// 风属性伤害
            BF_TYPE_EARTH_DOT,							// 土属性伤害
            BF_TYPE_SHIELD,								// 护盾
            BF_TYPE_RAGE ,								// 愤怒形态，提升男巫伤害
            BF_TYPE_STONE_WALL,							// 石盾，女武神保护
            BF_TYPE_DIZZY_FREEZE,						// 晕眩冻结
            BF_TYPE_HEAL_buff,							// 恢复生命
            BF_TYPE_SILENCE,							// 沉默, 女巫大招
            BF_TYPE_ENEGRY_DOT,							// 能量持续伤害
            BF_TYPE_BLEED_DOT,							// 流血持续伤害
            BF_TYPE_FEAR,								// 恐惧，不能移动
            BF_TYPE_DEFEND_LOSE,						// 最终伤害提升
            BF_TYPE_ENEGRY_POWER,						// 女巫大招, 大幅提升伤害
            BF_TYPE_INVISIBILITY,						// 隐身 
            BF_TYPE_INVINCIBLE,							// 无敌 
            BF_TYPE_WATER_IMMUNITY,						// 免疫水伤害
            BF_TYPE_FLAME_IMMUNITY,						// 免疫火伤害
            BF_TYPE_WIND_IMMUNITY,						// 免疫风伤害
            BF_TYPE_EARTH_IMMUNITY,						// 免疫土伤害
            BF_TYPE_SHEEP,								// 变成羊
            BF_TYPE_COOLDOWN_AURA,						// 光环：冷却增加
            BF_TYPE_DE_COOLDOWN_AURA,					// 光环：冷却减少
            BF_TYPE_ICE_FREEZE,							// 冰冻
            BF_TYPE_EMT_POW_FIRE_DOT,					// 女巫被动:燃烧
            BF_TYPE_EMT_POW_WIND_ATK,					// 女巫被动:攻击力提升
            BF_TYPE_EMT_POW_EARTH_DEF,					// 女巫被动:防御力提升
            BF_TYPE_ENEGRY_EXPLOSION,					// 女巫大招:爆炸
            BF_TYPE_ATT_WATER_DAMAGE_AURA_L2,			// 提升水属性技能，并且公共技能伤害 进阶
            BF_TYPE_ATT_FIRE_DAMAGE_AURA_L2,			// 提升火属性技能，并且公共技能伤害 进阶
            BF_TYPE_ATT_WIND_DAMAGE_AURA_L2,			// 提升风属性技能，并且公共技能伤害 进阶
            BF_TYPE_ATT_EARTH_DAMAGE_AURA_L2,			// 提升土属性技能，并且公共技能伤害 进阶
            BF_TYPE_ATT_WATER_DAMAGE_AURA_L3,			// 提升水属性技能，并且公共技能伤害 一转1
            BF_TYPE_ATT_FIRE_DAMAGE_AURA_L3,			// 提升火属性技能，并且公共技能伤害 一转3
            BF_TYPE_ATT_WIND_DAMAGE_AURA_L3,			// 提升风属性技能，并且公共技能伤害 一转4
            BF_TYPE_ATT_EARTH_DAMAGE_AURA_L3,			// 提升土属性技能，并且公共技能伤害 一转2
            BF_TYPE_ATT_WATER_DAMAGE_AURA_L4,			// 提升水属性技能，并且公共技能伤害 二转1
            BF_TYPE_ATT_FIRE_DAMAGE_AURA_L4,			// 提升火属性技能，并且公共技能伤害 二转3
            BF_TYPE_ATT_WIND_DAMAGE_AURA_L4,			// 提升风属性技能，并且公共技能伤害 二转4
            BF_TYPE_ATT_EARTH_DAMAGE_AURA_L4,			// 提升土属性技能，并且公共技能伤害 二转2
            BF_TYPE_ATT_WATER_DAMAGE_AURA_L5,			// 提升水属性技能，并且公共技能伤害 三转1
            BF_TYPE_ATT_FIRE_DAMAGE_AURA_L5,			// 提升火属性技能，并且公共技能伤害 三转3
            BF_TYPE_ATT_WIND_DAMAGE_AURA_L5,			// 提升风属性技能，并且公共技能伤害 三转4
            BF_TYPE_ATT_EARTH_DAMAGE_AURA_L5,			// 提升土属性技能，并且公共技能伤害 三转2
            BF_TYPE_ATT_ALL_DAMAGE_AURA_L2,				// 提升所有技能，并且公共技能伤害 进阶
            BF_TYPE_ATT_ALL_DAMAGE_AURA_L3,				// 提升所有技能，并且公共技能伤害 一转
            BF_TYPE_ATT_ALL_DAMAGE_AURA_L4,				// 提升所有技能，并且公共技能伤害 二转
            BF_TYPE_ATT_ALL_DAMAGE_AURA_L5,				// 提升所有技能，并且公共技能伤害 三转
            BF_TYPE_COOLDOWN_AURA_L2,					// 光环：冷却增加   进阶
            BF_TYPE_COOLDOWN_AURA_L3,					// 光环：冷却增加   一转
            BF_TYPE_COOLDOWN_AURA_L4,					// 光环：冷却增加   二转
            BF_TYPE_COOLDOWN_AURA_L5,					// 光环：冷却增加   三转
            BF_TYPE_DE_COOLDOWN_AURA_L2,				// 光环：冷却减少   进阶
            BF_TYPE_DE_COOLDOWN_AURA_L3,				// 光环：冷却减少   一转
            BF_TYPE_DE_COOLDOWN_AURA_L4,				// 光环：冷却减少   二转
            BF_TYPE_DE_COOLDOWN_AURA_L5,				// 光环：冷却减少   三转

            /// <summary>
            /// Of these uncommented members, AddBuffToAgent gives dedicated handling to four:
            /// DEATHTIME, the two HP-percent ATTACKUP types and DAMAGE_LOSE. The others get a plain
            /// GameBuff.
            /// </summary>
            BF_TYPE_ATTACKACTIVESKILL,
            BF_TYPE_DEATHTIME,
            BF_TYPE_ABSORBDAMAGECOUNT,
            BF_TYPE_ABSORBSKILLDAMAGE,
            BF_TYPE_IMMUNITYFROMEFFECT,
            BF_TYPE_ABOVEHPPERCENTATTACKUP,
            BF_TYPE_BELOWHPPERCENTATTACKUP,
            BF_TYPE_DAMAGEBACK,
            BF_TYPE_STEALHEALTH,
            BF_TYPE_BEGOD,
            BF_TYPE_DEATHEFFECT,
            BF_TYPE_DAMAGE_LOSE,
            BF_TYPE_LESSHPMOREDEFEND,
            BF_TYPE_LIFETIMER,
            BF_TYPE_ALLMAGE_DAMAGE,
            BF_TYPE_ALLWARRIOR_DEFENCE,
            BF_TYPE_LESSHPMOREATTACK,
            BF_TYPE_ADJUSTELEMENTEFFECT,
            BF_TYPE_HEALTHLINKED,


            /// <summary>
            /// These tier members are not numerically adjacent to their base members.
            /// AddBuffToAgent names them explicitly in its cases, so no offset arithmetic depends
            /// on where they sit.
            /// </summary>
            BF_TYPE_ATT_DODGE_SKILL_L2,			// 提升闪避  进阶
            BF_TYPE_ATT_DODGE_SKILL_L3,			// 提升闪避  一转
            BF_TYPE_ATT_DODGE_SKILL_L4,			// 提升闪避  二转
            BF_TYPE_ATT_DODGE_SKILL_L5,			// 提升闪避  三转

            BF_TYPE_ATT_LUCKY_SKILL_L2,			// 提升暴击概率  进阶
            BF_TYPE_ATT_LUCKY_SKILL_L3,			// 提升暴击概率  一转
            BF_TYPE_ATT_LUCKY_SKILL_L4,			// 提升暴击概率  二转
            BF_TYPE_ATT_LUCKY_SKILL_L5,			// 提升暴击概率  三转

            BF_TYPE_ATT_ALL_DEFEND_AURA_L2,				// 提升防御 进阶
            BF_TYPE_ATT_ALL_DEFEND_AURA_L3,				// 提升防御 一转
            BF_TYPE_ATT_ALL_DEFEND_AURA_L4,				// 提升防御 二转
            BF_TYPE_ATT_ALL_DEFEND_AURA_L5,				// 提升防御 三转

            BF_TYPE_ATT_DE_DEFEND_AURA_L2,				// 降低防御 进阶
            BF_TYPE_ATT_DE_DEFEND_AURA_L3,				// 降低防御 一转
            BF_TYPE_ATT_DE_DEFEND_AURA_L4,				// 降低防御 二转
            BF_TYPE_ATT_DE_DEFEND_AURA_L5,				// 降低防御 三转

            BF_TYPE_POISON,						        //新增毒操作buff 2013/6/13

            BF_TYPE_ATK_BOOST,                          //新增技能伤害提升buff

            BF_TYPE_HPMAX,                              //生命上限buff

            BF_TYPE_AP_VALUE,                           //每回合行动力加减

            BF_TYPE_AP_PARAM,                           //每回合行动力增加比例

            BF_TYPE_AP_STOP,                            //下回合行动力不增加

            BF_TYPE_TWINE,                           //缠绕

            BF_TYPE_STONE,                           //石化

            BF_TYPE_SACRIFICE,                       //牺牲

            BF_TYPE_TAUNT,                            //嘲讽

            BF_TYPE_REFLECT_DAMAGE,                  //反伤

            BF_TYPE_DEF_TO_ATK,                      //防御力转换为攻击力

            BF_TYPE_ATK_TO_DEF,                       //攻击力转换为防御力

            BF_TYPE_TOXIC,                            //毒液

            BF_TYPE_EXCITED,                          //昂奋状态

            BF_TYPE_CONFUSE,                          //混乱状态

            BF_TYPE_DMG_TO_HP,                        //技能伤害的10%转换为指定对象的血量

            BF_TYPE_DMG_TO_DMG,                            //改变目标造成技能伤害的血量百分比

            BF_TYPE_NO_SKILL,                         //不能使用技能

            BF_TYPE_GUARD,                            //保护buff

            BF_TYPE_ICE_CAGE,                         //冰牢

            BF_TYPE_DESTINY_BOND,                     //同命

            BF_TYPE_BURN,                             //灼烧

            BF_TYPE_PRISON,                           //监禁

            BF_TYPE_PLAYOFF,                          //暴击，增伤

            BF_TYPE_CRITICAL_DMG,                     //暴击，暴击时增伤

            BF_TYPE_ABOVEHPPERCENTDEFENDUP,             //高于基于自身血量增加的防御力百分比

            BF_TYPE_BELOWHPPERCENTDEFENDUP,             //低于基于自身血量增加的防御力百分比

            BF_TYPE_REVIVE,                              //复活buff
            
            BF_TYPE_MULTI_DMG,                            //受到的伤害乘倍数

            BF_TYPE_MULTI_DEDMG,                          //施加的伤害乘倍数

            /// <summary>
            /// The explicit values 999 and 1000 break the sequence. Neither appears in
            /// AddBuffToAgent's switch, so both produce a plain GameBuff.
            /// </summary>
            BF_TYPE_BOSS_RAGETIMER = 999,               //世界boss狂怒

            BF_TYPE_SPECIAL_ATTACK = 1000               // 特殊攻式

        }


        /// <summary>
        /// Remaining turns, set from _TimeParam in BuffStart and exposed as LeftTurn. A negative
        /// value is never decremented and never equals zero, so such a buff leaves only through
        /// death, replacement or an explicit RemoveBuffFromAgent call.
        /// </summary>
        protected int m_DurationTurn;

        /// <summary>
        /// Raw tuning values stored by BuffStart; their meaning belongs to each subclass. GuardBuff
        /// and HpChangeBuff use _Param1 as a fraction, and HpDeltaBuff uses it as a multiplier
        /// offset.
        /// </summary>
        protected float m_Param1 = 0;
        protected float m_Param2 = 0;

        public int LeftTurn
        {
            get
            {
                return m_DurationTurn;
            }
        }

        /// <summary>
        /// The count drops before the turn's effects apply. With _TimeParam 2, turn one's start
        /// leaves 1 and turn two's start leaves 0, and turn two's OnTurnEnd removes the buff, so it
        /// spans two turns. HpChangeBuff calls this base first, so the decrement always precedes
        /// its health change.
        /// </summary>
        public virtual void OnTurnStart()
        {
            Log.WriteLine(String.Format("Buff turn start {0} {1} {2}",
				owner, type, m_DurationTurn));
            // The guard keeps zero from going negative, so zero stays the signal that OnTurnEnd
            // acts on.
            if (m_DurationTurn > 0)
            {
                m_DurationTurn--;
            }
        }


        /// <summary>
        /// Removal happens at the end of the turn in which the count reached zero. A buff created
        /// with 0 turns is never decremented and is dropped at the first turn end.
        /// </summary>
        public virtual void OnTurnEnd()
        {
            if (m_DurationTurn == 0)
            {
                RemoveBuffFromAgent(owner, type);
            }
        }

        /// <summary>
        /// The killer argument is unused here. A buff flagged canNotRemove survives its owner's
        /// death.
        /// </summary>
        public virtual void OnAgentDead(Agent killer)
        {
            // Buff cut when dead
            if (!canNotRemove)
            {
                RemoveBuffFromAgent(owner, type);
            }
        }


        /// <summary>
        /// AddBuffToAgent calls this once, after type, owner and fromAgent are set, so overrides
        /// may read those fields. Overrides call this base first so m_Param1, m_Param2 and the turn
        /// count are stored before they compute their own values.
        /// </summary>
        protected virtual void BuffStart(float _Param1,float _Param2, int _TimeParam)
        {
            m_Param1 = _Param1;
            m_Param2 = _Param2;
            m_DurationTurn = _TimeParam;
        }


        /// <summary>
        /// RemoveBuffFromAgent calls this while the buff is still in the owner's map, before the
        /// entry is deleted. The base version only logs.
        /// </summary>
        protected virtual void BuffEnd()
        {
			Log.WriteLine(String.Format ("Buff End {0} {1}",
				owner, type));
        }

        /// <summary>
        /// Empty in the base class. Subclasses such as HpDeltaBuff rewrite result.value in place
        /// for an attack the owner makes, where a negative value is treated as damage.
        /// </summary>
        public virtual void DoAttack(Agent target, ref HpDeltaInfo result)
        {
        }

        /// <summary>
        /// Empty in the base class. GuardBuff and HpDeltaBuff override it to rewrite an incoming
        /// result by ref, and fromAg may be null for source-less changes.
        /// </summary>
        public virtual void DoDefend(Agent fromAg, ref HpDeltaInfo result)
        {
        }

        /// <summary>
        /// Returns the new buff, or null when the target is dead, when an existing buff of this
        /// type cannot be removed, or when the chosen case creates nothing. Parameters pass through
        /// unchanged to BuffStart.
        /// </summary>
        public static GameBuff AddBuffToAgent(Agent ag, BF_TYPE bufType, Agent fromAgent, float _Param1, float _Param2, int _TimeParam)
        {
            // A dead target gets nothing, and its existing buffs are not touched.
            if (!ag.IsAlive)
                return null;
            // Decides two cases below: bosses receive no action-lock buff and no DEATHTIME buff.
            bool isBoss = ag is RaidBoss;
            Log.WriteLine(String.Format("{0} AddBuffTo {1} {2} Param={3} {4} Time={5}",
				fromAgent, ag,
				bufType, _Param1, _Param2, _TimeParam));

            GameBuff ret = null;
            // With one buff per type, reapplying a removable buff ends the old one (BuffEnd runs)
            // and starts fresh, so values and duration reset rather than stack. A non-removable
            // buff blocks the call and stays as it was.
            if (ag.buff.ContainsKey(bufType))
            {
                if (!ag.buff[bufType].canNotRemove)
                {
                    RemoveBuffFromAgent(ag, bufType);
                }
                else
                {
                    return null;
                }
            }
            // Each case picks a subclass. For AttributeBuff it also fills attribute slots, casting
            // AttributeType numerically in the offset cases, which relies on AttributeType keeping
            // those numeric values.
            switch (bufType)
            {
                case BF_TYPE.BF_TYPE_ATT_ALL_DAMAGE_SKILL:
                case BF_TYPE.BF_TYPE_ATT_HEAL_SKILL:
                case BF_TYPE.BF_TYPE_ATT_ALL_DEFEND_SKILL:
                    {
                        // Maps by position: ATT_ALL_DAMAGE_SKILL (1) gives AttributeType 5,
                        // ATT_HEAL_SKILL (2) gives 6 and ATT_ALL_DEFEND_SKILL (3) gives 7.
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = (AttributeModule.AttributeType)(
                            5 + ((int)bufType - 1));
                    }
                    break;
                case BF_TYPE.BF_TYPE_ATT_WATER_DAMAGE_AURA:
                case BF_TYPE.BF_TYPE_ATT_FIRE_DAMAGE_AURA:
                case BF_TYPE.BF_TYPE_ATT_WIND_DAMAGE_AURA:
                case BF_TYPE.BF_TYPE_ATT_EARTH_DAMAGE_AURA:
                    {
                        // WATER_DAMAGE_AURA is 5, so water, fire, wind and earth give
                        // AttributeType 1, 2, 3 and 4.
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = (AttributeModule.AttributeType)(
                            1 + ((int)bufType - 5));
                    }
                    break;
                    // 新光环系列 一转二转发生跳跃
                case BF_TYPE.BF_TYPE_ATT_WATER_DAMAGE_AURA_L2:
                case BF_TYPE.BF_TYPE_ATT_FIRE_DAMAGE_AURA_L2:
                case BF_TYPE.BF_TYPE_ATT_WIND_DAMAGE_AURA_L2:
                case BF_TYPE.BF_TYPE_ATT_EARTH_DAMAGE_AURA_L2:
                    {
                        // WATER_DAMAGE_AURA_L2 is 57 by declaration order, so the L2 tier maps
                        // water to earth onto the same 1 to 4 as the base aura.
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = (AttributeModule.AttributeType)(
                            1 + ((int)bufType - 57));
                    }
                    break;
                case BF_TYPE.BF_TYPE_ATT_WATER_DAMAGE_AURA_L3:
                case BF_TYPE.BF_TYPE_ATT_FIRE_DAMAGE_AURA_L3:
                case BF_TYPE.BF_TYPE_ATT_WIND_DAMAGE_AURA_L3:
                case BF_TYPE.BF_TYPE_ATT_EARTH_DAMAGE_AURA_L3:
                    {
                        // 61, 65 and 69 in this and the next two cases are the positions of the
                        // water member of tiers L3, L4 and L5. Every tier therefore resolves to
                        // the same four element attributes and differs only through its
                        // parameters.
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = (AttributeModule.AttributeType)(
                            1 + ((int)bufType - 61));
                    }
                    break;
                case BF_TYPE.BF_TYPE_ATT_WATER_DAMAGE_AURA_L4:
                case BF_TYPE.BF_TYPE_ATT_FIRE_DAMAGE_AURA_L4:
                case BF_TYPE.BF_TYPE_ATT_WIND_DAMAGE_AURA_L4:
                case BF_TYPE.BF_TYPE_ATT_EARTH_DAMAGE_AURA_L4:
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = (AttributeModule.AttributeType)(
                            1 + ((int)bufType - 65));
                    }
                    break;
                case BF_TYPE.BF_TYPE_ATT_WATER_DAMAGE_AURA_L5:
                case BF_TYPE.BF_TYPE_ATT_FIRE_DAMAGE_AURA_L5:
                case BF_TYPE.BF_TYPE_ATT_WIND_DAMAGE_AURA_L5:
                case BF_TYPE.BF_TYPE_ATT_EARTH_DAMAGE_AURA_L5:
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = (AttributeModule.AttributeType)(
                            1 + ((int)bufType - 69));
                    }
                    break;
                // These types, including every ALL_DAMAGE tier, collapse onto the single
                // ATT_ALL_DAMAGE slot. Nothing in this switch tells them apart, so any difference
                // comes from the parameters or the stored type.
                case BF_TYPE.BF_TYPE_ATT_ALL_DAMAGE_AURA:
                case BF_TYPE.BF_TYPE_ATT_HEAL_AURA:
                case BF_TYPE.BF_TYPE_ENEGRY_POWER:
                case BF_TYPE.BF_TYPE_EMT_POW_WIND_ATK:
                case BF_TYPE.BF_TYPE_ATT_ALL_DAMAGE_AURA_L2:    // 提升伤害进阶
                case BF_TYPE.BF_TYPE_ATT_ALL_DAMAGE_AURA_L3:    // 提升伤害一转
                case BF_TYPE.BF_TYPE_ATT_ALL_DAMAGE_AURA_L4:    // 提升伤害二转
                case BF_TYPE.BF_TYPE_ATT_ALL_DAMAGE_AURA_L5:    // 提升伤害三转
                case BF_TYPE.BF_TYPE_DAMAGE_LOSE:
                case BF_TYPE.BF_TYPE_ATK_BOOST:                 //新增伤害提升buff
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_ALL_DAMAGE;
                    }
                    break;
                // Shares ATT_DEDAMAGE with BF_TYPE_STONE_WALL further down.
                case BF_TYPE.BF_TYPE_ATT_DE_ALL_DAMAGE_AURA:
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_DEDAMAGE;
                    }
                    break;

                case BF_TYPE.BF_TYPE_HPMAX:                 //生命上限buff
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_HEALTH;
                    }
                    break;

                case BF_TYPE.BF_TYPE_ATT_DE_BE_HEAL_AURA:
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_BE_HEALED;
                    }
                    break;
                // Raising and lowering defense share ATT_ALL_DEFEND, and nothing here
                // distinguishes them.
                case BF_TYPE.BF_TYPE_ATT_ALL_DEFEND_AURA:
                case BF_TYPE.BF_TYPE_ATT_DE_DEFEND_AURA:
                case BF_TYPE.BF_TYPE_DEFEND_LOSE:                               // 降低最终伤害
                case BF_TYPE.BF_TYPE_EMT_POW_EARTH_DEF:
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_ALL_DEFEND;
                    }
                    break;
                case BF_TYPE.BF_TYPE_ATT_MOVE_SKILL:
                case BF_TYPE.BF_TYPE_ATT_MOVE_AURA:
                case BF_TYPE.BF_TYPE_ATT_DE_MOVE_AURA:
                    ret = new AttributeBuff();
                    (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_MOVE;
                    break;
                case BF_TYPE.BF_TYPE_ATT_WATER_DEFEND_AURA:
                case BF_TYPE.BF_TYPE_ATT_FIRE_DEFEND_AURA:
                case BF_TYPE.BF_TYPE_ATT_WIND_DEFEND_AURA:
                case BF_TYPE.BF_TYPE_ATT_EARTH_DEFEND_AURA:
                    {

                        // WATER_DEFEND_AURA is 17, so water, fire, wind and earth defense give
                        // AttributeType 12, 13, 14 and 15.
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = (AttributeModule.AttributeType)(
                            12 + ((int)bufType - 17));
                    }
                    break;
                case BF_TYPE.BF_TYPE_ATT_DODGE_SKILL:
                case BF_TYPE.BF_TYPE_ATT_DODGE_SKILL_L2: // 闪避进阶
                case BF_TYPE.BF_TYPE_ATT_DODGE_SKILL_L3: // 闪避一转
                case BF_TYPE.BF_TYPE_ATT_DODGE_SKILL_L4: // 闪避二转
                case BF_TYPE.BF_TYPE_ATT_DODGE_SKILL_L5: // 闪避三转
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_DODGE;
                        break;
                    }
                case BF_TYPE.BF_TYPE_ATT_LUCKY_SKILL:
                case BF_TYPE.BF_TYPE_ATT_LUCKY_SKILL_L2: // 幸运进阶
                case BF_TYPE.BF_TYPE_ATT_LUCKY_SKILL_L3: // 幸运一转
                case BF_TYPE.BF_TYPE_ATT_LUCKY_SKILL_L4: // 幸运二转
                case BF_TYPE.BF_TYPE_ATT_LUCKY_SKILL_L5: // 幸运三转
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_CIRT;
                        break;
                    }

                // Damage-over-time types share HpChangeBuff with the healing cases below. The sign
                // of _Param1 decides loss or gain, because HpChangeBuff adds _Param1 times the
                // owner's max health each turn.
                case BF_TYPE.BF_TYPE_ENEGRY_DOT:
                case BF_TYPE.BF_TYPE_BLEED_DOT:
                case BF_TYPE.BF_TYPE_POISON:
                case BF_TYPE.BF_TYPE_SACRIFICE:
                case BF_TYPE.BF_TYPE_BURN:
                    {
                        ret = new HpChangeBuff();
                        break;
                    }
                case BF_TYPE.BF_TYPE_TOXIC:
                    {
                        ret = new ToxicBuff();
                        break;
                    }
                case BF_TYPE.BF_TYPE_ATT_RECOVER_SKILL:
                case BF_TYPE.BF_TYPE_HEAL_buff:
                    {
                        ret = new HpChangeBuff();
                        break;
                    }
                case BF_TYPE.BF_TYPE_LUCKY_WATER_SKILL:
                case BF_TYPE.BF_TYPE_LUCKY_FIRE_SKILL:
                case BF_TYPE.BF_TYPE_LUCKY_WIND_SKILL:
                case BF_TYPE.BF_TYPE_LUCKY_EARTH_SKILL:
                    {
                        break;
                    }
                case BF_TYPE.BF_TYPE_WATER_DOT:
                case BF_TYPE.BF_TYPE_FIRE_DOT:
                case BF_TYPE.BF_TYPE_WIND_DOT:
                case BF_TYPE.BF_TYPE_EARTH_DOT:
                case BF_TYPE.BF_TYPE_EMT_POW_FIRE_DOT:
                    {
                        ret = new HpChangeBuff();
                        break;
                    }
                case BF_TYPE.BF_TYPE_SHIELD:
                    {
                        ret = new AbsorbShieldBuff();
                        break;
                    }
                case BF_TYPE.BF_TYPE_STONE_WALL:
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_DEDAMAGE;
                    }
                    break;
                case BF_TYPE.BF_TYPE_RAGE:
                    {
                        ret = new RageBuff();
                    }
                    break;
                // Every increase tier writes the same ATT_COOLDOWN slot.
                case BF_TYPE.BF_TYPE_COOLDOWN_AURA:
                case BF_TYPE.BF_TYPE_COOLDOWN_AURA_L2:  // 提升CD进阶
                case BF_TYPE.BF_TYPE_COOLDOWN_AURA_L3:  // 提升CD一转
                case BF_TYPE.BF_TYPE_COOLDOWN_AURA_L4:  // 提升CD二转
                case BF_TYPE.BF_TYPE_COOLDOWN_AURA_L5:  // 提升CD三转
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_COOLDOWN;
                    }
                    break;
                // Decrease tiers use the same ATT_COOLDOWN slot as the increase tiers above.
                case BF_TYPE.BF_TYPE_DE_COOLDOWN_AURA:
                case BF_TYPE.BF_TYPE_DE_COOLDOWN_AURA_L2:   // 降低CD进阶
                case BF_TYPE.BF_TYPE_DE_COOLDOWN_AURA_L3:   // 降低CD一转
                case BF_TYPE.BF_TYPE_DE_COOLDOWN_AURA_L4:   // 降低CD二转
                case BF_TYPE.BF_TYPE_DE_COOLDOWN_AURA_L5:   // 降低CD三转
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_COOLDOWN;
                        break;
                    }
                // Applies at once and stores nothing: ret stays null, so _TimeParam is ignored and
                // the call returns null. The int cast truncates toward zero, so 2.7 gives 2 and
                // -1.5 gives -1.
                case BF_TYPE.BF_TYPE_AP_VALUE:              //每回合行动力增加
                    {
                        ag.APChange((int)_Param1);
                    }
                    break;
                case BF_TYPE.BF_TYPE_AP_PARAM:              //每回合行动力增加比例
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_AP;
                    }
                    break;
                case BF_TYPE.BF_TYPE_AP_STOP:               //行动力不增加
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_APSTOP;
                    }

                    break;

                case BF_TYPE.BF_TYPE_REFLECT_DAMAGE:        //反伤
                    {
                        ret = new ReflectBuff();
                    }
                    break;
                case BF_TYPE.BF_TYPE_GUARD:                 //保护
                    {
                        ret = new GuardBuff();
                    }
                    break;

                // All these control effects share ActionLockBuff. On a RaidBoss ret stays null, so
                // the boss receives no buff of these types.
                case BF_TYPE.BF_TYPE_DIZZY_FREEZE:
                case BF_TYPE.BF_TYPE_FEAR:
                case BF_TYPE.BF_TYPE_ICE_FREEZE:
                case BF_TYPE.BF_TYPE_TWINE:
                case BF_TYPE.BF_TYPE_STONE:
                case BF_TYPE.BF_TYPE_CONFUSE:
                case BF_TYPE.BF_TYPE_PRISON:
                    {
                        if (!isBoss)
                        {
                            ret = new ActionLockBuff();
                        }
                    }
                    break;
                case BF_TYPE.BF_TYPE_DEF_TO_ATK:
                case BF_TYPE.BF_TYPE_ATK_TO_DEF:
                    {
                        ret = new AttributeValueBuff();
                        break;
                    }
                case BF_TYPE.BF_TYPE_DMG_TO_DMG:
                    {
                        ret = new DamageAccumulateBuff();
                        break;
                    }
                // This case and the next fill two attribute slots, where every other AttributeBuff
                // case fills one.
                case BF_TYPE.BF_TYPE_PLAYOFF:
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_CIRT;
                        (ret as AttributeBuff).attribute[1] = AttributeModule.AttributeType.ATT_ALL_DAMAGE;
                        break;
                    }
                case BF_TYPE.BF_TYPE_CRITICAL_DMG:
                    {
                        ret = new AttributeBuff();
                        (ret as AttributeBuff).attribute[0] = AttributeModule.AttributeType.ATT_CIRT;
                        (ret as AttributeBuff).attribute[1] = AttributeModule.AttributeType.ATT_CRIT_DAMAGE;
                        break;
                    }

                case BF_TYPE.BF_TYPE_ICE_CAGE:
                    {
                        ret = new IceCageBuff();
                        break;
                    }

                case BF_TYPE.BF_TYPE_ABOVEHPPERCENTATTACKUP:
                case BF_TYPE.BF_TYPE_BELOWHPPERCENTATTACKUP:
                case BF_TYPE.BF_TYPE_ABOVEHPPERCENTDEFENDUP:
                case BF_TYPE.BF_TYPE_BELOWHPPERCENTDEFENDUP:
                    {
                        ret = new HpDeltaBuff();
                        break;
                    }
                case BF_TYPE.BF_TYPE_DESTINY_BOND:
                    {
                        ret = new DestinyBondBuff();
                        break;
                    }
                // Like the action locks, this is skipped for bosses.
                case BF_TYPE.BF_TYPE_DEATHTIME:
                    {
                        if (!isBoss)
                        {
                            ret = new DeathBlessBuff();
                        }
                        break;
                    }
                case BF_TYPE.BF_TYPE_INVINCIBLE:
                    {
                        ret = new InvincibleBuff();
                        break;
                    }
                case BF_TYPE.BF_TYPE_MULTI_DMG: //受到的伤害乘倍数
                case BF_TYPE.BF_TYPE_MULTI_DEDMG: // 施加的伤害乘倍数
                    {
                        ret = new MultiDamageBuff();
                        break;
                    }
                case BF_TYPE.BF_TYPE_REVIVE:
                    {
                        ret = new ReviveBuff();
                        break;
                    }
                // Unlisted types still get registered and counted down as a plain GameBuff.
                default:
                    {
                        ret = new GameBuff();
                        break;
                    }
            }
            // Nothing is stored in this case. Any earlier buff of the same type was already
            // removed above.
            if (ret == null)
            {
                return null;
            }
            // The order matters: type, map entry, owner and source are all set before BuffStart,
            // because overrides such as HpChangeBuff read fromAgent inside it.
            ret.type = bufType;
            ag.buff[bufType] = ret;
            ret.owner = ag;
            ret.fromAgent = fromAgent;
            ret.BuffStart(_Param1,_Param2, _TimeParam);
            return ret;
        }

        /// <summary>
        /// Does nothing when the type is absent. It ignores canNotRemove, so callers that respect
        /// the flag check it themselves, as AddBuffToAgent and OnAgentDead do.
        /// </summary>
        public static void RemoveBuffFromAgent(Agent ag, BF_TYPE bufType)
        {
            if (ag.buff.ContainsKey(bufType))
            {
                GameBuff gameBuff = ag.buff[bufType];
                gameBuff.BuffEnd();
                ag.buff.Remove(bufType);
            }
        }
    }
}
