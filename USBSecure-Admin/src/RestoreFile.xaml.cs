/*
 * Lists saved backups of the main window's current configuration file and loads a chosen one back
 * into the main window's editor. The constructor localizes the labels, then ReadFiles scans the
 * backup folder for .cfg files, newest first, and fills the observable collection bound to the
 * list view. Each row carries a date taken from the file name, counts of users and lines, and the
 * saver's name. Selecting a row enables the buttons, and the check box rescans without the
 * 15-entry cap. A restore replaces the main window's shared text and line list and marks the text
 * as changed, so writing to disk is left to the user.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Principal;

namespace USBSecureAdmin
{
    public partial class RestoreFile : Window
    {
        /// <summary>
        /// Bound to the list view as ItemsSource; CheckBoxChanged clears and refills this same
        /// instance rather than replacing it.
        /// </summary>
        ObservableCollection<RestoringFiles> _FilesToRestore;
        /// <summary>
        /// Taken from the application's main window when the dialog is created; the dialog reads
        /// its cfg file name, paths, language and permission flags, and writes restored content
        /// back into it.
        /// </summary>
        public MainWindow mainWindowRef = (MainWindow)System.Windows.Application.Current.MainWindow;
        /// <summary>
        /// Folder scanned for backups; set once from the constructor argument and reused on every
        /// rescan.
        /// </summary>
        private string _restorePath = "";

        /// <summary>
        /// BackupPath is the folder to scan. Both action buttons start disabled and become enabled
        /// only through a selection change.
        /// </summary>
        public RestoreFile(string BackupPath)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow; // festlegen des eigenen Besitzers des Dialogs

            // The tooltip goes through the main window's translator, while every other label uses
            // this class's GLS.
            ButtonEditor.ToolTip = mainWindowRef.GLS("View with editor");
            Title = GLS("Restore");
            CheckBoxAll.Content = GLS("Show all backups");
            ButtonRestore.Content = GLS("Restore now...");
            ButtonClose.Content = GLS("Cancel");
            ButtonEditor.Content = GLS("With editor");
            GridViewColumnName.Header = GLS("Name");
            GridViewColumnDate.Header = GLS("Date");
            GridViewColumnUser.Header = GLS("Users");
            GridViewColumnLines.Header = GLS("Lines");
            GridViewColumnSavedBy.Header = GLS("Saved by");

            _restorePath = BackupPath;
            LabelBackupPath.Content = BackupPath;
            _FilesToRestore = new ObservableCollection<RestoringFiles>();

            // The list is filled before ItemsSource is assigned, so the empty-list message appears
            // while the dialog is still being constructed.
            ReadFiles(_restorePath);

            if (_FilesToRestore.Count == 0) MessageBox.Show(GLS("No files found for restore."));
            ListViewChoice.ItemsSource = _FilesToRestore;

            ButtonRestore.IsEnabled = false;
            ButtonEditor.IsEnabled = false;
        }

        /// <summary>
        /// Appends one entry per matching backup in path and never clears the collection, so a
        /// rescan must clear it first. A missing folder produces only a message and leaves the list
        /// empty.
        /// </summary>
        private void ReadFiles(string path)
        {
            if (Directory.Exists(path))
            {
                string[] all_files = Directory.GetFiles(path);

                // Sorted by the file system's creation time, newest first, not by the time stamp
                // embedded in the name.
                var orderedfiles = from f in Directory.GetFiles(path, "*.cfg")
                select new FileInfo(f)
                into file
                orderby file.CreationTime descending
                select file;

                foreach (var activefile in orderedfiles)
                {
                    string backup_file = activefile.ToString();

                    string datum = "";
                    int anz_user = 0;
                    int anz_Zeilen = 0;
                    string short_name = Path.GetFileName(backup_file);
                    // The base name is the lowercased cfg file name before its last dot, so
                    // usb.cfg gives usb. If there is no dot, or the only dot is the first
                    // character, the base stays empty and every .cfg file in the folder passes the
                    // prefix test.
                    int fn_pos = mainWindowRef.cfg_file.LastIndexOf('.');
                    string cfg_basisname = "";
                    if (fn_pos > 0)
                    {
                      cfg_basisname = mainWindowRef.cfg_file.Substring(0, fn_pos).ToLower();
                    }

                    if (short_name.ToLower().StartsWith(cfg_basisname))
                    {
                      // Looks for a stamp of the form NN-NN-NNNN_HH-MM-SS anywhere in the name.
                      // The part before the underscore gets dots and the part after gets colons,
                      // giving NN.NN.NNNN HH:MM:SS; without a match, the date column stays empty.
                      Regex regex1 = new Regex(@"\d{2}-\d{2}-\d{4}_\d{2}-\d{2}-\d{2}");
                      Match m1 = regex1.Match(short_name);
                      if (m1.Success)
                      {
                        int pos1 = m1.Value.IndexOf('_');
                        if (pos1 > 0)
                        {
                            string dat1 = m1.Value.Substring(0, pos1).Replace('-', '.');
                            string uhr1 = m1.Value.Substring(pos1 + 1).Replace('-', ':');
                            datum = dat1 + " " + uhr1;
                        }
                      }
                      // The whole backup is read to count its lines; this read has no catch, so a
                      // failure leaves ReadFiles and its caller through the exception.
                      string[] inhalt_cfg = File.ReadAllLines(backup_file);
                      foreach (string line in inhalt_cfg)
                        {
                            // For usb.cfg, bluetooth.cfg and thunderbolt.cfg, users are the
                            // bracketed section headers other than [allusers], compared
                            // case-insensitively. For example, the lines [allusers], [a], # note
                            // and a blank line give 1 user and 2 lines.
                            if ((mainWindowRef.cfg_file.ToLower() == "usb.cfg")
                             || (mainWindowRef.cfg_file.ToLower() == "bluetooth.cfg") || (mainWindowRef.cfg_file.ToLower() == "thunderbolt.cfg")) {
                               if (line.Trim().StartsWith("[") && line.Trim().EndsWith("]") && !line.Trim().ToLower().Contains("[allusers]")) {
                                 anz_user++;
                               }
                            }
                            // Lines counts trimmed lines that are neither blank nor start with #,
                            // section headers included. For any other cfg file each such line also
                            // counts as a user, so the two counts are equal.
                            if (!string.IsNullOrWhiteSpace(line) && !line.Trim().StartsWith("#"))
                            {
                                anz_Zeilen++;
                                if ((mainWindowRef.cfg_file.ToLower() != "usb.cfg")
                                && (mainWindowRef.cfg_file.ToLower() != "bluetooth.cfg") && (mainWindowRef.cfg_file.ToLower() != "thunderbolt.cfg"))
                                {
                                    anz_user++;
                                }
                            }
                        }

                        // Dateiname holds the active cfg name on every row, while DateinameGanz
                        // keeps the real backup file name that restore and the editor later open.
                        _FilesToRestore.Add(new RestoringFiles()
                        {
                            Dateiname = mainWindowRef.cfg_file,
                            DateinameGanz = short_name,
                            Datum = datum,
                            AnzBenutzer = anz_user.ToString(),
                            AnzZeilen = anz_Zeilen.ToString(),
                            SavedByUser = GetSavedUserFromFile(backup_file)
                        });
                    }
                    // Unless the check box is ticked, the scan stops once 15 entries are listed,
                    // so only the 15 newest matching backups appear. The test runs after every
                    // file, including files that did not match.
                    if ((_FilesToRestore.Count >= 15) &&
                        (CheckBoxAll.IsChecked == false))
                    {
                        break; // bricht foreach ab
                    }
                }
            }
            else
            {
                MessageBox.Show(GLS("No backup folder found."));
            }
        }

        /// <summary>
        /// Asks for confirmation, then checks that the chosen file can be read from the scanned
        /// folder. If the main window does not report the file as in use, its lines are loaded from
        /// the Backup subfolder of gl_CfgPath into the main window. The dialog closes in every
        /// branch except when nothing is selected or the user answers No.
        /// </summary>
        private void ButtonRestore_Click(object sender, RoutedEventArgs e)
        {
            RestoringFiles dieDatei = (RestoringFiles)ListViewChoice.SelectedItem;
            if (dieDatei == null)
                return; // es wird nichts angezeigt

            MessageBoxResult result = MessageBox.Show(GLS("By restoring a previous version the current configuration will be overwritten. A backup will be created.\n\nWould you like to restore this file now?"),
                                                      GLS("Restore"), MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.No)
            {
                return;
            }

            string pick_restorefile = dieDatei.DateinameGanz;
            // Lesen Datei:

            try
            {
                // The content read here is discarded; this block only checks readability, and a
                // failure closes the dialog before the main window is touched.
                using (StreamReader sr = new StreamReader(_restorePath + "\\" + pick_restorefile, Encoding.Default))
                {
                    String inhalt = sr.ReadToEnd();
                    sr.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(GLS("File couldn't be read:\n") + ex.Message);
                Close();
                return;
            }

            if (!mainWindowRef.file_in_use) {
                if (mainWindowRef.serverHasWritePermission) {
                  // The current configuration is backed up before it is replaced, but only when
                  // the server allows writing.
                  mainWindowRef.MakeFileBackup();
                }
                string outpath = mainWindowRef.gl_CfgPath + "\\" + mainWindowRef.cfg_file;
                try {
                    string zeile = "";
                    string completecfgtext = "";
                    // gl_CfgZeilen is rebuilt line by line alongside the joined text, and each
                    // line is followed by Environment.NewLine, so the text ends with a line break.
                    mainWindowRef.gl_CfgZeilen.Clear();
                    StreamReader sr = new StreamReader(mainWindowRef.gl_CfgPath + "\\Backup\\" + pick_restorefile, System.Text.Encoding.Default);
                    while (sr.Peek() != -1) {
                        zeile = sr.ReadLine();
                        mainWindowRef.gl_CfgZeilen.Add(zeile);
                        completecfgtext += zeile + Environment.NewLine;
                    }
                    sr.Close();
                    mainWindowRef.gl_CompleteCfgText = completecfgtext;
                    mainWindowRef.TextBoxAusgabe.Foreground = System.Windows.Media.Brushes.Black;
                    mainWindowRef.TextBoxAusgabe.TextAlignment = TextAlignment.Left;
                    mainWindowRef.TextBoxAusgabe.Text = mainWindowRef.gl_CompleteCfgText;
                    // DisplayUserNames runs after the new text is set, and the status line below
                    // reads anzahl_benutzer after that call.
                    mainWindowRef.DisplayUserNames();
                    // Nothing is written to disk here; the changed flag and the green save image
                    // leave the saving to the user, as the message below asks.
                    mainWindowRef.gl_TextHasChanged = true;
                    mainWindowRef.SwitchSaveImageToGreen();
                    mainWindowRef.enable_buttons = true;
                    mainWindowRef.TextBoxStatusHome.Text = "  " + mainWindowRef.anzahl_benutzer + GLS(" object(s)") + "   |   " + mainWindowRef.gl_CfgPath + "\\" + mainWindowRef.cfg_file;
                    mainWindowRef.logg(mainWindowRef.GLS(mainWindowRef.cfg_file + GLS(" has been restored from backup (") + mainWindowRef.anzahl_benutzer + GLS(" object[s]) by ") + mainWindowRef.own_username));
                    MessageBox.Show(GLS("Restore successful.") + Environment.NewLine + Environment.NewLine + GLS("Please click on 'Save' to save the file."), "Restore", MessageBoxButton.OK, MessageBoxImage.Information);

                    mainWindowRef.gl_CfgFileNotFound = false;
                    mainWindowRef.TextBoxAusgabe.IsEnabled = true;
                    mainWindowRef.UndoCacheLeeren();
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                MessageBox.Show(GLS("Failed: File is in use and couldn't be restored."));
            }

            Close();
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private string GetSavedUserFromFile(string in_file) {
          // im Dateinamen steht der Anmeldename des Benutzers drin, der die Datei zuletzt gespeichert hat:
          string saved_by = "";
          int pos1 = in_file.LastIndexOf("\\");
          if (pos1 > -1) {
            saved_by = in_file.Substring(pos1);
            pos1 = saved_by.IndexOf("_");
            if (pos1 > -1) {
              saved_by = saved_by.Substring(pos1 + 1);
                pos1 = saved_by.IndexOf("_");
                if (pos1 > -1) {
                  saved_by = saved_by.Substring(0, pos1);
                }
            }
          }
          return saved_by;
        }

        /// <summary>
        /// Any selection change enables restore, while the editor button also needs write
        /// permission on the server. Neither button is disabled again while the dialog is open.
        /// </summary>
        private void ListViewChoice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonRestore.IsEnabled = true;
            if (mainWindowRef.serverHasWritePermission) {
              ButtonEditor.IsEnabled = true;
            }
        }

        /// <summary>
        /// Opens the selected backup in Notepad from the Backup folder. The folder is the text
        /// before the last backslash of gl_CfgPath plus the file name, which is gl_CfgPath itself
        /// when cfg_file has no backslash; any error leaves it empty.
        /// </summary>
        private void ButtonEditor_Click(object sender, RoutedEventArgs e)
        {
            string folder = "";
            RestoringFiles dieDatei = (RestoringFiles)ListViewChoice.SelectedItem;
            if (dieDatei == null)
                return; // es wird nichts angezeigt

            string pick_restorefile = dieDatei.DateinameGanz;
            try
            {
                int pos1 = (mainWindowRef.gl_CfgPath + "\\" + mainWindowRef.cfg_file).LastIndexOf("\\");
                if (pos1 > -1) {
                  folder = (mainWindowRef.gl_CfgPath + "\\" + mainWindowRef.cfg_file).Substring(0, pos1);
                }
            }
            catch (Exception)
            {
            }

            if (File.Exists(folder + "\\Backup\\" + pick_restorefile))
            {
                // The path is wrapped in quotes so that a path containing spaces reaches Notepad
                // as one argument.
                Process.Start("notepad.exe", "\"" + folder + "\\Backup\\" + pick_restorefile + "\"");
            }
            else
            {
                MessageBox.Show(mainWindowRef.GLS("File not found"));
            }
        }

        /// <summary>
        /// Returns the argument unchanged when the main window's language is english. Otherwise it
        /// returns the German text for the listed keys, which must match exactly, including case,
        /// spaces and line breaks, and returns any other string as it is. The first matching branch
        /// wins, so Restore yields the window-title text.
        /// </summary>
        public string GLS(string ToTranslate)
        {
            string retstr = ToTranslate;
            if (mainWindowRef.USBSecure_Language == "english") {
              return ToTranslate;
            }

            else if (ToTranslate == "Show all backups") {
                retstr = "Alle Backups anzeigen";
                return retstr;
            }
            else if (ToTranslate == "Restore") {
                retstr = "Wiederherstellung einer Vorgängerversion";
                return retstr;
            }
            else if (ToTranslate == "Restore now...") {
                retstr = "Wiederherstellen...";
                return retstr;
            }
            else if (ToTranslate == "Cancel") {
                retstr = "Cancel";
                return retstr;
            }
            else if (ToTranslate == "With editor") {
                retstr = "Im Editor";
                return retstr;
            }
            else if (ToTranslate == "Name") {
                retstr = "Dateiname";
                return retstr;
            }
            else if (ToTranslate == "Date") {
                retstr = "Datum";
                return retstr;
            }
            else if (ToTranslate == "Users") {
                retstr = "User";
                return retstr;
            }
            else if (ToTranslate == "Lines") {
                retstr = "Zeilen";
                return retstr;
            }
            else if (ToTranslate == "Saved by") {
                retstr = "gespeichert von";
                return retstr;
            }

            else if (ToTranslate == "No files found for restore.") {
                retstr = "Keine Dateien zum Wiederherstellen gefunden.";
                return retstr;
            }
            else if (ToTranslate == "No backup folder found.") {
                retstr = "Kein Backup-Order gefunden.";
                return retstr;
            }
            else if (ToTranslate == "By restoring a previous version the current configuration will be overwritten. A backup will be created.\n\nWould you like to restore this file now?") {
                retstr = "Durch die Wiederherstellung einer älteren Version wird die aktuelle Konfiguration überschrieben. Zur Sicherheit wird ein Backup erstellt.\n\nWollen Sie die Datei wirklich wiederherstellen?";
                return retstr;
            }
            else if (ToTranslate == "Restore") {
                retstr = "Wiederherstellen";
                return retstr;
            }
            else if (ToTranslate == "File couldn't be read:\n") {
                retstr = "Datei konnte nicht gelesen werden:\n";
                return retstr;
            }
            else if (ToTranslate == " user(s)   |   ") {
                retstr = " Benutzer   |   ";
                return retstr;
            }
            else if (ToTranslate == "Restore successful.") {
                retstr = "Datei erfolgreich wiederhergestellt.";
                return retstr;
            }
            else if (ToTranslate == "Failed: File is in use and couldn't be restored.") {
                retstr = "Die Datei konnte nicht hergestellt werden, da sie\nvon einem anderen Benutzer verwendet wird.";
                return retstr;
            }
            else if (ToTranslate == "File not found.") {
                retstr = "File not found";
                return retstr;
            }
            else if (ToTranslate == "Please click on 'Save' to save the file.") {
                retstr = "Bitte klicken Sie auf 'Speichern', um die Datei abzuspeichern.";
                return retstr;
            }
            else if (ToTranslate == " has been restored from backup (") {
                retstr = " wurde aus Backup wiederhergestellt (";
                return retstr;
            }
            else if (ToTranslate == " object[s]) by ") {
                retstr = " object[s]) by ";
                return retstr;
            }
            else if (ToTranslate == "") {
                retstr = "";
                return retstr;
            }
            else if (ToTranslate == "") {
                retstr = "";
                return retstr;
            }
            else if (ToTranslate == "") {
                retstr = "";
                return retstr;
            }
            else if (ToTranslate == "") {
                retstr = "";
                return retstr;
            }
            return retstr;
        }

        /// <summary>
        /// Handles both ticking and unticking: it clears the list and rescans, so ticking lifts the
        /// 15-entry cap and unticking brings it back.
        /// </summary>
        private void CheckBoxChanged(object sender, RoutedEventArgs e)
        {
          _FilesToRestore.Clear();
          ReadFiles(_restorePath);
          if (_FilesToRestore.Count == 0) {
            MessageBox.Show(GLS("No files found for restore."));
          }
          ListViewChoice.ItemsSource = _FilesToRestore;
        }

    }

    /// <summary>
    /// Row model for the list view; every value is a string already formatted for display.
    /// </summary>
    internal class RestoringFiles
  {
    public string Dateiname { get; set; }
    public string DateinameGanz { get; set; }
    public string Datum { get; set; }
    public string AnzBenutzer { get; set; }
    public string AnzZeilen { get; set; }
    public string SavedByUser { get; set; }
  }
}
