using System;
using System.IO;
using AsistenSkripsi.Localization;
using Lich.Common;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.Tests
{
    // The texts of the sidebar's revision tab (comment list and proofreading), and the saved document its
    // "Simpan Versi Sekarang" copies.
    public class ReviewTextsTests
    {
        [Fact]
        public void CommentList_NoTextIsEmpty_SoCardsWithoutRepliesShowNoReply()
        {
            Assert.Equal("", Loc.Str("sidebar_no_text"));
        }

        [Fact]
        public void CommentList_FormatsTakeTheirArguments()
        {
            Assert.Equal("📊 7 komentar: 3 selesai, 4 belum", string.Format(Loc.Str("sidebar_total_comments_format"), 7, 3, 4));
            Assert.Equal("#2 · Dr. Sari", string.Format(Loc.Str("sidebar_author_format"), 2, "Dr. Sari"));
            Assert.Contains("metode penelitian", string.Format(Loc.Str("sidebar_anchor_format"), "metode penelitian"));
            Assert.Equal("Batal", Loc.Str("sidebar_btn_cancel"));
        }

        [Fact]
        public void AppLocalization_IsIndonesianUnlessSetToEnglish()
        {
            Assert.Equal("✓ Terima", AppLocalization.T("✓ Terima", "✓ Accept"));
            try
            {
                AppLocalization.Language = "en";
                Assert.Equal("✓ Accept", AppLocalization.T("✓ Terima", "✓ Accept"));
            }
            finally
            {
                AppLocalization.Language = "id";
            }
        }

        [Fact]
        public void Document_Save_WritesTheTextAsDocumentsOpenReadsIt()
        {
            string path = Path.Combine(Path.GetTempPath(), "review-save-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, "BAB I\nPENDAHULUAN\n");
            try
            {
                var word = new Word.ApplicationClass();
                Word.Document doc = word.Documents.Open(path);
                doc.Content.InsertAfter("\rLatar belakang penelitian.");
                doc.Save();

                Word.Document reopened = new Word.ApplicationClass().Documents.Open(path);
                Assert.Equal(doc.Content.Text, reopened.Content.Text);
                Assert.Equal(3, reopened.Paragraphs.Count);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
