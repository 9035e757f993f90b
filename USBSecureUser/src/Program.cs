/*
 * Runs a single-instance polling loop that moves files between a network share, given as the first
 * argument, and a USBSecure folder under the PUBLIC directory. Every 2.5 seconds it pushes this
 * computer's .txt file up to the share's DisabledDevices folder. On alternate passes it also pulls
 * this computer's ServiceRestart and GetDevices flags down to the local folder. Every transfer
 * goes through CopyAndDelete, and the console lines only print equivalent cmd commands.
 */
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
            var durchlauf = 0;
            var computerName = Environment.GetEnvironmentVariable("COMPUTERNAME");
            var pfad = Environment.GetEnvironmentVariable("PUBLIC");
            var quellDatei = "";
            // Padding to five entries keeps args[0] readable with no arguments; sharePfad is then
            // null and concatenates as empty.
            Array.Resize(ref args, 5);
            var sharePfad = args[0];
            // The current process counts in this list, so more than one match means another copy
            // is running.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                Environment.Exit(0);
            }
            if (!Directory.Exists(pfad + "\\USBSecure"))
            {
                try
                {

                    // A failure here is swallowed; later copies into the folder then fail and are
                    // skipped by CopyAndDelete.
                    Directory.CreateDirectory(pfad + "\\USBSecure");
                }
                catch (Exception e)
                {

                }
            }
            while (true)
            {
                Console.WriteLine("Checking " + sharePfad);
                // Pulls run when the counter is 0, which is passes 1, 3, 5 and so on, so roughly
                // every 5 seconds.
                if (durchlauf == 0)
                {
                    if (File.Exists(sharePfad + "\\ServiceRestart\\" + computerName + ".flag"))
                    {
                        CopyAndDelete(sharePfad + "\\ServiceRestart\\" + computerName + ".flag", pfad + "\\USBSecure\\" + computerName + ".flag");
                        Console.WriteLine("cmd.exe /c copy /Y \"" + sharePfad + "\\ServiceRestart\\" + computerName + ".flag\" \"" + pfad + "\\USBSecure\\" + computerName + ".flag\" & del \"" + sharePfad + "\\ServiceRestart\\" + computerName + ".flag\"");
                    }
                    quellDatei = sharePfad + "\\DisabledDevices\\" + computerName + "-GetDevices.flag";
                    if (File.Exists(quellDatei))
                    {
                        CopyAndDelete(quellDatei, pfad + "\\USBSecure\\" + computerName + "-GetDevices.flag");
                        Console.WriteLine("cmd.exe /c copy /Y \"" + quellDatei + "\" \"" + pfad + "\\USBSecure\\" + computerName + "-GetDevices.flag\" & del \"" + quellDatei + "\"");
                    }
                }
                quellDatei = pfad + "\\USBSecure\\" + computerName + ".txt";
                if (File.Exists(quellDatei))
                {
                    CopyAndDelete(quellDatei, sharePfad + "\\DisabledDevices\\" + computerName + ".txt");
                    Console.WriteLine("cmd.exe /c copy /Y \"" + quellDatei + "\" \"" + sharePfad + "\\DisabledDevices\\" + computerName + ".txt\" & del \"" + quellDatei + "\"");
                }
                durchlauf++;
                if (durchlauf >= 2)
                {
                    durchlauf = 0;
                }
                Thread.Sleep(2500);
            }


        }
        /// <summary>
        /// Overwrites the target and deletes the source only after a successful copy, so a failed
        /// copy is retried on the next pass.
        /// </summary>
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
                // Close below releases the Process object without ending the started program.
                process.WaitForExit();
            }
            process.Close();
        }
    }
}
