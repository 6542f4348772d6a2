// The 2013 edition's record tabs, each built directly with the stand-in Act! application, as the plug-in builds them
// once a detail view loads.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.UI;
using Act.UI.LayoutDesigner;
using DeployLX.Licensing.v5;
using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Controls;
using RENROZA.OutlookDrop.SQL;
using Xunit;

namespace OutlookDrop.Tests
{
    public class TabTests : IDisposable
    {
        private readonly string home = Path.Combine(Path.GetTempPath(), "TabTests-" + Guid.NewGuid().ToString("N"));
        private readonly ActFramework fw;
        private readonly ActApplication app;
        private readonly ACTPluginHelper helper = new ACTPluginHelper { Logger = new Logger(), SecureLicense = SecureLicenseManager.Unlicensed,
            htCustomEntityFields = new Hashtable(), SQLFunctions = new SQLFunctions() };

        public TabTests()
        {
            Global.Settings.DataServerPhysicalHome = home;
            fw = new ActFramework();
            app = new ActApplication(fw);
            app.OpenDatabase("Tabs", "Tester");
        }

        public void Dispose()
        {
            helper.Logger.CloseLog();
            Directory.Delete(home, true);
        }

        /// <summary>Builds the tab as the plug-in does; returns how its constructor stops.</summary>
        private ArgumentException Create(string tab)
        {
            CustomSubEntityManager<CSE_CLASS> manager = fw.CustomEntities.GetSubEntityManager<CSE_CLASS>(fw.CustomEntities.Add(EntityNames.ENTITY_OutlookDrop,
                EntityNames.ENTITY_OutlookDrop, ParentEntity.Contact | ParentEntity.Company | ParentEntity.Group | ParentEntity.Opportunity, true));
            return Assert.Throws<ArgumentException>(() =>
            {
                if (tab == "Contacts") new OutlookDropTabContacts(app, manager, helper);
                if (tab == "Companies") new OutlookDropTabCompanies(app, manager, helper);
                if (tab == "Groups") new OutlookDropTabGroups(app, manager, helper);
                if (tab == "Opps") new OutlookDropTabOpps(app, manager, helper);
            });
        }

        /// <summary>The handler the tab hooked on the host's event before its constructor stopped.</summary>
        private static Delegate Hooked(object host, string name)
        {
            return (Delegate)host.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host);
        }

        // Each tab prepares its attachment folder (the Contacts tab "Attach", the others Lookup(181) after the hidden
        // separator Lookup(170)), then types two grid columns with Type.GetType(StringTable.Lookup(185)). That type name
        // is a hidden string, so the type is null and DataColumn refuses it: every tab stops in its constructor, before
        // it can list, take a drop, open or remove an item, show Preferences or build its tree.
        [Theory]
        [InlineData("Contacts")]
        [InlineData("Companies")]
        [InlineData("Groups")]
        [InlineData("Opps")]
        public void Tab_PreparesItsFolder_ThenStopsAtTheHiddenColumnType(string tab)
        {
            ArgumentException stop = Create(tab);

            Assert.Contains("set_DataType", stop.StackTrace);
            string files = fw.Database.SupplementalFilesFolder.FullName;
            Assert.True(Directory.Exists(tab == "Contacts" ? Path.Combine(files, "Attach") : files + a.StringTable.Lookup(170) + a.StringTable.Lookup(181)));
        }

        // The layout handlers a tab hooked before it stopped still run. A layout of the tab's kind going disposes the
        // grid and its view; the next layout coming creates them anew, so the tab has a live grid again.
        [Theory]
        [InlineData("Contacts", "AfterLayoutChange", "BeforeLayoutChange", LayoutType.Contact, "ContactGrid", "ContactGridView")]
        [InlineData("Companies", "LayoutUnloaded", "LayoutLoaded", LayoutType.Company, "DetailGrid", "DetailGridView")]
        [InlineData("Groups", "LayoutUnloaded", "LayoutLoaded", LayoutType.Group, "AttachmentGrid", "AttachmentView")]
        [InlineData("Opps", "LayoutChanging", "LayoutChanged", LayoutType.Details, "OpportunityGrid", "OpportunityGridView")]
        public void Tab_LayoutGoneAndLoaded_HasALiveGridAgain(string tab, string going, string coming, LayoutType type, string grid, string view)
        {
            Create(tab);
            object control = Hooked(app.ApplicationState, going).Target;
            Func<string, object> field = name => control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
            object oldView = field(view);

            Hooked(app.ApplicationState, going).DynamicInvoke(new LayoutFileInfo(type));
            Hooked(app.ApplicationState, coming).DynamicInvoke(new LayoutFileInfo(type));

            Assert.False(((Control)field(grid)).IsDisposed);
            Assert.NotSame(oldView, field(view));
        }

        // The Companies tab hooks the current company at each layout change; with no company current it hooks none.
        [Fact]
        public void Companies_LayoutChangeWithoutCurrentCompany_DoesNotFail()
        {
            Create("Companies");

            Hooked(app, "LayoutChanged").DynamicInvoke(app, EventArgs.Empty);
        }
    }
}
