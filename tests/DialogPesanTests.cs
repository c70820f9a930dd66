using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowPesanDialog(title, subtitle, message, type, buttons) returns ResultAction ("OK" when empty).
    public class DialogPesanTests
    {
        [Theory]
        [InlineData("YESNOCANCEL", "Ya", DialogResult.Yes, "YES")]
        [InlineData("YESNOCANCEL", "Tidak", DialogResult.No, "NO")]
        [InlineData("YESNOCANCEL", "Batal", DialogResult.Cancel, "CANCEL")]
        [InlineData("okcancel", "OK", DialogResult.OK, "OK")]            // the caller's lower case is accepted
        [InlineData("OKCANCEL", "Batal", DialogResult.Cancel, "CANCEL")]
        public void PressedButton_GivesItsAction(string buttons, string press, DialogResult expectedResult, string expectedAction)
        {
            using (var d = new DialogPesan("Hapus Komentar", "", "Hapus semua komentar di dokumen ini?", "WARNING", buttons))
            {
                var result = Ui.Run(d, () => Ui.Press(d, press));

                Assert.Equal(expectedResult, result);
                Assert.Equal(expectedAction, d.ResultAction);
            }
        }

        [Fact]
        public void ShowsItsTextsFromTheTable()
        {
            using (var d = new DialogPesan("", "", "Daftar isi diperbarui.\nHalaman: 1-40", "success"))
            {
                string[] shown = null;
                var result = Ui.Run(d, () =>
                {
                    shown = Ui.Texts(d);
                    Ui.Press(d, "Mengerti");
                });

                Assert.Equal("Pintas Paper", d.Text);                    // title left empty
                Assert.Contains("Pintas Paper", shown);
                Assert.Contains("Proses berhasil diselesaikan", shown);    // subtitle of SUCCESS, left empty
                Assert.Contains("Daftar isi diperbarui.\r\nHalaman: 1-40", shown);
                Assert.Equal((DialogResult.OK, "OK"), (result, d.ResultAction));
            }
        }
    }
}
