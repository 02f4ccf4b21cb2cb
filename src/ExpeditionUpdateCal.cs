/*
 * A Unity component whose Start and Update are empty. UpdateExpeditionTaskState walks the player's
 * expedition task map and counts the tasks that IsFinishedExpedition reports as finished,
 * returning early when no task data is loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpeditionUpdateCal : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 未完成,不显示时不走
    /// </summary>
    void UpdateExpeditionTaskState()
    {
        if (PlayerInfomation.Instance.ExpeditionTaskData == null)
        {
            return;
        }
        int tNum = 0;
        foreach (KeyValuePair<int, SExpeditionTask> pair in PlayerInfomation.Instance.ExpeditionTaskData.taskMap)
        {
            //探险未结束和已结束
            SExpeditionTask tSExpeditionTask = pair.Value;
            if (PlayerInfoDataTool.IsFinishedExpedition(tSExpeditionTask))
            {
                tNum++;
            }
        }
    }
}
