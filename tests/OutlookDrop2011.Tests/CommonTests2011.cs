// The 2011 edition's common services: the file log, the settings cipher and the .msg reader.
using System;
using System.IO;
using Microsoft.Win32;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;
using RENROZA.OutlookDrop.Outlook;
using Xunit;

namespace OutlookDrop.Tests
{
    /// <summary>
    /// The tests share the HKCU key at AppInfo.RegPath, and values written there outlast a test, so
    /// the Logger test sets its switch to each state itself.
    /// </summary>
    public class CommonTests2011
    {
        /// <summary>
        /// Each Logger is built after its switch is written and closed before its file is read back
        /// through logPath. With "False", the call passing false is dropped while the one passing
        /// true is still written, so the first argument marks an error that is logged regardless of
        /// the switch.
        /// </summary>
        [Fact]
        public void Logger_WritesMessagesOnlyWhenSwitchedOn_ErrorsAlways()
        {
            // Under Mono, closing one handle of a key spoils its other open handles: the key is closed before Logger reads it.
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(AppInfo.RegPath))
                key.SetValue(AppInfo.RegPathShort + "LogTool", "True");
            Logger on = new Logger();
            on.WriteLog(false, "switched on", true);
            on.CloseLog();
            Assert.Contains("switched on", File.ReadAllText(on.logPath));

            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(AppInfo.RegPath))
                key.SetValue(AppInfo.RegPathShort + "LogTool", "False");
            Logger off = new Logger();
            off.WriteLog(false, "switched off", true);
            off.WriteLog(true, "failure", true);
            off.CloseLog();
            string text = File.ReadAllText(off.logPath);
            Assert.DoesNotContain("switched off", text);
            Assert.Contains("failure", text);
        }

        [Fact]
        public void Crypto_RoundTrips()
        {
            // Encryption and decryption use separate Crypto instances built from the same
            // AppInfo.sharedC, so the round trip shows that nothing needed for decryption is kept
            // in the encrypting instance.
            Crypto crypto = new Crypto(AppInfo.sharedC);
            string secret = crypto.EncryptStringAES("serial 1234");

            Assert.NotEqual("serial 1234", secret);
            Assert.Equal("serial 1234", new Crypto(AppInfo.sharedC).DecryptStringAES(secret));
        }

        [Fact]
        public void MessageReader_ReadsSenderSubjectDateAndBody()
        {
            // Mail.Save writes a new .msg to the temp folder on each call, and ReceivedTime is
            // expected to equal the local-kind sent time it sets.
            MessageInfo mail = new MessageReader("unused").ReadMessage(Mail.Save());

            Assert.Equal("Anna Sender", mail.SenderName);
            Assert.Equal("anna@example.com", mail.SenderAddress);
            Assert.Equal("Quarterly figures", mail.Subject);
            Assert.Equal(Mail.Sent, mail.ReceivedTime);
            Assert.Contains("The figures are attached.", mail.Body);
        }
    }
}
