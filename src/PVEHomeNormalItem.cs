/*
 * Fills a PvE map grid with one big-area item per map, and the serialized map type decides which
 * maps are listed. For the normal and hard types, it collects level IDs with BaseMapID 0 and sub
 * type 1 or 2 and sorts them ascending. It then adds the next map to unlock, if any, followed by
 * each unlocked map. For the event type, it adds the currently open maps and then the upcoming
 * ones. Each child gets a computed name, and Reposition lays out the grid once all are added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class PVEHomeNormalItem : MonoBehaviour {
    [SerializeField]
    private MapType m_MapType = MapType.MAP_Normal;
    [SerializeField]
    private GameObject m_BigMapPrefab = null;
    [SerializeField]
    private NGUITable m_Grid = null;
    void Start () {
        Init ();
    }
    private void Init() {
        if (m_MapType == MapType.MAP_Normal) {
            InitNormal ();
        }
        else if(m_MapType == MapType.MAP_Event) {
            InitEvent ();
        }
        else if(m_MapType == MapType.MAP_Hard) {
            InitHard();
        }
        m_Grid.Reposition();
    }
    private void InitHard() {
        // Used only as a set, with each value equal to its key, so duplicate level IDs are
        // dropped.
        Dictionary<int,int> KeyArray = new Dictionary<int,int> ();
        foreach(KeyValuePair<int,LevelData> Ite in DataManager.Instance.LevelData) {
            LevelData data = Ite.Value;
            // BaseMapID 0 with MapTypeSub 2 picks the entries listed here; InitNormal uses sub
            // type 1 instead.
            if(data.BaseMapID == 0 && data.MapTypeSub == 2) {
                if(!KeyArray.ContainsKey(data.Id)) {
                    KeyArray.Add(data.Id,data.Id);
                }
            }
        }
        List<int> keyList = new List<int>(KeyArray.Keys);
        // SortMap orders ascending, so [12, 3, 7] becomes [3, 7, 12].
        keyList.Sort(SortMap);
        // A result of 0 means there is no next map, so no item is added. InitNormal differs only
        // in logging a warning in that case.
        int UnlockNextBaseMapID = PlayerInfoDataTool.UnlockNextBaseMapIDInType (2);
        if (UnlockNextBaseMapID != 0)
        {
            GameObject addObj = NGUITools.AddChild(m_Grid.gameObject,m_BigMapPrefab);
            addObj.GetComponent<PveBigArea>().Set(UnlockNextBaseMapID);
            addObj.name = 0.ToString();
        }
        int pCount = 0;
        for(int i=0,max=keyList.Count; i<max; ++i) {
            if(PlayerInfoDataTool.IsUnlockMap(keyList[i])) {
                GameObject addObj = NGUITools.AddChild(m_Grid.gameObject,m_BigMapPrefab);
                addObj.GetComponent<PveBigArea>().Set(keyList[i]);
                pCount++;
                // The name is 999999 minus the map ID, so map 3 is named "999996" and map 12 is
                // "999987"; higher IDs give smaller numbers.
                addObj.name = (999999-keyList[i]).ToString ();
            }
        }
    }
    private void InitNormal() {
        // set map item
        Dictionary<int,int> KeyArray = new Dictionary<int,int> ();
        foreach(KeyValuePair<int,LevelData> Ite in DataManager.Instance.LevelData) {
            LevelData data = Ite.Value;
            if(data.BaseMapID == 0 && data.MapTypeSub == 1) {
                if(!KeyArray.ContainsKey(data.Id)) {
                    KeyArray.Add(data.Id,data.Id);
                }
            }
        }
        List<int> keyList = new List<int>(KeyArray.Keys);
        keyList.Sort(SortMap);
        int UnlockNextBaseMapID = PlayerInfoDataTool.UnlockNextBaseMapIDInType (1);
        if (UnlockNextBaseMapID != 0)
        {
            GameObject addObj = NGUITools.AddChild(m_Grid.gameObject,m_BigMapPrefab);
            addObj.GetComponent<PveBigArea>().Set(UnlockNextBaseMapID);
            addObj.name = 0.ToString();
        }
        else
        {
            Debug.LogWarning("PVEHomeNormalItem Error");
        }
        int pCount = 0;
        for(int i=0,max=keyList.Count; i<max; ++i) {
            if(PlayerInfoDataTool.IsUnlockMap(keyList[i])) {
                GameObject addObj = NGUITools.AddChild(m_Grid.gameObject,m_BigMapPrefab);
                addObj.GetComponent<PveBigArea>().Set(keyList[i]);
                pCount++;
                addObj.name = (999999-keyList[i]).ToString ();
            }

        }

    }
    private void InitEvent() {
        // Keys are map IDs, and the values are used only inside the item name. Order follows
        // dictionary enumeration, with no sort.
        List<int> keyList = new List<int>(PlayerInfomation.Instance.openMapIDs.Keys);
           LogManager.Log_Debug ("Map Event Count:"+ keyList.Count);
        for (int i=0,max=keyList.Count; i<max; ++i) {
            GameObject addObj = NGUITools.AddChild(m_Grid.gameObject,m_BigMapPrefab);
            PveBigArea EPveBigArea = addObj.GetComponent<PveBigArea>();
            EPveBigArea.Set(keyList[i]);
            int TempEndTime = PlayerInfomation.Instance.openMapIDs[keyList[i]];
            // An end time of 1500 gives "01End:1500". Upcoming maps use a "02Start:" prefix, so
            // open-map names compare before them as strings.
            addObj.name = string.Format ("01End:{0}",TempEndTime.ToString());
        }

        // show next map
        List<int> nextKeyList = new List<int>(PlayerInfomation.Instance.nextOpenMap.Keys);
        for (int i=0,max=nextKeyList.Count; i<max; ++i) {
            GameObject addObj = NGUITools.AddChild(m_Grid.gameObject,m_BigMapPrefab);
            PveBigArea EPveBigArea = addObj.GetComponent<PveBigArea>();
            EPveBigArea.Set(nextKeyList[i]);
            int TempEndTime = PlayerInfomation.Instance.nextOpenMap[nextKeyList[i]];
            addObj.name = string.Format ("02Start:{0}",TempEndTime);
        }
    }
    /// <summary>
    /// Plain ascending comparison; 0 is returned for equal IDs.
    /// </summary>
    private int SortMap(int mapA,int mapB) {
        if(mapA>mapB) {
            return 1;
        }
        else if(mapA<mapB) {
            return -1;
        }
        return 0;
    }
}
