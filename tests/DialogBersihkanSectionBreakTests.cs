using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowBersihkanSectionBreakDialog(activePage, totalPages, totalSections), called as a macro calls it:
    // OK|scope|start|end|method|protectLandscape, or CANCEL.
    public class DialogBersihkanSectionBreakTests
    {
        const string Start = "Mulai Bersihkan Section Break";
        static readonly object[] Args = { 6, 40, 5 };

        [Fact]
        public void ShowBersihkanSectionBreakDialog_ReturnsTheChosenOptions_SwappingAReversedRange_OrCancel()
        {
            using (var word = new WordHost())
            {
                string page = word.Show("ShowBersihkanSectionBreakDialog", Args, d =>
                {
                    Ui.Field<RadioButton>(d, "rbScopePage").Checked = true;
                    Ui.Field<RadioButton>(d, "rbMethodBoth").Checked = true;
                    Ui.Field<CheckBox>(d, "chkProtectLandscape").Checked = false;
                    Ui.Press(d, Start);
                });
                string range = word.Show("ShowBersihkanSectionBreakDialog", Args, d =>
                {
                    Ui.Field<RadioButton>(d, "rbScopeRange").Checked = true;
                    Ui.Field<NumericUpDown>(d, "nudStartPage").Value = 20;
                    Ui.Field<NumericUpDown>(d, "nudEndPage").Value = 8;
                    Ui.Press(d, Start);
                });
                string cancelled = word.Show("ShowBersihkanSectionBreakDialog", Args, Ui.Cancel);

                Assert.Equal("OK|3|6|6|2|0", page);
                Assert.Equal("OK|2|8|20|1|1", range);
                Assert.Equal("CANCEL", cancelled);
            }
        }
    }
}
