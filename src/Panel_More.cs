/*
 * More menu reached from home. It sets the top bar's back target to Home_Panel and wires buttons
 * that open the push, options, support and quit dialogs or upgrade a guest account. The grid
 * layout depends on guest status.
 */
using UnityEngine;

public class Panel_More : MonoBehaviour 
{
	[SerializeField]
	private XUIButton m_OptionsBtn;
	[SerializeField]
	private XUIButton m_NewBtn;
	[SerializeField]
	private XUIButton m_SupportBtn;
	[SerializeField]
	private XUIButton m_QuitBtn;
	[SerializeField]
	private XUIButton m_BindBtn;
	[SerializeField]
	private XUIButton m_PushBtn;
	[SerializeField]
	private NGUIGrid m_Grid;

	void Start()
	{
		Panel_Top.Instance.SetBackPanel("Home_Panel");

		m_OptionsBtn.AddClickDelegate(OptionsBtnDelegate);

		m_NewBtn.AddClickDelegate(NewBtnDelegate);

		m_SupportBtn.AddClickDelegate(SupportBtnDelegate);

		m_QuitBtn.AddClickDelegate(QuitBtnDelegate);

		m_BindBtn.AddClickDelegate(BindBtnDelegate);

		m_PushBtn.AddClickDelegate(PushDelegate);

		Init();
	}

	void Init()
	{
		// Non-guests lose the bind button and the grid sits at y 550; guests keep the button and
		// the grid sits 120 units higher, at y 670.
		if (!PlayerInfomation.Instance.IsGuest)
		{
			NGUITools.SetActive(m_BindBtn.gameObject, false);
			m_Grid.gameObject.transform.localPosition = new Vector3(0, 550, 0);
		}
		else
		{
			NGUITools.SetActive(m_BindBtn.gameObject, true);
			m_Grid.gameObject.transform.localPosition = new Vector3(0, 670, 0);
		}
		// Reposition runs after the bind button's active state changes, so the layout is
		// recalculated with the final button set.
		m_Grid.Reposition();
	}

	void BindBtnDelegate(GameObject tObj)
	{
		// The guest upgrade is handled entirely by ChargeManager.
		ChargeManager.Instance.UpgradeGuest();
	}

	void PushDelegate(GameObject tObj)
	{
		PanelManagerCtrl.ShowDialog("Push_Dlg");
	}

	void OptionsBtnDelegate(GameObject tObj)
	{
		PanelManagerCtrl.ShowDialog("Options_Dlg");
	}

	void NewBtnDelegate(GameObject tObj)
	{

	}

	void SupportBtnDelegate(GameObject tObj)
	{
        PanelManagerCtrl.ShowDialog("Support_Dlg");
	}

	void QuitBtnDelegate(GameObject tObj)
	{
        PanelManagerCtrl.ShowDialog("Quit_Dlg");
	}
}
