/*
 * Turns on a result star. Show lights the foreground, makes the text yellow and plays a sound.
 * When the tween finishes, a copy of the effect prefab is placed at the star and parented to it.
 */
using UnityEngine;

public class MatchEndStar : MonoBehaviour 
{
    [SerializeField]
    private GameObject      m_Foreground;

    [SerializeField]
    private NGUITweener     m_Tween;
    [SerializeField]
    private NGUILabel       m_Text;
    [SerializeField]
    private Transform       m_VFXPrefab;
    
	// Use this for initialization
	void Start () 
    {
        // The handler is attached in Start, so tweens that finish before Start spawn no effect.
        m_Tween.onFinished += onFinish;
	}
	
    public void Show()
    {
        m_Foreground.SetActive(true);
        m_Text.color = Color.yellow;
        UISoundManager.instance.Play("MatchEndStar");
    }

    private void onFinish(NGUITweener tween)
    {
        Transform vfx = ((GameObject)Instantiate(m_VFXPrefab.gameObject, transform.position, Quaternion.identity)).transform;
        // Parenting keeps the effect with the star when the star moves or is removed.
        vfx.parent = transform;
    }
}
