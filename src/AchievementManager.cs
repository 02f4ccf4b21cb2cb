/*
 * Tracks one progress record per entry of the achievement table and reports each record's
 * percentage to the active social platform, which Init sets to GPGSocial. Server data reaches the
 * records through OnInitCompleted, OnInitCriteriaProgress, OnComplete and OnProgress, and every
 * change they make calls DoReport. Reports go out only while the local user is authenticated;
 * otherwise they are dropped, and OnAuthUser re-reports every record once a login succeeds. The
 * static mAuthing flag keeps a second Authenticate request from starting until OnAuthUser clears
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class AchievementManager
{
    public class AchievementInfo
    {
        int MaxCount = 0;

        public AchievementInfo(int id)
        {
            ID = id;
            Complete = false;
            RewardGet = false;
            CompleteTime = 0;
            CurrentCount = 0;

            // The target count and platform ID are read from the table row for this ID once, at
            // construction, and are not refreshed later.
            MaxCount = DataManager.Instance.AchivementData[ID].CriteriaValue;
            androidID = DataManager.Instance.AchivementData[ID].AndroidID;
        }

        public int ID { get; private set; }
        /// <summary>
        /// Percentage from 0 to 100: completion forces 100, otherwise CurrentCount over MaxCount is
        /// clamped, so 3 of 10 gives 30 and 15 of 10 gives 100.
        /// </summary>
        public float Progress
        {
            get
            {
                if (Complete) return 100.0f;
                return Mathf.Clamp01((float)CurrentCount / (float)MaxCount) * 100.0f;
            }
            
        }

        private string androidID;
        public string PlatformID {
            get 
            {
                return androidID;
            }
        }
        public long CompleteTime { get; private set; }
        public bool Complete { get; private set; }
        public bool RewardGet { get; private set; }

        public long CriteriaID { get; private set; }
        public int CurrentCount { get; set; }

        /// <summary>
        /// Applies a completion record from the server, keeping its completion time and reward
        /// flag, then reports 100 percent.
        /// </summary>
        public void SetComplete(SCompletedAchievementInfo info)
        {
            Complete    = true;
            CompleteTime = info.completedtime;
            RewardGet    = info.rewardflag;
            DoReport();
        }
        /// <summary>
        /// Local completion: no server time is known, so the time is 0, and the reward is treated
        /// as already collected.
        /// </summary>
        public void DoComplete()
        {
            Complete = true;
            CompleteTime = 0L;
            RewardGet = true;
            DoReport();
        }
        /// <summary>
        /// Only progress for this achievement's own criteria entry changes the count, which lets
        /// OnProgress hand one criteria update to every record.
        /// </summary>
        public void SetProgress(CriteriaProgress info)
        {
            if (info.ID == DataManager.Instance.AchivementData[ID].CriteriaEntry)
            {
                CurrentCount = info.counter;
                DoReport();
            }
        }

        private int reportRetryed = 0;
        public void DoReport()
        {
            // Table rows with AppleCenter off are never reported; an ID missing from the table
            // skips this check and is reported.
            if (DataManager.Instance.AchivementData.ContainsKey(ID) && !DataManager.Instance.AchivementData[ID].AppleCenter)
            {
                return;
            }
            
            if (Social.localUser.authenticated)
            {
                // Each fresh report restarts the retry budget that OnReport counts against.
                reportRetryed = 0;
                Social.ReportProgress(PlatformID, (double)Progress, OnReport);
            }
            else
            {
                if (ID == 10010009)     //只有成就裡的id需要重新登入
                    AchievementManager.Auth();
            }
        }
        public void OnReport(bool reported)
        {
            // The pre-increment caps resends: failures one and two each trigger a resend and the
            // third stops, so a report goes out at most three times in a row; a success stops at
            // once.
            if ((++reportRetryed) < 3 &&
                !reported)
            {
                Social.ReportProgress(PlatformID, (double)Progress, OnReport);
            }
        }
    }

    public static Dictionary<int, AchievementInfo> achievements { get; private set; }

    static bool mAuthDone = false;
    static bool mAuthing = false;

    const string kUserAuthed = "kUserAuthedGC";

    public static void Init()
    {
        // The platform is set before Auth because Auth goes through Social.localUser of the active
        // platform.
        Social.Active = new GPGSocial();
        
        mAuthDone = false;
        mAuthing = false;

        // Auth runs before the records are rebuilt, which is why OnAuthUser checks achievements
        // for null before re-reporting.
        Auth();

        if (achievements != null)
        {
            achievements.Clear();
            achievements = null;
        }

        achievements = new Dictionary<int, AchievementInfo>();
        foreach (KeyValuePair<int, AchievementData> key in DataManager.Instance.AchivementData)
        {
            if (!achievements.ContainsKey(key.Key))
            {
                achievements.Add(key.Key, new AchievementInfo(key.Key));
            }
        }
    }

    /// <summary>
    /// Rebuilds the records and restarts login; Init itself also clears the dictionary and the auth
    /// flags.
    /// </summary>
    public static void Reset()
    {
        if (achievements != null)
        {
            achievements.Clear();
            achievements = null;
        }

        Init();
    }

    public static void Auth()
    {
        // A pending Authenticate call blocks new ones until OnAuthUser resets mAuthing, whatever
        // its result.
        if (mAuthing) return;

        if( !Social.localUser.authenticated )
        {
            mAuthDone = false;
            mAuthing = true;

            Social.localUser.Authenticate(OnAuthUser);

            LogManager.Log_Info("social do auth...");
        }
        else
        {
            mAuthDone = true;
            mAuthing = false;
        }
    }

    /// <summary>
    /// Without a login it only starts authentication; the caller has to call again after OnAuthUser
    /// to see the UI.
    /// </summary>
    public static void ShowAchievements()
    {
        if( !Social.localUser.authenticated )
        {
            Auth();
            return;
        }

        Social.ShowAchievementsUI();
    }

    public static void OnInitCompleted(mapCompletedAchievement completedAchivements)
    {
        // Completed IDs that are not in the local table are ignored.
        foreach (KeyValuePair<int, SCompletedAchievementInfo> info in completedAchivements)
        {
            if (achievements.ContainsKey(info.Key))
            {
                achievements[info.Key].SetComplete(info.Value);
            }
        }
    }

    public static void OnInitCriteriaProgress(mapCriteriaProgress criteriaProgress)
    {
        foreach (KeyValuePair<int, CriteriaProgress> info in criteriaProgress)
        {
            OnProgress(info.Value);
        }
    }

    public static void OnComplete(int aID)
    {
        // Indexes the dictionary directly, so an ID outside the table throws KeyNotFoundException.
        achievements[aID].DoComplete();
    }

    public static void OnProgress(CriteriaProgress criteriaProgress)
    {
        foreach (KeyValuePair<int, AchievementInfo> info in achievements)
        {
            info.Value.SetProgress(criteriaProgress);
        }
    }

    public static void OnAuthUser(bool ack)
    {
        LogManager.Log_Info("on auth user : " + ack);
        
        if( ack )
        {
            // load achivements...
            Social.LoadAchievements(null);

            // Records on the device that a login succeeded once; tryAuth calls Auth only when this
            // key exists.
            if (!PlayerPrefs.HasKey(kUserAuthed))
            {
                PlayerPrefs.SetInt(kUserAuthed, 1);
                PlayerPrefs.Save();
            }

            if (achievements != null)
            {
                foreach (KeyValuePair<int, AchievementInfo> info in achievements)
                {
                    info.Value.DoReport();
                }
            }
        }

        // The flags are cleared on failure too, so Auth can start a new attempt.
        mAuthDone = true;
        mAuthing = false;
    }

    private static void tryAuth()
    {
        if (PlayerPrefs.HasKey(kUserAuthed))
        {
            Auth();
        }
    }
}
