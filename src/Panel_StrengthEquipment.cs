/*
 * Shows the equipment evolve screen and sends the evolve request. Set stores an EquipmentInfo and
 * rebuilds the material slots with their effects, the coin cost, the current and next equipment
 * holders and the comparison view. The strengthen button finds the bag and slot, taken from the
 * owning card when the item is equipped, collects the filled material slots and sends an
 * EvolveEquip request. The server result arrives through onEvolveEquipResult, which plays a
 * coroutine animation and then reloads the evolved equipment through Set. Count, set while
 * building materials, tells the animation how many material slots to use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Panel_StrengthEquipment : MonoBehaviour
{
    /// <summary>
    /// When true, Back closes this dialog instead of returning to the equipment bag or card info
    /// panel.
    /// </summary>
    public bool ReturnType = false;
    [SerializeField]
    XUIButton m_Back;

    [SerializeField]
    NGUILabel m_NameEquipmentC;
    [SerializeField]
    NGUILabel m_NameEquipmentN;
    [SerializeField]
    EquipmentHolder m_HolderEquipmentC;
    [SerializeField]
    EquipmentHolder m_HolderEquipmentN;
    [SerializeField]
    ComporeEquipmentInfo m_ComporeEquipmentInfo;
    [SerializeField]
    List<MaterialItem> m_MaterialList;
    [SerializeField]
    XUIButton m_StrengthenBtn;
    [SerializeField]
    NGUILabel m_CostMoney;
    [SerializeField]
    List<GameObject> m_CenterVFXList;
    [SerializeField]
    Transform m_Holder;
    [SerializeField]
    PlayVfxItem m_PlayVFXItem01;
    [SerializeField]
    PlayVfxItem m_PlayVFXItem02;
    [SerializeField]
    List<GameObject> m_Obj;
    /// <summary>
    /// The equipment shown on screen; it is replaced by Set, including after each evolve result.
    /// </summary>
    EquipmentInfo m_EquipmentInfo;
    [SerializeField]
    List<GameObject> m_Effect = new List<GameObject>();
    [SerializeField]
    GameObject m_VFx1;
    [SerializeField]
    GameObject m_VFx2;
    [SerializeField]
    List<GameObject> m_VFxObj = new List<GameObject>();
    /// <summary>
    /// Number of evolve materials filled in by the last InitMaterial; AnimationCoroutine animates
    /// this many slots.
    /// </summary>
    private int Count;
    void Start()
    {
        InputManager.Instance.Register(BackDelegate);
        MenuObject.Instance.OnNoEnoughCoin += OnNoEnoughCoin;
        MenuObject.Instance.onEvolveEquipResult += onEvolveEquipResult;

        Panel_Top.Instance.ShowBottom(false);

        MenuObject.Instance.onCloseDlg += OnCloseDlg;
        Init();

    }

    void OnDestroy()
    {
        InputManager.Instance.UnRegister(BackDelegate);
        MenuObject.Instance.onEvolveEquipResult -= onEvolveEquipResult;
        MenuObject.Instance.OnNoEnoughCoin -= OnNoEnoughCoin;
        MenuObject.Instance.onCloseDlg -= OnCloseDlg;
    }

    /// <summary>
    /// This dialog closes itself on the close-dialog event only while the current scene is
    /// Menu_PveLevel.
    /// </summary>
    void OnCloseDlg()
    {
        if (UIManager.currentScene == "Menu_PveLevel")
        {
            PanelManagerCtrl.DestroyDialog(gameObject.name);
        }
    }

    /// <summary>
    /// The bag, slot and equipment slot from the result are passed to the animation, which uses
    /// them to fetch the evolved equipment when it ends.
    /// </summary>
    void onEvolveEquipResult(byte srcbagID, uint srcslot, int equipslot)
    {
       
        StartCoroutine(AnimationCoroutine(srcbagID, srcslot, equipslot));
    }

   

    void OnNoEnoughCoin()
    {
        PlayerInfoDataTool.OnNoEnoughCoinLinshi();
    }

    void Init()
    {
        m_StrengthenBtn.AddClickDelegate(StrengthenDelegate);
        m_Back.AddClickDelegate(BackDelegate);
    }

    /// <summary>
    /// With ReturnType set, the dialog is destroyed and the evolve selection dialog opens when the
    /// two counts for evolvable cards and team equipment add up to more than zero. Otherwise an
    /// unequipped item returns to the equipment bag with the bottom bar shown again, and an
    /// equipped item returns to its owner's card info.
    /// </summary>
    void BackDelegate()
    {
        if (ReturnType)
        {
            PanelManagerCtrl.DestroyDialog(gameObject.name);

            if (PlayerInfoDataTool.CanCardEvolveInTeam(GameEnum.ReturnMenuType.Menu_Main) +
                PlayerInfoDataTool.CanTeamEquipmentCanEvoolve(GameEnum.ReturnMenuType.Menu_Main) > 0)
            {
                PanelManagerCtrl.ShowDialog("SelectBagEvolve_Dlg");
            }

            return;
        }
        CardInfo tCardInfo = m_EquipmentInfo.OwnerCard;
        if (tCardInfo == null)
        {
            PanelManagerCtrl.BringIn("EquipmentBag_Panel", SwitchType.None);
            Panel_Top.Instance.ShowBottom(true);
        }
        else
        {
            PanelManagerCtrl.BringIn("CardInfoHome_Panel", SwitchType.None);
            PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").Set(tCardInfo);
        }
    }

    void BackDelegate(GameObject gObj)
    {
        BackDelegate();
    }

    /// <summary>
    /// An unequipped item is addressed by its own bag and slot with equipment slot 0. An equipped
    /// item uses the owner card's bag and slot, and the equipment slot is the key whose entry has
    /// the same ID; it stays 0 if none matches.
    /// </summary>
    void StrengthenDelegate(GameObject gObj)
    {
        PanelManagerCtrl.ShowWait();
        vectorInt tDeleteCards = new vectorInt();

        byte tBagID = 0;
        uint tGridID = 0;
        int tequipslot = 0;
        if (m_EquipmentInfo.OwnerCard == null)
        {
            tBagID = (byte)m_EquipmentInfo.BagID;
            tGridID = (uint)m_EquipmentInfo.bagSlot;
        }
        else
        {
            tBagID = (byte)m_EquipmentInfo.OwnerCard.BagID;
            tGridID = (uint)m_EquipmentInfo.OwnerCard.bagSlot;

            foreach (KeyValuePair<int, EquipmentInfo> tKeyValue in m_EquipmentInfo.OwnerCard.Equipments)
            {
                EquipmentInfo tEquipment = tKeyValue.Value;
                if (tEquipment.ID == m_EquipmentInfo.ID)
                {
                    tequipslot = tKeyValue.Key;
                }
            }
        }


        // Only filled material slots are sent, each by its m_Slot value.
        vectorInt tSrcs = new vectorInt();
        for (int i = 0; i < m_MaterialList.Count; i++)
        {
            if (m_MaterialList[i].IsEmpty())
            { 
                continue;
            }
            tSrcs.Add(m_MaterialList[i].m_Slot);
        }


        // For equipment in the main deck, the owner card's power is kept in OldPower before the
        // request; the animation ends by calling ShowCardPowerDlg for the same case.
        if (PlayerInfoDataTool.IsEquipInDeck(m_EquipmentInfo, GameEnum.ReturnMenuType.Menu_Main))
        {
            PlayerInfoDataTool.OldPower = m_EquipmentInfo.OwnerCard.Power;
           
        }
        Debug.LogError("srcbagID:"+tBagID +"srcslot:"+tGridID+"vectorInt:"+tSrcs.Count+"equipslot:"+tequipslot);
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.EvolveEquip(tBagID, tGridID, tSrcs, tequipslot));
    }

 

    public void Set(EquipmentInfo iEquipment)
    {
        m_EquipmentInfo = iEquipment;
        InitInfo();
    }
    /// <summary>
    /// ReturnType is set after Set has built the view, which does not read it.
    /// </summary>
    public void Set(EquipmentInfo cCardInfo, bool breturnType)
    {
        Set(cCardInfo);
        ReturnType = breturnType;
    }

    /// <summary>
    /// Materials come first because they reset Count and the material effects that the animation
    /// relies on.
    /// </summary>
    void InitInfo()
    {
        InitMaterial();
        InitCost();
        InitEquipmenteHolder();
        m_ComporeEquipmentInfo.Set(m_EquipmentInfo);
    }

    /// <summary>
    /// Activates effect slot tCount and adds two effects to it: m_VFx1 at its center and m_VFx2 at
    /// a fixed local offset and rotation for slots 0 to 3. Slots 1 and 3 are turned 180 degrees on
    /// Y to mirror slots 0 and 2. Both objects go into m_VFxObj so the next InitMaterial can
    /// destroy them.
    /// </summary>
    void InitVfxPos(int tCount)
    {
        NGUITools.SetActive(m_Effect[tCount], true);
        GameObject tGameObject = Instantiate(m_VFx1) as GameObject;
        tGameObject.transform.parent = m_Effect[tCount].transform;
        tGameObject.transform.localScale = new Vector3(256, 256, 1);
        tGameObject.transform.position = m_Effect[tCount].transform.position;
        tGameObject.transform.localPosition = new Vector3(0, 0, -2);
        m_VFxObj.Add(tGameObject);
        GameObject tGameObject1 = Instantiate(m_VFx2) as GameObject;
        tGameObject1.transform.parent = m_Effect[tCount].transform;
        tGameObject1.transform.localScale = new Vector3(40f, 40f, 40f);
        if (tCount == 0)
        {
            tGameObject1.transform.localPosition = new Vector3(54.8634f, 252.167f, 5);
            tGameObject1.transform.localRotation = Quaternion.Euler(0, 0, 62.70001f);
        }
        else if (tCount == 1)
        {
            tGameObject1.transform.localPosition = new Vector3(-61.47235f, 288.0554f, 5);
            tGameObject1.transform.localRotation = Quaternion.Euler(0, 180f, 62.70001f);
        }
        else if (tCount == 2)
        {
            tGameObject1.transform.localPosition = new Vector3(129.9f, 234.6896f, 5);
            tGameObject1.transform.localRotation = Quaternion.Euler(0, 0, 41.5f);
        }
        else if (tCount == 3)
        {
            
            tGameObject1.transform.localPosition = new Vector3(-144.4855f, 237.3183f, 5);
            tGameObject1.transform.localRotation = Quaternion.Euler(0, 180f, 41.5f);
        }
       
        m_VFxObj.Add(tGameObject1); 
    }

    /// <summary>
    /// Effects from the previous Set are destroyed and all effect slots hidden before the new
    /// materials are shown. Each EvolveMaterial entry maps an equipment ID to a count and fills the
    /// next material slot in order, so m_MaterialList and m_Effect need at least as many entries as
    /// the dictionary. With three entries, slots 0 to 2 are filled and Count becomes 3.
    /// </summary>
    void InitMaterial()
    {
        Count = 0;
        if (m_VFxObj.Count != 0)
        {
            for (int i = 0; i < m_VFxObj.Count; i++)
            {
                Destroy(m_VFxObj[i].gameObject);  
            }
            m_VFxObj.Clear();
        }
        EquipmentData tData = m_EquipmentInfo.Data;


        for (int i = 0; i < m_Effect.Count; i++)
        {
            NGUITools.SetActive(m_Effect[i], false);
        }
        int k = 0;
        foreach (KeyValuePair<int, int> keyValue in tData.EvolveMaterial)
        {
            int tEquipID = keyValue.Key;
            int tNumbers = keyValue.Value;

            NGUITools.SetActive(m_MaterialList[k].gameObject, true);

            m_MaterialList[k].Set(tEquipID, tNumbers);
            InitVfxPos(k);
            k++;
        }
        Count = k;


    }
    /// <summary>
    /// The coin cost is computed by PlayerInfoDataTool for this equipment and placed into the
    /// localized cost format.
    /// </summary>
    void InitCost()
    {
        EquipmentData tData = m_EquipmentInfo.Data;
        m_CostMoney.text = string.Format(StringLoc.Loc("tCostCoin"), PlayerInfoDataTool.NeedMoneyEvoloveEquipment(m_EquipmentInfo));
    }

    /// <summary>
    /// At maximum evolution this returns at once, so both holders and names keep what an earlier
    /// Set gave them. Otherwise the current item fills holder C, and holder N is built from the
    /// next evolve ID at the current level and then hidden. Each name is placed into the color
    /// format string returned for its equipment.
    /// </summary>
    void InitEquipmenteHolder()
    {
        if (m_EquipmentInfo.IsMaxEvolove)
        {
            return;
        }
        m_HolderEquipmentC.Set(m_EquipmentInfo);
        string tStrING = PlayerInfoDataTool.GetEquipmentNameColor(m_HolderEquipmentC.Equipment.Info);
        m_NameEquipmentC.text = string.Format(tStrING, m_HolderEquipmentC.Equipment.Info.Data.Name);
        m_HolderEquipmentN.Set(m_EquipmentInfo.Data.NextevolveID, m_EquipmentInfo.Level);
        NGUITools.SetActive(m_HolderEquipmentN.gameObject, false);
        string tStrING1 = PlayerInfoDataTool.GetEquipmentNameColor(m_HolderEquipmentN.Equipment.Info);
        m_NameEquipmentN.text = string.Format(tStrING1, m_HolderEquipmentN.Equipment.Info.Data.Name);
    }

    /// <summary>
    /// The camera stays locked from the first line until the last, so no camera input runs during
    /// the animation. For each of the Count materials, a copy of the slot is made under the
    /// matching m_Obj entry and the original slot is hidden. Slots 0 and 1 move to either side of
    /// the holder over 0.5 s, and slots 2 and 3 move to the holder's own position over 0.6 s,
    /// shrinking to half size before the copy is destroyed.
    /// </summary>
    IEnumerator AnimationCoroutine(byte srcbagID, uint srcslot, int equipslot)
    {
        CameraTool.Lock(true);
        yield return null;

        int i = 0;
        while (i < Count)
        {
            GameObject tGameObject = Instantiate(m_MaterialList[i].gameObject) as GameObject;
            
            tGameObject.transform.parent = m_Obj[i].gameObject.transform;
            tGameObject.transform.localScale = Vector3.one;
            tGameObject.transform.position = m_Obj[i].transform.position;
            tGameObject.transform.localPosition = Vector3.forward * -10f;
            NGUITools.SetActive(m_MaterialList[i].gameObject, false);

            if (i == 0)
            {
                Vector3 Ps = new Vector3(m_Holder.localPosition.x +153.4228f, m_Holder.localPosition.y , m_Holder.localPosition.z);
                TweenPosition.Begin(tGameObject, 0.5f, Ps);
                iTween.ScaleTo(tGameObject, iTween.Hash("scale", Vector3.one * 0.5f, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f));
                yield return new WaitForSeconds(0.5f);
                Destroy(tGameObject);
            }
            if (i == 1)
            {
                Vector3 Ps = new Vector3(m_Holder.localPosition.x - 146.5772f, m_Holder.localPosition.y , m_Holder.localPosition.z);
                TweenPosition.Begin(tGameObject, 0.5f, Ps);
                iTween.ScaleTo(tGameObject, iTween.Hash("scale", Vector3.one * 0.5f, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f));
                yield return new WaitForSeconds(0.5f);
                Destroy(tGameObject);
            }
            if (i == 2)
            {
                Vector3 Ps = new Vector3(m_Holder.localPosition.x + 453.4228f, m_Holder.localPosition.y, m_Holder.localPosition.z);
                TweenPosition.Begin(tGameObject, 0.6f, m_Holder.localPosition);
                iTween.ScaleTo(tGameObject, iTween.Hash("scale", Vector3.one * 0.5f, "easetype", iTween.EaseType.easeOutCubic, "time", 0.6f));
                yield return new WaitForSeconds(0.6f);
                Destroy(tGameObject);
            }
            if (i == 3)
            {
                Vector3 Ps = new Vector3(m_Holder.localPosition.x - 446.5772f, m_Holder.localPosition.y , m_Holder.localPosition.z);
                TweenPosition.Begin(tGameObject, 0.6f , m_Holder.localPosition);
                iTween.ScaleTo(tGameObject, iTween.Hash("scale", Vector3.one * 0.5f, "easetype", iTween.EaseType.easeOutCubic, "time", 0.6f));
                yield return new WaitForSeconds(0.6f);
                Destroy(tGameObject);
            }
            // Picks a random center effect for each material; with three effects and a value of
            // 0.7, 0.7 * 3 = 2.1 truncates to index 2.
            int tRandom = (int)(UnityEngine.Random.value * m_CenterVFXList.Count);
            GameObject tCenterFvx = Instantiate(m_CenterVFXList[tRandom]) as GameObject;
            tCenterFvx.transform.parent = m_Holder;
            tCenterFvx.transform.localScale = Vector3.one;
            tCenterFvx.transform.localPosition = Vector3.zero;
            tCenterFvx.transform.localPosition = Vector3.forward * -10f;
           
            i++;
        }

        // The closing sequence takes 0.5 + 0.6 + 0.8 = 1.9 s before the evolved equipment is
        // loaded.
        yield return new WaitForSeconds(0.5f);
        m_PlayVFXItem02.StartVfxDestroy(0.6f);
        yield return new WaitForSeconds(0.6f);
        m_PlayVFXItem01.StartVfx();
        yield return new WaitForSeconds(0.8f);
        // The evolved item is fetched again from the bag, slot and equipment slot in the result,
        // and Set rebuilds the whole view from it.
        EquipmentInfo tEquipmentInfo = PlayerInfoDataTool.GetEquipment(srcbagID, (int)srcslot, equipslot);
        Set(tEquipmentInfo);
        if (PlayerInfoDataTool.IsEquipInDeck(m_EquipmentInfo, GameEnum.ReturnMenuType.Menu_Main))
        {
            PlayerInfoDataTool.ShowCardPowerDlg(m_EquipmentInfo.OwnerCard);
        }
        CameraTool.Lock(false);
    }
}
