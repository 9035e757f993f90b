/*
 * Shows the devices of one host in a sortable, filterable list, reading them from
 * "<folder>\<host>.txt", a text file this window never writes. The constructor takes host, folder
 * and language from App.mArgs, deletes any old data file, loads once and starts a one-second
 * timer. Each tick creates a "-GetDevices.flag" request file if it is missing, rereads the data
 * file every fourth tick, and handles the timeout, the info text and the automatic deselection.
 * Filter, refresh and checkbox handlers set gl_RefreshSource to "FromFilter" before calling
 * ReadDevices, so the list is rebuilt even when the file has not changed. Closing the window
 * deletes both files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;

namespace USBSecure_Devices
{
  public partial class MainWindow : Window
  {
    // Main executable with path
    public static string owndir = System.Reflection.Assembly.GetEntryAssembly().Location; //unbedingt so beibehalten! (wird für AssemblyDescription.de.vbproj gebraucht)
    /// <summary>
    /// Header that is currently sorted, and the arrow adorner drawn on it. Both stay null until the
    /// first header click; SortClickListViewObjects needs them to remove the old arrow and to
    /// decide whether to flip the direction.
    /// </summary>
    private GridViewColumnHeader _CurSortCol = null;
    private SortAdorner _CurAdorner = null;

    /// <summary>
    /// One row of the device list. ReadDevices fills each property from one "||"-separated line of
    /// the data file. Header Tags are passed as SortDescription property names, so a Tag must match
    /// one of these property names for sorting to work.
    /// </summary>
    public class Teilnehmer
    {
      public string Status { get; set; }
      public string Class { get; set; }
      public string Name { get; set; }
      public string VidPid { get; set; }
      public string Service { get; set; }
      public string Vendor { get; set; }
      /// <summary>
      /// Colour string chosen by status code in ReadDevices, either a named colour or an #AARRGGBB
      /// value.
      /// </summary>
      public string Color { get; set; }
    }

    private ObservableCollection<Teilnehmer> _listenElement = new ObservableCollection<Teilnehmer>();
    /// <summary>
    /// The getter never returns null; it recreates the collection if the field was cleared.
    /// </summary>
    public ObservableCollection<Teilnehmer> listenElement
    {
      get
      {
        if (_listenElement == null)
          _listenElement = new ObservableCollection<Teilnehmer>();
        return _listenElement;
      }
    }

    /// <summary>
    /// Folder from args[1] with surrounding quotes removed; combined with gl_Host it gives the
    /// paths of the data file and the flag file.
    /// </summary>
    private string gl_DisabledDevicesPath = "";
    private string gl_Host = "";
    /// <summary>
    /// gl_DisabledCount and gl_EnabledCount count matching lines in the whole file, while the
    /// gl_Displayed* counters count only the rows that pass the filter and appear in LabelCount.
    /// </summary>
    private int gl_DisabledCount;
    private int gl_EnabledCount;
    /// <summary>
    /// Raw lines from the last read, with a trailing "||Error" already replaced.
    /// </summary>
    public List<string> gl_TxtFile = new List<string>();
    /// <summary>
    /// A copy sets this to 0. The timer then raises it while it is 1 or less and keeps TextBoxInfo
    /// visible, then hides the text once it passes 1. Trace: copy gives 0, the next tick gives 1,
    /// the one after gives 2, and the third tick hides the text and deselects. Starting at 4 means
    /// nothing is shown at startup.
    /// </summary>
    private int gl_3SecCounter = 4;
    /// <summary>
    /// Counts ticks between reloads; the file is reread when the counter passes 3, so about every
    /// fourth second.
    /// </summary>
    private int gl_5SecCounter = 0;
    private int gl_aktuell_markiertes_element = -1;
    /// <summary>
    /// Content from the last read; timer reloads return early when the file still holds the same
    /// text.
    /// </summary>
    private string gl_FileContentOld = "";

    /// <summary>
    /// While true, SelectionChanged leaves gl_aktuell_markiertes_element alone. The timer and the
    /// refresh icon set it before reloading, and ReadDevices clears it at the end.
    /// </summary>
    private bool SelectionChangeDontFire = false;
    /// <summary>
    /// Either "FromTimer" or "FromFilter". With "FromTimer", ReadDevices skips unchanged content
    /// and restores the selection by VidPid. With "FromFilter" it always rebuilds and scrolls to
    /// the top.
    /// </summary>
    private string gl_RefreshSource = "FromTimer";
    private DateTime gl_modification_old = DateTime.Now;
    private int gl_DisplayedCount;
    private int gl_DisplayedEnabledCount;
    private int gl_DisplayedDisabledCount;
    /// <summary>
    /// Seconds since start or since "Try again". When it reaches 45 while the waiting text is
    /// visible, gl_Timeout becomes true. Timer reloads and flag writes then stop until "Try again"
    /// resets both.
    /// </summary>
    private double gl_TimeoutCounter = 0;
    private bool gl_Timeout = false;
    /// <summary>
    /// Countdown in ticks before a single selection is cleared: 12 when a row is selected, 0 when
    /// idle.
    /// </summary>
    private int gl_SelectionChangedCounter = 0;
    /// <summary>
    /// True while the properties dialog is open; the timer keeps the deselect countdown at 12
    /// during that time.
    /// </summary>
    public bool gl_DeviceDialogOpened = false;
    /// <summary>
    /// Ctrl state tracked by the key handlers and read by the mouse-wheel zoom.
    /// </summary>
    private bool gl_CtrlIsPressed = false;
    /// <summary>
    /// "german" makes gls return its keys unchanged; any other value gets the English texts.
    /// </summary>
    private string gl_Language = "english";

    /// <summary>
    /// Kept as fields so the constructor can set them up; the shared click handler tells them apart
    /// by Name.
    /// </summary>
    System.Windows.Controls.MenuItem MenuItemCopyDevice = new System.Windows.Controls.MenuItem();
    System.Windows.Controls.MenuItem MenuItemCopyLine = new System.Windows.Controls.MenuItem();
    System.Windows.Controls.MenuItem MenuItemProperties = new System.Windows.Controls.MenuItem();
    /// <summary>
    /// When true, the constructor makes the computer and user boxes editable.
    /// </summary>
    public bool gl_ForScreenshot = true;

    public MainWindow()
    {
      InitializeComponent();

      TextBoxInfo.Visibility = System.Windows.Visibility.Hidden;
      ButtonCopy.IsEnabled = false;
      ImageX.Visibility = Visibility.Hidden;
      TextBlockTryAgain.Visibility = System.Windows.Visibility.Hidden;

      TextBoxUser.Text = "";

      // Strips the file name from the entry assembly path, leaving only its folder.
      int index = owndir.LastIndexOf("\\");
      if (index > -1)
        owndir = owndir.Substring(0, index);

      //Get Parameters
      string[] args = App.mArgs;
      // Pads the argument array with nulls to eight entries, so a call with fewer arguments cannot
      // index past the end. Array.Resize also creates a new array if mArgs is null. Entries 0 to 6
      // are then turned into empty strings.
      Array.Resize(ref args, 8);
      if (args[0] == null)
        args[0] = "";
      if (args[1] == null)
        args[1] = "";
      if (args[2] == null)
        args[2] = "";
      if (args[3] == null)
        args[3] = "";
      if (args[4] == null)
        args[4] = "";
      if (args[5] == null)
        args[5] = "";
      if (args[6] == null)
        args[6] = "";
      gl_Host = args[0]; //Host
      gl_DisabledDevicesPath = args[1]; //DataPath

      // Removes at most one leading and one trailing quote, so an argument passed as "\"C:\Data\""
      // becomes C:\Data.
      if (gl_DisabledDevicesPath.StartsWith("\""))
        gl_DisabledDevicesPath = gl_DisabledDevicesPath.Substring(1);

      if (gl_DisabledDevicesPath.EndsWith("\""))
        gl_DisabledDevicesPath = gl_DisabledDevicesPath.Substring(0, gl_DisabledDevicesPath.Length - 1);

      TextBoxComputer.Text = gl_Host;
      gl_Language = args[2]; //Language
      // An empty or whitespace-only language falls back to English.
      if (gl_Language.Trim().Length == 0)
        gl_Language = "english";

      ButtonCopy.Content = gls("In Zwischenablage");
      this.Title = gls("USBSecure Geräte");
      TextBoxWaiting.Text = gls("Geräteinformationen werden ermittelt. Der Vorgang kann bis zu 30 Sekunden dauern...");
      GridViewColumnHeaderVidPid.Content = gls("Geräteinstanzpfad");
      GridViewColumnHeaderClass.Content = gls("Klasse");
      GridViewColumnHeaderService.Content = gls("Dienst");
      GridViewColumnHeaderVendor.Content = gls("Hersteller");
      ImageRefresh.ToolTip = gls("Aktualisieren");
      CheckBoxOnlyUsb.Content = gls("Nur USB-Geräte anzeigen");

      // Removes a data file left over from an earlier run, so the list only shows data written
      // after this start. A failed delete is ignored.
      if (File.Exists(gl_DisabledDevicesPath + "\\" + gl_Host + ".txt"))
      {//delete old data
        try
        {
          File.Delete(gl_DisabledDevicesPath + "\\" + gl_Host + ".txt");
        }
        catch (Exception) { }
      }

      // Three line breaks come before the text inside the TextBlock.
      TextBlockPing.Text = System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + gls("Ping");
      TextBlockTryAgain.Text = System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + gls("Erneut versuchen");

      // First load. If the data file does not exist yet, the reader in ReadDevices throws. The
      // exception is caught there, and the list starts empty with all counts at 0.
      ReadDevices();

      // Main one-second timer that drives reloads, timeouts, info text and deselection.
      DispatcherTimer dispatcherTimer1 = new DispatcherTimer();
      dispatcherTimer1.Tick += new EventHandler(dispatcherTimer1_Tick);
      dispatcherTimer1.Interval = new TimeSpan(0, 0, 0, 0, 1000);
      dispatcherTimer1.Start();

      //Nur für Windows-Drag & Drop
      DispatcherTimer dispatcherTimer100 = new DispatcherTimer();
      dispatcherTimer100.Tick += new EventHandler(dispatcherTimer100_Tick);
      dispatcherTimer100.Interval = new TimeSpan(0, 0, 0, 0, 100);
      dispatcherTimer100.Start();

      //devices context menu
      System.Windows.Controls.ContextMenu DevicesContextMenu = new System.Windows.Controls.ContextMenu();
      ListViewObjects.ContextMenu = DevicesContextMenu;

      MenuItemCopyDevice.Header = gls("Gerät in Zwischenablage kopieren");
      MenuItemCopyDevice.Name = "CopyDeviceIVD";
      MenuItemCopyDevice.FontWeight = System.Windows.FontWeights.Bold;
      MenuItemCopyDevice.Click += new RoutedEventHandler(DevicesContextMenuItem_Click);
      DevicesContextMenu.Items.Add(MenuItemCopyDevice);

      MenuItemCopyLine.Header = gls("Zeile in Zwischenablage kopieren");
      MenuItemCopyLine.Name = "CopyLineIVD";
      MenuItemCopyLine.Click += new RoutedEventHandler(DevicesContextMenuItem_Click);
      DevicesContextMenu.Items.Add(MenuItemCopyLine);

      DevicesContextMenu.Items.Add(new Separator());

      MenuItemProperties.Header = gls("Eigenschaften");
      MenuItemProperties.Name = "PropertiesIVD";
      MenuItemProperties.Click += new RoutedEventHandler(DevicesContextMenuItem_Click);
      DevicesContextMenu.Items.Add(MenuItemProperties);

      if (gl_ForScreenshot)
      {//zum screenshot machen für die Doku
        TextBoxComputer.IsReadOnly = false;
        TextBoxUser.IsReadOnly = false;
      }

    }//public MainWindow()

    //context menu in devices list: copy to clipboard
    private void DevicesContextMenuItem_Click(object sender, RoutedEventArgs e)
    {
      // e.Source is the clicked MenuItem, whose Name was set in the constructor.
      System.Windows.Controls.MenuItem MyMenuItem = e.Source as System.Windows.Controls.MenuItem;

      if (MyMenuItem.Name == "CopyDeviceIVD")
        CopyToClipboard();

      if (MyMenuItem.Name == "CopyLineIVD") 
        CopyLineToClipboard();

      //Properties
      if ((MyMenuItem.Name == "PropertiesIVD") && (ListViewObjects.SelectedItems.Count > 0))
      {
        DevicePropertiesDlgBox dlg = new DevicePropertiesDlgBox();
        dlg.Title = gls("Eigenschaften");
        dlg.ButtonClose.Content = gls("Schließen");
        dlg.LabelID.Content = gls("Geräteinstanzpfad");
        dlg.LabelClass.Content = gls("Klasse");
        dlg.LabelVendor.Content = gls("Hersteller");
        dlg.ButtonCopy.Content = gls("Kopieren");

        // Each selected row overwrites the dialog fields, so with several rows selected the dialog
        // shows the last one.
        foreach (Teilnehmer MyDevice in ListViewObjects.SelectedItems)
        {
          dlg.TextBoxState.Text = MyDevice.Status;
          dlg.TextBoxClass.Text = MyDevice.Class;
          dlg.TextBoxName.Text = MyDevice.Name;
          dlg.TextBoxID.Text = MyDevice.VidPid;
          dlg.TextBoxVendor.Text = MyDevice.Vendor;
          dlg.TextBoxService.Text = MyDevice.Service;
        }
        // ShowDialog blocks until the dialog closes. The flag is set around it so the timer does
        // not clear the selection in the meantime.
        gl_DeviceDialogOpened = true;
        dlg.ShowDialog();
        gl_DeviceDialogOpened = false;
      }
      //end context menu 
    }

    private void ReadDevices()
    {
      string FileContent = "";
      gl_DisplayedCount = 0;

      // Only when the file exists: the waiting and ping texts are hidden, and the whole content is
      // read for comparison. The hide happens before the early return, so it applies even when
      // nothing changed.
      if (File.Exists(gl_DisabledDevicesPath + "\\" + gl_Host + ".txt"))
      {
        TextBoxWaiting.Visibility = Visibility.Hidden;
        TextBlockPing.Visibility = Visibility.Hidden;
        try
        {
          StreamReader file = new StreamReader(gl_DisabledDevicesPath + "\\" + gl_Host + ".txt", Encoding.Default);
          FileContent = file.ReadToEnd();
          file.Close();
        }
        catch (Exception) { }
        //single task refresh: if source = timer -> no refresh if the content of the file is still the same
        if ((gl_RefreshSource == "FromTimer") && (gl_FileContentOld == FileContent))
          return;

        gl_FileContentOld = FileContent;
      }

      // Everything below rebuilds the list from scratch; counters are reset so they do not add up
      // across reloads.
      gl_TxtFile.Clear();
      gl_DisabledCount = 0;
      gl_DisplayedDisabledCount = 0;
      gl_EnabledCount = 0;
      gl_DisplayedEnabledCount = 0;

      List<Teilnehmer> myTeilnehmer = new List<Teilnehmer>();

      try
      {
        string Zeile = "";
        int i = 0;
        // Second read, line by line. If the file is missing, this throws into the catch below and
        // no rows are added.
        StreamReader file = new StreamReader(gl_DisabledDevicesPath + "\\" + gl_Host + ".txt",Encoding.Default);
        while (file.Peek() != -1)
        {
          Zeile = file.ReadLine();
          // gls has no entry for "||Deaktiviert", so the suffix stays as written in either
          // language.
          if (Zeile.EndsWith("||Error"))
            Zeile = Zeile.Replace("||Error", gls("||Deaktiviert"));

          gl_TxtFile.Add(Zeile);
         
          // The first line supplies the user text box instead of a device row, though it still
          // goes into gl_TxtFile.
          if (i == 0)
          {
            TextBoxComputer.Text = gl_Host;
            TextBoxUser.Text = Zeile;//USBSecure computer für Service USBSecure --- bzw. Host von Session Blocker
            // Keeps only the last nine characters of the line. "\loggedoff" alone is ten
            // characters, so the Substring cannot go negative; for example "...\loggedoff" becomes
            // "loggedoff".
            if (Zeile.ToLower().Contains("\\loggedoff"))//nachträgliche Bearbeitung des Usernamens, falls Content von Logoff
            {
              TextBoxUser.Text = TextBoxUser.Text.Substring(Zeile.Length - 9);//ohne .txt
            }
          }
          i++;
        }
        file.Close();

        // The filter matches whole raw lines, case-insensitively. If only "Only USB" is checked,
        // TextFilter is "", so any line containing "usb" anywhere passes. If only text is entered,
        // OnlyUSBfilter is "" and only the text counts. If both are set, both substrings must
        // appear. If neither is set, every line passes.
        bool UseFilter = true;
        string OnlyUSBfilter = "USB";
        string TextFilter = ComboBoxFilter.Text.ToLower();
        if (CheckBoxOnlyUsb.IsChecked == false)
        {
          OnlyUSBfilter = "";
          UseFilter = false;
        }
        if (TextFilter.Length > 0)
          UseFilter = true;

        //zuerst Deaktivierte:
        foreach (string MyLine in gl_TxtFile)
        {
          // Fields after splitting on "||": [0] status code, [1] instance path, [2] name, [4]
          // class, [5] vendor, [6] service. A matching line with fewer than seven fields throws.
          // The catch below ends the read, and only the rows added so far are shown.
          string[] MyLineSplitArray = MyLine.Split(new string[] { "||" }, StringSplitOptions.None);
          string ColorLine = "#aadd695A";//= gray
          // Three passes over the same lines put code 22 rows first, then 21, then 0, which is the
          // display order until a header sort is applied.
          if (MyLineSplitArray[0] == "22")
          {//22  deactivated
            string MyStatus = gls("Deaktiviert");

            //nur Overall
            if (UseFilter == true)
            {
              if (MyLine.ToLower().Contains(OnlyUSBfilter.ToLower()) && MyLine.ToLower().Contains(TextFilter))
              {
                myTeilnehmer.Add(new Teilnehmer()
                {
                  Status = MyStatus,
                  Class = MyLineSplitArray[4],
                  Name = MyLineSplitArray[2],
                  VidPid = MyLineSplitArray[1],
                  Service = MyLineSplitArray[6],
                  Vendor = MyLineSplitArray[5],
                  Color = ColorLine
                });
                gl_DisplayedCount++;
                gl_DisplayedDisabledCount++;
              }
            }
            else
            {
              myTeilnehmer.Add(new Teilnehmer()
              {
                Status = MyStatus,
                Class = MyLineSplitArray[4],
                Name = MyLineSplitArray[2],
                VidPid = MyLineSplitArray[1],
                Service = MyLineSplitArray[6],
                Vendor = MyLineSplitArray[5],
                Color = ColorLine
              });
              gl_DisplayedCount++;
              gl_DisplayedDisabledCount++;
            }
            gl_DisabledCount++;
          }
        }

        //zweitens Unknown 
        foreach (string MyLine in gl_TxtFile)
        {
          string[] MyLineSplitArray = MyLine.Split(new string[] { "||" }, StringSplitOptions.None);
          string ColorLine = "#FFF1EA86";//= Yellow
          // Code 21 rows get the untranslated status "Unknown". They add to gl_DisabledCount but
          // not to gl_DisplayedDisabledCount, so the "Disabled" figure in LabelCount covers code
          // 22 only.
          if (MyLineSplitArray[0] == "21")
          {//21 Unknown
            string MyStatus = "Unknown";

            //nur Overall
            if (UseFilter == true)
            {
              if (MyLine.ToLower().Contains(OnlyUSBfilter.ToLower()) && MyLine.ToLower().Contains(TextFilter))
              {
                myTeilnehmer.Add(new Teilnehmer()
                {
                  Status = MyStatus,
                  Class = MyLineSplitArray[4],
                  Name = MyLineSplitArray[2],
                  VidPid = MyLineSplitArray[1],
                  Service = MyLineSplitArray[6],
                  Vendor = MyLineSplitArray[5],
                  Color = ColorLine
                });
                gl_DisplayedCount++;
              }
            }
            else
            {
              myTeilnehmer.Add(new Teilnehmer()
              {
                Status = MyStatus,
                Class = MyLineSplitArray[4],
                Name = MyLineSplitArray[2],
                VidPid = MyLineSplitArray[1],
                Service = MyLineSplitArray[6],
                Vendor = MyLineSplitArray[5],
                Color = ColorLine
              });
              gl_DisplayedCount++;
            }
            gl_DisabledCount++;
          }
        }

        //drittens aktivierte:
        foreach (string MyLine in gl_TxtFile)
        {
          string[] MyLineSplitArray = MyLine.Split(new string[] { "||" }, StringSplitOptions.None);
          string ColorLine = "LIGHTGREEN";//= Green
          // Code 0 rows are shown with status "OK" and counted as enabled.
          if (MyLineSplitArray[0] == "0")
          {//0 enabled
            //nur USB
            if (UseFilter == true)
            {
              if (MyLine.ToLower().Contains(OnlyUSBfilter.ToLower()) && MyLine.ToLower().Contains(TextFilter))
              {
                logg(MyLine.ToLower() + "---" + OnlyUSBfilter.ToLower());
                myTeilnehmer.Add(new Teilnehmer()
                {
                  Status = "OK",
                  Class = MyLineSplitArray[4],
                  Name = MyLineSplitArray[2],
                  VidPid = MyLineSplitArray[1],
                  Service = MyLineSplitArray[6],
                  Vendor = MyLineSplitArray[5],
                  Color = ColorLine
                });
                gl_DisplayedCount++;
                gl_DisplayedEnabledCount++;
              }
            }
            else
            {
              myTeilnehmer.Add(new Teilnehmer()
              {
                Status = "OK",
                Class = MyLineSplitArray[4],
                Name = MyLineSplitArray[2],
                VidPid = MyLineSplitArray[1],
                Service = MyLineSplitArray[6],
                Vendor = MyLineSplitArray[5],
                Color = ColorLine
              });
              gl_DisplayedCount++;
              gl_DisplayedEnabledCount++;
            }
            gl_EnabledCount++;
          }
        }
      }
      catch (Exception exc)
      {
        logg(exc.Message);
      }

      // The selection is read before ItemsSource is replaced, because the new list holds new
      // objects. On timer reloads the same device is found again by VidPid; if it has gone, Find
      // returns null and nothing stays selected.
      Teilnehmer MyDevice = ListViewObjects.SelectedItem as Teilnehmer;
      ListViewObjects.ItemsSource = myTeilnehmer;
      if ((gl_RefreshSource == "FromTimer") && (MyDevice != null))
        ListViewObjects.SelectedItem = myTeilnehmer.Find(t => t.VidPid == MyDevice.VidPid);

      //Falls nach Filterung neu eingelesen wurde dan zurück an den Anfang scrollen
      if ((gl_RefreshSource == "FromFilter")&&(ListViewObjects.Items.Count>0))
        ListViewObjects.ScrollIntoView(ListViewObjects.Items[0]);

      DisplayCount();
      // Ends the suppression set by the timer or the refresh icon before this call.
      SelectionChangeDontFire = false;
    }

    private void DisplayCount()
    {
      // In English this reads, for example, "5 device(s)  |  Enabled: 3  |  Disabled: 2", using
      // only the counts of displayed rows.
      this.LabelCount.Content = gl_DisplayedCount.ToString() + gls(" Gerät(e)") + "  |  " + gls("Aktiviert: ") + gl_DisplayedEnabledCount.ToString() + "  |  " + gls("Deaktiviert: ") + gl_DisplayedDisabledCount.ToString();
    }

    /// <summary>
    /// Keys are German UI strings. Each if tests for an exact match, including spaces and
    /// punctuation (" Gerät(e)" has a leading space), and the first match returns. A key without an
    /// entry comes back unchanged.
    /// </summary>
    public string gls(string ToTranslate) //returns a string in the selected language
    {
      string MyText = ToTranslate;

      if (gl_Language == "german")
      {//tranlate german to german
        return ToTranslate;
      }

      if (ToTranslate == "Geräteinformationen werden ermittelt. Der Vorgang kann bis zu 30 Sekunden dauern...")
      {
        MyText = "Retrieving device information. This can take up to 30 seconds...";
        return MyText;
      }

      if (ToTranslate == "Deaktiviert")
      {
        MyText = "Disabled";
        return MyText;
      }

      if (ToTranslate == "USBSecure Geräte")
      {
        MyText = "USBSecure Devices";
        return MyText;
      }

      if (ToTranslate == "Klasse")
      {
        MyText = "Class";
        return MyText;
      }

      if (ToTranslate == "Hersteller")
      {
        MyText = "Vendor";
        return MyText;
      }

      if (ToTranslate == "In Zwischenablage")
      {
        MyText = "Copy to Clipboard";
        return MyText;
      }
      
      if (ToTranslate == "' in Zwischenablage kopiert")
      {
        MyText = "' has been copied to clipboard";
        return MyText;
      }

      if (ToTranslate == "Aktualisieren")
      {
        MyText = "Refresh";
        return MyText;
      }

      if (ToTranslate == " hat keine Gerätedaten geliefert.")
      {
        MyText = " has not provided device data.";
        return MyText;
      }
      
      if (ToTranslate == "Erneut versuchen")
      {
        MyText = "Try again";
        return MyText;
      }

      if (ToTranslate == "Nur USB-Geräte anzeigen")
      {
        MyText = "Show USB devices only";
        return MyText;
      }

      if (ToTranslate == " Gerät(e)")
      {
        MyText = " device(s)";
        return MyText;
      }

      if (ToTranslate == "Aktiviert: ")
      {
        MyText = "Enabled: ";
        return MyText;
      }

      if (ToTranslate == "Deaktiviert: ")
      {
        MyText = "Disabled: ";
        return MyText;
      }

      if (ToTranslate == "Dienst")
      {
        MyText = "Service";
        return MyText;
      }

      if (ToTranslate == "Gerät in Zwischenablage kopieren")
      {
        MyText = "Copy device to clipboard";
        return MyText;
      }
      
      if (ToTranslate == "Zeile in Zwischenablage kopieren")
      {
        MyText = "Copy complete line to clipboard";
        return MyText;
      }
      
      if (ToTranslate == "Zeile in Zwischenablage kopiert")
      {
        MyText = "Copied line to clipboard";
        return MyText;
      }

      if (ToTranslate == "Eigenschaften")
      {
        MyText = "Properties";
        return MyText;
      }

      if (ToTranslate == "Schließen")
      {
        MyText = "Close";
        return MyText;
      }
      
      if (ToTranslate == "Deaktiviert")
      {
        MyText = "Disabled";
        return MyText;
      }
      
      if (ToTranslate == "Geräteinstanzpfad")
      {
        MyText = "Device instance path";
        return MyText;
      }

      if (ToTranslate == "Klasse")
      {
        MyText = "Class";
        return MyText;
      }

      if (ToTranslate == "Hersteller")
      {
        MyText = "Vendor";
        return MyText;
      }
      
      if (ToTranslate == "Dienst")
      {
        MyText = "Service";
        return MyText;
      }
      
      if (ToTranslate == "")
      {
        MyText = "";
        return MyText;
      }
      
      if (ToTranslate == "")
      {
        MyText = "";
        return MyText;
      }
      
      if (ToTranslate == "")
      {
        MyText = "";
        return MyText;
      }
      if (ToTranslate == " ")
      {
        MyText = "";
        return MyText;
      }

      return MyText;
    }//end gls(string ToTranslate)

    private void SortClickListViewObjects(object sender, RoutedEventArgs e)
    {
      // Each header's Tag holds the Teilnehmer property name to sort by.
      GridViewColumnHeader column = (sender as GridViewColumnHeader);
      string MySortedBy = column.Tag as string;
      // Only one column sorts at a time, so the previous arrow and SortDescription are removed
      // first.
      if (_CurSortCol != null)
      {
        AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
        ListViewObjects.Items.SortDescriptions.Clear();
      }

      // Clicking the same column while it is ascending switches it to descending; any other click
      // sorts ascending. Clicking Class three times gives ascending, descending, ascending.
      ListSortDirection newDir = ListSortDirection.Ascending;
      if (_CurSortCol == column && _CurAdorner.Direction == newDir)
        newDir = ListSortDirection.Descending;

      _CurSortCol = column;
      _CurAdorner = new SortAdorner(_CurSortCol, newDir);
      AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner);
      ListViewObjects.Items.SortDescriptions.Add(new SortDescription(MySortedBy, newDir));
    }// end Sort ListView

    private void msg(string toshow)
    {
      MessageBox.Show(toshow);
    }

//*************************************
    private void dispatcherTimer1_Tick(object sender, EventArgs e)
    {
      // Runs about once a second. The check uses equality, so the timeout can only fire on the
      // tick that reaches 45, and only if the waiting text is visible on that tick.
      gl_TimeoutCounter++;
      if ((gl_TimeoutCounter == 45)&&(TextBoxWaiting.IsVisible))
      {
        TextBoxWaiting.Text = gl_Host + gls(" hat keine Gerätedaten geliefert."); ;
        TextBoxWaiting.Foreground = System.Windows.Media.Brushes.Red;
        TextBlockTryAgain.Visibility = System.Windows.Visibility.Visible;
        TextBlockPing.Visibility = System.Windows.Visibility.Hidden;
        gl_Timeout = true;
      }

      //Bei Auswahl eines Eintrages wird die Selektierung nach 12 sec., falls kein erneutes Klicken stattgefunden hat durch -1 aufgehoben
      if (gl_SelectionChangedCounter >0)
      {
        // The counter is decremented first and then reset to 12 while the dialog is open, so it
        // cannot reach 0 during the dialog. A selection of one row is cleared when it does reach
        // 0.
        gl_SelectionChangedCounter--;
        if (gl_DeviceDialogOpened)//wenn der DevicePropertiesDialog gerade offen ist selektion nicht zurücksetzen
          gl_SelectionChangedCounter = 12;
        if ((gl_SelectionChangedCounter == 0)&&(ListViewObjects.SelectedItems.Count==1))
          ListViewObjects.SelectedIndex = -1;
      }

      // Once the counter is past 1, the info text is hidden and the selection is cleared on the
      // same tick.
      if (gl_3SecCounter > 1)
      {//Message in TextBoxInfo ausblenden und deselct nach 3secs
        if (TextBoxInfo.Visibility == System.Windows.Visibility.Visible)
        {
          TextBoxInfo.Visibility = System.Windows.Visibility.Hidden;
          ListViewObjects.SelectedIndex = -1;
        }
      }
      else//Content of TextBoxInfo für 3sec. sichtbar machen
      {
        gl_3SecCounter++;
        TextBoxInfo.Visibility = System.Windows.Visibility.Visible;
      }


      //Refresh of Datagrid every 5seconds 
      gl_5SecCounter++;
      // The counter runs 1, 2, 3, 4, and the reload happens on the fourth tick before it returns
      // to 0.
      if (gl_5SecCounter > 3)
      {
        gl_5SecCounter = 0;
        gl_aktuell_markiertes_element = ListViewObjects.SelectedIndex;
        SelectionChangeDontFire = true;

        // Timer reloads return early when the content is unchanged, so an idle list is not rebuilt
        // every four seconds.
        gl_RefreshSource = "FromTimer";
        if (gl_Timeout == false)
          ReadDevices();

        SelectionChangeDontFire = false;
      }

      //Start Script:  Get Local Devices (it is being triggered every second and will be irgnored on local during one second on remote computers)
      if (gl_Timeout == false)
      {
        // The request file is recreated on any tick where it is missing, so whatever removes it
        // gets a new one within about a second until a timeout stops this.
        string GetDevicesFlagPath = gl_DisabledDevicesPath + "\\" + gl_Host + "-GetDevices.flag";
        try
        {
          if (!File.Exists(GetDevicesFlagPath)) // create empty file
          {
            StreamWriter file = new StreamWriter(GetDevicesFlagPath, false, Encoding.Default);
            file.WriteLine(" ");
            file.Close();
          }
        }
        catch (Exception) { }
      }

      //Helligkeit Clear-Symbol:
      if (ComboBoxFilter.Text.Length > 0)
      {
        ImageX.Visibility = Visibility.Visible;
        ComboBoxFilter.Background = Brushes.LightYellow;
      }
      else
      {
        ImageX.Visibility = Visibility.Hidden;
        ComboBoxFilter.Background = Brushes.Transparent;
      }


    }//end dispatcherTimer1_Tick

    private void dispatcherTimer100_Tick(object sender, EventArgs e)
    {
    }//end dispatcherTimer100_Tick


    private void ListViewObjects_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Double-clicks on scrollbar parts, column headers or empty scroll area are ignored by
      // comparing the full type name under the mouse. Anywhere else copies the instance path.
      if (e.MouseDevice.DirectlyOver.GetType().ToString() == "System.Windows.Controls.Primitives.Thumb") return;
      if (e.MouseDevice.DirectlyOver.GetType().ToString() == "System.Windows.Controls.Primitives.RepeatButton") return;
      if (e.MouseDevice.DirectlyOver.GetType().ToString() == "System.Windows.Controls.GridViewColumnHeader") return;
      if (e.MouseDevice.DirectlyOver.GetType().ToString() == "System.Windows.Controls.ScrollViewer") return;

      CopyToClipboard();
    }//end ListViewObjects_MouseDoubleClick

    private void CopyToClipboard()
    {
      if (ListViewObjects.SelectedItems.Count > 0)
      {
        // Only the first selected row is used. The confirmation is shown only if the clipboard
        // call succeeds, and setting gl_3SecCounter to 0 lets the timer show the text and then
        // hide it.
        Teilnehmer MyDevice = (Teilnehmer)ListViewObjects.SelectedItems[0];
        if (!put_in_clipboard(MyDevice.VidPid)) return;
        TextBoxInfo.Visibility = System.Windows.Visibility.Visible;
        TextBoxInfo.Text = "'" + MyDevice.VidPid + gls("' in Zwischenablage kopiert");
        gl_3SecCounter = 0;
      }
    } //end CopyToClipboard
        
    private void CopyLineToClipboard()
    {
      if (ListViewObjects.SelectedItems.Count > 0)
      {
        Teilnehmer MyDevice = (Teilnehmer)ListViewObjects.SelectedItems[0];
        // Builds Status;Class;Name;VidPid;Vendor;Service;User;Computer from the row and the two
        // header boxes.
        if (!put_in_clipboard(MyDevice.Status + ";" + MyDevice.Class + ";" + MyDevice.Name + ";" + MyDevice.VidPid + ";" + MyDevice.Vendor + ";" + MyDevice.Service + ";" + TextBoxUser.Text + ";" + TextBoxComputer.Text)) return;
        TextBoxInfo.Visibility = System.Windows.Visibility.Visible;
        TextBoxInfo.Text = gls("Zeile in Zwischenablage kopiert");
        gl_3SecCounter = 0;
      }
    } //end CopyLineToClipboard

    public bool put_in_clipboard(string text)
    {
      // Clipboard.SetDataObject throws while another process holds the clipboard. This tries ten
      // times with a 10 ms pause, blocking the UI thread for up to about 100 ms, and returns false
      // if every try fails.
      for (int i = 0; i < 10; i++)
      {
        try
        {
          System.Windows.Clipboard.SetDataObject(text);
          return true;
        }
        catch (Exception) { }
        Thread.Sleep(10);
      }
      return false;
    }//end put_in_clipboard

    private void ButtonCopy_Click(object sender, RoutedEventArgs e)
    {
      CopyToClipboard();
    }

    private void ListViewObjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Stores the new index unless a reload is in progress.
      if (!SelectionChangeDontFire) 
        gl_aktuell_markiertes_element = ListViewObjects.SelectedIndex;

      //wird das datagridview verlassen wir die Selektierung nach 12 sec*10 ausgeführt damit man im Devicemanager drag & Drop ausführen kann
      if ((ListViewObjects.SelectedItems.Count==1)&&(gl_SelectionChangedCounter ==0))
        gl_SelectionChangedCounter = 12;


      //ButtonCopy button state
      if (ListViewObjects.SelectedItems.Count > 0)
        ButtonCopy.IsEnabled = true;
      else
        ButtonCopy.IsEnabled = false;

    }//end ListViewObjects_SelectionChanged

    private void ComboBoxFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // A filter change forces a rebuild even if the file content is unchanged.
      gl_RefreshSource = "FromFilter";
      ReadDevices();
    }//end ComboBoxFilter_SelectionChanged

    private void ComboBoxFilter_KeyUp(object sender, KeyEventArgs e)
    {
      // Any key release in the filter box reloads, including arrows and modifier keys.
      gl_RefreshSource = "FromFilter";
      ReadDevices();
    }//end ComboBoxFilter_KeyUp

    private void ImageRefresh_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {
      this.Cursor = System.Windows.Input.Cursors.Hand;
    }

    private void ImageRefresh_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
      this.Cursor = System.Windows.Input.Cursors.Arrow;
    }



    private void ImageRefresh_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Forces a rebuild, scrolls to the top and drops the header sort, so rows return to file
      // order. ReadDevices clears SelectionChangeDontFire at its end.
      gl_RefreshSource = "FromFilter";
      SelectionChangeDontFire = true;

      if (ListViewObjects.Items.Count > 0)
        ListViewObjects.ScrollIntoView(ListViewObjects.Items[0]);

      ListViewObjects.Items.SortDescriptions.Clear();
      ReadDevices();
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
      try
      {
        // Both deletes are wrapped separately, so a failure on one still lets the other run.
        // File.Delete does not throw for a file that does not exist.
        File.Delete(gl_DisabledDevicesPath + "\\" + gl_Host + ".txt");
      }
      catch (Exception) { }

      try
      {
        File.Delete(gl_DisabledDevicesPath + "\\" + gl_Host + "-GetDevices.flag");
      }
      catch (Exception) { }
    }

    public void logg(string logtext)
    {
    }//end log

    private void ImageX_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {
      this.Cursor = System.Windows.Input.Cursors.Hand;
    }

    private void ImageX_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
      this.Cursor = System.Windows.Input.Cursors.Arrow;
    }

    private void ImageX_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Clears the filter and rebuilds at once, instead of waiting for the timer to hide the icon.
      ImageX.Visibility = Visibility.Hidden;
      ComboBoxFilter.Text = "";
      gl_RefreshSource = "FromFilter";
      ReadDevices();
    }

    private void ComboBoxFilter_GotFocus(object sender, RoutedEventArgs e)
    {
    }

    private void CheckBoxOnlyUsb_Click(object sender, RoutedEventArgs e)
    {
      gl_RefreshSource = "FromFilter";
      // The header sort is dropped along with the reload, so rows return to file order.
      ListViewObjects.Items.SortDescriptions.Clear();
      ReadDevices();
    }

    private void TextBlockTryAgain_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {
      this.Cursor = System.Windows.Input.Cursors.Hand;
    }

    private void TextBlockTryAgain_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
      this.Cursor = System.Windows.Input.Cursors.Arrow;
    }
    
    private void TextBlockTryAgain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Resets the timeout state and reloads immediately. The waiting text is shown again after
      // the read and stays until a later timer reload finds the file and hides it.
      gl_Timeout = false;
      gl_TimeoutCounter = 0;
      gl_RefreshSource = "FromTimer";
      ReadDevices();
      TextBoxWaiting.Text = gls("Geräteinformationen werden ermittelt. Der Vorgang kann bis zu 30 Sekunden dauern...");
      TextBoxWaiting.Foreground = System.Windows.Media.Brushes.Black;
      TextBoxWaiting.Visibility = Visibility.Visible;
      TextBlockPing.Visibility = Visibility.Visible;
      TextBlockTryAgain.Visibility = System.Windows.Visibility.Hidden;
    }

    private void PingHost(string MyHost)
    {
      // "-t" keeps ping running until its console window is closed.
      StartProcess_WithWindow("ping.exe", "-t " + MyHost, false);
    }

    public void StartProcess_WithWindow(string befehl, string argumente, bool wait)
    {// Entweder Fenster minimieren oder warten, damit die setup.exe überhaupt richtig starten kann.
      try
      {
        Process prcsStartProcess_WithWindow = new Process();
        ProcessStartInfo infoStartProcess_WithWindow = new ProcessStartInfo();
        prcsStartProcess_WithWindow.StartInfo = infoStartProcess_WithWindow;
        // UseShellExecute is false and CreateNoWindow is false, so a console program gets its own
        // visible window. Start errors are shown in a message box. Close only frees the Process
        // handle and does not end the program.
        infoStartProcess_WithWindow.CreateNoWindow = false;
        infoStartProcess_WithWindow.UseShellExecute = false;
        infoStartProcess_WithWindow.FileName = befehl;
        infoStartProcess_WithWindow.WindowStyle = ProcessWindowStyle.Normal;
        infoStartProcess_WithWindow.Arguments = argumente;
        prcsStartProcess_WithWindow.Start();
        if (wait == true)
        {
          prcsStartProcess_WithWindow.WaitForExit();
        }
        prcsStartProcess_WithWindow.Close();
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message);
      }
    }//end StartProcess

    private void TextBlockPing_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      PingHost(TextBoxComputer.Text);
    }

    private void ListViewObjects_DragLeave(object sender, System.Windows.DragEventArgs e)
    {
      // Starts a Move drag whose data object holds the literal string "Name".
      ListView lv = (ListView)sender;
      DataObject MyDataObject = new DataObject();
      MyDataObject.SetData("Name");
      DragDrop.DoDragDrop(lv, MyDataObject, DragDropEffects.Move);

    }//end ListViewObjects_DragLeave

    protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
    {
      //setup text for drag and drop
      base.OnMouseMove(e);

      // Runs on every mouse move while the left button is down, anywhere in the window.
      if (e.LeftButton == MouseButtonState.Pressed)
      {
        string MyContent = "";
        if (ListViewObjects.SelectedItems.Count > 0)
        {
          Teilnehmer MyDevice = (Teilnehmer)ListViewObjects.SelectedItems[0];
          MyContent = MyDevice.Status + ";" + MyDevice.Class + ";" + MyDevice.Name + ";" + MyDevice.VidPid + ";" + MyDevice.Vendor + ";" + MyDevice.Service + ";" + TextBoxUser.Text + ";" + TextBoxComputer.Text;
        }

        //write file for external drag-drop
        try
        {
          // Overwrites %LOCALAPPDATA%\temp\USBSecure_DragDropContent.txt with the semicolon line
          // of the first selected row, or an empty line if none is selected, so other programs can
          // read it.
          StreamWriter dragDropFile = new StreamWriter(System.Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\temp\\USBSecure_DragDropContent.txt", false, Encoding.Default);
          dragDropFile.WriteLine(MyContent);
          dragDropFile.Close();
        }
        catch (Exception) { };


        //drag and drop in Devicemanger (class USBSecureListView: ListBox does not work there)
        if (ListViewObjects.SelectedItems.Count > 0)
        {
          Teilnehmer MyDevice = (Teilnehmer)ListViewObjects.SelectedItems[0];
          string MyDragText;
          // The dragged text is the instance path, three spaces, "# " and the name. DoDragDrop
          // blocks until the drop ends.
          MyDragText = MyDevice.VidPid + "   # " + MyDevice.Name;

          DragDrop.DoDragDrop(this, MyDragText, DragDropEffects.Copy);
        }
      }
    }

    private void OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
    }

    private void ImageExport_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {
      this.Cursor = System.Windows.Input.Cursors.Hand;
    }

    private void ImageExport_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
      this.Cursor = System.Windows.Input.Cursors.Arrow;
    }

    private void ImageExport_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      //show export in notepad
      try
      {
        StreamWriter exportFile = new StreamWriter(System.Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\temp\\USBSecure-Devices_Export.txt", false, Encoding.Default);
        // Iterates ListViewObjects.Items, so only the filtered rows are exported, in their current
        // sort order, as comma-separated lines.
        foreach (Teilnehmer MyDevice in ListViewObjects.Items)
        {
          exportFile.WriteLine(MyDevice.Name + "," + MyDevice.VidPid + "," + MyDevice.Class + "," + MyDevice.Vendor + "," + MyDevice.Service + "," + MyDevice.Status);
        }
        exportFile.Close();
      }
      catch (Exception) { }

      string MyExportFile = "\"" + System.Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\temp\\USBSecure-Devices_Export.txt\"";
      // cmd waits for Notepad to close and then deletes the temporary file; the quotes keep paths
      // with spaces intact.
      StartProcess("cmd.exe", "/c notepad.exe " + MyExportFile + " & del /F /Q " + MyExportFile, false);

    }

    /// <summary>
    /// Unlike StartProcess_WithWindow, this has no exception handling, so a failed Start throws to
    /// the caller. CreateNoWindow hides a console window, which here is the cmd.exe window.
    /// </summary>
    public void StartProcess(string befehl, string argumente, bool wait)
    {//------Parameter-----
      //befehl        Auszuführendes Programm oder Datei (inklusive Pfad)
      //argumente     Programm-Parameter, falls nötig
      //wait          GUI-Fenster wartet, bis dieser Prozess fertig ist, wenn true. False = keinen Warte-Modus.
      //--------------------- 

      Process prcsStartProcess = new Process();
      ProcessStartInfo infoStartProcess = new ProcessStartInfo();
      prcsStartProcess.StartInfo = infoStartProcess;
      infoStartProcess.CreateNoWindow = true;
      infoStartProcess.UseShellExecute = false;
      infoStartProcess.FileName = befehl;
      infoStartProcess.WindowStyle = ProcessWindowStyle.Normal;
      infoStartProcess.Arguments = argumente;
      prcsStartProcess.Start();

      if (wait == true)
      {
        prcsStartProcess.WaitForExit();
      }
      prcsStartProcess.Close();
    }//end StartProcess

    private void ListViewObjects_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      // With Ctrl held, the wheel changes the list's font size instead of scrolling, because the
      // event is marked handled.
      if (gl_CtrlIsPressed)
      {
        e.Handled = true;
        if (e.Delta > 0)
        {
          IncreaseFontSize();
        }
        if (e.Delta < 0)
        {
          DecreaseFontSize();
        }
      }
    }

    private void IncreaseFontSize()
    {
      // Sizes follow the ladder 6, 7, 8, 9, 10, 12, 13, 14, 16, 20. Checks run from largest to
      // smallest so each call moves only one step: at 12, the tests for 16, 14 and 13 fail, then
      // 12 becomes 13, and no later test matches 13. A size off the ladder, such as 11, stays as
      // it is.
      if (ListViewObjects.FontSize == 16) { ListViewObjects.FontSize = 20; }
      if (ListViewObjects.FontSize == 14) { ListViewObjects.FontSize = 16; }
      if (ListViewObjects.FontSize == 13) { ListViewObjects.FontSize = 14; }
      if (ListViewObjects.FontSize == 12) { ListViewObjects.FontSize = 13; }
      if (ListViewObjects.FontSize == 10) { ListViewObjects.FontSize = 12; }
      if (ListViewObjects.FontSize == 9) { ListViewObjects.FontSize = 10; }
      if (ListViewObjects.FontSize == 8) { ListViewObjects.FontSize = 9; }
      if (ListViewObjects.FontSize == 7) { ListViewObjects.FontSize = 8; }
      if (ListViewObjects.FontSize == 6) { ListViewObjects.FontSize = 7; }
    }

    private void DecreaseFontSize()
    {//verkleinern
      // Same ladder checked from smallest to largest, so a size lowered by one test is not lowered
      // again by a later one; 20 → 16 is the largest step.
      if (ListViewObjects.FontSize == 7) { ListViewObjects.FontSize = 6; }
      if (ListViewObjects.FontSize == 8) { ListViewObjects.FontSize = 7; }
      if (ListViewObjects.FontSize == 9) { ListViewObjects.FontSize = 8; }
      if (ListViewObjects.FontSize == 10) { ListViewObjects.FontSize = 9; }
      if (ListViewObjects.FontSize == 12) { ListViewObjects.FontSize = 10; }
      if (ListViewObjects.FontSize == 13) { ListViewObjects.FontSize = 12; }
      if (ListViewObjects.FontSize == 14) { ListViewObjects.FontSize = 13; }
      if (ListViewObjects.FontSize == 16) { ListViewObjects.FontSize = 14; }
      if (ListViewObjects.FontSize == 20) { ListViewObjects.FontSize = 16; }
    }

    private void Window_KeyDown(object sender, KeyEventArgs e)
    {
      // Only Ctrl presses set the flag.
      if ((e.Key == Key.LeftCtrl) || (e.Key == Key.RightCtrl))
        gl_CtrlIsPressed = true;

    }

    private void Window_KeyUp(object sender, KeyEventArgs e)
    {
      // Releasing any key clears the flag, so letting go of another key while Ctrl is still held
      // turns zoom off until Ctrl is pressed again.
      gl_CtrlIsPressed = false;
    }

  }//class
}
