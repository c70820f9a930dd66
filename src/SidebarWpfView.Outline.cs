/*
 * Builds the task pane's document outline and the three-item checklist that follows the user's
 * position in Word. AnalyzeDocumentStructure walks the active document's paragraphs and keeps
 * short lines that IsChapterHeading or IsSubChapterHeading accept. Each one becomes an EntryInfo
 * in entries and gets a clickable row from RenderSection. Clicking a row runs SelectSection, which
 * records currentEntry, collapses the dropdown and, through SyncWordSelectionToSection and
 * FindHeadingRange, selects the matching paragraph in Word. While the root entry is current,
 * SyncWordSelection instead labels the focus from Word's selection or the nearest heading above it
 * (FindCurrentHeading), and UpdateCheckboxesForSelection rewrites the checklist from keyword hits.
 * isScanningOutline and lastAgentFocusText are shared state: the first suppresses syncing during a
 * rescan, the second avoids needless checklist resets.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Builds a checklist checkbox whose content is a wrapping TextBlock rather than a plain
        /// string, so long action texts wrap inside the pane. GetChkText and SetChkText read and
        /// write through that TextBlock.
        /// </summary>
        private System.Windows.Controls.CheckBox CreateChk(string text)
        {
            var chk = new System.Windows.Controls.CheckBox
            {
                Margin = new System.Windows.Thickness(0, 2, 0, 4),
                VerticalContentAlignment = System.Windows.VerticalAlignment.Top,
                Cursor = System.Windows.Input.Cursors.Hand
            };
            // Top alignment of the content plus the -1 top margin keep a wrapped label's first
            // line beside the box.
            var txt = new System.Windows.Controls.TextBlock
            {
                Text = text,
                FontSize = 10.5,
                TextWrapping = System.Windows.TextWrapping.Wrap,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(30, 41, 59)),
                Margin = new System.Windows.Thickness(4, -1, 0, 0)
            };
            chk.Content = txt;
            return chk;
        }

        /// <summary>
        /// Handles both content shapes: the TextBlock that CreateChk installs and a plain string
        /// that SetChkText assigns when no TextBlock is present. A null checkbox or any other
        /// content yields Agen_StrEmpty.
        /// </summary>
        private string GetChkText(System.Windows.Controls.CheckBox chk)
        {
            if (chk == null) return BahasaManager.S.Agen_StrEmpty;
            if (chk.Content is System.Windows.Controls.TextBlock tb) return tb.Text;
            if (chk.Content is string str) return str;
            return BahasaManager.S.Agen_StrEmpty;
        }

        /// <summary>
        /// Replaces the label in place when it is a TextBlock, so its wrapping and styling survive;
        /// otherwise it stores the raw string. It always unticks the box, so every call discards
        /// the user's tick on that item.
        /// </summary>
        private void SetChkText(System.Windows.Controls.CheckBox chk, string text)
        {
            if (chk == null) return;
            if (chk.Content is System.Windows.Controls.TextBlock tb) tb.Text = text;
            else chk.Content = text;
            chk.IsChecked = false;
        }

        /// <summary>
        /// Picks one group of three action texts from the first keyword family found in the
        /// lowercased text and writes them to the three checklist boxes, which also unticks them.
        /// Families are tested in a fixed order and the first hit wins: text holding both a
        /// Pendahuluan hit and a Hasil hit gets the Pendahuluan actions. Null or empty text leaves
        /// the boxes unchanged, and text that matches no family gets the Default actions.
        /// </summary>
        private void UpdateCheckboxesForSelection(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            // Invariant-culture lowercasing keeps the result independent of the user's locale
            // before the Contains checks, which compare ordinally.
            string lower = text.ToLowerInvariant();
            
            if (lower.Contains(BahasaManager.S.Agen_Hit_Pendahuluan) || lower.Contains(BahasaManager.S.Agen_Hit_Intro))
            {
                SetChkText(agentChecklistItem1CheckBox, BahasaManager.S.Agen_Aksi1_Pendahuluan);
                SetChkText(agentChecklistItem2CheckBox, BahasaManager.S.Agen_Aksi2_Pendahuluan);
                SetChkText(agentChecklistItem3CheckBox, BahasaManager.S.Agen_Aksi3_Pendahuluan);
            }
            else if (lower.Contains(BahasaManager.S.Agen_Hit_Tinjauan) || lower.Contains(BahasaManager.S.Agen_Hit_Tinjauan2) || lower.Contains(BahasaManager.S.Agen_Hit_Kajian) || lower.Contains(BahasaManager.S.Agen_Hit_Kajian2))
            {
                SetChkText(agentChecklistItem1CheckBox, BahasaManager.S.Agen_Aksi1_Tinjauan);
                SetChkText(agentChecklistItem2CheckBox, BahasaManager.S.Agen_Aksi2_Tinjauan);
                SetChkText(agentChecklistItem3CheckBox, BahasaManager.S.Agen_Aksi3_Tinjauan);
            }
            else if (lower.Contains(BahasaManager.S.Agen_Hit_Metodologi) || lower.Contains(BahasaManager.S.Agen_Hit_Metode))
            {
                SetChkText(agentChecklistItem1CheckBox, BahasaManager.S.Agen_Aksi1_Metodologi);
                SetChkText(agentChecklistItem2CheckBox, BahasaManager.S.Agen_Aksi2_Metodologi);
                SetChkText(agentChecklistItem3CheckBox, BahasaManager.S.Agen_Aksi3_Metodologi);
            }
            else if (lower.Contains(BahasaManager.S.Agen_Hit_HasilPembahasan) || lower.Contains(BahasaManager.S.Agen_Hit_Hasil) || lower.Contains(BahasaManager.S.Agen_Hit_Pembahasan) || lower.Contains(BahasaManager.S.Agen_Hit_Data) || lower.Contains(BahasaManager.S.Agen_Hit_Analisis) || lower.Contains(BahasaManager.S.Agen_Hit_Hasil2))
            {
                // Data and Analisis hits route here too, but only when no Pendahuluan, Tinjauan,
                // Kajian or Metodologi hit matched in an earlier branch.
                SetChkText(agentChecklistItem1CheckBox, BahasaManager.S.Agen_Aksi1_Hasil);
                SetChkText(agentChecklistItem2CheckBox, BahasaManager.S.Agen_Aksi2_Hasil);
                SetChkText(agentChecklistItem3CheckBox, BahasaManager.S.Agen_Aksi3_Hasil);
            }
            else if (lower.Contains(BahasaManager.S.Agen_Hit_Kesimpulan) || lower.Contains(BahasaManager.S.Agen_Hit_Saran) || lower.Contains(BahasaManager.S.Agen_Hit_Kesimpulan2) || lower.Contains(BahasaManager.S.Agen_Hit_Kesimpulan3) || lower.Contains(BahasaManager.S.Agen_Hit_Kesimpulan4) || lower.Contains(BahasaManager.S.Agen_Hit_Kesimpulan5))
            {
                SetChkText(agentChecklistItem1CheckBox, BahasaManager.S.Agen_Aksi1_Kesimpulan);
                SetChkText(agentChecklistItem2CheckBox, BahasaManager.S.Agen_Aksi2_Kesimpulan);
                SetChkText(agentChecklistItem3CheckBox, BahasaManager.S.Agen_Aksi3_Kesimpulan);
            }
            else if (lower.Contains(BahasaManager.S.Agen_Hit_Daftar) || lower.Contains(BahasaManager.S.Agen_Hit_Pustaka) || lower.Contains(BahasaManager.S.Agen_Hit_Referensi))
            {
                SetChkText(agentChecklistItem1CheckBox, BahasaManager.S.Agen_Aksi1_Pustaka);
                SetChkText(agentChecklistItem2CheckBox, BahasaManager.S.Agen_Aksi2_Pustaka);
                SetChkText(agentChecklistItem3CheckBox, BahasaManager.S.Agen_Aksi3_Pustaka);
            }
            else if (lower.Contains(BahasaManager.S.Agen_Hit_Lainnya1) || lower.Contains(BahasaManager.S.Agen_Hit_Lainnya2) || lower.Contains(BahasaManager.S.Agen_Hit_Lainnya3))
            {
                SetChkText(agentChecklistItem1CheckBox, BahasaManager.S.Agen_Aksi1_Lainnya);
                SetChkText(agentChecklistItem2CheckBox, BahasaManager.S.Agen_Aksi2_Lainnya);
                SetChkText(agentChecklistItem3CheckBox, BahasaManager.S.Agen_Aksi3_Lainnya);
            }
            else
            {
                // Reached by headings, snippet labels and the full-document label that match no
                // family.
                SetChkText(agentChecklistItem1CheckBox, BahasaManager.S.Agen_Aksi1_Default);
                SetChkText(agentChecklistItem2CheckBox, BahasaManager.S.Agen_Aksi2_Default);
                SetChkText(agentChecklistItem3CheckBox, BahasaManager.S.Agen_Aksi3_Default);
            }
        }

        /// <summary>
        /// Opens or closes the outline dropdown. On opening, a list holding at most the root entry
        /// triggers a fresh scan first, so the first open fills the list and later opens reuse the
        /// rows already built. The scan is passed false because this method applies the same open
        /// visuals right afterwards.
        /// </summary>
        private void ToggleOutline()
        {
            if (outlineDropdownBorder == null) return;

            if (outlineDropdownBorder.Visibility == System.Windows.Visibility.Visible)
            {
                CollapseOutline();
            }
            else
            {
                if (entries.Count <= 1)
                {
                    AnalyzeDocumentStructure(false);
                }

                outlineDropdownBorder.Visibility = System.Windows.Visibility.Visible;
                if (outlineToggleTextBlock != null) outlineToggleTextBlock.Text = BahasaManager.S.Agen_OutlineVisible;
                // The blue border marks the picker as open; CollapseOutline restores the grey one.
                if (outlinePickerBorder != null) outlinePickerBorder.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(2, 132, 199));
            }
        }

        /// <summary>
        /// Restores the closed look: hides the dropdown and resets the toggle label, border and
        /// background. Each control is null-checked on its own, so a missing one does not stop the
        /// others from being reset.
        /// </summary>
        private void CollapseOutline()
        {
            if (outlineDropdownBorder != null)
            {
                outlineDropdownBorder.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (outlineToggleTextBlock != null) outlineToggleTextBlock.Text = BahasaManager.S.Agen_OutlineHidden;
            if (outlinePickerBorder != null)
            {
                outlinePickerBorder.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225));
                outlinePickerBorder.Background = System.Windows.Media.Brushes.White;
            }
        }

        /// <summary>
        /// Rebuilds entries and the row list from scratch on each call. The root entry always comes
        /// first with Level -1, and each accepted heading follows in document order with Level set
        /// to its paragraph's start offset, which FindHeadingRange later uses to jump back to it. A
        /// failure ends the scan with an error in the status line and keeps the entries added so
        /// far.
        /// </summary>
        private void AnalyzeDocumentStructure(bool autoOpenOutline = false)
        {
            var wordApp = TaskPaneAddin.WordApp;
            // With no Word instance or no open document, the existing list stays untouched.
            if (wordApp == null || wordApp.Documents.Count == 0) return;

            var activeDoc = wordApp.ActiveDocument;
            if (activeDoc == null) return;

            // Set before clearing, so SyncWordSelectionToSection ignores calls while the list is
            // half-built. The finally block clears it even when the scan throws.
            isScanningOutline = true;
            try
            {
                entries.Clear();
                if (outlineListPanel != null) outlineListPanel.Children.Clear();

                // Root node
                var rootSection = new EntryInfo { Title = BahasaManager.S.Agen_RootTitle, ParentTitle = BahasaManager.S.Agen_StrEmpty, Level = -1 };
                entries.Add(rootSection);
                RenderSection(rootSection, true, false);

                // Reads every paragraph through COM, so the cost grows with document length.
                foreach (Paragraph para in activeDoc.Paragraphs)
                {
                    string text = (para.Range.Text ?? BahasaManager.S.Agen_StrEmpty).Trim();
                    if (string.IsNullOrEmpty(text)) continue;
                    // Cheap text filters run before the heading tests, which may query outline
                    // level and style through COM.
                    if (text.Length > 85) continue;
                    // Lines that end with a period or contain a comma or semicolon look like body
                    // text and are skipped, unless they start with Agen_ContextBab. The heading
                    // tests then apply their own punctuation rules: IsChapterHeading rejects all
                    // three marks, while IsSubChapterHeading rejects only a trailing period or a
                    // semicolon. A Bab-prefixed line with a comma can therefore qualify only as a
                    // sub-chapter.
                    if (text.EndsWith(BahasaManager.S.Agen_PunctPeriod) || text.Contains(BahasaManager.S.Agen_PunctComma) || text.Contains(BahasaManager.S.Agen_PunctSemicolon))
                    {
                        if (!text.StartsWith(BahasaManager.S.Agen_ContextBab, StringComparison.OrdinalIgnoreCase)) continue;
                    }

                    // The sub-chapter test runs first, so a paragraph that passes both tests is
                    // listed once, as a bold sub-chapter row with the smaller indent.
                    if (IsSubChapterHeading(para, text))
                    {
                        string title = CleanTitle(text);
                        // Title carries the display prefix, while ParentTitle keeps the cleaned
                        // text without it; ParentTitle drives checklist matching and the
                        // comparison in FindHeadingRange. Range.Start is a character offset, cast
                        // to int.
                        var section = new EntryInfo { Title = BahasaManager.S.Agen_MajorPrefix + title, ParentTitle = title, Level = (int)para.Range.Start };
                        entries.Add(section);
                        RenderSection(section, false, true);
                    }
                    else if (IsChapterHeading(para, text))
                    {
                        string title = CleanTitle(text);
                        // Chapter rows pass isMajor false, so RenderSection shows them in normal
                        // weight with the deeper 18-unit indent.
                        var section = new EntryInfo { Title = BahasaManager.S.Agen_MinorPrefix + title, ParentTitle = title, Level = (int)para.Range.Start };
                        entries.Add(section);
                        RenderSection(section, false, false);
                    }
                }

                // An existing selection survives a rescan unchanged, so the picker title is set to
                // the root only when nothing was chosen yet.
                if (currentEntry == null)
                {
                    currentEntry = rootSection;
                    if (outlinePickerTitleTextBlock != null) outlinePickerTitleTextBlock.Text = rootSection.Title;
                }

                if (agentStatusTextBlock != null)
                {
                    // The root row is left out of the count: root plus four headings makes five
                    // entries and reports four.
                    agentStatusTextBlock.Text = string.Format(BahasaManager.S.Agen_SectionCount, (entries.Count - 1));
                }

                // Applies the same visuals as the open path of ToggleOutline; callers passing
                // false leave the dropdown state as it was.
                if (autoOpenOutline)
                {
                    if (outlineDropdownBorder != null) outlineDropdownBorder.Visibility = System.Windows.Visibility.Visible;
                    if (outlineToggleTextBlock != null) outlineToggleTextBlock.Text = BahasaManager.S.Agen_OutlineVisible;
                    if (outlinePickerBorder != null) outlinePickerBorder.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(2, 132, 199));
                }
            }
            catch (Exception ex)
            {
                // The exception message is appended to Agen_StatusErrScan; rows rendered before
                // the failure stay in the panel.
                if (agentStatusTextBlock != null) agentStatusTextBlock.Text = BahasaManager.S.Agen_StatusErrScan + ex.Message;
            }
            finally
            {
                isScanningOutline = false;
            }
        }

        /// <summary>
        /// Appends one clickable row for an entry to outlineListPanel; without the panel it does
        /// nothing, though the caller has already added the entry to entries. The root gets a
        /// tinted background and blue bold text at size 11. Major rows are bold and dark with
        /// 8-unit left padding, and the others are normal weight with 18, which gives the indent.
        /// Long titles are cut with an ellipsis rather than wrapped.
        /// </summary>
        private void RenderSection(EntryInfo sec, bool isRoot, bool isMajor)
        {
            if (outlineListPanel == null) return;

            var border = new System.Windows.Controls.Border
            {
                Padding = new System.Windows.Thickness(isRoot ? 10 : (isMajor ? 8 : 18), 7, 8, 7),
                Background = isRoot ? new SolidColorBrush(System.Windows.Media.Color.FromRgb(240, 249, 255)) : System.Windows.Media.Brushes.Transparent,
                BorderThickness = new System.Windows.Thickness(0, 0, 0, 1),
                BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(241, 245, 249)),
                Cursor = System.Windows.Input.Cursors.Hand
            };

            var txt = new System.Windows.Controls.TextBlock
            {
                Text = sec.Title,
                FontSize = isRoot ? 11 : (isMajor ? 10.5 : 10.5),
                FontWeight = isRoot || isMajor ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal,
                Foreground = isRoot ? new SolidColorBrush(System.Windows.Media.Color.FromRgb(2, 132, 199)) : (isMajor ? new SolidColorBrush(System.Windows.Media.Color.FromRgb(15, 23, 42)) : new SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 65, 85))),
                TextTrimming = System.Windows.TextTrimming.CharacterEllipsis
            };
            border.Child = txt;

            // Hover shading applies only to non-root rows that are not current. The handlers
            // capture sec and compare it by reference with currentEntry when the event fires.
            border.MouseEnter += (s, e) => { if (!isRoot && currentEntry != sec) border.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252)); };
            border.MouseLeave += (s, e) => { if (!isRoot && currentEntry != sec) border.Background = System.Windows.Media.Brushes.Transparent; };
            // The tunnelling preview event reaches the Border before its TextBlock child handles
            // the press, so a click anywhere on the row selects it.
            border.PreviewMouseLeftButtonDown += (s, e) => { SelectSection(sec); };

            outlineListPanel.Children.Add(border);
        }

        /// <summary>
        /// Makes the entry current, shows its display title in the picker, closes the dropdown and
        /// then moves Word's selection to it. currentEntry must be set first because
        /// SyncWordSelectionToSection reads it.
        /// </summary>
        private void SelectSection(EntryInfo sec)
        {
            currentEntry = sec;
            if (outlinePickerTitleTextBlock != null) outlinePickerTitleTextBlock.Text = sec.Title;
            CollapseOutline();

            SyncWordSelectionToSection();
        }

        /// <summary>
        /// Works in two modes keyed on currentEntry.Level. No entry or a negative level (the root)
        /// hands off to SyncWordSelection with Word's live selection. A heading entry pins the
        /// focus label and checklist to that heading and selects its paragraph in Word. COM errors
        /// are swallowed on both paths, which leaves the pane as it was.
        /// </summary>
        private void SyncWordSelectionToSection()
        {
            // Skipped during a rescan so the selection is never driven from a partly rebuilt list.
            if (isScanningOutline) return;
            if (currentEntry == null || currentEntry.Level < 0)
            {
                try
                {
                    var wordApp = TaskPaneAddin.WordApp;
                    if (wordApp != null)
                    {
                        SyncWordSelection(wordApp.Selection);
                    }
                }
                catch { }
                return;
            }

            var sec = currentEntry;
            if (sec == null || string.IsNullOrEmpty(sec.ParentTitle)) return;

            string titleText = sec.ParentTitle;
            // Storing the title here means a later SyncWordSelection that resolves the same
            // heading sees no change and keeps the checklist ticks.
            lastAgentFocusText = titleText;
            if (agentFocusTextBlock != null) agentFocusTextBlock.Text = BahasaManager.S.Agen_LabelSelectHeading + titleText;
            UpdateCheckboxesForSelection(titleText);

            // Select it in Word
            try
            {
                string match;
                Paragraph matchPara;
                // Only the paragraph is used; the matched raw text is discarded.
                FindHeadingRange(out match, out matchPara);
                if (matchPara != null)
                {
                    matchPara.Range.Select();
                }
            }
            catch { }
        }

        /// <summary>
        /// Updates the focus label and checklist from Word's selection, but only while the root
        /// entry or no entry is current; a chosen heading keeps control. A selection of at least 25
        /// characters after trimming is summarised by its word count; anything shorter, including a
        /// plain cursor, is described by the heading above it. Every update is gated on
        /// lastAgentFocusText changing, because UpdateCheckboxesForSelection unticks all three
        /// boxes and would otherwise wipe the user's ticks on every selection event.
        /// </summary>
        private void SyncWordSelection(Word.Selection selection)
        {
            if (agentFocusTextBlock == null || selection == null) return;
            if (currentEntry != null && currentEntry.Level >= 0) return;

            try
            {
                // Length is measured after trimming, so a 20-character selection falls through to
                // the heading lookup just like an insertion point.
                if (selection.Type != Word.WdSelectionType.wdSelectionIP
                    && !string.IsNullOrEmpty(selection.Text)
                    && selection.Text.Trim().Length >= 25)
                {
                    string textVal = selection.Text.Trim();
                    // Words are runs separated by spaces, tabs or line breaks. "Lorem ipsum dolor
                    // sit amet, consectetur" is 39 characters after trimming and counts 6 words.
                    int wordCount = textVal.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
                    var newSelectionText = string.Format(BahasaManager.S.Agen_LabelSelDetected, wordCount);
                    if (newSelectionText != lastAgentFocusText)
                    {
                        lastAgentFocusText = newSelectionText;
                        agentFocusTextBlock.Text = BahasaManager.S.Agen_LabelSelHeading + newSelectionText;
                        // The checklist is keyed on the fixed Agen_LabelSelSnippet text, not on
                        // the selected words, so every long selection gets the same actions.
                        // Selecting another passage with the same word count gives the same label
                        // and leaves the checklist alone.
                        UpdateCheckboxesForSelection(BahasaManager.S.Agen_LabelSelSnippet);
                    }
                    // Returns even when the label is unchanged, so a long selection never falls
                    // through to the heading lookup.
                    return;
                }

                string currentHeading = FindCurrentHeading(selection);
                // When no heading is found within reach, Agen_LabelSelFullDoc becomes the label
                // and also feeds the keyword matching.
                if (string.IsNullOrEmpty(currentHeading)) currentHeading = BahasaManager.S.Agen_LabelSelFullDoc;

                if (currentHeading != lastAgentFocusText)
                {
                    lastAgentFocusText = currentHeading;
                    agentFocusTextBlock.Text = BahasaManager.S.Agen_LabelSelSection + currentHeading;
                    UpdateCheckboxesForSelection(currentHeading);
                }
            }
            catch { }
        }

        /// <summary>
        /// Walks backwards from the selection's first paragraph to the nearest chapter or
        /// sub-chapter heading and returns its cleaned title. It returns Agen_StrEmpty when none is
        /// found or Word throws. safety starts at 10 and is tested before decrementing, so at most
        /// ten paragraphs, including the starting one, are examined; a heading further up counts as
        /// not found.
        /// </summary>
        private string FindCurrentHeading(Word.Selection selection)
        {
            if (selection == null || selection.Paragraphs == null || selection.Paragraphs.Count == 0) return BahasaManager.S.Agen_StrEmpty;

            try
            {
                // Word collections are 1-based, so index 1 is the first paragraph in the
                // selection.
                var curr = selection.Paragraphs[1];
                int safety = 10;

                while (curr != null && safety-- > 0)
                {
                    string text = (curr.Range.Text ?? BahasaManager.S.Agen_StrEmpty).Trim();
                    
                    // Mirrors the scan's skip filter except that semicolons are not checked here;
                    // both heading tests reject them anyway. Skipped paragraphs still use up the
                    // ten-step limit.
                    if (string.IsNullOrEmpty(text) || text.Length > 85 || ((text.EndsWith(BahasaManager.S.Agen_PunctPeriod) || text.Contains(BahasaManager.S.Agen_PunctComma)) && !text.StartsWith(BahasaManager.S.Agen_ContextBab, StringComparison.OrdinalIgnoreCase)))
                    {
                        // At the top of the document, Previous() ends the walk either by returning
                        // null, which fails the loop test, or by throwing into the break.
                        try { var prev = curr; curr = prev.Previous(); } catch { break; }
                        continue;
                    }

                    // The chapter test runs first here, unlike in the scan, but both branches
                    // return the same cleaned title, so the order only changes which COM lookups
                    // run.
                    if (IsChapterHeading(curr, text) || IsSubChapterHeading(curr, text))
                    {
                        return CleanTitle(text);
                    }

                    try { var prev = curr; curr = prev.Previous(); } catch { break; }
                }
            }
            catch { }
            return BahasaManager.S.Agen_StrEmpty;
        }

        /// <summary>
        /// Treats a paragraph as a chapter heading when its text has at most 85 characters and no
        /// trailing period, comma or semicolon. It must also match one of the two Bab patterns, sit
        /// at outline level 1, or use a style whose name contains either Heading1 name. Text checks
        /// come first, so most body paragraphs are rejected without a COM call.
        /// </summary>
        private bool IsChapterHeading(Paragraph para, string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length > 85) return false;
            if (text.EndsWith(BahasaManager.S.Agen_PunctPeriod) || text.Contains(BahasaManager.S.Agen_PunctComma) || text.Contains(BahasaManager.S.Agen_PunctSemicolon)) return false;

            if (Regex.IsMatch(text, BahasaManager.S.Agen_RegexBabMajor) || Regex.IsMatch(text, BahasaManager.S.Agen_RegexBabNum))
                return true;

            try
            {
                // Word Outline Level
                if (para.OutlineLevel == Word.WdOutlineLevel.wdOutlineLevel1) return true;

                // Style name
                string styleName = BahasaManager.S.Agen_StrEmpty;
                try 
                { 
                    // Range.Style is typed as object, so its name is read by reflection through
                    // the property named in Agen_StyleNameMember. A failure leaves styleName at
                    // its initial value and loses only the style test.
                    var style = para.Range.Style; 
                    if (style != null) styleName = (string)style.GetType().InvokeMember(BahasaManager.S.Agen_StyleNameMember, System.Reflection.BindingFlags.GetProperty, null, style, null); 
                } 
                catch { }

                // A case-insensitive substring test, so any style name containing the heading name
                // qualifies, not just an exact match.
                if (styleName.IndexOf(BahasaManager.S.Agen_StyleHeading1Eng, StringComparison.OrdinalIgnoreCase) >= 0
                    || styleName.IndexOf(BahasaManager.S.Agen_StyleHeading1Ind, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Same shape as IsChapterHeading but with looser punctuation: commas are allowed, and only
        /// a trailing period or a semicolon rejects. A paragraph qualifies as a sub-chapter if it
        /// matches the numbered pattern ignoring case, contains Agen_PatSubBab or
        /// Agen_PatSubsubBab, sits at outline level 2, or uses a Heading2 style name.
        /// </summary>
        private bool IsSubChapterHeading(Paragraph para, string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length > 85) return false;
            if (text.EndsWith(BahasaManager.S.Agen_PunctPeriod) || text.Contains(BahasaManager.S.Agen_PunctSemicolon)) return false;

            // The pattern tests run before any COM access, so numbered sub-headings are recognised
            // even if the paragraph's properties cannot be read.
            if (Regex.IsMatch(text, BahasaManager.S.Agen_RegexHeading2Num, RegexOptions.IgnoreCase))
                return true;
            if (text.IndexOf(BahasaManager.S.Agen_PatSubBab, StringComparison.OrdinalIgnoreCase) >= 0
                || text.IndexOf(BahasaManager.S.Agen_PatSubsubBab, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;

            try
            {
                if (para.OutlineLevel == Word.WdOutlineLevel.wdOutlineLevel2) return true;

                string styleName = BahasaManager.S.Agen_StrEmpty;
                try 
                { 
                    var style = para.Range.Style; 
                    if (style != null) styleName = (string)style.GetType().InvokeMember(BahasaManager.S.Agen_StyleNameMember, System.Reflection.BindingFlags.GetProperty, null, style, null); 
                } 
                catch { }
                if (styleName.IndexOf(BahasaManager.S.Agen_StyleHeading2Eng, StringComparison.OrdinalIgnoreCase) >= 0
                    || styleName.IndexOf(BahasaManager.S.Agen_StyleHeading2Ind, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Normalises heading text for display and comparison: removes the Agen_ClenBA and
        /// Agen_ClenBar tokens, rewrites Agen_ClenColon as Agen_StrColon, trims and caps the
        /// length. It produces both the stored ParentTitle and the text FindHeadingRange compares
        /// against it, so both sides are cleaned the same way.
        /// </summary>
        private string CleanTitle(string text)
        {
            if (string.IsNullOrEmpty(text)) return BahasaManager.S.Agen_StrEmpty;
            text = text.Replace(BahasaManager.S.Agen_ClenBA, BahasaManager.S.Agen_StrEmpty)
                       .Replace(BahasaManager.S.Agen_ClenBar, BahasaManager.S.Agen_StrEmpty)
                       .Replace(BahasaManager.S.Agen_ClenColon, BahasaManager.S.Agen_StrColon)
                       .Trim();
            // Titles over 75 characters keep their first 72 and get Agen_StrEllipsis appended: a
            // 75-character title stays whole, while a 76-character one is cut. Two headings
            // sharing their first 72 characters therefore clean to the same title.
            if (text.Length > 75) text = text.Substring(0, 72) + BahasaManager.S.Agen_StrEllipsis;
            return text;
        }

        /// <summary>
        /// One outline row. Level is not a depth: it holds the heading paragraph's character
        /// offset, or -1 for the root, and SyncWordSelectionToSection uses its sign to tell the
        /// root from headings. Title is the prefixed display text, and ParentTitle is the bare
        /// cleaned title used for matching.
        /// </summary>
        private sealed class EntryInfo
        {
            public string Title;
            public string ParentTitle;
            public int Level;

            /// <summary>
            /// GetStart and GetTitle simply return Level and ParentTitle.
            /// </summary>
            public int GetStart() { return Level; }
            public string GetTitle() { return ParentTitle; }
        }

        // The heading paragraph of the chosen outline section: the one starting at its position, else the first heading with its title.
        private void FindHeadingRange(out string match, out Paragraph matchPara)
        {
            // Both outputs start at their defaults, so every early return leaves matchPara null,
            // which SyncWordSelectionToSection treats as no match.
            match = BahasaManager.S.Agen_StrEmpty;
            matchPara = null;
            var wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0 || currentEntry == null) return;
            var doc = wordApp.ActiveDocument;
            string title = currentEntry.GetTitle() ?? BahasaManager.S.Agen_StrEmpty;
            // The stored offset is used only if it still lies inside the document and the
            // paragraph there cleans to the same title. Edits made since the scan can shift
            // offsets, and this check keeps a moved position from selecting the wrong paragraph.
            if (currentEntry.Level >= 0 && currentEntry.Level < doc.Content.End)
            {
                // A collapsed range at the offset is enough to reach the paragraph that contains
                // it.
                var at = doc.Range(currentEntry.Level, currentEntry.Level);
                if (at.Paragraphs != null && at.Paragraphs.Count > 0)
                {
                    var para = at.Paragraphs[1];
                    string text = (para.Range.Text ?? BahasaManager.S.Agen_StrEmpty).Trim();
                    if (string.Equals(CleanTitle(text), title, StringComparison.OrdinalIgnoreCase))
                    {
                        match = text;
                        matchPara = para;
                        return;
                    }
                }
            }
            // The fallback scan runs in document order and returns the first heading whose cleaned
            // title matches, so with repeated titles a stale offset resolves to the earliest one.
            // If nothing matches, both outputs keep their defaults.
            foreach (Paragraph para in doc.Paragraphs)
            {
                string text = (para.Range.Text ?? BahasaManager.S.Agen_StrEmpty).Trim();
                if (text.Length == 0 || text.Length > 85) continue;
                if ((IsSubChapterHeading(para, text) || IsChapterHeading(para, text)) && string.Equals(CleanTitle(text), title, StringComparison.OrdinalIgnoreCase))
                {
                    match = text;
                    matchPara = para;
                    return;
                }
            }
        }
    }
}
