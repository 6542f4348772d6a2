/*
 * Shows, on a tab page, a grid of the CSE_CLASS sub-entities stored for the current contact, and
 * lets the user open or remove them or add new ones by dropping files onto the grid. The
 * constructor builds the controls and hooks application events. It also loads preferences,
 * prepares the local attachment folder and the row table, and tries to open a reader on Outlook's
 * mail store. Contact changes, the control becoming visible, a deletion and a drop all end in
 * RefreshContacts, which reloads the sub-entities into ContactTable and binds it to the grid. A
 * drop writes each file into the attachment folder and then attaches it to the contact that is
 * current at drop time. BeforeLogoff unhooks the events hooked by the constructor and by
 * AttachContactListEvents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Diagnostics;
using System.IO;
using System.Data;

using DeployLX.Licensing.v5;

using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;
using Act.Shared.Diagnostics;
using Act.UI;
using Act.UI.LayoutDesigner;
using Act.UI.ProxyClasses;
using Act.UI.TabPage;

using DevExpress.LookAndFeel;
using DevExpress.Data;
using DevExpress.Skins;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.FilterEditor;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using a;

using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common.Utils;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Forms;
using RENROZA.OutlookDrop.Outlook;
using RENROZA.OutlookDrop.Preferences;

using TraceSwitch = Act.Shared.Diagnostics.TraceSwitch;
using TraceLevel = System.Diagnostics.TraceLevel;

namespace RENROZA.OutlookDrop.Controls
{   
   [TraceCategory( TraceCategory.Application )]
   public sealed partial class OutlookDropTabContacts : UserControl
   {
      /// <summary>
      /// Host application; source of the logon state, the current contact, the contact list and the
      /// database folder.
      /// </summary>
      private ActApplication ActHost;

      /// <summary>
      /// Reads, fetches and deletes the CSE_CLASS sub-entities that fill the grid.
      /// </summary>
      private CustomSubEntityManager<CSE_CLASS> CustomEntityManager;

      /// <summary>
      /// Backing store for Switch, created on first use and shared by all instances.
      /// </summary>
      private static TraceSwitch TraceSwitchCache;

      /// <summary>
      /// Contact that was current at the last refresh; its sub-entities are the ones loaded into
      /// the grid.
      /// </summary>
      private MutableEntity CurrentEntity;

      private ACTPluginHelper PluginHelper;

      private DataGridViewCellStyle GridCellStyle = new DataGridViewCellStyle();
      
      /// <summary>
      /// Full path of the attachment folder, always ending in a backslash, so file names can be
      /// appended directly.
      /// </summary>
      private string LocalStoragePath;

      /// <summary>
      /// Tab control two levels above this control, set in the Load handler; a drop uses it to
      /// bring this tab to the front.
      /// </summary>
      private ActTabControl ParentTabControl;

      private bool IsInitialized = false;

      private const string FileDialogFilter = "All Files (*.*)|*.*|Word Files (*.doc, *.docx, *.rtf)|*.doc;*.docx;*.rtf|Excel Files (*.xls, *.xlsx, *.xlc, *.xlcx, *.xlw, *.xlwx)|*.xls;*.xlsx;*.xlc;*.xlcx;*.xlw;*.xlwx|Powerpoint Files (*.ppg, *.ppgx, *.pps, *.ppx, *.ppt, *.pptx, *.ppz, *.ppzx)|*.ppg;*.ppgx;*.pps;*.ppx;*.ppt;*.pptx;*.ppz;*.ppzx|Text Files (*.txt)|*.txt|Graphic Files (*.bmp, *.gif, *.jpg, *.png)|*.bmp;*.gif;*.jpg;*.png";

      /// <summary>
      /// True from construction until the Load handler runs; while set, OnActivePanelChanged does
      /// not reload preferences.
      /// </summary>
      private bool IsInitializing = true;

      /// <summary>
      /// After ConnectToOutlook it holds the full path of the store file, not only the registry
      /// value.
      /// </summary>
      private string OutlookRegistryPath;

      /// <summary>
      /// Result of ConnectToOutlook; when false, OutlookSession is not handed on to
      /// AttachmentStore.
      /// </summary>
      private bool IsOutlookReady;

      /// <summary>
      /// Reader on the store file; it is only assigned when its constructor succeeds.
      /// </summary>
      private MsgFileReader OutlookSession;

      /// <summary>
      /// Replaced by every LoadPreferences call, so other code must read this field again rather
      /// than keep the old object.
      /// </summary>
      private Prefs CurrentPreferences = new Prefs();

      /// <summary>
      /// Contact list whose ItemAdded and ItemChanged events are hooked; it stays null until
      /// AttachContactListEvents runs, which OnBeforeLogoff checks.
      /// </summary>
      private ContactList ContactItems;

      private Contact SelectedContact;

      private Contact ChangedContact;

      private string PendingDropText = "";

      /// <summary>
      /// Rows shown in the grid, one per sub-entity, rebuilt in place by each refresh.
      /// </summary>
      private DataTable ContactTable;

      /// <summary>
      /// Container for the non-visual components, disposed in Dispose.
      /// </summary>
      private IContainer Components;

      private Panel ButtonPanel;

      /// <summary>
      /// Gets the raw sub-entity list on each refresh, alongside the table that the grid shows.
      /// </summary>
      private BindingSource ContactBindingSource;

      private GridControl ContactGrid;

      /// <summary>
      /// Main view of ContactGrid; the focused row's hidden ID column is what the open and remove
      /// actions read.
      /// </summary>
      private GridView ContactGridView;

      private DefaultLookAndFeel LookAndFeel;

      private Panel GridPanel;

      private SimpleButton PreferencesButton;

      private SimpleButton RemoveButton;

      /// <summary>
      /// InitializeComponent must run first, because the handlers hooked below and RefreshContacts
      /// use the grid, view and buttons it creates. CreateContactTable must also finish before any
      /// refresh can run, since RefreshContacts fills ContactTable without checking it for null.
      /// </summary>
      public OutlookDropTabContacts( ActApplication actApplication, CustomSubEntityManager<RENROZA.OutlookDrop.ACT.CSE_CLASS> managerOutlookDrop, ACTPluginHelper actPluginhelper )
      {
         InitializeComponent();

         GridCellStyle.Format = StringTable.Lookup(167);

         ActHost = actApplication;
         CustomEntityManager = managerOutlookDrop;
         PluginHelper = actPluginhelper;

         ActHost.CurrentContactChanged += new EventHandler(OnRefreshRequested);
         ActHost.AfterLogon += new EventHandler(AttachContactListEvents);
         VisibleChanged += new EventHandler(OnVisibleChanged);
         ActHost.BeforeLogoff += new EventHandler(OnBeforeLogoff);
         ActHost.ApplicationState.BeforeLayoutChange += new ActApplicationState.LayoutChangeHandler(OnLayoutChanging);
         ActHost.ApplicationState.AfterLayoutChange += new ActApplicationState.LayoutChangeHandler(OnLayoutChanged);
         ActHost.ActivePanelChanged += new ActivePanelChange(OnActivePanelChanged);

         LoadPreferences();
         InitializeLocalStorage();
         CreateContactTable();

         // A missing or unreadable store does not stop construction; only the flag stays false and
         // attachments are made without mail data.
         IsOutlookReady = ConnectToOutlook();
      }
      
      void LoadPreferences()
      {
         // LoadFromRegistry returns the instance that is kept. The earlier object is replaced, not updated
         // in place.
         CurrentPreferences = CurrentPreferences.LoadFromRegistry();
      }

      /// <summary>
      /// Finds Outlook's store file and opens a reader on it, returning whether that worked. The
      /// folder comes from a registry value. A backslash is added when missing, then the fixed file
      /// name Outlook.pst, so a value of a folder with or without a trailing slash yields the same
      /// path. An empty value or a file that does not exist returns false without a message. Only a
      /// failure while opening the reader shows a warning box.
      /// </summary>
      bool ConnectToOutlook()
      {
         OutlookRegistryPath = Registry.GetRegistryHKLM(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles\Outlook\9375CFF0413111d3B88A00104B2A6676\0a0d020000000000c000000000000046", @"001f0102", "");
      
         if ("".Equals(OutlookRegistryPath))
            return false;

         if (!OutlookRegistryPath.EndsWith(@"\"))
            OutlookRegistryPath = OutlookRegistryPath + @"\";
      
         OutlookRegistryPath = OutlookRegistryPath + @"Outlook.pst";
         if (!File.Exists(OutlookRegistryPath))
            return false;
      
         try
         {
            OutlookSession = new MsgFileReader(OutlookRegistryPath);
		  }
		  catch( Exception )
		  {
            "There is a problem connecting with MS Outlook's mail storage. Please make sure you have Outlook 2007 installed on this workstation.".Message_PluginCaption( AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Warning );
			return false;
		  }
		  
		  return true;
      }

      /// <summary>
      /// Reloads preferences from the registry each time the panel named by that table entry
      /// becomes active. Before the Load handler has run the constructor's load is still current,
      /// so it is skipped.
      /// </summary>
      void OnActivePanelChanged(string panelName)
      {
         if (string.Equals(panelName, StringTable.Lookup(308)))
         {
            if (!IsInitializing)
               LoadPreferences();
         }
      }

      /// <summary>
      /// Runs after each logon and hooks the list events on whatever list is current then, so
      /// ContactItems always refers to the list whose events are hooked.
      /// </summary>
      void AttachContactListEvents(object sender, EventArgs e)
      {
         ContactItems = ActHost.ApplicationState.CurrentContactList;
         ContactItems.ItemAdded += new DataListChangeEventHandler(OnContactAdded);
         ContactItems.ItemChanged += new DataListChangeEventHandler(OnContactChanged);
      }
   
      /// <summary>
      /// Only records the changed contact and picks up the current list again; it does not refresh
      /// the grid.
      /// </summary>
      void OnContactChanged( object sender, DataListChangeEventArgs e)
      {
         ChangedContact = (Contact)e.Item;
      
         ContactItems = ActHost.ApplicationState.CurrentContactList;
      }

      /// <summary>
      /// Each added contact gets its Updated event tied to a refresh, so edits to that contact
      /// reload the grid.
      /// </summary>
      void OnContactAdded(object sender, DataListChangeEventArgs e)
      {
         SelectedContact = (Contact)e.Item;
         SelectedContact.Updated += new MutableEntity.UpdatedEventHandler(OnRefreshRequested);
      }

      void RefreshContactItems()
      {
         ContactItems = ActHost.ApplicationState.CurrentContactList;
      
         SelectedContact.Updated -= new MutableEntity.UpdatedEventHandler(OnRefreshRequested);
      }
   
      /// <summary>
      /// Builds LocalStoragePath as the database's supplemental files folder plus an Attach
      /// subfolder, and creates that folder when it does not exist. Imported files are written
      /// there, so it must exist before the first drop.
      /// </summary>
      private void InitializeLocalStorage()
      {
         LocalStoragePath = ActHost.ActFramework.Database.SupplementalFilesFolder.ToString();
	   
	      if (!LocalStoragePath.EndsWith("\\"))
		      LocalStoragePath = LocalStoragePath + @"\";
		   
	      LocalStoragePath = LocalStoragePath + @"Attach\";
		   
		   if (!Directory.Exists(LocalStoragePath))
		      Directory.CreateDirectory(LocalStoragePath);
      }
   
      /// <summary>
      /// Defines the grid's columns. Two columns get a shared data type, resolved from a type name,
      /// and all others stay at the DataTable default. The column names must match the keys
      /// RefreshContacts writes and the grid column names it configures, because both look them up
      /// by the same table entries.
      /// </summary>
      void CreateContactTable()
      {
         ContactTable = new DataTable();
	  
         ContactTable.Columns.Add(StringTable.Lookup(182));
         ContactTable.Columns.Add(StringTable.Lookup(183));
         ContactTable.Columns.Add(StringTable.Lookup(57));
         ContactTable.Columns.Add(StringTable.Lookup(184));
         ContactTable.Columns[StringTable.Lookup(184)].DataType = Type.GetType(StringTable.Lookup(185));
         ContactTable.Columns.Add(StringTable.Lookup(186));
         ContactTable.Columns[StringTable.Lookup(186)].DataType = Type.GetType(StringTable.Lookup(185));
         ContactTable.Columns.Add(StringTable.Lookup(58));
         ContactTable.Columns.Add(StringTable.Lookup(187));
         ContactTable.Columns.Add(StringTable.Lookup(188));
         ContactTable.Columns.Add(StringTable.Lookup(189));
         ContactTable.Columns.Add(StringTable.Lookup(83));
         ContactTable.Columns.Add(StringTable.Lookup(190));
      }
   
      /// <summary>
      /// Runs once the control is placed. The cast assumes the parent of this control's parent is
      /// an ActTabControl; any other host throws here.
      /// </summary>
      void OutlookDropTabContacts_Load(object sender, EventArgs e)
      {
         ParentTabControl = (ActTabControl)(object)this.Parent.Parent;
         IsInitializing = false;
      }

      /// <summary>
      /// Both overloads refresh with the same source label, so handlers with and without event
      /// arguments can share one path.
      /// </summary>
      void OnRefreshRequested(object sender, EventArgs e)
      {
         RefreshContacts(StringTable.Lookup(309));
      }

      void OnRefreshRequested()
      {
         RefreshContacts(StringTable.Lookup(309));
      }

      /// <summary>
      /// Makes sure a grid and a view exist before a layout change, because OnLayoutChanged
      /// disposes them.
      /// </summary>
      void OnLayoutChanging(LayoutFileInfo layoutFile)
      {
         if (ContactGrid == null )
            ContactGrid = new GridControl();
        
         if (ContactGridView == null )
            ContactGridView = new GridView();
      }
   
      void OnLayoutChanged(LayoutFileInfo layoutFile)
      {
         // The grid is disposed only for contact layouts. Other layout types leave it untouched.
         // The fields are cleared, so OnLayoutChanging creates them again.
         if (layoutFile.layoutType == LayoutType.Contact)
         {
            ContactGrid.Dispose();
            ContactGridView.Dispose();
            ContactGrid = null;
            ContactGridView = null;
         }
      }
   
      void OnBeforeLogoff(object sender, EventArgs e)
      {
         // The plug-in adds a new tab once a database is open again, so this one lets go of every
         // application and list event it hooked, once, at logoff.
         ActHost.BeforeLogoff -= new EventHandler(OnBeforeLogoff);
      
         VisibleChanged -= new EventHandler(OnVisibleChanged);
         ActHost.CurrentContactChanged -= new EventHandler(OnRefreshRequested);
         ActHost.AfterLogon -= new EventHandler(AttachContactListEvents);
         ActHost.ApplicationState.BeforeLayoutChange -= new ActApplicationState.LayoutChangeHandler(OnLayoutChanging);
         ActHost.ApplicationState.AfterLayoutChange -= new ActApplicationState.LayoutChangeHandler(OnLayoutChanged);
         ActHost.ActivePanelChanged -= new ActivePanelChange(OnActivePanelChanged);
         if (ContactItems != null)
         {
            ContactItems.ItemAdded -= new DataListChangeEventHandler(OnContactAdded);
            ContactItems.ItemChanged -= new DataListChangeEventHandler(OnContactChanged);
         }
      }
   
      /// <summary>
      /// Refreshes only when the control becomes visible, not when it is hidden.
      /// </summary>
      void OnVisibleChanged(object sender, EventArgs e)
      {
         if (Visible)
         {
            RefreshContacts(StringTable.Lookup(310));
         }
      }
   
      /// <summary>
      /// Reloads the grid for the current contact; source is written to the log only. Each missing
      /// prerequisite (no logon, no current contact, no manager, no sort field) logs and returns,
      /// leaving the previous rows in place. Any exception is sent to the trace only when the trace
      /// switch allows errors, and is otherwise dropped.
      /// </summary>
      void RefreshContacts( string source)
      {
         PluginHelper.Logger.WriteLog( false, "Event to Refresh Contact List Fired from >> " + source, false );
      
         try
         {
            if ((ActHost != null) && ActHost.ActFramework.IsLoggedOn)
            {
               PluginHelper.Logger.WriteLog( false, "Current User Selected", false );
               CurrentEntity = ActHost.ApplicationState.CurrentContact;
            
               if (CurrentEntity != null)
               {
                  PluginHelper.Logger.WriteLog( false, "Current Entity Type Selected", false );
               
                  if (CustomEntityManager != null)
                  {
                     // The sort descriptor is needed before the fetch, so a failure to get it ends
                     // the refresh without touching the table.
                     CustomEntityFieldDescriptor createdOnDescriptor = null;
                     CustomEntityList<CSE_CLASS> entities;
                  
                     try
                     {
                        createdOnDescriptor = CustomEntityManager.GetCustomEntityFieldDescriptor(StringTable.Lookup(199), FieldNameType.Personalized);
                     }
                     catch (System.Exception ex)
                     {
                        PluginHelper.Logger.WriteLog( true, "Problem retrieving Field Descriptor for CreatedOn; Error >> " + ex.Message, false );
                     
                        return;
                     }
                  
                     if ((createdOnDescriptor == null))
                     {
                        PluginHelper.Logger.WriteLog( true, "Created on Descriptor was NULL", false );
                     
                        return;
                     }
                  
                     PluginHelper.Logger.WriteLog( false, "Field Descriptor, Predicate and Sort Retrieved", false );

                     // Fetches the contact's sub-entities in ascending order of the descriptor's
                     // field.
                     entities = CustomEntityManager.GetCustomSubEntities(CurrentEntity, new SortCriteria[] {
										new SortCriteria(createdOnDescriptor, ListSortDirection.Ascending)
									});
				  
                     PluginHelper.Logger.WriteLog( false, "Entity List Retrieved", false );
                  
                     // Clears the rows but keeps the columns, so the column set from
                     // CreateContactTable is reused on every refresh.
                     ContactTable.Clear();

		        	 PluginHelper.Logger.WriteLog( false, "DataTable Cleared, Row Count = >> " + entities.Count.ToString(), false );
                  
                     for (int index = 0; index < entities.Count; index++ )
                     {
                        CSE_CLASS entity = entities[index];
                        DataRow datarow = ContactTable.NewRow();
                        datarow[StringTable.Lookup(182)] = (object)entity.ID;
                        datarow[StringTable.Lookup(183)] = entity.ToString();
                        datarow[StringTable.Lookup(184)] = (object)entity.Created;
                        datarow[StringTable.Lookup(57)] = entity.Fields[StringTable.Lookup(57), FieldNameType.Personalized];
                        datarow[StringTable.Lookup(186)] = entity.Fields[StringTable.Lookup(186), FieldNameType.Personalized];
                        datarow[StringTable.Lookup(58)] = entity.Fields[StringTable.Lookup(58), FieldNameType.Personalized];
                        datarow[StringTable.Lookup(187)] = entity.Fields[StringTable.Lookup(187), FieldNameType.Personalized];
                        datarow[StringTable.Lookup(188)] = entity.Fields[StringTable.Lookup(188), FieldNameType.Personalized];
                        datarow[StringTable.Lookup(189)] = entity.Fields[StringTable.Lookup(189), FieldNameType.Personalized];
                        datarow[StringTable.Lookup(83)] = entity.Fields[StringTable.Lookup(83), FieldNameType.Personalized];
                        datarow[StringTable.Lookup(190)] = entity.Fields[StringTable.Lookup(190), FieldNameType.Personalized];
                        ContactTable.Rows.Add(datarow);
                        // Marks the row as unchanged right after adding it, so the table holds no
                        // pending changes once loading ends.
                        ContactTable.AcceptChanges();
                     }
                  
                     PluginHelper.Logger.WriteLog( false, "DataGridView Loaded", false );
                  
                     // The grid is rebound on each refresh, even though the table object is the
                     // same one.
                     ContactGrid.DataSource = ContactTable;
                  
                     PluginHelper.Logger.WriteLog( false, "Data Bound to GridView", false );
                  
                     ContactBindingSource.DataSource = entities;
                     PluginHelper.Logger.WriteLog( false, "Entity List Bound to BindingSource for EntityImageListBox (datasource) - Is Pro = ", false );
                  
        			 // The arguments are ignored, so null is passed here.
        			 UpdateRemoveButton( null, null );
                  
                     // Column setup runs only once the view has columns for the bound table. It
                     // hides the ID column and some others, sets captions, and shows the column
                     // named by entry 186 first, sorted descending, with its own display format.
                     // That sort decides the displayed order, over the ascending order of the
                     // fetch.
                     if (ContactGridView.Columns.Count > 0)
                     {
                        GridColumnCollection columns = ContactGridView.Columns;
                        columns[StringTable.Lookup(182)].Visible = false;
                        columns[StringTable.Lookup(57)].Caption = StringTable.Lookup(57);
                        columns[StringTable.Lookup(57)].Visible = false;
                        columns[StringTable.Lookup(184)].Caption = StringTable.Lookup(200);
                        columns[StringTable.Lookup(184)].Visible = false;
                        columns[StringTable.Lookup(58)].Caption = StringTable.Lookup(201);
                        columns[StringTable.Lookup(58)].Visible = false;
                        columns[StringTable.Lookup(190)].Visible = false;
                        columns[StringTable.Lookup(186)].Caption = StringTable.Lookup(202);
                        columns[StringTable.Lookup(186)].DisplayFormat.FormatString = StringTable.Lookup(203);
                        columns[StringTable.Lookup(186)].VisibleIndex = 0;
                        columns[StringTable.Lookup(186)].SortOrder = ColumnSortOrder.Descending;
                        columns[StringTable.Lookup(58)].Caption = StringTable.Lookup(201);
                        ContactGridView.BestFitColumns();
                     }
                  }
                  else
                  {
                     PluginHelper.Logger.WriteLog( true, "Custom Entity Manager was NULL", false );
                  }
               }
               else
               {
                  PluginHelper.Logger.WriteLog( true, "Current Entity Type was NULL", false );
               }
            }
            else
            {
               PluginHelper.Logger.WriteLog( true, "Current User or Application was NULL", false );
            }
         }
         catch (System.Exception ex)
         {
            if (Switch.TraceError)
            {
               Act.Shared.Diagnostics.Trace.WriteLine(StringTable.Lookup(204) + ex.ToString(), Switch.DisplayName, TraceLevel.Error);
            }
         }
      }
   
      /// <summary>
      /// Calls Update on the contact only when its Edited value equals the date parsed from entry
      /// 205. Returns false only if that update throws; otherwise returns true.
      /// </summary>
      bool UpdateVisitedOn(Contact contact)
      {
         PluginHelper.Logger.WriteLog( false, "Contact Visited On Value is >> " + contact.Edited.ToString(), false );
      
         if (contact.Edited == DateTime.Parse(StringTable.Lookup(205)))
         {
            try 
            {
               PluginHelper.Logger.WriteLog( false, "Changing Contact Visited On To >> CurrentDate", false );
           
               contact.Update();
            }
            catch (System.Exception ex)
            {
               PluginHelper.Logger.WriteLog( false, "Problem Updating ContactVisitedOn. Error >> " + ex.Message, false );
            
               return false;
            }
         }
      
         PluginHelper.Logger.WriteLog( false, "Update Contact Visited On Process Completed", false );
      
         return true;
      }
   
      /// <summary>
      /// Creates the trace switch on first use and returns the cached one afterwards.
      /// </summary>
      static TraceSwitch Switch
      {
         get
         {
            if ((TraceSwitchCache == null))
               TraceSwitchCache = new TraceSwitch(typeof(OutlookDropTabContacts));
        	        
            return TraceSwitchCache;
         }
      }
   
      /// <summary>
      /// Enables Remove only while at least one grid row is selected; it runs after every refresh
      /// and on each click in the grid.
      /// </summary>
      void UpdateRemoveButton( object sender, EventArgs e)
      {
         RemoveButton.Enabled = ContactGridView.SelectedRowsCount > 0;
      }
   
      void ContactGridView_DoubleClick( object sender, EventArgs e)
      {
         ShowContactDetail();
      }
   
      /// <summary>
      /// Opens the value stored on the focused row's sub-entity. The hidden ID column is parsed as
      /// a Guid, and that single entity is fetched again from the manager. The field is read with
      /// "" as the fallback, and an empty result shows an error box. Otherwise Process.Start opens
      /// it, so the value must be something the shell can open, such as a file path. An ID that is
      /// not a Guid or an entity that cannot be found ends up in the trace.
      /// </summary>
      void ShowContactDetail()
      {
         if (ContactGridView.GetFocusedRow() == null) 
            return;        
         
         try
         {
            Guid[] guidarry = new Guid[] {new Guid(ContactGridView.GetFocusedRowCellValue(StringTable.Lookup(182)).ToString())};

            CustomEntityList<CSE_CLASS> entities = CustomEntityManager.GetCustomEntities(null, guidarry);

            string str = Parser.GetStringValue(entities[0].Fields[StringTable.Lookup(57), FieldNameType.Personalized], "");
		  
            if ("".Equals(str))
		    {
               "Contact does not have a DisplayName!".Message_PluginCaption( AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Error );
			   return;
		    }
		  
            Process.Start(str);
         }
         catch (System.Exception ex)
         {
            if (Switch.TraceError)
            {
               Act.Shared.Diagnostics.Trace.WriteLine("Problem Showing Contact Detail Form; Exception >> " + ex.ToString(), Switch.DisplayName, TraceLevel.Error);
            }
         }
      }
   
      /// <summary>
      /// Deletes the focused row's sub-entity after the user confirms. No focused row gives a null
      /// ID and nothing happens. The created date and a second field are read with fallbacks from
      /// entries 209 and 210 and formatted into the question. No is the default button, so pressing
      /// Enter keeps the entry. A deletion is followed by a refresh so the removed row disappears.
      /// </summary>
      void RemoveButton_Click( object sender, EventArgs e)
      {
         try
         {
            object selectedId = ContactGridView.GetFocusedRowCellValue(StringTable.Lookup(182));

            if (selectedId == null)
            {
               return;
            }
         
            Guid[] guidarry2 = new Guid[] {new Guid(selectedId.ToString())};
            CustomEntityList<CSE_CLASS> entities = CustomEntityManager.GetCustomEntities(null, guidarry2);
            string createdText = Parser.GetStringValue((object)entities[0].Created, StringTable.Lookup(209));
            string fieldText = Parser.GetStringValue(entities[0].Fields[StringTable.Lookup(58), FieldNameType.Personalized], StringTable.Lookup(210));
            string description = string.Format(StringTable.Lookup(211), createdText, fieldText);

            if (MessageBox.Show(StringTable.Lookup(212) + description, AppInfo.AppnameShort, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
               CustomEntityManager.DeleteCustomEntity(entities[0]);
               RefreshContacts(StringTable.Lookup(330));
            }
         }
         catch (System.Exception ex)
         {
            if (Switch.TraceError)
            {
               Act.Shared.Diagnostics.Trace.WriteLine(StringTable.Lookup(213) + ex.ToString(), Switch.DisplayName, TraceLevel.Error);
            }
         }
      }

        void ContactGridView_RowStyle(object sender, RowStyleEventArgs e)
        {
        }

        /// <summary>
        /// The contact is read at drop time, so files go to whichever contact is current then, not
        /// the one from the last refresh.
        /// </summary>
        void ContactGrid_DragDrop(object sender, DragEventArgs e)
        {
            PluginHelper.Logger.WriteLog(false, "In DragDrop...", false);
            ImportDroppedFiles(e.Data, ActHost.ApplicationState.CurrentContact);
        }

        /// <summary>
        /// Saves each dropped file and attaches it to the contact. File names and contents come as
        /// two arrays and are paired by index, so name i is written with content i. A name that
        /// resolves outside the attachment folder is logged and skipped. When there is no contact,
        /// files are still written but not attached. Once all files are done the grid is refreshed
        /// and this tab is selected.
        /// </summary>
        void ImportDroppedFiles(IDataObject data, Contact contact)
        {
            PluginHelper.Logger.WriteLog(false, "Getting Data...", false);

            OutlookDataObject outlookData = new OutlookDataObject(data);

            PluginHelper.Logger.WriteLog(false, "Getting FileNames...", false);

            string[] fileNames = (string[])outlookData.GetData(StringTable.Lookup(55));

            PluginHelper.Logger.WriteLog(false, "File Count >> " + (fileNames != null ? fileNames.Length : 0).ToString(), false);

            if (fileNames != null)
            {
                PluginHelper.Logger.WriteLog(false, "Getting FileContents...", false);
                MemoryStream[] fileContents = (MemoryStream[])outlookData.GetData("FileContents");

                for (int index = 0; index < fileNames.Length; index++)
                {
                    string fileName = fileNames[index];
                    MemoryStream content = fileContents[index];
                    string filePath = GetAttachmentPath(fileName);

                    if (filePath == null)
                    {
                        PluginHelper.Logger.WriteLog(true, "File name does not resolve inside the attachment folder >> " + fileName, false);
                        continue;
                    }

                    // A name already in the attachment folder gets a number, "name (1).msg", so an
                    // earlier dropped file is never overwritten.
                    filePath = Parser.GetFreeFilePath(fileName, GetAttachmentPath);

                    PluginHelper.Logger.WriteLog(false, StringTable.Lookup(336) + filePath, false);
                    using (FileStream fileStream = File.Create(filePath))
                    {
                        PluginHelper.Logger.WriteLog(false, "Writing File...", false);
                        content.WriteTo(fileStream);

                        PluginHelper.Logger.WriteLog(false, StringTable.Lookup(338), false);
                        // The stream is closed before the file is attached, also when the write
                        // fails, so the written content is complete and the file is no longer held
                        // open at that point.
                        fileStream.Close();
                    }

                    if (contact != null)
                    {
                        PluginHelper.Logger.WriteLog(false, StringTable.Lookup(339), false);
                        AttachFileToContact(filePath, contact);
                    }
                    else
                    {
                        PluginHelper.Logger.WriteLog(false, StringTable.Lookup(340), false);
                    }
                }

                RefreshContacts("Getting Data...");
                PluginHelper.Logger.WriteLog(false, StringTable.Lookup(341), false);
                ParentTabControl.SelectedTab = (TabPage)(object)this.Parent;
            }
            else
            {
                PluginHelper.Logger.WriteLog(false, StringTable.Lookup(342), false);
            }

            PendingDropText = "";
            PluginHelper.Logger.WriteLog(false, StringTable.Lookup(343), false);
        }

        /// <summary>
        /// Adds the stored file to the contact through AttachmentStore, using the sub-entity
        /// manager and personalized field names.
        /// </summary>
        void AttachFileToContact(string filePath, Contact contact)
        {
            // The mail fields of a .msg file are read only when Outlook was found at start-up.
            AttachmentStore.Attach(CustomEntityManager, contact, filePath, FieldNameType.Personalized, IsOutlookReady ? OutlookSession : null);
        }

        /// <summary>
        /// Returns the full path for fileName inside the attachment folder, or null if it would
        /// land anywhere else. Both paths are normalized with GetFullPath before the prefix check,
        /// so "..", "." and absolute names are resolved first. Example with base X:\Files\Attach\:
        /// "a.msg" gives X:\Files\Attach\a.msg, while "..\a.msg" resolves to X:\Files\a.msg, fails
        /// the prefix test and returns null. The length test rejects a name that resolves to the
        /// folder itself. Null or empty names return null.
        /// </summary>
        private string GetAttachmentPath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;

            string basePath = Path.GetFullPath(LocalStoragePath);
            string filePath = Path.GetFullPath(Path.Combine(basePath, fileName));

            if (filePath.Length <= basePath.Length || !filePath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                return null;

            return filePath;
        }

        /// <summary>
        /// Accepts the drag only when the data offers the format named by entry 54. Otherwise the
        /// effect is not set, so this handler does not allow the drop.
        /// </summary>
        void ContactGrid_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(StringTable.Lookup(54)))
            {
                PluginHelper.Logger.WriteLog(false, "Its Acceptable...", false);
                e.Effect = DragDropEffects.All;
                return;
            }

            PluginHelper.Logger.WriteLog(false, "Its Not a Track", false);
        }
   
      String PromptForText()
      {
         PluginHelper.Logger.WriteLog( false, "In Select Box Form", false );
      
         Form f = new InputDialog();
         f.ShowDialog();
      
         return ((InputDialog) f).EnteredText;
      }
   
      /// <summary>
      /// A Cancel result keeps the current preferences. Any other result reloads them from the
      /// registry with LoadPreferences. The using block disposes the dialog either way.
      /// </summary>
      void PreferencesButton_Click(object sender, EventArgs e)
      {
         using (Preferences_ACT form = new Preferences_ACT(ActHost.ActFramework, AppInfo.sharedC, PluginHelper.SecureLicense))
         {
            if (DialogResult.Cancel == form.ShowDialog())
               return;

            LoadPreferences();
         }
      }

      /// <summary>
      /// Only the non-visual components in Components are disposed here; child controls are
      /// disposed by the base UserControl.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (Components != null))
            Components.Dispose();

         base.Dispose(disposing);
      }

      /// <summary>
      /// Creates and wires the controls: a button panel with Preferences and Remove, and a panel
      /// holding the grid and its single view. Components holding the binding source and
      /// look-and-feel is created first so both belong to it. Layout is suspended and BeginInit is
      /// called on the grid parts while properties are applied, and EndInit and ResumeLayout come
      /// only at the end. The grid must have AllowDrop set or its DragEnter and DragDrop handlers
      /// never run. The view is read-only with grouping and the column menu turned off. A click in
      /// it updates the Remove button and a double-click opens the focused entry.
      /// </summary>
      void InitializeComponent()
      {
         Components = new Container();

         ComponentResourceManager resources = new ComponentResourceManager(typeof(OutlookDropTabContacts));
         ButtonPanel = new Panel();
         PreferencesButton = new SimpleButton();
         RemoveButton = new SimpleButton();
         ContactBindingSource = new BindingSource(Components);
         ContactGrid = new GridControl();
         ContactGridView = new GridView();
         LookAndFeel = new DefaultLookAndFeel(Components);
         GridPanel = new Panel();
         ButtonPanel.SuspendLayout();
         ((ISupportInitialize)ContactBindingSource).BeginInit();
         ((ISupportInitialize)ContactGrid).BeginInit();
         ((ISupportInitialize)ContactGridView).BeginInit();
         GridPanel.SuspendLayout();
         SuspendLayout();
      
         ButtonPanel.Controls.Add(PreferencesButton);
         ButtonPanel.Controls.Add(RemoveButton);
      
         resources.ApplyResources(ButtonPanel, StringTable.Lookup(268));
         ButtonPanel.Name = StringTable.Lookup(268);
         resources.ApplyResources(PreferencesButton, StringTable.Lookup(269));
         PreferencesButton.Name = StringTable.Lookup(269);
         PreferencesButton.Click += new EventHandler(PreferencesButton_Click);
      
         resources.ApplyResources(RemoveButton, StringTable.Lookup(270));
         RemoveButton.Name = StringTable.Lookup(270);
         RemoveButton.Click += new EventHandler(RemoveButton_Click);

         ContactGrid.AllowDrop = true;
      
         resources.ApplyResources(ContactGrid, StringTable.Lookup(271));
         ContactGrid.LookAndFeel.SkinName = StringTable.Lookup(72);
         ContactGrid.LookAndFeel.UseDefaultLookAndFeel = false;
         ContactGrid.MainView = ContactGridView;
         ContactGrid.Name = StringTable.Lookup(271);
         ContactGrid.ViewCollection.AddRange(new BaseView[] { ContactGridView });
         ContactGrid.DragDrop += new DragEventHandler(ContactGrid_DragDrop);
         ContactGrid.DragEnter += new DragEventHandler(ContactGrid_DragEnter);

         ContactGridView.FocusRectStyle = DrawFocusRectStyle.CellFocus;
	   
         ContactGridView.GridControl = ContactGrid;
         ContactGridView.Name = StringTable.Lookup(272);

         ContactGridView.OptionsBehavior.Editable = false;
         ContactGridView.OptionsMenu.EnableColumnMenu = false;
         ContactGridView.OptionsView.ShowGroupPanel = false;
         ContactGridView.OptionsView.ShowIndicator = false;
         ContactGridView.OptionsView.ShowHorzLines = false;
         ContactGridView.OptionsView.EnableAppearanceEvenRow = true;
         ContactGridView.OptionsCustomization.AllowGroup = false;

         ContactGridView.RowStyle += new RowStyleEventHandler(ContactGridView_RowStyle);
         ContactGridView.DoubleClick += new EventHandler(ContactGridView_DoubleClick);
         ContactGridView.Click += new EventHandler(UpdateRemoveButton);
      
         LookAndFeel.LookAndFeel.SkinName = StringTable.Lookup(72);
      
         GridPanel.Controls.Add(ContactGrid);
         resources.ApplyResources(GridPanel, StringTable.Lookup(273));
         GridPanel.Name = StringTable.Lookup(273);
      
         resources.ApplyResources(this, "$this");

         AutoScaleMode = AutoScaleMode.Font;
      
         Controls.Add(GridPanel);
         Controls.Add(ButtonPanel);
      
         Name = "OutlookDropTabContacts";
      
         Load += new EventHandler(OutlookDropTabContacts_Load);
      
         ButtonPanel.ResumeLayout(false);
	      ((ISupportInitialize)ContactBindingSource).EndInit();
	      ((ISupportInitialize)ContactGrid).EndInit();
	      ((ISupportInitialize)ContactGridView).EndInit();
	      GridPanel.ResumeLayout(false);

         ResumeLayout(false);
      }
}
}
