// The 2013 edition's ACTTable on the stand-in Act! framework: finding or setting up the custom entity, removing it,
// and copying the add-in DLL into the host's plug-in folder.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Microsoft.Win32;
using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Forms;
using Xunit;

namespace OutlookDrop.Tests
{
    public class CoreACTTableTests
    {
        internal static ActFramework Open(string database, string user)
        {
            Global.Settings.DataServerPhysicalHome = Path.Combine(Path.GetTempPath(), "CoreTests-" + Guid.NewGuid().ToString("N"));
            ActFramework fw = new ActFramework();
            fw.LogOn(database, user);
            return fw;
        }

        [Fact]
        public void GetEntityData_FindsTheEntity_WithItsFieldTable()
        {
            ActFramework fw = Open("Found", "Tester");
            CustomEntityDescriptor entity = fw.CustomEntities.Add(EntityNames.ENTITY_OutlookDrop, "Drops", ParentEntity.Contact, true);
            // The entity and its "Size" integer field are created before ACTTable runs, so
            // GetEntityData should find them as they are; the empty Dialogs.Seen below checks that
            // no form was shown on the way.
            fw.Fields.CreateField(new FieldDescriptor("Size", "Size", entity, FieldDataType.Integer));
            CustomEntityData data = null;

            Dialogs.Run(() => data = new ACTTable(fw).GetEntityData());

            Assert.Empty(Dialogs.Seen);
            Assert.True(data.CSE_IsValid);
            Assert.Same(entity, data.CSE_Descriptor);
            // GetCustomEntityFields maps field names to their field-table entries, so the lookup
            // by "Size" should give back that same name.
            Assert.Equal("Size", CustomEntityFieldnames.GetCustomEntityFields(data.CSE_Manager)["Size"]);
        }

        [Fact]
        public void GetEntityData_Yes_CreatesTheEntityAndItsFieldsUnderTheLock()
        {
            ActFramework fw = Open("Setup", "Tester");
            bool marqueeAtLock = false, lockedAtConfirmation = false;
            // Records whether a visible MarqueeForm was open at the moment the database lock was
            // taken, so the test can check that the busy indicator is already up while the entity
            // is created.
            fw.DatabaseConnection.DatabaseLocked += delegate { marqueeAtLock = Application.OpenForms.OfType<MarqueeForm>().Any(f => f.Visible); };
            CustomEntityData data = null;

            // The first handler answers the DatabaseSetup prompt with Yes. The second handles the
            // MessageBoxEx confirmation: it notes whether the lock is still held at that point,
            // then clicks OK. Each handler returns false for forms it does not take.
            Dialogs.Run(() => data = new ACTTable(fw).GetEntityData(),
                f => f is DatabaseSetup && Dialogs.Click(f, "Yes"),
                f =>
                {
                    if (!(f is MessageBoxEx)) return false;
                    lockedAtConfirmation = fw.DatabaseConnection.IsLocked;
                    return Dialogs.Click(f, "OK");
                });

            // Two forms in all: the setup prompt and the confirmation. The lock is still held
            // while the confirmation shows and is released once it closes.
            Assert.Equal(2, Dialogs.Seen.Count);
            Assert.True(marqueeAtLock);
            Assert.True(lockedAtConfirmation);
            Assert.False(fw.DatabaseConnection.IsLocked);
            Assert.True(data.CSE_IsValid);
            // Every field the setup creates, in the order the field table lists them.
            Assert.Equal(new[] { "Attachment", "Modified", "CC", "CC Label", "Conversation Topic", "Importance", "Importance Label", "Size" },
                data.CSE_Manager.Descriptors.Select(f => f.Name));
        }

