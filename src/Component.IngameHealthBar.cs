/*
 * Floating health bar that follows an agent on screen. Set binds it to an AgentUnity, colours the
 * bars by element through FillColor and registers the bar with the agent. UpdateValue and
 * UpdateTurn refresh it from the agent's data, and MakeEmpty unbinds and hides it. Each frame,
 * Update projects the agent's model position through the main camera into UI space and drains a
 * trailing hurt bar toward the health width. It also shows an arrow when the current agent is on
 * team 0 and its element is one step before this agent's element.
 */
using System;
using UnityEngine;

public class IngameHealthBar : MonoBehaviour
{
	/// <summary>
	/// The index is the agent's element value, so it must be 0 to 4.
	/// </summary>
	public static Color[] FillColor = new Color[]
	{
		Color.white,
		new Color(0.3647059f, 1f, 0f, 1f),
		new Color(1f, 0f, 0f, 1f),
		new Color(0.654902f, 0.6862745f, 1f, 1f),
		new Color(0.88235295f, 0.7019608f, 0.22745098f, 1f)
	};

	[SerializeField]
	private NGUISprite m_ElementSprite;

	[SerializeField]
	private NGUILabel m_TurnNum;

	[SerializeField]
	private NGUISlider m_Bar;

	[SerializeField]
	private NGUISprite m_APBar;

	[SerializeField]
	private Transform m_HurtBar;

	[SerializeField]
	private GameObject m_Arrow;

	[SerializeField]
	private BuffIcon m_BuffIcon;

	[SerializeField]
	private Transform m_FullAPVFXPrefab;

	private Transform m_FullAPVFX;

	private AgentUnity m_Agent;

	private float m_HurtSpeed;

	private void Start()
	{
		if (this.m_FullAPVFXPrefab != null)
		{
			this.m_FullAPVFX = (UnityEngine.Object.Instantiate(this.m_FullAPVFXPrefab, base.transform.position, Quaternion.identity) as Transform);
			this.m_FullAPVFX.parent = base.transform;
			this.m_FullAPVFX.localScale = Vector3.one;
		}
	}

	private void Update()
	{
		Vector3 vector = this.m_Bar.foreground.localScale;
		// The hurt bar shrinks ever faster, because its speed grows by 5 × deltaTime each frame.
		// At 60 fps it shrinks about 0.083, then 0.167, then 0.25. It is clamped to the foreground
		// width and to a minimum of 0.001.
		if (this.m_HurtBar.localScale.x > vector.x)
		{
			this.m_HurtSpeed += Time.deltaTime * 5f;
			float num = this.m_HurtBar.localScale.x - this.m_HurtSpeed;
			if (num < vector.x)
			{
				num = vector.x;
			}
			if (num <= 0f)
			{
				num = 0.001f;
			}
			this.m_HurtBar.localScale = new Vector3(num, vector.y, vector.z);
		}
		else
		{
			// When health has not dropped, the hurt bar snaps to the foreground and the speed
			// resets.
			this.m_HurtBar.localScale = vector;
			this.m_HurtSpeed = 0f;
		}
		if (this.m_Agent != null)
		{
			// The anchor sits 5 units below the model centre, plus 10 units per step of posY.
			Vector3 screenPt = MainGameUnity.instance.MainCamera.camera.WorldToScreenPoint(this.m_Agent.ModelCenter + Vector3.down * 5f + Vector3.up * 10f * (float)this.m_Agent.Agent.posY);
			screenPt = CameraTool.uiCamera.cachedCamera.ScreenToWorldPoint(screenPt);
			base.transform.position = new Vector3(screenPt.x, screenPt.y, base.transform.position.z);
			bool flag = false;
			if (MainGameUnity.instance.game.currentAgent != null)
			{
				LogicModule.Agent currentAgent = MainGameUnity.instance.game.currentAgent;
				if (currentAgent.teamId == 0)
				{
					// A difference of -1 or 3 means one step forward with wrap: current element 1
					// against element 2 gives -1, and current element 4 against element 1 gives 3.
					if ((int)((int)currentAgent.element - (int)this.m_Agent.Agent.element) == -1 || (int)((int)currentAgent.element - (int)this.m_Agent.Agent.element) == 3)
					{
						flag = true;
					}
				}
			}
			this.m_Arrow.SetActive(flag);
		}
	}

	public void Set(AgentUnity ag)
	{
		this.SetActive(true);
		this.m_Agent = ag;
		this.m_BuffIcon.Set(ag.Agent);
		this.m_TurnNum.text = ag.Agent.turn.ToString();
		this.m_Bar.sliderValue = ag.Agent.HpPercent;
		this.m_ElementSprite.spriteName = "E_HP_" + (int)ag.Agent.element;
		this.m_APBar.color = IngameHealthBar.FillColor[(int)ag.Agent.element];
		// The AP bar uses the element colour at quarter alpha.
		this.m_APBar.alpha = 0.25f;
		this.m_Bar.foreground.GetComponent<NGUISprite>().color = IngameHealthBar.FillColor[(int)ag.Agent.element];
		this.m_HurtBar.GetComponent<NGUISprite>().color = IngameHealthBar.FillColor[(int)ag.Agent.element];
		ag.SetHealthBar(this);
		this.UpdateTurn();
		this.UpdateValue();
	}

	public void UpdateVFX()
	{
		if (this.m_Agent != null)
		{
			this.m_FullAPVFX.gameObject.SetActive(this.m_Agent.Agent.ap == this.m_Agent.Agent.maxAP);
		}
	}

	public void MakeEmpty()
	{
		this.m_Agent = null;
		this.SetActive(false);
	}

	public void SetActive(bool _show)
	{
		base.gameObject.SetActive(_show);
	}

	public void UpdateTurn()
	{
		if (this.m_Agent != null)
		{
			this.m_TurnNum.text = this.m_Agent.Agent.turn.ToString();
		}
	}

	public void SetValue(float val)
	{
		this.m_Bar.sliderValue = val;
	}

	public void UpdateValue()
	{
		if (this.m_Agent != null)
		{
			// The agent's own info is refreshed first. The AP fill is ap divided by maxAP, and the
			// full-AP effect needs both full AP and health above 0.
			this.m_Agent.UpdateInfo();
			this.m_BuffIcon.UpdateInfo();
			this.m_Bar.sliderValue = this.m_Agent.Agent.HpPercent;
			this.m_APBar.fillAmount = (float)this.m_Agent.Agent.ap / (float)this.m_Agent.Agent.maxAP;
			if (this.m_FullAPVFX != null)
			{
				this.m_FullAPVFX.gameObject.SetActive(this.m_Agent.Agent.ap == this.m_Agent.Agent.maxAP && this.m_Agent.Agent.health > 0L);
			}
		}
	}

	private void OnClick()
	{
		PanelManagerCtrl.ShowDialog("AgentInfo_Dlg");
		PanelManagerCtrl.GetDialogComponent<Panel_AgentInfo>("AgentInfo_Dlg").Set(this.m_Agent.Agent);
	}
}
