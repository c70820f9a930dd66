using System.Linq;
using AsistenSkripsi.TaskPane;
using Xunit;
using MC = AI_Skripsi_Word_AddIn.MainController;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.Tests
{
    // The Word work of the sidebar's document commands that runs without WPF: the cleaning service, the caption texts of
    // the MC catalog, and the stand-in members those commands call (Range.Sort, Hyperlinks, Find with wildcards).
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
        public void RangeSort_OrdersTheEntriesAlphabetically_AndKeepsTheirFormatting()
        {
            Word.Document doc = NewDocument("DAFTAR PUSTAKA\rZaki, A. (2020). Judul kedua.\rahmad, B. (2019). Judul pertama.\rMulyadi, C. (2021). Judul ketiga.");
            Word.Range zaki = doc.Paragraphs[2].Range;
            zaki.Font.Bold = 1;
            Word.Range entries = doc.Range(doc.Paragraphs[2].Range.Start, doc.Content.End);

            entries.Sort();

            Assert.Equal(new[] { "DAFTAR PUSTAKA", "ahmad, B. (2019). Judul pertama.", "Mulyadi, C. (2021). Judul ketiga.", "Zaki, A. (2020). Judul kedua." }, Paragraphs(doc));
            Assert.Equal(1, doc.Paragraphs[4].Range.Font.Bold);
            Assert.Equal(0, doc.Paragraphs[2].Range.Font.Bold);
        }

        [Fact]
        public void HyperlinksAdd_LinksTheAnchor_BlueAndUnderlined()
        {
            Word.Document doc = NewDocument("Data diunduh dari https://bps.go.id pada 2024.");
            int start = doc.Content.Text.IndexOf("https");
            Word.Range anchor = doc.Range(start, start + "https://bps.go.id".Length);

            doc.Hyperlinks.Add(anchor, "https://bps.go.id");

            Assert.Equal(1, doc.Hyperlinks.Count);
            Assert.Equal("https://bps.go.id", doc.Hyperlinks[1].Address);
            Assert.Equal("https://bps.go.id", doc.Hyperlinks[1].Range.Text);
            Assert.Equal(Word.WdUnderline.wdUnderlineSingle, doc.Hyperlinks[1].Range.Font.Underline);
            Assert.Equal(Word.WdColorIndex.wdBlue, doc.Hyperlinks[1].Range.Font.ColorIndex);
        }

        [Fact]
        public void CitationWildcards_PutACommaBetweenAuthorAndYear_OnlyWhereItIsMissing()
        {
            Word.Document doc = NewDocument("Menurut (Sugiyono 2019) dan (Smith et al., 2020) serta (Arikunto,2010).");
            Word.Find find = doc.Content.Find;
            find.MatchWildcards = true;
            find.Text = ",([12][0-9]{3})";
            find.Replacement.Text = ", \\1";
            find.Execute(Replace: Word.WdReplace.wdReplaceAll);
            find = doc.Content.Find;
            find.MatchWildcards = true;
            find.Text = "\\(([A-Z][!\\(\\)]@[a-z.]) ([12][0-9]{3})\\)";
            find.Replacement.Text = "(\\1, \\2)";
            find.Execute(Replace: Word.WdReplace.wdReplaceAll);

            Assert.Equal("Menurut (Sugiyono, 2019) dan (Smith et al., 2020) serta (Arikunto, 2010).", doc.Content.Text.TrimEnd('\r'));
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

        [Fact]
        public void CaptionTexts_MakeTheNumberPatternAndTheCaption_OfAChapter()
        {
            string caption = string.Format(MC._formatKeterangan, MC._labelTabel, 2, 3, "Hasil uji validitas");
            string pattern = MC._exprKeteranganAwal + MC._labelTabel + MC._exprKeteranganTengah + 2 + MC._exprKeteranganAkhir;

            Assert.Equal("Tabel 2.3 Hasil uji validitas", caption);
            Assert.Equal("3", System.Text.RegularExpressions.Regex.Match(caption, pattern).Groups[1].Value);
            Assert.Equal("IV", System.Text.RegularExpressions.Regex.Match("BAB IV HASIL", MC._exprBabHeading).Groups[1].Value);
        }
    }
}
