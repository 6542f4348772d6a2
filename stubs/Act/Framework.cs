// Stand-in for the Act! host program (Act.Framework and its record namespaces): a small in-memory
// database of contacts, companies, groups, opportunities and histories. Written from the callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.CustomFields;
using Act.Framework.Database;
using Act.Framework.Features;
using Act.Framework.Groups;
using Act.Framework.Histories;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Framework.SupplementalFiles;
using Act.Shared.Collections;

namespace Act.Framework
{
    /// <summary>The framework of one open database: its records, managers and services.</summary>
    public class ActFramework
    {
        internal readonly ContactList contacts = new ContactList();
        internal readonly CompanyList companies = new CompanyList();
        internal readonly GroupList groups = new GroupList();
        internal readonly OpportunityList opportunities = new OpportunityList();
        internal readonly List<History> histories = new List<History>();
        internal readonly List<CustomEntityDescriptor> descriptors = new List<CustomEntityDescriptor>();
        internal readonly List<CustomSubEntity> rows = new List<CustomSubEntity>();
        internal readonly List<ActUser> users = new List<ActUser>();
        internal readonly List<PhoneTemplate> phoneTemplates = new List<PhoneTemplate>();
        internal readonly List<FieldDescriptor> recordFields = new List<FieldDescriptor>();
        private readonly Dictionary<string, MutableEntities.Database> databases = new Dictionary<string, MutableEntities.Database>(StringComparer.OrdinalIgnoreCase);

        public ActFramework()
        {
            Companies = new CompanyManager(this);
            Groups = new GroupManager(this);
            Histories = new HistoryManager(this);
            CustomEntities = new CustomEntityProvider(this);
            DatabaseConnection = new DatabaseConnection();
            Features = new FeatureManager();
            Fields = new FieldManager(this);
            Phones = new PhoneManager(this);
            SupplementalFileManager = new SupplementalFileManager(this);
            GeneralPreferences = new GeneralPreferences();
            ConnectionString = "Data Source=localhost;Integrated Security=true;Connect Timeout=2";
        }

        /// <summary>Connection string of the database's SQL server (used by CommandLoader.Connection).</summary>
        public string ConnectionString { get; set; }
        public bool IsLoggedOn { get; private set; }
        public bool IsDatabaseOpen() => IsLoggedOn;
        public MutableEntities.Database Database { get; private set; }
        public ActDocument DocumentData { get; private set; }
        public ActUser CurrentUser { get; private set; }
        public string CurrentUserName => CurrentUser == null ? null : CurrentUser.Name;
        public string Svr => Environment.MachineName;

        public CompanyManager Companies { get; private set; }
        public GroupManager Groups { get; private set; }
        public HistoryManager Histories { get; private set; }
        public CustomEntityProvider CustomEntities { get; private set; }
        public DatabaseConnection DatabaseConnection { get; private set; }
        public FeatureManager Features { get; private set; }
        public FieldManager Fields { get; private set; }
        public PhoneManager Phones { get; private set; }
        public SupplementalFileManager SupplementalFileManager { get; private set; }
        public SupplementalFileManager SupplementalFiles => SupplementalFileManager;
        public GeneralPreferences GeneralPreferences { get; private set; }

        // Service forms of the 2011 API; each is the instance member above.
        public static CustomEntityProvider GetCustomEntityProviderService(ActFramework fw) => fw.CustomEntities;
        public static bool GetDatabaseIntegrityService(ActFramework fw) => DatabaseMaintenance.DatabaseIsDirty(fw.DocumentData);
        public static DatabaseConnection GetMyDatabaseConnectionService(ActFramework fw) => fw.DatabaseConnection;
        public static void TryAttemptToGetDatabaseLock(ActFramework fw, DatabaseLockReason reason) => fw.DatabaseConnection.LockDatabase(reason);
        public static PhoneManager GetPhoneTemplateService(ActFramework fw) => fw.Phones;
        public static FieldManager GetDatabaseTableService(ActFramework fw) => fw.Fields;

