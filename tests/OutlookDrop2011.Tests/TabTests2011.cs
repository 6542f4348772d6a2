// The 2011 edition's record tabs, each built directly with the stand-in Act! application and put on its detail view,
// as the plug-in does once a view loads.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Opportunities;
using Act.Shared.Collections;
using Act.UI;
using Act.UI.LayoutDesigner;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;
using OleDrag;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Controls;
using RENROZA.OutlookDrop.Forms;
using Xunit;

namespace OutlookDrop.Tests
{
    public class TabTests2011
    {
        /// <summary>A Contacts or Opportunities tab on its view, with the current record set.</summary>
        private sealed class Tab
        {
            internal Host2011 Host;
            internal GridControl Grid;
            internal GridView View;
            internal SimpleButton Delete, Prefs;
            /// <summary>
            /// These names differ between the two kinds. Id is the grid column holding the row's
            /// GUID, Path the entity field with the saved file path, and Name the grid column
            /// showing the file name.
            /// </summary>
            internal string Id, Path, Name;

            internal Tab(string kind)
            {
                // Each Tab opens a new database with the entity already set up, so rows and files
                // from one test never reach another.
                Host = new Host2011();
                if (kind == "Contacts")
                {
                    // One entity row is first attached to another record, so the drop test can
                    // check that the tab lists only the current record's items.
                    Contact other = Host.Fw.AddContact("Other");
                    Host.Manager.CreateCustomEntity(other).Update();
                    Host.App.ApplicationState.CurrentContact = Host.Fw.AddContact("Ann");
                    OutlookDropTabContacts tab = new OutlookDropTabContacts(Host.App, Host.Manager, Host.Helper);
                    Host.Show(new ContactDetailView(), tab);
                    // On the Contacts tab, the button that opens Preferences is the field named
                    // addButton.
                    Grid = tab.contactGrid; View = tab.contactGridView; Delete = tab.deleteButton; Prefs = tab.addButton;
                    Id = "Ordinal"; Path = "AttachmentSpecKey"; Name = "Name";
                }
                else
                {
                    Opportunity other = Host.Fw.AddOpportunity("Other");
                    Host.Manager.CreateCustomEntity(other).Update();
                    Host.App.ApplicationState.CurrentOpportunity = Host.Fw.AddOpportunity("Deal");
                    OutlookDropTabOpps tab = new OutlookDropTabOpps(Host.App, Host.Manager, Host.Helper);
                    Host.Show(new OpportunityDetailView(), tab);
                    Grid = tab.FilesGrid; View = tab.FilesGridView; Delete = tab.DeleteButton; Prefs = tab.PreferencesButton;
                    Id = "OPP_ID"; Path = "OD_T_ATTACH"; Name = "OD_D_FUB";
                }
            }

            /// <summary>Drops the files as Outlook items; each is saved and listed.</summary>
            internal void DropItems(params string[] paths)
            {
                // OutlookDragData built from paths presents the files as Outlook items, and the
                // assertion fails if the grid refuses the drop.
                Assert.True(Host2011.Drop(Grid, new OutlookDragData(paths)));
            }

            /// <summary>The saved file path of each listed item.</summary>
            internal string[] StoredPaths()
            {
                // Each row's GUID from the Id column is looked up through the manager, and its
                // Path field is read as the stored path. Rows come back in grid order, so callers
                // sort when order matters.
                return Enumerable.Range(0, View.DataRowCount)
                    .Select(i => Host.Manager.GetCustomEntities(null, new[] { new Guid(View.GetRowCellValue(i, Id).ToString()) })[0])
                    .Select(row => (string)row.Fields[Path, FieldNameType.Expression]).ToArray();
            }
        }

