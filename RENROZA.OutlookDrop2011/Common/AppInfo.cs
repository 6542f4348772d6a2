[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("OutlookDrop2011.Tests")]

namespace RENROZA.OutlookDrop.Common
{
    // app and proc information class
    //

    public class AppInfo
    {
        /// <summary>
        /// Supported host major version range, inclusive at both ends as far as callers treat it.
        /// </summary>
        public static int VersionMin = 13;
        public static int VersionMax = 14;
        public static string AppnameFull = "Sample Vendor Outlook Drop 2011";
        public static string AppnameShort = "Sample Vendor Outlook Drop 2011";
        /// <summary>
        /// Logger reads the LogTool value under this key, so renaming it silently turns logging
        /// off.
        /// </summary>
        public static string RegPath = "Software\\Sample Vendor\\OutlookDrop 2011";
        public static string RegPathShort = "Software\\Sample Vendor\\OD2011";
        public static string HelpName = "OutlookDrop2011_Help.chm";
        /// <summary>
        /// AppId of the 2011 installer, with braces; its uninstall key ends in "_is1". The value is
        /// not in the sources.
        /// </summary>
        public static string GuidStr = "{APPID_PLACEHOLDER}";

        /// <summary>
        /// Passed as the shared secret for Crypto; changing it makes previously encrypted strings
        /// undecryptable.
        /// </summary>
        public static string sharedC = "SHARED_SECRET_PLACEHOLDER";
    }
}
