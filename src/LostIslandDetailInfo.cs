/*
 * Fills the island detail panel. The stage name comes from the level table, or is left empty when
 * mapID has no entry. The server's cards then go into the holders in order, and any holders left
 * over are cleared.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Details of the entered island stage: its name and the enemy cards the server sent.
/// </summary>
public class LostIslandDetailInfo : MonoBehaviour
{
    [SerializeField]
    NGUILabel m_MapName;
    [SerializeField]
    List<Cardholder> m_CardHolderList;

    public void Set(vectorItemInfos cardVec, int mapID)
    {
        m_MapName.text = DataManager.Instance.LevelData.ContainsKey(mapID) ? DataManager.Instance.LevelData[mapID].Name : string.Empty;
        int num = 0;
        // Cards with ID 0 use no holder: with cards [5, 0, 7] and three holders, holders 0 and 1
        // get 5 and 7 and holder 2 is emptied.
        for (int i = 0; i < cardVec.Count && num < m_CardHolderList.Count; i++)
        {
            SItemInfo itemInfo = (SItemInfo)cardVec[i];
            if (itemInfo.ID != 0)
            {
                m_CardHolderList[num++].Set(new CardInfo(itemInfo, GameEnum.BAG_Other));
            }
        }
        for (int i = num; i < m_CardHolderList.Count; i++)
        {
            m_CardHolderList[i].MakeEmpty();
        }
    }
}
