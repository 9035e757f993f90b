/*
 * Shown after a successful installation, this localized dialog offers the next actions: starting
 * the USBSecure service, launching the installed admin program, or leaving. Starting the service
 * is delegated to MainWindow. The admin program is looked for in the folder that
 * InstallProgressDlgBox stored in gl_AdminIsInstalledInThisPath.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Diagnostics;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for InstallSuccessDlgBox.xaml
    /// </summary>
    public partial class InstallSuccessDlgBox : Window
    {
        public MainWindow myMainWindow = (MainWindow)Application.Current.MainWindow; // MainWindow ansprechen

        public InstallSuccessDlgBox()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;

            this.Title = myMainWindow.GetLanguageString("Installation erfolgreich");
            TextBoxWelcome.Text = myMainWindow.GetLanguageString("Installation erfolgreich");
            TextboxExplain.Text = myMainWindow.GetLanguageString("Die Installation war erfolgreich. Sie haben jetzt den USBSecure-Client und die Admin-Software auf diesem Computer installiert.");
            LabelNext.Content = myMainWindow.GetLanguageString("Das könnten Sie als nächstes tun:");
            ButtonStartService.Content = myMainWindow.GetLanguageString("USBSecure-Dienst starten");
            TextboxStartService.Text = myMainWindow.GetLanguageString("Den USBSecure-Dienst starten und damit USBSecure einschalten.");
            ButtonRunAdminGui.Content = myMainWindow.GetLanguageString("USBSecure Administrator starten");
            TextboxRunAdminGui.Text = myMainWindow.GetLanguageString("Den USBSecure-Admin starten, um sich damit vertraut zu machen.");
            ButtonCancel.Content = myMainWindow.GetLanguageString("Beenden");
        } // Ende Funktion Konstruktor

        private void ButtonStartService_Click(object sender, RoutedEventArgs e)
        {
            // Neither action button closes the dialog, so the user can start the service and also
            // run the admin program.
            myMainWindow.StartUsbSecureService();
        }

        /// <summary>
        /// Builds &lt;folder&gt;\USBSecure-Admin.exe from the stored path. If the start fails, for
        /// example because no admin was installed there, the exception message and the full path
        /// are shown instead of ending the program.
        /// </summary>
        private void ButtonRunAdminGui_Click(object sender, RoutedEventArgs e)
        {
            // Path Programfiles ggf. von \" = "-Zeichen befreien
            string refPath = myMainWindow.gl_AdminIsInstalledInThisPath.Replace("\"", "");
            try
            {
                myMainWindow.logg("Running " + refPath + @"\USBSecure-Admin.exe");
                System.Diagnostics.Process.Start(refPath + @"\USBSecure-Admin.exe", "");
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message + "   " + refPath + @"\USBSecure-Admin.exe");
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and returns false
            // to the caller.
            this.DialogResult = false;
        }

    } // Ende Klasse
}
