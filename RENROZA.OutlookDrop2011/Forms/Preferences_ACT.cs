/*
 * Shows a modal preferences dialog with tabs, whose settings live in a registry helper under keys
 * taken from each control's Tag. The public constructor builds the controls, loads every
 * General-tab control from its key, then fills the About tab with the license state and the file
 * version. OK writes the same keys back before closing, while Cancel only closes. A hidden page,
 * revealed by clicking the help label, logs every clipboard format offered by an item dragged over
 * its text box.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System;
using System.Drawing;
using System.IO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.LookAndFeel;
using Act.Framework;
using Act.UI;
using RENROZA.OutlookDrop.Common;
using DeployLX.Licensing.v5;
using RENROZA.OutlookDrop.Common.Utils;
using ResourceStrings = RuntimeGuard.ResourceStrings;
namespace RENROZA.OutlookDrop.Forms
{

    public class Preferences_ACT : XtraForm
    {

        /// <summary>
        /// Set only by the public constructor, and null when the parameterless one is used.
        /// </summary>
        internal ActFramework Framework;
        /// <summary>
        /// Built from the key passed to the public constructor.
        /// </summary>
        internal Crypto Encryptor;
        /// <summary>
        /// May be null, which FillLicenseInfo treats as having no license.
        /// </summary>
        internal SecureLicense License;

        internal System.ComponentModel.IContainer Components;
        /// <summary>
        /// Hides the inherited Form.CancelButton property, so assigning this field does not make
        /// the form treat the button as its Escape-key button.
        /// </summary>
        internal new SimpleButton CancelButton;
        internal SimpleButton OkButton;
        internal new DefaultLookAndFeel LookAndFeel;
        internal XtraTabControl OptionsTabs;
        internal XtraTabPage GeneralPage;
        internal XtraTabPage DetailsPage;
        internal Panel HeaderPanel;
        internal PictureEdit LogoPicture;
        /// <summary>
        /// Each check box sits on GeneralPage, and its Tag names the registry key that LoadSettings
        /// and SaveSettings use.
        /// </summary>
        internal CheckEdit OptionCheck1;
        internal CheckEdit OptionCheck4;
        internal CheckEdit OptionCheck3;
        internal CheckEdit OptionCheck2;
        internal CheckEdit OptionCheck5;
        internal XtraTabPage AboutPage;
        internal Label HelpLabel;
        internal SimpleButton ActivateButton;
        internal LinkLabel WebsiteLink;
        internal LinkLabel SupportLink;
        internal Label StatusLabel;
        internal Label VersionLabel;
        internal Label LicenseLabel;
        internal Label ProductLabel;
        internal Label ContactLabel;
        internal TextEdit KeyTextBox;
        internal XtraTabPage PastePage;
        internal TextBox DropTextBox;

        #region " Standard Constructors "
        /// <summary>
        /// Leaves Framework, Encryptor and License null and skips LoadSettings and FillLicenseInfo.
        /// </summary>
        internal Preferences_ACT()
        {
            InitializeComponent();
        }
        public Preferences_ACT(ActFramework actFramework, string sharedCryptoKey, SecureLicense _License)
        {
            // Must run first, because every later step reads controls created here.
            InitializeComponent();
            Encryptor = new Crypto(sharedCryptoKey);
            Text = AppInfo.AppnameShort + ResourceStrings.Get(419);
            Framework = actFramework;
            // Runs before License is assigned; FillLicenseInfo must come after, because it reads
            // License.
            LoadSettings();
            License = _License;
            FillLicenseInfo();
        }
        #endregion //#" Standard Constructors "

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
        }

        #region "Dialogbox buttons events"

        /// <summary>
        /// Setting DialogResult on a form shown modally closes it, with nothing saved.
        /// </summary>
        private void CancelButton_Click(object c, System.EventArgs e)
        {
            //close and don't save
            DialogResult = DialogResult.Cancel;
        }

        private void OkButton_Click(object c, System.EventArgs e)
        {
            // Saves before setting DialogResult, so the values are stored before the dialog
            // closes.
            SaveSettings();
            //save and close
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Save setting to registry from built in setting controls 
        /// </summary>
        private void SaveSettings()
        {
            // Every control on GeneralPage needs a non-null Tag, or ToString throws; a control
            // added there without one breaks both saving and loading.
            foreach (Control c in GeneralPage.Controls)
                Registry.SetRegistry(c.Tag.ToString(), Registry.GetKeyValue(c));
        }

        private void LoadSettings()
        {
            // A missing key is read with the default "" and handed to the control as that value.
            foreach (Control c in GeneralPage.Controls)
                Registry.SetKeyValue(c, Registry.GetRegistry(c.Tag.ToString(), ""));
        }
        #endregion

        #region " About tab "
        private void FillLicenseInfo()
        {
            // The activate button appears only when no license object exists, not when one exists
            // but is invalid.
            if (License == null)
                ActivateButton.Visible = true;

            // A null license and an invalid one show the same status; only a valid one shows its
            // organization in the read-only KeyTextBox and reveals its label.
            if (License == null || !License.IsValid)
                StatusLabel.Text = ResourceStrings.Get(420);
            else
            {
                KeyTextBox.Text = License.UserOrganization;
                StatusLabel.Text = ResourceStrings.Get(421);
                KeyTextBox.Visible = true;
                LicenseLabel.Visible = true;
            }

            // Reads the file version resource of the running assembly's file on disk.
            FileVersionInfo exeVersionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            VersionLabel.Text = exeVersionInfo.FileVersion;
        }
        #endregion

        #region " Update tab "

        /// <summary>
        /// ActivateButton also has DialogResult OK, so a click closes the dialog with OK without
        /// calling SaveSettings.
        /// </summary>
        private void ActivateButton_Click(object c, System.EventArgs e)
        {
            if (License.ActivateLicense(this))
            {
                MessageBox.Show(ResourceStrings.Get(422));
                // On successful activation the message is shown first, then the application's
                // message loops are ended.
                Application.Exit();
            }
        }

        private void LogoPicture_Click(object c, System.EventArgs e)
        {
            // The logo and both links differ only in the resource string passed to UI.GoToKB.
            UI.GoToKB(ResourceStrings.Get(423));
        }

        private void SupportLink_Click(object c, System.EventArgs e)
        {
            UI.GoToKB(ResourceStrings.Get(424));
        }

        private void WebsiteLink_Click(object c, System.EventArgs e)
        {
            UI.GoToKB(ResourceStrings.Get(425));
        }
        #endregion

        private void HelpLabel_Click(object c, EventArgs e)
        {
            // Wired to both Click and DoubleClick; the page then stays visible until the form
            // closes.
            PastePage.PageVisible = true;
        }

        #region " Support tab "

        /// <summary>
        /// appends text to the drop area
        /// </summary>
        private void AppendText(string s)
        {
            // Each entry is followed by a resource-string separator, and the text keeps growing
            // with every entry.
            DropTextBox.Text = DropTextBox.Text + s + ResourceStrings.Get(426);
        }
        #endregion

        #region "Drag area"
        /// <summary>
        /// Runs on DragEnter, not on drop, so each time an item is dragged into the box one entry
        /// per format found is appended. The checks are independent: an item offering both Text and
        /// UnicodeText yields two entries. Convert.ToString on non-string data gives the object's
        /// ToString result; a Bitmap, for example, logs only its type name.
        /// </summary>
        private void BlindDropArea_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Bitmap))
            {
                AppendText(ResourceStrings.Get(427) + Convert.ToString(e.Data.GetData(DataFormats.Bitmap)));
            }

            if (e.Data.GetDataPresent(DataFormats.CommaSeparatedValue))
            {
                // The data is cast to MemoryStream, so if a source supplies this format as another
                // type, the cast throws InvalidCastException.
                AppendText(UI.GetTextAsStream(ResourceStrings.Get(428), (MemoryStream)e.Data.GetData(DataFormats.CommaSeparatedValue)));
            }

            if (e.Data.GetDataPresent(DataFormats.Dib))
            {
                AppendText(ResourceStrings.Get(429) + Convert.ToString(e.Data.GetData(DataFormats.Dib)));
            }

            if (e.Data.GetDataPresent(DataFormats.Dif))
            {
                AppendText(ResourceStrings.Get(430) + Convert.ToString(e.Data.GetData(DataFormats.Dif)));
            }

            if (e.Data.GetDataPresent(DataFormats.EnhancedMetafile))
            {
                AppendText(ResourceStrings.Get(431) + Convert.ToString(e.Data.GetData(DataFormats.EnhancedMetafile)));
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // FileDrop yields an array of paths, and each path becomes its own entry.
                foreach (string f in (string[])e.Data.GetData(DataFormats.FileDrop))
                    AppendText(ResourceStrings.Get(432) + f);
            }

            // A custom clipboard format whose name comes from a resource string, read as a stream
            // like the CSV data.
            if (e.Data.GetDataPresent(ResourceStrings.Get(131)))
            {
                AppendText(UI.GetTextAsStream(ResourceStrings.Get(433), (MemoryStream)e.Data.GetData(ResourceStrings.Get(131))));
            }

            if (e.Data.GetDataPresent(DataFormats.Html))
            {
                AppendText(ResourceStrings.Get(434) + Convert.ToString(e.Data.GetData(DataFormats.Html)));
            }

            if (e.Data.GetDataPresent(DataFormats.Locale))
            {
                AppendText(ResourceStrings.Get(435) + Convert.ToString(e.Data.GetData(DataFormats.Locale)));
            }

            if (e.Data.GetDataPresent(DataFormats.MetafilePict))
            {
                AppendText(ResourceStrings.Get(436) + Convert.ToString(e.Data.GetData(DataFormats.MetafilePict)));
            }

            if (e.Data.GetDataPresent(DataFormats.OemText))
            {
                AppendText(ResourceStrings.Get(437) + Convert.ToString(e.Data.GetData(DataFormats.OemText)));
            }

            if (e.Data.GetDataPresent(DataFormats.Palette))
            {
                AppendText(ResourceStrings.Get(438) + Convert.ToString(e.Data.GetData(DataFormats.Palette)));
            }

            if (e.Data.GetDataPresent(DataFormats.PenData))
            {
                AppendText(ResourceStrings.Get(439) + Convert.ToString(e.Data.GetData(DataFormats.PenData)));
            }

            if (e.Data.GetDataPresent(DataFormats.Riff))
            {
                AppendText(ResourceStrings.Get(440) + Convert.ToString(e.Data.GetData(DataFormats.Riff)));
            }

            if (e.Data.GetDataPresent(DataFormats.Rtf))
            {
                AppendText(ResourceStrings.Get(441) + Convert.ToString(e.Data.GetData(DataFormats.Rtf)));
            }

            if (e.Data.GetDataPresent(DataFormats.Serializable))
            {
                AppendText(ResourceStrings.Get(442) + Convert.ToString(e.Data.GetData(DataFormats.Serializable)));
            }

            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                AppendText(ResourceStrings.Get(443) + Convert.ToString(e.Data.GetData(DataFormats.StringFormat)));
            }

            if (e.Data.GetDataPresent(DataFormats.SymbolicLink))
            {
                AppendText(ResourceStrings.Get(444) + Convert.ToString(e.Data.GetData(DataFormats.SymbolicLink)));
            }

            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                AppendText(ResourceStrings.Get(445) + Convert.ToString(e.Data.GetData(DataFormats.Text)));
            }

            if (e.Data.GetDataPresent(DataFormats.Tiff))
            {
                AppendText(ResourceStrings.Get(446) + Convert.ToString(e.Data.GetData(DataFormats.Tiff)));
            }

            if (e.Data.GetDataPresent(DataFormats.UnicodeText))
            {
                AppendText(ResourceStrings.Get(447) + Convert.ToString(e.Data.GetData(DataFormats.UnicodeText)));
            }

            if (e.Data.GetDataPresent(DataFormats.WaveAudio))
            {
                AppendText(ResourceStrings.Get(448) + Convert.ToString(e.Data.GetData(DataFormats.WaveAudio)));
            }

            // Accepts every drag whatever its formats, so logging is never refused.
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// The drop itself does nothing more; all logging already happened in DragEnter.
        /// </summary>
        private void BlindDropArea_DragDrop(object sender, DragEventArgs e)
        {
        }


        protected override void Dispose(bool disposing)
        {
            // Components holds the DefaultLookAndFeel created with it; child controls are released
            // by base.Dispose.
            if (disposing && Components != null)
                Components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Every BeginInit and SuspendLayout here is matched by an EndInit or ResumeLayout at the
        /// end, so properties are applied together. The Tags set here fix the registry keys, and
        /// DetailsPage and PastePage start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            Components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Preferences_ACT));
            CancelButton = new SimpleButton();
            OkButton = new SimpleButton();
            LookAndFeel = new DefaultLookAndFeel(Components);
            OptionsTabs = new XtraTabControl();
            GeneralPage = new XtraTabPage();
            OptionCheck1 = new CheckEdit();
            OptionCheck2 = new CheckEdit();
            OptionCheck3 = new CheckEdit();
            OptionCheck4 = new CheckEdit();
            OptionCheck5 = new CheckEdit();
            DetailsPage = new XtraTabPage();
            AboutPage = new XtraTabPage();
            KeyTextBox = new TextEdit();
            StatusLabel = new Label();
            VersionLabel = new Label();
            LicenseLabel = new Label();
            ProductLabel = new Label();
            ContactLabel = new Label();
            HelpLabel = new Label();
            ActivateButton = new SimpleButton();
            WebsiteLink = new LinkLabel();
            SupportLink = new LinkLabel();
            PastePage = new XtraTabPage();
            DropTextBox = new TextBox();
            HeaderPanel = new Panel();
            LogoPicture = new PictureEdit();
            ((System.ComponentModel.ISupportInitialize)OptionsTabs).BeginInit();
            OptionsTabs.SuspendLayout();
            GeneralPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)OptionCheck1.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)OptionCheck2.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)OptionCheck3.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)OptionCheck4.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)OptionCheck5.Properties).BeginInit();
            AboutPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)KeyTextBox.Properties).BeginInit();
            PastePage.SuspendLayout();
            HeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)LogoPicture.Properties).BeginInit();
            SuspendLayout();
            // 
            // CancelButton
            // 
            CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            CancelButton.Location = new Point(421, 356);
            CancelButton.Name = ResourceStrings.Get(449);
            CancelButton.Size = new Size(84, 33);
            CancelButton.TabIndex = 0;
            CancelButton.Text = ResourceStrings.Get(450);
            CancelButton.Click += CancelButton_Click;
            // 
            // OkButton
            // 
            OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            OkButton.Location = new Point(331, 356);
            OkButton.Name = ResourceStrings.Get(451);
            OkButton.Size = new Size(84, 33);
            OkButton.TabIndex = 1;
            OkButton.Text = ResourceStrings.Get(452);
            OkButton.Click += OkButton_Click;
            // 
            // LookAndFeel
            // 
            LookAndFeel.LookAndFeel.SkinName = ResourceStrings.Get(190);
            // 
            // OptionsTabs
            // 
            OptionsTabs.Location = new Point(12, 106);
            OptionsTabs.Name = ResourceStrings.Get(453);
            OptionsTabs.SelectedTabPage = GeneralPage;
            OptionsTabs.Size = new Size(496, 237);
            OptionsTabs.TabIndex = 0;
            OptionsTabs.TabPages.AddRange(new XtraTabPage[] { GeneralPage, DetailsPage, AboutPage, PastePage });
            // 
            // GeneralPage
            // 
            GeneralPage.Appearance.PageClient.BackColor = Color.Silver;
            GeneralPage.Appearance.PageClient.Options.UseBackColor = true;
            GeneralPage.Controls.Add(OptionCheck1);
            GeneralPage.Controls.Add(OptionCheck2);
            GeneralPage.Controls.Add(OptionCheck3);
            GeneralPage.Controls.Add(OptionCheck4);
            GeneralPage.Controls.Add(OptionCheck5);
            GeneralPage.Name = ResourceStrings.Get(454);
            GeneralPage.Size = new Size(490, 211);
            GeneralPage.Text = ResourceStrings.Get(455);
            // 
            // OptionCheck1
            // 
            OptionCheck1.Location = new Point(19, 53);
            OptionCheck1.Name = ResourceStrings.Get(456);
            OptionCheck1.Properties.Caption = ResourceStrings.Get(457);
            OptionCheck1.Size = new Size(153, 19);
            OptionCheck1.TabIndex = 0;
            OptionCheck1.Tag = ResourceStrings.Get(458);
            // 
            // OptionCheck2
            // 
            OptionCheck2.Location = new Point(19, 78);
            OptionCheck2.Name = ResourceStrings.Get(459);
            OptionCheck2.Properties.Caption = ResourceStrings.Get(460);
            OptionCheck2.Size = new Size(222, 19);
            OptionCheck2.TabIndex = 1;
            OptionCheck2.Tag = ResourceStrings.Get(461);
            // 
            // OptionCheck3
            // 
            OptionCheck3.Location = new Point(19, 116);
            OptionCheck3.Name = ResourceStrings.Get(462);
            OptionCheck3.Properties.Caption = ResourceStrings.Get(463);
            OptionCheck3.Size = new Size(175, 19);
            OptionCheck3.TabIndex = 2;
            OptionCheck3.Tag = ResourceStrings.Get(464);
            // 
            // OptionCheck4
            // 
            OptionCheck4.Location = new Point(19, 141);
            OptionCheck4.Name = ResourceStrings.Get(465);
            OptionCheck4.Properties.Caption = ResourceStrings.Get(466);
            OptionCheck4.Size = new Size(240, 19);
            OptionCheck4.TabIndex = 3;
            OptionCheck4.Tag = ResourceStrings.Get(467);
            // 
            // OptionCheck5
            // 
            OptionCheck5.Location = new Point(19, 17);
            OptionCheck5.Name = ResourceStrings.Get(468);
            OptionCheck5.Properties.Caption = ResourceStrings.Get(469);
            OptionCheck5.Size = new Size(153, 19);
            OptionCheck5.TabIndex = 4;
            OptionCheck5.Tag = ResourceStrings.Get(470);
            // 
            // DetailsPage
            // 
            DetailsPage.Name = ResourceStrings.Get(471);
            DetailsPage.PageVisible = false;
            DetailsPage.Size = new Size(490, 211);
            DetailsPage.Text = ResourceStrings.Get(472);
            // 
            // AboutPage
            // 
            AboutPage.Controls.Add(KeyTextBox);
            AboutPage.Controls.Add(StatusLabel);
            AboutPage.Controls.Add(VersionLabel);
            AboutPage.Controls.Add(LicenseLabel);
            AboutPage.Controls.Add(ProductLabel);
            AboutPage.Controls.Add(ContactLabel);
            AboutPage.Controls.Add(HelpLabel);
            AboutPage.Controls.Add(ActivateButton);
            AboutPage.Controls.Add(WebsiteLink);
            AboutPage.Controls.Add(SupportLink);
            AboutPage.Name = ResourceStrings.Get(473);
            AboutPage.Size = new Size(490, 211);
            AboutPage.Text = ResourceStrings.Get(474);
            // 
            // KeyTextBox
            // 
            KeyTextBox.EditValue = "";
            KeyTextBox.Location = new Point(112, 63);
            KeyTextBox.Name = ResourceStrings.Get(475);
            KeyTextBox.Properties.Appearance.BackColor = Color.Transparent;
            KeyTextBox.Properties.Appearance.Options.UseBackColor = true;
            KeyTextBox.Properties.BorderStyle = BorderStyles.NoBorder;
            KeyTextBox.Properties.ReadOnly = true;
            KeyTextBox.Size = new Size(186, 18);
            KeyTextBox.TabIndex = 44;
            // 
            // StatusLabel
            // 
            StatusLabel.BackColor = Color.Transparent;
            StatusLabel.Location = new Point(112, 49);
            StatusLabel.Name = ResourceStrings.Get(476);
            StatusLabel.Size = new Size(186, 17);
            StatusLabel.TabIndex = 42;
            // 
            // VersionLabel
            // 
            VersionLabel.BackColor = Color.Transparent;
            VersionLabel.Location = new Point(112, 32);
            VersionLabel.Name = ResourceStrings.Get(477);
            VersionLabel.Size = new Size(186, 17);
            VersionLabel.TabIndex = 41;
            // 
            // LicenseLabel
            // 
            LicenseLabel.BackColor = Color.Transparent;
            LicenseLabel.Location = new Point(33, 66);
            LicenseLabel.Name = ResourceStrings.Get(478);
            LicenseLabel.Size = new Size(82, 17);
            LicenseLabel.TabIndex = 40;
            LicenseLabel.Text = ResourceStrings.Get(479);
            LicenseLabel.Visible = false;
            // 
            // ProductLabel
            // 
            ProductLabel.BackColor = Color.Transparent;
            ProductLabel.Location = new Point(33, 49);
            ProductLabel.Name = ResourceStrings.Get(480);
            ProductLabel.Size = new Size(82, 17);
            ProductLabel.TabIndex = 39;
            ProductLabel.Text = ResourceStrings.Get(481);
            // 
            // ContactLabel
            // 
            ContactLabel.BackColor = Color.Transparent;
            ContactLabel.Location = new Point(33, 32);
            ContactLabel.Name = ResourceStrings.Get(482);
            ContactLabel.Size = new Size(82, 17);
            ContactLabel.TabIndex = 38;
            ContactLabel.Text = ResourceStrings.Get(483);
            // 
            // HelpLabel
            // 
            HelpLabel.BackColor = Color.Transparent;
            HelpLabel.Location = new Point(16, 15);
            HelpLabel.Name = ResourceStrings.Get(484);
            HelpLabel.Size = new Size(136, 17);
            HelpLabel.TabIndex = 37;
            HelpLabel.Text = ResourceStrings.Get(485);
            HelpLabel.Click += HelpLabel_Click;
            HelpLabel.DoubleClick += HelpLabel_Click;
            // 
            // ActivateButton
            // 
            ActivateButton.DialogResult = DialogResult.OK;
            ActivateButton.Location = new Point(395, 90);
            ActivateButton.Name = ResourceStrings.Get(486);
            ActivateButton.Size = new Size(75, 32);
            ActivateButton.TabIndex = 33;
            ActivateButton.Text = ResourceStrings.Get(487);
            ActivateButton.Visible = false;
            ActivateButton.Click += ActivateButton_Click;
            // 
            // WebsiteLink
            // 
            WebsiteLink.BackColor = Color.Transparent;
            WebsiteLink.Cursor = Cursors.Hand;
            WebsiteLink.Font = new Font(ResourceStrings.Get(488), 12F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            WebsiteLink.LinkColor = SystemColors.HotTrack;
            WebsiteLink.Location = new Point(3, 178);
            WebsiteLink.Name = ResourceStrings.Get(489);
            WebsiteLink.Size = new Size(326, 22);
            WebsiteLink.TabIndex = 35;
            WebsiteLink.TabStop = true;
            WebsiteLink.Text = ResourceStrings.Get(490);
            WebsiteLink.TextAlign = ContentAlignment.MiddleCenter;
            WebsiteLink.VisitedLinkColor = Color.Black;
            WebsiteLink.Click += WebsiteLink_Click;
            // 
            // SupportLink
            // 
            SupportLink.BackColor = Color.Transparent;
            SupportLink.Cursor = Cursors.Hand;
            SupportLink.Font = new Font(ResourceStrings.Get(488), 12F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            SupportLink.ForeColor = Color.Black;
            SupportLink.LinkColor = SystemColors.HotTrack;
            SupportLink.Location = new Point(3, 152);
            SupportLink.Name = ResourceStrings.Get(491);
            SupportLink.Size = new Size(326, 26);
            SupportLink.TabIndex = 34;
            SupportLink.TabStop = true;
            SupportLink.Text = ResourceStrings.Get(492);
            SupportLink.TextAlign = ContentAlignment.MiddleCenter;
            SupportLink.Visible = false;
            SupportLink.VisitedLinkColor = Color.Black;
            SupportLink.Click += SupportLink_Click;
            // 
            // PastePage
            // 
            PastePage.Controls.Add(DropTextBox);
            PastePage.Name = ResourceStrings.Get(493);
            PastePage.PageVisible = false;
            PastePage.Size = new Size(490, 211);
            PastePage.Text = ResourceStrings.Get(494);
            // 
            // DropTextBox
            // 
            DropTextBox.AllowDrop = true;
            DropTextBox.Dock = DockStyle.Fill;
            DropTextBox.Location = new Point(0, 0);
            DropTextBox.Multiline = true;
            DropTextBox.Name = ResourceStrings.Get(495);
            DropTextBox.ScrollBars = ScrollBars.Both;
            DropTextBox.Size = new Size(490, 211);
            DropTextBox.TabIndex = 0;
            DropTextBox.DragDrop += BlindDropArea_DragDrop;
            DropTextBox.DragEnter += BlindDropArea_DragEnter;
            // 
            // HeaderPanel
            // 
            HeaderPanel.BackColor = Color.White;
            HeaderPanel.Controls.Add(LogoPicture);
            HeaderPanel.Dock = DockStyle.Top;
            HeaderPanel.Location = new Point(0, 0);
            HeaderPanel.Name = ResourceStrings.Get(496);
            HeaderPanel.Size = new Size(517, 100);
            HeaderPanel.TabIndex = 7;
            // 
            // LogoPicture
            // 
            LogoPicture.Cursor = Cursors.Hand;
            LogoPicture.EditValue = resources.GetObject(ResourceStrings.Get(403));
            LogoPicture.Location = new Point(19, 4);
            LogoPicture.Name = ResourceStrings.Get(404);
            LogoPicture.Properties.Appearance.BackColor = Color.White;
            LogoPicture.Properties.Appearance.Options.UseBackColor = true;
            LogoPicture.Properties.BorderStyle = BorderStyles.NoBorder;
            LogoPicture.Properties.ShowMenu = false;
            LogoPicture.Properties.SizeMode = PictureSizeMode.Zoom;
            LogoPicture.Size = new Size(464, 93);
            LogoPicture.TabIndex = 7;
            LogoPicture.Click += LogoPicture_Click;
            // 
            // Preferences_ACT
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(517, 401);
            Controls.Add(HeaderPanel);
            Controls.Add(OptionsTabs);
            Controls.Add(OkButton);
            Controls.Add(CancelButton);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject(ResourceStrings.Get(405));
            MaximizeBox = false;
            Name = ResourceStrings.Get(497);
            StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)OptionsTabs).EndInit();
            OptionsTabs.ResumeLayout(false);
            GeneralPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)OptionCheck1.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)OptionCheck2.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)OptionCheck3.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)OptionCheck4.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)OptionCheck5.Properties).EndInit();
            AboutPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)KeyTextBox.Properties).EndInit();
            PastePage.ResumeLayout(false);
            PastePage.PerformLayout();
            HeaderPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)LogoPicture.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
