using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // The update job as a macro starts it: ShowUpdateDialog returns at once and, when the check against the backend
    // stand-in's manifest ends, opens its window on a thread of its own. This build is version 3.6.0 (code 360).
    public class PembaruanAplikasiTests
    {
        [Fact]
        public void Manifest361_IsOffered_LaterMutesThatVersionForAutomaticChecksOnly()
        {
            using (new PintasService(361))
            using (var word = new WordHost())
            {
                word.Macro("ShowUpdateDialog", false);
                Form offer = Opened();
                string[] texts = (string[])offer.Invoke(new Func<string[]>(() => Ui.Texts(offer)));
                Assert.Equal("Pembaruan Tersedia - Asisten Skripsi AI Pintas", offer.Text);
                Assert.Contains("Versi terpasang: v3.6.0   •   Versi terbaru: v3.6.1", texts);
                Assert.Contains("Perbaikan daftar isi\nCaption tabel lebih cepat", texts);

                offer.Invoke(new Action(() => Ui.Press(offer, "Nanti Saja")));
                Assert.Null(Opened(2));
                Assert.True(PintasLicenseManager.IsAppUpdateDismissed());

                word.Macro("ShowUpdateDialog", false);
                Assert.Null(Opened(2));
                word.Macro("ShowUpdateDialog", true);
                Form again = Opened();
                Assert.Equal(offer.Text, again.Text);
                again.Invoke(new Action(() => Ui.Press(again, "Nanti Saja")));
                Assert.Null(Opened(2));
            }
        }

        [Fact]
        public void Manifest360_IsNoUpdate_OnlyTheUsersOwnCheckSaysSo()
        {
            using (new PintasService(360))
            using (var word = new WordHost())
            {
                word.Macro("ShowUpdateDialog", false);
                Assert.Null(Opened(2));

                word.Macro("ShowUpdateDialog", true);
                Form box = Opened();
                Assert.Equal("System.Windows.Forms.MessageBox+MessageBoxForm", box.GetType().FullName);   // its texts are hidden
                box.Invoke(new Action(() => box.Controls.OfType<Button>().First().PerformClick()));
                Assert.Null(Opened(2));
            }
        }

        /// <summary>The window open on screen within <paramref name="seconds"/> (null when none).</summary>
        static Form Opened(int seconds = 15)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until)
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
                if (form != null) return form;
                Thread.Sleep(50);
            }
            return null;
        }
    }
}
