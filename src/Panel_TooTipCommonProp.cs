/***
 * 通用道具Tooltip
 */

using UnityEngine;

/// <summary>
/// Tooltip for a general item: Set fills the name, description and icon from ItemData for the given
/// id; an unknown id only logs an error and leaves the fields unchanged. The close button and a
/// click on the panel both destroy "ToolTipCommonProp_Dlg".
/// </summary>
public class Panel_TooTipCommonProp : MonoBehaviour {

	/***
	 * 序列化
	 */
	[SerializeField]
	NGUILabel m_MaterialName;
	[SerializeField]
	BagShowItem m_BagItem;
	[SerializeField]
	NGUILabel m_Des;
	[SerializeField]
	XUIButton m_CloseBtn;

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
		//初始化
		Init (Id);
	}
	/***
	 * 初始化
	 */
	void Init (int Id)
	{
		if(DataManager.Instance.ItemData.ContainsKey(Id))
		{
			m_MaterialName.text = string.Format("{0}",DataManager.Instance.ItemData[Id].Name);
			m_Des.text  =   string.Format("{0}",DataManager.Instance.ItemData[Id].Introduction);
			// Called after the text is set so the label resizes to the new description.
			m_Des.FitLabel();
			m_BagItem.Set (Id, 0);
		}
		else
		{
			Debug.LogError("ID Not Exist" + Id);	
		}
    }
	/***
	 * 点击
	 */
	void OnClick ()
	{
		PanelManagerCtrl.DestroyDialog	("ToolTipCommonProp_Dlg");
	}
	
	void CloseDelegate (GameObject tObj)
	{
		PanelManagerCtrl.DestroyDialog	("ToolTipCommonProp_Dlg");
	}
	
}
