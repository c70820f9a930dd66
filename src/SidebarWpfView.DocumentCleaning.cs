/*
 * Implements the sidebar's document cleaning, formatting and checking commands against an open
 * Word document through Word interop. Most handlers share one shape: a null document gets a chat
 * warning, options come from the request text or the current selection, the edit runs inside
 * ExecuteWordUndoSafeAction under a named action, and the outcome is posted with AddAiChatMessage.
 * Handlers that edit widely switch Application.ScreenUpdating off for the edit and restore the
 * earlier value in a finally block. AnalyzePageNumberingSections only reads section settings and
 * builds a report. TruncateForChat and IsPlagiarismCheckerResidue are standalone text helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Runs a four-stage residue cleanup inside one undo action, then reports either the
        /// collected diagnostics or, when that list is empty, counts of removed nodes and replaced
        /// paragraphs. textToRemove is passed to the main pipeline and also chooses the action name
        /// and report wording.
        /// </summary>
        private void RunXmlOnlyPlagiarismCleaningPipeline(Microsoft.Office.Interop.Word.Document sessionDoc, string textToRemove)
        {
            // A null document gets a chat hint to load the active document and nothing is edited;
            // the other handlers below start with the same guard.
            if (sessionDoc == null)
            {
                AddAiChatMessage("⚠️ Dokumen belum dimuat. Buka file skripsi di Word lalu isi sidebar ini lewat Muat Dokumen Aktif.", null, null);
                return;
            }

            // These are plain case-sensitive substring tests. The flag only changes the undo
            // action name and the report text, not which cleaning stages run.
            bool isNationalText = textToRemove.Contains("tanggung jawab penuh") || textToRemove.Contains("mengesahkan bahwa tesis") || textToRemove.Contains("skripsi ini") || textToRemove.Contains("karya ilmiah");
            Microsoft.Office.Interop.Word.Application wordApp = sessionDoc.Application;
            // The current value is saved so that the finally block restores the user's own setting
            // rather than forcing it back to true.
            bool updating = wordApp.ScreenUpdating;
            // loop, totalReplaced and the lists below are assigned inside the delegate and read
            // after it, so they are captured locals declared out here.
            int loop = 0;
            int totalReplaced = 0;
            List<string> debugList = new List<string>();
            // beforeCounts and afterCounts hold the length-8 phrase scans taken around the final
            // cleanup step.
            Dictionary<string, int> beforeCounts = new Dictionary<string, int>();
            Dictionary<string, int> afterCounts = new Dictionary<string, int>();
            try
            {
                wordApp.ScreenUpdating = false;
                string actionName = isNationalText ? "_XMLCEK_POLISHING" : "_XMLCEK_PIPELINE_CLEANING";

                // Every stage runs within this single ExecuteWordUndoSafeAction call, and each
                // stage works on the document as the previous stage left it.
                ExecuteWordUndoSafeAction(actionName, delegate
                {
                    // Stage 1: the returned notes seed debugList, and their number is added to
                    // loop, which the fallback message reports as removed nodes.
                    debugList = WordCleaningService.RemoveDynamicReusedPatchBlocks(sessionDoc, 20);
                    loop += debugList.Count;
                    // Stage 2 runs only when a residue candidate longer than 12 characters is
                    // found; a null or shorter candidate skips the aggressive footer cleanup.
                    string activeDoc2 = FindMaxFrequentResidueCandidate(sessionDoc, SMART_STOPWORDS);
                    if (activeDoc2 != null && activeDoc2.Length > 12)
                    {
                        // Repeated-phrase counts are taken right before and right after the
                        // aggressive cleanup, so AppendCleanupDiagnostics can compare the two
                        // scans.
                        Dictionary<string, int> beforeCounts2 = ScanRepeatedPhraseCounts(sessionDoc, 12);
                        WordCleaningService.AggressiveCleanGeneratedFooterResidues(sessionDoc);
                        Dictionary<string, int> afterCounts2 = ScanRepeatedPhraseCounts(sessionDoc, 12);
                        debugList = AppendCleanupDiagnostics(debugList, beforeCounts2, afterCounts2);
                        // loop grows by exactly one for this stage, however many residues the
                        // cleanup removed.
                        loop++;
                    }
                    // Stage 3: the main pipeline gets the raw textToRemove and returns the
                    // replaced-paragraph count used in the fallback message.
                    totalReplaced = WordCleaningService.ExecutePlagiarismCleaningPipeline(sessionDoc, textToRemove);
                    // Stage 4 repeats the before/after scan, now with 8 instead of 12, around the
                    // finalization step; its diagnostics are appended to those of the earlier
                    // stages.
                    beforeCounts = ScanRepeatedPhraseCounts(sessionDoc, 8);
                    WordCleaningService.FinalizeDocumentAfterResidueCleanup(sessionDoc);
                    afterCounts = ScanRepeatedPhraseCounts(sessionDoc, 8);
                    debugList = AppendCleanupDiagnostics(debugList, beforeCounts, afterCounts);
                });
            }
            finally
            {
                // Restored even when the undo action throws, so a failed cleanup does not leave
                // Word with screen updating turned off.
                wordApp.ScreenUpdating = updating;
            }
            // Any diagnostics replace the count summary; the counts message below is reached only
            // when the final list is empty.
            if (debugList.Count > 0)
            {
                // Only the pipeline-mode header includes the number of notes; the statement-mode
                // header and footer are fixed text.
                string header = isNationalText
                    ? "✨ Polishing teks pernyataan selesai.\n\n🔍 Detail Titik Cleaning:\n"
                    : "✅ MEKANISME PEMBERSIHAN XML FALLBACK SELESAI: " + debugList.Count + " catatan pembersihan.\n\n🔍 Detail Titik Cleaning:\n";
                string details = String.Join("\n", debugList.ToArray());
                string footer = isNationalText
                    ? "\n\nIdentitas dan pernyataan asli tetap dijaga."
                    : "\n\nDaftar Isi, lampiran, dan daftar pustaka dipertahankan.";
                AddAiChatMessage(header + details + footer, null, null);
                return;
            }
            // loop here is the number of stage-1 notes plus one when stage 2 ran; totalReplaced is
            // the stage-3 result.
            AddAiChatMessage("✅ MEKANISME PEMBERSIHAN XML FALLBACK BERHASIL MENGHAPUS " + loop + " NODE TEMPELAN NATIONAL LAYOUT!\n\n✨ PARAGRAF TEMPELAN DIGANTI: " + totalReplaced + " PARAGRAF", null, null);
        }

        /// <summary>
        /// Shortens text for chat: null or empty gives an empty string, text of at most maxLength
        /// characters is returned unchanged, and longer text is cut to maxLength characters plus
        /// three dots, so the result can be maxLength + 3 long. Example: "abcdef" with 4 gives
        /// "abcd...".
        /// </summary>
        private string TruncateForChat(string text, int maxLength)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            if (text.Length <= maxLength)
            {
                return text;
            }
            return text.Substring(0, maxLength) + "...";
        }

        /// <summary>
        /// Wraps FormatSelectionParagraphsCore in one undo action; the success message is posted
        /// once that call returns, without looking at what the core changed.
        /// </summary>
        private void FormatSelectionParagraphs(Microsoft.Office.Interop.Word.Document sessionDoc, Microsoft.Office.Interop.Word.Selection selection)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("⚠️ Dokumen belum dimuat. Buka file skripsi di Word lalu isi sidebar ini lewat Muat Dokumen Aktif.", null, null);
                return;
            }
            Microsoft.Office.Interop.Word.Application wordApp = sessionDoc.Application;
            ExecuteWordUndoSafeAction("_FORMAT_SELECTION_PARAGRAPHS", delegate
            {
                FormatSelectionParagraphsCore(wordApp, sessionDoc, selection);
            });
            AddAiChatMessage("✅ Format paragraf pada bagian terpilih berhasil dirapikan.", null, null);
        }

        private void InsertChapterHeading(Microsoft.Office.Interop.Word.Document sessionDoc, Microsoft.Office.Interop.Word.Selection selection, string request)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("⚠️ Dokumen belum dimuat. Buka file skripsi di Word lalu isi sidebar ini lewat Muat Dokumen Aktif.", null, null);
                return;
            }
            Microsoft.Office.Interop.Word.Application wordApp = sessionDoc.Application;
            string headingTitle = "PENDAHULUAN";
            string chapterLabel = "BAB I";
            // Case-insensitive match of "bab", whitespace, then a run of i, v, x or digits. The
            // captured text is kept as typed, so "bab iii" yields "BAB iii" and "Bab 2" yields
            // "BAB 2". A null request is matched as empty and keeps the default label.
            Match chapterMatch = Regex.Match(request ?? "", "(?i)bab\\s+([ivx0-9]+)");
            if (chapterMatch.Success)
            {
                chapterLabel = string.Format("BAB {0}", chapterMatch.Groups[1].Value);
            }
            // The selection becomes the title only when its trimmed text is longer than two
            // characters; otherwise the default title stays and the core is told so through
            // useSelectionText.
            bool useSelectionText = selection != null && !string.IsNullOrEmpty(selection.Text) && selection.Text.Trim().Length > 2;
            if (useSelectionText)
            {
                headingTitle = selection.Text.Trim();
            }
            // Label and title are fixed before the action runs, so the core and the confirmation
            // message use the same values.
            ExecuteWordUndoSafeAction("_INSERT_CHAPTER_HEADING", delegate
            {
                InsertChapterHeadingCore(wordApp, sessionDoc, selection, headingTitle, chapterLabel, useSelectionText);
            });
            AddAiChatMessage("✅ Judul " + chapterLabel + " berhasil disisipkan dengan format heading skripsi.", null, null);
        }

        /// <summary>
        /// Counts standard and variant spellings for a fixed list of term pairs, then either
        /// unifies them in one undo action or reports every pair in which both forms occur.
        /// </summary>
        private void CheckTermConsistency(Microsoft.Office.Interop.Word.Document sessionDoc, string request)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("⚠️ Dokumen belum dimuat. Buka file skripsi di Word lalu isi sidebar ini lewat Muat Dokumen Aktif.", null, null);
                return;
            }
            // The keyword tests are case-sensitive substring checks on the raw request, so "KBBI"
            // has to be typed in capitals and "baku" in lower case to trigger.
            bool useStandardForm = request.Contains("baku") || request.Contains("KBBI") || request.Contains("ejaan");
            bool unifyRequested = request.Contains("seragamkan") || request.Contains("samakan") || request.Contains("konsisten");
            string documentText = "";
            try
            {
                documentText = sessionDoc.Content.Text ?? "";
            }
            catch
            {
            }
            // Each entry is {standard form, variant form}; index 0 is treated as the preferred
            // spelling. The same array is handed to UnifyTermPairsCore.
            string[][] termPairs = new string[][]
            {
                new string[] { "analisis", "analisa" },
                new string[] { "sistem", "sistim" },
                new string[] { "praktik", "praktek" },
                new string[] { "kualitas", "kwalitas" },
                new string[] { "frekuensi", "frekwensi" },
                new string[] { "efektif", "efektip" },
                new string[] { "aktivitas", "aktifitas" },
                new string[] { "kreativitas", "kreatifitas" },
                new string[] { "apotek", "apotik" },
                new string[] { "risiko", "resiko" },
                new string[] { "hierarki", "hirarki" },
                new string[] { "teoretis", "teoritis" },
                new string[] { "jadwal", "jadual" },
                new string[] { "objek", "obyek" },
                new string[] { "subjek", "subyek" }
            };
            List<string> findings = new List<string>();
            int inconsistentCount = 0;
            for (int i = 0; i < termPairs.Length; i++)
            {
                string standardTerm = termPairs[i][0];
                string variantTerm = termPairs[i][1];
                // Whole-word, case-insensitive counts; the terms are plain letters, so they go
                // into the pattern unescaped. For example, "analisis" twice and "Analisa" once
                // make 2 and 1, which counts as one inconsistent pair.
                int standardCount = Regex.Matches(documentText, "\\b" + standardTerm + "\\b", RegexOptions.IgnoreCase).Count;
                int variantCount = Regex.Matches(documentText, "\\b" + variantTerm + "\\b", RegexOptions.IgnoreCase).Count;
                // A pair is flagged only when both spellings appear; a document that uses only the
                // variant form is not reported.
                if (standardCount > 0 && variantCount > 0)
                {
                    inconsistentCount++;
                    findings.Add(string.Format("• \"{0}\" ({1}x) dan \"{2}\" ({3}x)", standardTerm, standardCount, variantTerm, variantCount));
                }
            }
            // A unify or standard-form request takes precedence over the report: the findings
            // gathered above are not shown, and the confirmation is posted even when no pair was
            // inconsistent. useStandardForm is passed to the core, and the message describes the
            // target as the standard form or else the more frequent form.
            if (useStandardForm || unifyRequested)
            {
                int replacedCount = 0;
                ExecuteWordUndoSafeAction("_UNIFY_TERMS", delegate
                {
                    replacedCount = UnifyTermPairsCore(sessionDoc, termPairs, useStandardForm);
                });
                AddAiChatMessage("✅ Istilah dalam dokumen diseragamkan ke " + (useStandardForm ? "bentuk baku KBBI" : "bentuk yang paling sering dipakai") + ".", null, null);
                return;
            }
            if (inconsistentCount > 0)
            {
                AddAiChatMessage("⚠️ Ditemukan " + inconsistentCount + " pasangan istilah yang tidak konsisten:\n" + string.Join("\n", findings.ToArray()) + "\n\n💡 Ketik 'seragamkan istilah' atau 'pakai ejaan baku' untuk memperbaikinya.", null, null);
                return;
            }
            AddAiChatMessage("✨ Tidak ditemukan istilah yang tidak konsisten dalam dokumen.", null, null);
        }

        private void FixSelectionSpacing(Microsoft.Office.Interop.Word.Document sessionDoc, Microsoft.Office.Interop.Word.Selection selection)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("⚠️ Dokumen belum dimuat. Buka file skripsi di Word lalu isi sidebar ini lewat Muat Dokumen Aktif.", null, null);
                return;
            }
            Microsoft.Office.Interop.Word.Application wordApp = sessionDoc.Application;
            ExecuteWordUndoSafeAction("_FIX_SELECTION_SPACING", delegate
            {
                FixSelectionSpacingCore(wordApp, sessionDoc, selection);
            });
            AddAiChatMessage("✅ Spasi pada bagian terpilih berhasil dirapikan.", null, null);
        }

        /// <summary>
        /// Picks one table and applies academic formatting to it in one undo action with screen
        /// updating off.
        /// </summary>
        private void FormatTableAcademicStyle(Microsoft.Office.Interop.Word.Document sessionDoc, Microsoft.Office.Interop.Word.Selection selection)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("⚠️ Dokumen belum dimuat. Buka file skripsi di Word lalu isi sidebar ini lewat Muat Dokumen Aktif.", null, null);
                return;
            }
            Microsoft.Office.Interop.Word.Application wordApp = sessionDoc.Application;
            bool updating = wordApp.ScreenUpdating;
            Microsoft.Office.Interop.Word.Table targetTable = null;
            try
            {
                // Word collections are 1-based, so index 1 is the first table touching the
                // selection; without one, the document's first table is used. A COM error during
                // the lookup is swallowed and leaves targetTable null, which is reported as "table
                // not found".
                if (selection != null && selection.Tables != null && selection.Tables.Count > 0)
                {
                    targetTable = selection.Tables[1];
                }
                else if (sessionDoc.Tables != null && sessionDoc.Tables.Count > 0)
                {
                    targetTable = sessionDoc.Tables[1];
                }
            }
            catch
            {
            }
            if (targetTable == null)
            {
                AddAiChatMessage("⚠️ Tabel tidak ditemukan. Letakkan kursor di dalam tabel atau pastikan dokumen memiliki tabel.", null, null);
                return;
            }
            try
            {
                wordApp.ScreenUpdating = false;
                string action = "_FORMAT_TABLE_ACADEMIC";
                ExecuteWordUndoSafeAction(action, delegate
                {
                    FormatTableAcademicStyleCore(targetTable);
                });
            }
            finally
            {
                wordApp.ScreenUpdating = updating;
            }
            AddAiChatMessage("✅ Tabel berhasil dirapikan dengan format akademik.", null, null);
        }

        /// <summary>
        /// Audits page numbering without editing: it walks the sections in order, labels each from
        /// its opening paragraphs, reads its first-page, link-to-previous and page-number settings,
        /// and builds a report with recommendations.
        /// </summary>
        private void AnalyzePageNumberingSections(Microsoft.Office.Interop.Word.Document sessionDoc)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("⚠️ Dokumen belum dimuat. Buka file skripsi di Word lalu isi sidebar ini lewat Muat Dokumen Aktif.", null, null);
                return;
            }
            // Sections is 1-based; a count of zero ends the audit early with a warning.
            int n2 = sessionDoc.Sections.Count;
            if (n2 == 0)
            {
                AddAiChatMessage("⚠️ Dokumen tidak memiliki Section yang dapat diatur.", null, null);
                return;
            }
            List<string> sectionLines = new List<string>();
            List<string> debugList = new List<string>();
            // 1-based index of the first section recognised as chapter one, or -1 while none is
            // found. It splits front matter (earlier sections) from the body in the checks below.
            int totalResolved = -1;
            for (int i2 = 1; i2 <= n2; i2++)
            {
                Microsoft.Office.Interop.Word.Section section = sessionDoc.Sections[i2];
                string label = "Bagian " + i2;
                try
                {
                    if (section.Range.Paragraphs != null && section.Range.Paragraphs.Count > 0)
                    {
                        // At most the first six paragraphs of each section are scanned. The first
                        // non-empty paragraph that matches a rule sets the label and ends the scan
                        // through break, and the rules are tried in order, so the earliest
                        // matching rule wins.
                        for (int j2 = 1; j2 <= System.Math.Min(6, section.Range.Paragraphs.Count); j2++)
                        {
                            string pText = section.Range.Paragraphs[j2].Range.Text.Trim();
                            if (!String.IsNullOrEmpty(pText))
                            {
                                string up = pText.ToUpperInvariant();
                                // Upper-casing makes all tests case-insensitive. The word-boundary
                                // pattern keeps "BAB I" from matching "BAB II" or "BAB IV",
                                // because another letter follows the I.
                                if (Regex.IsMatch(up, "\\bBAB I\\b") || up.Contains("INTRODUCTION") || up.Contains("PENDAHULUAN"))
                                {
                                    label = "Bagian Bab 1 Pendahuluan";
                                    // Only the first chapter-one section is recorded; later
                                    // matches get the label but do not move the index.
                                    if (totalResolved == -1)
                                    {
                                        totalResolved = i2;
                                    }
                                    break;
                                }
                                // The same boundary pattern keeps "BAB II" from matching inside
                                // "BAB III".
                                if (Regex.IsMatch(up, "\\bBAB II\\b") || up.Contains("LANDASAN"))
                                {
                                    label = "Bagian Bab 2 Landasan Teori";
                                    break;
                                }
                                if (up.Contains("BAB III") || up.Contains("METODE"))
                                {
                                    label = "Bagian Bab 3 Metodologi";
                                    break;
                                }
                                if (up.Contains("BAB IV") || up.Contains("HASIL PENELITIAN"))
                                {
                                    label = "Bagian Bab 4 Hasil dan Pembahasan";
                                    break;
                                }
                                if (up.Contains("BAB V") || up.Contains("KESIMPULAN"))
                                {
                                    label = "Bagian Bab 5 Kesimpulan";
                                    break;
                                }
                                if (up.Contains("DAFTAR PUSTAKA"))
                                {
                                    label = "DAFTAR PUSTAKA";
                                    break;
                                }
                                if (up.Contains("LAMPIRAN"))
                                {
                                    label = "LAMPIRAN";
                                    break;
                                }
                                if (up.Contains("PENGESAHAN") || up.Contains("APPROVAL"))
                                {
                                    label = "PENGESAHAN";
                                    break;
                                }
                                if (up.Contains("KATA PENGANTAR"))
                                {
                                    label = "KATA PENGANTAR";
                                    break;
                                }
                                if (up.Contains("ABSTRAK"))
                                {
                                    label = "ABSTRAK / ABSTRACT";
                                    break;
                                }
                                if (up.Contains("HALAMAN JUDUL") || up.Contains("HALAMAN SAMPUL") || up.Contains("TITLE"))
                                {
                                    // A title-page keyword counts only in section 1; in any other
                                    // section the scan stops with the label unchanged, so it stays
                                    // "Bagian n".
                                    if (i2 != 1)
                                    {
                                        break;
                                    }
                                    label = "Bagian Judul";
                                    break;
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
                bool diffFirst = false;
                try
                {
                    // The property is an int in this interop API, so any nonzero value counts as
                    // enabled; a read error leaves false.
                    diffFirst = section.PageSetup.DifferentFirstPageHeaderFooter != 0;
                }
                catch
                {
                }
                bool hLinked = false;
                bool fLinked = false;
                try
                {
                    // Only the primary header and footer are checked. If a lookup throws, any flag
                    // not yet read stays false, which the link status then shows as separated.
                    hLinked = section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious;
                    fLinked = section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious;
                }
                catch
                {
                }
                // These defaults describe an Arabic series from 1 without restart and apply when
                // neither the primary footer nor header holds page numbers or reading them fails,
                // so a chapter-one section with no page numbers still gets the restart
                // recommendation.
                WdPageNumberStyle numStyle = WdPageNumberStyle.wdPageNumberStyleArabic;
                bool restart = false;
                int startNum = 1;
                try
                {
                    HeaderFooter hf = section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
                    // The footer is preferred; the header is read only when the footer has no page
                    // numbers.
                    if (hf != null && hf.PageNumbers.Count > 0)
                    {
                        numStyle = hf.PageNumbers.NumberStyle;
                        restart = hf.PageNumbers.RestartNumberingAtSection;
                        startNum = hf.PageNumbers.StartingNumber;
                    }
                    else
                    {
                        HeaderFooter hfh = section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        if (hfh != null && hfh.PageNumbers.Count > 0)
                        {
                            numStyle = hfh.PageNumbers.NumberStyle;
                            restart = hfh.PageNumbers.RestartNumberingAtSection;
                            startNum = hfh.PageNumbers.StartingNumber;
                        }
                    }
                }
                catch
                {
                }
                // Anything other than lower or upper Roman, including the default, is shown as
                // Arabic.
                string numStyleStr = (numStyle == WdPageNumberStyle.wdPageNumberStyleLowercaseRoman) ? "Angka Romawi Kecil (i, ii, iii)" : ((numStyle == WdPageNumberStyle.wdPageNumberStyleUppercaseRoman) ? "Angka Romawi Besar (I, II, III)" : "Angka Arab (1, 2, 3)");
                // The first part holds for sections before the chapter-one section, or for all
                // sections while none is found; the section that has just set totalResolved fails
                // it. The second part needs a front-matter label or section 1. With chapter one in
                // section 3, sections 1 and 2 can qualify and section 3 onward cannot.
                bool shouldCheck = (totalResolved == -1 || i2 < totalResolved) && (label.Contains("Judul") || label.Contains("PENGESAHAN") || label.Contains("PERSEMBAHAN") || label.Contains("ABSTRAK") || i2 == 1);
                // Section 1 is flagged whenever its first page shares the header and footer of the
                // rest, whatever its label.
                if (i2 == 1 && !diffFirst)
                {
                    debugList.Add("❌ " + label + " tidak memiliki pengaturan 'Different First Page' pada Page Setup. Nomor halaman/footer masih menyatu di semua halaman.");
                }
                // The title section is exempt from the Roman-numeral advice even when shouldCheck
                // holds.
                if (shouldCheck && numStyle != WdPageNumberStyle.wdPageNumberStyleLowercaseRoman && !label.Contains("Judul"))
                {
                    debugList.Add("⚠️ Section " + i2 + " (" + label + ") memakai " + numStyleStr + ". Bagian judul, pengesahan, persembahan, dan abstrak sebaiknya memakai Angka Romawi Kecil (i, ii, iii).");
                }
                // The chapter-one section has to be unlinked, use Arabic numbers and restart at 1;
                // each unmet condition adds its own recommendation.
                if (i2 == totalResolved)
                {
                    if (fLinked || hLinked)
                    {
                        debugList.Add("⚠️ Section " + i2 + ": putus tautan header/footer dengan bagian sebelumnya (Link to Previous).");
                    }
                    if (numStyle != WdPageNumberStyle.wdPageNumberStyleArabic)
                    {
                        debugList.Add("⚠️ Section " + i2 + ": gaya nomor masih " + numStyleStr + ". Ubah ke Angka Arab (1, 2, 3) agar seragam dengan isi laporan.");
                    }
                    // Both conditions are needed: restart on with a starting number of 3 still
                    // produces this warning.
                    if (!restart || startNum != 1)
                    {
                        debugList.Add("⚠️ Section " + i2 + ": setel ulang nomor halaman mulai dari 1.");
                    }
                }
                // Section 1 has no predecessor, so its link status is shown as "-".
                string linkStatus = (i2 == 1) ? "-" : ((hLinked || fLinked) ? "Terhubung ke bagian sebelumnya" : "Terpisah");
                sectionLines.Add(string.Format("Bagian {0}: {1} | Nomor: {2} | Halaman Pertama Beda: {3} | Tautan: {4}", i2, label, numStyleStr, diffFirst ? "Ya" : "Tidak", linkStatus));
            }
            // In a one-section document that contains chapter one, front matter and body cannot be
            // numbered separately, so this extra finding is added.
            if (n2 == 1 && totalResolved != -1)
            {
                debugList.Add("⚠️ Tidak terdeteksi pemisahan Section antar bagian dalam dokumen ini.");
            }
            StringBuilder repairReport = new StringBuilder();
            repairReport.AppendLine("📄 Analisis Sistem Pengaturan Nomor Halaman:");
            repairReport.AppendLine("Jumlah Bagian (Section) Terdeteksi: " + n2 + " section");
            repairReport.AppendLine("Awal Isi Laporan (BAB I): " + (totalResolved != -1 ? "Bagian " + totalResolved : "Belum terdeteksi"));
            repairReport.AppendLine();
            repairReport.AppendLine("🔍 Detail Per Bagian yang Terdeteksi:");
            foreach (string sectionLine in sectionLines)
            {
                repairReport.AppendLine(sectionLine);
            }
            repairReport.AppendLine();
            // The Section Break tip is added only when there are findings; with none the report
            // says no change is needed.
            if (debugList.Count > 0)
            {
                repairReport.AppendLine("⚙️ Rekomendasi Penyesuaian Sistem (" + debugList.Count + " temuan):");
                foreach (string dItem in debugList)
                {
                    repairReport.AppendLine(dItem);
                }
                repairReport.AppendLine();
                repairReport.AppendLine("💡 Gunakan Section Break (Next Page) untuk memisahkan bagian awal dan isi laporan.");
            }
            else
            {
                repairReport.AppendLine("✨ Semua bagian sudah memiliki konfigurasi nomor halaman yang sempurna dan seragam.");
                repairReport.AppendLine("💡 Tidak ada penyesuaian yang diperlukan.");
            }
            AddAiChatMessage(repairReport.ToString(), null, null);
        }

        private void ApplyChapterTitleTemplate(Microsoft.Office.Interop.Word.Document sessionDoc, Microsoft.Office.Interop.Word.Selection selection, string request)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("⚠️ Dokumen belum dimuat. Buka file skripsi di Word lalu isi sidebar ini lewat Muat Dokumen Aktif.", null, null);
                return;
            }
            Microsoft.Office.Interop.Word.Application wordApp = sessionDoc.Application;
            if (wordApp == null)
            {
                return;
            }
            string chapterLabel = "BAB I";
            string chapterTitle = "PENDAHULUAN";
            // Lower-case, case-sensitive Contains checks on the raw request: "Bab 2" with a
            // capital B does not match and falls through to the defaults.
            if (request.Contains("bab 2") || request.Contains("bab dua"))
            {
                chapterLabel = "BAB II";
                chapterTitle = "TINJAUAN PUSTAKA";
            }
            else if (request.Contains("bab 3") || request.Contains("bab tiga"))
            {
                chapterLabel = "BAB III";
                chapterTitle = "METODOLOGI PENELITIAN";
            }
            else if (request.Contains("bab 4") || request.Contains("bab empat"))
            {
                chapterLabel = "BAB IV";
                chapterTitle = "HASIL DAN PEMBAHASAN";
            }
            else if (request.Contains("bab 5") || request.Contains("bab lima"))
            {
                chapterLabel = "BAB V";
                chapterTitle = "KESIMPULAN DAN SARAN";
            }
            else if (request.Contains("pustaka") || request.Contains("referensi"))
            {
                chapterLabel = "BAGIAN AKHIR";
                chapterTitle = "DAFTAR PUSTAKA";
            }
            else if (request.Contains("lampiran"))
            {
                chapterLabel = "BAGIAN AKHIR";
                chapterTitle = "LAMPIRAN";
            }
            ExecuteWordUndoSafeAction("_APPLY_CHAPTER_TITLE", delegate
            {
                ApplyChapterTitleTemplateCore(sessionDoc, selection, chapterLabel, chapterTitle);
            });
            AddAiChatMessage("✅ Template judul " + chapterLabel + " berhasil diterapkan.", null, null);
        }

        /// <summary>
        /// Runs four service removal passes in a fixed order inside one undo action with screen
        /// updating off; each pass sees the document as the previous pass left it. The confirmation
        /// message is fixed text and does not depend on the returned counts.
        /// </summary>
        private void RunExternalGhostCleaning(Microsoft.Office.Interop.Word.Document sessionDoc)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("⚠️ Dokumen belum dimuat. Buka file skripsi di Word lalu isi sidebar ini lewat Muat Dokumen Aktif.", null, null);
                return;
            }
            Microsoft.Office.Interop.Word.Application wordApp = sessionDoc.Application;
            bool updating = wordApp.ScreenUpdating;
            int cleanedBoundary = 0;
            int residueRemoved = 0;
            int headingRemoved = 0;
            int boundaryRemoved = 0;
            try
            {
                wordApp.ScreenUpdating = false;
                string undoLabel = "_EXTERNAL_GHOST_NUCLEAR_CLEANING";
                ExecuteWordUndoSafeAction(undoLabel, delegate
                {
                    cleanedBoundary = WordCleaningService.RemoveAllExternalGhostAndPlagiarismParagraphs(sessionDoc);
                    residueRemoved = WordCleaningService.RemoveRepeatedCrossPageGhostParagraphs(sessionDoc);
                    headingRemoved = WordCleaningService.RemovePageBoundaryGhostHeadings(sessionDoc);
                    boundaryRemoved = WordCleaningService.RemoveChapterBoundaryArtifacts(sessionDoc);
                });
            }
            finally
            {
                wordApp.ScreenUpdating = updating;
            }
            AddAiChatMessage("✅ Proses cleaning selesai!\n🥷 Ghost eksternal, residue lintas halaman, heading lintas halaman, dan artefak batas bab sudah dibersihkan.\n✨ Identitas asli tetap dijaga.", null, null);
        }

        /// <summary>
        /// Unlike FormatTableAcademicStyle, only a table in the selection is accepted, with no
        /// fallback to the document's first table and no screen-updating toggle.
        /// </summary>
        private void FixSelectedTable(Microsoft.Office.Interop.Word.Document sessionDoc, Microsoft.Office.Interop.Word.Selection selection)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("Dokumen belum dimuat", null, null);
                return;
            }
            Microsoft.Office.Interop.Word.Table selectedTable = null;
            try
            {
                // Index 1 is the first table touching the selection; a COM error here is swallowed
                // and leads to the "place the cursor in a table" message.
                if (selection != null && selection.Tables != null && selection.Tables.Count > 0)
                {
                    selectedTable = selection.Tables[1];
                }
            }
            catch
            {
            }
            if (selectedTable == null)
            {
                AddAiChatMessage("⚠️ Letakkan kursor di dalam tabel yang ingin diperbaiki.", null, null);
                return;
            }
            ExecuteWordUndoSafeAction("_FIX_SELECTED_TABLE", delegate
            {
                FixSelectedTableCore(selectedTable);
            });
            AddAiChatMessage("✅ Tabel terpilih berhasil diperbaiki.", null, null);
        }

        /// <summary>
        /// Deletes pasted paragraphs through RemovePastedParagraphsCore in one undo action with
        /// screen updating off, then reports the number returned by the core.
        /// </summary>
        private void RemovePastedParagraphsKeepingStructure(Microsoft.Office.Interop.Word.Document sessionDoc)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("Dokumen belum dimuat", null, null);
                return;
            }
            Microsoft.Office.Interop.Word.Application wordApp = sessionDoc.Application;
            bool updating = wordApp.ScreenUpdating;
            int removedExclusiveParagraphs = 0;
            try
            {
                wordApp.ScreenUpdating = false;
                string action = "_CLEAN_PASTED_PARAGRAPHS";
                ExecuteWordUndoSafeAction(action, delegate
                {
                    removedExclusiveParagraphs = RemovePastedParagraphsCore(sessionDoc);
                });
            }
            finally
            {
                wordApp.ScreenUpdating = updating;
            }
            // The count is wrapped in double asterisks within the chat text; the listed sections
            // come from the message text itself.
            AddAiChatMessage("🧹 Pembersihan paragraf tempelan selesai. Paragraf dihapus: **" + removedExclusiveParagraphs + "**. Daftar Isi, lampiran, daftar pustaka, judul, dan seksi terikat tidak dihapus.", null, null);
        }

        /// <summary>
        /// Both the document and the selection have to be non-null here, because the core works on
        /// the selection alone.
        /// </summary>
        private void FormatSelectedText(Microsoft.Office.Interop.Word.Document sessionDoc, Microsoft.Office.Interop.Word.Selection selection)
        {
            if (sessionDoc == null || selection == null)
            {
                AddAiChatMessage("Dokumen belum dimuat", null, null);
                return;
            }
            ExecuteWordUndoSafeAction("_FORMAT_SELECTED_TEXT", delegate
            {
                FormatSelectedTextCore(selection);
            });
            AddAiChatMessage("✅ Teks terpilih berhasil diformat.", null, null);
        }

        /// <summary>
        /// option is passed unchanged to ApplySelectionOptionCore; the confirmation text is the
        /// same for either value.
        /// </summary>
        private void ApplySelectionOption(Microsoft.Office.Interop.Word.Document sessionDoc, Microsoft.Office.Interop.Word.Selection selection, bool option)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("Dokumen belum dimuat", null, null);
                return;
            }
            int changedCount = 0;
            ExecuteWordUndoSafeAction("_APPLY_SELECTION_OPTION", delegate
            {
                changedCount = ApplySelectionOptionCore(sessionDoc, selection, option);
            });
            AddAiChatMessage("✅ Pengaturan pada bagian terpilih berhasil diterapkan.", null, null);
        }

        /// <summary>
        /// Hands the application, document and selection to ApplyWordSelectionFixCore inside one
        /// undo action.
        /// </summary>
        private void ApplyWordSelectionFix(Microsoft.Office.Interop.Word.Document sessionDoc, Microsoft.Office.Interop.Word.Selection selection)
        {
            if (sessionDoc == null)
            {
                AddAiChatMessage("Dokumen belum dimuat", null, null);
                return;
            }
            Microsoft.Office.Interop.Word.Application wordApp = sessionDoc.Application;
            ExecuteWordUndoSafeAction("_APPLY_WORD_SELECTION_FIX", delegate
            {
                ApplyWordSelectionFixCore(wordApp, sessionDoc, selection);
            });
            AddAiChatMessage("✅ Perbaikan pada bagian terpilih selesai.", null, null);
        }

        /// <summary>
        /// Flags text as checker residue through lower-case substring tests: any name from a fixed
        /// list of checker sites and tools is enough; otherwise a similarity, originality or
        /// plagiarism word has to appear together with a report, score, index or percent marker.
        /// "Similarity Index 12%" returns true, "similarity of the two groups" returns false, and
        /// null or empty text returns false.
        /// </summary>
        private bool IsPlagiarismCheckerResidue(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            string lower = text.ToLowerInvariant();
            if (lower.Contains("smallseotools") || lower.Contains("plagiarism.org") || lower.Contains("plagiarisme") || lower.Contains("duplichecker") || lower.Contains("prepostseo") || lower.Contains("quetext") || lower.Contains("turnitin") || lower.Contains("grammarly") || lower.Contains("copyleaks") || lower.Contains("scribbr") || lower.Contains("check-plagiarism") || lower.Contains("plagiarismdetector"))
            {
                return true;
            }
            if (lower.Contains("similarity") || lower.Contains("kemiripan") || lower.Contains("originality") || lower.Contains("orisinalitas") || lower.Contains("plagiat"))
            {
                if (lower.Contains("report") || lower.Contains("laporan") || lower.Contains("%") || lower.Contains("score") || lower.Contains("skor") || lower.Contains("index"))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
