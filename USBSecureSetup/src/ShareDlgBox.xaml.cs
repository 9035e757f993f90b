/*
 * Collects the two share folders and the name of the computer that holds the shares. On OK it
 * creates both shares on this computer, then lets ShareTestDlgBox test them under the given
 * computer name. The constructor fills the folder boxes with the USBSecureShares folder under
 * Program Files, and the user may change them before pressing OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for ShareDlgBox.xaml
    /// </summary>
    public partial class ShareDlgBox : Window
    {
        public MainWindow myMainWindow = (MainWindow)Application.Current.MainWindow; // MainWindow ansprechen

        public ShareDlgBox()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;

            this.Title = myMainWindow.GetLanguageString("Schritt 1: Erstellen der zentralen Freigaben");
            TextboxExplain.Text = myMainWindow.GetLanguageString("Bitte tragen Sie den Namen des Computers ein, auf dem sich die Freigabe devices$ befindet.");
            ButtonCancel.Content = myMainWindow.GetLanguageString("Abbrechen");

            // Verzeichnisse der Freigaben auf diesem Computer (werden bei der Deinstallation entfernt)
            string SharesDir = Environment.GetEnvironmentVariable("ProgramFiles") + @"\USBSecureShares";
            TextBoxDevicesPath.Text = SharesDir + @"\devices";
            TextBoxDevicesRWPath.Text = SharesDir + @"\devicesRW";
        } // Ende Funktion Konstruktor

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Freigaben auf diesem Computer erstellen
            myMainWindow.FreigabeDevicesErstellen(TextBoxDevicesPath.Text);
            myMainWindow.FreigabeDevicesRWErstellen(TextBoxDevicesRWPath.Text);

            // Freigaben testen
            ShareTestDlgBox std = new ShareTestDlgBox(TextBoxComputer.Text);
            // The test dialog is modal, and its result is not read. This dialog therefore returns
            // true once the shares are created, whatever the test showed.
            std.ShowDialog();

            this.DialogResult = true;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

    } // Ende Klasse
}
