using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowInputTeksDialog(title, subtitle, prompt, placeholder, defaultValue), called as a macro calls it: the typed text.
    public class DialogInputTeksTests
    {
        [Fact]
        public void ShowInputTeksDialog_ShowsTheCallersTexts_ReturnsTheTrimmedInput()
        {
            using (var word = new WordHost())
            {
                string[] shown = null;
                string title = null, typed = null;
                string saved = word.Show("ShowInputTeksDialog", new object[] { "Saran Judul", "", "Kata kunci topik:", "pengaruh media sosial", "media sosial" }, d =>
                {
                    (shown, title, typed) = (Ui.Texts(d), d.Text, Ui.Field<TextBox>(d, "txtInput").Text);
                    Ui.Field<TextBox>(d, "txtInput").Text = "  pengaruh media sosial terhadap prestasi \t";
                    d.AcceptButton.PerformClick();
                });

                Assert.Equal("pengaruh media sosial terhadap prestasi", saved);
                Assert.Equal(("Saran Judul", "media sosial"), (title, typed));
                Assert.Contains("Kata kunci topik:", shown);
            }
        }
    }
}
