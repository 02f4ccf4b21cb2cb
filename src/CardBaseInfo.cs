using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Set stores a card and redraws its summary: stars by rarity, level, colored name, element icon
/// and experience bar. It then repositions the optional table so the layout follows the new label
/// sizes. Every widget except the star list is checked for null, so prefabs may leave those out.
/// </summary>
public class CardBaseInfo : MonoBehaviour {

    [SerializeField]
    private NGUISlider m_SliderExp;

    [SerializeField]
    private NGUISprite m_Property;
    /// <summary>
    /// 等级文字
    /// </summary>
    [SerializeField]
    private NGUILabel m_Level;

    /// <summary>
    /// 卡牌名字
    /// </summary>
    [SerializeField]
    private NGUILabel m_CardName;

    /// <summary>
    /// 卡牌的星星
    /// </summary>
    [SerializeField]
    private List<GameObject> m_StartList;

    /// <summary>
    /// Written only by Set; all Init methods read it and assume it is not null.
    /// </summary>
    private CardInfo m_CardInfo;

    [SerializeField]
    private NGUITable m_CardInfotable = null;
	
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// 初始化当前
    /// </summary>
    /// <param name="pCardInfo"></param>
    public void Set(CardInfo pCardInfo)
    {
        m_CardInfo = pCardInfo;
        InitStart();
        InitText();
        InitStart();
        InitProperty();
        InitExp();
        if (m_CardInfotable != null)
        {
            // Repositioning runs last, after all text has changed, so the table measures the final
            // label sizes.
            m_CardInfotable.Reposition();
        }
    }

    /// <summary>
    /// 初始化文字
    /// </summary>
    private void InitText()
    {
        if (m_Level != null)
        {
            m_Level.text = string.Format(StringLoc.Loc("UI_Top_Level"), m_CardInfo.Level);
        }
        if (m_CardName != null)
        {
            string tColor = PlayerInfoDataTool.GetCardNameColor(m_CardInfo);
            // The returned color string is itself used as the format string, with the card name as
            // its {0}.
            m_CardName.text = string.Format(tColor, m_CardInfo.CardName);
        }
        
    }

    /// <summary>
    /// 初始化star
    /// </summary>
    private void InitStart()
    {
        int tRarity = m_CardInfo.Data.Rarity;
        // The first Rarity stars get the filled sprite and the rest get the other sprite. For
        // example, rarity 3 with 5 stars gives 3 "xingxing_2" and 2 "xingxing_1".
        for (int i = 0; i < m_StartList.Count; i++)
        {
            if (i < tRarity)
            {
                m_StartList[i].GetComponent<NGUISprite>().spriteName = "xingxing_2";
            }
            else
            {
                m_StartList[i].GetComponent<NGUISprite>().spriteName = "xingxing_1";
            }
        }
    }

    private void InitProperty()
    {
        if (m_Property==null)
        {
            return;
        }

        // Elements 1 to 4 map to the matching sprite. Any other value keeps whatever sprite was
        // set before.
        if (m_CardInfo.Data.Element == 1)
        {
            m_Property.spriteName = "E1b";
        }
        else if (m_CardInfo.Data.Element == 2)
        {
            m_Property.spriteName = "E2b";
        }
        else if (m_CardInfo.Data.Element == 3)
        {
            m_Property.spriteName = "E3b";
        }
        else if (m_CardInfo.Data.Element == 4)
        {
            m_Property.spriteName = "E4b";
        }
        
    }

    private void InitExp()
    {
        if (m_SliderExp != null)
        {
            // Fill ratio is current experience over the experience needed. For example, 30 of 120
            // gives 0.25.
            m_SliderExp.sliderValue = (float)m_CardInfo.EXP / (float)m_CardInfo.NeedExp;
        }
    }
}
