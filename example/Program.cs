// The host's part of the engine for the game's start: it sets the Application paths, runs the
// [RuntimeInitializeOnLoadMethod] methods, adds App to a new GameObject and runs frames until the
// hot-fix domain is loaded or 30 s pass. Run from the project's root; the hot-fix and saved
// folders go to the scratch folder given as the first argument, or one in the temp folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

var scratch = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "app-example");
Application.dataPath = Path.GetFullPath("src");
Application.streamingAssetsPath = Path.Combine(scratch, "StreamingAssets");
Application.persistentDataPath = Path.Combine(scratch, "Persistent");
Application.version = "1.0.0";
EngineHost.RunInitializeOnLoadMethods(typeof(App).Assembly);
new GameObject("App").AddComponent<App>();

var clock = Stopwatch.StartNew();
while (App.Instance.AppDomain == null && clock.Elapsed < TimeSpan.FromSeconds(30))
{
    EngineHost.RunFrame(1 / 60f);
    Thread.Sleep(16);
}

var domain = App.Instance.AppDomain;
if (domain == null)
{
    Console.WriteLine("The hot-fix domain was not loaded within 30 s.");
    return 1;
}
Console.WriteLine($"Hot-fix domain loaded from {PathHelper.AppHotfixResPath}: IsNeedDllUpdate = {UpdateDllManager.Instance.IsNeedDllUpdate}, {domain.RedirectMap.Count} redirections registered.");
return 0;
