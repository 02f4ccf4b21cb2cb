/*
 * Shows the end-of-match result. Set resets the panel, fills the level and experience bar with the
 * pre-match values from PlayerInfomation, then branches on the winning team. On a win,
 * winCoroutine plays the win effect, then the stars, the deck cards, an animated experience count
 * with level-ups and the reward items, and only then shows the OK button. A loss only shows the
 * lose group. The coroutine sets m_LevelUp, which okDelegate reads to choose the next dialog or
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using IUnityEvent;

public class Panel_MatchEnd : MonoBehaviour {

	[SerializeField]
	private List<MatchEndStar> m_Stars;

	[SerializeField]
	private XUIButton m_Ok01;
	[SerializeField]
	private XUIButton m_Ok02;
	[SerializeField]
	private XUIButton m_Ok03;

	[SerializeField]
	private GameObject m_WinGroup;
	[SerializeField]
	private GameObject m_LoseGroup;

	[SerializeField]
	private GameObject m_WinEffect;

	[SerializeField]
	private GameObject m_PanelObject;
	[SerializeField]
	private NGUITweener[] m_WinObjectTween;

	[SerializeField]
	private Transform m_WinVFX;

	[SerializeField]
	private NGUISlider m_ExpBar;
	[SerializeField]
	private NGUILabel m_ExpText;
	[SerializeField]
	private NGUILabel m_LvText;

	[SerializeField]
	private NGUILabel m_GainExpText;

	[SerializeField]
	private List<MatchEndCard> m_Cards;

	[SerializeField]
	private NGUILabel m_Reward;

	[SerializeField]
	private Transform m_RewardGroupHolder;
	[SerializeField]
	private Transform m_RewardPrefab;
	[SerializeField]
	private Transform m_RewardVFX;

	[SerializeField]
	private XUIButton m_OkButton;
	[SerializeField]
	private XUIButton m_AgainButton;

	/// <summary>
	/// Total experience gained this match, as passed to Set; the exp animation counts up to it.
	/// </summary>
	private int m_Exp;
	private int m_StarNum;

	/// <summary>
	/// Experience within the current level and the amount needed for it. They start from the
	/// pre-match values and restart on each level-up in the animation.
	/// </summary>
	private int m_CurrentExp;
	private int m_NeedExp;

	/// <summary>
	/// Set once the animated experience passes a level threshold; okDelegate then opens the
	/// level-up dialog before anything else.
	/// </summary>
	private bool m_LevelUp = false;

	void Start(){
		m_OkButton.AddClickDelegate( okDelegate );

		// All three secondary buttons share one handler that returns to the main menu on the card
		// team panel.
		m_Ok01.AddClickDelegate( ok1Delegate );
		m_Ok02.AddClickDelegate( ok1Delegate );
		m_Ok03.AddClickDelegate( ok1Delegate );

		// Cards stay hidden until winCoroutine fills them from the pre-battle deck.
		for (int i = 0; i < m_Cards.Count; ++i) {
			m_Cards[i].gameObject.SetActive(false);
		}

		SoundManager.Instance.StopMusic();
	}

	public void Set(byte WinTeamID, int star, int exp, vectorRewardItems RewardItemIDList){
		m_WinGroup.SetActive(false);
		m_LoseGroup.SetActive(false);

		m_WinEffect.SetActive(false);

		m_PanelObject.SetActive(false);

		m_Exp = exp;
		m_StarNum = star;

		m_CurrentExp = PlayerInfomation.Instance.PrevExp;
		m_NeedExp = PlayerInfomation.Instance.PrevNeedExp;
		
		m_GainExpText.text = string.Format("+{0} XP", exp);
		
		m_LvText.text = string.Format("LV.{0}", PlayerInfomation.Instance.PrevLevel);
		m_ExpBar.sliderValue = (float)m_CurrentExp/(float)m_NeedExp;
		
		m_ExpText.text = string.Format("{0}/{1}", m_CurrentExp, m_NeedExp);

		// Team 0 counts as this player's win; any other ID shows the lose group.
		if (WinTeamID == 0) {
			setWin(RewardItemIDList);
			UISoundManager.instance.Play("Win");
		} else {
			setLose();
			UISoundManager.instance.Play("Lose");
		}
	}

	void setWin(vectorRewardItems RewardItemIDList){
		// Both buttons stay hidden while the win sequence plays; the OK button is shown again at
		// the end of winCoroutine.
		m_OkButton.gameObject.SetActive(false);
		m_AgainButton.gameObject.SetActive(false);
		StartCoroutine(winCoroutine(RewardItemIDList));
	}

	IEnumerator winCoroutine(vectorRewardItems RewardItemIDList)
	{
		m_WinEffect.SetActive(true);
		yield return new WaitForSeconds(1.5f);

		Instantiate(m_WinVFX, Vector3.zero, Quaternion.identity);
		yield return new WaitForSeconds(0.5f);

		// A negative map ID skips the result panel entirely. After a short pause the OK handler
		// runs directly, with m_LevelUp still false, so it goes straight to scene routing.
		if(PlayerInfomation.Instance.MapID < 0){
            yield return new WaitForSeconds(0.5f);
            okDelegate(null);
            yield break;
		}

		m_WinEffect.SetActive(false);
		m_PanelObject.SetActive(true);
		m_WinGroup.SetActive(true);

		yield return null;
		m_WinObjectTween[0].Play(true);
		UISoundManager.instance.Play("PanelSlides");
		yield return new WaitForSeconds(0.5f);

		// Stars appear one by one, 0.4 s apart, each followed by the legacy Card_Ani animation on
		// this object.
		for(int i=0;i<m_StarNum;++i)
		{
			m_Stars[i].Show();
			yield return new WaitForSeconds(0.4f);
			animation.Play("Card_Ani");
		}

		m_WinObjectTween[1].Play(true);
		UISoundManager.instance.Play("PanelSlides");
		yield return new WaitForSeconds(0.5f);

		// The deck is cleared once it has filled the cards, so it is shown for this match only.
		for(int i=0; i < PlayerInfomation.Instance.PreBattleDeck.Count; ++i){
			m_Cards[i].Set(PlayerInfomation.Instance.PreBattleDeck[i]);
		}
		PlayerInfomation.Instance.PreBattleDeck.Clear();

		/*
		 * Exp Section
		 */
		float time = 0;
		// prevLevelExp holds the part of m_Exp already spent finishing earlier levels, so gainExp
		// is measured within the current level.
		int prevLevelExp = 0;
		int lv = PlayerInfomation.Instance.PrevLevel;

		AudioSource tAudioSource = UISoundManager.instance.Play("ScorePoints", true);
		while(true)
		{
			// The shown total grows linearly to m_Exp over two seconds of time. Example: with
			// m_Exp 100, m_CurrentExp 80 and m_NeedExp 100, gainExp is 20 at time 0.4, which fills
			// the level; prevLevelExp becomes 20 and the bar restarts at 0. At time 2, gainExp is
			// floor(100 - 20) = 80, which reaches m_Exp, so the loop ends with 80 shown in the new
			// level.
			int gainExp = Mathf.FloorToInt(m_Exp * time/2 - prevLevelExp);
			bool finish = false;
			// Clamps the last step so the total never passes m_Exp, and marks the loop to end
			// after this frame is drawn.
			if(gainExp + prevLevelExp >= m_Exp)
			{
				gainExp = m_Exp-prevLevelExp;
				finish = true;
			}

			if(gainExp + m_CurrentExp >= m_NeedExp)
			{
				m_LevelUp = true;
                prevLevelExp += m_NeedExp - m_CurrentExp;
				m_ExpBar.sliderValue = 1.0f;
				m_ExpText.text = string.Format("[00ff00]{0}[-]/{1}", m_NeedExp, m_NeedExp);

                // The full bar is held for 0.3 s before it restarts.
                yield return new WaitForSeconds(0.3f);
                
            lv++;
				// After each level-up the requirement is read from the player's current NeedExp
				// and the counter restarts from zero.
				m_NeedExp = PlayerInfomation.Instance.NeedExp;
				m_CurrentExp = 0;
				gainExp = 0;
			}

			time += Time.deltaTime;
			m_ExpBar.sliderValue = (float)(gainExp + m_CurrentExp)/(float)m_NeedExp;
			m_ExpText.text = string.Format("[00ff00]{0}[-]/{1}", gainExp + m_CurrentExp, m_NeedExp);

			m_LvText.text = string.Format("LV.{0}", lv);
			yield return null;

			// Breaking after the yield lets the final value be drawn for one frame.
			if(finish)break;
		}

		// The looping count sound is stopped by destroying the object that carries its
		// AudioSource.
		if(tAudioSource != null)
			Destroy(tAudioSource.gameObject);

		// Redraws the final state from the totals: the exp left after completed levels plus what
		// the level already held.
		m_ExpBar.sliderValue = (float)(m_Exp - prevLevelExp + m_CurrentExp)/(float)m_NeedExp;

		m_ExpText.text = string.Format("[00ff00]{0}[-]/{1}", m_Exp - prevLevelExp + m_CurrentExp, m_NeedExp);
		yield return new WaitForSeconds(0.5f);
		/*
		 * End of exp section
		 */


		/*
		 * Reward Section
		 */
		m_WinObjectTween[2].Play(true);
		UISoundManager.instance.Play("PanelSlides");
		
		yield return new WaitForSeconds(0.5f);

		StringBuilder sb = new StringBuilder();

		int idx = 0;
		foreach(SRewardItem item in RewardItemIDList){
			sb.AppendFormat("{0} x {1}\n", item.itemID, item.count);
			Transform t = Instantiate(m_RewardPrefab) as Transform;
			t.parent = m_RewardGroupHolder;
			t.localScale = Vector3.one;
			t.localPosition = Vector3.zero;
			// Children are named by their index in the reward list.
			t.name = idx++ + "";
            // Waits one frame after parenting before the item is filled and the grid repositioned.
            yield return null;
			
			t.GetComponent<BagShowItem>().Set(item.itemID, (int)item.count);
			m_RewardGroupHolder.GetComponent<NGUIGrid>().Reposition();

			yield return new WaitForSeconds(0.5f);
			UISoundManager.instance.Play("Rewardfeedback");
			// Each reward gets its own feedback sound and effect at the item's position, 0.5 s
			// apart.
			Instantiate(m_RewardVFX, t.position, Quaternion.identity);
		}
		// The label gets one "item x count" line per reward.
		m_Reward.text = sb.ToString();

		yield return new WaitForSeconds(0.5f);
		m_OkButton.gameObject.SetActive(true);
		/*
		 * End of reward section
		 */
	}

	void setLose(){
		
		m_PanelObject.SetActive(true);		
		m_LoseGroup.SetActive(true);
	}

	void ok1Delegate(GameObject obj)
	{
		// The start panel is set before the scene loads, so the main scene opens on the card team
		// panel.
		Scene_Main.StartPanelName = "CardAllTeam_Panel";

		UIManager.LoadScene("Menu_Main");
	}

	void okDelegate( GameObject obj ){

        // Priority runs level-up dialog, then unlock notices, then a scene chosen by game type and
        // map ID. The first two swap this dialog for another instead of changing scene.
        if (m_LevelUp)
        {
            PanelManagerCtrl.ShowDialog("LevelUp_Dlg");
            PanelManagerCtrl.DestroyDialog("MatchEnd_Dlg");
        }
        else if (PlayerInfomation.Instance.UnlockInfo.Count > 0)
        {
            PanelManagerCtrl.DestroyDialog("MatchEnd_Dlg");
            PanelManagerCtrl.ShowDialog("UnlockInfo_Dlg");
		} else if(MainGameUnity.instance != null){
			// PvE matches return to level selection. Otherwise map IDs -1, -2 and -3 each pick
			// their own destination, and any other map ID loads the main menu, opening the PvE
			// home panel only for map ID 0.
			if(MainGameUnity.instance.game.gameType == LogicModule.MainGame.EGameStyle.eGameStyle_PvE){
				UIManager.LoadScene("Menu_PVELevel");
            }
			else if(PlayerInfomation.Instance.MapID == -1){
				UIManager.LoadScene("Menu_Main");
				Scene_Main.StartPanelName = "PVPHome_Panel";
			}
            else if (PlayerInfomation.Instance.MapID == -2)
            {
                // For map ID -2 the arena map ID is stored in TempData and
                // Panel_PveLevel.FastIntoMap is set before the level scene loads.
                TempData.GlobalDatas.AddData("PveBigArena", GameEnum.LostIsLandMapID);
                Panel_PveLevel.FastIntoMap = true;
                UIManager.LoadScene("Menu_PveLevel");
            }
			else if(PlayerInfomation.Instance.MapID == -3){
				UIManager.LoadScene("Menu_Main");
				Scene_Main.StartPanelName = "Mine_Panel";
			}
			else{
				UIManager.LoadScene("Menu_Main");
                if (PlayerInfomation.Instance.MapID == 0)
                {
                    Scene_Main.StartPanelName = "PVEHome_Panel";
                }
			}
		}
	}

	void againDelegate( GameObject obj ){
		
	}
}
