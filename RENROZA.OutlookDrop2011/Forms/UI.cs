using System.Diagnostics;
using System.IO;

namespace RENROZA.OutlookDrop.Forms
{
    /// <summary>
    /// Small helpers for the preferences dialog: open a web page, and read dragged text data.
    /// </summary>
    internal class UI
    {
        /// <summary>
        /// Opens the page in the user's browser.
        /// </summary>
        internal static void GoToKB(string url)
        {
            Process.Start(url);
        }

        /// <summary>
        /// Text data that arrives as a stream, read to its end and put after the prefix.
        /// </summary>
        internal static string GetTextAsStream(string prefix, MemoryStream data)
        {
            return prefix + new StreamReader(data).ReadToEnd();
        }
    }
}
