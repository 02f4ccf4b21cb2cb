/*
 * Drives the lost-island map screen. It builds one clickable small area per map in the group
 * stored under "PveBigArena", hands them to the scene's level camera, and switches between big and
 * small map views. The switch moves content containers down to y = -6000 and back, rather than
 * deactivating them. Clicking the area for the player's current lost island asks the server to
 * create a game; the create-OK event zooms the camera in and shows the small-map details. The
 * start button opens the team-card dialog, whose confirm sends the attack cards and a start
 * request.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_LostIslandLevel : MonoBehaviour
{
    /// <summary>
    /// Found by GameObject name in InitCamera, so the scene must contain "LevelCameraMain".
    /// </summary>
    LevelCamera m_LevelCamera;
    bool IsOverCamera;

    [SerializeField]
    Transform m_LevelHolder;

    [SerializeField]
    LostIslandSmallArea m_PrefabSmallArena;

    [SerializeField]
    XUIButton m_SmallBack;

    [SerializeField]
    XUIButton m_BigBackBtn;

    [SerializeField]
    GameObject m_BigContent;

    [SerializeField]
    GameObject m_SmallContent;

    [SerializeField]
    XUIButton m_StartBtn;

    [SerializeField]
    NGUILabel m_BigMapLevelName;

    [SerializeField]
    LostIslandDetailInfo m_LostIsLandInfo;

    [SerializeField]
    XUIButton m_Reset;

    int SelectMapID;

    bool ShowCardDir;

    int SelectPostition;

    List<PveSmallArea> m_SmallArea = new List<PveSmallArea>();

    /// <summary>
    /// Forwards to Panel_PveLevel's static flag, so both panels share one value. StartCamera
    /// consumes it by resetting it to false.
    /// </summary>
    public static bool FastIntoMap { get { return Panel_PveLevel.FastIntoMap; } set { Panel_PveLevel.FastIntoMap = value; } }

    void Start()
    {
        InputManager.Instance.Register(IBigBackDelegate);
        MenuObject.Instance.onCreateIslandGameOk += onCreateIslandGameOk;
        MenuObject.Instance.onGetIslandRewardResult += onGetIslandRewardResult;
        MenuObject.Instance.onResetLostIslandResultOK += onResetLostIslandResultOK;
        MenuObject.Instance.OnNoEnoughGold += OnNoEnoughGold;
        // Order matters: Init fills m_SmallArea before InitCamera passes the list to the camera,
        // and StartCamera then needs that camera.
        Init();
        InitCamera();
        StartCamera();
    }
    void OnDestroy()
    {
        InputManager.Instance.UnRegister(IBigBackDelegate);
        MenuObject.Instance.onCreateIslandGameOk -= onCreateIslandGameOk;
        MenuObject.Instance.onGetIslandRewardResult -= onGetIslandRewardResult;
        MenuObject.Instance.onResetLostIslandResultOK -= onResetLostIslandResultOK;
        MenuObject.Instance.OnNoEnoughGold -= OnNoEnoughGold;
    }
    void Init()
    {
        m_SmallBack.AddClickDelegate(SmallBackDelegate);
        m_BigBackBtn.AddClickDelegate(BigBackDelegate);
        m_StartBtn.AddClickDelegate(StartBtnDelegate);
        m_Reset.AddClickDelegate(ResetDelegate);

        InitArea();
        HideAll();
        ShowBigMap();
    }
    void InitArea()
    {
        // The group ID read from global temp data indexes LevelData for the title and selects
        // which maps get areas.
        int iMapGroupID = TempData.GlobalDatas.GetData<int>("PveBigArena");
        m_BigMapLevelName.text = DataManager.Instance.LevelData[iMapGroupID].Name;

        List<int> todoMapIDList = new List<int>();
        PlayerInfoDataTool.GetSomeBaseMapList(todoMapIDList, iMapGroupID);
        todoMapIDList.Sort();
        m_SmallArea.Clear();
        // The loop creates one area per map ID in sorted order. An empty
        // list creates none.
        for (int i = 0, imax = todoMapIDList.Count; i < imax; i++)
        {
            GameObject go = NGUITools.AddChild(m_LevelHolder.gameObject, m_PrefabSmallArena.gameObject);
            PveSmallArea sa = go.GetComponent<PveSmallArea>();
            // Each area gets its map ID and its index in the sorted list. The area's position
            // index later chooses the camera target in IntoSmallMap.
            sa.Set(todoMapIDList[i], i);
            m_SmallArea.Add(sa);
        }

        for (int i = 0; i < m_SmallArea.Count; i++)
        {
            m_SmallArea[i].GetComponent<XUIButton>().AddClickDelegate(AreaClickDelegate);
        }
    }
    void HideAll()
    {
        // Moving both containers 6000 units down hides them without deactivating them, so their
        // components keep running.
        m_BigContent.transform.localPosition = new Vector3(0, -6000, 0);
        m_SmallContent.transform.localPosition = new Vector3(0, -6000, 0);
    }
    void ShowBigMap()
    {
        m_BigContent.transform.localPosition = new Vector3(0, 0, 0);
    }
    void ShowSmallMap()
    {
        m_SmallContent.transform.localPosition = new Vector3(0, 0, 0);
    }

    #region BackBtn
    void SmallBackDelegate(GameObject gObj)
    {
        // Leaving the small map tells the server to quit the island game. The big map reappears
        // only when the camera tween finishes and calls GotoBigMap.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.QuitIslandGame());
        HideAll();
        TweenTransform tTweenTransform = m_LevelCamera.IntoBigMap();
        tTweenTransform.method = NGUITweener.Method.EaseOut;
        tTweenTransform.onFinished += GotoBigMap;
    }
    void BigBackDelegate(GameObject gObj)
    {
        IBigBackDelegate();
    }
    /// <summary>
    /// Registered with InputManager in Start, so that input and the big back button both run the
    /// same scene change.
    /// </summary>
    void IBigBackDelegate()
    {
        Scene_Main.StartPanelName = "PVPStart_Panel";
        UIManager.LoadScene("Menu_Main");
    }
    #endregion

    #region Reset
    void ResetDelegate(GameObject gObj)
    {
        ResetBtnInfo();
    }

    void ResetBtnInfo()
    {
        // Reset needs the lost-island reset VIP privilege; without it, only the tip is shown.
        if (!PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_LostIslandReset))
        {
            PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_LostIslandReset);
            return;
        }

        string needMoney = PlayerInfoDataTool.PoupUpVipBuyItemNeedMoney(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_LostIslandReset);
        // The confirm popup shows the cost string, and only an OK result sends the reset request.
        PanelManagerCtrl.ShowConfirm(needMoney, ResetLostIsland);
    }

    void ResetLostIsland(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ResetLostIsland());
        }
    }
    #endregion

    #region Start
    void StartBtnDelegate(GameObject gObj)
    {
        startGame();
    }

    void onPlotEnd(int id)
    {
        startGame();
    }

    void startGame()
    {
        // The chosen map ID is stored in player info before the team dialog opens.
        PlayerInfomation.Instance.MapID = SelectMapID;

        PanelManagerCtrl.ShowDialog("TeamCardSet_Dlg");
        Panel_TeamCardSet tPanel_TeamCardSet = PanelManagerCtrl.GetDialogComponent<Panel_TeamCardSet>("TeamCardSet_Dlg");
        // The dialog starts from an empty DeckInfo in lost-island mode, and its button event calls
        // back into SwapTeamCard.
        tPanel_TeamCardSet.Set(new DeckInfo());
        tPanel_TeamCardSet.SetLostIsland();
        tPanel_TeamCardSet.onButtondelegate += SwapTeamCard;
    }
    void SwapTeamCard(DeckInfo pDeckInfo)
    {
        PanelManagerCtrl.ShowWait();
        vectorPvPAttackCard data = new vectorPvPAttackCard();
        vectorSPvPFriendCard teamerdata = new vectorSPvPFriendCard();

        // Checks deck slots 0 to 3 and skips empty ones, so fewer than four cards can be sent.
        for (int i = 0; i < 4; i++)
        {
            if (pDeckInfo.GetCard(i) != null)
            {
                SPvPAttackCard attackData = new SPvPAttackCard();
                attackData.bagID = (byte)GameEnum.BAG_CARD;
                attackData.slot = (uint)pDeckInfo.GetCard(i).bagSlot;
                data.Add(attackData);
            }
        }

        // Attack cards are sent before the start request, in that order.
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SetIslandAttackCard(data));
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.StartIslandGame());
    }
    #endregion

    #region AreaClick
    void AreaClickDelegate(GameObject obj)
    {
        //检查是否已经领取宝藏
        if (PlayerInfomation.Instance.islandReward != 0)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetIslandRewardReq());
            return;
        }

        PveSmallArea tPveSmallArea = obj.GetComponent<PveSmallArea>();
        SelectMapID = tPveSmallArea.mapID;

        // SelectMapID is already overwritten here, but only the player's current lost island goes
        // on to the create request.
        if (SelectMapID != PlayerInfomation.Instance.LostIslandID)
        {
            return;
        }
        SelectPostition = tPveSmallArea.m_PositionIndex;
        RequestCreateIslandGame();
    }
    void onCreateIslandGameOk(vectorItemInfos cardVec)
    {
        // Fills the detail panel with the card list from the server for the selected map.
        m_LostIsLandInfo.Set(cardVec, SelectMapID);

        HideAll();
        // The camera zooms to the stored position, and the small map shows only when the tween
        // finishes.
        TweenTransform tTweenTransform = m_LevelCamera.IntoSmallMap(SelectPostition);
        tTweenTransform.method = NGUITweener.Method.EaseOut;
        tTweenTransform.onFinished += GotoSmallMap;
    }

    void onGetIslandRewardResult(vectorRewardItems rewardVec)
    {
        //刷新关卡
        for (int i = 0; i < m_SmallArea.Count; i++)
        {
            // Each area refreshes its state after the reward is claimed.
            m_SmallArea[i].UpdateInfo();
        }

        //弹出通用提示奖励面板
        PanelManagerCtrl.ShowDialog("RewardShow_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_RewardShow>("RewardShow_Dlg").Set(rewardVec);
    }

    void onResetLostIslandResultOK()
    {
        for(int i = 0; i < m_SmallArea.Count; i++)
        {
            // After a server-confirmed reset, every area is initialised again.
            m_SmallArea[i].Init();
        }
    }

    void RequestCreateIslandGame()
    {
        PanelManagerCtrl.ShowWait();
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CreateIslandGame());
    }

    #endregion

    #region MapMove
    void GotoSmallMap(NGUITweener nTween)
    {
        // Removes the finished tween component before showing the new view.
        Destroy(nTween);
        ShowSmallMap();
    }
    void GotoBigMap(NGUITweener nTween)
    {
        Destroy(nTween);
        ShowBigMap();
    }
    #endregion

    #region CameraMove
    public void InitCamera()
    {
        m_LevelCamera = GameObject.Find("LevelCameraMain").GetComponent<LevelCamera>();
        m_LevelCamera.InitCamera(m_SmallArea);
    }

    public void StartCamera()
    {
        // On fast entry, the flag is consumed and the zoom is animated with EaseIn, and the big
        // map appears when it ends. Otherwise the zoom starts without a tween callback and the big
        // map is shown at once.
        if (FastIntoMap == true)
        {
            FastIntoMap = false;
            HideAll();
            TweenTransform tTweenTransform = m_LevelCamera.StartZoom(true);
            tTweenTransform.method = NGUITweener.Method.EaseIn;
            tTweenTransform.onFinished += OnFinishedInit;
        }
        else
        {
            m_LevelCamera.StartZoom(false);
            HideAll();
            OnFinishedInit();
        }
    }

    void OnFinishedInit(NGUITweener nTween)
    {
        Destroy(nTween);
        OnFinishedInit();
    }

    void OnFinishedInit()
    {
        ShowBigMap();
        IsOverCamera = true;
        // The camera is positioned over the areas only after the intro has finished.
        m_LevelCamera.SetPosition(m_SmallArea);
    }
    #endregion

    public void ShowPanel(bool flag)
    {
        if (!flag)
        {
            // Hides the whole panel by moving it 6000 units down, the same way the content
            // containers are hidden.
            transform.localPosition = new Vector3(0, -6000, 0);
        }
        else
        {
            transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    void OnNoEnoughGold()
    {
        PlayerInfoDataTool.OnNoEnoughGold();
    }
}
