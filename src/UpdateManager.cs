namespace AsistenSkripsi.TaskPane
{
    public class UpdateManager
    {
        private static readonly UpdateManager Instance = new UpdateManager();

        public class UpdateCheckResult
        {
            public bool UpdateAvailable { get; set; }
            public bool ForceUpdate { get; set; }
            public string NextVersion { get; set; }
        }

        public static UpdateManager GetInstance()
        {
            return Instance;
        }

        public UpdateCheckResult CheckForUpdate()
        {
            AppUpdateInfo info = PintasLicenseManager.CheckForUpdateAsync(true).GetAwaiter().GetResult();
            bool hasUpdate = info != null && info.HasUpdate;
            return new UpdateCheckResult
            {
                UpdateAvailable = hasUpdate,
                ForceUpdate = hasUpdate && info.IsMandatory,
                NextVersion = hasUpdate ? info.LatestVersion : PintasApp.CurrentVersion
            };
        }
    }
}
