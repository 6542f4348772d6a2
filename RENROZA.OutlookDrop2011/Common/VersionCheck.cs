using System;
using System.Windows.Forms;
using RENROZA.OutlookDrop.Forms;
using Microsoft.Win32;
using System.Diagnostics;

namespace RENROZA.OutlookDrop.Common
{
    /// <summary>
    /// Ensures that ACT! is a version that will integrate. ACT! version numbers are weird. Some
    /// versions of ACT! have a higher version number for its Product then its File version.
    /// </summary>
    public class VersionCheck
    {
        /// <summary>
        /// Checks ACT versions to make sure it is in a version that can integrate.
        /// </summary>
        /// <param name="minversion">This is the minimum version number that compares to the
        /// number in the registry. If ACT is older then this version number, then the add-ins
        /// will not load.</param>
        /// <param name="maxversion">This is the maximum version number that compares to the
        /// number in the registry. If ACT is newer then this version number, then the add-ins
        /// will not load.</param>
        public static bool IsACTVersionOK(int minversion, int maxversion)
        {
            // Any exception, including a missing registry key or value or an unreadable file,
            // makes the outer catch return false without a warning. Only an out-of-range version
            // warns the user.
            try
            {
                RegistryKey regkey;
                regkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Sage Software\ACT!");

                //Call registry object to get install path data from registry
                string installpath = (string)regkey.GetValue(@"InstallPath");

                //old assemblies are stored <32 on 64 bit machine
                try
                {
                    // On a 64-bit system, an install path that already contains "(x86)" is left as
                    // is. Otherwise a path under Program Files is redirected to Program Files (x86);
                    // a 32-bit system has no such folder and keeps the path. The match is
                    // case-insensitive, but Replace is case-sensitive, so a differently cased path
                    // passes the check and stays unchanged.
                    if (Environment.Is64BitOperatingSystem && installpath.ToLower().Contains("(x86)") == false)//check the string by this test
                        if (installpath.ToLower().Contains("Program Files".ToLower()))//check the 64bit location
                            installpath = installpath.Replace(@"Program Files",@"Program Files (x86)");//if we are in the 64bit location, load old items
                }
                catch(Exception ex)
                {
                    // A failure while adjusting the path only shows a message, and the check goes
                    // on with the unadjusted path.
                    MessageBox.Show(ex.Message + ex.StackTrace);
                }
                

                string actframework = (string)regkey.GetValue(@"actframework");
                regkey.Close();

                //Declare file information object for retrieving version
                FileVersionInfo actversion;

                //Create object and assign version to it from registry entries
                actversion = FileVersionInfo.GetVersionInfo(installpath + actframework);
                // Only the file major version is compared. Product version numbers can differ from
                // it.
                return (IsInVersionRange(actversion.FileMajorPart, minversion, maxversion));
            }
            catch
            {
                // presume this happens if ACT is very old, such as version 6.0
                return (false);
            }
        }

        static bool IsInVersionRange(int actMajorVersion, int minversion, int maxversion)
        {
            // Both bounds are inclusive. For example, with min 10 and max 12, major versions 10
            // through 12 pass.
            if (actMajorVersion >= minversion & actMajorVersion <= maxversion)
                return true;

            MessageBoxEx formMess =  new MessageBoxEx(
                "Office Drop is not compatible with your version of ACT!", true);
            // Show rather than ShowDialog, so the warning does not block the caller.
            formMess.Show();//use show so the Outlook application doesn't stop busy

            return false;
        }


    }
}
