/*
 * Drives a column of up to three shortcut buttons: claimable gifts, evolvable cards and equipment,
 * and one-click equipping. Many MenuObject events, with different signatures, all lead to the same
 * recount through the UpdateState overloads. Each recount reads PlayerInfomation, shows or hides
 * each button, writes its count label, and then repositions the grid. The count fields are rebuilt
 * as side effects of the finder methods before their labels are written. Clicks only open dialogs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetAllRewardItem : MonoBehaviour
{
    [SerializeField]
    private NGUIGrid m_Grid;

    [SerializeField]
    private XUIButton m_CompleteBtn;

    [SerializeField]
    private XUIButton m_EvolveBtn;  //卡牌进化

    [SerializeField]
    private XUIButton m_CardEquiptmentBtn;  //一键装备

    [SerializeField]
    private NGUILabel m_Giftlabel;   //gift

    [SerializeField]
    private NGUILabel m_CardEquipmentLabel;

    [SerializeField]
    private NGUILabel m_EvolveLabel;


    /// <summary>
    /// GiftNum is reset by FindComplete and then increased by all three gift finders, so it holds
    /// the total of missions, level-up rewards and achievements. EvoloveNum is reset by FindEvolve
    /// and counts cards plus equipment pieces.
    /// </summary>
    private int GiftNum = 0;
    private int EvoloveNum = 0;

    /// <summary>
    /// Holds the evolvable deck-1 cards and is cleared and refilled on each FindEvolve call.
    /// </summary>
    private List<CardInfo> m_List = new List<CardInfo>();

    // Use this for initialization
    void Start()
    {
        MenuObject.Instance.onGetLevelupReward += UpdateState;
        MenuObject.Instance.onCommitMission += UpdateState;

        MenuObject.Instance.onCompleteAchievement += onCompleteAchievement;

        MenuObject.Instance.onCardEvolveOK += UpdateState;

        MenuObject.Instance.onEvolveEquipResult += UpdateState;
        MenuObject.Instance.onBagUpdate += UpdateState;

        MenuObject.Instance.onPutOnEquipmentResult += UpdateState;

        Init();
    }


    void OnDestroy()
    {
        MenuObject.Instance.onGetLevelupReward -= UpdateState;
        MenuObject.Instance.onCommitMission -= UpdateState;


        MenuObject.Instance.onCompleteAchievement -= onCompleteAchievement;

        MenuObject.Instance.onCardEvolveOK -= UpdateState;
        MenuObject.Instance.onEvolveEquipResult -= UpdateState;
        MenuObject.Instance.onBagUpdate -= UpdateState;

        MenuObject.Instance.onPutOnEquipmentResult -= UpdateState;


    }


    private void Init()
    {
        m_CompleteBtn.AddClickDelegate(CompleteDelegate);
        m_EvolveBtn.AddClickDelegate(EvolveDelegate);
        m_CardEquiptmentBtn.AddClickDelegate(CardEquiptmenDelegate);

        // Passes 24 * 60 * 60 = 86400 seconds to StartVfxDestroy for both buttons' effects.
        m_CompleteBtn.GetComponent<PlayVfxItem>().StartVfxDestroy(24 * 60 * 60);
        m_EvolveBtn.GetComponent<PlayVfxItem>().StartVfxDestroy(24 * 60 * 60);
        // Runs the first full recount; the int argument is ignored.
        UpdateState(0);
    }
    /// <summary>
    /// Handles events that carry one int, which is ignored. Reposition must come last, because it
    /// reads which buttons the three finders have just shown or hidden.
    /// </summary>
    private void UpdateState(int iU)
    {
        FindComplete();
        On_CardEvolveOK();
        FindCardEquipment();
        Reposition();
    }

    /// <summary>
    /// Adapter for the put-on-equipment result signature; the bag, slot and equipment slot values
    /// are not used.
    /// </summary>
    private void UpdateState(byte srcbagID, uint srcslot, int equipslot)
    {
        UpdateState(0);
    }

    private void UpdateState()
    {
        FindComplete();
        On_CardEvolveOK();
        FindCardEquipment();
        Reposition();
    }


    private void On_CardEvolveOK()
    {
        NGUITools.SetActive(m_EvolveBtn.gameObject, FindEvolve());
        m_EvolveLabel.text = EvoloveNum.ToString();
    }

    #region 按键事件
    private void CompleteDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowDialog("PveGift_Dlg");
    }


    private void EvolveDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowDialog("SelectBagEvolve_Dlg");
    }

    private void CardEquiptmenDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowDialog("PveAutoEquipment_Dlg");
    }

    #endregion

    #region 找是否有已经完成的任务

    private void FindComplete()
    {
        GiftNum = 0;
        bool b1 = FindCompleteMission();
        bool b2 = FindCompleteLevelUp();
        bool b3 = FindCompleteachievement();
        m_Giftlabel.text = GiftNum.ToString();

        // The three finders are stored in locals before the OR. This way every finder runs and
        // adds to GiftNum; writing the calls inline with || would skip counting the later
        // categories once one returned true.
        NGUITools.SetActive(m_CompleteBtn.gameObject, b1 || b2 || b3);
    }

    private bool FindCompleteMission()
    {
        bool b = false;
        // Missions are only counted once the player level reaches OPEN_Mission_LEVEL, and only
        // entries with state 4 count.
        if (PlayerInfomation.Instance.Level >= GameEnum.OPEN_Mission_LEVEL)
        {
            foreach (KeyValuePair<int, SDailyMissionTrackInfo> kv in PlayerInfomation.Instance.DailyMissionInfo)
            {
                int iMissionID = kv.Key;
                SDailyMissionTrackInfo tSDailyMissionTrackInfo = kv.Value;
                if (tSDailyMissionTrackInfo.state == 4)
                {
                    GiftNum++;
                    b = true;
                }
            }
        }
        return b;
    }
    private bool FindCompleteLevelUp()
    {
        bool b = false;
        foreach (KeyValuePair<int, SLevelupReward> kv in PlayerInfomation.Instance.LevelupReward)
        {
            int iLevel = kv.Key;
            SLevelupReward tSLevelupReward = kv.Value;
            // A level-up reward counts when its flag equals 1.
            if (tSLevelupReward.LevelupRewardInfo.flag == 1)
            {
                b = true;
                GiftNum++;
            }
        }
        return b;
    }

    private bool FindCompleteachievement()
    {
        bool b = false;
        foreach (KeyValuePair<int, bool> kv in PlayerInfomation.Instance.AchievementRewardFlag)
        {
            int iAID = kv.Key;
            bool b2 = kv.Value;
            // An achievement counts when its AchievementRewardFlag value is false.
            if (!b2)
            {
                b = true;
                GiftNum++;
            }
        }
        return b;
    }

    private bool FindEvolve()
    {
        EvoloveNum = 0;
        m_List.Clear();
        //玩家did列表
        foreach (KeyValuePair<int, CardInfo> kv in PlayerInfomation.Instance.CardData)
        {
            CardInfo tCardInfo = kv.Value;
            // A card is only checked for evolution when DeckTeamIndex for deck 1 does not return
            // -1.
            if (PlayerInfoDataTool.DeckTeamIndex(tCardInfo, 1) != -1)
            {
                if (PlayerInfoDataTool.CardCanEvolve(tCardInfo.ID))
                {
                    m_List.Add(tCardInfo);
                    EvoloveNum++;
                }
            }
        }
        DeckInfo tDeckInfo = PlayerInfomation.Instance.DeckData[1];
        for (int i = 0; i < tDeckInfo.CardSlot.Count; i++)
        {
            if (tDeckInfo.CardSlot.ContainsKey(i))
            {
                CardInfo iInfo = tDeckInfo.CardSlot[i];   //一个slot 是否有可以进化的装备
                foreach (KeyValuePair<int, EquipmentInfo> kv in iInfo.Equipments)
                {
                    EquipmentInfo tEquipmentInfo = kv.Value;
                    // Each evolvable equipment piece on a deck-1 card adds one. One evolvable card
                    // plus two evolvable pieces gives a label of 3.
                    if (tEquipmentInfo.CanEvolve)
                    {
                        EvoloveNum++;
                    }
                }
            }
        }
        if (EvoloveNum > 0)
        {
            return true;
        }
        return false;
    }

    private void Reposition()
    {
        // Counts the visible buttons, from 0 to 3.
        int iCount = (m_CompleteBtn.active ? 1 : 0) + (m_EvolveBtn.active ? 1 : 0) + (m_CardEquiptmentBtn.active ? 1 : 0);

        m_Grid.Reposition();
        // With all three buttons visible, y is -280, and each hidden button lowers the grid by one
        // cellHeight. With cellHeight 100 and two visible buttons, y is -280 + (2 - 3) * 100 =
        // -380; x stays 578.
        m_Grid.transform.localPosition = new Vector3(578, -280 + (iCount - 3) * m_Grid.cellHeight, 0);
    }
    #endregion

    /// <summary>
    /// Both achievement and reward IDs are passed on only as the ignored int of UpdateState.
    /// </summary>
    private void onCompleteAchievement(int iAchievementID, int RewardID)
    {
        UpdateState(iAchievementID);
    }

    /// <summary>
    /// 查找可以显示的装备数目
    /// </summary>
    private void FindCardEquipment()
    {
        //每种位置类型的最大值和对应装备
        Dictionary<int, List<CardInfo>> dic = new Dictionary<int, List<CardInfo>>();
        DeckInfo tDeckInfo = PlayerInfomation.Instance.DeckData[1];
        // Only card slots 0 to 3 of deck 1 are checked, each against the same five equipment slot
        // types.
        for (int i = 0; i < 4; i++)
        {
            if (tDeckInfo.CardSlot.ContainsKey(i))
            {
                CardInfo iInfo = tDeckInfo.CardSlot[i];
                byte[] array = new byte[] { (byte)EEquipmentSlot.EET_Helmet, (byte)EEquipmentSlot.EET_Boot, (byte)EEquipmentSlot.EET_Weapon, (byte)EEquipmentSlot.EET_Armor, (byte)EEquipmentSlot.EET_Ring };
                for (int j = 0; j < array.Length; j++)
                {
                    // FindMaxPowerEquipment fills the shared dic, and the number of keys in dic
                    // after all calls is the count shown on the equip button.
                    PlayerInfoDataTool.FindMaxPowerEquipment(array[j], iInfo, dic);
                }
            }

        }
        m_CardEquipmentLabel.text = dic.Count.ToString();
        NGUITools.SetActive(m_CardEquiptmentBtn.gameObject, dic.Count == 0 ? false : true);
    }
}
