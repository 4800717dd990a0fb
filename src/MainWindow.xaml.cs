using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using System.Reflection;
using System;
using System.Windows.Threading;




namespace Regular_Notification
{
    /// <summary>
    /// Texts, layout numbers and action-file names shared by every window type. The action strings
    /// are what the patching service reads back, so renaming one changes what the service receives.
    /// </summary>
    static class Constants
    {
        public const string imageUri = @"\Jallavan\Velleto-Enduser\jetimage.jpg";
        public const string image = @"\jetimage.jpg";
        public const string headerText = "Restart Required";
        public const string PrepatchHeaderText = "Windows Patching / Upgrade";
        public const string PrepatchDescriptionText1 = "Your computer is currently set as part of a process of important system Patching / Updates.The process will be started in a few minutes.";
        public const string PrepatchDescriptionText2 = "You can continue your work as usual, the process is carried out in the background and automatically.";
        public const string PrepatchButtonContent = "OK";
        public const string discriptinText = "Your computer needs to be restarted in order to finish the updates. Please save and close your open documents.";
        public const string forceDiscriptinText = "Notification count reached - reboot will occur after 2 minutes. Please save and close your open documents.";
        public const string installUpdateDiscriptinText = "To complete the installation of the updates please click the Install now button in the Windows Update window. When done, restart your computer manually.";
        public const string snoozeText = "Click snooze to be reminded again in 4 hours";
        public const string rebootBtnContent = "Reboot Now";
        public const string snoozeBtnContent = "Snooze";
        public const string cancelBtnContent = "Cancel";
        public const string installBtnContent = "Open Windows Update";

        /// <summary>
        /// Values are WPF device-independent units applied as Thickness margins. Without cancel,
        /// the two 100-wide buttons sit at 60 and 170, spanning 60 to 270 with a 10 gap between
        /// them.
        /// </summary>
        public const int regularWithoutCancel_RebootBtnLeftMargin = 60;
        public const int regularWithoutCancel_SnoozelBtnLeftMargin = 170;
        public const int regular_BtnTopMargin = 290;
        public const int regularWithoutCancel_BtnWidth = 100;

        public const int forceWithCancel_RebootBtnLeftMargin = 60;
        public const int forceWithCancel_CancelBtnLeftMargin = 170;

        /// <summary>
        /// One 100-wide button at 115 spans 115 to 215, the same spot the XAML gives the prepatch
        /// button.
        /// </summary>
        public const int forceWithoutCancel_RebootBtnLeftMargin = 115;

        public const int installUpdate_LeftMargin = 115;

        /// <summary>
        /// Force and install layouts hide the snooze text, so their buttons move up from 290 to 260
        /// and the window shrinks from 380 to 330. Prepatch keeps its second text block, hence 280
        /// and 360.
        /// </summary>
        public const int force_BtnTopMargin = 260;
        public const int InstallUpdate_BtnTopMargin = 260;
        public const int Prepatch_BtnTopMargin =280;
        public const int force_BtnWidth = 100;

        public const int force_windowHeight = 330;
        public const int InstallUpdate_windowHeight = 330;
        public const int Prepatch_windowHeight = 360;

        /// <summary>
        /// Both start with a backslash because they are joined to the CommonApplicationData folder
        /// by plain concatenation. On a default Windows install this gives
        /// C:\ProgramData\VelleTo\action_file.txt.
        /// </summary>
        public const string velleto_dir = @"\VelleTo";
        public const string action_file = @"\action_file.txt";
        /// <summary>
        /// Exactly one of these strings is written per run and it replaces the whole file, so the
        /// file holds only the latest choice.
        /// </summary>
        public const string reboot_action = "VelletoOnReboot";
        public const string snooze_action = "VelletoOnSnooze";
        public const string cancel_action = "VelletoOnCancel";
        public const string install_update_action = "VelletoOnInstall";
        public const string prepatch_notification_action = "VelletoPrepatch";
    }

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // Timer for closing the prepatching window after 90 seconds
        private DispatcherTimer closeTimer;

