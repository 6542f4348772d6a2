/*
 * Shows the files attached to the current contact in a grid on a contact tab, and lets the user
 * drop files onto the grid, open them and delete them. The constructor wires the host's events,
 * loads preferences, makes sure the attachment folder exists, builds the contactTable columns and
 * tries to start the message reader. LoadAttachments fetches the contact's custom sub-entity
 * records sorted by file name, copies their fields into contactTable and binds that table to the
 * grid. It runs when a layout loads, when the control becomes visible while that handler is still
 * attached, and after each delete or drop. Dropped files are written into the attachment folder,
 * and when a contact is current each one gets a new record through AddAttachment. OpenAttachment
 * later opens the saved path stored in that record.
 */
namespace RENROZA.OutlookDrop.Controls {
    using Act.Framework;
    using Act.Framework.Contacts;
    using Act.Framework.CustomEntities;
    using Act.Framework.MutableEntities;
    using Act.Shared.Collections;
    using Act.Shared.Diagnostics;
    using Act.UI;
    using Act.UI.LayoutDesigner;
    using Act.UI.TabPage;
    using Act.UI.Widgets;
    using DevExpress.Data;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Repository;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using RENROZA.OutlookDrop;
    using RENROZA.OutlookDrop.ACT;
    using RENROZA.OutlookDrop.Common;
    using RENROZA.OutlookDrop.Common.Utils;
    using RENROZA.OutlookDrop.Forms;
    using RENROZA.OutlookDrop.Outlook;
    using RENROZA.OutlookDrop.Preferences;
    
    [TraceCategory(TraceCategory.PlugInExtension)]
    public sealed partial class OutlookDropTabContacts : UserControl {
        
        /// <summary>
        /// Filter text in OpenFileDialog format: pairs of a display label and semicolon-separated
        /// patterns, joined by bars. The first pair matches every file.
        /// </summary>
        internal const string FileDialogFilter = "All Files (*.*)|*.*|Word Files (*.doc, *.docx, *.rtf)|*.doc;*.docx;*.rtf|Excel Files (*.xls, *.xlsx, *.xlc, *.xlcx, *.xlw, *.xlwx)|*.xls;*.xlsx;*.xlc;*.xlcx;*.xlw;*.xlwx|Powerpoint Files (*.ppg, *.ppgx, *.pps, *.ppx, *.ppt, *.pptx, *.ppz, *.ppzx)|*.ppg;*.ppgx;*.pps;*.ppx;*.ppt;*.pptx;*.ppz;*.ppzx|Text Files (*.txt)|*.txt|Graphic Files (*.bmp, *.gif, *.jpg, *.png)|*.bmp;*.gif;*.jpg;*.png";
        
        internal ActApplication application;
        
        /// <summary>
        /// Reads and writes the attachment records that hang under a contact. LoadAttachments,
        /// OpenAttachment, OnDeleteButtonClick and AddAttachment all go through it.
        /// </summary>
        internal Act.Framework.CustomEntities.CustomSubEntityManager<ACT.CSE_CLASS> subEntityManager;
        
        internal static Act.Shared.Diagnostics.TraceSwitch traceSwitch;
        
        /// <summary>
        /// The contact that LoadAttachments last read from the application state. Its sub-entities
        /// are the rows in the grid.
        /// </summary>
        internal Act.Framework.MutableEntities.MutableEntity outlookEntity;
        
        internal ACTPluginHelper pluginHelper;
        
        internal DataGridViewCellStyle gridCellStyle;
        
        /// <summary>
        /// The folder under the database's supplemental files folder where dropped files are saved.
        /// It ends with a separator, and the constructor creates the folder if it is missing.
        /// </summary>
        internal string attachmentFolderPath;
        
        /// <summary>
        /// Set in OnControlLoad to the grandparent of this control, so that AcceptDroppedFiles can
        /// bring this tab to the front. It stays null until Load has fired.
        /// </summary>
        internal ActTabControl tabControl;
        
        internal bool isLoaded;
        
        /// <summary>
        /// True from construction until Load fires. OnActivePanelChanged uses it to skip reloading
        /// preferences before the control has been shown.
        /// </summary>
        internal bool isFirstVisible;
        
        internal string outlookPath;
        
        /// <summary>
        /// Result of InitializeOutlook. It is false when the install path, the library file or the
        /// reader object could not be found or created.
        /// </summary>
        internal bool isOutlookReady;
        
        internal Outlook.MessageReader outlookSession;
        
        internal Prefs preferences;
        
        internal ContactList contactList;
        
        internal Contact updatedContact;
        
        internal Contact addedContact;
        
