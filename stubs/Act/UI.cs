// Stand-in for the Act! host program (Act.UI.* and the dashboard component model): the application
// object with its state, events, UI managers and dialogs. Written from the callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Data;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.UI;
using Act.UI.DashboardDesigner;
using Act.UI.LayoutDesigner;
using Act.UI.ProxyClasses;

namespace Act.UI
{
    /// <summary>What the host calls on a plug-in it loads.</summary>
    public interface IPlugin
    {
        void OnLoad(ActApplication actApplication);
        void OnUnLoad();
    }

    public delegate void ViewEventHandler(object sender, ViewEventArgs e);

    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(object view) { View = view; }
        /// <summary>The view that was loaded (a detail view form).</summary>
        public object View { get; private set; }
    }

    public interface IDialog { }

    public interface IContactDetailView { }
    public interface ICompanyDetailView { }
    public interface IGroupDetailView { }
    public interface IOpportunityDetailView { }
    public interface IContactTabbedForm { void AddPersonalTab(System.Windows.Forms.TabPage page); }
    public interface ICompanyTabbedForm { void AddPersonalTab(System.Windows.Forms.TabPage page); }
    public interface IGroupTabbedForm { void AddPersonalTab(System.Windows.Forms.TabPage page); }
    public interface IOpportunityTabbedForm { void AddPersonalTab(System.Windows.Forms.TabPage page); }

    /// <summary>The dialog that moves a group under another one (or to the top level).</summary>
    public interface IMoveGroupDialog : IDialog
    {
        GroupList GroupList { set; }
        GroupList GroupsToBeApplied { set; }
        Group GroupToMove { set; }
        Group Group { set; }
        bool IsNewGroup { get; }
        bool Orphan { get; }
        Group SelectedGroup { get; }
        DialogResult ShowDialog();
    }

    /// <summary>The Act! application: its framework, current state, views, UI managers and events.</summary>
    public class ActApplication
    {
        private EventHandler afterLogon, afterLogoff;
        private ActivePanelChange activePanelChanged;

        public ActApplication(ActFramework fw)
        {
            ActFramework = fw;
            ApplicationState = new ActApplicationState(this);
            Databases = new ApplicationDatabases(this);
            CurrentView = new ActView(this);
            UIContactManager = new UIContactManager(this);
            UICompanyManager = new UICompanyManager(this);
            UINoteManager = new UINoteManager(this);
            UIGroupManager = new UIGroupManager(this);
            UIDocumentManager = new UIDocumentManager(this);
            ActiveWorkspaceControls = new ActiveWorkspaceControls();
            CompanyClipboard = new CompanyClipboard();
            GroupClipboard = new GroupClipboard();
            ContactListView = new HostPanel();
            HistoryView = new HostPanel();
            DetailPane = new HostPanel();
            ExplorerBar = new HostPanel();
            TagManager = new TagManager();
            SharedObjects = new List<object>();
        }

        public ActFramework ActFramework { get; private set; }
        public ActApplicationState ApplicationState { get; private set; }
        public ActApplicationState State => ApplicationState;
        public ApplicationDatabases Databases { get; private set; }
        public ActView CurrentView { get; private set; }
        public UIContactManager UIContactManager { get; private set; }
        public UICompanyManager UICompanyManager { get; private set; }
        public UINoteManager UINoteManager { get; private set; }
        public UIGroupManager UIGroupManager { get; private set; }
        public UIDocumentManager UIDocumentManager { get; private set; }
        public ActiveWorkspaceControls ActiveWorkspaceControls { get; private set; }
        public CompanyClipboard CompanyClipboard { get; private set; }
        public GroupClipboard GroupClipboard { get; private set; }
        public HostPanel ContactListView { get; private set; }
        public HostPanel HistoryView { get; private set; }
        public HostPanel DetailPane { get; private set; }
        public HostPanel ExplorerBar { get; private set; }
        public TagManager TagManager { get; private set; }
        /// <summary>Objects the host shares with dashboard components (the host adds each plug-in it loads).</summary>
        public List<object> SharedObjects { get; private set; }

        /// <summary>Kind of record the active view shows ("Contact", "Company", "Group", "Opportunity"; else empty).</summary>
        public string ActiveEntityName
        {
            get
            {
                object v = State.ActiveView;
                return v is IContactDetailView ? "Contact" : v is ICompanyDetailView ? "Company" : v is IGroupDetailView ? "Group"
                    : v is IOpportunityDetailView ? "Opportunity" : string.Empty;
            }
        }

        public event EventHandler OnDatabaseChanged, OnDatabaseClosing, BeforeLogoff, CurrentEntityChanged, CurrentContactChanged, CurrentCompanyChanged,
            CurrentGroupChanged, CurrentOpportunityChanged, ApplicationStateSet, RefreshCompleted;
        // Raised by a real Act! for layout, designer and extension work this host does not do.
        public event EventHandler LayoutChanged, RefreshNonDatabaseInfo, LayoutDesignerLayoutLoaded, LayoutDesignerDefaultLayoutLoaded, Subscribe,
            AfterDeveloperLogin, ApplicationStateCleared, ExtensionLoaded, ExtensionUnloaded;
        public event EventHandler AfterLogon { add { afterLogon += value; } remove { afterLogon -= value; } }
        public event EventHandler AfterLogIn { add { afterLogon += value; } remove { afterLogon -= value; } }
        public event EventHandler AfterLogoff { add { afterLogoff += value; } remove { afterLogoff -= value; } }
        public event EventHandler AfterLogOut { add { afterLogoff += value; } remove { afterLogoff -= value; } }
        public event ViewEventHandler ViewLoaded;
        public event ActivePanelChange ActivePanelChanging;
        public event ActivePanelChange ActivePanelChanged { add { activePanelChanged += value; } remove { activePanelChanged -= value; } }
        public event ActivePanelChange OnActivePanelChange { add { activePanelChanged += value; } remove { activePanelChanged -= value; } }

        /// <summary>Logs on to the database, then raises OnDatabaseChanged and AfterLogon.</summary>
        public void OpenDatabase(string databaseName, string userName)
        {
            ActFramework.LogOn(databaseName, userName);
            Fire(OnDatabaseChanged);
            Fire(afterLogon);
        }

        /// <summary>Raises OnDatabaseClosing and BeforeLogoff, logs off, then raises AfterLogoff.</summary>
        public void CloseDatabase()
        {
            Fire(OnDatabaseClosing);
            Fire(BeforeLogoff);
            ActFramework.LogOff();
            Fire(afterLogoff);
        }

        /// <summary>Makes the view the active one and raises ViewLoaded.</summary>
        public void ShowView(object view)
        {
            State.ActiveView = view;
            if (ViewLoaded != null) ViewLoaded(this, new ViewEventArgs(view));
        }

        /// <summary>Switches to the named panel (raises the panel events).</summary>
        public void ShowView(string panelName) { RaiseActivePanelChanged(panelName); }

        /// <summary>Sets the named application state: raises ApplicationStateSet and the panel events.</summary>
        public void SetApplicationState(string stateName)
        {
            Fire(ApplicationStateSet);
            RaiseActivePanelChanged(stateName);
        }

        public void RefreshView(string viewName) { CurrentView.RefreshData(); }

        public void RaiseActivePanelChanged(string panelName)
        {
            if (ActivePanelChanging != null) ActivePanelChanging(panelName);
            if (activePanelChanged != null) activePanelChanged(panelName);
        }

        /// <summary>Creates a host dialog by type name ("Act.UI.MoveCompanyDialog, Act.UI"); null when there is none.</summary>
        public object GetDialog(string typeName)
        {
            string name = (typeName ?? string.Empty).Split(',')[0].Trim();
            Type t = typeof(ActApplication).Assembly.GetType(name, false);
            if (t == null || !typeof(Form).IsAssignableFrom(t)) return null;
            return t.GetConstructor(new[] { typeof(ActApplication) }) != null ? Activator.CreateInstance(t, this) : Activator.CreateInstance(t);
        }
        public IDialog CreateDialog(string typeName) => GetDialog(typeName) as IDialog;

        internal void Fire(EventHandler handler) { if (handler != null) handler(this, EventArgs.Empty); }
        internal void CurrentChanged(string kind)
        {
            Fire(kind == "Contact" ? CurrentContactChanged : kind == "Company" ? CurrentCompanyChanged : kind == "Group" ? CurrentGroupChanged : CurrentOpportunityChanged);
            Fire(CurrentEntityChanged);
        }
        internal void Completed() { Fire(RefreshCompleted); }

        /// <summary>Asks for a text in a modal dialog; null when cancelled.</summary>
        internal static string Prompt(string title, string text, string value)
        {
            using (HostDialog d = new HostDialog(title, text))
            {
                d.AddInput(value);
                return d.ShowDialog() == DialogResult.OK ? d.Input.Text : null;
            }
        }

        /// <summary>Shows items in a modal list dialog.</summary>
        internal static DialogResult ShowItems(string title, IEnumerable items)
        {
            using (HostDialog d = new HostDialog(title, title))
            {
                d.AddChoices(items == null ? new object[0] : items.Cast<object>(), null);
                return d.ShowDialog();
            }
        }
    }

    /// <summary>The current records, lists, active view and layout of the application.</summary>
    public class ActApplicationState
    {
        public delegate void LayoutChangeHandler(LayoutFileInfo info);

        private readonly ActApplication app;
        private Contact contact;
        private Company company;
        private Group group;
        private Opportunity opportunity;

        internal ActApplicationState(ActApplication app) { this.app = app; Layout = new LayoutManager(); }

        public object ActiveView { get; internal set; }
        public LayoutManager Layout { get; private set; }

        public Contact CurrentContact { get { return contact; } set { contact = value; app.CurrentChanged("Contact"); } }
        public Company CurrentCompany
        {
            get { return company; }
            set { company = value; Framework.companies.RaiseCurrent(value); app.CurrentChanged("Company"); }
        }
        public Group CurrentGroup { get { return group; } set { group = value; app.CurrentChanged("Group"); } }
        public Opportunity CurrentOpportunity { get { return opportunity; } set { opportunity = value; app.CurrentChanged("Opportunity"); } }

        public ContactList CurrentContactList => Framework.contacts;
        public CompanyList CompanyList => Framework.companies;
        public CompanyList CurrentCompanyList => Framework.companies;
        public GroupList GroupList => Framework.groups;
        public GroupList CurrentGroupList => Framework.groups;
        public GroupList Groups => Framework.groups;
        public OpportunityList CurrentOpportunityList => Framework.opportunities;

        /// <summary>Shows the contacts' details in a modal dialog.</summary>
        public void ShowContactDetailsDialog(ContactList contacts, object lookupCriteria, bool edit) { ActApplication.ShowItems("Contact Details", contacts); }
        /// <summary>Makes the contacts the lookup shown by the contact list view.</summary>
        public void SetCurrentContactList(ContactList contacts, object lookupCriteria, bool keepSort) { app.ContactListView.Items = contacts; }
        public void ShowContactList(ContactList contacts, object lookupCriteria, bool keepSort) { SetCurrentContactList(contacts, lookupCriteria, keepSort); }

        // Raised by a real Act! for layout work this host does not do.
        public event LayoutChangeHandler LayoutLoaded, BeforeLayoutChange, AfterLayoutChange, LayoutUnloaded, LayoutChanging, LayoutChanged, LayoutDefaultChanged,
            AfterImportLayout, AfterResetLayout, LayoutChange, LayoutModified, LayoutLoading, LayoutSaving;

        private ActFramework Framework => app.ActFramework;
    }

    public class LayoutManager
    {
        public event ActApplicationState.LayoutChangeHandler OnLayoutFinish;
    }

    /// <summary>ActApplication.Databases: the open database and the database's supporting files.</summary>
    public class ApplicationDatabases
    {
        private readonly ActApplication app;
        private OpenDatabaseInfo current;
        private object currentDatabase;
        internal ApplicationDatabases(ActApplication app) { this.app = app; }

        /// <summary>The open database (null when logged off).</summary>
        public OpenDatabaseInfo Current
        {
            get
            {
                ActFramework fw = app.ActFramework;
                if (!fw.IsLoggedOn) return null;
                if (currentDatabase != fw.Database) { current = new OpenDatabaseInfo(fw); currentDatabase = fw.Database; }
                return current;
            }
        }

        /// <summary>The dashboards (*.dsh) in the database's Dashboards folder.</summary>
        public IEnumerable<DashboardFileInfo> GetSupportingFilesInfo()
        {
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(app.ActFramework.Database.SupplementalFilesFolder.FullName, "Dashboards"));
            return dir.Exists ? dir.GetFiles("*.dsh").Select(f => new DashboardFileInfo(Path.GetFileNameWithoutExtension(f.Name))).ToArray() : new DashboardFileInfo[0];
        }
    }

    public class OpenDatabaseInfo
    {
        internal OpenDatabaseInfo(ActFramework fw) { Lookups = new DatabaseLookups(fw); }
        public DatabaseLookups Lookups { get; private set; }
    }

    public class DatabaseLookups
    {
        private readonly ActFramework fw;
        internal DatabaseLookups(ActFramework fw) { this.fw = fw; personal = new Personal(fw.ConnectionString); }
        public readonly Personal personal;
        public CustomEntityDescriptor[] GetCustomEntityDescriptors() => fw.descriptors.ToArray();
    }

    /// <summary>ActApplication.CurrentView: refreshing it raises RefreshCompleted.</summary>
    public class ActView
    {
        private readonly ActApplication app;
        internal ActView(ActApplication app) { this.app = app; }
        public void RefreshData() { app.Completed(); }
    }

    public class ActiveWorkspaceControls
    {
        public bool FetchMoreRecords { get; set; }
        public bool ReadOnly { get; set; }
    }

    /// <summary>A pane or list view of the main window (shown or hidden; the list it shows).</summary>
    public class HostPanel
    {
        public bool Visible { get; set; }
        public IEnumerable Items { get; set; }
        public void Show() { Visible = true; }
        public void Show(CompanyList companies) { Items = companies; Show(); }
    }

    public class TagManager
    {
        private readonly HashSet<Guid> tagged = new HashSet<Guid>();
        public void Tag(MutableEntity record) { tagged.Add(record.ID); }
        public void Untag(MutableEntity record) { tagged.Remove(record.ID); }
        public void Clear() { tagged.Clear(); }
        public bool IsTagged(MutableEntity record) => tagged.Contains(record.ID);
    }

    /// <summary>Copy a company, then paste it: a copy (same contacts) becomes a division of the target.</summary>
    public class CompanyClipboard
    {
        private Company copied;
        public void Copy(Company company) { copied = company; }
        public void Paste(Company target)
        {
            if (copied == null) return;
            Company c = copied.framework.AddCompany(copied.Name, target);
            c.AddContacts(copied.GetContacts(null));
        }
    }

    /// <summary>Cut or copy a group, then paste it under the target: a cut group moves, a copied one is duplicated.</summary>
    public class GroupClipboard
    {
        private Group held;
        private bool cut;
        public void Copy(Group group) { held = group; cut = false; }
        public void Cut(Group group) { held = group; cut = true; }
        public void Paste(Group target)
        {
            if (held == null) return;
            if (cut) { held.SetParentGroup(target); held.Update(); held = null; return; }
            Group g = held.framework.AddGroup(held.Name, target);
            g.AddContacts(held.GetContacts(null));
        }
    }

    public class UIContactManager
    {
        private readonly ActApplication app;
        internal UIContactManager(ActApplication app) { this.app = app; }
        public void ShowNewContactDialog() { ShowNewContactDialog(null); }
        /// <summary>Asks for a name and adds the contact (to the company when one is given).</summary>
        public void ShowNewContactDialog(Company company)
        {
            string name = ActApplication.Prompt("New Contact", "Contact name:", string.Empty);
            if (name == null) return;
            Contact c = app.ActFramework.AddContact(name);
            if (company != null) company.AddContacts(new ContactList(new[] { c }));
        }
        public void ShowEditContactDialog(Company company)
        {
            string name = ActApplication.Prompt("Edit", "Name:", company.Name);
            if (name == null) return;
            company.Name = name;
            company.Update();
        }
        public void ShowContactList() { app.ContactListView.Show(); }
    }

    public class UICompanyManager
    {
        internal UICompanyManager(ActApplication app) { }
        public void ShowCompanyProductsDialog(CompanyList companies) { ActApplication.ShowItems("Company Products", companies); }
    }

    public class UINoteManager
    {
        private readonly ActApplication app;
        internal UINoteManager(ActApplication app) { this.app = app; }
        /// <summary>Asks for a note and records it as a note history of the company.</summary>
        public void ShowNoteDialog(Company company)
        {
            string text = ActApplication.Prompt("Note", "Note for " + company.Name + ":", string.Empty);
            if (text == null) return;
            HistoryManager h = app.ActFramework.Histories;
            h.CreateHistory(null, null, app.ActFramework.Companies.GetCompanyList(company), Guid.Empty, new HistoryType(SystemHistoryType.Note), false,
                DateTime.Now, DateTime.Now, "Note", text, null).Update();
        }
        public void ScheduleEmail(Company company) { ActApplication.ShowItems("Schedule E-mail", new[] { company }); }
    }

    public class UIGroupManager
    {
        private readonly ActApplication app;
        internal UIGroupManager(ActApplication app) { this.app = app; }

        public void ShowGroupMembers()
        {
            Group g = app.State.CurrentGroup;
            ActApplication.ShowItems("Group Members", g == null ? null : g.GetContacts(null));
        }
        public void ShowGroupHistory()
        {
            Group g = app.State.CurrentGroup;
            ActApplication.ShowItems("Group History", app.ActFramework.histories.Where(h => h.Groups != null && h.Groups.Contains(g)));
        }
        public void ShowEditGroupDialog(Group group)
        {
            string name = ActApplication.Prompt("Edit Group", "Group name:", group.Name);
            if (name == null) return;
            group.Name = name;
            group.Update();
        }
        /// <summary>Asks for a name and adds a group (under the parent when one is given).</summary>
        public void ShowNewGroupDialog(Group parent)
        {
            string name = ActApplication.Prompt("New Group", "Group name:", string.Empty);
            if (name != null) app.ActFramework.AddGroup(name, parent);
        }
        public void NewSubGroup(Group parent) { ShowNewGroupDialog(parent); }
        public void CopyGroup(Group group) { app.GroupClipboard.Copy(group); }
        public void PasteGroup(Group target) { app.GroupClipboard.Paste(target); }
        public void ShowGroupCategoriesDialog(GroupList groups) { ActApplication.ShowItems("Group Categories", groups); }
        public void ShowManageGroups() { ActApplication.ShowItems("Manage Groups", app.ActFramework.groups); }
        public void OpenGroup(Group group) { app.State.CurrentGroup = group; }
        public void Refresh() { app.CurrentView.RefreshData(); }
    }

    public class UIDocumentManager
    {
        private readonly ActApplication app;
        internal UIDocumentManager(ActApplication app) { this.app = app; }
        /// <summary>Lists the attachments of the groups' histories.</summary>
        public void ShowDocuments(GroupList groups)
        {
            ActApplication.ShowItems("Documents", app.ActFramework.histories
                .Where(h => h.Attachment != null && h.Groups != null && h.Groups.Any(g => groups.Contains(g))).Select(h => h.Attachment));
        }
    }
}

