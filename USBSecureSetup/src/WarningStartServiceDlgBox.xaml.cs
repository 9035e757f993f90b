/*
 * Asks for confirmation before the USBSecure service is started and warns that USB devices not
 * allowed by the configuration will be disabled. Every text is translated through the main
 * window's GetLanguageString. OK and Cancel close the dialog with DialogResult true or false.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for WarningStartServiceDlgBox.xaml
    /// </summary>
    public partial class WarningStartServiceDlgBox : Window
    {
        public MainWindow myMainWindow = (MainWindow)Application.Current.MainWindow; // MainWindow ansprechen

        public WarningStartServiceDlgBox()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;

            TextBoxWarning.Text = myMainWindow.GetLanguageString("Achtung: Beim Starten des USBSecure-Dienstes werden USB-Geräte, die laut Konfiguration nicht erlaubt sind, deaktiviert.");
            // Six line breaks, which leave five empty lines, separate the first paragraph from the
            // second. Two breaks separate the second paragraph from the third.
            TextBoxWarning.Text = TextBoxWarning.Text + Environment.NewLine + Environment.NewLine
                + Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine;
            TextBoxWarning.Text = TextBoxWarning.Text + myMainWindow.GetLanguageString("Ausgeschaltete Geräte lassen sich manuell jederzeit wieder über den Geräte-Manager einschalten, wenn der USBSecure-Dienst beendet ist.");
            TextBoxWarning.Text = TextBoxWarning.Text + Environment.NewLine + Environment.NewLine;
            TextBoxWarning.Text = TextBoxWarning.Text + myMainWindow.GetLanguageString("Kabelgebundene USB-Tastaturen und -Mäuse sind standardmäßig erlaubt.");

            // The note about a fingerprint scanner and the login password goes into the separate
            // box TextBoxWarningRed.
            TextBoxWarningRed.Text = myMainWindow.GetLanguageString("Dazu könnte auch ein Fingerabdruckscanner gehören, über den Ihre Anmeldung erfolgt. Bitte sorgen Sie dafür, dass Sie Ihr Anmeldekennwort kennen!");

            this.Title = myMainWindow.GetLanguageString("USBSecure-Dienst starten");
            // The window title and the OK button use the same caption.
            ButtonOK.Content = myMainWindow.GetLanguageString("USBSecure-Dienst starten");
            ButtonCancel.Content = myMainWindow.GetLanguageString("Abbrechen");

        } // Ende Funktion Konstruktor

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and makes ShowDialog
            // return this value, here true and in the cancel handler false.
            this.DialogResult = true;

        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;

        }


    }
}
