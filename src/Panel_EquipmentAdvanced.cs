using Horizon.GameEntity.Team;
using UnityEngine;
using com.nucleus.p1.client;
using com.nucleus.GameProtocol;

/// <summary>
/// Empty MonoBehaviour with no behaviour of its own.
/// </summary>
public class Panel_EquipmentAdvanced : MonoBehaviour {

	// Use this for initialization

	void Start () 
    {
	
	}
	
	// Update is called once per frame
    void Update () 
    {
	
	}
}
