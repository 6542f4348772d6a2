/*
 * Shows the host's contact groups as a tree next to a grid listing the records stored against one
 * group, and lets the user drop items onto either to save and attach them. The constructor
 * subscribes to host events, and those events lead to two rebuilds: RebuildGroupTree refills
 * groupsTable and rebinds groupTree, and RebuildMaketable refills listingTable from
 * subEntityManager and rebinds the grid. On Load, groupTree is moved into an ancestor container,
 * laid over the host's info tree and kept sized to its splitter. focusedNode, set when tree focus
 * changes, is the shared state that most group commands and the drop code use to pick their group.
 * ExtensionUnloaded removes the constructor's subscriptions and the group-list ones.
 */
#region Using directives

using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Framework.SupplementalFiles;
using Act.Shared.Collections;
using Act.Shared.Diagnostics;
using Act.UI;
using Act.UI.Groups;
using Act.UI.LayoutDesigner;
using Act.UI.ProxyClasses;
using Act.UI.TabPage;
using Act.UI.Widgets;

using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Outlook;
using RENROZA.OutlookDrop.Enums;
using RENROZA.OutlookDrop.Forms;
using RENROZA.OutlookDrop.Preferences;

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ResourceStrings = RuntimeGuard.ResourceStrings;

#endregion

namespace RENROZA.OutlookDrop.Controls
{
	#region OutlookDropTabGroups class

	[TraceCategory(TraceCategory.User)]
	public sealed partial class OutlookDropTabGroups : UserControl
	{
		#region Constants
		/// <summary>
		/// Filter in OpenFileDialog's format: label and pattern entries alternate, separated by
		/// '|', and patterns within one entry are separated by ';'.
		/// </summary>
		internal const string FileFilterText = "All Files (*.*)|*.*|Word Files (*.doc, *.docx, *.rtf)|*.doc;*.docx;*.rtf|Excel Files (*.xls, *.xlsx, *.xlc, *.xlcx, *.xlw, *.xlwx)|*.xls;*.xlsx;*.xlc;*.xlcx;*.xlw;*.xlwx|Powerpoint Files (*.ppg, *.ppgx, *.pps, *.ppx, *.ppt, *.pptx, *.ppz, *.ppzx)|*.ppg;*.ppgx;*.pps;*.ppx;*.ppt;*.pptx;*.ppz;*.ppzx|Text Files (*.txt)|*.txt|Graphic Files (*.bmp, *.gif, *.jpg, *.png)|*.bmp;*.gif;*.jpg;*.png";
		internal const string AllGroupsLabel = "All Groups";
		internal const string GroupNameField = "GroupName";
		/// <summary>
		/// Takes a name, a group count and a subgroup count, e.g. ("All Groups", 3, 1) gives "All
		/// Groups - 3 group(s), 1 subgroup(s)".
		/// </summary>
		internal const string GroupSummaryFormat = "{0} - {1} group(s), {2} subgroup(s)";
		#endregion

		#region Private Data Members
		/// <summary>
		/// Host application: source of the events, the framework, the application state and the UI
		/// managers used throughout.
		/// </summary>
		private ActApplication application;
		/// <summary>
		/// Reads, creates and deletes the per-group records that the grid lists and that dropped
		/// files are attached as.
		/// </summary>
		private CustomSubEntityManager<CSE_CLASS> subEntityManager;
		/// <summary>
		/// Created on first use by the DebugSwitch property; static, so all instances share it.
		/// </summary>
		private static TraceSwitch debugSwitch;
		/// <summary>
		/// The group whose records RebuildMaketable loaded most recently.
		/// </summary>
		private MutableEntity currentEntity;
		private ACTPluginHelper pluginHelper;
		/// <summary>
		/// Set once in the constructor to the logged-on user's contact ID.
		/// </summary>
		private Guid applicationId;
		private DataGridViewCellStyle gridCellStyle = new DataGridViewCellStyle();
		/// <summary>
		/// One row per group plus a leading summary row; bound to groupTree with the ID column as
		/// key and the parent-ID column as parent.
		/// </summary>
		private DataTable groupsTable;
		/// <summary>
		/// Folder where dropped files are written; DropOutlookItems appends each file name to this
		/// string directly.
		/// </summary>
		private string dataFolderPath;
		/// <summary>
		/// The control two levels up, cast in Load; DropOutlookItems uses it to bring this tab to
		/// the front.
		/// </summary>
		private ActTabControl tabControl;
		/// <summary>
		/// Backing table of the grid, rebuilt by RebuildMaketable; the columns are created once in
		/// SetupDataTable.
		/// </summary>
		private DataTable listingTable;
		private bool expandingAll;
		/// <summary>
		/// Stays true until Load finishes, so OnActivePanelChanged ignores panel changes that
		/// arrive before groupTree has been placed.
		/// </summary>
		private bool isInitializing = true;
		/// <summary>
		/// Host tree found among the ancestor's controls in PlaceGroupTreeOverInfoTree; groupTree
		/// is positioned over it and two items are added to its context menu.
		/// </summary>
		private HierarchicalEntityInfoTree infoTree;
		/// <summary>
		/// Splitter found next to infoTree; its size sets groupTree's size at Load and after every
		/// move.
		/// </summary>
		private ThemedSplitter treeSplitter;
		private MenuItem refreshTreeMenuItem;
		private MenuItem treeHeaderMenuItem;
		private string installFolder;
		/// <summary>
		/// Holds the result of LicenseIsValid from the constructor.
		/// </summary>
		private bool outlookAvailable;
		private MessageReader outlookSession;
		/// <summary>
		/// Replaced by the object that LoadFromRegistry returns each time SetPreferences runs;
		/// CustomDrawEvents reads its flag.
		/// </summary>
		private Prefs preferences = new Prefs();
		/// <summary>
		/// Group whose UpdateChanged and AccessChanged handlers are attached; it stays null until
		/// the first ApplicationStateCleared.
		/// </summary>
		private Group currentGroup;
		/// <summary>
		/// Name of the current group as last seen, compared in currentGroup_UpdateChanged to detect
		/// a rename.
		/// </summary>
		private string currentGroupKey;
		private GroupList groupList;
		/// <summary>
		/// Most recently added group; its UpdateChanged handler selects its node once the tree has
		/// been rebuilt.
		/// </summary>
		private Group editedGroup;
		private Group selectedGroup;
		private string dragPayloadPath = "";
		/// <summary>
		/// Set by TreeDragEnter from the first format found; groupTree_DragDrop acts only when it
		/// is DragType.Outlook.
		/// </summary>
		private DragType dragType;
		/// <summary>
		/// Tree node that group commands and drops act on; TreeFocusedNodeChanged never stores the
		/// tree's first node here, only the node focused before it.
		/// </summary>
		private TreeListNode focusedNode;
		private TreeListNode previousFocusedNode;
		#endregion

		#region Public Constructors
		/// <summary>
		/// The handlers subscribed here fill listingTable and groupsTable, which SetupDataTable
		/// creates only near the end of this constructor, after the subscriptions.
		/// </summary>
		public OutlookDropTabGroups(ActApplication actApplication, CustomSubEntityManager<CSE_CLASS> managerOutlookDrop, ACTPluginHelper actPluginhelper)
		{
			// This call is required by the Windows Forms Designer.
			InitializeComponent();
			gridCellStyle.Format = ResourceStrings.GetString(89);

			application = actApplication;
			// CurrentUser is read without a check, so a user must be logged on when the control is
			// built.
			applicationId = application.ActFramework.CurrentUser.ContactID;
			subEntityManager = managerOutlookDrop;
			pluginHelper = actPluginhelper;

			// Clearing the state attaches current-group handlers. Setting the state detaches them.
			// A panel change reloads the tree through OnActivePanelChanged.
			application.ApplicationStateCleared += new System.EventHandler(this.application_ApplicationStateCleared);
			application.ApplicationStateSet += new System.EventHandler(this.application_ApplicationStateSet);
			application.ExtensionLoaded += new System.EventHandler(this.application_ExtensionLoaded);
			// Adding to the application state's group collection leads to the same steps as
			// groupList_ItemAdded: the new group is stored and watched for its first update.
			application.ApplicationState.Groups.ItemAdded += new DataListChangeEventHandler(this.Groups_ItemAdded);

			// Each time the control becomes visible, the grid is reloaded for the host's current
			// group.
			this.VisibleChanged += new System.EventHandler(this.OutlookDropTabGroups_VisibleChanged);
			application.ExtensionUnloaded += new System.EventHandler(application_ExtensionUnloaded);
			application.ApplicationState.LayoutLoading += new ActApplicationState.LayoutChangeHandler(this.OutlookDrop_LayoutLoading);
			application.ApplicationState.LayoutSaving += new ActApplicationState.LayoutChangeHandler(this.OutlookDrop_LayoutSaving);
			application.ActivePanelChanged += new ActivePanelChange(this.OnActivePanelChanged);
			// Preferences must be loaded before any tree drawing, because CustomDrawEvents reads
			// them.
			SetPreferences();
			SetupDataFolder();
			SetupDataTable();
			// LicenseIsValid can show a message box, so building the control can stop for user
			// input.
			outlookAvailable = LicenseIsValid();
		}
		#endregion

		#region Current group tracking

		/// <summary>
		/// Handles ApplicationStateSet. It detaches the current-group handlers that
		/// application_ApplicationStateCleared attached.
		/// </summary>
		private void application_ApplicationStateSet(object c, EventArgs e)
		{
			// No handlers are attached before the first ApplicationStateCleared, so there is
			// nothing to remove yet. Removing with new delegate instances works because .NET
			// delegates compare equal when their target and method match.
			if (currentGroup != null)
			{
				currentGroup.AccessChanged -= new MutableEntity.UpdatedEventHandler(this.currentGroup_AccessChanged);
				currentGroup.UpdateChanged -= new MutableEntity.UpdatedEventHandler(this.currentGroup_UpdateChanged);
			}
		}

		/// <summary>
		/// CurrentGroup is dereferenced without a check, so a current group must exist when the
		/// state is cleared. The handlers attached here are removed again in
		/// application_ApplicationStateSet.
		/// </summary>
		void application_ApplicationStateCleared(object c, EventArgs e)
		{
			currentGroup = application.ApplicationState.CurrentGroup;
			// Records the name so that currentGroup_UpdateChanged can tell whether an update
			// renamed the group.
			currentGroupKey = currentGroup.Name;
			currentGroup.UpdateChanged += new MutableEntity.UpdatedEventHandler(this.currentGroup_UpdateChanged);
			currentGroup.AccessChanged += new MutableEntity.UpdatedEventHandler(this.currentGroup_AccessChanged);
			// Called with no argument, so the grid is reloaded for the host's current group.
			RebuildMaketable();
		}

