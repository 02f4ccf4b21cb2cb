/*
 * A row in the mine history list. Set stores a player and writes the account name into the name
 * label. The other two labels get fixed text. The receive and replay buttons have empty handlers.
 */
using UnityEngine;

public class MineHistroyItem : MonoBehaviour
{
    [SerializeField]
    private XUIButton           m_ReceiveBtn;
    [SerializeField]
    private XUIButton           m_VideoBtn;
    [SerializeField]
    private NGUILabel           m_HistroyName;
    [SerializeField]
    private NGUILabel           m_HistroyHarry;
    [SerializeField]
    private NGUILabel           m_HistroyTime;
    [SerializeField]
    private NGUISprite          m_MineResult; // 挖矿记录结果

    private PlayerInfo          m_PlayerInfo;

	void Start () 
    {
	
	}

    void OnDestroy()
    {
    
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        m_ReceiveBtn.AddClickDelegate(ReceiveDelegate);
        m_VideoBtn.AddClickDelegate(VideoDelegate);
    }
    private void InitInfo()
    {
        // Set must be called with a player before this runs, because the account is read from
        // m_PlayerInfo.
        m_HistroyName.text = m_PlayerInfo.Account;
        m_HistroyHarry.text = "2";
        m_HistroyTime.text = "2015.01.12";
    }
    /// <summary>
    /// 领取按钮
    /// </summary>
    /// <param name="gObj"></param>
    private void ReceiveDelegate(GameObject gObj)
    {
        
    }
    /// <summary>
    /// 回放按钮
    /// </summary>
    /// <param name="gObj"></param>
    private void VideoDelegate(GameObject gObj)
    {
        
    }
    public void Set(PlayerInfo pInfo)
    {
        m_PlayerInfo = pInfo;
        InitInfo();
    }
}
