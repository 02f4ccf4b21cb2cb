/*
 * Shows a non-negative integer as a row of digit sprites. Set stores the number. SetNum splits it
 * into decimal digits, most significant first, and assigns each sprite the name qianzui plus the
 * digit. For example, qianzui "n" with 305 gives n3, n0, n5. Unused sprites are hidden, and the
 * table is repositioned so the visible digits close up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 加载数字  需要对齐 加前缀
/// </summary>
public class NumItem : MonoBehaviour
{
    [SerializeField]
    private List<NGUISprite> m_NunList;

    [SerializeField]
    private NGUITable m_Table;

    public int m_Num = 0;

    /// <summary>
    /// 前缀
    /// </summary>
    public string qianzui = string.Empty;
    void Start()
    {

    }


    /// <summary>
    /// 设置数字
    /// </summary>
    /// <param name="num"></param>
    public void Set(int num)
    {
        m_Num = num;
        SetNum();
    }

    private void SetNum()
    {
        int tInt = m_Num;
        List<int> tList = new List<int>();
        // Zero needs its own case, because the loop below would produce no digits for it. A
        // negative number also yields no digits, which hides every sprite.
        if (tInt == 0)
        {
            tList.Add(0);
        }
        else
        {
            while (tInt > 0)
            {
                int temp = tInt % 10;
                tInt /= 10;
                tList.Add(temp);
            }
        }
        int index = 0;
        List<int> rList = new List<int>();
        for (int i = tList.Count - 1; i >= 0; i--)
        {
            rList.Add(tList[i]);
        }
        // With more digits than sprites, only the leading digits show. For example, three sprites
        // and 1234 display 1, 2, 3.
        for (int j = 0; j < m_NunList.Count; j++)
        {
            if (j < rList.Count)
            {
                NGUITools.SetActive(m_NunList[j].gameObject, true);
                int spriteIndex = rList[j];
                m_NunList[j].spriteName = qianzui + spriteIndex;
                m_NunList[j].MakePixelPerfect();
            }
            else
            {
                NGUITools.SetActive(m_NunList[j].gameObject, false);
            }
            index++;
        }
        m_Table.Reposition();
    }
}
