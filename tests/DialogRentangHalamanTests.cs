using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowRentangHalamanDialog(startPage, endPage, totalPages) formats these properties after OK.
    public class DialogRentangHalamanTests
    {
        const string Apply = "Terapkan ke Halaman";

        [Fact]
        public void StartPageAboveEnd_RaisesTheEndPage()
        {
            using (var d = new DialogRentangHalaman(1, 5, 40))
            {
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<NumericUpDown>(d, "nudStart").Value = 12;
                    Ui.Press(d, Apply);
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal((12, 12), (d.StartPage, d.EndPage));
            }
        }

        [Fact]
        public void ChosenFormat_IsReturned()
        {
            using (var d = new DialogRentangHalaman(3, 9, 40))
            {
                Ui.Run(d, () =>
                {
                    Ui.Field<RadioButton>(d, "rbLetterDash").Checked = true;
                    Ui.Field<CheckBox>(d, "chkRestart").Checked = false;
                    Ui.Press(d, Apply);
                });

                Assert.Equal(("LOWER_LETTER_DASH", false), (d.FormatChoice, d.RestartNumbering));
                Assert.Equal((3, 9), (d.StartPage, d.EndPage));
            }
        }
    }
}
