// Stand-in for the DevExpress WinForms editors, look-and-feel and tab controls, written from the
// callers in this repository: thin subclasses of the Windows Forms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Skins
{
    // The code imports this namespace without naming anything in it.
    internal static class SkinsNamespace { }
}

namespace DevExpress.Utils
{
    public enum VertAlignment { Default, Top }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
    }

    public class TextOptions
    {
        public VertAlignment VAlignment { get; set; }
    }

    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    public class FormatInfo
    {
        public string FormatString { get; set; } = "";

        internal string Format(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            return string.IsNullOrEmpty(FormatString) ? Convert.ToString(value) : string.Format("{0:" + FormatString + "}", value);
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; } = "";
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }

        /// <summary>
        /// Setting SkinName or UseDefaultLookAndFeel here changes nothing on screen. DevExpress
        /// applies this default skin to every control that uses the default look and feel.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder }
    public enum PictureSizeMode { Clip, Stretch, Zoom }
    public enum ProgressViewStyle { Solid, Broken }
}

namespace DevExpress.XtraEditors.Filtering
{
    // The code imports this namespace without naming anything in it.
    internal static class FilteringNamespace { }
}

namespace DevExpress.XtraEditors.Repository
{
    // The editors' Properties objects: settings that the owning control mirrors.
    public class RepositoryItem : ISupportInitialize
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public string NullText { get; set; } = "";
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        readonly Control owner;
        internal RepositoryItemCheckEdit(Control owner) { this.owner = owner; }

        public string Caption { get { return owner.Text; } set { owner.Text = value; } }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        readonly TextBox owner;
        internal RepositoryItemTextEdit(TextBox owner) { this.owner = owner; }

        public BorderStyles BorderStyle
        {
            get { return owner.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { owner.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D; }
        }

        public bool ReadOnly { get { return owner.ReadOnly; } set { owner.ReadOnly = value; } }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        readonly PictureBox owner;
        PictureSizeMode sizeMode;
        internal RepositoryItemPictureEdit(PictureBox owner) { this.owner = owner; }

        public bool ShowMenu { get; set; } = true;

        public BorderStyles BorderStyle
        {
            get { return owner.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { owner.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public PictureSizeMode SizeMode
        {
            get { return sizeMode; }
            set
            {
                sizeMode = value;
                owner.SizeMode = value == PictureSizeMode.Zoom ? PictureBoxSizeMode.Zoom
                    : value == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage : PictureBoxSizeMode.Normal;
            }
        }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        readonly ProgressBar owner;
        ProgressViewStyle style;
        internal RepositoryItemProgressBar(ProgressBar owner) { this.owner = owner; }

        public int Minimum { get { return owner.Minimum; } set { owner.Minimum = value; } }
        public int Maximum { get { return owner.Maximum; } set { owner.Maximum = value; } }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public ProgressViewStyle ProgressViewStyle
        {
            get { return style; }
            set { style = value; owner.Style = value == ProgressViewStyle.Broken ? ProgressBarStyle.Blocks : ProgressBarStyle.Continuous; }
        }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
        readonly ProgressBar owner;
        internal RepositoryItemMarqueeProgressBar(ProgressBar owner) { this.owner = owner; }

        // A stopped marquee shows an empty bar.
        public bool Stopped
        {
            get { return owner.Style != ProgressBarStyle.Marquee; }
            set { owner.Style = value ? ProgressBarStyle.Blocks : ProgressBarStyle.Marquee; }
        }
    }
}

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None }

    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class SimpleButton : Button { }

    public class LabelControl : Label
    {
        LabelAutoSizeMode autoSizeMode;

        public LabelControl() { AutoSize = true; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set { autoSizeMode = value; AutoSize = value != LabelAutoSizeMode.None; }
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }

        public RepositoryItemCheckEdit Properties { get; }
    }

    public class TextEdit : TextBox
    {
        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }

        public RepositoryItemTextEdit Properties { get; }

        /// <summary>
        /// The value is kept only as the box's text, so reading EditValue back always gives a
        /// string. Null gives an empty string, and a number set here comes back as its text.
        /// DevExpress keeps the object that was assigned.
        /// </summary>
        public object EditValue { get { return Text; } set { Text = Convert.ToString(value); } }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit() { Properties = new RepositoryItemPictureEdit(this); }

        public RepositoryItemPictureEdit Properties { get; }

        /// <summary>
        /// A value that is not an Image, such as an array of image bytes, leaves the box empty
        /// here. DevExpress's PictureEdit also accepts image bytes as its edit value and shows the
        /// picture.
        /// </summary>
        public object EditValue { get { return Image; } set { Image = value as Image; } }
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl() { Properties = new RepositoryItemProgressBar(this); }

        public RepositoryItemProgressBar Properties { get; }

        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }

    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl()
        {
            Style = ProgressBarStyle.Marquee;
            Properties = new RepositoryItemMarqueeProgressBar(this);
        }

        public RepositoryItemMarqueeProgressBar Properties { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        // The text shown with the marquee.
        public object EditValue { get { return Text; } set { Text = Convert.ToString(value); } }
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
    }
}

namespace DevExpress.XtraTab
{
    public class PageAppearance
    {
        public AppearanceObject PageClient { get; } = new AppearanceObject();
    }

    public class XtraTabPage : TabPage
    {
        bool pageVisible = true;
        TabControl owner;
        int ownerIndex;

        public PageAppearance Appearance { get; } = new PageAppearance();

        // A hidden page leaves its tab control and comes back at its old place when shown.
        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                if (pageVisible == value) return;
                pageVisible = value;
                TabControl tabs = Parent as TabControl;
                if (!value && tabs != null)
                {
                    owner = tabs;
                    ownerIndex = tabs.TabPages.IndexOf(this);
                    // Hiding takes the page out of TabPages, so the tab control's count and the
                    // indexes of later pages change until it is shown again. In DevExpress a
                    // hidden page stays in TabPages and only its header is hidden.
                    tabs.TabPages.Remove(this);
                }
                else if (value && owner != null && !owner.TabPages.Contains(this))
                {
                    owner.TabPages.Insert(Math.Min(ownerIndex, owner.TabPages.Count), this);
                }
            }
        }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabPage SelectedTabPage { get { return SelectedTab as XtraTabPage; } set { SelectedTab = value; } }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
