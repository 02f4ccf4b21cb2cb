/*
 * Renders one claimable gift row (a daily mission, a level-up reward or an achievement) and sends
 * the matching claim request. Set stores the ID and type, then fills the title, description and
 * reward icons from PlayerInfomation and DataManager. The icons are created one frame later in a
 * coroutine, after which the grid is repositioned. The button routes by m_Type to one of three
 * requests, each showing the wait panel first. IsThis lets callers find the row for a given ID and
 * type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
public class GiftCompleteItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_GiftTitle;

    [SerializeField]
    private NGUILabel m_ItemDes;

    [SerializeField]
    private NGUIGrid m_Grid;

    [SerializeField]
    private BagShowItem m_PrefabItem;

    [SerializeField]
    private XUIButton m_GetRewardBtn;

    private int m_GiftID;

    /// <summary>
    /// Every method branches on this value. A type other than the three handled leaves the title,
    /// description and rewards unset, and the button then sends nothing.
    /// </summary>
    private Gift_Type m_Type;

    private static Facebook.FacebookDelegate gk = null;

    void Start()
    {
        m_GetRewardBtn.AddClickDelegate(SendMessageGetReward);
    }

    public void Set(int iID, Gift_Type tType)
    {
        m_Type = tType;
        m_GiftID = iID;
        // Set must run before the button is used, because the claim request reads m_GiftID and
        // m_Type.
        InitInfo();
    }


    private void InitInfo()
    {
        InitTitle();
        InitDes();
        InitReward();
    }

    private void InitTitle()
    {
        if (m_Type == Gift_Type.GIFT_Mission)
        {
            m_GiftTitle.text = StringLoc.Loc("UI_Mission");
        }
        else if (m_Type == Gift_Type.GIFT_LevelUp)
        {
            m_GiftTitle.text = StringLoc.Loc("UI_LevelUp");
        }
        else if (m_Type == Gift_Type.GIFT_Achievement)
        {
            m_GiftTitle.text = StringLoc.Loc("UI_Achievement");
        }
    }

    private void InitDes()
    {
        if (m_Type == Gift_Type.GIFT_Mission)
        {
            SDailyMissionTrackInfo tSDailyMissionTrackInfo = PlayerInfomation.Instance.DailyMissionInfo[m_GiftID];
            m_ItemDes.text = PlayerInfoDataTool.GetMissionName(tSDailyMissionTrackInfo);
        }
        else if (m_Type == Gift_Type.GIFT_LevelUp)
        {
            LevelupRewardData tLevelupRewardData = DataManager.Instance.LevelupRewardData[m_GiftID];
            m_ItemDes.text = string.Format(StringLoc.Loc("tLv"), tLevelupRewardData.Level.ToString());
        }
        else if (m_Type == Gift_Type.GIFT_Achievement)
        {
            AchievementData tAchievement = DataManager.Instance.AchivementData[m_GiftID];

            m_ItemDes.text = tAchievement.Description;
        }
    }

    private void InitReward()
    {
        StartCoroutine(CreateReward());
    }

    private IEnumerator CreateReward()
    {
        // The icons are added on the frame after Set, so the grid is empty for one frame.
        yield return null;

        if (m_Type == Gift_Type.GIFT_Mission)
        {
            SDailyMissionTrackInfo tSDailyMissionTrackInfo = PlayerInfomation.Instance.DailyMissionInfo[m_GiftID];

            int tCount = 0;
            // Each fixed reward is added only when its amount is non-zero, using the fixed item ID
            // passed to CreateSingleItem.
            if (tSDailyMissionTrackInfo.gold != 0)
            {
                tCount = tCount + 1;
                CreateSingleItem(100000, tSDailyMissionTrackInfo.gold);
            }
            if (tSDailyMissionTrackInfo.coin != 0)
            {
                tCount = tCount + 1;
                CreateSingleItem(99999, tSDailyMissionTrackInfo.coin);
            }
            if (tSDailyMissionTrackInfo.exp != 0)
            {
                tCount = tCount + 1;
                CreateSingleItem(100008, tSDailyMissionTrackInfo.exp);
            }
            if (tSDailyMissionTrackInfo.hope != 0)
            {
                tCount = tCount + 1;
                CreateSingleItem(100007, tSDailyMissionTrackInfo.hope);
            }

            // Mission 5024 adds sweep tickets, with the amount taken from the VIP table for the
            // player's current VIP level.
            if(tSDailyMissionTrackInfo.missionId == 5024)
            {
                tCount = tCount + 1;
                int tNum = DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].SweepingTicket;
				CreateSingleItem(GameEnum.SweepTicketID, tNum);
            }
            foreach (KeyValuePair<int, int> data in tSDailyMissionTrackInfo.itemMap)
            {
                // Items from itemMap are added only while fewer than four icons exist, counting
                // the fixed rewards above. With gold, exp and three items, the row shows gold, exp
                // and the first two items. A zero item ID still uses up a slot here, although
                // CreateSingleItem draws nothing for it.
                if (tCount >= 4)
                {
                }
                else
                {
                    tCount = tCount + 1;
                    int tID = data.Key;
                    int tNum = data.Value;
                    CreateSingleItem(tID, tNum);
                }
            }
        }
        else if (m_Type == Gift_Type.GIFT_LevelUp)
        {
            SLevelupReward tSLevelupReward = PlayerInfomation.Instance.LevelupReward[m_GiftID];

            int tCount = 0;
            foreach (KeyValuePair<int, int> data in tSLevelupReward.itemMap)
            {
                if (tCount >= 4)
                {
                }
                else
                {
                    int tID = data.Key;
                    // In the level-up branch, zero IDs are skipped before counting, so up to four
                    // non-zero items are shown.
                    if (tID != 0)
                    {
                        tCount = tCount + 1;
                        int tNum = data.Value;
                        CreateSingleItem(tID, tNum);
                    }
                }
            }
        }
        else if (m_Type == Gift_Type.GIFT_Achievement)
        {
            bool tSLevelupReward = PlayerInfomation.Instance.AchievementRewardFlag[m_GiftID];

            AchievementData tAchievementData = DataManager.Instance.AchivementData[m_GiftID];
            // An achievement shows a single reward, whose ID and amount come from the achievement
            // table.
            CreateSingleItem(tAchievementData.RewardID, tAchievementData.RewardNum);
        }
        m_Grid.Reposition();
    }

    private void CreateSingleItem(int iID, int iNum)
    {
        // ID 0 creates no icon.
        if (iID != 0)
        {
            GameObject pItem = NGUITools.AddChild(m_Grid.gameObject, m_PrefabItem.gameObject);
            pItem.GetComponent<BagShowItem>().Set(iID, iNum);

            // Each icon gets a trigger BoxCollider of 256 x 256 centered at z -2, plus an
            // ItemTipsBtn component.
            pItem.AddComponent<BoxCollider>().isTrigger = true;
            pItem.GetComponent<BoxCollider>().size = new Vector3(256, 256, 1);
            pItem.GetComponent<BoxCollider>().center = new Vector3(0, 0, -2);
            pItem.AddComponent<ItemTipsBtn>();
        }
    }

    private void SendMessageGetReward(GameObject gObj)
    {
        if (m_Type == Gift_Type.GIFT_Mission)
        {
            SendMessageMission();
        }
        else if (m_Type == Gift_Type.GIFT_LevelUp)
        {
            SendMessageLevelup();
        }
        else if (m_Type == Gift_Type.GIFT_Achievement)
        {
            SendMessageAchievemtn();
        }
    }

    private void SendMessageLevelup()
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetLevelupReward(m_GiftID));
    }

    private void SendMessageMission()
    {
        // If the mission ID is missing, nothing is sent and no wait panel is shown.
        if (PlayerInfomation.Instance.DailyMissionInfo.ContainsKey(m_GiftID))
        {
            SDailyMissionTrackInfo tSDailyMissionTrackInfo = PlayerInfomation.Instance.DailyMissionInfo[m_GiftID];
            // Missions of the MissionTrackType_sendHope100 track type are committed right away
            // only while FB.IsLoggedIn is true. Otherwise a confirm popup leads to GotoFB, and
            // nothing is committed at this point.
            if (GameEnum.MissionTrackType_sendHope100==tSDailyMissionTrackInfo.trackType)
            {
                if (FB.IsLoggedIn)
                {
                    CommitMissReq();
                }
                else
                {
                    PanelManagerCtrl.ShowConfirm(StringLoc.Loc("tGoToFBBangding"), GotoFB);
                }

            }
            else
            {
                CommitMissReq();
            }
            
        }
        
    }

    private void CommitMissReq()
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CommitMissionReq(m_GiftID));
    }
    void GotoFB(PopupEndResult result)
    {
        if (result == PopupEndResult.OK)
        {
            // The login call runs only when the popup result is OK and FB.IsInitialized is true.
            // When the callback result has a non-null Error, ChargeManager.Instance.InitPost is
            // called; in every other case nothing follows here.
            if (FB.IsInitialized)
            {

                FB.Login("email,publish_actions", delegate(FBResult res)
                {
                    if (res.Error != null)
                    {
                        ChargeManager.Instance.InitPost();
                    }
                });
            }
            else
            {
            }
        }
        else
        { 
        }
    }
    private void SendMessageAchievemtn()
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetCompleteAchievement(m_GiftID));
    }

    /// <summary>
    /// Both the ID and the type must match, so rows with the same ID but different gift types are
    /// told apart.
    /// </summary>
    public bool IsThis(int iID, Gift_Type tType)
    {
        if (iID == m_GiftID && m_Type == tType)
        {
            return true;
        }
        return false;
    }
}
