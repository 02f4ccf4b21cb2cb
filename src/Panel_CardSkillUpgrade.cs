/*
 * Shows a card's main skill with a preview of its next level and the soul cost, and sends a manual
 * or automatic skill level-up request for it. Set stores the card and runs Init, which fills the
 * labels and button states, so it must run before any button handler reads m_CardInfo. A request
 * disables both buttons and shows a wait indicator. The result comes back through the MenuObject
 * level-up events, whose handler replays the gained levels one at a time in a coroutine.
 * PreskillLevel and Soul are shared between Init, the event handler and the coroutine, so that the
 * level gain and remaining soul can be worked out without rereading every value.
 */
using UnityEngine;
using System.Collections;

public class Panel_CardSkillUpgrade : MonoBehaviour
{
    [SerializeField]
    private XUIButton m_BackBtn;
    [SerializeField]
    private Cardholder m_CardSelectHolder;
    [SerializeField]
    private NGUILabel m_CardNameText;
    [SerializeField]
    private NGUILabel m_ActiveSkillNameText;
    [SerializeField]
    private NGUILabel m_NextActiveSkillNameText;
    [SerializeField]
    private XUIButton m_AutoBtn;
    [SerializeField]
    private XUIButton m_UpgradeBtn;
    [SerializeField]
    private GameObject m_GameObj;
    [SerializeField]
    private GameObject m_MaxGameObj;

    [SerializeField]
    private NGUILabel m_SkillCoins;
    [SerializeField]
    private NGUILabel m_SoulCost;

    [SerializeField]
    private PlayVfxItem m_PlayVFXItem01;
    [SerializeField]
    private PlayVfxItem m_PlayVFXItem02;

    [SerializeField]
    private GameObject m_BOxCollider;

    [SerializeField]
    private GameObject m_LevelupSuccess;
    [SerializeField]
    private Transform m_LevelupSuccessEnd;
    [SerializeField]
    private Transform m_LevelupSuccessStart;


    [SerializeField]
    private GameObject m_CostGameObj;
    [SerializeField]
    private GameObject m_SoulObj;



    /// <summary>
    /// Card whose main skill is shown; the level-up handler replaces it with the entry now held in
    /// PlayerInfomation.Instance.CardData under the same bagSlot.
    /// </summary>
    private CardInfo m_CardInfo;
    /// <summary>
    /// Skill level recorded by Init and after each level-up event; onLevelUpSkill subtracts it from
    /// the new level to know how many level steps to animate.
    /// </summary>
    private int PreskillLevel;
    private int AfterLevel;

    /// <summary>
    /// Local copy of the player's soul count; the animation subtracts each level's cost from it
    /// instead of rereading the player value.
    /// </summary>
    private int Soul;

    void Start()
    {
        Panel_Top.Instance.ShowBottom(false);

        // Both events go to the same handler, so manual and automatic upgrades animate the same
        // way; OnDestroy removes both subscriptions.
        MenuObject.Instance.onLevelUpSkill += onLevelUpSkill;
        MenuObject.Instance.onAutoLevelUpSkill += onLevelUpSkill;

        m_BackBtn.AddClickDelegate(BackBtnDelegate);
        m_AutoBtn.AddClickDelegate(AutoBtnDelegate);
        m_UpgradeBtn.AddClickDelegate(UpgradeBtnDelegate);
    }
    void OnDestroy()
    {
        MenuObject.Instance.onLevelUpSkill -= onLevelUpSkill;
        MenuObject.Instance.onAutoLevelUpSkill -= onLevelUpSkill;
    }

    /// <summary>
    /// Must be called before any button is used, since every click handler reads m_CardInfo.
    /// </summary>
    public void Set(CardInfo tCardInfo)
    {
        m_CardInfo = tCardInfo;
        Init();
    }

