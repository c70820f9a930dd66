using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowAturHeaderFooterDialog(activePage, totalPages, totalSections), called as a macro calls it. The wrapper formats the
    // dialog's choices with a hidden format string, so the tests read the choices off the dialog it opened.
    public class DialogAturHeaderFooterTests
    {
        const string Apply = "Terapkan Perubahan";
        static readonly object[] Args = { 5, 40, 3 };

        static string Choices(Form d)
        {
            var h = (DialogAturHeaderFooter)d;
            return string.Join("|", h.IsCleanAction, h.ScopeMode, h.StartPage, h.EndPage, h.HeaderLeft, h.HeaderCenter, h.HeaderRight, h.HeaderBorder,
                h.FooterLeft, h.FooterCenter, h.FooterRight, h.FooterBorder, h.KeepPageNumber, h.DifferentFirstPage);
        }

        [Fact]
        public void ShowAturHeaderFooterDialog_GivesTheScopeAndTrimmedTexts_SwappingAReversedRange()
        {
            using (var word = new WordHost())
            {
                string fromPage = null, range = null;
                word.Show("ShowAturHeaderFooterDialog", Args, d =>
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
                    fromPage = Choices(d);
                });
                word.Show("ShowAturHeaderFooterDialog", Args, d =>
                {
                    Ui.Field<RadioButton>(d, "rbRange").Checked = true;
                    Ui.Field<NumericUpDown>(d, "numRangeStart").Value = 30;
                    Ui.Field<NumericUpDown>(d, "numRangeEnd").Value = 12;
                    Ui.Press(d, Apply);
                    range = Choices(d);
                });

                Assert.Equal("False|2|7|40|Universitas Negeri Yogyakarta||Skripsi|False||Halaman||True|True|False", fromPage);
                Assert.StartsWith("False|3|12|30|", range);
            }
        }

        [Theory]
        [InlineData("rbActivePage", "True|1|5|5")]
        [InlineData("rbAllPages", "True|4|1|40")]
        public void ShowAturHeaderFooterDialog_Clean_GivesCleanForTheChosenScope(string scope, string expected)
        {
            using (var word = new WordHost())
            {
                string choices = null;
                word.Show("ShowAturHeaderFooterDialog", Args, d =>
                {
                    Ui.Field<RadioButton>(d, scope).Checked = true;
                    Ui.Press(d, "HAPUS SEMUA");
                    choices = Choices(d);
                });

                Assert.StartsWith(expected + "|", choices);
            }
        }
    }
}