        /// <summary>
        /// Cleared to an empty string at construction and again at the end of every drop.
        /// </summary>
        internal string droppedFilePath;
        
        /// <summary>
        /// The grid's data source. Each row is a flat copy of one attachment record, and the
        /// Ordinal column holds the record ID that OpenAttachment and OnDeleteButtonClick turn back
        /// into a Guid.
        /// </summary>
        internal DataTable contactTable;
        
        internal IContainer components;
        
        internal Panel topPanel;
        
        internal BindingSource contactBindingSource;
        
        internal GridControl contactGrid;
        
        internal GridView contactGridView;
        
        internal DevExpress.LookAndFeel.DefaultLookAndFeel lookAndFeel;
        
        internal Panel bottomPanel;
        
        internal SimpleButton addButton;
        
        internal SimpleButton deleteButton;
        
        /// <summary>
        /// The order of the calls matters. InitializeComponent must create the grid and buttons
        /// before any handler can touch them. InitializeAttachmentFolder reads the database folder,
        /// so a database must already be open. CreateContactTable must run before the first
        /// LoadAttachments, which fills the table.
        /// </summary>
        public OutlookDropTabContacts(ActApplication actApplication, Act.Framework.CustomEntities.CustomSubEntityManager<ACT.CSE_CLASS> managerOutlookDrop, ACTPluginHelper actPluginhelper) {
            this.gridCellStyle = new DataGridViewCellStyle();
            this.preferences = new Prefs();
            this.droppedFilePath = "";
            this.isFirstVisible = true;
            this.InitializeComponent();
            // With NullValue set to null, an empty cell displays as blank instead of a default
            // placeholder.
            this.gridCellStyle.NullValue = null;
            this.application = actApplication;
            this.subEntityManager = managerOutlookDrop;
            this.pluginHelper = actPluginhelper;
            this.application.LayoutDesignerLayoutLoaded += new EventHandler(this.OnLayoutLoaded);
            this.application.LayoutDesignerDefaultLayoutLoaded += new EventHandler(this.OnDefaultLayoutLoaded);
            this.VisibleChanged += new EventHandler(this.OnVisibleChanged);
            this.application.Subscribe += new EventHandler(this.OnApplicationSubscribe);
            this.application.ApplicationState.LayoutChanged += new ActApplicationState.LayoutChangeHandler(this.OnLayoutChanged);
            this.application.ApplicationState.LayoutDefaultChanged += new ActApplicationState.LayoutChangeHandler(this.OnLayoutDefaultChanged);
            this.application.ActivePanelChanged += new Act.UI.ProxyClasses.ActivePanelChange(this.OnActivePanelChanged);
            this.LoadPreferences();
            this.InitializeAttachmentFolder();
            this.CreateContactTable();
            this.isOutlookReady = this.InitializeOutlook();
        }
        
        private void LoadPreferences() {
            // LoadFromRegistry returns a new settings object, which replaces the default one built
            // in the constructor.
            this.preferences = this.preferences.LoadFromRegistry();
        }
        
