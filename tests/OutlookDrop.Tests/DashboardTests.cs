// The dashboard's jobs, on the stand-in Act! application. The licence stand-in refuses, so the plug-in in the host's shared
// objects gets a helper made here, as ACTPlugin.OnLoad would make it for a licensed user.
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.ComponentModel.Core.Dashboard;
using Act.Framework.CustomEntities;
using Act.UI;
using DeployLX.Licensing.v5;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using RENROZA.OutlookDrop;
using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Dashboard;
using RENROZA.OutlookDrop.Forms;
using RENROZA.OutlookDrop.SQL;
using Xunit;

namespace OutlookDrop.Tests
{
    /// <summary>
    /// Every test gets its own framework with the Demo database open, the OutlookDrop entity, a
    /// host window and a temp folder; Connect places a dashboard on the window, Row stores records
    /// and Show binds them to the grid, and Dispose removes the window and the folder.
    /// </summary>
    public class DashboardTests : IDisposable
    {
        readonly ActFramework fw = new ActFramework();
        readonly ActApplication app;
        readonly Form window = new Form();
        /// <summary>
        /// A fresh GUID per instance keeps each test's files apart; Dispose deletes the folder with
        /// everything in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "dash-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The entity is added before any dashboard uses EntityManager, and Remember resets all
        /// four settings to false, so each test starts from the same stored state.
        /// </summary>
        public DashboardTests()
        {
            app = new ActApplication(fw);
            app.OpenDatabase("Demo", "Chris");
            fw.CustomEntities.Add(EntityNames.ENTITY_OutlookDrop, "Outlook Drop", ParentEntity.Contact, true);
            Directory.CreateDirectory(dir);
            Remember(false, false, false, false);
        }

        public void Dispose()
        {
            // Disposing the window also disposes every dashboard added to its controls.
            window.Dispose();
            Directory.Delete(dir, true);
        }

        // The check box settings (their Tags) under the app's registry key.
        static void Remember(bool names, bool contacts, bool notes, bool tasks)
        {
            // CreateSubKey opens the key or makes it again, for example after a test deletes the
            // tree; each bool is stored as its ToString text, "True" or "False".
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(AppInfo.RegPath))
            {
                key.SetValue("ShowNames", names.ToString());
                key.SetValue("ShowContacts", contacts.ToString());
                key.SetValue("ShowNotes", notes.ToString());
                key.SetValue("ShowTasks", tasks.ToString());
            }
        }

        // A dashboard on a window, handed its component; the host raises Connected (answering any message it shows).
        Dashboard_OutlookDrop Connect(bool licensed = true)
        {
            // The connection is only built from the framework's connection string here and is not
            // opened.
            ACTPluginHelper helper = new ACTPluginHelper
            {
                IsLicensed = licensed,
                SecureLicense = SecureLicenseManager.Unlicensed,
                SQLFunctions = new SQLFunctions { Connection = new SqlConnection(fw.ConnectionString) },
            };
            // The plug-in is added only when none is shared yet, so a second Connect in the same
            // test reuses the first helper, and its licensed argument then has no effect.
            if (app.SharedObjects.Count == 0)
                app.SharedObjects.Add(new ACTPlugin { actPluginHelper = helper });
            Dashboard_OutlookDrop dash = new Dashboard_OutlookDrop();
            window.Controls.Add(dash);
            // The window is shown before the component is set, so the dashboard sits on a visible
            // form when Connected is raised.
            window.Show();
            dash.FrameworkComponent = new ActFrameworkDashboardComponent(app);
            // Any dialog raised while connecting is closed with OK and recorded in Dialogs.Seen
            // for the test to inspect.
            Dialogs.Run(() => dash.FrameworkComponent.RaiseConnected(), f => Dialogs.Close(f, DialogResult.OK));
            return dash;
        }

        // A stored row of the OutlookDrop entity under a contact.
        CSE_CLASS Row(Dashboard_OutlookDrop dash, string carrier, string path)
        {
            // Each row gets its own new contact as parent; Update stores it so that
            // GetCustomEntities and the dashboard's handlers can find it by ID.
            CSE_CLASS row = dash.EntityManager.CreateCustomEntity(fw.AddContact("Client " + carrier));
            row.Fields["carrierExists", FieldNameType.DisplayName] = carrier;
            row.Fields["fromEmail", FieldNameType.DisplayName] = path;
            row.Update();
            return row;
        }

