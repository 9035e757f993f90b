/*
 * Offers two actions: starting the USBSecure service through the main window and launching
 * USBSecure-Admin.exe. The constructor translates the button captions through the main window's
 * GetLanguageString.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using System.Diagnostics;
using System.IO;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for UniversalDlgBox.xaml
    /// </summary>
    public partial class UniversalDlgBox : Window
    {
        public MainWindow myMainWindow = (MainWindow)Application.Current.MainWindow; // MainWindow ansprechen

        public UniversalDlgBox()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            ButtonStartService.Content = myMainWindow.GetLanguageString("USBSecure-Dienst starten");
            ButtonRunAdminGui.Content = myMainWindow.GetLanguageString("USBSecure Administrator starten");
        } // Ende Funktion Konstruktor

        private void ButtonRunAdminGui_Click(object sender, RoutedEventArgs e)
        {
            // Path Programfiles ggf. von \" = "-Zeichen befreien
            string refPath = myMainWindow.gl_AdminIsInstalledInThisPath;
            // Strips at most one leading and one trailing double quote so the exe name can be
            // appended. For example, "C:\Program Files\USBSecure" becomes C:\Program
            // Files\USBSecure.
            if (refPath.StartsWith("\"") == true)
            {
                refPath = refPath.Substring(1);
            }
            if (refPath.EndsWith("\"") == true)
            {
                refPath = refPath.Substring(0,refPath.Length - 1);
            }

            try
            {
                // If the exe is not found at the stored path, the folder shown in
                // LabelAdminExePath is used instead, without an existence check. A failed start
                // ends in the catch below.
                if (File.Exists(refPath + @"\USBSecure-Admin.exe") == true)
                {
                    myMainWindow.logg("Running " + refPath);
                    System.Diagnostics.Process.Start(refPath + @"\USBSecure-Admin.exe", "");
                }
                else
                {
                    myMainWindow.logg("Running " + LabelAdminExePath.Content.ToString() + @"\USBSecure-Admin.exe");
                    System.Diagnostics.Process.Start(LabelAdminExePath.Content.ToString() + @"\USBSecure-Admin.exe", "");
                }
            }
            catch (Exception exp)
            {
                // The message shows the stored path with any quotes still in it, not the stripped
                // refPath.
                MessageBox.Show(exp.Message + "   " + myMainWindow.gl_AdminIsInstalledInThisPath + @"\USBSecure-Admin.exe");
            }
        }

        private void ButtonStartService_Click(object sender, RoutedEventArgs e)
        {
            // Hands the start entirely to the main window. This dialog asks for no confirmation
            // before doing so.
            myMainWindow.StartUsbSecureService();
        }
    }
} // Ende Klasse
