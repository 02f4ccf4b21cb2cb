/*
 * Lists reward items in a grid and closes when its button is pressed. Set starts a coroutine that
 * waits a frame, adds one item per reward, waits another frame, and then repositions and centres
 * the grid.
 */
using UnityEngine;
using System.Collections;

public class Panel_RewardShow : MonoBehaviour
{
    #region member
    [SerializeField]
    private BagShowItem m_PrefabItem;
    [SerializeField]
    private XUIButton m_CloseBtn;
    [SerializeField]
    private NGUIGrid m_Grid;

    #endregion

    #region private methods
    // Use this for initialization
    private void Start()
    {
        Init();
    }

    private void Init()
    {
        m_CloseBtn.AddClickDelegate(CloseDelegate);
    }

    private void CloseDelegate(GameObject gObj)
    {
        PanelManagerCtrl.DestroyDialog(transform.gameObject.name);
    }

    public void Set(vectorRewardItems rewardVec)
    {
        StartCoroutine(CreateItem(rewardVec));
    }

    private IEnumerator CreateItem(vectorRewardItems rewardVec)
    {
        yield return null;
        for (int i = 0; i < rewardVec.Count; i++)
        {
            SRewardItem tInfo = (SRewardItem)rewardVec[i];
            GameObject tObj = NGUITools.AddChild(m_Grid.gameObject, m_PrefabItem.gameObject);
            BagShowItem tItem = tObj.GetComponent<BagShowItem>();
            tItem.Set(tInfo.itemID , tInfo.count);
        }
        yield return null;
        m_Grid.Reposition();
        this.SetGridPosition(rewardVec.Count);
    }

    /// <summary>
    /// Centres up to three cells by shifting left by half the span between the first and last cell.
    /// With cellWidth 100, one item sits at 0, two at -50 and three at -100, and more items keep
    /// the three-item offset.
    /// </summary>
    private void SetGridPosition(int num)
    {
        if (num <= 3)
        {
            m_Grid.transform.localPosition = new Vector3(-m_Grid.cellWidth * (num - 1) / 2, 0, 0);
        }
        else
        {
            m_Grid.transform.localPosition = new Vector3(-m_Grid.cellWidth, 0, 0);
        }

    }
    #endregion
}
