/// <summary>
/// HpDeltaInfo.flag bits as the damage text shows them; each equals the logic bit it stands for.
/// </summary>
public enum HurtFlag
{
    HF_MISSED = (int)LogicModule.HpDeltaInfo.HP_DELTA_FLAG.DF_FAULT,
    HF_CRITICAL = (int)GameData.DAMAGE_MASK.DM_CRITICAL,
    HF_ENHANCE = (int)GameData.DAMAGE_MASK.DM_ENHANCE,
    HF_HITRESIST = (int)GameData.DAMAGE_MASK.DM_RESIST,
    HF_ADDITIONAL = 512
}
