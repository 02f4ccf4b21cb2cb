/*
 * Shows one daily-mission row and handles its buttons. Set looks up the mission's config and then
 * runs Init, which builds the reward icons one frame later in a coroutine and sets the name,
 * progress label, button state and hope-time labels. The held SDailyMissionTrackInfo drives every
 * method. For the MONTHCARD_HOPE type, Count and append are compared with the current hour and
 * serve as a start and end hour. Update refreshes a countdown each frame for that type. Clicks
 * route the player to another panel (Go) or send a commit request (Receive). TestPosition lets a
 * caller hide the reward effect when the row is outside a vertical range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 日常任务子项
/// </summary>
public class MissionItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_MissionName;

    [SerializeField]
    private XUIButton m_Go;

    [SerializeField]
    private XUIButton m_Receive;

    [SerializeField]
    private NGUISprite m_HaveReceive;

    [SerializeField]
	private NGUILabel m_notTime;
    
    [SerializeField]
    private NGUILabel m_ProgressLab;

    [SerializeField]
    private NGUIGrid m_Grid;

    /// <summary>
    /// Fixed slots by index: 0 coin, 1 gold, 2 exp, 3 hope. CreateReward writes these indices
    /// directly, so the list needs at least four entries.
    /// </summary>
    [SerializeField]
    private List<BagItem> m_bagItem = new List<BagItem>();

    /// <summary>
    /// Count labels by index: 0–3 match m_bagItem, 4 the sweep-ticket count and 5 the itemMap
    /// entry, so at least six entries are required.
    /// </summary>
    [SerializeField]
    private List<NGUILabel> m_bagItemNum = new List<NGUILabel>();//物品数量

    [SerializeField]
    private BagShowItem m_BagShowItem;

    [SerializeField]
    private NGUILabel m_StartTime;

    [SerializeField]
    private NGUITexture m_SweepTicket;//扫荡卷

    [SerializeField]
    private GameObject m_SweepObj;

	[SerializeField]
	private NGUILabel m_Time;

    [SerializeField]
    private GameObject m_VfxObj;

    private SDailyMissionTrackInfo m_SDailyMissionTrackInfo;

    private DayMissionData m_DayMissionData;

    /// <summary>
    /// Running count of reward icons shown. CreateReward resets it and uses it to stop adding
    /// itemMap entries once four icons exist.
    /// </summary>
    private int tCount = 0;

    /// <summary>
    /// Set by UpdateState: true only in the COMPLETE state. TestPosition does nothing while it is
    /// false.
    /// </summary>
    private bool m_IsReward;
    void Start()
    {
        m_Go.AddClickDelegate(GoDelegate);
        m_Receive.AddClickDelegate(ReceiveDelegate);
    }

    /// <summary>
    /// Only MONTHCARD_HOPE rows tick. Hours come from TotalHours cast to int and passed as a
    /// string, so {0:00} does not pad them and they can exceed 24. For example, 5 h 3 min 9 s shows
    /// as "5:03:09".
    /// </summary>
    void Update()
    {
        if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_MONTHCARD_HOPE)
        {
            var now = SyncTime.GetSystemTime();
            if (m_SDailyMissionTrackInfo.state == (int)EMissionState.COMMITED)
            {
                TimeSpan tTime = SyncTime.GetHopeNextLeftTime(m_SDailyMissionTrackInfo.Count);
                m_StartTime.text = string.Format("{0:00}:{1:00}:{2:00}", ((int)tTime.TotalHours).ToString(), tTime.Minutes, tTime.Seconds);
            }
            else
            {
                // Example with Count=12 and append=14. At 13:xx the time inside the window is
                // counted toward hour 14. At 10:xx it is counted toward hour 12. At 15:xx it uses
                // GetHopeNextLeftTime(12).
                if (now.Hour >= m_SDailyMissionTrackInfo.Count && now.Hour < m_SDailyMissionTrackInfo.append)
                {
                    TimeSpan tTime = SyncTime.GetNowDayLeftTime(m_SDailyMissionTrackInfo.append);
                    m_StartTime.text = string.Format("{0:00}:{1:00}:{2:00}", ((int)tTime.TotalHours).ToString(), tTime.Minutes, tTime.Seconds);
                }
                else if (now.Hour < m_SDailyMissionTrackInfo.Count)
                {
                    TimeSpan tTime = SyncTime.GetNowDayLeftTime(m_SDailyMissionTrackInfo.Count);
                    m_StartTime.text = string.Format("{0:00}:{1:00}:{2:00}", ((int)tTime.TotalHours).ToString(), tTime.Minutes, tTime.Seconds);
                }
                else if (now.Hour >= m_SDailyMissionTrackInfo.append)
                {
                    TimeSpan tTime = SyncTime.GetHopeNextLeftTime(m_SDailyMissionTrackInfo.Count);
                    m_StartTime.text = string.Format("{0:00}:{1:00}:{2:00}", ((int)tTime.TotalHours).ToString(), tTime.Minutes, tTime.Seconds);
                }
            }
        }
    }

    /// <summary>
    /// Entry point from the owner. If the mission id has no DayMissionData, only an error is
    /// logged, and Init does not run, so the row keeps its previous display.
    /// </summary>
    public void Set(SDailyMissionTrackInfo info)
    {
        m_SDailyMissionTrackInfo = info;
        if (DataManager.Instance.DayMissionData.ContainsKey(m_SDailyMissionTrackInfo.missionId))
        {
            m_DayMissionData = DataManager.Instance.DayMissionData[m_SDailyMissionTrackInfo.missionId];
            Init();
        }
        else
        {
            Debug.LogError("missionId is not exist");
        }
    }

    public SDailyMissionTrackInfo GetSDailyMissionTrackInfo()
    {
        return m_SDailyMissionTrackInfo;
    }

    /// <summary>
    /// The order matters at the end: UpdateState runs after UpdateStateNum, so the COMMITED branch
    /// can hide the progress label that UpdateStateNum may have just set.
    /// </summary>
    void Init()
    {
        InitReward();
        SetMissionName();
        UpdateStateNum();
        UpdateState();
        INitTime();
    }

    /// <summary>
    /// For hope rows, the name is moved to a fixed local position and the time label shows the
    /// start and end hours. Other rows hide both time labels.
    /// </summary>
    private void INitTime()
    {
        if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_MONTHCARD_HOPE)
        {
            m_MissionName.transform.localPosition = new Vector3(-145, 120, -2);
            m_Time.text = string.Format(StringLoc.Loc("tMissionHopeTime"), m_SDailyMissionTrackInfo.Count, m_SDailyMissionTrackInfo.append);
        }
        else
        {
            NGUITools.SetActive(m_Time.gameObject, false);
            NGUITools.SetActive(m_StartTime.gameObject, false);
        }
    }

    private void InitReward()
    {
        StartCoroutine(CreateReward());
    }

    /// <summary>
    /// Waits one frame before building. It hides every slot and then re-enables only non-zero
    /// rewards, so reused rows never keep stale icons.
    /// </summary>
    private IEnumerator CreateReward()
    {
        yield return null;

        tCount = 0;

        NGUITools.SetActive(m_BagShowItem.gameObject, false);
        NGUITools.SetActive(m_SweepObj, false);

        for (int i = 0; i < m_bagItem.Count; i++)
        {
            NGUITools.SetActive(m_bagItem[i].gameObject, false);
        }

        if (m_SDailyMissionTrackInfo.coin != 0)
        {
            tCount++;
            NGUITools.SetActive(m_bagItem[0].gameObject, true);
            m_bagItem[0].Set(99999, m_SDailyMissionTrackInfo.coin);
            m_bagItemNum[0].text = string.Format("{0}", m_SDailyMissionTrackInfo.coin);
        }

        if (m_SDailyMissionTrackInfo.gold != 0)
        {
            tCount++;
            NGUITools.SetActive(m_bagItem[1].gameObject, true);
            m_bagItem[1].Set(100000, m_SDailyMissionTrackInfo.gold);
            m_bagItemNum[1].text = string.Format("{0}", m_SDailyMissionTrackInfo.gold);
        }

        if (m_SDailyMissionTrackInfo.exp != 0)
        {
            tCount++;
            NGUITools.SetActive(m_bagItem[2].gameObject, true);
            m_bagItem[2].Set(100008, m_SDailyMissionTrackInfo.exp);
            m_bagItemNum[2].text = string.Format("{0}", m_SDailyMissionTrackInfo.exp);
        }

        if (m_SDailyMissionTrackInfo.hope != 0)
        {
            tCount++;
            NGUITools.SetActive(m_bagItem[3].gameObject, true);
            m_bagItem[3].Set(100007, m_SDailyMissionTrackInfo.hope);
            m_bagItemNum[3].text = string.Format("{0}", m_SDailyMissionTrackInfo.hope);
        }

        // This mission id adds a sweep-ticket icon. Its count comes from the VIP table at the
        // player's current VIP level.
        if (m_SDailyMissionTrackInfo.missionId == 5024)
        {
            tCount++;
            NGUITools.SetActive(m_SweepObj, true);
            ResourceManager.LoadTexture(m_SweepTicket, "Icon_PurgeTicket");
            int tNum = DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].SweepingTicket;
            m_bagItemNum[4].text = string.Format("{0}", tNum);
        }

        // Every qualifying entry writes to the same m_BagShowItem and count label 5, so the last
        // one processed before tCount reaches 4 stays displayed. Entries with key 0 are skipped.
        foreach (KeyValuePair<int, int> data in m_SDailyMissionTrackInfo.itemMap)
        {
            if (tCount >= 4)
            {
                continue;
            }
            int tID = data.Key;
            int tNum = data.Value;
            if (tID != 0)
            {
                NGUITools.SetActive(m_BagShowItem.gameObject, true);
                m_BagShowItem.Set(tID, tNum);
                m_bagItemNum[5].text = string.Format("{0}", tNum);
                tCount++;
            }
        }

        // Re-lays out the grid after the active children change, so hidden slots leave no gaps.
        m_Grid.Reposition();
    }

    private void SetMissionName()
    {
        string tMissionName = PlayerInfoDataTool.GetMissionName(m_SDailyMissionTrackInfo);

        m_MissionName.text = string.Format("{0}", tMissionName);
    }

    /// <summary>
    /// Progress is shown as colored NGUI markup, for example 3/5 with the current count in yellow.
    /// It is hidden for types whose Count is not a target.
    /// </summary>
    private void UpdateStateNum()
    {
        if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_MONTHCARD_REWARD || m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_MONTHCARD_HOPE
            || m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_vip || m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_sendHope100)
        {
            NGUITools.SetActive(m_ProgressLab.gameObject, false);
        }
        else
        {
            m_ProgressLab.text = string.Format("[ffde00]{0}[-]/[c19044]{1}[-]", m_SDailyMissionTrackInfo.nowCount, m_SDailyMissionTrackInfo.Count);
        }
        // Single-step missions that are done (1/1) hide the label, whatever their type.
        if (m_SDailyMissionTrackInfo.Count == 1 && m_SDailyMissionTrackInfo.nowCount == m_SDailyMissionTrackInfo.Count)
        {
            NGUITools.SetActive(m_ProgressLab.gameObject, false);
        }
    }

    /// <summary>
    /// state判断
    /// </summary>
    private void UpdateState()
    {
        // States other than the three handled here change nothing, and m_IsReward keeps its old
        // value.
        if (m_SDailyMissionTrackInfo.state == (int)EMissionState.COMPLETE)
        {
            m_IsReward = true;
            // These types always show the Receive button and toggle its enabled flag and the
            // effect. The other COMPLETE types only switch visibility.
            if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_Special
                || m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_vip
                || m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_completeNMission)
            {
                NGUITools.SetActive(m_Go.gameObject, false);
                NGUITools.SetActive(m_Receive.gameObject, true);
                NGUITools.SetActive(m_notTime.gameObject, false);
                NGUITools.SetActive(m_HaveReceive.gameObject, false);
                m_Receive.isEnabled = true;
                NGUITools.SetActive(m_VfxObj, true);
            }
            else
            {
                NGUITools.SetActive(m_Go.gameObject, false);
                NGUITools.SetActive(m_Receive.gameObject, true);
                NGUITools.SetActive(m_notTime.gameObject, false);
                NGUITools.SetActive(m_HaveReceive.gameObject, false);
            }
        }
        else if (m_SDailyMissionTrackInfo.state == (int)EMissionState.COMMITED)
        {
            m_IsReward = false;
            NGUITools.SetActive(m_Go.gameObject, false);
			NGUITools.SetActive(m_notTime.gameObject, false);
			NGUITools.SetActive(m_Receive.gameObject, false);
			NGUITools.SetActive(m_HaveReceive.gameObject, true);
            NGUITools.SetActive(m_ProgressLab.gameObject,false);
            // A committed row is greyed and shows the received sprite in place of any button.
            m_MissionName.color = Color.grey;
        }
        else if (m_SDailyMissionTrackInfo.state == (int)EMissionState.UN_COMPLETE)
        {
            m_IsReward = false;
            if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_Special
                || m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_vip
                || m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_completeNMission)
            {
                NGUITools.SetActive(m_Go.gameObject, false);
                NGUITools.SetActive(m_Receive.gameObject, true);
                NGUITools.SetActive(m_notTime.gameObject, false);
                NGUITools.SetActive(m_HaveReceive.gameObject, false);
                m_Receive.isEnabled = false;
                NGUITools.SetActive(m_VfxObj, false);
            }
            else if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_MONTHCARD_HOPE)
            {
                NGUITools.SetActive(m_Go.gameObject, false);
                NGUITools.SetActive(m_Receive.gameObject, false);
                NGUITools.SetActive(m_notTime.gameObject, true);
                NGUITools.SetActive(m_HaveReceive.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(m_Go.gameObject, true);
                NGUITools.SetActive(m_Receive.gameObject, false);
                NGUITools.SetActive(m_notTime.gameObject, false);
                NGUITools.SetActive(m_HaveReceive.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Maps the track type to a destination. The PVE types also set Panel_HomePve.DefaultMapType to
    /// choose the tab. In most branches the mission dialog is then destroyed. Types with no branch
    /// get a "not open" popup.
    /// </summary>
    void GoDelegate(GameObject tObj)
    {
        if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_PVE_Normal)
        {
            PanelManagerCtrl.BringIn("PVEHome_Panel", SwitchType.None);
            Panel_HomePve.DefaultMapType = 0;
            PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
        }
        else if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_PVE_Hard)
        {
            PanelManagerCtrl.BringIn("PVEHome_Panel", SwitchType.None);
            Panel_HomePve.DefaultMapType = 1;
            PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
        }
        else if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_PVE_EXP)
        {
            PanelManagerCtrl.BringIn("PVEHome_Panel", SwitchType.None);
            Panel_HomePve.DefaultMapType = 2;
            PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
        }
        else if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_PVE_Single)
        {
            PanelManagerCtrl.BringIn("PVEHome_Panel", SwitchType.None);
            Panel_HomePve.DefaultMapType = 2;
            PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
        }
        else if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_PVE_Money)
        {
            PanelManagerCtrl.BringIn("PVEHome_Panel", SwitchType.None);
            Panel_HomePve.DefaultMapType = 2;
            PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
        }
        else if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_RaidBoss)
        {
            // Boss, event and PVP routes move only if the matching PlayerInfoDataTool check
            // returns true. Otherwise the click has no effect here.
            if (PlayerInfoDataTool.OpenBoss())
            {
                PanelManagerCtrl.BringIn("PVEHome_Panel", SwitchType.None);
                Panel_HomePve.DefaultMapType = 3;
                PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
            }
        }
        else if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_Random_Activity)
        {
            if (PlayerInfoDataTool.OpenEvent())
            {
                PanelManagerCtrl.BringIn("PVEHome_Panel", SwitchType.None);
                Panel_HomePve.DefaultMapType = 2;
                PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
            }
        }
        else if(m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_SkillLevelUP
            || m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_Random_CardLevelup)
        {
            PanelManagerCtrl.BringIn("CardAllTeam_Panel",SwitchType.None);
            PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
        }
        else if(m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_lottery)
        {
            PanelManagerCtrl.BringIn("Shop_Panel",SwitchType.None);
            PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
        }
        else if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_PVP)
        {
            if (PlayerInfoDataTool.OpenPVP())
            {
                PanelManagerCtrl.BringIn("PVPHome_Panel", SwitchType.None);
                PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
            }
        }
        else if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_LOSTILAND_KILL_ENEMY)
        {
            // Below the required level, a popup shows the level. At or above it, the map id is
            // stored in TempData and FastIntoMap is set before the scene loads.
            if (PlayerInfomation.Instance.Level >= GameEnum.OPEN_LostIsland_LEVEL)
            {
                PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
                TempData.GlobalDatas.AddData("PveBigArena", GameEnum.LostIsLandMapID);
                Panel_PveLevel.FastIntoMap = true;
                UIManager.LoadScene("Menu_PveLevel");
            }
            else
            {
                string tStr = string.Format(StringLoc.Loc("tTip_LockLostIslandForLevel"), GameEnum.OPEN_LostIsland_LEVEL);
                PanelManagerCtrl.ShowPopup(tStr);
            }
        }
        else if (m_SDailyMissionTrackInfo.trackType == GameEnum.MissionTrackType_sendFriendHope)
        {
            PanelManagerCtrl.DestroyDialog("DayMission_Dlg");
            PanelManagerCtrl.BringIn("HomeFriend_Panel", SwitchType.None);
        }
        else
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tDontOpen"));
        }
    }

    /// <summary>
    /// The sendHope100 type needs an FB login before committing. Without one, a confirm popup
    /// offers GotoFB. Every other type commits directly.
    /// </summary>
    void ReceiveDelegate(GameObject tObj)
    {
        if (GameEnum.MissionTrackType_sendHope100 == m_SDailyMissionTrackInfo.trackType)
        { //发送体力给好友成就
            if (FB.IsLoggedIn == false)
            {//未绑定FB
                PanelManagerCtrl.ShowConfirm(StringLoc.Loc("tGoToFBBangding"), GotoFB);
            }
            else
            {
                CommitMissReq();
            }
        }
        else
        {
            CommitMissReq();
        }
    }
    static Facebook.FacebookDelegate gm;
    /// <summary>
    /// Acts only when the popup returns OK and FB is initialized. It requests login with the listed
    /// permissions. If the callback reports an error, ChargeManager.InitPost is called.
    /// </summary>
    private void GotoFB(PopupEndResult result)
    {
        if (result == PopupEndResult.OK)
        {
            if (FB.IsInitialized)
            {
                FB.Login("email,publish_actions", new Facebook.FacebookDelegate((FBResult res) =>
                {
                    if (res.Error != null)
                    {
                        ChargeManager.Instance.InitPost();
                    }
                }));
            }
        }
    }

    /// <summary>
    /// Shows the wait indicator and then sends the commit request with this row's mission id. The
    /// reply is handled outside this class.
    /// </summary>
    private void CommitMissReq()
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CommitMissionReq(m_SDailyMissionTrackInfo.missionId));
    }

    /// <summary>
    /// Converts the effect's world position into pTran's local space and shows the effect only when
    /// its y is strictly between pDown and pUp. For example, with pDown=-200 and pUp=200, y=50
    /// shows it and y=250 hides it.
    /// </summary>
    public void TestPosition(Transform pTran, float pUp, float pDown)
    {
        if (m_IsReward == false)
        {
            return;
        }
        var tdown = pTran.InverseTransformPoint(m_VfxObj.transform.position);
        if (tdown.y > pDown && tdown.y < pUp)
        {
            NGUITools.SetActive(m_VfxObj, true);
        }
        else
        {
            NGUITools.SetActive(m_VfxObj, false);
        }
    }
}
