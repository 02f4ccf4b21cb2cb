/*
 * Shows the owned items among IDs 20001 to 20009 in the nine entries of m_Items, hiding any entry
 * with a zero bank-bag count. Its back button reopens the main panel for the card stored under the
 * TempData key.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_DevilbloodBagSelect : MonoBehaviour
{
    #region class
    #endregion
    #region 枚举常量
    #endregion
    #region 外部变量
    #endregion
    #region 内部控件
    #endregion
    #region 内部变量
    #endregion
    #region 方法
    [SerializeField]
    XUIButton m_BackBtn;
    [SerializeField]
    private List<DevilBloodItem> m_Items = new List<DevilBloodItem>();
    void Start()
    {
        m_BackBtn.AddClickDelegate(BackDelegate);
        // Entry i holds ID 20001 + i, so m_Items needs at least nine entries in that order.
        for (int i = 0;i < 9; i++) 
        {
            int ItemID = 20001 + i;
            if (PlayerInfomation.Instance.BankBagData.GetNum(ItemID) > 0)
            {
                NGUITools.SetActive(m_Items[i].gameObject,true);
                m_Items[i].Set(ItemID, PlayerInfomation.Instance.BankBagData.GetNum(ItemID));


            }
            else
            {
                NGUITools.SetActive(m_Items[i].gameObject,false);

            }
        }
       
    }
    void BackDelegate(GameObject gObj)
    {
        // The card key is read but kept; the main panel's back button is what removes it.
        if (TempData.GlobalDatas.HaveData("Panel_DevilBlood_MainCardID"))
        {
            int cardID = TempData.GlobalDatas.GetData<int>("Panel_DevilBlood_MainCardID");
            if (PlayerInfomation.Instance.CardData.ContainsKey(cardID))
            {
                PanelManagerCtrl.BringIn("DevilBlood_Panel");
                PanelManagerCtrl.GetPanelComponent<Panel_DevilBlood>("DevilBlood_Panel").Set(PlayerInfomation.Instance.CardData[cardID]);
            }
        }
        else
        {
            Debug.LogError("Card is Null");
        }
       
    }

    #endregion
}
