/*
 * Turns text and chat prompts into Word edits at the user's selection. InsertSmartFormattedText
 * splits text into lines and types each one through the shared Word.Selection, resetting and then
 * setting paragraph and font formatting before each TypeText so one line's style does not leak
 * into the next. ApplyHeadingCommand and ApplyHeaderAndPageNumberCommand lowercase a prompt, pick
 * a route from keywords and regex-parsed numbers, run the chosen helper through
 * RunWithAiLoadingVisual and report the result with AddAiChatMessage. ProcessHeadingPagePrompt
 * parses a page range from a prompt and calls back into ApplyHeadingCommand with a generated
 * prompt.
 */
using System;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
/// <summary>
/// Types smartText at the selection one line at a time, choosing a style for each line from its
/// content and its position in the text: chapter heading, front-matter title, appendix line,
/// key-value line or justified body paragraph.
/// </summary>
private void InsertSmartFormattedText(Word.Selection oSelection, string smartText, bool deleteActiveSelection)
{
    // Returns before touching the document when the selection is null, the text is empty or no
    // Word application is available.
    if (oSelection == null || string.IsNullOrEmpty(smartText)) return;
    var oApp = TaskPaneAddin.WordApp;
    if (oApp == null) return;

    // If the currently selected text is targetted, delete it first
    if (deleteActiveSelection)
    {
        try
        {
            // A failed delete is swallowed and insertion still goes ahead at the selection.
            oSelection.Delete();
        }
        catch { }
    }

    // A literal backslash followed by n (two characters) becomes a real newline, so "A\\nB" splits
    // into the two paragraphs "A" and "B", the same as text with real line breaks.
    string normalized = smartText.Replace("\\n", "\n");
    // Splitting only on '\n' leaves a trailing '\r' on CRLF lines, which Trim removes below;
    // consecutive newlines give empty entries that become blank paragraphs.
    string[] paragraphs = normalized.Split(new[] { '\n' });
    // Set once and never cleared: after the first appendix-like line, every later line that is not
    // a chapter heading or front-matter title gets appendix styling, even if it would otherwise be
    // a body or key-value line.
    bool appendixMode = false;

    for (int i = 0; i < paragraphs.Length; i++)
    {
        string persistedText = paragraphs[i];
        string trimmedText = persistedText.Trim();

        // Whitespace-only lines land here too and still produce a paragraph, so the vertical
        // spacing of the source text is kept.
        if (string.IsNullOrEmpty(trimmedText))
        {
            // Empty line: insert clean blank paragraph with zero space configurations
            try
            {
                // Reset first so the indent or alignment of the previous line does not carry into
                // the blank paragraph.
                oSelection.ParagraphFormat.Reset();
                oSelection.ParagraphFormat.SpaceBefore = 0;
                oSelection.ParagraphFormat.SpaceAfter = 3f;
                oSelection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                oSelection.TypeParagraph();
            }
            catch { }
            continue;
        }

        // A line that cleaning reduces to nothing is dropped with no paragraph, unlike a blank
        // source line.
        string cleanText = CleanUnformattedText(trimmedText);

        if (string.IsNullOrEmpty(cleanText)) continue;

        // Invariant lowercase so the keyword prefix checks below ignore case without depending on
        // culture.
        string lower = cleanText.ToLowerInvariant();

        // Detection of Chapter Titles or Main Headings (e.g. BAB I, BAB II, PENDAHULUAN)
        bool isChapterHeading = (i < 8) && (lower.StartsWith("bab ") || lower.StartsWith("bab i") || lower.StartsWith("bab ii") || lower.StartsWith("bab iii") || lower.StartsWith("bab iv") || lower.StartsWith("bab v") || lower.StartsWith("pendahuluan") || lower.StartsWith("tinjauan pustaka") || lower.StartsWith("metodologi") || lower.StartsWith("pembahasan") || lower == "kesimpulan" || lower == "penutup" || (cleanText == cleanText.ToUpperInvariant() && cleanText.Length > 4 && !cleanText.Contains(" ") && i < 4));

        // Heading detection only applies to the first eight lines (index below 8). The all-caps
        // single-word rule also needs index below 4 and more than four characters: "PENUTUP" at
        // index 2 qualifies, but the same word at index 5 does not. Lines matching a chapter
        // keyword after index 7 fall through to the other branches.
        if (isChapterHeading)
        {
            try
            {
                oSelection.ParagraphFormat.Reset();
                oSelection.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                oSelection.Font.Name = "Times New Roman";
                oSelection.Font.Bold = 1;
                oSelection.Font.Italic = 0;
                // Chapter headings are centred, bold, 12.5 pt Times New Roman with single spacing
                // and no left indent.
                oSelection.Font.Size = 12.5f;
                oSelection.ParagraphFormat.SpaceBefore = 0;
                oSelection.ParagraphFormat.SpaceAfter = 2f;
                oSelection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                oSelection.ParagraphFormat.LeftIndent = 0;

                // TypeText uses the formatting just set on the selection; TypeParagraph then ends
                // the paragraph so the next line gets its own formatting.
                oSelection.TypeText(cleanText);
                oSelection.TypeParagraph();
            }
            catch { }
        }
        // Detection of front-matter titles (e.g. DAFTAR PUSTAKA, DAFTAR ISI, ABSTRAK)
        else if (lower.StartsWith("daftar pustaka") || lower.StartsWith("daftar isi") || lower.StartsWith("abstrak") || lower.StartsWith("kata pengantar"))
        {
            // This check runs after the chapter test, so a line matching both is styled as a
            // chapter heading. These prefixes match at any line position, not only near the top.
            try
            {
                oSelection.ParagraphFormat.Reset();
                oSelection.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                oSelection.Font.Name = "Times New Roman";
                oSelection.Font.Bold = 0;
                oSelection.Font.Italic = 0;
                // Front-matter titles are centred but not bold, at 11 pt with 12 pt of space
                // after.
                oSelection.Font.Size = 11.0f;
                oSelection.ParagraphFormat.SpaceBefore = 0;
                oSelection.ParagraphFormat.SpaceAfter = 12f;
                oSelection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                oSelection.ParagraphFormat.LeftIndent = 0;

                oSelection.TypeText(cleanText);
                oSelection.TypeParagraph();
            }
            catch { }
        }
        else
        {
            // Only the last nine lines can be appendix lines (with 20 lines, indices 11 to 19).
            // The numbered pattern matches lines such as "2.1 Data"; IgnoreCase makes [A-Z] accept
            // a lowercase first letter too.
            bool isAppendixLine = i > paragraphs.Length - 10 && (System.Text.RegularExpressions.Regex.IsMatch(cleanText, @"^\d+(\.\d+)*\s+[A-Z]", System.Text.RegularExpressions.RegexOptions.IgnoreCase) || lower.Contains("lampiran") || lower.Contains("keputusan") || lower.Contains("koding"));
            bool isBlockKeyword = lower.StartsWith("program") || lower.StartsWith("if ") || lower.StartsWith("else") || lower.StartsWith("do while") || lower.StartsWith("do ") || lower.StartsWith("enddo") || lower.StartsWith("procedure") || lower.StartsWith("return") || lower.StartsWith("\"/");

            // Code-like keywords only switch to appendix mode within the last seven lines (with 20
            // lines, indices 13 to 19).
            if (isAppendixLine || (i > paragraphs.Length - 8 && isBlockKeyword))
            {
                appendixMode = true;
            }

            if (appendixMode)
            {
                // Appendix line styling (indented)
                try
                {
                    oSelection.ParagraphFormat.Reset();
                    // The 10 cm left indent pushes appendix lines far toward the right side of the
                    // text area.
                    oSelection.ParagraphFormat.LeftIndent = oApp.CentimetersToPoints(10f);
                    oSelection.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                    oSelection.ParagraphFormat.SpaceBefore = 0;
                    oSelection.ParagraphFormat.SpaceAfter = 2f;
                    oSelection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                    oSelection.Font.Name = "Times New Roman";

                    // Highlight key appendix titles
                    bool isAppendixTitle = (cleanText.StartsWith("Lampiran") && cleanText.EndsWith("Ijin Terbit")) || cleanText.Contains("Informed Consent") || cleanText.Contains("Keputusan Kepala") || cleanText.Contains("Budi Contoh") || cleanText.Contains("Yayasan") || cleanText.Contains("Yayasan Contoh") || cleanText.Contains("Field Trainer") || cleanText.Contains("Supervisor E-commerce") || cleanText.Contains("Surat Keterangan") || cleanText.Contains("Surat Izin Penelitian");

                    // Lines matching a fixed list of title phrases get bold single underline and
                    // 36 pt of space before, which separates each appendix block from the one
                    // above it.
                    if (isAppendixTitle)
                    {
                        oSelection.Font.Bold = 1;
                        oSelection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                        // Add larger paragraph margin/separation for main appendix titles
                        oSelection.ParagraphFormat.SpaceBefore = 36f;
                    }
                    else
                    {
                        // ParagraphFormat.Reset leaves character formatting alone, so bold and
                        // underline left over from a previous title must be turned off here.
                        oSelection.Font.Bold = 0;
                        oSelection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
                    }

                    // Applied after the bold and underline choice, so title and non-title appendix
                    // lines share the same 11.5 pt size.
                    oSelection.Font.Size = 11.5f;
                    oSelection.TypeText(cleanText);
                    oSelection.TypeParagraph();
                }
                catch { }
            }
            else
            {
                // Key-value lines get a bold key and tab-aligned value
                var kvMatch = System.Text.RegularExpressions.Regex.Match(cleanText, @"^([a-zA-Z0-9\.\s\-]+?)\s*(?::|=|&gt;|-&gt;)\s*(.+)$");
                // The key may contain letters, digits, dots, spaces and hyphens, and is matched
                // lazily up to the first separator: "Judul = Analisis Data" gives key "Judul" and
                // value "Analisis Data". Keys of 35 characters or more, and lines starting with
                // "if " or "do ", stay body text, so code-like lines are not split.
                if (kvMatch.Success && kvMatch.Groups[1].Value.Length < 35 && !lower.StartsWith("if ") && !lower.StartsWith("do "))
                {
                    string key = kvMatch.Groups[1].Value.Trim();
                    string val = kvMatch.Groups[2].Value.Trim();

                    try
                    {
                        oSelection.ParagraphFormat.Reset();
                        oSelection.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                        // A 0.75 cm indent sets key-value lines slightly in from the body
                        // paragraphs.
                        oSelection.ParagraphFormat.LeftIndent = oApp.CentimetersToPoints(0.75f);

                        // Create clean tab alignment for key-value pairs
                        try
                        {
                            // Existing stops are cleared so only these two remain. The tab typed
                            // after the key moves to 4.5 cm, or to 4.8 cm when the key already
                            // reaches past 4.5 cm, which lines up the colons. If setting tabs
                            // fails, the line is still typed.
                            oSelection.ParagraphFormat.TabStops.ClearAll();
                            oSelection.ParagraphFormat.TabStops.Add(oApp.CentimetersToPoints(4.5f), Word.WdTabAlignment.wdAlignTabLeft, Word.WdTabLeader.wdTabLeaderSpaces);
                            oSelection.ParagraphFormat.TabStops.Add(oApp.CentimetersToPoints(4.8f), Word.WdTabAlignment.wdAlignTabLeft, Word.WdTabLeader.wdTabLeaderSpaces);
                        }
                        catch { }

                        oSelection.ParagraphFormat.SpaceBefore = 0;
                        oSelection.ParagraphFormat.SpaceAfter = 2f;
                        oSelection.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;

                        oSelection.Font.Name = "Times New Roman";
                        oSelection.Font.Italic = 0;
                        oSelection.Font.Size = 12.0f;

                        // Bold covers only the key; it is switched off before the tab, colon and
                        // value are typed.
                        oSelection.Font.Bold = 1;
                        oSelection.TypeText(key);

                        oSelection.Font.Bold = 0;
                        oSelection.TypeText("\t: " + val);
                        oSelection.TypeParagraph();
                    }
                    catch { }
                }
                else
                {
                    // Standard Thesis Body Paragraph (Justified, TNR 12pt, 1.15 LS)
                    try
                    {
                        // Body paragraphs are justified 12 pt Times New Roman with 1.15 line
                        // spacing (converted by LinesToPoints), no indent and 6 pt after.
                        oSelection.ParagraphFormat.Reset();
                        oSelection.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphJustify;
                        oSelection.ParagraphFormat.LeftIndent = 0;
                        oSelection.ParagraphFormat.SpaceBefore = 0;
                        oSelection.ParagraphFormat.SpaceAfter = 6f;
                        oSelection.ParagraphFormat.LineSpacing = oApp.LinesToPoints(1.15f);

                        oSelection.Font.Name = "Times New Roman";
                        oSelection.Font.Bold = 0;
                        oSelection.Font.Italic = 0;
                        oSelection.Font.Size = 12.0f;
                        oSelection.TypeText(cleanText);
                        oSelection.TypeParagraph();
                    }
                    catch { }
                }
            }
        }
    }

    // Restore final paragraph format back to default
    try
    {
        // After the last line, paragraph layout, bold and underline go back to plain, so text
        // typed after the insertion does not keep the last line's appendix indent or title
        // styling.
        oSelection.ParagraphFormat.Reset();
        oSelection.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
        oSelection.ParagraphFormat.LeftIndent = 0;
        oSelection.Font.Bold = 0;
        oSelection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
    }
    catch { }
}

