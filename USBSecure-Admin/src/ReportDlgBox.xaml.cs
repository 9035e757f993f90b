/*
 * Builds a plain-text USB device report from the per-source device lists in the ExistingUsbDevices
 * folder under the main window's gl_DevicesRwPath. On OK the dialog first loads vendors.txt into
 * vendorAndProductsList. It then filters each .txt file's lines by the checked device categories,
 * appends names found by vid/pid, and groups the lines either by a name cut from the file name or
 * by device. Each run overwrites USBSecure_Report.txt in the local application data folder and
 * opens it in Notepad. GLS supplies English or German UI text from the main window's language
 * setting.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Linq;


namespace USBSecureAdmin
{


    public partial class ReportDlgBox : Window
    {
        public MainWindow mainWindowRef;
        /// <summary>
        /// Cast from the application's main window while the dialog object is built, before the
        /// constructor body runs, so a MainWindow must already be the main window; both the
        /// constructor and GLS read its fields.
        /// </summary>
        MainWindow myMainWindow   = (MainWindow)System.Windows.Application.Current.MainWindow;
        /// <summary>
        /// Folder of the per-source .txt device lists; set once in the constructor and enumerated
        /// by all three report methods.
        /// </summary>
        string     filesPath          = "";
        /// <summary>
        /// Output folder; USBSecure_Report.txt here is recreated and truncated by every report run.
        /// </summary>
        string     savingPath  = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        /// <summary>
        /// Scratch array shared by the report methods: each file's filtered lines land here and are
        /// then rewritten in place by the two name lookups.
        /// </summary>
        string[]   devices;
        /// <summary>
        /// Rows parsed from vendors.txt, rebuilt on each OK click and searched linearly for every
        /// device line.
        /// </summary>
        List<VendorAndProducts> vendorAndProductsList = new List<VendorAndProducts>();
        

        public ReportDlgBox()
        {
            InitializeComponent();

            
            // Owning the dialog keeps it above the main window.
            this.Owner = App.Current.MainWindow;
            this.Title = GLS("Report");
            LabelHeadline.Content                   = GLS("Report");
            CheckBoxMassStorage.Content             = GLS("USB mass storage (usbstor)");
            CheckBoxHubs.Content                    = GLS("USB hubs (usbhub, usbhub3, iusb3hub)");
            CheckBoxHid.Content                     = GLS("USB keyboards and mice (hidusb)");
            CheckBoxPrinter.Content                 = GLS("USB printer (usbprint)");
            CheckBoxScanner.Content                 = GLS("USB scanner (usbscan)");
            CheckBoxOthers.Content                  = GLS("other USB devices");
            GroupBoxEvaluation.Header               = GLS("Report");
            GroupBoxDevices.Header                  = GLS("Include devices");
            RadioButtonUser.Content                 = GLS("by user");
            RadioButtonComputer.Content             = GLS("by computer");
            RadioButtonUSB.Content                  = GLS("by USB device");
            TextBoxExplanation.Text                 = GLS("Create a report of your collected USB device data. Data for this report is expected in folder \\\\<Server>\\devicesRW$\\ExistingUsbDevices. You can collect the data by setting LocalDevicesCopy to a value not equal to 0 in configuration file USBSecure.ini.");
            ButtonCancel.Content                    = GLS("Cancel");
            LabelPathDesc.Content                   = GLS("Path of ExistingUsbDevices files:");
            // The label first shows the ExistingUsbDevices path. A devices path shorter than two
            // characters, or a blank config path, replaces it with a notice and disables OK. The
            // config check runs last, so its notice wins when both apply.
            LabelPath.Content                       = myMainWindow.gl_DevicesRwPath + "\\ExistingUsbDevices";
            if (myMainWindow.gl_DevicesRwPath.Length < 2)
            { 

                LabelPath.Content = GLS("<unknown>");
                ButtonOK.IsEnabled = false;
            }
            // Set even when OK was disabled above, since the report methods are reached only
            // through OK.
            filesPath = myMainWindow.gl_DevicesRwPath + "\\ExistingUsbDevices";
            if (myMainWindow.gl_CfgPath.Trim() == "")
            {
                LabelPath.Content = GLS("<No USBSecure server found>");
                ButtonOK.IsEnabled = false;
            }
        }







        /// <summary>
        /// Builds the vendor table first so that the chosen report's lookups can use it, then runs
        /// one report chosen by the checked radio button. With no radio button checked nothing is
        /// written, and the dialog closes afterward.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Cleared so that a repeated run does not append a second copy of vendors.txt.
            vendorAndProductsList.Clear();


            // If vendors.txt cannot be opened, this returns with an empty table and the report is
            // still built, only without names.
            ReadVendorAndProducts();

            if (RadioButtonUser.IsChecked == true)
            {
                SortByUser();
            }
            else if (RadioButtonComputer.IsChecked == true)
            {
                SortByComputer();
            }
            else if (RadioButtonUSB.IsChecked == true)
            {
                SortByUSB();
            }

            Close();
        }





        /// <summary>
        /// Lists each device line once, with every file-name label whose file contained it beneath
        /// it. Rows are one (device, label) pair per line found, sorted by device text so that
        /// equal devices are adjacent. Any exception, including one from a file name without '_',
        /// ends the whole report with one message box and no Notepad.
        /// </summary>
        private void SortByUSB()
        {


            try
            {
                List<USBandUsers> usbandUsers = new List<USBandUsers>();
                

                string curDevice;

                
                foreach (var file in Directory.EnumerateFiles(filesPath, "*.txt"))
                {
                    // The label is the file name up to its last underscore: PC01_alice.txt gives
                    // PC01, and PC01_alice_2.txt gives PC01_alice. A name without '_' makes
                    // Substring throw, which lands in the catch below.
                    string user = file.Substring(file.LastIndexOf('\\') + 1);
                    user = user.Substring(0, user.LastIndexOf('_'));


                    devices = ReadSpecificUSBDevices(file);



                    // Product names must be applied before the vendor-only pass, because that pass
                    // skips any line that already holds parentheses.
                    devices = GetVendorAndProductName(devices);



                    // Fallback pass that adds only the vendor name to lines the product pass could
                    // not match.
                    devices = GetVendorName(devices);




                    foreach (var d in devices)
                    {
                        // The brackets make the device a header line. The trailing \n in both
                        // fields becomes Environment.NewLine at write time. A line that appears
                        // twice in one file yields two rows with the same label.
                        usbandUsers.Add(new USBandUsers() { USBDevice = "[" + d + "]" + "\n", User = (user + "\n") });
                    }


                }
            

                // Sorting by device text puts all rows of one device next to each other, which the
                // header test in the write loop relies on.
                usbandUsers.Sort((USBandUsers m1, USBandUsers m2) => String.Compare(m1.USBDevice, m2.USBDevice));

                // FileMode.Create truncates an existing report, and FileShare.Read lets others
                // read it while it is open; the StreamWriter's using block disposes this stream.
                var fs       = File.Open(savingPath + "\\USBSecure_Report.txt", System.IO.FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                curDevice    = "";
                using (var sw = new StreamWriter(fs, Encoding.Default))
                {


                    foreach (var ug in usbandUsers)
                    {
                        // A new device gets a blank line and its bracketed header. Example: rows
                        // ([x],A), ([x],B), ([y],A) write a blank line, [x], A, B, a blank line,
                        // [y], A.
                        if (curDevice != ug.USBDevice)
                        {
                            sw.Write(Environment.NewLine);
                            sw.Write(ug.USBDevice.Replace("\n", Environment.NewLine));
                        }
                        sw.Write(ug.User.Replace("\n", Environment.NewLine));
                        curDevice = ug.USBDevice;
                    }




                }


                // Runs after the writer is disposed, so Notepad opens the flushed file.
                Process.Start("notepad.exe", savingPath + "\\USBSecure_Report.txt");
            }
            catch (Exception ex)
            {
                MessageBox.Show(GLS("Error while analyzing USB devices\n\n") + ex.Message);
            }
            
            
            
            
            
            
            
        }






        /// <summary>
        /// Groups device lines under the lower-cased file-name text before the first underscore.
        /// Files that share that prefix are merged into one entry through AddToReport, and the
        /// entries are written in sorted order.
        /// </summary>
        private void SortByComputer()
        {
      
                try
                {

                    string computerName = "";





                    List<string> reportList = new List<string>();



                    foreach (var file in Directory.EnumerateFiles(filesPath, "*.txt"))
                    {
                        // Example: PC01_alice.txt and pc01_bob.txt both give pc01 and feed one
                        // entry. A name without '_' gives the whole file name, extension included.
                        computerName = file.Substring(file.LastIndexOf('\\') + 1).Split('_')[0];
                        computerName = computerName.ToLower();


                        devices = ReadSpecificUSBDevices(file);



                        devices = GetVendorAndProductName(devices);



                        devices = GetVendorName(devices);


                        // Files with no matching lines add no entry, so no empty [name] header is
                        // written.
                        if (devices.Length == 0)
                        { 
                            continue;
                        }


                        // several files (users) of one computer: their devices go into the computer's one entry
                        AddToReport(reportList, computerName, devices);

                    }




                    // Every entry begins with the same two line breaks and '[', so the default
                    // sort orders the entries by the name after them.
                    reportList.Sort();

                    using (var sw = new StreamWriter(File.Open(savingPath + "\\USBSecure_Report.txt", System.IO.FileMode.Create, FileAccess.ReadWrite, FileShare.Read), Encoding.Default))
                    {




                        foreach (var s in reportList)
                        {
                            // Each entry already starts with two line breaks, which separate it
                            // from the entry before.
                            sw.Write(s.Replace("\n", Environment.NewLine));
                        }

                    

                    }


                    Process.Start("notepad.exe", savingPath + "\\USBSecure_Report.txt");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(GLS("Error while analyzing USB devices\n\n") + ex.Message);
                }










            }





        /// <summary>
        /// Same flow as SortByComputer, but keyed by the second '_'-separated part of the file
        /// name.
        /// </summary>
        private void SortByUser()
        {

            try
            {
                string                userName = "";





                
                List<string>         reportList = new List<string>();



                foreach (var file in Directory.EnumerateFiles(filesPath, "*.txt"))
                {
                    // Example: PC01_Alice.txt gives alice.txt, keeping the extension when the name
                    // has only one underscore, while PC01_Alice_2.txt gives alice. A name without
                    // '_' throws IndexOutOfRangeException, which ends the report in the catch.
                    userName = file.Substring(file.LastIndexOf('\\') + 1).Split('_')[1];
                    userName = userName.ToLower();

                    devices = ReadSpecificUSBDevices(file);


                    devices = GetVendorAndProductName(devices);



                    devices = GetVendorName(devices);


                    if (devices.Length == 0)
                    { 
                        continue;
                    }




                    AddToReport(reportList, userName, devices);


                }
            

                reportList.Sort();

                using (var sw = new StreamWriter(File.Open(savingPath + "\\USBSecure_Report.txt", System.IO.FileMode.Create, FileAccess.ReadWrite, FileShare.Read), Encoding.Default))
                {


                    foreach (var s in reportList)
                    {
                        sw.Write(s.Replace("\n", Environment.NewLine));
                    }



                }


                Process.Start("notepad.exe", savingPath + "\\USBSecure_Report.txt");
            }
            catch (Exception ex)
            {
                MessageBox.Show(GLS("Error while analyzing USB devices\n\n") + ex.Message);
            }
            
            
            
            
            
            
            
        }







        /// <summary>
        /// adds the devices to the report entry "[name]"; a new entry if there is none yet, else only the devices it does not list yet
        /// </summary>
        private void AddToReport(List<string> reportList, string name, string[] devices)
        {
            string header = "\n\n[" + name + "]\n";
            // Matching the full header, closing bracket and line break included, keeps the name
            // pc1 from matching the entry [pc10].
            int indexOfReport = reportList.FindIndex(x => x.StartsWith(header));

            if (indexOfReport > -1)
            {
                foreach (var d in devices)
                {
                    // Contains tests the whole entry text, so a device line that already occurs
                    // inside a listed line is treated as present and skipped.
                    if (!reportList[indexOfReport].Contains(d))
                    {
                        reportList[indexOfReport] += "\n" + d;
                    }
                }
            }
            else
            { 
                // A new entry keeps every line passed in this call, repeats included; duplicates
                // are dropped only when later files merge into the entry.
                reportList.Add(header + string.Join("\n", devices));
            }
        }

        /// <summary>
        /// Returns the file's lines that match the checked categories, tested case-insensitively by
        /// substring. The lines are grouped by category in the order hubs, keyboards and mice, mass
        /// storage, printer, scanner, others, not in file order. The file is read again for each
        /// checked box, and a line that matches two checked categories is returned twice.
        /// </summary>
        private string[] ReadSpecificUSBDevices(string file)
        {
            List<string>    selectedDevices = new List<string>();
            // Driver names that the "other USB devices" filter uses to exclude lines the named
            // categories cover.
            string      [] knownDevices   = { "usbhub", "usbhub3", "iusb3hub", "hidusb", "usbstor", "usbprint", "usbscan" };
            

            if (CheckBoxHubs.IsChecked == true)
            {
                selectedDevices.AddRange(File.ReadAllLines(file, System.Text.Encoding.Default).Where(l => (l.ToLower().Contains("usbhub") || l.ToLower().Contains("usbhub3") || l.ToLower().Contains("iusb3hub") )).ToArray());
            }

            if (CheckBoxHid.IsChecked == true)
            {
                selectedDevices.AddRange(File.ReadAllLines(file, System.Text.Encoding.Default).Where(l => l.ToLower().Contains("hidusb")               )            .ToArray());
            }

            if (CheckBoxMassStorage.IsChecked == true)
            {
                selectedDevices.AddRange(File.ReadAllLines(file, System.Text.Encoding.Default).Where(l => l.ToLower().Contains("usbstor")              )            .ToArray());
            }

            if (CheckBoxPrinter.IsChecked == true)
            {
                selectedDevices.AddRange(File.ReadAllLines(file, System.Text.Encoding.Default).Where(l => l.ToLower().Contains("usbprint")             )            .ToArray());
            }

            if (CheckBoxScanner.IsChecked == true)
            {
                selectedDevices.AddRange(File.ReadAllLines(file, System.Text.Encoding.Default).Where(l => l.ToLower().Contains("usbscan")              )            .ToArray());
            }

            if (CheckBoxOthers.IsChecked == true)
            {
                // Only this filter drops empty lines and lines starting with '#'. It keeps every
                // other line that contains none of the known driver names.
                selectedDevices.AddRange(File.ReadAllLines(file, System.Text.Encoding.Default).Where(l => (l != "" && !l.StartsWith("#") && !knownDevices.Any(l.ToLower().Contains))).ToArray());
            }


            return selectedDevices.ToArray();
        }







        /// <summary>
        /// Parses vendors.txt into vendorAndProductsList. Vendor lines start in the first column,
        /// and product lines are tab-indented beneath their vendor.
        /// </summary>
        private void ReadVendorAndProducts()
        {
            string nextLine;
            string folder                       = AppDomain.CurrentDomain.BaseDirectory;
            string vendorsFile                  = "";
            // Later checks override earlier ones, so a copy beside the running program wins over
            // the Program Files (x86) copy, which in turn wins over the Program Files copy.
            if (System.IO.File.Exists(@"C:\Program Files\USBSecure\bin\vendors.txt"))
            {
                vendorsFile = @"C:\Program Files\USBSecure\bin\vendors.txt";
            }
            if (System.IO.File.Exists(@"C:\Program Files (x86)\USBSecure\bin\vendors.txt"))
            {
                vendorsFile = @"C:\Program Files (x86)\USBSecure\bin\vendors.txt";
            }
            if (System.IO.File.Exists(folder + "\\vendors.txt"))
            {
                vendorsFile = folder + "\\vendors.txt";
            }
            StreamReader reader                 = null;

            try
            {
                // When none of the three files was found, opening throws here; the table stays
                // empty and the report runs without names.
                reader = new StreamReader(vendorsFile);
            }
            catch (Exception )
            {
                MessageBox.Show(GLS("File vendors.txt couldn't be found. Please check if the file exists in folder\n\n"));
                return;
            }

            if (reader == null)
            {
                return;
            }



            // Declared outside the loop so that each product line inherits the ID and name of the
            // last vendor line read.
            string vendor = "";
            string vendorId = "";




            while ((nextLine = reader.ReadLine()) != null)
            {
                if (nextLine.StartsWith("#") || nextLine == "")
                { 
                    continue;
                }


                string product = "";
                string productId = "";




                // A line shorter than four characters, or a line without a space, throws in
                // Substring. That line is skipped with a message box and reading goes on, so a bad
                // file can raise one box per bad line.
                try
                {

                    if (!nextLine.StartsWith("\t"))
                    {
                        // Example: "12ab  Sample Vendor" gives VendorID 12ab and Vendor "Sample
                        // Vendor", the name being everything after the first space, trimmed.
                        vendorId = nextLine.Substring(0, 4);
                        vendor = nextLine.Substring(nextLine.IndexOf(' ')).Trim(new char[] { ' ', '\r', '\t' });

                    }
                    else
                    {
                        // Example: a tab followed by "0001  Sample Product" gives ProductID 0001
                        // and Product "Sample Product" under the current vendor.
                        nextLine = nextLine.Trim(new char[] { '\t' });
                        productId = nextLine.Substring(0, 4);
                        product = nextLine.Substring(nextLine.IndexOf(' ')).Trim(new char[] { ' ', '\r', '\t' });
                    }

                    // Vendor lines are stored too, with empty product fields; GetVendorName finds
                    // vendors only through those rows.
                    vendorAndProductsList.Add(new VendorAndProducts() { VendorID = vendorId, Vendor = vendor, ProductID = productId, Product = product });

                }
                catch(Exception )
                {
                    MessageBox.Show(GLS("Error on reading USB vendors"));
                }
            }
            reader.Close();
        }





        /// <summary>
        /// Appends " (vendor | product)" to each line whose ids match a product row, editing the
        /// given array in place and returning that same array.
        /// </summary>
        private string[] GetVendorAndProductName(string[] USBDevices)
        {
            try
            {

                for (int i = 0; i < USBDevices.Count(); i++)
                {
                    // The guard lowercases the line, but IndexOf below is case-sensitive. Only
                    // lines with lowercase vid_ and pid_ are resolved; the rest pass the guard and
                    // stay unchanged.
                    if (USBDevices[i].ToLower().Contains("vid") && USBDevices[i].ToLower().Contains("pid"))
                    {
                        var vendorIndex = USBDevices[i].IndexOf("vid_");
                        var productIndex = USBDevices[i].IndexOf("pid_");

                        if (productIndex > -1 && vendorIndex > -1)
                        {
                            // The four characters after each marker are the ids:
                            // usb\vid_12ab&pid_0001\... gives 12ab and 0001. The comparison with
                            // vendors.txt is exact, so letter case must match.
                            string vendorId = USBDevices[i].Substring(vendorIndex + 4, 4);
                            string productId = USBDevices[i].Substring(productIndex + 4, 4);



                            foreach (var v in vendorAndProductsList)
                            {

                                // The first matching row wins. Vendor-only rows never match here,
                                // because their ProductID is empty while productId always has four
                                // characters.
                                if (vendorId == v.VendorID && productId == v.ProductID)
                                {

                                    USBDevices[i] = USBDevices[i] + " (" + v.Vendor + " | " + v.Product + ")";
                                    break;

                                }




                            }








                        }

                    }



                }
            }
            catch (Exception )
            {
                // Reached when fewer than four characters follow a marker; lines before it in the
                // array have already been changed, and the array is returned as it stands.
                MessageBox.Show(GLS("Error comparing USB vendors"));
                return USBDevices;
            }
            return USBDevices;

        }





        
        /// <summary>
        /// Second pass for lines the product pass left alone: appends " (vendor)" taken from the
        /// vendor row, whose ProductID is empty.
        /// </summary>
        private string[] GetVendorName(string[] USBDevices)
        {
            try
            {
                for (int i = 0; i < USBDevices.Count(); i++)
                {
                    if (USBDevices[i].ToLower().Contains("vid") && USBDevices[i].ToLower().Contains("pid"))
                    {
                        var vendorIndex = USBDevices[i].IndexOf("vid_");
                        var productIndex = USBDevices[i].IndexOf("pid_");



                        if (productIndex > -1 && vendorIndex > -1)
                        {
                            string vendorId = USBDevices[i].Substring(vendorIndex + 4, 4);
                            string productId = USBDevices[i].Substring(productIndex + 4, 4);





                            foreach (var v in vendorAndProductsList)
                            {


                                // The parenthesis tests skip lines already resolved by the product
                                // pass, and also any raw line that itself contains '(' or ')'.
                                if (vendorId == v.VendorID && v.ProductID == "" && (!USBDevices[i].Contains("(")) && (!USBDevices[i].Contains(")")))
                                {


                                    USBDevices[i] = USBDevices[i] + " (" + v.Vendor + ")";
                                    break;

                                }




                            }








                        }
                    }



                }
            }
            catch (Exception )
            {
                MessageBox.Show(GLS("Error comparing USB vendors"));
                return USBDevices;
            }
            return USBDevices;




        }



        /////////////////////////////////////////
        // GLS-Function: Translate strings
        // And: Variables are not translateable!
        /////////////////////////////////////////

        public string GLS(string ToTranslate)
        {
            // Keys with no German entry fall through and come back unchanged.
            string TranslatedString = ToTranslate;



            // Any language value other than "english" selects the German texts below.
            if (myMainWindow.USBSecure_Language == "english")
            {
                return ToTranslate;
            }



            
            // Keys must equal the English text passed by the callers exactly. A caller's text
            // changed without changing its key here stays untranslated.
            if (ToTranslate == "Report")
            {
                TranslatedString = "Auswertung";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "by user")
            {
                TranslatedString = "nach Benutzer";



                return TranslatedString;
            }
            
            

            if (ToTranslate == "by computer")
            {
                TranslatedString = "nach Computer";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "by USB device")
            {
                TranslatedString = "nach USB-Gerät";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "USB mass storage (usbstor)")
            {
                TranslatedString = "USB-Massenspeicher (usbstor)";



                return TranslatedString;
            }
            
            
            
            if (ToTranslate == "USB hubs (usbhub, usbhub3, iusb3hub)")
            {
                TranslatedString = "USB-Hubs (usbhub, usbhub3, iusb3hub)";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "USB keyboards and mice (hidusb)")
            {
                TranslatedString = "USB-Tastaturen und -Mäuse (hidusb)";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "USB printer (usbprint)")
            {
                TranslatedString = "USB-Drucker (usbprint)";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "USB scanner (usbscan)")
            {
                TranslatedString = "USB-Scanner (usbscan)";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "other USB devices")
            {
                TranslatedString = "andere USB-Geräte";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "Error on reading USB vendors")
            {
                TranslatedString = "Fehler beim Lesen der USB-Gerätehersteller";



                return TranslatedString;
            }

            if (ToTranslate == "File vendors.txt couldn't be found. Please check if the file exists in folder\n\n")
            {
                TranslatedString = "Datei vendors.txt konnte nicht gefunden werden. Bitte überprüfen Sie, ob die Datei im Ordner\n\n";



                return TranslatedString;
            }

            if (ToTranslate == "\n\nReport will be created without vendor resolution.")
            {
                TranslatedString = "\n\nvorhanden ist. Die Auswertung wird ohne Herstellerauflösung erstellt.";



                return TranslatedString;
            }

            if (ToTranslate == "Error comparing USB vendors")
            {
                TranslatedString = "Fehler beim Vergleichen der USB-Gerätehersteller";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "Include devices")
            {
                TranslatedString = "Folgende Geräte einschließen";



                return TranslatedString;
            }
            
            
            // This key must stay identical to the explanation text set in the constructor, escaped
            // backslashes included.
            if (ToTranslate == "Create a report of your collected USB device data. Data for this report is expected in folder \\\\<Server>\\devicesRW$\\ExistingUsbDevices. You can collect the data by setting LocalDevicesCopy to a value not equal to 0 in configuration file USBSecure.ini.")
            {
                TranslatedString = "Erstellen Sie eine Auswertung Ihrer ermittelten USB-Gerätedaten. Die Daten werden im Verzeichnis \\\\<Server>\\devicesRW$\\ExistingUsbDevices erwartet. Sie können die Daten ermitteln, indem Sie in der Datei USBSecure.ini den Parameter LocalDevicesCopy auf einen Wert ungleich 0 setzen.";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "Cancel")
            {
                TranslatedString = "Cancel";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "<No USBSecure server found>")
            {
                TranslatedString = "<keinen USBSecure-Server gefunden>";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "Path of ExistingUsbDevices files:")
            {
                TranslatedString = "Pfad der ExistingUsbDevices-Dateien:";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "Error while analyzing USB devices\n\n")
            {
                TranslatedString = "Fehler bei der Auswertung der USB-Geräte\n\n";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "<unknown>")
            {
                TranslatedString = "<unbekannt>";



                return TranslatedString;
            }
            
            
            if (ToTranslate == "")
            {
                TranslatedString = "";



                return TranslatedString;
            }



            return TranslatedString;
        }







        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }






        /// <summary>
        /// One row of the by-device report: the bracketed device text and the file-name label, each
        /// ending in \n for the writer to convert.
        /// </summary>
        private class USBandUsers
        {
            public string USBDevice
            {
                get;
                set;
            }

            public string User
            {
                get;
                set;
            }

            public USBandUsers()
            {
            }
        }
        
        
        /// <summary>
        /// One parsed vendors.txt line; product rows repeat their vendor's ID and name, so a lookup
        /// needs only a single row.
        /// </summary>
        private class VendorAndProducts
        {
            public string VendorID
            {
                get;
                set;
            }

            public string Vendor
            {
                get;
                set;
            }

            public string ProductID
            {
                get;
                set;
            }

            public string Product
            {
                get;
                set;
            }

            public VendorAndProducts()
            {
            }
        }
    }
}
