// The 2011 edition's ACTTable on the stand-in Act! framework: finding or setting up the custom entity when a database
// opens, and removing it.
using System;
using System.IO;
using System.Linq;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Microsoft.Win32;
using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;
using RENROZA.OutlookDrop.Forms;
using Xunit;

namespace OutlookDrop.Tests
{
    public class EntitySetupTests2011
    {
        /// <summary>
        /// Each call points DataServerPhysicalHome at a new temp folder and logs on to a database
        /// name with a GUID suffix, so no two tests share a database, its lock or its entity.
        /// </summary>
        private static ActFramework Open(string database)
        {
            Global.Settings.DataServerPhysicalHome = Path.Combine(Path.GetTempPath(), "Tests2011-" + Guid.NewGuid().ToString("N"));
            ActFramework fw = new ActFramework();
            fw.LogOn(database + Guid.NewGuid().ToString("N"), "Tester");
            return fw;
        }

        // The entity and its fields, those the Contacts and Opportunities tabs store among them, are made under the lock.
        [Fact]
        public void GetEntityData_Yes_CreatesTheEntityAndItsFieldsUnderTheLock()
        {
            ActFramework fw = Open("Setup");
            bool locked = false;
            // The handler only records that the lock was taken at some point during setup;
            // IsLocked being false afterwards shows it was also released.
            fw.DatabaseConnection.DatabaseLocked += delegate { locked = true; };
            CustomEntityData data = null;

            // The first answer matches only the DatabaseSetup form and clicks Yes. The second
            // clicks OK on any other form, which the test expects to be the second form seen, a
            // MessageBoxEx.
            Dialogs.Run(() => data = new ACTTable(fw).GetEntityData(), f => f is DatabaseSetup && Dialogs.Click(f, "Yes"), f => Dialogs.Click(f, "OK"));

            Assert.True(locked);
            Assert.False(fw.DatabaseConnection.IsLocked);
            Assert.True(data.CSE_IsValid);
            Assert.Same(fw.CustomEntities.GetDescriptor(EntityNames.ENTITY_OutlookDrop), data.CSE_Descriptor);
            // The names are compared in order, so adding, removing or reordering a field in setup
            // breaks this check. The first five come from Strings and the rest are literal names.
            Assert.Equal(new[] { Strings.LinkedEntityID_Name, Strings.LinkedEntityTypeID_Name, Strings.LinkedNoteID_Name, Strings.LinkedEntityTypeCaption1_Name,
                Strings.LinkedEntityTypeCaption2_Name, "AttachmentSpecKey", "FileName", "OD_T_ATTACH", "OD_D_FUB", "Data", "OD_C_TYPE" },
                data.CSE_Manager.Fields.Select(f => f.Name));
            Assert.Equal(2, Dialogs.Seen.Count);
            Assert.EndsWith("[MessageBoxEx]", Dialogs.Seen[1]);
        }

        [Fact]
        public void GetEntityData_NoLeavesItInvalid_IgnoreIsRememberedForTheDatabase()
        {
            ActFramework fw = Open("Ignored");
            // The value name for the remembered choice is built from the database path through
            // Parser.GetCorrectPath, so the finally block can delete it and no choice carries over
            // into later runs.
            string remembered = Parser.GetCorrectPath(RENROZA.OutlookDrop.Common.Utils.Registry.GetRegAct(fw));
            CustomEntityData data = null;
            try
            {
                // Cancel declines only this call: the next GetEntityData shows the setup dialog
                // again.
                Dialogs.Run(() => data = new ACTTable(fw).GetEntityData(), f => f is DatabaseSetup && Dialogs.Click(f, "Cancel"));
                Assert.Single(Dialogs.Seen);
                Assert.False(data.CSE_IsValid);
                Assert.Null(fw.CustomEntities.GetDescriptor(EntityNames.ENTITY_OutlookDrop));

                // The "No Database" choice is remembered, so the following call shows no form at
                // all and still returns invalid data.
                Dialogs.Run(() => data = new ACTTable(fw).GetEntityData(), f => f is DatabaseSetup && Dialogs.Click(f, "No Database"));
                Assert.Single(Dialogs.Seen);
                Dialogs.Run(() => data = new ACTTable(fw).GetEntityData());
                Assert.Empty(Dialogs.Seen);
                Assert.False(data.CSE_IsValid);

                // After logging on to another database, the dialog appears again, so the
                // remembered choice applies per database.
                fw.LogOn("Other" + Guid.NewGuid().ToString("N"), "Tester");
                Dialogs.Run(() => new ACTTable(fw).GetEntityData(), f => f is DatabaseSetup && Dialogs.Click(f, "Cancel"));
                Assert.Single(Dialogs.Seen);
            }
            finally
            {
                // DeleteValue with false does not throw when the value is missing, so cleanup also
                // works when the test failed before anything was remembered.
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(AppInfo.RegPath, true))
                    key.DeleteValue(remembered, false);
            }
        }

        [Fact]
        public void RemoveDatabase_DeletesTheEntityAndReleasesTheLock()
        {
            ActFramework fw = Open("Remove");
            // The entity is added directly rather than through ACTTable setup, so RemoveDatabase
            // is exercised on its own. The one form answered with OK is expected to be the only
            // form shown.
            fw.CustomEntities.Add(EntityNames.ENTITY_OutlookDrop, "Drops", ParentEntity.Accounts, true);

            Dialogs.Run(() => new ACTTable(fw).RemoveDatabase(), f => Dialogs.Click(f, "OK"));

            Assert.Single(Dialogs.Seen);
            Assert.Null(fw.CustomEntities.GetDescriptor(EntityNames.ENTITY_OutlookDrop));
            Assert.False(fw.DatabaseConnection.IsLocked);
        }

        // The add-in's files, left by the installer in the folder recorded under HKLM, move into the host's folder for
        // the open database; once they are there, they are not moved again.
        [Fact]
        public void CopyRequiredFile_MovesTheInstalledFilesIntoTheDatabasesFolderOnce()
        {
            ActFramework fw = Open("Copy");
            // installed ends with a separator because later paths are built by plain
            // concatenation, as in installed + "AppDataPath". The HKLM AppData value is set to
            // this folder.
            string installed = Path.Combine(Path.GetTempPath(), "Tests2011-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(installed + "AppDataPath");
            string target = RENROZA.OutlookDrop.Common.Utils.Registry.GetRegAct(fw);
            Directory.CreateDirectory(target);
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(AppInfo.RegPath))
                key.SetValue("AppData", installed);
            try
            {
                ErrorData first = new ACTTable(fw).CopyRequiredFile();
                ErrorData second = new ACTTable(fw).CopyRequiredFile();

                Assert.False(first.isError, first.ErrorMsg);
                Assert.StartsWith("Success!", first.ErrorMsg);
                // The folder is expected under target with AppInfo.AppnameShort joined directly to
                // "AppDataPath", with no separator. The source folder must be gone, so it was
                // moved rather than copied.
                Assert.True(Directory.Exists(Path.Combine(target, AppInfo.AppnameShort) + "AppDataPath"));
                Assert.False(Directory.Exists(installed + "AppDataPath"));
                // A second call on a fresh ACTTable must not report success again.
                Assert.DoesNotContain("Success!", second.ErrorMsg);
            }
            finally
            {
                Directory.Delete(target, true);
            }
        }
    }
}
