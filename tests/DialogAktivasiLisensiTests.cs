using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Pintas.Backend;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowLicenseDialog opens DialogAktivasiLisensi; the client talks to the backend stand-in, which refuses every licence.
    public class DialogAktivasiLisensiTests
    {
        const string Activate = "🔐  Aktivasi Lisensi Online";

        [Fact]
        public void EmptyKey_WarnsWithoutAskingTheServer()
        {
            using (new PintasService())
            using (var d = new DialogAktivasiLisensi())
            {
                string box = null;
                Ui.Run(d, () =>
                {
                    Ui.Field<TextBox>(d, "txtLicenseKey").Text = "   ";
                    box = Ui.AnswerMessageBox(() => Ui.Press(d, Activate));
                });

                Assert.Equal("Peringatan: Masukkan kunci lisensi terlebih dahulu di kolom input.", box);
                Assert.Equal("", Ui.Field<Label>(d, "lblStatusMsg").Text);
            }
        }

        [Fact]
        public void Key_IsRefusedWithTheServersMessage_AndStaysLocked()
        {
            const string key = "PINTASUH-1A2B-3C4D-5E6F";
            using (var service = new PintasService())
            using (var d = new DialogAktivasiLisensi())
            {
                string box = null;
                Ui.Run(d, () =>
                {
                    Assert.Equal(service.Backend.BaseUrl, Ui.Field<TextBox>(d, "txtHostedApiUrl").Text);
                    Ui.Field<TextBox>(d, "txtLicenseKey").Text = key;
                    var button = Ui.Field<Button>(d, "btnAktivasi");
                    box = Ui.AnswerMessageBox(() => PintasService.PressAndWait(d, Activate, () => button.Enabled));
                });

                string refusal = PintasBackend.ActivationRefusal(key);
                Assert.Equal("Aktivasi Gagal: " + refusal, box);
                Assert.Equal("❌ Gagal: " + refusal, Ui.Field<Label>(d, "lblStatusMsg").Text);
                Assert.False(PintasLicenseManager.IsLoggedInAndActive);
                Assert.Null(service.StoredValue("LicenseKey"));
            }
        }

        [Fact]
        public void StoredActiveLicence_DoesNotUnlock_AndItsHeartbeatIsRefused()
        {
            const string key = "PINTASUH-AAAA-BBBB-CCCC";
            using (var service = new PintasService())
            {
                service.StoreLicence(key, "active", "Rina Wulandari");
                using (var d = new DialogAktivasiLisensi())
                {
                    Ui.Run(d, () =>
                    {
                        Assert.Equal(key, Ui.Field<TextBox>(d, "txtLicenseKey").Text);
                        Assert.Equal("✅ AKTIF & TERBUKA", Ui.Field<Label>(d, "lblStatusBadge").Text);
                        Assert.False(PintasLicenseManager.IsLoggedInAndActive);

                        var refresh = Ui.Field<Button>(d, "btnDalam");
                        PintasService.PressAndWait(d, "🔄 Cek Ulang Lisensi Dalam", () => refresh.Enabled);
                    });

                    Assert.Equal("❌ Sync Error: " + PintasBackend.HeartbeatRefusal(key), Ui.Field<Label>(d, "lblStatusMsg").Text);
                    Assert.Equal("🔓 BELUM TERDAFTAR / FREE PLAN", Ui.Field<Label>(d, "lblStatusBadge").Text);
                    Assert.False(PintasLicenseManager.IsLoggedInAndActive);
                }
            }
        }

        [Fact]
        public void Deactivate_ClearsTheLocalLicence()
        {
            using (var service = new PintasService())
            {
                service.StoreLicence("PINTASUH-AAAA-BBBB-CCCC", "active", "Rina Wulandari");
                using (var d = new DialogAktivasiLisensi())
                {
                    string box = null;
                    Ui.Run(d, () => box = Ui.AnswerMessageBox(() => Ui.Press(d, "🗑️ Deaktiv Lokal")));

                    Assert.StartsWith("Konfirmasi Reset: ", box);
                    Assert.Equal("Lisensi lokal telah berhasil dinonaktifkan dan di-reset.", Ui.Field<Label>(d, "lblStatusMsg").Text);
                    Assert.Equal("", Ui.Field<TextBox>(d, "txtLicenseKey").Text);
                    Assert.Equal("🔓 BELUM TERDAFTAR / FREE PLAN", Ui.Field<Label>(d, "lblStatusBadge").Text);
                    Assert.Null(service.StoredValue("LicenseKey"));
                    Assert.Null(PintasLicenseManager.Current.LicenseKey);
                }
            }
        }
    }
}
