/*
 * Fills or clears a row's three labels. MakeEmpty shows a blank row, rank included.
 */
using UnityEngine;

/// <summary>
/// One leaderboard row: rank, name and score.
/// </summary>
public class LeaderboardItem : MonoBehaviour
{
    [SerializeField]
    NGUILabel m_Rank;
    [SerializeField]
    NGUILabel m_Name;
    [SerializeField]
    NGUILabel m_Score;

    public void Set(int rank, string name, string score)
    {
        m_Rank.text = rank.ToString();
        m_Name.text = name;
        m_Score.text = score;
    }

    public void MakeEmpty()
    {
        m_Rank.text = string.Empty;
        m_Name.text = string.Empty;
        m_Score.text = string.Empty;
    }
}
