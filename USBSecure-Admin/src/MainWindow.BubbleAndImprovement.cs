/*
 * Event handlers for the main window: clicking the second help bubble moves on to the third, and
 * the improvement menu item opens a web page picked by the current language setting.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace USBSecureAdmin
{
    public partial class MainWindow : Window
    {
        // Handle click on tooltip2 to show tooltip3
        private void TextBlockBubble2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowBubble3();
        }

        // Handle menu click for improvements
        private void MenuItemImprovement_Click(object sender, RoutedEventArgs e)
        {
            // The string comparison is exact and case-sensitive, so only "german" picks the German
            // page; any other value, including null, falls through to the English one.
            if (USBSecure_Language == "german")
            {
                Process.Start("https://www.vendor.example/usbsecure-verbesserung");
                // Returning here stops the English page from also opening.
                return;
            }
            Process.Start("https://www.vendor-software.example/usbsecure-improvement");

        }
    }
}
