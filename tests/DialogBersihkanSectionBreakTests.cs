using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowBersihkanSectionBreakDialog(activePage, totalPages, totalSections), called as a macro calls it. The wrapper formats
    // the choices with a hidden format string, so the test reads them off the dialog it opened: scope|start|end|method|protectLandscape.
    public class DialogBersihkanSectionBreakTests
    {
        const string Start = "Mulai Bersihkan Section Break";
        static readonly object[] Args = { 6, 40, 5 };

        static string Choices(Form d)
        {
            var s = (DialogBersihkanSectionBreak)d;
            return string.Join("|", s.ScopeMode, s.StartPage, s.EndPage, s.CleanMethod, s.ProtectLandscape);
        }

        [Fact]
        public void ShowBersihkanSectionBreakDialog_GivesTheChosenOptions_SwappingAReversedRange()
        {
            using (var word = new WordHost())
            {
                string page = null, range = null;
                word.Show("ShowBersihkanSectionBreakDialog", Args, d =>
                {
                    Ui.Field<RadioButton>(d, "rbScopePage").Checked = true;
                    Ui.Field<RadioButton>(d, "rbMethodBoth").Checked = true;
                    Ui.Field<CheckBox>(d, "chkProtectLandscape").Checked = false;
                    Ui.Press(d, Start);
                    page = Choices(d);
                });
                word.Show("ShowBersihkanSectionBreakDialog", Args, d =>
                {
                    Ui.Field<RadioButton>(d, "rbScopeRange").Checked = true;
                    Ui.Field<NumericUpDown>(d, "nudStartPage").Value = 20;
                    Ui.Field<NumericUpDown>(d, "nudEndPage").Value = 8;
                    Ui.Press(d, Start);
                    range = Choices(d);
                });

                Assert.Equal("3|6|6|2|False", page);
                Assert.Equal("2|8|20|1|True", range);
            }
        }
    }
}
