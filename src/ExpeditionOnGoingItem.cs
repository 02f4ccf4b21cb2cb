/*
 * A row for a running expedition. Set stores the server task, fills the shared display, records
 * the timeout as the end time and fills the card holders. Update refreshes the countdown every
 * frame and, once the task is reported finished, notifies MenuObject a single time. The cancel
 * button sends a cancel request keyed by taskUUID.
 */
using XUI;
using UnityEngine;
using System.Collections.Generic;

public class ExpeditionOnGoingItem : ExpeditionItem
{
	/// <summary>
	/// 距离结束时间
	/// </summary>
	[SerializeField]
    private NGUILabel m_EndTimeLab=null;
	/// <summary>
	/// 取消
	/// </summary>
	[SerializeField]
    private XUIButton m_CancelBtn=null;
	/// <summary>
	/// 卡牌头像列表框
	/// </summary>
	[SerializeField]
    private List<Cardholder> m_CardList;
	/// <summary>
	/// 探险任务
	/// </summary>
    SExpeditionTask m_SExpeditionTask;
	/// <summary>
	/// 探险结束时间
	/// </summary>
	int m_EndTime;

    /// <summary>
	/// 放回实际结束时间
    /// </summary>
    public long RealEndTime
    {
        // The raw long timeout, whereas m_EndTime keeps an int-truncated copy.
        get { return m_SExpeditionTask.timeout; }
    }

    void Update()
    {
        InitEndTime();
    }

    public void Set(SExpeditionTask pSExpeditionTask)
    {
        m_SExpeditionTask = pSExpeditionTask;
        Set(pSExpeditionTask.taskID);

        m_EndTime = (int)m_SExpeditionTask.timeout ;
        InitCardList();
    }

    protected override void Init()
    {
        base.Init();
        m_CancelBtn.AddClickDelegate(CancelDelegate);
    }

    /// <summary>
    /// Holders 0 to slotVec.Count-1 get the player's cards looked up by bag slot, and the rest are
    /// emptied. A friend card with a nonzero ID then goes into the holder right after them; with 3
    /// own cards, it lands in holder 3. This needs more holders than own slots.
    /// </summary>
    void InitCardList()
    {
        for (int i = 0, iMax = m_CardList.Count; i < iMax; i++)
        {
            if (m_SExpeditionTask.slotVec.Count > i)
            {
                CardInfo tCInfo = PlayerInfomation.Instance.CardData[m_SExpeditionTask.slotVec[i]];
                m_CardList[i].Set(tCInfo);
            }
            else
            {
                m_CardList[i].MakeEmpty();
            }
        }

        string friendAccount = m_SExpeditionTask.friendAccount;
        SItemInfo friendItemInfo = m_SExpeditionTask.friendCard;
        
        if (friendItemInfo.ID != 0)
        {

            CardInfo friendCard = new CardInfo(friendItemInfo, 0);
            if (friendCard.ID != 0)
            {
                m_CardList[m_SExpeditionTask.slotVec.Count].Set(friendCard);
            }
        }
    }

	/// <summary>
	/// Counts frames seen as finished, capped at 3. Only the transition to 1 triggers the
	/// MenuObject update.
	/// </summary>
	int FinishedFlag=0;
    void InitEndTime()
    {
        if (m_SExpeditionTask != null)
        {
            if (PlayerInfoDataTool.IsFinishedExpedition(m_SExpeditionTask))
            {
                FinishedFlag++;
                // Skips the notification when the stored end time is zero.
                if (FinishedFlag == 1 && m_EndTime != 0)
                {
                    MenuObject.Instance.On_LocUpdateExpeditionTask(m_SExpeditionTask);
                }
                if (FinishedFlag >= 3)
                {
                    FinishedFlag = 3;//可以领取显示
                }
            }
        }
        if (m_EndTimeLab != null)
        {
            // The label is rewritten every frame from m_EndTime, whether or not the task has
            // finished.
            m_EndTimeLab.text = string.Format(StringLoc.Loc("tFinishIn01"), PlayerInfoDataTool.LeftTime03_Hour(m_EndTime));
        }
    }

    void CancelDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CancelExpeditionReq(m_SExpeditionTask.taskUUID));
    }

    /// <summary>
    /// Matches on the task's UUID, not on its table taskID.
    /// </summary>
    public bool EqualsID(int pUUUID)
    {
        return pUUUID == m_SExpeditionTask.taskUUID;
    }
}
