using System.IO;

namespace RENROZA.OutlookDrop
{
    /// <summary>
    /// The 2011 edition's folder helpers; the plug-in entry declares the other part of Utils.
    /// </summary>
    internal static partial class Utils
    {
        /// <summary>
        /// The data server's home path as this machine reaches it. The path is used as given.
        /// </summary>
        internal static string strLetters(string path)
        {
            return path;
        }

        internal static bool DoesFolderExistOnCurrentNetwork(string path)
        {
            return Directory.Exists(path);
        }

        internal static void CreateFolderOnCurrentNetwork(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}
