namespace RENROZA.OutlookDrop.Common.Utils
{
    public class AppConstants
    {
        /// <summary>
        /// Tag of a settings control that is a CheckEdit; Registry.GetKeyValue and SetKeyValue
        /// read and write only controls tagged with it. It is a const because SetKeyValue uses it
        /// as a case label.
        /// </summary>
        public const string CHECKEDIT = "CHECKEDIT";
    }
}
