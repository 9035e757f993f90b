/*
 * Part of the admin window that creates temporary device activations, reads the ini settings,
 * writes the admin log, shows the help popup, starts the external device viewer and lists client
 * inventory files. Most actions communicate by writing files: a per-user .cfg into gl_CfgPath, and
 * empty or one-line .flag files into folders under gl_DevicesRwPath. When gl_ServerFromIni is
 * empty the code runs offline and uses owndir\cache for flags and inventory instead. ReadIni fills
 * the shared gl_* settings that CfgPathErmitteln, DevicesRwPathErmitteln and logg read.
 * ReadInventory builds gl_Inventory as Teilnehmer rows taken only from file names, and
 * ShowInventory and ShowConfiguration switch the window between the inventory view and the
 * configuration view.
 */
namespace USBSecureAdmin
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Media;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Diagnostics;
    using System.DirectoryServices;
    using System.DirectoryServices.AccountManagement;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.TextFormatting;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills the dialog with the given user, devices and computer and with the current date and
        /// time, waiting for OK. On OK it writes TempDevices---&lt;user&gt;.cfg with seven lines:
        /// user, computer, modified RW path, start date, start time, duration and devices. Next it
        /// writes restart flags and, for a named computer, shows an apply dialog. Because the file
        /// name comes from the user name and is opened without append, a new activation for the
        /// same user replaces the old one.
        /// </summary>
        private void EnableTempDevice(string MyGivenComputer, string MyGivenUser, string MyGivenDevices)
        {
            TempDeviceDlgBox dlg = new TempDeviceDlgBox();
            dlg.Title = GLS("Enable USB devices temporarily");
            dlg.ButtonCancel.Content = GLS("Cancel");
            dlg.TextBoxUser.Text = MyGivenUser;
            // Every " (logged off)" marker is removed, so "user1 (logged off)" becomes "user1" in
            // the box and later in the file name.
            if (MyGivenUser.Contains(" (logged off)"))
            {
                dlg.TextBoxUser.Text = MyGivenUser.Replace(" (logged off)", "");
            }
            dlg.TextBoxDevices.Text = MyGivenDevices;

            // Non-German layouts use "/" separators; the day and month boxes are also swapped
            // further down, so the fields read month/day/year there.
            if (USBSecure_Language != "german")
            {
                dlg.LabelDot1.Content = "/";
                dlg.LabelDot2.Content = "/";
            }

            // Jetziges Datum und Zeit
            DateTime AktuellesDatum = DateTime.Now;
            dlg.TextBoxStartDay.Text = AktuellesDatum.Day.ToString();
            // Day, month, hour and minute are zero-padded to two digits, so the 7th becomes "07"
            // and 9 o'clock becomes "09".
            if (dlg.TextBoxStartDay.Text.Length < 2)
            {
                dlg.TextBoxStartDay.Text = "0" + dlg.TextBoxStartDay.Text;
            }
            dlg.TextBoxStartMonth.Text = AktuellesDatum.Month.ToString();
            if (dlg.TextBoxStartMonth.Text.Length < 2)
            {
                dlg.TextBoxStartMonth.Text = "0" + dlg.TextBoxStartMonth.Text;
            }
            // Example for 7 April: German shows 07 in the first box and 04 in the second;
            // otherwise the first box holds 04 and the second 07. The date written to the file and
            // the parsed start time both follow box order, so outside German the month comes
            // first.
            if (USBSecure_Language != "german")
            {
                // Tag und Monat vertauschen
                string Tag = dlg.TextBoxStartDay.Text;
                dlg.TextBoxStartDay.Text = dlg.TextBoxStartMonth.Text;
                dlg.TextBoxStartMonth.Text = Tag;
            }
            dlg.TextBoxStartYear.Text = AktuellesDatum.Year.ToString();
            dlg.TextBoxHour.Text = AktuellesDatum.Hour.ToString();
            if (dlg.TextBoxHour.Text.Length < 2)
            {
                dlg.TextBoxHour.Text = "0" + dlg.TextBoxHour.Text;
            }
            dlg.TextBoxMinute.Text = AktuellesDatum.Minute.ToString();
            if (dlg.TextBoxMinute.Text.Length < 2)
            {
                dlg.TextBoxMinute.Text = "0" + dlg.TextBoxMinute.Text;
            }
            // Default duration of 60; the log text treats this value as minutes.
            dlg.TextBoxDuration.Text = "60";
            dlg.TextBoxComputer.Text = MyGivenComputer;

            dlg.ShowDialog();
            // DialogResult is nullable; only an explicit true continues, so Cancel or closing the
            // window writes nothing.
            if (dlg.DialogResult.HasValue)
            {
                if (dlg.DialogResult.Value)
                {
                    // User, computer and devices are trimmed and lowercased before writing, and
                    // the user name also becomes part of the cfg file name.
                    string username = dlg.TextBoxUser.Text.Trim().ToLower();
                    string computer = dlg.TextBoxComputer.Text.Trim().ToLower();
                    // An empty computer field is stored as "<AnyComputer>", which the apply step
                    // below recognises case-insensitively and skips.
                    if (computer == "")
                    {
                        computer = "<AnyComputer>";
                    }
                    string devices = dlg.TextBoxDevices.Text.Trim().ToLower();
                    // Replace removes every "usb\" prefix, so "USB\VID_1234&PID_ABCD" is stored as
                    // "vid_1234&pid_abcd".
                    devices = devices.Replace("usb\\", "");

                    // Backslashes become "|" and the first two characters are dropped. Example:
                    // "\\srv\devicesRW$" becomes "||srv|devicesRW$" and then "srv|devicesRW$".
                    // Values of two characters or fewer are kept as they are.
                    string rwpath = gl_DevicesRwPath.Replace("\\", "|");
                    if (rwpath.Length > 2)
                    {
                        rwpath = rwpath.Substring(2);
                    }

                    // If the cfg file cannot be written, the message is shown and the method
                    // returns before any flag file is created. The log entry is written only after
                    // the file has been closed successfully.
                    try
                    {
                        // write temp file
                        StreamWriter sw1 = new StreamWriter(gl_CfgPath + "\\TempDevices---" + username + ".cfg", false, Encoding.Default);
                        sw1.WriteLine(username);
                        sw1.WriteLine(computer);
                        sw1.WriteLine(rwpath);
                        sw1.WriteLine(dlg.TextBoxStartDay.Text.Trim() + "." + dlg.TextBoxStartMonth.Text.Trim() + "." + dlg.TextBoxStartYear.Text.Trim());
                        sw1.WriteLine(dlg.TextBoxHour.Text.Trim() + ":" + dlg.TextBoxMinute.Text.Trim());
                        sw1.WriteLine(dlg.TextBoxDuration.Text.Trim());
                        sw1.WriteLine(devices);
                        sw1.Close();
                        logg(GLS("Temporary USB activation for user ") + username +
                            GLS(" has been created (") + dlg.TextBoxStartDay.Text.Trim() + "." + dlg.TextBoxStartMonth.Text.Trim() + "." + dlg.TextBoxStartYear.Text.Trim() +
                            " " + dlg.TextBoxHour.Text.Trim() + ":" + dlg.TextBoxMinute.Text.Trim() + " / " + dlg.TextBoxDuration.Text + GLS(" min.) by ") + own_username + " (" + own_hostname + ")");
                    }
                    catch (System.Exception einfehler)
                    {
                        MessageBox.Show(einfehler.Message);
                        return;
                    }
                    // write flagfile
                    try
                    {
                        // An empty ServiceRestart flag named after the trimmed computer text, not
                        // lowercased and not replaced by "<AnyComputer>". Failures are ignored.
                        StreamWriter sw1 = new StreamWriter(gl_DevicesRwPath + "\\ServiceRestart\\" + dlg.TextBoxComputer.Text.Trim() + ".flag", false, Encoding.Default);
                        sw1.Close();
                    }
                    catch (System.Exception)
                    {
                    }
                    // Offline mode (no server in the ini) writes the same flag into owndir\cache
                    // as well.
                    if (gl_ServerFromIni.Trim() == "")
                    {
                        // offline-mode: write flagfile to cache
                        try
                        {
                            StreamWriter sw1 = new StreamWriter(owndir + "\\cache\\" + dlg.TextBoxComputer.Text.Trim() + ".flag", false, Encoding.Default);
                            sw1.Close();
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    try
                    {
                        // write additional flagfile if start time has already passed
                        string Starttime = dlg.TextBoxStartDay.Text + "." + dlg.TextBoxStartMonth.Text + "." + dlg.TextBoxStartYear.Text + " " + dlg.TextBoxHour.Text + ":" + dlg.TextBoxMinute.Text;
                        // DateTime.Parse reads the untrimmed box texts with the current culture. A
                        // parse failure, or a non-numeric duration in the next line, jumps to the
                        // outer catch, so no immediate flag is written.
                        DateTime StartDateTime = DateTime.Parse(Starttime);
                        int Duration = Int32.Parse(dlg.TextBoxDuration.Text);
                        DateTime MyNow = DateTime.Now;
                        // CompareTo returns -1 when the start lies before now. Example: start
                        // 10:00 and now 10:05 writes the additional
                        // "-TempDevicesImmediately.flag"; a start of 10:10 writes only the normal
                        // flag.
                        if (StartDateTime.CompareTo(MyNow) == -1)
                        {
                            try
                            {
                                StreamWriter sw1 = new StreamWriter(gl_DevicesRwPath + "\\ServiceRestart\\" + dlg.TextBoxComputer.Text.Trim() + "-TempDevicesImmediately.flag", false, Encoding.Default);
                                sw1.Close();
                            }
                            catch (System.Exception)
                            {
                            }
                        }

                    }
                    catch (System.Exception)
                    {
                    }

                    // The apply dialog is shown only for a concrete computer name. For an empty
                    // field or "<anycomputer>" the method ends without waiting. The dialog's
                    // result is not evaluated.
                    if (dlg.TextBoxComputer.Text.Trim() != "" && dlg.TextBoxComputer.Text.Trim().ToLower() != "<anycomputer>")
                    {
                        SaveDlgBox dlg2 = new SaveDlgBox("veryslow");
                        dlg2.LabelText.Content = GLS("Applying configuration to '") + dlg.TextBoxComputer.Text.Trim() + GLS("'...");
                        dlg2.Title = GLS("Applying configuration");
                        dlg2.ShowDialog();
                        if (dlg2.DialogResult.HasValue)
                        {
                            // do nothing
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares the stored gl_OldLineCount with the editor's current LineCount minus one.
        /// Example: 100 before and 75 now gives 25, so the warning asks Yes/No. A difference of 20
        /// or less, including a negative one after lines were added, returns Yes without asking.
        /// </summary>
        private MessageBoxResult CheckForDeletedLines()
        {
            int NewLineCount = TextBoxAusgabe.LineCount - 1;
            int Difference = gl_OldLineCount - NewLineCount;
            MessageBoxResult result = MessageBoxResult.Yes;
            if (Difference > 20)
            {
                string messageBoxText = GLS("You have deleted ") + Difference + GLS(" lines. Are you sure you want to save the configuration?");
                string caption = GLS("Warning");
                result = MessageBox.Show(messageBoxText, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            }

            return result;
        }

        private void UsersContextMenuItem_Click(Object sender, RoutedEventArgs e)
        {
            // Only the menu item named EnableTempDeviceIVD is handled. The first selected list
            // entry's text is passed as the user, with computer and devices left empty.
            if ((e.Source as MenuItem).Name == "EnableTempDeviceIVD")
            {
                if (ListBoxWahl.SelectedItems.Count == 0)
                {
                    return;
                }

                EnableTempDevice("", ListBoxWahl.SelectedItems[0].ToString(), "");
            }
        }

        /// <summary>
        /// Reads owndir\&lt;IniName&gt; line by line. Each key keeps the value of its last matching
        /// line, because GetIniLine hands back the previous value when a line does not match. The
        /// globals are assigned only after the whole file has been read. Any exception, such as a
        /// missing file, leaves every gl_* setting unchanged, including gl_AdminGuiLogging.
        /// </summary>
        private void ReadIni(string IniName)
        {
            string server = "";
            string rwserver = "";
            string logfile = "";
            string adminguilogging = "";

            try
            {
                System.IO.StreamReader file1 = new System.IO.StreamReader(owndir + "\\" + IniName, Encoding.Default);
                while (file1.Peek() != -1)
                {
                    string line1 = file1.ReadLine();
                    if (line1.Trim() != "")
                    {
                        server = GetIniLine(line1, "server", server);
                        rwserver = GetIniLine(line1, "rwserver", rwserver);
                        logfile = GetIniLine(line1, "logfile", logfile);
                        adminguilogging = GetIniLine(line1, "adminguilogging", adminguilogging);
                    }
                }
                file1.Close();

                // Server and RW server are trimmed here, but the log file path is stored as read.
                gl_ServerFromIni = server.Trim();
                gl_RWServerFromIni = rwserver.Trim();
                gl_LogfilePath = logfile;
                gl_AdminGuiLogging = true;
                // Admin logging stays on unless the value is "no" in any letter case.
                if (adminguilogging.ToLower() == "no")
                {
                    gl_AdminGuiLogging = false;
                }
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Splits at the first "=", so a value containing "=" is kept whole. The key part is
        /// trimmed and compared case-insensitively, and the value is returned untrimmed: "Server =
        /// \\HOST" yields " \\HOST". A line that starts with "=" or has no "=" returns the old
        /// value.
        /// </summary>
        private string GetIniLine(string line1, string value1, string oldvalue)
        {
            // line Remark:
            // We are searching in the current line ("line1"), for "value1" such as "server". Must be left site (name of variable) only
            // character "=" must follow with no spaces (e.g. "server=<value>")
            // If this is the case, we copy this value to "oldvalue"
            string found = oldvalue;
            int offset = line1.IndexOf("=");
            // "server+= \\HOST"   is not recognized, "server = \\HOST" is recognized
            if (offset > 0)
            {
                if (line1.Substring(0, offset).Trim().ToLower() == value1.ToLower())
                {
                    found = line1.Substring(offset + 1);
                }
            }

            return found;
        }

        /// <summary>
        /// The server value is used as a full share path if it contains a backslash; otherwise it
        /// is treated as a host, so "srv01" becomes "\\srv01\devices$". With no server known yet,
        /// USBSecure.ini is read first, which also sets the other gl_* settings, and owndir is the
        /// fallback.
        /// </summary>
        private string CfgPathErmitteln() 
        {
            if (gl_ServerFromIni != "")
            {
                // Server was passed from ini file
                if (gl_ServerFromIni.Contains("\\"))
                {
                    // share was passed
                    return gl_ServerFromIni.Trim();
                }
                else
                {
                    // only server name was passsed
                    return ("\\\\" + gl_ServerFromIni.Trim() + "\\devices$").Trim();
                }
            }
            else
            {
                ReadIni("USBSecure.ini"); 
                if (gl_ServerFromIni != "")
                {
                    // Server found in ini
                    if (gl_ServerFromIni.Contains("\\"))
                    {
                        // share was passed
                        return gl_ServerFromIni.Trim();
                    }
                    else
                    {
                        // only server name was passed
                        return ("\\\\" + gl_ServerFromIni.Trim() + "\\devices$").Trim();
                    }
                }
                else
                {
                    // use current directory
                    return owndir;
                }
            }
        }

        /// <summary>
        /// An explicit rwserver value is returned as it is. Otherwise the path is built from the
        /// server name, as "\\&lt;server&gt;\devicesRW$". With neither set the empty string is
        /// returned, and the offline branches elsewhere then use owndir\cache instead.
        /// </summary>
        private string DevicesRwPathErmitteln()
        {
            string result = "";

            if (gl_RWServerFromIni != "")
            {
                return gl_RWServerFromIni;
            }
            else
            {
                if (gl_ServerFromIni != "")
                {
                    return "\\\\" + gl_ServerFromIni + "\\devicesRW$";
                }
                else
                {
                    return result;
                }
            }
        }

        /// <summary>
        /// Appends one line "&lt;short date&gt; &lt;long time&gt;   &lt;text&gt;" to
        /// USBSecure-Admin.log in gl_LogfilePath, using the current culture's formats. It opens and
        /// closes the file on every call, does nothing when logging is off and swallows write
        /// errors.
        /// </summary>
        public void logg(string logtext)
        {
            if (gl_AdminGuiLogging == false)
            {
                return;
            }

            DateTime dt = DateTime.Now;
            try
            {
                StreamWriter sw1 = new StreamWriter(gl_LogfilePath + "\\USBSecure-Admin.log", true, Encoding.Default);
                sw1.WriteLine(dt.ToShortDateString() + " " + dt.ToLongTimeString() + "   " + logtext);
                sw1.Close();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The normal and the "Active" image of each device type get the same text, so the hint
        /// does not change with the icon's state; all texts pass through GLS for translation.
        /// </summary>
        private void CreateTooltips()
        {
            ImageCD.ToolTip = GLS("Show CD/DVD rights");
            ImageCDActive.ToolTip = GLS("Show CD/DVD rights");
            ImageFloppy.ToolTip = GLS("Show floppy disk rights");
            ImageFloppyActive.ToolTip = GLS("Show floppy disk rights");
            ImageEsata.ToolTip = GLS("Show eSATA rights");
            ImageEsataActive.ToolTip = GLS("Show eSATA rights");
            ImageFireWire.ToolTip = GLS("Show FireWire rights");
            ImageFireWireActive.ToolTip = GLS("Show FireWire rights");
            ImageSdCard.ToolTip = GLS("Show SD card rights");
            ImageSdCardActive.ToolTip = GLS("Show SD card rights");
            ImageApply.ToolTip = GLS("Apply configuration to computer (F4)");
            ImageRestore.ToolTip = GLS("Restore a previous version");
            ImageEditor.ToolTip = GLS("Open a copy of this file in editor");
            ImageNewUser.ToolTip = GLS("Add object (user or computer)");
            ImageDeleteUser.ToolTip = GLS("Delete user or computer");
            ImageSaveNecessary.ToolTip = GLS("Saving necessary (Ctrl-S)");
            ImageSave.ToolTip = GLS("Save (Ctrl-S)");
            ImageTextsuche.ToolTip = GLS("Search in text");
            ImageZurueck.ToolTip = GLS("Undo");
            ImageVorwaerts.ToolTip = GLS("Redo");
            ImageTempDevice.ToolTip = GLS("Enable USB device temporarily");
        }

        private void TextBoxStatusHome_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With the inventory list hidden, the double-click opens the configuration folder in
            // Explorer; otherwise it opens the Inventory folder under the RW path. Start errors
            // are ignored.
            if (ListViewObjects.IsVisible == false)
            {
                try
                {
                    System.Diagnostics.Process.Start("explorer.exe", gl_CfgPath);
                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                // Inventory anzeigen
                try
                {
                    System.Diagnostics.Process.Start("explorer.exe", gl_DevicesRwPath + "\\Inventory");
                }
                catch (System.Exception)
                {
                }
            }

        }

        private void MenuItemSave_Click(object sender, RoutedEventArgs e)
        {
            ConfigSpeichern();
        }

        private void ImageExplorerNotify_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the Notify folder under the RW path; any error from starting Explorer is
                // ignored.
                System.Diagnostics.Process.Start("explorer.exe", gl_DevicesRwPath + "\\Notify");
            }
            catch (System.Exception)
            {
            }
        }

        private void ImageInfo1_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
            // Entering the info icon resets gl_InfoCounter and sets the enter flag; leaving
            // requests hiding. RichTextBoxInfo_MouseEnter clears that request again, so moving
            // from the icon onto the popup keeps it open.
            gl_InfoMouseEnter = true;
            gl_InfoCounter = 0;
        }

        private void ImageInfo1_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            gl_InfoMouseEnter = false;
            gl_HideHelptext = true;
        }

        private void ShowHelpText()
        {
            // Builds an RTF fragment for the active file; "\fs18" sets a 9 pt font, since RTF
            // sizes are in half points. The line count passed along sizes the popup at 20 px per
            // line, so usb.cfg with 33 gets 660 px. Every cfg file other than the three named ones
            // gets the short 9-line list.
            if ((cfg_file_active == "usb.cfg") || (cfg_file_active == "bluetooth.cfg") || (cfg_file_active == "thunderbolt.cfg"))
            {
                if (cfg_file_active == "usb.cfg")
                {
                    string Text1 = @"\fs18 ";
                    // The RTF control words sit inside the GLS strings, so any translation has to
                    // keep "\b", "\b0" and "\par" intact.
                    Text1 = Text1 + GLS(@"\b \par Configuration for individual user \par \b0 [<username>] \par ... \par");
                    Text1 = Text1 + GLS(@"\b \par Configuration for all users \par \b0 [AllUsers] \par ... \par");
                    Text1 = Text1 + GLS(@"\b \par Configuration for single computer \par \b0 [host:<computername>] \par ... \par");
                    Text1 = Text1 + GLS(@"\b \par Allow a specific device \par \b0 usb\\Vid_1234&Pid_abcd \par");
                    Text1 = Text1 + GLS(@"\b \par Allow a device class \par \b0 service=USBSTOR \par");
                    Text1 = Text1 + GLS(@"\b \par Allow everything \par \b0 * \par");
                    Text1 = Text1 + GLS(@"\b \par Prohibit a device class \par \b0 blacklist-service=USBSTOR \par");
                    Text1 = Text1 + GLS(@"\b \par PowerUser \par \b0 >PowerUser \par");
                    Text1 = Text1 + GLS(@"\b \par Static entry \par \b0 static:usb\\Vid_1234&Pid_abcd \par");
                    Text1 = Text1 + GLS(@"\b \par Ignore entry \par \b0 ignore:usb\\Vid_1234&Pid_abcd \par");
                    Text1 = Text1 + GLS(@"\b \par Set KeyboardCount \par \b0 KeyboardCount=3 \par");
                    Text1 = Text1 + GLS(@"\b \par Configuration for local group (OT version only) \par \b0 [localgroup:<groupname>] \par \b0 ... \par");

                    ShowHelpText(ImageInfo1, Text1, 33);
                }

                if (cfg_file_active == "thunderbolt.cfg")
                {
                    string Text1 = @"\fs18 ";
                    Text1 = Text1 + GLS(@"\b \par Configuration for individual user \par \b0 [<username>] \par ... \par");
                    Text1 = Text1 + GLS(@"\b \par Configuration for all users \par \b0 [AllUsers] \par ... \par");
                    Text1 = Text1 + GLS(@"\b \par Configuration for single computer \par \b0 [host:<computername>] \par ... \par");
                    Text1 = Text1 + GLS(@"\b \par Allow a specific device \par \b0 SCSI\\DISK&VEN_ABCD&PROD_WXYZ\\12345678 \par");
                    Text1 = Text1 + GLS(@"\b \par Allow all devices of the same type \par \b0 SCSI\\DISK&VEN_ABCD&PROD_WXYZ\\* \par");
                    Text1 = Text1 + GLS(@"\b \par Allow everything \par \b0 * \par");
                    Text1 = Text1 + GLS(@"\b \par Configuration for local group (OT version only) \par \b0 [localgroup:<groupname>] \par \b0 ... \par");

                    ShowHelpText(ImageInfo1, Text1, 22);
                }

                if (cfg_file_active == "bluetooth.cfg")
                {
                    string Text1 = @"\fs18 ";
                    Text1 = Text1 + GLS(@"\b \par Configuration for individual user \par \b0 [<username>] \par ... \par");
                    Text1 = Text1 + GLS(@"\b \par Configuration for all users \par \b0 [AllUsers] \par ... \par");
                    Text1 = Text1 + GLS(@"\b \par Configuration for single computer \par \b0 [host:<computername>] \par ... \par");
                    Text1 = Text1 + GLS(@"\b \par Allow a specific device \par \b0 BTHLE\\DEV_E665E34F55EC \par");
                    Text1 = Text1 + GLS(@"\b \par Allow a device class \par \b0 service=BthLEEnum \par");
                    Text1 = Text1 + GLS(@"\b \par Allow everything \par \b0 * \par");
                    Text1 = Text1 + GLS(@"\b \par Allow file transfer \par \b0 AllowFiletransfer=yes \par");
                    Text1 = Text1 + GLS(@"\b \par Allow PAN network (Bluetooth Personal Area Network) \par \b0 AllowPanNetwork=yes \par");
                    Text1 = Text1 + GLS(@"\b \par Configuration for local group (OT version only) \par \b0 [localgroup:<groupname>] \par \b0 ... \par");

                    ShowHelpText(ImageInfo1, Text1, 26);
                }
            }
            else
            {
                string Text1 = @"\fs18 ";
                Text1 = Text1 + GLS(@"\b \par Allow devices for all users \par \b0 AllUsers \par");
                Text1 = Text1 + GLS(@"\b \par Allow devices for a specific user \par \b0 <username> \par");
                Text1 = Text1 + GLS(@"\b \par Allow devices for local group (OT version only) \par \b0 localgroup:<groupname> \par");
                ShowHelpText(ImageInfo1, Text1, 9);
            }

        }

        private void HideHelpText()
        {
            RichTextBoxInfo.Visibility = Visibility.Hidden;
        }

        public void ShowHelpText(Image MyImage, string MyText, int MyLines)
        {
            // Height is 20 px per requested line. The position starts from the image's margin
            // shifted by +20/-20, and the final margin adds another 90/20. Example: image margin
            // (100, 50) gives left 120 and top 30, so the popup sits at (210, 50).
            RichTextBoxInfo.Height = MyLines * 20;
            MyText = MyText.Replace(@"\r", '\r'.ToString());
            Thickness MyMargin = MyImage.Margin;
            double links = MyMargin.Left + 20;
            double oben = MyMargin.Top - 20;
            // If the popup would run past the window width, the left position is recalculated from
            // the window width.
            if (links + RichTextBoxInfo.Width + 400 > this.Width)
            {
                links = this.Width - RichTextBoxInfo.Width - RichTextBoxInfo.Width - 20;
            }
            // When the window is less than 160 px taller than the popup, the popup is moved to the
            // top.
            if (this.Height - 160 < RichTextBoxInfo.Height)
            {
                oben = 0;
            }
            RichTextBoxInfo.Margin = new Thickness(links + 90, oben + 20, 0, 0);

            RichTextBoxInfo.Visibility = Visibility.Visible;

            // After Clear the selection is empty, so Selection.Load inserts the parsed RTF as the
            // whole document content.
            RichTextBoxInfo.Document.Blocks.Clear();
            // MyText may not contain "\r". Replace with '\r'.ToString();
            MemoryStream stream1 = new MemoryStream(Encoding.UTF8.GetBytes(MyText));
            RichTextBoxInfo.Selection.Load(stream1, DataFormats.Rtf);

            TextPointer document1Start = RichTextBoxInfo.Document.ContentStart;
            // Both pointers sit at offset 0, so the selection collapses to the document start and
            // nothing appears highlighted.
            TextPointer document1End = document1Start.GetPositionAtOffset(0);
            TextPointer document1End2 = document1Start.GetPositionAtOffset(0);
            RichTextBoxInfo.Selection.Select(document1End, document1End2);
        }

        private void RichTextBoxInfo_MouseEnter(object sender, MouseEventArgs e)
        {
            gl_HideHelptext = false;
        }

        private void RichTextBoxInfo_MouseLeave(object sender, MouseEventArgs e)
        {
            gl_HideHelptext = true;
        }

        private void ButtonDevices_Click(object sender, RoutedEventArgs e)
        {
            UsbSecureDevicesDialog();
        }

        private void UsbSecureDevicesDialog()
        {
            // Get devices
            PcDlgBox dlg = new PcDlgBox();
            dlg.Title = GLS("Devices");
            dlg.LabelHeadline.Content = GLS("Show devices");
            dlg.ButtonCancel.Content = GLS("Cancel");
            // The last queried host is preferred; only if it is empty does the field take the
            // computer from ComboBoxApply.
            dlg.ComboBoxComputer.Text = gl_HostToQueryForDevices;
            dlg.TextBoxExplanation.Text = GLS("Specify the name of the computer whose devices are to be displayed.");
            if (dlg.ComboBoxComputer.Text == "")
            {
                dlg.ComboBoxComputer.Text = ComboBoxApply.Text;
            }
            try
            {
                // The history file under %LOCALAPPDATA%\temp holds one host per line, which become
                // the combo box entries; a missing file leaves the list empty.
                string[] lines = File.ReadLines(Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\temp\\USBSecure_ComboBoxApplyHistory.txt").ToArray();
                for (int i1 = 0; i1 < lines.Length; i1++)
                {
                    dlg.ComboBoxComputer.Items.Add(lines[i1]);
                }

            }
            catch (Exception)
            {
                // do nothing
            }

            dlg.ShowDialog();
            if (dlg.DialogResult.HasValue)
            {
                if (dlg.DialogResult.Value)
                {
                    // The chosen host is remembered in gl_HostToQueryForDevices, so the next
                    // opening of the dialog starts with it.
                    gl_HostToQueryForDevices = dlg.ComboBoxComputer.Text;
                    RunUsbSecureDevices(gl_HostToQueryForDevices);
                }
            }
        }

        private void RunUsbSecureDevices(string MyHostToQueryForDevices)
        {
            // Also sets the apply box to the host. A "<host>-GetDevices.flag" containing a single
            // space is written into DisabledDevices under the RW path, or into owndir\cache
            // offline, and write errors are ignored.
            ComboBoxApply.Text = MyHostToQueryForDevices;

            // Write a flag file to the XMLDir with ".flag" extension
            string GetDevicesFileFullPath = gl_DevicesRwPath + "\\DisabledDevices\\" + MyHostToQueryForDevices + "-GetDevices.flag";
            if (gl_ServerFromIni.Trim() == "")
            {
                GetDevicesFileFullPath = owndir + "\\cache\\" + MyHostToQueryForDevices + "-GetDevices.flag";
            }
            try
            {
                StreamWriter sw1 = new StreamWriter(GetDevicesFileFullPath, false, Encoding.Default);
                sw1.WriteLine(" ");
                sw1.Close();
            }
            catch (System.Exception)
            {
                // do nothing
            }

            
            // Arguments are host, quoted folder and language. Example with host "pc1", RW path
            // "\\srv\devicesRW$" and German: pc1 "\\srv\devicesRW$\DisabledDevices" german.
            string Parameter = MyHostToQueryForDevices + " \"" + gl_DevicesRwPath + "\\DisabledDevices\" " + USBSecure_Language;
            if (gl_ServerFromIni.Trim() == "")
            {
                Parameter = MyHostToQueryForDevices + " \"" + owndir + "\\cache\" " + USBSecure_Language;
            }
            // USBSecure-Devices.exe is looked up first in owndir and then in owndir\bin; if it is
            // in neither, a message names owndir as the target directory.
            if (File.Exists(owndir + "\\USBSecure-Devices.exe"))
            {
                System.Diagnostics.Process.Start(owndir + "\\USBSecure-Devices.exe", Parameter);
            }
            else
            {
                if (File.Exists(owndir + "\\bin\\USBSecure-Devices.exe"))
                {
                    System.Diagnostics.Process.Start(owndir + "\\bin\\USBSecure-Devices.exe", Parameter);
                }
                else
                {
                    msg(GLS("The file USBSecure-Devices.exe was not found. Please copy the file to the directory ") + owndir + ".");
                }
            }
        }

        /// <summary>
        /// Sorts by the property named in the clicked header's Tag. The old arrow adorner and sort
        /// description are removed first, so only one column is ever sorted. Clicking the same
        /// column while it is ascending switches to descending; any other click sorts ascending.
        /// Example: Date, Date, Date gives ascending, descending, ascending.
        /// </summary>
        private void SortClickListViewObjects(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader column = (sender as GridViewColumnHeader);
            string sortBy = column.Tag as string;
            if (_CurSortCol != null)
            {
                AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
                ListViewObjects.Items.SortDescriptions.Clear();
            }

            ListSortDirection newDir = ListSortDirection.Ascending;
            if (_CurSortCol == column && _CurAdorner.Direction == newDir)
                newDir = ListSortDirection.Descending;

            _CurSortCol = column;
            _CurAdorner = new SortAdorner(_CurSortCol, newDir);
            AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner);
            ListViewObjects.Items.SortDescriptions.Add(new SortDescription(sortBy, newDir));
        }

        private void ListViewObjects_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ListViewObjects.SelectedItems.Count == 0)
            {
                return;
            }

            string MyComputer = "";
            string MyUser = "";
            // With several rows selected, the last one enumerated supplies the computer and user.
            foreach (Teilnehmer TN in ListViewObjects.SelectedItems)
            {
                MyComputer = TN.Computer;
                MyUser = TN.User;
            }

            gl_HostToQueryForDevices = MyComputer;
            gl_UserToQueryForDevices = MyUser;
            // Starts the device viewer for the row's computer without showing the host dialog.
            RunUsbSecureDevices(gl_HostToQueryForDevices);
        }

        private void ListViewObjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string MyComputer = "";
            string MyUser = "";
            // The last selected row wins here as well, and every row visited updates
            // gl_HostToQueryForDevices.
            foreach (Teilnehmer TN in ListViewObjects.SelectedItems)
            {
                MyComputer = TN.Computer;
                MyUser = TN.User;
                gl_HostToQueryForDevices = TN.Computer;
            }

            int offset = MyUser.LastIndexOf("\\");
            if (offset > -1)
            {
                MyUser = MyUser.Substring(offset + 1);
            }
            ShowUserDetails(MyUser);
        }

        /// <summary>
        /// Builds gl_Inventory only from the names of Inventory-*.txt files; the file contents are
        /// not read. The list's ItemsSource is cleared through Dispatcher.Invoke, which runs that
        /// step on the window's thread. This lets the method run from the thread that ShowInventory
        /// starts.
        /// </summary>
        private void ReadInventory()
        {
            string MyHost = "";
            string MyUser = "";
            string MyVersion = "";
            string MyDate = "";
            string MyFile = "";
            DateTime MyFileDate = DateTime.Now;

            // clear current table
            Dispatcher.Invoke(new Action(() => { ListViewObjects.ItemsSource = null; }));

            gl_Inventory.Clear();

            string MyIPs = "";
            string InventoryPath = gl_DevicesRwPath + "\\Inventory";
            // Offline, inventory files are read from owndir\cache instead of the Inventory folder.
            if (gl_ServerFromIni.Trim() == "")
            {
                InventoryPath = owndir + "\\cache";
            }
            try
            {
                foreach (string file1 in Directory.GetFiles(InventoryPath, "Inventory-*.txt"))
                {
                    MyFile = file1;
                    DateTime MyNow = DateTime.Now;
                    MyIPs = "";
                    string[] stringSeparators = new string[] { "---" };
                    string[] MyParts;
                    MyParts = MyFile.Split(stringSeparators, StringSplitOptions.None);
                    if (MyParts.Length == 5)
                    {
                        MyHost = MyParts[0];
                        int offset = MyHost.LastIndexOf("Inventory-");
                        if (offset > -1)
                        {
                            // Adding 10 skips the length of "Inventory-", which also drops the
                            // folder part of the first chunk.
                            MyHost = MyHost.Substring(offset + 10);
                        }
                        MyUser = MyParts[1].Replace("##", "\\");
                        if (MyUser == @"'NoDomain'\'LoggedOff'")
                        {
                            MyUser = "<LoggedOff>";
                        }
                        MyIPs = MyParts[2].Replace("##", " | ");
                        MyVersion = MyParts[3];
                        MyDate = MyParts[4];
                        // Anything from " - Kopie" onward is cut, and then a trailing ".txt".
                        offset = MyDate.IndexOf(" - Kopie");
                        if (offset > -1)
                        {
                            MyDate = MyDate.Substring(0, offset);
                        }
                        if (MyDate.EndsWith(".txt"))
                        {
                            MyDate = MyDate.Substring(0, MyDate.Length - 4);
                        }
                        offset = MyDate.IndexOf("  ");
                        if (offset > -1)
                        {
                            // A double space before a one-digit day becomes " 0", so "Apr  7
                            // 17-33-35 2018" splits into four parts: "Apr", "07", "17-33-35",
                            // "2018".
                            MyDate = MyDate.Replace("  ", " 0");
                        }
                        string[] MyDateParts;
                        MyDateParts = MyDate.Split(' ');
                        if (MyDateParts.Length == 4)
                        {
                            // Expected: something like Apr 7 17-33-35 2018
                            string MyMonth = MyDateParts[0];
                            // English month abbreviations become two-digit numbers; an
                            // unrecognised month stays as text, and parsing the date then fails.
                            if (MyMonth == "Jan") { MyMonth = "01"; }
                            if (MyMonth == "Feb") { MyMonth = "02"; }
                            if (MyMonth == "Mar") { MyMonth = "03"; }
                            if (MyMonth == "Apr") { MyMonth = "04"; }
                            if (MyMonth == "May") { MyMonth = "05"; }
                            if (MyMonth == "Jun") { MyMonth = "06"; }
                            if (MyMonth == "Jul") { MyMonth = "07"; }
                            if (MyMonth == "Aug") { MyMonth = "08"; }
                            if (MyMonth == "Sep") { MyMonth = "09"; }
                            if (MyMonth == "Oct") { MyMonth = "10"; }
                            if (MyMonth == "Nov") { MyMonth = "11"; }
                            if (MyMonth == "Dec") { MyMonth = "12"; }
                            string MyYear = MyDateParts[3];
                            string MyDay = MyDateParts[1];
                            if (MyDay.Length == 1)
                            {
                                MyDay = "0" + MyDay;
                            }
                            string MyTime = MyDateParts[2].Replace("-", ":");
                            // Rebuilds the date as "yyyy-MM-dd HH:mm:ss", for example "2018-04-07
                            // 17:33:35". This form parses reliably and sorts correctly as a plain
                            // string.
                            MyDate = MyYear + "-" + MyMonth + "-" + MyDay + " " + MyTime;

                            // get age
                            try
                            {
                                MyFileDate = DateTime.Parse(MyDate);
                            }
                            catch (Exception)
                            {
                                // An unparsable date counts as DateTime.MinValue, which is older
                                // than 56 days and so gets the faintest colour. The text date is
                                // still shown.
                                MyFileDate = DateTime.MinValue;

                            }
                            string MyColor = "#2000FF00"; // green (younger than 28 days)
                            if ((MyNow - MyFileDate).TotalDays > 28)
                            {
                                MyColor = "#33FFF700"; // yellow (28-56 days old)
                            }
                            if ((MyNow - MyFileDate).TotalDays > 56)
                            {
                                MyColor = "#15000000"; // invisible = white (56- days old)
                            }

                            // A file dated today overrides the age colours above.
                            if ((MyFileDate.Day == MyNow.Day) && (MyFileDate.Month == MyNow.Month) && (MyFileDate.Year == MyNow.Year))
                            {
                                MyColor = "#4000FF00"; // heute: dunkler grün
                            }

                            // add item
                            gl_Inventory.Add(new Teilnehmer { Computer = MyHost, User = MyUser, IP = MyIPs, Version = MyVersion, Date = MyDate, Color = MyColor });
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }

            // The list is sorted newest first by the date string. An exception during the scan,
            // such as a missing folder, keeps the rows collected up to that point.
            gl_Inventory = gl_Inventory.OrderByDescending(o => o.Date).ToList();
        }

        private void ShowStatuslineClients(int MyCounter)
        {
            TextBoxStatusHome.Visibility = Visibility.Hidden;
            // Hides the home status line and shows the object count with the Inventory folder;
            // offline, only the count is shown.
            TextBoxStatusClients.Text = "  " + MyCounter + GLS(" object(s)   |   ") + gl_DevicesRwPath + "\\Inventory";
            if (gl_ServerFromIni.Trim() == "")
            {
                TextBoxStatusClients.Text = "  " + MyCounter + GLS(" object(s)");
            }
        }
        private string GetValue(string line1, string value1, string oldvalue)
        {
            // line Bemerkung:
            // wir suchen in der aktuellen Zeile ("line1"), nach "value1" wie z.B "server". Muss links stehen
            // danach muss ":" stehen, ohne Leerzeichen vorher (z.B "server:<value>:")
            // falls dem so ist, kopieren wir diesen Wert nach "oldvalue"
            string found = oldvalue;
            int offset = line1.IndexOf(":");
            // "server :192.168.1.20:"   wird nicht erkannt, "server:192.168.1.20:" wird erkannt
            if (offset > 0)
            {
                if (line1.Substring(0, offset).Trim().ToLower() == value1.ToLower())
                {
                    found = line1.Substring(offset + 1);

                    int offset2 = found.LastIndexOf(":");
                    if (offset2 > 0)
                    {
                        found = found.Substring(0, offset2);
                    }
                }
            }

            return found;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void ShowInventory()
        {
            // The user filter text is kept separately per view: the current text is stored for the
            // configuration view, and the one last used for inventory is restored.
            gl_SaveUserHome = TextBoxUsername.Text;
            TextBoxUsername.Text = gl_SaveUserClients;
            TextBoxStatusClients.Visibility = Visibility.Visible;
            TextBoxStatusHome.Visibility = Visibility.Hidden;
            if (gl_ClientsFilterOn)
            {
                ImageXClients.Visibility = Visibility.Visible;
            }
            LabelClients.Visibility = Visibility.Visible;
            TextBoxSearchClients.Visibility = Visibility.Visible;
            if (gl_FilterAlreadyClicked == false)
            {
                TextBoxFilterLabel.Visibility = Visibility.Visible;
            }
            ImageRefresh.Visibility = Visibility.Visible;
            RectangleHome.Visibility = Visibility.Hidden;
            RectangleClients.Visibility = Visibility.Visible;
            ListViewObjects.Margin = new Thickness(73, 61, 10, 42);
            ListViewObjects.Visibility = Visibility.Visible;
            RectangleHideButtons.Visibility = Visibility.Visible;
            ImageExport.Visibility = Visibility.Visible;
            // Inventory files are read only when the list is empty, so returning to this view
            // keeps the rows already loaded.
            if (ListViewObjects.Items.Count == 0)
            {
                StartReadInventoryThread();
            }
        }

        private void ShowConfiguration()
        {
            RectangleHideButtons.Visibility = Visibility.Hidden;
            LabelClients.Visibility = Visibility.Hidden;
            ImageRefresh.Visibility = Visibility.Hidden;
            TextBoxSearchClients.Visibility = Visibility.Hidden;
            TextBoxFilterLabel.Visibility = Visibility.Hidden;
            ImageXClients.Visibility = Visibility.Hidden;
            // Restores the user text saved by ShowInventory. Clearing SortDescriptions means the
            // inventory comes back unsorted by header.
            TextBoxUsername.Text = gl_SaveUserHome;
            RectangleHome.Visibility = Visibility.Visible;
            RectangleClients.Visibility = Visibility.Hidden;
            ListViewObjects.Visibility = Visibility.Hidden;
            ListViewObjects.Items.SortDescriptions.Clear();
            TextBoxStatusHome.Visibility = Visibility.Visible;
            TextBoxStatusClients.Visibility = Visibility.Hidden;
            TextBoxStatusClients.Visibility = Visibility.Hidden;
            ImageExport.Visibility = Visibility.Hidden;
        }

        private void LabelInventory_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowInventory();
        }
    }
}
