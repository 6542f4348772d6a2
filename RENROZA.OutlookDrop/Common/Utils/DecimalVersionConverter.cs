using System.Diagnostics;
using System.IO;

namespace RENROZA.OutlookDrop.Common.Utils
{
    /// <summary>
    /// Turns the host's program path and version text into its major version number.
    /// </summary>
    internal static class DecimalVersionConverter
    {
        /// <summary>
        /// An existing file gives its file major version; otherwise the number before the first '.'
        /// of the text after the last '\' (e.g. "C:\Act\19.0.1" gives 19). Text that is no number throws.
        /// </summary>
        internal static int ConvertACTVersionToDecimal(string pathAndVersion)
        {
            if (File.Exists(pathAndVersion))
            {
                return FileVersionInfo.GetVersionInfo(pathAndVersion).FileMajorPart;
            }
            string version = pathAndVersion.Substring(pathAndVersion.LastIndexOf('\\') + 1);
            return int.Parse(version.Split('.')[0]);
        }
    }
}
