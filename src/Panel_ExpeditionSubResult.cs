/*
 * Shows an expedition sub-result dialog with one reward item, the cards that gained experience and
 * a close button that destroys the dialog. Set fills the displays, and Start only wires the close
 * button.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Panel_ExpeditionSubResult : MonoBehaviour
{
	[SerializeField]
    List<MatchEndCard> m_AddExpCardList;
    [SerializeField]
    List<BagShowItem> m_ItemList;
    [SerializeField]
    XUIButton m_CloseBtn;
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
    }

    void CloseDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog(name);
    }
    void InitInfo(itemInfoSimple pReward,List<CardInfo> pCardList)
    {
        InitReward(pReward);
        InitAddExpCard(pCardList);
    }

    /// <summary>
    /// Fills the card slots in order. The list must not hold more cards than m_AddExpCardList has
    /// entries, because the slots are indexed directly. Slots past the list's length keep whatever
    /// they showed before.
    /// </summary>
    void InitAddExpCard(List<CardInfo> pCardList)
    {
        for (int i = 0; i < pCardList.Count; i++)
        {
            m_AddExpCardList[i].Set(pCardList[i]);
        }
    }
    
    /// <summary>
    /// The single reward is wrapped in a list so one loop can fill used and empty slots alike. With
    /// three slots, slot 0 shows the reward and slots 1 and 2 are emptied.
    /// </summary>
    void InitReward(itemInfoSimple pItem)
    {
        List<itemInfoSimple> tReward=new List<itemInfoSimple>();
        tReward.Add(pItem);
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (i < tReward.Count)
            {
                m_ItemList[i].Set(tReward[i].itemID, tReward[i].Count);
            }
            else
            {
                m_ItemList[i].MakeEmpty();
            }
        }
    }

    public void Set(itemInfoSimple pReward,List<CardInfo> pCardList,string pAccount)
    {
        InitInfo(pReward, pCardList);
    }
}
