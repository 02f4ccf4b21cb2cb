/*
 * Runs the PVE level map. It shows a big map of small-map markers and switches to a small-map
 * detail view through LevelCamera tweens. Start subscribes to MenuObject events and then runs
 * Init, InitCamera and StartCamera, in that order. Init builds one PveSmallArea per map ID under
 * the big area stored in TempData, and InitCamera passes that list to the camera. A marker click
 * stores SelectMapID and tweens the camera in. The start button leads through an optional plot
 * dialog, then an optional friend choice, and finally a CreateMissionGame request. Content panels
 * are hidden by moving them off screen, not by deactivating them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_PveLevel : MonoBehaviour
{
    /// <summary>
    /// Set by Panel_PvPStart before it loads this scene. StartCamera consumes the flag and clears
    /// it.
    /// </summary>
    public static bool      FastIntoMap = false;
    private LevelCamera     m_LevelCamera;

    //-------存放小地图的个数
    private List<PveSmallArea> m_SmallArea = new List<PveSmallArea>();
    //-------跳转相机是否结束
    private bool IsOverCamera;

    [SerializeField]
    private PurgeBtnItem m_DropPurgeItem;
    [SerializeField]
    private PveLevelDetailInfo m_PveLevelDetailInfo;           //显示OPEN A PACK，BUTTON和地图星星奖励和BOSS出现id
    [SerializeField]
    private PveLevelCreateCard m_PveLevelCreateCard;            //创建小地图的卡牌

    [SerializeField]
    private Transform m_LevelHolder;                           //放置大地图的背景图片
    [SerializeField]
    private PveSmallArea m_PrefabSmallArena;                   //小地图的预制件

    [SerializeField]
    private XUIButton m_SmallBack;                             //小地图返回大地图的Button
    [SerializeField]
    private XUIButton m_BigBackBtn;                            //大地图返回Home按钮

    [SerializeField]
    private GameObject m_BigContent;                           //大地图的AnchorLT
    [SerializeField]
    private GameObject m_SmallContent;                         //小地图的AnchorLT
    [SerializeField]
    private GameObject m_BigContentmapInfo;                    //大地图的显示信息 奖励一系列

    [SerializeField]
    private XUIButton m_StartBtn;
    [SerializeField]
    private NGUILabel m_AttackCount;

    [SerializeField]
    private PveAutoCardItem m_PveAutoCardItem;
    [SerializeField]
    private NGUILabel m_BigMapLevelName;
        
    /// <summary>
    /// Set by AreaClickDelegate. The plot, friend and mission-start steps all read it.
    /// </summary>
    private int SelectMapID;

    //---快速布阵引导
    private bool ShowCardDir = false;

    [SerializeField]
    private GameObject m_TipBackObj;

    private void Awake()
    {
    }

    private void Start()
    {
        InputManager.Instance.Register(IBigBackDelegate);
        // The attack count label starts at zero.
        m_AttackCount.text = string.Format(StringLoc.Loc("tCardDeckAtk"), 0);

        MenuObject.Instance.onAutoCard +=  onAutoCard;
        MenuObject.Instance.onSupperSweepMap += onSupperSweepMap;

        MenuObject.Instance.onSweepMap += onSweepMap;
        MenuObject.Instance.onPVEStartShowPopUp += OnPopUpEnergy;
        MenuObject.Instance.onPVEPurgeStartShowPopUp += OnPopUpEnergy;
        MenuObject.Instance.onLevelUp += onLevelUp;
        MenuObject.Instance.OnNoEnoughGold += OnNoEnoughGold;

        Init();
        InitCamera();
        StartCamera();
    }

    void OnDestroy()
    {
        InputManager.Instance.UnRegister(IBigBackDelegate);
        MenuObject.Instance.onSupperSweepMap -= onSupperSweepMap;
        MenuObject.Instance.onSweepMap -= onSweepMap;
        MenuObject.Instance.onAutoCard -= onAutoCard;
        MenuObject.Instance.onPVEStartShowPopUp -= OnPopUpEnergy;
        MenuObject.Instance.onPVEPurgeStartShowPopUp -= OnPopUpEnergy;
        MenuObject.Instance.onLevelUp -= onLevelUp;
        MenuObject.Instance.OnNoEnoughGold -= OnNoEnoughGold;
    }

    private void onSupperSweepMap(int mapID, vectorSweepReward reward, vectorSweepReward Sreward)
    {
        PanelManagerCtrl.ShowDialog("SweepReward_Dlg");
        // The last argument is 1 for a super sweep and 0 for a normal sweep, as in onSweepMap.
        PanelManagerCtrl.GetDialogComponent<Panel_SweepReward>("SweepReward_Dlg").Set(reward, Sreward,mapID,1);
    }
    private void onSweepMap(int mapID, vectorRewardItems reward, vectorRewardItems Sreward)
    {
        // The single reward lists are wrapped in vectorSweepReward, so that the same
        // Panel_SweepReward.Set call handles both sweep kinds.
        vectorSweepReward t_reward = new vectorSweepReward();
        t_reward.Add(reward);
        vectorSweepReward t_Sreward = new vectorSweepReward();
        t_Sreward.Add(Sreward);
        PanelManagerCtrl.ShowDialog("SweepReward_Dlg");
        PanelManagerCtrl.GetDialogComponent<Panel_SweepReward>("SweepReward_Dlg").Set(t_reward, t_Sreward,mapID,0);
    }

    #region 初始化
    private void Init()
    {
        m_SmallBack.AddClickDelegate(SmallBackDelegate);
        m_BigBackBtn.AddClickDelegate(BigBackDelegate);
        m_StartBtn.AddClickDelegate(StartBtnDelegate);

        // InitArea must fill m_SmallArea before InitCamera hands the list to LevelCamera.
        InitArea();
        HideAll();
        ShowBigMap();
        ShowTipsBack(false);
    }

    private void ShowTipsBack(bool flag)
    {
        NGUITools.SetActive(m_TipBackObj, flag);
    }

    private void InitArea()
    {
        #region 获取选择剧本ID
        // The big area ID is stored under "PveBigArena" in TempData by the scene that loaded this
        // one, for example Panel_PvPStart for Lost Island.
        int tBigArea = TempData.GlobalDatas.GetData<int>("PveBigArena");
        m_BigMapLevelName.text = DataManager.Instance.LevelData[tBigArea].Name;
        #endregion

        #region 获取该剧本下的小地图ID
        List<int> mapIDList = new List<int>();
        PlayerInfoDataTool.GetSomeBaseMapList(mapIDList, tBigArea);
        // Sorting makes the index passed to Set follow map ID order. For example, maps 10103,
        // 10101 and 10102 become indices 2, 0 and 1.
        mapIDList.Sort();
        #endregion

        #region 创建小地图
        m_SmallArea.Clear();
        for (int i = 0, max = mapIDList.Count; i < max; i++)
        {
            GameObject tObj = NGUITools.AddChild(m_LevelHolder.gameObject, m_PrefabSmallArena.gameObject);
            PveSmallArea m_SmallItem = tObj.GetComponent<PveSmallArea>();
            m_SmallItem.Set(mapIDList[i],i);
            m_SmallArea.Add(m_SmallItem);
        }

        //设置小地图按钮
        for (int i = 0; i < m_SmallArea.Count;i++)
        {
           m_SmallArea[i].GetComponent<XUIButton>().AddClickDelegate(AreaClickDelegate);
        }
        #endregion
    }

    /// <summary>
    /// 隐藏所有Content
    /// </summary>
    private void HideAll()
    {
        // Both contents are hidden by moving them to y -6000. The Show methods bring back only one
        // of them.
        m_BigContent.transform.localPosition = new Vector3(0, -6000, 0);
        m_SmallContent.transform.localPosition = new Vector3(0, -6000, 0);

        ShowTipsBack(false);
    }

    /// <summary>
    /// 显示大图Content
    /// </summary>
    private void ShowBigMap()
    {
        m_BigContent.transform.localPosition = new Vector3(0, 0, 0);
        ShowTipsBack(false);
    }

    /// <summary>
    /// 显示小地图Content
    /// </summary>
    private void ShowSmallMap()
    {
        m_SmallContent.transform.localPosition = new Vector3(0, 0, 0);
        ShowTipsBack(false);
    }

    /// <summary>
    /// 小地图返回大地图
    /// </summary>
    /// <param name="gObj"></param>
    private void SmallBackDelegate(GameObject gObj)
    {
        // Both contents stay off screen while the camera tweens. GotoBigMap shows the big map once
        // the tween finishes.
        HideAll();
        // m_LevelCamera is set by InitCamera at the end of Start. This handler and
        // AreaClickDelegate depend on it.
        TweenTransform tm = m_LevelCamera.IntoBigMap();
        tm.method = NGUITweener.Method.EaseOut;
        tm.onFinished += GotoBigMap;
    }

    /// <summary>
    /// 大图返回主菜单
    /// </summary>
    /// <param name="gObj"></param>
    private void BigBackDelegate(GameObject gObj)
    {
        IBigBackDelegate();
    }
    private void IBigBackDelegate()
    {
        Scene_Main.StartPanelName = "PVEHome_Panel";
        UIManager.LoadScene("Menu_Main");
    }

    private void ClickSD1(GameObject obj)
    {
        Debug.LogError("SD1");
    }

    private void ClickSD10(GameObject obj)
    {
        Debug.LogError("SD10");
    }

    /// <summary>
    /// 开始比赛
    /// </summary>
    /// <param name="gObj"></param>
    private void StartBtnDelegate(GameObject gObj)
    {
        // The story is shown when the map is new, has no star record, and has a story entry at ID
        // SelectMapID*10. For example, map 10201 uses story 102010.
        if (PlayerInfoDataTool.IsNewMap(SelectMapID) && !PlayerInfomation.Instance.MapStarInfo.ContainsKey(SelectMapID) && DataManager.Instance.StoryData.ContainsKey(SelectMapID*10))
        {
            PanelManagerCtrl.ShowDialog("Plot_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_Plot>("Plot_Dlg").LoadPlot(SelectMapID*10);
            PanelManagerCtrl.GetDialogComponent<Panel_Plot>("Plot_Dlg").onFinished += onPlotEnd;
        }
        else
        {
            // Skips the plot. The ID argument is not read by onPlotEnd.
            onPlotEnd(0);
        }
    }

    private void OnPopUpEnergy()
    {
        // Without the VIP privilege, a tip is shown. With it, a confirm popup asks whether to
        // spend money on buying hope.
        if (!PlayerInfoDataTool.FindVip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BuyHopeNum))
        {
            PlayerInfoDataTool.ShowTip(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BuyHopeNum);
        }
        else
        {
            string tStr = PlayerInfoDataTool.PoupUpVipBuyItemNeedMoney(PlayerInfoDataTool.VIPTYPE.eVIPTYPE_BuyHopeNum);
            PanelManagerCtrl.ShowConfirm(tStr,AddHopeNum); 
        }
       
    }

    private void onLevelUp()
    {
        PanelManagerCtrl.ShowDialog("LevelUp_Dlg");
    }

    private void AddHopeNum(PopupEndResult Result)
    {
        // A buy request is sent only when the popup ends with OK.
        if (Result == PopupEndResult.OK)
        {
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.BuyHopeReq());
        }
    }

    private void onPlotEnd(int id)
    {
        // Maps above 10103 open the friend chooser first. Maps 10103 and below start with no
        // friend, which sends an empty name.
        if (SelectMapID > 10103)
        {
            PanelManagerCtrl.ShowDialog("FriendChoose_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_FriendChoose>("FriendChoose_Dlg").onSelectFinish = onSelectFriend;
        }
        else
        {
            onSelectFriend(null);
        }
    }

    private void onSelectFriend(PlayerInfo info)
    {
        if (info != null)
            startGame(info.Account);
        else
            startGame(string.Empty);
    }

    private void startGame(string friendName)
    {
        PlayerInfomation.Instance.MapID = SelectMapID;

        PanelManagerCtrl.ShowWait();

        // For a new player, maps 10101, 10102 and 10103 start missions 10001, 10002 and 10003 with
        // no friend name. Last_MissionState still records the selected map ID.
        if (PlayerInfoDataTool.isNewPlay())
        {
            if (SelectMapID == 10101)
            {
                PlayerInfomation.Instance.MapID = 10001;
                PlayerInfomation.Instance.Last_MissionState = SelectMapID;
                CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CreateMissionGame(10001, string.Empty));
            }
            else if (SelectMapID == 10102)
            {
                PlayerInfomation.Instance.MapID = 10002;
                PlayerInfomation.Instance.Last_MissionState = SelectMapID;
                CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CreateMissionGame(10002, string.Empty));
            }
            else if (SelectMapID == 10103)
            {
                PlayerInfomation.Instance.MapID = 10003;
                PlayerInfomation.Instance.Last_MissionState = SelectMapID;
                CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CreateMissionGame(10003, string.Empty));
            }
            else
            {
                PlayerInfomation.Instance.Last_MissionState = SelectMapID;
                CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CreateMissionGame(SelectMapID,friendName));
            }
        }
        else
        {
            PlayerInfomation.Instance.Last_MissionState = SelectMapID;
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CreateMissionGame(SelectMapID,friendName));
        }
    }

    /// <summary>
    /// 点击了大地图上的小地图地标
    /// </summary>
    /// <param name="obj"></param>
    private void AreaClickDelegate(GameObject obj)
    {
        // This local m_SmallArea is the clicked marker's component, not the list field of the same
        // name.
        PveSmallArea m_SmallArea = obj.GetComponent<PveSmallArea>();
        SelectMapID = m_SmallArea.mapID;

        // Both contents are hidden before the camera zooms to the marker's position index.
        MenuObject.Instance.HideSmallArea();
        HideAll();
        TweenTransform tm = m_LevelCamera.IntoSmallMap(m_SmallArea.m_PositionIndex);
        tm.method = NGUITweener.Method.EaseOut;
        tm.onFinished += GotoSmallMap;
    }

    /// <summary>
    /// 跳转小地图的回调
    /// </summary>
    /// <param name="nTween"></param>
    private void GotoSmallMap(NGUITweener nTween)
    {
        // Removes the finished tween component. A new tween is created on each transition.
        Destroy(nTween);
        ShowSmallMap();

        // The three small-map widgets are filled with the selected map ID only after the camera
        // arrives.
        m_DropPurgeItem.Set(SelectMapID);
        m_PveLevelDetailInfo.Set(SelectMapID);
        m_PveLevelCreateCard.Set(SelectMapID);
    }

    /// <summary>
    /// 跳转大地图回调
    /// </summary>
    /// <param name="nTween"></param>
    private void GotoBigMap(NGUITweener nTween)
    {
        Destroy(nTween);
        ShowBigMap();

        // The small-map cards built by m_PveLevelCreateCard.Set are torn down on return.
        m_PveLevelCreateCard.DoDestroy();
    }


    #endregion

    #region 外部调用

    /// <summary>
    /// 初始化相机
    /// </summary>
    public void InitCamera()
    {
        // Needs a GameObject named "LevelCameraMain" with a LevelCamera component in the scene.
        m_LevelCamera = GameObject.Find("LevelCameraMain").GetComponent<LevelCamera>();
        m_LevelCamera.InitCamera(m_SmallArea);
    }

    public void StartCamera()
    {
        if (FastIntoMap)
        {
            FastIntoMap = false;

            HideAll();
            // With the flag set, the zoomed start plays as a tween, and OnFinishedInit runs when
            // the tween finishes.
            TweenTransform tm = m_LevelCamera.StartZoom(true);
            tm.method = NGUITweener.Method.EaseIn;
            tm.onFinished += OnFinishedInit;
        }
        else
        {
            // Without the flag, the camera starts without a tween callback, and initialization
            // finishes at once.
            m_LevelCamera.StartZoom(false);
            HideAll();
            OnFinishedInit();
        }
    }

    /// <summary>
    /// This overload matches the tween onFinished signature. It removes the tween and then runs the
    /// shared finish step.
    /// </summary>
    private void OnFinishedInit(NGUITweener nTween)
    {
        Destroy(nTween);
        OnFinishedInit();
    }

    private void OnFinishedInit()
    {
        ShowBigMap();
        IsOverCamera = true;
        m_LevelCamera.SetPosition(m_SmallArea);

        int tBigArea = TempData.GlobalDatas.GetData<int>("PveBigArena");

        // The back tip shows once when LastShowMatchState is set, the last mission's base ID
        // differs, and MissionState is at most 10301. The flag is then cleared.
        if (PlayerInfomation.Instance.LastShowMatchState && !PlayerInfoDataTool.MapBaseIdIsSome(PlayerInfomation.Instance.Last_MissionState) && PlayerInfomation.Instance.MissionState <= 10301)
        {
            ShowTipsBack(true);
            PlayerInfomation.Instance.LastShowMatchState = false;
        }

        // The new-friend coroutine starts only when AutoCard returns false. AutoCard returns true
        // for a new player or when the auto-card item is shown.
        if (!AutoCard())
        {
            StartCoroutine("ShowNewFriend");
        }
    }

    private bool AutoCard()
    {
        if (!PlayerInfoDataTool.isNewPlay())
        {
            int cardCount = 0;

            foreach (var v in PlayerInfomation.Instance.CardData)
            {
                CardInfo tCardInfo = v.Value;
                if (tCardInfo.CanEquip)
                {
                    cardCount++;
                }
            }

            // Uses deck index 1. It prompts when the deck holds 3 or fewer cards and more cards
            // can be equipped. For example, 2 slots filled and 4 equippable cards shows the item.
            if (PlayerInfomation.Instance.DeckData[1].CardSlot.Count <= 3 && cardCount > PlayerInfomation.Instance.DeckData[1].CardSlot.Count)
            {
                m_PveAutoCardItem.Show(true);
                m_PveAutoCardItem.UpdateState();
                return true;
            }

            return false;
        }
        // A new player never gets the auto-card prompt, and the true result still suppresses the
        // new-friend dialog.
        return true;
    }

    IEnumerator ShowNewFriend()
    {
        // Waits at least one frame, then until IsOverCamera is true, then another half second
        // before checking for a new friend.
        yield return null;
        while(!IsOverCamera)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        if (PlayerInfomation.Instance.NewFriend != null)
        {
            PanelManagerCtrl.ShowDialog("NewFriend_Dlg");
        }
    }

    private void onAutoCard()
    {
        // Re-evaluates the prompt when the event fires. The return value is ignored here.
        AutoCard();
    }

    /// <param name="flag"> TRUE:显示  False:隐藏 </param>
    public void ShowPanel(bool flag)
    {
        // Visibility is again set by position: 0 shows the panel and y -8000 hides it.
        if (flag)
        {
            transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            transform.localPosition = new Vector3(0, -8000, 0);
        }
    }

    /// <summary>
    /// 没有足够的金币；
    /// </summary>
    private void OnNoEnoughGold()
    {
        PlayerInfoDataTool.OnNoEnoughGold();
    }

    #endregion
}
