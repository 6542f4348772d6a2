/*
 * Static helpers that convert loosely typed objects into strings, numbers, booleans, dates and
 * GUIDs. Most of them catch conversion failures and return a caller-given or fixed default instead
 * of throwing. Also included are helpers for digit stripping, path endings and collision-free file
 * names.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace RENROZA.OutlookDrop.Common.Utils
{
    public class Parser
    {
        /// <summary>
        /// Keeps only ASCII digits, in their order; for example, "(555) 123-4567" gives
        /// "5551234567". A null Raw throws NullReferenceException.
        /// </summary>
        static public string StripCharsFromRawPhoneNumber(string Raw)
        {
            string strValidData = "0123456789";
            string strOutData = "";

            for (int i = 0; i < Raw.Length; i++)
            {
                if (strValidData.IndexOf(Raw.Substring(i, 1)) > -1)
                {
                    strOutData += Raw.Substring(i, 1);
                }
            }

            return strOutData;
        }

        static public string GetStringValue(object valueIn, string defaultString)
        {
            if (valueIn == null)
                return defaultString;

            try
            {
                return valueIn.ToString();
            }
            catch
            {
                return defaultString;
            }
        }

        /// <summary>
        /// Parses with the current culture. For example, "12" gives 12, while "12.5", out-of-range
        /// numbers or non-numeric text give defaultInt.
        /// </summary>
        static public int GetIntValue(object valueIn, int defaultInt)
        {
            if (valueIn == null)
            {
                return defaultInt;
            }

            try
            {
                return int.Parse(valueIn.ToString());
            }
            catch
            {
                return defaultInt;
            }
        }
        /// <summary>
        /// Works like GetIntValue but for 64-bit values, with 0 as the fixed default.
        /// </summary>
        static public long GetLongValue(object valueIn)
        {
            if (valueIn == null)
                return 0;

            try
            {
                return Int64.Parse(valueIn.ToString());
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// A null valueIn throws on ToString and so also returns defaultBool. bool.Parse accepts
        /// only "True" or "False" in any case, ignoring surrounding spaces, so "1" or "yes" give
        /// the default.
        /// </summary>
        static public bool GetBoolValue(object valueIn, bool defaultBool)
        {
            try
            {
                return bool.Parse(valueIn.ToString());
            }
            catch
            {
                return defaultBool;
            }
        }

        /// <summary>
        /// Only "1" maps to "Yes"; "0", null and every other string give an empty string.
        /// </summary>
        static public string GetYes(string valueIn)
        {
            switch (valueIn)
            {
                case "0":
                    return "";

                case "1":
                    return "Yes";

                default:
                    {
                        // not a supported bool
                        return "";
                    }
            }

        }

        static public string GetTrueFalse(bool valueIn)
        {
            if (valueIn)
            {
                return "True";
            }
            else
            {
                return "False";
            }
        }

        /// <summary>
        /// Accepts only a boxed DateTime. A date string or null fails the cast, so the method
        /// returns defaultString.
        /// </summary>
        static public string GetShortDateValue(object valueIn, string defaultString)
        {
            try
            {
                DateTime value = (DateTime)valueIn;
                return value.ToShortDateString();
            }
            catch
            {
                return defaultString;
            }

        }

        /// <summary>
        /// Unparsable or null input gives 1 Jan 1900 when bUse1900 is set, otherwise the current
        /// local time.
        /// </summary>
        static public DateTime GetDateTime(object valueIn, bool bUse1900)
        {
            try
            {
                return DateTime.Parse(valueIn.ToString());
            }
            catch
            {
                if (bUse1900)
                    return new DateTime(1900, 1, 1);
                else
                    return DateTime.Now;
            }
        }

        /// <summary>
        /// Accepts any object whose ToString gives a format the Guid constructor parses; anything
        /// else gives Guid.Empty.
        /// </summary>
        static public Guid GetGuidFromObject(object valueIn)
        {
            if (valueIn == null)
            {
                return Guid.Empty;
            }

            try
            {
                return new Guid(valueIn.ToString());
            }
            catch
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Appends a backslash unless one is already there, so C:\Temp becomes C:\Temp\. A null
        /// valueIn throws.
        /// </summary>
        static public string GetCorrectPath(string valueIn)
        {
            if (valueIn.EndsWith(@"\"))
            {
                return valueIn;
            }

            return valueIn += @"\";
        }

        /// <summary>
        /// Fields after the year are zero-padded to two digits, e.g. 5 Mar 2021 09:07:03 gives
        /// "2021-03-05_09-0703", so distinct times give distinct strings.
        /// </summary>
        static public string GetFileDateTime(DateTime dateTimeIn)
        {
            return string.Format("{0}-{1:00}-{2:00}_{3:00}-{4:00}{5:00}", dateTimeIn.Year,
                dateTimeIn.Month,
                dateTimeIn.Day,
                dateTimeIn.Hour,
                dateTimeIn.Minute,
                dateTimeIn.Second);
        }

        /// <summary>
        /// The path pathOf gives for fileName, or, when a file is already there, for
        /// "name (1).ext", "name (2).ext" and so on, the first that is free. A dropped file thus
        /// never overwrites an earlier one of the same name.
        /// </summary>
        static public string GetFreeFilePath(string fileName, Func<string, string> pathOf)
        {
            // pathOf maps a bare file name to a full path and is called again for each candidate
            // name.
            string path = pathOf(fileName);
            // Suppose report.pdf and report (1).pdf both exist. Then n=1 finds report (1).pdf
            // taken, and n=2 returns the path for report (2).pdf.
            for (int n = 1; System.IO.File.Exists(path); n++)
                path = pathOf(System.IO.Path.GetFileNameWithoutExtension(fileName) + " (" + n + ")" + System.IO.Path.GetExtension(fileName));
            return path;
        }
    }
}
