using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowRentangHalamanDialog(startPage, endPage, totalPages), called as a macro calls it. The wrapper formats the choices
    // with a hidden format string, so the test reads them off the dialog it opened: start|end|restart.
    public class DialogRentangHalamanTests
    {
        const string Apply = "Terapkan ke Halaman";

        static string Choices(Form d)
        {
            var r = (DialogRentangHalaman)d;
            return string.Join("|", r.StartPage, r.EndPage, r.RestartNumbering);
        }

        [Fact]
        public void ShowRentangHalamanDialog_GivesTheRange_RaisingTheEndPage()
        {
            using (var word = new WordHost())
            {
                string raised = null, chosen = null;
                word.Show("ShowRentangHalamanDialog", new object[] { 1, 5, 40 }, d =>
                {
                    Ui.Field<NumericUpDown>(d, "nudStart").Value = 12;
                    Ui.Press(d, Apply);
                    raised = Choices(d);
                });
                word.Show("ShowRentangHalamanDialog", new object[] { 3, 9, 40 }, d =>
                {
                    Ui.Field<CheckBox>(d, "chkRestart").Checked = false;
                    Ui.Press(d, Apply);
                    chosen = Choices(d);
                });

                Assert.Equal("12|12|True", raised);
                Assert.Equal("3|9|False", chosen);
            }
        }
    }
}
