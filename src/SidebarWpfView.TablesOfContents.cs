/*
 * Inserts, refreshes and styles Word tables of contents, tables of figures, body paragraphs, term
 * italics, block quotes and tables through COM interop. The three insert methods follow one
 * pattern: read the first paragraph of the selection to see whether a heading is already there. If
 * it is not, they write and style a heading, collapse the range to its end, and add the table at
 * that point. The update methods walk Word's 1-based collections and swallow per-item failures, so
 * one bad field does not stop the rest. The two whole-range styling passes turn screen updating
 * off and restore the saved setting in a finally block.
 */
using System;
using System.Windows.Controls;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Word collections are 1-based, so the loop runs from 1 to Count inclusive. A failing
        /// Update is swallowed and the loop moves on, so the caller is never told which tables were
        /// refreshed.
        /// </summary>
        private void UpdateTablesOfContents(Word.Document doc)
        {
            for (int i = 1; i <= doc.TablesOfContents.Count; i++)
            {
                try
                {
                    doc.TablesOfContents[i].Update();
                }
                catch { }
            }
        }

        /// <summary>
        /// Any exception in one table skips the rest of that table's formatting but not the
        /// remaining tables.
        /// </summary>
        private void UpdateAndFormatTablesOfContents(Word.Document doc)
        {
            for (int i = 1; i <= doc.TablesOfContents.Count; i++)
            {
                try
                {
                    Word.TableOfContents toc = doc.TablesOfContents[i];
                    // Update runs first so that the font and spacing below land on the regenerated
                    // entries rather than on the ones Update replaces.
                    toc.Update();
                    toc.Range.Font.Name = azm.ben.di();
                    toc.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpace1pt5;
                    toc.Range.ParagraphFormat.SpaceBefore = 0f;
                    toc.Range.ParagraphFormat.SpaceAfter = 2.0f;
                }
                catch { }
            }
        }

        private void AddTableOfContents(Word.Document doc, Word.Selection sel)
        {
            Word.Range r = sel.Range;
            // The fallback value is set first so that, if reading the selection throws, the
            // heading check below still has a string to test.
            string h = azm.ben.aK();
            try
            {
                // Only the selection's first paragraph is inspected, trimmed and uppercased, to
                // decide whether a heading already exists.
                if (sel.Paragraphs != null && sel.Paragraphs.Count > 0)
                    h = (sel.Paragraphs[1].Range.Text ?? azm.ben.aK()).Trim().ToUpperInvariant();
            }
            catch { }
            bool isD = h.Contains(azm.ben.St());
            // When the heading text is found, nothing is written and the table is added at the
            // selection range as it stands.
            if (!isD)
            {
                // Assigning r.Text replaces the selected text with the heading, and the styling
                // below applies to that new text.
                r.Text = azm.ben.aVF();
                r.Font.Name = azm.ben.di();
                r.Font.Size = 12.0f;
                r.Font.Bold = 1;
                r.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                r.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                r.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpace1pt5;
                r.ParagraphFormat.SpaceBefore = 12.0f;
                r.ParagraphFormat.SpaceAfter = 18.0f;
                object cc = Word.WdCollapseDirection.wdCollapseEnd;
                // Collapsing to the end turns r into an insertion point after the heading, so the
                // table goes below it instead of over it.
                r.Collapse(ref cc);
            }
            var tc = doc.TablesOfContents;
            var ru = r;
            // These map positionally onto TablesOfContents.Add: use heading styles, levels 1 to 3,
            // use TC fields, right-aligned page numbers and include page numbers. The other
            // optional parameters are Type.Missing so Word's defaults apply, and all of them are
            // object variables because COM ref parameters require them.
            object uh = true;
            object bm = 1;
            object ma = 3;
            object ua = true;
            object le = true;
            object nt = true;
            object m = Type.Missing;
            object mb = Type.Missing;
            object mc = Type.Missing;
            object md = Type.Missing;
            object me = Type.Missing;
            var toc = tc.Add(ru, ref uh, ref bm, ref ma, ref ua, ref m, ref le, ref nt, ref mb, ref mc, ref md, ref me);
            // If setting the font fails, the table stays in place with Word's own formatting.
            try { toc.Range.Font.Name = azm.ben.di(); } catch { }
        }

        /// <summary>
        /// Returns the number of paragraphs styled. The out value counts replace-all passes that
        /// found a match, not individual replacements.
        /// </summary>
        private int ApplyCommonAcademicStyling(Word.Application addApp, Word.Document doc, Word.Selection sel, bool useSelection, out int replacements)
        {
            int paraCount = 0;
            replacements = 0;
            // Defaults to true so that, if reading ScreenUpdating throws, the finally block turns
            // updating back on.
            bool origScreenUpdating = true;
            try { origScreenUpdating = addApp.ScreenUpdating; addApp.ScreenUpdating = false; } catch { }
            try
            {
                Word.Range bodyRange = useSelection ? sel.Range : doc.Content;
                // The selection path styles everything in the selection uniformly, headings
                // included, and counts all of its paragraphs.
                if (useSelection)
                {
                    bodyRange.Font.Name = azm.ben.di();
                    bodyRange.Font.Size = 12.0f;
                    bodyRange.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                    bodyRange.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphJustify;
                    bodyRange.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpace1pt5;
                    bodyRange.ParagraphFormat.SpaceBefore = 0f;
                    bodyRange.ParagraphFormat.SpaceAfter = 0f;
                    bodyRange.ParagraphFormat.FirstLineIndent = addApp.CentimetersToPoints(1.0f);
                    bodyRange.ParagraphFormat.LeftIndent = 0f;
                    bodyRange.ParagraphFormat.RightIndent = 0f;
                    paraCount = bodyRange.Paragraphs.Count;
                }
                else
                {
                    // The whole-document path styles paragraph by paragraph and leaves headings
                    // alone. Unlike the selection path, it does not reset left or right indents.
                    foreach (Word.Paragraph p in doc.Paragraphs)
                    {
                        try
                        {
                            string t = (p.Range.Text ?? azm.ben.aK()).Trim();
                            // Paragraphs holding only whitespace or a paragraph mark are skipped
                            // and not counted.
                            if (string.IsNullOrEmpty(t)) continue;
                            
                            Word.Style s = null;
                            // If the style is not a Word.Style, the as-cast gives null and the
                            // name falls back to the default value.
                            try { s = p.Style as Word.Style; } catch { }
                            string name = s != null && s.NameLocal != null ? s.NameLocal.ToLowerInvariant() : azm.ben.aK();

                            // Any single condition marks the paragraph as a heading. For example,
                            // a centred paragraph in an ordinary style is treated as a heading and
                            // left untouched.
                            bool isHeading = name.Contains(azm.ben.aQr()) ||
                                             name.Contains(azm.ben.uc()) ||
                                             t.StartsWith(azm.ben.pU()) ||
                                             t.StartsWith(azm.ben.aVf()) ||
                                             t == azm.ben.St() ||
                                             t == azm.ben.aVG() ||
                                             t == azm.ben.cg() ||
                                             t == azm.ben.PD() ||
                                             t == azm.ben.Pd() ||
                                             t == azm.ben.gm() ||
                                             p.Range.ParagraphFormat.Alignment == Word.WdParagraphAlignment.wdAlignParagraphCenter;

                            if (!isHeading)
                            {
                                p.Range.Font.Name = azm.ben.di();
                                p.Range.Font.Size = 12.0f;
                                p.Range.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                                p.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphJustify;
                                p.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpace1pt5;
                                p.Range.ParagraphFormat.SpaceBefore = 0f;
                                p.Range.ParagraphFormat.SpaceAfter = 0f;
                                p.Range.ParagraphFormat.FirstLineIndent = addApp.CentimetersToPoints(1.0f);
                                // Only paragraphs that actually received body styling are counted.
                                paraCount++;
                            }
                        }
                        catch { }
                    }
                }

                // The search runs on bodyRange, so it covers the selection or the whole document
                // to match the styling pass.
                try
                {
                    var brFind = bodyRange.Find;
                    brFind.ClearFormatting();
                    brFind.Replacement.ClearFormatting();
                    brFind.Text = azm.ben.BK();
                    brFind.Replacement.Text = azm.ben.Bk();
                    brFind.MatchCase = false;
                    brFind.MatchWholeWord = false;
                    // Execute with wdReplaceAll returns true when it replaced something, so the
                    // loop repeats until a pass finds nothing. Repeating catches replacements that
                    // create new matches. If the first pass is true and the second false,
                    // replacements is 1.
                    while (brFind.Execute(
                            FindText: Type.Missing,
                            MatchCase: Type.Missing,
                            MatchWholeWord: Type.Missing,
                            MatchWildcards: Type.Missing,
                            MatchSoundsLike: Type.Missing,
                            MatchAllWordForms: Type.Missing,
                            Forward: Type.Missing,
                            Wrap: Type.Missing,
                            Format: Type.Missing,
                            ReplaceWith: Type.Missing,
                            Replace: Word.WdReplace.wdReplaceAll))
                    {
                        // This caps runaway passes: the 51st successful pass raises the count to
                        // 51 and stops.
                        if (++replacements > 50) break;
                    }
                }
                catch { }
            }
            finally
            {
                // Restored even when styling throws, so Word is not left with a frozen screen.
                try { addApp.ScreenUpdating = origScreenUpdating; } catch { }
            }
            return paraCount;
        }

        /// <summary>
        /// This is the same swallow-and-continue loop as for tables of contents, applied to tables
        /// of figures.
        /// </summary>
        private void UpdateAllTablesOfFigures(Word.Document doc)
        {
            for (int i = 1; i <= doc.TablesOfFigures.Count; i++)
            {
                try
                {
                    doc.TablesOfFigures[i].Update();
                }
                catch { }
            }
        }

        /// <summary>
        /// The caller supplies the caption label and heading. Unlike AddTableOfFigures, the Add
        /// call is not wrapped, so its failures reach the caller.
        /// </summary>
        private void InsertTableOfFigures(Word.Document doc, Word.Selection sel, string captionLabel, string heading)
        {
            Word.Range r = sel.Range;
            string h = azm.ben.aK();
            try
            {
                if (sel.Paragraphs != null && sel.Paragraphs.Count > 0)
                    h = (sel.Paragraphs[1].Range.Text ?? azm.ben.aK()).Trim().ToUpperInvariant();
            }
            catch { }
            // The heading is compared against the trimmed, uppercased first paragraph of the
            // selection.
            bool isD = h.Contains(heading);
            if (!isD)
            {
                r.Text = heading + azm.ben.Et();
                r.Font.Name = azm.ben.di();
                r.Font.Size = 12.0f;
                r.Font.Bold = 1;
                r.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                r.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                r.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpace1pt5;
                r.ParagraphFormat.SpaceBefore = 12.0f;
                r.ParagraphFormat.SpaceAfter = 18.0f;
                object fc = Word.WdCollapseDirection.wdCollapseEnd;
                r.Collapse(ref fc);
            }
            var tf = doc.TablesOfFigures;
            // The caption label selects which captioned items Word lists. Labels are included and
            // page numbers are right-aligned.
            var f = tf.Add(r, Caption: captionLabel, IncludeLabel: true, RightAlignPageNumbers: true);
            try { f.Range.Font.Name = azm.ben.di(); } catch { }
        }

        /// <summary>
        /// Returns how many terms had at least one replace-all hit, not how many occurrences were
        /// italicized.
        /// </summary>
        private int ItalicizeTerms(Word.Application addApp, Word.Document doc, Word.Selection sel, bool useSelection)
        {
            int italicized = 0;
            bool origScreenUpdating = true;
            try { origScreenUpdating = addApp.ScreenUpdating; addApp.ScreenUpdating = false; } catch { }
            try
            {
                // The selection is used only when it is present and its trimmed text is longer
                // than 2 characters. For example, a selection of "ab " trims to 2 and falls back
                // to the whole document.
                Word.Range target = useSelection && sel != null && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 2 ? sel.Range : doc.Content;
                // The term list is split on commas with empty entries dropped. Each term is
                // trimmed later, inside the loop.
                string[] terms = azm.ben.aVi().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Longest terms come first. For example, lengths 4, 14 and 9 are processed as 14,
                // 9, 4.
                Array.Sort<string>(terms, CompareByLengthDescending);
                // The text is read once before the loop and is not refreshed after each
                // replacement. It serves as a cheap presence check before running Word's Find.
                string text = target.Text ?? azm.ben.aK();
                foreach (string raw in terms)
                {
                    string term = raw.Trim();
                    // Terms shorter than 2 characters, or absent from the text, are skipped.
                    // IgnoreCase here matches MatchCase = false on the Find.
                    if (term.Length >= 2 && text.IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        Word.Find find = target.Find;
                        find.ClearFormatting();
                        find.Replacement.ClearFormatting();
                        find.Text = term;
                        find.Replacement.Text = azm.ben.aVJ();
                        find.Replacement.Font.Italic = 1;
                        find.MatchCase = false;
                        // With whole-word matching, a term inside a longer word is not touched.
                        // The replacement formatting sets italic on every hit.
                        find.MatchWholeWord = true;
                        if (find.Execute(Replace: Word.WdReplace.wdReplaceAll))
                        {
                            italicized++;
                        }
                    }
                }
            }
            finally
            {
                try { addApp.ScreenUpdating = origScreenUpdating; } catch { }
            }
            return italicized;
        }

        /// <summary>
        /// The result is positive when y is longer, which sorts y ahead of x. Equal lengths give 0,
        /// and Array.Sort does not keep their original order.
        /// </summary>
        private static int CompareByLengthDescending(string x, string y)
        {
            return y.Length.CompareTo(x.Length);
        }

        private void FormatBlockQuote(Word.Application addApp, Word.Selection sel, bool useSelection)
        {
            // Uses the selection when it is long enough, otherwise the first paragraph of the
            // selection.
            Word.Range r = useSelection && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 2 ? sel.Range : sel.Paragraphs[1].Range;
            string text = (r.Text ?? azm.ben.aK()).Trim();
            // Either the same marker at both ends, or a distinct opening and closing marker pair,
            // counts as a quoted text.
            if ((text.StartsWith(azm.ben.OJ()) && text.EndsWith(azm.ben.OJ())) || (text.StartsWith(azm.ben.Oj()) && text.EndsWith(azm.ben.OK())))
            {
                if (text.Length > 2)
                {
                    // Exactly one character is cut from each end whatever the marker length. For
                    // example, a 7-character text keeps its middle 5 characters, which are then
                    // trimmed. Texts of 2 characters or fewer are left unchanged.
                    text = text.Substring(1, text.Length - 2).Trim();
                    r.Text = text + azm.ben.BL();
                }
            }
            // The indented, single-spaced formatting is applied whether or not markers were
            // removed.
            r.Font.Name = azm.ben.di();
            r.Font.Size = 11.0f;
            r.Font.Italic = 0;
            r.Font.Bold = 0;
            r.Font.ColorIndex = Word.WdColorIndex.wdBlack;
            r.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphJustify;
            r.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
            r.ParagraphFormat.LeftIndent = addApp.CentimetersToPoints(1.25f);
            r.ParagraphFormat.FirstLineIndent = 0f;
            r.ParagraphFormat.RightIndent = 0f;
            r.ParagraphFormat.SpaceBefore = 6.0f;
            r.ParagraphFormat.SpaceAfter = 6.0f;
        }

        private void ApplyTableAcademicStyling(Word.Table t)
        {
            // The table is first fitted to the window width.
            t.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
            t.Borders.Enable = 0; // Turn off default box formatting
            // After the line above disables every border, only the top and bottom outer rules are
            // restored at the heavier width.
            t.Borders[Word.WdBorderType.wdBorderTop].LineStyle = Word.WdLineStyle.wdLineStyleSingle;
            t.Borders[Word.WdBorderType.wdBorderTop].LineWidth = Word.WdLineWidth.wdLineWidth100pt;
            t.Borders[Word.WdBorderType.wdBorderBottom].LineStyle = Word.WdLineStyle.wdLineStyleSingle;
            t.Borders[Word.WdBorderType.wdBorderBottom].LineWidth = Word.WdLineWidth.wdLineWidth100pt;
            // The lighter rule under the header appears only when there is more than one row. A
            // single-row table gets only its top and bottom rules.
            if (t.Rows.Count > 1)
            {
                t.Rows[1].Borders[Word.WdBorderType.wdBorderBottom].LineStyle = Word.WdLineStyle.wdLineStyleSingle;
                t.Rows[1].Borders[Word.WdBorderType.wdBorderBottom].LineWidth = Word.WdLineWidth.wdLineWidth075pt;
            }
            // Row 1 is always styled as the header, even in a single-row table.
            Word.Row headerRow = t.Rows[1];
            headerRow.Range.Font.Name = azm.ben.di();
            headerRow.Range.Font.Size = 11.0f;
            headerRow.Range.Font.Bold = 1;
            headerRow.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
            headerRow.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
            // -1 is COM true, marking the row to repeat at the top of each page. A failure here is
            // ignored.
            try { headerRow.HeadingFormat = -1; } catch { }
            // These whole-table settings change only the font name and spacing, so the header row
            // keeps its bold and 11-point size.
            t.Range.Font.Name = azm.ben.di();
            t.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
            t.Range.ParagraphFormat.SpaceBefore = 2.0f;
            t.Range.ParagraphFormat.SpaceAfter = 2.0f;
            // Setting this to 0 prevents a row from being split across a page break. A failure
            // here is ignored.
            try { t.Rows.AllowBreakAcrossPages = 0; } catch { }
        }

        private void AddTableOfFigures(Word.Document doc, Word.Selection sel)
        {
            Word.Range r = sel != null ? sel.Range : doc.Content;
            // With no selection, the whole content is collapsed to its end, so the heading and
            // table go at the end of the document.
            if (sel == null) { object c = Word.WdCollapseDirection.wdCollapseEnd; r.Collapse(ref c); }
            string h = r.Paragraphs.Count > 0 ? r.Paragraphs[1].Range.Text ?? azm.ben.aK() : azm.ben.aK();
            string ut = h.Trim();
            // Unlike the other two insert methods, this check does not uppercase the paragraph
            // text.
            bool isD = ut.Contains(azm.ben.aVL());
            if (!isD)
            {
                r.Text = azm.ben.aVl();
                r.Font.Name = azm.ben.di(); r.Font.Size = 12.0f;
                r.Font.Bold = 1; r.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                r.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpace1pt5;
                r.ParagraphFormat.SpaceBefore = 12.0f; r.ParagraphFormat.SpaceAfter = 18.0f;
                object fc = Word.WdCollapseDirection.wdCollapseEnd; r.Collapse(ref fc);
            }
            // The whole Add is wrapped in a try, so a failure leaves the heading in place without
            // a table and reports nothing.
            try
            {
                var tf = doc.TablesOfFigures;
                var f = tf.Add(r, Caption: azm.ben.pn(), IncludeLabel: true, RightAlignPageNumbers: true);
                try { f.Range.Font.Name = azm.ben.di(); } catch { }
            }
            catch { }
        }

        /// <summary>
        /// Only tables whose lowercased caption label contains the match value are updated. For
        /// example, three tables with two matching labels return 2.
        /// </summary>
        private int UpdateTablesOfFiguresFields(Word.Document doc)
        {
            int updated = 0;
            // The guard skips the loop when there are no tables of figures. A table whose Update
            // throws is not counted.
            if (doc.TablesOfFigures != null && doc.TablesOfFigures.Count > 0)
            {
                for (int i = 1; i <= doc.TablesOfFigures.Count; i++)
                {
                    try
                    {
                        Word.TableOfFigures tf = doc.TablesOfFigures[i];
                        if (tf.Caption != null && tf.Caption.ToLowerInvariant().Contains(azm.ben.sM()))
                        {
                            tf.Update();
                            updated++;
                        }
                    }
                    catch { }
                }
            }
            return updated;
        }
    }
}
