/*
 * Shows a single restart or patching prompt whose text, visible buttons and layout depend on a
 * type string, then reports the user's choice through a file. The two-argument constructor turns
 * the minutes into a snooze sentence, then InitWindow picks one Init method that fills the
 * controls, hides unused buttons, moves the rest and sometimes resizes the window. Each button
 * handler overwrites one shared action file with a fixed token and shuts the application down. The
 * prepatch layout also closes itself after 90 seconds by writing its OK token.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;


namespace Regular_Notification
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created and started only by InitPrepatchNotification; it stays null for every other
        /// layout.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer closeTimer;
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run first so the named controls exist before InitWindow writes
        /// to them.
        /// </summary>
        public MainWindow(string type, string minutes)
        {
            InitializeComponent();
            InitWindow(type, minutes);
        }

        /// <summary>
        /// Splits a minute count into hours and remaining minutes and builds a sentence with
        /// singular or plural units, e.g. "240" gives 4 hours and 0 minutes, so "4 hours"; "90"
        /// gives "1 hour and 30 minutes".
        /// </summary>
        private string GenerateSnoozeMessage(string snoozeMin)
        {
            // int.Parse throws on text that is not a whole number, which stops the window from
            // being constructed.
            int snoozeMinValue = int.Parse(snoozeMin);
            int hours = snoozeMinValue / 60;
            int minutes = snoozeMinValue % 60;

            // Branches go from most to least detailed; a unit is plural only when its count is
            // above one.
            if ((hours > 0) && (minutes > 0))
            {
                return string.Format("Click snooze to be reminded again in {0} hour{1} and {2} minute{3}.", hours, hours > 1 ? "s" : "", minutes, minutes > 1 ? "s" : "");
            }
            else if (hours > 0)
            {
                return string.Format("Click snooze to be reminded again in {0} hour{1}.", hours, hours > 1 ? "s" : "");
            }
            else if (minutes > 0)
            {
                return string.Format("Click snooze to be reminded again in {0} minute{1}.", minutes, minutes > 1 ? "s" : "");
            }
            else
            {
                // Reached for zero and also for negative input, since a negative count yields no
                // positive part, e.g. "-30" gives 0 hours and -30 minutes.
                return "Click snooze to be reminded again in 4 hours.";
            }
        }
        
        /// <summary>
        /// Sets the snooze text first, then dispatches on an exact, case-sensitive match of the
        /// type.
        /// </summary>
        private void InitWindow(string type, string minutes)
        {
            // Done before any Init method because the layouts that show snooze text read it back
            // through SnoozeMinutes.GetSnoozeText.
            SnoozeMinutes.SetSnoozeText(GenerateSnoozeMessage(minutes));

            if (type.CompareTo("REGULAR_WITH_CANCEL") == 0)
            {
                InitRegularWithCancel();
            }
            else if (type.CompareTo("REGULAR_WITHOUT_CANCEL") == 0)
            {
                InitRegularWithoutCancel();
            }
            else if (type.CompareTo("FORCE_REBOOT_WITH_CANCEL") == 0)
            {
                InitForceRebootWithCancel();
            }
            else if (type.CompareTo("FORCE_REBOOT_WITHOUT_CANCEL") == 0)
            {
                InitForceRebootWithoutCancel();
            }
            else if (type.CompareTo("INSTALL_UPDATE") == 0)
            {
                InitInstallUpdate();
            }
            else if (type.CompareTo("PREPATCH_NOTIFICATION") == 0)
            {
                InitPrepatchNotification();
            }
            else
            {
                // Unknown type strings fall back to the cancellable restart layout, the same one
                // App uses by default.
                InitRegularWithCancel();
            }
        }
        
        /// <summary>
        /// Keeps all three restart buttons at their XAML positions and hides only the install and
        /// prepatch buttons.
        /// </summary>
        private void InitRegularWithCancel()
        {
            // The image is expected beside the entry executable, so the path does not depend on
            // the working directory.
            string logoPath = Directory.GetParent(Assembly.GetEntryAssembly().Location) + @"\jetimage.jpg";

            image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(logoPath));

            label.Content = "Restart Required";

            discText.Text = "Your computer needs to be restarted in order to finish the updates. Please save and close your open documents.";

            snozeeText.Text = SnoozeMinutes.GetSnoozeText();

            reboot_button.Content = "Reboot Now";

            snooze_button.Content = "Snooze";

            cancel_button.Content = "Cancel";

            // Hidden keeps the element's layout space, unlike Collapsed; the visible buttons are
            // placed by their margins.
            install_update_button.Visibility = Visibility.Hidden;
            prepatch_button.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Same as the cancellable restart layout but without Cancel, leaving Reboot Now and
        /// Snooze.
        /// </summary>
        private void InitRegularWithoutCancel()
        {
            string logoPath = Directory.GetParent(Assembly.GetEntryAssembly().Location) + @"\jetimage.jpg";

            image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(logoPath));

            label.Content = "Restart Required";

            discText.Text = "Your computer needs to be restarted in order to finish the updates. Please save and close your open documents.";

            snozeeText.Text = SnoozeMinutes.GetSnoozeText();

            reboot_button.Content = "Reboot Now";

            snooze_button.Content = "Snooze";

            cancel_button.Visibility = Visibility.Hidden;
            install_update_button.Visibility = Visibility.Hidden;
            prepatch_button.Visibility = Visibility.Hidden;

            //repose the active buttons

            int buttonX = 60;
            int buttonX2 = 170;
            int buttonY = 290;

            // The two remaining buttons go on one row at top offset 290, left offsets 60 and 170,
            // measured from the container's top-left corner.
            reboot_button.Margin = new System.Windows.Thickness(buttonX, buttonY, 0, 0);
            snooze_button.Margin = new System.Windows.Thickness(buttonX2, buttonY, 0, 0);
        }

        /// <summary>
        /// Forced-reboot layout: no snooze sentence or Snooze button, Reboot Now and Cancel moved
        /// up to offset 260, and the window set to height 330.
        /// </summary>
        private void InitForceRebootWithCancel()
        {
            string logoPath = Directory.GetParent(Assembly.GetEntryAssembly().Location) + @"\jetimage.jpg";

            image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(logoPath));

            label.Content = "Restart Required";

            discText.Text = "Notification count reached - reboot will occur after 2 minutes. Please save and close your open documents.";

            // Hidden rather than filled, since Snooze is not offered here.
            snozeeText.Visibility = Visibility.Hidden;

            reboot_button.Content = "Reboot Now";

            snooze_button.Visibility = Visibility.Hidden;

            cancel_button.Content = "Cancel";

            install_update_button.Visibility = Visibility.Hidden;
            prepatch_button.Visibility = Visibility.Hidden;

            int buttonX = 60;
            int buttonX2 = 170;
            int buttonY = 260;

            reboot_button.Margin = new System.Windows.Thickness(buttonX, buttonY, 0, 0);
            cancel_button.Margin = new System.Windows.Thickness(buttonX2, buttonY, 0, 0);

            int windowHight = 330;

            // Application.Current.MainWindow is this window, because WPF assigns the first window
            // created to it, so this resizes the prompt itself.
            System.Windows.Application.Current.MainWindow.Height = windowHight;
        }

        /// <summary>
        /// Like the forced layout with Cancel, but Reboot Now is the only button, placed alone at
        /// left offset 115.
        /// </summary>
        private void InitForceRebootWithoutCancel()
        {
            string logoPath = Directory.GetParent(Assembly.GetEntryAssembly().Location) + @"\jetimage.jpg";

            image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(logoPath));

            label.Content = "Restart Required";

            discText.Text = "Notification count reached - reboot will occur after 2 minutes. Please save and close your open documents.";

            snozeeText.Visibility = Visibility.Hidden;

            reboot_button.Content = "Reboot Now";

            snooze_button.Visibility = Visibility.Hidden;

            cancel_button.Visibility = Visibility.Hidden;

            install_update_button.Visibility = Visibility.Hidden;
            prepatch_button.Visibility = Visibility.Hidden;

            int buttonX = 115;
            int buttonY = 260;

            reboot_button.Margin = new System.Windows.Thickness(buttonX, buttonY, 0, 0);

            int windowHight = 330;

            System.Windows.Application.Current.MainWindow.Height = windowHight;
        }

        /// <summary>
        /// Hides every restart control and shows only the install button, whose click handler
        /// writes its token and exits.
        /// </summary>
        private void InitInstallUpdate()
        {
            string logoPath = Directory.GetParent(Assembly.GetEntryAssembly().Location) + @"\jetimage.jpg";

            image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(logoPath));

            label.Content = "Restart Required";

            discText.Text = "To complete the installation of the updates please click the Install now button in the Windows Update window. When done, restart your computer manually.";

            snozeeText.Visibility = Visibility.Hidden;

            reboot_button.Visibility = Visibility.Hidden;

            snooze_button.Visibility = Visibility.Hidden;

            cancel_button.Visibility = Visibility.Hidden;

            install_update_button.Content = "Open Windows Update";

            prepatch_button.Visibility = Visibility.Hidden;

            int buttonX = 115;
            int buttonY = 260;

            install_update_button.Margin = new System.Windows.Thickness(buttonX, buttonY, 0, 0);

            int windowHight = 330;

            System.Windows.Application.Current.MainWindow.Height = windowHight;
        }

        /// <summary>
        /// The only layout with a timer: shows an informational message with a single OK button at
        /// offset 280, sets the window height to 360 and schedules an automatic close.
        /// </summary>
        private void InitPrepatchNotification()
        {
            string logoPath = Directory.GetParent(Assembly.GetEntryAssembly().Location) + @"\jetimage.jpg";

            image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(logoPath));

            label.Content = "Windows Patching / Upgrade";

            discText.Text = "Your computer is currently set as part of a process of important system Patching / Updates." +
                            "The process will be started in a few minutes.";

            // The snooze text control is reused here for a second informational sentence instead
            // of a snooze message.
            snozeeText.Text = "You can continue your work as usual, the process is carried out in the background and automatically.";

            reboot_button.Visibility = Visibility.Hidden;

            snooze_button.Visibility = Visibility.Hidden;

            cancel_button.Visibility = Visibility.Hidden;

            install_update_button.Visibility = Visibility.Hidden;

            prepatch_button.Content = "OK";

            int buttonX = 115;
            int buttonY = 280;

            prepatch_button.Margin = new System.Windows.Thickness(buttonX, buttonY, 0, 0);

            int windowHeight = 360;

            System.Windows.Application.Current.MainWindow.Height = windowHeight;

            // Start the dispatcher timer
            closeTimer = new System.Windows.Threading.DispatcherTimer();
            // DispatcherTimer raises Tick on the UI thread, so the handler can shut the
            // application down directly; the first tick comes 90 seconds after Start.
            closeTimer.Interval = TimeSpan.FromSeconds(90); // Set the initial interval to 90 seconds
            closeTimer.Tick += CloseTimer_Tick;
            closeTimer.Start();
        }

        /// <summary>
        /// Runs on the first tick and acts as if OK were pressed, writing the same token before
        /// shutting down.
        /// </summary>
        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            // Close the window after the specified time
            
            string fileValue = "VelletoPrepatch";

            // CommonApplicationData is the machine-wide data folder, so the file location is the
            // same for every user and for any process that reads it.
            string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string folderPath = Path.Combine(commonAppDataPath, "VelleTo");
            string filePath = Path.Combine(folderPath, "action_file.txt");

            // Creates the folder on first use so WriteAllText does not fail with
            // DirectoryNotFoundException.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            // WriteAllText replaces the whole file, so it holds only the token from the most
            // recent action.
            File.WriteAllText(filePath, fileValue);

            System.Windows.Application.Current.Shutdown();
            closeTimer.Stop();
        }
        /// <summary>
        /// Records that the user chose Reboot Now and exits; the file token is the prompt's only
        /// output, and no reboot is started here.
        /// </summary>
        private void reboot_button_Click(object sender, RoutedEventArgs e)
        {
            string fileValue = "VelletoOnReboot";

            string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string folderPath = Path.Combine(commonAppDataPath, "VelleTo");
            string filePath = Path.Combine(folderPath, "action_file.txt");

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            File.WriteAllText(filePath, fileValue);

            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Records a snooze choice and exits; only the fixed token is written, not the snooze
        /// length.
        /// </summary>
        private void snooze_button_Click(object sender, RoutedEventArgs e)
        {
            string fileValue = "VelletoOnSnooze";

            string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string folderPath = Path.Combine(commonAppDataPath, "VelleTo");
            string filePath = Path.Combine(folderPath, "action_file.txt");

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            File.WriteAllText(filePath, fileValue);

            System.Windows.Application.Current.Shutdown();
        }

        private void cancel_button_Click(object sender, RoutedEventArgs e)
        {
            string fileValue = "VelletoOnCancel";

            string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string folderPath = Path.Combine(commonAppDataPath, "VelleTo");
            string filePath = Path.Combine(folderPath, "action_file.txt");

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            File.WriteAllText(filePath, fileValue);

            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Records that Open Windows Update was clicked and exits, using the same folder and file
        /// as the other handlers.
        /// </summary>
        private void install_update_button_Click(object sender, RoutedEventArgs e)
        {
            string fileValue = "VelletoOnInstall";

            string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string folderPath = Path.Combine(commonAppDataPath, "VelleTo");
            string filePath = Path.Combine(folderPath, "action_file.txt");

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            File.WriteAllText(filePath, fileValue);

            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Writes the same token as the prepatch timeout, so a reader of the file cannot tell a
        /// click from the 90-second close.
        /// </summary>
        private void prepatch_button_Click(object sender, RoutedEventArgs e)
        {
            string fileValue = "VelletoPrepatch";

            string commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string folderPath = Path.Combine(commonAppDataPath, "VelleTo");
            string filePath = Path.Combine(folderPath, "action_file.txt");

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            File.WriteAllText(filePath, fileValue);

            System.Windows.Application.Current.Shutdown();
        }
    }
}
