// The 2011 edition's start: ACTPlugin.OnLoad on the stand-in Act! application, with the host recorded as Act! 2011 is.
using System.IO;
using Act.Framework;
using Act.UI;
using Microsoft.Win32;
using RENROZA.OutlookDrop;
using RENROZA.OutlookDrop.Common;
using Xunit;

namespace OutlookDrop.Tests
{
    public class PluginTests2011
    {
        [Fact]
        public void OnLoad_PassesTheVersionCheck_ShowsTheLicenceMessage_AndStops()
        {
            // The key receives the folder, ending in a separator, and the file name of the
            // assembly that defines ActFramework, the values the test relies on for the version
            // check to pass.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Sage Software\ACT!"))
            {
                key.SetValue("InstallPath", Path.GetDirectoryName(typeof(ActFramework).Assembly.Location) + Path.DirectorySeparatorChar);
                key.SetValue("actframework", Path.GetFileName(typeof(ActFramework).Assembly.Location));
            }
            ActApplication app = new ActApplication(new ActFramework());
            ACTPlugin plugin = new ACTPlugin();

            // Exactly one form is expected, a MessageBoxForm titled AppnameShort. Afterwards
            // actApplication is still null, so OnLoad returns without keeping the application.
            Dialogs.Run(() => plugin.OnLoad(app), f => Dialogs.Click(f, "OK"));

            Assert.Equal(new[] { AppInfo.AppnameShort + " [MessageBoxForm]" }, Dialogs.Seen);
            Assert.False(plugin.actPluginHelper.IsLicensed);
            Assert.Null(plugin.actApplication);
        }
    }
}
