// The stand-in Act! application with an open database holding the add-on's entity as its own setup makes it, as the
// 2011 edition's tabs get it, and a drag of Outlook items or files onto a control.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.UI;
using DeployLX.Licensing.v5;
using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Forms;
using Xunit;

// The tabs and dialogs are Windows Forms on one display: run the tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OutlookDrop.Tests
{
    internal sealed class Host2011 : IDisposable
    {
        internal readonly ActFramework Fw;
        internal readonly ActApplication App;
        internal readonly CustomSubEntityManager<CSE_CLASS> Manager;
        internal readonly ACTPluginHelper Helper;
        private ActDetailView view;

        /// <summary>Opens a new database and sets the entity up through ACTTable, answering Yes.</summary>
        internal Host2011()
        {
            Global.Settings.DataServerPhysicalHome = Path.Combine(Path.GetTempPath(), "Tests2011-" + Guid.NewGuid().ToString("N"));
            Fw = new ActFramework();
            App = new ActApplication(Fw);
            App.OpenDatabase("Db" + Guid.NewGuid().ToString("N"), "Tester");
            CustomEntityData data = null;
            Dialogs.Run(() => data = new ACTTable(Fw).GetEntityData(), f => f is DatabaseSetup && Dialogs.Click(f, "Yes"), f => Dialogs.Click(f, "OK"));
            Manager = data.CSE_Manager;
            Helper = new ACTPluginHelper { Logger = new Logger(), SecureLicense = SecureLicenseManager.Unlicensed };
        }

        /// <summary>Puts the tab on a page of the detail view and shows the view, as the plug-in does.</summary>
        internal void Show(ActDetailView detailView, Control tab)
        {
            view = detailView;
            System.Windows.Forms.TabPage page = new System.Windows.Forms.TabPage("Outlook Drop");
            page.Controls.Add(tab);
            view.AddPersonalTab(page);
            view.Show();
            Application.DoEvents();
        }

        /// <summary>A file with that name and text in a new temporary folder.</summary>
        internal static string File(string name, string text)
        {
            string path = Path.Combine(Path.GetTempPath(), "Drag-" + Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Drags the data over the control and drops it there when the control accepts it; false when refused.</summary>
        internal static bool Drop(Control target, IDataObject data)
        {
            DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            Raise(target, "OnDragEnter", e);
            Raise(target, "OnDragOver", e);
            if (e.Effect == DragDropEffects.None)
                return false;
            Raise(target, "OnDragDrop", e);
            return true;
        }

        private static void Raise(Control target, string method, DragEventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { e });
        }

        public void Dispose()
        {
            if (view != null)
                view.Dispose();
            Helper.Logger.CloseLog();
        }
    }
}
