/*
 * Holds at most one EquipmentItem under m_Holder, or under its own transform when m_Holder is
 * unassigned. Set reuses the current item when EqualsIcon reports the same equipment ID, updating
 * only its shown info. Otherwise Set destroys the old item, instantiates PrefabManager's equipment
 * prefab, resets its local transform and fills it. MakeEmpty drops the item, so the next Set
 * always instantiates a new one.
 */
using UnityEngine;

public class EquipmentHolder : MonoBehaviour
{
    [SerializeField]
    private Transform m_Holder;
    private EquipmentItem m_Equipment;

    public EquipmentItem Equipment
    {
        get
        {
            return m_Equipment;
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// 重新设置SET:主要用于挑选的界面
    /// </summary>
    /// <param name="id"></param>
    public void Set(int id)
    {
        // Both ID overloads wrap the ID in a new EquipmentInfo and go through Set(EquipmentInfo),
        // so they follow the same reuse rule.
        Set(new EquipmentInfo(id));
    }

    /// <summary>
    /// 重新设置SET:主要用于挑选的界面,强制显示等级
    /// </summary>
    /// <param name="id"></param>
    public void Set(int id, int iLevel)
    {
        Set(new EquipmentInfo(id, iLevel));
    }

    /// <summary>
    /// 刷新装备信息："主要用于队伍界面"
    /// </summary>
    /// <param name="info"></param>
    public void Set(EquipmentInfo info)
    {
        if (m_Equipment != null)
        {
            // The match is by ID only, so the same equipment at a different level reuses the item
            // and calls SetInfo, which skips reloading the icon texture.
            if (m_Equipment.EqualsIcon(info))
            {
                m_Equipment.SetInfo(info);                
                return;
            }
            else
            {
                GameObject.Destroy(m_Equipment.gameObject);
            }
        }

        GameObject newgobj = GameObject.Instantiate(PrefabManager.Instance.EquipPrefab) as GameObject;
        if (m_Holder == null)
        {
            newgobj.transform.parent = this.gameObject.transform;
        }
        else
        {
            newgobj.transform.parent = m_Holder;
        }
        // The parent is assigned first, so these values place the new item at the holder's origin
        // at unit scale, whatever transform the prefab had.
        newgobj.transform.localPosition = Vector3.zero;
        newgobj.transform.localScale = Vector3.one;
        newgobj.transform.localRotation = Quaternion.identity;
        m_Equipment = newgobj.GetComponent<EquipmentItem>();        
        
        m_Equipment.Set(info);
    }

    public void Show()
    { 
    
    }

    public void MakeEmpty()
    {
        if (m_Equipment != null)
        {
            // Destroy is deferred, so m_Equipment is cleared here and a later Set with the same ID
            // creates a new item.
            GameObject.Destroy(m_Equipment.gameObject);
            m_Equipment = null;
        }
    }

    public void OnClick()
    {
    }
}
