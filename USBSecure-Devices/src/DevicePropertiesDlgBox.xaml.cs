/*
 * A dialog owned by the application's main window; its copy button passes the ID text box contents
 * to that window's clipboard helper and tints the box green, leaving the dialog open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace USBSecure_Devices
{
/// <summary>
/// Interaction logic for DevicePropertiesDlgBox.xaml
/// </summary>
public partial class DevicePropertiesDlgBox : Window
{
    public MainWindow myMainWindow = (MainWindow)Application.Current.MainWindow;

    public DevicePropertiesDlgBox()
    {
        InitializeComponent();
        this.Owner = Application.Current.MainWindow;
    }

    private void ButtonCopy_Click(object sender, RoutedEventArgs e)
    {
        TextBoxID.Background = Brushes.LightGreen;
        myMainWindow.put_in_clipboard(TextBoxID.Text);
        // do not close this dialog box
    }
}
}
