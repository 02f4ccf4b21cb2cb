using UnityEngine;

/// <summary>
/// One fruit kind of the fruit bag with the count owned; a click opens the confirm dialog that adds
/// it to the selection.
/// </summary>
public class DevilBloodItem : MonoBehaviour
{
    [SerializeField]
    BagShowItem m_BagShowItem;
    [SerializeField]
    NGUILabel m_Name;
    [SerializeField]
    XUIButton m_Btn;

    int m_ID;
    int m_Num;

    void Start()
    {
        m_Btn.AddClickDelegate(ClickDelegate);
    }

    public void Set(int id, int num)
    {
        m_ID = id;
        m_Num = num;
        m_BagShowItem.Set(id, num);
        m_Name.text = DataManager.Instance.ItemData[id].Name;
    }

    void ClickDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowDialog("DevilBloodConfirm_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_DevilBloodConfirm>("DevilBloodConfirm_Dlg").Set(m_ID, m_Num);
    }
}
