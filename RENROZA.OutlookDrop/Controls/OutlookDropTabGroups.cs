/*
 * Shows the database's groups in a tree next to a grid of the custom sub-entities stored for the
 * current group, and saves items dragged in through OutlookDataObject as files that are linked to
 * a group. The constructor hooks application events for the current group, the group list,
 * layouts, panel changes and logoff, and prepares preferences, the export folder, both DataTables
 * and an optional .msg reader. On Load, AttachToHost moves GroupTree into the host's container
 * beside its splitter and entity tree. RefreshTree fills GroupEditTable and binds it to the tree;
 * LoadAttachments fills GroupListTable for the current group and binds it to the grid; SelectNode
 * ties the two together by making the tree's pick the current group. Drag-drop and context-menu
 * handlers change groups through the Act framework and then rebuild the tree, and
 * Application_Closing unhooks the events at logoff.
 */
#region NAMESPACES

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.MutableEntities;
using Act.Framework.SupplementalFiles;
using Act.Shared.Collections;
using Act.Shared.Diagnostics;
using Act.UI;
using Act.UI.LayoutDesigner;
using Act.UI.Widgets;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;
using RENROZA.OutlookDrop.Enums;
using RENROZA.OutlookDrop.Forms;
using RENROZA.OutlookDrop.Outlook;
using RENROZA.OutlookDrop.Preferences;
using Resources = RENROZA.OutlookDrop.Common.Properties.Resources;

#endregion

namespace RENROZA.OutlookDrop.Controls
{
    [TraceCategory(TraceCategory.UserControl)]
    public sealed partial class OutlookDropTabGroups : UserControl
    {
        #region FIELDS

        /// <summary>
        /// Host application object, set once in the constructor; every handler reads groups, state
        /// and dialogs through it.
        /// </summary>
        internal ActApplication Application;
        /// <summary>
        /// Store of the CSE_CLASS records. LoadAttachments lists those of the current group,
        /// OpenJournal and CancelButton_Click fetch them by ID, and SaveAssociation hands it to
        /// AttachmentStore.Attach.
        /// </summary>
        internal CustomSubEntityManager<CSE_CLASS> CustomEntityManager;
        /// <summary>
        /// Backing field of the TraceSwitch property. It is static, so every instance shares one
        /// switch, created on the first read.
        /// </summary>
        internal static Act.Shared.Diagnostics.TraceSwitch DiagnosticSwitch;
        /// <summary>
        /// The current group as LoadAttachments last read it, passed as the owner filter to
        /// GetCustomEntities.
        /// </summary>
        internal MutableEntity CurrentEntity;
        internal ACTPluginHelper PluginHelper;
        /// <summary>
        /// Database ID read once in the constructor, so a database must already be open when the
        /// control is built.
        /// </summary>
        internal Guid ApplicationId;
        internal DataGridViewCellStyle GridCellStyle;
        /// <summary>
        /// Rows behind GroupTree: the all-groups row at index 0, then one row per group. The ID and
        /// parent-ID columns are Guid typed, and RefreshTree names them as the tree's key and
        /// parent fields.
        /// </summary>
        internal DataTable GroupEditTable;
        /// <summary>
        /// Folder path built by InitializeExportFolder. ImportOutlookItems writes each dropped item
        /// to this prefix followed by the item's file name.
        /// </summary>
        internal string ExportFolder;
        /// <summary>
        /// Tab control two parent levels up, set in the Load handler. ImportOutlookItems switches
        /// it to this control's page after a drop, so it must be set before any drop arrives.
        /// </summary>
        internal Act.UI.TabPage.ActTabControl HostTabControl;
        /// <summary>
        /// One row per custom entity of the current group. LoadAttachments clears and refills it,
        /// then binds it to AttachmentGrid.
        /// </summary>
        internal DataTable GroupListTable;
        /// <summary>
        /// Remembers whether Expand All or Collapse All was chosen last.
        /// </summary>
        internal bool TreeExpanded;
        /// <summary>
        /// Pairs of display text and pattern lists, joined by '|', in the form
        /// OpenFileDialog.Filter expects; for example "Text Files (*.txt)|*.txt" is one pair.
        /// </summary>
        internal const string FileDialogFilter = "All Files (*.*)|*.*|Word Files (*.doc, *.docx, *.rtf)|*.doc;*.docx;*.rtf|Excel Files (*.xls, *.xlsx, *.xlc, *.xlcx, *.xlw, *.xlwx)|*.xls;*.xlsx;*.xlc;*.xlcx;*.xlw;*.xlwx|Powerpoint Files (*.ppg, *.ppgx, *.pps, *.ppx, *.ppt, *.pptx, *.ppz, *.ppzx)|*.ppg;*.ppgx;*.pps;*.ppx;*.ppt;*.pptx;*.ppz;*.ppzx|Text Files (*.txt)|*.txt|Graphic Files (*.bmp, *.gif, *.jpg, *.png)|*.bmp;*.gif;*.jpg;*.png";
        /// <summary>
        /// True from construction until the Load handler ends. HandleItemType ignores panel changes
        /// while it is set, so the tree isn't rebuilt before AttachToHost has placed GroupTree.
        /// </summary>
        internal bool IsInitializing;
        /// <summary>
        /// The host's entity tree, found by AttachToHost. Its context menu receives both menu
        /// items, and its DataSource is GroupTree's first data source.
        /// </summary>
        internal HierarchicalEntityInfoTree EntityInfoTree;
        /// <summary>
        /// Host splitter found by AttachToHost. Its width and height set GroupTree's size both at
        /// load and on every move.
        /// </summary>
        internal ThemedSplitter Splitter;
        /// <summary>
        /// Classic menu item added to EntityInfoTree's context menu; its click refreshes that tree.
        /// </summary>
        internal MenuItem SecondaryMenuItem;
        /// <summary>
        /// Classic menu item added to EntityInfoTree's context menu next to SecondaryMenuItem; it
        /// has no click handler.
        /// </summary>
        internal MenuItem PrimaryMenuItem;
        /// <summary>
        /// Path read from HKLM and extended by SetupOutlook; the .msg reader is built on it.
        /// </summary>
        internal string OutlookPath;
        /// <summary>
        /// Result of SetupOutlook. SaveAssociation passes OutlookAccess only when this is true, and
        /// null otherwise.
        /// </summary>
        internal bool OutlookAvailable;
        /// <summary>
        /// Reader built on OutlookPath. It stays null whenever SetupOutlook returns before creating
        /// it or the constructor throws.
        /// </summary>
        internal MsgFileReader OutlookAccess;
        /// <summary>
        /// Settings from the registry, replaced by each LoadPreferences call. SettingThree turns on
        /// the tint for private groups in GroupTree_CustomDrawNodeCell.
        /// </summary>
        internal Prefs Preferences;
        /// <summary>
        /// The group whose Updated and Deleted events are hooked. AttachCurrentGroup sets it, and
        /// DetachCurrentGroup unhooks it without clearing the field.
        /// </summary>
        internal Act.Framework.Groups.Group CurrentGroup;
        /// <summary>
        /// Name of the current group when it was last checked. It lets CurrentGroup_Updated skip a
        /// tree rebuild when the name stayed the same.
        /// </summary>
        internal string CurrentGroupName;
        /// <summary>
        /// Group list whose ItemAdded and ItemRemoved events are hooked. It stays null until
        /// RefreshNonDatabaseInfo first fires SubscribeGroupList.
        /// </summary>
        internal GroupList GroupItems;
        /// <summary>
        /// The one added group whose next Updated event is awaited. GroupItems_ItemAdded and
        /// LayoutFiles_ItemChanged both replace it, so only the most recent addition is hooked.
        /// </summary>
        internal Act.Framework.Groups.Group EditedGroup;
        /// <summary>
        /// The group most recently removed from the list, set by GroupItems_ItemRemoved.
        /// </summary>
        internal Act.Framework.Groups.Group ChangedGroup;
        internal const string AllGroupsLabel = "All Groups";
        internal const string GroupNameField = "GroupName";
        /// <summary>
        /// With three arguments, for example string.Format(GroupCountFormat, AllGroupsLabel, 3, 2),
        /// it gives "All Groups - 3 group(s), 2 subgroup(s)".
        /// </summary>
        internal const string GroupCountFormat = "{0} - {1} group(s), {2} subgroup(s)";
        /// <summary>
        /// Reset to empty at the end of every ImportOutlookItems call, whether or not anything was
        /// saved.
        /// </summary>
        internal string PendingDragData;
        /// <summary>
        /// Kind of data recorded by GroupTree_DragEnter and read by GroupTree_DragDrop. It is not
        /// reset, so a drag that matches no kind keeps the previous value.
        /// </summary>
        internal DragType CurrentDragType;
        /// <summary>
        /// Node last chosen in the tree. When the first (all-groups) node gets focus it holds the
        /// node focused before, and ImportOutlookItems selects it again after a drop.
        /// </summary>
        internal TreeListNode FocusedNode;
        /// <summary>
        /// The node that lost focus in the last focus change.
        /// </summary>
        internal TreeListNode NeighborNode;
        /// <summary>
        /// Container for components created with it (binding source, look and feel, both context
        /// menus); Dispose releases it.
        /// </summary>
        internal IContainer Components;
        internal Panel ButtonPanel;
        internal BindingSource GroupsBindingSource;
        /// <summary>
        /// Grid for GroupListTable, built in InitializeComponent. Layout_Closed disposes it and
        /// sets it to null for group layouts, and Layout_Loaded creates a new one.
        /// </summary>
        internal GridControl AttachmentGrid;
        /// <summary>
        /// Main view of AttachmentGrid. Its columns are configured in LoadAttachments, and its
        /// selection enables CancelButton.
        /// </summary>
        internal GridView AttachmentView;
        internal DefaultLookAndFeel LookAndFeel;
        internal Panel TreePanel;
        /// <summary>
        /// DevExpress tree of groups. AttachToHost moves it into the host's container, and
        /// RefreshTree binds it to GroupEditTable.
        /// </summary>
        internal TreeList GroupTree;
        internal ContextMenuStrip GroupContextMenu;
        internal ToolStripMenuItem ExpandAllItem;
        internal ToolStripMenuItem CollapseAllItem;
        internal ToolStripMenuItem RefreshTreeItem;
        internal ToolStripSeparator TreeMenuSeparator1;
        internal ToolStripSeparator TreeMenuSeparator2;
        internal ToolStripMenuItem ShowMembersItem;
        internal ToolStripMenuItem ShowDetailsItem;
        internal ToolStripMenuItem AddGroupItem;
        internal ToolStripMenuItem AddSubgroupItem;
        internal ToolStripMenuItem ManageGroupItem;
        internal ToolStripMenuItem AddContactsItem;
        internal ToolStripMenuItem AssignCategoryItem;
        internal ToolStripMenuItem CopyGroupItem;
        internal ToolStripMenuItem PasteGroupItem;
        internal ToolStripMenuItem MoveGroupItem;
        internal ToolStripMenuItem ShowHistoryItem;
        internal ToolStripSeparator TreeMenuSeparator3;
        internal ToolStripSeparator TreeMenuSeparator4;
        internal ToolStripSeparator TreeMenuSeparator5;
        internal ToolStripSeparator TreeMenuSeparator6;
        internal ToolStripSeparator TreeMenuSeparator7;
        internal ToolStripMenuItem AccessMenuItem;
        internal ToolStripSeparator TreeMenuSeparator8;
        internal ToolStripMenuItem SetReadOnlyItem;
        internal ToolStripMenuItem LockGroupItem;
        internal ToolStripMenuItem UnlockGroupItem;
        internal ToolStripSeparator TreeMenuSeparator9;
        internal ToolStripMenuItem EditAccessorsItem;
        internal ToolStripMenuItem SetAccessItem;
        internal ToolStripMenuItem AttachFileItem;
        internal SimpleButton OkButton;
        /// <summary>
        /// Despite its name, its click deletes the focused grid record, and it is enabled only
        /// while grid rows are selected.
        /// </summary>
        internal SimpleButton CancelButton;
        internal ContextMenuStrip AttachmentContextMenu;
        internal ToolStripMenuItem AttachExpandItem;
        internal ToolStripMenuItem AttachCollapseItem;
        internal ToolStripSeparator AttachMenuSeparator1;
        internal ToolStripMenuItem OpenAttachmentItem;
        internal ToolStripMenuItem SaveAttachmentItem;
        internal ToolStripSeparator AttachMenuSeparator2;
        internal ToolStripMenuItem DeleteAttachmentItem;
        internal ToolStripMenuItem RenameAttachmentItem;
        internal ToolStripSeparator AttachMenuSeparator3;
        internal ToolStripMenuItem ViewMenuItem;
        internal ToolStripMenuItem ViewDetailsItem;
        internal ToolStripMenuItem ViewListItem;
        internal ToolStripSeparator AttachMenuSeparator4;
        internal ToolStripMenuItem ViewGridItem;
        internal ToolStripSeparator AttachMenuSeparator5;
        internal ToolStripMenuItem ExportMenuItem;
        internal ToolStripMenuItem ExportCsvItem;
        internal ToolStripMenuItem ExportXmlItem;
        internal ToolStripMenuItem PrintItem;
        internal ToolStripMenuItem SendItem;
        internal ToolStripSeparator AttachMenuSeparator6;
        internal ToolStripMenuItem FilterItem;
        internal ToolStripSeparator AttachMenuSeparator7;
        internal ToolStripMenuItem SortMenuItem;
        internal ToolStripMenuItem SortAscendingItem;
        internal ToolStripSeparator AttachMenuSeparator8;
        internal ToolStripMenuItem RefreshAttachmentsItem;
        internal ToolStripSeparator AttachMenuSeparator9;
        internal ToolStripMenuItem ClearAttachmentsItem;

        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Builds the controls, hooks the application events and prepares state. Each event hooked
        /// here is unhooked again in Application_Closing, so adding one without a matching removal
        /// there leaves this control still receiving events after logoff.
        /// </summary>
        public OutlookDropTabGroups(ActApplication actApplication, CustomSubEntityManager<CSE_CLASS> managerOutlookDrop, ACTPluginHelper actPluginhelper)
        {
            GridCellStyle = new DataGridViewCellStyle();
            Preferences = new Prefs();
            PendingDragData = "";
            // Set before any event is hooked, so an ActivePanelChanged arriving before Load cannot
            // reach RefreshTree while GroupTree is still outside the host.
            IsInitializing = true;
            // Creates GroupTree, the grid, the buttons and the menus; every later step in this
            // constructor may touch them.
            InitializeComponent();
            GridCellStyle.Format = a.StringTable.Lookup.Invoke(167);
            Application = actApplication;
            ApplicationId = Application.ActFramework.Database.ID;
            CustomEntityManager = managerOutlookDrop;
            PluginHelper = actPluginhelper;
            Application.CurrentGroupChanged += new EventHandler(AttachCurrentGroup);
            Application.CurrentEntityChanged += new EventHandler(DetachCurrentGroup);
            // The group list is first subscribed when RefreshNonDatabaseInfo fires, so GroupItems
            // is null until then.
            Application.RefreshNonDatabaseInfo += new EventHandler(SubscribeGroupList);
            // Additions to CurrentGroupList go to LayoutFiles_ItemChanged, which hooks the added
            // group the same way GroupItems_ItemAdded does.
            Application.ApplicationState.CurrentGroupList.ItemAdded += new DataListChangeEventHandler(LayoutFiles_ItemChanged);
            VisibleChanged += new EventHandler(OutlookDropTabGroups_VisibleChanged);
            Application.BeforeLogoff += new EventHandler(Application_Closing);
            Application.ApplicationState.LayoutUnloaded += new ActApplicationState.LayoutChangeHandler(Layout_Closed);
            Application.ApplicationState.LayoutLoaded += new ActApplicationState.LayoutChangeHandler(Layout_Loaded);
            Application.ActivePanelChanged += new Act.UI.ProxyClasses.ActivePanelChange(HandleItemType);
            // Order matters: preferences come first, the export folder exists on disk before any
            // drop, and the tables exist before RefreshTree or LoadAttachments fill them.
            // SetupOutlook runs last and may show a message box.
            LoadPreferences();
            InitializeExportFolder();
            BuildTables();
            OutlookAvailable = SetupOutlook();
        }
        #endregion