        private bool InitializeOutlook() {
            // Reads the install folder from a machine-wide registry value. The empty default means
            // that a missing key or value makes the method return false without touching the file
            // system.
            this.outlookPath = Registry.GetRegistryHKLM("SOFTWARE\\Northwind Software\\OutlookDrop2011 for ACT!\\Paths", "ExePath", "");
            if ((this.outlookPath == "")) {
                return false;
            }
            // The reader library is expected to sit inside the install folder. If the file is not
            // there, the method returns false before it tries to construct anything.
            this.outlookPath = System.IO.Path.Combine(this.outlookPath, "redemption.dll");
            if (!File.Exists(this.outlookPath)) {
                return false;
            }
            try {
                this.outlookSession = new Outlook.MessageReader(this.outlookPath);
            }
            catch (Exception) {
                // A failure to construct the reader is shown to the user but is not fatal. The
                // control still works for listing and opening files, with isOutlookReady left
                // false.
                MessageBox.Show("Unable to create Redemption object in OutlookDrop. This may not work.", RENROZA.OutlookDrop.Common.AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
        
        private void OnActivePanelChanged(string panelName) {
            if ((panelName != null)) {
                // Only the Contacts panel and its three sub-views reload preferences. Any other
                // panel name, or a null name, is ignored.
                if ((((panelName == "Contacts") 
                            || (panelName == "Contacts:Companies")) 
                            || (panelName == "Contacts:Attendees")) 
                            || (panelName == "Contacts:Opportunities")) {
                    // Preferences are reloaded here so that changes made elsewhere apply when the
                    // user comes back to a contact view. This is skipped until Load has cleared
                    // isFirstVisible.
                    if (!this.isFirstVisible) {
                        this.LoadPreferences();
                    }
                }
            }
        }
        
        private void OnDefaultLayoutLoaded(object sender, EventArgs e) {
            // Captures the contact list once the default layout has loaded and hooks its add and
            // delete notifications. A second load subscribes these handlers again on the list
            // returned at that time.
            this.contactList = this.application.ApplicationState.CurrentContactList;
            this.contactList.ItemAdded += new DataListChangeEventHandler(this.OnContactAdded);
            this.contactList.ItemDeleted += new DataListChangeEventHandler(this.OnContactDeleted);
        }
        
        private void OnContactDeleted(object sender, DataListChangeEventArgs e) {
            // Stores the removed contact in addedContact and refreshes contactList from the
            // application state.
            this.addedContact = ((Contact)(e.Item));
            this.contactList = this.application.ApplicationState.CurrentContactList;
        }
        
        private void OnContactAdded(object sender, DataListChangeEventArgs e) {
            // Keeps the new contact and waits for its first Updated event. OnContactUpdated then
            // detaches that handler again.
            this.updatedContact = ((Contact)(e.Item));
            this.updatedContact.Updated += new MutableEntity.UpdatedEventHandler(this.OnContactUpdated);
        }
        
        private void OnContactUpdated() {
            this.contactList = this.application.ApplicationState.CurrentContactList;
            // Removes the handler so that each added contact is tracked for only one update. Later
            // updates of the same contact are not seen.
            this.updatedContact.Updated -= new MutableEntity.UpdatedEventHandler(this.OnContactUpdated);
        }
        
        private void InitializeAttachmentFolder() {
            // Dereferences the open database. With no database open, construction fails here.
            this.attachmentFolderPath = this.application.ActFramework.Database.SupplementalFilesFolder.ToString();
            // The trailing separator keeps the value a folder path when it is later joined with
            // file names.
            this.attachmentFolderPath = System.IO.Path.Combine(this.attachmentFolderPath, "Attachments\\");
            if (!Directory.Exists(this.attachmentFolderPath)) {
                Directory.CreateDirectory(this.attachmentFolderPath);
            }
        }
        
        /// <summary>
        /// Columns added without a type default to string. The two date columns get DateTime here
        /// because a DataTable lets you change DataType only while the column holds no data, so
        /// this must happen before any row is added.
        /// </summary>
        private void CreateContactTable() {
            this.contactTable = new DataTable();
            this.contactTable.Columns.Add("Ordinal");
            this.contactTable.Columns.Add("Name");
            this.contactTable.Columns.Add("AttachmentSpecKey");
            this.contactTable.Columns.Add("Date Modified");
            this.contactTable.Columns["Date Modified"].DataType = typeof(DateTime);
            this.contactTable.Columns.Add("Data");
            this.contactTable.Columns["Data"].DataType = typeof(DateTime);
            this.contactTable.Columns.Add("FileName");
            this.contactTable.Columns.Add("AddedHistOnce");
            this.contactTable.Columns.Add("AddedAtchsOnce");
            this.contactTable.Columns.Add("AddedNotesOnce");
            this.contactTable.Columns.Add("Contact");
            this.contactTable.Columns.Add("Company");
        }
        
        private void OnControlLoad(object sender, EventArgs e) {
            // Assumes the control sits inside a tab page that itself sits inside an ActTabControl.
            // Any other parent chain throws an InvalidCastException here.
            this.tabControl = ((ActTabControl)(this.Parent.Parent));
            this.isFirstVisible = false;
        }
        
        private void OnLayoutLoaded(object sender, EventArgs e) {
            this.LoadAttachments("LayoutLoaded");
        }
        
        private void OnLayoutDefaultChanged(LayoutFileInfo layoutInfo) {
            // Rebuilds the grid and view objects if OnLayoutChanged disposed them. The new
            // instances are not linked to each other, not added to bottomPanel, and have no event
            // handlers.
            if ((this.contactGrid == null)) {
                this.contactGrid = new GridControl();
            }
            if ((this.contactGridView == null)) {
                this.contactGridView = new GridView();
            }
        }
        
        private void OnLayoutChanged(LayoutFileInfo layoutInfo) {
            // Only the menu layout type disposes the grid. Both fields are set to null so that
            // OnLayoutDefaultChanged can detect this and create new objects.
            if ((layoutInfo.layoutType == LayoutType.ACTMenu)) {
                this.contactGrid.Dispose();
                this.contactGridView.Dispose();
                this.contactGrid = null;
                this.contactGridView = null;
            }
        }
        
        private void OnApplicationSubscribe(object sender, EventArgs e) {
            // Runs once. It unhooks itself and the VisibleChanged reload, so after this the grid
            // refreshes only on layout load, delete or drop.
            this.application.Subscribe -= new EventHandler(this.OnApplicationSubscribe);
            this.VisibleChanged -= new EventHandler(this.OnVisibleChanged);
        }
        
        private void OnVisibleChanged(object sender, EventArgs e) {
            // Reloads only when the control becomes visible, not when it is hidden.
            if (this.Visible) {
                this.LoadAttachments("Loaded");
            }
        }
        
        /// <summary>
        /// Each failure path writes a log line and returns without touching the grid: no
        /// application, no open database, no current contact, no sub-entity manager, or no FileName
        /// field. Any exception in the rest of the method is caught and traced only when the class
        /// trace switch has TraceError enabled.
        /// </summary>
        private void LoadAttachments(string caller) {
            this.pluginHelper.Logger.WriteLog(false, ("Debug >> OutlookDropTabContacts.LoadAttachments. " + caller), false);
            try {
                if (((this.application != null) 
                            && this.application.ActFramework.IsDatabaseOpen())) {
                    this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.LoadAttachments. Getting Active Contact.", false);
                    this.outlookEntity = this.application.ApplicationState.CurrentContact;
                    if ((this.outlookEntity != null)) {
                        this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.LoadAttachments. Active Contact acquired.", false);
                        if ((this.subEntityManager != null)) {
                            CustomEntityFieldDescriptor fileNameField = null;
                            try {
                                // The FileName field is needed to sort the list. If the custom
                                // table has no such field, the method stops before the old rows
                                // are cleared, so the grid keeps its previous content.
                                fileNameField = this.subEntityManager.GetCustomField("FileName", FieldNameType.Expression);
                            }
                            catch (Exception exception) {
                                this.pluginHelper.Logger.WriteLog(true, ("Debug * OutlookDropTabContacts.LoadAttachments. " + exception.Message), false);
                                return;
                            }
                            if ((fileNameField == null)) {
                                this.pluginHelper.Logger.WriteLog(true, "Debug * OutlookDropTabContacts.LoadAttachments. Wrong Custom Table definition.", false);
                                return;
                            }
                            this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.LoadAttachments. Getting attachment list.", false);
                            SortCriteria[] sortCriteria = new SortCriteria[] {
                                    new SortCriteria(fileNameField, ListSortDirection.Ascending)};
                            CustomEntityList<ACT.CSE_CLASS> customentities = this.subEntityManager.GetSubEntities(this.outlookEntity, sortCriteria);
                            this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.LoadAttachments. Attachment list acquired.", false);
                            // Rows from the previous contact are removed before the new list is
                            // copied in. With zero attachments, the loop body never runs and the
                            // grid ends up empty.
                            this.contactTable.Rows.Clear();
                            this.pluginHelper.Logger.WriteLog(false, ("Debug >> OutlookDropTabContacts.LoadAttachments. Attachments count = " + customentities.Count.ToString()), false);
                            // Walks the list by index from 0 to Count - 1. For a Count of 3, num
                            // takes the values 0, 1 and 2.
                            int lastIndex = (customentities.Count - 1);
                            int num = 0;
                            while ((num <= lastIndex)) {
                                DataRow newRow = this.contactTable.NewRow();
                                newRow["Ordinal"] = customentities[num].ID;
                                newRow["Name"] = customentities[num].ToString();
                                // Date Modified and Data are DateTime columns, so each value
                                // copied into them must be convertible to DateTime. Otherwise the
                                // row assignment throws and the catch below ends the reload.
                                newRow["Date Modified"] = customentities[num].Edited;
                                newRow["AttachmentSpecKey"] = customentities[num].Fields["AttachmentSpecKey", FieldNameType.Expression];
                                newRow["Data"] = customentities[num].Fields["Data", FieldNameType.Expression];
                                newRow["FileName"] = customentities[num].Fields["FileName", FieldNameType.Expression];
                                newRow["AddedHistOnce"] = customentities[num].Fields["AddedHistOnce", FieldNameType.Expression];
                                newRow["AddedAtchsOnce"] = customentities[num].Fields["AddedAtchsOnce", FieldNameType.Expression];
                                newRow["AddedNotesOnce"] = customentities[num].Fields["AddedNotesOnce", FieldNameType.Expression];
                                newRow["Contact"] = customentities[num].Fields["Contact", FieldNameType.Expression];
                                newRow["Company"] = customentities[num].Fields["Company", FieldNameType.Expression];
                                this.contactTable.Rows.Add(newRow);
                                // Accepting changes after each row leaves every row in the
                                // Unchanged state, so the table reports no pending edits.
                                this.contactTable.AcceptChanges();
                                num = (num + 1);
                            }
                            this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.LoadAttachments. Loading datagrid.", false);
                            this.contactGrid.DataSource = this.contactTable;
                            this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.LoadAttachments. Assigning CSE list.", false);
                            // The binding source holds the live entity list, while the grid itself
                            // shows the flat contactTable copy.
                            this.contactBindingSource.DataSource = customentities;
                            this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.LoadAttachments. Performing other ops.", false);
                            // Called with null arguments only to refresh the delete button's
                            // enabled state for the new rows.
                            this.OnGridViewClick(null, null);
                            // Columns exist only after the data source has created them. The guard
                            // skips this setup when the grid has no columns.
                            if ((this.contactGridView.Columns.Count > 0)) {
                                this.contactGridView.Columns["Ordinal"].Visible = false;
                                this.contactGridView.Columns["AttachmentSpecKey"].Caption = "AttachmentSpecKey";
                                this.contactGridView.Columns["AttachmentSpecKey"].Visible = false;
                                this.contactGridView.Columns["Date Modified"].Caption = "Date Created";
                                this.contactGridView.Columns["Date Modified"].Visible = false;
                                this.contactGridView.Columns["FileName"].Caption = "File Name";
                                this.contactGridView.Columns["FileName"].Visible = false;
                                this.contactGridView.Columns["Company"].Visible = false;
                                this.contactGridView.Columns["Data"].Caption = "File Size";
                                if ((this.contactGridView.Columns["Data"].ColumnEdit != null)) {
                                    this.contactGridView.Columns["Data"].ColumnEdit.NullText = "Unknown";
                                }
                                // Data holds the time each file was dropped, as written by
                                // AddAttachment. Sorting it descending puts the newest drop first:
                                // a drop at 10:05 is listed above one at 10:00.
                                this.contactGridView.Columns["Data"].SortIndex = 0;
                                this.contactGridView.Columns["Data"].SortOrder = ColumnSortOrder.Descending;
                                this.contactGridView.Columns["FileName"].Caption = "File Name";
                                // Sizes the columns that are still visible to fit their content.
                                this.contactGridView.BestFitColumns();
                            }
                        }
                        else {
                            this.pluginHelper.Logger.WriteLog(true, "Debug * OutlookDropTabContacts.LoadAttachments. Manager object reference is null.", false);
                        }
                    }
                    else {
                        this.pluginHelper.Logger.WriteLog(true, "Debug * OutlookDropTabContacts.LoadAttachments. Active contact object reference is null.", false);
                    }
                }
                else {
                    this.pluginHelper.Logger.WriteLog(true, "Debug * OutlookDropTabContacts.LoadAttachments. ACT Application object reference is null.", false);
                }
            }
            catch (Exception exception) {
                if (OutlookDropTabContacts.ClassTraceSwitch.TraceError) {
                    System.Diagnostics.Trace.WriteLineIf(OutlookDropTabContacts.ClassTraceSwitch.TraceError, ("Debug * OutlookDropTabContacts.LoadAttachments. " + exception.ToString()), OutlookDropTabContacts.ClassTraceSwitch.DisplayName);
                }
            }
        }
        
        private bool DeleteContactAttachRemoved(Contact contact) {
            // Logs the contact's Created value under the label Ordinal.
            this.pluginHelper.Logger.WriteLog(false, ("Debug >> OutlookDropTabContacts.DeleteContactAttachRemoved(rec.Ordinal = " + contact.Created.ToString()), false);
            // DateTime.Parse with only a time yields today's date at midnight. The contact is
            // deleted only when its Created time is exactly that value; any other contact leaves
            // the method with true and no delete.
            if ((contact.Created == DateTime.Parse("00:00:00"))) {
                try {
                    this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.DeleteContactAttachRemoved. Deleting record.", false);
                    contact.Delete();
                }
                catch (Exception exception) {
                    this.pluginHelper.Logger.WriteLog(false, ("Debug * OutlookDropTabContacts.DeleteContactAttachRemoved. " + exception.Message), false);
                    // Returns false only when the delete throws. Every other path returns true.
                    return false;
                }
            }
            this.pluginHelper.Logger.WriteLog(false, "Debug << OutlookDropTabContacts.DeleteContactAttachRemoved. Returning True.", false);
            return true;
        }
        
        private static Act.Shared.Diagnostics.TraceSwitch ClassTraceSwitch {
            get {
                // Built on first use and cached in a static field, so every instance of the
                // control shares one switch.
                if ((OutlookDropTabContacts.traceSwitch == null)) {
                    OutlookDropTabContacts.traceSwitch = new Act.Shared.Diagnostics.TraceSwitch(typeof(OutlookDropTabContacts));
                }
                return OutlookDropTabContacts.traceSwitch;
            }
        }
        
        private void OnGridViewClick(object sender, EventArgs e) {
            // The delete button is enabled only while at least one row is selected.
            this.deleteButton.Enabled = (this.contactGridView.SelectedRowsCount > 0);
        }
        
        private void OnGridViewDoubleClick(object sender, EventArgs e) {
            this.OpenAttachment();
        }
        
        private void OpenAttachment() {
            // If no row has focus, there is nothing to open, so the method returns before reading
            // any cell.
            if ((this.contactGridView.FocusedRowObject == null)) {
                return;
            }
            try {
                Guid[] guidArray = new Guid[] {
                        new Guid(this.contactGridView.GetRowCellValue(this.contactGridView.FocusedRowHandle, "Ordinal").ToString())};
                CustomEntityList<ACT.CSE_CLASS> customEntityList = this.subEntityManager.GetCustomEntities(null, guidArray);
                string filePath = Parser.GetStringValue(customEntityList[0].Fields["AttachmentSpecKey", FieldNameType.Expression], "");
                // An empty AttachmentSpecKey means the record has no saved path yet, so the user
                // is asked to retry instead of being sent to the shell.
                if ((filePath == "")) {
                    MessageBox.Show("Attachment not saved to a file yet. Please wait a few seconds and try again.", RENROZA.OutlookDrop.Common.AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // Hands the stored full path to the shell, which opens it with the program
                // registered for its extension. Failures, such as a file that was moved or
                // deleted, are caught below and only traced.
                Process.Start(filePath);
            }
            catch (Exception exception) {
                if (OutlookDropTabContacts.ClassTraceSwitch.TraceError) {
                    System.Diagnostics.Trace.WriteLineIf(OutlookDropTabContacts.ClassTraceSwitch.TraceError, ("Debug * OutlookDropTabContacts.btn_OpenAttach_Click. " + exception.ToString()), OutlookDropTabContacts.ClassTraceSwitch.DisplayName);
                }
            }
        }
        
        private void OnDeleteButtonClick(object sender, EventArgs e) {
            try {
                object ordinal = this.contactGridView.GetRowCellValue(this.contactGridView.FocusedRowHandle, "Ordinal");
                // With no focused row, the cell value is null and nothing is deleted.
                if ((ordinal == null)) {
                    return;
                }
                Guid[] guidArray = new Guid[] {
                        new Guid(ordinal.ToString())};
                CustomEntityList<ACT.CSE_CLASS> customEntityList = this.subEntityManager.GetCustomEntities(null, guidArray);
                // The fallback texts are used when the edit date or the file name cannot be read.
                // The prompt then shows them in place of the real values.
                string editedDate = Parser.GetStringValue(customEntityList[0].Edited, "File Data");
                string fileName = Parser.GetStringValue(customEntityList[0].Fields["FileName", FieldNameType.Expression], "File Name");
                string question = string.Format("Deleting this attachment will also cause the {0} record to be updated.{1}{1}Are you sure you want to delete the attachment?", "contact", Environment.NewLine);
                // Button2, which is No, is the default, so pressing Enter does not delete. The
                // record is deleted and the grid reloaded only after an explicit Yes.
                if ((MessageBox.Show((fileName + " (" + editedDate + ")" + Environment.NewLine + question), RENROZA.OutlookDrop.Common.AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)) {
                    this.subEntityManager.Delete(customEntityList[0]);
                    this.LoadAttachments("btn_DropDel");
                }
            }
            catch (Exception exception) {
                if (OutlookDropTabContacts.ClassTraceSwitch.TraceError) {
                    System.Diagnostics.Trace.WriteLineIf(OutlookDropTabContacts.ClassTraceSwitch.TraceError, ("Debug * OutlookDropTabContacts.btn_DropDel_Click. " + exception.ToString()), OutlookDropTabContacts.ClassTraceSwitch.DisplayName);
                }
            }
        }
        
        private void OnGridViewRowStyle(object sender, RowStyleEventArgs e) {
        }
        
        private void OnGridDragDrop(object sender, DragEventArgs e) {
            this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.OnDragDropLink. Trying to accept items.", false);
            // Files are attached to whichever contact is current at the moment of the drop. That
            // contact may be null.
            this.AcceptDroppedFiles(e.Data, this.application.ApplicationState.CurrentContact);
        }
        
        private void AcceptDroppedFiles(IDataObject data, Contact contact) {
            this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.AcceptDroppedFiles. Getting data from ExtDataObject.", false);
            OutlookDataObject outlookDataObject = new OutlookDataObject(data);
            this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.AcceptDroppedFiles. FileName was acquired.", false);
            // Reads the dropped file names from the virtual-file descriptor format. A null result
            // means the drop carried no virtual files, and nothing is saved.
            string[] fileNames = ((string[])(outlookDataObject.GetData("FileGroupDescriptorW")));
            this.pluginHelper.Logger.WriteLog(false, ("Debug >> OutlookDropTabContacts.AcceptDroppedFiles. fileName count = " + ((fileNames != null) ? fileNames.Length.ToString() : "0")), false);
            if ((fileNames != null)) {
                this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.AcceptDroppedFiles. Getting Byte Arrays.", false);
                // The contents streams are expected to line up one-to-one with fileNames by index.
                // The loop reads fileContents[index] for every name, so a shorter array throws an
                // IndexOutOfRangeException.
                MemoryStream[] fileContents = ((MemoryStream[])(outlookDataObject.GetData("FileContents")));
                int index = 0;
                while ((index < fileNames.Length)) {
                    string fileName = fileNames[index];
                    MemoryStream contents = fileContents[index];
                    // Path.GetFileName strips any folder part from the name in the descriptor.
                    // GetFreeFilePath receives that bare name together with a function that joins
                    // any candidate name to the attachment folder.
                    string filePath = RENROZA.OutlookDrop.Common.Utils.Parser.GetFreeFilePath(System.IO.Path.GetFileName(fileName), name => System.IO.Path.Combine(this.attachmentFolderPath, name));
                    this.pluginHelper.Logger.WriteLog(false, ("Debug >> OutlookDropTabContacts.AcceptDroppedFiles. filePathName = " + filePath), false);
                    // File.Create creates the file or truncates an existing one. The whole memory
                    // stream is then copied into it.
                    using (FileStream fileStream = File.Create(filePath)) {
                        this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.AcceptDroppedFiles. Writing data in file.", false);
                        contents.WriteTo(fileStream);
                        this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.AcceptDroppedFiles. Closing file.", false);
                        fileStream.Close();
                    }
                    // The file is written to disk even when no contact is current. In that case no
                    // record is created for it.
                    if ((contact != null)) {
                        this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.AcceptDroppedFiles. Adding attachment.", false);
                        this.AddAttachment(filePath, contact);
                    }
                    else {
                        this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.AcceptDroppedFiles. No attachment.", false);
                    }
                    index = (index + 1);
                }
                // After all files are saved, the grid is reloaded and this control's tab page is
                // selected. This relies on tabControl having been set in OnControlLoad.
                this.LoadAttachments("btn_DropAccept");
                this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.AcceptDroppedFiles. Showing page.", false);
                this.tabControl.SelectedTabPage = ((System.Windows.Forms.TabPage)(this.Parent));
            }
            else {
                this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.AcceptDroppedFiles. No FileName string array.", false);
            }
            this.droppedFilePath = "";
            this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.AcceptDroppedFiles. End.", false);
        }
        
        /// <summary>
        /// Records the saved file under the contact: one row named after the file, with its path, its
        /// name and the time it was dropped, which LoadAttachments reads back.
        /// </summary>
        private void AddAttachment(string filePath, Contact contact) {
            // Creates a new record under the given contact. Nothing is stored until Update is
            // called at the end.
            ACT.CSE_CLASS attachment = this.subEntityManager.CreateCustomEntity(contact);
            attachment.Name = System.IO.Path.GetFileName(filePath);
            attachment.Fields["AttachmentSpecKey", FieldNameType.Expression] = filePath;
            attachment.Fields["FileName", FieldNameType.Expression] = System.IO.Path.GetFileName(filePath);
            // Stores the drop time in Data. LoadAttachments sorts on this column, newest first.
            attachment.Fields["Data", FieldNameType.Expression] = DateTime.Now;
            attachment.Update();
        }
        
        private void OnGridDragOver(object sender, DragEventArgs e) {
            // The drop is offered only when the drag carries FileContents. Otherwise Effect is
            // left at its incoming value, so the drop is normally refused.
            if ((e.Data.GetDataPresent("FileContents") == true)) {
                this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.OnDragOverLink. DragDropEffects.All", false);
                e.Effect = DragDropEffects.All;
            }
            else {
                this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.OnDragOverLink. DragDropEffects.None", false);
            }
        }
        
        private string RequestNotes() {
            this.pluginHelper.Logger.WriteLog(false, "Debug >> OutlookDropTabContacts.RequestedNotes. Requesting NOTE for attachment.", false);
            InputDialog inputDialog = new InputDialog();
            // Shows the dialog modally and returns whatever text it holds once the dialog closes.
            inputDialog.ShowDialog();
            return inputDialog.EnteredText;
        }
        
        private void OnPrefsButtonClick(object sender, EventArgs e) {
            // Preferences are reloaded only when the dialog closes with a result other than
            // Cancel. The dialog is disposed before the reload runs.
            using (Preferences_ACT preferences_ACT = new Preferences_ACT(this.application.ActFramework, RENROZA.OutlookDrop.Common.AppInfo.sharedC, this.pluginHelper.SecureLicense)) {
                if ((DialogResult.Cancel == preferences_ACT.ShowDialog())) {
                    return;
                }
            }
            this.LoadPreferences();
        }
        
        protected override void Dispose(bool disposing) {
            // Only the components container is disposed here: the binding source and the
            // look-and-feel object. The handlers attached to the application in the constructor
            // are not removed.
            if (disposing 
                        && (null != this.components)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Builds the two panels, the grid and its view, and wires the click, double-click, drag
        /// and row-style handlers. The control named btn_Prefs is stored in addButton and opens the
        /// preferences dialog. The grid has AllowDrop set so that the drag events can fire.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlookDropTabContacts));
            this.topPanel = new Panel();
            this.addButton = new SimpleButton();
            this.deleteButton = new SimpleButton();
            this.contactBindingSource = new BindingSource(this.components);
            this.contactGrid = new GridControl();
            this.contactGridView = new GridView();
            this.lookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.bottomPanel = new Panel();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contactBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contactGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contactGridView)).BeginInit();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_HeadPane
            // 
            this.topPanel.Controls.Add(this.addButton);
            this.topPanel.Controls.Add(this.deleteButton);
            resources.ApplyResources(this.topPanel, "btn_HeadPane");
            this.topPanel.Name = "btn_HeadPane";
            // 
            // btn_Prefs
            // 
            resources.ApplyResources(this.addButton, "btn_Prefs");
            this.addButton.Name = "btn_Prefs";
            this.addButton.Click += new EventHandler(this.OnPrefsButtonClick);
            // 
            // btn_DropDel
            // 
            resources.ApplyResources(this.deleteButton, "btn_DropDel");
            this.deleteButton.Name = "btn_DropDel";
            this.deleteButton.Click += new EventHandler(this.OnDeleteButtonClick);
            // 
            // grid_AttachList
            // 
            this.contactGrid.AllowDrop = true;
            resources.ApplyResources(this.contactGrid, "grid_AttachList");
            this.contactGrid.LookAndFeel.UseDefaultLookAndFeel = false;
            this.contactGrid.MainView = this.contactGridView;
            this.contactGrid.Name = "grid_AttachList";
            this.contactGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                        this.contactGridView});
            this.contactGrid.DragDrop += new DragEventHandler(this.OnGridDragDrop);
            this.contactGrid.DragOver += new DragEventHandler(this.OnGridDragOver);
            // 
            // gridView_AttachList
            // 
            this.contactGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
            this.contactGridView.GridControl = this.contactGrid;
            this.contactGridView.Name = "gridView_AttachList";
            this.contactGridView.OptionsBehavior.Editable = false;
            this.contactGridView.OptionsCustomization.AllowColumnMoving = false;
            this.contactGridView.OptionsCustomization.AllowFilter = false;
            this.contactGridView.OptionsCustomization.AllowGroup = false;
            this.contactGridView.OptionsCustomization.AllowRowSizing = true;
            this.contactGridView.OptionsFilter.AllowFilterEditor = false;
            this.contactGridView.OptionsView.ShowGroupPanel = false;
            this.contactGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnGridViewRowStyle);
            this.contactGridView.DoubleClick += new EventHandler(this.OnGridViewDoubleClick);
            this.contactGridView.Click += new EventHandler(this.OnGridViewClick);
            // 
            // pn_Grid
            // 
            this.bottomPanel.Controls.Add(this.contactGrid);
            resources.ApplyResources(this.bottomPanel, "pn_Grid");
            this.bottomPanel.Name = "pn_Grid";
            // 
            // OutlookDropTabContacts
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.topPanel);
            this.Name = "OutlookDropTabContacts";
            this.Load += new EventHandler(this.OnControlLoad);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.contactBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contactGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contactGridView)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
