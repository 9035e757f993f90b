using System.Windows;

namespace USBSecureSetup
{
    /// <summary>
    /// App.xaml etkileşim mantığı
    /// </summary>
    public partial class App : Application
    {
    }
}