        #region METHODS

        #region DetachCurrentGroup
        /// <summary>
        /// Runs on CurrentEntityChanged and unhooks the current group's Updated and Deleted
        /// handlers. CurrentGroup keeps its value, and removing a handler that is no longer
        /// attached has no effect, so repeated calls are harmless.
        /// </summary>
        private void DetachCurrentGroup(object sender, EventArgs e)
        {
            if (CurrentGroup != null)
            {
                CurrentGroup.Deleted -= new MutableEntity.UpdatedEventHandler(CurrentGroup_Deleted);
                CurrentGroup.Updated -= new MutableEntity.UpdatedEventHandler(CurrentGroup_Updated);
            }
            _ = Application.ApplicationState.CurrentGroup;
        }
        #endregion

        #region AttachCurrentGroup
        /// <summary>
        /// Runs on CurrentGroupChanged: it takes the new current group, remembers its name, hooks
        /// its change events and reloads the grid. Name is read without a null check, so the
        /// application must have a current group when this event fires.
        /// </summary>
        private void AttachCurrentGroup(object sender, EventArgs e)
        {
            CurrentGroup = Application.ApplicationState.CurrentGroup;
            CurrentGroupName = CurrentGroup.Name;
            CurrentGroup.Updated += new MutableEntity.UpdatedEventHandler(CurrentGroup_Updated);
            CurrentGroup.Deleted += new MutableEntity.UpdatedEventHandler(CurrentGroup_Deleted);
            LoadAttachments();
        }
        #endregion

        #region CurrentGroup_Deleted
        /// <summary>
        /// Rebuilds the tree so that the deleted group's row disappears.
        /// </summary>
        private void CurrentGroup_Deleted()
        {
            RefreshTree();
        }
        #endregion

        #region CurrentGroup_Updated
        /// <summary>
        /// Compares the remembered name with the current group's name, so only a rename rebuilds
        /// the tree. Renaming "Sales" to "Sales EU" stores the new name and refreshes; changing any
        /// other field leaves the names equal and returns at once.
        /// </summary>
        private void CurrentGroup_Updated()
        {
            if (string.Equals(CurrentGroupName, Application.ApplicationState.CurrentGroup.Name))
            {
                return;
            }
            CurrentGroupName = Application.ApplicationState.CurrentGroup.Name;
            RefreshTree();
        }
        #endregion

        #region LoadPreferences
        /// <summary>
        /// Replaces Preferences with the object LoadFromRegistry returns; the instance it was
        /// called on is not kept.
        /// </summary>
        private void LoadPreferences()
        {
            Preferences = Preferences.LoadFromRegistry();
        }
        #endregion

