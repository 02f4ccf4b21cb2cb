/*
 * A material slot that also shows an extra object while it holds a material and hides it when
 * emptied.
 */
using UnityEngine;

public class Material01Item : MaterialItem
{
    [SerializeField]
    private GameObject          m_OtherObj;

	void Start () 
    {
	
	}

    public override void Set(int iNeedId, int iNeedCount)
    {
        base.Set(iNeedId, iNeedCount);
        if (m_OtherObj != null)
        {
            // Runs after the base Set, so the object shows only once the material has been drawn.
            NGUITools.SetActive(m_OtherObj, true);
        }
    }

    public override void MakeEmpty()
    {
        base.MakeEmpty();
        if (m_OtherObj != null)
        {
            NGUITools.SetActive(m_OtherObj, false);
        }
    }
}
