/*
 * Lists the current bosses and opens the detail panel for one of them. Start subscribes to the
 * list and world-boss events and requests the list behind a wait indicator. Each result adds one
 * BossListItem per boss under the grid, flagged by whether the HP map lacks that boss. When
 * world-boss details arrive, BossInfo_Panel is brought in and filled, and this dialog is
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using LogicModule;
using CSProtocol;

public class Panel_BossList : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ItemPrefab;

    [SerializeField]
    private NGUIGrid m_Grid;

    [SerializeField]
    private NGUIDraggablePanel m_Panel;

    private List<BossListItem> m_Items = new List<BossListItem>();

    // Use this for initialization
    void Start()
    {
        MenuObject.Instance.onGetBossListResult += onGetBossListResult;
        MenuObject.Instance.onGetWorldBoss += onGetWorldBoss;

        // 获取boss列表信息
        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.GetBossList());
        PanelManagerCtrl.ShowWait();
    }

    void OnDestroy()
    {
        MenuObject.Instance.onGetBossListResult -= onGetBossListResult;
        MenuObject.Instance.onGetWorldBoss -= onGetWorldBoss;
    }

    private void onGetBossListResult(mapBossInfo bossMap, mapInt64Int64 bossHPMap)
    {
        PanelManagerCtrl.HideWait();

        // Items follow the enumeration order of the map's values.
        List<SBossInfo> bossList = new List<SBossInfo>(bossMap.Values);

        m_Items.Clear();
        int index = 0;
        foreach (SBossInfo info in bossList)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(m_ItemPrefab);
            BossListItem item = obj.GetComponent<BossListItem>();

            obj.transform.parent = m_Grid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;

            // Zero-padded names, e.g. index 7 becomes Item007, keep name order equal to index
            // order up to 999.
            obj.name = string.Format("Item{0:000}", index);

            // The flag is true when bossHPMap has no entry for this boss's dbID.
            item.Set(info, !bossHPMap.ContainsKey(info.dbID));
            m_Items.Add(item);

            ++index;
        }

        m_Grid.Reposition();
    }

    private void onGetWorldBoss(SBossInfo info)
    {
        // The panel is brought in before its component is fetched, so Set reaches the shown
        // BossInfo_Panel.
        PanelManagerCtrl.HideWait();
        PanelManagerCtrl.BringIn("BossInfo_Panel", SwitchType.None);
        PanelManagerCtrl.GetPanelComponent<Panel_BossInfo>("BossInfo_Panel").Set(info);

        // The list dialog is closed only after the detail panel has its data.
        PanelManagerCtrl.DestroyDialog("BossList_Dlg");
    }
}
