/*
 * Keeps every UI panel and dialog in two size-limited pools keyed by prefab name, and drives
 * navigation between them. Panels come from m_MenuPanels or are loaded from Resources on first
 * request; they are instantiated under this object and destroyed when released, or when a pool
 * overflows, starting with the least recently fetched. A stack of panel names records navigation:
 * BringIn moves to a new panel and destroys the previous instance while keeping its name, MoveBack
 * pops and rebuilds the one below, and Replace swaps the top. Dialog helpers show waits, confirms
 * and popups through the dialog pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 这个control用于控制管理所有的面板
/// </summary>
public class PanelManagerCtrl : MonoBehaviour
{
    private static PanelManagerCtrl m_Instance = null;
    /// <summary>
    /// Prefab names become pool keys and later instance names, so each name must be unique within
    /// its array; Dictionary.Add throws on a duplicate.
    /// </summary>
    public GameObject[] m_MenuPanels;
    public GameObject[] m_MenuDialogs;
    public GameObject m_BGObject;

    private PanelPooler<MonoBehaviour> panelPool;
    private PanelPooler<MonoBehaviour> dialogPool;
    /// <summary>
    /// Names queued for release; removeAfterDismiss empties it right after each push.
    /// </summary>
    private Stack<string> panelToRemove = new Stack<string>();
    private Stack<string> panelStack;
    /// <summary>
    /// Static, so one HideWait closes the wait dialog however many ShowWait calls came before it.
    /// </summary>
    private static bool isWaiting;
    private static bool isLoading;
    /// <summary>
    /// Holds the incoming panel between BringIn and the end of BringInCoroutine.
    /// </summary>
    private GameObject npanel;
    /// <summary>
    /// The position a panel takes when shown; BringIn sets it to zero.
    /// </summary>
    private Vector3 bringInPos;
    /// <summary>
    /// Switch animation done
    /// </summary>
    public static bool switchReady = false;

    /// <summary>
    /// One entry per name. The prefab stays for the life of the pool, while instance and obj are
    /// filled on creation and cleared by Deinit, so an entry can be reused after release.
    /// </summary>
    private class PanelData<ObjType> where ObjType : MonoBehaviour
    {
        public GameObject prefab;
        public GameObject instance;
        public ObjType obj;
        /// <summary>
        /// Counts gets since the entry was last created; Deinit resets it.
        /// </summary>
        public int rc;
        public PanelData()
        {
        }

        public void Init(GameObject objPrefab)
        {
            prefab = objPrefab;
            obj = null;
            instance = null;
            rc = 0;
        }

        public void Deinit()
        {
            if (instance != null)
            {
                GameObject.Destroy(instance);
            }
            rc = 0;
            instance = null;
            obj = null;
        }
    };

    private class PanelPooler<ObjType> where ObjType : MonoBehaviour
    {
        public GameObject root;
        private Dictionary<string, PanelData<ObjType>> pool;
        private List<string> genSeq;
        /// <summary>
        /// Upper bound on live instances before a get drains; objMax cannot go below poolMin.
        /// </summary>
        private int poolMax = 3;
        private int poolMin = 1;

        public PanelPooler(GameObject poolerRoot)
        {
            root = poolerRoot;
        }

        public int objMax
        {
            get { return poolMax; }
            set
            {
                // With poolMin 1, objMax = 6 stores 6, while objMax = 0 would store 1.
                if (value > poolMin)
                    poolMax = value;
                else
                    poolMax = poolMin;
            }
        }

        public int objMin
        {
            get { return poolMin; }
            set
            {
                // objMin is capped at the current poolMax; in Awake, objMax is already 6 when
                // objMin becomes 3.
                if (value > poolMax)
                    poolMin = poolMax;
                else
                    poolMin = value;
            }
        }

        private int poolSize
        {
            get { return genSeq.Count; }
        }

        /// <summary>
        /// Null array entries are skipped; the pool and order list are created on the first call
        /// only.
        /// </summary>
        public bool init(ref GameObject[] panelPrefabs)
        {
            if (pool == null)
            {
                pool = new Dictionary<string, PanelData<ObjType>>();
            }

            if (genSeq == null)
            {
                genSeq = new List<string>();
            }

            for (int i = 0, j = panelPrefabs.Length; i < j; i++)
            {
                if (panelPrefabs[i] != null)
                {
                    var panelInfo = new PanelData<ObjType>();
                    panelInfo.Init(panelPrefabs[i]);
                    pool.Add(panelPrefabs[i].name, panelInfo);
                }
            }
            return true;
        }

        public void Clear()
        {
            var panelNames = new List<string>(pool.Keys);
            foreach (var panelName in panelNames)
            {
                pool[panelName].Deinit();
            }
            genSeq.Clear();
            // Forces a full collection after destroying every instance.
            System.GC.Collect();
        }

        /// <summary>
        /// Release old objects that create at the very first, 
        /// notice that freqently use objects may exsisting in pool
        /// </summary>
        private void Drain()
        {
			LogManager.Log_Debug("Drain start");
            int count = 0;
            // When at least poolMax names are live, the oldest are released until poolMin remain:
            // with max 6, min 3 and 6 live, the first 3 in genSeq go. Otherwise only the oldest
            // one goes.
            int purgeSize = (genSeq.Count >= poolMax) ? (genSeq.Count - poolMin) : 1;
            while (count < purgeSize)
            {
                var panelName = genSeq[count];
                pool[panelName].Deinit();
                count++;
            }
            // Removing the released names after the loop keeps the loop's indexes stable.
            genSeq.RemoveRange(0, count);
        }

        public GameObject GetInstance(string panelName)
        {
            var ret = new PanelData<ObjType>();
            if (pool.TryGetValue(panelName, out ret))
            {
                if (ret.instance == null)
                {
                    // Room is made before the new instance is added to genSeq.
                    if (poolSize >= poolMax)
                    {
                        Drain();
                    }
                    ret.instance = GameObject.Instantiate(ret.prefab) as GameObject;
                    if (ret.instance)
                    {
                        // genSeq runs from least to most recently fetched, and Drain destroys from
                        // its front.
                        genSeq.Add(panelName);
                        ret.instance.name = panelName;
                        var mTrans = ret.instance.transform;
                        // Parented under the pool root with unit scale and the root's layer.
                        mTrans.parent = root.transform;

                        mTrans.localScale = Vector3.one;
                        ret.instance.layer = root.layer;
                        ret.obj = ret.instance.GetComponent<ObjType>();
                        ret.rc++;
                        pool[panelName] = ret;
                    }
                }
                else
                {
                    ret.rc += 1;
                    // A get on a live instance moves its name to the end of genSeq, so frequently
                    // fetched panels survive Drain.
                    var panelIndex = genSeq.FindIndex(s => s == panelName);
                    if (panelIndex >= 0)
                    {
                        genSeq.RemoveAt(panelIndex);
                    }
                    genSeq.Add(panelName);
                }
            }
            else
            {
                LogManager.Log_Error("Pool object not found: " + panelName);
            }
            return ret.instance;
        }

        /// <summary>
        /// Same flow as GetInstance, but it returns the ObjType component and loads unknown names
        /// from Resources.
        /// </summary>
        public ObjType GetObj(string panelName)
        {
            var ret = new PanelData<ObjType>();
            if (pool.TryGetValue(panelName, out ret))
            {
                if (ret.instance == null)
                {
                    if (poolSize >= poolMax)
                    {
                        // Lack of space. run a drain process
                        Drain();
                    }
                    ret.instance = GameObject.Instantiate(ret.prefab) as GameObject;
                    if (ret.instance)
                    {
                        genSeq.Add(panelName);
                        ret.instance.name = panelName;
                        var mTrans = ret.instance.transform;
                        mTrans.parent = root.transform;

                        mTrans.localScale = Vector3.one;
                        ret.instance.layer = root.layer;
                        ret.obj = ret.instance.GetComponent<ObjType>();
                        ret.rc++;
                        pool[panelName] = ret;
                    }
                }
                else
                {
                    ret.rc += 1;
                    var panelIndex = genSeq.FindIndex(s => s == panelName);
                    if (panelIndex >= 0)
                    {
                        genSeq.RemoveAt(panelIndex);
                    }
                    genSeq.Add(panelName);
                }
            }
            else
            {
                var path = "PanelSub/";
                // Names ending in _Panel load from Panels/ and anything else from PanelSub/; for
                // example, Wait_Dlg loads PanelSub/Wait_Dlg.
                if (panelName.EndsWith("_Panel"))
                {
                    path = "Panels/";
                }
                var objTmp = Resources.Load(path + panelName) as GameObject;
                if (objTmp != null)
                {
                    var pdTmp = new PanelData<ObjType>();
                    pdTmp.Init(objTmp);
                    pool.Add(panelName, pdTmp);
                    // With the loaded prefab added, the call recurses once and now takes the
                    // existing-entry path.
                    return GetObj(panelName);
                }
                else
                {
                    LogManager.Log_Error("Pool object not found: " + panelName);
                }
            }
            return ret.obj;
        }

        public void ReleaseObj(string panelName)
        {
            var ret = new PanelData<ObjType>();
            if (pool.TryGetValue(panelName, out ret))
            {
                // The entry stays in the pool with its prefab, so the next get instantiates a
                // fresh copy.
                pool[panelName].Deinit();
                genSeq.Remove(panelName);
            }
            else
            {
                LogManager.Log_Warn("Pool object not found or already released: " + panelName);
            }
        }
    };

    //////////
    // Panel sytle functions
    public static PanelManagerCtrl Instance
    {
        get
        {
            // Before Awake has run, this logs an error and returns null.
            if (m_Instance == null)
            {
                Debug.LogError("Singleton has not yet been instantiated.");
            }
            return m_Instance;
        }
    }

    public string CurPanelName
    {
        get;
        private set;
    }

    void Awake()
    {
        m_Instance = this;
        panelPool = new PanelPooler<MonoBehaviour>(gameObject);
        panelPool.init(ref m_MenuPanels);
        // Both pools keep up to 6 live instances and drain down to 3.
        panelPool.objMax = 6;
        panelPool.objMin = 3;

        dialogPool = new PanelPooler<MonoBehaviour>(gameObject);
        dialogPool.init(ref m_MenuDialogs);
        dialogPool.objMax = 6;
        dialogPool.objMin = 3;

        panelStack = new Stack<string>();
    }

    void Start()
    {
        // Notifies components on this object that the UI scene is ready; no receiver is required.
        SendMessage("OnUISceneLoad", SendMessageOptions.DontRequireReceiver);
    }

    public static MonoBehaviour GetPanel(string panelName)
    {
        return Instance.panelPool.GetObj(panelName);
    }

    public static T GetPanelComponent<T>(string panelName) where T : Component
    {
        // Goes through GetInstance, which does not load unknown names from Resources, unlike
        // GetPanel.
        return Instance.panelPool.GetInstance(panelName).GetComponent<T>();
    }

    public static MonoBehaviour GetDialog(string diaName)
    {
        return Instance.dialogPool.GetObj(diaName);
    }

    public static T GetDialogComponent<T>(string diaName) where T : Component
    {
        return Instance.dialogPool.GetInstance(diaName).GetComponent<T>();
    }

    /// <summary>
    /// Release all obj in pool and clean panelStack
    /// </summary>
    public static void ClearAll()
    {
		LogManager.Log_Info("Clear all");
        Instance.panelPool.Clear();
        Instance.dialogPool.Clear();
        Instance.panelStack.Clear();
    }

    public static MonoBehaviour CurrentPanel
    {
        get
        {
            // Reading this goes through GetObj, so it also marks the top panel as recently fetched
            // and recreates its instance if it had been released.
            if (Instance.panelStack.Count > 0)
                return Instance.panelPool.GetObj(Instance.panelStack.Peek());
            return null;
        }
    }

    public static string cachedPanel = string.Empty;

    /// <summary>
    /// 进入新的panel
    /// 原panel在回退栈保存
    /// </summary>
    /// <param name="panelName"></param>
    public static void BringIn(string panelName, SwitchType type = SwitchType.None)
    {
        // Compared by object name, which the pool sets to the panel name.
        if (CurrentPanel != null && panelName == CurrentPanel.name)
        {
            LogManager.Log_Error("Bring in the same panel twice is not allowed!");
            return;
        }
        // Locked here and unlocked at the end of BringInCoroutine.
        CameraTool.Lock(true);
        Instance.npanel = Instance.panelPool.GetObj(panelName).gameObject;
        Instance.bringInPos = Vector3.zero;
        // Parked 3000 units below until the coroutine moves it to bringInPos.
        Instance.npanel.transform.localPosition = Vector3.down * 3000f;
        Instance.StartCoroutine(Instance.BringInCoroutine(panelName, type));
        Instance.CurPanelName = panelName;
        // Only the first 10 characters are sent with PushNewUI.
        if (panelName.Length > 10) panelName = panelName.Substring(0, 10);
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.PushNewUI(panelName));
    }
    IEnumerator BringInCoroutine(string panelName, SwitchType type)
    {
        NGUICamera.selectedObject = null;
        if (type == SwitchType.Fade)
        {
            ShowDialog("PanelSwitch_Dlg");
            // Nothing here sets switchReady to true; the loop waits one frame at a time until it
            // is, then resets it for the next switch.
            while (!switchReady)
            {
                yield return null;
            }
            switchReady = false;
            // The previous top's instance is destroyed, but its name stays on panelStack, so
            // MoveBack can rebuild it.
            if (CurrentPanel != null && Instance.panelStack.Count > 0)
            {
                var last = Instance.panelStack.Peek();
                Instance.panelToRemove.Push(last);
                Instance.removeAfterDismiss();
            }
            npanel.transform.localPosition = bringInPos;
            // Fade waits 0.5 s after placing the new panel, Move waits 0.3 s, and None waits one
            // frame.
            yield return new WaitForSeconds(0.5f);
        }
        else if (type == SwitchType.Move)
        {
            ShowDialog("PanelSwitchM_Dlg");
            while (!switchReady)
            {
                yield return null;
            }
            switchReady = false;
            if (CurrentPanel != null && Instance.panelStack.Count > 0)
            {
                var last = Instance.panelStack.Peek();
                Instance.panelToRemove.Push(last);
                Instance.removeAfterDismiss();
            }
            npanel.transform.localPosition = bringInPos;
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            if (CurrentPanel != null && Instance.panelStack.Count > 0)
            {
                var last = Instance.panelStack.Peek();
                Instance.panelToRemove.Push(last);
                Instance.removeAfterDismiss();
            }
            npanel.transform.localPosition = bringInPos;
            yield return null;
        }
        LogManager.Log_Info("Bring In: " + panelName + "npanel:" + npanel);
        if (npanel != null)
        {
            // OnStart reaches the new panel and its children only after the panel is in place.
            npanel.BroadcastMessage("OnStart", SendMessageOptions.DontRequireReceiver);
            npanel = null;
        }
        // The name is pushed last, so during the transition CurrentPanel still returns the
        // previous panel.
        Instance.panelStack.Push(panelName);
        CameraTool.Lock(false);
        yield return null;
    }

    /// <summary>
    /// 进入新的panel
    /// </summary>
    /// <param name="panelName"></param>
    public static void Replace(string panelName)
    {
        NGUICamera.selectedObject = null;

        MonoBehaviour newObj = Instance.panelPool.GetObj(panelName);
        if (newObj != null)
        {
            LogManager.Log_Info("Bring In: " + panelName);
            if (Instance.panelStack.Count > 0)
            {
                // Unlike BringIn, the old name is popped, so MoveBack cannot return to it.
                MonoBehaviour oldObj = GetPanel(Instance.panelStack.Pop());
                Instance.panelToRemove.Push(oldObj.name);
                Instance.removeAfterDismiss();
            }
            Instance.panelStack.Push(panelName);
            //Bring In new panel
            newObj.transform.position = Vector3.zero;
        }
        else
        {
            LogManager.Log_Error("Bring in " + panelName + " failed, obj not found!");
        }
    }

    public static void MoveBack()
    {
        NGUICamera.selectedObject = null;
        LogManager.Log_Info("MoveBack. Current: " + (Instance.panelStack.Count > 0 ? Instance.panelStack.Peek() : string.Empty));
        if (Instance.panelStack.Count > 0)
        {
            MonoBehaviour curObj = GetPanel(Instance.panelStack.Pop());
            Instance.panelToRemove.Push(curObj.gameObject.name);
            Instance.removeAfterDismiss();

            //Bring In new panel
            if (Instance.panelStack.Count > 0)
            {
                // If the panel below was released, GetPanel recreates it from the prefab; it is
                // placed at bringInPos but gets no OnStart here.
                MonoBehaviour newObj = GetPanel(Instance.panelStack.Peek());
                newObj.transform.localPosition = Instance.bringInPos;
            }
        }
        LogManager.Log_Info("Current " + (Instance.panelStack.Count > 0 ? Instance.panelStack.Peek() : string.Empty));
    }


    /// <summary>
    /// Dialog control. Layer below panel
    /// Show additionla message and Popup
    /// </summary>
    /// <param name="diaName"></param>
    public static void ShowDialog(string diaName)
    {
        NGUICamera.selectedObject = null;
        var obj = Instance.dialogPool.GetObj(diaName).gameObject;
        // OnStart is broadcast a frame later, after callers such as ShowConfirm have configured
        // the dialog.
        Instance.StartCoroutine(Instance.ShowDialogCoroutine(obj));
        LogManager.Log_Info("Bring In: " + diaName);
        // Popup and Wait dialogs are not reported with PushNewUI; other names are cut to 10
        // characters.
        if (diaName.StartsWith("Popup") || diaName.StartsWith("Wait"))
            return;
        if (diaName.Length > 10) diaName = diaName.Substring(0, 10);
        CS_Main.Instance.g_commModule.SendMessage(ProtocolGame_SendRequest.PushNewUI(diaName));
    }

    IEnumerator ShowDialogCoroutine(GameObject dlg)
    {
        yield return null;
        if (dlg != null)
        {
            dlg.BroadcastMessage("OnStart", SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void DestroyDialog(string diaName)
    {
        NGUICamera.selectedObject = null;
        // GetObj runs first, and it instantiates the dialog if there is no live instance, before
        // the dialog is released.
        Instance.dialogPool.GetObj(diaName);
        Instance.panelToRemove.Push(diaName);
        Instance.removeAfterDismiss();
    }

    public static void DestroyPanel(string panelName)
    {
        NGUICamera.selectedObject = null;
        Instance.panelPool.GetObj(panelName);
        Instance.panelToRemove.Push(panelName);
        Instance.removeAfterDismiss();
    }

    /// <summary>
    /// 销毁面板池里的对象
    /// </summary>
    private void removeAfterDismiss()
    {
        while (panelToRemove.Count > 0)
        {
            var panelName = panelToRemove.Pop();
            LogManager.Log_Debug("Removing UI : " + panelName);
            // Routing is by name only: names ending in _Panel go to the panel pool and all others
            // to the dialog pool, whichever Destroy method queued them.
            if (panelName.EndsWith("_Panel"))
            {
                panelPool.ReleaseObj(panelName);
            }
            else
            {
                dialogPool.ReleaseObj(panelName);
            }
        }
    }

    public static void ShowWait()
    {
        // A timeout of -1 is passed unchanged to GUI_Wait.
        ShowWait(StringLoc.Loc("tWaiting"), -1);
    }

    public static void ShowWait(string text, int timeout = -1)
    {
        ShowDialog("Wait_Dlg");
        GetDialogComponent<GUI_Wait>("Wait_Dlg").Set(text, timeout, null);
        isWaiting = true;
    }

    public static void ShowWait(PopUpEndEvent funCallback)
    {
        ShowDialog("Wait_Dlg");
        GetDialogComponent<GUI_Wait>("Wait_Dlg").Set(StringLoc.Loc("tWaiting"), -1, funCallback);
        isWaiting = true;
    }

    public static void HideWait()
    {
        // Does nothing unless a ShowWait call has set isWaiting.
        if (isWaiting)
        {
            DestroyDialog("Wait_Dlg");
            isWaiting = false;
        }
    }

    public static void ShowConfirm(string text, PopUpEndEvent fun)
    {
        // Uses the localised OK and Cancel labels.
        ShowConfirm(text, StringLoc.Loc("OK"), StringLoc.Loc("Cancel"), fun);
    }

    public static void ShowConfirmAuto(PopUpEndEvent fun)
    {
        ShowDialog("PopupAuto_Dlg");
        GUI_PopUp b = GetDialogComponent<GUI_PopUp>("PopupAuto_Dlg");
        b.Show(fun);
    }

    public static void ShowConfirm(string text, string OKText, string cancelText, PopUpEndEvent fun)
    {
        ShowDialog("Popup_Dlg");
        // The component comes from the same pooled instance that ShowDialog just created or
        // reused.
        GUI_PopUp b = GetDialogComponent<GUI_PopUp>("Popup_Dlg");
        b.SetContentText(text);
        b.SetOkText(OKText);
        b.SetCancelText(cancelText);
        b.Show(fun);
    }

    public static void ShowWaitingConfirm(string text, int timeout, PopUpEndEvent fun)
    {
        ShowDialog("PopupWait_Dlg");
        GUI_PopUpWait b = GetDialogComponent<GUI_PopUpWait>("PopupWait_Dlg");
        b.SetContentText(text);
        b.SetCancelText(StringLoc.Loc("Cancel"));
        // The timeout goes to GUI_PopUpWait together with the cancel label.
        b.Set(StringLoc.Loc("Cancel"), timeout);
        b.Show(fun);
    }

    public static void ShowPopup(string text, PopUpEndEvent fun = null)
    {
        ShowPopup(text, StringLoc.Loc("OK"), fun);
    }

    public static void ShowPopup(string text, string OKText, PopUpEndEvent fun)
    {
        // The single-button popup uses PopupS_Dlg; fun may be null.
        ShowDialog("PopupS_Dlg");
        GUI_PopUp b = GetDialogComponent<GUI_PopUp>("PopupS_Dlg");
        b.SetContentText(text);
        b.SetOkText(OKText);
        b.Show(fun);
    }
}
