// Delegate layer the Groups tab (Controls/OutlookDropTabGroups.cs) calls: readers of Act!, grid, tree and control values.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.MutableEntities;
using Act.Framework.SupplementalFiles;
using Act.Shared.Collections;
using Act.UI;
using Act.UI.Widgets;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RENROZA.OutlookDrop.ACT;

namespace a
{
    internal static class AccessorReader
    {
        internal static readonly Func<GroupManager, AccessorList> GetAccessors = (gm) => gm.GetAvailableAccessors();
        internal static readonly Func<AccessorPickerDialog, AccessorList> GetSelectedAccessors = (d) => d.SelectedAccessors;
    }

    internal static class GroupAccessorReader { internal static readonly Func<GroupManager, Group, AccessorList> GetGroupAccessors = (gm, g) => gm.GetAccessors(g); }
    internal static class AppearanceReader { internal static readonly Func<CustomDrawNodeCellEventArgs, AppearanceObject> GetAppearance = (e) => e.Appearance; }
    internal static class ApplicationReader { internal static readonly Func<ActApplication, ActFramework> GetFramework = (app) => app.ActFramework; }
    internal static class ApplicationStateReader { internal static readonly Func<ActApplication, ActApplicationState> GetState = (app) => app.ApplicationState; }
    internal static class BehaviorOptionsReader { internal static readonly Func<GridView, GridOptionsBehavior> GetOptionsBehavior = (v) => v.OptionsBehavior; }
    internal static class CustomizationOptionsReader { internal static readonly Func<GridView, GridOptionsCustomization> GetOptionsCustomization = (v) => v.OptionsCustomization; }
    internal static class ViewOptionsReader { internal static readonly Func<GridView, GridOptionsView> GetOptionsView = (v) => v.OptionsView; }
    internal static class MenuOptionsReader { internal static readonly Func<GridView, GridOptionsMenu> GetOptionsMenu = (v) => v.OptionsMenu; }
    internal static class TreeViewOptionsReader { internal static readonly Func<TreeList, TreeListOptionsView> GetOptionsView = (t) => t.OptionsView; }
    internal static class TreeBehaviorOptionsReader { internal static readonly Func<TreeList, TreeListOptionsBehavior> GetOptionsBehavior = (t) => t.OptionsBehavior; }
    internal static class CategoryReader { internal static readonly Func<ActApplication, UIGroupManager> GetCategoryService = (app) => app.UIGroupManager; }
    internal static class ClipboardReader { internal static readonly Func<ActApplication, UIGroupManager> GetClipboardService = (app) => app.UIGroupManager; }
    internal static class GroupViewReader { internal static readonly Func<ActApplication, UIGroupManager> GetGroupView = (app) => app.UIGroupManager; }

    internal static class CheckEditReader
    {
        internal static readonly Func<Act.UI.Groups.AddRemoveContactsDialog, bool> GetChanged = (d) => d.OK;
        internal static readonly Func<IMoveGroupDialog, bool> GetMoveToTop = (d) => d.IsNewGroup;
        internal static readonly Func<Act.Shared.Diagnostics.TraceSwitch, bool> IsErrorEnabled = (s) => s.TraceError;
        internal static readonly Func<TreeListNode, bool> IsExpanded = (n) => n.Expanded;
        internal static readonly Func<ActFramework, bool> IsLoggedOn = (f) => f.IsLoggedOn;
        internal static readonly Func<IEnumerator, bool> MoveNext = (e) => e.MoveNext();
    }

    internal static class ColumnCollection
    {
        internal static readonly Action<DataColumnCollection, string> Add = (c, name) => c.Add(name);
        internal static readonly Func<DataColumnCollection, string, DataColumn> Get = (c, name) => c[name];
    }

