/*
 * Lists the level-up rewards not yet claimed in a grid and animates the list when one is claimed.
 * Init fills the pre-placed item slots from the sorted reward data and hides spare slots. When the
 * menu reports a claimed level, PlayAnimation removes that item and slides the rest up. It then
 * adds one new item for the lowest-level reward not yet shown, sliding in from the left. The
 * camera stays locked for the whole animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_LevelUpReward : MonoBehaviour
{
    [SerializeField]
    List<LevelUpRewardItem> m_LevelUpRewardItemList = new List<LevelUpRewardItem>();

    [SerializeField]
    GameObject m_Prefab;

    [SerializeField]
    NGUIGrid m_Grid;

    [SerializeField]
    NGUIPanel m_Panel;

    float strength = 8.0f; 

    int m_NextLevel = -1;

    void Start()
    {
        // Subscribing here and unsubscribing in OnDestroy stops the singleton event from calling
        // into a destroyed panel.
        MenuObject.Instance.onGetLevelupReward += onGetLevelupReward;
        Init();
    }
    void OnDestroy()
    {
        MenuObject.Instance.onGetLevelupReward -= onGetLevelupReward;
    }

    void Init()
    {
        List<SLevelupReward> list = InitRewardData();
        // Slots beyond the reward count are hidden rather than destroyed, so the grid keeps its
        // pre-placed items.
        for (int i = 0, max = m_LevelUpRewardItemList.Count; i < max; ++i)
        {
            if(i < list.Count)
            {
                NGUITools.SetActive(m_LevelUpRewardItemList[i].gameObject, true);
                m_LevelUpRewardItemList[i].Set(list[i]);
                // Items are named by level ID padded to two digits, e.g. level 5 becomes "05", so
                // grid ordering by name follows level order.
                m_LevelUpRewardItemList[i].name = string.Format("{0:00}", list[i].LevelupRewardInfo.levelID);
            }
            else
            {
                NGUITools.SetActive(m_LevelUpRewardItemList[i].gameObject, false);
            }
        }
        m_Grid.Reposition();
    }
    void onGetLevelupReward(int level)
    {
        CameraTool.Lock(true);
        StartCoroutine(PlayAnimation(level));
    }

    IEnumerator PlayAnimation(int level)
    {
        // Waits one frame before touching the list, so the removal runs after the event handler
        // has returned.
        yield return null;

        for (int i = 0; i < m_LevelUpRewardItemList.Count; ++i)
        {
            if(m_LevelUpRewardItemList[i].GetSLevelupReward().LevelupRewardInfo.levelID == level)
            {
                // Destroy only takes effect at the end of the frame, so the object is also
                // detached from the grid at once and dropped from the list.
                GameObject.Destroy(m_LevelUpRewardItemList[i].gameObject);
                m_LevelUpRewardItemList[i].gameObject.transform.parent = null;
                m_LevelUpRewardItemList.RemoveAt(i);
            }
        }
        yield return null;

        //删除动画
		float DownToUpTime = 0.2f;
		for (int i = 0; i < m_LevelUpRewardItemList.Count; ++i)
		{
			// Each remaining item tweens to its row; with cellHeight 100, the item at index 2
			// moves to y = -200.
			TweenPosition.Begin(m_LevelUpRewardItemList[i].gameObject, DownToUpTime, new Vector3(0, -i * m_Grid.cellHeight, 0));
		}
		yield return new WaitForSeconds(DownToUpTime);

        //出现动画
        List<SLevelupReward> tRewardList = InitRewardData();
        int tNextLevel = -1;
		// Walks the fresh ascending reward list and picks the first level with no matching item.
		// If every reward is already shown, tNextLevel stays -1 and nothing is added.
		for (int i = 0; i < tRewardList.Count; ++i)
		{
			bool isFind = false;
			for (int j = 0; j < m_LevelUpRewardItemList.Count; ++j)
			{
				if(m_LevelUpRewardItemList[j].GetSLevelupReward().LevelupRewardInfo.levelID == tRewardList[i].LevelupRewardInfo.levelID)
				{
					isFind = true;
					break;
				}
			}
			if (isFind == false)
			{
				tNextLevel = tRewardList[i].LevelupRewardInfo.levelID;
				break;
			}
		}

		float LeftToCenterTime = 0.3f;
        // The ContainsKey check keeps the dictionary lookup from running on a level that is not in
        // the reward data.
        if (tNextLevel != -1 && PlayerInfomation.Instance.LevelupReward.ContainsKey(tNextLevel))
        {
            CreateLevelUpRewardItem(PlayerInfomation.Instance.LevelupReward[tNextLevel], LeftToCenterTime);
        }

		// The camera unlocks only after the slide-in time has passed, so input stays blocked until
		// the new item arrives.
		yield return new WaitForSeconds(LeftToCenterTime);
        CameraTool.Lock(false);
    }

    /// <summary>
    /// Copies all rewards from player info, drops those with flag 2, and sorts the rest by
    /// ascending level ID. Walking backwards lets RemoveAt run without skipping the entry that
    /// shifts into the freed index.
    /// </summary>
    List<SLevelupReward> InitRewardData()
    {
        List<SLevelupReward> rewardList = new List<SLevelupReward>(PlayerInfomation.Instance.LevelupReward.Values);
        for (int i = rewardList.Count - 1; i >= 0; i--)
        {
            SLevelupReward tempData = rewardList[i];
            if(tempData.LevelupRewardInfo.flag == 2)//服务器已经领取
            {
                rewardList.RemoveAt(i);
            }
        }

        rewardList.Sort((a, b) =>
        {
            return a.LevelupRewardInfo.levelID.CompareTo(b.LevelupRewardInfo.levelID);
        });

        m_NextLevel = -1;
        return rewardList;
    }

    void CreateLevelUpRewardItem(SLevelupReward tSLevelupReward, float MoveTime)
    {
        GameObject obj = NGUITools.AddChild(m_Grid.gameObject, m_Prefab.gameObject);
        LevelUpRewardItem item = obj.GetComponent<LevelUpRewardItem>();
        item.Set(tSLevelupReward);
        obj.name = string.Format("{0:00}", tSLevelupReward.LevelupRewardInfo.levelID);
        m_LevelUpRewardItemList.Add(item);
        int index = m_LevelUpRewardItemList.Count;
        // The new item starts 1600 units to the left in the last row. For example, as the fourth
        // item with cellHeight 100, it starts at (-1600, -300) and tweens to (0, -300).
        obj.transform.localPosition = new Vector3(-1600, -(index - 1) * m_Grid.cellHeight, 0);
        TweenPosition.Begin(obj, MoveTime, new Vector3(0, -(index - 1) * m_Grid.cellHeight, 0));
    }
}
