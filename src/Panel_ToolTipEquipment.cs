/***
 * 升级材料的Tooltips
 */

using UnityEngine;

/// <summary>
/// Tooltip for an equipment item: Set fills the name and icon from ItemData, then builds an
/// EquipmentInfo from the id to fill the four stat lines. An unknown id only logs an error.
/// </summary>
public class Panel_ToolTipEquipment : MonoBehaviour {

	/***
	 * 序列化
	 */
	[SerializeField]
	NGUILabel m_MaterialName;
	[SerializeField]
	BagShowItem m_BagItem;
	
	[SerializeField]
	XUIButton m_CloseBtn;
	[SerializeField]
	NGUILabel m_HP;
	[SerializeField]
	NGUILabel m_Atk;
	[SerializeField]
	NGUILabel m_Def;
	[SerializeField]
	NGUILabel m_Cri;
	
	
	/***
	 * 方法
	 */
	void Start ()
	{
		m_CloseBtn.AddClickDelegate (CloseDelegate);
	}
	/***
	 * 方法
	 */
	public void Set (int Id)
	{
		if(DataManager.Instance.ItemData.ContainsKey(Id))
		{
			m_MaterialName.text = string.Format("{0}",DataManager.Instance.ItemData[Id].Name);
			m_BagItem.Set (Id, 0);
			EquipmentInfo info = new EquipmentInfo(Id);

			
			Init (info);
		}
		else
		{
			Debug.LogError("Id Not Exist" + Id);	
		}
    }

	void Init (EquipmentInfo Info)
	{
		int lv = Info.Level;

		// Each stat is a fraction turned into a percent and multiplied by the level: Hp 0.5 at
		// level 2 gives 0.5 × 100 × 2 = 100, shown as "100%" inside the "tCardHP" text.
		m_HP.text = string.Format(StringLoc.Loc("tCardHP"), Info.Hp * 100f * lv + "%");
		m_Atk.text = string.Format(StringLoc.Loc("tCardAtk"), Info.Atk * 100f * lv + "%");
		m_Def.text = string.Format(StringLoc.Loc("tCardDef"), Info.Def * 100f * lv + "%");
		m_Cri.text = string.Format(StringLoc.Loc("tCardCri"), Info.Crit * 100f * lv + "%");

	}
	
	void CloseDelegate (GameObject tObj)
	{
		// The close button and a click on the panel both destroy the same named dialog.
		PanelManagerCtrl.DestroyDialog	("ToolTipEquipment_Dlg");
	}
	
	void OnClick ()
	{
		PanelManagerCtrl.DestroyDialog	("ToolTipEquipment_Dlg");
	}
}
