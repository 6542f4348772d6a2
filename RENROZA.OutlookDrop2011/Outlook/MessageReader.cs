using Redemption;

namespace RENROZA.OutlookDrop.Outlook
{
    /// <summary>
    /// Loads MAPI Dlls and retrieves the MAPI fields.
    /// </summary>
    internal class MessageReader
    {
        #region Properties

        internal MAPIUtils mapiUtils;
        #endregion

        #region Constructors
        
        internal MessageReader(string dllLocation)
        {
            // The 32-bit DLL path must be set before the first Redemption object is created,
            // because the loader uses it to locate the library.
            RedemptionLoader.DllLocation32Bit = dllLocation;

            //Create the MAPIUtils
            mapiUtils = RedemptionLoader.new_MAPIUtils();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads the message properties.
        /// </summary>
        /// <param name="itemEntryID">The item entry ID.</param>
        /// <returns>Returns the sent time, subject, sender and body of the message.</returns>
        internal MessageInfo ReadMessage(string itemEntryID)
        {         
            MessageInfo info = new MessageInfo();

            // The item is looked up by its entry ID; an invalid ID fails here.
            MessageItem item = mapiUtils.GetItemFromID(itemEntryID, false);

            info.ReceivedTime = item.SentOn;
            // If Subject is null, the ToString call throws.
            info.Subject = item.Subject.ToString();
            info.SenderName = item.SenderName;
            info.SenderAddress = item.SenderEmailAddress;
            info.Body = item.Body;

            return info;
        }
        #endregion
    }
}
