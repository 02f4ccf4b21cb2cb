/***
 *	扫荡奖励
 */

using UnityEngine;
using System.Collections;
using CSProtocol;
using System.Collections.Generic;

/// <summary>
/// Shows sweep results one row at a time. Set supplies the reward lists, and the map ID and sweep
/// type used by the repeat button.
/// </summary>
public class Panel_SweepReward : MonoBehaviour {

	/***
	 * 序列化
	 */
	//大框
	[SerializeField]
	NGUIDraggablePanel	m_DragPanel;
	//物品
	[SerializeField]
	SweepRewardItem m_PrefabSweep;
	//表格
	[SerializeField]
	NGUITable m_Grid;

	//确定
	[SerializeField]
	XUIButton m_OkBtn;
	//再来一次
	[SerializeField]
	XUIButton m_Again;
	/***
	 * 普通字段
	 */

	//0一次扫荡 1十倍扫荡 7荒岛探险
	int m_Type;
	//地图ID 荒岛ID
	int m_MapID;

	/***
	 * 方法
	 */
	void Start()
	{
		Init();
	}

	/***
	 * 初始化
	 */
	public void Set (vectorSweepReward RewardList , vectorSweepReward SpecRewardList, int MapID, int Type)
	{
		m_MapID = MapID;
		m_Type = Type;
		CreateItem (RewardList ,SpecRewardList);
	}

	/***
	 * 初始化按钮
	 */
	void Init ()
	{
		m_OkBtn.AddClickDelegate (OkDelegate);
		m_Again.AddClickDelegate (AgainDelegate);
	}

	/***
	 * 确定按钮
	 */
	void OkDelegate (GameObject gObj)
	{
		ClosePanel();
	}

	/***
	 * 生成物品
	 */
	void CreateItem (vectorSweepReward RewardList, vectorSweepReward SpecRewardList)
	{
		StartCoroutine (PlayAnimationCreateItem(RewardList,SpecRewardList));
	}

	/// <summary>
	/// Both lists are read at the same index i, so SpecRewardList needs at least RewardList.Count
	/// entries. Input stays locked through CameraTool for the whole reveal.
	/// </summary>
	public IEnumerator PlayAnimationCreateItem(vectorSweepReward RewardList, vectorSweepReward SpecRewardList)
	{
		CameraTool.Lock(true);
		//等待删除
		yield return null;
		
		//作为比较
		GameObject Pre = null;
		int imax = RewardList.Count;
		for(int i = 0; i < imax; ++i)
		{
			vectorRewardItems item = (vectorRewardItems)RewardList[i];
			vectorRewardItems item1 = (vectorRewardItems)SpecRewardList[i];
			GameObject obj = NGUITools.AddChild (m_Grid.gameObject, m_PrefabSweep.gameObject);
			SweepRewardItem tSweepRewardItem = obj.GetComponent<SweepRewardItem>();
			tSweepRewardItem.Set(item, item1, m_MapID, (i+1));

			yield return null;
			//必须首先生成Item 再刷新 不然会出错
			tSweepRewardItem.Reposition();
			// Two more frames pass so the row's own layout is settled before the table places it.
			yield return null;
			yield return null;
			m_Grid.Reposition();

			// Each row waits 0.85 s, so ten rows take about 8.5 s plus the frame waits.
			yield return new WaitForSeconds(0.85f);
			
			//来实现一个效果
			if(Pre != null)
			{				
				Vector3 PreTran = Pre.transform.localPosition;

				Vector3 NextTran = obj.transform.localPosition;

				// Pre keeps the first row, so this offset scrolls the newest row to where the
				// first row sat, with spring strength 13.
				SpringPanel.Begin(m_DragPanel.gameObject, PreTran - NextTran, 13);
			}

			if(Pre == null)
			{
				Pre = obj;
			}
			
		}
		
		m_Grid.Reposition();
		CameraTool.Lock(false);
	}

	/***
	 * 再次按钮
	 */
	void AgainDelegate (GameObject gObj)
	{
		ClosePanel ();
		// Any type other than 0 sends the ten-times sweep request.
		if(m_Type == 0)
		{
			Purge01();
		}
		else
		{
			Purge10();
		}
	}

	/***
	 * 一次
	 */
	void Purge01()
	{
		PanelManagerCtrl.ShowWait ();
		//发送协议
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SweepMapReq(m_MapID));
	}


	/***
	 * 十倍
	 */
	void Purge10()
	{
		PanelManagerCtrl.ShowWait ();
		//发送协议
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SupperSweepMapReq(m_MapID));
	}

	void ClosePanel ()
	{
		PanelManagerCtrl.DestroyDialog (gameObject.name);
	}
}
