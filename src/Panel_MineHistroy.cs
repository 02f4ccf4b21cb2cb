/*
 * Fills a grid with one MineHistroyItem per friend in PlayerInfomation.Instance.FriendDict when
 * the panel starts. The close button destroys the dialog named after this GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_MineHistroy : MonoBehaviour 
{
	[SerializeField]
	private XUIButton m_CloseBtn;
	[SerializeField]
	private MineHistroyItem m_PrefabMineHistroy;
	[SerializeField]
	private NGUIGrid m_Grid;

	void Start()
	{
		Init();
	}

	void OnDestroy()
	{

	}

	void Init()
	{
		m_CloseBtn.AddClickDelegate(CloseDelegate);
		InitInfo();
	}

	void InitInfo()
	{
		// The dictionary's values are copied into a new list, in the dictionary's enumeration
		// order.
		InitItem(new List<PlayerInfo>(PlayerInfomation.Instance.FriendDict.Values));
	}

	void CloseDelegate(GameObject gObj)
	{
		PanelManagerCtrl.DestroyDialog(gameObject.name);
	}

	void InitItem(List<PlayerInfo> pPlayList)
	{
		int num = 0;

		for (int i = 0, imax = pPlayList.Count; i < imax; i++)
		{
			GameObject mMineHistroyGObj = NGUITools.AddChild(m_Grid.gameObject, m_PrefabMineHistroy.gameObject);
			mMineHistroyGObj.name = string.Format("{0:00}", num);
			MineHistroyItem mMineHistroyItem = mMineHistroyGObj.GetComponent<MineHistroyItem>();
			mMineHistroyItem.Set(pPlayList[i]);
		}

		// Reposition runs once, after all children are added, so the grid lays them out together;
		// with no friends the grid stays empty.
		m_Grid.Reposition();
	}

}