		private void currentGroup_AccessChanged()
		{
			// Any access change rebuilds the whole tree, with no check of what changed.
			RebuildGroupTree();
		}

		private void currentGroup_UpdateChanged()
		{
			// Rebuilds only on a name change: with the stored key "Sales", an update that renames
			// the group to "Sales East" rebuilds the tree and stores the new name, while a later
			// update that keeps "Sales East" returns here.
			if (currentGroupKey == application.ApplicationState.CurrentGroup.Name)
				return;
			currentGroupKey = application.ApplicationState.CurrentGroup.Name;
			RebuildGroupTree();
		}

		void SetPreferences()
		{
			// The instance created by the field initializer only serves to call LoadFromRegistry;
			// its result replaces the field.
			preferences = preferences.LoadFromRegistry();
		}

		private bool LicenseIsValid()
		{
			// Reads the install location from an uninstall key built from AppInfo.GuidStr plus
			// "_is1"; an empty result returns false.
			installFolder = RENROZA.OutlookDrop.Common.Utils.Registry.GetRegistryHKLM("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\" + AppInfo.GuidStr + "_is1", "InstallLocation", "");
			if (installFolder == "") return false;
			// Adds the separator only when it is missing, so "C:\Tools" and "C:\Tools\" both
			// become "C:\Tools\ODHelper".
			if (!installFolder.EndsWith(@"\")) installFolder = installFolder + @"\";
			installFolder = installFolder + "ODHelper";
			if (!Directory.Exists(installFolder)) return false;
			try
			{
				// Any exception from the MessageReader constructor leads to the same fixed message
				// and a false result; the exception itself is dropped.
				outlookSession = new MessageReader(installFolder);
			}
			catch (Exception)
			{
				MessageBox.Show("Microsoft .NET Framework 2.0 required.", AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Makes two classic menu items for infoTree's context menu: the one with text "-" is drawn
		/// as a separator, and the other refreshes infoTree when clicked. These must exist before
		/// PlaceGroupTreeOverInfoTree adds them, and each call creates new instances.
		/// </summary>
		void SetupPopUpMenu()
		{
			treeHeaderMenuItem = new MenuItem();
			treeHeaderMenuItem.Name = ResourceStrings.GetString(93);
			treeHeaderMenuItem.Text = "-";
			refreshTreeMenuItem = new MenuItem();
			refreshTreeMenuItem.Name = ResourceStrings.GetString(288);
			refreshTreeMenuItem.Text = "After any Mouse Drag Move";
			refreshTreeMenuItem.Click += new EventHandler(this.RefreshTreeMenuItem_Click);
		}

		private void RefreshTreeMenuItem_Click(object c, EventArgs e)
		{
			// Refreshes the host's infoTree, not groupTree.
			infoTree.Refresh();
		}

		private void OnActivePanelChanged(string panelName)
		{
			// Reacts only to the panel name from resource 98, which addRemoveContacts also passes
			// to SetApplicationState.
			if (panelName == ResourceStrings.GetString(98))
			{
				if (!isInitializing)
				{
					// Preferences are reloaded before the rebuild so that drawing uses the current
					// settings.
					SetPreferences();
					RebuildGroupTree();
				}
			}
		}

		private void application_ExtensionLoaded(object c, EventArgs e)
		{
			// Keeps the list so that ExtensionUnloaded can remove these two handlers from the same
			// instance.
			groupList = application.ApplicationState.GroupList;
			groupList.ItemAdded += new DataListChangeEventHandler(this.groupList_ItemAdded);
			groupList.ItemRemoved += new DataListChangeEventHandler(this.groupList_ItemRemoved);
		}

		private void groupList_ItemRemoved(object c, DataListChangeEventArgs e)
		{
			selectedGroup = (Group)e.Item;
			// The list is fetched again before the rebuild, in case the host now returns a
			// different instance.
			groupList = application.ApplicationState.GroupList;
			RebuildGroupTree();
		}

		private void groupList_ItemAdded(object c, DataListChangeEventArgs e)
		{
			editedGroup = (Group)e.Item;
			editedGroup.UpdateChanged += new MutableEntity.UpdatedEventHandler(this.editedGroup_UpdateChanged);
		}

		private void editedGroup_UpdateChanged()
		{
			groupList = application.ApplicationState.GroupList;
			// The handler removes itself first, so it runs once for each group that is added, on
			// that group's first update.
			editedGroup.UpdateChanged -= new MutableEntity.UpdatedEventHandler(this.editedGroup_UpdateChanged);
			RebuildGroupTree();
			// Works because RebuildGroupTree keys the tree by group ID; a group missing from
			// ApplicationState.Groups has no node, and nothing is selected.
			TreeListNode node = groupTree.FindNodeByKeyID(editedGroup.ID);
			if (node != null)
			{
				node.Selected = true;
			}
		}

		private void Groups_ItemAdded(object c, DataListChangeEventArgs e)
		{
			editedGroup = (Group)e.Item;
			editedGroup.UpdateChanged += new MutableEntity.UpdatedEventHandler(this.editedGroup_UpdateChanged);
		}

		private void SetupDataFolder()
		{
			// E.g. the location "D:\Data" becomes "D:\Data\" followed by the subfolder name from
			// resource 101.
			dataFolderPath = application.ActFramework.SupplementalFiles.Location.FullName;
			if (!dataFolderPath.EndsWith(@"\")) dataFolderPath = dataFolderPath + @"\";
			dataFolderPath = dataFolderPath + ResourceStrings.GetString(101);
			// The folder is created only when missing; an existing folder and its files are left
			// as they are.
			if (!Directory.Exists(dataFolderPath))
			{
				Directory.CreateDirectory(dataFolderPath);
			}
		}

		private void SetupDataTable()
		{
			listingTable = new DataTable();
			listingTable.Columns.Add(ResourceStrings.GetString(102));
			listingTable.Columns.Add(ResourceStrings.GetString(103));
			listingTable.Columns.Add(ResourceStrings.GetString(30));
			listingTable.Columns.Add(ResourceStrings.GetString(104));
			// Two listing columns get a type named by a resource string; every other column keeps
			// DataTable's default type, string.
			listingTable.Columns[ResourceStrings.GetString(104)].DataType = Type.GetType(ResourceStrings.GetString(105));
			listingTable.Columns.Add(ResourceStrings.GetString(34));
			listingTable.Columns[ResourceStrings.GetString(34)].DataType = Type.GetType(ResourceStrings.GetString(105));
			listingTable.Columns.Add(ResourceStrings.GetString(28));
			listingTable.Columns.Add(ResourceStrings.GetString(32));
			listingTable.Columns.Add(ResourceStrings.GetString(33));
			listingTable.Columns.Add(ResourceStrings.GetString(35));
			listingTable.Columns.Add(ResourceStrings.GetString(37));
			listingTable.Columns.Add(ResourceStrings.GetString(36));

			groupsTable = new DataTable();
			groupsTable.Columns.Add(ResourceStrings.GetString(290));
			groupsTable.Columns.Add(ResourceStrings.GetString(107));
			// ID and parent ID are Guid columns, so the tree matches each parent to a key by
			// value.
			groupsTable.Columns[ResourceStrings.GetString(107)].DataType = typeof(Guid);
			groupsTable.Columns.Add(ResourceStrings.GetString(108));
			groupsTable.Columns[ResourceStrings.GetString(108)].DataType = typeof(Guid);
			groupsTable.Columns.Add(ResourceStrings.GetString(109));
			// The table starts with columns only and no rows; ResetGroupsTable adds the first row.
			groupsTable.AcceptChanges();
		}

		private void ResetGroupsTable()
		{
			// Clear removes every row, including the previous summary row, before the new summary
			// row is added.
			groupsTable.Clear();
			DataRow row = groupsTable.NewRow();
			// The label comes from two resource strings, with 0 and 0 as the further format
			// arguments.
			row[ResourceStrings.GetString(290)] = string.Format(ResourceStrings.GetString(291), ResourceStrings.GetString(292), 0, 0);
			// The summary row's ID and parent ID are both Guid.Empty. Top-level groups also get
			// Guid.Empty as their parent, so they attach to this row.
			row[ResourceStrings.GetString(107)] = Guid.Empty;
			row[ResourceStrings.GetString(108)] = Guid.Empty;
			// The tag is an empty string here, not DBNull, so CustomDrawEvents never colours the
			// summary row.
			row[ResourceStrings.GetString(109)] = "";
			groupsTable.Rows.Add(row);
		}

		/// <summary>
		/// Rebuilds the tree from the summary row and one row per group, under its parent group or,
		/// at top level, under the summary row. The tree is keyed by group ID, so FindNodeByKeyID
		/// finds a group's node.
		/// </summary>
		private void RebuildGroupTree()
		{
			ResetGroupsTable();
			// Group rows never set the tag column, so it stays DBNull for each of them.
			foreach (Group group in application.ApplicationState.Groups)
			{
				DataRow row = groupsTable.NewRow();
				row[ResourceStrings.GetString(290)] = group.Name;
				row[ResourceStrings.GetString(107)] = group.ID;
				// A group with no parent gets Guid.Empty and appears under the summary row.
				row[ResourceStrings.GetString(108)] = (group.ParentGroup != null) ? group.ParentGroup.ID : Guid.Empty;
				groupsTable.Rows.Add(row);
			}
			groupsTable.AcceptChanges();
			// Key and parent field names are set before DataSource, so the tree builds its
			// hierarchy from the newly filled rows.
			groupTree.KeyFieldName = ResourceStrings.GetString(107);
			groupTree.ParentFieldName = ResourceStrings.GetString(108);
			groupTree.DataSource = groupsTable;
		}

		private void OutlookDropTabGroups_Load(object c, EventArgs e)
		{
			// Needs the control to be nested at least four levels deep, because
			// PlaceGroupTreeOverInfoTree walks up that many parents.
			PlaceGroupTreeOverInfoTree();
			// A direct cast, so it throws if the control two levels up is not an ActTabControl.
			tabControl = (ActTabControl)this.Parent.Parent;
			// Cleared last, so panel changes start rebuilding the tree only after groupTree has
			// been placed.
			isInitializing = false;
		}

		private void OutlookDrop_LayoutSaving(LayoutFileInfo c)
		{
			// RebuildMaketable and UpdateDeleteButton use gridControl and gridView without a null
			// check; this puts non-null instances back after a group layout has cleared them.
			if (gridControl == null)
			{
				gridControl = new DevExpress.XtraGrid.GridControl();
			}
			if (gridView == null)
			{
				gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			}
		}

		/// <summary>
		/// Disposes the grid and view only for group layouts and clears the fields, so that
		/// LayoutSaving, which recreates them only when the fields are null, creates new ones.
		/// </summary>
		private void OutlookDrop_LayoutLoading(LayoutFileInfo c)
		{
			// Other layout types keep the existing grid and view.
			if (c.layoutType == LayoutType.Group)
			{
				gridControl.Dispose();
				gridView.Dispose();
				gridControl = null;
				gridView = null;
			}
		}

		/// <summary>
		/// Detaches the handlers subscribed elsewhere, including this one, so a later unload does
		/// not run it again and no host event keeps the control alive.
		/// </summary>
		void application_ExtensionUnloaded(object sender, EventArgs e)
		{
			// groupList stays null if ExtensionLoaded never ran, so the handlers are only removed
			// when it was set.
			if (groupList != null)
			{
				groupList.ItemAdded -= new DataListChangeEventHandler(this.groupList_ItemAdded);
				groupList.ItemRemoved -= new DataListChangeEventHandler(this.groupList_ItemRemoved);
			}
			application.ApplicationStateCleared -= new System.EventHandler(this.application_ApplicationStateCleared);
			application.ApplicationStateSet -= new System.EventHandler(this.application_ApplicationStateSet);
			application.ExtensionLoaded -= new System.EventHandler(this.application_ExtensionLoaded);
			application.ApplicationState.Groups.ItemAdded -= new DataListChangeEventHandler(this.Groups_ItemAdded);
			// A handler may remove itself while it is running; the removal takes effect for later
			// raises of the event.
			application.ExtensionUnloaded -= new System.EventHandler(application_ExtensionUnloaded);
			application.ApplicationState.LayoutLoading -= new ActApplicationState.LayoutChangeHandler(this.OutlookDrop_LayoutLoading);
			application.ApplicationState.LayoutSaving -= new ActApplicationState.LayoutChangeHandler(this.OutlookDrop_LayoutSaving);
			application.ActivePanelChanged -= new ActivePanelChange(this.OnActivePanelChanged);
			VisibleChanged -= new System.EventHandler(OutlookDropTabGroups_VisibleChanged);
		}

		private void OutlookDropTabGroups_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible)
			{
				// No argument is passed, so this shows the host's current group, replacing any
				// group chosen in the tree.
				RebuildMaketable();
			}
		}
		#endregion

		#region UI support routines
		/// <summary>
		/// Needs a logged-on framework, a group (the given one, or else the current one) and a
		/// sub-entity manager. Otherwise the table is left untouched. All exceptions are traced and
		/// never rethrown.
		/// </summary>
		private void RebuildMaketable(Group group = null)  // rebuilds the main data table, it is populated with the data needed for the current configured applicationstate
		{
			try
			{
				if ((this.application != null) && application.ActFramework.IsLoggedOn)
				{
					// A group passed in wins over the host's current group; with neither, nothing
					// further happens.
					currentEntity = (group != null) ? group : application.ApplicationState.CurrentGroup;

					if ((currentEntity != null) && (subEntityManager != null))
					{
						CustomEntityFieldDescriptor DOfullpathstrfield = null;
						try
						{
							// The sort field is looked up by schema alias; if the lookup throws or
							// returns null, the method returns and the grid keeps its old rows.
							DOfullpathstrfield = subEntityManager.GetFieldInfo(ResourceStrings.GetString(114), FieldNameType.InSchemaAlias);
						}
						catch
						{
							return;
						}
						if (DOfullpathstrfield == null) return;

						// Records of the group are fetched in ascending order of that field.
						CustomEntityList<CSE_CLASS> docs = subEntityManager.GetSubEntities(
							currentEntity, new SortCriteria[] { new SortCriteria(DOfullpathstrfield, ListSortDirection.Ascending) });

						// The table is cleared only after the lookups have succeeded, so a failure
						// before this point keeps the previous listing.
						listingTable.Clear();
						for (int DocIndex = 0; DocIndex < docs.Count; DocIndex++)
						{
							DataRow thisRow = listingTable.NewRow();
							thisRow[ResourceStrings.GetString(102)] = docs[DocIndex].ID;
							thisRow[ResourceStrings.GetString(103)] = docs[DocIndex].DisplayName;
							// Fills the ID, display name and created columns, then eight more
							// columns, each from the record field with the same alias as the
							// column name.
							thisRow[ResourceStrings.GetString(104)] = docs[DocIndex].Created;

							thisRow[ResourceStrings.GetString(30)] = docs[DocIndex].Fields[ResourceStrings.GetString(30), FieldNameType.InSchemaAlias];
							thisRow[ResourceStrings.GetString(34)] = docs[DocIndex].Fields[ResourceStrings.GetString(34), FieldNameType.InSchemaAlias];
							thisRow[ResourceStrings.GetString(28)] = docs[DocIndex].Fields[ResourceStrings.GetString(28), FieldNameType.InSchemaAlias];
							thisRow[ResourceStrings.GetString(32)] = docs[DocIndex].Fields[ResourceStrings.GetString(32), FieldNameType.InSchemaAlias];
							thisRow[ResourceStrings.GetString(33)] = docs[DocIndex].Fields[ResourceStrings.GetString(33), FieldNameType.InSchemaAlias];
							thisRow[ResourceStrings.GetString(35)] = docs[DocIndex].Fields[ResourceStrings.GetString(35), FieldNameType.InSchemaAlias];
							thisRow[ResourceStrings.GetString(37)] = docs[DocIndex].Fields[ResourceStrings.GetString(37), FieldNameType.InSchemaAlias];
							thisRow[ResourceStrings.GetString(36)] = docs[DocIndex].Fields[ResourceStrings.GetString(36), FieldNameType.InSchemaAlias];
							listingTable.Rows.Add(thisRow);
							// AcceptChanges runs after each row, so every row ends up unchanged
							// and none is left pending as added.
							listingTable.AcceptChanges();
						}
						gridControl.DataSource = listingTable;
						groupBindingSource.DataSource = docs;
						// Called directly with nulls because the handler ignores both arguments;
						// it enables Delete only when rows exist.
						UpdateDeleteButton(null, null);

						// The view has no columns until it has built them from the bound table, so
						// column setup is skipped while the count is 0.
						if (gridView.Columns.Count > 0)
						{
							gridView.Columns[ResourceStrings.GetString(102)].Visible = false;
							gridView.Columns[ResourceStrings.GetString(30)].Caption = ResourceStrings.GetString(30);
							gridView.Columns[ResourceStrings.GetString(30)].Visible = false;
							gridView.Columns[ResourceStrings.GetString(104)].Caption = ResourceStrings.GetString(115);
							gridView.Columns[ResourceStrings.GetString(104)].Visible = false;
							gridView.Columns[ResourceStrings.GetString(28)].Caption = ResourceStrings.GetString(116);
							gridView.Columns[ResourceStrings.GetString(28)].Visible = false;
							gridView.Columns[ResourceStrings.GetString(36)].Visible = false;
							gridView.Columns[ResourceStrings.GetString(34)].Caption = ResourceStrings.GetString(117);
							gridView.Columns[ResourceStrings.GetString(34)].DisplayFormat.FormatString = ResourceStrings.GetString(118);
							// Sorts the view newest first on the column that AttachFileToGroup
							// fills with the drop time, overriding the ascending fetch order on
							// screen.
							gridView.Columns[ResourceStrings.GetString(34)].SortIndex = 0;
							gridView.Columns[ResourceStrings.GetString(34)].SortOrder = ColumnSortOrder.Descending;
							gridView.Columns[ResourceStrings.GetString(28)].Caption = ResourceStrings.GetString(116);
							gridView.BestFitColumns();
						}
					}
				}
			}
			catch (Exception e)
			{
				// Every exception ends here; it is written to the trace only when the switch
				// enables errors.
				if (DebugSwitch.TraceError) Trace.WriteLine("Rebuild Maketable " + e.ToString(), DebugSwitch.DisplayName, System.Diagnostics.TraceLevel.Error);
			}
		}

		/// <summary>
		/// Returns false only when Update throws EmptyGroupNameException; other exceptions from
		/// Update propagate to the caller.
		/// </summary>
		private bool checkParentGroupsNames(Group middleGroup)
		{
			// Day and month are both 01, so the parsed date is the same in day-first and
			// month-first cultures; only a group whose Edited value equals it exactly is updated.
			if (middleGroup.Edited == DateTime.Parse("01/01/1999"))
			{
				try
				{
					middleGroup.Update();
				}
				catch (EmptyGroupNameException e)
				{
					MessageBox.Show(e.Message + ResourceStrings.GetString(294), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return (false);
				}
			}
			return (true);
		}

		private static TraceSwitch DebugSwitch
		{
			get
			{
				// Created lazily and then reused by every instance, because the field is static.
				if (debugSwitch == null)
				{
					debugSwitch = new TraceSwitch(typeof(OutlookDropTabGroups));
				}
				return debugSwitch;
			}
		}

		private void UpdateDeleteButton(object sender, EventArgs e)
		{
			// Wired to RowCountChanged and also called after each rebind, so Delete is disabled
			// whenever the grid is empty.
			deleteButton.Enabled = (gridView.RowCount > 0);
		}

		private void gridView_DoubleClick(object sender, EventArgs e)
		{
			OpenSelectedDocument();
		}

		private void OpenSelectedDocument()
		{
			// With no focused row there is nothing to open.
			if (gridView.GetFocusedRow() == null) return;
			try
			{
				// The hidden ID column holds the record ID, which is read back as text and parsed
				// into a Guid.
				Guid[] ids = new Guid[] { new Guid(gridView.GetFocusedRowCellValue(ResourceStrings.GetString(102)).ToString()) };
				CustomEntityList<CSE_CLASS> docs = subEntityManager.GetCustomEntities(null, ids);
				// The field read here is the one AttachFileToGroup sets to the saved file's full
				// path; a missing value gives "" and a message.
				string path = RENROZA.OutlookDrop.Common.Utils.Parser.GetStringValue(docs[0].Fields[ResourceStrings.GetString(30), FieldNameType.InSchemaAlias], "");
				if (path == "")
				{
					MessageBox.Show(ResourceStrings.GetString(122), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				// Process.Start hands the path to the shell, which opens it with the program
				// associated with its type.
				System.Diagnostics.Process.Start(path);
			}
			catch (Exception ex)
			{
				if (DebugSwitch.TraceError) Trace.WriteLine(ResourceStrings.GetString(248) + ex.ToString(), DebugSwitch.DisplayName, System.Diagnostics.TraceLevel.Error);
			}
		}

		private void DeleteSelectedDocument(object sender, EventArgs e)
		{
			try
			{
				object idValue = gridView.GetFocusedRowCellValue(ResourceStrings.GetString(102));
				// A null cell means there is no focused row, and nothing is asked.
				if (idValue == null) return;
				Guid[] ids = new Guid[] { new Guid(idValue.ToString()) };
				CustomEntityList<CSE_CLASS> docs = subEntityManager.GetCustomEntities(null, ids);
				// Fallback texts from resources stand in when the created time or the name is
				// missing, so the confirmation text can always be formatted.
				string created = RENROZA.OutlookDrop.Common.Utils.Parser.GetStringValue(docs[0].Created, ResourceStrings.GetString(124));
				string name = RENROZA.OutlookDrop.Common.Utils.Parser.GetStringValue(docs[0].Fields[ResourceStrings.GetString(28), FieldNameType.InSchemaAlias], ResourceStrings.GetString(125));
				string description = string.Format(ResourceStrings.GetString(126), created, name);
				// No is the default button, so pressing Enter keeps the record.
				if (MessageBox.Show(ResourceStrings.GetString(127) + description, AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					subEntityManager.Delete(docs[0]);
					// The grid is reloaded for the host's current group, not for the group focused
					// in the tree.
					RebuildMaketable();
				}
			}
			catch (Exception ex)
			{
				if (DebugSwitch.TraceError) Trace.WriteLine(ResourceStrings.GetString(128) + ex.ToString(), DebugSwitch.DisplayName, System.Diagnostics.TraceLevel.Error);
			}
		}

		private void gridView_RowStyle(object sender, RowStyleEventArgs e)
		{
		}

		/// <summary>
		/// Records the saved file under the group: one row with its path, its name and the time it
		/// was dropped, in the fields RebuildMaketable reads back.
		/// </summary>
		private void AttachFileToGroup(string filePath, Group group)
		{
			CSE_CLASS attachment = subEntityManager.CreateCustomEntity(group);
			attachment.Fields[ResourceStrings.GetString(30), FieldNameType.InSchemaAlias] = filePath;
			attachment.Fields[ResourceStrings.GetString(28), FieldNameType.InSchemaAlias] = Path.GetFileName(filePath);
			// Local time; RebuildMaketable sorts the grid on this field, newest first.
			attachment.Fields[ResourceStrings.GetString(34), FieldNameType.InSchemaAlias] = DateTime.Now;
			// Nothing is stored until Update runs; an exception from it goes to the caller.
			attachment.Update();
		}

		private void gridControl_DragDrop(object sender, DragEventArgs e)
		{
			// A drop on the grid always goes to the host's current group, whatever is focused in
			// the tree.
			DropOutlookItems(e.Data, application.ApplicationState.CurrentGroup);
		}

		/// <summary>
		/// Dropped file names and their contents are parallel arrays matched by index, so
		/// contents[i] must belong to fileNames[i]. Each name is cut to its last path segment and
		/// written straight into the data folder; a name already taken there gets a number, e.g.
		/// "mail (1).msg", so no earlier file is overwritten. Rebuilding and switching to this tab
		/// happen only when file names were present, but dragPayloadPath is always reset.
		/// </summary>
		private void DropOutlookItems(IDataObject data, Group group)
		{
			OutlookDataObject dataObject = new OutlookDataObject(data);
			// With no file names in the data object, nothing is written and only dragPayloadPath
			// is reset.
			string[] fileNames = (string[])dataObject.GetData(ResourceStrings.GetString(129));
			if (fileNames != null)
			{
				// Contents are fetched only when names exist; contents[i] is taken for each name
				// that is not skipped.
				MemoryStream[] contents = (MemoryStream[])dataObject.GetData(ResourceStrings.GetString(130));
				for (int i = 0; i < fileNames.Length; i++)
				{
					string fileName = Path.GetFileName(fileNames[i]);
					// GetFileName keeps only the last segment, e.g. "..\mail.msg" gives
					// "mail.msg"; names that end up empty, "." or ".." are skipped.
					if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..") continue;
					MemoryStream content = contents[i];
					string filePath = Common.Utils.Parser.GetFreeFilePath(fileName, name => dataFolderPath + name);
					using (FileStream stream = File.Create(filePath))
					{
						// MemoryStream.WriteTo writes the whole buffer whatever its current
						// Position.
						content.WriteTo(stream);
						stream.Close();
					}
					// With no group, e.g. a drop on the summary row or on empty space in the tree,
					// the file is saved but no record is created.
					if (group != null)
					{
						AttachFileToGroup(filePath, group);
					}
				}
				// First reloads the grid for the host's current group; then currGroupChanged
				// reloads it for the focused node's group, if there is one, so the tree's choice
				// wins.
				RebuildMaketable();
				currGroupChanged(focusedNode);
				// Parent must be a TabPage, or the cast throws after the files have already been
				// saved.
				tabControl.SelectedTab = (System.Windows.Forms.TabPage)this.Parent;
			}
			dragPayloadPath = "";
		}

		private void gridControl_DragEnter(object sender, DragEventArgs e)
		{
			// Only the format from resource 131 gets an effect here; other drags keep whatever
			// effect the event already holds.
			if (e.Data.GetDataPresent(ResourceStrings.GetString(131)))
			{
				e.Effect = DragDropEffects.All;
			}
		}

		private string PromptForText()
		{
			InputDialog inputDialog = new InputDialog();
			// EnteredText is returned whatever button closed the dialog.
			inputDialog.ShowDialog();
			return inputDialog.EnteredText;
		}

		#region layout split/tri-tabs

		private void PlaceGroupTreeOverInfoTree()
		{
			System.Windows.Forms.ContextMenu contextMenu;
			TreeListNode firstNode;

			// Searches the controls of the ancestor four levels up, by exact type, so subclasses
			// do not match. If several splitters are found, each one gets the handler and the last
			// is kept.
			foreach (Control c in this.Parent.Parent.Parent.Parent.Controls)
			{
				if (c.GetType() == typeof(ThemedSplitter))
				{
					treeSplitter = (ThemedSplitter)c;
					treeSplitter.SplitterMoved += new SplitterEventHandler(splitter_SplitterMoved);
				}
				if (c.GetType() == typeof(HierarchicalEntityInfoTree))
				{
					infoTree = c as HierarchicalEntityInfoTree;
				}
			}
			SetupPopUpMenu();
			// If no info tree or no splitter was found, the fields stay null and this line or the
			// sizing below throws.
			contextMenu = infoTree.ContextMenu;
			contextMenu.MenuItems.Add(treeHeaderMenuItem);
			contextMenu.MenuItems.Add(refreshTreeMenuItem);
			// One pixel narrower than the splitter, e.g. 200 wide gives a 199-wide tree, at the
			// splitter's client height.
			groupTree.Size = new Size(treeSplitter.Width - 1, treeSplitter.ClientSize.Height);
			groupTree.Location = infoTree.Location;

			// Adding groupTree to another container removes it from this control, so from now on
			// it lives in the ancestor.
			this.Parent.Parent.Parent.Parent.Controls.Add(groupTree);
			infoTree.Refresh();
			// BringToFront draws groupTree above infoTree, which sits at the same location.
			groupTree.BringToFront();
			this.Parent.Parent.Parent.Parent.Invalidate();
			if (groupTree != null)
			{
				firstNode = groupTree.TopVisibleNode;
				// The top visible node is the summary row, so expanding it shows the top-level
				// groups.
				if (firstNode != null) firstNode.Expanded = true;
			}
		}

		private void splitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			// Keeps the tree's size in step with the splitter after each move.
			groupTree.Size = new Size(treeSplitter.Width - 1, treeSplitter.ClientSize.Height);
		}

		#endregion

		#region dragn drop handling code
		private void TreeDragEnter(object sender, DragEventArgs e)
		{
			// Formats are tested in a fixed order and the first match wins: e.g. a drag that
			// carries both a file list and text is treated as DragType.File.
			if (e.Data.GetDataPresent(ResourceStrings.GetString(131)))
			{
				dragType = DragType.Outlook;
				e.Effect = DragDropEffects.All;
				return;
			}
			TreeListNode y = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
			if (y != null)
			{
				dragType = DragType.Node;
				// Node drags get Move, while the other kinds get All.
				e.Effect = DragDropEffects.Move;
				return;
			}
			string[] fileArray = e.Data.GetData(DataFormats.FileDrop) as string[];
			if ((fileArray != null) && (fileArray.Length > 0))
			{
				dragType = DragType.File;
				e.Effect = DragDropEffects.All;
				return;
			}
			object html = e.Data.GetData(DataFormats.Html);
			if (html != null)
			{
				dragType = DragType.HTML;
				e.Effect = DragDropEffects.All;
				return;
			}
			object text = e.Data.GetData(DataFormats.Text);
			if (text != null)
			{
				dragType = DragType.Text;
				e.Effect = DragDropEffects.All;
			}
		}

		private TreeListNode GetTheDraggedNode(IDataObject d)
		{
			return d.GetData(typeof(TreeListNode)) as TreeListNode;
		}

		private string GetCombinedString(TreeListNode node)
		{
			string combinedNameString = "";
			// Joins the values of all columns with a resource separator between them and none
			// after the last: columns a, b, c give "a", separator, "b", separator, "c".
			for (int i = 0; i < groupTree.Columns.Count; ++i)
				combinedNameString =
					combinedNameString + node.GetValue(i) + ((i < (groupTree.Columns.Count - 1)) ? ResourceStrings.GetString(166) : "");

			return combinedNameString;
		}

		private GroupNodeInfo GetGuidInfoFromNode(TreeListNode node)
		{
			if (node == null) return null;
			GroupNodeInfo guidSet = new GroupNodeInfo();
			// Values are read by column name, so these names must match the columns that
			// SetupDataTable creates; name and IDs go through the Parser helpers, and the tag is
			// kept as it is.
			guidSet.Name = RENROZA.OutlookDrop.Common.Utils.Parser.GetStringValue(node.GetValue(ResourceStrings.GetString(290)), "");
			guidSet.GroupId = RENROZA.OutlookDrop.Common.Utils.Parser.GetGuidFromObject(node.GetValue(ResourceStrings.GetString(107)));
			guidSet.ParentId = RENROZA.OutlookDrop.Common.Utils.Parser.GetGuidFromObject(node.GetValue(ResourceStrings.GetString(108)));
			guidSet.Tag = node.GetValue(ResourceStrings.GetString(109));
			return guidSet;
		}

		/// <summary>
		/// The group of a node, found by the group ID that GetGuidInfoFromNode reads. Null for no
		/// node and for the summary row, whose ID is empty.
		/// </summary>
		private Group GetNodeGroup(TreeListNode node)
		{
			GroupNodeInfo info = GetGuidInfoFromNode(node);
			if ((info == null) || (info.GroupId == Guid.Empty)) return null;
			return application.ActFramework.Groups.GetGroup(info.GroupId);
		}

		/// <summary>
		/// The group of the focused node, or null. The action text is a format with the group name
		/// as {0}; it goes to the log.
		/// </summary>
		private Group getCurrentGroup(string action)
		{
			Group group = GetNodeGroup(focusedNode);
			// The log line is written only when a group was found, so actions on no node leave no
			// entry.
			if (group != null) pluginHelper.Logger.WriteLog(false, string.Format(action, group.Name), false);
			return group;
		}

		/// <summary>
		/// Shows the items of the node's group in the grid. No node, or the summary row, leaves the
		/// grid as it is.
		/// </summary>
		private void currGroupChanged(TreeListNode node)
		{
			Group group = GetNodeGroup(node);
			// With no group the grid keeps whatever it showed before.
			if (group != null) RebuildMaketable(group);
		}

		/// <summary>
		/// Outlook items dropped on a group node are attached to that group, as a drop on the grid
		/// attaches them to the current one. Other drag types are not handled.
		/// </summary>
		private void groupTree_DragDrop(object sender, DragEventArgs e)
		{
			// Drops of any other type are ignored here, including node moves inside the tree.
			if (dragType != DragType.Outlook) return;
			// Drag coordinates are in screen space, so they are turned into tree coordinates
			// before the hit test.
			Point dropPoint = groupTree.PointToClient(new Point(e.X, e.Y));
			DropOutlookItems(e.Data, GetNodeGroup(groupTree.CalcHitInfo(dropPoint).Node));
		}

		private void TreeFocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			focusedNode = e.Node;
			previousFocusedNode = e.OldNode;
			// Focusing the summary row keeps the node focused before it: moving from group A to
			// the summary row leaves focusedNode as A, so commands and the grid still use A.
			if (groupTree.Nodes.FirstNode == focusedNode) focusedNode = previousFocusedNode;

			currGroupChanged(focusedNode);
		}

		private void groupTree_DragOver(object sender, DragEventArgs e)
		{
			// Expands a collapsed node under the pointer during a drag, so its child groups become
			// reachable as drop targets.
			Point downPoint = groupTree.PointToClient(new Point(e.X, e.Y));
			TreeListNode dropNode = groupTree.CalcHitInfo(downPoint).Node;
			if ((dropNode != null) && !dropNode.Expanded)
			{
				dropNode.Expand();
			}
		}

		private void ExpandAll(object sender, EventArgs e)
		{
			// The flag is set before the tree is expanded, and CollapseAll clears it before
			// collapsing.
			expandingAll = true;
			groupTree.ExpandAll();
		}

		private void CollapseAll(object sender, EventArgs e)
		{
			expandingAll = false;
			groupTree.CollapseAll();
		}
		#endregion

		#endregion

		#region group commands
		private void manageGroups(object sender, EventArgs e)
		{
			// Opens the host's group management, with no check of the focused node.
			application.UIGroupManager.ShowManageGroups();
		}

		private void NewSubGroup(object sender, EventArgs e)
		{
			// This local shadows the currentGroup field, which stays unchanged here and in the
			// commands below.
			Group currentGroup = getCurrentGroup("Creating a new sub-group from the parent group \'{0}\'.");
			if (currentGroup == null) return;
			application.UIGroupManager.NewSubGroup(currentGroup);
		}

		private void manageGroup(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup("Open properties for group \'{0}\'.");
			if (currentGroup == null) return;
			application.UIGroupManager.OpenGroup(currentGroup);
		}

		private void DeleteGroup(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup(ResourceStrings.GetString(319));
			if (currentGroup == null) return;
			// No is the default button; the group is deleted only on Yes.
			if (DialogResult.Yes == MessageBox.Show(string.Format(ResourceStrings.GetString(320), currentGroup.Name), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
			{
				try
				{
					application.ActFramework.Groups.DeleteGroup(currentGroup);
					// The tree is rebuilt only after a successful delete; a failure shows the
					// group name and the error text.
					RebuildGroupTree();
				}
				catch (Exception exception)
				{
					MessageBox.Show(string.Format(ResourceStrings.GetString(321), currentGroup.Name, exception.Message), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		private void makeGroupPrivate(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup(ResourceStrings.GetString(322));
			if (currentGroup == null) return;
			// Answering No leaves the access type unchanged.
			if (DialogResult.No == MessageBox.Show(string.Format(ResourceStrings.GetString(323), currentGroup.Name), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)) return;
			currentGroup.AccessType = AccessType.Private;
			currentGroup.Update();
		}

		private void makeGroupPublic(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup(ResourceStrings.GetString(322));
			if (currentGroup == null) return;
			if (DialogResult.No == MessageBox.Show(string.Format(ResourceStrings.GetString(324), currentGroup.Name), AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)) return;
			currentGroup.AccessType = AccessType.Public;
			// Saves the public access type, clears the group's accessors, then saves again.
			currentGroup.Update();
			application.ActFramework.Groups.ClearAccessors(currentGroup);
			currentGroup.Update();
		}

		private void selectGroupAccess(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup(ResourceStrings.GetString(325));
			if (currentGroup == null) return;
			AccessorPickerDialog selectionDialog = new AccessorPickerDialog(application.ActFramework.Groups.GetAvailableAccessors(), application.ActFramework.Groups.GetAccessors(currentGroup), application.ActFramework, currentGroup);
			// Cancel leaves access unchanged; any other result makes the group public and then
			// saves the accessors picked in the dialog.
			if (DialogResult.Cancel == selectionDialog.ShowDialog()) return;
			currentGroup.AccessType = AccessType.Public;
			currentGroup.Update();
			application.ActFramework.Groups.SetAccessors(currentGroup, selectionDialog.SelectedAccessors);
			currentGroup.Update();
		}

		private void displayInContacts(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup("Open all contacts that belong to group \'{0}\'.");
			if (currentGroup == null) return;
			ContactList contactsToShow = currentGroup.GetContacts(null);
			// A null list and an empty list both show the same message, and the contact view is
			// not opened.
			if (contactsToShow == null || contactsToShow.Count == 0)
			{
				MessageBox.Show(string.Format("Group \'{0}\' has no contacts attached to it.", currentGroup.Name), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			// Replaces the host's current contact list with this group's contacts before showing
			// the contact list view.
			application.ApplicationState.SetCurrentContactList(contactsToShow, null, false);
			application.UIContactManager.ShowContactList();
		}

		private void ManageDocument(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup(ResourceStrings.GetString(328));
			if (currentGroup == null) return;
			// GetGroupList wraps the single group in a list for ShowDocuments.
			application.UIDocumentManager.ShowDocuments(application.ActFramework.Groups.GetGroupList(currentGroup));
		}

		private void moveGroup(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup("Moving group \'{0}\'.");
			if (currentGroup == null) return;
			// All groups except this one are candidates, sorted ascending by the field from
			// resource 330.
			GroupList alikeGroups = application.ActFramework.Groups.GetGroupsExcept(currentGroup, new SortCriteria[] { new SortCriteria(application.ActFramework.Groups.GetFieldDescriptor(ResourceStrings.GetString(330), true), ListSortDirection.Ascending) });
			// With no other group there is nowhere to move to, and nothing happens.
			if ((alikeGroups != null) && alikeGroups.Count > 0)
			{
				IDialog moveDialog = application.CreateDialog(ResourceStrings.GetString(331));
				// Uses an as-cast, so a dialog that does not implement IMoveGroupDialog gives
				// null, and the next line throws.
				IMoveGroupDialog myIMoveGroupDialog = moveDialog as IMoveGroupDialog;
				myIMoveGroupDialog.GroupsToBeApplied = alikeGroups;
				myIMoveGroupDialog.Group = currentGroup;

				if (DialogResult.OK == myIMoveGroupDialog.ShowDialog())
				{
					// Orphan detaches the group from its parent, so after the rebuild it appears
					// under the summary row; otherwise it is attached to the group picked in the
					// dialog.
					if (myIMoveGroupDialog.Orphan)
					{
						currentGroup.DetachFromParent();
					}
					else
					{
						currentGroup.AttachToParent(myIMoveGroupDialog.SelectedGroup);
					}

					currentGroup.Update();
					RebuildGroupTree();
				}
			}
		}

		private void cutGroup(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup(ResourceStrings.GetString(332));
			if (currentGroup == null) return;
			// Only places the group on the host's group clipboard; pasteGroup passes the focused
			// group to Paste.
			application.GroupClipboard.Cut(currentGroup);
		}

		private void pasteGroup(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup(ResourceStrings.GetString(333));
			if (currentGroup == null) return;
			application.GroupClipboard.Paste(currentGroup);
		}

		private void AttachDoc(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup(ResourceStrings.GetString(333));
			if (currentGroup == null) return;
			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.Filter = ResourceStrings.GetString(184);
			if (DialogResult.Cancel == fileDialog.ShowDialog()) return;
			// The file chosen is copied into an attachment under its own file name, before the
			// history record exists.
			Attachment attachment = application.ActFramework.SupplementalFiles.CreateAttachment(AttachmentMate.Copy, fileDialog.FileName, Path.GetFileName(fileDialog.FileName), false);
			// A history record linked to the group, with start and end both at the current time
			// and its two texts taken from resources, carries the attachment.
			History history = application.ActFramework.Histories.CreateHistory(null, application.ActFramework.Groups.GetGroupList(currentGroup), null, Guid.Empty, new HistoryType(SystemHistoryType.None), false, DateTime.Now, DateTime.Now, ResourceStrings.GetString(163), ResourceStrings.GetString(164), attachment);
			try
			{
				// A failure here shows a message; the attachment created above is not removed.
				history.Update();
			}
			catch (Exception exception)
			{
				MessageBox.Show(ResourceStrings.GetString(165) + exception.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void refreshGroups(object sender, EventArgs e)
		{
			// Refreshes the host's group UI; groupTree is not rebuilt here.
			application.UIGroupManager.Refresh();
		}

		private void addRemoveContacts(object sender, EventArgs e)
		{
			Group currentGroup = getCurrentGroup("Display all contacts below group \'{0}\'.");
			if (currentGroup == null) return;
			// The dialog opens with the group's current contacts.
			AddRemoveContactsDialog dlg = new AddRemoveContactsDialog(application, currentGroup.GetContacts(null), (Criteria[])null);
			dlg.ShowDialog();
			if (dlg.DialogResultOK)
			{
				// Only adds the contacts selected in the dialog and then saves the group.
				currentGroup.AddContacts(dlg.SelectedContacts);
				currentGroup.Update();
				// Uses the state name that OnActivePanelChanged reacts to, so
				// preferences and the tree reload after contacts change.
				application.SetApplicationState(ResourceStrings.GetString(98));
			}
		}

		private void showPanel(object sender, EventArgs e)
		{
			// Makes the host's explorer bar visible.
			application.ExplorerBar.Visible = true;
		}

		private void refreshShowHandler(object sender, EventArgs e)
		{
			// Repaints groupTree without rebuilding its rows.
			groupTree.Refresh();
		}
		#endregion

		#region Placeholder handling

		private void CustomDrawEvents(object sender, CustomDrawNodeCellEventArgs e)
		{
			// Colouring happens only when the preference flag is set.
			if (!preferences.RegistryFlagThree) return;
			// && binds tighter than ||: in the focused node only the focused column is coloured,
			// and a null node or column skips colouring.
			if ((e.Node == groupTree.FocusedNode) && (e.Column != groupTree.FocusedColumn) || (e.Node == null) || (e.Column == null)) return;

			// Group rows keep a DBNull tag and the summary row has "", so with the flag set every
			// group row is drawn light yellow and the summary row is not.
			if (object.Equals(e.Node.GetValue(ResourceStrings.GetString(109)), DBNull.Value))
			{
				e.Appearance.BackColor = Color.LightYellow;
			}
		}
		#endregion

		private void changePreferences(object sender, EventArgs e)
		{
			using (Preferences_ACT selectionDialog = new Preferences_ACT(application.ActFramework, AppInfo.sharedC, pluginHelper.SecureLicense))
			{
				// The dialog is disposed by using; Cancel returns without reloading anything.
				if (DialogResult.Cancel == selectionDialog.ShowDialog()) return;
			}
			// Settings are reloaded first, so the rebuilt tree is drawn with the new preferences.
			SetPreferences();
			RebuildGroupTree();
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer's component container is disposed here; child controls are handled
			// by the base class.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlookDropTabGroups));
			this.leftPanel = new System.Windows.Forms.Panel();
			this.preferencesButton = new DevExpress.XtraEditors.SimpleButton();
			this.deleteButton = new DevExpress.XtraEditors.SimpleButton();
			this.groupBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.gridControl = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.lookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
			this.treePanel = new System.Windows.Forms.Panel();
			this.groupTree = new DevExpress.XtraTreeList.TreeList();
			this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.expandAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.collapseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.manageGroupsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.renameGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.accessSubMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.grantAccessMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.revokeAccessMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.accessPickerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.emailGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cutGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.attachFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.moveGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.refreshGroupsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.contactsSubMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addRemoveContactsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.showPanelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.reloadTreeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.gridExpandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridCollapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.gridShowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridHideMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.gridSortMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridFilterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.gridColumnsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridColumnsAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridColumnsNoneMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.gridColumnsResetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.gridGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridSummaryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridFooterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridExportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridPrintMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.gridSearchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.gridAdvancedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridAdvancedSubMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.gridRefreshSubMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gridSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.gridRefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.leftPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			this.treePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupTree)).BeginInit();
			this.treeContextMenu.SuspendLayout();
			this.gridContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// leftPanel
			// 
			this.leftPanel.Controls.Add(this.preferencesButton);
			this.leftPanel.Controls.Add(this.deleteButton);
			resources.ApplyResources(this.leftPanel, "panelButtons");
			this.leftPanel.Name = "panelButtons";
			// 
			// preferencesButton
			// 
			resources.ApplyResources(this.preferencesButton, "button4");
			this.preferencesButton.Name = "button4";
			this.preferencesButton.Click += new System.EventHandler(this.changePreferences);
			// 
			// deleteButton
			// 
			resources.ApplyResources(this.deleteButton, "button5");
			this.deleteButton.Name = "button5";
			this.deleteButton.Click += new System.EventHandler(this.DeleteSelectedDocument);
			// 
			// gridControl
			// 
			this.gridControl.AllowDrop = true;
			resources.ApplyResources(this.gridControl, "FatGridView");
			this.gridControl.LookAndFeel.SkinName = ResourceStrings.GetString(190);
			this.gridControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.gridControl.MainView = this.gridView;
			this.gridControl.Name = "FatGridView";
			this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
			this.gridControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridControl_DragDrop);
			this.gridControl.DragEnter += new System.Windows.Forms.DragEventHandler(this.gridControl_DragEnter);
			// 
			// gridView
			// 
			this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
			this.gridView.GridControl = this.gridControl;
			this.gridView.Name = "grid";
			this.gridView.OptionsBehavior.Editable = false;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowHorzLines = false;
			this.gridView.OptionsView.ShowVertLines = false;
			this.gridView.OptionsView.EnableAppearanceEvenRow = true;
			this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView_RowStyle);
			this.gridView.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
			this.gridView.RowCountChanged += new System.EventHandler(this.UpdateDeleteButton);
			// 
			// lookAndFeel
			// 
			this.lookAndFeel.LookAndFeel.SkinName = ResourceStrings.GetString(190);
			// 
			// treePanel
			// 
			this.treePanel.Controls.Add(this.gridControl);
			resources.ApplyResources(this.treePanel, ResourceStrings.GetString(192));
			this.treePanel.Name = ResourceStrings.GetString(192);
			// 
			// groupTree
			// 
			this.groupTree.AllowDrop = true;
			this.groupTree.ContextMenuStrip = this.treeContextMenu;
			this.groupTree.DragNodesMode = DevExpress.XtraTreeList.TreeListDragNodesMode.Advanced;
			resources.ApplyResources(this.groupTree, "tree");
			this.groupTree.Name = "tree";
			this.groupTree.OptionsView.ShowColumns = false;
			this.groupTree.OptionsView.ShowFocusedFrame = false;
			this.groupTree.OptionsView.EnableAppearanceEvenRow = true;
			this.groupTree.OptionsView.ShowHorzLines = false;
			this.groupTree.OptionsView.ShowIndicator = false;
			this.groupTree.OptionsView.ShowRoot = false;
			this.groupTree.OptionsView.ShowVertLines = false;
			this.groupTree.OptionsBehavior.AutoChangeParent = false;
			this.groupTree.OptionsBehavior.Editable = false;
			this.groupTree.OptionsBehavior.ImmediateEditor = false;
			this.groupTree.OptionsBehavior.ResizeNodes = false;
			this.groupTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.TreeFocusedNodeChanged);
			this.groupTree.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.CustomDrawEvents);
			this.groupTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.groupTree_DragDrop);
			this.groupTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.TreeDragEnter);
			this.groupTree.DragOver += new System.Windows.Forms.DragEventHandler(this.groupTree_DragOver);
			// 
			// treeContextMenu
			// 
			this.treeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandAllMenuItem,
            this.collapseAllMenuItem,
            this.treeSeparator1,
            this.manageGroupsMenuItem,
            this.addGroupMenuItem,
            this.treeSeparator3,
            this.renameGroupMenuItem,
            this.deleteGroupMenuItem,
            this.treeSeparator4,
            this.accessSubMenuItem,
            this.treeSeparator5,
            this.emailGroupMenuItem,
            this.openGroupMenuItem,
            this.cutGroupMenuItem,
            this.pasteGroupMenuItem,
            this.attachFileMenuItem,
            this.treeSeparator6,
            this.moveGroupMenuItem,
            this.refreshGroupsMenuItem,
            this.treeSeparator7,
            this.contactsSubMenuItem,
            this.treeSeparator8,
            this.showPanelMenuItem,
            this.treeSeparator2,
            this.reloadTreeMenuItem});
			this.treeContextMenu.Name = "contextMenuStrip1";
			resources.ApplyResources(this.treeContextMenu, ResourceStrings.GetString(336));
			// 
			// expandAllMenuItem
			// 
			this.expandAllMenuItem.Image = RENROZA.OutlookDrop.Common.Properties.Resources.expand;
			this.expandAllMenuItem.Name = ResourceStrings.GetString(337);
			resources.ApplyResources(this.expandAllMenuItem, ResourceStrings.GetString(337));
			this.expandAllMenuItem.Click += new System.EventHandler(this.ExpandAll);
			// 
			// collapseAllMenuItem
			// 
			this.collapseAllMenuItem.Image = RENROZA.OutlookDrop.Common.Properties.Resources.collapse;
			this.collapseAllMenuItem.Name = ResourceStrings.GetString(338);
			resources.ApplyResources(this.collapseAllMenuItem, ResourceStrings.GetString(338));
			this.collapseAllMenuItem.Click += new System.EventHandler(this.CollapseAll);
			// 
			// treeSeparator1
			// 
			this.treeSeparator1.Name = ResourceStrings.GetString(339);
			resources.ApplyResources(this.treeSeparator1, ResourceStrings.GetString(339));
			// 
			// manageGroupsMenuItem
			// 
			this.manageGroupsMenuItem.Name = ResourceStrings.GetString(340);
			resources.ApplyResources(this.manageGroupsMenuItem, ResourceStrings.GetString(340));
			this.manageGroupsMenuItem.Click += new System.EventHandler(this.manageGroups);
			// 
			// addGroupMenuItem
			// 
			this.addGroupMenuItem.Name = ResourceStrings.GetString(341);
			resources.ApplyResources(this.addGroupMenuItem, ResourceStrings.GetString(341));
			this.addGroupMenuItem.Click += new System.EventHandler(this.NewSubGroup);
			// 
			// treeSeparator3
			// 
			this.treeSeparator3.Name = ResourceStrings.GetString(342);
			resources.ApplyResources(this.treeSeparator3, ResourceStrings.GetString(342));
			// 
			// renameGroupMenuItem
			// 
			this.renameGroupMenuItem.Name = ResourceStrings.GetString(343);
			resources.ApplyResources(this.renameGroupMenuItem, ResourceStrings.GetString(343));
			this.renameGroupMenuItem.Click += new System.EventHandler(this.manageGroup);
			// 
			// deleteGroupMenuItem
			// 
			this.deleteGroupMenuItem.Name = ResourceStrings.GetString(344);
			resources.ApplyResources(this.deleteGroupMenuItem, ResourceStrings.GetString(344));
			this.deleteGroupMenuItem.Click += new System.EventHandler(this.DeleteGroup);
			// 
			// treeSeparator4
			// 
			this.treeSeparator4.Name = ResourceStrings.GetString(345);
			resources.ApplyResources(this.treeSeparator4, ResourceStrings.GetString(345));
			// 
			// accessSubMenuItem
			// 
			this.accessSubMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.grantAccessMenuItem,
            this.revokeAccessMenuItem,
            this.treeSeparator9,
            this.accessPickerMenuItem});
			this.accessSubMenuItem.Name = ResourceStrings.GetString(346);
			resources.ApplyResources(this.accessSubMenuItem, ResourceStrings.GetString(346));
			// 
			// grantAccessMenuItem
			// 
			this.grantAccessMenuItem.Name = ResourceStrings.GetString(347);
			resources.ApplyResources(this.grantAccessMenuItem, ResourceStrings.GetString(347));
			this.grantAccessMenuItem.Click += new System.EventHandler(this.makeGroupPrivate);
			// 
			// revokeAccessMenuItem
			// 
			this.revokeAccessMenuItem.Name = ResourceStrings.GetString(348);
			resources.ApplyResources(this.revokeAccessMenuItem, ResourceStrings.GetString(348));
			this.revokeAccessMenuItem.Click += new System.EventHandler(this.makeGroupPublic);
			// 
			// treeSeparator9
			// 
			this.treeSeparator9.Name = ResourceStrings.GetString(349);
			resources.ApplyResources(this.treeSeparator9, ResourceStrings.GetString(349));
			// 
			// accessPickerMenuItem
			// 
			this.accessPickerMenuItem.Name = ResourceStrings.GetString(350);
			resources.ApplyResources(this.accessPickerMenuItem, ResourceStrings.GetString(350));
			this.accessPickerMenuItem.Click += new System.EventHandler(this.selectGroupAccess);
			// 
			// treeSeparator5
			// 
			this.treeSeparator5.Name = ResourceStrings.GetString(351);
			resources.ApplyResources(this.treeSeparator5, ResourceStrings.GetString(351));
			// 
			// emailGroupMenuItem
			// 
			this.emailGroupMenuItem.Name = ResourceStrings.GetString(352);
			resources.ApplyResources(this.emailGroupMenuItem, ResourceStrings.GetString(352));
			this.emailGroupMenuItem.Click += new System.EventHandler(this.displayInContacts);
			// 
			// openGroupMenuItem
			// 
			this.openGroupMenuItem.Name = ResourceStrings.GetString(353);
			resources.ApplyResources(this.openGroupMenuItem, ResourceStrings.GetString(353));
			this.openGroupMenuItem.Click += new System.EventHandler(this.ManageDocument);
			// 
			// cutGroupMenuItem
			// 
			this.cutGroupMenuItem.Name = ResourceStrings.GetString(354);
			resources.ApplyResources(this.cutGroupMenuItem, ResourceStrings.GetString(354));
			this.cutGroupMenuItem.Click += new System.EventHandler(this.cutGroup);
			// 
			// pasteGroupMenuItem
			// 
			this.pasteGroupMenuItem.Name = ResourceStrings.GetString(355);
			resources.ApplyResources(this.pasteGroupMenuItem, ResourceStrings.GetString(355));
			this.pasteGroupMenuItem.Click += new System.EventHandler(this.pasteGroup);
			// 
			// attachFileMenuItem
			// 
			this.attachFileMenuItem.Name = ResourceStrings.GetString(356);
			resources.ApplyResources(this.attachFileMenuItem, ResourceStrings.GetString(356));
			this.attachFileMenuItem.Click += new System.EventHandler(this.AttachDoc);
			// 
			// treeSeparator6
			// 
			this.treeSeparator6.Name = ResourceStrings.GetString(357);
			resources.ApplyResources(this.treeSeparator6, ResourceStrings.GetString(357));
			// 
			// moveGroupMenuItem
			// 
			this.moveGroupMenuItem.Name = ResourceStrings.GetString(358);
			resources.ApplyResources(this.moveGroupMenuItem, ResourceStrings.GetString(358));
			this.moveGroupMenuItem.Click += new System.EventHandler(this.moveGroup);
			// 
			// refreshGroupsMenuItem
			// 
			this.refreshGroupsMenuItem.Name = ResourceStrings.GetString(359);
			resources.ApplyResources(this.refreshGroupsMenuItem, ResourceStrings.GetString(359));
			this.refreshGroupsMenuItem.Click += new System.EventHandler(this.refreshGroups);
			// 
			// treeSeparator7
			// 
			this.treeSeparator7.Name = ResourceStrings.GetString(360);
			resources.ApplyResources(this.treeSeparator7, ResourceStrings.GetString(360));
			// 
			// contactsSubMenuItem
			// 
			this.contactsSubMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addRemoveContactsMenuItem});
			this.contactsSubMenuItem.Name = ResourceStrings.GetString(361);
			resources.ApplyResources(this.contactsSubMenuItem, ResourceStrings.GetString(361));
			// 
			// addRemoveContactsMenuItem
			// 
			this.addRemoveContactsMenuItem.Name = ResourceStrings.GetString(362);
			resources.ApplyResources(this.addRemoveContactsMenuItem, ResourceStrings.GetString(362));
			this.addRemoveContactsMenuItem.Click += new System.EventHandler(this.addRemoveContacts);
			// 
			// treeSeparator8
			// 
			this.treeSeparator8.Name = ResourceStrings.GetString(363);
			resources.ApplyResources(this.treeSeparator8, ResourceStrings.GetString(363));
			// 
			// showPanelMenuItem
			// 
			this.showPanelMenuItem.Name = ResourceStrings.GetString(364);
			resources.ApplyResources(this.showPanelMenuItem, ResourceStrings.GetString(364));
			this.showPanelMenuItem.Click += new System.EventHandler(this.showPanel);
			// 
			// treeSeparator2
			// 
			this.treeSeparator2.Name = ResourceStrings.GetString(365);
			resources.ApplyResources(this.treeSeparator2, ResourceStrings.GetString(365));
			// 
			// reloadTreeMenuItem
			// 
			this.reloadTreeMenuItem.Name = ResourceStrings.GetString(366);
			resources.ApplyResources(this.reloadTreeMenuItem, ResourceStrings.GetString(366));
			this.reloadTreeMenuItem.Click += new System.EventHandler(this.refreshShowHandler);
			// 
			// gridContextMenu
			// 
			this.gridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gridExpandMenuItem,
            this.gridCollapseMenuItem,
            this.gridSeparator1,
            this.gridShowMenuItem,
            this.gridHideMenuItem,
            this.gridSeparator2,
            this.gridSortMenuItem,
            this.gridFilterMenuItem,
            this.gridSeparator3,
            this.gridColumnsMenuItem,
            this.gridSeparator5,
            this.gridGroupMenuItem,
            this.gridSummaryMenuItem,
            this.gridFooterMenuItem,
            this.gridExportMenuItem,
            this.gridPrintMenuItem,
            this.gridSeparator6,
            this.gridSearchMenuItem,
            this.gridSeparator7,
            this.gridAdvancedMenuItem,
            this.gridSeparator8,
            this.gridRefreshSubMenuItem,
            this.gridSeparator9,
            this.gridRefreshMenuItem});
			this.gridContextMenu.Name = "contextMenuStrip1";
			resources.ApplyResources(this.gridContextMenu, ResourceStrings.GetString(195));
			// 
			// gridExpandMenuItem
			// 
			this.gridExpandMenuItem.Image = RENROZA.OutlookDrop.Common.Properties.Resources.expand;
			this.gridExpandMenuItem.Name = ResourceStrings.GetString(196);
			resources.ApplyResources(this.gridExpandMenuItem, ResourceStrings.GetString(196));
			this.gridExpandMenuItem.Click += new System.EventHandler(this.ExpandAll);
			// 
			// gridCollapseMenuItem
			// 
			this.gridCollapseMenuItem.Image = RENROZA.OutlookDrop.Common.Properties.Resources.collapse;
			this.gridCollapseMenuItem.Name = ResourceStrings.GetString(197);
			resources.ApplyResources(this.gridCollapseMenuItem, ResourceStrings.GetString(197));
			this.gridCollapseMenuItem.Click += new System.EventHandler(this.CollapseAll);
			// 
			// gridSeparator1
			// 
			this.gridSeparator1.Name = ResourceStrings.GetString(198);
			resources.ApplyResources(this.gridSeparator1, ResourceStrings.GetString(198));
			// 
			// gridShowMenuItem
			// 
			this.gridShowMenuItem.Name = ResourceStrings.GetString(199);
			resources.ApplyResources(this.gridShowMenuItem, ResourceStrings.GetString(199));
			// 
			// gridHideMenuItem
			// 
			this.gridHideMenuItem.Name = ResourceStrings.GetString(200);
			resources.ApplyResources(this.gridHideMenuItem, ResourceStrings.GetString(200));
			// 
			// gridSeparator2
			// 
			this.gridSeparator2.Name = ResourceStrings.GetString(201);
			resources.ApplyResources(this.gridSeparator2, ResourceStrings.GetString(201));
			// 
			// gridSortMenuItem
			// 
			this.gridSortMenuItem.Name = ResourceStrings.GetString(202);
			resources.ApplyResources(this.gridSortMenuItem, ResourceStrings.GetString(202));
			// 
			// gridFilterMenuItem
			// 
			this.gridFilterMenuItem.Name = ResourceStrings.GetString(203);
			resources.ApplyResources(this.gridFilterMenuItem, ResourceStrings.GetString(203));
			// 
			// gridSeparator3
			// 
			this.gridSeparator3.Name = ResourceStrings.GetString(204);
			resources.ApplyResources(this.gridSeparator3, ResourceStrings.GetString(204));
			// 
			// gridColumnsMenuItem
			// 
			this.gridColumnsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gridColumnsAllMenuItem,
            this.gridColumnsNoneMenuItem,
            this.gridSeparator4,
            this.gridColumnsResetMenuItem});
			this.gridColumnsMenuItem.Name = ResourceStrings.GetString(205);
			resources.ApplyResources(this.gridColumnsMenuItem, ResourceStrings.GetString(205));
			// 
			// gridColumnsAllMenuItem
			// 
			this.gridColumnsAllMenuItem.Name = ResourceStrings.GetString(206);
			resources.ApplyResources(this.gridColumnsAllMenuItem, ResourceStrings.GetString(206));
			// 
			// gridColumnsNoneMenuItem
			// 
			this.gridColumnsNoneMenuItem.Name = ResourceStrings.GetString(207);
			resources.ApplyResources(this.gridColumnsNoneMenuItem, ResourceStrings.GetString(207));
			// 
			// gridSeparator4
			// 
			this.gridSeparator4.Name = ResourceStrings.GetString(208);
			resources.ApplyResources(this.gridSeparator4, ResourceStrings.GetString(208));
			// 
			// gridColumnsResetMenuItem
			// 
			this.gridColumnsResetMenuItem.Name = ResourceStrings.GetString(209);
			resources.ApplyResources(this.gridColumnsResetMenuItem, ResourceStrings.GetString(209));
			// 
			// gridSeparator5
			// 
			this.gridSeparator5.Name = ResourceStrings.GetString(210);
			resources.ApplyResources(this.gridSeparator5, ResourceStrings.GetString(210));
			// 
			// gridGroupMenuItem
			// 
			this.gridGroupMenuItem.Name = ResourceStrings.GetString(211);
			resources.ApplyResources(this.gridGroupMenuItem, ResourceStrings.GetString(211));
			// 
			// gridSummaryMenuItem
			// 
			this.gridSummaryMenuItem.Name = ResourceStrings.GetString(212);
			resources.ApplyResources(this.gridSummaryMenuItem, ResourceStrings.GetString(212));
			// 
			// gridFooterMenuItem
			// 
			this.gridFooterMenuItem.Name = ResourceStrings.GetString(213);
			resources.ApplyResources(this.gridFooterMenuItem, ResourceStrings.GetString(213));
			// 
			// gridExportMenuItem
			// 
			this.gridExportMenuItem.Name = ResourceStrings.GetString(214);
			resources.ApplyResources(this.gridExportMenuItem, ResourceStrings.GetString(214));
			// 
			// gridPrintMenuItem
			// 
			this.gridPrintMenuItem.Name = ResourceStrings.GetString(215);
			resources.ApplyResources(this.gridPrintMenuItem, ResourceStrings.GetString(215));
			// 
			// gridSeparator6
			// 
			this.gridSeparator6.Name = ResourceStrings.GetString(216);
			resources.ApplyResources(this.gridSeparator6, ResourceStrings.GetString(216));
			// 
			// gridSearchMenuItem
			// 
			this.gridSearchMenuItem.Name = ResourceStrings.GetString(217);
			resources.ApplyResources(this.gridSearchMenuItem, ResourceStrings.GetString(217));
			// 
			// gridSeparator7
			// 
			this.gridSeparator7.Name = ResourceStrings.GetString(218);
			resources.ApplyResources(this.gridSeparator7, ResourceStrings.GetString(218));
			// 
			// gridAdvancedMenuItem
			// 
			this.gridAdvancedMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gridAdvancedSubMenuItem});
			this.gridAdvancedMenuItem.Name = ResourceStrings.GetString(219);
			resources.ApplyResources(this.gridAdvancedMenuItem, ResourceStrings.GetString(219));
			// 
			// gridAdvancedSubMenuItem
			// 
			this.gridAdvancedSubMenuItem.Name = ResourceStrings.GetString(220);
			resources.ApplyResources(this.gridAdvancedSubMenuItem, ResourceStrings.GetString(220));
			// 
			// gridSeparator8
			// 
			this.gridSeparator8.Name = ResourceStrings.GetString(221);
			resources.ApplyResources(this.gridSeparator8, ResourceStrings.GetString(221));
			// 
			// gridRefreshSubMenuItem
			// 
			this.gridRefreshSubMenuItem.Name = ResourceStrings.GetString(222);
			resources.ApplyResources(this.gridRefreshSubMenuItem, ResourceStrings.GetString(222));
			// 
			// gridSeparator9
			// 
			this.gridSeparator9.Name = ResourceStrings.GetString(223);
			resources.ApplyResources(this.gridSeparator9, ResourceStrings.GetString(223));
			// 
			// gridRefreshMenuItem
			// 
			this.gridRefreshMenuItem.Name = ResourceStrings.GetString(224);
			resources.ApplyResources(this.gridRefreshMenuItem, ResourceStrings.GetString(224));
			this.gridRefreshMenuItem.Click += new System.EventHandler(this.refreshShowHandler);
			// 
			// OutlookDropTabGroups
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.treePanel);
			this.Controls.Add(this.leftPanel);
			this.Controls.Add(this.groupTree);
			this.Name = "OutlookDropTabGroups";
			this.Load += new System.EventHandler(this.OutlookDropTabGroups_Load);
			this.leftPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			this.treePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupTree)).EndInit();
			this.treeContextMenu.ResumeLayout(false);
			this.gridContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel leftPanel;
		/// <summary>
		/// Receives the fetched record list each time RebuildMaketable runs.
		/// </summary>
		private System.Windows.Forms.BindingSource groupBindingSource;
		/// <summary>
		/// Disposed and set to null by OutlookDrop_LayoutLoading for group layouts, then recreated
		/// by OutlookDrop_LayoutSaving.
		/// </summary>
		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.LookAndFeel.DefaultLookAndFeel lookAndFeel;
		private System.Windows.Forms.Panel treePanel;
		/// <summary>
		/// Created as a child of this control, then moved into an ancestor container by
		/// PlaceGroupTreeOverInfoTree during Load.
		/// </summary>
		private DevExpress.XtraTreeList.TreeList groupTree;
		private System.Windows.Forms.ContextMenuStrip treeContextMenu;
		private System.Windows.Forms.ToolStripMenuItem expandAllMenuItem;
		private System.Windows.Forms.ToolStripMenuItem collapseAllMenuItem;
		private System.Windows.Forms.ToolStripMenuItem reloadTreeMenuItem;
		private System.Windows.Forms.ToolStripSeparator treeSeparator1;
		private System.Windows.Forms.ToolStripSeparator treeSeparator2;
		private System.Windows.Forms.ToolStripMenuItem manageGroupsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addGroupMenuItem;
		private System.Windows.Forms.ToolStripMenuItem renameGroupMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteGroupMenuItem;
		private System.Windows.Forms.ToolStripMenuItem accessSubMenuItem;
		private System.Windows.Forms.ToolStripMenuItem emailGroupMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openGroupMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cutGroupMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteGroupMenuItem;
		private System.Windows.Forms.ToolStripMenuItem moveGroupMenuItem;
		private System.Windows.Forms.ToolStripMenuItem refreshGroupsMenuItem;
		private System.Windows.Forms.ToolStripSeparator treeSeparator3;
		private System.Windows.Forms.ToolStripSeparator treeSeparator4;
		private System.Windows.Forms.ToolStripSeparator treeSeparator5;
		private System.Windows.Forms.ToolStripSeparator treeSeparator6;
		private System.Windows.Forms.ToolStripSeparator treeSeparator7;
		private System.Windows.Forms.ToolStripMenuItem contactsSubMenuItem;
		private System.Windows.Forms.ToolStripSeparator treeSeparator8;
		private System.Windows.Forms.ToolStripMenuItem showPanelMenuItem;
		private System.Windows.Forms.ToolStripMenuItem grantAccessMenuItem;
		private System.Windows.Forms.ToolStripMenuItem revokeAccessMenuItem;
		private System.Windows.Forms.ToolStripSeparator treeSeparator9;
		private System.Windows.Forms.ToolStripMenuItem accessPickerMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addRemoveContactsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem attachFileMenuItem;
		private DevExpress.XtraEditors.SimpleButton preferencesButton;
		/// <summary>
		/// Deletes the focused record after confirmation; it is enabled only while the grid has
		/// rows.
		/// </summary>
		private DevExpress.XtraEditors.SimpleButton deleteButton;
		private System.Windows.Forms.ContextMenuStrip gridContextMenu;
		private System.Windows.Forms.ToolStripMenuItem gridExpandMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gridCollapseMenuItem;
		private System.Windows.Forms.ToolStripSeparator gridSeparator1;
		private System.Windows.Forms.ToolStripMenuItem gridShowMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gridHideMenuItem;
		private System.Windows.Forms.ToolStripSeparator gridSeparator2;
		private System.Windows.Forms.ToolStripMenuItem gridSortMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gridFilterMenuItem;
		private System.Windows.Forms.ToolStripSeparator gridSeparator3;
		private System.Windows.Forms.ToolStripMenuItem gridColumnsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gridColumnsAllMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gridColumnsNoneMenuItem;
		private System.Windows.Forms.ToolStripSeparator gridSeparator4;
		private System.Windows.Forms.ToolStripMenuItem gridColumnsResetMenuItem;
		private System.Windows.Forms.ToolStripSeparator gridSeparator5;
		private System.Windows.Forms.ToolStripMenuItem gridGroupMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gridSummaryMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gridFooterMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gridExportMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gridPrintMenuItem;
		private System.Windows.Forms.ToolStripSeparator gridSeparator6;
		private System.Windows.Forms.ToolStripMenuItem gridSearchMenuItem;
		private System.Windows.Forms.ToolStripSeparator gridSeparator7;
		private System.Windows.Forms.ToolStripMenuItem gridAdvancedMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gridAdvancedSubMenuItem;
		private System.Windows.Forms.ToolStripSeparator gridSeparator8;
		private System.Windows.Forms.ToolStripMenuItem gridRefreshSubMenuItem;
		private System.Windows.Forms.ToolStripSeparator gridSeparator9;
		private System.Windows.Forms.ToolStripMenuItem gridRefreshMenuItem;
		#endregion

		#region GroupNodeInfo class
		/// <summary>
		/// Plain holder for the four values of one groupTree row, filled by GetGuidInfoFromNode
		/// from the columns that SetupDataTable creates.
		/// </summary>
		internal class GroupNodeInfo
		{
			internal string name;
			/// <summary>
			/// Guid.Empty when the node is the summary row, which GetNodeGroup treats as having no
			/// group.
			/// </summary>
			internal Guid groupId;
			/// <summary>
			/// Guid.Empty for the summary row and for top-level groups, which hang under it.
			/// </summary>
			internal Guid parentId;
			internal object tag;

			public GroupNodeInfo()
			{
			}

			internal string Name
			{
				get
				{
					return name;
				}
				set
				{
					name = value;
				}
			}

			internal Guid GroupId
			{
				get
				{
					return groupId;
				}
				set
				{
					groupId = value;
				}
			}

			internal Guid ParentId
			{
				get
				{
					return parentId;
				}
				set
				{
					parentId = value;
				}
			}

			internal object Tag
			{
				get
				{
					return tag;
				}
				set
				{
					tag = value;
				}
			}
		}
		#endregion
	}
	#endregion
}
