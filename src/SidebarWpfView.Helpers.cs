using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView
    {
        private static readonly Regex ChapterLineRegex = new Regex(@"^(BAB|CHAPTER)\s+([IVX]+|\d+)\b", RegexOptions.IgnoreCase);
        private static readonly Regex CaptionLineRegex = new Regex(@"^(Tabel|Gambar|Grafik|Table|Figure)\s+[\dIVX]+([.\-]\d+)*", RegexOptions.IgnoreCase);
        private static readonly string[] MatterTitles =
        {
            "DAFTAR ISI", "DAFTAR TABEL", "DAFTAR GAMBAR", "DAFTAR GRAFIK", "DAFTAR LAMPIRAN", "DAFTAR SINGKATAN", "DAFTAR PUSTAKA",
            "KATA PENGANTAR", "ABSTRAK", "ABSTRACT", "LAMPIRAN", "LEMBAR PENGESAHAN", "HALAMAN PENGESAHAN", "LEMBAR PERSETUJUAN",
            "PERNYATAAN", "PERNYATAAN KEASLIAN", "PERSEMBAHAN", "MOTTO", "REFERENSI", "BIBLIOGRAFI", "GLOSARIUM"
        };

        private static readonly HashSet<string> SMART_STOPWORDS = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "yang", "dan", "di", "ke", "dari", "dalam", "untuk", "pada", "dengan", "ini", "itu", "adalah", "sebagai", "atau",
            "juga", "oleh", "karena", "akan", "tidak", "dapat", "telah", "bahwa", "para", "the", "of", "and", "to", "in", "a", "is"
        };

        /// <summary>A chapter line (BAB I…), a front or back matter title, or a short numbered subheading.</summary>
        private static bool IsStructuralHeading(string text)
        {
            string t = (text ?? string.Empty).Trim();
            if (t.Length == 0) return false;
            if (ChapterLineRegex.IsMatch(t)) return true;
            string upper = t.ToUpperInvariant();
            if (MatterTitles.Any(m => upper == m || upper.StartsWith(m + " "))) return t.Length <= 60;
            return t.Length <= 120 && !t.EndsWith(".") && Regex.IsMatch(t, @"^(\d+(\.\d+)+\.?|[A-H]\.)\s+\S");
        }

        private static bool FindReplaceAll(Range range, string text, string replacement, bool wildcards)
        {
            Find find = range.Find;
            find.ClearFormatting();
            find.Replacement.ClearFormatting();
            find.MatchWildcards = wildcards;
            find.MatchCase = false;
            find.MatchWholeWord = false;
            find.Text = text;
            find.Replacement.Text = replacement;
            return find.Execute(Replace: WdReplace.wdReplaceAll);
        }

        private static void SetHeadingFormat(Range range, WdBuiltinStyle style, WdParagraphAlignment alignment)
        {
            range.Style = style;
            range.Font.Name = azm.ben.di();
            range.Font.Size = 12f;
            range.Font.Bold = 1;
            range.Font.Italic = 0;
            range.Font.ColorIndex = WdColorIndex.wdBlack;
            range.ParagraphFormat.Alignment = alignment;
            range.ParagraphFormat.FirstLineIndent = 0f;
            range.ParagraphFormat.LeftIndent = 0f;
            range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpace1pt5;
            range.ParagraphFormat.SpaceBefore = style == WdBuiltinStyle.wdStyleHeading1 ? 0f : 12f;
            range.ParagraphFormat.SpaceAfter = style == WdBuiltinStyle.wdStyleHeading1 ? 12f : 6f;
        }

        /// <summary>
        /// Gives chapter lines, front and back matter titles Heading 1 (centred), "1.1" subheadings Heading 2 and "1.1.1"
        /// Heading 3 (left), in Times New Roman 12 bold, and counts each level.
        /// </summary>
        private static void ApplyHeadingStyles(Application app, Document doc, ref int l1, ref int l2, ref int l3)
        {
            bool afterChapterLine = false;
            foreach (Paragraph paragraph in doc.Paragraphs)
            {
                Range range = paragraph.Range;
                string raw = range.Text ?? string.Empty;
                string text = raw.Trim();
                if (text.Length == 0 || text.Length > 150 || raw.IndexOf('\a') >= 0 || raw.IndexOf('\t') >= 0)
                {
                    afterChapterLine = afterChapterLine && text.Length == 0;
                    continue;
                }
                string upper = text.ToUpperInvariant();
                if (ChapterLineRegex.IsMatch(text) || (upper != "DAFTAR ISI" && MatterTitles.Contains(upper)))
                {
                    SetHeadingFormat(range, WdBuiltinStyle.wdStyleHeading1, WdParagraphAlignment.wdAlignParagraphCenter);
                    range.Case = WdCharacterCase.wdUpperCase;
                    l1++;
                    afterChapterLine = ChapterLineRegex.IsMatch(text) && Regex.IsMatch(text, @"^\S+\s+\S+$");
                    continue;
                }
                if (afterChapterLine && text == upper && !text.EndsWith("."))
                {
                    SetHeadingFormat(range, WdBuiltinStyle.wdStyleHeading1, WdParagraphAlignment.wdAlignParagraphCenter);
                    afterChapterLine = false;
                    continue;
                }
                afterChapterLine = false;
                if (text.EndsWith(".") || text.Length > 120) continue;
                if (Regex.IsMatch(text, @"^\d+\.\d+\.\d+\.?\s+\S"))
                {
                    SetHeadingFormat(range, WdBuiltinStyle.wdStyleHeading3, WdParagraphAlignment.wdAlignParagraphLeft);
                    l3++;
                }
                else if (Regex.IsMatch(text, @"^\d+\.\d+\.?\s+\S"))
                {
                    SetHeadingFormat(range, WdBuiltinStyle.wdStyleHeading2, WdParagraphAlignment.wdAlignParagraphLeft);
                    l2++;
                }
            }
        }

        /// <summary>Body paragraphs of the range: Times New Roman 12, justified, 1.5 spacing, first line indented 1.27 cm.</summary>
        private static void FormatBodyParagraphs(Application app, Range range)
        {
            for (int i = 1; i <= range.Paragraphs.Count; i++)
            {
                Paragraph paragraph = range.Paragraphs[i];
                Range p = paragraph.Range;
                string raw = p.Text ?? string.Empty;
                string text = raw.Trim();
                if (text.Length == 0 || raw.IndexOf('\a') >= 0 || raw.IndexOf('\t') >= 0 || IsStructuralHeading(text) || CaptionLineRegex.IsMatch(text)) continue;
                if (p.ParagraphFormat.Alignment == WdParagraphAlignment.wdAlignParagraphCenter) continue;
                p.Font.Name = azm.ben.di();
                p.Font.Size = 12f;
                p.Font.ColorIndex = WdColorIndex.wdBlack;
                p.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                p.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpace1pt5;
                p.ParagraphFormat.SpaceBefore = 0f;
                p.ParagraphFormat.SpaceAfter = 0f;
                p.ParagraphFormat.LeftIndent = 0f;
                p.ParagraphFormat.FirstLineIndent = app.CentimetersToPoints(1.27f);
            }
        }

        /// <summary>
        /// The entries of a bibliography range (its title and empty lines left out): sorted alphabetically, hanging indent
        /// 1.27 cm, single spacing, 12 pt between entries. Returns how many entries it formatted.
        /// </summary>
        private static int FormatBibliographyEntries(Application app, Range range)
        {
            string[] titles = { "DAFTAR PUSTAKA", "REFERENSI", "BIBLIOGRAFI", "REFERENCES" };
            for (int i = range.Paragraphs.Count; i >= 1; i--)
            {
                Range p = range.Paragraphs[i].Range;
                if ((p.Text ?? string.Empty).Trim().Length == 0 && p.End < p.Document.Content.End) p.Delete();
            }
            int first = 1;
            while (first <= range.Paragraphs.Count && titles.Contains((range.Paragraphs[first].Range.Text ?? string.Empty).Trim().ToUpperInvariant())) first++;
            int last = range.Paragraphs.Count;
            if (first > last) return 0;
            Range entries = range.Duplicate;
            entries.Start = range.Paragraphs[first].Range.Start;
            entries.End = range.Paragraphs[last].Range.End;
            entries.Sort();
            entries.Font.Name = azm.ben.di();
            entries.Font.Size = 12f;
            entries.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            entries.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
            entries.ParagraphFormat.LeftIndent = app.CentimetersToPoints(1.27f);
            entries.ParagraphFormat.FirstLineIndent = -app.CentimetersToPoints(1.27f);
            entries.ParagraphFormat.SpaceBefore = 0f;
            entries.ParagraphFormat.SpaceAfter = 12f;
            return entries.Paragraphs.Count;
        }

        /// <summary>The cover: the first section, or the paragraphs before the first page break or the first front matter title.</summary>
        private static Range CoverRange(Document doc)
        {
            if (doc.Sections.Count > 1) return doc.Sections[1].Range;
            Range cover = doc.Range(0, 0);
            for (int i = 1; i <= doc.Paragraphs.Count; i++)
            {
                Range p = doc.Paragraphs[i].Range;
                string text = (p.Text ?? string.Empty).Trim().ToUpperInvariant();
                if (i > 1 && (MatterTitles.Any(m => text == m || text.StartsWith(m + " ")) || ChapterLineRegex.IsMatch(text))) break;
                cover.End = p.End;
                if ((p.Text ?? string.Empty).IndexOf('\f') >= 0) break;
            }
            return cover;
        }

        private void RebuildDaftarIsi(Document doc, Selection sel) => UpdateAndFormatTablesOfContents(doc);

        private void InsertDaftarIsi(Document doc, Selection sel) => AddTableOfContents(doc, sel);

        private int ItalicizeForeignTerms(Application app, Document doc, Selection sel, bool hasSelection) => ItalicizeTerms(app, doc, sel, hasSelection);

        private void ApplyTableApaSpss(Table table) => ApplyTableAcademicStyling(table);

        private int UpdateCustomCaptionList(Document doc, Selection sel) => UpdateTablesOfFiguresFields(doc);

        private void ApplyCustomCaptions(Document doc, Selection sel) => FixCaptions(doc, sel, azm.ben.pn(), azm.ben.PC());

        /// <summary>
        /// APA captions: "Gambar 1.1 Judul" becomes the label in bold on one line and the title in italics on the next, flush
        /// left. Captions already split that way are counted as skipped. Returns how many it converted.
        /// </summary>
        private int ConvertFigureCaptionApaOnly(Application app, Document doc, Selection sel, bool useSelection, ref int skipped)
        {
            Range scope = useSelection && sel != null ? sel.Range : doc.Content;
            var caption = new Regex(@"^((?:Gambar|Tabel|Figure|Table)\s+\d+(?:\.\d+)*)\s*[.:\-–]?\s*(\S.*)$", RegexOptions.IgnoreCase);
            var labelOnly = new Regex(@"^(Gambar|Tabel|Figure|Table)\s+\d+(\.\d+)*\.?$", RegexOptions.IgnoreCase);
            int converted = 0;
            for (int i = scope.Paragraphs.Count; i >= 1; i--)
            {
                Range p = scope.Paragraphs[i].Range;
                string raw = p.Text ?? string.Empty;
                string text = raw.Trim();
                if (raw.IndexOf('\a') >= 0 || raw.IndexOf('\t') >= 0) continue;
                if (labelOnly.IsMatch(text))
                {
                    skipped++;
                    continue;
                }
                Match m = caption.Match(text);
                if (!m.Success) continue;
                string label = m.Groups[1].Value;
                string title = m.Groups[2].Value.Trim();
                Range body = p.Duplicate;
                body.End = body.Start + raw.TrimEnd('\r').Length;
                body.Text = label + "\r" + title;
                Range labelRange = p.Duplicate;
                labelRange.End = labelRange.Start + label.Length;
                Range titleRange = p.Duplicate;
                titleRange.Start = labelRange.End + 1;
                titleRange.End = titleRange.Start + title.Length;
                Range both = p.Duplicate;
                both.End = titleRange.End;
                both.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                both.ParagraphFormat.FirstLineIndent = 0f;
                both.ParagraphFormat.LeftIndent = 0f;
                both.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceDouble;
                both.ParagraphFormat.SpaceBefore = 0f;
                both.ParagraphFormat.SpaceAfter = 0f;
                both.Font.Name = azm.ben.di();
                both.Font.Size = 12f;
                labelRange.Font.Bold = 1;
                labelRange.Font.Italic = 0;
                titleRange.Font.Bold = 0;
                titleRange.Font.Italic = 1;
                converted++;
            }
            return converted;
        }

        /// <summary>
        /// Captions starting with the label: numbered again per chapter (chapter.n, the chapter taken from the last BAB line
        /// before them), centred, single spaced, label and number in bold.
        /// </summary>
        private void FixCaptions(Document doc, Selection sel, string label, string captionRule)
        {
            label = label == azm.ben.PD() ? azm.ben.pn() : label == azm.ben.Pd() ? "Tabel" : label;
            var caption = new Regex("^" + Regex.Escape(label) + @"\s+[\dIVX]+(?:[.\-]\d+)*\.?\s*(.*)$", RegexOptions.IgnoreCase);
            int chapter = 0;
            int number = 0;
            foreach (Paragraph paragraph in doc.Paragraphs)
            {
                Range p = paragraph.Range;
                string raw = p.Text ?? string.Empty;
                string text = raw.Trim();
                Match bab = ChapterLineRegex.Match(text);
                if (bab.Success && raw.IndexOf('\t') < 0)
                {
                    chapter = ChapterNumber(bab.Groups[2].Value);
                    number = 0;
                    continue;
                }
                Match m = caption.Match(text);
                if (!m.Success || raw.IndexOf('\t') >= 0 || raw.IndexOf('\a') >= 0) continue;
                number++;
                string prefix = label + " " + (chapter > 0 ? chapter + "." + number : number.ToString());
                string wanted = prefix + (m.Groups[1].Value.Length > 0 ? " " + m.Groups[1].Value.Trim() : string.Empty);
                Range body = p.Duplicate;
                body.End = body.Start + raw.TrimEnd('\r').Length;
                if (body.Text != wanted) body.Text = wanted;
                p = paragraph.Range;
                p.Font.Name = azm.ben.di();
                p.Font.Size = 12f;
                p.Font.Bold = 0;
                p.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                p.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                p.ParagraphFormat.FirstLineIndent = 0f;
                p.ParagraphFormat.LeftIndent = 0f;
                p.ParagraphFormat.SpaceBefore = 6f;
                p.ParagraphFormat.SpaceAfter = 6f;
                Range prefixRange = p.Duplicate;
                prefixRange.End = prefixRange.Start + prefix.Length;
                prefixRange.Font.Bold = 1;
            }
        }

        private static int ChapterNumber(string value)
        {
            int n;
            if (int.TryParse(value, out n)) return n;
            string[] roman = { "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X" };
            return Array.IndexOf(roman, value.ToUpperInvariant()) + 1;
        }

        /// <summary>Bibliography entries (the selection, or what follows the DAFTAR PUSTAKA title): hanging indent 1.27 cm, single spacing.</summary>
        private void ApplyDaftarPustakaIndent(Application app, Selection sel, bool hasSelection)
        {
            Range target = null;
            if (hasSelection && sel != null && (sel.Text ?? string.Empty).Trim().Length > 2)
            {
                target = sel.Range;
            }
            else
            {
                Document doc = sel != null ? sel.Range.Document : app.ActiveDocument;
                foreach (Paragraph paragraph in doc.Paragraphs)
                {
                    string text = (paragraph.Range.Text ?? string.Empty).Trim().ToUpperInvariant();
                    if (target == null && (text == "DAFTAR PUSTAKA" || text == "REFERENSI" || text == "BIBLIOGRAFI"))
                    {
                        target = doc.Range(paragraph.Range.End, doc.Content.End);
                    }
                    else if (target != null && (text == "LAMPIRAN" || text.StartsWith("LAMPIRAN ")))
                    {
                        target.End = paragraph.Range.Start;
                        break;
                    }
                }
            }
            if (target == null) return;
            for (int i = 1; i <= target.Paragraphs.Count; i++)
            {
                Range p = target.Paragraphs[i].Range;
                if ((p.Text ?? string.Empty).Trim().Length == 0) continue;
                p.ParagraphFormat.LeftIndent = app.CentimetersToPoints(1.27f);
                p.ParagraphFormat.FirstLineIndent = -app.CentimetersToPoints(1.27f);
                p.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
            }
        }

        /// <summary>Justifies the body paragraphs that are not justified yet; returns how many changed.</summary>
        private int ApplyJustifyParagraphs(Document doc)
        {
            int changed = 0;
            foreach (Paragraph paragraph in doc.Paragraphs)
            {
                Range p = paragraph.Range;
                string raw = p.Text ?? string.Empty;
                string text = raw.Trim();
                if (text.Length == 0 || raw.IndexOf('\a') >= 0 || raw.IndexOf('\t') >= 0 || IsStructuralHeading(text) || CaptionLineRegex.IsMatch(text)) continue;
                WdParagraphAlignment alignment = p.ParagraphFormat.Alignment;
                if (alignment == WdParagraphAlignment.wdAlignParagraphJustify || alignment == WdParagraphAlignment.wdAlignParagraphCenter) continue;
                p.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                changed++;
            }
            return changed;
        }

        /// <summary>The most frequent short line (repeated three times or more, not only stopwords): residue a paste left on every page.</summary>
        private string FindMaxFrequentResidueCandidate(Document doc, HashSet<string> stopwords)
        {
            var counts = ScanRepeatedPhraseCounts(doc, 12);
            return counts.Where(c => c.Value >= 3 && c.Key.Length <= 120 && !IsStructuralHeading(c.Key)
                    && c.Key.Split(new[] { ' ', ',', '.' }, StringSplitOptions.RemoveEmptyEntries).Any(w => !stopwords.Contains(w)))
                .OrderByDescending(c => c.Value).Select(c => c.Key).FirstOrDefault();
        }

        /// <summary>Paragraph texts at least minLength long that occur more than once, with how often.</summary>
        private Dictionary<string, int> ScanRepeatedPhraseCounts(Document doc, int minLength)
        {
            var counts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (Paragraph paragraph in doc.Paragraphs)
            {
                string raw = paragraph.Range.Text ?? string.Empty;
                string text = Regex.Replace(raw.Trim(), @"\s+", " ");
                if (text.Length < minLength || raw.IndexOf('\a') >= 0 || raw.IndexOf('\t') >= 0) continue;
                int n;
                counts[text] = counts.TryGetValue(text, out n) ? n + 1 : 1;
            }
            return counts.Where(c => c.Value > 1).ToDictionary(c => c.Key, c => c.Value, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>The list with a line for each repeated text whose count went down between the two scans.</summary>
        private List<string> AppendCleanupDiagnostics(List<string> list, Dictionary<string, int> before, Dictionary<string, int> after)
        {
            var result = new List<string>(list ?? new List<string>());
            foreach (var item in before)
            {
                int now;
                if (!after.TryGetValue(item.Key, out now)) now = 0;
                if (now < item.Value) result.Add("• \"" + TruncateForChat(item.Key, 60) + "\": " + item.Value + "× → " + now + "×");
            }
            return result;
        }

        private void FormatSelectionParagraphsCore(Application app, Document doc, Selection selection)
        {
            FormatBodyParagraphs(app, selection != null && (selection.Text ?? string.Empty).Trim().Length > 0 ? selection.Range : doc.Content);
        }

        /// <summary>A chapter title at the cursor (or in place of the selected title): a page break before it unless it opens the document, then the label and title lines as Heading 1.</summary>
        private static void InsertChapterTitle(Application app, Document doc, Range at, string label, string title)
        {
            Range range = at.Duplicate;
            bool midParagraph = range.Start == range.End && range.Start != range.Paragraphs[1].Range.Start;
            string head = string.IsNullOrEmpty(label) ? string.Empty : label.ToUpperInvariant() + "\r";
            range.Text = (midParagraph ? "\r" : string.Empty) + head + title.Trim().ToUpperInvariant() + "\r";
            if (midParagraph) range.Start = range.Start + 1;
            for (int i = 1; i <= range.Paragraphs.Count; i++)
            {
                SetHeadingFormat(range.Paragraphs[i].Range, WdBuiltinStyle.wdStyleHeading1, WdParagraphAlignment.wdAlignParagraphCenter);
            }
            if (range.Start > 0 && doc.Range(range.Start - 1, range.Start).Text != "\f")
            {
                Range before = doc.Range(range.Start, range.Start);
                before.InsertBreak(WdBreakType.wdPageBreak);
            }
        }

        private void InsertChapterHeadingCore(Application app, Document doc, Selection selection, string headingTitle, string chapterLabel, bool useSelectionText)
        {
            Range at = selection != null ? selection.Range : doc.Range(doc.Content.End - 1, doc.Content.End - 1);
            if (!useSelectionText) at.Collapse(WdCollapseDirection.wdCollapseStart);
            InsertChapterTitle(app, doc, at, chapterLabel, headingTitle);
        }

        private void ApplyChapterTitleTemplateCore(Document doc, Selection selection, string chapterLabel, string chapterTitle)
        {
            Range at = selection != null ? selection.Range : doc.Range(doc.Content.End - 1, doc.Content.End - 1);
            at.Collapse(WdCollapseDirection.wdCollapseStart);
            InsertChapterTitle(doc.Application, doc, at, chapterLabel == "BAGIAN AKHIR" ? null : chapterLabel, chapterTitle);
        }

        /// <summary>
        /// Each pair is {standard form, variant}: every occurrence of the other form becomes the standard one, or, unless
        /// the standard form is asked for, the form used more often. Returns how many pairs were changed.
        /// </summary>
        private int UnifyTermPairsCore(Document doc, string[][] termPairs, bool useStandardForm)
        {
            string text = doc.Content.Text ?? string.Empty;
            int changed = 0;
            foreach (string[] pair in termPairs)
            {
                int standardCount = Regex.Matches(text, "\\b" + pair[0] + "\\b", RegexOptions.IgnoreCase).Count;
                int variantCount = Regex.Matches(text, "\\b" + pair[1] + "\\b", RegexOptions.IgnoreCase).Count;
                string keep = useStandardForm || standardCount >= variantCount ? pair[0] : pair[1];
                string drop = keep == pair[0] ? pair[1] : pair[0];
                if ((keep == pair[0] ? variantCount : standardCount) == 0) continue;
                foreach (Func<string, string> form in new Func<string, string>[] { s => s, s => char.ToUpperInvariant(s[0]) + s.Substring(1), s => s.ToUpperInvariant() })
                {
                    Find find = doc.Content.Find;
                    find.ClearFormatting();
                    find.Replacement.ClearFormatting();
                    find.MatchWildcards = false;
                    find.MatchCase = true;
                    find.MatchWholeWord = true;
                    find.Text = form(drop);
                    find.Replacement.Text = form(keep);
                    find.Execute(Replace: WdReplace.wdReplaceAll);
                }
                changed++;
            }
            return changed;
        }

        /// <summary>Spaces in the selection: PUEBI spacing around punctuation, single spaces, and 1.5 line spacing without extra space between paragraphs.</summary>
        private void FixSelectionSpacingCore(Application app, Document doc, Selection selection)
        {
            if (selection == null) return;
            new TextNormalization { document = doc, selection = selection, selectionOnly = true }.Apply();
            Range range = selection.Range;
            for (int pass = 0; pass < 10 && FindReplaceAll(range, "  ", " ", false); pass++)
            {
                range = selection.Range;
            }
            range = selection.Range;
            range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpace1pt5;
            range.ParagraphFormat.SpaceBefore = 0f;
            range.ParagraphFormat.SpaceAfter = 0f;
        }

        private void FormatTableAcademicStyleCore(Table table)
        {
            new AcademicTableFormatter { table = table }.Run();
        }

        /// <summary>A table pasted from elsewhere: fits the window with even columns, plain white cells, single-spaced cells without indents, rows kept on one page.</summary>
        private void FixSelectedTableCore(Table table)
        {
            table.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitWindow);
            table.Columns.DistributeWidth();
            table.Shading.BackgroundPatternColor = WdColor.wdColorWhite;
            foreach (Row row in table.Rows)
            {
                row.Shading.BackgroundPatternColor = WdColor.wdColorWhite;
            }
            Range cells = table.Range;
            cells.Font.Name = azm.ben.di();
            cells.Font.Size = 11f;
            cells.Font.ColorIndex = WdColorIndex.wdBlack;
            cells.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
            cells.ParagraphFormat.FirstLineIndent = 0f;
            cells.ParagraphFormat.LeftIndent = 0f;
            cells.ParagraphFormat.SpaceBefore = 0f;
            cells.ParagraphFormat.SpaceAfter = 0f;
            table.Rows.AllowBreakAcrossPages = 0;
            table.Rows[1].HeadingFormat = -1;
            table.Rows[1].Range.Font.Bold = 1;
        }

        /// <summary>Removes pasted residue (plagiarism checker reports, page counters, stray links) outside the table of contents, bibliography and appendices; returns how many paragraphs went.</summary>
        private int RemovePastedParagraphsCore(Document doc)
        {
            int removed = WordCleaningService.RemoveAllExternalGhostAndPlagiarismParagraphs(doc);
            for (int i = 1; i <= doc.Paragraphs.Count; i++)
            {
                Range p = doc.Paragraphs[i].Range;
                string text = (p.Text ?? string.Empty).Trim();
                string upper = text.ToUpperInvariant();
                if (upper == "DAFTAR PUSTAKA" || upper == "LAMPIRAN") break;
                if (text.Length > 0 && IsPlagiarismCheckerResidue(text) && p.End < doc.Content.End)
                {
                    p.Delete();
                    removed++;
                    i--;
                }
            }
            return removed;
        }

        /// <summary>Characters of the selection as plain body text: Times New Roman 12, black, no highlight, underline or strike-through.</summary>
        private void FormatSelectedTextCore(Selection selection)
        {
            Range range = selection.Range;
            range.Font.Name = azm.ben.di();
            range.Font.Size = 12f;
            range.Font.ColorIndex = WdColorIndex.wdBlack;
            range.Font.Underline = WdUnderline.wdUnderlineNone;
            range.Font.StrikeThrough = 0;
            range.HighlightColorIndex = WdColorIndex.wdNoHighlight;
        }

        /// <summary>With the option on, the selected paragraphs get a 1.27 cm hanging indent; off, their indents go. Returns how many paragraphs changed.</summary>
        private int ApplySelectionOptionCore(Document doc, Selection selection, bool option)
        {
            if (selection == null) return 0;
            Range range = selection.Range;
            if (option)
            {
                new HangingIndentState { Context = new CommandContext { Application = doc.Application }, Format = range.ParagraphFormat }.Apply();
            }
            else
            {
                range.ParagraphFormat.LeftIndent = 0f;
                range.ParagraphFormat.FirstLineIndent = 0f;
            }
            return range.Paragraphs.Count;
        }

        /// <summary>What Word leaves wrong in typed or pasted text of the selection: spacing around punctuation and double spaces.</summary>
        private void ApplyWordSelectionFixCore(Application app, Document doc, Selection selection)
        {
            if (selection == null) return;
            new TextNormalization { document = doc, selection = selection, selectionOnly = true }.Apply();
            for (int pass = 0; pass < 10 && FindReplaceAll(selection.Range, "  ", " ", false); pass++)
            {
            }
        }
    }
}
