/*
 * Shows a progress dialog that closes itself: a 250 ms dispatcher timer advances the bar by a
 * speed-dependent step on each tick and closes the window once the tick count passes max_counter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace USBSecureAdmin
{
    public partial class SaveDlgBox : Window
    {
        public int counter;
        public string speed = "slow";
        public int max_counter = 10;
        public int multiplikator=10;


        /// <summary>
        /// Unrecognized speeds keep 10 and 10. For fast, 5 and 20 mean that on the 6th tick (about
        /// 1.5 s) the bar is set to 120 and the dialog closes.
        /// </summary>
        public SaveDlgBox(string speed_arg)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow; // festlegen des eigenen Besitzers des Dialogs

            speed = speed_arg;
            if (speed == "fast")
            {
                max_counter = 5;
                multiplikator = 20;
            }
            if (speed == "slow")
            {
                max_counter = 15;
                multiplikator = 8;
            }
            if (speed == "veryslow")
            {
                max_counter = 25;
                multiplikator = 4;
            }
            if (speed == "veryveryslow")
            {
                max_counter = 35;
                multiplikator = 3;
            }

            DispatcherTimer dispatcherTimer = new DispatcherTimer();

            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
        dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 250);
          dispatcherTimer.Start();

        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The bar value is the tick count times the step, so a smaller step with more ticks
            // shows slower progress.
            counter++;
            ProgressBarSave.Value = counter * multiplikator;
            if (counter > max_counter)
            {
                ((DispatcherTimer)sender).Stop();
                Close();
            }
        }

    }
}
