using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowFormatSoalDialog(initialType), called as a macro calls it: the question layout's parameters.
    public class DialogFormatSoalTests
    {
        const string Save = "✨ Simpan & Susun Soal";

        [Fact]
        public void ShowFormatSoalDialog_ReturnsTheChosenParameters_SourceCodeStartingAt16()
        {
            using (var word = new WordHost())
            {
                string pg = word.Show("ShowFormatSoalDialog", new object[] { "PG" }, d =>
                {
                    Ui.Field<ComboBox>(d, "comboTingkatPilihan").SelectedIndex = 3;
                    Ui.Field<ComboBox>(d, "comboJumlahOpsi").SelectedIndex = 1;   // 5 opsi
                    Ui.Field<ComboBox>(d, "comboBentukOpsi").SelectedIndex = 2;
                    Ui.Field<NumericUpDown>(d, "numNomorAwal").Value = 5;
                    Ui.Field<NumericUpDown>(d, "numJumlahSoal").Value = 10;
                    Ui.Field<CheckBox>(d, "checkKunciJawaban").Checked = false;
                    Ui.Press(d, Save);
                });
                string code = word.Show("ShowFormatSoalDialog", new object[] { "Source Code" }, d =>
                {
                    Ui.Field<ComboBox>(d, "comboKompleksitas").SelectedIndex = 2;   // Sangat Sulit
                    Ui.Field<NumericUpDown>(d, "numJumlahSoal").Value = 3;
                    Ui.Press(d, Save);
                });

                Assert.Equal("Pilihan Ganda|3|5|Angka & Singkat (a. Kata Kunci)|0|0|5|0|5|10|Tidak|0", pg);
                Assert.Equal("Source Code|0|2|Kalimat Satu Baris|0|0|5|0|16|3|Ya|2", code);
            }
        }
    }
}
