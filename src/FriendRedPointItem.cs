/*
 * Shows red-dot badges for the friends tab: how many friend applications are pending and how many
 * friends still have a claimable receive value. Start subscribes Init to three MenuObject events
 * and runs it once. OnDestroy removes the same three handlers, so the singleton keeps no reference
 * to a destroyed object. Each event triggers a full recount instead of an incremental update.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendRedPointItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_FriendApplyNum;
    [SerializeField]
    private GameObject m_InfoObj;//私信数目
    [SerializeField]
    private NGUILabel m_ReceiveNum;

    // Use this for initialization
    void Start()
    {
        MenuObject.Instance.onInitFriendRelationData += Init;
        MenuObject.Instance.onFriendOperate += Init;
        MenuObject.Instance.onUpdateFriend += Init;
        Init();
    }

    /// <summary>
    /// OnDestory 解绑事件
    /// </summary>
    void OnDestroy()
    {
        MenuObject.Instance.onInitFriendRelationData -= Init;
        MenuObject.Instance.onFriendOperate -= Init;
        MenuObject.Instance.onUpdateFriend -= Init;
    }

    /// <summary>
    /// 标签页面包装脚本
    /// </summary>
    public void Init()
    {
        //好友☑️
        int iApply = InitFriendApply();
        if (m_FriendApplyNum != null)
        {
            m_FriendApplyNum.text = iApply.ToString();
            // The label's parent is the badge, so a zero count hides the whole badge instead of
            // showing "0".
            NGUITools.SetActive(m_FriendApplyNum.transform.parent.gameObject, iApply == 0 ? false : true);
        }
        int i = InitReceive();
        if (m_ReceiveNum != null)
        {
            m_ReceiveNum.text = i.ToString();
            NGUITools.SetActive(m_ReceiveNum.transform.parent.gameObject, i == 0 ? false : true);
        }

        if (m_InfoObj != null)
        {
            // The shared info object shows if either count is non-zero; for example, 0
            // applications and 2 receivable friends still shows it.
            NGUITools.SetActive(m_InfoObj, iApply + i == 0 ? false : true);
        }
    }

    /// <summary>
    /// 计算信息数目
      /// </summary>
    private int InitFriendApply()
    {
        return PlayerInfomation.Instance.FriendApplicantDict.Count;
    }

    private int InitReceive()
    {
        int i = 0;
        foreach (KeyValuePair<string, PlayerInfo> kv in PlayerInfomation.Instance.FriendDict)
        {
            PlayerInfo playerInfo = kv.Value;
            // A friend counts only while recvValue is positive and the login server time is still
            // before recvTime. Once that time passes, the entry stops counting even if recvValue
            // has not changed.
            bool b = playerInfo.recvValue > 0 && SyncTime.GetLoginServerTime() < playerInfo.recvTime;     //按上次领取时间来判断
            if (b)
            {
                i++;
            }
        }
        return i;
    }

}
