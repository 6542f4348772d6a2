// Stand-in for the DevExpress WinForms tree list, written from the callers in this repository:
// TreeList builds its nodes from a DataTable (or list) with KeyFieldName/ParentFieldName and shows
// them in an inner TreeView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        readonly object row;
        readonly PropertyDescriptorCollection fields;
        bool expanded;
        internal TreeNode Shown;

        internal TreeListNode(TreeList treeList, object row, PropertyDescriptorCollection fields)
        {
            TreeList = treeList;
            this.row = row;
            this.fields = fields;
            Nodes = new TreeListNodes();
        }

        public TreeList TreeList { get; }
        public TreeListNodes Nodes { get; }
        public TreeListNode ParentNode { get; internal set; }
        public bool Selected { get; set; }

        public object this[string fieldName] { get { return GetValue(fieldName); } }

        public object GetValue(string fieldName)
        {
            PropertyDescriptor field = fieldName == null ? null : fields.Find(fieldName, false);
            return field == null ? null : field.GetValue(row);
        }

        // The value in the tree list's column at that index.
        public object GetValue(int columnIndex)
        {
            return columnIndex >= 0 && columnIndex < TreeList.Columns.Count ? GetValue(TreeList.Columns[columnIndex].FieldName) : null;
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                expanded = value;
                if (Shown == null) return;
                if (value) Shown.Expand(); else Shown.Collapse();
            }
        }

        internal void SetExpandedFromView(bool value) { expanded = value; }

        public void Expand() { Expanded = true; }

        public void ExpandAll()
        {
            Expanded = true;
            foreach (TreeListNode child in Nodes) child.ExpandAll();
        }

        internal void CollapseAll()
        {
            foreach (TreeListNode child in Nodes) child.CollapseAll();
            Expanded = false;
        }
    }

    public class TreeListNodes : Collection<TreeListNode>
    {
        public TreeListNode FirstNode { get { return Count > 0 ? this[0] : null; } }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum TreeListDragNodesMode { Standard, Advanced }

    public class TreeListColumn
    {
        public string FieldName { get; set; } = "";
        public string Caption { get; set; } = "";
    }

    public class TreeListColumnCollection : Collection<TreeListColumn> { }

    public class TreeListHitInfo
    {
        internal TreeListHitInfo(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
        public TreeListNode OldNode { get; }
        public TreeListNode Node { get; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class CustomDrawNodeCellEventArgs : EventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column) { Node = node; Column = column; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    /// <summary>
    /// Of these options this stub reads only DragNodes and AutoPopulateColumns; the rest are stored
    /// and ignored, whereas DevExpress applies them to the control's behavior.
    /// </summary>
    public class TreeListOptionsBehavior
    {
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool AutoChangeParent { get; set; } = true;
        public bool AutoPopulateColumns { get; set; } = true;
        public bool DragNodes { get; set; }
        public bool Editable { get; set; } = true;
        public bool ImmediateEditor { get; set; } = true;
        public bool ResizeNodes { get; set; } = true;
        public bool ShowToolTips { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowHide { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    /// <summary>
    /// None of these view options is read in this stub, so they change nothing on screen, unlike
    /// DevExpress, which uses them to draw the tree list.
    /// </summary>
    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowFocusedFrame { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool ShowRoot { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
    }

    public class TreeList : Control, ISupportInitialize
    {
        readonly TreeView view = new TreeView();
        readonly List<TreeListNode> all = new List<TreeListNode>();
        object dataSource;
        string keyFieldName = "ID", parentFieldName = "ParentID";
        IBindingList watched;
        TreeListNode focused;
        object focusedKey;
        bool dirty, syncing;

        public TreeList()
        {
            view.Dock = DockStyle.Fill;
            view.HideSelection = false;
            view.AfterSelect += (s, e) => { if (!syncing) FocusedNode = e.Node?.Tag as TreeListNode; };
            view.AfterExpand += (s, e) => ((TreeListNode)e.Node.Tag).SetExpandedFromView(true);
            view.AfterCollapse += (s, e) => ((TreeListNode)e.Node.Tag).SetExpandedFromView(false);
            view.ItemDrag += (s, e) =>
            {
                TreeListNode node = (e.Item as TreeNode)?.Tag as TreeListNode;
                if (OptionsBehavior.DragNodes && node != null) view.DoDragDrop(node, DragDropEffects.Move | DragDropEffects.Copy);
            };
            view.DragEnter += (s, e) => OnDragEnter(e);
            view.DragOver += (s, e) => OnDragOver(e);
            view.DragDrop += (s, e) => OnDragDrop(e);
            Controls.Add(view);
        }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        /// <summary>
        /// This stub stores the mode but never reads it, so dragging works the same whichever mode
        /// is set.
        /// </summary>
        public TreeListDragNodesMode DragNodesMode { get; set; }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;

        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; view.AllowDrop = value; }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            get { return base.ContextMenuStrip; }
            set { base.ContextMenuStrip = value; view.ContextMenuStrip = value; }
        }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (watched != null) watched.ListChanged -= OnListChanged;
                dataSource = value;
                watched = GetList() as IBindingList;
                if (watched != null) watched.ListChanged += OnListChanged;
                MarkDirty();
            }
        }

        public string KeyFieldName { get { return keyFieldName; } set { keyFieldName = value; MarkDirty(); } }
        public string ParentFieldName { get { return parentFieldName; } set { parentFieldName = value; MarkDirty(); } }

        public TreeListNodes Nodes { get { Build(); return nodes; } }
        readonly TreeListNodes nodes = new TreeListNodes();

        public TreeListNode FocusedNode
        {
            get { Build(); return focused; }
            set
            {
                Build();
                if (value != focused) MoveFocus(focused, value);
            }
        }

        void MoveFocus(TreeListNode old, TreeListNode value)
        {
            focused = value;
            focusedKey = value?.GetValue(keyFieldName);
            syncing = true;
            try { view.SelectedNode = value?.Shown; }
            finally { syncing = false; }
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
            Recolor();
        }

        /// <summary>
        /// This stub always reports the first column, or null when there are none, and the property
        /// cannot be set, whereas in DevExpress the focused column follows the user and can be
        /// assigned.
        /// </summary>
        public TreeListColumn FocusedColumn { get { return Columns.Count > 0 ? Columns[0] : null; } }

        public TreeListNode TopVisibleNode { get { Build(); return view.TopNode?.Tag as TreeListNode ?? nodes.FirstNode; } }

        public TreeListNode FindNodeByKeyID(object keyID)
        {
            Build();
            return all.FirstOrDefault(n => Equals(n.GetValue(keyFieldName), keyID));
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            Build();
            return new TreeListHitInfo(view.GetNodeAt(point)?.Tag as TreeListNode);
        }

        public void ExpandAll() { foreach (TreeListNode node in Nodes) node.ExpandAll(); }
        public void CollapseAll() { foreach (TreeListNode node in Nodes) node.CollapseAll(); }
        /// <summary>
        /// This stub does nothing here, whereas DevExpress resizes the columns to fit their
        /// contents.
        /// </summary>
        public void BestFitColumns() { }
        public void ForceInitialize() { Build(); }
        public void BeginInit() { }
        public void EndInit() { Build(); }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Build();
        }

        void OnListChanged(object sender, ListChangedEventArgs e) { MarkDirty(); }

        // A change of source or key fields rebuilds the nodes when they are next needed.
        void MarkDirty()
        {
            dirty = true;
            if (IsHandleCreated) BeginInvoke(new MethodInvoker(Build));
        }

        IList GetList()
        {
            IListSource listSource = dataSource as IListSource;
            return listSource != null ? listSource.GetList() : dataSource as IList;
        }

        // Nodes from the rows: a row is a child of the row whose key equals its parent value, and a
        // root when there is none. Focus stays on the same key if it is still there.
        void Build()
        {
            if (!dirty) return;
            dirty = false;
            all.Clear();
            nodes.Clear();
            IList list = GetList();
            PropertyDescriptorCollection fields = list == null ? PropertyDescriptorCollection.Empty : ListBindingHelper.GetListItemProperties(list);
            if (Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns)
                foreach (PropertyDescriptor field in fields)
                    if (field.Name != keyFieldName && field.Name != parentFieldName) Columns.Add(new TreeListColumn { FieldName = field.Name });
            if (list != null) all.AddRange(list.Cast<object>().Select(row => new TreeListNode(this, row, fields)));
            Dictionary<object, TreeListNode> byKey = new Dictionary<object, TreeListNode>();
            foreach (TreeListNode node in all)
            {
                object key = node.GetValue(keyFieldName);
                if (key != null && key != DBNull.Value && !byKey.ContainsKey(key)) byKey.Add(key, node);
            }
            foreach (TreeListNode node in all)
            {
                object parentKey = node.GetValue(parentFieldName);
                TreeListNode parent;
                if (parentKey == null || !byKey.TryGetValue(parentKey, out parent) || IsSelfOrAncestor(node, parent)) parent = null;
                node.ParentNode = parent;
                (parent == null ? nodes : parent.Nodes).Add(node);
            }
            view.BeginUpdate();
            view.Nodes.Clear();
            foreach (TreeListNode node in nodes) view.Nodes.Add(Show(node, fields));
            view.EndUpdate();
            TreeListNode same;
            TreeListNode next = focusedKey != null && byKey.TryGetValue(focusedKey, out same) ? same : nodes.FirstNode;
            if (next != focused) MoveFocus(focused, next); else Recolor();
        }

        static bool IsSelfOrAncestor(TreeListNode node, TreeListNode parent)
        {
            for (TreeListNode p = parent; p != null; p = p.ParentNode) if (p == node) return true;
            return false;
        }

        TreeNode Show(TreeListNode node, PropertyDescriptorCollection fields)
        {
            // This stub shows only one value per node, from the first column or else the first
            // field that is neither key nor parent, as plain tree text; DevExpress shows a cell
            // for every column.
            string field = Columns.Count > 0 ? Columns[0].FieldName
                : fields.Cast<PropertyDescriptor>().Select(f => f.Name).FirstOrDefault(n => n != keyFieldName && n != parentFieldName);
            TreeNode shown = new TreeNode(Convert.ToString(node.GetValue(field))) { Tag = node };
            node.Shown = shown;
            foreach (TreeListNode child in node.Nodes) shown.Nodes.Add(Show(child, fields));
            return shown;
        }

        // Each node's shown cell is drawn with the appearance CustomDrawNodeCell gives it.
        void Recolor()
        {
            foreach (TreeListNode node in all)
            {
                if (node.Shown == null) continue;
                CustomDrawNodeCellEventArgs e = new CustomDrawNodeCellEventArgs(node, FocusedColumn);
                CustomDrawNodeCell?.Invoke(this, e);
                // This stub takes only BackColor from the handler and raises the event only on a
                // rebuild or a focus move, whereas DevExpress raises it while painting each cell
                // and lets the handler draw it.
                node.Shown.BackColor = e.Appearance.BackColor;
            }
        }
    }
}
