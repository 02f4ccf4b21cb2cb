/*
 * Maintains three badges: unread PvP battle reports, finished expedition tasks and their sum. The
 * report count is recomputed on start and on each attack or defence report event. The expedition
 * count is recomputed through a one-second throttle, from Update while OpenExpedition is true and
 * from each Init. The total is rebuilt every frame from the two stored counts. Each badge object
 * hides at 0 and each label shows its number; unassigned references are skipped.
 */
using UnityEngine;

public class PlayerInfoPVPNum : MonoBehaviour {
    [SerializeField]
    private NGUILabel m_PVPBattleNumLabel = null;
    [SerializeField]
    private GameObject m_PVPBattleContent = null;
    private int m_PVPBattleNum;
    public bool OpenExpedition = false;
    [SerializeField]
    private NGUILabel m_ExpeditionTaskNumLabel = null;
	[SerializeField]
	private GameObject m_ExpeditionTaskContent = null;
    private int m_ExpeditionTaskNum;
    private float PreRefreshTime;
    private float RefreshTime = 1f;

    [SerializeField]
    private NGUILabel m_AllNumLabel = null;
    [SerializeField]
    private GameObject m_AllContent = null;
    private int m_AllNum = 0;

    void Start () {
        // Each report event reruns Init, which recounts the reports and tries an expedition
        // recount.
        MenuObject.Instance.onAttackBattleReportUpdate += Init;
        MenuObject.Instance.onDefenceBattleReportUpdate += Init;
        Init ();
	}

    void OnDestroy() {
        MenuObject.Instance.onAttackBattleReportUpdate -= Init;
        MenuObject.Instance.onDefenceBattleReportUpdate -= Init;
    }

    private void Init () {
        OnUpdatePVPNum();
        OnUpdateExpeditionTaskState ();
    }

    void Update () {
        if(OpenExpedition) {
            OnUpdateExpeditionTaskState();
        }
        OnUpdateAll ();
    }

    private void OnUpdateAll() {
        // Uses the last stored counts, so the total can lag the expedition count by up to
        // RefreshTime.
        m_AllNum = m_PVPBattleNum + m_ExpeditionTaskNum;
        if(m_AllContent != null) {
            NGUITools.SetActive(m_AllContent,(m_AllNum==0)?false:true);
        }
        if(m_AllNumLabel != null) {
            m_AllNumLabel.text = m_AllNum.ToString();
        }
    }

    private void OnUpdatePVPNum() {
        m_PVPBattleNum = 0;
        var AttackReportArray = PlayerInfomation.Instance.AttackReport;
        var DefenceReportArray = PlayerInfomation.Instance.DefenceReport;
        foreach(var Item in AttackReportArray) {
            // Reports with value 2 set in flag are counted here and then subtracted from the
            // total. For example, 5 attack and 3 defence reports with 6 flagged give 5 + 3 - 6 =
            // 2.
            int flag2 = Item.Value.flag & 2;
            if(flag2 == 2) {
                m_PVPBattleNum++;
            }
        }

        foreach(var Item in DefenceReportArray) {
            int flag2 = Item.Value.flag & 2;
            if(flag2 == 2) {
                m_PVPBattleNum++;
            }
        }
        m_PVPBattleNum = AttackReportArray.Count + DefenceReportArray.Count - m_PVPBattleNum;
        if (m_PVPBattleContent != null) {
            NGUITools.SetActive(m_PVPBattleContent,(m_PVPBattleNum==0)?false:true);
        }
        if(m_PVPBattleNumLabel != null) {
            m_PVPBattleNumLabel.text = m_PVPBattleNum.ToString();
        }
    }

    private void OnUpdateExpeditionTaskState() {
        // PreRefreshTime starts at 0, so the first pass happens once realtimeSinceStartup exceeds
        // 1 s; after that, at most one recount runs per RefreshTime. The timestamp is set before
        // the null check, so missing task data also waits a full second before the next try.
        if(PreRefreshTime < Time.realtimeSinceStartup - RefreshTime) {
            PreRefreshTime = Time.realtimeSinceStartup;
            if(PlayerInfomation.Instance.ExpeditionTaskData == null) {
                return;
            }

            // Only reached with task data present; otherwise the previous count and badge stay as
            // they were.
            m_ExpeditionTaskNum = 0;

            foreach(var ite in PlayerInfomation.Instance.ExpeditionTaskData.taskMap) {
                SExpeditionTask sExpeditionTask = ite.Value;
                if(PlayerInfoDataTool.IsFinishedExpedition(sExpeditionTask)) {
                    m_ExpeditionTaskNum++;
                }
            }
            if (m_ExpeditionTaskContent != null) {
                NGUITools.SetActive(m_ExpeditionTaskContent,(m_ExpeditionTaskNum==0)?false:true);
            }
            if(m_ExpeditionTaskNumLabel != null) {
                m_ExpeditionTaskNumLabel.text = m_ExpeditionTaskNum.ToString();
            }
        }
    }
}
