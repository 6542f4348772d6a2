using System;

namespace RENROZA.OutlookDrop.Common.Utils
{
    /// <summary>
    /// Result carrier. Check isError, because ErrorMsg is also filled on success (see
    /// CopyProgramFiles).
    /// </summary>
    public class ErrorData
    {

        internal bool hasError;

        /// <summary>
        /// Error indicated - either an Exception or some other error occurenced
        /// </summary>
        public bool isError
        {
            get { return hasError; }
            set { hasError = value; }
        }

        internal string errorMessage;

        /// <summary>
        /// Error message field - short description
        /// </summary>
        public string ErrorMsg
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        internal string errorString;

        /// <summary>
        /// Exception error string generated normally by ACT! API
        /// </summary>
        public string ErrorString
        {
            get { return errorString; }
            set { errorString = value; }
        }
    }
}
