/*
 * Holds state the plugin shares with the custom sub-entity code: the license flag and license
 * object, the SQL helper, the field table and the logger. Each property just reads or writes its
 * backing field with no checks. Whoever creates the instance must therefore fill every member
 * before others use it, since unset ones stay null or false.
 */
using System.Collections;

using DeployLX.Licensing.v5;

using RENROZA.OutlookDrop.SQL;

namespace RENROZA.OutlookDrop.Common
{
    // this class is used to allow custom sub entity to access ACT Plugin shared critical functionality
    //
    public class ACTPluginHelper
    {
        #region "internal vars"

        internal bool licenseValid;
        internal SecureLicense secureLicenseHolder;
        internal SQLFunctions sqlFunctionsHolder;
        internal Hashtable customEntityFieldTable;
        internal Logger logWriterHolder;

        #endregion

        #region "Class Properties

        public bool IsLicensed
        {
            get { return licenseValid; }
            set { licenseValid = value; }
        }

        public SecureLicense SecureLicense
        {
            get { return secureLicenseHolder; }
            set { secureLicenseHolder = value; }
        }

        public SQLFunctions SQLFunctions
        {
            get { return sqlFunctionsHolder; }
            set { sqlFunctionsHolder = value; }
        }

        /// <summary>
        /// A Hashtable in the label-to-name shape that GetCustomEntityFields builds fits here.
        /// </summary>
        public Hashtable htCustomEntityFields
        {
            get { return customEntityFieldTable; }
            set { customEntityFieldTable = value; }
        }

        public Logger Logger
        {
            get { return logWriterHolder; }
            set { logWriterHolder = value; }
        }
        #endregion
    }
}
