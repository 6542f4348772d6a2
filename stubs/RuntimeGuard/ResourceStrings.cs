// Stand-in for the string table that hides the 2011 edition's own strings. It decodes nothing: each lookup returns its
// index as text, so equal indices stay equal and the code around them runs.
using System.Globalization;

namespace RuntimeGuard
{
    public static class ResourceStrings
    {
        public static string Get(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        public static string GetString(int id)
        {
            return Get(id);
        }
    }
}
