/*
 * Draws a bag slot's icon, count and name for an item id, taking the icon's bundle name from
 * DataManager's ItemData.
 */
using UnityEngine;

public class BagItem : MonoBehaviour
{
    public int ID;

    [SerializeField]
    protected NGUITexture m_Icon;

    [SerializeField]
    protected NGUILabel m_NameText;

    [SerializeField]
    protected NGUILabel m_NumText;

    [SerializeField]
    private GameObject m_Obj;

    /// <summary>
    /// Written by both Set and updateBagNum; read-only from outside.
    /// </summary>
    public int Num { get; private set; }

    protected virtual void Start()
    {
    }

    public void updateBagNum(int id, int val)
    {
        Num = val;
        // Ids 99999 through 100010 reload their icon on every count update; other ids only get
        // their count text changed.
        if (id > 99998 && id < 100011)
        {
            SetMoney(id, val);
            if (m_NumText != null)
            {
                m_NumText.text = string.Format("×" + "{0}", val);
            }
            return;
        }
        if (m_NumText != null)
        {
            m_NumText.text = string.Format("×" + "{0}", val);
        }
    }

    public virtual void Set(int id, int val)
    {
        ID = id;
        Num = val;
        // The same id range goes through SetMoney and returns early.
        if (id > 99998 && id < 100011)
        {
            SetMoney(id, val);
            return;
        }
        ResourceManager.LoadTexture(m_Icon, GetItemAddres(id));
        InitNum(val);
        InitName(string.Empty);
    }

    private string GetItemAddres(int pID)
    {
        // An id missing from ItemData logs an error and yields an empty address for LoadTexture.
        string tAddres = string.Empty;
        if (DataManager.Instance.ItemData.ContainsKey(pID))
        {
            tAddres = DataManager.Instance.ItemData[pID].BundleName;
        }
        else
        {
            LogManager.Log_Error("BagItem Class ID is Error (" + pID + ")");
        }
        return tAddres;
    }

    private void InitNum(int val)
    {
        // A count of 0 leaves the label's existing text, unlike updateBagNum, which writes ×0; a
        // count of 3 shows "×3".
        if (m_NumText != null && val != 0)
        {
            m_NumText.text = string.Format("×" + "{0}", val);
        }
    }

    private void InitName(string pName)
    {
        if (m_NameText != null)
        {
            m_NameText.text = pName;
        }
    }

    void SetMoney(int id, int val)
    {
        ResourceManager.LoadTexture(m_Icon, GetItemAddres(id));
        InitNum(val);
        InitName(string.Empty);
    }

    public void HideBg()
    {
        if (m_Obj != null)
        {
            NGUITools.SetActive(m_Obj, false);
        }
    }

}
