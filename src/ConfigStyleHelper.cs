using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Gaya "lapis" naskah yang ditawarkan kartu hasil di sidebar: lapis 1 teks isi, lapis 2 judul bab (huruf kapital),
    /// lapis 3 judul subbab; beserta halaman, keterangan tabel/gambar, dan ukuran gambar.
    /// </summary>
    internal static class ConfigStyleHelper
    {
        private const float PointsPerCm = 28.3465f;

        // Ukuran acuan gambar "lebar x tinggi" (pt): dua gambar berdampingan, dan satu gambar selebar teks.
        public const string ManuscriptElectronReferenceFormat = "252x255";
        public const string ManuscriptThor = "426x439";

        public static void ApplyLayerStyle(Word.Document doc, int layer, bool applyPage, bool applyText, bool applyCaptions, bool applyPictures,
            double headingSizePt, double lineSpacing, double maxPictureWidthPt, double maxPictureHeightPt,
            double topCm, double leftCm, double bottomCm, double rightCm,
            double firstLineIndentCm, double spaceBeforePt, double spaceAfterPt, double captionSideIndentCm)
        {
            if (doc == null) return;

            if (applyPage)
            {
                Word.PageSetup page = doc.PageSetup;
                page.TopMargin = (float)(topCm * PointsPerCm);
                page.LeftMargin = (float)(leftCm * PointsPerCm);
                page.BottomMargin = (float)(bottomCm * PointsPerCm);
                page.RightMargin = (float)(rightCm * PointsPerCm);
            }

            if (applyText && layer == 1) CleanBodyText(doc);

            var paragraphs = new List<Word.Paragraph>();
            foreach (Word.Paragraph paragraph in doc.Paragraphs) paragraphs.Add(paragraph);
            foreach (Word.Paragraph paragraph in paragraphs)
            {
                string text = (paragraph.Range.Text ?? string.Empty).Trim();
                if (text.Length == 0) continue;
                bool caption = IsCaption(text);
                if (caption && applyCaptions)
                {
                    Word.ParagraphFormat format = paragraph.Range.ParagraphFormat;
                    format.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    format.FirstLineIndent = 0;
                    format.LeftIndent = (float)(captionSideIndentCm * PointsPerCm);
                    format.RightIndent = (float)(captionSideIndentCm * PointsPerCm);
                    continue;
                }
                if (!applyText || caption || LayerOf(text) != layer) continue;

                Word.ParagraphFormat pf = paragraph.Range.ParagraphFormat;
                pf.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceMultiple;
                pf.LineSpacing = (float)(12 * lineSpacing);
                pf.SpaceBefore = (float)spaceBeforePt;
                pf.SpaceAfter = (float)spaceAfterPt;
                pf.FirstLineIndent = (float)(firstLineIndentCm * PointsPerCm);
                if (layer == 1)
                {
                    pf.Alignment = Word.WdParagraphAlignment.wdAlignParagraphJustify;
                }
                else
                {
                    paragraph.Range.Font.Size = (float)headingSizePt;
                    paragraph.Range.Font.Bold = 1;
                    pf.Alignment = layer == 2 ? Word.WdParagraphAlignment.wdAlignParagraphCenter : Word.WdParagraphAlignment.wdAlignParagraphLeft;
                }
            }

            if (applyPictures) FitPictures(doc.InlineShapes, maxPictureWidthPt, maxPictureHeightPt);
        }

        // Ukuran "lebar x tinggi" (pt) dari teks templat gambar.
        public static bool TryParseSize(string format, out double width, out double height)
        {
            width = height = 0;
            Match match = Regex.Match(format ?? string.Empty, @"^\s*(\d+(?:\.\d+)?)\s*x\s*(\d+(?:\.\d+)?)\s*$");
            if (!match.Success) return false;
            width = double.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            height = double.Parse(match.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }

        // Gambar yang lebih besar dari batas diperkecil dengan perbandingan sisi tetap.
        public static int FitPictures(IEnumerable<Word.InlineShape> shapes, double maxWidthPt, double maxHeightPt)
        {
            int changed = 0;
            foreach (Word.InlineShape shape in shapes)
            {
                double scale = Math.Min(1.0, Math.Min(maxWidthPt / Math.Max(1f, shape.Width), maxHeightPt / Math.Max(1f, shape.Height)));
                if (scale >= 1.0) continue;
                float width = (float)(shape.Width * scale);
                float height = (float)(shape.Height * scale);
                shape.Width = width;
                shape.Height = height;
                changed++;
            }
            return changed;
        }

        private static void FitPictures(Word.InlineShapes shapes, double maxWidthPt, double maxHeightPt)
        {
            var list = new List<Word.InlineShape>();
            foreach (Word.InlineShape shape in shapes) list.Add(shape);
            FitPictures(list, maxWidthPt, maxHeightPt);
        }

        private static bool IsCaption(string text)
        {
            return Regex.IsMatch(text, @"^(Tabel|Gambar|Grafik|Diagram|Lampiran)\s+\d+(\.\d+)*", RegexOptions.IgnoreCase);
        }

        // Lapis 2: judul bab (BAB ..., atau baris pendek berhuruf kapital); lapis 3: subbab bernomor (1.1, 2.3.1); lapis 1: teks isi.
        private static int LayerOf(string text)
        {
            if (text.Length <= 80 && (Regex.IsMatch(text, @"^BAB\s+[IVXLC\d]+\b") || (text == text.ToUpperInvariant() && Regex.IsMatch(text, "[A-Z]") && !text.EndsWith("."))))
                return 2;
            if (text.Length <= 120 && Regex.IsMatch(text, @"^\d+(\.\d+)+\.?\s+\S") && !text.EndsWith("."))
                return 3;
            return 1;
        }

        // Elemen kosong (paragraf kosong beruntun) dan teks kotor (spasi ganda, spasi sebelum tanda baca) pada teks isi.
        private static void CleanBodyText(Word.Document doc)
        {
            for (int i = doc.Paragraphs.Count; i > 1; i--)
            {
                Word.Paragraph paragraph = doc.Paragraphs[i];
                Word.Paragraph previous = doc.Paragraphs[i - 1];
                if ((paragraph.Range.Text ?? string.Empty).Trim().Length == 0 && (previous.Range.Text ?? string.Empty).Trim().Length == 0
                    && (paragraph.Range.Text ?? string.Empty).IndexOf('\f') < 0 && paragraph.Range.ShapeRange.Count == 0)
                {
                    paragraph.Range.Delete();
                }
            }
            var paragraphs = new List<Word.Paragraph>();
            foreach (Word.Paragraph paragraph in doc.Paragraphs) paragraphs.Add(paragraph);
            foreach (Word.Paragraph paragraph in paragraphs)
            {
                string text = paragraph.Range.Text ?? string.Empty;
                if (LayerOf(text.Trim()) != 1) continue;
                string cleaned = Regex.Replace(text, @"[ \t]{2,}", " ");
                cleaned = Regex.Replace(cleaned, @" +([,.;:!?])", "$1");
                if (cleaned == text) continue;
                Word.Range range = paragraph.Range;
                range.Find.ClearFormatting();
                range.Find.Replacement.ClearFormatting();
                range.Find.Execute(FindText: "[ ^t]{2,}", MatchWildcards: true, Wrap: Word.WdFindWrap.wdFindStop, Format: false, ReplaceWith: " ", Replace: Word.WdReplace.wdReplaceAll);
                range = paragraph.Range;
                range.Find.Execute(FindText: " @([,.;:\\!\\?])", MatchWildcards: true, Wrap: Word.WdFindWrap.wdFindStop, Format: false, ReplaceWith: "\\1", Replace: Word.WdReplace.wdReplaceAll);
            }
        }
    }
}
