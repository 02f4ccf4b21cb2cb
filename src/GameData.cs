/// <summary>
/// Shared battle constants.
/// </summary>
public class GameData
{
    /// <summary>
    /// Bits of HpDeltaInfo.flag set by damage. They sit beside HpDeltaInfo.HP_DELTA_FLAG and the
    /// plain bits 2 (damage turned to heal), 4 (damage cancelled), 256 (lethal hit) and 512
    /// (extra hit); HurtFlag shows them.
    /// </summary>
    public enum DAMAGE_MASK
    {
        DM_CRITICAL = 8,
        DM_ENHANCE = 16,
        DM_RESIST = 32,
        DM_SPECIAL = 64,
        DM_SECRECT_WEAPON = 128
    }
}
