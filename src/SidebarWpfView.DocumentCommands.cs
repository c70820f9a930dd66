/*
 * Runs the sidebar's document commands against an open Word document and reports each outcome as a
 * chat message through AddAiChatMessage. Most handlers check their inputs and choose a scope or
 * variant from the upper-cased command text. They then pass the Word work to ExecuteComWithLoading
 * as a delegate and read counters that the delegate filled in afterwards. The audit handlers
 * instead read the document directly and build a text report with a StringBuilder. Each handler
 * stands alone; the handlers share no fields and need no particular call order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// SidebarWpfView - View WPF untuk chat UI Sidebar.
    /// </summary>
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// HandleFixDaftarIsiCommand — Perbarui atau buat daftar isi dokumen.
        /// </summary>
        private void HandleFixDaftarIsiCommand(Microsoft.Office.Interop.Word.Document doc,
            Microsoft.Office.Interop.Word.Selection sel, string upper, string originalText)
        {
            // Both the document and the selection are required; either one missing ends the
            // command with a single message and no Word work.
            if (doc == null || sel == null) { AddAiChatMessage(azm.ben.ok(), null, null); return; }
            Application wordApp = TaskPaneAddin.WordApp;
            // Any one of six marker strings in the upper-cased command asks for an update of an
            // existing table of contents rather than a new one.
            bool wantsTocUpdate = upper.Contains(azm.ben.oL()) || upper.Contains(azm.ben.ol())
                             || upper.Contains(azm.ben.oM()) || upper.Contains(azm.ben.om())
                             || upper.Contains(azm.ben.oN()) || upper.Contains(azm.ben.on());

            if (wantsTocUpdate)
            {
                int tocCount = 0;
                // A COM failure while reading the count is treated as zero, so the command falls
                // through to the build or insert path below.
                try { tocCount = doc.TablesOfContents.Count; } catch { }
                if (tocCount > 0)
                {
                    // Only the first table of contents is updated, while the message reports how
                    // many the document holds.
                    ExecuteComWithLoading(azm.ben.oO(), delegate() { doc.TablesOfContents[1].Update(); });
                    AddAiChatMessage(azm.ben.oo()
                        + string.Format(azm.ben.oP(), tocCount)
                        + azm.ben.op(), null, null);
                    return;
                }
                // No table of contents exists, so after this notice the method does not return and
                // goes on to create one below.
                AddAiChatMessage(azm.ben.oQ(), null, null);
            }

            // A heading task needs one of two markers and none of four excluding markers, so a
            // command containing any excluding marker always ends in InsertDaftarIsi.
            bool isHeadingTask = (upper.Contains(azm.ben.oq()) || upper.Contains(azm.ben.oR()))
                && !upper.Contains(azm.ben.@or()) && !upper.Contains(azm.ben.oS())
                && !upper.Contains(azm.ben.os()) && !upper.Contains(azm.ben.oT());

            // Unlike the guarded read above, this count is read without a try, so a COM failure
            // here propagates to the caller.
            if (isHeadingTask && doc.TablesOfContents != null && doc.TablesOfContents.Count > 0)
            {
                ExecuteComWithLoading(azm.ben.ot(), delegate() { RebuildDaftarIsi(doc, sel); });
                AddAiChatMessage(azm.ben.oU(), null, null);
                return;
            }
            // Fallback for every other case: insert a table of contents at the selection.
            ExecuteComWithLoading(azm.ben.ou(), delegate() { InsertDaftarIsi(doc, sel); });
            AddAiChatMessage(azm.ben.oV(), null, null);
        }

        /// <summary>
        /// HandleConvertFigureCaptionApaOnlyCommand — Konversi caption ke format APA,
        /// pada bagian terpilih atau seluruh dokumen.
        /// </summary>
        private void HandleConvertFigureCaptionApaOnlyCommand(
            Microsoft.Office.Interop.Word.Document doc,
            Microsoft.Office.Interop.Word.Selection sel,
            bool hasSelectionParagraph, string sourceSectionText, string upper)
        {
            if (doc == null) { AddAiChatMessage(azm.ben.ov(), null, null); return; }
            Application wordApp = TaskPaneAddin.WordApp;
            // With no Word application the command ends silently, without posting a chat message.
            if (wordApp == null) { return; }

            // The selection is used only when a paragraph is selected and its trimmed text is
            // longer than two characters; for example, "ab " trims to length 2 and selects the
            // whole-document path.
            bool useSelection = hasSelectionParagraph
                && !string.IsNullOrEmpty(sourceSectionText) && sourceSectionText.Trim().Length > 2;
            string scope = useSelection ? azm.ben.ow() : azm.ben.oW();

            int changed = 0;
            int skipped = 0;

            ExecuteComWithLoading(azm.ben.oX(), delegate()
            {
                // skipped is passed by reference so the conversion can report skipped captions
                // alongside the changed count it returns.
                changed = ConvertFigureCaptionApaOnly(wordApp, doc, sel, useSelection, ref skipped);
            });

            // The scope text fills the {0} placeholder, and the middle segment of the format
            // string depends on whether the selection was used.
            AddAiChatMessage(string.Format(
                azm.ben.ox()
                + (useSelection ? azm.ben.aK()
                    : azm.ben.oY())
                + azm.ben.oy(),
                scope), null, null);
        }

        /// <summary>
        /// HandleApplyHeadingStylesCommand — Terapkan style heading per tingkat dan laporkan jumlahnya.
        /// </summary>
        private void HandleApplyHeadingStylesCommand(Microsoft.Office.Interop.Word.Document doc,
            Microsoft.Office.Interop.Word.Selection sel)
        {
            if (doc == null) { AddAiChatMessage(azm.ben.ov(), null, null); return; }
            Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null) { return; }

            // The three counters are passed by reference into ApplyHeadingStyles and hold the
            // number of paragraphs styled at each heading level.
            int level1 = 0;
            int level2 = 0;
            int level3 = 0;
            ExecuteComWithLoading(azm.ben.oZ(), delegate()
            {
                ApplyHeadingStyles(wordApp, doc, ref level1, ref level2, ref level3);
            });

            // For example, 3, 5 and 2 styled paragraphs give a total of 10, formatted as {0}, with
            // the per-level counts as {1} to {3}.
            int total = level1 + level2 + level3;
            // The message suffix depends on whether a table of contents exists at the moment the
            // report is built, after the styles were applied.
            string template = azm.ben.oz()
                + (doc.TablesOfContents != null && doc.TablesOfContents.Count > 0 ? azm.ben.Pa() : azm.ben.PA());
            AddAiChatMessage(string.Format(template, total, level1, level2, level3), null, null);
        }

        /// <summary>
        /// HandleFixFigureCaptionCommand — Fix format caption Gambar/Tabel di seluruh dokumen.
        /// </summary>
        private void HandleFixFigureCaptionCommand(Microsoft.Office.Interop.Word.Document doc,
            Microsoft.Office.Interop.Word.Selection sel, string upper, string originalText)
        {
            if (doc == null || sel == null) { AddAiChatMessage(azm.ben.ov(), null, null); return; }

            // The two table markers choose the caption rule and the label together, so a command
            // for tables never mixes in the figure rule.
            bool isTable = upper.Contains(azm.ben.PB()) || upper.Contains(azm.ben.Pb());
            string captionRule = isTable ? azm.ben.Pc() : azm.ben.PC();
            string label = isTable ? azm.ben.Pd() : azm.ben.PD();

            // Cek apakah ada perintah list TOF
            bool wantsFigList = upper.Contains(azm.ben.oL()) || upper.Contains(azm.ben.ol())
                             || upper.Contains(azm.ben.oM()) || upper.Contains(azm.ben.om());

            if (wantsFigList)
            {
                int tofCount = 0;
                // A COM failure while reading the count counts as no table of figures and leads to
                // the caption fix below.
                try { tofCount = doc.TablesOfFigures.Count; } catch { }
                if (tofCount > 0)
                {
                    // Only the first table of figures is updated; the loading text is the prefix
                    // string followed by the chosen label.
                    ExecuteComWithLoading(azm.ben.PE() + label, delegate() { doc.TablesOfFigures.Item(1).Update(); });
                    AddAiChatMessage(string.Format(azm.ben.Pe(), label, tofCount), null, null);
                    return;
                }
                // No list exists, so after this notice the method continues and fixes the captions
                // instead.
                AddAiChatMessage(string.Format(azm.ben.PF(), label), null, null);
            }

            ExecuteComWithLoading(azm.ben.Pf() + label, delegate() { FixCaptions(doc, sel, label, captionRule); });
            // The format receives the label, the rule and the label in lower case as arguments
            // {0}, {1} and {2}.
            AddAiChatMessage(string.Format(azm.ben.PG(), label, captionRule, label.ToLowerInvariant()), null, null);
        }

        /// <summary>
        /// HandleExportPdfCommand — Ekspor dokumen ke PDF di folder dokumen (atau folder Dokumen pengguna).
        /// </summary>
        private void HandleExportPdfCommand(Microsoft.Office.Interop.Word.Document doc)
        {
            if (doc == null) { AddAiChatMessage(azm.ben.ok(), null, null); return; }
            try
            {
                // The folder starts from aK() and is replaced by doc.Path when that property can
                // be read.
                string folder = azm.ben.aK();
                try { folder = doc.Path; } catch { }
                string docName = doc.Name;
                string pdfPath = azm.ben.aK();
                // Word reports an empty Path for a document that has never been saved, so the PDF
                // then goes to the user's Documents folder.
                if (string.IsNullOrEmpty(folder))
                {
                    string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    string baseName = Path.GetFileNameWithoutExtension(docName);
                    // A document name with no base part falls back to the Pg() name, so the PDF
                    // file name is never just the extension.
                    if (string.IsNullOrEmpty(baseName)) baseName = azm.ben.Pg();
                    pdfPath = Path.Combine(personal, baseName + azm.ben.PH());
                }
                else
                {
                    string baseName = Path.GetFileNameWithoutExtension(docName);
                    pdfPath = Path.Combine(folder, baseName + azm.ben.PH());
                }

                Application wordApp = TaskPaneAddin.WordApp;
                // The current screen-updating state is saved here, and the finally block restores
                // it whether the export succeeds or throws.
                bool screenUpdating = true;
                try
                {
                    if (wordApp != null)
                    {
                        screenUpdating = wordApp.ScreenUpdating;
                        wordApp.ScreenUpdating = false;
                    }
                }
                catch { }

                try
                {
                    object extClass = System.Reflection.Missing.Value;
                    // The arguments export the whole document's content, optimised for print and
                    // opened after export. Document properties are left out, IRM is kept, and
                    // bookmarks are created from headings, with structure tags and bitmaps for
                    // missing fonts. The From and To values of 1 do not apply with the
                    // all-document range.
                    doc.ExportAsFixedFormat(pdfPath, WdExportFormat.wdExportFormatPDF, true,
                        WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange.wdExportAllDocument, 1, 1,
                        WdExportItem.wdExportDocumentContent, false, true,
                        WdExportCreateBookmarks.wdExportCreateHeadingBookmarks, true, true, false, ref extClass);
                }
                finally
                {
                    try { if (wordApp != null) wordApp.ScreenUpdating = screenUpdating; } catch { }
                }

                // A missing output file reports a size of 0; for example, 2,560,000 bytes is 2500
                // KB, which is above 1024 and so is shown as about 2.44 MB through PI(), while 300
                // KB goes through Ph().
                var info = new FileInfo(pdfPath);
                double sizeKb = info.Exists ? info.Length / 1024d : 0d;
                string sizeText = sizeKb > 1024d
                    ? string.Format(azm.ben.PI(), sizeKb / 1024d)
                    : string.Format(azm.ben.Ph(), sizeKb);
                AddAiChatMessage(string.Format(azm.ben.Pi(), pdfPath, sizeText), null, null);
            }
            catch (Exception ex)
            {
                // Any failure in path building or export ends here with the exception message
                // placed between two fixed strings.
                AddAiChatMessage(azm.ben.PJ() + ex.Message + azm.ben.Pj(), null, null);
            }
        }

        /// <summary>HandleAuditSitasiCommand — Audit sitasi APA in-text.</summary>
        public void HandleAuditSitasiCommand(Microsoft.Office.Interop.Word.Document doc)
        {
            if (doc == null) { AddAiChatMessage(azm.ben.ok(), null, null); return; }
            try
            {
                int docParaCount = doc.Paragraphs.Count;
                int referenceStart = -1;
                // Paragraphs are scanned from last to first, so the break keeps the heading
                // nearest the end of the document. A match means one of three exact texts or one
                // of two prefixes.
                for (int p = docParaCount; p >= 1; p--)
                {
                    try
                    {
                        // A paragraph that throws is skipped rather than ending the scan.
                        string txt = (doc.Paragraphs[p].Range.Text ?? azm.ben.aK()).Trim().ToUpperInvariant();
                        if (txt == azm.ben.gm() || txt == azm.ben.PK()
                            || txt == azm.ben.Pk() || txt.StartsWith(azm.ben.gm()) || txt.StartsWith(azm.ben.PK()))
                        { referenceStart = doc.Paragraphs[p].Range.Start; break; }
                    }
                    catch { }
                }

                string fullText = doc.Content.Text ?? azm.ben.aK();
                // The paragraph's Range.Start is used as an index into Content.Text. A heading
                // found at position 0, or no heading at all, leaves the whole text as body and
                // sets the reference section to aK().
                string bodyText = referenceStart > 0 && referenceStart < fullText.Length
                    ? fullText.Substring(0, referenceStart) : fullText;
                string refSection = referenceStart > 0 && referenceStart < fullText.Length
                    ? fullText.Substring(referenceStart) : azm.ben.aK();

                // A reference section shorter than 30 characters ends the audit with a single
                // message.
                if (string.IsNullOrEmpty(refSection) || refSection.Length < 30)
                {
                    AddAiChatMessage(azm.ben.PL(), null, null);
                    return;
                }

                // For both patterns, group 1 is read as the author and group 2 as the year.
                var parenRegex = new System.Text.RegularExpressions.Regex(azm.ben.Pl());
                var narrativeRegex = new System.Text.RegularExpressions.Regex(azm.ben.PM());
                var inTextSet = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
                var inTextDict = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

                foreach (System.Text.RegularExpressions.Match m in parenRegex.Matches(bodyText))
                {
                    string author = m.Groups[1].Value.Trim();
                    string year = m.Groups[2].Value.Trim();
                    // The set removes duplicate author-year keys, ignoring case. The dictionary
                    // keeps one key per author, the one seen last, so an author cited with two
                    // years leaves two set entries but only one dictionary entry.
                    string key = author + azm.ben.Pm() + year + azm.ben.kf();
                    if (!inTextSet.Contains(key)) { inTextSet.Add(key); inTextDict[author] = key; }
                }
                foreach (System.Text.RegularExpressions.Match m in narrativeRegex.Matches(bodyText))
                {
                    string author = m.Groups[1].Value.Trim();
                    string year = m.Groups[2].Value.Trim();
                    string key = author + azm.ben.Pm() + year + azm.ben.kf();
                    if (!inTextSet.Contains(key)) { inTextSet.Add(key); inTextDict[author] = key; }
                }

                var cited = new System.Collections.Generic.List<string>();
                var uncited = new System.Collections.Generic.List<string>();
                // Only dictionary entries are checked against the reference list, so each author
                // is checked once whatever number of years they were cited with.
                foreach (var kvp in inTextDict)
                {
                    string d = kvp.Key; string r = kvp.Value;
                    // The author text is cut at the first of three markers when that marker sits
                    // after position 0. A marker at the very start leaves the text unchanged.
                    int andPos = d.IndexOf(azm.ben.PN(), StringComparison.OrdinalIgnoreCase);
                    if (andPos > 0) d = d.Substring(0, andPos).Trim();
                    int ampPos = d.IndexOf(azm.ben.Pn(), StringComparison.OrdinalIgnoreCase);
                    if (ampPos > 0) d = d.Substring(0, ampPos).Trim();
                    int etPos = d.IndexOf(azm.ben.PO(), StringComparison.OrdinalIgnoreCase);
                    if (etPos > 0) d = d.Substring(0, etPos).Trim();
                    // The last word after splitting on spaces and commas is the name searched for;
                    // for example, "Budi Santoso" with no markers gives "Santoso".
                    var parts = d.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                    string lastName = parts.Length > 0 ? parts[parts.Length - 1] : d;
                    // The name counts as cited if it appears anywhere in the reference section,
                    // ignoring case, including inside a longer word.
                    if (refSection.IndexOf(lastName, StringComparison.OrdinalIgnoreCase) >= 0) cited.Add(r);
                    else uncited.Add(r);
                }

                var report = new System.Text.StringBuilder();
                report.AppendLine(azm.ben.Po());
                // The total counts unique author-year keys, while the cited and uncited counts
                // come from per-author entries, so the numbers need not add up.
                report.AppendLine(string.Format(azm.ben.PP(), inTextSet.Count));
                report.AppendLine(string.Format(azm.ben.Pp(), cited.Count));
                report.AppendLine(string.Format(azm.ben.PQ(), uncited.Count));
                if (uncited.Count > 0)
                {
                    report.AppendLine(azm.ben.Pq());
                    // At most 15 uncited entries are listed, numbered from 1; with 20 uncited, 15
                    // are shown and a line reports the other 5.
                    int show = System.Math.Min(uncited.Count, 15);
                    for (int i = 0; i < show; i++)
                        report.AppendLine(azm.ben.BK() + (i + 1) + azm.ben.PR() + uncited[i]);
                    if (uncited.Count > 15)
                        report.AppendLine(string.Format(azm.ben.Pr(), uncited.Count - 15));
                    report.AppendLine(azm.ben.PS());
                }
                else report.AppendLine(azm.ben.Ps());

                AddAiChatMessage(report.ToString().Trim(), null, null);
            }
            catch (Exception ex)
            {
                // Any failure during the audit is reported with the exception message after a
                // fixed prefix.
                AddAiChatMessage(azm.ben.PT() + ex.Message, null, null);
            }
        }

        /// <summary>HandleMiringkanKataAsingCommand — Miringkan kata asing/latin.</summary>
        public void HandleMiringkanKataAsingCommand(Microsoft.Office.Interop.Word.Document doc,
            Microsoft.Office.Interop.Word.Selection sel, bool hasSelection)
        {
            if (doc == null) { AddAiChatMessage(azm.ben.ok(), null, null); return; }
            Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null) { return; }

            // This scope test only chooses the wording of the message; ItalicizeForeignTerms gets
            // the raw selection flag and makes its own choice.
            string scope = hasSelection && sel != null
                && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 2
                ? azm.ben.ow() : azm.ben.oW();
            int italicCount = 0;

            ExecuteComWithLoading(azm.ben.Pt(), delegate()
            {
                italicCount = ItalicizeForeignTerms(wordApp, doc, sel, hasSelection);
            });

            AddAiChatMessage(string.Format(
                azm.ben.PU(),
                italicCount > 0 ? italicCount + azm.ben.PV() : azm.ben.Pu(),
                scope), null, null);
        }

        /// <summary>HandleAuditFormatCommand — Audit format dokumen: margin, font, nomor halaman, daftar isi.</summary>
        private void HandleAuditFormatCommand(Microsoft.Office.Interop.Word.Document doc)
        {
            if (doc == null) { AddAiChatMessage(azm.ben.ok(), null, null); return; }
            try
            {
                // The score starts at 100 and loses points per failed check; the floor below keeps
                // it at 50 or more.
                int compliance = 100;
                var findings = new System.Collections.Generic.List<string>();

                // Word margins are in points, and 28.3465 points make one centimetre (72 / 2.54),
                // so 113.4 pt becomes 4.0 cm.
                float top = doc.PageSetup.TopMargin / 28.3465f;
                float left = doc.PageSetup.LeftMargin / 28.3465f;
                float right = doc.PageSetup.RightMargin / 28.3465f;
                float bot = doc.PageSetup.BottomMargin / 28.3465f;

                // Two layouts pass within 0.25 cm: top, left, right and bottom of 4, 4, 3, 3 or of
                // 4, 3, 3, 3 centimetres.
                bool marginsOk = (Math.Abs(top - 4f) < 0.25f
                    && Math.Abs(left - 4f) < 0.25f
                    && Math.Abs(right - 3f) < 0.25f
                    && Math.Abs(bot - 3f) < 0.25f);
                bool marginsOkAlt = (Math.Abs(top - 4f) < 0.25f
                    && Math.Abs(left - 3f) < 0.25f
                    && Math.Abs(right - 3f) < 0.25f
                    && Math.Abs(bot - 3f) < 0.25f);
                // A 2.54 cm top and left margin costs 5 points; any other layout costs 10.
                bool marginsLegacy = (Math.Abs(top - 2.54f) < 0.25f
                    && Math.Abs(left - 2.54f) < 0.25f);

                // The values are passed in the order top, left, bottom, right to match the message
                // placeholders.
                if (marginsOk || marginsOkAlt)
                    findings.Add(string.Format(
                        azm.ben.Pv(),
                        top, left, bot, right));
                else if (marginsLegacy)
                {
                    findings.Add(azm.ben.PW());
                    compliance -= 5;
                }
                else
                {
                    findings.Add(string.Format(
                        azm.ben.Pw(),
                        top, left, bot, right));
                    compliance -= 10;
                }

                var fonts = new System.Collections.Generic.Dictionary<string, int>(
                    StringComparer.OrdinalIgnoreCase);
                int paraCount = doc.Paragraphs.Count;
                // Only the first 200 paragraphs are sampled, for both the font count and the
                // heading count below.
                int sampleCount = Math.Min(paraCount, 200);

                for (int i = 1; i <= sampleCount; i++)
                {
                    try
                    {
                        // Word returns an empty font name for a range with mixed fonts, so such
                        // paragraphs are not counted.
                        string fn = doc.Paragraphs[i].Range.Font.Name;
                        if (!string.IsNullOrEmpty(fn))
                        {
                            if (!fonts.ContainsKey(fn)) fonts[fn] = 0;
                            fonts[fn] = fonts[fn] + 1;
                        }
                    }
                    catch { }
                }

                // The most frequent font wins, and on a tie the one enumerated first is kept; with
                // no fonts counted, the di() name is reported.
                string topFont = azm.ben.di();
                int topCount = 0;
                foreach (var kvp in fonts)
                    if (kvp.Value > topCount) { topCount = kvp.Value; topFont = kvp.Key; }

                // One font or none costs nothing; exactly two, one of which is di(), costs 5; any
                // other mix costs 10 and lists every font name.
                if (fonts.Count <= 1)
                    findings.Add(string.Format(azm.ben.PX(), topFont));
                else if (fonts.Count == 2 && fonts.ContainsKey(azm.ben.di()))
                {
                    findings.Add(string.Format(azm.ben.Px(), topFont, fonts.Count));
                    compliance -= 5;
                }
                else
                {
                    findings.Add(string.Format(
                        azm.ben.PY(),
                        fonts.Count,
                        string.Join(azm.ben.Py(), fonts.Keys)));
                    compliance -= 10;
                }

                // --- Cek page number ---
                int pageFields = 0;
                try
                {
                    string fullText = doc.Content.Text ?? azm.ben.aK();
                    int idx = 0;
                    // Occurrences of the BK() string are counted, moving two characters past each
                    // match. The loop stops once the count passes 50, so pageFields is at most 51.
                    while ((idx = fullText.IndexOf(azm.ben.BK(), idx)) != -1)
                    {
                        pageFields++;
                        idx += 2;
                        if (pageFields > 50) break;
                    }
                }
                catch { }

                if (pageFields == 0)
                    findings.Add(azm.ben.PZ());
                else
                {
                    findings.Add(string.Format(azm.ben.Pz(), pageFields));
                    // The deduction equals the count, capped at 10; for example, 3 matches cost 3
                    // points and 51 cost 10.
                    compliance -= System.Math.Min(10, pageFields);
                }

                // --- Cek TOC dan daftar gambar/tabel ---
                int headings = 0;
                // A paragraph counts as a heading when its local style name, in lower case,
                // contains pA().
                for (int i = 1; i <= sampleCount; i++)
                {
                    try
                    {
                        var st = doc.Paragraphs[i].Style
                            as Microsoft.Office.Interop.Word.Style;
                        if (st != null && st.NameLocal != null
                            && st.NameLocal.ToLowerInvariant().Contains(azm.ben.pA()))
                            headings++;
                    }
                    catch { }
                }

                int tocCount = doc.TablesOfContents.Count;
                // A table of contents with headings costs nothing, one without headings costs 5,
                // and none at all costs 10 whatever the heading count.
                if (tocCount > 0 && headings > 0)
                    findings.Add(string.Format(azm.ben.pa(), headings));
                else if (tocCount > 0)
                {
                    findings.Add(azm.ben.pB());
                    compliance -= 5;
                }
                else
                {
                    findings.Add(azm.ben.pb());
                    compliance -= 10;
                }

                int tofCount = doc.TablesOfFigures.Count;
                int tblCount = doc.Tables.Count;
                // The table-of-figures result is reported only when the document has tables, and
                // it never changes the score.
                if (tblCount > 0)
                {
                    if (tofCount > 0)
                        findings.Add(string.Format(azm.ben.pC(), tblCount));
                    else
                        findings.Add(string.Format(azm.ben.pc(), tblCount));
                }

                string fullText2 = doc.Content.Text ?? azm.ben.aK();
                // The check searches the whole text, ignoring case, for the same two markers used
                // by the citation audit; finding neither costs 10.
                bool hasCover = fullText2.IndexOf(azm.ben.gm(), StringComparison.OrdinalIgnoreCase) >= 0
                    || fullText2.IndexOf(azm.ben.PK(), StringComparison.OrdinalIgnoreCase) >= 0;
                if (hasCover)
                    findings.Add(azm.ben.pD());
                else
                {
                    findings.Add(azm.ben.pd());
                    compliance -= 10;
                }

                // Each of the five scoring checks costs at most 10, so deductions never exceed 50
                // and the floor equals the lowest score the checks can reach.
                if (compliance < 50) compliance = 50;

                // For example, legacy margins (−5) and 3 page matches (−3) give 92, which takes
                // the pF() grade; scores of 80 to 89 take pe() and anything lower takes pE().
                string grade = compliance >= 90 ? azm.ben.pF()
                    : compliance >= 80 ? azm.ben.pe() : azm.ben.pE();

                var report = new System.Text.StringBuilder();
                report.AppendLine(azm.ben.pf());
                report.AppendLine(string.Format(azm.ben.pG(), compliance));
                report.AppendLine(string.Format(azm.ben.pg(), grade));
                report.AppendLine(azm.ben.pH());
                // Each finding is written on its own line after the ix() prefix.
                foreach (string f2 in findings) { report.AppendLine(azm.ben.ix() + f2); }
                report.AppendLine(azm.ben.ph());

                AddAiChatMessage(report.ToString().Trim(), null, null);
            }
            catch (Exception ex)
            {
                AddAiChatMessage(azm.ben.pI() + ex.Message, null, null);
            }
        }

        /// <summary>
        /// HandleFormatIndentDaftarPustakaCommand — Atur indentasi daftar pustaka.
        /// </summary>
        private void HandleFormatIndentDaftarPustakaCommand(
            Microsoft.Office.Interop.Word.Document doc,
            Microsoft.Office.Interop.Word.Selection sel, bool hasSelectionParagraph)
        {
            // A selection is required because the indent is applied through it.
            if (doc == null || sel == null) { AddAiChatMessage(azm.ben.ov(), null, null); return; }
            Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null) { return; }

            ExecuteComWithLoading(azm.ben.pi(), delegate()
            {
                // The selection flag is passed on so that ApplyDaftarPustakaIndent can decide
                // between the selected paragraphs and a wider range.
                ApplyDaftarPustakaIndent(wordApp, sel, hasSelectionParagraph);
            });

            AddAiChatMessage(azm.ben.pJ(), null, null);
        }

        /// <summary>
        /// HandleFormatTabelSpssApaCommand — Format tabel SPSS APA style.
        /// </summary>
        public void HandleFormatTabelSpssApaCommand(
            Microsoft.Office.Interop.Word.Document doc,
            Microsoft.Office.Interop.Word.Selection sel)
        {
            if (doc == null) { AddAiChatMessage(azm.ben.ov(), null, null); return; }

            Microsoft.Office.Interop.Word.Table targetTable = null;
            try
            {
                // The first table in the selection is preferred, then the first table in the
                // document. A COM failure leaves no target and produces the not-found message.
                if (sel != null && sel.Tables != null && sel.Tables.Count > 0)
                    targetTable = sel.Tables[1];
                else if (doc.Tables != null && doc.Tables.Count > 0)
                    targetTable = doc.Tables[1];
            }
            catch { }

            if (targetTable == null)
            {
                AddAiChatMessage(azm.ben.pj(), null, null);
                return;
            }

            ExecuteComWithLoading(azm.ben.pK(), delegate() { ApplyTableApaSpss(targetTable); });

            AddAiChatMessage(azm.ben.pk(), null, null);
        }

        /// <summary>
        /// HandleSetAlignJustifyCommand — Atur rata kanan-kiri (justify) untuk semua paragraf.
        /// </summary>
        private void HandleSetAlignJustifyCommand(
            Microsoft.Office.Interop.Word.Document doc,
            Microsoft.Office.Interop.Word.Selection sel, bool hasSelectionParagraph)
        {
            if (doc == null) { AddAiChatMessage(azm.ben.pL(), null, null); return; }

            int changed = 0;
            // The application comes from the document here, not from TaskPaneAddin.WordApp, so it
            // is present whenever the document is.
            Application wordApp = doc.Application;
            bool su = wordApp.ScreenUpdating;
            try
            {
                // Screen updating is switched off around the justify pass, and the finally block
                // restores the saved value even if the pass throws.
                wordApp.ScreenUpdating = false;

                string opLabel = azm.ben.pl();
                ExecuteComWithLoading(opLabel, delegate() { changed = ApplyJustifyParagraphs(doc); });
            }
            finally
            {
                wordApp.ScreenUpdating = su;
            }

            // The count returned by ApplyJustifyParagraphs chooses between the count message and
            // the nothing-changed message.
            if (changed > 0)
            {
                AddAiChatMessage(azm.ben.pM() + changed + azm.ben.pm(), null, null);
            }
            else
            {
                AddAiChatMessage(azm.ben.pN(), null, null);
            }
        }

        /// <summary>
        /// HandleCustomCaptionCommand — Daftarkan label caption khusus lalu beri caption atau perbarui daftarnya.
        /// </summary>
        private void HandleCustomCaptionCommand(
            Microsoft.Office.Interop.Word.Document doc,
            Microsoft.Office.Interop.Word.Selection sel, string upper, string originalText)
        {
            if (doc == null) { AddAiChatMessage(azm.ben.pL(), null, null); return; }

            // Three of the list markers used by the other handlers ask for an update of the custom
            // caption list.
            bool wantsList = upper.Contains(azm.ben.oL()) || upper.Contains(azm.ben.ol())
                || upper.Contains(azm.ben.oM());
            Application wordApp = doc.Application;
            // The custom label is registered before any caption work, and a failure to add it is
            // ignored.
            try { wordApp.CaptionLabels.Add(azm.ben.pn()); } catch { }

            int captionCount = 0;
            try
            {
                // The count is taken before any caption is added, so the final message reports
                // paragraphs that matched before ApplyCustomCaptions ran. A COM failure stops the
                // count but keeps what was counted so far.
                foreach (Microsoft.Office.Interop.Word.Paragraph para in doc.Paragraphs)
                {
                    string text = (para.Range.Text ?? azm.ben.aK()).Trim();
                    if (Regex.IsMatch(text, azm.ben.pO(), RegexOptions.IgnoreCase))
                        captionCount++;
                }
            }
            catch { }

            if (wantsList)
            {
                int updated = 0;
                // Both the updated and the not-updated outcome return without adding captions.
                ExecuteComWithLoading(azm.ben.po(), delegate() { updated = UpdateCustomCaptionList(doc, sel); });
                if (updated > 0)
                {
                    AddAiChatMessage(azm.ben.pP(), null, null);
                    return;
                }
                AddAiChatMessage(azm.ben.pp(), null, null);
                return;
            }

            ExecuteComWithLoading(azm.ben.pQ(), delegate() { ApplyCustomCaptions(doc, sel); });
            // The message reports the pre-change caption count collected above.
            AddAiChatMessage(azm.ben.pq() + captionCount + azm.ben.pR(), null, null);
        }
    }
}
