/*
 * Wraps Microsoft.Win32 registry access for the add-in: per-user settings are read and written
 * under AppInfo.RegPath in HKCU, machine-wide values are read from HKLM, and two helpers move a
 * CheckEdit's state to and from a string, using the control's Tag as a marker. Each method opens
 * its own key and closes it before returning, so no key handle is kept between calls. A missing
 * key or value in a read ends in a caller-supplied default or null rather than an exception.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using RENROZA.OutlookDrop.Forms;
using DevExpress.XtraEditors;

namespace RENROZA.OutlookDrop.Common.Utils
{
    public class Registry
    {
        public Registry()
        {
        }
        /// <summary>
        /// Reads a value from the add-in's key under HKCU, creating that key if it is missing, so the
        /// key that is read is the key SetRegistry writes; returns defValue when the value is absent,
        /// since ToString on a null value throws.
        /// </summary>
        public static string GetRegistry(string defString, string defValue)
        {
            // The key is opened writable so that the same handle could also be used for writing.
            Microsoft.Win32.RegistryKey registry = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AppInfo.RegPath, true);
            if (registry == null)
            {
                registry = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(AppInfo.RegPath);
            }
            try
            {
                // A missing value makes GetValue return null, so ToString throws and the catch
                // returns defValue.
                return registry.GetValue(defString).ToString();
            }
            catch (Exception)
            {
                return defValue;
            }
            finally
            {
                registry.Close();
            }
        }
        /// <summary>
        /// Same read under HKLM, but a failed read, or a key that cannot be created (no rights),
        /// also shows the error to the user before returning defValue.
        /// </summary>
        public static string GetRegistryHKLM(string defString, string defValue)
        {
            Microsoft.Win32.RegistryKey registry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(AppInfo.RegPath, false);
            try
            {
                if (registry == null)
                {
                    // The key is created as Software\ACT\ plus AppInfo.RegPathShort, which matches
                    // the key opened above only if AppInfo.RegPath names that same path.
                    using (Microsoft.Win32.RegistryKey software = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true))
                    using (Microsoft.Win32.RegistryKey act = software.CreateSubKey("ACT"))
                    {
                        registry = act.CreateSubKey(AppInfo.RegPathShort);
                    }
                }
                // A key that was just created has no values, so this read goes through the catch:
                // the error message is shown and defValue is returned.
                return registry.GetValue(defString).ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return defValue;
            }
            finally
            {
                if (registry != null)
                    registry.Close();
            }
        }
        /// <summary>
        /// Unlike the two-argument overload, the caller names the key path, nothing is created, and
        /// a missing key, a missing value or a read error returns defaultValue without showing
        /// anything.
        /// </summary>
        public static string GetRegistryHKLM(string keyRoot, string keyName, string defaultValue)
        {
            RegistryKey registry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyRoot, false);

            if (registry == null)
                return defaultValue;

            try
            {
                var keyValue = registry.GetValue(keyName);

                if (keyValue == null)
                    return defaultValue;

                return keyValue.ToString();
            }
            catch
            {
                return defaultValue;
            }
            finally
            {
                registry.Close();
            }
        }
        public static void SetRegistry(string defString, string defValue)
        {
            // If the key does not exist, registry is null, the SetValue call fails inside the try,
            // and nothing is written and no error reaches the caller.
            Microsoft.Win32.RegistryKey registry = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AppInfo.RegPath, true);
            try
            {
                registry.SetValue(defString, defValue);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (registry != null)
                    registry.Close();
            }
        }
        public static string[] GetSubKeysHKLM(string keyRoot)
        {
            RegistryKey registry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyRoot, false);

            // A missing key gives null rather than an empty array, so callers must check for null
            // before looping.
            if (registry == null)
                return null;

            using (registry)
                return registry.GetSubKeyNames();
        }
        /// <summary>
        /// A Tag starting with "CHECKBOX" marks the control as a CheckEdit, and the result is
        /// "True" or "False". A null or different tag gives null, and a CHECKBOX tag on any other
        /// control type throws InvalidCastException at the cast.
        /// </summary>
        public static string GetKeyValue(Control c)
        {
            if (c.Tag == null)
            {
                return null;
            }
            string sValue = c.Tag.ToString();
            if(sValue.StartsWith("CHECKBOX"))
            {
                return ((CheckEdit) c).Checked.ToString();
            }
            return null;
        }
        /// <summary>
        /// Same Tag rule as GetKeyValue; controls with no tag or a different tag are left
        /// unchanged.
        /// </summary>
        public static void SetKeyValue(Control c , string value)
        {
            if(c.Tag == null)
            {
                return;
            }
            string sValue = c.Tag.ToString();
            if(sValue.StartsWith("CHECKBOX"))
            {
                ((CheckEdit)c).Checked = Parser.GetBoolValue(value , false);
            }
        }
    }
}
