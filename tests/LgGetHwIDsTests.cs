/*
 * Runs the built lgGetHwIDs.exe under Mono against a fake installation in a temporary folder, then
 * checks the files it writes. Install lays out bin, cache, usb.cfg, the flag file, and a device
 * list in the text format read from the file named by WMI_DATA. Run starts the exe from the bin
 * folder with a fixed computer, domain and user. The tests cover the device list written to a
 * destination file and the rewrite of usb.cfg by allowallexistingusbdevices.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class LgGetHwIDsTests
{
    // The PC's devices, as the WMI stand-in (stubs/System.Management) serves them.
    const string Devices = @"[Win32_PnPEntity]
ConfigManagerErrorCode:uint32=0
DeviceID=USB\VID_0781&PID_5567\4C530001
Name=USB-Massenspeichergerät
ClassGuid={36fc9e60-c465-11cf-8056-444553540000}
Manufacturer=Kompatibles USB-Speichergerät
Service=USBSTOR
Status=OK
HardwareID[]=USB\VID_0781&PID_5567&REV_0100
HardwareID[]=USB\VID_0781&PID_5567
CompatibleID[]=USB\Class_08&SubClass_06&Prot_50

[Win32_PnPEntity]
ConfigManagerErrorCode:uint32=0
DeviceID=USBSTOR\DISK&VEN_SANDISK&PROD_CRUZER_BLADE&REV_1.00\4C530001&0
Name=SanDisk Cruzer Blade USB Device
ClassGuid={4d36e967-e325-11ce-bfc1-08002be10318}
Manufacturer=(Standardlaufwerke)
Service=disk
Status=OK

[Win32_PnPEntity]
ConfigManagerErrorCode:uint32=0
DeviceID=USB\VID_046D&PID_C31C\5&2F4E1A&0&3
Name=USB-Verbundgerät
ClassGuid={36fc9e60-c465-11cf-8056-444553540000}
Manufacturer=(Standard-USB-Hostcontroller)
Service=usbccgp
Status=OK

[Win32_PnPEntity]
ConfigManagerErrorCode:uint32=0
DeviceID=HID\VID_046D&PID_C31C&MI_00\7&1A2B3C&0&0000
Name=HID-Tastatur
ClassGuid={4d36e96b-e325-11ce-bfc1-08002be10318}
Manufacturer=(Standardtastaturen)
Service=kbdhid
Status=OK

[Win32_PnPEntity]
ConfigManagerErrorCode:uint32=22
DeviceID=PCI\VEN_8086&DEV_15BB&SUBSYS_00000000&REV_10\3&11583659&0&FE
Name=Intel(R) Ethernet Connection (7) I219-LM
ClassGuid={4d36e972-e325-11ce-bfc1-08002be10318}
Manufacturer=Intel
Service=e1dexpress
Status=Error
";

    /// <summary>
    /// CRLF text with an [AllUsers] section holding one wildcard entry with a trailing comment. It
    /// is followed by a group section that must come through unchanged.
    /// </summary>
    const string UsbCfg = "# USBSecure\r\n[AllUsers]\r\nUSB\\VID_1111&PID_2222\\*   # Firmenstick\r\n[localgroup:Admins]\r\n*\r\n";

    // <root>\bin\lgGetHwIDs.exe, <root>\cache, <root>\usb.cfg, the flag in cache and the WMI data file
    static string Install(string usbCfg, string devices)
    {
        var root = MonoRun.TempDir();
        var bin = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
        File.Copy(MonoRun.Built("lgGetHwIDs", "lgGetHwIDs.exe"), Path.Combine(bin, "lgGetHwIDs.exe"));
        Directory.CreateDirectory(Path.Combine(root, "cache"));
        // An empty flag file, which the allowallexistingusbdevices test expects the tool to
        // delete.
        File.WriteAllText(Path.Combine(root, "cache", "AllowAllExistingUsbDevices.flag"), "");
        File.WriteAllText(Path.Combine(root, "usb.cfg"), usbCfg);
        File.WriteAllText(Path.Combine(root, "wmi.txt"), devices);
        return root;
    }

    static string Run(string root, params string[] args)
    {
        // WMI_DATA directs the device queries to the data file written by Install, while the
        // computer, domain and user names are fixed.
        return MonoRun.Run(Path.Combine(root, "bin"), "lgGetHwIDs.exe", args, new Dictionary<string, string>
            { ["COMPUTERNAME"] = "PC1", ["USERDOMAIN"] = "FIRMA", ["USERNAME"] = "admin", ["WMI_DATA"] = Path.Combine(root, "wmi.txt") });
    }

    [Fact]
    public void ListsTheDevicesIntoTheDestinationFile()
    {
        var root = Install(UsbCfg, Devices);
        var dest = Path.Combine(root, "PC1.txt");

        var output = Run(root, dest, "user1");

        Assert.True(File.Exists(dest), output);
        // Each device becomes one line of eight fields separated by "||": error code, DeviceID,
        // Name, ClassGuid, a class name the tool derives, Manufacturer, Service and Status. The
        // lines follow the order of the data file, and the device with error code 22 is listed as
        // well.
        Assert.Equal(new[]
        {
            "firma\\user1",
            "0||USB\\VID_0781&PID_5567\\4C530001||USB-Massenspeichergerät||{36fc9e60-c465-11cf-8056-444553540000}||USB-Controller||Kompatibles USB-Speichergerät||USBSTOR||OK",
            "0||USBSTOR\\DISK&VEN_SANDISK&PROD_CRUZER_BLADE&REV_1.00\\4C530001&0||SanDisk Cruzer Blade USB Device||{4d36e967-e325-11ce-bfc1-08002be10318}||Laufwerke||(Standardlaufwerke)||disk||OK",
            "0||USB\\VID_046D&PID_C31C\\5&2F4E1A&0&3||USB-Verbundgerät||{36fc9e60-c465-11cf-8056-444553540000}||USB-Controller||(Standard-USB-Hostcontroller)||usbccgp||OK",
            "0||HID\\VID_046D&PID_C31C&MI_00\\7&1A2B3C&0&0000||HID-Tastatur||{4d36e96b-e325-11ce-bfc1-08002be10318}||Tastaturen||(Standardtastaturen)||kbdhid||OK",
            "22||PCI\\VEN_8086&DEV_15BB&SUBSYS_00000000&REV_10\\3&11583659&0&FE||Intel(R) Ethernet Connection (7) I219-LM||{4d36e972-e325-11ce-bfc1-08002be10318}||Netzwerkadapter||Intel||e1dexpress||Error",
        }, File.ReadAllLines(dest));
        // Cleanup runs only when every assertion passed, so a failing test leaves its folder
        // behind.
        Directory.Delete(root, true);
    }

    [Fact]
    public void AllowsAllPresentUsbDevicesInUsbCfg()
    {
        var root = Install(UsbCfg, Devices);

        var output = Run(root, "allowallexistingusbdevices");

        // Of the five devices, only the two whose DeviceID starts with USB\ are added. They go
        // between Begin and End markers right after the [AllUsers] header, ahead of the existing
        // entries. Each is followed by "# Name / Manufacturer".
        Assert.Equal(new[]
        {
            "# USBSecure",
            "[AllUsers]",
            "# --- Automatically added (Begin) ---",
            "USB\\VID_0781&PID_5567\\4C530001   # USB-Massenspeichergerät / Kompatibles USB-Speichergerät",
            "USB\\VID_046D&PID_C31C\\5&2F4E1A&0&3   # USB-Verbundgerät / (Standard-USB-Hostcontroller)",
            "# --- Automatically added (End) ---",
            "USB\\VID_1111&PID_2222\\*   # Firmenstick",
            "[localgroup:Admins]",
            "*",
        }, File.ReadAllLines(Path.Combine(root, "usb.cfg")));
        Assert.Equal(UsbCfg, File.ReadAllText(Path.Combine(root, "cache", "usb-old.cfg")));
        Assert.False(File.Exists(Path.Combine(root, "cache", "AllowAllExistingUsbDevices.flag")), output);
        Directory.Delete(root, true);
    }

    // Branches of the device list and of allowallexistingusbdevices

    [Fact]
    public void UsbCfgWithoutAllUsersSectionGetsNothingAdded()
    {
        var cfg = "[user1]\r\nUSB\\VID_1111&PID_2222\\*\r\n";
        var root = Install(cfg, Devices);

        Run(root, "allowallexistingusbdevices");

        // Without an [AllUsers] section the file keeps its lines. ReadAllLines compares only the
        // lines, not their line endings.
        Assert.Equal(new[] { "[user1]", "USB\\VID_1111&PID_2222\\*" }, File.ReadAllLines(Path.Combine(root, "usb.cfg")));
        Directory.Delete(root, true);
    }

    [Fact]
    public void DeviceWithoutClassGuidKeepsEightFields()
    {
        var root = Install(UsbCfg, @"[Win32_PnPEntity]
ConfigManagerErrorCode:uint32=28
DeviceID=USB\VID_1234&PID_5678\0001
Name=Unbekanntes Gerät
Manufacturer=Acme
Service=acmeusb
Status=Error

" + Devices);
        var dest = Path.Combine(root, "PC1.txt");

        Run(root, dest, "user1");

        // one line a device, the next device right after it
        var lines = File.ReadAllLines(dest);
        // Seven lines are expected: the user line, then six devices with the one lacking ClassGuid
        // first.
        Assert.Equal(7, lines.Length);
        // The missing ClassGuid becomes an empty fourth field, and the test expects the class name
        // Andere Geräte. The line therefore still splits into eight fields.
        Assert.Equal(new[] { "28", "USB\\VID_1234&PID_5678\\0001", "Unbekanntes Gerät", "", "Andere Geräte", "Acme", "acmeusb", "Error" },
                     lines[1].Split("||"));
        Assert.StartsWith("0||USB\\VID_0781&PID_5567\\4C530001||", lines[2]);
        Directory.Delete(root, true);
    }
}
