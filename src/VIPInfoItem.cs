/*
 * Shows the perks of one VIP level as a table of localized rows. Set stores the level, writes the
 * header and calls Init, which looks the level up in DataManager.Instance.VIPnewVIPData and passes
 * each value to its own row setter. Every setter writes its text and then lets UpdateTextState
 * show the row only when the value is above zero, and the table is repositioned last. For a level
 * with no data, only the header changes and the rows keep their previous state.
 */
using System;
using LogicModule;

public class VIPInfoItem : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private NGUILabel _VipLevelText;
    [UnityEngine.SerializeField]
    private NGUILabel _ArenaBattle = null;
    [UnityEngine.SerializeField]
    private NGUILabel _HardMode = null;
    [UnityEngine.SerializeField]
    private NGUILabel _LostIsland = null;
    [UnityEngine.SerializeField]
    private NGUILabel _LostIslandMultiply = null;
    [UnityEngine.SerializeField]
    private NGUILabel _FreeSummonTime = null;
    [UnityEngine.SerializeField]
    private NGUILabel _PurgeType = null;
    [UnityEngine.SerializeField]
    private NGUILabel _PurgeTicket = null;
    [UnityEngine.SerializeField]
    private NGUILabel _Hope = null;
    [UnityEngine.SerializeField]
    private NGUILabel _GoldExchange = null;
    [UnityEngine.SerializeField]
    private NGUILabel _VipShop = null;
    [UnityEngine.SerializeField]
    private NGUILabel _RaidBoss = null;
    [UnityEngine.SerializeField]
    private NGUITable m_Table;

    /// <summary>
    /// Set writes this field, and Init reads it as the lookup key, so Set must assign it before
    /// calling Init.
    /// </summary>
    public int _VipLevel = 0;

    // Use this for initialization
    void Start()
    {

    }

    public void Set(int tVipLevel)
    {
        _VipLevel = tVipLevel;

        _VipLevelText.text = String.Format(StringLoc.Loc("tVIPLevel"), _VipLevel);

        Init();
    }

    void Init()
    {
        // Levels missing from the data leave every row as it was and skip the reposition.
        if (DataManager.Instance.VIPnewVIPData.ContainsKey(_VipLevel))
        {
            VIPnewVIPData tData = DataManager.Instance.VIPnewVIPData[_VipLevel];

            SetVIPArenabattle(tData.ArenaAttackNum);
            SetVIPHardMode(tData.HardNum);
            SetVIPLostIslandReset(tData.LsReset);
            SetVIPLostIslandReward(tData.LsReWard);
            SetVIPFreeSummon(tData.GoldShortTime);
            SetVIPPurge(tData.Sweeping);
            SetVipFreePurgeTicket(tData.SweepingTicket);
            SetVipHopePurchase(tData.BuyHopeNum);
            SetVipGoldExchange(tData.TouchStone);
            SetVipShop(tData.VipShop);
            SetVIpRaidBoss(tData.RaidbossNum);

            // Runs after all rows are shown or hidden, so the table lays out only the active rows.
            m_Table.Reposition();
        }
    }

    void SetVIPArenabattle(int ArenaAttackNum)
    {
        _ArenaBattle.text = String.Format(StringLoc.Loc("fRestoreArenaBattles"), ArenaAttackNum);
        UpdateTextState(_ArenaBattle, ArenaAttackNum);
    }

    void SetVIPHardMode(int HardNum)
    {
        _HardMode.text = String.Format(StringLoc.Loc("fReplayHardMode"), HardNum);
        UpdateTextState(_HardMode, HardNum);
    }

    void SetVIPLostIslandReset(int LsReset)
    {
        _LostIsland.text = String.Format(StringLoc.Loc("fReplayLostIsland"), LsReset);
        UpdateTextState(_LostIsland, LsReset);
    }

    void SetVIPLostIslandReward(int LsReWard)
    {
        _LostIslandMultiply.text = String.Format(StringLoc.Loc("fLostIslandmultiplier"), LsReWard); ;
        UpdateTextState(_LostIslandMultiply, LsReWard);
    }

    void SetVIPFreeSummon(int GoldShortTime)
    {
        // Integer division by 60 drops partial hours. GoldShortTime 120 gives 48 − 2 = 46, and 90
        // gives 48 − 1 = 47. At 0 the row is hidden anyway, because visibility uses GoldShortTime
        // rather than tHour.
        int tHour = 48 - (GoldShortTime / 60);
        _FreeSummonTime.text = String.Format(StringLoc.Loc("fFreePremiumSummon"), tHour);
        UpdateTextState(_FreeSummonTime, GoldShortTime);
    }

    void SetVIPPurge(int Sweeping)
    {
        // 1 selects tPurge and 2 selects tSuperPurge. Any other value keeps the label's existing
        // text, and visibility still follows Sweeping being above zero.
        if (Sweeping == 1)
        {
            _PurgeType.text = String.Format(StringLoc.Loc("fPurgeType"), StringLoc.Loc("tPurge"));
        }
        else if (Sweeping == 2)
        {
            _PurgeType.text = String.Format(StringLoc.Loc("fPurgeType"), StringLoc.Loc("tSuperPurge"));
        }

        UpdateTextState(_PurgeType, Sweeping);
    }

    void SetVipFreePurgeTicket(int SweepingTicket)
    {
        _PurgeTicket.text = String.Format(StringLoc.Loc("fFreePurgeTickets"), SweepingTicket);
        UpdateTextState(_PurgeTicket, SweepingTicket);
    }

    void SetVipHopePurchase(int BuyHopeNum)
    {
        _Hope.text = String.Format(StringLoc.Loc("fRestoreHope"), BuyHopeNum);
        UpdateTextState(_Hope, BuyHopeNum);
    }

    void SetVipGoldExchange(int TouchStone)
    {
        _GoldExchange.text = String.Format(StringLoc.Loc("fGoldtoSoulCoinExchange"), TouchStone);
        UpdateTextState(_GoldExchange, TouchStone);
    }

    void SetVipShop(int VipShop)
    {
        // 0 and 1 pick the locked and unlocked text. With 0, UpdateTextState then hides the row
        // after its text is set.
        if (VipShop == 0)
        {
            _VipShop.text = String.Format(StringLoc.Loc("fVIPShop"), StringLoc.Loc("tVIPShopLock"));
        }
        else if (VipShop == 1)
        {
            _VipShop.text = String.Format(StringLoc.Loc("fVIPShop"), StringLoc.Loc("tVIPShopUnlock"));
        }

        UpdateTextState(_VipShop, VipShop);
    }

    void SetVIpRaidBoss(int RaidbossNum)
    {
        _RaidBoss.text = String.Format(StringLoc.Loc("fRestoreRaidBossBattles"), RaidbossNum);
        UpdateTextState(_RaidBoss, RaidbossNum);
    }

    void UpdateTextState(NGUILabel tLabel, int Num)
    {
        // Zero and negative values deactivate the row. Positive values activate it and call
        // FitLabel on the label.
        if (Num > 0)
        {
            NGUITools.SetActive(tLabel.gameObject, true);
            tLabel.FitLabel();
        }
        else
        {
            NGUITools.SetActive(tLabel.gameObject, false);
        }
    }
}
