/***
 * 上面的
 */

using UnityEngine;
using System.Collections;

/// <summary>
/// Top bar kept as a singleton: shows level, VIP, energy with its refill countdown, currencies and
/// experience, routes the navigation buttons to panels, and handles the back key. MenuObject events
/// are subscribed in Start and removed in OnDestroy.
/// </summary>
public class Panel_Top : MonoBehaviour {
	/***
	 * 序列化
	 */
	//主页
	[SerializeField]
	XUIButton m_HomeBtn;
	//牌组
	[SerializeField]
	XUIButton m_CardBtn;
	//PVE
	[SerializeField]
	XUIButton m_PveBtn;
	//PVP
	[SerializeField]
	XUIButton m_PvpBtn;
	//Shop
	[SerializeField]
	XUIButton m_ShopBtn;
	//更多
	[SerializeField]
	XUIButton m_MoreBtn;
	[SerializeField]
	XUIButton m_SocialBtn;

	[SerializeField]
	NGUILabel m_VIPLevel;
	[SerializeField]
	NGUILabel m_Level;
	//体力恢复倒计时
	[SerializeField]
	NGUILabel m_EnergyTime;
	//体力数量
	[SerializeField]
	NGUILabel m_Energy;
	
	[SerializeField]
	NGUILabel m_Gold;
	[SerializeField]
	NGUILabel m_Coin;

	[SerializeField]
	NGUILabel m_Username;
	
	[SerializeField]
	GameObject m_Bottom;
	//exp
	[SerializeField]
	NGUISlider m_Exp;
	//商店数量
	[SerializeField]
	NGUILabel m_ShopNum;
	//信息
	[SerializeField]
	XUIButton m_InfoBtn;

	[SerializeField]
	XUIButton m_LeftBtn;

	[SerializeField]
	XUIButton m_RightBtn;

	[SerializeField] 
	NGUIDraggablePanel m_DragPanel;

	[SerializeField]
	Transform m_StartTran;

	[SerializeField]
	NGUISprite m_RedSpot;
	/***
	 * 普通字段
	 *
	 */

	bool m_IsHide = false;

	/***
	 * 底部标记
	 **/
	public bool HideBottom = true;

	/// <summary>
	/// The m_back panel.后退面板
	/// </summary>
	private string m_BackPanelName;

	/***
	 * 单例
	 */
	public static Panel_Top Instance = null;
	void Awake ()
	{
		// Set in Awake so other scripts can reach the bar before its Start runs; cleared in
		// OnDestroy.
		Instance = this;
		
		m_IsHide = true;
	}

	void Start ()
	{
		MenuObject.Instance.onEnergyUpdate += onEnergyUpdate;
		MenuObject.Instance.onMoneyUpdate += onMoneyUpdate;
		MenuObject.Instance.onExpUpdate += onExpUpdate;
		MenuObject.Instance.onUpdateFreeShopCardBagBegin += On_UpdateFreeShopCardBagBegin;
        MenuObject.Instance.onUpdateVIPinfo += OnVIPUpdate;
		MenuObject.Instance.onUpdateFreeDrawCount += onUpdateFreeDrawCount;
		// Until SetBackPanel is called, the back key returns to Home_Panel.
		SetBackPanel("Home_Panel");
		InputManager.Instance.Register(On_BackButton);
	
		Init ();
	}

	void OnDestroy ()
	{
		Instance = null;
		MenuObject.Instance.onEnergyUpdate -= onEnergyUpdate;
		MenuObject.Instance.onMoneyUpdate -= onMoneyUpdate;
		MenuObject.Instance.onExpUpdate -= onExpUpdate;
		MenuObject.Instance.onUpdateFreeShopCardBagBegin -= On_UpdateFreeShopCardBagBegin;
        MenuObject.Instance.onUpdateVIPinfo -= OnVIPUpdate;
		MenuObject.Instance.onUpdateFreeDrawCount -= onUpdateFreeDrawCount;
		InputManager.Instance.UnRegister(On_BackButton);
	}
	
	void Update ()
	{
		// The countdown is recomputed every frame, since no event marks time passing.
		onEnergyTimeUpdate ();
	}

		
	/***
	 * 初始化
	 */
	void Init ()
	{
		// A true HideBottom makes the bottom object active.
		ShowBottom (HideBottom);

		//Home
		m_HomeBtn.AddClickDelegate (HomeDelegate);
		//卡片
		m_CardBtn.AddClickDelegate (CardDelegate);
		//PVE
		m_PveBtn.AddClickDelegate (PveDelegate);
		//PVP
		m_PvpBtn.AddClickDelegate (PvpDelegate);
		//Shop
		m_ShopBtn.AddClickDelegate (ShopDelegate);
		//More
		m_MoreBtn.AddClickDelegate (MoreDelegate);
		//Social
		m_SocialBtn.AddClickDelegate(SocialDelegate);
		//Info
		m_InfoBtn.AddClickDelegate (InfoBtnDelegate);

		//向左
		m_LeftBtn.AddClickDelegate (LeftDelegate);

		//向右
		m_RightBtn.AddClickDelegate (RightDelegate);

		//玩家信息
		InitPlayerInfomation ();

		//更新免费抽卡的数量
		On_UpdateFreeShopCardBagBegin (0, 0, 0);
	}

