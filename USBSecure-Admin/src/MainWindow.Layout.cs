/*
 * Builds the main window's entire visual tree in code rather than XAML. InitializeComponent
 * creates each control, positions it on one root Grid, hooks its events to handlers elsewhere in
 * the partial class, and keeps it in a field so other code can show, hide or fill it. Many
 * controls share a spot in pairs or groups (plain and active icons, German and English texts), so
 * which one is visible is decided outside this code. SetPlace pins an element by left and top
 * offsets from its parent grid's top-left corner.
 */
using System;
using System.IO.Compression;
using System.Resources;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace USBSecureAdmin
{
    public partial class MainWindow : Window
    {
        #region - Oberflaeche: Elemente ----------------------------------------
        /// <summary>
        /// Holds this window itself; it is assigned first so the window's own properties and events
        /// are set through it.
        /// </summary>
        internal MainWindow mainWindow;
        internal System.Windows.Shapes.Rectangle RectangleMenu;
        internal ListBox ListBoxWahl;
        /// <summary>
        /// TextBoxAusgabe and TextBoxAnalyze use the same margins; TextBoxAnalyze is added later,
        /// so it draws above the other when both are visible.
        /// </summary>
        internal TextBox TextBoxAusgabe;
        internal TextBox TextBoxAnalyze;
        /// <summary>
        /// TextBoxStatusClients occupies the same place as this box, starts hidden and shares its
        /// double-click handler.
        /// </summary>
        internal TextBox TextBoxStatusHome;
        internal TextBox TextBoxUsername;
        internal TextBox TextBoxStatusClients;
        internal Image ImageNewUser;
        internal Image ImageDeleteUser;
        /// <summary>
        /// Each device icon has an Active twin at identical coordinates; only the plain one gets a
        /// click handler.
        /// </summary>
        internal Image ImageUSB;
        internal Image ImageUSBActive;
        internal Image ImageEsata;
        internal Image ImageEsataActive;
        internal Image ImageFireWire;
        internal Image ImageFireWireActive;
        internal Image ImageSdCard;
        internal Image ImageSdCardActive;
        internal Image ImageThunderbolt;
        internal Image ImageThunderboltActive;
        /// <summary>
        /// ImageServerGreen, Red and Gray, plus ImageOK and ImageError, all sit at 1000,25, so
        /// visibility alone picks which one shows.
        /// </summary>
        internal Image ImageServerGreen;
        internal Image ImageServerRed;
        internal Image ImageServerGray;
        internal Label LabelRestore;
        internal Label LabelEditor;
        internal Image ImageRestore;
        internal Image ImageDeviceTool;
        internal Menu mnuMenu;
        internal MenuItem MenuItemFile;
        internal MenuItem MenuItemRestore;
        internal MenuItem MenuItemSave;
        internal MenuItem MenuItemBeenden;
        internal MenuItem MenuItemEdit;
        internal MenuItem MenuItemOpenCopy;
        internal MenuItem MenuItemPowerUser;
        internal MenuItem MenuItemFullAccess;
        internal MenuItem MenuItemSearch;
        internal MenuItem MenuItemEvaluation;
        internal MenuItem MenuItemHelp;
        internal MenuItem MenuItemShowHelp;
        internal MenuItem MenuItemImprovement;
        internal MenuItem MenuItemAbout;
        internal Label LabelWarning;
        /// <summary>
        /// Nested grid at 700,64 sized 380x230; the labels and buttons inside it use offsets
        /// relative to this grid, not the window.
        /// </summary>
        internal Grid GridServer;
        internal System.Windows.Shapes.Rectangle RectangleServer;
        internal Label LabelHeadline;
        internal Label LabelServerStatusDesc;
        internal Label LabelServerStatus;
        internal Label LabelVersionDesc;
        internal Label LabelServerNameDesc;
        internal Label LabelServerName;
        internal Label LabelServerVersion;
        internal Label LabelLastHeartbeatDesc;
        internal Label LabelLastHeartbeat;
        internal Label LabelLocationDesc;
        internal Label LabelLocation;
        internal Button ButtonStartStopServer;
        internal Button ButtonRestartServer;
        internal Button ButtonLogfile;
        internal Image ImageOK;
        internal Image ImageError;
        internal Image ImageBth;
        internal Image ImageBthActive;
        internal Image ImageEditor;
        internal Image ImageZurueck;
        internal Image ImageVorwaerts;
        internal Image ImageSave;
        internal Image ImageSaveNecessary;
        internal Image ImageInfo1;
        internal Image ImageTextsuche;
        internal Image ImageCD;
        internal Image ImageCDActive;
        internal Image ImageFloppy;
        internal Image ImageFloppyActive;
        internal TextBox TextBoxSuche;
        internal Label LabelSearch;
        internal Image ImageX;
        internal Image ImageExplorerNotify;
        internal ComboBox ComboBoxApply;
        internal Image ImageApply;
        internal Label LabelInventory;
        internal Label LabelConfiguration;
        internal RichTextBox RichTextBoxInfo;
        internal Image ImageHome;
        internal Image ImageClients;
        internal System.Windows.Shapes.Rectangle RectangleHome;
        internal System.Windows.Shapes.Rectangle RectangleClients;
        internal Image ImageDevices;
        internal Label LabelDevices;
        internal Image ImageTempDevice;
        internal Label LabelTemporary;
        internal System.Windows.Shapes.Rectangle RectangleHideButtons;
        internal Label LabelClients;
        internal Image ImageRefresh;
        internal TextBox TextBoxInfo;
        internal TextBox TextBoxInfoBottom;
        internal Image ImageXInfoBottom;
        /// <summary>
        /// Gets ZIndex 1 while all other children keep the default 0, so it draws above everything
        /// regardless of insertion order.
        /// </summary>
        internal Label LabelPleaseWait;
        internal TextBox TextBoxSearchClients;
        /// <summary>
        /// Sits exactly over TextBoxSearchClients and, being added later, covers it with gray
        /// "Filter..." text.
        /// </summary>
        internal TextBox TextBoxFilterLabel;
        internal Image ImageXClients;
        internal Image ImageExport;
        internal Label LabelBeta;
        internal Image ImageFirststartBubble1;
        internal Image ImageFirststartBubble2;
        internal TextBox TextBoxBubble1German;
        internal TextBox TextBoxBubble1English;
        internal TextBox TextBoxBubble2German;
        internal TextBox TextBoxBubble2English;
        internal TextBlock TextBlockBubble1;
        internal Button ButtonCloseBubble1;
        internal Button ButtonCloseBubble2;
        internal CheckBox CheckBoxDontShowAgain;
        internal TextBlock TextBlockBubble2;
        internal TextBox TextBoxBubble3German;
        internal TextBox TextBoxBubble3English;
        /// <summary>
        /// Row backgrounds bind to each item's Color property; each column header's Tag equals the
        /// property name its column binds, and all five headers send clicks to
        /// SortClickListViewObjects.
        /// </summary>
        internal ListView ListViewObjects;
        internal GridViewColumnHeader GridViewColumnHeaderObjekt;
        internal GridViewColumnHeader GridViewColumnHeaderUser;
        internal GridViewColumnHeader GridViewColumnHeaderIP;
        internal GridViewColumnHeader GridViewColumnHeaderVersion;
        internal GridViewColumnHeader GridViewColumnHeaderDate;
        #endregion

        #region - Oberflaeche: Aufbau ------------------------------------------
        /// <summary>
        /// Loads blank.png once and shares that bitmap as the starting Source of every image; the
        /// filled gridRoot becomes the window content only in the final step.
        /// </summary>
        private void InitializeComponent()
        {
            Grid gridRoot = new Grid();
            BitmapImage imageBlank = new BitmapImage(new Uri("pack://application:,,,/icons/blank.png"));

            mainWindow = this;
            mainWindow.Name = "mainWindow";
            mainWindow.Title = "USBSecure Admin";
            mainWindow.Width = 1100;
            mainWindow.Height = 750;
            mainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            mainWindow.Background = Brushes.White;
            mainWindow.Closing += Window_Closing;
            mainWindow.ContentRendered += Window_ContentRendered;
            mainWindow.KeyDown += mainWindow_KeyDown;
            mainWindow.KeyUp += mainWindow_KeyUp;

            RectangleMenu = new System.Windows.Shapes.Rectangle();
            RectangleMenu.VerticalAlignment = VerticalAlignment.Top;
            RectangleMenu.Height = 20;
            gridRoot.Children.Add(RectangleMenu);

            ListBoxWahl = new ListBox();
            ListBoxWahl.HorizontalAlignment = HorizontalAlignment.Left;
            ListBoxWahl.Margin = new Thickness(73, 148, 0, 42);
            ListBoxWahl.Width = 172;
            ListBoxWahl.SelectionChanged += ListBoxWahl_SelectionChanged;
            ListBoxWahl.PreviewKeyDown += ListBoxWahl_PreviewKeyDown;
            gridRoot.Children.Add(ListBoxWahl);

            TextBoxAusgabe = new TextBox();
            TextBoxAusgabe.Margin = new Thickness(250, 90, 10, 42);
            TextBoxAusgabe.AcceptsReturn = true;
            TextBoxAusgabe.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            TextBoxAusgabe.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            TextBoxAusgabe.IsInactiveSelectionHighlightEnabled = true;
            TextBoxAusgabe.TextChanged += TextBoxAusgabe_TextChanged;
            TextBoxAusgabe.PreviewMouseDown += TextBoxAusgabePreviewMouseDown_Event;
            TextBoxAusgabe.LostFocus += TextBoxAusgabe_LostFocus;
            TextBoxAusgabe.PreviewKeyDown += TextBoxAusgabe_PreviewKeyDown;
            TextBoxAusgabe.PreviewMouseWheel += TextBoxAusgabe_PreviewMouseWheel;
            TextBoxAusgabe.PreviewMouseLeftButtonDown += TextBoxAusgabe_PreviewMouseLeftButtonDown;
            TextBoxAusgabe.PreviewDrop += TextBoxAusgabe_PreviewDrop;
            gridRoot.Children.Add(TextBoxAusgabe);

            TextBoxAnalyze = new TextBox();
            TextBoxAnalyze.Margin = new Thickness(250, 90, 10, 42);
            gridRoot.Children.Add(TextBoxAnalyze);

            TextBoxStatusHome = new TextBox();
            TextBoxStatusHome.VerticalAlignment = VerticalAlignment.Bottom;
            TextBoxStatusHome.Margin = new Thickness(73, 0, 420, 10);
            TextBoxStatusHome.Height = 24;
            TextBoxStatusHome.IsReadOnly = true;
            TextBoxStatusHome.MouseDoubleClick += TextBoxStatusHome_MouseDoubleClick;
            gridRoot.Children.Add(TextBoxStatusHome);

            TextBoxUsername = new TextBox();
            TextBoxUsername.HorizontalAlignment = HorizontalAlignment.Right;
            TextBoxUsername.VerticalAlignment = VerticalAlignment.Bottom;
            TextBoxUsername.Margin = new Thickness(0, 0, 10, 10);
            TextBoxUsername.Width = 400;
            TextBoxUsername.Height = 24;
            TextBoxUsername.IsReadOnly = true;
            gridRoot.Children.Add(TextBoxUsername);

            TextBoxStatusClients = new TextBox();
            TextBoxStatusClients.VerticalAlignment = VerticalAlignment.Bottom;
            TextBoxStatusClients.Margin = new Thickness(73, 0, 420, 10);
            TextBoxStatusClients.Height = 24;
            TextBoxStatusClients.IsReadOnly = true;
            TextBoxStatusClients.Visibility = Visibility.Hidden;
            TextBoxStatusClients.MouseDoubleClick += TextBoxStatusHome_MouseDoubleClick;
            gridRoot.Children.Add(TextBoxStatusClients);

            ImageNewUser = new Image();
            ImageNewUser.Source = imageBlank;
            SetPlace(ImageNewUser, 75, 121, 22, 22);
            ImageNewUser.MouseUp += ImageNewUser_MouseUp;
            ImageNewUser.MouseEnter += ImageNewUser_MouseEnter;
            ImageNewUser.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageNewUser);

            ImageDeleteUser = new Image();
            ImageDeleteUser.Source = imageBlank;
            SetPlace(ImageDeleteUser, 99, 121, 22, 22);
            ImageDeleteUser.MouseUp += ImageDeleteUser_MouseUp;
            ImageDeleteUser.MouseEnter += ImageNewUser_MouseEnter;
            ImageDeleteUser.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageDeleteUser);

            ImageUSB = new Image();
            ImageUSB.Source = imageBlank;
            SetPlace(ImageUSB, 80, 25, 32, 32);
            ImageUSB.MouseLeftButtonDown += ImageUSB_MouseLeftButtonDown;
            ImageUSB.MouseEnter += ImageNewUser_MouseEnter;
            ImageUSB.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageUSB);

            ImageUSBActive = new Image();
            ImageUSBActive.Source = imageBlank;
            SetPlace(ImageUSBActive, 80, 25, 32, 32);
            ImageUSBActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageUSBActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageUSBActive);

            ImageEsata = new Image();
            ImageEsata.Source = imageBlank;
            SetPlace(ImageEsata, 296, 25, 32, 32);
            ImageEsata.MouseLeftButtonDown += ImageEsata_MouseLeftButtonDown;
            ImageEsata.MouseEnter += ImageNewUser_MouseEnter;
            ImageEsata.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageEsata);

            ImageEsataActive = new Image();
            ImageEsataActive.Source = imageBlank;
            SetPlace(ImageEsataActive, 296, 25, 32, 32);
            ImageEsataActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageEsataActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageEsataActive);

            ImageFireWire = new Image();
            ImageFireWire.Source = imageBlank;
            SetPlace(ImageFireWire, 260, 25, 32, 32);
            ImageFireWire.MouseLeftButtonDown += ImageFireWire_MouseLeftButtonDown;
            ImageFireWire.MouseEnter += ImageNewUser_MouseEnter;
            ImageFireWire.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageFireWire);

            ImageFireWireActive = new Image();
            ImageFireWireActive.Source = imageBlank;
            SetPlace(ImageFireWireActive, 260, 25, 32, 32);
            ImageFireWireActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageFireWireActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageFireWireActive);

            ImageSdCard = new Image();
            ImageSdCard.Source = imageBlank;
            SetPlace(ImageSdCard, 332, 25, 32, 32);
            ImageSdCard.MouseLeftButtonDown += ImageSdCard_MouseLeftButtonDown;
            ImageSdCard.MouseEnter += ImageNewUser_MouseEnter;
            ImageSdCard.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageSdCard);

            ImageSdCardActive = new Image();
            ImageSdCardActive.Source = imageBlank;
            SetPlace(ImageSdCardActive, 332, 25, 32, 32);
            ImageSdCardActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageSdCardActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageSdCardActive);

            ImageThunderbolt = new Image();
            ImageThunderbolt.Source = imageBlank;
            SetPlace(ImageThunderbolt, 152, 25, 32, 32);
            ImageThunderbolt.MouseEnter += ImageNewUser_MouseEnter;
            ImageThunderbolt.MouseLeave += ImageNewUser_MouseLeave;
            ImageThunderbolt.MouseLeftButtonDown += ImageThunderbolt_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageThunderbolt);

            ImageThunderboltActive = new Image();
            ImageThunderboltActive.Source = imageBlank;
            SetPlace(ImageThunderboltActive, 152, 25, 32, 32);
            ImageThunderboltActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageThunderboltActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageThunderboltActive);

            ImageServerGreen = new Image();
            ImageServerGreen.Source = imageBlank;
            SetPlace(ImageServerGreen, 1000, 25, 32, 32);
            ImageServerGreen.MouseUp += ImageServerGreen_MouseUp;
            ImageServerGreen.MouseEnter += ImageEditor_MouseEnter;
            ImageServerGreen.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageServerGreen);

            ImageServerRed = new Image();
            ImageServerRed.Source = imageBlank;
            SetPlace(ImageServerRed, 1000, 25, 32, 32);
            ImageServerRed.MouseUp += ImageServerRed_MouseUp;
            ImageServerRed.MouseEnter += ImageEditor_MouseEnter;
            ImageServerRed.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageServerRed);

            ImageServerGray = new Image();
            ImageServerGray.Source = imageBlank;
            SetPlace(ImageServerGray, 1000, 25, 32, 32);
            ImageServerGray.MouseUp += ImageServerGray_MouseUp;
            ImageServerGray.MouseEnter += ImageEditor_MouseEnter;
            ImageServerGray.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageServerGray);

            LabelRestore = new Label();
            SetPlace(LabelRestore, 568, 28);
            LabelRestore.Content = "Restore";
            gridRoot.Children.Add(LabelRestore);

            LabelEditor = new Label();
            SetPlace(LabelEditor, 660, 28);
            LabelEditor.Content = "Editor";
            gridRoot.Children.Add(LabelEditor);

            ImageRestore = new Image();
            ImageRestore.Source = imageBlank;
            SetPlace(ImageRestore, 536, 25, 32, 32);
            ImageRestore.MouseLeftButtonDown += ImageRestore_MouseLeftButtonDown;
            ImageRestore.MouseEnter += ImageRestore_MouseEnter;
            ImageRestore.MouseLeave += ImageRestore_MouseLeave;
            gridRoot.Children.Add(ImageRestore);

            ImageDeviceTool = new Image();
            ImageDeviceTool.Source = imageBlank;
            SetPlace(ImageDeviceTool, 922, 25, 32, 32);
            ImageDeviceTool.MouseEnter += ImageApply_MouseEnter;
            ImageDeviceTool.MouseLeave += ImageApply_MouseLeave;
            ImageDeviceTool.MouseLeftButtonDown += ImageDeviceTool_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageDeviceTool);

            // Menue
            mnuMenu = new Menu();
            mnuMenu.VerticalAlignment = VerticalAlignment.Top;
            mnuMenu.Height = 20;

            MenuItemFile = new MenuItem();
            MenuItemRestore = new MenuItem();
            MenuItemRestore.Click += MenuItemRestore_Click;
            MenuItemFile.Items.Add(MenuItemRestore);
            MenuItemSave = new MenuItem();
            MenuItemSave.Click += MenuItemSave_Click;
            MenuItemFile.Items.Add(MenuItemSave);
            MenuItemBeenden = new MenuItem();
            MenuItemBeenden.Click += MenuItem_Beenden_Click;
            MenuItemFile.Items.Add(MenuItemBeenden);
            mnuMenu.Items.Add(MenuItemFile);

            MenuItemEdit = new MenuItem();
            MenuItemOpenCopy = new MenuItem();
            MenuItemOpenCopy.Click += MenuItemOpenCopy_Click;
            MenuItemEdit.Items.Add(MenuItemOpenCopy);
            MenuItemPowerUser = new MenuItem();
            MenuItemPowerUser.Click += MenuItem_usbPowerUser_Click;
            MenuItemEdit.Items.Add(MenuItemPowerUser);
            MenuItemFullAccess = new MenuItem();
            MenuItemFullAccess.Click += MenuItem_usbFullAccess_Click;
            MenuItemEdit.Items.Add(MenuItemFullAccess);
            MenuItemSearch = new MenuItem();
            MenuItemSearch.Click += MenuItemSearch_Click;
            MenuItemEdit.Items.Add(MenuItemSearch);
            MenuItemEvaluation = new MenuItem();
            MenuItemEvaluation.Click += MenuItemEvaluation_Click;
            MenuItemEdit.Items.Add(MenuItemEvaluation);
            mnuMenu.Items.Add(MenuItemEdit);

            MenuItemHelp = new MenuItem();
            MenuItemShowHelp = new MenuItem();
            MenuItemShowHelp.Click += MenuItemShowHelp_Click;
            MenuItemHelp.Items.Add(MenuItemShowHelp);
            MenuItemImprovement = new MenuItem();
            MenuItemImprovement.Click += MenuItemImprovement_Click;
            MenuItemHelp.Items.Add(MenuItemImprovement);
            MenuItemAbout = new MenuItem();
            MenuItemAbout.Click += MenuItemAbout_Click;
            MenuItemHelp.Items.Add(MenuItemAbout);
            mnuMenu.Items.Add(MenuItemHelp);

            gridRoot.Children.Add(mnuMenu);

            LabelWarning = new Label();
            SetPlace(LabelWarning, 250, 61);
            LabelWarning.Foreground = Brushes.Red;
            gridRoot.Children.Add(LabelWarning);

            // Serverbereich
            GridServer = new Grid();
            SetPlace(GridServer, 700, 64, 380, 230);
            RectangleServer = new System.Windows.Shapes.Rectangle();
            RectangleServer.Fill = Brushes.WhiteSmoke;
            RectangleServer.Stroke = Brushes.Gray;
            GridServer.Children.Add(RectangleServer);
            LabelHeadline = new Label();
            SetPlace(LabelHeadline, 10, 5);
            LabelHeadline.FontWeight = FontWeights.Bold;
            LabelHeadline.Content = "USBSecure Server";
            GridServer.Children.Add(LabelHeadline);
            LabelServerStatusDesc = new Label();
            SetPlace(LabelServerStatusDesc, 10, 35);
            LabelServerStatusDesc.Content = "Status:";
            GridServer.Children.Add(LabelServerStatusDesc);
            LabelServerStatus = new Label();
            SetPlace(LabelServerStatus, 130, 35);
            GridServer.Children.Add(LabelServerStatus);
            LabelVersionDesc = new Label();
            SetPlace(LabelVersionDesc, 10, 85);
            LabelVersionDesc.Content = "Version:";
            GridServer.Children.Add(LabelVersionDesc);
            LabelServerNameDesc = new Label();
            SetPlace(LabelServerNameDesc, 10, 60);
            LabelServerNameDesc.Content = "Server:";
            GridServer.Children.Add(LabelServerNameDesc);
            LabelServerName = new Label();
            SetPlace(LabelServerName, 130, 60);
            GridServer.Children.Add(LabelServerName);
            LabelServerVersion = new Label();
            SetPlace(LabelServerVersion, 130, 85);
            GridServer.Children.Add(LabelServerVersion);
            LabelLastHeartbeatDesc = new Label();
            SetPlace(LabelLastHeartbeatDesc, 10, 110);
            LabelLastHeartbeatDesc.Content = "Last heartbeat:";
            GridServer.Children.Add(LabelLastHeartbeatDesc);
            LabelLastHeartbeat = new Label();
            SetPlace(LabelLastHeartbeat, 130, 110);
            GridServer.Children.Add(LabelLastHeartbeat);
            LabelLocationDesc = new Label();
            SetPlace(LabelLocationDesc, 10, 135);
            LabelLocationDesc.Content = "Location:";
            GridServer.Children.Add(LabelLocationDesc);
            LabelLocation = new Label();
            SetPlace(LabelLocation, 130, 135);
            GridServer.Children.Add(LabelLocation);
            ButtonStartStopServer = new Button();
            SetPlace(ButtonStartStopServer, 10, 190, 110, 26);
            ButtonStartStopServer.Click += ButtonStartStopServer_Click;
            GridServer.Children.Add(ButtonStartStopServer);
            ButtonRestartServer = new Button();
            SetPlace(ButtonRestartServer, 130, 190, 120, 26);
            ButtonRestartServer.Content = "Server neu starten";
            ButtonRestartServer.Click += ButtonRestartServer_Click;
            GridServer.Children.Add(ButtonRestartServer);
            ButtonLogfile = new Button();
            SetPlace(ButtonLogfile, 260, 190, 100, 26);
            ButtonLogfile.Content = "Logfile";
            ButtonLogfile.Click += ButtonLogfile_Click;
            GridServer.Children.Add(ButtonLogfile);
            gridRoot.Children.Add(GridServer);

            ImageOK = new Image();
            ImageOK.Source = imageBlank;
            SetPlace(ImageOK, 1000, 25, 32, 32);
            ImageOK.MouseUp += ImageServerRed_MouseUp;
            ImageOK.MouseEnter += ImageEditor_MouseEnter;
            ImageOK.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageOK);

            ImageError = new Image();
            ImageError.Source = imageBlank;
            SetPlace(ImageError, 1000, 25, 32, 32);
            ImageError.MouseUp += ImageServerRed_MouseUp;
            ImageError.MouseEnter += ImageEditor_MouseEnter;
            ImageError.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageError);

            ImageBth = new Image();
            ImageBth.Source = imageBlank;
            SetPlace(ImageBth, 116, 25, 32, 32);
            ImageBth.MouseLeftButtonDown += ImageBth_MouseLeftButtonDown;
            ImageBth.MouseEnter += ImageNewUser_MouseEnter;
            ImageBth.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageBth);

            ImageBthActive = new Image();
            ImageBthActive.Source = imageBlank;
            SetPlace(ImageBthActive, 116, 25, 32, 32);
            ImageBthActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageBthActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageBthActive);

            ImageEditor = new Image();
            ImageEditor.Source = imageBlank;
            SetPlace(ImageEditor, 628, 25, 32, 32);
            ImageEditor.MouseLeftButtonDown += ImageEditor_MouseLeftButtonDown;
            ImageEditor.MouseEnter += ImageEditor_MouseEnter;
            ImageEditor.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageEditor);

            ImageZurueck = new Image();
            ImageZurueck.Source = imageBlank;
            SetPlace(ImageZurueck, 416, 25, 32, 32);
            ImageZurueck.MouseEnter += ImageNewUser_MouseEnter;
            ImageZurueck.MouseLeave += ImageNewUser_MouseLeave;
            ImageZurueck.MouseDown += ImageZurueck_MouseDown;
            gridRoot.Children.Add(ImageZurueck);

            ImageVorwaerts = new Image();
            ImageVorwaerts.Source = imageBlank;
            SetPlace(ImageVorwaerts, 452, 25, 32, 32);
            ImageVorwaerts.MouseEnter += ImageNewUser_MouseEnter;
            ImageVorwaerts.MouseLeave += ImageNewUser_MouseLeave;
            ImageVorwaerts.MouseDown += ImageVorwaerts_MouseDown;
            gridRoot.Children.Add(ImageVorwaerts);

            ImageSave = new Image();
            ImageSave.Source = imageBlank;
            SetPlace(ImageSave, 380, 25, 32, 32);
            ImageSave.MouseEnter += ImageNewUser_MouseEnter;
            ImageSave.MouseLeave += ImageNewUser_MouseLeave;
            ImageSave.MouseDown += ImageSave_MouseDown;
            gridRoot.Children.Add(ImageSave);

            ImageSaveNecessary = new Image();
            ImageSaveNecessary.Source = imageBlank;
            SetPlace(ImageSaveNecessary, 380, 25, 32, 32);
            ImageSaveNecessary.MouseEnter += ImageNewUser_MouseEnter;
            ImageSaveNecessary.MouseLeave += ImageNewUser_MouseLeave;
            ImageSaveNecessary.MouseDown += ImageSaveNecessary_MouseDown;
            gridRoot.Children.Add(ImageSaveNecessary);

            ImageInfo1 = new Image();
            ImageInfo1.Source = imageBlank;
            SetPlace(ImageInfo1, 712, 25, 32, 32);
            ImageInfo1.MouseEnter += ImageInfo1_MouseEnter;
            ImageInfo1.MouseLeave += ImageInfo1_MouseLeave;
            gridRoot.Children.Add(ImageInfo1);

            ImageTextsuche = new Image();
            ImageTextsuche.Source = imageBlank;
            SetPlace(ImageTextsuche, 488, 25, 32, 32);
            ImageTextsuche.MouseEnter += ImageNewUser_MouseEnter;
            ImageTextsuche.MouseLeave += ImageNewUser_MouseLeave;
            ImageTextsuche.MouseDown += ImageTextsuche_MouseDown;
            gridRoot.Children.Add(ImageTextsuche);

            ImageCD = new Image();
            ImageCD.Source = imageBlank;
            SetPlace(ImageCD, 188, 25, 32, 32);
            ImageCD.MouseLeftButtonDown += ImageCD_MouseLeftButtonDown;
            ImageCD.MouseEnter += ImageNewUser_MouseEnter;
            ImageCD.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageCD);

            ImageCDActive = new Image();
            ImageCDActive.Source = imageBlank;
            SetPlace(ImageCDActive, 188, 25, 32, 32);
            ImageCDActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageCDActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageCDActive);

            ImageFloppy = new Image();
            ImageFloppy.Source = imageBlank;
            SetPlace(ImageFloppy, 224, 25, 32, 32);
            ImageFloppy.MouseLeftButtonDown += ImageFloppy_MouseLeftButtonDown;
            ImageFloppy.MouseEnter += ImageNewUser_MouseEnter;
            ImageFloppy.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageFloppy);

            ImageFloppyActive = new Image();
            ImageFloppyActive.Source = imageBlank;
            SetPlace(ImageFloppyActive, 224, 25, 32, 32);
            ImageFloppyActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageFloppyActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageFloppyActive);

            TextBoxSuche = new TextBox();
            SetPlace(TextBoxSuche, 122, 120, 123, 24);
            TextBoxSuche.TextChanged += TextBoxSuche_TextChanged;
            TextBoxSuche.GotFocus += TextBoxSuche_GotFocus;
            TextBoxSuche.LostFocus += TextBoxSuche_LostFocus;
            TextBoxSuche.PreviewMouseLeftButtonDown += TextBoxSuche_PreviewMouseLeftButtonDown;
            gridRoot.Children.Add(TextBoxSuche);

            LabelSearch = new Label();
            SetPlace(LabelSearch, 124, 119, 100, 26);
            LabelSearch.Foreground = Brushes.Gray;
            LabelSearch.MouseLeftButtonDown += LabelSearch_MouseLeftButtonDown;
            LabelSearch.MouseEnter += LabelSearch_MouseEnter;
            LabelSearch.MouseLeave += LabelSearch_MouseLeave;
            gridRoot.Children.Add(LabelSearch);

            ImageX = new Image();
            ImageX.Source = imageBlank;
            SetPlace(ImageX, 226, 124, 16, 16);
            ImageX.MouseEnter += ImageNewUser_MouseEnter;
            ImageX.MouseLeave += ImageNewUser_MouseLeave;
            ImageX.MouseDown += ImageX_MouseDown;
            gridRoot.Children.Add(ImageX);

            ImageExplorerNotify = new Image();
            ImageExplorerNotify.Source = imageBlank;
            SetPlace(ImageExplorerNotify, 958, 25, 32, 32);
            ImageExplorerNotify.MouseEnter += ImageApply_MouseEnter;
            ImageExplorerNotify.MouseLeave += ImageApply_MouseLeave;
            ImageExplorerNotify.MouseLeftButtonDown += ImageExplorerNotify_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageExplorerNotify);

            ComboBoxApply = new ComboBox();
            SetPlace(ComboBoxApply, 752, 29, 130, 24);
            ComboBoxApply.IsEditable = true;
            gridRoot.Children.Add(ComboBoxApply);

            ImageApply = new Image();
            ImageApply.Source = imageBlank;
            SetPlace(ImageApply, 886, 25, 32, 32);
            ImageApply.MouseEnter += ImageApply_MouseEnter;
            ImageApply.MouseLeave += ImageApply_MouseLeave;
            ImageApply.MouseLeftButtonDown += ImageApply_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageApply);

            LabelInventory = new Label();
            SetPlace(LabelInventory, 11, 132);
            LabelInventory.Content = "Clients";
            LabelInventory.MouseLeftButtonDown += LabelInventory_MouseLeftButtonDown;
            LabelInventory.MouseLeave += ImageRestore_MouseLeave;
            LabelInventory.MouseEnter += ImageRestore_MouseEnter;
            gridRoot.Children.Add(LabelInventory);

            LabelConfiguration = new Label();
            SetPlace(LabelConfiguration, 4, 62);
            LabelConfiguration.MouseLeftButtonDown += LabelConfiguration_MouseLeftButtonDown;
            LabelConfiguration.MouseEnter += ImageRestore_MouseEnter;
            LabelConfiguration.MouseLeave += ImageRestore_MouseLeave;
            gridRoot.Children.Add(LabelConfiguration);

            RichTextBoxInfo = new RichTextBox();
            RichTextBoxInfo.HorizontalAlignment = HorizontalAlignment.Left;
            RichTextBoxInfo.VerticalAlignment = VerticalAlignment.Top;
            RichTextBoxInfo.Width = 350;
            RichTextBoxInfo.MouseEnter += RichTextBoxInfo_MouseEnter;
            RichTextBoxInfo.MouseLeave += RichTextBoxInfo_MouseLeave;
            gridRoot.Children.Add(RichTextBoxInfo);

            ImageHome = new Image();
            ImageHome.Source = imageBlank;
            SetPlace(ImageHome, 20, 30, 32, 32);
            ImageHome.MouseEnter += ImageRestore_MouseEnter;
            ImageHome.MouseLeave += ImageRestore_MouseLeave;
            ImageHome.MouseLeftButtonDown += ImageHome_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageHome);

            ImageClients = new Image();
            ImageClients.Source = imageBlank;
            SetPlace(ImageClients, 20, 100, 32, 32);
            ImageClients.MouseEnter += ImageRestore_MouseEnter;
            ImageClients.MouseLeave += ImageRestore_MouseLeave;
            ImageClients.MouseLeftButtonDown += ImageClients_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageClients);

            RectangleHome = new System.Windows.Shapes.Rectangle();
            SetPlace(RectangleHome, 0, 30, 4, 58);
            RectangleHome.Fill = Brushes.DodgerBlue;
            gridRoot.Children.Add(RectangleHome);

            RectangleClients = new System.Windows.Shapes.Rectangle();
            SetPlace(RectangleClients, 0, 100, 4, 58);
            RectangleClients.Fill = Brushes.DodgerBlue;
            gridRoot.Children.Add(RectangleClients);

            ImageDevices = new Image();
            ImageDevices.Source = imageBlank;
            SetPlace(ImageDevices, 20, 170, 32, 32);
            ImageDevices.MouseEnter += ImageRestore_MouseEnter;
            ImageDevices.MouseLeave += ImageRestore_MouseLeave;
            ImageDevices.MouseLeftButtonDown += ImageDevices_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageDevices);

            LabelDevices = new Label();
            SetPlace(LabelDevices, 12, 202);
            LabelDevices.MouseLeftButtonDown += LabelDevices_MouseLeftButtonDown;
            LabelDevices.MouseLeave += ImageRestore_MouseLeave;
            LabelDevices.MouseEnter += ImageRestore_MouseEnter;
            gridRoot.Children.Add(LabelDevices);

            ImageTempDevice = new Image();
            ImageTempDevice.Source = imageBlank;
            SetPlace(ImageTempDevice, 20, 240, 32, 32);
            ImageTempDevice.AllowDrop = true;
            ImageTempDevice.MouseLeftButtonDown += ImageTempDevice_MouseLeftButtonDown;
            ImageTempDevice.MouseEnter += ImageRestore_MouseEnter;
            ImageTempDevice.MouseLeave += ImageRestore_MouseLeave;
            ImageTempDevice.PreviewDrop += ImageTempDevice_PreviewDrop;
            gridRoot.Children.Add(ImageTempDevice);

            LabelTemporary = new Label();
            SetPlace(LabelTemporary, 2, 272);
            LabelTemporary.MouseLeftButtonDown += LabelTemporary_MouseLeftButtonDown;
            LabelTemporary.MouseEnter += LabelTemporary_MouseEnter;
            LabelTemporary.MouseLeave += LabelTemporary_MouseLeave;
            gridRoot.Children.Add(LabelTemporary);

            RectangleHideButtons = new System.Windows.Shapes.Rectangle();
            RectangleHideButtons.VerticalAlignment = VerticalAlignment.Top;
            RectangleHideButtons.Margin = new Thickness(73, 20, 0, 0);
            RectangleHideButtons.Height = 41;
            gridRoot.Children.Add(RectangleHideButtons);

            LabelClients = new Label();
            SetPlace(LabelClients, 80, 28);
            LabelClients.FontWeight = FontWeights.Bold;
            LabelClients.Content = "Clients";
            gridRoot.Children.Add(LabelClients);

            ImageRefresh = new Image();
            ImageRefresh.Source = imageBlank;
            SetPlace(ImageRefresh, 380, 25, 32, 32);
            ImageRefresh.MouseLeftButtonDown += ImageRefresh_MouseLeftButtonDown;
            ImageRefresh.MouseEnter += ImageRefresh_MouseEnter;
            ImageRefresh.MouseLeave += ImageRefresh_MouseLeave;
            gridRoot.Children.Add(ImageRefresh);

            TextBoxInfo = new TextBox();
            SetPlace(TextBoxInfo, 300, 200, 450, 50);
            TextBoxInfo.Foreground = Brushes.Red;
            TextBoxInfo.TextWrapping = TextWrapping.Wrap;
            TextBoxInfo.IsReadOnly = true;
            gridRoot.Children.Add(TextBoxInfo);

            TextBoxInfoBottom = new TextBox();
            TextBoxInfoBottom.VerticalAlignment = VerticalAlignment.Bottom;
            TextBoxInfoBottom.Margin = new Thickness(250, 0, 10, 44);
            TextBoxInfoBottom.Height = 40;
            TextBoxInfoBottom.TextWrapping = TextWrapping.Wrap;
            TextBoxInfoBottom.IsReadOnly = true;
            gridRoot.Children.Add(TextBoxInfoBottom);

            ImageXInfoBottom = new Image();
            ImageXInfoBottom.Source = imageBlank;
            ImageXInfoBottom.HorizontalAlignment = HorizontalAlignment.Right;
            ImageXInfoBottom.VerticalAlignment = VerticalAlignment.Bottom;
            ImageXInfoBottom.Margin = new Thickness(0, 0, 14, 66);
            ImageXInfoBottom.Width = 16;
            ImageXInfoBottom.Height = 16;
            ImageXInfoBottom.MouseEnter += ImageNewUser_MouseEnter;
            ImageXInfoBottom.MouseLeave += ImageNewUser_MouseLeave;
            ImageXInfoBottom.MouseLeftButtonDown += ImageXInfoBottom_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageXInfoBottom);

            LabelPleaseWait = new Label();
            LabelPleaseWait.HorizontalAlignment = HorizontalAlignment.Center;
            LabelPleaseWait.VerticalAlignment = VerticalAlignment.Center;
            Panel.SetZIndex(LabelPleaseWait, 1);
            gridRoot.Children.Add(LabelPleaseWait);

            TextBoxSearchClients = new TextBox();
            SetPlace(TextBoxSearchClients, 160, 30, 200, 24);
            TextBoxSearchClients.TextChanged += TextBoxSearchClients_TextChanged;
            TextBoxSearchClients.GotFocus += TextBoxSearchClients_GotFocus;
            gridRoot.Children.Add(TextBoxSearchClients);

            TextBoxFilterLabel = new TextBox();
            SetPlace(TextBoxFilterLabel, 160, 30, 200, 24);
            TextBoxFilterLabel.Foreground = Brushes.Gray;
            TextBoxFilterLabel.Text = "Filter...";
            TextBoxFilterLabel.GotFocus += TextBoxFilterLabel_GotFocus;
            gridRoot.Children.Add(TextBoxFilterLabel);

            ImageXClients = new Image();
            ImageXClients.Source = imageBlank;
            SetPlace(ImageXClients, 340, 34, 16, 16);
            ImageXClients.MouseEnter += ImageNewUser_MouseEnter;
            ImageXClients.MouseLeave += ImageNewUser_MouseLeave;
            ImageXClients.MouseLeftButtonDown += ImageXClients_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageXClients);

            ImageExport = new Image();
            ImageExport.Source = imageBlank;
            SetPlace(ImageExport, 420, 25, 32, 32);
            ImageExport.MouseEnter += ImageNewUser_MouseEnter;
            ImageExport.MouseLeave += ImageNewUser_MouseLeave;
            ImageExport.MouseLeftButtonDown += ImageExport_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageExport);

            LabelBeta = new Label();
            SetPlace(LabelBeta, 5, 310);
            gridRoot.Children.Add(LabelBeta);

            // Erststart-Hinweise
            ImageFirststartBubble1 = new Image();
            ImageFirststartBubble1.Source = imageBlank;
            SetPlace(ImageFirststartBubble1, 720, 170, 320, 230);
            gridRoot.Children.Add(ImageFirststartBubble1);

            ImageFirststartBubble2 = new Image();
            ImageFirststartBubble2.Source = imageBlank;
            SetPlace(ImageFirststartBubble2, 720, 170, 320, 230);
            gridRoot.Children.Add(ImageFirststartBubble2);

            TextBoxBubble1German = new TextBox();
            SetPlace(TextBoxBubble1German, 735, 185, 290, 115);
            TextBoxBubble1German.TextWrapping = TextWrapping.Wrap;
            TextBoxBubble1German.IsReadOnly = true;
            TextBoxBubble1German.Text = "Willkommen bei USBSecure Admin!\nHier bearbeiten Sie die Konfiguration: [AllUsers] gilt für alle Benutzer, [<username>] für einen Benutzer, [host:<computername>] für einen Computer. Speichern mit Strg-S, auf einen Computer anwenden mit F4.";
            gridRoot.Children.Add(TextBoxBubble1German);

            TextBoxBubble1English = new TextBox();
            SetPlace(TextBoxBubble1English, 735, 185, 290, 115);
            TextBoxBubble1English.TextWrapping = TextWrapping.Wrap;
            TextBoxBubble1English.IsReadOnly = true;
            TextBoxBubble1English.Text = "Welcome to USBSecure Admin!\nHere you edit the configuration: [AllUsers] applies to all users, [<username>] to one user, [host:<computername>] to one computer. Save with Ctrl-S, apply to a computer with F4.";
            gridRoot.Children.Add(TextBoxBubble1English);

            TextBoxBubble2German = new TextBox();
            SetPlace(TextBoxBubble2German, 0, 0, 290, 115);   // placed beside bubble 1 when shown
            TextBoxBubble2German.TextWrapping = TextWrapping.Wrap;
            TextBoxBubble2German.IsReadOnly = true;
            TextBoxBubble2German.Text = "USB-Sticks werden mit der Zeile service=USBSTOR erlaubt. Um USB-Sticks zu deaktivieren, entfernen Sie diese Zeile (oder setzen Sie # davor) und speichern Sie.";
            gridRoot.Children.Add(TextBoxBubble2German);

            TextBoxBubble2English = new TextBox();
            SetPlace(TextBoxBubble2English, 0, 0, 290, 115);   // placed beside bubble 1 when shown
            TextBoxBubble2English.TextWrapping = TextWrapping.Wrap;
            TextBoxBubble2English.IsReadOnly = true;
            TextBoxBubble2English.Text = "USB sticks are allowed by the line service=USBSTOR. To deactivate USB sticks, remove this line (or put # in front of it) and save.";
            gridRoot.Children.Add(TextBoxBubble2English);

            TextBlockBubble1 = new TextBlock();
            SetPlace(TextBlockBubble1, 735, 305);
            TextBlockBubble1.Background = Brushes.White;
            TextBlockBubble1.Foreground = Brushes.Blue;
            TextBlockBubble1.Text = "Beispiel: USB-Sticks deaktivieren";
            TextBlockBubble1.MouseEnter += Mouse_Hand;
            TextBlockBubble1.MouseLeave += Mouse_Arrow;
            TextBlockBubble1.MouseLeftButtonDown += TextBlockBubble1_MouseLeftButtonDown;
            gridRoot.Children.Add(TextBlockBubble1);

            ButtonCloseBubble1 = new Button();
            SetPlace(ButtonCloseBubble1, 935, 375, 75, 22);
            ButtonCloseBubble1.Content = "Schließen";
            ButtonCloseBubble1.Click += ButtonCloseBubble1_Click;
            gridRoot.Children.Add(ButtonCloseBubble1);

            ButtonCloseBubble2 = new Button();
            SetPlace(ButtonCloseBubble2, 0, 0, 75, 22);   // placed beside bubble 1 when shown
            ButtonCloseBubble2.Content = "Schließen";
            ButtonCloseBubble2.Click += ButtonCloseBubble2_Click;
            gridRoot.Children.Add(ButtonCloseBubble2);

            CheckBoxDontShowAgain = new CheckBox();
            SetPlace(CheckBoxDontShowAgain, 735, 360);
            CheckBoxDontShowAgain.Content = "Nicht mehr anzeigen";
            gridRoot.Children.Add(CheckBoxDontShowAgain);

            TextBlockBubble2 = new TextBlock();
            SetPlace(TextBlockBubble2, 0, 0);   // placed beside bubble 1 when shown
            TextBlockBubble2.Background = Brushes.White;
            TextBlockBubble2.Foreground = Brushes.Blue;
            TextBlockBubble2.Text = "Beispiel: Einen bestimmten USB-Stick erlauben";
            TextBlockBubble2.MouseEnter += Mouse_Hand;
            TextBlockBubble2.MouseLeave += Mouse_Arrow;
            TextBlockBubble2.MouseLeftButtonDown += TextBlockBubble2_MouseLeftButtonDown;
            gridRoot.Children.Add(TextBlockBubble2);

            TextBoxBubble3German = new TextBox();
            SetPlace(TextBoxBubble3German, 0, 0, 290, 115);   // placed beside bubble 1 when shown
            TextBoxBubble3German.TextWrapping = TextWrapping.Wrap;
            TextBoxBubble3German.IsReadOnly = true;
            TextBoxBubble3German.Text = "Um einen bestimmten USB-Stick zu erlauben, tragen Sie seine Geräte-ID im Bereich des Benutzers ein, z.B. usb\\Vid_1234&Pid_abcd. Die ID zeigt Ihnen 'Geräte' in der linken Leiste.";
            gridRoot.Children.Add(TextBoxBubble3German);

            TextBoxBubble3English = new TextBox();
            SetPlace(TextBoxBubble3English, 0, 0, 290, 115);   // placed beside bubble 1 when shown
            TextBoxBubble3English.TextWrapping = TextWrapping.Wrap;
            TextBoxBubble3English.IsReadOnly = true;
            TextBoxBubble3English.Text = "To allow a specific USB stick, add its device ID to the section of the user, e.g. usb\\Vid_1234&Pid_abcd. 'Devices' in the left column shows you the ID.";
            gridRoot.Children.Add(TextBoxBubble3English);

            // Objektliste
            ListViewObjects = new ListView();
            ListViewObjects.Margin = new Thickness(73, 61, 10, 42);
            Style listViewItemStyle = new Style(typeof(ListViewItem));
            listViewItemStyle.Setters.Add(new Setter(ListViewItem.BackgroundProperty, new Binding("Color")));
            ListViewObjects.ItemContainerStyle = listViewItemStyle;
            ListViewObjects.MouseDoubleClick += ListViewObjects_MouseDoubleClick;
            ListViewObjects.SelectionChanged += ListViewObjects_SelectionChanged;
            ListViewObjects.PreviewMouseWheel += ListViewObjects_PreviewMouseWheel;

            GridView gridViewObjects = new GridView();

            GridViewColumnHeaderObjekt = new GridViewColumnHeader();
            GridViewColumnHeaderObjekt.Tag = "Computer";
            GridViewColumnHeaderObjekt.Content = "Computer";
            GridViewColumnHeaderObjekt.Click += SortClickListViewObjects;
            gridViewObjects.Columns.Add(new GridViewColumn { Header = GridViewColumnHeaderObjekt });
            gridViewObjects.Columns[0].DisplayMemberBinding = new Binding("Computer");
            gridViewObjects.Columns[0].Width = 150;

            GridViewColumnHeaderUser = new GridViewColumnHeader();
            GridViewColumnHeaderUser.Tag = "User";
            GridViewColumnHeaderUser.Click += SortClickListViewObjects;
            gridViewObjects.Columns.Add(new GridViewColumn { Header = GridViewColumnHeaderUser });
            gridViewObjects.Columns[1].DisplayMemberBinding = new Binding("User");
            gridViewObjects.Columns[1].Width = 220;

            GridViewColumnHeaderIP = new GridViewColumnHeader();
            GridViewColumnHeaderIP.Tag = "IP";
            GridViewColumnHeaderIP.Click += SortClickListViewObjects;
            gridViewObjects.Columns.Add(new GridViewColumn { Header = GridViewColumnHeaderIP });
            gridViewObjects.Columns[2].DisplayMemberBinding = new Binding("IP");
            gridViewObjects.Columns[2].Width = 250;

            GridViewColumnHeaderVersion = new GridViewColumnHeader();
            GridViewColumnHeaderVersion.Tag = "Version";
            GridViewColumnHeaderVersion.Content = "Version";
            GridViewColumnHeaderVersion.Click += SortClickListViewObjects;
            gridViewObjects.Columns.Add(new GridViewColumn { Header = GridViewColumnHeaderVersion });
            gridViewObjects.Columns[3].DisplayMemberBinding = new Binding("Version");
            gridViewObjects.Columns[3].Width = 110;

            GridViewColumnHeaderDate = new GridViewColumnHeader();
            GridViewColumnHeaderDate.Tag = "Date";
            GridViewColumnHeaderDate.Click += SortClickListViewObjects;
            gridViewObjects.Columns.Add(new GridViewColumn { Header = GridViewColumnHeaderDate });
            gridViewObjects.Columns[4].DisplayMemberBinding = new Binding("Date");
            gridViewObjects.Columns[4].Width = 150;

            ListViewObjects.View = gridViewObjects;
            gridRoot.Children.Add(ListViewObjects);

            Content = gridRoot;
        }

        /// <summary>
        /// place of a control: aligned left/top at left, top; with its size where it needs one
        /// </summary>
        private static void SetPlace(FrameworkElement element, double left, double top, double width = double.NaN, double height = double.NaN)
        {
            element.HorizontalAlignment = HorizontalAlignment.Left;
            element.VerticalAlignment = VerticalAlignment.Top;
            // Right and bottom margins are 0, so with left/top alignment the element keeps its own
            // size instead of stretching.
            element.Margin = new Thickness(left, top, 0, 0);
            // The NaN default means automatic sizing; for example, SetPlace(LabelRestore, 568, 28)
            // leaves both sizes NaN, so the label fits its "Restore" text.
            element.Width = width;
            element.Height = height;
        }
        #endregion
    }
}
