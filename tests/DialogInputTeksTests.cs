using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowInputTeksDialog(title, subtitle, prompt, placeholder, defaultValue) returns InputValue after OK.
    public class DialogInputTeksTests
    {
        [Fact]
        public void Save_ReturnsTheTrimmedInput()
        {
            using (var d = new DialogInputTeks("Judul Bab", "Ganti judul bab terpilih", "Judul baru:", "BAB II TINJAUAN PUSTAKA", "BAB II"))
            {
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<TextBox>(d, "txtInput").Text = "  BAB II KAJIAN TEORI \t";
                    Ui.Press(d, "Simpan");
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("BAB II KAJIAN TEORI", d.InputValue);
            }
        }

        [Fact]
        public void ShowsItsTextsFromTheTable()
        {
            using (var d = new DialogInputTeks("Saran Judul", "", "Kata kunci topik:", "pengaruh media sosial"))
            {
                string[] shown = null;
                Ui.Run(d, () => shown = Ui.Texts(d));

                Assert.Equal("Saran Judul", d.Text);
                Assert.Equal("Segoe UI", d.Font.OriginalFontName);
                Assert.Contains("Isi kolom di bawah ini, lalu tekan Simpan.", shown);   // subtitle left empty
                Assert.Contains("Contoh: pengaruh media sosial", shown);
                Assert.Contains("Simpan", shown);
                Assert.Contains("Batal", shown);
            }
        }
    }
}
