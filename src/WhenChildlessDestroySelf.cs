using UnityEngine;

/// <summary>
/// Destroys its object once all its children (effect trails) are gone.
/// </summary>
public class WhenChildlessDestroySelf : MonoBehaviour
{
    void Update()
    {
        if (transform.childCount == 0)
        {
            Destroy(gameObject);
        }
    }
}
