/*
 * Moves a projectile in a straight line to a point over a given time, then spawns an optional
 * impact effect and destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	public bool isFlying = false;
	[SerializeField]
	private Transform m_ImpactVFX;
	
	private bool m_IsHit = false;
	private Vector3 m_Target;
	
	private Vector3 m_StartPos;
	private float m_EndTime;
	private float m_Duration = 1f;
	
	void Update () {
		if (this.isFlying) {
			// From and to are swapped, so the factor falls from 1 at launch to 0 at m_EndTime;
			// with duration 2, after 0.5 s it is 0.75, a quarter of the way.
			transform.position = Vector3.Lerp(m_Target, m_StartPos, (m_EndTime - Time.time) / m_Duration);
			if (m_EndTime <= Time.time) {
				OnHit();
			}
		}
	}

	public void FlyTo(Vector3 position, float duration) {
		transform.LookAt(position);
		m_Target = position;
		m_StartPos = transform.position;
		isFlying = true;
		m_EndTime = Time.time + duration;
		m_Duration = duration;
	}

	public void OnHit() {
		// m_IsHit makes the impact and destruction happen once.
		if (!m_IsHit) {
			m_IsHit = true;
			isFlying = false;
			if (m_ImpactVFX != null) {
				Instantiate(m_ImpactVFX, transform.position, Quaternion.identity);
			}
			Destroy(gameObject);
		}
	}
}
