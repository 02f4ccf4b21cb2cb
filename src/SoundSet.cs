using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named groups of clips (SoundGroup); playing a group plays one of its clips, picked at random.
/// </summary>
public class SoundSet : MonoBehaviour
{
    public List<SoundGroup> m_Groups = new List<SoundGroup>();

    public AudioSource Play(string groupName, GameObject owner)
    {
        return Play(groupName, owner, SoundManager.Instance.MainSoundVolume, false, false);
    }

    /// <summary>
    /// With ownObject the sound gets a new child object of owner; callers stop such a (looping) sound
    /// by destroying that object. Otherwise owner's own AudioSource plays it. Null when the group is
    /// unknown or empty.
    /// </summary>
    public AudioSource Play(string groupName, GameObject owner, float volume, bool loop, bool ownObject)
    {
        SoundGroup group = m_Groups.Find(g => g.groupName == groupName);
        if (group == null || group.m_audioClips.Count == 0)
        {
            LogManager.Log_Warn("Sound group not found: " + groupName);
            return null;
        }
        GameObject target = owner;
        if (ownObject)
        {
            target = new GameObject(groupName);
            target.transform.parent = owner.transform;
        }
        AudioSource source = target.GetComponent<AudioSource>();
        if (source == null)
        {
            source = target.AddComponent<AudioSource>();
        }
        source.clip = group.m_audioClips[Random.Range(0, group.m_audioClips.Count)];
        source.volume = volume * group.Volume;
        source.loop = loop;
        source.Play();
        return source;
    }
}
