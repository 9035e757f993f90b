#pragma warning disable CA1416

using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using Microsoft.Win32;

namespace USBSecureAdmin
{
    public partial class MainWindow : Window
    {

        #region Sprachkonvertierung

        #region Translation
        /// <summary>
        /// Returns German text for an English UI string unless the language is "english", in which
        /// case the argument comes back as is. Lookup is a top-to-bottom chain of exact,
        /// case-sensitive comparisons, and every match returns at once. So the first line whose key
        /// matches decides the result, and a later line with the same key never takes effect. To
        /// change a translation, edit the first occurrence of its key. To add one, insert a new
        /// line before the final return.
        /// </summary>
        public string GLS(string ToTranslate)
        {
            // s is the fallback result: it starts as the argument, so a key that matches no line
            // is returned unchanged, in English.
            var s = ToTranslate;
            // Only the exact lowercase value "english" skips translation. "german", any other
            // spelling or casing, and null all go on to the lookup, so an unrecognised setting
            // still produces German wherever a key exists.
            if (USBSecure_Language == "english")
            {
                return ToTranslate;
            }

            // Keys must match character for character, including underscores, spaces, newlines and
            // punctuation. In WPF headers and label content an underscore marks the access key, so
            // "_File" underlines F and "_Datei" underlines D. Keep exactly one underscore in any
            // translation that needs a keyboard shortcut.
            if (ToTranslate == "_File") { s = "_Datei"; return s; }
            if (ToTranslate == "_Restore...") { s = "_Restore einer Vorgängerversion..."; return s; }
            if (ToTranslate == "_Exit") { s = "_Beenden"; return s; }
            if (ToTranslate == "_Edit") { s = "_Bearbeiten"; return s; }
            if (ToTranslate == "_Open copy in editor") { s = "_Kopie im Editor öffnen"; return s; }
            if (ToTranslate == "Show _PowerUsers") { s = "_PowerUser anzeigen"; return s; }
            if (ToTranslate == "Show _users/computers with USB full access") { s = "_Benutzer/Computer mit USB-Vollzugriff anzeigen"; return s; }
            if (ToTranslate == "Search / Replace") { s = "_Suchen / Ersetzen"; return s; }
            if (ToTranslate == "Find:") { s = "Suchen nach:"; return s; }
            if (ToTranslate == "Replace with:") { s = "Ersetzen durch:"; return s; }
            if (ToTranslate == "Find next") { s = "Weitersuchen"; return s; }
            if (ToTranslate == "Replace") { s = "Ersetzen"; return s; }
            if (ToTranslate == "Text not found: ") { s = "Text nicht gefunden: "; return s; }
            if (ToTranslate == "_Help") { s = "_Hilfe"; return s; }
            if (ToTranslate == "_Show help") { s = "_Hilfe anzeigen"; return s; }
            if (ToTranslate == "_About USBSecure...") { s = "_Über USBSecure..."; return s; }
            if (ToTranslate == "Save") { s = "Speichern"; return s; }
            // The padding spaces and the bar are part of the key. A caller that trims or changes
            // them gets no match and keeps the English text.
            if (ToTranslate == " object(s)   |   ") { s = " Objekt(e)   |   "; return s; }
            if (ToTranslate == "  Detecting file path...") { s = "  Ermittle Dateipfad..."; return s; }
            // The leading newline is in both the key and the translation, so the text starts on a
            // new line in either language when it is appended to existing output.
            if (ToTranslate == "\nSearching for USBSecure configuration files...") { s = "\nSuche nach USBSecure Konfigurationsdateien..."; return s; }
            if (ToTranslate == "\nReading configuration files...") { s = "\nKonfigurationsdateien werden eingelesen..."; return s; }
            if (ToTranslate == "No AllUsers section in this file!") { s = "Datei enthält keinen AllUsers-Bereich!"; return s; }
            if (ToTranslate == "Show USB rights") { s = "USB-Berechtigungen anzeigen"; return s; }
            if (ToTranslate == "Show Bluetooth rights") { s = "Bluetooth-Berechtigungen anzeigen"; return s; }
            if (ToTranslate == "Show CD/DVD rights") { s = "CD/DVD-Berechtigungen anzeigen"; return s; }
            if (ToTranslate == "Show floppy disk rights") { s = "Diskettenlaufwerk-Berechtigungen anzeigen"; return s; }
            if (ToTranslate == "Show eSATA rights") { s = "eSATA-Berechtigungen anzeigen"; return s; }
            if (ToTranslate == "Show FireWire rights") { s = "FireWire-Berechtigungen anzeigen"; return s; }
            if (ToTranslate == "Show SD card rights") { s = "SD-Card-Berechtigungen anzeigen"; return s; }
            if (ToTranslate == "No text in this file") { s = "Datei enthält keinen Text"; return s; }
            // The key ends with two newlines, so whatever is concatenated after it starts a new
            // paragraph in both languages. The German text also adds advice about administrative
            // rights that the English text lacks.
            if (ToTranslate == "File is in use by another user and will be opened in read-only mode. Possibly you have no write access to this file.\n\nThe following users are currently accessing this file:\n\n") { s = "Die Datei wird von einem anderen Benutzer verwendet und kann nur schreibgeschützt geöffnet werden. Möglicherweise besitzen Sie auch keine Schreibrechte für die Datei und müssen diese Anwendung mit administrativen Berechtigungen starten.\n\nFolgende Benutzer greifen darauf zu:\n\n"; return s; }
            if (ToTranslate == "\nPlease try again later if you would like to make changes.") { s = "\nVersuchen Sie es später erneut, falls Sie Änderungen vornehmen möchten."; return s; }
            if (ToTranslate == "File not found! ") { s = "Datei nicht gefunden! "; return s; }
            // These fragments build one message piece by piece, and they must be passed to GLS
            // separately in the same order in both languages.
            if (ToTranslate == "Please check if\n\n") { s = "Bitte überprüfen Sie, ob\n\n"; return s; }
            // Example: GLS("- the path (") + path + GLS(") is correct.\n") gives "- der angegebene
            // Pfad (" + path + ") korrekt ist.\n" in German, with the path itself left
            // untranslated.
            if (ToTranslate == "- the path (") { s = "- der angegebene Pfad ("; return s; }
            if (ToTranslate == ") is correct.\n") { s = ") korrekt ist.\n"; return s; }
            if (ToTranslate == "- the .cfg files exist in this path.\n") { s = "- die gesuchten .cfg-Dateien im angegebenen Pfad existieren.\n"; return s; }
            if (ToTranslate == "- the 'server' entry is correct in your USBSecure.ini file.") { s = "- der 'Server'-Eintrag in Ihrer USBSecure.ini-Datei korrekt ist."; return s; }
            if (ToTranslate == "Please choose a user to delete.") { s = "Bitte einen Benutzer wählen, den Sie entfernen möchten."; return s; }
            if (ToTranslate == " can't be removed.") { s = " darf nicht entfernt werden."; return s; }
            // Example: GLS("Would you like to remove object '") + name + GLS("'?") yields "Möchten
            // Sie das Objekt '" + name + "' löschen?". The split works because the German verb
            // moves into the closing fragment after the name.
            if (ToTranslate == "Would you like to remove object '") { s = "Möchten Sie das Objekt '"; return s; }
            if (ToTranslate == "'?") { s = "' löschen?"; return s; }
            if (ToTranslate == "Delete user or computer") { s = "Benutzer oder Computer löschen"; return s; }
            // The key is two backslash characters, the UNC prefix. The German result puts the word
            // for share in front of it, and the next entry supplies the rest of the sentence after
            // the server name.
            if (ToTranslate == "\\\\") { s = "Freigabe \\\\"; return s; }
            if (ToTranslate == " is not accessible. Would you like to open local configuration files instead?") { s = " ist nicht erreichbar.\nSollen lokale Konfigurationsdateien eingelesen werden?"; return s; }
            if (ToTranslate == "USBSecure: Server not found") { s = "USBSecure: Server nicht erreichbar"; return s; }
            if (ToTranslate == "No write access to server.\nFiles will be opened in read-only mode.\n") { s = "Sie haben keine Schreibrechte auf dem Server.\nDie Dateien werden im Lesemodus geöffnet.\n"; return s; }
            if (ToTranslate == "Configuration file ") { s = "Die Konfigurationsdatei "; return s; }
            if (ToTranslate == " has been modified.\nWould you like to save the changes?") { s = " wurde geändert.\nMöchten Sie speichern?"; return s; }
            if (ToTranslate == "Save changes") { s = "Änderungen speichern"; return s; }
            if (ToTranslate == "No user found matching '") { s = "Keinen Benutzer '"; return s; }
            // A lone apostrophe is the closing half of the message above. In German, any call with
            // just "'" gets " gefunden" appended, so this key should only be used as that closing
            // fragment.
            if (ToTranslate == "'") { s = "' gefunden"; return s; }
            if (ToTranslate == "Error reading files from: ") { s = "Fehler beim lesen der Dateien aus: "; return s; }
            if (ToTranslate == "No files found!") { s = "Keine Dateien zum Einlesen gefunden!"; return s; }
            if (ToTranslate == "No server entry in configuration file!") { s = "Kein Server in der Konfigurationsdatei eingetragen!"; return s; }
            if (ToTranslate == "No users with USB full access.") { s = "Keinen Benutzer mit USB-Vollzugriff gefunden."; return s; }
            if (ToTranslate == "No PowerUsers.") { s = "Keine PowerUser gefunden."; return s; }
            // German uses the same word for one or many users, so a single entry covers both
            // counts.
            if (ToTranslate == " user(s)") { s = " Benutzer"; return s; }
            if (ToTranslate == "File not found") { s = "Datei nicht vorhanden."; return s; }
            if (ToTranslate == "Applying configuration to '") { s = "Konfiguration wird auf '"; return s; }
            if (ToTranslate == "'...") { s = "' angewendet..."; return s; }
            if (ToTranslate == "Applying configuration") { s = "Konfiguration anwenden"; return s; }
            if (ToTranslate == "Please specify a computer name.") { s = "Bitte Computernamen eingeben."; return s; }
            if (ToTranslate == "Saving configuration") { s = "Änderungen werden gespeichert"; return s; }
            if (ToTranslate == "Saving configuration") { s = "Konfiguration speichern"; return s; }
            if (ToTranslate == "Users/computerts with USB full access") { s = "Alle Benutzer/Computer mit USB-Vollzugriff"; return s; }
            if (ToTranslate == "Close") { s = "Schließen"; return s; }
            if (ToTranslate == "PowerUsers") { s = "Alle PowerUser"; return s; }
            if (ToTranslate == "Apply configuration to computer (F4)") { s = "Konfiguration auf Computer anwenden (F4)"; return s; }
            if (ToTranslate == "Search...") { s = "Suche..."; return s; }
            // The run of spaces lines up the shortcut column in the menu text. The German version
            // keeps the same layout and uses STRG, the German label for the Ctrl key.
            if (ToTranslate == "_Find...                    CTRL-F") { s = "_Suchen...                    STRG-F"; return s; }
            // In the source, four backslashes become two at runtime, so the user sees
            // \\<Server>\devicesRW$. The angle-bracket placeholder is shown literally and is not
            // filled in here.
            if (ToTranslate == "No access to share \\\\<Server>\\devicesRW$ because the server name is unknown.") { s = "Es wird versucht, auf die Freigabe \\\\<Server>\\devicesRW$ zuzugreifen, jedoch ist der Servername unbekannt."; return s; }
            if (ToTranslate == "Please copy a valid USBSecure.ini with entry \"Server = <Servername>\" into folder ") { s = "Bitte kopieren Sie eine gültige USBSecure.ini mit Eintrag \"Server = <Servername>\" in den Ordner "; return s; }
            if (ToTranslate == "Restore a previous version") { s = "Eine Vorgängerversion dieser Datei wiederherstellen"; return s; }
            if (ToTranslate == "Open a copy of this file in editor") { s = "Kopie der Datei im Editor öffnen zum Vergleichen, Kopieren, ..."; return s; }
            if (ToTranslate == "Add object (user or computer)") { s = "Objekt hinzufügen (Benutzer oder Computer)"; return s; }
            if (ToTranslate == "Delete user or computer") { s = "Benutzer oder Computer löschen"; return s; }
            if (ToTranslate == "_Create report...") { s = "_Auswertung starten..."; return s; }
            if (ToTranslate == " Please restart USBSecure Admin.") { s = " Bitte starten Sie USBSecure Admin neu."; return s; }
            if (ToTranslate == "No access to configuration files. Waiting for connection...") { s = "Kein Zugriff auf Konfigurationsdateien. Es wird auf Verbindung gewartet..."; return s; }
            if (ToTranslate == "Please copy the files from installation folder Tools\\DeviceTool into folder ") { s = "Bitte kopieren Sie die Dateien aus dem Verzeichnis Tools\\DeviceTool des Installationsmediums in das Verzeichnis "; return s; }
            if (ToTranslate == " to use DeviceTool.") { s = ", um DeviceTool nutzen zu können."; return s; }
            if (ToTranslate == "Enable USB device temporarily") { s = "Temporäre USB-Freischaltung"; return s; }
            if (ToTranslate == " started by ") { s = " wurde gestartet von "; return s; }
            if (ToTranslate == " was newly created by ") { s = " wurde neu angelegt von "; return s; }
            // Example: file + GLS(" saved (") + 12 + GLS(" object[s]) by ") + account gives "file
            // wurde gespeichert (12 Objekt[e]) von account" in German.
            if (ToTranslate == " saved (") { s = " wurde gespeichert ("; return s; }
            if (ToTranslate == " object[s]) by ") { s = " Objekt[e]) von "; return s; }
            if (ToTranslate == "[AllUsers] doesn't contain any text.") { s = "Der Bereich für alle Benutzer [AllUsers] enthält keinen Text."; return s; }
            if (ToTranslate == "Warning") { s = "Achtung"; return s; }
            if (ToTranslate == "Open DeviceTool") { s = "DeviceTool starten"; return s; }
            if (ToTranslate == "View with editor") { s = "Datei im Editor betrachten"; return s; }
            if (ToTranslate == "Saving necessary (Ctrl-S)") { s = "Speichern erforderlich (Strg-S)"; return s; }
            if (ToTranslate == "Save (Ctrl-S)") { s = "Speichern (Strg-S)"; return s; }
            if (ToTranslate == "Search in text") { s = "Textsuche"; return s; }
            if (ToTranslate == "Undo") { s = "Rückgängig"; return s; }
            if (ToTranslate == "Redo") { s = "Wiederholen"; return s; }
            if (ToTranslate == "Enable USB device temporarily") { s = "Temporäre USB-Freigabe erstellen"; return s; }
            if (ToTranslate == "Temporary") { s = "Temporär"; return s; }
            if (ToTranslate == "Enable USB devices temporarily") { s = "USB-Geräte temporär freischalten"; return s; }
            if (ToTranslate == "Enable USB devices temporarily") { s = "Temporäre Freischaltung"; return s; }
            if (ToTranslate == "Enable USB devices for a specific user for a limited time.") { s = "Schalten Sie USB-Geräte für einen bestimmten Benutzer zeitlich begrenzt frei."; return s; }
            if (ToTranslate == "From Clipboard") { s = "Aus Zwischenablage"; return s; }
            if (ToTranslate == "User") { s = "Benutzer"; return s; }
            if (ToTranslate == "Enter the user for whom the USB device(s) is/are to be temporarily enabled here. Example: miller") { s = "Tragen Sie hier den Benutzer ein, für den das USB-Gerät / die USB-Geräte temporär freigeschaltet werden soll. Beispiel: mueller"; return s; }
            if (ToTranslate == "Required to enable the device directly. Leave the field empty if you do not know the computer name. Example: PC1234") { s = "Wird benötigt, um die Freischaltung direkt anzuwenden. Lassen Sie das Feld leer, wenn Sie den Computernamen nicht kennen. Beispiel: PC1234"; return s; }
            if (ToTranslate == "USB device(s)") { s = "USB-Gerät(e)"; return s; }
            // The limit of 16 devices appears only in the text. Nothing in GLS counts or enforces
            // it.
            if (ToTranslate == "Enter up to 16 USB devices here that are to be temporarily enabled. One device per line. Example: vid_1234&pid_5678") { s = "Tragen Sie hier bis zu 16 USB-Geräte ein, die temporär freigeschaltet werden sollen. Ein Gerät pro Zeile. Beispiel: vid_1234&pid_5678"; return s; }
            if (ToTranslate == "Start date") { s = "Startdatum"; return s; }
            if (ToTranslate == "Start time") { s = "Startuhrzeit"; return s; }
            if (ToTranslate == "Duration (minutes)") { s = "Dauer (Min.)"; return s; }
            if (ToTranslate == "Paste from notification mail") { s = "Aus Notification-Mail einfügen"; return s; }
            if (ToTranslate == "now") { s = "jetzt"; return s; }
            if (ToTranslate == "You have deleted ") { s = "Sie haben "; return s; }
            if (ToTranslate == " lines. Are you sure you want to save the configuration?") { s = " Zeilen gelöscht. Soll die Konfiguration wirklich gespeichert werden?"; return s; }
            if (ToTranslate == "Warning") { s = "Warnung"; return s; }
            if (ToTranslate == "No suitable text in clipboard. Please use the text from a notification mail or a notification file.") { s = "Kein geeigneter Text in Zwischenablage. Bitte verwenden Sie den Text aus einer Notification-Mail oder einer Notification-Datei."; return s; }
            if (ToTranslate == "USBSecure-Admin was terminated by ") { s = "USBSecure-Admin wurde beendet von "; return s; }
            if (ToTranslate == " is in use and will be opened in read-only mode") { s = " ist in Verwendung und wird schreibgeschützt geöffnet"; return s; }
            if (ToTranslate == "No suitable text in clipboard. Please use the text from a notification mail, a notification file or from USBSecure Devices.") { s = "Kein geeigneter Text in Zwischenablage. Bitte verwenden Sie den Text aus einer Notification-Mail, einer Notification-Datei oder aus USBSecure Geräte."; return s; }
            if (ToTranslate == "Object ") { s = "Objekt "; return s; }
            if (ToTranslate == " deleted by ") { s = " wurde gelöscht von "; return s; }
            if (ToTranslate == " added by ") { s = " wurde hinzugefügt von "; return s; }
            if (ToTranslate == "_Save") { s = "_Speichern"; return s; }
            if (ToTranslate == "Invalid period.") { s = "Ungültiger Zeitraum."; return s; }
            if (ToTranslate == "The period is in the past.") { s = "Der Zeitraum liegt in der Vergangenheit."; return s; }
            // Together with the next entry, this builds "... wurde erstellt (" + minutes + " Min.)
            // von " + account, with the minute count placed between the two fragments.
            if (ToTranslate == " has been created (") { s = " wurde erstellt ("; return s; }
            if (ToTranslate == " min.) by ") { s = " Min.) von "; return s; }
            if (ToTranslate == "Temporary USB activation for user ") { s = "Temporäre Freigabe für Benutzer "; return s; }
            if (ToTranslate == "Please specify at least 1 USB device.") { s = "Bitte mindestens 1 USB-Gerät angeben."; return s; }
            if (ToTranslate == "Please specify a user.") { s = "Ein Benutzer muss angegeben werden."; return s; }
            if (ToTranslate == "Cancel") { s = "Abbrechen"; return s; }
            if (ToTranslate == "Open Notify folder") { s = "Notify-Verzeichnis öffnen"; return s; }
            if (ToTranslate == " by ") { s = " von "; return s; }
            if (ToTranslate == "Configuration applied to ") { s = "Konfiguration angewendet auf "; return s; }
            if (ToTranslate == "Please provide username without domain.") { s = "Bitte geben Sie den Benutzer ohne Domäne an."; return s; }
            if (ToTranslate == "Not possible for 'AllUsers'.") { s = "Nicht möglich für 'AllUsers'."; return s; }
            // This entry and those below are RTF fragments. \b and \b0 switch bold on and off, and
            // \par ends a paragraph. The translations change only the prose and leave every
            // control word and sample value untouched, so the formatting stays the same in both
            // languages.
            if (ToTranslate == "\\b \\par Configuration for individual user \\par \\b0 [<username>] \\par ... \\par") { s = "\\b \\par Konfiguration für einzelnen Benutzer \\par \\b0 [<username>] \\par ... \\par"; return s; }
            if (ToTranslate == "\\b \\par Configuration for all users \\par \\b0 [AllUsers] \\par ... \\par") { s = "\\b \\par Konfiguration für alle Benutzer \\par \\b0 [AllUsers] \\par ... \\par"; return s; }
            if (ToTranslate == "\\b \\par Configuration for single computer \\par \\b0 [host:<computername>] \\par ... \\par") { s = "\\b \\par Konfiguration für einzelnen Computer \\par \\b0 [host:<computername>] \\par ... \\par"; return s; }
            // The C# literal holds two backslashes, which RTF reads as one escaped backslash, so
            // the displayed sample is usb\Vid_1234&Pid_abcd.
            if (ToTranslate == "\\b \\par Allow a specific device \\par \\b0 usb\\\\Vid_1234&Pid_abcd \\par") { s = "\\b \\par Ein bestimmtes Gerät erlauben \\par \\b0 usb\\\\Vid_1234&Pid_abcd \\par"; return s; }
            if (ToTranslate == "\\b \\par Allow a device class \\par \\b0 service=USBSTOR \\par") { s = "\\b \\par Eine Geräteklasse erlauben \\par \\b0 service=USBSTOR \\par"; return s; }
            if (ToTranslate == "\\b \\par Allow everything \\par \\b0 * \\par") { s = "\\b \\par Alles erlauben \\par \\b0 * \\par"; return s; }
            if (ToTranslate == "\\b \\par Prohibit a device class \\par \\b0 blacklist-service=USBSTOR \\par") { s = "\\b \\par Eine Geräteklasse verbieten \\par \\b0 blacklist-service=USBSTOR \\par"; return s; }
            if (ToTranslate == "\\b \\par PowerUser \\par \\b0 >PowerUser \\par") { s = "\\b \\par PowerUser \\par \\b0 >PowerUser \\par"; return s; }
            if (ToTranslate == "\\b \\par Static entry \\par \\b0 static:usb\\\\Vid_1234&Pid_abcd \\par") { s = "\\b \\par Statischer Eintrag \\par \\b0 static:usb\\\\Vid_1234&Pid_abcd \\par"; return s; }
            if (ToTranslate == "\\b \\par Ignore entry \\par \\b0 ignore:usb\\\\Vid_1234&Pid_abcd \\par") { s = "\\b \\par Ignore Eintrag \\par \\b0 ignore:usb\\\\Vid_1234&Pid_abcd \\par"; return s; }
            if (ToTranslate == "\\b \\par Set KeyboardCount \\par \\b0 KeyboardCount=3 \\par") { s = "\\b \\par KeyboardCount festlegen \\par \\b0 KeyboardCount=3 \\par"; return s; }
            if (ToTranslate == "\\b \\par Allow a specific device \\par \\b0 BTHLE\\\\DEV_E665E34F55EC \\par") { s = "\\b \\par Ein bestimmtes Gerät erlauben \\par \\b0 BTHLE\\\\DEV_E665E34F55EC \\par"; return s; }
            if (ToTranslate == "\\b \\par Allow a device class \\par \\b0 service=BthLEEnum \\par") { s = "\\b \\par Eine Geräteklasse erlauben \\par \\b0 service=BthLEEnum \\par"; return s; }
            if (ToTranslate == "\\b \\par Allow file transfer \\par \\b0 AllowFiletransfer=yes \\par") { s = "\\b \\par Filetransfer erlauben \\par \\b0 AllowFiletransfer=yes \\par"; return s; }
            if (ToTranslate == "\\b \\par Allow PAN network (Bluetooth Personal Area Network) \\par \\b0 AllowPanNetwork=yes \\par") { s = "\\b \\par PAN-Netzwerk erlauben (Bluetooth Personal Area Network) \\par \\b0 AllowPanNetwork=yes \\par"; return s; }
            if (ToTranslate == "\\b \\par Allow devices for all users \\par \\b0 AllUsers \\par") { s = "\\b \\par Geräte für alle Benutzer erlauben \\par \\b0 AllUsers \\par"; return s; }
            if (ToTranslate == "\\b \\par Allow devices for a specific user \\par \\b0 <username> \\par") { s = "\\b \\par Geräte für bestimmten Benutzer erlauben \\par \\b0 <username> \\par"; return s; }
            // The text in brackets is sample configuration syntax and stays in English in both
            // languages. Only the description before it is translated.
            if (ToTranslate == "\\b \\par Configuration for local group (OT version only) \\par \\b0 [localgroup:<groupname>] \\par \\b0 ... \\par") { s = "\\b \\par Konfiguration für lokale Gruppe (nur OT-Version) \\par \\b0 [localgroup:<groupname>] \\par \\b0 ... \\par"; return s; }
            if (ToTranslate == "\\b \\par Allow devices for local group (OT version only) \\par \\b0 localgroup:<groupname> \\par") { s = "\\b \\par Geräte für lokale Gruppe erlauben (nur OT-Version) \\par \\b0 localgroup:<groupname> \\par"; return s; }
            if (ToTranslate == "Remove from list..") { s = "Aus Liste entfernen..."; return s; }
            if (ToTranslate == "Remove object(s) from list?") { s = "Wirklich aus Liste entfernen?"; return s; }
            if (ToTranslate == "Remove") { s = "Enfernen"; return s; }
            if (ToTranslate == "Home") { s = "Startseite"; return s; }
            if (ToTranslate == "Devices") { s = "Geräte"; return s; }
            if (ToTranslate == "IP address") { s = "IP-Adresse"; return s; }
            if (ToTranslate == "User") { s = "Benutzer"; return s; }
            if (ToTranslate == "Date") { s = "Datum"; return s; }
            if (ToTranslate == "Specify the name of the computer whose devices are to be displayed.") { s = "Geben Sie den Namen des Computers an, dessen Geräte angezeigt werden sollen."; return s; }
            if (ToTranslate == "Show devices") { s = "Geräte anzeigen"; return s; }
            if (ToTranslate == "- User information not yet available -") { s = "- Benutzerinformation noch nicht verfügbar -"; return s; }
            if (ToTranslate == " object(s)   |   ") { s = " Objekt(e)   |   "; return s; }
            if (ToTranslate == "Apply configuration to computer(s)") { s = "Konfiguration auf Computer anwenden"; return s; }
            if (ToTranslate == "Reading inventory...") { s = "Lese Daten..."; return s; }
            if (ToTranslate == "Information: Removing a computer from this list does not affect the client's functionality. The inventory information is generated again at the next service start.") { s = "Information: Das Entfernen eines Computers aus dieser Liste beeinträchtigt die Funktionalität des Clients nicht. Die Inventory-Information wird beim nächsten Dienststart erneut generiert."; return s; }
            if (ToTranslate == "Or just drag the device from 'USBSecure Devices' here.") { s = "Oder ziehen Sie das Gerät einfach aus 'USBSecure Devices' hier her."; return s; }
            if (ToTranslate == "Enabling devices temporarily only works with USB devices.") { s = "Die temporäre Freischaltung funktioniert nur mit USB-Geräten."; return s; }
            if (ToTranslate == "Properties") { s = "Eigenschaften"; return s; }
            if (ToTranslate == "Close") { s = "Schließen"; return s; }
            if (ToTranslate == "User") { s = "Benutzer"; return s; }
            if (ToTranslate == "IP address") { s = "IP-Addresse"; return s; }
            if (ToTranslate == "Date") { s = "Datum"; return s; }
            if (ToTranslate == "Refresh (F5)") { s = "Aktualisieren (F5)"; return s; }
            if (ToTranslate == "You don't have write access to ") { s = "Sie haben keinen Schreibzugriff auf "; return s; }
            if (ToTranslate == ". Please run\nUSBSecure Admin as administrator (right click --> Run as administrator).") { s = ". Bitte starten Sie\nUSBSecure Admin als Administrator (rechte Maustaste --> Als Administrator ausführen)."; return s; }
            if (ToTranslate == "If you have just updated to the latest version: Please copy the file from the installation source into this directory.") { s = "Falls Sie gerade auf die neueste Version aktualisiert haben: Bitte kopieren Sie die Datei aus der Installationsquelle in dieses Verzeichnis."; return s; }
            if (ToTranslate == "Show Thunderbolt and SCSI rights") { s = "Thunderbolt- und SCSI-Berechtigungen anzeigen"; return s; }
            // Double backslashes again escape for RTF, so the rendered sample path uses single
            // backslashes. The trailing * sample in the next entry follows the same rule.
            if (ToTranslate == "\\b \\par Allow a specific device \\par \\b0 SCSI\\\\DISK&VEN_ABCD&PROD_WXYZ\\\\12345678 \\par") { s = "\\b \\par Ein bestimmtes Gerät erlauben \\par \\b0 SCSI\\\\DISK&VEN_ABCD&PROD_WXYZ\\\\12345678 \\par"; return s; }
            if (ToTranslate == "\\b \\par Allow all devices of the same type \\par \\b0 SCSI\\\\DISK&VEN_ABCD&PROD_WXYZ\\\\* \\par") { s = "\\b \\par Alle Geräte eines bestimmten Typs erlauben \\par \\b0 SCSI\\\\DISK&VEN_ABCD&PROD_WXYZ\\\\* \\par"; return s; }
            if (ToTranslate == "Suggestion for improvement...") { s = "Verbesserungsvorschlag..."; return s; }
            if (ToTranslate == " (read-only)") { s = " (schreibgeschützt)"; return s; }
            if (ToTranslate == "Please start USBSecure-Admin.exe as administrator (right mouse button / Run as administrator).") { s = "Bitte starten Sie USBSecure-Admin.exe als Administrator (rechte Maustaste / Als Administrator ausführen)."; return s; }
            if (ToTranslate == "The file USBSecure-Devices.exe was not found. Please copy the file to the directory ") { s = "Die Datei USBSecure-Devices.exe wurde nicht gefunden. Bitte kopieren Sie die Datei in das Verzeichnis "; return s; }

            if (ToTranslate == "") { s = ""; return s; }
            if (ToTranslate == "") { s = ""; return s; }
            if (ToTranslate == "") { s = ""; return s; }
            if (ToTranslate == "") { s = ""; return s; }
            // Reached only when no key matched, so this returns the original English argument.
            return s;
        }
        #endregion

