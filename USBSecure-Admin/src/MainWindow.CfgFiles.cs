/*
 * Edits a set of device configuration files (usb.cfg, bluetooth.cfg, floppy.cfg, cd.cfg,
 * firewire.cfg, esata.cfg, sdcard.cfg, thunderbolt.cfg) inside the main window. The Show…Cfg
 * handlers switch the file: they first ask DataChange whether pending edits should be saved, then
 * load the new file with ReadFile and refresh the name list. FileInUse probes exclusive access,
 * and when that fails it lists the users named in flag files and puts the window into read-only
 * mode. Deleting users, the full-access report and the PowerUser report all work on the line list
 * gl_CfgZeilen, which is refreshed from the text box first. State shared across calls includes
 * cfg_file, cfg_file_active, changeResult, gl_TextHasChanged and the add/delete counters.
 */
using System;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xaml;

namespace USBSecureAdmin
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns true and switches to read-only mode when the current cfg file cannot be opened
        /// exclusively. Returns false otherwise, and also when serverHasWritePermission is not
        /// true; in that case no flags or title are touched.
        /// </summary>
        protected virtual bool FileInUse()
        {
            // Without write permission on the server the probe is skipped entirely, so
            // enable_buttons and file_in_use keep whatever values they had before.
            if (serverHasWritePermission == true)
            {
                // ist die Datei vorhanden
                if (FileExist() == true)
                {
                    // The file is opened with FileShare.None, so the open fails as soon as any
                    // other process holds a handle to it. It also fails when reading is denied,
                    // which is why the message below mentions missing write access as a possible
                    // cause.
                    try
                    {
                        // The stream is only a probe. It is closed at once and nothing is read.
                        FileStream fs = File.Open(gl_CfgPath + "\\" + cfg_file, FileMode.Open, FileAccess.Read, FileShare.None);
                        fs.Close();
                    }
                    catch (Exception)
                    {
                        // The flag file at fileInUsePath is created before the directory scan
                        // below. Window_Closing deletes it when the window closes.
                        if (File.Exists(fileInUsePath) == false)
                        {
                            // Datei erstellen. Im Dateinamen ist enthalten, von welchem Benutzer die Datei benutzt wird.
                            try
                            {
                                // Create returns an open stream, and Close releases it so the flag
                                // file does not itself stay locked. Creation errors are ignored,
                                // and the message is still shown.
                                File.Create(fileInUsePath).Close();
                            }
                            catch (Exception)
                            { }
                        }

                        // die Datei ist in Benutzung und kann nicht geschrieben werden.
                        // in der Datei wird vermerkt, von wem sie gerade benutzt wird

                        string strFileInUse = "";

                        // Every flag file in the cfg directory contributes one line to the user
                        // list, whoever created it.
                        foreach (string s in Directory.GetFiles(gl_CfgPath, "USBSecure-InUse---*.flag"))
                        {
                            // The search runs on the full path, and the last "---" is taken. For
                            // example, "...\\USBSecure-InUse---user1.flag" gives "user1.flag"
                            // after the Substring, and "user1" after the Replace.
                            int pos = s.LastIndexOf("---");
                            string curr_uname = "";
                            if (pos > -1)
                            {
                                curr_uname = s.Substring(pos + 3);
                                curr_uname = curr_uname.Replace(".flag", "");
                                strFileInUse += curr_uname + "\n";
                            }
                        }

                        // The message is logged before the blocking MessageBox, so the log entry
                        // exists even while the dialog is open.
                        logg(cfg_file + GLS(" is in use and will be opened in read-only mode"));
                        string strMsg = GLS("File is in use by another user and will be opened in read-only mode. Possibly you have no write access to this file.\n\nThe following users are currently accessing this file:\n\n") + strFileInUse +
                                        GLS("\nPlease try again later if you would like to make changes.");
                        String messageBoxText = "Information - " + cfg_file;
                        MessageBox.Show(strMsg, messageBoxText, MessageBoxButton.OK, MessageBoxImage.Information);
                        // enable_buttons is only a flag. ChangeButtonStatus below applies it to
                        // the actual controls, so it must be set before that call.
                        enable_buttons = false;
                        // The suffix check keeps repeated calls from appending " (read-only)" more
                        // than once.
                        if (!(Title.Contains(GLS(" (read-only)"))))
                        {
                            this.Title = Title + GLS(" (read-only)"); // (aktuell verwendet von anderem Benutzer)
                        }
                        ChangeButtonStatus();
                        // file_in_use stays true until a later call finds the file openable again.
                        file_in_use = true;
                        return true;
                    }
                }

                // wenn die gerade geoeffnete Datei nicht benutzt wird, ist der Edit-Button wieder frei

                if (this.Title.Contains(GLS(" (read-only)")))
                    this.Title = this.Title.Replace(GLS(" (read-only)"), "");
                // This path is reached when the exclusive open succeeded, and also when FileExist
                // returned false. It re-enables editing and removes the read-only suffix from the
                // title.
                enable_buttons = true;
                file_in_use = false;
            }
            // Reached only when serverHasWritePermission is not true, or after the not-in-use
            // branch.
            return false;
        }

        /// <summary>
        /// Returns whether gl_CfgPath\\cfg_file exists. As a side effect, the whole window is
        /// switched between an editable state and a "file not found" state.
        /// </summary>
        public bool FileExist()
        {
            // The path is built by plain concatenation, so gl_CfgPath is expected without a
            // trailing backslash.
            if (File.Exists(gl_CfgPath + "\\" + cfg_file) == false)
            {
                // The help text is shown in the output box itself, in blue, instead of in a
                // dialog.
                TextBoxAusgabe.Foreground = Brushes.Blue;
                TextBoxAusgabe.Text = GLS("File not found! ") + GLS("Please check if\n\n") +
                                GLS("- the path (") + gl_CfgPath + GLS(") is correct.\n") +
                                GLS("- the .cfg files exist in this path.\n") +
                                GLS("- the 'server' entry is correct in your USBSecure.ini file.");
                // Clearing ItemsSource empties the name list, so no stale user from the previous
                // file can be selected.
                ListBoxWahl.ItemsSource = null;
                enable_buttons = false;
                ChangeButtonStatus();
                ImageRestore.IsEnabled = true;
                ImageSave.IsEnabled = false;
                ImageSaveNecessary.IsEnabled = false;
                TextBoxAusgabe.IsEnabled = false;
                // Other handlers, such as ImageNewUser_MouseUp and ImageDeleteUser_MouseUp, return
                // early while this flag is true.
                gl_CfgFileNotFound = true;

                return false;
            }
            else
            {
                // Both flags are reset on success, so a file that reappears becomes editable again
                // on the next check.
                gl_CfgFileNotFound = false;
                TextBoxAusgabe.IsEnabled = true;
            }
            return true;
        }

        // #####################################
        // Benutzer einfuegen                  #
        // #####################################
        private void ButtonEinfuegen_Click(object sender, RoutedEventArgs e)
        {
            // The button and the new-user image both go through NewUser.
            NewUser();
        }

        /// <summary>
        /// Opens the modal dialog for adding a user or computer. Any changes are applied through
        /// the mainWindowRef back-reference.
        /// </summary>
        private void NewUser()
        {
            // Runs before the dialog is created, so whatever it does to the shared line list is in
            // place before the dialog can act on this window.
            ZeilenAktualisieren_AnhandTextBox();

            // The expander for devices stays usable only for usb.cfg, bluetooth.cfg and
            // thunderbolt.cfg, compared case-insensitively. It is disabled for every other file.
            AddNewUserWindow EinfuegenFenster = new AddNewUserWindow();
            // wenn die aktuelle Datei nicht USB.cfg ist, solle das Expander-Element nicht zu-/aufklappbar sein
            if (cfg_file.ToLower() != "usb.cfg" && cfg_file.ToLower() != "bluetooth.cfg" && cfg_file.ToLower() != "thunderbolt.cfg")
                EinfuegenFenster.ExpanderGeraete.IsEnabled = false;

            // The back-reference must be set before ShowDialog, because the dialog is modal and
            // runs its logic during that call.
            EinfuegenFenster.mainWindowRef = this;
            EinfuegenFenster.ShowDialog();
        }

        /// <summary>
        /// Removes the selected user's whole block from gl_CfgZeilen, rebuilds the text box from
        /// the remaining lines, and marks the file as changed.
        /// </summary>
        private void DeleteUser()
        {
            int zeile_wahl = ListBoxWahl.SelectedIndex;
            // Deletion is refused while any search text is entered, before the selection is even
            // checked.
            if (TextBoxSuche.Text != "")
            {
                msg("Unable to delete object while search is active.");
                return;
            }

            // SelectedIndex is -1 when nothing is selected.
            if (zeile_wahl < 0)
            {
                MessageBox.Show(GLS("Please choose a user to delete."),
                                "Information",
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
                return;
            }

            // Only the first selected item is used, trimmed. The lines are matched by this name,
            // not by the index.
            string zu_loeschender_name = ListBoxWahl.SelectedItems[0].ToString().Trim();

            // The AllUsers block can never be deleted. The comparison ignores case, so "ALLUSERS"
            // is protected too.
            if (zu_loeschender_name.ToLower() == "allusers")
            {
                MessageBox.Show(zu_loeschender_name + GLS(" can't be removed."),
                                "Information",
                                MessageBoxButton.OK,
                                MessageBoxImage.Information);
            }

            else
            {
                if (MessageBox.Show(GLS("Would you like to remove object '") + zu_loeschender_name + GLS("'?"),
                                    GLS("Delete user or computer"),
                                    MessageBoxButton.YesNo,
                                    MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // Runs before gl_CfgZeilen is copied below, so whatever it does to that list
                    // is in place before the filtering.
                    ZeilenAktualisieren_AnhandTextBox();

                    // ####################################################                  
                    // zu entfernenden Benutzer suchen, 
                    // ####################################################                  

                    gl_CfgZeilen_temp.Clear();
                    // The lines are copied to gl_CfgZeilen_temp so that gl_CfgZeilen can be
                    // cleared and refilled with only the kept lines.
                    for (int i = 0; i < gl_CfgZeilen.Count; i++)
                    {
                        gl_CfgZeilen_temp.Add(gl_CfgZeilen[i]);
                    }

                    // remove_lines is true while the loop is inside the block being deleted.
                    bool remove_lines = false;

                    gl_CfgZeilen.Clear();
                    for (int i = 0; i < gl_CfgZeilen_temp.Count; i++)
                    {
                        // ZeileIstUser yields a non-empty name only on lines that start a user
                        // block. Every other line gives "", which never ends a removal.
                        string tempname = ZeileIstUser(gl_CfgZeilen_temp[i]);
                        // The next non-empty header ends the removal first. The check below then
                        // tests that same header, so a header with the same name starts a new
                        // removal. As a result, every block with that name is dropped, not just
                        // the first one.
                        if (remove_lines == true)
                        {
                            if (tempname.ToLower().Trim() != "")
                            {
                                remove_lines = false;
                            }
                        }
                        if (remove_lines == false)
                        {
                            // The matching header itself is dropped as well. For example, in
                            // header A, line, line, header B, line, deleting A keeps only header B
                            // and its line.
                            if (tempname.ToLower().Trim() == zu_loeschender_name.Trim().ToLower())
                            {
                                remove_lines = true;
                            }
                            else
                            {
                                gl_CfgZeilen.Add(gl_CfgZeilen_temp[i]);
                            }
                        }

                    }


                    // Each kept line is followed by Environment.NewLine, so the rebuilt text
                    // always ends with a line break.
                    string all_lines = "";
                    for (int i = 0; i < gl_CfgZeilen.Count; i++)
                    {
                        all_lines += gl_CfgZeilen[i] + System.Environment.NewLine;
                    }

                    // Setting Text replaces the editor content with the filtered lines.
                    // DisplayUserNames then rebuilds the list from the new content.
                    TextBoxAusgabe.Text = all_lines;
                    DisplayUserNames();

                    // Focus goes back to the editor so that typing can continue after the
                    // confirmation dialog.
                    TextBoxAusgabe.Focus();                  
                    logg(GLS("Object ") + zu_loeschender_name.Trim() + " in " + cfg_file + GLS(" deleted by ") + own_username);
                    // The file itself is not written here. The flag and the green save image mark
                    // the deletion as an unsaved change, which DataChange later offers to save.
                    gl_TextHasChanged = true;
                    SwitchSaveImageToGreen();
                }
            }
        }

        /// <summary>
        /// Copies the current cfg file into a Backup folder beside it. The copy is named after the
        /// file, the lower-cased Windows user name and a timestamp.
        /// </summary>
        public void MakeFileBackup()
        {
            #region ini backup

            // Cutting at the last backslash of gl_CfgPath\\cfg_file leaves gl_CfgPath again, as
            // long as cfg_file contains no backslash.
            string backup_pathname = gl_CfgPath + "\\" + cfg_file;
            int pos = backup_pathname.LastIndexOf("\\");
            backup_pathname = backup_pathname.Substring(0, pos);

            // nur ins Backup-Verzeichnis schreiben, wenn dort die cfgfiles gespeichert sind.
            Directory.CreateDirectory(backup_pathname + "\\Backup");

            // The timestamp has a resolution of one second, for example <dd-MM-yyyy_HH-mm-ss>. Two
            // backups of the same file by the same user within one second get the same name.
            string destinationtime = DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss");

            // Path.Combine returns the second part unchanged when it is rooted. Only a relative
            // gl_CfgPath is resolved against the current working directory.
            string source_path = System.IO.Path.Combine(System.Environment.CurrentDirectory, gl_CfgPath + "\\" + cfg_file);

            string filename_only = "";
            // cfg_file must contain a dot. With no dot, LastIndexOf returns -1 and Substring
            // throws. For "usb.cfg", filename_only becomes "usb".
            int pos_last_point = cfg_file.LastIndexOf(".");
            filename_only = cfg_file.Substring(0, pos_last_point);
            // der Backupname ist bei den ini-Files wichtig, da diese über die GPO wieder hergestellt werden. 
            backup_pathname += "\\Backup\\" + filename_only + "_" + Environment.UserName.ToLower() + "_" + destinationtime + ".cfg";

            // An existing backup with the same name is kept and not overwritten. That happens only
            // within the same second.
            if (File.Exists(backup_pathname) == false)
            {
                try
                {
                    // Copy errors are swallowed, so the caller gets no sign that the backup is
                    // missing.
                    File.Copy(source_path, backup_pathname);
                }
                catch (Exception)
                { }
            }

            #endregion // ini             
        }

        /// <summary>
        /// Finds the folder that holds the given file. owndir is tried first, then its parent. ""
        /// means the file was found in neither.
        /// </summary>
        private string ErmittlePfadDerDatei(string datei)
        {
            // When the file exists in both places, owndir wins.
            if (File.Exists(owndir + "\\" + datei) == true)
            {
                return owndir;
            }

            else if (File.Exists(owndir + "\\..\\" + datei) == true)
            {
                // The parent is derived as text by cutting owndir at its last backslash. For
                // example, "C:\\App\\bin" gives "C:\\App". A trailing backslash on owndir would
                // only remove that backslash.
                int pos = owndir.LastIndexOf("\\");
                if (pos > -1)
                {
                    return owndir.Substring(0, pos);
                }
            }
            // Also reached when the file exists one level up but owndir contains no backslash.
            return "";
        }

        // erkennung, ob man in dem Laufwerk schreibrechte hat
        private bool HasWritePermission(string directoryName)
        {
            // This checks the code-access permission set granted to the current AppDomain. It does
            // not read the access-control lists of the directory.
            PermissionSet permissionSet = new PermissionSet(PermissionState.None);
            FileIOPermission writePermission = new FileIOPermission(FileIOPermissionAccess.Write, directoryName);
            permissionSet.AddPermission(writePermission);
            // The result is true only when a write permission for directoryName is contained in
            // the domain's granted set.
            if (permissionSet.IsSubsetOf(AppDomain.CurrentDomain.PermissionSet))
            {
                return true;
            }
            return false;
        }

        private void StartbildschirmAnzeigen()
        {
           
        }

        // #####################################
        // USB anzeigen                        #
        // #####################################

        private void ShowUsbCfg()
        {
            // wenn vorher ein Stream offen war, diesen erstmal schließen
            if (GlobalStreamReader != null)
                GlobalStreamReader.Close();
            // otherFileSelected records that the switch was triggered by choosing a different
            // file.
            otherFileSelected = true;

            // cfg_file_active is set to the target before DataChange runs. It is restored from
            // this copy whenever the switch is cancelled or saving fails.
            string cfg_file_active_tmp = cfg_file_active;
            cfg_file_active = "usb.cfg";
            // DataChange decides the path. "yes" means save first, "no" and "noChange" mean switch
            // directly, and "cancel" means stay on the current file.
            changeResult = DataChange();
            if (changeResult == "yes")
            {
                // A save happens only when CheckForDeletedLines also answers Yes. With any other
                // answer nothing is saved, and the switch still goes ahead.
                if (CheckForDeletedLines() == MessageBoxResult.Yes)
                {
                    // A failed save is turned into "cancel", so that ImageUSB_MouseLeftButtonDown,
                    // which reads changeResult after this call, hides the USB active icon.
                    if (!TextSpeichern()) { cfg_file_active = cfg_file_active_tmp; changeResult = "cancel"; return; }
                }
            }
            else if (changeResult == "cancel")
            {
                // The user cancelled the save prompt. The previous file stays loaded and active.
                cfg_file_active = cfg_file_active_tmp;
                // Benutzermenü-Auswahl soll geändert werden
                return;
            }
            if (changeResult == "cancel")
            {
                return;
            }
            // Clearing the search box fires TextBoxSuche_TextChanged. cfg_file still holds the
            // previous file at that moment, because it is assigned on the next line.
            TextBoxSuche.Text = "";
            // ReadFile below receives this name. FileExist, DataChange and the other methods also
            // read cfg_file, so from here on they work on usb.cfg.
            cfg_file = "usb.cfg";

            // Only the other devices' active icons are hidden here. The caller sets the USB icon
            // according to changeResult.
            ImageCDActive.Visibility = Visibility.Hidden;
            ImageBthActive.Visibility = Visibility.Hidden;
            ImageFloppyActive.Visibility = Visibility.Hidden;
            ImageFireWireActive.Visibility = Visibility.Hidden;
            ImageSdCardActive.Visibility = Visibility.Hidden;
            ImageEsataActive.Visibility = Visibility.Hidden;
            ImageThunderboltActive.Visibility = Visibility.Hidden;

            // The order matters: the file is read first, then the name list is built from it, then
            // the changed flag is cleared. This way, text changes made by loading the file do not
            // count as user edits.
            ReadFile(cfg_file);
            DisplayUserNames();
            // The newly loaded file counts as unmodified, and the white save image shows that.
            gl_TextHasChanged = false;
            SwitchSaveImageToWhite();
        }

        // #####################################
        // Bluetooth anzeigen                  #
        // #####################################

        private void ShowBthCfg()
        {
            // wenn vorher ein Stream offen war, diesen erstmal schließen
            if (GlobalStreamReader != null)
                GlobalStreamReader.Close();
            // Same switching sequence as ShowUsbCfg, for bluetooth.cfg.
            otherFileSelected = true;

            // This value is restored on cancel or on a failed save.
            string cfg_file_active_tmp = cfg_file_active;
            cfg_file_active = "bluetooth.cfg";

            // DataChange sees cfg_file still set to the old file, so its prompt names the file
            // being left.
            changeResult = DataChange();
            if (changeResult == "yes")
            {
                if (CheckForDeletedLines() == MessageBoxResult.Yes)
                {
                    if (!TextSpeichern()) { cfg_file_active = cfg_file_active_tmp; changeResult = "cancel"; return; }
                }
            }
            else if (changeResult == "cancel")
            {
                // Here the cancel branch only restores cfg_file_active. The return comes from the
                // check right after it.
                cfg_file_active = cfg_file_active_tmp;
            }

            // This check also catches the "cancel" that a failed TextSpeichern would produce.
            if (changeResult == "cancel")
            {
                return;
            }

            TextBoxSuche.Text = "";
            cfg_file = "bluetooth.cfg";

            // Every device icon except Bluetooth's is hidden. This file does not set the Bluetooth
            // icon itself.
            ImageUSBActive.Visibility = Visibility.Hidden;
            ImageCDActive.Visibility = Visibility.Hidden;
            ImageFloppyActive.Visibility = Visibility.Hidden;
            ImageFireWireActive.Visibility = Visibility.Hidden;
            ImageSdCardActive.Visibility = Visibility.Hidden;
            ImageEsataActive.Visibility = Visibility.Hidden;
            ImageThunderboltActive.Visibility = Visibility.Hidden;

            ReadFile(cfg_file);
            DisplayUserNames();
            gl_TextHasChanged = false;
            SwitchSaveImageToWhite();
        }

        // #####################################
        // Floppy anzeigen                     #
        // #####################################

        private void ShowFloppyCfg()
        {
            // wenn vorher ein Stream offen war, diesen erstmal schließen

            if (GlobalStreamReader != null)
                GlobalStreamReader.Close();
            // Same switching sequence as ShowUsbCfg, for floppy.cfg.
            otherFileSelected = true;

            string cfg_file_active_tmp = cfg_file_active;
            cfg_file_active = "floppy.cfg";

            // "cancel" returns inside the else-if below, so the second cancel check after it only
            // matters for paths that set "cancel" without returning.
            changeResult = DataChange();
            if (changeResult == "yes")
            {
                if (CheckForDeletedLines() == MessageBoxResult.Yes)
                {
                    if (!TextSpeichern()) { cfg_file_active = cfg_file_active_tmp; changeResult = "cancel"; return; }
                }
            }
            else if (changeResult == "cancel")
            {
                // The previous file's name is restored before returning, so the active file does
                // not change.
                cfg_file_active = cfg_file_active_tmp;
                return;
            }

            if (changeResult == "cancel")
            {
                return;
            }

            TextBoxSuche.Text = "";
            cfg_file = "floppy.cfg";

            ImageUSBActive.Visibility = Visibility.Hidden;
            ImageBthActive.Visibility = Visibility.Hidden;
            ImageCDActive.Visibility = Visibility.Hidden;
            ImageFireWireActive.Visibility = Visibility.Hidden;
            ImageSdCardActive.Visibility = Visibility.Hidden;
            ImageEsataActive.Visibility = Visibility.Hidden;
            ImageThunderboltActive.Visibility = Visibility.Hidden;

            ReadFile(cfg_file);
            DisplayUserNames();
            gl_TextHasChanged = false;
            SwitchSaveImageToWhite();
        }

        // #####################################
        // CD anzeigen                         #
        // #####################################

        private void ShowCdCfg()
        {
            // wenn vorher ein Stream offen war, diesen erstmal schließen
            if (GlobalStreamReader != null)
                GlobalStreamReader.Close();
            otherFileSelected = true;

            // Same switching sequence as ShowUsbCfg, for cd.cfg. Every "cancel" path returns
            // before the new file is loaded.
            string cfg_file_active_tmp = cfg_file_active;
            cfg_file_active = "cd.cfg";

            // The save prompt refers to the file that is still loaded in cfg_file.
            changeResult = DataChange();
            if (changeResult == "yes")
            {
                if (CheckForDeletedLines() == MessageBoxResult.Yes)
                {
                    if (!TextSpeichern()) { cfg_file_active = cfg_file_active_tmp; changeResult = "cancel"; return; }
                }
            }
            else if (changeResult == "cancel")
            {
                // Cancelling restores the previous active file and returns before anything is
                // reloaded.
                cfg_file_active = cfg_file_active_tmp;
                return;
            }

            TextBoxSuche.Text = "";
            cfg_file = "cd.cfg";

            // Every device icon except the CD icon is hidden.
            ImageUSBActive.Visibility = Visibility.Hidden;
            ImageBthActive.Visibility = Visibility.Hidden;
            ImageFloppyActive.Visibility = Visibility.Hidden;
            ImageFireWireActive.Visibility = Visibility.Hidden;
            ImageSdCardActive.Visibility = Visibility.Hidden;
            ImageEsataActive.Visibility = Visibility.Hidden;
            ImageThunderboltActive.Visibility = Visibility.Hidden;

            ReadFile(cfg_file);
            DisplayUserNames();
            gl_TextHasChanged = false;
            SwitchSaveImageToWhite();
        }

        // #####################################
        // Firewire anzeigen                   #
        // #####################################

        private void ShowFirewireCfg()
        {
            // wenn vorher ein Stream offen war, diesen erstmal schließen
            if (GlobalStreamReader != null)
                GlobalStreamReader.Close();
            otherFileSelected = true;

            // Same switching sequence as ShowUsbCfg, for firewire.cfg.
            string cfg_file_active_tmp = cfg_file_active;
            cfg_file_active = "firewire.cfg";

            changeResult = DataChange();
            if (changeResult == "yes")
            {
                if (CheckForDeletedLines() == MessageBoxResult.Yes)
                {
                    if (!TextSpeichern()) { cfg_file_active = cfg_file_active_tmp; changeResult = "cancel"; return; }
                }
            }
            else if (changeResult == "cancel")
            {
                // Cancelling keeps the previous file loaded and active.
                cfg_file_active = cfg_file_active_tmp;
                return;
            }

            TextBoxSuche.Text = "";
            cfg_file = "firewire.cfg";

            ImageUSBActive.Visibility = Visibility.Hidden;
            ImageBthActive.Visibility = Visibility.Hidden;
            ImageCDActive.Visibility = Visibility.Hidden;
            ImageFloppyActive.Visibility = Visibility.Hidden;
            ImageEsataActive.Visibility = Visibility.Hidden;
            ImageSdCardActive.Visibility = Visibility.Hidden;
            ImageThunderboltActive.Visibility = Visibility.Hidden;

            ReadFile(cfg_file);
            DisplayUserNames();
            gl_TextHasChanged = false;
            SwitchSaveImageToWhite();
        }

        // #####################################
        // eSATA anzeigen                      #
        // #####################################

        private void ShowEsataCfg()
        {
            // wenn vorher ein Stream offen war, diesen erstmal schließen
            if (GlobalStreamReader != null)
                GlobalStreamReader.Close();
            otherFileSelected = true;

            string cfg_file_active_tmp = cfg_file_active;
            // Same switching sequence as ShowUsbCfg, for esata.cfg.
            cfg_file_active = "esata.cfg";

            changeResult = DataChange();
            if (changeResult == "yes")
            {
                if (CheckForDeletedLines() == MessageBoxResult.Yes)
                {
                    if (!TextSpeichern()) { cfg_file_active = cfg_file_active_tmp; changeResult = "cancel"; return; }
                }
            }
            else if (changeResult == "cancel")
            {
                cfg_file_active = cfg_file_active_tmp;
                return;
            }

            TextBoxSuche.Text = "";
            cfg_file = "esata.cfg";

            ImageUSBActive.Visibility = Visibility.Hidden;
            ImageBthActive.Visibility = Visibility.Hidden;
            ImageCDActive.Visibility = Visibility.Hidden;
            ImageFloppyActive.Visibility = Visibility.Hidden;
            ImageFireWireActive.Visibility = Visibility.Hidden;
            ImageSdCardActive.Visibility = Visibility.Hidden;
            ImageThunderboltActive.Visibility = Visibility.Hidden;

            ReadFile(cfg_file);
            DisplayUserNames();
            gl_TextHasChanged = false;
            SwitchSaveImageToWhite();
        }

        // #####################################
        // SDCard anzeigen                     #
        // #####################################

        private void ShowSDCardCfg()
        {
            // wenn vorher ein Stream offen war, diesen erstmal schließen
            if (GlobalStreamReader != null)
                GlobalStreamReader.Close();
            otherFileSelected = true;

            string cfg_file_active_tmp = cfg_file_active;
            // Same switching sequence as ShowUsbCfg, for sdcard.cfg.
            cfg_file_active = "sdcard.cfg";

            changeResult = DataChange();
            if (changeResult == "yes")
            {
                if (CheckForDeletedLines() == MessageBoxResult.Yes)
                {
                    if (!TextSpeichern()) { cfg_file_active = cfg_file_active_tmp; changeResult = "cancel"; return; }
                }
            }
            else if (changeResult == "cancel")
            {
                cfg_file_active = cfg_file_active_tmp;
                return;
            }

            TextBoxSuche.Text = "";
            cfg_file = "sdcard.cfg";

            ImageUSBActive.Visibility = Visibility.Hidden;
            ImageBthActive.Visibility = Visibility.Hidden;
            ImageCDActive.Visibility = Visibility.Hidden;
            ImageFloppyActive.Visibility = Visibility.Hidden;
            ImageFireWireActive.Visibility = Visibility.Hidden;
            ImageEsataActive.Visibility = Visibility.Hidden;
            ImageThunderboltActive.Visibility = Visibility.Hidden;

            ReadFile(cfg_file);
            DisplayUserNames();
            gl_TextHasChanged = false;
            SwitchSaveImageToWhite();
        }

        // #####################################
        // Thunderbolt anzeigen                  #
        // #####################################
        private void ShowThunderboltCfg()
        {
            // wenn vorher ein Stream offen war, diesen erstmal schließen
            if (GlobalStreamReader != null)
                GlobalStreamReader.Close();
            otherFileSelected = true;

            string cfg_file_active_tmp = cfg_file_active;
            // Same switching sequence as ShowUsbCfg, for thunderbolt.cfg.
            cfg_file_active = "thunderbolt.cfg";

            changeResult = DataChange();
            if (changeResult == "yes")
            {
                if (CheckForDeletedLines() == MessageBoxResult.Yes)
                {
                    if (!TextSpeichern()) { cfg_file_active = cfg_file_active_tmp; changeResult = "cancel"; return; }
                }
            }
            else if (changeResult == "cancel")
            {
                cfg_file_active = cfg_file_active_tmp;
                return;
            }


            TextBoxSuche.Text = "";
            cfg_file = "thunderbolt.cfg";

            ImageUSBActive.Visibility = Visibility.Hidden;
            ImageBthActive.Visibility = Visibility.Hidden;
            ImageCDActive.Visibility = Visibility.Hidden;
            ImageFloppyActive.Visibility = Visibility.Hidden;
            ImageFireWireActive.Visibility = Visibility.Hidden;
            ImageEsataActive.Visibility = Visibility.Hidden;
            ImageSdCardActive.Visibility = Visibility.Hidden;

            ReadFile(cfg_file);
            DisplayUserNames();
            gl_TextHasChanged = false;
            SwitchSaveImageToWhite();
        }

        /// <summary>
        /// Runs the same save prompt as a file switch. Only if closing goes ahead does it remove
        /// the flag file, stop the worker threads and log the exit.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // wenn vorher ein Stream offen war, diesen erstmal schließen
            if (GlobalStreamReader != null)
                GlobalStreamReader.Close();

            // This uses the same result strings as the Show…Cfg methods. "cancel", or a failed
            // save, keeps the window open.
            changeResult = DataChange();
            if (changeResult == "yes")
            {
                // The && order means TextSpeichern is called only when CheckForDeletedLines
                // answers Yes. Any other answer closes the window without saving.
                if (CheckForDeletedLines() == MessageBoxResult.Yes && !TextSpeichern())
                {
                    e.Cancel = true;
                    return;
                }
            }

            else if (changeResult == "cancel")
            {
                // Setting Cancel keeps the window open. The flag file is left in place, because
                // the user is still working on the file.
                e.Cancel = true;
                return;
            }

            // The flag created by FileInUse is removed here, so other users no longer see this
            // user listed. Deletion errors are ignored.
            try
            {
                if (File.Exists(fileInUsePath) == true)
                {
                    File.Delete(fileInUsePath);
                }
            }
            catch (Exception)
            { }

            // Each thread is aborted only if it reports Running at this moment.
            if (ThreadReadInventory != null && ThreadReadInventory.ThreadState == System.Threading.ThreadState.Running)
            {
                ThreadReadInventory.Abort();
            }

            // The exit is logged after the flag file is deleted and before the second thread is
            // checked.
            logg(GLS("USBSecure-Admin was terminated by ") + own_username + " (" + own_hostname + ")");

            if (ThreadCreateDomainUserList != null && ThreadCreateDomainUserList.ThreadState == System.Threading.ThreadState.Running)
            {
                ThreadCreateDomainUserList.Abort();
            }
        }

        /// <summary>
        /// Writes one log entry per save, with the file name, the object count from
        /// anzahl_benutzer, and the user and host names.
        /// </summary>
        private void WriteSavingToLog()
        {
            logg(cfg_file + GLS(" saved (") + anzahl_benutzer + GLS(" object[s]) by ") + own_username + " (" + own_hostname + ")");
        }

        // DatenChange-Funktion 
        // ueberprueft, ob verändert wurde. wenn ja, wird angezeigt, dass gespeichert werden sollte
        public string DataChange()
        {
            // DataChange returns one of four strings: "yes", "no", "cancel" or "noChange". Callers
            // compare against these exact literals.
            bool data_changed = false;
            string messagebox_text = "";

            // used if save operation was launched via DropImage, wo TextChanged feuert
            if (saveWithoutAsking == true)
            {
                // saveWithoutAsking is a one-shot flag. It is cleared as soon as it is consumed,
                // so only the next call skips the prompt.
                saveWithoutAsking = false;
                return "noChange";
            }

            // gl_TextHasChanged wird gesetzt, wenn der Text in TextBoxAusgabe verändert wurde
            if (gl_TextHasChanged == true)
            {
                // The prompt names cfg_file, the file that is still loaded, which is not
                // necessarily the file being switched to.
                messagebox_text += GLS("Configuration file ") + cfg_file + GLS(" has been modified.\nWould you like to save the changes?" );
                // With YesNoCancel, closing the dialog with the window's close button or Escape
                // also gives Cancel.
                MessageBoxResult result = MessageBox.Show(messagebox_text, GLS("Save changes"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (result == MessageBoxResult.No)
                {
                    // Answering No discards the pending-change state, even though the text itself
                    // stays unchanged until the caller reloads.
                    gl_TextHasChanged = false;
                    SwitchSaveImageToWhite();
                    return "no";
                }

                // "cancel" leaves gl_TextHasChanged set, so the edits are still treated as
                // pending.
                if (result == MessageBoxResult.Cancel)
                {
                    return "cancel";
                }

                // "yes" only reports the choice. Saving is left to the caller.
                if (result == MessageBoxResult.Yes)
                {
                    return "yes";
                }
            }
            else
            {
                // Without gl_TextHasChanged no dialog appears at all.
                return "noChange";
            }

            // ist die Datei vorhanden

            if (FileExist() == false)
            {
                return "noChange";
            }

            if (saveWithoutAsking == true)
            {
                saveWithoutAsking = false;
                return "noChange";
            }

            // keine Liste geöffnet wenn zurückgekehrt

            int selectedIndex = ListBoxWahl.SelectedIndex;
            // With no list selection there is no block to compare, so "noChange" is returned.
            if (selectedIndex < 0)
            {
                return "noChange";
            }

            // in diese Liste werden die Daten geschrieben, wenn die Originaldatei geoeffnet wird
            string[] original_blocks = new string[textblock.Count - 1];

            // in diese Liste werden die Daten aus den TextBoxen geholt.

            if (textbox_sucht == true)
            {
                // During a search, selectedIndex points into searched_names, the filtered list, so
                // the block is located by name.
                string curr_user_name = "";

                if (cfg_file == "usb.cfg" || cfg_file.ToLower() == "bluetooth.cfg" || cfg_file.ToLower() == "thunderbolt.cfg")
                {
                     curr_user_name = "[" + searched_names[selectedIndex] + "]";
                }
                else
                {
                     curr_user_name = searched_names[selectedIndex];
                }


                // Index 0 is skipped. For usb, bluetooth and thunderbolt, every block that starts
                // with "[name]" is overwritten by the editor text.
                for (int i = 1; i < sortedtextblock.Count; i++)
                {
                    if (cfg_file.ToLower() == "usb.cfg" || cfg_file.ToLower() == "bluetooth.cfg" || cfg_file.ToLower() == "thunderbolt.cfg")
                    {
                        if (sortedtextblock[i].StartsWith(curr_user_name))
                        {
                            sortedtextblock[i] = TextBoxAusgabe.Text;
                        }
                    }
                    else
                    {
                        // when searching txt-files other code is needed
                        // ToList benötigt für FindIndex-Methode
                        int pos_of_user = sortedtextblock.ToList().FindIndex(x => x.Trim(new char[] { '\n', '\r', '\t', ' ' }).Equals(curr_user_name));

                        // A match at index 0 is ignored, so only blocks from index 1 on can be
                        // replaced.
                        if (pos_of_user > 0)
                        {
                            sortedtextblock[pos_of_user] = TextBoxAusgabe.Text;
                        }                        
                    }
                }
            }
            else
            {
                sortedtextblock[selectedIndex] = TextBoxAusgabe.Text;
            }

            // original_blocks[i-1] takes textblock[i] with spaces and tabs trimmed.
            // original_blocks must hold exactly textblock.Count - 1 entries for this loop.
            for (int i = 1; i < textblock.Count; i++)
            {
                original_blocks[i - 1] = textblock[i].Trim(new char[] { ' ', '\t' });
            }

            // The blocks are sorted so that they can be compared position by position with
            // sortedtextblock, which is also sorted.
            if (sortedtextblock[0].ToLower().Contains("[allusers]"))
            {
                Array.Sort(original_blocks, 1, original_blocks.Length - 1);  // nur der erste Eintrag wird nicht sortiert
            }
            else
            {
                Array.Sort(original_blocks);
            }

            // "[AllUsers]" is 10 characters long. A usb.cfg AllUsers block that, after trimming,
            // holds only its header (or less) is shorter than 11 characters and triggers this
            // warning.
            if (sortedtextblock.Count > 1 && cfg_file.ToLower() == "usb.cfg" && sortedtextblock[1].Trim().Trim(new char[] { '\n','\r' }).Length <11)
            {
                if (MessageBox.Show(GLS("[AllUsers] doesn't contain any text."), GLS("Warning"),
                MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel){
                    return "cancel";                    
                }
            }

            // Only the first differing block is reported. Every branch below either returns or
            // breaks.
            for (int i = 0; i < textblock.Count - 1; i++)
            {

                if (string.Compare(original_blocks[i].Trim(new char[] { ' ', '\t' }), sortedtextblock[i + 1]) != 0)
                {
                    data_changed = true;

                    // Anzahl der Zeilen zählen
                    int original_lines = original_blocks[i].Split(new char[] { '\n' }).Length;
                    // The lines are counted as the number of '\n' separators plus one. For
                    // example, 4 original lines against 2 edited lines gives "Mindestens 2
                    // Zeile(n) … gelöscht".
                    int edited_lines = sortedtextblock[i + 1].Split(new char[] { '\n' }).Length;

                    string messageBoxText = "";

                    // The added and deleted counts are put in front of the line-count text, so one
                    // dialog reports both kinds of change.
                    if (user_deleted == true || user_added == true)
                    {
                        if (user_deleted == true && user_added == true)
                        {
                            messageBoxText = "Mindestens " + added_users_count + " Benutzer wurde(n) hinzugefügt\nund " + deleted_users_count + " Benutzer gelöscht.\n";
                        }
                        else if (user_added == true && user_deleted == false)
                        {
                            messageBoxText = "Mindestens " + added_users_count + " Benutzer wurde(n) hinzugefügt.\n";
                        }
                        else if (user_deleted == true && user_added == false)
                        {
                            messageBoxText = "Mindestens " + deleted_users_count + " Benutzer wurde(n) gelöscht.\n";
                        }
                    }
                    // Equal line counts with different text fall through to the generic "modified"
                    // text.
                    if (original_lines > edited_lines)
                    {
                        messageBoxText += "Mindestens " + (original_lines - edited_lines) + " Zeile(n) wurde(n) in der Datei " + cfg_file + " gelöscht.\nMöchten Sie speichern?";
                    }
                    else if (original_lines < edited_lines)
                    {
                        messageBoxText += "Mindestens " + (edited_lines - original_lines) + " Zeile(n) wurde(n) in der Datei " + cfg_file + " hinzugefügt.\nMöchten Sie speichern?";
                    }
                    else
                    {
                        messageBoxText += "Die Datei " + cfg_file + " has been modified.\nWould you like to save the changes?";
                    }
                    // The Yes, No and Cancel answers map to the same result strings as the first
                    // prompt.
                    MessageBoxResult result = MessageBox.Show(messageBoxText, "Speichern?", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                    if (result == MessageBoxResult.No)
                    {
                        return "no";
                    }

                    if (result == MessageBoxResult.Cancel)
                    {
                        return "cancel";
                    }

                    if (result == MessageBoxResult.Yes)
                    {
                        // Yes copies all of sortedtextblock back into textblock, element by
                        // element. textblock must not be longer than sortedtextblock.
                        for (int k = 0; k < textblock.Count; k++)
                        {
                            textblock[k] = sortedtextblock[k];
                        }
                        return "yes";
                    }
                    break;
                }
            }

            // When no block differs, added or deleted users can still require saving.
            // CheckUserChange decides that.
            if (data_changed == false)
            {
                // kontrollieren, ob Benutzer gelöscht wurde
                return CheckUserChange();
            }

            return "noChange";
        }

        /// <summary>
        /// Asks about saving only when user_added or user_deleted is set. The dialog text is built
        /// from added_users_count and deleted_users_count.
        /// </summary>
        private string CheckUserChange()
        {

            // With neither flag set, no dialog appears and "noChange" is returned.
            if (user_deleted == true || user_added == true)
            {
                string messageBoxText = "";

                if (user_deleted == true && user_added == true)
                {
                    messageBoxText = "Mindestens " + added_users_count + " Benutzer wurde(n) hinzugefügt\nund " + deleted_users_count + " Benutzer gelöscht.\nMöchten Sie die Datei " + cfg_file + " speichern?";
                }
                else if (user_added == true && user_deleted == false)
                {
                    messageBoxText = "Mindestens " + added_users_count + " Benutzer wurde(n) hinzugefügt.\nMöchten Sie die Datei " + cfg_file + " speichern?";
                }
                else if (user_deleted == true && user_added == false)
                {
                    messageBoxText = "Mindestens " + deleted_users_count + " Benutzer wurde(n) gelöscht.\nMöchten Sie die Datei " + cfg_file + " speichern?";
                }
                
                // The "yes", "no" and "cancel" returns leave both user flags unchanged.
                MessageBoxResult result = MessageBox.Show(messageBoxText, "Speichern?", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                if (result == MessageBoxResult.No)
                {
                    return "no";
                }

                if (result == MessageBoxResult.Cancel)
                {
                    return "cancel";
                }

                if (result == MessageBoxResult.Yes)
                {
                    return "yes";
                }
                user_added = false;
                user_deleted = false;
                return "noChange";
            }
            return "noChange";

        }

        #region search

        /// <summary>
        /// The search has no logic of its own here. DisplayUserNames is simply run again, and the
        /// filter is applied when the list is rebuilt.
        /// </summary>
        public void SearchUser()
        {

            DisplayUserNames(); 
        }
        #endregion // search


        /// <summary>
        /// Runs on every change of the search text, including the clearing done by the Show…Cfg
        /// methods.
        /// </summary>
        private void TextBoxSuche_TextChanged(object sender, TextChangedEventArgs e)
        {
            // ImageX is visible only while the search text holds more than whitespace.
            if (TextBoxSuche.Text.Trim() != "")
            {
                ImageX.Visibility = Visibility.Visible;
            }

            if (TextBoxSuche.Text.Trim() == "")
            {
                ImageX.Visibility = Visibility.Hidden;
            }

            // FileExist is checked before each search. If the file is missing, the window drops
            // into its not-found state instead of searching.
            if (FileExist() == true)
            {
                // Any exception from the search is swallowed, so a keystroke never raises an error
                // dialog.
                try
                {
                    SearchUser();
                }
                catch (Exception)
                {
                }
            }
        }

        // Close menu
        private void MenuItem_Beenden_Click(object sender, RoutedEventArgs e)
        {
            // Close triggers Window_Closing, which can still keep the window open through its save
            // prompt.
            Close();
        }

        /// <summary>
        /// Builds a report of the users whose block contains a line that, with comments removed, is
        /// just "*". The report is shown in a modal UserFullAccess window.
        /// </summary>
        private void MenuItem_usbFullAccess_Click(object sender, RoutedEventArgs e)
        {
            UserFullAccess FullAccessWindow = new UserFullAccess();
            // anzahl counts matching lines, not distinct users. A user with two "*" lines is
            // listed and counted twice.
            int anzahl = 0;

            FullAccessWindow.mainWindowRefUFA = this;

            FullAccessWindow.Title = GLS("Users/computerts with USB full access");
            FullAccessWindow.ButtonClose.Content = GLS("Close");

            ZeilenAktualisieren_AnhandTextBox();

            string current_user_name = "";
            FullAccessWindow.TextBoxFullAccess.Text = "";

            // current_user_name keeps the most recent header, so each line is credited to the
            // block it belongs to. Lines before the first header are credited to "".
            for (int i = 0; i < gl_CfgZeilen.Count; i++)
            {
                // ZeileIstUser returns "" for lines that are not headers, and "" leaves the
                // current name unchanged.
                string str = ZeileIstUser(gl_CfgZeilen[i]);

                if (str != "")
                {
                    current_user_name = str;
                }

                // The whole line must equal "*" after comment removal and trimming of spaces and
                // tabs. A line such as "* something" does not count.
                if (KommentarEntfernt(gl_CfgZeilen[i]).ToLower().Trim(new char[] { ' ', '\t' }) == "*")
                {
                    // The brackets are trimmed from both ends, so a block headed "[PC01]" is
                    // listed as "PC01".
                    FullAccessWindow.TextBoxFullAccess.Text += current_user_name.Trim(new char[] { '[', ']' }) + Environment.NewLine;
                    anzahl++;
                }
            }
            // When nothing matched, the text box shows a fixed message instead of an empty list.
            if (anzahl == 0)
            {
                FullAccessWindow.TextBoxFullAccess.Text = GLS("No users with USB full access.");
            }

            // showPowerUser is set before ShowDialog, so the dialog can read it while it is open.
            showPowerUser = true;
            FullAccessWindow.LabelUserCount.Content = anzahl.ToString() + GLS(" user(s)");

            FullAccessWindow.ShowDialog();

        }


        /// <summary>
        /// Same report as the full-access menu, except that it selects lines containing
        /// "&gt;poweruser".
        /// </summary>
        private void MenuItem_usbPowerUser_Click(object sender, RoutedEventArgs e)
        {
            UserFullAccess FullAccessWindow = new UserFullAccess();
            int anzahl = 0;
            FullAccessWindow.mainWindowRefUFA = this;

            FullAccessWindow.Title = GLS("PowerUsers");
            FullAccessWindow.ButtonClose.Content = GLS("Close");

            ZeilenAktualisieren_AnhandTextBox();

            string current_user_name = "";
            FullAccessWindow.TextBoxFullAccess.Text = "";

            for (int i = 0; i < gl_CfgZeilen.Count; i++)
            {
                string str = ZeileIstUser(gl_CfgZeilen[i]);

                if (str != "")
                {
                    current_user_name = str;
                }

                // The text is lower-cased before the search, so ">PowerUser" matches too. Any
                // position on the line counts, unlike the exact "*" test for full access.
                if (KommentarEntfernt(gl_CfgZeilen[i]).ToLower().Contains(">poweruser"))
                {
                    FullAccessWindow.TextBoxFullAccess.Text += current_user_name.Trim(new char[] { '[', ']' }) + Environment.NewLine;
                    anzahl++;
                }
            }

            if (anzahl == 0)
            {
                FullAccessWindow.TextBoxFullAccess.Text = GLS("No PowerUsers.");
            }
            showPowerUser = true;
            FullAccessWindow.LabelUserCount.Content = anzahl.ToString() + GLS(" user(s)");

            FullAccessWindow.ShowDialog();
        }
        #region onclick-items

        /// <summary>
        /// The hand cursor signals that the image acts as a button. MouseLeave restores the arrow.
        /// </summary>
        private void ImageNewUser_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void ImageNewUser_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Clicking the image adds a user, like the button, but only while the cfg file exists.
        /// </summary>
        private void ImageNewUser_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The click is ignored while the cfg file is missing. This flag is kept by FileExist.
            if (gl_CfgFileNotFound == true)
                return;

            // After a list selection the editor's selection is collapsed to a caret at
            // gl_StartIndexSelectedText, and the flag is reset so this runs only once.
            if (gl_WeComeFromListbox == true)
            {
                TextBoxAusgabe.Select(gl_StartIndexSelectedText, 0);
                gl_WeComeFromListbox = false;
                // Focus moves to ComboBoxApply and then back, so TextBoxAusgabe loses focus and
                // receives it again.
                ComboBoxApply.Focus();
                TextBoxAusgabe.Focus();
            }

            // The dialog opens after the editor state has been adjusted.
            NewUser();
        }

        /// <summary>
        /// Deletes the selected user. Any exception is shown to the user through msg instead of
        /// escaping the handler.
        /// </summary>
        private void ImageDeleteUser_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (gl_CfgFileNotFound == true)
                return;

            // Exceptions from DeleteUser end up in a message, so a failed delete does not end the
            // program.
            try
            {
                DeleteUser();
            }
            catch (Exception ex)
            {
                msg(ex.Message);
            }
        }

        /// <summary>
        /// Clicking the USB icon loads usb.cfg. TextChanged handling is suppressed for the whole
        /// switch.
        /// </summary>
        private void ImageUSB_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // GridServer is hidden before the switch, whatever the switch results in.
            GridServer.Visibility = Visibility.Hidden;
            gl_TextChangeDontFire = true;  // verhindert das Ausführen von TextChanged
            ShowUsbCfg();

            // ShowUsbCfg leaves changeResult set. "cancel", either from the prompt or from a
            // failed save, leaves the USB active icon hidden.
            if (changeResult == "cancel")
            {
                ImageUSBActive.Visibility = Visibility.Hidden;
            }
            else
            {
                ImageUSBActive.Visibility = Visibility.Visible;
                gl_TextHasChanged = false;
                SwitchSaveImageToWhite();
            }
            // The PowerUser and FullAccess menu items are enabled after every click, including one
            // that was cancelled.
            MenuItemPowerUser.IsEnabled = true;
            MenuItemFullAccess.IsEnabled = true;
            // The caret is put at the start of the text before the editor gets focus.
            TextBoxAusgabe.Select(0, 0);
            TextBoxAusgabe.Focus();
            // Runs after loading, while TextChanged is still suppressed.
            UndoCacheLeeren();
            // TextChanged handling is re-enabled only at the very end, so none of the changes made
            // in this handler count as user edits.
            gl_TextChangeDontFire = false;
        }
        #endregion // onclick-items
    }

}
