/*
 * Shows the current Word selection in the task pane, writes one of three rewrite options back into
 * the document, and previews the change as a word-level diff. UpdateSelectionPreview stores the
 * captured text in lastSelectionText and whether it came from a paragraph in
 * lastSelectionIsParagraph. ApplyOptionToWord reads both fields when it decides what to replace,
 * and RenderDiffPreview reads lastSelectionText as the baseline to compare against.
 * selectedOptionNumber is set by ApplyOptionToWord and read by RenderDiffPreview, so the preview
 * shows the same option that was applied. Document edits are grouped into one custom Word undo
 * entry, either through RunWithUndo or inline in ApplyOptionToWord.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Groups every Word edit made by action into one custom undo entry named by a fixed prefix
        /// plus label. If WordApp is null the action is not run at all. A failure to start the
        /// record is swallowed, so the action still runs without grouping. The finally block closes
        /// the record even when the action throws, and the action's exception still reaches the
        /// caller.
        /// </summary>
        private void RunWithUndo(string label, Action action)
        {
            Microsoft.Office.Interop.Word.Application app = TaskPaneAddin.WordApp;
            if (app == null) return;
            Microsoft.Office.Interop.Word.UndoRecord undoRecord = null;
            try
            {
                undoRecord = app.UndoRecord;
                if (undoRecord != null) undoRecord.StartCustomRecord(azm.ben.uV() + label);
            }
            catch { }

            try
            {
                action();
            }
            finally
            {
                try
                {
                    if (undoRecord != null) undoRecord.EndCustomRecord();
                }
                catch { }
            }
        }

        /// <summary>
        /// Applies nine case-insensitive regex replacements one after another, each to the output
        /// of the one before. Order matters: a later pattern can match text that an earlier
        /// replacement produced. Null or empty input is returned unchanged.
        /// </summary>
        private string NormalizeTerms(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            string result = text;

            result = System.Text.RegularExpressions.Regex.Replace(result,
                azm.ben.VX(), azm.ben.Vx(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result,
                azm.ben.VY(), azm.ben.Vy(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result,
                azm.ben.VZ(), azm.ben.Vz(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result,
                azm.ben.vA(), azm.ben.va(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result,
                azm.ben.vB(), azm.ben.vb(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result,
                azm.ben.vC(), azm.ben.vc(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result,
                azm.ben.vD(), azm.ben.vd(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result,
                azm.ben.vE(), azm.ben.ve(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            result = System.Text.RegularExpressions.Regex.Replace(result,
                azm.ben.vF(), azm.ben.vf(),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            return result;
        }

        /// <summary>
        /// Normalizes each paragraph of the selection separately, and all edits fall under one undo
        /// entry.
        /// </summary>
        private void NormalizeSelectionTerms(Microsoft.Office.Interop.Word.Selection selection)
        {
            this.RunWithUndo(azm.ben.vG(), () => {
                if (selection == null || selection.Paragraphs == null) return;
                // Word collections are 1-based. Count is read again on every pass rather than
                // cached.
                for (int index = 1; index <= selection.Paragraphs.Count; index++)
                {
                    var range = selection.Paragraphs[index].Range;
                    string original = range.Text ?? "";
                    // Paragraph marks, line breaks, cell markers and bell characters at the end
                    // are stripped before normalizing, so the patterns never see them and they
                    // stay in the document.
                    string normalized = NormalizeTerms(original.TrimEnd('\r', '\n', '\v', '\a'));
                    // Pulls the range end back by the number of trailing control characters so the
                    // assignment replaces only the body text and keeps the paragraph mark.
                    // Example: "abc\r" has length 4 and trimmed length 3, so End moves back by 1.
                    // Unchanged paragraphs are not written at all.
                    if (normalized != original.TrimEnd('\r', '\n', '\v', '\a')) { range.End = range.End - (original.Length - original.TrimEnd('\r', '\n', '\v', '\a').Length); range.Text = normalized; }
                }
            });
        }

        /// <summary>
        /// Keys compare with OrdinalIgnoreCase. The indexer is used rather than Add, so a repeated
        /// key overwrites the earlier entry instead of throwing.
        /// </summary>
        private Dictionary<string, string> BuildGlossary()
        {
            var glossary = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            glossary[azm.ben.uv()] = azm.ben.KL();
            glossary[azm.ben.uW()] = azm.ben.uw();
            glossary[azm.ben.uX()] = azm.ben.ux();
            glossary[azm.ben.uY()] = azm.ben.uy();
            glossary[azm.ben.uZ()] = azm.ben.uz();
            glossary[azm.ben.VA()] = azm.ben.Va();
            glossary[azm.ben.VB()] = azm.ben.Vb();
            glossary[azm.ben.VC()] = azm.ben.Vc();
            glossary[azm.ben.VD()] = azm.ben.Vd();
            glossary[azm.ben.VE()] = azm.ben.Ve();
            glossary[azm.ben.VF()] = azm.ben.Vf();
            glossary[azm.ben.VG()] = azm.ben.Vg();
            glossary[azm.ben.VH()] = azm.ben.Vh();
            glossary[azm.ben.VI()] = azm.ben.Vi();
            glossary[azm.ben.VJ()] = azm.ben.Vj();
            glossary[azm.ben.VK()] = azm.ben.Vk();
            // These two different keys map to the same value.
            glossary[azm.ben.VL()] = azm.ben.VL();
            glossary[azm.ben.Vl()] = azm.ben.VL();
            glossary[azm.ben.VM()] = azm.ben.cS();
            glossary[azm.ben.Vm()] = azm.ben.co();
            glossary[azm.ben.VN()] = azm.ben.Vn();
            glossary[azm.ben.VO()] = azm.ben.Vo();
            glossary[azm.ben.VP()] = azm.ben.Vp();
            glossary[azm.ben.VQ()] = azm.ben.Vq();
            glossary[azm.ben.VR()] = azm.ben.Vr();
            glossary[azm.ben.VS()] = azm.ben.Vs();
            glossary[azm.ben.VT()] = azm.ben.Vt();
            glossary[azm.ben.VU()] = azm.ben.Vu();
            glossary[azm.ben.VV()] = azm.ben.Vv();
            glossary[azm.ben.VW()] = azm.ben.Vw();
            return glossary;
        }

        /// <summary>
        /// Returns early when the pane is hidden, when any dropdown is open, or when no document is
        /// open. Every COM or UI failure is swallowed.
        /// </summary>
        private void UpdateSelectionPreview(bool updateStatus = false)
        {
            try
            {
                if (TaskPaneAddin.Instance != null && !TaskPaneAddin.Instance.IsTaskPaneVisible()) return;
                if (ModernDropdown.IsAnyOpen() || outlineDropdownBorder != null && outlineDropdownBorder.Visibility == Visibility.Visible) return;
                Microsoft.Office.Interop.Word.Application app = TaskPaneAddin.WordApp;
                if (app == null || app.Documents.Count == 0) return;
                var selection = app.Selection;
                if (selection != null)
                {
                    string text = (selection.Text ?? azm.ben.aK()).Trim();
                    bool isParagraph = false;
                    // A selection of fewer than two characters, such as a bare caret, falls back
                    // to the text of the first paragraph under the selection and switches to
                    // paragraph mode.
                    if (string.IsNullOrEmpty(text) || text.Length < 2)
                    {
                        try
                        {
                            if (selection.Paragraphs != null && selection.Paragraphs.Count > 0)
                            {
                                string paragraphText = (selection.Paragraphs[1].Range.Text ?? azm.ben.aK()).Trim();
                                if (!string.IsNullOrEmpty(paragraphText) && paragraphText.Length > 2) { text = paragraphText; isParagraph = true; }
                            }
                        }
                        catch { }
                    }

                    if (!string.IsNullOrEmpty(text) && text.Length > 2)
                    {
                        // The labels are rewritten only when the text or the mode changed, so
                        // repeated calls for the same selection leave the UI untouched.
                        if (text != lastSelectionText || isParagraph != lastSelectionIsParagraph)
                        {
                            lastSelectionText = text;
                            lastSelectionIsParagraph = isParagraph;
                            // The word count splits on spaces, CR, LF and tabs only. Other
                            // whitespace and punctuation do not separate words.
                            int wordCount = text.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
                            // The preview keeps the first 120 characters and appends a fixed
                            // suffix. The counts passed alongside it still use the full text.
                            string preview = text.Length > 120 ? text.Substring(0, 120) + azm.ben.Ca() : text;
                            if (selectionPreviewTextBlock != null)
                            {
                                if (isParagraph) selectionPreviewTextBlock.Text = string.Format(azm.ben.vi(), preview, wordCount, text.Length);
                                else selectionPreviewTextBlock.Text = string.Format(
                                    azm.ben.vJ(), preview, wordCount, text.Length);
                            }

                            if (rewriteSelectionTextBlock != null)
                            {
                                // Paragraph mode gets a different text colour so the user can see
                                // the whole paragraph will be replaced.
                                if (isParagraph) { rewriteSelectionTextBlock.Text = string.Format(azm.ben.vj(), preview, wordCount, text.Length); rewriteSelectionTextBlock.FontStyle = FontStyles.Normal; rewriteSelectionTextBlock.Foreground = new SolidColorBrush(Color.FromRgb(3, 105, 161)); }
                                else { rewriteSelectionTextBlock.Text = string.Format(azm.ben.vK(), preview, wordCount, text.Length); rewriteSelectionTextBlock.FontStyle = FontStyles.Normal; rewriteSelectionTextBlock.Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)); }
                            }

                            if (selectionSummaryTextBlock != null)
                            {
                                selectionSummaryTextBlock.Text = string.Format(azm.ben.vk(), preview, wordCount); selectionSummaryTextBlock.FontStyle = FontStyles.Normal;
                                selectionSummaryTextBlock.Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42));
                            }

                            if (updateStatus && rewriteStatusTextBlock != null)
                            {
                                // The status line is touched only when the caller asks, and its
                                // format depends on the mode.
                                rewriteStatusTextBlock.Text = string.Format(isParagraph ? azm.ben.vl() : azm.ben.vL(), wordCount);
                            }
                        }
                    }

                    // Runs even when the text did not change. Mode 0 pushes the selection to
                    // SyncWordSelection, and mode 3 refreshes the track-changes status.
                    if (bju == 0) SyncWordSelection(selection);
                    else if (bju == 3) UpdateTrackRevisionsStatus();
                }
            }
            catch { }
        }

        /// <summary>
        /// Forwards to UpdateSelectionPreview. RenderDiffPreview calls it to fill lastSelectionText
        /// when no baseline exists yet.
        /// </summary>
        private void RefreshSelectionPreview(bool updateStatus = false)
        {
            UpdateSelectionPreview(updateStatus);
        }

        /// <summary>
        /// optNum is stored before any check, so a later diff render uses it even when this method
        /// returns early.
        /// </summary>
        public void ApplyOptionToWord(int optNum)
        {
            selectedOptionNumber = optNum;
            string content = bnk.Text.Trim();
            if (string.IsNullOrEmpty(content))
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.vM(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            string option1, option2, option3;
            ExtractThreeOptions(content, out option1, out option2, out option3);
            // An optNum of 3 picks option3 and 2 picks option2; any other value, including 0 or a
            // negative, picks option1. An empty choice also falls back to option1.
            string chosen = optNum == 3 ? option3 : (optNum == 2 ? option2 : option1);
            if (string.IsNullOrEmpty(chosen)) chosen = option1;
            Microsoft.Office.Interop.Word.Application app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;
            Microsoft.Office.Interop.Word.UndoRecord undoRecord = null;
            try
            {
                undoRecord = app.UndoRecord;
                if (undoRecord != null) undoRecord.StartCustomRecord(azm.ben.vm() + optNum);
            }
            catch { }

            try
            {
                var selection = app.Selection;
                if (selection != null)
                {
                    // In paragraph mode the whole first paragraph range, including its closing
                    // mark, is replaced by the option plus a fixed suffix. Otherwise only the
                    // selected range is replaced.
                    if (lastSelectionIsParagraph && selection.Paragraphs != null && selection.Paragraphs.Count > 0)
                    {
                        selection.Paragraphs[1].Range.Text = chosen + azm.ben.Bl();
                        rewriteStatusTextBlock.Text = string.Format(azm.ben.vN(), optNum);
                    }
                    else if (selection.Range != null)
                    { selection.Range.Text = chosen; rewriteStatusTextBlock.Text = string.Format(azm.ben.vn(), optNum); }
                }
                // Re-renders the diff after the write, using the option stored in
                // selectedOptionNumber.
                RenderDiffPreview();
            }
            catch (Exception ex)
            {
                // The error message goes to the status line instead of propagating to the caller.
                rewriteStatusTextBlock.Text = azm.ben.vO() + ex.Message;
            }
            finally
            {
                // Closed in finally so the undo grouping ends even after a failed write.
                if (undoRecord != null) { try { undoRecord.EndCustomRecord(); } catch { } }
            }
        }

        /// <summary>
        /// Flips between the diff view and the raw text box bnk; exactly one of them is visible at
        /// a time. The diff is rebuilt each time it is shown, so it reflects the current content.
        /// </summary>
        private void ToggleDiffView()
        {
            isDiffViewShown = !isDiffViewShown;
            if (isDiffViewShown)
            {
                if (diffToggleButton != null) diffToggleButton.Content = azm.ben.JQ();
                if (diffPreviewRichTextBox != null) diffPreviewRichTextBox.Visibility = Visibility.Visible;
                if (bnk != null) bnk.Visibility = Visibility.Collapsed;
                RenderDiffPreview();
            }
            else
            {
                if (diffToggleButton != null) diffToggleButton.Content = azm.ben.vo();
                if (diffPreviewRichTextBox != null) diffPreviewRichTextBox.Visibility = Visibility.Collapsed;
                if (bnk != null) bnk.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns the non-empty regex matches in order. Null or empty text gives an empty list.
        /// These tokens are the units ComputeWordDiff aligns.
        /// </summary>
        private static List<string> TokenizeWords(string text)
        {
            var tokens = new System.Collections.Generic.List<string>();
            if (string.IsNullOrEmpty(text)) return tokens;
            var matches = System.Text.RegularExpressions.Regex.Matches(text, azm.ben.vP());
            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                if (!string.IsNullOrEmpty(match.Value)) tokens.Add(match.Value);
            }

            return tokens;
        }

        /// <summary>
        /// Builds a longest-common-subsequence table over the tokens, walks it back from the end to
        /// emit Equal, Insert and Delete items, then merges neighbouring items of the same kind.
        /// </summary>
        private static System.Collections.Generic.List<DiffItem> ComputeWordDiff(string oldText, string newText)
        {
            var oldTokens = TokenizeWords(oldText); var newTokens = TokenizeWords(newText);
            int oldCount = oldTokens.Count, newCount = newTokens.Count;
            // Inputs above 500 tokens skip the table, which holds (old+1)×(new+1) ints, and return
            // one Delete of the whole old text and one Insert of the whole new text. Example: 400
            // by 400 tokens builds the table; 501 old tokens falls back.
            if (oldCount > 500 || newCount > 500 || oldCount * newCount > 250000)
            {
                var fallback = new System.Collections.Generic.List<DiffItem>();
                if (!string.IsNullOrEmpty(oldText)) fallback.Add(new DiffItem(DiffOp.Delete, oldText));
                if (!string.IsNullOrEmpty(newText)) fallback.Add(new DiffItem(DiffOp.Insert, newText));
                return fallback;
            }
            // lcs[i, j] is the common-subsequence length of the first i old tokens and the first j
            // new tokens. Row 0 and column 0 stay zero. Tokens match ignoring case, so a change in
            // case alone counts as Equal.
            int[,] lcs = new int[oldCount + 1, newCount + 1];
            for (int i = 0; i < oldCount; i++)
            {
                for (int j = 0; j < newCount; j++)
                {
                    if (string.Equals(oldTokens[i], newTokens[j], StringComparison.OrdinalIgnoreCase)) lcs[i + 1, j + 1] = lcs[i, j] + 1;
                    else lcs[i + 1, j + 1] = Math.Max(lcs[i + 1, j], lcs[i, j + 1]);
                }
            }

            var items = new System.Collections.Generic.List<DiffItem>();
            int oldIndex = oldCount, newIndex = newCount;
            // On a tie the walk prefers Insert. Example: old A B and new A C. At (2,2) both
            // neighbours hold 1, so Insert C is emitted. At (2,1) lcs[2,0]=0 is less than
            // lcs[1,1]=1, so Delete B is emitted. Then A is Equal. After the reverse the items
            // read Equal A, Delete B, Insert C.
            while (oldIndex > 0 || newIndex > 0)
            {
                if (oldIndex > 0 && newIndex > 0 && string.Equals(oldTokens[oldIndex - 1], newTokens[newIndex - 1], StringComparison.OrdinalIgnoreCase))
                {
                    // Equal items carry the new token, so the preview shows the revised casing.
                    items.Add(new DiffItem(DiffOp.Equal, newTokens[newIndex - 1])); oldIndex--; newIndex--;
                }

                else if (newIndex > 0 && (oldIndex == 0 || lcs[oldIndex, newIndex - 1] >= lcs[oldIndex - 1, newIndex]))
                { items.Add(new DiffItem(DiffOp.Insert, newTokens[newIndex - 1])); newIndex--; }
                else if (oldIndex > 0 && (newIndex == 0 || lcs[oldIndex, newIndex - 1] < lcs[oldIndex - 1, newIndex]))
                { items.Add(new DiffItem(DiffOp.Delete, oldTokens[oldIndex - 1])); oldIndex--; }
            }

            // The walk collects items from the end backwards, so they are reversed into reading
            // order. Runs of the same kind are then joined into one item.
            items.Reverse();
            var merged = new System.Collections.Generic.List<DiffItem>();
            foreach (var item in items)
            {
                if (merged.Count > 0 && merged[merged.Count - 1].Op == item.Op) merged[merged.Count - 1].Text += item.Text;
                else merged.Add(new DiffItem(item.Op, item.Text));
            }

            return merged;
        }

        /// <summary>
        /// Classifies a term by the first rule that matches: empty term, empty translation,
        /// glossary hit, cached note, a marker substring, and finally a suffix or prefix test that
        /// picks between two labels.
        /// </summary>
        private string DescribeTerm(string term, string translation)
        {
            if (string.IsNullOrEmpty(term)) return azm.ben.vp();
            if (string.IsNullOrEmpty(translation)) return azm.ben.vQ();
            // Both values are trimmed and lowercased, so the glossary, cache and marker checks all
            // work on the normalized key.
            string key = term.Trim().ToLowerInvariant();
            string value = translation.Trim().ToLowerInvariant();
            // The glossary is checked before the cache, so a glossary entry wins over any cached
            // note.
            if (TermGlossary.ContainsKey(key)) return azm.ben.vq();
            if (this.termNoteCache.ContainsKey(key)) return this.termNoteCache[key];
            string[] markers = new string[] { azm.ben.vR(), azm.ben.vr(), azm.ben.vS(), azm.ben.vs(), azm.ben.vT(), azm.ben.vt(), azm.ben.vU(), azm.ben.vu() };
            foreach (string marker in markers)
            {
                if (key.Contains(marker)) return azm.ben.vV();
            }
            return key.EndsWith(azm.ben.vv()) || value.StartsWith(azm.ben.vW()) || value.StartsWith(azm.ben.vw()) ? azm.ben.vX() : azm.ben.vx();
        }

        /// <summary>
        /// Rebuilds the diff view from the text in bnk. Any exception is swallowed and leaves the
        /// previous view in place.
        /// </summary>
        private void RenderDiffPreview()
        {
            try
            {
                string content = bnk != null ? bnk.Text.Trim() : azm.ben.aK();
                if (string.IsNullOrEmpty(content))
                {
                    if (diffPreviewRichTextBox != null) diffPreviewRichTextBox.Document = new System.Windows.Documents.FlowDocument();
                    if (diffSummaryTextBlock != null) diffSummaryTextBlock.Text = azm.ben.vY();
                    if (diffLegendBorder != null) diffLegendBorder.Visibility = Visibility.Collapsed;
                    return;
                }

                // The baseline comes from diffOriginalText, then lastSelectionText, then a fresh
                // read of the Word selection.
                string original = diffOriginalText;
                if (string.IsNullOrEmpty(original)) original = lastSelectionText;
                if (string.IsNullOrEmpty(original)) { RefreshSelectionPreview(false); original = lastSelectionText; }
                string revised = azm.ben.aK();
                // Content containing either marker is treated as three-option output. It uses the
                // same option choice and option1 fallback as ApplyOptionToWord.
                if (content.Contains(azm.ben.vy()) || content.Contains(azm.ben.vZ()))
                {
                    string option1, option2, option3;
                    ExtractThreeOptions(content, out option1, out option2, out option3);
                    revised = selectedOptionNumber == 2 ? option2 : (selectedOptionNumber == 3 ? option3 : option1);
                    if (string.IsNullOrEmpty(revised)) revised = option1;
                }

                else if (content.Contains(azm.ben.vz()))
                {
                    // Otherwise the revision is the text after the first occurrence of a third
                    // marker. Without any marker the whole content is the revision.
                    int start = content.IndexOf(azm.ben.vz()) + azm.ben.vz().Length;
                    revised = content.Substring(start).Trim();
                }

                else revised = content;
                // Without both a baseline and a revision no diff is possible, so the revision is
                // shown as plain text.
                if (string.IsNullOrEmpty(original) || string.IsNullOrEmpty(revised))
                {
                    if (diffPreviewRichTextBox != null)
                    {
                        var plainDocument = new System.Windows.Documents.FlowDocument();
                        plainDocument.PagePadding = new Thickness(4);
                        plainDocument.Blocks.Add(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(revised)));
                        diffPreviewRichTextBox.Document = plainDocument;
                    }

                    return;
                }

                var diff = ComputeWordDiff(original, revised);
                var document = new System.Windows.Documents.FlowDocument();
                document.PagePadding = new Thickness(4);
                var paragraph = new System.Windows.Documents.Paragraph();
                paragraph.Margin = new Thickness(0);
                paragraph.LineHeight = 20;
                int deletedCount = 0, insertedCount = 0;
                // The baseline word count uses whitespace splitting, not TokenizeWords, so it can
                // differ from the token count.
                int originalWordCount = original.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
                foreach (var item in diff)
                {
                    // Deleted runs are struck through in red, inserted runs are bold green, and
                    // unchanged runs use a neutral colour.
                    if (string.IsNullOrEmpty(item.Text)) continue;
                    var run = new Run(item.Text);
                    if (item.Op == DiffOp.Delete) { deletedCount++; run.TextDecorations = TextDecorations.Strikethrough; run.Foreground = new SolidColorBrush(Color.FromRgb(220, 38, 38)); run.Background = new SolidColorBrush(Color.FromRgb(254, 226, 226)); run.ToolTip = azm.ben.WA(); }
                    else if (item.Op == DiffOp.Insert) { insertedCount++; run.FontWeight = FontWeights.Bold; run.Foreground = new SolidColorBrush(Color.FromRgb(21, 128, 61)); run.Background = new SolidColorBrush(Color.FromRgb(220, 252, 231)); run.ToolTip = azm.ben.Wa(); }
                    else run.Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59));
                    paragraph.Inlines.Add(run);
                }

                document.Blocks.Add(paragraph);
                if (diffPreviewRichTextBox != null) diffPreviewRichTextBox.Document = document;
                if (diffSummaryTextBlock != null)
                {
                    // deletedCount counts merged Delete blocks, not single words. Example: 3
                    // deleted blocks in a 20-word baseline give 15. Math.Max guards against a zero
                    // word count, and the result is capped at 100.
                    int changePercent = (int)Math.Round(((double)deletedCount / (double)Math.Max(1, originalWordCount)) * 100);
                    if (changePercent > 100) changePercent = 100;
                    diffSummaryTextBlock.Text = string.Format(azm.ben.WB(), deletedCount, selectedOptionNumber, changePercent);
                }

                // The legend is refreshed from the same diff items that were rendered.
                UpdateDiffLegend(diff);
            }
            catch { }
        }
    }
}
