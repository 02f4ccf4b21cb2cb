/*
 * Drives the tutorial by stepping through the sub-steps of the current main step and, when a
 * special trigger fires, switching to that special step's sub-steps. Tutorial reports each
 * finished sub-step through onStepComplete, CheckProcessType routes it to the main or special
 * counter, and CheckNextStep decides which sequence runs next. After the last main sub-step,
 * TutorialInfo.DataSync advances the step and raises onSyncComplete, which calls ExecNextStep to
 * load the new step's sub-steps. Special triggers are subscribed after TutorialInfo loads on
 * login, and a special step is unsubscribed and marked done when its sub-steps run out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialController
{
    private enum eProcessType
    {
        MainLine,
        Trigger,
    }

    /// <summary>
    /// Tells CheckProcessType which counter a finished sub-step belongs to; it starts as MainLine.
    /// </summary>
    private eProcessType m_curProcessType;

    private static TutorialController m_instance;

    /// <summary>
    /// -1 differs from any loaded step, so the first ExecNextStep while guiding calls
    /// CorrectStepID.
    /// </summary>
    private int m_curStepID = -1;
    private int m_curSubStepID = -1;
    private int m_curSpecialStepID = 0;
    /// <summary>
    /// Sub-step index 0 with an empty special list counts as idle, which lets OnSpecialEventTrigger
    /// accept the first trigger.
    /// </summary>
    private int m_curSpecialSubStepID = 0;

    /// <summary>
    /// Holds the list object stored in TutorialInfo, not a copy.
    /// </summary>
    private List<TutorialInfo.TutorialStepData> m_subStepDataList = new List<TutorialInfo.TutorialStepData>();

    private List<TutorialInfo.TutorialStepData> m_specialSubStepDataList = new List<TutorialInfo.TutorialStepData>();


    #region Public Method/Function
    public static TutorialController Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new TutorialController();
            }

            return m_instance;
        }
    }

    public event TutorialInfo.CallbackDelegateNull OnTest;

    /// <summary>
    /// Chain on login: onUserLoginOK calls InitInfo, whose onInitComplete then subscribes the
    /// special triggers.
    /// </summary>
    public void RegisterEvent()
    {
        Tutorial.Instance.onStepComplete += CheckProcessType;
        TutorialInfo.Instance.onInitComplete += InitSpecialListener;
        TutorialInfo.Instance.onSyncComplete += ExecNextStep;

        MenuObject.Instance.onUserLoginOK += UserLoginOK;
    }

    public void UnregisterEvent()
    {
        Tutorial.Instance.onStepComplete -= CheckProcessType;
        TutorialInfo.Instance.onInitComplete -= InitSpecialListener;
        TutorialInfo.Instance.onSyncComplete -= ExecNextStep;

        MenuObject.Instance.onUserLoginOK -= UserLoginOK;
    }

    public void StartTutorial()
    {
        ExecNextStep();
    }

    /// <summary>
    /// Stops running steps and drops all subscriptions, so no later step completion or sync reaches
    /// this controller until RegisterEvent is called again.
    /// </summary>
    public void StopTutorial()
    {
        Tutorial.Instance.StopAllSteps();

        UnregisterEvent();
    }
    #endregion

    private void UserLoginOK()
    {
        TutorialInfo.Instance.InitInfo();
    }

    private void CheckProcessType(int nStepID)
    {
        if (m_curProcessType == eProcessType.MainLine)
        {
            SubStepComplete(nStepID);
        }
        else if (m_curProcessType == eProcessType.Trigger)
        {
            SpecialSubStepComplete(nStepID);
        }
    }


    private void SubStepComplete(int nStepID)
    {
        // -1 restarts the main sequence at its first sub-step and closes a visible speaker.
        if (nStepID == -1)
        {
            m_curSubStepID = 0;

            if (Tutorial.Instance.GetSpeakerActive())
            {
                Tutorial.Instance.SetSpeakerActiveFalse();
            }
        }
        else if (nStepID != -2)
        {
            // -2 keeps the index so the same sub-step runs again; any other value moves to the
            // next one.
            m_curSubStepID++;
        }

        // With 3 sub-steps, completing index 2 makes the index 3, which is not below 3, so the
        // step is synced instead of run.
        if (m_curSubStepID < m_subStepDataList.Count)
        {
            CheckNextStep();
        }
        else
        {
            // DataSync advances the step and raises onSyncComplete, which runs ExecNextStep with
            // the next step's sub-steps.
            TutorialInfo.Instance.DataSync();
        }
    }

    private void SpecialSubStepComplete(int nStepID)
    {
        if (nStepID == -1)
        {
            m_curSpecialSubStepID = 0;

            if (Tutorial.Instance.GetSpeakerActive())
            {
                Tutorial.Instance.SetSpeakerActiveFalse();
            }
        }
        else if (nStepID != -2)
        {
            m_curSpecialSubStepID++;
        }

        // There is no end check here: ExecNextSpecialStep finishes the special step once the index
        // passes the end of the list.
        CheckNextStep();
    }

    // Use this function to correct data after exec all substep.
    private void CorrectStepID()
    {
        m_curStepID = TutorialInfo.Instance.CurStepID;
        m_subStepDataList = TutorialInfo.Instance.GetSubStepInfo();

        // An empty list leaves the sub-step index unchanged, and ExecNextStep then runs nothing.
        if (m_subStepDataList.Count > 0)
            m_curSubStepID = 0;
    }

    private void CheckNextStep()
    {
        // With guiding over and no unfinished special step left, nothing can run again, so the
        // tutorial shuts down.
        if (!TutorialInfo.Instance.IsGuilding && TutorialInfo.Instance.SpecialTutorialDataDict.Count == 0)
        {
            StopTutorial();
            return;
        }

        if (m_specialSubStepDataList.Count > 0)
        {
            // Switching away from the main line stops its running steps; the main sub-step index
            // is kept, so the main line resumes there when the special step ends.
            if (m_curProcessType == eProcessType.MainLine)
            {
                Tutorial.Instance.StopAllSteps();
            }

            m_curProcessType = eProcessType.Trigger;
            ExecNextSpecialStep();
        }
        else
        {
            m_curProcessType = eProcessType.MainLine;
            ExecNextStep();
        }
    }

    /// <summary>
    /// Raises OnTest, which special steps with trigger type 1 listen to.
    /// </summary>
    public void TestSpecial()
    {
        if (OnTest != null)
            OnTest();
    }


    private void ExecNextStep()
    {
        if (TutorialInfo.Instance.IsGuilding)
        {
            // A step change since the last run reloads the sub-step list and restarts at index 0.
            if (m_curStepID != TutorialInfo.Instance.CurStepID)
            {
                CorrectStepID();
            }

            // m_curSubStepID must be a valid index here; CorrectStepID sets it to 0 when a
            // non-empty step is loaded.
            if (m_subStepDataList.Count > 0)
            {
                LogManager.Log_Info("Tutorial Step : " + m_curStepID + "---" + m_curSubStepID);

                Tutorial.Instance.SetCurSubStepID(m_curSubStepID);
                TutorialInfo.TutorialStepData tutorialStepData = m_subStepDataList[m_curSubStepID];

                ProcessDetails(tutorialStepData);
            }
        }
    }

    // Special Step.
    private void ExecNextSpecialStep()
    {
        if (m_specialSubStepDataList.Count <= 0)
            return;

        // Once the index passes the end of the list, the special step is complete and is finished
        // instead of run.
        if (m_curSpecialSubStepID < m_specialSubStepDataList.Count)
        {
            LogManager.Log_Info("Special Tutorial Step : " + m_curSpecialStepID + "---" + m_curSpecialSubStepID);

            Tutorial.Instance.SetCurSubStepID(m_curSpecialSubStepID);
            TutorialInfo.TutorialStepData tutorialStepData = m_specialSubStepDataList[m_curSpecialSubStepID];

            ProcessDetails(tutorialStepData);
        }
        else
        {
            SpecialStepFinish(m_curSpecialStepID);
        }
    }

    private void ProcessDetails(TutorialInfo.TutorialStepData tmpData)
    {
        // Types outside the four listed cases run nothing.
        switch (tmpData.eType)
        {
            case TutorialInfo.eTutorialType.Tip:
                Tutorial.Instance.StartSubStep_HighLight((int)tmpData.SubType, tmpData.strInfo); // Start下步效果.
                break;
            case TutorialInfo.eTutorialType.Talk:
                Tutorial.Instance.ShowTalk(tmpData.strInfo); // 任務角色講話.
                break;
            case TutorialInfo.eTutorialType.WaitForEvent:
                Tutorial.Instance.WaitForEvent((int)tmpData.SubType, tmpData.strInfo); // 等待遊戲內容被觸發要做的步驟.
                break;
            case TutorialInfo.eTutorialType.Dialog:
                Tutorial.Instance.ShowDialog(tmpData.strInfo); // 彈跳提示對話try.
                break;
        }
    }

    // 特殊規則事件觸發.
    private void OnSpecialEventTrigger(int nStepID)
    {
        // A trigger is ignored while another special step still has sub-steps left to run.
        if (m_curSpecialSubStepID < m_specialSubStepDataList.Count)
            return;

        m_curSpecialStepID = nStepID;
        // Because the field holds TutorialInfo's stored list, Clear empties that stored list too,
        // not only this reference.
        m_specialSubStepDataList.Clear();
        m_specialSubStepDataList = TutorialInfo.Instance.GetSpecialStepList(nStepID);
        m_curSpecialSubStepID = 0;
        CheckNextStep();
    }

    private void InitSpecialListener()
    {
        // Attaches handlers to every unfinished special step that InitInfo loaded; finished steps
        // were never added to the dictionary.
        List<int> keys = new List<int>(TutorialInfo.Instance.SpecialTutorialDataDict.Keys);

        for (int i = 0; i < keys.Count; i++)
        {
            TutorialInfo.Instance.SpecialTutorialDataDict[keys[i]].RegisterEvent();
            TutorialInfo.Instance.SpecialTutorialDataDict[keys[i]].OnEventTrigger += OnSpecialEventTrigger;
        }
    }

    private void SpecialStepFinish(int nStepID)
    {
        // Unsubscribes the trigger and has TutorialInfo drop the step and save it as finished, so
        // it is not loaded again.
        TutorialInfo.Instance.SpecialTutorialDataDict[nStepID].UnRegisterEvent();
        TutorialInfo.Instance.SpecialTutorialDataDict[nStepID].OnEventTrigger -= OnSpecialEventTrigger;
        TutorialInfo.Instance.SpecialStepFinish(nStepID);

        // With the list empty, CheckNextStep returns to the main line and resumes at the kept main
        // sub-step index.
        m_specialSubStepDataList.Clear();

        CheckNextStep();
    }
}
