/*
 * Runs the sidebar's document-formatting commands against the open Word document through Office
 * interop. Each command method checks for a document and posts a chat message and returns if none
 * is given; otherwise it fills a scope object with the document, selection and any values it has
 * worked out. It then passes the scope's Apply or Insert method to ExecuteWithUndoRecord under a
 * named undo entry. Several commands turn off Application.ScreenUpdating around that call and
 * restore the saved value in a finally block. Some scope fields, such as removed, fixed or
 * formatted counts, are reset before the call and read after it to build the chat reply.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Forms.Application;
using Button = System.Windows.Controls.Button;
using ColorDialog = System.Windows.Forms.ColorDialog;
using Missing = System.Reflection.Missing;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using TextBox = System.Windows.Controls.TextBox;
using WdTextureIndex = Microsoft.Office.Interop.Word.WdTextureIndex;
using WdBorderType = Microsoft.Office.Interop.Word.WdBorderType;
using Word = Microsoft.Office.Interop.Word;
using Point = System.Drawing.Point;
using MessageBox = System.Windows.MessageBox;
using MC = AI_Skripsi_Word_AddIn.MainController;
using System.Collections.Concurrent;
using System.Windows.Threading;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// [ARSITEKTUR DOKUMEN & STRUKTUR] Komponen User Interface (UI), Panel Sidebar WPF dan Aksi Teks Berbasis AI.
    /// </summary>
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        #region Section II: AI Kontekstual Bab 2 (Analisis Narasi & Parafrase)

        /// <summary>
        /// Finds the introduction text to paraphrase, counts its words, applies the paraphrase
        /// scope under one undo entry, then posts a summary with a length verdict. A selection of
        /// more than 20 non-blank characters wins; otherwise the first paragraph whose trimmed text
        /// equals the section title is used, extended over up to six following paragraphs.
        /// </summary>
        private void ExecuteParaphraseNarration(Word.Document doc, Word.Selection sel, string prompt)
        {
            if (doc == null) { AddAiChatMessage(MC._pesanNoDocument, null, null); return; }
            
            // Any one of three proposal labels in the prompt switches the section title searched
            // for, the undo entry name and the message wording to the proposal variant.
            bool isKAK = prompt.Contains(MC._labelKAK) || prompt.Contains(MC._labelProposal) || prompt.Contains(MC._labelProposalTesis);
            
            Word.Range targetRange = null;
            // The length test uses trimmed text, so a selection of many spaces around three
            // letters counts as 3 characters and falls through to the heading search.
            if (sel != null && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 20)
            {
                targetRange = sel.Range;
            }
            else
            {
                string targetTitle = isKAK ? MC._guiPendahuluanKAK : MC._gui1Pendahuluan;
                // Walks the document's paragraphs; the break after the first title match means
                // only the first occurrence is used.
                foreach (Word.Paragraph para in doc.Paragraphs)
                {
                    string pText = ((para.Range.Text ?? MC._lengO)).Trim();
                    if (pText.Equals(targetTitle, StringComparison.OrdinalIgnoreCase))
                    {
                        targetRange = para.Range;
                        Word.Paragraph nextPara = para;
                        // At most six paragraphs after the title are added. The range end is moved
                        // before the stop test, so the paragraph that stops the loop is itself
                        // included: if the fourth following paragraph starts with one of the three
                        // stop labels, the range covers the title plus four paragraphs.
                        for (int i = 0; i < 6; i++)
                        {
                            try
                            {
                                // A null result or any COM exception ends the extension and keeps
                                // the range built so far.
                                nextPara = nextPara.Next();
                                if (nextPara == null) break;
                                
                                string nt = ((nextPara.Range.Text ?? MC._lengO)).Trim();
                                targetRange.End = nextPara.Range.End;
                                
                                if (nt.StartsWith(MC._labelBab1, StringComparison.OrdinalIgnoreCase) ||
                                    nt.StartsWith(MC._labelSubSpasi, StringComparison.OrdinalIgnoreCase) ||
                                    nt.StartsWith(MC._labelLatarBelakangSabak, StringComparison.OrdinalIgnoreCase))
                                {
                                    break;
                                }
                            }
                            catch { break; }
                        }
                        break;
                    }
                }
            }

            // Reached when the selection is too short and no paragraph matches the title exactly.
            if (targetRange == null) { AddAiChatMessage(MC._pesanGantimpilNarasi, null, null); return; }

            string text = targetRange.Text ?? MC._lengO;
            // Words are runs of text between spaces, tabs and line breaks, with empty pieces
            // dropped, so punctuation attached to a word stays part of it.
            string[] words = text.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            int wordCount = words.Length;

            var scope = new ParaphraseNarrationScope { IsProposal = isKAK, TargetRange = targetRange };
            // The word count was taken before this call, so the verdict describes the text as it
            // stood before the scope ran; passing scope.Apply as a delegate keeps all its edits
            // under one undo entry.
            ExecuteWithUndoRecord(isKAK ? MC.UndoParafraseKAK : MC.UndoParafrasePendahuluan, scope.Apply);
            string analisis = MC._lengO;
            
            // Bounds are inclusive: 150 and 250 words give the fitting verdict, 149 gives the
            // short one and 251 the long one; each verdict embeds the actual count.
            if (wordCount >= 150 && wordCount <= 250)
                analisis = MC._labelPendahuluan + wordCount + MC._labelSudahSesuai;
            else if (wordCount < 150)
                analisis = MC._labelPendahuluanKurang + wordCount + MC._labelKurang125kata;
            else
                analisis = MC._labelPendahuluanLebih + wordCount + MC._labelMelebihi250kata;

            // Assembles the reply from constant fragments, choosing the proposal or introduction
            // wording in three places, and ends with the verdict.
            string msg = MC._labelRingkasanEksekusi + (isKAK ? MC._labelBagian1KAK : MC._labelPendahuluanBab1) + MC._labelBerhasilAnalisis1 +
                         (isKAK ? MC._guiPendahuluanKAK : MC._gui1Pendahuluan) + MC._labelBerhasilAnalisis2 +
                         (isKAK ? MC._labelSaranKAK : MC._labelSaranPendahuluan) + MC._labelSubTatBtnParaPendahuluan + analisis;

            AddAiChatMessage(msg, null, null);
        }

        /// <summary>
        /// Inserts a numbered figure or table caption at the selection. The chapter number comes
        /// from the nearest chapter heading before the cursor, the sequence number is one past the
        /// highest existing caption for that label and chapter, and the caption text is the words
        /// after the keyword in the command. The scope carries these values into its Insert method,
        /// run under one undo entry.
        /// </summary>
        private void ExecuteInsertCaption(Word.Document doc, Word.Selection sel, string prompt, string command)
        {
            var scope = new CaptionScope();
            scope.Document = doc;
            scope.Selection = sel;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocument, null, null); return; }

            // Table mode is chosen when any of four table words appears in the prompt; otherwise
            // the figure label is used.
            scope.IsTable = prompt.Contains(MC._kataTabel) || prompt.Contains(MC._kataTable) || prompt.Contains(MC._kataTabelLain) || prompt.Contains(MC._kataTableLain);
            scope.Label = scope.IsTable ? MC._labelTabel : MC._labelGambar;
            // Chapter 1 stays in effect when there is no selection, no heading is found, or the
            // scan throws, since the empty catch below swallows the exception.
            scope.ChapterNumber = 1;
            try
            {
                if (scope.Selection != null)
                {
                    Word.Range before = scope.Document.Range(0, scope.Selection.Range.Start);
                    // Scans paragraphs from the one just before the cursor back to the start of
                    // the document and stops at the first that matches the chapter-heading
                    // pattern, so the closest preceding heading decides.
                    for (int i = before.Paragraphs.Count; i >= 1; i--)
                    {
                        string pText = ((before.Paragraphs[i].Range.Text ?? MC._lengO)).Trim();
                        System.Text.RegularExpressions.Match babMatch = System.Text.RegularExpressions.Regex.Match(pText, MC._exprBabHeading, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        if (babMatch.Success)
                        {
                            // Group 1 is upper-cased before comparison, so lowercase Roman
                            // numerals still match; each Roman or Arabic pair maps to a chapter
                            // from 1 to 6.
                            string bab = babMatch.Groups[1].Value.ToUpperInvariant();
                            if (bab == MC._romawiI || bab == MC._angka1) { scope.ChapterNumber = 1; break; }
                            if (bab == MC._romawiII || bab == MC._angka2) { scope.ChapterNumber = 2; break; }
                            if (bab == MC._romawiIII || bab == MC._angka3) { scope.ChapterNumber = 3; break; }
                            if (bab == MC._romawiIV || bab == MC._angka4) { scope.ChapterNumber = 4; break; }
                            if (bab == MC._romawiV || bab == MC._angka5) { scope.ChapterNumber = 5; break; }
                            if (bab == MC._romawiVI || bab == MC._angka6) { scope.ChapterNumber = 6; break; }
                            // Other captured values go through int.TryParse: a captured 7 gives
                            // chapter 7, while a value that does not parse leaves ChapterNumber at
                            // 0, since TryParse writes 0 on failure.
                            int.TryParse(bab, out scope.ChapterNumber);
                            break;
                        }
                    }
                }
            }
            catch { }

            scope.NextNumber = 1;
            try
            {
                // The pattern is built from constant fragments around the label and chapter
                // number, so only captions with the same label and chapter are counted; group 1
                // must hold the caption's sequence number.
                string numberPattern = MC._exprKeteranganAwal + scope.Label + MC._exprKeteranganTengah + scope.ChapterNumber + MC._exprKeteranganAkhir;
                foreach (Word.Paragraph para in scope.Document.Paragraphs)
                {
                    string pText = ((para.Range.Text ?? MC._lengO)).Trim();
                    System.Text.RegularExpressions.Match numberMatch = System.Text.RegularExpressions.Regex.Match(pText, numberPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    int existing;
                    // Keeps the maximum regardless of order: existing captions 1, 4 and 2 for the
                    // same chapter give NextNumber 5, and with none found the number stays 1.
                    if (numberMatch.Success && int.TryParse(numberMatch.Groups[1].Value, out existing) && existing >= scope.NextNumber)
                    {
                        scope.NextNumber = existing + 1;
                    }
                }
            }
            catch { }

            string captionText = MC._lengO;
            // Tokens are split on spaces only and lowercased before comparison, so the keyword
            // constants match only in their lowercase form and only as whole space-separated
            // tokens.
            string[] parts = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int keywordIndex = -1;
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].ToLowerInvariant();
                if (part == MC._kataKunciKeterangan || part == MC._kataTabel || part == MC._kataKunciKeteranganLain || part == MC._kataTable)
                {
                    keywordIndex = i;
                    break;
                }
            }
            // Takes every token after the first keyword and rejoins them with MC._lengSpasi; for
            // tokens a, keyword, Data, Sampel the caption text becomes Data and Sampel joined by
            // that separator.
            if (keywordIndex >= 0 && keywordIndex + 1 < parts.Length)
            {
                var builder = new System.Text.StringBuilder();
                for (int j = keywordIndex + 1; j < parts.Length; j++)
                {
                    if (builder.Length > 0) builder.Append(MC._lengSpasi);
                    builder.Append(parts[j]);
                }
                captionText = builder.ToString().Trim();
            }
            // No keyword, nothing after it, or a one-character result falls back to the default
            // caption for table or figure mode.
            if (string.IsNullOrEmpty(captionText) || captionText.Length < 2)
            {
                captionText = scope.IsTable ? MC._keteranganDefaultTabel : MC._keteranganDefaultGambar;
            }

            // Format placeholders 0 to 3 receive label, chapter, sequence number and caption text
            // in that order; the same values reappear in the chat reply.
            scope.CaptionText = string.Format(MC._formatKeterangan, scope.Label, scope.ChapterNumber, scope.NextNumber, captionText);
            ExecuteWithUndoRecord(MC.UndoSisipKeterangan + scope.Label, scope.Insert);

            string msg = MC._pesanKeterangan1 + scope.CaptionText + MC._pesanKeterangan2 + scope.ChapterNumber +
                         MC._pesanKeterangan3 + scope.NextNumber + MC._pesanKeterangan4 +
                         (scope.IsTable ? MC._pesanKeteranganTabel : MC._pesanKeteranganGambar) + MC._pesanKeterangan5;
            AddAiChatMessage(msg, null, null);
        }

        /// <summary>
        /// Hands document, selection and application to the page setup scope and runs it under one
        /// undo entry; nothing is computed here.
        /// </summary>
        private void ExecutePageSetup(Word.Document doc, Word.Selection sel)
        {
            var scope = new PageSetupScope();
            scope.Document = doc;
            scope.Selection = sel;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            scope.Application = scope.Document.Application;
            ExecuteWithUndoRecord(MC.UndoPengaturanHalaman, scope.Apply);
            AddAiChatMessage(MC._pesanPengaturanHalaman, null, null);
        }

        /// <summary>
        /// Replaces the footer's content with a PAGE field in the given alignment, with no space
        /// before or after and single line spacing. The font is set in its own try, so a font
        /// failure keeps the inserted field; any other failure is swallowed and leaves the footer
        /// however far it got. A null footer is ignored.
        /// </summary>
        private static void InsertPageNumberField(Word.HeaderFooter footer, Word.WdParagraphAlignment alignment, string fontName = "Times New Roman", float fontSize = 12f)
        {
            if (footer == null) return;

            try
            {
                // Clearing the text first leaves footer.Range covering only the emptied footer,
                // which is the range the field is then added at.
                footer.Range.Text = MC._lengO;
                footer.Range.ParagraphFormat.Alignment = alignment;
                footer.Range.ParagraphFormat.SpaceBefore = 0f;
                footer.Range.ParagraphFormat.SpaceAfter = 0f;
                footer.Range.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpaceSingle;
                footer.Range.Fields.Add(footer.Range, Word.WdFieldType.wdFieldPage);
                try
                {
                    if (!string.IsNullOrEmpty(fontName))
                    {
                        footer.Range.Font.Name = fontName;
                    }
                    footer.Range.Font.Size = fontSize;
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Left and center map to their paragraph counterparts; right and any other value, such as
        /// inside or outside, fall through the shared default to right alignment.
        /// </summary>
        private static Word.WdParagraphAlignment ToParagraphAlignment(Word.WdPageNumberAlignment alignment)
        {
            switch (alignment)
            {
                case Word.WdPageNumberAlignment.wdAlignPageNumberLeft:
                    return Word.WdParagraphAlignment.wdAlignParagraphLeft;
                case Word.WdPageNumberAlignment.wdAlignPageNumberCenter:
                    return Word.WdParagraphAlignment.wdAlignParagraphCenter;
                case Word.WdPageNumberAlignment.wdAlignPageNumberRight:
                default:
                    return Word.WdParagraphAlignment.wdAlignParagraphRight;
            }
        }

        /// <summary>
        /// Runs the page-numbering scope from start number 1 with screen updating off. The saved
        /// ScreenUpdating value is restored in finally, so redraw comes back even if the
        /// undo-recorded work throws. UsedFallback is cleared first and read afterwards to add a
        /// note to the reply.
        /// </summary>
        public void HandleAutoPageNumberingRomawiArabCommand(Word.Document doc)
        {
            var scope = new PageNumberingScope();
            scope.Document = doc;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            scope.Application = scope.Document.Application;
            bool screenUpdating = scope.Application.ScreenUpdating;
            scope.StartNumber = 1;
            scope.UsedFallback = false;
            try
            {
                scope.Application.ScreenUpdating = false;
                ExecuteWithUndoRecord(MC.UndoNomorHalaman, scope.Apply);
            }
            finally
            {
                scope.Application.ScreenUpdating = screenUpdating;
            }

            AddAiChatMessage(MC._pesanNomorHalaman1 + (scope.UsedFallback ? MC._pesanNomorHalamanCatatan : MC._lengO) + MC._pesanNomorHalaman2, null, null);
        }

        /// <summary>
        /// The counter is reset before the undo record so the reply reports only paragraphs removed
        /// in this run; screen updating is saved and restored as in page numbering.
        /// </summary>
        public void HandleBersihkanEnterBerlebihCommand(Word.Document doc)
        {
            var scope = new EmptyParagraphCleanupScope();
            scope.Document = doc;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            scope.RemovedCount = 0;
            Word.Application app = scope.Document.Application;
            bool screenUpdating = app.ScreenUpdating;
            try
            {
                app.ScreenUpdating = false;
                ExecuteWithUndoRecord(MC.UndoBersihkanEnter, scope.Apply);
            }
            finally
            {
                app.ScreenUpdating = screenUpdating;
            }

            AddAiChatMessage(MC._pesanBersihkanEnter1 + scope.RemovedCount + MC._pesanBersihkanEnter2, null, null);
        }

        /// <summary>
        /// Passes document, selection and application to the heading scope under one undo entry.
        /// </summary>
        private void ExecuteHeadingFormatting(Word.Document doc, Word.Selection sel)
        {
            var scope = new HeadingFormattingScope();
            scope.Document = doc;
            scope.Selection = sel;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            scope.Application = scope.Document.Application;
            ExecuteWithUndoRecord(MC.UndoFormatJudul, scope.Apply);
            AddAiChatMessage(MC._pesanFormatJudul, null, null);
        }

        /// <summary>
        /// Passes document, selection and application to the paragraph scope under one undo entry.
        /// </summary>
        private void ExecuteParagraphFormatting(Word.Document doc, Word.Selection sel)
        {
            var scope = new ParagraphFormattingScope();
            scope.Document = doc;
            scope.Selection = sel;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            scope.Application = scope.Document.Application;
            ExecuteWithUndoRecord(MC.UndoFormatParagraf, scope.Apply);
            AddAiChatMessage(MC._pesanFormatParagraf, null, null);
        }

        /// <summary>
        /// Passes document and selection to the table scope under one undo entry.
        /// </summary>
        private void ExecuteTableFormatting(Word.Document doc, Word.Selection sel)
        {
            var scope = new TableFormattingScope();
            scope.Document = doc;
            scope.Selection = sel;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            Word.Application app = scope.Document.Application;
            ExecuteWithUndoRecord(MC.UndoFormatTabel, scope.Apply);
            AddAiChatMessage(MC._pesanFormatTabel, null, null);
        }

        /// <summary>
        /// Runs the image scope with screen updating off, passing SelectionOnly so the scope
        /// receives whether to limit itself to the selection; the reply is a fixed message with no
        /// count.
        /// </summary>
        private void ExecuteImageFormatting(Word.Document doc, Word.Selection sel, bool selectionOnly)
        {
            var scope = new ImageFormattingScope();
            scope.Document = doc;
            scope.Selection = sel;
            scope.SelectionOnly = selectionOnly;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            scope.FormattedCount = 0;
            Word.Application app = scope.Document.Application;
            bool screenUpdating = app.ScreenUpdating;
            try
            {
                app.ScreenUpdating = false;
                ExecuteWithUndoRecord(MC.UndoFormatGambar, scope.Apply);
            }
            finally
            {
                app.ScreenUpdating = screenUpdating;
            }

            AddAiChatMessage(MC._pesanFormatGambar, null, null);
        }

        /// <summary>
        /// Builds the abbreviation list: collects distinct matches of the abbreviation pattern from
        /// the document text, skips eight excluded values, pads with defaults when fewer than three
        /// were found, and hands the sorted list and the expansion table to the scope.
        /// </summary>
        private void ExecuteAbbreviationList(Word.Document doc, Word.Selection sel)
        {
            var scope = new AbbreviationListScope();
            scope.Document = doc;
            scope.Selection = sel;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            scope.Application = scope.Document.Application;
            // The expansion lookup holds 42 pairs with case-insensitive keys; two keys differing
            // only in case would make the collection initializer throw ArgumentException.
            scope.Expansions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { MC._singkatan01, MC._kepanjangan01 },
                { MC._singkatan02, MC._kepanjangan02 },
                { MC._singkatan03, MC._kepanjangan03 },
                { MC._singkatan04, MC._kepanjangan04 },
                { MC._singkatan05, MC._kepanjangan05 },
                { MC._singkatan06, MC._kepanjangan06 },
                { MC._singkatan07, MC._kepanjangan07 },
                { MC._singkatan08, MC._kepanjangan08 },
                { MC._singkatan09, MC._kepanjangan09 },
                { MC._singkatan10, MC._kepanjangan10 },
                { MC._singkatan11, MC._kepanjangan11 },
                { MC._singkatan12, MC._kepanjangan12 },
                { MC._singkatan13, MC._kepanjangan13 },
                { MC._singkatan14, MC._kepanjangan14 },
                { MC._singkatan15, MC._kepanjangan15 },
                { MC._singkatan16, MC._kepanjangan16 },
                { MC._singkatan17, MC._kepanjangan17 },
                { MC._singkatan18, MC._kepanjangan18 },
                { MC._singkatan19, MC._kepanjangan19 },
                { MC._singkatan20, MC._kepanjangan20 },
                { MC._singkatan21, MC._kepanjangan21 },
                { MC._singkatan22, MC._kepanjangan22 },
                { MC._singkatan23, MC._kepanjangan23 },
                { MC._singkatan24, MC._kepanjangan24 },
                { MC._singkatan25, MC._kepanjangan25 },
                { MC._singkatan26, MC._kepanjangan26 },
                { MC._singkatan27, MC._kepanjangan27 },
                { MC._singkatan28, MC._kepanjangan28 },
                { MC._singkatan29, MC._kepanjangan29 },
                { MC._singkatan30, MC._kepanjangan30 },
                { MC._singkatan31, MC._kepanjangan31 },
                { MC._singkatan32, MC._kepanjangan32 },
                { MC._singkatan33, MC._kepanjangan33 },
                { MC._singkatan34, MC._kepanjangan34 },
                { MC._singkatan35, MC._kepanjangan35 },
                { MC._singkatan36, MC._kepanjangan36 },
                { MC._singkatan37, MC._kepanjangan37 },
                { MC._singkatan38, MC._kepanjangan38 },
                { MC._singkatan39, MC._kepanjangan39 },
                { MC._singkatan40, MC._kepanjangan40 },
                { MC._singkatan41, MC._kepanjangan41 },
                { MC._singkatan42, MC._kepanjangan42 },
            };

            // The set ignores case, so two spellings differing only in case count once and the
            // first one seen is kept.
            var found = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                string content = scope.Document.Content.Text ?? MC._lengO;
                System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(content, MC._exprSingkatan);
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    string value = match.Value;
                    // Exclusions use ordinary string inequality, which is case-sensitive, unlike
                    // the set they guard.
                    if (value != MC._kecualiSingkatan1 && value != MC._kecualiSingkatan2 && value != MC._kecualiSingkatan3 &&
                        value != MC._kecualiSingkatan4 && value != MC._kecualiSingkatan5 && value != MC._kecualiSingkatan6 &&
                        value != MC._kecualiSingkatan7 && value != MC._kecualiSingkatan8)
                    {
                        found.Add(value);
                    }
                }
            }
            catch { }

            // Sorted with the default string comparer before any padding.
            scope.Abbreviations = new List<string>(found);
            scope.Abbreviations.Sort();

            // With 0 to 2 found, each of ten defaults not already in the list is added and the
            // list re-sorted; for example, 2 found, one spelled exactly as a default, gives 11
            // entries.
            if (scope.Abbreviations.Count < 3)
            {
                string[] defaults =
                {
                    MC._singkatan06, MC._singkatan05, MC._singkatan25, MC._singkatan03, MC._singkatan04,
                    MC._singkatan02, MC._singkatan32, MC._singkatan01, MC._singkatan07, MC._singkatan08
                };
                foreach (string abbreviation in defaults)
                {
                    if (!scope.Abbreviations.Contains(abbreviation))
                    {
                        scope.Abbreviations.Add(abbreviation);
                    }
                }
                scope.Abbreviations.Sort();
            }

            // Count is captured before Apply, so the reply reports the size of the list handed to
            // the scope.
            scope.Count = scope.Abbreviations.Count;
            ExecuteWithUndoRecord(MC.UndoDaftarSingkatan, scope.Apply);
            AddAiChatMessage(MC._pesanDaftarSingkatan1 + scope.Count + MC._pesanDaftarSingkatan2, null, null);
        }

        /// <summary>
        /// Passes document and selection to the table-of-contents scope under one undo entry.
        /// </summary>
        private void ExecuteTableOfContents(Word.Document doc, Word.Selection sel)
        {
            var scope = new TableOfContentsScope();
            scope.Document = doc;
            scope.Selection = sel;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            Word.Application app = scope.Document.Application;
            ExecuteWithUndoRecord(MC.UndoDaftarIsi, scope.Apply);
            AddAiChatMessage(MC._pesanDaftarIsi, null, null);
        }

        /// <summary>
        /// Footnotes are counted first; with none, the method replies and returns before touching
        /// screen updating or the undo record.
        /// </summary>
        private void ExecuteFootnoteFormatting(Word.Document doc)
        {
            var scope = new FootnoteScope();
            scope.Document = doc;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            scope.Count = scope.Document.Footnotes != null ? scope.Document.Footnotes.Count : 0;
            if (scope.Count == 0) { AddAiChatMessage(MC._pesanTidakAdaCatatanKaki, null, null); return; }

            scope.Application = scope.Document.Application;
            bool screenUpdating = scope.Application.ScreenUpdating;
            try
            {
                scope.Application.ScreenUpdating = false;
                ExecuteWithUndoRecord(MC.UndoCatatanKaki, scope.Apply);
            }
            finally
            {
                scope.Application.ScreenUpdating = screenUpdating;
            }

            AddAiChatMessage(MC._pesanCatatanKaki1 + scope.Count + MC._pesanCatatanKaki2, null, null);
        }

        /// <summary>
        /// Picks the reference-list range and formats it with screen updating off. A selection of
        /// more than 20 trimmed characters is used only when hasSelection is true; otherwise the
        /// range runs from the first paragraph equal to one of three titles up to the first later
        /// paragraph matching either end pattern, or to the document end.
        /// </summary>
        public void HandleFormatDaftarPustakaCommand(Word.Document doc, Word.Selection sel, bool hasSelection)
        {
            var scope = new BibliographyScope();
            if (doc == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            scope.Application = doc.Application;
            bool screenUpdating = scope.Application.ScreenUpdating;
            scope.TargetRange = null;

            if (hasSelection && sel != null && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 20)
            {
                scope.TargetRange = sel.Range;
            }
            else
            {
                Word.Paragraph heading = null;
                // Word paragraph collections are 1-based, so the loop runs from 1 to Count
                // inclusive.
                for (int i = 1; i <= doc.Paragraphs.Count; i++)
                {
                    string pText = ((doc.Paragraphs[i].Range.Text ?? MC._lengO)).Trim();
                    if (pText.Equals(MC._judulDaftarPustaka, StringComparison.OrdinalIgnoreCase) ||
                        pText.Equals(MC._judulReferensi, StringComparison.OrdinalIgnoreCase) ||
                        pText.Equals(MC._judulBibliografi, StringComparison.OrdinalIgnoreCase))
                    {
                        heading = doc.Paragraphs[i];
                        break;
                    }
                }

                if (heading != null)
                {
                    // Starts at the heading itself, so the heading paragraph is part of the range
                    // handed to the scope.
                    scope.TargetRange = doc.Range(heading.Range.Start, doc.Content.End);
                    for (int j = 1; j <= scope.TargetRange.Paragraphs.Count; j++)
                    {
                        string entry = ((scope.TargetRange.Paragraphs[j].Range.Text ?? MC._lengO)).Trim();
                        // Skipping j == 1 keeps the heading from ending its own range.
                        if (j > 1)
                        {
                            if (System.Text.RegularExpressions.Regex.IsMatch(entry, MC._exprAkhirPustaka1, System.Text.RegularExpressions.RegexOptions.IgnoreCase) ||
                                System.Text.RegularExpressions.Regex.IsMatch(entry, MC._exprAkhirPustaka2, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                            {
                                // The end moves to the start of the matching paragraph, so that
                                // paragraph and everything after it are excluded.
                                scope.TargetRange.End = scope.TargetRange.Paragraphs[j].Range.Start;
                                break;
                            }
                        }
                    }
                }
            }

            // Reached when no usable selection was given and no paragraph matched any of the three
            // titles.
            if (scope.TargetRange == null) { AddAiChatMessage(MC._pesanPustakaTidakDitemukan, null, null); return; }

            // Reset here and read after the undo record to report how many entries were formatted
            // in this run.
            scope.FormattedCount = 0;
            try
            {
                scope.Application.ScreenUpdating = false;
                ExecuteWithUndoRecord(MC.UndoFormatPustaka, scope.Apply);
            }
            finally
            {
                scope.Application.ScreenUpdating = screenUpdating;
            }

            AddAiChatMessage(MC._pesanFormatPustaka1 + scope.FormattedCount + MC._pesanFormatPustaka2, null, null);
        }

        /// <summary>
        /// Passes document, selection and application to the cover scope under one undo entry.
        /// </summary>
        private void ExecuteCoverFormatting(Word.Document doc, Word.Selection sel)
        {
            var scope = new CoverFormattingScope();
            scope.Document = doc;
            scope.Selection = sel;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            scope.Application = scope.Document.Application;
            ExecuteWithUndoRecord(MC.UndoFormatSampul, scope.Apply);
            AddAiChatMessage(MC._pesanFormatSampul, null, null);
        }

        /// <summary>
        /// Runs the spacing scope with screen updating off; a positive FixedCount gives a reply
        /// with the count, while zero gives the already-tidy message.
        /// </summary>
        private void ExecuteSpacingCleanup(Word.Document doc, Word.Selection sel)
        {
            var scope = new SpacingCleanupScope();
            scope.Document = doc;
            if (scope.Document == null) { AddAiChatMessage(MC._pesanNoDocumentAktif, null, null); return; }

            Word.Application app = scope.Document.Application;
            bool screenUpdating = app.ScreenUpdating;
            scope.FixedCount = 0;
            try
            {
                app.ScreenUpdating = false;
                ExecuteWithUndoRecord(MC.UndoRapikanSpasi, scope.Apply);
            }
            finally
            {
                app.ScreenUpdating = screenUpdating;
            }

            if (scope.FixedCount > 0)
            {
                AddAiChatMessage(MC._pesanRapikanSpasi1 + scope.FixedCount + MC._pesanRapikanSpasi2, null, null);
                return;
            }

            AddAiChatMessage(MC._pesanSpasiSudahRapi, null, null);
        }

        #endregion
    }
}
