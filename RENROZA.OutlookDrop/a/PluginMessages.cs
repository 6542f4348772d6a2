using System.Windows.Forms;

namespace a
{
    internal static class PluginMessages
    {
        /// <summary>
        /// Shows text in a message box with the given caption, buttons and icon.
        /// </summary>
        internal static DialogResult Message_PluginCaption(this string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
