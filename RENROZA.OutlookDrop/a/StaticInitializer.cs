using System.Windows.Forms;

using RENROZA.OutlookDrop.Common;

namespace a
{
    /// <summary>
    /// Start-up hooks called by the Preferences dialog and the Opportunity tab. The resources,
    /// registry, versions, licensing, strings, settings, culture and theme need no preparation
    /// here, so those members do nothing.
    /// </summary>
    internal static class StaticInitializer
    {
        internal static void ApplyTheme() { }
        internal static void InitializeResources() { }
        internal static void InitializeRegistry() { }
        internal static void InitializeVersions() { }
        internal static void InitializeLicensing() { }
        internal static void InitializeStrings() { }
        internal static void InitializeSettings() { }
        internal static void InitializeCulture() { }
        internal static void InitializeTheme() { }

        /// <summary>
        /// Called after a licence was activated: the host has to be restarted to load it.
        /// </summary>
        internal static void RequestRestart()
        {
            MessageBox.Show("Please restart Act! to finish the activation.", AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
