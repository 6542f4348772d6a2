using System.Collections;

using DeployLX.Licensing.v5;
using RENROZA.OutlookDrop.SQL;
using RENROZA.OutlookDrop.Common.Utils;

namespace RENROZA.OutlookDrop.Common
{
    /// <summary>
    /// Shared holder for license state, SQL helper, field map and logger. Setters do no validation,
    /// and any member stays null until something assigns it.
    /// </summary>
    public class ACTPluginHelper
    {

        internal bool isLicensed;

        public bool IsLicensed
        {
            get { return isLicensed; }
            set { isLicensed = value; }
        }

        internal SecureLicense secureLicense;

        public SecureLicense SecureLicense
        {
            get { return secureLicense; }
            set { secureLicense = value; }
        }

        internal SQLFunctions sqlFunctions;

        public SQLFunctions SQLFunctions
        {
            get { return sqlFunctions; }
            set { sqlFunctions = value; }
        }

        internal Hashtable customEntityFields;

        public Hashtable htCustomEntityFields
        {
            get { return customEntityFields; }
            set { customEntityFields = value; }
        }

        /// <summary>
        /// The column name the field map holds for a field label; the label itself when the map is
        /// not set or has no such key.
        /// </summary>
        public string getActColumnName(string key)
        {
            return Parser.GetStringValue(customEntityFields == null ? null : customEntityFields[key], key);
        }

        internal Logger logger;

        public Logger Logger
        {
            get { return logger; }
            set { logger = value; }
        }

    }
}
