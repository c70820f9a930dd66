/*
 * Turns a block of generated text into formatted Word paragraphs typed at a Word selection.
 * FormatAndInsertToBab picks the inserter. Text that LooksLikeSkripsiStructure accepts goes to the
 * line-by-line FormatStructuredInsert. Text that LooksLikeCitationContent accepts goes to
 * FormatCitationInsert. Everything else goes to FormatAcademicInsert, which works on
 * blank-line-separated paragraphs. Both inserters shown optionally delete the selection first,
 * then for each unit reset the paragraph format, set font and spacing, type the text and end it
 * with a paragraph mark, so each paragraph starts from a fresh format and the settings apply to
 * the text typed after them.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using AsistenSkripsi;
using AsistenSkripsi.Helpers;
using Microsoft.Office.Interop.Word;
using WpfButton = System.Windows.Controls.Button;
using WpfClipboard = System.Windows.Clipboard;
using WpfColor = System.Windows.Media.Color;
using WpfComboBox = System.Windows.Controls.ComboBox;
using WpfSaveFileDialog = System.Windows.Forms.SaveFileDialog;
using WpfTextBox = System.Windows.Controls.TextBox;
using WpfUserControl = System.Windows.Controls.UserControl;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>WPF view for AsistenSkripsi sidebar (C# 5 — no string interpolation, no ?., no ??)</summary>
    public partial class SidebarWpfView : WpfUserControl
    {
        /// <summary>
        /// Type teks skripsi ke dalam selection Word dengan format baris perbaris.
        /// Judul bab rata tengah + tebal.
        /// Judul subbab, poin daftar, dan kutipan rata kiri dengan ukuran masing-masing.
        /// Isi paragraf rata kiri biasa (tanpa indent).
        /// </summary>
        private void FormatStructuredInsert(Microsoft.Office.Interop.Word.Selection selection, string text, bool replaceSelection)
        {
            // Returns silently on a null selection or empty text, and also when there is no Word
            // application, because the indent steps need it for CentimetersToPoints.
            if (selection == null || string.IsNullOrEmpty(text)) return;
            var app = TaskPaneAddin.WordApp;
            if (app == null) return;

            // Optionally delete selection
            if (replaceSelection)
            {
                try
                {
                    // Passing Missing.Value for both optional arguments lets Word use its
                    // defaults; if the delete throws, typing still goes on at the current
                    // selection.
                    object unit = Missing.Value;
                    object count = Missing.Value;
                    selection.Delete(ref unit, ref count);
                }
                catch { }
            }

            // NORMALISASI: pastikan newline konsisten
            string normalized = text.Replace("\r\n", "\n");
            // CRLF is turned into LF first so that splitting on '\n' gives one entry per visual
            // line; trailing spaces and any leftover '\r' at the ends are removed later by Trim.
            string[] lines = normalized.Split('\n');
            int total = lines.Length;

            // Each line takes the first rule that matches, in a fixed order: blank, chapter title,
            // numbered subheading, markdown heading, year heading, bullet, quote, plain paragraph.
            // Every non-blank line is typed once, with its original markers kept.
            for (int idx = 0; idx < total; idx++)
            {
                string rawLine = lines[idx];
                string trimmed = rawLine.Trim();

                // Baris kosong
                if (string.IsNullOrEmpty(trimmed))
                {
                    // A blank line becomes an empty single-spaced paragraph with 3 pt after it, so
                    // gaps in the source text stay visible.
                    try
                    {
                        selection.ParagraphFormat.Reset();
                        selection.ParagraphFormat.SpaceBefore = 0;
                        selection.ParagraphFormat.SpaceAfter = 3;
                        selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                        selection.TypeParagraph();
                    }
                    catch { }
                    continue;
                }

                // The invariant-culture lowercase copy is used only for keyword and year tests;
                // the typed text keeps its original case.
                string lower = trimmed.ToLowerInvariant();

                // Judul BAB (deteksi di 8 baris pertama)
                bool isBab = idx < 8 && (
                    lower.StartsWith("bab") ||
                    lower.StartsWith("chapter") ||
                    lower.StartsWith("pendahuluan") ||
                    lower.StartsWith("pendahulu") ||
                    lower.StartsWith("daftar isi") ||
                    lower.StartsWith("daftar gambar") ||
                    lower.StartsWith("daftar tabel") ||
                    lower.Contains("daftar pustaka") ||
                    lower.Contains("kata penganta") ||
                    lower.Contains("pengantar"));

                // Only lines with index 0 to 7 can be chapter titles. For example "BAB I" at index
                // 9 falls through to the later rules. Prefix tests look at the start of the line,
                // while the "daftar pustaka", "kata penganta" and "pengantar" tests match anywhere
                // in it.
                if (isBab)
                {
                    try
                    {
                        // Reset clears indent and alignment left on the selection by the previous
                        // paragraph. Bold and Italic are set as 1 or 0 because the interop Font
                        // exposes them as integers.
                        selection.ParagraphFormat.Reset();
                        selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                        selection.Font.Name = "Calibri";
                        selection.Font.Bold = 1;
                        selection.Font.Italic = 0;
                        selection.Font.Size = 12;
                        selection.ParagraphFormat.SpaceBefore = 0;
                        selection.ParagraphFormat.SpaceAfter = 2;
                        selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                        selection.ParagraphFormat.LeftIndent = 0;
                        selection.TypeText(trimmed);
                        selection.TypeParagraph();
                    }
                    catch { }
                    continue;
                }

                // Sub-bab atau poin daftar (misal "1.1", "2.3.1", "I.1", "I.2", "I.3")
                var subBabMatch = Regex.Match(trimmed, @"^(\d+(?:\.\d+){0,3}|[IVX]+\.\d+(?:\.\d+)?)\s+(.+)");
                // The pattern accepts one to four dot-separated numbers, or Roman numerals
                // followed by one or two numeric parts, then whitespace and text. For example
                // "2.3.1 Tujuan Penelitian" matches with "2.3.1". The rule applies only within the
                // first 16 lines and only when a heading keyword is present; otherwise the line
                // continues to the later rules.
                if (subBabMatch.Success && idx < 16)
                {
                    // Cek apakah ini adalah judul sub-bab (bukan angka daftar biasa)
                    bool isHeadingCandidate = lower.Contains("perkembangan") || lower.Contains("perkenalan") ||
                                             lower.Contains("pengaruh") || lower.Contains("trend") ||
                                             lower.Contains("arah") || lower.Contains("kondisi") ||
                                             lower.Contains("latar belakang") || lower.Contains("rumusan") ||
                                             lower.Contains("tujuan") || lower.Contains("manfaat") ||
                                             lower.Contains("sistematika") || lower.Contains("batasan");
                    // A matching heading candidate is typed plain, not bold, at 10.5 pt with a 1.5
                    // cm left indent.
                    if (isHeadingCandidate)
                    {
                        try
                        {
                            selection.ParagraphFormat.Reset();
                            selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                            selection.Font.Name = "Calibri";
                            // CentimetersToPoints converts the indent for Word, so 1.5 cm becomes
                            // about 42.5 pt.
                            selection.ParagraphFormat.LeftIndent = app.CentimetersToPoints(1.5f);
                            selection.ParagraphFormat.SpaceBefore = 0;
                            selection.ParagraphFormat.SpaceAfter = 2;
                            selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                            selection.Font.Bold = 0;
                            selection.Font.Italic = 0;
                            selection.Font.Size = 10.5f;
                            selection.TypeText(trimmed);
                            selection.TypeParagraph();
                        }
                        catch { }
                        continue;
                    }
                }

                // Sub-bab bergaya markdown seperti "## ..."
                if (lower.StartsWith("###") || lower.StartsWith("##") || lower.StartsWith("* "))
                {
                    // Lines starting with "##" or "* " are typed with the markers included, bold
                    // 11 pt with 8 pt space before. Because this rule comes first, "* " lines
                    // never reach the bullet rule below.
                    try
                    {
                        selection.ParagraphFormat.Reset();
                        selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                        selection.Font.Name = "Calibri";
                        selection.ParagraphFormat.LeftIndent = 0;
                        selection.ParagraphFormat.SpaceBefore = 8;
                        selection.ParagraphFormat.SpaceAfter = 2;
                        selection.Font.Bold = 1;
                        selection.Font.Italic = 0;
                        selection.Font.Size = 11;
                        selection.TypeText(trimmed);
                        selection.TypeParagraph();
                    }
                    catch { }
                    continue;
                }

                // Judul yang memuat tahun
                bool isYearHeading = Regex.IsMatch(lower, @"\b(tahun|\d{4})\b") && !trimmed.EndsWith(".");
                // A line counts as a year heading when it holds the word "tahun" or a standalone
                // four-digit number and does not end with a period. For example "Perkembangan AI
                // 2020-2024" becomes bold 11.5 pt with 12 pt before, while "Pada 2020 terjadi
                // perubahan." falls through.
                if (isYearHeading)
                {
                    try
                    {
                        selection.ParagraphFormat.Reset();
                        selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                        selection.Font.Name = "Calibri";
                        selection.ParagraphFormat.LeftIndent = 0;
                        selection.ParagraphFormat.SpaceBefore = 12;
                        selection.ParagraphFormat.SpaceAfter = 3;
                        selection.Font.Bold = 1;
                        selection.Font.Italic = 0;
                        selection.Font.Size = 11.5f;
                        selection.TypeText(trimmed);
                        selection.TypeParagraph();
                    }
                    catch { }
                    continue;
                }

                // Daftar poin: "- " atau "• " atau "1)"
                bool isListBullet = Regex.IsMatch(trimmed, @"^(?:[-•‚*]\s+|\d[.)\s-]+)\s*");
                // A bullet is a dash, bullet, low quote or asterisk followed by whitespace, or a
                // digit followed by at least one of '.', ')', whitespace or '-'. For example "1)
                // Pertama" and "1.2 data" match, but "2024 data" does not, because its second
                // character is another digit. Matches are indented 0.8 cm.
                if (isListBullet)
                {
                    try
                    {
                        selection.ParagraphFormat.Reset();
                        selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                        selection.Font.Name = "Calibri";
                        selection.ParagraphFormat.LeftIndent = app.CentimetersToPoints(0.8f);
                        selection.ParagraphFormat.SpaceBefore = 0;
                        selection.ParagraphFormat.SpaceAfter = 2;
                        selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                        selection.Font.Bold = 0;
                        selection.Font.Italic = 0;
                        selection.Font.Size = 11;
                        selection.TypeText(trimmed);
                        selection.TypeParagraph();
                    }
                    catch { }
                    continue;
                }

                // Kutipan langsung - gaya block quote
                bool isQuoteLine = Regex.IsMatch(trimmed, @"^[\""'‘’].+?[\""'’]");
                // A quote line starts with a straight or curly quote and has another closing quote
                // after at least one character, for example "\"Ilmu adalah cahaya\" katanya". It
                // is typed plain 11 pt with 4 pt before and no indent.
                if (isQuoteLine)
                {
                    try
                    {
                        selection.ParagraphFormat.Reset();
                        selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                        selection.Font.Name = "Calibri";
                        selection.ParagraphFormat.LeftIndent = 0;
                        selection.ParagraphFormat.SpaceBefore = 4;
                        selection.ParagraphFormat.SpaceAfter = 2;
                        selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                        selection.Font.Bold = 0;
                        selection.Font.Italic = 0;
                        selection.Font.Size = 11;
                        selection.TypeText(trimmed);
                        selection.TypeParagraph();
                    }
                    catch { }
                    continue;
                }

                // Paragraf biasa: rata kiri, tanpa indent, tanpa tebal
                try
                {
                    // The fallback plain paragraph is 11 pt, left aligned, with no indent. As in
                    // every branch, an exception skips the rest of this line's steps, including
                    // its paragraph mark, but the loop goes on.
                    selection.ParagraphFormat.Reset();
                    selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                    selection.Font.Name = "Calibri";
                    selection.ParagraphFormat.LeftIndent = 0;
                    selection.ParagraphFormat.SpaceBefore = 0;
                    selection.ParagraphFormat.SpaceAfter = 2;
                    selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                    selection.Font.Bold = 0;
                    // A paragraph is italic only when its lowercase text starts with one of these
                    // words; for example "Menurut data tersebut ..." is typed in italics.
                    bool itMatch = lower.StartsWith("namun") || lower.StartsWith("berdasarkan") ||
                                   lower.StartsWith("menurut") || lower.StartsWith("sistem") ||
                                   lower.StartsWith("saat ini") || lower.StartsWith("hal ini") ||
                                   lower.StartsWith("teknologi");
                    selection.Font.Italic = itMatch ? 1 : 0;
                    selection.Font.Size = 11;
                    selection.TypeText(trimmed);
                    selection.TypeParagraph();
                }
                catch { }
            }
        }

        /// <summary>
        /// Tulis teks sebagai isi BAB dengan format akademik, per paragraf.
        /// Paragraf dipisah berdasarkan baris kosong.
        /// </summary>
        private void FormatAcademicInsert(Microsoft.Office.Interop.Word.Selection selection, string text, bool replaceSelection)
        {
            // Uses the same guards as the structured inserter: null selection, empty text or no
            // Word application means nothing is inserted.
            if (selection == null || string.IsNullOrEmpty(text)) return;
            var app = TaskPaneAddin.WordApp;
            if (app == null) return;

            if (replaceSelection)
            {
                try
                {
                    // Both optional Delete arguments use Missing.Value so Word's defaults apply; a
                    // failed delete is ignored.
                    object u = Missing.Value, c = Missing.Value;
                    selection.Delete(ref u, ref c);
                }
                catch { }
            }

            // Pisahkan paragraf berdasarkan \n\n
            string normalized = text.Replace("\r\n", "\n");
            // Paragraphs are split on a double LF, and empty parts are dropped. Three newlines
            // give a part starting with '\n', which Trim removes. Single newlines inside a
            // paragraph stay in the typed text.
            string[] paragraphs = normalized.Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string para in paragraphs)
            {
                string trimmed = para.Trim();
                if (string.IsNullOrEmpty(trimmed)) continue;

                // The text returned by StripSourceTags is what gets classified and typed; if it is
                // empty, the paragraph is skipped.
                string clean = StripSourceTags(trimmed);
                if (string.IsNullOrEmpty(clean)) continue;

                // Deteksi apakah ini heading (judul bab/sub bab singkat)
                string lower = clean.ToLowerInvariant();
                bool isHeading = lower.StartsWith("bab") || lower.StartsWith("chapter") ||
                                 lower.StartsWith("sub bab") || lower.StartsWith("subbab");
                bool isSubbab = Regex.IsMatch(clean, @"^\d+\.\d+") ||
                                Regex.IsMatch(clean, @"^(I{1,3}|IV|V)\.\d+");

                // If any formatting or typing step throws, the catch types the text followed by
                // two newlines without formatting so the content still appears; a failure of that
                // attempt is ignored as well.
                try
                {
                    // Reset runs for every paragraph. Each branch then sets its own size, bold,
                    // alignment, spacing and first-line indent, so no value leaks from the
                    // previous paragraph.
                    selection.ParagraphFormat.Reset();
                    selection.Font.Name = "Calibri";

                    if (isHeading)
                    {
                        selection.Font.Size = 12;
                        selection.Font.Bold = 1;
                        selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                        selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpace1pt5;
                        selection.ParagraphFormat.SpaceBefore = 12;
                        selection.ParagraphFormat.SpaceAfter = 6;
                        selection.ParagraphFormat.FirstLineIndent = 0;
                    }
                    else if (isSubbab)
                    {
                        selection.Font.Size = 12;
                        selection.Font.Bold = 1;
                        selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                        selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpace1pt5;
                        selection.ParagraphFormat.SpaceBefore = 6;
                        selection.ParagraphFormat.SpaceAfter = 3;
                        selection.ParagraphFormat.FirstLineIndent = 0;
                    }
                    else
                    {
                        selection.Font.Size = 12;
                        selection.Font.Bold = 0;
                        selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                        selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                        // With the multiple spacing rule, Word reads LineSpacing in points where
                        // 12 equals one line, so 13.8 gives 13.8 / 12 = 1.15 lines.
                        selection.ParagraphFormat.LineSpacing = 13.8f;
                        selection.ParagraphFormat.SpaceBefore = 0;
                        selection.ParagraphFormat.SpaceAfter = 6;
                        // A first-line indent of 1 cm is about 28.35 pt; headings and subheadings
                        // set it back to 0.
                        selection.ParagraphFormat.FirstLineIndent = app.CentimetersToPoints(1f); // indent paragraf
                    }

                    selection.TypeText(clean);
                    selection.TypeParagraph();
                }
                catch
                {
                    // Fallback: tulis teks saja tanpa format
                    try { selection.TypeText(clean + "\n\n"); } catch { }
                }
            }
        }

        /// <summary>
        /// Router utama: tentukan format insert berdasarkan konten.
        /// </summary>
        private void FormatAndInsertToBab(Microsoft.Office.Interop.Word.Selection selection, string text, bool replaceSelection)
        {
            // The checks run in a fixed order: structure first, then citation, then the academic
            // default. Text that matches both detectors is therefore inserted by the structured
            // path.
            if (selection == null || string.IsNullOrEmpty(text)) return;

            // Cek apakah teks berisi struktur dokumen skripsi (Bab, Daftar Pustaka, etc.)
            bool looksLikeStructure = LooksLikeSkripsiStructure(text);

            if (looksLikeStructure)
            {
                FormatStructuredInsert(selection, text, replaceSelection);
                return;
            }

            // Cek apakah teks dari sitasi / katalog
            bool looksCitation = LooksLikeCitationContent(text);
            if (looksCitation)
            {
                FormatCitationInsert(selection, text, replaceSelection);
                return;
            }

            // Default: format akademik biasa
            FormatAcademicInsert(selection, text, replaceSelection);
        }

        /// <summary>
        /// Deteksi apakah teks dari sitasi/katalog
        /// </summary>
        private bool LooksLikeCitationContent(string text)
        {
            // Each test is a plain substring search over the whole lowercased text, so one
            // occurrence anywhere is enough; for example "vectors" matches "vector". The "katalog"
            // test already covers "katalog sitasi". The \brag\b test needs "rag" as a standalone
            // word, so "RAG" matches but "fragmen" does not.
            if (string.IsNullOrEmpty(text)) return false;
            string lower = text.ToLowerInvariant();

            return lower.Contains("katalog sitasi") ||
                   lower.Contains("katalog") ||
                   lower.Contains("dokumen:") ||
                   lower.Contains("sitasi") ||
                   lower.Contains("open alex") ||
                   lower.Contains("vector") ||
                   Regex.IsMatch(lower, @"\brag\b");
        }
    }
}
