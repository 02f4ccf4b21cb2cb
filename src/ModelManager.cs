using UnityEngine;

/// <summary>
/// Models loaded from Resources "Models/" instead of asset bundles (used when
/// ResourceManager.useBundels is false).
/// </summary>
public class ModelManager
{
    private static ModelManager m_Instance;
    public static ModelManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ModelManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// The model prefab's transform (the caller instantiates it); null when there is none.
    /// </summary>
    public Transform GetModel(string bundleName)
    {
        GameObject model = Resources.Load("Models/" + bundleName, typeof(GameObject)) as GameObject;
        return model != null ? model.transform : null;
    }
}
