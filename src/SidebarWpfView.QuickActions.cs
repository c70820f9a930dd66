/*
 * Builds the sidebar's quick-action chips, the document status line, the chat bubbles and the text
 * context that describes the current Word state, all read live from the Word selection through
 * Office interop. RefreshSelectionContext drives a refresh: RefreshDocumentDetails reads page,
 * table and selection data, writes the status text and then calls BuildQuickActions, which
 * rebuilds the chip row for whichever situation it detects. Clicking a chip stores its mode key in
 * the shared activeMasterMode field, which later chip builds, hover handling and
 * BuildDocumentContext all read back. AddSystemChatMessage and AddAiChatMessage append bubbles to
 * the chat panel and keep chatHistory at twelve entries or fewer. Most interop calls sit inside
 * try blocks with empty catches, so a busy or closed Word leaves defaults in place instead of
 * throwing into the UI.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Switches a border between the highlighted look (solid blue, white semibold text) and the
        /// idle look (transparent, slate normal-weight text); a null border is ignored and only a
        /// TextBlock child has its text restyled, so any other child keeps its own styling.
        /// </summary>
        private void SetButtonActive(Border border, bool isActive)
        {
            if (border == null) return;
            TextBlock tb = border.Child as TextBlock;
            if (isActive)
            {
                border.Background = new SolidColorBrush(Color.FromRgb(2, 132, 199));
                if (tb != null)
                {
                    tb.Foreground = System.Windows.Media.Brushes.White;
                    tb.FontWeight = System.Windows.FontWeights.SemiBold;
                }
            }
            else
            {
                border.Background = System.Windows.Media.Brushes.Transparent;
                if (tb != null)
                {
                    tb.Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105));
                    tb.FontWeight = System.Windows.FontWeights.Normal;
                }
            }
        }

        /// <summary>
        /// Creates one rounded, hand-cursor chip whose text is the title and whose behaviour is
        /// tied to the mode key; the lambdas capture both the border and the mode, so every chip
        /// carries its own key without a lookup table.
        /// </summary>
        private Border CreateChipButton(string title, string mode)
        {
            var border = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(241, 245, 249)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new System.Windows.Thickness(1),
                CornerRadius = new System.Windows.CornerRadius(12),
                Padding = new System.Windows.Thickness(9, 4, 9, 4),
                Margin = new System.Windows.Thickness(0, 0, 6, 0),
                Cursor = System.Windows.Input.Cursors.Hand
            };

            var tb = new TextBlock
            {
                Text = title,
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(51, 65, 85))
            };
            border.Child = tb;

            // Hovering always highlights; leaving clears the highlight only when this chip's mode
            // is not the stored activeMasterMode, so the chosen chip stays lit after the pointer
            // moves away. The cleared state is the transparent idle look from SetButtonActive, not
            // the light grey the chip is built with.
            border.MouseEnter += (s, e) => { SetButtonActive(border, true); };
            border.MouseLeave += (s, e) => { if (activeMasterMode != mode) SetButtonActive(border, false); };
            border.PreviewMouseLeftButtonDown += (s, e) =>
            {
                // The tunnelling preview event reaches the border before its TextBlock child, so
                // the mode is recorded on the press itself, before any release or click handling
                // further down.
                activeMasterMode = mode;
                SetButtonActive(border, true);
            };

            return border;
        }

        /// <summary>
        /// Refreshes the file-name and statistics text blocks from the active Word document, then
        /// rebuilds the chips; any exception from Word, such as a busy or closing application, is
        /// swallowed so the task pane keeps running.
        /// </summary>
        private void RefreshDocumentDetails()
        {
            try
            {
                var app = TaskPaneAddin.WordApp;
                // With no Word instance or no open document, placeholder texts are shown and
                // BuildQuickActions still runs with nulls, so the chip row is rebuilt for the
                // empty state instead of keeping chips from a previous document.
                if (app == null || app.Documents.Count == 0)
                {
                    if (docFileNameText != null) docFileNameText.Text = Strings.Tr.NoDocumentOpen;
                    if (docStatsText != null) docStatsText.Text = Strings.Tr.OpenWordToUse;
                    BuildQuickActions(null, null);
                    return;
                }

                var doc = app.ActiveDocument;
                var selection = app.Selection;

                // These defaults survive when get_Information throws; the three reads run in
                // order, so if the table check fails the page numbers already read are kept and
                // isTable stays false.
                int page = 1;
                int pageCount = 1;
                bool isTable = false;

                try
                {
                    page = (int)selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);
                    pageCount = (int)selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdNumberOfPagesInDocument);
                    isTable = (bool)selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdWithInTable);
                }
                catch { /* Ignore info extraction exceptions in table selections */ }

                if (docFileNameText != null)
                {
                    docFileNameText.Text = Strings.Tr.FilePrefix + (doc != null ? doc.Name : Strings.Tr.NoDocumentOpen);
                }

                // Word count splits the trimmed selection on space, carriage return, line feed and
                // tab, dropping empty pieces; for example "Hasil  penelitian\rini" gives three
                // words even with the double space.
                if (selection != null && !string.IsNullOrEmpty(selection.Text) && selection.Text.Trim().Length > 0)
                {
                    int wordCount = selection.Text.Trim().Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
                    if (docStatsText != null)
                    {
                        docStatsText.Text = string.Format(Strings.Tr.SelectionStatsFormat, wordCount, page, pageCount);
                    }
                }
                else if (isTable)
                {
                    // Reached only when the selection text is empty or whitespace, so a caret
                    // inside a table cell gets the table message while a real selection inside a
                    // table still gets the word count.
                    if (docStatsText != null)
                    {
                        docStatsText.Text = string.Format(Strings.Tr.CursorInsideTable, page, pageCount);
                    }
                }
                else
                {
                    if (docStatsText != null)
                    {
                        docStatsText.Text = string.Format(Strings.Tr.CursorAtPageLine, page, pageCount);
                    }
                }

                // Chips are rebuilt after the status text so both reflect the same selection
                // snapshot read above.
                BuildQuickActions(doc, selection);
            }
            catch { /* Do not crash task pane if word app is busy or closed */ }
        }

        /// <summary>
        /// Replaces the chip row with a set chosen from the selection: a caret in a table wins
        /// first, then a chapter reference, then a table or figure reference, then any plain
        /// selection, and otherwise the full catalogue of document-wide actions.
        /// </summary>
        private void BuildQuickActions(Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Selection selection)
        {
            if (quickActionsPanel == null) return;

            try
            {
                // Every call starts from an empty panel and creates new chips, so a chip whose
                // mode equals the stored activeMasterMode is not drawn highlighted again after a
                // rebuild even though the field keeps its value.
                quickActionsPanel.Children.Clear();

                bool isTable = false;
                // With a null selection or empty selection text, selectedText keeps the
                // Strings.Tr.SampleSitation value, so hasSelection then depends on that string's
                // length rather than on anything the user selected.
                string selectedText = Strings.Tr.SampleSitation;
                if (selection != null)
                {
                    // A failed table query leaves isTable false, which sends the code on to the
                    // text-based checks below.
                    try { isTable = (bool)selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdWithInTable); } catch { }
                    if (!string.IsNullOrEmpty(selection.Text)) selectedText = selection.Text.Trim();
                }

                // A selection counts only when its trimmed text is longer than two characters;
                // "ok" gives false and "yes" gives true.
                bool hasSelection = selectedText.Length > 2;
                // && binds tighter than ||, so this is (hasSelection && match) || mode check; a
                // stored "bab_info" mode alone turns on the chapter set even with nothing
                // selected, and the next line does the same for "table_info".
                bool hasBabLink = hasSelection && IsBabChapterLink(selectedText) || activeMasterMode == "bab_info";
                bool hasTableLink = hasSelection && IsTableFigureLink(selectedText) || activeMasterMode == "table_info";

                // Branch order decides overlaps: a caret in a table shows the table set whatever
                // the text says, and a selection such as "Bab 4 dan Tabel 4.1" outside a table
                // matches both patterns but gets the chapter set because that test comes first.
                if (isTable)
                {
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipFlawlessTable, "table_rules"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipAcademicTableLang, "table_language"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipLinkAuditTable, "table_info"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipApaAuthorsCorner, "apa_cite"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipAnalyzeTableResults, "table_analysis"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCreateTablePartner, "table_gen"));
                }
                else if (hasBabLink)
                {
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipExplainActualBab, "bab_info"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCheckFigureTableLink, "table_ref_check"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCreateBabNavigation, "bab_gen"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipStatementLinkCheck, "bab_ref_check"));
                }
                else if (hasTableLink)
                {
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipExplainTableContent, "table_info"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCheckFigureTableLink, "illustration_ref_check"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCreateTableFromText, "table_gen"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipNoSemicolonUse, "semicolon"));
                }
                else if (hasSelection)
                {
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipImproveGrammar, "grammar"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCorrectDictionWhy, "diction"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipParaphraseAca, "paraphrase"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCleanParaphraseMarks, "paraphrase_clean"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipPutActiveSubject, "active_subject"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipPlagiarismSolution, "plagiarism_fix"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipNumbersSeparator, "numbers"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipAcronymsSpecial, "acronyms"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipTrimSwords, "jenuh_kata"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipFixApaTerms, "apa_term_convert"));
                }
                else
                {
                    // Fallback set shown when nothing more specific applies. Several mode keys
                    // recur across sets, for example "table_info" appears in the table,
                    // table-reference and fallback sets, so the key alone does not tell which set
                    // a chip came from.
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipAnalyzeProblemRqs, "rqs"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipFormatApaReferences, "reference"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipExtractKeywordsProof, "kataproof"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipExplainActualBab, "bab_info"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipTableIllustration, "table_info"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipExtractFindings, "hasil"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipScoreOriginality, "originality"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipShowZeroViolations, "zero_defect"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCheckCaption, "caption"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipFormatHeaders, "heading"));

                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipValidateApaRefs, "apa_validate"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCheckCitation, "citasi"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipNormalizeAbstract, "tested_abstract"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipLiteratureMissing, "literature_gap"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCreateMethodology, "methodology"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipValidateTableFormat, "table_rules"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipAnalyzeTableResults, "table_analysis"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipFormatAnnex, "appendix"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipEnglishAbstractAutofix, "bilingual_sync"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipAlignAbstractConsistency, "abstract_parity"));

                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCreateFlowchart, "flowchart"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipExplainProcess, "process_explain"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipAnalyzeGraph, "graph_analysis"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCheckTableFigureConsistency, "table_figure_consistency"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipValidateAllIllustrationApa, "all_illustration_numbering_check"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipVerifyAllIllustrationLinks, "all_illustration_link_check"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipExtractKeywordsFaculty, "keywords"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipExplainSyntax, "sintaks"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCheckBahasaBanget, "bahasa_banget"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipDetectLogicGap, "silogisme"));

                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipStandardUnit, "si_units"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipProofreadAi, "proofread_ai"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipMasterClean, "master_clean"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipNormalIssues, "safe_remedy"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCreateGannt, "bab3_gen"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipFormatCriteria, "bab3_valid"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipAddCompliance, "bab3_done"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCheckIllustrationRefs, "illustration_ref_check"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipProtocolTable, "dashboard_check"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipPolishFormula, "formula_sync"));

                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipPolishTitlePage, "title_page_check"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipPolishApprovalPage, "approval_page_check"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipCompileReferenceDashboard, "reference_dashboard"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipMapMiddleChaptersBab2, "bab2_body_blueprint"));
                    quickActionsPanel.Children.Add(CreateChipButton(Strings.Tr.ChipAutoDrawFigureBab2, "bab2_auto_figure_generator"));
                }
            }
            catch { }
        }

        /// <summary>
        /// Assembles a multi-line plain-text description of the document: header, file name, page
        /// position, table status, then either the focus text or, when there is none, a document
        /// excerpt, nearby paragraphs and headings, and finally the stored mode. A null document
        /// returns the single CtxNoDocument string.
        /// </summary>
        private string BuildDocumentContext(Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Selection selection, string focusText = "", bool hasFocusText = false)
        {
            if (doc == null) return Strings.Tr.CtxNoDocument;

            var sb = new StringBuilder();
            sb.AppendLine(Strings.Tr.CtxHeader);
            sb.AppendLine(Strings.Tr.CtxFilePrefix + doc.Name);

            int page = 1;
            int pageCount = 1;
            bool isTable = false;

            // A null selection throws inside this block and is caught, so position falls back to
            // page 1 of 1 and the table status to not-in-table.
            try
            {
                page = (int)selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndPageNumber);
                pageCount = (int)selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdNumberOfPagesInDocument);
                isTable = (bool)selection.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdWithInTable);
            }
            catch { }

            sb.AppendLine(string.Format(Strings.Tr.CtxPositionFormat, page, pageCount));

            if (isTable)
            {
                try
                {
                    // Word interop collections are 1-based, so index 1 is the first table touching
                    // the selection; if the lookup fails the CtxTableUnknown line is written
                    // instead of sizes.
                    var table = selection.Tables[1];
                    sb.AppendLine(string.Format(Strings.Tr.CtxTableSizeFormat, table.Rows.Count, table.Columns.Count));
                }
                catch
                {
                    sb.AppendLine(Strings.Tr.CtxTableUnknown);
                }
            }
            else
            {
                sb.AppendLine(Strings.Tr.CtxNotInTable);
            }

            // A focus text passed in by the caller takes precedence; otherwise a selection whose
            // trimmed text exceeds two characters becomes the focus, stored untrimmed and trimmed
            // only below.
            if (!hasFocusText && selection != null && !string.IsNullOrEmpty(selection.Text) && selection.Text.Trim().Length > 2)
            {
                hasFocusText = true;
                focusText = selection.Text;
            }

            if (hasFocusText && !string.IsNullOrEmpty(focusText) && focusText.Trim().Length > 2)
            {
                string focus = focusText.Trim();
                // Focus is capped at 3,500 characters: a 5,000-character selection keeps its first
                // 3,500 characters followed by the CtxTruncated text.
                if (focus.Length > 3500)
                {
                    focus = focus.Substring(0, 3500) + Strings.Tr.CtxTruncated;
                }
                // The length written here is measured after truncation, so a truncated focus
                // reports 3,500 plus the length of the CtxTruncated suffix, not the original
                // length.
                sb.AppendLine(string.Format(Strings.Tr.CtxSelectionLengthFormat, focus.Length));
                sb.AppendLine(Strings.Tr.CtxSelectionOpen + focus + Strings.Tr.CtxBlockClose);
            }
            else
            {
                // This branch runs only without usable focus text and adds, in turn, an opening
                // excerpt of the document, the paragraphs around the caret and up to twelve
                // headings; each part has its own try so one failing part does not drop the
                // others.
                sb.AppendLine(Strings.Tr.CtxNoSelection);

                try
                {
                    int docEnd = doc.Content.End;
                    // The excerpt covers character positions 0 up to the smaller of 5,000 and the
                    // document end: a document ending at 8,000 gives 0 to 5,000, and one ending at
                    // 8 is too short to pass the check below and adds nothing.
                    int excerptEnd = Math.Min(5000, docEnd);
                    if (excerptEnd > 10)
                    {
                        object rangeStart = 0;
                        object rangeEnd = excerptEnd;
                        string excerpt = doc.Range(ref rangeStart, ref rangeEnd).Text;
                        if (!string.IsNullOrEmpty(excerpt))
                        {
                            excerpt = excerpt.Trim();
                            // Two regex clean-up passes run in order with patterns and
                            // replacements taken from the string table, so the second pass sees
                            // the output of the first.
                            excerpt = Regex.Replace(excerpt, Strings.Tr.RxContextCleanA, Strings.Tr.ContextJoiner);
                            excerpt = Regex.Replace(excerpt, Strings.Tr.RxContextCleanB, Strings.Tr.ContextCleanBReplacement);
                            sb.AppendLine(Strings.Tr.CtxDocumentOpen + excerpt + Strings.Tr.CtxBlockClose);
                        }
                    }
                }
                catch { }

                // The surrounding-paragraph block is added only when the caret's end is past page
                // 1, so on the first page the excerpt above stands alone.
                if (page > 1)
                {
                    try
                    {
                        if (selection != null && selection.Paragraphs != null && selection.Paragraphs.Count > 0)
                        {
                            var paragraph = selection.Paragraphs[1];
                            string surrounding = paragraph.Range.Text.Trim();
                            try
                            {
                                object prevCheck = System.Reflection.Missing.Value;
                                // Previous and Next are each called twice, once to test for null
                                // and once to read the text, with Missing passed as the optional
                                // count; a failure here keeps just the caret's own paragraph.
                                if (paragraph.Previous(ref prevCheck) != null)
                                {
                                    object prevCount = System.Reflection.Missing.Value;
                                    surrounding = paragraph.Previous(ref prevCount).Range.Text.Trim() + Strings.Tr.ContextJoiner + surrounding;
                                }
                                object nextCheck = System.Reflection.Missing.Value;
                                if (paragraph.Next(ref nextCheck) != null)
                                {
                                    object nextCount = System.Reflection.Missing.Value;
                                    surrounding = surrounding + Strings.Tr.ContextJoiner + paragraph.Next(ref nextCount).Range.Text.Trim();
                                }
                            }
                            catch { }

                            // The joined paragraphs are kept only when longer than 20 characters
                            // and are cut to 1,500 characters plus TruncatedSuffix, so a
                            // 2,000-character block becomes 1,500 characters and the suffix.
                            if (!string.IsNullOrEmpty(surrounding) && surrounding.Length > 20)
                            {
                                if (surrounding.Length > 1500)
                                {
                                    surrounding = surrounding.Substring(0, 1500) + Strings.Tr.TruncatedSuffix;
                                }
                                sb.AppendLine(string.Format(Strings.Tr.CtxPageContextFormat, page, surrounding));
                            }
                        }
                    }
                    catch { }
                }

                try
                {
                    object refType = Microsoft.Office.Interop.Word.WdReferenceType.wdRefTypeHeading;
                    // Word returns the heading cross-reference entries as an Array, read with
                    // GetValue below rather than through a typed collection.
                    var items = (Array)doc.GetCrossReferenceItems(ref refType);
                    if (items != null && items.Length > 0)
                    {
                        var headings = new List<string>();
                        // Reads indices 1 through the smaller of 12 and the array length, so at
                        // most twelve headings appear; a document with five headings lists all
                        // five.
                        for (int i = 1; i <= Math.Min(12, items.Length); i++)
                        {
                            // A null entry falls back to SampleSitation before trimming, and
                            // entries that trim to empty are skipped, so blank headings never add
                            // a separator.
                            string heading = (items.GetValue(i) as string ?? Strings.Tr.SampleSitation).Trim();
                            if (!string.IsNullOrEmpty(heading))
                            {
                                headings.Add(heading);
                            }
                        }
                        if (headings.Count > 0)
                        {
                            sb.AppendLine(Strings.Tr.CtxHeadingsPrefix + string.Join(Strings.Tr.CtxHeadingsSeparator, headings.ToArray()));
                        }
                    }
                }
                catch { }
            }

            // The stored mode from the last chip press is appended in both branches, so a caller
            // sees it whether or not focus text was present.
            if (!string.IsNullOrEmpty(activeMasterMode))
            {
                sb.AppendLine(Strings.Tr.CtxActiveModePrefix + activeMasterMode);
            }

            // Trimming the whole result removes the newline left by the last AppendLine.
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Appends a right-aligned blue bubble for a system message and records it in chatHistory;
        /// the panel check comes first, so with no panel nothing is recorded either.
        /// </summary>
        private void AddSystemChatMessage(string message)
        {
            if (chatMessagesPanel == null) return;

            try
            {
                // Duplicates are filtered only against the newest history entry, and only for the
                // history; the bubble below is added even when the message repeats the last one.
                if (chatHistory.Count == 0 || chatHistory[chatHistory.Count - 1].Content != message)
                {
                    chatHistory.Add(new ChatHistoryEntry { Role = Strings.Tr.ChatSystemRole, Content = message });
                    // History holds at most twelve entries: adding a thirteenth removes the oldest
                    // at index 0.
                    if (chatHistory.Count > 12) chatHistory.RemoveAt(0);
                }
            }
            catch { }

            // The wide left margin and the sharp lower-right corner push system bubbles to the
            // right side of the panel.
            var border = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(2, 132, 199)),
                CornerRadius = new CornerRadius(12, 12, 2, 12),
                Padding = new System.Windows.Thickness(10, 8, 10, 8),
                Margin = new System.Windows.Thickness(35, 4, 2, 4),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right
            };
            var tb = new TextBlock
            {
                Text = message,
                FontSize = 11,
                Foreground = System.Windows.Media.Brushes.White,
                TextWrapping = System.Windows.TextWrapping.Wrap
            };
            border.Child = tb;
            chatMessagesPanel.Children.Add(border);
            ScrollChatToBottom();
        }

        /// <summary>
        /// Appends a left-aligned white bubble for an AI reply, optionally with a suggestion box
        /// holding a button that runs onApply; the message always enters chatHistory, without the
        /// duplicate check used for system messages.
        /// </summary>
        public void AddAiChatMessage(string message, string actionTitle = null, Action onApply = null)
        {
            if (chatMessagesPanel == null) return;

            try
            {
                chatHistory.Add(new ChatHistoryEntry { Role = Strings.Tr.ChatAiRole, Content = message });
                if (chatHistory.Count > 12) chatHistory.RemoveAt(0);
            }
            catch { }

            var border = new Border
            {
                Background = System.Windows.Media.Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new System.Windows.Thickness(1),
                CornerRadius = new CornerRadius(12, 12, 12, 2),
                Padding = new System.Windows.Thickness(10, 8, 10, 8),
                Margin = new System.Windows.Thickness(2, 4, 35, 4),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left
            };

            var container = new StackPanel();
            var tb = new TextBlock
            {
                Text = message,
                FontSize = 11,
                Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)),
                TextWrapping = System.Windows.TextWrapping.Wrap
            };
            container.Children.Add(tb);

            // The suggestion box appears only when both a title and a callback are supplied; a
            // title without a callback shows plain text alone.
            if (!string.IsNullOrEmpty(actionTitle) && onApply != null)
            {
                var actionBorder = new Border
                {
                    Background = new SolidColorBrush(Color.FromRgb(240, 249, 255)),
                    BorderBrush = new SolidColorBrush(Color.FromRgb(186, 230, 253)),
                    BorderThickness = new System.Windows.Thickness(1),
                    CornerRadius = new CornerRadius(6),
                    Padding = new System.Windows.Thickness(8),
                    Margin = new System.Windows.Thickness(0, 6, 0, 2)
                };

                var actionPanel = new StackPanel();
                var actionTxt = new TextBlock
                {
                    Text = Strings.Tr.ChatSuggestionPrefix + actionTitle,
                    FontSize = 10,
                    FontWeight = System.Windows.FontWeights.SemiBold,
                    Foreground = new SolidColorBrush(Color.FromRgb(3, 105, 161)),
                    Margin = new System.Windows.Thickness(0, 0, 0, 4)
                };
                actionPanel.Children.Add(actionTxt);

                // The button is built by CreateActionButton with fixed colours, so onApply runs on
                // the mouse press, and pressing it again runs onApply again.
                var chatApplyBtn = CreateActionButton(Strings.Tr.DemoReplace, "#38BDF8", "#FFFFFF", Strings.Tr.ChatApplyBorderColor, onApply, Strings.Tr.TooltipChatApply);
                actionPanel.Children.Add(chatApplyBtn);

                actionBorder.Child = actionPanel;
                container.Children.Add(actionBorder);
            }
            border.Child = container;
            chatMessagesPanel.Children.Add(border);
            ScrollChatToBottom();
        }

        /// <summary>
        /// Adds a grey-text bubble styled like an AI reply and returns its border so the caller
        /// holds a reference to it; returns null when the chat panel is missing.
        /// </summary>
        private Border AddTypingIndicator(string label)
        {
            if (chatMessagesPanel == null) return null;
            var border = new Border
            {
                Background = System.Windows.Media.Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new System.Windows.Thickness(1),
                CornerRadius = new CornerRadius(12, 12, 12, 2),
                Padding = new System.Windows.Thickness(10, 8, 10, 8),
                Margin = new System.Windows.Thickness(2, 4, 35, 4),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left
            };
            var tb = new TextBlock
            {
                Text = label,
                FontSize = 11,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = System.Windows.TextWrapping.Wrap
            };
            border.Child = tb;
            chatMessagesPanel.Children.Add(border);
            ScrollChatToBottom();
            return border;
        }

        /// <summary>
        /// Builds a clickable pill from hex colour strings with a bold label, an optional tooltip
        /// and a hover dimming effect; the action runs on mouse press.
        /// </summary>
        private Border CreateActionButton(string text, string bgHex, string fgHex, string borderHex, System.Action action, string tooltip = null)
        {
            var border = new Border
            {
                CornerRadius = new CornerRadius(6),
                Padding = new System.Windows.Thickness(11, 5, 11, 5),
                Margin = new System.Windows.Thickness(0, 0, 8, 4),
                Cursor = System.Windows.Input.Cursors.Hand,
                ToolTip = tooltip
            };

            // ColorConverter throws on a string it cannot parse, and nothing in this method
            // catches it, so colour strings passed in must be valid.
            var bgColor = (Color)ColorConverter.ConvertFromString(bgHex);
            var fgColor = (Color)ColorConverter.ConvertFromString(fgHex);

            border.Background = new SolidColorBrush(bgColor);
            // Both branches set a one-pixel border, using the background colour when no border
            // colour is given, so buttons with and without borderHex have the same size.
            if (!string.IsNullOrEmpty(borderHex))
            {
                var borderColor = (Color)ColorConverter.ConvertFromString(borderHex);
                border.BorderBrush = new SolidColorBrush(borderColor);
                border.BorderThickness = new System.Windows.Thickness(1);
            }
            else
            {
                border.BorderBrush = new SolidColorBrush(bgColor);
                border.BorderThickness = new System.Windows.Thickness(1);
            }

            var tb = new TextBlock
            {
                Text = text,
                FontSize = 10.5,
                FontWeight = System.Windows.FontWeights.Bold,
                Foreground = new SolidColorBrush(fgColor),
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };
            border.Child = tb;

            border.MouseEnter += (s, e) => { border.Opacity = 0.85; };
            border.MouseLeave += (s, e) => { border.Opacity = 1.0; };
            // The action fires on the tunnelling mouse-down, not on release, and a null action is
            // skipped by the null-conditional call.
            border.PreviewMouseLeftButtonDown += (s, e) => { action?.Invoke(); };

            return border;
        }

        /// <summary>
        /// Restyles a button into a green confirmed state with new text and an arrow cursor; only
        /// visuals change, so the hover and press handlers attached by CreateActionButton stay in
        /// place.
        /// </summary>
        private void UpdateBtnVisualState(Border btn, string newText)
        {
            if (btn == null) return;
            TextBlock tb = btn.Child as TextBlock;
            if (tb != null)
            {
                tb.Text = newText;
                tb.Foreground = new SolidColorBrush(Color.FromRgb(20, 83, 45));
                tb.FontWeight = System.Windows.FontWeights.Bold;
            }
            btn.Background = new SolidColorBrush(Color.FromRgb(220, 252, 231));
            btn.BorderBrush = new SolidColorBrush(Color.FromRgb(22, 163, 74));
            btn.BorderThickness = new System.Windows.Thickness(1.5);
            btn.Cursor = System.Windows.Input.Cursors.Arrow;
            btn.Opacity = 1.0;
        }

        /// <summary>
        /// Mode key of the last pressed chip; null until a chip is pressed, written by chip presses
        /// and read by chip hover, BuildQuickActions and BuildDocumentContext.
        /// </summary>
        private string activeMasterMode;

        /// <summary>
        /// Document details and chips refresh first, then the selection preview; force is passed
        /// only to the preview step.
        /// </summary>
        private void RefreshSelectionContext(bool force)
        {
            RefreshDocumentDetails();
            RefreshSelectionPreview(force);
        }

        // A selection that names a chapter ("Bab II", "BAB 3", "Chapter 1") links the text to that chapter.
        private bool IsBabChapterLink(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            // Needs the word, whitespace, then Roman letters i, v, x, l, c or digits, all
            // case-insensitive; "bab iv" and "Chapter 12" match, while "Bab" alone or "babak 2"
            // does not.
            return Regex.IsMatch(text, @"\b(?:bab|chapter)\s+(?:[ivxlc]+|\d+)\b", RegexOptions.IgnoreCase);
        }

        // A selection that cites a table or figure ("Tabel 4.1", "Gambar 2", "Grafik 3.2", "Figure 1").
        private bool IsTableFigureLink(string text)
        {
            if (string.IsNullOrEmpty(text)) return false;
            // Requires a number after the label with optional dotted parts, so "Tabel 4.1.2" and
            // "bagan 7" match, while "Tabel A" or a bare "Gambar" does not.
            return Regex.IsMatch(text, @"\b(?:tabel|table|gambar|figure|grafik|diagram|bagan)\s+\d+(?:\.\d+)*\b", RegexOptions.IgnoreCase);
        }
    }
}
