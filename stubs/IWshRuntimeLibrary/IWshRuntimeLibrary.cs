// Stand-in for the COM type library "Windows Script Host Object Model" (IWshRuntimeLibrary,
// wshom.ocx), which `dotnet build` cannot reference. Only what the installer's MainWindow calls:
// WshShell.CreateShortcut and IWshShortcut (TargetPath, Arguments, WorkingDirectory, Description,
// IconLocation, WindowStyle, Save). Save creates the .lnk late-bound through the ProgID
// WScript.Shell, so it works wherever Windows' script host is installed.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        int WindowStyle { get; set; }
        void Save();
    }

    public class WshShell
    {
        // like the COM method: returns the shortcut as object, the caller casts it to IWshShortcut
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string pathLink;

        public WshShortcut(string pathLink)
        {
            this.pathLink = pathLink;
        }

        public string TargetPath { get; set; } = "";
        public string Arguments { get; set; } = "";
        public string WorkingDirectory { get; set; } = "";
        public string Description { get; set; } = "";
        public string IconLocation { get; set; } = "";
        public int WindowStyle { get; set; } = 1;

        public void Save()
        {
            // throws if the script host (ProgID WScript.Shell) is not there
            Type shellType = Type.GetTypeFromProgID("WScript.Shell", true);
            object shell = Activator.CreateInstance(shellType);
            object link = null;
            try
            {
                link = shellType.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell, new object[] { pathLink });
                Set(link, "TargetPath", TargetPath);
                Set(link, "Arguments", Arguments);
                Set(link, "WorkingDirectory", WorkingDirectory);
                Set(link, "Description", Description);
                Set(link, "IconLocation", IconLocation);
                Set(link, "WindowStyle", WindowStyle);
                link.GetType().InvokeMember("Save", BindingFlags.InvokeMethod, null, link, null);
            }
            finally
            {
                if (link != null && Marshal.IsComObject(link))
                {
                    Marshal.ReleaseComObject(link);
                }
                if (Marshal.IsComObject(shell))
                {
                    Marshal.ReleaseComObject(shell);
                }
            }
        }

        private static void Set(object link, string name, object value)
        {
            link.GetType().InvokeMember(name, BindingFlags.SetProperty, null, link, new object[] { value });
        }
    }
}
