using System.Collections.Generic;

/// <summary>
/// Values handed from one screen or scene to the next. GlobalDatas lives for the whole process, so
/// what is stored before a scene load can be read in the new scene.
/// </summary>
public class TempData
{
    public static readonly TempData GlobalDatas = new TempData();

    private Dictionary<string, object> m_Datas = new Dictionary<string, object>();

    /// <summary>
    /// Screens add the same key again without removing it first, so a second add replaces the value.
    /// </summary>
    public void AddData(string key, object value)
    {
        m_Datas[key] = value;
    }

    public void UpdateData(string key, object value)
    {
        m_Datas[key] = value;
    }

    /// <summary>
    /// default(T) when the key is absent.
    /// </summary>
    public T GetData<T>(string key)
    {
        object value;
        if (m_Datas.TryGetValue(key, out value))
        {
            return (T)value;
        }
        return default(T);
    }

    public bool HaveData(string key)
    {
        return m_Datas.ContainsKey(key);
    }

    /// <summary>
    /// Returns the removed value, or null when the key was absent.
    /// </summary>
    public object RemoveData(string key)
    {
        object value;
        if (m_Datas.TryGetValue(key, out value))
        {
            m_Datas.Remove(key);
            return value;
        }
        return null;
    }

    public void RemoveAllData()
    {
        m_Datas.Clear();
    }
}
