// Stand-in for the Act! host program: its detail views and dialogs, as small real Windows Forms
// (modal dialogs with OK/Cancel whose results reflect what the user chose). Written from the callers only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Groups;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.UI.Companies;
using Act.UI.TabPage;
using Act.UI.Widgets;

namespace Act.UI
{
    /// <summary>A plain modal dialog: a message, optionally a text box, a list and a check box, and OK/Cancel.</summary>
    public class HostDialog : Form
    {
        public TextBox Input;
        public CheckedListBox Choices;
        public CheckBox Option;
        private readonly Panel body;

        public HostDialog(string title, string message)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(360, 300);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            body = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            Controls.Add(body);
            Controls.Add(buttons);
            body.Controls.Add(new System.Windows.Forms.Label { Text = message, Dock = DockStyle.Top, Height = 36 });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        internal void AddInput(string value)
        {
            Input = new TextBox { Text = value, Dock = DockStyle.Top };
            body.Controls.Add(Input);
            Input.BringToFront();
        }

        /// <summary>Lists the items (shown by ToString); the checked ones are those given.</summary>
        internal void AddChoices(IEnumerable<object> items, IEnumerable<object> checkedItems)
        {
            if (Choices == null)
            {
                Choices = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                body.Controls.Add(Choices);
                Choices.BringToFront();
            }
            Choices.Items.Clear();
            HashSet<object> on = new HashSet<object>(checkedItems ?? new object[0]);
            foreach (object o in items) Choices.Items.Add(o, on.Contains(o));
        }

        internal void AddOption(string text)
        {
            Option = new CheckBox { Text = text, Dock = DockStyle.Bottom };
            body.Controls.Add(Option);
        }

        internal IEnumerable<T> Checked<T>() => Choices.CheckedItems.Cast<object>().OfType<T>();
        internal T Selected<T>() where T : class => Choices.SelectedItem as T;
        internal bool IsOK => DialogResult == DialogResult.OK;
    }

    /// <summary>Picks who may access a record: the available users, with the current ones checked.</summary>
    public class AccessorPickerDialog : HostDialog
    {
        public AccessorPickerDialog(AccessorList available, AccessorList current, ActFramework framework, MutableEntity record)
            : base("Select Users", "Users who may access this record:")
        {
            AddChoices((IEnumerable<ActUser>)available ?? new ActUser[0], current);
        }
        public AccessorList SelectedAccessors => new AccessorList(Checked<ActUser>());
    }

    /// <summary>Moves a company under the selected one, or to the top level.</summary>
    public class MoveCompanyDialog : HostDialog, IMoveCompanyDialog
    {
        public MoveCompanyDialog() : base("Move Company", "Move under the selected company:") { AddChoices(new object[0], null); AddOption("Make it a top-level company"); }
        public CompanyList CompanyList { set { AddChoices(value, null); } }
        public CompanyList Companies { set { CompanyList = value; } }
        public Company CompanyToMove { set { Text = "Move " + value; } }
        public Company Company { set { CompanyToMove = value; } }
        public bool IsNewCompany => Option.Checked;
        public bool IsTopLevel => IsNewCompany;
        public Company SelectedCompany => Selected<Company>();
        public Company ParentCompany => SelectedCompany;
    }

    /// <summary>Moves a group under the selected one, or to the top level.</summary>
    public class MoveGroupDialog : HostDialog, IMoveGroupDialog
    {
        public MoveGroupDialog() : base("Move Group", "Move under the selected group:") { AddChoices(new object[0], null); AddOption("Make it a top-level group"); }
        public GroupList GroupList { set { AddChoices(value, null); } }
        public GroupList GroupsToBeApplied { set { GroupList = value; } }
        public Group GroupToMove { set { Text = "Move " + value; } }
        public Group Group { set { GroupToMove = value; } }
        public bool IsNewGroup => Option.Checked;
        public bool Orphan => IsNewGroup;
        public Group SelectedGroup => Selected<Group>();
    }

    /// <summary>A detail view: the record tree and splitter beside a panel holding the view's tab control.</summary>
    public class ActDetailView : Form
    {
        public ActDetailView()
        {
            Name = GetType().Name;
            Text = Name;
            Size = new Size(800, 600);
            Panel workspace = new Panel { Dock = DockStyle.Fill };
            Panel detail = new Panel { Dock = DockStyle.Fill };
            Tabs = new ActTabControl { Dock = DockStyle.Fill };
            detail.Controls.Add(Tabs);
            InfoTree = new HierarchicalEntityInfoTree { Dock = DockStyle.Left, Width = 180 };
            Splitter = new ThemedSplitter { Dock = DockStyle.Left };
            workspace.Controls.Add(detail);
            workspace.Controls.Add(Splitter);
            workspace.Controls.Add(InfoTree);
            Controls.Add(workspace);
        }
        public ActTabControl Tabs { get; private set; }
        public HierarchicalEntityInfoTree InfoTree { get; private set; }
        public ThemedSplitter Splitter { get; private set; }
        public void AddPersonalTab(System.Windows.Forms.TabPage page) { Tabs.TabPages.Add(page); }
    }

    public class ContactDetailView : ActDetailView, IContactDetailView, IContactTabbedForm { }
    public class CompanyDetailView : ActDetailView, ICompanyDetailView, ICompanyTabbedForm { }
    public class GroupDetailView : ActDetailView, IGroupDetailView, IGroupTabbedForm { }
    public class OpportunityDetailView : ActDetailView, IOpportunityDetailView, IOpportunityTabbedForm { }
}

namespace Act.UI.Companies
{
    /// <summary>The dialog that moves a company under another one (or to the top level).</summary>
    public interface IMoveCompanyDialog : IDialog
    {
        CompanyList CompanyList { set; }
        CompanyList Companies { set; }
        Company CompanyToMove { set; }
        Company Company { set; }
        bool IsNewCompany { get; }
        bool IsTopLevel { get; }
        Company SelectedCompany { get; }
        Company ParentCompany { get; }
        DialogResult ShowDialog();
    }

    /// <summary>Chooses the company's contacts among all contacts (current and linked ones checked).</summary>
    public class AddRemoveContactFromCompanyDialog : HostDialog
    {
        private readonly HashSet<Contact> before;
        public AddRemoveContactFromCompanyDialog(ActApplication app, ContactList current, Criteria[] criteria, ContactList linked)
            : base("Add/Remove Contacts", "Contacts of this company:")
        {
            before = new HashSet<Contact>((current ?? Enumerable.Empty<Contact>()).Concat(linked ?? Enumerable.Empty<Contact>()));
            AddChoices(app.ActFramework.contacts, before);
        }
        public bool OK => IsOK;
        public bool Changed => IsOK && !before.SetEquals(Checked<Contact>());
        public ContactList SelectedContacts => new ContactList(Checked<Contact>());
        public ContactList ResultList => SelectedContacts;
    }
}

namespace Act.UI.Groups
{
    /// <summary>Chooses the group's contacts among all contacts (current ones checked).</summary>
    public class AddRemoveContactsDialog : HostDialog
    {
        public AddRemoveContactsDialog(ActApplication app, ContactList current, Criteria[] criteria)
            : base("Add/Remove Contacts", "Contacts of this group:")
        {
            AddChoices(app.ActFramework.contacts, current);
        }
        public bool OK => IsOK;
        public bool DialogResultOK => IsOK;
        public ContactList SelectedContacts => new ContactList(Checked<Contact>());
    }
}
