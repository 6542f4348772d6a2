/*
 * Shows records of the custom entity named by EntityNames.ENTITY_OutlookDrop in a DevExpress grid
 * inside an Act! dashboard, and lets the user filter, open, delete and export them. The host hands
 * over the dashboard component through FrameworkComponent, which subscribes to its Connected and
 * Display events. Connected finds the plug-in helper by reflection, loads the entity descriptor
 * and manager, restores the four filter check boxes from the registry and fills the grid. fillGrid
 * runs one SQL query through ACCESS.go for each checked category and merges the results into the
 * shared DataTable Data. While IsLoading is true, check box changes only save their setting;
 * otherwise each change also reloads the grid.
 */
namespace RENROZA.OutlookDrop.Dashboard
{
    using Act.Framework;
    using Act.Framework.ComponentModel;
    using Act.Framework.ComponentModel.Core.Dashboard;
    using Act.Framework.CustomEntities;
    using Act.Framework.MutableEntities;
    using Act.Shared;
    using Act.Shared.ComponentModel;
    using Act.UI;
    using DevExpress.Data;
    using DevExpress.LookAndFeel;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using RENROZA.OutlookDrop.ACT;
    using RENROZA.OutlookDrop.Common;
    using RENROZA.OutlookDrop.Common.Utils;
    using RENROZA.OutlookDrop.Enums;
    using RENROZA.OutlookDrop.Forms;
    using RENROZA.OutlookDrop.Preferences;
    using RENROZA.OutlookDrop.SQL;

