using System;
using System.Globalization;

namespace a
{
    /// <summary>
    /// The table of the code's hidden strings. Its entries are not kept here: Lookup returns the
    /// index as text (Lookup(185) gives "185"), so equal indices stay equal.
    /// </summary>
    internal static class StringTable
    {
        internal static readonly Func<int, string> Lookup = delegate(int index) { return index.ToString(CultureInfo.InvariantCulture); };
    }
}
