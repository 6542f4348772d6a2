/*
 * Shows a preferences dialog. Its General tab mirrors registry settings, its License tab reports
 * the state of a DeployLX SecureLicense, and a hidden tab lists the data formats of anything
 * dragged onto it. The public constructor builds the controls and loads each General-tab checkbox
 * from the registry key named by its Tag. It then stores the license and fills the License tab. OK
 * writes the same keys back before closing, and activation goes through SecureLicenseManager,
 * requesting a restart on success. Shared setup in StaticInitializer runs once, from the static
 * constructor, before any instance exists.
 */
using DeployLX.Licensing.v5;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using a;
namespace RENROZA.OutlookDrop.Forms
{
	public class Preferences_ACT : DevExpress.XtraEditors.XtraForm
	{
        /// <summary>
        /// Handed in by the public constructor and stored; stays null when the internal constructor
        /// is used.
        /// </summary>
        internal Act.Framework.ActFramework actFramework;
		/// <summary>
		/// Built from the shared key passed to the public constructor.
		/// </summary>
		internal RENROZA.OutlookDrop.Common.Utils.Crypto crypto;
		/// <summary>
		/// Read by ShowLicenseInfo and passed to SecureLicenseManager on activation, so it must be
		/// set before ShowLicenseInfo runs.
		/// </summary>
		internal DeployLX.Licensing.v5.SecureLicense license;
		internal System.ComponentModel.IContainer components;
		internal DevExpress.XtraEditors.SimpleButton cancelButton;
		internal DevExpress.XtraEditors.SimpleButton okButton;
		internal DevExpress.LookAndFeel.DefaultLookAndFeel lookAndFeel;
		internal DevExpress.XtraTab.XtraTabControl tabControl;
		/// <summary>
		/// Every control added to this page takes part in LoadSettings and SaveSettings, keyed by
		/// its Tag.
		/// </summary>
		internal DevExpress.XtraTab.XtraTabPage generalTab;
		internal DevExpress.XtraTab.XtraTabPage optionsTab;
        internal System.Windows.Forms.Panel topPanel;
        internal DevExpress.XtraEditors.PictureEdit logoPicture;
        internal DevExpress.XtraEditors.CheckEdit startWithOutlookCheck;
		internal DevExpress.XtraEditors.CheckEdit dropTextCheck;
		internal DevExpress.XtraEditors.CheckEdit dropHtmlCheck;
		internal DevExpress.XtraEditors.CheckEdit dropAttachmentsCheck;
		internal DevExpress.XtraEditors.CheckEdit dropFilesCheck;
		internal DevExpress.XtraTab.XtraTabPage licenseTab;
		internal System.Windows.Forms.Label helpLabel;
		internal DevExpress.XtraEditors.SimpleButton activateButton;
		internal System.Windows.Forms.LinkLabel purchaseLink;
		internal System.Windows.Forms.LinkLabel supportLink;
		internal System.Windows.Forms.Label licenseStatusLabel;
		internal System.Windows.Forms.Label versionLabel;
		internal System.Windows.Forms.Label keyLabel;
		internal System.Windows.Forms.Label ownerLabel;
		internal System.Windows.Forms.Label nameLabel;
		internal DevExpress.XtraEditors.TextEdit licenseKeyEdit;
		internal DevExpress.XtraTab.XtraTabPage dragDropTab;
		/// <summary>
		/// Multiline box that collects one line per data format seen in DragEnter.
		/// </summary>
		internal System.Windows.Forms.TextBox dropTextBox;
		/// <summary>
		/// Builds the controls and applies the theme only; no settings are loaded and license stays
		/// null, so ShowLicenseInfo must not be called on an instance made this way.
		/// </summary>
		internal Preferences_ACT()
		{
			this.InitializeComponent();
			StaticInitializer.ApplyTheme();
		}
		public Preferences_ACT(Act.Framework.ActFramework actFramework, string sharedCryptoKey, DeployLX.Licensing.v5.SecureLicense _License)
		{
			// InitializeComponent must run first, because LoadSettings walks the controls it
			// creates.
			this.InitializeComponent();
			StaticInitializer.ApplyTheme();
			this.crypto = new RENROZA.OutlookDrop.Common.Utils.Crypto(sharedCryptoKey);
			this.Text = string.Concat(RENROZA.OutlookDrop.Common.AppInfo.AppnameShort, StringTable.Lookup(91));
            this.actFramework = actFramework;
            this.LoadSettings();
			// The license is assigned only here, just before ShowLicenseInfo dereferences it.
			this.license = _License;
			this.ShowLicenseInfo();
		}
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
		}
		private void cancelButton_Click(object c, System.EventArgs e)
		{
			// Closes the dialog without touching the registry.
			base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
		private void okButton_Click(object c, System.EventArgs e)
		{
			// Saving comes before setting DialogResult, so if SaveSettings throws, the dialog
			// stays open.
			this.SaveSettings();
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		/// <summary>
		/// Writes one registry value per General-tab control: the key is the control's Tag text and
		/// the value is whatever Registry.GetKeyValue reads from the control. Every control on that
		/// page, currently the five checkboxes, needs a non-null Tag, since Tag.ToString() is
		/// called on each.
		/// </summary>
		private void SaveSettings()
		{
			System.Collections.IEnumerator enumerator = this.generalTab.Controls.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					System.Windows.Forms.Control current = (System.Windows.Forms.Control)enumerator.Current;
					RENROZA.OutlookDrop.Common.Utils.Registry.SetRegistry(current.Tag.ToString(), RENROZA.OutlookDrop.Common.Utils.Registry.GetKeyValue(current));
				}
			}
			finally
			{
				System.IDisposable disposable = enumerator as System.IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		/// <summary>
		/// Mirror of SaveSettings: for each General-tab control, reads the registry value named by
		/// its Tag and pushes it into the control through Registry.SetKeyValue. A control added to
		/// the page without a Tag would throw here during construction.
		/// </summary>
		private void LoadSettings()
		{
			System.Collections.IEnumerator enumerator = this.generalTab.Controls.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					System.Windows.Forms.Control current = (System.Windows.Forms.Control)enumerator.Current;
					RENROZA.OutlookDrop.Common.Utils.Registry.SetKeyValue(current, RENROZA.OutlookDrop.Common.Utils.Registry.GetRegistry(current.Tag.ToString(), ""));
				}
			}
			finally
			{
				System.IDisposable disposable = enumerator as System.IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		/// <summary>
		/// The activate button and key label start hidden in InitializeComponent and are only
		/// revealed here. A trial license shows only a status text, while any other license also
		/// shows its serial number in the read-only key box.
		/// </summary>
		private void ShowLicenseInfo()
		{
			if (this.license.CanUnlockBySerial)
			{
				this.activateButton.Visible = true;
			}
			if (this.license.IsTrial)
			{
				this.licenseStatusLabel.Text = StringTable.Lookup(92);
			}
			else
			{
				this.licenseKeyEdit.Text = this.license.SerialNumber;
				this.licenseStatusLabel.Text = StringTable.Lookup(93);
				this.licenseKeyEdit.Visible = true;
				this.keyLabel.Visible = true;
			}
			// The version shown is the file version of the assembly containing this form, not the
			// host's.
			System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
			this.versionLabel.Text = versionInfo.FileVersion;
		}
		private void activateButton_Click(object c, System.EventArgs e)
		{
			// The form is passed as owner for any activation UI. Because activateButton carries
			// DialogResult.OK, the dialog closes with OK after this handler whether or not
			// activation succeeded.
			if (DeployLX.Licensing.v5.SecureLicenseManager.AttemptToSecureLicense(this.license, this, null, null))
			{
				DevExpress.XtraEditors.XtraMessageBox.Show(StringTable.Lookup(94));
				StaticInitializer.RequestRestart();
			}
		}
		private void logoPicture_Click(object c, System.EventArgs e)
		{
			// Opens the target held in the string table with the shell's default handler; the
			// supportLink and purchaseLink handlers below work the same way.
			System.Diagnostics.Process.Start(StringTable.Lookup(95));
		}
		private void supportLink_Click(object c, System.EventArgs e)
		{
			System.Diagnostics.Process.Start(StringTable.Lookup(96));
		}
		private void purchaseLink_Click(object c, System.EventArgs e)
		{
			System.Diagnostics.Process.Start(StringTable.Lookup(97));
		}
		private void helpLabel_Click(object c, System.EventArgs e)
		{
			// Reveals the drag-and-drop tab, which InitializeComponent hides; both Click and
			// DoubleClick on helpLabel lead here.
			this.dragDropTab.PageVisible = true;
		}
		private void AppendDropText(string c)
		{
			System.Windows.Forms.Control textBox = this.dropTextBox;
			// Adds the given text followed by a separator from the string table, so each call
			// contributes one entry.
			textBox.Text = string.Concat(textBox.Text, c, StringTable.Lookup(98));
		}
		private void dropTextBox_DragEnter(object c, System.Windows.Forms.DragEventArgs e)
		{
			// Each format is checked independently, so one drag can add many lines; for example, a
			// dragged text selection offering Text, UnicodeText and StringFormat yields three
			// entries. string.Concat renders non-string payloads through ToString.
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Bitmap))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(99), e.Data.GetData(System.Windows.Forms.DataFormats.Bitmap)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.CommaSeparatedValue))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(100), (System.IO.MemoryStream)e.Data.GetData(System.Windows.Forms.DataFormats.CommaSeparatedValue)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Dib))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(101), e.Data.GetData(System.Windows.Forms.DataFormats.Dib)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Dif))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(102), e.Data.GetData(System.Windows.Forms.DataFormats.Dif)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.EnhancedMetafile))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(103), e.Data.GetData(System.Windows.Forms.DataFormats.EnhancedMetafile)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
			{
				// FileDrop data is an array of paths, and each path gets its own line.
				string[] array = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
				for (int i = 0; i < array.Length; i++)
				{
					string item = array[i];
					this.AppendDropText(string.Concat(StringTable.Lookup(104), item));
				}
			}
			// Checks a custom format whose name comes from the string table, alongside the
			// standard DataFormats.
			if (e.Data.GetDataPresent(StringTable.Lookup(54)))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(105), (System.IO.MemoryStream)e.Data.GetData(StringTable.Lookup(54))));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Html))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(106), (string)e.Data.GetData(System.Windows.Forms.DataFormats.Html)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Locale))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(107), e.Data.GetData(System.Windows.Forms.DataFormats.Locale)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.MetafilePict))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(108), e.Data.GetData(System.Windows.Forms.DataFormats.MetafilePict)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.OemText))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(109), (string)e.Data.GetData(System.Windows.Forms.DataFormats.OemText)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Palette))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(110), e.Data.GetData(System.Windows.Forms.DataFormats.Palette)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.PenData))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(111), e.Data.GetData(System.Windows.Forms.DataFormats.PenData)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Riff))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(112), e.Data.GetData(System.Windows.Forms.DataFormats.Riff)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Rtf))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(113), (string)e.Data.GetData(System.Windows.Forms.DataFormats.Rtf)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Serializable))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(114), e.Data.GetData(System.Windows.Forms.DataFormats.Serializable)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.StringFormat))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(115), (string)e.Data.GetData(System.Windows.Forms.DataFormats.StringFormat)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.SymbolicLink))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(116), e.Data.GetData(System.Windows.Forms.DataFormats.SymbolicLink)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Text))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(117), (string)e.Data.GetData(System.Windows.Forms.DataFormats.Text)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.Tiff))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(118), e.Data.GetData(System.Windows.Forms.DataFormats.Tiff)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.UnicodeText))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(119), (string)e.Data.GetData(System.Windows.Forms.DataFormats.UnicodeText)));
			}
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.WaveAudio))
			{
				this.AppendDropText(string.Concat(StringTable.Lookup(120), e.Data.GetData(System.Windows.Forms.DataFormats.WaveAudio)));
			}
			// Accepts every effect regardless of which formats matched. Because this runs on each
			// DragEnter, dragging out and back in appends the same entries again.
			e.Effect = System.Windows.Forms.DragDropEffects.All;
		}
		private void dropTextBox_DragDrop(object c, System.Windows.Forms.DragEventArgs e)
		{
		}
		protected override void Dispose(bool disposing)
		{
			// The components container owns only the look-and-feel component.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RENROZA.OutlookDrop.Forms.Preferences_ACT));
			this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.okButton = new DevExpress.XtraEditors.SimpleButton();
			this.lookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
			this.tabControl = new DevExpress.XtraTab.XtraTabControl();
			this.generalTab = new DevExpress.XtraTab.XtraTabPage();
			this.startWithOutlookCheck = new DevExpress.XtraEditors.CheckEdit();
			this.dropAttachmentsCheck = new DevExpress.XtraEditors.CheckEdit();
			this.dropHtmlCheck = new DevExpress.XtraEditors.CheckEdit();
			this.dropTextCheck = new DevExpress.XtraEditors.CheckEdit();
			this.dropFilesCheck = new DevExpress.XtraEditors.CheckEdit();
			this.optionsTab = new DevExpress.XtraTab.XtraTabPage();
			this.licenseTab = new DevExpress.XtraTab.XtraTabPage();
			this.licenseKeyEdit = new DevExpress.XtraEditors.TextEdit();
			this.licenseStatusLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.keyLabel = new System.Windows.Forms.Label();
			this.ownerLabel = new System.Windows.Forms.Label();
			this.nameLabel = new System.Windows.Forms.Label();
			this.helpLabel = new System.Windows.Forms.Label();
			this.activateButton = new DevExpress.XtraEditors.SimpleButton();
			this.purchaseLink = new System.Windows.Forms.LinkLabel();
			this.supportLink = new System.Windows.Forms.LinkLabel();
			this.dragDropTab = new DevExpress.XtraTab.XtraTabPage();
			this.dropTextBox = new System.Windows.Forms.TextBox();
			this.topPanel = new System.Windows.Forms.Panel();
			this.logoPicture = new DevExpress.XtraEditors.PictureEdit();
			((System.ComponentModel.ISupportInitialize)this.tabControl).BeginInit();
			this.tabControl.SuspendLayout();
			this.generalTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.startWithOutlookCheck.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.dropAttachmentsCheck.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.dropHtmlCheck.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.dropTextCheck.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.dropFilesCheck.Properties).BeginInit();
			this.licenseTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.licenseKeyEdit.Properties).BeginInit();
			this.dragDropTab.SuspendLayout();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.logoPicture.Properties).BeginInit();
			base.SuspendLayout();
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.cancelButton.Location = new System.Drawing.Point(421, 356);
			this.cancelButton.Name = StringTable.Lookup(121);
			this.cancelButton.Size = new System.Drawing.Size(84, 33);
			this.cancelButton.TabIndex = 0;
			this.cancelButton.Text = StringTable.Lookup(122);
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.okButton.Location = new System.Drawing.Point(331, 356);
			this.okButton.Name = StringTable.Lookup(123);
			this.okButton.Size = new System.Drawing.Size(84, 33);
			this.okButton.TabIndex = 1;
			this.okButton.Text = StringTable.Lookup(124);
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			this.lookAndFeel.LookAndFeel.SkinName = StringTable.Lookup(72);
			this.tabControl.Location = new System.Drawing.Point(12, 106);
			this.tabControl.Name = StringTable.Lookup(125);
			this.tabControl.SelectedTabPage = this.generalTab;
			this.tabControl.Size = new System.Drawing.Size(496, 237);
			this.tabControl.TabIndex = 0;
			this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[]
			{
				this.generalTab,
				this.optionsTab,
				this.licenseTab,
				this.dragDropTab
			});
			this.generalTab.Appearance.PageClient.BackColor = System.Drawing.Color.Silver;
			this.generalTab.Appearance.PageClient.Options.UseBackColor = true;
			this.generalTab.Controls.Add(this.startWithOutlookCheck);
			this.generalTab.Controls.Add(this.dropAttachmentsCheck);
			this.generalTab.Controls.Add(this.dropHtmlCheck);
			this.generalTab.Controls.Add(this.dropTextCheck);
			this.generalTab.Controls.Add(this.dropFilesCheck);
			this.generalTab.Name = StringTable.Lookup(126);
			this.generalTab.Size = new System.Drawing.Size(490, 211);
			this.generalTab.Text = StringTable.Lookup(127);
			this.startWithOutlookCheck.Location = new System.Drawing.Point(19, 53);
			this.startWithOutlookCheck.Name = StringTable.Lookup(128);
			this.startWithOutlookCheck.Properties.Caption = StringTable.Lookup(129);
			this.startWithOutlookCheck.Size = new System.Drawing.Size(153, 19);
			this.startWithOutlookCheck.TabIndex = 0;
			this.startWithOutlookCheck.Tag = StringTable.Lookup(48);
			this.dropAttachmentsCheck.Location = new System.Drawing.Point(19, 78);
			this.dropAttachmentsCheck.Name = StringTable.Lookup(130);
			this.dropAttachmentsCheck.Properties.Caption = StringTable.Lookup(131);
			this.dropAttachmentsCheck.Size = new System.Drawing.Size(222, 19);
			this.dropAttachmentsCheck.TabIndex = 1;
			this.dropAttachmentsCheck.Tag = StringTable.Lookup(49);
			this.dropHtmlCheck.Location = new System.Drawing.Point(19, 116);
			this.dropHtmlCheck.Name = StringTable.Lookup(132);
			this.dropHtmlCheck.Properties.Caption = StringTable.Lookup(133);
			this.dropHtmlCheck.Size = new System.Drawing.Size(175, 19);
			this.dropHtmlCheck.TabIndex = 2;
			this.dropHtmlCheck.Tag = StringTable.Lookup(50);
			this.dropTextCheck.Location = new System.Drawing.Point(19, 141);
			this.dropTextCheck.Name = StringTable.Lookup(134);
			this.dropTextCheck.Properties.Caption = StringTable.Lookup(135);
			this.dropTextCheck.Size = new System.Drawing.Size(240, 19);
			this.dropTextCheck.TabIndex = 3;
			this.dropTextCheck.Tag = StringTable.Lookup(51);
			this.dropFilesCheck.Location = new System.Drawing.Point(19, 17);
			this.dropFilesCheck.Name = StringTable.Lookup(136);
			this.dropFilesCheck.Properties.Caption = StringTable.Lookup(137);
			this.dropFilesCheck.Size = new System.Drawing.Size(153, 19);
			this.dropFilesCheck.TabIndex = 4;
			this.dropFilesCheck.Tag = StringTable.Lookup(46);
			this.optionsTab.Name = StringTable.Lookup(138);
			this.optionsTab.PageVisible = false;
			this.optionsTab.Size = new System.Drawing.Size(490, 211);
			this.optionsTab.Text = StringTable.Lookup(139);
			this.licenseTab.Controls.Add(this.licenseKeyEdit);
			this.licenseTab.Controls.Add(this.licenseStatusLabel);
			this.licenseTab.Controls.Add(this.versionLabel);
			this.licenseTab.Controls.Add(this.keyLabel);
			this.licenseTab.Controls.Add(this.ownerLabel);
			this.licenseTab.Controls.Add(this.nameLabel);
			this.licenseTab.Controls.Add(this.helpLabel);
			this.licenseTab.Controls.Add(this.activateButton);
			this.licenseTab.Controls.Add(this.purchaseLink);
			this.licenseTab.Controls.Add(this.supportLink);
			this.licenseTab.Name = StringTable.Lookup(140);
			this.licenseTab.Size = new System.Drawing.Size(490, 211);
			this.licenseTab.Text = StringTable.Lookup(141);
			this.licenseKeyEdit.EditValue = "";
			this.licenseKeyEdit.Location = new System.Drawing.Point(112, 63);
			this.licenseKeyEdit.Name = StringTable.Lookup(142);
			this.licenseKeyEdit.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.licenseKeyEdit.Properties.Appearance.Options.UseBackColor = true;
			this.licenseKeyEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.licenseKeyEdit.Properties.ReadOnly = true;
			this.licenseKeyEdit.Size = new System.Drawing.Size(186, 18);
			this.licenseKeyEdit.TabIndex = 44;
			this.licenseStatusLabel.BackColor = System.Drawing.Color.Transparent;
			this.licenseStatusLabel.Location = new System.Drawing.Point(112, 49);
			this.licenseStatusLabel.Name = StringTable.Lookup(143);
			this.licenseStatusLabel.Size = new System.Drawing.Size(186, 17);
			this.licenseStatusLabel.TabIndex = 42;
			this.versionLabel.BackColor = System.Drawing.Color.Transparent;
			this.versionLabel.Location = new System.Drawing.Point(112, 32);
			this.versionLabel.Name = StringTable.Lookup(144);
			this.versionLabel.Size = new System.Drawing.Size(186, 17);
			this.versionLabel.TabIndex = 41;
			this.keyLabel.BackColor = System.Drawing.Color.Transparent;
			this.keyLabel.Location = new System.Drawing.Point(33, 66);
			this.keyLabel.Name = StringTable.Lookup(145);
			this.keyLabel.Size = new System.Drawing.Size(82, 17);
			this.keyLabel.TabIndex = 40;
			this.keyLabel.Text = StringTable.Lookup(146);
			this.keyLabel.Visible = false;
			this.ownerLabel.BackColor = System.Drawing.Color.Transparent;
			this.ownerLabel.Location = new System.Drawing.Point(33, 49);
			this.ownerLabel.Name = StringTable.Lookup(147);
			this.ownerLabel.Size = new System.Drawing.Size(82, 17);
			this.ownerLabel.TabIndex = 39;
			this.ownerLabel.Text = StringTable.Lookup(148);
			this.nameLabel.BackColor = System.Drawing.Color.Transparent;
			this.nameLabel.Location = new System.Drawing.Point(33, 32);
			this.nameLabel.Name = StringTable.Lookup(149);
			this.nameLabel.Size = new System.Drawing.Size(82, 17);
			this.nameLabel.TabIndex = 38;
			this.nameLabel.Text = StringTable.Lookup(150);
			this.helpLabel.BackColor = System.Drawing.Color.Transparent;
			this.helpLabel.Location = new System.Drawing.Point(16, 15);
			this.helpLabel.Name = StringTable.Lookup(151);
			this.helpLabel.Size = new System.Drawing.Size(136, 17);
			this.helpLabel.TabIndex = 37;
			this.helpLabel.Text = StringTable.Lookup(152);
			this.helpLabel.Click += new System.EventHandler(this.helpLabel_Click);
			this.helpLabel.DoubleClick += new System.EventHandler(this.helpLabel_Click);
			this.activateButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.activateButton.Location = new System.Drawing.Point(395, 90);
			this.activateButton.Name = StringTable.Lookup(153);
			this.activateButton.Size = new System.Drawing.Size(75, 32);
			this.activateButton.TabIndex = 33;
			this.activateButton.Text = StringTable.Lookup(154);
			this.activateButton.Visible = false;
			this.activateButton.Click += new System.EventHandler(this.activateButton_Click);
			this.purchaseLink.BackColor = System.Drawing.Color.Transparent;
			this.purchaseLink.Cursor = System.Windows.Forms.Cursors.Hand;
			this.purchaseLink.Font = new System.Drawing.Font(StringTable.Lookup(155), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.purchaseLink.ForeColor = System.Drawing.Color.CornflowerBlue;
			this.purchaseLink.Location = new System.Drawing.Point(3, 178);
			this.purchaseLink.Name = StringTable.Lookup(156);
			this.purchaseLink.Size = new System.Drawing.Size(326, 22);
			this.purchaseLink.TabIndex = 35;
			this.purchaseLink.TabStop = true;
			this.purchaseLink.Text = StringTable.Lookup(157);
			this.purchaseLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.purchaseLink.VisitedLinkColor = System.Drawing.Color.Black;
			this.purchaseLink.Click += new System.EventHandler(this.purchaseLink_Click);
			this.supportLink.BackColor = System.Drawing.Color.Transparent;
			this.supportLink.Cursor = System.Windows.Forms.Cursors.Hand;
			this.supportLink.Font = new System.Drawing.Font(StringTable.Lookup(155), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.supportLink.LinkColor = System.Drawing.Color.Black;
			this.supportLink.ForeColor = System.Drawing.Color.CornflowerBlue;
			this.supportLink.Location = new System.Drawing.Point(3, 152);
			this.supportLink.Name = StringTable.Lookup(158);
			this.supportLink.Size = new System.Drawing.Size(326, 26);
			this.supportLink.TabIndex = 34;
			this.supportLink.TabStop = true;
			this.supportLink.Text = StringTable.Lookup(159);
			this.supportLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.supportLink.Visible = false;
			this.supportLink.VisitedLinkColor = System.Drawing.Color.Black;
			this.supportLink.Click += new System.EventHandler(this.supportLink_Click);
			this.dragDropTab.Controls.Add(this.dropTextBox);
			this.dragDropTab.Name = StringTable.Lookup(160);
			this.dragDropTab.PageVisible = false;
			this.dragDropTab.Size = new System.Drawing.Size(490, 211);
			this.dragDropTab.Text = StringTable.Lookup(161);
			this.dropTextBox.AllowDrop = true;
			this.dropTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dropTextBox.Location = new System.Drawing.Point(0, 0);
			this.dropTextBox.Multiline = true;
			this.dropTextBox.Name = StringTable.Lookup(162);
			this.dropTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.dropTextBox.Size = new System.Drawing.Size(490, 211);
			this.dropTextBox.TabIndex = 0;
			this.dropTextBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.dropTextBox_DragDrop);
			this.dropTextBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.dropTextBox_DragEnter);
			this.topPanel.BackColor = System.Drawing.Color.White;
			this.topPanel.Controls.Add(this.logoPicture);
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPanel.Location = new System.Drawing.Point(0, 0);
			this.topPanel.Name = StringTable.Lookup(163);
			this.topPanel.Size = new System.Drawing.Size(517, 100);
			this.topPanel.TabIndex = 7;
			this.logoPicture.Cursor = System.Windows.Forms.Cursors.Hand;
			this.logoPicture.EditValue = resources.GetObject(StringTable.Lookup(74));
			this.logoPicture.Location = new System.Drawing.Point(19, 4);
			this.logoPicture.Name = StringTable.Lookup(75);
			this.logoPicture.Properties.Appearance.BackColor = System.Drawing.Color.White;
			this.logoPicture.Properties.Appearance.Options.UseBackColor = true;
			this.logoPicture.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.logoPicture.Properties.ShowMenu = false;
			this.logoPicture.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
			this.logoPicture.Size = new System.Drawing.Size(464, 93);
			this.logoPicture.TabIndex = 7;
			this.logoPicture.Click += new System.EventHandler(this.logoPicture_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(517, 401);
			base.Controls.Add(this.topPanel);
			base.Controls.Add(this.tabControl);
			base.Controls.Add(this.okButton);
			base.Controls.Add(this.cancelButton);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.Icon = (System.Drawing.Icon)resources.GetObject(StringTable.Lookup(76));
			base.MaximizeBox = false;
			base.Name = StringTable.Lookup(164);
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)this.tabControl).EndInit();
			this.tabControl.ResumeLayout(false);
			this.generalTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.startWithOutlookCheck.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.dropAttachmentsCheck.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.dropHtmlCheck.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.dropTextCheck.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.dropFilesCheck.Properties).EndInit();
			this.licenseTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.licenseKeyEdit.Properties).EndInit();
			this.dragDropTab.ResumeLayout(false);
			this.dragDropTab.PerformLayout();
			this.topPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.logoPicture.Properties).EndInit();
			base.ResumeLayout(false);
		}
		/// <summary>
		/// Runs once, before the first constructor, so all these StaticInitializer steps finish, in
		/// this order, before InitializeComponent or ApplyTheme is called on any instance.
		/// </summary>
		static Preferences_ACT()
		{
			StaticInitializer.InitializeResources();
			StaticInitializer.InitializeRegistry();
			StaticInitializer.InitializeVersions();
			StaticInitializer.InitializeLicensing();
			StaticInitializer.InitializeStrings();
			StaticInitializer.InitializeSettings();
			StaticInitializer.InitializeCulture();
			StaticInitializer.InitializeTheme();
		}
	}
}
