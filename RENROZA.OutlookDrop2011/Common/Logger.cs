/*
 * Writes timestamped lines to a log file in the user's Documents folder. The constructor first
 * reads a registry flag that decides whether ordinary messages are logged. It then truncates the
 * file and writes a start line, so each new Logger begins a fresh log. WriteLog always writes
 * error messages and writes the rest only when logging is on. CloseLog must come last, since
 * writing to a closed StreamWriter throws ObjectDisposedException.
 */
using System;
using System.IO;
using Microsoft.Win32;
using RENROZA.OutlookDrop.Common.Utils;

namespace RENROZA.OutlookDrop.Common
{

    #region  Logger class
    /// <summary>
    /// write log messages to a log in the my documents directory, if log is enabled
    /// </summary>
    public class Logger
    {
        
        #region "private variables"

        internal bool logEnabled = false;
        internal string logPath;
        internal StreamWriter logWriter;

        #endregion 

        #region "constructor"
        public Logger()
        {
            logPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), AppInfo.AppnameShort + @".log");
            
            this.checkLoggingOn();

            // Passing false for append overwrites any log left by an earlier run.
            logWriter = new StreamWriter(logPath, false);
            logWriter.WriteLine(AppInfo.AppnameShort + " - Log start date " + DateTime.Now.ToString());
            logWriter.Flush();

        }
        #endregion
        
        #region "Close Logfile function"
        public void CloseLog()
        {
            logWriter.Close();
        }
        #endregion
        
        #region "Write Log function"
        public void WriteLog(bool logError, string logMessage, bool isFlush)
        {
            if (logError || logEnabled)
            {
                logWriter.WriteLine(string.Format("{0} : Error = {1} : {2}", DateTime.Now, logError, logMessage));


                // Lines written without a flush stay buffered until a later flush or CloseLog.
                if (isFlush)
                {
                    logWriter.Flush();
                }
            }
        }
        #endregion
        
        #region "check logging enabled"
        private void checkLoggingOn()
        {
            RegistryKey objKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AppInfo.RegPath, true);

            if (objKey == null)
            {
                // nothing there, must be not enabled then 
                //
                logEnabled = false;
                return;
            }

            try
            {
                // The value name is the short registry path with "LogTool" appended, read under
                // the full-path key. A missing value, or anything but a "true"/"false" string,
                // leaves logging off through GetBoolValue's default.
                logEnabled = Parser.GetBoolValue(objKey.GetValue(AppInfo.RegPathShort + @"LogTool"), false);
            }
            catch
            {
                // error in getting registry entry, new install no other reason presumed
                //
                logEnabled = false;                
                return;
            }
            finally
            {
                objKey.Close();
            }
        }
        #endregion

    }
    
    #endregion
}
