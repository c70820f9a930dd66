using System.Linq;
using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // The update manifest comes from the backend stand-in; this build is version 3.6.0 (code 360).
    public class PembaruanAplikasiTests
    {
        [Fact]
        public void Manifest361_OpensTheUpdateDialogWithBothVersionsAndTheChangelog()
        {
            using (new PintasService(361))
            {
                AppUpdateInfo info = PintasLicenseManager.CheckForUpdateAsync(false).GetAwaiter().GetResult();
                Assert.True(info.HasUpdate);

                using (var d = new DialogPembaruanAplikasi(info))
                {
                    string[] texts = null;
                    var result = Ui.Run(d, () =>
                    {
                        texts = Ui.Texts(d);
                        Ui.Press(d, "Nanti Saja");
                    });

                    Assert.Equal(DialogResult.Cancel, result);
                    Assert.Equal("Pembaruan Tersedia - Asisten Skripsi AI Pintas", d.Text);
                    Assert.Contains("Versi terpasang: v3.6.0   •   Versi terbaru: v3.6.1", texts);
                    Assert.Contains("Perbaikan daftar isi\nCaption tabel lebih cepat", texts);
                }
            }
        }

        [Fact]
        public void Manifest360_IsNoUpdate_ForcedCheckReportsTheLatest()
        {
            using (new PintasService(360))
            {
                int calls = 0;
                AppUpdateInfo offered = new AppUpdateInfo();
                AppUpdateManager.CheckForUpdatesAsync(false, i => calls++, false).GetAwaiter().GetResult();
                AppUpdateManager.CheckForUpdatesAsync(true, i => offered = i, false).GetAwaiter().GetResult();

                Assert.Equal(0, calls);
                Assert.Null(offered);
            }
        }

        [Fact]
        public void SoftwareUpdate_Later_ClosesTheModelessDialog_AndMutesThatVersionForAutomaticChecks()
        {
            using (new PintasService(361))
            {
                AppUpdateInfo offered = null;
                AppUpdateManager.CheckForUpdatesAsync(false, i => offered = i, PintasLicenseManager.IsAppUpdateDismissed()).GetAwaiter().GetResult();
                Assert.Equal(361, offered.VersionCode);

                var d = new DialogSoftwareUpdate(offered, false);
                d.Show();
                Application.DoEvents();
                Ui.Press(d, "Nanti Saja");
                Application.DoEvents();
                Assert.True(d.IsDisposed);
                Assert.True(PintasLicenseManager.IsAppUpdateDismissed());

                offered = null;
                AppUpdateManager.CheckForUpdatesAsync(false, i => offered = i, PintasLicenseManager.IsAppUpdateDismissed()).GetAwaiter().GetResult();
                Assert.Null(offered);
                AppUpdateManager.CheckForUpdatesAsync(true, i => offered = i, PintasLicenseManager.IsAppUpdateDismissed()).GetAwaiter().GetResult();
                Assert.Equal(361, offered.VersionCode);
            }
        }
    }
}
