using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace USBSecureUser
{
    class Program
    {
        static void Main(string[] args)
        {
            var timer = 0;
            var computerName = Environment.GetEnvironmentVariable("COMPUTERNAME");
            var pfad = Environment.GetEnvironmentVariable("PUBLIC");
            var befehl = "";
            Array.Resize(ref args, 5);
            var logPath = args[0];
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                Environment.Exit(0);
            }
            if (!Directory.Exists(pfad + "\\USBSecure"))
            {
                try
                {

                    Directory.CreateDirectory(pfad + "\\USBSecure");
                }
                catch (Exception e)
                {

                }
            }
            while (true)
            {
                Console.WriteLine("Checking " + logPath);
                if (timer == 0)
                {
                    if (File.Exists(logPath + "\\ServiceRestart\\" + computerName + ".flag"))
                    {
                        CopyAndDelete(logPath + "\\ServiceRestart\\" + computerName + ".flag", pfad + "\\USBSecure\\" + computerName + ".flag");
                        Console.WriteLine("cmd.exe /c copy /Y \"" + logPath + "\\ServiceRestart\\" + computerName + ".flag\" \"" + pfad + "\\USBSecure\\" + computerName + ".flag\" & del \"" + logPath + "\\ServiceRestart\\" + computerName + ".flag\"");
                    }
                    befehl = logPath + "\\DisabledDevices\\" + computerName + "-GetDevices.flag";
                    if (File.Exists(befehl))
                    {
                        CopyAndDelete(befehl, pfad + "\\USBSecure\\" + computerName + "-GetDevices.flag");
                        Console.WriteLine("cmd.exe /c copy /Y \"" + befehl + "\" \"" + pfad + "\\USBSecure\\" + computerName + "-GetDevices.flag\" & del \"" + befehl + "\"");
                    }
                }
                befehl = pfad + "\\USBSecure\\" + computerName + ".txt";
                if (File.Exists(befehl))
                {
                    CopyAndDelete(befehl, logPath + "\\DisabledDevices\\" + computerName + ".txt");
                    Console.WriteLine("cmd.exe /c copy /Y \"" + befehl + "\" \"" + logPath + "\\DisabledDevices\\" + computerName + ".txt\" & del \"" + befehl + "\"");
                }
                timer++;
                if (timer >= 2)
                {
                    timer = 0;
                }
                Thread.Sleep(2500);
            }


        }
        static private void CopyAndDelete(string quelle, string ziel)
        {
            try
            {
                File.Copy(quelle, ziel, true);
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                File.Delete(quelle);
            }
            catch (Exception)
            {
            }
        }
        static private void StartProcess(string befehl, string argumente, bool wait)
        {
            var process = new Process();
            var startInfo = new ProcessStartInfo();
            process.StartInfo = startInfo;
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.FileName = befehl;
            startInfo.WindowStyle = ProcessWindowStyle.Normal;
            startInfo.Arguments = argumente;
            process.Start();
            if (wait)
            {
                process.WaitForExit();
            }
            process.Close();
        }
    }
}
