/*
 * Counts the player's cards that CardCanCompound accepts, once in Start. It stores the count in
 * CardMergeNum, shows it in the label, and shows m_Obj only when the count is above zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompoundCardNumItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_Num;

    [SerializeField]
    private GameObject m_Obj;

    public int CardMergeNum = 0;

	// Use this for initialization
    void Start()
    {
        Init();
    }

    void Init()
    {
        int i = 0;
        foreach (KeyValuePair<int, CardInfo> kv in PlayerInfomation.Instance.CardData)
        {
            CardInfo kvValue = kv.Value;

            if (PlayerInfoDataTool.CardCanCompound(kvValue))
            {
                i++;
            }
        }
        CardMergeNum = i;
        m_Num.text = i.ToString();

        NGUITools.SetActive(m_Obj, i == 0 ? false : true);
    }
}
