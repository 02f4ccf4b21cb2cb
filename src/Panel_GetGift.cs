/*
 * Star-reward dialog for a map. Set fills in the reward item, the title and the name label, and
 * enables OK only when the player has at least the required stars. OK sends the claim request and
 * closes the dialog.
 */
using UnityEngine;

public class Panel_GetGift : MonoBehaviour
{
	[SerializeField]
	private XUIButton m_OK;
	[SerializeField]
	private BagShowItem m_bagItem;
	[SerializeField]
	private NGUILabel m_Tittle;
	[SerializeField]
	private NGUILabel m_Names;

	private int m_MapID;
	private int RewardTimeId;

	void Start ()
	{
		m_OK.AddClickDelegate(OKDelegete);
	}

	void Update () {
	
	}

	public void Set(int RewardID, int RewardNum, int StarNum, int haveStarNum, int MapId, int RewardTime){
		m_MapID = MapId;
		// Stored one higher than the value passed in, and this is the index OKDelegete sends; a
		// RewardTime of 0 sends 1.
		RewardTimeId = RewardTime + 1;
		m_bagItem.Set(RewardID, 0);
		m_Tittle.text = string.Format(StringLoc.Loc("UI_Gift_Title"), StarNum);
		if(DataManager.Instance.ItemData.ContainsKey(RewardID)){
			string name = DataManager.Instance.ItemData[RewardID].Name;
			m_Names.text = string.Format ("[fcd304]{0}[-] x{1}", name, RewardNum);
		}else{
		        // An item ID missing from ItemData shows only the count, with no name or color
		        // markup.
		        m_Names.text = string.Format("{0}", RewardNum);
		}
		if(haveStarNum >= StarNum){
	                m_OK.isEnabled = true;
	        }else{
				m_OK.isEnabled = false;
		}
	}

	void OKDelegete(GameObject tObj){
	        PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetMapStarReward(m_MapID, RewardTimeId));
		PanelManagerCtrl.DestroyDialog("GetGIft_Dlg");
	}

	void OnClick(){
		PanelManagerCtrl.DestroyDialog(gameObject.name);
	}
}