/// <summary>
/// Routes a heading prompt. A chapter prompt without a number goes to the chapter formatter. A
/// subsection prompt with selected text goes to the subsection formatter. Otherwise a heading is
/// inserted on the requested page, or on the cursor's page, after a bounds check against the
/// document's page count.
/// </summary>
private void ApplyHeadingCommand(Word.Document oDoc, Word.Selection oSelection, bool deleteActiveSelection, string prompt)
{
    var oApp = TaskPaneAddin.WordApp;
    if (oDoc == null || oApp == null) return;

    string p = (prompt ?? "").ToLowerInvariant();
    // These keyword sets overlap: "subsection" contains "section", "subchapter" contains "chapter"
    // and "subbab" contains "bab". A prompt with "subbab" therefore sets both flags, and without a
    // number it takes the chapter path because that path is tested first.
    bool isChapter = p.Contains("chapter") || p.Contains("heading") || p.Contains("bab") || p.Contains("pendahuluan");
    bool isSubsection = p.Contains("section") || p.Contains("subsection") || p.Contains("subchapter") || p.Contains("subbab");

    // Parse requested page number (0 when not given)
    int requestedPage = 0;
    // First looks for a number before the keyword, e.g. "2 bab" gives 2. If TryParse fails,
    // requestedPage is set to 0.
    var matchNum = System.Text.RegularExpressions.Regex.Match(p, @"(\d+)\s*(?:sections?|subsections?|chapters?|headings?|subchapters?|subbab|bab)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    if (matchNum.Success)
    {
        int.TryParse(matchNum.Groups[1].Value, out requestedPage);
    }
    else
    {
        // Otherwise looks for the keyword followed by a number or a marker word: "bab 3" gives 3.
        // When "ke-", "setelah" or "after" is captured, TryParse fails and requestedPage stays 0.
        var matchNum2 = System.Text.RegularExpressions.Regex.Match(p, @"(?:sections?|subsections?|chapters?|headings?|subchapters?|subbab|bab)\s*(\d+|ke-|setelah|after)\s*(\d+|ke-|setelah|after)?", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        if (matchNum2.Success)
        {
            string numStr = !string.IsNullOrEmpty(matchNum2.Groups[1].Value) ? matchNum2.Groups[1].Value : matchNum2.Groups[2].Value;
            int.TryParse(numStr, out requestedPage);
        }
    }

    // Count pages in the document
    int totalPages = 1;
    try
    {
        // Word's page statistic is tried first; if it throws, the selection's page count is used,
        // and 1 if that also fails.
        totalPages = (int)oDoc.ComputeStatistics(Word.WdStatistic.wdStatisticPages, Type.Missing);
    }
    catch
    {
        try { totalPages = (int)oSelection.get_Information(Word.WdInformation.wdNumberOfPagesInDocument); } catch { totalPages = 1; }
    }

    int currentCursorPage = 1;
    try
    {
        // Page number at the active end of the selection; defaults to 1 if it cannot be read.
        currentCursorPage = (int)oSelection.get_Information(Word.WdInformation.wdActiveEndPageNumber);
    }
    catch { currentCursorPage = 1; }

    // Only a chapter prompt with no parsed number reaches the chapter formatter; "bab 3" goes on
    // to the page-based path below.
    if (isChapter && requestedPage == 0)
    {
        string thinkingBabText = deleteActiveSelection ? "Menyesuaikan heading BAB..." : "Membuat BAB baru...";
        Action action = () => SmartHeadingFormatter.ApplyChapterFormat(oSelection);
        RunWithAiLoadingVisual(thinkingBabText, action);
        AddAiChatMessage(deleteActiveSelection ? "BAB berhasil diformat sesuai gaya akademik berlapis." : "BAB berhasil dibuat dan diformat otomatis.", null, null);
        return;
    }

    // The subsection formatter needs a selection holding more than two non-blank characters and is
    // given a fixed placeholder heading text.
    if (isSubsection && oSelection != null && !string.IsNullOrEmpty(oSelection.Text) && oSelection.Text.Trim().Length > 2)
    {
        string thinkingSubText = deleteActiveSelection ? "Menyesuaikan heading Subbab..." : "Membuat Subbab baru...";
        Action action = () => SmartHeadingFormatter.ApplySubsectionFormat(oSelection, "3.1 [Judul Subbab]");
        RunWithAiLoadingVisual(thinkingSubText, action);
        AddAiChatMessage(deleteActiveSelection ? "Heading Subbab berhasil diformat sesuai gaya akademik berlapis." : "Heading Subbab berhasil dibuat.", null, null);
        return;
    }

    // With no number in the prompt, the page under the cursor is used; values below 1 are clamped
    // to 1.
    int targetPage = requestedPage > 0 ? requestedPage : currentCursorPage;
    if (targetPage < 1)
    {
        targetPage = 1;
    }

    // A page beyond the document, such as "bab 5" in a three-page document, only reports the page
    // count and changes nothing.
    if (targetPage > totalPages)
    {
        AddAiChatMessage(string.Format("Dokumen hanya memiliki {0} halaman.", totalPages), null, null);
        return;
    }

    // A one-page document uses its own insertion helper, whatever page was requested.
    if (totalPages == 1)
    {
        string singlePageText = deleteActiveSelection ? "Menyesuaikan heading di dokumen satu halaman..." : "Membuat heading di dokumen satu halaman...";
        Action action = () => InsertHeadingOnSinglePage(oSelection, deleteActiveSelection);
        RunWithAiLoadingVisual(singlePageText, action);
        AddAiChatMessage(deleteActiveSelection ? string.Format("Heading di halaman {0} berhasil disesuaikan.", targetPage) : string.Format("Heading di halaman {0} berhasil dibuat.", targetPage), null, null);
        return;
    }

    RunWithAiLoadingVisual(deleteActiveSelection ? "Menyesuaikan heading di halaman " + targetPage : "Membuat heading di halaman " + targetPage, () => InsertHeadingAtPage(oDoc, oSelection, targetPage, deleteActiveSelection));
    // The confirmation wording differs by whether the page came from the prompt or from the
    // cursor.
    string targetVar = (requestedPage > 0) ? string.Format("di halaman {0}", targetPage) : string.Format("di halaman kursor ({0})", targetPage);
    AddAiChatMessage(deleteActiveSelection ? string.Format("Heading berhasil disesuaikan {0}.", targetVar) : string.Format("Heading berhasil dibuat {0}.", targetVar), null, null);
}

/// <summary>
/// Reads phrases such as "halaman 2 sampai 5 hide" and uses only the first number of the range. It
/// builds "heading bab 2 (baru)", whose number ApplyHeadingCommand reads back through its
/// keyword-then-number pattern and uses as the target page.
/// </summary>
private void ProcessHeadingPagePrompt(Word.Document oDoc, Word.Selection oSelection, string prompt)
{
    string p = (prompt ?? "").ToLowerInvariant();
    var matchHide = System.Text.RegularExpressions.Regex.Match(p, @"halaman\s+(\d+)\s*(?:ke-|setelah|sesudah|to|sampai|through|-)\s*(\d+)\s+(?:disembunyikan|hilangkan|hide)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    var matchUnhide = System.Text.RegularExpressions.Regex.Match(p, @"halaman\s+(\d+)\s*(?:ke-|setelah|sesudah|to|sampai|through|-)\s*(\d+)\s+(?:dimunculkan|tampilkan|unhide)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

    int pageToHide = 0;
    int pageToUnhide = 0;

    if (matchHide.Success)
    {
        int.TryParse(matchHide.Groups[1].Value, out pageToHide);
    }
    if (matchUnhide.Success)
    {
        int.TryParse(matchUnhide.Groups[1].Value, out pageToUnhide);
    }

    // Unhide runs before hide, and both can run for one prompt; unhide passes true so the
    // selection is adjusted rather than a new heading created.
    if (pageToUnhide > 0)
    {
        ApplyHeadingCommand(oDoc, oSelection, true, "heading bab " + pageToUnhide + " (format ulang)");
    }

    if (pageToHide > 0)
    {
        ApplyHeadingCommand(oDoc, oSelection, false, "heading bab " + pageToHide + " (baru)");
    }
}

/// <summary>
/// Maps a header or page-number prompt to one action, in priority order: remove, repair, standard
/// layout, headers from a start page, headers only, page numbers only, then headers and numbers
/// together.
/// </summary>
private void ApplyHeaderAndPageNumberCommand(Word.Document oDoc, Word.Selection oSelection, string prompt)
{
    var oApp = TaskPaneAddin.WordApp;
    if (oDoc == null || oApp == null) return;

    // Replacements run in order on substrings, so "header" becomes "kop halaman" before the later
    // rules look for "kop halaman" forms: "right header" becomes "right kop halaman", then "kop
    // halaman kanan". "top" and "bottom" are also replaced inside longer words.
    string p = (prompt ?? "").ToLowerInvariant().Trim()
        .Replace("header", "kop halaman")
        .Replace("kop kanan", "kop halaman kanan")
        .Replace("kop halaman sebelah kanan", "kop halaman kanan")
        .Replace("right kop halaman", "kop halaman kanan")
        .Replace("kop halaman right", "kop halaman kanan")
        .Replace("kop kiri", "kop halaman kiri")
        .Replace("left kop halaman", "kop halaman kiri")
        .Replace("kop tengah", "kop halaman tengah")
        .Replace("center kop halaman", "kop halaman tengah")
        .Replace("centre kop halaman", "kop halaman tengah")
        .Replace("top", "atas")
        .Replace("bottom", "bawah");

    bool addPageNumber = p.Contains("page number") || p.Contains("nomor halaman") || p.Contains("nomor:");
    bool addHeader = p.Contains("kop halaman") || p.Contains("kop kertas") || p.Contains("kop surat");
    bool repairCmd = p.Contains("perbaiki") || p.Contains("rapikan");
    // Remove wins over every other route unless the prompt also asks to move or replace, which is
    // handled below as a layout change.
    bool removeCmd = p.Contains("hapus") || p.Contains("buang") || p.Contains("delete") || p.Contains("bersihkan");

    if (removeCmd && !p.Contains("pindah") && !p.Contains("ganti"))
    {
        string busyTextClear = "Menghapus header ke awal skripsi secara aman...";
        Action actionClear = () => RemoveIncorrectHeaders(oDoc);
        RunWithAiLoadingVisual(busyTextClear, actionClear);
        AddAiChatMessage("Header secara fisik telah dihapus dari awal skripsi!", null, null);
        return;
    }

    // Repair applies only when no top or bottom position is named; a positioned repair prompt
    // falls through to the layout rules.
    if (repairCmd && !p.Contains("atas") && !p.Contains("bawah"))
    {
        string busyTextRepair = "Merapikan kop dan nomor halaman...";
        Action actionRepair = () => RepairHeadersAndPageNumbers(oDoc);
        RunWithAiLoadingVisual(busyTextRepair, actionRepair);
        AddAiChatMessage("Kop dan nomor halaman berhasil dirapikan.", null, null);
        return;
    }

    bool applyStandardLayout =
        p.Contains("format standar") || p.Contains("standar skripsi") || p.Contains("format akademik") || p.Contains("standar kampus")
        || ((p.Contains("kop") || p.Contains("judul") || p.Contains("teks")) && p.Contains("atas") && (p.Contains("nomor") || p.Contains("angka") || p.Contains("page") || p.Contains("paging") || p.Contains("penomoran")) && p.Contains("bawah"))
        || (p.Contains("atas") && (p.Contains("kop halaman tengah") || p.Contains("nomor halaman tengah")) && p.Contains("bawah") && (p.Contains("kop halaman kanan") || p.Contains("nomor halaman kanan")))
        || ((p.Contains("pindah") || p.Contains("ganti")) && (p.Contains("posisi") || p.Contains("bersihkan") || p.Contains("letak") || p.Contains("tempat")) && (p.Contains("atas") || p.Contains("bawah") || p.Contains("kaki")));

    // Standard layout is chosen for explicit standard-format phrases, for a header on top with
    // numbering at the bottom, for a centred top with a right-aligned bottom, or for a move or
    // replace request that names a position.
    if (applyStandardLayout)
    {
        string busyTextStandard = "Menerapkan tata letak kop dan nomor halaman standar skripsi...";
        Action actionStandard = () => ApplyStandardThesisHeaderLayout(oDoc);
        RunWithAiLoadingVisual(busyTextStandard, actionStandard);
        AddAiChatMessage("Kop dan nomor halaman berhasil disesuaikan dengan standar skripsi.", null, null);
        return;
    }

    // A bottom position counts only when "atas" is absent, so a prompt naming both places the item
    // at the top.
    bool isBottom = (p.Contains("bawah") || p.Contains("footer") || p.Contains("kaki halaman")) && !p.Contains("atas");

    WdPageNumberAlignment pageAlign = WdPageNumberAlignment.wdAlignPageNumberRight;
    string alignName = "kanan";

    // An explicit side wins. Otherwise page-number prompts default to left, top headers to centre,
    // and bottom headers with no side stay right.
    if (p.Contains("kop halaman kiri") || p.Contains("nomor halaman kiri"))
    {
        pageAlign = WdPageNumberAlignment.wdAlignPageNumberLeft;
        alignName = "kiri";
    }
    else if (p.Contains("kop halaman tengah") || p.Contains("nomor halaman tengah"))
    {
        pageAlign = WdPageNumberAlignment.wdAlignPageNumberCenter;
        alignName = "tengah";
    }
    else if (p.Contains("kop halaman kanan") || p.Contains("nomor halaman kanan"))
    {
        pageAlign = WdPageNumberAlignment.wdAlignPageNumberRight;
        alignName = "kanan";
    }
    else if (addPageNumber)
    {
        pageAlign = WdPageNumberAlignment.wdAlignPageNumberLeft;
        alignName = "kiri";
    }
    else if (!isBottom)
    {
        pageAlign = WdPageNumberAlignment.wdAlignPageNumberCenter;
        alignName = "tengah";
    }

    string positionName = isBottom ? "bawah" : "atas";
    // Header distance is 1.75 cm, converted to points by Word, and is passed to each
    // header-inserting helper below.
    float headerDistancePt = oApp.CentimetersToPoints(1.75f);
    // The alignment is turned into a header/footer index once and shared by all insertion helpers
    // below.
    int headerFooterIndex = ResolveHeaderFooterIndex(pageAlign);

    // Matches "mulai dari halaman ke-3" as 3 and "mulai 5" as 5; with no match, startPageNum stays
    // 0.
    var mStartPage = System.Text.RegularExpressions.Regex.Match(p, @"mulai\s+(?:dari\s+)?(?:halaman\s+)?(?:ke-|ke\s)?\s*(\d+)");
    int startPageNum = 0;
    if (mStartPage.Success)
    {
        int.TryParse(mStartPage.Groups[1].Value, out startPageNum);
    }

    // The start-page route is taken only when the prompt names neither a header nor a page number;
    // if the statistic fails, pageCount stays 1.
    if (startPageNum > 0 && !addPageNumber && !addHeader)
    {
        int pageCount = 1;
        try
        {
            pageCount = (int)oDoc.ComputeStatistics(Word.WdStatistic.wdStatisticPages, Type.Missing);
        }
        catch { }

        if (startPageNum > pageCount)
        {
            AddAiChatMessage(string.Format("Dokumen hanya memiliki {0} halaman.", pageCount), null, null);
            return;
        }

        RunWithAiLoadingVisual(string.Format("Memasang kop halaman mulai halaman {0} ({1} {2})...", startPageNum, positionName, alignName), () => ApplyHeadersFromPage(oDoc, startPageNum, pageCount, headerDistancePt, headerFooterIndex, isBottom));
        AddAiChatMessage(string.Format("Kop halaman {1} {2} berhasil dipasang mulai halaman {0}.", startPageNum, positionName, alignName), null, null);
        return;
    }

    if (addHeader && !addPageNumber)
    {
        int insertedHeaders = 0;
        // insertedHeaders is assigned inside the lambda; the check below reads whatever value it
        // holds once RunWithAiLoadingVisual returns.
        RunWithAiLoadingVisual("Memasang kop halaman...", () => insertedHeaders = InsertAcademicHeaders(oDoc, headerDistancePt, headerFooterIndex, isBottom));
        if (insertedHeaders > 0)
        {
            AddAiChatMessage(string.Format("Kop halaman {0} {1} berhasil dipasang otomatis.", positionName, alignName), null, null);
            return;
        }
        AddAiChatMessage("Tidak ada kop halaman yang dipasang.", null, null);
        return;
    }

    if (addPageNumber && !addHeader)
    {
        // Word sections are 1-based, and the Count guard makes sure Sections[2] exists. A
        // landscape first section followed by a portrait one is normalised before numbering.
        if (oDoc.Sections.Count >= 2 && oDoc.Sections[1].PageSetup.Orientation == WdOrientation.wdOrientLandscape && oDoc.Sections[2].PageSetup.Orientation == WdOrientation.wdOrientPortrait)
        {
            string busyTextOrientation = "Menyesuaikan orientasi halaman awal...";
            Action actionOrientation = () => NormalizeLandscapeFirstSection(oDoc);
            RunWithAiLoadingVisual(busyTextOrientation, actionOrientation);
        }

        int insertedPageNumbers = 0;
        RunWithAiLoadingVisual("Memasang nomor halaman...", () => insertedPageNumbers = InsertAcademicPageNumbers(oDoc, headerFooterIndex, isBottom, startPageNum));
        if (insertedPageNumbers > 0)
        {
            AddAiChatMessage(string.Format("Nomor halaman {0} {1} berhasil dipasang otomatis.", positionName, alignName), null, null);
            return;
        }
        AddAiChatMessage("Tidak ada nomor halaman yang dipasang.", null, null);
        return;
    }

    // Reached when both header and page-number keywords are present, or neither is; both are then
    // applied with the same position and start page.
    RunWithAiLoadingVisual(string.Format("Memasang kop dan nomor halaman {0} {1}...", positionName, alignName), () => EnforceAcademicHeadersAndPageNumbers(oDoc, headerDistancePt, headerFooterIndex, isBottom, startPageNum));
    AddAiChatMessage(string.Format("Kop dan nomor halaman {0} {1} berhasil dipasang otomatis.", positionName, alignName), null, null);
}
    }
}
