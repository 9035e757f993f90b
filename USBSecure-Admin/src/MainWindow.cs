using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Threading;
using System.DirectoryServices.AccountManagement;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace USBSecureAdmin
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// These hold the current sort column header and its adorner for the devices list.
        /// </summary>
        GridViewColumnHeader _CurSortCol = null;
        SortAdorner _CurAdorner = null;
        #region "globale Variable"
        string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        string gl_domain = "";
        /// <summary>
        /// name of the configuration file
        /// </summary>
        public string cfg_file = "usb.cfg";
        /// <summary>
        /// holds the text in the usb configuration file, which is currently loaded inside the editor
        /// </summary>
        private string text;
        /// <summary>
        /// array of lines of whole configuration file
        /// </summary>
        private string[] gesamttext;
        /// <summary>
        /// counts the number of lines inside the configuration
        /// </summary>
        private int anzahlzeilen;
        /// <summary>
        /// holds the text box content of the last select operation
        /// </summary>
        private string TB_alttext = "";
        private string TB_Text_before_Searching = "";
        /// <summary>
        /// file system object which is connected to the configuration file
        /// </summary>
        public FileStream fs;
        /// <summary>
        /// stream to read the configuration file
        /// </summary>
        public StreamReader GlobalStreamReader;
        /// <summary>
        /// holds detected users inside the configuration
        /// </summary>
        public ObservableCollection<string> name;
        /// <summary>
        /// holds the configuration itself as collection of comma sperated text which is used to look for specific configuration statements
        /// </summary>
        public ObservableCollection<string> textblock;
        /// <summary>
        /// directory of executable
        /// </summary>
        public static string owndir = System.Reflection.Assembly.GetEntryAssembly().Location;
        /// <summary>
        /// holds all text after searching inside the configration using regex
        /// </summary>
        private StringCollection searched_textblock;
        /// <summary>
        /// holds all user names found while searching
        /// </summary>
        private StringCollection searched_names;
        /// <summary>
        /// stores the value of the configuration file on begin
        /// </summary>
        public string anfang_text;
        /// <summary>
        /// stores the sorted list of user names
        /// </summary>
        public ObservableCollection<string> sortednames;
        /// <summary>
        /// stores the sorted list of text rows of configuration file
        /// </summary>
        public ObservableCollection<string> sortedtextblock;
        /// <summary>
        /// empty lines at end of configuration
        /// </summary>
        private string leerzeilenende;
        /// <summary>
        /// saved index before using the search function
        /// </summary>
        private int altindex = 0;
        /// <summary>
        /// flag for controlling the change of the selected user inside the user list
        /// </summary>
        private bool lstWahl_index_change = false;
        /// <summary>
        /// flag if text has changed by searching the text
        /// </summary>
        public bool textbox_sucht = false;
        /// <summary>
        /// shows that the user has deleted a user name
        /// </summary>
        private bool user_deleted = false;
        /// <summary>
        /// shows that the user has added a user name
        /// </summary>
        public bool user_added = false;
        /// <summary>
        /// shows that the file has been changed, this value is always reset when reading the file again
        /// </summary>
        public bool file_changed = false;
        /// <summary>
        /// shows that the configuration file is currently used by another process
        /// </summary>
        public bool file_in_use = false;

        /// <summary>
        /// stores the selected user index inside the user list
        /// </summary>
        private int selected_index;
        /// <summary>
        /// deleted user count is used to show the warning color for deleted user names
        /// </summary>
        private int deleted_users_count = 0;
        /// <summary>
        /// added user count is higher as zero if a new list has been created
        /// </summary>
        public int added_users_count = 0;
        /// <summary>
        /// counts the detected users inside the configuration
        /// </summary>
        public int anzahl_benutzer;
        /// <summary>
        /// shows that the save function will be used even if no changes has happened
        /// </summary>
        private bool saveWithoutAsking = false;
        /// <summary>
        /// shows that the usb full access users are shown to the user
        /// </summary>
        private bool showUsbFullAccess = false;
        /// <summary>
        /// shows that the power user are shown to the user
        /// </summary>
        private bool showPowerUser = false;
        /// <summary>
        /// is set to true if the user has changed the text inside the edit control
        /// </summary>
        public bool gl_TextHasChanged = false;
        /// <summary>
        /// shows that the user is searching for a specific text(not Powerusers or Full Access) inside the configuration
        /// </summary>
        public bool gl_TextHasChangedforSearch = false;
        /// <summary>
        /// needed for the search operation inside the configuration
        /// </summary>
        public bool gl_TextChangeDontFire = false;
        /// <summary>
        /// shows the language the user wants to show. Must be english because the group descriptions inside the configuration files are still english
        /// </summary>
        public string USBSecure_Language = "";
        /// <summary>
        /// flag for the case that the user tries to open a new file while using the search function inside the text editor
        /// </summary>
        private bool otherFileSelected = false;
        /// <summary>
        /// if we start userinput we have to check for a change inside our stuff
        /// </summary>
        public int textBoxAusgabeCursorStartPos;
        /// <summary>
        /// if the user has clicked ctrl+s, all actions must be defined too
        /// </summary>
        private bool savedWithCtrlS = false;
        private bool gl_ReadFileNow = false;
        private int gl_GiveFocusToListBox = 0;

        /// <summary>
        /// stores the selected index if we want to give focus to textbox again
        /// </summary>
        private int gl_StartIndexSelectedText = 0;

        public Thread ThreadCreateDomainUserList;

        private bool gl_WeComeFromListbox = false;
        private bool gl_LockedFileMode = false;
        private bool gl_DomainUsersComplete = false;
        private int gl_NetworkCheckCounter = 0;
        /// <summary>
        /// counts the repeated no network available message
        /// </summary>
        public int gl_NoNetworkAvailable = 0;
        /// <summary>
        /// set if the user wants no error message for network errors
        /// </summary>
        public bool gl_NoNetworkBlockade = false;


        /// <summary>
        /// This is the only timer kept in a field. The 1 s and 10 s timers are locals in the
        /// constructor.
        /// </summary>
        private DispatcherTimer dispatcherTimer100;
        /// <summary>
        /// checks the number of lines inside of the text editor
        /// </summary>
        private int gl_OldLineCount = 0;
        /// <summary>
        /// shows that the configuration file was not found so far
        /// </summary>
        public bool gl_CfgFileNotFound = false;
        /// <summary>
        /// showts that the log file for this admintool must be written
        /// </summary>
        public bool gl_AdminGuiLogging = false;
        /// <summary>
        /// the user has restored an old configuration
        /// </summary>
        public bool gl_RestoreOldVersionClicked = false;
        /// <summary>
        /// makes some text replacements for screenshots
        /// </summary>
        public bool gl_ForScreenshot = false;
        /// <summary>
        /// holds the path of the configuration files
        /// </summary>
        public string gl_CfgPath = "";
        /// <summary>
        /// stores the path to the rw device information directory
        /// </summary>
        public string gl_DevicesRwPath = "";
        /// <summary>
        /// contains the current user name
        /// </summary>
        public string own_username = "";
        private bool gl_HideHelptext = true;

        public string gl_HostToQueryForDevices = "";
        public string gl_UserToQueryForDevices = "";
        private bool gl_ClientsFilterOn = false;
        private string gl_ClientsFilter = "";
        private bool gl_FilterAlreadyClicked = false;
        private bool gl_CtrlIsPressedInEditor = false;
        private bool gl_CtrlIsPressedInListView = false;
        private int gl_SearchTextChangedCounter = 0;
        private List<Teilnehmer> gl_Inventory = new List<Teilnehmer>();
        private string gl_SaveUserHome = "";
        private string gl_SaveUserClients = "";
        public Thread ThreadReadInventory;
        private string gl_HostForTemporaryDevices = "";
        private string gl_UserForTemporaryDevices = "";
        private string gl_VidPidForTemporaryDevices = "";
        private bool gl_ReadingInventory = false;
        private bool gl_ShowTempDeviceDialog = false;
        private int gl_InfoCounter = 0;
        private bool gl_InfoMouseEnter = false;
        /// <summary>
        /// holds the public folder path
        /// </summary>
        public string PublicFolder = "";
        private bool gl_LocalWriteAccessAlreadyChecked = false;
        private int gl_BubbleTimer = 0;
        private SearchTextWindow searchWindow;
        private bool first_time = true;
        private MenuItem UsersContextMenuItem1 = new MenuItem();
        #endregion

        #region bitmaps
        /// <summary>
        /// shows a red market if the device service is not accessible
        /// </summary>
        public string gl_ServerStatus = "";
        #endregion

        /// <summary>
        /// is set to true if the user wants to have a new search because the textbox or the user name changed
        /// </summary>
        private bool benutzer_gefunden = true;
        /// <summary>
        /// shows that all user interface is enabled
        /// </summary>
        public bool enable_buttons = true;
        /// <summary>
        /// stores the result of the data change dialog box
        /// </summary>
        private string changeResult = "";
        /// <summary>
        /// These commands get their key gestures and bindings in the constructor.
        /// </summary>
        private RoutedCommand cmndShortcutCtrlS = new RoutedCommand();
        private RoutedCommand cmndShortcutCtrlF = new RoutedCommand();
        private RoutedCommand cmndShortcutF5 = new RoutedCommand();
        private RoutedCommand cmndShortcutF4 = new RoutedCommand();
        private string wholeText = "";
        private string fileInUsePath = "";
        private string questionResult = "";
        /// <summary>
        /// This starts with the same file name as cfg_file.
        /// </summary>
        private string cfg_file_active = "usb.cfg";
        public bool serverHasWritePermission = true;
        public string freigabeOrdner = "devices$";
        public string own_hostname = "";
        private string ausgewähler_benutzer = "";
        /// <summary>
        /// holds the text to search for inside of the configuration
        /// </summary>
        public string textBoxSearchText = "";
        /// <summary>
        /// holds the server name of the device service heartbeat file
        /// </summary>
        public string gl_HeartbeatServerName = "";
        /// <summary>
        /// holds the last heartbeat of the device service heartbeat file
        /// </summary>
        public string gl_HeartbeatLastHeartbeat = "";
        /// <summary>
        /// holds the server version of the device service heartbeat file
        /// </summary>
        public string gl_HeartbeatServerVersion = "";
        /// <summary>
        /// holds the path to the configuration files defined in the device service heartbeat file
        /// </summary>
        public string gl_HeartbeatServerPath = "";
        /// <summary>
        /// stores the complete text of the usb config file for finding users inside the inventory
        /// </summary>
        public string gl_CompleteCfgText = "";
        /// <summary>
        /// stores the lines of the usb config file
        /// </summary>
        public List<string> gl_CfgZeilen = new List<string>();
        /// <summary>
        /// holds the temporary result of usb config file search for find users in the inventory
        /// </summary>
        public List<string> gl_CfgZeilen_temp = new List<string>();
        /// <summary>
        /// stores all users of the domian the user is logged on
        /// </summary>
        public List<string> gl_DomainUserList = new List<string>();
        private string gl_ServerFromIni = "";
        private string gl_RWServerFromIni = "";
        private string gl_LogfilePath = "";




        /// <summary>
        /// contains all informations of the configuration file
        /// </summary>
        public ObservableCollection<Teilnehmer> listenElement
        {
            get
            {
                // The backing field is already initialized. This check only recreates the
                // collection if it has been set to null since.
                if (this._listenElement == null) _listenElement = new ObservableCollection<Teilnehmer>();
                return this._listenElement;
            }
        }
        /// <summary>
        /// The field is initialized here, so the getter normally returns this instance.
        /// </summary>
        private ObservableCollection<Teilnehmer> _listenElement = new ObservableCollection<Teilnehmer>();

        public MainWindow()
            : base()
        {
            InitializeComponent();

            HideBubble1();
            HideBubble2();
            HideBubble3();

            // GetEnvironmentVariable returns null when PUBLIC is not set, so PublicFolder can be
            // null.
            PublicFolder = System.Environment.GetEnvironmentVariable("PUBLIC");

            GetOsDefaultLanguage();
            //USBSecure_Language = "english";   // die Sprache des Betriebssystems gilt
            gl_ForScreenshot = false;
            gl_domain = System.Environment.UserDomainName;
            own_username = System.Environment.GetEnvironmentVariable("USERNAME");

            ContextMenu listboxUsersContextMenu = new ContextMenu();
            ListBoxWahl.ContextMenu = listboxUsersContextMenu;

            UsersContextMenuItem1.Header = GLS("Enable USB device temporarily")  + "...";
            UsersContextMenuItem1.Name = "EnableTempDeviceIVD";
            UsersContextMenuItem1.Click += new RoutedEventHandler(UsersContextMenuItem_Click);
            listboxUsersContextMenu.Items.Add(UsersContextMenuItem1);


            LabelPleaseWait.Content = GLS("Reading inventory...");

            TextBoxInfoBottom.Visibility = System.Windows.Visibility.Hidden;
            ImageXInfoBottom.Visibility = System.Windows.Visibility.Hidden;
            TextBoxAnalyze.Visibility = System.Windows.Visibility.Hidden;
            RichTextBoxInfo.Visibility = System.Windows.Visibility.Hidden;
            TextBoxInfo.Visibility = System.Windows.Visibility.Hidden;
            ImageXClients.Visibility = System.Windows.Visibility.Hidden;

            GridServer.Visibility = System.Windows.Visibility.Hidden;
            ImageOK.Visibility = System.Windows.Visibility.Hidden;
            ImageError.Visibility = System.Windows.Visibility.Hidden;

            RectangleClients.Visibility = System.Windows.Visibility.Hidden;
            SwitchSaveImageToWhite();
            ImageExport.Visibility = System.Windows.Visibility.Hidden;

            ImageRefresh.ToolTip = GLS("Refresh (F5)");
            ImageServerGray.Visibility = System.Windows.Visibility.Hidden;
            ImageServerGreen.Visibility = System.Windows.Visibility.Hidden;
            ImageServerRed.Visibility = System.Windows.Visibility.Hidden;

            LabelClients.Visibility = System.Windows.Visibility.Hidden;
            ImageRefresh.Visibility = System.Windows.Visibility.Hidden;
            TextBoxSearchClients.Visibility = System.Windows.Visibility.Hidden;
            TextBoxFilterLabel.Visibility = System.Windows.Visibility.Hidden;
            RectangleHideButtons.Visibility = System.Windows.Visibility.Hidden;
            RectangleHideButtons.Fill = this.Background;

            LabelConfiguration.Content = GLS("Home");
            LabelDevices.Content = GLS("Devices");
            GridViewColumnHeaderIP.Content = GLS("IP address");
            GridViewColumnHeaderUser.Content = GLS("User");
            GridViewColumnHeaderDate.Content = GLS("Datum");
            LabelPleaseWait.Visibility = System.Windows.Visibility.Hidden;

            SetControlPosition();

            MenuItemFile.Header = GLS("_File");
            MenuItemRestore.Header = GLS("_Restore...");
            MenuItemSave.Header = GLS("_Save");
            MenuItemBeenden.Header = GLS("_Exit");
            MenuItemEdit.Header = GLS("_Edit");
            MenuItemOpenCopy.Header = GLS("_Open copy in editor");
            MenuItemPowerUser.Header = GLS("Show _PowerUsers");
            MenuItemFullAccess.Header = GLS("Show _users/computers with USB full access");
            MenuItemSearch.Header = GLS("_Find...                    CTRL-F");
            MenuItemHelp.Header = GLS("_Help");
            MenuItemShowHelp.Header = GLS("_Show help");
            MenuItemAbout.Header = GLS("_About USBSecure...");
            MenuItemEvaluation.Header = GLS("_Create report...");
            MenuItemImprovement.Header = GLS("Suggestion for improvement...");
            // The domain name is compared in lower case, so the test ignores the case of
            // UserDomainName.
            if (gl_domain.ToLower() == "fenmelia")
            {
                MenuItemImprovement.IsEnabled = false;
            }

            LabelWarning.Content = GLS("No AllUsers section in this file!");

            ImageUSB.ToolTip = GLS("Show USB rights");
            ImageThunderbolt.ToolTip = GLS("Show Thunderbolt and SCSI rights");
            ImageUSBActive.ToolTip = GLS("Show USB rights");
            ImageBth.ToolTip = GLS("Show Bluetooth rights");
            ImageBthActive.ToolTip = GLS("Show Bluetooth rights");
            ImageExplorerNotify.ToolTip = GLS("Open Notify folder");

            TextBoxInfo.Text = GLS("No access to configuration files. Waiting for connection...");

            ImageX.Visibility = System.Windows.Visibility.Hidden;
            LabelSearch.Content = GLS("Search...");
            LabelTemporary.Content = GLS("Temporary");

            ListViewObjects.Visibility = System.Windows.Visibility.Hidden;

            CreateTooltips();
            // All editing controls stay disabled until a configuration file is available.
            enable_buttons = false;
            ChangeButtonStatus();

            //Den Namen der ausführbaren Datei ermitteln
            int pos_last = owndir.LastIndexOf(@"\");
            if (pos_last > -1)
            {
                owndir = owndir.Substring(0, pos_last);
            }

            // The log path is derived from the configuration path, so these calls must run before
            // gl_LogfilePath is built, before the first logg call and before the flag file path is
            // built. For example, "X:\cfg" gives "X:\cfg\Backup".
            gl_CfgPath = CfgPathErmitteln();
            gl_DevicesRwPath = DevicesRwPathErmitteln();
            gl_LogfilePath = gl_CfgPath + @"\Backup";

            own_hostname = System.Environment.GetEnvironmentVariable("COMPUTERNAME");

            logg("----------------------------------------------------");
            logg("USBSecure-Admin " + version + GLS(" started by ") + own_username + " (" + own_hostname + ")");

            Read_ComboBoxHistory();

            if (serverHasWritePermission == true)
            {
                // The flag file name carries the Windows user and the host. For user "admin" on
                // host "HOST1" it is "USBSecure-InUse---admin (HOST1).flag". It is created empty
                // or overwritten, and any failure is ignored so startup goes on without it.
                fileInUsePath = gl_CfgPath + "\\USBSecure-InUse---" + System.Environment.UserName + " (" + own_hostname + ").flag";
                try
                {
                    StreamWriter aktiverBenutzer = new StreamWriter(fileInUsePath, false, Encoding.Default);
                    aktiverBenutzer.Close();
                }
                catch (Exception)
                {

                }
            }

            ImageBthActive.Visibility = System.Windows.Visibility.Hidden;
            ImageThunderboltActive.Visibility = System.Windows.Visibility.Hidden;
            ImageCDActive.Visibility = System.Windows.Visibility.Hidden;
            ImageFloppyActive.Visibility = System.Windows.Visibility.Hidden;
            ImageFireWireActive.Visibility = System.Windows.Visibility.Hidden;
            ImageSdCardActive.Visibility = System.Windows.Visibility.Hidden;
            ImageEsataActive.Visibility = System.Windows.Visibility.Hidden;

            TextBoxAusgabe.Foreground = Brushes.Blue;
            LabelWarning.Visibility = System.Windows.Visibility.Hidden;



            // This blocks mouse input to the whole window. The constructor never re-enables it.
            mainWindow.IsHitTestVisible = false;
            TextBoxStatusHome.Text = GLS("  Detecting file path...");
            TextBoxAusgabe.Text = GLS("\nSearching for USBSecure configuration files...");
            TextBoxAusgabe.TextAlignment = TextAlignment.Center;
            // The shortcuts are bound on the window, so they work whichever control has focus.
            cmndShortcutCtrlS.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control));
            this.CommandBindings.Add(new CommandBinding(cmndShortcutCtrlS, Shortcut_ClickCtrlS));
            cmndShortcutCtrlF.InputGestures.Add(new KeyGesture(Key.F, ModifierKeys.Control));
            this.CommandBindings.Add(new CommandBinding(cmndShortcutCtrlF, Shortcut_ClickCtrlF));
            cmndShortcutF5.InputGestures.Add(new KeyGesture(Key.F5, ModifierKeys.None));
            this.CommandBindings.Add(new CommandBinding(cmndShortcutF5, Shortcut_ClickF5));
            cmndShortcutF4.InputGestures.Add(new KeyGesture(Key.F4, ModifierKeys.None));
            this.CommandBindings.Add(new CommandBinding(cmndShortcutF4, Shortcut_ClickF4));


            // The selection made from the user list stays visible in green after focus leaves the
            // text box.
            TextBoxAusgabe.Resources[SystemColors.InactiveSelectionHighlightBrushKey] = System.Windows.Media.Brushes.Green;

            // DispatcherTimer ticks run on the UI thread. The dispatcher keeps running timers
            // alive, so the two local timers keep ticking after the constructor returns. Only the
            // 100 ms timer is kept in a field and can be stopped later.
            DispatcherTimer dispatcherTimerAlle10Sec = new DispatcherTimer();
            dispatcherTimerAlle10Sec.Tick += new EventHandler(dispatcherTimerAlle10Sec_Tick);
            dispatcherTimerAlle10Sec.Interval = new TimeSpan(0, 0, 10);
            dispatcherTimerAlle10Sec.Start();

            DispatcherTimer dispatcherTimer1Sec = new DispatcherTimer();
            dispatcherTimer1Sec.Tick += new EventHandler(dispatcherTimer1Sec_Tick);
            dispatcherTimer1Sec.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer1Sec.Start();

            dispatcherTimer100 = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer100.Tick += new EventHandler(dispatcherTimer100_Tick);
            dispatcherTimer100.Interval = new TimeSpan(0, 0, 0, 0, 100);
            dispatcherTimer100.Start();

            // The constructor never reads the file itself. It only raises this request flag.
            gl_ReadFileNow = true;
            ImageDeviceTool.ToolTip = GLS("Open DeviceTool");

            // Building the domain user list runs on its own thread so the constructor does not
            // wait for it. The thread is not marked as background, so the process stays alive
            // until CreateDomainUserList returns.
            ThreadCreateDomainUserList = new Thread(() =>
            {
                CreateDomainUserList();
            });
            if (ThreadCreateDomainUserList.ThreadState != System.Threading.ThreadState.Running)
            {
                ThreadCreateDomainUserList.Start();
            }

            CreateContextMenu();
            // Uses gl_DevicesRwPath, so it has to stay after DevicesRwPathErmitteln.
            DeleteOldFiles(gl_DevicesRwPath + @"\ServiceRestart\", 60);
            // Read_ComboBoxHistory runs earlier, so the own host name is filled in only when the
            // history left the box empty.
            if (ComboBoxApply.Text == "")
            {
                ComboBoxApply.Text = own_hostname;
            }
            if (gl_ForScreenshot)
            {
                if (gl_CfgPath.Contains(@"\pc01.example\"))
                {
                    TextBoxStatusHome.Text = TextBoxStatusHome.Text.Replace("pc01.example", "fileserver1");
                }
                TextBoxStatusHome.IsReadOnly = false;
            }

        }

        #region shortcuts
        private void Shortcut_ClickCtrlF(object sender, ExecutedRoutedEventArgs e)
        {
            // Ctrl+F follows the menu state, so it does nothing while ChangeButtonStatus has
            // search disabled.
            if (MenuItemSearch.IsEnabled)
            {
                OpenSearchWindow();
            }
        }

        private void Shortcut_ClickF5(object sender, ExecutedRoutedEventArgs e)
        {
            // F5 refreshes only while the devices list is shown. Sorting is cleared first so the
            // reloaded list comes back unsorted.
            if (ListViewObjects.IsVisible)
            {
                ListViewObjects.Items.SortDescriptions.Clear();
                StartReadInventoryThread();
            }
        }

        private void Shortcut_ClickF4(object sender, ExecutedRoutedEventArgs e)
        {
            // Unlike Ctrl+F, F4 checks no enabled state before saving.
            SaveAndApply();
        }
        #endregion
        /// <summary>
        /// Both branches switch the same set of controls. A control added to one branch has to be
        /// added to the other too.
        /// </summary>
        public void ChangeButtonStatus()
        {
            // Buttons einschalten wenn Datei verfügbar ist
            if (enable_buttons)
            {
                ImageSaveNecessary.IsEnabled = true;
                ImageSave.IsEnabled = true;
                ImageNewUser.IsEnabled = true;
                ImageDeleteUser.IsEnabled = true;
                ImageRestore.IsEnabled = true;
                ImageEditor.IsEnabled = true;
                MenuItemOpenCopy.IsEnabled = true;
                MenuItemRestore.IsEnabled = true;
                MenuItemSearch.IsEnabled = true;
                TextBoxAusgabe.IsReadOnly = false;
                ImageVorwaerts.IsEnabled = true;
                ImageZurueck.IsEnabled = true;
            }
            else // Buttons ausschalten wenn Datei nicht verfügbar ist
            {
                ImageSaveNecessary.IsEnabled = false;
                ImageSave.IsEnabled = false;
                ImageNewUser.IsEnabled = false;
                ImageDeleteUser.IsEnabled = false;
                ImageRestore.IsEnabled = false;
                ImageEditor.IsEnabled = false;
                MenuItemOpenCopy.IsEnabled = false;
                MenuItemRestore.IsEnabled = false;
                MenuItemSearch.IsEnabled = false;
                // Without a loaded file the editor becomes read-only instead of disabled, so its
                // text can still be selected and scrolled.
                TextBoxAusgabe.IsReadOnly = true;
                ImageVorwaerts.IsEnabled = false;
                ImageZurueck.IsEnabled = false;
            }
        }


        /// <summary>
        /// saves the current configuration as text; false if it could not be saved
        /// </summary>
        public bool TextSpeichern()
        {
            StreamWriter speichern = null;
            try
            {
                // Two paths. A missing file is created from the editor text and the creation is
                // logged. An existing file is backed up and overwritten. Both write with
                // Encoding.Default and clear the added/deleted flags and the changed marker only
                // after the write has succeeded.
                if (!File.Exists(gl_CfgPath + "\\" + cfg_file))//falls die files nicht von Hand angelegt wurden
                {
                    speichern = new StreamWriter(gl_CfgPath + "\\" + cfg_file, false, Encoding.Default);
                    speichern.Write(TextBoxAusgabe.Text);
                    text = "";
                    speichern.Close();
                    user_deleted = false;
                    user_added = false;
                    SaveDlgBox dlg = new SaveDlgBox("fast");
                    dlg.LabelText.Content = GLS("Saving configuration");
                    dlg.Title = GLS("Saving configuration");
                    dlg.ShowDialog();
                    gl_TextHasChanged = false;
                    SwitchSaveImageToWhite();
                    logg(cfg_file + GLS(" was newly created by ") + own_username + " (" + own_hostname + ")");
                }
                else // alte Datei überschreiben
                {
                    // The reader is closed before the file is reopened for truncation, so this
                    // window holds no second handle on the file during the write.
                    if (GlobalStreamReader != null)
                    {
                        GlobalStreamReader.Close();
                    }

                    // A backup is made only with write permission and only on this overwrite path;
                    // a newly created file gets no backup.
                    if (serverHasWritePermission == true)
                    {
                        MakeFileBackup();
                    }
                    // FileMode.Truncate needs the file to exist, which the check above confirms;
                    // if it vanishes in between, the exception lands in the catch below.
                    // FileShare.Read lets other processes read the file while it is being
                    // rewritten.
                    fs = File.Open(gl_CfgPath + "\\" + cfg_file, FileMode.Truncate, FileAccess.ReadWrite, FileShare.Read);
                    StreamWriter sw = new StreamWriter(fs, Encoding.Default);
                    sw.Write(TextBoxAusgabe.Text);
                    text = "";
                    sw.Close();
                    user_deleted = false;
                    user_added = false;
                    SaveDlgBox dlg = new SaveDlgBox("fast");
                    dlg.LabelText.Content = GLS("Saving configuration");
                    dlg.Title = GLS("Saving configuration");
                    dlg.ShowDialog();
                    gl_TextHasChanged = false;
                    SwitchSaveImageToWhite();
                }
            }
            catch (System.Exception einfehler)
            {
                // Closing the streams can throw again, so it has its own empty catch and the
                // original error is still shown. Returning false tells ConfigSpeichern not to
                // reload.
                try
                {
                    if (speichern != null) speichern.Close();
                    if (fs != null) fs.Close();
                }
                catch (System.Exception) { }
                MessageBox.Show(einfehler.Message + Environment.NewLine + Environment.NewLine + GLS("Please start USBSecure-Admin.exe as administrator (right mouse button / Run as administrator)."));
                return false;
            }
            return true;
        }

        private void ButtonSpeichern_Click(object sender, RoutedEventArgs e)
        {
            ConfigSpeichern();
        }

        private void ConfigSpeichern()
        {
            // With no configuration file found, the save returns silently.
            if (gl_CfgFileNotFound == true)
            {
                return;//wenn kein Serverzugriff und einfach verloren gegangen
            }

            // A MessageBoxResult.No from the deleted-lines check aborts the save before anything
            // is closed or written.
            if (CheckForDeletedLines() == MessageBoxResult.No)
            {
                return;
            }
            // The reader is closed before DataChange and TextSpeichern open the file for writing.
            if (GlobalStreamReader != null)
            {
                GlobalStreamReader.Close();
            }
            // Runs before the save dialogs, whatever DataChange answers.
            CheckForAllUsers();
            saveWithoutAsking = true;
            // altindex values from 0 to Items.Count inclusive pass this check. With an empty list,
            // index 0 still passes.
            int index = altindex;
            if (index < 0 || index > ListBoxWahl.Items.Count)
                return;
            // DataChange answers "yes" and "noChange" both write the file. "cancel" stops without
            // reloading. "no" discards the edits. Any other answer skips the write but still
            // reloads below, because gespeichert stays true.
            changeResult = DataChange();
            bool gespeichert = true;
            if (changeResult == "yes")
                gespeichert = TextSpeichern();
            else if (changeResult == "cancel")
                return;
            else if (changeResult == "no")
            {
                // gl_TextChangeDontFire is raised around the programmatic selection change so the
                // change handlers ignore it. It must be lowered again afterwards, or later user
                // edits go unnoticed.
                gl_TextChangeDontFire = true;
                ListBoxWahl.SelectedIndex = 0;
                gl_TextHasChanged = false;
                SwitchSaveImageToWhite();
                gl_TextChangeDontFire = false;
            }
            else if (changeResult == "noChange")
            {
                gespeichert = TextSpeichern();
            }
            // After a failed write the file is not re-read, so the editor keeps the unsaved text.
            if (!gespeichert)
                return;
            // The order matters. The file is re-read first, then the user list is rebuilt from the
            // fresh content, then the save is logged.
            ReadFile(cfg_file);
            DisplayUserNames();
            WriteSavingToLog();

        }

        private void ListBoxWahl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            selected_index = ListBoxWahl.SelectedIndex;
            try
            {
                // SelectedIndex is -1 while the list is being cleared or refilled, and then there
                // is nothing to select in the text.
                if (ListBoxWahl.SelectedIndex >= 0)//Kann passieren, wenn DisplayUserNames aufgerufen wird
                {
                    string aktueller_name = ListBoxWahl.SelectedValue.ToString();
                    // This finds the first case-sensitive occurrence of the bracketed header. For
                    // the name "abc" it searches "[abc]", and the length 3 + 2 = 5 covers both
                    // brackets.
                    int start_text = TextBoxAusgabe.Text.IndexOf("[" + aktueller_name + "]");
                    int laenge_text = aktueller_name.Length + 2;
                    // This is stored even when it is -1, that is, when the header is not in the
                    // text.
                    gl_StartIndexSelectedText = start_text;
                    if (start_text > -1)
                    {
                        TextBoxAusgabe.Select(start_text, laenge_text);
                        ScrollToSelectedPosition();
                        // Focus moves to the text box so the header selection shows. The two flags
                        // are set so that other code can hand focus back to the list.
                        TextBoxAusgabe.Focus();
                        gl_GiveFocusToListBox = 1;
                        gl_WeComeFromListbox = true;
                    }
                    // Details are shown even when no header was found in the text.
                    ShowUserDetails(aktueller_name);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
    }
}
