using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Brings the data files up to date from the patch server before login. Created on first use and
/// kept across scenes.
///
/// Patch list, GET {ChargeManager.LoginURL}/patch/list.txt: one file a line, "name TAB version".
/// Each file whose version differs from the one recorded here is fetched with
/// GET {LoginURL}/patch/{name} and stored as patchPath + name, which then wins over the built-in
/// copy. The versions applied are recorded in patchPath + "patch.list", in the same format.
/// </summary>
public class PatchManager : MonoBehaviour
{
    public delegate void UpdateDelegate(int state, int complete, int max, float progress);
    public delegate void PatchDoneDelegate();

    private const string ListName = "patch.list";

    private static PatchManager m_Instance;
    public static PatchManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject obj = new GameObject("PatchManager");
                DontDestroyOnLoad(obj);
                m_Instance = obj.AddComponent<PatchManager>();
            }
            return m_Instance;
        }
    }

    private static PatchDoneDelegate m_PatchDone;

    /// <summary>
    /// Directory of the patched files, ending with a separator.
    /// </summary>
    public static string patchPath
    {
        get { return Application.persistentDataPath + "/patch/"; }
    }

    /// <summary>
    /// True while the patch list is fetched.
    /// </summary>
    public bool syncing;
    /// <summary>
    /// Set at the end of Sync, after an error as well, so that waiting screens stop and look at
    /// patchError.
    /// </summary>
    public bool patchFinished;
    public bool patchError;

    /// <summary>
    /// Progress: state 0 after each file, with the index of that file among max files.
    /// </summary>
    public event UpdateDelegate onUpdate;

    /// <summary>
    /// Called after a Sync that changed files.
    /// </summary>
    public static void AddPatchDoneDelegate(PatchDoneDelegate done)
    {
        m_PatchDone += done;
    }

    public static bool IsPatched(string fileName)
    {
        return File.Exists(patchPath + fileName);
    }

    /// <summary>
    /// Forgets the versions applied, so the next Sync fetches every file again.
    /// </summary>
    public void ClearPatchFlag()
    {
        if (File.Exists(patchPath + ListName))
        {
            File.Delete(patchPath + ListName);
        }
    }

    public void Sync()
    {
        StopAllCoroutines();
        StartCoroutine(SyncCoroutine());
    }

    private IEnumerator SyncCoroutine()
    {
        syncing = true;
        patchFinished = false;
        patchError = false;
        string url = ChargeManager.Instance.LoginURL + "/patch/";
        WWW listWWW = new WWW(url + "list.txt");
        yield return listWWW;
        syncing = false;
        if (listWWW.error != null)
        {
            Fail(listWWW.error);
            yield break;
        }

        Dictionary<string, string> applied = ReadList(File.Exists(patchPath + ListName) ? File.ReadAllText(patchPath + ListName) : string.Empty);
        List<KeyValuePair<string, string>> todo = new List<KeyValuePair<string, string>>();
        foreach (KeyValuePair<string, string> entry in ReadList(listWWW.text))
        {
            string version;
            if (!applied.TryGetValue(entry.Key, out version) || version != entry.Value)
            {
                todo.Add(entry);
            }
        }

        Directory.CreateDirectory(patchPath);
        for (int i = 0; i < todo.Count; i++)
        {
            WWW fileWWW = new WWW(url + WWW.EscapeURL(todo[i].Key));
            yield return fileWWW;
            if (fileWWW.error != null)
            {
                Fail(todo[i].Key + ": " + fileWWW.error);
                yield break;
            }
            File.WriteAllBytes(patchPath + todo[i].Key, fileWWW.bytes);
            applied[todo[i].Key] = todo[i].Value;
            WriteList(applied);
            if (onUpdate != null)
            {
                onUpdate(0, i, todo.Count, (float)(i + 1) / todo.Count);
            }
        }
        patchFinished = true;
        if (todo.Count > 0 && m_PatchDone != null)
        {
            m_PatchDone();
        }
    }

    private void Fail(string error)
    {
        LogManager.Log_Error("Patch error: " + error);
        patchError = true;
        patchFinished = true;
    }

    /// <summary>
    /// "name TAB version" lines; names are kept to a bare file name.
    /// </summary>
    private static Dictionary<string, string> ReadList(string text)
    {
        Dictionary<string, string> list = new Dictionary<string, string>();
        foreach (string line in text.Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            string[] cols = line.Split('\t');
            if (cols.Length >= 2 && Path.GetFileName(cols[0]) == cols[0] && cols[0].Length > 0)
            {
                list[cols[0]] = cols[1];
            }
        }
        return list;
    }

    private static void WriteList(Dictionary<string, string> list)
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> entry in list)
        {
            lines.Add(entry.Key + "\t" + entry.Value);
        }
        File.WriteAllLines(patchPath + ListName, lines.ToArray());
    }
}
