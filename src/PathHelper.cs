/*
 * Builds folder paths from Unity's application directories, each ending in a slash. Hot-update
 * resources live under persistentDataPath on mobile and fall back to StreamingAssets elsewhere.
 */
using UnityEngine;

public static class PathHelper
{
    public static string AppHotfixResPath
    {
        get
        {
            if (Application.isMobilePlatform)
                return Application.persistentDataPath + "/game/";
            return AppResPath;
        }
    }

    public static string LocalFilePath
    {
        get { return Application.persistentDataPath + "/saved/"; }
    }

    public static string AppResPath
    {
        get { return Application.streamingAssetsPath + "/"; }
    }
    
    public static string AppPath
    {
        get { return Application.dataPath + "/" ; }
    }
}
