/*
 * Static helpers that read the shared PlayerInfomation and DataManager singletons to answer
 * game-rule questions for UI code. They report whether cards sit in a deck, whether maps, features
 * or evolutions are open, how much power, money or VIP headroom something has, and how to word
 * mail, mission and countdown text. Many checks are also gates: when they fail they show a
 * localized message through PanelManagerCtrl. SearchMaterial chains those gates with navigation
 * that depends on the current scene. Map unlocking is recursive, because IsUnlockMap dispatches on
 * map kind and the small-map checks call FindMapOpenDemand, which can call IsUnlockMap again for a
 * prerequisite map.
 */
using UnityEngine; 
using System.Collections.Generic;
using System;
public class PlayerInfoDataTool
{

    /// <summary>
    /// Snapshot of a single card's Power, taken by callers before an upgrade. ShowCardPowerDlg
    /// reads it to compute the gain, so it must be set before the card changes.
    /// </summary>
    public static int OldPower = 0;
    /// <summary>
    /// Snapshot of team power, taken before a change. ShowTeamPowerDlg subtracts it from the
    /// current total of deck 1.
    /// </summary>
    public static int OldTeamPower = 0;
    /// <summary>
    /// Shows the power-gain dialog when the card's Power grew since OldPower was stored, and
    /// returns whether it did. For example, Power 1250 with OldPower 1200 shows a gain of 50 and
    /// returns true. Equal or lower power shows nothing and returns false.
    /// </summary>
    public static bool ShowCardPowerDlg(CardInfo pCardInfo)
    {
        int tAddPower = pCardInfo.Power - OldPower;
        Debug.Log("NewPower:" + pCardInfo.Power + "OldPower:" + OldPower);
        if (tAddPower <= 0)
        {
            return false;
        }
        string tContent = string.Format(StringLoc.Loc("tAddPower"), tAddPower.ToString());
        PanelManagerCtrl.ShowDialog("ShowPower_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_ShowPower>("ShowPower_Dlg").Set(tContent);
        return true;
    }
    /// <summary>
    /// Same flow as ShowCardPowerDlg, applied to the summed power of the deck stored under key 1
    /// (through GetTeamPower). It gives no result to the caller, and it stays silent when the gain
    /// is zero or negative.
    /// </summary>
    public static void ShowTeamPowerDlg(int pTeamID)
    {
        int newPower = GetTeamPower(1);
        int tAddPower = newPower - OldTeamPower;
        if (tAddPower <= 0)
        {
            return;
        }
        string tContent = string.Format(StringLoc.Loc("tAddPower"), tAddPower.ToString());
        PanelManagerCtrl.ShowDialog("ShowPower_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_ShowPower>("ShowPower_Dlg").Set(tContent);
    }
    /// <summary>
    /// Sends the player toward where a material can be obtained, picking a branch by
    /// pSearchMaterialType and by the current scene name. It returns true once navigation has
    /// started. It returns false when a level gate refuses (that gate has already shown its own
    /// popup), when a "coming soon" popup was shown, or when no branch applies.
    /// </summary>
    public static bool SearchMaterial(SearchMaterialType pSearchMaterialType, int SearchMaterialID = 0, int MapID = 0)
    {
        // The ID lookup runs before any type is examined, so even the SM_MapID and shop paths need
        // a valid SearchMaterialData key. The default of 0 needs key 0 to exist.
        if (!DataManager.Instance.SearchMaterialData.ContainsKey(SearchMaterialID))
        {
            Debug.LogError("Dont Have this ID");
            return false;
        }
        SearchMaterialData tSearchMaterialData = DataManager.Instance.SearchMaterialData[SearchMaterialID];
        // The raid-boss branch needs both the table flag and the requested type. A SM_RaidBoss
        // request whose RAIDBOSS flag is not 1 falls through every later branch and ends in the
        // error log at the bottom.
        if (tSearchMaterialData.RAIDBOSS == 1 && pSearchMaterialType == SearchMaterialType.SM_RaidBoss)
        {
            if (OpenBoss())
            {
                if (UIManager.currentScene == "Menu_Main")
                {
                    MenuObject.Instance.On_CloseDlg();
                    // DefaultMapType is static and is read by Panel_HomePve when it opens. Setting
                    // it before BringIn or LoadScene makes the PVE home open on tab 3.
                    Panel_HomePve.DefaultMapType = 3;
                    PanelManagerCtrl.BringIn("PVEHome_Panel");
                }
                else if (UIManager.currentScene == "Menu_PveLevel")
                {
                    Panel_HomePve.DefaultMapType = 3;
                    Scene_Main.StartPanelName = "PVEHome_Panel";
                    UIManager.LoadScene("Menu_Main");
 
                }
                return true;
            }
        }
        else if (pSearchMaterialType == SearchMaterialType.SM_RaidShop)
        {
            // The raid shop first opens the PVE home and then layers the shop dialog over it,
            // hiding the home panel and the bottom bar. From the level scene it only opens the
            // dialog, without changing scene.
            if (OpenBoss())
            {
                if (UIManager.currentScene == "Menu_Main")
                {
                    MenuObject.Instance.On_CloseDlg();
                    Panel_HomePve.DefaultMapType = 3;
                    PanelManagerCtrl.BringIn("PVEHome_Panel");
                    PanelManagerCtrl.ShowDialog("ShopArena_Dlg");
                    PanelManagerCtrl.GetDialogComponent<Panel_ShopArena>("ShopArena_Dlg").Set(ShopType.BOSS);
                    PanelManagerCtrl.GetPanelComponent<Panel_HomePve>("PVEHome_Panel").ShowPanel(false);
                    Panel_Top.Instance.ShowBottom(false);
                }
                else if (UIManager.currentScene == "Menu_PveLevel")
                {
                    MenuObject.Instance.On_CloseDlg();

                    PanelManagerCtrl.ShowDialog("ShopArena_Dlg");
                    PanelManagerCtrl.GetDialogComponent<Panel_ShopArena>("ShopArena_Dlg").Set(ShopType.BOSS);

                }
                return true;
            }
        }
        else if (pSearchMaterialType == SearchMaterialType.SM_PVPShop)
        {
            // Same pattern as the raid shop, but gated by the PVP level and with the arena shop
            // set to ShopType.PVP.
            if (OpenPVP())
            {
                if (UIManager.currentScene == "Menu_Main")
                {
                    MenuObject.Instance.On_CloseDlg();
                    PanelManagerCtrl.BringIn("PVPHome_Panel");
                    PanelManagerCtrl.ShowDialog("ShopArena_Dlg");
                    PanelManagerCtrl.GetDialogComponent<Panel_ShopArena>("ShopArena_Dlg").Set(ShopType.PVP);
                    PanelManagerCtrl.GetPanelComponent<Panel_PVPHome>("PVPHome_Panel").ShowPanel(false);
                }
                else if (UIManager.currentScene == "Menu_PveLevel")
                {
                    MenuObject.Instance.On_CloseDlg();
                    PanelManagerCtrl.ShowDialog("ShopArena_Dlg");
                    PanelManagerCtrl.GetDialogComponent<Panel_ShopArena>("ShopArena_Dlg").Set(ShopType.PVP);

                }
                return true;
            }
        }
        else if (pSearchMaterialType == SearchMaterialType.Sm_LsShop)
        {
            // Both of these shop types show a "coming soon" popup and then drop to the final
            // return false.
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tcomingsoon"));
        }
        else if (pSearchMaterialType == SearchMaterialType.Sm_Gshop)
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tcomingsoon"));
        }
        else if (pSearchMaterialType == SearchMaterialType.Sm_Daily)
        {

            // The current dialog is closed before the scene is checked, so the daily path closes
            // it even when it ends up returning false. That happens in the main scene when
            // DayRewrad is null, and in the level scene.
            MenuObject.Instance.On_CloseDlg();
            if (UIManager.currentScene == "Menu_Main")
            {
                if (PlayerInfomation.Instance.DayRewrad != null)
                {
                    PanelManagerCtrl.ShowDialog("GiftHome_Dlg");
                    return true;
                }
            }
            else if (UIManager.currentScene == "Menu_PveLevel")
            {
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tcomingsoon"));
            }

        }
        else if (pSearchMaterialType == SearchMaterialType.Sm_Summon)
        {
            // Summoning always returns true. From the main menu it brings in the shop panel
            // directly, and from the level scene it stores the start panel name so Scene_Main
            // opens the shop after Menu_Main loads.
            MenuObject.Instance.On_CloseDlg();
            if (UIManager.currentScene == "Menu_Main")
            {
                PanelManagerCtrl.BringIn("Shop_Panel");
            }
            else if (UIManager.currentScene == "Menu_PveLevel")
            {
                Scene_Main.StartPanelName = "Shop_Panel";
                UIManager.LoadScene("Menu_Main");
            }
            return true;
        }
        else if (pSearchMaterialType == SearchMaterialType.SM_MapID)
        {
            // A locked map stops here with a popup naming it. LevelData[MapID] must exist for both
            // the unlock check and the name lookup.
            if (!IsUnlockMap(MapID))
            {
                PanelManagerCtrl.ShowPopup(string.Format(StringLoc.Loc("tMapIsLock"), DataManager.Instance.LevelData[MapID].Name));
                return false;
            }
            MenuObject.Instance.On_CloseDlg();
            // PveSmallArea and Panel_PveLevel read these static flags after the level scene loads,
            // which lets the map be entered directly. The base map ID is also stored in TempData
            // under "PveBigArena".
            LevelData tLevelData = DataManager.Instance.LevelData[MapID];
            int tBaseMapId = tLevelData.BaseMapID;
            PveSmallArea.GotutorialTipsFlag = true;
            PveSmallArea.SelectMapID = MapID;
            TempData.GlobalDatas.AddData("PveBigArena", tBaseMapId);
            Panel_PveLevel.FastIntoMap = true;
            UIManager.LoadScene("Menu_PveLevel");
            // Turns the base map's sub-type into the home tab: 1 becomes 0, 2 becomes 1 and 3
            // becomes 2. Any other value also gives 0.
            if (DataManager.Instance.LevelData[tBaseMapId].MapTypeSub == 1)
            {
                Panel_HomePve.DefaultMapType = 0;
            }
            else if (DataManager.Instance.LevelData[tBaseMapId].MapTypeSub == 2)
            {
                Panel_HomePve.DefaultMapType = 1;
            }
            else if (DataManager.Instance.LevelData[tBaseMapId].MapTypeSub == 3)
            {
                Panel_HomePve.DefaultMapType = 2;
            }
            else
            {
                Panel_HomePve.DefaultMapType = 0;
            }
            return true;
        }
        else
        {
            Debug.LogError("pSearchMaterialType:" + pSearchMaterialType + "ID:" + SearchMaterialID);
        }
        // Reached by the shop, daily and raid branches when their gate or scene check did not
        // return true.
        return false;
    }

    /// <summary>
    /// Level gates such as this one and OpenPVP, OpenEvent, OpenExpedition and OpenMine all work
    /// the same way. They return true at or above the GameEnum threshold. Otherwise they show a
    /// localized popup with the required level and return false, so callers need not show their own
    /// message.
    /// </summary>
    public static bool OpenBoss()
    {
        if (PlayerInfomation.Instance.Level>= GameEnum.OPEN_BOSS_LEVEL)
        {
            return true;
        }

        string tContent = string.Format(StringLoc.Loc("tTip_LockBossMapForLevel"), GameEnum.OPEN_BOSS_LEVEL);
        PanelManagerCtrl.ShowPopup(tContent);
        return false;
    }

    public static bool OpenPVP()
    {
        if (PlayerInfomation.Instance.Level >= GameEnum.OPEN_PVP_LEVEL)
        {
            return true;
        }

        string tContent = string.Format(StringLoc.Loc("tTip_LockPVPForLevel"), GameEnum.OPEN_PVP_LEVEL);
        PanelManagerCtrl.ShowPopup(tContent);
        return false;
    }
    public static bool OpenEvent()
    {
        if (PlayerInfomation.Instance.Level >= GameEnum.OPEN_EVENT_LEVEL)
        {
            return true;
        }

        string tContent = string.Format(StringLoc.Loc("tTip_LockEventMapForLevel"), GameEnum.OPEN_EVENT_LEVEL);
        PanelManagerCtrl.ShowPopup(tContent);
        return false;
    }

    /// <summary>
    /// 设置激活状态
    /// </summary>
    /// <param name="gObj">要设置状态的GameObject对象</param>
    /// <param name="state">状态</param>
    /// <returns>返回是否设置成功</returns>
    public static bool SetActive(GameObject gObj, bool state)
    {
        // Returns false without touching anything when the object is null. Otherwise the state
        // change goes through NGUITools.SetActive.
        if (gObj == null)
            return false;
        NGUITools.SetActive(gObj, state);
        return true;
    }

    /// <summary>
    /// 删除指定的数据
    /// </summary>
    /// <param name="sName">数据名称</param>
    public static void RemoveData(string sName)
    {
        // RemoveData returns the removed object. When it returns null, which includes the case
        // where the name was absent, every entry in TempData.GlobalDatas is cleared rather than
        // none.
        object data = TempData.GlobalDatas.RemoveData(sName);
        if (data == null)
            TempData.GlobalDatas.RemoveAllData();
    }

    /// <summary>
    /// 获取玩家背包中的所有卡牌
    /// </summary>
    /// <returns></returns>
    public static List<CardInfo> GetAllCards()
    {

        // Copies the dictionary values into a new list, so callers may sort or remove entries
        // without changing PlayerInfomation.CardData. The CardInfo objects themselves are shared.
        List<CardInfo> lAllCards = new List<CardInfo>(PlayerInfomation.Instance.CardData.Values);
        return lAllCards;
    }

    public static List<EquipmentInfo> GetAllEquipment(EquipmentFilter eFilter)
    {
        // A null filter returns every bag item. Otherwise the list is narrowed with the filter's
        // PredicateEquipment, and either way the result is a new list.
        if (eFilter == null)
        {
            List<EquipmentInfo> lAllEquipment = new List<EquipmentInfo>(PlayerInfomation.Instance.EquipmentBagData.Values);
            return lAllEquipment;
        }
       
        List<EquipmentInfo> pEquipmentList = new List<EquipmentInfo>(PlayerInfomation.Instance.EquipmentBagData.Values);
        List<EquipmentInfo> pNewEquipment = pEquipmentList.FindAll(delegate(EquipmentInfo x) 
        {
            return eFilter.PredicateEquipment(x);
        });
        
        return pNewEquipment;
    }

    /// <summary>
    /// 获取卡牌中没有上阵的
    /// </summary>
    /// <returns></returns>
    public static List<CardInfo> GetAllCardsExceptDeck()
    {
        List<CardInfo> lAllCards = new List<CardInfo>(PlayerInfomation.Instance.CardData.Values);
        // The loop walks backwards so that RemoveAt does not shift items that have not been
        // visited yet. Any card found in any deck by DeckValid is dropped.
        for (int i = lAllCards.Count - 1; i >= 0; i--)
        {
            if (DeckValid(lAllCards[i]))
            {
                lAllCards.RemoveAt(i);
            }
        }
        return lAllCards;
    }

    /// <summary>
    /// 能上阵的卡牌
    /// </summary>
    /// <returns></returns>
    public static List<CardInfo> CanBattleCards()
    {
        List<CardInfo> lAllCards = new List<CardInfo>(PlayerInfomation.Instance.CardData.Values);
        for (int i = lAllCards.Count - 1; i >= 0; i--)
        {
            // Keeps cards whose CanEquip is true, again iterating from the end so that removals
            // stay safe.
            if (!lAllCards[i].CanEquip)
            {
                lAllCards.RemoveAt(i);
            }
        }
        return lAllCards;
    }

    public static List<CardInfo> GetExpCardList(CardInfo pCardInfo)
    {
        List<CardInfo> lAllCards = new List<CardInfo>(PlayerInfomation.Instance.CardData.Values);
        // The filter's TypeSet holds type 1 alone, and FindAll keeps the cards that RetainType
        // accepts. This overload and the parameterless one produce the same list.
        CardFilter tmpCardFilter = new CardFilter();

        tmpCardFilter.TypeSet.Add(1);

        lAllCards = lAllCards.FindAll((CardInfo x) => { return tmpCardFilter.RetainType(x); });
        return lAllCards;
    }

    public static List<CardInfo> GetExpCardList()
    {
        
        List<CardInfo> lAllCards = new List<CardInfo>(PlayerInfomation.Instance.CardData.Values);
        CardFilter tmpCardFilter = new CardFilter();

        tmpCardFilter.TypeSet.Add(1);

        lAllCards = lAllCards.FindAll((CardInfo x) => { return tmpCardFilter.RetainType(x); });
        return lAllCards;
    }
    
    
    public static List<CardInfo> GetCanCombatCards()
    {
        List<CardInfo> lAllCards = new List<CardInfo>(PlayerInfomation.Instance.CardData.Values);
        return lAllCards;
    
    }

    //卡牌在队伍中
    public static bool DeckValid(CardInfo cCardInfo)
    {
        // Only cards that live in the card bag can be deck members. Membership is matched by
        // bagSlot, not by card ID, so two copies of the same card are told apart.
        if (cCardInfo.BagID != GameEnum.BAG_CARD)
        {
            return false;
        }

        // Scans every deck and every occupied slot, and stops at the first slot whose card has the
        // same bagSlot.
        foreach (KeyValuePair<int, DeckInfo> pair in PlayerInfomation.Instance.DeckData)
        {
            DeckInfo tmpDeck = pair.Value;
            foreach (KeyValuePair<int, CardInfo> pair2 in tmpDeck.CardSlot)
            {
                int CardSrcSlot = pair2.Value.bagSlot;
                if (CardSrcSlot == cCardInfo.bagSlot)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static bool DeckValid(CardInfo cCardInfo, int iDstbagID)
    {
        if (cCardInfo.BagID != GameEnum.BAG_CARD)
        {
            return false;
        }
        // Same test as the one-deck DeckValid, limited to the deck stored under iDstbagID. An
        // unknown deck ID gives false.
        if (PlayerInfomation.Instance.DeckData.ContainsKey(iDstbagID))
        {

            DeckInfo tmpDeck = PlayerInfomation.Instance.DeckData[iDstbagID];
            foreach (KeyValuePair<int, CardInfo> pair in tmpDeck.CardSlot)
            {
                int CardSrcSlot = pair.Value.bagSlot;
                if (CardSrcSlot == cCardInfo.bagSlot)
                {
                    return true;
                }
            }

        }

        return false;
    }


    /// <summary>
    /// Returns false for cards outside the card bag or for an unknown deck. Otherwise the leader
    /// decision is delegated to DeckInfo.IsLeaderCard.
    /// </summary>
    public static bool IsDeckLeader(CardInfo cCardInfo, int iDstbagID)
    {
        if (cCardInfo.BagID != GameEnum.BAG_CARD)
        {
            return false;
        }
        if (PlayerInfomation.Instance.DeckData.ContainsKey(iDstbagID))
        {

            DeckInfo tmpDeck = PlayerInfomation.Instance.DeckData[iDstbagID];
            return tmpDeck.IsLeaderCard(cCardInfo);
            

        }

        return false;
    }


    /// <summary>
    /// Returns the slot key in deck iDstbagID that holds this card, matched by bagSlot. It returns
    /// -1 when the card is not in the card bag, when the deck is missing, or when no slot matches.
    /// IsEquipInDeck and CanCardEvolveInTeam rely on that -1.
    /// </summary>
    public static int DeckTeamIndex(CardInfo cCardInfo, int iDstbagID)
    {
        if (cCardInfo.BagID != GameEnum.BAG_CARD)
        {
           return - 1;
        }
        if (PlayerInfomation.Instance.DeckData.ContainsKey(iDstbagID))
        {

            DeckInfo tmpDeck = PlayerInfomation.Instance.DeckData[iDstbagID];
            foreach (KeyValuePair<int, CardInfo> pair in tmpDeck.CardSlot)
            {
                int CardSrcSlot = pair.Value.bagSlot;
                if (CardSrcSlot == cCardInfo.bagSlot)
                {
                    return pair.Key;
                }
            }

        }
        return -1;
    }

    /// <summary>
    /// 是否队伍中的index
    /// </summary>
    /// <param name="cCardInfo"> 华丽的卡牌</param>
    /// <returns></returns>
    public static bool IsDeckTeamIndex(CardInfo cCardInfo, int iDstbagID,int DstbagSlot)
    {
        if (cCardInfo.BagID != GameEnum.BAG_CARD)
        {
            return false;
        }
       
        if (PlayerInfomation.Instance.DeckData.ContainsKey(iDstbagID))
        {

            DeckInfo tmpDeck = PlayerInfomation.Instance.DeckData[iDstbagID];

            // Checks only the one slot DstbagSlot. An empty slot, or a slot holding a different
            // card, gives false.
            CardInfo tCardInfo = tmpDeck.GetCard(DstbagSlot);
            if (tCardInfo != null)
            {

                if (tCardInfo.bagSlot == cCardInfo.bagSlot)
                {

                    return true;
                }
            
            }



        }

        return false;
    }
    /// <summary>
    /// 计算强化卡牌需要的钱数
    /// </summary>
    /// <param name="lCardList"></param>
    /// <returns></returns>
    public static int  GetUpgradeNeedMoney(List<CardInfo> lCardList)
    {
        // Sums the per-card cost from the single-card overload. An empty list costs 0.
        int iTotal = 0;

        foreach (CardInfo tCardInfo in lCardList)
        {
            iTotal += GetUpgradeNeedMoney(tCardInfo);
           
            
           
        }

        return iTotal;
    }


    /// <summary>
    /// 强化钱币计算
    /// </summary>
    /// <param name="lCard"></param>
    /// <returns></returns>
    public static int GetUpgradeNeedMoney(CardInfo lCard)
    {
        // The upgrade cost of one card equals its Hp value.
        int LeverUpMoneyRate = lCard.Hp;
        
        return LeverUpMoneyRate;
    }


    public static EvoloveStoneData  GetEvoloveStoneData(int pCardId)
    {
        EvoloveStoneData tEvoloveStoneData = null;
        // Returns null when the card ID is unknown, when the card has no evolution (EvolveID 0),
        // or when no stone entry exists. The stone table is keyed by the card's own Id.
        if (!DataManager.Instance.CardData.ContainsKey(pCardId))
        {
            return null;
        }
        CardData tCardData = DataManager.Instance.CardData[pCardId];
        if (tCardData.EvolveID == 0)
        {
            return null;
        }
        if (DataManager.Instance.EvoloveStoneData.ContainsKey(tCardData.Id))
        {
            tEvoloveStoneData = DataManager.Instance.EvoloveStoneData[tCardData.Id];

        }
        else
        {
             return null;
        }
        return tEvoloveStoneData;
    }



    #region 计算技能的数据

    
    /// <summary>
    /// 获取地图集
    /// </summary>
    /// <param name="tMapList"></param>
    /// <param name="BaseMapID"></param>
    public static void GetSomeBaseMapList(List<int> tMapList,int BaseMapID)
    {
        // The list is cleared first, so it is refilled and not appended to. It receives every
        // level ID whose BaseMapID matches. Passing 0 therefore collects the base maps themselves.
        tMapList.Clear();
        foreach (var tData in DataManager.Instance.LevelData)
        {
            var tLevelData = tData.Value;
            {
                if (tLevelData.BaseMapID == BaseMapID)
                {
                    tMapList.Add(tLevelData.Id);
                }
            }
        }
    }
    #endregion
	
	
	#region
    /// <summary>
    /// A player counts as new while MissionState, the last cleared normal map, is below
    /// GameEnum.NewPlayerMapID.
    /// </summary>
    public static bool isNewPlay()
    {
        if (PlayerInfomation.Instance.MissionState >= GameEnum.NewPlayerMapID)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 装备界面

    public static int EquipmentPart(EquipmentInfo eEpInfo)
    {
        //0 1 2
        int part =0;

        // Returns the Equipments key under which the owner card holds this item, matched by
        // bagSlot. It returns 0 when there is no owner or no match, so 0 cannot tell "part 0"
        // apart from "not found".
        if (eEpInfo.OwnerCard == null)
        {
            return part;
        
        }
        CardInfo tmpOwner = eEpInfo.OwnerCard;
        foreach (KeyValuePair<int, EquipmentInfo> pair2 in tmpOwner.Equipments)
        {
            int tCardIndex = pair2.Key;
            EquipmentInfo tCardEquipment = pair2.Value;
            if (tCardEquipment.bagSlot == eEpInfo.bagSlot)
            {
                return tCardIndex;
            }
        }
        
        return part;
    }
    
    
    
    
    /// <summary>
    /// 获取装备操作类型 转化过来卡牌芯片
    /// </summary>
    /// <param name="pEEquipmentType"></param>
    /// <returns></returns>
    public static EEquipmentPart GetEEquipmentType(EEquipmentType pEEquipmentType)
    {
        // Converts between the two wrapper types by passing the underlying value read through
        // Get() into the other type's constructor. GetEEquipmentPart below does the reverse.
        EEquipmentPart tEquipmentPart = new EEquipmentPart( pEEquipmentType.Get());
        return tEquipmentPart;
    }

    /// <summary>
    /// 装备操作类型1.增强，2.进化
    /// </summary>
    /// <param name="pEEquipmentPart"></param>
    /// <returns></returns>
    public static EEquipmentType GetEEquipmentPart(EEquipmentPart pEEquipmentPart)
    {
        EEquipmentType tEquipmentType = new EEquipmentType( pEEquipmentPart.Get());
        return tEquipmentType;
    }
    public static EquipmentInfo GetEquipment(int srcbagID, int srcslot, int equipslot)
    {
        EquipmentInfo pInfo = null;
        // For the card bag, srcslot selects the card and equipslot selects the part in its
        // Equipments. For the equipment bag, srcslot is the bag key. Any other bag ID, or a
        // missing card or bag entry, gives null.
        if (srcbagID == GameEnum.BAG_CARD)
        {
            if (PlayerInfomation.Instance.CardData.ContainsKey(srcslot))
            {
                CardInfo tmpCard = PlayerInfomation.Instance.CardData[srcslot];
                pInfo = tmpCard.Equipments[equipslot];
            }


        }
        else if (srcbagID == GameEnum.BAG_EQUIPMENT)
        {
            if (PlayerInfomation.Instance.EquipmentBagData.ContainsKey(srcslot))
            {
                pInfo = PlayerInfomation.Instance.EquipmentBagData[srcslot];
            }
        }
        return pInfo;
    }


    public static bool IsCardCanEquipment(CardInfo pCardInfo, EquipmentInfo pEquipmentInfo)
    {

        // An item fits a card when its Level does not exceed the card's Level and both share the
        // same Element. EquipType is read but plays no part in the decision.
        int EquipType = pEquipmentInfo.Data.EquipType;
        int CardLevel = pCardInfo.Level;

        int CardElement = pCardInfo.Data.Element;
        //卡牌和 装备的属性匹配
        if (pEquipmentInfo.Level <= CardLevel && CardElement == pEquipmentInfo.Data.Element)
        {
            return true;

        }
        return false;
    }

    /// <summary>
    /// Looks for a better item for one equipment part of a card. When it finds one, it records in
    /// tEquipDicionary, keyed by the item's bagSlot, which team members of deck 1 could also use
    /// it. Callers pass the same dictionary across calls, so an item already claimed by one card is
    /// not listed twice.
    /// </summary>
    public static void FindMaxPowerEquipment(int pEEquipmentPart, CardInfo pCardInfo,Dictionary<int,List<CardInfo>> tEquipDicionary)
    {
        
        int CardElement = pCardInfo.Data.Element;
        int CardLevel = pCardInfo.Level;
        List<EquipmentInfo> tEquipmentList = new List<EquipmentInfo>();
        #region

        foreach (KeyValuePair<int,EquipmentInfo> pEquippair in PlayerInfomation.Instance.EquipmentBagData)
        {
            int tEquipIndex = pEquippair.Key;
            EquipmentInfo tEquipmentInfo = pEquippair.Value;
            // Candidates are whole items (not fragments) from the equipment bag that match the
            // card's level limit, its element and the requested part.
            if (!tEquipmentInfo.IsFragment && tEquipmentInfo.Level <= CardLevel && CardElement == tEquipmentInfo.Data.Element
                && pEEquipmentPart == tEquipmentInfo.Data.EquipType )
            {
                    tEquipmentList.Add(tEquipmentInfo);   
            }
        }
        if (tEquipmentList.Count == 0)
        {
            return;
        }
        //排序 降序
        tEquipmentList.Sort(delegate(EquipmentInfo a, EquipmentInfo b)
        {
            // Negating CompareTo sorts by Power in descending order, so index 0 is the strongest
            // candidate.
            return -(a.Power).CompareTo(b.Power);
        });
        // If the card already wears an item in this part with power equal to or above this best
        // candidate, nothing is recorded.
        EquipmentInfo pEquipmentInfo = tEquipmentList[0];
       
        //判断自己的战力
        if (pCardInfo.Equipments.ContainsKey(pEEquipmentPart))
        {
            EquipmentInfo pCardEquipment = pCardInfo.Equipments[pEEquipmentPart];
            if (pCardEquipment.Power >= pEquipmentInfo.Power)
            {
                return;
            }
        }
        // For the first claim on this item, slots 0 to 3 of deck 1 are checked. Empty slots are
        // skipped, and so are members already wearing an equal or stronger item in this part.
        // Members whose level and element allow the item are kept, and this can include the card
        // passed in.
        if (!tEquipDicionary.ContainsKey(pEquipmentInfo.bagSlot))
        {
            List<CardInfo> tOtherCardInfos = new List<CardInfo>();
            DeckInfo tSystemDeckInfo = PlayerInfomation.Instance.DeckData[1];
            for (int iTeamSlot = 0; iTeamSlot < 4; iTeamSlot++)
            {
                //添加对队伍空位的处理
                if (tSystemDeckInfo.CardSlot.ContainsKey(iTeamSlot))
                {
                    CardInfo tOtherCardInfo = tSystemDeckInfo.CardSlot[iTeamSlot];
                    bool tIsCardCanEquipment = IsCardCanEquipment(tOtherCardInfo, pEquipmentInfo);
                    if (tOtherCardInfo.Equipments.ContainsKey(pEEquipmentPart))
                    {//卡牌已装备
                        EquipmentInfo tOldEquipment = tOtherCardInfo.Equipments[pEEquipmentPart];
                        if (tOldEquipment.Power >= pEquipmentInfo.Power)
                        {//卡牌 的 战力 大雨装备
                            continue;
                        }
                    }
                    if (tIsCardCanEquipment)
                    {
                        tOtherCardInfos.Add(tOtherCardInfo);
                    } 
                }
            }
            tEquipDicionary.Add(pEquipmentInfo.bagSlot, tOtherCardInfos);
        }
        else
        {
            // A second claim on the same bagSlot only logs a message, and the list built first
            // stays in place.
            LogManager.Log_Debug("Panel_pveEquipment Class Equipment:" + pEquipmentInfo.ID);
        }
        #endregion
        
    }

    //升级装备需要的金钱
    public static int NeedMoneyLevelEquipment(EquipmentInfo tEquipmentInfo)
    {
        // Upgrade cost grows linearly with level: for example, NeedMoney 50 at Level 4 costs 200.
        int iNeedMoney = tEquipmentInfo.Data.NeedMoney * tEquipmentInfo.Level;
        return iNeedMoney;
    }

    //装备进化需要的金钱钱
    public static int NeedMoneyEvoloveEquipment(EquipmentInfo tEquipmentInfo)
    {
        int iNeedMoney = tEquipmentInfo.Data.NextevolveMoney;
        return iNeedMoney;
    }
    #endregion

    //卡牌能否进化
    public static bool CardCanEvolve(int cardID)
    {
        // An evolution needs a stone entry, enough shards of the card named by NeedShard, and
        // enough of each of up to four bank materials. A material ID of 0 marks an unused slot,
        // and that slot is skipped.
        EvoloveStoneData pevolveStone = GetEvoloveStoneData(cardID);
        if (pevolveStone == null)
        {
            return false;
        }
        // CardNumInBag counts fragments by their stack size and whole cards as one each. When
        // NeedShard is 0, HaveThisCard passes but the count must still reach NeedShardNum.
        if (!HaveThisCard(pevolveStone.NeedShard) || CardNumInBag(pevolveStone.NeedShard) < pevolveStone.NeedShardNum)
        {
            return false;
        }
        if (pevolveStone.Evolvematerial1 != 0)
        {
            int tCount = PlayerInfomation.Instance.BankBagData.GetNum(pevolveStone.Evolvematerial1);
            if (tCount < pevolveStone.Num1)
            {
                return false;
            }
        }
        if (pevolveStone.Evolvematerial2 != 0)
        {
            int tCount = PlayerInfomation.Instance.BankBagData.GetNum(pevolveStone.Evolvematerial2);
            if (tCount < pevolveStone.Num2)
            {
                return false;
            }

        }
        if (pevolveStone.Evolvematerial3 != 0)
        {
            int tCount = PlayerInfomation.Instance.BankBagData.GetNum(pevolveStone.Evolvematerial3);
            if (tCount < pevolveStone.Num3)
            {
                return false;
            }
        }
        if (pevolveStone.Evolvematerial4 != 0)
        {
            int tCount = PlayerInfomation.Instance.BankBagData.GetNum(pevolveStone.Evolvematerial4);
            if (tCount < pevolveStone.Num4)
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// 判断玩家卡库中是否拥有某个id的卡牌
    /// 排除碎片
    /// </summary>
    /// <param name="iID"></param>
    /// <returns></returns>
    private static bool HaveThisCard(int iID)
    {
        // ID 0 is treated as "no card required" and returns true. Any other ID needs a card with
        // that ID somewhere in CardData, fragments included.
        if (iID == 0)
        {
            return true;
        }
        foreach (KeyValuePair<int,CardInfo> tkeypair in PlayerInfomation.Instance.CardData)
        {
            int key=tkeypair.Key;
            CardInfo pCard = tkeypair.Value;
            if (pCard.ID == iID)
            {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// 判断玩家卡库中指定id卡牌，若没有则返回null
    /// </summary>
    /// <param name="iID"></param>
    /// <returns></returns>
    public static CardInfo GetCardBag(int iID)
    {
        // Returns the first card with that ID in dictionary enumeration order, or null.
        // GetEquipmentBag below does the same over the equipment bag.
        foreach (KeyValuePair<int,CardInfo> tkeypair in PlayerInfomation.Instance.CardData)
        {
            CardInfo pCard = tkeypair.Value;
            if (pCard.ID == iID)
            {
                return pCard;
            }
        }
        return null;

    }
    /// <summary>
    /// 获得装备
    /// </summary>
    /// <param name="iID"></param>
    /// <returns></returns>
    public static EquipmentInfo GetEquipmentBag(int iID)
    {
        foreach (KeyValuePair<int, EquipmentInfo> tkeypair in PlayerInfomation.Instance.EquipmentBagData)
        {
            EquipmentInfo pCard = tkeypair.Value;
            if (pCard.ID == iID)
            {
                return pCard;
            }
        }
        return null;

    }
     #region 解锁地图功能
    /// <summary>
    /// 解锁地图
    /// </summary>
    /// <param name="pMapBaseID"></param>
    /// <returns></returns>
    public static bool IsUnlockMap(int pMapBaseID)
    {
        // LevelData must contain the ID, because the indexer is used without a check. A BaseMapID
        // of 0 marks a base (large) map, and anything else is a small map inside one. MapTypeSub
        // then picks normal (1), hard (2), event (3) or lost-island (4) rules, and any other
        // sub-type is locked.
        LevelData tLevelData = DataManager.Instance.LevelData[pMapBaseID];
        int MapSubType = tLevelData.MapTypeSub;
        if (tLevelData.BaseMapID == 0)//基地图
        {
            if (MapSubType == 1)//普通活动
            {
                return IsUnlockBaseMapForNormal(pMapBaseID);
            }
            else if (MapSubType == 2)//困难活动
            {
                return IsUnlockBaseMapForHard(pMapBaseID);
            }
            else if (MapSubType == 3)//特殊活动
            {
                return IsUnlockBaseMapForEvent(pMapBaseID);
            }
            else if (MapSubType == 4)
            {
                return IsUnlockBaseMapLostIsland(pMapBaseID);
            }

            else
            {
                return false;
            }

        }
        else
        {
            if (MapSubType == 1)//普通活动
            {
                return IsUnlockSmallMapForNormal(pMapBaseID);
            }
            else if (MapSubType == 2)//困难活动
            {
                return IsUnlockSmallMapForHard(pMapBaseID);
            }
            else if (MapSubType == 3)//特殊活动
            {
                return IsUnlockSmallMapForEvent(pMapBaseID);
            }
            else if (MapSubType == 4)
            {
                return IsUnlockSmallMapForLostIsland(pMapBaseID);
            }
            else
            {
                return false;
            }
        }

    }
    /// <summary>
    /// A normal base map opens as soon as any small map belonging to it is open. The hard version
    /// below follows the same rule.
    /// </summary>
    private static bool IsUnlockBaseMapForNormal(int pBaseMapID)
    {

        foreach (KeyValuePair<int, LevelData> tData in DataManager.Instance.LevelData)
        {
            if (tData.Value.BaseMapID == pBaseMapID && IsUnlockSmallMapForNormal(tData.Key))
            {
                return true;
            }
        }
        return false;
    }

    private static bool IsUnlockBaseMapForHard(int pBaseMapID)
    {
        foreach (KeyValuePair<int, LevelData> tData in DataManager.Instance.LevelData)
        {
            if (tData.Value.BaseMapID == pBaseMapID && IsUnlockSmallMapForHard(tData.Key))
            {
                return true;
            }
        }
        return false;
    }



    /// <summary>
    /// An event base map opens when its ID is a key in openMapIDs.
    /// </summary>
    private static bool IsUnlockBaseMapForEvent(int pMapID)
    {

        //判断信息是否填写过了
        if (PlayerInfomation.Instance.openMapIDs.ContainsKey(pMapID))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The lost-island base map opens once LostIslandID is non-zero. Small lost-island maps open up
    /// to that ID, inclusive.
    /// </summary>
    private static bool IsUnlockBaseMapLostIsland(int pMapID)
    {
                if(PlayerInfomation.Instance.LostIslandID ==0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
    }

    /// <summary>
    /// The first normal map depends only on its open demand. Later maps need some progress
    /// (MissionState not 0), their open demand met, and an ID no greater than the next map after
    /// the last cleared one. For example, cleared 105 with NextMapId 106 opens 106 but not 107.
    /// </summary>
    private static bool IsUnlockSmallMapForNormal(int pMapID)
    {

        if (pMapID == GameEnum.FirstMapID)
        {
            return FindMapOpenDemand(pMapID);
        }
        else
        {
            int CurrentMissionState = PlayerInfomation.Instance.MissionState;
            if (CurrentMissionState == 0)
            {
                return false;
            }
            LevelData tLevelData = DataManager.Instance.LevelData[CurrentMissionState];
            if (FindMapOpenDemand(pMapID) && tLevelData.NextMapId >= pMapID)
            {
                return true;
            }
            return false;


        }
    }

    /// <summary>
    /// Same rule as the normal small maps, using FirstMapIDHard and MissionStateHard.
    /// </summary>
    private static bool IsUnlockSmallMapForHard(int pMapID)
    {
        if (pMapID == GameEnum.FirstMapIDHard)
        {
            return FindMapOpenDemand(pMapID);
        }
        else
        {
            int CurrentMissionState = PlayerInfomation.Instance.MissionStateHard;
            if (CurrentMissionState == 0)
            {
                return false;
            }
            LevelData tLevelData = DataManager.Instance.LevelData[CurrentMissionState];
            if (FindMapOpenDemand(pMapID) && tLevelData.NextMapId >= pMapID)
            {
                return true;
            }
            return false;
        }


    }

    private static bool IsUnlockSmallMapForEvent(int pMapID)
    {
        
        int pBaseMapID = DataManager.Instance.LevelData[pMapID].BaseMapID;//地图的BaseID
        // The first small map of an event is taken to be its base map ID plus 1, and it is always
        // open. For example, base 3000 opens 3001.
        int pFirstBaseMapID = pBaseMapID+1;
        if (pMapID == pFirstBaseMapID)
        {
            return true;
        }
        // Any other event map needs a recorded last map for this event. A value of 0 means none
        // yet, so the map stays locked.
        int pLastMapID = GetEventMapID(pMapID);
        if (pLastMapID == 0)
        {
            return false;
        }

        LevelData tLevelData = DataManager.Instance.LevelData[pLastMapID];

        // For example, a recorded 3004 whose NextMapId is 3005 opens every map up to 3005.
        if (tLevelData.NextMapId >= pMapID)
        {
            return true;
        }

        return false;
    }

    private static bool IsUnlockSmallMapForLostIsland(int pMapID)
    {
        if (PlayerInfomation.Instance.LostIslandID >= pMapID)
        { 
            return true;
        
        }
        return false;

    
    }


    /// <summary>
    /// 获取打过的地图
    /// </summary>
    /// <param name="pMapID"></param>
    /// <returns></returns>
    private static int GetEventMapID(int pMapID)
    {
        // Returns the last recorded map for the event that owns pMapID, looked up by its base map
        // ID. It returns 0 when there is no record table or no entry.
        if (PlayerInfomation.Instance.EventMapLevelInfo == null)
        {
            return 0;
        }
        LevelData tLevelData = DataManager.Instance.LevelData[pMapID];
        int pBaseMapID = tLevelData.BaseMapID;//地图的BaseID
        if (!PlayerInfomation.Instance.EventMapLevelInfo.ContainsKey(pBaseMapID))
        {
            return 0;
        }
        int pEventID = PlayerInfomation.Instance.EventMapLevelInfo[pBaseMapID];
        return pEventID;
    }
    #endregion
    /// <summary>
    /// 判断是否有小地图新弹出
    /// </summary>
    /// <param name="pMapID"></param>
    /// <returns></returns>
    public static bool IsNewMap(int pMapID)
    {
        // A map is "new" when it is the one the player should play next for its type. That is the
        // first map before any progress, otherwise the NextMapId of the last cleared or recorded
        // map. For lost island it is the current LostIslandID.
        LevelData tLevelData = DataManager.Instance.LevelData[pMapID];
        int MapSubType = tLevelData.MapTypeSub;
        if (MapSubType == 1)//普通活动
        {
            if (PlayerInfomation.Instance.MissionState == 0)
            {
                if (pMapID == GameEnum.FirstMapID)
                {
                    return true;
                }
                return false;
            }
            int tNewMapID = DataManager.Instance.LevelData[PlayerInfomation.Instance.MissionState].NextMapId;
            return pMapID == tNewMapID;
        }
        else if (MapSubType == 2)//困难活动
        {
            if (PlayerInfomation.Instance.MissionStateHard == 0)
            {
                if (pMapID == GameEnum.FirstMapIDHard)
                {
                    return true;
                }
                return false;
            }
            int tNewMapID = DataManager.Instance.LevelData[PlayerInfomation.Instance.MissionStateHard].NextMapId;
            return pMapID == tNewMapID;
          
        }
        else if (MapSubType == 3)//特殊活动
        {
            // This value is the last recorded event map, not a base ID. When it is 0, the event's
            // first map (base + 1) counts as new.
            int pMapBaseID = GetEventMapID(pMapID);
            if (pMapBaseID == 0)
            {
               int pBaseMapID = DataManager.Instance.LevelData[pMapID].BaseMapID;
               int pFirstBaseMapID = pBaseMapID + 1;
               if (pMapID == pFirstBaseMapID)
               {
                   return true;
               }
               return false;

            }
            if (DataManager.Instance.LevelData[pMapBaseID].NextMapId == pMapID)
            {
                return true;
            }
            return false;
        }
        else if (MapSubType == 4)
        {
            return pMapID == PlayerInfomation.Instance.LostIslandID;
        }

        return false;
    }

    /// <summary>
    /// Returns true when the map's NextMapId exists in LevelData and belongs to the same base map.
    /// It returns false at the end of a chapter or when there is no next map.
    /// </summary>
    public static bool MapBaseIdIsSome(int mapID)
    {
        LevelData tLevelData = DataManager.Instance.LevelData[mapID];
        if (!DataManager.Instance.LevelData.ContainsKey(tLevelData.NextMapId))
        {
            return false;
        }
        LevelData nextLevelData = DataManager.Instance.LevelData[tLevelData.NextMapId];
        if (nextLevelData.BaseMapID != tLevelData.BaseMapID)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 获取满足小地图解锁条件的大地图ID（请求新星解锁的地图时调用）
    /// </summary>
    /// <returns></returns>
    public static int UnlockNextBaseMapIDInType(int pMapType)
    {
        // Gathers the distinct base map IDs of the given sub-type. The dictionary removes
        // duplicate IDs.
        Dictionary<int, int> tmpDictionary = new Dictionary<int, int>();
        foreach (var tData in DataManager.Instance.LevelData)
        {
            LevelData pLevelData = tData.Value;
            if (pLevelData.BaseMapID == 0 && pMapType == pLevelData.MapTypeSub)
            {
                if (!tmpDictionary.ContainsKey(pLevelData.Id))
                {
                    tmpDictionary.Add(pLevelData.Id, pLevelData.Id);
                }
            }
        }


        // The progress point is the next map to play: the first map when there is no progress,
        // otherwise NextMapId of the last cleared map. Sub-types other than 1 and 2 keep 0 here.
        int tCurrentMissionState = 0;
        if (pMapType == 1)
        {
            if (PlayerInfomation.Instance.MissionState == 0)
            {
                tCurrentMissionState = GameEnum.FirstMapID;
            }
            else
            {
                tCurrentMissionState = DataManager.Instance.LevelData[PlayerInfomation.Instance.MissionState].NextMapId;
            }
        }
        else if (pMapType == 2)
        {
            if (PlayerInfomation.Instance.MissionStateHard == 0)
            {
                tCurrentMissionState = GameEnum.FirstMapIDHard;
            } 
            else
            {
                tCurrentMissionState = DataManager.Instance.LevelData[PlayerInfomation.Instance.MissionStateHard].NextMapId;
            }
        }


        // After an ascending sort, the smallest base map ID above the progress point is returned,
        // or 0 if none is. For example, bases 100, 200 and 300 with progress 205 give 300.
        List<int> tMapList2 = new List<int>(tmpDictionary.Values);
        //升序
        tMapList2.Sort(delegate(int a, int b)
        {
            return a.CompareTo(b);
        });

        for (int i = 0; i < tMapList2.Count; i++)
        {
            if (tMapList2[i] > tCurrentMissionState)
            {
                return tMapList2[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// 判断地图需求是否满足需求
    /// </summary>
    /// <param name="pMapID"></param>
    /// <returns></returns>
    public static bool FindMapOpenDemand(int pMapID)
    {
        // Open type 0 has no requirement. Type 1 needs the player level to be at least
        // Openparamete. Type 2 needs the map with ID Openparamete to be unlocked, checked
        // recursively through IsUnlockMap. Unknown types fail.
        LevelData pLevelData = DataManager.Instance.LevelData[pMapID];

        if (pLevelData.Opentype == 0)
        {
            return true;
        }
        if (pLevelData.Opentype == 1 && PlayerInfomation.Instance.Level >= pLevelData.Openparamete)//玩家等级大于等于开启等级功能
        {
            return true;
        }
        if (pLevelData.Opentype == 2 && IsUnlockMap(pLevelData.Openparamete))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 判断地图需求是否满足需求
    /// </summary>
    /// <param name="pMapID"></param>
    /// <returns></returns>
    public static bool FindMapOpenDemandTips(int pMapID)
    {
        // Same decision as FindMapOpenDemand, except that a failed level or map requirement also
        // shows a localized popup with the missing level or the map name. Unknown open types
        // return false with no popup.
        LevelData pLevelData = DataManager.Instance.LevelData[pMapID];

        if (pLevelData.Opentype == 0)
        {
            return true;
        }
        if (pLevelData.Opentype == 1)//玩家等级大于等于开启等级功能
        {
            if (PlayerInfomation.Instance.Level < pLevelData.Openparamete)
            {

                string tContent = string.Format(StringLoc.Loc("tTip_LockHardMapForLevel"), pLevelData.Openparamete);
                PanelManagerCtrl.ShowPopup(tContent);
                return false;
            }
            return true;
            
        }
        if (pLevelData.Opentype == 2)
        {
            if (!IsUnlockMap(pLevelData.Openparamete))
            {
                //开启的解锁地图
                string tMapName = DataManager.Instance.LevelData[pLevelData.Openparamete].Name;

                string tContent = string.Format(StringLoc.Loc("tTip_LockHardMapForMap"), tMapName);
                PanelManagerCtrl.ShowPopup(tContent);
                return false;

            }
            return true;
        }
        return false;
    }

    
    public static bool IsEventMap(int pMapID)
    {
        LevelData tLevelData = DataManager.Instance.LevelData[pMapID];
        return tLevelData.MapTypeSub == 3;
    }

    /// <summary>
    /// 小队的战力
    /// </summary>
    /// <param name="pTeamID"></param>
    /// <returns></returns>
    public static int GetTeamPower(int pTeamID)
    {
        // Adds up Power over the occupied slots of the deck. A missing deck gives 0.
        int Power = 0;
        if (PlayerInfomation.Instance.DeckData.ContainsKey(pTeamID))
        {
            DeckInfo tDeckInfo = PlayerInfomation.Instance.DeckData[pTeamID];
            foreach (KeyValuePair<int, CardInfo> tPair in tDeckInfo.CardSlot)
            {
                Power += tPair.Value.Power;
            }
        }
        return Power;
    }

    /// <summary>
    /// 计算PlayerInfo的战力
    /// </summary>
    /// <param name="pPlayerInfo"></param>
    /// <returns></returns>
    public static int PlayerInfoPower(PlayerInfo pPlayerInfo)
    {
        // Adds up the Power of the cards in another player's deck. A null deck gives 0.
        int Power = 0;
        if (pPlayerInfo.Deck == null)
        {
            return 0;
        }
        Dictionary<int, CardInfo> tDeckInfo = pPlayerInfo.Deck;
        foreach (KeyValuePair<int, CardInfo> tPair in tDeckInfo)
        {
            Power += tPair.Value.Power;
        }
        return Power;
    }
    /// <summary>
    /// 判断装备是否在队伍中
    /// </summary>
    /// <param name="pEquitment"></param>
    /// <returns></returns>
    public static bool IsEquipInDeck(EquipmentInfo pEquitment, int pTeamID)
    {

        // An item counts as in the team when its owner card occupies some slot of that deck,
        // according to DeckTeamIndex. Unequipped items give false.
        bool bIsEquipInDeck = false;
        CardInfo tCardInfo = pEquitment.OwnerCard;
        if (tCardInfo != null)
        {
            int pIndex = DeckTeamIndex(tCardInfo, pTeamID);
            if (pIndex != -1)
            {
                bIsEquipInDeck = true;
            }
        }
        return bIsEquipInDeck;
    }
    /// <summary>
    /// 在背包中卡牌的数量
    /// </summary>
    /// <param name="pID"></param>
    /// <returns></returns>
    public static int CardNumInBag(int pID)
    {
        // Counts holdings of one card ID: each fragment stack adds its FragmentCount and each
        // whole card adds 1. For example, one whole card plus a stack of 5 fragments gives 6.
        // EquipmentShardNumInBag below counts equipment the same way.
        int iCount = 0;
        foreach (var cCardInfoPair in PlayerInfomation.Instance.CardData)
        {
            CardInfo c = cCardInfoPair.Value;
            if (pID == c.ID && c.IsFragment)
            {
                iCount += c.FragmentCount;
            }
            else if (pID == c.ID && !c.IsFragment)
            {
                iCount++;
            }
            
        }
        return iCount;
    }

    /// <summary>
    /// 装备碎片在背包中的数量
    /// </summary>
    /// <param name="pID"></param>
    /// <returns></returns>
    public static int EquipmentShardNumInBag(int pID)
    {
        int iCount = 0;
        foreach (KeyValuePair<int, EquipmentInfo> c in PlayerInfomation.Instance.EquipmentBagData)
        {
            EquipmentInfo e = c.Value;
            if (pID == e.ID && e.IsFragment)
            {
                iCount += e.FragmentCount;
            }
            else if (pID == e.ID && !e.IsFragment)
            {
                iCount++;
            }
        }
        return iCount;
    }

    //灵魂之珠使用限制
    public static int CanCardEvolveInTeam(int pTeamID)
    {
        // Counts the cards that sit in the given deck and pass CardCanEvolve for their ID.
        int tCount = 0;
        foreach (var cCardInfoPair in PlayerInfomation.Instance.CardData)
        {
            CardInfo c = cCardInfoPair.Value;
            if (DeckTeamIndex(c, pTeamID) != -1 && CardCanEvolve(c.ID))
            {
                tCount++;
            }
        }
        return tCount;
    }
    public static int CanTeamEquipmentCanEvoolve(int pTeamID)
    {
        int tCount = 0;
        // The deck must exist, because the indexer is used without a check. Slot keys 0 up to
        // Count-1 are visited and absent keys are skipped. Every equipped item whose CanEvolve is
        // set adds one.
        DeckInfo tDeckInfo = PlayerInfomation.Instance.DeckData[pTeamID];
        
        for (int j = 0; j < tDeckInfo.CardSlot.Count;j++ )
        {
            if (tDeckInfo.CardSlot.ContainsKey(j))
            {
                CardInfo tCardInfo = tDeckInfo.CardSlot[j];
                foreach(KeyValuePair<int,EquipmentInfo> tPair in tCardInfo.Equipments)
                {
                    EquipmentInfo tEquipmentInfo = tPair.Value;
                    if (tEquipmentInfo.CanEvolve)
                    {
                        tCount++;
                    }
                }
            }
        }
        return tCount;
    }
    /// <summary>
    /// 获取背包第一张pID卡牌的SLOT
    /// </summary>
    /// <param name="pID"></param>
    /// <returns></returns>
    public static int CardSlotInBag(int pID)
    {
        // The loop never breaks, so tSlot ends as the bagSlot of the last matching card in
        // enumeration order. It stays -1 when no card matches.
        int tSlot = -1;
        foreach (var cCardInfoPair in PlayerInfomation.Instance.CardData)
        {
            CardInfo c = cCardInfoPair.Value;
            if (pID == c.ID)
            {
                tSlot = c.bagSlot;
            }
        }
        return tSlot;
    }

    /// <summary>
    /// 判断卡牌系列是否在卡牌中,只局限于两层
    /// </summary>
    /// <param name="pID">卡牌ID</param>
    /// <returns></returns>
    public static bool CardIsHaveSomeCard(int pID)
    {
        // Integer division by 1000 groups IDs into a series: 12003 and 12001 both give 12. Any
        // owned card in the same series returns true.
        int tFun = pID / 1000;
        foreach (var tPair in PlayerInfomation.Instance.CardData)
        {
            CardInfo c = tPair.Value;
            if (tFun == c.ID / 1000)//取整除
            {
                return true;
            }
        }
        return false;
    }


    public static bool CardCanCompound(CardInfo pCardInfo)
    {
        // A card can be compounded when its own flag allows it and the player owns no card in the
        // series of the item's MergeId result. ItemData must contain the card's ID.
        if (pCardInfo.CanCompound)
        {
            int MergeID = DataManager.Instance.ItemData[pCardInfo.ID].MergeId;
            if (!CardIsHaveSomeCard(MergeID))
            {
                return true;
            }
        }
        return false;
    }



    /// <summary>
    /// 加载卡牌大图标
    /// </summary>
    /// <param name="pCardInfo"></param>
    public static void LoadBigCardIcon(CardInfo pCardInfo, NGUITexture pNGUITexture)
    {
        // The large image is loaded by the card data's BundleName.
        CardData tCardData = pCardInfo.Data;
        string tIcon = tCardData.BundleName;

        ResourceManager.LoadTexture(pNGUITexture, tIcon);
    }
    /// <summary>
    /// 加载卡牌图片
    /// </summary>
    /// <param name="pCardInfo"></param>
    /// <param name="pCardIcon"></param>
    public static void LoadCardIcon(CardInfo pCardInfo, NGUITexture pCardIcon)
    {
        CardData tCardData = pCardInfo.Data;
        string tIcon = tCardData.BundleName;
        if (pCardInfo.Data.Rarity > 0)
        {
            tIcon = tIcon  + "_"+pCardInfo.Data.Rarity;
        
        }
        // The texture actually loaded is the small icon that GameEnum.GetSmallIcon derives from
        // DataID.
        ResourceManager.LoadTexture(pCardIcon, GameEnum.GetSmallIcon(pCardInfo.DataID));
    }

    public static string GetMissionName(SDailyMissionTrackInfo info)
    {
        // The description is a format string. Texts with a {1} slot receive a target name plus the
        // count. Texts with only {0} receive a single value. Texts with neither are returned
        // unchanged.
        DayMissionData missionData = DataManager.Instance.DayMissionData[info.missionId];
        string missionName = string.Empty;

        string msg = missionData.Description;
        missionName = msg;
        if (missionData.Description.Contains("{1}"))
        {
            // An objectID of 0 means no particular target, so the word "any" fills the name slot.
            if (info.objectID == 0)
            {
                missionName = string.Format(msg, "any", info.Count);
            }
            else if (info.trackType == (int)ETrackType.ETT_MapBasePass
                || info.trackType == (int)ETrackType.ETT_MapPass
                || info.trackType == (int)ETrackType.ETT_PvPFightWin
                || info.trackType == (int)ETrackType.ETT_HopePass
                || info.trackType == (int)ETrackType.ETT_BossFightWin)
            {
                // For map, PVP, hope and boss track types the object is a map ID. Its level name
                // is used when it is known, otherwise the number itself. Track types not listed
                // here keep the raw description.
                int tMapId = info.objectID;
                string mapName = tMapId.ToString();
                if (DataManager.Instance.LevelData.ContainsKey(tMapId))
                {
                    mapName = DataManager.Instance.LevelData[tMapId].Name;
                    missionName = string.Format(msg, mapName, info.Count);
                }
                else
                {
                    missionName = string.Format(msg, mapName, info.Count);
                }
                
            }
            else if (info.trackType == (int)ETrackType.ETT_SkillLevelUp)
            {
                // Skill level-up missions name the skill, falling back to its ID when SkillData
                // lacks it.
                int skillID = info.objectID;
                string skillName = skillID.ToString();
                if (DataManager.Instance.SkillData.ContainsKey(skillID))
                {
                    skillName = DataManager.Instance.SkillData[skillID].Name;
                    missionName = string.Format(msg, skillName, info.Count);
                }
                else
                {
                    missionName = string.Format(msg, skillName, info.Count);
                }

                
            }
        }
        else if (missionData.Description.Contains("{0}"))
        {
            // The VIP-level mission shows the player's current VIP level. Every other single-slot
            // text shows the target count.
            if (info.trackType == (int)ETrackType.ETT_VipLevelNum)
            {
                missionName = string.Format(msg, PlayerInfomation.Instance.VIPLevel);
            }
            else
            {
                missionName = string.Format(msg, info.Count);
            }
        }

        return missionName;
    }

    #region timetranfer

    public static string LeftTime02(int pTime)
    {
        string sLeftTime = string.Empty;

        // Time that has already run out shows zeros. Otherwise minutes are whole total minutes, so
        // the value can pass 59. For example, 75 minutes 5 seconds gives 75 and 5.
        TimeSpan mTime = SyncTime.GetLeftTime(pTime);
        if (mTime.TotalMilliseconds <= 0)
        {
            return string.Format(StringLoc.Loc("tLeftTime02"), 0,0);
        }
        sLeftTime = string.Format(StringLoc.Loc("tLeftTime02"), (int)mTime.TotalMinutes, mTime.Seconds);

        return sLeftTime;
    }
    public static string LeftTime03(int pTime)
    {
        string sLeftTime = string.Empty;

        TimeSpan mTime = SyncTime.GetLeftTime(pTime);
        if (mTime.TotalMilliseconds <= 0)
        {
            return string.Format(StringLoc.Loc("tLeftTime03"), 0, 0, 0);
        }

        // Strictly more than one day shows days, hours and minutes. Otherwise whole total hours,
        // minutes and seconds fill the same three slots. Exactly 24 hours is not more than one
        // day, so it shows as 24 hours.
        if (mTime.TotalDays > 1)
        {
            sLeftTime = string.Format(StringLoc.Loc("tLeftTime03"), (int)mTime.TotalDays, mTime.Hours, mTime.Minutes);
        }
        else if (mTime.TotalHours > 1)
        {
            sLeftTime = string.Format(StringLoc.Loc("tLeftTime03"), (int)mTime.TotalHours, mTime.Minutes, mTime.Seconds);
        }
        else
        {
            sLeftTime = string.Format(StringLoc.Loc("tLeftTime03"), (int)mTime.TotalHours, mTime.Minutes, mTime.Seconds);
        }

        return sLeftTime;
    }

    public static string LeftTime03_Hour(int pTime)
    {
        string sLeftTime = string.Empty;

        // Always shows total hours, minutes and seconds. For example, 2 days 3 hours gives 51
        // hours.
        TimeSpan mTime = SyncTime.GetLeftTime(pTime);
        if (mTime.TotalMilliseconds <= 0)
        {
            return string.Format(StringLoc.Loc("tLeftTime03"), 0, 0, 0);
        }

        if (mTime.TotalDays > 1)
        {
            sLeftTime = string.Format(StringLoc.Loc("tLeftTime03"), (int)mTime.TotalHours, mTime.Minutes, mTime.Seconds);
        }
        else if (mTime.TotalHours > 1)
        {
            sLeftTime = string.Format(StringLoc.Loc("tLeftTime03"), (int)mTime.TotalHours, mTime.Minutes, mTime.Seconds);
        }
        else
        {
            sLeftTime = string.Format(StringLoc.Loc("tLeftTime03"), (int)mTime.TotalHours, mTime.Minutes, mTime.Seconds);
        }

        return sLeftTime;
    }

    public static string TimeToString(long time)
    {
        // Treats time as seconds since 1970-01-01 00:00 with no time-zone conversion, and formats
        // it with the localized pattern "fLastLoginTime".
        string tString = string.Format("{0}", new DateTime(1970, 01, 01, 0, 0, 0, System.DateTimeKind.Unspecified).AddSeconds(time).ToString(StringLoc.Loc("fLastLoginTime")));
        return tString;
    }

    /// <summary>
    /// DetailTimeToString
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string DetailTimeToString(long time)
    {
        // Uses the same epoch conversion, then passes month, day, year, hour, minute and second as
        // format arguments 0 to 5.
        DateTime dt = new DateTime(1970, 01, 01, 0, 0, 0, System.DateTimeKind.Unspecified).AddSeconds(time);

        string tString = string.Format(StringLoc.Loc("fDetailLastLoginTime"), dt.Month, dt.Day, dt.Year,dt.Hour,dt.Minute,dt.Second);
        return tString;
    }

   
    #endregion

    /// <summary>
    /// 获取邮件数量
    /// </summary>
    public static int GetNewMail()
    {
        // Counts the mails whose state value is 0.
        int count = 0;
        foreach (var tPair in PlayerInfomation.Instance.Mails)
        {
            SMailInfo tMail = tPair.Value;

            if (tMail.state.Get() == 0)
            {
                count += 1;
            }
        }
        return count;
    }

    public static string GetMailTitle(SMailInfo pSMailInfo)
    {
        string tTitleString = DataManager.Instance.MailData[0].Title;
        // Mails of type 0 take their title from MailData, keyed by the "type" field in the JSON
        // content, and fall back to entry 0. Every other mail type gets the localized inbox title.
        // MailData must contain key 0.
        if (pSMailInfo.type.Get() == 0)
        {
            JSONObject result = JSONConvert.DeserializeObject(pSMailInfo.content);
            if (result.ContainsKey("type"))
            {
                int type = int.Parse(result["type"].ToString().Trim());
                if (DataManager.Instance.MailData.ContainsKey(type))
                {
                    tTitleString = DataManager.Instance.MailData[type].Title;
                }
            }
        }
        else
        {
            tTitleString = StringLoc.Loc("mInboxTitle");
        }
        return tTitleString;
    
    }
    public static string GetSystemFrom(SMailInfo pSMailInfo)
    {
        return StringLoc.Loc("tFromSystem");
    }
  
    public static string GetSystemMailContent(SMailInfo pSMailInfo)
    {
        string pMailContent = DataManager.Instance.MailData[0].Content;

        JSONObject result = JSONConvert.DeserializeObject(pSMailInfo.content);
        // The content defaults to MailData[0]. A "type" field selects the template, and any
        // exception while parsing or formatting falls back to that default after logging.
        if (result.ContainsKey("type"))
        {
            try
            {
                int type = int.Parse(result["type"].ToString().Trim());
                if (DataManager.Instance.MailData.ContainsKey(type))
                {
                    MailData tMailData = DataManager.Instance.MailData[type];

                    string msg = tMailData.Content;
                    int iNum = tMailData.Num;
                    // A template with Num 0, or no parameter kinds in p, is used as written.
                    if (iNum == 0 || tMailData.p == null)
                    {
                        pMailContent = tMailData.Content;
                    }
                    else
                    {
                        // Each placeholder i reads the JSON key "p1", "p2" and so on, and is
                        // resolved by the kind in p[i]. The array p needs at least Num entries.
                        string[] resultStr = new string[iNum];
                        for (int i = 0; i < resultStr.Length; i++)
                        {
                            resultStr[i] = ParseMail(tMailData.p[i], "p" + (i + 1), result);
                        }
                        // Only one to four arguments are formatted. With more, the content stays
                        // at the default template.
                        if (resultStr.Length == 1)
                        {
                            pMailContent = string.Format(msg, resultStr[0]);
                        }
                        else if (resultStr.Length == 2)
                        {
                            pMailContent = string.Format(msg, resultStr[0], resultStr[1]);
                        }
                        else if (resultStr.Length == 3)
                        {
                            pMailContent = string.Format(msg, resultStr[0], resultStr[1], resultStr[2]);
                        }
                        else if (resultStr.Length == 4)
                        {
                            pMailContent = string.Format(msg, resultStr[0], resultStr[1], resultStr[2], resultStr[3]);
                        }
                       
                    }

                }
            }
            catch (Exception)
            {
                Debug.LogError("Error:" + pSMailInfo.content);
                pMailContent = DataManager.Instance.MailData[0].Content;
            }
            

        }
        else
        {
            Debug.LogError("can find Type" + pSMailInfo.content);
        }
        
        return pMailContent;
 
    }
    /// <summary>
    /// Turns one JSON parameter into display text by kind: 1 is raw text, 2 is a map name, 3 a card
    /// name, 4 an equipment name, 5 an item name and 6 a raid monster's card name. Unknown kinds
    /// give an empty string.
    /// </summary>
    private static string ParseMail(int type, string index, JSONObject result)
    {
        string tParseString = string.Empty;
        if (type == 1)
        {
            tParseString = ParseMailContent(type, index, result);
        }
        else if (type == 2)
        {
            tParseString = ParseMailMapName(type, index, result);
        }
        else if (type == 3)
        {
            tParseString = ParseMailCardName(type, index, result);
        }
        else if (type == 6)
        {
            tParseString = ParseMailRaidName(type, index, result);
        }
        else if (type == 4)
        {
            tParseString = ParseMailEquipmentName(type, index, result);
        }
        else if (type == 5)
        {
            tParseString = ParseMailProName(type, index, result);
        }
        return tParseString;
    }
    /// <summary>
    /// Returns the JSON value as text, or an empty string when the key is absent. The name lookups
    /// below also return empty for an absent key.
    /// </summary>
    private static string ParseMailContent(int pID, string index, JSONObject result)
    {
        string tContent = string.Empty;
        if (result.ContainsKey(index))
        {
            tContent = result[index].ToString();
        }
        return tContent;
    }
    /// <summary>
    /// An unknown map ID gives the literal "Error Map ID". A non-numeric value throws from
    /// int.Parse and is caught by GetSystemMailContent.
    /// </summary>
    private static string ParseMailMapName(int pID, string index, JSONObject result)
    {
        string tContent = string.Empty;
        if (result.ContainsKey(index))
        {
            int tMapId = int.Parse(result[index].ToString());
            if (DataManager.Instance.LevelData.ContainsKey(tMapId))
            {
                LevelData tLevelData = DataManager.Instance.LevelData[tMapId];
                tContent = tLevelData.Name;
            }
            else
            {
                tContent = "Error Map ID";
            }
            
        }
        return tContent;
    }
    private static string ParseMailCardName(int pID, string index, JSONObject result)
    {
        string tContent = string.Empty;
        if (result.ContainsKey(index))
        {
            int iCardID = int.Parse(result[index].ToString());
            if (DataManager.Instance.CardData.ContainsKey(iCardID))
            {
                CardData pCardData = DataManager.Instance.CardData[iCardID];
                tContent = pCardData.Name;
            }
            else
            {
                tContent = "Error Card ID:" + iCardID;
            }
        }
        return tContent;
    }
    /// <summary>
    /// The number is first treated as a monster ID whose CardID names the card. If that fails, it
    /// is treated as a card ID directly. If both fail, the result is an empty string.
    /// </summary>
    private static string ParseMailRaidName(int pID, string index, JSONObject result)
    {
        string tContent = string.Empty;
        if (result.ContainsKey(index))
        {
            int iCardID = int.Parse(result[index].ToString());
            if (DataManager.Instance.MonsterData.ContainsKey(iCardID))
            {
                int cardID = DataManager.Instance.MonsterData[iCardID].CardID;
                if (DataManager.Instance.CardData.ContainsKey(cardID))
                {
                    tContent = DataManager.Instance.CardData[cardID].Name;
                    return tContent;
                }
            }
            if (DataManager.Instance.CardData.ContainsKey(iCardID))
            {
                return DataManager.Instance.CardData[iCardID].Name;
            }
        }
        return tContent;
    }
    private static string ParseMailEquipmentName(int pID, string index, JSONObject result)
    {
        string tContent = string.Empty;
        if (result.ContainsKey(index))
        {
            int iEquipID = int.Parse(result[index].ToString());
            if (DataManager.Instance.EquipmentData.ContainsKey(iEquipID))
            {
                EquipmentData pEqipmentData = DataManager.Instance.EquipmentData[iEquipID];
                tContent = pEqipmentData.Name;
            }
            else
            {
                tContent = "Error Card ID";
            }
        }
        return tContent;
    }
    /// <summary>
    /// The item table is indexed without a key check, so an unknown ID throws and lands in
    /// GetSystemMailContent's catch.
    /// </summary>
    private static string ParseMailProName(int pID, string index, JSONObject result)
    {
        string tContent = string.Empty;
        if (result.ContainsKey(index))
        {
            int iBuffID = int.Parse(result[index].ToString());
            UseItemData pUseItemData = DataManager.Instance.ItemData[iBuffID];
            tContent = pUseItemData.Name;
        }
        return tContent;
    }

    public static bool TestInfoIsMax(int m_EKeyType)
    {
        // Returns true only when an entry exists for the key and its getnum equals totalnum
        // exactly.
        if (PlayerInfomation.Instance.KeyValueRMap.ContainsKey(m_EKeyType))
        {
            keyValueInfo tInfo = PlayerInfomation.Instance.KeyValueRMap[m_EKeyType];
            if (tInfo.getnum == tInfo.totalnum)
            {

                return true;

            }

        }

        return false;
    }

    /// <summary>
    /// 文字颜色显示，卡牌分品质是从1-5星 1-2白色，3绿色，4蓝色,5紫色的
    /// </summary>
    /// <param name="tCardInfo"></param>
    /// <returns></returns>
    public static string GetCardNameColor(CardInfo tCardInfo)
    {
        // Returns the localized color string for rarity 1 to 5, with 1 and 2 sharing one. Any
        // other rarity gives an empty string. GetEquipmentNameColor below applies the same table
        // to equipment.
        string tString = string.Empty;
        if (tCardInfo.Data.Rarity == 1 || tCardInfo.Data.Rarity == 2)
        {
            tString = StringLoc.Loc("tOneOrTwoStarColor");
        }
        else if (tCardInfo.Data.Rarity == 3)
        {
            tString = StringLoc.Loc("tThreeStarColor");
        }
        else if (tCardInfo.Data.Rarity == 4)
        {
            tString = StringLoc.Loc("tFourStarColor");
        }
        else if (tCardInfo.Data.Rarity == 5)
        {
            tString = StringLoc.Loc("tFiveStarColor");
        }
        return tString;
    }

    public static string GetEquipmentNameColor(EquipmentInfo tEquipmentInfo)
    {
        {
            string tString = string.Empty;
            if (tEquipmentInfo.Data.Rarity == 1 || tEquipmentInfo.Data.Rarity == 2)
            {
                tString = StringLoc.Loc("tOneOrTwoStarColor");
            }
            else if (tEquipmentInfo.Data.Rarity == 3)
            {
                tString = StringLoc.Loc("tThreeStarColor");
            }
            else if (tEquipmentInfo.Data.Rarity == 4)
            {
                tString = StringLoc.Loc("tFourStarColor");
            }
            else if (tEquipmentInfo.Data.Rarity == 5)
            {
                tString = StringLoc.Loc("tFiveStarColor");
            }
            return tString;
        }
    }

    /// <summary>
    /// Values count upward from 0 in declaration order. FindVip, ShowTip, PoupUpVipBuyItemNeedMoney
    /// and GetVIPMaxNum each handle their own subset.
    /// </summary>
    public enum VIPTYPE
    {
        eVIPTYPE_BossBuyNum=0,//次数boss战购买次数

        eVIPTYPE_ArenaAttackNum,//次数竞技场

        eVIPTYPE_HardNum,//次数困难本

        eVIPTYPE_LostIslandReset,//次数迷失岛重置次数
        eVIPTYPE_LostIslandReward,//次数迷失岛宝箱总数
        eVIPTYPE_ShortTimeCoin,//时效金币

        eVIPTYPE_ShortTimeGold,//时效金币
        eVIPTYPE_Purge, //清扫 主线扫荡
        eVIPTYPE_BuyHopeNum,//购买体力

        eVIPTYPE_TouchStone,//购买点金

        eVIPTYPE_VipShop,//购买VIPgoods商店限购次数

        eVIPTYPE_PurgeTicket
    }
    public static bool FindVip(VIPTYPE pVIPTYPE)
    {
        // Compares the limit granted by the player's VIP level against the purchases used so far,
        // and returns true while at least one remains. The sweep type needs Sweeping to equal 2.
        // Any type not matched by a check returns false.
        VIPnewVIPData pData = DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel];
        if (pVIPTYPE == VIPTYPE.eVIPTYPE_BossBuyNum)
        {
            if (pData.RaidbossNum > PlayerInfomation.Instance.BossBuyNum)
            {
                return true;
            }
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_ArenaAttackNum)
        {
            if (pData.ArenaAttackNum > PlayerInfomation.Instance.PvpBuyNum)
            {
                return true;
            }
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_BuyHopeNum)
        {
            if (pData.BuyHopeNum > PlayerInfomation.Instance.HopeBuyNum)
            {
                return true;
            }
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_LostIslandReset)
        {
            if (pData.LsReset > PlayerInfomation.Instance.resetNum)
            {
                return true;
            }
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_HardNum)
        {
            
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_Purge)
        {
            if (pData.Sweeping == 2)
            {
                return true;
            }
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_TouchStone)
        {
            if (pData.TouchStone > PlayerInfomation.Instance.CoinBuy)
            {
                return true;
            }
        }
        return false;
    }
    public static void ShowTip(VIPTYPE pVIPTYPE)
    {
        // For each supported type, finds the first VIP level in dictionary enumeration order whose
        // limit is above the current one. It then offers to recharge the remaining spend, or shows
        // the VIP-limit popup when none is found.
        VIPnewVIPData pData = DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel];
        int tNeedMoney = 0;
        int NextVipLevel = 0;
        if (pVIPTYPE == VIPTYPE.eVIPTYPE_BossBuyNum)
        { 
            int tNextNum = 0;
            foreach (KeyValuePair<int, VIPnewVIPData> pPair in DataManager.Instance.VIPnewVIPData)
            {
                if (pPair.Value.RaidbossNum > pData.RaidbossNum)
                {
                    VIPLevelData pVIPLevelData = DataManager.Instance.VIPLevelData[pPair.Key];
                    // The money still needed is the target level's SpendMoney minus the player's
                    // VIPGold. For example, 500 minus 320 gives 180.
                    tNeedMoney = pVIPLevelData.SpendMoney - PlayerInfomation.Instance.VIPGold;
                    NextVipLevel = pPair.Key;
                    tNextNum = pPair.Value.RaidbossNum;
                    break;
                }
            }
            // A NextVipLevel of 0 is read as "no higher level found", so a VIP level keyed 0 can
            // never be offered as the target.
            if (NextVipLevel!=0)
            { 
                string tContent = string.Format(StringLoc.Loc("tVIPBuyBossNumTips"), tNeedMoney, NextVipLevel, tNextNum);
                PanelManagerCtrl.ShowConfirm(tContent, VipRecharge);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tVIpLimit"));
            }
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_ArenaAttackNum)
        {
            int tNextNum = 0;
            foreach (KeyValuePair<int, VIPnewVIPData> pPair in DataManager.Instance.VIPnewVIPData)
            {
                if (pPair.Value.ArenaAttackNum > pData.ArenaAttackNum)
                {
                    VIPLevelData pVIPLevelData = DataManager.Instance.VIPLevelData[pPair.Key];
                    tNeedMoney = pVIPLevelData.SpendMoney - PlayerInfomation.Instance.VIPGold;
                    NextVipLevel = pPair.Key;
                    tNextNum = pPair.Value.ArenaAttackNum;
                    break;
                }
            }
            if (NextVipLevel != 0)
            {
                string tContent = string.Format(StringLoc.Loc("tVIPBuyArenaNumTips"), tNeedMoney, NextVipLevel, tNextNum);
                PanelManagerCtrl.ShowConfirm(tContent, VipRecharge);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tVIpLimit"));
            }

        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_BuyHopeNum)
        {
            int tNextNum = 0;
            foreach (KeyValuePair<int, VIPnewVIPData> pPair in DataManager.Instance.VIPnewVIPData)
            {
                if (pPair.Value.BuyHopeNum > pData.BuyHopeNum)
                {
                    VIPLevelData pVIPLevelData = DataManager.Instance.VIPLevelData[pPair.Key];
                    tNeedMoney = pVIPLevelData.SpendMoney - PlayerInfomation.Instance.VIPGold;
                    NextVipLevel = pPair.Key;
                    tNextNum = pPair.Value.BuyHopeNum;
                    break;
                }
            }
            if (NextVipLevel != 0)
            {
                string tContent = string.Format(StringLoc.Loc("tVIPBuyHopeTips"), tNeedMoney, NextVipLevel, tNextNum);
                PanelManagerCtrl.ShowConfirm(tContent,  VipRecharge);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tVIpLimit"));
            }
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_LostIslandReset)
        {
            int tNextNum = 0;
            foreach (KeyValuePair<int, VIPnewVIPData> pPair in DataManager.Instance.VIPnewVIPData)
            {
                if (pPair.Value.LsReset > pData.LsReset)
                {
                    VIPLevelData pVIPLevelData = DataManager.Instance.VIPLevelData[pPair.Key];
                    tNeedMoney = pVIPLevelData.SpendMoney - PlayerInfomation.Instance.VIPGold;
                    NextVipLevel = pPair.Key;
                    tNextNum = pPair.Value.LsReset;
                    break;
                }
            }
            if (NextVipLevel != 0)
            {
                string tContent = string.Format(StringLoc.Loc("tVIPLSIslandResetNum"), tNeedMoney, NextVipLevel, tNextNum);
                PanelManagerCtrl.ShowConfirm(tContent,  VipRecharge);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tVIpLimit"));
            }
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_HardNum)
        {
            int tNextNum = 0;
            foreach (KeyValuePair<int, VIPnewVIPData> pPair in DataManager.Instance.VIPnewVIPData)
            {
                if (pPair.Value.HardNum > pData.HardNum)
                {
                    VIPLevelData pVIPLevelData = DataManager.Instance.VIPLevelData[pPair.Key];
                    tNeedMoney = pVIPLevelData.SpendMoney - PlayerInfomation.Instance.VIPGold;
                    NextVipLevel = pPair.Key;
                    tNextNum = pPair.Value.HardNum;
                    break;
                }
            }
            if (NextVipLevel != 0)
            {
                string tContent = string.Format(StringLoc.Loc("tVIPHardNum"), tNeedMoney, NextVipLevel, tNextNum);
                PanelManagerCtrl.ShowConfirm(tContent, VipRecharge);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tVIpLimit"));
            }
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_TouchStone)
        {
            int tNextNum = 0;
            foreach (KeyValuePair<int, VIPnewVIPData> pPair in DataManager.Instance.VIPnewVIPData)
            {
                if (pPair.Value.TouchStone > pData.TouchStone)
                {
                    VIPLevelData pVIPLevelData = DataManager.Instance.VIPLevelData[pPair.Key];
                    tNeedMoney = pVIPLevelData.SpendMoney - PlayerInfomation.Instance.VIPGold;
                    NextVipLevel = pPair.Key;
                    tNextNum = pPair.Value.TouchStone;
                    break;
                }
            }
            if (NextVipLevel != 0)
            {
                string tContent = string.Format(StringLoc.Loc("tTouchStone"), tNeedMoney, NextVipLevel, tNextNum);
                PanelManagerCtrl.ShowConfirm(tContent,  VipRecharge);
            }
            else
            {
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tVIpLimit"));
            }
        }
    }


    /// <summary>
    /// Used as the confirm callback for the VIP tips: OK closes the current dialog and opens
    /// recharge, and any other result does nothing.
    /// </summary>
    static  void VipRecharge(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {
            MenuObject.Instance.On_CloseDlg();
            PanelManagerCtrl.ShowDialog("Recharge_Dlg");
        }
    }

    public static string PoupUpVipBuyItemNeedMoney(VIPTYPE pVIPTYPE)
    {
        string tString = string.Empty;
        // The price of the next purchase comes from the conversion entry of the matching type
        // whose Num equals purchases made plus one. The price stays 0 if there is none. The
        // purchases left are the VIP maximum minus those used: for example, max 5 with 2 used
        // leaves 3.
        if (pVIPTYPE == VIPTYPE.eVIPTYPE_ArenaAttackNum)
        {
            int tMoney = 0;
            foreach (KeyValuePair<int, ConversionNumChangeData> pPair in DataManager.Instance.ConversionNumChangeData)
            {
                if (pPair.Value.Type == (int)ConversionNumType.JingJi)
                {
                    if (PlayerInfomation.Instance.PvpBuyNum + 1 == pPair.Value.Num)
                    {
                        tMoney = pPair.Value.NeedGold;
                        break;
                    }
                }
            }
            int NextNum = GetVIPMaxNum(pVIPTYPE) - PlayerInfomation.Instance.PvpBuyNum;
            tString = string.Format(StringLoc.Loc("tBuyArenaNumTips"), tMoney, NextNum);
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_BossBuyNum)
        {
            int tMoney = 0;
            foreach (KeyValuePair<int, ConversionNumChangeData> pPair in DataManager.Instance.ConversionNumChangeData)
            {
                if (pPair.Value.Type == (int)ConversionNumType.Boss)
                {
                    if (PlayerInfomation.Instance.BossBuyNum + 1 == pPair.Value.Num)
                    {
                        tMoney = pPair.Value.NeedGold;
                        break;
                    }
                }
            }
            int NextNum = GetVIPMaxNum(pVIPTYPE)-PlayerInfomation.Instance.BossBuyNum;
            tString = string.Format(StringLoc.Loc("tBuyBossNumTips"), tMoney, NextNum);
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_BuyHopeNum)
        {
            int tMoney = 0;
            foreach (KeyValuePair<int, ConversionNumChangeData> pPair in DataManager.Instance.ConversionNumChangeData)
            {
                if (pPair.Value.Type == (int)ConversionNumType.XinXing)
                {
                    if (PlayerInfomation.Instance.HopeBuyNum + 1 == pPair.Value.Num)
                    {
                        tMoney = pPair.Value.NeedGold;
                        break;
                    }
                }
            }
            int NextNum = GetVIPMaxNum(pVIPTYPE) - PlayerInfomation.Instance.HopeBuyNum;
            tString = string.Format(StringLoc.Loc("tBuyHopeNumTips"), tMoney, NextNum);
        }
        else if (pVIPTYPE == VIPTYPE.eVIPTYPE_LostIslandReset)
        {
            int tMoney = 0;
            foreach (KeyValuePair<int, ConversionNumChangeData> pPair in DataManager.Instance.ConversionNumChangeData)
            {
                if (pPair.Value.Type == (int)ConversionNumType.IslantReset)
                {
                    if (PlayerInfomation.Instance.resetNum + 1 == pPair.Value.Num)
                    {
                        tMoney = pPair.Value.NeedGold;
                        break;
                    }
                }
            }
            int NextNum = GetVIPMaxNum(pVIPTYPE) - PlayerInfomation.Instance.resetNum;
            tString = string.Format(StringLoc.Loc("tBuyLostislandTips"), tMoney, NextNum);
        }
        return tString;
    }
    /// <summary>
    /// Reads the per-level limit for the player's current VIP level. Types without a field here log
    /// an error and return 0.
    /// </summary>
    public static int GetVIPMaxNum(VIPTYPE pVIPType)
    {
        if (pVIPType == VIPTYPE.eVIPTYPE_ArenaAttackNum)
        {
            return DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].ArenaAttackNum;
        }
        else if (pVIPType == VIPTYPE.eVIPTYPE_HardNum)
        {
            return DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].HardNum;
        }
        else if (pVIPType == VIPTYPE.eVIPTYPE_LostIslandReset)
        {
            return DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].LsReset;
        }
        else if (pVIPType == VIPTYPE.eVIPTYPE_ShortTimeGold)
        {
            return DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].GoldShortTime;
        }
        else if (pVIPType == VIPTYPE.eVIPTYPE_BuyHopeNum)
        {
            return DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].BuyHopeNum;
        }
        else if (pVIPType == VIPTYPE.eVIPTYPE_TouchStone)
        {
            return DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].TouchStone;
        }
        else if (pVIPType == VIPTYPE.eVIPTYPE_VipShop)
        {
            return DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].VipShop;
        }
        else if (pVIPType == VIPTYPE.eVIPTYPE_BossBuyNum)
        {
            return DataManager.Instance.VIPnewVIPData[PlayerInfomation.Instance.VIPLevel].RaidbossNum;
        }
        else {

            LogManager.Log_Error("VIP Type Error");
        
        }
        return 0;
    }
    public static void OnNoEnoughCoinLinshi()
    {
        // Shows the not-enough-coin message with a button that opens the coin exchange dialog on
        // OK. This variant leaves the current dialog open.
        EServerErrorType tType = new EServerErrorType((int)EServerErrorType.NotEnoughCoin);
        PanelManagerCtrl.ShowConfirm(EServerErrorTypeLoc.GetLocalizedString(tType), StringLoc.Loc("tGetMoneyCoin"), StringLoc.Loc("OK"), ShowTouchStonelingshi);
    }
    static void ShowTouchStonelingshi(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowDialog("TouchStone_Dlg");
        }
    }
    public static void OnNoEnoughCoin()
    {
        EServerErrorType tType = new EServerErrorType((int)EServerErrorType.NotEnoughCoin);
        PanelManagerCtrl.ShowConfirm(EServerErrorTypeLoc.GetLocalizedString(tType), StringLoc.Loc("tGetMoneyCoin"), StringLoc.Loc("OK"), ShowTouchStone);
    }
    static void ShowTouchStone(PopupEndResult Result)
    {
        // Unlike the variant above, the current dialog is closed whatever the player answered. The
        // gold callback below does the same before opening recharge.
        MenuObject.Instance.On_CloseDlg();
        if (Result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowDialog("TouchStone_Dlg");
        }
    }
    public static void OnNoEnoughGold()
    {
        EServerErrorType tType = new EServerErrorType((int)EServerErrorType.NotEnoughGold);
        PanelManagerCtrl.ShowConfirm(EServerErrorTypeLoc.GetLocalizedString(tType), StringLoc.Loc("tGetMoneyGold"), StringLoc.Loc("OK"), onLessGoldPopupOpenCharge);
    }
    static void onLessGoldPopupOpenCharge(PopupEndResult Result)
    {
        MenuObject.Instance.On_CloseDlg();
        if (Result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowDialog("Recharge_Dlg");
        }
    }
    //领取新手在线礼包，在线奖励，等级奖励，成长奖励小红点
    #region
    public static bool GetOnlineState()//领取新手在线礼包，在线奖励小红点
    {
        // Each of these red-dot checks returns true at the first pending reward it meets. An
        // online reward is pending when it is finished but not yet collected. A null reward record
        // gives false.
        bool tFlag = false;
        if (PlayerInfomation.Instance.OnlineRewardInfo == null)
        {
            return false;
        }
        foreach (KeyValuePair<int, SOnlineOneRewardInfo> pPari in PlayerInfomation.Instance.OnlineRewardInfo.rewardinfo)
        {
            SOnlineOneRewardInfo pRewardInfo = pPari.Value;
            {
                if (pRewardInfo.OnlineOneRewardInfoSimple.finishflag && !pRewardInfo.OnlineOneRewardInfoSimple.getflag)
                {
                    tFlag = true;
                    return tFlag;
                }
            }
        }
        return tFlag;
    }
    public static bool GetLevelUpdState()//领取升级奖励
    {
        bool tFlag = false;

        // A level-up reward is pending while its flag equals eNoReceive.
        foreach (KeyValuePair<int, SLevelupReward> pPari in PlayerInfomation.Instance.LevelupReward)
        {
            SLevelupReward pSLevelupReward = pPari.Value;
            {
                if (pSLevelupReward.LevelupRewardInfo.flag == (int)eLevelRewardFlag.eNoReceive)
                {
                    tFlag = true;
                    return tFlag;
                }
            }
        }
        return tFlag;
    }

    public static bool GetAchievementState()//领取成长奖励小红点
    {
        bool tFlag = false;
        // Any false entry in AchievementRewardFlag counts as a pending growth reward.
        foreach (KeyValuePair<int, bool> pPari in PlayerInfomation.Instance.AchievementRewardFlag)
        {
            {
                if (pPari.Value == false)
                {
                    tFlag = true;
                    return tFlag;
                }
            }
        }
        return tFlag;
    }

    public static bool GetDayReWardState()//领取每日奖励小红点
    {
        bool tFlag = false;

        if (PlayerInfomation.Instance.DayRewrad == null)
        {
            return false;
        }
        // The loop runs over as many indexes as itemInfoSimpleMap has entries, reading
        // dayRewardStatusVec at each one. A status of 1 lights the dot, so the vector needs at
        // least that many entries.
        for (int i = 0; i < (int)PlayerInfomation.Instance.DayRewrad.itemInfoSimpleMap.Count; i++)
        {
            if (PlayerInfomation.Instance.DayRewrad.DayRewardSimple.dayRewardStatusVec[i]==1)
            {
                    tFlag = true;
                    return tFlag;
            }
        }
        return tFlag;
    }

    public static bool MissionRewardstate()
    {
        bool tFlag = false;
        // True when any daily mission is in the EMS_REWARD state.
        foreach (KeyValuePair<int, SDailyMissionTrackInfo> pPair in PlayerInfomation.Instance.DailyMissionInfo)
        {
            SDailyMissionTrackInfo SMissionTrackInfo = pPair.Value;
            if (SMissionTrackInfo.state == (int)EMissionStatus.EMS_REWARD)
            {
        
                tFlag = true;
                break;
            
            }
        }



    
        return tFlag;
    }
    #endregion


    public static string FriendNickName(string account)
    {
        // Shows the friend's nickname when the account is a friend, otherwise the raw account
        // string.
        if ( PlayerInfomation.Instance.FriendDict.ContainsKey(account) )
        {
            return PlayerInfomation.Instance.FriendDict[account].Nickname;
        }
        return account;
    
    }

    public static bool CanFriendRecv(PlayerInfo Info)
    {
        // A friend gift can be received when it has a positive value, the login server time is
        // still before recvTime, and the player's received count is below the energy cap.
        // HaveFriendReve below applies the first two tests without the cap.
        bool tHasRecv = Info.recvValue > 0 && SyncTime.GetLoginServerTime() < Info.recvTime;
        bool tFriendRecv = tHasRecv && PlayerInfomation.Instance.RecvHopeNum < GameEnum.GetEnergyMax;
        return tFriendRecv;
    }

    public static bool HaveFriendReve(PlayerInfo Info)
    {
        bool tHasRecv = Info.recvValue > 0 && SyncTime.GetLoginServerTime() < Info.recvTime;
        return tHasRecv;
    }

    public static bool IsCorrectDataForPVE(int pID)
    {
        // True only when the per-day PVE record exists and contains the map ID.
        if (PlayerInfomation.Instance.pveMapCountInfo == null)
        {
            return false;

        }
        if (!PlayerInfomation.Instance.pveMapCountInfo.dayPveMap.ContainsKey(pID))
        {
            return false;
 
        }
        return true;
    
    }
    public static void SetLabelNum(int pNum, int pMax, NGUILabel pLabel)
    {
        if (pLabel == null)
        {
            return;
        }
        // Uses NGUI color tags: the count turns green once it reaches pMax and red below it, and
        // [-] restores the previous color before "/max".
        if (pNum >= pMax)
        {
            pLabel.text = string.Format("[00ff00]{0}[-]/{1}", pNum, pMax);
        }
        else
        {
            pLabel.text = string.Format("[ff0000]{0}[-]/{1}", pNum, pMax);
        }
    
    }
    public static bool OpenExpedition()
    {
        if (PlayerInfomation.Instance.Level >= GameEnum.OPEN_Expedition_LEVEL)
        {
            return true;
        }

        string tContent = string.Format(StringLoc.Loc("tTip_LockExpexitionForLevel"), GameEnum.OPEN_Expedition_LEVEL);
        PanelManagerCtrl.ShowPopup(tContent);
        return false;
    }
    public static bool OpenMine()
    {
        if (PlayerInfomation.Instance.Level >= GameEnum.OPEN_Mine_LEVEL)
        {
            return true;
        }

        string tContent = string.Format(StringLoc.Loc("tTip_LockMineForLevel"), GameEnum.OPEN_Mine_LEVEL);
        PanelManagerCtrl.ShowPopup(tContent);
        return false;
    }
    
    
    
    //装备全部对应是对应XXXB字符
    public static void InitElement(int pElement, NGUISprite pSprite)
    {
        //装备品质对应spritename
        if (pElement == 1)
        {
            pSprite.spriteName = "E1b";
        }
        else if (pElement == 2)
        {
            pSprite.spriteName = "E2b";
        }
        else if (pElement == 3)
        {
            pSprite.spriteName = "E3b";
        }
        else if (pElement == 4)
        {
            pSprite.spriteName = "E4b";
        }
        // Elements 1 to 4 map to their sprite names. Any other value keeps whatever sprite was
        // already set, but the size is still reset to pixel-perfect.
        pSprite.MakePixelPerfect();
    }        

    public static bool IsFinishedExpedition(SExpeditionTask pInfo)
    {
        // A task counts as finished once the system time passes timeout minus 2, in the same units
        // as timeout. For example, timeout 1000 is finished at time 999.
        bool tCorrectTime = pInfo.timeout-2 < SyncTime.GetSystemTimeLong();

        return tCorrectTime;
    }

    /// <summary>
    /// 根据品质排序
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static int SortCardForRarity(CardInfo a,CardInfo b)
    {
        // A Comparison for List.Sort that orders cards by rarity, lowest first. Equal rarity gives
        // 0.
        if (a.Data.Rarity> b.Data.Rarity)
        {
            return 1;

        }

        else if (a.Data.Rarity < b.Data.Rarity)
        {
            return -1;

        }
        return 0;
    
    }

    public static int SortCard(CardInfo a, CardInfo b)
    {
        if (a.Data.Rarity > b.Data.Rarity)
        {
            return 1;

        }

        else if (a.Data.Rarity < b.Data.Rarity)
        {
            return -1;

        }
        else
        {
            // With equal rarity, cards are ordered by Element, lowest first. Cards equal in both
            // give 0.
            if (a.Data.Element > b.Data.Element)
            {
                return 1;

            }

            else if (a.Data.Element < b.Data.Element)
            {
                return -1;

            }
        }
        return 0;
    }


}
