using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowRentangHalamanDialog(startPage, endPage, totalPages), called as a macro calls it: OK|start|end|format|restart, or CANCEL.
    public class DialogRentangHalamanTests
    {
        const string Apply = "Terapkan ke Halaman";

        [Fact]
        public void ShowRentangHalamanDialog_ReturnsTheRangeAndFormat_RaisingTheEndPage_OrCancel()
        {
            using (var word = new WordHost())
            {
                string raised = word.Show("ShowRentangHalamanDialog", new object[] { 1, 5, 40 }, d =>
                {
                    Ui.Field<NumericUpDown>(d, "nudStart").Value = 12;
                    Ui.Press(d, Apply);
                });
                string chosen = word.Show("ShowRentangHalamanDialog", new object[] { 3, 9, 40 }, d =>
                {
                    Ui.Field<RadioButton>(d, "rbLetterDash").Checked = true;
                    Ui.Field<CheckBox>(d, "chkRestart").Checked = false;
                    Ui.Press(d, Apply);
                });
                string cancelled = word.Show("ShowRentangHalamanDialog", new object[] { 3, 9, 40 }, Ui.Cancel);

                Assert.Equal("OK|12|12|DECIMAL|1", raised);
                Assert.Equal("OK|3|9|LOWER_LETTER_DASH|0", chosen);
                Assert.Equal("CANCEL", cancelled);
            }
        }
    }
}
