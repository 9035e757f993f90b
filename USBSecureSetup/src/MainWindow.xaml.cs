/*
 * Runs a WPF setup window that installs a Windows service client from an MSI package, copies an
 * admin GUI next to it and creates the two file shares that hold the configuration, either step by
 * step for a network or in one pass on a single machine. The constructor localizes every caption
 * through GetLanguageString, records owndir (the setup's own folder) and starts two timers. Each
 * button handler reads payload folders under owndir (Client, Admin, Server, Tools) and runs
 * msiexec, cmd copy, cacls and net through the StartProcess helpers, mostly waiting on the UI
 * thread for each to finish. The service's ImagePath in the registry decides whether the client
 * counts as installed and where the admin files go. Public fields keep the install type, start
 * time and admin target between steps, and logg appends each notable step to a log file beside the
 * setup.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using System.Diagnostics;
using System.IO;
using System.DirectoryServices.AccountManagement; //username, userdomain
using Microsoft.Win32; // registry

using System.Management; // Installed software
using IWshRuntimeLibrary;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading; // thread sleep
using System.Windows.Threading;
using System.Net.NetworkInformation;





namespace USBSecureSetup
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        // Globale Variablen

        public string own_hostname = "";
        /// <summary>
        /// Folder of the running setup assembly with no trailing backslash; every payload path
        /// (Client, Admin, Server, Tools, the PDFs, servername.txt and the log) is built by
        /// appending "\\..." to it, so it must be filled before any handler runs, which the
        /// constructor does.
        /// </summary>
        public string owndir = "";
        /// <summary>
        /// Holds "testinstall", "prodinstall" or an empty string for the network steps;
        /// FreigabeDevicesErstellen and StartUsbSecureService compare it with the exact text
        /// "testinstall", so any other value, including a misspelling, takes the production branch.
        /// </summary>
        public string gl_SingleInstallType = "";
        /// <summary>
        /// Value of the PUBLIC environment variable, read once in the constructor;
        /// InstalledFromSetupSchreiben builds its marker folder from it.
        /// </summary>
        public string PublicFolder = "";
        /// <summary>
        /// Last target the admin GUI files were copied to, stored exactly as it was handed to cmd
        /// copy, surrounding quotes included.
        /// </summary>
        public string gl_AdminIsInstalledInThisPath = "";
        /// <summary>
        /// Set once in the constructor; the 3-second timer measures elapsed time against it and
        /// InstalledFromSetupSchreiben writes it into the marker file.
        /// </summary>
        public DateTime gl_starttime;

        // Sprachversion

        public string USBSecure_Language = "english";

        //------------------------ Main window -------------------------

        public MainWindow()
        {
            // Must run first: the following lines set properties on named XAML elements, which are
            // null until the component tree has been loaded.
            InitializeComponent();
            // Start of the session; the contact hint appears once more than 30 minutes have passed
            // since this moment.
            gl_starttime = System.DateTime.Now;

            // Umgebungsvariablen auslesen:

            PublicFolder = System.Environment.GetEnvironmentVariable("PUBLIC");

            // Every visible caption goes through GetLanguageString with its German source text as
            // key; a key that differs from its table entry by even one character is shown
            // untranslated in German.
            LabelHeadline.Content = GetLanguageString("Garnelor USBSecure® - Installation");
            RadioButtonSingle.Content = GetLanguageString("Einzelplatz-Installation");
            RadioButtonNetwork.Content = GetLanguageString("Netzwerk-Installation");
            TextboxSingleInstall.Text = GetLanguageString("Wählen Sie die Einzelplatz-Installation, um sich schnell einen Überblick über die Funktionalität von USBSecure zu verschaffen oder eine produktive Einzelplatz-Installation durchzuführen.");
            LabelStep1Headline.Content = GetLanguageString("Schritt 1: Erstellen der zentralen Freigaben");
            LabelStep2Headline.Content = GetLanguageString("Schritt 2: Installieren der Client-Software");
            LabelStep3Headline.Content = GetLanguageString("Schritt 3: Installieren der Administrator-Software");
            TextboxStep1.Text = GetLanguageString("USBSecure benötigt im Netzwerkbetrieb zwei zentrale Freigaben mit Namen devices$ und devicesRW$, in der die Konfigurationsdateien für die Zugriffe auf USB-Geräte (und andere Schnittstellen) gespeichert werden. USBSecure benötigt keinen Server - als Server dienen die beiden Freigaben.");
            TextboxStep2.Text = GetLanguageString("USBSecure läuft als Windows-Dienst auf den Arbeitsplatz-Rechnern. Auf dem Rechner wird ein MSI-Paket installiert. Das MSI-Paket eignet sich auch zur flächendeckenden Installation mit Ihrer Softwareverteilung.");
            TextboxStep3.Text = GetLanguageString("Der Administrator hat über eine grafische Benutzeroberfläche die Möglichkeit, die zentralen Konfigurationsdateien zu bearbeiten. Mit diesem Schritt wird eine Exe-Datei in das USBSecure-Verzeichnis dieses Rechners kopiert und eine Verknüpfung im Startmenü sowie auf dem Desktop erstellt.");
            Button1Durchfuehren.Content = GetLanguageString("Jetzt durchführen...");
            Button2Durchfuehren.Content = GetLanguageString("Jetzt durchführen...");
            Button3Durchfuehren.Content = GetLanguageString("Jetzt durchführen...");
            ButtonSingleInstall.Content = GetLanguageString("Jetzt durchführen...");
            ButtonSingleUninstall.Content = GetLanguageString("Alles deinstallieren...");
            LabelAdminClient.Content = GetLanguageString("Admin-Client");
            // The trailing spaces belong to the key and must stay identical to the table entry,
            // which maps to an English text with its own padding.
            LabelContact.Content = GetLanguageString("Benötigen Sie Hilfe bei der Installation?                                      ");
            TextBlockContact.Text = GetLanguageString("Kontaktieren Sie uns...");
            // The single-install button area starts hidden; the radio-button handlers switch it
            // afterwards.
            RectangleSingleButtons.Visibility = Visibility.Hidden;

            // Contact label and link stay hidden until dispatcherTimer3000_Tick sees more than 30
            // minutes since gl_starttime.
            LabelContact.Visibility = Visibility.Hidden;
            TextBlockContact.Visibility = Visibility.Hidden;

            TextBlockManual.Text = GetLanguageString("Installationsanleitung");
            // Only the exact value "english" moves the manual link; any other non-German value
            // keeps the XAML margin.
            if (USBSecure_Language == "english")
            {
                // Fixed margin of top 534 and right 135 for the English caption of the manual
                // link.
                TextBlockManual.Margin = new Thickness(0, 534, 135, 0);
            }
            // Every language other than "german" gets the English topology caption, not only
            // "english".
            if (USBSecure_Language != "german")
            {
                // Umbenennen Netzwerktopologie in english
                Thickness MyThicknessTopology = TextBlockTopology.Margin;
                TextBlockTopology.Text = "Topology overview";
                // Keeps left, top and bottom and shrinks only the right margin by 10, so a right
                // margin of 40 becomes 30.
                TextBlockTopology.Margin = new Thickness(MyThicknessTopology.Left, MyThicknessTopology.Top, MyThicknessTopology.Right - 10, MyThicknessTopology.Bottom);
            }


            // Computer name used in log lines and to build this machine's UNC share path.
            own_hostname = Environment.GetEnvironmentVariable("COMPUTERNAME");

            string executingPath;
            int lastpoint;
            executingPath = Assembly.GetExecutingAssembly().Location;
            // Cuts the assembly path at its last backslash: "C:\Setup\setup.exe" gives index 8 and
            // owndir "C:\Setup".
            lastpoint = executingPath.LastIndexOf("\\");
            // With no backslash at all owndir stays empty and every payload path starts with a
            // bare backslash, that is, at the root of the current drive.
            if (lastpoint > -1)
            {
                owndir = executingPath.Substring(0, lastpoint);
            }

            // startup timer

            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            // One-shot timer: its handler stops it on the first tick, so it fires once, about one
            // second after construction.
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();

            // Repeating 3-second timer that is never stopped and keeps running for the lifetime of
            // the window.
            DispatcherTimer dispatcherTimer3000 = new DispatcherTimer();
            dispatcherTimer3000.Tick += new EventHandler(dispatcherTimer3000_Tick);
            dispatcherTimer3000.Interval = new TimeSpan(0, 0, 3);
            dispatcherTimer3000.Start();

        } // Main window



        /// <summary>
        /// Makes the window visible on the first tick and stops the timer through the sender, so
        /// this runs only once.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Visible;
            ((DispatcherTimer)sender).Stop();
        }


        //------------------------------ Step 1: Create shares --------------------------

        private void Button1Durchfuehren_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the install type puts the network steps on the production branches, so
            // FreigabeDevicesErstellen, when reached afterwards, grants no change right on the
            // share root.
            gl_SingleInstallType = "";
            // Step 1: SHARES

            ShareDlgBox sd = new ShareDlgBox();
            // Pre-fills the computer field with the last line of servername.txt beside the setup,
            // or leaves it empty when that file is missing.
            sd.TextBoxComputer.Text = ServerNameHolen();
            sd.ShowDialog();
            if (sd.DialogResult.HasValue)
            {
                if (sd.DialogResult.Value)
                {
                }
            }
        }

        //-----------------------------------------------------------------------------------

        //-------------------------------- Step 2: Install Client ----------------------------



        private void Button2Durchfuehren_Click(object sender, RoutedEventArgs e)
        {
            // The server name becomes an MSI public property on the msiexec command line.
            string MyServername = "";
            string MyCommandLine = "";
            MyServername = ServerNameHolen();
            // With "FS01" as the last line of servername.txt this yields "
            // USBSECURE_SERVERNAME=FS01"; the leading space separates it from the quoted package
            // path.
            MyCommandLine = " USBSECURE_SERVERNAME=" + MyServername;
            // Yes is the default button; answering No returns before any file check, logging or
            // process start.
            if (MessageBox.Show(GetLanguageString("Dieser Schritt installiert den USBSecure-Client auf diesem Computer.") + Environment.NewLine + Environment.NewLine + GetLanguageString("Hinweis: Es wird NICHT empfohlen, die USBSecure Clientsoftware auf dem Server zu installieren. Dort werden lediglich die zentralen Freigaben (Schritt 1) benötigt.") + Environment.NewLine + Environment.NewLine + GetLanguageString("Möchten Sie den USBSecure-Client auf diesem Computer installieren?"), GetLanguageString("USBSecure Client Installation"), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.No)
            {
                return;
            }
            // An empty or whitespace-only server name drops the property entirely, so msiexec
            // receives only the package path.
            if (MyServername.Trim() == "")
            {
                MyCommandLine = "";
            }
            // Checks the package before logging or starting msiexec; when it is missing only a log
            // line and a message box result.
            if (System.IO.File.Exists(owndir + "\\Client\\USBSecure.msi") == true)
            {
                // Logs the full command line, so the log shows which server name was passed.
                logg("Installing client software on " + own_hostname + " --> msiexec.exe -i \"" + owndir + "\\Client\\USBSecure.msi\"" + MyCommandLine);
                // Runs "msiexec.exe -i" without a quiet switch, so the installer's own interface
                // appears; wait is true, so this window is blocked until msiexec exits, and its
                // exit code is not examined.
                StartProcess("msiexec.exe", "-i \"" + owndir + "\\Client\\USBSecure.msi\"" + MyCommandLine, true);
            }
            else
            {
                logg("File 'USBSecure.msi' missing");
                MessageBox.Show(GetLanguageString("Datei 'USBSecure.msi' fehlt."));
            }
        }


        //---------------------------- Step 3: Install Admin ---------------------------------

        private void Button3Durchfuehren_Click(object sender, RoutedEventArgs e)
        {
            string MyServername = "";
            // The server name is read here the same way as in step 2, from servername.txt beside
            // the setup.
            MyServername = ServerNameHolen();

            // Yes is the default button; No leaves the method before anything is checked or
            // copied.
            if (MessageBox.Show(GetLanguageString("Dieser Schritt installiert die USBSecure Administrationsoberfläche. Die Administrationsoberfläche kann auf einem administrativen Client - auf dem sich bereits der USBSecure-Client befindet - installiert werden.") + Environment.NewLine + Environment.NewLine + GetLanguageString("Möchten Sie USBSecure-Admin jetzt installieren?"), GetLanguageString("USBSecure Admin Installation"), MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.No)
            {
                return;
            }


            // The client check comes first because the admin copy target is derived from the
            // service's registry ImagePath; without the client there is no destination folder.
            if (ClientInstalledOnThisMachine() == true)
            {
                // copy into clients folder
                if (System.IO.File.Exists(owndir + "\\Admin\\USBSecure-Admin.exe") == true)
                {
                    // Copies the admin files next to the client, then shows the success dialog in
                    // "client" mode, which keeps its start-service button enabled.
                    InstallAdminClientInClientsFolder();
                    ShowAdminClientSuccessDlgBox("client");
                }
                else
                {
                    // Client present but admin executable missing from the setup's Admin folder:
                    // only a message, nothing is copied.
                    MessageBox.Show(GetLanguageString("Datei 'USBSecure-Admin.exe' fehlt."));
                }
            }
            else
            {
                // No client installed: the message differs depending on whether the admin
                // executable exists, but in neither case is anything copied.
                if (System.IO.File.Exists(owndir + "\\Admin\\USBSecure-Admin.exe") == true)
                {
                    // Admin executable present but no client: the message tells the user to run
                    // step 2 first on an administrative client.
                    MessageBox.Show(GetLanguageString("Die in Schritt 2 durchzuführende Client-Installation wurde nicht gefunden.") + Environment.NewLine + Environment.NewLine + GetLanguageString("Führen Sie zunächst Schritt 2 aus, falls dies Ihr administrativer Client ist.\n\nHinweis: Auf dem Server wird der USBSecure-Client NICHT benötigt."), GetLanguageString("USBSecure Installation"), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.Yes);
                }
                else
                {
                    MessageBox.Show(GetLanguageString("Datei 'USBSecure-Admin.exe' fehlt."));
                }
            }
        }


        //-------------------------------------------------------------------------


        private void ShowAdminClientSuccessDlgBox(string MyInstallType)
        {
            // Builds the success dialog and fills its captions through GetLanguageString before
            // ShowDialog blocks until it closes.
            UniversalDlgBox usd = new UniversalDlgBox();
            // Only the exact value "share" disables the start-service button; any other value,
            // such as "client", leaves it enabled, and the button is made visible in either case.
            if (MyInstallType == "share")
            {
                usd.ButtonStartService.IsEnabled = false;
            }
            usd.ButtonStartService.Visibility = Visibility.Visible;
            usd.ButtonRunAdminGui.Visibility = Visibility.Visible;
            usd.Title = GetLanguageString("Admin-GUI kopiert");
            // The key contains two "\n" escapes and matches the table entry exactly, so the
            // English text keeps the blank line between the two sentences.
            usd.TextBoxText.Text = GetLanguageString("Die Software 'USBSecure Administrator' wurde erfolgreich installiert.\n\nBitte beachten Sie, dass Sie die Software evtl. als Administrator ausführen müssen, um Konfigurationsänderungen durchzuführen (rechte Maustaste / Als Administrator ausführen).");
            usd.ButtonRunAdminGui.Content = GetLanguageString("USBSecure Administrator starten");
            usd.ButtonStartService.Content = GetLanguageString("USBSecure-Dienst starten");
            usd.ShowDialog();
            if (usd.DialogResult.HasValue)
            {
                if (usd.DialogResult.Value)
                {
                }
            }
        }

        //-------------------------------------------------------------------------




        private void InstallAdminClientInClientsFolder()
        {
            // in USBSecure folder kopieren
            logg("USBSecure-Admin.exe will be installed in clients folder");
            string MyPath = "";
            // Called only after ClientInstalledOnThisMachine returned true, so the value exists
            // here; if it disappeared in between, ToString on null would throw
            // NullReferenceException, which this method does not catch.
            MyPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services\USBSecure", "ImagePath", null).ToString();
            // Each step of the path rewrite is logged, so the log shows how the final target
            // folder was derived.
            logg(MyPath);
            string MyImagePath = MyPath;
            // Quoted form: ImagePath "C:\App\bin\<service exe>" in quotes loses the executable
            // name and its closing quote and becomes "C:\App\bin\ with the opening quote still in
            // place.
            MyPath = MyPath.Replace(@"\USBSecure.exe" + '"', @"\");
            logg(MyPath);
            // Same removal for an ImagePath without a closing quote directly after the executable
            // name; on a path already handled above it finds nothing and changes nothing.
            MyPath = MyPath.Replace(@"\USBSecure.exe", @"\");
            logg(MyPath);
            // Appends "..\" and a closing quote, so the quoted example becomes "C:\App\bin\..\" in
            // quotes, the folder above bin, ready to serve as a quoted copy destination.
            MyPath = MyPath + @"..\" + '"';
            logg(MyPath);

            // copy installed software to USBSecure folder
            logg("Copying USBSecure Admin to " + MyPath);
            // Remembered in the same quoted form that is passed to cmd copy below.
            gl_AdminIsInstalledInThisPath = MyPath;
            // MyPath already carries its quotes, so only the source path is wrapped in quotes
            // here; executable, config and help file all go to the folder above bin.
            StartProcessNoWindow("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.exe\" " + MyPath, true);
            StartProcessNoWindow("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.exe.config\" " + MyPath, true);
            StartProcessNoWindow("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.chm\" " + MyPath, true);
            // The marker is written only after the three copies have finished, each of them waited
            // for.
            InstalledFromSetupSchreiben();

            // Shortcut on desktop
            WshShell shell = new WshShell();
            // The public desktop makes the shortcut appear for every user; Save overwrites an
            // existing shortcut of the same name.
            string shortcutAddress = @"C:\Users\Public\Desktop\USBSecure Administrator.lnk";

            IWshRuntimeLibrary.IWshShortcut shortcut = shell.CreateShortcut(shortcutAddress) as IWshRuntimeLibrary.IWshShortcut;
            // Replaces "\bin\<service exe>" with "\<admin exe>", so "C:\App\bin\<service exe>"
            // becomes "C:\App\<admin exe>", the same folder the copies went to; the next line
            // strips the quotes for the icon path.
            string iconpath = MyImagePath.Replace(@"\bin\USBSecure.exe", @"\USBSecure-Admin.exe");
            iconpath = iconpath.Replace(@"""", "");
            shortcut.IconLocation = iconpath;
            shortcut.Arguments = "";
            // The target is derived the same way as the icon path, from the untouched ImagePath.
            shortcut.TargetPath = MyImagePath.Replace(@"\bin\USBSecure.exe", @"\USBSecure-Admin.exe");
            // Window style 1 asks for a normal window when the shortcut is opened.
            shortcut.WindowStyle = 1;
            shortcut.Description = "USBSecure Administrator";
            shortcut.WorkingDirectory = "";
            shortcut.Save();

            // The devices tool is optional: it is copied only when present in the setup's Admin
            // folder, otherwise the step is skipped without a message.
            if (System.IO.File.Exists(owndir + "\\Admin\\USBSecure-Devices.exe") == true)
            {
                StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Devices.exe\" " + MyPath, true);
                StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Devices.exe.config\" " + MyPath, true);
            }

        }

        /// <summary>
        /// Copies the admin GUI files into this machine's own devices$ share addressed by UNC path
        /// and writes the same public-desktop shortcut; unlike the client-folder variant it writes
        /// no InstalledFromSetup marker.
        /// </summary>
        private void InstallAdminClientInDevicesShare()
        {
            // in USBSecure folder kopieren
            logg("USBSecure-Admin.exe will be installed in devices$ share");
            string MyPath = "";
            // With host name PC1 this gives the quoted UNC path "\\PC1\devices$", which works only
            // while this machine itself publishes that share.
            MyPath = "\"" + @"\\" + own_hostname + @"\" + @"devices$" + "\"";
            logg(MyPath);

            // copy installed software to USBSecure folder
            logg("Copying USBSecure Admin to " + MyPath);
            // Stored with its quotes, exactly as passed to cmd copy.
            gl_AdminIsInstalledInThisPath = MyPath;
            StartProcessNoWindow("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.exe\" " + MyPath, true);
            StartProcessNoWindow("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.exe.config\" " + MyPath, true);
            StartProcessNoWindow("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.chm\" " + MyPath, true);

            // Shortcut on desktop
            WshShell shell = new WshShell();
            string shortcutAddress = @"C:\Users\Public\Desktop\USBSecure Administrator.lnk";

            IWshRuntimeLibrary.IWshShortcut shortcut = shell.CreateShortcut(shortcutAddress) as IWshRuntimeLibrary.IWshShortcut;
            // A UNC share path contains no "\bin\<service exe>" part, so the replace leaves it
            // unchanged and icon and target are derived from the share path itself, the icon
            // without quotes.
            string iconpath = MyPath.Replace(@"\bin\USBSecure.exe", @"\USBSecure-Admin.exe");
            iconpath = iconpath.Replace(@"""", "");
            shortcut.IconLocation = iconpath;
            shortcut.Arguments = "";
            shortcut.TargetPath = MyPath.Replace(@"\bin\USBSecure.exe", @"\USBSecure-Admin.exe");
            shortcut.WindowStyle = 1;
            shortcut.Description = "USBSecure Administrator";
            shortcut.WorkingDirectory = "";
            shortcut.Save();
            // As in the client-folder variant, the devices tool is copied only when present.
            if (System.IO.File.Exists(owndir + "\\Admin\\USBSecure-Devices.exe") == true)
            {
                StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Devices.exe\" " + MyPath, true);
                StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Devices.exe.config\" " + MyPath, true);
            }
        }

        //-------------------------------------------------------------------------


        private bool ClientInstalledOnThisMachine()
        {
            // Stays false unless the registry read and ToString both succeed.
            bool MyReturnValue = false;
            string MyPath = "";
            try
            {
                // Registry.GetValue returns null when the key or the value is missing, and
                // ToString on null then throws, which the catch turns into false.
                MyPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services\USBSecure", "ImagePath", null).ToString();
                // Reached only when an ImagePath value exists; its content is not inspected, so
                // any value counts as an installed client.
                MyReturnValue = true;
            }
            catch (Exception)
            {
            }
            return (MyReturnValue);
        }







        /// <summary>
        /// Returns the last line of servername.txt in the setup folder, or an empty string when the
        /// file is missing or cannot be read.
        /// </summary>
        public string ServerNameHolen()
        {
            string MyServername = "";

            if (System.IO.File.Exists(owndir + "\\servername.txt") == true)
            {
                MyServername = TextAusDateiLesen(owndir + "\\servername.txt");
            }
            return (MyServername);
        }









        /// <summary>
        /// Starts a program, waits for it when wait is true and releases the process handle;
        /// callers chain these calls to run cmd, net and cacls steps in strict order.
        /// </summary>
        public void StartProcess(string befehl, string argumente, bool wait)
        {
            Process prs = new Process();
            ProcessStartInfo psi = new ProcessStartInfo();

            prs.StartInfo = psi;
            // With UseShellExecute false and CreateNoWindow true a console tool runs without a
            // visible window, and the program name is found through the normal search path, so
            // "cmd.exe" or "net.exe" need no directory.
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.FileName = befehl;
            psi.WindowStyle = ProcessWindowStyle.Normal;
            psi.Arguments = argumente;
            // Start throws when the program cannot be found; nothing here catches it, so the
            // exception reaches the button handler that started the chain.
            prs.Start();
            if (wait)
            {
                // The exit code is not read, so a failing copy, md or net call lets the caller
                // continue with its next step.
                prs.WaitForExit();
            }
            // Close only releases the handle; with wait false the started program keeps running on
            // its own.
            prs.Close();
        }



        /// <summary>
        /// Same sequence as StartProcess but with CreateNoWindow false, so console tools such as
        /// net.exe show their window and output while they run.
        /// </summary>
        public void StartProcessWithWindow(string befehl, string argumente, bool wait)
        {
            Process prs = new Process();
            ProcessStartInfo psi = new ProcessStartInfo();

            prs.StartInfo = psi;
            // This single option is the only difference from StartProcess.
            psi.CreateNoWindow = false;
            psi.UseShellExecute = false;
            psi.FileName = befehl;
            psi.WindowStyle = ProcessWindowStyle.Normal;
            psi.Arguments = argumente;
            prs.Start();
            if (wait)
            {
                prs.WaitForExit();
            }
            prs.Close();
        }






        /// <summary>
        /// Reads a text file line by line and returns only the last line read, or an empty string
        /// when the file cannot be opened.
        /// </summary>
        static string TextAusDateiLesen(string datei)
        {
            StreamReader sr;
            string MyReturnString = "";

            try
            {
                // Encoding.Default is the system's ANSI code page on .NET Framework, so a UTF-8
                // file with non-ASCII characters may come back altered.
                sr = new StreamReader(datei, Encoding.Default);

                // Each pass overwrites the result: "FS01\n" yields "FS01", while "FS01\n\n" ends
                // on an empty last line and yields "".
                while (sr.Peek() != -1)
                {
                    MyReturnString = sr.ReadLine();
                }
                // If ReadLine throws, Close is skipped and the catch returns whatever line had
                // been read before the error.
                sr.Close();
            }
            catch (Exception)
            {
            }
            // An empty or missing file both end here with an empty string.
            return (MyReturnString);
        }

        //------------------------------ Subnetmask ermitteln ---------------------------

        public String GetSubnetMask()
        {
            // Returns the mask of the first IPv4 address on an interface whose name contains "lan"
            // in any case; both "LAN-Verbindung" and "WLAN" match after lowercasing.
            try
            {
                // Interfaces are visited in the order GetAllNetworkInterfaces returns them, so
                // with several matching adapters the first one listed wins.
                foreach (NetworkInterface netInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    foreach (UnicastIPAddressInformation ua in netInterface.GetIPProperties().UnicastAddresses)
                    {
                        // The single & evaluates both sides; the name test runs even for non-IPv4
                        // addresses, which does not change the result.
                        if ((ua.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) & (netInterface.Name.ToLower().Contains("lan")))
                        {
                            // Returns from inside both loops on the first match, so no later
                            // adapter is considered.
                            return (ua.IPv4Mask.ToString());
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Fallback when no matching interface exists or the query throws.
            return ("255.255.255.0");
        }





        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }


        //------------------------ Language function -------------------------

        public string GetLanguageString(string ToTranslate)
        {
            // Starting from the input means any key without an entry falls through to the end and
            // comes back unchanged, in German.
            string MyText = ToTranslate;

            // Im Falle der deutschen Version einfach den Originaltext zurückgeben.
            if (USBSecure_Language == "german")
            {
                // The German version returns its key directly, since every key already is the
                // German text.
                return (ToTranslate);
            }

            // Ansonsten die Strings übersetzen

            // Main window
            if (ToTranslate == "Garnelor USBSecure® - Installation")
            {
                // The headline key maps to an identical text, so it reads the same in both
                // languages.
                MyText = "Garnelor USBSecure® - Installation";
                return (MyText);
            }
            if (ToTranslate == "Schritt 1: Erstellen der zentralen Freigaben")
            {
                // Lookup is by exact string equality, so casing, punctuation and spaces must match
                // the caller's text.
                MyText = "Step 1: Create the central shares";
                return (MyText);
            }

            if (ToTranslate == "USBSecure benötigt im Netzwerkbetrieb zwei zentrale Freigaben mit Namen devices$ und devicesRW$, in der die Konfigurationsdateien für die Zugriffe auf USB-Geräte (und andere Schnittstellen) gespeichert werden. USBSecure benötigt keinen Server - als Server dienen die beiden Freigaben.")
            {
                // Long keys must match the caller's paragraph word for word; one changed comma
                // makes the German paragraph show up in the English version.
                MyText = "USBSecure requires two central shares named devices$ and devicesRW$ in network mode, where the configuration files for accessing USB devices (and other interfaces) are stored. USBSecure does not require a server - only the two shares are required.";
                return (MyText);
            }
            if (ToTranslate == "USBSecure läuft als Windows-Dienst auf den Arbeitsplatz-Rechnern. Auf dem Rechner wird ein MSI-Paket installiert. Das MSI-Paket eignet sich auch zur flächendeckenden Installation mit Ihrer Softwareverteilung.")
            {
                MyText = "USBSecure runs as a Windows service on the workstation computers. An MSI package will be installed on the computer. The MSI package is also suitable for network-wide installation with your software distribution.";
                return (MyText);
            }
            if (ToTranslate == "Schritt 2: Installieren der Client-Software")
            {
                MyText = "Step 2: Client software installation";
                return (MyText);
            }
            if (ToTranslate == "Schritt 3: Installieren der Administrator-Software")
            {
                MyText = "Step 3: Installation of administrator software";
                return (MyText);
            }
            if (ToTranslate == "Der Administrator hat über eine grafische Benutzeroberfläche die Möglichkeit, die zentralen Konfigurationsdateien zu bearbeiten. Mit diesem Schritt wird eine Exe-Datei in das USBSecure-Verzeichnis dieses Rechners kopiert und eine Verknüpfung im Startmenü sowie auf dem Desktop erstellt.")
            {
                MyText = "The administrator can edit the central configuration files through a graphical user interface. This step copies an .exe file to the USBSecure directory of this computer and creates a shortcut in the start menu and on the desktop.";
                return (MyText);
            }
            if (ToTranslate == "Jetzt durchführen...")
            {
                // One entry serves all four "run now" buttons the constructor sets.
                MyText = "Start now...";
                return (MyText);
            }
            if (ToTranslate == "Admin-Client")
            {
                // The English caption is shorter than its key: "Admin" instead of "Admin-Client".
                MyText = "Admin";
                return (MyText);
            }
            if (ToTranslate == "Benötigen Sie Hilfe bei der Installation?                                      ")
            {
                // The English text has a leading space and different padding than the key, so the
                // label's width in the layout depends on these spaces.
                MyText = " Need help with USBSecure installation?                                  ";
                return (MyText);
            }
            if (ToTranslate == "Kontaktieren Sie uns...")
            {
                MyText = "Please contact us...";
                return (MyText);
            }
            if (ToTranslate == "Einzelplatz-Installation")
            {
                MyText = "Standalone installation";
                return (MyText);
            }
            if (ToTranslate == "Netzwerk-Installation")
            {
                MyText = "Network installation";
                return (MyText);
            }
            if (ToTranslate == "Wählen Sie die Einzelplatz-Installation, um sich schnell einen Überblick über die Funktionalität von USBSecure zu verschaffen oder eine produktive Einzelplatz-Installation durchzuführen.")
            {
                // The English text adds a sentence that the German key does not contain.
                MyText = "Choose standalone installation to quickly get an overview of USBSecure's functionality or to perform a productive standalone installation. All necessary components will be installed on this computer.";
                return (MyText);
            }
            if (ToTranslate == "Alles deinstallieren...")
            {
                MyText = "Uninstall...";
                return (MyText);
            }


            //Singleplace install place
            if (ToTranslate == "Einzelplatz-Installation")
            {
                MyText = "Standalone installation";
                return (MyText);
            }
            if (ToTranslate == "Bitte wählen Sie die Art der Installation:")
            {
                // Caption for the install-type question in the single-install dialog built by
                // ButtonSingleInstall_Click.
                MyText = "Please select the type of installation:";
                return (MyText);
            }
            if (ToTranslate == "Wählen Sie die Test-Installation, um alle Komponenten kennenzulernen. Dabei werden auch zwei Windows-Freigaben (Shares) auf diesem Computer erstellt, die bei einer produktiven Einzelplatz-Installation (s.u.) nicht benötigt werden.")
            {
                // Test-install description: this mode also creates two Windows shares on this
                // computer.
                MyText = "Select the test installation to get to know all components. This also creates two Windows shares on this computer, which are not required for a productive standalone installation (see below).";
                return (MyText);
            }
            if (ToTranslate == "Test-Installation mit allen Komponenten (empfohlen)")
            {
                MyText = "Test installation with all components (recommended)";
                return (MyText);
            }
            if (ToTranslate == "Produktiv-Installation mit den notwendigen Komponenten")
            {
                MyText = "Productive installation with the required components";
                return (MyText);
            }
            if (ToTranslate == "Es werden genau die Komponenten installiert, die für eine produktive Einzelplatz-Installation benötigt werden.")
            {
                MyText = "Exactly those components are installed that are required for a productive stand-alone installation.";
                return (MyText);
            }

            if (ToTranslate == "Installieren")
            {
                // "Installieren" becomes "Install now", not a literal one-word translation.
                MyText = "Install now";
                return (MyText);
            }

            if (ToTranslate == "Abbrechen")
            {
                // Shared by the single-install dialog and the uninstall dialog, which both request
                // the same key.
                MyText = "Cancel";
                return (MyText);
            }

            // Installation progress

            if (ToTranslate == "Installation wird vorbereitet...")
            {
                // Progress texts for the steps of a single-machine install, looked up by their
                // German key like every other entry.
                MyText = "Preparing installation...";
                return (MyText);
            }
            if (ToTranslate == "Devices$ wird erstellt...")
            {
                MyText = "Creating Devices$ share...";
                return (MyText);
            }
            if (ToTranslate == "DevicesRW$ wird erstellt...")
            {
                MyText = "Creating DevicesRW$ share...";
                return (MyText);
            }
            if (ToTranslate == "Client-Software wird installiert...")
            {
                MyText = "Installing client software...";
                return (MyText);
            }
            if (ToTranslate == "USBSecure Admin wird installiert...")
            {
                MyText = "Installing USBSecure Admin...";
                return (MyText);
            }
            if (ToTranslate == "Installation abschließen...")
            {
                MyText = "Completing the installation...";
                return (MyText);
            }
            if (ToTranslate == "Es wird empfohlen, die Installation vollständig laufen zu lassen. Sie haben danach die Möglichkeit, USBSecure über die Schaltfläche 'Alles deinstallieren' wieder zu entfernen.")
            {
                // Long hint text; it refers to the uninstall button by its English caption.
                MyText = "It is recommended to let the installation run completely. Afterwards, you have the option to remove USBSecure again via the 'Uninstall' button.";
                return (MyText);
            }

            // Main window
            if (ToTranslate == "Admin-GUI kopiert")
            {
                // Title of the admin success dialog built in ShowAdminClientSuccessDlgBox.
                MyText = "Admin GUI copied";
                return (MyText);
            }
            if (ToTranslate == "Die Software 'USBSecure Administrator' wurde erfolgreich installiert.\n\nBitte beachten Sie, dass Sie die Software evtl. als Administrator ausführen müssen, um Konfigurationsänderungen durchzuführen (rechte Maustaste / Als Administrator ausführen).")
            {
                // Key and text both contain "\n\n", matching the string
                // ShowAdminClientSuccessDlgBox passes, so the paragraph break survives
                // translation.
                MyText = "The 'USBSecure Administrator' software has been successfully installed.\n\nPlease note that you must run the software as administrator to make configuration changes (right mouse button / Run as administrator).";
                return (MyText);
            }
            if (ToTranslate == "USBSecure Administrator starten")
            {
                // The first matching branch returns, so this is the caption the admin success
                // dialog's run button gets in English.
                MyText = "Run USBSecure Administrator";
                return (MyText);
            }
            if (ToTranslate == "USBSecure-Dienst starten")
            {
                // Start-service button caption of the admin success dialog.
                MyText = "Start USBSecure service";
                return (MyText);
            }

            // Step progress

            if (ToTranslate == "Installation wird durchgeführt...")
            {
                // Step-progress caption; the English text drops the trailing dots.
                MyText = "Installing software";
                return (MyText);
            }

            // Install success

            if (ToTranslate == "Installation erfolgreich")
            {
                // Texts for the final success page of a single-machine install.
                MyText = "Installation successful";
                return (MyText);
            }
            if (ToTranslate == "Die Installation war erfolgreich. Sie haben jetzt den USBSecure-Client und die Admin-Software auf diesem Computer installiert.")
            {
                MyText = "The installation was successful. You have now installed the USBSecure client and admin software on this computer.";
                return (MyText);
            }
            if (ToTranslate == "Das könnten Sie als nächstes tun:")
            {
                MyText = "Here's what you could do next:";
                return (MyText);
            }
            if (ToTranslate == "Den USBSecure-Dienst starten und damit USBSecure einschalten.")
            {
                MyText = "Start the USBSecure service and run USBSecure.";
                return (MyText);
            }
            if (ToTranslate == "Den USBSecure-Admin starten, um sich damit vertraut zu machen.")
            {
                MyText = "Start the USBSecure admin to get to know the software.";
                return (MyText);
            }
            if (ToTranslate == "Beenden")
            {
                MyText = "Finish";
                return (MyText);
            }
            if (ToTranslate == "Achtung: Beim Starten des USBSecure-Dienstes werden USB-Geräte, die laut Konfiguration nicht erlaubt sind, deaktiviert.")
            {
                // Warning text about disabling devices when the service starts.
                MyText = "Caution: When the USBSecure service is started, USB devices that are not allowed according to the configuration are disabled.";
                return (MyText);
            }
            if (ToTranslate == "Ausgeschaltete Geräte lassen sich manuell jederzeit wieder über den Geräte-Manager einschalten, wenn der USBSecure-Dienst beendet ist.")
            {
                MyText = "Devices that are turned off can be manually turned on again via the Device Manager at any time after the USBSecure service is stopped.";
                return (MyText);
            }
            if (ToTranslate == "Kabelgebundene USB-Tastaturen und -Mäuse sind standardmäßig erlaubt.")
            {
                MyText = "Wired USB keyboards and mice are allowed by default.";
                return (MyText);
            }
            if (ToTranslate == "USBSecure-Dienst starten")
            {
                MyText = "Start USBSecure service";
                return (MyText);
            }
            if (ToTranslate == "Dazu könnte auch ein Fingerabdruckscanner gehören, über den Ihre Anmeldung erfolgt. Bitte sorgen Sie dafür, dass Sie Ihr Anmeldekennwort kennen!")
            {
                // Added note that a fingerprint scanner used for logon may be among the disabled
                // devices.
                MyText = "This could also include a fingerprint scanner, which is used to log you in. Please make sure that you know your login password!";
                return (MyText);
            }


            // Deinstallation

            // Deinstallation Dialog
            if (ToTranslate == "Wenn Sie fortfahren, wird USBSecure mit allen Komponenten restlos deinstalliert. Alle vorgenommenen Konfigurations-Einstellungen werden dabei gelöscht.")
            {
                // Explanation text shown by UninstallEverything in its confirmation dialog.
                MyText = "If you continue, USBSecure will be completely uninstalled with all components. All configuration settings made will be deleted.";
                return (MyText);
            }
            if (ToTranslate == "USBSecure deinstallieren")
            {
                // Window title of the uninstall confirmation dialog.
                MyText = "Uninstall USBSecure";
                return (MyText);
            }
            if (ToTranslate == "USBSecure entfernen")
            {
                // Window title of the uninstall progress dialog; it maps to the same English text
                // as the confirmation title.
                MyText = "Uninstall USBSecure";
                return (MyText);
            }
            if (ToTranslate == "Deinstallation")
            {
                // Heading line of the uninstall confirmation dialog.
                MyText = "Uninstall";
                return (MyText);
            }
            if (ToTranslate == "Alles entfernen")
            {
                // OK button caption of the uninstall confirmation dialog.
                MyText = "Uninstall everything";
                return (MyText);

            }

            // Deinstallation Fortschritt

            if (ToTranslate == "Client-Software wird deinstalliert...")
            {
                // Progress texts for the uninstall steps.
                MyText = "Uninstalling client software...";
                return (MyText);
            }
            if (ToTranslate == "USBSecure Admin wird deinstalliert...")
            {
                MyText = "Uninstalling admin software...";
                return (MyText);
            }
            if (ToTranslate == "Verzeichnisse und Freigaben werden gelöscht...")
            {
                MyText = "Deleting folders and shares...";
                return (MyText);
            }
            if (ToTranslate == "Deinstallation wird abgeschlossen...")
            {
                MyText = "Completing uninstall...";
                return (MyText);
            }

            //Step progress

            if (ToTranslate == "Deinstallation wird durchgeführt")
            {
                // UninstallEverything sets both progress labels to this text.
                MyText = "Uninstalling software";
                return (MyText);
            }


            // Deinstallation erfolgreich

            if (ToTranslate == "Deinstallation erfolgreich")
            {
                // Used both as title and heading of the uninstall success dialog.
                MyText = "Uninstall successful";
                return (MyText);
            }
            if (ToTranslate == "Die Deinstallation war erfolgreich. USBSecure wurde entfernt.")
            {
                MyText = "The uninstallation was successful. USBSecure has been removed.";
                return (MyText);
            }

            if (ToTranslate == "Installationsanleitung")
            {
                // Caption of the manual link that the constructor sets.
                MyText = "Installation guide";
                return (MyText);
            }

            if (ToTranslate == "Datei 'USBSecure.msi' fehlt.")
            {
                // Message of step 2 when the client package is missing.
                MyText = "File 'USBSecure.msi' missing.";
                return (MyText);
            }

            if (ToTranslate == "Datei 'USBSecure-Admin.exe' fehlt.")
            {
                // Message of step 3 when the admin executable is missing.
                MyText = "File 'USBSecure-Admin.exe' missing.";
                return (MyText);
            }

            if (ToTranslate == "USBSecure wurde auf diesem Rechner noch nicht installiert. Führen Sie zunächst Schritt 2 aus.")
            {
                MyText = "USBSecure has not yet been installed on this computer. Please first perform step 2.";
                return (MyText);
            }

            if (ToTranslate == "Datei '")
            {
                // Fragment keys let a caller wrap a file name: GetLanguageString("Datei '") +
                // "x.cfg" + GetLanguageString("' fehlt.") gives "File 'x.cfg' missing." in
                // English.
                MyText = "File '";
                return (MyText);
            }
            if (ToTranslate == "' fehlt.")
            {
                // Closing fragment that pairs with the opening one above.
                MyText = "' missing.";
                return (MyText);
            }

            if (ToTranslate == "USBSecure-Admin.exe konnte im USBSecure-Verzeichnis nicht gefunden werden.")
            {
                MyText = "USBSecure-Admin.exe could not be found in the USBSecure directory.";
                return (MyText);
            }

            if (ToTranslate == "Bitte tragen Sie den Namen des Computers ein, auf dem sich die Freigabe devices$ befindet.")
            {
                // Prompt text for the computer name of the devices$ share.
                MyText = "Please enter the name of the computer where the devices$ share is located.";
                return (MyText);
            }

            if (ToTranslate == "Es wurden weder die in Schritt 1 erstellten Freigaben noch die in Schritt 2 durchzuführende Client-Installation gefunden.")
            {
                MyText = "Neither the shares created in step 1 nor the client installation from step 2 were found.";
                return (MyText);
            }

            if (ToTranslate == "Führen Sie zunächst Schritt 1 aus, falls dies Ihr Server ist. Führen Sie zunächst Schritt 2 aus, falls dies Ihr administrativer Client ist.")
            {
                // Two-sentence hint that distinguishes server and administrative client.
                MyText = "Perform step 1 first if this is your server. Perform step 2 first if this is your administrative client.";
                return (MyText);
            }

            if (ToTranslate == "Dieser Schritt installiert den USBSecure-Client auf diesem Computer.")
            {
                // First paragraph of the step 2 confirmation; the handler joins the three entries
                // with blank lines.
                MyText = "This step will install the USBSecure client on this computer.";
                return (MyText);
            }
            if (ToTranslate == "Hinweis: Es wird NICHT empfohlen, die USBSecure Clientsoftware auf dem Server zu installieren. Dort werden lediglich die zentralen Freigaben (Schritt 1) benötigt.")
            {
                // Second paragraph of the step 2 confirmation, the note about servers.
                MyText = "Note: It is NOT recommended to install the USBSecure client software on the server. Only the central shares (step 1) are required there.";
                return (MyText);
            }
            if (ToTranslate == "Möchten Sie den USBSecure-Client auf diesem Computer installieren?")
            {
                // Question that closes the step 2 confirmation before Yes or No.
                MyText = "Would you like to install the USBSecure client on this computer?";
                return (MyText);
            }

            if (ToTranslate == "Möchten Sie USBSecure-Admin jetzt installieren?")
            {
                // Question that closes the step 3 confirmation.
                MyText = "Would you like to install USBSecure Admin now?";
                return (MyText);
            }

            if (ToTranslate == "Die in Schritt 2 durchzuführende Client-Installation wurde nicht gefunden.")
            {
                // First part of the step 3 message when no client installation is found.
                MyText = "The client installation to be performed in step 2 was not found.";
                return (MyText);
            }

            if (ToTranslate == "Führen Sie zunächst Schritt 2 aus, falls dies Ihr administrativer Client ist.\n\nHinweis: Auf dem Server wird der USBSecure-Client NICHT benötigt.")
            {
                // Contains "\n\n" in key and text, like the string Button3Durchfuehren_Click
                // passes.
                MyText = "First perform step 2 if this is your administrative client.\n\nNote: The USBSecure client is NOT required on the server.";
                return (MyText);
            }

            if (ToTranslate == "Dieser Schritt installiert die USBSecure Administrationsoberfläche. Die Administrationsoberfläche kann auf einem administrativen Client - auf dem sich bereits der USBSecure-Client befindet - installiert werden.")
            {
                // First paragraph of the step 3 confirmation.
                MyText = "This step installs the USBSecure administration interface. The administration interface can be installed on an administrative client - on which the USBSecure client is already installed.";
                return (MyText);
            }

            if (ToTranslate == "USBSecure Administrator starten")
            {
                // Caption for the run button of the admin success dialog.
                MyText = "Run USBSecure Admin";
                return (MyText);
            }
            if (ToTranslate == "USBSecure-Dienst starten")
            {
                MyText = "Start USBSecure service";
                return (MyText);
            }


            if (ToTranslate == "")
            {
                MyText = "";
                return (MyText);
            }
            if (ToTranslate == "")
            {
                MyText = "";
                return (MyText);
            }
            if (ToTranslate == "")
            {
                MyText = "";
                return (MyText);
            }
            if (ToTranslate == "")
            {
                MyText = "";
                return (MyText);
            }
            if (ToTranslate == "")
            {
                MyText = "";
                return (MyText);
            }
            // Unknown keys reach this line and come back as passed: "Hallo" returns "Hallo".
            return (MyText);
        }


        private void TextBlockTopology_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Sets the cursor of the whole window, not only of the text block, and the MouseLeave
            // handler restores the arrow.
            Cursor = Cursors.Hand;
        }

        private void TextBlockTopology_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Restores the arrow cursor set for the window when the pointer leaves the topology
            // link.
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Opens the topology PDF from the setup folder, choosing the file name by language.
        /// </summary>
        private void TextBlockTopology_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (USBSecure_Language == "german")
            {
                try
                {
                    // German file name, used only when the language is exactly "german".
                    string MyFilename = owndir + "\\USBSecure-Topologie.pdf";
                    Process MyProcess = new Process
                    {
                        StartInfo =
                        {
                            FileName = MyFilename
                        }
                    };
                    // With only FileName set, a PDF opens through its shell association when
                    // UseShellExecute is true, its default on .NET Framework; a missing file or no
                    // associated viewer throws and the message is shown.
                    MyProcess.Start();
                }
                catch (Exception ex1)
                {
                    MessageBox.Show(ex1.Message);
                }
            }
            else
            {
                // Englisch
                try
                {
                    // English file name, used for every language other than "german".
                    string MyFilename = owndir + "\\USBSecure-Topology.pdf";
                    Process MyProcess = new Process
                    {
                        StartInfo =
                        {
                            FileName = MyFilename
                        }
                    };
                    // Same start path as the German branch; errors end in the same message box.
                    MyProcess.Start();
                }
                catch (Exception ex1)
                {
                    MessageBox.Show(ex1.Message);
                }
            }
        }


        //------------------------ Einzelinstallation -------------------------





        private void ButtonSingleInstall_Click(object sender, RoutedEventArgs e)
        {
            // Installationsart wählen
            SingleInstallTypeDlgBox sid = new SingleInstallTypeDlgBox();

            // All captions are filled before ShowDialog, so the dialog shows them localized from
            // the start.
            sid.Title = GetLanguageString("Einzelplatz-Installation");
            sid.LabelType.Content = GetLanguageString("Bitte wählen Sie die Art der Installation:");
            sid.RadioButtonTestInstallation.Content = GetLanguageString("Test-Installation mit allen Komponenten (empfohlen)");
            sid.RadioButtonProdInstallation.Content = GetLanguageString("Produktiv-Installation mit den notwendigen Komponenten");
            sid.TextboxTestInstall.Text = GetLanguageString("Wählen Sie die Test-Installation, um alle Komponenten kennenzulernen. Dabei werden auch zwei Windows-Freigaben (Shares) auf diesem Computer erstellt, die bei einer produktiven Einzelplatz-Installation (s.u.) nicht benötigt werden.");
            sid.TextboxProductiveInstall.Text = GetLanguageString("Es werden genau die Komponenten installiert, die für eine produktive Einzelplatz-Installation benötigt werden.");
            sid.ButtonOK.Content = GetLanguageString("Installieren");
            sid.ButtonCancel.Content = GetLanguageString("Abbrechen");
            // ShowDialog blocks here; nothing is installed unless it returns true.
            sid.ShowDialog();
            if (sid.DialogResult.HasValue)
            {
                if (sid.DialogResult.Value)
                {
                    // The two radio-button checks are independent ifs; each runs its own install
                    // sequence only when its button is checked.
                    if (sid.RadioButtonTestInstallation.IsChecked == true)
                    {
                        // Testinstallation starten
                        InstallProgressDlgBox ipd = new InstallProgressDlgBox("testinstall");
                        // Set after the progress dialog is constructed but before ShowDialog, so
                        // code running while the dialog is open sees "testinstall"; the
                        // constructor itself only receives the type as its argument.
                        gl_SingleInstallType = "testinstall";
                        ipd.ShowDialog();
                        // The success dialog opens as soon as the progress dialog closes, without
                        // checking how it closed.
                        InstallSuccessDlgBox isd = new InstallSuccessDlgBox();
                        isd.ShowDialog();
                    }
                    if (sid.RadioButtonProdInstallation.IsChecked == true)
                    {
                        // Produktivinstallation starten
                        InstallProgressDlgBox ipd = new InstallProgressDlgBox("prodinstall");
                        // Same ordering as the test branch, with "prodinstall" as the type.
                        gl_SingleInstallType = "prodinstall";
                        ipd.ShowDialog();
                        // As in the test branch, success is shown whenever the progress dialog
                        // closes.
                        InstallSuccessDlgBox isd = new InstallSuccessDlgBox();
                        isd.ShowDialog();
                    }
                }
            }
        }



        /// <summary>
        /// Each rectangle is shown when the other mode is chosen: picking single install shows
        /// RectangleNetwork and hides both single-install rectangles.
        /// </summary>
        private void RadioButtonSingle_Checked(object sender, RoutedEventArgs e)
        {
            RectangleNetwork.Visibility = Visibility.Visible;
            RectangleSingle.Visibility = Visibility.Hidden;
            RectangleSingleButtons.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Picking network install shows both single-install rectangles and hides RectangleNetwork,
        /// the mirror image of the handler above.
        /// </summary>
        private void RadioButtonNetwork_Checked(object sender, RoutedEventArgs e)
        {
            RectangleSingle.Visibility = Visibility.Visible;
            RectangleSingleButtons.Visibility = Visibility.Visible;
            RectangleNetwork.Visibility = Visibility.Hidden;
        }





        /// <summary>
        /// Appends one time-stamped line to USBSecure-Installation.log in the setup folder, opening
        /// and closing the file for each call.
        /// </summary>
        public void logg(string logtext)
        {
            // write logfile
            DateTime now = System.DateTime.Now;
            try
            {
                StreamWriter LogFileWriter;

                // The append flag creates the file when missing and otherwise adds to its end;
                // text is written in the system's ANSI code page.
                LogFileWriter = new StreamWriter(owndir + "\\USBSecure-Installation.log", true, Encoding.Default);


                // Short date, a space, long time, four spaces, then the text, all formatted in the
                // current culture.
                LogFileWriter.WriteLine(now.ToShortDateString() + " " + now.ToLongTimeString() + "    " + logtext);

                // Any failure, such as a setup run from read-only media, is swallowed, so logging
                // can never stop an install step.
                LogFileWriter.Close();
            }
            catch (Exception)
            {

            }
        }







        /// <summary>
        /// Creates and fills the devices$ share folder at MyDir; every step runs as an external
        /// command in sequence and none of their results is checked.
        /// </summary>
        public void FreigabeDevicesErstellen(string MyDir)
        {
            string MyDevicesPath = MyDir;


            // own devices share
            logg("Creating devices$ on " + own_hostname + " --> " + MyDir);
            // Removes an existing share of that name first, so it can be recreated on the new
            // path; /yes answers the confirmation prompt, and when no share exists the error is
            // ignored.
            StartProcessWithWindow("net.exe", "share devices$ /d /yes", true);
            // md on a folder that already exists fails harmlessly, so a rerun keeps existing
            // content.
            StartProcess("cmd.exe", "/c md \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c md \"" + MyDevicesPath + "\\Backup\"", true);
            // cacls /E edits the existing ACL instead of replacing it, /G adds a grant, R means
            // read; the grant goes out under both the German "Jeder" and the English "Everyone"
            // name, and whichever name the system does not know fails.
            StartProcess("cacls.exe", "\"" + MyDevicesPath + "\" /E /G Jeder:R", true);
            StartProcess("cacls.exe", "\"" + MyDevicesPath + "\" /E /G Everyone:R", true);
            // Only a test install adds change rights (C) on the share root itself.
            if (this.gl_SingleInstallType == "testinstall")
            {
                StartProcessNoWindow("cacls.exe", "\"" + MyDevicesPath + "\" /E /G Jeder:C", true);
                StartProcessNoWindow("cacls.exe", "\"" + MyDevicesPath + "\" /E /G Everyone:C", true);
            }
            // Copies each device configuration file from the setup's Server folder into the share
            // folder, one process per file.
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\cd.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\floppy.cfg\" \"" + MyDevicesPath + "\"", true);
            // This one copy runs with a visible console window; the other copies are hidden.
            StartProcessWithWindow("cmd.exe", "/c copy \"" + owndir + "\\Server\\usb.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\bluetooth.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\firewire.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\sdcard.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\esata.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\thunderbolt.cfg\" \"" + MyDevicesPath + "\"", true);
            // Admin executables and the help file are also placed in the share folder.
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.exe\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.exe.config\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Devices.exe\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Devices.exe.config\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.chm\" \"" + MyDevicesPath + "\"", true);

            // change the share permissions
            StartProcess("net.exe", "share devices$=\"" + MyDevicesPath + "\" /grant:Everyone,CHANGE", true);
            // Same grant under the German group name, for systems that know only "Jeder".
            StartProcess("net.exe", "share devices$=\"" + MyDevicesPath + "\" /grant:Jeder,CHANGE", true);

            // The Backup subfolder gets change rights in every install type, so it stays writable
            // over the share even when the root is read-only.
            StartProcessNoWindow("cacls.exe", "\"" + MyDevicesPath + "\\Backup\" /E /G Jeder:C", true);
            StartProcessNoWindow("cacls.exe", "\"" + MyDevicesPath + "\\Backup\" /E /G Everyone:C", true);
        }














        /// <summary>
        /// Creates the devicesRW$ share folder with six subfolders, each writable for everyone, and
        /// then publishes it.
        /// </summary>
        public void FreigabeDevicesRWErstellen(string MyDir)
        {
            string MyDevicesRWPath = MyDir;


            // own devices share
            logg("Creating devicesRW$ on " + own_hostname + " --> " + MyDir);
            // Removes an existing share of that name first, in a visible window; an error for a
            // share that does not exist is ignored.
            StartProcessWithWindow("net.exe", "share devicesRW$ /d /yes", true);
            StartProcess("cmd.exe", "/c md \"" + MyDevicesRWPath + "\"", true);
            // The six subfolders are created before any grant, because cacls on a missing folder
            // would fail.
            StartProcess("cmd.exe", "/c md \"" + MyDevicesRWPath + "\\AdditionalDevices\"", true);
            StartProcess("cmd.exe", "/c md \"" + MyDevicesRWPath + "\\DisabledDevices\"", true);
            StartProcess("cmd.exe", "/c md \"" + MyDevicesRWPath + "\\ExistingUsbDevices\"", true);
            StartProcess("cmd.exe", "/c md \"" + MyDevicesRWPath + "\\Inventory\"", true);
            StartProcess("cmd.exe", "/c md \"" + MyDevicesRWPath + "\\ServiceRestart\"", true);
            StartProcess("cmd.exe", "/c md \"" + MyDevicesRWPath + "\\Notify\"", true);
            // Each subfolder gets change rights under both group names; the share root itself gets
            // no explicit NTFS grant in this method.
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\AdditionalDevices\" /E /G Jeder:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\AdditionalDevices\" /E /G Everyone:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\DisabledDevices\" /E /G Jeder:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\DisabledDevices\" /E /G Everyone:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\Inventory\" /E /G Jeder:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\Inventory\" /E /G Everyone:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\ExistingUsbDevices\" /E /G Jeder:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\ExistingUsbDevices\" /E /G Everyone:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\ServiceRestart\" /E /G Jeder:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\ServiceRestart\" /E /G Everyone:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\Notify\" /E /G Jeder:C", true);
            StartProcess("cacls.exe", "\"" + MyDevicesRWPath + "\\Notify\" /E /G Everyone:C", true);

            // change the share permissions
            StartProcessWithWindow("net.exe", "share devicesRW$=\"" + MyDevicesRWPath + "\" /grant:Everyone,CHANGE", true);
            // Same grant under the German group name, run without a visible window.
            StartProcess("net.exe", "share devicesRW$=\"" + MyDevicesRWPath + "\" /grant:Jeder,CHANGE", true);
        }



        /// <summary>
        /// Sets the same options as StartProcess: no console window, no shell execution, optional
        /// wait and then Close.
        /// </summary>
        public void StartProcessNoWindow(string befehl, string argumente, bool wait)
        {
            Process prs = new Process();
            ProcessStartInfo psi = new ProcessStartInfo();

            prs.StartInfo = psi;
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            psi.FileName = befehl;
            psi.WindowStyle = ProcessWindowStyle.Normal;
            psi.Arguments = argumente;
            prs.Start();
            if (wait)
            {
                prs.WaitForExit();
            }
            prs.Close();
        }





        /// <summary>
        /// Copies the admin files into an existing folder MyDir and writes the setup marker; when
        /// MyDir does not exist nothing happens and nothing is logged.
        /// </summary>
        public void InstallAdminGui(string MyDir)
        {
            string MyPath = MyDir;
            if (System.IO.Directory.Exists(MyPath) == true)
            {
                // Executable, config and help file go into MyDir itself.
                StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.exe\" \"" + MyPath + "\"", true);
                StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.exe.config\" \"" + MyPath + "\"", true);
                StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Admin.chm\" \"" + MyPath + "\"", true);

                // The devices tool and its config go into the bin subfolder, which cmd copy
                // expects to exist already.
                StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Devices.exe\" \"" + MyPath + "\\bin\"", true);
                StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Admin\\USBSecure-Devices.exe.config\" \"" + MyPath + "\\bin\"", true);
                // Marker written after all copies have finished.
                InstalledFromSetupSchreiben();

            }
        }

        // Marker für die Hinweise beim ersten Start der Admin-GUI (sie löscht ihn bei "Nicht mehr anzeigen")
        public void InstalledFromSetupSchreiben()
        {
            // CreateDirectory creates missing parent folders and does nothing when the folder
            // exists; if PUBLIC is unset, PublicFolder is null and the path starts with a bare
            // backslash on the current drive.
            Directory.CreateDirectory(PublicFolder + "\\USBSecure");
            // Append is false, so each run replaces the marker with its own start time; any IO
            // error here is not caught and reaches the caller.
            StreamWriter wd = new StreamWriter(PublicFolder + "\\USBSecure\\InstalledFromSetup.txt", false, Encoding.Default);
            wd.WriteLine(gl_starttime.ToString());
            wd.Close();
        }

        /// <summary>
        /// Copies the DeviceTool files into the Tools subfolder of MyDir, but only when MyDir
        /// exists.
        /// </summary>
        public void InstallDeviceTool(string MyDir)
        {
            string MyPath = MyDir;
            if (System.IO.Directory.Exists(MyPath) == true)
            {
                logg("Copying DeviceTool files --> cmd.exe /c copy \"" + owndir + "\\Tools\\DeviceTool\\*.*\" \"" + MyPath + "\\Tools\\\"");
                // *.* copies only the files at the top of DeviceTool, not its subfolders; the
                // command is logged first so a failed copy can be traced.
                StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Tools\\DeviceTool\\*.*\" \"" + MyPath + "\\Tools\\\"", true);
            }
        }


        /// <summary>
        /// Starts the service with net start; a test install asks for confirmation in a warning
        /// dialog first, every other install type starts it directly.
        /// </summary>
        public void StartUsbSecureService()
        {
            // Only a single-machine test install asks first; a production install or an empty type
            // start without prompting.
            if (this.gl_SingleInstallType == "testinstall")
            {
                // Nachfragen, ob der Dienst gestartet werden soll
                WarningStartServiceDlgBox dlgbox = new WarningStartServiceDlgBox();
                dlgbox.ShowDialog();
                // Logged only after the warning dialog has closed, whatever the user answered.
                logg("Showing warning message");
                if (dlgbox.DialogResult.HasValue)
                {
                    if (dlgbox.DialogResult.Value)
                    {
                        // Runs only when the dialog returned true; net start runs in a visible
                        // window and is waited for before the log line is written.
                        StartProcessWithWindow("net.exe", "start USBSecure", true);
                        logg("Starting USBSecure service --> net.exe start USBSecure");
                    }
                }
            }
            else
            {
                // Same command as the confirmed test branch, without any prompt.
                StartProcessWithWindow("net.exe", "start USBSecure", true);
                logg("Starting USBSecure service --> net.exe start USBSecure");
            }
        }

        private void ButtonSingleUninstall_Click(object sender, RoutedEventArgs e)
        {
            // The uninstall button delegates straight to UninstallEverything.
            UninstallEverything();
        }

        private void UninstallEverything()
        {

            // Deinstallieren

            UninstallDlgBox udb = new UninstallDlgBox();

            // Confirmation dialog texts are localized before ShowDialog, like the single-install
            // dialog.
            udb.TextboxExplain.Text = GetLanguageString("Wenn Sie fortfahren, wird USBSecure mit allen Komponenten restlos deinstalliert. Alle vorgenommenen Konfigurations-Einstellungen werden dabei gelöscht.");
            udb.Title = GetLanguageString("USBSecure deinstallieren");
            udb.TextBoxWelcome.Text = GetLanguageString("Deinstallation");
            udb.ButtonOK.Content = GetLanguageString("Alles entfernen");
            udb.ButtonCancel.Content = GetLanguageString("Abbrechen");
            // Any non-German language moves the image to a fixed margin to suit the English
            // captions.
            if (USBSecure_Language != "german")
            {
                udb.ImageboxRun.Margin = new Thickness(136, 32, 0, 0);
            }
            // Logged before the dialog opens, so the log records the attempt even when the user
            // cancels.
            logg("Uninstalling USBSecure...");
            udb.ShowDialog();
            if (udb.DialogResult.HasValue)
            {
                if (udb.DialogResult.Value)
                {
                    // The object initializer sets the title before the labels below are filled.
                    UninstallProgressDlgBox upd = new UninstallProgressDlgBox
                    {
                        Title = GetLanguageString("USBSecure entfernen")
                    };
                    // Both progress labels receive the same text.
                    upd.LabelText.Content = GetLanguageString("Deinstallation wird durchgeführt");
                    upd.LabelAction.Content = GetLanguageString("Deinstallation wird durchgeführt");
                    upd.ShowDialog();
                    // The success dialog follows as soon as the progress dialog closes, without
                    // checking how it closed.
                    UninstallSuccessDlgBox usd = new UninstallSuccessDlgBox();
                    logg("Uninstall finished");
                    usd.Title = GetLanguageString("Deinstallation erfolgreich");
                    usd.TextBoxWelcome.Text = GetLanguageString("Deinstallation erfolgreich");
                    usd.TextboxExplain.Text = GetLanguageString("Die Deinstallation war erfolgreich. USBSecure wurde entfernt.");
                    // Only the Cancel button is captioned; it carries the "Finish" text.
                    usd.ButtonCancel.Content = GetLanguageString("Beenden");
                    usd.ShowDialog();
                }
            }
            string MyDevicesPath;
            MyDevicesPath = "";

            // own devices share
            if (MyDevicesPath != "") // Rest einer Kopie von FreigabeDevicesErstellen: ohne Pfad nicht ausführen
            {
            StartProcess("net.exe", "share devices$ /d /yes", true);
            StartProcess("cmd.exe", "/c md \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c md \"" + MyDevicesPath + "\\Backup\"", true);
            StartProcess("cacls.exe", "\"" + MyDevicesPath + "\" /E /G Jeder:R", true);
            StartProcess("cacls.exe", "\"" + MyDevicesPath + "\" /E /G Everyone:R", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\cd.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\floppy.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\usb.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\bluetooth.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\firewire.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\sdcard.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\esata.cfg\" \"" + MyDevicesPath + "\"", true);
            StartProcess("cmd.exe", "/c copy \"" + owndir + "\\Server\\thunderbolt.cfg\" \"" + MyDevicesPath + "\"", true);

            // change the share permissions
            StartProcess("net.exe", "share devices$=\"" + MyDevicesPath + "\" /grant:Everyone,FULL", true);
            StartProcess("net.exe", "share devices$=\"" + MyDevicesPath + "\" /grant:Jeder,FULL", true);
            }
        }

        private void TextBlockContact_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens a language-dependent support web page through the default handler for the
            // address.
            if (USBSecure_Language == "german")
            {
                System.Diagnostics.Process.Start("https://www.support-portal.example/usbsecure-frage");
            }
            else
            {
                System.Diagnostics.Process.Start("https://www.support-portal.example/usbsecure-question");
            }
        }

        /// <summary>
        /// Runs every three seconds for the life of the window; once past the threshold it keeps
        /// setting the same visibility on each tick.
        /// </summary>
        private void dispatcherTimer3000_Tick(object sender, EventArgs e)
        {
            TimeSpan MyDifference = System.DateTime.Now - this.gl_starttime;
            // Strictly more than 30 minutes: at 30 minutes 2 seconds the contact hint appears, at
            // exactly 30 minutes it does not.
            if (MyDifference.TotalMinutes > 30)
            {
                LabelContact.Visibility = Visibility.Visible;
                TextBlockContact.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Opens the installation manual PDF from the setup folder, choosing the file name by
        /// language.
        /// </summary>
        private void TextBlockManual_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (USBSecure_Language == "german")
            {
                try
                {
                    // German manual, used only when the language is exactly "german".
                    string MyFilename = owndir + "\\Installationsanleitung.pdf";

                    Process MyProcess = new Process
                    {
                        StartInfo =
                        {
                            FileName = MyFilename
                        }
                    };
                    // Starting the PDF by FileName depends on the shell association; a missing
                    // file ends in a message box with the exception text.
                    MyProcess.Start();
                }
                catch (Exception ex1)
                {
                    MessageBox.Show(ex1.Message);
                }
            }
            else
            {
                // English
                try
                {
                    // English manual, used for every other language; the space in the file name
                    // needs no quoting because it is passed as FileName, not as an argument.
                    string MyFilename = owndir + "\\Installation Guide.pdf";

                    Process MyProcess = new Process
                    {
                        StartInfo =
                        {
                            FileName = MyFilename
                        }
                    };
                    // Same start and error handling as the German branch.
                    MyProcess.Start();
                }
                catch (Exception ex1)
                {
                    MessageBox.Show(ex1.Message);
                }
            }
        }
    }








}
