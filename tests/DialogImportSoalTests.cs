using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowImportSoalDialog(), called as a macro calls it: AUTO_SAVE:file|count|layout|…. The dialog writes its
    // questions to a file in the temporary folder (Path.GetTempPath(), which Mono reads once per process; the test deletes it).
    public class DialogImportSoalTests
    {
        const string Run = "Jalankan formattingnya";
        static readonly string SaveFile = Path.Combine(Path.GetTempPath(), "wizard_auto_save.txt");

        [Fact]
        public void ShowImportSoalDialog_WritesThePastedQuestionsToTheFile_AndReportsThem()
        {
            try
            {
                using (var word = new WordHost())
                {
                    string result = word.Show("ShowImportSoalDialog", new object[0], d =>
                    {
                        Ui.Field<TextBox>(d, "txtInput").Text =
                            "1. Apa ibu kota Indonesia?\r\nA. Jakarta\r\nB. Bandung\r\nC. Surabaya\r\nD. Medan\r\n\r\n" +
                            "2. Siapa proklamator kemerdekaan?\r\nA. Soekarno\r\nB. Habibie";
                        Ui.Field<ComboBox>(d, "cmbTataLetak").SelectedIndex = 1;
                        Ui.Press(d, Run);
                    });

                    Assert.Equal("AUTO_SAVE:" + SaveFile + "|2|A. B. C. D. (Vertikal 1 Kolom)|0", result);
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
        public void ShowImportSoalDialog_QuizletTermsBecomeOneQuestionEach_LabelledInTheChosenStyle()
        {
            try
            {
                using (var word = new WordHost())
                {
                    string result = word.Show("ShowImportSoalDialog", new object[0], d =>
                    {
                        Ui.Field<RadioButton>(d, "rbQuizlet").Checked = true;
                        Ui.Field<TextBox>(d, "txtInput").Text = "Hipotiroid\tKekurangan hormon tiroid\r\nAnemia\tKekurangan sel darah merah";
                        Ui.Field<ComboBox>(d, "cmbGaya").SelectedIndex = 2;   // 1. 2. 3. 4.
                        Ui.Field<ComboBox>(d, "cmbFormat").SelectedIndex = 0;   // 3 opsi
                        Ui.Press(d, Run);
                    });

                    Assert.StartsWith("AUTO_SAVE:" + SaveFile + "|2|", result);
                    Assert.Equal(new[]
                    {
                        "---BEGIN_QUESTION---", "NOMOR: 1", "TIPE: PG", "PERTANYAAN: Hipotiroid", "OPSI_COUNT: 3",
                        "OPSI_0_1: Kekurangan hormon tiroid", "OPSI_1_2: (B) Paste_teks_disini", "OPSI_2_3: (C) Paste_teks_disini", "---END_QUESTION---",
                        "---BEGIN_QUESTION---", "NOMOR: 2", "TIPE: PG", "PERTANYAAN: Anemia", "OPSI_COUNT: 3",
                        "OPSI_0_1: Kekurangan sel darah merah", "OPSI_1_2: (B) Paste_teks_disini", "OPSI_2_3: (C) Paste_teks_disini",
                        "---END_QUESTION---",
                    }, File.ReadAllLines(SaveFile));
                }
            }
            finally { File.Delete(SaveFile); }
        }

        [Fact]
        public void ShowImportSoalDialog_NoQuestion_WarnsAndStaysOpen()
        {
            File.Delete(SaveFile);
            using (var word = new WordHost())
            {
                string warning = null;
                bool stillOpen = false;
                word.Show("ShowImportSoalDialog", new object[0], d =>
                {
                    Ui.Press(d, "🗑️ Bersihkan");
                    Ui.Press(d, Run);
                    stillOpen = d.Visible;
                }, box => warning = Ui.Title(box));

                Assert.Equal("Peringatan: Tidak ada soal dalam kolom editor input utama untuk diproses.", warning);
                Assert.True(stillOpen);
                Assert.False(File.Exists(SaveFile));
            }
        }
    }
}
