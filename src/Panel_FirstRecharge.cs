/*
 * Shows the first-recharge reward dialog with the reward items passed to Set, a button that opens
 * the recharge dialog and a collect button. The collect button is enabled only when the player has
 * made a first charge and has not yet collected. Pressing it sends a claim request, and the result
 * event from MenuObject re-evaluates the button.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Panel_FirstRecharge : MonoBehaviour {
    [SerializeField]
    XUIButton m_CloseBtn;
    [SerializeField]
    List<BagShowItem> m_RewardList;

    [SerializeField]
    XUIButton m_RechargeBtn;

    [SerializeField]
    XUIButton m_Collected;
	void Start ()
    {
        MenuObject.Instance.onGetFirstChargeRewardBagResult += onGetFirstChargeRewardBagResult;
        Init();
	}

    void OnDestroy()
    {
        MenuObject.Instance.onGetFirstChargeRewardBagResult -= onGetFirstChargeRewardBagResult;
    }
    void Init()
    {
        m_CloseBtn.AddClickDelegate(CloseDelegate);
        m_RechargeBtn.AddClickDelegate(RechargeDelegate);
        m_Collected.AddClickDelegate(CollectedDelegate);
        InitBtnState();

    }

    /// <summary>
    /// There are three cases. Not yet charged disables the button, charged and collected disables
    /// it, and charged but not collected enables it.
    /// </summary>
    void InitBtnState()
    {
        Debug.LogError("PlayerInfomation.Instance.isGotten" + PlayerInfomation.Instance.isGotten + "f:" + PlayerInfomation.Instance.isFirstCharged);

        if (PlayerInfomation.Instance.isFirstCharged)
        {
            if (PlayerInfomation.Instance.isGotten)
            {
                m_Collected.isEnabled = false;
            }
            else
            {
                m_Collected.isEnabled = true;
            }
        }
        else
        {
            m_Collected.isEnabled = false;
        }
    }

    void CloseDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog(name);
    }

    /// <summary>
    /// Shows the wait indicator before sending the claim. The button state is refreshed only when
    /// the result event arrives.
    /// </summary>
    void CollectedDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetFirstChargeRewardBag());
    }

    /// <summary>
    /// Closes this dialog before opening the recharge dialog, then hides the home panel.
    /// </summary>
    void RechargeDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog(name);
        PanelManagerCtrl.ShowDialog("Recharge_Dlg");
        PanelManagerCtrl.GetPanelComponent<Panel_Home>("Home_Panel").Show(false);
    }

    void onGetFirstChargeRewardBagResult()
    {
        InitBtnState();

    }

    /// <summary>
    /// Fills slots in order from vectorItem. With four slots and two items, slots 0 and 1 are set
    /// and slots 2 and 3 keep their previous content.
    /// </summary>
    void CreateItem(vectorRewardItems vectorItem)
    {
        for (int i = 0, max = m_RewardList.Count; i < max; i++)
        {
            if (i < vectorItem.Count)
            {
                SRewardItem tItem = (SRewardItem)vectorItem[i];
                m_RewardList[i].Set(tItem.itemID, tItem.count);
            }
        }
    }

    public void Set(vectorRewardItems vectorItem)
    {
        CreateItem(vectorItem);
    }
}