        // Binds rows to the grid as fillGrid does with a query's result (the columns formStats returns).
        static void Show(Dashboard_OutlookDrop dash, params CSE_CLASS[] rows)
        {
            // The values are added by position: RowID, InsuranceOrResidence "Residence", IsNew
            // "0", WebObjectID null, carrierExists, six nulls from fromEmail to closingID, then
            // uid counting 1, 2 and so on as rows are added; the path given to Row stays only on
            // the stored record.
            DataTable table = new DataTable();
            table.Columns.Add("RowID", typeof(Guid));
            foreach (string name in new[] { "InsuranceOrResidence", "IsNew", "WebObjectID", "carrierExists", "fromEmail", "builderName", "receivedFrom", "clientName", "lastReceived", "closingID" })
                table.Columns.Add(name);
            table.Columns.Add("uid", typeof(int));
            foreach (CSE_CLASS row in rows)
                table.Rows.Add(row.ID, "Residence", "0", null, row.Fields["carrierExists", FieldNameType.DisplayName], null, null, null, null, null, null, table.Rows.Count + 1);
            // Both Data and the grid's source are set to the same table, as fillGrid leaves them
            // after a load.
            dash.Data = table;
            dash.Grid.DataSource = table;
        }

        /// <summary>
        /// With ShowNames stored as "True", connecting starts a load whose query fails on the
        /// helper's connection: the dashboard is still ready, exactly one message is seen, with a
        /// caption starting with the short app name, and the grid stays unbound.
        /// </summary>
        [Fact]
        public void LoadRows_RunsTheQueryOnTheHelpersConnection_AndShowsItsError()
        {
            Remember(true, false, false, false);

            Dashboard_OutlookDrop dash = Connect();

            Assert.True(dash.IsReady);
            Assert.Contains(AppInfo.AppnameShort + " [", Dialogs.Seen.Single());
            Assert.Null(dash.Grid.DataSource);
        }

        /// <summary>
        /// An unlicensed helper leaves the dashboard not ready, and the next Display event disposes
        /// it.
        /// </summary>
        [Fact]
        public void WithoutALicensedHelper_ThePanelStaysInertAndDisposesOnDisplay()
        {
            Dashboard_OutlookDrop dash = Connect(licensed: false);

            Assert.False(dash.IsReady);
            dash.FrameworkComponent.RaiseDisplay();
            Assert.True(dash.IsDisposed);
        }

        [Fact]
        public void CheckBoxes_AreRememberedAcrossAReload()
        {
            // Deleting the whole tree removes the values the constructor stored, so the second
            // dashboard can learn the setting only from what the first one wrote; false keeps this
            // quiet if the key is absent.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(AppInfo.RegPath, false);
            Dashboard_OutlookDrop first = Connect();
            // Checking the box stores the choice and starts a load whose error message is closed
            // here.
            Dialogs.Run(() => first.ResidenceCheck.Checked = true, f => Dialogs.Close(f, DialogResult.OK));
            Assert.Single(Dialogs.Seen); // the load it started ended in its error message

            Dashboard_OutlookDrop second = Connect();

            Assert.True(second.ResidenceCheck.Checked);
            Assert.True(second.ShowResidence);
            Assert.False(second.InsuranceCheck.Checked);
        }

        [Fact]
        public void Delete_RemovesTheSelectedRowsRecord_AfterYes()
        {
            Dashboard_OutlookDrop dash = Connect();
            CSE_CLASS keep = Row(dash, "Ann", ""), drop = Row(dash, "Bob", "");
            Show(dash, keep, drop);
            // Handle 1 is the second bound row, the "Bob" record, so only that one should be
            // deleted.
            dash.DataView.FocusedRowHandle = 1;

            // Answering No must leave both records; only Yes removes the focused one.
            Dialogs.Run(() => dash.DeleteButton.PerformClick(), f => Dialogs.Click(f, "No"));
            Assert.Equal(2, dash.EntityManager.GetCustomEntities(null, new[] { keep.ID, drop.ID }).Count);

            Dialogs.Run(() => dash.DeleteButton.PerformClick(), f => Dialogs.Click(f, "Yes"));
            Assert.Equal(new[] { keep.ID }, dash.EntityManager.GetCustomEntities(null, new[] { keep.ID, drop.ID }).Select(r => r.ID));
        }

