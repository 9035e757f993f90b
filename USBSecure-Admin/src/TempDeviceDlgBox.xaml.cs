/*
 * Collects a user, an optional computer, a list of USB device IDs, a start date and time and a
 * duration in minutes for temporarily enabling USB devices. The constructor localizes every
 * caption through MainWindow.GLS and loads the ten most recently written TempDevices---*.cfg files
 * into gl_HistoryEntries, newest first. Back and Forward step through those entries, and
 * DisplayData spreads each one over the text boxes. The fields can also be filled from clipboard
 * text or from a drag and drop, which is checked against a file under LOCALAPPDATA. OK sets
 * DialogResult to true only after DateIsValid and the field checks pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;



namespace USBSecureAdmin
{
    public partial class TempDeviceDlgBox : Window
    {
        /// <summary>
        /// Initialized before the constructor runs, so the application's main window must already
        /// be a MainWindow, or the cast throws.
        /// </summary>
        public MainWindow myMainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

        /// <summary>
        /// Makes the first Back press show entry 0 without moving the index, so the newest entry is
        /// not skipped.
        /// </summary>
        bool gl_BackAlreadyPressed = false;
        /// <summary>
        /// Whole text of each history file, index 0 being the newest; ReadHistory adds at most ten.
        /// </summary>
        List<string> gl_HistoryEntries = new List<string>();
        /// <summary>
        /// Position in gl_HistoryEntries: Back raises it toward older entries and Forward lowers it
        /// toward 0.
        /// </summary>
        int gl_CurrentFileNumber = 0;

        public TempDeviceDlgBox()
        {
            this.InitializeComponent();
            this.Owner = System.Windows.Application.Current.MainWindow;
            TextBoxUser.Focus();
            this.Title = myMainWindow.GLS("Enable USB devices temporarily");
            this.LabelHeadline.Content = myMainWindow.GLS("Enable USB devices temporarily");
            this.TextBoxDescription.Text = myMainWindow.GLS("Enable USB devices for a specific user for a limited time.");

            this.ButtonFromClipboard.Content = myMainWindow.GLS("From Clipboard");
            this.LabelUser.Content = myMainWindow.GLS("User");
            this.TextBoxDescriptionUser.Text = myMainWindow.GLS("Enter the user for whom the USB device(s) is/are to be temporarily enabled here. Example: miller");
            this.TextBoxDescriptionComputer.Text = myMainWindow.GLS("Required to enable the device directly. Leave the field empty if you do not know the computer name. Example: PC1234");
            this.LabelDevices.Content = myMainWindow.GLS("USB device(s)");
            this.TextBoxDescriptionDevices.Text = myMainWindow.GLS("Enter up to 16 USB devices here that are to be temporarily enabled. One device per line. Example: vid_1234&pid_5678") + Environment.NewLine + myMainWindow.GLS("Or just drag the device from 'USBSecure Devices' here.");
            this.LabelStartDate.Content = myMainWindow.GLS("Start date");
            this.LabelStartTime.Content = myMainWindow.GLS("Start time");
            this.LabelDuration.Content = myMainWindow.GLS("Duration (minutes)");
            this.ButtonFromClipboard.ToolTip = myMainWindow.GLS("Paste from notification mail");
            ButtonNow.Content = myMainWindow.GLS("now");
            // Nothing is newer than entry 0, so Forward starts disabled; ReadHistory disables Back
            // when no history file was read.
            ButtonForward.IsEnabled = false;
            ReadHistory();

        }

        /// <summary>
        /// The checks run in this order, and the first one that fails shows a message, focuses the
        /// field and keeps the dialog open. The user check is case-insensitive and trimmed, but the
        /// backslash test looks at the raw text.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (!DateIsValid())
                return;
            if (TextBoxUser.Text.Trim() == "")
            {
                System.Windows.MessageBox.Show(myMainWindow.GLS("Please specify a user."));
                TextBoxUser.Focus();
                return;
            }
            if (TextBoxUser.Text.Trim().ToLower() == "allusers")
            {
                System.Windows.MessageBox.Show(myMainWindow.GLS("Not possible for 'AllUsers'."));
                TextBoxUser.Focus();
                return;
            }
            if (TextBoxUser.Text.Contains("\\"))
            {
                System.Windows.MessageBox.Show(myMainWindow.GLS("Please provide username without domain."));
                TextBoxUser.Focus();
                return;
            }
            if (TextBoxDevices.Text.Trim() == "")
            {
                System.Windows.MessageBox.Show(myMainWindow.GLS("Please specify at least 1 USB device."));
                TextBoxDevices.Focus();
                return;
            }
            this.DialogResult = true;
        }


        /// <summary>
        /// Joins the five boxes into a dotted date and a colon time, which Convert.ToDateTime
        /// parses with the current culture. Any parse failure or a non-integer duration ends up in
        /// the catch as "Invalid period". The period is rejected only when both start and end are
        /// before now, so a period already under way passes: start 10:00, 30 minutes, now 10:15
        /// gives an end of 10:30, which is valid.
        /// </summary>
        private bool DateIsValid()
        {
            bool MyRetValue = true;
            try
            {

                string MyStartDate = TextBoxStartDay.Text + "." + TextBoxStartMonth.Text + "." + TextBoxStartYear.Text + " " + TextBoxHour.Text + ":" + TextBoxMinute.Text;
                DateTime MyStart = Convert.ToDateTime(MyStartDate);
                int MyPeriod = System.Convert.ToInt32(TextBoxDuration.Text);

                DateTime MyNow = System.DateTime.Now;
                DateTime MyEnd = MyStart.AddMinutes(MyPeriod);

                if ((MyStart.CompareTo(MyNow) == -1) && MyEnd.CompareTo(MyNow) == -1)
                {
                    System.Windows.MessageBox.Show(myMainWindow.GLS("The period is in the past."));
                    MyRetValue = false;
                }
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show(myMainWindow.GLS("Invalid period."));
                MyRetValue = false;
            }
            return MyRetValue;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// With three entries, successive presses show entries 0, 1, 2, 2, because the index is
        /// clamped to Count - 1. The button is disabled when there is no history, so entry 0 is
        /// never read from an empty list.
        /// </summary>
        private void ButtonBack_Click(object sender, RoutedEventArgs e)
        {

            if (!gl_BackAlreadyPressed)
            {
                gl_BackAlreadyPressed = true;
                DisplayData(gl_HistoryEntries[0]);
            }
            else
            {
                gl_CurrentFileNumber += 1;
                if (gl_CurrentFileNumber >= gl_HistoryEntries.Count)
                    gl_CurrentFileNumber -= 1;
                DisplayData(gl_HistoryEntries[gl_CurrentFileNumber]);
            }
            EnableDisableButtons();

        }

        /// <summary>
        /// Returns at 0 so the index never goes below the newest entry.
        /// </summary>
        private void ButtonForward_Click(object sender, RoutedEventArgs e)
        {
            if (gl_CurrentFileNumber == 0)
                return;
            gl_CurrentFileNumber -= 1;
            if (gl_CurrentFileNumber < 0)
                gl_CurrentFileNumber = 0;
            DisplayData(gl_HistoryEntries[gl_CurrentFileNumber]);
            EnableDisableButtons();
        }

        /// <summary>
        /// With a single entry both buttons end up disabled after the first Back, because index 0
        /// is already the last one.
        /// </summary>
        private void EnableDisableButtons()
        {
            if (gl_CurrentFileNumber > 0)
                ButtonForward.IsEnabled = true;
            else
                ButtonForward.IsEnabled = false;
            if (gl_CurrentFileNumber >= gl_HistoryEntries.Count - 1)
                ButtonBack.IsEnabled = false;
            else
                ButtonBack.IsEnabled = true;
        }


        private void DisplayData(string MyData)
        {
            string[] zeilentrenner = new string[] { "\r\n" };
            string[] zeilenliste = MyData.Split(zeilentrenner, StringSplitOptions.None);

            // A missing line or date or time part throws here and stops the filling, so the later
            // boxes keep whatever they showed before. Setting the devices before the date keeps
            // them even when the date is malformed.
            try
            {
                TextBoxUser.Text = zeilenliste[0];
                TextBoxComputer.Text = zeilenliste[1];
                TextBoxDevices.Text = zeilenliste[6];

                string[] dateseperat = zeilenliste[3].Split('.');
                TextBoxStartDay.Text = dateseperat[0];
                TextBoxStartMonth.Text = dateseperat[1];
                TextBoxStartYear.Text = dateseperat[2];

                string[] timeseperat = zeilenliste[4].Split(':');
                TextBoxHour.Text = timeseperat[0];
                TextBoxMinute.Text = timeseperat[1];
                TextBoxDuration.Text = zeilenliste[5];
            }
            catch (Exception)
            {
            }

            // Appends up to fifteen more device lines, 7 to 21, one per text line, giving at most
            // sixteen devices; any further lines are ignored.
            try
            {
                if (zeilenliste.Length > 7)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[7];
                if (zeilenliste.Length > 8)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[8];
                if (zeilenliste.Length > 9)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[9];
                if (zeilenliste.Length > 10)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[10];
                if (zeilenliste.Length > 11)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[11];
                if (zeilenliste.Length > 12)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[12];
                if (zeilenliste.Length > 13)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[13];
                if (zeilenliste.Length > 14)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[14];
                if (zeilenliste.Length > 15)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[15];
                if (zeilenliste.Length > 16)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[16];
                if (zeilenliste.Length > 17)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[17];
                if (zeilenliste.Length > 18)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[18];
                if (zeilenliste.Length > 19)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[19];
                if (zeilenliste.Length > 20)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[20];
                if (zeilenliste.Length > 21)
                    TextBoxDevices.Text += Environment.NewLine + zeilenliste[21];
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// Files are sorted by LastWriteTime, newest first. The first ten are read whole with
        /// Encoding.Default, and every older file is moved to the Backup subfolder. The counter
        /// goes up before the read, so an unreadable file is skipped silently but still takes one
        /// of the ten places.
        /// </summary>
        private void ReadHistory()
        {
            int z = 0;

            // Create the collection of FileInfo objects.
            foreach (System.IO.FileInfo MyHistoryFile in System.IO.Directory.GetFiles(myMainWindow.gl_CfgPath, "TempDevices---*.cfg")
                .Select(fn => new System.IO.FileInfo(fn))
                .OrderByDescending(f => f.LastWriteTime))
            {
                z++;
                if (z > 10)
                    MoveToBackupFolder(MyHistoryFile.ToString());
                else
                {
                    try
                    {
                        System.IO.StreamReader ReadFromFile = new System.IO.StreamReader(MyHistoryFile.ToString(), System.Text.Encoding.Default);
                        gl_HistoryEntries.Add(ReadFromFile.ReadToEnd());
                        ReadFromFile.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            if (gl_HistoryEntries.Count == 0)
                ButtonBack.IsEnabled = false;

        }


        /// <summary>
        /// Keeps only the part after the last backslash and moves the file into gl_CfgPath\Backup.
        /// A failure, such as a missing folder or a file already there, is swallowed, so the file
        /// stays where it is and is handled again the next time the dialog opens.
        /// </summary>
        private void MoveToBackupFolder(string MyFilename)
        {
            try
            {
                string Filename = MyFilename.Substring(MyFilename.LastIndexOf(@"\") + 1);
                System.IO.File.Move(MyFilename, myMainWindow.gl_CfgPath + @"\Backup\" + Filename);
            }
            catch (Exception)
            {
            }

        }

        private void ButtonNow_Click(object sender, RoutedEventArgs e)
        {
            RefreshTime();
        }


        /// <summary>
        /// Fills the start boxes with the current local time and pads each part to two digits. On 5
        /// March at 9:07 this gives day "05", month "03", hour "09" and minute "07"; the year is
        /// left at four digits.
        /// </summary>
        private void RefreshTime()
        {
            DateTime myDateTime = System.DateTime.Now;

            TextBoxStartDay.Text = myDateTime.Day.ToString();
            if (TextBoxStartDay.Text.Length < 2)
                TextBoxStartDay.Text = "0" + TextBoxStartDay.Text;

            TextBoxStartMonth.Text = myDateTime.Month.ToString();
            if (TextBoxStartMonth.Text.Length < 2)
                TextBoxStartMonth.Text = "0" + TextBoxStartMonth.Text;

            // For any language other than german the two boxes are swapped, so the day box then
            // holds "03" and the month box "05". DateIsValid parses them in that order.
            if (myMainWindow.USBSecure_Language != "german")
            {
                string MySwitch = TextBoxStartDay.Text;
                TextBoxStartDay.Text = TextBoxStartMonth.Text;
                TextBoxStartMonth.Text = MySwitch;
            }

            TextBoxStartYear.Text = myDateTime.Year.ToString();

            TextBoxHour.Text = myDateTime.Hour.ToString();
            if (TextBoxHour.Text.Length < 2)
                TextBoxHour.Text = "0" + TextBoxHour.Text;

            TextBoxMinute.Text = myDateTime.Minute.ToString();
            if (TextBoxMinute.Text.Length < 2)
                TextBoxMinute.Text = "0" + TextBoxMinute.Text;

        }


        /// <summary>
        /// Returns the text between the first start marker and the first end marker found from that
        /// marker on. For example, "User: DOM\bob" followed by a line break, with "User: " and
        /// NewLine as markers, gives "DOM\bob". It returns "" when either marker is missing, and
        /// also when an exception occurs, which covers null text or an end marker found inside the
        /// start marker itself (negative length).
        /// </summary>
        public string string_liefern(string text, string trenner_anfang, string trenner_ende)
        {
            try
            {
                string rt = "";
                int anf_pos = 0;
                int end_pos = 0;

                anf_pos = text.IndexOf(trenner_anfang);
                if (anf_pos == -1) { return ""; }

                rt = text.Substring(anf_pos); ;
                end_pos = rt.IndexOf(trenner_ende);
                if (end_pos == -1) { return ""; }

                return rt.Substring(trenner_anfang.Length, end_pos - trenner_anfang.Length);
            }
            catch (Exception)
            {
            }
            return "";
        }


        /// <summary>
        /// Three clipboard forms are accepted: notification text with "Device: ", "User: " and
        /// "Computer: "; text that starts with usb\; and a semicolon-separated record containing
        /// usb\. A null or non-text clipboard throws a NullReferenceException, which is caught and
        /// shown with the same message as unsuitable text.
        /// </summary>
        private void ButtonFromClipboard_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                var MyString = Clipboard.GetData(DataFormats.Text) as string;
                string MyNewValueDevice = "";
                string MyNewValueUser = "";
                string MyNewValueComputer = "";


                if ((!MyString.Contains("Device: ") || !MyString.Contains("User: ") || !MyString.Contains("Computer: ")) && (!MyString.ToLower().StartsWith(@"usb\")) && (!MyString.ToLower().Contains(@"usb\") || !MyString.Contains(";")))
                {
                    System.Windows.MessageBox.Show(myMainWindow.GLS("No suitable text in clipboard. Please use the text from a notification mail, a notification file or from USBSecure Devices."));
                    return;
                }


                // Takes the text as the device list unchanged, fills user and host from the main
                // window's query fields and strips anything up to the last backslash of the user.
                if (MyString.ToLower().StartsWith(@"usb\"))
                {
                    TextBoxDevices.Text = MyString;
                    TextBoxUser.Text = myMainWindow.gl_UserToQueryForDevices;
                    int MyPos = TextBoxUser.Text.LastIndexOf(@"\");
                    if (MyPos > -1)
                        TextBoxUser.Text = TextBoxUser.Text.Substring(MyPos + 1);
                    TextBoxComputer.Text = myMainWindow.gl_HostToQueryForDevices;
                }


                // The blocks are not exclusive, so text starting with usb\ that also contains a
                // semicolon is overwritten here. Field 3 becomes the device, field 2 is appended
                // after "   # ", and fields 6 and 7 give the user and the computer. A record with
                // fewer than eight fields throws and shows the unsuitable-text message.
                if (MyString.ToLower().Contains(@"usb\") && MyString.Contains(";"))
                {
                    string[] felder = MyString.Split(';');
                    TextBoxDevices.Text = felder[3] + "   # " + felder[2];
                    TextBoxUser.Text = felder[6];
                    int MyPos = TextBoxUser.Text.LastIndexOf(@"\");
                    if (MyPos > -1)
                        TextBoxUser.Text = TextBoxUser.Text.Substring(MyPos + 1);
                    TextBoxComputer.Text = felder[7];
                }


                // The device value ends at " (" when one follows, and otherwise at the line end.
                // The user is cut after its first backslash, so "User: CORP\miller" gives
                // "miller".
                if (MyString.Contains("Device: ") && MyString.Contains("User: ") && MyString.Contains("Computer: "))
                {
                    MyNewValueDevice = string_liefern(MyString, "Device: ", " (");
                    if (MyNewValueDevice == "")
                        MyNewValueDevice = string_liefern(MyString, "Device: ", Environment.NewLine);
                    TextBoxDevices.Text = MyNewValueDevice.Trim();
                    MyNewValueUser = string_liefern(MyString, "User: ", Environment.NewLine);
                    if (MyNewValueUser.Contains(@"\"))
                        MyNewValueUser = MyNewValueUser.Substring(MyNewValueUser.IndexOf(@"\") + 1);
                    TextBoxUser.Text = MyNewValueUser.Trim();
                    MyNewValueComputer = string_liefern(MyString, "Computer: ", Environment.NewLine);
                    TextBoxComputer.Text = MyNewValueComputer.Trim();
                }
                // Every accepted paste resets the start to now.
                RefreshTime();
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show(myMainWindow.GLS("No suitable text in clipboard. Please use the text from a notification mail, a notification file or from USBSecure Devices."));
            }
        }


        /// <summary>
        /// Reads only the first line of USBSecure_DragDropContent.txt under LOCALAPPDATA\temp. A
        /// missing or unreadable file leaves that line empty, and the drop is then ignored. The
        /// dropped text is cut at "   #", so "USB\VID_1234&amp;PID_5678   # stick" is compared as
        /// "USB\VID_1234&amp;PID_5678", and it must occur in that line. The line is then parsed
        /// with the same semicolon field layout that ButtonFromClipboard_Click uses.
        /// </summary>
        public void FillTemporaryWindow(string MyDropText)
        {
            string MyDragDropContent = "";
            if (MyDropText == null)
                return;

            try
            {
                System.IO.StreamReader ReadFromFile = new System.IO.StreamReader(Environment.GetEnvironmentVariable("LOCALAPPDATA") + @"\temp\USBSecure_DragDropContent.txt", System.Text.Encoding.Default);
                MyDragDropContent = ReadFromFile.ReadLine() ?? "";
                ReadFromFile.Close();
            }
            catch (Exception)
            {
            }


            int MyPos = MyDropText.IndexOf("   #");
            if (MyPos > -1)
                MyDropText = MyDropText.Substring(0, MyPos);

            if (!MyDragDropContent.Contains(MyDropText))
                return;


            if (MyDragDropContent.ToLower().Contains(@"usb\") && MyDragDropContent.Contains(";"))
            {
                try
                {
                    string[] felder = MyDragDropContent.Split(';');
                    TextBoxDevices.Text = felder[3] + "   # " + felder[2];
                    TextBoxUser.Text = felder[6];
                    int MyPos2 = TextBoxUser.Text.LastIndexOf(@"\");
                    if (MyPos2 > -1)
                        TextBoxUser.Text = TextBoxUser.Text.Substring(MyPos2 + 1);
                    TextBoxComputer.Text = felder[7];
                    RefreshTime();
                }
                catch (Exception)
                {
                }
            }
            else
                System.Windows.MessageBox.Show(myMainWindow.GLS("Enabling devices temporarily only works with USB devices."));

        }


        /// <summary>
        /// Marking the event handled with no effect stops the TextBox from inserting the dropped
        /// text itself. The data is read as a string, which is null for non-text data, and
        /// FillTemporaryWindow returns on null. The user and computer boxes use the same handling.
        /// </summary>
        private void TextBoxDevices_PreviewDrop(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            string s = e.Data.GetData(DataFormats.StringFormat) as string;


            FillTemporaryWindow(s);

        }

        private void TextBoxUser_PreviewDrop(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            string s = e.Data.GetData(DataFormats.StringFormat) as string;


            FillTemporaryWindow(s);
        }

        private void TextBoxComputer_PreviewDrop(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            string s = e.Data.GetData(DataFormats.StringFormat) as string;

            FillTemporaryWindow(s);
        }


    }
}
