/*
 * Builds a scrolling list of achievement items and a "done of total" label, and keeps both current
 * as MenuObject reports events. Start subscribes to criteria-progress and completion events, which
 * OnDestroy removes again, then builds the items in Init. Either event refreshes the matching
 * items, rewrites the label and scrolls the panel to the first item whose reward flag exists and
 * is false. Which achievements get an item depends on PlayerInfomation's reward flags and on the
 * criteria types already placed, so the result follows the enumeration order of DataManager's
 * achievement data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LogicModule;

public class Panel_Achievement : MonoBehaviour
{
    [SerializeField]
    private GameObject m_AchievementPrefab;

    [SerializeField]
    private NGUIGrid m_Grid = null;

    [SerializeField]
    private NGUIPanel m_Panel = null;

    /// <summary>
    /// Items in creation order. SetPanelPosition uses the index i as the row number when it
    /// scrolls.
    /// </summary>
    private List<AchievementItem> m_AchievementList = new List<AchievementItem>();

    /// <summary>
    /// Criteria type of every item created. Init uses it so that an achievement with no reward flag
    /// gets an item only if no earlier item shares its criteria type.
    /// </summary>
    private List<int> m_Type = new List<int>();

    [SerializeField]
    private NGUILabel m_ProgressLab = null;

    // Use this for initialization
    void Start()
    {
        MenuObject.Instance.onUpdateCriteriaProgress += OnUpdateCriteriaProgress;
        MenuObject.Instance.onCompleteAchievement += OnCompleteAchievement;

        Init();

        InitInfo();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        MenuObject.Instance.onUpdateCriteriaProgress -= OnUpdateCriteriaProgress;
        MenuObject.Instance.onCompleteAchievement -= OnCompleteAchievement;
    }

    private void OnUpdateCriteriaProgress(CriteriaProgress tCriteriaProgress)
    {
        for (int i = 0; i < m_AchievementList.Count; i++)
        {
            // An item belongs to a criteria when its CriteriaEntry equals the progress ID. Its own
            // data is passed back to Set, which redraws the item without changing the data.
            if (m_AchievementList[i].GetAchievementData().CriteriaEntry == tCriteriaProgress.ID)
            {
                AchievementData temp = m_AchievementList[i].GetAchievementData();
                m_AchievementList[i].Set(temp);
            }
        }

        InitInfo();

        SetPanelPosition();
    }

    private void OnCompleteAchievement(int AchievementID, int RewardID)
    {
        for (int i = 0; i < m_AchievementList.Count; i++)
        {
            if (m_AchievementList[i].GetAchievementData().Id == AchievementID)
            {
                // Unlike the progress handler, this replaces the item's data with the current
                // entry from DataManager for that ID.
                m_AchievementList[i].Set(DataManager.Instance.AchivementData[AchievementID]);
            }
        }

        InitInfo();

        SetPanelPosition();
    }

    private void Init()
    {
        m_AchievementList.Clear();
        m_Type.Clear();

        foreach (KeyValuePair<int, AchievementData> pair in DataManager.Instance.AchivementData)
        {
            AchievementData tData = pair.Value;

            // No flag: an item is created only for the first achievement of each criteria type.
            // Flag present: an item is created only when the flag is false. Achievements whose
            // flag is true get no item.
            if (!PlayerInfomation.Instance.AchievementRewardFlag.ContainsKey(tData.Id))
            {
                if (!m_Type.Contains(tData.CriteriaType))
                {
                    CreateAchievementItem(tData);
                }
            }
            else
            {
                if (!PlayerInfomation.Instance.AchievementRewardFlag[tData.Id])
                {
                    CreateAchievementItem(tData);
                }
            }
        }
        // The grid is laid out after all items are added, and only then does the panel scroll, so
        // rows have their final positions.
        m_Grid.Reposition();

        SetPanelPosition();
    }

    private void SetPanelPosition()
    {
        for (int i = 0; i < m_AchievementList.Count; i++)
        {
            // The loop stops at the first item whose reward flag exists and is false. If no item
            // matches, the panel does not move.
            if (PlayerInfomation.Instance.AchievementRewardFlag.ContainsKey(m_AchievementList[i].GetAchievementData().Id) && 
                !PlayerInfomation.Instance.AchievementRewardFlag[m_AchievementList[i].GetAchievementData().Id])
            {
                // Target offset is cellHeight times the row index. For example, with cellHeight 80
                // and a match at i = 2, the panel springs to y = 160.
                Vector3 pos = new Vector3(0f, m_Grid.cellHeight * i, 0f);

                SpringPanel tSpringPanel = SpringPanel.Begin(m_Panel.gameObject, pos, 12f);
                break;
            }
        }
    }

    private void InitInfo()
    {
        // The numerator counts every achievement with a reward flag, true or false. The
        // denominator counts all achievement data.
        int tTotalProgressNum = PlayerInfomation.Instance.AchievementRewardFlag.Count;

        m_ProgressLab.text = String.Format(StringLoc.Loc("tAchievementProgress"), tTotalProgressNum, DataManager.Instance.AchivementData.Count);
    }

    private void CreateAchievementItem(AchievementData _AchievementData)
    {
        GameObject tObj = (GameObject)GameObject.Instantiate(m_AchievementPrefab);
        AchievementItem tItem = tObj.GetComponent<AchievementItem>();

        tObj.transform.parent = m_Grid.transform;
        tObj.transform.localPosition = Vector3.zero;
        tObj.transform.localScale = Vector3.one;
        tObj.transform.rotation = Quaternion.identity;

        // Named by achievement Id, so items can be found by Id under the grid.
        tObj.name = _AchievementData.Id.ToString();

        tItem.Set(_AchievementData);
        m_AchievementList.Add(tItem);

        m_Type.Add(_AchievementData.CriteriaType);

        // Any NGUIPanel on the instance is removed, so the item carries no panel of its own under
        // the grid.
        NGUIPanel ScrollPanel = tObj.GetComponent<NGUIPanel>();

        if (ScrollPanel != null)
        {
            Destroy(ScrollPanel);
        }
    }
}