        /// <summary>
        /// Constructor with no parameters which calls the InitializeComponent method.
        /// </summary>
        public MainWindow()
        {
            // App only uses the constructor taking a type, so this one leaves the XAML defaults
            // with no texts or image set.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor with parameter of the window-type wihch calls the InitializeComponent method and the InitWindow method.
        /// </summary>
        /// <param name="type">The window-type </param>
        public MainWindow(string type)
        {
            // InitializeComponent must run first, since InitWindow writes to the named controls it
            // creates.
            this.InitializeComponent();
            InitWindow(type);
        }

        /// <summary>
        /// Calls the init methods according to the type of  the window.
        /// </summary>
        /// <param name="type"> The type of the windows</param>
        void InitWindow(string type)
        {
            // The comparison is case-sensitive. Any unknown type, including a different casing,
            // falls back to the regular layout with cancel.
            if(type.CompareTo("REGULAR_WITH_CANCEL") == 0) {
                this.InitRegularWithCancel();
            }
            else if(type.CompareTo("REGULAR_WITHOUT_CANCEL") == 0) {
                this.InitRegularWithoutCancel();
            }
            else if(type.CompareTo("FORCE_REBOOT_WITH_CANCEL") == 0) {
                this.InitForceRebootWithCancel();
            }
            else if(type.CompareTo("FORCE_REBOOT_WITHOUT_CANCEL") == 0) {
                this.InitForceRebootWithoutCancel();
            }
            else if(type.CompareTo("INSTALL_UPDATE") == 0) {
                this.InitInstallUpdate();
            }
            else if(type.CompareTo("PREPATCH_NOTIFICATION") == 0) {
                this.InitPrepatchNotification();
            }
            else {
                this.InitRegularWithCancel();
            }
        }

        /// <summary>
        /// Initialize all the fields in the main window regular type with cancel button
        /// </summary>
        void InitRegularWithCancel()
        {
            // The image is read from the running executable's folder, so jetimage.jpg must ship
            // beside it.
            String local_image_path = Directory.GetParent(Assembly.GetEntryAssembly().Location).ToString() + Constants.image;
            image.Source = new BitmapImage(new Uri(local_image_path));
            label.Content = Constants.headerText;
            discText.Text = Constants.discriptinText;
            snozeeText.Text = Constants.snoozeText;
            reboot_button.Content = Constants.rebootBtnContent;
            snooze_button.Content = Constants.snoozeBtnContent;
            cancel_button.Content = Constants.cancelBtnContent;
            // hiding the rest of the buttns
            install_update_button.Visibility = Visibility.Hidden;
            // The XAML places the install and prepatch buttons at 115, over the snooze button, so
            // they must stay hidden here or they would cover it.
            prepatch_button.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Initialize all the fields in the main window regular type without cancel button
        /// </summary>
        void InitRegularWithoutCancel()
        {
            String local_image_path = Directory.GetParent(Assembly.GetEntryAssembly().Location).ToString() + Constants.image;
            image.Source = new BitmapImage(new Uri(local_image_path));
            label.Content = Constants.headerText;
            discText.Text = Constants.discriptinText;
            snozeeText.Text = Constants.snoozeText;
            reboot_button.Content = Constants.rebootBtnContent;
            snooze_button.Content = Constants.snoozeBtnContent;
            // A hidden button still keeps its place in the grid, so the two remaining buttons are
            // moved by margin below instead of reflowing.
            cancel_button.Visibility = Visibility.Hidden;
            // hiding the rest of the buttns
            install_update_button.Visibility = Visibility.Hidden;
            prepatch_button.Visibility = Visibility.Hidden;
            // Apply margins to the buttnos
            int btnTopMargin = Constants.regular_BtnTopMargin;
            // Only left and top matter here, because the XAML aligns every button to the grid's
            // top-left corner.
            reboot_button.Margin = new Thickness(Constants.regularWithoutCancel_RebootBtnLeftMargin, btnTopMargin, 0, 0);
            snooze_button.Margin = new Thickness(Constants.regularWithoutCancel_SnoozelBtnLeftMargin, btnTopMargin, 0, 0);
        }

        /// <summary>
        /// Initialize all the fields in the main window force reboot type with cancel button
        /// </summary>
        void InitForceRebootWithCancel()
        {
            // Sets the image and labels
            String local_image_path = Directory.GetParent(Assembly.GetEntryAssembly().Location).ToString() + Constants.image;
            image.Source = new BitmapImage(new Uri(local_image_path));
            label.Content = Constants.headerText;
            discText.Text = Constants.forceDiscriptinText;
            // The force text offers no snooze, so the snooze text and button are hidden and the
            // buttons move up to 260.
            snozeeText.Visibility = Visibility.Hidden;
            reboot_button.Content = Constants.rebootBtnContent;
            snooze_button.Visibility = Visibility.Hidden;
            cancel_button.Content = Constants.cancelBtnContent;
            // hiding the rest of the buttns
            install_update_button.Visibility = Visibility.Hidden;
            prepatch_button.Visibility = Visibility.Hidden;

            // Apply margins to the buttnos
            int btnTopMargin = Constants.force_BtnTopMargin;
            reboot_button.Margin = new Thickness(Constants.forceWithCancel_RebootBtnLeftMargin, btnTopMargin, 0, 0);
            cancel_button.Margin = new Thickness(Constants.forceWithCancel_CancelBtnLeftMargin, btnTopMargin, 0, 0);
            // Change the window height
            // This relies on this window already being Application.Current.MainWindow while still
            // in its constructor. WPF assigns the first window created, and App creates only one.
            Application.Current.MainWindow.Height = Constants.force_windowHeight;

        }

        /// <summary>
        /// Initialize all the fields in the main window force reboot type without cancel button
        /// </summary>
        void InitForceRebootWithoutCancel()
        {
            // Sets the image and labels
            String local_image_path = Directory.GetParent(Assembly.GetEntryAssembly().Location).ToString() + Constants.image;
            image.Source = new BitmapImage(new Uri(local_image_path));
            label.Content = Constants.headerText;
            discText.Text = Constants.forceDiscriptinText;
            snozeeText.Visibility = Visibility.Hidden;
            reboot_button.Content = Constants.rebootBtnContent;
            snooze_button.Visibility = Visibility.Hidden;
            cancel_button.Visibility = Visibility.Hidden;
            // hiding the rest of the buttns
            install_update_button.Visibility = Visibility.Hidden;
            prepatch_button.Visibility = Visibility.Hidden;
            // Apply margins to the button
            reboot_button.Margin = new Thickness(Constants.forceWithoutCancel_RebootBtnLeftMargin, Constants.force_BtnTopMargin, 0, 0);
            // Change the window height
            Application.Current.MainWindow.Height = Constants.force_windowHeight;
        }

        /// <summary>
        ///  Initialize all the fields in the main window for install update case
        /// </summary>
        void InitInstallUpdate()
        {
            // Sets the image and labels
            String local_image_path = Directory.GetParent(Assembly.GetEntryAssembly().Location).ToString() + Constants.image;
            image.Source = new BitmapImage(new Uri(local_image_path));
            label.Content = Constants.headerText;
            discText.Text = Constants.installUpdateDiscriptinText;
            snozeeText.Visibility = Visibility.Hidden;
            reboot_button.Visibility = Visibility.Hidden;
            snooze_button.Visibility = Visibility.Hidden;
            cancel_button.Visibility = Visibility.Hidden;
            install_update_button.Content = Constants.installBtnContent;
            prepatch_button.Visibility = Visibility.Hidden;
            // Apply margins to the buttnos
            // One 120-wide button at 115 spans 115 to 235.
            install_update_button.Margin = new Thickness(Constants.installUpdate_LeftMargin, Constants.InstallUpdate_BtnTopMargin, 0, 0);
            // Change the window height
            Application.Current.MainWindow.Height = Constants.InstallUpdate_windowHeight;
        }

        /// <summary>
        /// Informational layout with a single OK button. Both text blocks carry the prepatch texts,
        /// and the window closes itself after 90 seconds.
        /// </summary>
        void InitPrepatchNotification()
        {
            // Sets the image and labels
            String local_image_path = Directory.GetParent(Assembly.GetEntryAssembly().Location).ToString() + Constants.image;
            image.Source = new BitmapImage(new Uri(local_image_path));
            label.Content = Constants.PrepatchHeaderText;
            discText.Text = Constants.PrepatchDescriptionText1;
            snozeeText.Text = Constants.PrepatchDescriptionText2;
            reboot_button.Visibility = Visibility.Hidden;
            snooze_button.Visibility = Visibility.Hidden;
            cancel_button.Visibility = Visibility.Hidden;
            install_update_button.Visibility = Visibility.Hidden;
            prepatch_button.Content = Constants.PrepatchButtonContent;
            // Apply margins to the buttnos
            prepatch_button.Margin = new Thickness(Constants.installUpdate_LeftMargin, Constants.Prepatch_BtnTopMargin, 0, 0);
            // Change the window height
            Application.Current.MainWindow.Height = Constants.Prepatch_windowHeight;

            // prepare automatic close timer for the prepatch notification
            closeTimer = new DispatcherTimer();
            closeTimer.Interval = TimeSpan.FromSeconds(90);
            closeTimer.Tick += CloseTimer_Tick;
            closeTimer.Start();

        }

        /// <summary>
        /// Timing out counts as acknowledgement: it writes the same prepatch action as the OK
        /// button.
        /// </summary>
        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            string velleto_dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Constants.velleto_dir;
            string action_file_path = velleto_dir + Constants.action_file;
            if(!Directory.Exists(velleto_dir)) {
                Directory.CreateDirectory(velleto_dir);
            }
            // WriteAllText creates or overwrites the file, leaving just the action string with no
            // trailing newline.
            File.WriteAllText(action_file_path, Constants.prepatch_notification_action);
            Application.Current.Shutdown();
            closeTimer.Stop();
        }


        /// <summary>
        /// When the reboot button is pressed we write to the reboot action to the action file and exit.
        /// </summary>
        void reboot_button_Click(object sender, RoutedEventArgs e)
        {
            // The write comes before Shutdown so the choice is on disk before the process ends. If
            // the folder or file cannot be written, the exception stops the handler before
            // Shutdown is reached.
            string velleto_dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Constants.velleto_dir;
            string action_file_path = velleto_dir + Constants.action_file;
            if(!Directory.Exists(velleto_dir)) {
                Directory.CreateDirectory(velleto_dir);
            }
            File.WriteAllText(action_file_path, Constants.reboot_action);
            Application.Current.Shutdown();

        }

        /// <summary>
        /// When the snooze button is pressed we write to the snooze action to the action file and exit.
        /// </summary>
        void snooze_button_Click(object sender, RoutedEventArgs e)
        {
            string velleto_dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Constants.velleto_dir;
            string action_file_path = velleto_dir + Constants.action_file;
            if(!Directory.Exists(velleto_dir)) {
                Directory.CreateDirectory(velleto_dir);
            }
            File.WriteAllText(action_file_path, Constants.snooze_action);
            Application.Current.Shutdown();
        }

        /// <summary>
        /// When the cancel button is pressed we write to the cancel action to the action file and exit.
        /// </summary>
        void cancel_button_Click(object sender, RoutedEventArgs e)
        {
            string velleto_dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Constants.velleto_dir;
            string action_file_path = velleto_dir + Constants.action_file;
            if(!Directory.Exists(velleto_dir)) {
                Directory.CreateDirectory(velleto_dir);
            }
            File.WriteAllText(action_file_path, Constants.cancel_action);
            Application.Current.Shutdown();
        }

        /// <summary>
        /// When the install update button is pressed we write to the install-update action to the action file and exit.
        /// </summary>
        void install_update_button_Click(object sender, RoutedEventArgs e)
        {
            string velleto_dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Constants.velleto_dir;
            string action_file_path = velleto_dir + Constants.action_file;
            if(!Directory.Exists(velleto_dir)) {
                Directory.CreateDirectory(velleto_dir);
            }
            File.WriteAllText(action_file_path, Constants.install_update_action);
            Application.Current.Shutdown();
        }

        void prepatch_button_Click(object sender, RoutedEventArgs e)
        {
            // This writes the same action as the 90-second timeout, so the action file cannot tell
            // a click from an automatic close.
            string velleto_dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Constants.velleto_dir;
            string action_file_path = velleto_dir + Constants.action_file;
            if(!Directory.Exists(velleto_dir)) {
                Directory.CreateDirectory(velleto_dir);
            }
            File.WriteAllText(action_file_path, Constants.prepatch_notification_action);
            Application.Current.Shutdown();
        }
    }
}
