/*
 * Window owned by the main window. Its only handler, on the cancel button, closes it with
 * DialogResult false.
 */
using System.Windows;
using System.Windows.Controls;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for UninstallSuccessDlgBox.xaml
    /// </summary>
    public partial class UninstallSuccessDlgBox : Window
    {
        public UninstallSuccessDlgBox()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    
    } // Ende Klasse
}
