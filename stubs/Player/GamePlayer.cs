// Stand-in for the Unity player: it starts the server stand-in, points the client at it, holds the four
// scenes the code loads (as lists of root objects, see DESIGN "Prefabs and scenes in their plainest form"),
// runs frames, shows the screen as text and takes typed input (click, type, wait, back).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public class GamePlayer
{
    public const float FrameStep = 0.05f;
    /// <summary>Frames run after a click or key: long enough for a screen's short close/open tweens (0.2 s).</summary>
    const int SettleFrames = 6;
    int seenExceptions;

    // ---- The one place that knows the server stand-in's start entry (adjust here if its name changes). ----
    static void StartServer(out int gamePort, out int httpPort)
    {
        var ports = GameServer.ServerHost.Start();
        gamePort = ports.GamePort;
        httpPort = ports.HttpPort;
    }

    /// <summary>Starts the server stand-in on loopback (unless given ports of a running one), then the game at Menu_Login.</summary>
    public void Start(int gamePort = 0, int httpPort = 0)
    {
        if (gamePort == 0) StartServer(out gamePort, out httpPort);
        EngineHost.Reset();
        PlayerInfomation.Instance.Reset(); // a launch starts with no player data, as after a logout
        // A launch starts with no bundle loads under way: those of the last run's scenes stopped with their ResourceManager.
        const System.Reflection.BindingFlags Static = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
        ((System.Collections.IDictionary)typeof(ResourceManager).GetField("dlBundles", Static).GetValue(null)).Clear();
        ((System.Collections.IList)typeof(ResourceManager).GetField("loadingBundle", Static).GetValue(null)).Clear();
        typeof(ResourceManager).GetField("isDraining", Static).SetValue(null, false);
        typeof(ResourceManager).GetField("isLoadingBundleCount", Static).SetValue(null, 0);
        // Nor with the values one screen hands the next, nor with a tutorial under way (the server keeps its step).
        ((System.Collections.IDictionary)typeof(TempData).GetField("m_Datas", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(TempData.GlobalDatas)).Clear();
        typeof(TutorialManager).GetField("m_Instance", Static).SetValue(null, null);
        typeof(TutorialInfo).GetField("m_instance", Static).SetValue(null, null);
        Panel_HomePve.DefaultMapType = Panel_Expedition.TaskID = Panel_Expedition.TaskUUUID = 0;
        Scene_Main.StartPanelName = Panel_Mine.AttackMineAccount = string.Empty;
        Panel_CardBag_All.CanSell = Panel_EquipmentBagType.CanSell = false;
        EngineHost.SceneBuilder = BuildScene;
        ChargeManager.Host = "127.0.0.1";
        ChargeManager.LoginPort = httpPort;
        ChargeManager.GamePort = gamePort;
        ChargeManager.Instance.ServerIP = ChargeManager.Host;
        ChargeManager.Instance.ServerPort = gamePort;
        seenExceptions = 0;
        Application.LoadLevel(SceneManager.SceneName.Menu_Login.ToString());
        Frames(4, false);
    }

    // ---- scenes ----
    public static void BuildScene(string scene)
    {
        var roots = new List<GameObject>();
        // The objects that live across scenes (CS_Main keeps its root with DontDestroyOnLoad) come with the first login scene.
        if (scene == "Menu_Login" && CS_Main.Instance == null) roots.Add(Load("Scenes/GameMain", null));
        roots.Add(Load("Scenes/Managers", null));
        roots.Add(Root("MenuObject", typeof(MenuObject)));
        GameObject ui = Root("UI Root");
        roots.Add(ui);
        Child(ui, "Camera", typeof(Camera), typeof(NGUICamera));
        GameObject panelManager = Child(ui, "PanelManager", typeof(PanelManagerCtrl));
        PanelManagerCtrl ctrl = panelManager.GetComponent<PanelManagerCtrl>();
        ctrl.m_MenuPanels = new GameObject[0];
        ctrl.m_MenuDialogs = new GameObject[0];
        switch (scene)
        {
            case "Menu_Login":
                Load("Panels/StartNew_Panel", panelManager);
                break;
            case "Menu_Main":
                panelManager.AddComponent<Scene_Main>();
                break;
            case "Menu_PveLevel":
                roots.Add(Load("Scenes/LevelCameraMain", null));
                ctrl.m_MenuPanels = new[] { Asset("Panels/PveLevel_Panel"), Asset("Panels/LostIsLand_Panel") };
                panelManager.AddComponent<PveLevelSceneStart>();
                break;
            case "Menu_Battle":
                Load("Scenes/GameUI", ui);
                roots.Add(Load("Scenes/VFXManager", null));
                // The battle wakes once the interface has started (a replay builds its cards in MainGameUnity.Awake).
                GameObject art = Root("BattleArt", typeof(BattleArt));
                art.GetComponent<BattleArt>().game = Load("Scenes/MainGameUnity", null);
                roots.Add(art);
                break;
        }
        // Unity wakes a scene's objects when it is loaded: here in the order of the list.
        foreach (GameObject g in roots) g.SetActive(true);
    }

    /// <summary>The first screen of Menu_PveLevel: the lost island for its map group, else the PvE map.</summary>
    class PveLevelSceneStart : MonoBehaviour
    {
        void OnUISceneLoad()
        {
            // The scene's top bar (its bottom buttons hidden), which the shops opened over the maps ask for.
            PanelManagerCtrl.ShowDialog("TopUI_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_Top>("TopUI_Dlg").HideBottom = false;
            bool island = TempData.GlobalDatas.GetData<int>("PveBigArena") == GameEnum.LostIsLandMapID;
            PanelManagerCtrl.BringIn(island ? "LostIsLand_Panel" : "PveLevel_Panel");
        }
    }

    static GameObject Root(string name, params Type[] comps)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        foreach (Type t in comps) g.AddComponent(t);
        return g;
    }

    static GameObject Child(GameObject parent, string name, params Type[] comps)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        foreach (Type t in comps) g.AddComponent(t);
        return g;
    }

    static GameObject Asset(string path)
    {
        var g = Resources.Load(path) as GameObject;
        if (g == null) throw new InvalidOperationException("No prefab descriptor " + path);
        return g;
    }

    /// <summary>An instance of a prefab descriptor, under parent or as an inactive root, named as the prefab.</summary>
    static GameObject Load(string path, GameObject parent)
    {
        GameObject prefab = Asset(path);
        prefab.SetActive(false);
        var g = (GameObject)UnityEngine.Object.Instantiate(prefab);
        prefab.SetActive(true);
        g.name = prefab.name;
        if (parent == null) return g;
        g.transform.parent = parent.transform;
        g.transform.localScale = Vector3.one;
        g.SetActive(true);
        return g;
    }

    // ---- frames ----
    /// <summary>Runs frames of simulated time; with a real-time pause per frame, replies of the server reach the client.</summary>
    public void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Round(seconds / FrameStep)), true);

    /// <summary>Runs frames until done() holds (true) or maxSeconds of simulated time pass (false).</summary>
    public bool WaitUntil(Func<bool> done, float maxSeconds = 10f)
    {
        for (float t = 0f; t < maxSeconds && !EngineHost.QuitRequested; t += FrameStep)
        {
            if (done()) return true;
            Frames(1, true);
        }
        return done();
    }

    void Frames(int n, bool sleep)
    {
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
        {
            if (sleep && CS_Main.Instance != null)
            {
                // A request just sent holds the frames (up to 300 ms of real time) until a reply comes in.
                CommModule comm = CS_Main.Instance.g_commModule;
                do Thread.Sleep(2);
                while (comm.LastSendTicks > comm.LastReceiveTicks && System.Diagnostics.Stopwatch.GetElapsedTime(comm.LastSendTicks).TotalMilliseconds < 300);
            }
            EngineHost.RunFrame(FrameStep);
        }
    }

    // ---- commands ----
    /// <summary>Runs one command line; returns what it reports followed by the screen.</summary>
    public string Command(string line)
    {
        string[] w = (line ?? "").Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string note = null;
        switch (w.Length == 0 ? "show" : w[0])
        {
            case "click": note = w.Length < 2 ? "usage: click NAME" : Click(string.Join(" ", w.Skip(1))); break;
            case "drag": note = w.Length < 3 ? "usage: drag FROM TO" : Drag(w[1], w[2]); break;
            case "stroke": note = w.Length < 2 ? "usage: stroke X1,Y1 X2,Y2 ..." : Stroke(string.Join(" ", w.Skip(1))); break;
            case "type": note = w.Length < 2 ? "usage: type NAME TEXT" : Type(w[1], w.Length > 2 ? w[2] : ""); break;
            case "wait":
                if (w.Length < 2 || !float.TryParse(w[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s)) note = "usage: wait SECONDS";
                else Wait(s);
                break;
            case "back": Input.PressKey(KeyCode.Escape); Frames(SettleFrames, true); break;
            case "show": break;
            case "quit": EngineHost.QuitRequested = true; return "bye";
            default: note = "unknown command: " + w[0] + " (click, type, drag, stroke, wait, back, show, quit)"; break;
        }
        return (note != null ? note + "\n" : "") + Screen();
    }

    public bool Quit => EngineHost.QuitRequested;

    /// <summary>Presses, releases and clicks (as NGUI sends them) a button or collider by object name or path suffix (NAME#k: the k-th of that name);
    /// null when clicked, else why not.</summary>
    public string Click(string name)
    {
        List<GameObject> all = Matches(name, out int index, IsClickable);
        if (all.Count == 0) return "no button " + name;
        if (!NGUICamera.acceptsInput) return "input is locked";
        GameObject target = index > 0 ? (index <= all.Count ? all[index - 1] : null) : all.LastOrDefault(Enabled);
        if (target == null) return index > 0 ? "no button " + name : name + " is disabled";
        if (!Enabled(target)) return name + " is disabled";
        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Frames(SettleFrames, true);
        return null;
    }

    /// <summary>A flick in the battle from the ball (FROM) to an enemy (TO: its health bar or model), released over
    /// the enemy's place; null when thrown, else why not. The engine stand-in casts no rays, so the press on the
    /// ball (none once a card skill has used it up) and the place the drag ends on are handed to FlickControl as its
    /// Update would find them.</summary>
    public string Drag(string from, string to)
    {
        var flick = UnityEngine.Object.FindObjectOfType(typeof(FlickControl)) as FlickControl;
        GameObject f = Find(from), t = Find(to);
        if (flick == null || !flick.CanFlick || f == null) return "nothing to flick from " + from;
        const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        if ((GameObject)typeof(FlickControl).GetField("m_FireBall", Private).GetValue(flick) == null) return "no ball to flick at " + from;
        IngameHealthBar bar = t == null ? null : t.GetComponent<IngameHealthBar>();
        AgentUnity agent = t == null ? null : bar != null ? (AgentUnity)typeof(IngameHealthBar).GetField("m_Agent", Private).GetValue(bar) : t.GetComponentInParent<AgentUnity>();
        SpawnPointUnity slot = agent == null || agent.Agent.teamId == 0 ? null : agent.GetComponentInParent<SpawnPointUnity>();
        if (slot == null) return "no enemy " + to;
        typeof(FlickControl).GetField("m_Nearest", Private).SetValue(flick, slot);
        typeof(FlickControl).GetField("m_startFlick", Private).SetValue(flick, true);
        Input.SetMouseButton(0, true);
        Input.SetMouseButton(0, false);
        Frames(SettleFrames, true);
        return null;
    }

    /// <summary>A stroke of screen points ("X1,Y1 X2,Y2 ..."): pressed at the first, moved through the rest a frame
    /// each, released; null when drawn, else why not.</summary>
    public string Stroke(string points)
    {
        var at = new List<Vector3>();
        foreach (string p in points.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] xy = p.Split(',');
            if (xy.Length != 2 || !float.TryParse(xy[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float x)
                || !float.TryParse(xy[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float y)) return "bad point " + p;
            at.Add(new Vector3(x, y, 0f));
        }
        Input.SetMouseButton(0, true);
        foreach (Vector3 p in at)
        {
            Input.mousePosition = p;
            Frames(1, true);
        }
        Input.SetMouseButton(0, false);
        Frames(SettleFrames, true);
        return null;
    }

    /// <summary>Sets an input's text (a screen's own button submits it); null when done, else why not.</summary>
    public string Type(string name, string text)
    {
        List<GameObject> all = Matches(name, out int index, g => g.GetComponent<NGUIInput>() != null);
        GameObject target = index > 0 ? (index <= all.Count ? all[index - 1] : null) : all.LastOrDefault();
        if (target == null) return "no input " + name;
        target.GetComponent<NGUIInput>().text = text;
        Frames(1, false);
        return null;
    }

    static bool IsClickable(GameObject g) =>
        g.GetComponent<XUIButton>() != null || g.GetComponent<Collider>() != null || g.GetComponent<NGUICheckbox>() != null || g.GetComponent<NGUIEventListener>() != null;

    /// <summary>A button, or a collider whose object answers OnClick.</summary>
    static bool IsButton(GameObject g) =>
        g.GetComponent<XUIButton>() != null || g.GetComponent<NGUIEventListener>() != null ||
        g.GetComponent<Collider>() != null && g.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null);

    static bool Enabled(GameObject g)
    {
        XUIButton b = g.GetComponent<XUIButton>();
        if (b != null) return b.isEnabled;
        Collider c = g.GetComponent<Collider>();
        return c == null || c.enabled;
    }

    /// <summary>The code hides some screens and tabs by moving them far off (x -6000, y -3000 while a panel switches in).</summary>
    static bool OnScreen(Transform t) =>
        t.gameObject.activeInHierarchy && Mathf.Abs(t.localPosition.x) < OffScreen && Mathf.Abs(t.localPosition.y) < OffScreen;
    const float OffScreen = 2999f;

    /// <summary>The shown objects of all scene roots in tree order.</summary>
    static List<GameObject> ActiveObjects()
    {
        var l = new List<GameObject>();
        void Walk(Transform t) { if (!OnScreen(t)) return; l.Add(t.gameObject); for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i)); }
        foreach (GameObject r in EngineHost.Roots) Walk(r.transform);
        return l;
    }

    static string PathOf(GameObject g)
    {
        string p = g.name;
        for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
        return p;
    }

    static List<GameObject> Matches(string name, out int index, Func<GameObject, bool> kind)
    {
        index = 0;
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int k)) { index = k; name = name.Substring(0, hash); }
        string n = name;
        return ActiveObjects().Where(g => kind(g) && (g.name == n || PathOf(g).EndsWith("/" + n))).ToList();
    }

    /// <summary>The object a name (as the screen shows it) stands for, or null.</summary>
    public GameObject Find(string name)
    {
        List<GameObject> all = Matches(name, out int index, g => true);
        return index > 0 ? (index <= all.Count ? all[index - 1] : null) : all.LastOrDefault();
    }

    // ---- the screen as text ----
    // Children made for a prefab's fields are named after the field (m_Panel), which is no screen name.
    static bool IsScreen(GameObject g) =>
        !g.name.StartsWith("m_") && (g.name.EndsWith("_Panel") || g.name.EndsWith("_Dlg")) ||
        g.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name.StartsWith("Panel_") || c.GetType().Name.StartsWith("GUI_") || c is GameUI);

    /// <summary>The open panels and dialogs under the UI root and, in each, the active labels, buttons, inputs, check boxes and sliders.</summary>
    public string Screen()
    {
        var sb = new StringBuilder();
        sb.Append("scene ").Append(Application.loadedLevelName);
        if (!NGUICamera.acceptsInput) sb.Append(" (input locked)");
        sb.Append('\n');
        List<GameObject> all = ActiveObjects();
        var clickNames = all.Where(IsClickable).GroupBy(g => g.name).Where(x => x.Count() > 1).ToDictionary(x => x.Key, x => x.ToList());
        string Shown(GameObject g) => clickNames.TryGetValue(g.name, out var same) ? g.name + "#" + (same.IndexOf(g) + 1) : g.name;
        GameObject ui = EngineHost.Roots.FirstOrDefault(r => r.name == "UI Root");
        if (ui != null) Describe(ui.transform, null, sb, Shown);
        lock (EngineHost.Exceptions)
        {
            for (; seenExceptions < EngineHost.Exceptions.Count; seenExceptions++)
            {
                Exception e = EngineHost.Exceptions[seenExceptions];
                sb.Append("! ").Append(e.GetType().Name).Append(": ").Append(e.Message).Append('\n');
            }
        }
        return sb.ToString();
    }

    static void Describe(Transform t, string screen, StringBuilder sb, Func<GameObject, string> shown)
    {
        GameObject g = t.gameObject;
        if (!OnScreen(t)) return;
        if (IsScreen(g))
        {
            screen = screen == null ? g.name : screen + "/" + g.name;
            var cls = g.GetComponents<MonoBehaviour>().Select(c => c.GetType().Name).Where(n => n.StartsWith("Panel_") || n.StartsWith("GUI_") || n == "GameUI" || n == "PanelSwitch");
            sb.Append("[").Append(screen).Append("] ").Append(string.Join(" ", cls)).Append(IsButton(g) ? " (click " + shown(g) + ")"
                : t.parent != null && IsButton(t.parent.gameObject) ? " (click " + shown(t.parent.gameObject) + ")" : "").Append('\n');
        }
        else if (screen != null)
        {
            NGUILabel label = g.GetComponent<NGUILabel>();
            if (label != null && label.enabled && label.text.Length > 0) sb.Append("  ").Append(g.name).Append(": ").Append(label.text.Replace("\n", " / ")).Append('\n');
            NGUIInput input = g.GetComponent<NGUIInput>();
            if (input != null) sb.Append("  input ").Append(shown(g)).Append(" = \"").Append(input.text).Append("\"\n");
            NGUICheckbox box = g.GetComponent<NGUICheckbox>();
            if (box != null) sb.Append("  checkbox ").Append(shown(g)).Append(box.isChecked ? " [x]" : " [ ]").Append('\n');
            NGUISlider slider = g.GetComponent<NGUISlider>();
            if (slider != null) sb.Append("  slider ").Append(g.name).Append(" ").Append(slider.sliderValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
            if (box == null && IsButton(g)) sb.Append("  button ").Append(shown(g)).Append(Enabled(g) ? "" : " (off)").Append('\n');
        }
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), screen, sb, shown);
    }
}