        /// <summary>Opens the named database (its supplemental-files folder is created) as the named user.</summary>
        public void LogOn(string databaseName, string userName)
        {
            if (IsLoggedOn) LogOff();
            MutableEntities.Database db;
            if (!databases.TryGetValue(databaseName, out db))
            {
                // Any database name that has not been seen yet gets a new in-memory database with
                // a new folder. The real Act! log-on opens only a database that already exists.
                db = new MutableEntities.Database(databaseName);
                databases.Add(databaseName, db);
            }
            // An unknown user name is added here as a new user, and no password is checked. The
            // real Act! log-on needs an existing user of the database and that user's credentials.
            ActUser user = users.FirstOrDefault(u => string.Equals(u.Name, userName, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                user = new ActUser(userName);
                users.Add(user);
            }
            Contact own = contacts.items.FirstOrDefault(c => string.Equals(c.Name, userName, StringComparison.OrdinalIgnoreCase));
            user.ContactID = own == null ? Guid.Empty : own.ID;
            Database = db;
            DocumentData = new ActDocument(databaseName);
            CurrentUser = user;
            IsLoggedOn = true;
        }

        public void LogOff()
        {
            IsLoggedOn = false;
            Database = null;
            DocumentData = null;
            CurrentUser = null;
        }

        public Contact AddContact(string name) { Contact c = new Contact { framework = this, Name = name }; c.Update(); return c; }

        public Company AddCompany(string name, Company parent)
        {
            Company c = new Company { framework = this, Name = name };
            c.SetParentCompany(parent);
            c.Update();
            return c;
        }

        public Group AddGroup(string name, Group parent)
        {
            Group g = new Group { framework = this, Name = name };
            g.SetParentGroup(parent);
            g.Update();
            return g;
        }

        public Opportunity AddOpportunity(string name) { Opportunity o = new Opportunity { framework = this, Name = name }; o.Update(); return o; }

        /// <summary>Removes a record's custom sub-entity rows (when the record itself is deleted).</summary>
        internal void RemoveRowsOf(MutableEntity parent) { rows.RemoveAll(r => r.parentId == parent.ID); }

        /// <summary>Finds a record by its name or its own property name; "CompanyName" also finds Name.</summary>
        internal static PropertyDescriptor FieldOf(Type type, string name, string prefix)
        {
            if (name == null) return null;
            PropertyDescriptorCollection all = TypeDescriptor.GetProperties(type);
            return all.Find(name, true) ?? (name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? all.Find(name.Substring(prefix.Length), true) : null);
        }
    }

    /// <summary>The open document. IsDirty is set by the host while it has unsaved changes.</summary>
    public class ActDocument
    {
        internal ActDocument(string databaseName) { DatabaseName = databaseName; }
        public string DatabaseName { get; private set; }
        public bool IsDirty { get; set; }
    }

    /// <summary>A database user; it is also what the access lists (accessors) hold.</summary>
    public class ActUser
    {
        internal ActUser(string name) { Name = name; ID = Guid.NewGuid(); }
        public Guid ID { get; private set; }
        public Guid ContactID { get; internal set; }
        public string Name { get; private set; }
        public override string ToString() => Name;
    }

    public class GeneralPreferences
    {
        /// <summary>Act!'s program folder (with its Plugins folder); the host program's folder.</summary>
        public string ProgramLocation { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
    }

    public static class Global
    {
        public static readonly GlobalSettings Settings = new GlobalSettings();
    }

    public class GlobalSettings
    {
        /// <summary>Home folder of the data server, holding the databases' folders.</summary>
        public string DataServerPhysicalHome { get; set; } = Path.Combine(Path.GetTempPath(), "ActData");
    }
}

namespace Act.Framework.Lookups
{
    /// <summary>A lookup criterion (callers only pass null arrays).</summary>
    public class Criteria { }
}

namespace Act.Framework.MutableEntities
{
    /// <summary>An Act! database: its ID, name and supplemental-files folder (created under the data server home).</summary>
    public class Database
    {
        internal Database(string name)
        {
            ID = Guid.NewGuid();
            Name = name;
            SupplementalFilesFolder = Directory.CreateDirectory(Path.Combine(Act.Framework.Global.Settings.DataServerPhysicalHome, name + "-database files"));
        }
        public Guid ID { get; private set; }
        public string Name { get; private set; }
        public DirectoryInfo SupplementalFilesFolder { get; private set; }
        public override string ToString() => Name;
    }