	public void ShowHomeBtnRedSpot()
	{
		// The red spot shows when any holds: mission rewards ready with player level 10 or above,
		// a daily reward, a level-up reward, an achievement, or a nonzero new-mail count.
		if ((PlayerInfoDataTool.MissionRewardstate () && 
			 PlayerInfomation.Instance.Level >= 10) || 
			 PlayerInfoDataTool.GetDayReWardState() ||
			 PlayerInfoDataTool.GetLevelUpdState() ||
			 PlayerInfoDataTool.GetAchievementState() ||
			 PlayerInfoDataTool.GetNewMail() != 0)
		{
			NGUITools.SetActive(m_RedSpot.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(m_RedSpot.gameObject, false);
		}
	}

	
	/***
	 * 初始化玩家信息
	 */
	void InitPlayerInfomation ()
	{
		m_Level.text = string.Format(StringLoc.Loc("UI_Top_Level"), PlayerInfomation.Instance.Level.ToString());

		//昵称
		m_Username.text = PlayerInfomation.Instance.NickName.ToString();

		//vip
		OnVIPUpdate ();


		//体力
		onEnergyUpdate ();

		//货币
		onMoneyUpdate ();

		// OnExpUpdate only sets the slider; the event handler onExpUpdate calls this whole method
		// instead.
		OnExpUpdate ();

	}

	void OnVIPUpdate()
	{
		m_VIPLevel.text = PlayerInfomation.Instance.VIPLevel.ToString ();
	}

	void OnExpUpdate()
	{
		// EXP over NeedExp as floats: 250 / 1000 gives 0.25. A NeedExp of 0 gives float division
		// by zero, which yields Infinity or NaN, not an exception.
		m_Exp.sliderValue = ((float)PlayerInfomation.Instance.EXP / (float)PlayerInfomation.Instance.NeedExp);
	}

	/***
	 * 信息 点击切换
	 */
	void InfoBtnDelegate (GameObject fObj)
	{
        PanelManagerCtrl.ShowDialog("PlayerInformation_Dlg");
	}

	/***
	 * Home按钮
	 **/
	void HomeDelegate (GameObject gObj)
	{
        // Each navigation button first closes the gift home, then brings in its panel with no
        // transition.
        MenuObject.Instance.On_CloseGiftHome();
		PanelManagerCtrl.BringIn("Home_Panel", SwitchType.None);
	}
	/***
	 * 向左的Tween
	 ***/
	void LeftDelegate (GameObject gObj)
	{
		// Left and right spring the scroll panel to fixed positions, x = 130 and x = -628, with
		// strength 8.
		SpringPanel spring = SpringPanel.Begin (m_DragPanel.gameObject, new Vector3(130f, 10f, -1f), 8);
	}

	/***
	 * 向右的Tween
	 **/
	void RightDelegate (GameObject gObj)
	{
		SpringPanel spring = SpringPanel.Begin (m_DragPanel.gameObject, new Vector3 (-628f, 10f, -1f), 8);
	}

	/***
	 * 初始化方向的状态
	 **/
	void InitDirctionState ()
	{
	}

	/***
	 * 牌组按钮
	 **/
	void CardDelegate (GameObject gObj)
	{
        MenuObject.Instance.On_CloseGiftHome();
		PanelManagerCtrl.BringIn("CardAllTeam_Panel", SwitchType.None);
	}
	
	/***
	 * PVE
	 **/
	void PveDelegate (GameObject gObj)
	{
        MenuObject.Instance.On_CloseGiftHome();
		PanelManagerCtrl.BringIn("PVEHome_Panel", SwitchType.None);
	}
	
	/***
	 * PVP
	 **/
	void PvpDelegate (GameObject gObj)
	{
        MenuObject.Instance.On_CloseGiftHome();
		PanelManagerCtrl.BringIn("PVPStart_Panel", SwitchType.None);
	}
	
	/***
	 * Shop
	 **/
	void ShopDelegate (GameObject gObj)
	{
        MenuObject.Instance.On_CloseGiftHome();
        PanelManagerCtrl.BringIn("Shop_Panel", SwitchType.None);
 	}
	
	/***
	 * 更多
	 **/
	void MoreDelegate (GameObject gObj)
	{        
        MenuObject.Instance.On_CloseGiftHome();
        PanelManagerCtrl.BringIn("More_Panel", SwitchType.None);
	}

	void SocialDelegate(GameObject gObj)
	{
        MenuObject.Instance.On_CloseGiftHome();
		PanelManagerCtrl.BringIn("HomeFriend_Panel", SwitchType.None);
	}



	/***
	 * 体力更新
	 */
	void onEnergyUpdate ()
	{

		m_Energy.text = PlayerInfomation.Instance.Energy.ToString() + 
			"/" + PlayerInfomation.Instance.EnergyMax.ToString();

	}
	/***
	 * 体力时间更新
	 */
	void onEnergyTimeUpdate ()
	{
		// At full energy no countdown runs and the label shows a fixed "05:00".
		if(PlayerInfomation.Instance.Energy >= PlayerInfomation.Instance.EnergyMax)
		{
			m_EnergyTime.text = "05:00";
			return;
		}

		string l_time = SyncTime.Now.ToString("HH:mm");
		// Time left until the next energy point; negative means it is due, shown as "00:00".
		System.TimeSpan diffTime = SyncTime.GetLeftTime (PlayerInfomation.Instance.EnergyUpdateTime);

		if(diffTime.TotalSeconds < 0)
		{
			l_time = "00:00";
		}
		else
		{
			// Only the Minutes and Seconds parts are shown, so hours drop out: 1 h 2 min 5 s
			// displays "02:05".
			l_time = string.Format("{0:00}:{1:00}", diffTime.Minutes, diffTime.Seconds);
		}
		m_EnergyTime.text = l_time;

	}
	/***
	 * 货币更新
	 */
	void onMoneyUpdate ()
	{

		m_Gold.text = PlayerInfomation.Instance.Gold.ToString();
		m_Coin.text = PlayerInfomation.Instance.Coin.ToString();
	}
	/***
	 * 经验更新
	 */
	void onExpUpdate ()
	{

		// Refreshes every field, so the level text also updates when experience changes.
		InitPlayerInfomation ();
	}

	/// <summary>
	/// The arguments are not read; Init calls this with zeros just to refresh the free-draw badge.
	/// </summary>
	public void On_UpdateFreeShopCardBagBegin (int cardbagID, int isBegin, int leftTime)
	{
		int freeCount = PlayerInfomation.Instance.ShopFreeDrawCount;
		m_ShopNum.text = freeCount.ToString();
		// The badge's parent is shown only when there is at least one free draw.
		PlayerInfoDataTool.SetActive (m_ShopNum.transform.parent.gameObject, freeCount != 0);        
	}

	void onUpdateFreeDrawCount()
	{
		int freeCount = PlayerInfomation.Instance.ShopFreeDrawCount;
		m_ShopNum.text = freeCount.ToString ();
		PlayerInfoDataTool.SetActive (m_ShopNum.transform.parent.gameObject, freeCount != 0);        
	}

	public void Hide (float delay = 0.0f)
	{
		if(delay == 0.0f)
		{
			// Moved to y = 3000 rather than deactivated, so Update keeps running the energy
			// countdown while hidden.
			gameObject.transform.localPosition = new Vector3 (0, 3000f, 0f);
			m_IsHide = true;
		}
		else
		{
			StartCoroutine(HideCoroutine(delay));
		}
	}
	
	IEnumerator HideCoroutine (float delay)
	{
		yield return new WaitForSeconds (delay);
		gameObject.transform.localPosition = new Vector3 (0, 3000f, 0f);
		m_IsHide = true;
	}
		

	
	
	public void Show (float delay)
	{
		StartCoroutine(ShowCoroutine (delay));
	}
	IEnumerator ShowCoroutine (float delay)
	{
		yield return new WaitForSeconds (delay);

		gameObject.transform.localPosition = new Vector3 (0, 0f, 0f);
		m_IsHide = false;

	}

	/***
	 * 是否隐藏底部
	 */
	public void ShowBottom (bool bFlag)
	{
		NGUITools.SetActive (m_Bottom, bFlag);
	}

	//退后键
	void On_BackButton()
	{
		// The back key does nothing on Home_Panel; elsewhere it brings in m_BackPanelName unless
		// that is empty.
		if (PanelManagerCtrl.CurrentPanel.gameObject.name == "Home_Panel")
		{
			return;
		}

		if (m_BackPanelName != string.Empty)
		{
			PanelManagerCtrl.BringIn(m_BackPanelName, SwitchType.None);
		}
	}

	public void SetBackPanel(string backPanel) 
	{
		// Sets where the back key goes; it stays in place until the next call.
		m_BackPanelName = backPanel;
	}

}
