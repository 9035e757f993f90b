/*
 * OK/Cancel dialog owned by the main window; each button sets DialogResult, which closes it and
 * returns that value from ShowDialog.
 */
using System.Windows;

namespace USBSecureAdmin
{
    /// <summary>
    /// Interaktionslogik für PcDlgBox.xaml
    /// </summary>
    public partial class PcDlgBox : Window
    {
        /// <summary>
        /// The cast runs at construction and throws if the main window is not a MainWindow.
        /// </summary>
        public MainWindow myMainWindow = (MainWindow)Application.Current.MainWindow;

        public PcDlgBox()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
