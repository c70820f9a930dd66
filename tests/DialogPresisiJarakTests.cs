using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowPresisiJarakDialog(currentCm) formats JarakCm after OK.
    public class DialogPresisiJarakTests
    {
        const string Apply = "Terapkan Jarak";

        [Fact]
        public void Preset_GivesItsDistance()
        {
            using (var d = new DialogPresisiJarak(1.5))
            {
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<RadioButton>(d, "_rb175").Checked = true;
                    Ui.Press(d, Apply);
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(1.75, d.JarakCm);
            }
        }

        [Theory]
        [InlineData("7", 5.0)]
        [InlineData("0", 0.5)]
        public void CustomValueOutside05To5_IsClampedAndChosen(string typed, double expected)
        {
            using (var d = new DialogPresisiJarak(1.5))
            {
                Ui.Run(d, () =>
                {
                    Ui.Field<NumericUpDown>(d, "_nudCustom").Text = typed;   // typed by the user, custom radio not clicked
                    Ui.Press(d, Apply);
                });

                Assert.Equal(expected, d.JarakCm);
            }
        }
    }
}
