// Stand-in for the iOS Native plugin's iCloud key-value store (ISN_Singleton, iCloudManager,
// ISN_Result, iCloudData): a small working store kept in memory, answering as the device would.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ISN_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T s_instance;

    /// <summary>One instance on an object of its own, made again once the scene is emptied.</summary>
    public static T Instance
    {
        get
        {
            if (s_instance == null || !s_instance.gameObject.activeInHierarchy)
            {
                s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return s_instance;
        }
    }
}

public class ISN_Result
{
    public ISN_Result(bool succeeded)
    {
        IsSucceeded = succeeded;
    }

    public bool IsSucceeded { get; private set; }
}

public class iCloudData
{
    public iCloudData(string key, string value)
    {
        this.key = key;
        stringValue = value;
    }

    public string key { get; private set; }
    public string stringValue { get; private set; }
    public bool IsEmpty { get { return string.IsNullOrEmpty(stringValue); } }
}

public class iCloudManager : ISN_Singleton<iCloudManager>
{
    readonly Dictionary<string, string> m_store = new Dictionary<string, string>();

    public event Action<ISN_Result> OnCloudInitAction = delegate { };
    public event Action<iCloudData> OnCloudDataReceivedAction = delegate { };
    /// <summary>Raised when another device changes the store; this one has no other device.</summary>
    public event Action OnCloudDataChangedAction = delegate { };

    public void init()
    {
        OnCloudInitAction(new ISN_Result(true));
    }

    public void setFloat(string key, float value)
    {
        setString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public void setString(string key, string value)
    {
        m_store[key] = value;
    }

    public void requestDataForKey(string key)
    {
        string value;
        m_store.TryGetValue(key, out value);
        OnCloudDataReceivedAction(new iCloudData(key, value));
    }
}
