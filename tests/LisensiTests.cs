using System.Linq;
using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Pintas.Backend;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // The licence as the user and macros reach it: the ribbon's "Aktivasi / Lisensi" opens DialogAktivasiLisensi (through
    // ShowLicenseDialog), whose client talks to the backend stand-in, which refuses every licence.
    public class LisensiTests
    {
        const string LicenceDialog = "Aktivasi Lisensi Pintas";
        const string Activate = "🔐  Aktivasi Lisensi Online";
        const string Unregistered = "🔓 BELUM TERDAFTAR / FREE PLAN";

        static void Ok(Form box) => box.Controls.OfType<Button>().First().PerformClick();

        [Fact]
        public void LicenceButton_OpensTheDialogDirectly_AnEmptyKeyIsWarnedWithoutAskingTheServer()
        {
            using (new PintasService())
            using (var word = new WordHost())
            {
                string status = null;
                var windows = Ui.Windows(() => word.Click("cbBtnLicense"), d =>
                {
                    Ui.Field<TextBox>(d, "txtLicenseKey").Text = "   ";
                    Ui.Press(d, Activate);
                    status = Ui.Field<Label>(d, "lblStatusMsg").Text;
                }, Ok);

                Assert.Equal(new[] { LicenceDialog, "Peringatan: Masukkan kunci lisensi terlebih dahulu di kolom input." }, windows);
                Assert.Equal("", status);
            }
        }

        [Fact]
        public void Key_IsRefusedWithTheServersMessage_AndStaysLocked()
        {
            const string key = "PINTASUH-1A2B-3C4D-5E6F";
            using (var service = new PintasService())
            using (var word = new WordHost())
            {
                string url = null, status = null;
                var windows = Ui.Windows(() => word.Click("cbBtnLicense"), d =>
                {
                    url = Ui.Field<TextBox>(d, "txtHostedApiUrl").Text;
                    Ui.Field<TextBox>(d, "txtLicenseKey").Text = key;
                    var button = Ui.Field<Button>(d, "btnAktivasi");
                    PintasService.PressAndWait(d, Activate, () => button.Enabled);
                    status = Ui.Field<Label>(d, "lblStatusMsg").Text;
                }, Ok);

                string refusal = PintasBackend.ActivationRefusal(key);
                Assert.Equal(service.Backend.BaseUrl, url);
                Assert.Equal(new[] { LicenceDialog, "Aktivasi Gagal: " + refusal }, windows);
                Assert.EndsWith(refusal, status);
                Assert.False((bool)word.Macro("IsLicenseActive"));
                Assert.Null(service.StoredValue("LicenseKey"));
            }
        }

        [Fact]
        public void StoredActiveLicence_DoesNotUnlock_AndItsHeartbeatIsRefused()
        {
            const string key = "PINTASUH-AAAA-BBBB-CCCC";
            using (var service = new PintasService())
            using (var word = new WordHost())
            {
                service.StoreLicence(key, "active", "Rina Wulandari");
                string shownKey = null, badge = null, status = null, badgeAfter = null;
                Ui.Windows(() => word.Click("cbBtnLicense"), d =>
                {
                    shownKey = Ui.Field<TextBox>(d, "txtLicenseKey").Text;
                    badge = Ui.Field<Label>(d, "lblStatusBadge").Text;
                    var refresh = Ui.Field<Button>(d, "btnDalam");
                    PintasService.PressAndWait(d, "🔄 Cek Ulang Lisensi Dalam", () => refresh.Enabled);
                    status = Ui.Field<Label>(d, "lblStatusMsg").Text;
                    badgeAfter = Ui.Field<Label>(d, "lblStatusBadge").Text;
                });

                Assert.Equal((key, "✅ AKTIF & TERBUKA"), (shownKey, badge));
                Assert.Equal("❌ Sync Error: " + PintasBackend.HeartbeatRefusal(key), status);
                Assert.Equal(Unregistered, badgeAfter);
                Assert.False((bool)word.Macro("IsLicenseActive"));
            }
        }

        [Fact]
        public void Deactivate_ClearsTheLocalLicence()
        {
            using (var service = new PintasService())
            using (var word = new WordHost())
            {
                service.StoreLicence("PINTASUH-AAAA-BBBB-CCCC", "active", "Rina Wulandari");
                string status = null, shownKey = null, badge = null;
                var windows = Ui.Windows(() => word.Click("cbBtnLicense"), d =>
                {
                    Ui.Press(d, "🗑️ Deaktiv Lokal");
                    (status, shownKey, badge) = (Ui.Field<Label>(d, "lblStatusMsg").Text, Ui.Field<TextBox>(d, "txtLicenseKey").Text, Ui.Field<Label>(d, "lblStatusBadge").Text);
                }, Ok);

                Assert.StartsWith("Konfirmasi Reset: ", windows[1]);
                Assert.Equal(("Lisensi lokal telah berhasil dinonaktifkan dan di-reset.", "", Unregistered), (status, shownKey, badge));
                Assert.Null(service.StoredValue("LicenseKey"));
                Assert.Null(PintasLicenseManager.Current.LicenseKey);
            }
        }

        [Fact]
        public void Macro_IsLicenseActive_IsFalseWithAStoredLicence_AndExecuteLogoutSilentRemovesIt()
        {
            using (var service = new PintasService())
            using (var word = new WordHost())
            {
                service.StoreLicence("PINTASUH-AAAA-BBBB-CCCC", "active", "Rina Wulandari");
                Assert.False((bool)word.Macro("IsLicenseActive"));

                word.Macro("ExecuteLogoutSilent");

                Assert.Null(service.StoredValue("LicenseKey"));
                Assert.Null(PintasLicenseManager.Current.LicenseKey);
                Assert.False((bool)word.Macro("IsLicenseActive"));
            }
        }

        [Fact]
        public void Macro_ShowRevisionFixerDialog_WithoutALicence_IsRefused_AndOpensTheLicenceDialog()
        {
            using (new PintasService())
            using (var word = new WordHost())
            {
                var windows = Ui.Windows(() => word.Macro("ShowRevisionFixerDialog"));

                // the refusal notice (a hidden text), then the licence dialog in place of the revision fixer
                Assert.Equal(2, windows.Count);
                Assert.Equal(LicenceDialog, windows[1]);
            }
        }
    }
}
