/*
 * Shows a mine-hole PvP opponent and lets the player attack it. On Start the panel subscribes to
 * the opponent response, shows a wait indicator and sends the opponent request. The response fills
 * the card holders with the opponent's defence cards and enables attacking. Attack closes this
 * dialog and opens the team card dialog with the defence deck; the chosen deck is sent as attack
 * cards, followed by a start request naming AttackAccount. Cancel sends a quit request before
 * closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_MineOpponenetInfo : MonoBehaviour 
{
	[SerializeField]
	private XUIButton m_CancelBtn;
	[SerializeField]
	private XUIButton m_AttackBtn;
	[SerializeField]
	private List<Cardholder> m_CardHolderList;
	[SerializeField]
	private NGUILabel m_MineAttak;

	/// <summary>
	/// Becomes true only when a response with at least one opponent arrives; until then Attack
	/// shows a popup and goes no further.
	/// </summary>
	private bool AttackFlag;

	public string AttackAccount = string.Empty;

	void Start()
	{
        // The handler is subscribed before the request is sent, so it is in place for the reply;
        // OnDestroy removes it.
        MenuObject.Instance.onRequestMineHolePvPOpponent += onRequestMineHolePvPOpponent;
		GetOpponentInfo();
		Init();
	}

	void OnDestroy()
	{
        MenuObject.Instance.onRequestMineHolePvPOpponent -= onRequestMineHolePvPOpponent;
	}

	void GetOpponentInfo()
	{
		PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestMineHolePvPOpponent());
	}

	void Init()
	{
		m_CancelBtn.AddClickDelegate(CancelDelegate);

		m_AttackBtn.AddClickDelegate(AttackDelegate);
	}

	void CancelDelegate(GameObject gObj)
	{

		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.QuitMineHolePvPGame());
		ClosePanel();
	}

	void AttackDelegate(GameObject gObj)
	{
        if (!AttackFlag)
        {
            PanelManagerCtrl.ShowPopup("没有对手无法攻击", null);
            
            return;
        }
		ClosePanel();
		PanelManagerCtrl.ShowDialog("TeamCardSet_Dlg");

		Panel_TeamCardSet mPanelTeamCardSet = PanelManagerCtrl.GetDialogComponent<Panel_TeamCardSet>("TeamCardSet_Dlg");
        mPanelTeamCardSet.Set(PlayerInfomation.Instance.DefDeck);
		mPanelTeamCardSet.HideLeftButton();
		// The handler is attached to the team card dialog, which stays open after this panel is
		// closed.
		mPanelTeamCardSet.onButtondelegate += SwapTeamCard;
	}

	void SwapTeamCard(DeckInfo pDeckInfo)
	{
		PanelManagerCtrl.ShowWait();

		vectorPvPAttackCard vectorPvPAttackCard = new vectorPvPAttackCard();
		vectorSPvPFriendCard vectorSPvPFriendCard = new vectorSPvPFriendCard();

		// Checks deck slots 0 to 3 and skips empty ones, so fewer than four attack cards may be
		// sent; the friend card vector is sent empty.
		for (int i = 0; i < 4; i++)
		{
			if (pDeckInfo.GetCard(i) != null)
			{
				SPvPAttackCard sPvPAttackCard = new SPvPAttackCard();
				sPvPAttackCard.bagID = (byte)GameEnum.BAG_CARD;
				sPvPAttackCard.slot = (uint)pDeckInfo.GetCard(i).bagSlot;
				vectorPvPAttackCard.Add(sPvPAttackCard);
			}
		}

		// The attack cards are sent before the start request that names AttackAccount.
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SetPvPAttackCard(vectorPvPAttackCard, vectorSPvPFriendCard));
		
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.StartMineHolePvPGame(AttackAccount));
	}


    private void ClosePanel()
    {
        PanelManagerCtrl.DestroyDialog(gameObject.name);
    }


	void onRequestMineHolePvPOpponent(vectoPvPOpponentInfos infoVec)
	{
        if (infoVec.Count < 1)
        {return;}
		AttackFlag = true;
		// Only the first opponent in the response is used.
		SDefCardArrayInfo defendArray = (infoVec[0] as SPvPOpponentInfo).defBag;
		vectorItemInfos itemInfos = defendArray.iteminfos;
		Debug.LogError(itemInfos.Count + ": Num");
		int cardnum = 0;
		// Non-empty items (ID != 0) are packed into the holders from the front; e.g. IDs [5,0,7]
		// with four holders fill holders 0 and 1, and the next loop empties holders 2 and 3. Items
		// beyond the holder count are ignored.
		for (int i = 0, imax = m_CardHolderList.Count; i < imax; i++)
		{
			if (itemInfos.Count > i)
			{
				SItemInfo itemInfo = (SItemInfo)itemInfos[i];
				if (itemInfo.ID != 0)
				{
                    m_CardHolderList[cardnum].Set(new CardInfo(itemInfo,GameEnum.BAG_Other));
					cardnum++;
				}
			}
		}

		for (int i = cardnum, imax = m_CardHolderList.Count; i < imax; i++)
		{
			m_CardHolderList[i].MakeEmpty();
		}
	}


	/// <summary>
	/// Stores the target account that the start request uses and shows it in the label.
	/// </summary>
	public void Set(string pName)
	{
		AttackAccount = pName;
		InitInfo();
	}

	void InitInfo()
	{
		m_MineAttak.text = AttackAccount;
	}
}
