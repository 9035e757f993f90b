namespace USBSecureAdmin
{
    /// <summary>
    /// one row of the inventory list (ListViewObjects)
    /// </summary>
    public class Teilnehmer
    {
        /// <summary>
        /// Every column, including Date and Color, is held as plain text.
        /// </summary>
        public string Computer { get; set; }
        public string User { get; set; }
        public string IP { get; set; }
        public string Version { get; set; }
        public string Date { get; set; }
        public string Color { get; set; }
    }
}
