/*
 * Shows one agent's card in battle. Set builds the card visual under m_Holder, and UpdateInfo
 * refreshes the HP and AP bars, the hurt and heal effects, the grey overlay and the danger effect
 * from the agent's state. Clicking the card tries to cast the agent's skill: it gathers targets
 * from the useType bits, then either casts at once or opens a dialog to choose targets. SetActive
 * enlarges or shrinks the card and starts or stops a looping sound when AP is full. m_CacheHp
 * keeps the health seen at the last refresh, so the next change can be shown as damage or healing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IngameCardItem : MonoBehaviour
{
	[SerializeField]
	private GameObject m_InfoGroup;

	[SerializeField]
	private NGUISlider m_HpBar;

	[SerializeField]
	private NGUISlider m_ApBar;

	[SerializeField]
	private Transform m_Holder;

	[SerializeField]
	private BuffIcon m_BuffIcon;

	[SerializeField]
	private NGUITweener m_DangerVFX;

	[SerializeField]
	private GameObject m_ActiveVFX;

	[SerializeField]
	private Transform m_FullAPVFXPrefab;

	[SerializeField]
	private Transform m_HurtVFXPrefab;

	[SerializeField]
	private Transform m_HealVFXPrefab;

	[SerializeField]
	private GameObject m_Gray;

	private GameObject m_FullAPVFX;

	private long m_CacheHp;

	private AudioSource m_SkillSFX;

	public LogicModule.Agent Agent
	{
		get;
		private set;
	}

	public Transform Holder
	{
		get
		{
			return this.m_Holder;
		}
	}

	private void Start()
	{
		base.gameObject.GetComponent<XUIButton>().AddClickDelegate(new NGUIEventListener.VoidDelegate(this.clickDelegate));
		// The full-AP effect is created once here, 2 units along negative z under the holder, and
		// stays hidden until AP is full.
		Transform transform = UnityEngine.Object.Instantiate(this.m_FullAPVFXPrefab) as Transform;
		transform.parent = this.m_Holder;
		transform.localPosition = Vector3.back * 2f;
		transform.localScale = Vector3.one;
		this.m_FullAPVFX = transform.gameObject;
		this.m_FullAPVFX.SetActive(false);
	}

	public void Set(LogicModule.Agent _ag)
	{
		this.Agent = _ag;
		this.m_BuffIcon.Set(_ag);
		CardInfo cardInfo = new CardInfo(_ag.cardId, _ag.level);
		GameObject gameObject = UnityEngine.Object.Instantiate(PrefabManager.Instance.CardPrefab) as GameObject;
		gameObject.transform.parent = this.m_Holder;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.GetComponent<CardItem>().Set(cardInfo);
		this.m_HpBar.foreground.GetComponent<NGUISprite>().color = Color.red;
		this.UpdateInfo();
	}

	public void Show(bool _val)
	{
		base.gameObject.SetActive(_val);
	}

	public void SetActive(bool _val)
	{
		Vector3 localPosition = this.m_Holder.localPosition;
		if (_val)
		{
			iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
			{
				"scale",
				Vector3.one * 1.2f,
				"easetype",
				iTween.EaseType.easeOutCubic,
				"time",
				0.5f
			}));
			// The effect and the looping sound both need ap equal to maxAP. The AudioSource is
			// kept so that the deactivate branch can stop it.
			this.m_FullAPVFX.SetActive(this.Agent.ap == this.Agent.maxAP);
			if (this.Agent.ap == this.Agent.maxAP)
			{
				this.m_SkillSFX = UISoundManager.instance.Play("AbilityIndicator", true);
			}
			UISoundManager.instance.Play("CardFlip", false);
		}
		else
		{
			iTween.ScaleTo(base.gameObject, iTween.Hash(new object[]
			{
				"scale",
				Vector3.one * 0.8f,
				"easetype",
				iTween.EaseType.easeOutCubic,
				"time",
				0.5f
			}));
			this.m_FullAPVFX.SetActive(false);
			// Deactivating stops the looping sound and destroys its object.
			if (this.m_SkillSFX != null)
			{
				this.m_SkillSFX.Stop();
				UnityEngine.Object.Destroy(this.m_SkillSFX.gameObject);
			}
		}
	}

	public void ShowAssist()
	{
		if (this.Agent != null)
		{
			this.m_ActiveVFX.SetActive(this.Agent.CanUseSkill());
		}
	}

	public void UpdateVFX()
	{
		this.m_FullAPVFX.SetActive(this.Agent.ap == this.Agent.maxAP);
	}

	public void UpdateInfo()
	{
		// Returning when maxAP is 0 avoids the division at the AP bar.
		if (this.Agent == null || this.Agent.maxAP == 0)
		{
			return;
		}
		// m_CacheHp starts at 0, so the first refresh shows no effect. For example, with a cache
		// of 500, health 420 plays the hurt effect, the card animation and the impact sound, while
		// health 600 plays the heal effect.
		if (this.Agent.health < this.m_CacheHp && this.m_CacheHp > 0L)
		{
			Transform transform = UnityEngine.Object.Instantiate(this.m_HurtVFXPrefab, this.m_Holder.position + Vector3.back * 4f, Quaternion.identity) as Transform;
			this.m_Holder.parent.animation.Play("Card_Ani");
			UISoundManager.instance.Play("Player_AttackImpact", false);
		}
		else if (this.Agent.health > this.m_CacheHp && this.m_CacheHp > 0L)
		{
			Transform transform2 = UnityEngine.Object.Instantiate(this.m_HealVFXPrefab, this.m_Holder.position + Vector3.back * 4f, Quaternion.identity) as Transform;
		}
		this.m_HpBar.sliderValue = this.Agent.HpPercent;
		// For example, ap 3 of maxAP 4 gives 0.75.
		this.m_ApBar.sliderValue = (float)this.Agent.ap / (float)this.Agent.maxAP;
		if (this.Agent.health <= 0L)
		{
			this.m_Gray.SetActive(true);
			this.m_DangerVFX.gameObject.SetActive(false);
		}
		else
		{
			// Assist agents stay grey until their AP is full, and show the active effect when the
			// skill is usable.
			if (this.Agent.assist)
			{
				this.m_ActiveVFX.SetActive(this.Agent.CanUseSkill());
				this.m_Gray.SetActive(this.Agent.ap != this.Agent.maxAP);
			}
			else
			{
				this.m_Gray.SetActive(false);
			}
			// The danger effect shows below 30% health and is switched on only when not already
			// active.
			if (this.Agent.HpPercent < 0.3f)
			{
				if (!this.m_DangerVFX.gameObject.activeSelf)
				{
					this.m_DangerVFX.gameObject.SetActive(true);
				}
			}
			else
			{
				this.m_DangerVFX.gameObject.SetActive(false);
			}
		}
		this.m_CacheHp = this.Agent.health;
		// The matching AgentUnity, looked up by id in agentDict, is refreshed too.
		MainGameUnity.instance.agentDict[this.Agent.id].UpdateInfo();
		this.m_BuffIcon.UpdateInfo();
	}

	/// <summary>
	/// Opens the agent info dialog for this card's agent.
	/// </summary>
	private void detailDelegate(GameObject obj)
	{
		PanelManagerCtrl.ShowDialog("AgentInfo_Dlg");
		PanelManagerCtrl.GetDialogComponent<Panel_AgentInfo>("AgentInfo_Dlg").Set(this.Agent);
	}

	private void clickDelegate(GameObject obj)
	{
		if (this.Agent.CanUseSkill())
		{
			LogicModule.GameSkill skill = this.Agent.skill;
			List<LogicModule.Agent> targets = new List<LogicModule.Agent>();
			List<int> targetIds = new List<int>();
			// The useType bits work as follows: 2 adds living agents of team 1, 4 adds living
			// agents of team 0 other than this one, 8 adds this agent, and 64 removes random
			// entries until the count is at most maxCount. For example, with useType 6, maxCount
			// 2, three living enemies and one other living ally, there are 4 targets. Without bit
			// 64 that opens the dialog; with bit 64 set as well, two random targets are dropped.
			if ((skill.useType & 2) > 0)
			{
				foreach (KeyValuePair<int, LogicModule.Agent> enemy in MainGameUnity.instance.game.teams[1].agents)
				{
					if (enemy.Value.IsAlive)
					{
						targets.Add(enemy.Value);
					}
				}
			}
			if ((skill.useType & 4) > 0)
			{
				foreach (KeyValuePair<int, LogicModule.Agent> ally in MainGameUnity.instance.game.teams[0].agents)
				{
					if (ally.Value.IsAlive && ally.Value != this.Agent)
					{
						targets.Add(ally.Value);
					}
				}
			}
			if ((skill.useType & 8) > 0)
			{
				targets.Add(this.Agent);
			}
			if ((skill.useType & 64) > 0)
			{
				while (targets.Count > skill.maxCount)
				{
					int index = UnityEngine.Random.Range(0, targets.Count);
					targets.RemoveAt(index);
				}
			}
			if (targets.Count == 0)
			{
				return;
			}
			foreach (LogicModule.Agent target in targets)
			{
				targetIds.Add(target.id);
			}
			// When the targets fit within maxCount, the use is recorded in the replay before the
			// move is made.
			if (targets.Count <= skill.maxCount)
			{
				MainGameUnity.instance.game.replay.recordUseSkill(this.Agent.id, skill.skillId, targetIds.ToArray());
				MainGameUnity.instance.game.AgentMakeMove(this.Agent, targets.ToArray(), skill.skillId, 0, 0);
			}
			else
			{
				PanelManagerCtrl.ShowDialog("SkillControl_Dlg");
				PanelManagerCtrl.GetDialogComponent<SkillControl>("SkillControl_Dlg").SetSkill(this.Agent, this.Agent.skill.skillId);
			}
		}
		else
		{
			// When the skill cannot be used, a hint is shown instead.
			GameUI.instance.ShowSkillHint();
		}
	}
}