    internal static class TableReader { internal static readonly Func<DataTable, DataColumnCollection> GetColumns = (t) => t.Columns; }
    internal static class TypeResolver { internal static readonly new Func<string, Type> GetType = (name) => Type.GetType(name); }
    internal static class RowFactory { internal static readonly Func<DataTable, DataRow> NewRow = (t) => t.NewRow(); }
    internal static class RowReader { internal static readonly Func<DataTable, DataRowCollection> GetRows = (t) => t.Rows; }

    internal static class RegistryReader
    {
        internal static readonly Func<GridView, string, object> GetFocusedRowCellValue = (v, column) => v.GetFocusedRowCellValue(column);
        internal static readonly Func<IDataObject, string, object> GetFormatData = (d, format) => d.GetData(format);
    }

    internal static class ColumnLookup { internal static readonly Func<GridColumnCollection, string, GridColumn> Get = (c, name) => c[name]; }
    internal static class ViewColumnsReader { internal static readonly Func<GridView, GridColumnCollection> GetColumns = (v) => v.Columns; }

    internal static class ColumnReader
    {
        internal static readonly Func<CustomDrawNodeCellEventArgs, TreeListColumn> GetColumn = (e) => e.Column;
        internal static readonly Func<TreeList, TreeListColumn> GetFocusedColumn = (t) => t.FocusedColumn;
    }

    internal static class ContactReader { internal static readonly Func<Group, SortCriteria[], ContactList> GetContacts = (g, sort) => g.GetContacts(sort); }
    internal static class ContactSelectionReader { internal static readonly Func<Act.UI.Groups.AddRemoveContactsDialog, ContactList> GetSelectedContacts = (d) => d.SelectedContacts; }
    internal static class ContextMenuReader { internal static readonly Func<HierarchicalEntityInfoTree, Menu> GetContextMenu = (t) => t.ContextMenu; }
    internal static class MenuItemsReader { internal static readonly Func<Menu, Menu.MenuItemCollection> GetMenuItems = (m) => m.MenuItems; }
    internal static class ControlsReader { internal static readonly Func<Control, Control.ControlCollection> GetControls = (c) => c.Controls; }
    internal static class ParentReader { internal static readonly Func<Control, Control> GetParent = (c) => c.Parent; }

    internal static class ControlFinder
    {
        internal static readonly Func<DataListChangeEventArgs, object> GetChangedItem = (e) => e.Item;
        internal static readonly Func<IEnumerator, object> GetCurrent = (e) => e.Current;
        internal static readonly Func<GridView, object> GetFocusedRow = (v) => v.GetFocusedRow();
    }

    internal static class ControlValueReader { internal static readonly Func<object, Type> GetControlValue = (o) => o.GetType(); }
    internal static class TypeComparer { internal static readonly Func<Type, Type, bool> AreEqual = (x, y) => x == y; }
    internal static class ObjectComparer { internal static readonly Func<object, object, bool> AreEqual = (x, y) => object.Equals(x, y); }

    internal static class DateReader
    {
        internal static readonly Func<CSE_CLASS, DateTime> GetCreateDate = (e) => e.Created;
        internal static readonly Func<Group, DateTime> GetGroupCreateDate = (g) => g.Created;
    }

