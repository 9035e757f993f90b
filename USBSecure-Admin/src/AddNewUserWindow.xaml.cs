/*
 * Dialog that adds one user or computer entry to the main window's in-memory config lines and
 * keeps the entries in sorted order. The constructor picks the labels by config file: usb.cfg,
 * bluetooth.cfg and thunderbolt.cfg store each entry as a bracketed section header followed by
 * device lines, while other files store bare name lines. Saving trims and checks the name, rejects
 * duplicates found in the main window's text box, and finds where the name sorts. It then rebuilds
 * gl_CfgZeilen through gl_CfgZeilen_temp, rewrites the text box from the list and marks the main
 * window as changed. GLS supplies German text unless the main window's language is "english".
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace USBSecureAdmin
{
    /// <summary>
    /// Interaction logic for AddNewUserWindow.xaml
    /// </summary>
    public partial class AddNewUserWindow : Window
    {
        /// <summary>
        /// Assigned only by OpenFile below.
        /// </summary>
        public FileStream fs;
        private StreamWriter sw;
        /// <summary>
        /// Read at construction from Application.Current.MainWindow; every list, text box and flag
        /// this dialog reads or changes belongs to that window.
        /// </summary>
        public MainWindow mainWindowRef = (MainWindow)Application.Current.MainWindow;


        public AddNewUserWindow()
        {
            InitializeComponent();

            // The file name is compared lowercased, so "USB.CFG" also matches. These three formats
            // accept computers written as "host:<name>" and a device list, so the labels say
            // "object" and explain the device syntax.
            if (mainWindowRef.cfg_file.ToLower() == "usb.cfg" || mainWindowRef.cfg_file.ToLower() == "bluetooth.cfg" || mainWindowRef.cfg_file.ToLower() == "thunderbolt.cfg")
            {
                Title = GLS("Add user or computer");          // "Add User" im Fenstertitel
                LabelName.Content = GLS("New object:");       // "New User:" Label
                TextBoxExplanation.Text = GLS("Please specify the name of a user (example: MillerM) or the name of a computer in the syntax 'host:<computername>'. Example: host:PC1234");
                TextBoxExplanationDevices.Text = GLS("Specify the allowed USB devices for the new user / computer here, one device per line. You can find the syntax by clicking on 'Devices' or in Device Manager in the device properties --> Details --> Device instance path. Example: usb\\vid_1234&pid_5678");
                ButtonDeviceManager.Content = GLS("Open Device Manager");
                // Bluetooth and Thunderbolt swap in the device help text that has no usb\vid
                // example.
                if (mainWindowRef.cfg_file.ToLower() == "bluetooth.cfg" || mainWindowRef.cfg_file.ToLower() == "thunderbolt.cfg")
                {
                    TextBoxExplanationDevices.Text = GLS("Specify the allowed devices for the new user / computer here, one device per line. You can find the syntax by clicking on 'Devices' or in Device Manager in the device properties --> Details --> Device instance path.");
                }
            }
            else
            {
                Title = GLS("Add user");             // "Add User" im Fenstertitel
                LabelName.Content = GLS("New user:");       // "New User:" Label
                TextBoxExplanation.Text = GLS("Please specify the name of the user. Example: MillerM");
            }

            ButtonUserSpeichern.Content = GLS("Save");     // "Save" Button
            ButtonClose.Content = GLS("Close");        // "Close" Button
            ExpanderGeraete.Header = GLS("Add devices");  // Für Expander "Devices"
            LabelDevices.Content = GLS("Allowed Devices:");

            // ButtonClose is both the cancel and the default button, so Enter as well as Escape
            // closes the dialog instead of saving.
            ButtonClose.IsCancel = true;
            ButtonClose.IsDefault = true;
            this.Owner = Application.Current.MainWindow;
            TextBoxUserName.Focus();

            // With fewer than four users, the own user name is proposed and selected, so typing
            // replaces it at once.
            if (mainWindowRef.anzahl_benutzer < 4)
            {
                TextBoxUserName.Text = mainWindowRef.own_username;
                TextBoxUserName.SelectAll();
            }
        }

        private void ButtonUserSpeichern_Click(object sender, RoutedEventArgs e)
        {
            ButtonUserJetztSpeichern();
        }

        private void ButtonUserJetztSpeichern()
        {
            string neuer_name;
            int einfuege_position;

            // Whitespace is trimmed first, then brackets at either end. For example " [MillerM] "
            // becomes "MillerM", and the section formats add the brackets back below.
            neuer_name = TextBoxUserName.Text.Trim().Trim(new Char[] { '[', ']' });

            if (neuer_name == "")
            {
                string meldung = GLS("Please enter a name.");
                string titel = "Information";
                MessageBox.Show(meldung, titel, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Per cfg-Datei, ob es den User schon gibt

            if (mainWindowRef.cfg_file.ToLower() == "usb.cfg" || mainWindowRef.cfg_file.ToLower() == "bluetooth.cfg" || mainWindowRef.cfg_file.ToLower() == "thunderbolt.cfg")
            {
                // Case-insensitive search for the header at the start of a line. For example
                // "millerm" matches a line "[MillerM]" that follows a newline.
                if (mainWindowRef.TextBoxAusgabe.Text.ToLower().Contains(Environment.NewLine + "[" + neuer_name.ToLower() + "]"))
                {
                    // The message shows the name as typed, before trimming.
                    string meldung = GLS("Object '") + TextBoxUserName.Text + GLS("' already exists.");
                    string titel = "Information";
                    MessageBox.Show(meldung, titel, MessageBoxButton.OK, MessageBoxImage.Warning);
                    TextBoxUserName.Focus();
                    TextBoxUserName.SelectAll();
                    return;
                }
            }
            else
            {
                // Plain formats count a duplicate only when the name fills a whole line between
                // two newlines, so "Miller" does not clash with "MillerM".
                if (mainWindowRef.TextBoxAusgabe.Text.ToLower().Contains(Environment.NewLine + neuer_name.ToLower() + Environment.NewLine))
                {
                    string meldung = GLS("Object '") + TextBoxUserName.Text + GLS("' already exists.");
                    string titel = "Information";
                    MessageBox.Show(meldung, titel, MessageBoxButton.OK, MessageBoxImage.Warning);
                    TextBoxUserName.Focus();
                    TextBoxUserName.SelectAll();
                    return;
                }
            }

            mainWindowRef.textbox_sucht = false;             // Benutzer soll im TextBlock angezeigt werden (in TextBoxSuche bleibt er länger)
            mainWindowRef.TextBoxSuche.Text = "";            // Such-Box löschen

            // Index of the first existing user line that sorts after the new name. Lines before it
            // are copied first, then the new block, then the rest.
            einfuege_position = EinfuegePositionErmitteln(neuer_name);

            // Neue Benutzer in die temporäre Liste einfügen

            mainWindowRef.gl_CfgZeilen_temp.Clear();

            // Benutzerlisten von Liste in Liste kopieren

            for (int i = 0; i < einfuege_position; i++)
            {
                mainWindowRef.gl_CfgZeilen_temp.Add(mainWindowRef.gl_CfgZeilen[i]);
            }

            if (CfgIsUsbOrBthOrThunderbolt())
            {
                mainWindowRef.gl_CfgZeilen_temp.Add("");
            }

            if (CfgIsUsbOrBthOrThunderbolt())
            {
                mainWindowRef.gl_CfgZeilen_temp.Add("[" + neuer_name + "]");
            }

            if (!CfgIsUsbOrBthOrThunderbolt())
            {
                // Plain formats add only the bare name line, followed by any devices.
                mainWindowRef.gl_CfgZeilen_temp.Add(neuer_name);
            }

            if (TextBoxUserDevices.Text != "")
            { 
                // The whole device text box is stored as one list element, even if it spans
                // several lines. Its line breaks become separate lines once the text is joined
                // below.
                mainWindowRef.gl_CfgZeilen_temp.Add(TextBoxUserDevices.Text);        // erlaubte Geräte
            }

            if (CfgIsUsbOrBthOrThunderbolt())
            {
                mainWindowRef.gl_CfgZeilen_temp.Add("");
            }

            if (CfgIsUsbOrBthOrThunderbolt())
            {
                mainWindowRef.gl_CfgZeilen_temp.Add("");  // Für zweite Leerzeile, Restliche Benutzerlisten einfügen
            }

            // Benutzer von Liste in Liste kopieren

            for (int i = einfuege_position; i < mainWindowRef.gl_CfgZeilen.Count; i++)
            {
                // Copies the remaining lines, from the insertion index to the end.
                mainWindowRef.gl_CfgZeilen_temp.Add(mainWindowRef.gl_CfgZeilen[i]);
            }

            // Konfig-Liste mit der temporären Liste auffüllen

            mainWindowRef.gl_CfgZeilen.Clear();

            // Liste fuellen

            for (int i = 0; i < mainWindowRef.gl_CfgZeilen_temp.Count; i++)
            {
                // gl_CfgZeilen is cleared and refilled rather than replaced, so the main window
                // keeps the same list instance.
                mainWindowRef.gl_CfgZeilen.Add(mainWindowRef.gl_CfgZeilen_temp[i]);
            }

            // Textbox wieder hübsch zusammenfügen

            mainWindowRef.TextBoxAusgabe.Text = "";
            string cfg_text = "";

            for (int i = 0; i < mainWindowRef.gl_CfgZeilen.Count; i++)
            {
                // Each element is followed by Environment.NewLine, so the text ends with a
                // newline. This lets the newline-bounded duplicate test above also match the last
                // entry.
                cfg_text = cfg_text + mainWindowRef.gl_CfgZeilen[i] + Environment.NewLine;
            }

            mainWindowRef.TextBoxAusgabe.Text = cfg_text;
            mainWindowRef.DisplayUserNames();        // erneute Darstellung aller Benutzernamen            

            // The status line shows the user count, a label translated by the main window's own
            // GLS, and the full path of the config file.
            mainWindowRef.TextBoxStatusHome.Text = "  " + Convert.ToString(mainWindowRef.anzahl_benutzer) + mainWindowRef.GLS(" object(s)   |   ") + mainWindowRef.gl_CfgPath + "\\" + mainWindowRef.cfg_file;

            // Nothing is written to disk here. The addition is only counted, gl_TextHasChanged is
            // set and the save image switched.
            mainWindowRef.added_users_count++;
            mainWindowRef.gl_TextHasChanged = true;
            mainWindowRef.SwitchSaveImageToGreen();
            string msg = GLS("Added user successfully.");
            // The success message depends on a case-insensitive "host:" prefix. For example
            // "Host:PC1234" reports a computer.
            if (TextBoxUserName.Text.Trim().ToLower().StartsWith("host:"))
            {
                msg = GLS("Added computer successfully.");
            }
            // The log entry uses the main window's GLS, not the table in this class.
            mainWindowRef.logg(mainWindowRef.GLS("Object ") + TextBoxUserName.Text.Trim() + " in " + mainWindowRef.cfg_file + mainWindowRef.GLS(" added by ") + mainWindowRef.own_username);
            MessageBox.Show(msg, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            // The dialog stays open with the name selected, so another entry can be typed straight
            // away.
            TextBoxUserName.Focus();
            TextBoxUserName.SelectAll();
        }

        /// <summary>
        /// Walks gl_CfgZeilen and uses ZeileIstUser to pick out lines that hold a user name,
        /// skipping "allusers". It returns the index of the first name that sorts after MyNewUser
        /// (ordinal, ignoring case), or Count to append. For example, with Adams and Meier present,
        /// "Bauer" gets Meier's line index and "Zorn" gets Count.
        /// </summary>
        private int EinfuegePositionErmitteln(String MyNewUser)
        {
            int einfuege_position = -1;
            string aktueller_user; 

            for (int i = 0; i < mainWindowRef.gl_CfgZeilen.Count; i++)
            {
                aktueller_user = mainWindowRef.ZeileIstUser(mainWindowRef.gl_CfgZeilen[i]);
                if (aktueller_user != "" && aktueller_user.ToLower() != "allusers")
                {
                    // An equal name never compares greater than zero; the duplicate check in
                    // ButtonUserJetztSpeichern has already returned for such names.
                    if (String.Compare(aktueller_user, MyNewUser, StringComparison.OrdinalIgnoreCase) > 0)
                    {
                        einfuege_position = i;
                        break;
                    }
                }
            }

            if (einfuege_position == -1)  // Benutzer ist größer als der Letzte
            {
                einfuege_position = mainWindowRef.gl_CfgZeilen.Count;
            }

            return einfuege_position;
        }

        /// <summary>
        /// Shows MyText in a message box with no title or icon.
        /// </summary>
        private void msg(string MyText)
        {
            MessageBox.Show(MyText);
        }

        /// <summary>
        /// Empties both inputs so a new entry can be typed.
        /// </summary>
        private void ButtonLoeschen_Click(object sender, RoutedEventArgs e)
        {
            TextBoxUserName.Clear();
            TextBoxUserDevices.Clear();
        }            

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        private void OpenFile()
        {
            // FileMode.Create creates the file or truncates an existing one to zero length.
            // FileShare.Read lets other processes read it while this stream is open.
            fs = File.Open(mainWindowRef.gl_CfgPath + "\\" + mainWindowRef.cfg_file, FileMode.Create, FileAccess.Write, FileShare.Read);     // FileShare.Read = erlaubt öffentlichen Lesezugriff, FileShare.ReadWrite = gilt auch öffentlichen Schreibzugriff
            sw = new StreamWriter(fs, Encoding.Default);
        }

        /// <summary>
        /// Looks up a German text by exact, case-sensitive match on the English string. When the
        /// language is "english" the input is returned unchanged, so a caller string with any
        /// difference stays English.
        /// </summary>
        public string GLS(string ToTranslate)
        {
            string translated_text = ToTranslate;

            if (mainWindowRef.USBSecure_Language == "english")
            {
                return ToTranslate;
            }

            if (ToTranslate == "Add user or computer")
            {
                translated_text = "Benutzer oder Computer hinzufügen";
                return translated_text;
            }

            if (ToTranslate == "Add user")
            {
                translated_text = "Benutzer hinzufügen";
                return translated_text;
            }

            if (ToTranslate == "New object:")
            {
                translated_text = "Name des neuen Objektes:";
                return translated_text;
            }

            if (ToTranslate == "New user:")
            {
                translated_text = "Name des neuen Benutzers:";
                return translated_text;
            }

            if (ToTranslate == "Please specify the name of a user (example: MillerM) or the name of a computer in the syntax 'host:<computername>'. Example: host:PC1234")
            {
                translated_text = "Geben Sie den Namen eines Benutzers ein (Beispiel: MuellerM) oder den Namen eines Computers in der Syntax 'host:<Computername>'. Beispiel: host:PC1234";
                return translated_text;
            }

            if (ToTranslate == "Please specify the name of the user. Example: MillerM")
            {
                translated_text = "Geben Sie den Namen eines Benutzers ein. Beispiel: MuellerM";
                return translated_text;
            }

            if (ToTranslate == "Save")
            {
                translated_text = "Speichern";
                return translated_text;
            }

            if (ToTranslate == "Close")
            {
                translated_text = "Schließen";
                return translated_text;
            }

            if (ToTranslate == "Add devices")
            {
                translated_text = "Geräte hinzufügen";
                return translated_text;
            }

            if (ToTranslate == "Allowed Devices:")
            {
                translated_text = "Erlaubte Geräte des neuen Benutzers / Computers:";
                return translated_text;
            }

            if (ToTranslate == "User or computer '")
            {
                translated_text = "Ein Benutzer oder Computer '";
                return translated_text;
            }

            if (ToTranslate == "Object '")
            {
                translated_text = "Ein Objekt '";
                return translated_text;
            }

            if (ToTranslate == "' already exists.")
            {
                translated_text = "' existiert bereits.";
                return translated_text;
            }

            if (ToTranslate == "Please enter a name.")
            {
                translated_text = "Bitte einen Namen eingeben.";
                return translated_text;
            }

            if (ToTranslate == " user(s)   |   ")
            {
                translated_text = " Benutzer   |   ";
                return translated_text;
            }

            if (ToTranslate == "Added user successfully.")
            {
                translated_text = "Benutzer hinzugefügt.";
                return translated_text;
            }

            if (ToTranslate == "Added computer successfully.")
            {
                translated_text = "Computer hinzugefügt.";
                return translated_text;
            }

            if (ToTranslate == "Specify the allowed USB devices for the new user / computer here, one device per line. You can find the syntax by clicking on 'Devices' or in Device Manager in the device properties --> Details --> Device instance path. Example: usb\\vid_1234&pid_5678")
            {
                translated_text = "Geben Sie hier die erlaubten USB-Geräte des neuen Benutzers / Computers an, ein Gerät pro Zeile. Die Notation finden Sie unter 'Geräte' oder im Gerätemanager in den Eigenschaften des Gerätes --> Details --> Geräteinstanzpfad. Beispiel: usb\\vid_1234&pid_5678";
                return translated_text;
            }

            if (ToTranslate == "Open Device Manager")
            {
                translated_text = "Geräte-Manager öffnen";
                return translated_text;
            }

            if (ToTranslate == " Object(s)   |   ")
            {
                translated_text = " object(s)   |   ";
                return translated_text;
            }

            if (ToTranslate == "Object ")
            {
                translated_text = "Objekt ";
                return translated_text;
            }

            if (ToTranslate == " added by ")
            {
                translated_text = " hinzugefügt von ";
                return translated_text;
            }

            if (ToTranslate == "Specify the allowed devices for the new user / computer here, one device per line. You can find the syntax by clicking on 'Devices' or in Device Manager in the device properties --> Details --> Device instance path.")
            {
                translated_text = "Geben Sie hier die erlaubten Geräte des neuen Benutzers / Computers an, ein Gerät pro Zeile. Die Notation finden Sie unter 'Geräte' oder im Gerätemanager in den Eigenschaften des Gerätes --> Details --> Geräteinstanzpfad.";
                return translated_text;
            }

            if (ToTranslate == "")
            {
                translated_text = "";
                return translated_text;
            }

            if (ToTranslate == "")
            {
                translated_text = "";
                return translated_text;
            }

            if (ToTranslate == "")
            {
                translated_text = "";
                return translated_text;
            }

            if (ToTranslate == "")
            {
                translated_text = "";
                return translated_text;
            }

            // Strings with no entry in the table are returned as given.
            return translated_text;
        }

        /// <summary>
        /// The same three-file test as in the constructor, case-insensitive through ToLower.
        /// </summary>
        private bool CfgIsUsbOrBthOrThunderbolt()
        {
            bool is_usb_bth_or_thunderbolt = false;

            if (mainWindowRef.cfg_file.ToLower() == "usb.cfg" || mainWindowRef.cfg_file.ToLower() == "bluetooth.cfg" || mainWindowRef.cfg_file.ToLower() == "thunderbolt.cfg")
                is_usb_bth_or_thunderbolt = true;

            return is_usb_bth_or_thunderbolt;
        }

        private void ButtonDeviceManager_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens Device Manager; any exception from starting it is ignored, so the dialog
                // simply stays as it was.
                Process.Start("devmgmt.msc");
            }
            catch (Exception)
            {
            }
        }
    }

}
