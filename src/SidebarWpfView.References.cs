/*
 * Builds a bounded text context from a thesis document for one of three chapter categories, turns
 * a line-oriented reply text into reference recommendation records, and renders those records as
 * WPF cards. BuildChapterContext picks the category key from the mode index or from chapter
 * headings in the text, and returns the text either whole or as labelled excerpts. ParseReferences
 * reads records separated by "===" lines and falls back to GetDefaultReferences, keyed by the same
 * category, when nothing parses. CreateReferenceCard lays out one record, with CreateInfoRow
 * building each labelled row. The card's row labels come from the class field referenceChapterKey,
 * not from the record, so that field should hold the category the records were built for.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Always assigns chapterKey, even for empty or null input, before deciding whether to trim
        /// the text. The result is the full text when it is at most 15000 characters, otherwise an
        /// opening slice plus excerpts found by searching for section markers.
        /// </summary>
        private string BuildChapterContext(string documentText, int modeIndex, out string chapterKey)
        {
            // Null is treated as empty, so every later IndexOf and Substring runs on a real
            // string; empty input with mode 3 or higher yields "khir/bab1" and returns "".
            string text = documentText ?? "";
            if (modeIndex == 0) chapterKey = "khir/bab1";
            else if (modeIndex == 1) chapterKey = "khir/bab4";
            else if (modeIndex == 2) chapterKey = "khir/bab5";
            else
            {
                // Any mode index other than 0, 1 or 2 infers the category from the text itself;
                // uppercasing once lets the plain Contains checks below ignore case.
                string upper = text.ToUpperInvariant();
                // The regex needs a word boundary after the numeral, so "BAB II" or "BAB IV" do
                // not count as chapter 1, but the Contains("BAB 1") check also matches "BAB 10"
                // and similar.
                bool hasChapter1 = Regex.IsMatch(upper, @"\b(BAB|CHAPTER) I\b") || upper.Contains("BAB 1");
                bool hasChapter2 = Regex.IsMatch(upper, @"\b(BAB|CHAPTER) II\b") || upper.Contains("BAB 2");
                bool hasChapter3 = upper.Contains("BAB III") || upper.Contains("BAB 3") || upper.Contains("CHAPTER III");
                bool hasChapter4 = upper.Contains("BAB IV") || upper.Contains("BAB 4");
                // Chapter 4 wins outright; chapter 3 alone also maps to "khir/bab4". For example,
                // a text containing only "BAB III" has hasChapter3 true and neither 1 nor 2, so
                // the key becomes "khir/bab4".
                if (hasChapter4 || (hasChapter3 && !hasChapter1 && !hasChapter2)) chapterKey = "khir/bab4";
                else if (!upper.Contains("BAB III") && !upper.Contains("BAB 3")
                    && (upper.Contains("BAB V") || upper.Contains("BAB 5") || upper.Contains("KESIMPULAN") || upper.Contains("CHAPTER V")))
                    chapterKey = "khir/bab5";
                else chapterKey = "khir/bab1";
            }
            // Short texts skip the excerpt logic entirely: a 15000-character text comes back
            // unchanged, while one of 15001 characters gets the excerpt layout.
            if (text.Length <= 15000) return text;

            var builder = new System.Text.StringBuilder();
            builder.AppendLine("═══ AWAL BAB ═══");
            // The opening slice is capped at 1800 characters; the Math.Min guard is kept even
            // though the text is already longer than 15000 here.
            builder.AppendLine(text.Substring(0, Math.Min(1800, text.Length)));
            builder.AppendLine();

            // Every marker is searched case-insensitively and the earliest hit across all of them
            // is kept, so marker order in the array does not matter; overlapping markers such as
            // "1.1" and "1.1 Latar Belakang" simply resolve to the same or an earlier position.
            string[] backgroundMarkers = new string[] { "1. LATAR BELAKANG", "A. Latar Belakang", "1.1", "1.1 Latar Belakang", "LATAR BELAKANG", "Background" };
            int backgroundIndex = -1;
            foreach (var marker in backgroundMarkers)
            {
                int index = text.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
                if (index >= 0 && (backgroundIndex < 0 || index < backgroundIndex)) backgroundIndex = index;
            }
            if (backgroundIndex >= 0)
            {
                // The excerpt starts up to 100 characters before the marker to keep some lead-in.
                // For a 20000-character text with the marker at 19000, start is 18900 and length
                // is Math.Min(2500, 1100) = 1100, so Substring never runs past the end.
                int start = Math.Max(0, backgroundIndex - 100);
                int length = Math.Min(2500, text.Length - start);
                builder.AppendLine("═══ LATAR BELAKANG ═══");
                builder.AppendLine(text.Substring(start, length));
                builder.AppendLine();
            }

            // Excerpts in each branch are appended independently, so two sections can overlap or
            // repeat the same text when their markers fall close together or resolve to the same
            // position.
            if (chapterKey == "khir/bab4")
            {
                // Same earliest-match scan as the background search; the result excerpt starts
                // exactly at the marker, with no lead-in, and is capped at 2500 characters.
                string[] resultMarkers = new string[] { "HASIL DAN PEMBAHASAN", "HASIL PENELITIAN", "4. HASIL", "Hasil dan Pembahasan", "V. HASIL", "4.1 Hasil" };
                int resultIndex = -1;
                foreach (var marker in resultMarkers)
                {
                    int index = text.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0 && (resultIndex < 0 || index < resultIndex)) resultIndex = index;
                }
                if (resultIndex >= 0) { int length = Math.Min(2500, text.Length - resultIndex); builder.AppendLine("═══ HASIL DAN PEMBAHASAN ═══"); builder.AppendLine(text.Substring(resultIndex, length)); builder.AppendLine(); }
                // This scan also takes the earliest hit, so if "DAFTAR PUSTAKA" occurs before
                // "KESIMPULAN" the excerpt labelled as conclusion starts at the earlier one; it
                // allows up to 3500 characters.
                string[] conclusionMarkers = new string[] { "DAFTAR PUSTAKA", "KESIMPULAN", "BAB V", "5. KESIMPULAN" };
                int conclusionIndex = -1;
                foreach (var marker in conclusionMarkers)
                {
                    int index = text.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0 && (conclusionIndex < 0 || index < conclusionIndex)) conclusionIndex = index;
                }
                if (conclusionIndex >= 0) { int length = Math.Min(3500, text.Length - conclusionIndex); builder.AppendLine("═══ KESIMPULAN ═══"); builder.AppendLine(text.Substring(conclusionIndex, length)); builder.AppendLine(); }
            }
            else if (chapterKey == "khir/bab5")
            {
                // For "khir/bab5" the conclusion excerpt starts at the first occurrence of any
                // conclusion marker; "KESIMPULAN" also matches inside "KESIMPULAN BAB", so both
                // find the same spot.
                string[] conclusionMarkers = new string[] { "KESIMPULAN BAB", "KESIMPULAN", "SIMPULAN", "VI. KESIMPULAN", "5.1 Kesimpulan" };
                int conclusionIndex = -1;
                foreach (var marker in conclusionMarkers)
                {
                    int index = text.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0 && (conclusionIndex < 0 || index < conclusionIndex)) conclusionIndex = index;
                }
                if (conclusionIndex >= 0) { int length = Math.Min(2500, text.Length - conclusionIndex); builder.AppendLine("═══ KESIMPULAN ═══"); builder.AppendLine(text.Substring(conclusionIndex, length)); builder.AppendLine(); }
                // Suggestion markers overlap in the same way: "SARAN" is a prefix of "SARAN-SARAN"
                // and appears inside "VII. SARAN", so the first plain "SARAN" usually decides the
                // position.
                string[] suggestionMarkers = new string[] { "SARAN", "REKOMENDASI", "VII. SARAN", "SARAN-SARAN" };
                int suggestionIndex = -1;
                foreach (var marker in suggestionMarkers)
                {
                    int index = text.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0 && (suggestionIndex < 0 || index < suggestionIndex)) suggestionIndex = index;
                }
                if (suggestionIndex >= 0) { int length = Math.Min(3000, text.Length - suggestionIndex); builder.AppendLine("═══ SARAN ═══"); builder.AppendLine(text.Substring(suggestionIndex, length)); builder.AppendLine(); }
                // Unlike the other scans, this one keeps the last occurrence of any marker, using
                // LastIndexOf and a greater-than test, so a heading that is mentioned early and
                // repeated at the end resolves to the later position.
                string[] bibliographyMarkers = new string[] { "DAFTAR PUSTAKA", "DAFTAR ISI", "DAFTAR TABEL" };
                int bibliographyIndex = -1;
                foreach (var marker in bibliographyMarkers)
                {
                    int index = text.LastIndexOf(marker, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0 && index > bibliographyIndex) bibliographyIndex = index;
                }
                if (bibliographyIndex >= 0) { int length = Math.Min(2000, text.Length - bibliographyIndex); builder.AppendLine("═══ DAFTAR PUSTAKA ═══"); builder.AppendLine(text.Substring(bibliographyIndex, length)); builder.AppendLine(); }
            }
            else
            {
                // The fallback branch, used for "khir/bab1", runs three more marker scans with
                // caps of 2500, 3500 and 2500 characters. Each section header is written only when
                // its scan finds a marker.
                string[] methodologyMarkers = new string[] { "DAFTAR PUSTAKA", "KESIMPULAN", "BAB V", "5. KESIMPULAN" };
                int methodologyIndex = -1;
                foreach (var marker in methodologyMarkers)
                {
                    int index = text.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0 && (methodologyIndex < 0 || index < methodologyIndex)) methodologyIndex = index;
                }
                if (methodologyIndex >= 0) { int length = Math.Min(2500, text.Length - methodologyIndex); builder.AppendLine("═══ METODOLOGI PENELITIAN ═══"); builder.AppendLine(text.Substring(methodologyIndex, length)); builder.AppendLine(); }

                string[] methodMarkers = new string[] { "METODE PENELITIAN", "LOKASI PENELITIAN", "SARAN", "REKOMENDASI" };
                int methodIndex = -1;
                foreach (var marker in methodMarkers)
                {
                    int index = text.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0 && (methodIndex < 0 || index < methodIndex)) methodIndex = index;
                }
                if (methodIndex >= 0) { int length = Math.Min(3500, text.Length - methodIndex); builder.AppendLine("═══ METODE PENELITIAN ═══"); builder.AppendLine(text.Substring(methodIndex, length)); builder.AppendLine(); }

                // Like the bibliography scan, this picks the latest position among all markers
                // rather than the earliest.
                string[] preparationMarkers = new string[] { "PERSIAPAN PASUKAN", "TEKNIK ANALISIS", "KESIMPULAN", "Persiapan Pasukan" };
                int preparationIndex = -1;
                foreach (var marker in preparationMarkers)
                {
                    int index = text.LastIndexOf(marker, StringComparison.OrdinalIgnoreCase);
                    if (index >= 0 && index > preparationIndex) preparationIndex = index;
                }
                if (preparationIndex >= 0) { int length = Math.Min(2500, text.Length - preparationIndex); builder.AppendLine("═══ PERSIAPAN PASUKAN ═══"); builder.AppendLine(text.Substring(preparationIndex, length)); builder.AppendLine(); }
            }
            // When no marker matches anywhere, the result holds only the opening slice and
            // possibly the background excerpt, which is still far shorter than the input.
            return builder.ToString();
        }

        /// <summary>
        /// Returns a new list on each call, so callers may modify it freely. "khir/bab4" and any
        /// unrecognised key other than "khir/bab5" get two entries, "khir/bab5" gets one, and each
        /// has RelevanceLevel "MEDIUM" and sequential ReferenceNumber values starting at 1.
        /// </summary>
        private List<ReferenceRecommendation> GetDefaultReferences(string chapterKey)
        {
            var references = new List<ReferenceRecommendation>();
            if (chapterKey == "khir/bab4")
            {
                references.Add(new ReferenceRecommendation { ReferenceNumber = 1, PriorityLabel = "REFERENSI AKADEMIK UMUM", JournalSource = "Buku Metodologi Penelitian (Sugiyono, Arikunto), Panduan Skripsi Universitas", PerpusnasSource = "Perpustakaan Digital Nasional (Perpusnas RI), Digilib Universitas", ThesisSource = "Skripsi/Tesis Terdahulu di repository universitas", RelevanceLevel = "MEDIUM", RecommendationNote = "Referensi. Buku Metodologi Penelitian (Sugiyono, Arikunto), Panduan Skripsi Universitas" });
                references.Add(new ReferenceRecommendation { ReferenceNumber = 2, PriorityLabel = "REFERENSI BAB 1", JournalSource = "Buku Metodologi Penelitian (Sugiyono, Arikunto)", PerpusnasSource = "Perpustakaan Digital Nasional (Perpusnas RI)", ThesisSource = "Skripsi/Tesis dan Jurnal terkait latar belakang", RelevanceLevel = "MEDIUM", RecommendationNote = "Latar Belakang. Buku Metodologi Penelitian (Sugiyono, Arikunto)" });
            }
            else if (chapterKey == "khir/bab5")
            {
                // This entry fills ThesisSource, DigitalLibrarySource and RepositorySource rather
                // than PerpusnasSource; CreateReferenceCard gives these fields different labels
                // when referenceChapterKey is "khir/bab5".
                references.Add(new ReferenceRecommendation { ReferenceNumber = 1, PriorityLabel = "REFERENSI AKADEMIK UMUM", JournalSource = "SINTA (Indonesia), Google Scholar (Global)", ThesisSource = "Jurnal Ilmiah Internasional (DOAJ, Scopus, Q1/Q2)", DigitalLibrarySource = "Tesis/Disertasi PascaSarjana Perguruan Tinggi", RepositorySource = "Artikel dengan citasi tertinggi & teraktual (2020-2025)", RelevanceLevel = "MEDIUM", RecommendationNote = "Referensi. SINTA (Indonesia), Google Scholar (Global)" });
            }
            else
            {
                references.Add(new ReferenceRecommendation { ReferenceNumber = 1, PriorityLabel = "REFERENSI AKADEMIK UMUM", JournalSource = "Buku Metodologi Penelitian (Sugiyono, Arikunto), Panduan Skripsi Universitas", ThesisSource = "Perpustakaan Digital Nasional (Perpusnas RI)", DigitalLibrarySource = "Perpustakaan Digital Perguruan Tinggi", RepositorySource = "Repositori Institusi / PDDL Universitas", RelevanceLevel = "MEDIUM", RecommendationNote = "Referensi. SINTA (Indonesia), Google Scholar (Global)" });
                references.Add(new ReferenceRecommendation { ReferenceNumber = 2, PriorityLabel = "REFERENSI BAB 2/3", JournalSource = "Buku Desain Penelitian (Sugiyono, Creswell)", ThesisSource = "Jurnal DOAJ, Scopus, Springer", DigitalLibrarySource = "SINTA, Google Scholar", RepositorySource = "Repositori Institusi / Perpusnas RI", RelevanceLevel = "MEDIUM", RecommendationNote = "Referensi. Buku Desain Penelitian (Sugiyono, Creswell)" });
            }
            return references;
        }

        /// <summary>
        /// Reads a flat text format in which each record begins with a line starting "===" and
        /// continues with "Key: value" lines. Null or empty input, or input with no "===" line,
        /// yields the defaults for chapterKey instead of an empty list.
        /// </summary>
        private List<ReferenceRecommendation> ParseReferences(string responseText, string chapterKey)
        {
            var references = new List<ReferenceRecommendation>();
            if (string.IsNullOrEmpty(responseText))
                return GetDefaultReferences(chapterKey);
            // Splitting on both CR and LF with empty entries removed handles Windows and Unix line
            // endings and drops blank lines, so blank lines never end a record.
            var lines = responseText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            ReferenceRecommendation current = null;
            foreach (var rawLine in lines)
            {
                // Markdown bold markers are removed before prefix matching, so "**Prioritas:**
                // TINGGI" is read as "Prioritas: TINGGI".
                string line = rawLine.Replace("**", "").Trim();
                if (line.StartsWith("===", StringComparison.OrdinalIgnoreCase))
                {
                    // The previous record is stored before numbering the new one, so Count + 1
                    // gives 1, 2, 3 in order of appearance, whatever numbers the header lines
                    // themselves contain.
                    if (current != null) references.Add(current);
                    current = new ReferenceRecommendation { ReferenceNumber = references.Count + 1, RelevanceLevel = "MEDIUM" };
                    continue;
                }
                // Lines before the first "===" header are ignored because there is no record yet
                // to attach them to.
                if (current == null) continue;
                // Each Substring length equals its prefix length, for example 10 for "Prioritas:"
                // and 21 for "Perpustakaan Digital:", and prefixes match case-insensitively.
                // "Kesesuaian: HIGH" becomes RelevanceLevel "HIGH", replacing the default
                // "MEDIUM".
                if (line.StartsWith("Prioritas:", StringComparison.OrdinalIgnoreCase))
                    current.PriorityLabel = line.Substring(10).Trim();
                else if (line.StartsWith("Jurnal:", StringComparison.OrdinalIgnoreCase))
                    current.JournalSource = line.Substring(7).Trim();
                else if (line.StartsWith("Perpusnas:", StringComparison.OrdinalIgnoreCase))
                    current.PerpusnasSource = line.Substring(10).Trim();
                else if (line.StartsWith("Skripsi:", StringComparison.OrdinalIgnoreCase))
                    current.ThesisSource = line.Substring(8).Trim();
                else if (line.StartsWith("Perpustakaan Digital:", StringComparison.OrdinalIgnoreCase))
                    current.DigitalLibrarySource = line.Substring(21).Trim();
                else if (line.StartsWith("Repositori:", StringComparison.OrdinalIgnoreCase))
                    current.RepositorySource = line.Substring(11).Trim();
                else if (line.StartsWith("Kesesuaian:", StringComparison.OrdinalIgnoreCase))
                    current.RelevanceLevel = line.Substring(11).Trim();
                else if (line.StartsWith("Catatan:", StringComparison.OrdinalIgnoreCase))
                    current.RecommendationNote = line.Substring(8).Trim();
                else if (!string.IsNullOrEmpty(current.RecommendationNote))
                    current.RecommendationNote = current.RecommendationNote + " " + line;
            }
            // The last record has no following header to flush it, so it is added here after the
            // loop.
            if (current != null) references.Add(current);
            if (references.Count == 0) return GetDefaultReferences(chapterKey);
            return references;
        }

        /// <summary>
        /// Builds one bordered card: a header row with the numbered priority label on the left and
        /// the relevance text on the right, then one info row per non-empty source field in a fixed
        /// order, then an optional italic note.
        /// </summary>
        private Border CreateReferenceCard(ReferenceRecommendation reference)
        {
            var card = new Border { Background = Brushes.White, BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)), BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(5), Padding = new Thickness(8), Margin = new Thickness(0, 0, 0, 6) };
            var content = new StackPanel();
            var header = new Grid();
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var title = new TextBlock { Text = string.Format("[{0}] {1}", reference.ReferenceNumber, reference.PriorityLabel ?? "Referensi"), FontWeight = FontWeights.Bold, FontSize = 10.5, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)), TextWrapping = TextWrapping.Wrap };
            Grid.SetColumn(title, 0);
            header.Children.Add(title);
            // The HIGH check runs before MEDIUM, so a value such as "MEDIUM-HIGH" gets the HIGH
            // colour; null or any other text shows the third colour, and null is displayed as
            // "N/A".
            var relevance = new TextBlock { Text = reference.RelevanceLevel ?? "N/A", FontSize = 9.5, FontWeight = FontWeights.Bold, Foreground = new SolidColorBrush(reference.RelevanceLevel != null && reference.RelevanceLevel.IndexOf("HIGH", StringComparison.OrdinalIgnoreCase) >= 0 ? Color.FromRgb(220, 38, 38) : reference.RelevanceLevel != null && reference.RelevanceLevel.IndexOf("MEDIUM", StringComparison.OrdinalIgnoreCase) >= 0 ? Color.FromRgb(202, 138, 4) : Color.FromRgb(22, 101, 52)), Margin = new Thickness(6, 0, 0, 0) };
            Grid.SetColumn(relevance, 1);
            header.Children.Add(relevance);
            content.Children.Add(header);
            if (!string.IsNullOrEmpty(reference.JournalSource))
            {
                // Each row label depends on the class field referenceChapterKey, so the same
                // record can be labelled differently depending on which category that field holds
                // when the card is built.
                string journalLabel = referenceChapterKey == "khir/bab5" ? "SINTA (Indonesia)" : "Jurnal Ilmiah";
                content.Children.Add(CreateInfoRow(journalLabel, reference.JournalSource));
            }
            if (!string.IsNullOrEmpty(reference.PerpusnasSource))
                content.Children.Add(CreateInfoRow("Perpustakaan Digital Nasional (Perpusnas RI)", reference.PerpusnasSource));
            if (!string.IsNullOrEmpty(reference.ThesisSource))
            {
                string thesisLabel = referenceChapterKey == "khir/bab5" ? "Google Scholar (Global)" : "Skripsi/Tesis";
                content.Children.Add(CreateInfoRow(thesisLabel, reference.ThesisSource));
            }
            if (!string.IsNullOrEmpty(reference.DigitalLibrarySource))
            {
                string libraryLabel = referenceChapterKey == "khir/bab5" ? "Jurnal Ilmiah Global (DOAJ, Scopus, Springer, dll)" : "Perpustakaan Digital";
                content.Children.Add(CreateInfoRow(libraryLabel, reference.DigitalLibrarySource));
            }
            if (!string.IsNullOrEmpty(reference.RepositorySource))
            {
                string repositoryLabel = referenceChapterKey == "khir/bab5" ? "Tesis/Disertasi" : "Repositori Institusi";
                content.Children.Add(CreateInfoRow(repositoryLabel, reference.RepositorySource));
            }
            // The note is shown only when present; continuation lines joined by ParseReferences
            // appear here as one wrapped paragraph.
            if (!string.IsNullOrEmpty(reference.RecommendationNote))
            {
                var note = new TextBlock { Text = "Rekomendasi: " + reference.RecommendationNote, FontSize = 9.5, FontStyle = FontStyles.Italic, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 3, 0, 0) };
                content.Children.Add(note);
            }
            card.Child = content;
            return card;
        }

        /// <summary>
        /// Two-column row with a fixed 110-pixel label column and a star-sized value column. Only
        /// the value text wraps, so long labels can be clipped at that width while long values grow
        /// taller.
        /// </summary>
        private Grid CreateInfoRow(string label, string value)
        {
            var row = new Grid { Margin = new Thickness(0, 2, 0, 0) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var labelText = new TextBlock { Text = label, FontSize = 9.5, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105)) };
            Grid.SetColumn(labelText, 0);
            row.Children.Add(labelText);
            var valueText = new TextBlock { Text = value, FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)), TextWrapping = TextWrapping.Wrap };
            Grid.SetColumn(valueText, 1);
            row.Children.Add(valueText);
            return row;
        }

    }
}
