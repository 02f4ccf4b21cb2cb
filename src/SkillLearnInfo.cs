/// <summary>
/// Holds a skill's id and cooldown timestamp. A cooldown of 0 means ready; otherwise the skill
/// waits while SyncTime reports time left.
/// </summary>
public class SkillLearnInfo
{
    public int ID;
    public long Cooldown;

    public SkillLearnInfo(int _id)
    {
        ID = _id;
        Cooldown = 0;
    }
    public bool IsInCoolDown
    {
        get
        {
            if (Cooldown == 0)
            {
                return false;
            }
            return SyncTime.GetLeftTime(Cooldown).TotalSeconds > 0;
			
        }
    }
}
