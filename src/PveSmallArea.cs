/*
 * Drives one map entry on a PVE area screen. Set stores the map id and slot index, then Init fills
 * the name from level data and runs the state pass. For an unlocked map, that pass shows earned
 * stars, the new-map marker, a sub-type icon and a one-shot tutorial tip; a locked map's object is
 * deactivated instead. SelectMapID and GotutorialTipsFlag are static and shared by every entry, so
 * the tip shows on at most the first matching entry initialized after the flag is set, and the
 * menu's hide event clears it for all. SurePosition separately starts or removes a bobbing tween
 * on m_MoveObj.
 */
using System.Collections.Generic;
using UnityEngine;

public class PveSmallArea : MonoBehaviour
{
    /// <summary>
    /// Shared by all entries; set to false by the first entry whose mapID equals SelectMapID, or by
    /// the hide event.
    /// </summary>
    public static bool GotutorialTipsFlag = false;
    public static int SelectMapID = 0;
    [SerializeField]
    private GameObject m_tutorialTipsObj;

    [SerializeField]
    public int mapID;
    /// <summary>
    /// Slot index given to Set; only stored here, for callers to read.
    /// </summary>
    public int m_PositionIndex { get; private set; }
    [SerializeField]
    private NGUILabel m_MapName;

    [SerializeField]
    private List<NGUISprite> m_StartList;

    [SerializeField]
    private GameObject m_New;

    [SerializeField]
    private GameObject m_MoveObj;

    /// <summary>
    /// Local position of m_MoveObj read at the start of each SurePosition call, used to put it back
    /// when the tween is removed.
    /// </summary>
    private Vector3 old;

    void Awake()
    {
        // Removed again in OnDestroy, so the shared menu event stops calling this entry once it is
        // destroyed.
        MenuObject.Instance.onHideSmallArea += onHideSmallArea;
    }
    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
        MenuObject.Instance.onHideSmallArea -= onHideSmallArea;
    }
    /// <summary>
    /// Must run before the entry shows correct content, because Init and everything after it read
    /// mapID.
    /// </summary>
    public void Set(int iMapID, int iIndex)
    {
        mapID = iMapID;
        m_PositionIndex = iIndex;
        Init();
    }

    public void Init()
    {
        // Cleared first, so an id missing from LevelData leaves an empty label rather than a name
        // from an earlier Set.
        m_MapName.text = string.Empty; 
        if (DataManager.Instance.LevelData.ContainsKey(mapID))
        {
            m_MapName.text = DataManager.Instance.LevelData[mapID].Name;
        }
        SetState();
    }

    private void SetState()
    {
        MapTypeNormal();
    }

    protected virtual void MapTypeNormal()
    {
        // A locked map hides the whole entry, so stars, icon and tip are left as they were.
        if (PlayerInfoDataTool.IsUnlockMap(mapID))
        {
            InitStart();
            InitNewIcon();
            SetLostIsland();

            InitTutorial();
        }
        else
        {
            NGUITools.SetActive(gameObject, false);
        }
    }

    private void InitTutorial()
    {
        //教程提示
        if (SelectMapID == mapID && GotutorialTipsFlag)
        {
            if (m_tutorialTipsObj != null)
            {
                NGUITools.SetActive(m_tutorialTipsObj, true);
            }

            // Reset here so later entries initialized in the same pass do not show the tip too.
            GotutorialTipsFlag = false;
        }
    }

    private void InitStart()
    {
        int tStarNum = 0;

        // A map with no star record counts as zero stars.
        if (PlayerInfomation.Instance.MapStarInfo.ContainsKey(mapID))
        {
            tStarNum = PlayerInfomation.Instance.MapStarInfo[mapID];
        }

        // The first tStarNum sprites get one sprite name and the rest get the other; for example,
        // 3 sprites and 2 stars give two of the first name and one of the second.
        for (int i = 0; i < m_StartList.Count; i++)
        {
            if (i < tStarNum)
            {
                m_StartList[i].spriteName = "xingxing_2";
            }
            else
            {
                m_StartList[i].spriteName = "xingxing_1";
            }
        }
    }


    [SerializeField]
    protected NGUISprite m_Icon;
    protected virtual void SetLostIsland()
    {
        // Indexes LevelData directly, so this relies on mapID being a key there.
        LevelData tLevelData = DataManager.Instance.LevelData[mapID];
        int tMapTypeSub = tLevelData.MapTypeSub;

        if (tMapTypeSub == 4)//失落岛
        {
            // Only the map matching LostIslandID gets the first sprite; other maps of this
            // sub-type get the second, and MakePixelPerfect then resizes the icon to it.
            if (mapID == PlayerInfomation.Instance.LostIslandID)
            {
                m_Icon.spriteName = "yangtou";
            }
            else
            {
                m_Icon.spriteName = "yangtou_hui";
            }
            m_Icon.MakePixelPerfect();
        }
    }


    protected void InitNewIcon()
    {
        if (PlayerInfoDataTool.IsNewMap(mapID))
        {
            NGUITools.SetActive(m_New, true);
        }
        else
        {
            NGUITools.SetActive(m_New, false);
        }
    }

    private void SetPosition()
    {
    }

    public void SurePosition()
    {
        old = new Vector3(m_MoveObj.transform.localPosition.x,
                                m_MoveObj.transform.localPosition.y,
                                m_MoveObj.transform.localPosition.z);

        if (PlayerInfoDataTool.IsNewMap(mapID))
        {
            Vector3 pos = m_MoveObj.transform.localPosition;
            // Moves 32 units up from the current local position over 0.6 seconds, then back,
            // repeating linearly.
            TweenPosition PosTween = TweenPosition.Begin(m_MoveObj, 0.6f, new Vector3(pos.x, pos.y + 32, pos.z));
            PosTween.method = NGUITweener.Method.Linear;
            PosTween.style = NGUITweener.Style.PingPong;
        }
        else
        {
            TweenPosition PosTween = m_MoveObj.GetComponent<TweenPosition>();
            if (PosTween != null)
            {
                Destroy(PosTween);
            }
            // Restores the position read at the top of this same call.
            m_MoveObj.transform.localPosition = new Vector3(old.x, old.y, old.z);
        }
    }

    public virtual void UpdateInfo()
    { 
    }

    /// <summary>
    /// Hides the tip and clears the shared flag, so a pending tip is not shown later by another
    /// entry.
    /// </summary>
    private void onHideSmallArea()
    {
        if (m_tutorialTipsObj != null)
        {
            NGUITools.SetActive(m_tutorialTipsObj, false);
        }
        GotutorialTipsFlag = false;
    }
}
