/*
 * Holds a list of TeamCardholder slots and a power label. Set calls Reset, which empties every
 * slot through MakeEmpty, and then InitInfo, whose body is empty.
 */
using System.Collections.Generic;
using UnityEngine;


public class TeamlistItem : MonoBehaviour
{

    [SerializeField]
    private List<TeamCardholder> m_TeamList;	

    [SerializeField]
    private NGUILabel m_TeamPower;

    void Start()
    {

    }

    private void Init()
    {
    }

    public void Set(List<CardInfo> pCardList, int pLeaderSlot, int TeamID)
    {
        Reset();

        InitInfo();


    }

    private void Reset()
    {
        for (int i = 0; i < m_TeamList.Count; i++)
        {
            m_TeamList[i].MakeEmpty();
        }

    }
    private void InitInfo()
    {

    }
}