    public enum AccessType { Public, Private, Limited }

    /// <summary>The users allowed to access a record.</summary>
    public class AccessorList : System.Collections.ObjectModel.ReadOnlyCollection<ActUser>
    {
        internal AccessorList(IEnumerable<ActUser> users) : base(new List<ActUser>(users ?? new ActUser[0])) { }
    }

    /// <summary>A record that can be changed and saved with Update().</summary>
    public abstract class MutableEntity
    {
        public delegate void UpdatedEventHandler();

        internal ActFramework framework;
        internal readonly List<ActUser> accessors = new List<ActUser>();
        protected UpdatedEventHandler updated;
        private UpdatedEventHandler deleted;

        protected MutableEntity() { ID = Guid.NewGuid(); Created = Edited = DateTime.Now; }

        public Guid ID { get; internal set; }
        public DateTime Created { get; internal set; }
        public DateTime Edited { get; internal set; }
        public event UpdatedEventHandler Updated { add { updated += value; } remove { updated -= value; } }
        public event UpdatedEventHandler Deleted { add { deleted += value; } remove { deleted -= value; } }

        /// <summary>Checks and saves the record (a new one joins its list), then raises Updated.</summary>
        public virtual void Update()
        {
            Validate();
            Edited = DateTime.Now;
            Store();
            if (updated != null) updated();
        }
        protected virtual void Validate() { }
        internal abstract void Store();
        internal void RaiseDeleted() { if (deleted != null) deleted(); }
    }

    /// <summary>A list of records. The framework's own lists raise events when records are added, changed or removed.</summary>
    public abstract class EntityList<T> : ICollection, IEnumerable<T> where T : class
    {
        internal readonly List<T> items;
        protected DataListChangeEventHandler added, changed, removed, current;

        internal EntityList(IEnumerable<T> source) { items = source == null ? new List<T>() : new List<T>(source); }

        public int Count => items.Count;
        public T this[int index] => items[index];

        internal void Save(T item)
        {
            if (items.Contains(item)) Raise(changed, item);
            else { items.Add(item); Raise(added, item); }
        }
        internal void Remove(T item) { if (items.Remove(item)) Raise(removed, item); }
        internal void RaiseCurrent(T item) { Raise(current, item); }
        private void Raise(DataListChangeEventHandler h, T item) { if (h != null) h(this, new DataListChangeEventArgs(item)); }

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        public void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public bool IsSynchronized => false;
        public object SyncRoot => this;
    }
}

namespace Act.Framework.Contacts
{
    public class Contact : MutableEntity
    {
        public string Name { get; set; }
        /// <summary>Deletes the contact, with its memberships and sub-entity rows.</summary>
        public void Delete()
        {
            foreach (Company c in framework.companies) c.members.Remove(this);
            foreach (Group g in framework.groups) g.members.Remove(this);
            framework.contacts.Remove(this);
            framework.RemoveRowsOf(this);
            RaiseDeleted();
        }
        internal override void Store() { framework.contacts.Save(this); }
        public override string ToString() => Name;
    }

    public class ContactList : EntityList<Contact>
    {
        internal ContactList(IEnumerable<Contact> source = null) : base(source) { }
        public event DataListChangeEventHandler ItemAdded { add { added += value; } remove { added -= value; } }
        public event DataListChangeEventHandler ItemChanged { add { changed += value; } remove { changed -= value; } }
        public event DataListChangeEventHandler ItemDeleted { add { removed += value; } remove { removed -= value; } }
    }
}

namespace Act.Framework.Companies
{
    public class Company : MutableEntity
    {
        internal Company parent;
        internal readonly List<Contact> members = new List<Contact>();

        public string Name { get; set; }
        public AccessType AccessType { get; set; }
        public AccessType Access { get { return AccessType; } set { AccessType = value; } }
        /// <summary>The company this one is a division of (null at top level).</summary>
        public Company ParentCompany => parent;
        public event UpdatedEventHandler Changed { add { updated += value; } remove { updated -= value; } }

