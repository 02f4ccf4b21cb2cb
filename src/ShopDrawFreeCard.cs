/*
 * Shows the remaining free draws as "left/total" from the player's key-value map entry for its
 * fixed key. When PlayerInfoDataTool.TestInfoIsMax reports true, it asks a ShopItem on the same
 * object to reset its buttons. ShopItem calls onUpdateLeftTimeMap.
 */
using UnityEngine;

public class ShopDrawFreeCard : MonoBehaviour {
    [SerializeField]
    private NGUILabel m_FreeNum;

    private EKeyType m_EKeyType = new EKeyType(2);

	// Use this for initialization
	void Start () {
	
	}

    public void onUpdateLeftTimeMap()
    {
        // With no entry for the key, the label and buttons stay as they are.
        if (PlayerInfomation.Instance.KeyValueRMap.ContainsKey(m_EKeyType.Get()))
        {
            keyValueInfo tKeyValueInfo = PlayerInfomation.Instance.KeyValueRMap[m_EKeyType.Get()];
            // For example, totalnum 5 and getnum 2 show "3/5".
            m_FreeNum.text = (tKeyValueInfo.totalnum - tKeyValueInfo.getnum) + "/" + tKeyValueInfo.totalnum;
            
            //可以抽卡数提升的情况下需要刷新按钮
            if (PlayerInfoDataTool.TestInfoIsMax(m_EKeyType.Get()))
            {
                ShopItem tShopItem = gameObject.GetComponent<ShopItem>();
                if (tShopItem != null)
                {
                    tShopItem.SetBtnInfo();
                }
            }
        }
    }
}
