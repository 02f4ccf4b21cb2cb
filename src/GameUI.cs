/*
 * Battle HUD, exposed through a static instance for other battle components. Init fills the player
 * and assist cards, then SetCurrentAgent highlights the active card and slides the cards as turns
 * change. Other methods spawn damage numbers, drops, wave banners and skill banners under this
 * transform. The class also tracks presses, hovers and selection on its own object for
 * IsClickOnUI, and drives auto play and time scale. It pauses the game on app suspend or the back
 * button, and sends match end either to the result dialogs or, in replays, back to the menu. Start
 * subscribes to match end and back-button input, and OnDestroy removes both handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUI : MonoBehaviour {
	public static GameUI instance = null;

	[SerializeField]
	private Transform m_UIGroup;
	[SerializeField]
	private NGUILabel m_EnemyTurnHint;
	[SerializeField]
	private NGUILabel m_SkillNotReadyHint;


	public List<IngameHealthBar> healthBar;
	
	[SerializeField]
	private List<IngameCardItem> m_PlayerItems;
	[SerializeField]
	private IngameCardItem m_AssistItem;
	
	[SerializeField]
	private Transform[] m_PlayerActiveVFXPrefab;
	private Transform m_PlayerActiveVFX;
	
	[SerializeField]
	private Transform m_DamageTextPrefab;
	
	[SerializeField]
	private TweenAlpha m_Blood;
	[SerializeField]
	private List<NGUITexture> m_BloodImage;
	
	[SerializeField]
	private XUIButton m_PauseBtn;
	[SerializeField]
	private XUIButton m_ForwardBtn;
	[SerializeField]
	private XUIButton m_AutoBtn;
	
	[SerializeField]
	private NGUILabel m_WaveText;
	
	[SerializeField]
	private NGUISlider m_SpeedSlider;
	
	[SerializeField]
	private List<DropNum> m_DropNum;
	[SerializeField]
	private List<Transform> m_DropItem;

	[SerializeField]
    private Transform m_BossWaveVFX;
    [SerializeField]
    private Transform m_NewWaveVFX;
	[SerializeField]
	private Transform m_SkillUseVFX;
	
	private bool m_isControllerOn = false;
	private bool m_is3DSelected = false;

	private int m_WaveNum = 0;
	private int m_WaveTotal = 0;
	
	void Awake()
	{
		instance = this;
	}
	void OnDestroy()
	{
		instance = null;
		MenuObject.Instance.onMatchEnd -=on_MatchEnd;		
		InputManager.Instance.UnRegister(On_BackButton);
	}
	
	void Start () {
		
		m_EnemyTurnHint.enabled = false;
		
		m_PauseBtn.AddClickDelegate(pauseDelegate);
		
		m_AutoBtn.GetComponent<NGUICheckbox>().onStateChange += autoDelegate;
		
		MenuObject.Instance.onMatchEnd +=on_MatchEnd;
		InputManager.Instance.Register(On_BackButton);
	}
	
	public bool IsClickOnUI
	{
		get
		{
			// True only when no press, hover or selection is active on this object; FlickControl
			// will not start a flick while it is true.
			return !this.m_isControllerOn && !m_is3DSelected;
		}
	}
	
	public void Init()
	{
		// Cards are filled in dictionary order, so team 0 must have no more agents than there are
		// card items. initId is the key of the first agent.
		Dictionary<int, LogicModule.Agent> playerAgents = MainGameUnity.instance.game.teams[0].agents;
		int index = 0;
		int initId = -1;
		foreach(KeyValuePair<int, LogicModule.Agent> agent in playerAgents)
		{
			m_PlayerItems[index++].Set(agent.Value);
			
			if(initId < 0)
			{
				initId = agent.Key;
			}
		}
		
		for(; index < m_PlayerItems.Count; index++)
		{
			m_PlayerItems[index].Show(false);
		}
		
        if (MainGameUnity.instance.game.teams[0].assistantAgent != null)
        {
            m_AssistItem.Set(MainGameUnity.instance.game.teams[0].assistantAgent);
        }
        else
        {
            m_AssistItem.Show(false);
        }
		
		foreach(IngameHealthBar bar in healthBar)
		{
			bar.MakeEmpty();
		}
		
		// The first call lays the cards out around the first agent. The second call, with -1,
		// clears every highlight and the active VFX but skips repositioning because no card
		// matches.
		SetCurrentAgent(initId);
		
		SetCurrentAgent(-1);

		
		// Story maps take the wave total from BattleData and hide the auto button in tutorials.
		// Otherwise the wave text is cleared; when the player's MapID is -1, auto is switched on
		// (except in replays) and its button is hidden.
		if(MainGameUnity.instance.game.mapID > 0)
        {            
            m_WaveTotal = DataManager.Instance.BattleData[MainGameUnity.instance.game.mapID].Waves.Count;
			if(MainGameUnity.instance.IsTutorial)
			{
				m_AutoBtn.gameObject.SetActive(false);
			}
			else
			{
				m_AutoBtn.gameObject.SetActive(true);
			}
        }
		else
		{
			m_WaveText.text = string.Empty;
			
			if(PlayerInfomation.Instance.MapID == -1)
			{
				if(!MainGameUnity.instance.isReplay)
					autoDelegate(true);
                m_AutoBtn.gameObject.SetActive(false);
			}
			else
			{
				m_AutoBtn.gameObject.SetActive(true);
			}
		}
	}
	
	public void SetCurrentAgent(int _id)
	{
		int activeNum = -1;
		int existCount = 0;
		
		// Only one active marker exists at a time, so the old one is removed before the search.
		if(m_PlayerActiveVFX != null)
		{
			Destroy(m_PlayerActiveVFX.gameObject);
			m_PlayerActiveVFX = null;
		}
		
		for(int i = 0; i < m_PlayerItems.Count; i++)
		{
			if(m_PlayerItems[i].Agent == null)
				continue;
			existCount++;
			if(m_PlayerItems[i].Agent.id == _id)
			{
				m_PlayerItems[i].SetActive(true);
				activeNum = i;
				// The prefab index is element - 1, so element values start at 1 and one prefab is
				// needed per element.
				m_PlayerActiveVFX = Instantiate(m_PlayerActiveVFXPrefab[(int)m_PlayerItems[i].Agent.element - 1]) as Transform;
				m_PlayerActiveVFX.parent = m_PlayerItems[i].Holder;
				m_PlayerActiveVFX.localPosition = Vector3.zero;
				m_PlayerActiveVFX.localScale = Vector3.one;
			}
			else
			{
				m_PlayerItems[i].SetActive(false);
			}
		}
		
		m_AssistItem.ShowAssist();
		
		if(activeNum >= 0)
		{
			// Cards are arranged as a ring around the active one. For filled cards the offset is
			// the circular distance, wrapped so about half fall to the left. With 3 cards and card
			// 1 active, card 0 gets -1, card 1 gets 0 and card 2 gets 1. Empty cards placed after
			// them alternate sides by index: index 3 gets 2 and index 4 gets -2.
			for(int i = 0; i < m_PlayerItems.Count; i++)
			{
				int offset = 0;
				if(i < existCount)
				{
					offset = (i - activeNum + existCount) % existCount;
					
					if(offset >= (existCount + 1) / 2)
					{
						offset -= existCount;
					}
				}
				else
				{
					offset = i;
					if(offset % 2 == 0)
					{
						offset = -offset / 2;
					}
					else
					{
						offset = (1 + offset) / 2; 
					}
				}
				
				int add = 0;
				if(offset > 0) add += 100;
				if(offset < 0) add -= 100;
				
				// Nonzero offsets gain an extra 100-pixel gap on their side, so offsets -1, 0 and
				// 1 map to x positions 250, 600 and 950.
				offset = 600 + 250 * offset + add;		// Offset 250
				
				Vector3 newPos = m_PlayerItems[i].transform.localPosition;
				newPos.x = offset;
				
				iTween.MoveTo(m_PlayerItems[i].gameObject, iTween.Hash("position", newPos, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic, "isLocal", true));
			}
		}
	}
	
	public void UpdateAgentInfo()
	{
		for(int i = 0; i < m_PlayerItems.Count; i++)
		{
			if(m_PlayerItems[i].Agent == null)
				continue;
			m_PlayerItems[i].UpdateInfo();
		}
		
		// The assist card refreshes only if Init gave it an agent.
		if(m_AssistItem.Agent != null)
		{
			m_AssistItem.UpdateInfo();
		}
		
		
		foreach(IngameHealthBar bar in healthBar)
		{
			bar.UpdateTurn();
			bar.UpdateValue();
		}
	}
	
	/// <summary>
	/// Returns null for an id found on no card; DamageText relies on a card existing for agents
	/// outside team 1.
	/// </summary>
	public IngameCardItem GetCardItem(int id)
	{
		for(int i = 0; i < m_PlayerItems.Count; i++)
		{
			if(m_PlayerItems[i].Agent == null)
				continue;
			
			if(m_PlayerItems[i].Agent.id == id)
			{
				return m_PlayerItems[i];
			}
		}
		if(m_AssistItem.Agent != null && m_AssistItem.Agent.id == id)
		{
			return m_AssistItem;
		}
		return null;
	}
	
	public void PrintHpText(LogicModule.HpDeltaInfo info)
	{
		Transform t = Instantiate(m_DamageTextPrefab) as Transform;
		t.parent = transform;
		t.localScale = Vector3.one;
		t.localRotation = Quaternion.identity;

		// The label positions itself and destroys itself after one second.
		t.GetComponent<DamageText>().Set(info);
	}
	
	public void ShowBlood()
	{
		// Integer Random.Range excludes its maximum, so exactly one image, with an index from 0 to
		// Count-1, is shown.
		int random = Random.Range(0, m_BloodImage.Count);
		for(int i = 0; i < m_BloodImage.Count; i++)
		{
			m_BloodImage[i].gameObject.SetActive(random == i);
		}
		
		m_Blood.Reset();
		m_Blood.Play(true);
	}
	
	public void ShowActiveVFX(bool _val)
	{
		if(m_PlayerActiveVFX != null)
		{
			m_PlayerActiveVFX.gameObject.SetActive(_val);
		}
	}
	
	public void Drop(AgentUnity agent, int _itemId, int count)
	{
		// Random horizontal scatter of up to 2 units on x and on z.
		Vector3 waveOffset = Vector3.right * Random.Range(-2f, 2f) + Vector3.forward * Random.Range(-2f, 2f);
		int dropType = -1;
		// Ids from 99999 to 100010 use drop type 0 with no ItemData lookup; every other id must
		// exist in ItemData. The type indexes both m_DropItem and m_DropNum, so those two lists
		// must line up in the same order.
		if(_itemId > 99998 && _itemId < 100011)
		{
			dropType = 0;
		}
		else
		{
			global::UseItemData itemData = DataManager.Instance.ItemData[_itemId];
			if(itemData.ItemType == 1 || itemData.ItemType == 16)
			{
				dropType = 1;
			}
			else
			{
				dropType = 2;
			}
		}
		
		Transform t = Instantiate(m_DropItem[dropType], agent.transform.position + waveOffset, Quaternion.identity) as Transform;
		t.GetComponent<DropItem>().Set(_itemId, count, m_DropNum[dropType]);
	}

	public void UpdateWave()
	{
		// The count is incremented before formatting, so the first call shows wave 1 of the total.
		this.m_WaveNum++;
		this.m_WaveText.text = string.Format(StringLoc.Loc("fWave"), this.m_WaveNum, this.m_WaveTotal);
	}

    public void ShowBossWave()
    {
        Transform t = Instantiate(m_BossWaveVFX) as Transform;
        t.parent = transform;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;

		UISoundManager.instance.Play("Stinger-Boss");
		SoundManager.Instance.PlayMusic("BossFight-Loop", true, 3);
    }

	public void ShowNewWave()
	{
		Transform t = Instantiate(m_NewWaveVFX) as Transform;
        t.parent = transform;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;

		// Uses the current count without incrementing it, so whether UpdateWave runs first decides
		// which number appears.
		t.GetComponentInChildren<NGUILabel>().text = string.Format(StringLoc.Loc("fWave"), m_WaveNum, m_WaveTotal);
	}
	
	public void ShowSkillHint()
	{
		m_SkillNotReadyHint.GetComponent<NGUITweener>().Reset();
		m_SkillNotReadyHint.enabled = true;
		m_SkillNotReadyHint.GetComponent<NGUITweener>().Play(true);
	}

	public void ShowSkillUse(int skillID)
	{
		Transform t = Instantiate(m_SkillUseVFX) as Transform;
        t.parent = transform;
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.identity;

		t.GetComponentInChildren<NGUILabel>().text = DataManager.Instance.SkillData[skillID].Name;
	}
	
	public void ShowAuto()
	{
		m_AutoBtn.gameObject.SetActive(true);		
	}
	
	public void SetSlider(float speed)
	{
		// Scaled so a 4400-pixel swipe fills the slider; 2200 gives 0.5, and downward (negative)
		// swipes give 0.
		m_SpeedSlider.sliderValue = Mathf.Clamp01(speed / 4400.0f);
	}

	void OnPress(bool isOn)
	{
		m_isControllerOn = isOn;
		
		// Pressing while no agent is taking its turn plays the enemy turn hint.
		if(isOn && MainGameUnity.instance.game.currentAgent == null)
		{
			m_EnemyTurnHint.GetComponent<NGUITweener>().Reset();
			m_EnemyTurnHint.enabled = true;
			m_EnemyTurnHint.GetComponent<NGUITweener>().Play(true);
		}
	}

	void OnSelect(bool isOn)
	{
		m_is3DSelected = isOn;
	}
	
	void OnHover(bool isOn)
	{
		m_isControllerOn = isOn;
	}
	
	void pauseDelegate(GameObject obj)
	{
		PanelManagerCtrl.ShowDialog("GamePause_Dlg");
		MainGameUnity.instance.Pause();
	}
	
	/// <summary>
	/// Switches between double speed and normal speed.
	/// </summary>
	void forwardDelegate(bool val)
	{
		if(val)
		{
			Time.timeScale = 2.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
	}
	
	void autoDelegate(bool val)
	{
		if(MainGameUnity.instance == null)
			return;
		// Each agent's change is recorded in the replay before its control type flips, and auto
		// mode also runs the game at 1.5× speed. With no team 0 agents, nothing changes.
		foreach(KeyValuePair<int, LogicModule.Agent> item in MainGameUnity.instance.game.teams[0].agents)
		{
			MainGameUnity.instance.game.replay.recordTurnAI(item.Key, val);
			if(val)
			{
				item.Value.ChangeControlType(LogicModule.ControlType.AI);
				Time.timeScale = 1.5f;
				MainGameUnity.instance.isAuto = true;
			}
			else
			{
				item.Value.ChangeControlType(LogicModule.ControlType.Player);
				Time.timeScale = 1.0f;
				MainGameUnity.instance.isAuto = false;
			}
		}
	}
	
	/// <summary>
	/// On story maps, auto is allowed only when the map has a star record of at least 2; otherwise
	/// a popup appears and the click is marked invalid.
	/// </summary>
	void autoPreDelegate(GameObject obj)
   {
       if(MainGameUnity.instance.game.mapID > 0)
       {
           if(PlayerInfomation.Instance.MapStarInfo.ContainsKey(MainGameUnity.instance.game.mapID) && PlayerInfomation.Instance.MapStarInfo[MainGameUnity.instance.game.mapID] >= 2)
           {
               
           }
           else
           {
               PanelManagerCtrl.ShowPopup(StringLoc.Loc("tAutoCannotUse"), null);
               m_AutoBtn.PreClickValid = false;
           }
       }
   }

	void OnApplicationPause(bool paused)
	{
		// A timeScale of 0 means the game is already paused, and in any tutorial state other than
		// 0 the pause is not triggered.
		if(paused && Time.timeScale != 0)
		{
			if(TutorialManager.Instance.StateFlag == 0)
				m_PauseBtn.OnClick();
		}
	}

	void On_BackButton()
	{
		if(Time.timeScale != 0)
		{
			if(TutorialManager.Instance.StateFlag == 0)
				m_PauseBtn.OnClick();
		}
	}

	void on_MatchEnd(byte WinTeamID, sbyte Flag, int exp, int mapStar, vectorRewardItems RewardItemIDList)
	{
		// Restores normal speed, since auto or fast mode may have changed it.
		Time.timeScale = 1.0f;
		if(MainGameUnity.instance.isReplay == false)
		{
			PanelManagerCtrl.HideWait();
			// Boss fights use their own dialog, which receives no result data here.
			if(MainGameUnity.instance.game.gameType == LogicModule.MainGame.EGameStyle.eGameStyle_Boss)
				PanelManagerCtrl.ShowDialog("BossEnd_Dlg");
			else
			{
				PanelManagerCtrl.ShowDialog("MatchEnd_Dlg");
				PanelManagerCtrl.GetDialogComponent<Panel_MatchEnd>("MatchEnd_Dlg").Set(WinTeamID, mapStar, exp, RewardItemIDList);
			}
			// Hides the battle HUD behind the result dialogs.
			m_UIGroup.gameObject.SetActive(false);
		}
		else
		{
			PanelManagerCtrl.ShowPopup(StringLoc.Loc("tReplayEnd"), onReplayEndPopup);
		}
	}

	void onReplayEndPopup(PopupEndResult res)
	{
		// Returning from a replay reopens the menu on the battle history panel.
		UIManager.LoadScene("Menu_Main");
		Scene_Main.StartPanelName = "BattleHistory_Panel";
	}
}
