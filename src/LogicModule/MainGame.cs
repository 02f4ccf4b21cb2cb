/*
 * Runs a turn-based battle between two teams, one frame at a time. A Create*Game method fills the
 * teams and informs the replay. StartGame fires born passives and builds the first wave. Each
 * Update then advances the frame, updates turn counters when a turn has ended, and lets
 * updateFrame choose the agent whose turn counter is 0 and call its Move. The chosen action comes
 * back through AgentMakeMove, which applies it, resolves deaths and raises onAgentMakeMove. A
 * seeded Random shared by the game drives special attacks and the placement of boss weaknesses.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

namespace LogicModule
{
    public class MainGame
    {
        public const int hashVersion = 0;
        public delegate void onNewWaveDel();
        public delegate void onTurnEndDel();
        public delegate void onGameEndDel(int winTeam);
        public delegate void onAgentTurnStartDel(Agent _ag, List<HpDeltaInfo> hpinfo);
        public delegate void onAgentMakeMoveDel(Agent _ag, Agent[] _target, int _attacktype, List<HpDeltaInfo> hpinfo);
        public delegate void onSpecialAttackDel(int type, List<HpDeltaInfo> hpinfo);
        public event onNewWaveDel onNewWave;
        public event onTurnEndDel onTurnEnd;
        public event onGameEndDel onGameEnd;
        public event onAgentTurnStartDel onAgentTurnStart;
        public event onAgentMakeMoveDel onAgentMakeMove;
        public event onSpecialAttackDel onSpecialAttack;

        public enum EGameStyle
        {
            eGameStyle_PvE, eGameStyle_PvP, eGameStyle_Boss,eGameStyle_Tutorial
        }

        public enum RESULT_TYPE
        {
            eResult_WinTeam,
            eResult_MyDeadCount,
            eResult_EnemyDeadCount,
            eResult_StartBossHealth,
            eResult_EndBossHealth,
            eResult_KillSpecialMonster,
            eResult_UseReviveTime,
            eResult_UseWaterTime,
            eResult_UseFireTime,
            eResult_UseWindTime,
            eResult_UseEarthTime,
            eResult_UseAuto,
            eResult_Invalid,
        }

        /// <summary>
        /// Set by the constructor, so it refers to the most recently created game.
        /// </summary>
        public static MainGame instance;

        public EGameStyle gameType;

        public int mapID;
        public int waveID;

        public static readonly int maxElemenet = 100;

        public int[] elementPower = new int[4];
       
        /// <summary>
        /// Index into teams for the side whose turn it is. It is flipped with 1 - id, so it stays 0
        /// or 1.
        /// </summary>
        public int currentTurnTeamId;
        /// <summary>
        /// Counts Update steps and is passed to replay.Apply after each frame.
        /// </summary>
        public uint frameId;

        public bool gameEnd;

        /// <summary>
        /// Holds the element of a special attack triggered by the last basic attack, or 0 when none
        /// is pending. UseSpecialAttack does nothing at 0 or below, and every AgentMakeMove resets
        /// it to 0 before acting.
        /// </summary>
        public int waitingSpecialAttack = 0;
        /// <summary>
        /// The number of basic attacks m_SpecialAttackCount must reach before updateTurn may give
        /// an enemy the special-attack buff in PvE.
        /// </summary>
        public int countingSpecialAttack = 6;
        public Dictionary<int, Team> teams;

        /// <summary>
        /// The agent whose move is awaited. It is null between moves. AgentMakeMove rejects a
        /// non-assist move from any other agent.
        /// </summary>
        public Agent currentAgent;
        public Dictionary<RESULT_TYPE, int> resultData = new Dictionary<RESULT_TYPE, int>();


        //友方Boss用；
        public long bossStartHealth;    //开始时候的Boss血量
        public long bossEndHealth;      //战斗后的Boss血量
        public float bossDamageEnhance = 1f; //Boss伤害增幅

        /// <summary>
        /// Set by InitWave and NextTurn, and consumed by the next Update, which then runs
        /// updateTurn once.
        /// </summary>
        bool m_CurrentTurnEnd;
        PlayerCreator m_PC;
        public ReplayManager replay;
        /// <summary>
        /// Collects hp changes during a frame for onAgentTurnStart. It is cleared at the start of
        /// every updateFrame and filled by AddAgentHpInfo and by death passives.
        /// </summary>
        List<HpDeltaInfo> m_CacheHpInfo = new List<HpDeltaInfo>();

        public Random rand;
        public int rndSeed;
        /// <summary>
        /// Counts basic attacks. It is reset to 0 only when updateTurn actually gives a
        /// special-attack buff.
        /// </summary>
        int m_SpecialAttackCount = 0;   //特攻计数器；

        public MainGame()
        {
            instance = this;
            m_PC = new PlayerCreator();
            replay = new ReplayManager(this);

            rndSeed = 1000;
            // A fixed default seed gives every game built here the same random sequence until
            // ResetRandomSeed replaces it.
            rand = new Random(rndSeed);
            teams = new Dictionary<int, Team>();
        }

        public void ResetRandomSeed(int seed)
        {
            rndSeed = seed;
            rand = new Random(seed);
        }

        public void StartRecord()
        {
            replay.CreateNewReplay();
        }

        /// <summary>
        /// Searches each team's agents and then that team's assistant, and returns the first id
        /// match, or null if nothing matches.
        /// </summary>
        public Agent GetAgent(int _id)
        {
            for (int i = (int)TeamType.TT_PLAYER; i <= (int)TeamType.TT_ENEMY; i++)
            {
                if(teams[i].agents.ContainsKey(_id))
                {
                    return teams[i].agents[_id];
                }
                if (teams[i].assistantAgent != null && teams[i].assistantAgent.id == _id)
                {
                    return teams[i].assistantAgent;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces both teams, then adds one player agent per card with turn order i + 1. The
        /// first created agent becomes leader while leaderId is still negative. A null agent is
        /// skipped but still uses up its index, so turn numbers can have gaps. The enemy team stays
        /// empty until InitWave fills it.
        /// </summary>
        public void CreatePVEGame(ArrayList mycard, SAgentInfo friendCard, int _mapID)
        {
            mapID = _mapID;
            gameType = EGameStyle.eGameStyle_PvE;
            teams[(int)TeamType.TT_PLAYER] = new Team((int)TeamType.TT_PLAYER, TeamType.TT_PLAYER);
            teams[(int)TeamType.TT_ENEMY] = new Team((int)TeamType.TT_ENEMY, TeamType.TT_ENEMY);
            // for pbe and pvp
            for (int i = 0; i < mycard.Count; ++i)
            {
                Agent newAg;
                newAg = m_PC.CreateCardAgent((SAgentInfo)mycard[i], (int)TeamType.TT_PLAYER, i, 0);
                if (newAg != null)
                {
                    teams[(int)TeamType.TT_PLAYER].agents.Add(newAg.id, newAg);
                    if (teams[(int)TeamType.TT_PLAYER].leaderId < 0)
                        teams[(int)TeamType.TT_PLAYER].leaderId = newAg.id;
                    newAg.turn = i + 1;
                    newAg.maxTurn = mycard.Count;
                    newAg.SetControlType(ControlType.Player);
                }
                
               

            }

            // The friend joins only when its cardID is positive. It is kept out of agents, so turn
            // scheduling and dead counts skip it, and it starts with full AP.
            if (friendCard != null && friendCard.cardID > 0)
            {
                teams[(int)TeamType.TT_PLAYER].assistantAgent = m_PC.CreateCardAgent(friendCard, (int)TeamType.TT_PLAYER, 0, 1);
                teams[(int)TeamType.TT_PLAYER].assistantAgent.assist = true;
                teams[(int)TeamType.TT_PLAYER].assistantAgent.ap = teams[(int)TeamType.TT_PLAYER].assistantAgent.maxAP;

            }
            replay.CreatePvEGame(mycard, friendCard, mapID);
        }



        //[IF]创建boss游戏的数据
        public void CreateBossGame(ArrayList mycard, SAgentInfo friendCard, int bossID, long bossStartHp, int bossEnhance)
        {
            // Boss games store the boss id in mapID, so StartGame reads the first wave of bossID
            // from the battle data. bossEndHealth starts equal to the starting health.
            mapID = bossID;
            gameType = EGameStyle.eGameStyle_Boss;
            bossStartHealth = bossStartHp;
            bossEndHealth = bossStartHealth;
            bossDamageEnhance = bossEnhance;    //buff来提高伤害
            teams[(int)TeamType.TT_PLAYER] = new Team((int)TeamType.TT_PLAYER, TeamType.TT_PLAYER);
            teams[(int)TeamType.TT_ENEMY] = new Team((int)TeamType.TT_ENEMY, TeamType.TT_ENEMY);
            // for pbe and pvp
            for (int i = 0; i < mycard.Count; ++i)
            {
                Agent newAg;
                newAg = m_PC.CreateCardAgent((SAgentInfo)mycard[i], (int)TeamType.TT_PLAYER, i, 0);
                if (newAg != null)
                {
                    teams[(int)TeamType.TT_PLAYER].agents.Add(newAg.id, newAg);
                    if (teams[(int)TeamType.TT_PLAYER].leaderId < 0)
                        teams[(int)TeamType.TT_PLAYER].leaderId = newAg.id;
                    newAg.turn = i + 1;
                    newAg.maxTurn = mycard.Count;
                    newAg.SetControlType(ControlType.Player);
                }
                
            }
            replay.CreateBossGame(mycard, friendCard, bossID, bossStartHp, bossEnhance);
        }

        public void CreatePVPGame(ArrayList mycard,ArrayList opponent)
        {
            gameType = EGameStyle.eGameStyle_PvP;
            teams[(int)TeamType.TT_PLAYER] = new Team((int)TeamType.TT_PLAYER, TeamType.TT_PLAYER);
            // The second team is also created with the player type. Because of that, its defeat in
            // updateFrame calls EndGame(1 - team) instead of advancing waves.
            teams[(int)TeamType.TT_ENEMY] = new Team((int)TeamType.TT_ENEMY, TeamType.TT_PLAYER);

            for (int i = 0; i < mycard.Count;++i )
            {
                Agent newAg = null;
                if(mycard[i] is SAgentInfo)
                {
                    newAg = m_PC.CreateCardAgent((SAgentInfo)mycard[i], (int)TeamType.TT_PLAYER, i, 0);
                }
                else
                {
                    newAg = m_PC.CreateCardAgent((SItemInfo)mycard[i], (int)TeamType.TT_PLAYER, i, 0);
                }
                if(newAg!=null)
                {
                    teams[(int)TeamType.TT_PLAYER].agents.Add(newAg.id, newAg);
                    if (teams[(int)TeamType.TT_PLAYER].leaderId < 0)
                        teams[(int)TeamType.TT_PLAYER].leaderId = newAg.id;
                    newAg.turn = i + 1;
                    // PvP fixes maxTurn at 4 regardless of how many cards there are.
                    newAg.maxTurn = 4;
                    newAg.SetControlType(ControlType.Player);
                }

            }

            //enemy
            for (int i = 0; i < opponent.Count; ++i)
            {
                Agent newAg = null;
                if (opponent[i] is SAgentInfo)
                {
                    // The two position arguments are (i % 2) * 2 and i / 2, so indices 0 to 3 give
                    // (0,0), (2,0), (0,1) and (2,1).
                    newAg = m_PC.CreateCardAgent((SAgentInfo)opponent[i], (int)TeamType.TT_ENEMY, i % 2 * 2, i / 2);

                }
                else
                {
                    newAg = m_PC.CreateCardAgent((SItemInfo)opponent[i], (int)TeamType.TT_ENEMY, i % 2 * 2, i / 2);
                }
                if (newAg != null)
                {
                    teams[(int)TeamType.TT_ENEMY].agents.Add(newAg.id, newAg);
                    if (teams[(int)TeamType.TT_ENEMY].leaderId < 0)
                        teams[(int)TeamType.TT_ENEMY].leaderId = newAg.id;
                    newAg.turn = i + 1;
                    newAg.maxTurn = 4;
                    // AI opponents start with 40 AP.
                    newAg.ap = 40;
                    newAg.SetControlType(ControlType.AI);
                }
                
            }


            replay.CreatePvPGame(mycard, opponent);

        }

        /// <summary>
        /// Fires OnBorn for each starting agent on both teams and for the player assistant. It then
        /// picks the first wave, builds it through InitWave, and applies the replay for the current
        /// frameId.
        /// </summary>
        public void StartGame()
        {
            //init all npc;
            foreach(var ag in teams[0].agents)
            {
                foreach(var ps in ag.Value.passiveSkill)
                {
                    ps.OnBorn();
                }
            }

            if(teams[0].assistantAgent!=null)
            {
                foreach (var ps in teams[0].assistantAgent.passiveSkill)
                {
                    ps.OnBorn();
                }
            }

            foreach (var ag in teams[1].agents)
            {
                foreach (var ps in ag.Value.passiveSkill)
                {
                    ps.OnBorn();
                }
            }
            // When mapID is 0 or less, waveID keeps whatever value it already had.
            if (mapID > 0)
                waveID = DataManager.Instance.BattleData[mapID].Waves[0];
            InitWave();
            replay.Apply(frameId);

        }

        /// <summary>
        /// Does nothing once gameEnd is set. Otherwise it bumps frameId, runs updateTurn once if
        /// the previous frame ended a turn, runs updateFrame, and applies the replay for the new
        /// frame.
        /// </summary>
        public void Update()
        {
            if(!gameEnd)
            {
                frameId++;
                // rand.Next() is evaluated as a format argument on every frame, so each Update
                // advances the shared random sequence. Removing the call would change every later
                // special-attack and weakness roll.
                Log.WriteLine(string.Format("======Update : frameid={2}  turnend={0} rand={1}======", m_CurrentTurnEnd,rand.Next(),frameId));
                if (m_CurrentTurnEnd)
                {
                    m_CurrentTurnEnd = false;
                    updateTurn();
                }
                updateFrame();
                replay.Apply(frameId);
            }
        }

        /// <summary>
        /// In PvP this only hands the turn to team 0 and marks the turn ended. In other modes it
        /// does nothing while enemies remain; otherwise it spawns the wave's monsters, adds boss
        /// weaknesses and fires their born passives. onNewWave is raised in both cases.
        /// </summary>
        public void InitWave()
        {
            if(gameType == EGameStyle.eGameStyle_PvP)
            {
                currentTurnTeamId = 0;
                m_CurrentTurnEnd = true;
            }
            else
            {
                if(teams[(int)TeamType.TT_ENEMY].agents.Count>0)
                {
                    Log.WriteLine("wave not clear!");
                    return;
                }
                BattleWaveData bwd = DataManager.Instance.BattleWaveData[waveID];

                RaidBoss boss = null;
                // Slot i is placed at i / 2 and i % 2, so slot 5 goes to (2,1). BossId counts from
                // 1, which is why the check below uses i + 1.
                for (int i = 0; i < 6; i++)
                {
                    if (bwd.Monsters.ContainsKey(i))
                    {
                        Agent newMonster = m_PC.CreateMonster(bwd.Monsters[i], (int)TeamType.TT_ENEMY, i / 2, i % 2);
                        if (i + 1 == bwd.BossId)
                        {
                            newMonster.type = AgentType.Boss;
                            if(gameType == EGameStyle.eGameStyle_Boss)
                            {
                                //友军Boss 特殊处理
                                newMonster = m_PC.CreateBoss(bwd.Monsters[i], (int)TeamType.TT_ENEMY, i / 2, i % 2);
                                newMonster.health = bossStartHealth;
                                boss = (RaidBoss)newMonster;
                                //附加属性boss的位置
                                teams[(int)TeamType.TT_ENEMY].leaderId = newMonster.id;
                            }
                        }
                        teams[(int)TeamType.TT_ENEMY].agents.Add(newMonster.id, newMonster);
                        newMonster.SetControlType(ControlType.AI);
                    }

                }

                if(boss!=null)
                    CreateBossWeakness(boss);

                // OnBorn runs for every enemy now present, including the weakness agents just
                // added.
                foreach (var ag in teams[1].agents)
                {
                    foreach (var ps in ag.Value.passiveSkill)
                    {
                        ps.OnBorn();
                    }
                }
                currentTurnTeamId = 0;
                m_CurrentTurnEnd = true;
            }
            if (onNewWave != null)
                onNewWave.Invoke();
        }


        public void EndGame(int winTeam)
        {
            gameEnd = true;
            gameResultCheck(winTeam);
            if (onGameEnd != null)
                onGameEnd.Invoke(winTeam);
        }
        /// <summary>
        /// Records the winner and each team's dead agents; assistants are not counted. In boss
        /// games, the leader's remaining health becomes bossEndHealth when leaderId is positive.
        /// </summary>
        void gameResultCheck(int WinTeamID)
        {
            resultData[RESULT_TYPE.eResult_WinTeam] = WinTeamID;
            int[] deadCount = new int[2];
            for (int team = 0; team < 2; team++)
            {
                foreach (var ag in teams[team].agents)
                {
                    if (!ag.Value.IsAlive)
                        ++deadCount[team];
                }
            }

            resultData[RESULT_TYPE.eResult_MyDeadCount] = deadCount[0];
            resultData[RESULT_TYPE.eResult_EnemyDeadCount] = deadCount[1];
            switch (gameType)
            {
                case EGameStyle.eGameStyle_PvE:
                    {

                    }
                    break;
                case EGameStyle.eGameStyle_Boss:
                    {
                        if (teams[(int)TeamType.TT_ENEMY].leaderId > 0)
                        {
                            bossEndHealth = teams[(int)TeamType.TT_ENEMY].agents[teams[(int)TeamType.TT_ENEMY].leaderId].health;
                        }
                    }
                    break;

            }
        }

        public void NextTurn()
        {
            Log.WriteLine("Turn End: ");
            m_CurrentTurnEnd = true;
            if (onTurnEnd != null)
                onTurnEnd.Invoke();
        }

        /// <summary>
        /// For a player team outside PvP, this decrements each living agent's turn and forces the
        /// lowest to 0, so one agent acts next. Ties go to the first agent seen. For example, turns
        /// 2, 3 and 4 become 1, 2 and 3, and the 1 is then set to 0.
        /// </summary>
        void updateTurn()
        {
            if (teams[(int)currentTurnTeamId].type == TeamType.TT_PLAYER && gameType != EGameStyle.eGameStyle_PvP)
            {
                int mintime = 99;
                Agent minAgent = null;
                foreach(var ag in teams[currentTurnTeamId].agents)
                {
                    if(!ag.Value.IsAlive)
                        continue;

                    ag.Value.turn--;
                    if(ag.Value.turn<mintime)
                    {
                        minAgent = ag.Value;
                        mintime = minAgent.turn;
                    }
                }
                if(minAgent!=null)
                    minAgent.turn = 0;

                // In PvE, once the counter reaches countingSpecialAttack, each living enemy that
                // is neither a weakness nor a RaidBoss is rolled in turn. A roll of 0 resets the
                // counter, so the enemies after it in the loop no longer qualify. The buff lasts 2
                // when that enemy's turn is 1 or less, and 1 otherwise.
                if(gameType == EGameStyle.eGameStyle_PvE)
                {
                    //切换时设置特攻
                    foreach (var ag in teams[1-currentTurnTeamId].agents)
                    {
                        if (!ag.Value.IsAlive || ag.Value.type == AgentType.BossWeakness)
                            continue;

                        if (m_SpecialAttackCount >= countingSpecialAttack && !(ag.Value is RaidBoss))
                        {
                            int special = rand.Range(0, 2);
                            if (special == 0)
                            {
                                m_SpecialAttackCount = 0;
                                GameBuff.AddBuffToAgent(ag.Value, GameBuff.BF_TYPE.BF_TYPE_SPECIAL_ATTACK, null, 0, 0, ag.Value.turn <= 1 ? 2 : 1);
                            }
                        }

                    }
                }
            }
            else
            {
                // For enemy teams and PvP, each living non-weakness agent only decrements its own
                // turn, and none is forced to 0.
                foreach (var ag in teams[currentTurnTeamId].agents)
                {
                    if (!ag.Value.IsAlive || ag.Value.type == AgentType.BossWeakness)
                        continue;
                    ag.Value.turn--;
                }
            }
        }




        /// <summary>
        /// First checks for defeat. If the player side is defeated, the game ends for the other
        /// side. If the enemy side is defeated, play moves to the next wave, or ends with a player
        /// win when NextWave is 0. Either way the frame stops there. Otherwise, the first living
        /// agent of the current team with turn 0 starts its turn and moves. If no such agent
        /// remains, the turn passes to the other team.
        /// </summary>
        void updateFrame()
        {
            m_CacheHpInfo.Clear();
            currentAgent = null;

            for (int team = 0; team < 2;team++ )
            {
                if(teams[team].IsDefeated)
                {
                    if(teams[team].type == TeamType.TT_PLAYER)
                    {
                        EndGame(1 - team);
                    }
                    else if(teams[team].type == TeamType.TT_ENEMY)
                    {
                        waveID = DataManager.Instance.BattleWaveData[waveID].NextWave;
                        if (waveID == 0 )
                        {
                            EndGame(0); //向上层通知结束，上层主动请求对方死亡结果，然后再调用NextTurn
                            return;
                        }
                        else
                        {
                            teams[1].agents.Clear();
                            InitWave();
                        }
                    }
                    // Only the first defeated team in the loop is handled in a frame.
                    return;
                }
            }

            foreach(var ag in teams[currentTurnTeamId].agents)
            {
                if(!ag.Value.IsAlive)
                    continue;
                // Only the first matching agent acts in this frame; the method returns right after
                // it.
                if(ag.Value.turn==0)
                {
                    currentAgent = ag.Value;
                    ag.Value.TurnStart();
                    AgentTurnStart(currentAgent);
                    Log.WriteLine("Start agent move:" + currentAgent);
                    // The alive check after TurnStart catches an agent that died during it. Such
                    // an agent runs its death passives into the cache and goes to AfterDead
                    // without moving.
                    if (currentAgent.IsAlive)
                        currentAgent.Move();
                    else
                    {
                        foreach (var ps in currentAgent.passiveSkill)
                        {
                            ps.OnDeath(ref m_CacheHpInfo); //因为很多被动死亡时没有目标了
                        }
                        currentAgent.state = AgentState.AfterDead;
                        
                    }
                    return;
                }
            }

            currentAgent = null;
            Log.WriteLine("No valid agent, next turn");
            currentTurnTeamId = 1 - currentTurnTeamId;

            //当团队切换时
            NextTurn();
        }

        /// <summary>
        /// Applies an agent's chosen action. Assist agents may act whenever an agent of their own
        /// team is acting; all others only when they are currentAgent. Type 0 is a basic attack, -1
        /// is a wait, and a value equal to the agent's skill id uses that skill if CanUseSkill
        /// allows it. Any other value does nothing. Afterwards deaths are resolved, TurnEnd runs
        /// and listeners receive the collected hp changes.
        /// </summary>
        public void AgentMakeMove(Agent _ag, Agent[] _target, int _attacktype,int param1,int param2)
        {
            if (_ag.assist)
            {
                // These two checks reject an assist move when no agent is acting or the acting
                // agent belongs to another team.
                if (currentAgent != null && currentAgent.teamId != _ag.teamId)
                    return;
                if (currentAgent == null)
                    return;
            }
            else if (currentAgent != _ag)
            {
                return;
            }

            Log.WriteLine(string.Format("AgentMakeMove {0} type:{1} param={2}", _ag, _attacktype, param1));
            List<HpDeltaInfo> hpdict = new List<HpDeltaInfo>();

            waitingSpecialAttack = 0;
            
			// A basic attack gains 35 AP and adds one to the special-attack counter before any
			// target is hit.
			if (_attacktype == 0)
            {
                // normal action
                _ag.APChange(35);

                //特攻计数器变化
                m_SpecialAttackCount++;

                foreach (Agent target in _target)
                {
                    int actType = (int)0;
                    HpDeltaInfo hpInfo = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_BASIC, actType, target.id, _ag.id);
                    // param1 is a percentage, so 150 gives GetActionValue(1.5).
                    target.DoDamage(_ag, _ag.GetActionValue(param1/100f), _ag.element, ref hpInfo);
                    
                    hpdict.Add(hpInfo);

                    // A kill gives 60 more AP unless the target was a weakness agent. A target
                    // that survives runs its OnDamage passives into the same list.
                    if (!target.IsAlive)
                    {
                        if (target.type != AgentType.BossWeakness)
                            _ag.APChange(60);
                    }
                    else
                    {
                        foreach (var ps in target.passiveSkill)
                        {
                            ps.OnDamage(ref hpdict);
                        }
                    }

                    // A hit flagged DM_SPECIAL on a team not yet defeated removes the target's
                    // special-attack buff and stores the attacker's element for UseSpecialAttack.
                    // With several such targets, the last one decides the element.
                    if ((hpInfo.flag & (int)GameData.DAMAGE_MASK.DM_SPECIAL) > 0 && !teams[target.teamId].IsDefeated)
                    {
                        GameBuff.RemoveBuffFromAgent(target, GameBuff.BF_TYPE.BF_TYPE_SPECIAL_ATTACK);
                        waitingSpecialAttack = (int)_ag.element;
                    }
                }

                foreach(var ps in _ag.passiveSkill)
                {
                    ps.OnAttack(ref hpdict);
                }
            }
            else
            {
				if(_attacktype == -1)
				{
					//wait
				}
				else if (_attacktype == _ag.skill.skillId && _ag.CanUseSkill())//normal skill
                {
					_ag.skill.Use(_target, ref hpdict);
                    foreach (var ps in _ag.passiveSkill)
                    {
                        ps.OnSkill(ref hpdict);
                    }
                }
            }

            // Death passives can kill more agents, so both teams are rescanned until a pass finds
            // no agent in Dead. Each agent is handled only once, because it moves to AfterDead.
            bool isrepeat = true;
            while (isrepeat)
            {
                isrepeat = false;
                for (int j = (int)TeamType.TT_PLAYER; j <= (int)TeamType.TT_ENEMY; j++)
                {
                    foreach (var ag in teams[j].agents)
                    {
                        if (ag.Value.state == AgentState.Dead)
                        {
                            isrepeat = true;
                            foreach (var ps in ag.Value.passiveSkill)
                            {
                                //因为很多复活的被动会影响自身，导致目标为自己，所以这里不给予目标了(不是直接攻击死亡的地方)
                                ps.OnDeath(ref hpdict);
                            }
                            ag.Value.state = AgentState.AfterDead;
                        }
                    }
                }
            }
            // This uses currentAgent rather than _ag, so after an assist move it is the acting
            // teammate's turn that ends.
            currentAgent.TurnEnd();

            currentAgent = null;
           
            if(onAgentMakeMove!=null)
                onAgentMakeMove.Invoke(_ag, _target, _attacktype, hpdict);
        }

        /// <summary>
        /// Adds a record to the cache reported by the next onAgentTurnStart in the same frame.
        /// </summary>
        public void AddAgentHpInfo(HpDeltaInfo info)
        {
            m_CacheHpInfo.Add(info);
        }

        public void AgentTurnStart(Agent _ag)
        {
            if (onAgentTurnStart != null)
                onAgentTurnStart.Invoke(_ag, m_CacheHpInfo);
        }


        /// <summary>
        /// Runs only while a special attack is pending. It gives 50 AP and sums the attackValue of
        /// every agent on the caller's team that shares its element, dead ones included. Each
        /// living enemy then takes that total, typed as the stored element, with no source agent.
        /// For example, allies with 300 and 200 deal 500 to each enemy.
        /// </summary>
        public void UseSpecialAttack(Agent _ag)
        {
            if (waitingSpecialAttack <= 0)
                return;
            _ag.APChange(50);
            List<HpDeltaInfo> hpdict = new List<HpDeltaInfo>();
            long totalDamge =  0;
            int count = 0;
            foreach(var ag in teams[_ag.teamId].agents)
            {
                if(ag.Value.element == _ag.element)
                {
                    totalDamge += ag.Value.attackValue;
                    count++;
                }
            }
            foreach (var ag in teams[1-_ag.teamId].agents)
            {
                Agent target = ag.Value;
                if (target.IsAlive)
                {
                    int actType = (int)0;
                    HpDeltaInfo hpInfo = new HpDeltaInfo(AG_HURT_TYPE.AG_HURT_SKILL, actType, target.id, _ag.id);
                    target.DoDamage(null, totalDamge, (EMT_TYPE)waitingSpecialAttack, ref hpInfo);
                    hpdict.Add(hpInfo);
                }
            }
            if (onSpecialAttack != null)
                onSpecialAttack.Invoke(waitingSpecialAttack, hpdict);
        }

        /// <summary>
        /// Places weaknessCount weakness agents on distinct random slots from 0 to 5, skipping the
        /// boss slot posX * 2 + posY. That matches InitWave's layout, so a boss at (1,0) blocks
        /// slot 2. Each weakness gets a random element from the boss's list. weaknessCount must not
        /// exceed the 5 free slots.
        /// </summary>
        public void CreateBossWeakness(RaidBoss boss)
        {
            List<int> posList = new List<int>() { 0, 1, 2, 3, 4, 5 };
            posList.Remove((int)boss.posX * 2 + (int)boss.posY);
            for (int i = 0; i < boss.weaknessCount;++i )
            {
                int oper = rand.Range(0, posList.Count);
                oper = posList[oper];
                posList.Remove(oper);
                Agent tempBoss = m_PC.CreateBossWeakness(boss, oper / 2, oper % 2, (EMT_TYPE)boss.weaknessElement[rand.Range(0, boss.weaknessElement.Count)]);
                teams[1].agents.Add(tempBoss.id, tempBoss);

                tempBoss.SetControlType(ControlType.AI);
            }
        }


		//TUTORIAL
		public Agent CreateMonster(int _monsterID)
		{
			// Adds one AI enemy at position (0,0) straight into the enemy team, without using the
			// wave data.
			Agent newMonster = m_PC.CreateMonster(_monsterID, (int)TeamType.TT_ENEMY, 0,0);
			teams[(int)TeamType.TT_ENEMY].agents.Add(newMonster.id, newMonster);
			newMonster.SetControlType(ControlType.AI);
			return newMonster;
		}
        
    }



   
}
