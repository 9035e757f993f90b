/*
 * Runs the uninstall as a timed sequence inside a progress window. The constructor logs the start,
 * stops the USBSecure service and re-enables USB devices with whichever endis tool is found. A
 * one-second DispatcherTimer then moves UninstallStatus forward one step per tick. On tick 2 the
 * admin processes are killed, the desktop shortcut is removed and the MSI is uninstalled. The next
 * ticks delete the shares and their folders and then set the bar to 99 %, and on tick 5 the timer
 * stops and the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Threading;  // for DispatcherTimer class

using System.IO;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for UninstallProgressDlgBox.xaml
    /// </summary>
    public partial class UninstallProgressDlgBox : Window
    {
        public MainWindow myMainWindow = (MainWindow)Application.Current.MainWindow; // MainWindow ansprechen

        /// <summary>
        /// The states, in order, are preparation, uninstallclientsoftware_ended,
        /// uninstalladminsoftware_ended and deletefolders_ended. Only the tick where gl_counter is
        /// 2 leaves preparation, and each later state is entered on the tick after.
        /// </summary>
        string UninstallStatus = "preparation";

        /// <summary>
        /// Ticks handled so far. It is incremented first, so the first tick sees 1.
        /// </summary>
        int gl_counter = 0;

        public UninstallProgressDlgBox()
        {
            InitializeComponent();

            this.Owner = Application.Current.MainWindow;

            myMainWindow.logg("============================================");
            myMainWindow.logg("Starting USBSecure Uninstall...");

            // This runs before the devices are re-enabled below. The service warning dialog states
            // that disabled devices can be switched back on once the service has ended.
            myMainWindow.StartProcessNoWindow("net.exe", "stop USBSecure", true);
            myMainWindow.logg("Stopping USBSecure service --> net.exe stop USBSecure");
            myMainWindow.logg("Enabling all USB devices");
            // The two checks are independent. Each endis tool that exists at its path is run, and
            // if neither exists no device is enabled here.
            if (File.Exists(@"C:\Program Files (x86)\USBSecure\bin\endis64.exe") == true)
            {
                myMainWindow.StartProcess("\"" + @"C:\Program Files (x86)\USBSecure\bin\endis64.exe" + "\"", @"enable usb\*", true);
            }
            if (File.Exists(@"C:\Program Files\USBSecure\bin\endis32.exe") == true)
            {
                myMainWindow.StartProcess("\"" + @"C:\Program Files\USBSecure\bin\endis32.exe" + "\"", @"enable usb\*", true);
            }

            LabelAction.Content = "";

            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();

        }
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            gl_counter++;

            // On tick 2 the block below overwrites this caption at once, so it is visible only
            // during tick 1.
            if (this.UninstallStatus == "preparation")
            {
                LabelAction.Content = myMainWindow.GetLanguageString("Client-Software wird deinstalliert...");
            }

            // On tick 1 gl_counter is 1 and the state is still preparation, so none of the else
            // branches match and only the caption above changes.
            if (gl_counter == 2)
            {
                LabelAction.Content = myMainWindow.GetLanguageString("USBSecure Admin wird deinstalliert...");
                ProgressBarInstallation.Value = 30;
                myMainWindow.StartProcessNoWindow("taskkill.exe", "/F /T /IM USBSecure-Admin.exe", true);
                myMainWindow.StartProcessNoWindow("taskkill.exe", "/F /T /IM DeviceTool.exe", true);

                string ref_public = Environment.GetEnvironmentVariable("PUBLIC");
                string shortcut = ref_public + @"\Desktop\USBSecure Administrator.lnk";
                // Errors while deleting the shortcut are ignored, so the uninstall goes on.
                try
                {
                    if (File.Exists(shortcut) == true)
                    {
                        File.Delete(shortcut);
                    }
                }
                catch (Exception)
                {
                }

                myMainWindow.logg("Removing USBSecure Admin");
                //deinstallation
                try
                {
                    // /x removes the package named by its path, and /qn runs msiexec without any
                    // user interface.
                    string meldungen = " /qn";  // q = quiet, n = kein Dialog-im-Dialog

                    string cmd_param = "/x \"" + myMainWindow.owndir + @"\Client\USBSecure.msi" + "\"" + meldungen;
                    myMainWindow.logg("Starting: msiexec.exe " + cmd_param);
                    myMainWindow.StartProcessNoWindow("msiexec.exe", cmd_param, true);
                }
                catch (Exception exc)
                {
                    // The state still advances after an error, so the shares and folders are
                    // removed on the next tick anyway.
                    MessageBox.Show(exc.Message);
                }
                this.UninstallStatus = "uninstallclientsoftware_ended";
            }

            else
            {
                if (this.UninstallStatus == "uninstallclientsoftware_ended")
                {
                    LabelAction.Content = myMainWindow.GetLanguageString("Verzeichnisse und Freigaben werden gelöscht...");
                    ProgressBarInstallation.Value = 60;

                    //FOLDER-LÖSCHEN
                    myMainWindow.StartProcessNoWindow("net.exe", "share Devices$ /d /yes", true);
                    myMainWindow.StartProcessNoWindow("net.exe", "share DevicesRW$ /d /yes", true);
                    // net share /d /yes removes each hidden share without a confirmation prompt.
                    // rd /S /Q deletes the share folder tree quietly in both the Program Files and
                    // Program Files (x86) locations, and cmd /c exits once the command ends.
                    myMainWindow.StartProcessNoWindow("cmd.exe", "/c rd /S /Q \"C:\\Program Files\\USBSecureShares\"", true);
                    myMainWindow.StartProcessNoWindow("cmd.exe", "/c rd /S /Q \"C:\\Program Files (x86)\\USBSecureShares\"", true);
                    myMainWindow.logg("Deleting shares and folders");

                    this.UninstallStatus = "uninstalladminsoftware_ended";
                }
                else
                {
                    if (this.UninstallStatus == "uninstalladminsoftware_ended")
                    {
                        LabelAction.Content = myMainWindow.GetLanguageString("Deinstallation wird abgeschlossen...");
                        // This step only moves the bar. The window closes one tick later.
                        ProgressBarInstallation.Value = 99;
                        this.UninstallStatus = "deletefolders_ended";
                    }
                    else
                    {
                        if (this.UninstallStatus == "deletefolders_ended")
                        {
                            ((DispatcherTimer)sender).Stop();
                            // The timer is stopped before closing, so the handler does not run
                            // again on a closed window.
                            this.Close();
                        }
                    }
                }
            }
        } // Ende Funktion dispatcherTimer_Tick

    }
} // Ende Klasse
