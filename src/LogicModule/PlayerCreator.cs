/*
 * Builds battle agents for cards, monsters, raid bosses and boss weakness points, filling their
 * stats from the DataManager tables. Every creation path draws its ID from pickNewID, so all
 * objects made by one creator share a single counter and get distinct IDs starting at 0. Card
 * agents go through createCardAgent, which scales card stats by level and equipment and attaches
 * active, passive and leader skills. Monsters and bosses first get their common fields from
 * createAgent and then take flat stats straight from MonsterData.
 */
using System.Collections.Generic;
using UnityEngine;


namespace LogicModule
{
    /// <summary>
    /// 角色生成管理器
    /// </summary>
    public class PlayerCreator
    {
        /// <summary>
        /// 当前可用的 ID
        /// </summary>
        int m_CurrentID;

        public PlayerCreator()
        {
        }

        int pickNewID()
        {
            // Post-increment returns the current value before advancing, so the first call yields
            // 0, the next 1, and so on.
            return m_CurrentID++;
        }


        /// <summary>
        /// Both public card overloads forward to createCardAgent; this one takes the card from
        /// cardID, while the SItemInfo overload takes it from ID.
        /// </summary>
        public Agent CreateCardAgent(SAgentInfo _info, int _teamID, int _x, int _y)
        {
            return createCardAgent(_info.cardID, _teamID, _info.level, _x, _y, _info.skillInfoMap, _info.equipmentMap);
        }

        public Agent CreateCardAgent(SItemInfo _info, int _teamID, int _x, int _y)
        {
            return createCardAgent(_info.ID, _teamID, _info.level, _x, _y, _info.skillInfoMap, _info.equipmentMap);
        }

        public Agent CreateMonster(int _monsterID, int _teamID, int _x, int _y)
        {
            MonsterData md = DataManager.Instance.MonsterData[_monsterID];
            Agent ag = null;
            // ag starts null, so createAgent allocates a plain Agent; a null result means the
            // monster's CardID has no CardData entry.
            createAgent(md.CardID, _teamID, _x, _y, ref ag);
            if (ag == null)
            {
                return null;
            }

            // Monster stats come unscaled from MonsterData, unlike card agents; health and
            // cachedHealth both start at full and ap at zero.
            ag.size = md.Size;
            ag.level = md.Level;
            ag.attackValue = md.ATK;
            ag.defendValue = md.DEF;
            ag.maxHealth = md.HP;
            ag.cachedHealth = ag.maxHealth;
            ag.turn = md.StartTurn;
            ag.maxTurn = md.MaxTurn;
            ag.health = ag.maxHealth;
            ag.ap = 0;

            if (md.AbilityID > 0)
            {
                ag.skill = GameSkill.CreateNewSkill(md.AbilityID, ag);
            }

            return ag;
        }

        public Agent CreateBoss(int _monsterID, int _teamID, int _x, int _y)
        {
            RaidBoss boss = new RaidBoss();
            MonsterData md = DataManager.Instance.MonsterData[_monsterID];
            Agent ag = boss;
            // Passing the already-built RaidBoss through ref makes createAgent fill its common
            // fields instead of allocating a plain Agent.
            createAgent(md.CardID, _teamID, _x, _y, ref ag);
            if (boss == null)
            {
                return null;
            }

            boss.size = md.Size;
            boss.level = md.Level;
            boss.attackValue = md.ATK;
            boss.defendValue = md.DEF;
            boss.maxHealth = md.HP;
            boss.cachedHealth = boss.maxHealth;
            boss.turn = md.StartTurn;
            boss.maxTurn = md.MaxTurn;
            boss.health = boss.maxHealth;
            boss.ap = 0;

            if (md.AbilityID > 0)
            {
                boss.skill = GameSkill.CreateNewSkill(md.AbilityID, boss);
            }
            // Copies md.Param into a new list, so later changes to the boss's weakness list leave
            // the MonsterData record untouched.
            boss.weaknessElement = new List<int>(md.Param);
            boss.weaknessCount = md.SubParam;

            return boss;
        }
        private void createAgent(int _cardID, int _teamID, int _x, int _y, ref Agent ag)
        {
            // An unknown card ID hands null back through ag, and callers check for it before going
            // on.
            if (!DataManager.Instance.CardData.ContainsKey(_cardID))
            {
                ag = null;
                return;
            }

            if (ag == null)
            {
                ag = new Agent();
            }
            ag.id = pickNewID();
            ag.cardId = _cardID;

            ag.teamId = _teamID;
            ag.posX = _x;
            ag.posY = _y;
            ag.state = AgentState.Normal;

            CardData cd = DataManager.Instance.CardData[_cardID];
            ag.element = (EMT_TYPE)cd.Element;
            ag.maxAP = cd.Fury;
        }

