/*
 * Lets the player pick up to six experience cards to feed into a main card, shows their gold cost
 * and fragment totals, and sends the level-up request. Chosen slots travel through TempData keys:
 * IntoSelectCard stores the main card's slot and opens a selection panel, and on return Start
 * restores the main card while InitHolderDelgate reads the chosen slots into the holders. FindExp
 * fills the holders automatically within the experience the card can still gain before reaching
 * the player's level. When the server confirms, a coroutine spins the rings faster, flies an
 * effect from each holder to the main card and, if the level changed, shows the banner and a
 * result dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Panel_CardUpgrade : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_ExpNum;
    [SerializeField]
    private CardExpItem m_CardExpInfo;
    [SerializeField]
    private PlayVfxItem m_PlayVFXItem01;
    [SerializeField]
    private PlayVfxItem m_PlayVFXItem02;

    [SerializeField]
    private GameObject m_LevelupSuccess;
    [SerializeField]
    private Transform m_LevelupSuccessEnd;
    [SerializeField]
    private Transform m_LevelupSuccessStart;

    [SerializeField]
    private List<GameObject> m_CenterVFXList;
    [SerializeField]
    private List<Transform> m_TranList;
    [SerializeField]
    private Transform m_Holder;
    [SerializeField]
    private List<GameObject> m_Effect;

    /// <summary>
    /// Drives the ring rotation in Update; the animation raises it up to MaxSpeed and then sets it
    /// back to 1.
    /// </summary>
    public float InitSpeed;
    public float MaxSpeed;

    [SerializeField]
    private XUIButton m_BackBtn;
    [SerializeField]
    private XUIButton m_AutoChooseBtn;
    [SerializeField]
    private XUIButton m_UpgradeBtn;

    [SerializeField]
    private List<Cardholder> m_CardHolderList;
    [SerializeField]
    private Cardholder m_SelectHolder;

    [SerializeField]
    private NGUILabel m_CostUpgradeLab;
    [SerializeField]
    private Transform m_Ring1;
    [SerializeField]
    private Transform m_Ring2;

    /// <summary>
    /// Sum of the upgrade gold for every filled holder, rebuilt by InitCostMoney.
    /// </summary>
    private int m_NeedGold;
    private CardInfo m_CardInfo;

    [SerializeField]
    private XUIButton m_Exchangebtn;


    void Start()
    {
        Panel_Top.Instance.ShowBottom(false);

        MenuObject.Instance.onLevelUpCardOK += onLevelUpCardOK;
        MenuObject.Instance.OnNoEnoughCoin += OnNoEnoughCoin;
        MenuObject.Instance.onUpdateExpCard += InitCardExpNum;
        // The main card slot is stored by IntoSelectCard before the selection panel opens; it is
        // removed here so a later Start does not reuse it.
        if (TempData.GlobalDatas.HaveData("Panel_CardUpgrade_MainCardID"))
        {
            int cardID = TempData.GlobalDatas.GetData<int>("Panel_CardUpgrade_MainCardID");
            object o = TempData.GlobalDatas.RemoveData("Panel_CardUpgrade_MainCardID");
            if (PlayerInfomation.Instance.CardData.ContainsKey(cardID))
            {
                Set(PlayerInfomation.Instance.CardData[cardID]);
            }
        }
    }

    void Update()
    {
        // Rotation is scaled by deltaTime, so the rings turn at a rate independent of frame rate,
        // in opposite directions.
        m_Ring1.Rotate(0, 0, -12 * InitSpeed * Time.deltaTime);
        m_Ring2.Rotate(0, 0, 10 * InitSpeed * Time.deltaTime);
    }

    void OnDestroy()
    {
        MenuObject.Instance.onLevelUpCardOK -= onLevelUpCardOK;
        MenuObject.Instance.OnNoEnoughCoin -= OnNoEnoughCoin;
        MenuObject.Instance.onUpdateExpCard -= InitCardExpNum;
    }

    /// <summary>
    /// The experience display is first reset with an empty slot vector; InitHolderDelgate passes it
    /// the chosen slots again if any are waiting.
    /// </summary>
    public void Set(CardInfo cCardInfo)
    {
        m_CardInfo = cCardInfo;
        m_CardExpInfo.Set(m_CardInfo, new vectorInt());
        Init();
    }

    private void Init()
    {
       
        m_BackBtn.AddClickDelegate(BackDelegate);
        m_AutoChooseBtn.AddClickDelegate(AutoDelegate);
        m_UpgradeBtn.AddClickDelegate(UpgradeDelegate);
        m_Exchangebtn.AddClickDelegate(ExchangeDelegate);

        NGUITools.SetActive(m_LevelupSuccess, false);

        InitHolderDelgate();
        InitCostMoney();
        InitMainCard();
        InitCardExpNum();
    }

    /// <summary>
    /// Adds up FragmentCount for three fixed item IDs among the usable exp cards and shows each
    /// total after item icons 0, 1 and 2, e.g. an icon followed by "× 4".
    /// </summary>
    private void InitCardExpNum()
    {
        int sliverNum = 0;
        int yellowNum = 0;

        int blueNum = 0;
        List<CardInfo> expList = PlayerInfoDataTool.GetExpCardList(m_CardInfo);

        for (int i = 0, count = expList.Count; i < count; i++)
        {
            if (expList[i].ID == 4001100)
            {
                sliverNum += expList[i].FragmentCount;
            }

            if (expList[i].ID == 4002100)
            {
                yellowNum += expList[i].FragmentCount;
            }

            if (expList[i].ID == 4003100)
            {
                blueNum += expList[i].FragmentCount;
            }

        }

        string sind = GameEnum.ItemSmallIcon[0] + " " + '×' + " " + sliverNum;
        string yind = GameEnum.ItemSmallIcon[1] + " " + '×' + " " + yellowNum;
        string bind = GameEnum.ItemSmallIcon[2] + " " + '×' + " " + blueNum;
        m_ExpNum.text = sind + "     " + yind + "     " + bind;
    }

    private void InitMainCard()
    {
        if (m_CardInfo == null)
        {
            m_SelectHolder.MakeEmpty();
        }
        else
        {
            m_SelectHolder.Set(m_CardInfo);
        }
    }

    /// <summary>
    /// Each filled holder adds its card's upgrade gold; the text turns red when the total exceeds
    /// the player's coins, and is blank when nothing is selected.
    /// </summary>
    private void InitCostMoney()
    {
        m_NeedGold = 0;
        for (int i = 0; i < m_CardHolderList.Count; i++)
        {
            Cardholder ch = m_CardHolderList[i];
            if (ch.Card != null)
            {
                m_NeedGold += PlayerInfoDataTool.GetUpgradeNeedMoney(ch.Card.Info);
            }
        }
        string color = "[ffffff]";
        if (m_NeedGold > PlayerInfomation.Instance.Coin)
        {
            color = "[FF0000]";
        }
        if (m_NeedGold != 0)
        {
            m_CostUpgradeLab.text =
                string.Format(StringLoc.Loc("tCost"), m_NeedGold, color);
        }
        else
        {
            m_CostUpgradeLab.text = string.Empty;
        }
    }

    /// <summary>
    /// Reads the chosen slots once and then removes them, filling holders in order and emptying the
    /// rest; every slot in the vector must be a key in CardData or the lookup throws. Each holder
    /// click then opens the selection panel.
    /// </summary>
    private void InitHolderDelgate()
    {
        if (TempData.GlobalDatas.HaveData("CardBagSelect_slotVec"))
        {
            vectorInt data = TempData.GlobalDatas.GetData<vectorInt>("CardBagSelect_slotVec");
            object o = TempData.GlobalDatas.RemoveData("CardBagSelect_slotVec");

            for (int i = 0, count = m_CardHolderList.Count; i < count; i++)
            {
                if (i < data.Count)
                {
                    m_CardHolderList[i].Set(PlayerInfomation.Instance.CardData[(int)data[i]]);
                }
                else
                {
                    m_CardHolderList[i].MakeEmpty();
                }

            }
            m_CardExpInfo.Set(m_CardInfo, data);
        }
        for (int i = 0, count = m_CardHolderList.Count; i < count; i++)
        {
            m_CardHolderList[i].gameObject.GetComponent<XUIButton>().AddClickDelegate(IntoSelectCard);
        }
    }

    /// <summary>
    /// Flattens the exp card list so a card with 3 fragments appears three times, letting the same
    /// slot be picked more than once; passes 6, the same count FindExp caps its picks at.
    /// </summary>
    private void IntoSelectCard(GameObject gObj)
    {
        TempData.GlobalDatas.AddData("Panel_CardUpgrade_MainCardID", m_CardInfo.bagSlot);
        PanelManagerCtrl.BringIn("CardBagSelect_Panel");
        // 材料可以带不是自己的卡牌
        List<CardInfo> bagList = PlayerInfoDataTool.GetExpCardList();
        List<CardInfo> bagListEx = new List<CardInfo>();
        for (int i = 0; i < bagList.Count; i++)
        {
            for (int k = bagList[i].FragmentCount, j = 0; j < k; j++)
            {
                bagListEx.Add(bagList[i]);
            }
        }
        PanelManagerCtrl.GetPanelComponent<Panel_Cardbag_Select>("CardBagSelect_Panel").Set(6, "CardUpgrade_Panel", bagListEx);

    }


    void BackDelegate(GameObject gObj)
    {
        PanelManagerCtrl.BringIn("CardInfoHome_Panel");
        PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").Set(m_CardInfo);
    }

    void AutoDelegate(GameObject gObj)
    {
        FindExp();
    }

    /// <summary>
    /// Sorts by ascending ID and takes one entry per fragment until six slots are filled, with no
    /// experience limit; an empty result shows the max-level popup.
    /// </summary>
    void FindAutoCard()
    {
        // 获取卡牌
        List<CardInfo> l = PlayerInfoDataTool.GetExpCardList(m_CardInfo);
        l.Sort((CardInfo a, CardInfo b) =>
                   {
                       return a.ID.CompareTo(b.ID);
                   });
        vectorInt v = new vectorInt();
        int imax = 6;
        int amount = 0;

        for (int i = 0; i < l.Count; i++)
        {
            for (int j = 0; j < l[i].FragmentCount; j++)
            {
                if (amount < imax)
                {
                    v.Add(l[i].bagSlot);
                    amount++;
                }
            }
        }
        TempData.GlobalDatas.AddData("CardBagSelect_slotVec", v);
        InitHolderDelgate();
        InitCostMoney();
        if (v.Count == 0)
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("eItemError_Card_Maxlevel"));
        }
    }

    /// <summary>
    /// Sorts by descending ID and takes one entry per fragment while its Hp is below the remaining
    /// experience budget, up to six picks. With a budget of 500 and a card of Hp 200 holding 3
    /// fragments, two are taken (500 to 300 to 100) and the third is skipped.
    /// </summary>
    void FindExp()
    {
        List<CardInfo> l = PlayerInfoDataTool.GetExpCardList(m_CardInfo);
        vectorInt v = new vectorInt();
        l.Sort((CardInfo a, CardInfo b) =>
                   {
                       return b.ID.CompareTo(a.ID);
                   });
        int exp = CalMaxExp();
        int imax = 6;
        int amount = 0;

        for (int i = 0; i < l.Count; i++)
        {
            for (int j = 0; j < l[i].FragmentCount; j++)
            {
                if (amount < imax)
                {
                    CardInfo tinfo = l[i];
                    if (exp > tinfo.Hp)
                    {
                        exp -= tinfo.Hp;
                        v.Add(l[i].bagSlot);
                        amount++;
                    }


                }


            }
        }
        TempData.GlobalDatas.AddData("CardBagSelect_slotVec", v);
        InitHolderDelgate();
        InitCostMoney();
    }

    void UpgradeDelegate(GameObject gObj)
    {
        SureUpgrade(PopupEndResult.OK);
    }

    /// <summary>
    /// Builds a slot-to-count table from the holders, stops with a popup if it is empty or if the
    /// total experience would pass the player's level, and otherwise sends one entry per distinct
    /// slot.
    /// </summary>
    void SureUpgrade(PopupEndResult res)
    {

        if (res == PopupEndResult.OK)
        {
            Dictionary<int, int> tDictionary;
            tDictionary = new Dictionary<int, int>();
            CalCulateEatCard(tDictionary);

            if (tDictionary.Count == 0)
            {
                PanelManagerCtrl.ShowPopup(StringLoc.Loc("tSelectExpCardMoreOne"));
                return;
            }
            vectorInt tCardlist = new vectorInt();
            if (UpgradeMaxLevel())
            {
                return;
            }

            VectorItemSlotCount VIC = new VectorItemSlotCount();
            foreach (KeyValuePair<int, int> kvp in tDictionary)
            {
                SItemSlotCount s = new SItemSlotCount();
                s.slot = kvp.Key;
                s.count = kvp.Value;
                VIC.Add(s);
            }
            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.LevelUpCard((byte)m_CardInfo.BagID, (uint)m_CardInfo.bagSlot, VIC));
        }
    }

    // 是否已到达上限
    private bool UpgradeMaxLevel()
    {
        int level = m_CardInfo.Level;
        int totalExp = m_CardExpInfo.ClientAddTotalExp;
        int needExp = DataManager.Instance.ExpData[level];
        int thisexp = totalExp - (needExp - m_CardInfo.EXP);
        // 本身的升级可以满足
        if (thisexp >= 0)
        {
            level++;
        }

        // 看是否超过
        while (thisexp > 0)
        {
            needExp = DataManager.Instance.ExpData[level];
            thisexp -= needExp;
            if (thisexp > 0)
            {
                level++;
            }

        }

        if (level > PlayerInfomation.Instance.Level)
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("eItemError_Card_Maxlevel"));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the experience left before the card reaches the end of the player's level. With
    /// ExpData 100, 200, 300 for levels 1 to 3, a level 2 card with EXP 50 has 150; player level 3
    /// allows 600, giving 450.
    /// </summary>
    private int CalMaxExp()
    {
        int level = m_CardInfo.Level;
        int allexp = 0;
        for (int i = 1; i < level; i++)
        {
            allexp += DataManager.Instance.ExpData[i];
        }
        allexp += m_CardInfo.EXP;

        int mexpLev = PlayerInfomation.Instance.Level;
        int mexpAll = 0;
        for (int i = 1; i <= mexpLev; i++)
        {
            mexpAll += DataManager.Instance.ExpData[i];
        }
        return mexpAll - allexp;
    }

    /// <summary>
    /// Counts how many holders use each bag slot, so three holders showing the same slot give an
    /// entry of that slot with count 3.
    /// </summary>
    private void CalCulateEatCard(Dictionary<int, int> tEarCardList)
    {
        foreach (Cardholder cardholder in m_CardHolderList)
        {
            if (cardholder.Card != null)
            {
                if (tEarCardList.ContainsKey(cardholder.Card.Info.bagSlot))
                {
                    tEarCardList[cardholder.Card.Info.bagSlot]++;
                }
                else
                {
                    tEarCardList[cardholder.Card.Info.bagSlot] = 1;
                }
            }
        }
    }

    private void onLevelUpCardOK(int totalExp)
    {
        StartCoroutine(AnimationCoroutine(totalExp));
    }

    private void OnNoEnoughCoin()
    {
        PlayerInfoDataTool.OnNoEnoughCoin();
    }

    /// <summary>
    /// Locks the camera for the whole sequence and unlocks it at the end. The ring speed rises by
    /// 1.2 every 0.1 s, so from 1 to a MaxSpeed of 5 it takes four steps ending at 5.8.
    /// </summary>
    IEnumerator AnimationCoroutine(int totalExp)
    {
        yield return null;
        CameraTool.Lock(true);
        InitCardExpNum();
        AudioSource tAudioSource = UISoundManager.instance.Play("AutoUpgrade_Roll");

        while (InitSpeed < MaxSpeed)
        {
            InitSpeed += 1.2f;
            yield return new WaitForSeconds(0.1f);
        }

        float FlgTime = 0.5f;
        int SelectCardNum = 0;
        for (int i = 0; i < m_CardHolderList.Count; i++)
        {
            if (m_CardHolderList[i].Card != null)
            {
                SelectCardNum++;
            }
        }
        // The previous card info is kept so the level can be compared and both versions passed to
        // the result dialog.
        int tCardSlot = m_CardInfo.bagSlot;
        CardInfo OldC = m_CardInfo;
        m_CardInfo = PlayerInfomation.Instance.CardData[tCardSlot];
        // The experience bar animation lasts 0.5 s for each selected card, matching the per-holder
        // wait in the loop below.
        m_CardExpInfo.PlayAnimation(m_CardInfo, FlgTime * SelectCardNum, totalExp);
        for (int i = 0; i < m_CardHolderList.Count; i++)
        {
            if (m_CardHolderList[i].Card != null)
            {
                GameObject tGameObject = Instantiate(m_Effect[(int)(Random.value * m_Effect.Count)]) as GameObject;
                tGameObject.transform.parent = m_CardHolderList[i].transform;
                tGameObject.transform.localScale = Vector3.one;
                tGameObject.transform.position = m_CardHolderList[i].transform.position;
                tGameObject.transform.localPosition = Vector3.forward * -10;
                // Each effect follows a path through m_TranList at the holder's index, so that
                // list needs an entry for every holder index that can be filled.
                MoveTo(tGameObject, tGameObject.transform.position, m_SelectHolder.gameObject.transform.position, i);
                m_CardHolderList[i].MakeEmpty();
                yield return new WaitForSeconds(FlgTime);
                int tRandom = (int)(Random.value * m_CenterVFXList.Count);
                GameObject tCenterFvx = Instantiate(m_CenterVFXList[tRandom]) as GameObject;
                tCenterFvx.transform.parent = m_Holder;
                tCenterFvx.transform.localScale = Vector3.one;
                tCenterFvx.transform.localPosition = Vector3.zero;
                tCenterFvx.transform.localPosition = Vector3.forward * -10;
            }
        }

        yield return new WaitForSeconds(0.3f);

        if (tAudioSource != null)
        {
            // Destroys the AudioSource component returned by the roll sound, which stops that
            // sound.
            Destroy(tAudioSource);
        }

        yield return new WaitForSeconds(0.2f);

       
        // Holders are cleared whether or not the level changed; the banner, dialog and main card
        // refresh happen only on a level change.
        InitSpeed = 1;
        ClearCardList();

        

        if (m_CardInfo.Level != OldC.Level)
        {
            UISoundManager.instance.Play("AutoUpgrade_End");

            m_PlayVFXItem02.StartVfxDestroy(0.6f);
            
            NGUITools.SetActive(m_LevelupSuccess, true);
            TweenPosition.Begin(m_LevelupSuccess, 0.3f, m_LevelupSuccessEnd.localPosition);
            yield return new WaitForSeconds(0.3f);
            m_PlayVFXItem01.StartVfx();
            yield return new WaitForSeconds(0.2f);
            NGUITools.SetActive(m_LevelupSuccess, false);
            m_LevelupSuccess.transform.localPosition = m_LevelupSuccessStart.localPosition;
            PanelManagerCtrl.ShowDialog("CardUpgradeLevelUpResult_Dlg");
            PanelManagerCtrl.GetDialogComponent<Panel_CardUpgradeLevelUpResult>("CardUpgradeLevelUpResult_Dlg").Set(m_CardInfo, OldC);
            UpdateCard();
        }
        CameraTool.Lock(false);
    }

    private void ClearCardList()
    {

        for (int i = 0, count = m_CardHolderList.Count; i < count; i++)
        {
            m_CardHolderList[i].MakeEmpty();
        }
    }

    private void UpdateCard()
    {
        m_SelectHolder.MakeEmpty();

        if (m_CardInfo == null)
        {
            return;
        }

        int slot = m_CardInfo.bagSlot;
        m_CardInfo = PlayerInfomation.Instance.CardData[slot];
        m_SelectHolder.Set(m_CardInfo);
    }

    /// <summary>
    /// move gObj from tStart to targert point
    /// </summary>
    private void MoveTo(GameObject gObj, Vector3 tStart, Vector3 tEnd, int iIndex)
    {
        Vector3[] path = new Vector3[3];// Bezier 2
        path[0] = tStart;
        path[1] = m_TranList[iIndex].position;
        path[2] = tEnd;

        WhenChildlessDestroySelf whchild = gObj.AddComponent<WhenChildlessDestroySelf>();
        iTween.MoveTo(gObj, iTween.Hash("path", path, "time", 0.5f, "easetype", iTween.EaseType.linear));

       UISoundManager.instance.Play("AutoUpgrade_Spirit");
    }

    private void OnHit()
    {

    }

    private void ExchangeDelegate(GameObject obj)
    {
        string text = StringLoc.Loc("tExchangeExpCardConfirm");
        PanelManagerCtrl.ShowConfirm(text, ExchangeCard);
    }

    /// <summary>
    /// The exchange request is sent only on OK; other results just close the confirmation.
    /// </summary>
    void ExchangeCard(PopupEndResult Result)
    {
        if (Result == PopupEndResult.OK)
        {

            PanelManagerCtrl.ShowWait();
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.ExchangeExpCardReq());
        }
        return;
    }
}