        public void MakeTopLevel() { parent = null; }
        public void MoveToTopLevel() { MakeTopLevel(); }
        public void SetParentCompany(Company newParent)
        {
            for (Company c = newParent; c != null; c = c.parent)
                if (c == this) throw new ArgumentException("A company cannot become a division of itself.");
            parent = newParent;
        }
        public void Move(Company newParent) { SetParentCompany(newParent); }

        public ContactList GetContacts(SortCriteria[] sort) => new ContactList(SortCriteria.Apply(members, sort));
        public ContactList GetLinkedContacts(SortCriteria[] sort) => GetContacts(sort);
        public ContactList GetExcludedContacts(SortCriteria[] sort) => new ContactList(SortCriteria.Apply(framework.contacts.Where(c => !members.Contains(c)), sort));
        public void AddContacts(ContactList list) { foreach (Contact c in list) if (!members.Contains(c)) members.Add(c); }
        public void SetContacts(ContactList list) { members.Clear(); AddContacts(list); }

        protected override void Validate() { if (string.IsNullOrEmpty(Name)) throw new EmptyCompanyNameException(); }
        internal override void Store() { framework.companies.Save(this); }
        public override string ToString() => Name;
    }

    public class CompanyList : EntityList<Company>
    {
        internal CompanyList(IEnumerable<Company> source = null) : base(source) { }
        public event DataListChangeEventHandler ItemChanged { add { changed += value; } remove { changed -= value; } }
        public event DataListChangeEventHandler DataListChanged { add { changed += value; } remove { changed -= value; } }
        public event DataListChangeEventHandler DataListRemoved { add { removed += value; } remove { removed -= value; } }
        public event DataListChangeEventHandler CurrentChanged { add { current += value; } remove { current -= value; } }
    }

    public class EmptyCompanyNameException : Exception
    {
        public EmptyCompanyNameException() : base("The company name cannot be empty.") { }
    }

    /// <summary>The framework's companies (ActFramework.Companies).</summary>
    public class CompanyManager
    {
        private readonly ActFramework fw;
        internal CompanyManager(ActFramework fw) { this.fw = fw; }

        public Company GetCompany(Guid id) => fw.companies.items.FirstOrDefault(c => c.ID == id);
        /// <summary>A list holding just this company.</summary>
        public CompanyList GetCompanyList(Company company) => new CompanyList(new[] { company });
        public CompanyList CreateCompanyList(Company company) => GetCompanyList(company);
        /// <summary>The companies this one may be moved under: all but itself and its divisions, sorted.</summary>
        public CompanyList GetCompanyList(Company company, SortCriteria[] sort)
        {
            return new CompanyList(SortCriteria.Apply(fw.companies.items.Where(c => c != company && !IsWithin(c, company)), sort));
        }
        public CompanyList GetMoveTargets(Company company, SortCriteria[] sort) => GetCompanyList(company, sort);
        public PropertyDescriptor GetCompanyFieldDescriptor(string name, bool byDisplayName) => ActFramework.FieldOf(typeof(Company), name, "Company");

        /// <summary>Deletes the company; its divisions become top level.</summary>
        public void Delete(Company company)
        {
            foreach (Company c in fw.companies.items.Where(c => c.parent == company)) c.parent = null;
            fw.companies.Remove(company);
            fw.RemoveRowsOf(company);
            company.RaiseDeleted();
        }

        public AccessorList GetAvailableAccessors() => new AccessorList(fw.users);
        public AccessorList GetAccessors(Company company) => new AccessorList(company.accessors);
        public void SetAccessors(Company company, AccessorList accessors) { company.accessors.Clear(); if (accessors != null) company.accessors.AddRange(accessors); }
        public void ClearAccessors(Company company) { company.accessors.Clear(); }
        public void RemoveAccessors(Company company) { ClearAccessors(company); }

        private static bool IsWithin(Company c, Company ancestor)
        {
            for (Company p = c.parent; p != null; p = p.parent) if (p == ancestor) return true;
            return false;
        }
    }
}

namespace Act.Framework.Groups
{
    public class Group : MutableEntity
    {
        internal Group parent;
        internal readonly List<Contact> members = new List<Contact>();
        private AccessType access;
        private UpdatedEventHandler accessChanged;