        #region SetupOutlook
        /// <summary>
        /// Builds the path from an HKLM value and opens a MsgFileReader on it. It returns false
        /// when the registry value is empty, when the file is missing, or when the reader's
        /// constructor throws; only that last case shows a message.
        /// </summary>
        private bool SetupOutlook()
        {
            OutlookPath = RENROZA.OutlookDrop.Common.Utils.Registry.GetRegistryHKLM(a.StringTable.Lookup.Invoke(168), a.StringTable.Lookup.Invoke(169), "");
            if (string.Equals(OutlookPath, ""))
            {
                return false;
            }
            // The Lookup(170) suffix is appended only when the path doesn't already end with it,
            // so it appears once before the Lookup(171) part whether or not the registry value
            // ends with it.
            if (!OutlookPath.EndsWith(a.StringTable.Lookup.Invoke(170)))
            {
                OutlookPath = string.Concat(OutlookPath, a.StringTable.Lookup.Invoke(170));
            }
            OutlookPath = string.Concat(OutlookPath, a.StringTable.Lookup.Invoke(171));
            if (!File.Exists(OutlookPath))
            {
                return false;
            }
            try
            {
                OutlookAccess = new MsgFileReader(OutlookPath);
            }
            catch (Exception)
            {
                // OutlookAccess keeps its previous value (null at start-up), and the caller stores
                // false in OutlookAvailable.
                MessageBox.Show(a.StringTable.Lookup.Invoke(172), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
        #endregion

        #region Setup_OpenOutlook_Menus
        /// <summary>
        /// Creates new menu items on every call. AttachToHost calls it after finding EntityInfoTree
        /// and then adds both items to that tree's context menu.
        /// </summary>
        private void Setup_OpenOutlook_Menus()
        {
            PrimaryMenuItem = new MenuItem();
            PrimaryMenuItem.Text = a.StringTable.Lookup.Invoke(173);
            PrimaryMenuItem.Name = a.StringTable.Lookup.Invoke(174);
            SecondaryMenuItem = new MenuItem();
            SecondaryMenuItem.Text = a.StringTable.Lookup.Invoke(369);
            SecondaryMenuItem.Name = a.StringTable.Lookup.Invoke(370);
            SecondaryMenuItem.Click += new EventHandler(SecondaryMenuItem_Click);
        }
        #endregion

        #region SecondaryMenuItem_Click
        private void SecondaryMenuItem_Click(object sender, EventArgs e)
        {
            EntityInfoTree.Refresh();
        }
        #endregion

        #region HandleItemType
        /// <summary>
        /// Only a panel named Lookup(178) has an effect: once Load has finished it reloads
        /// preferences and rebuilds the tree. Any other panel name returns without a change, and
        /// the same Lookup(178) name is what SetAccessItem_Click passes to RefreshView.
        /// </summary>
        private void HandleItemType(string panelName)
        {
            if (!string.Equals(panelName, a.StringTable.Lookup.Invoke(178)))
            {
                if (!string.Equals(panelName, a.StringTable.Lookup.Invoke(177)) && !string.Equals(panelName, a.StringTable.Lookup.Invoke(179)))
                {
                    string.Equals(panelName, a.StringTable.Lookup.Invoke(180));
                    return;
                }
            }
            else if (!IsInitializing)
            {
                LoadPreferences();
                RefreshTree();
            }
        }
        #endregion

        #region SubscribeGroupList
        private void SubscribeGroupList(object sender, EventArgs e)
        {
            // The handlers move from the list hooked before to the current one, so they are never
            // doubled.
            if (GroupItems != null)
            {
                GroupItems.ItemAdded -= new DataListChangeEventHandler(GroupItems_ItemAdded);
                GroupItems.ItemRemoved -= new DataListChangeEventHandler(GroupItems_ItemRemoved);
            }
            // The list is read again from ApplicationState each time, so the handlers follow
            // whatever list object the application holds after each refresh.
            GroupItems = Application.ApplicationState.GroupList;
            GroupItems.ItemAdded += new DataListChangeEventHandler(GroupItems_ItemAdded);
            GroupItems.ItemRemoved += new DataListChangeEventHandler(GroupItems_ItemRemoved);
        }
        #endregion

        #region GroupItems_ItemRemoved
        /// <summary>
        /// Records the removed group, reads the group list again and rebuilds the tree without that
        /// group.
        /// </summary>
        private void GroupItems_ItemRemoved(object sender, DataListChangeEventArgs e)
        {
            ChangedGroup = (Act.Framework.Groups.Group)e.Item;
            GroupItems = Application.ApplicationState.GroupList;
            RefreshTree();
        }
        #endregion

        #region GroupItems_ItemAdded
        /// <summary>
        /// Hooks the new group's next update. EditedGroup_Updated unhooks itself, so the handler
        /// runs once per added group. A group added before is unhooked first, as EditedGroup_Updated
        /// only ever unhooks the last one.
        /// </summary>
        private void GroupItems_ItemAdded(object sender, DataListChangeEventArgs e)
        {
            if (EditedGroup != null)
            {
                EditedGroup.Updated -= new MutableEntity.UpdatedEventHandler(EditedGroup_Updated);
            }
            // Items from the list are cast straight to Group; an item of another type would throw
            // InvalidCastException here.
            EditedGroup = (Act.Framework.Groups.Group)e.Item;
            EditedGroup.Updated += new MutableEntity.UpdatedEventHandler(EditedGroup_Updated);
        }
        #endregion

        #region EditedGroup_Updated
        /// <summary>
        /// Runs once after an added group is first saved: it unhooks itself, rebuilds the tree and
        /// selects the new group's node.
        /// </summary>
        private void EditedGroup_Updated()
        {
            GroupItems = Application.ApplicationState.GroupList;
            // Unhooked before the rebuild, so later saves of the same group don't rebuild the tree
            // again.
            EditedGroup.Updated -= new MutableEntity.UpdatedEventHandler(EditedGroup_Updated);
            RefreshTree();
            // FindNodeByKeyID searches the key column that RefreshTree just set as KeyFieldName. A
            // group missing from the rebuilt tree gives null, and nothing is selected.
            TreeListNode node = GroupTree.FindNodeByKeyID(EditedGroup.ID);
            if (node != null)
            {
                node.Selected = true;
            }
        }
        #endregion

        #region LayoutFiles_ItemChanged
        /// <summary>
        /// Runs for additions to CurrentGroupList and shares EditedGroup with GroupItems_ItemAdded,
        /// so whichever of the two fires last holds the only hook.
        /// </summary>
        private void LayoutFiles_ItemChanged(object sender, DataListChangeEventArgs e)
        {
            if (EditedGroup != null)
            {
                EditedGroup.Updated -= new MutableEntity.UpdatedEventHandler(EditedGroup_Updated);
            }
            EditedGroup = (Act.Framework.Groups.Group)e.Item;
            EditedGroup.Updated += new MutableEntity.UpdatedEventHandler(EditedGroup_Updated);
        }
        #endregion

        #region InitializeExportFolder
        /// <summary>
        /// Takes the full path of the supplemental-file repository folder, adds the Lookup(170)
        /// suffix once and then the Lookup(181) part. Directory.CreateDirectory also creates any
        /// missing parent folders, and the Exists test avoids the call when the folder is already
        /// there.
        /// </summary>
        private void InitializeExportFolder()
        {
            ExportFolder = Application.ActFramework.SupplementalFileManager.RepositoryFolder.FullName;
            if (!ExportFolder.EndsWith(a.StringTable.Lookup.Invoke(170)))
            {
                ExportFolder = string.Concat(ExportFolder, a.StringTable.Lookup.Invoke(170));
            }
            ExportFolder = string.Concat(ExportFolder, a.StringTable.Lookup.Invoke(181));
            if (!Directory.Exists(ExportFolder))
            {
                Directory.CreateDirectory(ExportFolder);
            }
        }
        #endregion

        #region BuildTables
        /// <summary>
        /// Creates both tables' schemas. Columns added without a type hold strings. In
        /// GroupListTable, the two columns given a type take it from Type.GetType(Lookup(185)). In
        /// GroupEditTable, the ID and parent-ID columns are Guid, which lets Guid.Empty act as the
        /// key of the all-groups row.
        /// </summary>
        private void BuildTables()
        {
            GroupListTable = new DataTable();
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(182));
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(183));
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(57));
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(184));
            GroupListTable.Columns[a.StringTable.Lookup.Invoke(184)].DataType = Type.GetType(a.StringTable.Lookup.Invoke(185));
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(186));
            GroupListTable.Columns[a.StringTable.Lookup.Invoke(186)].DataType = Type.GetType(a.StringTable.Lookup.Invoke(185));
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(58));
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(187));
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(188));
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(189));
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(83));
            GroupListTable.Columns.Add(a.StringTable.Lookup.Invoke(190));
            GroupEditTable = new DataTable();
            GroupEditTable.Columns.Add(a.StringTable.Lookup.Invoke(371));
            GroupEditTable.Columns.Add(a.StringTable.Lookup.Invoke(192));
            GroupEditTable.Columns[a.StringTable.Lookup.Invoke(192)].DataType = typeof(Guid);
            GroupEditTable.Columns.Add(a.StringTable.Lookup.Invoke(193));
            GroupEditTable.Columns[a.StringTable.Lookup.Invoke(193)].DataType = typeof(Guid);
            GroupEditTable.Columns.Add(a.StringTable.Lookup.Invoke(194));
            GroupEditTable.AcceptChanges();
        }
        #endregion

        #region AddAllGroupsRow
        /// <summary>
        /// Empties GroupEditTable and adds the all-groups row with counts 0 and 0 and Guid.Empty as
        /// both ID and parent. RefreshTree then replaces the counts. The tag is an empty string,
        /// not DBNull, so this row is never tinted.
        /// </summary>
        private void AddAllGroupsRow()
        {
            GroupEditTable.Clear();
            DataRow row = GroupEditTable.NewRow();
            row[a.StringTable.Lookup.Invoke(371)] = string.Format(a.StringTable.Lookup.Invoke(372), a.StringTable.Lookup.Invoke(373), 0, 0);
            row[a.StringTable.Lookup.Invoke(192)] = Guid.Empty;
            row[a.StringTable.Lookup.Invoke(193)] = Guid.Empty;
            row[a.StringTable.Lookup.Invoke(194)] = "";
            GroupEditTable.Rows.Add(row);
        }
        #endregion

        #region RefreshTree
        /// <summary>
        /// Rebuilds GroupEditTable: the all-groups row first, then one row per group of the
        /// current list under its parent group, or under that row (Guid.Empty) at top level.
        /// </summary>
        private void RefreshTree()
        {
            AddAllGroupsRow();
            // Top-level groups and subgroups are counted apart. With A and B at top level and C
            // under A, groups is 2 and subgroups is 1, and row 0's label is formatted with those
            // numbers.
            int groups = 0;
            int subgroups = 0;
            foreach (Act.Framework.Groups.Group group in Application.ApplicationState.GroupList)
            {
                Act.Framework.Groups.Group parent = group.ParentGroup;
                DataRow row = GroupEditTable.NewRow();
                row[a.StringTable.Lookup.Invoke(371)] = group.Name;
                row[a.StringTable.Lookup.Invoke(192)] = group.ID;
                row[a.StringTable.Lookup.Invoke(193)] = parent == null ? Guid.Empty : parent.ID;
                // A private group gets no tag, so the SettingThree preference tints it.
                row[a.StringTable.Lookup.Invoke(194)] = group.AccessType == AccessType.Private ? (object)DBNull.Value : "";
                GroupEditTable.Rows.Add(row);
                if (parent == null)
                {
                    groups++;
                }
                else
                {
                    subgroups++;
                }
            }
            // Row 0 is the all-groups row, because AddAllGroupsRow added it first after clearing
            // the table.
            GroupEditTable.Rows[0][a.StringTable.Lookup.Invoke(371)] = string.Format(a.StringTable.Lookup.Invoke(372), a.StringTable.Lookup.Invoke(373), groups, subgroups);
            GroupEditTable.AcceptChanges();
            // Key and parent field names are set before DataSource, so the tree builds its
            // hierarchy from the ID and parent-ID columns when it is bound.
            GroupTree.KeyFieldName = a.StringTable.Lookup.Invoke(192);
            GroupTree.ParentFieldName = a.StringTable.Lookup.Invoke(193);
            GroupTree.DataSource = GroupEditTable;
            // The grid is reloaded as well, because a rebuild can follow a change of the current
            // group.
            LoadAttachments();
        }
        #endregion

        #region OutlookDropTabGroups_Load
        /// <summary>
        /// Parent is only set once the control is hosted, so placing GroupTree happens here and not
        /// in the constructor. The casts and the Parent chains assume the host's layout: a
        /// different nesting throws.
        /// </summary>
        private void OutlookDropTabGroups_Load(object sender, EventArgs e)
        {
            AttachToHost();
            HostTabControl = (Act.UI.TabPage.ActTabControl)Parent.Parent;
            // Cleared last, so HandleItemType starts refreshing only after GroupTree sits in the
            // host.
            IsInitializing = false;
        }
        #endregion

        #region Layout_Loaded
        /// <summary>
        /// Creates the grid or view only when the field is null, as Layout_Closed leaves it.
        /// Existing instances are kept.
        /// </summary>
        private void Layout_Loaded(LayoutFileInfo layoutFile)
        {
            if (AttachmentGrid == null)
            {
                AttachmentGrid = new GridControl();
            }
            if (AttachmentView == null)
            {
                AttachmentView = new GridView();
            }
        }
        #endregion

        #region Layout_Closed
        private void Layout_Closed(LayoutFileInfo layoutFile)
        {
            // Only closing a group layout disposes the grid and view. The fields are cleared, so
            // Layout_Loaded creates them again.
            if (layoutFile.layoutType == LayoutType.Group)
            {
                AttachmentGrid.Dispose();
                AttachmentView.Dispose();
                AttachmentGrid = null;
                AttachmentView = null;
            }
        }
        #endregion

        #region Application_Closing
        /// <summary>
        /// Unhooks its own Closing handler, so it runs once. The plug-in adds a new tab once a
        /// database is open again, so this one lets go of every application and list event it
        /// hooked.
        /// </summary>
        private void Application_Closing(object sender, EventArgs e)
        {
            // Null when RefreshNonDatabaseInfo never fired, in which case there are no list
            // handlers to remove.
            if (GroupItems != null)
            {
                GroupItems.ItemAdded -= new DataListChangeEventHandler(GroupItems_ItemAdded);
                GroupItems.ItemRemoved -= new DataListChangeEventHandler(GroupItems_ItemRemoved);
            }
            Application.CurrentGroupChanged -= new EventHandler(AttachCurrentGroup);
            Application.BeforeLogoff -= new EventHandler(Application_Closing);
            VisibleChanged -= new EventHandler(OutlookDropTabGroups_VisibleChanged);
            Application.CurrentEntityChanged -= new EventHandler(DetachCurrentGroup);
            Application.RefreshNonDatabaseInfo -= new EventHandler(SubscribeGroupList);
            Application.ApplicationState.CurrentGroupList.ItemAdded -= new DataListChangeEventHandler(LayoutFiles_ItemChanged);
            Application.ApplicationState.LayoutUnloaded -= new ActApplicationState.LayoutChangeHandler(Layout_Closed);
            Application.ApplicationState.LayoutLoaded -= new ActApplicationState.LayoutChangeHandler(Layout_Loaded);
            Application.ActivePanelChanged -= new Act.UI.ProxyClasses.ActivePanelChange(HandleItemType);
        }
        #endregion

        #region OutlookDropTabGroups_VisibleChanged
        /// <summary>
        /// Reloads the grid whenever the tab becomes visible, so changes made while it was hidden
        /// show up; hiding it does nothing.
        /// </summary>
        private void OutlookDropTabGroups_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                LoadAttachments();
            }
        }
        #endregion

        #region LoadAttachments
        /// <summary>
        /// Lists the current group's custom records in the grid. It returns quietly when no one is
        /// logged on, when there is no current group or manager, or when the sort field Lookup(199)
        /// can't be found; in those cases the grid keeps its earlier rows. Any other exception is
        /// written to the trace when error tracing is on and is otherwise dropped.
        /// </summary>
        private void LoadAttachments()
        {
            try
            {
                if (Application != null && Application.ActFramework.IsLoggedOn)
                {
                    CurrentEntity = Application.ApplicationState.CurrentGroup;
                    if (CurrentEntity != null && CustomEntityManager != null)
                    {
                        CustomEntityFieldDescriptor sortField = null;
                        try
                        {
                            sortField = CustomEntityManager.GetCustomEntityFieldDescriptor(a.StringTable.Lookup.Invoke(199), FieldNameType.Display);
                        }
                        catch
                        {
                            return;
                        }
                        if (sortField == null)
                        {
                            return;
                        }
                        // Records are fetched for this group, sorted ascending on the Lookup(199)
                        // field. The grid sort set below then decides the order shown.
                        CustomEntityList<CSE_CLASS> entities = CustomEntityManager.GetCustomEntities(CurrentEntity, new SortCriteria[] { new SortCriteria((PropertyDescriptor)sortField, ListSortDirection.Ascending) });
                        // The table is emptied only after the fetch has succeeded, so a failure
                        // above leaves the old rows in place.
                        GroupListTable.Clear();
                        for (int i = 0; i < entities.Count; i++)
                        {
                            var entity = entities[i];
                            var fields = entity.Fields;
                            DataRow row = GroupListTable.NewRow();
                            // ID, name and creation time come from the record itself; the other
                            // eight columns are read from its fields by display name.
                            row[a.StringTable.Lookup.Invoke(182)] = entity.ID;
                            row[a.StringTable.Lookup.Invoke(183)] = entity.Name;
                            row[a.StringTable.Lookup.Invoke(184)] = entity.Created;
                            row[a.StringTable.Lookup.Invoke(57)] = fields[a.StringTable.Lookup.Invoke(57), FieldNameType.Display];
                            row[a.StringTable.Lookup.Invoke(186)] = fields[a.StringTable.Lookup.Invoke(186), FieldNameType.Display];
                            row[a.StringTable.Lookup.Invoke(58)] = fields[a.StringTable.Lookup.Invoke(58), FieldNameType.Display];
                            row[a.StringTable.Lookup.Invoke(187)] = fields[a.StringTable.Lookup.Invoke(187), FieldNameType.Display];
                            row[a.StringTable.Lookup.Invoke(188)] = fields[a.StringTable.Lookup.Invoke(188), FieldNameType.Display];
                            row[a.StringTable.Lookup.Invoke(189)] = fields[a.StringTable.Lookup.Invoke(189), FieldNameType.Display];
                            row[a.StringTable.Lookup.Invoke(83)] = fields[a.StringTable.Lookup.Invoke(83), FieldNameType.Display];
                            row[a.StringTable.Lookup.Invoke(190)] = fields[a.StringTable.Lookup.Invoke(190), FieldNameType.Display];
                            GroupListTable.Rows.Add(row);
                            GroupListTable.AcceptChanges();
                        }
                        // The grid shows GroupListTable, while GroupsBindingSource holds the
                        // record list. Both are filled in the same index order.
                        AttachmentGrid.DataSource = GroupListTable;
                        GroupsBindingSource.DataSource = entities;
                        // Called directly so that CancelButton's enabled state matches the new
                        // rows.
                        AttachmentView_SelectionChanged(null, null);
                        var columns = AttachmentView.Columns;
                        // Columns exist only once the grid has generated them from the table;
                        // before that this configuration is skipped.
                        if (columns.Count > 0)
                        {
                            columns[a.StringTable.Lookup.Invoke(182)].Visible = false;
                            columns[a.StringTable.Lookup.Invoke(57)].Caption = a.StringTable.Lookup.Invoke(57);
                            columns[a.StringTable.Lookup.Invoke(57)].Visible = false;
                            columns[a.StringTable.Lookup.Invoke(184)].Caption = a.StringTable.Lookup.Invoke(200);
                            columns[a.StringTable.Lookup.Invoke(184)].Visible = false;
                            columns[a.StringTable.Lookup.Invoke(58)].Caption = a.StringTable.Lookup.Invoke(201);
                            columns[a.StringTable.Lookup.Invoke(58)].Visible = false;
                            columns[a.StringTable.Lookup.Invoke(190)].Visible = false;
                            columns[a.StringTable.Lookup.Invoke(186)].Caption = a.StringTable.Lookup.Invoke(202);
                            columns[a.StringTable.Lookup.Invoke(186)].DisplayFormat.FormatString = a.StringTable.Lookup.Invoke(203);
                            // Column Lookup(186) becomes the first sort key, in descending order,
                            // so the newest values appear first whatever order the fetch returned.
                            columns[a.StringTable.Lookup.Invoke(186)].SortIndex = 0;
                            columns[a.StringTable.Lookup.Invoke(186)].SortOrder = ColumnSortOrder.Descending;
                            columns[a.StringTable.Lookup.Invoke(58)].Caption = a.StringTable.Lookup.Invoke(201);
                            AttachmentView.BestFitColumns();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (TraceSwitch.TraceError)
                {
                    Trace.WriteLine(string.Concat(a.StringTable.Lookup.Invoke(204), ex.ToString()), TraceSwitch.DisplayName, System.Diagnostics.TraceLevel.Error);
                }
            }
        }
        #endregion

        #region ValidateGroup
        /// <summary>
        /// When the group's creation time equals the date parsed from Lookup(205), it saves the
        /// group. An EmptyGroupNameException becomes a message and false; any other exception
        /// reaches the caller. DateTime.Parse uses the current culture. Every other case returns
        /// true without saving.
        /// </summary>
        private bool ValidateGroup(Act.Framework.Groups.Group group)
        {
            if (group.Created == DateTime.Parse(a.StringTable.Lookup.Invoke(205)))
            {
                try
                {
                    group.Update();
                }
                catch (EmptyGroupNameException ex)
                {
                    MessageBox.Show(string.Concat(ex.Message, a.StringTable.Lookup.Invoke(375)), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region AttachmentView_SelectionChanged
        /// <summary>
        /// The delete button is enabled only while at least one row is selected; with 0 rows
        /// selected it is disabled. LoadAttachments calls this with null arguments.
        /// </summary>
        private void AttachmentView_SelectionChanged(object sender, EventArgs e)
        {
            CancelButton.Enabled = AttachmentView.SelectedRowsCount > 0;
        }
        #endregion

        #region AttachmentView_DoubleClick
        private void AttachmentView_DoubleClick(object sender, EventArgs e)
        {
            OpenJournal();
        }
        #endregion

        #region OpenJournal
        /// <summary>
        /// Opens the Lookup(57) field of the focused record with Process.Start. An empty field
        /// shows a message instead. A bad ID, a missing record or a failing start is written to the
        /// trace.
        /// </summary>
        private void OpenJournal()
        {
            if (AttachmentView.GetFocusedRow() == null)
            {
                return;
            }
            try
            {
                // The ID cell is re-parsed from its text, and the record is fetched by ID alone
                // (null owner), so its field is read fresh rather than from the grid row.
                Guid[] ids = new Guid[] { new Guid(AttachmentView.GetFocusedRowCellValue(a.StringTable.Lookup.Invoke(182)).ToString()) };
                string journalId = Parser.GetStringValue(CustomEntityManager.GetCustomEntities(null, ids)[0].Fields[a.StringTable.Lookup.Invoke(57), FieldNameType.Display], "");
                if (string.Equals(journalId, ""))
                {
                    MessageBox.Show(a.StringTable.Lookup.Invoke(207), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                System.Diagnostics.Process.Start(journalId);
            }
            catch (Exception ex)
            {
                if (TraceSwitch.TraceError)
                {
                    Trace.WriteLine(string.Concat(a.StringTable.Lookup.Invoke(329), ex.ToString()), TraceSwitch.DisplayName, System.Diagnostics.TraceLevel.Error);
                }
            }
        }
        #endregion

        #region CancelButton_Click
        /// <summary>
        /// Deletes the focused record after a Yes. The question is built from the record's creation
        /// time and its Lookup(58) field, with Lookup(209) and Lookup(210) as fallbacks. No is the
        /// default button, so pressing Enter doesn't delete.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                object id = AttachmentView.GetFocusedRowCellValue(a.StringTable.Lookup.Invoke(182));
                if (id == null)
                {
                    return;
                }
                Guid[] ids = new Guid[] { new Guid(id.ToString()) };
                CustomEntityList<CSE_CLASS> entities = CustomEntityManager.GetCustomEntities(null, ids);
                string created = Parser.GetStringValue(entities[0].Created, a.StringTable.Lookup.Invoke(209));
                string subject = Parser.GetStringValue(entities[0].Fields[a.StringTable.Lookup.Invoke(58), FieldNameType.Display], a.StringTable.Lookup.Invoke(210));
                string description = string.Format(a.StringTable.Lookup.Invoke(211), created, subject);
                if (MessageBox.Show(string.Concat(a.StringTable.Lookup.Invoke(212), description), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    CustomEntityManager.Delete(entities[0]);
                    // Reloads the grid, so the deleted row disappears and the button state is
                    // recomputed.
                    LoadAttachments();
                }
            }
            catch (Exception ex)
            {
                if (TraceSwitch.TraceError)
                {
                    Trace.WriteLine(string.Concat(a.StringTable.Lookup.Invoke(213), ex.ToString()), TraceSwitch.DisplayName, System.Diagnostics.TraceLevel.Error);
                }
            }
        }
        #endregion

        #region AttachmentView_RowStyle
        private void AttachmentView_RowStyle(object sender, RowStyleEventArgs e)
        {
        }
        #endregion

        #region AttachmentGrid_DragDrop
        /// <summary>
        /// Items dropped on the grid go to the application's current group, not to a tree node.
        /// With no current group they are saved but not linked.
        /// </summary>
        private void AttachmentGrid_DragDrop(object sender, DragEventArgs e)
        {
            ImportOutlookItems(e.Data, Application.ApplicationState.CurrentGroup);
        }
        #endregion

        #region ImportOutlookItems
        /// <summary>
        /// Saves each dragged item into ExportFolder under its own file name, numbered when that
        /// name is taken, and, when a group is given, links the file to that group. Names and
        /// bodies arrive as two parallel arrays, so contents[i] is the body of fileNames[i]. A null
        /// name array saves nothing.
        /// </summary>
        private void ImportOutlookItems(IDataObject data, Act.Framework.Groups.Group group)
        {
            OutlookDataObject dataObject = new OutlookDataObject(data);
            // Names are read under the Lookup(55) format and bodies under Lookup(56).
            string[] fileNames = (string[])dataObject.GetData(a.StringTable.Lookup.Invoke(55));
            if (fileNames != null)
            {
                MemoryStream[] contents = (MemoryStream[])dataObject.GetData(a.StringTable.Lookup.Invoke(56));
                for (int i = 0; i < fileNames.Length; i++)
                {
                    // Only the last path part is kept: "sub\mail.msg" becomes "mail.msg". Names
                    // that reduce to empty, "." or ".." are skipped, along with their bodies.
                    string fileName = Path.GetFileName(fileNames[i]);
                    if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
                    {
                        continue;
                    }
                    // No separator is added here. The name is appended straight to the prefix
                    // built in InitializeExportFolder.
                    // A name already in the folder gets a number, "name (1).msg", so an earlier
                    // dropped file is never overwritten.
                    string path = Parser.GetFreeFilePath(fileName, name => string.Concat(ExportFolder, name));
                    using (FileStream fileStream = File.Create(path))
                    {
                        // MemoryStream.WriteTo copies the stream's whole buffer, whatever its
                        // current position.
                        contents[i].WriteTo(fileStream);
                        // The stream is closed before SaveAssociation, also when the copy fails,
                        // so the file is fully written when it is linked.
                        fileStream.Close();
                    }
                    if (group != null)
                    {
                        SaveAssociation(path, group);
                    }
                }
                // After the loop, the grid is reloaded and FocusedNode selected again. A null node
                // or the all-groups row leaves the current group unchanged. The host then switches
                // to this control's tab, which needs HostTabControl from Load.
                LoadAttachments();
                SelectNode(FocusedNode);
                HostTabControl.SelectedTab = (System.Windows.Forms.TabPage)Parent;
            }
            PendingDragData = "";
        }
        #endregion

        #region SaveAssociation
        /// <summary>
        /// The mail fields of a .msg file are read only when Outlook was found at start-up.
        /// </summary>
        private void SaveAssociation(string path, Act.Framework.Groups.Group group)
        {
            // The Display naming passed here matches the naming LoadAttachments uses to read the
            // fields back.
            AttachmentStore.Attach(CustomEntityManager, group, path, FieldNameType.Display, OutlookAvailable ? OutlookAccess : null);
        }
        #endregion

        #region AttachmentGrid_DragEnter
        /// <summary>
        /// Only data in the Lookup(54) format gets an effect; any other data leaves Effect as it
        /// came in.
        /// </summary>
        private void AttachmentGrid_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(a.StringTable.Lookup.Invoke(54)))
            {
                e.Effect = DragDropEffects.All;
            }
        }
        #endregion

        #region ShowInputDialog
        /// <summary>
        /// Shows the dialog modally and returns its EnteredText. The dialog's result is not read.
        /// </summary>
        private string ShowInputDialog()
        {
            InputDialog dialog = new InputDialog();
            dialog.ShowDialog();
            return dialog.EnteredText;
        }
        #endregion

        #region AttachToHost
        /// <summary>
        /// Finds the splitter and entity tree among the controls four parent levels up, matching
        /// exact types only (subclasses don't match); if several match, the last one wins. It then
        /// adds the menu items, sizes GroupTree, moves it into that container and expands its
        /// focused node. Both controls must be found, or reading EntityInfoTree.ContextMenu or
        /// Splitter.Width throws.
        /// </summary>
        private void AttachToHost()
        {
            IEnumerator enumerator = Parent.Parent.Parent.Parent.Controls.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    Control control = (Control)enumerator.Current;
                    if (control.GetType() == typeof(ThemedSplitter))
                    {
                        Splitter = (ThemedSplitter)control;
                        Splitter.SplitterMoved += new SplitterEventHandler(Splitter_SplitterMoved);
                    }
                    if (control.GetType() == typeof(HierarchicalEntityInfoTree))
                    {
                        EntityInfoTree = control as HierarchicalEntityInfoTree;
                    }
                }
            }
            finally
            {
                // The enumerator is walked by hand, so it is disposed here when it supports
                // IDisposable, as a foreach loop would do.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            Setup_OpenOutlook_Menus();
            Menu treeMenu = EntityInfoTree.ContextMenu;
            treeMenu.MenuItems.Add(PrimaryMenuItem);
            treeMenu.MenuItems.Add(SecondaryMenuItem);
            // The tree is one pixel narrower than the splitter it overlays. A splitter 250 wide
            // and 600 high gives a 249 x 600 tree.
            int width = Splitter.Width - 1;
            Size splitterSize = Splitter.Size;
            GroupTree.Size = new Size(width, splitterSize.Height);
            // The tree starts on the host tree's data; RefreshTree later replaces it with
            // GroupEditTable.
            GroupTree.DataSource = EntityInfoTree.DataSource;
            // Adding GroupTree to another container takes it out of this control's Controls, so it
            // sits beside the host's splitter.
            Parent.Parent.Parent.Parent.Controls.Add(GroupTree);
            EntityInfoTree.Refresh();
            // ForceInitialize builds the nodes now, so FocusedNode can be read and expanded right
            // after.
            GroupTree.ForceInitialize();
            Parent.Parent.Parent.Parent.PerformLayout();
            if (GroupTree != null)
            {
                TreeListNode node = GroupTree.FocusedNode;
                if (node != null)
                {
                    node.Expanded = true;
                }
            }
        }
        #endregion

        #region Splitter_SplitterMoved
        /// <summary>
        /// Keeps the sizing rule from AttachToHost (splitter width minus one, splitter height) as
        /// the splitter moves.
        /// </summary>
        private void Splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            GroupTree.Size = new Size(Splitter.Width - 1, Splitter.Size.Height);
        }
        #endregion

        #region GroupTree_DragEnter
        /// <summary>
        /// Tests the data in a fixed order and takes the first match: the Lookup(54) format, a
        /// TreeListNode, a non-empty file list, HTML, then text. Data carrying both a file list and
        /// text counts as File. Node drags allow Move only, and the other kinds allow All. With no
        /// match, Effect and CurrentDragType are left as they were.
        /// </summary>
        private void GroupTree_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(a.StringTable.Lookup.Invoke(54)))
            {
                CurrentDragType = DragType.Outlook;
                e.Effect = DragDropEffects.All;
                return;
            }
            if (e.Data.GetData(typeof(TreeListNode)) is TreeListNode)
            {
                CurrentDragType = DragType.Node;
                e.Effect = DragDropEffects.Move;
                return;
            }
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files != null && files.Length != 0)
            {
                CurrentDragType = DragType.File;
                e.Effect = DragDropEffects.All;
                return;
            }
            if (e.Data.GetData(DataFormats.Html) != null)
            {
                CurrentDragType = DragType.HTML;
                e.Effect = DragDropEffects.All;
                return;
            }
            if (e.Data.GetData(DataFormats.Text) != null)
            {
                CurrentDragType = DragType.Text;
                e.Effect = DragDropEffects.All;
                return;
            }
        }
        #endregion

        #region GetDragNode
        /// <summary>
        /// Gives null when the drag carries no TreeListNode.
        /// </summary>
        private TreeListNode GetDragNode(IDataObject data)
        {
            return data.GetData(typeof(TreeListNode)) as TreeListNode;
        }
        #endregion

        #region BuildNodePath
        /// <summary>
        /// Joins the node's value in every tree column, with the Lookup(248) separator between
        /// values and none after the last. Values x, y and z give x, separator, y, separator, z;
        /// with no columns the result is "".
        /// </summary>
        private string BuildNodePath(TreeListNode node)
        {
            string path = "";
            for (int i = 0; i < GroupTree.Columns.Count; i++)
            {
                path = string.Concat(path, node.GetValue(i), i < GroupTree.Columns.Count - 1 ? a.StringTable.Lookup.Invoke(248) : "");
            }
            return path;
        }
        #endregion

        #region GetNodeData
        /// <summary>
        /// Copies the four GroupEditTable values of a tree row. A null node gives null, and a
        /// missing name becomes "".
        /// </summary>
        private GroupNodeData GetNodeData(TreeListNode node)
        {
            if (node == null)
            {
                return null;
            }
            GroupNodeData data = new GroupNodeData();
            data.Name = Parser.GetStringValue(node.GetValue(a.StringTable.Lookup.Invoke(371)), "");
            data.GroupId = Parser.GetGuidFromObject(node.GetValue(a.StringTable.Lookup.Invoke(192)));
            data.ParentGroupId = Parser.GetGuidFromObject(node.GetValue(a.StringTable.Lookup.Invoke(193)));
            data.Tag = node.GetValue(a.StringTable.Lookup.Invoke(194));
            return data;
        }
        #endregion

        #region GetNodeGroup
        /// <summary>
        /// The all-groups row and a missing node stand for no group.
        /// </summary>
        private Act.Framework.Groups.Group GetNodeGroup(GroupNodeData data)
        {
            if (data == null || data.GroupId == Guid.Empty)
            {
                return null;
            }
            // The ID is looked up again in the framework, so the caller gets the stored group
            // rather than the row's copy of its values.
            return Application.ActFramework.Groups.GetGroup(data.GroupId);
        }
        #endregion

        #region SelectNode
        /// <summary>
        /// GroupTree stands in for the host's group tree, so its choice becomes the current group
        /// and the grid lists that group's items.
        /// </summary>
        private void SelectNode(TreeListNode node)
        {
            Act.Framework.Groups.Group group = GetNodeGroup(GetNodeData(node));
            // A null node or the all-groups row changes nothing: the current group and the grid
            // stay as they were.
            if (group == null)
            {
                return;
            }
            Application.ApplicationState.CurrentGroup = group;
            LoadAttachments();
        }
        #endregion

        #region GetSelectedGroup
        /// <summary>
        /// The group of the focused node. Without one the user is told which action needs it,
        /// and null is returned.
        /// </summary>
        private Act.Framework.Groups.Group GetSelectedGroup(string action)
        {
            // Reads the tree's own focused node, not the FocusedNode field, so with the all-groups
            // row focused the user gets the message.
            Act.Framework.Groups.Group group = GetNodeGroup(GetNodeData(GroupTree.FocusedNode));
            if (group == null)
            {
                MessageBox.Show(action + ": please select a group in the tree first.", AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return group;
        }
        #endregion

        #region GroupTree_DragDrop
        /// <summary>
        /// Acts on the kind GroupTree_DragEnter recorded. Outlook items are stored under the group
        /// they are dropped on; a dragged node's group moves under the target node's group, or to
        /// the top level on the all-groups row. Files, HTML and text have no store.
        /// </summary>
        private void GroupTree_DragDrop(object sender, DragEventArgs e)
        {
            // Drop coordinates arrive in screen space and are converted before the hit test. A
            // drop on empty space gives a null target.
            Point point = GroupTree.PointToClient(new Point(e.X, e.Y));
            GroupNodeData target = GetNodeData(GroupTree.CalcHitInfo(point).Node);
            if (CurrentDragType == DragType.Outlook)
            {
                // Dropping on the all-groups row or on empty space gives a null group: the files
                // are saved but not linked.
                ImportOutlookItems(e.Data, GetNodeGroup(target));
            }
            else if (CurrentDragType == DragType.Node)
            {
                Act.Framework.Groups.Group group = GetNodeGroup(GetNodeData(GetDragNode(e.Data)));
                // Nothing happens when the dragged row is the all-groups row, when the drop lands
                // on empty space, or when the node is dropped on itself.
                if (group == null || target == null || target.GroupId == group.ID)
                {
                    return;
                }
                if (target.GroupId == Guid.Empty)
                {
                    group.MakeTopLevel();
                }
                else
                {
                    group.SetParentGroup(GetNodeGroup(target));
                }
                // The new parent is saved first, then the tree is rebuilt from the saved groups.
                group.Update();
                RefreshTree();
            }
        }
        #endregion

        #region GroupTree_FocusedNodeChanged
        /// <summary>
        /// The first node is the all-groups row. Focusing it selects the group of the node focused
        /// before, so the current group is kept: moving from "Sales" to the top row leaves Sales
        /// current. A null previous node selects nothing.
        /// </summary>
        private void GroupTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            FocusedNode = e.Node;
            NeighborNode = e.OldNode;
            if (GroupTree.Nodes.FirstNode == FocusedNode)
            {
                FocusedNode = NeighborNode;
            }
            SelectNode(FocusedNode);
        }
        #endregion

        #region GroupTree_DragOver
        /// <summary>
        /// Hovering over a collapsed node expands it and all nodes below it, so deeper groups
        /// become drop targets during the drag.
        /// </summary>
        private void GroupTree_DragOver(object sender, DragEventArgs e)
        {
            Point point = GroupTree.PointToClient(new Point(e.X, e.Y));
            TreeListNode node = GroupTree.CalcHitInfo(point).Node;
            if (node != null && !node.Expanded)
            {
                node.ExpandAll();
            }
        }
        #endregion

        #region ExpandAllItem_Click
        /// <summary>
        /// The grid menu's expand item is wired here too, so both menus expand the tree.
        /// </summary>
        private void ExpandAllItem_Click(object sender, EventArgs e)
        {
            TreeExpanded = true;
            GroupTree.ExpandAll();
        }
        #endregion

        #region CollapseAllItem_Click
        /// <summary>
        /// The grid menu's collapse item is wired here too, so both menus collapse the tree.
        /// </summary>
        private void CollapseAllItem_Click(object sender, EventArgs e)
        {
            TreeExpanded = false;
            GroupTree.CollapseAll();
        }
        #endregion

        #region ShowMembersItem_Click
        /// <summary>
        /// No group is taken from the tree; the group manager's own state decides whose members are
        /// shown.
        /// </summary>
        private void ShowMembersItem_Click(object sender, EventArgs e)
        {
            Application.UIGroupManager.ShowGroupMembers();
        }
        #endregion

        #region ShowDetailsItem_Click
        /// <summary>
        /// Opens the edit dialog for the tree's focused group.
        /// </summary>
        private void ShowDetailsItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(398));
            if (group == null)
            {
                return;
            }
            Application.UIGroupManager.ShowEditGroupDialog(group);
        }
        #endregion

        #region AddGroupItem_Click
        /// <summary>
        /// The focused group is passed to the new-group dialog.
        /// </summary>
        private void AddGroupItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(399));
            if (group == null)
            {
                return;
            }
            Application.UIGroupManager.ShowNewGroupDialog(group);
        }
        #endregion

        #region AddSubgroupItem_Click
        /// <summary>
        /// Despite the item's name, this deletes the focused group after a Yes (No is the default)
        /// and rebuilds the tree. A failure shows the group's name and the error text.
        /// </summary>
        private void AddSubgroupItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(400));
            if (group == null)
            {
                return;
            }
            if (DialogResult.Yes == MessageBox.Show(string.Format(a.StringTable.Lookup.Invoke(401), group.Name), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                try
                {
                    Application.ActFramework.Groups.Delete(group);
                    RefreshTree();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(a.StringTable.Lookup.Invoke(402), group.Name, ex.Message), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
        #endregion

        #region LockGroupItem_Click
        /// <summary>
        /// Makes the focused group private after a Yes. RefreshTree stores no tag for private
        /// groups, so the tint appears at the next rebuild; CurrentGroup_Updated rebuilds only on a
        /// rename.
        /// </summary>
        private void LockGroupItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(403));
            if (group == null)
            {
                return;
            }
            if (DialogResult.No == MessageBox.Show(string.Format(a.StringTable.Lookup.Invoke(404), group.Name), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                return;
            }
            group.AccessType = AccessType.Private;
            group.Update();
        }
        #endregion

        #region UnlockGroupItem_Click
        /// <summary>
        /// Makes the group public and saves it, then clears its accessors and saves again, so both
        /// the access type and the empty accessor list are stored.
        /// </summary>
        private void UnlockGroupItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(403));
            if (group == null)
            {
                return;
            }
            if (DialogResult.No == MessageBox.Show(string.Format(a.StringTable.Lookup.Invoke(405), group.Name), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                return;
            }
            group.AccessType = AccessType.Public;
            group.Update();
            Application.ActFramework.Groups.ClearAccessors(group);
            group.Update();
        }
        #endregion

        #region EditAccessorsItem_Click
        /// <summary>
        /// The picker opens with all available accessors and the group's current ones. Any result
        /// other than Cancel makes the group public and stores the selection, with a save after
        /// each step.
        /// </summary>
        private void EditAccessorsItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(406));
            if (group == null)
            {
                return;
            }
            AccessorPickerDialog dialog = new AccessorPickerDialog(Application.ActFramework.Groups.GetAvailableAccessors(), Application.ActFramework.Groups.GetAccessors(group), Application.ActFramework, (MutableEntity)group);
            if (DialogResult.Cancel == dialog.ShowDialog())
            {
                return;
            }
            group.AccessType = AccessType.Public;
            group.Update();
            Application.ActFramework.Groups.SetAccessors(group, dialog.SelectedAccessors);
            group.Update();
        }
        #endregion

        #region AddContactsItem_Click
        /// <summary>
        /// Opens the contact details dialog for the focused group's contacts and then refreshes the
        /// current view. A null or empty contact list shows a message instead.
        /// </summary>
        private void AddContactsItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(407));
            if (group == null)
            {
                return;
            }
            ContactList contacts = group.GetContacts(null);
            if (contacts == null || contacts.Count == 0)
            {
                MessageBox.Show(string.Format(a.StringTable.Lookup.Invoke(408), group.Name), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            Application.ApplicationState.ShowContactDetailsDialog(contacts, null, false);
            Application.CurrentView.RefreshData();
        }
        #endregion

        #region AssignCategoryItem_Click
        /// <summary>
        /// The categories dialog receives a group list built from the focused group.
        /// </summary>
        private void AssignCategoryItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(409));
            if (group == null)
            {
                return;
            }
            Application.UIGroupManager.ShowGroupCategoriesDialog(Application.ActFramework.Groups.GetGroupList(group));
        }
        #endregion

        #region MoveGroupItem_Click
        /// <summary>
        /// Offers a group list sorted ascending on the Lookup(411) field; an empty list does
        /// nothing. The Lookup(412) dialog must implement IMoveGroupDialog, since the as cast gives
        /// null otherwise. On OK, IsNewGroup makes the group top level, and otherwise it goes under
        /// the picked group; the group is then saved and the tree rebuilt.
        /// </summary>
        private void MoveGroupItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(410));
            if (group == null)
            {
                return;
            }
            GroupList groups = Application.ActFramework.Groups.GetGroupList(group, new SortCriteria[] { new SortCriteria((PropertyDescriptor)Application.ActFramework.Groups.GetGroupFieldDescriptor(a.StringTable.Lookup.Invoke(411), true), ListSortDirection.Ascending) });
            if (groups != null && groups.Count > 0)
            {
                IMoveGroupDialog dialog = Application.GetDialog(a.StringTable.Lookup.Invoke(412)) as IMoveGroupDialog;
                dialog.GroupList = groups;
                dialog.GroupToMove = group;
                if (DialogResult.OK == dialog.ShowDialog())
                {
                    if (dialog.IsNewGroup)
                    {
                        group.MakeTopLevel();
                    }
                    else
                    {
                        group.SetParentGroup(dialog.SelectedGroup);
                    }
                    group.Update();
                    RefreshTree();
                }
            }
        }
        #endregion

        #region CopyGroupItem_Click
        /// <summary>
        /// Copying is left entirely to the group manager.
        /// </summary>
        private void CopyGroupItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(413));
            if (group == null)
            {
                return;
            }
            Application.UIGroupManager.CopyGroup(group);
        }
        #endregion

        #region PasteGroupItem_Click
        /// <summary>
        /// Pasting is left entirely to the group manager, with the focused group as the target.
        /// </summary>
        private void PasteGroupItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(414));
            if (group == null)
            {
                return;
            }
            Application.UIGroupManager.PasteGroup(group);
        }
        #endregion

        #region AttachFileItem_Click
        /// <summary>
        /// Attaches a picked file to the focused group through a new history record. Start and end
        /// are both now, the texts come from Lookup(245) and Lookup(246), and a failing save is
        /// shown as a message.
        /// </summary>
        private void AttachFileItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(414));
            if (group == null)
            {
                return;
            }
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = a.StringTable.Lookup.Invoke(266);
            if (DialogResult.Cancel == openFileDialog.ShowDialog())
            {
                return;
            }
            Attachment attachment = Application.ActFramework.SupplementalFileManager.CreateAttachment(AttachmentMate.History, openFileDialog.FileName, Path.GetFileName(openFileDialog.FileName), false);
            History history = Application.ActFramework.Histories.CreateHistory(null, Application.ActFramework.Groups.GetGroupList(group), null, Guid.Empty, new HistoryType(SystemHistoryType.None), false, DateTime.Now, DateTime.Now, a.StringTable.Lookup.Invoke(245), a.StringTable.Lookup.Invoke(246), attachment);
            try
            {
                history.Update();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Concat(a.StringTable.Lookup.Invoke(247), ex.Message), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        #endregion

        #region ShowHistoryItem_Click
        /// <summary>
        /// No group is taken from the tree; the group manager decides which history is shown.
        /// </summary>
        private void ShowHistoryItem_Click(object sender, EventArgs e)
        {
            Application.UIGroupManager.ShowGroupHistory();
        }
        #endregion

        #region SetAccessItem_Click
        /// <summary>
        /// Opens the add/remove contacts dialog seeded with the group's contacts. Only OK adds the
        /// chosen contacts, saves the group and refreshes the Lookup(178) view.
        /// </summary>
        private void SetAccessItem_Click(object sender, EventArgs e)
        {
            Act.Framework.Groups.Group group = GetSelectedGroup(a.StringTable.Lookup.Invoke(415));
            if (group == null)
            {
                return;
            }
            Act.UI.Groups.AddRemoveContactsDialog dialog = new Act.UI.Groups.AddRemoveContactsDialog(Application, group.GetContacts(null), (Act.Framework.Lookups.Criteria[])null);
            dialog.ShowDialog();
            if (dialog.OK)
            {
                group.AddContacts(dialog.SelectedContacts);
                group.Update();
                Application.RefreshView(a.StringTable.Lookup.Invoke(178));
            }
        }
        #endregion

        #region SetReadOnlyItem_Click
        /// <summary>
        /// Sets the active workspace controls to read-only; nothing in this class sets them back.
        /// </summary>
        private void SetReadOnlyItem_Click(object sender, EventArgs e)
        {
            Application.ActiveWorkspaceControls.ReadOnly = true;
        }
        #endregion

        #region RefreshTreeItem_Click
        /// <summary>
        /// Calls the tree's Refresh. GroupEditTable isn't rebuilt; RefreshTree does that. The grid
        /// menu's clear item is wired here as well.
        /// </summary>
        private void RefreshTreeItem_Click(object sender, EventArgs e)
        {
            GroupTree.Refresh();
        }
        #endregion

        #region GroupTree_CustomDrawNodeCell
        /// <summary>
        /// When SettingThree is on, cells of rows whose tag is DBNull (private groups, as
        /// RefreshTree writes them) get a light yellow background. Cells of the focused node
        /// outside the focused column, and events with no node or column, return early and keep the
        /// default look.
        /// </summary>
        private void GroupTree_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            if (!Preferences.SettingThree)
            {
                return;
            }
            if (e.Node == GroupTree.FocusedNode && e.Column != GroupTree.FocusedColumn || (e.Node == null || e.Column == null))
            {
                return;
            }
            if (object.Equals(e.Node[a.StringTable.Lookup.Invoke(194)], DBNull.Value))
            {
                e.Appearance.BackColor = Color.LightYellow;
            }
        }
        #endregion

        #region OkButton_Click
        /// <summary>
        /// Opens the preferences dialog. Unless it is cancelled, preferences are reloaded and the
        /// tree rebuilt, so a changed SettingThree shows at once. The using block disposes the
        /// dialog.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            using (Preferences_ACT dialog = new Preferences_ACT(Application.ActFramework, AppInfo.sharedC, PluginHelper.SecureLicense))
            {
                if (DialogResult.Cancel == dialog.ShowDialog())
                {
                    return;
                }
                LoadPreferences();
                RefreshTree();
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases the Components container, and so the components created with it, only on an
        /// explicit dispose, then lets the base class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Components != null)
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Creates every control and menu item, suspends layout, applies the resources for each
        /// name, wires the events, adds TreePanel, ButtonPanel and GroupTree to this control, and
        /// resumes layout. The Load handler hooked here runs AttachToHost once the control is
        /// hosted.
        /// </summary>
        private void InitializeComponent()
        {
            Components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OutlookDropTabGroups));
            ButtonPanel = new Panel();
            OkButton = new SimpleButton();
            CancelButton = new SimpleButton();
            GroupsBindingSource = new BindingSource(Components);
            AttachmentGrid = new GridControl();
            AttachmentView = new GridView();
            LookAndFeel = new DefaultLookAndFeel(Components);
            TreePanel = new Panel();
            GroupTree = new TreeList();
            GroupContextMenu = new ContextMenuStrip(Components);
            ExpandAllItem = new ToolStripMenuItem();
            CollapseAllItem = new ToolStripMenuItem();
            TreeMenuSeparator1 = new ToolStripSeparator();
            ShowMembersItem = new ToolStripMenuItem();
            ShowDetailsItem = new ToolStripMenuItem();
            TreeMenuSeparator3 = new ToolStripSeparator();
            AddGroupItem = new ToolStripMenuItem();
            AddSubgroupItem = new ToolStripMenuItem();
            TreeMenuSeparator4 = new ToolStripSeparator();
            ManageGroupItem = new ToolStripMenuItem();
            LockGroupItem = new ToolStripMenuItem();
            UnlockGroupItem = new ToolStripMenuItem();
            TreeMenuSeparator9 = new ToolStripSeparator();
            EditAccessorsItem = new ToolStripMenuItem();
            TreeMenuSeparator5 = new ToolStripSeparator();
            AddContactsItem = new ToolStripMenuItem();
            AssignCategoryItem = new ToolStripMenuItem();
            CopyGroupItem = new ToolStripMenuItem();
            PasteGroupItem = new ToolStripMenuItem();
            AttachFileItem = new ToolStripMenuItem();
            TreeMenuSeparator6 = new ToolStripSeparator();
            MoveGroupItem = new ToolStripMenuItem();
            ShowHistoryItem = new ToolStripMenuItem();
            TreeMenuSeparator7 = new ToolStripSeparator();
            AccessMenuItem = new ToolStripMenuItem();
            SetAccessItem = new ToolStripMenuItem();
            TreeMenuSeparator8 = new ToolStripSeparator();
            SetReadOnlyItem = new ToolStripMenuItem();
            TreeMenuSeparator2 = new ToolStripSeparator();
            RefreshTreeItem = new ToolStripMenuItem();
            AttachmentContextMenu = new ContextMenuStrip(Components);
            AttachExpandItem = new ToolStripMenuItem();
            AttachCollapseItem = new ToolStripMenuItem();
            AttachMenuSeparator1 = new ToolStripSeparator();
            OpenAttachmentItem = new ToolStripMenuItem();
            SaveAttachmentItem = new ToolStripMenuItem();
            AttachMenuSeparator2 = new ToolStripSeparator();
            DeleteAttachmentItem = new ToolStripMenuItem();
            RenameAttachmentItem = new ToolStripMenuItem();
            AttachMenuSeparator3 = new ToolStripSeparator();
            ViewMenuItem = new ToolStripMenuItem();
            ViewDetailsItem = new ToolStripMenuItem();
            ViewListItem = new ToolStripMenuItem();
            AttachMenuSeparator4 = new ToolStripSeparator();
            ViewGridItem = new ToolStripMenuItem();
            AttachMenuSeparator5 = new ToolStripSeparator();
            ExportMenuItem = new ToolStripMenuItem();
            ExportCsvItem = new ToolStripMenuItem();
            ExportXmlItem = new ToolStripMenuItem();
            PrintItem = new ToolStripMenuItem();
            SendItem = new ToolStripMenuItem();
            AttachMenuSeparator6 = new ToolStripSeparator();
            FilterItem = new ToolStripMenuItem();
            AttachMenuSeparator7 = new ToolStripSeparator();
            SortMenuItem = new ToolStripMenuItem();
            SortAscendingItem = new ToolStripMenuItem();
            AttachMenuSeparator8 = new ToolStripSeparator();
            RefreshAttachmentsItem = new ToolStripMenuItem();
            AttachMenuSeparator9 = new ToolStripSeparator();
            ClearAttachmentsItem = new ToolStripMenuItem();
            ButtonPanel.SuspendLayout();
            ((ISupportInitialize)GroupsBindingSource).BeginInit();
            AttachmentGrid.BeginInit();
            AttachmentView.BeginInit();
            TreePanel.SuspendLayout();
            GroupTree.BeginInit();
            GroupContextMenu.SuspendLayout();
            AttachmentContextMenu.SuspendLayout();
            SuspendLayout();
            ButtonPanel.Controls.Add(OkButton);
            ButtonPanel.Controls.Add(CancelButton);
            resources.ApplyResources(ButtonPanel, a.StringTable.Lookup.Invoke(268));
            ButtonPanel.Name = a.StringTable.Lookup.Invoke(268);
            resources.ApplyResources(OkButton, a.StringTable.Lookup.Invoke(269));
            OkButton.Name = a.StringTable.Lookup.Invoke(269);
            OkButton.Click += new EventHandler(OkButton_Click);
            resources.ApplyResources(CancelButton, a.StringTable.Lookup.Invoke(270));
            CancelButton.Name = a.StringTable.Lookup.Invoke(270);
            CancelButton.Click += new EventHandler(CancelButton_Click);
            AttachmentGrid.AllowDrop = true;
            resources.ApplyResources(AttachmentGrid, a.StringTable.Lookup.Invoke(271));
            AttachmentGrid.LookAndFeel.SkinName = a.StringTable.Lookup.Invoke(72);
            AttachmentGrid.LookAndFeel.UseDefaultLookAndFeel = false;
            AttachmentGrid.MainView = AttachmentView;
            AttachmentGrid.Name = a.StringTable.Lookup.Invoke(271);
            AttachmentGrid.ViewCollection.AddRange(new BaseView[] { AttachmentView });
            AttachmentGrid.DragDrop += new DragEventHandler(AttachmentGrid_DragDrop);
            AttachmentGrid.DragEnter += new DragEventHandler(AttachmentGrid_DragEnter);
            AttachmentView.FocusRectStyle = DrawFocusRectStyle.CellFocus;
            AttachmentView.GridControl = AttachmentGrid;
            AttachmentView.Name = a.StringTable.Lookup.Invoke(272);
            AttachmentView.OptionsBehavior.Editable = false;
            AttachmentView.OptionsCustomization.AllowGroup = false;
            AttachmentView.OptionsView.ShowGroupPanel = false;
            AttachmentView.OptionsView.ShowIndicator = false;
            AttachmentView.OptionsView.ShowHorzLines = false;
            AttachmentView.OptionsView.ColumnAutoWidth = true;
            AttachmentView.OptionsMenu.EnableColumnMenu = false;
            AttachmentView.RowStyle += new RowStyleEventHandler(AttachmentView_RowStyle);
            AttachmentView.DoubleClick += new EventHandler(AttachmentView_DoubleClick);
            AttachmentView.SelectionChanged += new EventHandler(AttachmentView_SelectionChanged);
            LookAndFeel.LookAndFeel.SkinName = a.StringTable.Lookup.Invoke(72);
            TreePanel.Controls.Add(AttachmentGrid);
            resources.ApplyResources(TreePanel, a.StringTable.Lookup.Invoke(273));
            TreePanel.Name = a.StringTable.Lookup.Invoke(273);
            GroupTree.AllowDrop = true;
            GroupTree.ContextMenuStrip = GroupContextMenu;
            GroupTree.DragNodesMode = TreeListDragNodesMode.Advanced;
            resources.ApplyResources(GroupTree, a.StringTable.Lookup.Invoke(416));
            GroupTree.Name = a.StringTable.Lookup.Invoke(416);
            GroupTree.OptionsView.ShowColumns = false;
            GroupTree.OptionsView.ShowIndicator = false;
            GroupTree.OptionsView.AutoWidth = true;
            GroupTree.OptionsView.ShowHorzLines = false;
            GroupTree.OptionsView.ShowVertLines = false;
            GroupTree.OptionsView.ShowRoot = false;
            GroupTree.OptionsView.ShowButtons = false;
            GroupTree.OptionsBehavior.Editable = false;
            GroupTree.OptionsBehavior.AllowMove = false;
            GroupTree.OptionsBehavior.AllowHide = false;
            GroupTree.OptionsBehavior.AllowSort = false;
            GroupTree.FocusedNodeChanged += new FocusedNodeChangedEventHandler(GroupTree_FocusedNodeChanged);
            GroupTree.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(GroupTree_CustomDrawNodeCell);
            GroupTree.DragDrop += new DragEventHandler(GroupTree_DragDrop);
            GroupTree.DragEnter += new DragEventHandler(GroupTree_DragEnter);
            GroupTree.DragOver += new DragEventHandler(GroupTree_DragOver);
            GroupContextMenu.Items.AddRange(new ToolStripItem[] { ExpandAllItem, CollapseAllItem, TreeMenuSeparator1, ShowMembersItem, ShowDetailsItem, TreeMenuSeparator3, AddGroupItem, AddSubgroupItem, TreeMenuSeparator4, ManageGroupItem, TreeMenuSeparator5, AddContactsItem, AssignCategoryItem, CopyGroupItem, PasteGroupItem, AttachFileItem, TreeMenuSeparator6, MoveGroupItem, ShowHistoryItem, TreeMenuSeparator7, AccessMenuItem, TreeMenuSeparator8, SetReadOnlyItem, TreeMenuSeparator2, RefreshTreeItem });
            GroupContextMenu.Name = a.StringTable.Lookup.Invoke(275);
            resources.ApplyResources(GroupContextMenu, a.StringTable.Lookup.Invoke(417));
            ExpandAllItem.Image = Resources.expand;
            ExpandAllItem.Name = a.StringTable.Lookup.Invoke(418);
            resources.ApplyResources(ExpandAllItem, a.StringTable.Lookup.Invoke(418));
            ExpandAllItem.Click += new EventHandler(ExpandAllItem_Click);
            CollapseAllItem.Image = Resources.collapse;
            CollapseAllItem.Name = a.StringTable.Lookup.Invoke(419);
            resources.ApplyResources(CollapseAllItem, a.StringTable.Lookup.Invoke(419));
            CollapseAllItem.Click += new EventHandler(CollapseAllItem_Click);
            TreeMenuSeparator1.Name = a.StringTable.Lookup.Invoke(420);
            resources.ApplyResources(TreeMenuSeparator1, a.StringTable.Lookup.Invoke(420));
            ShowMembersItem.Name = a.StringTable.Lookup.Invoke(421);
            resources.ApplyResources(ShowMembersItem, a.StringTable.Lookup.Invoke(421));
            ShowMembersItem.Click += new EventHandler(ShowMembersItem_Click);
            ShowDetailsItem.Name = a.StringTable.Lookup.Invoke(422);
            resources.ApplyResources(ShowDetailsItem, a.StringTable.Lookup.Invoke(422));
            ShowDetailsItem.Click += new EventHandler(ShowDetailsItem_Click);
            TreeMenuSeparator3.Name = a.StringTable.Lookup.Invoke(423);
            resources.ApplyResources(TreeMenuSeparator3, a.StringTable.Lookup.Invoke(423));
            AddGroupItem.Name = a.StringTable.Lookup.Invoke(424);
            resources.ApplyResources(AddGroupItem, a.StringTable.Lookup.Invoke(424));
            AddGroupItem.Click += new EventHandler(AddGroupItem_Click);
            AddSubgroupItem.Name = a.StringTable.Lookup.Invoke(425);
            resources.ApplyResources(AddSubgroupItem, a.StringTable.Lookup.Invoke(425));
            AddSubgroupItem.Click += new EventHandler(AddSubgroupItem_Click);
            TreeMenuSeparator4.Name = a.StringTable.Lookup.Invoke(426);
            resources.ApplyResources(TreeMenuSeparator4, a.StringTable.Lookup.Invoke(426));
            ManageGroupItem.DropDownItems.AddRange(new ToolStripItem[] { LockGroupItem, UnlockGroupItem, TreeMenuSeparator9, EditAccessorsItem });
            ManageGroupItem.Name = a.StringTable.Lookup.Invoke(427);
            resources.ApplyResources(ManageGroupItem, a.StringTable.Lookup.Invoke(427));
            LockGroupItem.Name = a.StringTable.Lookup.Invoke(428);
            resources.ApplyResources(LockGroupItem, a.StringTable.Lookup.Invoke(428));
            LockGroupItem.Click += new EventHandler(LockGroupItem_Click);
            UnlockGroupItem.Name = a.StringTable.Lookup.Invoke(429);
            resources.ApplyResources(UnlockGroupItem, a.StringTable.Lookup.Invoke(429));
            UnlockGroupItem.Click += new EventHandler(UnlockGroupItem_Click);
            TreeMenuSeparator9.Name = a.StringTable.Lookup.Invoke(430);
            resources.ApplyResources(TreeMenuSeparator9, a.StringTable.Lookup.Invoke(430));
            EditAccessorsItem.Name = a.StringTable.Lookup.Invoke(431);
            resources.ApplyResources(EditAccessorsItem, a.StringTable.Lookup.Invoke(431));
            EditAccessorsItem.Click += new EventHandler(EditAccessorsItem_Click);
            TreeMenuSeparator5.Name = a.StringTable.Lookup.Invoke(432);
            resources.ApplyResources(TreeMenuSeparator5, a.StringTable.Lookup.Invoke(432));
            AddContactsItem.Name = a.StringTable.Lookup.Invoke(433);
            resources.ApplyResources(AddContactsItem, a.StringTable.Lookup.Invoke(433));
            AddContactsItem.Click += new EventHandler(AddContactsItem_Click);
            AssignCategoryItem.Name = a.StringTable.Lookup.Invoke(434);
            resources.ApplyResources(AssignCategoryItem, a.StringTable.Lookup.Invoke(434));
            AssignCategoryItem.Click += new EventHandler(AssignCategoryItem_Click);
            CopyGroupItem.Name = a.StringTable.Lookup.Invoke(435);
            resources.ApplyResources(CopyGroupItem, a.StringTable.Lookup.Invoke(435));
            CopyGroupItem.Click += new EventHandler(CopyGroupItem_Click);
            PasteGroupItem.Name = a.StringTable.Lookup.Invoke(436);
            resources.ApplyResources(PasteGroupItem, a.StringTable.Lookup.Invoke(436));
            PasteGroupItem.Click += new EventHandler(PasteGroupItem_Click);
            AttachFileItem.Name = a.StringTable.Lookup.Invoke(437);
            resources.ApplyResources(AttachFileItem, a.StringTable.Lookup.Invoke(437));
            AttachFileItem.Click += new EventHandler(AttachFileItem_Click);
            TreeMenuSeparator6.Name = a.StringTable.Lookup.Invoke(438);
            resources.ApplyResources(TreeMenuSeparator6, a.StringTable.Lookup.Invoke(438));
            MoveGroupItem.Name = a.StringTable.Lookup.Invoke(439);
            resources.ApplyResources(MoveGroupItem, a.StringTable.Lookup.Invoke(439));
            MoveGroupItem.Click += new EventHandler(MoveGroupItem_Click);
            ShowHistoryItem.Name = a.StringTable.Lookup.Invoke(440);
            resources.ApplyResources(ShowHistoryItem, a.StringTable.Lookup.Invoke(440));
            ShowHistoryItem.Click += new EventHandler(ShowHistoryItem_Click);
            TreeMenuSeparator7.Name = a.StringTable.Lookup.Invoke(441);
            resources.ApplyResources(TreeMenuSeparator7, a.StringTable.Lookup.Invoke(441));
            AccessMenuItem.DropDownItems.AddRange(new ToolStripItem[] { SetAccessItem });
            AccessMenuItem.Name = a.StringTable.Lookup.Invoke(442);
            resources.ApplyResources(AccessMenuItem, a.StringTable.Lookup.Invoke(442));
            SetAccessItem.Name = a.StringTable.Lookup.Invoke(443);
            resources.ApplyResources(SetAccessItem, a.StringTable.Lookup.Invoke(443));
            SetAccessItem.Click += new EventHandler(SetAccessItem_Click);
            TreeMenuSeparator8.Name = a.StringTable.Lookup.Invoke(444);
            resources.ApplyResources(TreeMenuSeparator8, a.StringTable.Lookup.Invoke(444));
            SetReadOnlyItem.Name = a.StringTable.Lookup.Invoke(445);
            resources.ApplyResources(SetReadOnlyItem, a.StringTable.Lookup.Invoke(445));
            SetReadOnlyItem.Click += new EventHandler(SetReadOnlyItem_Click);
            TreeMenuSeparator2.Name = a.StringTable.Lookup.Invoke(446);
            resources.ApplyResources(TreeMenuSeparator2, a.StringTable.Lookup.Invoke(446));
            RefreshTreeItem.Name = a.StringTable.Lookup.Invoke(447);
            resources.ApplyResources(RefreshTreeItem, a.StringTable.Lookup.Invoke(447));
            RefreshTreeItem.Click += new EventHandler(RefreshTreeItem_Click);
            AttachmentContextMenu.Items.AddRange(new ToolStripItem[] { AttachExpandItem, AttachCollapseItem, AttachMenuSeparator1, OpenAttachmentItem, SaveAttachmentItem, AttachMenuSeparator2, DeleteAttachmentItem, RenameAttachmentItem, AttachMenuSeparator3, ViewMenuItem, AttachMenuSeparator5, ExportMenuItem, ExportCsvItem, ExportXmlItem, PrintItem, SendItem, AttachMenuSeparator6, FilterItem, AttachMenuSeparator7, SortMenuItem, AttachMenuSeparator8, RefreshAttachmentsItem, AttachMenuSeparator9, ClearAttachmentsItem });
            AttachmentContextMenu.Name = a.StringTable.Lookup.Invoke(275);
            resources.ApplyResources(AttachmentContextMenu, a.StringTable.Lookup.Invoke(276));
            AttachExpandItem.Image = Resources.expand;
            AttachExpandItem.Name = a.StringTable.Lookup.Invoke(277);
            resources.ApplyResources(AttachExpandItem, a.StringTable.Lookup.Invoke(277));
            AttachExpandItem.Click += new EventHandler(ExpandAllItem_Click);
            AttachCollapseItem.Image = Resources.collapse;
            AttachCollapseItem.Name = a.StringTable.Lookup.Invoke(278);
            resources.ApplyResources(AttachCollapseItem, a.StringTable.Lookup.Invoke(278));
            AttachCollapseItem.Click += new EventHandler(CollapseAllItem_Click);
            AttachMenuSeparator1.Name = a.StringTable.Lookup.Invoke(279);
            resources.ApplyResources(AttachMenuSeparator1, a.StringTable.Lookup.Invoke(279));
            OpenAttachmentItem.Name = a.StringTable.Lookup.Invoke(280);
            resources.ApplyResources(OpenAttachmentItem, a.StringTable.Lookup.Invoke(280));
            SaveAttachmentItem.Name = a.StringTable.Lookup.Invoke(281);
            resources.ApplyResources(SaveAttachmentItem, a.StringTable.Lookup.Invoke(281));
            AttachMenuSeparator2.Name = a.StringTable.Lookup.Invoke(282);
            resources.ApplyResources(AttachMenuSeparator2, a.StringTable.Lookup.Invoke(282));
            DeleteAttachmentItem.Name = a.StringTable.Lookup.Invoke(283);
            resources.ApplyResources(DeleteAttachmentItem, a.StringTable.Lookup.Invoke(283));
            RenameAttachmentItem.Name = a.StringTable.Lookup.Invoke(284);
            resources.ApplyResources(RenameAttachmentItem, a.StringTable.Lookup.Invoke(284));
            AttachMenuSeparator3.Name = a.StringTable.Lookup.Invoke(285);
            resources.ApplyResources(AttachMenuSeparator3, a.StringTable.Lookup.Invoke(285));
            ViewMenuItem.DropDownItems.AddRange(new ToolStripItem[] { ViewDetailsItem, ViewListItem, AttachMenuSeparator4, ViewGridItem });
            ViewMenuItem.Name = a.StringTable.Lookup.Invoke(286);
            resources.ApplyResources(ViewMenuItem, a.StringTable.Lookup.Invoke(286));
            ViewDetailsItem.Name = a.StringTable.Lookup.Invoke(287);
            resources.ApplyResources(ViewDetailsItem, a.StringTable.Lookup.Invoke(287));
            ViewListItem.Name = a.StringTable.Lookup.Invoke(288);
            resources.ApplyResources(ViewListItem, a.StringTable.Lookup.Invoke(288));
            AttachMenuSeparator4.Name = a.StringTable.Lookup.Invoke(289);
            resources.ApplyResources(AttachMenuSeparator4, a.StringTable.Lookup.Invoke(289));
            ViewGridItem.Name = a.StringTable.Lookup.Invoke(290);
            resources.ApplyResources(ViewGridItem, a.StringTable.Lookup.Invoke(290));
            AttachMenuSeparator5.Name = a.StringTable.Lookup.Invoke(291);
            resources.ApplyResources(AttachMenuSeparator5, a.StringTable.Lookup.Invoke(291));
            ExportMenuItem.Name = a.StringTable.Lookup.Invoke(292);
            resources.ApplyResources(ExportMenuItem, a.StringTable.Lookup.Invoke(292));
            ExportCsvItem.Name = a.StringTable.Lookup.Invoke(293);
            resources.ApplyResources(ExportCsvItem, a.StringTable.Lookup.Invoke(293));
            ExportXmlItem.Name = a.StringTable.Lookup.Invoke(294);
            resources.ApplyResources(ExportXmlItem, a.StringTable.Lookup.Invoke(294));
            PrintItem.Name = a.StringTable.Lookup.Invoke(295);
            resources.ApplyResources(PrintItem, a.StringTable.Lookup.Invoke(295));
            SendItem.Name = a.StringTable.Lookup.Invoke(296);
            resources.ApplyResources(SendItem, a.StringTable.Lookup.Invoke(296));
            AttachMenuSeparator6.Name = a.StringTable.Lookup.Invoke(297);
            resources.ApplyResources(AttachMenuSeparator6, a.StringTable.Lookup.Invoke(297));
            FilterItem.Name = a.StringTable.Lookup.Invoke(298);
            resources.ApplyResources(FilterItem, a.StringTable.Lookup.Invoke(298));
            AttachMenuSeparator7.Name = a.StringTable.Lookup.Invoke(299);
            resources.ApplyResources(AttachMenuSeparator7, a.StringTable.Lookup.Invoke(299));
            SortMenuItem.DropDownItems.AddRange(new ToolStripItem[] { SortAscendingItem });
            SortMenuItem.Name = a.StringTable.Lookup.Invoke(300);
            resources.ApplyResources(SortMenuItem, a.StringTable.Lookup.Invoke(300));
            SortAscendingItem.Name = a.StringTable.Lookup.Invoke(301);
            resources.ApplyResources(SortAscendingItem, a.StringTable.Lookup.Invoke(301));
            AttachMenuSeparator8.Name = a.StringTable.Lookup.Invoke(302);
            resources.ApplyResources(AttachMenuSeparator8, a.StringTable.Lookup.Invoke(302));
            RefreshAttachmentsItem.Name = a.StringTable.Lookup.Invoke(303);
            resources.ApplyResources(RefreshAttachmentsItem, a.StringTable.Lookup.Invoke(303));
            AttachMenuSeparator9.Name = a.StringTable.Lookup.Invoke(304);
            resources.ApplyResources(AttachMenuSeparator9, a.StringTable.Lookup.Invoke(304));
            ClearAttachmentsItem.Name = a.StringTable.Lookup.Invoke(305);
            resources.ApplyResources(ClearAttachmentsItem, a.StringTable.Lookup.Invoke(305));
            ClearAttachmentsItem.Click += new EventHandler(RefreshTreeItem_Click);
            resources.ApplyResources(this, a.StringTable.Lookup.Invoke(306));
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(TreePanel);
            Controls.Add(ButtonPanel);
            Controls.Add(GroupTree);
            Name = a.StringTable.Lookup.Invoke(448);
            Load += new EventHandler(OutlookDropTabGroups_Load);
            ButtonPanel.ResumeLayout(false);
            ((ISupportInitialize)GroupsBindingSource).EndInit();
            AttachmentGrid.EndInit();
            AttachmentView.EndInit();
            TreePanel.ResumeLayout(false);
            GroupTree.EndInit();
            GroupContextMenu.ResumeLayout(false);
            AttachmentContextMenu.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #endregion

        #region PROPERTIES

        #region TraceSwitch
        /// <summary>
        /// Creates the switch on the first read and returns the same one afterwards. Every catch
        /// block in this class checks TraceError on it before writing.
        /// </summary>
        private static Act.Shared.Diagnostics.TraceSwitch TraceSwitch
        {
            get
            {
                if (DiagnosticSwitch == null)
                {
                    DiagnosticSwitch = new Act.Shared.Diagnostics.TraceSwitch(typeof(OutlookDropTabGroups));
                }
                return DiagnosticSwitch;
            }
        }
        #endregion

        #endregion

        #region GroupNodeData
        /// <summary>
        /// Plain holder for one GroupEditTable row: name, group ID, parent ID and tag. GetNodeData
        /// fills it; the tag is DBNull for a private group and "" otherwise, following RefreshTree.
        /// </summary>
        internal class GroupNodeData
        {
            internal string NameText;
            internal Guid IdValue;
            internal Guid ParentIdValue;
            internal object TagValue;

            public GroupNodeData()
            {
            }

            internal string Name
            {
                get
                {
                    return NameText;
                }
                set
                {
                    NameText = value;
                }
            }

            /// <summary>
            /// Guid.Empty here marks the all-groups row, which GetNodeGroup turns into no group.
            /// </summary>
            internal Guid GroupId
            {
                get
                {
                    return IdValue;
                }
                set
                {
                    IdValue = value;
                }
            }

            /// <summary>
            /// Guid.Empty here means the group sits at top level, under the all-groups row.
            /// </summary>
            internal Guid ParentGroupId
            {
                get
                {
                    return ParentIdValue;
                }
                set
                {
                    ParentIdValue = value;
                }
            }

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
        #endregion
    }
}
