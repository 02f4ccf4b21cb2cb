/*
 * Mine screen. It shows the player's mine holes from PlayerInfomation.MineinfoSimpleVec as a
 * scrollable grid, sends explore, attack and defence-team requests to the server, and keeps the
 * grid in step with server events. Start subscribes to MenuObject events and OnDestroy removes
 * them. A private search result is held in m_SetDefMineTeamInfo until the team dialog returns a
 * deck; attacking a public one stores its owner in AttackMineAccount for the opponent dialog. The
 * search cooldown end time is recomputed on each manage-info update and drawn every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using IUnityEvent;

public class Panel_Mine: MonoBehaviour
{
	[SerializeField]
	private XUIButton m_BackBtn;

	[SerializeField]
	private XUIButton m_MiningBtn;

	[SerializeField]
	private XUIButton m_SearchBtn;

	[SerializeField]
	private XUIButton m_RecordBtn;

	[SerializeField]
	private XUIButton m_ApplyBtn;

	[SerializeField]
	private NGUIGrid m_Grid;
	
	[SerializeField]
	private NGUIDraggablePanel m_DragPanel;
	
	[SerializeField]
	private MineSimpleInfoItem m_SearchPrivateMine;

	[SerializeField]
	private MineSimpleInfoItem m_SearchPublicMine;

	[SerializeField]
	private MineInfoItem m_PrefabMineItem;

	[SerializeField]
	private NGUILabel mSearchCDLabel;

	/// <summary>
	/// Private mine waiting for a defence deck. It is set on a private-result click and cleared
	/// once the request is sent or the search results are hidden.
	/// </summary>
	private MineHoleSimpleInfo m_SetDefMineTeamInfo = null;

	/// <summary>
	/// Owner of the mine last attacked, kept until the PvP game is created so the opponent dialog
	/// can show it.
	/// </summary>
	public static string AttackMineAccount = string.Empty;

	/// <summary>
	/// Grid items, kept sorted by mine birth time.
	/// </summary>
	private List<MineInfoItem> m_MineList = new List<MineInfoItem>();

	/// <summary>
	/// End time of the search cooldown, computed by InitSearchCDEndTime.
	/// </summary>
	int mSearchEndTime;
	void Start()
	{
		InputManager.Instance.Register( new InputManager.voidDelegate(IBackDeleagte));

		MenuObject.Instance.onexploreMineResult  += new MenuObject.on_exploreMineResult(onexploreMineResult );
		MenuObject.Instance.onAbortMineResult += new MenuObject.on_abortMineResult( onAbortMineResult );
		MenuObject.Instance.onsendServerMineHoleList += new MenuObject.voidDelegate( onsendServerMineHoleList );
		MenuObject.Instance.onCreateMineHolePvPGameOk += new MenuObject.voidDelegate( onCreateMineHolePvPGameOk );
		MenuObject.Instance.onupdateMineHoleManageInfo += new MenuObject.voidDelegate( InitSearchCDEndTime );
		
		Init();
	}

	void Update()
	{
		InitSearchCDLabel();
	}

	void OnDestroy()
	{
		InputManager.Instance.UnRegister( new InputManager.voidDelegate(IBackDeleagte));

		MenuObject.Instance.onexploreMineResult  -= new MenuObject.on_exploreMineResult(onexploreMineResult );
		MenuObject.Instance.onAbortMineResult -= new MenuObject.on_abortMineResult( onAbortMineResult );
		MenuObject.Instance.onsendServerMineHoleList -= new MenuObject.voidDelegate( onsendServerMineHoleList );
		MenuObject.Instance.onCreateMineHolePvPGameOk -= new MenuObject.voidDelegate( onCreateMineHolePvPGameOk );
		MenuObject.Instance.onupdateMineHoleManageInfo -= new MenuObject.voidDelegate( InitSearchCDEndTime );
	}

	void Init()
	{
		m_BackBtn.AddClickDelegate( BackDelegate );
		m_MiningBtn.AddClickDelegate( MiningDelegate );
		m_SearchBtn.AddClickDelegate( SearchDelegate );
		m_RecordBtn.AddClickDelegate( RecordDelegate );
		// The record button is wired but starts disabled.
		m_RecordBtn.isEnabled = false;
		m_ApplyBtn.AddClickDelegate( ApplyDelegate );

		InitInfo();
	}

	private void InitSearchCDLabel()
	{
		if( mSearchCDLabel != null && PlayerInfomation.Instance.ManageMineInfoSimple != null )
		{
			// Refreshed every frame because the remaining time changes while the panel is open.
			mSearchCDLabel.text = string.Format( StringLoc.Loc("UI_Mine_SearchCD"), PlayerInfoDataTool.LeftTime03_Hour( mSearchEndTime ) );
		}
	}

	private void InitSearchCDEndTime()
	{
		mSearchEndTime = 0;
		PlayerManageMineHoleInfo tPlayerManageMineInfo = PlayerInfomation.Instance.ManageMineInfoSimple;
		// Each past search adds (i + 1) times the base time, a triangular sum. Three searches add
		// base × (1 + 2 + 3) = 6 × base on top of firstexploreTime.
		for( int i = 0, m = tPlayerManageMineInfo.exploreNums; i < m; i++  )
		{
			mSearchEndTime += ( i + 1 ) * GameEnum.MineSearchBaseTime;
		}
		mSearchEndTime += tPlayerManageMineInfo.firstexploreTime;
	}

	private void InitInfo()
	{
		m_SearchPrivateMine.onLeftClick += new MineSimpleInfoItem.OnLeftClick( OnMineInfoPrivateLeftClick );
		m_SearchPublicMine.onLeftClick += new MineSimpleInfoItem.OnLeftClick( OnMineInfoPublicLeftClick );

		HideSearItem();

		InitAllItem();

		InitSearchCDEndTime();
	}

	private void InitAllItem()
	{
		if( PlayerInfomation.Instance.MineinfoSimpleVec == null )
		{
			Debug.LogError("PlayerInfomation.Instance.MineinfoSimpleVec is Null");
			return;
		}
		m_MineList.Clear();
		
		for( int i=0, m=PlayerInfomation.Instance.MineinfoSimpleVec.Count; i<m; i++ )
		{
			MineHoleSimpleInfo tInfo = (MineHoleSimpleInfo)PlayerInfomation.Instance.MineinfoSimpleVec[i];
			InitItem( tInfo );
		}
	}

	private void HideSearItem()
	{
		NGUITools.SetActive( m_SearchPrivateMine.gameObject, false );
		NGUITools.SetActive( m_SearchPublicMine.gameObject, false );

		m_SetDefMineTeamInfo = null;
	}

	private void OnAddTeamToMine( DeckInfo pDeckInfo )
	{
		if( m_SetDefMineTeamInfo == null )
		{
			LogManager.Log_Error("dont know m_SetDefMineTeamInfo Info, this is Null");
			return;
		}
		
		int Root_DST = GameEnum.BAG_CARD;
		int DestBagID = 6;
		vectorInt src_slots = new vectorInt();
		vectorInt dst_position = new vectorInt();
		
		// Always sends four positions, with an empty deck position sent as slot -1. Example: cards
		// only at positions 0 and 2 give src_slots [s0, -1, s2, -1] and dst_position [0, 1, 2, 3].
		// The destination bag ID is kept in TempData before the request goes out.
		for(int i=0; i<4; i++){
			
			dst_position.Add(i);
			if( pDeckInfo.GetCard( i ) != null )
			{
				src_slots.Add( pDeckInfo.GetCard( i ).bagSlot );
			}
			else
				src_slots.Add( -1 );
		}
		
		//DestBagID
		TempData.GlobalDatas.AddData("linktoCardArray_DstbagID", DestBagID);
		
		PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol( ProtocolGame_SendRequest.linktoCardArray( (uint)Root_DST, src_slots, (byte)DestBagID, dst_position, m_SetDefMineTeamInfo.mineID ) );
		// Cleared after sending, so a later deck choice without a new private click is logged and
		// ignored.
		m_SetDefMineTeamInfo = null;
	}

	private void OnMineInfoPublicLeftClick( MineHoleSimpleInfo pInfo )
	{
		PanelManagerCtrl.ShowWait();
		// Stored before the request so onCreateMineHolePvPGameOk can name the opponent.
		AttackMineAccount = pInfo.mineOwner;
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol( ProtocolGame_SendRequest.attackMine( pInfo.mineID ) );
	}

	private void OnMineInfoPrivateLeftClick( MineHoleSimpleInfo pInfo )
	{
		m_SetDefMineTeamInfo = pInfo;
		PanelManagerCtrl.ShowDialog("TeamCardSet_Dlg");
		Panel_TeamCardSet tPanel = PanelManagerCtrl.GetDialogComponent<Panel_TeamCardSet>( "TeamCardSet_Dlg" );
		tPanel.Set( PlayerInfomation.Instance.DefDeck ) ;
		// OnAddTeamToMine receives the deck the player confirms in that dialog.
		tPanel.onButtondelegate += new Panel_TeamCardSet.OnButtondelegate( OnAddTeamToMine );
	}

	private void BackDelegate( GameObject gObj )
	{
		IBackDeleagte();
	}

	private void IBackDeleagte()
	{
		PanelManagerCtrl.BringIn( "PVPStart_Panel", SwitchType.None );
	}

	private void MiningDelegate( GameObject gObj )
	{
		// Type-0 results are added to the grid by onexploreMineResult; other types appear in the
		// public search slot.
		SendMessageForSearchMine(0);
	}

	private void SearchDelegate( GameObject gObj )
	{
		SendMessageForSearchMine(1);
	}

	void SendMessageForSearchMine( int pMineType )
	{
		EMineHoleType tType = new EMineHoleType();
		tType.Set( pMineType );

		PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol( ProtocolGame_SendRequest.exploreMine( tType ) );
	}

	private void RecordDelegate( GameObject gObj )
	{
		PanelManagerCtrl.ShowDialog( "MineHistroy_Dlg" );
	}

	private void ApplyDelegate( GameObject gObj )
	{
		PanelManagerCtrl.ShowDialog( "MineLookInfo_Dlg" );
		PanelManagerCtrl.GetDialogComponent<Panel_MineLookInfo>("MineLookInfo_Dlg" ).Set( PlayerInfomation.Instance.MineHoleInviteInfoList );
	}

	private void InitMineHoleSimpleInfo( MineHoleSimpleInfo pInfo )
	{
	}

	private void InitItem( MineHoleSimpleInfo pInfo )
	{
		GameObject tObject = NGUITools.AddChild( m_Grid.gameObject, m_PrefabMineItem.gameObject );
		MineInfoItem tMineInfoItem = tObject.GetComponent<MineInfoItem>();
		tMineInfoItem.Set( pInfo );
		m_MineList.Add( tMineInfoItem );
		// Sorting reorders m_MineList only, not the grid children.
		m_MineList.Sort( SortMine );
		 
		// The name is birth time plus MineLife, zero-padded to 11 digits, so non-negative values
		// up to that length sort as text in numeric order. Example: 1000 + 500 gives 00000001500.
		tObject.name = string.Format("{0:00000000000}", pInfo.minebirthTime + PlayerInfomation.Instance.MineLife);
	}

	private int SortMine( MineInfoItem mA, MineInfoItem mB )
	{
		//进来时间升序
		if( mA.MineInfo.minebirthTime > mB.MineInfo.minebirthTime )
		{
			return 1;
		}
		if( mA.MineInfo.minebirthTime < mB.MineInfo.minebirthTime )
		{
			return -1;
		}
		return 0;
	}

	private void CreateSimpleMineItem( MineHoleSimpleInfo pInfo )
	{
		InitItem( pInfo );
		m_Grid.Reposition();
	}

	private void MoveAndCreate( MineHoleSimpleInfo pInfo )
	{
		CreateSimpleMineItem( pInfo );
		
		// Scrolls so the last cell is in view. With 3 items and cellWidth 200, the panel moves to
		// x = -400.
		Vector3 tVec = new Vector3( -m_Grid.cellWidth*( m_MineList.Count - 1 ), 0f, 0f );
		SpringPanel tSpringPanel = SpringPanel.Begin( m_DragPanel.gameObject, tVec, 12 );
	}

	private void onexploreMineResult( vectorMineHoleSimpleInfo mineIDList )
	{
		bool bInit = false;
		// Only the first result is handled; the loop always breaks after one entry.
		for( int i=0, m=mineIDList.Count; i<m; i++ )
		{
			MineHoleSimpleInfo tInfo = (MineHoleSimpleInfo)mineIDList[i];
			// A type-0 result joins the grid, and the scroll targets its index (Count - 1). Any
			// other type fills the public search slot, and the scroll targets index Count, as it
			// also does for an empty list.
			if( tInfo.mineType.Get() == 0 )
			{
				InitItem( tInfo );
				bInit = true;
			}else{
				bInit = false;

				NGUITools.SetActive( m_SearchPrivateMine.gameObject, false );
				NGUITools.SetActive( m_SearchPublicMine.gameObject, true );
				m_SearchPublicMine.Set( tInfo );
			}
			break;
		}

		m_Grid.Reposition();
		
		MovePanel( m_MineList.Count + ( bInit ? ( -1 ) : 0 ) );
	}
	
	private void MovePanel( int tIndex )
	{
		// Negative indexes clamp to the first cell; the panel keeps its y and z.
		tIndex = tIndex <= 0 ? 0 : tIndex ;

		Transform tTransform = m_DragPanel.transform;
		Vector3 tVec = new Vector3( -m_Grid.cellWidth*tIndex, tTransform.localPosition.y, tTransform.localPosition.z );
		SpringPanel tSpringPanel = SpringPanel.Begin( m_DragPanel.gameObject, tVec, 12 );
	}

	private void onlinktoCardArray( int DstbagID )
	{
		HideSearItem();
	}

	//Delete and Insert
	private void onsendServerMineHoleList()
	{
		// Syncs the grid with the latest list in three passes: delete items whose mine ID is gone,
		// update the ones still present, then add the new IDs.
		List<MineHoleSimpleInfo> tArray = new List<MineHoleSimpleInfo>();
		for( int i = 0, m = PlayerInfomation.Instance.MineinfoSimpleVec.Count; i < m; i++ )
		{
			tArray.Add( (MineHoleSimpleInfo)PlayerInfomation.Instance.MineinfoSimpleVec[i] );
		}

		// Runs backwards so RemoveAt does not shift items not yet visited.
		for( int i = m_MineList.Count - 1; i >= 0; i-- )
		{
			MineInfoItem tMineInfoItem = m_MineList[i];

			bool bDelete = true;
			for( int j = 0, n = tArray.Count; j < n; j++ )
			{
				MineHoleSimpleInfo tInfo = (MineHoleSimpleInfo)tArray[j];
				if( tInfo.mineID == tMineInfoItem.MineInfo.mineID )
				{
					bDelete = false;
					break;
				}
			}
			if( bDelete )
			{
				// Detaching first keeps the object out of the Reposition below, since Destroy only
				// takes effect at the end of the frame.
				tMineInfoItem.gameObject.transform.parent = null;
				Destroy( tMineInfoItem.gameObject );
				m_MineList.RemoveAt(i);
				Debug.LogError("BUG: tMineInfoItem:" + tMineInfoItem.MineInfo.mineOwner );
			}
		}

		//Modify
		for( int i = 0, m = PlayerInfomation.Instance.MineinfoSimpleVec.Count; i < m; i++ )
		{
			MineHoleSimpleInfo tInfo = (MineHoleSimpleInfo)PlayerInfomation.Instance.MineinfoSimpleVec[i];
			for( int j = 0; j < m_MineList.Count; j++ )
			{
				MineInfoItem tMineInfoItem = m_MineList[j];
				if( tMineInfoItem.MineInfo.mineID == tInfo.mineID )
				{
					tMineInfoItem.Set( tInfo );
				}
			}
		}

		//Add
		for( int i = 0, m = PlayerInfomation.Instance.MineinfoSimpleVec.Count; i < m; i++ )
		{
			MineHoleSimpleInfo tInfo = (MineHoleSimpleInfo)PlayerInfomation.Instance.MineinfoSimpleVec[i];

			bool tbFind = false;
			for( int j = 0; j < m_MineList.Count; j++ )
			{
				MineInfoItem tMineInfoItem = m_MineList[j];
				if( tMineInfoItem.MineInfo.mineID == tInfo.mineID )
				{
					tbFind = true;
					break;
				}
			}

			if( !tbFind )
			{
				// InitItem adds the new item and re-sorts the list.
				InitItem( tInfo );
			}
		}
		
		m_Grid.Reposition();
	}

	private void onCreateMineHolePvPGameOk()
	{
		PanelManagerCtrl.ShowDialog( "MineOppoentInfo_Dlg" );
		PanelManagerCtrl.GetDialogComponent<Panel_MineOpponenetInfo>("MineOppoentInfo_Dlg").Set( AttackMineAccount );
	}
	
	private void onAbortMineResult( long mineID )
	{
		// The count is cached, so the loop must stop right after RemoveAt; only the first matching
		// item is removed.
		for( int i = 0, m = m_MineList.Count; i < m; i++ )
		{
			MineSimpleInfoItem tMineInfoItem = m_MineList[i];
			if( tMineInfoItem.MineInfo.mineID == mineID )
			{
				m_MineList.RemoveAt(i);
				tMineInfoItem.gameObject.transform.parent = null;
				Destroy( tMineInfoItem.gameObject );
				break;
			}
		}

		m_Grid.Reposition();
		// Resets the scroll position after the grid shrinks.
		m_DragPanel.ResetPosition();
	}
}
