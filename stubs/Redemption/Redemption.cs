// Replacement for the Redemption MAPI library: reads an Outlook .msg file through the NuGet package MsgReader.
// An item "id" is taken as the path of a saved .msg file (MsgReader cannot resolve Outlook entry IDs).
using System;
using System.IO;

namespace Redemption
{
    public static class RedemptionLoader
    {
        /// <summary>Where the MAPI DLL would be loaded from; MsgReader needs none.</summary>
        public static string DllLocation32Bit { get; set; }

        public static MAPIUtils new_MAPIUtils()
        {
            return new MAPIUtils();
        }
    }

    public class MAPIUtils
    {
        public MessageItem GetItemFromMsgFile(string path, bool deleteAfterUse)
        {
            using (FileStream stream = File.OpenRead(path))
            using (MsgReader.Outlook.Storage.Message message = new MsgReader.Outlook.Storage.Message(stream))
            {
                MessageItem item = new MessageItem();
                item.SentOn = message.SentOn.HasValue ? message.SentOn.Value.DateTime : default(DateTime);
                item.Sender = new AddressEntry();
                if (message.Sender != null)
                {
                    item.Sender.Address = message.Sender.Email;
                    item.Sender.Name = message.Sender.DisplayName;
                }
                item.To = message.GetEmailRecipients(MsgReader.Outlook.RecipientType.To, false, false);
                item.Subject = message.Subject;
                item.Body = message.BodyText;
                return item;
            }
        }

        public MessageItem GetItemFromID(string entryId, bool deleteAfterUse)
        {
            return GetItemFromMsgFile(entryId, deleteAfterUse);
        }
    }

    public class AddressEntry
    {
        public string Address { get; set; }
        public string Name { get; set; }
    }

    public class MessageItem
    {
        public DateTime SentOn { get; set; }
        public AddressEntry Sender { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string SenderName { get { return Sender.Name; } }
        public string SenderEmailAddress { get { return Sender.Address; } }
    }
}
