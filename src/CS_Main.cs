using UnityEngine;
using ClientCSharp.Logic;

/// <summary>
/// Owns the connection to the game server and the two sessions its messages go to; it lives
/// across scene loads, and a second one (the login scene built again) removes itself.
/// </summary>
public class CS_Main : MonoBehaviour
{
	public static CS_Main Instance;
	public CommModule g_commModule = new CommModule();
	SessionGameClient m_GameSession;
	SessionBattleClient m_BattleSession;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		m_GameSession = new SessionGameClient();
		m_BattleSession = new SessionBattleClient();
	}

	void Update()
	{
		g_commModule.Update(m_GameSession, m_BattleSession);
	}

	void OnDestroy()
	{
		if (Instance != this) return;
		g_commModule.Shutdown();
		Instance = null;
	}

	void OnApplicationQuit()
	{
		g_commModule.Shutdown();
	}

	public void OnPong()
	{
		g_commModule.OnPong();
	}
}
