using System;
using Microsoft.Win32;

using RENROZA.OutlookDrop.Common;

namespace RENROZA.OutlookDrop.Common.Utils
{
    public class Parser    
    {
        /// <summary>
        /// Method for stripping out all but allowed chars - 1234567890+()-n/a,ext.extension: (/) [ \  | ] for phone numbers
        /// </summary>
        public static string StripCharsFromRawPhoneNumber(string Raw)
        {

            // Each character is lowered before lookup but copied in its original case. E.g.
            // "Ph#1x2" gives "1x2". A null Raw throws NullReferenceException.
            string strAllowedChars = @"1234567890+()-n/a,ext.extension \/ []:";

            string strClean = string.Empty;

            for (int i = 0; i < Raw.Length; i++)
            {
                if (strAllowedChars.IndexOf(Raw.Substring(i, 1).ToLower()) > -1)
                {
                    strClean = strClean + Raw.Substring(i, 1);
                }
            }

            return strClean;
        }

        /// <summary>
        /// Method to convert an object value to string
        /// </summary>
        /// <param name="valueIn"> pointer to the database object </param>
        /// <param name="defaultString">" default string return value if there is an error or valueIn is null</param>
        /// <returns></returns>
        public static string GetStringValue(object valueIn, string defaultString)
        {
            string returnValue = "";
            try
            {
                // A null valueIn throws here and returns defaultString.
                returnValue = valueIn.ToString();
            }
            catch
            {
                return defaultString;
            }
            return returnValue;
        }
        
        /// <summary>
        /// Converts a database object to int value
        /// </summary>
        /// <param name="valueIn"> pointer to the database </param>
        /// <param name="defaultInt">" default int value if an error occusr</param>
        /// <returns></returns>
        public static int GetIntValue(object valueIn, int defaultInt)
        {
            if (valueIn == null) return defaultInt;
            int returnValue = 0;
            try
            {
                // Parses with the current culture. "12.0" or an out-of-range value such as
                // "3000000000" returns defaultInt.
                returnValue = int.Parse(valueIn.ToString());
            }
            catch
            {
                return defaultInt;
            }
            return returnValue;
        }
        
        /// <summary>
        /// Converts a database object to long value
        /// </summary>
        public static long GetLongValue(object valueIn)
        {
            // Null, unparseable and overflowing input all return 0, so 0 cannot be told apart from
            // failure.
            if (valueIn == null) return 0;

            long returnValue = 0;
            try
            {
                returnValue = long.Parse(valueIn.ToString());
            }
            catch
            {
                return 0;
            }
            return returnValue;
        }
        
        /// <summary> 
        /// Gets a database object as bool
        /// </summary>
        public static bool GetBoolValue(object valueIn, bool defaultBool)
        {
            try
            {
                // bool.Parse takes "true" or "false" in any case, with surrounding spaces. "1",
                // "yes" or null give defaultBool.
                return bool.Parse(valueIn.ToString());
            }
            catch
            {
                return defaultBool;
            }
        }

        /// <summary>
        /// returns "Yes" if the input string is true, "" if the input is false or anything else
        /// </summary>
        public static string GetYes(string valueIn)
        {
            // A null valueIn throws NullReferenceException; it is not caught. The match ignores
            // case, so "TRUE" gives "Yes", while " true" gives "".
            string valueWork = valueIn.ToLower();
            if (valueWork.Equals("false"))
            {
                return "";
            }
            else if (valueWork.Equals("true"))
            {
                return "Yes";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Produces text bool.Parse reads back, so values stored with it round-trip through
        /// GetBoolValue.
        /// </summary>
        public static string GetTrueFalse(bool valueIn)
        {
            if (valueIn == true)
            {
                return "True";
            }
            else
            {
                return "False";
            }
        }

        /// <summary>
        /// Method to return a formatted short date string
        /// </summary>
        /// <param name="valueIn">in Act! date field</param>
        /// <param name="defaultString">returns in case the string can't be processed, i.e. db field is NULL</param>
        /// <returns>returns short date string</returns>
        public static string GetShortDateValue(object valueIn, string defaultString)
        {
            string returnValue = "";
            try
            {
                // Unboxing needs a boxed DateTime. A date string or DBNull returns defaultString.
                // The format follows the current culture.
                DateTime var = (DateTime)valueIn;
                returnValue = var.ToShortDateString();
            }
            catch
            {
                returnValue = defaultString;
                return returnValue;
            }

            return returnValue;
        }
        
        /// <summary>
        /// Parses a value of Object type to a DateTime type, and uses the 1/1/1900 date where all levels of resolution failed
        /// </summary>
        public static DateTime GetDateTime(object valueIn, bool bUse1900)
        {
            try
            {
                // Parses with the current culture. With bUse1900 false a failure returns the
                // current local time, which looks like a real value.
                return DateTime.Parse(valueIn.ToString());
            }
            catch
            {
                if(bUse1900)
                    return new DateTime(1900, 01, 01);
                else return DateTime.Now;
            }
        }

        /// <summary>
        /// Returns a Guid from its value
        /// </summary>
        public static Guid GetGuidFromObject(object valueIn)
        {
            if (valueIn == null) return Guid.Empty;
            try
            {
                // Any format the Guid constructor accepts works. Anything else gives Guid.Empty.
                return new Guid(valueIn.ToString());
            }
            catch
            {
                return Guid.Empty;
            }
        }
        
        /// <summary>
        /// Ensures the path string ends with a "\"
        /// </summary>
        public static string GetCorrectPath(string valueIn)
        {
            // "C:\Act" becomes "C:\Act\". Callers append file names directly. A null valueIn
            // throws.
            if(valueIn.EndsWith("\\") == true)
                return valueIn;
            else
                return valueIn += "\\";
        }

        /// <summary>
        /// Saves the filename in a readable and year/date sorted order
        /// </summary>
        public static string GetFileDateTime(DateTime dateTimeIn)
        {
            // Parts are zero-padded to a fixed length (yyyyMMddHHmmss), so names sort by time.
            return string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}", dateTimeIn.Year
                 , dateTimeIn.Month, dateTimeIn.Day, dateTimeIn.Hour, dateTimeIn.Minute, dateTimeIn.Second);
        }

        /// <summary>
        /// The path pathOf gives for fileName, or, when a file is already there, for
        /// "name (1).ext", "name (2).ext" and so on, the first that is free. A dropped file thus
        /// never overwrites an earlier one of the same name.
        /// </summary>
        public static string GetFreeFilePath(string fileName, Func<string, string> pathOf)
        {
            string path = pathOf(fileName);
            for (int n = 1; System.IO.File.Exists(path); n++)
                path = pathOf(System.IO.Path.GetFileNameWithoutExtension(fileName) + " (" + n + ")" + System.IO.Path.GetExtension(fileName));
            return path;
        }
    }
}
