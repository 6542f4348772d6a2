// Delegate layer the Groups tab (Controls/OutlookDropTabGroups.cs) calls: setters of Act!, grid, tree, menu and control properties.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.UI;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace a
{
    internal static class AccessWriter { internal static readonly Action<Group, AccessType> SetAccess = (g, v) => g.AccessType = v; }
    internal static class AccessorWriter { internal static readonly Action<GroupManager, Group, AccessorList> SetAccessors = (gm, g, x) => gm.SetAccessors(g, x); }
    internal static class AppearanceWriter { internal static readonly Action<AppearanceObject, Color> SetBackColor = (o, c) => o.BackColor = c; }

    internal static class CheckEditWriter
    {
        internal static readonly Action<Control, bool> ResumeLayout = (c, v) => c.ResumeLayout(v);
        internal static readonly Action<Control, bool> SetAllowDrop = (c, v) => c.AllowDrop = v;
        internal static readonly Action<Control, bool> SetEnabled = (c, v) => c.Enabled = v;
        internal static readonly Action<GridColumn, bool> SetVisible = (c, v) => c.Visible = v;
        internal static readonly Action<TreeListNode, bool> SetSelected = (n, v) => n.Selected = v;
        internal static readonly Action<TreeListNode, bool> SetExpanded = (n, v) => n.Expanded = v;
        internal static readonly Action<ActiveWorkspaceControls, bool> SetReadOnly = (p, v) => p.ReadOnly = v;
        internal static readonly Action<UserLookAndFeel, bool> SetUseDefaultLookAndFeel = (l, v) => l.UseDefaultLookAndFeel = v;
        internal static readonly Action<GridOptionsBehavior, bool> SetEditable = (o, v) => o.Editable = v;
        internal static readonly Action<GridOptionsCustomization, bool> SetAllowGroup = (o, v) => o.AllowGroup = v;
        internal static readonly Action<GridOptionsView, bool> SetShowGroupPanel = (o, v) => o.ShowGroupPanel = v;
        internal static readonly Action<GridOptionsView, bool> SetShowIndicator = (o, v) => o.ShowIndicator = v;
        internal static readonly Action<GridOptionsView, bool> SetShowHorzLines = (o, v) => o.ShowHorzLines = v;
        internal static readonly Action<GridOptionsView, bool> SetColumnAutoWidth = (o, v) => o.ColumnAutoWidth = v;
        internal static readonly Action<GridOptionsMenu, bool> SetEnableColumnMenu = (o, v) => o.EnableColumnMenu = v;
        internal static readonly Action<TreeListOptionsView, bool> SetShowColumns = (o, v) => o.ShowColumns = v;
        internal static readonly Action<TreeListOptionsView, bool> SetShowIndicatorColumn = (o, v) => o.ShowIndicator = v;
        internal static readonly Action<TreeListOptionsView, bool> SetAutoWidth = (o, v) => o.AutoWidth = v;
        internal static readonly Action<TreeListOptionsView, bool> SetShowHorizontalLines = (o, v) => o.ShowHorzLines = v;
        internal static readonly Action<TreeListOptionsView, bool> SetShowVerticalLines = (o, v) => o.ShowVertLines = v;
        internal static readonly Action<TreeListOptionsView, bool> SetShowRoot = (o, v) => o.ShowRoot = v;
        internal static readonly Action<TreeListOptionsView, bool> SetShowButtons = (o, v) => o.ShowButtons = v;
        internal static readonly Action<TreeListOptionsBehavior, bool> SetAllowEdit = (o, v) => o.Editable = v;
        internal static readonly Action<TreeListOptionsBehavior, bool> SetAllowMove = (o, v) => o.AllowMove = v;
        internal static readonly Action<TreeListOptionsBehavior, bool> SetAllowHide = (o, v) => o.AllowHide = v;
        internal static readonly Action<TreeListOptionsBehavior, bool> SetAllowSort = (o, v) => o.AllowSort = v;
    }

    internal static class ColumnWriter { internal static readonly Action<DataColumn, Type> SetDataType = (c, t) => c.DataType = t; }
    internal static class RegistryWriter { internal static readonly Action<DataRow, string, object> SetValue = (r, column, v) => r[column] = v; }
    internal static class ContextMenuWriter { internal static readonly Action<Control, ContextMenuStrip> SetContextMenuStrip = (c, m) => c.ContextMenuStrip = m; }

    internal static class DataSourceWriter
    {
        internal static readonly Action<GridControl, object> SetGridSource = (g, o) => g.DataSource = o;
        internal static readonly Action<BindingSource, object> SetBindingSource = (b, o) => b.DataSource = o;
    }

    internal static class DialogGroupsWriter { internal static readonly Action<IMoveGroupDialog, GroupList> SetGroups = (d, l) => d.GroupList = l; }
    internal static class SortIndexWriter { internal static readonly Action<GridColumn, int> SetSortIndex = (c, i) => c.SortIndex = i; }
    internal static class SortOrderWriter { internal static readonly Action<GridColumn, ColumnSortOrder> SetSortOrder = (c, o) => c.SortOrder = o; }
    internal static class DragEffectWriter { internal static readonly Action<DragEventArgs, DragDropEffects> SetEffect = (e, v) => e.Effect = v; }
    internal static class DragModeWriter { internal static readonly Action<TreeList, TreeListDragNodesMode> SetDragNodesMode = (t, m) => t.DragNodesMode = m; }
    internal static class FocusStyleWriter { internal static readonly Action<GridView, DrawFocusRectStyle> SetFocusRectStyle = (v, s) => v.FocusRectStyle = s; }
    internal static class GridControlWriter { internal static readonly Action<BaseView, GridControl> SetGridControl = (v, g) => v.GridControl = g; }
    internal static class MainViewWriter { internal static readonly Action<GridControl, BaseView> SetMainView = (g, v) => g.MainView = v; }
    internal static class ImageWriter { internal static readonly Action<ToolStripItem, Image> SetImage = (i, img) => i.Image = img; }
    internal static class SizeWriter { internal static readonly Action<Control, Size> SetSize = (c, s) => c.Size = s; }
    internal static class TabSelector { internal static readonly Action<Act.UI.TabPage.ActTabControl, System.Windows.Forms.TabPage> SelectTab = (t, p) => t.SelectedTab = p; }

    internal static class TextSetter
    {
        internal static readonly Action<GridColumn, string> SetCaption = (c, s) => c.Caption = s;
        internal static readonly Action<Control, string> SetControlName = (c, s) => c.Name = s;
        internal static readonly Action<FileDialog, string> SetFilter = (d, s) => d.Filter = s;
        internal static readonly Action<DataGridViewCellStyle, string> SetFormat = (st, s) => st.Format = s;
        internal static readonly Action<FormatInfo, string> SetFormatString = (f, s) => f.FormatString = s;
        internal static readonly Action<ToolStripItem, string> SetItemName = (i, s) => i.Name = s;
        internal static readonly Action<MenuItem, string> SetMenuName = (m, s) => m.Name = s;
        internal static readonly Action<MenuItem, string> SetMenuText = (m, s) => m.Text = s;
        internal static readonly Action<UserLookAndFeel, string> SetSkinName = (l, s) => l.SkinName = s;
        internal static readonly Action<BaseView, string> SetViewName = (v, s) => v.Name = s;
        internal static readonly Action<ActApplication, string> ShowView = (app, s) => app.RefreshView(s);
    }

    internal static class TreeSourceWriter { internal static readonly Action<TreeList, object> SetDataSource = (t, o) => t.DataSource = o; }
}
