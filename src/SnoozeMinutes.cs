namespace Regular_Notification
{
    /// <summary>
    /// Holds the snooze text that MainWindow.InitWindow words from the snooze minutes, for the
    /// snooze layouts to read back.
    /// </summary>
    public static class SnoozeMinutes
    {
        private static string snoozeText;

        public static void SetSnoozeText(string text)
        {
            snoozeText = text;
        }

        public static string GetSnoozeText()
        {
            return snoozeText;
        }
    }
}
