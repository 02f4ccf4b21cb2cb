/*
 * One bag cell for a card fragment. Set stores the slot and ID and refreshes the owned count. Load
 * fetches the icon a frame later. A click opens a merge dialog when the count reaches the merge
 * recipe's MergeMaxNum, and a find-fragment dialog otherwise.
 */
using UnityEngine;

public class CardInBagItem : MonoBehaviour
{
#region Inspector
	[SerializeField]
	private NGUITexture m_Icon;			//头像Icon
	[SerializeField]
	private NGUISprite m_FragmentIcon;  // 碎片Icon
	[SerializeField]
	private NGUILabel m_label;			//数量

#endregion
	public int m_Slot;					//背包栏位信息
	public int m_Num;					//数量
	private int m_ID;					//ID
#region unity methord
	void Start()
	{
		Init();
	}


#endregion


	private void Init()
	{
		// Placeholder texture shown until CreateItem loads the real icon.
		m_Icon.mainTexture = ResourceManager.Instance.loadingTexture;
	}
#region interface
	public void Set(int pID,int pSlot)
	{
		m_Slot = pSlot;
		m_ID = pID;
		InitNum();
	}
#endregion

	//初始化卡牌数量（碎片）
	private void InitNum()
	{
		m_Num = PlayerInfoDataTool.CardNumInBag(m_ID);
		if (m_Num > 0) 
		{
			// "[00ff00]…[-]" is NGUI colour markup: a positive count shows green, and zero or less
			// shows red.
			m_label.text = string.Format("×" + "[00ff00]{0}[-]",m_Num);
		}
		else
		{
			m_label.text = string.Format("×" + "[ff0000]{0}[-]",m_Num);
		}
	}

	//按照ID加载icon
	public void Load()
	{
		StartCoroutine( CreateItem());
	}

	private System.Collections.IEnumerator CreateItem()
	{
		yield return null;
		CardInfo tCardInfo = new CardInfo(m_ID);
		PlayerInfoDataTool.LoadCardIcon(tCardInfo,m_Icon);
	}
	/// <summary>
	/// 点击了当前单元挂载的UIImageButton的时候响应
	/// </summary>
	public void OnClick()
	{
		MergeData data = DataManager.Instance.CardMergeData[m_ID];
		int ttmpNum = PlayerInfoDataTool.CardNumInBag(m_ID);

		//拥有足够数量的碎片，弹合成框
		if(m_Num >= data.MergeMaxNum)
		{
			PanelManagerCtrl.ShowDialog("MergeFragmentCard_Dlg");
			PanelManagerCtrl.GetDialogComponent<Panel_MergeFragment>("MergeFragmentCard_Dlg").Set(GameEnum.BAG_CARD,m_Slot);
		}else{
			//获取碎片不足，弹寻找弹框
			PanelManagerCtrl.ShowDialog("FindFragmentCard_Dlg");
			PanelManagerCtrl.GetDialogComponent<Panel_FindFragmentCard>("FindFragmentCard_Dlg").Set(m_ID,m_Slot, GameEnum.BAG_CARD);
		}
	}

	public void UpdateInfo()
	{
		InitNum();
	}
}
