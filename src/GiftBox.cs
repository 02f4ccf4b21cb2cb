/*
 * Shows the star-reward chest for the map whose ID is read from TempData under "PveBigArena". It
 * totals the stars earned on that map's levels and shows them against the maximum of three per
 * level. From MapStarRewardInfo it picks the next unclaimed reward tier, loads that tier's chest
 * texture and star requirement, and plays the effect once enough stars are earned. A click opens
 * GetGIft_Dlg with the current tier's data. A claim result advances the tier by one and redraws
 * the box, which is hidden once all three tiers are claimed.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class GiftBox : MonoBehaviour
{

    [SerializeField]
    private XUIButton m_GiftBoxBtn;
    [SerializeField]
    private NGUITexture m_GiftBoxTexture;

    [SerializeField]
    private NGUILabel m_StartNumber;

    [SerializeField]
    private NGUILabel m_RewardStarNum;

    [SerializeField]
    private PlayVfxItem m_PlayVFXItem01;

    [SerializeField]
    private GameObject m_Gobj;

    /// <summary>
    /// Set by Init and read by every star and reward lookup, so Init must run before InitInfo.
    /// </summary>
    private int m_MapID;

    /// <summary>
    /// Data of the tier currently shown, set only for tiers 0 to 2. After the last claim it keeps
    /// the previous tier, which GetGiftDelegate and InitVFX still read.
    /// </summary>
    private SMapStarRewardData tSMapStarRewardData;

    /// <summary>
    /// Number of tiers already claimed, from 0 to 3; it is also the index of the next tier in the
    /// map's reward vector.
    /// </summary>
    private int rewardtime;

    private float destructTime = 9999999f;

    /// <summary>
    /// Stars available per level; the maximum shown is the level count times this value.
    /// </summary>
    private int m_BaseStart = 3;

    // Use this for initialization
    void Start()
    {
        MenuObject.Instance.onGetMapStarRewardResult += OnGetMapStarRewardResult;
        m_GiftBoxBtn.AddClickDelegate(GetGiftDelegate);
        Init();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onGetMapStarRewardResult -= OnGetMapStarRewardResult;
    }

    void Update()
    {

    }

    public void Init()
    {
        int iID = TempData.GlobalDatas.GetData<int>("PveBigArena");
        m_MapID = iID;

        InitInfo();
    }

    private void InitInfo()
    {
        // A map without star-reward data hides the box and skips star counting.
        if (!PlayerInfomation.Instance.MapStarRewardData.ContainsKey(m_MapID))
        {
            NGUITools.SetActive(m_Gobj, false);
            return;
        }
        NGUITools.SetActive(m_Gobj, true);

        InitStart();

        InitRewardtime();
    }

    private void OnGetMapStarRewardResult(int mapID, int rewardID)
    {
        GameObject tRewardEffect = m_PlayVFXItem01.transform.GetChild(0).gameObject;
        if (tRewardEffect)
        {
            Destroy(tRewardEffect.gameObject);
        }

        NGUITools.SetActive(m_PlayVFXItem01.gameObject, false);
        // Claiming moves to the next tier; going from 2 to 3 hides the box in InitRewardStarNum.
        rewardtime = rewardtime + 1;
        InitRewardStarNum(rewardtime);
    }


    private void InitRewardtime()
    {
        rewardtime = 0;
        if (PlayerInfomation.Instance.MapStarRewardInfo != null)
        {
            if (PlayerInfomation.Instance.MapStarRewardInfo.ContainsKey(m_MapID))
            {
                vectorInt tVector = PlayerInfomation.Instance.MapStarRewardInfo[m_MapID];
                // The highest claimed tier wins: a vector holding 1 and 2 gives rewardtime 2, so
                // tier index 2 is shown next. Only the values 1 to 3 are checked.
                if (tVector.Contains(3))
                {
                    rewardtime = 3;
                }
                else if (tVector.Contains(2))
                {
                    rewardtime = 2;
                }
                else if (tVector.Contains(1))
                {
                    rewardtime = 1;
                }
                else
                {
                    rewardtime = 0;
                }
            }
        }
        InitRewardStarNum(rewardtime);
    }

    private void InitRewardStarNum(int rewardtime)
    {
        if (!PlayerInfomation.Instance.MapStarRewardData.ContainsKey(m_MapID)) return;

        VectorStarRewardData tVectorStarRewardData = PlayerInfomation.Instance.MapStarRewardData[m_MapID];
        // Tiers 0, 1 and 2 differ only in the vector index and the texture, xiang_1 to xiang_3.
        if (rewardtime == 0)
        {
            tSMapStarRewardData = (SMapStarRewardData)tVectorStarRewardData[rewardtime];
            ResourceManager.LoadTexture(m_GiftBoxTexture, "xiang_1");

            m_RewardStarNum.text = string.Format("{0}", tSMapStarRewardData.starNum);
            InitVFX();
        }
        else if (rewardtime == 1)
        {
            tSMapStarRewardData = (SMapStarRewardData)tVectorStarRewardData[rewardtime];
            ResourceManager.LoadTexture(m_GiftBoxTexture, "xiang_2");
            m_RewardStarNum.text = string.Format("{0}", tSMapStarRewardData.starNum);
            InitVFX();
        }
        else if (rewardtime == 2)
        {
            tSMapStarRewardData = (SMapStarRewardData)tVectorStarRewardData[rewardtime];
            ResourceManager.LoadTexture(m_GiftBoxTexture, "xiang_3");
            m_RewardStarNum.text = string.Format("{0}", tSMapStarRewardData.starNum);
            InitVFX();
        }
        else if (rewardtime == 3)
        {
            // All tiers are claimed, so the box is hidden and no texture or label is updated.
            NGUITools.SetActive(m_Gobj, false);
        }
    }

    private void InitStart()
    {
        // Four levels with 2, 3, 0 and 1 stars give "[00ff00]6[-]/12"; the bracket codes color the
        // earned count green in NGUI markup.
        m_StartNumber.text = string.Format("[00ff00]{0}[-]/{1}", CalculateStart(), CalculateLevel() * m_BaseStart);
    }

    private int CalculateStart()
    {
        int size = 0;
        foreach (KeyValuePair<int, LevelData> kv in DataManager.Instance.LevelData)
        {
            LevelData data = kv.Value;
            if (data.BaseMapID == m_MapID)
            {
                // A level with no MapStarInfo entry, or a null MapStarInfo, adds no stars.
                if (PlayerInfomation.Instance.MapStarInfo != null && PlayerInfomation.Instance.MapStarInfo.ContainsKey(data.Id))
                {
                    int tStarNum = PlayerInfomation.Instance.MapStarInfo[data.Id];
                    size = size + tStarNum;
                }
            }
        }
        return size;
    }

    private int CalculateLevel()
    {
        int size = 0;
        foreach (KeyValuePair<int, LevelData> kv in DataManager.Instance.LevelData)
        {
            LevelData data = kv.Value;
            if (data.BaseMapID == m_MapID)
            {
                size = size + 1;
            }
        }
        return size;
    }


    private void InitVFX()
    {
        // The effect starts only when the earned stars reach the tier's starNum; 6 earned against
        // a tier needing 9 leaves it off.
        if (CalculateStart() >= tSMapStarRewardData.starNum)
        {
            StartCoroutine(AnimationCoroutine());
        }
    }

    #region 点击领取宝箱
    private void GetGiftDelegate(GameObject tObj)
    {
        PanelManagerCtrl.ShowDialog("GetGIft_Dlg");
        // The star total is recomputed at click time, and rewardtime is passed so the dialog
        // receives the current tier index.
        PanelManagerCtrl.GetDialogComponent<Panel_GetGift>("GetGIft_Dlg").Set(tSMapStarRewardData.rewardID, tSMapStarRewardData.rewardNum, tSMapStarRewardData.starNum, CalculateStart(), m_MapID, rewardtime);
    }

    #endregion
    #region 特效

    IEnumerator AnimationCoroutine()
    {
        NGUITools.SetActive(m_PlayVFXItem01.gameObject, true);
        // Passes destructTime, 9999999 seconds, to StartVfxDestroy.
        m_PlayVFXItem01.StartVfxDestroy(destructTime);
        yield return new WaitForSeconds(0.2f);
    }

    #endregion

}
