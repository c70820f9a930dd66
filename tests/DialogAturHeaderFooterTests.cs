using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowAturHeaderFooterDialog(activePage, totalPages, totalSections), called as a macro calls it:
    // OK|scope|start|end|headerLeft|headerCenter|headerRight|headerBorder|footerLeft|footerCenter|footerRight|footerBorder|keepPageNumber|differentFirstPage,
    // CLEAN|scope|start|end, or CANCEL.
    public class DialogAturHeaderFooterTests
    {
        const string Apply = "Terapkan Perubahan";
        static readonly object[] Args = { 5, 40, 3 };

        [Fact]
        public void ShowAturHeaderFooterDialog_ReturnsTheScopeAndTrimmedTexts_SwappingAReversedRange_OrCancel()
        {
            using (var word = new WordHost())
            {
                string fromPage = word.Show("ShowAturHeaderFooterDialog", Args, d =>
                {
                    Ui.Field<RadioButton>(d, "rbFromPage").Checked = true;
                    Ui.Field<NumericUpDown>(d, "numFromPage").Value = 7;
                    Ui.Field<TextBox>(d, "txtHeaderLeft").Text = "  Universitas Negeri Yogyakarta ";
                    Ui.Field<TextBox>(d, "txtHeaderRight").Text = "Skripsi";
                    Ui.Field<CheckBox>(d, "chkHeaderBorder").Checked = false;
                    Ui.Field<TextBox>(d, "txtFooterCenter").Text = "Halaman ";
                    Ui.Field<CheckBox>(d, "chkFooterBorder").Checked = true;
                    Ui.Field<CheckBox>(d, "chkDifferentFirstPage").Checked = false;
                    Ui.Press(d, Apply);
                });
                string range = word.Show("ShowAturHeaderFooterDialog", Args, d =>
                {
                    Ui.Field<RadioButton>(d, "rbRange").Checked = true;
                    Ui.Field<NumericUpDown>(d, "numRangeStart").Value = 30;
                    Ui.Field<NumericUpDown>(d, "numRangeEnd").Value = 12;
                    Ui.Press(d, Apply);
                });
                string cancelled = word.Show("ShowAturHeaderFooterDialog", Args, Ui.Cancel);

                Assert.Equal("OK|2|7|40|Universitas Negeri Yogyakarta||Skripsi|0||Halaman||1|1|0", fromPage);
                Assert.StartsWith("OK|3|12|30|", range);
                Assert.Equal("CANCEL", cancelled);
            }
        }

        [Theory]
        [InlineData("rbActivePage", "CLEAN|1|5|5")]
        [InlineData("rbAllPages", "CLEAN|4|2|40")]
        public void ShowAturHeaderFooterDialog_Clean_ReturnsCleanForTheChosenScope(string scope, string expected)
        {
            using (var word = new WordHost())
            {
                string result = word.Show("ShowAturHeaderFooterDialog", Args, d =>
                {
                    Ui.Field<RadioButton>(d, scope).Checked = true;
                    Ui.Press(d, "HAPUS SEMUA");
                });

                Assert.Equal(expected, result);
            }
        }
    }
}
