using System.IO.Compression;
using System.Resources;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace USBSecureAdmin
{
    public partial class MainWindow : Window
    {
        #region - Oberflaeche: Elemente ----------------------------------------
        internal MainWindow mainWindow;
        internal System.Windows.Shapes.Rectangle RectangleMenu;
        internal ListBox ListBoxWahl;
        internal TextBox TextBoxAusgabe;
        internal TextBox TextBoxAnalyze;
        internal TextBox TextBoxStatusHome;
        internal TextBox TextBoxUsername;
        internal TextBox TextBoxStatusClients;
        internal Image ImageNewUser;
        internal Image ImageDeleteUser;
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
        internal Label LabelPleaseWait;
        internal TextBox TextBoxSearchClients;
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
        internal ListView ListViewObjects;
        internal GridViewColumnHeader GridViewColumnHeaderObjekt;
        internal GridViewColumnHeader GridViewColumnHeaderUser;
        internal GridViewColumnHeader GridViewColumnHeaderIP;
        internal GridViewColumnHeader GridViewColumnHeaderVersion;
        internal GridViewColumnHeader GridViewColumnHeaderDate;
        #endregion

        #region - Oberflaeche: Aufbau ------------------------------------------
        private void InitializeComponent()
        {
            Grid gridRoot = new Grid();

            mainWindow = this;
            mainWindow.Name = "mainWindow";
            mainWindow.Closing += Window_Closing_1;
            mainWindow.ContentRendered += Window_ContentRendered;
            mainWindow.KeyDown += mainWindow_KeyDown;
            mainWindow.KeyUp += mainWindow_KeyUp;

            RectangleMenu = new System.Windows.Shapes.Rectangle();
            gridRoot.Children.Add(RectangleMenu);

            ListBoxWahl = new ListBox();
            ListBoxWahl.SelectionChanged += ListBoxWahl_SelectionChanged;
            ListBoxWahl.PreviewKeyDown += ListBoxWahl_PreviewKeyDown;
            gridRoot.Children.Add(ListBoxWahl);

            TextBoxAusgabe = new TextBox();
            TextBoxAusgabe.TextChanged += TextBoxAusgabe_TextChanged;
            TextBoxAusgabe.PreviewMouseDown += TextBoxAusgabePreviewMouseDown_Event;
            TextBoxAusgabe.LostFocus += TextBoxAusgabe_LostFocus;
            TextBoxAusgabe.PreviewKeyDown += TextBoxAusgabe_PreviewKeyDown;
            TextBoxAusgabe.PreviewMouseWheel += TextBoxAusgabe_PreviewMouseWheel;
            TextBoxAusgabe.PreviewMouseLeftButtonDown += TextBoxAusgabe_PreviewMouseLeftButtonDown;
            TextBoxAusgabe.PreviewDrop += TextBoxAusgabe_PreviewDrop;
            gridRoot.Children.Add(TextBoxAusgabe);

            TextBoxAnalyze = new TextBox();
            gridRoot.Children.Add(TextBoxAnalyze);

            TextBoxStatusHome = new TextBox();
            TextBoxStatusHome.MouseDoubleClick += TextBoxStatusHome_MouseDoubleClick;
            gridRoot.Children.Add(TextBoxStatusHome);

            TextBoxUsername = new TextBox();
            gridRoot.Children.Add(TextBoxUsername);

            TextBoxStatusClients = new TextBox();
            TextBoxStatusClients.MouseDoubleClick += TextBoxStatusHome_MouseDoubleClick;
            gridRoot.Children.Add(TextBoxStatusClients);

            ImageNewUser = new Image();
            ImageNewUser.MouseUp += ImageNewUser_MouseUp;
            ImageNewUser.MouseEnter += ImageNewUser_MouseEnter;
            ImageNewUser.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageNewUser);

            ImageDeleteUser = new Image();
            ImageDeleteUser.MouseUp += ImageDeleteUser_MouseUp;
            ImageDeleteUser.MouseEnter += ImageNewUser_MouseEnter;
            ImageDeleteUser.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageDeleteUser);

            ImageUSB = new Image();
            ImageUSB.MouseLeftButtonDown += ImageUSB_MouseLeftButtonDown;
            ImageUSB.MouseEnter += ImageNewUser_MouseEnter;
            ImageUSB.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageUSB);

            ImageUSBActive = new Image();
            ImageUSBActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageUSBActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageUSBActive);

            ImageEsata = new Image();
            ImageEsata.MouseLeftButtonDown += ImageEsata_MouseLeftButtonDown;
            ImageEsata.MouseEnter += ImageNewUser_MouseEnter;
            ImageEsata.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageEsata);

            ImageEsataActive = new Image();
            ImageEsataActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageEsataActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageEsataActive);

            ImageFireWire = new Image();
            ImageFireWire.MouseLeftButtonDown += ImageFireWire_MouseLeftButtonDown;
            ImageFireWire.MouseEnter += ImageNewUser_MouseEnter;
            ImageFireWire.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageFireWire);

            ImageFireWireActive = new Image();
            ImageFireWireActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageFireWireActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageFireWireActive);

            ImageSdCard = new Image();
            ImageSdCard.MouseLeftButtonDown += ImageSdCard_MouseLeftButtonDown;
            ImageSdCard.MouseEnter += ImageNewUser_MouseEnter;
            ImageSdCard.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageSdCard);

            ImageSdCardActive = new Image();
            ImageSdCardActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageSdCardActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageSdCardActive);

            ImageThunderbolt = new Image();
            ImageThunderbolt.MouseEnter += ImageNewUser_MouseEnter;
            ImageThunderbolt.MouseLeave += ImageNewUser_MouseLeave;
            ImageThunderbolt.MouseLeftButtonDown += ImageThunderbolt_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageThunderbolt);

            ImageThunderboltActive = new Image();
            ImageThunderboltActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageThunderboltActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageThunderboltActive);

            ImageServerGreen = new Image();
            ImageServerGreen.MouseUp += ImageServerGreen_MouseUp;
            ImageServerGreen.MouseEnter += ImageEditor_MouseEnter;
            ImageServerGreen.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageServerGreen);

            ImageServerRed = new Image();
            ImageServerRed.MouseUp += ImageServerRed_MouseUp;
            ImageServerRed.MouseEnter += ImageEditor_MouseEnter;
            ImageServerRed.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageServerRed);

            ImageServerGray = new Image();
            ImageServerGray.MouseUp += ImageServerGray_MouseUp;
            ImageServerGray.MouseEnter += ImageEditor_MouseEnter;
            ImageServerGray.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageServerGray);

            LabelRestore = new Label();
            gridRoot.Children.Add(LabelRestore);

            LabelEditor = new Label();
            gridRoot.Children.Add(LabelEditor);

            ImageRestore = new Image();
            ImageRestore.MouseLeftButtonDown += ImageRestore_MouseLeftButtonDown;
            ImageRestore.MouseEnter += ImageRestore_MouseEnter;
            ImageRestore.MouseLeave += ImageRestore_MouseLeave;
            gridRoot.Children.Add(ImageRestore);

            ImageDeviceTool = new Image();
            ImageDeviceTool.MouseEnter += ImageApply_MouseEnter;
            ImageDeviceTool.MouseLeave += ImageApply_MouseLeave;
            ImageDeviceTool.MouseLeftButtonDown += ImageDeviceTool_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageDeviceTool);

            // Menue
            mnuMenu = new Menu();

            MenuItemFile = new MenuItem();
            MenuItemRestore = new MenuItem();
            MenuItemRestore.Click += MenuItem_Click;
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
            MenuItemFullAccess.Click += MenuItem_usbFullAcccess_Click;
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
            gridRoot.Children.Add(LabelWarning);

            // Serverbereich
            GridServer = new Grid();
            RectangleServer = new System.Windows.Shapes.Rectangle();
            GridServer.Children.Add(RectangleServer);
            LabelHeadline = new Label();
            GridServer.Children.Add(LabelHeadline);
            LabelServerStatusDesc = new Label();
            GridServer.Children.Add(LabelServerStatusDesc);
            LabelServerStatus = new Label();
            GridServer.Children.Add(LabelServerStatus);
            LabelVersionDesc = new Label();
            GridServer.Children.Add(LabelVersionDesc);
            LabelServerNameDesc = new Label();
            GridServer.Children.Add(LabelServerNameDesc);
            LabelServerName = new Label();
            GridServer.Children.Add(LabelServerName);
            LabelServerVersion = new Label();
            GridServer.Children.Add(LabelServerVersion);
            LabelLastHeartbeatDesc = new Label();
            GridServer.Children.Add(LabelLastHeartbeatDesc);
            LabelLastHeartbeat = new Label();
            GridServer.Children.Add(LabelLastHeartbeat);
            LabelLocationDesc = new Label();
            GridServer.Children.Add(LabelLocationDesc);
            LabelLocation = new Label();
            GridServer.Children.Add(LabelLocation);
            ButtonStartStopServer = new Button();
            ButtonStartStopServer.Click += ButtonStartStopServer_Click;
            GridServer.Children.Add(ButtonStartStopServer);
            ButtonRestartServer = new Button();
            ButtonRestartServer.Click += ButtonRestartServer_Click;
            GridServer.Children.Add(ButtonRestartServer);
            ButtonLogfile = new Button();
            ButtonLogfile.Click += ButtonLogfile_Click;
            GridServer.Children.Add(ButtonLogfile);
            gridRoot.Children.Add(GridServer);

            ImageOK = new Image();
            ImageOK.MouseUp += ImageServerRed_MouseUp;
            ImageOK.MouseEnter += ImageEditor_MouseEnter;
            ImageOK.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageOK);

            ImageError = new Image();
            ImageError.MouseUp += ImageServerRed_MouseUp;
            ImageError.MouseEnter += ImageEditor_MouseEnter;
            ImageError.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageError);

            ImageBth = new Image();
            ImageBth.MouseLeftButtonDown += ImageBth_MouseLeftButtonDown;
            ImageBth.MouseEnter += ImageNewUser_MouseEnter;
            ImageBth.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageBth);

            ImageBthActive = new Image();
            ImageBthActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageBthActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageBthActive);

            ImageEditor = new Image();
            ImageEditor.MouseLeftButtonDown += ImageEditor_MouseLeftButtonDown;
            ImageEditor.MouseEnter += ImageEditor_MouseEnter;
            ImageEditor.MouseLeave += ImageEditor_MouseLeave;
            gridRoot.Children.Add(ImageEditor);

            ImageZurueck = new Image();
            ImageZurueck.MouseEnter += ImageNewUser_MouseEnter;
            ImageZurueck.MouseLeave += ImageNewUser_MouseLeave;
            ImageZurueck.MouseDown += ImageZurueck_MouseDown;
            gridRoot.Children.Add(ImageZurueck);

            ImageVorwaerts = new Image();
            ImageVorwaerts.MouseEnter += ImageNewUser_MouseEnter;
            ImageVorwaerts.MouseLeave += ImageNewUser_MouseLeave;
            ImageVorwaerts.MouseDown += ImageVorwaerts_MouseDown;
            gridRoot.Children.Add(ImageVorwaerts);

            ImageSave = new Image();
            ImageSave.MouseEnter += ImageNewUser_MouseEnter;
            ImageSave.MouseLeave += ImageNewUser_MouseLeave;
            ImageSave.MouseDown += ImageSave_MouseDown;
            gridRoot.Children.Add(ImageSave);

            ImageSaveNecessary = new Image();
            ImageSaveNecessary.MouseEnter += ImageNewUser_MouseEnter;
            ImageSaveNecessary.MouseLeave += ImageNewUser_MouseLeave;
            ImageSaveNecessary.MouseDown += ImageSaveNecessary_MouseDown;
            gridRoot.Children.Add(ImageSaveNecessary);

            ImageInfo1 = new Image();
            ImageInfo1.MouseEnter += ImageInfo1_MouseEnter;
            ImageInfo1.MouseLeave += ImageInfo_MouseLeave;
            gridRoot.Children.Add(ImageInfo1);

            ImageTextsuche = new Image();
            ImageTextsuche.MouseEnter += ImageNewUser_MouseEnter;
            ImageTextsuche.MouseLeave += ImageNewUser_MouseLeave;
            ImageTextsuche.MouseDown += ImageTextsuche_MouseDown;
            gridRoot.Children.Add(ImageTextsuche);

            ImageCD = new Image();
            ImageCD.MouseLeftButtonDown += ImageCD_MouseLeftButtonDown;
            ImageCD.MouseEnter += ImageNewUser_MouseEnter;
            ImageCD.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageCD);

            ImageCDActive = new Image();
            ImageCDActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageCDActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageCDActive);

            ImageFloppy = new Image();
            ImageFloppy.MouseLeftButtonDown += ImageFloppy_MouseLeftButtonDown;
            ImageFloppy.MouseEnter += ImageNewUser_MouseEnter;
            ImageFloppy.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageFloppy);

            ImageFloppyActive = new Image();
            ImageFloppyActive.MouseEnter += ImageNewUser_MouseEnter;
            ImageFloppyActive.MouseLeave += ImageNewUser_MouseLeave;
            gridRoot.Children.Add(ImageFloppyActive);

            TextBoxSuche = new TextBox();
            TextBoxSuche.TextChanged += TextBoxSuche_TextChanged;
            TextBoxSuche.GotFocus += TextBoxSuche_GotFocus;
            TextBoxSuche.LostFocus += TextBoxSuche_LostFocus;
            TextBoxSuche.PreviewMouseLeftButtonDown += TextBoxSuche_PreviewMouseLeftButtonDown;
            gridRoot.Children.Add(TextBoxSuche);

            LabelSearch = new Label();
            LabelSearch.MouseLeftButtonDown += LabelSearch_MouseLeftButtonDown;
            LabelSearch.MouseEnter += LabelSearch_MouseEnter;
            LabelSearch.MouseLeave += LabelSearch_MouseLeave;
            gridRoot.Children.Add(LabelSearch);

            ImageX = new Image();
            ImageX.MouseEnter += ImageNewUser_MouseEnter;
            ImageX.MouseLeave += ImageNewUser_MouseLeave;
            ImageX.MouseDown += ImageX_MouseDown;
            gridRoot.Children.Add(ImageX);

            ImageExplorerNotify = new Image();
            ImageExplorerNotify.MouseEnter += ImageApply_MouseEnter;
            ImageExplorerNotify.MouseLeave += ImageApply_MouseLeave;
            ImageExplorerNotify.MouseLeftButtonDown += ImageExplorerNotify_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageExplorerNotify);

            ComboBoxApply = new ComboBox();
            gridRoot.Children.Add(ComboBoxApply);

            ImageApply = new Image();
            ImageApply.MouseEnter += ImageApply_MouseEnter;
            ImageApply.MouseLeave += ImageApply_MouseLeave;
            ImageApply.MouseLeftButtonDown += ImageApply_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageApply);

            LabelInventory = new Label();
            LabelInventory.MouseLeftButtonDown += LabelInventory_MouseLeftButtonDown;
            LabelInventory.MouseLeave += ImageRestore_MouseLeave;
            LabelInventory.MouseEnter += ImageRestore_MouseEnter;
            gridRoot.Children.Add(LabelInventory);

            LabelConfiguration = new Label();
            LabelConfiguration.MouseLeftButtonDown += LabelConfiguration_MouseLeftButtonDown;
            LabelConfiguration.MouseEnter += ImageRestore_MouseEnter;
            LabelConfiguration.MouseLeave += ImageRestore_MouseLeave;
            gridRoot.Children.Add(LabelConfiguration);

            RichTextBoxInfo = new RichTextBox();
            RichTextBoxInfo.MouseEnter += RichTextBoxInfo_MouseEnter;
            RichTextBoxInfo.MouseLeave += RichTextBoxInfo_MouseLeave;
            gridRoot.Children.Add(RichTextBoxInfo);

            ImageHome = new Image();
            ImageHome.MouseEnter += ImageRestore_MouseEnter;
            ImageHome.MouseLeave += ImageRestore_MouseLeave;
            ImageHome.MouseLeftButtonDown += ImageHome_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageHome);

            ImageClients = new Image();
            ImageClients.MouseEnter += ImageRestore_MouseEnter;
            ImageClients.MouseLeave += ImageRestore_MouseLeave;
            ImageClients.MouseLeftButtonDown += ImageClients_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageClients);

            RectangleHome = new System.Windows.Shapes.Rectangle();
            gridRoot.Children.Add(RectangleHome);

            RectangleClients = new System.Windows.Shapes.Rectangle();
            gridRoot.Children.Add(RectangleClients);

            ImageDevices = new Image();
            ImageDevices.MouseEnter += ImageRestore_MouseEnter;
            ImageDevices.MouseLeave += ImageRestore_MouseLeave;
            ImageDevices.MouseLeftButtonDown += ImageDevices_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageDevices);

            LabelDevices = new Label();
            LabelDevices.MouseLeftButtonDown += LabelDevices_MouseLeftButtonDown;
            LabelDevices.MouseLeave += ImageRestore_MouseLeave;
            LabelDevices.MouseEnter += ImageRestore_MouseEnter;
            gridRoot.Children.Add(LabelDevices);

            ImageTempDevice = new Image();
            ImageTempDevice.MouseLeftButtonDown += ImageTempDevice_MouseLeftButtonDown;
            ImageTempDevice.MouseEnter += ImageRestore_MouseEnter;
            ImageTempDevice.MouseLeave += ImageRestore_MouseLeave;
            ImageTempDevice.PreviewDrop += ImageTempDevice_PreviewDrop;
            gridRoot.Children.Add(ImageTempDevice);

            LabelTemporary = new Label();
            LabelTemporary.MouseLeftButtonDown += LabelTemporary_MouseLeftButtonDown;
            LabelTemporary.MouseEnter += LabelTemporary_MouseEnter;
            LabelTemporary.MouseLeave += LabelTemporary_MouseLeave;
            gridRoot.Children.Add(LabelTemporary);

            RectangleHideButtons = new System.Windows.Shapes.Rectangle();
            gridRoot.Children.Add(RectangleHideButtons);

            LabelClients = new Label();
            gridRoot.Children.Add(LabelClients);

            ImageRefresh = new Image();
            ImageRefresh.MouseLeftButtonDown += ImageRefresh_MouseLeftButtonDown;
            ImageRefresh.MouseEnter += ImageRefresh_MouseEnter;
            ImageRefresh.MouseLeave += ImageRefresh_MouseLeave;
            gridRoot.Children.Add(ImageRefresh);

            TextBoxInfo = new TextBox();
            gridRoot.Children.Add(TextBoxInfo);

            TextBoxInfoBottom = new TextBox();
            gridRoot.Children.Add(TextBoxInfoBottom);

            ImageXInfoBottom = new Image();
            ImageXInfoBottom.MouseEnter += ImageNewUser_MouseEnter;
            ImageXInfoBottom.MouseLeave += ImageNewUser_MouseLeave;
            ImageXInfoBottom.MouseLeftButtonDown += ImageXInfoBottom_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageXInfoBottom);

            LabelPleaseWait = new Label();
            gridRoot.Children.Add(LabelPleaseWait);

            TextBoxSearchClients = new TextBox();
            TextBoxSearchClients.TextChanged += TextBoxSearchClients_TextChanged;
            TextBoxSearchClients.GotFocus += TextBoxSearchClients_GotFocus;
            gridRoot.Children.Add(TextBoxSearchClients);

            TextBoxFilterLabel = new TextBox();
            TextBoxFilterLabel.GotFocus += TextBoxFilterLabel_GotFocus;
            gridRoot.Children.Add(TextBoxFilterLabel);

            ImageXClients = new Image();
            ImageXClients.MouseEnter += ImageNewUser_MouseEnter;
            ImageXClients.MouseLeave += ImageNewUser_MouseLeave;
            ImageXClients.MouseLeftButtonDown += ImageXClients_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageXClients);

            ImageExport = new Image();
            ImageExport.MouseEnter += ImageNewUser_MouseEnter;
            ImageExport.MouseLeave += ImageNewUser_MouseLeave;
            ImageExport.MouseLeftButtonDown += ImageExport_MouseLeftButtonDown;
            gridRoot.Children.Add(ImageExport);

            LabelBeta = new Label();
            gridRoot.Children.Add(LabelBeta);

            // Erststart-Hinweise
            ImageFirststartBubble1 = new Image();
            gridRoot.Children.Add(ImageFirststartBubble1);

            ImageFirststartBubble2 = new Image();
            gridRoot.Children.Add(ImageFirststartBubble2);

            TextBoxBubble1German = new TextBox();
            gridRoot.Children.Add(TextBoxBubble1German);

            TextBoxBubble1English = new TextBox();
            gridRoot.Children.Add(TextBoxBubble1English);

            TextBoxBubble2German = new TextBox();
            gridRoot.Children.Add(TextBoxBubble2German);

            TextBoxBubble2English = new TextBox();
            gridRoot.Children.Add(TextBoxBubble2English);

            TextBlockBubble1 = new TextBlock();
            TextBlockBubble1.MouseEnter += Mouse_Hand;
            TextBlockBubble1.MouseLeave += Mouse_Arrow;
            TextBlockBubble1.MouseLeftButtonDown += TextBlockBubbleAdmin1_MouseLeftButtonDown;
            gridRoot.Children.Add(TextBlockBubble1);

            ButtonCloseBubble1 = new Button();
            ButtonCloseBubble1.Click += ButtonCloseBubble1_Click;
            gridRoot.Children.Add(ButtonCloseBubble1);

            ButtonCloseBubble2 = new Button();
            ButtonCloseBubble2.Click += ButtonCloseBubble2_Click;
            gridRoot.Children.Add(ButtonCloseBubble2);

            CheckBoxDontShowAgain = new CheckBox();
            gridRoot.Children.Add(CheckBoxDontShowAgain);

            TextBlockBubble2 = new TextBlock();
            TextBlockBubble2.MouseEnter += Mouse_Hand;
            TextBlockBubble2.MouseLeave += Mouse_Arrow;
            TextBlockBubble2.MouseLeftButtonDown += TextBlockBubble2_MouseLeftButtonDown;
            gridRoot.Children.Add(TextBlockBubble2);

            TextBoxBubble3German = new TextBox();
            gridRoot.Children.Add(TextBoxBubble3German);

            TextBoxBubble3English = new TextBox();
            gridRoot.Children.Add(TextBoxBubble3English);

            // Objektliste
            ListViewObjects = new ListView();
            ListViewObjects.MouseDoubleClick += ListViewObjects_MouseDoubleClick;
            ListViewObjects.SelectionChanged += ListViewObjects_SelectionChanged;
            ListViewObjects.PreviewMouseWheel += ListViewObjects_PreviewMouseWheel;

            GridView gridViewObjects = new GridView();

            GridViewColumnHeaderObjekt = new GridViewColumnHeader();
            GridViewColumnHeaderObjekt.Click += SortClickListViewObjects;
            gridViewObjects.Columns.Add(new GridViewColumn { Header = GridViewColumnHeaderObjekt });

            GridViewColumnHeaderUser = new GridViewColumnHeader();
            GridViewColumnHeaderUser.Click += SortClickListViewObjects;
            gridViewObjects.Columns.Add(new GridViewColumn { Header = GridViewColumnHeaderUser });

            GridViewColumnHeaderIP = new GridViewColumnHeader();
            GridViewColumnHeaderIP.Click += SortClickListViewObjects;
            gridViewObjects.Columns.Add(new GridViewColumn { Header = GridViewColumnHeaderIP });

            GridViewColumnHeaderVersion = new GridViewColumnHeader();
            GridViewColumnHeaderVersion.Click += SortClickListViewObjects;
            gridViewObjects.Columns.Add(new GridViewColumn { Header = GridViewColumnHeaderVersion });

            GridViewColumnHeaderDate = new GridViewColumnHeader();
            GridViewColumnHeaderDate.Click += SortClickListViewObjects;
            gridViewObjects.Columns.Add(new GridViewColumn { Header = GridViewColumnHeaderDate });

            ListViewObjects.View = gridViewObjects;
            gridRoot.Children.Add(ListViewObjects);

            Content = gridRoot;
        }
        #endregion
    }
}
