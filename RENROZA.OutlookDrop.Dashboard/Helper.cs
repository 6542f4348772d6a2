[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("OutlookDrop.Tests")]

namespace RENROZA.OutlookDrop.Dashboard
{
    using System.Diagnostics;
    using RENROZA.OutlookDrop.Common;
    using RENROZA.OutlookDrop.Common.Utils;

    /// <summary>
    /// The small helpers the dashboard calls, handed on to the 2013 edition's own code.
    /// </summary>
    internal static class Helper
    {
        internal static string makeString(object o, string def = "") { return Parser.GetStringValue(o, def); }

        internal static bool write_log(Act.Shared.Diagnostics.TraceSwitch s) { return s.TraceError; }

        internal static string selectLogType(Act.Shared.Diagnostics.TraceSwitch s) { return s.DisplayName; }

        internal static void add_logtext(string text, string category, TraceLevel level)
        {
            Act.Shared.Diagnostics.Trace.WriteLine(text, category, level);
        }

        /// <summary>True once the plug-in has made its helper (host version accepted) and the licence was valid.</summary>
        internal static bool IsActUp(ACTPluginHelper h) { return h != null && h.IsLicensed; }

        /// <summary>A column name of the custom entity's field map, as a SQL identifier.</summary>
        internal static string buildActColName(string col) { return "[" + col + "]"; }
    }
}
