using System;
using System.Text;
using System.IO;
using System.Management;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

using System.Security.AccessControl;
using System.Security.Principal;
 
 
namespace lgDevicesQuery
{
    /// <summary>
    /// Lists all PnP devices through WMI. It either writes one line per device to a cache file and
    /// copies that file to the destination, or inserts the present USB device IDs into usb.cfg.
    /// </summary>
    class Program
    {
		static string gl_Architecture = "";
		static string gl_DestinationFile = "";
		static string gl_TemporaryFile = "";
        /// <summary>
        /// Fixed at 10000 slots. One more stored device throws IndexOutOfRangeException, which ends
        /// the run in the outer catch of WMI_QueryForDevices.
        /// </summary>
        public static string[] DevicesTxt = new string[10000];
        public static string gl_Language = "german";
        /// <summary>
        /// Holds the full executable path until Main cuts it back to the directory.
        /// </summary>
        public static string owndir = Assembly.GetEntryAssembly().Location;
		static string gl_Username = ""; 
        public static string own_hostname = "";
        public static string gl_mode = "CreateTextfile";
 
        public static List<string> ExistingUsbDevices = new List<string>();

        // ##################################
        // #### START
        // ##################################
        static void Main(string[] args)
        {
		   // The keyword is matched case-insensitively after trimming and switches to usb.cfg
		   // mode. Any other first argument is the destination file, and an optional second one is
		   // the user name.
		   if (args.Length > 0 && args[0] != null)
		   {  // first argument ###################
		   
			   if (args[0].ToLower().Trim() == "allowallexistingusbdevices")
			   {   gl_mode = "ModifyUsbCfg"; }
			   else
			   {
			   
					// First Arg = Destination file
					gl_DestinationFile = args[0];
					
					// Check if a seconde argument was passed
					if (args.Length > 1 && args[1] != null)
					{	// second argument 
						// Second Arg = Username
						gl_Username = args[1];
					}
				}
		   }	
		   
           own_hostname = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
		   

		   
			// Keeps everything before the last backslash, e.g. C:\X\bin\a.exe becomes C:\X\bin.
			int i = owndir.LastIndexOf(@"\");
			if (i > -1) { owndir = owndir.Substring(0, i); }
           
			// The user name becomes part of a file name, and < and > are not allowed in Windows
			// file names.
			gl_Username = gl_Username.Replace("<","");
            gl_Username = gl_Username.Replace(">","");

			// e.g. owndir C:\X\bin, host PC1, user u1 gives
			// C:\X\bin\..\cache\Devices---PC1---u1.txt.
			gl_TemporaryFile = owndir + @"\..\cache\Devices---" + own_hostname + "---" + gl_Username + ".txt";
		   
		   
           WMI_QueryForDevices();
        } // Main

        // ##################################
        // #### WMI_QueryForDevices
        // ##################################   
        static void WMI_QueryForDevices()
        {
            ExistingUsbDevices.Clear();

		   // This runs before the try block, so if USERDOMAIN is unset the NullReferenceException
		   // from ToLower is not caught here.
		   string userDomain = (System.Environment.GetEnvironmentVariable("USERDOMAIN")).ToLower();
		   string username = System.Environment.GetEnvironmentVariable("USERNAME");
           int zaehlerDevicesTxt = 0;
           string glOneDeviceLine = "";
 
           DateTime astart = System.DateTime.Now;
 
           string glDevicesTxtLine = "";
           StreamWriter textFileHandle = null;
		   
           try
           {
               ConnectionOptions opt = new ConnectionOptions();
               // Limits how long the WMI connection may take before it throws into the catch
               // below.
               opt.Timeout = TimeSpan.FromSeconds(20);
               opt.Impersonation = ImpersonationLevel.Impersonate;
 
               ManagementScope scope = new ManagementScope("\\\\.\\root\\cimv2", opt);
 
               scope.Connect();
               int gl_counter = 1;
               ObjectQuery q = new ObjectQuery("SELECT * FROM Win32_PnPEntity"); // Query must alsways be done to get the desired HardwareIDs and CompatibleIDs
               ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, q);
               ManagementObjectCollection moc = searcher.Get();
               // false truncates any earlier file. Encoding.Default is the system ANSI code page
               // on .NET Framework, matching the other files this class reads and writes.
               textFileHandle = new StreamWriter(gl_TemporaryFile, false, System.Text.Encoding.Default);
			   // The header uses the user name from the arguments, not USERNAME. In usb.cfg mode
			   // that name is empty, so the header is just the domain and a backslash.
			   textFileHandle.WriteLine(userDomain+"\\"+gl_Username);
               foreach (ManagementObject mo in moc)
               {
                   string glHardwareIDs = "";
				   
				   try {
					   if (mo["HardwareID"] != null)
					   {
					   // IDs are joined with five spaces and the trailing run is trimmed. A failed
					   // cast is swallowed and leaves the string empty.
					   foreach (var item in (string[])mo["HardwareID"])
					   {
						   glHardwareIDs = glHardwareIDs + item + "     ";
					   }
					   glHardwareIDs = glHardwareIDs.TrimEnd();
					   }
				   } catch (Exception) { }
					 
				   string glCompatibleIDs = "";
				   
				   try {
					   if (mo["CompatibleID"] != null)
					   {
					   foreach (var item in (string[])mo["CompatibleID"])
					   {
						   glCompatibleIDs = glCompatibleIDs + item + "     ";
					   }
					   glCompatibleIDs = glCompatibleIDs.TrimEnd();
					   }
				   } catch (Exception) { }
                   // With no ClassGuid, the GUID column is empty but the two-column shape is kept,
                   // e.g. "||Andere Geräte", so every line has the same field count.
                   string in_classguid = "||" + gls("Andere Geräte");
                   if (mo["ClassGuid"] != null){in_classguid = mo["ClassGuid"].ToString() + "||" + GetClassFriendlyName(mo["ClassGuid"].ToString());} 


			       // Thirteen fields, because in_classguid holds two. Null properties concatenate
			       // as empty text, so positions never shift.
			       glOneDeviceLine =  mo["ConfigManagerErrorCode"] + "||" 
			                                   + mo["DeviceID"] + "||" 
			                                   + mo["Name"] + "||" 
		                                       + mo["Caption"] + "||" 
		                                       + in_classguid + "||" 
		                                       + mo["PNPDeviceID"] + "||" 
                                               + mo["Manufacturer"] + "||" 
                                               + mo["Service"] + "||"
                                               + mo["Description"] + "||" 
                                               + glHardwareIDs + "||" 
                                               + glCompatibleIDs + "||" 
                                               + mo["Status"]; 
                    string in_deviceId = "";
                   if (mo["DeviceID"] != null){in_deviceId = mo["DeviceID"].ToString();} 
                   
                   // Case-insensitive match on the USB enumerator prefix. Each entry has the form
                   // "DeviceID   # Name / Manufacturer", which is the exact line ModifyUsbCfg
                   // inserts.
                   if (in_deviceId.ToLower().StartsWith("usb\\"))
                   {
                        ExistingUsbDevices.Add(in_deviceId + "   # " + mo["Name"] + " / " + mo["Manufacturer"]);
                   }
                   
                       // The cache file gets a shorter eight-field line: error code, device ID,
                       // name, class GUID, class name, manufacturer, service and status.
                       textFileHandle.Write(mo["ConfigManagerErrorCode"] + "||"
                                           + mo["DeviceID"] + "||"
                                           + mo["Name"] + "||"
                                           + in_classguid + "||"
                                           + mo["Manufacturer"] + "||"
                                           + mo["Service"] + "||"
                                           + mo["Status"] + 
                                             System.Environment.NewLine
                                             );
                    
                   glDevicesTxtLine = glOneDeviceLine;

				   // Each listed class GUID gets the next number of one shared counter, e.g. the
				   // first disk drive gets ||1 and a following network adapter ||2. A device whose
				   // GUID is not listed is stored without a number. The GUIDs are distinct, so at
				   // most one test matches per device.
				   if (mo["ClassGuid"] != null)
				   {
						// U S B    C O N T R O L L E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{36fc9e60-c465-11cf-8056-444553540000}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// N E T W O R K    A D A P T E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e972-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// P O R T A B L E   D E V I C E S
						if (mo["ClassGuid"].ToString().ToLower() == "{eec5ad98-8080-425f-922a-dabf3de3f69a}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// D I S K   D R I V E S  
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e967-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// C D - R O M   D R I V E S / D V D - R O M   D R I V E S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e965-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// B A T T E R I E S
						if (mo["ClassGuid"].ToString().ToLower() == "{72631e54-78a4-11d0-bcf7-00aa00b7b32a}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// P O R T S   (COM & LPT)
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e978-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S O U N D ,   V I D E O   A N D   G A M E   C O N T R O L L E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e96c-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// B I O M E T R I C
						if (mo["ClassGuid"].ToString().ToLower() == "{53d29ef7-377c-4d14-864b-eb3a85769359}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// B L U E T O O T H   D E V I C E S
						if (mo["ClassGuid"].ToString().ToLower() == "{e0cbf06c-cd8b-4647-bb8a-263b43f0f974}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// C O M P U T E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e966-e325-11ce-bfc1-08002be10318}")
						{
							// x64 is tested after x86, so it wins if a name contains both.
							if (mo["Name"].ToString().ToLower().Contains("x86")) { gl_Architecture = "x86"; }
							if (mo["Name"].ToString().ToLower().Contains("x64")) { gl_Architecture = "x64"; }
							glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1;
						}
						// H U M A N    I N T E R F A C E    D E V I C E S
						if (mo["ClassGuid"].ToString().ToLower() == "{745a17a0-74d3-11d0-b6fe-00a0c90f57da}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// G R A F I K K A R T E N
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e968-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// I D E   A T A / A T A P I   C O N T R O L L E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e96a-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// I E E E   1 3 9 4   H O S T   C O N T R O L L E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{6bdd1fc1-810f-11d0-bec7-08002be2092f}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// M I C E   &   O T H E R   P O I N T I N G   D E V I C E S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e96f-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// M O D E M S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e96d-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// M O N I T O R S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e96e-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// P R O C E S S O R S
						if (mo["ClassGuid"].ToString().ToLower() == "{50127dc3-0f36-415e-a6cc-4cb3be910b65}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S E N S O R S
						if (mo["ClassGuid"].ToString().ToLower() == "{5175d334-c371-4806-b3ba-71fd53c9258d}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S E C U R I T Y   D E V I C E S
						if (mo["ClassGuid"].ToString().ToLower() == "{d94ee5d8-d189-4994-83d2-f68d7d41b0e6}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// M E M O R Y   T E C H N O L O G Y   D R I V E R
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e970-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S Y S T E M   D E V I C E S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e97d-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// I M A G I N G    D E V I C E S
						if (mo["ClassGuid"].ToString().ToLower() == "{6bdd1fc6-810f-11d0-bec7-08002be2092f}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// F L O P P Y    D I S K    C O N T R O L L E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e969-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// F L O P P Y    D I S K    D R I V E S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e980-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// K E Y B O A R D S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e96b-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// P R I N T   Q U E U E S
						if (mo["ClassGuid"].ToString().ToLower() == "{1ed2bbf9-11f0-4084-b21f-ad83a8e6dcdc}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// P R I N T E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e979-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S O F T W A R E    D E V I C E S
						if (mo["ClassGuid"].ToString().ToLower() == "{62f9c741-b25a-46ce-b54c-9bccce08b6f2}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S T O R A G E   C O N T R O L L E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{4d36e97b-e325-11ce-bfc1-08002be10318}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// W S D    P R I N T    P R O V I D E R
						if (mo["ClassGuid"].ToString().ToLower() == "{c30ecea0-11ef-4ef9-b02e-6af81e6e65c0}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// A U D I O   I N P U T S   A N D   O U T P U T S
						if (mo["ClassGuid"].ToString().ToLower() == "{c166523c-fe0c-4a94-a586-f1a80cfbbf3e}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S T O R A G E    V O L U M E S
						if (mo["ClassGuid"].ToString().ToLower() == "{71a27cdd-812a-11d0-bec7-08002be2092f}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S M A R T C A R D    R E A D E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{50dd5230-ba8a-11d1-bf5d-0000f805f530}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// N O N-Plug and Play   D R I V E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{8ecc055d-047f-11d1-a537-0000f8753ed1}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S M A R T C A R D   F I L T E R
						if (mo["ClassGuid"].ToString().ToLower() == "{db4f6ddd-9c0e-45e4-9597-78dbbad0f412}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// F I R M W A R E
						if (mo["ClassGuid"].ToString().ToLower() == "{f2e7dd72-6468-4e36-b6f1-6488f42c1b52}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S D   H O S T   A D A P T E R S
						if (mo["ClassGuid"].ToString().ToLower() == "{a0a588a4-c46f-4b37-b7ea-c82fe89870c6}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// I N T E L (R)   D Y N A M I C   P L A T F O R M   A N D   T H E R M A L   F R A M E W O R K   M A N A G E R
						if (mo["ClassGuid"].ToString().ToLower() == "{c3077fcd-9c3c-482f-9317-460712f23efd}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// C A M E R A S
						if (mo["ClassGuid"].ToString().ToLower() == "{ca3e7ab9-b4c3-4ae6-8251-579ef933890f}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// D A Q C A R D
						if (mo["ClassGuid"].ToString().ToLower() == "{337b6a7d-6400-4a90-af29-9924ee97532f}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// U S B    D E V I C E S
						if (mo["ClassGuid"].ToString().ToLower() == "{88bae032-5a81-49f0-bc3d-a4ff138216d6}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// U S B   C O N N E C T O R   M A N A G E R
						if (mo["ClassGuid"].ToString().ToLower() == "{e6f1aa1c-7f3b-4473-b2e8-c97d8ac71d53}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S O F T W A R E    C O M P O N E N T S
						if (mo["ClassGuid"].ToString().ToLower() == "{5c4c3332-344d-483c-8739-259e934c9cc8}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// S Y S T E M   M A N A G E M E N T   D E V I C E S
						if (mo["ClassGuid"].ToString().ToLower() == "{ec25d3f0-64b5-44e5-8522-b9b75a400749}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						// A U D I O   P R O C E S S I N G   O B J E C T S
						if (mo["ClassGuid"].ToString().ToLower() == "{5989fce8-9cd0-467d-8a6a-5419e31529d4}") { glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1; }
						
						// Every device that has a ClassGuid is stored here, numbered or not.
						DevicesTxt[zaehlerDevicesTxt] = glDevicesTxtLine;
						zaehlerDevicesTxt++;
				   }
                   else if (mo["ConfigManagerErrorCode"].ToString() == "28")
                 {
                     if (mo["Name"] == null) { gls("Unbekanntes Gerät"); } else { mo["Name"].ToString(); }
                       glDevicesTxtLine = glDevicesTxtLine + "||" + gl_counter; gl_counter = gl_counter + 1;
                       DevicesTxt[zaehlerDevicesTxt] = glDevicesTxtLine;
                       zaehlerDevicesTxt++;
                }

               } // foreach (ManagementObject mo in moc)
               // Closing flushes and releases the cache file before it is copied.
               textFileHandle.Close();
               
               DateTime aend = System.DateTime.Now;
               string ausfuehrzeit = aend.Subtract(astart).TotalSeconds.ToString();
			   
			   // Only the two known mode strings act, and File.Copy overwrites an existing
			   // destination.
			   if (gl_mode == "CreateTextfile")
			   {
				File.Copy(gl_TemporaryFile, gl_DestinationFile, true);
			   }
               if (gl_mode == "ModifyUsbCfg")
               {
                   ModifyUsbCfg();
			   }
           } catch (Exception e)
           {
               // Releases the cache file handle so a later run can recreate it. Errors from Close
               // are ignored so the original error still gets logged.
               try { if (textFileHandle != null) { textFileHandle.Close(); } } catch (Exception) { }
               logg("Problem while querying devices --> " + e.Message);
               Console.WriteLine("Problem while querying devices --> " + e.Message);
           } // try

        }   // WMI_QueryForDevices
        
        /// <summary>
        /// Compares the GUID lowercased and trimmed. Null gives "&lt;empty&gt;" and an unlisted
        /// GUID gives an empty name.
        /// </summary>
        static string GetClassFriendlyName(string MyClass)
        {
            string glName = "";
            if (MyClass == null){ return "<empty>"; }
            MyClass = MyClass.ToLower().Trim();
			
							// U S B   C O N T R O L L E R S
							if (MyClass == "{36fc9e60-c465-11cf-8056-444553540000}") { glName = gls("USB-Controller"); }
							// N E T W O R K    A D A P T E R S
							if (MyClass == "{4d36e972-e325-11ce-bfc1-08002be10318}") { glName = gls("Netzwerkadapter"); }
							// P O R T A B L E   D E V I C E S
							if (MyClass == "{eec5ad98-8080-425f-922a-dabf3de3f69a}") { glName = gls("Tragbare Geräte"); }
							// D I S K   D R I V E S
							if (MyClass == "{4d36e967-e325-11ce-bfc1-08002be10318}") { glName = gls("Laufwerke"); }
							// C D - R O M   D R I V E S   /   D V D - R O M   D R I V E S
						    if (MyClass == "{4d36e965-e325-11ce-bfc1-08002be10318}") { glName = gls("DVD/CD-ROM-Laufwerke"); }
							// B A T T E R I E S
						    if (MyClass == "{72631e54-78a4-11d0-bcf7-00aa00b7b32a}") { glName = gls("Akkus"); }
							// P O R T S   (COM & LPT)
						    if (MyClass == "{4d36e978-e325-11ce-bfc1-08002be10318}") { glName = gls("Anschlüsse (COM & LPT)"); }
							// S O U N D ,   V I D E O   A N D   G A M E   C O N T R O L L E R S
						    if (MyClass == "{4d36e96c-e325-11ce-bfc1-08002be10318}") { glName = gls("Audio-, Video- und Gamecontroller"); }
							// B I O M E T R I C
						    if (MyClass == "{53d29ef7-377c-4d14-864b-eb3a85769359}") { glName = gls("Biometrische Geräte"); }
							// B L U E T O O T H   D E V I C E S
						    if (MyClass == "{e0cbf06c-cd8b-4647-bb8a-263b43f0f974}") { glName = gls("Bluetooth"); }
							// C O M P U T E R S
						    if (MyClass == "{4d36e966-e325-11ce-bfc1-08002be10318}") { glName = gls("Computer"); }
							// H U M A N    I N T E R F A C E    D E V I C E S
						    if (MyClass == "{745a17a0-74d3-11d0-b6fe-00a0c90f57da}") { glName = gls("Eingabegeräte"); }
							// G R A F I K K A R T E N
						    if (MyClass == "{4d36e968-e325-11ce-bfc1-08002be10318}") { glName = gls("Grafikkarten"); }
							// I D E   A T A / A T A P I   C O N T R O L L E R S
						    if (MyClass == "{4d36e96a-e325-11ce-bfc1-08002be10318}") { glName = gls("IDE ATA/ATAPI-Controller"); }
							// I E E E   1 3 9 4   H O S T   C O N T R O L L E R S
						    if (MyClass == "{6bdd1fc1-810f-11d0-bec7-08002be2092f}") { glName = gls("IEEE 1394 Bus-Hostcontroller"); }
							// M I C E   &   O T H E R   P O I N T I N G   D E V I C E S
						    if (MyClass == "{4d36e96f-e325-11ce-bfc1-08002be10318}") { glName = gls("Mäuse und andere Zeigegeräte"); }
							// M O D E M S
						    if (MyClass == "{4d36e96d-e325-11ce-bfc1-08002be10318}") { glName = gls("Modems"); }
							// M O N I T O R S
						    if (MyClass == "{4d36e96e-e325-11ce-bfc1-08002be10318}") { glName = gls("Monitore"); }
							// P R O C E S S O R S
						    if (MyClass == "{50127dc3-0f36-415e-a6cc-4cb3be910b65}") { glName = gls("Prozessoren"); }
							// S E N S O R S
						    if (MyClass == "{5175d334-c371-4806-b3ba-71fd53c9258d}") { glName = gls("Sensoren"); }
							// S E C U R I T Y   D E V I C E S
						    if (MyClass == "{d94ee5d8-d189-4994-83d2-f68d7d41b0e6}") { glName = gls("Sicherheitsgeräte"); }
							// M E M O R Y   T E C H N O L O G Y   D R I V E R
						    if (MyClass == "{4d36e970-e325-11ce-bfc1-08002be10318}") { glName = gls("Speichertechnologietreiber"); }
							// S Y S T E M   D E V I C E S
						    if (MyClass == "{4d36e97d-e325-11ce-bfc1-08002be10318}") { glName = gls("Systemgeräte"); }
							// I M A G I N G    D E V I C E S
						    if (MyClass == "{6bdd1fc6-810f-11d0-bec7-08002be2092f}") { glName = gls("Bildverarbeitungsgeräte"); }
							// F L O P P Y    D I S K    C O N T R O L L E R S
						    if (MyClass == "{4d36e969-e325-11ce-bfc1-08002be10318}") { glName = gls("Diskettenlaufwerkcontroller"); }
							// F L O P P Y    D I S K    D R I V E S
						    if (MyClass == "{4d36e980-e325-11ce-bfc1-08002be10318}") { glName = gls("Diskettenlaufwerke"); }
							// K E Y B O A R D S
						    if (MyClass == "{4d36e96b-e325-11ce-bfc1-08002be10318}") { glName = gls("Tastaturen"); }
							// P R I N T   Q U E U E S
						    if (MyClass == "{1ed2bbf9-11f0-4084-b21f-ad83a8e6dcdc}") { glName = gls("Druckwarteschlangen"); }
							// P R I N T E R S
						    if (MyClass == "{4d36e979-e325-11ce-bfc1-08002be10318}") { glName = gls("Drucker"); }
							// S O F T W A R E    D E V I C E S
						    if (MyClass == "{62f9c741-b25a-46ce-b54c-9bccce08b6f2}") { glName = gls("Softwaregeräte"); }
							// S T O R A G E   C O N T R O L L E R S
						    if (MyClass == "{4d36e97b-e325-11ce-bfc1-08002be10318}") { glName = gls("Speichercontroller"); }
							// W S D    P R I N T    P R O V I D E R
						    if (MyClass == "{c30ecea0-11ef-4ef9-b02e-6af81e6e65c0}") { glName = gls("WSD Druckprovider"); }
							// A U D I O   I N P U T S   A N D   O U T P U T S
						    if (MyClass == "{c166523c-fe0c-4a94-a586-f1a80cfbbf3e}") { glName = gls("Audioeingänge und -ausgänge"); }
							// S T O R A G E    V O L U M E S
						    if (MyClass == "{71a27cdd-812a-11d0-bec7-08002be2092f}") { glName = gls("Speichervolumes "); }
							// S M A R T C A R D    R E A D E R S
						    if (MyClass == "{50dd5230-ba8a-11d1-bf5d-0000f805f530}") { glName = gls("Smartcard-Leser"); }
							// N O N-Plug and Play   D R I V E R S
						    if (MyClass == "{8ecc055d-047f-11d1-a537-0000f8753ed1}") { glName = gls("Nicht-PnP-Treiber"); }
							// S M A R T C A R D   F I L T E R
						    if (MyClass == "{db4f6ddd-9c0e-45e4-9597-78dbbad0f412}") { glName = gls("Smartcardfilter"); }
							// F I R M W A R E
						    if (MyClass == "{f2e7dd72-6468-4e36-b6f1-6488f42c1b52}") { glName = gls("Firmware"); }
							// S D   H O S T   A D A P T E R S
						    if (MyClass == "{a0a588a4-c46f-4b37-b7ea-c82fe89870c6}") { glName = gls("SD-Hostadapter"); }
							// I N T E L (R)   D Y N A M I C   P L A T F O R M   A N D   T H E R M A L   F R A M E W O R K   M A N A G E R
						    if (MyClass == "{c3077fcd-9c3c-482f-9317-460712f23efd}") { glName = gls("Intel(R) Dynamic Platform and Thermal Framework Manager"); }
							// C A M E R A S
						    if (MyClass == "{ca3e7ab9-b4c3-4ae6-8251-579ef933890f}") { glName = gls("Kameras"); }
							// D A Q C A R D
						    if (MyClass == "{337b6a7d-6400-4a90-af29-9924ee97532f}") { glName = gls("DAQCard"); }
							// U S B    D E V I C E S
						    if (MyClass == "{88bae032-5a81-49f0-bc3d-a4ff138216d6}") { glName = gls("USB-Geräte"); }
							// U S B   C O N N E C T O R   M A N A G E R
						    if (MyClass == "{e6f1aa1c-7f3b-4473-b2e8-c97d8ac71d53}") { glName = gls("USB-Connector-Manager"); }
							// S O F T W A R E    C O M P O N E N T S
						    if (MyClass == "{5c4c3332-344d-483c-8739-259e934c9cc8}") { glName = gls("Softwarekomponenten"); }
							// S Y S T E M   M A N A G E M E N T   D E V I C E S
						    if (MyClass == "{ec25d3f0-64b5-44e5-8522-b9b75a400749}") { glName = gls("Systemmanagement-Geräte"); }
							// A U D I O   P R O C E S S I N G   O B J E C T S
						    if (MyClass == "{5989fce8-9cd0-467d-8a6a-5419e31529d4}") { glName = gls("Audio Processing Objects"); }
			return glName;
		}
 
         /// <summary>
         /// Returns the input unchanged when gl_Language is german. That is its initial value and
         /// this class never reassigns it. Strings without an English entry are also returned
         /// unchanged.
         /// </summary>
         static public string gls(string ToTranslate)
        {
            string glLocalized = ToTranslate;

            if (gl_Language == "german") { return ToTranslate; }
            
            if (ToTranslate == "Unbekanntes Gerät"){ glLocalized = "Unknown device"; return glLocalized; }
            
            // U S B   C O N T R O L L E R S
            if (ToTranslate=="USB-Controller"){ glLocalized = "USB controllers"; return glLocalized; }
            // N E T W O R K    A D A P T E R S
            if (ToTranslate=="Netzwerkadapter"){ glLocalized = "Network adapters"; return glLocalized; }
            // P O R T A B L E   D E V I C E S
            if (ToTranslate=="Tragbare Geräte"){ glLocalized = "Portable devices"; return glLocalized; }
            if (ToTranslate==""){ glLocalized = ""; return glLocalized; }
            if (ToTranslate==""){ glLocalized = ""; return glLocalized; }
            if (ToTranslate==""){ glLocalized = ""; return glLocalized; }
            if (ToTranslate==""){ glLocalized = ""; return glLocalized; }
            // D I S K   D R I V E S
            if (ToTranslate=="||Laufwerke||") { glLocalized = "||Disk drives||"; return glLocalized; }
            if (ToTranslate=="Laufwerke") { glLocalized = "Disk drives"; return glLocalized; }

            
            // C D - R O M   D R I V E S / D V D - R O M   D R I V E S
            if (ToTranslate == "||DVD/CD-ROM-Laufwerke||") { glLocalized = "||DVD/CD-ROM drives||"; return glLocalized; }
            if (ToTranslate == "DVD/CD-ROM-Laufwerke") { glLocalized = "DVD/CD-ROM drives"; return glLocalized; }

            if (ToTranslate == "||Akkus||") { glLocalized = "||Batteries||"; return glLocalized; }
            if (ToTranslate == "Akkus") { glLocalized = "Batteries"; return glLocalized; }

            // Each class name has a plain form and one wrapped in || separators, and each must
            // match exactly.
            if (ToTranslate == "||Andere Geräte||") { glLocalized = "||Other devices||"; return glLocalized; }
            if (ToTranslate == "Andere Geräte") { glLocalized = "Other devices"; return glLocalized; }

            if (ToTranslate == "||Anschlüsse (COM & LPT)||") { glLocalized = "||Ports (COM & LPT)||"; return glLocalized; }
            if (ToTranslate == "Anschlüsse (COM & LPT)") { glLocalized = "Ports (COM & LPT)"; return glLocalized; }

            if (ToTranslate == "||Audio-, Video- und Gamecontroller||") { glLocalized = "||Sound, video and game controllers||"; return glLocalized; }
            if (ToTranslate == "Audio-, Video- und Gamecontroller") { glLocalized = "Sound, video and game controllers"; return glLocalized; }

            if (ToTranslate == "||Biometrische Geräte||") { glLocalized = "||Biometric||"; return glLocalized; }
            if (ToTranslate == "Biometrische Geräte") { glLocalized = "Biometric"; return glLocalized; }

            if (ToTranslate == "||Bluetooth ||") { glLocalized = "||Bluetooth Devices||"; return glLocalized; }
            if (ToTranslate == "Bluetooth ") { glLocalized = "Bluetooth Devices"; return glLocalized; }

            if (ToTranslate == "||Computer||") { glLocalized = "||Computer||"; return glLocalized; }
            if (ToTranslate == "Computer") { glLocalized = "Computer"; return glLocalized; }

            if (ToTranslate == "||Eingabegeräte||") { glLocalized = "||Human Interface Devices||"; return glLocalized; }
            if (ToTranslate == "Eingabegeräte") { glLocalized = "Human Interface Devices"; return glLocalized; }

            if (ToTranslate == "||Grafikkarten||") { glLocalized = "||Display adapters||"; return glLocalized; }
            if (ToTranslate == "Grafikkarten") { glLocalized = "Display adapters"; return glLocalized; }

            if (ToTranslate == "||IDE ATA/ATAPI-Controller||") { glLocalized = "||IDE ATA/ATAPI controllers||"; return glLocalized; }
            if (ToTranslate == "IDE ATA/ATAPI-Controller") { glLocalized = "IDE ATA/ATAPI controllers"; return glLocalized; }

            if (ToTranslate == "||IEEE 1394 Bus-Hostcontroller||") { glLocalized = "||IEEE 1394 host controllers||"; return glLocalized; }
            if (ToTranslate == "IEEE 1394 Bus-Hostcontroller") { glLocalized = "IEEE 1394 host controllers"; return glLocalized; }

            if (ToTranslate == "||Tastaturen||") { glLocalized = "||Keyboards||"; return glLocalized; }
            if (ToTranslate == "Tastaturen") { glLocalized = "Keyboards"; return glLocalized; }

            if (ToTranslate == "||Mäuse und andere Zeigegeräte||") { glLocalized = "||Mice and other pointing devices||"; return glLocalized; }
            if (ToTranslate == "Mäuse und andere Zeigegeräte") { glLocalized = "Mice and other pointing devices"; return glLocalized; }

            if (ToTranslate == "||Monitore||") { glLocalized = "||Monitors||"; return glLocalized; }
            if (ToTranslate == "Monitore") { glLocalized = "Monitors"; return glLocalized; }

            if (ToTranslate == "||Prozessoren||") { glLocalized = "||Processors||"; return glLocalized; }
            if (ToTranslate == "Prozessoren") { glLocalized = "Processors"; return glLocalized; }

            if (ToTranslate == "||Sensoren||") { glLocalized = "||Sensors||"; return glLocalized; }
            if (ToTranslate == "Sensoren") { glLocalized = "Sensors"; return glLocalized; }

            if (ToTranslate == "||Sicherheitsgeräte||") { glLocalized = "||Security devices||"; return glLocalized; }
            if (ToTranslate == "Sicherheitsgeräte") { glLocalized = "Security devices"; return glLocalized; }

            if (ToTranslate == "||Speichertechnologietreiber||") { glLocalized = "||Memory Technology Driver||"; return glLocalized; }
            if (ToTranslate == "Speichertechnologietreiber") { glLocalized = "Memory Technology Driver"; return glLocalized; }

            if (ToTranslate == "||Systemgeräte||") { glLocalized = "||System devices||"; return glLocalized; }
            if (ToTranslate == "Systemgeräte") { glLocalized = "System devices"; return glLocalized; }

            if (ToTranslate == "||Bildverarbeitungsgeräte||") { glLocalized = "||Imaging devices||"; return glLocalized; }
            if (ToTranslate == "Bildverarbeitungsgeräte") { glLocalized = "Imaging devices"; return glLocalized; }

            if (ToTranslate == "||Diskettenlaufwerkcontroller||") { glLocalized = "||Floppy drive controllers||"; return glLocalized; }
            if (ToTranslate == "Diskettenlaufwerkcontroller") { glLocalized = "Floppy drive controllers"; return glLocalized; }

            if (ToTranslate == "||Diskettenlaufwerke||") { glLocalized = "||Floppy disk drives||"; return glLocalized; }
            if (ToTranslate == "Diskettenlaufwerke") { glLocalized = "Floppy disk drives"; return glLocalized; }

            if (ToTranslate == "||Druckwarteschlangen||") { glLocalized = "||Print queues||"; return glLocalized; }
            if (ToTranslate == "Druckwarteschlangen") { glLocalized = "Print queues"; return glLocalized; }

            if (ToTranslate == "||Drucker||") { glLocalized = "||Printers||"; return glLocalized; }
            if (ToTranslate == "Drucker") { glLocalized = "Printers"; return glLocalized; }

            if (ToTranslate == "||Softwaregeräte||") { glLocalized = "||Software devices||"; return glLocalized; }
            if (ToTranslate == "Softwaregeräte") { glLocalized = "Software devices"; return glLocalized; }

            if (ToTranslate == "||Speichercontroller||") { glLocalized = "||Storage controllers||"; return glLocalized; }
            if (ToTranslate == "Speichercontroller") { glLocalized = "Storage controllers"; return glLocalized; }

            if (ToTranslate == "||WSD Druckprovider||") { glLocalized = "||WSD Print Provider||"; return glLocalized; }
            if (ToTranslate == "WSD Druckprovider") { glLocalized = "WSD Print Provider"; return glLocalized; }

            if (ToTranslate == "||Audioeingänge und -ausgänge||") { glLocalized = "||Audio inputs and outputs||"; return glLocalized; }
            if (ToTranslate == "Audioeingänge und -ausgänge") { glLocalized = "Audio inputs and outputs"; return glLocalized; }

            // The trailing space must stay identical to the name returned by GetClassFriendlyName,
            // or no match occurs.
            if (ToTranslate == "||Speichervolumes ||") { glLocalized = "||Storage volumes ||"; return glLocalized; }
            if (ToTranslate == "Speichervolumes ") { glLocalized = "Storage volumes "; return glLocalized; }

            if (ToTranslate == "||Smartcard-Leser||") { glLocalized = "||Smart card readers||"; return glLocalized; }
            if (ToTranslate == "Smartcard-Leser") { glLocalized = "Smart card readers"; return glLocalized; }

            if (ToTranslate == "||Nicht-PnP-Treiber||") { glLocalized = "||Non-Plug and Play Drivers||"; return glLocalized; }
            if (ToTranslate == "Nicht-PnP-Treiber") { glLocalized = "Non-Plug and Play Drivers"; return glLocalized; }

            if (ToTranslate == "||Smartcardfilter||") { glLocalized = "||Smartcard filter||"; return glLocalized; }
            if (ToTranslate == "Smartcardfilter") { glLocalized = "Smartcard filter"; return glLocalized; }

            if (ToTranslate == "||SD-Hostadapter||") { glLocalized = "||SD host adapters||"; return glLocalized; }
            if (ToTranslate == "SD-Hostadapter") { glLocalized = "SD host adapters"; return glLocalized; }

            if (ToTranslate == "||Kameras||") { glLocalized = "||Cameras||"; return glLocalized; }
            if (ToTranslate == "Kameras") { glLocalized = "Cameras"; return glLocalized; }

            if (ToTranslate == "||USB-Geräte||") { glLocalized = "||USB devices||"; return glLocalized; }
            if (ToTranslate == "USB-Geräte") { glLocalized = "USB devices"; return glLocalized; }

            if (ToTranslate == "||USB-Connector-Manager||") { glLocalized = "||USB connector manager||"; return glLocalized; }
            if (ToTranslate == "USB-Connector-Manager") { glLocalized = "USB connector manager"; return glLocalized; }

            if (ToTranslate == "||Softwarekomponenten||") { glLocalized = "||Software components||"; return glLocalized; }
            if (ToTranslate == "Softwarekomponenten") { glLocalized = "Software components"; return glLocalized; }

            if (ToTranslate == "||Systemmanagement-Geräte||") { glLocalized = "||System management devices||"; return glLocalized; }
            if (ToTranslate == "Systemmanagement-Geräte") { glLocalized = "System management devices"; return glLocalized; }

            if (ToTranslate==""){ glLocalized = ""; return glLocalized; }
            if (ToTranslate==""){ glLocalized = ""; return glLocalized; }
            if (ToTranslate==""){ glLocalized = ""; return glLocalized; }


            return glLocalized;
        }
 
        //##########################################//
        // Local LogFile Funktion
        //######################################### //
        public static void logg(string logtext)
        {
            DateTime now = DateTime.Now;
            try
            {
                // Opened in append mode and closed on every call. Any failure is swallowed, so
                // logging never aborts the caller.
                StreamWriter logWriter = new StreamWriter(@"C:\program files (x86)\USBSecure\" + "USBSecure" + ".log", true, System.Text.Encoding.Default);
                logWriter.WriteLine(now.ToShortDateString()+ " " + now.ToLongTimeString()+ "   " + logtext);
                logWriter.Close();
            }
            catch (Exception)
            {
            }
        }        
        
        /// <summary>
        /// Starts the program directly without a window. With wait the call blocks until exit;
        /// Close only releases the handle and does not end the process.
        /// </summary>
        public static void StartProcess(string befehl, string argumente, bool wait)
        {
            Process myProc = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
                            myProc.StartInfo = startInfo;
                            startInfo.CreateNoWindow = true;
                            startInfo.UseShellExecute = false;
            
            startInfo.FileName = befehl;
            startInfo.WindowStyle = ProcessWindowStyle.Normal;
            startInfo.Arguments = argumente;
            
            myProc.Start();
            if (wait){myProc.WaitForExit();}
            myProc.Close();
        } // StartProcess 

        /// <summary>
        /// Builds usb-modified.cfg in the cache, backs up usb.cfg to usb-old.cfg, then copies the
        /// modified file over usb.cfg and deletes the flag file.
        /// </summary>
        private static void ModifyUsbCfg()
        {
            // Modifiziert die lokale usb.cfg

            try
            {
                // If usb.cfg cannot be read, the catch logs the error and no file is changed.
                List<string> OldUsbCfg = File.ReadAllLines(owndir + @"\..\usb.cfg", System.Text.Encoding.Default).ToList();
                StreamWriter modifiedCfg = new StreamWriter(owndir + @"\..\cache\usb-modified.cfg", false, System.Text.Encoding.Default);

                foreach (var item in OldUsbCfg)
                {
                    // Every line beginning with [allusers], ignoring case and leading spaces, gets
                    // the block right after it. Existing markers are not checked, so each run adds
                    // another block.
                    if (item.Trim().ToLower().StartsWith("[allusers]"))
                    {
                        modifiedCfg.WriteLine(item);
                        modifiedCfg.WriteLine("# --- Automatically added (Begin) ---");
                        foreach (var item2 in ExistingUsbDevices)
                        {
                            modifiedCfg.WriteLine(item2);
                        }
                        modifiedCfg.WriteLine("# --- Automatically added (End) ---");
                    }
                    else
                    {
                        modifiedCfg.WriteLine(item);
                    }
                }

                // Close usb-modified.cfg
                modifiedCfg.Close();

                // # usb.cfg --> usb-old.cfg   (Backup)
                StartProcess("cmd.exe", "/c copy /Y \"" + owndir + @"\..\usb.cfg" + "\" \"" + owndir + @"\..\cache\usb-old.cfg" + "\"", true);

                // # usb-modified.cfg --> usb.cfg
                StartProcess("cmd.exe", "/c copy /Y \"" + owndir + @"\..\cache\usb-modified.cfg" + "\" \"" + owndir + @"\..\usb.cfg" + "\"", true);
				
				// # Flag-File löschen, wenn vorhanden
				StartProcess("cmd.exe", "/c del /F \""+ owndir + @"\..\cache\AllowAllExistingUsbDevices.flag" + "\"", true);

                // Logged even if a copy fails, because StartProcess does not check exit codes.
                logg("Local usb.cfg has been modified - all existing USB devices allowed");
            }
            catch (Exception e)
            {
                logg("Problem while modifying usb.cfg --> " + e.Message);
            }


    }
 
    }
}