        public string Name { get; set; }
        /// <summary>The group this one is a subgroup of (null at top level).</summary>
        public Group ParentGroup => parent;
        public AccessType AccessType
        {
            get { return access; }
            set { access = value; if (accessChanged != null) accessChanged(); }
        }
        public event UpdatedEventHandler AccessChanged { add { accessChanged += value; } remove { accessChanged -= value; } }
        public event UpdatedEventHandler UpdateChanged { add { updated += value; } remove { updated -= value; } }

        public void MakeTopLevel() { parent = null; }
        public void DetachFromParent() { MakeTopLevel(); }
        public void SetParentGroup(Group newParent)
        {
            for (Group g = newParent; g != null; g = g.parent)
                if (g == this) throw new ArgumentException("A group cannot become a subgroup of itself.");
            parent = newParent;
        }
        public void AttachToParent(Group newParent) { SetParentGroup(newParent); }

        public ContactList GetContacts(SortCriteria[] sort) => new ContactList(SortCriteria.Apply(members, sort));
        public void AddContacts(ContactList list) { foreach (Contact c in list) if (!members.Contains(c)) members.Add(c); }

        protected override void Validate() { if (string.IsNullOrEmpty(Name)) throw new EmptyGroupNameException(); }
        internal override void Store() { framework.groups.Save(this); }
        public override string ToString() => Name;
    }

    public class GroupList : EntityList<Group>
    {
        internal GroupList(IEnumerable<Group> source = null) : base(source) { }
        public event DataListChangeEventHandler ItemAdded { add { added += value; } remove { added -= value; } }
        public event DataListChangeEventHandler ItemRemoved { add { removed += value; } remove { removed -= value; } }
    }

    public class EmptyGroupNameException : Exception
    {
        public EmptyGroupNameException() : base("The group name cannot be empty.") { }
    }

    /// <summary>The framework's groups (ActFramework.Groups).</summary>
    public class GroupManager
    {
        private readonly ActFramework fw;
        internal GroupManager(ActFramework fw) { this.fw = fw; }

        public Group GetGroup(Guid id) => fw.groups.items.FirstOrDefault(g => g.ID == id);
        /// <summary>A list holding just this group.</summary>
        public GroupList GetGroupList(Group group) => new GroupList(new[] { group });
        /// <summary>The groups this one may be moved under: all but itself and its subgroups, sorted.</summary>
        public GroupList GetGroupList(Group group, SortCriteria[] sort)
        {
            return new GroupList(SortCriteria.Apply(fw.groups.items.Where(g => g != group && !IsWithin(g, group)), sort));
        }
        public GroupList GetGroupsExcept(Group group, SortCriteria[] sort) => GetGroupList(group, sort);
        public PropertyDescriptor GetGroupFieldDescriptor(string name, bool byDisplayName) => ActFramework.FieldOf(typeof(Group), name, "Group");
        public PropertyDescriptor GetFieldDescriptor(string name, bool byDisplayName) => GetGroupFieldDescriptor(name, byDisplayName);

        /// <summary>Deletes the group; its subgroups become top level.</summary>
        public void Delete(Group group)
        {
            foreach (Group g in fw.groups.items.Where(g => g.parent == group)) g.parent = null;
            fw.groups.Remove(group);
            fw.RemoveRowsOf(group);
            group.RaiseDeleted();
        }
        public void DeleteGroup(Group group) { Delete(group); }

        public AccessorList GetAvailableAccessors() => new AccessorList(fw.users);
        public AccessorList GetAccessors(Group group) => new AccessorList(group.accessors);
        public void SetAccessors(Group group, AccessorList accessors) { group.accessors.Clear(); if (accessors != null) group.accessors.AddRange(accessors); }
        public void ClearAccessors(Group group) { group.accessors.Clear(); }

