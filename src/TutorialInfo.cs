/*
 * Loads the main tutorial table and the special-trigger tables from text resources and tracks
 * which main step the player is on. Main rows are grouped into steps in order of first appearance,
 * and the current step is an index into that list; IsGuilding stays true until it passes the last
 * one. Special steps are kept only if the player's saved flag, keyed by nickname and step ID, is
 * not set, and each one registers its own trigger so TutorialController can start it. DataSync
 * advances the step and raises onSyncComplete, and SpecialStepFinish removes a special step and
 * saves it as done.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialInfo
{
    private const int TRUE = 1;
    private const int FALSE = 0;

    /// <summary>
    /// One main step and its sub-steps, in table order.
    /// </summary>
    private class TutorialData
    {
        public int nStepID;
        public List<TutorialStepData> subStepDataList = new List<TutorialStepData>();
    }

    public class TutorialStepData
    {
        public int nStepID;
        public int nSubStepID;
        public eTutorialType eType;
        public int SubType;
        public string strInfo;
    }

    /// <summary>
    /// One special step: the trigger that starts it and its sub-steps, with nTriggerType choosing
    /// which event it listens to.
    /// </summary>
    public class SpecialData
    {
        public int nStepID;
        public int nTriggerType;
        public int nTriggerCondition1;
        public int nTriggerCondition2;
        public int nTriggerCondition3;
        public int nTriggerCondition4;

        public List<TutorialStepData> subStepDataList = new List<TutorialStepData>();

        public event CallbackDelegateInt OnEventTrigger;

        /// <summary>
        /// Type 0 listens to experience updates and type 1 to the controller's OnTest; other types
        /// subscribe to nothing, so they never fire.
        /// </summary>
        public void RegisterEvent()
        {
            switch (nTriggerType)
            {
                case 0:
                    MenuObject.Instance.onExpUpdate += CheckLevel;
                    break;
                case 1:
                    TutorialController.Instance.OnTest += Test;
                    break;
            }
        }

        public void UnRegisterEvent()
        {
            switch (nTriggerType)
            {
                case 0:
                    MenuObject.Instance.onExpUpdate -= CheckLevel;
                    break;
                case 1:
                    TutorialController.Instance.OnTest -= Test;
                    break;
            }
        }

        /// <summary>
        /// Fires on each experience update while the level exactly equals nTriggerCondition1, so
        /// jumping past that level in one update does not fire it.
        /// </summary>
        private void CheckLevel()
        {
            if (PlayerInfomation.Instance.Level == nTriggerCondition1 && OnEventTrigger != null)
            {
                OnEventTrigger(nStepID);
            }
        }

        private void Test()
        {
            if (OnEventTrigger != null)
                OnEventTrigger(nStepID);
        }
    }
    

    #region Public Enum
    /// <summary>
    /// Values start at 1 to match the type column of the tables; a cast from an unlisted number
    /// keeps that number, and ProcessDetails ignores it.
    /// </summary>
    public enum eTutorialType
    {
        Tip = 1,
        Talk,
        WaitForEvent,
        Dialog,
    }
    #endregion

    #region Public Delegate
    public delegate void CallbackDelegateNull();
    public delegate void CallbackDelegateInt(int n);
    #endregion

    #region Private Members
    /// <summary>
    /// Index of the last main step, the loaded step count minus one; it is -1 when the table has no
    /// rows.
    /// </summary>
    private int m_nMaxStep;
    private int m_nCurrentStep;

    private bool m_bIsInit;
    private bool m_bIsInit_Special;

    private static TutorialInfo m_instance;

    private List<TutorialData> m_tutorialDataList = new List<TutorialData>();

    // 特殊規則.
    private Dictionary<int, SpecialData> m_specialTutorialDataDict = new Dictionary<int, SpecialData>();
    #endregion

    #region Public Method/Function
    /// <summary>
    /// True while the current step index is within the table: with 4 steps, indexes 0 to 3 guide
    /// and 4 ends it.
    /// </summary>
    public bool IsGuilding
    {
        get { return ((m_nCurrentStep <= m_nMaxStep) ? true : false); }
    }

    public int CurStepID
    {
        get { return m_nCurrentStep; }
    }

    public Dictionary<int, SpecialData> SpecialTutorialDataDict
    {
        get { return m_specialTutorialDataDict; }
    }

    public static TutorialInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new TutorialInfo();
            }

            return m_instance;
        }
    }

    public event CallbackDelegateNull onInitComplete;
    public event CallbackDelegateNull onSyncComplete;

    /// <summary>
    /// Sets the step index directly; TutorialController reloads sub-steps whenever it sees a
    /// different step.
    /// </summary>
    public void SetStep(int curStep)
    {
        m_nCurrentStep = curStep;
    }
    #endregion

    public void InitInfo()
    {
        SetStep(999999);
        LoadInfo();
        LoadSpecialInfo();

        // The tables load only once, but onInitComplete is raised on every call, so each login
        // makes its listeners run again.
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    private void LoadInfo()
    {
        if (!m_bIsInit)
        {
            string[] rawDataList = ResourceManager.LoadText("TutorialData.Text");
            // Row 0 is a header and is skipped. Rows group by the first column: rows with steps 7,
            // 7 and 3 give two steps, 7 at index 0 and 3 at index 1, so the step numbers in the
            // table matter only for grouping.
            for (int i = 1; i < rawDataList.Length; i++)
            {
                string[] columnDataList = rawDataList[i].Split('\t');

                // Rows without exactly five tab-separated columns are logged and skipped; a
                // non-numeric field in a kept row makes int.Parse throw.
                if (columnDataList.Length != 5)
                {
                    LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + columnDataList.Length);
                }
                else
                {
                    bool IsFind = false;

                    for (int j = 0; j < m_tutorialDataList.Count; j++)
                    {
                        if (m_tutorialDataList[j].nStepID == int.Parse(columnDataList[0]))
                        {
                            TutorialStepData tutorialStepData = new TutorialStepData();
                            tutorialStepData.nSubStepID = int.Parse(columnDataList[1]);
                            tutorialStepData.eType      = (eTutorialType)int.Parse(columnDataList[2]);
                            tutorialStepData.SubType    = int.Parse(columnDataList[3]);
                            tutorialStepData.strInfo    = columnDataList[4];

                            m_tutorialDataList[j].subStepDataList.Add(tutorialStepData);
                            IsFind = true;
                        }
                    }

                    if (!IsFind)
                    {
                        TutorialData tutorialData = new TutorialData();
                        tutorialData.nStepID = int.Parse(columnDataList[0]);

                        TutorialStepData tutorialStepData = new TutorialStepData();
                        tutorialStepData.nSubStepID = int.Parse(columnDataList[1]);
                        tutorialStepData.eType = (eTutorialType)int.Parse(columnDataList[2]);
                        tutorialStepData.SubType = int.Parse(columnDataList[3]);
                        tutorialStepData.strInfo = columnDataList[4];
                        tutorialData.subStepDataList.Add(tutorialStepData);

                        m_tutorialDataList.Add(tutorialData);
                    }
                }
            }

            // This must follow the loop so that it counts every grouped step.
            m_nMaxStep = m_tutorialDataList.Count - 1;

            m_bIsInit = true;
        }
    }

    private void LoadSpecialInfo()
    {
        // Read once; special steps finished later stay removed, and a later login with another
        // nickname does not re-read its flags.
        if (!m_bIsInit_Special)
        {
            string[] rawDataList = ResourceManager.LoadText("SpecialTutorialTriggerCondition.Text");
            for (int i = 1; i < rawDataList.Length; i++)
            {
                string[] columnDataList = rawDataList[i].Split('\t');

                if (columnDataList.Length != 6)
                {
                    LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + columnDataList.Length);
                }
                else
                {
                    bool isFinish = false;
                    // The done flag is stored per nickname, so each player name on the device
                    // keeps its own record.
                    string keyName = PlayerInfomation.Instance.NickName + "_SpecialTutorial_" + columnDataList[0];
                    
                    if (PlayerPrefs.HasKey(keyName))
                    {
                        isFinish = (PlayerPrefs.GetInt(keyName) == TRUE ? true : false);
                    }
                    else
                    {
                        isFinish = false;
                        // An unseen step gets a stored 0 flag, which SpecialStepFinish needs
                        // because it only marks keys that already exist.
                        PlayerPrefs.SetInt(keyName, FALSE);
                    }
                    
                    if (!isFinish)
                    {
                        SpecialData data = new SpecialData();
                        data.nStepID = int.Parse(columnDataList[0]);
                        data.nTriggerType = int.Parse(columnDataList[1]);
                        data.nTriggerCondition1 = int.Parse(columnDataList[2]);
                        data.nTriggerCondition2 = int.Parse(columnDataList[3]);
                        data.nTriggerCondition3 = int.Parse(columnDataList[4]);
                        data.nTriggerCondition4 = int.Parse(columnDataList[5]);
                        data.subStepDataList    = new List<TutorialStepData>();

                        // Dictionary.Add throws if two kept rows share a step ID.
                        m_specialTutorialDataDict.Add(data.nStepID, data);
                    }
                }
            }

            string[] rawDataList_Detail = ResourceManager.LoadText("SpecialTutorialData.Text");
            for (int i = 1; i < rawDataList_Detail.Length; i++)
            {
                string[] columnDataList = rawDataList_Detail[i].Split('\t');

                if (columnDataList.Length != 5)
                {
                    LogManager.Log_Warn("The source data seems to have an inconsistent number of columns: " + columnDataList.Length);
                }
                else
                {
                    // Detail rows for finished or unknown special steps are dropped.
                    if (m_specialTutorialDataDict.ContainsKey(int.Parse(columnDataList[0])))
                    {
                        TutorialStepData tutorialStepData = new TutorialStepData();
                        tutorialStepData.nStepID    = int.Parse(columnDataList[0]);
                        tutorialStepData.nSubStepID = int.Parse(columnDataList[1]);
                        tutorialStepData.eType      = (eTutorialType)int.Parse(columnDataList[2]);
                        tutorialStepData.SubType    = int.Parse(columnDataList[3]);
                        tutorialStepData.strInfo    = columnDataList[4];

                        m_specialTutorialDataDict[tutorialStepData.nStepID].subStepDataList.Add(tutorialStepData);
                    }
                }
            }

            // Persists the new 0 flags written above.
            PlayerPrefs.Save();

            m_bIsInit_Special = true;
        }
    }

    /// <summary>
    /// Unknown IDs are ignored. Removing the step and saving 1 keeps it out of every later load for
    /// this nickname.
    /// </summary>
    public void SpecialStepFinish(int nStepID)
    {
        if (m_specialTutorialDataDict.ContainsKey(nStepID))
        {
            m_specialTutorialDataDict.Remove(nStepID);

            string keyName = PlayerInfomation.Instance.NickName + "_SpecialTutorial_" + nStepID.ToString();
            if (PlayerPrefs.HasKey(keyName))
            {
                PlayerPrefs.SetInt(keyName, TRUE);
                PlayerPrefs.Save();
            }
        }
    }

    public void DataSync()
    {
        // Passes result 1, which takes the RecordStep path.
        AnalyticDataProcess((int)1);
    }

    private void AnalyticDataProcess(int nResult)
    {
        if (nResult == (int)1)
        {
            RecordStep();
        }
        else
        {
            // Any other result logs the failure and calls DataSync again.
            LogManager.Log_Info("Tutorial data sync failure. \nRetry...");
            DataSync();
        }
    }

    private void RecordStep()
    {
        // The step advances before listeners run, so ExecNextStep already sees the new step ID.
        m_nCurrentStep++;

        if (onSyncComplete != null)
        {
            onSyncComplete();
        }
    }

    public List<TutorialStepData> GetSubStepInfo()
    {
        // Returns the stored list itself, so callers share it; past the last step it returns a new
        // empty list.
        if(m_nCurrentStep < m_tutorialDataList.Count)
            return m_tutorialDataList[m_nCurrentStep].subStepDataList;

        return new List<TutorialStepData>();
    }

    public List<TutorialStepData> GetSpecialStepList(int stepID)
    {
        // Also returns the stored list itself; a finished or unknown ID gives a new empty list.
        if(m_specialTutorialDataDict.ContainsKey(stepID))
            return m_specialTutorialDataDict[stepID].subStepDataList;

        return new List<TutorialStepData>();
    }
}