        #endregion


        #region search field

        /// <summary>
        /// Clicking the placeholder label hides it, which shows the real text box beneath it. The
        /// click also moves keyboard focus there, shows the clear icon and widens the box so the
        /// user can type at once.
        /// </summary>
        private void LabelSearch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LabelSearch.Visibility = Visibility.Hidden;
            TextBoxSuche.Focus();
            ImageX.Visibility = Visibility.Visible;

            IncreaseTextBoxSuche();
        }

        /// <summary>
        /// Hides the add and delete user icons so the search box can take their place.
        /// </summary>
        private void IncreaseTextBoxSuche()
        {
            ImageNewUser.Visibility = Visibility.Hidden;
            ImageDeleteUser.Visibility = Visibility.Hidden;

            // Moving the left edge from 122 to 73 and adding 49 to the width keeps the right edge
            // at 245 (73 + 172 = 122 + 123). The box therefore grows leftwards over the hidden
            // icons.
            TextBoxSuche.Margin = new Thickness(73, 120, 0, 0);
            TextBoxSuche.Width = 172;
        }

        /// <summary>
        /// Reverses IncreaseTextBoxSuche exactly: the icons come back, and the box returns to
        /// margin 122 and width 123, again ending at 245. Both methods must be changed together so
        /// that the right edge stays where it is.
        /// </summary>
        private void DecreaseTextBoxSuche()
        {
            ImageNewUser.Visibility = Visibility.Visible;
            ImageDeleteUser.Visibility = Visibility.Visible;

            TextBoxSuche.Margin = new Thickness(122, 120, 0, 0);
            TextBoxSuche.Width = 123;

            //always enable these menuitems. If a computer name is entered in the search field the menu will be disabled. 
            //If this is not done, a menu might stay disabled after the search field has been closed
            MenuItemPowerUser.IsEnabled = true;
            MenuItemFullAccess.IsEnabled = true;
        }
        #endregion


