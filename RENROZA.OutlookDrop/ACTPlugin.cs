/*
 * Connects an add-on to the Act host. On load it checks the host version and a license, then
 * subscribes to the database-changed and database-closing events. When a database opens, it reads
 * the custom entity descriptor, builds a sub-entity manager and an SQL helper, and subscribes to
 * view-load and layout-finish events. Those handlers add one personal tab to each detail view of
 * four kinds: contacts, companies, groups and opportunities. Closing the database clears the
 * per-kind shown flags, removes the handlers and disconnects the SQL helper, while actPluginHelper
 * carries the license, logger, SQL helper and field table into each tab control.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using Act.Data;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Framework.SupplementalFiles;
using Act.Shared.Diagnostics;
using Act.UI;
using Act.UI.DashboardDesigner;
using Act.UI.LayoutDesigner;
using Act.UI.ProxyClasses;

using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Controls;
using RENROZA.OutlookDrop.SQL;

using TraceLevel = System.Diagnostics.TraceLevel;

namespace RENROZA.OutlookDrop
{
    /// <summary>
    /// Implements IPlugin, so the host calls OnLoad and OnUnLoad. Every other method here runs from
    /// an event handler subscribed through those two, or from a method those handlers call.
    /// </summary>
    [TraceCategory(TraceCategory.Addon)]
    public sealed class ACTPlugin : IPlugin
    {
        /// <summary>
        /// Shared state handed to every tab control. It is created in OnLoad only after the version
        /// check passes, so it stays null if that check fails.
        /// </summary>
        public ACTPluginHelper actPluginHelper;

        /// <summary>
        /// Rebuilt on each database change that yields a descriptor. It is passed to every tab
        /// control and read by GetEntityTable.
        /// </summary>
        internal CustomSubEntityManager<CSE_CLASS> subEntityManager;
        internal CustomEntityDescriptor entityDescriptor;
        internal ArrayList pendingItems = new ArrayList();

        /// <summary>
        /// Creates the switch on first read and caches it in traceSwitch. Every catch block checks
        /// TraceError through this property before writing a trace line.
        /// </summary>
        private static TraceSwitch TraceSwitch
        {
            get
            {
                if (traceSwitch == null)
                {
                    traceSwitch = new TraceSwitch(typeof(ACTPlugin));
                }

                return traceSwitch;
            }
        }

        /// <summary>
        /// Backing field for TraceSwitch. It stays null until the property is first read.
        /// </summary>
        internal static TraceSwitch traceSwitch;


        internal OutlookDropTabGroups groupsTab;
        internal OutlookDropTabOpps oppsTab;
        internal Logger logger;
        internal OutlookDropTabCompanies companiesTab;
        internal OutlookDropTabContacts contactsTab;
        internal DashboardFileInfo dashboardFile;
        internal SQLFunctions sqlFunctions;
        /// <summary>
        /// hookEmbeddedForm acts only while this is true and clears it before inserting a tab, so
        /// one true value yields at most one inserted tab.
        /// </summary>
        internal bool tabsPending = false;
        internal CommandLoader commandLoader;
        internal LicenseHelper licenseHelper;
        internal ActApplication actApplication;
        /// <summary>
        /// One flag per record kind. The matching insert method sets it after its tab is added, and
        /// OnDatabaseClosing clears it; it keeps the hookLayout handlers from adding a second tab
        /// to views of that kind.
        /// </summary>
        internal bool oppsShown;
        internal bool companiesShown;
        internal bool contactsShown;
        internal bool groupsShown;
        /// <summary>
        /// Set true once OnDatabaseChanged finds entity data, and never reset on close. The
        /// view-load hookLayout returns early until it is set.
        /// </summary>
        internal bool entitiesReady;

        /// <summary>
        /// OnLoad of plugin
        /// </summary>
        /// <param name="actApp"></param>
        public void OnLoad(ActApplication actApp)
        {
            // Returning here leaves actPluginHelper and logger null and subscribes to no events,
            // so the add-on does nothing; OnUnLoad copes because actApplication is also still
            // null.
            if (!VersionCheck.IsACTVersionOK(AppInfo.VersionMin, AppInfo.VersionMax))
            {
                return;
            }

            this.actPluginHelper = new ACTPluginHelper();

            // licence_valid also assigns the licenseHelper field as a side effect, and the next
            // lines read that field.
            actPluginHelper.IsLicensed = (licence_valid());

            if (!this.actPluginHelper.IsLicensed)
            {
                return;
            }


            actPluginHelper.SecureLicense = licenseHelper._license;

            // The logger exists only for licensed runs. OnDatabaseClosing calls CloseLog without a
            // null check, which works because the events are subscribed only after this line.
            logger = new Logger();

            actPluginHelper.Logger = logger;
            try
            {
                // Stored before subscribing, because both handlers read this field.
                this.actApplication = actApp;
                //Database changed event
                this.actApplication.OnDatabaseChanged += new EventHandler(OnDatabaseChanged);
                //Database closing event
                this.actApplication.OnDatabaseClosing += new EventHandler(OnDatabaseClosing);
            }
            catch (Exception ex)
            {
                // A failure while subscribing is only traced; OnLoad still returns normally.
                if (TraceSwitch.TraceError)
                {
                    Trace.WriteLine(Utils.Error.getExceptionData(ex.Message, ex.StackTrace), TraceSwitch.DisplayName, TraceLevel.Error);
                }
            }
        }

        /// <summary>
        /// Builds the command loader and the SQL helper for the database that was just opened. It
        /// runs only after the subscription to the loader's members has been set up, and
        /// sqlFunctions must exist before it is handed to actPluginHelper.SQLFunctions.
        /// </summary>
        private void createSQLFunctions()
        {
            commandLoader = getCmdLoader();

            // The SQL helper takes its connection from the host's command loader instead of
            // opening its own. If getCmdLoader returns null, reading Connection throws, and
            // OnDatabaseChanged's catch traces it.
            sqlFunctions = new SQLFunctions { Connection = commandLoader.Connection };

        }

        private bool licence_valid()
        {
            // A new helper is made on each call. Storing it in the field is how OnLoad later
            // reaches the license.
            licenseHelper = new LicenseHelper();
            try
            {
                licenseHelper.getlicense();
            }
            catch (DeployLX.Licensing.v5.NoLicenseException)
            {
                // A missing license gets a fixed connection-error message, while any other
                // exception shows its own message. Both paths return false, which makes OnLoad
                // stop.
                MessageBox.Show(ACTTable.actApp_connection_error, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Picks the supporting file whose lowercased dashboard name matches ACTTable.DashboardName.
        /// If several files match, the last one wins. If none match, dashboardFile keeps its
        /// earlier value.
        /// </summary>
        private void findDashboardFile()
        {
            foreach (DashboardFileInfo info in actApplication.Databases.GetSupportingFilesInfo())
            {
                // Only the file's name is lowercased here, so whether a match occurs depends on
                // how compareString compares and on the casing of ACTTable.DashboardName.
                string fn = info.dashboardName.ToLower();
                if (Utils.compareString(fn, ACTTable.DashboardName))
                {
                    dashboardFile = info;
                }
            }
        }

        public void OnUnLoad()
        {
            try
            {
                // This is null when OnLoad returned before assigning it, after a failed version or
                // license check.
                if (actApplication != null)
                {
                    // Removing with a new delegate works because delegates compare equal by target
                    // and method. So this removes the handlers added in OnLoad.
                    this.actApplication.OnDatabaseChanged -= new EventHandler(OnDatabaseChanged);
                    this.actApplication.OnDatabaseClosing -= new EventHandler(OnDatabaseClosing);
                }
            }
            catch (Exception ex)
            {
                if (TraceSwitch.TraceError)
                {
                    Trace.WriteLine(Utils.Error.getExceptionData(ex.Message, ex.StackTrace), TraceSwitch.DisplayName, TraceLevel.Error);
                }
            }
        }

        private void OnDatabaseChanged(object sender, EventArgs e)
        {
            // A fresh table wrapper is built for the framework of the database now open.
            ACTTable outlookDropTable = new ACTTable(this.actApplication.ActFramework);
            CustomEntityData ed = outlookDropTable.GetEntityData();
            // With no entity data, it returns before subscribing anything. That leaves
            // entitiesReady and the earlier descriptor as they were.
            if (ed == null)
            {
                return;
            }

            entitiesReady = true;
            entityDescriptor = ed.CSE_Descriptor;
            try
            {
                if (entityDescriptor != null)
                {
                    // Both hookLayout overloads are subscribed: one for view loads and one for
                    // finished layout changes.
                    actApplication.ViewLoaded += new ViewEventHandler(hookLayout);
                    actApplication.State.Layout.OnLayoutFinish += new ActApplicationState.LayoutChangeHandler(hookLayout);
                    // Built from all custom entity descriptors of the current database together
                    // with this entity's descriptor.
                    this.subEntityManager = CustomSubEntityManager<CSE_CLASS>.GetCustomSubEntityManager(this.actApplication.Databases.Current.Lookups.GetCustomEntityDescriptors(), entityDescriptor);
                    // Order matters here. The command loader and sqlFunctions must exist before
                    // they are handed on, and subEntityManager must be set before GetEntityTable.
                    createSQLFunctions();
                    actPluginHelper.SQLFunctions = sqlFunctions;

                    actPluginHelper.htCustomEntityFields = GetEntityTable();
                    Common.Utils.ErrorData sqlerr = outlookDropTable.SQLerrorData;

                    // Setup SQL errors only produce a warning. Loading continues and
                    // findDashboardFile still runs.
                    if (Utils.isErrorData(sqlerr))
                    {
                        // The warning text is built from a resource template that includes the
                        // error details taken from the table's SQL error data.
                        MessageBox.Show(Stringtable.setErrorData(Resource.SQL_not_run, AppInfo.AppnameShort, Utils.getErrorData(sqlerr)), Stringtable.setString(AppInfo.AppnameShort, Resource.Warning), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    findDashboardFile();
                }
            }
            catch (Exception ex)
            {
                if (TraceSwitch.TraceError)
                {
                    Trace.WriteLine(Utils.Error.getExceptionData(ex.Message, ex.StackTrace), TraceSwitch.DisplayName, TraceLevel.Error);
                }
            }
        }

        private void OnDatabaseClosing(object sender, EventArgs e)
        {
            try
            {
                //Reset tab inserted
                groupsShown = false;
                // Clearing the flags lets views of the next opened database receive tabs again.
                companiesShown = false;
                contactsShown = false;
                oppsShown = false;

                // Undoes both hookLayout subscriptions made in OnDatabaseChanged.
                actApplication.ViewLoaded -= new ViewEventHandler(hookLayout);

                actApplication.State.Layout.OnLayoutFinish -= new ActApplicationState.LayoutChangeHandler(hookLayout);

                // hookLayout removes this handler before adding it on each matching view load, so
                // it is subscribed once and one removal here is enough.
                actApplication.OnActivePanelChange -= new ActivePanelChange(hookEmbeddedForm);

                // This stays null if no database with a descriptor was ever opened.
                if (sqlFunctions != null)
                {
                    sqlFunctions.Disconnect();
                }

                logger.CloseLog();

            }
            catch (Exception ex)
            {
                if (TraceSwitch.TraceError)
                {
                    Trace.WriteLine(Utils.Error.getExceptionData(ex.Message, ex.StackTrace), TraceSwitch.DisplayName, TraceLevel.Error);
                }
            }
        }


        /// <summary>
        /// View-load handler. It compares the loaded form's name with the four detail-view names,
        /// and only the first match is acted on.
        /// </summary>
        private void hookLayout(object sender, ViewEventArgs form)
        {
            if (!this.entitiesReady)
            {
                return;
            }

            string fn = Utils.getFormName(Utils.getForm(form));

            if (Utils.compareString(fn, ACTTable.ContactDetailView))
            {
                // A tab is added only when the name matches, the form has the detail-view
                // interface, and no tab of this kind is shown yet.
                if (Utils.getForm(form) is IContactDetailView && !contactsShown)
                {
                    insertContactsTab();
                }
                // This runs even when the tab is already shown, so the panel-change handler is in
                // place whenever any detail view of the four kinds has loaded.
                actApplication.OnActivePanelChange -= new ActivePanelChange(hookEmbeddedForm);
                actApplication.OnActivePanelChange += new ActivePanelChange(hookEmbeddedForm);
            }
            else if (Utils.compareString(fn, ACTTable.CompanyDetailView))
            {
                if (Utils.getForm(form) is ICompanyDetailView && !companiesShown)
                {
                    insertCompaniesTab();
                }
                actApplication.OnActivePanelChange -= new ActivePanelChange(hookEmbeddedForm);
                actApplication.OnActivePanelChange += new ActivePanelChange(hookEmbeddedForm);
            }
            else if (Utils.compareString(fn, ACTTable.GroupDetailView))
            {
                if (Utils.getForm(form) is IGroupDetailView && !groupsShown)
                {
                    insertGroupsTab();
                }
                actApplication.OnActivePanelChange -= new ActivePanelChange(hookEmbeddedForm);
                actApplication.OnActivePanelChange += new ActivePanelChange(hookEmbeddedForm);
            }
            else if (Utils.compareString(fn, ACTTable.OpportunityDetailView))
            {
                if (Utils.getForm(form) is IOpportunityDetailView && !oppsShown)
                {
                    insertOppsTab();
                }
                actApplication.OnActivePanelChange -= new ActivePanelChange(hookEmbeddedForm);
                actApplication.OnActivePanelChange += new ActivePanelChange(hookEmbeddedForm);
            }
        }

        /// <summary>
        /// Layout-finish handler. It does not check entitiesReady, and a layout type matches at
        /// most one branch. For example, a Groups layout with groupsShown false calls
        /// insertGroupsTab; if the active view is not a group detail view, the flag stays false and
        /// the next event tries again.
        /// </summary>
        private void hookLayout(LayoutFileInfo info)
        {
           
            if ((info.layoutType == LayoutType.Groups) && !groupsShown)
            { 
                insertGroupsTab();
            }
            if ((info.layoutType == LayoutType.Companies) && !companiesShown)
            {
                insertCompaniesTab();
            }
            if ((info.layoutType == LayoutType.Contacts) && !contactsShown)
            {  
                insertContactsTab();
            }
            if ((info.layoutType == LayoutType.Opportunities) && !oppsShown)
            {  
                insertOppsTab();
            }
        }

        /// <summary>
        /// Panel-change handler that checks groups, companies, contacts and opportunities in that
        /// order. The first match clears tabsPending, so the later checks fail and each call
        /// inserts at most one tab.
        /// </summary>
        private void hookEmbeddedForm(string str)
        {
            if (tabsPending && Utils.compareString(str, ACTTable.GroupView))
            {
                tabsPending = false;
                insertGroupsTab();
            }

            if (tabsPending && Utils.compareString(str, ACTTable.CompanyView))
            {
                tabsPending = false;
                insertCompaniesTab();
            }

            if (tabsPending && Utils.compareString(str, ACTTable.ContactView))
            {
                tabsPending = false;
                insertContactsTab();
            }

            if (tabsPending && Utils.compareString(str, ACTTable.OpportunityView))
            {
                tabsPending = false;
                insertOppsTab();
            }
        }

        private void insertGroupsTab()
        {
            if (actApplication != null)
            {
                // The as cast yields null when the active view is not a group tabbed form, and the
                // is test is false for null, so nothing is added in that case.
                IGroupTabbedForm form = actApplication.State.ActiveView as IGroupTabbedForm;
                if (form is IGroupDetailView)
                {
                    // Create a new tabpage.
                    TabPage tabPage = new TabPage(Resource.TabCaption);
                    // Create controls and add to form here
                    groupsTab = new OutlookDropTabGroups(actApplication, subEntityManager, actPluginHelper);
                    
                    groupsTab.Dock = System.Windows.Forms.DockStyle.Fill;
                    tabPage.Controls.Add(groupsTab);
                    form.AddPersonalTab(tabPage);
                    // The flag is set only after AddPersonalTab returns. If any step throws, it
                    // stays false and a later event retries.
                    groupsShown = true;
                }
            }
        }

        private void insertOppsTab()
        {
            if (actApplication != null)
            {
                // Same steps as insertGroupsTab, applied to opportunity views and oppsShown.
                IOpportunityTabbedForm form = actApplication.State.ActiveView as IOpportunityTabbedForm;
                if (form is IOpportunityDetailView)
                {
                    // Create a new tabpage.
                    TabPage tabPage = new TabPage(Resource.TabCaption);
                    // Create controls and add to form here
                    oppsTab = new OutlookDropTabOpps(actApplication, subEntityManager, actPluginHelper);
                    oppsTab.Dock = System.Windows.Forms.DockStyle.Fill;
                    tabPage.Controls.Add(oppsTab);
                    form.AddPersonalTab(tabPage);
                    oppsShown = true;
                }
            }
        }

        private void insertCompaniesTab()
        {

            if (actApplication != null)
            {
                // Same steps as insertGroupsTab, applied to company views and companiesShown.
                ICompanyTabbedForm form = actApplication.State.ActiveView as ICompanyTabbedForm;
                if (form is ICompanyDetailView)
                {
                    // Create a new tabpage.
                    TabPage tabPage = new TabPage(Resource.TabCaption);
                    // Create controls and add to form here
                    companiesTab = new OutlookDropTabCompanies(actApplication, subEntityManager, actPluginHelper);
                    companiesTab.Dock = System.Windows.Forms.DockStyle.Fill;
                    tabPage.Controls.Add(companiesTab);
                    form.AddPersonalTab(tabPage);
                    companiesShown = true;
                }
            }
        }

        private void insertContactsTab()
        {
            
            if (actApplication != null)
            {
                // Same steps as insertGroupsTab, applied to contact views and contactsShown.
                IContactTabbedForm form = actApplication.State.ActiveView as IContactTabbedForm;
                if (form is IContactDetailView)
                {
                    // Create a new tabpage.
                    TabPage tabPage = new TabPage(Resource.TabCaption);
                    // Create controls and add to form here
                    contactsTab = new OutlookDropTabContacts(actApplication, subEntityManager, actPluginHelper);
                    contactsTab.Dock = System.Windows.Forms.DockStyle.Fill;
                    tabPage.Controls.Add(contactsTab);
                    form.AddPersonalTab(tabPage);
                    contactsShown = true;
                }
            }
        }

        internal Hashtable GetEntityTable()
        {
            // Called from OnDatabaseChanged after subEntityManager is assigned for the current
            // database.
            return CustomEntityFieldnames.GetCustomEntityFields(subEntityManager);
        }

        private CommandLoader getCmdLoader()
        {
            Personal personal = actApplication.Databases.Current.Lookups.personal;

            // Reads the instance field recordManager, public or not, from the personal lookup by
            // reflection. If no field has that name, GetField returns null and GetValue throws.
            object recordManager = personal.GetType().GetField("recordManager", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(personal);

            // A second reflective read takes the _cmds field from the record manager object found
            // above.
            object cmds = recordManager.GetType().GetField("_cmds", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(recordManager);
            // The as cast returns null if _cmds holds some other type, and createSQLFunctions then
            // dereferences the result.
            return cmds as CommandLoader;
        }
    }
}
