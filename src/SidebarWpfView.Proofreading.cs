/*
 * Runs the proofreading card of the sidebar: it reads a sentence or paragraph from the active Word
 * document into a text box, sends it to the AI for three corrected versions, and lists the word
 * changes of the chosen version as cards. The card's buttons then write into Word through the Word
 * interop object model, either rebuilding the target text with red strike-through deletions and
 * bold blue insertions, replacing a single word, striking a word and attaching a comment, or
 * inserting the box text. These methods share a few fields: the last read text, a marker that a
 * result exists, the chosen option number, and whether the target is the cursor's whole paragraph
 * or just the selection. CreateProofreadingSection must run first, since it creates the controls
 * the other methods write to. Most Word edits are wrapped in one custom undo record, so the undo
 * button can revert each of them in one step.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AsistenSkripsi.Localization;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Turns the word diff into a list of cards, one per change, inside the feedback panel, and
        /// hides the whole feedback card when there is nothing to show. Clearing first means each
        /// call replaces the previous cards instead of adding to them.
        /// </summary>
        private void PopulateFeedbackListPanel(List<DiffItem> diffs)
        {
            if (_feedbackListPanel == null) return;
            _feedbackListPanel.Children.Clear();
            
            // Each pair is the trimmed (deleted, inserted) text; an empty string on one side means
            // a pure insertion or a pure deletion. Equal items are passed over.
            List<Tuple<string, string>> replacements = new List<Tuple<string, string>>();
            for (int i = 0; i < diffs.Count; i++)
            {
                if (diffs[i].Op == DiffOp.Delete)
                {
                    string del = diffs[i].Text.Trim();
                    string ins = "";
                    // A deletion directly followed by an insertion is read as one replacement, and
                    // i is advanced so the insertion is not counted again. For example [Equal
                    // 'saya ', Delete 'makan ', Insert 'memakan ', Equal 'nasi'] yields the single
                    // pair ('makan', 'memakan'), while a deletion with no insertion after it
                    // yields ('makan', '').
                    if (i + 1 < diffs.Count && diffs[i + 1].Op == DiffOp.Insert)
                    {
                        ins = diffs[i + 1].Text.Trim();
                        i++;
                    }
                    // Items whose text is only whitespace trim to empty and are dropped, so pure
                    // spacing changes never become cards.
                    if (!string.IsNullOrEmpty(del) || !string.IsNullOrEmpty(ins))
                    {
                        replacements.Add(new Tuple<string, string>(del, ins));
                    }
                }
                else if (diffs[i].Op == DiffOp.Insert)
                {
                    // An insertion not preceded by a deletion becomes a pair with an empty deleted
                    // side.
                    string ins = diffs[i].Text.Trim();
                    if (!string.IsNullOrEmpty(ins))
                    {
                        replacements.Add(new Tuple<string, string>("", ins));
                    }
                }
            }

            // With no pairs the card is collapsed, so the title keeps its old text but is not
            // seen.
            if (replacements.Count == 0)
            {
                if (_feedbackCardBorder != null)
                    _feedbackCardBorder.Visibility = Visibility.Collapsed;
                return;
            }

            if (_feedbackCardBorder != null)
                _feedbackCardBorder.Visibility = Visibility.Visible;

            // The title counts every pair, while only the first ones get cards below; with 20
            // pairs the title says 20 and 15 cards are built.
            if (_feedbackTitleLabel != null)
                _feedbackTitleLabel.Text = string.Format(AppLocalization.T("📋 Rincian Revisi ({0} saran perbaikan):", "📋 Change Summary ({0} suggestions):"), replacements.Count);

            // At most 15 cards are built; later pairs are left out of the list.
            int limit = Math.Min(replacements.Count, 15);
            for (int i = 0; i < limit; i++)
            {
                var pair = replacements[i];
                string delStr = pair.Item1;
                string insStr = pair.Item2;
                // The one-line hint under the change, such as 'replace “a” with “b”', built from
                // the same pair.
                string suggestion = BuildSuggestionText(delStr, insStr);

                // Compact diff card using Grid for left/right alignment
                var cardBorder = new Border
                {
                    Background = Brushes.White,
                    BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(5),
                    Padding = new Thickness(6, 5, 6, 5),
                    Margin = new Thickness(0, 0, 0, 4)
                };

                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Left side: inline text
                var leftStack = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
                var wrapPanel = new WrapPanel { Margin = new Thickness(0, 0, 0, 2) };
                // The struck-out deleted text and the arrow appear only when something was
                // deleted, so a pure insertion shows just its green text.
                if (!string.IsNullOrEmpty(delStr))
                {
                    var delBlock = new TextBlock
                    {
                        Text = delStr,
                        TextDecorations = TextDecorations.Strikethrough,
                        Foreground = new SolidColorBrush(Color.FromRgb(220, 38, 38)),
                        Background = new SolidColorBrush(Color.FromRgb(254, 226, 226)),
                        Padding = new Thickness(3, 1, 3, 1),
                        FontSize = 10.5,
                        FontWeight = FontWeights.Medium
                    };
                    wrapPanel.Children.Add(delBlock);

                    var arrowBlock = new TextBlock
                    {
                        Text = " ➔ ",
                        Foreground = new SolidColorBrush(Color.FromRgb(148, 163, 184)),
                        FontSize = 10,
                        VerticalAlignment = VerticalAlignment.Center
                    };
                    wrapPanel.Children.Add(arrowBlock);
                }
                if (!string.IsNullOrEmpty(insStr))
                {
                    var insBlock = new TextBlock
                    {
                        Text = insStr,
                        Foreground = new SolidColorBrush(Color.FromRgb(21, 128, 61)),
                        Background = new SolidColorBrush(Color.FromRgb(220, 252, 231)),
                        Padding = new Thickness(3, 1, 3, 1),
                        FontSize = 10.5,
                        FontWeight = FontWeights.Bold
                    };
                    wrapPanel.Children.Add(insBlock);
                }
                leftStack.Children.Add(wrapPanel);

                var suggBlock = new TextBlock
                {
                    Text = AppLocalization.T("Saran: ", "Suggestion: ") + suggestion,
                    FontSize = 9,
                    Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139))
                };
                leftStack.Children.Add(suggBlock);

                Grid.SetColumn(leftStack, 0);
                grid.Children.Add(leftStack);

                // Right side: tiny action buttons or dismiss button
                var buttonStack = new StackPanel
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    VerticalAlignment = VerticalAlignment.Center
                };

                // Accept and Ignore are offered only for true replacements, where both sides are
                // non-empty; pure insertions and deletions only get the dismiss button.
                if (!string.IsNullOrEmpty(delStr) && !string.IsNullOrEmpty(insStr))
                {
                    var btnAcceptOne = new Button
                    {
                        Content = AppLocalization.T("✓ Terima", "✓ Accept"),
                        FontSize = 9,
                        Padding = new Thickness(5, 2, 5, 2),
                        Background = new SolidColorBrush(Color.FromRgb(240, 253, 244)),
                        BorderBrush = new SolidColorBrush(Color.FromRgb(187, 247, 208)),
                        Foreground = new SolidColorBrush(Color.FromRgb(21, 128, 61)),
                        Cursor = System.Windows.Input.Cursors.Hand,
                        ToolTip = AppLocalization.T("Terapkan koreksi ini ke dokumen Word", "Apply this correction to the Word document"),
                        Margin = new Thickness(0, 0, 3, 0)
                    };
                    // Each click handler captures the strings and the card of this iteration, so a
                    // button on one card acts on that card's pair only.
                    string cap_del = delStr;
                    string cap_ins = insStr;
                    Border cap_cardBorder = cardBorder;
                    // Accept replaces the first whole-word, case-insensitive match of the deleted
                    // text inside the current target range with the inserted text, then hides the
                    // card whether or not the match was found.
                    btnAcceptOne.Click += (s_btn, e_btn) =>
                    {
                        ApplyCorrectionToWord(cap_del, cap_ins);
                        if (cap_cardBorder != null)
                            cap_cardBorder.Visibility = Visibility.Collapsed;
                    };
                    buttonStack.Children.Add(btnAcceptOne);

                    var btnRejectOne = new Button
                    {
                        Content = AppLocalization.T("💡 Abaikan", "💡 Ignore"),
                        FontSize = 9,
                        Padding = new Thickness(5, 2, 5, 2),
                        Background = new SolidColorBrush(Color.FromRgb(245, 243, 255)),
                        BorderBrush = new SolidColorBrush(Color.FromRgb(221, 214, 254)),
                        Foreground = new SolidColorBrush(Color.FromRgb(109, 40, 217)),
                        Cursor = System.Windows.Input.Cursors.Hand,
                        ToolTip = AppLocalization.T("Biarkan teks Anda tetap", "Keep your original text"),
                        Margin = new Thickness(0, 0, 3, 0)
                    };
                    string cap_suggestion = suggestion;
                    // Ignore still edits the document: it strikes the deleted word through in red
                    // and adds a Word comment holding both words and the hint, then hides the
                    // card.
                    btnRejectOne.Click += (s_btn, e_btn) =>
                    {
                        ApplySuggestionWithWordComment(cap_del, cap_ins, cap_suggestion);
                        if (cap_cardBorder != null)
                            cap_cardBorder.Visibility = Visibility.Collapsed;
                    };
                    buttonStack.Children.Add(btnRejectOne);
                }

                // Dismiss only collapses this card in the sidebar; it never touches the document,
                // and the pair shows up again when the list is rebuilt.
                var btnDismiss = new Button
                {
                    Content = AppLocalization.T("×", "×"),
                    FontSize = 9,
                    Padding = new Thickness(4, 2, 4, 2),
                    Background = Brushes.Transparent,
                    BorderBrush = Brushes.Transparent,
                    Foreground = new SolidColorBrush(Color.FromRgb(148, 163, 184)),
                    Cursor = System.Windows.Input.Cursors.Hand,
                    ToolTip = AppLocalization.T("Sembunyikan saran ini", "Hide this suggestion")
                };
                Border cap_card2 = cardBorder;
                btnDismiss.Click += (s_x, e_x) =>
                {
                    if (cap_card2 != null)
                        cap_card2.Visibility = Visibility.Collapsed;
                };
                buttonStack.Children.Add(btnDismiss);

                Grid.SetColumn(buttonStack, 1);
                grid.Children.Add(buttonStack);

                cardBorder.Child = grid;
                _feedbackListPanel.Children.Add(cardBorder);
            }
        }

        /// <summary>
        /// Finds sourceText inside the current target and overwrites it with newText in black,
        /// unstruck font, reporting the outcome in the status line. The target is the first
        /// paragraph of the selection when the last read took a whole paragraph, otherwise the
        /// selection itself, so the cursor must still be in that place when the button is pressed.
        /// </summary>
        private void ApplyHighlightToParagraph(string sourceText, string newText)
        {
            Word.Application wordApp = TaskPaneAddin.WordApp;
            // Without a running Word instance or any open document there is nothing to edit, and
            // the method returns without a status message.
            if (wordApp == null || wordApp.Documents.Count == 0) return;

            Word.UndoRecord undoRecord = null;
            // Starting a custom undo record groups every change made until EndCustomRecord into
            // one undo entry named after the word; if the record cannot be started, the edit still
            // proceeds without the grouping.
            try { undoRecord = wordApp.UndoRecord; if (undoRecord != null) undoRecord.StartCustomRecord(AppLocalization.T("Ubah Kata AI Skripsi: ", "AI Thesis Word Change: ") + sourceText); }
            catch { }

            try
            {
                Word.Selection selection = wordApp.Selection;
                if (selection == null) return;

                Word.Range searchScope = (_lastApplyBoldForParagraph && selection.Paragraphs != null && selection.Paragraphs.Count > 0) ? 
                    selection.Paragraphs[1].Range : selection.Range;

                if (searchScope != null)
                {
                    // The search runs on a copy because a successful Find moves its range onto the
                    // match, and searchScope must keep its original bounds for the check below.
                    Word.Range foundRange = searchScope.Duplicate;
                    foundRange.Find.ClearFormatting();
                    foundRange.Find.Text = sourceText;
                    foundRange.Find.MatchCase = false;
                    foundRange.Find.MatchWholeWord = true;

                    // A match is used only when it lies fully within the scope; a Find that
                    // succeeds somewhere outside the paragraph or selection is treated as not
                    // found.
                    if (foundRange.Find.Execute() && foundRange.Start >= searchScope.Start && foundRange.End <= searchScope.End)
                    {
                        // Assigning Text replaces the match, and the font settings that follow
                        // apply to the new text in that range.
                        foundRange.Text = newText;
                        foundRange.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                        foundRange.Font.StrikeThrough = 0;
                        statusTextBlock.Text = string.Format(AppLocalization.T("✓ Kata '{0}' berhasil diubah menjadi '{1}' berwarna merah!", "✓ Word '{0}' changed to '{1}' (highlighted in red)!"), sourceText, newText);
                    }
                    else
                    {
                        statusTextBlock.Text = string.Format(AppLocalization.T("⚠ Gagal menemukan '{0}' di dokumen.", "⚠ Could not locate '{0}' in document."), sourceText);
                    }
                }
            }
            catch (Exception ex)
            {
                statusTextBlock.Text = AppLocalization.T("✗ Gagal highlight: ", "✗ Highlight failed: ") + ex.Message;
            }
            finally
            {
                // Ending the record in finally closes the undo group even when the edit threw or
                // returned early after the record was opened.
                if (undoRecord != null) { try { undoRecord.EndCustomRecord(); } catch { } }
            }
        }

        /// <summary>
        /// Locates sourceText in the same target scope as ApplyHighlightToParagraph, but instead of
        /// replacing it marks it red and struck through and attaches a Word comment, so the user's
        /// wording stays in the text. The third argument fills the comment's description line.
        /// </summary>
        private void ApplySuggestionWithWordComment(string sourceText, string newText, string originalText)
        {
            Word.Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) return;

            Word.UndoRecord undoRecord = null;
            try { undoRecord = wordApp.UndoRecord; if (undoRecord != null) undoRecord.StartCustomRecord(AppLocalization.T("Tandai Revisi AI: ", "AI Correction Marking: ") + sourceText); }
            catch { }

            try
            {
                Word.Selection selection = wordApp.Selection;
                if (selection == null) return;

                Word.Range searchScope = (_lastApplyBoldForParagraph && selection.Paragraphs != null && selection.Paragraphs.Count > 0) ? 
                    selection.Paragraphs[1].Range : selection.Range;

                if (searchScope != null)
                {
                    Word.Range foundRange = searchScope.Duplicate;
                    foundRange.Find.ClearFormatting();
                    foundRange.Find.Text = sourceText;
                    foundRange.Find.MatchCase = false;
                    foundRange.Find.MatchWholeWord = true;

                    // Same bounds rule as in ApplyHighlightToParagraph: only a match inside the
                    // paragraph or selection is marked.
                    if (foundRange.Find.Execute() && foundRange.Start >= searchScope.Start && foundRange.End <= searchScope.End)
                    {
                        foundRange.Font.ColorIndex = Word.WdColorIndex.wdRed;
                        foundRange.Font.StrikeThrough = 1;

                        // The comment lists the user's word, the proposed word and the
                        // description; Comments.Add anchors it to the found range.
                        string commentText = string.Format(AppLocalization.T("Usulan Pengubahan Kata dari AI E-Learning Skripsi:\nKata Anda: '{0}'\nUsulan: '{1}'\nKeterangan: {2}", "Proposed word change from AI E-Learning Thesis:\nYour word: '{0}'\nProposal: '{1}'\nDescription: {2}"), sourceText, newText, originalText);
                        foundRange.Comments.Add(foundRange, commentText);
                        statusTextBlock.Text = string.Format(AppLocalization.T("✓ Berhasil! Kata '{0}' dicoret merah dan diberi komentar revisi di Word.", "✓ Success! Word '{0}' is struck out in red with a revision comment in Word."), sourceText);
                    }
                    else
                    {
                        statusTextBlock.Text = string.Format(AppLocalization.T("⚠ Gagal menemukan '{0}' di dokumen.", "⚠ Could not locate '{0}' in document."), sourceText);
                    }
                }
            }
            catch (Exception ex)
            {
                statusTextBlock.Text = AppLocalization.T("✗ Gagal memberi komentar: ", "✗ Failed to insert comment: ") + ex.Message;
            }
            finally
            {
                if (undoRecord != null) { try { undoRecord.EndCustomRecord(); } catch { } }
            }
        }

        /// <summary>
        /// Writes the chosen AI version back into Word as a redline: the version is diffed against
        /// the original and rebuilt inline when the changes are few, or the original is struck out
        /// as a whole with the new version appended when they are many. With addWordComments set,
        /// one Word comment is added over the processed range.
        /// </summary>
        public void ApplyRedlineProofreadingToWord(bool addWordComments)
        {
            Word.Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) return;

            // The base text is picked in order: the text sent with the last proofreading, then the
            // last text read from Word, and finally a fresh read of the current selection.
            string original = _lastResultText;
            if (string.IsNullOrEmpty(original)) original = _lastOriginalAiSelection;
            if (string.IsNullOrEmpty(original))
            {
                ReadSelectionToInputBox(false);
                original = _lastOriginalAiSelection;
            }

            // The whole box is parsed, so it must still hold the proofreading result or the user's
            // own edit of it; an empty box stops here with a message.
            string resultTextToRender = (aiMessageInput != null) ? aiMessageInput.Text.Trim() : "";
            if (string.IsNullOrEmpty(resultTextToRender))
            {
                System.Windows.Forms.MessageBox.Show(AppLocalization.T("Tidak ada hasil proofreading yang bisa diterapkan.", "There is no proofreading result available to apply."), 
                    AppLocalization.T("AI Skripsi", "AI Thesis"), 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            string finalDraft, altDraft, lightDraft;
            ExtractThreeOptions(resultTextToRender, out finalDraft, out altDraft, out lightDraft);

            // _lastPromptType 2 picks the alternative version, 3 the light one, and any other
            // value the formal one; an empty pick falls back to the formal version and then to the
            // raw box text.
            string activeHighlightText = _lastPromptType == 2 ? altDraft : (_lastPromptType == 3 ? lightDraft : finalDraft);
            if (string.IsNullOrEmpty(activeHighlightText)) activeHighlightText = finalDraft;
            if (string.IsNullOrEmpty(activeHighlightText)) activeHighlightText = resultTextToRender;

            Word.UndoRecord undoRecord = null;
            // All edits below form one undo entry, which UndoLastWordEdit can revert in a single
            // step.
            try { undoRecord = wordApp.UndoRecord; if (undoRecord != null) undoRecord.StartCustomRecord(AppLocalization.T("Terapkan Highlight Koreksi", "Apply Correction Highlight")); }
            catch { }

            try
            {

                Word.Selection selection = wordApp.Selection;
                if (selection == null) return;

                // Find target range
                Word.Range rangeToProcess = _lastApplyBoldForParagraph && selection.Paragraphs != null && selection.Paragraphs.Count > 0 ? 
                                            selection.Paragraphs[1].Range : selection.Range;

                // The target is chosen as in the single-word methods: the whole first paragraph
                // after a paragraph read, otherwise the selection.
                if (rangeToProcess == null) return;

                // Perform inline word diff for delete/insert word level
                List<DiffItem> diffs = ComputeInlineWordDiff(original, activeHighlightText);
                // Only Delete and Insert items count as changes; when the two texts diff as equal,
                // nothing in Word is touched.
                int diffCount = 0;
                foreach (var d in diffs) { if (d.Op != DiffOp.Equal) diffCount++; }
                if (diffCount == 0)
                {
                    statusTextBlock.Text = AppLocalization.T("ℹ Tidak ada perubahan yang perlu diterapkan.", "ℹ There are no changes to apply.");
                    return;
                }

                // Up to 12 changed items the text is rebuilt piece by piece; for example 3
                // deletions and 3 insertions give 6 and use this path, while 13 or more go to the
                // whole-block path below.
                if (diffCount > 0 && diffCount <= 12)
                {
                    // Replace the user's text with the inline word diff merged text
                    rangeToProcess.Text = "";
                    // Clearing the range leaves it collapsed where the old text began, so the
                    // pieces below are written back at that spot in diff order.
                    foreach (var item in diffs)
                    {
                        if (!string.IsNullOrEmpty(item.Text))
                        {
                            // InsertAfter extends the range over the new text, so the span from
                            // the old end to the new end is exactly this piece, which is then
                            // styled on its own.
                            int before = rangeToProcess.End;
                            rangeToProcess.InsertAfter(item.Text);
                            Word.Range partRange = rangeToProcess.Document.Range(before, rangeToProcess.End);

                            // Deleted words stay in the text, red and struck through; inserted
                            // words are bold blue; equal words are reset to plain black so they do
                            // not carry over the previous piece's styling.
                            if (item.Op == DiffOp.Delete)
                            {
                                partRange.Font.StrikeThrough = 1;
                                partRange.Font.ColorIndex = Word.WdColorIndex.wdRed;
                            }
                            else if (item.Op == DiffOp.Insert)
                            {
                                partRange.Font.StrikeThrough = 0;
                                partRange.Font.Bold = 1;
                                partRange.Font.ColorIndex = Word.WdColorIndex.wdBlue;
                            }
                            else
                            {
                                partRange.Font.StrikeThrough = 0;
                                partRange.Font.Bold = 0;
                                partRange.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                            }
                        }
                    }

                    // A paragraph range includes its closing mark; after clearing it, a line break
                    // is appended so the rebuilt text ends its paragraph again.
                    if (_lastApplyBoldForParagraph)
                    {
                        rangeToProcess.InsertAfter(AppLocalization.T("\n", "\n"));
                    }
                }
                else
                {
                    // Fallback to full replace for long paragraphs or large rewrites
                    // Step 1: Mark original text as struck-out red
                    rangeToProcess.Font.StrikeThrough = 1;
                    rangeToProcess.Font.ColorIndex = Word.WdColorIndex.wdRed;

                    // Step 2: Insert replacement text underneath in bold blue font
                    Word.Range insertionRange = rangeToProcess.Duplicate;
                    insertionRange.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                    // The new version is placed right after the struck original, prefixed with a
                    // label carrying the option number, for example '<<Edit (2)>>: ' for the
                    // alternative, and followed by a blank line.
                    insertionRange.Text = AppLocalization.T("<<Perbaikan (", "<<Edit (") + _lastPromptType + ")>>: " + activeHighlightText.Trim() + "\n\n";

                    insertionRange.Font.StrikeThrough = 0;
                    insertionRange.Font.Bold = 1;
                    insertionRange.Font.ColorIndex = Word.WdColorIndex.wdBlue;
                }
                {
                    // Step 3: Add Word native comment containing AI's explanation
                    if (addWordComments)
                    {
                        // The comment step runs for both paths: in the inline path rangeToProcess
                        // now spans the rebuilt text, in the block path only the struck original.
                        // A failed comment is ignored, so the text edits still stand.
                        try
                        {
                            string aiExplanation = string.Format(AppLocalization.T("Saran AI E-Learning Skripsi (Gaya {0}):\nHasil ini mengikuti standar akademik, konsisten, dan formal.", "AI E-Learning Thesis Suggestion (Style {0}):\nThis result follows academic, consistent, and formal standards."), _lastPromptType);
                            rangeToProcess.Comments.Add(rangeToProcess, aiExplanation);
                        }
                        catch { }
                    }

                    statusTextBlock.Text = addWordComments ? 
                        AppLocalization.T("✓ Terapkan Berhasil! Kalimat di-highlight oranye di editor Word dengan komentar AI.", "✓ Apply Succeeded! Sentences highlighted orange in Word editor with AI comments.") : 
                        AppLocalization.T("✓ Terapkan Berhasil! Kalimat di-highlight oranye di editor Word tanpa komentar.", "✓ Apply Succeeded! Sentences highlighted orange in Word editor without comments.");
                }
            }
            catch (Exception ex)
            {
                statusTextBlock.Text = AppLocalization.T("✗ Gagal memberi highlight: ", "✗ Failed to insert highlight: ") + ex.Message;
            }
            finally
            {
                if (undoRecord != null) { try { undoRecord.EndCustomRecord(); } catch { } }
            }
        }

        /// <summary>
        /// Writes text from the proofreading box into the Word document, either over the current
        /// target or as a new paragraph after it. The text is taken from the box by a priority
        /// order, so the box's headers decide which part gets written.
        /// </summary>
        private void InsertInputTextToWord(bool replaceSelection)
        {
            string selectedTextFromWord = "";
            // Text highlighted inside the box wins over everything else and is written as is.
            string trimmedSelection = aiMessageInput.SelectedText.Trim();
            
            if (!string.IsNullOrEmpty(trimmedSelection))
            {
                selectedTextFromWord = trimmedSelection;
            }
            else
            {
                string localSelection = aiMessageInput.Text.Trim();
                // When the box holds a proofreading result, the formal version is written whatever
                // option is chosen in the list, or the whole box if no formal version is found.
                if (localSelection.Contains(AppLocalization.T("✅ Hasil Proofreading", "✅ Proofreading Results")) || localSelection.Contains(AppLocalization.T("✅ Proofreading Result", "✅ Proofreading Results")))
                {
                    string finalDraft, altDraft, lightDraft;
                    ExtractThreeOptions(localSelection, out finalDraft, out altDraft, out lightDraft);
                    selectedTextFromWord = !string.IsNullOrEmpty(finalDraft) ? finalDraft : localSelection;
                }
                else if (localSelection.Contains(AppLocalization.T("🔍 Kalimat atau paragraf asli:", "🔍 Original sentence or paragraph:")))
                {
                    // With only the original header present, the text between that header and the
                    // results header is used, with startIdx pointing just past the first header;
                    // if no results header follows, the whole box is written.
                    int startIdx = localSelection.IndexOf(AppLocalization.T("🔍 Kalimat atau paragraf asli:", "🔍 Original sentence or paragraph:")) + AppLocalization.T("🔍 Kalimat atau paragraf asli:", "🔍 Original sentence or paragraph:").Length;
                    int endIdx = localSelection.IndexOf(AppLocalization.T("✅ Hasil Proofreading", "✅ Proofreading Results"), startIdx);
                    if (endIdx < 0) endIdx = localSelection.IndexOf(AppLocalization.T("✅ Proofreading Result", "✅ Proofreading Results"), startIdx);
                    if (endIdx > startIdx)
                    {
                        selectedTextFromWord = localSelection.Substring(startIdx, endIdx - startIdx).Trim();
                    }
                    else
                    {
                        selectedTextFromWord = localSelection;
                    }
                }
                else
                {
                    selectedTextFromWord = localSelection;
                }
            }

            // An empty pick, such as an empty box, ends with an informational message and no Word
            // changes.
            if (string.IsNullOrEmpty(selectedTextFromWord))
            {
                System.Windows.Forms.MessageBox.Show("Blok/pilih satu kalimat panjang di editor Word dulu, lalu klik tombol 📝 Baca ke Editor ini.", 
                    AppLocalization.T("AI Skripsi", "AI Thesis"), 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            Word.Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) return;

            Word.UndoRecord undoRecord = null;
            try { undoRecord = wordApp.UndoRecord; if (undoRecord != null) undoRecord.StartCustomRecord(AppLocalization.T("Baca Kalimat ke Editor AI", "Read Sentence to AI Editor") + (replaceSelection ? AppLocalization.T(" (Ganti)", " (Replace)") : AppLocalization.T(" (Sisip)", " (Insert)"))); }
            catch { }

            try
            {
                Word.Selection selection = wordApp.Selection;
                if (selection != null)
                {
                    // Replace mode overwrites the first paragraph after a paragraph read, adding a
                    // line break for the paragraph end that the overwrite removes, or otherwise
                    // the selection's text.
                    if (replaceSelection)
                    {
                        if (_lastApplyBoldForParagraph && selection.Paragraphs != null && selection.Paragraphs.Count > 0)
                        {
                            selection.Paragraphs[1].Range.Text = selectedTextFromWord + AppLocalization.T("\n", "\n");
                            statusTextBlock.Text = AppLocalization.T("✓ Kalimat panjang berhasil dibaca sebagai perintah!", "✓ Long sentence read successfully as a prompt command!");
                        }
                        else if (selection.Range != null)
                        {
                            selection.Range.Text = selectedTextFromWord;
                            statusTextBlock.Text = AppLocalization.T("✓ Teks terpilih telah diganti.", "✓ The selected text has been replaced.");
                        }
                    }
                    else
                    {
                        // Insert mode collapses to the end of the target, adds a paragraph there
                        // and writes the text after it, so the original text is kept.
                        Word.Range insertionRange = (_lastApplyBoldForParagraph && selection.Paragraphs != null && selection.Paragraphs.Count > 0) ?
                            selection.Paragraphs[1].Range : selection.Range;
                        insertionRange.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                        insertionRange.InsertParagraphAfter();
                        insertionRange.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                        insertionRange.Text = selectedTextFromWord;
                        statusTextBlock.Text = AppLocalization.T("✓ Teks dari Word telah ditarik ke dalam kotak.", "✓ Text from Word has been pulled into the input box.");
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(AppLocalization.T("Gagal menyisipkan kalimat: ", "Failed to insert sentence: ") + ex.Message, 
                    AppLocalization.T("AI Skripsi", "AI Thesis"), 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Warning);
            }
            finally
            {
                try { if (undoRecord != null) undoRecord.EndCustomRecord(); } catch { }
            }
        }

        /// <summary>
        /// Reverts the last undo step of the active document and reports whether that worked.
        /// Because the apply and insert methods bundle their edits into one custom undo record, one
        /// step normally takes back a whole apply.
        /// </summary>
        private void UndoLastWordEdit()
        {
            Word.Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) return;

            bool undone = false;
            try
            {
                // The typed call returns false when nothing could be undone; an exception here is
                // swallowed and leads to the late-bound attempt below.
                Word.Document doc = wordApp.ActiveDocument;
                object one = 1;
                undone = doc.Undo(ref one);
            }
            catch { }

            // The fallback calls Undo without arguments through dynamic dispatch and counts as
            // success whenever it does not throw.
            if (!undone)
            {
                try
                {
                    object activeDoc = ((dynamic)wordApp).ActiveDocument;
                    ((dynamic)activeDoc).Undo();
                    undone = true;
                }
                catch { }
            }

            if (undone)
            {
                statusTextBlock.Text = AppLocalization.T("✓ Berhasil membatalkan seluruh perubahan terakhir di Word (Undo).", "✓ Successfully undid the last change in Word (Undo).");
            }
            else
            {
                statusTextBlock.Text = AppLocalization.T("ℹ Tidak ada riwayat koreksi terakhir yang dapat dibatalkan di Word.", "ℹ There is no recent correction history to undo in Word.");
            }
        }

        // Proofreading section of the revision tab (second card of v()).
        private TextBlock statusTextBlock;
        /// <summary>
        /// Holds the text read from Word and, after proofreading, the original plus the AI's result
        /// under fixed headers that other methods search for.
        /// </summary>
        private TextBox aiMessageInput;
        /// <summary>
        /// Collapsed whenever there is nothing to list; the panel below holds the per-change cards
        /// and the label shows their count.
        /// </summary>
        private Border _feedbackCardBorder;
        private StackPanel _feedbackListPanel;
        private TextBlock _feedbackTitleLabel;
        /// <summary>
        /// True when the last read took the cursor's whole paragraph; every Word edit then targets
        /// the selection's first paragraph instead of the selection itself.
        /// </summary>
        private bool _lastApplyBoldForParagraph;
        /// <summary>
        /// Chosen version: 1 formal, 2 alternative, 3 light; set from the option list and from each
        /// proofreading run.
        /// </summary>
        private int _lastPromptType = 1;
        /// <summary>
        /// The trimmed text last read from Word or last sent for proofreading.
        /// </summary>
        private string _lastOriginalAiSelection;
        /// <summary>
        /// Null after a fresh read; after a successful proofreading it holds the text that was
        /// sent, so it both marks that a result exists and serves as the base of the diff.
        /// </summary>
        private string _lastResultText;

        /// <summary>
        /// Callers read the returned items as an ordered run of Equal, Delete and Insert pieces.
        /// </summary>
        private List<DiffItem> ComputeInlineWordDiff(string original, string revised) => ComputeWordDiff(original, revised);

        /// <summary>
        /// Accepting a card reuses the find-and-replace of ApplyHighlightToParagraph.
        /// </summary>
        private void ApplyCorrectionToWord(string wrongText, string correctText) => ApplyHighlightToParagraph(wrongText, correctText);

        /// <summary>
        /// Picks the wording by which side is empty: ('', 'di') gives 'add “di”', ('yang', '')
        /// gives 'remove “yang”', and ('makan', 'memakan') gives 'replace “makan” with “memakan”'.
        /// PopulateFeedbackListPanel only passes pairs with at least one non-empty side.
        /// </summary>
        private string BuildSuggestionText(string deleted, string inserted)
        {
            if (string.IsNullOrEmpty(deleted))
                return string.Format(AppLocalization.T("tambahkan “{0}”", "add “{0}”"), inserted);
            if (string.IsNullOrEmpty(inserted))
                return string.Format(AppLocalization.T("hapus “{0}”", "remove “{0}”"), deleted);
            return string.Format(AppLocalization.T("ganti “{0}” menjadi “{1}”", "replace “{0}” with “{1}”"), deleted, inserted);
        }

        // Reads the Word selection (or, for a paragraph or an empty selection, its whole paragraph) into the proofreading box.
        private void ReadSelectionToInputBox(bool wholeParagraph)
        {
            Word.Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) return;
            try
            {
                Word.Selection selection = wordApp.Selection;
                if (selection == null) return;
                // A selection counts only if its trimmed text has more than one character, so a
                // bare cursor or a single selected character falls back to the paragraph.
                bool hasSelection = !string.IsNullOrEmpty(selection.Text) && selection.Text.Trim().Length > 1;
                bool useParagraph = (wholeParagraph || !hasSelection) && selection.Paragraphs != null && selection.Paragraphs.Count > 0;
                // A paragraph's text ends with its paragraph mark, which Trim removes along with
                // surrounding spaces.
                string text = ((useParagraph ? selection.Paragraphs[1].Range.Text : selection.Text) ?? "").Trim();
                if (text.Length == 0)
                {
                    if (statusTextBlock != null)
                        statusTextBlock.Text = AppLocalization.T("⚠ Blok kalimat atau letakkan kursor di paragraf yang ingin diperiksa.", "⚠ Select a sentence or place the cursor in the paragraph to check.");
                    return;
                }
                // Reading starts a new round: the target mode is remembered for later edits, any
                // earlier result is forgotten by nulling _lastResultText, and the old change list
                // is hidden.
                _lastApplyBoldForParagraph = useParagraph;
                _lastOriginalAiSelection = text;
                _lastResultText = null;
                if (aiMessageInput != null) aiMessageInput.Text = text;
                if (_feedbackCardBorder != null) _feedbackCardBorder.Visibility = Visibility.Collapsed;
                // The word count splits on spaces, tabs and line breaks and drops empty pieces, so
                // 'a  b\nc' counts as 3.
                int words = text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
                if (statusTextBlock != null)
                    statusTextBlock.Text = string.Format(AppLocalization.T("✓ {0} kata dibaca dari Word. Klik ✨ Proofread.", "✓ {0} words read from Word. Click ✨ Proofread."), words);
            }
            catch (Exception ex)
            {
                if (statusTextBlock != null)
                    statusTextBlock.Text = AppLocalization.T("✗ Gagal membaca teks dari Word: ", "✗ Could not read text from Word: ") + ex.Message;
            }
        }

        // Asks the AI for three corrected versions of the text in the box and lists the changes of the chosen one.
        private async void RunProofreadingAsync(int promptType)
        {
            // If the box still shows an earlier result, the stored original is proofread again
            // instead of the headed text.
            string original = aiMessageInput != null ? aiMessageInput.Text.Trim() : "";
            if (original.Contains(AppLocalization.T("✅ Hasil Proofreading", "✅ Proofreading Results")))
                original = _lastOriginalAiSelection ?? "";
            // An empty box triggers a read from Word first.
            if (original.Length == 0)
            {
                ReadSelectionToInputBox(false);
                original = _lastOriginalAiSelection ?? "";
            }
            // Texts shorter than three characters after trimming are not sent.
            if (original.Length < 3)
            {
                if (statusTextBlock != null)
                    statusTextBlock.Text = AppLocalization.T("⚠ Blok teks di Word lalu klik 📥 Ambil Teks Terpilih.", "⚠ Select text in Word, then click 📥 Read Selection.");
                return;
            }
            // Stored before the call, so the change list and later applies use this option and
            // this text.
            _lastPromptType = promptType;
            _lastOriginalAiSelection = original;

            string systemPrompt = AppLocalization.T(
                "Anda adalah penyunting naskah akademik berbahasa Indonesia. Perbaiki ejaan, tanda baca, pilihan kata baku (KBBI), dan tata bahasa sesuai PUEBI tanpa mengubah makna, istilah teknis, angka, maupun sitasi. Jawab tanpa format markdown.",
                "You are an academic copy editor. Correct spelling, punctuation, word choice and grammar without changing the meaning, technical terms, numbers or citations. Answer without markdown formatting.");
            string userPrompt = AppLocalization.T(
                "Koreksi teks berikut dan berikan tiga versi dengan format persis:\n[1] Opsi 1 (Baku): versi formal yang paling baku\n[2] Opsi 2 (Alternatif): versi dengan susunan kalimat yang lebih lancar\n[3] Opsi 3 (Ringan): koreksi seperlunya, sedekat mungkin dengan teks asli\n\nTeks:\n",
                "Correct the following text and give three versions in exactly this format:\n[1] Option 1 (Formal): the most formal version\n[2] Option 2 (Alternative): a version with smoother sentences\n[3] Option 3 (Light): only the necessary corrections, as close to the original as possible\n\nText:\n") + original;

            if (statusTextBlock != null)
                statusTextBlock.Text = AppLocalization.T("⏳ AI sedang memeriksa teks...", "⏳ AI is checking the text...");
            try
            {
                // The AI call runs on a worker thread; after the await the code continues on the
                // UI thread, so the controls are updated directly.
                string result = await System.Threading.Tasks.Task.Run(() => CallAiApi(userPrompt, systemPrompt, 90000, null));
                if (string.IsNullOrWhiteSpace(result))
                {
                    if (statusTextBlock != null)
                        statusTextBlock.Text = AppLocalization.T("⚠ AI tidak mengembalikan hasil. Coba ulangi beberapa saat lagi.", "⚠ The AI returned no result. Please try again shortly.");
                    return;
                }
                // The sent text is kept as the diff base, and the box is rewritten with both
                // headers, the layout that InsertInputTextToWord, ApplyRedlineProofreadingToWord
                // and the option list rely on.
                _lastResultText = original;
                if (aiMessageInput != null)
                    aiMessageInput.Text = AppLocalization.T("🔍 Kalimat atau paragraf asli:", "🔍 Original sentence or paragraph:") + "\n" + original + "\n\n" + AppLocalization.T("✅ Hasil Proofreading", "✅ Proofreading Results") + ":\n" + result.Trim();
                // Builds the change cards for the option chosen when this run started.
                ShowProofreadingChanges(result);
                if (statusTextBlock != null)
                    statusTextBlock.Text = AppLocalization.T("✓ Proofreading selesai. Tinjau rincian revisi, lalu terapkan ke Word.", "✓ Proofreading finished. Review the changes, then apply them to Word.");
            }
            catch (Exception ex)
            {
                if (statusTextBlock != null)
                    statusTextBlock.Text = AppLocalization.T("✗ Gagal menghubungi AI: ", "✗ Could not reach the AI: ") + ex.Message;
            }
        }

        /// <summary>
        /// Splits a result into its three versions, picks the one for _lastPromptType and lists its
        /// changes against the stored base text, using the last read text when no proofreading base
        /// exists.
        /// </summary>
        private void ShowProofreadingChanges(string proofreadingResult)
        {
            string finalDraft, altDraft, lightDraft;
            ExtractThreeOptions(proofreadingResult, out finalDraft, out altDraft, out lightDraft);
            string chosen = _lastPromptType == 2 ? altDraft : (_lastPromptType == 3 ? lightDraft : finalDraft);
            PopulateFeedbackListPanel(ComputeInlineWordDiff(_lastResultText ?? _lastOriginalAiSelection ?? "", chosen));
        }

        /// <summary>
        /// Builds the proofreading card and assigns the shared control fields; those fields stay
        /// null until this runs, so the other methods here have no box or status line before it.
        /// </summary>
        private StackPanel CreateProofreadingSection()
        {
            StackPanel section = CreateSectionPanel();
            section.Children.Add(new TextBlock
            {
                Text = AppLocalization.T("🔍 Proofreading AI", "🔍 AI Proofreading"),
                FontWeight = FontWeights.Bold,
                FontSize = 12,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 0, 0, 2)
            });
            section.Children.Add(new TextBlock
            {
                Text = AppLocalization.T("Ambil kalimat atau paragraf dari Word, biarkan AI mengoreksi ejaan dan tata bahasanya, lalu terapkan: teks lama dicoret merah dan perbaikannya biru tebal, dengan atau tanpa komentar Word.",
                    "Read a sentence or paragraph from Word, let the AI correct its spelling and grammar, then apply it: old text struck through in red and corrections in bold blue, with or without Word comments."),
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 8)
            });

            // ProofreadingButtonRow adds the left control first, so Children[0] is the left button
            // and Children[1] the right one.
            Grid readGrid = ProofreadingButtonRow(
                CreateCardButton(AppLocalization.T("📥 Ambil Teks Terpilih", "📥 Read Selection"), "#0284C7", "#FFFFFF"),
                CreateCardButton(AppLocalization.T("📥 Ambil Paragraf", "📥 Read Paragraph"), "#0369A1", "#FFFFFF"));
            ((Button)readGrid.Children[0]).Click += delegate { ReadSelectionToInputBox(false); };
            ((Button)readGrid.Children[1]).Click += delegate { ReadSelectionToInputBox(true); };
            section.Children.Add(readGrid);

            aiMessageInput = new TextBox
            {
                MinHeight = 70,
                MaxHeight = 180,
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(6),
                FontSize = 11,
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                Background = Brushes.White,
                Margin = new Thickness(0, 6, 0, 6)
            };
            section.Children.Add(aiMessageInput);

            ComboBox optionChoice = new ComboBox { FontSize = 10.5, VerticalContentAlignment = VerticalAlignment.Center };
            optionChoice.Items.Add(AppLocalization.T("Opsi 1 – Baku", "Option 1 – Formal"));
            optionChoice.Items.Add(AppLocalization.T("Opsi 2 – Alternatif", "Option 2 – Alternative"));
            optionChoice.Items.Add(AppLocalization.T("Opsi 3 – Ringan", "Option 3 – Light"));
            optionChoice.SelectedIndex = 0;
            // Changing the option re-renders the change list from the result already in the box,
            // without a new AI call; before any proofreading result exists, only the stored option
            // number changes.
            optionChoice.SelectionChanged += delegate
            {
                _lastPromptType = optionChoice.SelectedIndex + 1;
                string text = aiMessageInput.Text;
                string header = AppLocalization.T("✅ Hasil Proofreading", "✅ Proofreading Results");
                int at = text.IndexOf(header, StringComparison.Ordinal);
                // Everything after the results header is taken as the result, starting with the
                // colon and line break that follow the header.
                if (at >= 0 && _lastResultText != null) ShowProofreadingChanges(text.Substring(at + header.Length));
            };
            Button proofreadButton = CreateCardButton(AppLocalization.T("✨ Proofread", "✨ Proofread"), "#7C3AED", "#FFFFFF");
            // The list index 0 to 2 maps to option numbers 1 to 3.
            proofreadButton.Click += delegate { RunProofreadingAsync(optionChoice.SelectedIndex + 1); };
            section.Children.Add(ProofreadingButtonRow(optionChoice, proofreadButton));

            _feedbackTitleLabel = new TextBlock
            {
                FontSize = 10.5,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)),
                Margin = new Thickness(0, 0, 0, 4)
            };
            _feedbackListPanel = new StackPanel();
            StackPanel feedbackStack = new StackPanel();
            feedbackStack.Children.Add(_feedbackTitleLabel);
            feedbackStack.Children.Add(_feedbackListPanel);
            _feedbackCardBorder = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(6),
                Margin = new Thickness(0, 6, 0, 0),
                Visibility = Visibility.Collapsed,
                Child = feedbackStack
            };
            section.Children.Add(_feedbackCardBorder);

            Grid applyGrid = ProofreadingButtonRow(
                CreateCardButton(AppLocalization.T("🖍 Terapkan + Komentar", "🖍 Apply + Comment"), "#DC2626", "#FFFFFF"),
                CreateCardButton(AppLocalization.T("🖍 Terapkan Saja", "🖍 Apply Only"), "#EA580C", "#FFFFFF"));
            ((Button)applyGrid.Children[0]).Click += btnApplyRedlineFalse_Click;
            ((Button)applyGrid.Children[1]).Click += btnApplyRedlineTrue_Click;
            applyGrid.Margin = new Thickness(0, 6, 0, 0);
            section.Children.Add(applyGrid);

            Grid insertGrid = ProofreadingButtonRow(
                CreateCardButton(AppLocalization.T("↪ Ganti Teks Terpilih", "↪ Replace Selection"), "#059669", "#FFFFFF"),
                CreateCardButton(AppLocalization.T("➕ Sisipkan di Bawahnya", "➕ Insert Below"), "#0F766E", "#FFFFFF"));
            ((Button)insertGrid.Children[0]).Click += delegate { InsertInputTextToWord(true); };
            ((Button)insertGrid.Children[1]).Click += delegate { InsertInputTextToWord(false); };
            insertGrid.Margin = new Thickness(0, 6, 0, 0);
            section.Children.Add(insertGrid);

            Button undoButton = CreateCardButton(AppLocalization.T("↶ Batalkan Perubahan Terakhir", "↶ Undo Last Change"), "#475569", "#FFFFFF");
            undoButton.Margin = new Thickness(0, 6, 0, 0);
            undoButton.Click += delegate { UndoLastWordEdit(); };
            section.Children.Add(undoButton);

            statusTextBlock = new TextBlock
            {
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 6, 0, 0),
                Text = AppLocalization.T("Siap. Blok teks di Word untuk mulai proofreading.", "Ready. Select text in Word to start proofreading.")
            };
            section.Children.Add(statusTextBlock);
            return section;
        }

        /// <summary>
        /// Places two controls side by side in equal-width columns with a gap of 6 units, 3 on each
        /// side of the split. It overwrites both controls' margins, so margins set on them
        /// beforehand are lost.
        /// </summary>
        private static Grid ProofreadingButtonRow(FrameworkElement left, FrameworkElement right)
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Grid.SetColumn(left, 0);
            Grid.SetColumn(right, 1);
            right.Margin = new Thickness(3, 0, 0, 0);
            left.Margin = new Thickness(0, 0, 3, 0);
            grid.Children.Add(left);
            grid.Children.Add(right);
            return grid;
        }
    }
}
