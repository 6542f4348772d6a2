// The 2011 edition's record tabs, each built directly with the stand-in Act! application and put on its detail view,
// as the plug-in does once a view loads.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Opportunities;
using Act.UI;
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
        /// <summary>A Contacts or Opportunities tab on its view, with the current record set; the table has both tabs' sort fields.</summary>
        private sealed class Tab
        {
            internal Host2011 Host;
            internal GridControl Grid;
            internal GridView View;
            internal SimpleButton Delete, Prefs;
            internal string Id, Path;

            internal Tab(string kind)
            {
                Host = new Host2011("FileName", "OD_D_FUB");
                if (kind == "Contacts")
                {
                    Contact other = Host.Fw.AddContact("Other");
                    Host.Manager.CreateCustomEntity(other).Update();
                    Host.App.ApplicationState.CurrentContact = Host.Fw.AddContact("Ann");
                    OutlookDropTabContacts tab = new OutlookDropTabContacts(Host.App, Host.Manager, Host.Helper);
                    Host.Show(new ContactDetailView(), tab);
                    Grid = tab.contactGrid; View = tab.contactGridView; Delete = tab.deleteButton; Prefs = tab.addButton;
                    Id = "Ordinal"; Path = "AttachmentSpecKey";
                }
                else
                {
                    Opportunity other = Host.Fw.AddOpportunity("Other");
                    Host.Manager.CreateCustomEntity(other).Update();
                    Host.App.ApplicationState.CurrentOpportunity = Host.Fw.AddOpportunity("Deal");
                    OutlookDropTabOpps tab = new OutlookDropTabOpps(Host.App, Host.Manager, Host.Helper);
                    Host.Show(new OpportunityDetailView(), tab);
                    Grid = tab.FilesGrid; View = tab.FilesGridView; Delete = tab.DeleteButton; Prefs = tab.PreferencesButton;
                    Id = "OPP_ID"; Path = "OD_T_ATTACH";
                }
            }

            /// <summary>Drops the files as Outlook items; each is saved and listed.</summary>
            internal void DropItems(params string[] paths)
            {
                Assert.True(Host2011.Drop(Grid, new OutlookDragData(paths)));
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

                Assert.False(Host2011.Drop(tab.Grid, OutlookDragData.FileDrop(file)));
                tab.DropItems(file, mail);

                Assert.Equal(2, tab.View.DataRowCount);
                string[] stored = Enumerable.Range(0, 2)
                    .Select(i => tab.Host.Manager.GetCustomEntities(null, new[] { new Guid(tab.View.GetRowCellValue(i, tab.Id).ToString()) })[0])
                    .Select(row => (string)row.Fields[tab.Path, FieldNameType.Expression]).ToArray();
                Assert.Equal(new[] { "mail.msg", "notes.txt" }, stored.Select(Path.GetFileName).OrderBy(n => n));
                Assert.Equal("message", File.ReadAllText(stored.Single(p => p.EndsWith(".msg"))));
            }
        }
    }
}
