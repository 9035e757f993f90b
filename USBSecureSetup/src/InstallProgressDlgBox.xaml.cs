/*
 * Runs the single-machine installation as a timed sequence of steps in a progress window. A
 * DispatcherTimer drives dispatcherTimer_Tick, which uses the InstallStatus string as a state
 * machine. Each tick carries out the step whose label is currently shown, raises the progress bar,
 * and then shows the label of the next step. The share, installer and registry work is passed to
 * the owning MainWindow. MainWindow also receives the log lines and keeps the path where the admin
 * program was installed. The last tick stops the timer and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Threading;  // for DispatcherTimer class

using System.IO;
using Microsoft.Win32; // registry

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for InstallProgressDlgBox.xaml
    /// </summary>
    public partial class InstallProgressDlgBox : Window
    {
        /// <summary>
        /// This cast runs as a field initialiser, before the constructor body. The application's
        /// main window must therefore be a MainWindow, or constructing this dialog throws
        /// InvalidCastException.
        /// </summary>
        public MainWindow myMainWindow = (MainWindow)Application.Current.MainWindow; // MainWindow ansprechen

        /// <summary>
        /// Holds the current step. The order is preparation, then createdevices and createdevicesrw
        /// (test install only), then installclient, installadmin and finally installadmin_ended.
        /// </summary>
        string InstallStatus = "preparation";

        /// <summary>
        /// Any value other than "testinstall" takes the production path. That path skips creating
        /// the two shares and passes no server name to the client installer.
        /// </summary>
        string gl_InstallType = "";  // "testinstall" oder "prodinstall"

        public InstallProgressDlgBox(string InstallType)
        {
            InitializeComponent();

            this.Owner = Application.Current.MainWindow;
            gl_InstallType = InstallType;

            myMainWindow.logg("============================================");
            myMainWindow.logg("Starting USBSecure Installation (" + InstallType + ")...");

            this.Title = myMainWindow.GetLanguageString("Einzelplatz-Installation");
            LabelText.Content = myMainWindow.GetLanguageString("Installation wird durchgeführt...");
            LabelAction.Content = myMainWindow.GetLanguageString("Installation wird vorbereitet...");
            TextboxHint.Text = myMainWindow.GetLanguageString("Es wird empfohlen, die Installation vollständig laufen zu lassen. Sie haben danach die Möglichkeit, USBSecure über die Schaltfläche 'Alles deinstallieren' wieder zu entfernen.");

            // Schritte nicht im Konstruktor: gl_SingleInstallType wird erst nach dem Konstruktor gesetzt
            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // The first tick fires one second after Start, so the window is already shown before
            // any step runs. After that the steps follow one per second.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();

        }

        // Jeder Tick führt den angezeigten Schritt aus und zeigt danach den nächsten an
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // This is the same folder that ShareDlgBox offers for the shares. It is rebuilt from
            // the ProgramFiles environment variable on every tick.
            string SharesDir = Environment.GetEnvironmentVariable("ProgramFiles") + @"\USBSecureShares";

            if (this.InstallStatus == "preparation")
            {
                ProgressBarInstallation.Value = 5;
                if (gl_InstallType == "testinstall")
                {
                    LabelAction.Content = myMainWindow.GetLanguageString("Devices$ wird erstellt...");
                    this.InstallStatus = "createdevices";
                }
                else
                {
                    LabelAction.Content = myMainWindow.GetLanguageString("Client-Software wird installiert...");
                    this.InstallStatus = "installclient";
                }
            }
            else if (this.InstallStatus == "createdevices")
            {
                // Only a test install reaches this state; the shares are created on this computer.
                myMainWindow.FreigabeDevicesErstellen(SharesDir + @"\devices");
                ProgressBarInstallation.Value = 20;
                LabelAction.Content = myMainWindow.GetLanguageString("DevicesRW$ wird erstellt...");
                this.InstallStatus = "createdevicesrw";
            }
            else if (this.InstallStatus == "createdevicesrw")
            {
                myMainWindow.FreigabeDevicesRWErstellen(SharesDir + @"\devicesRW");
                ProgressBarInstallation.Value = 35;
                LabelAction.Content = myMainWindow.GetLanguageString("Client-Software wird installiert...");
                this.InstallStatus = "installclient";
            }
            else if (this.InstallStatus == "installclient")
            {
                // zuerst weiter: die MessageBox unten lässt den Timer weiterlaufen
                ProgressBarInstallation.Value = 60;
                LabelAction.Content = myMainWindow.GetLanguageString("USBSecure Admin wird installiert...");
                this.InstallStatus = "installadmin";
                if (File.Exists(myMainWindow.owndir + @"\Client\USBSecure.msi") == true)
                {
                    string meldungen = " /qn";  // q = quiet, n = kein Dialog-im-Dialog
                    string servernameParameter = "";
                    if (gl_InstallType == "testinstall")
                    {
                        // Only a test install names a server for the client, and it names this
                        // computer itself.
                        servernameParameter = " USBSECURE_SERVERNAME=" + myMainWindow.own_hostname;
                    }
                    // Example: with owndir C:\Setup on a test install with hostname PC1, this
                    // gives /i "C:\Setup\Client\USBSecure.msi" /qn USBSECURE_SERVERNAME=PC1. The
                    // quotes keep a package path that contains spaces together as one argument.
                    string cmd_param = "/i \"" + myMainWindow.owndir + @"\Client\USBSecure.msi" + "\"" + meldungen + servernameParameter;
                    myMainWindow.logg("Installing client software on " + myMainWindow.own_hostname + " --> msiexec.exe " + cmd_param);
                    myMainWindow.StartProcessNoWindow("msiexec.exe", cmd_param, true);
                }
                else
                {
                    // A missing package is only logged and reported. InstallStatus has already
                    // moved on, so the next tick looks for the service, finds none, and skips the
                    // admin.
                    myMainWindow.logg("File 'USBSecure.msi' missing");
                    MessageBox.Show(myMainWindow.GetLanguageString("Datei 'USBSecure.msi' fehlt."));
                }
            }
            else if (this.InstallStatus == "installadmin")
            {
                // Installationsverzeichnis des Clients (ImagePath = "...\bin\USBSecure.exe")
                string MyPath = "";
                // Registry.GetValue returns null when either the service key or its ImagePath
                // value is absent. That case is treated as the client not being installed.
                object MyImagePath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\services\USBSecure", "ImagePath", null);
                if (MyImagePath != null)
                {
                    // Removes the quotes and the bin suffix. For example, a quoted C:\Program
                    // Files\USBSecure\bin\USBSecure.exe becomes C:\Program Files\USBSecure, the
                    // folder both tools are installed into.
                    MyPath = MyImagePath.ToString().Replace("\"", "").Replace(@"\bin\USBSecure.exe", "");
                    myMainWindow.logg("Installing USBSecure Admin in " + MyPath);
                    myMainWindow.InstallAdminGui(MyPath);
                    myMainWindow.InstallDeviceTool(MyPath);
                    // InstallSuccessDlgBox later starts USBSecure-Admin.exe from this path. On the
                    // null branch below, the field keeps whatever value it had before.
                    myMainWindow.gl_AdminIsInstalledInThisPath = MyPath;
                }
                else
                {
                    myMainWindow.logg("Client software not installed - USBSecure Admin not installed");
                }
                // The progress bar and state still advance when the admin was skipped.
                ProgressBarInstallation.Value = 90;
                LabelAction.Content = myMainWindow.GetLanguageString("Installation abschließen...");
                this.InstallStatus = "installadmin_ended";
            }
            else if (this.InstallStatus == "installadmin_ended")
            {
                ProgressBarInstallation.Value = 100;
                // Final state. The timer is the sender of this event and is stopped before the
                // window closes, so no later tick runs against a closed window.
                myMainWindow.logg("Installation finished");
                ((DispatcherTimer)sender).Stop();
                this.Close();
            }
        } // Ende Funktion dispatcherTimer_Tick

    }
} // Ende Klasse