        private static bool IsWithin(Group g, Group ancestor)
        {
            for (Group p = g.parent; p != null; p = p.parent) if (p == ancestor) return true;
            return false;
        }
    }
}

namespace Act.Framework.Opportunities
{
    public class Opportunity : MutableEntity
    {
        public string Name { get; set; }
        public DateTime EstimatedCloseDate { get; set; } = DateTime.Today;
        public event UpdatedEventHandler AfterUpdate { add { updated += value; } remove { updated -= value; } }
        internal override void Store() { framework.opportunities.Save(this); }
        public override string ToString() => Name;
    }

    public class OpportunityList : EntityList<Opportunity>
    {
        internal OpportunityList(IEnumerable<Opportunity> source = null) : base(source) { }
        public event DataListChangeEventHandler ItemAdded { add { added += value; } remove { added -= value; } }
        public event DataListChangeEventHandler ItemChanged { add { changed += value; } remove { changed -= value; } }
        public event DataListChangeEventHandler AfterInsert { add { added += value; } remove { added -= value; } }
        public event DataListChangeEventHandler AfterDelete { add { removed += value; } remove { removed -= value; } }
    }
}

namespace Act.Framework.Histories
{
    public enum SystemHistoryType { None, Note, Attachment }

    public class HistoryType
    {
        public HistoryType(SystemHistoryType type) { Type = type; }
        public SystemHistoryType Type { get; private set; }
        public override string ToString() => Type.ToString();
    }

    /// <summary>A history item; it is saved with Update().</summary>
    public class History
    {
        internal ActFramework framework;
        public ContactList Contacts { get; internal set; }
        public GroupList Groups { get; internal set; }
        public CompanyList Companies { get; internal set; }
        public HistoryType Type { get; internal set; }
        public DateTime StartTime { get; internal set; }
        public DateTime EndTime { get; internal set; }
        public string Regarding { get; internal set; }
        public string Details { get; internal set; }
        public Attachment Attachment { get; internal set; }
        public void Update() { if (!framework.histories.Contains(this)) framework.histories.Add(this); }
        public override string ToString() => Regarding;
    }

    public class HistoryManager
    {
        private readonly ActFramework fw;
        internal HistoryManager(ActFramework fw) { this.fw = fw; }

        public History CreateHistory(ContactList contacts, GroupList groups, CompanyList companies, Guid regardingId, HistoryType type, bool isPrivate,
            DateTime start, DateTime end, string regarding, string details, Attachment attachment)
        {
            return new History
            {
                framework = fw, Contacts = contacts, Groups = groups, Companies = companies, Type = type,
                StartTime = start, EndTime = end, Regarding = regarding, Details = details, Attachment = attachment
            };
        }
    }
}

namespace Act.Framework.SupplementalFiles
{
    public enum AttachmentMate { File, History, Copy }

    /// <summary>A file attached to a history: the copy kept in the supplemental-files folder.</summary>
    public class Attachment
    {
        internal Attachment(string fileName, string displayName) { FileName = fileName; DisplayName = displayName; }
        public string FileName { get; private set; }
        public string DisplayName { get; private set; }
        public override string ToString() => DisplayName;
    }

    /// <summary>The database's supplemental-files folder.</summary>
    public class SupplementalFileManager
    {
        private readonly ActFramework fw;
        internal SupplementalFileManager(ActFramework fw) { this.fw = fw; }

        public DirectoryInfo RepositoryFolder => fw.Database.SupplementalFilesFolder;
        public DirectoryInfo RootDirectory => RepositoryFolder;
        public DirectoryInfo Location => RepositoryFolder;

        /// <summary>Copies the file into the folder's Attachments subfolder (a shortcut keeps the original path).</summary>
        public Attachment CreateAttachment(AttachmentMate mate, string path, string displayName, bool shortcut)
        {
            if (shortcut) return new Attachment(path, displayName);
            DirectoryInfo dir = RepositoryFolder.CreateSubdirectory("Attachments");
            string target = Path.Combine(dir.FullName, Path.GetFileName(path));
            for (int i = 1; File.Exists(target); i++)
                target = Path.Combine(dir.FullName, Path.GetFileNameWithoutExtension(path) + " (" + i + ")" + Path.GetExtension(path));
            File.Copy(path, target);
            return new Attachment(target, displayName);
        }
    }
}
