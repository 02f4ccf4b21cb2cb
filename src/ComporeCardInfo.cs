/*
 * Shows how a card's base stats change when it evolves. Set stores the card and runs InitInfo,
 * then Show. InitInfo builds a CardInfo for the evolved ID at the same level, fills the old names
 * and stats, and writes each stat's increase as "+n". Show displays either the comparison or the
 * max-level tip, depending on whether an evolve target exists. Every label is null-checked, so any
 * of them can be left unassigned.
 */
using UnityEngine;

public class ComporeCardInfo : MonoBehaviour
{
    //卡牌名
    [SerializeField]
    private NGUILabel m_CardName;
    [SerializeField]
    private NGUILabel m_NewCardName;

    //攻击力
    [SerializeField]
    private NGUILabel m_OldAtk;
    [SerializeField]
    private NGUILabel m_NewAtk;

    //防御
    [SerializeField]
    private NGUILabel m_OldDef;
    [SerializeField]
    private NGUILabel m_NewDef;

    //暴击率
    [SerializeField]
    private NGUILabel m_OldCri;
    [SerializeField]
    private NGUILabel m_NewCri;

    //体力
    [SerializeField]
    private NGUILabel m_OldHp;
    [SerializeField]
    private NGUILabel m_NewHp;


    //已满级
    [SerializeField]
    private GameObject m_MaxLevelTipObj;

    [SerializeField]
    private GameObject m_CardInfoObj;

    private CardInfo m_CardInfo;

    public void Set(CardInfo eOldEquipment)
    {
        m_CardInfo = eOldEquipment;
        Init(eOldEquipment);

    }

    private void Init(CardInfo eOldEquipment)
    {
        InitInfo();
        Show();
    }

    /// <summary>
    /// Does nothing when EvolveID is 0; Show then hides the comparison, so the labels keep their
    /// old text unseen.
    /// </summary>
    private void InitInfo()
    {
        //进阶
        if (m_CardInfo.Data.EvolveID != 0)
        {
            // The evolved card keeps the current level, so the differences below compare two forms
            // at equal level.
            CardInfo mNewCardInfo = new CardInfo(m_CardInfo.Data.EvolveID,m_CardInfo.Level);

            //卡牌名
            if (m_CardName != null)
            {
                // GetCardNameColor returns a format string that wraps the card name, which is why
                // it is passed to string.Format.
                string tCol = PlayerInfoDataTool.GetCardNameColor(m_CardInfo);
                m_CardName.text = string.Format(tCol, m_CardInfo.CardName);
            }

            if (m_NewCardName != null)
            {
                string nCol = PlayerInfoDataTool.GetCardNameColor(mNewCardInfo);
                m_NewCardName.text = string.Format(nCol, mNewCardInfo.CardName);
            }

            //攻击力
            if (m_OldAtk != null)
            {
                // The NoEquipment stats are used, so equipment bonuses do not affect the
                // comparison.
                m_OldAtk.text = m_CardInfo.AtkNoEquipment.ToString();
            }

            //防御
            if (m_OldDef != null)
            {
                m_OldDef.text = m_CardInfo.DefNoEquipment.ToString();
            }

            //暴击
            if (m_OldCri != null)
            {
                m_OldCri.text = m_CardInfo.CriNoEquipment.ToString() + "%";
            }

            //体力
            if (m_OldHp != null)
            {
                m_OldHp.text = m_CardInfo.HpNoEquipment.ToString();
            }


            // Each difference is new minus old. For example, an attack of 120 that becomes 150
            // shows "+30".
            int AddHpNum = mNewCardInfo.HpNoEquipment - m_CardInfo.HpNoEquipment;

            int AddAtkNum = mNewCardInfo.AtkNoEquipment - m_CardInfo.AtkNoEquipment;

            int DefAddNum = mNewCardInfo.DefNoEquipment - m_CardInfo.DefNoEquipment;

            // Crit is held as a float, so its increase can carry decimals before the "%" is
            // appended.
            float CriAddNum = (mNewCardInfo.CriNoEquipment - m_CardInfo.CriNoEquipment);

            // A negative difference is only logged, and its label keeps its previous text.
            if (AddAtkNum >= 0)
            {
                if (m_NewAtk != null)
                {
                    m_NewAtk.text = string.Format("+{0}", AddAtkNum);
                }
            }
            else
            {
                Debug.LogError("AddAtk<0");
            }

            if (DefAddNum >= 0)
            {
                if (m_NewDef != null)
                {
                    m_NewDef.text = string.Format("+{0}", DefAddNum);
                }
            }
            else
            {
                Debug.LogError("DefAddNum<0");
            }

            if (CriAddNum >= 0)
            {
                if (m_NewCri != null)
                {
                    m_NewCri.text = string.Format("+{0}%", CriAddNum);
                }
            }
            else
            {
                Debug.LogError("CriAddNum<0");
            }

            if (AddHpNum >= 0)
            {
                if (m_NewHp != null)
                {
                    m_NewHp.text = string.Format("+{0}", AddHpNum);
                }
            }
            else
            {
                Debug.LogError("HPAddNum<0");
            }
        }
    }

    /// <summary>
    /// A card with EvolveID 0 shows only the max-level tip; any other value shows the comparison
    /// panel.
    /// </summary>
    private void Show()
    {
        //进阶
        if (m_CardInfo.Data.EvolveID == 0)
        {
            PlayerInfoDataTool.SetActive(m_CardInfoObj, false);
            PlayerInfoDataTool.SetActive(m_MaxLevelTipObj, true);
        }
        else
        {
            PlayerInfoDataTool.SetActive(m_CardInfoObj, true);
            PlayerInfoDataTool.SetActive(m_MaxLevelTipObj, false);
        }
    }
}
