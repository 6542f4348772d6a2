/*
 * Reads Outlook .msg files through the Redemption library and collects default values for mail
 * fields. MsgFileReader loads Redemption from a DLL path given once at construction and keeps one
 * MAPIUtils for every later read. ReadMessage opens a file and copies its sent time, sender
 * address, To line, subject and body into a new MailSummary. DefaultsTableBuilder returns a fresh
 * Hashtable keyed by field name, whose values are FieldDefault objects for To and Subject with
 * empty-string defaults.
 */
#region

using System;
using System.Collections;
using Redemption;

#endregion

namespace RENROZA.OutlookDrop.Outlook
{
    /// <summary>
    /// Holds plain values with no validation; the internal fields can be set directly or through
    /// the matching properties.
    /// </summary>
    internal class MailSummary
    {
        internal DateTime SentOnValue;
        internal string SenderAddressValue;
        internal string RecipientsValue;
        internal string SubjectValue;
        internal string BodyValue;

        public MailSummary()
        {
        }

        #region Properties

        internal DateTime SentOn
        {
            get { return SentOnValue; }
            set { SentOnValue = value; }
        }

        internal string SenderAddress
        {
            get { return SenderAddressValue; }
            set { SenderAddressValue = value; }
        }

        internal string Recipients
        {
            get { return RecipientsValue; }
            set { RecipientsValue = value; }
        }

        internal string Subject
        {
            get { return SubjectValue; }
            set { SubjectValue = value; }
        }

        internal string Body
        {
            get { return BodyValue; }
            set { BodyValue = value; }
        }

        #endregion
    }

    internal class MsgFileReader
    {
        internal MAPIUtils MapiUtils;

        internal MsgFileReader( string dllLocation )
        {
            // The path must be set before new_MAPIUtils is called so that the loader finds the
            // 32-bit DLL there.
            RedemptionLoader.DllLocation32Bit = dllLocation;
            MapiUtils = RedemptionLoader.new_MAPIUtils();
        }

        internal MailSummary ReadMessage( string filepath )
        {
            MailSummary item = new MailSummary();

            // Nothing here catches errors, so a failure to open or read the file reaches the
            // caller.
            MessageItem oItemFromMsg = MapiUtils.GetItemFromMsgFile( filepath, false );

            item.SentOn = oItemFromMsg.SentOn;
            // A message with no sender, such as a draft, gives no sender address.
            item.SenderAddress = oItemFromMsg.Sender != null ? oItemFromMsg.Sender.Address : null;
            // Only the To line is copied, so CC and BCC recipients are not in the summary.
            item.Recipients = oItemFromMsg.To;
            item.Subject = oItemFromMsg.Subject;
            item.Body = oItemFromMsg.Body;

            return item;
        }
    }

    internal class DefaultsTableBuilder
    {
        public DefaultsTableBuilder()
        {
        }

        /// <summary>
        /// Each call builds a new table. Hashtable.Add throws on a duplicate key, so each field
        /// name may be added only once.
        /// </summary>
        internal static Hashtable BuildDefaults()
        {
            Hashtable requiredFieldList = new Hashtable();
            requiredFieldList.Add( "To", new FieldDefault( "To", "" ) );
            requiredFieldList.Add( "Subject", new FieldDefault( "Subject", "" ) );
            return requiredFieldList;
        }

        private static FieldDefault EmptyField( string Fieldname, object Value )
        {
            return new FieldDefault( Fieldname, Value );
        }

    }

    /// <summary>
    /// Pairs a field name with its default; the value is typed object, so a default can be of any
    /// type.
    /// </summary>
    internal class FieldDefault
    {
        internal string FieldName;
        internal object DefaultValue;

        internal FieldDefault( string FieldName, object DefaultValue )
        {
            this.FieldName = FieldName;
            this.DefaultValue = DefaultValue;
        }
    }
}