namespace Act.UI.ProxyClasses
{
    public delegate void ActivePanelChange(string panelName);
}

namespace Act.UI.LayoutDesigner
{
    public enum LayoutType { Contact, Company, Group, Opportunity, Contacts, Companies, Groups, Opportunities, Details, Panel, DefaultLayout, ACTMenu }

    public class LayoutFileInfo
    {
        public LayoutFileInfo(LayoutType layoutType) { this.layoutType = layoutType; }
        public LayoutType layoutType;
    }
}

namespace Act.UI.DashboardDesigner
{
    public class DashboardFileInfo
    {
        public DashboardFileInfo(string dashboardName) { this.dashboardName = dashboardName; }
        public string dashboardName;
    }
}

namespace Act.UI.TabPage
{
    /// <summary>The tab control of a detail view.</summary>
    public class ActTabControl : TabControl
    {
        public System.Windows.Forms.TabPage SelectedTabPage { get { return SelectedTab; } set { SelectedTab = value; } }
    }
}

namespace Act.UI.Widgets
{
    /// <summary>The record tree beside a detail view.</summary>
    public class HierarchicalEntityInfoTree : Control
    {
        public HierarchicalEntityInfoTree() { ContextMenu = new ContextMenu(); }
        public object DataSource { get; set; }
    }

