using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowBersihkanSectionBreakDialog(activePage, totalPages, totalSections) formats these properties after OK.
    public class DialogBersihkanSectionBreakTests
    {
        const int ActivePage = 6, TotalPages = 40, TotalSections = 5;
        const string Start = "Mulai Bersihkan Section Break";

        [Fact]
        public void ChosenOptions_AreReturned()
        {
            using (var d = new DialogBersihkanSectionBreak(ActivePage, TotalPages, TotalSections))
            {
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<RadioButton>(d, "rbScopePage").Checked = true;
                    Ui.Field<RadioButton>(d, "rbMethodBoth").Checked = true;
                    Ui.Field<CheckBox>(d, "chkProtectLandscape").Checked = false;
                    Ui.Press(d, Start);
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal((3, ActivePage, ActivePage), (d.ScopeMode, d.StartPage, d.EndPage));
                Assert.Equal((2, false), (d.CleanMethod, d.ProtectLandscape));
            }
        }

        [Fact]
        public void ReversedPageRange_IsSwapped()
        {
            using (var d = new DialogBersihkanSectionBreak(ActivePage, TotalPages, TotalSections))
            {
                Ui.Run(d, () =>
                {
                    Ui.Field<RadioButton>(d, "rbScopeRange").Checked = true;
                    Ui.Field<NumericUpDown>(d, "nudStartPage").Value = 20;
                    Ui.Field<NumericUpDown>(d, "nudEndPage").Value = 8;
                    Ui.Press(d, Start);
                });

                Assert.Equal((2, 8, 20), (d.ScopeMode, d.StartPage, d.EndPage));
            }
        }
    }
}
