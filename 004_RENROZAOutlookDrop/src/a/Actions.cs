// Delegate layer the Groups tab (Controls/OutlookDropTabGroups.cs) calls: calls into Act!, grid, tree, tables, collections and dialogs.
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.SupplementalFiles;
using Act.UI;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RENROZA.OutlookDrop.ACT;

namespace a
{
    internal static class TreeActions
    {
        internal static readonly Action<DataTable> AcceptChanges = (t) => t.AcceptChanges();
        internal static readonly Action<DataTable> Clear = (t) => t.Clear();
        internal static readonly Action<ISupportInitialize> BeginInit = (o) => o.BeginInit();
        internal static readonly Action<ISupportInitialize> EndInit = (o) => o.EndInit();
        internal static readonly Action<GridView> BestFitColumns = (v) => v.BestFitColumns();
        internal static readonly Action<Stream> Close = (s) => s.Close();
        internal static readonly Action<TreeList> ExpandAll = (t) => t.ExpandAll();
        internal static readonly Action<TreeList> CollapseAll = (t) => t.CollapseAll();
        internal static readonly Action<TreeList> ForceInitialize = (t) => t.ForceInitialize();
        internal static readonly Action<IDisposable> Dispose = (o) => o.Dispose();
        internal static readonly Action<IDisposable> DisposeObject = (o) => o.Dispose();
        internal static readonly Action<TreeListNode> ExpandNode = (n) => n.ExpandAll();
        internal static readonly Action<Group> MakeTopLevel = (g) => g.MakeTopLevel();
        internal static readonly Action<Group> Update = (g) => g.Update();
        internal static readonly Action<Control> PerformLayout = (c) => c.PerformLayout();
        internal static readonly Action<Control> Refresh = (c) => c.Refresh();
        internal static readonly Action<Control> SuspendLayout = (c) => c.SuspendLayout();
        internal static readonly Action<UIGroupManager> ShowMembers = (m) => m.ShowGroupMembers();
        internal static readonly Action<UIGroupManager> ShowHistory = (m) => m.ShowGroupHistory();
        internal static readonly Action<History> UpdateHistory = (h) => h.Update();
        internal static readonly Action<ActView> Activate = (v) => v.RefreshData();
    }

    internal static class GroupActions
    {
        internal static readonly Action<UIGroupManager, Group> AddGroup = (m, g) => m.ShowNewGroupDialog(g);
        internal static readonly Action<UIGroupManager, Group> ShowDetails = (m, g) => m.ShowEditGroupDialog(g);
        internal static readonly Action<GroupManager, Group> RemoveGroup = (gm, g) => gm.Delete(g);
        internal static readonly Action<IMoveGroupDialog, Group> SetGroup = (d, g) => d.GroupToMove = g;
        internal static readonly Action<Group, Group> SetParent = (g, parent) => g.SetParentGroup(parent);
    }

    internal static class GroupContactsWriter { internal static readonly Action<Group, ContactList> SetContacts = (g, l) => g.AddContacts(l); }
    internal static class AccessorCleaner { internal static readonly Action<GroupManager, Group> ClearAccessors = (gm, g) => gm.ClearAccessors(g); }
    internal static class CategoryAssigner { internal static readonly Action<UIGroupManager, GroupList> Assign = (m, l) => m.ShowGroupCategoriesDialog(l); }

    internal static class ClipboardActions
    {
        internal static readonly Action<UIGroupManager, Group> Copy = (m, g) => m.CopyGroup(g);
        internal static readonly Action<UIGroupManager, Group> Paste = (m, g) => m.PasteGroup(g);
    }

    internal static class GroupListFactory { internal static readonly Func<GroupManager, Group, GroupList> Create = (gm, g) => gm.GetGroupList(g); }
    internal static class LookupRunner { internal static readonly Action<ActApplicationState, ContactList, object, bool> ShowContacts = (s, contacts, x, flag) => s.ShowContactDetailsDialog(contacts, x, flag); }
    internal static class EntityRemover { internal static readonly Action<CustomSubEntityManager<CSE_CLASS>, CSE_CLASS> Delete = (m, e) => m.Delete(e); }
    internal static class AttachmentFactory { internal static readonly Func<SupplementalFileManager, AttachmentMate, string, string, bool, Attachment> Create = (m, mate, path, name, flag) => m.CreateAttachment(mate, path, name, flag); }

    internal static class HistoryFactory
    {
        internal static readonly Func<HistoryManager, ContactList, GroupList, CompanyList, Guid, HistoryType, bool, DateTime, DateTime, string, string, Attachment, History> Create =
            (h, contacts, groups, companies, id, type, flag, start, end, regarding, details, attachment) => h.CreateHistory(contacts, groups, companies, id, type, flag, start, end, regarding, details, attachment);
    }

    internal static class DialogFactory { internal static readonly Func<ActApplication, string, object> Create = (app, name) => app.GetDialog(name); }
    internal static class RowCollection { internal static readonly Action<DataRowCollection, DataRow> Add = (rows, r) => rows.Add(r); }
    internal static class MenuItemCollection { internal static readonly Action<Menu.MenuItemCollection, MenuItem> Add = (c, m) => c.Add(m); }
    internal static class ControlCollection { internal static readonly Action<Control.ControlCollection, Control> Add = (c, control) => c.Add(control); }
    internal static class ToolStripItemCollection { internal static readonly Action<System.Windows.Forms.ToolStripItemCollection, ToolStripItem[]> AddRange = (c, items) => c.AddRange(items); }
    internal static class ViewCollection { internal static readonly Action<ViewRepositoryCollection, BaseView[]> AddRange = (c, views) => c.AddRange(views); }
    internal static class ResourceApplier { internal static readonly Action<ComponentResourceManager, object, string> ApplyResources = (r, o, name) => r.ApplyResources(o, name); }

    internal static class MessageDisplayer
    {
        internal static readonly Func<Form, DialogResult> Show2 = (f) => f.ShowDialog();
        internal static readonly Func<CommonDialog, DialogResult> ShowFileDialog = (d) => d.ShowDialog();
        internal static readonly Func<IMoveGroupDialog, DialogResult> ShowMoveDialog = (d) => d.ShowDialog();
    }

    internal static class MessageDialogs { internal static readonly Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult> Show = (text, caption, buttons, icon) => MessageBox.Show(text, caption, buttons, icon); }
    internal static class QuestionDialogs { internal static readonly Func<string, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, DialogResult> Ask = (text, caption, buttons, icon, button) => MessageBox.Show(text, caption, buttons, icon, button); }
    internal static class JournalOpener { internal static readonly Action<string> Open = (path) => System.Diagnostics.Process.Start(path); }
    internal static class TraceWriter { internal static readonly Action<string, string, System.Diagnostics.TraceLevel> WriteLine = (message, category, level) => Act.Shared.Diagnostics.Trace.WriteLine(message, category, level); }
}
