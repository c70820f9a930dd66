using System;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView
    {
        /// <summary>Chapter and subchapter headings made at the cursor or from the selected lines.</summary>
        private static class SmartHeadingFormatter
        {
            /// <summary>The selected lines (or a new "BAB …" title at the cursor) as a chapter heading: centred, bold, capitals, Heading 1, on a new page.</summary>
            public static void ApplyChapterFormat(Selection selection)
            {
                Range range = selection.Range;
                if ((range.Text ?? string.Empty).Trim().Length == 0)
                {
                    range.Text = "BAB [NOMOR]\r[JUDUL BAB]\r";
                }
                for (int i = 1; i <= range.Paragraphs.Count; i++)
                {
                    Range line = range.Paragraphs[i].Range;
                    if ((line.Text ?? string.Empty).Trim().Length == 0) continue;
                    SetHeadingFormat(line, WdBuiltinStyle.wdStyleHeading1, WdParagraphAlignment.wdAlignParagraphCenter);
                    line.Case = WdCharacterCase.wdUpperCase;
                }
                Document doc = range.Document;
                int start = range.Paragraphs[1].Range.Start;
                if (start > 0 && doc.Range(start - 1, start).Text != "\f")
                {
                    doc.Range(start, start).InsertBreak(WdBreakType.wdPageBreak);
                }
            }

            /// <summary>The selected lines (or the placeholder at the cursor) as a subchapter heading: left, bold, Heading 2.</summary>
            public static void ApplySubsectionFormat(Selection selection, string placeholder)
            {
                Range range = selection.Range;
                if ((range.Text ?? string.Empty).Trim().Length == 0)
                {
                    range.Text = placeholder + "\r";
                }
                for (int i = 1; i <= range.Paragraphs.Count; i++)
                {
                    Range line = range.Paragraphs[i].Range;
                    if ((line.Text ?? string.Empty).Trim().Length == 0) continue;
                    SetHeadingFormat(line, WdBuiltinStyle.wdStyleHeading2, WdParagraphAlignment.wdAlignParagraphLeft);
                }
            }
        }

        /// <summary>A line of AI output without its Markdown: heading marks, bold/italic/code marks, and list bullets become plain text.</summary>
        private string CleanUnformattedText(string text)
        {
            string clean = Regex.Replace(text ?? string.Empty, @"^#{1,6}\s*", string.Empty);
            clean = Regex.Replace(clean, @"^\s*[-*+]\s+", "• ");
            clean = Regex.Replace(clean, @"(\*\*|__|\*|`)", string.Empty);
            clean = Regex.Replace(clean, @"\[(.+?)\]\((https?://[^)]+)\)", "$1 ($2)");
            return clean.Trim();
        }

        /// <summary>In a one-page document: the paragraph at the cursor (or a new placeholder line before it) becomes a centred Heading 1.</summary>
        private void InsertHeadingOnSinglePage(Selection selection, bool replaceSelection)
        {
            Range paragraph = selection.Range.Paragraphs[1].Range;
            if (!replaceSelection)
            {
                Range at = paragraph.Duplicate;
                at.Collapse(WdCollapseDirection.wdCollapseStart);
                at.Text = "[JUDUL]\r";
                paragraph = at.Paragraphs[1].Range;
            }
            SetHeadingFormat(paragraph, WdBuiltinStyle.wdStyleHeading1, WdParagraphAlignment.wdAlignParagraphCenter);
            paragraph.Case = WdCharacterCase.wdUpperCase;
        }

        /// <summary>On the given page: its first paragraph (or a new placeholder line at its top) becomes a centred Heading 1.</summary>
        private void InsertHeadingAtPage(Document doc, Selection selection, int page, bool replaceSelection)
        {
            Range top = doc.GoTo(WdGoToItem.wdGoToPage, WdGoToDirection.wdGoToAbsolute, page);
            Range paragraph = top.Paragraphs[1].Range;
            if (!replaceSelection)
            {
                Range at = doc.Range(paragraph.Start, paragraph.Start);
                at.Text = "[JUDUL]\r";
                paragraph = at.Paragraphs[1].Range;
            }
            SetHeadingFormat(paragraph, WdBuiltinStyle.wdStyleHeading1, WdParagraphAlignment.wdAlignParagraphCenter);
            paragraph.Case = WdCharacterCase.wdUpperCase;
            paragraph.Select();
        }

        /// <summary>
        /// Tidies existing headers and footers: Times New Roman 12, 1.75 cm from the edge, and every section after the one
        /// that starts the body (BAB I) linked to the previous one so numbering runs on.
        /// </summary>
        private void RepairHeadersAndPageNumbers(Document doc)
        {
            Application app = doc.Application;
            int bodySection = 1;
            foreach (Paragraph paragraph in doc.Paragraphs)
            {
                if (Regex.IsMatch((paragraph.Range.Text ?? string.Empty).Trim(), azm.ben.aVw(), RegexOptions.IgnoreCase))
                {
                    bodySection = (int)paragraph.Range.get_Information(WdInformation.wdActiveEndSectionNumber);
                    break;
                }
            }
            for (int i = 1; i <= doc.Sections.Count; i++)
            {
                Section section = doc.Sections[i];
                section.PageSetup.HeaderDistance = app.CentimetersToPoints(1.75f);
                section.PageSetup.FooterDistance = app.CentimetersToPoints(1.75f);
                foreach (WdHeaderFooterIndex index in new[] { WdHeaderFooterIndex.wdHeaderFooterPrimary, WdHeaderFooterIndex.wdHeaderFooterFirstPage })
                {
                    if (i > bodySection)
                    {
                        section.Headers[index].LinkToPrevious = true;
                        section.Footers[index].LinkToPrevious = true;
                    }
                    foreach (HeaderFooter hf in new[] { section.Headers[index], section.Footers[index] })
                    {
                        hf.Range.Font.Name = azm.ben.di();
                        hf.Range.Font.Size = 12f;
                    }
                }
                if (i > bodySection)
                {
                    section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].PageNumbers.RestartNumberingAtSection = false;
                }
            }
        }

        /// <summary>
        /// A page number in every section's header (or footer), aligned as asked; with a start number the numbering of the
        /// first section starts there. Returns how many sections got a number.
        /// </summary>
        private int InsertAcademicPageNumbers(Document doc, int headerFooterIndex, bool isBottom, int startPageNum)
        {
            int count = 0;
            WdParagraphAlignment alignment = (WdParagraphAlignment)headerFooterIndex;
            for (int i = 1; i <= doc.Sections.Count; i++)
            {
                Section section = doc.Sections[i];
                HeaderFooter target = isBottom ? section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary] : section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
                if (i > 1 && target.LinkToPrevious) continue;
                InsertPageNumberField(target, alignment, azm.ben.di(), 12f);
                if (i == 1 && startPageNum > 0)
                {
                    target.PageNumbers.RestartNumberingAtSection = true;
                    target.PageNumbers.StartingNumber = startPageNum;
                }
                count++;
            }
            return count;
        }
    }
}
