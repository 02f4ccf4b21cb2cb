/*
 * Shows the remaining boss-attack count against GameEnum.BossLeftNumMax and lets the player buy
 * more. The label refreshes on MenuObject's onUpdateBossLeftNum event, and a click opens a
 * VIP-gated confirm that sends a purchase request.
 */
using UnityEngine;

public class AttackNum : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_AttackNum;

    [SerializeField]
    private NGUISprite m_AddSprit;

    private void Start()
    {
        // Subscribed here and removed in OnDestroy, so a destroyed label does not stay on the
        // event.
        MenuObject.Instance.onUpdateBossLeftNum += onUpdateBossLeftNum;
        Init();
    }

    private void OnDestroy()
    {
        MenuObject.Instance.onUpdateBossLeftNum -= onUpdateBossLeftNum;
    }

    private void UpdateAddBtnState()
    {
        // With attacks left, the add sprite is hidden and the collider is made solid; at zero, the
        // sprite shows and the collider becomes a trigger.
        if (PlayerInfomation.Instance.BossLeftNum > 0)
        {
            NGUITools.SetActive(m_AddSprit.gameObject, false);
            base.gameObject.GetComponent<BoxCollider>().isTrigger = false;
        }
        else
        {
            NGUITools.SetActive(m_AddSprit.gameObject, true);
            base.gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }
    }

    private void Init()
    {
        m_AttackNum.text = string.Format(StringLoc.Loc("tResiduedegreeInfo"), PlayerInfomation.Instance.BossLeftNum, GameEnum.BossLeftNumMax);
        UpdateAddBtnState();
    }

    private void onUpdateBossLeftNum()
    {
        Init();
    }


    public void OnClick()
    {
        OnPopUp();
    }

    private void OnPopUp()
    {
        // Players without the VIP right for buying boss attempts get a tip and no dialog.
        if (!PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BossBuyNum))
        {
            PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BossBuyNum);
            return;
        }
        string str = PlayerInfoDataTool.PoupUpVipBuyItemNeedMoney(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BossBuyNum);
        PanelManagerCtrl.ShowConfirm(str, new PopUpEndEvent(AddBossNum));
    }


    private void AddBossNum(PopupEndResult Result)
    {
        // Only the OK result sends BuyBossNum(0), after showing the wait dialog.
        if (Result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyBossNum(0));
        }
    }

}
