using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowCaptionDialog(captionType, detectedBab, nextNumInBab, nextNumTotal, selection), called as a macro calls it:
    // OK|scope|bab|number|caption|separator|position|reference|referenceLabel.
    public class DialogCaptionTests
    {
        const string Insert = "Sisipkan Caption";

        [Fact]
        public void ShowCaptionDialog_ReturnsTheChosenOptions_WithTheSelectionAsCaption()
        {
            using (var word = new WordHost())
            {
                string result = word.Show("ShowCaptionDialog", new object[] { "Gambar", 3, 5, 12, "  Kerangka berpikir \r" }, d =>
                {
                    Ui.Field<RadioButton>(d, "rbTandaStrip").Checked = true;
                    Ui.Field<NumericUpDown>(d, "nudTunggal").Value = 14;
                    Ui.Field<ComboBox>(d, "cboPemisah").SelectedIndex = 2;
                    Ui.Field<CheckBox>(d, "chkReferensi").Checked = true;
                    Ui.Field<TextBox>(d, "txtLabelReferensi").Text = "Sumber: BPS (2024) ";
                    Ui.Press(d, Insert);
                });

                // a figure's caption goes below it by default
                Assert.Equal("OK|GLOBAL|3|14|Kerangka berpikir|: |BAWAH|1|Sumber: BPS (2024)", result);
            }
        }

        [Fact]
        public void ShowCaptionDialog_EmptyCaptionText_IsRefusedWithAMessage()
        {
            using (var word = new WordHost())
            {
                string message = null;
                word.Show("ShowCaptionDialog", new object[] { "Tabel", 4, 2, 10 }, d =>
                {
                    Ui.Field<TextBox>(d, "txtJudul").Text = "   ";
                    Ui.Press(d, Insert);
                }, box => message = Ui.Title(box));

                Assert.Equal("Judul Kosong: Judul tabel belum diisi. Tulis judulnya terlebih dahulu.", message);
            }
        }
    }
}
