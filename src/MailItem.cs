/*
 * Shows one mail in a list: Set stores the mail and its id, then Init fills the sender, time,
 * title and content labels, the new-mail marker and, if enabled, the reward icons. The labels come
 * from helper lookups when the mail type is 0 and from the mail's own fields when it is 1.
 * Clicking the details button marks an unread mail as read, which updates state 1 and sends
 * OpenMail. It then closes the mail list dialog and opens the detail dialog for this mail's id.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailItem : MonoBehaviour 
{
    [SerializeField]
    private GameObject          m_NewObj;
    [SerializeField]
    private NGUILabel           m_Form;
    [SerializeField]
    private NGUILabel           m_Time;
    [SerializeField]
    private NGUILabel           m_Content;
    [SerializeField]
    private NGUILabel           m_Title;
    [SerializeField]
    private XUIButton           m_DeltailBtn;
    [SerializeField]
    private BagShowItem         m_PrefabBag;
    [SerializeField]
    private bool                ShowReward;
    [SerializeField]
    private NGUIGrid            m_Grid;

    /// <summary>
    /// Reward icon objects that SetReward creates under the grid; ClearRewardItem destroys each of
    /// them.
    /// </summary>
    private List<GameObject>    m_RewardList = new List<GameObject>();
    private long                MialID;

    public SMailInfo            m_MailInfo;

    void Start () 
    {
        
	}

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // The button is optional; without it the item still shows its labels but cannot open the
        // detail view.
        if (m_DeltailBtn != null)
        {
            m_DeltailBtn.AddClickDelegate(DeltailDelegate);
        }

        SetFrom();
        setTime();
        SetTitle();
        SetContent();

        SetNew();
        SetReward();
    }

    public void Set(SMailInfo pSMailInfo)
    {
        // Set must run before Init, since every setter below reads m_MailInfo.
        m_MailInfo = pSMailInfo;
        MialID     = m_MailInfo.id;

        Init();
    }

    public void ClearRewardItem()
    {
        for (int i = 0; i < m_RewardList.Count; i++)
        {
            GameObject.Destroy(m_RewardList[i]);
        }
    }

    private void DeltailDelegate(GameObject gObj)
    {
        // 阅读邮件
        ReadMail();

        // 详细消息
        PanelManagerCtrl.DestroyDialog("HomeMail_Dlg");
        PanelManagerCtrl.ShowDialog("MailDetail_Dlg");
        // The detail panel gets only the mail id and looks the mail up itself.
        PanelManagerCtrl.GetDialogComponent<Panel_MailDetail>("MailDetail_Dlg").Set(m_MailInfo.id);
    }

    /// <summary>
    /// 阅读邮件
    /// </summary>
    private void ReadMail()
    {
        // Only state 0 (unread) triggers the change, the menu notice and the OpenMail request, so
        // reading the same mail again sends nothing.
        if (m_MailInfo.state.Get() == 0)
        {
            // 更改状态
            m_MailInfo.state.Set(1);
            MenuObject.Instance.On_OpenMail();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.OpenMail(m_MailInfo.id));
        }
    }

    #region 设置邮件内容
    /// <summary>
    /// 来自
    /// </summary>
    private void SetFrom()
    {
        if (m_Form == null)
        {
            return;
        }

        string fromName = string.Empty;

        // Type 0 is a system mail and type 1 a player mail; any other type keeps an empty sender
        // name but still formats the label.
        if (m_MailInfo.type.Get() == 0) // 系统
        {
            fromName = PlayerInfoDataTool.GetSystemFrom(m_MailInfo);
        }
        else if(m_MailInfo.type.Get() == 1) // 玩家
        {
            fromName = m_MailInfo.senderName;
        }

        m_Form.text = string.Format(StringLoc.Loc("tMailFrom"), fromName);

        m_Form.FitLabel();
    }

    /// <summary>
    /// 时间
    /// </summary>
    private void setTime()
    {
        if (m_Time == null)
        {
            return;
        }

        long time = m_MailInfo.time;
        // The 1970 epoch is moved to local time before the seconds are added. For example, time
        // 90061 adds one day, one hour, one minute and one second to it, and the label shows
        // month/day/year hour:minute.
        System.DateTime dt = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddSeconds(time);
        m_Time.text = string.Format("{0:00}/{1:00}/{2} {3:00}:{4:00}", dt.Month, dt.Day, dt.Year, dt.Hour, dt.Minute);
    }

    /// <summary>
    /// 内容
    /// </summary>
    private void SetContent()
    {
        if (m_Content == null)
        {
            return;
        }

        string context = string.Empty;

        // For a type other than 0 or 1 the content label keeps whatever text it had.
        if (m_MailInfo.type.Get() == 0)
        {
            m_Content.text = PlayerInfoDataTool.GetSystemMailContent(m_MailInfo);
        }
        else if (m_MailInfo.type.Get() == 1)
        {
            m_Content.text = m_MailInfo.content;
        }
    }

    /// <summary>
    /// new
    /// </summary>
    private void SetNew()
    {
        // State 0 counts as new, so the marker is shown only for unread mails.
        bool isNew = m_MailInfo.state.Get() == 0;

        if (m_NewObj != null)
        {
            NGUITools.SetActive(m_NewObj, isNew);
        }
    }

    /// <summary>
    /// 标题
    /// </summary>
    private void SetTitle()
    {
        if (m_Title == null)
        {
            return;
        }

        string title = string.Empty;

        if (m_MailInfo.type.Get() == 0)
        {
            title = PlayerInfoDataTool.GetMailTitle(m_MailInfo);
        }
        else if (m_MailInfo.type.Get() == 1)
        {
            // Player mails use the content text as their title too.
            title = m_MailInfo.content;
        }

        m_Title.text = title;
    }

    /// <summary>
    /// 奖励
    /// </summary>
    private void SetReward()
    {
        // Rewards are drawn only when the item is set up to show them and has a grid to hold them.
        if (!ShowReward || m_Grid == null)
        {
            return;
        }

        for (int i = 0; i < m_MailInfo.itemVec.Count; i++)
        {
            SItemInfo item = (SItemInfo)m_MailInfo.itemVec[i];
            // Each reward is a new child of the grid made from the prefab, and it is set to the
            // item's id, count and level.
            GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_PrefabBag.gameObject);
            BagShowItem bag = obj.GetComponent<BagShowItem>();
            bag.Set(item.ID, item.count, item.level);
            m_RewardList.Add(obj);
        }
    }
    #endregion
}
