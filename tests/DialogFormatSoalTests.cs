using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowFormatSoalDialog(initialType) returns ResultString after OK.
    public class DialogFormatSoalTests
    {
        const string Save = "✨ Simpan & Susun Soal";

        [Fact]
        public void PilihanGanda_ResultCarriesTheChosenParameters()
        {
            using (var d = new DialogFormatSoal("PG"))
            {
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<ComboBox>(d, "comboTingkatPilihan").SelectedIndex = 3;
                    Ui.Field<ComboBox>(d, "comboJumlahOpsi").SelectedIndex = 1;   // 5 opsi
                    Ui.Field<ComboBox>(d, "comboBentukOpsi").SelectedIndex = 2;
                    Ui.Field<NumericUpDown>(d, "numNomorAwal").Value = 5;
                    Ui.Field<NumericUpDown>(d, "numJumlahSoal").Value = 10;
                    Ui.Field<CheckBox>(d, "checkKunciJawaban").Checked = false;
                    Ui.Press(d, Save);
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("Pilihan Ganda|3|5|Angka & Singkat (a. Kata Kunci)|0|0|5|0|5|10|Tidak|0", d.ResultString);
            }
        }

        [Fact]
        public void SourceCode_StartsAtNumber16AndCarriesItsComplexity()
        {
            using (var d = new DialogFormatSoal("Source Code"))
            {
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<ComboBox>(d, "comboKompleksitas").SelectedIndex = 2;   // Sangat Sulit
                    Ui.Field<NumericUpDown>(d, "numJumlahSoal").Value = 3;
                    Ui.Press(d, Save);
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("Source Code|0|4|Kalimat Satu Baris|0|0|5|0|16|3|Ya|2", d.ResultString);
            }
        }
    }
}
