using System;

using Microsoft.Win32;

using RENROZA.OutlookDrop.Common.Utils;

namespace RENROZA.OutlookDrop.Common
{
    /// <summary>
    /// A general logging class.
    /// 
    /// This class writes log messages to the file 
    /// "Outlook Drop for ACT! 2013.log" located in the user's "My Documents" folder.
    /// The HKCU registry is checked for a registry key "Outlook Drop for ACT! 2013\DoLogging"
    /// 
    /// if logging is to be turned ON, write messages will log
    /// if turned OFF, no messages will log, only Errors will log.
    /// 
    /// </summary>
    public class Logger
    {
        #region VARIABLES
        internal bool loggingEnabled;
        internal string logPath;
        internal System.IO.StreamWriter writer;
     #endregion

		#region CONSTRUCTORS
		/// <summary>
		/// Default constructor
		/// Creates instance of the Logger class.
		/// </summary>
		public Logger()
		{
            // The log lives in the user's Personal folder under a fixed name.
            logPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Outlook Drop for ACT! 2013.log";
            GetLoggingRegistrySetting();
            // Passing false for append truncates the previous log each time a Logger is created.
            writer = new System.IO.StreamWriter(logPath, false);
            writer.WriteLine("Outlook Drop for ACT! 2013 Log: \n");
            writer.Flush();
        }
      
		#endregion

		#region METHODS
        /// <summary>
        /// Any later WriteLog that writes throws ObjectDisposedException.
        /// </summary>
        public void CloseLog()
        {
            writer.Close();
        }
        
        /// <summary>
        /// Logs messages to the Outlook Drop for ACT! 2013.log
        /// </summary>
        /// <param name="logError">error flag should be true when method used for logging an error</param>
        /// <param name="logMessage">message that will get logged to the file</param>
        /// <param name="isFlush">Specify if the message should be written immediately to the log file</param>
        public void WriteLog(Boolean logError,String logMessage, Boolean isFlush)
        {
            // Errors are always written; other messages only when DoLogging is on. Without isFlush
            // the text stays buffered until a later flush or CloseLog.
            if((logError == true)||(loggingEnabled == true))
            {
                // The ERROR field prints the logError flag as True or False.
                writer.WriteLine(String.Format("{0:g} ERROR: '{1}' Message: {2}", DateTime.Now, logError, logMessage));
                if (isFlush==true)
                {
                    writer.Flush();
                }
            }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// gets the registry setting to check whether we are doing/not doing any logging
        /// </summary>
        private void GetLoggingRegistrySetting()
        {
            // A missing key disables logging.
            RegistryKey keyLog = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AppInfo.RegPath, true);

            if (keyLog == null)
            {
                loggingEnabled = false;
                return;
            }

            try
            {
                // A missing DoLogging value makes GetValue return null, so ToString throws and the
                // catch turns logging off. Only text bool.Parse accepts, such as "true", enables
                // it.
                loggingEnabled = Parser.GetBoolValue(keyLog.GetValue("DoLogging").ToString().Trim(), false);
            }
            catch
            {
                loggingEnabled = false;
            }
            finally
            {
                keyLog.Close();
            }
        }
        #endregion
    }
}