        [Theory]
        [InlineData("Contacts")]
        [InlineData("Opportunities")]
        public void Drop_SavesFileAndEmail_AndListsThemForTheRecordOnly(string kind)
        {
            Tab tab = new Tab(kind);
            using (tab.Host)
            {
                string file = Host2011.File("notes.txt", "text");
                string mail = Host2011.File("mail.msg", "message");

                // A plain file drop is expected to be refused, leaving the Outlook-item format as
                // the one accepted.
                Assert.False(Host2011.Drop(tab.Grid, OutlookDragData.FileDrop(file)));
                tab.DropItems(file, mail);

                // Names are sorted before comparing, and the row attached to the other record must
                // not appear among them.
                Assert.Equal(new[] { "mail.msg", "notes.txt" }, Enumerable.Range(0, tab.View.DataRowCount).Select(i => tab.View.GetRowCellValue(i, tab.Name)).OrderBy(n => n));
                string[] stored = tab.StoredPaths();
                Assert.Equal(new[] { "mail.msg", "notes.txt" }, stored.Select(Path.GetFileName).OrderBy(n => n));
                // The stored .msg file is read back to check that it holds the dropped content.
                Assert.Equal("message", File.ReadAllText(stored.Single(p => p.EndsWith(".msg"))));
            }
        }

        [Theory]
        [InlineData("Contacts")]
        [InlineData("Opportunities")]
        public void Drop_OfAFileNamedAsAnEarlierOne_KeepsBothFiles(string kind)
        {
            Tab tab = new Tab(kind);
            using (tab.Host)
            {
                tab.DropItems(Host2011.File("same.msg", "first"));
                // Both sources are named same.msg but sit in different folders. Reading both
                // contents back requires two distinct stored files.
                tab.DropItems(Host2011.File("same.msg", "second"));

                Assert.Equal(new[] { "first", "second" }, tab.StoredPaths().Select(File.ReadAllText).OrderBy(t => t));
            }
        }

        [Theory]
        [InlineData("Contacts")]
        [InlineData("Opportunities")]
        public void DoubleClick_OpensTheFocusedItem(string kind)
        {
            Tab tab = new Tab(kind);
            using (tab.Host)
            {
                // The dropped script creates this file with touch, so the file's existence shows
                // that the stored item was run.
                string opened = Path.Combine(Path.GetTempPath(), "opened-" + Guid.NewGuid().ToString("N"));
                tab.DropItems(Host2011.File("open.sh", "#!/bin/sh\ntouch '" + opened + "'\n"));
                string stored = (string)tab.Host.Manager.GetCustomEntities(null, new[] { new Guid(tab.View.GetFocusedRowCellValue(tab.Id).ToString()) })[0]
                    .Fields[tab.Path, FieldNameType.Expression];
                // The stored path has '\' separators (MONO_IOMAP maps them); chmod gets it with '/'.
                Process.Start(new ProcessStartInfo("chmod", "+x \"" + stored.Replace('\\', '/') + "\"") { UseShellExecute = false }).WaitForExit();

                // RaiseDoubleClick acts on the focused row, which the test has already read as the
                // single dropped item.
                tab.View.RaiseDoubleClick();

                // Opening can finish after RaiseDoubleClick returns, so the test polls up to 50
                // times at 100 ms, five seconds in all.
                for (int i = 0; i < 50 && !File.Exists(opened); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.True(File.Exists(opened));
            }
        }

        [Theory]
        [InlineData("Contacts")]
        [InlineData("Opportunities")]
        public void Delete_RemovesTheFocusedItemOnlyWhenConfirmed(string kind)
        {
            Tab tab = new Tab(kind);
            using (tab.Host)
            {
                tab.DropItems(Host2011.File("a.txt", "a"), Host2011.File("b.txt", "b"));

                // Answering No must leave both rows. Each Run clears Dialogs.Seen, so the single
                // form counted afterwards is the one answered Yes.
                Dialogs.Run(() => tab.Delete.PerformClick(), f => Dialogs.Click(f, "No"));
                Assert.Equal(2, tab.View.DataRowCount);
                Dialogs.Run(() => tab.Delete.PerformClick(), f => Dialogs.Click(f, "Yes"));

                Assert.Single(Dialogs.Seen);
                Assert.Equal(1, tab.View.DataRowCount);
                // After the deletion two entities remain: the row attached to the other record and
                // the undeleted dropped item, from three before.
                Assert.Equal(2, tab.Host.Manager.GetCustomEntities(null, (SortCriteria[])null).Count);
            }
        }

        // The dialog opens and its OK is taken, but the check boxes are tagged with hidden strings (Get(458) ...), and the
        // registry helpers store only controls tagged CHECKEDIT: no setting reaches the registry.
        [Theory]
        [InlineData("Contacts")]
        [InlineData("Opportunities")]
        public void Preferences_OpensTheDialog_WhoseHiddenTagsStoreNothing(string kind)
        {
            Tab tab = new Tab(kind);
            using (tab.Host)
            {
                Preferences_ACT shown = null;
                // The answer returns false for any form other than Preferences_ACT, so such a form
                // would be cancelled by Dialogs after three seconds. The check box is set before
                // OK is clicked by its button text.
                Dialogs.Run(() => tab.Prefs.PerformClick(), f =>
                {
                    shown = f as Preferences_ACT;
                    if (shown == null) return false;
                    shown.OptionCheck1.Checked = true;
                    return Dialogs.Click(f, shown.OkButton.Text);
                });

                Assert.Equal(DialogResult.OK, shown.DialogResult);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AppInfo.RegPath))
                    Assert.Null(key.GetValue(shown.OptionCheck1.Tag.ToString()));
            }
        }

