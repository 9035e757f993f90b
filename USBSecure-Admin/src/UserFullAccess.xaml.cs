/*
 * Displays a window owned by the application's main window, set in the constructor so it stays in
 * front of that window; its only handler closes it.
 */
using System.Windows;
using System.Windows.Controls;



namespace USBSecureAdmin
{
    /// <summary>
    /// Interaktionslogik für UserFullAccess.xaml
    /// </summary>
    public partial class UserFullAccess : Window
    {
        public MainWindow mainWindowRefUFA;

        public UserFullAccess()
        {
            this.InitializeComponent();
            this.Owner = System.Windows.Application.Current.MainWindow;
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
