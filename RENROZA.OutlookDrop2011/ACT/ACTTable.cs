using Act.Framework;
using Act.Framework.ComponentModel;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Features;
using DevExpress.XtraEditors.Filtering;
using System;
using System.Collections;
using System.Windows.Forms;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;
using RENROZA.OutlookDrop.Forms;

namespace RENROZA.OutlookDrop.ACT
{
    /// <summary>
    /// Finds, creates or deletes the custom sub-entity table through one ActFramework instance and
    /// keeps its descriptor and manager.
    /// </summary>
    public partial class ACTTable
    {
        public CustomEntityDescriptor descriptorRENROZA;
        public CustomSubEntityManager<CSE_CLASS> managerRENROZA;
        #region Private_Stuff

        internal CustomEntityData entityData;
        internal bool databaseUnlocked;
        internal ActFramework framework;

        #endregion

        #region Main_Methods

        #region Constructor

        /// <summary>
        /// Stores the framework that every later lookup, lock and schema call goes through.
        /// </summary>
        public ACTTable(ActFramework actFramework)
        {

            framework = actFramework;
        }

        #endregion


        #region RENROZA_InitializeCSE

        // Initialize the CustomSubEntity data
        internal CustomEntityData GetEntityData()
        {

            // initialize all the data for the holder
            entityData = new CustomEntityData();
            entityData.CSE_Descriptor = null;
            entityData.CSE_Manager = null;
            entityData.CSE_IsValid = false;
            
            
            // Check the REGISTRY is Present (if someone deletes, then rebuild it);
            string _regKey = Parser.GetCorrectPath(Registry.GetRegAct(framework));
            String regValue = Registry.GetRegistry(_regKey, AppInfo.AppnameShort);
            // A missing or unparsable value counts as false, so setup is offered until the Ignore
            // choice has been stored.
            bool setupIgnored = Parser.GetBoolValue(regValue, false);

            // Skip if the user chose to ignore the setup before
            if (setupIgnored)
                return entityData;
            
            // see if the RENROZA entity exists
            descriptorRENROZA = Feature.EntityProvider_CustomEntity.GetCustomEntityDescriptorByName
                                (ActFramework.GetCustomEntityProviderService(framework), EntityNames.ENTITY_OutlookDrop);

            //If the entity doesn't exist - open the dialog and see what the end-user wants to do!
            if (descriptorRENROZA == null)
            {

                //Collections we can edit... Yippee!
                if (FeatureManager.IsPending(framework, FeatureManager.Database_DefineFields))
                {
                    DialogResult result = new DatabaseSetup(framework).ShowDialog();

                    // Any result other than Yes, No or Ignore falls through to the final return
                    // with CSE_IsValid still false.
                    switch (result)
                    {

                        case DialogResult.Yes:

                            // When this returns true, nothing is changed and no lock is taken.
                            if (ActFramework.GetDatabaseIntegrityService(framework))
                            {
                                MessageBox.Show("Error - Undo may resolve! ", AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return entityData;
                            }
                            else
                            {
                                //Recreate the Table!
                                SetupDatabase();

                                //THE TABLE DIDN'T GET CREATED PROPERLY - POSSIBLY WRONG ENTITY NAME!
                                if (descriptorRENROZA == null)
                                    return entityData;

                                //otherwise carry on....
                                entityData.CSE_Descriptor = descriptorRENROZA;
                                // This only runs after SetupDatabase has left descriptorRENROZA
                                // non-null.
                                entityData.CSE_Manager = ActFramework.GetCustomEntityProviderService(framework).GetCustomSubEntityManager<CSE_CLASS>(descriptorRENROZA);
                                managerRENROZA = entityData.CSE_Manager;
                                entityData.CSE_IsValid = true;

                                break;
                            }

                        case DialogResult.No:

                            //Do Nothing - just return as huh?
                            return entityData;

                        case DialogResult.Ignore:

                            // Writes "True" under the same value name that is read at the start,
                            // so later loads return before looking for the entity.
                            Registry.SetRegistry(_regKey, Parser.GetTrueFalse(true));
                            return entityData;

                    }


                }
                else
                    return entityData;

            }
            else // initialize the data
            {
                entityData.CSE_Descriptor = descriptorRENROZA;
                entityData.CSE_Manager = ActFramework.GetCustomEntityProviderService(framework).GetCustomSubEntityManager<CSE_CLASS>(descriptorRENROZA);
                managerRENROZA = entityData.CSE_Manager;

                //Build the field map....
                BuildFieldMap();

                // Set last, so CSE_IsValid is true only when both the descriptor and the manager
                // have been assigned.
                entityData.CSE_IsValid = true;
            }

            return entityData;
        }

        #endregion

        #region CreateCustomEntityTable

        //Pseudo-lock - Create the ACT Database... Create the LOCK!
        internal void SetupDatabase()
        {

            //Create a wait form
            MarqueeForm marquee = new MarqueeForm("Please wait whilst \r\n database changes occur...");
            marquee.Show();
            marquee.StartMarquee();
            // Lets the marquee paint before the blocking lock and schema calls.
            Application.DoEvents();

            //Attempt to get access... Lock it!
            ActFramework.GetMyDatabaseConnectionService(framework).OnDatabaseLocked += new DatabaseLockHandler(ACT_CreateCustomEntityTable_Complete);
            ActFramework.TryAttemptToGetDatabaseLock(framework, DatabaseLockReason.AutomaticallyMadeChanges);

            // The lock request does not block. This loop pumps Windows messages until the
            // OnDatabaseLocked handler sets databaseUnlocked, so the schema changes below run only
            // after the lock event has arrived.
            while (databaseUnlocked == false)
            {
                Application.DoEvents();
            }

            marquee.StopMarquee();
            marquee.Close();
            marquee.Dispose();


            //Create progress bar - to hook up with the number of columns etc.
            int counter = 0;
            // The bar runs from 0 to 12. The twelve counter steps below report positions 0 to 11, and
            // the last update jumps straight to 12.
            Progress progress = new Progress(0, 12, 1, "Please wait whilst \r\n database is created.....");
            progress.Show();
            Application.DoEvents();

            //Wrap all the Custom Entity Methods in a TryCatch in case something BAD happens!
            try
            {
                progress.UpdateProgressPosition(counter++, true);
                progress.UpdateProgressPosition(counter++, true);
                // This assigns the class field. GetEntityData checks it after this method
                // returns; if creating the entity or any of its fields throws, the catch sets it
                // back to null.
                descriptorRENROZA = Feature.EntityProvider_CustomEntity.CreateEntityDescriptor
                    (ActFramework.GetCustomEntityProviderService(framework), EntityNames.ENTITY_OutlookDrop, AppInfo.AppnameShort, ParentEntity.Accounts, true);
                progress.UpdateProgressPosition(counter++, true);

                AddNewFieldToDatabase(RecordType.CustomSubEntity, descriptorRENROZA, Strings.LinkedEntityID_Name, FieldDataType.Integer, "Hidden");
                progress.UpdateProgressPosition(counter++, true);

                AddNewFieldToDatabase(RecordType.CustomSubEntity, descriptorRENROZA, Strings.LinkedEntityTypeID_Name, FieldDataType.Integer, "Hidden");
                progress.UpdateProgressPosition(counter++, true);

                AddNewFieldToDatabase(RecordType.CustomSubEntity, descriptorRENROZA, Strings.LinkedNoteID_Name, FieldDataType.Note, "Common");
                progress.UpdateProgressPosition(counter++, true);

                AddNewFieldToDatabase(RecordType.CustomSubEntity, descriptorRENROZA, Strings.LinkedEntityTypeCaption1_Name, FieldDataType.Integer, "Hidden");
                progress.UpdateProgressPosition(counter++, true);

                AddNewFieldToDatabase(RecordType.CustomSubEntity, descriptorRENROZA, Strings.LinkedEntityTypeCaption2_Name, FieldDataType.Integer, "Hidden");
                progress.UpdateProgressPosition(counter++, true);

                // The fields the Contacts and Opportunities tabs write, read back and sort by.
                foreach (string field in new string[] { "AttachmentSpecKey", "FileName", "OD_T_ATTACH", "OD_D_FUB" })
                {
                    AddNewFieldToDatabase(RecordType.CustomSubEntity, descriptorRENROZA, field, FieldDataType.Text, "Common");
                    progress.UpdateProgressPosition(counter++, true);
                }
                AddNewFieldToDatabase(RecordType.CustomSubEntity, descriptorRENROZA, "Data", FieldDataType.Date, "Common");
                AddNewFieldToDatabase(RecordType.CustomSubEntity, descriptorRENROZA, "OD_C_TYPE", FieldDataType.Date, "Common");

                progress.UpdateProgressPosition(12, true);

                //Close, Dispose!

                progress.Close();
                progress.Dispose();


                //If no error then we are happy..
                MessageBoxEx messageOK = new MessageBoxEx("RENROZA - Database created successfully!", true);
                messageOK.ShowDialog();
            }
            catch (Exception ex)
            {
                //Close, Dispose!
                progress.Close();
                progress.Dispose();
                descriptorRENROZA = null;

                MessageBox.Show("Error - Contact Alex. Exception Log: " + ex.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            //END - Lock Bit
            ActFramework.GetMyDatabaseConnectionService(framework).ReleaseLock();

        }

        //LOCK EVENT
        private void ACT_CreateCustomEntityTable_Complete(object sender, DatabaseLockInformation e)
        {
            databaseUnlocked = true;
            // A new delegate for the same method and target compares equal, so this removes the
            // subscription added before the lock request and the handler fires only once per
            // request.
            ActFramework.GetMyDatabaseConnectionService(framework).OnDatabaseLocked -= new DatabaseLockHandler(ACT_CreateCustomEntityTable_Complete);
        }

        //Very Helpful Function
        private void AddNewFieldToDatabase(RecordType _t, CustomEntityDescriptor _d, string _fieldName, FieldDataType _type, string _fieldGUIProp)
        {

            //Add new hidden phone templates.
            if (_type == FieldDataType.Phone)
            {
                // Phone fields become only a phone template. The descriptor and GUI property are
                // not used.
                PhoneTemplate phone = new PhoneTemplate(_fieldName, _t);
                ActFramework.GetPhoneTemplateService(framework).SavePhoneTemplate(phone);
                return;
            }

            // Create the field and add it to Act.
            FieldDescriptor Field = null;
            // Without a descriptor the field is attached to the record type instead of the custom
            // entity.
            if (_d == null)
            {
                Field = new FieldDescriptor(_fieldName, _fieldName, _t, _type);
            }
            else
            {
                Field = new FieldDescriptor(_fieldName, _fieldName, _d, _type);
            }

            

            //Add the SIZE to the string and the Datatype to the Decimal
            // A value in the form "precision/scale", such as "10/2", gives
            // DecimalPrecisionAttribute(10, 2). int.Parse throws FormatException on a non-numeric
            // part, and values such as "Hidden" or "Common" add no property.
            if (_fieldGUIProp.Contains("/"))
            {
                string[] _precSize = _fieldGUIProp.Split(new string[] { "/" }, StringSplitOptions.None);
                Field.Properties.AddProperty(FieldProperty.DecimalPrecision, new DecimalPrecisionAttribute(int.Parse(_precSize[0]), int.Parse(_precSize[1])));
            }

            //Update the database
            Field.AllowResize = true;
            Field.CaptionWasEdited = false;
            Field.DeveloperNameIsRestricted = false;
            ActFramework.GetDatabaseTableService(framework).AddField(Field);

          



        }

        #endregion


        #region Release and Fix

        //Unlock...
        internal void RemoveDatabase()
        {
            //Attempt to get access... Lock it!
            ActFramework.GetMyDatabaseConnectionService(framework).OnDatabaseLocked += new DatabaseLockHandler(ACT_CreateCustomEntityTable_Complete);
            ActFramework.TryAttemptToGetDatabaseLock(framework, DatabaseLockReason.AutomaticallyMadeChanges);
            
            // As in SetupDatabase, the table is deleted only after the lock event has arrived.
            while (databaseUnlocked == false)
            {
                Application.DoEvents();
            }

            descriptorRENROZA = Feature.EntityProvider_CustomEntity.GetCustomEntityDescriptorByName
                                (ActFramework.GetCustomEntityProviderService(framework), EntityNames.ENTITY_OutlookDrop);

            // When no table is found, nothing is deleted, but the lock is still released below.
            if (descriptorRENROZA != null)
            {
                try
                {
                    ActFramework.GetCustomEntityProviderService(framework).DeleteTable(descriptorRENROZA);
                    

                    MessageBox.Show("Restart required!", AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error deleting database. Contact Alex for instructions! " + ex.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            //END - Lock Bit
            ActFramework.GetMyDatabaseConnectionService(framework).ReleaseLock();
        }



        #region CreateReg

        internal ErrorData CopyRequiredFile()
        {
            string sub = "AppDataPath";
            string _regKey = Parser.GetCorrectPath(Registry.GetRegAct(framework));
            // Example: with a key of C:\X and a short name of Y, fullDir is C:\X\Y.
            String fullDir = _regKey + System.IO.Path.DirectorySeparatorChar + AppInfo.AppnameShort;

            ErrorData _err = new ErrorData();
            _err.ErrorMsg = "";
            _err.ErrorString = "";
            _err.isError = false;

            // sub is appended with no separator, so with the example above the folder checked is
            // C:\X\YAppDataPath.
            if (!System.IO.Directory.Exists(fullDir + sub))
            {

                //Create the normal appData directory
                String normal = Parser.GetCorrectPath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
                String program = normal + System.IO.Path.DirectorySeparatorChar  + AppInfo.AppnameShort;
                String path = Parser.GetCorrectPath(Registry.GetRegistryHKLM("AppData", program));


                try
                {
                    // Directory.Move throws IOException if the destination exists or lies on
                    // another volume. The exception is returned in ErrorData instead of being
                    // rethrown.
                    System.IO.Directory.Move(path + sub, fullDir + sub); 

                    //Now Restart
                    _err.ErrorMsg = "Success! Act for Windows will now close and restart.";
                    // isError stays false, so the message alone carries the result.
                    return _err;
                }
                catch (Exception ex)
                {
                    _err.isError = true;
                    _err.ErrorMsg = ex.Message;
                    _err.ErrorString = ex.StackTrace;

                    return _err;

                }
            }
            else
            {
                // Reached when the destination folder already exists. isError stays false on this
                // path.
                _err.ErrorMsg = "Error - unable to find Act for Windows AppData folder. Restore or send logfiles to Alex.";
                return _err;
            }




        }

        #endregion Regn

        #endregion

        #region Accessing_Data

        //Put into a Hashtable
        internal Hashtable BuildFieldMap()
        {

            Hashtable columnDictionary = new Hashtable();
            // Hashtable.Add throws ArgumentException if two fields produce the same key.
            foreach (CustomEntityFieldDescriptor field in managerRENROZA.Fields)
            {
                if (field.SystemCode != null && !field.SystemCode.Equals(""))
                {
                    // The key is SystemCode when it is non-empty, otherwise Code. The value is
                    // "TableName/Code"; for example, table T with code C gives "T/C".
                    columnDictionary.Add(field.SystemCode, field.TableName + "/" + field.Code);
                }
                else
                {
                    columnDictionary.Add(field.Code, field.TableName + "/" + field.Code);
                }
            }
            return columnDictionary;
        }

        #endregion

        #endregion
    }
}
