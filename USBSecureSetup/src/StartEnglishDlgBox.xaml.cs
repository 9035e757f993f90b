using System.Windows;
using System.Windows.Controls;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for StartEnglishDlgBox.xaml
    /// </summary>
    public partial class StartEnglishDlgBox : Window
    {
        public StartEnglishDlgBox()
        {
            InitializeComponent();
            // Owned by the main window, so it stays in front of it.
            this.Owner = Application.Current.MainWindow;
        }


    } // Ende Klasse
}
