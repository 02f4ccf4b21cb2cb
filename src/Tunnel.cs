using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One corridor segment of a battle wave: the six enemy slots (index x + 3y), the point the team
/// walks to, and the length after which the next segment is placed.
/// </summary>
public class Tunnel : MonoBehaviour
{
    public List<SpawnPointUnity> spawnPoint = new List<SpawnPointUnity>();
    public Transform startPosition;
    public float length = 100f;
}
