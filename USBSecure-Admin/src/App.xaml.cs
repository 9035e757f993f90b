/*
 * App_Startup builds a MainWindow and shows it, ignoring the startup arguments passed in
 * StartupEventArgs.
 */
using System.Windows;

namespace USBSecureAdmin
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
        }
    }
}
