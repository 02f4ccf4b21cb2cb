// Plain stand-ins of the sign-in services and the system browser: the Facebook SDK (FB, FBResult, Facebook.FacebookDelegate),
// which is never initialised and answers a login with an error; the Google Play games platform (GPGSocial), where the
// user is never signed in; the Google Play expansion-file downloader (GooglePlayDownloader), which finds no expansion
// file; and Browser, which writes the address to the log.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
    public FBResult(string text, string error) { Text = text; Error = error; }
    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    public static bool IsInitialized { get { return false; } }
    public static bool IsLoggedIn { get { return false; } }
    public static string UserId { get { return ""; } }
    public static string AccessToken { get { return ""; } }

    public static void Login(string scope, Facebook.FacebookDelegate callback)
    {
        if (callback != null) callback(new FBResult("", "Facebook is not available"));
    }
}

public class GPGSocial : ISocialPlatform, ILocalUser
{
    public ILocalUser localUser { get { return this; } }
    public bool authenticated { get { return false; } }
    public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
    public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
    public void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
    public void ShowAchievementsUI() { }
}

public static class GooglePlayDownloader
{
    /// <summary>Folder of the expansion files; none here.</summary>
    public static string GetExpansionFilePath() { return null; }

    /// <summary>Path of the main expansion file in the folder, or null when there is none.</summary>
    public static string GetMainOBBPath(string expansionFilePath) { return null; }
}

public static class Browser
{
    public static void Open(string url) { Debug.Log("Browser.Open " + url); }
}
