/*
 * Loads the game's tab-separated data tables through ResourceManager into keyed dictionaries on a
 * single shared instance. The instance is created on first access to Instance. Its constructor
 * runs Init once and registers Init with PatchManager, so every finished patch reloads all tables.
 * Most parsers clear their dictionary, skip the header rows, skip short rows with a warning, and
 * key each row object by an id column. ParseLevelData reads the battle, wave and monster tables,
 * so those must be parsed before it. The card, battle, monster, skill and equipment hashes are
 * merged into GameDataHash. UpdateData and UpdateLevelData then patch entries in place from server
 * structures.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

public class DataManager
{
    /// <summary>
    /// Combined hash of the card, battle, monster, skill and equipment tables; set at the end of
    /// each Init and exposed through GameDataHash.
    /// </summary>
    private int m_GameDataHash;
    /// <summary>
    /// Set equal to m_GameDataHash in Init, so no table beyond those five affects it.
    /// </summary>
    private int m_AllDataHash;
    static DataManager m_Instance = null;
    /// <summary>
    /// Creates the instance on first read. Construction parses every table, so the first access
    /// pays the full load cost.
    /// </summary>
    public static DataManager Instance
    {
        get
        {
            if (null == m_Instance)
            {
                m_Instance = new DataManager();
            }

            return m_Instance;
        }

        private set {  m_Instance = value; }
    }

    /// <summary>
    /// Keyed by CardData.Id. UpdateData changes these objects in place through Set, so references
    /// held elsewhere see the new values.
    /// </summary>
    Dictionary<int, CardData> m_CardData = new Dictionary<int, CardData>();
    public Dictionary<int, CardData> CardData
    {
        get
        {
            return m_CardData;
        }

    }

    /// <summary>
    /// One entry per wave row, keyed by wave Id; BattleData groups these ids by battle.
    /// </summary>
    Dictionary<int, BattleWaveData> m_BattleWaveData = new Dictionary<int, BattleWaveData>();
    public Dictionary<int, BattleWaveData> BattleWaveData
    {
        get
        {
            return m_BattleWaveData;
        }
    }

    /// <summary>
    /// Keyed by the waves' MatchId. Each BattleData holds its wave ids in file order; no row of its
    /// own exists in the table.
    /// </summary>
    Dictionary<int, BattleData> m_BattleData = new Dictionary<int, BattleData>();
    public Dictionary<int, BattleData> BattleData
    {
        get
        {
            return m_BattleData;
        }
    }

    Dictionary<int, SkillData> m_SkillData = new Dictionary<int, SkillData>();
    public Dictionary<int, SkillData> SkillData
    {
        get
        {
            return m_SkillData;
        }

    }

    Dictionary<int, EquipmentData> m_EquipmentData = new Dictionary<int, EquipmentData>();
    public Dictionary<int, EquipmentData> EquipmentData
    { 
        get
        {
            return m_EquipmentData;
        }
    }
    //Monster_Basic数据
    Dictionary<int, MonsterData> m_MonsterData = new Dictionary<int, MonsterData>();
    public Dictionary<int, MonsterData> MonsterData
    {
        get
        {
            return m_MonsterData;
        }
    }


    /// <summary>
    /// Buckets 0 to 4 of loading tip text, built by ParseLoadingTip from number separator lines.
    /// </summary>
    Dictionary<int, List<string>> m_LoadingTips = new Dictionary<int, List<string>>();

    public Dictionary<int, List<string>> LoadingTips { get { return m_LoadingTips; } }

    Dictionary<int, UseItemData> m_ItemData = new Dictionary<int, UseItemData>();
    public Dictionary<int, UseItemData> ItemData { get { return m_ItemData; } set { m_ItemData = value; } }

    private Dictionary<int, LevelData> m_LevelData = new Dictionary<int, LevelData>();
    public Dictionary<int, LevelData> LevelData { get { return m_LevelData; } set { m_LevelData = value; } }   
    
    Dictionary<string, string> m_LanguageLoc = new Dictionary<string, string>();
    public Dictionary<string, string> LanguageLoc { get { return m_LanguageLoc; } }

    Dictionary<int, EvoloveStoneData> m_EvoloveStoneData = new Dictionary<int, EvoloveStoneData>();
    public Dictionary<int, EvoloveStoneData> EvoloveStoneData { get { return m_EvoloveStoneData; } set { m_EvoloveStoneData = value; } }   

    Dictionary<int, ModelData> m_ModelData = new Dictionary<int, ModelData>();
    public Dictionary<int, ModelData> ModelData { get { return m_ModelData; } }

    Dictionary<int, PlayerLevelData> m_PlayerLevelData = new Dictionary<int, PlayerLevelData>();
    public Dictionary<int, PlayerLevelData> PlayerLevelData { get { return m_PlayerLevelData; } }
    
    Dictionary<int, OnLineRewardData> m_OnLineRewardData = new Dictionary<int, OnLineRewardData>();
    public Dictionary<int, OnLineRewardData> OnLineRewardData { get {return m_OnLineRewardData;} set{ m_OnLineRewardData = value;} }

    Dictionary<int, DayRewardAccumulateData> m_DayRewardAccumulateData = new Dictionary<int, DayRewardAccumulateData>();
    public Dictionary<int, DayRewardAccumulateData> DayRewardLJData { get {return m_DayRewardAccumulateData;} set{ m_DayRewardAccumulateData = value;} }

    Dictionary<int, LevelupRewardData> m_LevelupRewardData = new Dictionary<int, LevelupRewardData>();
    public Dictionary<int, LevelupRewardData> LevelupRewardData { get { return m_LevelupRewardData; } set { m_LevelupRewardData = value; } }

    Dictionary<int, DayRewardContinuousData> m_DayRewardContinuousData = new Dictionary<int, DayRewardContinuousData>();
    public Dictionary<int, DayRewardContinuousData> DayRewardLXData { get { return m_DayRewardContinuousData; } set { m_DayRewardContinuousData = value; } }

    Dictionary<int, DayMissionData> m_DayMissionData = new Dictionary<int, DayMissionData>();
    public Dictionary<int, DayMissionData> DayMissionData { get { return m_DayMissionData; } set { m_DayMissionData = value; } }

    Dictionary<int, UnlockData> m_UnlockData = new Dictionary<int, UnlockData>();
    public Dictionary<int, UnlockData> UnlockData { get { return m_UnlockData; } }
    
    Dictionary<int, MergeData> m_CardMergeData = new Dictionary<int, MergeData>();
    public Dictionary<int, MergeData> CardMergeData { get { return m_CardMergeData; } }

    Dictionary<int, MergeData> m_EquipmentMergeData = new Dictionary<int, MergeData>();
    public Dictionary<int, MergeData> EquipmentMergeData { get { return m_EquipmentMergeData; } }
     
    Dictionary<int, AchievementData> m_AchievementData = new Dictionary<int, AchievementData>();
    public Dictionary<int, AchievementData> AchivementData { get { return m_AchievementData; } }
    
    Dictionary<int, StoryData> m_StoryData = new Dictionary<int, StoryData>();
    public Dictionary<int, StoryData> StoryData { get { return m_StoryData; } }

    /// <summary>
    /// ParseLocalization assigns a new dictionary here instead of clearing this one, so a reference
    /// taken before a reload keeps the old strings. Most other tables are cleared and refilled in
    /// place.
    /// </summary>
    Dictionary<string, string> m_Localization = new Dictionary<string, string>();
    public Dictionary<string, string> Localization { get { return m_Localization; } }

    Dictionary<int, int> m_ExpData = new Dictionary<int, int>();
    public Dictionary<int, int> ExpData { get { return m_ExpData; } set { m_ExpData = value; } }

    Dictionary<int, MapswitchData> m_MapswitchData = new Dictionary<int, MapswitchData>();
    public Dictionary<int, MapswitchData> MapswitchData { get { return m_MapswitchData; } }

    Dictionary<int, SearchMaterialData> m_SearchMaterialData = new Dictionary<int, SearchMaterialData>();
    public Dictionary<int, SearchMaterialData> SearchMaterialData { get { return m_SearchMaterialData; } set { m_SearchMaterialData = value; } }
    
    Dictionary<int, ShopData> m_ShopPVPData = new Dictionary<int, ShopData>();
    public Dictionary<int, ShopData> ShopPVPData { get { return m_ShopPVPData; } set { m_ShopPVPData = value; } }

    Dictionary<int, ShopData> m_ShopBossData = new Dictionary<int, ShopData>();
    public Dictionary<int, ShopData> ShopBossData { get { return m_ShopBossData; } set { m_ShopBossData = value; } }

    Dictionary<int, ShopData> m_ShopLostIslandData = new Dictionary<int, ShopData>();
    public Dictionary<int, ShopData> ShopLostIslandData { get { return m_ShopLostIslandData; } set { m_ShopLostIslandData = value; } }

    Dictionary<int, VIPLevelData> m_VIPLevelData = new Dictionary<int, VIPLevelData>();
    public Dictionary<int, VIPLevelData> VIPLevelData { get { return m_VIPLevelData; } set { m_VIPLevelData = value; } }

    Dictionary<int, VIPnewVIPData> m_VIPnewVIPData = new Dictionary<int, VIPnewVIPData>();
    public Dictionary<int, VIPnewVIPData> VIPnewVIPData { get { return m_VIPnewVIPData; } set { m_VIPnewVIPData = value; } }

    Dictionary<int, MailData> m_MailData = new Dictionary<int, MailData>();
    public Dictionary<int, MailData> MailData { get { return m_MailData; } }

    Dictionary<int, ConversionNumChangeData> m_ConversionNumChangeData = new Dictionary<int, ConversionNumChangeData>();
    public Dictionary<int, ConversionNumChangeData> ConversionNumChangeData { get { return m_ConversionNumChangeData; } }

    Dictionary<int, TouchstoneData> m_TouchstoneData = new Dictionary<int, TouchstoneData>();
    public Dictionary<int, TouchstoneData> TouchstoneData { get { return m_TouchstoneData; } }

    Dictionary<int, BuffData> m_BuffData = new Dictionary<int, BuffData>();
    public Dictionary<int, BuffData> BuffData { get { return m_BuffData; } }

    Dictionary<int, ChargeItemData> m_ChargeItemData = new Dictionary<int, ChargeItemData>();
    public Dictionary<int, ChargeItemData> ChargeItemData { get { return m_ChargeItemData; } set { m_ChargeItemData = value; } }

    Dictionary<int, ExpeditionData> m_ExpeditionData = new Dictionary<int, ExpeditionData>();
    public Dictionary<int, ExpeditionData> ExpeditionData { get { return m_ExpeditionData; } set {  m_ExpeditionData = value; } }

    /// <summary>
    /// Key and value are both a star count from the daily table; only the keys are read by
    /// GetExpeditionMaxStar.
    /// </summary>
    Dictionary<int, int> m_ExpeditionDayStar = new Dictionary<int, int>();
    public Dictionary<int, int> ExpeditionDayStar { get { return m_ExpeditionDayStar; } set { m_ExpeditionDayStar = value; } }

    /// <summary>
    /// Same shape as ExpeditionDayStar, filled from the weekly table.
    /// </summary>
    Dictionary<int, int> m_ExpeditionWeekStar = new Dictionary<int, int>();
    public Dictionary<int, int> ExpeditionWeekStar { get { return m_ExpeditionWeekStar; } set { m_ExpeditionWeekStar = value; } }

    public int GameDataHash { get { return m_GameDataHash; } }

	public int AllDataHash{ get{ return m_AllDataHash;} }

    /// <summary>
    /// Parses everything immediately, then subscribes Init to patch completion so a patch reloads
    /// every table with the same code path.
    /// </summary>
    private DataManager()
    {
        Init();
        PatchManager.AddPatchDoneDelegate(Init);
    }

    /// <summary>
    /// Rebuilds every table and recomputes the hashes. Order matters where tables refer to each
    /// other: ParseLevelData reads battles, waves and monsters parsed above it. Only five return
    /// values are kept; the other parsers' hashes are discarded.
    /// </summary>
    private void Init()
    {
        int hashOfCardData = ParseCardData();
        int hashOfBattleData = ParseBattleData();
        int hashOfMonsterData = ParseMonsterData();
        int hashOfSkillData = ParseSkillData();
        int hashOfEquipmentData = ParseEquipmentData();
        ParseDayMissionData();
        ParseItemData();

        ParseLevelData();
        ParseEvoloveStoneData();
        ParseModelData();
        ParseOnLineRewardData();
        ParseDayRewardAccumulateData();
        ParseLevelupRewardData();
        ParseDayRewardContinuousData();

        ParseUnlockData();

        ParseEquipmentMergeData();
        ParseCardMergeData();

        ParseAchievementData();
        ParseStoryData();
        ParseLocalization();



        ParseExpData();
        ParseMapswitchData();
        ParsePlayerLevelData();
        ParseSearchMaterialData();
        ParseShopPVPData();
        ParseShopBossData();
        ParseShopLostIslandData();
        ParseVIPLevelData();
        ParseVIPnewVIPData();
        ParseMailData();

        ParseConversionNumChangeData();
        ParseTouchstoneData();

        ParseBuffData();

        ParseChargeData();

        ParseExpeditionData();
        ParseExpeditionStartData();

        ParseLoadingTip();

        // Folds the five hashes left to right, starting from the card hash. Changes to any other
        // table, such as shops or VIP, leave this value unchanged.
        m_GameDataHash = (int)hashOfCardData;
        m_GameDataHash = (int)CRC32.mergeCRC32(m_GameDataHash, hashOfBattleData);
        m_GameDataHash = (int)CRC32.mergeCRC32(m_GameDataHash, hashOfMonsterData);
        m_GameDataHash = (int)CRC32.mergeCRC32(m_GameDataHash, hashOfSkillData);
        m_GameDataHash = (int)CRC32.mergeCRC32(m_GameDataHash, hashOfEquipmentData);

        m_AllDataHash = m_GameDataHash;

        LogManager.Log_Debug(
            " CardDataHash: " + hashOfCardData.ToString("X") +
            " BattleDataHash: " + hashOfBattleData.ToString("X") +
            " MonsterDataHash: " + hashOfMonsterData.ToString("X") +
            " SkillDataHash: " + hashOfSkillData.ToString("X")
            );
        UnityEngine.Debug.Log("AllGameDataHash: " + m_GameDataHash.ToString("X") + " AllDataHash: " + m_AllDataHash.ToString("X"));

        // Runs only after every dictionary has been filled by the calls above.
        GameEnum.LoadConfig();

        // Forces a collection once parsing is finished, when the per-line split arrays and raw
        // line arrays are no longer referenced.
        System.GC.Collect();   
    }

    /// <summary>
    /// Passes hashCode by reference so the loader can report a hash of the text it read; each
    /// parser starts it at 0 and returns whatever the loader leaves there.
    /// </summary>
    private string[] LoadText(string name, ref int hashCode)
    {
        return ResourceManager.LoadText(name, ref hashCode);
    }


    /// <summary>
    /// Overwrites table entries with server-sent values. Card, equipment and skill entries are
    /// changed in place with Set, so their keys must already exist or the dictionary indexer throws
    /// KeyNotFoundException. Monster entries are replaced by new objects, so unknown monster ids
    /// are added.
    /// </summary>
    public void UpdateData(SAllBattleData allBattleData)
    {
        foreach (var data in allBattleData.cardDataMap)
        {
            //替换新的数据
            m_CardData[data.Key].Set(data.Value);
        }

        // Only the battle of the first wave entry has its wave list cleared. Example: waves 101
        // and 102 for combat 5 clear battle 5's list, then add 101 and 102. Entries for any other
        // combat id are appended to that battle's existing list, and that battle must already
        // exist in BattleData.
        bool battleDataReset = false;
        foreach (var data in allBattleData.battleDataMap)
        {
            if (!battleDataReset)
            {
                BattleData[data.Value.CombatID].Waves.Clear();
                battleDataReset = true;
            }

            // Replaces the wave object outright, so a wave id not yet in the table is added.
            m_BattleWaveData[data.Key] = new BattleWaveData(data.Value);

            BattleData[data.Value.CombatID].Waves.Add(data.Key);
        }
        
        foreach (var data in allBattleData.equipDataMap)
        {
            //替换新的数据
            m_EquipmentData[data.Key].Set(data.Value);
        }

        foreach (var data in allBattleData.monsterDataMap)
        {
            //替换新的数据
            m_MonsterData[data.Key] = new MonsterData(data.Value);
        }

        foreach (var data in allBattleData.skillDataMap)
        {
            //替换新的数据
            m_SkillData[data.Key].Set(data.Value);
        }
    }

    /// <summary>
    /// Each line from index 3 is split on tabs. Lines with fewer than 37 columns, including a blank
    /// trailing line that splits into one column, are skipped with a warning. A repeated card Id
    /// makes Add throw and stops Init.
    /// </summary>
    private int ParseCardData()
    {
        int hashCode = 0;
        string[] names = LoadText("card.General", ref hashCode);

        m_CardData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 37)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            CardData card = new CardData(data);

            m_CardData.Add(card.Id, card);
        }
        return hashCode;
    }

    /// <summary>
    /// Each row is one wave. Waves are grouped under their MatchId into BattleData records, which
    /// are created on first sight and hold wave ids in file order. Duplicate wave ids make Add
    /// throw.
    /// </summary>
    private int ParseBattleData()
    {
        int hashCode = 0;
        string[] names = LoadText("battles.Basic", ref hashCode);

        m_BattleWaveData.Clear();
        m_BattleData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 7)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            BattleWaveData battle = new BattleWaveData(data);
            m_BattleWaveData.Add(battle.Id, battle);

            //创建一份BattleData记录
            if (!m_BattleData.ContainsKey(battle.MatchId))
            {
                m_BattleData[battle.MatchId] = new BattleData(battle.MatchId);
            }
            m_BattleData[battle.MatchId].Waves.Add(battle.Id);
        }
        return hashCode;
    }

    /// <summary>
    /// Rows need at least 13 columns; keyed by monster Id, and a duplicate Id throws.
    /// </summary>
    private int ParseMonsterData()
    {
        int hashCode = 0;
        string[] names = LoadText("monster.Basic", ref hashCode);

        m_MonsterData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 13)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            MonsterData monster = new MonsterData(data);

            m_MonsterData.Add(monster.Id, monster);
        }
        return hashCode;
    }

    /// <summary>
    /// Rows need at least 21 columns; keyed by skill Id, and a duplicate Id throws.
    /// </summary>
    private int ParseSkillData()
    {
        int hashCode = 0;
        string[] names = LoadText("skill.Basic", ref hashCode);

        m_SkillData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 21)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            SkillData ability = new SkillData(data);

            m_SkillData.Add(ability.Id, ability);
        }

        return hashCode;
    }

    /// <summary>
    /// Rows need at least 21 columns; keyed by equipment Id, and a duplicate Id throws.
    /// </summary>
    private int ParseEquipmentData()
    {
        int hashCode = 0;
        string[] names = LoadText("Equipment.basic", ref hashCode);

        m_EquipmentData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 21)
            {
                LogManager.Log_Warn("The source data(Equipment) seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            EquipmentData equip = new EquipmentData(data);

            m_EquipmentData.Add(equip.Id, equip);
        }
        return hashCode;
	}

    /// <summary>
    /// This table has five header lines instead of three. A level whose Id matches a battle MatchId
    /// gets its MonsterList and BossID from that battle's waves. All other levels keep the values
    /// set by the LevelData constructor.
    /// </summary>
    private int ParseLevelData()
    {
        int hashCode = 0;
        string[] names = LoadText("maplist.basic", ref hashCode);

        m_LevelData.Clear();

        for (int i = 5; i < names.Length; i++) //开头五行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 12)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            LevelData level = new LevelData(data);
            //以关卡战斗数据为基础, 计算每个关卡在第一次击杀怪物时返回的怪物卡片数据
            if (m_BattleData.ContainsKey(level.Id))
            {
                // Every monster id listed in these waves must exist in m_MonsterData, or the
                // lookups below throw.
                List<int> battleWaveIdList = m_BattleData[level.Id].Waves;
                int bossId = 0;
                foreach (int battleWaveId in battleWaveIdList)
                {
                    BattleWaveData battleWaveData = m_BattleWaveData[battleWaveId];
                    if (battleWaveData.BossId != 0)
                    {
                        // BossId is a 1-based position in the wave's Monsters map, so BossId 2
                        // selects Monsters[1]. If several waves name a boss, the last such wave in
                        // list order wins.
                        bossId = battleWaveData.Monsters[battleWaveData.BossId - 1];
                    }
                    // MonsterList is keyed by the monster's CardID and keeps the highest Level
                    // seen. Example: monsters with CardID 7 at level 3 and then level 5 leave
                    // MonsterList[7] = 5; a later level 4 does not lower it.
                    foreach (KeyValuePair<int, int> waveData in battleWaveData.Monsters)
                    {
                        if (level.MonsterList.ContainsKey(m_MonsterData[waveData.Value].CardID))
                        {
                            int lv = level.MonsterList[m_MonsterData[waveData.Value].CardID];
                            if (m_MonsterData[waveData.Value].Level > lv)
                            {
                                level.MonsterList[m_MonsterData[waveData.Value].CardID] = m_MonsterData[waveData.Value].Level;
                            }
                        }
                        else
                        {
                            level.MonsterList.Add(m_MonsterData[waveData.Value].CardID, m_MonsterData[waveData.Value].Level);
                        }
                    }
                }
                level.BossID = bossId;
            }   

            m_LevelData.Add(level.Id, level);
        }
        return hashCode;
    }

    /// <summary>
    /// Keyed by CardID instead of a row id, so the table allows one row per card; a repeated card
    /// throws.
    /// </summary>
    private int ParseEvoloveStoneData()
    {
        int hashCode = 0;
        string[] names = LoadText("Evolvestone.Sheet1", ref hashCode);

        m_EvoloveStoneData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 11)
            {
                LogManager.Log_Warn("ParseEvoloveStoneData The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            EvoloveStoneData eData = new EvoloveStoneData(data);

            m_EvoloveStoneData.Add(eData.CardID, eData);
        }
        return hashCode;
    }

    /// <summary>
    /// Parses items first, then overlays attributes from a second table onto them. The second
    /// table's rows refer to items by column 0, so its loop must run after the first. The returned
    /// value merges both hashes, but Init does not use it.
    /// </summary>
    private int ParseItemData()
    {
        int hashCode = 0;
        string[] names = LoadText("Props.General", ref hashCode);

        m_ItemData.Clear();

        // 解析道具
        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 20)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            UseItemData item = new UseItemData(data);

            m_ItemData.Add(item.Id, item);
        }

        // 解析果实
        int hexHashCode = 0;
        names = LoadText("DevilFruit.basic", ref hexHashCode);

        for (int i = 3; i < names.Length; i++)
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 8)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            // Column 0 must parse as an int and name an item already loaded from the first table,
            // otherwise int.Parse or the indexer throws.
            UseItemData item = m_ItemData[int.Parse(data[0])];
            item.SetAttribute(data, 2, 3);
        }

        return CRC32.mergeCRC32(hashCode, hexHashCode);
    }

    private int ParseModelData()
    {
        int hashCode = 0;
        string[] names = LoadText("model.General", ref hashCode);

        m_ModelData.Clear();

        for (int i = 3; i < names.Length; i++)
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 9)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            ModelData model = new ModelData(data);
            m_ModelData.Add(model.Id, model);

        }
        return hashCode;
    }

    /// <summary>
    /// No column count check: every line from index 3, blank ones included, is passed to the
    /// constructor. The same holds for the other reward tables, the search material table, the shop
    /// tables, the VIP tables, mail, conversion and touchstone below.
    /// </summary>
    private int ParseOnLineRewardData()
    {
        int hashCode = 0;
        string[] names = LoadText("OnlineReward.reward", ref hashCode);

        m_OnLineRewardData.Clear();

        for (int i = 3; i < names.Length; ++i)
        {
            string[] data = names[i].Split('\t');

            OnLineRewardData ordata = new OnLineRewardData(data);

            m_OnLineRewardData.Add(ordata.Id, ordata);
        }
        return hashCode;
    }
     
    private int ParseDayRewardAccumulateData()
    {
        int hashCode = 0;
        string[] names = LoadText("DayReward.Accumulate", ref hashCode);

        m_DayRewardAccumulateData.Clear();

        for (int i = 3; i < names.Length; ++i)
        {
            string[] data = names[i].Split('\t');

            DayRewardAccumulateData dardata = new DayRewardAccumulateData(data);

            // Keyed by Day, so each day may appear once.
            m_DayRewardAccumulateData.Add(dardata.Day, dardata);
        }
        return hashCode;
    }

    private int ParseLevelupRewardData()
    {
        int hashCode = 0;
        string[] names = LoadText("levelupReward.reward", ref hashCode);

        m_LevelupRewardData.Clear();

        for (int i = 3; i < names.Length; ++i)
        {
            string[] data = names[i].Split('\t');
            LevelupRewardData lrdata = new LevelupRewardData(data);

            // Keyed by Level, so each level may appear once.
            m_LevelupRewardData.Add(lrdata.Level, lrdata);
        }
        return hashCode;
    }

    private int ParseDayRewardContinuousData()
    {
        int hashCode = 0;
        string[] names = LoadText("DayReward.Serial", ref hashCode);

        m_DayRewardContinuousData.Clear();

        for (int i = 3; i < names.Length; ++i)
        {
            string[] data = names[i].Split('\t');

            DayRewardContinuousData drdata = new DayRewardContinuousData(data);

            m_DayRewardContinuousData.Add(drdata.Day, drdata);
        }
        return hashCode;
    }

    /// <summary>
    /// Unlike most parsers, a repeated ID is logged as an error and the first row is kept, instead
    /// of throwing.
    /// </summary>
    private int ParseDayMissionData()
    {
        int hashCode = 0;
        string[] names = LoadText("missions.Sheet1", ref hashCode);

        m_DayMissionData.Clear();

        for (int i = 3; i < names.Length; ++i)
        {
            string[] data = names[i].Split('\t');

            DayMissionData newData = new DayMissionData(data);
            if (!m_DayMissionData.ContainsKey(newData.ID))
                m_DayMissionData.Add(newData.ID, newData);
            else
            {
                Debug.LogError("Parse missions.Sheet1.txt is error. ID is Repeat" + newData.ID);
            }
        }
        return hashCode;
    }

    /// <summary>
    /// Rows sharing an id are merged. The first row builds the UnlockData, and each later row with
    /// that id only appends its second column to Content. Example: two rows with id 12 give one
    /// entry whose Content also holds the second row's text.
    /// </summary>
    private int ParseUnlockData()
    {
        int hashCode = 0;
        string[] names = LoadText("unlock.Basic", ref hashCode);

        m_UnlockData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 3)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            int unlockId = int.Parse(data[0]);
            if (m_UnlockData.ContainsKey(unlockId))
            {
                m_UnlockData[unlockId].Content.Add(data[1]);
            }
            else
            {
                UnlockData unlock = new UnlockData(data);
                m_UnlockData.Add(unlock.Id, unlock);
            }
        }
        return hashCode;
    }

    /// <summary>
    /// Keyed by MergeID; rows need at least 3 columns, and a repeated MergeID throws.
    /// </summary>
    private int ParseCardMergeData()
    {
        int hashCode = 0;
        string[] names = LoadText("Merge.Cardmerge", ref hashCode);

        m_CardMergeData.Clear();

        for (int i = 3; i < names.Length; ++i)
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 3)
            {
                LogManager.Log_Warn("The source Merge Data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            MergeData mdata = new MergeData(data);

            m_CardMergeData.Add(mdata.MergeID, mdata);
        }

        return hashCode;
    }

    /// <summary>
    /// Same layout and rules as the card merge table, but read from the equipment merge sheet into
    /// its own dictionary.
    /// </summary>
    private int ParseEquipmentMergeData()
    {
        int hashCode = 0;
        string[] names = LoadText("Merge.Equitmentmerge", ref hashCode);

        m_EquipmentMergeData.Clear();

        for (int i = 3; i < names.Length; ++i)
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 3)
            {
                LogManager.Log_Warn("The source Merge Data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            MergeData mdata = new MergeData(data);

            m_EquipmentMergeData.Add(mdata.MergeID, mdata);
        }
        return hashCode;
    }

    private int ParseAchievementData()
    {
        int hashCode = 0;
        string[] names = LoadText("achievement.basic", ref hashCode);

        m_AchievementData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            // Uses <= instead of <, so rows need at least 13 columns.
            if (data.Length <= 12)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            AchievementData password = new AchievementData(data);

            m_AchievementData.Add(password.Id, password);
        }
        return hashCode;
    }

    /// <summary>
    /// Loads without a hash and skips two header lines. The key combines column 0 and column 2 as
    /// id * 10 + part. Example: story 45 with part 3 gives 453. Part values outside 0 to 9 can
    /// collide, since 4 * 10 + 13 and 5 * 10 + 3 both give 53.
    /// </summary>
    private void ParseStoryData()
    {
        string[] names = ResourceManager.LoadText("story.Text");

        m_StoryData.Clear();

        for (int i = 2; i < names.Length; i++) //开头二行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 3)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            int storyId = int.Parse(data[0]) * 10 + int.Parse(data[2]);

            // Later rows with the same combined key only append their text column to the existing
            // entry's Content.
            if (m_StoryData.ContainsKey(storyId))
            {
                m_StoryData[storyId].Content.Add(data[1]);
            }
            else
            {
                StoryData story = new StoryData(data);
                m_StoryData.Add(storyId, story);
            }
        }
    }

    /// <summary>
    /// Reads the patched file when PatchManager reports one, otherwise the built-in Localization
    /// resource. If reading or parsing the patched file throws, the stack trace is logged and the
    /// method returns without loading the built-in resource, so m_Localization keeps its previous
    /// contents.
    /// </summary>
    private void ParseLocalization()
    {
        if (PatchManager.IsPatched("Localization.txt"))
        {
            StreamReader streamReader = null;
            try
            {
                streamReader = new StreamReader(PatchManager.patchPath + "Localization.txt");
                // The text is decoded by StreamReader and then encoded again as UTF-8, so
                // ByteReader always receives UTF-8 bytes whatever the file's original encoding
                // was.
                string text = streamReader.ReadToEnd();
                var encoding = Encoding.UTF8;
                byte[] bytes = encoding.GetBytes(text);
                ByteReader byteReader = new ByteReader(bytes);
                m_Localization = byteReader.ReadDictionary();

                return;
            }
            catch (System.Exception ex)
            {
                LogManager.Log_Error(ex.StackTrace);
                return;
            }
            finally
            {
                // The finally block runs after both return statements, so the reader is closed on
                // success and on failure.
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }
        }

        TextAsset bytes3 = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
        ByteReader reader = new ByteReader(bytes3);
        m_Localization = reader.ReadDictionary();
    }

    /// <summary>
    /// Maps column 0 to column 1 as ints. A non-numeric cell throws FormatException, and a repeated
    /// key throws.
    /// </summary>
    private int ParseExpData()
    {
        int hashCode = 0;
        string[] names = LoadText("cardlevel.basic", ref hashCode);

        m_ExpData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');
            if (data.Length < 2)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            m_ExpData.Add(int.Parse(data[0]), int.Parse(data[1]));
        }
        return hashCode;
    }

    /// <summary>
    /// Keyed by ID; rows need at least 2 columns.
    /// </summary>
    private int ParseMapswitchData()
    {
        int hashCode = 0;
        string[] names = LoadText("mapswitch.Sheet1", ref hashCode);

        m_MapswitchData.Clear();

        for (int i = 3; i < names.Length; ++i)
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 2)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            MapswitchData mdata = new MapswitchData(data);

            m_MapswitchData.Add(mdata.ID, mdata);
        }

        return hashCode;
    }

    /// <summary>
    /// Keyed by Id; rows need at least 10 columns.
    /// </summary>
    private int ParsePlayerLevelData()
    {
        int hashCode = 0;
        string[] names = LoadText("playerlevel.level", ref hashCode);

        m_PlayerLevelData.Clear();

        for (int i = 3; i < names.Length; ++i)
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 10)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            PlayerLevelData lData = new PlayerLevelData(data);

            m_PlayerLevelData.Add(lData.Id, lData);
        }

        return hashCode;
    }

    private int ParseSearchMaterialData()
    {
        int hashCode = 0;
        string[] names = LoadText("searchmaterail.basic", ref hashCode);

        m_SearchMaterialData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            SearchMaterialData sdata = new SearchMaterialData(data);
            m_SearchMaterialData.Add(sdata.Id, sdata);
        }
        return hashCode;
    }

    /// <summary>
    /// The PVP, raid boss and lost island shops all use ShopData keyed by ID, each stored in its
    /// own dictionary.
    /// </summary>
    private int ParseShopPVPData()
    {
        int hashCode = 0;
        string[] names = LoadText("shop.PVP", ref hashCode);

        m_ShopPVPData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            ShopData pdata = new ShopData(data);
            m_ShopPVPData.Add(pdata.ID, pdata);
        }
        return hashCode;
    }

    private int ParseShopLostIslandData()
    {
        int hashCode = 0;
        string[] names = LoadText("shop.LS", ref hashCode);

        m_ShopLostIslandData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            ShopData pdata = new ShopData(data);
            m_ShopLostIslandData.Add(pdata.ID, pdata);
        }
        return hashCode;
    }

    private int ParseShopBossData()
    {
        int hashCode = 0;
        string[] names = LoadText("shop.Raidboss", ref hashCode);

        m_ShopBossData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            ShopData pdata = new ShopData(data);
            m_ShopBossData.Add(pdata.ID, pdata);
        }
        return hashCode;
    }

    /// <summary>
    /// Keyed by VipLevel, so the table allows one row per VIP level.
    /// </summary>
    private int ParseVIPLevelData()
    {
        int hashCode = 0;
        string[] names = LoadText("VIP.Level", ref hashCode);

        m_VIPLevelData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            VIPLevelData vdata = new VIPLevelData(data);
            m_VIPLevelData.Add(vdata.VipLevel, vdata);
        }
        return hashCode;
    }

    private int ParseVIPnewVIPData()
    {
        int hashCode = 0;
        string[] names = LoadText("VIP.NewVip", ref hashCode);

        m_VIPnewVIPData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            VIPnewVIPData vdata = new VIPnewVIPData(data);
            m_VIPnewVIPData.Add(vdata.VipLevel, vdata);
        }
        return hashCode;
    }

    /// <summary>
    /// Keyed by Type, so each mail type maps to exactly one row, and a repeated type throws.
    /// </summary>
    private int ParseMailData()
    {
        int hashCode = 0;
        string[] names = LoadText("mail.Sheet1", ref hashCode);

        m_MailData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            MailData mdata = new MailData(data);
            m_MailData.Add(mdata.Type, mdata);
        }
        return hashCode;
    }

    private int ParseConversionNumChangeData()
    {
        int hashCode = 0;
        string[] names = LoadText("conversionnum.change", ref hashCode);

        m_ConversionNumChangeData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            ConversionNumChangeData cData = new ConversionNumChangeData(data);
            m_ConversionNumChangeData.Add(cData.ID, cData);
        }
        return hashCode;
    }

    private int ParseTouchstoneData()
    {
        int hashCode = 0;
        string[] names = LoadText("conversionnum.Touchstone", ref hashCode);

        m_TouchstoneData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            TouchstoneData cData = new TouchstoneData(data);
            m_TouchstoneData.Add(cData.ID, cData);
        }
        return hashCode;
    }

    /// <summary>
    /// Rows need at least 4 columns; keyed by buff Id.
    /// </summary>
    private int ParseBuffData()
    {
        int hashCode = 0;
        string[] names = LoadText("bufftype.Sheet1", ref hashCode);

        m_BuffData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');

            if (data.Length < 4)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            BuffData bdata = new BuffData(data);
            m_BuffData.Add(bdata.Id, bdata);
        }
        return hashCode;
    }
    /// <summary>
    /// Public, unlike the other parsers. It requires exactly 3 columns, so a row with an extra
    /// trailing tab is skipped as well as a short one.
    /// </summary>
    public int ParseChargeData()
    {
        int hashCode = 0;
        string[] names = LoadText("charge.android", ref hashCode);

        m_ChargeItemData.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');
            if (data.Length != 3)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            ChargeItemData cdata = new ChargeItemData(data);
            m_ChargeItemData.Add(cdata.Id, cdata);
        }
        return hashCode;
    }

    /// <summary>
    /// Collects the distinct star counts in column 1 of the daily and weekly expedition reward
    /// tables. Repeated counts are kept once. Rows need more than 3 columns.
    /// </summary>
    private int ParseExpeditionStartData()
    {
        int hashCode = 0;
        string[] names = LoadText("Expedition.Stardaliyreward", ref hashCode);

        m_ExpeditionDayStar.Clear();

        for (int i = 3; i < names.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = names[i].Split('\t');
            if (data.Length <= 3)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            int star = int.Parse(data[1]);
            if (!m_ExpeditionDayStar.ContainsKey(star))
            {
                m_ExpeditionDayStar.Add(star, star);
            }
        }
        string[] weekStarString = LoadText("Expedition.starweekreward", ref hashCode);

        m_ExpeditionWeekStar.Clear();

        for (int i = 3; i < weekStarString.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = weekStarString[i].Split('\t');
            if (data.Length <= 3)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            int star = int.Parse(data[1]);
            if (!m_ExpeditionWeekStar.ContainsKey(star))
            {
                m_ExpeditionWeekStar.Add(star, star);
            }
        }

        return hashCode;
    }

    /// <summary>
    /// First builds a local map from column 0 star to column 1 value, where a repeated star throws.
    /// Each expedition row whose Star appears in that map then gets the value through UdpateExp.
    /// The object is added before it is updated, but the stored reference is the same object, so
    /// the update is visible in m_ExpeditionData.
    /// </summary>
    private int ParseExpeditionData()
    {
        int hashCode = 0;

        // 解析副本星级首通奖励表
        Dictionary<int, int> maxStarForEachStar = new Dictionary<int, int>();
        string[] ExpeditionstarReward = LoadText("Expedition.mission", ref hashCode);

        for (int i = 3; i < ExpeditionstarReward.Length; i++) //开头三行是文件描述，不做读取
        {
            string[] data = ExpeditionstarReward[i].Split('\t');
            if (data.Length <= 3)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            int star = int.Parse(data[0]);
            int exp =  int.Parse(data[1]);
            maxStarForEachStar.Add(star, exp);
        }


        // 解析副本通关奖励表
        string[] expeditionReward = LoadText("Expedition.Reward", ref hashCode);

        m_ExpeditionData.Clear();
        for (int i = 3; i < expeditionReward.Length; i++)
        {
            string[] data = expeditionReward[i].Split('\t');

            if (data.Length <= 3)
            {
                LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + data.Length);
                continue;
            }

            ExpeditionData eData = new ExpeditionData(data);
            m_ExpeditionData.Add(eData.ID, eData);

            if (maxStarForEachStar.ContainsKey(eData.Star))
            {
                eData.UdpateExp(maxStarForEachStar[eData.Star]);
            }
        }

        return hashCode;
    }

    private void ParseLoadingTip()
    {
        int hashCode = 0;

        string[] loadingTips = LoadText("loadingTips", ref hashCode);
        m_LoadingTips.Clear();

        m_LoadingTips.Add(0, new List<string>());
        m_LoadingTips.Add(1, new List<string>());
        m_LoadingTips.Add(2, new List<string>());
        m_LoadingTips.Add(3, new List<string>());
        m_LoadingTips.Add(4, new List<string>());

        int index = 0; 
        for (int i = 0; i < loadingTips.Length; i++)
        {
            // Only the exact next number advances. A "3" read while in bucket 1 is stored as tip
            // text. A fifth separator moves index to 5, which has no bucket, so the next tip line
            // throws KeyNotFoundException.
            if (loadingTips[i] == (index + 1).ToString())
            {
                index++;
            }
            else
            {
                m_LoadingTips[index].Add(loadingTips[i]);
            }
        }
    }

    /// <summary>
    /// Merges server map info into LevelData. Existing levels are updated in place. An unknown key
    /// gets a LevelData built from two empty columns and is then filled by UpdateData. It is stored
    /// under the map key, not under whatever Id that constructor sets.
    /// </summary>
    public void UpdateLevelData(IDSMapInfoDataMap mapInfoData)
    {
        foreach (var d in mapInfoData)
        {
            int key = d.Key;
            SMapInfoData value = d.Value;
            if (this.LevelData.ContainsKey(key))
            {
                this.LevelData[key].UpdateData(value);
            }
            else
            {
                LevelData data = new LevelData(new string[2] { string.Empty, string.Empty });
                data.UpdateData(value);
                this.LevelData.Add(key, data);
            }
        }
    }

    /// <summary>
    /// A true flag reads the daily star set and false reads the weekly one. Returns the largest
    /// key, or 0 when the set is empty or holds no positive key. Example: keys 3, 9 and 6 return 9.
    /// </summary>
    public int GetExpeditionMaxStar(bool flag)
    {
        int maxstar = 0;
        Dictionary<int, int> star = null;
        if (flag)
        {
             star = ExpeditionDayStar;
        }
        else
        {
             star = ExpeditionWeekStar;
        }
        foreach (KeyValuePair<int, int> id in star)
        {
             if (id.Key > maxstar)
             {
                maxstar = id.Key;
             }
        }
        return maxstar;
    }
}
