/*
 * Lists the custom sub-entity records linked to the current opportunity in a DevExpress grid, and
 * turns files dropped on the grid into new records of that kind. The constructor hooks
 * application, layout and panel events, then loads preferences, prepares the attachment folder,
 * builds the columns of OpportunityTable and probes for a mail-file reader. SetGridView rebuilds
 * OpportunityTable from CustomEntityManager.GetAssociations when the control becomes visible, when
 * the current opportunity changes, and after a drop or a delete. ImportDroppedFiles writes each
 * dropped file into AttachmentFolder and hands it to AttachmentStore.Attach. OnBeforeLogoff
 * removes the handlers added by the constructor and by OnAfterLogon.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using a;
using Act.UI;
using Act.UI.TabPage;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Shared.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Act.Shared.Diagnostics;
using Act.UI.LayoutDesigner;
using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;
using RENROZA.OutlookDrop.Forms;
using RENROZA.OutlookDrop.Outlook;
using RENROZA.OutlookDrop.Preferences;
using RENROZA.OutlookDrop.SQL;
namespace RENROZA.OutlookDrop.Controls
{
    [TraceCategory(TraceCategory.OutlookDrop)]
    public sealed partial class OutlookDropTabOpps : UserControl
    {
        #region private varible declarations
        /// <summary>
        /// Host application: the source of the events hooked in the constructor, of the current
        /// opportunity and of the database whose supplemental folder holds attachments.
        /// </summary>
        internal ActApplication Application;
        /// <summary>
        /// Reads the records associated with an opportunity, looks single records up by ID and
        /// deletes them.
        /// </summary>
        internal CustomSubEntityManager<CSE_CLASS> CustomEntityManager;
        /// <summary>
        /// Backing field for the trace property, created on first use and shared by all instances.
        /// </summary>
        internal static TraceSwitch DiagnosticsSwitch;
        /// <summary>
        /// Opportunity read from the application state at each SetGridView call; its associations
        /// fill the grid.
        /// </summary>
        internal Act.Framework.MutableEntities.MutableEntity CurrentEntity;
        internal ACTPluginHelper PluginHelper;
        internal System.Windows.Forms.DataGridViewCellStyle GridCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        /// <summary>
        /// Folder that dropped files are written into, built once by setAttachmentFolder; names are
        /// appended to it directly.
        /// </summary>
        internal string AttachmentFolder;
        /// <summary>
        /// Set in the Load handler; after a drop it is used to bring this control's tab page to the
        /// front.
        /// </summary>
        internal Act.UI.TabPage.ActTabControl ParentTabControl;
        internal SQLFunctions SqlFunctions;
        internal bool IsReady;
        internal const string FileDialogFilter = "All Files (*.*)|*.*|Word Files (*.doc, *.docx, *.rtf)|*.doc;*.docx;*.rtf|Excel Files (*.xls, *.xlsx, *.xlc, *.xlcx, *.xlw, *.xlwx)|*.xls;*.xlsx;*.xlc;*.xlcx;*.xlw;*.xlwx|Powerpoint Files (*.ppg, *.ppgx, *.pps, *.ppx, *.ppt, *.pptx, *.ppz, *.ppzx)|*.ppg;*.ppgx;*.pps;*.ppx;*.ppt;*.pptx;*.ppz;*.ppzx|Text Files (*.txt)|*.txt|Graphic Files (*.bmp, *.gif, *.jpg, *.png)|*.bmp;*.gif;*.jpg;*.png";
        /// <summary>
        /// Stays true until Load runs; until then OnActivePanelChanging ignores panel changes.
        /// </summary>
        internal bool IsParentUnset = true;
        /// <summary>
        /// Path built by checkOutlook from a registry value; it is left empty when that value is
        /// missing.
        /// </summary>
        internal string OutlookPath;
        /// <summary>
        /// Result of checkOutlook; AttachFileToOpportunity passes OutlookClient to the store only
        /// when this is true.
        /// </summary>
        internal bool outlookAccessible;
        internal MsgFileReader OutlookClient;
        /// <summary>
        /// Replaced as a whole by LoadFromRegistry at construction, on a matching panel change, and
        /// after the preferences dialog closes without Cancel.
        /// </summary>
        internal Prefs Preferences = new Prefs();
        /// <summary>
        /// Current opportunity list. Its events are hooked in OnAfterLogon and unhooked in
        /// OnBeforeLogoff when it is not null.
        /// </summary>
        internal OpportunityList Opportunities;
        internal Opportunity ChangedOpportunity;
        internal Opportunity AddedOpportunity;
        /// <summary>
        /// Cleared at the end of every ImportDroppedFiles call, whether or not file names were
        /// found.
        /// </summary>
        internal string DroppedText = "";
        /// <summary>
        /// Display table. Its columns are created once by CreateOpportunityTable, and its rows are
        /// rebuilt on every SetGridView call.
        /// </summary>
        internal DataTable OpportunityTable;
        internal System.ComponentModel.IContainer Components;
        internal System.Windows.Forms.Panel ButtonPanel;
        internal System.Windows.Forms.BindingSource EntityBindingSource;
        internal DevExpress.XtraGrid.GridControl OpportunityGrid;
        internal DevExpress.XtraGrid.Views.Grid.GridView OpportunityGridView;
        internal DevExpress.LookAndFeel.DefaultLookAndFeel LookAndFeelProvider;
        internal System.Windows.Forms.Panel GridPanel;
        internal DevExpress.XtraEditors.SimpleButton PreferencesButton;
        internal DevExpress.XtraEditors.SimpleButton DeleteButton;
        #endregion

        #region constructor
        public OutlookDropTabOpps(ActApplication actApplication, CustomSubEntityManager<CSE_CLASS> managerOutlookDrop, ACTPluginHelper actPluginhelper)
        {
            // The designer-built grid, view and buttons must exist before any handler below can
            // run SetGridView or grvOpps_SelectionChanged.
            InitializeComponent();
            GridCellStyle.Format = StringTable.Lookup(167);
            this.Application = actApplication;
            this.CustomEntityManager = managerOutlookDrop;
            this.PluginHelper = actPluginhelper;

            this.Application.CurrentOpportunityChanged += new EventHandler(OnCurrentOpportunityChanged);
            this.Application.AfterLogon += new EventHandler(OnAfterLogon);
            this.VisibleChanged += new EventHandler(OutlookDropTabOpps_VisibleChanged);
            this.Application.BeforeLogoff += new EventHandler(OnBeforeLogoff);

            // The LayoutChanging/LayoutChanged pair lets the grid fields be disposed and recreated
            // around a layout switch.
            this.Application.ApplicationState.LayoutChanging += new Act.UI.ActApplicationState.LayoutChangeHandler(this.OnLayoutChanging);

            this.Application.ApplicationState.LayoutChanged += new Act.UI.ActApplicationState.LayoutChangeHandler(this.OnLayoutChanged);
            this.Application.ActivePanelChanging += new Act.UI.ProxyClasses.ActivePanelChange(OnActivePanelChanging);

            // setAttachmentFolder reads Application.ActFramework.Database, so it needs the
            // Application field set above and an open database. CreateOpportunityTable must finish
            // before the first VisibleChanged triggers SetGridView. checkOutlook may show a
            // warning box while the control is still being constructed.
            LoadPreferences();
            setAttachmentFolder();
            CreateOpportunityTable();
            outlookAccessible = checkOutlook();
        }

        /// <summary>
        /// Runs once, before the first instance is created, so the four StaticInitializer calls, in
        /// this order, complete before the instance constructor's StringTable lookups.
        /// </summary>
        static OutlookDropTabOpps()
        {
            StaticInitializer.InitializeRegistry();
            StaticInitializer.InitializeVersions();
            StaticInitializer.InitializeSettings();
            StaticInitializer.InitializeStrings();
        }
        #endregion

        #region private methods
        private void LoadPreferences()
        {
            // LoadFromRegistry is called on the current Prefs object, and its result replaces that
            // object.
            Preferences = Preferences.LoadFromRegistry();
        }

        /// <summary>
        /// Returns true only when the registry value is non-empty, the built file exists and
        /// MsgFileReader constructs without throwing. A missing value or file returns false
        /// silently, while a throwing constructor shows a warning and returns false.
        /// </summary>
        private bool checkOutlook()
        {
            // The empty default makes a missing registry value and an empty one both take the
            // early false return.
            OutlookPath = RENROZA.OutlookDrop.Common.Utils.Registry.GetRegistryHKLM(StringTable.Lookup(168), StringTable.Lookup(169), "");

            if (OutlookPath == "") return false;

            // The Lookup(170) text is appended only when the path does not already end with it, so
            // it never appears twice before the Lookup(171) part is added.
            if (!OutlookPath.EndsWith(StringTable.Lookup(170))) OutlookPath = string.Concat(OutlookPath, StringTable.Lookup(170));
            OutlookPath = string.Concat(OutlookPath, StringTable.Lookup(171));

            if (!File.Exists(OutlookPath)) return false;

            try
            {

                // Any exception from the reader's constructor is caught below, and OutlookClient
                // keeps its previous value.
                OutlookClient = new MsgFileReader(OutlookPath);
            }
            catch (Exception)
            {
                MessageBox.Show(StringTable.Lookup(172), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private void OnActivePanelChanging(string panelName)
        {
            // Reloads preferences only when the panel being switched to has the Lookup(449) name
            // and the Load handler has already run.
            if (panelName == StringTable.Lookup(449) && !IsParentUnset)
            {
                LoadPreferences();
            }
        }

        /// <summary>
        /// Supplies fresh, empty grid and view objects after OnLayoutChanging nulled them, so later
        /// code that touches these fields finds an object.
        /// </summary>
        private void OnLayoutChanged(LayoutFileInfo file)
        {
            if (OpportunityGrid == null)
                OpportunityGrid = new GridControl();
            if (OpportunityGridView == null)
                OpportunityGridView = new GridView();
        }

        private void OnLayoutChanging(LayoutFileInfo file)
        {
            // Only a Details layout change disposes the grid and its view; other layout types
            // leave them alone. The fields are cleared, so OnLayoutChanged creates them again.
            if (file.layoutType == LayoutType.Details)
            {
                OpportunityGrid.Dispose();
                OpportunityGridView.Dispose();
                OpportunityGrid = null;
                OpportunityGridView = null;
            }
        }

        private void OnAfterLogon(object sender, EventArgs e)
        {
            // Takes the list the application state holds at logon; the handlers stay on this list
            // object.
            Opportunities = Application.ApplicationState.CurrentOpportunityList;
            // OnBeforeLogoff removes these handlers and this one, so they are never doubled.
            Opportunities.ItemChanged += new DataListChangeEventHandler(Opportunities_ItemChanged);
            Opportunities.ItemAdded += new DataListChangeEventHandler(Opportunities_ItemAdded);
        }
        /// <summary>
        /// Keeps the added item and re-reads the list reference from the application state; the
        /// grid is not refreshed here.
        /// </summary>
        void Opportunities_ItemAdded(object sender, DataListChangeEventArgs e)
        {
            AddedOpportunity = (Opportunity)e.Item;
            Opportunities = Application.ApplicationState.CurrentOpportunityList;
        }
        void Opportunities_ItemChanged(object sender, DataListChangeEventArgs e)
        {
            // Each change stores the item and subscribes to its Updated event, so the item's next
            // update re-reads the list and removes that subscription.
            ChangedOpportunity = (Opportunity)e.Item;
            ChangedOpportunity.Updated += new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler(selectedOpportunity_Updated);
        }
        /// <summary>
        /// Unsubscribes from whichever opportunity Opportunities_ItemChanged stored last.
        /// </summary>
        void selectedOpportunity_Updated()
        {
            Opportunities = Application.ApplicationState.CurrentOpportunityList;
            ChangedOpportunity.Updated -= new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler(selectedOpportunity_Updated);
        }
        private void setAttachmentFolder()
        {
            // Starts from the full path of the database's supplemental files folder, then adds the
            // Lookup(181) part.
            AttachmentFolder = Application.ActFramework.Database.SupplementalFilesFolder.FullName;

            // The attachment folder ends with a separator after this, so file names can be
            // concatenated onto it directly in ImportDroppedFiles.
            if (!AttachmentFolder.EndsWith(StringTable.Lookup(170))) AttachmentFolder = string.Concat(AttachmentFolder, StringTable.Lookup(170));
            AttachmentFolder = string.Concat(AttachmentFolder, StringTable.Lookup(181));

            // Creates the folder, and any missing parent folders, so File.Create in
            // ImportDroppedFiles has a place to write.
            if (!System.IO.Directory.Exists(AttachmentFolder)) Directory.CreateDirectory(AttachmentFolder);
        }
        /// <summary>
        /// Eleven untyped columns are added, and then the Lookup(184) and Lookup(186) columns are
        /// given the type named by Lookup(185). The column names are the same keys SetGridView
        /// writes and hides, so a column added here also needs a line there.
        /// </summary>
        private void CreateOpportunityTable()
        {
            OpportunityTable = new DataTable();
            OpportunityTable.Columns.Add(StringTable.Lookup(182));
            OpportunityTable.Columns.Add(StringTable.Lookup(183));
            OpportunityTable.Columns.Add(StringTable.Lookup(57));
            OpportunityTable.Columns.Add(StringTable.Lookup(184));
            OpportunityTable.Columns[StringTable.Lookup(184)].DataType = Type.GetType(StringTable.Lookup(185));
            OpportunityTable.Columns.Add(StringTable.Lookup(186));
            OpportunityTable.Columns[StringTable.Lookup(186)].DataType = Type.GetType(StringTable.Lookup(185));
            OpportunityTable.Columns.Add(StringTable.Lookup(58));
            OpportunityTable.Columns.Add(StringTable.Lookup(187));
            OpportunityTable.Columns.Add(StringTable.Lookup(188));
            OpportunityTable.Columns.Add(StringTable.Lookup(189));
            OpportunityTable.Columns.Add(StringTable.Lookup(83));
            OpportunityTable.Columns.Add(StringTable.Lookup(190));
        }
        static TraceSwitch trace
        {
            get
            {
                // Lazy creation: the first read of trace builds the switch, and later reads return
                // the same object.
                if (DiagnosticsSwitch == null)
                {
                    DiagnosticsSwitch = new TraceSwitch(typeof(OutlookDropTabOpps));
                }
                return DiagnosticsSwitch;
            }
        }
        private void OutlookDropTabOpps_VisibleChanged(object sender, EventArgs e)
        {
            // Only becoming visible refreshes; hiding the control leaves the grid as it is.
            if (this.Visible)
            {
                SetGridView();
            }
        }
        private void OnCurrentOpportunityChanged(object sender, EventArgs e)
        {
            // Rebuilds the grid on every change of current opportunity, even while the control is
            // hidden.
            SetGridView();
        }
        private void OnBeforeLogoff(object sender, EventArgs e)
        {
            this.Application.BeforeLogoff -= new EventHandler(OnBeforeLogoff);
            this.VisibleChanged -= new EventHandler(OutlookDropTabOpps_VisibleChanged);
            // The plug-in adds a new tab once a database is open again, so this one lets go of
            // every application and list event it hooked.
            this.Application.CurrentOpportunityChanged -= new EventHandler(OnCurrentOpportunityChanged);
            this.Application.AfterLogon -= new EventHandler(OnAfterLogon);
            this.Application.ApplicationState.LayoutChanging -= new Act.UI.ActApplicationState.LayoutChangeHandler(this.OnLayoutChanging);
            this.Application.ApplicationState.LayoutChanged -= new Act.UI.ActApplicationState.LayoutChangeHandler(this.OnLayoutChanged);
            this.Application.ActivePanelChanging -= new Act.UI.ProxyClasses.ActivePanelChange(OnActivePanelChanging);
            // Opportunities is set only by OnAfterLogon or ItemAdded, so it is still null if no
            // logon happened after this control was created.
            if (Opportunities != null)
            {
                Opportunities.ItemChanged -= new DataListChangeEventHandler(Opportunities_ItemChanged);
                Opportunities.ItemAdded -= new DataListChangeEventHandler(Opportunities_ItemAdded);
            }
        }
        private void OutlookDropTabOpps_Load(object sender, EventArgs e)
        {
            // Assumes the control sits two levels below an ActTabControl, with the direct parent
            // being a TabPage; ImportDroppedFiles relies on both.
            ParentTabControl = (Act.UI.TabPage.ActTabControl)Parent.Parent;
            // Opens the reload path in OnActivePanelChanging.
            IsParentUnset = false;
        }
        /// <summary>
        /// Returns early, leaving the old rows in place, when not logged on, when there is no
        /// current opportunity or manager, or when the Lookup(199) field descriptor throws or is
        /// null. Otherwise it fetches the associations sorted ascending on that field, rebuilds
        /// every row, binds the grid and sets up the columns. Any exception is traced and then
        /// swallowed.
        /// </summary>
        private void SetGridView()
        {
            try
            {
                if (Application != null && Application.ActFramework.IsLoggedOn)
                {
                    CurrentEntity = Application.ApplicationState.CurrentOpportunity;
                    if (CurrentEntity != null && CustomEntityManager != null)
                    {
                        CustomEntityFieldDescriptor field = null;
                        try
                        {
                            field = CustomEntityManager.GetFieldDescriptor(StringTable.Lookup(199), FieldNameType.Logical);
                        }
                        catch
                        {
                            return;
                        }

                        if (field == null) return;
                        // With three associated records, the table is cleared below and gets three
                        // rows, in the order this list returns them.
                        CustomEntityList<CSE_CLASS> cseList = CustomEntityManager.GetAssociations(CurrentEntity, new SortCriteria[] { new SortCriteria(field, ListSortDirection.Ascending) });

                        OpportunityTable.Clear();
                        for (int n = 0; n < cseList.Count; n++)
                        {
                            DataRow newCrow = OpportunityTable.NewRow();
                            newCrow[StringTable.Lookup(182)] = cseList[n].ID;
                            newCrow[StringTable.Lookup(183)] = cseList[n].Name;
                            newCrow[StringTable.Lookup(184)] = cseList[n].Date;
                            // Each custom field is read by its logical name into the column of the
                            // same name, so a renamed field must change in both places.
                            newCrow[StringTable.Lookup(57)] = cseList[n].Fields[StringTable.Lookup(57), FieldNameType.Logical];
                            newCrow[StringTable.Lookup(186)] = cseList[n].Fields[StringTable.Lookup(186), FieldNameType.Logical];
                            newCrow[StringTable.Lookup(58)] = cseList[n].Fields[StringTable.Lookup(58), FieldNameType.Logical];
                            newCrow[StringTable.Lookup(187)] = cseList[n].Fields[StringTable.Lookup(187), FieldNameType.Logical];
                            newCrow[StringTable.Lookup(188)] = cseList[n].Fields[StringTable.Lookup(188), FieldNameType.Logical];
                            newCrow[StringTable.Lookup(189)] = cseList[n].Fields[StringTable.Lookup(189), FieldNameType.Logical];
                            newCrow[StringTable.Lookup(83)] = cseList[n].Fields[StringTable.Lookup(83), FieldNameType.Logical];
                            newCrow[StringTable.Lookup(190)] = cseList[n].Fields[StringTable.Lookup(190), FieldNameType.Logical];

                            OpportunityTable.Rows.Add(newCrow);
                            // Marks each new row Unchanged right after it is added.
                            OpportunityTable.AcceptChanges();
                        }

                        this.OpportunityGrid.DataSource = OpportunityTable;
                        // The binding source gets the entity list, while the grid shows the flat
                        // table built from it.
                        this.EntityBindingSource.DataSource = cseList;

                        // Called directly so the Delete button follows the rebuilt rows without
                        // waiting for a selection event.
                        grvOpps_SelectionChanged(null, null);

                        // Column settings are applied only when the view has columns. The ID
                        // column stays hidden but remains readable through GetFocusedRowCellValue.
                        if (this.OpportunityGridView.Columns.Count > 0)
                        {
                            this.OpportunityGridView.Columns[StringTable.Lookup(182)].Visible = false;
                            this.OpportunityGridView.Columns[StringTable.Lookup(57)].Caption = StringTable.Lookup(57);
                            this.OpportunityGridView.Columns[StringTable.Lookup(57)].Visible = false;
                            this.OpportunityGridView.Columns[StringTable.Lookup(184)].Caption = StringTable.Lookup(200);
                            this.OpportunityGridView.Columns[StringTable.Lookup(184)].Visible = false;
                            this.OpportunityGridView.Columns[StringTable.Lookup(58)].Caption = StringTable.Lookup(201);
                            this.OpportunityGridView.Columns[StringTable.Lookup(58)].Visible = false;
                            this.OpportunityGridView.Columns[StringTable.Lookup(190)].Visible = false;
                            this.OpportunityGridView.Columns[StringTable.Lookup(186)].Caption = StringTable.Lookup(202);
                            this.OpportunityGridView.Columns[StringTable.Lookup(186)].DisplayFormat.FormatString = StringTable.Lookup(203);
                            // Sort index 0 makes the Lookup(186) column the primary sort,
                            // descending, so the shown order overrides the ascending order of the
                            // query.
                            this.OpportunityGridView.Columns[StringTable.Lookup(186)].SortIndex = 0;
                            this.OpportunityGridView.Columns[StringTable.Lookup(186)].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;

                            // Runs after visibility and captions are set, so widths are fitted to
                            // the final columns.
                            this.OpportunityGridView.BestFitColumns();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (trace.TraceError)
                {
                    Trace.WriteLine(string.Concat(StringTable.Lookup(204), ex.ToString()), trace.Category, System.Diagnostics.TraceLevel.Error);
                }
            }
        }
        private void grvOpps_SelectionChanged(object sender, EventArgs e)
        {
            // Delete is enabled only while at least one row is selected.
            this.DeleteButton.Enabled = (OpportunityGridView.SelectedRowsCount > 0);
        }
        private void grvOpps_DoubleClick(object sender, EventArgs e)
        {
            cmdDetails();
        }
        /// <summary>
        /// Takes the GUID from the focused row's hidden Lookup(182) column, loads that record, and
        /// passes its Lookup(57) field to Process.Start. An empty value shows an error instead, and
        /// any exception, such as a focused row without an ID, is only traced.
        /// </summary>
        private void cmdDetails()
        {
            if (OpportunityGridView.GetSelectedRows() == null) return;
            try
            {
                Guid[] guidArray = { new Guid(OpportunityGridView.GetFocusedRowCellValue(StringTable.Lookup(182)).ToString()) };
                CSE_CLASS oDObject = CustomEntityManager.GetByID(null, guidArray)[0];
                string viewItem = Parser.GetStringValue(oDObject.Fields[StringTable.Lookup(57), FieldNameType.Logical], "");
                if (viewItem == "")
                {
                    MessageBox.Show(StringTable.Lookup(207), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Process.Start hands the stored value to the shell, which opens it with whatever
                // is registered for it.
                System.Diagnostics.Process.Start(viewItem);

            }
            catch (Exception ex)
            {
                if (trace.TraceError)
                {
                    Trace.WriteLine(string.Concat(StringTable.Lookup(329), ex.ToString()), trace.Category, System.Diagnostics.TraceLevel.Error);
                }
            }
        }
        /// <summary>
        /// Reads the focused row's ID and stops silently when there is none. It then loads the
        /// record, asks for confirmation with its date and subject, and deletes it and refreshes
        /// only on Yes. Exceptions are traced and swallowed.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                object key = OpportunityGridView.GetFocusedRowCellValue(StringTable.Lookup(182));
                if (key == null) return;

                Guid[] guidArray = { new Guid(key.ToString()) };
                CustomEntityList<CSE_CLASS> eventList = CustomEntityManager.GetByID(null, guidArray);
                // Parser.GetStringValue gets Lookup(209) and Lookup(210) as its second arguments
                // for the date and the subject.
                string sentDate = Parser.GetStringValue(eventList[0].Date, StringTable.Lookup(209));
                string subject = Parser.GetStringValue(eventList[0].Fields[StringTable.Lookup(58), FieldNameType.Logical], StringTable.Lookup(210));
                // The format fills the Lookup(211) template with the date as {0} and the subject
                // as {1}.
                string msg = string.Format(StringTable.Lookup(211), sentDate, subject);
                // The default button is Button2 (No), so pressing Enter does not delete.
                if (MessageBox.Show(string.Concat(StringTable.Lookup(212), msg), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // Only the record is deleted; the file it came from stays in AttachmentFolder.
                    CustomEntityManager.Delete(eventList[0]);
                    SetGridView();
                }
            }
            catch (Exception ex)
            {
                if (trace.TraceError)
                {
                    Trace.WriteLine(string.Concat(StringTable.Lookup(213), ex.ToString()), trace.Category, System.Diagnostics.TraceLevel.Error);
                }
            }
        }
        #endregion
        #region external methods
        private void grvOpps_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
        }
        private void grvOpps_DragDrop(object sender, DragEventArgs e)
        {

            // Uses the opportunity that is current at drop time. If there is none, the files are
            // still saved but not attached.
            ImportDroppedFiles(e.Data, Application.ApplicationState.CurrentOpportunity);
        }
        /// <summary>
        /// The names come from format Lookup(55) and the contents from format Lookup(56). The two
        /// arrays are matched by index, so the content format must give one stream per name, in the
        /// same order. When no names are found, nothing is written and the grid is not refreshed.
        /// </summary>
        private void ImportDroppedFiles(IDataObject data, Opportunity opportunity)
        {
            OutlookDataObject outlookDataObject = new OutlookDataObject(data);
            string[] filenames = (string[])outlookDataObject.GetData(StringTable.Lookup(55));

            if (filenames != null)
            {
                // get the actual raw file contents
                MemoryStream[] filestreams = (MemoryStream[])outlookDataObject.GetData(StringTable.Lookup(56));
                for (int fileIndex = 0; fileIndex < filenames.Length; fileIndex++)
                {
                    // save the file stream using its name to the attachment folder
                    string filename = Path.GetFileName(filenames[fileIndex]);
                    // Path.GetFileName drops any folder part, so only the bare name reaches
                    // AttachmentFolder.
                    MemoryStream filestream = filestreams[fileIndex];

                    // A name already in the folder gets a number, "name (1).msg", so an earlier
                    // dropped file is never overwritten.
                    string fullPathname = Parser.GetFreeFilePath(filename, name => string.Concat(AttachmentFolder, name));

                    // Writes the whole memory stream to the new file and closes it (also when the
                    // write fails) before the link is made, so the file is complete when
                    // AttachFileToOpportunity reads the path.
                    using (FileStream outputStream = File.Create(fullPathname))
                    {
                        // MemoryStream.WriteTo copies the stream's whole buffer, whatever its
                        // current Position.
                        filestream.WriteTo(outputStream);
                        outputStream.Close();
                    }
                    // Each file is attached as soon as it is written, so a failure on a later file
                    // leaves the earlier ones attached.
                    if (opportunity != null) AttachFileToOpportunity(fullPathname, opportunity);
                }
                SetGridView();
                // The direct parent is cast to TabPage and selected, which brings this control's
                // tab forward after the import.
                ParentTabControl.SelectedTab = (System.Windows.Forms.TabPage)this.Parent;
            }
            DroppedText = "";
        }
        private void AttachFileToOpportunity(string fullPathname, Opportunity opportunity)
        {
            // The mail fields of a .msg file are read only when Outlook was found at start-up.
            AttachmentStore.Attach(CustomEntityManager, opportunity, fullPathname, FieldNameType.Logical, outlookAccessible ? OutlookClient : null);
        }
        private void grvOpps_DragEnter(object sender, DragEventArgs e)
        {
            // The drop effect is set only when the Lookup(54) format is present; otherwise it is
            // left unchanged.
            if (e.Data.GetDataPresent(StringTable.Lookup(54)))
            {
                e.Effect = DragDropEffects.All;
            }
        }
        private void cmdPreferences_Click(object sender, EventArgs e)
        {
            // The using block disposes the form after the dialog closes.
            using (Preferences_ACT preferenceForm = new Preferences_ACT(Application.ActFramework, AppInfo.sharedC, PluginHelper.SecureLicense))
            {
                // Cancel keeps the current Preferences; any other result reloads them from the
                // registry.
                if (DialogResult.Cancel == preferenceForm.ShowDialog()) return;
                Preferences = Preferences.LoadFromRegistry();
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Components holds the BindingSource and the look-and-feel provider created with it in
            // InitializeComponent. The base call then disposes the child controls.
            if (disposing && (Components != null))
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlookDropTabOpps));
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.PreferencesButton = new DevExpress.XtraEditors.SimpleButton();
            this.DeleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.EntityBindingSource = new System.Windows.Forms.BindingSource(this.Components);
            this.OpportunityGrid = new DevExpress.XtraGrid.GridControl();
            this.OpportunityGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.LookAndFeelProvider = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.Components);
            this.GridPanel = new System.Windows.Forms.Panel();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EntityBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OpportunityGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OpportunityGridView)).BeginInit();
            this.GridPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.PreferencesButton);
            this.ButtonPanel.Controls.Add(this.DeleteButton);
            resources.ApplyResources(this.ButtonPanel, StringTable.Lookup(268));
            this.ButtonPanel.Name = StringTable.Lookup(268);
            // 
            // PreferencesButton
            // 
            resources.ApplyResources(this.PreferencesButton, StringTable.Lookup(269));
            this.PreferencesButton.Name = StringTable.Lookup(269);
            this.PreferencesButton.Click += new System.EventHandler(this.cmdPreferences_Click);
            // 
            // DeleteButton
            // 
            resources.ApplyResources(this.DeleteButton, StringTable.Lookup(270));
            this.DeleteButton.Name = StringTable.Lookup(270);
            this.DeleteButton.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // OpportunityGrid
            // 
            this.OpportunityGrid.AllowDrop = true;
            resources.ApplyResources(this.OpportunityGrid, StringTable.Lookup(271));
            this.OpportunityGrid.LookAndFeel.SkinName = StringTable.Lookup(72);
            this.OpportunityGrid.LookAndFeel.UseDefaultLookAndFeel = false;
            this.OpportunityGrid.MainView = this.OpportunityGridView;
            this.OpportunityGrid.Name = StringTable.Lookup(271);
            this.OpportunityGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.OpportunityGridView});
            this.OpportunityGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.grvOpps_DragDrop);
            this.OpportunityGrid.DragEnter += new System.Windows.Forms.DragEventHandler(this.grvOpps_DragEnter);
            // 
            // OpportunityGridView
            // 
            this.OpportunityGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.OpportunityGridView.GridControl = this.OpportunityGrid;
            this.OpportunityGridView.Name = StringTable.Lookup(272);
            this.OpportunityGridView.OptionsBehavior.Editable = false;
            this.OpportunityGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.OpportunityGridView.OptionsView.ShowDetailButtons = false;
            this.OpportunityGridView.OptionsView.ShowGroupPanel = false;
            this.OpportunityGridView.OptionsView.ShowIndicator = false;
            this.OpportunityGridView.OptionsView.RowAutoHeight = true;
            this.OpportunityGridView.OptionsCustomization.AllowFilter = false;
            this.OpportunityGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.grvOpps_RowStyle);
            this.OpportunityGridView.DoubleClick += new System.EventHandler(this.grvOpps_DoubleClick);
            this.OpportunityGridView.SelectionChanged += new System.EventHandler(this.grvOpps_SelectionChanged);
            // 
            // LookAndFeelProvider
            // 
            this.LookAndFeelProvider.LookAndFeel.SkinName = StringTable.Lookup(72);
            // 
            // GridPanel
            // 
            this.GridPanel.Controls.Add(this.OpportunityGrid);
            resources.ApplyResources(this.GridPanel, StringTable.Lookup(273));
            this.GridPanel.Name = StringTable.Lookup(273);
            // 
            // OutlookDropTabOpps
            // 
            resources.ApplyResources(this, StringTable.Lookup(306));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GridPanel);
            this.Controls.Add(this.ButtonPanel);
            this.Name = StringTable.Lookup(368);
            this.Load += new System.EventHandler(this.OutlookDropTabOpps_Load);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EntityBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OpportunityGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OpportunityGridView)).EndInit();
            this.GridPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
