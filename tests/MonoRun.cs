using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

// Runs a built net48 console exe under Mono the way its users start it:
// copied into a folder of its own and started there as mono '.\name.exe'.
static class MonoRun
{
    public static string Root
    {
        get
        {
            var dir = AppContext.BaseDirectory;
            // BaseDirectory ends in '/', and GetDirectoryName of "a/b/" only drops the slash, so
            // without TrimEnd the walk would stop moving. Without any USBSecure.sln, dir becomes
            // null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "USBSecure.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }

    // The exe of a part, built in the same configuration as the tests.
    public static string Built(string part, string exe)
    {
        // Any path without "/Release/" uses the Debug build.
        var config = AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";
        return Path.Combine(Root, part, "bin", config, "net48", exe);
    }

    public static string TempDir()
    {
        // A fresh GUID folder for each test, so tests running at the same time never share files.
        var dir = Path.Combine(Path.GetTempPath(), "usbsecure-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Starts mono '.\exe' in workDir; ends it once done() holds or the time is up. Returns its output.
    public static string Run(string workDir, string exe, string[] args, IDictionary<string, string> env,
                             Func<bool> done = null, int seconds = 30)
    {
        var psi = new ProcessStartInfo("mono")
        {
            WorkingDirectory = workDir,
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        psi.ArgumentList.Add(".\\" + exe);
        foreach (var a in args) psi.ArgumentList.Add(a);
        // MONO_IOMAP lets Mono resolve the backslash paths such as ".\name.exe".
        psi.Environment["MONO_IOMAP"] = "all";
        // The stubs come first on PATH, so they are found before any real tools of the same name.
        psi.Environment["PATH"] = Path.Combine(Root, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH");
        // Applied last, so a caller's env can override MONO_IOMAP or PATH.
        foreach (var kv in env) psi.Environment[kv.Key] = kv.Value;
        using var p = Process.Start(psi);
        // Both pipes are read from the start, so a full output buffer can't stall the child while
        // it is polled.
        var stdout = p.StandardOutput.ReadToEndAsync();
        var stderr = p.StandardError.ReadToEndAsync();
        var end = DateTime.Now.AddSeconds(seconds);
        while (!p.HasExited && DateTime.Now < end && (done == null || !done()))
            Thread.Sleep(100);
        // Kill(true) ends the whole process tree, not only mono.
        if (!p.HasExited) { p.Kill(true); }
        // After the kill, waiting for the exit lets both output reads finish.
        p.WaitForExit();
        return stdout.Result + stderr.Result;
    }
}
