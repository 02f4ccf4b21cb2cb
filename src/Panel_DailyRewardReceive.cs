/*
 * Dialog for claiming one day's login reward. Set stores the day and shows the icon, name and
 * count of that day's first non-zero item, plus the VIP doubling note. It then enables the receive
 * button only when the day can be claimed. Pressing receive or the back key sends the claim if the
 * button is enabled and closes the dialog either way, while the close button only closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_DailyRewardReceive : MonoBehaviour
{
	[SerializeField]
	private XUIButton m_ReceiveBtn;

	[SerializeField]
	private NGUILabel m_NumLable;

	[SerializeField]
	private NGUILabel m_VipLable;

	[SerializeField]
	private BagShowItem m_BagShowItem;

	[SerializeField]
	private XUIButton m_CloseBtn;

	private SDayReward m_DayReward;

	private int DayID;

	void Start()
	{
		InputManager.Instance.Register(BackDelegate);

		m_ReceiveBtn.AddClickDelegate(ReceiveBtnDelegate);
		m_CloseBtn.AddClickDelegate(CloseDelegate);
	}

	void OnDestroy()
	{
		InputManager.Instance.UnRegister(BackDelegate);
	}

	/// <summary>
	/// DayId is 1-based: UpdateState reads status index DayId-1, and OnAnimation reads the DayID
	/// field, so the field must be stored before UpdateState runs.
	/// </summary>
	public void Set(int DayId)
	{
		DayID = DayId;
		InitInfo(DayId);
		UpdateState(DayId);
	}

	void CloseDelegate(GameObject tObj)
	{
        PanelManagerCtrl.DestroyDialog("DailyRewardReceive_Dlg");
	}

	void InitInfo(int dayid)
	{
		mapIntInt tmapIntInt = PlayerInfomation.Instance.DayRewrad.itemInfoSimpleMap[dayid];

		foreach(KeyValuePair<int, int> ptemp in tmapIntInt)
		{
			// Entries with key 0 are skipped, and the break below means only the first non-zero
			// item is shown.
			if(ptemp.Key != 0)
			{
				int Key = ptemp.Key;
				m_BagShowItem.Set(ptemp.Key, 0);
				
				// Names are looked up through the item's MergeId, first in card data, then in
				// equipment data, then from the item's own name; an unknown item shows only its
				// count, such as " x5".
				if(DataManager.Instance.ItemData.ContainsKey(Key))
				{
					if(DataManager.Instance.CardData.ContainsKey(DataManager.Instance.ItemData[Key].MergeId))
					{
						string tStrName = DataManager.Instance.CardData[DataManager.Instance.ItemData[Key].MergeId].Name;
						m_NumLable.text = string.Format("{0} x{1}", tStrName, ptemp.Value);
					}
					else if(DataManager.Instance.EquipmentData.ContainsKey(DataManager.Instance.ItemData[Key].MergeId))
					{
						string tStrName = DataManager.Instance.EquipmentData[DataManager.Instance.ItemData[Key].MergeId].Name;
						m_NumLable.text = string.Format("{0} x{1}", tStrName, ptemp.Value);
					}
					else
					{
						string tStrName = DataManager.Instance.ItemData[Key].Name;
						m_NumLable.text = string.Format("{0} x{1}", tStrName, ptemp.Value);
					}
				}
				else
				{
					m_NumLable.text = string.Format(" x{0}", ptemp.Value);
				}
				break;
			}
		}

		int iVipLv = DataManager.Instance.DayRewardLXData[dayid].VipDouble;

		// A VipDouble of 0 means there is no doubling, and the label is hidden.
		if(iVipLv != 0)
		{
			NGUITools.SetActive(m_VipLable.gameObject, true);
			m_VipLable.text = string.Format("Your Reward doubled when [eeee00]VIP{0}[-]", iVipLv);
		}
		else
		{
			NGUITools.SetActive(m_VipLable.gameObject, false);
		}

		m_VipLable.text = string.Format("Your Reward doubled when [eeee00]VIP{0}[-]", iVipLv);
	}

	void UpdateState(int dayid)
	{
        // Status 1 enables the button only on day 1 or when every earlier day has status 2;
        // statuses 0 and 2 disable it. For example, day 3 with [2,2,1] can be claimed, but with
        // [2,1,1] it cannot.
        if(PlayerInfomation.Instance.DayRewrad.DayRewardSimple.dayRewardStatusVec[dayid-1] == 1)
        {
            if(dayid == 1 || OnAnimation() )
            {
                m_ReceiveBtn.isEnabled = true;
            }
            else
            {
                m_ReceiveBtn.isEnabled = false;
            }
        }
        else
        {
                m_ReceiveBtn.isEnabled = false;
        }

        if(PlayerInfomation.Instance.DayRewrad.DayRewardSimple.dayRewardStatusVec[dayid-1] == 0 )
		{
			m_ReceiveBtn.isEnabled = false;
		}

        //已完成状态
        if(PlayerInfomation.Instance.DayRewrad.DayRewardSimple.dayRewardStatusVec[dayid-1] == 2 )
        {
            m_ReceiveBtn.isEnabled = false;
        }

    }

    /// <summary>
    /// True only if every day before DayID has status 2. It returns false at the first other
    /// status, and also when DayID is 1, because the loop then never runs.
    /// </summary>
    bool OnAnimation()
    {
        bool b = false;

        for(int i=1; i<DayID; i++)
        {
            if(PlayerInfomation.Instance.DayRewrad.DayRewardSimple.dayRewardStatusVec[i-1] == 2)
            {
                b = true;

            }
            else
            {
                b = false;
                return b;
            }

        }

        return b;
    }

	void ReceiveBtnDelegate(GameObject tObj)
	{
        BackDelegate();
	}

    /// <summary>
    /// Both the receive button and the back key reach this method, and the claim is sent only while
    /// the receive button is enabled. The dialog closes at once, and the result arrives through the
    /// day-reward event.
    /// </summary>
    void BackDelegate()
    {
		if(m_ReceiveBtn.isEnabled)
		{
			PanelManagerCtrl.ShowWait();
			CS_Main.Instance.g_commModule.SendMessageByGameProtocol( ProtocolGame_SendRequest.GetDayeReward((int)DayID) );
		}

        PanelManagerCtrl.DestroyDialog("DailyRewardReceive_Dlg");
    }
}
