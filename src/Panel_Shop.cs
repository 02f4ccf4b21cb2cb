/*
 * Shows the shop's item slots only after the server sends their data. Start sets the back target,
 * hides every slot, subscribes to five menu events and requests shop info while showing the wait
 * indicator. OnDestroy removes the same five handlers. Server callbacks then fill and reveal
 * matching slots, pass free card bag timers to every slot, and open the purchase result panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Shop : MonoBehaviour
{
    # region Member
    #region SerializeFields
    [SerializeField]
    private List<ShopItem> m_ShopList;
    #endregion
    #endregion
    #region UnityCallbacks
    private void Start()
    {
        Panel_Top.Instance.SetBackPanel("Home_Panel");

        Init();
        MenuObject.Instance.onSendShopRareitemTrackInfo += On_SendShopRareitemTrackInfo;
        MenuObject.Instance.onUpdateFreeShopCardBagBegin += onUpdateFreeShopCardBagBegin;
        MenuObject.Instance.onBuyItemSuccAck += On_BuyItemSuccAck;
        MenuObject.Instance.OnNoEnoughCoin += OnNoEnoughCoin;
        MenuObject.Instance.OnNoEnoughGold += OnNoEnoughGold;
        RequestShopData();
    }
    private void OnDestroy()
    {
        MenuObject.Instance.onSendShopRareitemTrackInfo -= On_SendShopRareitemTrackInfo;
        MenuObject.Instance.onBuyItemSuccAck -= On_BuyItemSuccAck;
        MenuObject.Instance.onUpdateFreeShopCardBagBegin -= onUpdateFreeShopCardBagBegin;
        MenuObject.Instance.OnNoEnoughCoin -= OnNoEnoughCoin;
        MenuObject.Instance.OnNoEnoughGold -= OnNoEnoughGold;
    }
    #endregion

    #region RequestShopInfo
    private void RequestShopData()
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestPlayerShopInfo(1));
    }
    #endregion

    #region Init Show
    private void Init()
    {
        // Slots start hidden, so only those matched by the server reply become visible.
        for (int i = 0, lenght = m_ShopList.Count; i < lenght; i++)
        {
            NGUITools.SetActive(m_ShopList[i].gameObject, false);
        }
    }
    #endregion
    //领取免费卡包之后设置购物界面商品状态
    private void onUpdateFreeShopCardBagBegin(int cardbagID, int isBegin, int leftTime)
    {
            // Every slot receives the same card bag id, start flag and remaining time.
            for (int i = 0; i < m_ShopList.Count; i++)
            {
                m_ShopList[i].onUpdateFreeShopCardBagBegin(cardbagID, isBegin, leftTime);
            }
    }
    private void OnNoEnoughCoin()
    {
        PlayerInfoDataTool.OnNoEnoughCoin();
    }
    private void OnNoEnoughGold()
    {
        PlayerInfoDataTool.OnNoEnoughGold();
    }
    #region ServerCallBack
    private void On_SendShopRareitemTrackInfo(vectorShopItemInfos vectorShopItem)
    {
        Dictionary<int, List<SShopItemInfo>> tDic = new Dictionary<int, List<SShopItemInfo>>();
        for (int i = 0, lenght = vectorShopItem.Count; i < lenght; i++)
        {
            SShopItemInfo tItemInfo = (SShopItemInfo)vectorShopItem[i];
            int tID = tItemInfo.ID;
            // Entries are grouped by ID divided by 1000. For example, IDs 3001, 3002 and 3003
            // share group 3 and fill the slot whose ShopBaseID is 3.
            int tGroupKey = tID / 1000;
            if (tDic.ContainsKey(tGroupKey))
            {
                tDic[tGroupKey].Add(tItemInfo);
            }
            else
            {
                List<SShopItemInfo> tList = new List<SShopItemInfo>();
                tList.Add(tItemInfo);
                tDic.Add(tGroupKey, tList);
            }
        }

        int tIndex = 0;
        foreach (KeyValuePair<int, List<SShopItemInfo>> tShopPair in tDic)
        {
            int tKey = tShopPair.Key;
            List<SShopItemInfo> tShopItem = tShopPair.Value; 

            // At most as many groups are handled as there are slots. A group is counted whether or
            // not a slot matches it, and later groups are skipped.
            if (tIndex >= m_ShopList.Count)
            {
                continue;
            }
            for (int i = 0, lenght = m_ShopList.Count; i < lenght; i++)
            {
                if (m_ShopList[i].ShopBaseID == tKey)
                {
                    // Each matched slot takes the first three entries of its group, so every group
                    // needs at least three. A group with no matching slot makes nothing visible.
                    m_ShopList[i].Set(tShopItem[0], tShopItem[1], tShopItem[2]);
                    NGUITools.SetActive(m_ShopList[i].gameObject, true);
                    break;
                }
            }
            tIndex++;
        }
    }

    public void On_BuyItemSuccAck(SBuyItemInfo info , VecItemInfoSimple cardVec)
    {
        // The top bar is hidden before the result panel comes in, and the received cards are
        // passed to that panel.
        Panel_Top.Instance.Hide();
        PanelManagerCtrl.BringIn("BuyShopResult_Panel",SwitchType.None);
        PanelManagerCtrl.GetPanelComponent<Panel_BuyShopResult>("BuyShopResult_Panel").Set(cardVec);
    }
    #endregion
}
