/*
 * Holds global language settings in public static fields that any code may set.
 */
namespace Selrifen.Core
{
    public static class LanguageSystem
    {
        public static bool UseLang;
        public static string[] PackageLangs;

        public static void SetPackageLang(string[] langs) => PackageLangs = langs;
    }
}
