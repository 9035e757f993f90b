/*
 * Dialog whose only code loads its layout and makes the main window its owner.
 */
using System.Windows;

namespace USBSecureAdmin
{
    /// <summary>
    /// Interaktionslogik für ClientPropertiesDlgBox.xaml
    /// </summary>
    public partial class ClientPropertiesDlgBox : Window
    {
        public ClientPropertiesDlgBox()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }
    }
}
