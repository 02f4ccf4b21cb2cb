using UnityEngine;

/// <summary>
/// Bottom button bar of the card info screen. Start wires every button's click handler, and the
/// upgrade and skill buttons also get pre-responders. A pre-responder clears the button's
/// PreClickValid and shows a popup when the player level is below the GameEnum threshold. Set
/// stores the card and toggles the evolve marker. The handlers open the matching panel for the
/// stored card. The advance handler hides the home panel, opens the dialog and subscribes onReturn,
/// which shows the home panel again. Coating and breakdown only show a "coming soon" popup.
/// </summary>
public class CardInfoHomeBottom : MonoBehaviour
{
	#region Inspector
	[SerializeField]
	private GameObject m_CanEvolveObj;
	[SerializeField]
	private XUIButton m_UpgradeBtn; 	//升级按钮
	[SerializeField]
	private XUIButton m_AdvancedBtn; 	//进阶按钮
	[SerializeField]
	private XUIButton m_SkillsBtn; 		//技能按钮
	[SerializeField]
	private XUIButton m_CoatingBtn; 	//涂装按钮
	[SerializeField]
	private XUIButton m_BreakDownBtn; 	//卡片分解按钮
	[SerializeField]
	private XUIButton m_DevilBloodBtn; 	//卡片血脉按钮
	[SerializeField]
	private NGUITable m_Grid; //排列


	#endregion
	/// <summary>
	/// Null until Set is called. The navigation handlers check it before opening anything.
	/// </summary>
	private CardInfo m_CardInfo; 	//传入卡牌数据信息
	#region unity methord
	void Start()
	{
		Init();
	}
	
	     
	#endregion

	#region private methord
	/// <summary>
	/// 界面初始化 
	/// </summary>
	private void Init()
	{
		m_UpgradeBtn.AddClickDelegate(UpgradeDelegate);
		m_UpgradeBtn.AddPreResponder(PreUpgradeDelegate);
		m_AdvancedBtn.AddClickDelegate(AdvancedDelegate);
		m_SkillsBtn.AddClickDelegate(SkillsDelegate);
		m_SkillsBtn.AddPreResponder(PreSkillsDelegate);
		m_CoatingBtn.AddClickDelegate(CoatingDelegate);
		m_BreakDownBtn.AddClickDelegate(BreakDownDelegate);
		m_DevilBloodBtn.AddClickDelegate(DevilBloodBtnDelegate);
	}
	#endregion


	#region interface
	public void Set(CardInfo pCardInfo)
	{
		m_CardInfo = pCardInfo;
		UpdateEvolve();
	}
	#endregion

	#region 按钮处理
	//升级系统预先确认
	private void PreUpgradeDelegate(GameObject gObj)
	{
		if(PlayerInfomation.Instance.Level < GameEnum.LimitUpgradeLevel)
		{
			// Marks the pressed button's PreClickValid false and puts the required level into the
			// localized message.
			gObj.GetComponent<XUIButton>().PreClickValid = false;
			PanelManagerCtrl.ShowPopup(string.Format(StringLoc.Loc("tLimitIntoUpgradeCard"),GameEnum.LimitUpgradeLevel));
		}
	}
	//升级系统
	private void UpgradeDelegate(GameObject gObj)
	{
		//跳转到cardUpgrade界面
		if(m_CardInfo != null)   
		{
			// The panel is brought in first, then its component is fetched and given the card.
			PanelManagerCtrl.BringIn("CardUpgrade_Panel", SwitchType.None  );
			PanelManagerCtrl.GetPanelComponent<Panel_CardUpgrade>("CardUpgrade_Panel").Set(m_CardInfo);
		}
	}
	
	//进阶系统
	private void AdvancedDelegate(GameObject gObj)
	{
		//跳转进阶界面
		if(m_CardInfo != null && m_CardInfo.Data.Rarity >= 2 && m_CardInfo.Data.EvolveID != 0 && DataManager.Instance.CardData.ContainsKey(m_CardInfo.Data.EvolveID))
		{
			////第二个框
			PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").ShowPanel(false);
			
			// Reached only for cards with Rarity 2 or more whose nonzero EvolveID exists in
			// CardData. Before the dialog opens, the home panel is hidden.
			PanelManagerCtrl.ShowDialog("CardAdvanced_Dlg");
			var tempPanel = PanelManagerCtrl.GetDialogComponent<Panel_CardAdvanced>("CardAdvanced_Dlg");
			tempPanel.Set(m_CardInfo);
			// Subscribed with +=, so each click that passes the check adds the handler again.
			tempPanel.onReturn += onReturn;
		}
		else
		{
			PanelManagerCtrl.ShowPopup( StringLoc.Loc("Rarity  is Error") );
		}
	}
	
	private void onReturn(CardInfo pCardInfo)
	{
		CardInfo tmpCardInfo = PlayerInfomation.Instance.CardData[pCardInfo.bagSlot];
		// Shows again the home panel that AdvancedDelegate hid.
		PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").ShowPanel(true);
	}
	
	//技能强化系统
	private void SkillsDelegate(GameObject gObj)
	{
		//跳转到技能强化界面
		if(m_CardInfo != null)   
		{

			PanelManagerCtrl.BringIn("CardSkillUpgrade_Panel", SwitchType.None  );
			PanelManagerCtrl.GetPanelComponent<Panel_CardSkillUpgrade>("CardSkillUpgrade_Panel").Set(m_CardInfo);
		}
	}
	//技能强化系统预先确认
	private void PreSkillsDelegate(GameObject gObj)
	{
		// Same gate as the upgrade button, using the LimitUpgradeSkll threshold.
		if(PlayerInfomation.Instance.Level < GameEnum.LimitUpgradeSkll)
		{
			gObj.GetComponent<XUIButton>().PreClickValid = false;
			PanelManagerCtrl.ShowPopup(string.Format(StringLoc.Loc("tLimitIntoUpgradeSkill"),GameEnum.LimitUpgradeSkll));
		}
	}
	
	//钻石涂装系统
	private void CoatingDelegate(GameObject gObj)
	{
		PanelManagerCtrl.ShowPopup(StringLoc.Loc("tcomingsoon") as string);
	}
	
	//卡片分解系统
	private void BreakDownDelegate(GameObject gObj)
	{
		PanelManagerCtrl.ShowPopup(StringLoc.Loc("tcomingsoon") as string);
	}
	
	//魔神血脉

	private void DevilBloodBtnDelegate(GameObject gObj)
	{
		if(m_CardInfo != null)   
		{
			
			PanelManagerCtrl.BringIn("DevilBlood_Panel", SwitchType.None  );
			PanelManagerCtrl.GetPanelComponent<Panel_DevilBlood>("DevilBlood_Panel").Set(m_CardInfo);
		}
	}
	#endregion
	
	public void UpdateEvolve()
	{
		if(m_CanEvolveObj == null)
		{
			return;
		}
		// Reads m_CardInfo.ID, so the card must already be set; Set calls this right after
		// assigning it. The marker shows when the card can evolve.
		NGUITools.SetActive(m_CanEvolveObj,PlayerInfoDataTool.CardCanEvolve(m_CardInfo.ID));
	}
}
