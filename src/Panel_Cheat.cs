/*
 * Hides its own object on Start and registers a click handler on the send button.
 */
using UnityEngine;

public class Panel_Cheat : MonoBehaviour
{
	[SerializeField]
	private NGUIInput m_Input;

	[SerializeField]
	private XUIButton m_SendBtn;

	private bool m_ShowDebug;

	void Start()
	{
		gameObject.SetActive(false);
		m_SendBtn.AddClickDelegate(ClickDelegate);
	}

	void ClickDelegate(GameObject obj)
	{

	}
}
