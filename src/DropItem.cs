/*
 * Animated loot drop that hops forward, waits to be collected, then credits its count to a DropNum
 * counter. Set must run first, because the coroutine it starts uses the stored target and value.
 */
using UnityEngine;
using System.Collections;
using System;

public class DropItem : MonoBehaviour {
	
	[SerializeField]
	private NGUILabel m_Text;
	
	[SerializeField]
	private Transform m_Holder;

	[SerializeField]
	private Transform m_Mesh;
	
	[SerializeField]
	private Transform m_PickVFX;
	
	private DropNum m_Target;
	private int m_Value;

	private bool m_Pick = false;
	

	public void Set(int id, int count, DropNum target)
	{
		m_Target = target;
		m_Value = count;
		StartCoroutine(dropCoroutine());
	}
	
	IEnumerator dropCoroutine()
	{
		// create item.
		Transform item = Instantiate(m_Mesh, m_Holder.position, Quaternion.identity) as Transform;
		item.parent = m_Holder;
		item.localScale = Vector3.one;
		item.localRotation = Quaternion.identity;
		
		float currentProgress = 0;
		Vector3 startPos = this.transform.position;
		
		// Progress runs from 0 to π at 5 per second, about 0.63 s, so z moves π units while y
		// follows sin(progress)×8 and peaks at 8 halfway.
		while(currentProgress < Mathf.PI)
		{
			Vector3 pos = Vector3.zero;
			currentProgress += (Time.deltaTime * 5);
			if(currentProgress > Mathf.PI) currentProgress =  Mathf.PI;
			pos.z = currentProgress;
			pos.y = Mathf.Sin(currentProgress) * 8;
			
			transform.position = startPos + pos;
			yield return null;
		}

		float pickTime = UnityEngine.Random.Range(1.0f, 2.0f) + Time.time;

		// Collection happens after a random 1–2 s, or on the first frame after a click has set
		// m_Pick.
		while(Time.time <= pickTime && (!m_Pick))
		{
			yield return null;
		}
		
		UISoundManager.instance.Play("UI_CoinPickup");
		
		// dropnumber add
		Instantiate(m_PickVFX, m_Holder.position, Quaternion.identity);
		m_Target.Add(m_Value);
		
		Destroy(gameObject);
	}
	
	void OnClick()
	{
		m_Pick = true;
	}
}
