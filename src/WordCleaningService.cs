using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Pembersihan naskah dari sisa tempelan: blok yang berulang, sisa laporan pemeriksa plagiarisme, kop/kaki halaman
    /// yang ikut tersalin sebagai teks, judul bab yang terulang di batas halaman, dan baris kosong di batas bab.
    /// Daftar isi, daftar pustaka, dan lampiran tidak disentuh.
    /// </summary>
    public static class WordCleaningService
    {
        static readonly Regex ChapterHeading = new Regex(@"^(BAB|CHAPTER)\s+([IVX]+|\d+)\b", RegexOptions.IgnoreCase);
        static readonly Regex FooterResidue = new Regex(@"^((page|halaman|hal\.?)\s*\d+\s*(of|dari|/)\s*\d+|\d+\s*(/|dari|of)\s*\d+|(generated|powered|created|downloaded)\s+(by|from)\b.*|https?://\S+|www\.\S+)$", RegexOptions.IgnoreCase);
        static readonly string[] CheckerNames = { "turnitin", "smallseotools", "duplichecker", "prepostseo", "quetext", "copyleaks", "plagiarism checker", "plagiarismdetector", "check-plagiarism", "grammarly", "scribbr" };
        static readonly string[] ReportWords = { "similarity", "kemiripan", "originality", "orisinalitas", "plagiat", "plagiarism" };

        // The paragraphs of the main text with their trimmed text, skipping the table of contents, table cells, and everything
        // from the bibliography or the appendices on.
        static List<KeyValuePair<Paragraph, string>> BodyParagraphs(Document doc)
        {
            var list = new List<KeyValuePair<Paragraph, string>>();
            var tocs = new List<Range>();
            for (int i = 1; i <= doc.TablesOfContents.Count; i++) tocs.Add(doc.TablesOfContents[i].Range);
            foreach (Paragraph paragraph in doc.Paragraphs)
            {
                Range range = paragraph.Range;
                string raw = range.Text ?? string.Empty;
                string text = raw.Trim('\r', '\a', '\f', ' ', '\t');
                string upper = text.ToUpperInvariant();
                if (upper == "DAFTAR PUSTAKA" || upper == "REFERENSI" || upper == "LAMPIRAN" || upper.StartsWith("LAMPIRAN ")) break;
                if (raw.IndexOf('\a') >= 0 || tocs.Any(t => range.Start >= t.Start && range.Start < t.End)) continue;
                list.Add(new KeyValuePair<Paragraph, string>(paragraph, text));
            }
            return list;
        }

        static int Delete(IEnumerable<Paragraph> paragraphs)
        {
            int count = 0;
            foreach (Paragraph paragraph in paragraphs.Reverse())
            {
                Range range = paragraph.Range;
                Document doc = range.Document;
                if (range.End < doc.Content.End) range.Delete();
                else if (range.Start > 0) doc.Range(range.Start - 1, range.End - 1).Delete();
                else range.Text = string.Empty;
                count++;
            }
            return count;
        }

        static string Short(string text)
        {
            return text.Length > 60 ? text.Substring(0, 60) + "..." : text;
        }

        static bool IsCheckerResidue(string text)
        {
            string lower = text.ToLowerInvariant();
            if (CheckerNames.Any(lower.Contains)) return true;
            return ReportWords.Any(lower.Contains) && (lower.Contains("%") || lower.Contains("report") || lower.Contains("laporan") || lower.Contains("skor") || lower.Contains("score") || lower.Contains("index"));
        }

        /// <summary>Removes later copies of long paragraphs that occur more than once; a note per distinct block.</summary>
        public static List<string> RemoveDynamicReusedPatchBlocks(Document doc, int maxBlocks)
        {
            var notes = new List<string>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var copies = new Dictionary<string, List<Paragraph>>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in BodyParagraphs(doc))
            {
                if (item.Value.Length < 40 || ChapterHeading.IsMatch(item.Value)) continue;
                if (seen.Add(item.Value)) continue;
                if (!copies.ContainsKey(item.Value))
                {
                    if (copies.Count >= maxBlocks) continue;
                    copies[item.Value] = new List<Paragraph>();
                }
                copies[item.Value].Add(item.Key);
            }
            var all = copies.SelectMany(c => c.Value).OrderBy(p => p.Range.Start).ToList();
            Delete(all);
            foreach (var copy in copies)
            {
                notes.Add("• Blok berulang dihapus (" + copy.Value.Count + "×): \"" + Short(copy.Key) + "\"");
            }
            return notes;
        }

        /// <summary>Removes page footers, page counters and links that a converter or checker left as text.</summary>
        public static int AggressiveCleanGeneratedFooterResidues(Document doc)
        {
            return Delete(BodyParagraphs(doc).Where(p => p.Value.Length > 0 && p.Value.Length <= 160 && FooterResidue.IsMatch(p.Value)).Select(p => p.Key).ToList());
        }

        /// <summary>Removes every paragraph whose text is one of the lines of the pasted text to remove.</summary>
        public static int ExecutePlagiarismCleaningPipeline(Document doc, string textToRemove)
        {
            var lines = new HashSet<string>((textToRemove ?? string.Empty).Replace("\r\n", "\n").Split('\n', '\r')
                .Select(l => Regex.Replace(l.Trim(), @"\s+", " ")).Where(l => l.Length >= 12), StringComparer.OrdinalIgnoreCase);
            if (lines.Count == 0) return 0;
            return Delete(BodyParagraphs(doc).Where(p => lines.Contains(Regex.Replace(p.Value, @"\s+", " "))).Select(p => p.Key).ToList());
        }

        /// <summary>Tidies after removals: runs of empty paragraphs shrink to one and double spaces to one.</summary>
        public static void FinalizeDocumentAfterResidueCleanup(Document doc)
        {
            var empties = new List<Paragraph>();
            bool previousEmpty = false;
            foreach (var item in BodyParagraphs(doc))
            {
                bool empty = item.Value.Length == 0 && (item.Key.Range.Text ?? string.Empty).IndexOf('\f') < 0;
                if (empty && previousEmpty) empties.Add(item.Key);
                previousEmpty = empty;
            }
            Delete(empties);
            Find find = doc.Content.Find;
            find.ClearFormatting();
            find.Replacement.ClearFormatting();
            find.MatchWildcards = false;
            find.Text = "  ";
            find.Replacement.Text = " ";
            for (int pass = 0; pass < 10 && find.Execute(Replace: WdReplace.wdReplaceAll); pass++)
            {
            }
        }

        /// <summary>Removes what plagiarism checkers and converters leave behind: checker names, similarity reports, footers.</summary>
        public static int RemoveAllExternalGhostAndPlagiarismParagraphs(Document doc)
        {
            return Delete(BodyParagraphs(doc).Where(p => p.Value.Length > 0 && (IsCheckerResidue(p.Value) || (p.Value.Length <= 160 && FooterResidue.IsMatch(p.Value)))).Select(p => p.Key).ToList());
        }

        /// <summary>Removes short lines (a running header pasted as text) that repeat three times or more, keeping the first.</summary>
        public static int RemoveRepeatedCrossPageGhostParagraphs(Document doc)
        {
            var body = BodyParagraphs(doc).Where(p => p.Value.Length >= 3 && p.Value.Length <= 100 && !ChapterHeading.IsMatch(p.Value)
                && !Regex.IsMatch(p.Value, @"^(Tabel|Gambar|Table|Figure)\s+\d", RegexOptions.IgnoreCase)).ToList();
            var ghosts = body.GroupBy(p => p.Value, StringComparer.OrdinalIgnoreCase).Where(g => g.Count() >= 3).SelectMany(g => g.Skip(1)).Select(p => p.Key).ToList();
            return Delete(ghosts.OrderBy(p => p.Range.Start).ToList());
        }

        /// <summary>Removes a chapter heading repeated further on (copied with a page's top), keeping its first occurrence.</summary>
        public static int RemovePageBoundaryGhostHeadings(Document doc)
        {
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var repeats = new List<Paragraph>();
            foreach (var item in BodyParagraphs(doc))
            {
                if (!ChapterHeading.IsMatch(item.Value)) continue;
                if (!seen.Add(Regex.Replace(item.Value, @"\s+", " "))) repeats.Add(item.Key);
            }
            return Delete(repeats);
        }

        /// <summary>Removes the empty paragraphs standing right before a chapter heading.</summary>
        public static int RemoveChapterBoundaryArtifacts(Document doc)
        {
            var body = BodyParagraphs(doc);
            var empties = new List<Paragraph>();
            for (int i = 1; i < body.Count; i++)
            {
                if (!ChapterHeading.IsMatch(body[i].Value)) continue;
                for (int j = i - 1; j >= 0 && body[j].Value.Length == 0 && (body[j].Key.Range.Text ?? string.Empty).IndexOf('\f') < 0; j--)
                {
                    empties.Add(body[j].Key);
                }
            }
            return Delete(empties.OrderBy(p => p.Range.Start).ToList());
        }
    }
}
