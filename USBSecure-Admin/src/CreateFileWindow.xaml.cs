/*
 * Lets the user type configuration text and writes it to usb.cfg in the current working directory
 * from ButtonUebernehmen_Click; ButtonAbbrechen_Click closes without writing.
 */
using System;
using System.Windows;
using System.IO;
using System.Text;

namespace USBSecureAdmin
{
    /// <summary>
    /// Interaction logic for CreateFileWindow.xaml
    /// </summary>
    public partial class CreateFileWindow : Window
    {

        public MainWindow mainWindowRef; 

        public CreateFileWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void ButtonAbbrechen_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonUebernehmen_Click(object sender, RoutedEventArgs e)
        {
            string strFilePath = "usb.cfg";
            string strFileContent = string.Empty;

            // FileMode.Create overwrites an existing usb.cfg rather than appending to it.
            StreamWriter stw = new StreamWriter(File.Open(strFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read), Encoding.Default);

            // Converting to "\n" first keeps Windows line ends from doubling: "a\r\nb\nc" becomes
            // "a\nb\nc", then "a\r\nb\r\nc" on Windows.
            strFileContent = (TextBoxcfgErstellen.Text).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);

            stw.Write(strFileContent);
            stw.Close();
        }
    }

}
