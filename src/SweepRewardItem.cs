/*
 * Fills one sweep result entry with a numbered title and two grids of reward icons cloned from
 * m_PrefabBag. Each icon gets a trigger collider and an ItemTipsBtn so it can be clicked.
 * Reposition lays out the surrounding table after Set has filled the grids.
 */
using UnityEngine;

public class SweepRewardItem : MonoBehaviour {

	[SerializeField]
	private NGUILabel m_Title;

	[SerializeField]
	private NGUITable m_Table;

	[SerializeField]
	private NGUIGrid m_NormalGrid;

	[SerializeField]
	private NGUIGrid m_AdditionalGrid;

	[SerializeField]
	private BagShowItem m_PrefabBag;

	private int m_MapID;

	void Start ()
	{
	
	}

	public void Set (vectorRewardItems rewardList,vectorRewardItems SperewardList,int pMapID,int Index)
	{
		// Index fills the placeholder in the localized title format.
		m_Title.text = string.Format (StringLoc.Loc("UI_SweepTitie"),Index);
		m_MapID = pMapID;
		CreateNormal (rewardList);

		CreateAdditional (SperewardList);
	}

	private void CreateNormal (vectorRewardItems rewardList)
	{
		int ct = rewardList.Count;

		for (int i = 0; i < ct; i++)
		{
			GameObject tObj = NGUITools.AddChild(m_NormalGrid.gameObject, m_PrefabBag.gameObject);

			SRewardItem tInfo = ( SRewardItem )rewardList[i];

			tObj.GetComponent<BagShowItem>().Set(tInfo.itemID,tInfo.count);

			// The trigger collider is then sized 256 by 256 so the cloned icon can receive clicks.
			tObj.AddComponent<BoxCollider>().isTrigger = true;

			tObj.GetComponent<BoxCollider>().size = new Vector3(256,256,1);

			tObj.AddComponent<ItemTipsBtn>();

		}
		m_NormalGrid.Reposition();
	}



	private void CreateAdditional (vectorRewardItems rewardList) 
	{
		int ct = rewardList.Count;
		for (int i = 0; i < ct; i++)
		{
			GameObject tObj = NGUITools.AddChild(m_AdditionalGrid.gameObject, m_PrefabBag.gameObject);

			SRewardItem tInfo = ( SRewardItem )rewardList[0];

			tObj.GetComponent<BagShowItem>().Set(tInfo.itemID,tInfo.count);

			tObj.AddComponent<BoxCollider>().isTrigger = true;

			tObj.GetComponent<BoxCollider>().size = new Vector3(256,256,1);

			tObj.AddComponent<ItemTipsBtn>();
			
			// This break limits the additional grid to at most one icon, built from the list's
			// first entry. An empty list adds nothing, and the grid is only repositioned.
			break;
		}
		m_AdditionalGrid.Reposition();

	}


	public void Reposition()
	{
		m_Table.Reposition();
	}

}
