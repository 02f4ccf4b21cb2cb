/*
 * Hub panel for the card teams. It pages through a row of team detail items, keeps m_TeamIndex and
 * the index icon in sync with the shown team, and links to the card collection, the equipment bag
 * and the material dialog. Paging happens either through the arrow buttons, which spring the panel
 * to a computed offset, or by dragging, after which the centring callback reads the TeamID of the
 * centred item. Server results about line-ups, captains and equipment refresh the matching team
 * items.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_CardAllTeam : MonoBehaviour
{
    #region UI

    [SerializeField]
    private TeamIndexIcon m_IndexIcon;

	[SerializeField] XUIButton m_MaterialBtn;
	
    [SerializeField]
    private XUIButton m_AllCardBtn;

    [SerializeField]
    private XUIButton m_EquipmentsBtn;

    [SerializeField]
    private List<TeamDetailsItem> m_TeamList = new List<TeamDetailsItem>();

    [SerializeField]
    private NGUICenterOnChild m_CenterOnChild;

    [SerializeField]
    private XUIButton m_ArrowPrev;

    [SerializeField]
    private XUIButton m_ArrowNext;

    #endregion

    #region Data

    /// <summary>
    /// One-based team number, kept between 1 and 4 by the arrow buttons.
    /// </summary>
    public int m_TeamIndex = 1;

    /// <summary>
    /// Makes arrow presses return early while set.
    /// </summary>
    bool m_IsMove;

    [SerializeField]
    private NGUIPanel m_Panel;

    [SerializeField]
    private NGUIGrid m_Grid;

    /// <summary>
    /// Spring strength passed to SpringPanel.Begin when paging.
    /// </summary>
    [SerializeField]
    private float strength = 8f;

    #endregion

    void Start()
    {

        Panel_Top.Instance.SetBackPanel("Home_Panel");
        Panel_Top.Instance.ShowBottom(true);
        MenuObject.Instance.onselectMaxPowerCardArrayResult += onselectMaxPowerCardArrayResult;
        MenuObject.Instance.onselectDefCardArrayResult += onselectDefCardArrayResult;
        MenuObject.Instance.onselectCaptainCardResult += onselectCaptainCardResult;
        MenuObject.Instance.onlinktoCardArray += onlinktoCardArray;
        MenuObject.Instance.onUnEquipCardArrayResult += onUnEquipCardArrayResult;
        m_ArrowNext.AddClickDelegate(NextPageDelegate);
        m_ArrowPrev.AddClickDelegate(PrePageDelegate);
        Init();
    }


    void OnDestroy()
    {
        MenuObject.Instance.onselectMaxPowerCardArrayResult -= onselectMaxPowerCardArrayResult;
        MenuObject.Instance.onselectDefCardArrayResult -= onselectDefCardArrayResult;
        MenuObject.Instance.onselectCaptainCardResult -= onselectCaptainCardResult;
        MenuObject.Instance.onlinktoCardArray -= onlinktoCardArray;
        MenuObject.Instance.onUnEquipCardArrayResult -= onUnEquipCardArrayResult;
        m_CenterOnChild = null;
    }

    void Init()
    {
        m_AllCardBtn.AddClickDelegate(AllCardDelegate);
        m_EquipmentsBtn.AddClickDelegate(AllEquipmentDelegate);
		m_MaterialBtn.AddClickDelegate(MaterialDelegate);
        // After a drag settles on a child, UpdateTeamInfo copies that child's TeamID into
        // m_TeamIndex.
        m_CenterOnChild.onFinished += UpdateTeamInfo;
        InitTeamInfo();
    }

    void InitTeamInfo()
    {
        if (m_IndexIcon != null)
        {
            m_IndexIcon.Set(m_TeamIndex);
        }
    }

    void UpdateTeamInfo()
    {
        // Returns early if nothing is centred or the centred object has no TeamDetailsItem.
        if (m_CenterOnChild.centeredObject == null)
        {
            return;
        }
        var tInfo = m_CenterOnChild.centeredObject.GetComponent<TeamDetailsItem>();
        if (tInfo == null)
        {
            return;
        }
        m_TeamIndex = tInfo.TeamID;
        InitTeamInfo();
    }

    void AllCardDelegate(GameObject gObj)
    {
        PanelManagerCtrl.BringIn("CardBagColleciton_Panel");
    }

    void AllEquipmentDelegate(GameObject gObj)
    {
        PanelManagerCtrl.BringIn("EquipmentBag_Panel");
    }
	
	void MaterialDelegate(GameObject gObj)
	{
		// The material dialog opens over a hidden hub, and ShowPanel(true) restores it.
		ShowPanel(false);
		PanelManagerCtrl.ShowDialog("MaterialBag_Dlg");
	}
	
	public void ShowPanel(bool flag)
	{
		if(flag == false)
        {
            // Hides by moving far below the view rather than deactivating, so the object and its
            // subscriptions stay alive.
            transform.localPosition = new Vector3(0, -6000, transform.localPosition.z);
        }
		else
		{
            transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
		}
	}

    void onselectMaxPowerCardArrayResult()
    {
        // Only the first team item is refreshed for this result.
        m_TeamList[0].UpdateTeamCardList();
    }

    void onselectDefCardArrayResult()
    {
        for (int i = 0, imax = m_TeamList.Count; i < imax; ++i)
        {
            m_TeamList[i].UpdateTeamCardList();
        }

        InitTeamInfo();
    }

    void onselectCaptainCardResult()
    {
        int DstbagID = TempData.GlobalDatas.GetData<int>("selectCaptainCard_DstbagID");
        for (int i = 0; i < m_TeamList.Count; i++)
        {
            m_TeamList[i].UpdateTeamLeader();
        }
    }

    void onlinktoCardArray(int DstbagID)
    {

        // Only the first item with a matching TeamID is animated.
        for (int i = 0; i < m_TeamList.Count; i++)
        {
            if (m_TeamList[i].TeamID == DstbagID)
            {
                m_TeamList[i].AnimationUpdateTeamCardList();
                break;
            }
        }
    }

    void onUnEquipCardArrayResult()
    {
        // The team ID comes from shared temporary data stored under this key, not from the event.
        int DstbagID = TempData.GlobalDatas.GetData<int>("onUnEquipCardArray_DstbagID");
        for (int i = 0; i < m_TeamList.Count; i++)
        {
            if (m_TeamList[i].TeamID == DstbagID)
            {
                m_TeamList[i].AnimationUpdateTeamCardList();
                break;
            }
        }
    }

    public void ShowCardTeamDetails()
    {
        for (int i = 0; i < m_TeamList.Count; i++)
        {
            m_TeamList[i].ShowCardTeamDetails(true);
        }
    }

    void PrePageDelegate(GameObject tObj)
    {
        if (m_IsMove)
        {
            return;
        }
        m_IsMove = true;
        ShowPageBtnBox(false);
        m_TeamIndex--;
        // Clamps instead of wrapping, so pressing previous on team 1 stays on team 1.
        m_TeamIndex = endIndex(m_TeamIndex, 1, 4);
        Move(m_TeamIndex);
        InitTeamInfo();
    }

    void NextPageDelegate(GameObject tObj)
    {
        if (m_IsMove)
        {
            return;
        }
        m_IsMove = true;
        ShowPageBtnBox(false);
        m_TeamIndex++;
        // Likewise, pressing next on team 4 stays on team 4.
        m_TeamIndex = endIndex(m_TeamIndex, 1, 4);
        Move(m_TeamIndex);
        InitTeamInfo();
    }

    void Move(int page)
    {
        // Page n sits n-1 cell widths to the left. With 600-wide cells, page 3 moves the panel to
        // x = -1200.
        Vector3 TmovetoPos = new Vector3(-m_Grid.cellWidth * (page - 1), 0f, 0f);
        SpringPanel.Begin(m_Panel.gameObject, TmovetoPos, strength);
        // Clears the guard and re-enables the arrows in this same call, right after the spring
        // starts rather than when it finishes.
        ShowDestroy();
    }

    void ShowDestroy()
    {
        m_IsMove = false;
        ShowPageBtnBox(true);
    }

    /// <summary>
    /// Clamps page into the range min to max. With the 1 and 4 used here, 0 becomes 1 and 5 becomes
    /// 4.
    /// </summary>
    int endIndex(int page, int min, int max)
    {
        if (page < min)
        {
            page = min;
        }
        else if (page > max)
        {
            page = max;
        }
        return page;
    }

    void ShowPageBtnBox(bool tShow)
    {
        // Arrow presses are blocked by toggling the arrows' BoxCollider components, so both arrows
        // need one.
        var tPrev = m_ArrowPrev.GetComponent<BoxCollider>();
        tPrev.enabled = tShow;
        var tNext = m_ArrowNext.GetComponent<BoxCollider>();
        tNext.enabled = tShow;
    }
}
