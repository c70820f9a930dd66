using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // DialogPerbaikiRevisi opens it with the Word selection and, after OK, adds OriginalText/Critique as a manual revision.
    public class DialogInputRevisiManualTests
    {
        const string Save = "Simpan ke Daftar Revisi";

        [Fact]
        public void EmptyCritique_IsRefusedAndTheDialogStaysOpen()
        {
            using (var d = new DialogInputRevisiManual("Latar belakang masalah"))
            {
                string message = null;
                bool stillOpen = false;
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<TextBox>(d, "txtCritique").Text = "  ";
                    message = Ui.AnswerMessageBox(() => Ui.Press(d, Save));
                    stillOpen = d.Visible && d.DialogResult == DialogResult.None;
                });

                Assert.Equal("Asisten Skripsi: Catatan / kritik dosen wajib diisi sebelum disimpan.", message);
                Assert.True(stillOpen);
                Assert.Equal(DialogResult.Cancel, result);
            }
        }

        [Fact]
        public void FilledCritique_GivesTheTrimmedTexts()
        {
            using (var d = new DialogInputRevisiManual(" Latar belakang masalah\r"))
            {
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<TextBox>(d, "txtCritique").Text = " Tambahkan data pendukung. ";
                    Ui.Press(d, Save);
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(("Latar belakang masalah", "Tambahkan data pendukung."), (d.OriginalText, d.Critique));
            }
        }
    }
}