    private void Init()
    {

        NGUITools.SetActive(m_LevelupSuccess, false);
        // Integer division drops the last two digits, so a Skill[0] of 12345 gives the key 123
        // into m_CardInfo.Skill; a result of 0 takes the error branch and leaves the panel
        // unfilled.
        int pskillID = m_CardInfo.Data.Skill[0] / 100;

        // Soul must be refreshed before OnSkillPointUpdate, because InitCost compares the cost
        // against it.
        OnSoulUpdate();

        if (pskillID != 0)
        {
            int skillID = m_CardInfo.Skill[pskillID].ID;
            PreskillLevel = DataManager.Instance.SkillData[skillID].Level;
            int nextActiveSkill = DataManager.Instance.SkillData[skillID].NextLevel;
            
            // The first InitCost call (through OnSkillPointUpdate) runs before the top-level
            // check, so the cost label is written even when it is then hidden.
            InitMainCard();
            OnSkillPointUpdate();
            
            SetActiveSkillText(skillID);
            //主技能

            if (nextActiveSkill != 0)
            {
                // The preview and cost stay hidden only when nextActiveSkill is 0; if the next ID
                // is nonzero but missing from SkillData, the preview label and max marker keep
                // whatever state they had.
                NGUITools.SetActive(m_GameObj, true);
                NGUITools.SetActive(m_CostGameObj, true);
                if (DataManager.Instance.SkillData.ContainsKey(nextActiveSkill))
                {
                    SetNextActiveSkillText(nextActiveSkill);
                    NGUITools.SetActive(m_MaxGameObj, false);
                    InitCost(skillID);
                }
            }
            else
            {
                // A NextLevel of 0 marks the top level: preview and cost are hidden, the max
                // marker is shown, both buttons are disabled and the soul display is moved up.
                NGUITools.SetActive(m_GameObj, false);
                NGUITools.SetActive(m_MaxGameObj, true);
                NGUITools.SetActive(m_CostGameObj, false);
                m_UpgradeBtn.isEnabled = false;
                m_AutoBtn.isEnabled = false;
                m_SoulObj.transform.localPosition = new Vector3(0, 36, 0);
            }
        }
        else
        {
            Debug.LogError("The BaseID does not Exit");
        }
    }

    //获取灵魂点数
    private void OnSoulUpdate()
    {
        m_SkillCoins.text = PlayerInfomation.Instance.Soul.ToString();
        Soul = PlayerInfomation.Instance.Soul;
    }

    /// <summary>
    /// Enables both buttons only when the skill level is below both the player level and the given
    /// card level; for example skill level 5 with player level 10 and card level 5 disables them.
    /// </summary>
    private void SetState(int PreskillLevel,int CardLevel)
    {
        if (PreskillLevel < PlayerInfomation.Instance.Level && PreskillLevel < CardLevel)
        {
            m_AutoBtn.isEnabled = true;
            m_UpgradeBtn.isEnabled = true;
        }
        else
        {
            m_AutoBtn.isEnabled = false;
            m_UpgradeBtn.isEnabled = false;
        }
    }

    private void InitMainCard()
    {
        if (m_CardInfo == null)
        {
            m_CardSelectHolder.MakeEmpty();
        }
        else
        {
            string cardLevelColer = PlayerInfoDataTool.GetCardNameColor(m_CardInfo);

            m_CardSelectHolder.Set(m_CardInfo);
            m_CardNameText.text = string.Format(cardLevelColer, m_CardInfo.CardName);
        }
    }

    /// <summary>
    /// Recomputes the skill key the same way as Init, then refreshes the cost label.
    /// </summary>
    private void OnSkillPointUpdate()
    {
        int pskillID = m_CardInfo.Data.Skill[0] / 100;
        int skillID = m_CardInfo.Skill[pskillID].ID;

        InitCost(skillID);
    }

