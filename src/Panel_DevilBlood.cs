/*
 * Drives the panel where a card is fed items whose data holds a stat attribute (keys 1, 2 and 3
 * feed the HP, attack and defence gains), shown in up to six bag slots. The chosen item IDs and
 * counts live in a dictionary shared through TempData under "DevilBloodData". The selection dialog
 * and auto-choose both write that dictionary, and Init reads it back into the slots. Pressing use
 * sends one request built from the bank-bag slots behind every filled slot. Only when MenuObject
 * raises onCardEnhanceOK does the coroutine animate the slots into the card, reload the card from
 * PlayerInfomation and clear the shared selection, while the two rings spin at a speed the
 * coroutine ramps up and resets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Panel_DevilBlood : MonoBehaviour
{
    #region UnityEditor控件
    [SerializeField]
    XUIButton m_BackBtn;
    [SerializeField]
    XUIButton m_UseBtn;
    [SerializeField]
    XUIButton m_AutoChooseBtn;

    [SerializeField]
    Cardholder m_SelectHolder;

    [SerializeField]
    Transform m_Ring1;
    [SerializeField]
    Transform m_Ring2;
    [SerializeField]
    PlayVfxItem m_PlayVFXItem01;
    [SerializeField]
    PlayVfxItem m_PlayVFXItem02;

    [SerializeField]
    List<GameObject> m_CenterVFXList;
    [SerializeField]
    List<Transform> m_TranList;
    [SerializeField]
    Transform m_Holder;

    [SerializeField]
    List<GameObject> m_Effect;

    [SerializeField]
    List<BagShowItem> m_BagItemList;

    [SerializeField]
    DevilBloodInfo m_DevilBloodInfo;

   
    #endregion
    #region Method
    /// <summary>
    /// Multiplier on the ring rotation in Update; the animation raises it by 1.2 every 0.1 s until
    /// it reaches MaxSpeed, then sets it back to 1.
    /// </summary>
    public float InitSpeed;
    public float MaxSpeed;
    CardInfo m_CardInfo;
    /// <summary>
    /// Selected item ID to count; it is replaced by the TempData dictionary when that key exists
    /// and cleared whenever the key is removed, so both stay in step.
    /// </summary>
    Dictionary<int, int> DevilBloodList = new Dictionary<int, int>();
    void Start()
    {
        m_BackBtn.AddClickDelegate(BackDelegate);
        m_UseBtn.AddClickDelegate(UseBtnDelegate);
        m_AutoChooseBtn.AddClickDelegate(AutoChooseDelegate);

        // Paired with the unsubscribe in OnDestroy so the singleton's event does not keep calling
        // into a destroyed panel.
        MenuObject.Instance.onCardEnhanceOK += On_EnhanceOK;
    }


    void OnDestroy()
    {
        MenuObject.Instance.onCardEnhanceOK -= On_EnhanceOK;
    }

    void Update()
    {
        // Rotation scales with InitSpeed, and the opposite signs turn the rings in opposite
        // directions; at InitSpeed 1 that is 12 and 10 degrees per second.
        m_Ring1.Rotate(0, 0, -12.0f * InitSpeed * Time.deltaTime);
        m_Ring2.Rotate(0, 0, 10.0f * InitSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Called by the confirm dialog and the bag-select panel; the current enhancements are kept as
    /// baselines so PlayLabelAnimation can count up from them item by item.
    /// </summary>
    public void Set(CardInfo info)
    {
        m_CardInfo = info;
        OldHp = m_CardInfo.HpEnhance;
        OldAtk = m_CardInfo.AtkEnhance;
        OldDef = m_CardInfo.DefEnhance;
        Init();
    }
    void Init()
    {
        // Order matters: the slots must be filled by InitBagItemList before the info view gets
        // DevilBloodList, since that call loads the list from TempData.
        InitHolderDelgate();
        InitMainCard();
        InitBagItemList();
        m_DevilBloodInfo.Set(m_CardInfo, DevilBloodList);
    }

    void InitMainCard()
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

    void InitBagItemList()
    {
        int i = 0;
        // Slots are filled in the dictionary's enumeration order, one entry per slot, so the
        // dictionary must not hold more entries than there are slots.
        if (TempData.GlobalDatas.HaveData("DevilBloodData"))
        {
            DevilBloodList = TempData.GlobalDatas.GetData<Dictionary<int, int>>("DevilBloodData");
            foreach (KeyValuePair<int, int> p in DevilBloodList)
            {
                m_BagItemList[i].Set(p.Key, p.Value);
                                    
                i++;
            }
        }
        // Every slot past the last filled one is emptied; with no stored selection, i stays 0 and
        // all slots are cleared.
        for (int j = i; j < m_BagItemList.Count; j++)
        {
            m_BagItemList[j].MakeEmpty();

        }
    }

    void InitHolderDelgate()
    {
        for (int i = 0, max = m_BagItemList.Count; i < max; i++)
        {
            m_BagItemList[i].gameObject.GetComponent<XUIButton>().AddClickDelegate(IntoSelectDevilBlood);
        }
    }
    #endregion

    #region Logic
    /// <summary>
    /// Handler for MenuObject's onCardEnhanceOK; the card's new values are read from
    /// PlayerInfomation only at the end of the animation.
    /// </summary>
    void On_EnhanceOK()
    {
        StartCoroutine(AnimationCoroutine());
    }

    //点击进入选择恶魔果实界面
    void IntoSelectDevilBlood(GameObject tObj)
    {
        // Six distinct item IDs is the limit for a selection. The card's bagSlot is left in
        // TempData so the bag-select panel and confirm dialog can find the card again.
        if (DevilBloodList.Count >= 6)
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tSelectMax"));
            return;
        }
        TempData.GlobalDatas.AddData("Panel_DevilBlood_MainCardID", m_CardInfo.bagSlot);
        PanelManagerCtrl.BringIn("DevilBloodBagSelect_Panel");
    }

    void BackDelegate(GameObject tObj)
    {
        // Leaving the panel discards the shared selection and the card key, so the next visit
        // starts with empty slots.
        PanelManagerCtrl.BringIn("CardInfoHome_Panel");
        PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").Set(m_CardInfo);

        if (TempData.GlobalDatas.HaveData("DevilBloodData"))
        {
            TempData.GlobalDatas.RemoveData("DevilBloodData");
            DevilBloodList.Clear();
        }
        if (TempData.GlobalDatas.HaveData("Panel_DevilBlood_MainCardID"))
        {
            TempData.GlobalDatas.RemoveData("Panel_DevilBlood_MainCardID");
           
        }
    }

    void AutoChooseDelegate(GameObject tObj)
    {
        // Auto-choose starts from an empty selection and refuses only when all three enhancements
        // already reach their caps, e.g. HpNoEquipment 1000 gives an HP cap of 450.
        if (TempData.GlobalDatas.HaveData("DevilBloodData"))
        {
            TempData.GlobalDatas.RemoveData("DevilBloodData");
            DevilBloodList.Clear();
        }
        if (m_CardInfo.HpEnhance >= (int)(m_CardInfo.HpNoEquipment * 0.45f)
            && m_CardInfo.AtkEnhance >= (int)(m_CardInfo.AtkNoEquipment * 0.45f)
            && m_CardInfo.DefEnhance >= (int)(m_CardInfo.DefNoEquipment * 0.45f))
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tUseDevilIsFull"));
            return;
        }

        InitAutoDevilBloodList();
        InitBagItemList();
        m_DevilBloodInfo.Set(m_CardInfo, DevilBloodList);
    }

    /// <summary>
    /// Fills DevilBloodList greedily, one stat at a time, going from IDs 20007–20009 to 20004–20006
    /// and then 20001–20003. For each owned item it adds units until the gain reaches the room left
    /// below the 45 percent cap.
    /// </summary>
    void InitAutoDevilBloodList()
    {
        // Room left per stat; zero or negative means every item for that stat is skipped.
        int HpNum = (int)(m_CardInfo.HpNoEquipment * 0.45f) - m_CardInfo.HpEnhance;
        int AtkNum = (int)(m_CardInfo.AtkNoEquipment * 0.45f) - m_CardInfo.AtkEnhance;
        int DefNum = (int)(m_CardInfo.DefNoEquipment * 0.45f) - m_CardInfo.DefEnhance;
        if (HpNum > 0)
        {
            if (PlayerInfomation.Instance.BankBagData.GetNum(20007) != 0)
            {
                int num = 0;
                int tNum = 0;
                UseItemData data = (UseItemData)DataManager.Instance.ItemData[20007];
                if (data.Attributes.ContainsKey(1))
                {
                    // Example: HpNum 250, attribute 100 per unit, five owned. num goes 1, 2, 3
                    // with tNum 100, 200, 300 and stops at 3 because 300 >= 250. HpNum becomes
                    // -50, so no later HP item is used. With fewer owned, the loop stops at the
                    // owned count and the rest carries to the next item.
                    while (num < PlayerInfomation.Instance.BankBagData.GetNum(20007) && tNum < HpNum)
                    {
                        num++;
                        tNum = data.Attributes[1] * num;
                    }
                    HpNum -= tNum;
                    DevilBloodList.Add(20007, num);
                }
                
            }
        }

        if (AtkNum > 0)
        {
            if (PlayerInfomation.Instance.BankBagData.GetNum(20008) != 0)
            {
                int num = 0;
                int tNum = 0;
                UseItemData data = (UseItemData)DataManager.Instance.ItemData[20008];
                if (data.Attributes.ContainsKey(2))
                {
                    while (num < PlayerInfomation.Instance.BankBagData.GetNum(20008) && tNum < AtkNum)
                    {
                        num++;
                        tNum = data.Attributes[2] * num;
                    }
                    AtkNum -= tNum;
                    DevilBloodList.Add(20008, num);
                }
            }
        }

        if (DefNum > 0)
        {
            if (PlayerInfomation.Instance.BankBagData.GetNum(20009) != 0)
            {
                int num = 0;
                int tNum = 0;
                UseItemData data = (UseItemData)DataManager.Instance.ItemData[20009];
                if (data.Attributes.ContainsKey(3))
                {
                    while (num < PlayerInfomation.Instance.BankBagData.GetNum(20009) && tNum < DefNum)
                    {
                        num++;
                        tNum = data.Attributes[3] * num;
                    }
                    DefNum -= tNum;
                    DevilBloodList.Add(20009, num);
                }
            }
        }

        if (HpNum > 0)
        {
            if (PlayerInfomation.Instance.BankBagData.GetNum(20004) != 0)
            {
                int num = 0;
                int tNum = 0;
                UseItemData data = (UseItemData)DataManager.Instance.ItemData[20004];
                if (data.Attributes.ContainsKey(1))
                {
                    while (num < PlayerInfomation.Instance.BankBagData.GetNum(20004) && tNum < HpNum)
                    {
                        num++;
                        tNum = data.Attributes[1] * num;
                    }
                    HpNum -= tNum;
                    DevilBloodList.Add(20004, num);
                }
            }
        }

        if (AtkNum > 0)
        {
            if (PlayerInfomation.Instance.BankBagData.GetNum(20005) != 0)
            {
                int num = 0;
                int tNum = 0;
                UseItemData data = (UseItemData)DataManager.Instance.ItemData[20005];
                if (data.Attributes.ContainsKey(2))
                {
                    while (num < PlayerInfomation.Instance.BankBagData.GetNum(20005) && tNum < AtkNum)
                    {
                        num++;
                        tNum = data.Attributes[2] * num;
                    }
                    AtkNum -= tNum;
                    DevilBloodList.Add(20005, num);
                }
            }
        }

        if (DefNum > 0)
        {
            if (PlayerInfomation.Instance.BankBagData.GetNum(20006) != 0)
            {
                int num = 0;
                int tNum = 0;
                UseItemData data = (UseItemData)DataManager.Instance.ItemData[20006];
                if (data.Attributes.ContainsKey(3))
                {
                    while (num < PlayerInfomation.Instance.BankBagData.GetNum(20006) && tNum < DefNum)
                    {
                        num++;
                        tNum = data.Attributes[3] * num;
                    }
                    DefNum -= tNum;
                    DevilBloodList.Add(20006, num);
                }
            }
        }

        if (HpNum > 0)
        {
            // This last group adds entries only while fewer than six are chosen, matching the
            // six-entry limit on manual selection.
            if ((PlayerInfomation.Instance.BankBagData.GetNum(20001) != 0) && (DevilBloodList.Count < 6))
            {
                int num = 0;
                int tNum = 0;
                UseItemData data = (UseItemData)DataManager.Instance.ItemData[20001];
                if (data.Attributes.ContainsKey(1))
                {
                    while (num < PlayerInfomation.Instance.BankBagData.GetNum(20001) && tNum < HpNum)
                    {
                        num++;
                        tNum = data.Attributes[1] * num;
                    }
                    HpNum -= tNum;
                    DevilBloodList.Add(20001, num);
                }
            }
        }

        if (AtkNum > 0)
        {
            if ((PlayerInfomation.Instance.BankBagData.GetNum(20002) != 0) && (DevilBloodList.Count < 6))
            {
                int num = 0;
                int tNum = 0;
                UseItemData data = (UseItemData)DataManager.Instance.ItemData[20002];
                if (data.Attributes.ContainsKey(2))
                {
                    while (num < PlayerInfomation.Instance.BankBagData.GetNum(20002) && tNum < AtkNum)
                    {
                        num++;
                        tNum = data.Attributes[2] * num;
                    }
                    AtkNum -= tNum;
                    DevilBloodList.Add(20002, num);
                }
            }
        }

        if (DefNum > 0)
        {
            if ((PlayerInfomation.Instance.BankBagData.GetNum(20003) != 0) && (DevilBloodList.Count < 6))
            {
                int num = 0;
                int tNum = 0;
                UseItemData data = (UseItemData)DataManager.Instance.ItemData[20003];
                if (data.Attributes.ContainsKey(3))
                {
                    while (num < PlayerInfomation.Instance.BankBagData.GetNum(20003) && tNum < DefNum)
                    {
                        num++;
                        tNum = data.Attributes[3] * num;
                    }
                    DefNum -= tNum;
                    DevilBloodList.Add(20003, num);
                }
            }
        }

        // An empty result shows a popup and leaves TempData untouched; otherwise the list is
        // stored so InitBagItemList, called next, reads it back.
        if (DevilBloodList.Count <= 0)
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tnotHaveFruit"));
        }
        else
        {
            TempData.GlobalDatas.AddData("DevilBloodData", DevilBloodList);
        }
    }

    /// <summary>
    /// The request lists source bank-bag slots, not item IDs: BankBagData.Get turns each filled
    /// slot's item ID and count into bag slot and count pairs, one request entry per pair.
    /// </summary>
    void UseBtnDelegate(GameObject tObj)
    {
        vectorSDevilFruitInfos tInfo = new vectorSDevilFruitInfos();
        for (int i = 0; i < m_BagItemList.Count; i++)
        {

            if (!m_BagItemList[i].IsEmpty)
            {
                Dictionary<int, int> slot = PlayerInfomation.Instance.BankBagData.Get(m_BagItemList[i].ItemID, m_BagItemList[i].ItemNum);

                foreach (KeyValuePair<int, int> p in slot)
                {
                    SDevilFruitInfo tData = new SDevilFruitInfo();
                    tData.srcbagID = (byte)GameEnum.BAG_BANK;
                    tData.srcslot = (uint)p.Key;
                    tData.count = (uint)p.Value;
                    tInfo.Add(tData);
                }
            }

        }

        // With nothing selected no request is sent; otherwise a wait indicator is shown and the
        // animation waits for onCardEnhanceOK.
        if (tInfo.Count != 0)
        {
            CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.UseDevilFruit(tInfo, (byte)m_CardInfo.BagID, (uint)m_CardInfo.bagSlot));
            PanelManagerCtrl.ShowWait("CardIntensity_Panel");

        }
        else
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tSelectDevilBloodMoreOne"));
        }
    }

    /// <summary>
    /// Sequence: one frame, the ring spin-up, then for each filled slot a trail effect and a 0.5 s
    /// pause before the centre effect and the stat count-up, then the closing effects. The camera
    /// stays locked from the start to the final unlock.
    /// </summary>
    IEnumerator AnimationCoroutine()
    {
        yield return null;

        CameraTool.Lock(true);

        float FlgTime = 0.5f;

        // Example: InitSpeed 1 and MaxSpeed 10 take eight steps (1, 2.2, … 10.6), about 0.8 s; if
        // InitSpeed already meets MaxSpeed there is no ramp.
        while (InitSpeed < MaxSpeed)
        {
            InitSpeed += 1.2f;
            yield return new WaitForSeconds(0.1f);
        }



        for (int i = 0; i < m_BagItemList.Count; i++)
        {
            if (!m_BagItemList[i].IsEmpty)
            {
                //拖尾特效
                GameObject tGameObject = Instantiate(m_Effect[(int)(UnityEngine.Random.value * m_Effect.Count)]) as GameObject;
                tGameObject.transform.parent = m_BagItemList[i].transform;
                tGameObject.transform.localScale = Vector3.one;
                tGameObject.transform.position = m_BagItemList[i].transform.position;
                tGameObject.transform.localPosition = Vector3.forward* (-10);
                // The trail follows a path through m_TranList[i], so m_TranList needs an entry for
                // every slot index.
                MoveTo(tGameObject, tGameObject.transform.position, m_SelectHolder.gameObject.transform.position,i);

                //大果子消失
                m_BagItemList[i].MakeEmpty();

                // Slots are handled one at a time, so the total wait grows by 0.5 s per filled
                // slot.
                yield return new WaitForSeconds(FlgTime);

                //中心特效
                int tRandom = (int)(UnityEngine.Random.value * m_CenterVFXList.Count);
                GameObject tCenterFvx = Instantiate(m_CenterVFXList[tRandom]) as GameObject;
                tCenterFvx.transform.parent = m_Holder;
                tCenterFvx.transform.localScale = Vector3.one;
                tCenterFvx.transform.localPosition = Vector3.zero;
                tCenterFvx.transform.localPosition = Vector3.forward * (-10);

                //数值变化动画
                PlayLabelAnimation(m_BagItemList[i].ItemID, m_BagItemList[i].ItemNum);


            }
           
        }

        yield return new WaitForSeconds(0.3f);
        InitSpeed = 1;

        m_PlayVFXItem02.StartVfxDestroy(0.6f);
        yield return new WaitForSeconds(0.6f);
        m_PlayVFXItem01.StartVfx();
        yield return new WaitForSeconds(0.2f);

        // The card is reloaded by its bag slot so later Set calls and the back button see the
        // enhanced values.
        int tCardSlot = m_CardInfo.bagSlot;
        m_CardInfo = PlayerInfomation.Instance.CardData[tCardSlot];

        // Clearing the selection here keeps the slots emptied during the animation empty.
        if (TempData.GlobalDatas.HaveData("DevilBloodData"))
        {
            TempData.GlobalDatas.RemoveData("DevilBloodData");
            DevilBloodList.Clear();
        }
      
        CameraTool.Lock(false);

    }

    //一次动画
    void PlayLabelAnimation(int id,int tCount)
    {
        // Adds this item's per-unit gain times tCount to the running baseline for its stat and
        // animates from old to new; the baseline then advances. Example: OldHp 200 plus 3 units of
        // 100 animates 200 to 500, and the next HP item counts up from 500. Only the first of
        // attributes 1, 2, 3 found is used.
        if (m_CardInfo == null)
        {
            return;
        }
        int CardSlot = m_CardInfo.bagSlot;
        CardInfo info = PlayerInfomation.Instance.CardData[CardSlot];
        UseItemData data = (UseItemData)DataManager.Instance.ItemData[id];
        if (data.Attributes.ContainsKey(1))
        {
            NewHp = OldHp + data.Attributes[1]*tCount;
            m_DevilBloodInfo.PlayAnimation("HP", OldHp, NewHp);
            OldHp = NewHp;
        }
        else if (data.Attributes.ContainsKey(2))
        {
            NewAtk = OldAtk + data.Attributes[2] * tCount;
            m_DevilBloodInfo.PlayAnimation("Atk", OldAtk, NewAtk);
            OldAtk = NewAtk;
        }
        else if (data.Attributes.ContainsKey(3))
        {
            NewDef = OldDef + data.Attributes[3] * tCount;
            m_DevilBloodInfo.PlayAnimation("Def", OldDef, NewDef);
            OldDef = NewDef;
        }

    }

    void MoveTo(GameObject gObj, Vector3 tStart, Vector3 tEnd,int iIndex)
    {
        // Three-point path from the slot, through that slot's waypoint, to the card holder,
        // covered linearly in 0.5 s to match the coroutine's FlgTime wait.
        Vector3[] path = new Vector3[3];
        path[0] = tStart;
        path[1] = m_TranList[iIndex].position;
        path[2] = tEnd;
        WhenChildlessDestroySelf comp = gObj.AddComponent<WhenChildlessDestroySelf>();
        iTween.MoveTo(gObj, iTween.Hash("path", path,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear));
    }
    /// <summary>
    /// Running stat values for the label animation, seeded by Set and advanced by
    /// PlayLabelAnimation.
    /// </summary>
    int OldHp, NewHp, OldAtk, NewAtk, OldDef, NewDef;
    #endregion

}
