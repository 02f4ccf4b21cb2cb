using UnityEngine;


/// <summary>
/// Shows one active buff's description, icon and remaining turns, read from the buff data table
/// keyed by the buff's type number.
/// </summary>
public class BuffDescItem : MonoBehaviour {

    [SerializeField]
    private NGUISprite m_Icon;
    [SerializeField]
    private NGUILabel m_DescText;
    [SerializeField]
    private NGUILabel m_TimeText;
 
    // Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// 初始化buff
    /// </summary>
    /// <param name="buff"></param>
    public void Set(LogicModule.GameBuff buff)
    {
        int tBuffType = (int) buff.type;
        // A type missing from the table leaves the item unchanged.
        if (DataManager.Instance.BuffData.ContainsKey(tBuffType))
        {
            m_DescText.text = DataManager.Instance.BuffData[tBuffType].Desc;
            m_Icon.spriteName = DataManager.Instance.BuffData[tBuffType].IconName;
            // A negative turn count clears the turn text, so -1 shows nothing. Zero and above are
            // formatted.
            if (buff.LeftTurn<0)
            {
                m_TimeText.text = string.Empty;
            }
            else
            {
                m_TimeText.text = string.Format(StringLoc.Loc("fBuffTurn"), buff.LeftTurn);
            }
        }
    }
    

}
