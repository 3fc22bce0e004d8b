/*
 * Maps the running platform to a folder name: an Android player gives "Android", an iPhone player
 * gives "iOS", and every other platform, including editors and desktop players, gives "PC".
 */
using UnityEngine;

public static class BaseDefine
{
    /// <summary>
    /// The platform's folder on the resource server.
    /// </summary>
    public static string PlatformName
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                default:
                    return "PC";
            }
        }
    }
}
