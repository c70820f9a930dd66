namespace AsistenSkripsi.TaskPane
{
    public static class PintasApp
    {
        public const string CurrentVersion = "3.6.0";
        internal const int CurrentVersionCode = 360;
    }
}
