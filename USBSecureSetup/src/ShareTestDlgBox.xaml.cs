/*
 * Shows a window that checks, one step at a time, whether the hidden shares devices$ and
 * devicesRW$ on the given server can be reached and whether devicesRW$ accepts a file. The
 * constructor stores the server name, fills every caption through GetLanguageString and hides the
 * six result icons. A DispatcherTimer then runs the checks on fixed ticks, shows a tick or an
 * error icon for each check and counts failures in anzahl_fehler. On the last tick it stops the
 * timer, writes the outcome to the main window's log and colours the status line green or red.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Threading;  // for DispatcherTimer class
using System.IO;

namespace USBSecureSetup
{
    /// <summary>
    /// Interaction logic for ShareTestDlgBox.xaml
    /// </summary>
    public partial class ShareTestDlgBox : Window
    {
        /// <summary>
        /// Set in the field initializer, before the constructor body runs, so the application's
        /// main window must already be a MainWindow when this dialog is created, or the cast
        /// throws.
        /// </summary>
        public MainWindow myMainWindow = (MainWindow)Application.Current.MainWindow; // MainWindow ansprechen
        /// <summary>
        /// Number of timer ticks handled so far. The handler compares it before incrementing it, so
        /// the first tick sees 0.
        /// </summary>
        public int tickCounter = 0;
        /// <summary>
        /// Count of failed checks, from 0 to 3. It decides the text and colour of the final status
        /// line.
        /// </summary>
        public int anzahl_fehler = 0;

        /// <summary>
        /// Server name as passed in, without leading backslashes. The checks build paths of the
        /// form \\server\devices$ from it.
        /// </summary>
        public string gl_server = "";

        public ShareTestDlgBox(string server)
        {
            gl_server = server;

            InitializeComponent();

            this.Owner = Application.Current.MainWindow;

            this.Title = GetLanguageString("Freigaben testen");
            LabelHeadline1.Content = GetLanguageString("Testen der Freigaben");
            // Each label is built from two translated fragments around the raw server name, so
            // GetLanguageString needs entries for the fragments, not for the whole sentence. For
            // server srv in English this gives Share \\srv\devices$ available?
            LabelAccessible.Content = GetLanguageString("Freigabe \\\\") + gl_server + GetLanguageString("\\devices$ erreichbar?");
            LabelAccessibleRW.Content = GetLanguageString("Freigabe \\\\") + gl_server + GetLanguageString("\\devicesRW$ erreichbar?");
            LabelAccessibleRWWritable.Content = GetLanguageString("Freigabe \\\\") + gl_server + GetLanguageString("\\devicesRW$ beschreibbar?");
            ButtonZurueck.Content = GetLanguageString("Zurück");

            // All result icons start hidden. Each check later reveals exactly one icon of its
            // OK/Error pair.
            ImageOK1.Visibility = Visibility.Hidden;
            ImageError1.Visibility = Visibility.Hidden;
            ImageOK2.Visibility = Visibility.Hidden;
            ImageError2.Visibility = Visibility.Hidden;
            ImageOK3.Visibility = Visibility.Hidden;
            ImageError3.Visibility = Visibility.Hidden;

            // Schritte dürfen nicht im Konstruktor gemacht werden, weil sonst alle gleichzeitig kommen. Also Zeit nutzen, DAnn aktivieren und dauerhaft "laufen lasssen"
            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // At 800 ms per tick, the first check runs about 0.8 s after opening, the second and
            // third at ticks 2 and 3 (2.4 s and 3.2 s), and the summary at tick 5 (4.8 s). Ticks 1
            // and 4 only advance the counter and act as pauses.
            dispatcherTimer.Interval = new TimeSpan(0,0,0,0,800);
            dispatcherTimer.Start();

            // This text stays until tick 5 replaces it with the result.
            LabelStatus.Content = GetLanguageString("Test läuft...");

        } // Ende MainWindows-Funkt


        /// <summary>
        /// Runs on the UI thread and performs at most one step per tick, chosen by tickCounter.
        /// Every step condition is an exact equality, so each check runs once.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (this.tickCounter == 0)
            {
                if (ShareExists(this.gl_server))
                {
                    ImageOK1.Visibility = Visibility.Visible;
                }
                else
                {
                    ImageError1.Visibility = Visibility.Visible;
                    this.anzahl_fehler = this.anzahl_fehler + 1;
                }
            }

            if (this.tickCounter == 2)
            {
                if (ShareRWExists(this.gl_server))
                {
                    ImageOK2.Visibility = Visibility.Visible;
                }
                else
                {
                    ImageError2.Visibility = Visibility.Visible;
                    this.anzahl_fehler = this.anzahl_fehler + 1;
                }
            }

            if (this.tickCounter == 3)
            {
                // Targets the same devicesRW$ path that tick 2 checked. It runs even when that
                // check failed, and then adds a second error.
                if (FolderWriteable(@"\\" + this.gl_server + @"\devicesRW$"))
                {
                    ImageOK3.Visibility = Visibility.Visible;
                }
                else
                {
                    ImageError3.Visibility = Visibility.Visible;
                    this.anzahl_fehler = this.anzahl_fehler + 1;
                }
            }

            if (this.tickCounter == 5)
            {
                myMainWindow.logg("Testing shares on " + myMainWindow.own_hostname);
                ((DispatcherTimer)sender).Stop();
                if (this.anzahl_fehler == 0)
                {
                    LabelStatus.Content = GetLanguageString("Test beendet - alles OK");
                    LabelStatus.Foreground = Brushes.Green;
                    myMainWindow.logg("Test finished - everything OK");
                }
                else
                {
                    // The message is built from two translated fragments around the count. For
                    // example, two failures in English give Test finished with 2 error(s).
                    LabelStatus.Content = GetLanguageString("Test beendet mit ") + this.anzahl_fehler.ToString() + GetLanguageString(" Fehler(n)");
                    LabelStatus.Foreground = Brushes.Red;
                    myMainWindow.logg("Test finished with " + this.anzahl_fehler.ToString() + " Error(s)");
                }
            }

            this.tickCounter = this.tickCounter + 1;

        } // Ende Funktion TimeTick


        /// <summary>
        /// Returns true only when Directory.Exists sees \\server\devices$. A missing share, an
        /// unreachable host or denied access all give false.
        /// </summary>
        bool ShareExists(string server)
        {
            bool erg = false;

            if (Directory.Exists(@"\\" + server + @"\devices$") == true)
            {
                erg = true;
            }

            return erg;
        } // Ende Funktion ShareExists


        /// <summary>
        /// Same test as ShareExists, but for \\server\devicesRW$.
        /// </summary>
        bool ShareRWExists(string server)
        {
            bool erg = false;

            if (Directory.Exists(@"\\" + server + @"\devicesRW$") == true)
            {
                erg = true;
            }

            return erg;
        } // Ende Funktion ShareRWExists


        /// <summary>
        /// Proves write access by creating Testfile.txt in the folder (overwriting any file of that
        /// name), writing one line, closing the file and deleting it. Any exception along the way
        /// gives false, including a failed delete after a successful write.
        /// </summary>
        bool FolderWriteable(string testfolder)
        {
            bool erg = true;

            // Jetzt versuchen, ein Testfile zu schreiben
            try
            {
                StreamWriter wd;
                wd = new StreamWriter(testfolder + @"\Testfile.txt", false, Encoding.Default);
                wd.WriteLine("Test");
                wd.Close();
                File.Delete(testfolder + @"\Testfile.txt");
            }
            catch (Exception)
            {
                erg = false;
            }
            return erg;

        } // Ende Funktion FolderWriteable


        /// <summary>
        /// Returns the text unchanged when the main window's language is german. Otherwise it maps
        /// each German caption used by this dialog to English by exact comparison, so Zurück
        /// becomes Close. Any text without an entry comes back unchanged.
        /// </summary>
        public string GetLanguageString(string ToTranslate)
        {
            string erg = ToTranslate;

            if (myMainWindow.USBSecure_Language == "german")
            {
                return ToTranslate;
            }

            if (ToTranslate == "Testen der Freigaben")
            {
                erg = "Test the shares";
                return erg;
            }

            if (ToTranslate == "Test läuft...")
            {
                erg = "Test is running...";
                return erg;
            }

            if (ToTranslate == "Freigaben testen")
            {
                erg = "Test shares";
                return erg;
            }

            if (ToTranslate == "Freigabe \\\\")
            {
                erg = "Share \\\\";
                return erg;
            }

            if (ToTranslate == "\\devices$ erreichbar?")
            {
                erg = "\\devices$ available?";
                return erg;
            }

            if (ToTranslate == "\\devicesRW$ erreichbar?")
            {
                erg = "\\devicesRW$ available?";
                return erg;
            }

            if (ToTranslate == "\\devicesRW$ beschreibbar?")
            {
                erg = "\\devicesRW$ writeable?";
                return erg;
            }

            if (ToTranslate == "Zurück")
            {
                erg = "Close";
                return erg;
            }

            if (ToTranslate == "Test beendet - alles OK")
            {
                erg = "Test finished - everything OK";
                return erg;
            }

            if (ToTranslate == "Test beendet mit ")
            {
                erg = "Test finished with ";
                return erg;
            }

            if (ToTranslate == " Fehler(n)")
            {
                erg = " error(s)";
                return erg;
            }

            return erg;

        } // Ende Funktion GetlanguageString

    } // Ende Klasse
}
