using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.Tests
{
    // ShowDocumentCompareDialog(), called as a macro calls it (and by the ribbon's "Upload & Bandingkan Revisi"): the
    // dialog takes the active document as the old one and compares it with the new one into a new document.
    public class DialogKomparasiDokumenTests : IDisposable
    {
        readonly string oldFile = Path.Combine(Path.GetTempPath(), "bab1-lama-" + Guid.NewGuid().ToString("N") + ".txt");
        readonly string newFile = Path.Combine(Path.GetTempPath(), "bab1-baru-" + Guid.NewGuid().ToString("N") + ".txt");

        public DialogKomparasiDokumenTests()
        {
            File.WriteAllText(oldFile, "Penelitian ini memakai metode survei daring.\n");
            File.WriteAllText(newFile, "Penelitian ini memakai metode wawancara mendalam.\n");
        }

        public void Dispose()
        {
            File.Delete(oldFile);
            File.Delete(newFile);
        }

        static Word.WdRevisionType[] Kinds(Word.Document doc) =>
            Enumerable.Range(1, doc.Revisions.Count).Select(i => doc.Revisions[i].Type).Distinct().OrderBy(t => t).ToArray();

        [Fact]
        public void ShowDocumentCompareDialog_ComparesTheActiveDocumentWithTheNewOne_KeepingOnlyTheChosenKinds()
        {
            using (var word = new WordHost())
            {
                word.Word.Documents.Open(oldFile);
                string old = null;
                word.Show("ShowDocumentCompareDialog", new object[0], d =>
                {
                    old = Ui.Field<TextBox>(d, "txtLamaPath").Text;
                    Ui.Field<Button>(d, "btnCancel").PerformClick();
                });
                Assert.Equal(oldFile, old);
                Assert.Equal(Path.GetFileName(oldFile), word.Word.ActiveDocument.Name);

                word.Show("ShowDocumentCompareDialog", new object[0], d =>
                {
                    Ui.Field<TextBox>(d, "txtBaruPath").Text = newFile;   // as its Browse button's file dialog sets it
                    Ui.Field<Button>(d, "btnRunComparison").PerformClick();
                });
                Word.Document all = word.Word.ActiveDocument;
                word.Show("ShowDocumentCompareDialog", new object[0], d =>
                {
                    Ui.Field<TextBox>(d, "txtLamaPath").Text = oldFile;
                    Ui.Field<TextBox>(d, "txtBaruPath").Text = newFile;
                    Ui.Field<CheckBox>(d, "chkShowAdded").Checked = false;
                    Ui.Field<Button>(d, "btnRunComparison").PerformClick();
                });

                Assert.Equal("Compare Result 1", all.Name);
                Assert.Contains("survei", all.Content.Text);
                Assert.Contains("wawancara", all.Content.Text);
                Assert.Equal(new[] { Word.WdRevisionType.wdRevisionInsert, Word.WdRevisionType.wdRevisionDelete }, Kinds(all));
                Assert.Equal("Compare Result 2", word.Word.ActiveDocument.Name);
                Assert.Equal(new[] { Word.WdRevisionType.wdRevisionDelete }, Kinds(word.Word.ActiveDocument));
            }
        }
    }
}
