/*
 * Decides whether the installed ACT! version is within an allowed range. It reads the install path
 * and version string from HKLM, turns them into one integer with DecimalVersionConverter, and
 * compares that integer with the bounds. A result outside the range shows a modal message and
 * returns false.
 */
using System;
using RENROZA.OutlookDrop.Common.Utils;
using Act.Framework;
using RENROZA.OutlookDrop.Forms;
using Microsoft.Win32;

namespace RENROZA.OutlookDrop.Common
{
    public class VersionCheck
    {
        public VersionCheck()
        {
        }
        public static bool IsACTVersionOK(int minversion , int maxversion)
        {
            int idecimalversion = 0;
            try
            {
                // Opened read-only, since the key is only read here.
                using (Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ACT!"))
                {
                    if (regkey == null)
                    {
                        idecimalversion = -1;
                    }
                    string apppath = regkey.GetValue("appPath").ToString();
                    // The separator is added so that path and version join with a backslash, e.g.
                    // C:\ACT and 20.1 give C:\ACT\20.1.
                    if (!apppath.EndsWith("\\"))
                    {
                        apppath = apppath + "\\";
                    }
                    string sversion = regkey.GetValue("Version").ToString();
                    idecimalversion = DecimalVersionConverter.ConvertACTVersionToDecimal(apppath + sversion);
                }
            }
            catch 
            {
                // Any failure, such as a missing key or value or a throw from the converter, gives
                // -1.
                idecimalversion = -1;
            }
            // Both bounds are inclusive: with bounds 1600 and 2100, a value of 1600 passes, 1500
            // fails, and -1 fails unless minversion is -1 or lower.
            if (idecimalversion < minversion || idecimalversion > maxversion)
            {
                new MessageBoxEx("This version of OutlookDrop for ACT! is not compatible curruntly installed\r\nACT! version. " +
                    "Please try contacting CyraLin support for your version", true).ShowDialog();
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
