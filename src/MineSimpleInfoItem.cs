/*
 * Shows a summary of a mine: owner, remaining time, production, stored amount, defence cards and a
 * helper card. Set stores the info and draws everything, ending with the InitChildInfo hook. Start
 * wires the attack and search buttons and calls the InitChild hook, which subclasses such as
 * MineInfoItem override. Attack raises onLeftClick with the current info, and search sends a new
 * explore request for this mine type.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineSimpleInfoItem : MonoBehaviour 
{

    #region 事件
    public delegate void OnLeftClick(MineHoleSimpleInfo pInfo);
    /// <summary>
    /// Raised by the attack button with the current mine info; with no listener the click does
    /// nothing.
    /// </summary>
    public event OnLeftClick onLeftClick;

    #endregion
	#region  显示
	[SerializeField]
    private NGUILabel       					m_MineName;
	[SerializeField]
    private NGUILabel       					m_RemainingLabel;
	[SerializeField]
    private NGUILabel       					m_ProduceLabel;
    [SerializeField]
    private NGUILabel       					m_CumulativeProductionLabel;

    [SerializeField]
    private XUIButton       					m_AttackBtn;
    [SerializeField]
    private XUIButton       					m_SearchAgainBtn;


	[SerializeField]
	private List<Cardholder>					m_CardHolderList;
    [SerializeField]
    private NGUITexture                         m_MineFriendIcon;
    [SerializeField]
    private GameObject                          m_MineFriendBg;
	#endregion
	
	#region 数据
    /// <summary>
    /// Protected so subclasses can read the stored info when building their parts.
    /// </summary>
    protected MineHoleSimpleInfo					m_Info;
    public MineHoleSimpleInfo MineInfo {
        get { return m_Info; }
    }
	#endregion
	
	// Use this for initialization
	void Start () 
	{
		Init();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	#region 初始化

    private void Init()
    {
        if (m_AttackBtn != null)
        m_AttackBtn.AddClickDelegate(AttackDelegate);
        if (m_SearchAgainBtn != null)
            m_SearchAgainBtn.AddClickDelegate(SearchAgainDelegate);

        InitChild();
    }

    private void UpdateTime()
    { 
        // The remaining time comes from the mine's birth time and is drawn only when Set runs,
        // since Update does nothing.
        string retime = PlayerInfoDataTool.LeftTime03_Hour(m_Info.minebirthTime);
        string retimeStr = string.Format(StringLoc.Loc("UI_Mine_Remaining"), retime);
        InitLabel(m_RemainingLabel, retimeStr);
    }

    protected virtual void InitChild()
    { 
    
    }
	#endregion
		
	#region 界面
		/// <summary>
		/// 绘制界面
		/// </summary>
	private void InitInfo()
	{
		InitMineInfo();
		InitMineDefendCardInfoList();
        InitMineFriendCardInfo();
        InitChildInfo();
	}

	private void InitMineInfo()
	{
		// mine Name
		InitLabel(m_MineName, m_Info.mineOwner);

        // mine Remaining
        UpdateTime();
        // Produce
        int produceType = m_Info.mineProduceType.Get() + 1;
        // The produce type is shifted by one to build the label tag. For example, type 0 gives
        // "[mine01]", and the number 4 is passed as a fixed format argument.
        string str = string.Format(StringLoc.Loc("UI_Mine_ProduceHour"), 4,"[mine0"+produceType+"]");
        InitLabel(m_ProduceLabel,str);
        // Cumulative Production
        string cpStr = string.Format(StringLoc.Loc("UI_Mine_CumulativeProduction"), m_Info.mineNumber, "[mine0" + produceType + "]");
        InitLabel(m_CumulativeProductionLabel, cpStr);

	}
	// 防守阵容
	private void InitMineDefendCardInfoList()
	{
        // Fills holders in list order with the non-empty ids only; holders from count onward are
        // emptied.
        SDefCardArrayInfo defCardArrayInfo = m_Info.cardinfo;
		vectorItemInfos viItemInfo = defCardArrayInfo.iteminfos;
        int count = 0;
		for (int i = 0, max = m_CardHolderList.Count; i < max; i++)
		{
			if (viItemInfo.Count > i)
			{
                SItemInfo itemInfo = (SItemInfo)viItemInfo[i];
                // Entries with id 0 are skipped, so ids [5,0,8] fill holders 0 and 1 with 5 and 8.
                if (itemInfo.ID != 0)
                {
                    m_CardHolderList[count].Set(new CardInfo(itemInfo,GameEnum.BAG_Other));
                    count ++;
                }
			}

		}

        // Holders past the last filled one are emptied, so a shorter list doesn't leave old cards
        // on screen.
        for (int i = count, max = m_CardHolderList.Count; i < max; i++)
        {
            m_CardHolderList[i].MakeEmpty();
        }
	}

    protected virtual void InitChildInfo()
    { 
    
    }

    protected void InitLabel(NGUILabel pLabel,string txt)
    {
        if (pLabel != null)
        {
            pLabel.text = txt;
        }
    }
	#endregion

    #region 应答
    /// <summary>
    /// 重新搜索
    /// </summary>
    /// <param name="gObj"></param>
    private void SearchAgainDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        // The request carries only the mine type, and the wait indicator is shown until the
        // response is handled.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.exploreMine(m_Info.mineType));
    }

    private void AttackDelegate(GameObject gObj)
    {
        if (onLeftClick != null)
        {
            onLeftClick(m_Info);
        }
    }

    #endregion

    #region 好友卡牌信息
    private void InitMineFriendCardInfo()
    {
        // Type 0 hides the friend card. Other types show it and log an error when there are no
        // helper cards or more than one.
        if (m_Info.mineType.Get()  == 0) // 自己
        {
            ShowFriendCard(false);
        }
        else  // 非好友
        {
            ShowFriendCard(true);
            vectorItemInfos info = m_Info.assistantCardInfo.iteminfos;
            if (info.Count > 1)
            {
                LogManager.Log_Error("Mine Simple Info Is Error. Friend Card too more");
            }
            else if(info.Count == 0)
            {
                LogManager.Log_Error("Dont to have Friend Card");
            }
            // Only the first helper card is drawn, and only its id is used for the icon.
            if(info.Count >= 1)
            {
                SItemInfo itemInfo = (SItemInfo)info[0];
                PlayerInfoDataTool.LoadCardIcon(new CardInfo(itemInfo.ID), m_MineFriendIcon);
                NGUITools.SetActive(m_MineFriendIcon.gameObject, true);
            }
            
        }
    }

    private void ShowFriendCard(bool falg)
    {
        if (m_MineFriendBg != null)
        {
            // Both parts are optional and each is toggled only if it is set.
            NGUITools.SetActive(m_MineFriendBg.gameObject, falg);
        }
        if (m_MineFriendIcon != null)
        {
            NGUITools.SetActive(m_MineFriendIcon.gameObject, falg);
        }
    }
    #endregion

    #region  对外接口

    public void Set(MineHoleSimpleInfo pInfo)
	{
		m_Info = pInfo;
		// Set may run before Start, since InitInfo does not depend on the button wiring.
		InitInfo();
	}

    #endregion
}
