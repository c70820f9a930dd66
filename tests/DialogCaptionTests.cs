using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowCaptionDialog(captionType, detectedBab, nextNumInBab, nextNumTotal, selection) returns ResultString after OK.
    public class DialogCaptionTests
    {
        const string Insert = "Sisipkan Caption";

        [Fact]
        public void EmptyCaptionText_IsRefusedWithAMessage()
        {
            using (var d = new DialogCaption("Tabel", 4, 2, 10))
            {
                string message = null;
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<TextBox>(d, "txtJudul").Text = "   ";
                    message = Ui.AnswerMessageBox(() => Ui.Press(d, Insert));
                });

                Assert.Equal("Judul Kosong: Judul tabel belum diisi. Tulis judulnya terlebih dahulu.", message);
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Null(d.ResultString);
            }
        }

        [Fact]
        public void FilledCaption_ResultCarriesTheChosenOptions()
        {
            using (var d = new DialogCaption("Gambar", 3, 5, 12, "  Kerangka berpikir \r"))
            {
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<RadioButton>(d, "rbTandaStrip").Checked = true;
                    Ui.Field<NumericUpDown>(d, "nudTunggal").Value = 14;
                    Ui.Field<ComboBox>(d, "cboPemisah").SelectedIndex = 2;
                    Ui.Field<CheckBox>(d, "chkReferensi").Checked = true;
                    Ui.Field<TextBox>(d, "txtLabelReferensi").Text = "Sumber: BPS (2024) ";
                    Ui.Press(d, Insert);
                });

                Assert.Equal(DialogResult.OK, result);
                // a figure's caption goes below it by default
                Assert.Equal("OK|GLOBAL|3|14|Kerangka berpikir|: |BAWAH|1|Sumber: BPS (2024)", d.ResultString);
            }
        }
    }
}
