/*
 * Decides at startup whether files left in the writable release folder are older than the build,
 * and removes them before loading begins. Awake sets language and path options, starts logging,
 * runs the version check, then starts the Android loader. The check compares the version XML
 * shipped in Resources with the copy under the release root. When that copy is absent, it uses a
 * PlayerPrefs record instead.
 */
using System;
using System.Security;
using System.IO;
using Selrifen.Core;
using UnityEngine;
using Selrifen.Core.Base;

namespace Selrifen.Code.Launcher
{
    public class Launcher : MonoBehaviour
    {
        private ILoader _loader;
        /// <summary>
        /// The version check runs before _loader.Start, so stale release files are deleted before
        /// the loader can use them.
        /// </summary>
        private void Awake()
        {
			LanguageSystem.UseLang = true;
            LanguageSystem.SetPackageLang(new string[] { "CH" });

            PathUtils.Initialize(true, 2);
            _loader = new AndroidLoader();
            Selrifen.Core.Base.LogManager.Instance.Initialize();
            
            CheckLocalAppVersion();
            // The path details are logged with LogError, so they show at error level.
            Debug.LogError(PathUtils.Infomation());
            _loader.Start();
        }

        private void CheckLocalAppVersion()
        {
            try
            {
                string innerVersion = null;
                string innerBaseVersion = null;
                string outerVersion = null;
                string outerBaseVersion = null;

                // Inner values come from the build's own Resources copy. Both stay null if the
                // asset is missing.
                TextAsset textAsset = Resources.Load<TextAsset>("Config/LocalVersion");

                if (textAsset != null && textAsset.text != null)
                {
                    SecurityElement dom = MonoXmlUtils.GetRootNodeFromString(textAsset.text);

                    innerVersion = parse(dom, "local_info/local_app_version");
                    innerBaseVersion = parse(dom, "local_info/local_base_res_version");
                }

                // The outer copy lives under the release root. When it exists, it is the baseline
                // for the cleanup below.
                string localPath = PathUtils.GetReleaseResRootPath() + "/Assets/GameAssets/Resources/Config/LocalVersion.xml";
                if (File.Exists(localPath))
                {
                    SecurityElement dom = MonoXmlUtils.GetRootNodeFromFile(localPath);

                    outerVersion = parse(dom, "local_info/local_app_version");
                    outerBaseVersion = parse(dom, "local_info/local_base_res_version");
                }
                else
                {
                    string lastAppVersion = PlayerPrefs.GetString("AppVersion", null);
                    // && binds tighter than ||, so the cache is renewed when no version was stored
                    // or when the shipped version is greater. For example, "1.2.0" beats "1.1.5"
                    // because Version compares field by field.
                    if (string.IsNullOrEmpty(lastAppVersion) || innerVersion != null && new Version(innerVersion) > new Version(lastAppVersion))
                    {
                        AssetsCacheManager.UpdateCacheVersion();
                        PlayerPrefs.SetString("AppVersion",innerVersion);
                    }
                }

                // Cleanup runs only when both versions
                // are present and the shipped one is greater.
                if (!string.IsNullOrEmpty(innerVersion) && !string.IsNullOrEmpty(outerVersion) && new Version(innerVersion) > new Version(outerVersion))
                {   
                    // The outer version file goes first. Then the cache version is bumped and the
                    // seven listed .bytes files under References are removed.
                    delFile(localPath);
                    AssetsCacheManager.UpdateCacheVersion();

                    delFile(PathUtils.GetReleaseResRootPath() + "/Assets/GameAssets/Resources/References/SelrifenCore/SelrifenCore.bytes");
                    delFile(PathUtils.GetReleaseResRootPath() + "/Assets/GameAssets/Resources/References/SelrifenData/SelrifenData.bytes");
                    delFile(PathUtils.GetReleaseResRootPath() + "/Assets/GameAssets/Resources/References/SelrifenDeclare/SelrifenDeclare.bytes");                   
                    delFile(PathUtils.GetReleaseResRootPath() + "/Assets/GameAssets/Resources/References/SelrifenLogic/SelrifenLogic.bytes");
                    delFile(PathUtils.GetReleaseResRootPath() + "/Assets/GameAssets/Resources/References/SelrifenUIForm/SelrifenUIForm.bytes");
                    delFile(PathUtils.GetReleaseResRootPath() + "/Assets/GameAssets/Resources/References/SelrifenUpdate/SelrifenUpdate.bytes");
                    delFile(PathUtils.GetReleaseResRootPath() + "/Assets/GameAssets/Resources/References/SelrifenUpdateForm/SelrifenUpdateForm.bytes");

                    // Keeps the higher base resource version. Shipped "1.0" against outer "1.2"
                    // writes "1.2" to BaseVersion.txt.
                    if (new Version(innerBaseVersion) < new Version(outerBaseVersion))
                    {
                        File.WriteAllText(PathUtils.GetReleaseResRootPath() + "/BaseVersion.txt", outerBaseVersion);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Checks for the file first, so a missing file is skipped rather than attempted.
        /// </summary>
        private void delFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Returns the matched node's Text. Returns string.Empty when dom, the path or any node
        /// along it is missing, and null if an exception is thrown.
        /// </summary>
        private string parse(SecurityElement dom, string domPath)
        {
            try
            {
                if (dom == null || string.IsNullOrEmpty(domPath))
                {
                    return string.Empty;
                }

                SecurityElement temp = dom;
                string[] path = domPath.Split('/');
                // Index 0 names the root itself, so "local_info/local_app_version" searches only
                // for a local_app_version child of dom.
                for (int i = 1; temp != null && i < path.Length; i++)
                {
                    string nodeName = path[i];
                    temp = temp.SearchForChildByTag(nodeName);
                }

                return temp != null ? temp.Text : string.Empty;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }
    }
}
