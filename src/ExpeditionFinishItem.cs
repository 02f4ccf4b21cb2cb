/*
 * A row for a finished expedition whose receive button claims the reward. Set stores the server
 * task record and fills the shared display from its taskID. ReceiveDelegate first hands the reward
 * item, the card slots and the friend account to MenuObject, then sends the submit request keyed
 * by taskUUID.
 */
using XUI;
using UnityEngine;

public class ExpeditionFinishItem : ExpeditionItem
{
    [SerializeField] XUIButton m_ReceiveBtn = null;
    SExpeditionTask m_SExpeditionTask;

    /// <summary>
    /// Must run before the receive button is clicked, since ReceiveDelegate and EqualsID both read
    /// m_SExpeditionTask.
    /// </summary>
    public void Set(SExpeditionTask pSExpeditionTask)
    {
        m_SExpeditionTask = pSExpeditionTask;
        Set(pSExpeditionTask.taskID);
    }

    protected override void Init()
    {
        m_ReceiveBtn.AddClickDelegate(ReceiveDelegate);
    }

    void ReceiveDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        // The reward id and count come from the static expedition table, not from the task record.
        ExpeditionData tExpeditionData = DataManager.Instance.ExpeditionData[m_SExpeditionTask.taskID];
        itemInfoSimple tItemInfoSimple=new itemInfoSimple();
        tItemInfoSimple.Count = tExpeditionData.RewardNum;
        tItemInfoSimple.itemID = tExpeditionData.RewardID;
        
        MenuObject.Instance.On_SubmitExpeditionReq(tItemInfoSimple, m_SExpeditionTask.slotVec, m_SExpeditionTask.friendAccount);

        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SubmitExpeditionReq(m_SExpeditionTask.taskUUID));
    }

    /// <summary>
    /// Matches on the task's UUID, not on its table taskID.
    /// </summary>
    public bool EqualsID(int pID)
    {
        return pID == m_SExpeditionTask.taskUUID;
    }
}