        [Fact]
        public void DoubleClick_OpensTheRowsFile_OrSaysTheIdIsInvalid()
        {
            string marker = Path.Combine(dir, "opened");
            string file = Path.Combine(dir, "open.sh");
            // The script only creates the marker file; chmod makes it runnable, so opening the
            // row's file runs it in another process.
            File.WriteAllText(file, "#!/bin/sh\ntouch '" + marker + "'\n");
            Process.Start("chmod", "+x '" + file + "'").WaitForExit();
            Dashboard_OutlookDrop dash = Connect();
            Show(dash, Row(dash, "Ann", file), Row(dash, "Bob", ""));

            dash.DataView.FocusedRowHandle = 0;
            dash.DataView.RaiseDoubleClick();
            // The file opens in a separate process, so this polls up to 50 times at 100 ms, about
            // 5 seconds, for the marker.
            for (int i = 0; i < 50 && !File.Exists(marker); i++)
                System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(marker));

            dash.DataView.FocusedRowHandle = 1;
            // The second row's record has an empty path, so the double-click ends in one message
            // box instead of opening a file.
            Dialogs.Run(() => dash.DataView.RaiseDoubleClick(), f => Dialogs.Close(f, DialogResult.OK));
            Assert.Contains(AppInfo.AppnameShort + " [", Dialogs.Seen.Single());
        }

        [Fact]
        public void Export_WritesTheGridToXlsAndXlsx()
        {
            Dashboard_OutlookDrop dash = Connect();
            Show(dash, Row(dash, "Ann", ""), Row(dash, "Bob", ""));

            foreach (string name in new[] { "rows.xls", "rows.xlsx" })
            {
                string file = Path.Combine(dir, name);
                try
                {
                    Dialogs.Run(() => dash.ExportButton.PerformClick(), f => SaveAs(f, file));
                }
                catch (Win32Exception)
                {
                    // Opening the written file needs a program for Excel files; this machine has none.
                }
                using (FileStream stream = File.OpenRead(file))
                {
                    IWorkbook book = name.EndsWith("x") ? (IWorkbook)new XSSFWorkbook(stream) : new HSSFWorkbook(stream);
                    ISheet sheet = book.GetSheetAt(0);
                    // LastRowNum is zero-based: a header row at 0 and the two data rows give 2.
                    Assert.Equal(2, sheet.LastRowNum);
                    // The carrier column is found by its header text, so the check does not depend
                    // on the column order the export uses.
                    int carrier = sheet.GetRow(0).Cells.FindIndex(c => c.StringCellValue == "carrierExists");
                    Assert.Equal(new[] { "Ann", "Bob" }, new[] { 1, 2 }.Select(r => sheet.GetRow(r).GetCell(carrier).StringCellValue));
                }
            }
        }

        // Types the file name into the save dialog and saves.
        static bool SaveAs(Form dialog, string file)
        {
            // The file name box is taken to be the first visible drop-down combo box; when there
            // is none the handler returns false without typing or clicking.
            ComboBox name = Flat(dialog).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.Visible);
            if (name == null)
                return false;
            name.Text = file;
            return Dialogs.Click(dialog, "Save");
        }

        /// <summary>
        /// Yields every descendant of parent, each control before its own children, but not parent
        /// itself.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Flat(Control parent)
        {
            foreach (Control child in parent.Controls)
                foreach (Control c in new[] { child }.Concat(Flat(child)))
                    yield return c;
        }

        [Fact]
        public void Preferences_Opens_AndRereadsThePreferencesAfterOk()
        {
            Dashboard_OutlookDrop dash = Connect();
            // The reference from before is kept so the assert can show that OK made the dashboard
            // read its preferences again into a new object.
            object before = dash.Preferences;

            // Only a Preferences_ACT form is closed with OK; for any other form the handler
            // returns false.
            Dialogs.Run(() => dash.PreferencesButton.PerformClick(), f => f is Preferences_ACT && Dialogs.Close(f, DialogResult.OK));

            Assert.Contains(Dialogs.Seen, s => s.EndsWith("[Preferences_ACT]"));
            Assert.NotSame(before, dash.Preferences);
        }
    }
}
