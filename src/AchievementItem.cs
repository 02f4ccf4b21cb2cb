/*
 * Shows one achievement row: Set stores the record, then SetState fills the name, progress label,
 * slider and claim state from PlayerInfomation's reward flags and progress counters, and one frame
 * later the reward id and count go to a BagShowItem. Clicking the gift button sends a claim
 * request for the stored achievement id behind a wait dialog.
 */
using UnityEngine;
using System.Collections;

public class AchievementItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_AchievementName;
    [SerializeField]
    private NGUILabel m_AchievementStateLabel;
    [SerializeField]
    private BagShowItem m_PrefabItem;
    [SerializeField]
    private GameObject m_Reward;
    [SerializeField]
    private XUIButton m_GetGift;
    [SerializeField]
    private GameObject m_Complete;
    [SerializeField]
    private NGUISlider m_AchievementStateSlider;

    /// <summary>
    /// Kept from Set so GetAchievementData and the click handler work on the same record.
    /// </summary>
    private AchievementData m_AchievementData;

    void Start()
    {
        this.m_GetGift.AddClickDelegate(new NGUIEventListener.VoidDelegate(this.GetGiftDelegate));
    }

    public void Set(AchievementData tAchievementData)
    {
        m_AchievementData = tAchievementData;
        Init(tAchievementData);
    }

    private void Init(AchievementData tAchievementData)
    {
        SetState(tAchievementData);
        // CreateReward waits one frame before filling the reward slot.
        StartCoroutine(CreateReward(tAchievementData.RewardID, tAchievementData.RewardNum));
    }

    void SetState(AchievementData _AchievementData)
    {
        //判读当前成就是否完成
        bool flag = false;

        //当前成就进度
        int Completed = 0;

        // Clamped to at least 1 so the division below never divides by zero; a CriteriaValue of 0
        // gives a goal of 1.
        int Goal = _AchievementData.CriteriaValue > 0 ? _AchievementData.CriteriaValue : 1;

        m_AchievementName.text = _AchievementData.Description;
        // A missing dictionary or key leaves flag false, so the row counts as unclaimed.
        if (PlayerInfomation.Instance.AchievementRewardFlag != null && PlayerInfomation.Instance.AchievementRewardFlag.ContainsKey(_AchievementData.Id))
        {
            flag = PlayerInfomation.Instance.AchievementRewardFlag[_AchievementData.Id];
        }
        if (PlayerInfomation.Instance.AchievementProgress != null && PlayerInfomation.Instance.AchievementProgress.ContainsKey(_AchievementData.CriteriaEntry))
        {
            Completed = PlayerInfomation.Instance.AchievementProgress[_AchievementData.CriteriaEntry].counter;

        }

        //判断是否已经领取
        if (flag)
        {
            // Claimed rows hide the reward and grey the name; the button's enabled state is left
            // as it was.
            NGUITools.SetActive(m_Complete, true);
            NGUITools.SetActive(m_Reward, false);
            m_AchievementName.color = Color.grey;
        }
        else
        {
            NGUITools.SetActive(m_Complete, false);
            NGUITools.SetActive(m_Reward, true);
            // The button is enabled only once progress reaches the goal.
            if (Completed >= Goal)
            {
                m_GetGift.isEnabled = true;
            }
            else
            {
                m_GetGift.isEnabled = false;
            }
        }


        float leftprogress = (float)Completed / Goal;

        // Progress is capped at the goal: Completed 7 with Goal 5 shows "5/5" and a full slider,
        // while 2 of 5 shows "2/5" and a slider value of 0.4.
        m_AchievementStateLabel.text = string.Format("{0}/{1}", Completed >= Goal ? Goal : Completed, Goal);
        m_AchievementStateSlider.sliderValue = Completed >= Goal ? 1 : leftprogress;
    }

    void CreateSingleItem(int iID, int iNum)
    {
        m_PrefabItem.Set(iID, iNum);
    }

    IEnumerator CreateReward(int ID, int Num)
    {
        yield return null;
        CreateSingleItem(ID, Num);
    }


    public AchievementData GetAchievementData()
    {
        return m_AchievementData;
    }

    void GetGiftDelegate(GameObject tObj)
    {
        //领取成就
        if (PlayerInfomation.Instance.AchievementRewardFlag.ContainsKey(m_AchievementData.Id))
        {
            // The request goes out only when the id already has an entry in AchievementRewardFlag;
            // the wait dialog is shown before sending.
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetCompleteAchievement(m_AchievementData.Id));
        }
    }
}
