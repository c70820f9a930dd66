using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Dialog pembaruan yang dibuka AppUpdateManager. "Nanti Saja" menutup dialog (juga saat tampil non-modal) dan,
    /// pada pemeriksaan otomatis, menunda versi ini sampai ada versi yang lebih baru.
    /// </summary>
    public class DialogSoftwareUpdate : DialogPembaruanAplikasi
    {
        public DialogSoftwareUpdate(AppUpdateInfo info, bool forceShow) : base(info)
        {
            Button later = CancelButton as Button;
            if (later == null) return;
            later.Click += (s, e) =>
            {
                if (!forceShow && info != null && info.HasUpdate)
                    PintasLicenseManager.DismissAppUpdate(info.VersionCode);
                DialogResult = DialogResult.Cancel;
                Close();
            };
        }
    }
}
