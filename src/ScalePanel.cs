/*
 * Makes its object pop in, scaling from 1% to full size over 0.3 seconds.
 */
using UnityEngine;

public class ScalePanel : MonoBehaviour 
{
    void Start()
    {
        gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        TweenScale.Begin(gameObject, 0.3f, new Vector3(1f, 1f, 1f));
    }
}
