/*
 * Lists PvP opponents and the remaining PvP cooldown, with reset, refresh and back actions. Start
 * subscribes to MenuObject events, removed again in OnDestroy, and then runs Init. Init wires the
 * buttons, sets the reset button state and binds opponents already held in PlayerInfomation.
 * Update rewrites the cooldown label every frame. The reset and refresh buttons send server
 * requests behind the wait indicator. Their results return through the subscribed events, which
 * rerun InitReset or OnFindOpponent, or return to PVPHome_Panel on failure.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_PvpChooseOpponent : MonoBehaviour
{
    [SerializeField]
    private NGUIGrid                m_Grid;
    [SerializeField]
    private List<OpponentItem>      m_OpponentItemList;
    [SerializeField]
    private NGUILabel   m_CoolDownTimeLabel;
    [SerializeField]
    private XUIButton               m_Reset;
    [SerializeField]
    private XUIButton               m_ChangeOpponent;
    [SerializeField]
    private XUIButton               m_BackBtn;

    void Start()
    {
        // A skip-cooldown result reruns InitReset, so the button state follows the new
        // PvpNextTime.
        MenuObject.Instance.onSkipPvPCooldown += InitReset;
        MenuObject.Instance.onFindOpponent +=OnFindOpponent;
        MenuObject.Instance.onCloseGiftHome +=ClosePvpChoosePanel;
        MenuObject.Instance.onRequestPvPOpponentFailed += onRequestPvPOpponentFailed;
        Init();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onCloseGiftHome -= ClosePvpChoosePanel;
        MenuObject.Instance.onFindOpponent -=OnFindOpponent;
        MenuObject.Instance.onSkipPvPCooldown -= InitReset;
        MenuObject.Instance.onRequestPvPOpponentFailed -= onRequestPvPOpponentFailed;
    }

    private void Init()
    {
        m_Reset.AddClickDelegate(ResetDelegate);
        m_ChangeOpponent.AddClickDelegate(ChangeOpponentDelegate);
        m_BackBtn.AddClickDelegate(BackBtnDelegate);
        // Binds the current state immediately, without waiting for a server event.
        InitReset();
        OnFindOpponent();
    }


    void Update()
    {
        UpdateCoolDown();
    }

    /// <summary>
    /// 更新冷却时间
    /// </summary>
    private void UpdateCoolDown()
    {
        if (m_CoolDownTimeLabel != null)
        {
            // Formatted from the stored next PvP time on every frame.
            m_CoolDownTimeLabel.text = PlayerInfoDataTool.LeftTime02(PlayerInfomation.Instance.PvpNextTime);
        }
    }

    private void InitReset()
    {
        // Enabled only while the cooldown runs (PvpNextTime after the current synced time).
        m_Reset.isEnabled = PlayerInfomation.Instance.PvpNextTime > SyncTime.GetSystemTimeLong();
    }

    private void ClosePvpChoosePanel()
    {
        ClosePanel();
    }

    private void OnFindOpponent()
    {
        for (int i = 0; i < m_OpponentItemList.Count; i++)
        {
            // All items are hidden first, so that items left over from a larger earlier result do
            // not stay visible.
            NGUITools.SetActive(m_OpponentItemList[i].gameObject, false);
        }
        int index = 0;
        foreach (KeyValuePair<int, PlayerInfo> key in PlayerInfomation.Instance.PvPOpponentInfos)
        {
            PlayerInfo tPlayerInfo = key.Value;
            // Opponents beyond the number of prefab items are not shown.
            if (index >= m_OpponentItemList.Count)
            {
                break;
            }
            m_OpponentItemList[index].GetComponent<OpponentItem>().Set(tPlayerInfo);
            NGUITools.SetActive(m_OpponentItemList[index].gameObject, true);

            // Names the item with an 8-digit zero-padded value of 99999999 minus the rank. For
            // example, rank 1 gives "99999998" and rank 250 gives "99999749". The name gets
            // smaller as the rank number rises.
            m_OpponentItemList[index].name = string.Format("{0:00000000}", 99999999 - tPlayerInfo.PVPRank);

            ++index;
        }

        // Reposition lays out the grid after items are shown, hidden or renamed.
        m_Grid.Reposition();
    }

    #region Delegate
    private void ResetDelegate(GameObject tObj)
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SkipPvPCooldownRequest());
    }

    private void ChangeOpponentDelegate(GameObject tObj)
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.RequestPvPOpponent());
    }

    private void BackBtnDelegate(GameObject tObj)
    {
        // The quit message is sent before switching back to PVPHome_Panel.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.QuitPvPGame());
        PanelManagerCtrl.BringIn("PVPHome_Panel",SwitchType.None);
    }

    private void ClosePanel()
    {
        // Only sends the quit message. It does not change panels.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.QuitPvPGame());
    }

    private void onRequestPvPOpponentFailed()
    {
        PanelManagerCtrl.BringIn("PVPHome_Panel", SwitchType.None);
    }
    #endregion
}
