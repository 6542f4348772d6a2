/*
 * Shows the host's companies as a DevExpress TreeList laid over the host's own company tree, with
 * a grid beside it that lists the custom sub-entity items stored under the chosen company, such as
 * mail items dropped onto the tree or the grid. The constructor builds the controls, subscribes to
 * host events, loads preferences, creates the data folder and defines the two DataTables; the Load
 * handler then moves the TreeList into the host window, fills it and clears Initializing. Each
 * dropped item is written as a file into DataFolderPath and recorded as one sub-entity row, and
 * UpdatePluginPanel reads those rows back into ContactTable for the grid. Focus changes in the
 * tree set FocusedNode, which decides both the company the grid shows and the company the context
 * menu actions work on. Company list and record events rebuild the tree through
 * RefreshCompanyTree, which binds CompanyTable by company ID and parent ID.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Histories;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Framework.SupplementalFiles;
using Act.Shared.Collections;
using Act.Shared.Diagnostics;
using Act.UI;
using Act.UI.Companies;
using Act.UI.LayoutDesigner;
using Act.UI.TabPage;
using Act.UI.Widgets;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;
using RENROZA.OutlookDrop.Forms;
using RENROZA.OutlookDrop.Outlook;
using RENROZA.OutlookDrop.Preferences;
using ResourceStrings = RuntimeGuard.ResourceStrings;

namespace RENROZA.OutlookDrop.Controls
{
    [TraceCategory(TraceCategory.Application)]
    public sealed partial class OutlookDropTabCompanies : UserControl
    {
        internal const string FileFilter = "All Files (*.*)|*.*|Word Files (*.doc, *.docx, *.rtf)|*.doc;*.docx;*.rtf|Excel Files (*.xls, *.xlsx, *.xlc, *.xlcx, *.xlw, *.xlwx)|*.xls;*.xlsx;*.xlc;*.xlcx;*.xlw;*.xlwx|Powerpoint Files (*.ppg, *.ppgx, *.pps, *.ppx, *.ppt, *.pptx, *.ppz, *.ppzx)|*.ppg;*.ppgx;*.pps;*.ppx;*.ppt;*.pptx;*.ppz;*.ppzx|Text Files (*.txt)|*.txt|Graphic Files (*.bmp, *.gif, *.jpg, *.png)|*.bmp;*.gif;*.jpg;*.png";

        internal const string AllCompaniesText = "All Companies";
        internal const string CompanyNameColumn = "CompanyName";
        internal const string CompanySummaryFormat = "{0} - {1} company(s), {2} division(s)";

        /// <summary>
        /// Host application object; the company list, the current company, the framework, the tag
        /// manager and the views are all reached through it.
        /// </summary>
        internal ActApplication app;
        /// <summary>
        /// Stores the items kept under a company: every dropped file becomes one CSE_CLASS entity,
        /// created with the company as its owner in AttachFileToCompany.
        /// </summary>
        internal CustomSubEntityManager<CSE_CLASS> CustomEntityManager;
        /// <summary>
        /// Backing field for ClassTraceSwitch; it is created on first use and then shared by all
        /// instances, because it is static.
        /// </summary>
        internal static Act.Shared.Diagnostics.TraceSwitch TraceSwitchCache;
        /// <summary>
        /// Company whose items the grid last loaded; UpdatePluginPanel sets it from its argument or
        /// from the host's current company.
        /// </summary>
        internal MutableEntity CurrentEntity;
        internal ACTPluginHelper PluginHelper;
        internal Guid CurrentUserId;
        internal DataGridViewCellStyle GridCellStyle = new DataGridViewCellStyle();
        /// <summary>
        /// Tree source with four columns: name, company ID (Guid), parent ID (Guid) and a tag
        /// column. It holds one summary row plus one row per company.
        /// </summary>
        internal DataTable CompanyTable;
        /// <summary>
        /// Folder where dropped files are written; CreateDataFolder builds it, and
        /// ProcessOutlookDrop joins a file name straight onto its end.
        /// </summary>
        internal string DataFolderPath;
        /// <summary>
        /// Grandparent of this control, set on Load; after a drop its SelectTab brings this
        /// control's tab page forward.
        /// </summary>
        internal ActTabControl TabControl;
        /// <summary>
        /// Grid source whose rows mirror one company's sub-entities; UpdatePluginPanel clears and
        /// refills it each time the grid is loaded.
        /// </summary>
        internal DataTable ContactTable;
        /// <summary>
        /// Set to true by Expand All and to false by Collapse All.
        /// </summary>
        internal bool TreeHasFocus;
        /// <summary>
        /// Stays true until the Load handler has run, so OnActivePanelChanged ignores panel changes
        /// that arrive before the tree has been placed.
        /// </summary>
        internal bool Initializing = true;
        /// <summary>
        /// The host's own tree, found by EnableSplitterEvents among the great-grandparent's
        /// controls; the TreeList is placed at its location and drawn over it.
        /// </summary>
        internal Act.UI.Widgets.HierarchicalEntityInfoTree InfoTree;
        /// <summary>
        /// Splitter next to the tree, found the same way; its width sets the TreeList's width, both
        /// on Load and whenever it moves.
        /// </summary>
        internal Act.UI.Widgets.ThemedSplitter TreeSplitter;
        /// <summary>
        /// Old-style menu items, needed because the host tree uses a ContextMenu rather than a
        /// ContextMenuStrip.
        /// </summary>
        internal MenuItem ExpandTreeMenuItem;
        internal MenuItem TreeMenuItem;
        /// <summary>
        /// Full file path built by InitializeOutlook from a registry value plus resource strings;
        /// it is checked for existence before MessageReader opens it.
        /// </summary>
        internal string OutlookPath;
        /// <summary>
        /// Result of InitializeOutlook: false when the registry value is empty, the file is missing
        /// or MessageReader cannot be created.
        /// </summary>
        internal bool OutlookReady;
        internal MessageReader OutlookSession;
        /// <summary>
        /// Replaced with a fresh object by every UpdatePreferences call; RegistryFlagThree turns
        /// the tree's row highlighting on or off.
        /// </summary>
        internal Prefs Preferences = new Prefs();
        /// <summary>
        /// Company whose Changed and Updated events this control listens to; OwnerActiveChange
        /// moves the handlers whenever the current company changes.
        /// </summary>
        internal Company SelectedCompany;
        /// <summary>
        /// Cached name of SelectedCompany, so OwnerRecordUpdated rebuilds the tree only when the
        /// name has changed.
        /// </summary>
        internal string SelectedCompanyName;
        /// <summary>
        /// Company list taken at logon in PluginPostLoad; ApplicationLogoff detaches its handlers
        /// through this field.
        /// </summary>
        internal CompanyList CompanyList;
        /// <summary>
        /// Company from the last list-change event; RefreshCompanyGridview detaches from it and
        /// selects its node.
        /// </summary>
        internal Company EditedCompany;
        internal Company DroppedCompany;
        /// <summary>
        /// Reset to an empty string at the end of every ProcessOutlookDrop.
        /// </summary>
        internal string DropText = "";
        /// <summary>
        /// Set by TreeListNodeDragEnter from the formats of the data being dragged;
        /// TreeListDragDrop acts only when it is Outlook.
        /// </summary>
        internal RENROZA.OutlookDrop.Enums.DragType CurrentDragType;
        /// <summary>
        /// Node whose company the grid shows and the menu actions use; TreeList_FocusedNodeChanged
        /// never leaves the first root node here, and puts the previously focused node in its
        /// place.
        /// </summary>
        internal TreeListNode FocusedNode;
        /// <summary>
        /// Node that held focus before the latest focus change, kept as the fallback for
        /// FocusedNode.
        /// </summary>
        internal TreeListNode NextFocusNode;

        /// <summary>
        /// Container for the designer components that take it (binding source, look and feel,
        /// context menu); Dispose releases it.
        /// </summary>
        internal IContainer Components;
        internal Panel ButtonPanel;
        /// <summary>
        /// Receives the sub-entity list each time the grid is loaded, while the grid itself is
        /// bound to ContactTable.
        /// </summary>
        internal BindingSource CompanyBindingSource;
        internal GridControl Grid;
        internal GridView GridView;
        internal DefaultLookAndFeel LookAndFeel;
        internal Panel TreePanel;
        internal TreeList TreeList;
        internal SimpleButton PreferencesButton;
        internal SimpleButton DeleteButton;
        internal ContextMenuStrip TreeContextMenu;
        internal ToolStripMenuItem ExpandAllItem;
        internal ToolStripMenuItem CollapseAllItem;
        internal ToolStripSeparator FirstSeparator;
        internal ToolStripMenuItem SettingsItem;
        internal ToolStripMenuItem MarkCompanyItem;
        internal ToolStripSeparator SecondSeparator;
        internal ToolStripMenuItem UnmarkCompanyItem;
        internal ToolStripMenuItem DeleteCompanyItem;
        internal ToolStripSeparator ThirdSeparator;
        internal ToolStripMenuItem AccessMenuItem;
        internal ToolStripMenuItem LockCompanyItem;
        internal ToolStripMenuItem UnlockCompanyItem;
        internal ToolStripSeparator AccessSeparator;
        internal ToolStripMenuItem LimitedAccessItem;
        internal ToolStripSeparator FourthSeparator;
        internal ToolStripMenuItem SendContactsItem;
        internal ToolStripMenuItem HistoryItem;
        internal ToolStripMenuItem CopyItem;
        internal ToolStripMenuItem PasteItem;
        internal ToolStripMenuItem AttachFileItem;
        internal ToolStripSeparator FifthSeparator;
        internal ToolStripMenuItem MoveItem;
        internal ToolStripSeparator SixthSeparator;
        internal ToolStripMenuItem ContactsMenuItem;
        internal ToolStripMenuItem EditContactsItem;
        internal ToolStripSeparator SeventhSeparator;
        internal ToolStripMenuItem ShowPaneItem;
        internal ToolStripSeparator EighthSeparator;
        internal ToolStripMenuItem RefreshItem;

        #region Constructor, Initialization and Dispose
        public OutlookDropTabCompanies(ActApplication actApplication, CustomSubEntityManager<CSE_CLASS> managerOutlookDrop, ACTPluginHelper actPluginhelper)
        {
            // Designer setup must run first: it creates Grid, GridView, TreeList and the menu
            // items that later lines and handlers use.
            InitializeComponent();
            // The cell format comes from resource 89.
            GridCellStyle.Format = ResourceStrings.Get(89);

            // Inputs.
            this.app = actApplication;
            // The current user's ID is read once here and is not read again after later logons.
            CurrentUserId = app.ActFramework.CurrentUser.ID;
            CustomEntityManager = managerOutlookDrop;
            PluginHelper = actPluginhelper;

            // Handle events.
            this.app.CurrentCompanyChanged += new EventHandler(OwnerActiveChange);
            this.app.BeforeLogoff += new EventHandler(OwnerDeactiveChange);
            this.app.AfterLogon += new EventHandler(PluginPostLoad);
            // Does the same work as OnCompanyDataListChanged, but is attached at construction to
            // the list that exists now; the other one is attached at each logon.
            this.app.State.CompanyList.DataListChanged += new DataListChangeEventHandler(CompanyListDataListChanged);
            this.VisibleChanged += new EventHandler(OutlookDropTabCompanies_VisibleChanged);
            this.app.AfterLogoff += new EventHandler(ApplicationLogoff);
            this.app.State.LayoutChange += new Act.UI.ActApplicationState.LayoutChangeHandler(State_LayoutChange);
            this.app.State.LayoutModified += new Act.UI.ActApplicationState.LayoutChangeHandler(State_LayoutModified);
            // Panel changes are ignored until Load clears Initializing.
            this.app.ActivePanelChanged += new Act.UI.ProxyClasses.ActivePanelChange(OnActivePanelChanged);

            // Update preferences.
            UpdatePreferences();
            // Creates the data folder before any drop can write into it.
            CreateDataFolder();
            // Columns are defined once here; later refreshes only clear and refill the rows.
            CreateTables();

            // Make sure Drag and Drop will work.
            OutlookReady = InitializeOutlook();
        }

        protected override void Dispose(bool disposing)
        {
            // Components is null when InitializeComponent has not run, so it is checked before it
            // is disposed.
            if (disposing && (Components != null))
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Events
        /// <summary>
        /// Detaches the handlers from the company that was current before logoff or before the
        /// current company changed. A new delegate for the same instance method compares equal to
        /// the one that was added, so the removal works.
        /// </summary>
        void OwnerDeactiveChange(object sender, EventArgs e)
        {
            // Before the first company change no handlers were attached, so a null SelectedCompany
            // means there is nothing to remove.
            if (SelectedCompany != null)
            {
                SelectedCompany.Changed -= new MutableEntity.UpdatedEventHandler(OwnerRecordChanged);
                SelectedCompany.Updated -= new MutableEntity.UpdatedEventHandler(OwnerRecordUpdated);
            }
        }

        /// <summary>
        /// Each time the current company changes, the handlers move from the previous company to
        /// the new one.
        /// </summary>
        void OwnerActiveChange(object sender, EventArgs e)
        {
            // Detach first, so that the company that was current before stops calling the tree
            // refresh.
            OwnerDeactiveChange(sender, e);
            SelectedCompany = app.State.CurrentCompany;
            SelectedCompany.Changed += new MutableEntity.UpdatedEventHandler(OwnerRecordChanged);
            // The name is cached for the comparison in OwnerRecordUpdated.
            SelectedCompanyName = SelectedCompany.Name;
            SelectedCompany.Updated += new MutableEntity.UpdatedEventHandler(OwnerRecordUpdated);
            // Loads the grid with the new current company's items.
            UpdatePluginPanel();
        }

        /// <summary>
        /// Any change to the selected company's record rebuilds the whole tree.
        /// </summary>
        void OwnerRecordChanged()
        {
            RefreshCompanyTree();
        }

        void OwnerRecordUpdated()
        {
            // Only a rename rebuilds the tree. For example, with "A" cached, a save that leaves
            // the name "A" returns here, while a rename to "B" caches "B" and rebuilds.
            if (SelectedCompanyName == app.State.CurrentCompany.Name)
            {
                return;
            }

            SelectedCompanyName = app.State.CurrentCompany.Name;
            RefreshCompanyTree();
        }

        void UpdatePreferences()
        {
            // LoadFromRegistry returns a new Prefs that replaces the field, so the old settings
            // object is dropped.
            Preferences = Preferences.LoadFromRegistry();
        }

        private bool InitializeOutlook()
        {
            // The value is read from HKLM with resource 90 as the key and resource 61 as the value
            // name; an empty result makes the method return false below.
            OutlookPath = Registry.GetRegistryHKLM(ResourceStrings.Get(90), ResourceStrings.Get(61), "");

            if (OutlookPath == "")
            {
                return false;
            }

            // The separator from resource 62 is appended only when it is missing, so it appears
            // exactly once before the file part.
            if (!OutlookPath.EndsWith(ResourceStrings.Get(62)))
            {
                OutlookPath = OutlookPath + ResourceStrings.Get(62);
            }

            // The file part from resource 91 is appended last; for a registry value X without the
            // separator, the path becomes X, then resource 62, then resource 91.
            OutlookPath = OutlookPath + ResourceStrings.Get(91);

            // A missing file returns false without showing any message.
            if (!File.Exists(OutlookPath))
            {
                return false;
            }

            try
            {
                // Any exception from the reader is reported in a message box, and the method
                // returns false.
                OutlookSession = new MessageReader(OutlookPath);
            }
            catch (Exception)
            {
                MessageBox.Show(ResourceStrings.Get(92), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the two items that EnableSplitterEvents adds to the host tree's menu; only the
        /// expand item gets a click handler.
        /// </summary>
        private void CreateMenuItems()
        {
            TreeMenuItem = new MenuItem();
            TreeMenuItem.Text = ResourceStrings.Get(93);
            TreeMenuItem.Name = ResourceStrings.Get(94);
            ExpandTreeMenuItem = new MenuItem();
            ExpandTreeMenuItem.Text = ResourceStrings.Get(95);
            ExpandTreeMenuItem.Name = ResourceStrings.Get(96);
            ExpandTreeMenuItem.Click += new EventHandler(ExpandTreeMenuItem_Click);
        }

        private void ExpandTreeMenuItem_Click(object sender, EventArgs e)
        {
            // Puts the host tree behind its sibling controls, so the TreeList placed over it shows
            // in front.
            InfoTree.SendToBack();
        }

        void OnActivePanelChanged(string panelName)
        {
            // Reacts only to the panel named by resource 97, the same name
            // AddContactToCompanyClick passes to ShowView.
            if (panelName == ResourceStrings.Get(97))
            {
                if (!Initializing)
                {
                    // Preferences are reloaded before the rebuild, so the node drawing uses the
                    // current highlight setting.
                    UpdatePreferences();
                    RefreshCompanyTree();
                }
            }
        }

        /// <summary>
        /// Runs after each logon and takes the company list of that session; ApplicationLogoff
        /// removes both handlers again.
        /// </summary>
        void PluginPostLoad(object c, EventArgs e)
        {
            CompanyList = app.State.CompanyList;
            CompanyList.DataListChanged += new DataListChangeEventHandler(OnCompanyDataListChanged);
            CompanyList.DataListRemoved += new DataListChangeEventHandler(OnCompanyDataListRemoved);
        }

        void OnCompanyDataListRemoved(object c, DataListChangeEventArgs e)
        {
            // The cast throws if the removed entity is not a Company.
            DroppedCompany = (Company)e.Entity;
            CompanyList = app.State.CompanyList;
            // Rebuilding the tree removes the deleted company's node.
            RefreshCompanyTree();
        }

        void OnCompanyDataListChanged(object c, DataListChangeEventArgs e)
        {
            // The refresh waits until the edited company is saved: its Updated event runs
            // RefreshCompanyGridview, which then detaches itself.
            EditedCompany = (Company)e.Entity;
            EditedCompany.Updated += new MutableEntity.UpdatedEventHandler(RefreshCompanyGridview);
        }

        void RefreshCompanyGridview()
        {
            CompanyList = app.State.CompanyList;
            // Detaching first makes this handler run once per edit, not on every later save of the
            // same company.
            EditedCompany.Updated -= new MutableEntity.UpdatedEventHandler(RefreshCompanyGridview);
            RefreshCompanyTree();

            // The lookup works because RefreshCompanyTree sets KeyFieldName to the company ID
            // column.
            DevExpress.XtraTreeList.Nodes.TreeListNode tNode = TreeList.FindNodeByKeyID(EditedCompany.ID);

            // No node has that key when the company is no longer in the list, so nothing is
            // selected then.
            if (tNode != null)
            {
                tNode.Selected = true;
            }
        }

        void CompanyListDataListChanged(object c, DataListChangeEventArgs e)
        {
            EditedCompany = (Company)e.Entity;
            EditedCompany.Updated += new MutableEntity.UpdatedEventHandler(RefreshCompanyGridview);
        }

        private void CreateDataFolder()
        {
            // The folder sits under the root directory of the host's supplemental files.
            DataFolderPath = app.ActFramework.SupplementalFileManager.RootDirectory.FullName;

            // As in InitializeOutlook, the separator from resource 62 is appended only when it is
            // missing, then the folder part from resource 101.
            if (!DataFolderPath.EndsWith(ResourceStrings.Get(62)))
            {
                DataFolderPath = DataFolderPath + ResourceStrings.Get(62);
            }

            DataFolderPath = DataFolderPath + ResourceStrings.Get(101);

            if (!Directory.Exists(DataFolderPath))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(DataFolderPath);
            }
        }

        private void CreateTables()
        {
            // Eleven columns in all; the two set through Type.GetType with resource 105 are typed,
            // and the rest keep the DataTable default of string.
            ContactTable = new DataTable();
            ContactTable.Columns.Add(ResourceStrings.Get(102));
            ContactTable.Columns.Add(ResourceStrings.Get(103));
            ContactTable.Columns.Add(ResourceStrings.Get(30));
            ContactTable.Columns.Add(ResourceStrings.Get(104));
            ContactTable.Columns[ResourceStrings.Get(104)].DataType = Type.GetType(ResourceStrings.Get(105));
            ContactTable.Columns.Add(ResourceStrings.Get(34));
            ContactTable.Columns[ResourceStrings.Get(34)].DataType = Type.GetType(ResourceStrings.Get(105));
            ContactTable.Columns.Add(ResourceStrings.Get(28));
            ContactTable.Columns.Add(ResourceStrings.Get(32));
            ContactTable.Columns.Add(ResourceStrings.Get(33));
            ContactTable.Columns.Add(ResourceStrings.Get(35));
            ContactTable.Columns.Add(ResourceStrings.Get(37));
            ContactTable.Columns.Add(ResourceStrings.Get(36));

            // The ID and parent ID columns are Guid, so TreeList can match a parent ID against a
            // key; the name and tag columns stay strings.
            CompanyTable = new DataTable();
            CompanyTable.Columns.Add(ResourceStrings.Get(106));
            CompanyTable.Columns.Add(ResourceStrings.Get(107));
            CompanyTable.Columns[ResourceStrings.Get(107)].DataType = typeof(Guid);
            CompanyTable.Columns.Add(ResourceStrings.Get(108));
            CompanyTable.Columns[ResourceStrings.Get(108)].DataType = typeof(Guid);
            CompanyTable.Columns.Add(ResourceStrings.Get(109));
            // Accepted so the empty table starts with no pending changes.
            CompanyTable.AcceptChanges();
        }

        private void AddAllCompaniesRow()
        {
            // Clear drops every row, so each refresh rebuilds the summary row and all company rows
            // from nothing.
            CompanyTable.Clear();
            DataRow tDR = CompanyTable.NewRow();
            // Format resource 110 is filled with the name from resource 111 and two counts, both
            // passed as 0.
            tDR[ResourceStrings.Get(106)] = string.Format(ResourceStrings.Get(110), ResourceStrings.Get(111), 0, 0);
            // An empty ID and an empty parent ID make this the root row. Companies without a
            // parent also get Guid.Empty as parent, and that is the key of this row.
            tDR[ResourceStrings.Get(107)] = Guid.Empty;
            tDR[ResourceStrings.Get(108)] = Guid.Empty;
            // The tag is an empty string rather than DBNull, so TreeList_CustomDrawNodeCell never
            // highlights the summary row.
            tDR[ResourceStrings.Get(109)] = "";
            CompanyTable.Rows.Add(tDR);
        }

        /// <summary>
        /// Rebuilds the tree from the summary row and one row per company of the company list,
        /// under its parent company or, at top level, under the summary row. The tree is keyed by
        /// company ID, so FindNodeByKeyID finds a company's node.
        /// </summary>
        private void RefreshCompanyTree()
        {
            // Clears the old rows and puts the summary row first.
            AddAllCompaniesRow();

            foreach (Company company in app.State.CompanyList)
            {
                DataRow tDR = CompanyTable.NewRow();
                // Company rows leave the tag column unset, so it holds DBNull; that is the value
                // TreeList_CustomDrawNodeCell highlights.
                tDR[ResourceStrings.Get(106)] = company.Name;
                tDR[ResourceStrings.Get(107)] = company.ID;
                // A company with a parent hangs under the parent's node; any other company hangs
                // under the summary row.
                tDR[ResourceStrings.Get(108)] = (company.ParentCompany != null) ? company.ParentCompany.ID : Guid.Empty;
                CompanyTable.Rows.Add(tDR);
            }

            CompanyTable.AcceptChanges();
            // Key and parent fields are set before the data source, so the hierarchy is built when
            // the table is bound.
            TreeList.KeyFieldName = ResourceStrings.Get(107);
            TreeList.ParentFieldName = ResourceStrings.Get(108);
            TreeList.DataSource = CompanyTable;
        }

        private void OutlookDropTabCompanies_Load(object sender, EventArgs e)
        {
            // Needs the Parent chain, which only exists once the control is placed; it moves the
            // TreeList into the host window and fills it.
            EnableSplitterEvents();
            // The grandparent must be an ActTabControl, or the cast throws.
            TabControl = (ActTabControl)this.Parent.Parent;
            // Cleared last, so panel changes that arrive during Load are still ignored.
            Initializing = false;
        }

        /// <summary>
        /// Recreates the grid and view when a layout is modified after State_LayoutChange has
        /// disposed and cleared them. The new instances are not connected to each other or added to
        /// a panel.
        /// </summary>
        void State_LayoutModified(LayoutFileInfo i)
        {
            // Grid and GridView are null only after State_LayoutChange has disposed them.
            if (Grid == null)
            {
                Grid = new GridControl();
            }

            if (GridView == null)
            {
                GridView = new GridView();
            }
        }

        /// <summary>
        /// Only panel layouts dispose the grid; other layout types leave it untouched. The fields
        /// are cleared so that State_LayoutModified creates new ones.
        /// </summary>
        void State_LayoutChange(LayoutFileInfo i)
        {
            // Only panel layouts reach the disposal below.
            if (i.layoutType == Act.UI.LayoutDesigner.LayoutType.Panel)
            {
                Grid.Dispose();
                GridView.Dispose();
                Grid = null;
                GridView = null;
            }
        }

        void ApplicationLogoff(object sender, EventArgs e)
        {
            // CompanyList is null if no logon has happened since construction, so there are no
            // list handlers to remove.
            if (CompanyList != null)
            {
                CompanyList.DataListChanged -= new DataListChangeEventHandler(OnCompanyDataListChanged);
                CompanyList.DataListRemoved -= new DataListChangeEventHandler(OnCompanyDataListRemoved);
            }

            // The handlers for AfterLogon, BeforeLogoff, layouts and panel changes stay attached,
            // so PluginPostLoad runs again at the next logon.
            app.CurrentCompanyChanged -= new EventHandler(OwnerActiveChange);
            app.AfterLogoff -= new EventHandler(ApplicationLogoff);
            this.VisibleChanged -= new EventHandler(OutlookDropTabCompanies_VisibleChanged);
        }

        void OutlookDropTabCompanies_VisibleChanged(object sender, System.EventArgs e)
        {
            // Only becoming visible reloads the grid; hiding does nothing.
            if (this.Visible)
            {
                UpdatePluginPanel();
            }
        }
        #endregion


        #region Plugin Panel
        /// <summary>
        /// Rebuilds the item grid for the given company, or for the current company when none is
        /// given. The whole body is in a try, so any failure is traced and the grid keeps its
        /// previous content.
        /// </summary>
        private void UpdatePluginPanel(Company company = null)
        {
            try
            {
                // With no app or no logged-on user nothing is loaded, and the grid keeps what it
                // had.
                if ((app != null) && app.ActFramework.IsLoggedOn)
                {
                    // Save the current element state.
                    CurrentEntity = (company != null) ? company : app.State.CurrentCompany;

                    if ((CurrentEntity != null) && (CustomEntityManager != null))
                    {
                        CustomEntityFieldDescriptor tField = null;

                        try
                        {
                            // The sort field is looked up by the alias in resource 114. A lookup
                            // that throws, or returns null, ends the method quietly with the grid
                            // unchanged.
                            tField = CustomEntityManager.GetFieldDescriptor(ResourceStrings.Get(114), FieldNameType.Alias);
                        }
                        catch
                        {
                            return;
                        }

                        if (tField == null)
                        {
                            return;
                        }

                        // Fetches the company's items sorted ascending by that field.
                        CustomEntityList<CSE_CLASS> ecl = CustomEntityManager.GetSubEntities(CurrentEntity, new SortCriteria[] { new SortCriteria((PropertyDescriptor)tField, ListSortDirection.Ascending) });
                        // Cleared only after the fetch, so a failed fetch leaves the old rows in
                        // place.
                        ContactTable.Clear();

                        // Each item gives one row: ID, Name and Created from the entity itself,
                        // and eight values read by alias from its fields.
                        for (int i = 0; i < ecl.Count; i++)
                        {
                            DataRow tDR = ContactTable.NewRow();
                            tDR[ResourceStrings.Get(102)] = ecl[i].ID;
                            tDR[ResourceStrings.Get(103)] = ecl[i].Name;
                            tDR[ResourceStrings.Get(104)] = ecl[i].Created;
                            tDR[ResourceStrings.Get(30)] = ecl[i].Fields[ResourceStrings.Get(30), FieldNameType.Alias];
                            tDR[ResourceStrings.Get(34)] = ecl[i].Fields[ResourceStrings.Get(34), FieldNameType.Alias];
                            tDR[ResourceStrings.Get(28)] = ecl[i].Fields[ResourceStrings.Get(28), FieldNameType.Alias];
                            tDR[ResourceStrings.Get(32)] = ecl[i].Fields[ResourceStrings.Get(32), FieldNameType.Alias];
                            tDR[ResourceStrings.Get(33)] = ecl[i].Fields[ResourceStrings.Get(33), FieldNameType.Alias];
                            tDR[ResourceStrings.Get(35)] = ecl[i].Fields[ResourceStrings.Get(35), FieldNameType.Alias];
                            tDR[ResourceStrings.Get(37)] = ecl[i].Fields[ResourceStrings.Get(37), FieldNameType.Alias];
                            tDR[ResourceStrings.Get(36)] = ecl[i].Fields[ResourceStrings.Get(36), FieldNameType.Alias];
                            ContactTable.Rows.Add(tDR);
                            // Each row is accepted as soon as it is added, so the table holds no
                            // pending changes.
                            ContactTable.AcceptChanges();
                        }

                        // The grid shows ContactTable, while the binding source gets the entity
                        // list itself.
                        Grid.DataSource = ContactTable;
                        CompanyBindingSource.DataSource = ecl;
                        // Called directly with nulls to bring the delete button's state in line
                        // with the new rows.
                        GridView_Click(null, null);

                        // Columns exist only once the grid has built them from the data source, so
                        // the column setup is skipped while there are none.
                        if (GridView.Columns.Count > 0)
                        {
                            // The ID, path (alias 30), created (alias 104), alias 28 and alias 36
                            // columns are hidden.
                            GridView.Columns[ResourceStrings.Get(102)].Visible = false;
                            GridView.Columns[ResourceStrings.Get(30)].Caption = ResourceStrings.Get(30);
                            GridView.Columns[ResourceStrings.Get(30)].Visible = false;
                            GridView.Columns[ResourceStrings.Get(104)].Caption = ResourceStrings.Get(115);
                            GridView.Columns[ResourceStrings.Get(104)].Visible = false;
                            GridView.Columns[ResourceStrings.Get(28)].Caption = ResourceStrings.Get(116);
                            GridView.Columns[ResourceStrings.Get(28)].Visible = false;
                            GridView.Columns[ResourceStrings.Get(36)].Visible = false;
                            GridView.Columns[ResourceStrings.Get(34)].Caption = ResourceStrings.Get(117);
                            GridView.Columns[ResourceStrings.Get(34)].DisplayFormat.FormatString = ResourceStrings.Get(118);
                            // Sorting on the alias 34 column overrides the list order:
                            // AttachFileToCompany writes the drop time there, so the newest drop
                            // shows first.
                            GridView.Columns[ResourceStrings.Get(34)].SortIndex = 0;
                            GridView.Columns[ResourceStrings.Get(34)].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                            GridView.Columns[ResourceStrings.Get(28)].Caption = ResourceStrings.Get(116);
                            // Sizes the columns to fit the rows just loaded.
                            GridView.BestFitColumns();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors are traced only when the class switch is on; otherwise they are dropped.
                if (ClassTraceSwitch.Enabled)
                {
                    Trace.WriteLine(ResourceStrings.Get(119) + ex.ToString(), ClassTraceSwitch.DisplayName, System.Diagnostics.TraceLevel.Error);
                }
            }
        }

        private bool UpdateCompanyCheckDate(Company c)
        {
            if (c.Edited == DateTime.Parse(ResourceStrings.Get(120)))
            {
                try
                {
                    c.Update();
                }
                catch (EmptyCompanyNameException ece)
                {
                    MessageBox.Show(ece.Message + ResourceStrings.Get(121), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the switch on first access and keeps it in TraceSwitchCache for later calls.
        /// </summary>
        private static Act.Shared.Diagnostics.TraceSwitch ClassTraceSwitch
        {
            get
            {
                if (TraceSwitchCache == null)
                {
                    TraceSwitchCache = new Act.Shared.Diagnostics.TraceSwitch(typeof(OutlookDropTabCompanies));
                }

                return TraceSwitchCache;
            }
        }

        private void GridView_Click(object sender, EventArgs e)
        {
            // The delete button is enabled only while at least one row is selected.
            DeleteButton.Enabled = (GridView.SelectedRowsCount > 0);
        }

        private void GridView_DoubleClick(object sender, EventArgs e)
        {
            OpenSelectedFile();
        }

        /// <summary>
        /// Reads the focused row's ID, loads that one entity and starts its stored path with the
        /// shell, which opens the file in the program it is associated with.
        /// </summary>
        private void OpenSelectedFile()
        {
            // With no focused row there is nothing to open.
            if (GridView.GetFocusedRow() == null)
            {
                return;
            }

            try
            {
                // The ID cell is turned back into a Guid; a value that is not a Guid throws and
                // ends up in the trace below.
                Guid[] cseIds = new Guid[] { new Guid(GridView.GetFocusedRowCellValue(ResourceStrings.Get(102)).ToString()) };
                CustomEntityList<CSE_CLASS> ecl = CustomEntityManager.GetList(null, cseIds);
                // The path is the alias 30 field, written by AttachFileToCompany; an empty list
                // throws here and is traced.
                string filePath = Parser.GetStringValue(ecl[0].Fields[ResourceStrings.Get(30), FieldNameType.Alias], "");

                // An empty path shows a message and starts nothing.
                if (filePath == "")
                {
                    MessageBox.Show(ResourceStrings.Get(122), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                System.Diagnostics.Process.Start(filePath);
            }
            catch (Exception ex)
            {
                if (ClassTraceSwitch.Enabled)
                {
                    Trace.WriteLine(ResourceStrings.Get(123) + ex.ToString(), ClassTraceSwitch.DisplayName, System.Diagnostics.TraceLevel.Error);
                }
            }
        }

        /// <summary>
        /// Deletes only the focused row's entity after a confirmation, even when several rows are
        /// selected.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                object entityId = GridView.GetFocusedRowCellValue(ResourceStrings.Get(102));

                // No focused row gives no ID, so nothing is deleted.
                if (entityId == null)
                {
                    return;
                }

                Guid[] cseIds = new Guid[] { new Guid(entityId.ToString()) };
                CustomEntityList<CSE_CLASS> ecl = CustomEntityManager.GetList(null, cseIds);

                // The created date and the alias 28 file name fill the prompt, with resources 124
                // and 125 used when a value is missing.
                string createdText = Parser.GetStringValue(ecl[0].Created, ResourceStrings.Get(124));
                string strDivisionName = Parser.GetStringValue(ecl[0].Fields[ResourceStrings.Get(28), FieldNameType.Alias], ResourceStrings.Get(125));
                string message = String.Format(ResourceStrings.Get(126), createdText, strDivisionName);

                // The default button is the second one, No, so pressing Enter cancels the delete.
                DialogResult dr = MessageBox.Show(ResourceStrings.Get(127) + message,
                                    AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (dr == DialogResult.Yes)
                {
                    // After deleting, the grid is reloaded for the current company.
                    CustomEntityManager.Delete(ecl[0]);
                    UpdatePluginPanel();
                }
            }
            catch (System.Exception ex)
            {
                if (ClassTraceSwitch.Enabled)
                {
                    Trace.WriteLine(ResourceStrings.Get(128) + ex.ToString(), ClassTraceSwitch.DisplayName, System.Diagnostics.TraceLevel.Error);
                }
            }
        }

        private void GridView_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
        }

        /// <summary>
        /// Records the saved file under the company: one row with its path, its name and the time
        /// it was dropped, in the fields UpdatePluginPanel reads back.
        /// </summary>
        private void AttachFileToCompany(string filePath, Company co)
        {
            // Creates the row with the company as owner; Update at the end saves it. The path
            // field later feeds OpenSelectedFile, and the name field feeds the delete prompt.
            CSE_CLASS attachment = CustomEntityManager.CreateCustomEntity(co);
            attachment.Fields[ResourceStrings.Get(30), FieldNameType.Alias] = filePath;
            attachment.Fields[ResourceStrings.Get(28), FieldNameType.Alias] = Path.GetFileName(filePath);
            attachment.Fields[ResourceStrings.Get(34), FieldNameType.Alias] = DateTime.Now;
            attachment.Update();
        }

        private void Grid_DragDrop(object sender, DragEventArgs e)
        {
            // A drop on the grid always goes to the host's current company, not to the focused
            // tree node.
            ProcessOutlookDrop(e.Data, app.State.CurrentCompany);
        }

        /// <summary>
        /// Process a drop of Outlook objects.
        /// </summary>
        /// <param name="dataObject">The IDataObject to access the message.</param>
        /// <param name="co">The Company that has focus.</param>
        private void ProcessOutlookDrop(System.Windows.Forms.IDataObject dataObject, Company co)
        {
            // The wrapper gives the dropped items' names through format resource 129 and their
            // contents through resource 130.
            OutlookDataObject dtoData = new OutlookDataObject(dataObject);

            // is it something we can accept?
            string[] astrEmails = (string[])dtoData.GetData(ResourceStrings.Get(129));

            // Validate if there are files to transfer.
            if (astrEmails != null)
            {
                // The stream at index i holds the content of the name at index i.
                MemoryStream[] amfsOutlookFiles = (MemoryStream[])dtoData.GetData(ResourceStrings.Get(130));

                for (int i = 0; i < astrEmails.Length; i++)
                {
                    // GetFileName drops any directory part, so a name such as "dir\x.msg" is saved
                    // as "x.msg" directly in DataFolderPath.
                    string strOutlookFile = Path.GetFileName(astrEmails[i]);
                    MemoryStream mfsStream = amfsOutlookFiles[i];

                    // Empty names, "." and ".." do not name a file in the folder, so those items
                    // are skipped.
                    if (string.IsNullOrEmpty(strOutlookFile) || strOutlookFile == "." || strOutlookFile == "..")
                    {
                        continue;
                    }

                    // file name; a name already taken gets a number, e.g. "mail (1).msg", so no
                    // earlier file is overwritten.
                    string strFullOutlookPath = Parser.GetFreeFilePath(strOutlookFile, name => DataFolderPath + name);

                    // The using block closes the file even if the write throws.
                    using (FileStream fsDest = File.Create(strFullOutlookPath))
                    {
                        // write data
                        mfsStream.WriteTo(fsDest);

                        // close the file
                        fsDest.Close();
                    }

                    // With no company, as for a drop on the summary row or on empty space in the
                    // tree, the file is still saved but no entity records it.
                    if (co != null)
                    {
                        AttachFileToCompany(strFullOutlookPath, co);
                    }
                }

                // The grid is reloaded for the current company, then for the focused node's
                // company when it has one, and the tab holding this control is selected.
                UpdatePluginPanel();
                LoadNodeDetails(FocusedNode);
                TabControl.SelectTab((System.Windows.Forms.TabPage)this.Parent);
            }

            DropText = "";
        }

        /// <summary>
        /// Accepts a drag only when format resource 131 is present; other data leaves Effect as it
        /// was.
        /// </summary>
        private void Grid_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(ResourceStrings.Get(131)))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.All;
            }
        }
        #endregion


        private string CreateUniqueFileName()
        {
            InputDialog frmFileName = new InputDialog();
            frmFileName.ShowDialog();
            return frmFileName.EnteredText;
        }


        #region Miscellaneous
        private void EnableSplitterEvents()
        {
            // Types are compared exactly, so a subclass of either control would not be found.
            foreach (Control iCont in this.Parent.Parent.Parent.Controls)
            {
                if (iCont.GetType() == typeof(Act.UI.Widgets.ThemedSplitter))
                {
                    // Both the splitter and the host tree must be among these controls, because
                    // the code below uses them without checking.
                    TreeSplitter = (Act.UI.Widgets.ThemedSplitter)iCont;
                    TreeSplitter.SplitterMoved += new SplitterEventHandler(SplitterMoved);
                }

                if (iCont.GetType() == typeof(Act.UI.Widgets.HierarchicalEntityInfoTree))
                {
                    InfoTree = iCont as Act.UI.Widgets.HierarchicalEntityInfoTree;
                }
            }

            // Add the menu items to the parent tree.
            CreateMenuItems();
            // The host tree's ContextMenu takes the two old-style items from CreateMenuItems.
            ContextMenu miParent = InfoTree.ContextMenu;

            miParent.MenuItems.Add(TreeMenuItem);
            miParent.MenuItems.Add(ExpandTreeMenuItem);

            // One pixel narrower than the splitter, the same size SplitterMoved keeps it at.
            TreeList.Size = new Size(TreeSplitter.Width - 1, TreeSplitter.Size.Height);
            TreeList.Location = InfoTree.Location;
            // Adding the TreeList to the host window's controls takes it out of this control,
            // because a control has only one parent.
            this.Parent.Parent.Parent.Controls.Add(TreeList);
            InfoTree.SendToBack();
            // Drawn over the host tree, which has just been sent to the back.
            TreeList.BringToFront();
            this.Parent.Parent.Parent.Refresh();
            // Fills the tree now that it is in place.
            RefreshCompanyTree();

            if (TreeList != null && TreeList.FocusedNode != null)
            {
                TreeList.FocusedNode.Expanded = true;
            }
        }

        private void SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Keeps the tree's width and height matched to the splitter after every move.
            TreeList.Size = new Size(TreeSplitter.Width - 1, TreeSplitter.Size.Height);
        }

        /// <summary>
        /// The formats are checked in a fixed order and the first match wins: data carrying both
        /// format 131 and a file list counts as Outlook. When nothing matches, CurrentDragType
        /// keeps its value from the earlier drag.
        /// </summary>
        private void TreeListNodeDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(ResourceStrings.Get(131)))
            {
                CurrentDragType = RENROZA.OutlookDrop.Enums.DragType.Outlook;
                e.Effect = System.Windows.Forms.DragDropEffects.All;
                return;
            }

            TreeListNode node = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;

            if (node != null)
            {
                CurrentDragType = RENROZA.OutlookDrop.Enums.DragType.Node;
                // Dragging a node only allows Move, while the other kinds allow all effects.
                e.Effect = System.Windows.Forms.DragDropEffects.Move;
                return;
            }

            string[] files = e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop) as string[];

            if (files != null && files.Length > 0)
            {
                CurrentDragType = RENROZA.OutlookDrop.Enums.DragType.File;
                e.Effect = System.Windows.Forms.DragDropEffects.All;
                return;
            }

            object html = e.Data.GetData(System.Windows.Forms.DataFormats.Html);

            if (html != null)
            {
                CurrentDragType = RENROZA.OutlookDrop.Enums.DragType.HTML;
                e.Effect = System.Windows.Forms.DragDropEffects.All;
                return;
            }

            object text = e.Data.GetData(System.Windows.Forms.DataFormats.Text);

            if (text != null)
            {
                CurrentDragType = RENROZA.OutlookDrop.Enums.DragType.Text;
                e.Effect = System.Windows.Forms.DragDropEffects.All;
            }
        }

        private TreeListNode GetTreeListNode(System.Windows.Forms.IDataObject data)
        {
            TreeListNode node = (data.GetData(typeof(TreeListNode)) as TreeListNode);

            return node;
        }

        private string GetColumnValue(TreeListNode node)
        {
            string Value = "";

            for (int i = 0; i < TreeList.Columns.Count; i++)
            {
                Value = Value + node.GetValue(i) + (i < (TreeList.Columns.Count - 1) ? ResourceStrings.Get(166) : "");
            }

            return Value;
        }

        /// <summary>
        /// Copies one tree row into a CompanyNodeData, reading the cells by column name; a null
        /// node gives null.
        /// </summary>
        private CompanyNodeData getNodeInformation(TreeListNode node)
        {
            if (node == null)
            {
                return null;
            }

            CompanyNodeData nodeData = new CompanyNodeData();
            // An empty title is used when the cell holds no string.
            nodeData.Title = Parser.GetStringValue(node.GetValue(ResourceStrings.Get(106)), "");
            nodeData.CompanyId = Parser.GetGuidFromObject(node.GetValue(ResourceStrings.Get(107)));
            nodeData.ParentId = Parser.GetGuidFromObject(node.GetValue(ResourceStrings.Get(108)));
            // The tag is kept raw: DBNull for company rows and an empty string for the summary
            // row.
            nodeData.Tag = node.GetValue(ResourceStrings.Get(109));

            return nodeData;
        }

        /// <summary>
        /// The company of a node, found by the company ID that getNodeInformation reads. Gives
        /// null for no node and for the summary row, whose ID is empty.
        /// </summary>
        private Company GetNodeCompany(TreeListNode node)
        {
            CompanyNodeData nodeData = getNodeInformation(node);

            if (nodeData == null || nodeData.CompanyId == Guid.Empty)
            {
                return null;
            }

            return app.ActFramework.Companies.GetCompany(nodeData.CompanyId);
        }

        /// <summary>
        /// The company of the focused node, or null. The action text is a format with the company
        /// name as {0}; it goes to the log.
        /// </summary>
        private Company GetFocusedCompany(string action)
        {
            // Nothing is logged when no company is focused.
            Company company = GetNodeCompany(FocusedNode);

            if (company != null)
            {
                PluginHelper.Logger.WriteLog(false, string.Format(action, company.Name), false);
            }

            return company;
        }

        /// <summary>
        /// Shows the items of the node's company in the grid. No node, or the summary row, leaves
        /// the grid as it is.
        /// </summary>
        private void LoadNodeDetails(TreeListNode node)
        {
            Company company = GetNodeCompany(node);

            if (company != null)
            {
                UpdatePluginPanel(company);
            }
        }

        /// <summary>
        /// Outlook items dropped on a company node are attached to that company, as a drop on the
        /// grid attaches them to the current one. Other drag types are not handled.
        /// </summary>
        private void TreeListDragDrop(object sender, DragEventArgs e)
        {
            if (CurrentDragType != RENROZA.OutlookDrop.Enums.DragType.Outlook)
            {
                return;
            }

            // The drop point comes in screen coordinates and is converted before the hit test;
            // empty space gives a null node and so a null company.
            Point pt = TreeList.PointToClient(new Point(e.X, e.Y));
            ProcessOutlookDrop(e.Data, GetNodeCompany(TreeList.CalcHitInfo(pt).Node));
        }

        private void TreeList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            // When focus lands on the first root node, the summary row, the previously focused
            // node takes its place. For example, moving from company A to the summary row keeps
            // A's node, so the grid stays on A; if no node was focused before, FocusedNode becomes
            // null and the grid is left as it is.
            FocusedNode = e.Node;
            NextFocusNode = e.OldNode;

            if (TreeList.Nodes.FirstNode == FocusedNode)
            {
                FocusedNode = NextFocusNode;
            }

            LoadNodeDetails(FocusedNode);
        }

        /// <summary>
        /// A collapsed node under the pointer is expanded during the drag, so its children become
        /// reachable as drop targets.
        /// </summary>
        private void TreeListDragOver(object sender, DragEventArgs e)
        {
            Point pt = TreeList.PointToClient(new Point(e.X, e.Y));
            TreeListNode node = TreeList.CalcHitInfo(pt).Node;

            if (node != null && !node.Expanded)
            {
                // ExpandAll opens the whole subtree, not only the first level.
                node.ExpandAll();
            }
        }

        private void ExpandAllMenuItem_Click(object sender, EventArgs e)
        {
            TreeHasFocus = true;
            TreeList.ExpandAll();
        }

        private void CollapseAllMenuItem_Click(object sender, EventArgs e)
        {
            TreeHasFocus = false;
            TreeList.CollapseAll();
        }

        #endregion

        #region Actions for Main Menu Items
        private void SettingsItem_Click(object sender, EventArgs e)
        {
            // No company is looked up here; the tag manager's Clear is called on its own.
            app.TagManager.Clear();
        }

        private void MarkCompanyClick(object sender, EventArgs e)
        {
            // The menu actions below all start the same way: they take the focused company, log
            // the action text with its name, and do nothing when there is none.
            Company company = GetFocusedCompany(ResourceStrings.Get(167));

            if (company == null)
            {
                return;
            }

            app.TagManager.Tag(company);
        }

        private void UnmarkCompanyClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(168));

            if (company == null)
            {
                return;
            }

            app.TagManager.Untag(company);
        }

        private void DeleteCompanyClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(169));

            if (company == null)
            {
                return;
            }

            // Asks with No as the default. On Yes the company is deleted and the tree rebuilt; a
            // failure shows the company name and the error, and the tree is not rebuilt.
            if (DialogResult.Yes == MessageBox.Show(string.Format(ResourceStrings.Get(170), company.Name), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                try
                {
                    app.ActFramework.Companies.Delete(company);
                    RefreshCompanyTree();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(ResourceStrings.Get(171), company.Name, ex.Message), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void LockCompanyClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(172));

            if (company == null)
            {
                return;
            }

            // Any answer other than No goes on to make the company private and save it.
            if (DialogResult.No == MessageBox.Show(string.Format(ResourceStrings.Get(173), company.Name), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                return;
            }

            company.Access = AccessType.Private;
            company.Update();
        }

        private void UnlockCompanyClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(172));

            if (company == null)
            {
                return;
            }

            if (DialogResult.No == MessageBox.Show(string.Format(ResourceStrings.Get(174), company.Name), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                return;
            }

            // The access type is saved first, then the accessors are removed and saved again.
            company.Access = AccessType.Public;
            company.Update();
            app.ActFramework.Companies.RemoveAccessors(company);
            company.Update();
        }

        private void LimitedAccessClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(175));

            if (company == null)
            {
                return;
            }

            // The picker gets every accessor that can be chosen and the company's current
            // accessors.
            AccessorPickerDialog dlg = new AccessorPickerDialog(app.ActFramework.Companies.GetAvailableAccessors(), app.ActFramework.Companies.GetAccessors(company), app.ActFramework, (MutableEntity)company);

            if (DialogResult.Cancel == dlg.ShowDialog())
            {
                return;
            }

            // A result other than Cancel makes the company public with the chosen accessors, saved
            // before and after they are set.
            company.Access = AccessType.Public;
            company.Update();
            app.ActFramework.Companies.SetAccessors(company, dlg.SelectedAccessors);
            company.Update();
        }

        private void SendContactsClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(176));

            if (company == null)
            {
                return;
            }

            // With no contacts, an information message names the company and the contact list is
            // not opened.
            ContactList contacts = company.GetContacts(null);

            if (contacts == null || contacts.Count == 0)
            {
                MessageBox.Show(string.Format(ResourceStrings.Get(177), company.Name), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            app.State.ShowContactList(contacts, null, false);
            app.ContactListView.Show();
        }

        private void HistoryClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(178));

            if (company == null)
            {
                return;
            }

            // Opens the history view for a list holding just this company.
            app.HistoryView.Show(app.ActFramework.Companies.CreateCompanyList(company));
        }

        private void MoveCompanyClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(179));

            if (company == null)
            {
                return;
            }

            // Move targets come sorted ascending by the company field named in resource 180.
            SortCriteria[] sort = new SortCriteria[] { new SortCriteria((PropertyDescriptor)app.ActFramework.Companies.GetCompanyFieldDescriptor(ResourceStrings.Get(180), true), ListSortDirection.Ascending) };
            CompanyList targets = app.ActFramework.Companies.GetMoveTargets(company, sort);

            // With no targets, no dialog is shown.
            if (targets != null && targets.Count > 0)
            {
                IDialog dialog = app.CreateDialog(ResourceStrings.Get(181));
                // The dialog created for resource 181 has to implement IMoveCompanyDialog, because
                // moveDialog is used without a null check.
                IMoveCompanyDialog moveDialog = dialog as IMoveCompanyDialog;
                moveDialog.Companies = targets;
                moveDialog.Company = company;

                if (DialogResult.OK == moveDialog.ShowDialog())
                {
                    // The dialog decides between top level and a new parent; either way the
                    // company is saved and the tree rebuilt.
                    if (moveDialog.IsTopLevel)
                    {
                        company.MoveToTopLevel();
                    }
                    else
                    {
                        company.Move(moveDialog.ParentCompany);
                    }

                    company.Update();
                    RefreshCompanyTree();
                }
            }
        }

        private void CopyCompanyClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(182));

            if (company == null)
            {
                return;
            }

            app.CompanyClipboard.Copy(company);
        }

        private void PasteCompanyClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(183));

            if (company == null)
            {
                return;
            }

            // Pastes the copied company data into the focused company.
            app.CompanyClipboard.Paste(company);
        }

        private void AttachFileClick(object sender, EventArgs e)
        {
            Company co = GetFocusedCompany(ResourceStrings.Get(183));
            if (co == null) return;

            System.Windows.Forms.OpenFileDialog fdlg = new System.Windows.Forms.OpenFileDialog();
            fdlg.Title = ResourceStrings.Get(184);

            if (System.Windows.Forms.DialogResult.Cancel == fdlg.ShowDialog())
                return;

            // Unlike a drop, the chosen file is stored as a host attachment on a new history
            // entry, not as a sub-entity row, so it does not appear in the grid.
            Attachment attachment = app.ActFramework.SupplementalFileManager.CreateAttachment(AttachmentMate.History, fdlg.FileName, System.IO.Path.GetFileName(fdlg.FileName), false);

            // The history links only this company, has the Attachment type, takes the current time
            // as both start and end, and gets its texts from resources 163 and 164.
            History history = app.ActFramework.Histories.CreateHistory(null
                , null
                , app.ActFramework.Companies.CreateCompanyList(co)
                , Guid.Empty
                , new HistoryType(SystemHistoryType.Attachment)
                , false
                , System.DateTime.Now
                , System.DateTime.Now
                , ResourceStrings.Get(163)
                , ResourceStrings.Get(164)
                , attachment
                );
            try
            {
                // A failed save shows the error message; the history is then not stored.
                history.Update();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ResourceStrings.Get(165) + ex.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void AddContactToCompanyClick(object sender, EventArgs e)
        {
            Company company = GetFocusedCompany(ResourceStrings.Get(185));

            if (company == null)
            {
                return;
            }

            // The dialog starts from the company's current contacts and its excluded contacts.
            AddRemoveContactFromCompanyDialog dlg = new AddRemoveContactFromCompanyDialog(
                app,
                company.GetContacts(null),
                (Criteria[])null,
                company.GetExcludedContacts(null));

            dlg.ShowDialog();

            // Contacts are replaced and saved only when the dialog reports a change.
            if (dlg.Changed)
            {
                company.SetContacts(dlg.ResultList);
                company.Update();
                app.ShowView(ResourceStrings.Get(97));
            }
        }

        private void ShowPaneClick(object sender, EventArgs e)
        {
            app.DetailPane.Visible = true;
        }

        private void RefreshItem_Click(object sender, EventArgs e)
        {
            // Puts the TreeList behind the host tree, the reverse of what ExpandTreeMenuItem_Click
            // does.
            TreeList.SendToBack();
        }

        private void TreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Highlighting is done only while the preference flag is set.
            if (!Preferences.RegistryFlagThree)
            {
                return;
            }

            // For the focused node only the focused column is painted, and null nodes or columns
            // are skipped.
            if ((e.Node == TreeList.FocusedNode && e.Column != TreeList.FocusedColumn) || (e.Node == null || e.Column == null))
            {
                return;
            }

            // Only cells whose tag is DBNull turn light yellow: every company row, but not the
            // summary row, whose tag is an empty string.
            if (object.Equals(e.Node.GetValue(ResourceStrings.Get(109)), DBNull.Value))
            {
                e.Appearance.BackColor = Color.LightYellow;
            }
        }

        private void PreferencesClick(object sender, EventArgs e)
        {
            // The dialog is disposed when the using block ends, whatever the result.
            using (Preferences_ACT diagPref = new Preferences_ACT(app.ActFramework, AppInfo.sharedC, PluginHelper.SecureLicense))
            {
                if (DialogResult.Cancel == diagPref.ShowDialog())
                    return;
            }

            // After a confirmed dialog, the new settings are loaded and the tree redrawn with
            // them.
            UpdatePreferences();
            RefreshCompanyTree();
        }
        #endregion

        /// <summary>
        /// Designer setup: it creates the controls, puts the grid inside TreePanel, adds the
        /// TreeList to this control (EnableSplitterEvents later moves it into the host window),
        /// builds the context menu and wires every handler used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.Components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlookDropTabCompanies));
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.PreferencesButton = new DevExpress.XtraEditors.SimpleButton();
            this.DeleteButton = new DevExpress.XtraEditors.SimpleButton();
            this.CompanyBindingSource = new System.Windows.Forms.BindingSource(this.Components);
            this.Grid = new DevExpress.XtraGrid.GridControl();
            this.GridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.LookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.Components);
            this.TreePanel = new System.Windows.Forms.Panel();
            this.TreeList = new DevExpress.XtraTreeList.TreeList();
            this.TreeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.Components);
            this.ExpandAllItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CollapseAllItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FirstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.SettingsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MarkCompanyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SecondSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.UnmarkCompanyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteCompanyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ThirdSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.AccessMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LockCompanyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UnlockCompanyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AccessSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.LimitedAccessItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FourthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.SendContactsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HistoryItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PasteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AttachFileItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FifthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.MoveItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SixthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ContactsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditContactsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SeventhSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ShowPaneItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EighthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.RefreshItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridView)).BeginInit();
            this.TreePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TreeList)).BeginInit();
            this.TreeContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.Controls.Add(this.PreferencesButton);
            this.ButtonPanel.Controls.Add(this.DeleteButton);
            resources.ApplyResources(this.ButtonPanel, ResourceStrings.Get(186));
            this.ButtonPanel.Name = ResourceStrings.Get(186);
            // 
            // PreferencesButton
            // 
            resources.ApplyResources(this.PreferencesButton, ResourceStrings.Get(187));
            this.PreferencesButton.Name = ResourceStrings.Get(187);
            this.PreferencesButton.Click += new System.EventHandler(this.PreferencesClick);
            // 
            // DeleteButton
            // 
            resources.ApplyResources(this.DeleteButton, ResourceStrings.Get(188));
            this.DeleteButton.Name = ResourceStrings.Get(188);
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // Grid
            // 
            this.Grid.AllowDrop = true;
            resources.ApplyResources(this.Grid, ResourceStrings.Get(189));
            this.Grid.LookAndFeel.SkinName = ResourceStrings.Get(190);
            this.Grid.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Grid.MainView = this.GridView;
            this.Grid.Name = ResourceStrings.Get(189);
            this.Grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.GridView});
            this.Grid.DragDrop += new System.Windows.Forms.DragEventHandler(this.Grid_DragDrop);
            this.Grid.DragEnter += new System.Windows.Forms.DragEventHandler(this.Grid_DragEnter);
            // 
            // GridView
            // 
            this.GridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.GridView.GridControl = this.Grid;
            this.GridView.Name = ResourceStrings.Get(191);
            this.GridView.OptionsBehavior.Editable = false;
            this.GridView.OptionsMenu.EnableColumnMenu = false;
            this.GridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.GridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.GridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.GridView.OptionsSelection.MultiSelect = true;
            this.GridView.OptionsView.ShowGroupPanel = false;
            this.GridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.GridView_RowStyle);
            this.GridView.DoubleClick += new System.EventHandler(this.GridView_DoubleClick);
            this.GridView.Click += new System.EventHandler(this.GridView_Click);
            // 
            // LookAndFeel
            // 
            this.LookAndFeel.LookAndFeel.SkinName = ResourceStrings.Get(190);
            // 
            // TreePanel
            // 
            this.TreePanel.Controls.Add(this.Grid);
            resources.ApplyResources(this.TreePanel, ResourceStrings.Get(192));
            this.TreePanel.Name = ResourceStrings.Get(192);
            // 
            // TreeList
            // 
            this.TreeList.AllowDrop = true;
            this.TreeList.ContextMenuStrip = this.TreeContextMenu;
            this.TreeList.DragNodesMode = DevExpress.XtraTreeList.TreeListDragNodesMode.Advanced;
            resources.ApplyResources(this.TreeList, ResourceStrings.Get(193));
            this.TreeList.Name = ResourceStrings.Get(193);
            this.TreeList.OptionsBehavior.AllowExpandOnDblClick = false;
            this.TreeList.OptionsBehavior.AutoChangeParent = false;
            this.TreeList.OptionsBehavior.DragNodes = true;
            this.TreeList.OptionsBehavior.Editable = false;
            this.TreeList.OptionsBehavior.ImmediateEditor = false;
            this.TreeList.OptionsBehavior.ResizeNodes = false;
            this.TreeList.OptionsBehavior.ShowToolTips = false;
            this.TreeList.OptionsView.ShowColumns = false;
            this.TreeList.OptionsView.ShowHorzLines = false;
            this.TreeList.OptionsView.ShowIndicator = false;
            this.TreeList.OptionsView.ShowVertLines = false;
            this.TreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.TreeList_FocusedNodeChanged);
            this.TreeList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.TreeList_CustomDrawNodeCell);
            this.TreeList.DragDrop += new System.Windows.Forms.DragEventHandler(this.TreeListDragDrop);
            this.TreeList.DragEnter += new System.Windows.Forms.DragEventHandler(this.TreeListNodeDragEnter);
            this.TreeList.DragOver += new System.Windows.Forms.DragEventHandler(this.TreeListDragOver);
            // 
            // TreeContextMenu
            // 
            this.TreeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ExpandAllItem,
            this.CollapseAllItem,
            this.FirstSeparator,
            this.SettingsItem,
            this.MarkCompanyItem,
            this.SecondSeparator,
            this.UnmarkCompanyItem,
            this.DeleteCompanyItem,
            this.ThirdSeparator,
            this.AccessMenuItem,
            this.FourthSeparator,
            this.SendContactsItem,
            this.HistoryItem,
            this.CopyItem,
            this.PasteItem,
            this.AttachFileItem,
            this.FifthSeparator,
            this.MoveItem,
            this.SixthSeparator,
            this.ContactsMenuItem,
            this.SeventhSeparator,
            this.ShowPaneItem,
            this.EighthSeparator,
            this.RefreshItem});
            this.TreeContextMenu.Name = ResourceStrings.Get(194);
            resources.ApplyResources(this.TreeContextMenu, ResourceStrings.Get(195));
            // 
            // ExpandAllItem
            // 
            this.ExpandAllItem.Image = RENROZA.OutlookDrop.Common.Properties.Resources.expand;
            this.ExpandAllItem.Name = ResourceStrings.Get(196);
            resources.ApplyResources(this.ExpandAllItem, ResourceStrings.Get(196));
            this.ExpandAllItem.Click += new System.EventHandler(this.ExpandAllMenuItem_Click);
            // 
            // CollapseAllItem
            // 
            this.CollapseAllItem.Image = RENROZA.OutlookDrop.Common.Properties.Resources.collapse;
            this.CollapseAllItem.Name = ResourceStrings.Get(197);
            resources.ApplyResources(this.CollapseAllItem, ResourceStrings.Get(197));
            this.CollapseAllItem.Click += new System.EventHandler(this.CollapseAllMenuItem_Click);
            // 
            // FirstSeparator
            // 
            this.FirstSeparator.Name = ResourceStrings.Get(198);
            resources.ApplyResources(this.FirstSeparator, ResourceStrings.Get(198));
            // 
            // SettingsItem
            // 
            this.SettingsItem.Name = ResourceStrings.Get(199);
            resources.ApplyResources(this.SettingsItem, ResourceStrings.Get(199));
            this.SettingsItem.Click += new System.EventHandler(this.SettingsItem_Click);
            // 
            // MarkCompanyItem
            // 
            this.MarkCompanyItem.Name = ResourceStrings.Get(200);
            resources.ApplyResources(this.MarkCompanyItem, ResourceStrings.Get(200));
            this.MarkCompanyItem.Click += new System.EventHandler(this.MarkCompanyClick);
            // 
            // SecondSeparator
            // 
            this.SecondSeparator.Name = ResourceStrings.Get(201);
            resources.ApplyResources(this.SecondSeparator, ResourceStrings.Get(201));
            // 
            // UnmarkCompanyItem
            // 
            this.UnmarkCompanyItem.Name = ResourceStrings.Get(202);
            resources.ApplyResources(this.UnmarkCompanyItem, ResourceStrings.Get(202));
            this.UnmarkCompanyItem.Click += new System.EventHandler(this.UnmarkCompanyClick);
            // 
            // DeleteCompanyItem
            // 
            this.DeleteCompanyItem.Name = ResourceStrings.Get(203);
            resources.ApplyResources(this.DeleteCompanyItem, ResourceStrings.Get(203));
            this.DeleteCompanyItem.Click += new System.EventHandler(this.DeleteCompanyClick);
            // 
            // ThirdSeparator
            // 
            this.ThirdSeparator.Name = ResourceStrings.Get(204);
            resources.ApplyResources(this.ThirdSeparator, ResourceStrings.Get(204));
            // 
            // AccessMenuItem
            // 
            this.AccessMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LockCompanyItem,
            this.UnlockCompanyItem,
            this.AccessSeparator,
            this.LimitedAccessItem});
            this.AccessMenuItem.Name = ResourceStrings.Get(205);
            resources.ApplyResources(this.AccessMenuItem, ResourceStrings.Get(205));
            // 
            // LockCompanyItem
            // 
            this.LockCompanyItem.Name = ResourceStrings.Get(206);
            resources.ApplyResources(this.LockCompanyItem, ResourceStrings.Get(206));
            this.LockCompanyItem.Click += new System.EventHandler(this.LockCompanyClick);
            // 
            // UnlockCompanyItem
            // 
            this.UnlockCompanyItem.Name = ResourceStrings.Get(207);
            resources.ApplyResources(this.UnlockCompanyItem, ResourceStrings.Get(207));
            this.UnlockCompanyItem.Click += new System.EventHandler(this.UnlockCompanyClick);
            // 
            // AccessSeparator
            // 
            this.AccessSeparator.Name = ResourceStrings.Get(208);
            resources.ApplyResources(this.AccessSeparator, ResourceStrings.Get(208));
            // 
            // LimitedAccessItem
            // 
            this.LimitedAccessItem.Name = ResourceStrings.Get(209);
            resources.ApplyResources(this.LimitedAccessItem, ResourceStrings.Get(209));
            this.LimitedAccessItem.Click += new System.EventHandler(this.LimitedAccessClick);
            // 
            // FourthSeparator
            // 
            this.FourthSeparator.Name = ResourceStrings.Get(210);
            resources.ApplyResources(this.FourthSeparator, ResourceStrings.Get(210));
            // 
            // SendContactsItem
            // 
            this.SendContactsItem.Name = ResourceStrings.Get(211);
            resources.ApplyResources(this.SendContactsItem, ResourceStrings.Get(211));
            this.SendContactsItem.Click += new System.EventHandler(this.SendContactsClick);
            // 
            // HistoryItem
            // 
            this.HistoryItem.Name = ResourceStrings.Get(212);
            resources.ApplyResources(this.HistoryItem, ResourceStrings.Get(212));
            this.HistoryItem.Click += new System.EventHandler(this.HistoryClick);
            // 
            // CopyItem
            // 
            this.CopyItem.Name = ResourceStrings.Get(213);
            resources.ApplyResources(this.CopyItem, ResourceStrings.Get(213));
            this.CopyItem.Click += new System.EventHandler(this.CopyCompanyClick);
            // 
            // PasteItem
            // 
            this.PasteItem.Name = ResourceStrings.Get(214);
            resources.ApplyResources(this.PasteItem, ResourceStrings.Get(214));
            this.PasteItem.Click += new System.EventHandler(this.PasteCompanyClick);
            // 
            // AttachFileItem
            // 
            this.AttachFileItem.Name = ResourceStrings.Get(215);
            resources.ApplyResources(this.AttachFileItem, ResourceStrings.Get(215));
            this.AttachFileItem.Click += new System.EventHandler(this.AttachFileClick);
            // 
            // FifthSeparator
            // 
            this.FifthSeparator.Name = ResourceStrings.Get(216);
            resources.ApplyResources(this.FifthSeparator, ResourceStrings.Get(216));
            // 
            // MoveItem
            // 
            this.MoveItem.Name = ResourceStrings.Get(217);
            resources.ApplyResources(this.MoveItem, ResourceStrings.Get(217));
            this.MoveItem.Click += new System.EventHandler(this.MoveCompanyClick);
            // 
            // SixthSeparator
            // 
            this.SixthSeparator.Name = ResourceStrings.Get(218);
            resources.ApplyResources(this.SixthSeparator, ResourceStrings.Get(218));
            // 
            // ContactsMenuItem
            // 
            this.ContactsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.EditContactsItem});
            this.ContactsMenuItem.Name = ResourceStrings.Get(219);
            resources.ApplyResources(this.ContactsMenuItem, ResourceStrings.Get(219));
            // 
            // EditContactsItem
            // 
            this.EditContactsItem.Name = ResourceStrings.Get(220);
            resources.ApplyResources(this.EditContactsItem, ResourceStrings.Get(220));
            this.EditContactsItem.Click += new System.EventHandler(this.AddContactToCompanyClick);
            // 
            // SeventhSeparator
            // 
            this.SeventhSeparator.Name = ResourceStrings.Get(221);
            resources.ApplyResources(this.SeventhSeparator, ResourceStrings.Get(221));
            // 
            // ShowPaneItem
            // 
            this.ShowPaneItem.Name = ResourceStrings.Get(222);
            resources.ApplyResources(this.ShowPaneItem, ResourceStrings.Get(222));
            this.ShowPaneItem.Click += new System.EventHandler(this.ShowPaneClick);
            // 
            // EighthSeparator
            // 
            this.EighthSeparator.Name = ResourceStrings.Get(223);
            resources.ApplyResources(this.EighthSeparator, ResourceStrings.Get(223));
            // 
            // RefreshItem
            // 
            this.RefreshItem.Name = ResourceStrings.Get(224);
            resources.ApplyResources(this.RefreshItem, ResourceStrings.Get(224));
            this.RefreshItem.Click += new System.EventHandler(this.RefreshItem_Click);
            // 
            // OutlookDropTabCompanies
            // 
            resources.ApplyResources(this, ResourceStrings.Get(225));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TreePanel);
            this.Controls.Add(this.ButtonPanel);
            this.Controls.Add(this.TreeList);
            this.Name = ResourceStrings.Get(226);
            this.Load += new System.EventHandler(this.OutlookDropTabCompanies_Load);
            this.ButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CompanyBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridView)).EndInit();
            this.TreePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TreeList)).EndInit();
            this.TreeContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Holds the four values of one tree row, filled by getNodeInformation; each property only
        /// reads or writes its backing field.
        /// </summary>
        internal class CompanyNodeData
        {
            internal string TitleText;
            internal Guid CompanyGuid;
            internal Guid ParentGuid;
            internal object TagValue;

            public CompanyNodeData()
            {
            }

            internal string Title
            {
                get
                {
                    return TitleText;
                }
                set
                {
                    TitleText = value;
                }
            }

            internal Guid CompanyId
            {
                get
                {
                    return CompanyGuid;
                }
                set
                {
                    CompanyGuid = value;
                }
            }

            internal Guid ParentId
            {
                get
                {
                    return ParentGuid;
                }
                set
                {
                    ParentGuid = value;
                }
            }

            /// <summary>
            /// Raw tag cell value: DBNull for company rows and an empty string for the summary row.
            /// </summary>
            internal object Tag
            {
                get
                {
                    return TagValue;
                }
                set
                {
                    TagValue = value;
                }
            }
        }
    };
}
