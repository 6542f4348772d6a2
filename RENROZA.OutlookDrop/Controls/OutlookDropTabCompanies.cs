/*
 * Keeps a company tree and a grid of stored items for the host application's current company.
 * RefreshTree rebuilds the tree from the host's company list, with each company under its parent
 * and a root row that counts top-level companies and divisions. RefreshNodesActions refills the
 * grid with the custom sub-entity records kept for the current company. Outlook items dropped on
 * the grid or on a tree node are written into a drop folder under the supplemental-file repository
 * and recorded against a company, and the context menu runs host dialogs and parent, access and
 * contact changes on the focused node's company. Handlers hooked in the constructor keep both
 * views in step with list, layout and company changes and are unhooked before logoff. The Load
 * handler has to run before any drop or splitter event, since it finds the host's splitter, info
 * tree and tab control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;

using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;
using Act.Framework.SupplementalFiles;
using Act.Framework.Histories;
using Act.Framework.ComponentModel;

using Act.Shared.Collections;
using Act.Shared.Diagnostics;

using Act.UI;
using Act.UI.ProxyClasses;
using Act.UI.Companies;
using Act.UI.Widgets;
using Act.UI.LayoutDesigner;
using Act.UI.TabPage;

using RENROZA.OutlookDrop.ACT;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;
using RENROZA.OutlookDrop.Enums;
using RENROZA.OutlookDrop.Forms;
using RENROZA.OutlookDrop.Outlook;
using RENROZA.OutlookDrop.Preferences;
using a;

namespace RENROZA.OutlookDrop.Controls
{
  /// <summary>
  /// This is the class that contains the written logic of the OutlookDrop plugin.
  /// </summary>
  [TraceCategory(TraceCategory.User4)]
  public sealed partial class OutlookDropTabCompanies : UserControl
  {
    /// <summary>
    /// Host application; its ApplicationState supplies the current company, the company lists and
    /// the events this control follows.
    /// </summary>
    ActApplication App;
    /// <summary>
    /// Reads, sorts and deletes the custom sub-entity records that the grid lists for a company.
    /// </summary>
    CustomSubEntityManager<CSE_CLASS> CustomEntityManager;

    /// <summary>
    /// Created on first use by TraceSwitchOutlookDrop and shared by every instance, since it is
    /// static.
    /// </summary>
    static Act.Shared.Diagnostics.TraceSwitch CachedTraceSwitch;

    /// <summary>
    /// Set by RefreshNodesActions to the company whose records the grid was last filled from.
    /// </summary>
    MutableEntity CurrentEntity;

    /// <summary>
    /// Supplies the license passed to the preferences dialog.
    /// </summary>
    ACTPluginHelper PluginHelper;

    /// <summary>
    /// Database ID of the open database, read once in the constructor.
    /// </summary>
    Guid AppGuid;

    DataGridViewCellStyle CellStyle = new DataGridViewCellStyle();

    /// <summary>
    /// Data source of CompanyTree with label, company ID, parent ID and tag columns; after each
    /// rebuild row 0 is the root row.
    /// </summary>
    DataTable TreeTable;

    /// <summary>
    /// Drop folder built by OutlookDropTabCompanies_VisibleChanged; DoDragDrop appends file names
    /// to it directly, with no separator added there.
    /// </summary>
    string OutlookFolderPath;

    /// <summary>
    /// Tab control two levels up, found in the Load handler; DoDragDrop brings this tab to the
    /// front through it.
    /// </summary>
    ActTabControl ParentTabControl;
    /// <summary>
    /// A DataTable, not a view: RefreshNodesActions fills it and binds it to DetailGrid.
    /// </summary>
    DataTable attachmentGridView;
    Boolean IsUpdating;

    const string FileDialogFilter = @"All Files (*.*)|*.*|"
                              + "Word Files (*.doc, *.docx, *.rtf)|*.doc;*.docx;*.rtf|"
                              + "Excel Files (*.xls, *.xlsx, *.xlc, *.xlcx, *.xlw, *.xlwx)|*.xls;*.xlsx;*.xlc;*.xlcx;*.xlw;*.xlwx|"
                              + "Powerpoint Files (*.ppg, *.ppgx, *.pps, *.ppx, *.ppt, *.pptx, *.ppz, *.ppzx)|*.ppg;*.ppgx;*.pps;*.ppx;*.ppt;*.pptx;*.ppz;*.ppzx|"
                              + "Text Files (*.txt)|*.txt|"
                              + "Graphic Files (*.bmp, *.gif, *.jpg, *.png)|*.bmp;*.gif;*.jpg;*.png";

    /// <summary>
    /// True until the Load handler has finished; while it is true ShowItemInGridView ignores panel
    /// changes.
    /// </summary>
    Boolean IsInitializing = true;

    /// <summary>
    /// Host tree found among the host container's controls by Settings; it receives the two items
    /// built by InitMenu.
    /// </summary>
    HierarchicalEntityInfoTree InfoTree;
    /// <summary>
    /// Host splitter found by Settings; CompanyTree is sized from its width and height.
    /// </summary>
    ThemedSplitter Splitter;

    MenuItem RefreshMenuItem;
    MenuItem expandMenuItem;

    /// <summary>
    /// Path built by InitPreferences from a machine-wide registry value and two looked-up parts.
    /// </summary>
    string OutlookPath;
    /// <summary>
    /// Result of InitPreferences; only when true is OutlookConnection passed on when an item is
    /// recorded.
    /// </summary>
    Boolean IsOutlookAvailable;
    MsgFileReader OutlookConnection;
    /// <summary>
    /// Replaced as a whole by LoadPrefs; SettingThree switches the tint of private companies on and
    /// off.
    /// </summary>
    Prefs Preferences = new Prefs();

    /// <summary>
    /// Company whose Deleted and Updated events this control is hooked to, moved by
    /// CurrentEntity_UpdatedHandler.
    /// </summary>
    Company SelectedCompany;
    /// <summary>
    /// Name last seen for the current company; RefreshLayout rebuilds the tree only when it
    /// differs.
    /// </summary>
    string SelectedCompanyName;
    /// <summary>
    /// List whose ItemChanged and CurrentChanged events are hooked; AttachCompanyListHandlers and
    /// App_BeforeLogoff unhook from it.
    /// </summary>
    CompanyList CompanyList;
    /// <summary>
    /// Company whose Updated event is hooked to ChangesMade; both list item handlers replace it.
    /// </summary>
    Company ModifiedCompany;
    Company FocusedCompany;

    const string AllCompaniesLabel = "All Companies";
    const string CompanyNameColumn = "CompanyName";
    /// <summary>
    /// Placeholders are a label, a company count and a division count: "All Companies", 3 and 2
    /// give "All Companies - 3 company(s), 2 division(s)".
    /// </summary>
    const string SummaryFormat = "{0} - {1} company(s), {2} division(s)";

    /// <summary>
    /// Cleared at the end of DoDragDrop, whether or not the drop carried files.
    /// </summary>
    string PendingDropText = "";
    /// <summary>
    /// Decided in CompanyTree_DragEnter and read in CompanyTree_DragDrop, so a drop is handled by
    /// the kind found on entering.
    /// </summary>
    DragType CurrentDragType;
    /// <summary>
    /// SetActiveTreeNode sets these to the newly focused node and the one focused before it.
    /// </summary>
    TreeListNode FocusedNode;
    TreeListNode NextNode;

    /// <summary>
    /// Owns the binding source, look-and-feel and context menu, and is disposed with this control.
    /// </summary>
    System.ComponentModel.IContainer Components;
    System.Windows.Forms.Panel LeftPanel;
    System.Windows.Forms.BindingSource CompaniesBindingSource;
    DevExpress.XtraGrid.GridControl DetailGrid;
    DevExpress.XtraGrid.Views.Grid.GridView DetailGridView;
    DevExpress.LookAndFeel.DefaultLookAndFeel LookAndFeel;
    System.Windows.Forms.Panel TreePanel;
    DevExpress.XtraTreeList.TreeList CompanyTree;
    DevExpress.XtraEditors.SimpleButton SettingsButton;
    DevExpress.XtraEditors.SimpleButton DeleteButton;
    System.Windows.Forms.ContextMenuStrip TreeContextMenu;
    System.Windows.Forms.ToolStripMenuItem ExpandMenuItem;
    System.Windows.Forms.ToolStripMenuItem CollapseMenuItem;
    System.Windows.Forms.ToolStripSeparator ExpandSeparator;
    System.Windows.Forms.ToolStripMenuItem NewMenuItem;
    System.Windows.Forms.ToolStripMenuItem ImportMenuItem;
    System.Windows.Forms.ToolStripSeparator ImportSeparator;
    System.Windows.Forms.ToolStripMenuItem EditMenuItem;
    System.Windows.Forms.ToolStripMenuItem DeleteMenuItem;
    System.Windows.Forms.ToolStripSeparator DeleteSeparator;
    System.Windows.Forms.ToolStripMenuItem AccessMenu;
    System.Windows.Forms.ToolStripMenuItem GrantAccessMenuItem;
    System.Windows.Forms.ToolStripMenuItem RevokeAccessMenuItem;
    System.Windows.Forms.ToolStripSeparator AccessSeparator;
    System.Windows.Forms.ToolStripMenuItem PickAccessorMenuItem;
    System.Windows.Forms.ToolStripSeparator ContactsSeparator;
    System.Windows.Forms.ToolStripMenuItem ContactsMenuItem;
    System.Windows.Forms.ToolStripMenuItem ViewCompanyMenuItem;
    System.Windows.Forms.ToolStripMenuItem ExportMenuItem;
    System.Windows.Forms.ToolStripMenuItem PrintMenuItem;
    System.Windows.Forms.ToolStripMenuItem AttachMenuItem;
    System.Windows.Forms.ToolStripSeparator AttachSeparator;
    System.Windows.Forms.ToolStripMenuItem MoveMenuItem;
    System.Windows.Forms.ToolStripSeparator MoveSeparator;
    System.Windows.Forms.ToolStripMenuItem HistoryMenu;
    System.Windows.Forms.ToolStripMenuItem AddHistoryMenuItem;
    System.Windows.Forms.ToolStripSeparator HistorySeparator;
    System.Windows.Forms.ToolStripMenuItem ShowMenuItem;
    System.Windows.Forms.ToolStripSeparator ShowSeparator;
    System.Windows.Forms.ToolStripMenuItem ReloadMenuItem;


    /// <summary>
    /// Constructor. Starts up the plugin and gets the installation folder.
    /// </summary>
    /// <param name="actApplication">script constructor</param>
    /// <param name="managerOutlookDrop">Passed from ContactDetails, Loads or creates a new CSE for OutlookDrop.</param>
    public OutlookDropTabCompanies( ActApplication actApplication,
                                    CustomSubEntityManager<CSE_CLASS> managerOutlookDrop,
                                         ACTPluginHelper actPluginhelper)
    {
      // Creates the grid, tree and menus first; later handlers and refreshes touch them.
      InitializeComponent();

      // The cell format string comes from the string table.
      this.CellStyle.Format = StringTable.Lookup( 167 );

      this.App = actApplication;
      this.AppGuid = this.App.ActFramework.Database.ID;
      this.CustomEntityManager = managerOutlookDrop;

      this.PluginHelper = actPluginhelper;

      // Layout changes move the Deleted and Updated hooks to the current company; a change of
      // current entity only drops them again through LoadData.
      App.LayoutChanged += new EventHandler(CurrentEntity_UpdatedHandler);
      App.CurrentEntityChanged += new EventHandler(LoadData);
      // Each RefreshNonDatabaseInfo moves the list handlers onto whatever company list the host
      // holds at that moment.
      App.RefreshNonDatabaseInfo += new EventHandler(AttachCompanyListHandlers);

      // Item changes in the current company list hook ChangesMade onto the changed company, as
      // CompanyItemChangeHandler does for the other list.
      this.App.ApplicationState.CurrentCompanyList.ItemChanged += new DataListChangeEventHandler( CompanyListChangeHandler );

      this.VisibleChanged += new System.EventHandler( OutlookDropTabCompanies_refreshNonDatabaseInfo );

      // Every subscription made here has a matching removal in App_BeforeLogoff; a new one must
      // get one there too.
      this.App.BeforeLogoff += new EventHandler( this.App_BeforeLogoff );

      this.App.ApplicationState.LayoutUnloaded += new ActApplicationState.LayoutChangeHandler( this.Layout_Unloaded );
      this.App.ApplicationState.LayoutLoaded += new ActApplicationState.LayoutChangeHandler( this.Layout_Loaded );
      this.App.ActivePanelChanged += new ActivePanelChange( this.ShowItemInGridView );

      // Preferences are loaded, the drop folder is made and both tables get their columns before
      // any handler can refresh them.
      this.LoadPrefs();
      this.OutlookDropTabCompanies_VisibleChanged();
      this.InitTables();

      // Runs last; a failure only turns off reading mail fields from dropped .msg files.
      this.IsOutlookAvailable = this.InitPreferences();
    } //OutlookDropTabCompanies

    /// <summary>
    /// Drops the Deleted and Updated hooks from SelectedCompany but leaves the field set;
    /// CurrentEntity_UpdatedHandler hooks them again on the next layout change.
    /// </summary>
    private void LoadData( object sender,
                           System.EventArgs e )
    {
      if( this.SelectedCompany != null )
      {
        // The delegate type takes no arguments, as RefreshLayout shows, so LoadData here is the
        // parameterless overload that rebuilds the tree.
        this.SelectedCompany.Deleted -= new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler( this.LoadData );
        this.SelectedCompany.Updated -= new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler( this.RefreshLayout );
      }
    } //LoadData

    private void CurrentEntity_UpdatedHandler( object sender,
                                               System.EventArgs e )
    {
      // On every layout change both handlers move from the company hooked before to the current
      // one; LoadData drops them, here and when the current entity changes. Without a current
      // company nothing is hooked.
      this.LoadData( sender, e );
      // Read fresh on each layout change, so a layout loaded without a company leaves nothing
      // hooked.
      this.SelectedCompany = this.App.ApplicationState.CurrentCompany;

      if( this.SelectedCompany == null )
      {
        return;
      }

      // When this company is deleted the parameterless LoadData runs and the tree is rebuilt
      // without it.
      this.SelectedCompany.Deleted += new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler( this.LoadData );
      // Stored so RefreshLayout can tell a rename from other updates.
      this.SelectedCompanyName = this.SelectedCompany.Name;

      this.SelectedCompany.Updated += new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler( this.RefreshLayout );

      // Refills the grid for the company that is now current.
      this.RefreshNodesActions();
    }

    /// <summary>
    /// Target of a company's Deleted event; rebuilds the whole tree from the host's company list.
    /// </summary>
    private void LoadData()
    {
      this.RefreshTree();
    }

    /// <summary>
    /// Runs on each Updated event of SelectedCompany. With "North" stored and the company renamed
    /// to "South", the names differ, "South" is stored and the tree is rebuilt; a further update
    /// with the name still "South" returns at once.
    /// </summary>
    private void RefreshLayout()
    {
      if( this.SelectedCompanyName == this.App.ApplicationState.CurrentCompany.Name )
      {
        // Prevent unecessary refresh.
        return;
      }

      this.SelectedCompanyName = this.App.ApplicationState.CurrentCompany.Name;
      this.RefreshTree();
    }

    /// <summary>
    /// The registry load returns a new object, which replaces the one made at field initialisation.
    /// </summary>
    private void LoadPrefs()
    {
      this.Preferences = this.Preferences.LoadFromRegistry();
    }

    /// <summary>
    /// Returns whether .msg files can be read: an empty registry value gives false, a missing file
    /// gives false, and a reader that cannot be built gives a warning and false. None of these
    /// stops the control working.
    /// </summary>
    private Boolean InitPreferences()
    {
      this.OutlookPath = RENROZA.OutlookDrop.Common.Utils.Registry.GetRegistryHKLM( StringTable.Lookup( 168 ),
          StringTable.Lookup( 169 ), "" );

      if( this.OutlookPath == "" )
      {
        return false;
      }

      // The suffix is added only when the value lacks it, so it is never doubled before the second
      // part is appended.
      if( !this.OutlookPath.EndsWith( StringTable.Lookup( 170 ) ) )
      {
        this.OutlookPath = this.OutlookPath + StringTable.Lookup( 170 );
      }

      this.OutlookPath = this.OutlookPath + StringTable.Lookup( 171 );

      if( File.Exists( this.OutlookPath ) == false )
      {
        return false;
      }

      try
      {
        // Built once here and reused for every later drop.
        this.OutlookConnection = new MsgFileReader( this.OutlookPath );
      }
      catch( Exception )
      {
        MessageBox.Show( StringTable.Lookup( 172 )
          , AppInfo.AppnameShort
          , MessageBoxButtons.OK
          , MessageBoxIcon.Warning );
        return false;
      }

      return true;
    }

    /// <summary>
    /// Builds the two items that Settings adds to the host info tree's context menu; the second one
    /// is wired to CollapseAllHandler.
    /// </summary>
    private void InitMenu()
    {
      this.expandMenuItem = new MenuItem();
      this.expandMenuItem.Text = StringTable.Lookup( 173 );
      this.expandMenuItem.Name = StringTable.Lookup( 174 );

      this.expandMenuItem.Click += new EventHandler( this.expandMenuItem_Click );

      this.RefreshMenuItem = new MenuItem();
      this.RefreshMenuItem.Text = StringTable.Lookup( 175 );
      this.RefreshMenuItem.Name = StringTable.Lookup( 176 );
      this.RefreshMenuItem.Click += new EventHandler( this.CollapseAllHandler );
    }

    /// <summary>
    /// Despite its name it only calls Refresh on the host info tree; it collapses nothing.
    /// </summary>
    private void CollapseAllHandler( Object sender,
                                     EventArgs ev )
    {
      this.InfoTree.Refresh();
    }

    /// <summary>
    /// Runs on every active panel change; only the panel name looked up as 177 reloads preferences
    /// and rebuilds the tree, and only after Load has finished.
    /// </summary>
    internal void ShowItemInGridView( string clickType )
    {
      if( clickType == StringTable.Lookup( 177 ) )
      {
        if( !this.IsInitializing )
        {
          this.LoadPrefs();
          this.RefreshTree();
        }
      }
    }

    private void AttachCompanyListHandlers( object sender,
                                            EventArgs e )
    {
      // The handlers move from the list hooked before to the current one, so they are never
      // doubled.
      if( this.CompanyList != null )
      {
        this.CompanyList.ItemChanged -= new DataListChangeEventHandler( this.CompanyItemChangeHandler );
        this.CompanyList.CurrentChanged -= new DataListChangeEventHandler( this.CompanyListCurrentChangeHandler );
      }

      // The host list is taken afresh, so a list replaced by the host gets the handlers and the
      // old one loses them.
      this.CompanyList = this.App.ApplicationState.CompanyList;
      this.CompanyList.ItemChanged += new DataListChangeEventHandler( this.CompanyItemChangeHandler );
      this.CompanyList.CurrentChanged += new DataListChangeEventHandler( this.CompanyListCurrentChangeHandler );
    }

    /// <summary>
    /// The current item of the list is recorded, and the tree is rebuilt so it shows the host's
    /// present list.
    /// </summary>
    void CompanyListCurrentChangeHandler( object sender,
                                          DataListChangeEventArgs e )
    {
      this.FocusedCompany = (Company)e.CurrentItem;
      this.CompanyList = this.App.ApplicationState.CompanyList;
      this.RefreshTree();
    }

    void CompanyItemChangeHandler( object sender,
                                   DataListChangeEventArgs e )
    {
      // ChangesMade removes this handler again once it runs, so each item change leads to at most
      // one refresh for that company. A company changed before is let go first, as ChangesMade
      // only ever unhooks the last one.
      if( this.ModifiedCompany != null )
        this.ModifiedCompany.Updated -= new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler( this.ChangesMade );
      // The changed item is cast to Company; an item of another type throws here.
      this.ModifiedCompany = (Company)e.CurrentItem;
      this.ModifiedCompany.Updated += new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler( this.ChangesMade );
    }

    /// <summary>
    /// Runs once per hook: the handler removes itself before rebuilding, so the next update of this
    /// company refreshes nothing unless an item change hooks it again.
    /// </summary>
    private void ChangesMade()
    {
      this.CompanyList = this.App.ApplicationState.CompanyList;

      this.ModifiedCompany.Updated -= new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler( this.ChangesMade );

      this.RefreshTree();

      // Rebuilding rebinds the data source, so the node is looked up again by the company ID key
      // that RefreshTree sets; a company missing from the list finds no node and nothing is
      // selected.
      DevExpress.XtraTreeList.Nodes.TreeListNode node = this.CompanyTree.FindNodeByKeyID( this.ModifiedCompany.ID );
      if( node != null )
      {
          node.Selected = true;
      }
    }

    /// <summary>
    /// Hooked in the constructor to the current company list; it shares ModifiedCompany with
    /// CompanyItemChangeHandler, so the last of the two to fire holds the single hook.
    /// </summary>
    void CompanyListChangeHandler( object sender,
                                   DataListChangeEventArgs e )
    {
      if( this.ModifiedCompany != null )
        this.ModifiedCompany.Updated -= new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler( this.ChangesMade );
      this.ModifiedCompany = (Company)e.CurrentItem;
      this.ModifiedCompany.Updated += new Act.Framework.MutableEntities.MutableEntity.UpdatedEventHandler( this.ChangesMade );
    }

    /// <summary>
    /// Called once from the constructor, not on visibility changes. The drop folder is built under
    /// the repository folder and created when absent, so later file writes never fail on a missing
    /// folder.
    /// </summary>
    private void OutlookDropTabCompanies_VisibleChanged()
    {
      this.OutlookFolderPath = this.App.ActFramework.SupplementalFileManager.RepositoryFolder.FullName;

      // Same suffix check as in InitPreferences, so the second part is never joined to the
      // repository path without it.
      if( !this.OutlookFolderPath.EndsWith( StringTable.Lookup( 170 ) ) )
      {
        this.OutlookFolderPath = this.OutlookFolderPath + StringTable.Lookup( 170 );
      }

      this.OutlookFolderPath = this.OutlookFolderPath + StringTable.Lookup( 181 );

      if( !Directory.Exists( this.OutlookFolderPath ) )
      {
        Directory.CreateDirectory( this.OutlookFolderPath );
      }
    }

    /// <summary>
    /// Grid table columns hold the record ID, name, creation time and stored fields; two of them
    /// take a type looked up by name, the rest stay strings. Tree table columns are label, company
    /// ID, parent ID and tag, with both IDs typed Guid so key and parent lookups compare Guids.
    /// </summary>
    private void InitTables()
    {
      this.attachmentGridView = new DataTable();
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 182 ) );
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 183 ) );
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 57 ) );
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 184 ) );
      this.attachmentGridView.Columns[ StringTable.Lookup( 184 ) ].DataType = Type.GetType( StringTable.Lookup( 185 ) );
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 186 ) );
      this.attachmentGridView.Columns[ StringTable.Lookup( 186 ) ].DataType = Type.GetType( StringTable.Lookup( 185 ) );
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 58 ) );
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 187 ) );
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 188 ) );
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 189 ) );
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 83 ) );
      this.attachmentGridView.Columns.Add( StringTable.Lookup( 190 ) );

      this.TreeTable = new DataTable();
      this.TreeTable.Columns.Add( StringTable.Lookup( 191 ) );
      this.TreeTable.Columns.Add( StringTable.Lookup( 192 ) );
      this.TreeTable.Columns[ StringTable.Lookup( 192 ) ].DataType = typeof( Guid );
      this.TreeTable.Columns.Add( StringTable.Lookup( 193 ) );
      this.TreeTable.Columns[ StringTable.Lookup( 193 ) ].DataType = typeof( Guid );
      this.TreeTable.Columns.Add( StringTable.Lookup( 194 ) );
      this.TreeTable.AcceptChanges();
    }

    /// <summary>
    /// Clearing first means every rebuild starts from this one row. Its ID and parent ID are both
    /// Guid.Empty, which is also the parent every top-level company gets; its empty-string tag
    /// keeps it from being tinted.
    /// </summary>
    private void AddRootRow()
    {
      this.TreeTable.Clear();

      DataRow row = this.TreeTable.NewRow();
      row[ StringTable.Lookup( 191 ) ] = string.Format( StringTable.Lookup( 195 ), StringTable.Lookup( 196 ), 0, 0 );
      row[ StringTable.Lookup( 192 ) ] = Guid.Empty;
      row[ StringTable.Lookup( 193 ) ] = Guid.Empty;
      row[ StringTable.Lookup( 194 ) ] = "";
      this.TreeTable.Rows.Add( row );
    }

    private void RefreshTree()
    {
      // The root row comes first; each company of the current list hangs under its parent
      // company, or under the root (Guid.Empty) when it is a top-level company.
      this.AddRootRow();

      // Each company is counted as a company when it has no parent and as a division otherwise.
      int companies = 0;
      int divisions = 0;
      foreach( Company company in this.App.ApplicationState.CompanyList )
      {
        Company parent = company.ParentCompany;

        DataRow row = this.TreeTable.NewRow();
        row[ StringTable.Lookup( 191 ) ] = company.Name;
        row[ StringTable.Lookup( 192 ) ] = company.ID;
        row[ StringTable.Lookup( 193 ) ] = ( parent == null ) ? Guid.Empty : parent.ID;
        // A private company gets no tag, so the grey-out preference tints it.
        row[ StringTable.Lookup( 194 ) ] = ( company.AccessType == AccessType.Private ) ? (object)DBNull.Value : "";
        this.TreeTable.Rows.Add( row );

        // With A top-level, B a division of A and C top-level, the loop ends with companies 2 and
        // divisions 1.
        if( parent == null )
          companies++;
        else
          divisions++;
      }

      // The counts are only known after the loop, so the root label made by AddRootRow is
      // rewritten here; row 0 is the root because it was added first.
      this.TreeTable.Rows[ 0 ][ StringTable.Lookup( 191 ) ] = string.Format( StringTable.Lookup( 195 ), StringTable.Lookup( 196 ), companies, divisions );
      this.TreeTable.AcceptChanges();

      // Key and parent field names are set before the data source, so the tree builds its
      // hierarchy from the company and parent ID columns.
      this.CompanyTree.KeyFieldName = StringTable.Lookup( 192 );
      this.CompanyTree.ParentFieldName = StringTable.Lookup( 193 );
      this.CompanyTree.DataSource = this.TreeTable;

      // The grid follows every tree rebuild.
      this.RefreshNodesActions();
    }

    /// <summary>
    /// Runs once the control has a parent chain: Settings finds the host controls, the tab control
    /// is taken two levels up (the cast fails if it is not an ActTabControl), and only then are
    /// panel changes acted on.
    /// </summary>
    private void OutlookDropTabCompanies_Load( object sender,
                                               EventArgs e )
    {
      this.Settings();
      this.ParentTabControl = (ActTabControl)this.Parent.Parent;
      this.IsInitializing = false;
    }

    /// <summary>
    /// Replaces only what Layout_Unloaded cleared; a grid or view still present is kept.
    /// </summary>
    private void Layout_Loaded( LayoutFileInfo layoutFileInfo )
    {
      if( this.DetailGrid == null )
      {
        this.DetailGrid = new DevExpress.XtraGrid.GridControl();
      }

      if( this.DetailGridView == null )
      {
        this.DetailGridView = new GridView();
      }
    } //Layout_Loaded

    private void Layout_Unloaded( LayoutFileInfo layoutFileInfo )
    {
      // Only a company layout unload disposes the grid; the fields are cleared, so ViewRegistered
      // recreates the grid and view.
      if( layoutFileInfo.layoutType == LayoutType.Company )
      {
        this.DetailGrid.Dispose();
        this.DetailGridView.Dispose();
        this.DetailGrid = null;
        this.DetailGridView = null;
      }
    } //Layout_Unloaded

    private void App_BeforeLogoff( object sender,
                                   EventArgs e )
    {
      // Only a list that was ever hooked by AttachCompanyListHandlers needs its handlers removed.
      if( this.CompanyList != null )
      {
        this.CompanyList.ItemChanged -= new DataListChangeEventHandler( this.CompanyItemChangeHandler );
        this.CompanyList.CurrentChanged -= new DataListChangeEventHandler( this.CompanyListCurrentChangeHandler );
      }

      // The plug-in adds a new tab once a database is open again, so this one lets go of every
      // application and list event it hooked.
      this.App.LayoutChanged -= new EventHandler( this.CurrentEntity_UpdatedHandler );
      this.App.CurrentEntityChanged -= new EventHandler( this.LoadData );
      this.App.RefreshNonDatabaseInfo -= new EventHandler( this.AttachCompanyListHandlers );
      this.App.ApplicationState.CurrentCompanyList.ItemChanged -= new DataListChangeEventHandler( this.CompanyListChangeHandler );
      this.App.ApplicationState.LayoutUnloaded -= new ActApplicationState.LayoutChangeHandler( this.Layout_Unloaded );
      this.App.ApplicationState.LayoutLoaded -= new ActApplicationState.LayoutChangeHandler( this.Layout_Loaded );
      this.App.ActivePanelChanged -= new ActivePanelChange( this.ShowItemInGridView );
      // Removing this handler while it runs is allowed; the current call still completes the rest
      // of its body.
      this.App.BeforeLogoff -= new EventHandler( this.App_BeforeLogoff );
      this.VisibleChanged -= new System.EventHandler( OutlookDropTabCompanies_refreshNonDatabaseInfo );
    }

    /// <summary>
    /// Refills the grid each time the control becomes visible; hiding it does nothing.
    /// </summary>
    private void OutlookDropTabCompanies_refreshNonDatabaseInfo( object sender,
                                                                 EventArgs ev )
    {
      if( this.Visible )
      {
        this.RefreshNodesActions();
      }
    }

    /// <summary>
    /// Refills the grid from the current company's records, sorted ascending by the field looked up
    /// as 199. Without a logged-on framework, a current company, a manager or that field it returns
    /// and the grid keeps its old rows. Each record gives one row of ID, name, creation time and
    /// stored fields; afterwards the delete button, column visibility, captions and sort are set.
    /// Any exception is traced at error level, not shown to the user.
    /// </summary>
    private void RefreshNodesActions()
    {
      try
      {
        if( ( this.App != null ) &&
          ( this.App.ActFramework.IsLoggedOn ) )
        {
          this.CurrentEntity = this.App.ApplicationState.CurrentCompany;

          if( ( this.CurrentEntity != null ) && ( this.CustomEntityManager != null ) )
          {
            CustomEntityFieldDescriptor customEntityFieldDescriptor = null;

            // A field descriptor that cannot be obtained ends the refresh quietly, as does a null
            // one below.
            try
            {
              customEntityFieldDescriptor =
                this.CustomEntityManager.GetCustomEntityFieldDescriptor( StringTable.Lookup( 199 ),
                                                                         FieldNameType.Database );
            }
            catch
            {
              return;
            }

            if( customEntityFieldDescriptor == null )
            {
              return;
            }

            CustomEntityList<CSE_CLASS> treeData =
              this.CustomEntityManager.GetCustomEntities( this.CurrentEntity,
                                                          new SortCriteria[] { new SortCriteria( (PropertyDescriptor)customEntityFieldDescriptor, ListSortDirection.Ascending ) } );

            // Cleared first so rows of the previously current company never remain under another
            // one.
            this.attachmentGridView.Clear();

            for( int i = 0;
                 i < treeData.Count;
                 i++ )
            {
              CSE_CLASS item = treeData[ i ];
              DataRow row = this.attachmentGridView.NewRow();
              row[ StringTable.Lookup( 182 ) ] = item.ID;
              row[ StringTable.Lookup( 183 ) ] = item.Name;
              row[ StringTable.Lookup( 184 ) ] = item.Created;
              row[ StringTable.Lookup( 57 ) ] = item.Fields[ StringTable.Lookup( 57 ), FieldNameType.Database ];
              row[ StringTable.Lookup( 186 ) ] = item.Fields[ StringTable.Lookup( 186 ), FieldNameType.Database ];
              row[ StringTable.Lookup( 58 ) ] = item.Fields[ StringTable.Lookup( 58 ), FieldNameType.Database ];
              row[ StringTable.Lookup( 187 ) ] = item.Fields[ StringTable.Lookup( 187 ), FieldNameType.Database ];
              row[ StringTable.Lookup( 188 ) ] = item.Fields[ StringTable.Lookup( 188 ), FieldNameType.Database ];
              row[ StringTable.Lookup( 189 ) ] = item.Fields[ StringTable.Lookup( 189 ), FieldNameType.Database ];
              row[ StringTable.Lookup( 83 ) ] = item.Fields[ StringTable.Lookup( 83 ), FieldNameType.Database ];
              row[ StringTable.Lookup( 190 ) ] = item.Fields[ StringTable.Lookup( 190 ), FieldNameType.Database ];

              this.attachmentGridView.Rows.Add( row );
              // Each row is marked unchanged as soon as it is added.
              this.attachmentGridView.AcceptChanges();
            }

            // The grid shows the DataTable, while the binding source holds the record list itself.
            this.DetailGrid.DataSource = this.attachmentGridView;
            this.CompaniesBindingSource.DataSource = treeData;

            // Called with no sender so the delete button matches the selection after rebinding.
            DetailGridView_Click( null, null );

            GridColumnCollection columns = this.DetailGridView.Columns;
            // Columns exist only once the view has built them from the data source; with none
            // there is nothing to set.
            if( columns.Count > 0 )
            {
              columns[ StringTable.Lookup( 182 ) ].Visible = false;
              columns[ StringTable.Lookup( 57 ) ].Caption = StringTable.Lookup( 57 );
              columns[ StringTable.Lookup( 57 ) ].Visible = false;
              columns[ StringTable.Lookup( 184 ) ].Caption = StringTable.Lookup( 200 );
              columns[ StringTable.Lookup( 184 ) ].Visible = false;
              columns[ StringTable.Lookup( 58 ) ].Caption = StringTable.Lookup( 201 );
              columns[ StringTable.Lookup( 58 ) ].Visible = false;
              columns[ StringTable.Lookup( 190 ) ].Visible = false;
              columns[ StringTable.Lookup( 186 ) ].Caption = StringTable.Lookup( 202 );
              columns[ StringTable.Lookup( 186 ) ].DisplayFormat.FormatString = StringTable.Lookup( 203 );
              // SortIndex 0 makes this column the primary sort, so rows are shown in descending
              // order of that field whatever order the records came in.
              columns[ StringTable.Lookup( 186 ) ].SortIndex = 0;
              columns[ StringTable.Lookup( 186 ) ].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
              columns[ StringTable.Lookup( 58 ) ].Caption = StringTable.Lookup( 201 );
              this.DetailGridView.BestFitColumns();
            }
          }
        }
      }
      catch( Exception e )
      {
        if( TraceSwitchOutlookDrop.TraceError )
        {
          Trace.WriteLine( StringTable.Lookup( 204 ) + e.ToString(), TraceSwitchOutlookDrop.DisplayName, System.Diagnostics.TraceLevel.Error );
        }
      }
    }

    /// <summary>
    /// A creation time equal to the parsed looked-up date marks a company never saved; it is saved
    /// here. An empty company name shows the error and returns false, any other saved or failed
    /// case returns true or throws.
    /// </summary>
    private Boolean BeforeNewCompanySaveActions( Company company )
    {
      if( company.Created == System.DateTime.Parse( StringTable.Lookup( 205 ) ) )
      {
        try
        {
          // this is new company not saved before, so save it
          company.Update();
        }
        catch( Act.Framework.Companies.EmptyCompanyNameException ex )
        {
          MessageBox.Show( ex.Message + StringTable.Lookup( 206 ),
                           AppInfo.AppnameShort, MessageBoxButtons.OK,
                           MessageBoxIcon.Exclamation );
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Built lazily on first read and then kept in the static field for every later call.
    /// </summary>
    private static Act.Shared.Diagnostics.TraceSwitch TraceSwitchOutlookDrop
    {
      get
      {
        if( CachedTraceSwitch == null )
        {
          CachedTraceSwitch = new Act.Shared.Diagnostics.TraceSwitch(
            typeof( OutlookDropTabCompanies ) );
        }

        return CachedTraceSwitch;
      }
    }

    /// <summary>
    /// With multi-select on, the button is enabled exactly when one or more rows are selected; zero
    /// rows disable it.
    /// </summary>
    private void DetailGridView_Click( object sender,
                                       EventArgs ev )
    {
      this.DeleteButton.Enabled = ( this.DetailGridView.SelectedRowsCount > 0 );
    }

    private void DetailGridView_DoubleClick( object sender,
                                             EventArgs e )
    {
      OpenFile();
    }

    /// <summary>
    /// Finds the record by the focused row's ID and starts its stored file name with the shell's
    /// default program. No focused row does nothing; an empty name shows an error. A bad ID, a
    /// record no longer there or a failed start is traced, not shown.
    /// </summary>
    private void OpenFile()
    {
      if( this.DetailGridView.GetFocusedRow() == null )
      {
        return;
      }

      try
      {
        // The ID column is untyped, so the Guid comes back as text and is parsed again.
        Guid[] guids = new Guid[] { new Guid( this.DetailGridView.GetFocusedRowCellValue( StringTable.Lookup( 182 ) ).ToString() ) };
        CustomEntityList<CSE_CLASS> reports = this.CustomEntityManager.GetCustomEntities( null, guids );

        string fileName = Parser.GetStringValue( reports[ 0 ].Fields[ StringTable.Lookup( 57 ), FieldNameType.Database ], "" );

        if( fileName == "" )
        {
          MessageBox.Show( StringTable.Lookup( 207 ), AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Error );
          return;
        }

        System.Diagnostics.Process.Start( fileName );
      }
      catch( Exception e )
      {
        if( TraceSwitchOutlookDrop.TraceError )
        {
          Trace.WriteLine( StringTable.Lookup( 208 ) + e.ToString(), TraceSwitchOutlookDrop.DisplayName, System.Diagnostics.TraceLevel.Error );
        }
      }
    } //OpenFile

    /// <summary>
    /// Deletes the record behind the focused row after a Yes on a question built from its creation
    /// time and a stored field; both fall back to looked-up defaults when empty. Only the focused
    /// row is handled, even when several are selected, and No is the default button.
    /// </summary>
    private void RemoveFileHandler( Object sender,
                                    EventArgs ev )
    {
      try
      {
        object attachmentID = this.DetailGridView.GetFocusedRowCellValue( StringTable.Lookup( 182 ) );

        if( attachmentID == null )
        {
          return;
        }

        Guid[] guids = new Guid[] { new Guid( attachmentID.ToString() ) };
        CustomEntityList<CSE_CLASS> reports = this.CustomEntityManager.GetCustomEntities( null, guids );

        string fileName = Parser.GetStringValue( (object)reports[ 0 ].Created, StringTable.Lookup( 209 ) );
        string fileIDName = Parser.GetStringValue( reports[ 0 ].Fields[ StringTable.Lookup( 58 ), FieldNameType.Database ], StringTable.Lookup( 210 ) );

        string binderFile = string.Format( StringTable.Lookup( 211 ), fileName, fileIDName );

        DialogResult messageBox = MessageBox.Show( StringTable.Lookup( 212 ) + binderFile,
                                                   AppInfo.AppnameShort,
                                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );

        if( messageBox == DialogResult.Yes )
        {
          // The grid is refilled at once so the deleted row disappears.
          this.CustomEntityManager.Delete( reports[ 0 ] );

          this.RefreshNodesActions();
        }
      }
      catch( Exception e )
      {
        if( TraceSwitchOutlookDrop.TraceError )
        {
          Trace.WriteLine( StringTable.Lookup( 213 ) + e.ToString(), TraceSwitchOutlookDrop.DisplayName, System.Diagnostics.TraceLevel.Error );
        }
      }
    } //RemoveFileHandler

    private void DetailGridView_RowStyle( object sender,
                                          RowStyleEventArgs e )
    {
    }

    /// <summary>
    /// A drop on the grid is recorded against the host's current company, whichever tree node is
    /// focused.
    /// </summary>
    private void DetailGrid_DragDrop( object sender,
                                      DragEventArgs e )
    {
      this.DoDragDrop( e.Data, this.App.ApplicationState.CurrentCompany );
    }

    /// <summary>
    /// Writes each dropped item into the drop folder and records it against the company when one is
    /// given; a null company leaves only the file on disk. A drop with no names in the expected
    /// format writes nothing and skips the refresh.
    /// </summary>
    private void DoDragDrop( IDataObject tempDragDropData, Company theCompany )
    {
        OutlookDataObject doDragDropData = new OutlookDataObject( tempDragDropData );
        // The file names and FileContents are read as parallel arrays; the stream at each index belongs
        // to the name at the same index.
        string[] filenames = (string[])doDragDropData.GetData( StringTable.Lookup( 55 ) );

        if( filenames != null )
        {
            MemoryStream[] filestreams = (MemoryStream[])doDragDropData.GetData( "FileContents" );

            for( int fileCount = 0; fileCount < filenames.Length; fileCount++ )
            {
                // GetFileName drops any directory part of the supplied name; names that end up
                // empty or that refer to a directory are skipped, and their streams are left
                // unread.
                string filename = Path.GetFileName( filenames[fileCount] );
                if( string.IsNullOrEmpty( filename ) || filename == "." || filename == ".." )
                {
                    continue;
                }
                // A name already in the drop folder gets a number, "name (1).msg", so an earlier
                // dropped file is never overwritten.
                string filePath = Parser.GetFreeFilePath( filename, name => this.OutlookFolderPath + name );
                // The stream is closed also when the write fails.
                using( FileStream fileStream = File.Create( filePath ) )
                {
                    filestreams[fileCount].WriteTo( fileStream );
                    fileStream.Close();
                }

                // A drop on empty tree space passes a null company, so the file is saved but never
                // listed.
                if( theCompany != null )
                {
                    this.AddAttachmentToCompany( filePath, theCompany );
                }
           }

           // After all files are written the grid is refilled once, the focused node's company is
           // made current when it differs, and this tab is brought to the front.
           this.RefreshNodesActions();
           this.ActiveNodeChanged( this.FocusedNode );
           this.ParentTabControl.SelectedTab = (System.Windows.Forms.TabPage)this.Parent;
       }
       this.PendingDropText = "";
    }

    /// <summary>
    /// Records the file against the company using database field names.
    /// </summary>
    private void AddAttachmentToCompany( string filePath, Company company )
    {
      // The mail fields of a .msg file are read only when Outlook was found at start-up.
      AttachmentStore.Attach( this.CustomEntityManager, company, filePath, FieldNameType.Database, this.IsOutlookAvailable ? this.OutlookConnection : null );
    }

    /// <summary>
    /// Only data in the format looked up as 54 is accepted; any other drag keeps the default
    /// effect, so no drop reaches DetailGrid_DragDrop.
    /// </summary>
    private void DetailGrid_DragEnter( object sender,
                                       DragEventArgs e )
    {
      if( e.Data.GetDataPresent( StringTable.Lookup( 54 ) ) )
      {
        e.Effect = DragDropEffects.All;
      }
    }

    /// <summary>
    /// Shows the input dialog modally and returns whatever text it holds, also after a cancel.
    /// </summary>
    private string SelectAttachmentLocation()
    {
      Form settings = new InputDialog();

      settings.ShowDialog();

      return ((InputDialog)settings).EnteredText;
    }

    /// <summary>
    /// The control sits four levels below the host container, whose children are searched by exact
    /// type; the last match of each type wins. Without both a ThemedSplitter and a
    /// HierarchicalEntityInfoTree there, the lines after the loop hit a null reference.
    /// </summary>
    private void Settings()
    {
      foreach( Control con in this.Parent.Parent.Parent.Parent.Controls )
      {
        if( con.GetType() == typeof( ThemedSplitter ) )
        {
          this.Splitter = (ThemedSplitter)con;
          this.Splitter.SplitterMoved += new SplitterEventHandler( this.SplitterHandler );
        }

        if( con.GetType() == typeof( HierarchicalEntityInfoTree ) )
        {
          this.InfoTree = con as HierarchicalEntityInfoTree;
        }
      }

      this.InitMenu();

      this.InfoTree.ContextMenu.MenuItems.Add( this.expandMenuItem );
      this.InfoTree.ContextMenu.MenuItems.Add( this.RefreshMenuItem );

      // The tree is one pixel narrower than the splitter and as tall as it.
      this.CompanyTree.Size = new System.Drawing.Size( this.Splitter.Width - 1, this.Splitter.Size.Height );

      // The info tree's data source is used only until RefreshTree below replaces it with
      // TreeTable.
      this.CompanyTree.DataSource = this.InfoTree.DataSource;
      // A control has a single parent, so adding the tree to the host container takes it out of
      // this control's own collection.
      this.Parent.Parent.Parent.Parent.Controls.Add( this.CompanyTree );
      this.InfoTree.Refresh();
      this.CompanyTree.BestFitColumns();
      this.Parent.Parent.Parent.Parent.PerformLayout();

      this.RefreshTree();

      // The focused node of the freshly built tree is opened one level.
      if( this.CompanyTree != null )
      {
        TreeListNode node = this.CompanyTree.FocusedNode;
        if( node != null )
        {
            node.Expanded = true;
        }
      }
    } //Settings

    /// <summary>
    /// Keeps the tree the same size as the splitter each time the splitter moves.
    /// </summary>
    void SplitterHandler( object sender,
                          System.Windows.Forms.SplitterEventArgs e )
    {
      this.CompanyTree.Size = new System.Drawing.Size( this.Splitter.Width - 1, this.Splitter.Size.Height );
    }

    /// <summary>
    /// Checks run in a fixed order: Outlook format, then a node dragged within the tree, then
    /// files, HTML and text. A drag from a file manager carrying FileDrop becomes File. When
    /// nothing matches, CurrentDragType keeps its previous value and no effect is set.
    /// </summary>
    private void CompanyTree_DragEnter( object sender,
                                        DragEventArgs e ) //inbound
    {
      if( e.Data.GetDataPresent( StringTable.Lookup( 54 ) ) )
      {
        this.CurrentDragType = DragType.Outlook;
        e.Effect = DragDropEffects.All;
      }
      else if( e.Data.GetData( typeof( DevExpress.XtraTreeList.Nodes.TreeListNode ) ) is DevExpress.XtraTreeList.Nodes.TreeListNode )
      {
        this.CurrentDragType = DragType.Node;
        e.Effect = DragDropEffects.Move;
      }
      else
      {
        string[] filenames = e.Data.GetData( DataFormats.FileDrop ) as string[];
        if( ( filenames != null ) && ( filenames.Length > 0 ) )
        {
          this.CurrentDragType = DragType.File;
          e.Effect = DragDropEffects.All;
        }
        else if( e.Data.GetData( DataFormats.Html ) != null )
        {
          this.CurrentDragType = DragType.HTML;
          e.Effect = DragDropEffects.All;
        }
        else if( e.Data.GetData( DataFormats.Text ) != null )
        {
          this.CurrentDragType = DragType.Text;
          e.Effect = DragDropEffects.All;
        }
      }
    }

    /// <summary>
    /// Joins the node's value in every column with commas and no trailing comma; values "Acme", an
    /// ID, a parent ID and "" give "Acme,&lt;id&gt;,&lt;parent id&gt;,".
    /// </summary>
    private string GetNodeType( DevExpress.XtraTreeList.Nodes.TreeListNode node )
    {
      string id = "";

      for( int i = 0; i < this.CompanyTree.Columns.Count; i++ )
      {
        id = string.Concat( id, node.GetValue( i ), i < this.CompanyTree.Columns.Count - 1 ? "," : "" );
      }

      return id;
    }

    /// <summary>
    /// Returns the node carried by a drag inside the tree, or null for any other data.
    /// </summary>
    private DevExpress.XtraTreeList.Nodes.TreeListNode GetDropNode( IDataObject data )
    {
        return data.GetData( typeof( DevExpress.XtraTreeList.Nodes.TreeListNode ) ) as DevExpress.XtraTreeList.Nodes.TreeListNode;
    }

    /// <summary>
    /// Copies the node's four tree table values into a CompanyRow; the IDs are converted from the
    /// cell values by Parser. A null node gives null.
    /// </summary>
    private CompanyRow GetActiveNodeData( DevExpress.XtraTreeList.Nodes.TreeListNode activeNode )
    {
        if( activeNode == null )
        {
            return null;
        }
        else
        {
            CompanyRow data = new CompanyRow();

            data.Label = Parser.GetStringValue( activeNode.GetValue( StringTable.Lookup( 191 ) ), "" );
            data.CompanyId = Parser.GetGuidFromObject( activeNode.GetValue( StringTable.Lookup( 192 ) ) );
            data.ParentId = Parser.GetGuidFromObject( activeNode.GetValue( StringTable.Lookup( 193 ) ) );
            data.Tag = activeNode.GetValue( StringTable.Lookup( 194 ) );

            return data;
        }
    }

    private Company GetNodeCompany( CompanyRow data )
    {
      // The root row and an empty tree stand for no company.
      if( ( data == null ) || ( data.CompanyId == Guid.Empty ) )
      {
        return null;
      }

      // The company is fetched by ID from the framework, not from the tree table.
      return this.App.ActFramework.Companies.GetCompany( data.CompanyId );
    }

    private void ActiveNodeChanged( DevExpress.XtraTreeList.Nodes.TreeListNode node )
    {
      // The root node and a null node give no company, so focusing them never changes the current
      // company.
      Company company = this.GetNodeCompany( this.GetActiveNodeData( node ) );
      Company current = this.App.ApplicationState.CurrentCompany;

      // Making a company current rebuilds the tree (CompanyListCurrentChangeHandler), which
      // focuses the same company again; that second call stops here.
      if( ( company == null ) || ( ( current != null ) && ( current.ID == company.ID ) ) )
      {
        return;
      }

      // The tree stands in for the host's company tree, so its choice becomes the current
      // company and the grid lists that company's items.
      this.App.ApplicationState.CurrentCompany = company;
      this.RefreshNodesActions();
    }

    /// <summary>
    /// Returns the focused node's company, or shows an information message naming the action and
    /// returns null; every context menu action stops when it gets null.
    /// </summary>
    private Company GetTreeCompany( string action )
    {
      Company company = this.GetNodeCompany( this.GetActiveNodeData( this.CompanyTree.FocusedNode ) );

      if( company == null )
      {
        MessageBox.Show( action + ": please select a company in the tree first.", AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Information );
      }

      return company;
    }

    private void CompanyTree_DragDrop( object sender, DragEventArgs e )
    {
      // The target is the node under the drop point; empty space gives a null target.
      Point point = this.CompanyTree.PointToClient( new Point( e.X, e.Y ) );
      CompanyRow target = this.GetActiveNodeData( this.CompanyTree.CalcHitInfo( point ).Node );

      // Mail is stored under the company it is dropped on; files, HTML and text have no store.
      if( this.CurrentDragType == DragType.Outlook )
      {
        this.DoDragDrop( e.Data, this.GetNodeCompany( target ) );
      }
      else if( this.CurrentDragType == DragType.Node )
      {
        Company company = this.GetNodeCompany( this.GetActiveNodeData( this.GetDropNode( e.Data ) ) );

        // Dropping a company on itself, on empty space, or dragging the root does nothing.
        if( ( company == null ) || ( target == null ) || ( target.CompanyId == company.ID ) )
        {
          return;
        }

        // Dropped on the root the company becomes top level, otherwise a division of the target.
        if( target.CompanyId == Guid.Empty )
          company.MakeTopLevel();
        else
          company.SetParentCompany( this.GetNodeCompany( target ) );

        // The new parent is saved before the rebuild so the tree shows it at once.
        company.Update();
        RefreshTree();
      }
    }

    //when the active node has changed.
    private void SetActiveTreeNode( object sender, FocusedNodeChangedEventArgs e )
    {
        // The old node is kept so that focusing the root can fall back to it.
        this.FocusedNode = e.Node;
        this.NextNode = e.OldNode;

        // With company B focused and the root then clicked, FocusedNode becomes B's node again and
        // B stays current; with no old node, ActiveNodeChanged gets null and does nothing.
        if( this.CompanyTree.Nodes.FirstNode == this.FocusedNode )
        {
            this.FocusedNode = this.NextNode;
        }

        this.ActiveNodeChanged( this.FocusedNode );
    }

    /// <summary>
    /// A collapsed node under the pointer is opened with all its descendants, so deeper companies
    /// can be reached as drop targets.
    /// </summary>
    private void CompanyTree_DragOver( object sender, DragEventArgs e )
    {
        Point point = this.CompanyTree.PointToClient( new Point( e.X, e.Y ) );
        DevExpress.XtraTreeList.Nodes.TreeListNode node = this.CompanyTree.CalcHitInfo( point ).Node;

        if( ( node != null ) && ( !node.Expanded ) )
        {
            node.ExpandAll();
        }
    }

    /// <summary>
    /// Sets IsUpdating before opening every node; collapseMenuItem_Click clears it before closing
    /// them all.
    /// </summary>
    private void expandMenuItem_Click( Object sender, EventArgs ev )
    {
        this.IsUpdating = true;
        this.CompanyTree.ExpandAll();
    }

    private void collapseMenuItem_Click( Object sender, EventArgs ev )
    {
        this.IsUpdating = false;
        this.CompanyTree.CollapseAll();
    }

    /// <summary>
    /// Opens the host's new-contact dialog with no company attached.
    /// </summary>
    private void newMenuItem_Click( Object sender, EventArgs ev )
    {
        this.App.UIContactManager.ShowNewContactDialog();
    }

    /// <summary>
    /// Opens the host's edit-contact dialog for the focused node's company.
    /// </summary>
    private void MetroEditExistingContact_Click( object sender, EventArgs e )
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 249 ) );

      if( company == null )
        return;

      this.App.UIContactManager.ShowEditContactDialog( company );
    }

    /// <summary>
    /// Opens the new-contact dialog with the focused company passed in.
    /// </summary>
    private void MetroNewContact_Click( object sender, EventArgs e )
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 250 ) );

      if( company == null )
        return;

      this.App.UIContactManager.ShowNewContactDialog( company );
    }

    /// <summary>
    /// Despite its name it deletes the focused company after a Yes, with No as the default button,
    /// then rebuilds the tree; a failed delete shows the company name and the error.
    /// </summary>
    private void MetroRenameCompany_Click( object sender, EventArgs e )
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 251 ) );

      if( company == null )
        return;

      if( DialogResult.Yes ==
          MessageBox.Show( string.Format( StringTable.Lookup( 252 ), company.Name ),
                           AppInfo.AppnameShort,
                           MessageBoxButtons.YesNo,
                           MessageBoxIcon.Question,
                           MessageBoxDefaultButton.Button2 ) )
      {
        try
        {
          this.App.ActFramework.Companies.Delete( company );
          RefreshTree();
        }
        catch( Exception exc )
        {
          MessageBox.Show( string.Format( StringTable.Lookup( 253 ),
                                          company.Name,
                                          exc.Message ),
                           AppInfo.AppnameShort,
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Error );
        }
      }
    }

    /// <summary>
    /// After confirmation the focused company is made public and saved.
    /// </summary>
    private void MetroOpenCompany_Click( object sender, EventArgs e ) 
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 254 ) );

      // abort if the company was not found.
      if( company == null )
        return;

      // Ask for confirmation
      if( DialogResult.No ==
          MessageBox.Show( string.Format( StringTable.Lookup( 255 ),
                    company.Name ),
                    AppInfo.AppnameShort,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2 ) ) 
        return;

      company.AccessType = AccessType.Public;
      // Save changes.
      company.Update();
    }

    /// <summary>
    /// After confirmation the company is made private and saved, then all its accessors are cleared
    /// and it is saved again.
    /// </summary>
    private void MetroCloseCompany_Click( object sender, EventArgs e ) 
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 254 ) );

      // abort if the company was not found.
      if( company == null )
        return;

      // Ask for confirmation.
      if( DialogResult.No ==
          MessageBox.Show( string.Format( StringTable.Lookup( 256 ),
                     company.Name ),
                    AppInfo.AppnameShort,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2 ) ) 
        return;
      
      company.AccessType = AccessType.Private;
      // Save changes.
      company.Update();

      this.App.ActFramework.Companies.ClearAccessors( company );
      // Save changes.
      company.Update();
    }

    /// <summary>
    /// The picker starts with every available accessor and the company's present ones. Only Cancel
    /// stops; any other result makes the company private and replaces its accessors with the picked
    /// ones, saving after each step.
    /// </summary>
    private void MetroAssignAccessors_Click( object sender, EventArgs e ) 
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 257 ) );

      if( company == null )
        return;

        AccessorPickerDialog picker =
          new AccessorPickerDialog( this.App.ActFramework.Companies.GetAvailableAccessors(),
                                    this.App.ActFramework.Companies.GetAccessors( company ),
                                    this.App.ActFramework,
                                    (MutableEntity)company );

        if( DialogResult.Cancel == picker.ShowDialog() )
          return;

        company.AccessType = AccessType.Private;
        // Save changes.
        company.Update();

        this.App.ActFramework.Companies.SetAccessors( company, picker.SelectedAccessors );
        // Save changes.
        company.Update();
    }

    /// <summary>
    /// A company with no contacts, or a null list, shows a message and returns; otherwise the
    /// host's contact details dialog opens for them and the current view is refreshed after it
    /// closes.
    /// </summary>
    private void MetroAttachContacts_Click( object sender, EventArgs e ) 
    {
      Company jcompany = this.GetTreeCompany( StringTable.Lookup( 258 ) );

      if( jcompany == null )
        return;

      ContactList jcontacts = jcompany.GetContacts( null );

      if( jcontacts == null || jcontacts.Count == 0 ) 
      {
        MessageBox.Show( string.Format( StringTable.Lookup( 259 ), jcompany.Name ),
                         AppInfo.AppnameShort,
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }

      this.App.ApplicationState.ShowContactDetailsDialog( jcontacts, null, false );
      this.App.CurrentView.RefreshData();
    }

    /// <summary>
    /// Opens the host's products dialog for a one-company list.
    /// </summary>
    private void MetroProductAttachProducts_Click( object sender, EventArgs e ) 
    {
      Company jcompany = this.GetTreeCompany( StringTable.Lookup( 260 ) );

      if( jcompany == null )
        return;

      this.App.UICompanyManager.ShowCompanyProductsDialog( this.App.ActFramework.Companies.GetCompanyList( jcompany ) );
    }

    /// <summary>
    /// Lists companies sorted by name for the move dialog; an empty or null list opens nothing. OK
    /// with a new-company choice makes the company top level, otherwise the chosen company becomes
    /// its parent; it is then saved and the tree rebuilt.
    /// </summary>
    private void MetroMergeCompany_Click( object sender, EventArgs e ) 
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 261 ) );

      if( company == null )
        return;

      CompanyList jcompanies =
        this.App.ActFramework.Companies.GetCompanyList( company,
                                                        new SortCriteria[] { new SortCriteria( (PropertyDescriptor)this.App.ActFramework.Companies.GetCompanyFieldDescriptor( "CompanyName", true ), ListSortDirection.Ascending ) }
                                                      );

      if( jcompanies != null && jcompanies.Count > 0 ) 
      {
        IMoveCompanyDialog jdialog = this.App.GetDialog( "Act.UI.MoveCompanyDialog, Act.UI" ) as IMoveCompanyDialog;
        jdialog.CompanyList = jcompanies;
        jdialog.CompanyToMove = company;
        if( DialogResult.OK == jdialog.ShowDialog() )
        {
          if( jdialog.IsNewCompany )
            company.MakeTopLevel();
          else
            company.SetParentCompany( jdialog.SelectedCompany );

          company.Update();
          RefreshTree();
        }
      }
    }

    /// <summary>
    /// Opens the host's note dialog for the focused company.
    /// </summary>
    private void MetroCreateLinksToProducts_Click( object sender, EventArgs e ) 
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 264 ) );

      if( company == null )
        return;

      this.App.UINoteManager.ShowNoteDialog( company );
    }

    /// <summary>
    /// Opens the host's e-mail scheduling for the focused company.
    /// </summary>
    private void MetroCreateLinksToEmail_Click( object sender, EventArgs e ) 
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 265 ) );

      if( company == null )
        return;

      this.App.UINoteManager.ScheduleEmail( company );
    }

    /// <summary>
    /// Picks any file, turns it into a file attachment named after the file, and links it to a note
    /// history for this company starting and ending now. Cancelling the dialog stops before
    /// anything is made; a failed save shows the error.
    /// </summary>
    private void MetroAddFilesToCompany_Click( object sender, EventArgs e ) 
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 265 ) );

      if( company == null )
        return;

      OpenFileDialog dialog = new OpenFileDialog();
      dialog.Filter = "All Files (*.*)|*.*";

      if( DialogResult.Cancel == dialog.ShowDialog() )
        return;

      Attachment attachment =
         this.App.ActFramework.SupplementalFileManager.CreateAttachment( AttachmentMate.File,
                                                                         dialog.FileName,
                                                                         Path.GetFileName( dialog.FileName ),
                                                                         false );

      History history =
                this.App.ActFramework.Histories.CreateHistory( null,
                                                               null,
                                                               this.App.ActFramework.Companies.GetCompanyList( company ),
                                                               Guid.Empty,
                                                               new HistoryType( SystemHistoryType.Note ),
                                                               false,
                                                               DateTime.Now,
                                                               DateTime.Now,
                                                               StringTable.Lookup( 245 ),
                                                               StringTable.Lookup( 246 ),
                                                               attachment );

      try
      {
        history.Update();
      }
      catch( Exception ex )
      {
        MessageBox.Show( StringTable.Lookup( 247 ) + ex.Message, AppInfo.AppnameShort, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Shows the company's contacts and linked contacts; when the dialog reports OK the selected
    /// contacts are added, the company saved and the panel looked up as 177 refreshed.
    /// </summary>
    private void MetroAddCompanyToGroup_Click( object sender, EventArgs e ) 
    {
      Company company = this.GetTreeCompany( StringTable.Lookup( 267 ) );

      if( company == null )
        return;

      AddRemoveContactFromCompanyDialog acd = new AddRemoveContactFromCompanyDialog( this.App, company.GetContacts( null ), (Act.Framework.Lookups.Criteria[])null, company.GetLinkedContacts( null ) );

      acd.ShowDialog();

      if( acd.OK )
      {
        company.AddContacts( acd.SelectedContacts );
        company.Update();
        this.App.RefreshView( StringTable.Lookup( 177 ) );
      }
    }

    /// <summary>
    /// Only sets the host workspace's FetchMoreRecords flag.
    /// </summary>
    private void MetroSaveTheCurrentFilter_Click( object sender, EventArgs e ) 
    {
      this.App.ActiveWorkspaceControls.FetchMoreRecords = true;
    }

    /// <summary>
    /// Repaints the tree; the data is not rebuilt.
    /// </summary>
    private void reloadMenuItem_Click( object sender, EventArgs e )
    {
      this.CompanyTree.Refresh();
    }

    /// <summary>
    /// Tints private companies when SettingThree is on. A private company has a DBNull tag and gets
    /// light yellow, while the root and public companies have an empty-string tag and keep their
    /// colour. On the focused node only the focused column is tinted.
    /// </summary>
    private void CompanyTree_CustomDrawNodeCell( object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e )
    {
      if( !this.Preferences.SettingThree )
      {
        return;
      }

      if( ( ( e.Node == this.CompanyTree.FocusedNode ) && ( e.Column != this.CompanyTree.FocusedColumn ) )
        || ( e.Node == null ) || ( e.Column == null ) )
      {
        return;
      }

      if( object.Equals( e.Node[ StringTable.Lookup( 194 ) ], System.DBNull.Value ) )
      {
        e.Appearance.BackColor = Color.LightYellow;
      }
    }

    /// <summary>
    /// The license and shared value are passed to the preferences dialog; unless it is cancelled
    /// the registry values are reloaded and the tree rebuilt so the tint follows them.
    /// </summary>
    private void preferencesToolStripMenu_Click( object sender, EventArgs e )
    {
      using( Form dialog = new Preferences_ACT( this.App.ActFramework, AppInfo.sharedC, this.PluginHelper.SecureLicense ) )
      {
        if( DialogResult.Cancel == dialog.ShowDialog() )
          return;

        LoadPrefs();
        RefreshTree();
      }
    }

    /// <summary>
    /// Only the components container is disposed here, besides what the base class does.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && ( this.Components != null ) )
      {
        this.Components.Dispose();
      }

      base.Dispose( disposing );
    }

    /// <summary>
    /// Context menu items do not run what their names say: Import edits a contact, Edit adds one,
    /// Delete deletes the company, Grant makes it public, Revoke makes it private, Attach adds a
    /// file and Move changes the parent; names and resource keys come from the string table.
    /// </summary>
    private void InitializeComponent()
    {
        this.Components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlookDropTabCompanies));
        this.LeftPanel = new System.Windows.Forms.Panel();
        this.SettingsButton = new DevExpress.XtraEditors.SimpleButton();
        this.DeleteButton = new DevExpress.XtraEditors.SimpleButton();
        this.CompaniesBindingSource = new System.Windows.Forms.BindingSource(this.Components);
        this.DetailGrid = new DevExpress.XtraGrid.GridControl();
        this.DetailGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.LookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.Components);
        this.TreePanel = new System.Windows.Forms.Panel();
        this.CompanyTree = new DevExpress.XtraTreeList.TreeList();
        this.TreeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.Components);
        this.ExpandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.CollapseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ExpandSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.NewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ImportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ImportSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.EditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.DeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.DeleteSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.AccessMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.GrantAccessMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.RevokeAccessMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.AccessSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.PickAccessorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ContactsSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.ContactsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ViewCompanyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ExportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.PrintMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.AttachMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.AttachSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.MoveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.MoveSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.HistoryMenu = new System.Windows.Forms.ToolStripMenuItem();
        this.AddHistoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.HistorySeparator = new System.Windows.Forms.ToolStripSeparator();
        this.ShowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ShowSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.ReloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.LeftPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.CompaniesBindingSource)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.DetailGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.DetailGridView)).BeginInit();
        this.TreePanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.CompanyTree)).BeginInit();
        this.TreeContextMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // LeftPanel
        // 
        this.LeftPanel.Controls.Add(this.SettingsButton);
        this.LeftPanel.Controls.Add(this.DeleteButton);
        resources.ApplyResources(this.LeftPanel, "tabPage1");
        this.LeftPanel.Name = "tabPage1";
        // 
        // SettingsButton
        // 
        resources.ApplyResources(this.SettingsButton, "button3");
        this.SettingsButton.Name = "button3";
        this.SettingsButton.Click += new System.EventHandler(this.preferencesToolStripMenu_Click);
        // 
        // DeleteButton
        // 
        resources.ApplyResources(this.DeleteButton, "button4");
        this.DeleteButton.Name = "button4";
        this.DeleteButton.Click += new System.EventHandler(this.RemoveFileHandler);
        // 
        // DetailGrid
        // 
        this.DetailGrid.AllowDrop = true;
        resources.ApplyResources(this.DetailGrid, "gridControlFiles");
        this.DetailGrid.LookAndFeel.SkinName = "Office 2007 Silver";
        this.DetailGrid.LookAndFeel.UseDefaultLookAndFeel = false;
        this.DetailGrid.MainView = this.DetailGridView;
        this.DetailGrid.Name = "gridControlFiles";
        this.DetailGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.DetailGridView});
        this.DetailGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.DetailGrid_DragDrop);
        this.DetailGrid.DragEnter += new System.Windows.Forms.DragEventHandler(this.DetailGrid_DragEnter);
        // 
        // DetailGridView
        // 
        this.DetailGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
        this.DetailGridView.GridControl = this.DetailGrid;
        this.DetailGridView.Name = "gridViewFiles";
        this.DetailGridView.OptionsBehavior.Editable = false;
        this.DetailGridView.OptionsMenu.EnableColumnMenu = false;
        this.DetailGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.DetailGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.DetailGridView.OptionsSelection.EnableAppearanceHideSelection = false;
        this.DetailGridView.OptionsSelection.MultiSelect = true;
        this.DetailGridView.OptionsView.ShowGroupPanel = false;
        this.DetailGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.DetailGridView_RowStyle);
        this.DetailGridView.DoubleClick += new System.EventHandler(this.DetailGridView_DoubleClick);
        this.DetailGridView.Click += new System.EventHandler(this.DetailGridView_Click);
        // 
        // LookAndFeel
        // 
        this.LookAndFeel.LookAndFeel.SkinName = "Office 2007 Silver";
        // 
        // TreePanel
        // 
        this.TreePanel.Controls.Add(this.DetailGrid);
        resources.ApplyResources(this.TreePanel, "contents");
        this.TreePanel.Name = "contents";
        // 
        // CompanyTree
        // 
        this.CompanyTree.AllowDrop = true;
        this.CompanyTree.ContextMenuStrip = this.TreeContextMenu;
        this.CompanyTree.DragNodesMode = DevExpress.XtraTreeList.TreeListDragNodesMode.Advanced;
        resources.ApplyResources(this.CompanyTree, "UltraTreeControl");
        this.CompanyTree.Name = "UltraTreeControl";
        this.CompanyTree.OptionsBehavior.AllowExpandOnDblClick = false;
        this.CompanyTree.OptionsBehavior.AutoPopulateColumns = false;
        this.CompanyTree.OptionsBehavior.DragNodes = true;
        this.CompanyTree.OptionsBehavior.Editable = false;
        this.CompanyTree.OptionsBehavior.ImmediateEditor = false;
        this.CompanyTree.OptionsBehavior.ResizeNodes = false;
        this.CompanyTree.OptionsBehavior.ShowToolTips = false;
        this.CompanyTree.OptionsView.ShowColumns = false;
        this.CompanyTree.OptionsView.ShowHorzLines = false;
        this.CompanyTree.OptionsView.ShowIndicator = false;
        this.CompanyTree.OptionsView.ShowVertLines = false;
        this.CompanyTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.SetActiveTreeNode);
        this.CompanyTree.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.CompanyTree_CustomDrawNodeCell);
        this.CompanyTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.CompanyTree_DragDrop);
        this.CompanyTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.CompanyTree_DragEnter);
        this.CompanyTree.DragOver += new System.Windows.Forms.DragEventHandler(this.CompanyTree_DragOver);
        // 
        // TreeContextMenu
        // 
        this.TreeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ExpandMenuItem,
            this.CollapseMenuItem,
            this.ExpandSeparator,
            this.NewMenuItem,
            this.ImportMenuItem,
            this.ImportSeparator,
            this.EditMenuItem,
            this.DeleteMenuItem,
            this.DeleteSeparator,
            this.AccessMenu,
            this.ContactsSeparator,
            this.ContactsMenuItem,
            this.ViewCompanyMenuItem,
            this.ExportMenuItem,
            this.PrintMenuItem,
            this.AttachMenuItem,
            this.AttachSeparator,
            this.MoveMenuItem,
            this.MoveSeparator,
            this.HistoryMenu,
            this.HistorySeparator,
            this.ShowMenuItem,
            this.ShowSeparator,
            this.ReloadMenuItem});
        this.TreeContextMenu.Name = "menuContextMenu";
        resources.ApplyResources(this.TreeContextMenu, "menuContextMenu");
        // 
        // ExpandMenuItem
        // 
        this.ExpandMenuItem.Image = global::RENROZA.OutlookDrop.Common.Properties.Resources.expand;
        this.ExpandMenuItem.Name = "expandAllToolStripMenuItem";
        resources.ApplyResources(this.ExpandMenuItem, "expandAllToolStripMenuItem");
        this.ExpandMenuItem.Click += new System.EventHandler(this.expandMenuItem_Click);
        // 
        // CollapseMenuItem
        // 
        this.CollapseMenuItem.Image = global::RENROZA.OutlookDrop.Common.Properties.Resources.collapse;
        this.CollapseMenuItem.Name = "collapseAllToolStripMenuItem";
        resources.ApplyResources(this.CollapseMenuItem, "collapseAllToolStripMenuItem");
        this.CollapseMenuItem.Click += new System.EventHandler(this.collapseMenuItem_Click);
        // 
        // ExpandSeparator
        // 
        this.ExpandSeparator.Name = "toolStripMenuItem11";
        resources.ApplyResources(this.ExpandSeparator, "toolStripMenuItem11");
        // 
        // NewMenuItem
        // 
        this.NewMenuItem.Name = StringTable.Lookup(280);
        resources.ApplyResources(this.NewMenuItem, StringTable.Lookup(280));
        this.NewMenuItem.Click += new System.EventHandler(this.newMenuItem_Click);
        // 
        // ImportMenuItem
        // 
        this.ImportMenuItem.Name = StringTable.Lookup(281);
        resources.ApplyResources(this.ImportMenuItem, StringTable.Lookup(281));
        this.ImportMenuItem.Click += new System.EventHandler(this.MetroEditExistingContact_Click);
        // 
        // ImportSeparator
        // 
        this.ImportSeparator.Name = StringTable.Lookup(282);
        resources.ApplyResources(this.ImportSeparator, StringTable.Lookup(282));
        // 
        // EditMenuItem
        // 
        this.EditMenuItem.Name = StringTable.Lookup(283);
        resources.ApplyResources(this.EditMenuItem, StringTable.Lookup(283));
        this.EditMenuItem.Click += new System.EventHandler(this.MetroNewContact_Click);
        // 
        // DeleteMenuItem
        // 
        this.DeleteMenuItem.Name = StringTable.Lookup(284);
        resources.ApplyResources(this.DeleteMenuItem, StringTable.Lookup(284));
        this.DeleteMenuItem.Click += new System.EventHandler(this.MetroRenameCompany_Click);
        // 
        // DeleteSeparator
        // 
        this.DeleteSeparator.Name = StringTable.Lookup(285);
        resources.ApplyResources(this.DeleteSeparator, StringTable.Lookup(285));
        // 
        // AccessMenu
        // 
        this.AccessMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.GrantAccessMenuItem,
            this.RevokeAccessMenuItem,
            this.AccessSeparator,
            this.PickAccessorMenuItem});
        this.AccessMenu.Name = StringTable.Lookup(286);
        resources.ApplyResources(this.AccessMenu, StringTable.Lookup(286));
        // 
        // GrantAccessMenuItem
        // 
        this.GrantAccessMenuItem.Name = StringTable.Lookup(287);
        resources.ApplyResources(this.GrantAccessMenuItem, StringTable.Lookup(287));
        this.GrantAccessMenuItem.Click += new System.EventHandler(this.MetroOpenCompany_Click);
        // 
        // RevokeAccessMenuItem
        // 
        this.RevokeAccessMenuItem.Name = StringTable.Lookup(288);
        resources.ApplyResources(this.RevokeAccessMenuItem, StringTable.Lookup(288));
        this.RevokeAccessMenuItem.Click += new System.EventHandler(this.MetroCloseCompany_Click);
        // 
        // AccessSeparator
        // 
        this.AccessSeparator.Name = StringTable.Lookup(289);
        resources.ApplyResources(this.AccessSeparator, StringTable.Lookup(289));
        // 
        // PickAccessorMenuItem
        // 
        this.PickAccessorMenuItem.Name = StringTable.Lookup(290);
        resources.ApplyResources(this.PickAccessorMenuItem, StringTable.Lookup(290));
        this.PickAccessorMenuItem.Click += new System.EventHandler(this.MetroAssignAccessors_Click);
        // 
        // ContactsSeparator
        // 
        this.ContactsSeparator.Name = StringTable.Lookup(291);
        resources.ApplyResources(this.ContactsSeparator, StringTable.Lookup(291));
        // 
        // ContactsMenuItem
        // 
        this.ContactsMenuItem.Name = StringTable.Lookup(292);
        resources.ApplyResources(this.ContactsMenuItem, StringTable.Lookup(292));
        this.ContactsMenuItem.Click += new System.EventHandler(this.MetroAttachContacts_Click);
        // 
        // ViewCompanyMenuItem
        // 
        this.ViewCompanyMenuItem.Name = StringTable.Lookup(293);
        resources.ApplyResources(this.ViewCompanyMenuItem, StringTable.Lookup(293));
        this.ViewCompanyMenuItem.Click += new System.EventHandler(this.MetroProductAttachProducts_Click);
        // 
        // ExportMenuItem
        // 
        this.ExportMenuItem.Name = StringTable.Lookup(294);
        resources.ApplyResources(this.ExportMenuItem, StringTable.Lookup(294));
        this.ExportMenuItem.Click += new System.EventHandler(this.MetroCreateLinksToProducts_Click);
        // 
        // PrintMenuItem
        // 
        this.PrintMenuItem.Name = StringTable.Lookup(295);
        resources.ApplyResources(this.PrintMenuItem, StringTable.Lookup(295));
        this.PrintMenuItem.Click += new System.EventHandler(this.MetroCreateLinksToEmail_Click);
        // 
        // AttachMenuItem
        // 
        this.AttachMenuItem.Name = StringTable.Lookup(296);
        resources.ApplyResources(this.AttachMenuItem, StringTable.Lookup(296));
        this.AttachMenuItem.Click += new System.EventHandler(this.MetroAddFilesToCompany_Click);
        // 
        // AttachSeparator
        // 
        this.AttachSeparator.Name = StringTable.Lookup(297);
        resources.ApplyResources(this.AttachSeparator, StringTable.Lookup(297));
        // 
        // MoveMenuItem
        // 
        this.MoveMenuItem.Name = StringTable.Lookup(298);
        resources.ApplyResources(this.MoveMenuItem, StringTable.Lookup(298));
        this.MoveMenuItem.Click += new System.EventHandler(this.MetroMergeCompany_Click);
        // 
        // MoveSeparator
        // 
        this.MoveSeparator.Name = StringTable.Lookup(299);
        resources.ApplyResources(this.MoveSeparator, StringTable.Lookup(299));
        // 
        // HistoryMenu
        // 
        this.HistoryMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddHistoryMenuItem});
        this.HistoryMenu.Name = StringTable.Lookup(300);
        resources.ApplyResources(this.HistoryMenu, StringTable.Lookup(300));
        // 
        // AddHistoryMenuItem
        // 
        this.AddHistoryMenuItem.Name = StringTable.Lookup(301);
        resources.ApplyResources(this.AddHistoryMenuItem, StringTable.Lookup(301));
        this.AddHistoryMenuItem.Click += new System.EventHandler(this.MetroAddCompanyToGroup_Click);
        // 
        // HistorySeparator
        // 
        this.HistorySeparator.Name = StringTable.Lookup(302);
        resources.ApplyResources(this.HistorySeparator, StringTable.Lookup(302));
        // 
        // ShowMenuItem
        // 
        this.ShowMenuItem.Name = StringTable.Lookup(303);
        resources.ApplyResources(this.ShowMenuItem, StringTable.Lookup(303));
        this.ShowMenuItem.Click += new System.EventHandler(this.MetroSaveTheCurrentFilter_Click);
        // 
        // ShowSeparator
        // 
        this.ShowSeparator.Name = StringTable.Lookup(304);
        resources.ApplyResources(this.ShowSeparator, StringTable.Lookup(304));
        // 
        // ReloadMenuItem
        // 
        this.ReloadMenuItem.Name = StringTable.Lookup(305);
        resources.ApplyResources(this.ReloadMenuItem, StringTable.Lookup(305));
        this.ReloadMenuItem.Click += new System.EventHandler(this.reloadMenuItem_Click);
        // 
        // OutlookDropTabCompanies
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.TreePanel);
        this.Controls.Add(this.LeftPanel);
        this.Controls.Add(this.CompanyTree);
        this.Name = "OutlookDropTabCompanies";
        this.Load += new System.EventHandler(this.OutlookDropTabCompanies_Load);
        this.LeftPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.CompaniesBindingSource)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.DetailGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.DetailGridView)).EndInit();
        this.TreePanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.CompanyTree)).EndInit();
        this.TreeContextMenu.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    /// <summary>
    /// Values of one tree row as read by GetActiveNodeData; an empty CompanyId stands for the root
    /// row.
    /// </summary>
    internal class CompanyRow
    {
      internal string LabelValue;
      internal Guid CompanyIdValue;
      internal Guid ParentIdValue;
      internal object TagValue;

      internal string Label
      {
        get { return LabelValue; }
        set { LabelValue = value; }
      }

      internal Guid CompanyId
      {
        get { return CompanyIdValue; }
        set { CompanyIdValue = value; }
      }

      internal Guid ParentId
      {
        get { return ParentIdValue; }
        set { ParentIdValue = value; }
      }

      /// <summary>
      /// DBNull for a private company and an empty string otherwise, as RefreshTree writes it.
      /// </summary>
      internal object Tag
      {
        get { return TagValue; }
        set { TagValue = value; }
      }
    }
  } //OutlookDropTabCompanies
} //RENROZA.OutlookDrop.Controls
