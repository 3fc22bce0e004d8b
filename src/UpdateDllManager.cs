/*
 * Lazily created singleton that decides whether the hotfix DLL must be downloaded and, if so,
 * fetches it. Start creates the hotfix and local folders. CheckVersion then runs
 * FetchOnlineVersion as a coroutine on App.Instance, since this class is not a MonoBehaviour, and
 * its callback either starts DownloadDll or calls onComplate directly. After a successful
 * download, UpdateLocalDllVersion stores the online revision in version.txt; it needs curVersion
 * and onlineVersion, which FetchOnlineVersion sets first.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Events;
using System.IO;
using System.Collections.Generic;
using UnityEngine.Networking;

public class UpdateDllManager
{
    private static UpdateDllManager _instance;

    public static UpdateDllManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UpdateDllManager();
            }
            return _instance;
        }
    }


    private Version curVersion; //当前版本
    private Version onlineVersion; //在线最新版本
    public bool IsNeedDllUpdate = false; //是否需要dll更新
    public void Start(UnityAction onComplate = null)
    {
        if (!System.IO.Directory.Exists(PathHelper.AppHotfixResPath))
        {
            System.IO.Directory.CreateDirectory(PathHelper.AppHotfixResPath);
        }
        if (!System.IO.Directory.Exists(PathHelper.LocalFilePath))
        {
            System.IO.Directory.CreateDirectory(PathHelper.LocalFilePath);
        }

        CheckVersion((bool needDllUpdate) =>
        {
            if (needDllUpdate)
            {
                //需要更新Dll
                App.Instance.StartCoroutine(DownloadDll((bool isSuccess) =>
                {
                    //1、将当前版本重新写入本地缓存（下载失败则不写，下次启动重新下载）
                    if (isSuccess)
                        UpdateLocalDllVersion();

                    //2、Dll更新完成
                    if (onComplate != null)
                    {
                        onComplate();
                    }
                }));
            }
            else
            {
                //3、Dll更新不需要
                if (onComplate != null)
                {
                    onComplate();
                }
            }
        });
    }

    /// <summary>
    /// Downloads Hotfix.dll and then Hotfix.pdb, one after the other, into AppHotfixResPath. A
    /// failed request marks the whole run as unsuccessful but does not stop the next file, and a
    /// file already written stays on disk.
    /// </summary>
    IEnumerator DownloadDll(UnityAction<bool> onComplete = null)
    {
        bool isSuccess = true;
        System.Collections.Generic.List<string> pathList = new System.Collections.Generic.List<string>();
        string path1 = "/Hotfix.dll";
        string path2 = "/Hotfix.pdb";
        pathList.Add(path1);
        pathList.Add(path2);

        for (int i = 0; i < pathList.Count; i++)
        {
            //1、创建Dll下载---------
            string path = NetWorkConfig.PublishDataItem.ResServerUrl + "/" + BaseDefine.PlatformName + pathList[i];
            UnityWebRequest req = UnityWebRequest.Get(path);
            req.SetRequestHeader("referer", NetWorkConfig.Referer);
            yield return req.SendWebRequest();
            // Any status other than 200 counts as failure, so the else branch only ever sees 200.
            if (req.result == UnityWebRequest.Result.ConnectionError || req.responseCode != 200)
            {
                Debug.LogFormat("获取{0}失败：{1}", path, req.error);
                isSuccess = false;
                yield return new WaitForEndOfFrame();
            }
            else if (req.responseCode == 200)
            {
                byte[] bytes = req.downloadHandler.data;
                string tempPath = PathHelper.AppHotfixResPath + pathList[i];
                writeFile(tempPath, bytes);
                Debug.LogFormat("写入:{0} 成功 -> {1} | len =[{2}]", path, tempPath, bytes.Length);
            }
            req.Dispose();
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("Dll更新完成");
        if (onComplete != null)
        {
            onComplete(isSuccess);
        }
    }

    /// <summary>
    /// Creates the parent folder if needed and overwrites any existing file with data.
    /// </summary>
    static void writeFile(string path, byte[] data)
    {
        FileInfo file = new FileInfo(path);
        DirectoryInfo dir = file.Directory;
        if (!dir.Exists)
        {
            dir.Create();
        }
        Stream stream = file.Create();
        stream.Write(data, 0, data.Length);
        stream.Flush();
        stream.Close();
    }

    #region 版本信息相关
    public void CheckVersion(UnityAction<bool> onComplate = null)
    {
        App.Instance.StartCoroutine(FetchOnlineVersion(onComplate));
    }

    //1、读取本地缓存版本
    private string ReadLocalVersion()
    {
        // On first run no version.txt exists, so the app version is written there and returned.
        // Later runs return the cached text.
        string str = Application.version; //默认版本号
        if (File.Exists(PathHelper.AppHotfixResPath + "version.txt"))
        {
            str = File.ReadAllText(PathHelper.AppHotfixResPath + "version.txt");
        }
        else
        {
            File.WriteAllText(PathHelper.AppHotfixResPath + "version.txt", str); //将默认版本号写入缓存
        }
        return str;
    }

    //2、将当前版本重新写入本地缓存
    private void UpdateLocalDllVersion()
    {
        curVersion = new Version(curVersion.Major, curVersion.Minor, curVersion.Build, onlineVersion.Revision);
        File.WriteAllText(PathHelper.AppHotfixResPath + "version.txt", curVersion.ToString()); //将当前版本号写入缓存
        Debug.Log("本地版本号重新写人");
    }

    //3、从服务器上拉到线上版本号
    IEnumerator FetchOnlineVersion(UnityAction<bool> onComplate)
    {
        UnityWebRequest req = UnityWebRequest.Get(NetWorkConfig.ServerVersionUrl);
        req.SetRequestHeader("referer", NetWorkConfig.Referer);
        yield return req.SendWebRequest();
        // On a network or HTTP failure, or an empty body, the callback gets false and the local
        // DLL is kept.
        if (req.result == UnityWebRequest.Result.ConnectionError || req.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.Log("获取服务器版本失败：" + NetWorkConfig.ServerVersionUrl + req.error);
            //无法获取线上版本，使用本地Dll
            if (onComplate != null)
            {
                onComplate(false);
            }
            yield break;
        }
        if (req.downloadHandler.text == "")
        {
            Debug.Log("版本更新中请稍后重试");
            if (onComplate != null)
            {
                onComplate(false);
            }
            yield break;
        }
        // Both strings are parsed with System.Version, which throws on text that is not two to
        // four dot-separated numbers.
        onlineVersion = new Version(req.downloadHandler.text); //"0.0.0.xxxxx"
        curVersion = new Version(ReadLocalVersion()); //"0.0.0.xxxxx" //读取本地版本号---
        var appVersion = new Version(Application.version);    //壳子版本
        if (appVersion.Major != curVersion.Major || appVersion.Minor != curVersion.Minor)
        {
            //壳版本与缓存版本不一致
            Debug.Log("壳版本高于缓存版本");
            curVersion = appVersion;
        }
        // Only the revision is compared, and only for inequality, so a lower server revision also
        // triggers a download. IsNeedDllUpdate is only ever set to true here.
        if (onlineVersion.Revision != curVersion.Revision)
        {
            Debug.Log("Dll需要更新");
            IsNeedDllUpdate = true;
        }
        Debug.Log("Dll版本检测完成!");
        //通知外部
        if (onComplate != null)
        {
            onComplate(IsNeedDllUpdate);
        }
        yield return null;
    }
    #endregion
}
