/*
 * Applies fixed Word formatting rules through small state-holder classes nested in the sidebar
 * view: abstract paragraphs, inserted captions, roman-then-arabic page numbering, removal of empty
 * paragraphs, text normalization by find-and-replace, and footnote styling. Each worker class is
 * filled through public fields and then run by a single Insert, Apply or FormatAbstract call that
 * works directly on the Word interop objects it was given. Most steps sit in their own try/catch,
 * so one failing Word call skips that step and the rest still run. Several classes carry only
 * fields and have no behaviour of their own here.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        private sealed partial class AbstractFormatting
        {
            /// <summary>
            /// The paragraphs of this range are the only ones FormatAbstract touches, and it must
            /// be set before the call.
            /// </summary>
            public Range AbstractRange;
            /// <summary>
            /// When true, plain body paragraphs of the abstract are set italic; the heading and
            /// prefix-matched paragraphs ignore it.
            /// </summary>
            public bool IsEnglish;

            /// <summary>
            /// Puts each non-blank paragraph in one of three styles. A paragraph equal to either
            /// azm.ben.cg or azm.ben.cG, ignoring case, becomes the centred bold heading. One
            /// starting with azm.ben.pT or azm.ben.pt becomes justified italic with 6 pt before and
            /// after. Any other paragraph becomes justified body text whose italic follows
            /// IsEnglish. All three use the font from azm.ben.di at 12 pt with single spacing.
            /// </summary>
            public void FormatAbstract()
            {
                Paragraph paragraph;
                string text;
                // The enumerator is walked by hand and disposed in the finally block, the same
                // pattern a foreach would produce.
                System.Collections.IEnumerator enumerator = AbstractRange.Paragraphs.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        paragraph = (Paragraph)enumerator.Current;
                        // Trim strips the trailing paragraph mark and surrounding whitespace, so
                        // exact-match tests compare only the visible text.
                        text = (paragraph.Range.Text ?? azm.ben.aK()).Trim();
                        // Blank and whitespace-only paragraphs are left exactly as they are.
                        if (string.IsNullOrEmpty(text))
                        {
                            continue;
                        }

                        // Exact equality is tested before the starts-with branch, so a paragraph
                        // matching both tests gets the heading style.
                        if (text.Equals(azm.ben.cg(), StringComparison.OrdinalIgnoreCase) || text.Equals(azm.ben.cG(), StringComparison.OrdinalIgnoreCase))
                        {
                            paragraph.Range.Font.Name = azm.ben.di();
                            paragraph.Range.Font.Size = 12f;
                            paragraph.Range.Font.Bold = 1;
                            paragraph.Range.Font.Italic = 0;
                            paragraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                            paragraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                            paragraph.Range.ParagraphFormat.SpaceBefore = 0f;
                            paragraph.Range.ParagraphFormat.SpaceAfter = 12f;
                        }
                        else if (text.StartsWith(azm.ben.pT(), StringComparison.OrdinalIgnoreCase) || text.StartsWith(azm.ben.pt(), StringComparison.OrdinalIgnoreCase))
                        {
                            // Unlike the other branches, SpaceBefore is 6 pt here, so these lines
                            // stand apart from the body text above them.
                            paragraph.Range.Font.Name = azm.ben.di();
                            paragraph.Range.Font.Size = 12f;
                            paragraph.Range.Font.Bold = 0;
                            paragraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                            paragraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                            paragraph.Range.ParagraphFormat.SpaceBefore = 6f;
                            paragraph.Range.ParagraphFormat.SpaceAfter = 6f;
                            paragraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                            paragraph.Range.Font.Italic = 1;
                        }
                        else
                        {
                            paragraph.Range.Font.Name = azm.ben.di();
                            paragraph.Range.Font.Size = 12f;
                            paragraph.Range.Font.Bold = 0;
                            // Word's COM interface takes 1 and 0 for true and false here.
                            paragraph.Range.Font.Italic = IsEnglish ? 1 : 0;
                            paragraph.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                            paragraph.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                            paragraph.Range.ParagraphFormat.SpaceBefore = 0f;
                            paragraph.Range.ParagraphFormat.SpaceAfter = 6f;
                            paragraph.Range.ParagraphFormat.FirstLineIndent = 0f;
                        }
                    }
                }
                finally
                {
                    // The enumerator is disposed even when a Word call inside the loop throws.
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Inserts one centred caption paragraph at the selection, or at the document content when
        /// no selection is given, and bolds its leading prefix.
        /// </summary>
        private sealed class CaptionInsertion
        {
            /// <summary>
            /// Chooses the spacing: a caption below its object gets 6 pt before and 12 pt after,
            /// and one above gets the reverse.
            /// </summary>
            public bool isBelow;
            public string label;
            public int chapterNumber;
            public int itemNumber;
            public string captionText;
            public Document document;
            public Selection selection;
            public CaptionInsertion()
            {
            }
            public void Insert()
            {
                // With no selection the range covers the whole document, so the new paragraph goes
                // at the start of the document.
                Range range = selection != null ? selection.Range : document.Content;
                range.InsertParagraphBefore();
                // collapseRange refers to the same Range object as range, so collapsing it
                // collapses range itself to its start point.
                Range collapseRange = range;
                object direction = WdCollapseDirection.wdCollapseStart;
                collapseRange.Collapse(ref direction);
                // Assigning Text to the collapsed range inserts the caption and widens range over
                // it, so the font and paragraph settings below cover only the new text.
                range.Text = captionText + azm.ben.Et();
                range.Font.Name = azm.ben.di();
                range.Font.Size = 11f;
                range.Font.Bold = 0;
                range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                if (isBelow)
                {
                    range.ParagraphFormat.SpaceBefore = 6f;
                    range.ParagraphFormat.SpaceAfter = 12f;
                }
                else
                {
                    range.ParagraphFormat.SpaceBefore = 12f;
                    range.ParagraphFormat.SpaceAfter = 6f;
                }

                // label, chapterNumber and itemNumber are used only to size the bold span. The
                // formatted prefix's length decides how many leading characters become bold, which
                // matches the label only when captionText begins with that same formatted string.
                string prefix = string.Format(azm.ben.aVM(), label, chapterNumber, itemNumber);
                // A duplicate is trimmed so that range keeps covering the whole caption.
                Range prefixRange = range.Duplicate;
                prefixRange.End = prefixRange.Start + prefix.Length;
                prefixRange.Font.Bold = 1;
            }
        }
        /// <summary>
        /// Carries the application, document and selection; it has no methods of its own.
        /// </summary>
        private sealed class SelectionFormattingScope
        {
            public Application application;
            public Document document;
            public Selection selection;
            public SelectionFormattingScope()
            {
            }
        }
        /// <summary>
        /// Splits the document into front matter and body at the first paragraph matching the
        /// azm.ben.aVw pattern. Front-matter sections get lowercase roman numbers in a centred
        /// footer. Body sections get arabic numbers, centred on each section's first page and
        /// right-aligned in the header on later pages.
        /// </summary>
        private sealed class PageNumberingSetup
        {
            public Application application;
            /// <summary>
            /// Set by Apply to the 1-based number of the first body section; it stays 1 when no
            /// split point is found and the document has a single section.
            /// </summary>
            public int bodySection;
            /// <summary>
            /// Set to true only when Apply inserted a next-page section break before the heading;
            /// it is never reset to false here.
            /// </summary>
            public bool sectionBreakInserted;
            public Document document;
            public PageNumberingSetup()
            {
            }
            public void Apply()
            {
                Paragraph heading = null;
                int index;
                string text;
                // Finds the first matching paragraph, testing against trimmed text with case
                // ignored; later matches are not considered.
                for (index = 1; index <= document.Paragraphs.Count; index++)
                {
                    text = (document.Paragraphs[index].Range.Text ?? azm.ben.aK()).Trim();
                    if (Regex.IsMatch(text, azm.ben.aVw(), RegexOptions.IgnoreCase))
                    {
                        heading = document.Paragraphs[index];
                        break;
                    }
                }

                if (heading != null)
                {
                    // If the section lookup throws, the default of 1 is kept, so a section break
                    // is still inserted.
                    int headingSection = 1;
                    try
                    {
                        headingSection = (int)heading.Range.get_Information(WdInformation.wdActiveEndSectionNumber);
                    }
                    catch
                    {
                    }

                    // A break is inserted only when the heading is still in section 1. A heading
                    // already in a later section is treated as the existing start of the body.
                    if (headingSection == 1)
                    {
                        // Collapsing the shared Range object to its start puts the next-page break
                        // right before the heading text.
                        Range headingRange = heading.Range;
                        Range collapseRange = headingRange;
                        object direction = WdCollapseDirection.wdCollapseStart;
                        collapseRange.Collapse(ref direction);
                        Range breakRange = headingRange;
                        object breakType = WdBreakType.wdSectionBreakNextPage;
                        breakRange.InsertBreak(ref breakType);
                        sectionBreakInserted = true;
                    }
                }

                if (heading != null)
                {
                    try
                    {
                        // Read again after the possible break. For example, a one-section document
                        // whose heading was in section 1 now has the heading in section 2, so
                        // bodySection becomes 2.
                        bodySection = (int)heading.Range.get_Information(WdInformation.wdActiveEndSectionNumber);
                    }
                    catch
                    {
                        // The fallback assumes section 2 is the body whenever the document has at
                        // least two sections.
                        bodySection = document.Sections.Count >= 2 ? 2 : 1;
                    }
                }
                else
                {
                    bodySection = document.Sections.Count >= 2 ? 2 : 1;
                }

                // The 1.75 cm header and footer distance is converted to points once and reused
                // for every section.
                float distance = application.CentimetersToPoints(1.75f);
                // Front matter is sections 1 to bodySection−1. When bodySection is 1 the whole
                // single-section document is treated as front matter and gets roman numbering.
                int lastFrontSection = bodySection > 1 ? (bodySection - 1) : 1;
                for (int sectionIndex = 1; sectionIndex <= lastFrontSection; sectionIndex++)
                {
                    try
                    {
                        Section section = document.Sections[sectionIndex];
                        section.PageSetup.FooterDistance = distance;
                        section.PageSetup.HeaderDistance = distance;
                        // -1 is Word's COM value for true, so each section gets its own first-page
                        // header and footer.
                        section.PageSetup.DifferentFirstPageHeaderFooter = -1;
                        try
                        {
                            // The first-page header and footer and the primary header are
                            // overwritten with the azm.ben.aK string, and only the primary footer
                            // receives a page number field.
                            section.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.Text = azm.ben.aK();
                        }
                        catch
                        {
                        }

                        try
                        {
                            section.Footers[WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.Text = azm.ben.aK();
                        }
                        catch
                        {
                        }

                        try
                        {
                            section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = azm.ben.aK();
                        }
                        catch
                        {
                        }

                        HeaderFooter footer = section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
                        // The centred footer field uses the azm.ben.di font at 12 pt.
                        SidebarWpfView.InsertPageNumberField(footer, WdParagraphAlignment.wdAlignParagraphCenter, azm.ben.di(), 12f);
                        try
                        {
                            footer.PageNumbers.NumberStyle = WdPageNumberStyle.wdPageNumberStyleLowercaseRoman;
                            // Only section 1 restarts at 1. Later front sections keep counting, so
                            // roman numbering runs on without a break across the front matter.
                            if (sectionIndex == 1)
                            {
                                footer.PageNumbers.RestartNumberingAtSection = true;
                                footer.PageNumbers.StartingNumber = 1;
                            }
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {
                    }
                }

                // Body numbering runs only when a body section other than the first exists; a
                // single-section document skips this loop.
                if (bodySection <= document.Sections.Count && bodySection > 1)
                {
                    for (int sectionIndex = bodySection; sectionIndex <= document.Sections.Count; sectionIndex++)
                    {
                        try
                        {
                            Section section = document.Sections[sectionIndex];
                            section.PageSetup.FooterDistance = distance;
                            section.PageSetup.HeaderDistance = distance;
                            section.PageSetup.DifferentFirstPageHeaderFooter = -1;
                            // Only the first body section is unlinked from the previous section,
                            // so its headers and footers stop inheriting the front matter's. Later
                            // body sections stay linked.
                            if (sectionIndex == bodySection)
                            {
                                try
                                {
                                    // Each unlink has its own try so that one failure does not
                                    // block the others.
                                    section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                                }
                                catch
                                {
                                }

                                try
                                {
                                    section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                                }
                                catch
                                {
                                }

                                try
                                {
                                    section.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage].LinkToPrevious = false;
                                }
                                catch
                                {
                                }

                                try
                                {
                                    section.Footers[WdHeaderFooterIndex.wdHeaderFooterFirstPage].LinkToPrevious = false;
                                }
                                catch
                                {
                                }
                            }

                            try
                            {
                                section.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range.Text = azm.ben.aK();
                            }
                            catch
                            {
                            }

                            // On each body section's first page the number sits centred in the
                            // footer, and the first-page header is overwritten with the azm.ben.aK
                            // string.
                            HeaderFooter firstPageFooter = section.Footers[WdHeaderFooterIndex.wdHeaderFooterFirstPage];
                            SidebarWpfView.InsertPageNumberField(firstPageFooter, WdParagraphAlignment.wdAlignParagraphCenter, azm.ben.di(), 12f);
                            try
                            {
                                firstPageFooter.PageNumbers.NumberStyle = WdPageNumberStyle.wdPageNumberStyleArabic;
                                // Arabic numbering restarts at 1 only at the first body section;
                                // later body sections continue from it.
                                if (sectionIndex == bodySection)
                                {
                                    firstPageFooter.PageNumbers.RestartNumberingAtSection = true;
                                    firstPageFooter.PageNumbers.StartingNumber = 1;
                                }
                                else
                                {
                                    // Turning restart off keeps the body's count continuous across
                                    // the following sections.
                                    firstPageFooter.PageNumbers.RestartNumberingAtSection = false;
                                }
                            }
                            catch
                            {
                            }

                            // After the first page, the primary footer is overwritten and the
                            // number moves to a right-aligned field in the primary header.
                            try
                            {
                                section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = azm.ben.aK();
                            }
                            catch
                            {
                            }

                            HeaderFooter primaryHeader = section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
                            SidebarWpfView.InsertPageNumberField(primaryHeader, WdParagraphAlignment.wdAlignParagraphRight, azm.ben.di(), 12f);
                            try
                            {
                                primaryHeader.PageNumbers.NumberStyle = WdPageNumberStyle.wdPageNumberStyleArabic;
                                primaryHeader.PageNumbers.RestartNumberingAtSection = false;
                            }
                            catch
                            {
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Removes empty paragraphs in two stages: a repeated document-wide replace-all, then a
        /// backward sweep that deletes paragraphs left with no visible content.
        /// </summary>
        private sealed class EmptyParagraphCleanup
        {
            /// <summary>
            /// Counts the paragraphs deleted in the sweep; the replace-all passes are not counted.
            /// </summary>
            public int removedCount;
            public Document document;
            public EmptyParagraphCleanup()
            {
            }
            public void Apply()
            {
                // Missing.Value fills every optional COM argument that Execute does not need.
                object missing = System.Reflection.Missing.Value;
                try
                {
                    Find find = document.Content.Find;
                    find.ClearFormatting();
                    find.Replacement.ClearFormatting();
                    find.Text = azm.ben.BK();
                    find.Replacement.Text = azm.ben.Bk();
                    find.Forward = true;
                    // wdFindContinue lets each replace-all wrap around and cover the whole
                    // document content, not only the text after the start point.
                    find.Wrap = WdFindWrap.wdFindContinue;
                    find.MatchWildcards = false;
                    // Up to five replace-all passes run, stopping early once Execute reports
                    // nothing found. This catches matches that only appear after an earlier pass
                    // has replaced text.
                    for (int pass = 0; pass < 5; pass++)
                    {
                        object replace = WdReplace.wdReplaceAll;
                        // Only the Replace argument is given, so the Find object's own Text,
                        // Replacement and option settings drive the operation.
                        if (!find.Execute(ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref replace, ref missing, ref missing, ref missing, ref missing))
                        {
                            break;
                        }
                    }
                }
                catch
                {
                }

                // The loop runs from the last paragraph to the first, so deleting one paragraph
                // does not shift the indexes of paragraphs not yet visited.
                for (int index = document.Paragraphs.Count; index >= 1; index--)
                {
                    try
                    {
                        Paragraph paragraph = document.Paragraphs[index];
                        // Five marker strings from azm.ben are stripped out. A paragraph that
                        // contains only those markers is treated as empty.
                        string text = (paragraph.Range.Text ?? azm.ben.aK()).Replace(azm.ben.BL(), azm.ben.aK()).Replace(azm.ben.Bl(), azm.ben.aK()).Replace(azm.ben.Bk(), azm.ben.aK()).Replace(azm.ben.BM(), azm.ben.aK()).Replace(azm.ben.Bm(), azm.ben.aK());
                        // A paragraph is deleted only if it is empty after stripping, holds at
                        // most one character (its paragraph mark), and ends before the document's
                        // end. That third test means the final paragraph is never deleted.
                        if (string.IsNullOrEmpty(text) && paragraph.Range.Characters.Count <= 1 && paragraph.Range.End < document.Content.End)
                        {
                            Range paragraphRange = paragraph.Range;
                            paragraphRange.Delete(ref missing, ref missing);
                            removedCount++;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Holds the application, document and selection for body-paragraph formatting; Apply only
        /// picks the target range and passes it on.
        /// </summary>
        private sealed class ParagraphFormattingScope
        {
            public Application application;
            public Document document;
            public Selection selection;
            public ParagraphFormattingScope()
            {
            }
            /// <summary>
            /// These properties read and write the same fields that Apply uses, so setting a field
            /// or its property has the same effect.
            /// </summary>
            public Document Document { get { return document; } set { document = value; } }
            public Selection Selection { get { return selection; } set { selection = value; } }
            public Application Application { get { return application; } set { application = value; } }
            public void Apply()
            {
                // The selection is used only if its trimmed text is longer than 2 characters. A
                // selection of two characters or fewer, or no selection, formats the whole
                // document content instead.
                Range target = selection != null && (selection.Text ?? azm.ben.aK()).Trim().Length > 2 ? selection.Range : document.Content;
                FormatBodyParagraphs(application, target);
            }
        }
        /// <summary>
        /// Carries the application, document and selection; it has no methods of its own.
        /// </summary>
        private sealed class LayoutFormattingScope
        {
            public Application application;
            public Document document;
            public Selection selection;
            public LayoutFormattingScope()
            {
            }
        }
        /// <summary>
        /// Carries a document and a selection; it has no methods of its own.
        /// </summary>
        private sealed class DocumentSelectionScope
        {
            public Document document;
            public Selection selection;
            public DocumentSelectionScope()
            {
            }
        }
        /// <summary>
        /// Runs a fixed series of literal find-and-replace operations, then one wildcard replace,
        /// over the selection or the whole document.
        /// </summary>
        private sealed class TextNormalization
        {
            /// <summary>
            /// Counts operations whose Execute reported a match, not the number of replacements
            /// made, so it is at most 8 per Apply call.
            /// </summary>
            public int replacedCount;
            public Document document;
            public Selection selection;
            public bool selectionOnly;
            public TextNormalization()
            {
            }
            public void Apply()
            {
                // The selection is used only when selectionOnly is true and a selection was
                // supplied; otherwise the whole document content is processed.
                Range range = selectionOnly && selection != null ? selection.Range : document.Content;
                // The 14 entries form 7 find/replacement pairs: each even index is the search text
                // and the odd index after it is its replacement.
                string[] pairs = new string[] { azm.ben.avs(), azm.ben.Ks(), azm.ben.avT(), azm.ben.dX(), azm.ben.avt(), azm.ben.Er(), azm.ben.avU(), azm.ben.avu(), azm.ben.avV(), azm.ben.KT(), azm.ben.avv(), azm.ben.ee(), azm.ben.avW(), azm.ben.kf() };
                object missing = System.Reflection.Missing.Value;
                // Stepping by 2 keeps index on a search entry; index + 1 is always in range
                // because the array length is even.
                for (int index = 0; index < pairs.Length; index += 2)
                {
                    try
                    {
                        Find find = range.Find;
                        find.ClearFormatting();
                        find.Replacement.ClearFormatting();
                        find.Text = pairs[index];
                        find.Replacement.Text = pairs[index + 1];
                        find.Forward = true;
                        // wdFindStop keeps each replace-all inside the chosen range rather than
                        // wrapping out to the rest of the document.
                        find.Wrap = WdFindWrap.wdFindStop;
                        find.MatchWildcards = false;
                        object replace = WdReplace.wdReplaceAll;
                        // A pair that throws is skipped and later pairs still run.
                        if (find.Execute(ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref replace, ref missing, ref missing, ref missing, ref missing))
                        {
                            replacedCount++;
                        }
                    }
                    catch
                    {
                    }
                }

                try
                {
                    Find wildcardFind = range.Find;
                    wildcardFind.ClearFormatting();
                    wildcardFind.Replacement.ClearFormatting();
                    // This last pass uses Word wildcard syntax, so the azm.ben.avw pattern is read
                    // as a pattern rather than as literal text.
                    wildcardFind.MatchWildcards = true;
                    wildcardFind.Text = azm.ben.avw();
                    wildcardFind.Replacement.Text = azm.ben.avX();
                    object replaceAll = WdReplace.wdReplaceAll;
                    if (wildcardFind.Execute(ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref replaceAll, ref missing, ref missing, ref missing, ref missing))
                    {
                        replacedCount++;
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Carries the application, document, selection, a replacements map, a term list and a
        /// count; it has no methods of its own.
        /// </summary>
        private sealed class TermReplacementScope
        {
            public Application application;
            public Dictionary<string, string> replacements;
            public List<string> terms;
            public int count;
            public Document document;
            public Selection selection;
            public TermReplacementScope()
            {
            }
        }
        /// <summary>
        /// Carries a document and a selection; it has no methods of its own.
        /// </summary>
        private sealed class SelectionEditScope
        {
            public Document document;
            public Selection selection;
            public SelectionEditScope()
            {
            }
        }
        /// <summary>
        /// Gives each footnote the azm.ben.di font at 10 pt, justified, single spaced, with 2 pt
        /// after and a 0.75 cm first-line indent.
        /// </summary>
        private sealed class FootnoteFormatting
        {
            /// <summary>
            /// Sets how many footnotes Apply walks. Word's Footnotes collection is 1-based, so the
            /// loop runs from 1 to this value inclusive.
            /// </summary>
            public int footnoteCount;
            public Application application;
            public Document document;
            public FootnoteFormatting()
            {
            }
            public void Apply()
            {
                // Any footnote whose lookup or formatting throws is skipped, and the loop moves on
                // to the next index.
                for (int index = 1; index <= footnoteCount; index++)
                {
                    try
                    {
                        Footnote footnote = document.Footnotes[index];
                        Range range = footnote.Range;
                        range.Font.Name = azm.ben.di();
                        range.Font.Size = 10f;
                        range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                        range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
                        range.ParagraphFormat.SpaceBefore = 0f;
                        range.ParagraphFormat.SpaceAfter = 2f;
                        // The indent is converted from centimetres to points through the
                        // application.
                        range.ParagraphFormat.FirstLineIndent = application.CentimetersToPoints(0.75f);
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Carries an application, a range and a count; it has no methods of its own.
        /// </summary>
        private sealed class RangeScope
        {
            public Application application;
            public Range range;
            public int count;
            public RangeScope()
            {
            }
        }
        private sealed partial class BG
        {
            /// <summary>
            /// These three fields hold an Application, a Document and a Selection; nothing in this
            /// class reads them.
            /// </summary>
            public Application cje;
            public Document cjf;
            public Selection cjg;
            public BG()
            {
            }
        }
    }
}
