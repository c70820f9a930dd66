/*
 * Builds and reformats parts of a Word document through the Word interop API. Each job is a nested
 * helper class of the sidebar view that takes its inputs as public fields and does its work in one
 * method call. The schedule inserter places a caption and a 10-row, 8-column table at the
 * selection or at the document end. The table formatter restyles an existing table with top,
 * bottom and header rules, the title-page inserter puts title text in its own vertically centred
 * section, the cleanup runs a fixed series of find-and-replace passes, and the remover deletes one
 * table. Many optional steps sit in empty catch blocks, so a failure there leaves that setting as
 * it was and the rest of the work continues.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AsistenSkripsi.TaskPane;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        private sealed partial class ResearchScheduleInserter
        {
            /// <summary>
            /// Used only to convert centimetre column widths to points. If it is null, the width
            /// step throws inside its try and the table keeps its autofit widths.
            /// </summary>
            public Word.Application Application;
            public Word.Document Document;
            public Word.Selection Selection;

            /// <summary>
            /// Document must be set, because the fallback range and Tables.Add use it outside any
            /// try. The method writes the caption, fills the table from a jagged array, merges the
            /// last row into a note and then fixes the column widths.
            /// </summary>
            public void InsertScheduleTable()
            {
                // With a selection, the caption goes at the selection's range. Without one, the
                // whole content range is collapsed to its end, so the insertion lands after the
                // last character.
                Word.Range range = Selection != null ? Selection.Range : Document.Content;
                if (Selection == null)
                {
                    range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                }
                // InsertParagraphBefore adds a paragraph mark in front of the range. Collapsing to
                // the start then places the caption at the beginning of that new paragraph, and
                // assigning Text makes the range cover the inserted caption.
                range.InsertParagraphBefore();
                range.Collapse(Word.WdCollapseDirection.wdCollapseStart);
                range.Text = azm.ben.awm();
                range.Font.Name = azm.ben.di();
                range.Font.Size = 11f;
                range.Font.Bold = 0;
                range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                range.ParagraphFormat.SpaceBefore = 12f;
                range.ParagraphFormat.SpaceAfter = 6f;

                // Bolds only the leading characters of the caption, counted from its start. The
                // count equals the length of the string returned by awN, and the remaining
                // characters stay non-bold from the earlier line.
                Word.Range label = range.Duplicate;
                label.End = label.Start + azm.ben.awN().Length;
                label.Font.Bold = 1;

                Word.Range tableRange = range.Duplicate;
                tableRange.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                // The table is added right after the caption. Its 10 rows are one header, eight
                // schedule rows (rows 2 to 9) and a final note row.
                Word.Table table = Document.Tables.Add(tableRange, 10, 8);
                table.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
                table.Range.Font.Name = azm.ben.di();
                table.Range.Font.Size = 10.5f;
                table.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                table.Range.ParagraphFormat.SpaceBefore = 2f;
                table.Range.ParagraphFormat.SpaceAfter = 2f;
                // Turning all borders off first leaves only the rules set next: 1 pt lines above
                // and below the table and a 0.75 pt line under the header row.
                table.Borders.Enable = 0;
                table.Borders[Word.WdBorderType.wdBorderTop].LineStyle = Word.WdLineStyle.wdLineStyleSingle;
                table.Borders[Word.WdBorderType.wdBorderTop].LineWidth = Word.WdLineWidth.wdLineWidth100pt;
                table.Borders[Word.WdBorderType.wdBorderBottom].LineStyle = Word.WdLineStyle.wdLineStyleSingle;
                table.Borders[Word.WdBorderType.wdBorderBottom].LineWidth = Word.WdLineWidth.wdLineWidth100pt;
                table.Rows[1].Borders[Word.WdBorderType.wdBorderBottom].LineStyle = Word.WdLineStyle.wdLineStyleSingle;
                table.Rows[1].Borders[Word.WdBorderType.wdBorderBottom].LineWidth = Word.WdLineWidth.wdLineWidth075pt;

                Word.Row headerRow = table.Rows[1];
                try
                {
                    // The value -1 is the COM true value, which marks the first row as a heading
                    // row that repeats on each page the table spans. Any failure here is ignored.
                    headerRow.HeadingFormat = -1;
                }
                catch
                {
                }
                headerRow.Range.Font.Bold = 1;
                table.Cell(1, 1).Range.Text = azm.ben.dk();
                table.Cell(1, 2).Range.Text = azm.ben.awn();
                table.Cell(1, 3).Range.Text = azm.ben.awO();
                table.Cell(1, 4).Range.Text = azm.ben.awo();
                table.Cell(1, 5).Range.Text = azm.ben.awP();
                table.Cell(1, 6).Range.Text = azm.ben.awp();
                table.Cell(1, 7).Range.Text = azm.ben.awQ();
                table.Cell(1, 8).Range.Text = azm.ben.awq();
                // Every header cell except column 2, the wide 8 cm column set below, is centred.
                for (int column = 1; column <= 8; column++)
                {
                    if (column != 2)
                    {
                        table.Cell(1, column).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    }
                }

                string mark = azm.ben.awr();
                string blank = azm.ben.aK();
                // Each inner array is one table row: index 0 goes to column 1, index 1 to column
                // 2, and indexes 2 to 7 to columns 3 to 8. The mark values step rightward row by
                // row across the last six columns.
                string[][] rows = new string[][]
                {
                    new string[] { azm.ben.u(), azm.ben.awR(), mark, blank, blank, blank, blank, blank },
                    new string[] { azm.ben.Ft(), azm.ben.awS(), blank, mark, blank, blank, blank, blank },
                    new string[] { azm.ben.FW(), azm.ben.aws(), blank, mark, mark, blank, blank, blank },
                    new string[] { azm.ben.FY(), azm.ben.awT(), blank, blank, mark, mark, blank, blank },
                    new string[] { azm.ben.fA(), azm.ben.awt(), blank, blank, blank, mark, mark, blank },
                    new string[] { azm.ben.Qh(), azm.ben.awU(), blank, blank, blank, blank, mark, blank },
                    new string[] { azm.ben.acz(), azm.ben.awu(), blank, blank, blank, blank, mark, mark },
                    new string[] { azm.ben.awV(), azm.ben.awv(), blank, blank, blank, blank, blank, mark }
                };

                for (int i = 0; i < rows.Length; i++)
                {
                    // Data starts at table row 2 because row 1 is the header. For example, i = 0
                    // fills row 2, and column 3 there reads rows[0][2], which is mark.
                    int rowIndex = i + 2;
                    table.Cell(rowIndex, 1).Range.Text = rows[i][0];
                    table.Cell(rowIndex, 1).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    table.Cell(rowIndex, 2).Range.Text = rows[i][1];
                    for (int column = 3; column <= 8; column++)
                    {
                        string value = rows[i][column - 1];
                        Word.Cell cell = table.Cell(rowIndex, column);
                        cell.Range.Text = value;
                        cell.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                        // Only cells with non-empty text get bold and the fixed shading colour, so
                        // filled cells stand out from the others.
                        if (!string.IsNullOrEmpty(value))
                        {
                            cell.Range.Font.Bold = 1;
                            try
                            {
                                cell.Shading.BackgroundPatternColor = (Word.WdColor)14870768;
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // Merging cell (10,1) through (10,8) turns row 10 into one cell spanning the
                // table. Afterwards Cell(10, 1) refers to that merged cell, which gets the smaller
                // italic note.
                table.Cell(10, 1).Merge(table.Cell(10, 8));
                table.Cell(10, 1).Range.Text = azm.ben.awW();
                table.Cell(10, 1).Range.Font.Italic = 1;
                table.Cell(10, 1).Range.Font.Size = 9.5f;

                try
                {
                    // The widths are set after autofit so they override it, and wdAdjustNone
                    // changes only the named column. The total is 0.9 + 8 + 6 × 1.1 = 15.5 cm.
                    table.Columns[1].SetWidth(Application.CentimetersToPoints(0.9f), Word.WdRulerStyle.wdAdjustNone);
                    table.Columns[2].SetWidth(Application.CentimetersToPoints(8f), Word.WdRulerStyle.wdAdjustNone);
                    for (int column = 3; column <= 8; column++)
                    {
                        table.Columns[column].SetWidth(Application.CentimetersToPoints(1.1f), Word.WdRulerStyle.wdAdjustNone);
                    }
                }
                catch
                {
                }
                try
                {
                    // Keeps each row on one page instead of splitting it across a page break. The
                    // setting is skipped if Word rejects it.
                    table.Rows.AllowBreakAcrossPages = 0;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Restyles a table already in the document to the same ruled look as the schedule table.
        /// The table field must be set before Run.
        /// </summary>
        private sealed class AcademicTableFormatter
        {
            public Word.Table table;

            public void Run()
            {
                table.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
                try
                {
                    // White shading is set on the whole table and then on each row again. Each row
                    // has its own try, so one failing row does not stop the rest.
                    table.Shading.BackgroundPatternColor = Word.WdColor.wdColorWhite;
                    foreach (Word.Row row in table.Rows)
                    {
                        try
                        {
                            row.Shading.BackgroundPatternColor = Word.WdColor.wdColorWhite;
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
                table.Borders.Enable = 0;
                table.Borders[Word.WdBorderType.wdBorderTop].LineStyle = Word.WdLineStyle.wdLineStyleSingle;
                table.Borders[Word.WdBorderType.wdBorderTop].LineWidth = Word.WdLineWidth.wdLineWidth100pt;
                table.Borders[Word.WdBorderType.wdBorderBottom].LineStyle = Word.WdLineStyle.wdLineStyleSingle;
                table.Borders[Word.WdBorderType.wdBorderBottom].LineWidth = Word.WdLineWidth.wdLineWidth100pt;
                // The header-to-body rule is drawn only when a body row exists. With a single row,
                // the header is the whole table and gets only the top and bottom lines.
                if (table.Rows.Count > 1)
                {
                    table.Rows[1].Borders[Word.WdBorderType.wdBorderBottom].LineStyle = Word.WdLineStyle.wdLineStyleSingle;
                    table.Rows[1].Borders[Word.WdBorderType.wdBorderBottom].LineWidth = Word.WdLineWidth.wdLineWidth075pt;
                }

                // Rows[1] is read without a count check, so the table must have at least one row.
                Word.Row headerRow = table.Rows[1];
                headerRow.Range.Font.Name = azm.ben.di();
                headerRow.Range.Font.Size = 10f;
                headerRow.Range.Font.Bold = 1;
                headerRow.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                headerRow.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                try
                {
                    headerRow.HeadingFormat = -1;
                }
                catch
                {
                }

                // The whole-table font is applied after the header settings but sets only name,
                // size and spacing. The header therefore keeps its bold and centring, and both
                // header and body end up at 10 pt.
                table.Range.Font.Name = azm.ben.di();
                table.Range.Font.Size = 10f;
                table.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                table.Range.ParagraphFormat.SpaceBefore = 2f;
                table.Range.ParagraphFormat.SpaceAfter = 2f;
                try
                {
                    table.Rows.AllowBreakAcrossPages = 0;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Inserts a centred title page as its own section, closed by a next-page section break.
        /// The title, subtitle and document fields must be set, and selection may be null.
        /// </summary>
        private sealed class TitlePageInserter
        {
            public string title;
            public string subtitle;
            public Word.Document document;
            public Word.Selection selection;

            public void Run()
            {
                Word.Range range = selection != null ? selection.Range : document.Content;
                if (selection == null)
                {
                    range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                }
                // A next-page section break goes before the title only when something precedes the
                // insertion point. At position 0, the title uses the current first section.
                bool hasContentBefore = range.Start > 0;
                if (hasContentBefore)
                {
                    range.InsertBreak(Word.WdBreakType.wdSectionBreakNextPage);
                    range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                }

                // The range's first section is the one the title will sit in, which is the new
                // section when a break was added.
                Word.Section section = range.Sections[1];
                try
                {
                    // The primary header and footer are unlinked from the previous section before
                    // their text is set, so the change does not reach earlier sections.
                    section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                    section.Headers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = azm.ben.aK();
                    section.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].LinkToPrevious = false;
                    section.Footers[Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = azm.ben.aK();
                }
                catch
                {
                }
                try
                {
                    // Vertical centring applies to the whole section. That is why the title gets
                    // its own section and the following section is reset to top alignment at the
                    // end.
                    section.PageSetup.VerticalAlignment = Word.WdVerticalAlignment.wdAlignVerticalCenter;
                }
                catch
                {
                }

                // Title and subtitle are joined with the separator strings returned by BL and aww.
                // The styling below expects the title, the subtitle and an optional third
                // paragraph, in that order.
                range.Text = title + azm.ben.BL() + subtitle + azm.ben.aww();
                range.Font.Name = azm.ben.di();
                range.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;

                try
                {
                    // Paragraphs are counted from the start of the section, so this relies on the
                    // section beginning with the inserted text. Paragraphs 1 and 2 get 16 pt bold
                    // with 6 pt and 18 pt after them, and a third paragraph gets 10 pt grey
                    // italic.
                    if (section.Range.Paragraphs.Count >= 2)
                    {
                        Word.Paragraph first = section.Range.Paragraphs[1];
                        first.Range.Font.Size = 16f;
                        first.Range.Font.Bold = 1;
                        first.Range.ParagraphFormat.SpaceAfter = 6f;

                        Word.Paragraph second = section.Range.Paragraphs[2];
                        second.Range.Font.Size = 16f;
                        second.Range.Font.Bold = 1;
                        second.Range.ParagraphFormat.SpaceAfter = 18f;

                        if (section.Range.Paragraphs.Count >= 3)
                        {
                            Word.Paragraph third = section.Range.Paragraphs[3];
                            third.Range.Font.Size = 10f;
                            third.Range.Font.Italic = 1;
                            third.Range.Font.ColorIndex = Word.WdColorIndex.wdGray50;
                        }
                    }
                }
                catch
                {
                }

                // A second next-page break after the text closes the title section, so whatever
                // follows starts on a new page in its own section.
                Word.Range end = range.Duplicate;
                end.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                end.InsertBreak(Word.WdBreakType.wdSectionBreakNextPage);
                try
                {
                    // Index + 1 is the section created by that break, and the count check avoids
                    // indexing past the last section. That section is reset to top alignment so
                    // later pages are not centred.
                    if (document.Sections.Count >= section.Index + 1)
                    {
                        Word.Section next = document.Sections[section.Index + 1];
                        next.PageSetup.VerticalAlignment = Word.WdVerticalAlignment.wdAlignVerticalTop;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Runs a fixed sequence of whole-document find-and-replace passes and tallies them. Each
        /// counter rises by one per pass that found a match, not per occurrence replaced.
        /// </summary>
        private sealed class DocumentTextCleanup
        {
            public int firstPatternCount;
            public int secondPatternCount;
            public int literalFixCount;
            public int replacementCount;
            public Word.Document document;

            public void Run()
            {
                Word.Range content = document.Content;
                // A flat list of search and replacement pairs: each even index is search text and
                // the next odd index is its replacement, so the loop steps by 2.
                string[] pairs = new string[]
                {
                    azm.ben.awX(), azm.ben.ee(),
                    azm.ben.awx(), azm.ben.kf(),
                    azm.ben.avv(), azm.ben.ee(),
                    azm.ben.avW(), azm.ben.kf()
                };
                for (int i = 0; i < pairs.Length; i += 2)
                {
                    // Each pair has its own try, so a failing pass does not stop the remaining
                    // pairs.
                    try
                    {
                        if (ReplaceAll(content, pairs[i], pairs[i + 1], false))
                        {
                            replacementCount++;
                        }
                    }
                    catch
                    {
                    }
                }

                try
                {
                    // This pass and the next use wildcard matching, so their search strings are
                    // read as Word wildcard patterns.
                    if (ReplaceAll(content, azm.ben.awY(), azm.ben.awy(), true))
                    {
                        firstPatternCount++;
                    }
                }
                catch
                {
                }

                try
                {
                    if (ReplaceAll(content, azm.ben.awZ(), azm.ben.avX(), true))
                    {
                        secondPatternCount++;
                    }
                }
                catch
                {
                }

                // The three literal fixes share one try, so an exception in one skips the fixes
                // after it in this block.
                try
                {
                    if (ReplaceAll(content, azm.ben.awz(), azm.ben.aXA(), false))
                    {
                        literalFixCount++;
                    }
                    if (ReplaceAll(content, azm.ben.aXa(), azm.ben.aXB(), false))
                    {
                        literalFixCount++;
                    }
                    if (ReplaceAll(content, azm.ben.aXb(), azm.ben.aXC(), false))
                    {
                        literalFixCount++;
                    }
                }
                catch
                {
                }

                try
                {
                    string[] tokens = new string[] { azm.ben.aXc(), azm.ben.aXD(), azm.ben.aXd(), azm.ben.aXE() };
                    foreach (string token in tokens)
                    {
                        // Each search pattern is built as prefix + token + suffix and matched with
                        // wildcards. All four tokens map to the same replacement, and their
                        // matches count toward replacementCount like the first pairs.
                        if (ReplaceAll(content, azm.ben.aXe() + token + azm.ben.aXF(), azm.ben.aXf(), true))
                        {
                            replacementCount++;
                        }
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Reuses the range's Find object, so formatting criteria and the wildcard flag are
            /// reset on every call to keep one pass's settings out of the next. Returns Execute's
            /// result, which is true when at least one match was found.
            /// </summary>
            private static bool ReplaceAll(Word.Range range, string text, string replacement, bool useWildcards)
            {
                Word.Find find = range.Find;
                find.ClearFormatting();
                find.Replacement.ClearFormatting();
                find.MatchWildcards = useWildcards;
                find.Text = text;
                find.Replacement.Text = replacement;
                return find.Execute(Replace: Word.WdReplace.wdReplaceAll);
            }
        }

        private sealed class TableRemover
        {
            public Word.Table table;

            public void Run()
            {
                // Removes the table from the document. The table field must be set before Run.
                table.Delete();
            }
        }

        private sealed partial class BM
        {
            public int ckm;
            public Word.Document ckn;
        }
    }
}
