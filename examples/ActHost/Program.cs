// Plays the Act! host's part for the add-on and no more: records the host version in the registry as an installed Act!
// does, builds the stand-in application with a small database, loads the edition's plug-in DLL named on the command line,
// creates RENROZA.OutlookDrop.ACTPlugin through IPlugin and calls OnLoad, then opens the database and shows the Contact
// detail view. Given the dashboard DLL as well, it puts the dashboard component on a window and connects it.
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.ComponentModel.Core.Dashboard;
using Act.Framework.Contacts;
using Act.UI;
using Microsoft.Win32;

namespace ActHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: ActHost <RENROZA.OutlookDrop.dll | RENROZA.OutlookDrop2011.dll> [RENROZA.OutlookDrop.Dashboard.dll]");
                return 2;
            }
            Assembly edition = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            RecordHostVersion(edition.GetName().Name.EndsWith("2011"));

            ActFramework framework = new ActFramework();
            Contact contact = framework.AddContact("Chris Example");
            framework.AddCompany("Example Ltd", null);
            framework.AddGroup("Customers", null);
            framework.AddOpportunity("First order");
            ActApplication application = new ActApplication(framework);

            IPlugin plugin = (IPlugin)edition.CreateInstance("RENROZA.OutlookDrop.ACTPlugin");
            application.SharedObjects.Add(plugin);
            Console.WriteLine("Loading " + edition.GetName().Name);
            plugin.OnLoad(application);
            Console.WriteLine("OnLoad returned");

            application.OpenDatabase("Example", "Host User");
            application.ApplicationState.CurrentContact = contact;
            ContactDetailView view = new ContactDetailView();
            application.ShowView(view);
            Console.WriteLine("Contact detail view shown with " + view.Tabs.TabPages.Count + " tab(s)");

            if (args.Length > 1)
                ShowDashboard(application, Assembly.LoadFrom(Path.GetFullPath(args[1])));
            Application.Run(view);
            application.CloseDatabase();
            plugin.OnUnLoad();
            return 0;
        }

        /// <summary>Writes the keys an installed Act! leaves: 2013 and later its folder and version, 2011 its folder and framework file.</summary>
        private static void RecordHostVersion(bool edition2011)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            if (edition2011)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Sage Software\ACT!"))
                {
                    key.SetValue("InstallPath", folder);
                    key.SetValue("actframework", "Act.dll");
                }
            }
            else
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ACT!"))
                {
                    key.SetValue("appPath", folder);
                    key.SetValue("Version", "17.0");
                }
            }
        }

        /// <summary>A dashboard host's part: the component on a window, its framework component handed over, Connected and Display raised.</summary>
        private static void ShowDashboard(ActApplication application, Assembly dashboard)
        {
            Control component = (Control)dashboard.CreateInstance("RENROZA.OutlookDrop.Dashboard.Dashboard_OutlookDrop");
            Form window = new Form { Text = "Dashboard", Width = 800, Height = 500 };
            component.Dock = DockStyle.Fill;
            window.Controls.Add(component);
            ActFrameworkDashboardComponent frameworkComponent = new ActFrameworkDashboardComponent(application);
            ((IFrameworkDashboardBoundControl)component).FrameworkComponent = frameworkComponent;
            window.Show();
            frameworkComponent.RaiseConnected();
            frameworkComponent.RaiseDisplay();
            Console.WriteLine("Dashboard component " + (component.IsDisposed ? "closed itself" : "shown"));
        }
    }
}
