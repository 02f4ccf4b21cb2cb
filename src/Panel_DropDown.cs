/*
 * Runs a dropdown menu kept reachable through a static Instance. A caller passes its
 * DropdownButton and a position to Show, then adds entries with AddItem. Each entry's button gets
 * the panel's own handler, which records a valid choice and closes "DropDown_Dlg", plus the
 * caller's delegate. On destruction the calling button gets FinishSelect with whether an entry was
 * picked. Clicking the panel itself also closes it while DestroyWhenClickOut is true.
 */
using UnityEngine;
using System.Collections.Generic;
public class Panel_DropDown : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private NGUIGrid m_Grid;
    [SerializeField]
    private NGUISprite m_BackSprite;
    [SerializeField]
    private NGUISprite m_FrameSprite;
    [SerializeField]
    private Transform m_BottomGroup; 

    private DropdownButton m_CallButton;
    /// <summary>
    /// Stays false unless an entry is clicked, so closing by clicking outside reports an invalid
    /// selection.
    /// </summary>
    private bool m_ValidSelect; 

    private List<XUIButton> m_Items = new List<XUIButton>();
    public bool DestroyWhenClickOut = true;

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened dropdown.
    /// </summary>
    public static Panel_DropDown Instance = null;
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {

    }
    void OnDestroy()
    {
        if (m_CallButton != null)
        {
            // Runs on every close path, whether an entry was chosen or the user clicked outside.
            m_CallButton.FinishSelect(m_ValidSelect);
        }
    }
    public void Show( DropdownButton btn, Vector3 position  )
    {
        m_CallButton = btn;
        // The world position is applied first, and the z shift is then done in local coordinates,
        // so the 10 is in parent units.
        transform.position = position;
        Vector3 tPosition = transform.localPosition;
        tPosition.z-=10;
        transform.localPosition = tPosition;
    }

    public void AddItem( string name , NGUIEventListener.VoidDelegate del , int num )
    {
        GameObject smgo = (GameObject)Instantiate(m_ItemPrefab);
        Transform sm = smgo.transform;
        sm.parent = m_Grid.transform;

        sm.localScale = Vector3.one;
        sm.localPosition = Vector3.zero;

        XUIButton tButton = smgo.GetComponent<XUIButton>();
        m_Items.Add(tButton);
        DropdownMenuItem item = smgo.GetComponent<DropdownMenuItem>();
        item.Set(name);
        item.SetNum(num);
        // Both handlers go on the same button: the panel's handler marks the choice valid and
        // closes the menu, and del carries the caller's action.
        tButton.AddClickDelegate(ButtonClickDelegate);
        tButton.AddClickDelegate(del);
        
        m_Grid.Reposition();
    }

    public XUIButton GetButton(int idx)
    {
        // An idx past the end gives null; for example, idx 3 with three items.
        if (idx < m_Items.Count)
        {
            return m_Items[idx];
        }
        return null;

    }
    public void AddItem(string name, NGUIEventListener.VoidDelegate del)
    {
        // Entries added without a number get 0.
        AddItem(name, del, 0);
    }
    void ButtonClickDelegate( GameObject go )
    {
        m_ValidSelect = true;
        PanelManagerCtrl.DestroyDialog("DropDown_Dlg");
    }
    void OnClick()
    {
        if (DestroyWhenClickOut)
        {
            PanelManagerCtrl.DestroyDialog("DropDown_Dlg");
        }
    }
}
