/*
 * Holds the server and resource locations for the publish target selected in a
 * PublishToolDataObject asset, which is loaded from Resources on first use and then cached. The
 * static URL and path strings are computed once, at type initialization, from the item selected at
 * that moment. Later changes to currentSelectIndex reach PublishDataItem but not those strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetWorkConfig
{
    static NetWorkConfig m_kInstance;
    public static NetWorkConfig Instance
    {
        get
        {
            if (m_kInstance == null)
                m_kInstance = new NetWorkConfig();
            return m_kInstance;
        }
    }
    const string m_kClientConfigFileName = "Config/PublishToolDataObject";
    /// <summary>
    /// Declared before the URL fields so that its null initializer runs first; their initializers
    /// then load and cache the asset through PublishDataItem.
    /// </summary>
    static PublishToolDataObject _publishToolDataObject = null;
    public static string Referer = "REFERER_PLACEHOLDER";
    public static string ManifestName = "StreamingAssets";
    public static string ServerVersionUrl = $"{PublishDataItem.ResServerUrl}/{BaseDefine.PlatformName}/version.txt";
    public static string LocalManifestPath = $"{PathHelper.AppHotfixResPath}/{ManifestName}";
    public static string OnlineManifestPath = $"{PublishDataItem.ResServerUrl}/{BaseDefine.PlatformName}/{ManifestName}";
    public static string OnlineResPath = $"{PublishDataItem.ResServerUrl}/{BaseDefine.PlatformName}";
    public static string LocalResPath = PathHelper.AppHotfixResPath;

    public static DataItem PublishDataItem
    {
        get
        {
            if (_publishToolDataObject == null)
            {
                _publishToolDataObject = Resources.Load<PublishToolDataObject>(m_kClientConfigFileName);
            }
            // currentSelectIndex must be a valid index into dataList.
            return _publishToolDataObject.dataList[_publishToolDataObject.currentSelectIndex];
        }
    }
}

[Serializable]
public class DataItem
{
    public string Name;
    public string LoginGatewayIP;
    public string ResServerUrl;
}

public class PublishToolDataObject : ScriptableObject
{
    public int currentSelectIndex;
    public List<DataItem> dataList;
}
