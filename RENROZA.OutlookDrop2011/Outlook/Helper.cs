using System.Collections;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace RENROZA.OutlookDrop.Outlook
{
    /// <summary>
    /// Builds the table of default MAPI fields.
    /// </summary>
    internal class FieldDefaults
    {
        #region Constructors

        public FieldDefaults()
        { }

        #endregion

        #region Methods       
        /// <summary>
        /// Creates a Hashtable of the default MAPI fields.
        /// </summary>
        /// <returns>Returns a hashtable of MAPI field names and their defaults.</returns>
        internal static Hashtable CreateDefaults()
        {
            // A new table is empty, so the Clear call that follows has no effect.
            Hashtable mapi = new Hashtable();

            //Clear the Table
            mapi.Clear();

            //Set default fields
            mapi.Add(Config.DEF_FILTER_SUBJECT, MAPIDefaultFields(Config.DEF_FILTER_SUBJECT, ""));
            // Hashtable.Add throws if a key is already present, so the two filter names in Config
            // must differ.
            mapi.Add(Config.DEF_FILTER_SENT, MAPIDefaultFields(Config.DEF_FILTER_SENT, ""));

            // Each value is a FieldDefault keyed by its own field name, with an empty string as
            // the default.
            return mapi;
        }

        /// <summary>
        /// Returns the MAPI default field
        /// </summary>
        /// <param name="FieldName"></param>
        /// <param name="DefaultValue"></param>
        /// <returns></returns>
        private static FieldDefault MAPIDefaultFields(string FieldName, object DefaultValue)
        {
            return new FieldDefault(FieldName, DefaultValue);
        }
        #endregion
    }

    internal class FieldDefault
    {
        internal string fieldName;
        internal object defaultValue;

        internal FieldDefault(string FieldName, object DefaultValue)
        {
            this.fieldName = FieldName;
            this.defaultValue = DefaultValue;
        }
    }

}
