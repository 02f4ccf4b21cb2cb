/// <summary>
/// Starts tutorials for the screens. The steps themselves are run by TutorialController on the
/// Tutorial overlay (TutorialInfo holds the step table); without that overlay nothing starts.
/// </summary>
public class TutorialManager
{
    private static TutorialManager m_Instance;
    public static TutorialManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new TutorialManager();
            }
            return m_Instance;
        }
    }

    private int m_State;

    /// <summary>
    /// 0 while no tutorial runs, else the state or id it was started with. It returns to 0 once
    /// TutorialInfo has passed the last main-line step.
    /// </summary>
    public int StateFlag
    {
        get
        {
            if (m_State != 0 && !TutorialInfo.Instance.IsGuilding)
            {
                m_State = 0;
            }
            return m_State;
        }
    }

    /// <summary>
    /// TutorialState 1 is an account that has not done the main-line tutorial (a new account's 0 is
    /// raised to 1 at login); its tutorial starts from the first step. Returns whether it started.
    /// </summary>
    public bool StartTutorial(int state)
    {
        if (state != 1 || Tutorial.Instance == null)
        {
            return false;
        }
        Run(state, 0);
        return true;
    }

    /// <summary>
    /// Starts tutorial id from main-line step index step.
    /// </summary>
    public void StartTutorial(int id, int step)
    {
        if (Tutorial.Instance != null)
        {
            Run(id, step);
        }
    }

    private void Run(int state, int step)
    {
        m_State = state;
        TutorialInfo.Instance.SetStep(step);
        TutorialController.Instance.StartTutorial();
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
