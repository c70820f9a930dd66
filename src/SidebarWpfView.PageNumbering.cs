/*
 * Builds thesis-style page numbering for a Word document, and sends assistant requests whose
 * answers can be placed at the current selection. HeaderFooterLayout holds the settings its
 * methods share: document, header-or-footer placement, distance, alignment and start page. The
 * view's wrapper methods build a fresh instance per call, and the scope classes read it through
 * their Owner field. Chapter numbering first splits the document into sections at chapter headings
 * and then gives front-matter sections Roman numbers and later sections Arabic ones. Every path
 * writes the number through FormatHeaderFooter; the scope paths first unlink a section and its
 * successor so the edit stays inside that section.
 */
using System;




using System.Linq;


using System.Text.RegularExpressions;

using System.Threading.Tasks;

using System.Windows;

using System.Windows.Controls;

using System.Windows.Controls.Primitives;


using System.Windows.Documents;








using Microsoft.Office.Interop.Word;

using Word = Microsoft.Office.Interop.Word;



namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        private sealed partial class HeaderFooterLayout
        {
            /// <summary>
            /// Blanks the primary and first-page header and footer of every section. Each of the
            /// four writes has its own try, so a missing or failing story skips only that write and
            /// the loop moves on to the next one.
            /// </summary>
            public void ClearHeadersAndFooters()
            {
                foreach (Word.Section section in Document.Sections)
                {
                    try
                    {
                        var headRow = section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        headRow.Range.Text = "";
                    }
                    catch { }
                    try
                    {
                        var footRow = section.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        footRow.Range.Text = "";
                    }
                    catch { }
                    try
                    {
                        var headfli = section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage];
                        headfli.Range.Text = "";
                    }
                    catch { }
                    try
                    {
                        var footfli = section.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage];
                        footfli.Range.Text = "";
                    }
                    catch { }
                }
            }

            /// <summary>
            /// Decides by range containment whether a range lies wholly inside any table of
            /// contents. For example, a TOC spanning 100–900 contains an entry at 150–170, so a TOC
            /// line that looks like a chapter heading is not taken for one. With no TOC the loop
            /// does not run and the result is false.
            /// </summary>
            private bool IsInTableOfContents(Word.Range r)
            {
                for (int t = 1; t <= Document.TablesOfContents.Count; t++)
                {
                    Word.Range toc = Document.TablesOfContents[t].Range;
                    if (r.Start >= toc.Start && r.End <= toc.End) return true;
                }
                return false;
            }

            /// <summary>
            /// Only sets the number style of the primary header and footer of each section to
            /// lowercase Roman; it inserts no page field itself.
            /// </summary>
            public void ApplyPageNumbering()
            {
                foreach (Word.Section section in Document.Sections)
                {
                    try
                    {
                        var hdrRow = section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        hdrRow.PageNumbers.NumberStyle = Word.WdPageNumberStyle.wdPageNumberStyleLowercaseRoman;
                    }
                    catch { }
                    try
                    {
                        var ftrRow = section.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        ftrRow.PageNumbers.NumberStyle = Word.WdPageNumberStyle.wdPageNumberStyleLowercaseRoman;
                    }
                    catch { }
                }
            }

            /// <summary>
            /// Runs three passes. The first puts each chapter heading at the start of its own
            /// section, the second finds the section of the first heading, and the third sets up
            /// every section's headers and footers from that section number. The passes must run in
            /// this order, because the section numbers used later exist only after the breaks are
            /// inserted.
            /// </summary>
            public void ApplyChapterPageNumbering()
            {
                // All sections get a header and footer distance of 1.75 cm, about 49.6 pt. This
                // ignores the HeaderFooterDistance field.
                float headerFooterDistance = Application.CentimetersToPoints(1.75f);
                // Paragraphs.Count is read again on every iteration, so paragraphs added by
                // inserted breaks are still reached. If a heading is met again after its break,
                // the section-start check below makes the step a no-op.
                for (int i = 1; i <= Document.Paragraphs.Count; i++)
                {
                    try
                    {
                        Word.Paragraph pf = Document.Paragraphs[i];
                        string txt = (pf.Range.Text ?? "").Trim();
                        // Matches text starting with "bab", whitespace, then digits or i–x, in any
                        // case, followed by a word boundary. "BAB IV PEMBAHASAN" matches: "I"
                        // fails the boundary before "V", so "IV" is taken. "Bab xi" does not
                        // match, because "x" is followed by a letter and no other branch fits.
                        if (System.Text.RegularExpressions.Regex.IsMatch(
                            txt,
                            @"^\s*(bab)\s+(\d+|i|ii|iii|iv|v|vi|vii|viii|ix|x)\b",
                            System.Text.RegularExpressions.RegexOptions.IgnoreCase) && !IsInTableOfContents(pf.Range))
                        {
                            // wdActiveEndSectionNumber gives the 1-based number of the section the
                            // paragraph ends in, which is the index Sections takes.
                            int secIndex = (int)pf.Range.get_Information(Word.WdInformation.wdActiveEndSectionNumber);
                            Word.Section secr = Document.Sections[secIndex];

                            // A heading that already opens its section needs no break.
                            if (pf.Range.Start != secr.Range.Start)
                            {
                                Word.Range fr = pf.Range;
                                fr.Collapse(Word.WdCollapseDirection.wdCollapseStart);
                                bool replacedBreak = false;
                                if (fr.Start > 0)
                                {
                                    Word.Range back = Document.Range(fr.Start - 1, fr.Start);
                                    
                                    // U+000C is the character Word stores for a manual page break.
                                    // Replacing it with a next-page section break keeps one page
                                    // change rather than adding a second, blank page.
                                    if (back.Text == "\u000C")
                                    {
                                        replacedBreak = true;
                                        back.Delete();
                                        back.InsertBreak(Word.WdBreakType.wdSectionBreakNextPage);
                                    }
                                }
                                // With no manual break right before the heading, the section break
                                // goes at the collapsed start of the heading.
                                if (!replacedBreak)
                                {
                                    fr.InsertBreak(Word.WdBreakType.wdSectionBreakNextPage);
                                }
                            }
                        }
                    }
                    catch { }
                }

                // Stays 1 when no heading is found or the first heading is in section 1. In that
                // case no section is Roman and numbering is never restarted.
                int firstSecBagi = 1;
                for (int i = 1; i <= Document.Paragraphs.Count; i++)
                {
                    try
                    {
                        string txt = (Document.Paragraphs[i].Range.Text ?? "").Trim();
                        if (System.Text.RegularExpressions.Regex.IsMatch(
                            txt,
                            @"^\s*(bab)\s+(\d+|i|ii|iii|iv|v|vi|vii|viii|ix|x)\b",
                            System.Text.RegularExpressions.RegexOptions.IgnoreCase) && !IsInTableOfContents(Document.Paragraphs[i].Range))
                        {
                            // Only the first heading counts; the break ends the search.
                            firstSecBagi = (int)Document.Paragraphs[i].Range.get_Information(Word.WdInformation.wdActiveEndSectionNumber);
                            break;
                        }
                    }
                    catch { }
                }
                // Each section has its own outer try, so a failure such as in the unguarded
                // FormatHeaderFooter call skips the rest of that section only.
                for (int i = 1; i <= Document.Sections.Count; i++)
                {
                    try
                    {
                        Word.Section secr = Document.Sections[i];
                        secr.PageSetup.FooterDistance = headerFooterDistance;
                        secr.PageSetup.HeaderDistance = headerFooterDistance;
                        // Word's COM interface uses -1 for True, so every section gets a separate
                        // first-page header and footer.
                        secr.PageSetup.DifferentFirstPageHeaderFooter = -1;

                        bool isFirst = (i == 1);
                        // Example with the first heading in section 3: sections 1 and 2 are Roman,
                        // and 3 onward are Arabic.
                        bool isRoman = (i < firstSecBagi);

                        // Only the first chapter section is unlinked from the one before. The
                        // Arabic stories therefore stop inheriting the front matter's, while
                        // sections on either side of this point stay linked to their neighbours.
                        if (i == firstSecBagi && i > 1)
                        {
                            try { secr.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false; } catch { }
                            try { secr.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false; } catch { }
                            try { secr.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].LinkToPrevious = false; } catch { }
                            try { secr.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].LinkToPrevious = false; } catch { }
                        }

                        // The first page of section 1 gets an empty header and footer.
                        if (isFirst)
                        {
                            try { secr.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.Text = ""; } catch { }
                            try { secr.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.Text = ""; } catch { }
                        }
                        else
                        {
                            try { secr.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.Text = ""; } catch { }
                        
                            // In every other section, a section's first page shows its number
                            // centred in the footer. The number style follows whether the section
                            // is Roman.
                            var gg = secr.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterFirstPage];
                            FormatHeaderFooter(gg, Word.WdParagraphAlignment.wdAlignParagraphCenter, "Times New Roman", 12);

                            if (isRoman)
                            {
                                try { gg.PageNumbers.NumberStyle = Word.WdPageNumberStyle.wdPageNumberStyleLowercaseRoman; } catch { }
                            }
                            else
                            {
                                try { gg.PageNumbers.NumberStyle = Word.WdPageNumberStyle.wdPageNumberStyleArabic; } catch { }
                            }
                        }

                        // The primary footer is cleared first; only the Roman branch below writes
                        // a number back into it.
                        try { secr.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = ""; } catch { }

                        var hdri = secr.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        
                        // A document that is still one section uses right-aligned Arabic numbers
                        // in the header.
                        if (isFirst && Document.Sections.Count == 1)
                        {
                            FormatHeaderFooter(hdri, Word.WdParagraphAlignment.wdAlignParagraphRight, "Times New Roman", 12);
                            try { hdri.PageNumbers.NumberStyle = Word.WdPageNumberStyle.wdPageNumberStyleArabic; } catch { }
                        }
                        else if (isRoman)
                        {
                            // Front-matter pages carry the number centred at the bottom, so their
                            // primary header is emptied.
                            try { hdri.Range.Text = ""; } catch { }

                            var footri = secr.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                            FormatHeaderFooter(footri, Word.WdParagraphAlignment.wdAlignParagraphCenter, "Times New Roman", 12);

                            try { footri.PageNumbers.NumberStyle = Word.WdPageNumberStyle.wdPageNumberStyleLowercaseRoman; } catch { }
                        }
                        else
                        {
                            // Arabic sections carry the number at the top right on pages after the
                            // first.
                            FormatHeaderFooter(hdri, Word.WdParagraphAlignment.wdAlignParagraphRight, "Times New Roman", 12);
                            try
                            {
                                hdri.PageNumbers.NumberStyle = Word.WdPageNumberStyle.wdPageNumberStyleArabic;
                                // Numbering starts again at 1 only in the first chapter section,
                                // and only when front matter comes before it. Later sections
                                // continue the count.
                                if (i == firstSecBagi && firstSecBagi > 1)
                                {
                                    hdri.PageNumbers.RestartNumberingAtSection = true;
                                    hdri.PageNumbers.StartingNumber = 1;
                                }
                                else
                                {
                                    hdri.PageNumbers.RestartNumberingAtSection = false;
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
            }

            /// <summary>
            /// Makes section 1 portrait A4 (21 × 29.7 cm) and section 2 landscape, with width and
            /// height swapped. It expects at least two sections and uses no try, so an indexing
            /// error reaches the caller.
            /// </summary>
            public void ApplyLandscapeMarginFix()
            {
                Document.Sections[1].PageSetup.Orientation = Word.WdOrientation.wdOrientPortrait;
                Document.Sections[1].PageSetup.PageWidth = Application.CentimetersToPoints(21.0f);
                Document.Sections[1].PageSetup.PageHeight = Application.CentimetersToPoints(29.7f);

                Document.Sections[2].PageSetup.Orientation = Word.WdOrientation.wdOrientLandscape;
                Document.Sections[2].PageSetup.PageWidth = Application.CentimetersToPoints(29.7f);
                Document.Sections[2].PageSetup.PageHeight = Application.CentimetersToPoints(21.0f);
            }

            /// <summary>
            /// Writes the number into every section's primary header or footer, depending on
            /// PlaceInHeader, and empties the other one. It does not change links, so linked
            /// sections share the written story.
            /// </summary>
            public void ApplyToAllSections()
            {
                foreach (Word.Section sec in Document.Sections)
                {
                    sec.PageSetup.FooterDistance = HeaderFooterDistance;
                    sec.PageSetup.HeaderDistance = HeaderFooterDistance;

                    // PlaceInHeader is the inverse of the isBottom argument the wrapper methods
                    // receive.
                    if (PlaceInHeader)
                    {
                        try { sec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = ""; } catch { }
                        var hdr = sec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        FormatHeaderFooter(hdr, NumberAlignment, "Times New Roman", 12);
                    }
                    else
                    {
                        try { sec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = ""; } catch { }
                        var ftr = sec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        FormatHeaderFooter(ftr, NumberAlignment, "Times New Roman", 12);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the page given by Owner.StartPage into a section of its own, then places the
        /// number there. Breaks go before that page and before the next one, and the section and
        /// its successor are unlinked.
        /// </summary>
        private sealed class LandscapePageScope
        {
            public HeaderFooterLayout Owner;
            /// <summary>
            /// Starts with the page count the caller passes. It is replaced by Word's own count
            /// when ComputeStatistics succeeds.
            /// </summary>
            public int TotalPages;

            public void Apply()
            {
                Word.Document doc = Owner.Document;
                Word.Range rg;
                // Page 1 already starts the first section, so no leading break is needed.
                if (Owner.StartPage > 1)
                {
                    rg = doc.GoTo(Word.WdGoToItem.wdGoToPage, Word.WdGoToDirection.wdGoToAbsolute, Owner.StartPage, System.Reflection.Missing.Value);
                    Word.Section sec0 = rg.Sections[1];
                    // GoTo returns a range at the start of the target page. A break is inserted
                    // only when that page does not already begin a section.
                    if (rg.Start != sec0.Range.Start)
                    {
                        bool replacedBreak = false;
                        if (rg.Start > 0)
                        {
                            Word.Range back = doc.Range(rg.Start - 1, rg.Start);
                            // As in the chapter pass, a manual page break in front is turned into
                            // a section break so no blank page is added.
                            if (back.Text == "\u000C")
                            {
                                replacedBreak = true;
                                back.Delete();
                                back.InsertBreak(Word.WdBreakType.wdSectionBreakNextPage);
                            }
                        }
                        if (!replacedBreak)
                        {
                            Word.Range rg2 = doc.Range(rg.Start, rg.Start);
                            rg2.InsertBreak(Word.WdBreakType.wdSectionBreakNextPage);
                        }
                    }
                }

                // The page count is taken again after the first break because inserting it can
                // change pagination. If the call fails, the earlier value stays.
                try
                {
                    TotalPages = doc.ComputeStatistics(Word.WdStatistic.wdStatisticPages, System.Reflection.Missing.Value);
                }
                catch { }

                // Example: StartPage 5 of 10 pages puts a break before page 6, closing the section
                // after one page. On the last page there is no next page, so the section runs to
                // the end of the document.
                if (Owner.StartPage < TotalPages)
                {
                    rg = doc.GoTo(Word.WdGoToItem.wdGoToPage, Word.WdGoToDirection.wdGoToAbsolute, Owner.StartPage + 1, System.Reflection.Missing.Value);
                    Word.Section sec = rg.Sections[1];
                    if (rg.Start != sec.Range.Start)
                    {
                        bool replacedBreak = false;
                        if (rg.Start > 0)
                        {
                            Word.Range back = doc.Range(rg.Start - 1, rg.Start);
                            if (back.Text == "\u000C")
                            {
                                replacedBreak = true;
                                back.Delete();
                                back.InsertBreak(Word.WdBreakType.wdSectionBreakNextPage);
                            }
                        }
                        if (!replacedBreak)
                        {
                            Word.Range rg3 = doc.Range(rg.Start, rg.Start);
                            rg3.InsertBreak(Word.WdBreakType.wdSectionBreakNextPage);
                        }
                    }
                }

                // The page is looked up again because the breaks above have changed the ranges
                // found earlier.
                rg = doc.GoTo(Word.WdGoToItem.wdGoToPage, Word.WdGoToDirection.wdGoToAbsolute, Owner.StartPage, System.Reflection.Missing.Value);
                Word.Section secLand = rg.Sections[1];
                
                // From here on nothing is caught, so any Word error reaches the caller.
                secLand.PageSetup.FooterDistance = Owner.HeaderFooterDistance;
                secLand.PageSetup.HeaderDistance = Owner.HeaderFooterDistance;
                
                // Putuskan koneksi ke section sebelumnya
                secLand.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                secLand.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                
                // Putuskan koneksi section setelahnya (agar inputan user karena sudah apply below selanjutnya tidak menular ke atas)
                if (secLand.Index < doc.Sections.Count)
                {
                    Word.Section nextSec = doc.Sections[secLand.Index + 1];
                    nextSec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                    nextSec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                }

                // Only the chosen story gets the number, and the other is emptied. Because of the
                // unlinking above, this does not alter the sections around it.
                if (Owner.PlaceInHeader)
                {
                    secLand.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = "";
                    var hdr = secLand.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                    FormatHeaderFooter(hdr, Owner.NumberAlignment, "Times New Roman", 12);
                }
                else
                {
                    secLand.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = "";
                    var ftr = secLand.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                    FormatHeaderFooter(ftr, Owner.NumberAlignment, "Times New Roman", 12);
                }
            }
        }

        /// <summary>
        /// Applies the distance and number placement to each portrait section, unlinking it and its
        /// successor. UpdatedCount counts the sections touched.
        /// </summary>
        private sealed class PortraitSectionsScope
        {
            public HeaderFooterLayout Owner;
            public int UpdatedCount;

            public void Apply()
            {
                for (int i = 1; i <= Owner.Document.Sections.Count; i++)
                {
                    Word.Section sec = Owner.Document.Sections[i];
                    // Landscape sections are left for LandscapeSectionsScope.
                    if (sec.PageSetup.Orientation == Word.WdOrientation.wdOrientPortrait)
                    {
                        UpdatedCount++;
                        sec.PageSetup.FooterDistance = Owner.HeaderFooterDistance;
                        sec.PageSetup.HeaderDistance = Owner.HeaderFooterDistance;
                        sec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                        sec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                        // The last section has no successor to unlink.
                        if (i < Owner.Document.Sections.Count)
                        {
                            Word.Section nextSec = Owner.Document.Sections[i + 1];
                            nextSec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                            nextSec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                        }
                        if (Owner.PlaceInHeader)
                        {
                            sec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = "";
                            var hdr = sec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                            FormatHeaderFooter(hdr, Owner.NumberAlignment, "Times New Roman", 12);
                        }
                        else
                        {
                            sec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = "";
                            var ftr = sec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                            FormatHeaderFooter(ftr, Owner.NumberAlignment, "Times New Roman", 12);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors PortraitSectionsScope for landscape sections, with the same unlinking, placement
        /// and count.
        /// </summary>
        private sealed class LandscapeSectionsScope
        {
            public HeaderFooterLayout Owner;
            public int UpdatedCount;

            public void Apply()
            {
                for (int i = 1; i <= Owner.Document.Sections.Count; i++)
                {
                    Word.Section sec = Owner.Document.Sections[i];
                    if (sec.PageSetup.Orientation == Word.WdOrientation.wdOrientLandscape)
                    {
                        UpdatedCount++;
                        sec.PageSetup.FooterDistance = Owner.HeaderFooterDistance;
                        sec.PageSetup.HeaderDistance = Owner.HeaderFooterDistance;
                        sec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                        sec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                        if (i < Owner.Document.Sections.Count)
                        {
                            Word.Section nextSec = Owner.Document.Sections[i + 1];
                            nextSec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                            nextSec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                        }
                        if (Owner.PlaceInHeader)
                        {
                            sec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = "";
                            var hdr = sec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                            FormatHeaderFooter(hdr, Owner.NumberAlignment, "Times New Roman", 12);
                        }
                        else
                        {
                            sec.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = "";
                            var ftr = sec.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary];
                            FormatHeaderFooter(ftr, Owner.NumberAlignment, "Times New Roman", 12);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the view and the selection flag shared by PendingRequestCall and PendingInsert.
        /// </summary>
        private sealed class PendingRequestScope
        {
            public SidebarWpfView View;
            public bool UseSelection;
        }

        /// <summary>
        /// Pairs a prompt and system text with the scope whose view sends them.
        /// </summary>
        private sealed class PendingRequestCall
        {
            public PendingRequestScope Scope;
            public string SystemText;
            public string Prompt;

            /// <summary>
            /// Calls the view's CallAssistant with the shared chatHistory of the view class; the
            /// call blocks until it returns.
            /// </summary>
            public string Send()
            {
                return Scope.View.CallAssistant(Prompt, SystemText, 60000, chatHistory);
            }
        }

        /// <summary>
        /// Holds the assistant's answer text for PendingInsert.
        /// </summary>
        private sealed class PendingResponse
        {
            public string Text;
        }

        /// <summary>
        /// Places a response at the active selection and records in Inserted whether this happened.
        /// </summary>
        private sealed class PendingInsert
        {
            public PendingResponse Response;
            public PendingRequestCall Call;
            public PendingRequestScope Scope;
            public bool Inserted;

            /// <summary>
            /// Inserted stays false when Word has no application, no open document or no selection.
            /// </summary>
            public void Run()
            {
                Word.Application app = TaskPaneAddin.WordApp;
                if (app != null && app.Documents.Count > 0)
                {
                    Word.Selection current = app.Selection;
                    if (current != null)
                    {
                        // The answer goes into the current selection, which can differ from the
                        // one a request was built from.
                        Scope.View.InsertIntoSelection(current, Response.Text, Scope.UseSelection);
                        Inserted = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shows a pending card, builds a prompt from document context, optional selected text and
        /// the instruction, and asks the assistant. It then fills the card with the answer or an
        /// error, inserting the answer at the selection first when insertIntoDocument is set. All
        /// exceptions end up on the card instead of reaching the caller.
        /// </summary>
        private async System.Threading.Tasks.Task AskAssistantAsync(string instruction, Word.Document document, Word.Selection selection, string selectedText, bool useSelection, bool insertIntoDocument)
        {
            System.Windows.Controls.Border card = ShowPendingCard("");
            try
            {
                string systemText = "";
                s_activeFeature = "";
                string context = BuildDocumentContext(document, selection, "", false);
                string prompt = context + "" + instruction;
                if (useSelection)
                {
                    // Only the first 2500 characters of the selection are sent. A 4000-character
                    // selection is cut to characters 0–2499.
                    string excerpt = selectedText.Length > 2500 ? selectedText.Substring(0, 2500) + "" : selectedText;
                    prompt = string.Concat(new string[] { context, "", excerpt, "", instruction });
                }

                // The blocking call runs through Task.Run, so the awaiting caller is not held
                // while the assistant answers.
                string result = await System.Threading.Tasks.Task.Run(() => CallAssistant(prompt, systemText, 65000, chatHistory));
                if (!string.IsNullOrEmpty(result))
                {
                    string answer = CleanAssistantText(result.Trim());
                    if (insertIntoDocument)
                    {
                        bool inserted = false;
                        string error = "";
                        try
                        {
                            // The insert goes through RunWordAction. inserted is set inside the
                            // lambda, so it stays false if there is no document or selection, or
                            // if the action fails.
                            RunWordAction("", () =>
                            {
                                Word.Application app = TaskPaneAddin.WordApp;
                                if (app != null && app.Documents.Count > 0)
                                {
                                    Word.Selection current = app.Selection;
                                    if (current != null)
                                    {
                                        InsertIntoSelection(current, answer, useSelection);
                                        inserted = true;
                                    }
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            error = ex.Message;
                        }

                        // After a successful insert the last ShowResultCard argument is false;
                        // otherwise it passes useSelection on.
                        if (inserted)
                        {
                            ShowResultCard(card, "", answer, false);
                        }
                        else
                        {
                            ShowResultCard(card, "" + error + "", answer, useSelection);
                        }
                    }
                    else
                    {
                        ShowResultCard(card, "" + answer, answer, useSelection);
                    }
                }
                else
                {
                    // An empty or null reply gives a card with no answer.
                    ShowResultCard(card, "", null, false);
                }
            }
            catch (Exception ex)
            {
                // A null message becomes an empty string before it is joined into the card text.
                string message = ex.Message ?? "";
                ShowResultCard(card, "" + message, null, false);
            }
        }

        private sealed partial class HeaderFooterLayout
        {
            /// <summary>
            /// Read by ApplyChapterPageNumbering and ApplyLandscapeMarginFix for
            /// centimetre-to-point conversion.
            /// </summary>
            public Word.Application Application;
            public Word.Document Document;
            public bool PlaceInHeader;
            /// <summary>
            /// Left at 0 by wrappers that do not set it, as are PlaceInHeader (false) and
            /// NumberAlignment, which defaults to left alignment.
            /// </summary>
            public float HeaderFooterDistance;
            public Word.WdParagraphAlignment NumberAlignment;
            /// <summary>
            /// Read only by LandscapePageScope.
            /// </summary>
            public int StartPage;
        }

        /// <summary>
        /// Blanks primary and first-page headers and footers in every section.
        /// </summary>
        private void RemoveIncorrectHeaders(Word.Document doc)
        {
            new HeaderFooterLayout { Application = TaskPaneAddin.WordApp, Document = doc }.ClearHeadersAndFooters();
        }

        /// <summary>
        /// Runs the chapter-based Roman/Arabic numbering on the document.
        /// </summary>
        private void ApplyStandardThesisHeaderLayout(Word.Document doc)
        {
            new HeaderFooterLayout { Application = TaskPaneAddin.WordApp, Document = doc }.ApplyChapterPageNumbering();
        }

        /// <summary>
        /// Sets section 1 to portrait and section 2 to landscape page sizes.
        /// </summary>
        private void NormalizeLandscapeFirstSection(Word.Document doc)
        {
            new HeaderFooterLayout { Application = TaskPaneAddin.WordApp, Document = doc }.ApplyLandscapeMarginFix();
        }

        // The header/footer text takes the side the page number is asked for.
        private int ResolveHeaderFooterIndex(Word.WdPageNumberAlignment alignment)
        {
            // Maps a page-number alignment to the matching paragraph alignment as an int. Center
            // becomes center and left becomes left, while every other value, including right, ends
            // as right. Callers cast the result back to WdParagraphAlignment.
            if (alignment == Word.WdPageNumberAlignment.wdAlignPageNumberLeft) return (int)Word.WdParagraphAlignment.wdAlignParagraphLeft;
            if (alignment == Word.WdPageNumberAlignment.wdAlignPageNumberCenter) return (int)Word.WdParagraphAlignment.wdAlignParagraphCenter;
            return (int)Word.WdParagraphAlignment.wdAlignParagraphRight;
        }

        /// <summary>
        /// StartPage is set but ApplyToAllSections never reads it; every section is treated the
        /// same.
        /// </summary>
        private void EnforceAcademicHeadersAndPageNumbers(Word.Document doc, float distancePt, int headerFooterIndex, bool isBottom, int startPage)
        {
            new HeaderFooterLayout
            {
                Application = TaskPaneAddin.WordApp,
                Document = doc,
                PlaceInHeader = !isBottom,
                HeaderFooterDistance = distancePt,
                NumberAlignment = (Word.WdParagraphAlignment)headerFooterIndex,
                StartPage = startPage
            }.ApplyToAllSections();
        }

        /// <summary>
        /// Gives one page its own section and numbering. pageCount is only the starting value of
        /// TotalPages.
        /// </summary>
        private void ApplyHeadersFromPage(Word.Document doc, int startPage, int pageCount, float distancePt, int headerFooterIndex, bool isBottom)
        {
            var owner = new HeaderFooterLayout
            {
                Application = TaskPaneAddin.WordApp,
                Document = doc,
                PlaceInHeader = !isBottom,
                HeaderFooterDistance = distancePt,
                NumberAlignment = (Word.WdParagraphAlignment)headerFooterIndex,
                StartPage = startPage
            };
            new LandscapePageScope { Owner = owner, TotalPages = pageCount }.Apply();
        }

        /// <summary>
        /// Runs the portrait pass and then the landscape pass with the same settings, and returns
        /// how many sections they touched together.
        /// </summary>
        private int InsertAcademicHeaders(Word.Document doc, float distancePt, int headerFooterIndex, bool isBottom)
        {
            var owner = new HeaderFooterLayout
            {
                Application = TaskPaneAddin.WordApp,
                Document = doc,
                PlaceInHeader = !isBottom,
                HeaderFooterDistance = distancePt,
                NumberAlignment = (Word.WdParagraphAlignment)headerFooterIndex
            };
            var portrait = new PortraitSectionsScope { Owner = owner };
            portrait.Apply();
            var landscape = new LandscapeSectionsScope { Owner = owner };
            landscape.Apply();
            return portrait.UpdatedCount + landscape.UpdatedCount;
        }

        // Writes a page-number field into the header or footer, aligned and in the font the thesis layout asks for.
        private static void FormatHeaderFooter(Word.HeaderFooter headerFooter, Word.WdParagraphAlignment alignment, string fontName, float fontSize)
        {
            // A null header or footer is skipped.
            if (headerFooter == null) return;
            Word.Range range = headerFooter.Range;
            // Any existing content is removed, so the story holds only the page field afterwards.
            range.Text = "";
            object fieldType = Word.WdFieldType.wdFieldPage;
            object missing = System.Reflection.Missing.Value;
            // Passing the story's own range places the PAGE field there, replacing that range.
            range.Fields.Add(range, ref fieldType, ref missing, ref missing);
            // The range is read again so that font and alignment cover the whole story, including
            // the field just added.
            range = headerFooter.Range;
            range.Font.Name = fontName;
            range.Font.Size = fontSize;
            range.ParagraphFormat.Alignment = alignment;
        }
    }
}
