/***
 * 队伍设置
 */

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Team-editing dialog: Set gives m_TeamItem a copy of the deck, the card selector adds or removes
/// cards on that copy, OK passes the edited copy to onButtondelegate and then destroys the dialog,
/// and Cancel destroys it without raising the event.
/// </summary>
public class Panel_TeamCardSet : MonoBehaviour {

	/***
	 * 序列化
	 */
	[SerializeField]
	NGUILabel m_TeamTitle;
	//确定
	[SerializeField]
	XUIButton m_OkBtn;
	//取消
	[SerializeField]
	XUIButton m_CancelBtn;
	//队伍
	[SerializeField]
	TeamItem m_TeamItem;
	//卡组选择
	[SerializeField]
	CardSelectPanel m_CardSelectPanel;
    [SerializeField]
    GameObject m_DeckItemPrefab;                //组队界面使用的预制
	/***
	 * 普通字段
	 */

	//确定的回调函数
	public delegate void OnButtondelegate(DeckInfo pDeckInfo);
	/// <summary>
	/// Raised only from OKDelegate, with m_TeamItem.m_DeckInfo, which is the copy built in Set and
	/// not the deck the caller passed in.
	/// </summary>
	public event OnButtondelegate onButtondelegate;

    //是否是荒岛探险
    private bool IsLostIsland = false;

	void Start ()
	{
		Init ();
	}

	void OnDestroy ()
	{
	}

	/***
     * 设置初始卡组
	 */
	public void Set (DeckInfo pDeckInfo)
	{
        //队伍初始化
        //因为错误改为图片引用 所以卡牌
        m_TeamItem.Set(CopyDeckInfo( pDeckInfo ));
        
        // An empty title makes InitTitle fall back to the localized "tMyTeam" text; the
        // two-argument overload then writes its own title over it.
        InitTitle (string.Empty);     
	}

    //由于末岛传入的是 怪物队伍 不需要初始化 这样的队伍
    //然而却用到了 这个继续的传入 Set
    public void SetLostIsland()
    {
        IsLostIsland = true;
        m_CardSelectPanel.SetPrefab(m_DeckItemPrefab);
    }

	/***
	 * 设置初始卡组
	 */
	public void Set (DeckInfo pDeckInfo, string pTeamTitle)
	{
		Set (pDeckInfo);
		InitTitle (pTeamTitle);
	}
	/***
	 * 初始化标题
	 */
	void InitTitle (string pTitle)
	{
		//存在图集上所以不一定播放
		if(m_TeamTitle == null)
		{
			return;
		}

		//如果传入的长度大于0
		if(pTitle.Length > 0)
		{
			m_TeamTitle.text = pTitle;
		}
		//如果不大于0
		else
		{
			//那么用自己默认的
			m_TeamTitle.text = StringLoc.Loc ("tMyTeam");
		}
	}

	/***
	 * 复制卡组 重要
	 */
	DeckInfo CopyDeckInfo (DeckInfo pDeckInfo)
	{
		// The copy gets the same ID and leader slot and a slot map filled with the source's
		// key/value pairs, so adding or removing cards in the dialog leaves the caller's deck
		// unchanged unless OK hands the copy back.
		DeckInfo tDeckInfo = new DeckInfo();
		tDeckInfo.ID = pDeckInfo.ID;
		tDeckInfo.LeaderTeamSlot = pDeckInfo.LeaderTeamSlot;
		
		// Cleared first so the copy holds exactly the source's slots and nothing a new DeckInfo
		// may start with.
		tDeckInfo.CardSlot.Clear();
		foreach(var item in pDeckInfo.CardSlot)
		{
			tDeckInfo.CardSlot.Add(item.Key, item.Value);
		}
		return tDeckInfo;
		
	}
	/***
	 * 方法
	 */
	/***
	 * 初始化
	 */
	void Init ()
	{
		// Called from Start, so the buttons and selector are wired once per dialog instance, after
		// any Set made right after the dialog was created.
		InitBtnDelegate ();
		InitCardSelect ();
		InitTeamDelegate();
	}

