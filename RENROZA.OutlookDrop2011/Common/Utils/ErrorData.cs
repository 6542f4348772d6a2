/*
 * Carries an error result: a flag saying whether an error happened, a short message and a longer
 * detail string. Each is exposed through a plain get/set property with no validation.
 */
namespace RENROZA.OutlookDrop.Common.Utils
{
    public class ErrorData
    {
        #region internal variables

        internal bool _isError;
        internal string errorMessage;
        internal string errorDetail;

        # endregion

        #region properties

        public bool isError
        {
            get { return _isError; }
            set { _isError = value; }
        }

        public string ErrorMsg
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public string ErrorString
        {
            get { return errorDetail; }
            set { errorDetail = value; }
        }
        #endregion
    }
}
