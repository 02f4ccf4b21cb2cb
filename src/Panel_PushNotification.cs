/*
 * Edits push-notification preferences: the checkboxes are loaded from
 * PlayerInfomation.Instance.NotificationVec, and on save the flags are sent to the server as a
 * vector before the dialog closes.
 */
using UnityEngine;

/// <summary>
/// 推送通知
/// </summary>
public class Panel_PushNotification : MonoBehaviour
{
    [SerializeField]
    private NGUICheckbox m_PVPCheck;
    [SerializeField]
    private NGUICheckbox m_SummonCheck;
    [SerializeField]
    private NGUICheckbox m_FriendCheck;
    [SerializeField]
    private NGUICheckbox m_RaidBossCheck;
    [SerializeField]
    private NGUICheckbox m_ExpeditionCheck;
    [SerializeField]
    private XUIButton m_SaveBtn;

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        m_SaveBtn.AddClickDelegate(SaveDelegate);
        InitInfo();
    }

    /// <summary>
    /// 读打开勾选信息
    /// </summary>
    private void InitInfo()
    {
        // Only slots 3, 4, 5, 7 and 8 have checkboxes, and a slot counts as on only when it holds
        // exactly 1.
        m_PVPCheck.isChecked = ((int)PlayerInfomation.Instance.NotificationVec[3] == 1);
        m_SummonCheck.isChecked = ((int)PlayerInfomation.Instance.NotificationVec[4] == 1);
        m_FriendCheck.isChecked = ((int)PlayerInfomation.Instance.NotificationVec[5] == 1);
        m_RaidBossCheck.isChecked = ((int)PlayerInfomation.Instance.NotificationVec[7] == 1);
        m_ExpeditionCheck.isChecked = ((int)PlayerInfomation.Instance.NotificationVec[8] == 1);
    }

    private void SaveDelegate(GameObject gObj)
    {
        // The order of Add calls sets each index: 0 to 2 and 6 are sent as 0, then 3 PVP, 4
        // summon, 5 friend, 7 raid boss and 8 expedition, matching the slots InitInfo reads.
        vectorInt Vec = new vectorInt();
        Vec.Add(0);
        Vec.Add(0);
        Vec.Add(0);
        int tPVP = m_PVPCheck.isChecked ? 1 : 0;
        Vec.Add(tPVP);
        int tSummon = m_SummonCheck.isChecked ? 1 : 0;
        Vec.Add(tSummon);
        int tFriend = m_FriendCheck.isChecked ? 1 : 0;
        Vec.Add(tFriend);
        int tRaidBoss = m_RaidBossCheck.isChecked ? 1 : 0;
        Vec.Add(0);
        Vec.Add(tRaidBoss);
        Debug.LogError("Push");
        int tExpedition = m_ExpeditionCheck.isChecked ? 1 : 0;
        Vec.Add(tExpedition);
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.selectPushNum(Vec));
        // The dialog closes right after sending, without waiting for a reply.
        PanelManagerCtrl.DestroyDialog(this.gameObject.name);
    }
}
