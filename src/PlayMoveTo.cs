/*
 * Plays card fly animations using two dedicated Cardholder copies. Each copy is filled with the
 * moving card, placed at the source and tweened in a straight line for 0.35 s. StartMoveTo aims at
 * the card's object in the swap dialog when it can find one, and otherwise at m_EndTran.
 * StartMoveTo1 runs a coroutine that moves toward a given slot and fills that slot with the card
 * after 0.30 s.
 */
using UnityEngine;
using System.Collections;

public class PlayMoveTo : MonoBehaviour {
    [SerializeField]
    private Transform m_StartTran = null;
    [SerializeField]
    private Transform m_EndTran = null;
    GameObject m_AddObj;
    [SerializeField]
    private Cardholder m_CardHolder = null;
    [SerializeField]
    private Cardholder m_CardToTeamCardHolder = null;
	void Start () {
		
	}
	
    public void StartMoveTo (Cardholder pCardholder) {
        m_CardHolder.Set(pCardholder.Card.Info);
        m_CardHolder.transform.position = pCardholder.gameObject.transform.position;
        // Keeps x and y from the world placement but forces local z to -10.
        m_CardHolder.transform.localPosition = new Vector3 (m_CardHolder.transform.localPosition.x,m_CardHolder.transform.localPosition.y,-10);
        Vector3 tStartVec3 = pCardholder.gameObject.transform.position;
        // Only _path[1] is passed to iTween; _path[0] just records the start.
        Vector3[] _path = new Vector3[2];
        _path[0] = tStartVec3;
        _path[1] = m_EndTran.position;
        Panel_Cardbag_Swap Temps = PanelManagerCtrl.GetDialogComponent<Panel_Cardbag_Swap>("CardTeamSwap_Dlg");
        if(Temps != null) {
            GameObject g_obj = Temps.GetCardObj(pCardholder.Card.Info.bagSlot);
            if (g_obj != null) {
                _path[1] = g_obj.transform.position;
                // Keeps the target object's x and y, with world z set to -10.
                _path[1] = new Vector3(_path[1].x,_path[1].y,-10);
            }
        }
        // iTween sends the "MakeEmpty" message to the moved holder's GameObject on completion,
        // clearing the copy once it arrives.
        iTween.MoveTo (m_CardHolder.gameObject, iTween.Hash("position",_path[1],"time",0.35f,"easetype",iTween.EaseType.linear,"oncomplete","MakeEmpty"));
    }

    public void StartMoveTo1(GameObject pEndPosition,DeckItem_Select pDeckItem_Select ,int TeamID,CardInfo pCardInfo) {
        StartCoroutine (Move1(pEndPosition,pDeckItem_Select,TeamID,pCardInfo));
    }

    private IEnumerator Move1(GameObject pEndPosition,DeckItem_Select pDeckItem_Select, int TeamID,CardInfo pCardInfo) {
        // Waits one frame before reading any positions.
        yield return null;
        Vector3 tStartVec3 = pDeckItem_Select.transform.position;
        Vector3 tEndVec3 = pEndPosition.transform.position;
        m_CardToTeamCardHolder.Set (pDeckItem_Select.Card.Info);
        m_CardToTeamCardHolder.transform.position = tStartVec3;
        m_CardToTeamCardHolder.transform.localPosition = new Vector3 (m_CardToTeamCardHolder.transform.localPosition.x,m_CardToTeamCardHolder.transform.localPosition.y,-10);
        Vector3[] _path = new Vector3[2];
        _path[0] = tStartVec3;
        _path[1] = tEndVec3;

        Panel_Cardbag_Swap tPanel = PanelManagerCtrl.GetDialogComponent<Panel_Cardbag_Swap>("CardTeamSwap_Dlg");
        if(tPanel != null) {
            _path[1] = new Vector3(_path[1].x,_path[1].y,-10);
        }
        iTween.MoveTo (m_CardToTeamCardHolder.gameObject, iTween.Hash("position",_path[1],"time",0.35f,"easetype",iTween.EaseType.linear,"oncomplete","MakeEmpty"));
        // 0.30 s is shorter than the 0.35 s tween, so the target slot is filled just before the
        // copy arrives and clears itself.
        yield return new WaitForSeconds(0.30f);
        pEndPosition.GetComponent<TeamCardholder>().Set(TeamID,pCardInfo);
    }
}
