/*
 * Prepares and reshapes the active Word document for the task pane: it tidies a document started
 * from a blank template, writes a cover-page layout, and switches A4 page orientation for a
 * selection, a single page or the whole document. Every method talks to Word only through the
 * `WordApp` automation object and the `Document` and `Selection` it is given. Each method wraps
 * its Word calls in try/catch blocks that swallow errors, so a rejected step is skipped silently
 * and nothing is thrown to the caller. All three orientation routines set the orientation flag and
 * the page size together, using 21.0 × 29.7 cm for portrait and 29.7 × 21.0 cm for landscape. The
 * page-based routine returns the page count it measured, or 0 on failure.
 */
using System.Windows.Controls;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        #region UI Event Handlers for Templates

        /// <summary>
        /// Menangani logika cerdas saat dokumen dimulai dari template blank.
        /// Langkah: 1) Bersihkan placeholder dan paragraf kosong di akhir, 2) Kosongkan header/footer halaman pertama.
        /// </summary>
        private void HandleBlankDocumentInit()
        {
            // The outer catch ends the whole routine quietly if `ActiveDocument` or `Selection`
            // cannot be read, for example when no document is open.
            try
            {
                // Both objects are read once here, and every later step works on this same
                // document and selection.
                Document doc = WordApp.ActiveDocument;
                Selection sel = WordApp.Selection;

                // ── Langkah 1: Ganti semua teks placeholder yang dikenal ──
                int totalReplaced = 0;

                // Each replacement has its own try block, so a failure in the first search still
                // lets the second search and the later steps run.
                try
                {
                    // `doc.Content.Find` searches the whole main text story, not just the
                    // selection.
                    Find find2 = doc.Content.Find;
                    find2.ClearFormatting();
                    find2.Replacement.ClearFormatting();
                    find2.Text = AppConfig.LangMetinAtuan1;
                    // In Word's replace syntax, `^p` is a paragraph mark, so each placeholder
                    // becomes an empty paragraph that the trailing-paragraph loop below can then
                    // remove.
                    find2.Replacement.Text = "^p";
                    object r4 = WdReplace.wdReplaceAll;
                    // With `wdReplaceAll`, the first call replaces every match and returns true.
                    // The next call finds nothing and returns false, so the loop normally runs its
                    // body once.
                    while (find2.Execute(Replace: ref r4)) { totalReplaced++; }
                }
                catch { }

                // This second search repeats the same replace-all pattern for the other configured
                // placeholder text.
                try
                {
                    Find find3 = doc.Content.Find;
                    find3.ClearFormatting();
                    find3.Replacement.ClearFormatting();
                    find3.Text = AppConfig.LangMetinAtuan2;
                    find3.Replacement.Text = "^p";
                    object r5 = WdReplace.wdReplaceAll;
                    while (find3.Execute(Replace: ref r5)) { totalReplaced++; }
                }
                catch { }

                // Bersihkan paragraf kosong yang tersisa di akhir
                try
                {
                    // The loop stops at one paragraph because a Word document always keeps its
                    // final paragraph mark.
                    while (doc.Paragraphs.Count > 1)
                    {
                        // Word collections are 1-based, so index `Count` is the last paragraph.
                        Paragraph lastPara = doc.Paragraphs[doc.Paragraphs.Count];
                        // A null `Text` is treated as empty. The trailing `\r` (the paragraph
                        // mark) is trimmed so an empty paragraph yields "".
                        string paraText = (lastPara.Range.Text ?? "").TrimEnd('\r');
                        
                        // The bracket characters are stripped before the emptiness test.
                        paraText = paraText.Replace("[", "").Replace("]", "").Replace("[", "").Replace("]", "").Replace("【", "");
                        
                        // Both tests must pass, and `Characters.Count <= 1` means the range holds
                        // only its paragraph mark. A paragraph with any visible character,
                        // brackets included, therefore stops the loop.
                        if (string.IsNullOrEmpty(paraText) && lastPara.Range.Characters.Count <= 1)
                        {
                            // After a deletion, `Paragraphs.Count` is read again on the next pass,
                            // so trailing empty paragraphs are peeled off one at a time from the
                            // end.
                            lastPara.Range.Delete();
                            totalReplaced++;
                        }
                        else break;
                    }
                }
                catch { }

                // ── Langkah 2: Kosongkan header dan footer halaman pertama di section pertama ──
                try
                {
                    // The section is taken from the current selection, which is assumed to sit in
                    // the first section when a new document is initialised.
                    Section sec1 = sel.Sections[1];
                    // COM Booleans use -1 for true, so this switches on a separate first-page
                    // header and footer for the section.
                    sec1.PageSetup.DifferentFirstPageHeaderFooter = -1;
                    
                    // Kosongkan footer halaman pertama
                    try
                    {
                        // Unlinking from the previous section comes first, so clearing the text
                        // cannot change a linked header or footer in another section.
                        sec1.Footers[WdHeaderFooterIndex.wdHeaderFooterFirstPage]
                            .LinkToPrevious = false;
                        sec1.Footers[WdHeaderFooterIndex.wdHeaderFooterFirstPage]
                            .Range.Text = "";
                    }
                    catch { }

                    try
                    {
                        // The first-page header goes through the same unlink-then-clear sequence
                        // in its own try block, so a footer failure does not skip it.
                        sec1.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage]
                            .LinkToPrevious = false;
                        sec1.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage]
                            .Range.Text = "";
                    }
                    catch { }
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Mengisi Cover Page Template dari data input user.
        /// </summary>
        private void FillCoverTemplate(Document doc, Selection sel, TemplateFormInput input, bool isSelection = false)
        {
            // Any Word error aborts the rest of the cover layout silently, which can leave the
            // cover only partly built.
            try
            {
                // Bersihkan baris baru dari pemilihan atau dokumen
                int totalCleaned = 0;
                // Paragraph marks are removed only from the selection when `isSelection` is true
                // and a selection exists; otherwise they are removed from the whole main text.
                Range targetRange = isSelection && sel != null ? sel.Range : doc.Content;

                try
                {
                    Find findClean = targetRange.Find;
                    findClean.ClearFormatting();
                    findClean.Replacement.ClearFormatting();
                    // Replacing every `^p` with an empty string joins all paragraphs in the target
                    // range into one.
                    findClean.Text = "^p"; // Temukan baris baru
                    findClean.Replacement.Text = "";
                    object replaceAll1 = WdReplace.wdReplaceAll;
                    // A single replace-all call is enough here, and its result only bumps a local
                    // counter.
                    if (findClean.Execute(Replace: ref replaceAll1)) { totalCleaned++; }
                }
                catch { }

                // Reset default format untuk ketikan baru
                targetRange = sel != null ? sel.Range : doc.Content;
                // When a selection exists, the layout is written over it; without one, the range
                // is collapsed to the end of the document content.
                if (sel == null)
                {
                    targetRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                }
                // Setting `Text` to "" deletes whatever the range covered, so the selected text is
                // replaced by the cover.
                targetRange.Text = "";
                // The font and a black colour index are set on the now-empty range, so the text
                // added next starts from this formatting.
                Font freshFont = targetRange.Font;
                freshFont.Name = input.FontName;
                freshFont.ColorIndex = WdColorIndex.wdBlack;

                // Each cover line follows the same steps: add a paragraph through `targetRange`,
                // insert its text with `InsertBefore`, then set size, weight, alignment and
                // spacing on that paragraph's range.
                Paragraph p_spacing1 = targetRange.Paragraphs.Add();
                p_spacing1.Range.InsertBefore(AppConfig.LangMetinRingkasanA);
                p_spacing1.Range.Font.Size = 11;
                p_spacing1.Range.Font.Bold = 1;
                p_spacing1.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                p_spacing1.Range.ParagraphFormat.SpaceAfter = 1;

                Paragraph p_spacing2 = targetRange.Paragraphs.Add();
                p_spacing2.Range.InsertBefore(AppConfig.LangMetinRingkasanB);
                p_spacing2.Range.Font.Size = 13;
                p_spacing2.Range.Font.Bold = 1;
                p_spacing2.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                p_spacing2.Range.ParagraphFormat.SpaceAfter = 1;

                // The fixed title line is bold 12 pt and centred, with only 2 pt spacing after so
                // it stays close to the note below it.
                Paragraph p_subtitle = targetRange.Paragraphs.Add();
                p_subtitle.Range.InsertBefore("【Judul Laporan sesuai Kesepakatan】");
                p_subtitle.Range.Font.Size = 12;
                p_subtitle.Range.Font.Bold = 1;
                p_subtitle.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                p_subtitle.Range.ParagraphFormat.SpaceAfter = 2;

                // The italic 9 pt note gets 12 pt spacing after to leave room below the bottom
                // border added next.
                Paragraph pKeterangan = targetRange.Paragraphs.Add();
                pKeterangan.Range.InsertBefore("（※ Pastikan semua data diisi dengan benar）");
                pKeterangan.Range.Font.Size = 9;
                pKeterangan.Range.Font.Bold = 0;
                pKeterangan.Range.Font.Italic = 1;
                pKeterangan.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                pKeterangan.Range.ParagraphFormat.SpaceAfter = 12;
                
                // Masukkan Garis Bawah
                try
                {
                    // A bottom border with `wdLineWidth150pt` (1.5 pt) draws a rule under the
                    // note. It sits in its own try block, so a border failure does not stop the
                    // layout.
                    pKeterangan.Range.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
                    pKeterangan.Range.Borders[WdBorderType.wdBorderBottom].LineWidth = WdLineWidth.wdLineWidth150pt;
                }
                catch { }

                // This heading is left-aligned with single line spacing, which sets it apart from
                // the centred title block above.
                Paragraph pCompanyHeading = targetRange.Paragraphs.Add();
                pCompanyHeading.Range.InsertBefore("Peserta Ujian:");
                pCompanyHeading.Range.Font.Size = 11.5f;
                pCompanyHeading.Range.Font.Bold = 0;
                pCompanyHeading.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                pCompanyHeading.Range.ParagraphFormat.SpaceAfter = 12;
                pCompanyHeading.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                
                // Setup Tab
                try
                {
                    // `ClearAll` removes inherited tab stops first, so only the two stops added
                    // here apply. For example, 2.5 cm becomes about 70.9 pt at 28.35 pt per cm.
                    pCompanyHeading.Range.ParagraphFormat.TabStops.ClearAll();
                    pCompanyHeading.Range.ParagraphFormat.TabStops.Add((float)WordApp.CentimetersToPoints(2.5f), WdTabAlignment.wdAlignTabLeft, WdTabLeader.wdTabLeaderSpaces);
                    pCompanyHeading.Range.ParagraphFormat.TabStops.Add((float)WordApp.CentimetersToPoints(2.8f), WdTabAlignment.wdAlignTabLeft, WdTabLeader.wdTabLeaderSpaces);
                }
                catch { }

                // The company line is added empty, as a placeholder paragraph already formatted at
                // 11.5 pt for the user to fill in.
                Paragraph pCompany = targetRange.Paragraphs.Add();
                pCompany.Range.InsertBefore(""); 
                pCompany.Range.Font.Size = 11.5f;
                pCompany.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                pCompany.Range.ParagraphFormat.SpaceAfter = 6;
                
                Paragraph pDept = targetRange.Paragraphs.Add();
                pDept.Range.InsertBefore("");
                pDept.Range.Font.Size = 11.5f;
                pDept.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                // `LinesToPoints(1.15f)` gives about 13.8 pt of line spacing, because Word counts
                // one line as 12 pt.
                pDept.Range.ParagraphFormat.LineSpacing = WordApp.LinesToPoints(1.15f);
                pDept.Range.ParagraphFormat.SpaceAfter = 6;

                Paragraph pNameHeading = targetRange.Paragraphs.Add();
                // The responsible-person heading is indented 0.75 cm from the left margin.
                pNameHeading.Range.InsertBefore(AppConfig.LangMetinPenanggungJawab);
                pNameHeading.Range.Font.Size = 11.5f;
                pNameHeading.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                pNameHeading.Range.ParagraphFormat.LeftIndent = (float)WordApp.CentimetersToPoints(0.75f);
                pNameHeading.Range.ParagraphFormat.SpaceAfter = 8;
                pNameHeading.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                
                try
                {
                    pNameHeading.Range.ParagraphFormat.TabStops.ClearAll();
                    // These tab stops at 4.5 cm and 4.8 cm (about 127.6 pt and 136.1 pt) are
                    // measured from the margin and fall inside the 0.75 cm indent area's text.
                    pNameHeading.Range.ParagraphFormat.TabStops.Add((float)WordApp.CentimetersToPoints(4.5f), WdTabAlignment.wdAlignTabLeft, WdTabLeader.wdTabLeaderSpaces);
                    pNameHeading.Range.ParagraphFormat.TabStops.Add((float)WordApp.CentimetersToPoints(4.8f), WdTabAlignment.wdAlignTabLeft, WdTabLeader.wdTabLeaderSpaces);
                }
                catch { }

                // `LeftIndent` is reset to 0 here, so the empty name line does not carry over the
                // heading's indent, and 18 pt after separates it from the table.
                Paragraph pName = targetRange.Paragraphs.Add();
                pName.Range.InsertBefore("");
                pName.Range.Font.Size = 11.5f;
                pName.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                pName.Range.ParagraphFormat.LineSpacing = WordApp.LinesToPoints(1.15f);
                pName.Range.ParagraphFormat.LeftIndent = 0;
                pName.Range.ParagraphFormat.SpaceAfter = 18;

                // Insert Table (2 Baris x 2 Kolom)
                Paragraph lastP = targetRange.Paragraphs.Add();
                Range tableRange = lastP.Range;
                // `Tables.Add` turns the last added paragraph's range into a 2 × 2 table placed
                // after the text lines.
                Table tbl = doc.Tables.Add(tableRange, 2, 2);
                // Turning off `Enable` hides all table borders, so the table only lays out the two
                // signature columns.
                tbl.Borders.Enable = 0; // Tanpa border
                tbl.Range.Font.Name = input.FontName;
                tbl.Range.Font.Size = 11;
                tbl.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                tbl.Range.ParagraphFormat.SpaceAfter = 2;

                // Baris 1
                tbl.Cell(1, 1).Range.Text = AppConfig.LangMetinPemeriksa;
                // Row 1 holds the two role captions, each centred in its column.
                tbl.Cell(1, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;

                tbl.Cell(1, 2).Range.Text = AppConfig.LangMetinMengetahui;
                tbl.Cell(1, 2).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;

                // Baris 2 (Kolom Tanda Tangan)
                tbl.Cell(2, 1).Range.Text = AppConfig.LangMetinDosenPenguji;
                // Row 2 holds the signer labels in bold, under the captions, using the same
                // centring.
                tbl.Cell(2, 1).Range.Font.Bold = 1;
                tbl.Cell(2, 1).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;

                tbl.Cell(2, 2).Range.Text = AppConfig.LangMetinDosenPembimbing;
                tbl.Cell(2, 2).Range.Font.Bold = 1;
                tbl.Cell(2, 2).Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            }
            catch { }
        }

        /// <summary>
        /// Memisahkan teks yang dipilih menjadi section tersendiri (section break di awal dan akhir pemilihan)
        /// lalu mengatur orientasi section tersebut.
        /// </summary>
        private void AplikasikanPerubahanOrientasi(Document doc, Selection sel, bool isLandscape)
        {
            try
            {
                // The Word application is read once so its point conversion can be used for the
                // page size.
                Application app = WordApp;

                // 1. Pisahkan awal dan akhir pemilihan dengan section break halaman baru
                Range start = doc.Range(sel.Start, sel.Start);
                // A next-page section break at the start of the selection begins a new section
                // there.
                start.InsertBreak(WdBreakType.wdSectionBreakNextPage);

                Range end = doc.Range(sel.End, sel.End);
                // A second next-page break at the end closes that section, so later pages keep
                // their own page setup.
                end.InsertBreak(WdBreakType.wdSectionBreakNextPage);

                // 2. Ubah orientasi section yang dipilih
                Section selectedSection = sel.Sections[1];
                // Changing `Orientation` alone does not set the size, so width and height are set
                // explicitly: 29.7 cm is about 842 pt and 21.0 cm is about 595.4 pt.
                selectedSection.PageSetup.Orientation = isLandscape ? WdOrientation.wdOrientLandscape : WdOrientation.wdOrientPortrait;
                selectedSection.PageSetup.PageWidth = (float)app.CentimetersToPoints(isLandscape ? 29.7f : 21.0f);
                selectedSection.PageSetup.PageHeight = (float)app.CentimetersToPoints(isLandscape ? 21.0f : 29.7f);
            }
            catch { }
        }

        /// <summary>
        /// Mengatur orientasi semua section dokumen (A4 portrait atau landscape).
        /// </summary>
        private void AplikasikanPerubahanOrientasi(Document doc, bool isLandscape)
        {
            try
            {
                Application app = WordApp;
                // Every section in the document gets the same orientation and A4 size. Only the
                // order of width and height differs between the two branches.
                if (!isLandscape)
                {
                    foreach (Section sec in doc.Sections)
                    {
                        sec.PageSetup.Orientation = WdOrientation.wdOrientPortrait;
                        sec.PageSetup.PageWidth = (float)app.CentimetersToPoints(21.0f);
                        sec.PageSetup.PageHeight = (float)app.CentimetersToPoints(29.7f);
                    }
                }
                else
                {
                    foreach (Section sec in doc.Sections)
                    {
                        sec.PageSetup.Orientation = WdOrientation.wdOrientLandscape;
                        sec.PageSetup.PageWidth = (float)app.CentimetersToPoints(29.7f);
                        sec.PageSetup.PageHeight = (float)app.CentimetersToPoints(21.0f);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Menjadikan satu halaman sebagai section tersendiri lalu mengatur orientasinya.
        /// Bila diminta, section landscape lain dikembalikan ke portrait.
        /// </summary>
        private int EksekusiAturOrientasiKeselarasanEstafet(Document doc, int nomorHalaman, int jumlahLandscapeLama, bool isLandscape)
        {
            // Any Word error lands in the catch block and the method returns 0, the same value a
            // failed page count produces.
            try
            {
                Application app = WordApp;
                // This stays 0 if `ComputeStatistics` fails. In that case the next-page split
                // below is skipped, because `nomorHalaman < 0` is false.
                int pageCount = 0;

                // Pisahkan awal halaman target menjadi section baru
                if (nomorHalaman > 1)
                {
                    // Page 1 is skipped because it already starts the document, and so the first
                    // section.
                    Range awalHalaman = doc.GoTo(WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToAbsolute, nomorHalaman);
                    Section secHalaman = awalHalaman.Sections[1];
                    // No break is needed when the page already begins exactly at a section start.
                    if (awalHalaman.Start != secHalaman.Range.Start)
                    {
                        bool sudahDiganti = false;
                        if (awalHalaman.Start > 0)
                        {
                            Range karakterSebelum = doc.Range(awalHalaman.Start - 1, awalHalaman.Start);
                            // `"\f"` is the page-break character. When the page is pushed down by
                            // a manual break, that break is turned into a next-page section break,
                            // so no extra page is added.
                            if (karakterSebelum.Text == "\f")
                            {
                                sudahDiganti = true;
                                // The break is deleted first and a section break is inserted at
                                // the same collapsed position, so the page boundary stays in
                                // place.
                                karakterSebelum.Delete();
                                karakterSebelum.InsertBreak(WdBreakType.wdSectionBreakNextPage);
                            }
                        }
                        if (!sudahDiganti)
                        {
                            // Without a manual page break before it, a section break is inserted
                            // right at the page start, which can shift the text after it.
                            Range titikPisah = doc.Range(awalHalaman.Start, awalHalaman.Start);
                            titikPisah.InsertBreak(WdBreakType.wdSectionBreakNextPage);
                        }
                    }
                }

                try
                {
                    // The page count is measured after the first split, so it reflects any page
                    // the new break added.
                    pageCount = doc.ComputeStatistics(WdStatistic.wdStatisticPages);
                }
                catch { }

                // Pisahkan awal halaman berikutnya menjadi section baru
                if (nomorHalaman < pageCount)
                {
                    // When the target is the last page, there is no following page to split off.
                    Range awalBerikutnya = doc.GoTo(WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToAbsolute, nomorHalaman + 1);
                    Section secBerikutnya = awalBerikutnya.Sections[1];
                    // The same rules as the page-start split apply here: skip it if the next page
                    // already begins a section, replace a preceding `"\f"`, or else insert a new
                    // break.
                    if (awalBerikutnya.Start != secBerikutnya.Range.Start)
                    {
                        bool sudahDiganti = false;
                        if (awalBerikutnya.Start > 0)
                        {
                            Range karakterSebelum = doc.Range(awalBerikutnya.Start - 1, awalBerikutnya.Start);
                            if (karakterSebelum.Text == "\f")
                            {
                                sudahDiganti = true;
                                karakterSebelum.Delete();
                                karakterSebelum.InsertBreak(WdBreakType.wdSectionBreakNextPage);
                            }
                        }
                        if (!sudahDiganti)
                        {
                            Range titikPisah = doc.Range(awalBerikutnya.Start, awalBerikutnya.Start);
                            titikPisah.InsertBreak(WdBreakType.wdSectionBreakNextPage);
                        }
                    }
                }

                // Ubah orientasi section halaman target
                Range halamanTarget = doc.GoTo(WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToAbsolute, nomorHalaman);
                // The target page is looked up again after the breaks are inserted, so the section
                // found is the one that now starts at that page.
                Section secTarget = halamanTarget.Sections[1];
                // Only this one section gets the requested orientation and the matching A4 width
                // and height.
                secTarget.PageSetup.Orientation = isLandscape ? WdOrientation.wdOrientLandscape : WdOrientation.wdOrientPortrait;
                secTarget.PageSetup.PageWidth = (float)app.CentimetersToPoints(isLandscape ? 29.7f : 21.0f);
                secTarget.PageSetup.PageHeight = (float)app.CentimetersToPoints(isLandscape ? 21.0f : 29.7f);

                // Kembalikan section landscape lainnya ke portrait
                if (isLandscape && jumlahLandscapeLama > 0)
                {
                    foreach (Section sec in doc.Sections)
                    {
                        // Sections are matched by `Index`, so the target section is left alone and
                        // only the other landscape sections are reset to A4 portrait.
                        if (sec.Index != secTarget.Index && sec.PageSetup.Orientation == WdOrientation.wdOrientLandscape)
                        {
                            sec.PageSetup.Orientation = WdOrientation.wdOrientPortrait;
                            sec.PageSetup.PageWidth = (float)app.CentimetersToPoints(21.0f);
                            sec.PageSetup.PageHeight = (float)app.CentimetersToPoints(29.7f);
                        }
                    }
                }
                
                // The count returned is the one measured before the orientation changes, which can
                // differ from the final page count.
                return pageCount;
            }
            catch
            {
                // A failure in any step reports 0 to the caller, whatever edits were already made
                // to the document.
                return 0;
            }
        }

        #endregion
    }
}
