using UnityEngine;

namespace Selrifen.Core
{
    public static class AssetsCacheManager
    {
        // A new version, so nothing cached under the old one is used.
        public static void UpdateCacheVersion() => PlayerPrefs.SetInt("CacheVersion", PlayerPrefs.GetInt("CacheVersion", 0) + 1);
    }
}
