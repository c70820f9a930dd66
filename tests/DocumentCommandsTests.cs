using System.Linq;
using AsistenSkripsi.TaskPane;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.Tests
{
    // The Word work of the sidebar's document commands that runs without WPF: WordCleaningService, which the sidebar's
    // cleaning handlers (SidebarWpfView.2.cs) run on the document.
    public class DocumentCommandsTests
    {
        static Word.Document NewDocument(string text)
        {
            Word.Document doc = new Word.ApplicationClass().Documents.Add();
            doc.Content.Text = text;
            return doc;
        }

        static string[] Paragraphs(Word.Document doc)
        {
            return doc.Paragraphs.Cast<Word.Paragraph>().Select(p => p.Range.Text.TrimEnd('\r')).ToArray();
        }

        [Fact]
        public void CleaningService_RemovesCheckerResidue_RepeatedHeadings_AndRunningLines_ButKeepsTheBibliography()
        {
            Word.Document doc = NewDocument(string.Join("\r", new[]
            {
                "BAB II TINJAUAN PUSTAKA",
                "Universitas Contoh",
                "Paragraf pertama tentang teori yang dibahas dalam bab ini.",
                "Similarity Index 12% - Turnitin report",
                "Page 3 of 10",
                "Universitas Contoh",
                "BAB II TINJAUAN PUSTAKA",
                "Paragraf kedua tentang penelitian terdahulu yang relevan.",
                "Universitas Contoh",
                "DAFTAR PUSTAKA",
                "Page 3 of 10",
            }));

            int residue = WordCleaningService.RemoveAllExternalGhostAndPlagiarismParagraphs(doc);
            int repeated = WordCleaningService.RemoveRepeatedCrossPageGhostParagraphs(doc);
            int headings = WordCleaningService.RemovePageBoundaryGhostHeadings(doc);

            Assert.Equal(2, residue);
            Assert.Equal(2, repeated);
            Assert.Equal(1, headings);
            Assert.Equal(new[]
            {
                "BAB II TINJAUAN PUSTAKA",
                "Universitas Contoh",
                "Paragraf pertama tentang teori yang dibahas dalam bab ini.",
                "Paragraf kedua tentang penelitian terdahulu yang relevan.",
                "DAFTAR PUSTAKA",
                "Page 3 of 10",
            }, Paragraphs(doc));
        }

        [Fact]
        public void CleaningService_RemovesThePastedLines_AndRepeatedBlocks()
        {
            string block = "Blok teks yang tertempel dua kali dari sumber luar tanpa disengaja.";
            Word.Document doc = NewDocument(string.Join("\r", new[] { "Pendahuluan singkat.", block, "Teks tempelan dari situs lain yang harus dibuang.", "Isi asli.", block }));

            int pasted = WordCleaningService.ExecutePlagiarismCleaningPipeline(doc, "Teks tempelan dari situs lain yang harus dibuang.\r\n");
            var notes = WordCleaningService.RemoveDynamicReusedPatchBlocks(doc, 20);

            Assert.Equal(1, pasted);
            Assert.Single(notes);
            Assert.Equal(new[] { "Pendahuluan singkat.", block, "Isi asli." }, Paragraphs(doc));
        }
    }
}
