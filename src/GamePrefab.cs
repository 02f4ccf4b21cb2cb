using UnityEngine;

/// <summary>
/// Game-wide prefab settings. AnimGroups lists the animation groups: a model or accessory whose
/// bundle name contains "_" + GroupName uses that group's animations. The instance of the scene is
/// used when there is one, otherwise an empty one is made.
/// </summary>
public class GamePrefab : MonoBehaviour
{
    [System.Serializable]
    public class AnimGroup
    {
        public string GroupName = string.Empty;
    }

    private static GamePrefab m_Instance;
    public static GamePrefab instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(GamePrefab)) as GamePrefab;
            }
            if (m_Instance == null)
            {
                GameObject obj = new GameObject("GamePrefab");
                DontDestroyOnLoad(obj);
                m_Instance = obj.AddComponent<GamePrefab>();
            }
            return m_Instance;
        }
    }

    public AnimGroup[] AnimGroups = new AnimGroup[0];
}
