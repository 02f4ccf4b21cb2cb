using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Shows one boss in a boss list. Set looks up the monster and card tables by boss id and fills the
/// HP text and bar, the weakness icons, the colored name, the icon and the remaining time. Update
/// then rewrites the countdown every frame and hides the start button once the end time has passed.
/// The start button opens the boss info panel for this boss and destroys the list dialog.
/// </summary>
public class BossListItem : MonoBehaviour
{
    [SerializeField]
    private NGUITexture m_Icon;

    [SerializeField]
    private NGUILabel m_BossName;

    [SerializeField]
    private NGUILabel m_RemainHp;

    [SerializeField]
    private NGUISlider m_RemainHpBar;

    [SerializeField]
    private NGUILabel m_RemainTime;

    [SerializeField]
    private NGUILabel m_OwnerText;

    [SerializeField]
    private  List<NGUISprite> m_WeakIcon;

    [SerializeField]
    private XUIButton m_StartButton;
    
    [SerializeField]
    private GameObject m_NewObj;


    /// <summary>
    /// 首领信息
    /// </summary>
    public SBossInfo m_BossInfo
    {
        // Null until Set runs; both Update and the click handler check for null before using it.
        get;
        private set;
    }

    // Use this for initialization
    void Start()
    {
        m_StartButton.AddClickDelegate(ClickStartDelegate);
    }
	
	// Update is called once per frame
    void Update()
    {
        // Nothing is refreshed until Set has stored a boss.
        if (m_BossInfo!=null)
        {
            TimeSpan tTimeSpan = SyncTime.GetLeftTime(m_BossInfo.endTime);
            // Once the end time is reached, the text switches to the escaped string and the start
            // button is hidden. Nothing in this class shows the button again.
            if (tTimeSpan.TotalSeconds<=0)
            {
                m_RemainTime.text = StringLoc.Loc("tBossEscaped");
                m_StartButton.gameObject.SetActive(false);
            }
            else
            {
                // Only Hours, Minutes and Seconds of the span are formatted, so whole days are
                // dropped. For example, 1 day 2 hours displays as 2 hours.
                m_RemainTime.text = string.Format(StringLoc.Loc("fRemainTimeBoss"),tTimeSpan.Hours,tTimeSpan.Minutes,tTimeSpan.Seconds);
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="bossInfo"></param>
    public void Set(SBossInfo bossInfo,bool isNew)
    {
        m_BossInfo = bossInfo;
        print(bossInfo.bossID);
        // These are dictionary indexer lookups, so an id missing from either table throws.
        MonsterData tMonsterData = DataManager.Instance.MonsterData[bossInfo.bossID];
        CardData tCardData = DataManager.Instance.CardData[tMonsterData.CardID];
        // For example, leftHP 150 of HP 1000 gives 0.15, which is below 0.2, so the first color
        // tag is passed as the third format argument.
        float tHpPer = (float)bossInfo.leftHP / (float)tMonsterData.HP;
        m_RemainHp.text = string.Format(StringLoc.Loc("fBossHp"), bossInfo.leftHP, tMonsterData.HP,tHpPer<0.2f?"[ff0000]":"[ffcc33]");
        m_RemainHpBar.sliderValue = (float)bossInfo.leftHP / (float)(float)tMonsterData.HP;
        int i = 0;
        // i is shared by both loops. The first Param.Count icons get a sprite built from each
        // param (param 2 gives "E2b"), and the remaining icons are disabled. Param.Count must not
        // exceed the icon count.
        for (; i < tMonsterData.Param.Count; i++)
        {
            m_WeakIcon[i].spriteName = string.Format("E{0}b",tMonsterData.Param[i]);
        }
        for (; i < m_WeakIcon.Count; i++)
        {
            m_WeakIcon[i].enabled = false;
        }
        // Color index 3 is the default. Level 2 selects index 0, and every other level keeps 3.
        int tColorType = 3;
        switch (tMonsterData.Level)
        {
        
            case 2:
                tColorType = 0;
                break;
        }
        m_BossName.text = string.Format("{1}{0}[-]", tCardData.Name, GameEnum.BossColorString[tColorType]);
        // Boss type 1 overrides the level-based name color with the world boss color, and further
        // down it also hides the owner text.
        if (m_BossInfo.bossType.Get() == 1)
        {
            m_BossName.text = string.Format("{1}{0}[-]", tCardData.Name,GameEnum.worldBossColor);
        }
        ResourceManager.LoadTexture(m_Icon,GameEnum.GetSmallIcon(tMonsterData.CardID));
        // Fills the countdown at once so the text is correct before the first Update.
        TimeSpan tTimeSpan = SyncTime.GetLeftTime(m_BossInfo.endTime);
        m_RemainTime.text = string.Format(StringLoc.Loc("fRemainTimeBoss"), tTimeSpan.Hours, tTimeSpan.Minutes, tTimeSpan.Seconds);

        // The new-marker object is optional on this prefab.
        if (m_NewObj!=null)
        {
            m_NewObj.SetActive(isNew);
        }

        if (m_BossInfo.bossType.Get() == 1)
        {
            NGUITools.SetActive(m_OwnerText.gameObject, false);
        }
        
    }

    void ClickStartDelegate(GameObject obj)
    {
        if (m_BossInfo!=null)
        {
            // The panel must be brought in before its component is fetched and filled. The list
            // dialog is destroyed afterwards.
            PanelManagerCtrl.BringIn("BossInfo_Panel", SwitchType.None);
            PanelManagerCtrl.GetPanelComponent<Panel_BossInfo>("BossInfo_Panel").Set(m_BossInfo);
            PanelManagerCtrl.DestroyDialog("BossList_Dlg");
        }
    }
}
