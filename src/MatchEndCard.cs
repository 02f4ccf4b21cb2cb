/*
 * Shows a card's experience gain after a match. Set draws the card and its old bar, then starts a
 * coroutine. The coroutine animates the bar from the old value to the card's new data in the
 * player's card list. For each level gained, the bar fills up, plays an effect and restarts from
 * zero. At the end the holder shows the new card data.
 */
using UnityEngine;
using System.Collections;

public class MatchEndCard : MonoBehaviour 
{
    [SerializeField]
    private Cardholder      m_Holder;
    [SerializeField]
    private NGUISlider      m_ExpBar;
    [SerializeField]
    private NGUILabel       m_Text;

    [SerializeField]
    private GameObject      m_VFXPrefab;

	void Start () 
    {
	
	}
	
    public void Set(CardInfo info)
    {
        // A null card hides this slot and starts no animation.
        if (info == null)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
        }
        m_Holder.Set(info);
        // The bar value is EXP over NeedExp, for example 30 of 120 gives 0.25.
        m_ExpBar.sliderValue = (float)info.EXP / (float)info.NeedExp;
        StartCoroutine(expCoroutine());
    }

    IEnumerator expCoroutine()
    {
        float curPer = (float)m_Holder.Card.Info.EXP / (float)m_Holder.Card.Info.NeedExp;
        int lvPer = m_Holder.Card.Info.Level;
        // The new state is read from the player's card list by the card's bag slot, so that list
        // must already be updated when Set runs.
        CardInfo newInfo = PlayerInfomation.Instance.CardData[m_Holder.Card.Info.bagSlot];
        float tarPer = (float)newInfo.EXP / (float)newInfo.NeedExp;
        int lvTar = newInfo.Level;
        m_ExpBar.sliderValue = curPer;

        while (true)
        {
            // The bar moves by the frame time, so a full bar takes about one second.
            curPer += Time.deltaTime;
            if (lvPer < lvTar)
            {
                if (curPer >= 1)
                {
                    curPer = 1;
                    m_ExpBar.sliderValue = curPer;
                    m_VFXPrefab.SetActive(true);
                    // After each level-up there is a short pause, then the bar restarts at zero.
                    // For example, going from level 3 at 0.5 to level 4 at 0.25 fills 0.5 to 1,
                    // pauses, then runs 0 to 0.25.
                    yield return new WaitForSeconds(0.1f);
                    curPer = 0;
                    lvPer ++;
                }
            }
            else
            {
                if (curPer >= tarPer)
                {
                    curPer = tarPer;
                    m_ExpBar.sliderValue = curPer;
                    break;
                }
            }
            m_ExpBar.sliderValue = curPer;
            yield return null;
        }
        print(string.Format("{0}/{1}", newInfo.EXP, newInfo.NeedExp));
        m_Holder.Set(newInfo);
        // The text appears only when the new card's bar is full and its level equals the player's
        // level.
        if (newInfo.EXP == newInfo.NeedExp && newInfo.Level == PlayerInfomation.Instance.Level)
        {
            m_Text.enabled = true;
        }
    }
}
