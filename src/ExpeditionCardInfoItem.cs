/*
 * Shows one card for an expedition lineup, either one of the player's own cards or a friend's lead
 * card with the friend's nickname. Init first sets a loading texture. If a card is present, Init
 * then loads its icon, clears the selection markers and sets the in-use markers. The in-use check
 * uses the friend's CanExpedition() when a PlayerInfo is set and the card's CanExpedition
 * otherwise. CanUseFlag mirrors those markers, so true means the card cannot go on the expedition.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpeditionCardInfoItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_FriendLabel;
    [SerializeField]
    private NGUITexture m_Icon;
    [SerializeField]
    private List<GameObject> m_SelectObj;
    [SerializeField]
    private List<GameObject> m_IsUseObj;
    private CardInfo m_CardInfo;

    public bool CanUseFlag = false;
    private PlayerInfo m_PlayInfo;

    public CardInfo Info
    {
        get
        {
            return this.m_CardInfo;
        }
    }

    public PlayerInfo mPlayInfo
    {
        get
        {
            return this.m_PlayInfo;
        }
    }

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Init()
    {
        // The placeholder is set first, so a null card leaves the loading texture in place and the
        // markers untouched.
        m_Icon.mainTexture = ResourceManager.Instance.loadingTexture;
        if (m_CardInfo == null)
        {
            return;
        }
        PlayerInfoDataTool.LoadCardIcon(m_CardInfo, m_Icon);
        On_Select(false);
        // m_PlayInfo is never cleared, so a later Set(CardInfo) on the same item still uses the
        // friend check from an earlier Set(PlayerInfo).
        if (mPlayInfo != null)
        {
            OnUse(!mPlayInfo.CanExpedition());
        }
        else
        {
            OnUse(!m_CardInfo.CanExpedition);
        }
    }

    public void Set(CardInfo pCardInfo)
    {
        m_CardInfo = pCardInfo;
        Init();
    }

    public void Set(PlayerInfo pPlayInfo)
    {
        m_PlayInfo = pPlayInfo;
        // m_PlayInfo is assigned before Set(CardInfo) runs Init, so Init takes the friend branch
        // for this card.
        Set(pPlayInfo.LeadCard);
        if (m_FriendLabel != null)
        {
            m_FriendLabel.text = pPlayInfo.Nickname;
            m_FriendLabel.FitLabel();
        }
    }

    /// <summary>
    /// Virtual, so subclasses can block clicks; the base class always allows them.
    /// </summary>
    public virtual bool CanOnClick()
    {
        return true;
    }

    protected void On_Select(bool falg)
    {
        for (int i = 0, iMax = m_SelectObj.Count; i < iMax; i++)
        {
            NGUITools.SetActive(m_SelectObj[i], falg);
        }
    }

    protected void OnUse(bool falg)
    {
        CanUseFlag = falg;
        for (int i = 0, iMax = m_IsUseObj.Count; i < iMax; i++)
        {
            NGUITools.SetActive(m_IsUseObj[i], falg);
        }
    }
}