        [Fact]
        public void GetEntityData_NoLeavesItInvalid_IgnoreIsRememberedPerDatabaseAndUser()
        {
            // The key is cleared before and after the test, and the database name is unique, so no
            // remembered answer leaks in from other runs or out to later ones.
            Registry.CurrentUser.DeleteSubKeyTree(AppInfo.RegPath, false);
            string database = "Ignored" + Guid.NewGuid().ToString("N");
            ActFramework fw = Open(database, "Tester");
            CustomEntityData data = null;
            try
            {
                Dialogs.Run(() => data = new ACTTable(fw).GetEntityData(), f => f is DatabaseSetup && Dialogs.Click(f, "Cancel"));
                Assert.Single(Dialogs.Seen);
                Assert.False(data.CSE_IsValid);
                Assert.Null(fw.CustomEntities.GetDescriptor(EntityNames.ENTITY_OutlookDrop));

                // Cancel does not stop the prompt from coming back, since it shows again here.
                // After "No Database", the third call shows no form and still leaves the data
                // invalid.
                Dialogs.Run(() => data = new ACTTable(fw).GetEntityData(), f => f is DatabaseSetup && Dialogs.Click(f, "No Database"));
                Assert.Single(Dialogs.Seen);
                Assert.False(data.CSE_IsValid);

                Dialogs.Run(() => data = new ACTTable(fw).GetEntityData());
                Assert.Empty(Dialogs.Seen);
                Assert.False(data.CSE_IsValid);

                // The same database under another user prompts again, so the remembered answer is
                // kept per database and user.
                fw.LogOn(database, "Someone Else");
                Dialogs.Run(() => new ACTTable(fw).GetEntityData(), f => f is DatabaseSetup && Dialogs.Click(f, "Cancel"));
                Assert.Single(Dialogs.Seen);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(AppInfo.RegPath, false);
            }
        }

        [Fact]
        public void UninstallEntity_RemovesTheEntityAndReleasesTheLock()
        {
            ActFramework fw = Open("Remove", "Tester");
            fw.CustomEntities.Add(EntityNames.ENTITY_OutlookDrop, "Drops", ParentEntity.Contact, true);

            // The handler clicks OK on any form, and exactly one is expected.
            Dialogs.Run(() => new ACTTable(fw).UninstallEntity(), f => Dialogs.Click(f, "OK"));

            Assert.Single(Dialogs.Seen);
            Assert.Null(fw.CustomEntities.GetDescriptor(EntityNames.ENTITY_OutlookDrop));
            Assert.False(fw.DatabaseConnection.IsLocked);
        }

        [Fact]
        public void CopyProgramFiles_CopiesTheAddInIntoThePluginsFolderOnce()
        {
            ActFramework fw = Open("Copy", "Tester");
            fw.GeneralPreferences.ProgramLocation = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CoreTests-" + Guid.NewGuid().ToString("N"))).FullName;
            Directory.CreateDirectory(Path.Combine(fw.GeneralPreferences.ProgramLocation, "Plugins"));
            // Writes the value that ACTTable is expected to read for the host's location, pointing
            // it at the folder of the test assembly, which holds RENROZA.OutlookDrop.dll. The
            // finally block removes the value even when a copy throws.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AppInfo.RegPath))
                key.SetValue(@"Act.exe\Shell\Open\Command", Path.GetDirectoryName(typeof(ACTTable).Assembly.Location));
            ACTTable table = new ACTTable(fw);
            RENROZA.OutlookDrop.Common.Utils.ErrorData first, second;
            try
            {
                // The first call copies the add-in into the Plugins folder. The second finds it
                // there and reports "already exists" in ErrorMsg without setting isError.
                first = table.CopyProgramFiles();
                second = table.CopyProgramFiles();
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(AppInfo.RegPath, true))
                    key.DeleteValue(@"Act.exe\Shell\Open\Command", false);
            }

            Assert.False(first.isError, first.ErrorString);
            Assert.True(File.Exists(Path.Combine(fw.GeneralPreferences.ProgramLocation, "Plugins", "RENROZA.OutlookDrop.dll")));
            Assert.False(second.isError);
            Assert.Contains("already exists", second.ErrorMsg);
        }
    }
}
