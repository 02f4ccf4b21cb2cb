/*
 * Mine detail panel for another player's hole: Set stores the MineHoleSimpleInfo, and the back
 * button returns to the mine panel and reopens the invite list dialog.
 */
using UnityEngine;

public class Panel_MineDetialInfoOther : MonoBehaviour 
{
	[SerializeField]
	private XUIButton m_BackBtn;
	[SerializeField]
	private XUIButton m_HelpBtn;

	protected MineHoleSimpleInfo m_Info;

	void Start()
	{
		Init();
	}

	void OnDestroy()
	{

	}

	public void Init()
	{
		m_BackBtn.AddClickDelegate(BackDelegate);

		m_HelpBtn.AddClickDelegate(HelpDelegate);
	}

	void HelpDelegate(GameObject gObj)
	{

	}

	void BackDelegate(GameObject gObj)
	{
      	PanelManagerCtrl.BringIn("Mine_Panel", SwitchType.None);
        PanelManagerCtrl.ShowDialog("MineLookInfo_Dlg");
		// The dialog is shown first so that its component exists to receive the current invite
		// list.
		PanelManagerCtrl.GetDialogComponent<Panel_MineLookInfo>("MineLookInfo_Dlg").Set(PlayerInfomation.Instance.MineHoleInviteInfoList);
	}

	public void Set(MineHoleSimpleInfo pInfo)
	{
		m_Info = pInfo;
	}


}
