/*
 * Page indicator. It highlights the icon for a 1-based page index and sets the left and right
 * arrow sprites to m_CanSprite or m_NoCanSprite, depending on whether a neighbouring page exists.
 * PageMin is fixed at 1, and PageMax is recounted from m_IconList on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamIndexIcon : MonoBehaviour {

	[SerializeField]
	private NGUISprite m_LeftDirection;

	[SerializeField]
	private NGUISprite m_RightDirection;

	[SerializeField]
	private List<NGUISprite> m_IconList;

	private int PageMin;

	private int PageMax;

	[SerializeField]
	public string m_CanSprite;

	[SerializeField]
	public string m_NoCanSprite;

	void Awake ()
	{
		PageMin = 1;
	}

	void Start ()
	{
	
	}

	private void SetDirection (int iIndex)
	{
		PageMax = m_IconList.Count;
		// With 3 icons, page 1 gives the left arrow the disabled sprite and the right arrow the
		// enabled one. Page 3 gives the reverse.
		if (iIndex <= PageMin && m_LeftDirection != null)
		{
			m_LeftDirection.spriteName = m_NoCanSprite;
		}
		else if (iIndex > PageMin && m_LeftDirection != null)
		{
			m_LeftDirection.spriteName = m_CanSprite;
		}
		if (iIndex >= PageMax && m_RightDirection != null)
		{
			m_RightDirection.spriteName = m_NoCanSprite;
		}
		else if (iIndex >= PageMin && iIndex < PageMax  && PageMax != 1 && m_RightDirection != null)
		{
			m_RightDirection.spriteName = m_CanSprite;
		}
	}

	public void Set (int iIndex)
	{
		int index = iIndex-1;

		for (int i = 0,max = m_IconList.Count; i < max; i++)
		{
			NGUISprite m_Icon = m_IconList[i];

			if (i == index)
			{
				// The current page is tinted full white and the rest half grey. The index is
				// iIndex - 1, so page 1 lights the first icon.
				m_Icon.color = new Color(255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
			}
			else
			{
				m_Icon.color = new Color(0.5f, 0.5f, 0.5f);
			}
		}

		SetDirection(iIndex);
	}

	public void Set (int iIndex,int Num)
	{
		int index = iIndex-1;
		
		for (int i = 0,max = m_IconList.Count; i < max; i++)
		{
			NGUISprite m_Icon = m_IconList[i];
			
			if (i == index)
			{
				m_Icon.color = new Color(255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
			}
			else
			{
				m_Icon.color = new Color(0.5f, 0.5f, 0.5f);
			}
		}
		// Removes icons from the list itself, so later calls, including SetDirection's PageMax,
		// see only Num icons. For example, 5 icons and Num 3 hides and drops the last two.
		for (int i = m_IconList.Count-1; i >= Num; i--)
		{
			NGUITools.SetActive(m_IconList[i].gameObject, false);
			m_IconList.RemoveAt(i);
		}
		
		SetDirection(iIndex);
	}
}
