/*
 * Lists pending friend applicants in a scrollable grid, one FriendApplyItem each. Start fills it
 * from PlayerInfomation's applicant dictionary and subscribes to applicant removal, which deletes
 * the matching row.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_FriendApplyList : MonoBehaviour
{
	[SerializeField]
	private GameObject				m_FriendApplyItemPrefab;
	[SerializeField]
	private NGUIGrid					m_Grid;
	[SerializeField]
	private NGUIDraggablePanel		m_Panel;

	private List<FriendApplyItem>		m_Items = new List<FriendApplyItem>();

	private void Start()
	{
		MenuObject.Instance.onRemoveApplicant += onRemoveApplicant;
		Init ();
	}

	void OnDestroy()
	{
		MenuObject.Instance.onRemoveApplicant -= onRemoveApplicant;
	}

	private void Init()
	{
		Init (new List<PlayerInfo> (PlayerInfomation.Instance.FriendApplicantDict.Values));
	}

	/// <summary>
	/// Reuses existing rows before making new ones and destroys any surplus. With five rows and
	/// three players, rows 0 to 2 are refilled and rows 3 and 4 are destroyed. New rows are named
	/// Item000, Item001 and so on by index.
	/// </summary>
	public void Init(List<PlayerInfo> friendList)
	{
		int index = 0;
		foreach(PlayerInfo info in friendList)
		{
			FriendApplyItem fItem;
			if(index<m_Items.Count)
			{
				fItem = m_Items[index];
			}
			else
			{
				GameObject obj = Instantiate(m_FriendApplyItemPrefab) as GameObject;
				fItem = obj.GetComponent<FriendApplyItem>();
				obj.transform.parent = m_Grid.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				obj.name = string.Format("Item{0:000}",index);
				m_Items.Add(fItem);
			}

			fItem.Set(info);
			++index;
		}
			
		// index stays fixed while RemoveAt shifts the remaining rows down, so this loop removes
		// every row from index to the end.
		while(index<m_Items.Count)
		{
			Destroy(m_Items[index].gameObject);
			m_Items.RemoveAt(index);
		}

		m_Grid.Reposition ();
		m_Panel.ResetPosition ();
	}



	private void onRemoveApplicant(string charaID)
	{
        for (int i = 0; i < m_Items.Count; i++)
        {
            if (m_Items[i].Info.Account == charaID)
            {
                Destroy(m_Items[i].gameObject);
                // Detached from the grid because Destroy takes effect only at the end of the
                // frame, and the Reposition below would otherwise still count it.
                m_Items[i].gameObject.transform.parent = null;
                m_Items.RemoveAt(i);
            }
        }       

		m_Grid.Reposition ();
		m_Panel.ResetPosition ();

	}


    private void On_SearchResult(List<PlayerInfo> playerlist)
    {
        Init(playerlist);
    }

    private void onApplyFriendResult(EServerErrorType result)
    {
    }
}