    [LayoutToolboxItemFriendlyName, CustomDashboardComponent(true)]
    public class Dashboard_OutlookDrop : UserControl, IFrameworkDashboardBoundControl
    {
        /// <summary>
        /// Preferences is set before InitializeComponent, so it exists even if building the
        /// controls fails; such a failure is only shown in a message box and the half-built control
        /// is still returned.
        /// </summary>
        public Dashboard_OutlookDrop()
        {
            this.Preferences = new Prefs();

            try
            {
                InitializeComponent();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        #region Dashboard Code

        /// <summary>
        /// Shared by every instance and created on first use by the TraceSwitch property; the
        /// delete, open and fill handlers use it to decide whether to log.
        /// </summary>
        internal static Act.Shared.Diagnostics.TraceSwitch DiagnosticSwitch;

        internal ActFramework Framework;
        internal ActApplication Application;

        internal CustomEntityDescriptor EntityDescriptor;
        /// <summary>
        /// Stays null until frameworkComponent_Connected succeeds; fillGrid checks for that, while
        /// the delete and open handlers rely on their catch blocks instead.
        /// </summary>
        internal CustomSubEntityManager<CSE_CLASS> EntityManager;

        /// <summary>
        /// Set only by findPluginHelper; while false, the Connected handler returns before any
        /// loading.
        /// </summary>
        internal bool HelperFound = false;

        internal FieldInfo HelperField;

        internal ACTPluginHelper PluginHelper;

        internal Panel HeaderPanel;
        internal Panel ButtonPanel;
        internal Panel GridPanel;
        internal PictureEdit Logo;
        private IContainer Components;
        internal DefaultLookAndFeel LookAndFeel;
        private ActFrameworkDashboardComponent DashboardComponent;
        /// <summary>
        /// Becomes true only when both the entity descriptor and the manager were obtained;
        /// frameworkComponent_Display disposes the panel while it is false.
        /// </summary>
        internal bool IsReady = false;

        internal GridControl Grid;
        internal GridView DataView;
        internal SimpleButton PreferencesButton;
        internal SimpleButton DeleteButton;
        /// <summary>
        /// True while Connected restores the check boxes, so that their CheckedChanged handlers
        /// save the setting without running a reload for each box. The early returns in Connected
        /// leave it true.
        /// </summary>
        internal bool IsLoading;
        internal Prefs Preferences;



        /// <summary>
        /// Reused across fills: fillGrid clears its rows first, and a shown Insurance query
        /// replaces it outright, while the other categories merge into it.
        /// </summary>
        internal DataTable Data;


        internal CheckEdit InsuranceCheck;
        internal CheckEdit InsuranceBuildCheck;
        internal CheckEdit ResidenceCheck;
        internal CheckEdit ResidenceBuildCheck;
        internal SimpleButton ExportButton;

        /// <summary>
        /// Mirror the four check boxes and select which of the four queries fillGrid runs; written
        /// only through get_params and set_params.
        /// </summary>
        internal bool ShowResidenceBuild;
        internal bool ShowResidence;
        internal bool ShowInsuranceBuild;
        internal bool ShowInsurance;

        /// <summary>
        /// Creates the shared switch on first access and returns the same instance afterwards.
        /// </summary>
        private static Act.Shared.Diagnostics.TraceSwitch TraceSwitch
        {
            get
            {
                if (DiagnosticSwitch == null)
                {
                    DiagnosticSwitch = new Act.Shared.Diagnostics.TraceSwitch(typeof(Dashboard_OutlookDrop));
                }
                return DiagnosticSwitch;
            }
        }

        /// <summary>
        /// Yields "go:LayoutToolboxFriendlyName:" followed by AppInfo.AppnameShort.
        /// </summary>
        public static string LayoutToolboxFriendlyName
        {
            get { return ("go:" + "LayoutToolboxFriendlyName:" + AppInfo.AppnameShort); }
        }

        /// <summary>
        /// Re-executes the owning layout when there is one; any exception from the host is
        /// swallowed, so a failed refresh leaves the panel as it was.
        /// </summary>
        protected virtual void OnRefreshData()
        {
            try
            {
                if ((this.DashboardComponent != null) && (this.DashboardComponent.GetOwnerLayout() != null))
                {
                    this.DashboardComponent.GetOwnerLayout().Execute();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the header with the logo, the button panel and the grid, with layout and editor
        /// initialisation suspended until every property is set. Each check box Tag is the registry
        /// key its setting is stored under, and the button texts, names and handlers are wired
        /// here, so the handler a button runs is fixed by this method.
        /// </summary>
        private void InitializeComponent()
        {
            this.Components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(Dashboard_OutlookDrop));
            this.HeaderPanel = new Panel();
            this.Logo = new PictureEdit();
            this.LookAndFeel = new DefaultLookAndFeel(this.Components);
            this.ButtonPanel = new Panel();
            this.ExportButton = new SimpleButton();
            this.InsuranceCheck = new CheckEdit();
            this.InsuranceBuildCheck = new CheckEdit();
            this.ResidenceCheck = new CheckEdit();
            this.ResidenceBuildCheck = new CheckEdit();
            this.PreferencesButton = new SimpleButton();
            this.DeleteButton = new SimpleButton();
            this.GridPanel = new Panel();
            this.Grid = new GridControl();
            this.DataView = new GridView();
            this.HeaderPanel.SuspendLayout();
            this.Logo.Properties.BeginInit();
            this.ButtonPanel.SuspendLayout();
            this.InsuranceCheck.Properties.BeginInit();
            this.InsuranceBuildCheck.Properties.BeginInit();
            this.ResidenceCheck.Properties.BeginInit();
            this.ResidenceBuildCheck.Properties.BeginInit();
            this.GridPanel.SuspendLayout();
            this.Grid.BeginInit();
            this.DataView.BeginInit();
            this.SuspendLayout();
            this.HeaderPanel.BackColor = Color.White;
            this.HeaderPanel.BackgroundImageLayout = ImageLayout.Stretch;
            this.HeaderPanel.Controls.Add(this.Logo);
            this.HeaderPanel.Dock = DockStyle.Top;
            this.HeaderPanel.Location = new Point(0, 0);
            this.HeaderPanel.Name = "panel1";
            this.HeaderPanel.Size = new Size(0x3f7, 0x31);
            this.HeaderPanel.TabIndex = 0;
            this.Logo.Image = (Image)manager.GetObject("pictureEdit1.Image");
            this.Logo.Location = new Point(3, 3);
            this.Logo.Name = "pictureEdit1";
            this.Logo.Properties.BorderStyle = BorderStyles.NoBorder;
            this.Logo.Properties.SizeMode = PictureSizeMode.Stretch;
            this.Logo.Size = new Size(0x105, 0x2a);
            this.Logo.TabIndex = 1;
            this.LookAndFeel.LookAndFeel.SkinName = "Darkroom";
            this.ButtonPanel.BorderStyle = BorderStyle.FixedSingle;
            this.ButtonPanel.Controls.Add(this.ExportButton);
            this.ButtonPanel.Controls.Add(this.InsuranceCheck);
            this.ButtonPanel.Controls.Add(this.InsuranceBuildCheck);
            this.ButtonPanel.Controls.Add(this.ResidenceCheck);
            this.ButtonPanel.Controls.Add(this.ResidenceBuildCheck);
            this.ButtonPanel.Controls.Add(this.PreferencesButton);
            this.ButtonPanel.Controls.Add(this.DeleteButton);
            this.ButtonPanel.Dock = DockStyle.Top;
            this.ButtonPanel.Location = new Point(0, 0x31);
            this.ButtonPanel.Name = "panel2";
            this.ButtonPanel.Size = new Size(0x3f7, 0x33);
            this.ButtonPanel.TabIndex = 1;
            this.ExportButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ExportButton.Location = new Point(0x30e, 5);
            this.ExportButton.Name = "btnAdd";
            this.ExportButton.Size = new Size(0x6f, 0x17);
            this.ExportButton.TabIndex = 13;
            this.ExportButton.Text = "Go To Selected";
            this.ExportButton.Click += new EventHandler(this.btnExport_Click);
            this.InsuranceCheck.Location = new Point(0xfd, 0x19);
            this.InsuranceCheck.Name = "ceIns1";
            this.InsuranceCheck.Properties.Caption = "Count INS";
            this.InsuranceCheck.Size = new Size(0x80, 0x13);
            this.InsuranceCheck.TabIndex = 12;
            this.InsuranceCheck.Tag = "ShowNames";
            this.InsuranceCheck.CheckedChanged += new EventHandler(this.InsuranceCheck_CheckedChanged);
            this.InsuranceBuildCheck.Location = new Point(0xfd, 4);
            this.InsuranceBuildCheck.Name = "ceIns2";
            this.InsuranceBuildCheck.Properties.Caption = "Count INS (on build)";
            this.InsuranceBuildCheck.Size = new Size(0x80, 0x13);
            this.InsuranceBuildCheck.TabIndex = 11;
            this.InsuranceBuildCheck.Tag = "ShowTasks";
            this.InsuranceBuildCheck.CheckedChanged += new EventHandler(this.InsuranceBuildCheck_CheckedChanged);
            this.ResidenceCheck.Location = new Point(0x85, 0x19);
            this.ResidenceCheck.Name = "ceRes1";
            this.ResidenceCheck.Properties.Caption = "Count RES";
            this.ResidenceCheck.Size = new Size(0x72, 0x13);
            this.ResidenceCheck.TabIndex = 10;
            this.ResidenceCheck.Tag = "ShowContacts";
            this.ResidenceCheck.CheckedChanged += new EventHandler(this.ResidenceCheck_CheckedChanged);
            this.ResidenceBuildCheck.Location = new Point(0x85, 4);
            this.ResidenceBuildCheck.Name = "ceRes2";
            this.ResidenceBuildCheck.Properties.Caption = "Count RES (on build)";
            this.ResidenceBuildCheck.Size = new Size(0x72, 0x13);
            this.ResidenceBuildCheck.TabIndex = 9;
            this.ResidenceBuildCheck.Tag = "ShowNotes";
            this.ResidenceBuildCheck.CheckedChanged += new EventHandler(this.ResidenceBuildCheck_CheckedChanged);
            this.PreferencesButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.PreferencesButton.Location = new Point(0x383, 5);
            this.PreferencesButton.Name = "btnExport";
            this.PreferencesButton.Size = new Size(0x6f, 0x17);
            this.PreferencesButton.TabIndex = 8;
            this.PreferencesButton.Text = "Export";
            this.PreferencesButton.Click += new EventHandler(this.btnPreferences_Click);
            this.DeleteButton.Location = new Point(3, 5);
            this.DeleteButton.Name = "btnRun";
            this.DeleteButton.Size = new Size(0x6f, 0x17);
            this.DeleteButton.TabIndex = 7;
            this.DeleteButton.Text = "Delete";
            this.DeleteButton.Click += new EventHandler(this.btn_del_drop_Click);
            this.GridPanel.Controls.Add(this.Grid);
            this.GridPanel.Dock = DockStyle.Fill;
            this.GridPanel.Location = new Point(0, 100);
            this.GridPanel.Name = "panel3";
            this.GridPanel.Size = new Size(0x3f7, 0x10c);
            this.GridPanel.TabIndex = 2;
            this.Grid.AllowLinkFormatPainter = true;
            this.Grid.Dock = DockStyle.Fill;
            this.Grid.Location = new Point(0, 0);
            this.Grid.LookAndFeel.SkinName = "Darkroom";
            this.Grid.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Grid.MainView = this.DataView;
            this.Grid.Name = "gridControl1";
            this.Grid.Size = new Size(0x3f7, 0x10c);
            this.Grid.TabIndex = 2;
            this.Grid.ViewCollection.AddRange(new BaseView[] { this.DataView });
            this.DataView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            this.DataView.GridControl = this.Grid;
            this.DataView.Name = "gridView1";
            this.DataView.OptionsBehavior.Editable = false;
            this.DataView.OptionsDetail.EnableMasterViewMode = false;
            this.DataView.OptionsMenu.EnableColumnMenu = false;
            this.DataView.OptionsMenu.EnableFooterMenu = false;
            this.DataView.OptionsMenu.EnableGroupPanelMenu = false;
            this.DataView.OptionsView.ShowGroupPanel = false;
            this.DataView.RowStyle += new RowStyleEventHandler(this.DataView_RowStyle);
            this.DataView.DoubleClick += new EventHandler(this.DataView_DoubleClick);
            this.DataView.GotFocus += new EventHandler(this.DataView_GotFocus);
            base.Controls.Add(this.GridPanel);
            base.Controls.Add(this.ButtonPanel);
            base.Controls.Add(this.HeaderPanel);
            this.Name = "Dashboard_OutlookDrop";
            base.Size = new Size(0x3f7, 0x170);
            this.HeaderPanel.ResumeLayout(false);
            this.Logo.Properties.EndInit();
            this.ButtonPanel.ResumeLayout(false);
            this.InsuranceCheck.Properties.EndInit();
            this.InsuranceBuildCheck.Properties.EndInit();
            this.ResidenceCheck.Properties.EndInit();
            this.ResidenceBuildCheck.Properties.EndInit();
            this.GridPanel.ResumeLayout(false);
            this.Grid.EndInit();
            this.DataView.EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// A null value unsubscribes the handlers from the current component and the application; a
        /// non-null value subscribes to Connected and Display on the new component.
        /// </summary>
        public ActFrameworkDashboardComponent FrameworkComponent
        {
            get
            {
                return this.DashboardComponent;
            }
            set
            {
                // Handlers are detached before the field is dropped, so a released component no
                // longer calls into this panel.
                if (value == null)
                {
                    try
                    {
                        if (this.DashboardComponent != null)
                        {
                            this.DashboardComponent.Connected -= new ActFrameworkComponent.ConnectedHandler(this.frameworkComponent_Connected);
                            this.DashboardComponent.Display -= new ActFrameworkDashboardComponent.DisplayHandler(this.frameworkComponent_Display);
                            if (this.Application != null)
                            {
                                this.Application.RefreshCompleted -= new EventHandler(this.act_RefreshCompleted);
                            }

                            // The field is cleared only when a component was set; errors while
                            // detaching are ignored.
                            this.DashboardComponent = value;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // A new non-null component is subscribed without detaching a previous one.
                    this.DashboardComponent = value;
                    this.DashboardComponent.Connected += new ActFrameworkComponent.ConnectedHandler(this.frameworkComponent_Connected);
                    this.DashboardComponent.Display += new ActFrameworkDashboardComponent.DisplayHandler(this.frameworkComponent_Display);
                }
            }
        }

        /// <summary>
        /// Runs when the host shows the panel; a panel that never became ready hides and disposes
        /// itself instead of showing an empty grid.
        /// </summary>
        private void frameworkComponent_Display()
        {
            if (!this.IsReady)
            {
                this.Hide();
                base.Dispose();
            }
        }

        private void frameworkComponent_Connected()
        {
            // Raised first so that get_params below can set the check boxes without each
            // CheckedChanged triggering a reload.
            IsLoading = true;
            this.Application = (ActApplication)this.DashboardComponent.GetActApplication();

            if (this.Application != null)
            {
                findPluginHelper();
            }

            // Without the helper found by findPluginHelper, the control never subscribes to refresh
            // events and never loads the entity manager, so IsReady stays false and the panel
            // disposes itself on Display.
            if (!this.HelperFound)
            {
                return;
            }

            // Nothing is loaded unless the plug-in helper reports Act as up.
            if (!Helper.IsActUp(this.PluginHelper))
            {
                return;
            }

            // Removing before adding keeps a single subscription if Connected fires more than
            // once.
            this.Application.RefreshCompleted -= new EventHandler(this.act_RefreshCompleted);
            this.Application.RefreshCompleted += new EventHandler(this.act_RefreshCompleted);

            this.Framework = (ActFramework)this.DashboardComponent.GetProject();
            // The descriptor is looked up by the entity name, and the manager typed to CSE_CLASS
            // comes from that descriptor; either may be null, which is checked next.
            this.EntityDescriptor = this.Framework.CustomEntities.GetCustomEntityDescriptor(EntityNames.ENTITY_OutlookDrop);
            this.EntityManager = this.Framework.CustomEntities.GetSubEntityManager<CSE_CLASS>(this.EntityDescriptor);

            if ((this.EntityDescriptor != null) && (this.EntityManager != null))
            {
                this.IsReady = true;
            }
            else
            {
                this.IsReady = false;

                return;
            }


            // Restores each box from the setting under its Tag, defaulting to false. Setting
            // Checked fires CheckedChanged, which writes the value back under the same Tag key.
            this.ShowInsurance = get_params(this.InsuranceCheck);
            this.ShowResidence = get_params(this.ResidenceCheck);
            this.ShowResidenceBuild = get_params(this.ResidenceBuildCheck);
            this.ShowInsuranceBuild = get_params(this.InsuranceBuildCheck);


            // The grid is filled once here with all four flags restored; IsLoading is then cleared
            // so later check box changes reload.
            reloadGrid();
            IsLoading = false;
        }

        /// <summary>
        /// Resets HelperFound first, so a repeated search that fails leaves the panel inert rather
        /// than reusing an older helper.
        /// </summary>
        private void findPluginHelper()
        {
            this.HelperFound = false;

            // Scans the shared object collection for the first object whose string form names the
            // plug-in (ACTPlugin); only that first match is inspected.
            IEnumerator enumerator = this.DashboardComponent.GetSharedActObjectCollection().GetEnumerator();
            // Match is on Helper.makeString of each shared object, so that object's string form
            // must equal the plug-in type name exactly.
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                if (string.Equals(Helper.makeString(enumerator.Current), "RENROZA.OutlookDrop.ACTPlugin"))
                {
                    // The helper is read by reflection from the instance field actPluginHelper of the
                    // shared plug-in; if that field is absent, HelperFound stays false
                    // and the panel stays inert.
                    this.HelperField = enumerator.Current.GetType().GetField("actPluginHelper", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (this.HelperField == null)
                    {
                        break;
                    }
                    this.PluginHelper = (ACTPluginHelper)this.HelperField.GetValue(enumerator.Current);
                    this.HelperFound = true;
                    break;
                }
            }
        }

        private void reloadGrid()
        {
            fillGrid();
        }

        /// <summary>
        /// Reloads only when the active entity view is "Task"; refreshes of other views leave the
        /// grid unchanged.
        /// </summary>
        void act_RefreshCompleted(object sender, EventArgs e)
        {
            if (this.Application.ActiveEntityName.Equals("Task"))
            {
                reloadGrid();
            }
        }

        private void btnPreferences_Click(object sender, EventArgs e)
        {
            // The dialog gets the framework, the shared AppInfo value and the helper licence;
            // PluginHelper must already be set, which Connected guarantees only when HelperFound
            // is true.
            Preferences_ACT form = new Preferences_ACT(this.Application.ActFramework, AppInfo.sharedC, this.PluginHelper.SecureLicense);

            if (DialogResult.Cancel == form.ShowDialog())
            {
                return;
            }

            // Only a result other than Cancel reloads the preferences.
            refreshPrefs();
        }

        private void refreshPrefs()
        {
            // Replaces the Prefs object with what LoadFromRegistry returns, so settings written by
            // the dialog take effect.
            this.Preferences = this.Preferences.LoadFromRegistry();
        }

        private void btn_del_drop_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the hidden RowID column of the focused row; with no focused row the value
                // is null and the method returns.
                object rowId = this.DataView.GetRowCellValue(this.DataView.FocusedRowHandle, "RowID");
                if (rowId == null)
                {
                    return;
                }

                // The cast assumes RowID holds a Guid; any other type throws and lands in the
                // catch, which only logs.
                Guid[] ids = { (Guid)rowId };

                // Looks the record up again by its RowID Guid so the prompt and the delete work on
                // the live entity. If nothing comes back, drops[0] throws and the catch below only
                // logs it.
                CustomEntityList<CSE_CLASS> drops = this.EntityManager.GetCustomEntities(null, ids);

                string opid = Helper.makeString(drops[0].ID, "");
                // The prompt's "created by" part comes from the carrierExists field by display
                // name, an empty string if makeString gets null.
                string userName = Helper.makeString(drops[0].Fields["carrierExists", FieldNameType.DisplayName], "");

                // MessageBoxDefaultButton.Button2 makes No the default, so pressing Enter does not
                // delete.
                string msgtext = string.Format("Are you sure to delete object {0}, created by {1}", opid, userName);
                // Pokazujemem pitanje potvrde (Yes/No dugmice)
                if (MessageBox.Show(msgtext, AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // Kod za brisanje objekta
                    this.EntityManager.Delete(drops[0]);

                    // The grid is refilled only after a confirmed delete.
                    fillGrid();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only when the trace switch allows it; the user sees nothing.
                if (Helper.write_log(Dashboard_OutlookDrop.TraceSwitch))
                {
                    Helper.add_logtext("Error in delete forms: " + Helper.makeString(ex), Helper.selectLogType(Dashboard_OutlookDrop.TraceSwitch), TraceLevel.Error);
                }
            } 
        }

        /// <summary>
        /// Fills the SQLStrings.formStats template: {0} is the enum name, {1} the category word,
        /// and {2} to {9} are Act column names mapped by the helper and formatted by
        /// buildActColName.
        /// </summary>
        private string selectFormType(EntityType type)
        {
            // Only EntityType.Insurance yields "Insurance"; for example, InsuranceBuild and
            // ResidenceBuild both pass "Residence" as {1}.
            string res = "Residence";
            if (type == EntityType.Insurance)
            {
                res = "Insurance";
            }

            return string.Format(SQLStrings.formStats, new object[]
            {
                type.ToString(),
                res,
                Helper.buildActColName(this.PluginHelper.getActColumnName("uid")),
                Helper.buildActColName(this.PluginHelper.getActColumnName("carrierExists")),
                Helper.buildActColName(this.PluginHelper.getActColumnName("fromEmail")),
                Helper.buildActColName(this.PluginHelper.getActColumnName("builderName")),
                Helper.buildActColName(this.PluginHelper.getActColumnName("receivedFrom")),
                Helper.buildActColName(this.PluginHelper.getActColumnName("clientName")),
                Helper.buildActColName(this.PluginHelper.getActColumnName("lastReceived")),
                Helper.buildActColName(this.PluginHelper.getActColumnName("closingID")),
            });
        }

        private void DataView_RowStyle(
             object sender,
            DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            
        }

        /// <summary>
        /// Button state is updated only when the grid gains focus, from the selection count at that
        /// moment.
        /// </summary>
        private void DataView_GotFocus(object sender, EventArgs e)
        {
            this.ExportButton.Enabled = (this.DataView.SelectedRowsCount > 0);
            this.DeleteButton.Enabled = (this.DataView.SelectedRowsCount > 0);
        }

        private void DataView_DoubleClick(object sender, EventArgs e)
        { 
            goto_drop();
        }

        /// <summary>
        /// Double-clicking a row opens the path stored in that record's fromEmail field.
        /// </summary>
        private void goto_drop()
        {
            if (this.DataView.GetFocusedRow() == null)
            {
                 return;
            }

            try
            {
                // RowID is round-tripped through a string into a Guid, then the entity is fetched
                // again so the current field value is used.
                Guid[] ids = { new Guid(Helper.makeString(this.DataView.GetRowCellValue(this.DataView.FocusedRowHandle, "RowID"))) };
                string path = Helper.makeString(this.EntityManager.GetCustomEntities(null, ids)[0].Fields["fromEmail", FieldNameType.DisplayName], "");
                // An empty "fromEmail" field means there is nothing to open, so the user is told
                // instead of passing an empty path to Process.Start.
                if (string.Equals(path, ""))
                {
                    MessageBox.Show("Invalid id!", AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // Process.Start hands the path to the shell, which opens it with whatever program
                // is associated with it.
                Process.Start(path);
            }
            catch (Exception ex)
            {
                if (Helper.write_log(Dashboard_OutlookDrop.TraceSwitch))
                {
                    Helper.add_logtext("Error when started from grid: " + Helper.makeString(ex), Helper.selectLogType(Dashboard_OutlookDrop.TraceSwitch), TraceLevel.Error);
                }
            } 
        }

        /// <summary>
        /// Runs only with a logged-on session and a loaded entity manager; otherwise the grid is
        /// left as it is.
        /// </summary>
        private void fillGrid()
        {
            try
            {
                if ((this.Application != null) && (this.Application.ActFramework.IsLoggedOn) && (this.EntityManager != null))
                {
                    // Clear the data from the data set
                    if (Data != null)
                    {
                        Data.Rows.Clear();
                    }

                    // Insurance is queried first and assigns Data directly, so it discards the
                    // rows cleared above rather than merging.
                    if (ShowInsurance)
                    {
                        DataReturn res = ACCESS.go(this.PluginHelper, selectFormType(EntityType.Insurance));
                        if (res.inError())
                        {
                            // Any failing query shows its message and stops the fill, so later
                            // categories are not queried and the data source is not re-bound.
                            MessageBox.Show(res.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }

                        Data = res.getDataSet();
                    }
                    // The other three categories merge into Data when it exists; for example, with
                    // Residence and InsuranceBuild checked, the Residence result creates Data and
                    // the InsuranceBuild result is merged into it.
                    if (ShowResidence)
                    {
                        DataReturn res = ACCESS.go(this.PluginHelper, selectFormType(EntityType.Residence));
                        if (res.inError())
                        {
                            MessageBox.Show(res.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }

                        if (Data == null)
                        {
                            Data = res.getDataSet();
                        }
                        else
                        {
                            Data.Merge(res.getDataSet());
                        }
                    }
                    if (ShowResidenceBuild)
                    {
                        DataReturn res = ACCESS.go(this.PluginHelper, selectFormType(EntityType.ResidenceBuild));
                        if (res.inError())
                        {
                            MessageBox.Show(res.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }

                        if (Data == null)
                        {
                            Data = res.getDataSet();
                        }
                        else
                        {
                            Data.Merge(res.getDataSet());
                        }
                    }
                    if (ShowInsuranceBuild)
                    {
                        DataReturn res = ACCESS.go(this.PluginHelper, selectFormType(EntityType.InsuranceBuild));
                        if (res.inError())
                        {
                            MessageBox.Show(res.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }

                        if (Data == null)
                        {
                            Data = res.getDataSet();
                        }
                        else
                        {
                            Data.Merge(res.getDataSet());
                        }
                    }

                    // nema rows
                    if (Data == null)
                    {
                        return;
                    }

                    // Set bound data
                    this.Grid.DataSource = Data;

                    // Columns are configured by field name and assume every query returns these
                    // columns; a missing one fails here and is logged by the catch below.
                    if (this.DataView.Columns.Count > 0)
                    {
                        this.DataView.Columns.ColumnByFieldName("RowID").Visible = false;
                        this.DataView.Columns.ColumnByFieldName("InsuranceOrResidence").Caption = "Residence or Insurance";
                        this.DataView.Columns.ColumnByFieldName("InsuranceOrResidence").Visible = false;
                        this.DataView.Columns.ColumnByFieldName("IsNew").Visible = false;
                        this.DataView.Columns.ColumnByFieldName("fromEmail").Visible = false;
                        this.DataView.Columns.ColumnByFieldName("lastReceived").Visible = false;
                        this.DataView.Columns.ColumnByFieldName("WebObjectID").Visible = false;
                        // carrierExists gets a caption but is then hidden, as is the category
                        // column.
                        this.DataView.Columns.ColumnByFieldName("carrierExists").Caption = "Drop Uniqe ID";
                        this.DataView.Columns.ColumnByFieldName("carrierExists").Visible = false;
                        this.DataView.Columns.ColumnByFieldName("uid").Caption = "Loan Number";
                        this.DataView.Columns.ColumnByFieldName("uid").DisplayFormat.FormatString = "g";
                        // Rows are sorted by uid in descending order, shown with the caption Loan
                        // Number.
                        this.DataView.Columns.ColumnByFieldName("uid").SortIndex = 0;
                        this.DataView.Columns.ColumnByFieldName("uid").SortOrder = ColumnSortOrder.Descending;
                        this.DataView.BestFitColumns();
                    }
                }
            }
            catch (Exception ex)
            {
                if (Helper.write_log(Dashboard_OutlookDrop.TraceSwitch))
                {
                    Helper.add_logtext("Error in grid refresh: " + Helper.makeString(ex), Helper.selectLogType(Dashboard_OutlookDrop.TraceSwitch), TraceLevel.Error);
                }
            } 
        }

        /// <summary>
        /// The four CheckedChanged handlers follow one pattern: store the state under the box's
        /// Tag, update the matching flag, and reload unless Connected is still restoring settings.
        /// </summary>
        private void ResidenceBuildCheck_CheckedChanged(object sender, EventArgs e)
        {
            this.ShowResidenceBuild = set_params(this.ResidenceBuildCheck);
            if (!IsLoading)
            {
                reloadGrid();
            }
        }

        private void ResidenceCheck_CheckedChanged(object sender, EventArgs e)
        {
            this.ShowResidence = set_params(this.ResidenceCheck);
            if (!IsLoading)
            {
                reloadGrid();
            }
        }

        private void InsuranceBuildCheck_CheckedChanged(object sender, EventArgs e)
        {
            this.ShowInsuranceBuild = set_params(this.InsuranceBuildCheck);
            if (!IsLoading)
            {
                reloadGrid();
            }
        }

        private void InsuranceCheck_CheckedChanged(object sender, EventArgs e)
        {
            this.ShowInsurance = set_params(this.InsuranceCheck);
            if (!IsLoading)
            {
                reloadGrid();
            }
        }

        private bool set_params(CheckEdit checkBox)
        {
            // Saves under the Tag as the key, the same key get_params reads on the next connect.
            Registry.SetRegistry(Helper.makeString(checkBox.Tag), checkBox.Checked.ToString());
            return checkBox.Checked;
        }

        /// <summary>
        /// Reads the stored text under the box's Tag, with "False" when absent; setting Checked
        /// here fires the CheckedChanged handler.
        /// </summary>
        private bool get_params(CheckEdit checkBox)
        {
            // Parser.GetBoolValue falls back to false for text it cannot parse.
            bool isChecked = Parser.GetBoolValue(Registry.GetRegistry(Helper.makeString(checkBox.Tag), "False"), false);
            checkBox.Checked = isChecked;
            return isChecked;
        }

        /// <summary>
        /// Exports the grid as the view shows it, not the raw Data table, then opens the written
        /// file.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            // The filter lists only .xlsx, but a typed name with another extension is still
            // accepted.
            saveDialog.Filter = "Excel Output| *.xlsx";
            if (DialogResult.Cancel == saveDialog.ShowDialog())
            {
                return;
            }

            // Print styles are turned off and columns are refitted before the export.
            this.DataView.OptionsPrint.UsePrintStyles = false;
            this.DataView.BestFitColumns();

            try
            {
                if (Helper.makeString(Path.GetExtension(saveDialog.FileName)).ToLower().Equals(".xlsx"))
                {
                    this.DataView.ExportToXlsx(saveDialog.FileName);
                }
                else
                {
                    // Any extension other than .xlsx, compared case-insensitively, is written in
                    // the older xls format.
                    this.DataView.ExportToXls(saveDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Reached only when the export did not throw, so the file exists when the shell opens
            // it.
            Process.Start(Helper.makeString(saveDialog.FileName));
        }

        #endregion
    }
}