    /// <summary>
    /// Shows name, level and description through the localized format, or the localized "nothing"
    /// text when the ID is not in SkillData; a null label is skipped.
    /// </summary>
    private void SetActiveSkillText(int tskillID)
    {
        if (DataManager.Instance.SkillData.ContainsKey(tskillID))
        {
            string skillName = DataManager.Instance.SkillData[tskillID].Name;
            string skillInfo = DataManager.Instance.SkillData[tskillID].Des;
            int skillLevel = DataManager.Instance.SkillData[tskillID].Level;

            if (m_ActiveSkillNameText != null)
            {
                m_ActiveSkillNameText.text = string.Format(StringLoc.Loc("tActiverSkill2"), skillName, skillLevel, skillInfo);
            }
        }
        else
        {
            if (m_ActiveSkillNameText != null)
            {
                m_ActiveSkillNameText.text = string.Format(StringLoc.Loc("tNothing"));
            }
        }
    }

    private void SetNextActiveSkillText(int tskillID)
    {
        if (DataManager.Instance.SkillData.ContainsKey(tskillID))
        {
            string skillName = DataManager.Instance.SkillData[tskillID].Name;
            string skillInfo = DataManager.Instance.SkillData[tskillID].Des;
            int skillLevel = DataManager.Instance.SkillData[tskillID].Level;

            if (m_NextActiveSkillNameText != null)
            {
                m_NextActiveSkillNameText.text = string.Format(StringLoc.Loc("tActiverSkill2"), skillName, skillLevel, skillInfo);
            }
        }
        else
        {
            if (m_NextActiveSkillNameText != null)
            {
                m_NextActiveSkillNameText.text = string.Format(StringLoc.Loc("tNothing"));
            }
        }
    }


    /// <summary>
    /// The cost is the UpgradeMaterial of the current skill ID, i.e. the price of moving to the
    /// next level; when the soul held is below it the soul counter turns red.
    /// </summary>
    private void InitCost(int tskillID)
    {
        int cost = DataManager.Instance.SkillData[tskillID].UpgradeMaterial;

        if (Soul >= cost)
        {
            m_SoulCost.text = string.Format("{0}", cost);
        }
        else
        {
            m_SoulCost.text = string.Format("{0}", cost);
            m_SkillCoins.color = Color.red;
        }
    }

    private void BackBtnDelegate(GameObject gObj)
    {
        PanelManagerCtrl.BringIn("CardInfoHome_Panel");
        PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").Set(m_CardInfo);
    }

    /// <summary>
    /// Auto and manual upgrade differ only in the request sent; both require the skill to exist on
    /// the card and in SkillData, and both buttons stay disabled until the animation ends.
    /// </summary>
    void AutoBtnDelegate(GameObject gObj)
    {
        int pskillID = m_CardInfo.Data.Skill[0] / 100;
        if (m_CardInfo.Skill.ContainsKey(pskillID))
        {
            int skillID = m_CardInfo.Skill[pskillID].ID;
            if (DataManager.Instance.SkillData.ContainsKey(skillID))
            {
                PanelManagerCtrl.ShowWait();
                CS_Main.Instance.g_commModule.SendMessageByGameProtocol(
                    ProtocolGame_SendRequest.AutoLevelUpSkill((byte)m_CardInfo.BagID, (uint)m_CardInfo.bagSlot, skillID));
                m_AutoBtn.isEnabled = false;
                m_UpgradeBtn.isEnabled = false;
            }
        }
    }

    void UpgradeBtnDelegate(GameObject gObj)
    {
        int pskillID = m_CardInfo.Data.Skill[0] / 100;
        if (m_CardInfo.Skill.ContainsKey(pskillID))
        {
            int skillID = m_CardInfo.Skill[pskillID].ID;
            if (DataManager.Instance.SkillData.ContainsKey(skillID))
            {
                PanelManagerCtrl.ShowWait();
                CS_Main.Instance.g_commModule.SendMessageByGameProtocol(
                    ProtocolGame_SendRequest.LevelUpSkill((byte)m_CardInfo.BagID, (uint)m_CardInfo.bagSlot, skillID));
                m_UpgradeBtn.isEnabled = false;
                m_AutoBtn.isEnabled = false;
            }
        }
    }

