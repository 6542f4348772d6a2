using System;
using System.Windows.Forms;

using Act.UI;

using RENROZA.OutlookDrop.Common.Utils;

namespace RENROZA.OutlookDrop
{
    /// <summary>
    /// Helpers ACTPlugin calls. Partial: an edition may add members of its own in a second part.
    /// </summary>
    internal static partial class Utils
    {
        internal static class Error
        {
            /// <summary>
            /// Text traced for a caught exception.
            /// </summary>
            internal static string getExceptionData(string message, string stackTrace)
            {
                return message + Environment.NewLine + stackTrace;
            }
        }

        /// <summary>
        /// True when the holder reports an error; null counts as no error.
        /// </summary>
        internal static bool isErrorData(ErrorData data)
        {
            return data != null && data.isError;
        }

        internal static string getErrorData(ErrorData data)
        {
            return data.ErrorMsg;
        }

        /// <summary>
        /// The view carried by the event.
        /// </summary>
        internal static object getForm(ViewEventArgs e)
        {
            return e.View;
        }

        /// <summary>
        /// The name compared with the ACTTable view names: the control's Name, else the type name.
        /// </summary>
        internal static string getFormName(object form)
        {
            Control c = form as Control;
            return c != null ? c.Name : (form == null ? "" : form.GetType().Name);
        }

        internal static bool compareString(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }

    internal static class Stringtable
    {
        internal static string setErrorData(string format, string appName, string errorText)
        {
            return string.Format(format, appName, errorText);
        }

        internal static string setString(string appName, string text)
        {
            return appName + " - " + text;
        }
    }

    internal static class Resource
    {
        internal static string SQL_not_run = "{0}: the database SQL could not be run." + Environment.NewLine + "{1}";
        internal static string Warning = "Warning";
        internal static string TabCaption = "Outlook Drop";
    }
}

namespace RENROZA.OutlookDrop.ACT
{
    /// <summary>
    /// The names ACTPlugin compares views, panels and dashboards with (matched without regard to
    /// case), its licence message, and the setup SQL error, which nothing fills, so it stays null.
    /// </summary>
    public partial class ACTTable
    {
        public static string actApp_connection_error = "No valid licence was found. Outlook Drop is not loaded.";
        public static string DashboardName = "outlookdrop";
        public static string ContactDetailView = "ContactDetailView";
        public static string CompanyDetailView = "CompanyDetailView";
        public static string GroupDetailView = "GroupDetailView";
        public static string OpportunityDetailView = "OpportunityDetailView";
        public static string GroupView = "Groups";
        public static string CompanyView = "Companies";
        public static string ContactView = "Contacts";
        public static string OpportunityView = "Opportunities";
        internal ErrorData SQLerrorData;
    }
}
