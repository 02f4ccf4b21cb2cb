/*
 * Friends screen with three sub-views: the friend list, applications and add-friend. Only one is
 * shown at a time, and the others are moved off screen. Start points the top bar's back target at
 * Home_Panel and hides the bottom bar. It then subscribes the two counter refreshes and runs Init.
 * OnDestroy detaches them and shows the bottom bar again.
 */
using UnityEngine;

public class Panel_HomeFriend : MonoBehaviour {
    [SerializeField]
    private NGUILabel m_FriendNumInfo;

    [SerializeField]
    private NGUILabel m_AddFriendLabel;

    [SerializeField]
    private XUIButton m_BackBtn;

    [SerializeField]
    private XUIButton m_FriendBtn;

    [SerializeField]
    private XUIButton m_ApplyBtn;

    [SerializeField]
    private XUIButton m_AddBtn;

    [SerializeField]
    private GameObject m_FriendObj;

    [SerializeField]
    private GameObject m_AddObj;

    [SerializeField]
    private GameObject m_ApplyObj;

	void Start () {
        Panel_Top.Instance.SetBackPanel("Home_Panel");
        MenuObject.Instance.onRemoveApplicant += InitAddFriendNum;
        MenuObject.Instance.onFriendOperate += InitFriendNumInfo;
        Panel_Top.Instance.ShowBottom(false);
        Init();
	}

    void OnDestroy() {
        MenuObject.Instance.onRemoveApplicant -= InitAddFriendNum;
        MenuObject.Instance.onFriendOperate -= InitFriendNumInfo;
        Panel_Top.Instance.ShowBottom(true);
    }

    private void Init() {
        SwitchState(1);
        m_FriendBtn.AddClickDelegate(FriendListDelegate);
        m_ApplyBtn.AddClickDelegate(ApplyDelegate);
        m_AddBtn.AddClickDelegate(AddDelegate);
        m_BackBtn.AddClickDelegate(BackDelegate);
        InitAddFriendNum(string.Empty);
        InitFriendNumInfo();
    }

    private void BackDelegate(GameObject gObj) {
        PanelManagerCtrl.BringIn("Home_Panel", SwitchType.None);
    }

    private void FriendListDelegate(GameObject gObj) {
        SwitchState(1);
    }

    private void ApplyDelegate(GameObject gObj) {
        SwitchState(2);
    }

    private void AddDelegate(GameObject gObj) {
        SwitchState(3);
    }

    private void SwitchState(int tFlag) {
        // 1 shows the list, 2 the applications and 3 the add view; hidden views go to x = -6000.
        // Any other value leaves every position unchanged.
        if (tFlag == 1) {
            m_FriendObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_AddObj.transform.localPosition = new Vector3(-6000f, 0f, 0f);
            m_ApplyObj.transform.localPosition = new Vector3(-6000f, 0f, 0f);
        }
        else if (tFlag == 2) {
            m_FriendObj.transform.localPosition = new Vector3(-6000f, 0f, 0f);
            m_ApplyObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            m_AddObj.transform.localPosition = new Vector3(-6000f, 0f, 0f);
        }
        else if (tFlag == 3) {
            m_FriendObj.transform.localPosition = new Vector3(-6000f, 0f, 0f);
            m_ApplyObj.transform.localPosition = new Vector3(-6000f, 0f, 0f);
            m_AddObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    /// <summary>
    /// The account argument is not read; it only matches the onRemoveApplicant signature, which is
    /// why Init passes string.Empty.
    /// </summary>
    private void InitAddFriendNum(string account) {
        int tApplicantNum = PlayerInfomation.Instance.FriendApplicantDict.Count;
        m_AddFriendLabel.text = tApplicantNum.ToString();
        // The badge, which is the label's parent, is hidden at zero applicants. Example: 3 pending
        // applicants shows "3"; 0 hides it.
        NGUITools.SetActive(m_AddFriendLabel.transform.parent.gameObject, !(tApplicantNum == 0));
    }

    private void InitFriendNumInfo() {
        if (m_FriendNumInfo == null) {
            return;
        }

        // Shows the friend count against the limit, for example 12 friends with a limit of 50
        // gives "12/50".
        m_FriendNumInfo.text = PlayerInfomation.Instance.FriendDict.Count + "/" + PlayerInfomation.Instance.FriendMaxNum;
    }
}
