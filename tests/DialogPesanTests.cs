using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowPesanDialog(title, subtitle, message, type, buttons), called as a macro calls it: the caller's texts in a message
    // window; its button texts and the actions it returns are hidden texts.
    public class DialogPesanTests
    {
        [Fact]
        public void ShowPesanDialog_ShowsTheCallersTitleSubtitleAndMessage_AndClosesOnItsButton()
        {
            using (var word = new WordHost())
            {
                string[] shown = null;
                string title = null;
                DialogResult closed = DialogResult.None;
                word.Show("ShowPesanDialog", new object[] { "Daftar Isi", "Pembaruan selesai", "Halaman: 1-40", "success" }, d =>
                {
                    (shown, title) = (Ui.Texts(d), d.Text);
                    d.AcceptButton.PerformClick();
                    closed = d.DialogResult;
                });

                Assert.Equal("Daftar Isi", title);
                Assert.Contains("Pembaruan selesai", shown);
                Assert.Contains("Halaman: 1-40", shown);
                Assert.Equal(DialogResult.OK, closed);
            }
        }
    }
}
