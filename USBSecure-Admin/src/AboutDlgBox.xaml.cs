/*
 * Modal About dialog owned by the main window: clicking its link text opens a vendor page in the
 * default browser, the pointer becomes a hand over that text, and the button closes the dialog.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace USBSecureAdmin
{
    /// <summary>
    /// Interaktionslogik für AboutDlgBox.xaml
    /// </summary>
    public partial class AboutDlgBox : Window
    {
        public AboutDlgBox()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void TextBlockMoreTools_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the exact string "german" selects the German page; any other language value
            // gets the international one.
            if (((MainWindow)Application.Current.MainWindow).USBSecure_Language == "german")
            {
                Process.Start("http://de.product-vendor.example");
            }
            else
            {
                Process.Start("http://www.product-vendor.example");
            }
        }

        private void TextBlockMoreTools_MouseEnter(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void TextBlockMoreTools_MouseLeave(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
