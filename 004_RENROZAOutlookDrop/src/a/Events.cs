// Delegate layer the Groups tab (Controls/OutlookDropTabGroups.cs) calls: event subscriptions on Act!, grid, tree and controls.
using System;
using System.Windows.Forms;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;
using Act.UI;
using Act.UI.ProxyClasses;
using Act.UI.Widgets;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;

namespace a
{
    internal static class DragEvents
    {
        internal static readonly Action<Control, DragEventHandler> AddDragDrop = (c, h) => c.DragDrop += h;
        internal static readonly Action<Control, DragEventHandler> AddDragEnter = (c, h) => c.DragEnter += h;
        internal static readonly Action<Control, DragEventHandler> AddDragOver = (c, h) => c.DragOver += h;
    }

    internal static class DrawEvents { internal static readonly Action<TreeList, CustomDrawNodeCellEventHandler> AddCustomDrawNodeCell = (t, h) => t.CustomDrawNodeCell += h; }
    internal static class FocusEvents { internal static readonly Action<TreeList, FocusedNodeChangedEventHandler> AddFocusedNodeChanged = (t, h) => t.FocusedNodeChanged += h; }

    internal static class EntityEvents
    {
        internal static readonly Action<Group, MutableEntity.UpdatedEventHandler> AddUpdated = (g, h) => g.Updated += h;
        internal static readonly Action<Group, MutableEntity.UpdatedEventHandler> RemoveUpdated = (g, h) => g.Updated -= h;
        internal static readonly Action<Group, MutableEntity.UpdatedEventHandler> AddDeleted = (g, h) => g.Deleted += h;
        internal static readonly Action<Group, MutableEntity.UpdatedEventHandler> RemoveDeleted = (g, h) => g.Deleted -= h;
    }

    internal static class EventBinder
    {
        internal static readonly Action<Control, EventHandler> AddButtonClick = (c, h) => c.Click += h;
        internal static readonly Action<ToolStripItem, EventHandler> AddItemClick = (i, h) => i.Click += h;
        internal static readonly Action<MenuItem, EventHandler> AddMenuClick = (m, h) => m.Click += h;
        internal static readonly Action<BaseView, EventHandler> AddDoubleClick = (v, h) => v.DoubleClick += h;
        internal static readonly Action<GridView, EventHandler> AddSelectionChanged = (v, h) => v.SelectionChanged += h;
        internal static readonly Action<ActApplication, EventHandler> AddCurrentGroupChanged = (app, h) => app.CurrentGroupChanged += h;
        internal static readonly Action<ActApplication, EventHandler> RemoveCurrentGroupChanged = (app, h) => app.CurrentGroupChanged -= h;
        internal static readonly Action<ActApplication, EventHandler> AddCurrentGroupClosing = (app, h) => app.CurrentEntityChanged += h;
        internal static readonly Action<ActApplication, EventHandler> AddCustomLoad = (app, h) => app.RefreshNonDatabaseInfo += h;
        internal static readonly Action<ActApplication, EventHandler> AddClosing = (app, h) => app.BeforeLogoff += h;
        internal static readonly Action<ActApplication, EventHandler> RemoveClosing = (app, h) => app.BeforeLogoff -= h;
    }

    internal static class LayoutEvents
    {
        internal static readonly Action<ActApplicationState, ActApplicationState.LayoutChangeHandler> AddLayoutClosed = (s, h) => s.LayoutUnloaded += h;
        internal static readonly Action<ActApplicationState, ActApplicationState.LayoutChangeHandler> AddLayoutLoaded = (s, h) => s.LayoutLoaded += h;
    }

    internal static class ListEvents
    {
        internal static readonly Action<GroupList, DataListChangeEventHandler> AddItemAdded = (l, h) => l.ItemAdded += h;
        internal static readonly Action<GroupList, DataListChangeEventHandler> RemoveItemAdded = (l, h) => l.ItemAdded -= h;
        internal static readonly Action<GroupList, DataListChangeEventHandler> AddItemRemoved = (l, h) => l.ItemRemoved += h;
    }

    internal static class PanelEvents { internal static readonly Action<ActApplication, ActivePanelChange> AddActivePanelChanged = (app, h) => app.ActivePanelChanged += h; }
    internal static class RowStyleEvents { internal static readonly Action<GridView, RowStyleEventHandler> AddRowStyle = (v, h) => v.RowStyle += h; }
    internal static class SplitterEvents { internal static readonly Action<ThemedSplitter, SplitterEventHandler> AddSplitterMoved = (s, h) => s.SplitterMoved += h; }
}
