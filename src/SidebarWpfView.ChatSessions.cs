/*
 * Wires the sidebar's buttons, text boxes and dropdowns to worker methods of the same control, and
 * keeps the UI state those events switch: which mode panel is visible, hover colours, and an
 * outline dropdown that closes when the user clicks outside it. The mode dropdown's index drives
 * panel visibility, and modes 4 to 6 share one rewrite panel whose labels are swapped per mode.
 * Static fields hold state shared by every sidebar instance: chat memory, a case-insensitive
 * lookup table built from localized strings, and caches for word-sense data. An async license
 * routine syncs config first, then checks a key read from the current user's registry, or else
 * falls back to a heartbeat or the login screen, queuing any lock through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Three frames, each with one more dot than the last, so any index used with this array
        /// must stay in 0 to 2.
        /// </summary>
        private static readonly string[] TypingDotFrames = new string[] { "●", "● ●", "● ● ●" };
        /// <summary>
        /// Static, so every sidebar instance reads and advances the same frame position rather than
        /// keeping its own.
        /// </summary>
        private static int typingFrameIndex = 1;

        /// <summary>
        /// Null until a value is stored; being static, it is shared across all sidebar instances.
        /// </summary>
        private static string lastMultiAction = null;
        /// <summary>
        /// The list reference is readonly but its contents are not, so entries added or cleared
        /// from any instance are seen by every instance in the same AppDomain.
        /// </summary>
        private static readonly List<ChatHistoryEntry> chatMemory = new List<ChatHistoryEntry>();
        /// <summary>
        /// Starts false and, being static, stays at whatever value was last set for the life of the
        /// AppDomain, not per sidebar.
        /// </summary>
        private static bool polywordsLoaded = false;

        /// <summary>
        /// One chat turn as a plain role and content pair of strings, with no validation of either
        /// value.
        /// </summary>
        public class ChatHistoryEntry
        {
            public string Role { get; set; }
            public string Content { get; set; }
        }

        /// <summary>
        /// A plain data holder with an integer Id and eight string slots; it carries no behaviour,
        /// so its meaning comes only from the code that fills it.
        /// </summary>
        private class ActionRecord
        {
            public int Id;
            public string Value1;
            public string Value2;
            public string Value3;
            public string Value4;
            public string Value5;
            public string Value6;
            public string Value7;
            public string Value8;
        }

        /// <summary>
        /// Item type for list or combo controls: Value and Index travel with the entry while Text
        /// is what the user sees.
        /// </summary>
        private class DropdownItem
        {
            public string Text { get; set; }
            public string Value { get; set; }
            public int Index { get; set; }

            /// <summary>
            /// WPF item controls with no template or display path show an item through ToString, so
            /// returning Text is what makes the label appear instead of the type name.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Pairs a Word interop paragraph object with a string of text and two integer positions,
        /// so code can keep a snapshot of text next to the live paragraph it came from.
        /// </summary>
        private class ParagraphEntry
        {
            public Microsoft.Office.Interop.Word.Paragraph Paragraph;
            public string Text;
            public int Start;
            public int End;
        }

        /// <summary>
        /// One segment of a diff result: the operation kind and the text it applies to.
        /// </summary>
        public class DiffItem
        {
            public DiffOp Op { get; set; }
            public string Text { get; set; }

            /// <summary>
            /// Sets both values once at creation; the public setters still allow later changes.
            /// </summary>
            public DiffItem(DiffOp op, string text)
            {
                Op = op;
                Text = text;
            }
        }

        /// <summary>
        /// These arrow-bodied handlers each forward one click to a single worker method and ignore
        /// the sender and event arguments.
        /// </summary>
        private void BtnNewSingleChat_Click(object sender, RoutedEventArgs e) => ClearSingleChat();
        private void BtnNewMultiChat_Click(object sender, RoutedEventArgs e) => ClearMultiChat();
        private void BtnClearMultiChat_Click(object sender, RoutedEventArgs e) => ClearMultiChatHistory();
        private void BtnClearAllChats_Click(object sender, RoutedEventArgs e) => ClearAllChats();

        /// <summary>
        /// Maps the mode dropdown's index to one visible panel: 0 chat, 1 citation, 2 format, 3
        /// quadratic, and 4 or above the shared rewrite panel. For example, index 5 shows only the
        /// rewrite panel and loads the page-range labels. With no selection the index is -1, so
        /// every panel collapses and no labels change. An index of 7 or more shows the rewrite
        /// panel but leaves whatever labels were set last.
        /// </summary>
        private void DocModeChanged(object sender, EventArgs e)
        {
            int modeIdx = modeDropdown.SelectedIndex;

            // Toggle panels
            if (chatTabPanel != null) chatTabPanel.Visibility = modeIdx == 0 ? Visibility.Visible : Visibility.Collapsed;
            // Each panel is null-checked so the switch does nothing for panels not created yet,
            // such as when the event fires while the control is still loading.
            if (citationPanel != null) citationPanel.Visibility = modeIdx == 1 ? Visibility.Visible : Visibility.Collapsed;
            if (formatPanel != null) formatPanel.Visibility = modeIdx == 2 ? Visibility.Visible : Visibility.Collapsed;
            if (quadraticPanel != null) quadraticPanel.Visibility = modeIdx == 3 ? Visibility.Visible : Visibility.Collapsed;
            // This uses greater-or-equal rather than equality, so modes 4, 5 and 6 all reuse the
            // one rewrite panel and differ only by the labels set below.
            if (rewritePanel != null) rewritePanel.Visibility = modeIdx >= 4 ? Visibility.Visible : Visibility.Collapsed;

            // Each mode branch returns after setting its three labels, so only one label set is
            // ever applied per change.
            if (modeIdx == 4)
            {
                rewriteTitleTextBlock.Text = HukumLocalizer.GetString("TaskPaneCurrentParagraph");
                rewriteDescriptionTextBlock.Text = HukumLocalizer.GetString("TaskPaneFocusNowInstruction");
                rewriteButton.Content = HukumLocalizer.GetString("TaskPaneCheckParagraph");
                return;
            }
            if (modeIdx == 5)
            {
                rewriteTitleTextBlock.Text = HukumLocalizer.GetString("TaskPanePageRange");
                rewriteDescriptionTextBlock.Text = HukumLocalizer.GetString("TaskPaneMultiApplyTwoColumns");
                rewriteButton.Content = HukumLocalizer.GetString("TaskPaneRefreshRange");
                return;
            }
            // Last branch, so it needs no return; any other index falls out of the method with the
            // labels unchanged.
            if (modeIdx == 6)
            {
                rewriteTitleTextBlock.Text = HukumLocalizer.GetString("TaskPaneModeSixLabel");
                rewriteDescriptionTextBlock.Text = HukumLocalizer.GetString("TaskPaneModeSixPreview");
                rewriteButton.Content = HukumLocalizer.GetString("TaskPaneModeSixButton");
            }
        }

        private void btnRefreshPara_Click(object sender, RoutedEventArgs e) { RefreshParagraph(); }
        private void btnProcessPara_Click(object sender, RoutedEventArgs e) { ProcessCurrentParagraph(); }
        private void btnProcessRange_Click(object sender, RoutedEventArgs e) { ProcessSelectedRange(); }
        private void btnRunSingleAction_Click(object sender, RoutedEventArgs e) { RunSingleParagraphAction(true); }
        /// <summary>
        /// Trims the typed instruction first, so input that is empty or only whitespace is ignored
        /// and nothing is sent.
        /// </summary>
        private void btnSendManualInstruction_Click(object sender, RoutedEventArgs e)
        {
            string instruction = manualInstructionTextBox.Text.Trim();
            if (string.IsNullOrEmpty(instruction))
            {
                return;
            }
            SendInstructionPrompt(HukumLocalizer.GetString("TaskPaneManualInstruction"), instruction);
        }
        /// <summary>
        /// Setting Text raises TextChanged, so this reset also runs TxtInput_TextChanged, which
        /// re-evaluates which result border to show.
        /// </summary>
        private void btnResetInput_Click(object sender, RoutedEventArgs e)
        {
            bnk.Text = HukumLocalizer.GetString("AppNone");
        }
        private void btnGenerateAlternatives_Click(object sender, RoutedEventArgs e) { GenerateAlternatives(); }
        /// <summary>
        /// Whitespace-only text counts as empty. Exactly one of the two borders ends up visible:
        /// the empty placeholder when there is no text, otherwise the result border.
        /// </summary>
        private void TxtInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool hasText = !string.IsNullOrEmpty(bnk.Text.Trim());
            paragraphEmptyResultBorder.Visibility = hasText ? Visibility.Collapsed : Visibility.Visible;
            paragraphResultBorder.Visibility = hasText ? Visibility.Visible : Visibility.Collapsed;
            // Input state is refreshed only when there is text; clearing the box only swaps the
            // borders.
            if (hasText)
            {
                UpdateInputState();
            }
        }
        private void btnApplyOption1_Click(object sender, RoutedEventArgs e) { ApplyOptionToWord(1); }
        private void btnApplyOption2_Click(object sender, RoutedEventArgs e) { ApplyOptionToWord(2); }
        private void btnApplyOption3_Click(object sender, RoutedEventArgs e) { ApplyOptionToWord(3); }
        private void btnRunMultiAction_Click(object sender, RoutedEventArgs e) { RunMultiParagraphAction(true); }
        /// <summary>
        /// Copies only when the text is non-empty; whitespace-only text is still copied, since
        /// there is no trim here.
        /// </summary>
        private void BtnCopyWBR_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(bnk.Text))
            {
                Clipboard.SetText(bnk.Text);
                rewriteStatusTextBlock.Text = HukumLocalizer.GetString("TaskPaneWbrResultCopied");
            }
        }
        private void btnSearchWBR_Click(object sender, RoutedEventArgs e) { SearchWBR(); }
        private void btnVerifyWBR_Click(object sender, RoutedEventArgs e) { VerifyWBR(); }
        private void btnApplyRedlineTrue_Click(object sender, RoutedEventArgs e) { ApplyRedlineProofreadingToWord(false); }
        private void btnApplyRedlineFalse_Click(object sender, RoutedEventArgs e) { ApplyRedlineProofreadingToWord(true); }
        /// <summary>
        /// Unlike the three fixed buttons above, which always pass 1, 2 or 3, this applies whatever
        /// option number selectedOptionNumber holds at click time.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e) { ApplyOptionToWord(selectedOptionNumber); }
        /// <summary>
        /// Only index 3 reveals the manual instruction panel; every other index, including -1 for
        /// no selection, hides it.
        /// </summary>
        private void CboAction_SelectionChanged(object sender, EventArgs e)
        {
            int idx = paragraphActionDropdown.SelectedIndex;
            manualInstructionPanel.Visibility = idx == 3 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Hover look for the outline picker: a blue border and a light fill, which MouseLeave
        /// undoes.
        /// </summary>
        private void BtnFormatAndSuggestWestern_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            outlinePickerBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(2, 132, 199));
            outlinePickerBorder.Background = new SolidColorBrush(Color.FromRgb(248, 250, 252));
        }

        /// <summary>
        /// The default look comes back only while the outline dropdown is closed, so the picker
        /// stays highlighted for as long as its dropdown is open, even after the pointer leaves.
        /// </summary>
        private void BtnFormatAndSuggestWestern_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (outlineDropdownBorder == null || outlineDropdownBorder.Visibility != Visibility.Visible)
            {
                outlinePickerBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225));
                outlinePickerBorder.Background = Brushes.White;
            }
        }

        /// <summary>
        /// Marking the event handled stops MouseDown from bubbling to ancestor handlers, so the
        /// click that opens the popup is not also treated as a click elsewhere.
        /// </summary>
        private void BtnFormatAndSuggestWestern_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LaunchWesternFormatPopup();
            e.Handled = true;
        }

        private void BtnWestCheck_Click(object sender, RoutedEventArgs e) { CheckWesternPhraseInParagraph(true); }
        private void BtnWestApply_Click(object sender, RoutedEventArgs e) { ApplyWesternPhrase(); }
        /// <summary>
        /// Passes the trimmed text, so leading or trailing spaces never change the popup state.
        /// </summary>
        private void TxtWestInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.UpdateWesternPopupState(agentInstructionTextBox.Text.Trim());
        }
        private void BtnWestFindSimilar_Click(object sender, RoutedEventArgs e) { FindSimilarWordsForWestern(); }
        private void BtnWestEnhance_Click(object sender, RoutedEventArgs e) { EnhanceSelectedWesternPhrase(); }
        private void BtnAutoReviewChapter_Click(object sender, RoutedEventArgs e) { AiAutoReviewBabLengkap(); }

        /// <summary>
        /// Closes the outline popup when a click lands outside it. The walk goes from the element
        /// actually clicked up through its visual parents; if it reaches the dropdown or the
        /// picker, the click counts as inside and the popup stays open.
        /// </summary>
        private void Border_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (outlineDropdownBorder != null && outlineDropdownBorder.Visibility == Visibility.Visible)
            {
                DependencyObject source = e.OriginalSource as DependencyObject;
                bool isClickInsidePopup = false;

                // The loop ends either on a match or when GetParent returns null at the root of
                // the visual tree.
                while (source != null)
                {
                    if (source == outlineDropdownBorder || source == outlinePickerBorder)
                    {
                        isClickInsidePopup = true;
                        break;
                    }
                    source = System.Windows.Media.VisualTreeHelper.GetParent(source);
                }

                if (!isClickInsidePopup)
                {
                    CloseWesternPopup();
                }
            }
        }

        private void BtnMarkStrikethroughWestern_Click(object sender, RoutedEventArgs e) { MarkSelectedTextRedStrikethrough(); }
        private void BtnStrikeAndRediksi_Click(object sender, RoutedEventArgs e) { StrikeAndSuggestImprovement(); }
        private void BtnClearLiveWestern_Click(object sender, RoutedEventArgs e) { ClearStrikethroughAndRestore(); }
        private void BtnToggleTrackWestern_Click(object sender, RoutedEventArgs e) { ToggleTrackChanges(); }

        /// <summary>
        /// An empty or whitespace-only note shows an information box and stops, so
        /// CompileRevisionMatrix only ever receives non-empty, trimmed text.
        /// </summary>
        private void BtnExportMatrix_Click(object sender, RoutedEventArgs e)
        {
            string input = revisionNoteTextBox.Text.Trim();
            if (string.IsNullOrEmpty(input))
            {
                System.Windows.Forms.MessageBox.Show(
                    HukumLocalizer.GetString("TaskPaneExportQtyPrompt"),
                    HukumLocalizer.GetString("AppTitle"),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            CompileRevisionMatrix(input);

            // The box is reset only after a compile attempt, so a rejected empty input leaves it
            // untouched.
            revisionNoteTextBox.Text = HukumLocalizer.GetString("AppNone");
        }

        private void BtnExportSummary_Click(object sender, RoutedEventArgs e)
        {
            ExportRevisionSummary();
        }

        private void BtnExportVerbatimZip_Click(object sender, RoutedEventArgs e)
        {
            ExportRevisionMatrix();
        }

        /// <summary>
        /// Static, so it uses only the shared add-in instance; the empty catch swallows any
        /// failure, including a missing instance, and the click then does nothing.
        /// </summary>
        private static void BtnCompareDocs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TaskPaneAddin.Instance.ShowDocumentCompareDialog();
            }
            catch { }
        }

        private static void BtnOpenRevisionFixer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TaskPaneAddin.Instance.ShowRevisionFixerDialog();
            }
            catch { }
        }

        private void BtnFormatAndSuggestLampiran_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LaunchLampiranFormatPopup();
            e.Handled = true;
        }

        /// <summary>
        /// Enter without the left Shift key sends the prompt; marking it handled stops the text box
        /// from also taking the keystroke. Enter with left Shift held falls through to the text
        /// box.
        /// </summary>
        private void TxtPrompt_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return && !System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift))
            {
                e.Handled = true;
                HandleSendPrompt();
            }
        }

        /// <summary>
        /// Sends on mouse down rather than on a click, and marks the event handled so it does not
        /// bubble further.
        /// </summary>
        private void BtnSend_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HandleSendPrompt();
            e.Handled = true;
        }

        /// <summary>
        /// Hover colour for the send button, a darker blue than the resting colour set in
        /// MouseLeave.
        /// </summary>
        private void BtnSend_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            chatSendButton.Background = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromRgb(3, 105, 161));
        }

        private void BtnSend_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            chatSendButton.Background = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromRgb(2, 132, 199));
        }

        /// <summary>
        /// Scrolls the conversation viewer to its end so the newest message is in view.
        /// </summary>
        private void ScrollChatToBottom()
        {
            conversationScrollViewer.ScrollToEnd();
        }

        /// <summary>
        /// Goes through the single-chat handler, so this button and the single new-chat button both
        /// end in ClearSingleChat.
        /// </summary>
        private void btnNewChat_Click(object sender, RoutedEventArgs e) => BtnNewSingleChat_Click(sender, e);
        private void btnHistory_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => ShowHistoryDialog();
        private void btnCopyResult_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(chatTabResultTextBox.Text))
            {
                System.Windows.Clipboard.SetText(chatTabResultTextBox.Text);
                chatTabStatusTextBlock.Text = HukumLocalizer.GetString("TaskPaneResultCopied");
            }
        }

        /// <summary>
        /// Returns the raw dropdown index, which is -1 when nothing is selected; callers must
        /// handle that value.
        /// </summary>
        private int GetSelectedToneIndex()
        {
            return paragraphToneDropdown.SelectedIndex;
        }

        /// <summary>
        /// Built once, when the class's statics are first initialized, from localized strings, so
        /// later changes to the localizer's strings do not refresh it. Keys compare ignoring case,
        /// and several keys share the same value. The initializer adds each pair with Add, so every
        /// localized key must resolve to a distinct string ignoring case; a duplicate would throw
        /// while the static fields are being set up.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, string> PintasDict
            = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
        {
            { HukumLocalizer.GetString("AppTradisionalismeTradisionalisme"), HukumLocalizer.GetString("AppTraditionalismeTraditionalisme") },
            { HukumLocalizer.GetString("AppNontradisionalimeNontradisionalime"), HukumLocalizer.GetString("AppNontraditionalimeNontraditionalime") },
            { HukumLocalizer.GetString("AppValiuntukValiduntuk"), HukumLocalizer.GetString("AppValidatedValidfor") },
            { HukumLocalizer.GetString("AppValidasiuntukValiduntuk"), HukumLocalizer.GetString("AppValidasiValidfor") },
            { HukumLocalizer.GetString("AppOnlinesecaraOnlinesecara"), HukumLocalizer.GetString("AppOnlinemetodeThrough") },
            { HukumLocalizer.GetString("AppGrupKegiatanselamaGrupselama"), HukumLocalizer.GetString("AppGroupActivitiesduringGroupduring") },
            { HukumLocalizer.GetString("AppReview2TerdiriReviewTerdiri"), HukumLocalizer.GetString("AppReview2ConsistsReviewConsists") },
            { HukumLocalizer.GetString("AppIstilahistilah"), HukumLocalizer.GetString("AppIstilahistilah") },
            { HukumLocalizer.GetString("AppTIKIT"), HukumLocalizer.GetString("AppTIKIT") },
            { HukumLocalizer.GetString("AppPentingpenting"), HukumLocalizer.GetString("AppPentingpenting") },
            { HukumLocalizer.GetString("AppPermenpermen"), HukumLocalizer.GetString("AppPermenpermen") },
            { HukumLocalizer.GetString("AppDimanadimana"), HukumLocalizer.GetString("AppWhatwhat") },
            { HukumLocalizer.GetString("AppTetapitetapi"), HukumLocalizer.GetString("AppTetapitetapi") },
            { HukumLocalizer.GetString("AppIniinikenapamengapaibaikburuk"), HukumLocalizer.GetString("AppIniinikenapamengapaibaikburuk") },
            { HukumLocalizer.GetString("AppTidaktidaklangsunglangsung"), HukumLocalizer.GetString("AppTidaktidaksemuanyaLangsunglangsung") },
            { HukumLocalizer.GetString("AppPintasKey16"), HukumLocalizer.GetString("AppPintasValue16") },
            { HukumLocalizer.GetString("AppPintasKey17"), HukumLocalizer.GetString("AppPintasValue17") },
            { HukumLocalizer.GetString("AppPintasKey18"), HukumLocalizer.GetString("AppPintasValue18") },
            { HukumLocalizer.GetString("AppPintasKey19"), HukumLocalizer.GetString("AppPintasValue19") },
            { HukumLocalizer.GetString("AppPintasKey20"), HukumLocalizer.GetString("AppPintasValue20") },
            { HukumLocalizer.GetString("AppPintasKey21"), HukumLocalizer.GetString("AppPintasValue21") },
            { HukumLocalizer.GetString("AppPintasKey22"), HukumLocalizer.GetString("AppPintasValue22") },
            { HukumLocalizer.GetString("AppPintasKey23"), HukumLocalizer.GetString("AppPintasValue23") },
            { HukumLocalizer.GetString("AppPintasKey24"), HukumLocalizer.GetString("AppPintasValue23") },
            { HukumLocalizer.GetString("AppPintasKey25"), HukumLocalizer.GetString("AppPintasValue25") },
            { HukumLocalizer.GetString("AppPintasKey26"), HukumLocalizer.GetString("AppPintasValue26") },
            { HukumLocalizer.GetString("AppPintasKey27"), HukumLocalizer.GetString("AppPintasValue27") },
            { HukumLocalizer.GetString("AppPintasKey28"), HukumLocalizer.GetString("AppPintasValue28") },
            { HukumLocalizer.GetString("AppPintasKey29"), HukumLocalizer.GetString("AppPintasValue29") },
            { HukumLocalizer.GetString("AppPintasKey30"), HukumLocalizer.GetString("AppPintasValue30") },
            { HukumLocalizer.GetString("AppPintasKey31"), HukumLocalizer.GetString("AppPintasValue31") },
            { HukumLocalizer.GetString("AppPintasKey32"), HukumLocalizer.GetString("AppPintasValue32") },
            { HukumLocalizer.GetString("AppPintasKey33"), HukumLocalizer.GetString("AppPintasValue33") },
            { HukumLocalizer.GetString("AppPintasKey34"), HukumLocalizer.GetString("AppPintasValue34") },
            { HukumLocalizer.GetString("AppPintasKey35"), HukumLocalizer.GetString("AppPintasValue35") },
            { HukumLocalizer.GetString("AppPintasKey36"), HukumLocalizer.GetString("AppPintasValue36") },
            { HukumLocalizer.GetString("AppPintasKey37"), HukumLocalizer.GetString("AppPintasValue37") },
            { HukumLocalizer.GetString("AppPintasKey38"), HukumLocalizer.GetString("AppPintasValue37") },
            { HukumLocalizer.GetString("AppPintasKey39"), HukumLocalizer.GetString("AppPintasValue37") },
            { HukumLocalizer.GetString("AppPintasKey40"), HukumLocalizer.GetString("AppPintasValue40") },
            { HukumLocalizer.GetString("AppPintasKey41"), HukumLocalizer.GetString("AppPintasValue41") },
            { HukumLocalizer.GetString("AppPintasKey42"), HukumLocalizer.GetString("AppPintasValue42") },
            { HukumLocalizer.GetString("AppPintasKey43"), HukumLocalizer.GetString("AppPintasValue43") },
            { HukumLocalizer.GetString("AppPintasKey44"), HukumLocalizer.GetString("AppPintasKey44") },
            { HukumLocalizer.GetString("AppPintasKey45"), HukumLocalizer.GetString("AppPintasKey44") },
            { HukumLocalizer.GetString("AppPintasKey46"), HukumLocalizer.GetString("AppPintasValue46") },
            { HukumLocalizer.GetString("AppPintasKey47"), HukumLocalizer.GetString("AppPintasValue47") },
            { HukumLocalizer.GetString("AppPintasKey48"), HukumLocalizer.GetString("AppPintasValue48") },
            { HukumLocalizer.GetString("AppPintasKey49"), HukumLocalizer.GetString("AppPintasValue49") },
            { HukumLocalizer.GetString("AppPintasKey50"), HukumLocalizer.GetString("AppPintasValue50") },
            { HukumLocalizer.GetString("AppPintasKey51"), HukumLocalizer.GetString("AppPintasValue51") },
            { HukumLocalizer.GetString("AppPintasKey52"), HukumLocalizer.GetString("AppPintasValue52") },
            { HukumLocalizer.GetString("AppPintasKey53"), HukumLocalizer.GetString("AppPintasValue53") },
            { HukumLocalizer.GetString("AppPintasKey54"), HukumLocalizer.GetString("AppPintasValue54") },
            { HukumLocalizer.GetString("AppPintasKey55"), HukumLocalizer.GetString("AppPintasValue55") },
            { HukumLocalizer.GetString("AppPintasKey56"), HukumLocalizer.GetString("AppPintasValue56") },
            { HukumLocalizer.GetString("AppPintasKey57"), HukumLocalizer.GetString("AppPintasValue57") },
            { HukumLocalizer.GetString("AppPintasKey58"), HukumLocalizer.GetString("AppPintasValue58") },
            { HukumLocalizer.GetString("AppPintasKey59"), HukumLocalizer.GetString("AppPintasValue59") },
            { HukumLocalizer.GetString("AppPintasKey60"), HukumLocalizer.GetString("AppPintasValue60") },
            { HukumLocalizer.GetString("AppPintasKey61"), HukumLocalizer.GetString("AppPintasValue61") },
            { HukumLocalizer.GetString("AppPintasKey62"), HukumLocalizer.GetString("AppPintasValue62") },
            { HukumLocalizer.GetString("AppPintasKey63"), HukumLocalizer.GetString("AppPintasValue63") },
            { HukumLocalizer.GetString("AppPintasKey64"), HukumLocalizer.GetString("AppPintasValue64") },
            { HukumLocalizer.GetString("AppPintasKey65"), HukumLocalizer.GetString("AppPintasValue65") },
            { HukumLocalizer.GetString("AppPintasKey66"), HukumLocalizer.GetString("AppPintasValue66") },
            { HukumLocalizer.GetString("AppPintasKey67"), HukumLocalizer.GetString("AppPintasValue67") },
            { HukumLocalizer.GetString("AppPintasKey68"), HukumLocalizer.GetString("AppPintasValue68") },
            { HukumLocalizer.GetString("AppPintasKey69"), HukumLocalizer.GetString("AppPintasValue69") },
            { HukumLocalizer.GetString("AppPintasKey70"), HukumLocalizer.GetString("AppPintasKey70") },
            { HukumLocalizer.GetString("AppPintasKey71"), HukumLocalizer.GetString("AppPintasKey70") },
            { HukumLocalizer.GetString("AppPintasKey72"), HukumLocalizer.GetString("AppPintasValue72") },
            { HukumLocalizer.GetString("AppPintasKey73"), HukumLocalizer.GetString("AppPintasValue73") },
            { HukumLocalizer.GetString("AppPintasKey74"), HukumLocalizer.GetString("AppPintasValue74") },
            { HukumLocalizer.GetString("AppPintasKey75"), HukumLocalizer.GetString("AppPintasValue75") },
            { HukumLocalizer.GetString("AppPintasKey76"), HukumLocalizer.GetString("AppPintasValue76") },
            { HukumLocalizer.GetString("AppPintasKey77"), HukumLocalizer.GetString("AppPintasValue77") },
            { HukumLocalizer.GetString("AppPintasKey78"), HukumLocalizer.GetString("AppPintasValue78") },
            { HukumLocalizer.GetString("AppPintasKey79"), HukumLocalizer.GetString("AppPintasValue79") },
            { HukumLocalizer.GetString("AppPintasKey80"), HukumLocalizer.GetString("AppPintasValue80") },
            { HukumLocalizer.GetString("AppPintasKey81"), HukumLocalizer.GetString("AppPintasValue81") },
            { HukumLocalizer.GetString("AppPintasKey82"), HukumLocalizer.GetString("AppPintasValue82") },
            { HukumLocalizer.GetString("AppPintasKey83"), HukumLocalizer.GetString("AppPintasValue83") },
            { HukumLocalizer.GetString("AppPintasKey84"), HukumLocalizer.GetString("AppPintasValue84") },
            { HukumLocalizer.GetString("AppPintasKey85"), HukumLocalizer.GetString("AppPintasValue85") },
            { HukumLocalizer.GetString("AppPintasKey86"), HukumLocalizer.GetString("AppPintasValue86") }
        };
        /// <summary>
        /// Null until filled; being static, one filled list serves every sidebar instance.
        /// </summary>
        private static List<WsdPolyWord> cachedPolywords = null;
        /// <summary>
        /// Maps a string key to an array of strings; null until built, and shared across instances
        /// like the list above.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string[]> polywordsCache = null;
        /// <summary>
        /// One named sense with its clue words and synonyms, held as plain string arrays that may
        /// be null if never set.
        /// </summary>
        public class WsdSenseDef
        {
            public string Name { get; set; }
            public string[] Clues { get; set; }
            public string[] Synonyms { get; set; }
        }
        /// <summary>
        /// A word with its list of senses; the constructor starts the list empty, so callers can
        /// add senses without checking for null.
        /// </summary>
        public class WsdPolyWord
        {
            public string Word { get; set; }
            public List<WsdSenseDef> Senses { get; set; }
            public WsdPolyWord(string word)
            {
                Word = word;
                Senses = new List<WsdSenseDef>();
            }
        }

        // ── License check against the key stored in the registry ──
        private async Task VerifyLicenseISH()
        {
            // The whole check sits in a try with an empty catch, so any failure ends the method
            // quietly and the returned task never faults.
            try
            {
                // Config sync runs and is awaited before the stored key is read, so both later
                // branches run after it.
                await PintasLicenseManager.SyncAiConfigOnlineAsync();
                string storedKey = null;
                // The registry read has its own empty catch, so a failure to open or read the key
                // counts as no stored key and flow moves on to the fallback branches.
                try {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(HukumLocalizer.GetString("AppRegistryProductKey")))
                    {
                        // The cast with as yields null for a value stored with a non-string type,
                        // which is then handled the same as a missing value.
                        if (key != null) storedKey = key.GetValue(HukumLocalizer.GetString("AppLicenseValueName")) as string;
                    }
                } catch { }
                // Three paths: a stored key goes to online activation; with no stored key but a
                // current license that has a key, a heartbeat is checked; with neither, the login
                // screen is shown if needed.
                if (!string.IsNullOrEmpty(storedKey))
                {
                    var res = await PintasLicenseManager.ActivateOnlineAsync(storedKey);
                    // A false first tuple item means the check failed, and the second item is
                    // passed on to the lock screen.
                    if (!res.Item1)
                    {
                        // BeginInvoke queues the lock on the control's dispatcher, so it runs on
                        // the UI thread whichever thread the await resumed on, and after the
                        // current work rather than inline.
                        Dispatcher.BeginInvoke(new Action(() => LockSidebarAndShowLogin(res.Item2)));
                    }
                }
                else if (PintasLicenseManager.Current != null && !string.IsNullOrEmpty(PintasLicenseManager.Current.LicenseKey))
                {
                    // The heartbeat path runs only when no registry key was found, so a stored key
                    // always takes priority over the in-memory license.
                    var res = await PintasLicenseManager.VerifyHeartbeatAsync();
                    if (!res.Item1)
                    {
                        Dispatcher.BeginInvoke(new Action(() => LockSidebarAndShowLogin(res.Item2)));
                    }
                }
                else
                {
                    // Neither a stored key nor a current license key is present, so the decision
                    // whether to show the login screen is left to ShowLoginScreenIfNeeded on the
                    // UI thread.
                    Dispatcher.BeginInvoke(new Action(ShowLoginScreenIfNeeded));
                }
            }
            catch { }
        }
    }
}
