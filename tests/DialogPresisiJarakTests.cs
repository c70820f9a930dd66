using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowPresisiJarakDialog(currentCm), called as a macro calls it: OK|cm (invariant), or CANCEL.
    public class DialogPresisiJarakTests
    {
        const string Apply = "Terapkan Jarak";

        [Fact]
        public void ShowPresisiJarakDialog_ReturnsThePresetOrTheClampedCustomDistance_OrCancel()
        {
            using (var word = new WordHost())
            {
                string preset = word.Show("ShowPresisiJarakDialog", new object[] { 1.5 }, d =>
                {
                    Ui.Field<RadioButton>(d, "_rb175").Checked = true;
                    Ui.Press(d, Apply);
                });
                // typed by the user, custom radio not clicked; the custom value stays within 0.5–5 cm
                string[] custom = new[] { "7", "0" }.Select(typed => word.Show("ShowPresisiJarakDialog", new object[] { 1.5 }, d =>
                {
                    Ui.Field<NumericUpDown>(d, "_nudCustom").Text = typed;
                    Ui.Press(d, Apply);
                })).ToArray();
                string cancelled = word.Show("ShowPresisiJarakDialog", new object[] { 1.5 }, Ui.Cancel);

                Assert.Equal("OK|1.75", preset);
                Assert.Equal(new[] { "OK|5", "OK|0.5" }, custom);
                Assert.Equal("CANCEL", cancelled);
            }
        }
    }
}
