/*
 * Holds a card page ID set in the inspector and returns it through GetPageID.
 */
using UnityEngine;

public class CardPageInfo : MonoBehaviour
{
	public int m_CardPageID; // cardpage ID 

#region unity methord
	void Start()
	{
	}
#endregion

#region interface
	public int GetPageID()
	{
		return m_CardPageID;
	}
#endregion
}
