/*
 * A base display for one expedition, filled from DataManager's expedition table by id. Start calls
 * the virtual Init, which subclasses override to wire their buttons. Set(id) stores the id and
 * refreshes the name, description, stars, estimated finish time, reward and experience. Subclasses
 * then call InitElements with their own element list, because the base shows none.
 */
using XUI;
using System;
using UnityEngine;
using System.Collections.Generic;

public class ExpeditionItem : MonoBehaviour
{
    [SerializeField] NGUILabel m_AddEXP = null;
    [SerializeField] NGUILabel m_ExpeditionName = null;
    [SerializeField] NGUILabel m_Des = null;
    [SerializeField] protected List<GameObject> m_Elements;
    [SerializeField] List<GameObject> m_StarList = null;
    [SerializeField] protected NGUILabel m_FinishedTime = null;
    [SerializeField] BagShowItem m_Item = null;
    [SerializeField] NGUILabel m_ItemName = null;
    int m_ID;
    int m_ResetTime;
    /// <summary>
    /// A token in the description text that is replaced with the player's nickname, wrapped in
    /// NGUI's green colour tag.
    /// </summary>
    string PlayerName = "%player%";
    /// <summary>
    /// Null until Set receives an id found in the table; GetStart returns 0 while it is null.
    /// </summary>
    public ExpeditionData m_ExpeditionData { get; private set; }

    void Start()
    {
        Init();
    }

    protected virtual void Init()
    { 

    }

    public virtual void Set(int pID)
    {
        m_ID = pID;
        InitInfo();
    }

    void InitInfo()
    {
        // An unknown id leaves every label, and any previously loaded m_ExpeditionData, unchanged.
        if (!DataManager.Instance.ExpeditionData.ContainsKey(m_ID))
        {
            return;
        }
        m_ExpeditionData = DataManager.Instance.ExpeditionData[m_ID];

        if (m_ExpeditionName != null)
        {
            m_ExpeditionName.text = string.Empty;
        }

        InitStar(m_ExpeditionData.Star);
        // Finish time if started now: the duration plus one plus the current system time, cast to
        // int. For example, a duration of 3600 and a current time of 1000000 give 1003601.
        InitResetTime(m_ExpeditionData.LastTime + 1 + (int)SyncTime.GetSystemTimeLong());

        // An empty vector hides every element icon.
        InitElements(new vectorInt());

        //显示领取物品
        m_Item.Set(m_ExpeditionData.RewardID, 0);
        if (m_ItemName != null)
        {
            // Adding the char to the string produces a string, so a reward count of 5 shows as "×
            // 5".
            m_ItemName.text = '×'+" " + m_ExpeditionData.RewardNum;
            m_ItemName.FitLabel();
        }

        //获得经验
        InitExp(m_ExpeditionData.AddExp);

        if (m_ExpeditionName != null)
        {
            m_ExpeditionName.text = m_ExpeditionData.EName;
        }
        InitDes();
    }

    void InitDes()
    {
        if (m_Des != null)
        {
            if (m_ExpeditionData.Des.Contains(PlayerName))
            {
                string str = m_ExpeditionData.Des;
                str = m_ExpeditionData.Des.Replace(PlayerName, "[00ff00]" + PlayerInfomation.Instance.NickName + "[-]");
                m_Des.text = str;
            }
            else
            {
                m_Des.text = m_ExpeditionData.Des;
            }
        }
    }

    void InitExp(int pAddExp)
    {
        if (m_AddEXP != null)
        {
            m_AddEXP.text = string.Format(StringLoc.Loc("tExpeditionAddExp"), pAddExp);
        }
    }

    void InitResetTime(int pFinishedTime)
    {
        if (m_FinishedTime != null)
        {
            m_FinishedTime.text = string.Format(StringLoc.Loc("tFinishIn01"), PlayerInfoDataTool.LeftTime03(pFinishedTime));
        }
    }

    void InitStar(int pStarNum)
    {
        // Activates the first pStarNum stars and hides the rest; for example, 2 stars out of 5
        // leaves indices 0 and 1 active.
        for (int i = 0; i < m_StarList.Count; i++)
        {
            NGUITools.SetActive(m_StarList[i], pStarNum > i);
        }
    }

    public int GetStart()
    {
        if (m_ExpeditionData == null)
        {
            return 0;
        }
        return m_ExpeditionData.Star;
    }

    /// <summary>
    /// Icon i is shown and set to element pelementVec[i] only while i is within the vector. Entries
    /// beyond the number of icon objects are ignored.
    /// </summary>
    public void InitElements(vectorInt pelementVec)
    {
        for (int i = 0, iMax = m_Elements.Count; i < iMax; i++)
        {
            NGUISprite tNGUISprite = m_Elements[i].GetComponent<NGUISprite>();
            if (i < pelementVec.Count)
            {
                NGUITools.SetActive(m_Elements[i], true);
                PlayerInfoDataTool.InitElement(pelementVec[i], tNGUISprite);
            }
            else
            {
                NGUITools.SetActive(m_Elements[i], false);
            }
        }
    }
}
