using System.IO;
using UnityEngine;

/// <summary>
/// The game's start: updates the hot-fix files, then loads them into the ILRuntime domain.
/// </summary>
public class App : MonoBehaviour
{
    public static App Instance;

    /// <summary>
    /// The hot-fix domain, null until the update has completed and the files are loaded.
    /// </summary>
    public ILRuntime.Runtime.Enviorment.AppDomain AppDomain { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UpdateDllManager.Instance.Start(LoadHotfix);
    }

    void LoadHotfix()
    {
        var appDomain = new ILRuntime.Runtime.Enviorment.AppDomain();
        // The domain keeps reading the streams, so they stay open.
        var dll = new MemoryStream(File.ReadAllBytes(PathHelper.AppHotfixResPath + "Hotfix.dll"));
        var pdb = new MemoryStream(File.ReadAllBytes(PathHelper.AppHotfixResPath + "Hotfix.pdb"));
        appDomain.LoadAssembly(dll, pdb);
        ILRuntime.Runtime.CLRBinding.CLRBindingUtils.Initialize(appDomain);
        AppDomain = appDomain;
        Debug.Log("Hotfix.dll 加载完成");
    }
}
