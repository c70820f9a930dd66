using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowInputTeksDialog(title, subtitle, prompt, placeholder, defaultValue), called as a macro calls it: the typed text, or CANCEL.
    public class DialogInputTeksTests
    {
        [Fact]
        public void ShowInputTeksDialog_ShowsItsTexts_ReturnsTheTrimmedInput_OrCancel()
        {
            using (var word = new WordHost())
            {
                string[] shown = null;
                string title = null, font = null;
                string saved = word.Show("ShowInputTeksDialog", new object[] { "Saran Judul", "", "Kata kunci topik:", "pengaruh media sosial" }, d =>
                {
                    (shown, title, font) = (Ui.Texts(d), d.Text, d.Font.OriginalFontName);
                    Ui.Field<TextBox>(d, "txtInput").Text = "  pengaruh media sosial terhadap prestasi \t";
                    Ui.Press(d, "Simpan");
                });
                string cancelled = word.Show("ShowInputTeksDialog", new object[] { "Judul Bab", "Ganti judul bab terpilih", "Judul baru:", "", "BAB II" }, Ui.Cancel);

                Assert.Equal("pengaruh media sosial terhadap prestasi", saved);
                Assert.Equal("CANCEL", cancelled);
                Assert.Equal(("Saran Judul", "Segoe UI"), (title, font));
                Assert.Contains("Isi kolom di bawah ini, lalu tekan Simpan.", shown);   // subtitle left empty
                Assert.Contains("Contoh: pengaruh media sosial", shown);
                Assert.Contains("Batal", shown);
            }
        }
    }
}
