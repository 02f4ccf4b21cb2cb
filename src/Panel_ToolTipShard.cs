/***
 * 卡片碎片的Tooltips
 */

using UnityEngine;
using System.Collections;

/// <summary>
/// Tooltip for card and equipment shards. It is shown and hidden by moving it between y = 0 and y =
/// 6000, not by deactivating it, so its coroutines can still run while it is hidden.
/// </summary>
public class Panel_ToolTipShard : MonoBehaviour {

	/// <summary>
	/// Points at the most recent panel whose Awake has run.
	/// </summary>
	public static Panel_ToolTipShard Instance = null;

	/***
	 * 序列化
	 */
	[SerializeField]
	SearchInfoItem m_SearchInfoItem;
	[SerializeField]
	NGUILabel m_MaterialName;
	[SerializeField]
	BagShowItem m_BagItem;

	[SerializeField]
	XUIButton m_CloseBtn;
	[SerializeField]
	XUIButton m_DetailBtn;
	[SerializeField]
	NGUILabel m_Des;

	/// <summary>
	/// Item id from the last single-argument Set; DetailBtnDelegate replaces it with the id of the
	/// card the shard merges into.
	/// </summary>
	int m_Id = 0;

    void Awake()
    {
        Instance = this;

		m_IsHide = true;
    }


	void Start ()
	{
		m_CloseBtn.AddClickDelegate (CloseDelegate);
		m_DetailBtn.AddClickDelegate (DetailBtnDelegate);
	}

	/***
	 * 详细信息 查看卡牌
	 */
	void DetailBtnDelegate (GameObject tObj)
	{
        if(DataManager.Instance.ItemData.ContainsKey(m_Id))
        {
            // m_Id becomes the MergeId of the shard item, which is then looked up in CardData.
            m_Id = DataManager.Instance.ItemData[(int)m_Id].MergeId;
            if(DataManager.Instance.CardData.ContainsKey(m_Id))
            {
                CardData data = DataManager.Instance.CardData[(int)m_Id];         
                // Follows EvolveID until it reaches 0 so the last evolution is shown: if card A
                // has EvolveID B and B has EvolveID 0, B is shown. Each EvolveID in the chain must
                // be a CardData key.
                while (data.EvolveID != 0)
                {
                    data = DataManager.Instance.CardData[(int)data.EvolveID];
                }
                CardInfo Tinfo = new CardInfo(data.Id);
                PanelManagerCtrl.ShowDialog("CardDetailedInfo_Dlg");
                PanelManagerCtrl.GetDialogComponent<Panel_CardDetailedInfo>("CardDetailedInfo_Dlg").Set(Tinfo, true, true);
				// Hidden after 0.1 s rather than destroyed, so it stays loaded behind the card
				// detail dialog.
				Hide(0.1f);
            }
        }
	}

	/***
	 * 方法
	 */
	public void Set (int ID)
	{
		m_Id = ID;

		// In the battle menu scene the detail button is turned off; Set never turns it back on.
		if (UIManager.currentScene == "Menu_Battle")
		{
			NGUITools.SetActive (m_DetailBtn.gameObject, false);
		}

		m_SearchInfoItem.Set (ID, gameObject.name);
		if(DataManager.Instance.ItemData.ContainsKey(ID))
		{
			int CardNum = PlayerInfoDataTool.CardNumInBag(ID);

			m_BagItem.Set (ID, 1);

			//material Name
			if(DataManager.Instance.CardData.ContainsKey(DataManager.Instance.ItemData[ID].MergeId))
			{
				m_MaterialName.text = string.Format("{0}",DataManager.Instance.CardData[DataManager.Instance.ItemData[ID].MergeId].Name);
		    }
			//Description
			if(DataManager.Instance.CardMergeData.ContainsKey(ID))
			{
				// The text key depends on whether the player holds any of these shards; both texts
				// get the held count and MergeMaxNum.
				if(CardNum >0)
				{
					m_Des.text  = string.Format(StringLoc.Loc("fShardToolTip1"),
				           			   CardNum,
				          			   DataManager.Instance.CardMergeData[ID].MergeMaxNum);
				}
				else
				{
					m_Des.text  = string.Format(StringLoc.Loc("fShardToolTip2"),
												CardNum,
				           			   DataManager.Instance.CardMergeData[ID].MergeMaxNum);
				}
			//强制
			m_Des.FitLabel();

			}
		}
		else
		{
			Debug.LogError("Id Not Exist" + ID);	
		}
	}
	
	/// <summary>
	/// Equipment variant: the detail button is always hidden, and when IsEquipmentShard is false
	/// only m_SearchInfoItem is filled.
	/// </summary>
	public void Set (int ID, bool IsEquipmentShard)
	{
		NGUITools.SetActive (m_DetailBtn.gameObject,false);

		m_SearchInfoItem.Set(ID,gameObject.name);
		if(IsEquipmentShard)
		{
			if(DataManager.Instance.ItemData.ContainsKey(ID))
			{
				int EquipmentShardNum = PlayerInfoDataTool.EquipmentShardNumInBag(ID);
				m_BagItem.Set (ID, 1);
	
				//material Name
				if(DataManager.Instance.EquipmentData.ContainsKey(DataManager.Instance.ItemData[ID].MergeId))
				{
					m_MaterialName.text = string.Format("{0}",DataManager.Instance.EquipmentData[DataManager.Instance.ItemData[ID].MergeId].Name);
				}
				//Description
				if(DataManager.Instance.EquipmentMergeData.ContainsKey(ID))
				{
					if(EquipmentShardNum >0)
					{
						m_Des.text  = string.Format(StringLoc.Loc("fShardToolTip3"),
					           			   EquipmentShardNum,
					          			   DataManager.Instance.EquipmentMergeData[ID].MergeMaxNum);
					}
					else
					{
						m_Des.text  = string.Format(StringLoc.Loc("fShardToolTip4"),
													EquipmentShardNum,
					           			   DataManager.Instance.EquipmentMergeData[ID].MergeMaxNum);
					}

					m_Des.FitLabel();
			    }
			}
			else
			{
				Debug.LogError("Id Not Exist" + ID);	
			}
		}
	}
	
	void CloseDelegate (GameObject tObj)
	{
		PanelManagerCtrl.DestroyDialog	("ToolTipShard_Dlg");
	}
	
	void OnClick ()
	{
		PanelManagerCtrl.DestroyDialog	("ToolTipShard_Dlg");
	}

	/// <summary>
	/// Set true by Awake and by Hide, false by Show.
	/// </summary>
	bool m_IsHide = true;

	public void Hide (float delay)
	{
		// A delay of exactly 0 moves the panel at once; any other value waits in HideCoroutine.
		if(delay == 0.0f)
		{
			gameObject.transform.localPosition = new Vector3 (0, 6000f, 0f);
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
		gameObject.transform.localPosition = new Vector3 (0, 6000f, 0f);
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
}
