/*
 * Gives a MonoBehaviour a serialized list of key and GameObject pairs, edited in the Inspector.
 * After each deserialization it rebuilds a lookup dictionary from that list, so Get finds objects
 * by key and returns null for unknown keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 可视化的在Inspector窗口添加Component脚本
/// </summary>
public class ReferenceCollector : MonoBehaviour, ISerializationCallbackReceiver
{
    public List<ReferenceCollectorData> data = new List<ReferenceCollectorData>();
    
    private readonly Dictionary<string, GameObject> dict = new Dictionary<string, GameObject>();
    
    public GameObject Get(string name)
    {
        GameObject compent = null;
        dict.TryGetValue(name, out compent);
        return compent;
    }

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        dict.Clear();
        foreach (ReferenceCollectorData referenceCollectorData in this.data)
        {
            // When keys repeat, the first entry in the list wins and later ones are skipped
            // instead of throwing.
            if (!dict.ContainsKey(referenceCollectorData.key))
                this.dict.Add(referenceCollectorData.key, referenceCollectorData.gameObject);
        }
    }
}

[Serializable]
public class ReferenceCollectorData
{
    public string key;
    public UnityEngine.GameObject gameObject;
}
