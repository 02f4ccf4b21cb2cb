/// <summary>
/// Bits of SBattlefieldReport.flag; Panel_PVPBattleHistory reads bit 2.
/// </summary>
public enum SBattleReportFlag
{
    REPORT_READ = 2,
}
