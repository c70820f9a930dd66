using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // DialogPerbaikiRevisi opens it with the Word selection and, after OK, adds OriginalText/Critique as a manual revision.
    public class DialogInputRevisiManualTests
    {
        [Fact]
        public void EmptyCritique_IsRefusedWithAMessage_AndTheDialogStaysOpen()
        {
            using (var d = new DialogInputRevisiManual("Latar belakang masalah"))
            {
                string message = null;
                bool stillOpen = false;
                var result = Ui.Run(d, () =>
                {
                    Ui.Field<TextBox>(d, "txtCritique").Text = "  ";
                    message = Ui.AnswerMessageBox(() => d.AcceptButton.PerformClick());
                    stillOpen = d.Visible && d.DialogResult == DialogResult.None;
                });

                Assert.NotNull(message);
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
                    d.AcceptButton.PerformClick();
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(("Latar belakang masalah", "Tambahkan data pendukung."), (d.OriginalText, d.Critique));
            }
        }
    }
}
