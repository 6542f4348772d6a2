/*
 * Shows the Outlook e-mails and files stored as custom sub-entities of the current Act!
 * opportunity, and lets the user drop Outlook items onto the grid to add more. A drop writes each
 * item's bytes into an attachments folder under the data server's home, records its path in a new
 * sub-entity, and then RefreshAttachments rebuilds FileTable from the sub-entities and binds it to
 * the grid. The constructor sets up preferences, SavePath and FileTable before any refresh can use
 * them. Host events trigger refreshes, layout refreshes or preference reloads; double-click opens
 * the stored path, and Delete removes the focused row's entity after a confirmation.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

using Act;
using Act.Shared;

using Act.Framework.Opportunities;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;


using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;
using Act.UI;
using Act.UI.TabPage;
using Act.UI.LayoutDesigner;

namespace RENROZA.OutlookDrop.Controls
{
    [Act.Shared.Diagnostics.TraceCategory(Act.Shared.Diagnostics.TraceCategory.ActUiPlugins)]
    public sealed partial class OutlookDropTabOpps : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Filter string in the file dialog format: each entry is a label followed by its patterns
        /// after a '|', with ';' between the patterns of one entry.
        /// </summary>
        internal const string FILE_DIALOG_FILTER = "All Files (*.*)|*.*"
                                                   + "|Word Files (*.doc, *.docx, *.rtf)|*.doc;*.docx;*.rtf"
                                                   + "|Excel Files (*.xls, *.xlsx, *.xlc, *.xlcx, *.xlw, *.xlwx)|*.xls;*.xlsx;*.xlc;*.xlcx;*.xlw;*.xlwx"
                                                   + "|Powerpoint Files (*.ppg, *.ppgx, *.pps, *.ppx, *.ppt, *.pptx, *.ppz, *.ppzx)|*.ppg;*.ppgx;*.pps;*.ppx;*.ppt;*.pptx;*.ppz;*.ppzx"
                                                   + "|Text Files (*.txt)|*.txt"
                                                   + "|Graphic Files (*.bmp, *.gif, *.jpg, *.png)|*.bmp;*.gif;*.jpg;*.png";


        internal ActApplication HostApplication;
        /// <summary>
        /// Reads, creates and deletes the CSE_CLASS rows attached to opportunities; every refresh,
        /// open, delete and drop goes through it.
        /// </summary>
        internal CustomSubEntityManager<CSE_CLASS> EntityManager;
        /// <summary>
        /// Backing field for CurrentTraceSwitch, created on first use and shared by all instances.
        /// </summary>
        internal static Act.Shared.Diagnostics.TraceSwitch TraceSwitchValue;
        /// <summary>
        /// Opportunity whose sub-entities RefreshAttachments last loaded.
        /// </summary>
        internal Act.Framework.MutableEntities.MutableEntity CurrentEntity;
        internal ACTPluginHelper PluginHelper;
        internal System.Windows.Forms.DataGridViewCellStyle CellStyle;
        /// <summary>
        /// Folder that dropped files are written to; set once by InitializeSavePath and has no
        /// trailing separator.
        /// </summary>
        internal string SavePath;
        /// <summary>
        /// Set in the Load handler; used after a drop to bring this control's tab page to the
        /// front.
        /// </summary>
        internal ActTabControl ParentTabControl;
        internal SQL.SQLFunctions Database;
        internal bool IsBusy;
        /// <summary>
        /// True until Load runs; while true, a panel change does not reload preferences, since the
        /// constructor has just loaded them.
        /// </summary>
        internal bool IsInitialLoad;
        internal string OutlookPath;
        /// <summary>
        /// Result of InitializeOutlook: false when the shared folder setting is empty, the folder
        /// is missing or the reader could not be created.
        /// </summary>
        internal bool OutlookAvailable;
        internal RENROZA.OutlookDrop.Outlook.MessageReader OutlookConnection;
        internal RENROZA.OutlookDrop.Preferences.Prefs UserPrefs;
        internal OpportunityList Opportunities;
        internal Opportunity ChangedOpportunity;
        internal Opportunity SelectedOpportunity;
        /// <summary>
        /// Reset to empty at the end of every drop.
        /// </summary>
        internal string LastDropTarget;
        /// <summary>
        /// Built by CreateFileTable and refilled by RefreshAttachments; it is what the grid
        /// displays.
        /// </summary>
        internal System.Data.DataTable FileTable;
        internal System.ComponentModel.IContainer Components;
        internal Panel ButtonPanel;
        internal BindingSource FilesBindingSource;
        internal DevExpress.XtraGrid.GridControl FilesGrid;
        internal GridView FilesGridView;
        internal DevExpress.LookAndFeel.DefaultLookAndFeel LookAndFeel;
        internal Panel GridPanel;
        internal DevExpress.XtraEditors.SimpleButton PreferencesButton;
        internal DevExpress.XtraEditors.SimpleButton DeleteButton;


        /// <summary>
        /// The handlers are attached before the load steps below, and InitializeComponent runs
        /// before any of them because they and RefreshAttachments use the grid, view and buttons it
        /// creates.
        /// </summary>
        public OutlookDropTabOpps(ActApplication actApplication, CustomSubEntityManager<CSE_CLASS> managerOutlookDrop, RENROZA.OutlookDrop.Common.ACTPluginHelper actPluginhelper)
        {
            this.CellStyle = new DataGridViewCellStyle();
            this.UserPrefs = new RENROZA.OutlookDrop.Preferences.Prefs();
            this.LastDropTarget = "";
            this.IsInitialLoad = true;
            this.InitializeComponent();
            this.CellStyle.Format = "";
            this.HostApplication = actApplication;
            this.EntityManager = managerOutlookDrop;
            this.PluginHelper = actPluginhelper;

            this.HostApplication.AfterLogIn += new System.EventHandler(this.HostApplication_AfterLogIn);
            this.HostApplication.AfterLogOut += new System.EventHandler(this.HostApplication_AfterLogOut);
            this.VisibleChanged += new System.EventHandler(this.OutlookDropTabOpps_VisibleChanged);
            this.HostApplication.AfterDeveloperLogin += new System.EventHandler(this.HostApplication_AfterDeveloperLogin);

            this.HostApplication.ApplicationState.AfterImportLayout += new ActApplicationState.LayoutChangeHandler(this.OpsHandleCurrentLayoutChanged);
            this.HostApplication.ApplicationState.AfterResetLayout += new ActApplicationState.LayoutChangeHandler(this.OpsHandleNewLayout);
            this.HostApplication.OnActivePanelChange += new Act.UI.ProxyClasses.ActivePanelChange(this.HostApplication_ActivePanelChange);

            // Preferences, save folder and table are prepared in this order; the grid itself is
            // filled later, on login or when the control becomes visible.
            this.LoadPreferences();
            this.InitializeSavePath();
            this.CreateFileTable();
            // A failure here only clears OutlookAvailable; construction still completes.
            this.OutlookAvailable = this.InitializeOutlook();
        }

        /// <summary>
        /// Replaces UserPrefs with what LoadFromRegistry returns; runs at construction, after the
        /// preferences dialog is accepted, and on one panel change once the control has loaded.
        /// </summary>
        private void LoadPreferences()
        {
            this.UserPrefs = this.UserPrefs.LoadFromRegistry();
        }

        /// <summary>
        /// The folder is the HKLM setting plus "OutlookDrop": a value of "D:\Data" or "D:\Data\"
        /// both give "D:\Data\OutlookDrop". An empty setting or a missing folder returns false
        /// silently; only a throwing MessageReader constructor shows a message.
        /// </summary>
        private bool InitializeOutlook()
        {
            this.OutlookPath = RENROZA.OutlookDrop.Common.Utils.Registry.GetRegistryHKLM(@"Software\Contoso\Services", "ACTDatafoldershared", "");
            if (this.OutlookPath == "")
            {
                return false;
            }

            if (!this.OutlookPath.EndsWith(@"\")) this.OutlookPath = this.OutlookPath + @"\";
            this.OutlookPath = this.OutlookPath + @"OutlookDrop";
            if (!System.IO.Directory.Exists(this.OutlookPath)) return false;

            try
            {
                this.OutlookConnection = new RENROZA.OutlookDrop.Outlook.MessageReader(this.OutlookPath);
            }
            catch (System.Exception)
            {
                MessageBox.Show("An error has occurred while generating Outlook object", RENROZA.OutlookDrop.Common.AppInfo.AppnameShort, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        private void HostApplication_ActivePanelChange(string panelName)
        {
            // Only the "OLDefaultLayouts" panel acts; every other panel name is ignored.
            switch (panelName)
            {
                case "OLDefaultLayouts":
                    if (!this.IsInitialLoad) { this.LoadPreferences(); }
                    break;
            }
        }

        private void HostApplication_AfterLogOut(object sender, EventArgs e)
        {
            // The current opportunity list is captured at logout so that its inserts and deletes
            // are tracked. Each handler is removed before it is added, so repeated logouts attach
            // it once.
            this.Opportunities = this.HostApplication.ApplicationState.CurrentOpportunityList;
            this.Opportunities.AfterInsert -= new Act.Shared.Collections.DataListChangeEventHandler(this.Opportunities_AfterInsert);
            this.Opportunities.AfterInsert += new Act.Shared.Collections.DataListChangeEventHandler(this.Opportunities_AfterInsert);
            this.Opportunities.AfterDelete -= new Act.Shared.Collections.DataListChangeEventHandler(this.Opportunities_AfterDelete);
            this.Opportunities.AfterDelete += new Act.Shared.Collections.DataListChangeEventHandler(this.Opportunities_AfterDelete);
        }

        /// <summary>
        /// Keeps the removed item and re-reads the application's current opportunity list.
        /// </summary>
        private void Opportunities_AfterDelete(object sender, DataListChangeEventArgs e)
        {
            this.SelectedOpportunity = (Opportunity)e.Item;
            this.Opportunities = this.HostApplication.ApplicationState.CurrentOpportunityList;
        }

        /// <summary>
        /// Remembers the inserted opportunity and waits for its first update.
        /// </summary>
        private void Opportunities_AfterInsert(object sender, DataListChangeEventArgs e)
        {
            this.ChangedOpportunity = (Opportunity)e.Item;
            this.ChangedOpportunity.AfterUpdate += new MutableEntity.UpdatedEventHandler(this.ChangedOpportunity_AfterUpdate);
        }

        /// <summary>
        /// On that update it re-reads the current list and detaches itself, so each subscription
        /// fires once.
        /// </summary>
        private void ChangedOpportunity_AfterUpdate()
        {
            this.Opportunities = this.HostApplication.ApplicationState.CurrentOpportunityList;
            this.ChangedOpportunity.AfterUpdate -= new MutableEntity.UpdatedEventHandler(this.ChangedOpportunity_AfterUpdate);
        }

        /// <summary>
        /// The home path passes through Utils.strLetters and gets "\attachments": a result of
        /// "C:\Home" becomes "C:\Home\attachments". The folder is created if it does not yet exist
        /// on the network.
        /// </summary>
        private void InitializeSavePath()
        {
            this.SavePath = Utils.strLetters(
                Act.Framework.Global.Settings.DataServerPhysicalHome);

            if (!this.SavePath.EndsWith(@"\")) this.SavePath = this.SavePath + @"\";
            this.SavePath = this.SavePath + @"attachments";

            if (!Utils.DoesFolderExistOnCurrentNetwork(this.SavePath))
            {
                Utils.CreateFolderOnCurrentNetwork(this.SavePath);
            }
        }

        /// <summary>
        /// Column names must match the strings RefreshAttachments uses for rows and grid columns,
        /// since both look columns up by name.
        /// </summary>
        private void CreateFileTable()
        {
            this.FileTable = new System.Data.DataTable();
            this.FileTable.Columns.Add("OPP_ID");
            this.FileTable.Columns.Add("OD_D_FUB");
            this.FileTable.Columns.Add("OD_T_ATTACH");
            this.FileTable.Columns.Add("OD_T_SUBJECT");
            // The DateTime type is set right after the column is added, while the table has no
            // rows. A DataColumn's type cannot be changed once it holds data.
            this.FileTable.Columns["OD_T_SUBJECT"].DataType = System.Type.GetType("System.DateTime");
            this.FileTable.Columns.Add("OD_C_TYPE");
            // Holds the drop time written by AddEmailToActHistory, so the grid can sort on it as a
            // date and show it with the short date format.
            this.FileTable.Columns["OD_C_TYPE"].DataType = System.Type.GetType("System.DateTime");
            this.FileTable.Columns.Add("OD_T_TO");
            this.FileTable.Columns.Add("OD_T_CC");
            this.FileTable.Columns.Add("OD_T_FROM");
            this.FileTable.Columns.Add("OD_T_SENDER");
            this.FileTable.Columns.Add("OD_M_BODY");
            this.FileTable.Columns.Add("OD_M_TRACKER");
        }

        /// <summary>
        /// The cast expects this control to sit in a tab page whose parent is an ActTabControl; any
        /// other hosting throws here.
        /// </summary>
        private void OutlookDropTabOpps_Load(object sender, EventArgs e)
        {
            this.ParentTabControl = (ActTabControl)this.Parent.Parent;
            this.IsInitialLoad = false;
        }

        private void HostApplication_AfterLogIn(object sender, EventArgs e)
        {
            this.RefreshAttachments();
        }

        /// <summary>
        /// Creates the grid and view only where they are null; existing instances are kept as they
        /// are.
        /// </summary>
        private void OpsHandleNewLayout(LayoutFileInfo layoutInfo)
        {
            if (this.FilesGrid == null) this.FilesGrid = new GridControl();
            if (this.FilesGridView == null) this.FilesGridView = new GridView();
        }

        private void OpsHandleCurrentLayoutChanged(LayoutFileInfo layoutInfo)
        {
            // Only a default layout import refreshes the grid; other layout types are ignored.
            if (layoutInfo.layoutType == LayoutType.DefaultLayout)
            {
                this.FilesGrid.RefreshDataSource();
                this.FilesGridView.RefreshData();
            }
        }

        /// <summary>
        /// Runs at most once: it detaches itself and the visibility handler, so after a developer
        /// login showing the control no longer refreshes the grid.
        /// </summary>
        private void HostApplication_AfterDeveloperLogin(object sender, EventArgs e)
        {
            this.HostApplication.AfterDeveloperLogin -= new System.EventHandler(this.HostApplication_AfterDeveloperLogin);

            this.VisibleChanged -= new System.EventHandler(this.OutlookDropTabOpps_VisibleChanged);
        }

        private void OutlookDropTabOpps_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.RefreshAttachments();
            }
        }

        /// <summary>
        /// Does nothing unless a user is logged on and there is a current opportunity and an entity
        /// manager. Sub-entities are fetched in ascending OD_D_FUB order, copied into FileTable one
        /// row each, and the grid then re-sorts on OD_C_TYPE. Any exception is only traced, so the
        /// user sees no error.
        /// </summary>
        private void RefreshAttachments()
        {
            try
            {
                if (this.HostApplication != null && this.HostApplication.ActFramework.IsLoggedOn)
                {
                    this.CurrentEntity = this.HostApplication.ApplicationState.CurrentOpportunity;
                    if (this.CurrentEntity != null && this.EntityManager != null)
                    {
                        CustomEntityFieldDescriptor sortField = null;
                        try
                        {
                            // If the sort field cannot be found, whether the lookup throws or
                            // returns null, the refresh ends and the grid keeps its previous rows.
                            sortField = this.EntityManager.GetCustomEntityFieldDescriptor("OD_D_FUB", FieldNameType.ObjectEngine);
                        }
                        catch
                        {
                            return;
                        }
                        if (sortField == null)
                        {
                            return;
                        }

                        SortCriteria[] sortCriteria = new SortCriteria[] { new SortCriteria(sortField, ListSortDirection.Ascending) };
                        CustomEntityList<CSE_CLASS> entities = this.EntityManager.GetSubEntities(this.CurrentEntity, sortCriteria);

                        // Old rows are removed so the table shows only the current opportunity's
                        // entities.
                        this.FileTable.Clear();
                        for (int i = 0; i < entities.Count; i++)
                        {
                            System.Data.DataRow row = this.FileTable.NewRow();
                            row["OPP_ID"] = entities[i].ID;
                            row["OD_D_FUB"] = entities[i].Name;
                            row["OD_T_SUBJECT"] = entities[i].Created;
                            row["OD_T_ATTACH"] = entities[i].Fields["OD_T_ATTACH", FieldNameType.ObjectEngine];
                            row["OD_C_TYPE"] = entities[i].Fields["OD_C_TYPE", FieldNameType.ObjectEngine];
                            row["OD_T_TO"] = entities[i].Fields["OD_T_TO", FieldNameType.ObjectEngine];
                            row["OD_T_CC"] = entities[i].Fields["OD_T_CC", FieldNameType.ObjectEngine];
                            row["OD_T_FROM"] = entities[i].Fields["OD_T_FROM", FieldNameType.ObjectEngine];
                            row["OD_T_SENDER"] = entities[i].Fields["OD_T_SENDER", FieldNameType.ObjectEngine];
                            row["OD_M_TRACKER"] = entities[i].Fields["OD_M_TRACKER", FieldNameType.ObjectEngine];
                            row["OD_M_BODY"] = entities[i].Fields["OD_M_BODY", FieldNameType.ObjectEngine];
                            this.FileTable.Rows.Add(row);
                            // Marks the added row as unchanged, so the table carries no pending
                            // changes.
                            this.FileTable.AcceptChanges();
                        }

                        this.FilesGrid.DataSource = this.FileTable;
                        this.FilesBindingSource.DataSource = entities;
                        // Run directly so the Delete button follows the new row count; it is
                        // disabled when the list is empty.
                        this.FilesGridView_RowCountChanged(null, null);

                        // Column settings are applied only once the view has generated columns
                        // from FileTable.
                        if (this.FilesGridView.Columns.Count > 0)
                        {
                            this.FilesGridView.Columns["OPP_ID"].Visible = false;
                            this.FilesGridView.Columns["OD_T_ATTACH"].Caption = "OD_T_ATTACH";
                            this.FilesGridView.Columns["OD_T_ATTACH"].Visible = false;
                            this.FilesGridView.Columns["OD_T_SUBJECT"].Caption = "Subject";
                            this.FilesGridView.Columns["OD_T_SUBJECT"].Visible = false;
                            this.FilesGridView.Columns["OD_T_TO"].Caption = "To";
                            this.FilesGridView.Columns["OD_T_TO"].Visible = false;
                            this.FilesGridView.Columns["OD_M_BODY"].Visible = false;
                            this.FilesGridView.Columns["OD_C_TYPE"].Caption = "Type";
                            this.FilesGridView.Columns["OD_C_TYPE"].DisplayFormat.FormatString = "d";
                            // Newest drop first: an item dropped on a later day is listed above
                            // one from an earlier day, shown as a short date.
                            this.FilesGridView.Columns["OD_C_TYPE"].SortIndex = 0;
                            this.FilesGridView.Columns["OD_C_TYPE"].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                            this.FilesGridView.BestFitColumns();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are written only when the switch allows the error level.
                if (OutlookDropTabOpps.CurrentTraceSwitch.TraceError)
                {
                    Act.Shared.Diagnostics.Trace.WriteLine("Error loading emails : " + ex.ToString(), OutlookDropTabOpps.CurrentTraceSwitch.DisplayName, TraceLevel.Error);
                }
            }
        }

        /// <summary>
        /// Returns true unless the estimated close date equals the minimum DateTime value and
        /// Update then throws; in that case the error text is shown and false is returned.
        /// </summary>
        private bool BeforeNewOpportunitySaveActions(Opportunity opportunity)
        {
            if (opportunity.EstimatedCloseDate == System.DateTime.Parse("01/01/0001 00:00:00"))
            {
                try
                {
                    opportunity.Update();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, RENROZA.OutlookDrop.Common.AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Created on first read and then reused for every trace check in this class.
        /// </summary>
        private static Act.Shared.Diagnostics.TraceSwitch CurrentTraceSwitch
        {
            get
            {
                if (OutlookDropTabOpps.TraceSwitchValue == null)
                {
                    OutlookDropTabOpps.TraceSwitchValue = new Act.Shared.Diagnostics.TraceSwitch(typeof(OutlookDropTabOpps));
                }
                return OutlookDropTabOpps.TraceSwitchValue;
            }
        }



        private void FilesGridView_RowCountChanged(object sender, EventArgs e)
        {
            // Delete is enabled only while the view has at least one data row.
            this.DeleteButton.Enabled = (this.FilesGridView.DataRowCount > 0);
        }

        private void FilesGridView_DoubleClick(object sender, EventArgs e)
        {
            this.GotoAttachments();
        }

        /// <summary>
        /// The focused row's OPP_ID holds the sub-entity's ID; the entity is re-read by that ID and
        /// its stored path is passed to Process.Start, which opens it with the shell's default
        /// program for that file type. A bad ID, a missing entity or a failing start is only
        /// traced.
        /// </summary>
        private void GotoAttachments()
        {
            // No focused row, as in an empty grid, means nothing to open.
            if (this.FilesGridView.GetFocusedRow() == null)
            {
                return;
            }

            try
            {
                Guid[] guids = new Guid[] { new Guid(this.FilesGridView.GetFocusedRowCellValue("OPP_ID").ToString()) };
                CustomEntityList<CSE_CLASS> oList = this.EntityManager.GetCustomEntities(null, guids);

                string filePath = RENROZA.OutlookDrop.Common.Utils.Parser.GetStringValue(oList[0].Fields["OD_T_ATTACH", FieldNameType.ObjectEngine], "");

                // An empty stored path stops here with a message instead of starting a process.
                if (filePath == "")
                {
                    MessageBox.Show("This is supposed to be an Opportunity record, but couldn't get Account Code.", RENROZA.OutlookDrop.Common.AppInfo.AppnameShort, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                    return;
                }

                Process.Start(filePath);
            }
            catch (System.Exception ex)
            {
                if (OutlookDropTabOpps.CurrentTraceSwitch.TraceError)
                {
                    Act.Shared.Diagnostics.Trace.WriteLine("Error opening Opportunity : " + ex.ToString(), OutlookDropTabOpps.CurrentTraceSwitch.DisplayName, TraceLevel.Error);
                }
            }
        }

        /// <summary>
        /// The confirmation shows the entity's Created value and OD_T_TO field, falling back to
        /// "Untitled Email" when OD_T_TO is empty. No is the default button, so pressing Enter
        /// cancels. After a delete the grid is reloaded from the entity manager.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                object value = this.FilesGridView.GetFocusedRowCellValue("OPP_ID");
                // A null value means no focused row, so there is nothing to delete.
                if (value == null)
                {
                    return;
                }

                Guid[] guids = new Guid[] { new Guid(value.ToString()) };
                CustomEntityList<CSE_CLASS> oList = this.EntityManager.GetCustomEntities(null, guids);

                string actualFile = RENROZA.OutlookDrop.Common.Utils.Parser.GetStringValue(oList[0].Created, "");
                string actualMessage = RENROZA.OutlookDrop.Common.Utils.Parser.GetStringValue(oList[0].Fields["OD_T_TO", FieldNameType.ObjectEngine], "Untitled Email");
                string message = string.Format("{0} <{1}>?", actualFile, actualMessage);

                if (MessageBox.Show("Are you sure you wnat to delete this email: " + message, RENROZA.OutlookDrop.Common.AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    this.EntityManager.DeleteCustomEntity(oList[0]);

                    this.RefreshAttachments();
                }
            }
            catch (System.Exception ex)
            {
                if (OutlookDropTabOpps.CurrentTraceSwitch.TraceError)
                {
                    Act.Shared.Diagnostics.Trace.WriteLine("Error deleting email : " + ex.ToString(), OutlookDropTabOpps.CurrentTraceSwitch.DisplayName, TraceLevel.Error);
                }
            }
        }

        private void FilesGridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
        }

        /// <summary>
        /// The target is the application's current opportunity at the moment of the drop.
        /// </summary>
        private void OutlookDropTab_DragDrop(object sender, DragEventArgs e)
        {
            this.InsertAttachmentFromOutlook(e.Data, this.HostApplication.ApplicationState.CurrentOpportunity);
        }

        /// <summary>
        /// Outlook supplies the item names under "FileGroupDescriptorW" and their bytes under
        /// "FileContents", matched by index. A drop without names writes nothing and only resets
        /// LastDropTarget. Files are still written when there is no current opportunity, but no
        /// sub-entity is recorded for them.
        /// </summary>
        private void InsertAttachmentFromOutlook(IDataObject pDataObject, Opportunity currentOpportunity)
        {
            RENROZA.OutlookDrop.Outlook.OutlookDataObject dataObject = new RENROZA.OutlookDrop.Outlook.OutlookDataObject(pDataObject);
            string[] fileNames = (string[])dataObject.GetData("FileGroupDescriptorW");
            if (fileNames != null)
            {
                MemoryStream[] fileContents = (MemoryStream[])dataObject.GetData("FileContents");
                for (int i = 0; i < fileNames.Length; i++)
                {
                    string fileName = fileNames[i];
                    MemoryStream contents = fileContents[i];
                    // Only the file-name part of the dropped item's name is kept, so any folder
                    // part in it cannot place the file outside SavePath. A name already taken in
                    // the shared folder gets a number, e.g. "mail (1).msg", so no earlier file is
                    // overwritten.
                    string strFilePath = Parser.GetFreeFilePath(Path.GetFileName(fileName), name => Path.Combine(this.SavePath, name));

                    using (FileStream fstream = File.Create(strFilePath))
                    {
                        contents.WriteTo(fstream);
                        fstream.Close();
                    }

                    if (currentOpportunity != null)
                    {
                        this.AddEmailToActHistory(strFilePath, currentOpportunity);
                    }

                }

                // Reload the grid and switch to this control's tab so the new rows are visible.
                this.RefreshAttachments();
                this.ParentTabControl.SelectedTab = (TabPage)this.Parent;
            }

            this.LastDropTarget = "";
        }

        /// <summary>
        /// Records the saved e-mail under the opportunity: one row named after the file, with its
        /// path, its name and the time it was dropped, which RefreshAttachments reads back.
        /// </summary>
        private void AddEmailToActHistory(string strFilePath, Opportunity opportunity)
        {
            CSE_CLASS email = this.EntityManager.CreateCustomEntity(opportunity);
            email.Name = Path.GetFileName(strFilePath);
            email.Fields["OD_T_ATTACH", FieldNameType.ObjectEngine] = strFilePath;
            email.Fields["OD_D_FUB", FieldNameType.ObjectEngine] = Path.GetFileName(strFilePath);
            // Local time of the drop; the grid sorts on this column, newest first.
            email.Fields["OD_C_TYPE", FieldNameType.ObjectEngine] = System.DateTime.Now;
            // Nothing is saved until Update runs.
            email.Update();
        }

        private void OutlookDropTab_DragOver(object sender, DragEventArgs e)
        {
            // The effect is set only for data carrying "FileContents"; other drags keep the
            // default effect, so they cannot be dropped here.
            if (e.Data.GetDataPresent("FileContents"))
            {
                e.Effect = DragDropEffects.All;
            }
        }

        /// <summary>
        /// Shows the dialog modally and returns its EnteredText, however the dialog was closed.
        /// </summary>
        private string ShowInputDialog()
        {
            RENROZA.OutlookDrop.Forms.InputDialog inputDialog = new RENROZA.OutlookDrop.Forms.InputDialog();
            inputDialog.ShowDialog();
            return inputDialog.EnteredText;
        }

        private void PreferencesButton_Click(Object sender, EventArgs e)
        {
            using (RENROZA.OutlookDrop.Forms.Preferences_ACT pref = new RENROZA.OutlookDrop.Forms.Preferences_ACT(this.HostApplication.ActFramework, AppInfo.sharedC, this.PluginHelper.SecureLicense))
            {
                // Cancel leaves preferences as they are; any other result reloads them after the
                // dialog is disposed.
                if (DialogResult.Cancel == pref.ShowDialog()) return;
            }

            this.LoadPreferences();
        }

        protected override void Dispose(bool disposing)
        {
            // Components holds the binding source and look-and-feel component; the child controls
            // are disposed through the base class.
            if (disposing && (this.Components != null))
            {
                this.Components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout comes from resources keyed by the designer names such as "panel2" and
        /// "gridControl1", so those strings must keep matching the resource keys. The grid accepts
        /// drops and sends DragOver and DragDrop to the handlers above; the view is read-only with
        /// grouping turned off.
        /// </summary>
        private void InitializeComponent()
        {
            this.Components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlookDropTabOpps));
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.PreferencesButton = new DevExpress.XtraEditors.SimpleButton();
            this.DeleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.FilesBindingSource = new System.Windows.Forms.BindingSource(this.Components);
            this.FilesGrid = new DevExpress.XtraGrid.GridControl();
            this.FilesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.LookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.Components);
            this.GridPanel = new System.Windows.Forms.Panel();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FilesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FilesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FilesGridView)).BeginInit();
            this.GridPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.ButtonPanel.Controls.Add(this.PreferencesButton);
            this.ButtonPanel.Controls.Add(this.DeleteButton);
            resources.ApplyResources(this.ButtonPanel, "panel2");
            this.ButtonPanel.Name = "panel2";
            // 
            // simpleButtonPreferences
            // 
            resources.ApplyResources(this.PreferencesButton, "simpleButtonPreferences");
            this.PreferencesButton.Name = "simpleButtonPreferences";
            this.PreferencesButton.Click += new System.EventHandler(this.PreferencesButton_Click);
            // 
            // delete_button
            // 
            resources.ApplyResources(this.DeleteButton, "delete_button");
            this.DeleteButton.Name = "delete_button";
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // gridControl1
            // 
            this.FilesGrid.AllowDrop = true;
            resources.ApplyResources(this.FilesGrid, "gridControl1");
            this.FilesGrid.LookAndFeel.SkinName = "";
            this.FilesGrid.LookAndFeel.UseDefaultLookAndFeel = false;
            this.FilesGrid.MainView = this.FilesGridView;
            this.FilesGrid.Name = "gridControl1";
            this.FilesGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.FilesGridView});
            this.FilesGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.OutlookDropTab_DragDrop);
            this.FilesGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.OutlookDropTab_DragOver);
            // 
            // gridView1
            // 
            this.FilesGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.FilesGridView.GridControl = this.FilesGrid;
            this.FilesGridView.Name = "gridView1";
            this.FilesGridView.OptionsBehavior.Editable = false;
            this.FilesGridView.OptionsCustomization.AllowGroup = false;
            this.FilesGridView.OptionsView.ShowAutoFilterRow = false;
            this.FilesGridView.OptionsView.ShowGroupPanel = false;
            this.FilesGridView.OptionsView.ShowIndicator = false;
            this.FilesGridView.OptionsView.ShowPreview = true;
            this.FilesGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.FilesGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.FilesGridView_RowStyle);
            this.FilesGridView.DoubleClick += new System.EventHandler(this.FilesGridView_DoubleClick);
            this.FilesGridView.RowCountChanged += new System.EventHandler(this.FilesGridView_RowCountChanged);
            // 
            // defaultLookAndFeel1
            // 
            this.LookAndFeel.LookAndFeel.SkinName = "";
            // 
            // datagridviewPanel
            // 
            this.GridPanel.Controls.Add(this.FilesGrid);
            resources.ApplyResources(this.GridPanel, "datagridviewPanel");
            this.GridPanel.Name = "datagridviewPanel";
            // 
            // OutlookDropTabOpps
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GridPanel);
            this.Controls.Add(this.ButtonPanel);
            this.Name = "OutlookDropTabOpps";
            this.Load += new System.EventHandler(this.OutlookDropTabOpps_Load);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FilesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FilesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FilesGridView)).EndInit();
            this.GridPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
