/*
 * Opens the draw-card description dialog when the button is clicked and passes IsGold to the
 * dialog's Set. Both branches show the same dialog and differ only in that flag.
 */
using UnityEngine;

public class ShopLookBtn : MonoBehaviour {

	[SerializeField]
	private XUIButton m_Lookbtn;


	public bool IsGold = false;

	void Start ()
	{
		m_Lookbtn.AddClickDelegate (LookBtnDelegate);
	}

	private void LookBtnDelegate (GameObject tObj)
	{

		if (IsGold) {
			PanelManagerCtrl.ShowDialog ("DrawCardDescriptiop_Dlg");

			PanelManagerCtrl.GetDialogComponent<Panel_DrawCardDescription> ("DrawCardDescriptiop_Dlg").Set (true);
		} else {
			PanelManagerCtrl.ShowDialog ("DrawCardDescriptiop_Dlg");
			
			PanelManagerCtrl.GetDialogComponent<Panel_DrawCardDescription> ("DrawCardDescriptiop_Dlg").Set (false);
		}
	}

}
