// The 2011 edition's Preferences dialog: its licence page with the stand-in licence, which is never valid.
using System;
using System.Reflection;
using Act.Framework;
using DeployLX.Licensing.v5;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Forms;
using RuntimeGuard;
using Xunit;

namespace OutlookDrop.Tests
{
    public class PreferencesTests2011
    {
        [Fact]
        public void LicencePage_ShowsNoValidLicence_AndActivationIsRefused()
        {
            // With SecureLicenseManager.Unlicensed, the status label is expected to show resource
            // string 420 and the key box to start empty.
            using (Preferences_ACT prefs = new Preferences_ACT(new ActFramework(), AppInfo.sharedC, SecureLicenseManager.Unlicensed))
            {
                Assert.Equal(ResourceStrings.Get(420), prefs.StatusLabel.Text);
                Assert.Equal("", prefs.KeyTextBox.Text);

                // ActivateButton_Click is non-public, so it is invoked through reflection with the
                // button as sender. With the empty key, no modal form is expected.
                Dialogs.Run(() => typeof(Preferences_ACT).GetMethod("ActivateButton_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(prefs, new object[] { prefs.ActivateButton, EventArgs.Empty }));

                Assert.Empty(Dialogs.Seen);
            }
        }
    }
}
