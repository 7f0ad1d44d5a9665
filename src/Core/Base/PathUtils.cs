/*
 * Keeps start settings in static fields. The resource root is the persistent data folder in a
 * release and the folder holding Assets otherwise. Initialize must run before any root lookup,
 * which gives null until then.
 */
using System.IO;
using UnityEngine;

namespace Selrifen.Core.Base
{
    public static class PathUtils
    {
        private static bool _isRelease;
        private static int _platform;
        private static string _releaseResRootPath;

        // Outside a release the outer version file is the shipped one.
        public static void Initialize(bool isRelease, int platform)
        {
            _isRelease = isRelease;
            _platform = platform;
            _releaseResRootPath = isRelease ? Application.persistentDataPath : Path.GetDirectoryName(Application.dataPath);
        }

        public static string GetReleaseResRootPath() => _releaseResRootPath;

        public static string Infomation() =>
            "isRelease: " + _isRelease + ", platform: " + _platform + ", dataPath: " + Application.dataPath + ", releaseResRootPath: " + _releaseResRootPath;
    }
}
