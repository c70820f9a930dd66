/*
 * Holds the Word-editing steps behind sidebar commands. Most small classes here keep their inputs
 * in public fields next to a CommandContext, and one Run or Apply method acts on the document or
 * the selection through Word interop. The caller fills the fields first, then calls the method,
 * then reads counters such as RemovedCount, Passes, Count or Summary for the outcome. The setting
 * classes carry only values and are read by the matching state class. Several state classes use
 * SelectionOnly to choose between the current selection and the whole document content.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        private sealed partial class EmptyParagraphRemovalState
        {
            public void RemoveEmptyParagraphs()
            {
                // Walks paragraphs from last to first, so deleting one does not shift the 1-based
                // indexes of paragraphs that have not been visited yet.
                for (int i = Context.Document.Paragraphs.Count; i >= 1; i--)
                {
                    Paragraph paragraph = Context.Document.Paragraphs[i];
                    // Removes several fixed marker strings from the paragraph text, so a paragraph
                    // that holds only these markers counts as empty.
                    string text = (paragraph.Range.Text ?? azm.ben.aK())
                        .Replace(azm.ben.BL(), azm.ben.aK())
                        .Replace(azm.ben.Bl(), azm.ben.aK())
                        .Replace(azm.ben.Bk(), azm.ben.aK())
                        .Replace(azm.ben.BM(), azm.ben.aK())
                        .Replace(azm.ben.Bm(), azm.ben.aK());
                    // Both tests must pass: the cleaned text is empty and the range holds at most
                    // one character, normally just its paragraph mark.
                    if (string.IsNullOrEmpty(text) && paragraph.Range.Characters.Count <= 1)
                    {
                        try
                        {
                            // Skips the paragraph whose end reaches the end of the document
                            // content, so the final paragraph is never deleted.
                            if (paragraph.Range.End < Context.Document.Content.End)
                            {
                                Range range = paragraph.Range;
                                // If Delete throws, the empty catch keeps the paragraph, leaves
                                // RemovedCount unchanged and moves on to the previous index.
                                range.Delete();
                                RemovedCount++;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        private sealed class CollapseRepeatsState
        {
            public SidebarWpfView.CommandContext Context;
            public int Passes;

            public void Run()
            {
                Range content = Context.Document.Content;
                Find find = content.Find;
                find.ClearFormatting();
                find.Replacement.ClearFormatting();
                find.Text = azm.ben.BK();
                find.Replacement.Text = azm.ben.Bk();
                find.MatchCase = false;
                find.MatchWholeWord = false;
                // Runs replace-all again after each pass that finds a match, because one
                // replacement can form a new match; the loop ends when Execute finds nothing.
                while (find.Execute(Replace: WdReplace.wdReplaceAll))
                {
                    Passes++;
                    // Caps the repeats: after the 26th successful pass Passes is 26, which is more
                    // than 25, so Run returns even if matches remain.
                    if (Passes > 25)
                    {
                        return;
                    }
                }
            }
        }

        private sealed class MarginState
        {
            public SidebarWpfView.CommandContext Context;
            public float Top;
            public float Left;
            public float Right;
            public float Bottom;

            public void Apply()
            {
                // A margin is set only when its value is positive; zero or a negative value keeps
                // the document's current margin. Values are in centimetres, so 2.54 becomes 72
                // points.
                if (Top > 0f)
                {
                    Context.Document.PageSetup.TopMargin = Context.Application.CentimetersToPoints(Top);
                }
                if (Left > 0f)
                {
                    Context.Document.PageSetup.LeftMargin = Context.Application.CentimetersToPoints(Left);
                }
                if (Right > 0f)
                {
                    Context.Document.PageSetup.RightMargin = Context.Application.CentimetersToPoints(Right);
                }
                if (Bottom > 0f)
                {
                    Context.Document.PageSetup.BottomMargin = Context.Application.CentimetersToPoints(Bottom);
                }
                // Checks the command text with ordinal, case-sensitive Contains. The 1.5-line
                // group is checked first and returns, so it wins when words from both groups
                // appear.
                if (Context.CommandMessage.Contains(azm.ben.afI()) || Context.CommandMessage.Contains(azm.ben.apo()))
                {
                    Context.Document.Content.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpace1pt5;
                    return;
                }
                if (Context.CommandMessage.Contains(azm.ben.apP()) || Context.CommandMessage.Contains(azm.ben.app()) || Context.CommandMessage.Contains(azm.ben.apQ()))
                {
                    Context.Document.Content.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceDouble;
                }
            }
        }

        private sealed class FontSetting
        {
            public string Name;
            public float Size;
        }

        private sealed class FontState
        {
            public SidebarWpfView.FontSetting Setting;
            public SidebarWpfView.CommandContext Context;
            public bool SelectionOnly;

            public void Apply()
            {
                // SelectionOnly picks the selection's font; otherwise the font of the whole
                // document content is changed.
                Font font = SelectionOnly ? Context.Selection.Font : Context.Document.Content.Font;
                // An empty or null Name keeps the current font name, and a Size of zero or less
                // keeps the current size, so either one can change alone.
                if (!string.IsNullOrEmpty(Setting.Name))
                {
                    font.Name = Setting.Name;
                }
                if (Setting.Size > 0f)
                {
                    font.Size = Setting.Size;
                }
            }
        }

        private sealed class LineSpacingSetting
        {
            public float Lines;
            public WdLineSpacing Rule;
        }

        private sealed class LineSpacingState
        {
            public SidebarWpfView.LineSpacingSetting Setting;
            public SidebarWpfView.CommandContext Context;
            public bool SelectionOnly;

            public void Apply()
            {
                ParagraphFormat format = SelectionOnly ? Context.Selection.ParagraphFormat : Context.Document.Content.ParagraphFormat;
                // A positive Lines value takes precedence over Rule. The rule is set to multiple
                // before LineSpacing is assigned, and Lines is turned into points, so 1.15 lines
                // becomes 13.8 points at 12 points per line.
                if (Setting.Lines > 0f)
                {
                    format.LineSpacingRule = WdLineSpacing.wdLineSpaceMultiple;
                    format.LineSpacing = Context.Application.LinesToPoints(Setting.Lines);
                    return;
                }
                // Lines of zero or less falls back to the fixed spacing rule held in Setting.Rule.
                format.LineSpacingRule = Setting.Rule;
            }
        }

        private sealed class AlignmentSetting
        {
            public WdParagraphAlignment? Alignment;
        }

        private sealed class AlignmentState
        {
            public SidebarWpfView.AlignmentSetting Setting;
            public SidebarWpfView.CommandContext Context;
            public bool SelectionOnly;

            public void Apply()
            {
                ParagraphFormat format = SelectionOnly ? Context.Selection.ParagraphFormat : Context.Document.Content.ParagraphFormat;
                // Alignment is nullable, so the caller must set it before Apply; Value throws
                // InvalidOperationException when it is null.
                format.Alignment = Setting.Alignment.Value;
            }
        }

        private sealed class HangingIndentState
        {
            public SidebarWpfView.CommandContext Context;
            public ParagraphFormat Format;

            public void Apply()
            {
                // Sets a 1.27 cm (36 point) left indent and the same negative first-line indent.
                // The first line starts at the margin and the following lines hang at 1.27 cm.
                // Format must be set first.
                Format.LeftIndent = Context.Application.CentimetersToPoints(1.27f);
                Format.FirstLineIndent = -Context.Application.CentimetersToPoints(1.27f);
            }
        }

        private sealed class FirstLineIndentState
        {
            public SidebarWpfView.HangingIndentState Outer;
            public SidebarWpfView.CommandContext Context;
            public float Centimeters;

            public void Apply()
            {
                // Writes through Outer.Format, so Outer and its Format must be set. Only the
                // first-line indent is replaced, for example 1.25 cm becomes about 35.4 points;
                // the left indent stays as it was.
                Outer.Format.FirstLineIndent = Context.Application.CentimetersToPoints(Centimeters);
            }
        }

        private sealed class ReplaceSetting
        {
            public string FindText;
            public string ReplaceText;
        }

        private sealed class ReplaceState
        {
            public SidebarWpfView.ReplaceSetting Setting;
            public SidebarWpfView.CommandContext Context;
            public int Count;

            public void Run()
            {
                Range content = Context.Document.Content;
                Find find = content.Find;
                find.ClearFormatting();
                find.Replacement.ClearFormatting();
                find.Text = Setting.FindText;
                find.Replacement.Text = Setting.ReplaceText;
                find.MatchCase = false;
                find.MatchWholeWord = false;
                // Each Execute replaces one match, so Count counts single replacements rather than
                // passes.
                while (find.Execute(Replace: WdReplace.wdReplaceOne))
                {
                    Count++;
                    // Stops once Count reaches 501, which ends the loop even if Execute keeps
                    // finding matches.
                    if (Count > 500)
                    {
                        return;
                    }
                }
            }
        }

        private sealed class CaseState
        {
            public SidebarWpfView.CommandContext Context;
            public WdCharacterCase Case;

            public void Apply()
            {
                // Changes the case of the current selection only, never the whole document.
                Context.Selection.Range.Case = Case;
            }
        }

        private sealed class TableState
        {
            public SidebarWpfView.CommandContext Context;
            public Table Table;

            public void AddRow()
            {
                // Rows.Add with no argument appends a row after the last one.
                Table.Rows.Add();
            }

            public void FitToWindow()
            {
                Table.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitWindow);
                try
                {
                    // DistributeWidth gives the columns equal width after the window fit. If it
                    // throws, the error is ignored and the autofit widths remain.
                    Table.Columns.DistributeWidth();
                }
                catch
                {
                }
            }

            public void FormatHeaderRow()
            {
                // Word table rows are 1-based, so Rows[1] is the first row. If shading fails, the
                // row stays bold and centred but keeps its background.
                Row header = Table.Rows[1];
                header.Range.Font.Bold = 1;
                header.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                try
                {
                    header.Shading.BackgroundPatternColor = (WdColor)15857145;
                }
                catch
                {
                }
            }

            public void ApplyHorizontalBorders()
            {
                // All borders are turned off first, so the borders set below are the only ones
                // left; in the reverse order they would be wiped out.
                Table.Borders.Enable = 0;
                Table.Borders[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
                Table.Borders[WdBorderType.wdBorderTop].LineWidth = WdLineWidth.wdLineWidth100pt;
                Table.Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
                Table.Borders[WdBorderType.wdBorderBottom].LineWidth = WdLineWidth.wdLineWidth100pt;
                // A table with one row gets no line under the header. Otherwise the header gets a
                // 0.75 pt line, thinner than the 1 pt outer top and bottom lines.
                if (Table.Rows.Count > 1)
                {
                    Table.Rows[1].Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
                    Table.Rows[1].Borders[WdBorderType.wdBorderBottom].LineWidth = WdLineWidth.wdLineWidth075pt;
                }
                Table.Rows[1].Range.Font.Bold = 1;
                Table.Rows[1].Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                Table.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitWindow);
            }
        }

        private sealed class InsertTableState
        {
            public SidebarWpfView.CommandContext Context;
            public int Rows;
            public int Columns;
            public string[] Headers;

            public void Run()
            {
                Range range = Context.Selection.Range;
                // Creates the table at the selection with Rows by Columns cells, turns on every
                // border and styles the first row the same way FormatHeaderRow does.
                Table table = Context.Document.Tables.Add(range, Rows, Columns);
                table.Borders.Enable = 1;
                table.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitWindow);
                Row header = table.Rows[1];
                header.Range.Font.Bold = 1;
                header.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                try
                {
                    header.Shading.BackgroundPatternColor = (WdColor)15857145;
                }
                catch
                {
                }
                if (Headers != null)
                {
                    // Fills at most the smaller of Headers.Length and Columns. With 3 headers and
                    // 5 columns, cells 4 and 5 stay empty; with 6 headers and 4 columns, the last
                    // two headers are dropped. A null entry would throw on Trim.
                    for (int i = 0; i < Headers.Length && i < Columns; i++)
                    {
                        table.Cell(1, i + 1).Range.Text = Headers[i].Trim();
                    }
                }
                else
                {
                    for (int column = 1; column <= Columns; column++)
                    {
                        // Without headers, column 1 gets one fixed label, and every other column
                        // gets a prefix followed by its number, so column 3 ends in "3".
                        table.Cell(1, column).Range.Text = column == 1 ? azm.ben.apR() : azm.ben.apq() + column;
                    }
                }
            }
        }

        private sealed class TermReplaceState
        {
            public SidebarWpfView.CommandContext Context;
            public int Count;
            public string Summary;

            public void Run()
            {
                // Works on the selection only when its trimmed text is longer than 2 characters;
                // otherwise the whole document content is used.
                Range range = Context.Selection != null && !string.IsNullOrEmpty(Context.Selection.Text) && Context.Selection.Text.Trim().Length > 2
                    ? Context.Selection.Range
                    : Context.Document.Content;
                Dictionary<string, string> terms = Context.View.BuildGlossary();
                foreach (KeyValuePair<string, string> term in terms)
                {
                    Find find = range.Find;
                    find.ClearFormatting();
                    find.Replacement.ClearFormatting();
                    find.Text = term.Key;
                    find.Replacement.Text = term.Value;
                    find.MatchCase = false;
                    // Each glossary key is replaced as a whole word, ignoring case, everywhere in
                    // the chosen range.
                    find.MatchWholeWord = true;
                    if (find.Execute(Replace: WdReplace.wdReplaceAll))
                    {
                        // Count rises once per term that had at least one replacement, not once
                        // per replaced occurrence.
                        Count++;
                        // Summary must not be null before Run. It keeps growing while it is
                        // shorter than 60 characters, so the last pair added can push it past 60.
                        if (Summary.Length < 60)
                        {
                            Summary = Summary + term.Key + azm.ben.apr() + term.Value + azm.ben.Py();
                        }
                    }
                }
            }
        }

        private sealed class AssistantRequestState
        {
            public SidebarWpfView.CommandContext Context;
            public string Instruction;
            public string Input;

            public string Run()
            {
                // Sends Input and Instruction with 45000 as the third argument and the static
                // chatHistory, which every instance shares, and returns the reply string
                // unchanged.
                return Context.View.CallAiApi(Input, Instruction, 45000, SidebarWpfView.chatHistory);
            }
        }
    }
}
