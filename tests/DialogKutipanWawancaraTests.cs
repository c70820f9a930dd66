using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowKutipanWawancaraDialog(selectedText), called as a macro calls it: the dialog previews the quotation as it will be
    // set; its labels and the fields it returns are hidden texts, so the test reads the preview.
    public class DialogKutipanWawancaraTests
    {
        [Fact]
        public void ShowKutipanWawancaraDialog_PreviewsTheSelectionUnderTheTrimmedAlias_AndAcceptCloses()
        {
            using (var word = new WordHost())
            {
                string[] preview = null;
                DialogResult closed = DialogResult.None;
                word.Show("ShowKutipanWawancaraDialog", new object[] { "Saya belajar setiap malam." }, d =>
                {
                    Ui.Field<RadioButton>(d, "rbWD").Checked = true;
                    Ui.Field<TextBox>(d, "txtWD_Alias").Text = " Pak Budi ";
                    preview = Ui.Field<Label>(d, "lblResult").Text.Split('\n');
                    d.AcceptButton.PerformClick();
                    closed = d.DialogResult;
                });

                Assert.Contains(preview, line => line.StartsWith("Pak Budi"));
                Assert.Contains(preview, line => line.TrimEnd('\r').EndsWith("Saya belajar setiap malam."));
                Assert.Equal(DialogResult.OK, closed);
            }
        }
    }
}
