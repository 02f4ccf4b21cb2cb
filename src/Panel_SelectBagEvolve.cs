/*
 * Lists the cards and equipment that can evolve, each as an instance of one shared prefab, in two
 * grids inside a table. Start wires the close button and collects candidates from player data. The
 * public Init overload then clears the selection list and builds both sections. A section whose
 * list is empty has its label objects hidden instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_SelectBagEvolve : MonoBehaviour
{
	#region member
	[SerializeField]
    private NGUITable m_table;
    [SerializeField]
    private NGUIGrid m_Grid;
    [SerializeField]
    private NGUIGrid m_GridEquipment;
    [SerializeField]
    private XUIButton m_CloseBtn;
	[SerializeField]
	private GameObject            		m_Prefab;
	[SerializeField]
	private NGUIDraggablePanel    		m_Panel;
    [SerializeField]
    private List<GameObject> m_CardObj;     //大卡标签
    [SerializeField]
    private List<GameObject> m_EquipmentObj;//大装备标签

	private List<DeckItem_EvolveItem> 	m_SelectItems = new List<DeckItem_EvolveItem>();

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        m_CloseBtn.AddClickDelegate(CloseDelegate);

        List<CardInfo> Cardevolve = new List<CardInfo>();
        foreach (KeyValuePair<int, CardInfo> item in PlayerInfomation.Instance.CardData)
        {
            CardInfo tCInfo = item.Value;
            // A card qualifies when the team lookup for deck 1 finds it, giving anything but -1,
            // and the card can evolve.
            if (PlayerInfoDataTool.DeckTeamIndex(tCInfo, 1) != -1 && PlayerInfoDataTool.CardCanEvolve(tCInfo.ID))
            {
                Cardevolve.Add(tCInfo);
            }
        }

        List<EquipmentInfo> tEquipmentevolve = new List<EquipmentInfo>();
        // Equipment is gathered only from cards slotted in deck 1, so gear on other cards is not
        // offered.
        DeckInfo tDInfo = PlayerInfomation.Instance.DeckData[1];
        foreach (CardInfo info in tDInfo.CardSlot.Values)
        {
            foreach (KeyValuePair<int, EquipmentInfo> item in info.Equipments)
            {
                EquipmentInfo tEquipInfo = item.Value;
                if (tEquipInfo.CanEvolve)
                {
                    tEquipmentevolve.Add(tEquipInfo);
                }
            }
        }
        //循环list label滑动列表 没有材料CardObj 隐藏
        Init(Cardevolve , tEquipmentevolve);
    }

	public void Init(List<CardInfo> cardList , List<EquipmentInfo> EquipmentList)
	{
        m_SelectItems.Clear();
        CreateItem(cardList , EquipmentList);
	}

    private void CreateItem(List<CardInfo> cardList , List<EquipmentInfo> EquipmentList)
    {
        // Both sections share this counter, so the names continue across them. With two cards, the
        // first equipment item is named CardItem002.
        int i = 0;
        if (cardList.Count == 0)        //如果没有进化卡
        {
            for (int j = 0; j < m_CardObj.Count; j++)//遍历进化卡对象隐藏
            {
                NGUITools.SetActive(m_CardObj[j], false);
            }
        }
        else//有可进化卡
        {
            foreach (CardInfo tInfo in cardList)
            {
                GameObject tObject = Instantiate(m_Prefab) as GameObject;
                DeckItem_EvolveItem tSObj = tObject.GetComponent<DeckItem_EvolveItem>();

                // Setting the parent after Instantiate keeps the world transform. Scale and
                // position are therefore reset in the grid's local space before the item is named
                // and filled.
                tObject.transform.parent = m_Grid.transform;
                tObject.transform.localScale = new Vector3(1, 1, 1);
                tObject.transform.localPosition = new Vector3(0, 0, 0);
                tObject.name = string.Format("CardItem{0:000}", i);

                tSObj.Set(tInfo);
                i++;
            }
            m_Grid.Reposition();
        }
        //繼續迭代滑動列表
        if (EquipmentList.Count == 0)//如果沒進化裝備
        {
            for (int j = 0; j < m_EquipmentObj.Count; j++)//遍歷進化裝備對象，把全部裝備設置隱藏
            {
                NGUITools.SetActive(m_EquipmentObj[j], false);
            }
        }
        else//有可進化裝備
        {
            foreach (EquipmentInfo EInfo in EquipmentList)
            {
                GameObject tObj = Instantiate(m_Prefab) as GameObject;
                DeckItem_EvolveItem tSObj = tObj.GetComponent<DeckItem_EvolveItem>();

                tObj.transform.parent = m_GridEquipment.transform;
                tObj.transform.localScale = new Vector3(1, 1, 1);
                tObj.transform.localPosition = new Vector3(0, 0, 0);
                tObj.name = string.Format("CardItem{0:000}", i);

                tSObj.Set(EInfo);
                i++;
            }
            m_GridEquipment.Reposition();
        }

        // The table is laid out again after both grids have been filled, or their labels hidden,
        // so the sections follow the grids' new sizes.
        m_table.Reposition();
        m_table.Reposition();

    }


	#endregion

	#region private delegates
    private void CloseDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog("SelectBagEvolve_Dlg");
    }
	#endregion
}
