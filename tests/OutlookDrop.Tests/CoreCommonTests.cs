// The 2013 edition's common services: the file log, the host version check, the settings cipher, the .msg reader and
// Outlook's drag data.
using System;
using System.IO;
using Microsoft.Win32;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;
using RENROZA.OutlookDrop.Forms;
using RENROZA.OutlookDrop.Outlook;
using Xunit;

// Dialogs.Run watches every open form and the tests share the registry, so the test classes must not run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OutlookDrop.Tests
{
    /// <summary>
    /// Each test drives one shared service through real temp files, registry keys and dialogs
    /// answered by Dialogs.Run, and checks only what the service hands back.
    /// </summary>
    public class CoreCommonTests
    {
        /// <summary>
        /// Creates or opens the host's key under LocalMachine and overwrites both values, so the
        /// last call decides what VersionCheck reads; the plug-in tests also call this before
        /// OnLoad.
        /// </summary>
        internal static void RecordHostVersion(string version)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ACT!"))
            {
                key.SetValue("appPath", Path.GetTempPath());
                key.SetValue("Version", version);
            }
        }

        /// <summary>
        /// The DoLogging value decides what is written: with "true" a plain message reaches the
        /// file, with "false" plain messages are dropped but a call whose first argument is true is
        /// still written.
        /// </summary>
        [Fact]
        public void Logger_WritesMessagesOnlyWhenSwitchedOn_ErrorsAlways()
        {
            // Each change through its own handle: under Mono, closing one handle to a key (as the Logger does) ends them all.
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(AppInfo.RegPath)) key.SetValue("DoLogging", "true");
                // A new Logger is made after each change of the value, so each instance works
                // under the setting just stored.
                Logger on = new Logger();
                on.WriteLog(false, "switched on", true);
                // The log is closed before its file is read, so everything written is in the file
                // when the asserts read it.
                on.CloseLog();
                Assert.Contains("Message: switched on", File.ReadAllText(on.logPath));

                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(AppInfo.RegPath)) key.SetValue("DoLogging", "false");
                Logger off = new Logger();
                off.WriteLog(false, "switched off", true);
                off.WriteLog(true, "failure", true);
                off.CloseLog();
                string text = File.ReadAllText(off.logPath);
                Assert.DoesNotContain("switched off", text);
                Assert.Contains("Message: failure", text);
            }
            finally
            {
                // Passing false makes the delete quiet when the value is absent, so cleanup cannot
                // throw even if the test failed before storing it.
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(AppInfo.RegPath)) key.DeleteValue("DoLogging", false);
            }
        }

        /// <summary>
        /// With the range AppInfo.VersionMin to VersionMax, "14.0" and "22.0" each raise one
        /// message box, answered with OK, and return false; "15.0" and "21.2" pass without any
        /// dialog.
        /// </summary>
        [Fact]
        public void VersionCheck_Accepts15To21_RefusesOutside()
        {
            foreach (string version in new[] { "14.0", "15.0", "21.2", "22.0" })
            {
                RecordHostVersion(version);
                bool ok = false;
                Dialogs.Run(() => ok = VersionCheck.IsACTVersionOK(AppInfo.VersionMin, AppInfo.VersionMax), f => f is MessageBoxEx && Dialogs.Click(f, "OK"));
                bool inRange = version == "15.0" || version == "21.2";
                Assert.Equal(inRange, ok);
                // The count is expected to be 0 right after a run that showed a box, so Seen holds
                // only the dialogs of the latest Dialogs.Run.
                Assert.Equal(inRange ? 0 : 1, Dialogs.Seen.Count);
            }
        }

        /// <summary>
        /// Encrypting the same text twice must give different strings, and a separate Crypto with
        /// the same key must still decrypt, so the IV has to travel inside each ciphertext.
        /// </summary>
        [Fact]
        public void Crypto_RoundTrips_WithAFreshIvEachTime()
        {
            Crypto crypto = new Crypto(AppInfo.sharedC);

            string first = crypto.EncryptStringAES("licence holder: Example Ltd");
            string second = crypto.EncryptStringAES("licence holder: Example Ltd");

            Assert.NotEqual(first, second);
            Assert.Equal("licence holder: Example Ltd", new Crypto(AppInfo.sharedC).DecryptStringAES(first));
        }

        [Fact]
        public void MsgFileReader_ReadsSenderRecipientsSubjectDateAndBody()
        {
            // Mail.Save supplies a message file whose fields are compared one by one below.
            MailSummary mail = new MsgFileReader("unused").ReadMessage(Mail.Save());

            Assert.Equal("anna@example.com", mail.SenderAddress);
            Assert.Contains("ben@example.com", mail.Recipients);
            Assert.Equal("Quarterly figures", mail.Subject);
            Assert.Equal(Mail.Sent, mail.SentOn);
            Assert.Contains("The figures are attached.", mail.Body);
        }

        [Fact]
        public void OutlookDataObject_ReadsTheNamesAndContentsOfDraggedItems()
        {
            string folder = Path.Combine(Path.GetTempPath(), "CoreTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string first = Path.Combine(folder, "Re: figures.msg"), second = Path.Combine(folder, "notes.txt");
            File.WriteAllText(first, "first item");
            File.WriteAllText(second, "second item");

            // The two files are handed over in this order, and every format read below keeps that
            // order.
            OutlookDataObject data = new OutlookDataObject(new OleDrag.OutlookDragData(first, second));

            // The wide and the narrow descriptor formats must both report the same names, so a
            // reader asking for either one gets the file names.
            Assert.Equal(new[] { "Re: figures.msg", "notes.txt" }, (string[])data.GetData("FileGroupDescriptorW"));
            Assert.Equal(new[] { "Re: figures.msg", "notes.txt" }, (string[])data.GetData("FileGroupDescriptor"));
            // FileContents gives one stream per dragged item, so index 1 holds the second file's
            // bytes.
            MemoryStream[] contents = (MemoryStream[])data.GetData("FileContents");
            Assert.Equal("second item", System.Text.Encoding.UTF8.GetString(contents[1].ToArray()));
        }
    }
}
