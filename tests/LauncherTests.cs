/*
 * Runs whole starts of Launcher in a temporary folder and checks upgrade cleanup, cache versions,
 * assembly loading and error logging through the files the starts leave. Every test ships app 10.0
 * with base 9.0 and may add a downloaded version file first.
 */
using System;
using System.IO;
using System.Linq;
using Selrifen.Code.Launcher;
using UnityEngine;
using Xunit;

public class LauncherTests
{
    private readonly string _shipped, _downloads;

    public LauncherTests()
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        Application.dataPath = root + "/Assets";
        // A fresh root per test also gives fresh PlayerPrefs, which the stub stores under
        // persistentDataPath.
        Application.persistentDataPath = root + "/Data";
        _shipped = root + "/Assets/GameAssets/Resources/";
        // This is where a release start looks for downloads: the persistent data folder plus
        // Assets/GameAssets/Resources.
        _downloads = root + "/Data/Assets/GameAssets/Resources/";
        WriteVersion(_shipped, "10.0", "9.0");
    }

    [Fact]
    public void UpgradeDeletesOldDownloadsAndRecordsGreaterBaseVersion()
    {
        // Downloaded app 9.0 is older than the shipped 10.0, while its base 10.0 beats the shipped
        // 9.0. The test expects the downloads wiped, one cache bump, and 10.0 kept as the base.
        WriteVersion(_downloads, "9.0", "10.0");
        File.WriteAllText(Folder(_downloads + "References/SelrifenUpdate/SelrifenUpdate.bytes"), "old");
        Start();
        Assert.Empty(Directory.GetFiles(_downloads, "*", SearchOption.AllDirectories));
        Assert.Equal(1, PlayerPrefs.GetInt("CacheVersion", 0));
        Assert.Equal("10.0", File.ReadAllText(Application.persistentDataPath + "/BaseVersion.txt"));
    }

    [Fact]
    public void FirstStartMovesCacheOnAndLaterStartOfSameBuildDoesNot()
    {
        Start();
        Start();
        PlayerPrefs.SetString("AppVersion", "9.0");
        Start();
        File.Delete(_shipped + "Config/LocalVersion.xml");
        Start();
        // Two bumps: the first start, and the start after AppVersion is set back to 9.0. The
        // repeat start and the start without a shipped version file add none.
        Assert.Equal(2, PlayerPrefs.GetInt("CacheVersion", 0));
        Assert.Equal("10.0", PlayerPrefs.GetString("AppVersion", null));
        Assert.DoesNotContain("Exception", Log());
        // Exactly four error lines, one per start, even though the log file collects all starts.
        Assert.Equal(4, Log().Split('\n').Count(line => line.StartsWith("[Error] isRelease: True, platform: 2, dataPath: ")));
    }

    [Fact]
    public void LoaderTakesDownloadedAssemblyElseBuildCopy()
    {
        WriteVersion(_downloads, "10.0", "9.0");
        byte[] assembly = File.ReadAllBytes(typeof(Launcher).Assembly.Location);
        File.WriteAllBytes(Folder(_downloads + "References/SelrifenCore/SelrifenCore.bytes"), assembly);
        File.WriteAllBytes(Folder(_shipped + "References/SelrifenData/SelrifenData.bytes"), assembly);
        // Loading from bytes adds a new copy each time, so the downloaded SelrifenCore and the
        // shipped SelrifenData add one each.
        int loaded = LoadedCopies();
        Start();
        Assert.Equal(loaded + 2, LoadedCopies());
        Assert.Contains("[Error] Assembly not found: SelrifenLogic", Log());
    }

    [Fact]
    public void BrokenDownloadedVersionFileIsLoggedAndStartGoesOn()
    {
        // The root element is never closed, so parsing throws XmlException.
        File.WriteAllText(Folder(_downloads + "Config/LocalVersion.xml"), "<local_info>");
        Start();
        Assert.Contains("[Exception] XmlException", Log());
        Assert.Contains("[Error] Assembly not found: SelrifenCore", Log());
    }

    private static void Start() => new GameObject().AddComponent<Launcher>();

    private static string Log() => File.ReadAllText(Application.persistentDataPath + "/Log/Game.log");

    private static int LoadedCopies() => AppDomain.CurrentDomain.GetAssemblies().Count(a => a.GetName().Name == "Selrifen");

    private static void WriteVersion(string resources, string app, string baseRes) => File.WriteAllText(Folder(resources + "Config/LocalVersion.xml"),
        "<local_info><local_app_version>" + app + "</local_app_version><local_base_res_version>" + baseRes + "</local_base_res_version></local_info>");

    private static string Folder(string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        return path;
    }
}
