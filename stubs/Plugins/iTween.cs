// Stand-in for iTween (MoveTo, ScaleTo, Hash). The tween is a component added to the target that moves the value over
// "time" seconds in Update (after "delay"), then removes itself and sends "oncomplete" to "oncompletetarget" (or the
// target) with "oncompleteparams". Keys are read regardless of case, as iTween does.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// This stub has only two ease types and defaults to easeOutCubic; iTween has many more and
    /// defaults to easeOutExpo.
    /// </summary>
    public enum EaseType { linear, easeOutCubic }

    public string type;
    public float time = 1f, delay;
    public EaseType easeType = EaseType.easeOutCubic;
    public bool isLocal;
    Hashtable mArgs;
    Vector3[] mPath;
    Vector3 mFrom, mTo;
    float mElapsed;
    bool mRunning, mBegun;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(args.Length / 2, StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>Moves to "position", or through the points of "path" (a Catmull-Rom curve), in world space unless "islocal".</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

    /// <summary>Scales the local scale to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

    static void Launch(GameObject target, string type, Hashtable args)
    {
        args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.type == type) { old.mRunning = false; Destroy(old); }
        iTween tw = target.AddComponent<iTween>();
        tw.type = type;
        tw.mArgs = args;
        // Only time, delay, easetype and islocal are read here; iTween's speed, looptype, onstart
        // and onupdate keys are ignored by this stub.
        if (args.Contains("time")) tw.time = System.Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tw.delay = System.Convert.ToSingle(args["delay"]);
        // This direct cast fails for an ease type given as a name string, which iTween also
        // accepts.
        if (args.Contains("easetype")) tw.easeType = (EaseType)args["easetype"];
        if (args.Contains("islocal")) tw.isLocal = (bool)args["islocal"];
        tw.mRunning = true;
    }

    Vector3 current
    {
        get { return type == "scale" ? transform.localScale : isLocal ? transform.localPosition : transform.position; }
        set { if (type == "scale") transform.localScale = value; else if (isLocal) transform.localPosition = value; else transform.position = value; }
    }

    void Begin()
    {
        mFrom = current;
        if (type == "scale") mTo = (Vector3)mArgs["scale"];
        else if (mArgs.Contains("path"))
        {
            Vector3[] given = (Vector3[])mArgs["path"];
            bool fromHere = mFrom != given[0];
            Vector3[] pts = new Vector3[given.Length + (fromHere ? 3 : 2)];
            if (fromHere) pts[1] = mFrom;
            Array.Copy(given, 0, pts, fromHere ? 2 : 1, given.Length);
            pts[0] = pts[1] + (pts[1] - pts[2]);
            int n = pts.Length;
            pts[n - 1] = pts[n - 2] + (pts[n - 2] - pts[n - 3]);
            mPath = pts;
        }
        else mTo = (Vector3)mArgs["position"];
    }

    void Update()
    {
        if (!mRunning) return;
        if (delay > 0f) { delay -= Time.deltaTime; return; }
        if (!mBegun) { mBegun = true; Begin(); }
        mElapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(mElapsed / time) : 1f;
        float e = easeType == EaseType.linear ? t : (t - 1f) * (t - 1f) * (t - 1f) + 1f;
        current = mPath != null ? Interp(mPath, e) : mFrom + (mTo - mFrom) * e;
        if (t < 1f) return;

        mRunning = false;
        Destroy(this);
        if (!mArgs.Contains("oncomplete")) return;
        GameObject receiver = mArgs.Contains("oncompletetarget") ? (GameObject)mArgs["oncompletetarget"] : gameObject;
        receiver.SendMessage((string)mArgs["oncomplete"], mArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    static Vector3 Interp(Vector3[] pts, float t)
    {
        int sections = pts.Length - 3;
        int cur = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        float u = t * sections - cur;
        Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
}
