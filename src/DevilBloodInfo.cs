using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stat block of the fruit screen: the card's HP/attack/defence gained from fruits so far, and what
/// the chosen fruits (item id to count) would add (UseItemData.Attributes 1 HP, 2 attack, 3 defence).
/// </summary>
public class DevilBloodInfo : MonoBehaviour
{
    [SerializeField]
    NGUILabel m_Hp;
    [SerializeField]
    NGUILabel m_Atk;
    [SerializeField]
    NGUILabel m_Def;
    [SerializeField]
    NGUILabel m_HpAdd;
    [SerializeField]
    NGUILabel m_AtkAdd;
    [SerializeField]
    NGUILabel m_DefAdd;

    const float AnimationTime = 0.5f;

    public void Set(CardInfo info, Dictionary<int, int> devilBloodList)
    {
        int[] add = new int[4];
        foreach (KeyValuePair<int, int> p in devilBloodList)
        {
            UseItemData data = (UseItemData)DataManager.Instance.ItemData[p.Key];
            for (int i = 1; i <= 3; i++)
            {
                if (data.Attributes.ContainsKey(i))
                {
                    add[i] += data.Attributes[i] * p.Value;
                }
            }
        }
        m_Hp.text = info == null ? "0" : info.HpEnhance.ToString();
        m_Atk.text = info == null ? "0" : info.AtkEnhance.ToString();
        m_Def.text = info == null ? "0" : info.DefEnhance.ToString();
        m_HpAdd.text = AddText(add[1]);
        m_AtkAdd.text = AddText(add[2]);
        m_DefAdd.text = AddText(add[3]);
    }

    string AddText(int value)
    {
        return value > 0 ? "+" + value : string.Empty;
    }

    /// <summary>
    /// Counts the "HP", "Atk" or "Def" label up from one value to the other.
    /// </summary>
    public void PlayAnimation(string type, int from, int to)
    {
        NGUILabel label = type == "HP" ? m_Hp : (type == "Atk" ? m_Atk : m_Def);
        NGUILabel addLabel = type == "HP" ? m_HpAdd : (type == "Atk" ? m_AtkAdd : m_DefAdd);
        addLabel.text = string.Empty;
        StartCoroutine(CountCoroutine(label, from, to));
    }

    IEnumerator CountCoroutine(NGUILabel label, int from, int to)
    {
        float start = Time.time;
        while (Time.time < start + AnimationTime)
        {
            label.text = ((int)Mathf.Lerp(from, to, (Time.time - start) / AnimationTime)).ToString();
            yield return null;
        }
        label.text = to.ToString();
    }
}
