// Stand-in for the Act! host program (Act.Shared.*, Act.Data): collections, diagnostics, dashboard
// attributes and the command loader behind the personal lookups. Written from the callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;

namespace Act.Shared.Collections
{
    public delegate void DataListChangeEventHandler(object sender, DataListChangeEventArgs e);

    /// <summary>The record that was added, changed, removed or made current in a list.</summary>
    public class DataListChangeEventArgs : EventArgs
    {
        public DataListChangeEventArgs(object item) { Item = item; }
        public object Item { get; private set; }
        public object Entity => Item;
        public object CurrentItem => Item;
    }

    /// <summary>One sort key: the field (any PropertyDescriptor; null sorts nothing) and the direction.</summary>
    public class SortCriteria
    {
        public SortCriteria(PropertyDescriptor property, ListSortDirection direction) { Property = property; Direction = direction; }
        public PropertyDescriptor Property { get; private set; }
        public ListSortDirection Direction { get; private set; }

        /// <summary>Orders the items by the criteria in turn (stable); no criteria keeps the order.</summary>
        internal static List<T> Apply<T>(IEnumerable<T> items, SortCriteria[] sort)
        {
            List<T> list = new List<T>(items);
            IOrderedEnumerable<T> ordered = null;
            foreach (SortCriteria s in sort ?? new SortCriteria[0])
            {
                if (s == null || s.Property == null) continue;
                PropertyDescriptor p = s.Property;
                Func<T, object> key = x => p.GetValue(x);
                bool desc = s.Direction == ListSortDirection.Descending;
                ordered = ordered == null
                    ? (desc ? list.OrderByDescending(key, Comparer<object>.Default) : list.OrderBy(key, Comparer<object>.Default))
                    : (desc ? ordered.ThenByDescending(key, Comparer<object>.Default) : ordered.ThenBy(key, Comparer<object>.Default));
            }
            return ordered == null ? list : ordered.ToList();
        }
    }
}

namespace Act.Shared.Diagnostics
{
    public enum TraceCategory { Addon, ActUiPlugins, Application, User, User4, UserControl, OutlookDrop, PlugInExtension }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TraceCategoryAttribute : Attribute
    {
        public TraceCategoryAttribute(TraceCategory category) { Category = category; }
        public TraceCategory Category { get; private set; }
    }

    /// <summary>Trace switch of one class. Its category comes from the class's [TraceCategory].</summary>
    public class TraceSwitch
    {
        /// <summary>Level given to new switches (errors are traced by default).</summary>
        public static System.Diagnostics.TraceLevel DefaultLevel = System.Diagnostics.TraceLevel.Error;

        public TraceSwitch(Type type)
        {
            DisplayName = type.FullName;
            TraceCategoryAttribute a = (TraceCategoryAttribute)Attribute.GetCustomAttribute(type, typeof(TraceCategoryAttribute));
            Category = a != null ? a.Category.ToString() : DisplayName;
            Level = DefaultLevel;
        }
        public System.Diagnostics.TraceLevel Level { get; set; }
        public bool TraceError => Level >= System.Diagnostics.TraceLevel.Error;
        public bool Enabled => Level != System.Diagnostics.TraceLevel.Off;
        public string DisplayName { get; private set; }
        public string Category { get; private set; }
    }

    public static class Trace
    {
        /// <summary>Writes to the .NET trace listeners, prefixed with the level.</summary>
        public static void WriteLine(string message, string category, System.Diagnostics.TraceLevel level)
        {
            System.Diagnostics.Trace.WriteLine(level + ": " + message, category);
        }
    }
}

namespace Act.Shared.ComponentModel
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class LayoutToolboxItemFriendlyNameAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CustomDashboardComponentAttribute : Attribute
    {
        public CustomDashboardComponentAttribute(bool isCustom) { IsCustom = isCustom; }
        public bool IsCustom { get; private set; }
    }
}

namespace Act.Data
{
    /// <summary>Runs the database's SQL commands over a SqlConnection built from the framework's connection string.</summary>
    public class CommandLoader
    {
        internal CommandLoader(string connectionString)
        {
            Connection = new SqlConnection(connectionString);
        }
        public SqlConnection Connection { get; private set; }
    }

    /// <summary>The user's own lookups. Its record manager holds the command loader.</summary>
    public class Personal
    {
        private readonly RecordManager recordManager;
        internal Personal(string connectionString) { recordManager = new RecordManager(connectionString); }
    }

    internal class RecordManager
    {
        private readonly CommandLoader _cmds;
        internal RecordManager(string connectionString) { _cmds = new CommandLoader(connectionString); }
    }
}
