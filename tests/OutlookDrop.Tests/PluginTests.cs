// The 2013 edition's plug-in entry (ACTPlugin) on the stand-in Act! application: the start, and the database and view
// handlers that run behind the licence.
using System;
using System.Reflection;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.UI;
using RENROZA.OutlookDrop;
using RENROZA.OutlookDrop.Common;
using Xunit;

namespace OutlookDrop.Tests
{
    public class PluginTests
    {
        [Fact]
        public void OnLoad_PassesTheVersionCheck_ShowsTheLicenceMessage_AndHooksNothing()
        {
            CoreCommonTests.RecordHostVersion("17.0");
            ActFramework fw = CoreACTTableTests.Open("Start", "Tester");
            fw.LogOff();
            ActApplication app = new ActApplication(fw);
            ACTPlugin plugin = new ACTPlugin();

            Dialogs.Run(() => plugin.OnLoad(app), f => Dialogs.Click(f, "OK"));

            Assert.Equal(new[] { AppInfo.AppnameShort + " [MessageBoxForm]" }, Dialogs.Seen);
            Assert.False(plugin.actPluginHelper.IsLicensed);
            ContactDetailView view = new ContactDetailView();
            Dialogs.Run(() => { app.OpenDatabase("Start", "Tester"); app.ShowView(view); });
            Assert.Empty(Dialogs.Seen);
            Assert.Null(plugin.actApplication);
            Assert.Empty(view.Tabs.TabPages);
        }

        // What OnLoad sets up once the licence is valid, done here directly: the helper, the logger, the application and
        // the two database handlers.
        private static ACTPlugin Licensed(ActApplication app)
        {
            ACTPlugin plugin = new ACTPlugin { actApplication = app, logger = new Logger(), actPluginHelper = new ACTPluginHelper { IsLicensed = true } };
            plugin.actPluginHelper.Logger = plugin.logger;
            app.OnDatabaseChanged += Handler(plugin, "OnDatabaseChanged");
            app.OnDatabaseClosing += Handler(plugin, "OnDatabaseClosing");
            return plugin;
        }

        private static EventHandler Handler(ACTPlugin plugin, string name)
        {
            MethodInfo method = typeof(ACTPlugin).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(object), typeof(EventArgs) }, null);
            return (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), plugin, method);
        }

        // The tab is built by OutlookDropTabContacts, whose constructor stops at the hidden column type
        // (Type.GetType(StringTable.Lookup(185)), see TabTests): the insert is reached but no page is added.
        [Fact]
        public void DatabaseOpen_HooksTheDetailView_InsertsOncePerDatabase_AndCloseResets()
        {
            ActFramework fw = CoreACTTableTests.Open("Hooked", "Tester");
            fw.LogOff();
            fw.CustomEntities.Add(EntityNames.ENTITY_OutlookDrop, "Drops", ParentEntity.Contact, true);
            ActApplication app = new ActApplication(fw);
            ACTPlugin plugin = Licensed(app);
            ContactDetailView view = new ContactDetailView();

            app.OpenDatabase("Hooked", "Tester");
            Assert.NotNull(plugin.subEntityManager);
            Assert.NotNull(plugin.actPluginHelper.SQLFunctions.Connection);
            Assert.NotNull(plugin.actPluginHelper.htCustomEntityFields);

            app.ShowView(new ActDetailView());
            ArgumentException stop = Assert.Throws<ArgumentException>(() => app.ShowView(view));
            Assert.Contains("set_DataType", stop.StackTrace);
            Assert.Empty(view.Tabs.TabPages);
            Assert.False(plugin.contactsShown);

            plugin.contactsShown = true;
            app.ShowView(view);
            app.CloseDatabase();
            Assert.False(plugin.contactsShown);
            app.ShowView(view);
            Assert.Empty(view.Tabs.TabPages);
        }
    }
}
