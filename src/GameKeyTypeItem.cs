/*
 * Shows remaining/total free uses for the key type in m_EKeyType and disables the free button once
 * PlayerInfoDataTool reports the limit. It refreshes on each onUpdateLeftTimeMap event.
 */
using UnityEngine;

public class GameKeyTypeItem : MonoBehaviour {

    [SerializeField]
    private int m_EKeyType;

    [SerializeField]
    private XUIButton m_FreeBtn;

    [SerializeField]
    private NGUILabel m_FreeNum;

    // Use this for initialization
    void Start () 
    {
        MenuObject.Instance.onUpdateLeftTimeMap += onUpdateLeftTimeMap;
        onUpdateLeftTimeMap();
	
	}

    void OnDestroy()
    {
        MenuObject.Instance.onUpdateLeftTimeMap -= onUpdateLeftTimeMap;
    }

    private void onUpdateLeftTimeMap()
    {
        // With no entry for this key type, the label and button keep whatever state they had.
        if (PlayerInfomation.Instance.KeyValueRMap.ContainsKey(m_EKeyType))
        {
            keyValueInfo pInfo = PlayerInfomation.Instance.KeyValueRMap[m_EKeyType];
            // The subtraction runs before the string concatenation, so totalnum 5 and getnum 2
            // gives "3/5".
            m_FreeNum.text = pInfo.totalnum - pInfo.getnum + "/" + pInfo.totalnum;
            if (PlayerInfoDataTool.TestInfoIsMax(m_EKeyType))
            {
                // Nothing in this class re-enables the button once it is disabled.
                m_FreeBtn.isEnabled = false;
            }
        }
    }
}
