using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowImportSoalDialog() returns ResultString after OK; the dialog writes its questions to a file in
    // the temporary folder (Path.GetTempPath(), which Mono reads once per process; the test deletes the file).
    public class DialogImportSoalTests
    {
        const string Run = "Jalankan formattingnya";
        static readonly string SaveFile = Path.Combine(Path.GetTempPath(), "wizard_auto_save.txt");

        [Fact]
        public void PastedQuestions_AreWrittenToTheFileAndReported()
        {
            try
            {
                using (var d = new DialogImportSoal())
                {
                    var result = Ui.Run(d, () =>
                    {
                        Ui.Field<TextBox>(d, "txtInput").Text =
                            "1. Apa ibu kota Indonesia?\r\nA. Jakarta\r\nB. Bandung\r\nC. Surabaya\r\nD. Medan\r\n\r\n" +
                            "2. Siapa proklamator kemerdekaan?\r\nA. Soekarno\r\nB. Habibie";
                        Ui.Field<ComboBox>(d, "cmbTataLetak").SelectedIndex = 1;
                        Ui.Press(d, Run);
                    });

                    Assert.Equal(DialogResult.OK, result);
                    Assert.Equal("AUTO_SAVE:" + SaveFile + "|2|A. B. C. D. (Vertikal 1 Kolom)|0", d.ResultString);
                    Assert.Equal(new[]
                    {
                        "---BEGIN_QUESTION---", "NOMOR: 1", "TIPE: PG", "PERTANYAAN: Apa ibu kota Indonesia?", "OPSI_COUNT: 4",
                        "OPSI_0_A: Jakarta", "OPSI_1_B: Bandung", "OPSI_2_C: Surabaya", "OPSI_3_D: Medan", "---END_QUESTION---",
                        "---BEGIN_QUESTION---", "NOMOR: 2", "TIPE: PG", "PERTANYAAN: Siapa proklamator kemerdekaan?", "OPSI_COUNT: 4",
                        "OPSI_0_A: Soekarno", "OPSI_1_B: Habibie", "OPSI_2_C: (C) Paste_teks_disini", "OPSI_3_D: (D) Paste_teks_disini",
                        "---END_QUESTION---",
                    }, File.ReadAllLines(SaveFile));
                }
            }
            finally { File.Delete(SaveFile); }
        }

        [Fact]
        public void NoQuestion_WarnsAndGivesNoResult()
        {
            File.Delete(SaveFile);
            using (var d = new DialogImportSoal())
            {
                string warning = null;
                bool stillOpen = false;
                var result = Ui.Run(d, () =>
                {
                    Ui.Press(d, "🗑️ Bersihkan");
                    warning = Ui.AnswerMessageBox(() => Ui.Press(d, Run));
                    stillOpen = d.Visible;
                    Ui.Press(d, "Batal");
                });

                Assert.Equal("Peringatan: Tidak ada soal dalam kolom editor input utama untuk diproses.", warning);
                Assert.True(stillOpen);
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Equal("", d.ResultString);
                Assert.False(File.Exists(SaveFile));
            }
        }
    }
}
