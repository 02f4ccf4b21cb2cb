/// <summary>
/// Mission track types, numbered as the GameEnum.MissionTrackType_* values that trackType is
/// compared with elsewhere.
/// </summary>
public enum ETrackType
{
    ETT_MapBasePass = 1,    // MissionTrackType_PVE_Normal
    ETT_SkillLevelUp = 2,   // MissionTrackType_SkillLevelUP
    ETT_MapPass = 4,        // MissionTrackType_PVE_Hard
    ETT_BossFightWin = 5,   // MissionTrackType_RaidBoss
    ETT_HopePass = 7,       // MissionTrackType_PVE_Single
    ETT_PvPFightWin = 9,    // MissionTrackType_PVP
    ETT_VipLevelNum = 18,   // MissionTrackType_vip
}
