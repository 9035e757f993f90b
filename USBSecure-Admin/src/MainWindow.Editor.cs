/*
 * Loads a configuration file into the editor text box and keeps the user/section list, the server
 * status panel and the network lockout in step with it. ReadFile fills gl_CfgZeilen and
 * gl_CompleteCfgText from disk. DisplayUserNames turns those lines into list entries, and
 * CheckForAllUsers re-splits the edited text back into gl_CfgZeilen through
 * ZeilenAktualisieren_AnhandTextBox. Two dispatcher ticks drive the background work: one reads
 * heartbeat files to colour the server icons, the other handles delayed help text, deferred file
 * reloads, list focus and the periodic reachability check behind the lockout. The string in
 * gl_ServerStatus, set only by the three SwitchServerIcon methods, decides what the server buttons
 * do.
 */
using System;
using System.Diagnostics;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace USBSecureAdmin
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Replaces gl_CfgZeilen and gl_CompleteCfgText with the contents of the file under
        /// gl_CfgPath, then shows the text in black, left-aligned, in the editor. Any failure sets
        /// gl_CfgFileNotFound and reports the exception text instead of throwing.
        /// </summary>
        public void ReadFile(string MyFile)
        {
            try
            {
                string AktuelleZeile = "";
                string CompleteFile = "";


                // Cleared first so a failed read leaves no lines from the previously loaded file
                // behind.
                gl_CfgZeilen.Clear();

                // When the file is in use elsewhere it is opened read-only with
                // FileShare.ReadWrite, so the read can succeed while another holder still writes.
                // The buttons are disabled so nothing can be saved over it.
                if (FileInUse())
                {
                    enable_buttons = false;
                    ChangeButtonStatus();

                    FileStream MyFileStream = File.Open(gl_CfgPath + "\\" + MyFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    GlobalStreamReader = new StreamReader(MyFileStream, Encoding.Default);
                    while (GlobalStreamReader.Peek() != -1)
                    {
                        AktuelleZeile = GlobalStreamReader.ReadLine();
                        gl_CfgZeilen.Add(AktuelleZeile);
                        // Every line is rebuilt with Environment.NewLine, so the displayed text
                        // ends with a newline even when the file itself does not.
                        CompleteFile = CompleteFile + AktuelleZeile + Environment.NewLine;
                    }
                    MyFileStream.Close();
                }
                else
                {
                    GlobalStreamReader = new StreamReader(gl_CfgPath + "\\" + MyFile, Encoding.Default);
                    while (GlobalStreamReader.Peek() != -1)
                    {
                        AktuelleZeile = GlobalStreamReader.ReadLine();
                        gl_CfgZeilen.Add(AktuelleZeile);
                        CompleteFile = CompleteFile + AktuelleZeile + Environment.NewLine;
                    }
                }

                gl_CompleteCfgText = CompleteFile;
                // Records the line count as loaded, for later comparison with the edited text.
                gl_OldLineCount = gl_CfgZeilen.Count;
                TextBoxAusgabe.Foreground = Brushes.Black;
                TextBoxAusgabe.TextAlignment = TextAlignment.Left;
                TextBoxAusgabe.Text = gl_CompleteCfgText;
            }
            catch (Exception e)
            {
                // The reader may be left open when the read fails partway, so it is closed here
                // before the error is shown.
                if (GlobalStreamReader != null)
                    GlobalStreamReader.Close();
                gl_CfgFileNotFound = true;
                // Compares against cfg_file rather than MyFile, so the extra copy hint appears
                // whenever the current selection is the Thunderbolt file.
                if (cfg_file.ToLower() == "thunderbolt.cfg")
                    MessageBox.Show(e.Message + Environment.NewLine + Environment.NewLine + GLS("If you have just updated to the latest version: Please copy the file from the installation source into this directory."));
                else
                    MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Opens the report window as a non-modal window and gives it a reference back to this
        /// window.
        /// </summary>
        private void MenuItemEvaluation_Click(object sender, RoutedEventArgs e)
        {
            ReportDlgBox UsbDeviceReport = new ReportDlgBox();
            UsbDeviceReport.mainWindowRef = this;
            UsbDeviceReport.Show();
        }

        /// <summary>
        /// All three server status icons open the same server panel, whatever colour is currently
        /// visible.
        /// </summary>
        private void ImageServerGreen_MouseUp(object sender, MouseButtonEventArgs e)
        {
            GridServer.Visibility = Visibility.Visible;
        }

        private void ImageServerRed_MouseUp(object sender, MouseButtonEventArgs e)
        {
            GridServer.Visibility = Visibility.Visible;
        }

        private void ImageServerGray_MouseUp(object sender, MouseButtonEventArgs e)
        {
            GridServer.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Marks the server as running: only the green icon is visible, and gl_ServerStatus becomes
        /// "ok", which makes the start/stop button act as stop.
        /// </summary>
        private void SwitchServerIconToGreen()
        {
            ImageServerGreen.Visibility = Visibility.Visible;
            ImageServerGray.Visibility = Visibility.Hidden;
            ImageServerRed.Visibility = Visibility.Hidden;

            LabelServerStatus.Content = "OK";
            gl_ServerStatus = "ok";

            ButtonStartStopServer.Content = "Server stoppen";

            ImageOK.Visibility = Visibility.Visible;
            ImageError.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Marks the heartbeat as stale: only the red icon is visible, and gl_ServerStatus becomes
        /// "notrunning", which makes the start/stop button try a remote service start.
        /// </summary>
        private void SwitchServerIconToRed()
        {
            ImageServerGreen.Visibility = Visibility.Hidden;
            ImageServerGray.Visibility = Visibility.Hidden;
            ImageServerRed.Visibility = Visibility.Visible;

            LabelServerStatus.Content = "Not Running";
            gl_ServerStatus = "notrunning";

            ButtonStartStopServer.Content = "Server starten";

            ImageOK.Visibility = Visibility.Hidden;
            ImageError.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Marks the server state as unknown. gl_ServerStatus "unknown" matches neither branch of
        /// the start/stop handler, so that button does nothing until the next heartbeat check
        /// switches the icon again.
        /// </summary>
        private void SwitchServerIconToGray()
        {
            ImageServerGreen.Visibility = Visibility.Hidden;
            ImageServerGray.Visibility = Visibility.Visible;
            ImageServerRed.Visibility = Visibility.Hidden;

            LabelServerStatus.Content = "Unknown";
            gl_ServerStatus = "unknown";

            ButtonStartStopServer.Content = "Server starten";

            ImageOK.Visibility = Visibility.Hidden;
            ImageError.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The branch taken depends on gl_ServerStatus. Stopping only drops a flag file into the
        /// shared Server folder for the server to pick up. Starting runs "sc \\host start" against
        /// the host name taken from the heartbeat file.
        /// </summary>
        private void ButtonStartStopServer_Click(object sender, RoutedEventArgs e)
        {
            if (gl_ServerStatus == "ok")
            {
                try
                {
                    // If the flag cannot be written, the handler returns before the wait dialog,
                    // because the server will never see a stop request.
                    StreamWriter MyOutput = new StreamWriter(gl_DevicesRwPath + "\\Server\\StopUsbSecureServer.flag", false, Encoding.Default);
                    MyOutput.WriteLine(" ");
                    MyOutput.Close();
                }
                catch(Exception anything) { MessageBox.Show(anything.Message); return; }

                // The modal wait dialog keeps the user out of the UI while the server reacts.
                // gl_ServerStatus is not changed here, so the second branch below is not entered
                // in the same click.
                SaveDlgBox save = new SaveDlgBox("veryveryslow");
                save.LabelText.Content = GLS("Serverdienst wird beendet...");
                save.Title = GLS("Server stoppen");
                save.ShowDialog();
            }

            if (gl_ServerStatus == "notrunning")
            {
                try
                {
                    // The host name is placed into a cmd.exe command line, so it is used only when
                    // it consists entirely of letters, digits, dots, underscores and hyphens. For
                    // a name that does not match, no command is run, but the wait dialog is still
                    // shown.
                    if (Regex.IsMatch(gl_HeartbeatServerName ?? "", @"^[A-Za-z0-9._-]+$"))
                        StartProcess("cmd.exe", @"/c sc \\" + gl_HeartbeatServerName + " start " + "USBSecureServer", true);
                    SaveDlgBox save = new SaveDlgBox("veryslow");
                    save.LabelText.Content = GLS("Serverdienst wird gestartet...");
                    save.Title = GLS("Server starten");
                    save.ShowDialog();
                }
                catch (Exception) { }
            }

        }

        /// <summary>
        /// Restart is offered only while the server reports "ok". It writes a restart flag file for
        /// the server to pick up and shows the icon as unknown until the next heartbeat check
        /// settles it.
        /// </summary>
        private void ButtonRestartServer_Click(object sender, RoutedEventArgs e)
        {
            if (gl_ServerStatus == "ok")
            {
                try
                {
                    StreamWriter MyOutput = new StreamWriter(gl_DevicesRwPath + "\\Server\\RestartUsbSecureServer.flag", false, Encoding.Default);
                    MyOutput.WriteLine(" ");
                    MyOutput.Close();
                }
                catch(Exception anything) { MessageBox.Show(anything.Message); }

                SwitchServerIconToGray();
                SaveDlgBox save = new SaveDlgBox("veryslow");
                save.LabelText.Content = GLS("Server wird neu gestartet...");
                save.Title = GLS("Server neu starten");
                save.ShowDialog();
            }
        }

        private void ButtonLogfile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
           // Builds an administrative-share UNC path from the heartbeat data by replacing the
           // drive colon with '$'. Example: server "srv01" with path "D:\USBSecure" gives
           // \\srv01\D$\USBSecure.
           string MyServerFolder = @"\\" + gl_HeartbeatServerName + @"\" + gl_HeartbeatServerPath.Replace(":", "$");

                MessageBox.Show(MyServerFolder);
 
                // The log file name is appended and the full path is quoted, so spaces in the
                // server path survive the notepad argument.
                StartProcess("notepad.exe", "\"" +  MyServerFolder  + "\\" + "USBSecureServer.log\"", true);
            }
            catch (Exception) { }

        }

        private void ImageDeviceTool_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The computer name currently in the apply combo box is passed as the single argument
            // to the external device tool.
            string MyComputer = ComboBoxApply.Text;

            try
            {
                System.Diagnostics.Process.Start(owndir + "\\" + "tools\\DeviceTool.exe", MyComputer);
            }
            catch (Exception) 
            {
                // Any start failure is reported as a missing tool, with a pointer to the Tools
                // folder under owndir.
                MessageBox.Show(GLS("Please copy the files from installation folder Tools\\DeviceTool into folder ") + owndir + @"\Tools" + GLS(" to use DeviceTool."));
            }

        }


        /// <summary>
        /// Scrolls the editor so the current selection sits near the vertical middle of the
        /// viewport. The selection's top and bottom rectangles come from character indices, and
        /// half the control height is added to the current offset.
        /// </summary>
        private void ScrollToSelectedPosition()
        {
            System.Windows.Rect MyRectStart = TextBoxAusgabe.GetRectFromCharacterIndex(TextBoxAusgabe.SelectionStart);
            System.Windows.Rect MyRectEnd = TextBoxAusgabe.GetRectFromCharacterIndex(TextBoxAusgabe.SelectionStart + TextBoxAusgabe.SelectionLength);

            double MyOffset = TextBoxAusgabe.ActualHeight;
            TextBoxAusgabe.ScrollToVerticalOffset((MyRectStart.Top + MyRectEnd.Bottom - TextBoxAusgabe.ViewportHeight) / 2
        + TextBoxAusgabe.VerticalOffset + (MyOffset / 2) -30);
             
        }


        void dispatcherTimerAlle10Sec_Tick(object sender, EventArgs e)
        {
            // The local write-access check runs at most once, and only when no device read/write
            // path is configured, so the warning appears a single time.
            if (gl_DevicesRwPath.Trim()==""&&gl_LocalWriteAccessAlreadyChecked==false)
            {
                gl_LocalWriteAccessAlreadyChecked = true;
                if (CheckLocalWriteAccess() == false)
                {
                    ShowBottomLabel(GLS("You don't have write access to ") + owndir + GLS(". Please run\nUSBSecure Admin as administrator (right click --> Run as administrator)."));
                }
            }

            // Heartbeat parsing is skipped entirely when the Server folder does not exist, so the
            // icons keep their last state.
            if (Directory.Exists(gl_DevicesRwPath + "\\Server"))
            {
                string zeile = "";
                StreamReader MyHeartbeatFile = null;
                try
                {
                    // Hole Heartbeatfiles mit neusten Datum in der Liste
                    foreach (var f in
                   Directory.GetFiles(gl_DevicesRwPath + @"\Server", "*.heartbeat")
                   .Select(fn => new FileInfo(fn))
                   .OrderBy(f => f.CreationTime))  // this sorts with older dates first
           
                    {
                        MyHeartbeatFile = new StreamReader(f.ToString(), Encoding.Default);
                        zeile = "";
                        while (MyHeartbeatFile.Peek() != -1)
                        {
                            zeile = MyHeartbeatFile.ReadLine();
                            // Each Substring offset is the prefix length plus one, which also
                            // drops the character after the colon. Example: "USBSecure Server
                            // Heartbeat:" is 27 characters, so Substring(28) starts after the
                            // following space.
                            if (zeile.StartsWith(@"USBSecure Server Heartbeat:"))   // 28
                            {
                                gl_HeartbeatLastHeartbeat = zeile.Substring(28);
                                LabelLastHeartbeat.Content = gl_HeartbeatLastHeartbeat;
                            }
                            if (zeile.StartsWith(@"USBSecure Server Name:"))     //  23
                            {
                                gl_HeartbeatServerName = zeile.Substring(23);
                                LabelServerName.Content = gl_HeartbeatServerName;
                            }
                            if (zeile.StartsWith(@"USBSecure Server Version:"))    //  26
                            {
                                gl_HeartbeatServerVersion = zeile.Substring(26);
                                LabelServerVersion.Content = gl_HeartbeatServerVersion;
                            }
                            if (zeile.StartsWith(@"USBSecure Server Path:"))   // 23
                            {
                                gl_HeartbeatServerPath = zeile.Substring(23);
                            }
                        }
                        MyHeartbeatFile.Close();

                        // A heartbeat file not written in the last 10 seconds counts as a stopped
                        // server. Example: written at 12:00:00 and checked at 12:00:11 means red,
                        // while written at 12:00:05 means green.
                        DateTime compare_to_time = DateTime.Now;
                        compare_to_time = compare_to_time.AddSeconds(-10);
                        if (f.LastWriteTime < compare_to_time)
                        {
                            SwitchServerIconToRed();
                        }
                        else
                        {
                            SwitchServerIconToGreen();
                        }

                        // Shows the same \\server\drive$ path form that the log-file button opens.
                        LabelLocation.Content = @"\\" + gl_HeartbeatServerName + @"\" + gl_HeartbeatServerPath.Replace(":", "$");
                    }
                }
                catch (Exception)
                {
                    // Any error stops processing the remaining heartbeat files for this tick. Only
                    // the open reader is closed, and the icons are left as last set.
                    if (MyHeartbeatFile != null)
                        MyHeartbeatFile.Close();
                }
            }

        }

           /// <summary>
           /// Runs several independent jobs on each tick. It counts ticks for the help-text delay
           /// and the network check, and performs deferred actions that other handlers request by
           /// setting flags.
           /// </summary>
           void dispatcherTimer100_Tick(object sender, EventArgs e)
        {

            // Mouse Enter Imagebox with Infotext and Mouse stays there: Show helptext
            if (gl_InfoMouseEnter)
            {
                // The help text appears on the third tick after the mouse enters the info image.
                // The flag is cleared so it is shown only once per enter.
                gl_InfoCounter++;
                if (gl_InfoCounter > 2)
                {
                    gl_InfoCounter = 0;
                    gl_InfoMouseEnter = false;
                    ShowHelpText();
                }
            }

            if (gl_HideHelptext)
            {
                HideHelpText();
                gl_HideHelptext = false;
            }

            // Dateiinhalt für Ausgabebox einlesen (mit Tab über Button erreichbar)
            if (gl_ReadFileNow == true)
            {
                // The flag is cleared before ReadFile, so a failing read is not retried on every
                // tick. The list and undo history are rebuilt to match the freshly loaded text.
                gl_ReadFileNow = false;
                ReadFile(cfg_file);
                DisplayUserNames();  // Anzeige auf Usernamensanzeige setzen wenn der Editmodus verlassen wird.
                UndoCacheLeeren();   // Mit weg, sonst hat Undo/Redo zuviel im Buffer
            }

            // Fokus auf Listbox (mit Tab id 8) setzen
            if (gl_GiveFocusToListBox > 0)
            {
                // A countdown rather than a flag, so focus moves to the list a set number of ticks
                // later. TextBoxAusgabe_PreviewKeyDown uses a non-zero value to send arrow keys to
                // the list meanwhile.
                gl_GiveFocusToListBox--;
                if (gl_GiveFocusToListBox < 1)
                {
                    ListBoxWahl.Focus();
                    ListBoxWahl.ScrollIntoView(ListBoxWahl.SelectedItem);
                }
            }

            // Check regularly if Network is available
            gl_NetworkCheckCounter++;
            // The reachability test runs every 20th tick. It lists *.cfg files in the folder that
            // holds the config file, and any exception counts as a network failure.
            if(gl_NetworkCheckCounter>=20)
            {
                gl_NetworkCheckCounter = 0;
                try
                {

                    // Extract path from configfile path to make test
                        int position = (gl_CfgPath + "\\" + cfg_file).LastIndexOf("\\");
                        // LastIndexOf always finds the separator that was just inserted, so the
                        // folder is at least gl_CfgPath.
                        if (position > -1)
                        {
                            DirectoryInfo d = new DirectoryInfo((gl_CfgPath + "\\" + cfg_file).Substring(0, position));
                            FileInfo[] Configfiles = d.GetFiles("*.cfg");
                            // A successful listing resets the failure count and lifts a lockout
                            // that is in place.
                            gl_NoNetworkAvailable = 0;

                            // If not exception was thrown Network is still there:
                            if (gl_NoNetworkBlockade == true)
                            {
                                DisableNoNetworkBlockade();
                            }
                        }

                }
                catch (Exception)
                {
                    gl_NoNetworkAvailable++;
                    // The lockout starts only after three failed checks in a row. Example: fail,
                    // fail, success, fail leaves the counter at 1.
                    if (gl_NoNetworkAvailable >= 3)
                    {
                        EnableNoNetworkBlockade();
                    }
                }
            }





        }


        private void TextBoxAusgabe_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Replaces the default arrow handling with direct index changes. Up stops at index 0. Tab
        /// jumps into the editor with the caret at gl_StartIndexSelectedText instead of moving to
        /// the next control.
        /// </summary>
        private void ListBoxWahl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                int CurrentIndex = ListBoxWahl.SelectedIndex;
                CurrentIndex++;
                ListBoxWahl.SelectedIndex = CurrentIndex;
                e.Handled = true;
            }
            if (e.Key == Key.Up)
            {
                int CurrentIndex = ListBoxWahl.SelectedIndex;
                if (CurrentIndex > 0)
                    CurrentIndex--;
                ListBoxWahl.SelectedIndex = CurrentIndex;
                e.Handled = true;
            }


            if (e.Key == Key.Tab)
            {
                TextBoxAusgabe.Focus();
                TextBoxAusgabe.Select(gl_StartIndexSelectedText, 0);
                e.Handled = true;
            }
        }


        private void TextBoxAusgabe_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Setze Schalter bzw. timer für den Fokus hier.
            if (e.Key == Key.Down)
            {
                // While the list-focus countdown is still running, arrow keys in the editor go
                // back to the list instead of moving the caret.
                if (gl_GiveFocusToListBox > 0)
                {
                    ListBoxWahl.Focus();
                    e.Handled = true;
                }
            }


            if (e.Key == Key.Up)
            {
                if (gl_GiveFocusToListBox > 0)
                {
                    ListBoxWahl.Focus();
                    e.Handled = true;
                }
            }


        }

        

        private void TextBoxAusgabe_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // With Ctrl held, the wheel zooms the editor font instead of scrolling. Marking the
            // event handled stops the scroll.
            if (gl_CtrlIsPressedInEditor)
            {
                e.Handled = true;

                if (e.Delta>0)
                {
                IncreaseFontSize();
            }
            if (e.Delta < 0)
            {
                DecreaseFontSize();
            }
            }

            // Wenn wir von der Liste kommen selektiere die Zeile aus der Liste
            if (gl_WeComeFromListbox)
            {
                TextBoxAusgabe.Select(gl_StartIndexSelectedText, 0);
                gl_WeComeFromListbox = false;
                ComboBoxApply.Focus();    // wegen deaktiviertelt fokusloser bearbeitung
                TextBoxAusgabe.Focus();

            }
        }




        /// <summary>
        /// True for usb.cfg, bluetooth.cfg and thunderbolt.cfg in any letter case. In these files
        /// user entries are [bracketed] section headers rather than plain lines.
        /// </summary>
        private bool CfgIsUsbOrBthOrThunderbolt()
        {
            bool IsUsbOrBth = false;
            if (cfg_file.ToLower() == "usb.cfg" || cfg_file.ToLower() == "bluetooth.cfg" || cfg_file.ToLower() == "thunderbolt.cfg")
                IsUsbOrBth = true;

            return IsUsbOrBth;
        }

        /// <summary>
        /// Shows the warning label when a device config has no [AllUsers] section. The lines are
        /// re-read from the editor text first, so unsaved edits count.
        /// </summary>
        private void CheckForAllUsers()
        {
            if (!CfgIsUsbOrBthOrThunderbolt())
            {
                LabelWarning.Visibility = Visibility.Hidden;
                return;
            }

            ZeilenAktualisieren_AnhandTextBox();

            bool IsAllUsers = false;
            foreach (string zeile in gl_CfgZeilen)
            {
                if (ZeileIstUser(zeile).ToLower() == "allusers")
                {
                    IsAllUsers = true;
                    break;
                }
            }

            // The warning is shown only while the editor is enabled. When no AllUsers entry is
            // found and the editor is disabled, the label keeps its current visibility.
            if (IsAllUsers == false && TextBoxAusgabe.IsEnabled == true)
                LabelWarning.Visibility = Visibility.Visible;
            if (IsAllUsers == true)
                LabelWarning.Visibility = Visibility.Hidden;

        }


        /// <summary>
        /// Returns the user or section name a config line stands for, or "" when it has none.
        /// Comments and all spaces and tabs are removed first. Example for a device config: "
        /// [Sales Team]  # x" gives "SalesTeam", while a line without brackets gives "".
        /// </summary>
        public string ZeileIstUser(string MyZeile)
        {
            string result = "";

            // Remove Comments
            int CommentPos = MyZeile.IndexOf("#");
            if (CommentPos > -1)
            {
                MyZeile = MyZeile.Substring(0, CommentPos);
            }

            // Remove All Control chars (Tab, Space) from string
            MyZeile = MyZeile.Replace("\t", " ");
            MyZeile = MyZeile.Replace(" ", "");

            if (CfgIsUsbOrBthOrThunderbolt())
            {
                // For other config files the stripped line itself is the name. Here only a line
                // wrapped in brackets counts, and "[]" becomes "".
                if (MyZeile.StartsWith("[") && MyZeile.EndsWith("]"))
                {
                    MyZeile = MyZeile.Substring(1, MyZeile.Length - 2);
                }
                else
                    MyZeile = "";
            }

            if (MyZeile.Trim().Length > 0)
                result = MyZeile;
            return result;
        }


        /// <summary>
        /// Cuts the line at the first '#', keeping surrounding whitespace, unlike ZeileIstUser. A
        /// line with no '#' is returned unchanged.
        /// </summary>
        public string KommentarEntfernt(string zeile)
        {
            string result = zeile;

            // Remove Comments
            int CommentPos = zeile.IndexOf("#");
            if (CommentPos > -1)
            {
                result = zeile.Substring(0, CommentPos);
            }

            return result;
        }


        /// <summary>
        /// Fills gl_DomainUserList with one entry per user of the current domain, in the form
        /// "samAccountName | givenName sn | displayName", skipping missing parts.
        /// gl_DomainUsersComplete stays false until the whole search has finished without an
        /// exception.
        /// </summary>
        private void CreateDomainUserList()
        {
           


            // create your domain context based on a domain name
            try
            {
                using (PrincipalContext ctx = new PrincipalContext(ContextType.Domain, Environment.UserDomainName))
                {
                    // define a "query-by-example" principal - here, we search for a UserPrincipal 
                    using (var searcher = new PrincipalSearcher(new UserPrincipal(ctx)))
                    {
                        System.Console.WriteLine("Start");
                        gl_DomainUsersComplete = false;

                        foreach (Principal p in searcher.FindAll())
                        {
               
                            // The underlying DirectoryEntry is read for the raw attributes, so a
                            // value missing on one account only drops that part of the entry.
                            var up = p.GetUnderlyingObject() as DirectoryEntry;

                            string user = "";
                            if (up.Properties["samAccountName"].Value != null)
                                user += up.Properties["samAccountName"].Value + " | ";
                            if (up.Properties["givenName"].Value != null)
                                user += up.Properties["givenName"].Value + " ";
                            if (up.Properties["sn"].Value != null)
                                user += up.Properties["sn"].Value + " | ";
                            if (up.Properties["displayName"].Value != null)
                                user += up.Properties["displayName"].Value;

                         
                            gl_DomainUserList.Add(user);
                        }
                    }
                }

                System.Console.WriteLine("Fertig.");
                gl_DomainUsersComplete = true;
                System.Console.ReadLine();

            }
            catch (Exception) 
            {
            }
           

        }

        /// <summary>
        /// Shows the domain entry whose account name matches MyUsername in any letter case. The
        /// match needs " |" right after the name, so "abc" finds "abc | ..." but not "abcd | ...".
        /// </summary>
        private void ShowUserDetails(string MyUsername)
        {


            try
            {

                TextBoxUsername.Text = "";
                for (int i = 0; i < gl_DomainUserList.Count; i++)
                {
                    if (gl_DomainUserList[i].ToLower().StartsWith(MyUsername.ToLower() + " |"))
                    {
                        TextBoxUsername.Text = gl_DomainUserList[i];
                        break;
                    }
                }

            }
            catch (Exception) 
            {
            }

            // An empty result while the domain list is still being built is shown as "not yet
            // available" rather than as an unknown user.
            if (TextBoxUsername.Text == "" && gl_DomainUsersComplete == false)
                TextBoxUsername.Text = GLS("- User information not yet available -");

        }

        private void TextBoxAusgabe_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void TextBoxAusgabe_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Wenn wir von der Liste kommen selektiere die Zeile aus der Liste
            if (gl_WeComeFromListbox)
            {
                TextBoxAusgabe.Select(gl_StartIndexSelectedText, 0);
                gl_WeComeFromListbox = false;
                ComboBoxApply.Focus();    // wegen deaktiviertelt fokusloser bearbeitung
                TextBoxAusgabe.Focus();

            }
        }

        /// <summary>
        /// Selecting all on click lets a new search term overwrite the old one, and the clear image
        /// appears.
        /// </summary>
        private void TextBoxSuche_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBoxSuche.SelectAll();
            ImageX.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Clears the search, restores the placeholder label and gives focus back to the list.
        /// </summary>
        private void ImageX_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBoxSuche.Text = "";
            ImageX.Visibility = Visibility.Hidden;
            LabelSearch.Visibility = Visibility.Visible;
            ListBoxWahl.Focus();

            DecreaseTextBoxSuche();

        }

        /// <summary>
        /// In WPF, setting IsUndoEnabled to false clears the undo stack. Switching it straight back
        /// on starts a fresh history, so undo cannot step back into an earlier loaded file.
        /// </summary>
        public void UndoCacheLeeren()
        {
            TextBoxAusgabe.IsUndoEnabled = false;
            TextBoxAusgabe.IsUndoEnabled = true;
        }

        /// <summary>
        /// After an undo the line list and the user list are rebuilt from the editor text, because
        /// neither follows the text box on its own.
        /// </summary>
        private void SchrittZurueck()
        {
            TextBoxAusgabe.Focus();
            TextBoxAusgabe.Undo();
            ZeilenAktualisieren_AnhandTextBox();
            DisplayUserNames();
        }

        private void SchrittVorwaerts()
        {
            TextBoxAusgabe.Focus();
            TextBoxAusgabe.Redo();
            ZeilenAktualisieren_AnhandTextBox();
            DisplayUserNames();
        }

        private void ImageZurueck_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SchrittZurueck();
        }

        private void ImageVorwaerts_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SchrittVorwaerts();
        }

        private void ImageSaveNecessary_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ConfigSpeichern();
        }

        /// <summary>
        /// "Green" means the save-needed image replaces the normal save image. Both images call
        /// ConfigSpeichern when clicked.
        /// </summary>
        public void SwitchSaveImageToGreen()
        {
            ImageSave.Visibility = System.Windows.Visibility.Hidden;
            ImageSaveNecessary.Visibility = System.Windows.Visibility.Visible;
        }

        public void SwitchSaveImageToWhite()
        {
            ImageSave.Visibility = System.Windows.Visibility.Visible;
            ImageSaveNecessary.Visibility = System.Windows.Visibility.Hidden;
        }
        private void ImageSave_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ConfigSpeichern();
        }




        private void ImageTextsuche_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OpenSearchWindow();
        }

        /// <summary>
        /// Locks the editor and every device, navigation and save control while the config folder
        /// cannot be reached. DisableNoNetworkBlockade re-enables exactly the same set.
        /// </summary>
        private void EnableNoNetworkBlockade()
        {
            gl_NoNetworkBlockade = true;
            TextBoxInfo.Visibility=Visibility.Visible;
            ImageSaveNecessary.IsEnabled = false;
            ImageSave.IsEnabled = false;
            TextBoxAusgabe.IsEnabled = false;
            ImageUSB.IsEnabled = false;
            ImageUSBActive.IsEnabled = false;
            ImageBth.IsEnabled = false;
            ImageBthActive.IsEnabled = false;
            ImageEsata.IsEnabled = false;
            ImageEsataActive.IsEnabled = false;
            ImageFireWire.IsEnabled = false;
            ImageFireWireActive.IsEnabled = false;
            ImageSdCard.IsEnabled = false;
            ImageSdCardActive.IsEnabled = false;
            ImageCD.IsEnabled = false;
            ImageCDActive.IsEnabled = false;
            ImageFloppyActive.IsEnabled = false;
            ImageFloppy.IsEnabled = false;
            ListBoxWahl.IsEnabled = false;
            ImageRestore.IsEnabled = false;
            ImageHome.IsEnabled = false;
            LabelConfiguration.IsEnabled = false;
            ImageClients.IsEnabled = false;
            LabelInventory.IsEnabled = false;
            ImageDevices.IsEnabled = false;
            LabelDevices.IsEnabled = false;
            ImageTempDevice.IsEnabled = false;
            LabelTemporary.IsEnabled = false;

            // When the editor shows only the file-not-found text, nothing was ever loaded, so the
            // tick timer is stopped and the application exits after a restart message.
            if (TextBoxAusgabe.Text.StartsWith(GLS("File not found! ")))
            {
                dispatcherTimer100.Stop();
                msg(GLS(" Please restart USBSecure Admin."));
                System.Environment.Exit(0);
            }


        }

        private void DisableNoNetworkBlockade()
        {
            gl_NoNetworkBlockade = false;
            TextBoxInfo.Visibility = Visibility.Hidden;
            ImageSaveNecessary.IsEnabled = true;
            ImageSave.IsEnabled = true;
            TextBoxAusgabe.IsEnabled = true;
            ImageUSB.IsEnabled = true;
            ImageUSBActive.IsEnabled = true;
            ImageBth.IsEnabled = true;
            ImageBthActive.IsEnabled = true;
            ImageEsata.IsEnabled = true;
            ImageEsataActive.IsEnabled = true;
            ImageFireWire.IsEnabled = true;
            ImageFireWireActive.IsEnabled = true;
            ImageSdCard.IsEnabled = true;
            ImageSdCardActive.IsEnabled = true;
            ImageCD.IsEnabled = true;
            ImageCDActive.IsEnabled = true;
            ImageFloppyActive.IsEnabled = true;
            ImageFloppy.IsEnabled = true;
            ListBoxWahl.IsEnabled = true;
            ImageRestore.IsEnabled = true;
            ImageHome.IsEnabled = true;
            LabelConfiguration.IsEnabled = true;
            ImageClients.IsEnabled = true;
            LabelInventory.IsEnabled = true;
            ImageDevices.IsEnabled = true;
            LabelDevices.IsEnabled = true;
            ImageTempDevice.IsEnabled = true;
            LabelTemporary.IsEnabled = true;
        }

        private void ImageTempDevice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowTempDeviceDialog();
        }

        /// <summary>
        /// Picks the user, and possibly the computer, for the temporary-device dialog from
        /// whichever view is visible. With the list view hidden, the first selected list entry is
        /// used as the user and no computer is passed.
        /// </summary>
        private void ShowTempDeviceDialog()
        {
            string SelectedUsername = "";

            if (ListViewObjects.Visibility == System.Windows.Visibility.Hidden)    // Wenn die ListViewObjects nicht aktiv is, selektierten User aus listbox nehmen
            {
                if (ListBoxWahl.SelectedItems.Count > 0)
                {
                    SelectedUsername = ListBoxWahl.SelectedItems[0].ToString();
                }
                EnableTempDevice("", SelectedUsername, "");
                return;
            }

            string SelectedComputername = "";
            string SelectedUser = "";
            foreach (Teilnehmer grid_row in ListViewObjects.SelectedItems)
            {
                SelectedComputername = grid_row.Computer;
                SelectedUser = grid_row.User;
                int BackslashPos = SelectedUser.IndexOf("\\");
                if (BackslashPos > -1)
                {
                    SelectedUser = SelectedUser.Substring(BackslashPos + 1);
                }
            }
            EnableTempDevice(SelectedComputername, SelectedUser, "");

        }


        private void msg(string MyText)
        {
            MessageBox.Show(MyText);
        }

        /// <summary>
        /// Rebuilds the user list from gl_CfgZeilen using the same stripping as ZeileIstUser, then
        /// applies the search text as a case-insensitive substring filter.
        /// </summary>
        public void DisplayUserNames()
        {
        TextBoxUsername.Text = "";
            

            anzahl_benutzer = 0;
            ListBoxWahl.Items.Clear();
            ListBoxWahl.Refresh();

            for (int i = 0; i < gl_CfgZeilen.Count; i++)
            {

                string zeile = gl_CfgZeilen[i];

                // Remove Comments
                int CommentPos = zeile.IndexOf("#");
                if (CommentPos > -1)
                {
                    zeile = zeile.Substring(0, CommentPos);
                }

                // Remove All Control chars (Tab, Space) from string
                zeile = zeile.Replace("\t", " ");
                zeile = zeile.Replace(" ", "");

                if (CfgIsUsbOrBthOrThunderbolt())
                {
                    if (zeile.StartsWith("[") && zeile.EndsWith("]"))
                    {
                        string suchtext = TextBoxSuche.Text.Trim().ToLower();
                        if (suchtext != "")
                        {
                            zeile = zeile.Substring(1, zeile.Length - 2);
                            if (zeile.ToLower().Contains(suchtext))
                                ListBoxWahl.Items.Add(zeile);

                            // The count includes entries hidden by the search filter. Example:
                            // entries A, B and AllUsers with search "a" show A and AllUsers but
                            // still count 2 objects.
                            if (zeile.ToLower() != "allusers")
                                anzahl_benutzer++;
                        }
                        else
                        {
                            zeile = zeile.Substring(1, zeile.Length - 2);
                            ListBoxWahl.Items.Add(zeile);

                            if (zeile.ToLower() != "allusers")
                                anzahl_benutzer++;
                        }
                    }
                }
                else
                {
                    if (zeile.Length > 0)
                    {
                        string suchtext = TextBoxSuche.Text.Trim().ToLower();
                        if (suchtext != "")
                        {
                            if (zeile.ToLower().Contains(suchtext))
                                ListBoxWahl.Items.Add(zeile);

                            if (zeile.ToLower() != "allusers")
                                anzahl_benutzer++;
                        }
                        else
                        {
                            ListBoxWahl.Items.Add(zeile);
                            if (zeile.ToLower() != "allusers")
                                anzahl_benutzer++;
                        }
                    }
                }
            }



            // Buttons, including save, are released only after the list is built and only when the
            // file is not held by another user.
            if (!file_in_use)
            {
                enable_buttons = true; // Buttons (besonders Save) erst freigeben, wenn im Dispatcher Timer reingelesen
                ChangeButtonStatus();
            }
  

            TextBoxStatusHome.Text = "  " + anzahl_benutzer + GLS(" object(s)   |   ") + gl_CfgPath + "\\" + cfg_file;
            if (gl_ForScreenshot)
            {
                if(gl_CfgPath.Contains("\\devhost.example\\"))
                    TextBoxStatusHome.Text = TextBoxStatusHome.Text.Replace("devhost.example", "fileserver1");
                // In screenshot mode the status text becomes editable so other text can be pasted
                // over it.
                TextBoxStatusHome.IsReadOnly = false;   // to paste new text
            }


            // Test bei suche ob listitem überhaupt vorhanden ist.
            try { if (anzahl_benutzer > 0) ListBoxWahl.ScrollIntoView(ListBoxWahl.Items[0]); }
            catch(Exception) { }

            // This call re-splits the editor text into gl_CfgZeilen, so the line list is rebuilt
            // after it has been used here.
            CheckForAllUsers();

        }


        /// <summary>
        /// Makes gl_CfgZeilen and gl_CompleteCfgText follow the current editor text. Splitting
        /// keeps empty pieces, so a text ending in a newline yields a final empty line.
        /// </summary>
        private void ZeilenAktualisieren_AnhandTextBox()
        {

            string CompleteText = "";
            gl_CfgZeilen.Clear();
            foreach (string zeile in TextBoxAusgabe.Text.Split(new string[] { Environment.NewLine }, System.StringSplitOptions.None))
            {
                gl_CfgZeilen.Add(zeile);
                CompleteText = CompleteText + zeile + Environment.NewLine;
            }
            gl_CompleteCfgText = CompleteText;
           
        }
    }
}
