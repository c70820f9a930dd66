using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowPesanDialog(title, subtitle, message, type, buttons), called as a macro calls it: the pressed button's action.
    public class DialogPesanTests
    {
        [Theory]
        [InlineData("YESNOCANCEL", "Ya", "YES")]
        [InlineData("YESNOCANCEL", "Tidak", "NO")]
        [InlineData("YESNOCANCEL", "Batal", "CANCEL")]
        [InlineData("okcancel", "OK", "OK")]            // the caller's lower case is accepted
        [InlineData("OKCANCEL", "Batal", "CANCEL")]
        public void ShowPesanDialog_ReturnsThePressedButtonsAction(string buttons, string press, string expected)
        {
            using (var word = new WordHost())
            {
                string result = word.Show("ShowPesanDialog", new object[] { "Hapus Komentar", "", "Hapus semua komentar di dokumen ini?", "WARNING", buttons }, d => Ui.Press(d, press));

                Assert.Equal(expected, result);
            }
        }

        [Fact]
        public void ShowPesanDialog_TitleAndSubtitleLeftEmpty_AndButtonsOmitted_ShowsTheDefaults()
        {
            using (var word = new WordHost())
            {
                string[] shown = null;
                string title = null;
                string result = word.Show("ShowPesanDialog", new object[] { "", "", "Daftar isi diperbarui.\nHalaman: 1-40", "success" }, d =>
                {
                    (shown, title) = (Ui.Texts(d), d.Text);
                    Ui.Press(d, "Mengerti");
                });

                Assert.Equal("OK", result);
                Assert.Equal("Pintas Paper", title);
                Assert.Contains("Pintas Paper", shown);
                Assert.Contains("Proses berhasil diselesaikan", shown);    // subtitle of SUCCESS
                Assert.Contains("Daftar isi diperbarui.\r\nHalaman: 1-40", shown);
            }
        }
    }
}
