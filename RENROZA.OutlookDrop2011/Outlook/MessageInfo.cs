/*
 * Holds the date, subject, sender name, sender address and body of one mail message. Each property
 * reads and writes its same-named field without checks, so code in the assembly may use either
 * one.
 */
using System;

namespace RENROZA.OutlookDrop.Outlook
{
    
    internal class MessageInfo
    {
        #region Properties
        
        /// <summary>
        /// MessageReader fills this from the item's sent time, not its received time.
        /// </summary>
        internal DateTime receivedTime;
        
        internal string subject;
        
        internal string senderName;
        
        internal string senderAddress;
        
        internal string body;
        #region Getter / Setter
        
        internal DateTime ReceivedTime
        {
            get {
                return this.receivedTime;
            }
            set {
                this.receivedTime = value;
            }
        }
        
        internal string Subject
        {
            get {
                return this.subject;
            }
            set {
                this.subject = value;
            }
        }
        
        internal string SenderName
        {
            get {
                return this.senderName;
            }
            set {
                this.senderName = value;
            }
        }
        
        /// <summary>
        /// The address string is stored exactly as the sender field supplies it.
        /// </summary>
        internal string SenderAddress
        {
            get {
                return this.senderAddress;
            }
            set {
                this.senderAddress = value;
            }
        }
        
        internal string Body
        {
            get {
                return this.body;
            }
            set {
                this.body = value;
            }
        }
        #endregion
        #endregion
    }
}
