/*
 * Drives the card evolution screen. Set fills the main card, its active skill, the material slots,
 * a stat comparison and the coin cost from the card's evolve data. The advance button sends an
 * evolve request with the card's bag slot and the filled material slots. The success event plays a
 * material-absorbing animation, shows the result dialog, then redisplays the screen for the
 * evolved card. Back destroys the dialog and reports the current card through onReturn. A
 * not-enough-coin event is passed to the shared handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_CardAdvanced : MonoBehaviour 
{

	#region UI
    [SerializeField] BagShowItem m_ItemPrefab;
	
	[SerializeField] XUIButton m_BackBtn;
	
	[SerializeField] XUIButton m_AdvanceBtn;
	
	[SerializeField] NGUILabel m_CostMoney;
	
	[SerializeField] List<Material01Item> m_MaterialList;
	
	[SerializeField] Cardholder m_MainHolder;
	
	[SerializeField] ComporeCardInfo m_ComporeCardInfo;
	
	[SerializeField] NGUILabel m_ActiverSkillText;

    [SerializeField] Transform m_Holder;

    [SerializeField] PlayVfxItem m_PlayVFXItem01;

    [SerializeField] PlayVfxItem m_PlayVFXItem02;

    [SerializeField] PlayVfxItem m_PlayVFXItem03;

    [SerializeField] GameObject m_VfxEndHolder;
	#endregion
	
	#region DATA 
	
	CardInfo m_CardInfo;
	
	public delegate void OnVoidReturn(CardInfo pCardInfo);
	/// <summary>
	/// Raised on back with the card held at that moment; after a successful evolve, that is the
	/// evolved card.
	/// </summary>
	public event OnVoidReturn onReturn;
	#endregion
	
	// Use this for initialization
	void Start () 
	{
        InputManager.Instance.Register(BackDelegate);
        Panel_Top.Instance.ShowBottom(false);
		MenuObject.Instance.onCardEvolveOK += onCardEvolveOK;
		MenuObject.Instance.OnNoEnoughCoin += OnNoEnoughCoin;
		MenuObject.Instance.onCloseDlg += onCloseDlg;
		Init();	
	}
	void OnDestroy()
	{
        InputManager.Instance.UnRegister(BackDelegate);
		MenuObject.Instance.onCardEvolveOK -= onCardEvolveOK;
		MenuObject.Instance.OnNoEnoughCoin -= OnNoEnoughCoin;
		MenuObject.Instance.onCloseDlg -= onCloseDlg;
	}

	void onCloseDlg()
	{
		PanelManagerCtrl.DestroyDialog(gameObject.name);
		// When closed in the PvE level scene, the level panel is told to show itself again.
		if (UIManager.currentScene == "Menu_PveLevel")
        {
		    Panel_PveLevel pveLevelPanel = PanelManagerCtrl.GetPanelComponent<Panel_PveLevel>("PveLevel_Panel");
			pveLevelPanel.ShowPanel(true);
        }
	}
	
	void Init()
	{				
		m_BackBtn.AddClickDelegate(BackDelegate);
		m_AdvanceBtn.AddClickDelegate(AdvanceDelegate);
	}

    public void onCardEvolveOK()
    {
        StartCoroutine(AnimationCoroutine());
    }
	
	void OnNoEnoughCoin()
	{
		PlayerInfoDataTool.OnNoEnoughCoinLinshi();
	}
	
	
	
	public void Set(CardInfo cCardInfo)
	{
		m_CardInfo = cCardInfo;
		InitInfo();
	}
	
	void InitInfo()
	{
		InitMainCard();		
		CreateItem(m_CardInfo.ID);
		m_ComporeCardInfo.Set(m_CardInfo);
		InitCost(m_CardInfo.ID);
	}
	
	void InitMainCard()
	{
		if(m_CardInfo == null )
		{
			m_MainHolder.MakeEmpty();
			return;
		}
		m_MainHolder.Set(m_CardInfo);
		InitActiveSkill();
	}
	
	void InitActiveSkill()
	{
		// Integer division of the first skill entry picks an index into the card's own skill list.
		// For example, 205 / 100 gives index 2, and that entry's ID is then looked up.
		int tSkillID = m_CardInfo.Data.Skill[0]/100;
		tSkillID = m_CardInfo.Skill[tSkillID].ID;			
		if(DataManager.Instance.SkillData.ContainsKey(tSkillID))
		{
			string tSkillName= DataManager.Instance.SkillData[tSkillID].Name;
			string tSkillDes = DataManager.Instance.SkillData[tSkillID].Des;
			// Only the skill name is shown. An ID missing from the skill data shows the localized
			// "nothing" text instead.
			m_ActiverSkillText.text = string.Format(StringLoc.Loc("tActiverSkill1"),tSkillName);
		}
		else
		{
			m_ActiverSkillText.text = string.Format(StringLoc.Loc("tActiverSkill1"),StringLoc.Loc("tNothing"));
		}		
	}

    void CreateItem(int CardID)
    {
        // All slots are cleared first, so a card without evolve data shows every slot empty.
        for (int i = 0; i < m_MaterialList.Count; i++)
        {
            m_MaterialList[i].MakeEmpty();
        }

        EvoloveStoneData tESD = PlayerInfoDataTool.GetEvoloveStoneData(CardID);
        if (tESD == null)
        {
            return;
        }

        // Slot 0 always holds the shard requirement and slots 1 to 4 the other materials, so the
        // list needs at least five entries.
        CreateSingleItem(m_MaterialList[0], tESD.NeedShard, tESD.NeedShardNum);
        CreateSingleItem(m_MaterialList[1], tESD.Evolvematerial1, tESD.Num1);
        CreateSingleItem(m_MaterialList[2], tESD.Evolvematerial2, tESD.Num2);
        CreateSingleItem(m_MaterialList[3], tESD.Evolvematerial3, tESD.Num3);
        CreateSingleItem(m_MaterialList[4], tESD.Evolvematerial4, tESD.Num4);
    }

    void CreateSingleItem(Material01Item pMI, int pID, int pNum)
    {
        // An ID of 0 or a count of zero or less leaves the slot empty.
        if (pID == 0 || pNum <= 0)
        {
            pMI.MakeEmpty();
        }
        else
        {
            pMI.Set(pID, pNum);
        }
    }

	void InitCost(int CardID)
	{
		EvoloveStoneData tESD = PlayerInfoDataTool.GetEvoloveStoneData(CardID);
		if(tESD == null )
		{
			// Without evolve data the cost label keeps its previous text.
			return;
		}
		int tCost = tESD.COST;
		m_CostMoney.text = string.Format(StringLoc.Loc("tCostCoin"),tCost);
	}
	
	void BackDelegate(GameObject obj)
	{
		BackDelegate();		
	}
	
	void BackDelegate()
	{
		PanelManagerCtrl.DestroyDialog(gameObject.name);	
		if(onReturn!= null)
		{
			onReturn(m_CardInfo);
		}
	}
	
	void AdvanceDelegate(GameObject obj)
	{
		// Records the power before the request, while m_CardInfo still holds the pre-evolution
		// card.
		PlayerInfoDataTool.OldPower = m_CardInfo.Power;
		vectorInt tVecInt = new vectorInt();
		// Starts at 1 because slot 0 is the shard, which is sent separately.
		for(int i=1;i<m_MaterialList.Count ;i ++)
		{
			Material01Item tM = m_MaterialList[i];
			if(tM != null && !tM.IsEmpty())
			{
				tVecInt.Add(tM.m_Slot);
			}		
		}
		// -1 marks "no shard". Cast to uint in the default unchecked context, it becomes
		// uint.MaxValue.
		int tSlot= -1;
		if(m_MaterialList[0] != null && !m_MaterialList[0].IsEmpty())
		{
			tSlot = m_MaterialList[0].m_Slot;
		}
        PanelManagerCtrl.ShowWait();
		CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.EvolveCard((uint)m_CardInfo.bagSlot,(uint)tSlot,tVecInt));
	}

    IEnumerator AnimationCoroutine()
    {
        // The camera stays locked for the whole animation and is released at the end.
        CameraTool.Lock(true);
        yield return null;
        for (int i = 0,imax=m_MaterialList.Count; i < imax; i++)
        {

            var tM = m_MaterialList[i];

            // Empty slots are skipped. Each filled slot spawns a copy of the item prefab showing
            // that material's ID.
            if (tM != null && tM.IsEmpty())
            {
                continue;
            }

            GameObject tObj = NGUITools.AddChild(m_MaterialList[i].gameObject, m_ItemPrefab.gameObject);
            tObj.GetComponent<BagShowItem>().Set(m_MaterialList[i].m_NeedID, 0);

            Vector3[] tPath = new Vector3[2];
            tPath[1] = m_VfxEndHolder.transform.position;
            tPath[0] = m_MaterialList[i].transform.position;

            // The copy shrinks to half size and flies to the effect point over 0.5 seconds. The
            // burst starts at 0.45 seconds and the copy is destroyed at 0.5, so materials are
            // absorbed one after another.
            iTween.ScaleTo(tObj, iTween.Hash("scale", Vector3.one * 0.5f, "easetype", iTween.EaseType.easeOutCubic, "time", 0.5f));
            iTween.MoveTo(tObj, iTween.Hash("path", tPath, "time", 0.5f, "easetype", iTween.EaseType.linear));
            UISoundManager.instance.Play("Evolve-Start");
            yield return new WaitForSeconds(0.45f);

            m_PlayVFXItem01.StartVfx();
            yield return new WaitForSeconds(0.05f);
            Destroy(tObj);
        }
        yield return new WaitForSeconds(0.1f);
        m_PlayVFXItem02.StartVfxDestroy(1.2f);
        yield return new WaitForSeconds(0.5f);
        m_PlayVFXItem03.StartVfxDestroy(1.2f);

        UISoundManager.instance.Play("Evolve-End");

        yield return new WaitForSeconds(0.5f);

        // Reads the updated card from the player's data by the same bag slot. If no card is there,
        // no result is shown, but the camera is still unlocked.
        if (PlayerInfomation.Instance.CardData.ContainsKey(m_CardInfo.bagSlot))
        {
            CardInfo tInfo = PlayerInfomation.Instance.CardData[m_CardInfo.bagSlot];


            bool tTimeWait = PlayerInfoDataTool.ShowCardPowerDlg(tInfo);

            // Waits 2 seconds if the power dialog was shown, otherwise 0.1.
            yield return new WaitForSeconds(tTimeWait ? 2f : 0.1f);
            // The result dialog is shown before ResetInfo so it receives the old card as
            // m_CardInfo to compare against. Swapping the two calls would pass the new card twice.
            ShowCardInfo(tInfo);
            ResetInfo(tInfo);
            // Posts an "evolve" message carrying the evolved card's ID.
            ChargeManager.Instance.PostMessage("evolve", new object[] { tInfo.ID });
        }


        CameraTool.Lock(false);
    }

	void ResetInfo(CardInfo pCardInfo)
	{		
		Set(pCardInfo);
	}
	
	void ShowCardInfo(CardInfo tInfo)
	{
		PanelManagerCtrl.ShowDialog("CardAdvancedResult_Dlg");	
		PanelManagerCtrl.GetDialogComponent<Panel_CardAdvancedResult>("CardAdvancedResult_Dlg").Set(tInfo,m_CardInfo);
	}
}
