/*
 * Runs a single tutorial instance that shows speaker text, popup dialogs, a pointing finger tip, a
 * click mask and world-view or new-card panels. It loads each of these from Resources/Tutorial
 * under the PanelManager object. Highlight targets register themselves by name through AddObj, and
 * a highlight step waits for its target before pointing at it and following it every frame. Most
 * completion paths end in CurrentStepComplete, which clears the mask and finger tip and raises
 * onStepComplete with a step ID. Most of them report m_curSubStepID, so SetCurSubStepID should be
 * called before a sub-step starts.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour 
{ 
static Tutorial m_instance;
/// <summary>
/// Awake sets the instance and OnDestroy clears it; when it is null, the getter logs a warning and
/// still returns null.
/// </summary>
public static Tutorial Instance
{
get
{
if(m_instance == null)
{
LogManager.Log_Warn( "Tutorial Script Is Missing" );
}
return m_instance;
}
}

/// <summary>
/// Hiding the mask layer and the finger tip moves them to this far-off point rather than
/// deactivating them, so the next show reuses the same objects.
/// </summary>
Vector3 m_v3Hide = Vector3.one * 10000.0f;
/// <summary>
/// Name of the current highlight target; the highlight coroutines, CheckCurrentStep_Button and
/// ClickTip all read it.
/// </summary>
string m_objName = string.Empty;
/// <summary>
/// AddObj ignores a duplicate name and keeps the first registered script.
/// </summary>
Dictionary< string , TutorialHighLight > m_tutorialObjDict = new Dictionary< string , TutorialHighLight >();

[SerializeField]
GameObject m_loadingDlg;
TutorialSpeaker m_speaker;
TutorialWorldView m_worldView;
TutorialNewCard m_newCard;
TutorialPopupDialog m_popupDialog;
TutorialFingerTip m_fingerTip;
GameObject m_colliderMaskLayer;
int m_curSubStepID = 0;

public event TutorialInfo.CallbackDelegateInt onStepComplete;
string m_curSceneName = string.Empty;
/// <summary>
/// The scene step completes when this matches m_curSceneName, and whichever of CheckScene or
/// SetSceneName runs second does the comparison.
/// </summary>
string m_targetSceneName = string.Empty;

void Awake()
{          
m_instance = this;
}

void Start()
{
TutorialController.Instance.RegisterEvent();
}

void OnDestroy()
{
TutorialController.Instance.UnregisterEvent();
m_instance = null;
}

public void AddObj( string objName , TutorialHighLight highLightScript )
{
if( !m_tutorialObjDict.ContainsKey( objName ) )
{
m_tutorialObjDict.Add( objName , highLightScript );
}
}

public void RemoveObj( string objName )
{
if( m_tutorialObjDict.ContainsKey( objName ) )
{
m_tutorialObjDict[objName] = null;
m_tutorialObjDict.Remove( objName );
}
}

/// <summary>
/// Instantiates Resources/Tutorial/prefabName under PanelManager at unit scale and z -1000, and
/// returns its T component, or null when no PanelManager exists.
/// </summary>
T GetScriptByObjName< T >( string prefabName ) where T : MonoBehaviour
{
GameObject PM = GameObject.Find("PanelManager");
if(PM != null)
{
GameObject goInstance = Instantiate(Resources.Load("Tutorial/"+prefabName)) as GameObject;
goInstance.transform.parent = PM.transform;
goInstance.transform.localScale = Vector3.one;
goInstance.transform.localPosition = new Vector3(0 , 0 , -1000);
return goInstance.GetComponent< T >();
}
return null;
}

/// <summary>
/// Only drops the reference, unlike the other Remove methods, which destroy the GameObject.
/// </summary>
public void RemoveSpeaker()
{
m_speaker = null;
}

void RemoveWorldView()
{
if( m_worldView != null )
{
GameObject.Destroy( m_worldView.gameObject );
m_worldView = null;
}
}

void RemoveNewCard()
{
if( m_newCard != null )
{
GameObject.Destroy( m_newCard.gameObject );
m_newCard = null;
}
}

public void RemoveDialog()
{
if( m_popupDialog != null )
{
GameObject.Destroy( m_popupDialog.gameObject );
m_popupDialog = null;
}
}

public void RemoveFingerTip()
{
if( m_fingerTip != null )
{
GameObject.Destroy( m_fingerTip.gameObject );
m_fingerTip = null;
}
}

public bool GetSpeakerActive()
{
if( m_speaker != null )
{
return m_speaker.gameObject.activeSelf;
}
return false;
}

public void SetSpeakerActiveFalse()
{ 
if( m_speaker != null )
{
m_speaker.Stop();
m_speaker.gameObject.SetActive( false );
}
}

public void SetCurSubStepID( int nID )
{
m_curSubStepID = nID;
}

public void ShowTalk( string strTalk )
{
if( m_speaker == null )
{
m_speaker = GetScriptByObjName< TutorialSpeaker >( "Speaker" );
}
if( !m_speaker.gameObject.activeSelf )
{
m_speaker.gameObject.SetActive( true );
}
m_speaker.SetLabelContent( strTalk );
}

/// <summary>
/// Completion fires only while the speaker is visible, so a repeated call does not report the step
/// twice.
/// </summary>
public void HideTalk()
{
if( m_speaker.gameObject.activeSelf )
{
m_speaker.gameObject.SetActive( false );
CurrentStepComplete( m_curSubStepID );
}
}

public void ShowDialog( string strTextContent )
{
if( m_popupDialog == null )
{
m_popupDialog = GetScriptByObjName< TutorialPopupDialog >( "PopupDialog" );
}
m_popupDialog.gameObject.SetActive( true );
m_popupDialog.SetDialogContent( strTextContent );
}

/// <summary>
/// Completes whenever a dialog exists, even when it is already hidden.
/// </summary>
public void HideDialog()
{
if( m_popupDialog != null )
{
m_popupDialog.gameObject.SetActive( false );
CurrentStepComplete( m_curSubStepID );
}
}

/// <summary>
/// Created once and then only moved, either to the target position or to m_v3Hide.
/// </summary>
void ShowMaskLayer( Vector3 v3Position )
{
if( m_colliderMaskLayer == null )
{
GameObject goPanelManager = GameObject.Find( "PanelManager" );
if( goPanelManager != null )
{
m_colliderMaskLayer = Instantiate( Resources.Load( "Tutorial/MaskLayer" ) ) as GameObject;
m_colliderMaskLayer.transform.parent = goPanelManager.transform;
m_colliderMaskLayer.transform.localScale = Vector3.one;
}
}
m_colliderMaskLayer.transform.position = v3Position;
}

void HideMaskLayer()
{
if( m_colliderMaskLayer != null )
{
m_colliderMaskLayer.transform.position = m_v3Hide;
}
}

void ShowFingerTip( int nType , Vector3 v3Position )
{
if( m_fingerTip == null )
{
m_fingerTip = GetScriptByObjName< TutorialFingerTip >( "FingerTip" );
}
m_fingerTip.transform.position = new Vector3( v3Position.x , v3Position.y , -10 );
m_fingerTip.StartFingerTip( nType );
}

void HideFingerTip()
{
if( m_fingerTip != null )
{
m_fingerTip.HideFingerTip();
m_fingerTip.gameObject.transform.position = m_v3Hide;
// Stopping by name matches the string-started UpdateFingerTipPosition coroutine.
StopCoroutine( "UpdateFingerTipPosition" );
}
}

public void StartSubStep_HighLight( int nType , string objName )
{
m_objName = objName;
StartCoroutine( ShowTip_Coroutine( nType ) );
}

IEnumerator ShowTip_Coroutine( int nType )
{
// Polls each frame until the target registers, so a step can start before its panel exists; it
// keeps waiting if the name never registers.
while( !m_tutorialObjDict.ContainsKey( m_objName ) )
{
yield return null;
}
m_tutorialObjDict[ m_objName ].SetSubStepID( m_curSubStepID );

// nType packs two settings: the ones digit selects the finger tip type, and a tens digit of 1 adds
// the mask. For example, 12 gives type 2 with the mask and 2 gives type 2 alone.
ShowFingerTip( nType % 10 , m_tutorialObjDict[ m_objName ].gameObject.transform.position );

if( nType / 10 == 1 )
{
ShowMaskLayer( m_tutorialObjDict[ m_objName ].transform.position );
}

// Tracking starts first, so a step that completes at once below stops it again.
StartCoroutine( "UpdateFingerTipPosition" );

// Completes without a click when the named top-bar button's panel is already current, e.g.
// TopUI_Home while Home_Panel shows; other names never complete here.
CheckCurrentStep_Button();
}

IEnumerator UpdateFingerTipPosition()
{
while( true )
{
// Keeps the finger tip on the moving target at z -10 until HideFingerTip stops this.
Vector3 v3Position = m_tutorialObjDict[ m_objName ].gameObject.transform.position;
m_fingerTip.transform.position = new Vector3( v3Position.x , v3Position.y , -10 );
yield return null;
}
}

void CheckCurrentStep_Button()
{
bool bCanCheckCurrentStep = false;
switch( m_objName )
{
case "TopUI_Card":
if( PanelManagerCtrl.Instance.CurPanelName == "CardAllTeam_Panel" )
{
bCanCheckCurrentStep = true;
}
break;
case "TopUI_PVE":
if( PanelManagerCtrl.Instance.CurPanelName == "PVEHome_Panel" )
{
bCanCheckCurrentStep = true;
}
break;
case "TopUI_Home":
if( PanelManagerCtrl.Instance.CurPanelName == "Home_Panel" )
{
bCanCheckCurrentStep = true;
}
break;
}

if( bCanCheckCurrentStep )
{
HideFingerTip();
CurrentStepComplete( m_curSubStepID );
}
}

/// <summary>
/// CtrlButtomAlpha, BringInPanel and BattleEnd complete at once. World view, new card and scene
/// events wait, WaitForLevelUp does nothing, and unlisted IDs are ignored.
/// </summary>
public void WaitForEvent( int eventID , string strInfo )
{
switch( eventID )
{
case (int)Emum_Event.ShowWorldView:
ShowWorldView( eventID );
break;
case (int)Emum_Event.ShowNewCard:
ShowNewCard( eventID );
break;
case (int)Emum_Event.BattleEnd:
LoadSceneBattle( strInfo );
break;
case (int)Emum_Event.CtrlButtomAlpha:
CurrentStepComplete( m_curSubStepID );
break;
case (int)Emum_Event.WaitForLevelUp:
WaitForLevelUp();
break;
case (int)Emum_Event.BringInPanel:
BringInPanel( strInfo );
break;
case (int)Emum_Event.WaitForScene:
CheckScene( strInfo );
break;
}
}

/// <summary>
/// Removes the view opened for the event, then completes with the given stepID rather than
/// m_curSubStepID.
/// </summary>
public void EndOfEvent( int stepID , int eventID )
{
switch( eventID )
{
case (int)Emum_Event.ShowWorldView:
RemoveWorldView();
break;
case (int)Emum_Event.ShowNewCard:
RemoveNewCard();
break;
case (int)Emum_Event.BattleEnd:
break;
}
CurrentStepComplete( stepID );	
}	

public void EndOfBattle()
{
CurrentStepComplete( m_curSubStepID );
}

void ShowWorldView( int eventID )
{
if( m_worldView == null )
{
m_worldView = GetScriptByObjName< TutorialWorldView >( "WorldView" );
}
m_worldView.ShowWorldView( m_curSubStepID , eventID );
}

void ShowNewCard( int eventID )
{
if( m_newCard == null )
{
m_newCard = GetScriptByObjName< TutorialNewCard >( "NewCard" );
}
m_newCard.ShowNewCardPanel( m_curSubStepID , eventID );
}

void LoadSceneBattle( string battleName )
{
EndOfBattle();
}

void WaitForLevelUp()
{
}

/// <summary>
/// Completes now if already in the scene; otherwise the target is kept for SetSceneName.
/// </summary>
void CheckScene( string strSceneName )
{
m_targetSceneName = strSceneName;
if( m_curSceneName == m_targetSceneName )
{
CurrentStepComplete( m_curSubStepID );
}
}

/// <summary>
/// On reaching the target scene, completion waits until the loading dialog goes inactive, checking
/// at each frame end.
/// </summary>
public void SetSceneName( string strSceneName )
{
m_curSceneName = strSceneName;
if( m_targetSceneName == m_curSceneName )
{
StartCoroutine( CheckLoadingDlg() );
}
}

IEnumerator CheckLoadingDlg()
{
while( m_loadingDlg.activeSelf )
{
yield return new WaitForEndOfFrame();
}
CurrentStepComplete( m_curSubStepID );
}

void BringInPanel( string panelName )
{
PanelManagerCtrl.BringIn( panelName , SwitchType.None );
Panel_Top.Instance.ShowBottom( true );
CurrentStepComplete( m_curSubStepID );
}

/// <summary>
/// Clicking a target other than the current one reports Reset or NotReset, according to that
/// object's CanResetStep. Clicking the current target stops its highlight and completes with
/// stepID.
/// </summary>
public void ClickTip( int stepID , string objName )
{
if( objName != m_objName )
{
if( m_tutorialObjDict[ objName ].CanResetStep )
{
if( m_tutorialObjDict.ContainsKey( objName ) )
{
HideFingerTip();
}
CurrentStepComplete( (int)Emum_SubReset.Reset );
}
else
{
CurrentStepComplete( (int)Emum_SubReset.NotReset );
}
}
else
{
if( m_tutorialObjDict.ContainsKey( objName ) )
{
HideFingerTip();
m_tutorialObjDict[objName].StopHighLight();
}
CurrentStepComplete( stepID );
}
}

/// <summary>
/// Clears the mask and finger tip before raising the event, so a handler that starts the next step
/// is not undone; with no subscribers, nothing is reported.
/// </summary>
public void CurrentStepComplete( int nID )
{
HideMaskLayer();
HideFingerTip();
if( onStepComplete != null ) onStepComplete( nID );
}

/// <summary>
/// Tears everything down without raising onStepComplete.
/// </summary>
public void StopAllSteps()
{
RemoveWorldView();
RemoveNewCard();
SetSpeakerActiveFalse();
HideMaskLayer();
HideFingerTip();
// Loops over a copy of the keys, so the loop does not rely on the dictionary staying unchanged
// while StopHighLight runs.
List<string> keys = new List<string>( m_tutorialObjDict.Keys );
for ( int i = 0; i < keys.Count; i++ )
m_tutorialObjDict[keys[i]].StopHighLight();
}
}
