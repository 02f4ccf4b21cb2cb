/*
 * Floating combat number for one HP change. Set styles the label from the sign of the change and
 * its hurt flags, places it over the agent and schedules destruction after one second. Update then
 * counts the shown number up from zero while it drifts upward.
 */
using UnityEngine;

using LogicModule;

public class DamageText : MonoBehaviour {
	[SerializeField]
	private NGUILabel m_Text;
	[SerializeField]
	private NGUILabel m_Desc;
	[SerializeField]
	private NGUITweener m_CritTween;
	
	private long m_Value;
	private float m_Current = 0;
	
	// Update is called once per frame
	void Update ()
	{
		// The rate is 1.5 times the final value per second, so any value reaches its total in
		// about 0.67 s; a value of 300 climbs by 450 per second.
		m_Current += Time.deltaTime * m_Value * 1.5f;
		
		if((int)m_Current > m_Value)
		{
			m_Current = m_Value;
		}
		
		m_Text.text = ((int)m_Current).ToString();		
		transform.Translate(0, Time.deltaTime * 3, 0);
	}
	
	public void Set(HpDeltaInfo info)
	{
		m_Value = (long)Mathf.Abs(info.value);
		m_Text.text = "0";
		
		// Zero or negative values are drawn red and positive ones green; a critical flag later
		// turns the number magenta.
		if(info.value <= 0)
		{
			m_Text.color = Color.red;
		}
		else
		{
			m_Text.color = Color.green;
		}
		
		if((info.flag & (int)HurtFlag.HF_ENHANCE) > 0)
		{
			m_Text.fontSize = 180;
			m_CritTween.enabled = true;
			m_Desc.text += "Enhance\n";
		}
		
		if((info.flag & (int)HurtFlag.HF_CRITICAL) > 0)
		{
			m_Text.color = Color.magenta;
			m_CritTween.enabled = true;
			m_Desc.text += "Critical\n";
		}

		if((info.flag & (int)HurtFlag.HF_MISSED) > 0)
		{
			m_Text.enabled = false;
			m_Desc.text += "Dodge\n";
		}

		if((info.flag & (int)HurtFlag.HF_HITRESIST) > 0)
		{
			m_Desc.text += "Resist\n";
		}
		
		if((info.flag & (int)HurtFlag.HF_ADDITIONAL) > 0)
		{
			m_Desc.text += "Extra\n";
		}
		
		// Copied after all flags are applied so the description matches the final number colour.
		m_Desc.color = m_Text.color;
		
		// Team 1 agents are projected through the main camera into UI space, 3 units above the
		// model centre. Other agents use their card item, which GetCardItem returns only for
		// player or assist cards.
		if(MainGameUnity.instance.agentDict[info.agentId].Agent.teamId == 1)
		{
			Vector3 screenPos = MainGameUnity.instance.MainCamera.camera.WorldToScreenPoint(MainGameUnity.instance.agentDict[info.agentId].ModelCenter + Vector3.up * 3);
			screenPos = CameraTool.uiCamera.cachedCamera.ScreenToWorldPoint(screenPos);
			transform.position = new Vector3(screenPos.x, screenPos.y, transform.position.z);
		}
		else
		{
			Vector3 agentPos = GameUI.instance.GetCardItem(info.agentId).transform.position;
			agentPos.y += 5f;
			transform.position = new Vector3(agentPos.x, agentPos.y, transform.position.z);
		}
		Destroy(this.gameObject, 1);
	}
}
