/*
 * Spawns m_Prefab as a child of a holder. Only StartVfx(holder) and StartVfxDestroy store the
 * instance in mObj, so only those can later be timed out or removed; StartVfx() leaves mObj
 * unchanged.
 */
using UnityEngine;

public class PlayVfxItem : MonoBehaviour {
    [SerializeField]
    private GameObject m_Prefab = null;
    [SerializeField]
    private GameObject m_PrefabHolder = null;
    private GameObject mObj = null;
	void Start () {
	
	}
	
    public void StartVfx() {
        NGUITools.AddChild (m_PrefabHolder,m_Prefab);
    }

    public void StartVfx(GameObject pHolder) {
        mObj = NGUITools.AddChild (pHolder,m_Prefab);
        mObj.transform.localPosition = new Vector3 (mObj.transform.localPosition.x,mObj.transform.localPosition.y,-10);
    }

    /// <summary>
    /// Reuses the stored instance or spawns one under m_PrefabHolder. If it already has a
    /// DestructAfterTime, its time is left unchanged and pTime is ignored.
    /// </summary>
    public void StartVfxDestroy(float pTime) {
        if(mObj == null) {
            mObj = NGUITools.AddChild (m_PrefabHolder,m_Prefab);
        }
        DestructAfterTime tDestructAfterTime = mObj.GetComponent<DestructAfterTime>();
        if(tDestructAfterTime == null) {
            tDestructAfterTime = mObj.AddComponent<DestructAfterTime>();
            tDestructAfterTime.time = pTime;
        }
    }

    /// <summary>
    /// Destroys only the last instance stored in mObj.
    /// </summary>
    public void MakeEmpty() {
        if(mObj != null) {
            Destroy(mObj);
        }
    }
}
