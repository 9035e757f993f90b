/*
 * Tests for USBSecureUser.exe that copy the built program into a temporary bin folder and run it
 * against a fake share (devicesRW$) and a fake Public folder. The share path is passed as the
 * argument, and COMPUTERNAME and PUBLIC are set in the environment. The first test checks that
 * PC1's flags move from the share to Public/USBSecure, that PC1's device list moves back to the
 * share, and that PC2's files stay put. The second test checks that the list stays in Public when
 * the share lacks a DisabledDevices folder.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class USBSecureUserTests
{
    [Fact]
    public void RelaysFlagsToPublicAndDeviceListBackToTheShare()
    {
        var dir = MonoRun.TempDir();
        var bin = Directory.CreateDirectory(Path.Combine(dir, "bin")).FullName;
        File.Copy(MonoRun.Built("USBSecureUser", "USBSecureUser.exe"), Path.Combine(bin, "USBSecureUser.exe"));
        var rw = Path.Combine(dir, "devicesRW$");
        var pub = Path.Combine(dir, "Public");
        Directory.CreateDirectory(Path.Combine(rw, "ServiceRestart"));
        Directory.CreateDirectory(Path.Combine(rw, "DisabledDevices"));
        Directory.CreateDirectory(Path.Combine(pub, "USBSecure"));
        // Each flag gets distinct content so the asserts can tell that PC1's file, and not PC2's,
        // arrived in Public.
        File.WriteAllText(Path.Combine(rw, "ServiceRestart", "PC1.flag"), "restart");
        File.WriteAllText(Path.Combine(rw, "ServiceRestart", "PC2.flag"), "other");
        File.WriteAllText(Path.Combine(rw, "DisabledDevices", "PC1-GetDevices.flag"), "get");
        File.WriteAllText(Path.Combine(rw, "DisabledDevices", "PC2-GetDevices.flag"), "other");
        // The device list holds the user name, a newline, then fields joined by double pipes.
        File.WriteAllText(Path.Combine(pub, "USBSecure", "PC1.txt"), "domain\\user\n0||USB\\VID_1||Stick");
        File.WriteAllText(Path.Combine(pub, "USBSecure", "PC2.txt"), "other");

        var back = Path.Combine(rw, "DisabledDevices", "PC1.txt");
        var flag = Path.Combine(pub, "USBSecure", "PC1.flag");
        var getDevices = Path.Combine(pub, "USBSecure", "PC1-GetDevices.flag");
        // The lambda is true once all three moved files exist, and the returned output serves as
        // each assert's failure message.
        var output = MonoRun.Run(bin, "USBSecureUser.exe", new[] { rw },
            new Dictionary<string, string> { ["COMPUTERNAME"] = "PC1", ["PUBLIC"] = pub },
            () => File.Exists(back) && File.Exists(flag) && File.Exists(getDevices));

        Assert.True(File.Exists(flag), output);
        Assert.Equal("restart", File.ReadAllText(flag));
        Assert.Equal("get", File.ReadAllText(getDevices));
        Assert.Equal("domain\\user\n0||USB\\VID_1||Stick", File.ReadAllText(back));
        // The sources must be gone, so the files were moved, not copied.
        Assert.False(File.Exists(Path.Combine(rw, "ServiceRestart", "PC1.flag")));
        Assert.False(File.Exists(Path.Combine(rw, "DisabledDevices", "PC1-GetDevices.flag")));
        Assert.False(File.Exists(Path.Combine(pub, "USBSecure", "PC1.txt")));
        // another PC's files stay where they are
        Assert.True(File.Exists(Path.Combine(rw, "ServiceRestart", "PC2.flag")));
        Assert.True(File.Exists(Path.Combine(rw, "DisabledDevices", "PC2-GetDevices.flag")));
        Assert.True(File.Exists(Path.Combine(pub, "USBSecure", "PC2.txt")));
        // PC2's restart flag must not be relayed, because the COMPUTERNAME of this run is PC1.
        Assert.False(File.Exists(Path.Combine(pub, "USBSecure", "PC2.flag")));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void DeviceListStaysWhenTheShareCannotTakeIt()
    {
        var dir = MonoRun.TempDir();
        var bin = Directory.CreateDirectory(Path.Combine(dir, "bin")).FullName;
        File.Copy(MonoRun.Built("USBSecureUser", "USBSecureUser.exe"), Path.Combine(bin, "USBSecureUser.exe"));
        var rw = Path.Combine(dir, "devicesRW$");   // no DisabledDevices folder on the share
        var pub = Path.Combine(dir, "Public");
        Directory.CreateDirectory(rw);
        Directory.CreateDirectory(Path.Combine(pub, "USBSecure"));
        var list = Path.Combine(pub, "USBSecure", "PC1.txt");
        File.WriteAllText(list, "domain\\user\n0||USB\\VID_1||Stick");

        // No completion check is given, only a 4-second limit, since success here means nothing
        // moves.
        var output = MonoRun.Run(bin, "USBSecureUser.exe", new[] { rw },
            new Dictionary<string, string> { ["COMPUTERNAME"] = "PC1", ["PUBLIC"] = pub }, seconds: 4);

        Assert.True(output.Contains("Checking"), output);
        // The list is unchanged and still in place, so it was not deleted after the failed move.
        Assert.Equal("domain\\user\n0||USB\\VID_1||Stick", File.ReadAllText(list));
        Directory.Delete(dir, true);
    }
}
