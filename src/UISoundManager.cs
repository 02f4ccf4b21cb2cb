/*
 * Plays UI sounds by group name through the SoundSet on the same GameObject; Range and SoundGroup
 * are serializable settings for inspector use.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Range
{
public float m_min;
public float m_max;
public Range(float min, float max)
{
m_min = min;
m_max = max;
}
/// <summary>
/// Picks a float between m_min and m_max through Unity's Random.Range.
/// </summary>
public float GetRandom()
{
return Random.Range( m_min, m_max );
}
public float max { get { return m_max; } }
public float min { get { return m_min; } }
}

[System.Serializable]
public class SoundGroup
{
public string groupName = string.Empty;
public List< AudioClip > m_audioClips = new List< AudioClip >();
public float Volume = 1.0f;
}

public class UISoundManager : MonoBehaviour
{ 
public static UISoundManager instance = null;
private SoundSet m_SoundSet;
void Awake()
{
instance = this;
m_SoundSet = gameObject.GetComponent<SoundSet>();
}

void OnDestroy()
{
instance = null;
}

public AudioSource Play(string groupName)
{
return m_SoundSet.Play( groupName , gameObject );
}

/// <summary>
/// This overload also passes SoundManager's main volume and the loop flag.
/// </summary>
public AudioSource Play(string groupName , bool loop)
{
return m_SoundSet.Play( groupName , gameObject , SoundManager.Instance.MainSoundVolume, loop, true);
}
}