    internal static class DisplayFormatReader { internal static readonly Func<GridColumn, FormatInfo> GetDisplayFormat = (c) => c.DisplayFormat; }
    internal static class DragDataReader { internal static readonly Func<DragEventArgs, IDataObject> GetData = (e) => e.Data; }
    internal static class DragObjectReader { internal static readonly Func<IDataObject, Type, object> GetData = (d, type) => d.GetData(type); }
    internal static class EntityFieldsReader { internal static readonly Func<CSE_CLASS, CustomSubEntityFields> GetFields = (e) => e.Fields; }
    internal static class FieldValueReader { internal static readonly Func<CustomSubEntityFields, string, FieldNameType, object> GetValue = (f, name, type) => f[name, type]; }
    internal static class EntityLookup { internal static readonly Func<CustomSubEntityManager<CSE_CLASS>, MutableEntity, Guid[], CustomEntityList<CSE_CLASS>> GetEntities = (m, x, ids) => m.GetCustomEntities(x, ids); }
    internal static class EntityQuery { internal static readonly Func<CustomSubEntityManager<CSE_CLASS>, MutableEntity, SortCriteria[], CustomEntityList<CSE_CLASS>> GetEntities = (m, parent, sort) => m.GetCustomEntities(parent, sort); }
    internal static class FieldLookup { internal static readonly Func<CustomSubEntityManager<CSE_CLASS>, string, FieldNameType, CustomEntityFieldDescriptor> GetFieldDescriptor = (m, name, type) => m.GetCustomEntityFieldDescriptor(name, type); }
    internal static class EnumeratorFactory { internal static readonly Func<IEnumerable, IEnumerator> GetEnumerator = (e) => e.GetEnumerator(); }
    internal static class FolderReader { internal static readonly Func<SupplementalFileManager, DirectoryInfo> GetRootFolder = (m) => m.RepositoryFolder; }
    internal static class SupplementalFilesReader { internal static readonly Func<ActFramework, SupplementalFileManager> GetSupplementalFiles = (f) => f.SupplementalFileManager; }
    internal static class FrameworkReader { internal static readonly Func<ActFramework, Database> GetDatabase = (f) => f.Database; }

    internal static class IdReader
    {
        internal static readonly Func<Database, Guid> GetDatabaseId = (d) => d.ID;
        internal static readonly Func<MutableEntity, Guid> GetId = (e) => e.ID;
    }

    internal static class GroupFieldLookup { internal static readonly Func<GroupManager, string, bool, PropertyDescriptor> GetFieldDescriptor = (gm, name, flag) => gm.GetGroupFieldDescriptor(name, flag); }
    internal static class GroupTargetReader { internal static readonly Func<GroupManager, Group, SortCriteria[], GroupList> GetGroups = (gm, g, sort) => gm.GetGroupList(g, sort); }
    internal static class GroupManagerReader { internal static readonly Func<ActFramework, GroupManager> GetGroupManager = (f) => f.Groups; }

    internal static class GroupReader
    {
        internal static readonly Func<ActApplicationState, Group> GetCurrentGroup = (s) => s.CurrentGroup;
        internal static readonly Func<IMoveGroupDialog, Group> GetSelectedGroup = (d) => d.SelectedGroup;
    }

    internal static class HistoryManagerReader { internal static readonly Func<ActFramework, HistoryManager> GetHistoryManager = (f) => f.Histories; }
    internal static class HitTester { internal static readonly Func<TreeList, Point, TreeListHitInfo> CalcHitInfo = (t, p) => t.CalcHitInfo(p); }
    internal static class PointConverter { internal static readonly Func<Control, Point, Point> PointToClient = (c, p) => c.PointToClient(p); }

    internal static class IntParser
    {
        internal static readonly Func<ICollection, int> GetCount = (c) => c.Count;
        internal static readonly Func<Control, int> GetLeft = (c) => c.Width;
        internal static readonly Func<GridView, int> GetSelectedRowsCount = (v) => v.SelectedRowsCount;
        internal static readonly Func<DragEventArgs, int> GetX = (e) => e.X;
        internal static readonly Func<DragEventArgs, int> GetY = (e) => e.Y;
    }

    internal static class ListCounter
    {
        internal static readonly Func<ICollection, int> Count = (c) => c.Count;
        internal static readonly Func<CustomEntityList<CSE_CLASS>, int> CountEntities = (l) => l.Count;
    }

    internal static class ListIndexer { internal static readonly Func<CustomEntityList<CSE_CLASS>, int, CSE_CLASS> GetItem = (l, i) => l[i]; }

    internal static class StateReader
    {
        internal static readonly Func<ActApplicationState, GroupList> GetGroups = (s) => s.GroupList;
        internal static readonly Func<ActApplicationState, GroupList> GetLayoutFiles = (s) => s.CurrentGroupList;
    }