        // Both tabs prepare their data folder, then type two grid columns with Type.GetType(ResourceStrings.Get(105)):
        // the type name is a hidden string, so the type is null and DataColumn refuses it. The tabs stop in their
        // constructors, before their tree, grid, drop, open, remove, Preferences or tree menu actions can run.
        [Theory]
        [InlineData("Companies")]
        [InlineData("Groups")]
        public void CompaniesAndGroups_StopInTheConstructorAtTheHiddenColumnType(string kind)
        {
            using (Host2011 host = new Host2011())
            {
                // Besides the exception type, the stack trace must pass through set_DataType,
                // which pins the throw to the point where a column type is set.
                ArgumentException stop = Assert.Throws<ArgumentException>(() =>
                {
                    if (kind == "Companies") new OutlookDropTabCompanies(host.App, host.Manager, host.Helper);
                    else new OutlookDropTabGroups(host.App, host.Manager, host.Helper);
                });
                Assert.Contains("set_DataType", stop.StackTrace);
            }
        }

        // The layout handlers the tab hooked before it stopped still run: a layout of its kind going disposes the grid
        // and its view, and the next layout event creates them anew, so the tab has a live grid again.
        [Theory]
        [InlineData("Companies", "LayoutChange", "LayoutModified", LayoutType.Panel, "Grid", "GridView")]
        [InlineData("Groups", "LayoutLoading", "LayoutSaving", LayoutType.Group, "gridControl", "gridView")]
        public void CompaniesAndGroups_LayoutGoneAndBack_HaveALiveGridAgain(string kind, string going, string coming, LayoutType type, string grid, string view)
        {
            using (Host2011 host = new Host2011())
            {
                Assert.Throws<ArgumentException>(() =>
                {
                    if (kind == "Companies") new OutlookDropTabCompanies(host.App, host.Manager, host.Helper);
                    else new OutlookDropTabGroups(host.App, host.Manager, host.Helper);
                });
                // hooked reads a non-public delegate field of ActApplicationState by name. Its
                // Target is the tab that subscribed, reachable even though its constructor threw.
                Func<string, Delegate> hooked = name => (Delegate)typeof(ActApplicationState).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host.App.State);
                object tab = hooked(going).Target;
                Func<string, object> field = name => tab.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(tab);
                object oldView = field(view);

                // The event pairs differ by kind: for Companies, LayoutChange then LayoutModified
                // with a Panel layout; for Groups, LayoutLoading then LayoutSaving with a Group
                // layout.
                hooked(going).DynamicInvoke(new LayoutFileInfo(type));
                hooked(coming).DynamicInvoke(new LayoutFileInfo(type));

                Assert.False(((Control)field(grid)).IsDisposed);
                // The view object must differ from the one saved before the events, showing that
                // the grid and view were recreated rather than kept.
                Assert.NotSame(oldView, field(view));
            }
        }
    }
}
