/*
 * Application-wide settings: the name shown in message box text and captions, and the registry
 * path the logger reads its DoLogging value from. The fields are static but not readonly, so any
 * code can reassign them.
 */
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("OutlookDrop.Tests")]
[assembly: InternalsVisibleTo("RENROZA.OutlookDrop.Dashboard")]

namespace RENROZA.OutlookDrop.Common
{
    public class AppInfo
    {
        public static int VersionMin = 15;
        public static int VersionMax = 21;

        public static string AppnameFull = "Outlook Drop for ACT! 2013";

        public static string AppnameShort = "Outlook Drop for ACT! 2013";

        public static string RegPath = @"Software\Vendor Integration\RENROZA\Outlook Drop for ACT! 2013";

        public static string RegPathShort = @"Software\Vendor Integration\RENROZA";

        public static string HelpName = @"OutlookDrop_UG.pdf";

        public static string sharedC = @"OutlookDrop-O8Z4GGK0XFKJYA";
    }
}