    public class ThemedSplitter : Splitter { }
}

namespace Act.UI.Extensions
{
    /// <summary>Holds the namespace (imported by the 2011 code, which uses no type of it).</summary>
    internal static class NamespaceMarker { }
}

namespace Act.Framework.ComponentModel.Core.Dashboard
{
    public class ActFrameworkComponent
    {
        public delegate void ConnectedHandler();
        public event ConnectedHandler Connected;
        public void RaiseConnected() { if (Connected != null) Connected(); }
    }

    /// <summary>What a dashboard host gives a dashboard control: the application, its framework and shared objects.</summary>
    public class ActFrameworkDashboardComponent : ActFrameworkComponent
    {
        public delegate void DisplayHandler();
        private readonly ActApplication app;
        private readonly DashboardLayout layout;

        public ActFrameworkDashboardComponent(ActApplication app) { this.app = app; layout = new DashboardLayout(this); }
        public event DisplayHandler Display;
        public void RaiseDisplay() { if (Display != null) Display(); }

        public ActApplication GetActApplication() => app;
        public ActFramework GetProject() => app.ActFramework;
        public IEnumerable GetSharedActObjectCollection() => app.SharedObjects;
        public DashboardLayout GetOwnerLayout() => layout;
    }

    /// <summary>The dashboard layout holding the component; Execute shows it again (raises Display).</summary>
    public class DashboardLayout
    {
        private readonly ActFrameworkDashboardComponent component;
        internal DashboardLayout(ActFrameworkDashboardComponent component) { this.component = component; }
        public void Execute() { component.RaiseDisplay(); }
    }

    public interface IFrameworkDashboardBoundControl
    {
        ActFrameworkDashboardComponent FrameworkComponent { get; set; }
    }
}
