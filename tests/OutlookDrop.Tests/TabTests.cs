// The 2013 edition's record tabs, each built directly with the stand-in Act! application, as the plug-in builds them
// once a detail view loads.
using System;
using System.Collections;
using System.IO;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.UI;
using DeployLX.Licensing.v5;
using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Controls;
using RENROZA.OutlookDrop.SQL;
using Xunit;

namespace OutlookDrop.Tests
{
    public class TabTests
    {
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
            string home = Path.Combine(Path.GetTempPath(), "TabTests-" + Guid.NewGuid().ToString("N"));
            Global.Settings.DataServerPhysicalHome = home;
            ActFramework fw = new ActFramework();
            ActApplication app = new ActApplication(fw);
            app.OpenDatabase("Tabs", "Tester");
            CustomSubEntityManager<CSE_CLASS> manager = fw.CustomEntities.GetSubEntityManager<CSE_CLASS>(fw.CustomEntities.Add(EntityNames.ENTITY_OutlookDrop,
                EntityNames.ENTITY_OutlookDrop, ParentEntity.Contact | ParentEntity.Company | ParentEntity.Group | ParentEntity.Opportunity, true));
            ACTPluginHelper helper = new ACTPluginHelper { Logger = new Logger(), SecureLicense = SecureLicenseManager.Unlicensed,
                htCustomEntityFields = new Hashtable(), SQLFunctions = new SQLFunctions() };

            try
            {
                ArgumentException stop = Assert.Throws<ArgumentException>(() =>
                {
                    if (tab == "Contacts") new OutlookDropTabContacts(app, manager, helper);
                    if (tab == "Companies") new OutlookDropTabCompanies(app, manager, helper);
                    if (tab == "Groups") new OutlookDropTabGroups(app, manager, helper);
                    if (tab == "Opps") new OutlookDropTabOpps(app, manager, helper);
                });

                Assert.Contains("set_DataType", stop.StackTrace);
                string files = fw.Database.SupplementalFilesFolder.FullName;
                Assert.True(Directory.Exists(tab == "Contacts" ? Path.Combine(files, "Attach") : files + a.StringTable.Lookup(170) + a.StringTable.Lookup(181)));
            }
            finally
            {
                helper.Logger.CloseLog();
                Directory.Delete(home, true);
            }
        }
    }
}
