/*
 * Modal dialog owned by the main window. Its OK and Cancel buttons close it with DialogResult true
 * or false.
 */
using System.Windows;
using System.Windows.Controls;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for SingleInstallTypeDlgBox.xaml
    /// </summary>
    public partial class SingleInstallTypeDlgBox : Window
    {
        public SingleInstallTypeDlgBox()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
        }
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and makes ShowDialog
            // return this value.
            this.DialogResult = false;
        }
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

    } // Ende Klasse
}