    internal static class LookAndFeelReader
    {
        internal static readonly Func<GridControl, UserLookAndFeel> GetGridLookAndFeel = (g) => g.LookAndFeel;
        internal static readonly Func<DefaultLookAndFeel, UserLookAndFeel> GetLookAndFeel = (d) => d.LookAndFeel;
    }

    internal static class ViewReader { internal static readonly Func<ActApplication, ActView> GetCurrentView = (app) => app.CurrentView; }

    internal static class NodeFieldReader
    {
        internal static readonly Func<TreeListNode, string, object> GetValue = (n, column) => n.GetValue(column);
        internal static readonly Func<TreeListNode, string, object> GetFieldValue = (n, column) => n[column];
    }

    internal static class NodeValueReader { internal static readonly Func<TreeListNode, int, object> GetValue = (n, column) => n.GetValue(column); }
    internal static class NodeFinder { internal static readonly Func<TreeList, Guid, TreeListNode> FindNodeByKey = (t, id) => t.FindNodeByKeyID(id); }

    internal static class NodeReader
    {
        internal static readonly Func<CustomDrawNodeCellEventArgs, TreeListNode> GetCellNode = (e) => e.Node;
        internal static readonly Func<TreeListNodes, TreeListNode> GetFirstNode = (n) => n.FirstNode;
        internal static readonly Func<TreeList, TreeListNode> GetFocusedNode = (t) => t.FocusedNode;
        internal static readonly Func<TreeList, TreeListNode> GetSelectedNode = (t) => t.FocusedNode;
        internal static readonly Func<TreeListHitInfo, TreeListNode> GetHitNode = (h) => h.Node;
        internal static readonly Func<FocusedNodeChangedEventArgs, TreeListNode> GetNode = (e) => e.Node;
        internal static readonly Func<FocusedNodeChangedEventArgs, TreeListNode> GetOldNode = (e) => e.OldNode;
    }

    internal static class TreeNodesReader { internal static readonly Func<TreeList, TreeListNodes> GetNodes = (t) => t.Nodes; }
    internal static class TreeColumnsReader { internal static readonly Func<TreeList, TreeListColumnCollection> GetColumns = (t) => t.Columns; }
    internal static class TreeSourceReader { internal static readonly Func<HierarchicalEntityInfoTree, object> GetDataSource = (t) => t.DataSource; }
    internal static class PanelReader { internal static readonly Func<ActApplication, ActiveWorkspaceControls> GetPanel = (app) => app.ActiveWorkspaceControls; }
    internal static class SizeReader { internal static readonly Func<Control, Size> GetSize = (c) => c.Size; }
    internal static class SwitchReader { internal static readonly Func<Act.Shared.Diagnostics.TraceSwitch, string> GetCategory = (s) => s.DisplayName; }

    internal static class ToolStripItemsReader
    {
        internal static readonly Func<ToolStrip, System.Windows.Forms.ToolStripItemCollection> GetItems = (t) => t.Items;
        internal static readonly Func<ToolStripDropDownItem, System.Windows.Forms.ToolStripItemCollection> GetDropDownItems = (i) => i.DropDownItems;
    }

    internal static class ValueConverter
    {
        internal static readonly Func<CSE_CLASS, string> GetEntityName = (e) => e.Name;
        internal static readonly Func<FileDialog, string> GetFileName = (d) => d.FileName;
        internal static readonly Func<Exception, string> GetMessage = (ex) => ex.Message;
        internal static readonly Func<Group, string> GetName = (g) => g.Name;
        internal static readonly Func<DirectoryInfo, string> ToPath = (d) => d.FullName;
        internal static readonly Func<object, string> ToStringValue = (o) => o.ToString();
    }

    internal static class ViewCollectionReader { internal static readonly Func<GridControl, ViewRepositoryCollection> GetViewCollection = (g) => g.ViewCollection; }
}