	/***
	 * 初始化按钮
	 */
	void InitBtnDelegate ()
	{
		//确定按钮
		m_OkBtn.AddClickDelegate (OKDelegate);
		//取消按钮
		m_CancelBtn.AddClickDelegate (CancelDelegate);
	}

	/***
	 * 确认按钮
	 */
	void OKDelegate (GameObject gOBj)
	{
		//如果有回调函数 那么掉回
		if(onButtondelegate != null)
		{
			onButtondelegate (m_TeamItem.m_DeckInfo);
		}
		//销毁
		DestroyDialog ();
	}

	/***
	 * 取消按钮
	 */
	void CancelDelegate (GameObject gOBj)
	{
		//销毁
		DestroyDialog ();
	}
	/***
	 * 销毁窗口
	 */
	void DestroyDialog ()
	{
		PanelManagerCtrl.DestroyDialog(gameObject.name);
	}

	void InitTeamDelegate ()
	{
		m_TeamItem.onHideSelect += onHideSelect;
	}
	/***
	 * 初始化卡片选择
	 */
	void InitCardSelect ()
	{
		//注册
		m_CardSelectPanel.onSelectBound += OnSelectBound;
		m_CardSelectPanel.onSelectChange += OnSelectChange;
		//获取初始化信息
		List<CardInfo> tCardId = PlayerInfoDataTool.CanBattleCards();
		//初始化成功函数
		m_CardSelectPanel.onInitEnd += OnInitEnd;
        m_CardSelectPanel.MaxSelect = 1;
		// onInitEnd is subscribed before Init, so the handler is already in place when the
		// selector finishes building its items.
		m_CardSelectPanel.Init (tCardId);
	}

	void onHideSelect(CardInfo pCardInfo)
	{
		m_CardSelectPanel.HideSelect (pCardInfo);
	}

	/***
	 * 当选择移动
	 */
	void OnSelectBound (DeckItem_Select tDs, bool isSelect)
	{
        // A select acts as a toggle: if the card's bag slot is already in the deck it is removed,
        // otherwise added; a deselect always removes it.
        CardInfo tInfo = tDs.Card.Info;
		//选择
		if(isSelect)
		{
			//如果在对应位置已经存在
			if(m_TeamItem.m_DeckInfo.IsHaveCard(tInfo.bagSlot))
			{
				m_TeamItem.RemoveCard(tInfo);
			}
			//否则不存在那么直接添加
			else
			{
				m_TeamItem.AddCard(tInfo);
			}
		}
		//非选择
		else
		{
			//那么删除
			m_TeamItem.RemoveCard(tInfo);
		}
	}

	void OnSelectChange (List<CardInfo> itemList)
	{
		// The argument is not read; the flags are rebuilt from the deck instead, and each selector
		// item is flagged when its card IsEqual to any card now in the deck.
		List<CardInfo> cardList = new List<CardInfo>( m_TeamItem.m_DeckInfo.CardSlot.Values );
		List<DeckItem_Select> tDeckItem = m_CardSelectPanel.GetAllItem();

        for (int i = 0, imax = tDeckItem.Count; i < imax; ++i)
        {
			DeckItem_SwapDeckLoc tItem = tDeckItem[i].gameObject.GetComponent<DeckItem_SwapDeckLoc>();
			bool isFind = false;
			for (int j = 0, jmax = cardList.Count; j < jmax; ++j)
            {
				var card = cardList[j];
				if (tItem.Card.Info.IsEqual(card))
                {
					isFind = true;
					break;
                }
            }

			tItem.ShowFlag(isFind);
		}
	}
	/***
	 * 当初始化完成
	 */
	void OnInitEnd ()
	{
		// Run once the items exist, so the starting deck's cards are flagged; an empty list is
		// passed because OnSelectChange ignores it.
		OnSelectChange (new List<CardInfo>());
	}

	/***
	 * 隐藏左边的按钮
	 */
	public void HideLeftButton ()
	{
		// With Cancel hidden, OK is the only button that closes the dialog.
		NGUITools.SetActive (m_CancelBtn.gameObject, false);
	}
}
