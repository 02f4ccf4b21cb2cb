/*
 * Shows the player's VIP progress and builds the list of recharge offers when the panel starts.
 * Start runs Init, which wires the back and details buttons. Init then fills the level, progress
 * bar and next-level text from the player singleton, creates one grid item per charge entry and
 * loads the banner texture. Both buttons close this dialog by its own object name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Recharge : MonoBehaviour
{
    [SerializeField]
    private GameObject					m_Obj;
    [SerializeField]
    private NGUITexture 				m_RechargePostIcon;
    [SerializeField]
    private NGUILabel 					m_ExpNumLabel;
    [SerializeField]
    private NGUILabel 					m_NextVIPlevelNeedGold;
    [SerializeField]
    private XUIButton 					m_BakcBtn;
    [SerializeField]
    private NGUILabel   				m_VIPLevel;
    [SerializeField]
    private NGUISlider               	m_Exp;
    [SerializeField]
    private NGUIGrid					m_Grid;
    [SerializeField]
    private RechargeItem				m_PrefabRechargeItem;
    [SerializeField]
    private XUIButton                   m_DetailsBtn;

    private void Start()
	{
		Init();
    }

    private void OnDestroy()
    { 
    }

    #region recharge
    private void Init()
    {
        m_BakcBtn.AddClickDelegate(BackDelegate);
        m_DetailsBtn.AddClickDelegate(DetailsBtnDelegate);
        InitInfo();
        InitIcon();
    }

    private void BackDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog(transform.gameObject.name);
    }

	private void DetailsBtnDelegate(GameObject tObj)
	{
        PanelManagerCtrl.DestroyDialog(transform.gameObject.name);
        PanelManagerCtrl.ShowDialog("VIPInfo_Dlg");
        // The VIP info dialog is given the recharge dialog's name after this dialog has already
        // been destroyed.
        PanelManagerCtrl.GetDialogComponent<Panel_VIPInfo>("VIPInfo_Dlg").Set("Recharge_Dlg");
	}

    private void InitInfo()
    {
        OnExpUpdate();
        NextVIPNeddGold();
        CreateItem();
    }

    private void InitIcon()
    {
        ResourceManager.LoadTexture(m_RechargePostIcon, GameEnum.RechargePost);
    }

    private void NextVIPNeddGold() //!<下一等级需求	
    {
        // At the top VIP level the required amount is shown as 0 instead of the player's remaining
        // amount.
        if (PlayerInfomation.Instance.VIPLevel == PlayerInfomation.Instance.VipMaxLevel)
        {
            m_NextVIPlevelNeedGold.text = string.Format(StringLoc.Loc("UI_RechargeNextLevel"), "0");
        }
        else
        {
            m_NextVIPlevelNeedGold.text = string.Format(StringLoc.Loc("UI_RechargeNextLevel"), PlayerInfomation.Instance.VIPNeedGold.ToString());
        }
    }

    private void OnExpUpdate()
    {
        // The progress fraction is current VIP gold over the next threshold, so 150/300 gives 0.5.
        // At the top level the bar is then forced full.
        float e = (float)PlayerInfomation.Instance.VIPGold / PlayerInfomation.Instance.VIPNextGold;
        if (m_Exp != null)
        {
            m_Exp.sliderValue = e;
            if(PlayerInfomation.Instance.VIPLevel == PlayerInfomation.Instance.VipMaxLevel)
            {
                m_Exp.sliderValue = 1;
            }
        }
        m_ExpNumLabel.text = string.Format("{0}/{1}", PlayerInfomation.Instance.VIPGold, PlayerInfomation.Instance.VIPNextGold);
        m_VIPLevel.text = PlayerInfomation.Instance.VIPLevel.ToString();
    }

    private void CreateItem()
    {
        List<ChargeItemData> taskList = new List<ChargeItemData>();
        taskList.AddRange(DataManager.Instance.ChargeItemData.Values);

        // Month cards sort ahead of other items because the comparison for that flag is reversed,
        // ranking true above false. Within each group items go by ascending Id, so month card 5
        // comes before items 1, 2, 3.
        taskList.Sort((a, b) =>
            {
                if (a.IsMonthCard == b.IsMonthCard)
                {
                    return a.Id.CompareTo(b.Id);
                }
                else
                {
                    return b.IsMonthCard.CompareTo(a.IsMonthCard);
                }
            });

        for (int i = 0, lenght = taskList.Count; i < lenght; i++)
        {
            // Items are named from their 1-based sort position. Only the last one is flagged, so
            // only its background is hidden.
            CreateRechargeItem(taskList[i].Id, i + 1, i == lenght - 1);
        }
    }

    private void CreateRechargeItem(int pID, int pName , bool flag)
    {
        GameObject tObj = NGUITools.AddChild(m_Grid.gameObject, m_PrefabRechargeItem.gameObject);
        RechargeItem tItem = tObj.GetComponent<RechargeItem>();

        tItem.Set(pID);
        // The name is zero-padded to two digits, so the first item is named 01.
        tObj.name = string.Format("{0:00}", pName);
        //隐藏背景板
        tItem.ShowBg(!flag);
    }
    #endregion
}
