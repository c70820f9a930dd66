namespace AsistenSkripsi.TaskPane
{
    public static class AppUpdateChecker
    {
        public static string AppVersion => PintasApp.CurrentVersion;
    }
}
