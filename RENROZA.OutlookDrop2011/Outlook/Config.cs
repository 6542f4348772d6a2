namespace RENROZA.OutlookDrop.Outlook
{
    /// <summary>
    /// Names of the MAPI fields that FieldDefaults puts in its table. They are Hashtable keys
    /// there, so the two must differ; they name the message fields MessageReader reads.
    /// </summary>
    internal static class Config
    {
        internal const string DEF_FILTER_SUBJECT = "Subject";
        internal const string DEF_FILTER_SENT = "SentOn";
    }
}
