/*
 * Holds shared game constants and small lookup helpers. These include enums tied to the server's
 * item and attribute numbers; currency, bag, map, unlock-level and mission-tracking ids; and
 * assorted tunables. Most values are static fields rather than consts, which lets LoadConfig
 * overwrite the expedition and mine-search values from the _config text resource. Code that reads
 * them before that call sees the defaults written here. GetMoneyType turns a currency id into an
 * inline icon tag for labels, GetSmallIcon builds a card's small-portrait atlas name from its card
 * data, and isCurrency checks whether an item id falls in the currency range.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
public class GameEnum
{
    /// <summary>
    /// Card elements, numbered as the element column and EMT_TYPE (1 water ... 4).
    /// </summary>
    public enum ELEMENT { Aqua = 1, Blaze = 2, Nature = 3, Light = 4 }

    /// <summary>
    /// Menu_Main stands for the main (PvE) team, deck 1, where it is passed as a team id.
    /// </summary>
    public static class ReturnMenuType { public const int Menu_Main = 1; }

    /// <summary>
    /// Item kinds as the server's SItemType numbers them.
    /// </summary>
    public enum ItemType
    {
        CARD = SItemType.SITEMTYPE_Card, EQUIPMENT = SItemType.SITEMTYPE_Equipment,
        EQUIPMENT_FRAGMENT = SItemType.SITEMTYPE_EquipmentSplit, CARD_FRAGMENT = SItemType.SITEMTYPE_CardSplit
    }

    /// <summary>
    /// Item attribute ids as the server's SItemAttribTypeEnum numbers them.
    /// </summary>
    public enum ATTRIBUTE_FLAG
    {
        Flag_Card_MaxHpRising = SItemAttribTypeEnum.SITEMATTR_HP, Flag_Card_AtkRising = SItemAttribTypeEnum.SITEMATTR_ATK,
        Flag_Card_DefRising = SItemAttribTypeEnum.SITEMATTR_DEF, Flag_Card_Exp = SItemAttribTypeEnum.SITEMATTR_EXP,
        Flag_Card_PVP_UsedTime = SItemAttribTypeEnum.SITEMATTR_PVPCOOLDOWNTIME, Flag_Card_MaxHpRatio = SItemAttribTypeEnum.SITEMATTR_HPRate,
        Flag_Card_AtkRatio = SItemAttribTypeEnum.SITEMATTR_ATKRate, Flag_Card_DefRatio = SItemAttribTypeEnum.SITEMATTR_DEFRate,
        Flag_CardUsedTime = SItemAttribTypeEnum.SITEMATTR_LostIslandTime
    }

    public const float PanelSwitchDuration = 0.5f;
    public const float PanelMoveDuration = 0.3f;
    public const float EnhanceMax = 0.45f;
    public const char MULTI = '×';
    public const int CARD_EXP = 1;
    public const int CARD_EXPID01 = 4001100;
    public const int CARD_EXPID02 = 4002100;
    public const int CARD_EXPID03 = 4003100;

    public const int MoneyType_Coin = 1;
    public const int MoneyType_Gold = 2;
    public const int MoneyType_ArenaCoin = 3;
    public const int MoneyType_Boss = 4;
    public const int MoneyType_LostIsland = 5;

    public static int BAG_Other = -1;
    public static int BAG_CARD = 2;
    public static int BAG_BANK = 3;
    public static int BAG_EQUIPMENT = 4;


    public static string[] ItemSmallIcon = { "[exp1]", "[exp2]", "[exp3]" };
    /// <summary>
    /// Six inline color tags in NGUI's bracketed form, chosen by index at the call site.
    /// </summary>
    public static string[] BossColorString = { "[89FF70]", "[009149]", "[FFF030]", "[c16c00]", "[c399fd]", "[7f3dfd]" };
    public static string worldBossColor = "[ff0000]";


    public static int FirstMapID = 10101;
    public static int FirstMapIDHard = 20101;
    public static int NewPlayerMapID = 10103;
    public static int MaxEquipmentEvolve = 10;//装备最大星级
    public static int SweepTicketID = 9999;//扫荡券ID
    public static int LimitUpgradeLevel = 6;
    public static int LimitUpgradeSkll = 7;
    public static string HomePost = "Poster";
    public static string RechargePost = "RechargePoster";
    public static string PROMO_URL = "http://tg2.gamestudio.example/news/";

    /// <summary>
    /// Maps the MoneyType constants to inline icon tags. Any other value gives an empty string, so
    /// the text simply shows no icon.
    /// </summary>
    public static string GetMoneyType(int currencyType)
    {
        switch (currencyType)
        {
            case MoneyType_Coin:
                return "[coin]";
            case MoneyType_Gold:
                return "[gold]";
            case MoneyType_ArenaCoin:
                return "[AC]";
            case MoneyType_Boss:
                return "[BM]";
            case MoneyType_LostIsland:
                return "[LM]";
            default:
                return string.Empty;
        }
    }

    public static string CurrencyName = string.Empty;
    public static int EquipmentMaxLevel = 60;
    public static int MinEventType = 3;
    public static int MaxEventType = 13;
    public static int DefTeamID = 5;
    public static int LostIsLandMapID = 70000;

    public static int BossLeftNumMax = 5;
    public static int BossBuyNumMax = -1;
    /// <summary>
    /// Costs of successive expedition resets. LoadConfig may overwrite entries in place but never
    /// changes the array's length of four.
    /// </summary>
    public static int[] ExpeditionResetCost = { 10, 20, 30, 40 };
    /// <summary>
    /// 远征时间系数级别
    /// </summary>
    public static int ExpeditionTimeXishuLevel = 150;
    public static float ExpeditionTimeXishuBaifeibi = .02f;

    public static int OPEN_Mission_LEVEL = 8;
    public static int OPEN_EVENT_LEVEL = 12;
    public static int OPEN_PVP_LEVEL = 13;
    public static int OPEN_Expedition_LEVEL = 15;
    public static int OPEN_BOSS_LEVEL = 17;
    public static int OPEN_LostIsland_LEVEL = 20;
    public static int OPEN_Mine_LEVEL = 20;

    public static int PVPAttackNum = 10;
    public static int DoubelEngageCost = 50;
    public static int BuyBossNumMoney = 0;
    public static int PVPResetCoolDownGold = 5;
    public static int SendEnergyHopeNum = 5;
    public static int GetEnergyMax = 10;
    public static int[] TeamLockLevel = { 0, 0, 10, 20, 40 };
    public static int MineSearchBaseTime = 120;

    /// <summary>
    /// Ids run from 0 to 22 with no 15, and MissionTrackType_End is one past the last real type.
    /// </summary>
    public static int MissionTrackType_Null = 0;
    public static int MissionTrackType_PVE_Normal = 1;
    public static int MissionTrackType_SkillLevelUP = 2;
    public static int MissionTrackType_lottery = 3;
    public static int MissionTrackType_PVE_Hard = 4;
    public static int MissionTrackType_RaidBoss = 5;
    public static int MissionTrackType_PVE_EXP = 6;
    public static int MissionTrackType_PVE_Single = 7;
    public static int MissionTrackType_PVE_Money = 8;
    public static int MissionTrackType_PVP = 9;
    public static int MissionTrackType_HOLE = 10;
    public static int MissionTrackType_LOSTILAND_KILL_ENEMY = 11;
    public static int MissionTrackType_MONTHCARD_REWARD = 12;
    public static int MissionTrackType_MONTHCARD_HOPE = 13;
    public static int MissionTrackType_Special = 14;
    public static int MissionTrackType_Random_Activity = 16;
    public static int MissionTrackType_Random_CardLevelup = 17;
    public static int MissionTrackType_vip= 18;
    public static int MissionTrackType_sendFriendHope = 19;
    public static int MissionTrackType_completeNMission = 20;
    public static int MissionTrackType_sendHope100 = 21;
    public static int MissionTrackType_End = 22;
    #region Config
    /// <summary>
    /// 读取配置表
    /// </summary>
    public static void LoadConfig()
    {
        // Each line is expected in key=value form. A line with no '=' or with more than one splits
        // into a different count and is skipped.
        string[] configArray = ResourceManager.LoadText("_config");
        Dictionary<string, string> configDict = new Dictionary<string, string>();
        foreach (string line in configArray)
        {
            string[] values= line.Split('=');
            if (values.Length == 2)
            {
                // Dictionary.Add throws on a repeated key, so a key that appears twice in _config
                // stops loading at that line.
                configDict.Add(values[0],values[1]);
            }
        }
        if (configDict.ContainsKey("ExpeditionResetCost"))
        {
            // For example, "5,10,15,20,25" sets the four costs to 5, 10, 15 and 20 and ignores 25.
            // A shorter list leaves the later defaults in place. int.Parse throws on a blank or
            // non-numeric entry.
            string[] costs = configDict["ExpeditionResetCost"].Split(',');
            for (int i=0;i<costs.Length;i++)
            {
                if (i<ExpeditionResetCost.Length)
                {
                    ExpeditionResetCost[i] = int.Parse(costs[i]);
                }
            }
        }
        if (configDict.ContainsKey("ExpeditionTaskTime01"))
        {
            // Config key ExpeditionTaskTime01 feeds the level field, and ExpeditionTaskTime02
            // feeds the ratio field below it.
            ExpeditionTimeXishuLevel = int.Parse(configDict["ExpeditionTaskTime01"]);
        }
        if (configDict.ContainsKey("ExpeditionTaskTime02"))
        {
            // The invariant culture makes a value like 0.02 parse the same on devices whose locale
            // uses a comma as the decimal separator.
            ExpeditionTimeXishuBaifeibi = float.Parse(configDict["ExpeditionTaskTime02"], CultureInfo.InvariantCulture);
        }
        if (configDict.ContainsKey("MineSearchBaseTime"))
        {
            MineSearchBaseTime = int.Parse(configDict["MineSearchBaseTime"]);
        }
    }
    #endregion
    

    /// <summary>
    /// 获取卡牌小头像图集名称
    /// </summary>
    public static string GetSmallIcon(int cardID)
    {
        CardData cardData = DataManager.Instance.CardData[cardID];
        // For BundleName "card01" and Rarity 3, this returns "card01_93": a literal 9 sits between
        // the underscore and the rarity.
        return string.Format("{0}_9{1}", cardData.BundleName, cardData.Rarity);
    }
    
    public static bool isCurrency(int ID)
    {
        // True only for ids 99999 through 100010, both ends included.
        return ID > 99998 && ID < 100011;
    }
}
