/*
 * Shows a dialog that previews the items a card draw can give, in either a coin layout or a gold
 * layout. Set stores the mode and calls Init. Init has CoinInitList or GoldInitList write the
 * localized title and labels and refill the fixed ID lists. It then clones one BagShowItem per ID
 * into the matching grid, lays out each grid, and lays out the table that stacks the sections.
 * Start wires the OK button, which destroys the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using com.nucleus.GameProtocol;

public class Panel_DrawCardDescription : MonoBehaviour {

    [SerializeField]
    XUIButton m_OkBtn;
    [SerializeField]
    NGUIGrid m_Grid01;
    [SerializeField]
    NGUIGrid m_Grid02;
    [SerializeField]
    NGUIGrid m_Grid03;
    [SerializeField]
    GameObject m_Obj03;
    [SerializeField]
    NGUILabel m_Label01;
    [SerializeField]
    NGUILabel m_Label02;
    [SerializeField]
    NGUILabel m_Label03;
    [SerializeField]
    NGUILabel m_Title;
    [SerializeField]
    BagShowItem m_PrefabItem;
    [SerializeField]
    NGUITable m_Table;

    /// <summary>
    /// False selects the coin layout with three sections; true selects the gold layout, which uses
    /// two sections and hides m_Obj03.
    /// </summary>
    bool m_IsGold = false;

    /// <summary>
    /// Each list is cleared and refilled by its init method, so rerunning the init yields the same
    /// fixed sequence rather than an appended one.
    /// </summary>
    List<int> m_GoldList01 = new List<int>();
    List<int> m_GoldList02 = new List<int>();
    List<int> m_CoinList01 = new List<int>();
    List<int> m_CoinList02 = new List<int>();
    List<int> m_CoinList03 = new List<int>();

    /// <summary>
    /// Collects every item object CreateItem instantiates, across all grids, in creation order.
    /// </summary>
    List<GameObject> m_TestList = new List<GameObject>();

    
    void Start()
    {
        m_OkBtn.AddClickDelegate(OKBtnDelegate);
    }

    /// <summary>
    /// Init branches on m_IsGold, so the flag has to be stored before Init runs.
    /// </summary>
    public void Set( bool IsGold )
    {
        m_IsGold = IsGold;
        Init();
    }

    void CoinInitList()
    {
        // The coin layout fills all three labels because all three sections stay visible.
        m_Title.text = string.Format(StringLoc.Loc("UI_CoinDrawCardTitle"));
        m_Label01.text = string.Format(StringLoc.Loc("tCoinLabel01"));
        m_Label02.text = string.Format(StringLoc.Loc("tCoinLabel02"));
        m_Label03.text = string.Format(StringLoc.Loc("tCoinLabel03"));
        // After refilling, the coin lists hold 10, 8 and 8 IDs, which become the item counts of
        // grids 1, 2 and 3.
        m_CoinList01.Clear();
        m_CoinList02.Clear();
        m_CoinList03.Clear();
        m_CoinList01.Add(81001);
        m_CoinList01.Add(81002);
        m_CoinList01.Add(81003);

        m_CoinList01.Add(84101);
        m_CoinList01.Add(84201);
        m_CoinList01.Add(84301);
        m_CoinList01.Add(84401);

        m_CoinList01.Add(71001);
        m_CoinList01.Add(71002);
        m_CoinList01.Add(72001);

        m_CoinList02.Add(11052);
        m_CoinList02.Add(11064);
        m_CoinList02.Add(11077);
        m_CoinList02.Add(11081);

        m_CoinList02.Add(19101200);
        m_CoinList02.Add(18201200);
        m_CoinList02.Add(17301300);
        m_CoinList02.Add(16401300);

        m_CoinList03.Add(1088200);
        m_CoinList03.Add(1076200);
        m_CoinList03.Add(1104300);
        m_CoinList03.Add(1106300);
        m_CoinList03.Add(5101300);
        m_CoinList03.Add(9201300);
        m_CoinList03.Add(8301400);
        m_CoinList03.Add(7401400);
    }

    void GoldInitList()
    {
        // Only two labels are set here because the third section is hidden in gold mode.
        m_Title.text = string.Format(StringLoc.Loc("UI_GoldDrawCardTitle"));
        m_Label01.text = string.Format(StringLoc.Loc("tGoldLabel01"));
        m_Label02.text = string.Format(StringLoc.Loc("tGoldLabel02"));
        // Gold list 1 ends with 44 IDs and list 2 with 28. The trailing "// 11" and "// 23" match
        // zero-based positions: the 12th and 24th entries.
        m_GoldList01.Clear();
        m_GoldList02.Clear();
        // CG
        m_GoldList01.Add(1072200);
        m_GoldList01.Add(1052200);
        m_GoldList01.Add(1060200);

        m_GoldList01.Add(1073200);
        m_GoldList01.Add(1138200);
        m_GoldList01.Add(1054200);

        m_GoldList01.Add(1070200);
        m_GoldList01.Add(1075200);
        m_GoldList01.Add(1139200);

        //SR
        m_GoldList01.Add(1076200);
        m_GoldList01.Add(1088200);
        m_GoldList01.Add(1074200);// 11

        // SSR
        m_GoldList01.Add(1090300);
        m_GoldList01.Add(1110300);
        m_GoldList01.Add(1107300);

        m_GoldList01.Add(1108300);
        m_GoldList01.Add(1091300);
        m_GoldList01.Add(1111300);

        m_GoldList01.Add(1115300);
        m_GoldList01.Add(1113300);
        m_GoldList01.Add(1102300);

        m_GoldList01.Add(1112300);
        m_GoldList01.Add(1118300);
        m_GoldList01.Add(1124300);// 23

        //UR 
        m_GoldList01.Add(9101500);
        m_GoldList01.Add(9201500);
        m_GoldList01.Add(9301500);
        m_GoldList01.Add(9401500);
        m_GoldList01.Add(8101500);
        m_GoldList01.Add(8201500);
        m_GoldList01.Add(8301500);
        m_GoldList01.Add(8401500);

        m_GoldList01.Add(7101500);
        m_GoldList01.Add(7201500);
        m_GoldList01.Add(7301500);
        m_GoldList01.Add(7401500);
        m_GoldList01.Add(6101400);
        m_GoldList01.Add(6201400);
        m_GoldList01.Add(6301400);
        m_GoldList01.Add(6401400);
        m_GoldList01.Add(5101400);
        m_GoldList01.Add(5201400);
        m_GoldList01.Add(5301400);
        m_GoldList01.Add(5401400);
        //Rare

        m_GoldList02.Add(11140);
        m_GoldList02.Add(11085);
        m_GoldList02.Add(11096);
        m_GoldList02.Add(11089);
        m_GoldList02.Add(11105);
        m_GoldList02.Add(11131);
        m_GoldList02.Add(11119);
        m_GoldList02.Add(11129);

        m_GoldList02.Add(19101300);
        m_GoldList02.Add(19201300);
        m_GoldList02.Add(19301300);
        m_GoldList02.Add(19401300);
        m_GoldList02.Add(18101300);
        m_GoldList02.Add(18201300);
        m_GoldList02.Add(18301300);
        m_GoldList02.Add(18401300);
        m_GoldList02.Add(17101300);
        m_GoldList02.Add(17201300);
        m_GoldList02.Add(17301300);
        m_GoldList02.Add(17401300);
        m_GoldList02.Add(16101300);
        m_GoldList02.Add(16201300);
        m_GoldList02.Add(16301300);
        m_GoldList02.Add(16401300);
        m_GoldList02.Add(15101300);
        m_GoldList02.Add(15201300);
        m_GoldList02.Add(15301300);
        m_GoldList02.Add(15401300);
    }

    void Init()
    {
        // Both branches follow the same pattern: fill lists, clone items per grid, reposition each
        // grid, then reposition the table.
        if(!m_IsGold)
        {
            CoinInitList();
            for (int i = 0; i < m_CoinList01.Count; ++i )
            {
                // The loop index becomes the child's name, so the third item in a grid is named
                // "2".
                CreateItem(m_Grid01, m_CoinList01[i], i);
            }
            // The grid is laid out once, after all its children exist, so the layout covers every
            // item.
            m_Grid01.Reposition();

            for (int i = 0; i < m_CoinList02.Count; ++i)
            {
                CreateItem(m_Grid02, m_CoinList02[i], i);
            }
            m_Grid02.Reposition();

            for (int i = 0; i < m_CoinList03.Count; ++i)
            {
                CreateItem(m_Grid03, m_CoinList03[i], i);
            }
            m_Grid03.Reposition();
            // The table is repositioned last because its stacking depends on the sizes the grids
            // just took after their own layout.
            m_Table.Reposition();

        }
        else
        {
            GoldInitList();
            // The third section is deactivated before this branch repositions the table.
            NGUITools.SetActive(m_Obj03, false);
            for (int i = 0; i < m_GoldList01.Count; ++i)
            {
                CreateItem(m_Grid01, m_GoldList01[i], i);
            }
            m_Grid01.Reposition();

            for (int i = 0; i < m_GoldList02.Count; ++i)
            {
                CreateItem(m_Grid02, m_GoldList02[i], i);
            }
            m_Grid02.Reposition();
            m_Table.Reposition();
        }
    }

    void CreateItem(NGUIGrid _Grid, int tID, int tCount)
    {
        // AddChild clones the prefab and parents the clone under the grid's object.
        GameObject smGUIObj = NGUITools.AddChild(_Grid.gameObject, m_PrefabItem.gameObject);
        smGUIObj.AddComponent<NGUIDragPanelContents>();
        // Names restart at "0" in each grid, so names repeat across grids.
        smGUIObj.name = tCount.ToString();
        BagShowItem tBagShowItem = smGUIObj.GetComponent<BagShowItem>();
        tBagShowItem.Set(tID, 0);
        m_TestList.Add(smGUIObj);
    }

    void OKBtnDelegate(GameObject tObj)
    {
        // Closes by this object's name, so the dialog must be known to PanelManagerCtrl under that
        // same name.
        PanelManagerCtrl.DestroyDialog(gameObject.name);
    }
}
