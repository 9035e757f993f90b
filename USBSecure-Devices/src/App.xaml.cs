/*
 * Keeps the startup command-line arguments in a static array of exactly six non-null strings, so
 * other code can read indexes 0 to 5 directly; with no arguments mArgs stays null.
 */
namespace USBSecure_Devices
{
/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : System.Windows.Application
{
    public static string[] mArgs;

    private void App_Startup(object sender, System.Windows.StartupEventArgs e)
    {
        if (e.Args.Length != 0)
        {
            mArgs = e.Args;
            // Drops arguments past the sixth and pads with nulls, which the checks below turn into
            // empty strings; two arguments end followed by four empty strings.
            System.Array.Resize<string>(ref mArgs, 6);
            if (mArgs[0] == null)
            {
                mArgs[0] = "";
            }
            if (mArgs[1] == null)
            {
                mArgs[1] = "";
            }
            if (mArgs[2] == null)
            {
                mArgs[2] = "";
            }
            if (mArgs[3] == null)
            {
                mArgs[3] = "";
            }
            if (mArgs[4] == null)
            {
                mArgs[4] = "";
            }
            if (mArgs[5] == null)
            {
                mArgs[5] = "";
            }
        }
    }
}
}
