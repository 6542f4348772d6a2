// A saved Outlook e-mail (.msg) for the tests of the .msg readers, written with MsgKit.
using System;
using System.IO;

namespace OutlookDrop.Tests
{
    public static class Mail
    {
        public static readonly DateTime Sent = new DateTime(2024, 3, 5, 10, 30, 0, DateTimeKind.Local);

        /// <summary>From Anna Sender (anna@example.com) to ben@example.com, "Quarterly figures", sent at Sent.</summary>
        public static string Save()
        {
            string path = Path.Combine(Path.GetTempPath(), "Mail-" + Guid.NewGuid().ToString("N") + ".msg");
            using (MsgKit.Email email = new MsgKit.Email(new MsgKit.Sender("anna@example.com", "Anna Sender"), "Quarterly figures"))
            {
                email.Recipients.AddTo("ben@example.com", "Ben Receiver");
                email.BodyText = "The figures are attached.";
                email.SentOn = Sent;
                email.Save(path);
            }
            return path;
        }
    }
}
