/*
 * Composes a mail to another player by name and sends it to the game server after a confirmation
 * popup. Clicking send checks that the name and the trimmed content are not empty, then asks for
 * confirmation. An OK result copies the name and sends the request. Start subscribes to the menu's
 * send-mail event and OnDestroy removes it, and Set can fix the recipient in advance.
 */
using UnityEngine;

public class Panel_SendMail : MonoBehaviour
{
    #region memmber
    [SerializeField]
    private NGUILabel m_Nameinput;
    [SerializeField]
    private NGUILabel m_ContentInput;
    [SerializeField]
    private XUIButton m_SendBtn;
    [SerializeField]
    private XUIButton m_CancelBtn;
    private string recName = string.Empty;
	#endregion

	#region public methods
    private void Start()
    {
        // Two overloads share the name OnSendMail, and the compiler picks the one that matches
        // this event's delegate type.
        MenuObject.Instance.onSendMail += OnSendMail;
        Init();
    }
    private void OnDestroy()
    {
        MenuObject.Instance.onSendMail -= OnSendMail;
    }
	private void Init()
	{
        m_SendBtn.AddClickDelegate(OnSendClick);
        m_CancelBtn.AddClickDelegate(ClosePanel); 
	}
    #endregion

	#region private methods
    private void OnSendClick(GameObject tObject)
    {
        // The name is only checked for emptiness. The content is also trimmed, so text made only
        // of spaces is rejected.
        if (m_Nameinput.text == null ||
            m_Nameinput.text.Length <= 0)
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tNameEmpty"),null);//显示 名称不能为空
            return;
        }
        if (m_ContentInput.text == null ||
            m_ContentInput.text.Trim().Length <= 0)
        {
            PanelManagerCtrl.ShowPopup(StringLoc.Loc("tMailContentEmpty"),null);//显示 内容不能为空
            return;
        }

        //确定发送.
        PanelManagerCtrl.ShowConfirm(StringLoc.Loc("tSureSendTitle"), OnSendMail);
    }
	private void OnSendMail(PopupEndResult result)
	{
        if (result == PopupEndResult.OK)//触发该事件说明之前已经验证 所有内容已经填写了 
        {
            recName = m_Nameinput.text;
            Debug.Log("recName:" + recName);

            RequestSendMail();
        }

	}
	#region request
    /// <summary>
    /// 发送邮件请求
    /// </summary>
    private void RequestSendMail()
    {
        // Type, reason and state are left at their enum defaults and the title is fixed text. An
        // empty item list and an empty result vector are sent along with the mail.
        SMailInfo tMailInfo = new SMailInfo();
        tMailInfo.type = new EMailType();
        tMailInfo.reason = new EMailReason();
        tMailInfo.state = new EMailState();
        
        tMailInfo.senderID = (int)PlayerInfomation.Instance.CharacterID;
        tMailInfo.recvName=recName;
        tMailInfo.content = m_ContentInput.text;
        tMailInfo.title ="you have a mail,Please check ";
        vectorInt tResultVec = new vectorInt();		

        tMailInfo.itemVec = new vectorItemInfos();		

        CS_Main.Instance.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.SendMail(tMailInfo, tResultVec));
    }
	private void OnSendMail()
	{
        //确定发送结束
		PanelManagerCtrl.DestroyDialog("MailSend_Dlg");
	}
	#endregion

	#region events
	private void ClosePanel(GameObject tObject)
	{
        PanelManagerCtrl.DestroyDialog("MailSend_Dlg");
	}
	#endregion
	#endregion

    public void Set(string pSendName)
    {
        recName = pSendName;
        m_Nameinput.text = pSendName;
        // Disabling the collider on the name label's parent stops clicks on the name field, so a
        // preset recipient stays fixed.
        BoxCollider tCollider = m_Nameinput.transform.parent.gameObject.GetComponent<BoxCollider>();
        tCollider.enabled = false;
    }
}
