using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowAturHeaderFooterDialog(activePage, totalPages, totalSections) formats these properties after OK.
    public class DialogAturHeaderFooterTests
    {
        const int ActivePage = 5, TotalPages = 40, TotalSections = 3;
        const string Apply = "Terapkan Perubahan";

        [Fact]
        public void Apply_ReturnsScopeAndHeaderFooterTexts()
        {
            using (var d = new DialogAturHeaderFooter(ActivePage, TotalPages, TotalSections))
            {
                var result = Ui.Run(d, () =>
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

                Assert.Equal(DialogResult.OK, result);
                Assert.False(d.IsCleanAction);
                Assert.Equal((2, 7, 40), (d.ScopeMode, d.StartPage, d.EndPage));
                Assert.Equal(("Universitas Negeri Yogyakarta", "", "Skripsi", false), (d.HeaderLeft, d.HeaderCenter, d.HeaderRight, d.HeaderBorder));
                Assert.Equal(("", "Halaman", "", true), (d.FooterLeft, d.FooterCenter, d.FooterRight, d.FooterBorder));
                Assert.Equal((true, false), (d.KeepPageNumber, d.DifferentFirstPage));
            }
        }

        [Theory]
        [InlineData("rbActivePage", 1, ActivePage, ActivePage)]
        [InlineData("rbAllPages", 4, 2, TotalPages)]
        public void Clean_ReturnsCleanActionForTheChosenScope(string scope, int mode, int start, int end)
        {
            using (var d = new DialogAturHeaderFooter(ActivePage, TotalPages, TotalSections))
            {
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<RadioButton>(d, scope).Checked = true;
                    Ui.Press(d, "HAPUS SEMUA");
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.True(d.IsCleanAction);
                Assert.Equal((mode, start, end), (d.ScopeMode, d.StartPage, d.EndPage));
            }
        }

        [Fact]
        public void ReversedPageRange_IsSwapped()
        {
            using (var d = new DialogAturHeaderFooter(ActivePage, TotalPages, TotalSections))
            {
                Ui.Run(d, () =>
                {
                    Ui.Field<RadioButton>(d, "rbRange").Checked = true;
                    Ui.Field<NumericUpDown>(d, "numRangeStart").Value = 30;
                    Ui.Field<NumericUpDown>(d, "numRangeEnd").Value = 12;
                    Ui.Press(d, Apply);
                });

                Assert.Equal((3, 12, 30), (d.ScopeMode, d.StartPage, d.EndPage));
            }
        }
    }
}
