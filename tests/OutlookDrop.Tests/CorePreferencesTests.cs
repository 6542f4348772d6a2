// The 2013 edition's Preferences dialog, opened as the tabs open it, with the stand-in framework and the not-valid licence.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DeployLX.Licensing.v5;
using Microsoft.Win32;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Forms;
using Xunit;

namespace OutlookDrop.Tests
{
    /// <summary>
    /// Each test builds Preferences_ACT over a database opened by CoreACTTableTests.Open with an
    /// unlicensed licence, shows it through Dialogs.Run, acts on its controls from the handler, and
    /// checks them once it has closed.
    /// </summary>
    public class CorePreferencesTests
    {
        [Fact]
        public void LicencePage_ShowsNoValidLicence_AndActivationIsRefused()
        {
            Preferences_ACT prefs = new Preferences_ACT(CoreACTTableTests.Open("Prefs", "Tester"), AppInfo.sharedC, SecureLicenseManager.Unlicensed);
            bool activateOffered = true, keyShown = false;
            DialogResult result = DialogResult.None;

            // The licence tab is selected before Visible is read, because a WinForms control
            // reports Visible true only while it and its parents are shown; cancelling then ends
            // ShowDialog.
            Dialogs.Run(() => result = prefs.ShowDialog(), f =>
            {
                prefs.tabControl.SelectedTabPage = prefs.licenseTab;
                activateOffered = prefs.activateButton.Visible;
                keyShown = prefs.licenseKeyEdit.Visible;
                prefs.cancelButton.PerformClick();
                return true;
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.False(activateOffered);
            Assert.True(keyShown);
            Assert.Equal("", prefs.licenseKeyEdit.Text);

            // The private click handler is reached by reflection with the button as sender; when
            // the licence is not valid it must return without opening any dialog.
            Dialogs.Run(() => typeof(Preferences_ACT).GetMethod("activateButton_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(prefs, new object[] { prefs.activateButton, EventArgs.Empty }));
            Assert.Empty(Dialogs.Seen);
        }

        /// <summary>
        /// The handler must accept a bitmap and Unicode text that carries a locale, each with
        /// DragDropEffects.All, and the text must end up in the box.
        /// </summary>
        [Fact]
        public void DropBox_ListsAnImage_AndTextWithItsLocale_AndAcceptsBoth()
        {
            Preferences_ACT prefs = new Preferences_ACT(CoreACTTableTests.Open("Prefs", "Tester"), AppInfo.sharedC, SecureLicenseManager.Unlicensed);
            MethodInfo dragEnter = typeof(Preferences_ACT).GetMethod("dropTextBox_DragEnter", BindingFlags.Instance | BindingFlags.NonPublic);
            DataObject text = new DataObject(DataFormats.UnicodeText, "Hello");
            // The Locale format carries the locale identifier as a stream of its four bytes, which
            // is how it is given here.
            text.SetData(DataFormats.Locale, new MemoryStream(BitConverter.GetBytes(1033)));
            foreach (DataObject data in new[] { new DataObject(DataFormats.Bitmap, new Bitmap(1, 1)), text })
            {
                // Effect starts as None, so All after the call can only come from the handler.
                DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                dragEnter.Invoke(prefs, new object[] { prefs.dropTextBox, e });
                Assert.Equal(DragDropEffects.All, e.Effect);
            }
            Assert.Contains("Hello", prefs.dropTextBox.Text);
        }

        // SaveSettings writes each general check box under its Tag, but the Tags are hidden strings ("46", "48" to "51"):
        // Registry.GetKeyValue gives a value only for Tags starting "CHECKBOX", so it gives null, and SetRegistry swallows
        // the refused null value. OK closes the dialog; nothing is stored.
        [Fact]
        public void Ok_ClosesTheDialog_ButStoresNothingUnderTheHiddenTags()
        {
            // The key is created first, so OpenSubKey at the end finds it rather than returning
            // null.
            Registry.CurrentUser.CreateSubKey(AppInfo.RegPath).Close();
            Preferences_ACT prefs = new Preferences_ACT(CoreACTTableTests.Open("Prefs", "Tester"), AppInfo.sharedC, SecureLicenseManager.Unlicensed);
            DialogResult result = DialogResult.None;

            Dialogs.Run(() => result = prefs.ShowDialog(), f =>
            {
                prefs.dropFilesCheck.Checked = true;
                prefs.okButton.PerformClick();
                return true;
            });

            Assert.Equal(DialogResult.OK, result);
            // The Tag is cast to string and used as the value name, the same lookup SaveSettings
            // would use for this box.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AppInfo.RegPath))
                Assert.Null(key.GetValue((string)prefs.dropFilesCheck.Tag));
        }
    }
}
