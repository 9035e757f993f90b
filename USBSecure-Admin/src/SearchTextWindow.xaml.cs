using System;
using System.Windows;
using System.Windows.Controls;

namespace USBSecureAdmin
{
    /// <summary>
    /// Interaktionslogik für SearchTextWindow.xaml
    /// </summary>
    public partial class SearchTextWindow : Window
    {
        public MainWindow mainWindowRef = (MainWindow)Application.Current.MainWindow;
        /// <summary>
        /// true: the next search starts at the cursor position of the editor (textBoxAusgabeCursorStartPos), reset by the main window when the user clicks into the editor
        /// </summary>
        public static bool firstTime = true;
        /// <summary>
        /// index inside the editor where the next search starts
        /// </summary>
        public static int newStartIndx = 0;

        public SearchTextWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;

            Title = GLS("Search / Replace");
            LabelSearchText.Content = GLS("Find:");
            LabelReplaceText.Content = GLS("Replace with:");
            ButtonFindNext.Content = GLS("Find next");
            ButtonReplace.Content = GLS("Replace");
            ButtonClose.Content = GLS("Close");

            // Prefills the text of the previous search, which FindNext stores back in the main
            // window.
            TextBoxSearchText.Text = mainWindowRef.textBoxSearchText;
            TextBoxSearchText.SelectAll();
            TextBoxSearchText.Focus();
        }

        private void ButtonFindNext_Click(object sender, RoutedEventArgs e)
        {
            FindNext();
        }

        private void ButtonReplace_Click(object sender, RoutedEventArgs e)
        {
            TextBox ausgabe = mainWindowRef.TextBoxAusgabe;
            if (ausgabe.IsReadOnly)
            {
                return;
            }

            // ersetzen, wenn der gesuchte Text gerade markiert ist, sonst erst suchen
            if (ausgabe.SelectionLength > 0 && String.Equals(ausgabe.SelectedText, TextBoxSearchText.Text, StringComparison.OrdinalIgnoreCase))
            {
                int start = ausgabe.SelectionStart;
                ausgabe.SelectedText = TextBoxReplaceText.Text;
                // The next search starts after the inserted text, so a replacement that contains
                // the search text is not found again. For example, replacing "a" with "aa" at 5
                // continues at 7.
                newStartIndx = start + TextBoxReplaceText.Text.Length;
                mainWindowRef.gl_TextHasChanged = true;
                mainWindowRef.SwitchSaveImageToGreen();
            }
            FindNext();
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// selects the next occurrence of the search text inside the editor and scrolls it into view
        /// </summary>
        private void FindNext()
        {
            string suchtext = TextBoxSearchText.Text;
            if (suchtext == "")
            {
                return;
            }
            mainWindowRef.textBoxSearchText = suchtext;

            TextBox ausgabe = mainWindowRef.TextBoxAusgabe;
            if (firstTime)
            {
                newStartIndx = mainWindowRef.textBoxAusgabeCursorStartPos;
                firstTime = false;
            }
            // The editor text may have shrunk since the last search; IndexOf throws when the start
            // index is beyond the length.
            if (newStartIndx > ausgabe.Text.Length)
            {
                newStartIndx = ausgabe.Text.Length;
            }

            int index = ausgabe.Text.IndexOf(suchtext, newStartIndx, StringComparison.OrdinalIgnoreCase);
            if (index < 0)
            {
                newStartIndx = 0; // nächste Suche beginnt wieder am Anfang
                MessageBox.Show(GLS("Text not found: ") + suchtext);
                return;
            }

            ausgabe.Select(index, suchtext.Length);
            ausgabe.ScrollToLine(ausgabe.GetLineIndexFromCharacterIndex(index));
            // Advances by one, not by the match length, so overlapping matches are found: "aa" in
            // "aaa" gives 0, then 1.
            newStartIndx = index + 1;
        }

        public string GLS(string ToTranslate)
        {
            return mainWindowRef.GLS(ToTranslate);
        }
    }
}
