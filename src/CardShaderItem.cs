/*
 * Spawns one card display under a holder for a given card ID, waiting a frame after Set before
 * adding the child; each Set call adds another child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CardShaderItem : MonoBehaviour {

    [SerializeField]
    private GameObject m_Holder;
    [SerializeField]
    private GameObject m_Prefab;
    [SerializeField]
    private NGUISlider m_Silder;
  
    [SerializeField]
    private int m_ID;
   
    // Use this for initialization
	void Start () {
	}

    public void Set(int iID)
    {
        m_ID = iID;
        StartCoroutine(CreateItem());
    }

    void InitNum()
    {
        m_Silder.sliderValue = 0.5f;
       
    }
    IEnumerator CreateItem()
    {
        yield return null;
            GameObject tObj = NGUITools.AddChild(m_Holder,m_Prefab);
            tObj.GetComponent<CardItem>().Set(m_ID);
        
    }
}
