/*
 * Shows a marker when at least one owned card can evolve and the compound item reports a merge
 * count of zero. The check runs once at Start, so the marker does not follow later changes.
 */
using UnityEngine;

/// <summary>
/// 是不是有卡牌可以进化
/// </summary>
public class CardCanEvolve : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Obj;

    [SerializeField]
    private CompoundCardNumItem m_CompoundCardNumItem;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    private void Init()
    {
        // Counts every card in the player's collection that can evolve; only whether the count is
        // zero matters below.
        int tNum = 0;
        foreach (var VARIABLE in PlayerInfomation.Instance.CardData)
        {
            CardInfo card = VARIABLE.Value;
            if (PlayerInfoDataTool.CardCanEvolve(card.ID))
            {
                tNum++;
            }
        }
        NGUITools.SetActive(m_Obj,tNum!=0&&m_CompoundCardNumItem.CardMergeNum == 0);
    }
}
