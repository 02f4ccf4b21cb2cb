/*
 * Turns a mouse or touch swipe into an attack on a spawn point. A press must land on the Control
 * layer. While the press is held, the spawn point nearest the pointer is tracked, and a curved
 * preview line is redrawn whenever that point changes. On release, if no point was chosen the ball
 * shakes back (retry). Otherwise onControlEnd is raised with a target, power and swipe speed, and
 * input stays locked until SetEnable(true). SetBall must be called before a flick, since the
 * preview and the shake both use that ball object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LogicModule;

public class FlickControl : MonoBehaviour {
	[SerializeField]
	private Transform m_fireballInitPos;		// 출발점

	[SerializeField]
	private float m_moveduration				= 1.0f; //이동시간설정.
	
	private bool m_canFlick;
	private bool m_startFlick;
	private float m_initTime;
	[SerializeField]
	private float m_launchDistance		= 10;
	[SerializeField]
	private float m_SpeedPoint			= 3;
	[SerializeField]
	private float m_MaxAngle			= 70 ; //대포각도.
	
	// For Y axis
	[SerializeField]
	private float m_SpeedY				= 3;
	
	private Vector3 m_flickDirection;
	private float m_flickspeed;
	private Vector3 m_initPos = Vector3.zero;
	
	private bool m_nextNewBall = true;
	private GameObject m_FireBall;
	private Tunnel m_Tunnel;
	
	private LineRenderer m_Line;
	private SpawnPointUnity m_Nearest;
	private int m_Ypos;

	public bool CanFlick
	{
		get
		{
			return m_canFlick;
		}
	}

	public event controlEndDelegate onControlEnd;

	/// <summary>
	/// Listeners receive the aim position, the target agent (null when an untargeted shot finds no
	/// enemy), a hit power and the vertical swipe distance as speed.
	/// </summary>
	public delegate void controlEndDelegate(Vector3 _direction, AgentUnity _target, int _hitPower, int _speed);
	
	// Update is called once per frame
	void Update ()
	{
		
		if(m_canFlick)
		{
			// Presses over HUD elements are ignored; only a raycast hit on the Control layer
			// within 1000 units starts a flick.
			if(Input.GetMouseButtonDown(0) && !GameUI.instance.IsClickOnUI)
			{
				Ray ray = MainGameUnity.instance.MainCamera.camera.ScreenPointToRay(Input.mousePosition);
				int layerMask = 1 << LayerMask.NameToLayer("Control");
				
				if(Physics.Raycast(ray, 1000f, layerMask))
				{
					m_initPos = Input.mousePosition;
					m_initTime = Time.time;
					m_startFlick = true;
				}
			}
			
			if(m_startFlick)
			{
				Vector3 mousePos = Input.mousePosition;
				// This runs on every held frame, but the result is stored in m_Nearest only in the
				// else branch, so release uses the point tracked on earlier frames.
				SpawnPointUnity nearest = findTarget(mousePos);
				
				// On release, speed is only the vertical movement in screen pixels: an upward
				// 400-pixel swipe gives 400, and a downward swipe gives a negative value.
				if(Input.GetMouseButtonUp(0))
				{
					// swipe speed calc for power.
					float swipeDistance	= mousePos.y - m_initPos.y;
					float deltaTime = Time.time - m_initTime;
					
					// power calc.
					m_flickspeed = swipeDistance;
					
					// direciton calc
					m_flickDirection = (mousePos - m_initPos).normalized;
					if(m_Line != null)
						Destroy(m_Line.gameObject);
					
					// No point was tracked, for example because the pointer stayed in the lowest
					// 20% of the screen.
					if(m_Nearest == null)
					{
						retry();
						return;
					}
					shoot();
					
					GameUI.instance.SetSlider(m_flickspeed);
				}
				else
				{
					// The line is rebuilt only when the tracked point changes, including a change
					// to null, in which case drawPath draws nothing.
					if(nearest != m_Nearest)
					{
						m_Nearest = nearest;
						if(m_Line != null)
							Destroy(m_Line.gameObject);
						drawPath();
					}
				}
			}
		}
	}
	
	public void SetBall(ElementBall ball)
	{
		m_FireBall = ball.gameObject;
		UISoundManager.instance.Play("Attack-Appear");
	}

	/// <summary>
	/// Ends the current gesture and blocks new ones until the shake finishes.
	/// </summary>
	void retry()
	{
		m_startFlick = false;
		m_canFlick = false;
		StartCoroutine( shakeCoroutine());
	}
	
	IEnumerator shakeCoroutine()
	{
		m_FireBall.GetComponent<NGUITweener>().enabled = true;
		yield return new WaitForSeconds(0.5f);
		m_FireBall.GetComponent<NGUITweener>().enabled = false;
		// Puts the ball back at its holder origin before flicking is allowed again.
		m_FireBall.transform.localPosition = Vector3.zero;
		m_canFlick = true;
	}

	void drawPath()
	{
		if(m_Nearest == null)
			return;
		
		Transform showPathLineObj = Instantiate(VFXManager.Instance.linePrefab) as Transform;
		showPathLineObj.parent = m_FireBall.transform.parent;
		showPathLineObj.position = m_FireBall.transform.position;
		showPathLineObj.localRotation = Quaternion.identity;
		showPathLineObj.localScale = Vector3.one;
		
		m_Line = showPathLineObj.GetComponent<LineRenderer>();
		m_Line.SetVertexCount(100);

		Vector3 targetPos = (m_Nearest.Agent == null? m_Nearest.transform.position : m_Nearest.Agent.ModelCenter);
		// The path is a quadratic Bezier curve from the ball to the target. Its control point sits
		// 10 units above the midpoint, or 20 units when the upper row is aimed at.
		Vector3 middlePos = (showPathLineObj.position + m_Nearest.transform.position)/2.0f + new Vector3(0, 10, 0);

        if (m_Ypos == 1)
        {
            middlePos += new Vector3(0, 10, 0);
        }
		
		for(int i = 0; i < 100; i++)
		{
			float t = i / 99.0f;						// current time
			t = Mathf.Clamp01(t);
			// Squaring t packs vertices toward the start of the curve; vertex 50 has t ≈ 0.505,
			// which squares to about 0.255.
			t = t * t;
				
			Vector3 pos = (1-t)*(1-t)*showPathLineObj.position + (1-t)*t*2*middlePos + t*t*targetPos;
			m_Line.SetPosition(i, pos);
		}
		
		Transform indicator = showPathLineObj.GetChild(0);
		// Occupied points get a red line and the indicator child placed on the agent; empty points
		// get a white line.
		if(m_Nearest.Agent != null)
		{
			indicator.gameObject.SetActive(true);
			indicator.position = m_Nearest.Agent.transform.position;
			m_Line.SetColors(Color.red, Color.red);
		}
		else
		{
			indicator.gameObject.SetActive(false);
			m_Line.SetColors(Color.white, Color.white);
		}
	}
	
	SpawnPointUnity findTarget(Vector3 mousePos)
	{
		// Screen y grows upward. The lowest 20% cancels aiming, anything above 35% picks the
		// second row (indices 3–5), and the rest picks the first row (0–2).
		if(mousePos.y < Screen.height * 0.2f)
		{
			return null;
		}
		int ypos = 0;
		if(mousePos.y > Screen.height * 0.35f) ypos = 1;
		m_Ypos = ypos;
		
		List<SpawnPointUnity> currentPoints = MainGameUnity.instance.CurrentTunnel.spawnPoint;
		
		// Points more than 999 pixels from the pointer are never chosen.
		float nearestDist = 999f;
		SpawnPointUnity nearest = null;
		 
		for(int i = 0; i < 3; i++)
		{
			SpawnPointUnity p = currentPoints[i + ypos * 3];
			// Empty points marked flickIgnore cannot be aimed at; occupied ones always can.
			if(p.flickIgnore && p.Agent == null)
			{
				continue;
			}
			Vector3 screenPos = MainGameUnity.instance.MainCamera.camera.WorldToScreenPoint(p.transform.position);
			float dist = Vector3.Distance(screenPos, mousePos);
			
			if(nearestDist > dist)
			{
				nearestDist = dist;
				nearest = p;
			}
		}
		
		return nearest;
	}
	
	void shoot()
	{
		if(m_Nearest != null)
		{
			if(m_Nearest.Agent != null)
			{
				// A point with an occupant is hit directly at full power 100.
				onControlEnd(m_Nearest.Agent.ModelCenter, (AgentUnity)m_Nearest.Agent, 100, (int)m_flickspeed);
			}
			else
			{
				// Find Enemy for no targeted control.
				
				Dictionary<int, AgentUnity> dict = MainGameUnity.instance.agentDict;
				AgentUnity closestAgent = null;
				float minDist = 10000;
				// Picks the real agent not on team 0 that is nearest the chosen point. Power falls
				// off as 50 minus that distance, so an agent 20 units away gives 30. With no such
				// agent the target is null and power is 50 - 10000 = -9950.
				foreach(var item in dict)
				{
					if(item.Value.Agent.teamId == 0 || item.Value.IsFake)
						continue;
					AgentUnity currAgent = item.Value;
					float currDist = (currAgent.transform.position - m_Nearest.transform.position).magnitude;
					if(currDist < minDist)
					{
						closestAgent = currAgent;
						minDist = currDist;
					}
				}
				
				onControlEnd(m_Nearest.transform.position, closestAgent, (int)(50 - minDist), (int)m_flickspeed);
			}
			// Only a shot that has a point locks flicking; SetEnable(true) unlocks it.
			m_canFlick = false;
		}
		m_startFlick = false;
	}
	
	/// <summary>
	/// Disabling stops Update. Enabling also re-arms flicking but leaves any gesture state
	/// unchanged.
	/// </summary>
	public void SetEnable(bool _val)
	{
		enabled = _val;
		if(_val)
		{
			m_canFlick = true;
		}
	}
}
