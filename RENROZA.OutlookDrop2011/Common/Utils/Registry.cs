using System;
using Microsoft.Win32;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Act.Shared.Diagnostics;
using Act.Framework.ComponentModel;
using Act.Shared.Collections;
using System.Data;
using Act.UI.Extensions;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;

namespace RENROZA.OutlookDrop.Common.Utils
{
    /// <summary>
    /// Maps settings to the registry and to checkbox controls on settings screens; all members are
    /// static.
    /// </summary>
    public class Registry
    {

        public Registry()
        {
        }

        /// <summary>
        /// Leer el registro de windows
        /// devuelve el valor del registro o el defValue
        /// </summary>
        public static string GetRegistry(string defString, string defValue)
        {
            RegistryKey rootRegistry = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AppInfo.RegPath, true);

            if (rootRegistry == null)
            {
                //Es la primera vez que ejecutamos el programa. Creamos la entrada
                //     AppInfo.RegPath

                // CreateSubKey opens the levels that already exist and creates the rest, so this
                // is the key that every read and write opens.
                rootRegistry = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(AppInfo.RegPath);

            }

            try
            {
                // Falls back to defValue only when reading throws; a value missing from an
                // existing key goes to the parser.
                return Parser.GetStringValue(rootRegistry.GetValue(defString), null);
            }
            catch (Exception)
            {
                return defValue;
            }
            finally
            {
                rootRegistry.Close();
            }

        }

        /// <summary>
        /// leer del local machine key
        /// </summary>
        public static string GetRegistryHKLM(string defString, string defValue)
        {
            RegistryKey rootRegistry = null;

            try
            {
                rootRegistry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(AppInfo.RegPath, false);

                if (rootRegistry == null)
                {
                    //Es la primera vez que ejecutamos el programa. Creamos la entrada
                    //     AppInfo.RegPath
                    //En 64 bits será: HKLM\\SOFTWARE\\Wow6432Node\\... (AppInfo.RegPath)

                    // Creating keys under HKLM\SOFTWARE needs administrative rights.
                    rootRegistry = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(AppInfo.RegPath);

                }

                return Parser.GetStringValue(rootRegistry.GetValue(defString), null);
            }
            catch (Exception ex)
            {
                // Unlike the HKCU reader, a failed open, create or read here shows an error box
                // before falling back.
                MessageBox.Show(ex.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return defValue;

            }
            finally
            {
                if (rootRegistry != null)
                    rootRegistry.Close();
            }

        }

        public static string GetRegistryHKLM(string keyRoot, string keyName, string defaultValue)
        {


            RegistryKey rootRegistry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyRoot, false);

            // A missing key yields the default; nothing is created here.
            if (rootRegistry == null)
            {
                return defaultValue;
            }

            try
            {
                object o = rootRegistry.GetValue(keyName);
                // A value missing from an existing key also yields the default.
                if (o == null)
                {
                    return defaultValue;
                }

                return Parser.GetStringValue(o, null);
            }
            catch
            {
                return defaultValue;
            }
            finally
            {
                rootRegistry.Close();
            }

        }

        public static void SetRegistry(string defString, string defValue)
        {
            RegistryKey rootRegistry = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AppInfo.RegPath, true);

            // Any failure, including a key not yet created, is swallowed and nothing is stored.
            try
            {
                rootRegistry.SetValue(defString, Parser.GetStringValue(defValue, null));
            }
            catch (Exception)
            {
            }
            finally
            {
                if (rootRegistry != null)
                    rootRegistry.Close();
            }

        }


        /// <summary>
        /// Act!'s data folder for the framework's open database, under the user's application
        /// data folder. ACTTable also uses it as the registry value name that keeps that
        /// database's setup choice.
        /// </summary>
        public static string GetRegAct(Act.Framework.ActFramework framework)
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ACT", framework.Database.ToString());
        }

        public static string[] GetSubKeysHKLM(string keyRoot)
        {

            RegistryKey rootRegistry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyRoot, false);

            // Returns null, not an empty array, when the key is missing.
            if (rootRegistry == null)
            {
                return null;
            }

            using (rootRegistry)
            {
                return rootRegistry.GetSubKeyNames();
            }


        }


        public static string GetKeyValue(Control c)
        {

            if (c.Tag == null)
            {
                return null;
            }


            string tag = Parser.GetStringValue(c.Tag, null);
            // Only controls tagged CHECKEDIT yield a value, "True" or "False"; the cast relies on
            // the tag matching the control type.
            if (tag != null && tag == AppConstants.CHECKEDIT)
            {
                return ((CheckEdit)c).Checked.ToString();
            }

            return null;

        }

        public static void SetKeyValue(Control c, string value)
        {
            if (c.Tag == null)
            {
                return;
            }

            string s = Parser.GetStringValue(c.Tag, null);

            if (s != null)
            {
                switch (s)
                {
                    case AppConstants.CHECKEDIT:
                        ((CheckEdit)c).Checked = Parser.GetBoolValue(value, false);
                        break;
                }
            }
        }

    }
}
