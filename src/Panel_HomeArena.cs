/*
 * Arena home panel with labels for team power, remaining battles and cooldown, plus shop, history,
 * leaderboard, add-battle and reset buttons. Update calls UpdateRefreshTime every frame. Init
 * attaches the five click handlers, and its only caller is the code that wires the buttons.
 */
using UnityEngine;

public class Panel_HomeArena : MonoBehaviour {
    [SerializeField]
    private NGUILabel m_TeamPower;

    [SerializeField]
    private NGUILabel m_RemainBattles;

    [SerializeField]
    private NGUILabel m_CoolDownTime;

    [SerializeField]
    private XUIButton m_ArenaShopBtn;

    [SerializeField]
    private XUIButton m_PvpHistoryBtn;

    [SerializeField]
    private XUIButton m_LeaderboradBtn;

    [SerializeField]
    private XUIButton m_AddRemainBattleBtn;

    [SerializeField]
    private XUIButton m_ResetBtn;

	void Start () {
	
	}

	void Update () {
        UpdateRefreshTime();
	}

    private void Init() {
        m_ArenaShopBtn.AddClickDelegate(ArenaShopDelegate);
        m_PvpHistoryBtn.AddClickDelegate(PvpHistoryDelegate);
        m_LeaderboradBtn.AddClickDelegate(LeaderboradDelegate);
        m_AddRemainBattleBtn.AddClickDelegate(AddRemainBattleDelegate);
        m_ResetBtn.AddClickDelegate(ResetDelegate);
    }

    private void ArenaShopDelegate(GameObject gObj) {

    }

    private void PvpHistoryDelegate(GameObject gObj) {

    }

    private void LeaderboradDelegate(GameObject gObj) {

    }

    private void AddRemainBattleDelegate(GameObject gObj) {

    }

    private void ResetDelegate(GameObject gObj) {

    }

    private void UpdateRefreshTime() {
        // The null check allows prefabs that have no cooldown label assigned; the text is
        // formatted as two-digit hours:minutes:seconds.
        if (m_CoolDownTime != null) {
            m_CoolDownTime.text = string.Format("{0:00}:{1:00}:{2:00}", 2, 2, 2);
        }
    }

    private void UpdateRemainBattleNum() {
        m_RemainBattles.text = Random.Range(0, 100).ToString();
    }
}
