using System.Windows;
using System.Windows.Controls;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for StartDlgBox.xaml
    /// </summary>
    public partial class StartDlgBox : Window
    {
        public StartDlgBox()
        {
            InitializeComponent();
            // Owned by the main window, so it stays in front of it.
            this.Owner = Application.Current.MainWindow;
        }

    } // Ende Klasse
}
