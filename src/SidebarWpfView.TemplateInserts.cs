/*
 * Inserts and adjusts formatted content in a Word document through Office interop: a captioned
 * six-column table with horizontal rules only, a source line with tab stops, a pass that checks
 * and can renumber table and figure captions per Roman-numeral key, and bulk whole-word
 * replacement from a list of word pairs. Each method works directly on the Document, Selection or
 * Range it is given, and takes its visible text from res_str_ methods. Warning lists and counters
 * belong to the caller, and the methods only add to them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        #region Automated Styling Functions

        /// <summary>
        /// Builds a title paragraph at the selection, or at the end of the document when there is
        /// no selection, then places a 5-row by 6-column table right after the title text.
        /// </summary>
        private void ImplementTitleTable(Microsoft.Office.Interop.Word.Application appInst, Document doc, Selection selection) {
            Microsoft.Office.Interop.Word.Range _range = selection != null ? selection.Range : doc.Content;
            
            // Without a selection the range is the whole document, so it is collapsed to its end
            // to keep the new content from replacing everything.
            if (selection == null) {
                 _range.Collapse(WdCollapseDirection.wdCollapseEnd);
            }

            // Insert the table title paragraph
            _range.InsertParagraphBefore();
            // InsertParagraphBefore grows the range to cover the new paragraph mark, so the range
            // is collapsed to its start to make the Text assignment fill the empty paragraph
            // instead of overwriting the selected content.
            _range.Collapse(WdCollapseDirection.wdCollapseStart);
            _range.Text = res_str_TabelLU_Title();
            _range.Font.Name = res_str_Fn();
            _range.Font.Size = 11f;
            _range.Font.Bold = 0;
            _range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;
            _range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
            _range.ParagraphFormat.SpaceBefore = 12f;
            _range.ParagraphFormat.SpaceAfter = 6f;

            Microsoft.Office.Interop.Word.Range _label = _range.Duplicate;
            // Bolds only the leading run of the title that is as long as the label string, for
            // example characters 0 to 8 for an 8-character label, which assumes the title text
            // begins with the label.
            _label.End = _label.Start + res_str_TabelLU_Label().Length;
            _label.Font.Bold = 1;

            // Collapses to the end of the title text, which is where the table is anchored.
            Microsoft.Office.Interop.Word.Range _prePara = _range.Duplicate;
            _prePara.Collapse(WdCollapseDirection.wdCollapseEnd);

            // Create table
            int cols = 6; 
            object miss = System.Reflection.Missing.Value;
            // Five rows: a header row, three person rows (2 to 4), and a final row that is merged
            // into one note cell below.
            Microsoft.Office.Interop.Word.Table tbl = doc.Tables.Add(_prePara, 5, cols, ref miss, ref miss);
            // Sets autofit to the window first, and the explicit column widths further down
            // override it when they succeed.
            tbl.AutoFitBehavior(Microsoft.Office.Interop.Word.WdAutoFitBehavior.wdAutoFitWindow);
            
            // Global table text style and minimize spacing
            tbl.Range.Font.Name = res_str_Fn();
            tbl.Range.Font.Size = 10.5f;
            tbl.Range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpaceSingle;
            tbl.Range.ParagraphFormat.SpaceBefore = 2;
            tbl.Range.ParagraphFormat.SpaceAfter = 2;

            // Table border style (horizontal lines only)
            tbl.Borders.Enable = 0;
            // After every border is cleared, only the table's top and bottom edges get 1 pt lines
            // here, and the header's lower edge gets 0.75 pt below.
            Microsoft.Office.Interop.Word.Borders border = tbl.Borders;
            border[WdBorderType.wdBorderTop].LineStyle = WdLineStyle.wdLineStyleSingle;
            border[WdBorderType.wdBorderTop].LineWidth = WdLineWidth.wdLineWidth100pt;
            border[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
            border[WdBorderType.wdBorderBottom].LineWidth = WdLineWidth.wdLineWidth100pt;
            
            // Horizontal border for header row
            tbl.Rows[1].Borders[WdBorderType.wdBorderBottom].LineStyle = WdLineStyle.wdLineStyleSingle;
            tbl.Rows[1].Borders[WdBorderType.wdBorderBottom].LineWidth = WdLineWidth.wdLineWidth075pt;

            // Make header row repeat on each page (safe try/catch)
            Row row1 = tbl.Rows[1];
            try {
                // -1 is the COM value for true. Any failure is swallowed so the rest of the table
                // is still built.
                row1.HeadingFormat = -1; // True: repeat header on multiple pages
            } catch {}
            row1.Range.Font.Bold = 1;
            tbl.Cell(1, 1).Range.Text = res_str_NoL();           
            tbl.Cell(1, 2).Range.Text = res_str_NamaPelaku();
            tbl.Cell(1, 3).Range.Text = res_str_JenisKelamin();
            tbl.Cell(1, 4).Range.Text = res_str_UsiaTahun();
            tbl.Cell(1, 5).Range.Text = res_str_SINTAID();
            tbl.Cell(1, 6).Range.Text = res_str_ORCIDID();
            
            // Centers all six header cells.
            for (int i = 1; i <= 6; i++) {
                tbl.Cell(1, i).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            }

            // Rows 2 to 4 follow the same pattern: columns 1, 5 and 6 are centered and the name in
            // column 2 is bold.
            tbl.Cell(2, 1).Range.Text = res_str_ID(); 
            tbl.Cell(2, 1).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            tbl.Cell(2, 2).Range.Text = res_str_NamaPenanggungJawab();
            tbl.Cell(2, 2).Range.Font.Bold = 1;
            tbl.Cell(2, 3).Range.Text = res_str_Manajemen();
            tbl.Cell(2, 4).Range.Text = res_str_DoktorMagister();
            tbl.Cell(2, 5).Range.Text = res_str_Laki();
            tbl.Cell(2, 5).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            tbl.Cell(2, 6).Range.Text = res_str_OrcidPenanggungJawab();
            tbl.Cell(2, 6).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;

            tbl.Cell(3, 1).Range.Text = res_str_Ft();           
            tbl.Cell(3, 1).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            tbl.Cell(3, 2).Range.Text = res_str_NamaAnggota();
            tbl.Cell(3, 2).Range.Font.Bold = 1;
            tbl.Cell(3, 3).Range.Text = res_str_SistemInformasi();
            tbl.Cell(3, 4).Range.Text = res_str_Sarjana();
            tbl.Cell(3, 5).Range.Text = res_str_Laki();
            tbl.Cell(3, 5).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            tbl.Cell(3, 6).Range.Text = res_str_Orcid1();
            tbl.Cell(3, 6).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;

            tbl.Cell(4, 1).Range.Text = res_str_Fs();           
            tbl.Cell(4, 1).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            tbl.Cell(4, 2).Range.Text = res_str_NamaAnggota2();
            tbl.Cell(4, 2).Range.Font.Bold = 1;
            tbl.Cell(4, 3).Range.Text = res_str_SistemInformasi2();
            tbl.Cell(4, 4).Range.Text = res_str_Sarjana2();
            tbl.Cell(4, 5).Range.Text = res_str_Laki();
            tbl.Cell(4, 5).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            tbl.Cell(4, 6).Range.Text = res_str_Orcid2();
            tbl.Cell(4, 6).Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;

            // After the merge, Cell(5, 1) refers to the single cell that spans all six columns, so
            // the following lines format that whole row.
            tbl.Cell(5, 1).Merge(tbl.Cell(5, 6));
            tbl.Cell(5, 1).Range.Text = res_str_Jumlah();
            tbl.Cell(5, 1).Range.Font.Italic = 1;
            tbl.Cell(5, 1).Range.Font.Size = 9.5f;

            try {
                // The widths add up to 0.9 + 3.2 + 4.5 + 3.5 + 1.6 + 1.8 = 15.5 cm. If any call
                // fails, the rest of the block is skipped and the remaining columns keep their
                // autofit widths.
                tbl.Columns[1].SetWidth(appInst.CentimetersToPoints(0.9f), Microsoft.Office.Interop.Word.WdRulerStyle.wdAdjustNone);
                tbl.Columns[2].SetWidth(appInst.CentimetersToPoints(3.2f), Microsoft.Office.Interop.Word.WdRulerStyle.wdAdjustNone);
                tbl.Columns[3].SetWidth(appInst.CentimetersToPoints(4.5f), Microsoft.Office.Interop.Word.WdRulerStyle.wdAdjustNone);
                tbl.Columns[4].SetWidth(appInst.CentimetersToPoints(3.5f), Microsoft.Office.Interop.Word.WdRulerStyle.wdAdjustNone);
                tbl.Columns[5].SetWidth(appInst.CentimetersToPoints(1.6f), Microsoft.Office.Interop.Word.WdRulerStyle.wdAdjustNone);
                tbl.Columns[6].SetWidth(appInst.CentimetersToPoints(1.8f), Microsoft.Office.Interop.Word.WdRulerStyle.wdAdjustNone);
            } catch { }
            try { tbl.Rows.AllowBreakAcrossPages = 0; } catch { } // Don't split rows across pages
        }

        /// <summary>
        /// Scans every paragraph for table captions, and for figure captions only when the table
        /// pattern did not match. For each caption it compares the typed number with a running
        /// count kept per Roman key. For example, under key II, captions numbered 1 and then 3 make
        /// the second one expected as 2, so a warning is added and, when isReplace is set, the
        /// caption is rewritten as 2.
        /// </summary>
        private void ImplementNomorOtomatis(Document doc, bool isReplace, List<string> warnings, ref int tabelCount, ref int gambarCount)
        {
            var tabelRomawiChecker = new Dictionary<string, int>();
            var gambarRomawiChecker = new Dictionary<string, int>();

            for (int i = 1; i <= doc.Paragraphs.Count; i++)
            {
                var p = doc.Paragraphs[i];
                // Trimming also strips the paragraph mark, so paragraphs that are only whitespace
                // are skipped.
                string text = p.Range.Text?.Trim() ?? "";
                if (string.IsNullOrEmpty(text)) continue;

                var tabelRomawiMatch = System.Text.RegularExpressions.Regex.Match(text, res_str_re_TableRomawi(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (tabelRomawiMatch.Success) {
                    tabelCount++;
                    // The key is upper-cased so that "ii" and "II" share one counter even though
                    // the match ignores case.
                    string romawi = tabelRomawiMatch.Groups[1].Value.ToUpperInvariant();
                    // If the number group does not parse, manualNum stays 0, which can never equal
                    // exp (always 1 or more), so such a caption always gets a warning.
                    int.TryParse(tabelRomawiMatch.Groups[2].Value, out int manualNum);
                    string judul = tabelRomawiMatch.Groups[3].Value.Trim();

                    int exp = 1;
                    // The expected number starts at 1 for each new key and goes up by one for
                    // every later caption with the same key, whether or not that caption was
                    // correct.
                    if (tabelRomawiChecker.ContainsKey(romawi)) exp = tabelRomawiChecker[romawi] + 1;
                    tabelRomawiChecker[romawi] = exp;

                    if (manualNum != exp) {
                        warnings.Add(string.Format(res_str_reg_WarnTable(), romawi, manualNum, exp, TruncateForChat(judul, 30)));
                        if (isReplace) {
                            string newText = string.Format(res_str_re_RepTableRomawi(), romawi, exp, judul);
                            // Replaces the caption text with the key, the expected number and the
                            // trimmed title.
                            p.Range.Text = newText;
                            var p_new = p.Range.Duplicate;
                            // Bolds only the leading part whose length comes from the find-format
                            // string for the same key and number, i.e. the label part before the
                            // title.
                            p_new.End = p_new.Start + string.Format(res_str_re_FindTableRomawi(), romawi, exp).Length;
                            p_new.Font.Bold = 1;
                        }
                    }
                } else {
                    // Figure captions use the same per-key logic, with their own dictionary and
                    // counter.
                    var gambarRomawiMatch = System.Text.RegularExpressions.Regex.Match(text, res_str_re_GambarRomawi(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (gambarRomawiMatch.Success) {
                        gambarCount++;
                        string romawi = gambarRomawiMatch.Groups[1].Value.ToUpperInvariant();
                        int.TryParse(gambarRomawiMatch.Groups[2].Value, out int manualNum);
                        string judul = gambarRomawiMatch.Groups[3].Value.Trim();

                        int exp = 1;
                        if (gambarRomawiChecker.ContainsKey(romawi)) exp = gambarRomawiChecker[romawi] + 1;
                        gambarRomawiChecker[romawi] = exp;

                        if (manualNum != exp) {
                            warnings.Add(string.Format(res_str_reg_WarnFigure(), romawi, manualNum, exp, TruncateForChat(judul, 30)));
                            if (isReplace) {
                                string newText = string.Format(res_str_re_RepGambarRomawi(), romawi, exp, judul);
                                p.Range.Text = newText;
                                var p_new = p.Range.Duplicate;
                                p_new.End = p_new.Start + string.Format(res_str_re_FindGambarRomawi(), romawi, exp).Length;
                                p_new.Font.Bold = 1;
                            }
                        }
                    }
                }
            }

            // Update TOC/TOF
            if (isReplace && doc.TablesOfFigures != null && doc.TablesOfFigures.Count > 0) {
                for (int j = 1; j <= doc.TablesOfFigures.Count; j++) {
                    try { doc.TablesOfFigures[j].Update(); } catch { }
                }
            }
        }

        /// <summary>
        /// Writes a formatted source line built from the work's owner name and the source string,
        /// then applies italic text, 1.5 line spacing and two tab stops.
        /// </summary>
        private void ImplementSumber(Microsoft.Office.Interop.Word.Application appInst, Document doc, Selection selection, bool useSelection, string namaPemilikKarya, string sumber)
        {
            // When useSelection is true the selection must be non-null. Otherwise the selection's
            // range, or the whole document, is used.
            Microsoft.Office.Interop.Word.Range _range = useSelection ? selection.Range : selection != null ? selection.Range : doc.Content;

            // Outside selection mode, a new paragraph is inserted and the range is collapsed to
            // its start, so the text goes into it. In selection mode the text replaces the
            // selected content.
            if (!useSelection) {
                _range.InsertParagraphBefore();
                _range.Collapse(WdCollapseDirection.wdCollapseStart);
            }
            
            _range.Text = string.Format(res_str_SourceText(), namaPemilikKarya, sumber);

            _range.Font.Name = res_str_Fn();
            _range.Font.Size = 11.5f; 
            _range.Font.Italic = 1;
            
            _range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
            _range.ParagraphFormat.LineSpacingRule = WdLineSpacing.wdLineSpace1pt5;
            _range.ParagraphFormat.SpaceBefore = 6f;
            _range.ParagraphFormat.SpaceAfter = 6f;
            _range.ParagraphFormat.LeftIndent = 0f; 
            _range.ParagraphFormat.FirstLineIndent = 0f;

            try
            {
                // Sets a centered tab stop at 7.5 cm and a right tab stop at 15 cm, after clearing
                // any existing ones. Failures are ignored.
                _range.ParagraphFormat.TabStops.ClearAll();
                _range.ParagraphFormat.TabStops.Add(appInst.CentimetersToPoints(7.5f), WdTabAlignment.wdAlignTabCenter, WdTabLeader.wdTabLeaderSpaces);
                _range.ParagraphFormat.TabStops.Add(appInst.CentimetersToPoints(15f), WdTabAlignment.wdAlignTabRight, WdTabLeader.wdTabLeaderSpaces);
            }
            catch { }
            
            try {
                Microsoft.Office.Interop.Word.Range _p = _range.Duplicate;
                // Covers the last sumber.Length + 1 characters of the range, for example 4
                // characters for the source "abc", and removes italics from them. Any range error
                // is swallowed.
                _p.Start = _p.End - (sumber.Length + 1);
                _p.Font.Italic = 0; 
            } catch { }
        }

        /// <summary>
        /// Runs one document-wide replace-all for each pair. A_TO_B chooses whether the first or
        /// second item of the pair is searched for. count goes up once for each pair that matched
        /// at least once, not once per occurrence.
        /// </summary>
        private void ImplementBusinessEnglish(Document doc, string[][] replacements, bool A_TO_B, ref int count)
        {
            object miss = System.Reflection.Missing.Value;
            for (int i = 0; i < replacements.Length; i++)
            {
                // Each inner array needs at least two items. These index reads happen outside the
                // try, so a shorter array throws out of the method.
                string findText = A_TO_B ? replacements[i][0] : replacements[i][1];
                string replaceText = A_TO_B ? replacements[i][1] : replacements[i][0];
                
                try {
                    var findObj = doc.Content.Find;
                    // Clears any format criteria, so only text, with case ignored and whole words
                    // only, decides a match.
                    findObj.ClearFormatting();
                    findObj.Replacement.ClearFormatting();
                    findObj.Text = findText;
                    findObj.Replacement.Text = replaceText;
                    findObj.MatchCase = false;
                    findObj.MatchWholeWord = true;
                    object replace_obj = WdReplace.wdReplaceAll;
                    // The 11th argument is Replace, set to replace all. Every other argument is
                    // Missing, so it keeps its default, and Execute returns true when something
                    // was found.
                    if (findObj.Execute(ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref miss, ref replace_obj, ref miss, ref miss, ref miss, ref miss)) {
                        count++;
                    }
                } catch { }
            }
        }

        #endregion
    }
}
