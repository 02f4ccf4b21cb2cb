/*
 * A collection grid cell for either a whole card or a card fragment. Set resolves the merge target
 * from item data and finds the bag slot (fragments use the merge id, whole cards their own id). It
 * then fills the count label, the evolve or compound highlight and the rarity badge. Load starts a
 * coroutine that waits one frame, desaturates fragment textures, then loads the icon. A click
 * opens card info for whole cards; for fragments it opens the merge dialog when enough pieces are
 * held, and the fragment source dialog otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardCollectionItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_label;
    [SerializeField]
    private NGUITexture m_Icon;
    [SerializeField]
    private GameObject m_ShowObj;
    [SerializeField]
    private GameObject m_Vfx;

    [SerializeField]
    private NGUILabel m_RarityNum;
    [SerializeField]
    private List<NGUISprite> m_RarityList;

    [SerializeField]
    private GameObject m_ObjRarity;
    public int m_ID;
    /// <summary>
    /// Target id read from item data for m_ID; for fragments, the slot and counts use this id.
    /// </summary>
    public int m_MergeID;

    /// <summary>
    /// 背包位置，因为合成卡，ID都是相同的
    /// </summary>
    public int m_Slot;

    /// <summary>
    /// 是否碎片
    /// </summary>
    private bool m_IsFragment;

    /// <summary>
    /// 碎片数量
    /// </summary>
    private int m_Num;

    /// <summary>
    /// Held pieces over required pieces, set only for fragments that have merge data.
    /// </summary>
    public float m_Process;//碎片合成进度

    /// <summary>
    /// Set only when the card in the slot can be compounded but not evolved. It enables
    /// TestPosition.
    /// </summary>
    private bool m_IsCanMerge = false;

    void Start()
    {
        // Placeholder texture shown until Load replaces it.
        m_Icon.mainTexture = ResourceManager.Instance.loadingTexture;
    }
    public void Set(int iID, bool IsFragment)
    {
        m_ID = iID;
        // Indexer lookup, so m_ID must exist in item data.
        m_MergeID = DataManager.Instance.ItemData[m_ID].MergeId;
        m_IsFragment = IsFragment;
        if (m_IsFragment)
        {
            m_Slot = PlayerInfoDataTool.CardSlotInBag(m_MergeID);
        }
        else
        {
            m_Slot = PlayerInfoDataTool.CardSlotInBag(m_ID);
        }

        InitNum();
        ShowIcon();
        InitRarity();
    }

    private void InitNum()
    {

        if (m_IsFragment)
        {
            m_Num = PlayerInfoDataTool.CardNumInBag(m_MergeID);
            // Without merge data the method returns early. The label text and its visibility stay
            // as they were, because the SetActive at the end is skipped.
            if (!DataManager.Instance.CardMergeData.ContainsKey(m_MergeID))
            {
                return;
            }
            int tNeedNum = DataManager.Instance.CardMergeData[m_MergeID].MergeMaxNum;
            PlayerInfoDataTool.SetLabelNum(m_Num,tNeedNum,m_label);
            if (DataManager.Instance.CardMergeData.ContainsKey(m_MergeID))
            {
                // For example, 12 pieces with MergeMaxNum 30 gives 0.4.
                m_Process = (float) m_Num/(float) DataManager.Instance.CardMergeData[m_MergeID].MergeMaxNum;
            }

        }
        else
        {
            m_Num = PlayerInfoDataTool.CardNumInBag(m_ID);
            if (m_Num>0)
            {
                // This colored count is written, but the label is hidden just below because it is
                // shown only for fragments.
                m_label.text = string.Format("[00ff00]{0}[-]",m_Num);
            }
            else
            {
                m_label.text = string.Format("[ff0000]{0}[-]", m_Num);
            }
        }
        // The label is visible only for fragments.
        NGUITools.SetActive(m_label.gameObject, m_IsFragment);
    }

    private void InitRarity()
    {
        if (m_ObjRarity==null)
        {
            return;
        }

        if (!m_IsFragment)//非碎片
        {

            // The badge is changed only when the slot holds a card. Otherwise it keeps its
            // previous state.
            if (PlayerInfomation.Instance.CardData.ContainsKey(m_Slot))
            {
                CardInfo tCardInfo = PlayerInfomation.Instance.CardData[m_Slot];
                CardData tCardData = tCardInfo.Data;
                int tEvoNum = tCardData.EvolveNum;//已进化数量
                // For example, EvolveNum 8 gives 1, while EvolveNum 1 or 7 gives 0, which hides
                // the badge.
                int tLevelNum = (tEvoNum - 1)%6;
                if (tCardData.Rarity < 2 || tEvoNum==0 || tLevelNum==0)//白卡 || 还没有进化过
                {
                    NGUITools.SetActive(m_ObjRarity, false);
                    return;
                }

                NGUITools.SetActive(m_ObjRarity, true);
                int tSpriteNum = tCardData.Rarity;
                if (m_RarityNum!=null)
                {
                    m_RarityNum.text = tLevelNum.ToString();
                }
                // The last sprite gets the rarity's "qianghua_" sprite; the others get
                // "{rarity}xing_{level}", so rarity 4 at level 3 gives "4xing_3". MakePixelPerfect
                // resizes each one to its sprite's native size.
                for (int i = 0, imax = m_RarityList.Count; i < imax; i++)
                {
                    if (i == imax - 1)//强化显示
                    {
                        m_RarityList[i].spriteName = string.Format("qianghua_{0}",tCardData.Rarity);
                        m_RarityList[i].MakePixelPerfect();
                    }
                    else
                    {
                        m_RarityList[i].spriteName = string.Format("{0}xing_{1}", tSpriteNum, tLevelNum);
                        m_RarityList[i].MakePixelPerfect();
                    }
                }
            }
        }
        else
        {
            // Fragments never show the rarity badge.
            NGUITools.SetActive(m_ObjRarity, false);
        }
    }

    IEnumerator CreateItem()
    {
        // Waits one frame before changing shaders and loading the icon.
        yield return null;
        if (m_IsFragment)
        {
            // Every child texture of a fragment cell gets the desaturate shader.
            NGUITexture[] tex = transform.GetComponentsInChildren<NGUITexture>();
            foreach (var t in tex)
            {
                t.shader = Shader.Find("Unlit/Transparent Colored Desaturate");
            }
        }
        // The icon always comes from m_ID, for fragments as well as whole cards.
        PlayerInfoDataTool.LoadCardIcon(new CardInfo(m_ID),m_Icon);
    }

    public void Load()
    {
        StartCoroutine(CreateItem());
    }

    public void OnClick()
    {
        if (!m_IsFragment)
        {
            PanelManagerCtrl.BringIn("CardInfoHome_Panel", SwitchType.None);
            // Indexes the collection directly, so a card must be in m_Slot.
            PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").Set(PlayerInfomation.Instance.CardData[m_Slot]);
            PanelManagerCtrl.GetPanelComponent<Panel_HomeCardInfo>("CardInfoHome_Panel").BackPanel = "CardInfoHome_Panel";
            PanelManagerCtrl.GetDialogComponent<Panel_Top>("TopUI_Dlg").ShowBottom(false);
        }
        else//卡牌碎片清单
        {
            Debug.LogError("m_MergeID:"+m_MergeID);
            // Throws if the merge id has no merge data.
            MergeData tMergeData = DataManager.Instance.CardMergeData[m_MergeID];
            int tNum = PlayerInfoDataTool.CardNumInBag(m_ID);
            // Uses the count stored by InitNum. A MergeMaxNum of 0 never counts as enough; for
            // example, 30 of 30 opens the merge dialog.
            if (m_Num >= tMergeData.MergeMaxNum&&tMergeData.MergeMaxNum!=0)//合成卡片
            {
                PanelManagerCtrl.ShowDialog("MergeFragmentCard_Dlg");
                PanelManagerCtrl.GetDialogComponent<Panel_MergeFragment>("MergeFragmentCard_Dlg").
                    Set(GameEnum.BAG_CARD, m_Slot);
            }
            else//打开碎片来源
            {
                PanelManagerCtrl.ShowDialog("FindFragmentCard_Dlg");
                PanelManagerCtrl.GetDialogComponent<Panel_FindFragmentCard>("FindFragmentCard_Dlg").Set(m_MergeID,m_Slot,GameEnum.BAG_CARD,m_ID);
            }
        }
    }

    private void ShowIcon()
    {
        if (m_ShowObj==null)
        {
            return;
        }
        NGUITools.SetActive(m_ShowObj, false);
        // Evolving takes priority. Only the compound case sets m_IsCanMerge and turns on the
        // effect.
        if (PlayerInfomation.Instance.CardData.ContainsKey(m_Slot))
        {
            CardInfo tCardInfo = PlayerInfomation.Instance.CardData[m_Slot];
            if (PlayerInfoDataTool.CardCanEvolve(tCardInfo.ID))
            {
                NGUITools.SetActive(m_ShowObj, true);
            }else if (PlayerInfoDataTool.CardCanCompound(tCardInfo))
            {
                m_IsCanMerge = true;
                NGUITools.SetActive(m_ShowObj, true);
                NGUITools.SetActive(m_Vfx,true);
            } 
        }
    }



    public void TestPosition(Transform pTran, float pUp, float pDown)
    {
        // Only cells that found a compound option move their effect.
        if (!m_IsCanMerge)
        {
            return;
        }
        // Converts the effect position into pTran's local space. The effect shows only strictly
        // between pDown and pUp, so bounds -200..200 with y 250 hide it.
        Vector3 tran = pTran.InverseTransformPoint(m_Vfx.transform.position);
        if (tran.y > pDown && tran.y < pUp)
        {
            NGUITools.SetActive(m_Vfx, true);
        }
        else
        {
            NGUITools.SetActive(m_Vfx, false);
        }
    }
}
