/*
 * Fills one ranking row with the nickname, a localized rank string and a localized level string.
 * Ranks 1, 2 and 3 each get their own format key, colour and font size, shrinking from 110 to 80.
 * Every other rank shares a fourth key with size 70. Both Set overloads apply the same rules: one
 * takes loose values and the other reads a PlayerInfo.
 */
using UnityEngine;
public class PVPRankItem : MonoBehaviour {
    [SerializeField]
    private NGUILabel m_Ranging = null;
    [SerializeField]
    private NGUILabel m_RankName = null;
    [SerializeField]
    private NGUILabel m_LevelLabel = null;
    void Start () {
    }
    public void Set(string pNickName,int pRank,int Level) {
        m_RankName.text = pNickName;
        // Rank 0 or a negative rank falls into the else branch, the same as rank 4 and above.
        if (pRank == 1) {
            m_Ranging.text = string.Format(StringLoc.Loc("fPVPRank1"),pRank);
            // Colour components are 0 to 1 floats; 255/255 is 1, so this is full red, 0.76 green
            // and no blue.
            m_Ranging.color = new Color(255.0f/255.0f,0.76f,0.0f);
            m_Ranging.fontSize = 110;
        } else if (pRank == 2) {
            m_Ranging.text = string.Format(StringLoc.Loc("fPVPRank2"),pRank);
            m_Ranging.color = new Color(206.0f/255.0f,206.0f/255.0f,206.0f/255.0f);
            m_Ranging.fontSize = 90;
        } else if (pRank == 3) {
            m_Ranging.text = string.Format(StringLoc.Loc("fPVPRank3"),pRank);
            m_Ranging.color = new Color(188.0f/255.0f,120.0f/255.0f,72.0f/255.0f);
            m_Ranging.fontSize = 80;
        } else {
            m_Ranging.text = string.Format(StringLoc.Loc("fPVPRankZ"),pRank);
            m_Ranging.color = new Color(192.0f/255.0f,143.0f/255.0f,68.0f/255.0f);
            m_Ranging.fontSize = 70;
        }
        m_LevelLabel.text = string.Format (StringLoc.Loc("fPVPLevel"),Level);
    }
    /// <summary>
    /// Same rules as the overload above, reading Nickname, PVPRank and Level from info.
    /// </summary>
    public void Set(PlayerInfo info) {
        m_RankName.text = info.Nickname;
        if(info.PVPRank == 1) {
            m_Ranging.text = string.Format(StringLoc.Loc("fPVPRank1"),info.PVPRank);
            m_Ranging.color = new Color(255.0f/255.0f,0.76f,0.0f);
            m_Ranging.fontSize = 110;
        }
        else if(info.PVPRank == 2) {
            m_Ranging.text = string.Format(StringLoc.Loc("fPVPRank2"),info.PVPRank);
            m_Ranging.color = new Color(206.0f/255.0f,206.0f/255.0f,206.0f/255.0f);
            m_Ranging.fontSize = 90;
        }
        else if(info.PVPRank == 3) {
            m_Ranging.text = string.Format(StringLoc.Loc("fPVPRank3"),info.PVPRank);
            m_Ranging.color = new Color(188.0f/255.0f,120.0f/255.0f,72.0f/255.0f);
            m_Ranging.fontSize = 80;
        }
        else {
            m_Ranging.text = string.Format(StringLoc.Loc("fPVPRankZ"),info.PVPRank);
            m_Ranging.color = new Color(192.0f/255.0f,143.0f/255.0f,68.0f/255.0f);
            m_Ranging.fontSize = 70;
        }
        m_LevelLabel.text = string.Format (StringLoc.Loc("fPVPLevel"),info.Level);
    }
    private void OnClick() {
    }
}
