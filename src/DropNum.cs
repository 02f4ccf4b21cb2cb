/*
 * Counter label that accumulates collected drop amounts.
 */
using UnityEngine;

public class DropNum : MonoBehaviour {
	[SerializeField]
	private NGUISprite m_Icon;
	
	[SerializeField]
	private NGUILabel m_NumText;
	[SerializeField]
	private NGUITweener m_AddTween;
	
	private int m_Num;
	private int m_Current;
	
	// Use this for initialization
	void Start () {
		m_NumText.text = m_Current.ToString();
	}
	
	public void Add(int _val)
	{
		// Each call adds to the running total and restarts the tween, so rapid pickups replay the
		// pulse every time.
		m_Num += _val;
		m_NumText.text = m_Num.ToString();
		
		m_AddTween.Reset();
		m_AddTween.Play(true);
	}
}
