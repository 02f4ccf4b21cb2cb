using UnityEngine;

/// <summary>
/// The clips of one model family, in ClipType order; GetClipName gives the clip name to play for a
/// role.
/// </summary>
public class AnimationGroup : MonoBehaviour
{
    public enum ClipType
    {
        Clip_Idle1,
        Clip_Move1,
        Clip_Dash,
        Clip_Attack1,
        Clip_Attack2,
        Clip_Attack_Summon,
        Clip_Damage1,
        Clip_Death1,
        Clip_Out,
    }

    public AnimationClip[] clips;

    public string GetClipName(ClipType type)
    {
        int i = (int)type;
        if (clips != null && i < clips.Length && clips[i] != null)
        {
            return clips[i].name;
        }
        return type.ToString();
    }
}