        #region mouse cursor indicator

        /// <summary>
        /// Sets the cursor of the whole window, not just the label, so the I-beam shows wherever
        /// the pointer is until the leave handler resets it.
        /// </summary>
        private void LabelSearch_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.Cursor = Cursors.IBeam;
        }

        /// <summary>
        /// Always resets to Arrow rather than restoring whatever cursor was in use before the
        /// pointer entered.
        /// </summary>
        private void LabelSearch_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }
        #endregion


        #region search window events

        /// <summary>
        /// PreviewMouseDown tunnels, so this handler runs before the text box handles the click and
        /// moves the caret. That is why RenewSearchWindow defers its work instead of reading the
        /// selection here.
        /// </summary>
        private void TextBoxAusgabePreviewMouseDown_Event(object sender, MouseButtonEventArgs e)
        {
            RenewSearchWindow();
        }

        /// <summary>
        /// Does nothing unless a search window exists. When one does, the next search restarts from
        /// the point where the user last clicked.
        /// </summary>
        private void RenewSearchWindow()
        {
            if (searchWindow != null) //search window already open, renew parent values
            {
                // Background priority queues the update behind the pending input processing. By
                // the time it runs, the click has moved the caret, so SelectionStart holds the new
                // position.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => {
                    // Records where the next search should begin. SearchTextWindow's firstTime and
                    // newStartIndx are static fields shared with that window, and resetting them
                    // makes its next Find start over from this position instead of continuing the
                    // previous pass.
                    textBoxAusgabeCursorStartPos = TextBoxAusgabe.SelectionStart;
                    SearchTextWindow.firstTime = true;
                    SearchTextWindow.newStartIndx = 0;
                }));
            }
        }

        #endregion


        /// <summary>
        /// Chooses the UI language from the installed OS language and stores it in
        /// USBSecure_Language, which GLS reads on every call.
        /// </summary>
        private void GetOsDefaultLanguage()
        {
            // Requires the key and its InstallLanguage value to exist, because neither lookup
            // result is checked for null. The value is compared as text, so only exactly "0407"
            // selects German and every other value selects English.
            if (Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Nls\\Language").GetValue("InstallLanguage").ToString() == "0407")
            {
                USBSecure_Language = "german";
            }
            else
            {
                USBSecure_Language = "english";
            }
        }




        /// <summary>
        /// Runs on the UI thread on each timer tick and handles three independent jobs. Each job is
        /// driven by shared fields, so work started elsewhere can finish here without touching
        /// controls from another thread.
        /// </summary>
        private void dispatcherTimer1Sec_Tick(object sender, EventArgs e)
        {

            // gl_BubbleTimer is a countdown that is off at -1. From 0 it goes up by one per tick,
            // so starting at 0 it reaches 5 on the fifth tick. Any value of 5 or more fires on the
            // next tick.
            if(gl_BubbleTimer > -1) { gl_BubbleTimer++; }
            if(gl_BubbleTimer >= 5)
            {
                // The bubble appears only if the marker file exists under PublicFolder\USBSecure.
                // Otherwise the countdown still ends silently.
                if (File.Exists(PublicFolder + "\\USBSecure\\InstalledFromSetup.txt"))
                {
                    ShowBubble1();
                }
                // Setting the counter to -1 stops the increment above, so the check runs once per
                // countdown and does not repeat every tick.
                gl_BubbleTimer = -1;    
            }

            // Picks up a request to open the temporary-device dialog. The host, user and device
            // values must already be stored in the three gl_ fields before the flag is set.
            if (gl_ShowTempDeviceDialog)
            {
                // The flag is cleared before the call, so the request is handled only once, even
                // if EnableTempDevice throws or is still busy when the next tick arrives.
                gl_ShowTempDeviceDialog = false;
                EnableTempDevice(gl_HostForTemporaryDevices, gl_UserForTemporaryDevices, gl_VidPidForTemporaryDevices);
            }

            // The && tests the flag first, so ThreadReadInventory is examined only while a read is
            // in progress. Any state other than exactly Running passes, which includes Stopped but
            // also Unstarted and WaitSleepJoin.
            if (gl_ReadingInventory && ThreadReadInventory.ThreadState != System.Threading.ThreadState.Running)
            {
                // The flag is cleared first so the inventory is displayed once per read. The wait
                // label is hidden before DisplayInventory draws the results.
                gl_ReadingInventory = false;
                LabelPleaseWait.Visibility = Visibility.Hidden;
                DisplayInventory();
            }
        }
    }
}
