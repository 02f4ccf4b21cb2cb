using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the bundle references taken by AddRef on its GameObject and gives them back to
/// ResourceManager when the object is destroyed.
/// </summary>
public class ResourceRef : MonoBehaviour
{
    private List<ResourceManager.BundleKey> m_Keys = new List<ResourceManager.BundleKey>();

    public void Add(string resName, ResourceManager.ResType resType)
    {
        ResourceManager.RefIncrease(resName, resType);
        m_Keys.Add(new ResourceManager.BundleKey(resName, resType));
    }

    void OnDestroy()
    {
        foreach (ResourceManager.BundleKey bk in m_Keys)
        {
            ResourceManager.RefDecrease(bk.name, bk.type);
        }
        m_Keys.Clear();
    }
}

public static class ResourceRefExtension
{
    /// <summary>
    /// Keeps the bundle loaded for as long as the owner's GameObject lives.
    /// </summary>
    public static void AddRef(this Component owner, string resName, ResourceManager.ResType resType)
    {
        ResourceRef r = owner.GetComponent<ResourceRef>();
        if (r == null)
        {
            r = owner.gameObject.AddComponent<ResourceRef>();
        }
        r.Add(resName, resType);
    }
}
