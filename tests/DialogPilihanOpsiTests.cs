using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowPilihanOpsiDialog(title, subtitle, groupTitle, options, subtitles, defaultIndex) returns SelectedIndex.
    public class DialogPilihanOpsiTests
    {
        static RadioButton Option(DialogPilihanOpsi d, int oneBased) =>
            Ui.Field<System.Collections.Generic.List<RadioButton>>(d, "_radioButtons")[oneBased - 1];

        [Fact]
        public void Ok_ReturnsTheChosenOptionOneBased()
        {
            var options = new[] { "Semua komentar", "Belum selesai", "Sudah selesai" };
            var subtitles = new[] { "ALL", "OPEN", "DONE" };
            using (var d = new DialogPilihanOpsi("Filter Komentar", "Pilih komentar yang ditampilkan", "Filter", options, subtitles, 1))
            {
                var result = Ui.Run(d, () =>
                {
                    Option(d, 3).Checked = true;
                    Ui.Press(d, "Terapkan Perubahan");
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal((3, "Sudah selesai"), (d.SelectedIndex, d.SelectedText));
            }
        }

        [Fact]
        public void MojibakeFromTheCaller_IsRepaired()
        {
            // "–" (UTF-8 E2 80 93) and "é" (C3 A9) read as cp1252.
            const string title = "Gaya Kutipan â€“ Daftar Pustaka";
            const string option = "Format Ã©lÃ©gant â€“ APA 7";
            Assert.Equal("Format élégant – APA 7", DialogPilihanOpsi.CleanMojibake(option));

            using (var d = new DialogPilihanOpsi(title, "", "", new[] { "Harvard", option }, null, 2))
            {
                Ui.Run(d, () => Ui.Press(d, "Terapkan Perubahan"));

                Assert.Equal("Gaya Kutipan – Daftar Pustaka", d.Text);
                Assert.Equal((2, "Format élégant – APA 7"), (d.SelectedIndex, d.SelectedText));
            }
        }
    }
}
