/*
 * Flies a ball along a three-point arc with iTween, whose completion callback calls OnHit by name.
 * A target given earlier through SetTarget is kept unless the flight is forced.
 */
using UnityEngine;

public class ElementBall : MonoBehaviour {

	public bool isFlying = false;
	[SerializeField]
	private Transform m_ImpactVFX;
	[SerializeField]
	private GameObject m_Tail;
	[SerializeField]
	private bool m_IsFake = false;

	private bool m_IsHit = false;
	private Vector3 m_Target;

	private bool m_Inited = false;
	
	private float m_EndTime;

	public Vector3 Target {
		get {
			return this.m_Target;
		}
	}

	void Start () {
		
	}

	public void SetTarget(Vector3 pos) {
		this.m_Target = pos;
		this.m_Inited = true;
	}

	public void FlyTo(Vector3 position, bool force) {
		if (force || !m_Inited) {
			this.m_Target = position;
		}
		Vector3[] path = new Vector3[3];
		path[0] = transform.position;
		// The middle point sits 7 units above the midpoint, so the path arcs upward.
		path[1] = (m_Target + transform.position) / 2 + new Vector3(0, 7 ,0);
		path[2] = m_Target;
		// The flight always takes one second, whatever the distance.
		iTween.MoveTo(this.gameObject, iTween.Hash("path", path, "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "OnHit"));
		this.isFlying = true;
		if (m_Tail != null) m_Tail.SetActive(true);
	}

	public void OnHit() {
		if (!m_IsHit) {
			this.m_IsHit = true;
			this.isFlying = false;
			// Fake balls stop flying but spawn no impact and stay in the scene.
			if (!this.m_IsFake) {
				Instantiate(this.m_ImpactVFX, transform.position, Quaternion.identity);
				Destroy(this.gameObject);
			}
		}
	}
}
