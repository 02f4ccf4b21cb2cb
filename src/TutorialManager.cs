using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts tutorials for the screens. The steps themselves are run by TutorialController on the
/// Tutorial overlay (TutorialInfo holds the step table); without that overlay nothing starts.
/// TutorialState is 0 for a new account (raised to 1 at login: the main line from its first step),
/// then the StepID of the main-line step reached, sent to the server after each step, and Done
/// once the main line is past its last step. The main line waits at a WaitForLevelUp step until
/// an unlock starts the tutorial of its feature: the steps of tutorial id are numbered id*100+n.
/// </summary>
public class TutorialManager
{
    public const int Done = 2;

    private static TutorialManager m_Instance;
    public static TutorialManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new TutorialManager();
                TutorialInfo.Instance.onSyncComplete += m_Instance.SaveStep;
            }
            return m_Instance;
        }
    }

    private int m_State;
    private Tutorial m_StartingOn;
    private List<int> m_StepIDs;

    /// <summary>
    /// 0 while no tutorial runs, else the state or id it was started with. It returns to 0 once
    /// TutorialInfo has passed the last main-line step or waits for a level-up.
    /// </summary>
    public int StateFlag
    {
        get
        {
            List<TutorialInfo.TutorialStepData> step = TutorialInfo.Instance.GetSubStepInfo();
            bool waits = step.Count > 0 && step[0].eType == TutorialInfo.eTutorialType.WaitForEvent && step[0].SubType == (int)Emum_Event.WaitForLevelUp;
            if (m_State != 0 && (!TutorialInfo.Instance.IsGuilding || waits))
            {
                m_State = 0;
            }
            return m_State;
        }
    }

    /// <summary>
    /// Starts the main line at the step the state names (1: its first step). Returns whether it
    /// started.
    /// </summary>
    public bool StartTutorial(int state)
    {
        int step = state == 1 ? 0 : StepIDs().IndexOf(state);
        if (step < 0 || Tutorial.Instance == null)
        {
            return false;
        }
        Run(state, step);
        return true;
    }

    /// <summary>
    /// Starts tutorial id from its step id*100+step.
    /// </summary>
    public void StartTutorial(int id, int step)
    {
        int index = StepIDs().IndexOf(id * 100 + step);
        if (index >= 0 && Tutorial.Instance != null)
        {
            Run(id, index);
        }
    }

    private void Run(int state, int step)
    {
        m_State = state;
        // Both login screens start it after the account is made; one run is enough.
        if (m_StartingOn != Tutorial.Instance)
        {
            m_StartingOn = Tutorial.Instance;
            Tutorial.Instance.StartCoroutine(RunInMenu(step));
        }
    }

    /// <summary>
    /// The callers load Menu_Main just before: the steps start once its screens are up, so the
    /// tutorial pieces are placed under its PanelManager.
    /// </summary>
    private IEnumerator RunInMenu(int step)
    {
        yield return null;
        while (UIManager.currentScene != "Menu_Main")
        {
            yield return null;
        }
        m_StartingOn = null;
        TutorialInfo.Instance.SetStep(step);
        TutorialController.Instance.StartTutorial();
    }

    private List<int> StepIDs()
    {
        if (m_StepIDs == null)
        {
            m_StepIDs = new List<int>();
            string[] rows = ResourceManager.LoadText("TutorialData.Text");
            for (int i = 1; i < rows.Length; i++)
            {
                string[] columns = rows[i].Split('\t');
                int id;
                if (columns.Length == 5 && int.TryParse(columns[0], out id) && !m_StepIDs.Contains(id))
                {
                    m_StepIDs.Add(id);
                }
            }
        }
        return m_StepIDs;
    }

    /// <summary>
    /// After a step is recorded the server keeps the step reached, so the next login continues there.
    /// </summary>
    private void SaveStep()
    {
        int step = TutorialInfo.Instance.CurStepID;
        int state = step < StepIDs().Count ? StepIDs()[step] : Done;
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SetPlayerTutorial((uint)state));
    }

    /// <summary>
    /// The story lines of story key id, for Panel_Plot.LoadText; empty when there are none.
    /// </summary>
    public static string[] GetContent(int id)
    {
        StoryData story;
        if (DataManager.Instance.StoryData.TryGetValue(id, out story))
        {
            return story.Content.ToArray();
        }
        return new string[0];
    }
}
