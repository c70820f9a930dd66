using System.Linq;
using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowPresisiJarakDialog(currentCm), called as a macro calls it. The wrapper formats the distance with a hidden format
    // string, so the test reads it off the dialog it opened.
    public class DialogPresisiJarakTests
    {
        const string Apply = "Terapkan Jarak";

        [Fact]
        public void ShowPresisiJarakDialog_GivesThePresetOrTheClampedCustomDistance()
        {
            using (var word = new WordHost())
            {
                double preset = 0;
                word.Show("ShowPresisiJarakDialog", new object[] { 1.5 }, d =>
                {
                    Ui.Field<RadioButton>(d, "_rb175").Checked = true;
                    Ui.Press(d, Apply);
                    preset = ((DialogPresisiJarak)d).JarakCm;
                });
                // typed by the user, custom radio not clicked; the custom value stays within 0.5–5 cm
                double[] custom = new[] { "7", "0" }.Select(typed =>
                {
                    double cm = 0;
                    word.Show("ShowPresisiJarakDialog", new object[] { 1.5 }, d =>
                    {
                        Ui.Field<NumericUpDown>(d, "_nudCustom").Text = typed;
                        Ui.Press(d, Apply);
                        cm = ((DialogPresisiJarak)d).JarakCm;
                    });
                    return cm;
                }).ToArray();
                // a current distance that is no preset, kept as the custom one
                double kept = 0;
                word.Show("ShowPresisiJarakDialog", new object[] { 1.3 }, d =>
                {
                    Ui.Press(d, Apply);
                    kept = ((DialogPresisiJarak)d).JarakCm;
                });

                Assert.Equal(1.75, preset);
                Assert.Equal(new[] { 5.0, 0.5 }, custom);
                Assert.Equal(1.3, kept, 6);
            }
        }
    }
}
