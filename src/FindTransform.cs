using UnityEngine;

/// <summary>
/// Searches a model's hierarchy by object name.
/// </summary>
public class FindTransform
{
    /// <summary>
    /// Depth first, root included; null when no object has that name.
    /// </summary>
    public static Transform FindTransformByName(Transform root, string name)
    {
        if (root.name == name)
        {
            return root;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            Transform found = FindTransformByName(root.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