    /// <summary>
    /// The skill key comes from tskillID / 100 rather than from the card data. If the card's slot
    /// is gone from CardData nothing happens and the buttons stay disabled. A level going from 3 to
    /// 6 gives count 3, and PreskillLevel becomes 6 at once, so the next event counts from there.
    /// </summary>
    void onLevelUpSkill(int tskillID)
    {
        if (PlayerInfomation.Instance.CardData.ContainsKey(m_CardInfo.bagSlot))
        {
            m_CardInfo = PlayerInfomation.Instance.CardData[m_CardInfo.bagSlot];
            int pskillID = tskillID / 100;
            int skillID = m_CardInfo.Skill[pskillID].ID;
            AfterLevel = DataManager.Instance.SkillData[skillID].Level;

            
            int count = AfterLevel - PreskillLevel;
            StartCoroutine(AnimationCoroutine(count, tskillID));

            PreskillLevel = AfterLevel;
            return;
        }
    }

    /// <summary>
    /// Treats tskillID as the skill the first round starts from and moves one step along the
    /// NextLevel chain per round; a count of zero or less skips the loop and only plays the success
    /// banner.
    /// </summary>
    IEnumerator AnimationCoroutine(int count, int tskillID)
    {
        yield return null;

        // Kept active for the whole animation and switched off only after the banner finishes.
        NGUITools.SetActive(m_BOxCollider, true);

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < count; i++)
        {
            m_PlayVFXItem02.StartVfxDestroy(1f);
            yield return new WaitForSeconds(0.3f);
            m_PlayVFXItem01.StartVfx();

            yield return new WaitForSeconds(0.2f);
            // ActiveSkillID is the level reached this round, nextActiveSkillID the one after it
            // for the preview, and the cost is that of the level just left; with Soul 100 and cost
            // 30 the counter shows 70.
            int ActiveSkillID = DataManager.Instance.SkillData[tskillID].NextLevel;
            int nextActiveSkillID = DataManager.Instance.SkillData[ActiveSkillID].NextLevel;
            int cost = DataManager.Instance.SkillData[tskillID].UpgradeMaterial;

            int CurrrentCoin = Soul - cost;
            //刷新主动技能
            SetActiveSkillText(ActiveSkillID);
            m_SkillCoins.text = CurrrentCoin.ToString();
            Soul = CurrrentCoin;
            InitCost(ActiveSkillID);

            if (nextActiveSkillID != 0)
            {
                NGUITools.SetActive(m_GameObj, true);
                NGUITools.SetActive(m_CostGameObj, true);
                if (DataManager.Instance.SkillData.ContainsKey(nextActiveSkillID))
                {
                    SetNextActiveSkillText(nextActiveSkillID);
                }
            }
            else
            {
                NGUITools.SetActive(m_GameObj, false);
                NGUITools.SetActive(m_CostGameObj, false);
                m_SoulObj.transform.localPosition = new Vector3(0, 36, 0);
            }
            // Carries the reached ID into the next round so each round advances one more level.
            tskillID = ActiveSkillID;

            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.2f);
        // The banner tweens from its start to its end position and is then moved back to the start
        // transform, so the next run begins from the same place.
        NGUITools.SetActive(m_LevelupSuccess, true);
        TweenPosition.Begin(m_LevelupSuccess, 0.3f, m_LevelupSuccessEnd.localPosition);
        yield return new WaitForSeconds(0.3f);
        yield return new WaitForSeconds(0.2f);
        NGUITools.SetActive(m_LevelupSuccess, false);
        m_LevelupSuccess.transform.localPosition = m_LevelupSuccessStart.localPosition;
        NGUITools.SetActive(m_BOxCollider, false);

        // Re-enables the buttons that were disabled when the request was sent, unless the top level was reached.
        m_UpgradeBtn.isEnabled = DataManager.Instance.SkillData[tskillID].NextLevel != 0;
        m_AutoBtn.isEnabled = m_UpgradeBtn.isEnabled;
    }

}
