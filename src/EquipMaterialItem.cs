/*
 * Shows one material requirement: its icon, its name, and an owned/needed count wrapped in NGUI
 * colour tags, green when enough is owned and red otherwise. Set handles general items: it records
 * the bag slot, from the card bag for card IDs and from BankBagData otherwise, stores the needed
 * amount and compares it against BankBagData.GetNum. CardSet handles card materials with a fixed
 * requirement of one, counting the player's cards with this ID for which DeckValid returns false.
 * Both methods rebuild the icon through CreateIcon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipMaterialItem : MonoBehaviour
{
    public int m_ItemID;
    public int ItemSlot;
    private const int NeedCardNum = 1;
    private int m_NeedMatirilaNum;
    [SerializeField]
    private NGUILabel m_MatirilaNum;
    [SerializeField]
    private NGUILabel m_MaterialName;
    [SerializeField]
    private Transform m_Holder;
    private NGUITexture m_MatirialIcon;

    public void Set(int fItemID, int fItemValue, string fItemName)
    {
        this.m_ItemID = fItemID;
        if (DataManager.Instance.CardData.ContainsKey(this.m_ItemID))
        {
            CardInfo card = PlayerInfoDataTool.GetCardBag(this.m_ItemID);
            // When no card is found, ItemSlot keeps whatever value it had before.
            if (card != null)
            {
                this.ItemSlot = card.bagSlot;
            }
        }
        else
        {
            this.ItemSlot = PlayerInfomation.Instance.BankBagData.Get(this.m_ItemID);
        }

        this.m_NeedMatirilaNum = fItemValue;
        this.m_MaterialName.text = fItemName;
        this.m_MaterialName.FitLabel();
        this.CreateIcon();
        this.UpdateNum();
    }

    public void CardSet(int fCardItemId, string fCardItemName)
    {
        this.m_ItemID = fCardItemId;
        if (DataManager.Instance.CardData.ContainsKey(this.m_ItemID))
        {
            int bundleId = this.m_ItemID;
            int num = 0;
            // Example: three owned cards with this ID, of which DeckValid is true for one, give
            // num 2 and the green text "2/1".
            foreach (KeyValuePair<int, CardInfo > current in PlayerInfomation.Instance.CardData)
            {
                CardInfo value = current.Value;
                if (value.ID == bundleId && !PlayerInfoDataTool.DeckValid(value))
                {
                    num++;
                    Debug.LogError("Bag slot:" + value.bagSlot + "Count" + num);
                }
            }

            if (num >= 1)
            {
                this.m_MatirilaNum.text = string.Format("[00ff00]{0}[-]/{1}", num, 1);
            }
            else
            {
                this.m_MatirilaNum.text = string.Format("[ff0000]{0}[-]/{1}", num, 1);
            }
        }

        this.m_MaterialName.text = fCardItemName;
        this.m_MaterialName.FitLabel();
        this.CreateIcon();
    }

    private void CreateIcon()
    {
        // The previous icon is destroyed first, so repeated Set or CardSet calls leave a single
        // icon under m_Holder.
        if (this.m_MatirialIcon != null)
        {
            UnityEngine.Object.Destroy(this.m_MatirialIcon.gameObject);
        }

        GameObject gameObject = new GameObject();
        gameObject.transform.parent = this.m_Holder;
        gameObject.transform.localPosition = new Vector3(0f, 0f, -5f);
        gameObject.transform.localRotation = Quaternion.identity;
        gameObject.transform.localScale = new Vector3(188f, 188f, 1f);
        this.m_MatirialIcon = gameObject.AddComponent<NGUITexture>();
        this.m_MatirialIcon.shader = Shader.Find("Unlit/Transparent Colored");
        string bundleName = null;
        // A missing ItemData entry throws here; the exception is caught and the ID is logged, and
        // LoadTexture is still called with a null bundleName.
        try
        {
            bundleName = DataManager.Instance.ItemData[this.m_ItemID].BundleName;
        }
        catch (Exception)
        {
            Debug.LogError("BundleID:" + this.m_ItemID);
        }
        ResourceManager.LoadTexture(this.m_MatirialIcon, bundleName);
    }

    private void UpdateNum()
    {
        int num = PlayerInfomation.Instance.BankBagData.GetNum(this.m_ItemID);
        // Example: a need of 5 and an owned count of 3 give the red text "3/5"; an owned count of
        // 5 or more turns it green.
        if (num >= this.m_NeedMatirilaNum)
        {
            this.m_MatirilaNum.text = string.Format("{0}/{1} ", "[00ff00]" + num + "[-]", this.m_NeedMatirilaNum);
        }
        else
        {
            this.m_MatirilaNum.text = string.Format("{0}/{1}", "[ff0000]" + num + "[-]", this.m_NeedMatirilaNum);
        }
    }
}
