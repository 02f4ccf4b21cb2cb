/*
 * Drives the Unity presentation of a battle run by LogicModule.MainGame. Awake subscribes to the
 * game's events and starts the battle: a replay is rebuilt from stored data, and otherwise a ready
 * message is sent and the battle waits for an On_Start method. Each logic event starts a coroutine
 * that animates it: flicks, skills, hp changes, deaths and wave transitions. Most of these
 * coroutines end by calling game.Update(), which lets the logic move on, so logic and visuals
 * advance in step. agentDict maps logic agent ids to their views and is shared by all of them;
 * enemies are removed from it when they die.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LogicModule;

public class MainGameUnity : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is only valid while this scene object exists.
	/// </summary>
	public static MainGameUnity instance = null;
	public GameCamera MainCamera{get{ return m_Camera;}}
	public bool battleReady;
	public bool isReplay;
	public bool inPause;
	public Transform attackPosition;
	public Transform[] screenVFXPosition;
	
	[SerializeField] private GameCamera m_Camera;
	[SerializeField] private FlickControl m_Controller;
	[SerializeField] private Transform m_BallHolder;
	[SerializeField] private Transform m_TunnelPrefab;
	[SerializeField] private ElementBall m_FakeBall;
	[SerializeField] private List<SpawnPointUnity> m_SpawnPointMine;
	
	
	public LogicModule.MainGame game;
	public Tunnel CurrentTunnel{get{return m_CurrentTunnel;}}
	
	
	private Tunnel m_CurrentTunnel;
	private ElementBall m_CurrentBall;
	
	/// <summary>
	/// Keyed by the logic Agent id. Add throws on a duplicate id, so an id must not be spawned
	/// twice. Enemy (team 1) views are removed when they die; team 0 views stay.
	/// </summary>
	public Dictionary<int,AgentUnity> agentDict = new Dictionary<int, AgentUnity>();
	/// <summary>
	/// -1 while the gesture dialog is pending, 0 on success and 1 on failure; see on_GestureEnd.
	/// </summary>
	private int m_GestureResult = -1;
	/// <summary>
	/// Item id to count still left to drop. Key 99999 holds a pool that is split per monster
	/// through m_CoinPerMonster.
	/// </summary>
	private Dictionary<int, int> m_RewardList = new Dictionary<int, int>();
	/// <summary>
	/// Time scale saved by Pause and restored by Resume.
	/// </summary>
	private float m_CacheTimeScale = 1f;
	/// <summary>
	/// True while agentTurnStartCoroutine applies start-of-turn hp changes. agentMoveCoroutine
	/// waits on it.
	/// </summary>
	private bool m_InTurnStart = false;
	private bool m_StartSpecialAttack = false;
	/// <summary>
	/// Set by on_SpecialAttack and applied, then cleared, by specialAttackCoroutine.
	/// </summary>
	private List<HpDeltaInfo> m_SpecialAttackCachedInfo;
	private int m_CoinPerMonster;
	/// <summary>
	/// Stored by on_GameEnd, because onPlotEnd may run later as a dialog callback and needs it
	/// then.
	/// </summary>
	private int m_WinTeam;
	
	public bool IsTutorial{get;set;}
	public bool isAuto{get;set;}
	
	void Awake()
	{
		instance = this;	
		// Subscriptions are made before Init, because Init can start the game at once (replay
		// path) and fire these events.
		m_Controller.onControlEnd += on_FlickEnd;
		
		game = new MainGame();
		game.onNewWave += on_NewWave;
		game.onTurnEnd += on_TurnEnd;
		game.onAgentTurnStart += on_AgentTurnStart;
		game.onAgentMakeMove += on_AgentMove;
		game.onSpecialAttack += on_SpecialAttack;
		game.onGameEnd += on_GameEnd;
		
		m_Controller.SetEnable(false);
		Init();
		
		// With a non-negative MapID, a first tunnel is placed at the origin. on_NewWave then
		// places each later tunnel after the current one.
		if(PlayerInfomation.Instance.MapID >= 0) {
			Transform t = GameObject.Instantiate(m_TunnelPrefab) as Transform;
			t.position = Vector3.zero;
			m_CurrentTunnel = t.GetComponent<Tunnel>();
		}
		
		// Level and experience are copied into the Prev fields before the battle, so a later
		// screen can compare them with the values after it.
		PlayerInfomation.Instance.PrevExp = PlayerInfomation.Instance.EXP;
		PlayerInfomation.Instance.PrevNeedExp = PlayerInfomation.Instance.NeedExp;
		PlayerInfomation.Instance.PrevLevel = PlayerInfomation.Instance.Level;
	}
	
	
	void OnDestroy()
	{
		game.onNewWave -= on_NewWave;
		game.onTurnEnd -= on_TurnEnd;
		game.onAgentTurnStart -= on_AgentTurnStart;
		game.onAgentMakeMove -= on_AgentMove;
		game.onSpecialAttack -= on_SpecialAttack;
		game.onGameEnd -= on_GameEnd;
		// Both static references are cleared along with the handlers, so a later scene starts from
		// a new MainGame.
		MainGame.instance = null;
		game = null;
		instance = null;
	}
	
	public virtual void Init()
	{
		// Replay path: the recorded actions are loaded and both card sets are rebuilt as a PvP
		// game. ReplayFile is then cleared so the next battle is not treated as a replay.
		if(PlayerInfomation.Instance.ReplayFile != null) {
			isReplay = true;
			game.replay.LoadReplayByBase64(PlayerInfomation.Instance.ReplayFile.replayFile);
			game.CreatePVPGame(
				PlayerInfomation.Instance.ReplayFile.report.attackCards, 
				PlayerInfomation.Instance.ReplayFile.report.defCards);
	
			PlayerInfomation.Instance.ReplayFile = null;
			
			initMyTeam();
		} else {
			// Live path: the logic gets a random seed from 1 to 9999 and the server is told this
			// client is ready. The team is built later by an On_Start method.
			game.ResetRandomSeed(UnityEngine.Random.Range(1,10000));
			CS_Main.Instance.g_commModule.SendMessageByBattleProtocol(ProtocolBattle_SendRequest.ImReady());
		}
	}
	
	public void Pause()
	{
		// The guard keeps a second Pause from overwriting the cached scale with 0. Example: at
		// timeScale 2, Pause, Pause, Resume restores 2.
		if(!inPause) 
		{
			m_CacheTimeScale = Time.timeScale;
			inPause = true;
			Time.timeScale = 0f;
		}
	}
	
	public void Resume()
	{
		if(inPause)
		{
			Time.timeScale = m_CacheTimeScale;
			inPause = false;
		}
	}
	
	public void End()
	{
		// Time scale is reset here even while paused, so the end of a battle does not leave the
		// game frozen.
		Time.timeScale = 1f;
		game.gameEnd = true;
	}
	
	public void On_StartPvE(ArrayList mycard, SAgentInfo friendCard, int _mapID, vectorRewardItems rewardList)
	{
		// Recording starts before the game is created, so the replay covers the game from its
		// start.
		game.StartRecord();
		
		game.CreatePVEGame(mycard, friendCard, _mapID);
		m_RewardList = new Dictionary<int, int>();
		// The pool at key 99999 starts at 0 even if rewardList has no such entry, because it is
		// indexed directly later.
		m_RewardList[99999] = 0;
		foreach(SRewardItem item in rewardList) {
			int itemid = item.itemID;
			// Ids 99999 to 100010 are kept as they are. Other items of ItemType 16 are counted
			// under their MergeId, so they add to the same entry.
			if(itemid > 99998 && itemid < 100011) {
			} else {
				UseItemData data = DataManager.Instance.ItemData[itemid];
				if(data.ItemType == 16) {
					itemid = data.MergeId;
				}
			}
			
			if(!m_RewardList.ContainsKey(itemid)) {
				m_RewardList.Add(itemid, 0);
			}
			m_RewardList[itemid] += item.count;
		}
		
		// Walks the wave chain from the map's first wave until NextWave is not positive, and
		// counts every monster it passes.
		int waveID = DataManager.Instance.BattleData[_mapID].Waves[0];
		int monsterCount = 0;
		while(waveID > 0) {
			monsterCount += DataManager.Instance.BattleWaveData[waveID].Monsters.Count;
			waveID =  DataManager.Instance.BattleWaveData[waveID].NextWave;
		}
		
		if(monsterCount > 0) {
			// Integer division. Example: a pool of 100 over 7 monsters gives 14 per monster, and
			// the remaining 2 are dropped with the final wave in GenDropItem.
			m_CoinPerMonster = m_RewardList[99999] / monsterCount;
		}
		
		initMyTeam();
	}
	
	public void On_StartBoss(ArrayList mycard, SAgentInfo friendCard, 
		int bossID, long bossStartHealth, EBossAttackType bossAttackType)
	{
		game.StartRecord();
		game.CreateBossGame(mycard, friendCard, bossID, bossStartHealth, bossAttackType.Get());
		// The pool is reset without clearing the other entries. m_CoinPerMonster is not set here,
		// so it keeps its current value, which starts at 0.
		m_RewardList[99999] = 0;
		initMyTeam();
	}
	
	public void On_StartPvP(ArrayList mycard, ArrayList opponent)
	{
		game.StartRecord();
		game.CreatePVPGame(mycard, opponent);
		initMyTeam();
	}
	
	/// <summary>
	/// Spawn slots are used in the order the dictionary is enumerated. The assistant always takes
	/// slot 4, so m_SpawnPointMine needs at least five entries when an assistant exists.
	/// </summary>
	private void initMyTeam()
	{
		int i = 0;
		foreach(var f in game.teams[0].agents)
		{
			AgentUnity agent = PlayerCreatorUnity.CreateAgent(f.Value);
			m_SpawnPointMine[i].SetAgent(agent);
			agent.OnBorn(false);
			i++;
			agentDict.Add(f.Key, agent);
		}
		
		if(game.teams[0].assistantAgent != null ) {
			AgentUnity agent = PlayerCreatorUnity.CreateAgent(game.teams[0].assistantAgent);
			m_SpawnPointMine[4].SetAgent(agent);
			agent.OnBorn(false);
			agentDict.Add(agent.Agent.id, agent);	
		}
		
		// The UI is initialised after every team 0 view exists, and only then does the logic
		// start.
		GameUI.instance.Init();
		battleReady = true;
		StartGame();
	}
	
	public void StartGame()
	{
		game.StartGame();
		GameUI.instance.UpdateAgentInfo();
	}
	
	private void setCurrentAgent(Agent _agent)
	{
		if(_agent != null) {
			GameUI.instance.SetCurrentAgent(_agent.id);
			
			// Control is enabled only for an active agent in a live game. In a replay the recorded
			// actions drive every move.
			if(_agent.controlType == AgentControlType.Active && !isReplay) {
				m_Controller.SetEnable(true);
			} else {
				m_Controller.SetEnable(false);
			}
			
			if(_agent.teamId == 0) {
				LogManager.Log_Warn("Set agent:" + _agent);
				// Team 0 gets a new ball, taken from ballPrefab at the agent's element value minus
				// one. The ball is parented to m_BallHolder and handed to the controller for the
				// next flick.
				Transform t = GameObject.Instantiate(VFXManager.Instance.ballPrefab[((int)_agent.element)-1], 
					m_BallHolder.position, Quaternion.identity) as Transform;
				t.parent = m_BallHolder;
				t.localScale = Vector3.one;
				m_CurrentBall = t.GetComponent<ElementBall>();
				m_Controller.SetBall(m_CurrentBall);
			}
		} else {
			GameUI.instance.SetCurrentAgent(-1);
			m_Controller.SetEnable(false);
		}
	}
	
	public void GenDropItem(AgentUnity agent)
	{
		// One copy of the dying agent's cardId is dropped while its reward count is positive.
		if(m_RewardList.ContainsKey(agent.Agent.cardId) && m_RewardList[agent.Agent.cardId] > 0) {
			m_RewardList[agent.Agent.cardId]--;
			GameUI.instance.Drop(agent, agent.Agent.cardId, 1);
		}
		
		if(m_CoinPerMonster > 0) {
			m_RewardList[99999] -= m_CoinPerMonster;
			GameUI.instance.Drop(agent, 99999, m_CoinPerMonster);
		}
		
		bool allItemDrop = false;
		// On the final wave (NextWave is 0), once the enemy team is defeated, every remaining
		// count is dropped from this last monster, including any remainder of the split pool.
		if(game.teams[1].IsDefeated && DataManager.Instance.BattleWaveData[game.waveID].NextWave == 0) {
			allItemDrop = true;
		}
		
		if(allItemDrop) {
			if(m_RewardList[99999] > 0) {
				GameUI.instance.Drop(agent, 99999, m_RewardList[99999]);
				m_RewardList[99999] = 0;
			}
			
			// The keys are copied because writing into m_RewardList while enumerating its Keys
			// would invalidate the enumerator.
			List<int> keys = new List<int>(m_RewardList.Keys);
			foreach(int k in keys) {
				if(m_RewardList[k] > 0) {
					GameUI.instance.Drop(agent, k, m_RewardList[k]);
					m_RewardList[k] = 0;
				}
			}
		}
		
	}
	
	private void on_FlickEnd(Vector3 _direction, AgentUnity _target, int _hitPower, int _speed)
	{
		LogManager.Log_Debug(string.Format("on flick end: {0} {1} {2}", _direction, _target.Agent, _hitPower));
		Agent[] t = new Agent[1];
		t[0] = _target.Agent;
		m_CurrentBall.SetTarget(_direction);
		// The target is recorded in the replay before the move is made, so a replay reproduces the
		// same hit. The controller is disabled so a second flick cannot start another move.
		game.replay.recordActionTarget(game.currentAgent.id, t[0].id, _hitPower);
		game.AgentMakeMove(game.currentAgent, t, 0, _hitPower, 0);
		m_Controller.SetEnable(false);
	}
	
	private void on_GestureEnd(bool result)
	{
		// Maps the dialog result onto m_GestureResult: success is 0 and failure is 1, which ends
		// the wait in agentMoveCoroutine.
		if(result) {
			m_GestureResult = 0;
		} else {
			m_GestureResult = 1;
		}
	}
	
	private void on_GameEnd(int winTeam)
	{
		LogicModule.Log.WriteLine("win team: " +winTeam);
		
		
		m_WinTeam = winTeam;
		// 关卡播剧情
		if(game.gameType == MainGame.EGameStyle.eGameStyle_PvE) {
			// The && is evaluated before the ||: the story shows either for a won new map or for
			// any MapID up to 10003. The story key is MapID*10+1, e.g. map 10002 uses 100021.
			if(PlayerInfoDataTool.IsNewMap(PlayerInfomation.Instance.MapID) && winTeam == 0
				|| PlayerInfomation.Instance.MapID <= 10003) {
				if(DataManager.Instance.StoryData.ContainsKey(
						PlayerInfomation.Instance.MapID * 10 + 1)) {
					PanelManagerCtrl.ShowDialog("Plot_Dlg");
					PanelManagerCtrl.GetDialogComponent<Panel_Plot>("Plot_Dlg").LoadPlot(
							PlayerInfomation.Instance.MapID * 10 + 1);
					// The result is sent when the plot dialog finishes, which is why the method
					// returns here.
					PanelManagerCtrl.GetDialogComponent<Panel_Plot>("Plot_Dlg").onFinished += onPlotEnd;
					return;
				}
			}
		} 
		
		// A replay is not reported to the server; it goes back to the menu instead.
		if(isReplay) {
			MenuObject.Instance.On_MatchEnd(1,0,0,0);
		} else {
			onPlotEnd(0);
		}
		
	}
	void onPlotEnd(int id)
	{
		// Sends the winner, the replay encoded for the server, and the synced time as whole
		// seconds since the Unix epoch. A wait panel is then shown.
		CS_Main.Instance.g_commModule.SendMessageByBattleProtocol(
				ProtocolBattle_SendRequest.FinishBattle(m_WinTeam, 0, game.replay.GetReplayServerBase64(), 
					(long)(SyncTime.GetSystemTime() - new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified)).TotalSeconds, 
					false) );
		PanelManagerCtrl.ShowWait(StringLoc.Loc("tWaiting"));
	}
	
	protected void on_NewWave()
	{
		// Each new tunnel is placed the current tunnel's length further along +Z, so tunnels line
		// up end to end. The old one is kept until the move into the new one is finished.
		Transform t = GameObject.Instantiate(m_TunnelPrefab) as Transform;
		if(m_CurrentTunnel != null) {
			t.position = m_CurrentTunnel.transform.position + Vector3.forward * m_CurrentTunnel.length;
		} else {
			t.position = Vector3.zero;	
		}
		Tunnel oldTunnel = m_CurrentTunnel;
		m_CurrentTunnel = t.GetComponent<Tunnel>();
		GameUI.instance.UpdateWave();
		
		StartCoroutine(newWaveCoroutine(oldTunnel));
	}
			
	/// <summary>
	/// Moves this object into the new tunnel, announces the wave, spawns the enemy views, and only
	/// then calls game.Update so the logic can continue.
	/// </summary>
	private IEnumerator newWaveCoroutine(Tunnel oldTunnel)
	{
		AudioSource fs = null;
		if(oldTunnel != null) {
			oldTunnel.BroadcastMessage("OnNewWaveStart",SendMessageOptions.DontRequireReceiver);
			fs = UISoundManager.instance.Play("Footsteps-01", true);
			UISoundManager.instance.Play("Gate-Open");
		}
		
		float _time = Time.time;
		Vector3 _startPos = transform.position;
		// Linear move over 3 seconds of game time, snapped to the exact start position afterwards.
		// Example: after 1.5 s the position is halfway.
		while(Time.time < _time + 3f) {
			transform.position = Vector3.Lerp(_startPos, m_CurrentTunnel.startPosition.position, (Time.time - _time)/ 3f);
			yield return null;
		}
		transform.position = m_CurrentTunnel.startPosition.position;
			
		if(oldTunnel != null) {
			GameObject.Destroy(oldTunnel.gameObject);
		}
		
		if(fs != null) {
			GameObject.Destroy(fs.gameObject);
		}
		
		m_CurrentTunnel.BroadcastMessage("OnNewWaveEnd",SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.5f);
		int waveID = game.waveID;
		// Waves with a positive WaveType get the boss banner; others get the normal one.
		if(waveID > 0) {
			if(DataManager.Instance.BattleWaveData[waveID].WaveType > 0) {
				GameUI.instance.ShowBossWave();
			} else {
				GameUI.instance.ShowNewWave();
			}
			yield return new WaitForSeconds(2f);
		}
		
		// Non-boss enemies are spawned first, 0.5 s apart, then bosses with 2.5 s each. The spawn
		// slot is posX + posY*3, a three-column grid: posX 1, posY 1 uses slot 4.
		foreach(var kp in game.teams[1].agents) {
			if(kp.Value.type != AgentType.Boss) {
				AgentUnity ag = PlayerCreatorUnity.CreateAgent(kp.Value);
				m_CurrentTunnel.spawnPoint[ag.Agent.posX + ag.Agent.posY * 3].SetAgent(ag);
				ag.OnBorn (true);
				agentDict.Add(kp.Key, ag);
				yield return new WaitForSeconds(0.5f);
				// Health bars are given only to views that are not fake, and they use the same
				// slot index.
				if(!ag.IsFake) {
					GameUI.instance.healthBar[ag.Agent.posX + ag.Agent.posY * 3].Set(ag);
				}
			}
		}
		
		foreach(var kp in game.teams[1].agents) {
			if(kp.Value.type == AgentType.Boss) {
				AgentUnity ag = PlayerCreatorUnity.CreateAgent(kp.Value);
				m_CurrentTunnel.spawnPoint[ag.Agent.posX + ag.Agent.posY * 3].SetAgent(ag);
				ag.OnBorn (true);
				agentDict.Add(kp.Key, ag);
				yield return new WaitForSeconds(2.5f);
				if(!ag.IsFake) {
					GameUI.instance.healthBar[ag.Agent.posX + ag.Agent.posY * 3].Set(ag);
				}
			}
		}
		yield return new WaitForSeconds(2f);
		game.Update();
	}
	
	private void on_TurnEnd()
	{
		GameUI.instance.UpdateAgentInfo();
		StartCoroutine(turnEndCoroutine());
	}
	
	private IEnumerator turnEndCoroutine()
	{
		// Waits one frame before advancing the logic, so the handler returns before game.Update
		// runs again.
		yield return null;
		game.Update();
	}
	
	private void on_AgentTurnStart(Agent _ag, List<HpDeltaInfo> hpDelta)
	{
		// Set before the coroutine starts, so a move event raised in the same frame already waits
		// for the turn start to finish.
		m_InTurnStart = true;
		StartCoroutine(agentTurnStartCoroutine(_ag, hpDelta));
		if(agentDict[_ag.id].HealthBar != null) {
			agentDict[_ag.id].HealthBar.UpdateTurn();
		}
		foreach(var kp in agentDict)
		{
			kp.Value.UpdateVFX();
		}
	}
	
	/// <summary>
	/// Applies the hp changes that happen when a turn starts, 0.5 s apart. A death stops the loop
	/// after a 3 s wait, and the turn is skipped through game.Update; otherwise the agent becomes
	/// the current agent.
	/// </summary>
	private IEnumerator agentTurnStartCoroutine(Agent _ag, List<HpDeltaInfo> hpDelta)
	{
		yield return null;
		bool startDead = false;
		foreach(HpDeltaInfo info in hpDelta)
		{
			GameUI.instance.PrintHpText(info);
			agentDict[_ag.id].HealthChange(info.value);
			if(info.value < 0)
			{
				if(agentDict[_ag.id].ShowHp <= 0) 
				{
					agentDict[_ag.id].OnDeath();
					// Only enemy views leave agentDict on death. Team 0 views stay, so the UI can
					// keep showing them.
					if(_ag.teamId == 1) {
						agentDict.Remove(_ag.id);
					}
					startDead = true;
					yield return new WaitForSeconds(3f);
					break;
				}
				else
				{
					agentDict[_ag.id].OnDamage();
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
		m_InTurnStart = false;
		if(startDead) {
			GameUI.instance.UpdateAgentInfo();
			game.Update();
		} else {
			setCurrentAgent(_ag);
		}
	}
	
	private void on_AgentMove(Agent _ag, Agent[] _target, int _attacktype, List<HpDeltaInfo> hpDeltaDict)
	{
		StartCoroutine(agentMoveCoroutine(_ag, _target, _attacktype, hpDeltaDict));
	}
	
	private IEnumerator agentMoveCoroutine(Agent _ag, Agent[] _target, int _attacktype, List<HpDeltaInfo> hpDeltaDict)
	{
		// 如果在处理 agent 开始回合的状态，则完成后再结束,  因为 agent 开始回合会消耗生命
		while(m_InTurnStart) {
			yield return null;
		}
		float deathTime = 0f;
		GameUI.instance.ShowActiveVFX(false);
		// Read before anything else, because the rest of the method branches on whether a special
		// attack is pending.
		int _specialType = game.waitingSpecialAttack;
		// Attack type 0 is a normal attack, above 0 is a skill id, and below 0 only removes the
		// ball.
		if(_attacktype == 0)
		{
			if(_ag.teamId == 0)
			{
				m_FakeBall.transform.localPosition = Vector3.zero;
				m_CurrentBall.FlyTo(agentDict[_target[0].id].ModelCenter, false);
				UISoundManager.instance.Play("Attack-Throw");
				if(_target[0] is RaidBossWeakness ){
					// The fake ball stops 20% of the way from the target's center (or its owner's,
					// for a RaidBossWeakness) toward the real ball's target. The camera follows
					// the fake ball, not the real one.
					m_FakeBall.FlyTo(Vector3.Lerp(agentDict[(_target[0] as RaidBossWeakness).owner.id].ModelCenter, m_CurrentBall.Target, 0.2f), true);
				} else {
					m_FakeBall.FlyTo(Vector3.Lerp(agentDict[_target[0].id].ModelCenter, m_CurrentBall.Target, 0.2f), true);
				}
				m_Camera.Follow(m_FakeBall.transform, new Vector3(0f, 6f, -6f));
				while(m_CurrentBall != null && m_CurrentBall.isFlying)
				{ 
					yield return null;
				}
				m_Camera.Follow(null, Vector3.zero);
				m_Camera.Shake(0);
				UISoundManager.instance.Play("Attack-Impact");
			}
			else
			{
				m_Camera.Set(GameCamera.CameraPos.OnAttack);
				agentDict[_ag.id].DoAttack();
				// Waits for the attack animation to report its hit frame before shaking the camera
				// and applying damage.
				while(!agentDict[_ag.id].agentAnimation.normalHit)
				{
					yield return null;
				}
				m_Camera.Shake(1);
				GameUI.instance.ShowBlood();
			}
			yield return null;
			foreach(HpDeltaInfo hpinfo in hpDeltaDict)
			{
				GameUI.instance.PrintHpText(hpinfo);
				agentDict[hpinfo.agentId].HealthChange(hpinfo.value);
				if(hpinfo.value < 0 && game.teams[1].agents.ContainsKey(hpinfo.agentId)) {
					// A killed enemy is shown as dead here only when no special attack is pending,
					// because that attack may still hit it. Otherwise the later health sweep
					// handles the death.
					if(agentDict[hpinfo.agentId].ShowHp <= 0 && _specialType <= 0) 
					{
						agentDict[hpinfo.agentId].OnDeath();
						agentDict.Remove(hpinfo.agentId);
						deathTime = 1f;
					}
					else
					{
						agentDict[hpinfo.agentId].OnDamage();
					}
				}
			}
			
			GameUI.instance.UpdateAgentInfo();
			yield return new WaitForSeconds(deathTime);
		}
		else if(_attacktype > 0) // skill
		{
			if(m_CurrentBall != null) {
				Destroy(m_CurrentBall.gameObject);
			}
			yield return StartCoroutine(agentSkillCoroutine(_ag,_target,_attacktype, hpDeltaDict));
		}
		else
		{
			if(m_CurrentBall != null) {
				Destroy(m_CurrentBall.gameObject);
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		if(_specialType > 0) {
			m_Camera.Set(GameCamera.CameraPos.Standby);
			if(isReplay) {
				if(m_SpecialAttackCachedInfo != null) {
					yield return StartCoroutine(specialAttackCoroutine(_specialType, _ag));
				}
			} else {
				// The gesture dialog decides whether the special attack happens. With isAuto the
				// wait is skipped and the attack counts as successful. A replay uses the damage
				// cached by on_SpecialAttack instead of asking.
				m_GestureResult = -1;
				PanelManagerCtrl.ShowDialog("Gesture_Dlg");
				PanelManagerCtrl.GetDialogComponent<GestureControl>("Gesture_Dlg").Init(_specialType, on_GestureEnd);
				while(m_GestureResult < 0 && !isAuto)// input
				{
					yield return null;
				}
				PanelManagerCtrl.DestroyDialog("Gesture_Dlg");
				if(m_GestureResult == 0 || isAuto)
				{
					// The special attack is recorded for the replay before it is used.
					game.replay.recordSpecialAttack(_ag.id);
					game.UseSpecialAttack(_ag);
					yield return StartCoroutine(specialAttackCoroutine(_specialType, _ag));
				}
			
			}
		}
		
		deathTime = 1f;
		// Sweeps every view against logic health, so deaths not shown earlier are shown now.
		// deathTime is 2.5 s if a real enemy died and 1 s otherwise.
		List<AgentUnity> enemyList = new List<AgentUnity>(agentDict.Values);
		foreach(AgentUnity enemy in enemyList)
		{
			if(enemy.Agent.health <= 0) {
				enemy.OnDeath();
				if(enemy.Agent.teamId == 1) {
					agentDict.Remove(enemy.Agent.id);
					if(!enemy.IsFake) {
						deathTime = 2.5f;
					}
				}
			}
		}
		
		m_Camera.Set(GameCamera.CameraPos.Standby);
		foreach(var kp in agentDict) {
			kp.Value.UpdateVFX();
		}
		yield return new WaitForSeconds(deathTime);
		// Enemies that the logic added during the move are spawned before the logic goes on.
		yield return StartCoroutine(updateAgentCoroutine());
		game.Update();
	}
	
	/// <summary>
	/// Plays a skill: the camera focuses on the caster, the scene darkens, then the animation
	/// follows the SkillType (direct hits per target, one rush at all targets, or a projectile or
	/// instant effect). The layers, culling mask and spawned effects are restored or removed at the
	/// end.
	/// </summary>
	private IEnumerator agentSkillCoroutine(Agent _ag, Agent[] _target, int _skillID, List<HpDeltaInfo> hpDeltaDict)
	{
		SkillData skill = DataManager.Instance.SkillData[_skillID];
		AgentUnity agent = agentDict[_ag.id];
		VFXManager.SkillVFX vfx = agent.GetSkillVFX(_skillID);
		List<Transform> tList = new List<Transform>();
		
		if(_ag.teamId == 0) {
			m_Camera.Set(GameCamera.CameraPos.MyTeam, true);
			m_Camera.Follow(agent.transform, new Vector3(0f, 20f, 20f));
			GameUI.instance.GetCardItem(_ag.id).UpdateVFX();
		} else {
			m_Camera.Follow(agent.transform, new Vector3(0f, 20f, -20f));
			agent.HealthBar.UpdateVFX();
		}
		yield return new WaitForSeconds(0.5f);
		
		GameUI.instance.ShowSkillUse(_skillID);
		// Start Flash
		
		#region Flash
		Color originalAmbientColor = RenderSettings.ambientLight;
		// Goes from 0.2 down to 0 in real time, so over about 0.2 s the ambient and directional
		// light fade to black whatever the time scale is.
		float flashVarible = 0.2f;
		GameObject dirLight = GameObject.Find("Directional light");
		Light dirLightLight = null;
		if(dirLight) {
			dirLightLight = dirLight.light;
		}
		float originalDirectionLightInsity = 0f;
		if(dirLightLight) {
			originalDirectionLightInsity = dirLightLight.intensity;
		}
		// only flash agent
		int originCullingMask = m_Camera.camera.cullingMask;
		agent.SetLayer(LayerMask.NameToLayer("Agent"));
		m_Camera.camera.cullingMask = 1 << LayerMask.NameToLayer("Agent");
		m_Camera.camera.cullingMask |= 1 << (LayerMask.NameToLayer("Environment") & 31);
		m_Camera.camera.cullingMask |= 1 << (LayerMask.NameToLayer("VFX") & 31);
		float lastTime = Time.realtimeSinceStartup;
		while(flashVarible >= 0f){
			float deltaTime = (Time.realtimeSinceStartup - lastTime);
			RenderSettings.ambientLight = Color.Lerp(Color.black, originalAmbientColor, flashVarible / 0.2f);
			if(dirLightLight) {
				dirLightLight.intensity = Mathf.Lerp(0f, originalDirectionLightInsity, flashVarible / 0.2f);
			}
			flashVarible -= deltaTime;
			lastTime = Time.realtimeSinceStartup;
			yield return null;
		}
		lastTime = Time.realtimeSinceStartup;
		VFXManager.Instance.Play(VFXManager.Instance.commonVFX[0], agent);
		UISoundManager.instance.Play("SkillFlash");
		yield return new WaitForSeconds(0.5f);
		m_Camera.Shake(0);
		RenderSettings.ambientLight = originalAmbientColor;
		if(dirLightLight) {
			dirLightLight.intensity = originalDirectionLightInsity;
		}
		yield return new WaitForSeconds(0.5f);
		// End Flash
		#endregion
		
		int _teamID = _target[0].teamId;
		foreach(KeyValuePair<int, Agent> kp in game.teams[_teamID].agents)
		{
			if(agentDict.ContainsKey(kp.Key)) {
				agentDict[kp.Key].SetLayer(LayerMask.NameToLayer("Agent"));
			}
		}
		
		VFXManager.sVFX[] vfxTemp = vfx.prepareVFX;
		for(int i = 0; i < vfxTemp.Length; i++) {
			VFXManager.sVFX  vfxs = vfxTemp[i];
			tList.Add(VFXManager.Instance.Play(vfxs, agent));
		}
		
		if(vfx.type == VFXManager.SkillVFX.SkillType.DirectAttack) {
			bool firstRush = true;
			for(int i = 0; i < _target.Length; i++)
			{
				Agent t = _target[i];
				AgentUnity target = agentDict[t.id];
				// start move
				agent.RushTo(target.transform);
				if(firstRush) {
					yield return new WaitForSeconds(0.5f);
					firstRush = false;
					if(t.teamId == 0) {
						m_Camera.Set(GameCamera.CameraPos.MyTeam, true);
					} else {
						m_Camera.Set(GameCamera.CameraPos.Standby, true);
					}
				} 
				if(t.teamId == 0)
				{
					m_Camera.Follow(target.transform, new Vector3(0f, 20f, 30f));
				}
				else
				{
					m_Camera.Follow(agent.transform, new Vector3(0f, 20f, -30f));
				}
				yield return new WaitForSeconds(0.5f);
				agent.DoSkill(2);
				int attackIndex = 0;
				// attack self
				VFXManager.sVFX[] selfEffect = vfx.attackSelfVFX;
				for(int q = 0; q < selfEffect.Length; ++q)
				{
					tList.Add(VFXManager.Instance.Play(selfEffect[q], agent));
				}
				if(agent.agentAnimation != null){
					while(!agent.agentAnimation.skillAttack)
					{
						if(agent.agentAnimation.skillHit) {
							agent.agentAnimation.skillHit = false;
							// Each hit frame shows a random 0 to 50% share of this target's damage
							// and takes it off the entry. Example: -100 with 0.3 gives -30 now and
							// leaves -70 for later.
							HpDeltaInfo hitInfo = hpDeltaDict.Find(x=>x.agentId == t.id && x.fromId == _ag.id && x.paramId == _skillID);
							if(hitInfo != null) {
								HpDeltaInfo partInfo = new HpDeltaInfo(hitInfo.type, hitInfo.flag, hitInfo.agentId, hitInfo.fromId);
								partInfo.value = (long)(UnityEngine.Random.Range(0f, 0.5f) * hitInfo.value);
								GameUI.instance.PrintHpText(partInfo);
								hitInfo.value -= partInfo.value;
								if(hitInfo.value < 0) {
									m_Camera.Shake(0);
									target.OnDamage();
								}
								target.HealthChange(partInfo.value);
								// attackIndex moves on with each hit, so attackVFX needs one entry
								// per hit frame plus one for the final impact.
								tList.Add(VFXManager.Instance.Play(vfx.attackVFX[attackIndex++], target));
							}
						}
						yield return null;
					}
				}
				
				// attack target
				tList.Add(VFXManager.Instance.Play(vfx.attackVFX[attackIndex], target));
				// measage part
				List<HpDeltaInfo> hpList = hpDeltaDict.FindAll(x=>(x.agentId == t.id || x.fromId == t.id) && x.paramId == _skillID);
				foreach(HpDeltaInfo hpinfo in hpList)
				{
					printHpInfo(hpDeltaDict, hpinfo);
				}
				
				if(t.teamId == 0)
				{
					GameUI.instance.GetCardItem(t.id).UpdateInfo();
				}
				yield return new WaitForSeconds(1f);
			}
			
			foreach(HpDeltaInfo hpinfo in hpDeltaDict)
			{
				printHpInfo(null, hpinfo);
			}
			GameUI.instance.UpdateAgentInfo();
			m_Camera.Follow(null, Vector3.zero);
			agent.GoBack();
		} else if(vfx.type == VFXManager.SkillVFX.SkillType.RushAll) {
			agent.RushTo(screenVFXPosition[_ag.teamId]);
			yield return new WaitForSeconds(0.5f);
			if(_ag.teamId == 1) {
				m_Camera.Set(GameCamera.CameraPos.MyTeam, true);
				m_Camera.Follow(agent.transform, new Vector3(0f, 20f, 15f));
			} else {
				m_Camera.Set(GameCamera.CameraPos.Standby, true);
				m_Camera.Follow(agent.transform, new Vector3(0f, 20f, -15f));
			}
			yield return new WaitForSeconds(0.5f);
			agent.DoSkill(2);
			int attackIndex = 0;
			// attack self
			VFXManager.sVFX[] selfEffect = vfx.attackSelfVFX;
			for(int q = 0; q < selfEffect.Length; ++q)
			{
				tList.Add(VFXManager.Instance.Play(selfEffect[q], agent));
			}
			if(agent.agentAnimation != null) {
				// In a rush at all targets, each hit frame applies one partial share to every
				// target, then moves to the next attackVFX entry.
				while(!agent.agentAnimation.skillAttack) {
					if(agent.agentAnimation.skillHit) {
						agent.agentAnimation.skillHit = false;
						foreach(Agent t in _target) {
							AgentUnity target = agentDict[t.id];
							HpDeltaInfo hitInfo = hpDeltaDict.Find(x=>x.agentId == t.id && x.fromId == _ag.id && x.paramId == _skillID);
							if(hitInfo != null) {
								HpDeltaInfo partInfo = new HpDeltaInfo(hitInfo.type, hitInfo.flag, hitInfo.agentId, hitInfo.fromId);
								partInfo.value = (long)(UnityEngine.Random.Range(0f, 0.5f) * hitInfo.value);
								GameUI.instance.PrintHpText(partInfo);
								hitInfo.value -= partInfo.value;
								if(hitInfo.value < 0) {
									m_Camera.Shake(0);
									target.OnDamage();
								}
								target.HealthChange(partInfo.value);
								tList.Add(VFXManager.Instance.Play(vfx.attackVFX[attackIndex], target));
							}
						}
						attackIndex++;
					}
					yield return null;
				}
			}
			// attack target
			foreach(Agent t in _target) {
				AgentUnity target = agentDict[t.id];
				tList.Add(VFXManager.Instance.Play(vfx.attackVFX[attackIndex], target));
			}
			
			// damaging message part
			foreach(HpDeltaInfo hpinfo in hpDeltaDict)
			{
				printHpInfo(null, hpinfo);
			}
			GameUI.instance.UpdateAgentInfo();
			yield return new WaitForSeconds(1f);
			m_Camera.Follow(null, Vector3.zero);
			agent.GoBack();
		}
		else
		{
			Bullet myBullet = null;
			if(vfx.bulletVFX.vfxPrefab != null) {
				// For a projectile, DoSkill returns the flight time. The bullet is spawned halfway
				// through it and flies for 1 s, to the team's screen position for MagicAll and to
				// the first target otherwise.
				float flyTime = agent.DoSkill(1);
				yield return new WaitForSeconds(flyTime / 2f);
				myBullet = VFXManager.Instance.Play(vfx.bulletVFX, agent).gameObject.AddComponent<Bullet>();
				if(vfx.type == VFXManager.SkillVFX.SkillType.MagicAll) {
					myBullet.FlyTo(screenVFXPosition[_ag.teamId].position, 1f);
				} else {
					myBullet.FlyTo(agentDict[_target[0].id].ModelCenter, 1f);
				}
				yield return new WaitForSeconds(flyTime / 2f);
			} else {
				float delay = agent.DoSkill(3);
				yield return new WaitForSeconds(delay + 0.5f);
			}
			// play hit vfx
			if(_target[0].teamId == 0){
				m_Camera.Set(GameCamera.CameraPos.MyTeam, true);
			} else {
				m_Camera.Set(GameCamera.CameraPos.Standby, true);
			}
			if(myBullet != null) {
				if(_target[0].teamId == 0) {
					m_Camera.Follow(myBullet.transform, new Vector3(0f, 20f, 30f));
				} else {
					m_Camera.Follow(myBullet.transform, new Vector3(0f, 20f, -30f));
				}
				yield return new WaitForSeconds(0.5f);
			}
			VFXManager.sVFX[] vfxList = vfx.attackVFX;
			for(int i = 0; i < vfxList.Length; ++i)
			{
				VFXManager.sVFX sv = vfxList[i];
				// Screen effects are played once on the caster; every other effect is played once
				// per target.
				if(sv.position == VFXManager.VFXPosition.PO_SCREEN) {
					Transform iii = VFXManager.Instance.Play(sv, agent);
				} else {
					foreach(Agent a in _target) {
						AgentUnity target = agentDict[a.id];
						tList.Add(VFXManager.Instance.Play(sv, target));
					}
				}
			}
			
			foreach(HpDeltaInfo hpinfo in hpDeltaDict)
			{
				printHpInfo(null, hpinfo);
			}
			GameUI.instance.UpdateAgentInfo();
			yield return new WaitForSeconds(1f);
		}
		
		// Stop Flash
		agent.SetLayer(LayerMask.NameToLayer("Default"));
		foreach(KeyValuePair<int, Agent> kp in game.teams[_teamID].agents)
		{
			if(agentDict.ContainsKey(kp.Key)) {
				agentDict[kp.Key].SetLayer(LayerMask.NameToLayer("Default"));
			}
		}
		m_Camera.camera.cullingMask = originCullingMask;
		
		foreach(Transform vfxSkill in tList)
		{
			if(vfxSkill != null) {
				 Destroy(vfxSkill.gameObject);
			}
		}
	}
	
	private void on_SpecialAttack(int _type, List<HpDeltaInfo> hpDeltaInfo)
	{
		// The damage is only stored here; it is shown when specialAttackCoroutine runs after the
		// gesture.
		m_SpecialAttackCachedInfo = hpDeltaInfo;
	}
	
	private IEnumerator specialAttackCoroutine(int _type, Agent _ag)
	{
		// Plays the effect and sound for the attack type, then applies the cached damage. The
		// cache is cleared after a final 2.5 s wait, so an attack is never applied twice.
		VFXManager.Instance.Play(VFXManager.Instance.specialAttackVFX[_type], agentDict[_ag.id]);
		UISoundManager.instance.Play("Gesture" + _type);
		yield return new WaitForSeconds(0.5f);
		m_Camera.Shake(1);
		if(m_SpecialAttackCachedInfo != null) {
			foreach(HpDeltaInfo info in m_SpecialAttackCachedInfo)
			{
				GameUI.instance.PrintHpText(info);
				agentDict[info.agentId].HealthChange(info.value);
				if(info.value < 0) {
					if(agentDict[info.agentId].ShowHp <= 0) 
					{
						agentDict[info.agentId].OnDeath();
						if(agentDict[info.agentId].Agent.teamId == 1) {
							agentDict.Remove(info.agentId);
						}
						
					}
					else
					{
						agentDict[info.agentId].OnDamage();
					}
				}
			}
		}
		// The same health sweep as in agentMoveCoroutine, to catch agents the cached info did not
		// kill visibly.
		List<AgentUnity> enemyList = new List<AgentUnity>(agentDict.Values);
		foreach(AgentUnity enemy in enemyList)
		{
			if(enemy.Agent.health <= 0) {
				enemy.OnDeath();
				if(enemy.Agent.teamId == 1) {
					agentDict.Remove(enemy.Agent.id);
				}
				
			}
		}
		GameUI.instance.UpdateAgentInfo();
		yield return new WaitForSeconds(2.5f);
		m_SpecialAttackCachedInfo = null;
	}
	
	
	private IEnumerator updateAgentCoroutine()
	{
		foreach(var kp in game.teams[1].agents) {
			// Spawns a view for each living enemy that has none yet, using the same slot rules as
			// a new wave.
			if(kp.Value.IsAlive && !agentDict.ContainsKey(kp.Key)) {
				AgentUnity ag = PlayerCreatorUnity.CreateAgent(kp.Value);
				m_CurrentTunnel.spawnPoint[ag.Agent.posX + ag.Agent.posY * 3].SetAgent(ag);
				ag.OnBorn (true);
				agentDict.Add(kp.Key, ag);
				yield return new WaitForSeconds(0.5f);
				if(!ag.IsFake) {
					GameUI.instance.healthBar[ag.Agent.posX + ag.Agent.posY * 3].Set(ag);
				}
			}
		}
	}
	
	/// <summary>
	/// Applies one hp change to its view, with a death or damage reaction and a camera shake on
	/// loss. When a list is passed, the entry is removed from it so it is not applied again.
	/// </summary>
	private void printHpInfo(List<HpDeltaInfo> hpDeltaDict, HpDeltaInfo hpinfo)
	{
		GameUI.instance.PrintHpText(hpinfo);
		AgentUnity agent = agentDict[hpinfo.agentId];
		agent.HealthChange(hpinfo.value);
		
		if(hpinfo.value < 0) {
			if(agent.ShowHp <= 0) 
			{
				agent.OnDeath();
				if(agent.Agent.teamId == 1) {
					agentDict.Remove(agent.Agent.id);
				}
			}
			else
			{
				agent.OnDamage();
			}
			
			m_Camera.Shake(0);
		}
		if(hpDeltaDict != null) {
			hpDeltaDict.Remove(hpinfo);
		}
	}
}
