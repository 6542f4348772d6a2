using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Framework.CustomFields;
using Act.Framework.Database;
using Act.Framework.Features;
using Act.Shared.Diagnostics;
using Act.UI;

using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;
using RENROZA.OutlookDrop.Forms;

namespace RENROZA.OutlookDrop.ACT
{
	/// <summary>
	/// Finds or creates the custom entity for dropped e-mail details, removes it, and copies the
	/// add-in DLL into the Act! Plugins folder.
	/// </summary>
	public partial class ACTTable
	{
        #region VARIABLES

        public CustomEntityDescriptor descriptorRENROZA;

        public CustomSubEntityManager<CSE_CLASS> managerRENROZA;

        internal CustomEntityData entityData;
	    internal bool lockAcquired;
	    internal ActFramework actFramework;

	    #endregion
		
		#region CONSTRUCTORS
		/// <summary>
		/// Default constructor
		/// </summary>
		public ACTTable(ActFramework actFramework)
		{
			this.actFramework = actFramework;
		}

		#endregion
		
		#region METHODS

	    /// <summary>
	    /// CSE_IsValid ends up true only when the descriptor exists or was just created and its
	    /// manager was fetched. Every other path returns the invalid default. Also sets
	    /// descriptorRENROZA and managerRENROZA as a side effect.
	    /// </summary>
	    internal CustomEntityData GetEntityData()
        {
	        entityData = new CustomEntityData {
	                                       CSE_Descriptor = null,
	                                       CSE_Manager = null,
	                                       CSE_IsValid = false
	                                   };

	        // check to see if the user want to check for existing data
	        string noDataCheckKey = string.Format("NoDataCheck_{0}_{1}", this.actFramework.DocumentData.DatabaseName, this.actFramework.CurrentUserName);

	        // The key is per database and per user and is written "True" by the Ignore choice. A
	        // missing or unparseable value counts as false, so the check runs.
	        if (Parser.GetBoolValue(Registry.GetRegistry(noDataCheckKey, "False"), false))
	        {
                // the user does not want to check for existing custom fields and entities
                return entityData;
	        }

	        // find the database using the entity name
            descriptorRENROZA = this.actFramework.CustomEntities.GetDescriptor(EntityNames.ENTITY_OutlookDrop);

            // if the descriptor is null we need to create the database
	        
            if (descriptorRENROZA == null)
            {
                // Only users allowed to define fields are offered setup. Everyone else gets the
                // invalid result.
                if (this.actFramework.Features.IsFeatureEnabled(FeatureManager.Database_DefineFields))
                {
                    // that this user has right to change database architecture
                    // enough to warrant creating the database structure

                    // let the user tell us where to start - the continue button here is the start button

                    DatabaseSetup frmDatabaseSetup = new DatabaseSetup(this.actFramework);

                    switch (frmDatabaseSetup.ShowDialog())
	                {
	                    case DialogResult.Yes:
	                        // Setup is refused while the document has unsaved changes. The user
	                        // must save and try again.
	                        if (DatabaseMaintenance.DatabaseIsDirty(this.actFramework.DocumentData))
	                        {
	                            MessageBox.Show("Please save your current Act! database before the creation of the "
	                                            + "Custom Entities for this database can be performed.", AppInfo.AppnameShort,
	                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
	                            return entityData;
	                        }

	                        this.RunDatabaseSetup();

	                        // RunDatabaseSetup reports its own errors instead of throwing. A
	                        // descriptor still null here means the entity itself was not added.
	                        if (descriptorRENROZA == null)
	                        {
	                            return entityData;
	                        }

	                        entityData.CSE_Descriptor = descriptorRENROZA;

	                        entityData.CSE_Manager = this.actFramework.CustomEntities.GetSubEntityManager<CSE_CLASS>(descriptorRENROZA);

	                        this.managerRENROZA = entityData.CSE_Manager;

	                        entityData.CSE_IsValid = true;

	                        return entityData;
	                    case DialogResult.No:
	                        return entityData;
	                    case DialogResult.Ignore:
	                        // Stores the opt-out so later calls return at the registry check
	                        // without asking again.
	                        Registry.SetRegistry(noDataCheckKey, Parser.GetTrueFalse(true)); // for future tests

	                        return entityData;
	                }
	            }
	            else
	            {
	                return entityData;
	            }
	        }
	        else
	        {
	            // a descriptor was found for the given entity name

	            entityData.CSE_Descriptor = descriptorRENROZA;

	            entityData.CSE_Manager = this.actFramework.CustomEntities.GetSubEntityManager<CSE_CLASS>(descriptorRENROZA);

	            this.managerRENROZA = entityData.CSE_Manager;

	            // Hashtable.Add inside this call throws if two fields produce the same key.
	            this.BuildCustomEntityFields();

	            entityData.CSE_IsValid = true;
        
	            return entityData;
	        }
            // Reached only when the dialog returns something other than Yes, No or Ignore.
            return entityData;
        }

        /// <summary>
        /// Locks the database for batch modification, then adds the entity under Contact, Group,
        /// Company and Opportunity, then its fields. Errors are shown to the user, not thrown.
        /// </summary>
        internal void RunDatabaseSetup()
        {
            MarqueeForm form = new MarqueeForm("Creating and locking the Notes database...");

            form.Show();
            form.StartMarquee();
            // Lets the marquee paint before the wait below.
            Application.DoEvents();

            // first lock the database 

            this.actFramework.DatabaseConnection.DatabaseLocked += new DatabaseLockHandler(this.CreateNotesDatabaseCustomEntities);
            this.actFramework.DatabaseConnection.LockDatabase(DatabaseLockReason.BatchModification);

            // The lock is granted through the DatabaseLocked event. This loop keeps pumping
            // messages on the UI thread until the callback sets lockAcquired.
            while (!this.lockAcquired)
            {
                Application.DoEvents();
            }

            form.StopMarquee();
            form.Close();

            // database is now locked

            int currentProgress = 0;
            // Range 0 to 12. The steps below report positions 0 through 9, then jump to 12.
            Progress progress = new Progress(0, 12, 1, "Creating the database tables...");

            progress.Show();
            Application.DoEvents();

            try
            {
                progress.UpdateProgressPosition(currentProgress++, true);

                progress.UpdateProgressPosition(currentProgress++, true);

                descriptorRENROZA = this.actFramework.CustomEntities.Add(EntityNames.ENTITY_OutlookDrop, AppInfo.AppnameShort,
                    ParentEntity.Contact | ParentEntity.Group | ParentEntity.Company | ParentEntity.Opportunity, true);

                progress.UpdateProgressPosition(currentProgress++, true);


                this.CreateCustomEntityFields(RecordType.Company, descriptorRENROZA, "Attachment", FieldDataType.Integer, "Number of Attachment");

                progress.UpdateProgressPosition(currentProgress++, true);                this.CreateCustomEntityFields(RecordType.Company, descriptorRENROZA, "Modified", FieldDataType.Boolean, "true/false value");

                progress.UpdateProgressPosition(currentProgress++, true);                this.CreateCustomEntityFields(RecordType.Company, descriptorRENROZA, "CC", FieldDataType.Integer, "Number of Attachment");

                progress.UpdateProgressPosition(currentProgress++, true);                this.CreateCustomEntityFields(RecordType.Company, descriptorRENROZA, "CC Label", FieldDataType.Boolean, "true/false value");

                progress.UpdateProgressPosition(currentProgress++, true);                this.CreateCustomEntityFields(RecordType.Company, descriptorRENROZA, "Conversation Topic", FieldDataType.Text, "true/false value");

                progress.UpdateProgressPosition(currentProgress++, true);                this.CreateCustomEntityFields(RecordType.Company, descriptorRENROZA, "Importance", FieldDataType.Integer, "Number of Attachment");

                progress.UpdateProgressPosition(currentProgress++, true);                this.CreateCustomEntityFields(RecordType.Company, descriptorRENROZA, "Importance Label", FieldDataType.Boolean, "true/false value");

                progress.UpdateProgressPosition(currentProgress++, true);                this.CreateCustomEntityFields(RecordType.Company, descriptorRENROZA, "Size", FieldDataType.Integer, "Number of Attachment");

                // Jumps to the maximum so the bar shows complete whatever the step count above.
                progress.UpdateProgressPosition(12, true);

                progress.Close();

                new MessageBoxEx("The custom entities and fields for this database have been created.", true).ShowDialog();
            }
            catch (Exception ex)
            {
                progress.Close();
                MessageBox.Show(string.Format("There was a problem creating the database tables." + Environment.NewLine
                + "{0} will behave as best it can, but you will need to create the database tables "
                + "before you can enter data." + Environment.NewLine + "Error: {1}", AppInfo.AppnameShort, ex.Message),
                AppInfo.AppnameShort + " Setup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs after success or after the handled failure, so the lock is released on both
            // paths.
            this.actFramework.DatabaseConnection.UnlockDatabase();
        }

        // used for the lock callback

        void CreateNotesDatabaseCustomEntities(object sender, DatabaseLockInformation information)
        {
            // Releases the wait loop in RunDatabaseSetup and UninstallEntity.
            this.lockAcquired = true;
            // Unsubscribes so the handler fires once per request. A new delegate instance removes
            // the old one because delegates compare by target and method.
            this.actFramework.DatabaseConnection.DatabaseLocked -= new DatabaseLockHandler(this.CreateNotesDatabaseCustomEntities);
        }

        /// <summary>
        /// customOptions rules: "AxB" sets decimal precision (A, B), e.g. "10x2" gives (10, 2).
        /// "true/false value" sets neither precision nor length. Anything else sets the length when it
        /// parses as an int, and nothing otherwise (e.g. "Number of Attachment"). Phone types add a phone to recordType and
        /// ignore descriptor and options. A null descriptor puts the field on recordType instead of
        /// the entity.
        /// </summary>
        void CreateCustomEntityFields(RecordType recordType, CustomEntityDescriptor descriptor, string fieldName, FieldDataType fieldDataType, string customOptions)
        {
            if (fieldDataType == FieldDataType.Phone)
            {
                PhoneTemplate phoneTemplate = new PhoneTemplate(fieldName, recordType);
                this.actFramework.Phones.AddPhone(phoneTemplate);
            }
            else
            {
                FieldDescriptor ufd = null;
                if (descriptor == null)
                {
                    ufd = new FieldDescriptor(fieldName, fieldName, recordType, fieldDataType);
                }
                else
                {
                    ufd = new FieldDescriptor(fieldName, fieldName, descriptor, fieldDataType);
                }

                string opts = customOptions;

                // The match is case sensitive. With several "x" only the first two parts are used,
                // and a non-numeric part throws.
                if (opts.Contains("x"))
                {
                    string[] arrSplit = opts.Split(new string[1] { "x" }, StringSplitOptions.None);
                    ufd.Properties.Set(FieldProperty.DecimalPrecision, new DecimalPrecisionAttribute(int.Parse(arrSplit[0]), int.Parse(arrSplit[1])));
                }
                else if (int.TryParse(opts, out int len))
                {
                    ufd.Properties.Set(FieldProperty.Length, new LengthAttribute(len));
                }

                ufd.Validation = true;
                ufd.Required = false;
                ufd.ReadOnly = false;
                this.actFramework.Fields.CreateField(ufd);
            }
        }

        /// <summary>
        /// Requests the batch lock and waits for it, removes the entity if it exists, and reports the outcome to the
        /// user before unlocking.
        /// </summary>
        internal void UninstallEntity()
	    {
            // first lock the database

            this.actFramework.DatabaseConnection.DatabaseLocked += new DatabaseLockHandler(this.CreateNotesDatabaseCustomEntities);
            this.actFramework.DatabaseConnection.LockDatabase(DatabaseLockReason.BatchModification);

            // The lock is granted through the DatabaseLocked event; wait for it as RunDatabaseSetup does.
            while (!this.lockAcquired)
            {
                Application.DoEvents();
            }

	        this.descriptorRENROZA = this.actFramework.CustomEntities.GetDescriptor(EntityNames.ENTITY_OutlookDrop);

	        if (this.descriptorRENROZA != null)
	        {
	            try
	            {
	                this.actFramework.CustomEntities.Remove(descriptorRENROZA);

	                MessageBox.Show(string.Format("The database custom entities were successfully removed. You may run "
	                    + "{0} setup again at any time to recreate the custom entities.", AppInfo.AppnameShort),
	                    AppInfo.AppnameShort + " Setup", MessageBoxButtons.OK, MessageBoxIcon.Information);
	            }
	            catch (Exception ex)
	            {
	                MessageBox.Show(string.Format("{0}: There was a problem deleting the database custom entities. "
	                    + "The Act! error:" + Environment.NewLine + "{1}", AppInfo.AppnameShort, ex.Message),
	                    AppInfo.AppnameShort + " Setup", MessageBoxButtons.OK, MessageBoxIcon.Error);
	            }
	        }

	        this.actFramework.DatabaseConnection.UnlockDatabase();
        }

        /// <summary>
        /// Copies RENROZA.OutlookDrop.dll into the Plugins folder unless it is already there.
        /// isError is set only when the copy throws. ErrorMsg also carries the success and
        /// already-present texts.
        /// </summary>
        internal ErrorData CopyProgramFiles()
        {
            ErrorData returnResult = new ErrorData
                                         {
                                             ErrorMsg = string.Empty, 
                                             ErrorString = string.Empty, 
                                             isError = false
                                         };

            string fileName = @"RENROZA.OutlookDrop.dll";

            // default Act dir path 
            string stActDirPath = Parser.GetCorrectPath(this.actFramework.GeneralPreferences.ProgramLocation) + @"Plugins\";

            if (!File.Exists(stActDirPath + fileName))
            {
                string registryPath = @"Act.exe\Shell\Open\Command";
                string sStdDir = string.Format(@"{0}{1}\", Parser.GetCorrectPath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)), AppInfo.AppnameShort);
                // The source folder comes from the HKLM value, with the Program Files folder for
                // AppnameShort passed as the fallback. A trailing backslash is always added.
                string sInstallDir = Parser.GetCorrectPath(Registry.GetRegistryHKLM(registryPath, sStdDir));

                try
                {
                    // File.Copy without overwrite throws IOException if the target exists. The
                    // existence check above covers the usual case.
                    File.Copy(sInstallDir + fileName, stActDirPath + fileName);
                    returnResult.ErrorMsg = @"The RENROZA Wizard was successfully copied to the Act! plugin dir.";
                }
                catch (Exception ex)
                {
                    returnResult.isError = true;
                    returnResult.ErrorMsg = ex.Message;
                    returnResult.ErrorString = ex.ToString();
                }
            }
            else
            {
                returnResult.ErrorMsg = @"The RENROZA Wizard already exists in the Plugins dir";
                return returnResult;
            }
            return returnResult;
        }

	    /// <summary>
	    /// Maps each field's label, or its name when the label is null or empty, to TableName + "x"
	    /// + Name. E.g. table "T", field "F" gives "TxF". Needs managerRENROZA set first.
	    /// </summary>
	    internal Hashtable BuildCustomEntityFields()
	    {
	        Hashtable ht = new Hashtable();

	        foreach (CustomEntityFieldDescriptor ced in this.managerRENROZA.Descriptors)
	        {
	            if (ced.CustomLabel != null
	                && ced.CustomLabel != "")
	            {
	                ht.Add(ced.CustomLabel, string.Concat(ced.FieldDescriptor.TableName, "x", ced.FieldDescriptor.Name));
	            }
	            else
	            {
	                ht.Add(ced.FieldDescriptor.Name, string.Concat(ced.FieldDescriptor.TableName, "x", ced.FieldDescriptor.Name));
	            }
	        }
	        return ht;
	    }

        #endregion
    }
}
