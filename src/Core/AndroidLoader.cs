/*
 * Loads seven game assemblies from raw bytes. A downloaded file under the release resource root is
 * used before the build's Resources copy. A name found in neither place is logged as an error and
 * skipped.
 */
using System.IO;
using System.Reflection;
using Selrifen.Core.Base;
using UnityEngine;

namespace Selrifen.Core
{
    // Each game assembly comes from its download when there is one, else from the build.
    public class AndroidLoader : ILoader
    {
        public void Start()
        {
            foreach (string name in new[] { "SelrifenCore", "SelrifenData", "SelrifenDeclare", "SelrifenLogic", "SelrifenUIForm", "SelrifenUpdate", "SelrifenUpdateForm" })
            {
                // For SelrifenCore this gives References/SelrifenCore/SelrifenCore. Resources.Load
                // takes it without an extension, while the downloaded file adds .bytes.
                string path = "References/" + name + "/" + name;
                string outerPath = PathUtils.GetReleaseResRootPath() + "/Assets/GameAssets/Resources/" + path + ".bytes";
                byte[] bytes = File.Exists(outerPath) ? File.ReadAllBytes(outerPath) : Resources.Load<TextAsset>(path)?.bytes;
                if (bytes == null)
                    Debug.LogError("Assembly not found: " + name);
                else
                    Debug.Log("Loaded " + Assembly.Load(bytes).FullName);
            }
        }
    }
}
