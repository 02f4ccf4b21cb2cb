/*
 * Dialog for choosing how many units of one item to add to the shared selection. Set finds the
 * card through the TempData key and takes the item's stat and per-unit gain from its data. It then
 * works out the room left below the 45 percent cap, minus what other chosen items of the same stat
 * already give. The add and minus buttons step the count while held, and OK writes it into
 * "DevilBloodData" and reopens the main panel, which reloads its slots from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_DevilBloodConfirm : MonoBehaviour
{
    #region UnityEditor控件
    [SerializeField]
    XUIButton m_OkButton;
    [SerializeField]
    XUIButton m_CancelButton;
    [SerializeField]
    XUIButton m_AddButton;
    [SerializeField]
    XUIButton m_MinusButton;
    [SerializeField]
    NGUILabel m_CurrentNumText;

    [SerializeField]
    BagShowItem m_BagShowItem;
    [SerializeField]
    NGUILabel m_NameText;
    [SerializeField]
    NGUILabel m_UseInfo;
    [SerializeField]
    NGUILabel m_NumText;
    [SerializeField]
    NGUILabel m_Effect;

    [SerializeField]
    NGUILabel m_MaxEffect;

    #endregion

    #region Method
    int m_ID;
    int m_MaxNum;
    /// <summary>
    /// Per-unit gain taken from the item's attribute.
    /// </summary>
    int m_Cardinal;
    int m_Current;
    CardInfo m_Card;
    /// <summary>
    /// Room left below the cap for this card, clamped at 0.
    /// </summary>
    int m_MaxAddPro;
    /// <summary>
    /// Gain already claimed by other selected items of the same stat.
    /// </summary>
    int m_HaveEffect;
    /// <summary>
    /// Shared by both buttons; releasing either one ends any running step loop.
    /// </summary>
    bool m_IsPress;
    string labelDes = string.Empty;
    // Use this for initialization
    void Start()
    {
        // m_Current starts at 1, and the labels are drawn from whatever values Set has stored.
        m_AddButton.AddPressDelegate(AddPressDelegate);
        m_MinusButton.AddPressDelegate(MinusPressDelegate);
        m_OkButton.AddClickDelegate(OKDelegate);
        m_CancelButton.AddClickDelegate(CancelDelegate);
        m_Current = 1;
        UpdateState();
        updateCardEffectInfo();

    }

    public void Set(int id,int Num)
    {
        // GetCard must run before UpdateAddNum, which reads m_Card. UpdateAddNum must run before
        // the labels and SetMaxEffect, which use m_Cardinal, m_MaxAddPro and labelDes.
        GetCard();
        m_ID = id;
        m_MaxNum = Num;
        m_BagShowItem.Set(id, m_MaxNum);

        m_NumText.text = string.Format("×" + "{0}", m_MaxNum);
        UpdateAddNum(id);
        UpdateBtnUse();
        m_NameText.text = string.Format("{0}", DataManager.Instance.ItemData[id].Name);
        m_UseInfo.text = string.Format("+ {0} " + labelDes, m_Cardinal);

        SetMaxEffect();

        updateCardEffectInfo();
    }

    void SetMaxEffect()
    {
        // Sums the gain of every other selected item that raises the same stat. The current ID is
        // skipped, so reopening an already chosen item replaces its count rather than counting it
        // twice. Example: room 450 with another HP item chosen as 2 × 100 gives m_HaveEffect 200,
        // and the label shows + 250.
        Dictionary<int, int> Materials = new Dictionary<int, int>();
        int EffectNum = 0;
        UseItemData CurrentData = (UseItemData)DataManager.Instance.ItemData[m_ID];
        if (TempData.GlobalDatas.HaveData("DevilBloodData"))
        {
            Materials = TempData.GlobalDatas.GetData<Dictionary<int, int>>("DevilBloodData");
            if (CurrentData.Attributes.ContainsKey(1))
            {
                foreach (KeyValuePair<int, int> p in Materials)
                {
                    if (p.Key != m_ID)
                    {
                        int tID = p.Key;
                        UseItemData data = (UseItemData)DataManager.Instance.ItemData[tID];
                        if (data.Attributes.ContainsKey(1))
                        {
                            EffectNum += data.Attributes[1] * p.Value;
                        }
                    }
                }
            }
            else if (CurrentData.Attributes.ContainsKey(2))
            {
                foreach (KeyValuePair<int, int> p in Materials)
                {
                    if (p.Key != m_ID)
                    {
                        int tID = p.Key;
                        UseItemData data = (UseItemData)DataManager.Instance.ItemData[tID];
                        if (data.Attributes.ContainsKey(2))
                        {
                            EffectNum += data.Attributes[2] * p.Value;
                        }
                    }
                }
            }
            else if (CurrentData.Attributes.ContainsKey(3))
            {
                foreach (KeyValuePair<int, int> p in Materials)
                {
                    if (p.Key != m_ID)
                    {
                        int tID = p.Key;
                        UseItemData data = (UseItemData)DataManager.Instance.ItemData[tID];
                        if (data.Attributes.ContainsKey(3))
                        {
                            EffectNum += data.Attributes[3] * p.Value;
                        }
                    }
                }
            }
        }

        m_HaveEffect = EffectNum;

        if (m_MaxAddPro - m_HaveEffect > 0)
        {
            m_MaxEffect.text = string.Format("+ {0} " + labelDes, m_MaxAddPro - m_HaveEffect);
        }
        else
        {

            m_MaxEffect.text = string.Format("+ {0} " + labelDes, 0);
        }
        
    }


    void GetCard()
    {
        if (TempData.GlobalDatas.HaveData("Panel_DevilBlood_MainCardID"))
        {
            int CardID = TempData.GlobalDatas.GetData<int>("Panel_DevilBlood_MainCardID");
            if (PlayerInfomation.Instance.CardData.ContainsKey(CardID))
            {
                m_Card = PlayerInfomation.Instance.CardData[CardID];
            }
        }
        else 
        {
            Debug.LogError("Card is Null");
        }
    }

    bool IsMax(int _NextNum)
    {
        // Returns true while the total is positive and below the room plus one unit, so the last
        // step may pass the cap. Example: unit 100, room 250: counts 1 to 3 (100 to 300, under
        // 350) pass, and 4 fails.
        int AddCount = m_Cardinal * _NextNum;

        if (AddCount > 0 && AddCount < m_MaxAddPro + m_Cardinal)
        {
            return true;

        }
        else
        {
            return false;
        }

    }


    bool IsMaxPoP(int _NextNum)
    {
        // Same test with the gain from other selected items added, so those count against the
        // room.
        int AddCount = m_Cardinal * _NextNum + m_HaveEffect;

        if (AddCount > 0 && AddCount < m_MaxAddPro + m_Cardinal)
        {
            return true;

        }
        else
        {
            return false;
        }

    }

    void AddPressDelegate(GameObject obj, bool state)
    {
        m_IsPress = state;
        StartCoroutine(AddPressCoroutine());
    }

    IEnumerator AddPressCoroutine()
    {
        // Each press starts a loop that steps while held, shortening the interval by 0.01 s per
        // step from 0.2 s down to a floor of 0.0001 s. Hitting the combined limit shows a popup
        // and ends the loop even if the button is still held.
        float fTime = 0.2f;
        while (m_IsPress)
        {

            if (!IsMaxPoP(m_Current + 1))
            {

                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tUseDevilIsFull"));
                yield break;
            }

            if (m_Current < m_MaxNum && IsMax(m_Current + 1))
            {
                m_Current++;
                UpdateState();

                updateCardEffectInfo();
                fTime -= 0.01f;
                if (fTime < 0.00001f)
                {
                    fTime = 0.0001f;
                }
            }

            yield return new WaitForSeconds(fTime);
        }
    }

    void MinusPressDelegate(GameObject obj, bool state)
    {
        m_IsPress = state;
        StartCoroutine(MinusPressCoroutine());
    }

    IEnumerator MinusPressCoroutine()
    {
        float fTime = 0.2f;
        while (m_IsPress)
        {
            // The count never goes below 1.
            if (m_Current > 1)
            {
                m_Current--;
                UpdateState();
                updateCardEffectInfo();

                fTime -= 0.01f;
                if (fTime < 0.00001f)
                {
                    fTime = 0.0001f;
                }
            }

            yield return new WaitForSeconds(fTime);
        }
    }

    void UpdateState()
    {
        m_CurrentNumText.text = m_Current.ToString();
        m_MinusButton.isEnabled = m_Current > 1;

        m_AddButton.isEnabled = m_Current < m_MaxNum;
    }

    void updateCardEffectInfo()
    {
        // Shows the gain the chosen count would give, clipped to the room left after other items;
        // e.g. unit 100, count 3 and room 250 show + 250.
        int AddCount = m_Cardinal * m_Current ;
        if (AddCount > m_MaxAddPro - m_HaveEffect)
        {
            if (m_MaxAddPro - m_HaveEffect > 0)
            {
                AddCount = m_MaxAddPro - m_HaveEffect;
            }
            else
            {
                 AddCount = 0;
            }
           
        }
        m_Effect.text = string.Format("+ {0} " + labelDes, AddCount);
       
    }

    void UpdateAddNum(int id)
    {
        // Uses the first of attributes 1, 2, 3 the item has. The room is the truncated 45 percent
        // of the card's stat without equipment minus its current enhancement, e.g. 1001 gives 450,
        // minus 200 gives 250; without a card the room is 0.
        UseItemData data = (UseItemData)DataManager.Instance.ItemData[id];
        if (data.Attributes.ContainsKey(1))
        {
            m_MaxAddPro = m_Card == null ? 0 : (int)(m_Card.HpNoEquipment * 0.45f) - m_Card.HpEnhance;
            labelDes = StringLoc.Loc("fHp");
            m_Cardinal = data.Attributes[1];
        }
        else if (data.Attributes.ContainsKey(2))
        {
            m_MaxAddPro = m_Card == null ? 0 : (int)(m_Card.AtkNoEquipment * 0.45f) - m_Card.AtkEnhance;
            labelDes = StringLoc.Loc("fAtk");
            m_Cardinal = data.Attributes[2];
        }
        else if (data.Attributes.ContainsKey(3))
        {
            m_MaxAddPro = m_Card == null ? 0 : (int)(m_Card.DefNoEquipment * 0.45f) - m_Card.DefEnhance;
            labelDes = StringLoc.Loc("fDef");
            m_Cardinal = data.Attributes[3];
        }

        if (m_MaxAddPro <= 0)
        {
            m_MaxAddPro = 0;
        }
    }

    void OKDelegate(GameObject obj)
    {
        // Rechecked here because m_Current starts at 1 without passing IsMaxPoP; on failure the
        // dialog closes without saving.
        if (!IsMaxPoP(m_Current))
        {

            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tUseDevilIsFull"));
            PanelManagerCtrl.DestroyDialog("DevilBloodConfirm_Dlg");
            return ;
        }

        Dictionary<int, int> Materials = new Dictionary<int, int>();
        if (TempData.GlobalDatas.HaveData("DevilBloodData"))
        {
            Materials = TempData.GlobalDatas.GetData<Dictionary<int, int>>("DevilBloodData");
            // The count replaces any earlier count for this ID instead of adding to it.
            if (Materials.ContainsKey(m_BagShowItem.ItemID))
            {
                Materials[m_BagShowItem.ItemID] = m_Current;
                TempData.GlobalDatas.UpdateData("DevilBloodData", Materials);
            }
            else
            {
                Materials.Add(m_BagShowItem.ItemID, m_Current);
                TempData.GlobalDatas.UpdateData("DevilBloodData", Materials);
            }
        }
        else
        {
            Materials.Add(m_BagShowItem.ItemID, m_Current);
            TempData.GlobalDatas.AddData("DevilBloodData", Materials);
        }
        

        PanelManagerCtrl.DestroyDialog("DevilBloodConfirm_Dlg");
        // Reopening the main panel with the card reruns its Init, which reads the updated
        // selection.
        PanelManagerCtrl.BringIn("DevilBlood_Panel");
        PanelManagerCtrl.GetPanelComponent<Panel_DevilBlood>("DevilBlood_Panel").Set(m_Card);

    }

    void CancelDelegate(GameObject obj)
    {
        PanelManagerCtrl.DestroyDialog("DevilBloodConfirm_Dlg");
    }

    void UpdateBtnUse()
    {
        // OK is disabled when there is no room left or none of the item is owned.
        bool bUpgrade = (m_MaxAddPro == 0 || m_MaxNum <= 0);
        m_OkButton.isEnabled = !bUpgrade;
    }
    #endregion

}
