using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;
using Wpf = System.Windows;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// The document commands the chat dispatcher (SendChatMessageAsync) and TaskPaneAddin send to the sidebar: each one
    /// changes the active document as its name says and reports in the chat.
    /// </summary>
    public partial class SidebarWpfView
    {
        private static Application WordApp => TaskPaneAddin.WordApp;

        private void ExecuteWithUndoRecord(string label, Action action) => RunWithUndo(label, action);

        private void ExecuteComWithLoading(string label, Action action) => RunWithUndo(label, action);

        private void ExecuteWordUndoSafeAction(string label, Action action) => RunWithUndo(label, action);

        private void RunWithAiLoadingVisual(string label, Action action) => RunWithUndo(label, action);

        private static bool HasText(Selection sel, int minLength = 1)
        {
            return sel != null && (sel.Text ?? string.Empty).Trim().Length >= minLength;
        }

        private static bool InTable(Selection sel)
        {
            try
            {
                return sel != null && sel.Tables.Count > 0;
            }
            catch
            {
                return false;
            }
        }

        private static int PageOf(Range range)
        {
            try
            {
                return Convert.ToInt32(range.get_Information(WdInformation.wdActiveEndPageNumber));
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>The chapter a message names: "bab 2", "bab ii", "bab dua" (0 when none).</summary>
        private static int ChapterNumberFromText(string lower)
        {
            Match m = Regex.Match(lower ?? string.Empty, @"\bbab\s+(\d+|[ivx]+|satu|dua|tiga|empat|lima|enam)\b", RegexOptions.IgnoreCase);
            if (!m.Success) return 0;
            string[] words = { "satu", "dua", "tiga", "empat", "lima", "enam" };
            int index = Array.IndexOf(words, m.Groups[1].Value.ToLowerInvariant());
            return index >= 0 ? index + 1 : ChapterNumber(m.Groups[1].Value);
        }

        /// <summary>The chapter the range stands in: the number of the last BAB line before it (0 when none).</summary>
        private static int ChapterBefore(Document doc, int position)
        {
            int chapter = 0;
            foreach (Paragraph paragraph in doc.Paragraphs)
            {
                Range range = paragraph.Range;
                if (range.Start >= position) break;
                string raw = range.Text ?? string.Empty;
                Match m = ChapterLineRegex.Match(raw.Trim());
                if (m.Success && raw.IndexOf('\t') < 0) chapter = ChapterNumber(m.Groups[2].Value);
            }
            return chapter;
        }

        private static string QuotedText(string message)
        {
            Match m = Regex.Match(message ?? string.Empty, "[\"“'‘]([^\"”'’]{1,200})[\"”'’]");
            return m.Success ? m.Groups[1].Value.Trim() : null;
        }

        private static string KeywordPattern(params string[] keywords) => string.Join("|", keywords.Select(Regex.Escape));

        /// <summary>The document position where the text next occurs in the scope at or after the given position (-1 when none).</summary>
        private static int FindFrom(Range scope, int from, string text, bool wholeWord = false)
        {
            if (from >= scope.End || string.IsNullOrEmpty(text)) return -1;
            Range range = scope.Document.Range(Math.Max(from, scope.Start), scope.End);
            range.Find.ClearFormatting();
            string wanted = text.Length > 255 ? text.Substring(0, 255) : text;
            return range.Find.Execute(FindText: wanted, MatchCase: false, MatchWholeWord: wholeWord, MatchWildcards: false, MatchSoundsLike: false, MatchAllWordForms: false, Forward: true, Wrap: WdFindWrap.wdFindStop, Format: false) ? range.Start : -1;
        }

        #region Perintah chat

        /// <summary>Moves the cursor: start or end of the document, a page, the next or previous chapter, a chapter by number, or a text.</summary>
        private void HandleNavigationCommand(Document doc, Selection sel, string lower, string message)
        {
            Range target = null;
            string where = null;
            Match page = Regex.Match(lower, @"halaman\s+(\d+)");
            int chapter = ChapterNumberFromText(lower);
            if (lower.Contains(Strings.aQF()))
            {
                target = doc.Range(0, 0);
                where = Strings.aQF();
            }
            else if (lower.Contains(Strings.aQf()))
            {
                int end = doc.Content.End - 1;
                target = doc.Range(end, end);
                where = Strings.aQf();
            }
            else if (page.Success)
            {
                int number = int.Parse(page.Groups[1].Value);
                int pages = doc.ComputeStatistics(WdStatistic.wdStatisticPages);
                if (number < 1 || number > pages)
                {
                    AddAiChatMessage(string.Format("⚠️ Dokumen hanya memiliki {0} halaman.", pages), null, null);
                    return;
                }
                target = doc.GoTo(WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToAbsolute, number);
                where = "halaman " + number;
            }
            else if (chapter > 0 || lower.Contains(Strings.aQG()) || lower.Contains("bab berikutnya") || lower.Contains("bab sebelumnya"))
            {
                int from = sel != null ? sel.Range.End : 0;
                bool previous = lower.Contains("bab sebelumnya");
                foreach (Paragraph paragraph in doc.Paragraphs)
                {
                    Range range = paragraph.Range;
                    string raw = range.Text ?? string.Empty;
                    Match m = ChapterLineRegex.Match(raw.Trim());
                    if (!m.Success || raw.IndexOf('\t') >= 0) continue;
                    if (chapter > 0 ? ChapterNumber(m.Groups[2].Value) == chapter : previous ? range.End <= (sel != null ? sel.Range.Start : 0) : range.Start > from)
                    {
                        target = doc.Range(range.Start, range.Start);
                        where = raw.Trim();
                        if (chapter > 0 || !previous) break;
                    }
                }
            }
            else
            {
                Match m = Regex.Match(message ?? string.Empty, "(?:" + KeywordPattern(Strings.aQd(), Strings.aQE(), Strings.aQg(), Strings.aQe() + " ke", Strings.aQe(), Strings.aQH()) + @")\s+(.+)$", RegexOptions.IgnoreCase);
                string wanted = QuotedText(message) ?? (m.Success ? m.Groups[1].Value.Trim().TrimEnd('.', '!', '?') : string.Empty);
                if (wanted.Length > 0)
                {
                    foreach (Paragraph paragraph in doc.Paragraphs)
                    {
                        string text = (paragraph.Range.Text ?? string.Empty).Trim();
                        if (text.StartsWith(wanted, StringComparison.OrdinalIgnoreCase))
                        {
                            target = doc.Range(paragraph.Range.Start, paragraph.Range.Start);
                            break;
                        }
                    }
                    if (target == null)
                    {
                        int at = FindFrom(doc.Content, 0, wanted);
                        if (at >= 0) target = doc.Range(at, at + wanted.Length);
                    }
                    where = "\"" + wanted + "\"";
                }
            }
            if (target == null)
            {
                AddAiChatMessage(string.Format("⚠️ Tujuan {0} tidak ditemukan di dokumen. Contoh: \"{1} halaman 5\", \"{2} bab 2\", \"{1} {3}\".", where ?? "yang diminta", Strings.aQd(), Strings.aQE(), Strings.aQF()), null, null);
                return;
            }
            target.Select();
            AddAiChatMessage("📍 Kursor dipindahkan ke " + where + " (halaman " + PageOf(target) + ").", null, null);
        }

        /// <summary>
        /// Grammar and PUEBI check: the selected text is corrected by the AI and offered to replace the selection; without a
        /// selection the whole document gets the PUEBI spacing and punctuation fixes.
        /// </summary>
        private async void HandleGrammarCheckCommand(Document doc, Selection sel, bool hasActiveSelection, string selText, string lower)
        {
            if (!hasActiveSelection)
            {
                ExecuteSpacingCleanup(doc, sel);
                AddAiChatMessage("💡 Untuk koreksi tata bahasa dan ejaan kalimat, blok paragraf yang ingin diperiksa lalu kirim perintah ini lagi.", null, null);
                return;
            }
            var thinking = AddThinkingMessage("🔍 Memeriksa tata bahasa dan ejaan (PUEBI)...");
            try
            {
                string system = "Anda penyunting bahasa Indonesia akademik. Perbaiki kesalahan tata bahasa, ejaan (PUEBI/EYD), dan tanda baca pada teks pengguna tanpa mengubah makna, istilah teknis, angka, maupun sitasi. Jawab hanya dengan teks yang sudah diperbaiki.";
                string response = await System.Threading.Tasks.Task.Run(() => QueryAiModel(system, selText));
                string corrected = CleanAiResponse(response ?? string.Empty).Trim();
                if (corrected.Length == 0)
                {
                    UpdateAiChatMessage(thinking, "⚠️ Layanan AI tidak mengembalikan hasil koreksi. Silakan coba lagi.", null, false);
                }
                else if (corrected == selText.Trim())
                {
                    UpdateAiChatMessage(thinking, "✨ Tidak ditemukan kesalahan tata bahasa atau ejaan pada teks terpilih.", null, false);
                }
                else
                {
                    UpdateAiChatMessage(thinking, "✅ Hasil koreksi tata bahasa dan ejaan:\n\n" + corrected, corrected, true);
                }
            }
            catch (Exception ex)
            {
                UpdateAiChatMessage(thinking, "⚠️ Pemeriksaan tata bahasa gagal: " + ex.Message, null, false);
            }
        }

        private void HandleHeadingNumberingCommand(Document doc, Selection sel) => HandleApplyHeadingStylesCommand(doc, sel);

        /// <summary>
        /// Captions: a source line ("sumber: …"), conversion to APA, the Gambar caption label and its list, renumbering and
        /// tidying, or a new numbered caption at the cursor.
        /// </summary>
        private void HandleCaptionCommand(Document doc, Selection sel, string lower, string message)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ov(), null, null);
                return;
            }
            Match source = Regex.Match(message ?? string.Empty, @"sumber\s*[:=]?\s*(.+)$", RegexOptions.IgnoreCase);
            if (source.Success && source.Groups[1].Value.Trim().Length > 1)
            {
                string[] parts = source.Groups[1].Value.Split(new[] { ',', '|', ';' }, 2);
                string owner = parts[0].Trim();
                string origin = parts.Length > 1 && parts[1].Trim().Length > 0 ? parts[1].Trim() : "diolah oleh peneliti";
                bool replace = HasText(sel, 3) && (sel.Text ?? string.Empty).Trim().StartsWith("Sumber", StringComparison.OrdinalIgnoreCase);
                RunWithUndo("Sisipkan Sumber", () => ImplementSumber(doc.Application, doc, sel, replace, owner, origin));
                AddAiChatMessage("✅ Baris sumber disisipkan: \"Sumber: " + owner + "\" dengan keterangan \"" + origin + "\" di tepi kanan.", null, null);
                return;
            }
            if (Regex.IsMatch(lower, @"\bapa\b"))
            {
                HandleConvertFigureCaptionApaOnlyCommand(doc, sel, HasText(sel, 3), sel != null ? sel.Text : string.Empty, lower);
                return;
            }
            if (lower.Contains("label") || lower.Contains(Strings.aSM()))
            {
                HandleCustomCaptionCommand(doc, sel, lower, message);
                return;
            }
            if (Regex.IsMatch(lower, @"\b(" + KeywordPattern(Strings.oR(), Strings.aQt(), Strings.oq(), Strings.aqw(), Strings.arD(), Strings.aQu(), Strings.aqv()) + @")\b"))
            {
                HandleFixFigureCaptionCommand(doc, sel, lower, message);
                return;
            }
            ExecuteInsertCaption(doc, sel, lower, message);
        }

        private void HandleTableOfContentsCommand(Document doc) => ExecuteTableOfContents(doc, doc != null ? doc.Application.Selection : null);

        private void HandleCoverPageCommand(Document doc) => ExecuteCoverFormatting(doc, doc != null ? doc.Application.Selection : null);

        /// <summary>APA in-text citations in the selection or the document: "et al." and "dkk." with their full stop, a comma and a space between author and year.</summary>
        private void HandleCitationFormatCommand(Document doc, Selection sel, bool hasActiveSelection)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            Range scope = hasActiveSelection && HasText(sel, 3) ? sel.Range : doc.Content;
            string before = scope.Text ?? string.Empty;
            int fixes = 0;
            RunWithUndo("Rapikan Sitasi APA", () =>
            {
                string[][] literal =
                {
                    new[] { "et al ", "et al. " }, new[] { "et al,", "et al.," }, new[] { "et al)", "et al.)" },
                    new[] { "et.al.", "et al." }, new[] { "dkk ", "dkk. " }, new[] { "dkk,", "dkk.," }, new[] { "dkk)", "dkk.)" }
                };
                foreach (string[] pair in literal)
                {
                    if (FindReplaceAll(scope, pair[0], pair[1], false)) fixes++;
                    scope = hasActiveSelection && HasText(sel, 3) ? sel.Range : doc.Content;
                }
                if (FindReplaceAll(scope, ",([12][0-9]{3})", ", \\1", true)) fixes++;
                scope = hasActiveSelection && HasText(sel, 3) ? sel.Range : doc.Content;
                if (FindReplaceAll(scope, "\\(([A-Z][!\\(\\)]@[a-z.]) ([12][0-9]{3})\\)", "(\\1, \\2)", true)) fixes++;
            });
            string after = (hasActiveSelection && HasText(sel, 3) ? sel.Range : doc.Content).Text ?? string.Empty;
            AddAiChatMessage(after != before
                ? "✅ Sitasi dirapikan ke gaya APA pada " + (hasActiveSelection ? "bagian terpilih" : "seluruh dokumen") + " (" + fixes + " pola diperbaiki): \"et al.\"/\"dkk.\" bertitik, koma dan spasi antara nama dan tahun, contoh (Sugiyono, 2019)."
                : "✨ Sitasi dalam teks sudah sesuai gaya APA.", null, null);
        }

        private void HandleParagraphFormatCommand(Document doc, Selection sel, bool hasActiveSelection)
        {
            if (hasActiveSelection && HasText(sel, 3)) FormatSelectionParagraphs(doc, sel);
            else ExecuteParagraphFormatting(doc, sel);
        }

        /// <summary>
        /// The insert-section command (Strings.aqZ()): a chapter title when a chapter number is named, a numbered figure caption
        /// when a figure is named (Strings.sM()), otherwise a part divider page with the named title (and subtitle after " - ").
        /// </summary>
        private void HandleInsertSectionCommand(Document doc, Selection sel, string lower, string message)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            if (lower.Contains(Strings.sM()) && !lower.Contains(Strings.aqZ()))
            {
                ExecuteInsertCaption(doc, sel, lower, message);
                return;
            }
            if (ChapterNumberFromText(lower) > 0)
            {
                InsertChapterHeading(doc, sel, lower);
                return;
            }
            Match m = Regex.Match(message ?? string.Empty, Regex.Escape(Strings.aqZ()) + @"\s*[:\-]?\s*(.+)$", RegexOptions.IgnoreCase);
            string named = m.Success ? m.Groups[1].Value.Trim() : string.Empty;
            if (named.Length == 0)
            {
                AddAiChatMessage(string.Format("⚠️ Sebutkan judul bagiannya, misalnya: \"{0} LAMPIRAN - Instrumen Penelitian\" atau \"{0} bab 2\".", Strings.aqZ()), null, null);
                return;
            }
            string[] parts = named.Split(new[] { " - ", ": " }, 2, StringSplitOptions.None);
            var inserter = new TitlePageInserter
            {
                title = parts[0].Trim().ToUpperInvariant(),
                subtitle = parts.Length > 1 ? parts[1].Trim() : string.Empty,
                document = doc,
                selection = sel
            };
            RunWithUndo("Sisipkan Halaman Pemisah", inserter.Run);
            AddAiChatMessage("✅ Halaman pemisah \"" + inserter.title + "\" disisipkan sebagai section tersendiri: judul di tengah halaman, tanpa header dan nomor halaman.", null, null);
        }

        /// <summary>Lists: the selected paragraphs get bullets, or numbers (1., a., A., i., 1), (a)…) through the paragraph numbering core, or lose them.</summary>
        private void HandleListFormatCommand(Document doc, Selection sel, string lower)
        {
            if (doc == null || !HasText(sel, 2))
            {
                AddAiChatMessage("⚠️ Blok paragraf yang ingin dijadikan daftar (bullet/numbering) terlebih dahulu.", null, null);
                return;
            }
            if (lower.Contains(Strings.Tt()) && !lower.Contains("numbering"))
            {
                int count = 0;
                RunWithUndo("Daftar Bullet", () =>
                {
                    Range range = sel.Range;
                    for (int i = 1; i <= range.Paragraphs.Count; i++)
                    {
                        Range p = range.Paragraphs[i].Range;
                        string raw = (p.Text ?? string.Empty).TrimEnd('\r');
                        if (raw.Trim().Length == 0) continue;
                        string clean = Regex.Replace(raw, @"^\s*(\(?(\d{1,3}|[ivxlcdm]{1,6}|[a-z])[.)]|[•\-*▪●])\s*", string.Empty, RegexOptions.IgnoreCase);
                        Range body = p.Duplicate;
                        body.End = body.Start + raw.Length;
                        body.Text = "•\t" + clean;
                        count++;
                    }
                    range = sel.Range;
                    range.ParagraphFormat.LeftIndent = doc.Application.CentimetersToPoints(0.75f);
                    range.ParagraphFormat.FirstLineIndent = -doc.Application.CentimetersToPoints(0.75f);
                });
                AddAiChatMessage("✅ " + count + " paragraf dijadikan daftar bullet dengan indentasi gantung 0,75 cm.", null, null);
                return;
            }
            string key = lower.Contains("hapus") ? azm.ben.EZ()
                : lower.Contains(Strings.aRG()) ? azm.ben.eD()
                : lower.Contains(Strings.aUE()) || lower.Contains(Strings.Xy()) ? azm.ben.eb()
                : lower.Contains(Strings.tr()) && lower.Contains("kurung") ? azm.ben.eB()
                : lower.Contains(Strings.tr()) ? azm.ben.eA()
                : lower.Contains("kurung") ? azm.ben.ea()
                : azm.ben.Ez();
            string result = FormatNumberingParagrafCore(doc.Application, doc, sel, key) ?? string.Empty;
            AddAiChatMessage(result.StartsWith(azm.ben.v()) ? "⚠️ " + result.Substring(azm.ben.v().Length) : "✅ " + result, null, null);
        }

        /// <summary>
        /// New tables: the research schedule, the research team identity table or the comparison with earlier research;
        /// false for any other table, which the chat's insert-table rule makes.
        /// </summary>
        private bool HandleTableInsertCommand(Document doc, Selection sel, string lower, string message)
        {
            if (doc == null || sel == null)
            {
                AddAiChatMessage(azm.ben.ov(), null, null);
                return true;
            }
            Application app = doc.Application;
            if (lower.Contains("jadwal"))
            {
                RunWithUndo("Sisipkan Jadwal Penelitian", new ResearchScheduleInserter { Application = app, Document = doc, Selection = sel }.InsertScheduleTable);
                AddAiChatMessage("✅ Tabel jadwal penelitian (8 kegiatan × 6 bulan) disisipkan dengan judul \"" + azm.ben.awm() + "\". Sesuaikan kegiatan dan bulannya.", null, null);
                return true;
            }
            if (lower.Contains("identitas") || lower.Contains("tim peneliti") || lower.Contains("anggota"))
            {
                RunWithUndo("Sisipkan Tabel Identitas Tim", () => ImplementTitleTable(app, doc, sel));
                AddAiChatMessage("✅ Tabel identitas tim peneliti disisipkan. Ganti isian dalam kurung siku dengan data tim Anda.", null, null);
                return true;
            }
            if (lower.Contains("perbandingan") || lower.Contains("terdahulu"))
            {
                RunWithUndo("Sisipkan Tabel Perbandingan", new CommandContext { Application = app, Document = doc, Selection = sel }.InsertComparisonTable);
                AddAiChatMessage("✅ Tabel perbandingan penelitian terdahulu (aspek, persamaan, perbedaan) disisipkan di posisi kursor.", null, null);
                return true;
            }
            return false;
        }

        private void HandleFigureFormatCommand(Document doc, Selection sel) => ExecuteImageFormatting(doc, sel, HasText(sel, 1));

        private void HandleFootnoteCommand(Document doc, Selection sel) => ExecuteFootnoteFormatting(doc);

        /// <summary>Standard spelling: the selection's terms normalised to their KBBI forms, or every variant term in the document unified to its standard form.</summary>
        private void HandleSpellingCommand(Document doc, Selection sel)
        {
            if (HasText(sel, 3))
            {
                NormalizeSelectionTerms(sel);
                AddAiChatMessage("✅ Ejaan istilah pada teks terpilih diseragamkan ke bentuk baku KBBI (misalnya analisa → analisis, praktek → praktik, resiko → risiko).", null, null);
                return;
            }
            var cleanup = new DocumentTextCleanup { document = doc };
            RunWithUndo("Rapikan Ejaan dan Tanda Baca", cleanup.Run);
            int fixes = cleanup.firstPatternCount + cleanup.secondPatternCount + cleanup.literalFixCount + cleanup.replacementCount;
            AddAiChatMessage(fixes > 0
                ? "✅ " + fixes + " jenis kesalahan ejaan dan tanda baca dibetulkan (kurung ganda, spasi sebelum tanda baca, enter berlebih, \"di karenakan\", \"merubah\", \"resiko\", titik pada dkk./et al./dll./hlm.)."
                : "✨ Tidak ada kesalahan ejaan dan tanda baca yang umum di dokumen.", null, null);
            CheckTermConsistency(doc, "baku");
        }

        /// <summary>Formatting cleanup: the selection loses its direct formatting; without a selection, highlights and font colours leave the document.</summary>
        private void HandleStyleCleanupCommand(Document doc, Selection sel)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            var context = new CommandContext { Application = doc.Application, Document = doc, Selection = sel };
            if (HasText(sel, 1))
            {
                RunWithUndo("Bersihkan Format Terpilih", context.ClearSelectionFormatting);
                AddAiChatMessage("✅ Format langsung pada teks terpilih dibersihkan (kembali ke style paragrafnya).", null, null);
                return;
            }
            context.Selection = null;
            RunWithUndo("Bersihkan Warna dan Stabilo", context.ClearHighlightAndFontColor);
            AddAiChatMessage("✅ Stabilo (highlight) dan warna huruf di seluruh dokumen dikembalikan ke hitam polos.", null, null);
        }

        private void HandleQuoteFormatCommand(Document doc, Selection sel, bool hasActiveSelection)
        {
            if (doc == null || sel == null)
            {
                AddAiChatMessage(azm.ben.ov(), null, null);
                return;
            }
            RunWithUndo("Format Kutipan Langsung", () => FormatBlockQuote(doc.Application, sel, hasActiveSelection));
            AddAiChatMessage("✅ Kutipan langsung panjang dirapikan: menjorok 1,25 cm, spasi tunggal, 11 pt, tanpa tanda petik.", null, null);
        }

        /// <summary>The list of figures: the one at a "DAFTAR GRAFIK" title is made there, an existing one is updated, else one is inserted at the cursor.</summary>
        private void HandleTableOfFiguresCommand(Document doc, Selection sel)
        {
            if (doc == null || sel == null)
            {
                AddAiChatMessage(azm.ben.ov(), null, null);
                return;
            }
            string here = (sel.Paragraphs.Count > 0 ? sel.Paragraphs[1].Range.Text ?? string.Empty : string.Empty).Trim().ToUpperInvariant();
            if (here.Contains(azm.ben.aVL()))
            {
                RunWithUndo("Daftar Grafik", () => AddTableOfFigures(doc, sel));
                AddAiChatMessage("✅ Daftar grafik disisipkan di bawah judul DAFTAR GRAFIK.", null, null);
                return;
            }
            if (doc.TablesOfFigures.Count > 0 && HasFigureList(doc, azm.ben.pn()))
            {
                RunWithUndo("Perbarui Daftar Gambar", () => UpdateAllTablesOfFigures(doc));
                AddAiChatMessage(string.Format(azm.ben.Pe(), azm.ben.PD(), doc.TablesOfFigures.Count), null, null);
                return;
            }
            RunWithUndo("Daftar Gambar", () => InsertTableOfFigures(doc, sel, azm.ben.pn(), azm.ben.PD()));
            AddAiChatMessage("✅ Daftar gambar otomatis disisipkan di posisi kursor.\n💡 Keterangan gambar harus diawali \"Gambar\" agar tercantum.", null, null);
        }

        private static bool HasFigureList(Document doc, string label)
        {
            for (int i = 1; i <= doc.TablesOfFigures.Count; i++)
            {
                string caption = doc.TablesOfFigures[i].Caption ?? string.Empty;
                if (caption.Equals(label, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>The list of tables: updated when it exists, else inserted at the cursor.</summary>
        private void HandleListOfTablesCommand(Document doc, Selection sel)
        {
            if (doc == null || sel == null)
            {
                AddAiChatMessage(azm.ben.ov(), null, null);
                return;
            }
            if (HasFigureList(doc, "Tabel"))
            {
                RunWithUndo("Perbarui Daftar Tabel", () =>
                {
                    for (int i = 1; i <= doc.TablesOfFigures.Count; i++)
                    {
                        if ((doc.TablesOfFigures[i].Caption ?? string.Empty).Equals("Tabel", StringComparison.OrdinalIgnoreCase)) doc.TablesOfFigures[i].Update();
                    }
                });
                AddAiChatMessage("✅ Daftar tabel diperbarui mengikuti keterangan tabel terbaru.", null, null);
                return;
            }
            RunWithUndo("Daftar Tabel", () => InsertTableOfFigures(doc, sel, "Tabel", azm.ben.Pd()));
            AddAiChatMessage("✅ Daftar tabel otomatis disisipkan di posisi kursor.\n💡 Keterangan tabel harus diawali \"Tabel\" agar tercantum.", null, null);
        }

        /// <summary>Abstracts: each ABSTRAK/ABSTRACT part (title to the next title or page break) laid out; the English one in italics.</summary>
        private void HandleAbstractCommand(Document doc)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            var parts = new List<AbstractFormatting>();
            for (int i = 1; i <= doc.Paragraphs.Count; i++)
            {
                string title = (doc.Paragraphs[i].Range.Text ?? string.Empty).Trim().ToUpperInvariant();
                if (title != azm.ben.cg() && title != azm.ben.cG()) continue;
                Range part = doc.Paragraphs[i].Range;
                for (int j = i + 1; j <= doc.Paragraphs.Count; j++)
                {
                    Range next = doc.Paragraphs[j].Range;
                    string text = (next.Text ?? string.Empty).Trim();
                    if (IsStructuralHeading(text) && !Regex.IsMatch(text, @"^\d")) break;
                    part.End = next.End;
                    if ((next.Text ?? string.Empty).IndexOf('\f') >= 0) break;
                }
                parts.Add(new AbstractFormatting { AbstractRange = part, IsEnglish = title == azm.ben.cG() });
            }
            if (parts.Count == 0)
            {
                AddAiChatMessage("⚠️ Judul ABSTRAK atau ABSTRACT tidak ditemukan di dokumen.", null, null);
                return;
            }
            RunWithUndo("Format Abstrak", () => parts.ForEach(p => p.FormatAbstract()));
            AddAiChatMessage("✅ " + parts.Count + " abstrak dirapikan: judul tebal di tengah, isi rata kanan-kiri spasi tunggal, kata kunci miring" + (parts.Any(p => p.IsEnglish) ? ", abstract bahasa Inggris dicetak miring." : "."), null, null);
        }

        /// <summary>A numbered equation line at the cursor: the equation (the selection or a placeholder) centred, its number (chapter.n) at the right margin.</summary>
        private void HandleEquationCommand(Document doc, Selection sel)
        {
            if (doc == null || sel == null)
            {
                AddAiChatMessage(azm.ben.ov(), null, null);
                return;
            }
            int chapter = ChapterBefore(doc, sel.Range.Start);
            int number = 1;
            foreach (Paragraph paragraph in doc.Paragraphs)
            {
                if (paragraph.Range.Start >= sel.Range.Start) break;
                Match m = Regex.Match((paragraph.Range.Text ?? string.Empty).Trim(), @"\((\d+)\.(\d+)\)$");
                if (m.Success && int.Parse(m.Groups[1].Value) == chapter) number = int.Parse(m.Groups[2].Value) + 1;
            }
            string label = "(" + (chapter > 0 ? chapter + "." + number : number.ToString()) + ")";
            string equation = HasText(sel, 1) ? sel.Text.Trim() : "[tulis persamaan di sini]";
            RunWithUndo("Sisipkan Persamaan", () =>
            {
                Range range = sel.Range;
                bool midParagraph = !HasText(sel, 1) && range.Start != range.Paragraphs[1].Range.Start;
                range.Text = (midParagraph ? "\r" : string.Empty) + "\t" + equation + "\t" + label + (HasText(sel, 1) && !(sel.Text ?? string.Empty).EndsWith("\r") ? string.Empty : "\r");
                if (midParagraph) range.Start = range.Start + 1;
                PageSetup setup = doc.PageSetup;
                float width = setup.PageWidth - setup.LeftMargin - setup.RightMargin;
                ParagraphFormat format = range.Paragraphs[1].Range.ParagraphFormat;
                format.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                format.FirstLineIndent = 0f;
                format.LeftIndent = 0f;
                format.TabStops.ClearAll();
                format.TabStops.Add(width / 2f, WdTabAlignment.wdAlignTabCenter, WdTabLeader.wdTabLeaderSpaces);
                format.TabStops.Add(width, WdTabAlignment.wdAlignTabRight, WdTabLeader.wdTabLeaderSpaces);
                format.SpaceBefore = 6f;
                format.SpaceAfter = 6f;
                range.Font.Name = azm.ben.di();
                range.Font.Size = 12f;
            });
            AddAiChatMessage("✅ Baris persamaan " + label + " disisipkan: persamaan di tengah, nomor di tepi kanan.", null, null);
        }

        /// <summary>A new appendix at the end of the document: page break, "LAMPIRAN n" as Heading 1 and its title line (the selection or a placeholder).</summary>
        private void HandleAppendixCommand(Document doc, Selection sel)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            int number = 1;
            foreach (Paragraph paragraph in doc.Paragraphs)
            {
                Match m = Regex.Match((paragraph.Range.Text ?? string.Empty).Trim(), @"^LAMPIRAN\s+(\d+)", RegexOptions.IgnoreCase);
                if (m.Success) number = Math.Max(number, int.Parse(m.Groups[1].Value) + 1);
            }
            string title = HasText(sel, 3) && sel.Text.Trim().Length <= 150 ? sel.Text.Trim() : "[Judul Lampiran]";
            RunWithUndo("Sisipkan Lampiran", () =>
            {
                int end = doc.Content.End - 1;
                Range at = doc.Range(end, end);
                InsertChapterTitle(doc.Application, doc, at, "LAMPIRAN " + number, title);
                Range last = doc.Paragraphs[doc.Paragraphs.Count].Range;
                last.Select();
            });
            AddAiChatMessage("✅ LAMPIRAN " + number + " disisipkan di akhir dokumen pada halaman baru (judul bergaya Heading 1 agar masuk daftar isi).", null, null);
        }

        /// <summary>
        /// Chapter headings: by page ("halaman n"), the selected lines as a chapter heading, the standard title of a named
        /// chapter, or the headings of the whole document formatted.
        /// </summary>
        private void HandleChapterFormatCommand(Document doc, string lower)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            Selection sel = doc.Application.Selection;
            if (Regex.IsMatch(lower, @"halaman\s+\d+\s*(ke-|setelah|sesudah|to|sampai|through|-)\s*\d+\s+(disembunyikan|hilangkan|hide|dimunculkan|tampilkan|unhide)"))
            {
                ProcessHeadingPagePrompt(doc, sel, lower);
                return;
            }
            if (Regex.IsMatch(lower, @"halaman\s+\d+") || (HasText(sel, 3) && !lower.Contains("pustaka") && !lower.Contains("lampiran")))
            {
                ApplyHeadingCommand(doc, sel, HasText(sel, 3), lower);
                return;
            }
            if (ChapterNumberFromText(lower) > 0 || lower.Contains("pustaka") || lower.Contains("referensi") || lower.Contains("lampiran"))
            {
                string request = lower;
                int chapter = ChapterNumberFromText(lower);
                if (chapter > 0) request = "bab " + chapter + " " + lower;
                ApplyChapterTitleTemplate(doc, sel, request);
                return;
            }
            ExecuteHeadingFormatting(doc, sel);
        }

        private void HandleHeaderFooterCommand(Document doc, Selection sel) => ApplyHeaderAndPageNumberCommand(doc, sel, chatCommandMessage);

        /// <summary>Finds a word or phrase (quoted, or what follows "cari"): how often it occurs, and selects the next occurrence after the cursor.</summary>
        private void HandleSearchInDocumentCommand(Document doc, Selection sel, string message)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            string term = QuotedText(message);
            if (term == null)
            {
                Match m = Regex.Match(message ?? string.Empty, "(?:" + KeywordPattern(Strings.arp(), Strings.arQ(), Strings.arq()) + @")(?:\s+(?:" + KeywordPattern(Strings.arr(), "frasa", "teks", Strings.aQq()) + @"))?\s+(.+?)(?:\s+(?:di|dalam)\s+" + Regex.Escape(Strings.arR()) + @")?[.!?]?$", RegexOptions.IgnoreCase);
                term = m.Success ? m.Groups[1].Value.Trim() : string.Empty;
            }
            if (term.Length == 0)
            {
                AddAiChatMessage("⚠️ Tuliskan kata yang dicari, misalnya: " + Strings.arp() + " \"kepuasan pelanggan\".", null, null);
                return;
            }
            var hits = new List<int>();
            for (int at = FindFrom(doc.Content, 0, term); at >= 0; at = FindFrom(doc.Content, at + term.Length, term)) hits.Add(at);
            if (hits.Count == 0)
            {
                AddAiChatMessage("🔎 \"" + term + "\" tidak ditemukan di dokumen.", null, null);
                return;
            }
            int from = sel != null ? sel.Range.End : 0;
            int first = hits.FirstOrDefault(h => h >= from);
            if (first < from) first = hits[0];
            Range found = doc.Range(first, first + term.Length);
            found.Select();
            AddAiChatMessage("🔎 \"" + term + "\" ditemukan " + hits.Count + " kali. Kemunculan berikutnya dipilih di halaman " + PageOf(found) + ".\n💡 Kirim perintah yang sama lagi untuk memilih kemunculan selanjutnya.", null, null);
        }

        /// <summary>Breaks before every chapter line that does not start a page yet: section breaks (next page), or page breaks when asked.</summary>
        private void HandleSectionBreakCommand(Document doc, string lower)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            bool pageBreak = lower.Contains(Strings.aru()) || lower.Contains(Strings.arV());
            int inserted = 0;
            RunWithUndo(pageBreak ? "Pemisah Halaman Antarbab" : "Section Break Antarbab", () =>
            {
                var starts = new List<int>();
                foreach (Paragraph paragraph in doc.Paragraphs)
                {
                    Range range = paragraph.Range;
                    string raw = range.Text ?? string.Empty;
                    if (range.Start == 0 || raw.IndexOf('\t') >= 0 || !ChapterLineRegex.IsMatch(raw.Trim())) continue;
                    string previous = doc.Range(range.Start - 1, range.Start).Text;
                    if (previous == "\f") continue;
                    if (!pageBreak && range.Sections[1].Range.Start == range.Start) continue;
                    starts.Add(range.Start);
                }
                for (int i = starts.Count - 1; i >= 0; i--)
                {
                    doc.Range(starts[i], starts[i]).InsertBreak(pageBreak ? WdBreakType.wdPageBreak : WdBreakType.wdSectionBreakNextPage);
                    inserted++;
                }
            });
            AddAiChatMessage(inserted > 0
                ? "✅ " + inserted + (pageBreak ? " page break" : " section break (halaman baru)") + " disisipkan sebelum judul BAB sehingga tiap bab mulai di halaman baru."
                : "✨ Semua BAB sudah diawali pemisah halaman.", null, null);
        }

        private void HandleTableStyleCommand(Document doc, Selection sel)
        {
            if (InTable(sel)) FormatTableAcademicStyle(doc, sel);
            else ExecuteTableFormatting(doc, sel);
        }

        private void HandleImageFormatCommand(Document doc, Selection sel)
        {
            if (InTable(sel)) FixSelectedTable(doc, sel);
            else ExecuteImageFormatting(doc, sel, HasText(sel, 1));
        }

        private void HandleDocumentCheckCommand(Document doc)
        {
            HandleAuditFormatCommand(doc);
            if (doc != null) AnalyzePageNumberingSections(doc);
        }

        /// <summary>
        /// Translation: the selection is translated by the AI (to English, or to Indonesian when asked) and offered to replace
        /// it; without a selection the document's English terms become their Indonesian equivalents from the glossary (or back).
        /// </summary>
        private async void HandleTranslateCommand(Document doc, Selection sel, string lower)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            bool toIndonesian = lower.Contains("indonesia");
            if (!HasText(sel, 3))
            {
                int count = 0;
                if (toIndonesian)
                {
                    var terms = new TermReplaceState { Context = new CommandContext { Document = doc, Selection = sel, View = this }, Summary = string.Empty };
                    RunWithUndo("Terjemahkan Istilah", terms.Run);
                    count = terms.Count;
                }
                else
                {
                    string[][] pairs = BuildGlossary().Select(g => new[] { g.Key, g.Value }).ToArray();
                    RunWithUndo("Terjemahkan Istilah", () => ImplementBusinessEnglish(doc, pairs, false, ref count));
                }
                AddAiChatMessage(count > 0
                    ? "✅ " + count + " istilah diterjemahkan ke bahasa " + (toIndonesian ? "Indonesia" : "Inggris") + " di seluruh dokumen.\n💡 Untuk menerjemahkan kalimat, blok teksnya lalu kirim perintah ini lagi."
                    : "ℹ️ Tidak ada istilah glosarium yang perlu diterjemahkan. Blok teks yang ingin diterjemahkan lalu kirim perintah ini lagi.", null, null);
                return;
            }
            string source = sel.Text.Trim();
            var thinking = AddThinkingMessage("🌐 Menerjemahkan teks terpilih...");
            try
            {
                string system = toIndonesian
                    ? "Terjemahkan teks pengguna ke bahasa Indonesia akademik yang baku (PUEBI). Pertahankan istilah teknis yang lazim, angka, dan sitasi. Jawab hanya dengan terjemahannya."
                    : "Translate the user's text into formal academic English. Keep technical terms, numbers and citations as they are. Answer with the translation only.";
                string response = await System.Threading.Tasks.Task.Run(() => QueryAiModel(system, source));
                string translated = CleanAiResponse(response ?? string.Empty).Trim();
                if (translated.Length == 0) UpdateAiChatMessage(thinking, "⚠️ Layanan AI tidak mengembalikan terjemahan. Silakan coba lagi.", null, false);
                else UpdateAiChatMessage(thinking, "✅ Terjemahan ke bahasa " + (toIndonesian ? "Indonesia" : "Inggris") + ":\n\n" + translated, translated, true);
            }
            catch (Exception ex)
            {
                UpdateAiChatMessage(thinking, "⚠️ Penerjemahan gagal: " + ex.Message, null, false);
            }
        }

        private void HandleConsistencyCheckCommand(Document doc) => CheckTermConsistency(doc, string.Empty);

        /// <summary>The lecturer's comments (those on the selection, or all) listed in the chat with the text they are on.</summary>
        private void HandleCommentReviewCommand(Document doc, Selection sel)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            Comments comments = HasText(sel, 1) && sel.Comments.Count > 0 ? sel.Comments : doc.Comments;
            if (comments.Count == 0)
            {
                AddAiChatMessage("✨ Tidak ada komentar di dokumen ini.", null, null);
                return;
            }
            var report = new StringBuilder("💬 Komentar di dokumen (" + comments.Count + "):\n");
            int open = 0;
            int shown = Math.Min(comments.Count, 20);
            for (int i = 1; i <= comments.Count; i++)
            {
                Comment comment = comments[i];
                if (!comment.Done) open++;
                if (i > shown) continue;
                string scope = TruncateForChat((comment.Scope.Text ?? string.Empty).Trim(), 60);
                string body = TruncateForChat((comment.Range.Text ?? string.Empty).Trim(), 160);
                report.Append('\n').Append(i).Append(". ").Append(comment.Done ? "✅ " : "⏳ ").Append(comment.Author ?? "-").Append(" (hlm. ").Append(PageOf(comment.Scope)).Append("): ")
                    .Append(body).Append(scope.Length > 0 ? "\n   ↳ pada: \"" + scope + "\"" : string.Empty);
            }
            if (comments.Count > shown) report.Append("\n… dan ").Append(comments.Count - shown).Append(" komentar lainnya.");
            report.Append("\n\n📌 Belum selesai: ").Append(open).Append(" dari ").Append(comments.Count).Append(" komentar.");
            AddAiChatMessage(report.ToString(), null, null);
        }

        /// <summary>A summary of the document by the AI, with its statistics; it can be inserted at the cursor.</summary>
        private async void HandleDocumentSummaryCommand(Document doc)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            string text = doc.Content.Text ?? string.Empty;
            if (text.Trim().Length < 200)
            {
                AddAiChatMessage("⚠️ Dokumen terlalu pendek untuk diringkas.", null, null);
                return;
            }
            int words = doc.ComputeStatistics(WdStatistic.wdStatisticWords);
            int pages = doc.ComputeStatistics(WdStatistic.wdStatisticPages);
            var thinking = AddThinkingMessage("📝 Meringkas dokumen...");
            try
            {
                string excerpt = text.Length > 12000 ? text.Substring(0, 12000) : text;
                string system = "Anda asisten akademik. Ringkas naskah skripsi berikut dalam bahasa Indonesia baku: satu paragraf inti (maksimal 200 kata) lalu poin-poin tujuan, metode, dan temuan utama bila ada. Jangan menambah fakta di luar naskah.";
                var request = new AssistantRequestState { Context = new CommandContext { View = this }, Instruction = system, Input = excerpt };
                string response = await System.Threading.Tasks.Task.Run(() => request.Run());
                string summary = CleanAiResponse(response ?? string.Empty).Trim();
                if (summary.Length == 0)
                {
                    UpdateAiChatMessage(thinking, "⚠️ Layanan AI tidak mengembalikan ringkasan. Silakan coba lagi.", null, false);
                    return;
                }
                UpdateAiChatMessage(thinking, "📊 Dokumen \"" + doc.Name + "\": " + words + " kata, " + pages + " halaman.", null, false);
                AddAiChatMessage("📝 Ringkasan dokumen:\n\n" + summary, "Sisipkan ringkasan di posisi kursor", () =>
                {
                    Application app = WordApp;
                    if (app != null && app.Documents.Count > 0) RunWithUndo("Sisipkan Ringkasan", () => InsertSmartFormattedText(app.Selection, summary, false));
                });
            }
            catch (Exception ex)
            {
                UpdateAiChatMessage(thinking, "⚠️ Peringkasan gagal: " + ex.Message, null, false);
            }
        }

        private void HandleAbbreviationCommand(Document doc, Selection sel) => ExecuteAbbreviationList(doc, sel);

        /// <summary>Caption numbering: "Tabel II.3"-style numbers counted again per chapter; without those, "Tabel 2.3"/"Gambar 2.3" numbered per chapter.</summary>
        private void HandleNumberingFixCommand(Document doc, Selection sel, bool hasActiveSelection)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            var warnings = new List<string>();
            int tables = 0, figures = 0;
            RunWithUndo("Perbaiki Penomoran Keterangan", () =>
            {
                ImplementNomorOtomatis(doc, true, warnings, ref tables, ref figures);
                if (tables + figures == 0)
                {
                    FixCaptions(doc, sel, "Tabel", azm.ben.Pc());
                    FixCaptions(doc, sel, azm.ben.pn(), azm.ben.PC());
                }
            });
            if (tables + figures == 0)
            {
                AddAiChatMessage("✅ Nomor keterangan Tabel dan Gambar diurutkan ulang per bab (contoh: Tabel 2.1, Tabel 2.2).\n💡 Ketik \"perbarui daftar isi\" dan \"perbarui daftar gambar\" setelahnya.", null, null);
                return;
            }
            AddAiChatMessage("✅ Penomoran diperiksa: " + tables + " tabel dan " + figures + " gambar bernomor bab romawi."
                + (warnings.Count > 0 ? "\nDiperbaiki " + warnings.Count + " nomor:\n" + string.Join("\n", warnings.Take(15)) : "\n✨ Semua nomor sudah berurutan."), null, null);
        }

        /// <summary>Web addresses and DOIs in the selection or the document become clickable links.</summary>
        private void HandleHyperlinkCommand(Document doc, Selection sel)
        {
            if (doc == null)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            Range scope = HasText(sel, 3) ? sel.Range : doc.Content;
            string text = scope.Text ?? string.Empty;
            var linked = new List<int>();
            for (int i = 1; i <= doc.Hyperlinks.Count; i++) linked.Add(doc.Hyperlinks[i].Range.Start);
            int next = scope.Start;
            var urls = Regex.Matches(text, @"(https?://|www\.|doi\.org/)[^\s<>""”)\]]+", RegexOptions.IgnoreCase).Cast<Match>()
                .Select(m => m.Value.TrimEnd('.', ',', ';', ':'))
                .Select(v => { int start = FindFrom(scope, next, v); if (start >= 0) next = start + v.Length; return new { Start = start, Value = v }; })
                .Where(u => u.Start >= 0 && !linked.Contains(u.Start)).ToList();
            if (urls.Count == 0)
            {
                AddAiChatMessage("ℹ️ Tidak ada alamat web (http/www/doi) tanpa tautan di " + (HasText(sel, 3) ? "bagian terpilih." : "dokumen."), null, null);
                return;
            }
            RunWithUndo("Tautan Aktif", () =>
            {
                for (int i = urls.Count - 1; i >= 0; i--)
                {
                    string address = urls[i].Value.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? urls[i].Value : "https://" + urls[i].Value;
                    doc.Hyperlinks.Add(doc.Range(urls[i].Start, urls[i].Start + urls[i].Value.Length), address);
                }
            });
            AddAiChatMessage("✅ " + urls.Count + " alamat web dijadikan tautan aktif (hyperlink).", null, null);
        }

        /// <summary>Bold or italic for the selection, or for every occurrence of the quoted text.</summary>
        private void ApplyEmphasisCommand(Document doc, Selection sel, bool bold, string message)
        {
            string quoted = QuotedText(message);
            string name = bold ? "tebal" : "miring";
            if (quoted != null && doc != null)
            {
                int count = 0;
                RunWithUndo("Cetak " + name, () => count = FormatOccurrences(doc, quoted, r => { if (bold) r.Font.Bold = 1; else r.Font.Italic = 1; }));
                AddAiChatMessage(count > 0 ? "✅ " + count + " kemunculan \"" + quoted + "\" dicetak " + name + "." : "🔎 \"" + quoted + "\" tidak ditemukan di dokumen.", null, null);
                return;
            }
            if (!HasText(sel, 1))
            {
                AddAiChatMessage("⚠️ Blok teks yang ingin dicetak " + name + ", atau tulis teksnya dalam tanda kutip.", null, null);
                return;
            }
            var context = new CommandContext { Selection = sel };
            RunWithUndo("Cetak " + name, bold ? (Action)context.ApplyBold : context.ApplyItalic);
            AddAiChatMessage("✅ Teks terpilih dicetak " + name + ".", null, null);
        }

        private static int FormatOccurrences(Document doc, string text, Action<Range> format)
        {
            int count = 0;
            for (int at = FindFrom(doc.Content, 0, text); at >= 0; at = FindFrom(doc.Content, at + text.Length, text))
            {
                format(doc.Range(at, at + text.Length));
                count++;
            }
            return count;
        }

        /// <summary>Several text formats at once for the selection: bold, italic, underline, font, size and alignment named in the message.</summary>
        private void ApplyTextFormatCommand(Document doc, Selection sel, string message)
        {
            if (doc == null || !HasText(sel, 1))
            {
                AddAiChatMessage("⚠️ Blok teks yang ingin diformat terlebih dahulu.", null, null);
                return;
            }
            string lower = (message ?? string.Empty).ToLowerInvariant();
            var done = new List<string>();
            var context = new CommandContext { Application = doc.Application, Document = doc, Selection = sel };
            var font = new FontSetting();
            foreach (string known in new[] { azm.ben.di(), "Arial", "Calibri", "Cambria", "Georgia", "Verdana", "Tahoma", "Book Antiqua", "Garamond", "Century Gothic" })
            {
                if (lower.Contains(known.ToLowerInvariant())) font.Name = known;
            }
            Match size = Regex.Match(lower, @"(\d{1,2}(?:[.,]5)?)\s*(?:pt|poin|point)|(?:" + KeywordPattern(Strings.UP(), Strings.uk()) + @")\s*(\d{1,2}(?:[.,]5)?)");
            if (size.Success) font.Size = ParseFloat((size.Groups[1].Success ? size.Groups[1].Value : size.Groups[2].Value).Replace(',', '.'), 0f);
            var alignment = new AlignmentSetting();
            if (lower.Contains(Strings.ats()) || lower.Contains(Strings.atq())) alignment.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
            else if (lower.Contains(Strings.UN()) || lower.Contains(Strings.ug())) alignment.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            else if (lower.Contains(Strings.UJ()) || lower.Contains(Strings.uH())) alignment.Alignment = WdParagraphAlignment.wdAlignParagraphRight;
            else if (lower.Contains(Strings.Ul()) || lower.Contains(Strings.uM())) alignment.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            RunWithUndo("Format Teks", () =>
            {
                if (lower.Contains(Strings.Uq()) || lower.Contains(Strings.UR())) { context.ApplyBold(); done.Add("tebal"); }
                if (lower.Contains(Strings.UI()) || lower.Contains(Strings.US()) || lower.Contains("miring")) { context.ApplyItalic(); done.Add("miring"); }
                if (lower.Contains(Strings.auK()) || lower.Contains(Strings.auk())) { context.ApplyUnderline(); done.Add("bergaris bawah"); }
                if (font.Name != null || font.Size > 0f)
                {
                    new FontState { Setting = font, Context = context, SelectionOnly = true }.Apply();
                    if (font.Name != null) done.Add("font " + font.Name);
                    if (font.Size > 0f) done.Add("ukuran " + font.Size + " pt");
                }
                if (alignment.Alignment.HasValue)
                {
                    new AlignmentState { Setting = alignment, Context = context, SelectionOnly = true }.Apply();
                    done.Add("perataan " + (alignment.Alignment == WdParagraphAlignment.wdAlignParagraphJustify ? "kanan-kiri" : alignment.Alignment == WdParagraphAlignment.wdAlignParagraphCenter ? "tengah" : alignment.Alignment == WdParagraphAlignment.wdAlignParagraphRight ? "kanan" : "kiri"));
                }
            });
            AddAiChatMessage(done.Count > 0 ? "✅ Teks terpilih diformat: " + string.Join(", ", done) + "." : string.Format("⚠️ Format yang diminta tidak dikenali. Contoh: \"{0} {1} {2} 14 {3}\".", Strings.uJ(), Strings.Uq(), Strings.uk(), Strings.UN()), null, null);
        }

        /// <summary>Bold and italic together, for the selection or the quoted text.</summary>
        private void ApplyBoldItalicCommand(Document doc, Selection sel, string message)
        {
            string quoted = QuotedText(message);
            if (quoted != null && doc != null)
            {
                int count = 0;
                RunWithUndo("Cetak tebal miring", () => count = FormatOccurrences(doc, quoted, r => { r.Font.Bold = 1; r.Font.Italic = 1; }));
                AddAiChatMessage(count > 0 ? "✅ " + count + " kemunculan \"" + quoted + "\" dicetak tebal dan miring." : "🔎 \"" + quoted + "\" tidak ditemukan di dokumen.", null, null);
                return;
            }
            if (!HasText(sel, 1))
            {
                AddAiChatMessage("⚠️ Blok teks yang ingin dicetak tebal dan miring terlebih dahulu.", null, null);
                return;
            }
            var context = new CommandContext { Selection = sel };
            RunWithUndo("Cetak tebal miring", () => { context.ApplyBold(); context.ApplyItalic(); });
            AddAiChatMessage("✅ Teks terpilih dicetak tebal dan miring.", null, null);
        }

        private void ApplyHeadingLevel(Selection sel, int level)
        {
            if (sel == null) return;
            WdBuiltinStyle style = (WdBuiltinStyle)(-1 - level);
            RunWithUndo("Heading " + level, () =>
            {
                Range range = sel.Range;
                for (int i = 1; i <= range.Paragraphs.Count; i++)
                {
                    Range p = range.Paragraphs[i].Range;
                    if ((p.Text ?? string.Empty).Trim().Length == 0) continue;
                    SetHeadingFormat(p, style, level == 1 ? WdParagraphAlignment.wdAlignParagraphCenter : WdParagraphAlignment.wdAlignParagraphLeft);
                    if (level == 1) p.Case = WdCharacterCase.wdUpperCase;
                    if (level >= 4) p.Font.Italic = level == 5 ? 1 : 0;
                }
            });
        }

        private void ApplyHeading1Style(Selection sel) => ApplyHeadingLevel(sel, 1);

        private void ApplyHeading2Style(Selection sel) => ApplyHeadingLevel(sel, 2);

        private void ApplyHeading3Style(Selection sel) => ApplyHeadingLevel(sel, 3);

        private void ApplyHeading4Style(Selection sel) => ApplyHeadingLevel(sel, 4);

        private void ApplyHeading5Style(Selection sel) => ApplyHeadingLevel(sel, 5);

        #endregion

        #region Tindakan Word di dalam ExecuteWordAction

        private static readonly string[][] InformalWords =
        {
            new[] { "nggak", "tidak" }, new[] { "gak", "tidak" }, new[] { "enggak", "tidak" }, new[] { "udah", "sudah" }, new[] { "blm", "belum" },
            new[] { "bikin", "membuat" }, new[] { "kayak", "seperti" }, new[] { "banget", "sangat" }, new[] { "aja", "saja" }, new[] { "kalo", "kalau" },
            new[] { "gimana", "bagaimana" }, new[] { "emang", "memang" }, new[] { "pake", "memakai" }, new[] { "dapet", "mendapat" }, new[] { "tapi", "tetapi" },
            new[] { "sama", "dengan" }, new[] { "jadi", "sehingga" }, new[] { "kita", "peneliti" }, new[] { "saya", "peneliti" }, new[] { "dimana", "yang" },
            new[] { "kemudian daripada", "daripada" }, new[] { "merubah", "mengubah" }, new[] { "ngasih", "memberi" }, new[] { "nyari", "mencari" }
        };

        /// <summary>Puts a Word comment on each informal word of the text (the selection, or the document) with its academic form.</summary>
        private void AnalyzeText(Document doc, string text)
        {
            Selection sel = doc.Application.Selection;
            Range scope = HasText(sel, 3) && text.Trim() == sel.Text.Trim() ? sel.Range : doc.Content;
            foreach (string[] pair in InformalWords)
            {
                for (int at = FindFrom(scope, scope.Start, pair[0], true); at >= 0; at = FindFrom(scope, at + pair[0].Length, pair[0], true))
                {
                    Range word = doc.Range(at, at + pair[0].Length);
                    doc.Comments.Add(word, "Gaya bahasa akademik: ganti \"" + word.Text + "\" dengan \"" + pair[1] + "\".");
                }
            }
        }

        private void ImproveSelectedText(Document doc, Selection sel) => ApplyWordSelectionFixCore(doc.Application, doc, sel);

        private void ApplyStandardThesisFormat(Document doc)
        {
            new PageSetupScope { Document = doc, Application = doc.Application }.Apply();
            int replacements;
            ApplyCommonAcademicStyling(doc.Application, doc, doc.Application.Selection, false, out replacements);
        }

        private void ApplyStandardHeadingStyles(Document doc) => new HeadingFormattingScope { Document = doc, Application = doc.Application }.Apply();

        private int RemoveDoubleSpaces(Document doc)
        {
            int found = Regex.Matches(doc.Content.Text ?? string.Empty, " {2,}").Count;
            new CollapseRepeatsState { Context = new CommandContext { Document = doc } }.Run();
            return found;
        }

        private void RemoveEmptyParagraphs(Document doc) => new EmptyParagraphRemovalState { Context = new CommandContext { Document = doc } }.RemoveEmptyParagraphs();

        private void RemoveHighlights(Document doc) => doc.Content.HighlightColorIndex = WdColorIndex.wdNoHighlight;

        private void AcceptAllRevisions(Document doc)
        {
            for (int i = doc.Revisions.Count; i >= 1; i--) doc.Revisions[i].Accept();
        }

        private void DeleteAllComments(Document doc) => new CommandContext { Document = doc }.RemoveAllComments();

        private void ApplyPageMargins(Document doc, float topCm, float leftCm, float rightCm, float bottomCm)
        {
            new MarginState { Context = new CommandContext { Application = doc.Application, Document = doc, CommandMessage = chatCommandMessage }, Top = topCm, Left = leftCm, Right = rightCm, Bottom = bottomCm }.Apply();
        }

        private void ApplyFont(Document doc, Selection sel, bool applyToSelection, string fontName, float fontSize)
        {
            new FontState { Setting = new FontSetting { Name = fontName, Size = fontSize }, Context = new CommandContext { Document = doc, Selection = sel }, SelectionOnly = applyToSelection }.Apply();
        }

        private void ApplyLineSpacing(Document doc, Selection sel, bool applyToSelection, WdLineSpacing spacingRule, float spacingValue)
        {
            new LineSpacingState { Setting = new LineSpacingSetting { Lines = spacingValue, Rule = spacingRule }, Context = new CommandContext { Application = doc.Application, Document = doc, Selection = sel }, SelectionOnly = applyToSelection }.Apply();
        }

        private void ApplyAlignment(Document doc, Selection sel, bool applyToSelection, WdParagraphAlignment alignment)
        {
            new AlignmentState { Setting = new AlignmentSetting { Alignment = alignment }, Context = new CommandContext { Document = doc, Selection = sel }, SelectionOnly = applyToSelection }.Apply();
        }

        private void RemoveFirstLineIndent(ParagraphFormat paragraphFormat) => paragraphFormat.FirstLineIndent = 0f;

        private void ApplyFirstLineIndent(ParagraphFormat paragraphFormat, float indentCm)
        {
            var context = new CommandContext { Application = WordApp };
            new FirstLineIndentState { Outer = new HangingIndentState { Context = context, Format = paragraphFormat }, Context = context, Centimeters = indentCm }.Apply();
        }

        private int ReplaceAllText(Document doc, string findText, string replaceText)
        {
            var state = new ReplaceState { Setting = new ReplaceSetting { FindText = findText, ReplaceText = replaceText }, Context = new CommandContext { Document = doc } };
            state.Run();
            return state.Count;
        }

        private void ApplyCharacterCase(Selection sel, WdCharacterCase caseType) => new CaseState { Context = new CommandContext { Selection = sel }, Case = caseType }.Apply();

        private void ApplyTableBorders(Table table)
        {
            table.Borders.Enable = 1;
            table.Borders[WdBorderType.wdBorderTop].LineWidth = WdLineWidth.wdLineWidth075pt;
            table.Borders[WdBorderType.wdBorderBottom].LineWidth = WdLineWidth.wdLineWidth075pt;
        }

        private void ApplyTableHeaderStyle(Table table) => new TableState { Table = table }.FormatHeaderRow();

        private void AutoFitTable(Table table) => new TableState { Table = table }.FitToWindow();

        private void ApplyApaTableStyle(Table table) => new TableState { Table = table }.ApplyHorizontalBorders();

        /// <summary>The selected lines become a table: cells split at tabs, or else at semicolons, vertical bars or commas; the first row is the header.</summary>
        private void InsertTableFromSelection(Document doc, Selection sel)
        {
            string[] lines = (sel.Text ?? string.Empty).Replace("\r\n", "\r").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Where(l => l.Trim().Length > 0).ToArray();
            if (lines.Length == 0) return;
            char separator = lines.Any(l => l.Contains('\t')) ? '\t' : lines.Any(l => l.Contains(';')) ? ';' : lines.Any(l => l.Contains('|')) ? '|' : ',';
            string[][] cells = lines.Select(l => l.Trim().Trim('|').Split(separator).Select(c => c.Trim()).ToArray()).ToArray();
            int columns = cells.Max(c => c.Length);
            Range range = sel.Range;
            range.Text = string.Empty;
            Table table = doc.Tables.Add(range, cells.Length, columns);
            for (int r = 0; r < cells.Length; r++)
            {
                for (int c = 0; c < cells[r].Length; c++) table.Cell(r + 1, c + 1).Range.Text = cells[r][c];
            }
            new TableState { Table = table }.FormatHeaderRow();
            table.Borders.Enable = 1;
            table.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitWindow);
        }

        private void InsertTable(Document doc, Selection sel, int rows, int columns, string[] headers)
        {
            new InsertTableState { Context = new CommandContext { Document = doc, Selection = sel }, Rows = rows, Columns = columns, Headers = headers }.Run();
        }

        private void SetSelectionSuperscript(Selection sel) => sel.Font.Superscript = 1;

        private void ItalicizeSelection(Selection sel) => new CommandContext { Selection = sel }.ApplyItalic();

        private void SetSelectionSubscript(Selection sel) => sel.Font.Subscript = 1;

        private void UnderlineSelection(Selection sel) => new CommandContext { Selection = sel }.ApplyUnderline();

        /// <summary>A DAFTAR PUSTAKA title (unless the cursor is on one) and an APA entry template with hanging indent after it.</summary>
        private void InsertBibliography(Document doc, Selection sel)
        {
            string here = (sel.Paragraphs.Count > 0 ? sel.Paragraphs[1].Range.Text ?? string.Empty : string.Empty).Trim().ToUpperInvariant();
            if (here != "DAFTAR PUSTAKA")
            {
                Range title = sel.Range;
                title.Collapse(WdCollapseDirection.wdCollapseStart);
                title.Text = "DAFTAR PUSTAKA\r";
                SetHeadingFormat(title.Paragraphs[1].Range, WdBuiltinStyle.wdStyleHeading1, WdParagraphAlignment.wdAlignParagraphCenter);
                title.Paragraphs[1].Range.Select();
            }
            new CommandContext { Application = doc.Application, Document = doc, Selection = doc.Application.Selection }.InsertReferenceEntryTemplate();
        }

        private void FormatSelectedBlock(Selection sel)
        {
            FormatSelectedTextCore(sel);
            FormatBodyParagraphs(WordApp, sel.Range);
        }

        #endregion

        #region Penyisipan teks AI (TaskPane/Views)

        private static readonly Regex SourceTagRegex = new Regex(@"【[^】]*】|\[(?:doc|dokumen|sumber|source)[^\]]*\]|</?source[^>]*>|\[\d+(?:,\s*\d+)*\](?=\s|$|[.,;])", RegexOptions.IgnoreCase);

        /// <summary>The text without the source markers a retrieval answer carries (【…】, [doc1], [sumber …], &lt;source&gt;, [1]).</summary>
        private string StripSourceTags(string text)
        {
            return Regex.Replace(SourceTagRegex.Replace(text ?? string.Empty, string.Empty), @"[ \t]{2,}", " ").Trim();
        }

        /// <summary>Whether the text is laid out like a thesis: chapter lines, front or back matter titles, or numbered subchapters.</summary>
        private bool LooksLikeSkripsiStructure(string text)
        {
            string[] lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            int chapters = lines.Count(l => ChapterLineRegex.IsMatch(l));
            int titles = lines.Count(l => MatterTitles.Contains(l.ToUpperInvariant()));
            int subchapters = lines.Count(l => Regex.IsMatch(l, @"^\d+\.\d+(\.\d+)*\s+\S") && l.Length <= 120);
            return chapters > 0 || titles > 0 || subchapters >= 2;
        }

        /// <summary>
        /// Citation or catalogue output typed at the selection: titles (short lines ending with ":" or in capitals) in bold,
        /// reference entries with a 1.27 cm hanging indent, single spacing, source markers removed.
        /// </summary>
        private void FormatCitationInsert(Selection selection, string text, bool replaceSelection)
        {
            if (selection == null || string.IsNullOrEmpty(text)) return;
            Application app = WordApp;
            if (app == null) return;
            if (replaceSelection)
            {
                try
                {
                    selection.Delete();
                }
                catch
                {
                }
            }
            foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
            {
                string clean = StripSourceTags(line);
                if (clean.Length == 0) continue;
                bool title = clean.Length <= 80 && (clean.EndsWith(":") || clean == clean.ToUpperInvariant());
                selection.ParagraphFormat.Reset();
                selection.Font.Name = azm.ben.di();
                selection.Font.Size = 12f;
                selection.Font.Italic = 0;
                selection.Font.Bold = title ? 1 : 0;
                selection.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                selection.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                selection.ParagraphFormat.SpaceBefore = title ? 6f : 0f;
                selection.ParagraphFormat.SpaceAfter = title ? 3f : 6f;
                selection.ParagraphFormat.LeftIndent = title ? 0f : app.CentimetersToPoints(1.27f);
                selection.ParagraphFormat.FirstLineIndent = title ? 0f : -app.CentimetersToPoints(1.27f);
                selection.TypeText(Regex.Replace(clean, @"^\s*([-*•]|\d+[.)])\s+", string.Empty));
                selection.TypeParagraph();
            }
            selection.Font.Bold = 0;
            selection.ParagraphFormat.Reset();
        }

        #endregion

        #region Panel Perintah Dokumen

        /// <summary>
        /// The "Perintah Dokumen" panel: buttons for the document commands that need no typed request (page setup, clean-up,
        /// tables, orientation, templates, the paraphrase of the introduction) and the chapter reference recommendations.
        /// </summary>
        private Wpf.Controls.StackPanel CreateDocumentCommandsPanel()
        {
            var panel = new Wpf.Controls.StackPanel { Margin = new Wpf.Thickness(8) };
            panel.Children.Add(new Wpf.Controls.TextBlock { Text = "Perintah Dokumen", FontSize = 14, FontWeight = Wpf.FontWeights.Bold, Foreground = new Wpf.Media.SolidColorBrush(Wpf.Media.Color.FromRgb(15, 23, 42)), Margin = new Wpf.Thickness(0, 0, 0, 6) });

            AddCommandGroup(panel, "Halaman dan struktur",
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Halaman A4, margin 4-4-3-3", (d, s) => ExecutePageSetup(d, s)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Susun ulang daftar isi", (d, s) => HandleFixDaftarIsiCommand(d, s, azm.ben.oR(), "Susun ulang daftar isi")),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Perbarui semua daftar isi", (d, s) => { RunWithUndo("Perbarui Daftar Isi", () => UpdateTablesOfContents(d)); AddAiChatMessage("✅ " + d.TablesOfContents.Count + " daftar isi diperbarui.", null, null); }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Analisis nomor halaman", (d, s) => AnalyzePageNumberingSections(d)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Ekspor ke PDF", (d, s) => HandleExportPdfCommand(d)));

            AddCommandGroup(panel, "Paragraf dan teks",
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Rata kanan-kiri semua paragraf", (d, s) => HandleSetAlignJustifyCommand(d, s, false)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Indentasi daftar pustaka", (d, s) => HandleFormatIndentDaftarPustakaCommand(d, s, HasText(s, 3))),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Rapikan spasi terpilih", (d, s) => FixSelectionSpacing(d, s)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Perbaiki teks terpilih", (d, s) => ApplyWordSelectionFix(d, s)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Format teks terpilih", (d, s) => FormatSelectedText(d, s)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Indentasi gantung terpilih", (d, s) => ApplySelectionOption(d, s, true)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Hapus indentasi terpilih", (d, s) => ApplySelectionOption(d, s, false)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Parafrase pendahuluan (AI)", (d, s) => ExecuteParaphraseNarration(d, s, "pendahuluan")),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Parafrase latar belakang KAK (AI)", (d, s) => ExecuteParaphraseNarration(d, s, "kak")));

            AddCommandGroup(panel, "Pembersihan tempelan",
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Hapus teks tempelan terpilih", (d, s) =>
                {
                    if (!HasText(s, 12)) AddAiChatMessage("⚠️ Blok teks tempelan yang ingin dihapus dari seluruh dokumen terlebih dahulu.", null, null);
                    else RunXmlOnlyPlagiarismCleaningPipeline(d, s.Text);
                }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Bersihkan sisa pemeriksa plagiasi", (d, s) => RunExternalGhostCleaning(d)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Hapus paragraf tempelan", (d, s) => RemovePastedParagraphsKeepingStructure(d)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Bersihkan isian templat", (d, s) => { HandleBlankDocumentInit(); AddAiChatMessage("✅ Teks isian templat dan paragraf kosong di akhir dokumen dibersihkan; header dan footer halaman pertama dikosongkan.", null, null); }));

            AddCommandGroup(panel, "Tabel dan templat",
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Perbaiki tabel terpilih", (d, s) => FixSelectedTable(d, s)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Tambah baris tabel", (d, s) =>
                {
                    if (!InTable(s)) AddAiChatMessage("⚠️ Letakkan kursor di dalam tabel terlebih dahulu.", null, null);
                    else { RunWithUndo("Tambah Baris Tabel", new TableState { Table = s.Tables[1] }.AddRow); AddAiChatMessage("✅ Satu baris ditambahkan di akhir tabel.", null, null); }
                }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Hapus tabel terpilih", (d, s) =>
                {
                    if (!InTable(s)) AddAiChatMessage("⚠️ Letakkan kursor di dalam tabel yang ingin dihapus.", null, null);
                    else { RunWithUndo("Hapus Tabel", new TableRemover { table = s.Tables[1] }.Run); AddAiChatMessage("✅ Tabel dihapus (batalkan dengan Undo bila keliru).", null, null); }
                }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Tabel identitas tim peneliti", (d, s) => HandleTableInsertCommand(d, s, "tabel identitas tim peneliti", "Tabel identitas tim peneliti")),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Lembar pengesahan ujian", (d, s) => { RunWithUndo("Lembar Pengesahan", () => FillCoverTemplate(d, s, new TemplateFormInput(), true)); AddAiChatMessage("✅ Lembar pengesahan ujian disisipkan di posisi kursor. Lengkapi nama peserta, penguji, dan pembimbing.", null, null); }));

            AddCommandGroup(panel, "Orientasi halaman",
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Landscape untuk teks terpilih", (d, s) => { RunWithUndo("Landscape Terpilih", () => AplikasikanPerubahanOrientasi(d, s, true)); AddAiChatMessage("✅ Bagian terpilih dijadikan section landscape tersendiri.", null, null); }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Landscape halaman ini saja", (d, s) =>
                {
                    int page = PageOf(s.Range);
                    int landscape = 0;
                    foreach (Word.Section section in d.Sections)
                    {
                        if (section.PageSetup.Orientation == Word.WdOrientation.wdOrientLandscape) landscape++;
                    }
                    RunWithUndo("Landscape Halaman", () => EksekusiAturOrientasiKeselarasanEstafet(d, page, landscape, true));
                    AddAiChatMessage("✅ Halaman " + page + " dijadikan landscape; halaman lain tetap portrait.", null, null);
                }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Semua halaman portrait", (d, s) => { RunWithUndo("Semua Portrait", () => AplikasikanPerubahanOrientasi(d, false)); AddAiChatMessage("✅ Semua section dikembalikan ke A4 portrait.", null, null); }));

            panel.Children.Add(CreateReferenceRecommendationSection());
            return panel;
        }

        private void AddCommandGroup(Wpf.Controls.StackPanel panel, string title, params Tuple<string, Action<Word.Document, Word.Selection>>[] commands)
        {
            panel.Children.Add(new Wpf.Controls.TextBlock { Text = title, FontSize = 11, FontWeight = Wpf.FontWeights.SemiBold, Foreground = new Wpf.Media.SolidColorBrush(Wpf.Media.Color.FromRgb(71, 85, 105)), Margin = new Wpf.Thickness(0, 8, 0, 4) });
            var wrap = new Wpf.Controls.WrapPanel();
            foreach (var command in commands)
            {
                var button = new Wpf.Controls.Button
                {
                    Content = command.Item1,
                    FontSize = 10.5,
                    Padding = new Wpf.Thickness(8, 4, 8, 4),
                    Margin = new Wpf.Thickness(0, 0, 4, 4),
                    Background = new Wpf.Media.SolidColorBrush(Wpf.Media.Color.FromRgb(241, 245, 249)),
                    BorderBrush = new Wpf.Media.SolidColorBrush(Wpf.Media.Color.FromRgb(203, 213, 225)),
                    Foreground = new Wpf.Media.SolidColorBrush(Wpf.Media.Color.FromRgb(15, 23, 42)),
                    Cursor = Wpf.Input.Cursors.Hand
                };
                Action<Word.Document, Word.Selection> run = command.Item2;
                button.Click += (sender, e) => RunDocumentCommand(run);
                wrap.Children.Add(button);
            }
            panel.Children.Add(wrap);
        }

        private void RunDocumentCommand(Action<Word.Document, Word.Selection> run)
        {
            Word.Application app = WordApp;
            if (app == null || app.Documents.Count == 0)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            try
            {
                run(app.ActiveDocument, app.Selection);
            }
            catch (Exception ex)
            {
                AddAiChatMessage("⚠️ Perintah gagal dijalankan: " + ex.Message, null, null);
            }
        }

        /// <summary>Reference recommendations for a chapter: the chapter's key passages go to the AI, its answer becomes cards (defaults when it has none).</summary>
        private Wpf.Controls.Border CreateReferenceRecommendationSection()
        {
            var section = new Wpf.Controls.StackPanel();
            section.Children.Add(new Wpf.Controls.TextBlock { Text = "Rekomendasi referensi bab", FontSize = 11, FontWeight = Wpf.FontWeights.SemiBold, Foreground = new Wpf.Media.SolidColorBrush(Wpf.Media.Color.FromRgb(71, 85, 105)), Margin = new Wpf.Thickness(0, 0, 0, 4) });
            var mode = new Wpf.Controls.ComboBox { FontSize = 10.5, Margin = new Wpf.Thickness(0, 0, 0, 4) };
            foreach (string item in new[] { "Bab 1 (Pendahuluan)", "Bab 4 (Hasil dan Pembahasan)", "Bab 5 (Kesimpulan)", "Deteksi otomatis" }) mode.Items.Add(item);
            mode.SelectedIndex = 3;
            section.Children.Add(mode);
            var results = new Wpf.Controls.StackPanel();
            var status = new Wpf.Controls.TextBlock { FontSize = 10, Foreground = new Wpf.Media.SolidColorBrush(Wpf.Media.Color.FromRgb(100, 116, 139)), TextWrapping = Wpf.TextWrapping.Wrap, Margin = new Wpf.Thickness(0, 2, 0, 4) };
            var button = new Wpf.Controls.Button { Content = "Cari rekomendasi referensi (AI)", FontSize = 10.5, Padding = new Wpf.Thickness(8, 4, 8, 4), HorizontalAlignment = Wpf.HorizontalAlignment.Left };
            button.Click += async (sender, e) =>
            {
                Word.Application app = WordApp;
                if (app == null || app.Documents.Count == 0)
                {
                    status.Text = azm.ben.ok();
                    return;
                }
                string text = app.ActiveDocument.Content.Text ?? string.Empty;
                string chapterKey;
                string context = BuildChapterContext(text, mode.SelectedIndex, out chapterKey);
                referenceChapterKey = chapterKey;
                button.IsEnabled = false;
                status.Text = "Menganalisis isi bab dan mencari sumber yang sesuai...";
                results.Children.Clear();
                string response = null;
                try
                {
                    string system = "Anda pustakawan akademik Indonesia. Dari cuplikan bab skripsi, rekomendasikan 3 sumber referensi. Untuk tiap sumber tulis baris \"===\" lalu baris-baris: Prioritas:, Jurnal:, Perpusnas:, Skripsi:, Perpustakaan Digital:, Repositori:, Kesesuaian: (HIGH/MEDIUM/LOW), Catatan:.";
                    response = await System.Threading.Tasks.Task.Run(() => QueryAiModel(system, context));
                    status.Text = "Rekomendasi untuk " + mode.SelectedItem + ":";
                }
                catch (Exception ex)
                {
                    status.Text = "⚠️ Layanan AI tidak dapat dihubungi (" + ex.Message + "). Berikut rujukan umum untuk bab ini:";
                }
                foreach (ReferenceRecommendation reference in ParseReferences(response, chapterKey))
                {
                    results.Children.Add(CreateReferenceCard(reference));
                }
                button.IsEnabled = true;
            };
            section.Children.Add(button);
            section.Children.Add(status);
            section.Children.Add(results);
            return new Wpf.Controls.Border { Child = section, Margin = new Wpf.Thickness(0, 10, 0, 0), Padding = new Wpf.Thickness(0, 6, 0, 0), BorderBrush = new Wpf.Media.SolidColorBrush(Wpf.Media.Color.FromRgb(226, 232, 240)), BorderThickness = new Wpf.Thickness(0, 1, 0, 0) };
        }

        #endregion
    }
}
