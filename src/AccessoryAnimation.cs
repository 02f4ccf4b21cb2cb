/*
 * Finds this object's animation group and uses it to set up its Animation clips, then plays clips
 * by type. Start picks the first group in GamePrefab.instance.AnimGroups whose name appears in
 * this object's name after an underscore. A coroutine then waits for m_Anim to have clips, takes
 * the AnimationGroup from the child named after that group, and sets wrap mode and layer on known
 * clips. Play and CrossFade turn a clip type into a clip name through that group, and do nothing
 * until it is found.
 */
using UnityEngine;
using System.Collections;

public class AccessoryAnimation : MonoBehaviour {

    public Animation m_Anim;
    string m_GroupName;

    public AnimationGroup AnimGroup { get; private set; }

    void Start()
    {
        for (int i = 0; i < GamePrefab.instance.AnimGroups.Length; i++)
        {
            // The match ignores case and only needs "_" plus the group name somewhere in this
            // name. If no group matches, m_GroupName stays null.
            if (name.ToLower().Contains("_" + GamePrefab.instance.AnimGroups[i].GroupName.ToLower()))
            {
                m_GroupName = GamePrefab.instance.AnimGroups[i].GroupName;
                break;
            }
        }

        StartCoroutine(loadAnimation());
    }

    IEnumerator loadAnimation()
    {
        // Checks once per frame until the Animation component holds at least one clip, so the clip
        // lookups below find something.
        while (m_Anim.GetClipCount() <= 0)
            yield return null;
        
        // A null group name or a missing child leaves AnimGroup null, so Play and CrossFade do
        // nothing.
        Transform groupChild = m_GroupName != null ? transform.FindChild(m_GroupName) : null;
        AnimGroup = groupChild != null ? groupChild.GetComponent<AnimationGroup>() : null;

        if (AnimGroup == null)
            yield break;

        AnimationState anim;
        anim = m_Anim[AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Idle1)];
        // AnimationState counts as false when the clip name is not in m_Anim, so a missing clip is
        // skipped.
        if (anim)
        {
            anim.wrapMode = WrapMode.Loop;
            // Idle, damage and move go on layer -1. Death, out, attacks and dash go on layer 1, so
            // those take precedence when both play.
            anim.layer = -1;
        }

        anim = m_Anim[AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Death1)];
        if (anim)
        {
            // ClampForever holds the last death frame instead of stopping.
            anim.wrapMode = WrapMode.ClampForever;
            anim.layer = 1;
        }

        anim = m_Anim[AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Damage1)];
        if (anim)
        {
            anim.wrapMode = WrapMode.Default;
            anim.layer = -1;
        }

        anim = m_Anim[AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Out)];
        if (anim)
        {
            anim.wrapMode = WrapMode.Default;
            anim.layer = 1;
        }

        anim = m_Anim[AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack1)];
        if (anim)
        {
            anim.wrapMode = WrapMode.Default;
            anim.layer = 1;
        }

        anim = m_Anim[AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack2)];
        if (anim)
        {
            anim.wrapMode = WrapMode.Default;
            anim.layer = 1;
        }

        anim = m_Anim[AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack_Summon)];
        if (anim)
        {
            anim.wrapMode = WrapMode.Default;
            anim.layer = 1;
        }

        anim = m_Anim[AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Dash)];
        if (anim)
        {
            anim.wrapMode = WrapMode.Loop;
            anim.layer = 1;
        }

        anim = m_Anim[AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Move1)];
        if (anim)
        {
            anim.wrapMode = WrapMode.Loop;
            anim.layer = -1;
        }

        // Keeps animating even while not visible.
        m_Anim.cullingType = AnimationCullingType.AlwaysAnimate;

        yield return null;
    }

    public void Play(AnimationGroup.ClipType type)
    {
        if (AnimGroup != null)
            m_Anim.Play(AnimGroup.GetClipName(type));
    }

    public void CrossFade(AnimationGroup.ClipType type)
    {
        if (AnimGroup != null)
            m_Anim.CrossFade(AnimGroup.GetClipName(type));
    }
}
