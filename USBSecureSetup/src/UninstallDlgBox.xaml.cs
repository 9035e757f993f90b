/*
 * Yes/no dialog owned by the main window. OK returns true and Cancel returns false through
 * DialogResult.
 */
using System.Windows;
using System.Windows.Controls;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for UninstallDlgBox.xaml
    /// </summary>
    public partial class UninstallDlgBox : Window
    {
        public UninstallDlgBox()
        {
            InitializeComponent();
            // As the owned window, the dialog stays in front of the main window.
            this.Owner = Application.Current.MainWindow;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

    } // Ende Klasse
}
