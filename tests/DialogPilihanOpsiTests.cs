using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowPilihanOpsiDialog(title, subtitle, groupTitle, options, subtitles, defaultIndex), called as a macro calls it with
    // VBA arrays (Array(...) is an object[]; a String array a string[]): the chosen option, one-based.
    public class DialogPilihanOpsiTests
    {
        static RadioButton Option(Form d, int oneBased) => Ui.Field<List<RadioButton>>(d, "_radioButtons")[oneBased - 1];

        [Fact]
        public void ShowPilihanOpsiDialog_ReturnsTheChosenOptionOneBased()
        {
            using (var word = new WordHost())
            {
                var options = new object[] { "Semua komentar", "Belum selesai", "Sudah selesai" };   // Array("Semua komentar", …)
                var subtitles = new[] { "ALL", "OPEN", "DONE" };
                var fromOne = Array.CreateInstance(typeof(string), new[] { 3 }, new[] { 1 });       // Dim opsi(1 To 3) As String
                options.CopyTo(fromOne, 1);
                string shown = null;
                Func<int, Action<Form>> choose = n => d =>
                {
                    shown = Option(d, n).Text;
                    Option(d, n).Checked = true;
                    Ui.Press(d, "Terapkan Perubahan");
                };

                string third = word.Show("ShowPilihanOpsiDialog", new object[] { "Filter Komentar", "Pilih komentar yang ditampilkan", "Filter", options, subtitles, 1 }, choose(3));
                Assert.Equal(("3", "Sudah selesai"), (third, shown));
                string second = word.Show("ShowPilihanOpsiDialog", new object[] { "Filter Komentar", "", "Filter", fromOne, null }, choose(2));
                Assert.Equal(("2", "Belum selesai"), (second, shown));
            }
        }

        [Fact]
        public void ShowPilihanOpsiDialog_RepairsMojibakeFromTheCaller()
        {
            // "–" (UTF-8 E2 80 93) and "é" (C3 A9) read as cp1252.
            using (var word = new WordHost())
            {
                string title = null, option = null;
                string chosen = word.Show("ShowPilihanOpsiDialog", new object[] { "Gaya Kutipan â€“ Daftar Pustaka", "", "", new object[] { "Harvard", "Format Ã©lÃ©gant â€“ APA 7" }, null, 2 }, d =>
                {
                    (title, option) = (d.Text, Option(d, 2).Text);
                    Ui.Press(d, "Terapkan Perubahan");
                });

                Assert.Equal("2", chosen);
                Assert.Equal(("Gaya Kutipan – Daftar Pustaka", "Format élégant – APA 7"), (title, option));
            }
        }
    }
}
