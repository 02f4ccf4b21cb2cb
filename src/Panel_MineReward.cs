/*
 * Reward dialog for a mine hole: Set builds a message from the mine number and a produce-type tag
 * and chooses one of two localized templates by time. OK closes the dialog and raises
 * onOkDelegate, while the close button only closes it.
 */
using UnityEngine;

public class Panel_MineReward : MonoBehaviour 
{
	public delegate void OnCloseDelegate();
	public event OnCloseDelegate onOkDelegate;

	[SerializeField]
	private XUIButton m_CloseBtn;
	[SerializeField]
	private XUIButton m_OkBtn;

	[SerializeField]
	private NGUILabel m_Label;

	void Start()
	{
		Init();
	}

	void OnDestroy()
	{

	}

	void Init()
	{
		m_CloseBtn.AddClickDelegate(CloseDelegate);

		m_OkBtn.AddClickDelegate(OkDelegate);
	}

	void CloseDelegate(GameObject gObj)
	{
		Close();
	}

	void Close()
	{
		PanelManagerCtrl.DestroyDialog(gameObject.name);
	}

	void OkDelegate(GameObject gObj)
	{
		Close();
		if (onOkDelegate != null)
		{
			onOkDelegate();
		}
	}

	void InitInfo(string pLabel)
	{
		m_Label.text = pLabel;
	}

	public void Set(MineHoleSimpleInfo m_Info)
	{
        // The type is shifted by one for the tag; produce type 0 becomes [mine01].
        int num = m_Info.mineProduceType.Get() + 1;
		string tMineStr = m_Info.mineNumber + "[mine0" + num + "]";
		// The UI_MineRewardForEnd02 template applies once the current system time is past
		// minebirthTime.
		if (SyncTime.GetSystemTimeLong() > m_Info.minebirthTime)
		{
			InitInfo(string.Format(StringLoc.Loc("UI_MineRewardForEnd02"), tMineStr));
		}
		else
		{
			InitInfo(string.Format(StringLoc.Loc("UI_MineRewardForEnd1"), tMineStr));
		}
	}
}
