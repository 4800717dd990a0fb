using System.Windows;

namespace Regular_Notification
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Event handler of the Statup event, create the MainWindow with the right type.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Statup args optional the window-type string </param>
        void Application_Startup(object sender, StartupEventArgs e)
        {
            // Exactly one argument selects the window type; with none or several, the regular
            // layout offering reboot, snooze and cancel is shown instead.
            if(e.Args.Length == 1) {
                MainWindow window = new MainWindow(e.Args[0]);
                window.Activate();
                window.Topmost = true;
                window.Show();
            }
            else {
                MainWindow window = new MainWindow("REGULAR_WITH_CANCEL");
                window.Activate();
                window.Topmost = true;
                window.Show();
            }
        }

    }
}