        public Agent CreateBossWeakness(RaidBoss owner, int _x, int _y, EMT_TYPE element)
        {
            // A weakness point is not backed by a card: cardId is 0, its stats are fixed at one
            // health and one turn, and it joins its owner's team.
            RaidBossWeakness weakness = new RaidBossWeakness();
            weakness.owner = owner;
            weakness.id = pickNewID();
            weakness.cardId = 0;

            weakness.teamId = owner.teamId;
            weakness.posX = _x;
            weakness.posY = _y;
            weakness.element = element;
            weakness.state = AgentState.Normal;
            weakness.maxHealth = 1;
            weakness.cachedHealth = weakness.maxHealth;
            weakness.turn = 1;
            weakness.maxTurn = 1;
            weakness.maxAP = 100;

            weakness.health = weakness.maxHealth;
            weakness.ap = 0;

            // Registers the weakness on its boss, so the boss holds each weakness created for it.
            owner.weakness.Add(weakness);

            return weakness;
        }


        private Agent createCardAgent(int _cardID, int _teamID, int _level, int _x, int _y, ItemSkillInfoMap _skill, CardEquipMap _equip)
        {
            Agent ag = null;
            createAgent(_cardID, _teamID, _x, _y, ref ag);
            if (ag == null)
            {
                return null;
            }

            CardData cd = DataManager.Instance.CardData[_cardID];

            // 装备属性比例加成
            float addHp = 0, addAtk = 0, addDef = 0, addCrit = 0;
            // Each equipped item adds its rise rate times equipLevel to a fractional bonus; an
            // ATKRise of 0.05 at equipLevel 3 adds 0.15, later applied as a ×1.15 multiplier.
            if (_equip != null)
            {
                foreach (KeyValuePair<int, SCardEquipInfo> it in _equip)
                {
                    EquipmentData ed = DataManager.Instance.EquipmentData[it.Value.equipID];
                    bool bEvent = false;
                    // The event rates are added only when StarsFlag has the bit tested for the
                    // current game style; PvE also needs mapID above 30000, and any other style
                    // never gets them.
                    switch (MainGame.instance.gameType)
                    {
                        case MainGame.EGameStyle.eGameStyle_PvP:
                            if ((ed.StarsFlag & 0x4) > 0)
                            {
                                bEvent = true;
                            }
                            break;
                        case MainGame.EGameStyle.eGameStyle_Boss:
                            if ((ed.StarsFlag & 0x2) > 0)
                            {
                                bEvent = true;
                            }
                            break;
                        case MainGame.EGameStyle.eGameStyle_PvE:
                            if ((ed.StarsFlag & 0x1) > 0 && MainGame.instance.mapID > 30000)
                            {
                                bEvent = true;
                            }
                            break;
                        default:
                            break;
                    }
                    addHp += (bEvent ? ed.HPRise + ed.EventHPRise : ed.HPRise) * it.Value.equipLevel;
                    addAtk += (bEvent ? ed.ATKRise + ed.EventATKRise : ed.ATKRise) * it.Value.equipLevel;
                    addDef += (bEvent ? ed.DEFRise + ed.EventDEFRise : ed.DEFRise) * it.Value.equipLevel;
                    // Crit has no event variant and is later added to Lucky rather than used as a
                    // multiplier.
                    addCrit += ed.CritRise * it.Value.equipLevel;
                }
            }

            ag.level = _level;
            // The level factor is 0.92 + 0.08 × level, so 1.0 at level 1 and 1.8 at level 11; with
            // card ATK 100, level 11 and a 0.15 bonus, attack is 100 × 1.8 × 1.15 = 207, truncated
            // by the int cast.
            ag.attackValue = (int)(cd.ATK * (0.92f + 0.08f * _level) * (1 + addAtk));
            ag.defendValue = (int)(cd.DEF * (0.92f + 0.08f * _level) * (1 + addDef));
            ag.critValue = cd.Lucky + addCrit;
            ag.maxHealth = (int)(cd.HP * (0.92f + 0.08f * _level) * (1 + addHp));
            ag.cachedHealth = ag.maxHealth;
            ag.health = ag.maxHealth;
            ag.ap = 0;

            // The owned skill is matched to Skill[0] by ID / 1000, so an owned 12003 matches a
            // card entry of 12001 since both divide to 12; the first match wins.
            if (cd.Skill[0] > 0)    // 主动技能
            {
                foreach (KeyValuePair<int, SItemSkillInfo> it in _skill)
                {
                    if (it.Value.skillID / 1000 == cd.Skill[0] / 1000)
                    {
                        ag.skill = GameSkill.CreateNewSkill(it.Value.skillID, ag);
                        break;
                    }
                }
            }

            // Entries from index 1 on are passives; zero or negative entries are skipped.
            for (int i = 1; i < cd.Skill.Length; ++i)    // 被动技能
            {
                if (cd.Skill[i] > 0)
                {
                    ag.passiveSkill.Add(PassiveSkill.CreateNewPassiveSkill(cd.Skill[i], ag));
                }
            }
            // The leader skill is added for any agent at x 0, or for a team 0 agent at y 1.
            if (_x == 0 || (_teamID == 0 && _y == 1))    // 队长技
            {
                if (cd.LeaderSkill > 0)
                {
                    ag.passiveSkill.Add(PassiveSkill.CreateNewPassiveSkill(cd.LeaderSkill, ag));
                }
            }

            return ag;
        }
    }
}
