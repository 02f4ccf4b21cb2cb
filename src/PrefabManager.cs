/*
 * Holds three prefab references reachable through a static Instance, which is null before Awake
 * and points to the last instance to wake.
 */
using UnityEngine;

public class PrefabManager : MonoBehaviour {
    public static PrefabManager Instance = null;
    public GameObject BagItemPrefab;
    public GameObject CardPrefab;
    public GameObject EquipPrefab;

    void Awake()
    {
        Instance = this;
    }
}
