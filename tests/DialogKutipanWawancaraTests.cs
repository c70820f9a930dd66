using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowKutipanWawancaraDialog(selectedText), called as a macro calls it:
    // mode|subject|gender|religion|ethnicity|occupation|pronoun|WC code|WD alias|WD source|WE initials|WE date, or CANCEL.
    public class DialogKutipanWawancaraTests
    {
        const string Apply = "✔ Terapkan Kutipan";

        [Theory]
        [InlineData("rbWC", 1, 1, 0, 0, 0, true, "  (BS, Wawancara, 3 Mei 2025) ", "Informan A",
            "WC|NARASUMBER|1.15|TIDAK_DISEBUT|1.0|DICANTUMKAN|1|(BS, Wawancara, 3 Mei 2025)|Informan A|Wawancara, 12 Maret 2025|AS|12 Maret 2025")]
        [InlineData("rbWD", 2, 0, 1, 2, 1, false, "(AS, Wawancara, 12 Maret 2025)", " Pak Budi ",
            "WD|PARTISIPAN|1.0|ISLAM|1.5|1.0|0|(AS, Wawancara, 12 Maret 2025)|Pak Budi|Wawancara, 12 Maret 2025|AS|12 Maret 2025")]
        public void ShowKutipanWawancaraDialog_ReturnsTheTwelveFields(string mode, int subject, int gender, int religion, int ethnicity, int occupation,
            bool pronoun, string wcCode, string wdAlias, string expected)
        {
            using (var word = new WordHost())
            {
                string result = word.Show("ShowKutipanWawancaraDialog", new object[] { "Saya belajar setiap malam." }, d =>
                {
                    Ui.Field<RadioButton>(d, mode).Checked = true;
                    Ui.Field<ComboBox>(d, "cmbJenisOrang").SelectedIndex = subject;
                    Ui.Field<ComboBox>(d, "cmbJK").SelectedIndex = gender;
                    Ui.Field<ComboBox>(d, "cmbAgama").SelectedIndex = religion;
                    Ui.Field<ComboBox>(d, "cmbEtnik").SelectedIndex = ethnicity;
                    Ui.Field<ComboBox>(d, "cmbPekerjaan").SelectedIndex = occupation;
                    Ui.Field<CheckBox>(d, "chkPronoun").Checked = pronoun;
                    Ui.Field<TextBox>(d, "txtWC_Inisial").Text = wcCode;
                    Ui.Field<TextBox>(d, "txtWD_Alias").Text = wdAlias;
                    Ui.Press(d, Apply);
                });

                Assert.Equal(expected, result);
            }
        }

        [Fact]
        public void ShowKutipanWawancaraDialog_ShowsItsTextsAndThePreview_AndCancelGivesCancel()
        {
            using (var word = new WordHost())
            {
                string[] shown = null, subjects = null, preview = null;
                string title = null;
                string result = word.Show("ShowKutipanWawancaraDialog", new object[0], d =>
                {
                    Ui.Field<RadioButton>(d, "rbWE").Checked = true;
                    (title, shown) = (d.Text, Ui.Texts(d));
                    subjects = Ui.Field<ComboBox>(d, "cmbJenisOrang").Items.Cast<string>().ToArray();
                    preview = Ui.Field<Label>(d, "lblResult").Text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    Ui.Cancel(d);
                });

                Assert.Equal("CANCEL", result);
                Assert.Equal("Kutipan Wawancara", title);
                Assert.Contains("Format Kutipan Wawancara", shown);
                Assert.Contains("Keterangan Sumber", shown);
                Assert.Contains(Apply, shown);
                Assert.Equal(new[] { "Informan", "Narasumber", "Partisipan" }, subjects);
                Assert.Equal(new[] { "▶ PRATINJAU KETERANGAN SUMBER", "Inisial informan  : AS", "Tanggal wawancara : 12 Maret 2025" }, preview);
            }
        }
    }
}
