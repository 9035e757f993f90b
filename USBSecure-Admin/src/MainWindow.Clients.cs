/*
 * Drives the client inventory view of the main window: it filters, displays, exports and zooms the
 * inventory list and runs its context-menu commands, and it also handles drag-and-drop for
 * enabling a USB device temporarily and the first-start tip bubbles. Inventory rows come from
 * gl_Inventory and pass through DisplayInventory, which applies the gl_ClientsFilter text and
 * binds a fresh list to ListViewObjects. Every context-menu item built by CreateContextMenu goes
 * to the same click handler, which picks the action by the item's Name. State shared between
 * handlers lives in gl_ fields: the filter text and flag, the Ctrl-key flag used for wheel
 * zooming, the host and user picked for device queries, and the values handed to the
 * temporary-device dialog. The tip bubbles are meant to go in order: ShowBubble1, then ShowBubble2
 * when bubble 1's text is clicked, with ShowBubble3 reusing bubble 2's image and close button.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Interop;


namespace USBSecureAdmin
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        private void LabelConfiguration_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowConfiguration();
        }

        /// <summary>
        /// Switching back to the configuration view re-enables the Search and Open-copy menu items,
        /// which the clients view turns off.
        /// </summary>
        private void ImageHome_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MenuItemSearch.IsEnabled = true;
            MenuItemOpenCopy.IsEnabled = true;
            ShowConfiguration();
            
        }

        /// <summary>
        /// The clients view turns off Search and Open-copy before showing the inventory, so those
        /// commands are only available on the configuration view.
        /// </summary>
        private void ImageClients_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MenuItemSearch.IsEnabled = false;
            MenuItemOpenCopy.IsEnabled = false;
            ShowInventory();
        }

        private void ImageDevices_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UsbSecureDevicesDialog();
        }

        private void LabelDevices_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UsbSecureDevicesDialog();
        }

        /// <summary>
        /// Every keystroke stores the text as the filter and rebuilds the whole list at once.
        /// </summary>
        private void TextBoxSearchClients_TextChanged(object sender, TextChangedEventArgs e)
        {
            gl_ClientsFilter = TextBoxSearchClients.Text;

            // Non-empty text turns filtering on and shows the clear icon. Empty text only turns
            // filtering off and leaves the icon as it is; ImageXClients_MouseLeftButtonDown is
            // what hides it.
            if (TextBoxSearchClients.Text != "")
            {
                gl_ClientsFilterOn = true;
                ImageXClients.Visibility = Visibility.Visible;
            }
            else
            {
                gl_ClientsFilterOn = false;
            }

            // Sorting is cleared before the rebuild, so the new list appears in the order of
            // gl_Inventory rather than in a column sort from earlier.
            ListViewObjects.Items.SortDescriptions.Clear();
            DisplayInventory();



        }

        /// <summary>
        /// Rebuilds ListViewObjects from gl_Inventory on each call. With no filter, every entry is
        /// copied. With a filter, an entry is copied only if Computer, User, IP, Version or Date
        /// contains the filter text, ignoring case. Color is copied but never compared. The number
        /// of matches goes to the status line.
        /// </summary>
        private void DisplayInventory()
        {
            int MyCount = 0;
            // The old binding is dropped first, and a new list is assigned at the end, so the view
            // never shows a half-built list.
            ListViewObjects.ItemsSource = null;
            List<Teilnehmer> MyFilteredInventory = new List<Teilnehmer>();

            foreach (Teilnehmer TN in gl_Inventory)
            {
                if (gl_ClientsFilterOn == false)
                {
                    // The rows are new Teilnehmer copies, so changes to a displayed row do not
                    // touch the gl_Inventory entry.
                    MyFilteredInventory.Add(new Teilnehmer { Computer = TN.Computer, User = TN.User, IP = TN.IP, Version = TN.Version, Date = TN.Date, Color = TN.Color});
                    MyCount++;
                }
                else
                {
                    // Both sides are lowercased before Contains. For example, filter "pc0" matches
                    // Computer "PC01" and also Date "…pc0…", but not an entry where only Color
                    // matches. Every field compared here must be non-null.
                    if (TN.Computer.ToLower().Contains(gl_ClientsFilter.ToLower()) || TN.User.ToLower().Contains(gl_ClientsFilter.ToLower()) || TN.IP.ToLower().Contains(gl_ClientsFilter.ToLower()) || TN.Version.ToLower().Contains(gl_ClientsFilter.ToLower()) || TN.Date.ToLower().Contains(gl_ClientsFilter.ToLower()))
                    {
                        MyFilteredInventory.Add(new Teilnehmer { Computer = TN.Computer, User = TN.User, IP = TN.IP, Version = TN.Version, Date = TN.Date, Color = TN.Color});
                        MyCount++;
                    }
                }
            }

            // Add an empty line if exactly two items are in the list
            if (MyCount == 2)
            {
                // This padding row is added after counting, so it is not included in MyCount. It
                // has empty fields, no IP, and a transparent color.
                MyFilteredInventory.Add(new Teilnehmer { Computer = "", User = "", Version = "", Date = "", Color = "Transparent" });
            }

            ListViewObjects.ItemsSource = MyFilteredInventory;




            // The count passed here is the number of real matches, without the padding row.
            ShowStatuslineClients(MyCount);

            

        }
        /// <summary>
        /// Attaches a fresh context menu to ListViewObjects. Headers are localized through GLS, but
        /// each item's Name is the fixed key that ListViewObjectsContextMenuItem_Click compares
        /// against, so a renamed item would stop working.
        /// </summary>
        private void CreateContextMenu()
        {
            ContextMenu MyContextMenu = new ContextMenu();
            ListViewObjects.ContextMenu = MyContextMenu;

            MenuItem MyMenuItemDevices = new MenuItem();
            MyMenuItemDevices.Header = GLS("Devices");
            MyMenuItemDevices.FontWeight = FontWeights.Bold;
            MyMenuItemDevices.Name = "DevicesIVD";
            // All items share one click handler; the Name set just above is the only thing that
            // tells them apart.
            MyMenuItemDevices.Click += ListViewObjectsContextMenuItem_Click;
            MyContextMenu.Items.Add(MyMenuItemDevices);
            
            

            MenuItem MyMenuItemApplyConfig = new MenuItem();
            MyMenuItemApplyConfig.Header = GLS("Apply configuration to computer(s)");
            MyMenuItemApplyConfig.Name = "ApplyConfigIVD";
            MyMenuItemApplyConfig.Click += ListViewObjectsContextMenuItem_Click;
            MyContextMenu.Items.Add(MyMenuItemApplyConfig);
            
            MenuItem MyMenuItemTemporary = new MenuItem();
            MyMenuItemTemporary.Header = GLS("Enable USB device temporarily") + "...";
            MyMenuItemTemporary.Name = "TemporaryIVD";
            MyMenuItemTemporary.Click += ListViewObjectsContextMenuItem_Click;
            MyContextMenu.Items.Add(MyMenuItemTemporary);
            
            MenuItem MyMenuItemPing = new MenuItem();
            MyMenuItemPing.Header = GLS("Ping");
            MyMenuItemPing.Name = "PingIVD";
            MyMenuItemPing.Click += ListViewObjectsContextMenuItem_Click;
            MyContextMenu.Items.Add(MyMenuItemPing);

            MyContextMenu.Items.Add(new Separator());

            MenuItem MyMenuItemRemove = new MenuItem();
            MyMenuItemRemove.Header = GLS("Remove from list..");
            MyMenuItemRemove.Name = "RemoveIVD";
            MyMenuItemRemove.Click += ListViewObjectsContextMenuItem_Click;
            MyContextMenu.Items.Add(MyMenuItemRemove);

            MyContextMenu.Items.Add(new Separator());

            MenuItem MyMenuItemProperties = new MenuItem();
            MyMenuItemProperties.Header = GLS("Properties");
            MyMenuItemProperties.Name = "PropertiesIVD";
            MyMenuItemProperties.Click += ListViewObjectsContextMenuItem_Click;
            MyContextMenu.Items.Add(MyMenuItemProperties);

        }

        /// <summary>
        /// Runs the context-menu command picked by MenuItem.Name on the current selection. It
        /// returns at once when nothing is selected. Before any command it stores the last selected
        /// row's host and user in gl_HostToQueryForDevices and gl_UserToQueryForDevices. After the
        /// commands it copies that host into ComboBoxApply.
        /// </summary>
        private void ListViewObjectsContextMenuItem_Click(object sender, RoutedEventArgs e)
        {
            
            MenuItem MyItem = e.Source as MenuItem;
            string MyHost = "";
            string MyUser = "";
            if (ListViewObjects.SelectedItems.Count == 0)
            {
                return;
            }

            // Only the last row in SelectedItems enumeration order survives this loop, so MyHost
            // and MyUser describe one row even when many are selected.
            foreach (Teilnehmer TN in ListViewObjects.SelectedItems)
            {
                 MyHost = TN.Computer;
                 MyUser = TN.User;
            }
            // These globals are set for every command, not only Devices, before the Name checks
            // below.
            gl_HostToQueryForDevices = MyHost;
            gl_UserToQueryForDevices = MyUser;

            // Ping
            if (MyItem.Name == "PingIVD")
            {
                // Above 16 selected rows only the last row's host gets a ping window; at 16 or
                // fewer, one window opens per selected row. For example, 20 rows give one window
                // and 3 rows give three.
                if (ListViewObjects.SelectedItems.Count > 16)
                {
                    PingHost(MyHost);
                }
                else
                {
                    foreach (Teilnehmer TN in ListViewObjects.SelectedItems)
                    {
                        PingHost(TN.Computer);
                    }

                }

            }

            // Devices
            if (MyItem.Name == "DevicesIVD")
            {
                // The same 16-row limit applies here: above it, only the last host gets a devices
                // dialog, otherwise each selected computer gets its own.
                if (ListViewObjects.SelectedItems.Count > 16)
                {
                    RunUsbSecureDevices(MyHost);
                }
                else
                {
                    // Start a device dialog for each selected item
                    foreach (Teilnehmer TN in ListViewObjects.SelectedItems)
                    {
                        RunUsbSecureDevices(TN.Computer);
                    }

                }

            }


            // Apply Config
            if (MyItem.Name == "ApplyConfigIVD")
            {
                // Builds a comma-separated host list. For example, rows PC01 and PC02 give
                // "PC01,PC02" after the trailing comma is cut off; a single row gives just "PC01".
                string MyMultipleHost = "";
                foreach (Teilnehmer TN in ListViewObjects.SelectedItems)
                {
                    MyMultipleHost = MyMultipleHost + TN.Computer + ",";
                }
                if (MyMultipleHost.EndsWith(","))
                {
                    MyMultipleHost = MyMultipleHost.Substring(0, MyMultipleHost.Length - 1);
                }
                ApplyConfig(MyMultipleHost);
            }



            // Temporary
            if (MyItem.Name == "TemporaryIVD")
            {
                int MyPos = MyUser.IndexOf("\\");
                if (MyPos > -1)
                {
                    MyUser = MyUser.Substring(MyPos + 1);
                }
                EnableTempDevice(MyHost, MyUser, "");
            }


            // Remove Object(s) from inventory
            if (MyItem.Name == "RemoveIVD")
            {
                // The Yes button is the default. Files are deleted only after the user confirms.
                if (System.Windows.MessageBox.Show(GLS("Remove object(s) from list?") + System.Environment.NewLine + System.Environment.NewLine + GLS("Information: Removing a computer from this list does not affect the client's functionality. The inventory information is generated again at the next service start."), GLS("Remove"), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                {
                    // Remove
                    foreach (Teilnehmer TN in ListViewObjects.SelectedItems)
                    {
                        // Each computer has its own try block, so a failure on one (for example a
                        // missing Inventory folder) is swallowed and the next computer is still
                        // processed.
                        try
                        {
                            // The literal "---" after the name keeps the match exact. For example,
                            // "Inventory-PC01---*.txt" matches PC01's files but not those of
                            // PC010.
                            foreach (string MyInventoryFile in Directory.GetFiles(gl_DevicesRwPath + "\\Inventory", "Inventory-" + TN.Computer + "---*.txt"))
                            {
                                DeleteFileSafely(MyInventoryFile);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }      
                }

                // Refresh the view
                ReadInventory();
                // This reload and redraw run whether the user answered Yes or No. ReadInventory is
                // called directly on this thread here, unlike the refresh icon, which starts it on
                // a background thread.
                DisplayInventory();
            }



            // Runs for every command, so the apply combo box always ends up holding the last
            // selected host.
            ComboBoxApply.Text = gl_HostToQueryForDevices;

            // Properties dialog
            if ((MyItem.Name == "PropertiesIVD") && (ListViewObjects.SelectedItems.Count > 0))
            {
                // Show Properties Dialog
                ClientPropertiesDlgBox MyDlg = new ClientPropertiesDlgBox();
                // The dialog's labels are localized here before the fields are filled.
                MyDlg.Title = GLS("Properties");
                MyDlg.ButtonClose.Content = GLS("Close");

                MyDlg.LabelUser.Content = GLS("User");
                MyDlg.LabelIP.Content = GLS("IP address");
                MyDlg.LabelDate.Content = GLS("Date");

                // Each pass overwrites the text boxes, so with several rows selected the dialog
                // shows only the last one.
                foreach (Teilnehmer TN in ListViewObjects.SelectedItems)
                {
                    MyDlg.TextBoxPC.Text = TN.Computer;
                    MyDlg.TextBoxUser.Text = TN.User;
                    MyDlg.TextBoxIP.Text = TN.IP;
                    MyDlg.TextBoxVersion.Text = TN.Version;
                    MyDlg.TextBoxVersionDate.Text = TN.Date;
                }
                MyDlg.ShowDialog();


            }

        }
        /// <summary>
        /// "-t" makes ping.exe repeat until its console window is stopped or closed.
        /// </summary>
        private void PingHost(string MyHost)
        {
            StartProcess_WithWindow("ping.exe", "-t " + MyHost, false);
        }

        /// <summary>
        /// Starts a program directly, not through the shell, in a visible normal window. Any
        /// failure, such as an executable that cannot be found, is shown in a message box instead
        /// of being thrown.
        /// </summary>
        public void StartProcess_WithWindow(string befehl, string argumente, bool wait)
        {
            try
            {
                Process Prozess = new Process();
                ProcessStartInfo StartInformation = new ProcessStartInfo();
                Prozess.StartInfo = StartInformation;
                StartInformation.CreateNoWindow = false;
                StartInformation.UseShellExecute = false;
                StartInformation.FileName = befehl;
                StartInformation.WindowStyle = ProcessWindowStyle.Normal;
                StartInformation.Arguments = argumente;
                Prozess.Start();
                if (wait)
                {
                    // With wait set, the calling thread blocks until the program exits; for a UI
                    // handler that freezes the window meanwhile.
                    Prozess.WaitForExit();
                }
                // Close frees this Process object's resources only; the started program keeps
                // running.
                Prozess.Close();
            }
            //Normale Fehler
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Sorting is cleared first so the reloaded rows appear in inventory order.
        /// </summary>
        private void ImageRefresh_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListViewObjects.Items.SortDescriptions.Clear();
            StartReadInventoryThread();
        }



        private void ImageRefresh_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void ImageRefresh_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void TextBoxSearchClients_GotFocus(object sender, RoutedEventArgs e)
        {
            ImageXClients.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Setting the text to empty raises TextBoxSearchClients_TextChanged, which turns filtering
        /// off and redraws the full list. This handler then restores the placeholder label and
        /// hides the clear icon.
        /// </summary>
        private void ImageXClients_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBoxSearchClients.Text = "";
            gl_FilterAlreadyClicked = false;
            TextBoxFilterLabel.Visibility = Visibility.Visible;
            ImageXClients.Visibility = Visibility.Hidden;
            ListViewObjects.Focus();
        }

        /// <summary>
        /// Only when the language is "english", nudges the Configuration label 6 right and the
        /// Devices label 2 left. The right and bottom margins are reset to 0.
        /// </summary>
        private void SetControlPosition()
        {

            if (USBSecure_Language == "english")
            {
                Thickness MyMargin = LabelConfiguration.Margin;
                LabelConfiguration.Margin = new Thickness(MyMargin.Left +6, MyMargin.Top, 0, 0);

                MyMargin = LabelDevices.Margin;
                LabelDevices.Margin = new Thickness(MyMargin.Left - 2, MyMargin.Top, 0, 0);
            }
        }

        private void TextBoxFilterLabel_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBoxFilterLabel.Visibility = Visibility.Hidden;
            gl_FilterAlreadyClicked = true;
            TextBoxSearchClients.Focus();
        }


        /// <summary>
        /// Moves the output text box one step up a fixed size ladder: 6, 7, 8, 9, 10, 12, 14, 16,
        /// 20, 28, 40. Sizes not on the ladder, and 40, stay as they are.
        /// </summary>
        private void IncreaseFontSize()
        {
            // The checks run from largest to smallest so a size moves up only one step per call.
            // For example, 14 skips the 28, 20 and 16 checks and becomes 16; the later checks for
            // smaller sizes no longer match. Checking in ascending order would cascade 14 all the
            // way to 40.
            if (TextBoxAusgabe.FontSize == 28) { TextBoxAusgabe.FontSize = 40; }
            if (TextBoxAusgabe.FontSize == 20) { TextBoxAusgabe.FontSize = 28; }
            if (TextBoxAusgabe.FontSize == 16) { TextBoxAusgabe.FontSize = 20; }
            if (TextBoxAusgabe.FontSize == 14) { TextBoxAusgabe.FontSize = 16; }
            if (TextBoxAusgabe.FontSize == 12) { TextBoxAusgabe.FontSize = 14; }
            if (TextBoxAusgabe.FontSize == 10) { TextBoxAusgabe.FontSize = 12; }
            if (TextBoxAusgabe.FontSize == 9) { TextBoxAusgabe.FontSize = 10; }
            if (TextBoxAusgabe.FontSize == 8) { TextBoxAusgabe.FontSize = 9; }
            if (TextBoxAusgabe.FontSize == 7) { TextBoxAusgabe.FontSize = 8; }
            if (TextBoxAusgabe.FontSize == 6) { TextBoxAusgabe.FontSize = 7; }
        }

        /// <summary>
        /// Same one-step ladder for the inventory list, topping out at 19: 6, 7, 8, 9, 10, 12, 13,
        /// 14, 16, 19.
        /// </summary>
        private void IncreaseFontSizeInventory()
        {
            if (ListViewObjects.FontSize == 16) { ListViewObjects.FontSize = 19; }
            if (ListViewObjects.FontSize == 14) { ListViewObjects.FontSize = 16; }
            if (ListViewObjects.FontSize == 13) { ListViewObjects.FontSize = 14; }
            if (ListViewObjects.FontSize == 12) { ListViewObjects.FontSize = 13; }
            if (ListViewObjects.FontSize == 10) { ListViewObjects.FontSize = 12; }
            if (ListViewObjects.FontSize == 9) { ListViewObjects.FontSize = 10; }
            if (ListViewObjects.FontSize == 8) { ListViewObjects.FontSize = 9; }
            if (ListViewObjects.FontSize == 7) { ListViewObjects.FontSize = 8; }
            if (ListViewObjects.FontSize == 6) { ListViewObjects.FontSize = 7; }
        }


        /// <summary>
        /// Checks run from smallest to largest so each call drops only one step. For example, 14
        /// becomes 13 and no later check matches 13; descending order would cascade down to 6.
        /// </summary>
        private void DecreaseFontSizeInventory()
        {
            if (ListViewObjects.FontSize == 7) { ListViewObjects.FontSize = 6; }
            if (ListViewObjects.FontSize == 8) { ListViewObjects.FontSize = 7; }
            if (ListViewObjects.FontSize == 9) { ListViewObjects.FontSize = 8; }
            if (ListViewObjects.FontSize == 10) { ListViewObjects.FontSize = 9; }
            if (ListViewObjects.FontSize == 12) { ListViewObjects.FontSize = 10; }
            if (ListViewObjects.FontSize == 13) { ListViewObjects.FontSize = 12; }
            if (ListViewObjects.FontSize == 14) { ListViewObjects.FontSize = 13; }
            if (ListViewObjects.FontSize == 16) { ListViewObjects.FontSize = 14; }
            if (ListViewObjects.FontSize == 19) { ListViewObjects.FontSize = 16; }
        }

        /// <summary>
        /// Mirror of IncreaseFontSize, stepping down the same ladder and stopping at 6.
        /// </summary>
        private void DecreaseFontSize()
        {
            if (TextBoxAusgabe.FontSize == 7) { TextBoxAusgabe.FontSize = 6; }
            if (TextBoxAusgabe.FontSize == 8) { TextBoxAusgabe.FontSize = 7; }
            if (TextBoxAusgabe.FontSize == 9) { TextBoxAusgabe.FontSize = 8; }
            if (TextBoxAusgabe.FontSize == 10) { TextBoxAusgabe.FontSize = 9; }
            if (TextBoxAusgabe.FontSize == 12) { TextBoxAusgabe.FontSize = 10; }
            if (TextBoxAusgabe.FontSize == 14) { TextBoxAusgabe.FontSize = 12; }
            if (TextBoxAusgabe.FontSize == 16) { TextBoxAusgabe.FontSize = 14; }
            if (TextBoxAusgabe.FontSize == 20) { TextBoxAusgabe.FontSize = 16; }
            if (TextBoxAusgabe.FontSize == 28) { TextBoxAusgabe.FontSize = 20; }
            if (TextBoxAusgabe.FontSize == 40) { TextBoxAusgabe.FontSize = 28; }
        }




        /// <summary>
        /// Only a Ctrl key sets the flag that ListViewObjects_PreviewMouseWheel uses for zooming.
        /// </summary>
        private void mainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.LeftCtrl) || (e.Key == Key.RightCtrl))
            {
                gl_CtrlIsPressedInEditor = true;
            }
        }

        private void mainWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing any key clears the flag, not only Ctrl. So holding Ctrl and releasing
            // another key also ends zoom mode.
            gl_CtrlIsPressedInEditor = false;
        }

        /// <summary>
        /// A new reader thread starts only when none exists or the previous one has finished, so
        /// repeated clicks never run two reads at once. The wait label is shown and
        /// gl_ReadingInventory set only when a thread actually starts.
        /// </summary>
        private void StartReadInventoryThread()
        {
            if (ThreadReadInventory == null || !ThreadReadInventory.IsAlive)
            {
                ThreadReadInventory = new Thread(() => ReadInventory());
                ThreadReadInventory.Start();
                // The offsets evaluate to a left margin of -100 and a top margin of -300.
                LabelPleaseWait.Margin = new Thickness(100 - 200, 400 - 700, 0, 0);
                LabelPleaseWait.Visibility = Visibility.Visible;
                gl_ReadingInventory = true;
            }

        }

        /// <summary>
        /// Deletes files in MyPath whose last write is older than MyMinutes minutes. For example,
        /// with 60, a file last written 90 minutes ago is deleted and one written 30 minutes ago
        /// stays. Any error while listing the folder skips the whole run silently.
        /// </summary>
        private void DeleteOldFiles(string MyPath, int MyMinutes)
        {
            try
            {
                // Files are sorted by creation time, but the age check below uses LastWriteTime.
                var TempFiles = Directory.GetFiles(MyPath, "*.*")
                    .Select(fn => new FileInfo(fn))
                    .OrderBy(f => f.CreationTime);

                foreach (var tempFile in TempFiles)
                {
                    // The cutoff is recomputed from the current time for every file.
                    var TimeToDelete = DateTime.Now;
                    TimeToDelete = TimeToDelete.AddMinutes(MyMinutes * -1);

                    if (tempFile.LastWriteTime < TimeToDelete)
                    {
                        DeleteFileSafely(tempFile.ToString());
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Removes a file and ignores every exception, so locked or protected files simply stay.
        /// </summary>
        private void DeleteFileSafely(string MyFile)
        {
            try
            {
                File.Delete(MyFile);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Any drop into the output text box counts as an edit, which marks the text changed and
        /// turns the save icon green.
        /// </summary>
        private void TextBoxAusgabe_PreviewDrop(object sender, System.Windows.DragEventArgs e)
        {
            gl_TextHasChanged = true;
            SwitchSaveImageToGreen();
        }
        /// <summary>
        /// Drops onto the temporary-device icon are fully handled here, with no drop effect. The
        /// data is taken not from the drag payload but from the first line of
        /// USBSecure_DragDropContent.txt in the temp folder under LOCALAPPDATA, which is deleted
        /// afterwards. A missing or unreadable file leaves the content empty, which leads to the
        /// "only USB devices" message.
        /// </summary>
        private void ImageTempDevice_PreviewDrop(object sender, System.Windows.DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = System.Windows.DragDropEffects.None;

            string DragDropContent = "";

            try
            {
                // Only the first line is used; an empty file yields "".
                StreamReader DragDropFile = new StreamReader(Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\temp\\USBSecure_DragDropContent.txt", Encoding.Default);
                DragDropContent = DragDropFile.ReadLine() ?? "";
                DragDropFile.Close();



                StartProcess("cmd.exe", "/c del \"" + Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\temp\\USBSecure_DragDropContent.txt\"", false);

            }
            catch (Exception)
            {

            }




            // The content must contain "usb\", ignoring case, and at least one ';'. If the split
            // gives fewer than eight fields, the catch below leaves the globals partly set, yet
            // gl_ShowTempDeviceDialog is still set to true afterwards.
            if (DragDropContent.ToLower().Contains(@"usb\") && DragDropContent.Contains(";"))
            {
                try
                {
                    string[] MyParts = DragDropContent.Split(';');
                    gl_UserForTemporaryDevices = MyParts[6];

                    // Remove domain or machine name from username
                    int MyPos = gl_UserForTemporaryDevices.IndexOf("\\");
                    if (MyPos > -1)
                    {
                        gl_UserForTemporaryDevices = gl_UserForTemporaryDevices.Substring(MyPos + 1);
                    }

                    gl_HostForTemporaryDevices = MyParts[7];
                    // Combined as field 3, three spaces, "# ", then field 2.
                    gl_VidPidForTemporaryDevices = MyParts[3] + "   # " + MyParts[2];
                }
                catch (Exception)
                {

                }

                // Show Temporary Device Dialog
                gl_ShowTempDeviceDialog = true;
            }
            else
            {
                msg(GLS("Enabling devices temporarily only works with USB devices."));
            }
        }

        private void LabelTemporary_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowTempDeviceDialog();
        }

        private void LabelTemporary_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void LabelTemporary_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Writes every row currently in ListViewObjects as a comma-separated line to
        /// USBSecure_Export.txt in the temp folder under LOCALAPPDATA, replacing any earlier file.
        /// Because it reads the list, only rows that pass the filter are exported, plus the padding
        /// row when present. A write error is shown and the export stops.
        /// </summary>
        private void ImageExport_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Export
            try
            {
                StreamWriter OutputFile = new StreamWriter(Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\temp\\USBSecure_Export.txt", false, Encoding.Default);

                foreach (Teilnehmer TN in ListViewObjects.Items)
                {
                    OutputFile.WriteLine(TN.Computer + "," + TN.User + "," + TN.IP + "," + TN.Version + "," + TN.Date);
                }
                OutputFile.Close();
            }
            catch (Exception ex)
            {
                msg(ex.Message);
                return;
            }


            string MyFile = "\"" + Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\temp\\USBSecure_Export.txt\"";

            // One cmd line opens the file in Notepad and then chains a forced, quiet delete of the
            // same file.
            StartProcess("cmd.exe", "/c notepad.exe " + MyFile + " & del /F /Q " + MyFile, false);


        }

        /// <summary>
        /// When Ctrl is held, the wheel zooms the list instead of scrolling it. Marking the event
        /// handled stops the scroll. A positive delta grows the font one step and a negative delta
        /// shrinks it one step; a zero delta does nothing.
        /// </summary>
        private void ListViewObjects_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (gl_CtrlIsPressedInEditor == true)
            {
                e.Handled = true;
                if (e.Delta > 0)
                {
                    IncreaseFontSizeInventory();
                }
                if (e.Delta < 0)
                {
                    DecreaseFontSizeInventory();
                }
            }

        }
        /// <summary>
        /// Tests whether the program can write to its own folder by creating
        /// WriteAccessTestFile.txt in owndir. Any exception yields false. The test file is deleted
        /// through cmd only when the write succeeded.
        /// </summary>
        private bool CheckLocalWriteAccess()
        {
            // Check if the program has access to write to it's program folder
            bool MyWriteAccess = false;
            try
            {
                StreamWriter Testfile = new StreamWriter(owndir + "\\WriteAccessTestFile.txt", false, Encoding.Default);
                Testfile.WriteLine("WriteAccessTest");
                Testfile.Close();
                MyWriteAccess = true;
            }
            catch (Exception)
            {

            }
            if (MyWriteAccess)
            {
                StartProcess("cmd.exe", "/c del /F \"" + owndir + "\\WriteAccessTestFile.txt\"", false);
            }
            return MyWriteAccess;
        }

        /// <summary>
        /// Shows the bottom info text; the close icon ImageXInfoBottom is not made visible here.
        /// </summary>
        private void ShowBottomLabel(string MyText)
        {
            TextBoxInfoBottom.Text = MyText;
            TextBoxInfoBottom.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides both the close icon and the bottom info text.
        /// </summary>
        private void ImageXInfoBottom_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ImageXInfoBottom.Visibility = Visibility.Hidden;
            TextBoxInfoBottom.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Opens the Thunderbolt configuration while gl_TextChangeDontFire is set, so edits made by
        /// ShowThunderboltCfg are not treated as user typing. A "cancel" result hides the
        /// Thunderbolt active indicator. Any other result shows it and disables the Power User and
        /// Full Access menu items.
        /// </summary>
        private void ImageThunderbolt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridServer.Visibility = Visibility.Hidden;
            gl_TextChangeDontFire = true;
            LabelWarning.Visibility = Visibility.Hidden;

            ShowThunderboltCfg();
            // Check if the administrator has cancelled 
            if (changeResult == "cancel")
            {
                ImageThunderboltActive.Visibility = Visibility.Hidden;
            }
            else
            {
                ImageThunderboltActive.Visibility = Visibility.Visible;

                MenuItemPowerUser.IsEnabled = false;
                MenuItemFullAccess.IsEnabled = false;                
            }

            TextBoxAusgabe.Select(0, 0);
            TextBoxAusgabe.Focus();

            // The undo cache is emptied before change tracking is switched back on.
            UndoCacheLeeren();
            gl_TextChangeDontFire = false;
        }

        private void Mouse_Hand(object sender, MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void Mouse_Arrow(object sender, MouseEventArgs e)
        {
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        /// <summary>
        /// Clicking bubble 1's text moves the tour to bubble 2 and scrolls the output to its end.
        /// Any error from the scroll is ignored.
        /// </summary>
        private void TextBlockBubble1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HideBubble1();
            ShowBubble2();

            // Scroll to end of text
            try
            {
                TextBoxAusgabe.ScrollToEnd();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Shows the first tip bubble. The English text box takes the German box's margin so both
        /// appear in the same spot. For any language other than "german", the English texts are set
        /// here.
        /// </summary>
        private void ShowBubble1()
        {
            TextBoxBubble1English.Margin = TextBoxBubble1German.Margin;

            ImageFirststartBubble1.Visibility = Visibility.Visible;
            if (USBSecure_Language == "german")
            {
                TextBoxBubble1German.Visibility = Visibility.Visible;
                TextBoxBubble1English.Visibility = Visibility.Hidden;
            }
            else
            {
                TextBoxBubble1German.Visibility = Visibility.Hidden;
                TextBoxBubble1English.Visibility = Visibility.Visible;

                TextBlockBubble1.Text = "Example: Deactivating USB sticks";
                ButtonCloseBubble1.Content = "Close";
            }
            TextBlockBubble1.Visibility = Visibility.Visible;
            ButtonCloseBubble1.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Places bubble 2 where bubble 1 was, with the close button 22 units higher. The
        /// don't-show-again box stays hidden until ShowBubble3.
        /// </summary>
        private void ShowBubble2()
        {
            ButtonCloseBubble2.Margin = ButtonCloseBubble1.Margin;
            // The first line copies bubble 1's button position; this line then moves it up 22
            // units.
            ButtonCloseBubble2.Margin = new Thickness(ButtonCloseBubble2.Margin.Left, ButtonCloseBubble2.Margin.Top - 22, 0, 0);

            ImageFirststartBubble2.Margin = ImageFirststartBubble1.Margin;
            TextBoxBubble2German.Margin = TextBoxBubble1German.Margin;
            TextBoxBubble2English.Margin = TextBoxBubble1German.Margin;
            ImageFirststartBubble2.Visibility = Visibility.Visible;


            if (USBSecure_Language == "german")
            {
                // In German the text moves up 25 units; in English, up 10 units.
                TextBoxBubble2German.Margin = new Thickness(TextBoxBubble2German.Margin.Left, TextBoxBubble2German.Margin.Top - 25, 0, 0);
                TextBoxBubble2German.Visibility = Visibility.Visible;
                TextBoxBubble2English.Visibility = Visibility.Hidden;
                TextBlockBubble2.Margin = new Thickness(CheckBoxDontShowAgain.Margin.Left, CheckBoxDontShowAgain.Margin.Top - 25, 0, 0);
            }
            else
            {
                TextBoxBubble2English.Margin = new Thickness(TextBoxBubble2English.Margin.Left, TextBoxBubble2English.Margin.Top - 10, 0, 0);
                TextBoxBubble2German.Visibility = Visibility.Hidden;
                TextBoxBubble2English.Visibility = Visibility.Visible;
                ButtonCloseBubble2.Content = "Close";
                CheckBoxDontShowAgain.Content = "Don\'t show this again";
                TextBlockBubble2.Text = "Example: Allow a specific USB stick";

                TextBlockBubble2.Margin = new Thickness(CheckBoxDontShowAgain.Margin.Left, CheckBoxDontShowAgain.Margin.Top -25, 0, 0);
            }
            ButtonCloseBubble2.Visibility = Visibility.Visible;
            CheckBoxDontShowAgain.Visibility = Visibility.Hidden; 
            TextBlockBubble2.Visibility = Visibility.Visible;


        }

        /// <summary>
        /// Bubble 3 has no image or close button of its own; it reuses ImageFirststartBubble2 and
        /// ButtonCloseBubble2 at bubble 2's position. It also makes the don't-show-again box
        /// visible.
        /// </summary>
        private void ShowBubble3()
        {
            TextBlockBubble1.Visibility = Visibility.Hidden;
            TextBlockBubble2.Visibility = Visibility.Hidden;

            TextBoxBubble2German.Visibility = Visibility.Hidden;
            TextBoxBubble3German.Margin = TextBoxBubble2German.Margin;
            TextBoxBubble3English.Margin = TextBoxBubble2German.Margin;
            ImageFirststartBubble2.Visibility = Visibility.Visible;


            if (USBSecure_Language == "german")
            {
                TextBoxBubble3German.Margin = TextBoxBubble2German.Margin;
                TextBoxBubble3German.Visibility = Visibility.Visible;
                TextBoxBubble3English.Visibility = Visibility.Hidden;
            }
            else
            {
                TextBoxBubble3English.Margin = TextBoxBubble2English.Margin;
                TextBoxBubble3German.Visibility = Visibility.Hidden;
                TextBoxBubble3English.Visibility = Visibility.Visible;
                TextBoxBubble3English.Margin = new Thickness(TextBoxBubble3English.Margin.Left, TextBoxBubble3English.Margin.Top, 0, 0);
                TextBoxBubble2English.Visibility = Visibility.Hidden;
                ButtonCloseBubble2.Content = "Close";
                CheckBoxDontShowAgain.Content = "Don\'t show this again";
                // In English the check box moves up 20 units and the close button up 10 units
                // more.
                CheckBoxDontShowAgain.Margin = new Thickness(CheckBoxDontShowAgain.Margin.Left, CheckBoxDontShowAgain.Margin.Top -20, 0, 0);
                ButtonCloseBubble2.Margin = new Thickness(ButtonCloseBubble2.Margin.Left, ButtonCloseBubble2.Margin.Top - 10, 0, 0);
            }
            ButtonCloseBubble2.Visibility = Visibility.Visible;
            CheckBoxDontShowAgain.Visibility = Visibility.Visible;

        }

        /// <summary>
        /// Also hides bubble 2's text block and the check box, since they can be shown while bubble
        /// 1 is up.
        /// </summary>
        private void HideBubble1()
        {
            ImageFirststartBubble1.Visibility = Visibility.Hidden;
            TextBoxBubble1German.Visibility = Visibility.Hidden;
            TextBoxBubble1English.Visibility = Visibility.Hidden;
            TextBlockBubble1.Visibility = Visibility.Hidden;
            TextBlockBubble2.Visibility = Visibility.Hidden;
            ButtonCloseBubble1.Visibility = Visibility.Hidden;
            CheckBoxDontShowAgain.Visibility = Visibility.Hidden;
        }

        private void HideBubble2()
        {
            ImageFirststartBubble2.Visibility = Visibility.Hidden;
            TextBoxBubble2German.Visibility = Visibility.Hidden;
            TextBoxBubble2English.Visibility = Visibility.Hidden;
            ButtonCloseBubble2.Visibility = Visibility.Hidden;
            CheckBoxDontShowAgain.Visibility = Visibility.Hidden;
        }

        private void HideBubble3()
        {
            ImageFirststartBubble2.Visibility = Visibility.Hidden;
            TextBoxBubble3German.Visibility = Visibility.Hidden;
            TextBoxBubble3English.Visibility = Visibility.Hidden;
            ButtonCloseBubble2.Visibility = Visibility.Hidden;
            CheckBoxDontShowAgain.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Closes the whole tour. If don't-show-again is checked, it deletes InstalledFromSetup.txt
        /// and then the USBSecure folder under PublicFolder, ignoring errors.
        /// </summary>
        private void ButtonCloseBubble2_Click(object sender, RoutedEventArgs e)
        {
            HideBubble1();
            HideBubble2();
            HideBubble3();

            if (CheckBoxDontShowAgain.IsChecked == true)
            {
                DeleteFileSafe(PublicFolder + "\\USBSecure\\InstalledFromSetup.txt");
                // Directory.Delete without the recursive flag removes only an empty folder; if
                // other files remain, the exception is swallowed and the folder stays.
                DeleteFolderSafe(PublicFolder + "\\USBSecure");
            }
        }
        /// <summary>
        /// Hides bubbles 1 and 2 only; bubble 3 stays visible if it is showing.
        /// </summary>
        private void ButtonCloseBubble1_Click(object sender, RoutedEventArgs e)
        {
            HideBubble1();
            HideBubble2();
        }

        /// <summary>
        /// Deletes one file and ignores any exception.
        /// </summary>
        private void DeleteFileSafe(string MyFile)
        {
            try
            {
                File.Delete(MyFile);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Deletes a folder and ignores any exception, including the one raised when the folder is
        /// not empty.
        /// </summary>
        private void DeleteFolderSafe(string MyFolder)
        {
            try
            {
                Directory.Delete(MyFolder);
            }
            catch (Exception)
            {

            }
        }

    }
}
