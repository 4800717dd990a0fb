/*
 * Shows one topmost notification window at startup, built from the command line.
 */
using System.Windows;


namespace Regular_Notification
{
    public partial class App : Application
    {
        /// <summary>
        /// Exactly two arguments are read as window type, then snooze minutes; any other count uses
        /// the defaults below.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (e.Args.Length == 2)
            {
                MainWindow wnd = new MainWindow(e.Args[0], e.Args[1]);
                wnd.Activate();
                wnd.Topmost = true;
                wnd.Show();
            }
            else
            {
                MainWindow wnd = new MainWindow("REGULAR_WITH_CANCEL", "240");
                wnd.Activate();
                wnd.Topmost = true;
                wnd.Show();
            }
        }
    }
}
