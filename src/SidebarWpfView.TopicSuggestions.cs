/*
 * Builds the sidebar's AI prompts and the small handler objects that its cards, tabs, chips and
 * buttons bind to. The two generators read the current dropdown and text box values and format
 * them into a prompt. They run CallAiApi on a worker thread, then show the result or error text
 * and the elapsed time in the chat tab. The other nested classes each carry the fields one handler
 * needs, such as a Word comment, a result text, a target Border or a captured Word selection, so
 * that a UI event can call back into the owning SidebarWpfView. Insert and replace actions go
 * through RunWithUndo, and each successful action then restyles its button through
 * UpdateBtnVisualState.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics;
using System.Windows.Input;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Async void is used because this runs from UI events with no caller to await it, so every
        /// exception must be caught inside. Each dropdown that is missing or has no selection falls
        /// back to a fixed azm.ben value, so the prompt always gets all four arguments.
        /// </summary>
        private async void GenerateTopicSuggestions()
        {
            string field = (subjectCategoryDropdown != null) && (subjectCategoryDropdown.SelectedItem != null) ? subjectCategoryDropdown.SelectedItem.ToString() : azm.ben.apB();
            string level = (analysisLengthDropdown != null) && (analysisLengthDropdown.SelectedItem != null) ? analysisLengthDropdown.SelectedItem.ToString() : azm.ben.apb();
            string method = (languageStyleDropdown != null) && (languageStyleDropdown.SelectedItem != null) ? languageStyleDropdown.SelectedItem.ToString() : azm.ben.apC();
            string interest = thesisTopicTextBox != null ? thesisTopicTextBox.Text.Trim() : azm.ben.aK();
            // The status, progress bar and result box are set before the await so the user sees
            // the busy state while the request runs.
            chatTabStatusTextBlock.Text = azm.ben.apc();
            chatTabProgressBar.Visibility = Visibility.Visible;
            chatTabProgressBar.IsIndeterminate = true;
            chatTabResultTextBox.Text = azm.ben.apD();
            // The stopwatch starts before the prompt is built and stops as soon as the call
            // returns or throws, so the reported time covers mostly the API call.
            Stopwatch stopwatch = Stopwatch.StartNew();
            // The arguments go in the order field, method, level, interest, which is not the order
            // the values were read. The format string's placeholders {0} to {3} must match this
            // order. An empty interest is replaced by a fixed text rather than left blank.
            string prompt = string.Format(azm.ben.apd(), new object[] {
                field,
                method,
                level,
                string.IsNullOrEmpty(interest) ? azm.ben.apE() : interest
            });
            string systemPrompt = azm.ben.ape();

            try
            {
                // Task.Run keeps the blocking CallAiApi call off the WPF dispatcher thread. The
                // code after the await resumes on the UI thread, which makes it valid to touch the
                // controls there.
                string result = await Task.Run(() => CallAiApi(prompt, systemPrompt, 90000, null));
                stopwatch.Stop();

                // A null or whitespace-only reply counts as "no result" and gets its own message
                // instead of an empty result box.
                if (string.IsNullOrWhiteSpace(result))
                {
                    chatTabResultTextBox.Text = azm.ben.apF();
                    chatTabStatusTextBlock.Text = azm.ben.apf();
                }
                else
                {
                    chatTabResultTextBox.Text = result.Trim();
                    // Elapsed seconds are passed as a double. For example, a 12.34 s call fills
                    // the format string's placeholder with 12.34, rounded as that placeholder
                    // specifies.
                    chatTabStatusTextBlock.Text = string.Format(azm.ben.apG(), stopwatch.Elapsed.TotalSeconds);
                }
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                // The exception message is appended to a fixed prefix, so the user sees the raw
                // error text from CallAiApi or the task.
                chatTabResultTextBox.Text = azm.ben.aLZ() + ex.Message;
                chatTabStatusTextBlock.Text = azm.ben.apg();
            }
            finally
            {
                // Runs on success, empty reply and failure alike, so the indeterminate bar never
                // keeps spinning after the request ends.
                chatTabProgressBar.Visibility = Visibility.Collapsed;
                chatTabProgressBar.IsIndeterminate = false;
            }
        }

        /// <summary>
        /// Same flow as GenerateTopicSuggestions, but the prompt is driven by the
        /// special-instructions box, and the length dropdown is not used.
        /// </summary>
        private async void GenerateFromInput()
        {
            string input = specialInstructionsTextBox != null ? specialInstructionsTextBox.Text.Trim() : azm.ben.aK();
            // With no instructions, an information box is shown and the method returns before any
            // busy state is set. The progress bar and result box are left untouched.
            if (string.IsNullOrEmpty(input))
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.apH(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            // The field fallback here is a different azm.ben value than the one
            // GenerateTopicSuggestions uses when nothing is selected.
            string field = (subjectCategoryDropdown != null) && (subjectCategoryDropdown.SelectedItem != null) ? subjectCategoryDropdown.SelectedItem.ToString() : azm.ben.KX();
            string method = (languageStyleDropdown != null) && (languageStyleDropdown.SelectedItem != null) ? languageStyleDropdown.SelectedItem.ToString() : azm.ben.apC();
            chatTabStatusTextBlock.Text = azm.ben.aph();
            chatTabProgressBar.Visibility = Visibility.Visible;
            chatTabProgressBar.IsIndeterminate = true;
            chatTabResultTextBox.Text = azm.ben.apI();
            Stopwatch stopwatch = Stopwatch.StartNew();
            // Three placeholders are filled in the order input, field, method.
            string prompt = string.Format(azm.ben.api(), input, field, method);
            string systemPrompt = azm.ben.apJ();

            try
            {
                string result = await Task.Run(() => CallAiApi(prompt, systemPrompt, 90000, null));
                stopwatch.Stop();

                if (string.IsNullOrWhiteSpace(result))
                {
                    chatTabResultTextBox.Text = azm.ben.apj();
                    chatTabStatusTextBlock.Text = azm.ben.apK();
                }
                else
                {
                    chatTabResultTextBox.Text = result.Trim();
                    chatTabStatusTextBlock.Text = string.Format(azm.ben.apk(), stopwatch.Elapsed.TotalSeconds);
                }
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                chatTabResultTextBox.Text = azm.ben.aLZ() + ex.Message;
                chatTabStatusTextBlock.Text = azm.ben.apg();
            }
            finally
            {
                chatTabProgressBar.Visibility = Visibility.Collapsed;
                chatTabProgressBar.IsIndeterminate = false;
            }
        }

        private sealed partial class CommentCardActions
        {
            /// <summary>
            /// Only a Yes answer deletes. After the delete, the comment list is rebuilt so the
            /// removed card disappears. If Delete throws, the list is not refreshed and the error
            /// is shown as a warning.
            /// </summary>
            public void DeleteComment(object sender, RoutedEventArgs e)
            {
                System.Windows.Forms.DialogResult result;
                result = System.Windows.Forms.MessageBox.Show(azm.ben.aPp(), azm.ben.aPQ(), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        Comment.Delete();
                        View.RefreshListKomentar();
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(azm.ben.aPq() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }

            /// <summary>
            /// Done is set to the opposite of the IsResolved snapshot stored when the card was
            /// built, not of the live Comment.Done value. The refresh then rebuilds the cards, so
            /// each new card carries the updated state.
            /// </summary>
            public void ToggleResolved(object sender, RoutedEventArgs e)
            {
                try
                {
                    Comment.Done = !IsResolved;
                    View.RefreshListKomentar();
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.aPR() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            /// <summary>
            /// The using block disposes the dialog whether or not OK is pressed. The dialog opens
            /// prefilled with DefaultReplyText.
            /// </summary>
            public void ReplyAndResolve(object sender, RoutedEventArgs e)
            {
                using (DialogInputTeks dialog = new DialogInputTeks(azm.ben.aPr(), azm.ben.aPS(), azm.ben.aPs(), azm.ben.aPT(), DefaultReplyText))
                {
                    // A reply is added only when the dialog returns OK and the input is not empty.
                    // Cancelling does nothing.
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.InputValue))
                    {
                        try
                        {
                            // The text is boxed into an object because the Word interop
                            // Replies.Add takes its text by ref object.
                            object replyText = dialog.InputValue.Trim();
                            Comment.Replies.Add(Comment.Scope, ref replyText);
                            // Marking the comment done has its own empty catch, so a failure here
                            // does not undo the reply, skip the refresh or show an error. The
                            // reply stays and the card simply remains unresolved.
                            try
                            {
                                Comment.Done = true;
                            }
                            catch
                            {
                            }
                            View.RefreshListKomentar();
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(azm.ben.aPt() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles TextChanged for the chat input. It shows the placeholder TextBlock only while
        /// the input is empty.
        /// </summary>
        private sealed class ChatInputPlaceholder
        {
            public TextBlock Placeholder;
            public SidebarWpfView View;
            public ChatInputPlaceholder()
            {
            }

            public void UpdatePlaceholder(object sender, TextChangedEventArgs e)
            {
                Placeholder.Visibility = string.IsNullOrEmpty(View.chatInputTextBox.Text) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Binds one response-mode tab to its mode number. A click passes Mode to SetResponseMode.
        /// </summary>
        private sealed class ResponseModeTab
        {
            public SidebarWpfView View;
            public int Mode;
            public ResponseModeTab()
            {
            }

            public void SelectMode(object sender, MouseButtonEventArgs e)
            {
                View.SetResponseMode(Mode);
                // Marking the event handled stops the mouse-down from bubbling to the tab's parent
                // elements.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Binds one suggestion chip to its prompt text and to the chip Border it restyles on
        /// hover.
        /// </summary>
        private sealed class PromptChip
        {
            public Border Chip;
            public SidebarWpfView View;
            public string PromptText;
            public PromptChip()
            {
            }

            /// <summary>
            /// Each call creates new brushes. Enter applies one background and border pair and
            /// ResetChipStyle restores the other, so the two handlers must stay paired.
            /// </summary>
            public void HighlightChipStyle(object sender, System.Windows.Input.MouseEventArgs e)
            {
                Chip.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(224, 231, 255));
                Chip.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(165, 180, 252));
            }

            public void ResetChipStyle(object sender, System.Windows.Input.MouseEventArgs e)
            {
                Chip.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(241, 245, 249));
                Chip.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240));
            }

            /// <summary>
            /// Copies the chip's prompt into the chat input, focuses it and selects all of it, so
            /// typing immediately replaces the prompt. The prompt is not sent.
            /// </summary>
            public void UsePrompt(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                if (View.chatInputTextBox != null)
                {
                    View.chatInputTextBox.Text = PromptText;
                    View.chatInputTextBox.Focus();
                    View.chatInputTextBox.SelectAll();
                }
                // Set even when the chat input is null, so the click never reaches parent
                // handlers.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared state for a button action: the owning view and the callback to run.
        /// </summary>
        private sealed class ButtonActionScope
        {
            public SidebarWpfView View;
            public Action Callback;
            public ButtonActionScope()
            {
            }
        }

        private sealed class ButtonActionRunner
        {
            public ButtonActionScope Scope;
            public Border ButtonBorder;
            public ButtonActionRunner()
            {
            }

            /// <summary>
            /// The button is switched to its done state only if Callback returns normally. If it
            /// throws, the update is skipped and a warning box shows the message.
            /// </summary>
            public void RunAndMarkDone()
            {
                try
                {
                    Scope.Callback();
                    Scope.View.UpdateBtnVisualState(ButtonBorder, azm.ben.aPU());
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.aPu() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Treats the Border's cursor as the enabled flag: a Hand cursor means the button is
        /// active, and any other cursor means it is inactive.
        /// </summary>
        private sealed class HoverActionButton
        {
            public Border ButtonBorder;
            public Action ClickAction;
            public HoverActionButton()
            {
            }

            /// <summary>
            /// Dims to 0.88 opacity on hover only for active buttons. ResetOpacity restores 1.0
            /// unconditionally, so leaving an inactive button is harmless.
            /// </summary>
            public void DimOpacity(object sender, System.Windows.Input.MouseEventArgs e)
            {
                if (ButtonBorder.Cursor == System.Windows.Input.Cursors.Hand)
                {
                    ButtonBorder.Opacity = 0.88;
                }
            }

            public void ResetOpacity(object sender, System.Windows.Input.MouseEventArgs e)
            {
                ButtonBorder.Opacity = 1.0;
            }

            public void RunClickAction(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                // An inactive button returns before setting Handled, so the click still bubbles to
                // parent elements.
                if (ButtonBorder.Cursor != System.Windows.Input.Cursors.Hand)
                {
                    return;
                }
                e.Handled = true;

                if (ClickAction != null)
                {
                    ClickAction();
                }
            }
        }

        /// <summary>
        /// Holds the result text and owning view shared by the insert, copy and replace handlers
        /// for one result card.
        /// </summary>
        private sealed class ResultScope
        {
            public SidebarWpfView View;
            public string Text;
            public ResultScope()
            {
            }
        }

        private sealed class ResultInsertCopyScope
        {
            public ResultScope Result;
            public Border InsertButton;
            public Border CopyButton;
            public ResultInsertCopyScope()
            {
            }

            /// <summary>
            /// Runs the insertion through RunWithUndo under a fixed label. The button turns to its
            /// done state only if that call does not throw.
            /// </summary>
            public void InsertWithUndo()
            {
                try
                {
                    Result.View.RunWithUndo(azm.ben.aPV(), new Action(this.InsertAtSelection));
                    Result.View.UpdateBtnVisualState(InsertButton, azm.ben.aPv());
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.aPW() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            /// <summary>
            /// Every exception is swallowed, for example when the clipboard is held by another
            /// process, and the copy button then keeps its old state without any message.
            /// </summary>
            public void CopyToClipboard()
            {
                try
                {
                    System.Windows.Clipboard.SetText(Result.Text);
                    Result.View.UpdateBtnVisualState(CopyButton, azm.ben.aPw());
                }
                catch
                {
                }
            }

            /// <summary>
            /// Reads the Word application when the action runs, not when the card is built, so it
            /// inserts at wherever the cursor is at click time. If there is no application or
            /// selection, nothing happens.
            /// </summary>
            public void InsertAtSelection()
            {
                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                if ((wordApp != null) && (wordApp.Selection != null))
                {
                    // Passes false as the last argument. The replace variant passes true, and this
                    // flag is the only difference between the two paths.
                    Result.View.FormatAndInsertToBab(wordApp.Selection, Result.Text, false);
                }
            }
        }

        private sealed class ResultReplaceScope
        {
            public ResultInsertCopyScope InsertCopyScope;
            public ResultScope Result;
            public Border ReplaceButton;
            public ResultReplaceScope()
            {
            }

            /// <summary>
            /// Same flow as InsertWithUndo, with its own undo label and button, calling
            /// ReplaceSelection.
            /// </summary>
            public void ReplaceWithUndo()
            {
                try
                {
                    Result.View.RunWithUndo(azm.ben.aPX(), new Action(this.ReplaceSelection));
                    Result.View.UpdateBtnVisualState(ReplaceButton, azm.ben.aPx());
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.aPY() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            /// <summary>
            /// Uses the live selection at click time. Passing true selects FormatAndInsertToBab's
            /// replace behaviour.
            /// </summary>
            public void ReplaceSelection()
            {
                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                if ((wordApp != null) && (wordApp.Selection != null))
                {
                    Result.View.FormatAndInsertToBab(wordApp.Selection, Result.Text, true);
                }
            }
        }

        /// <summary>
        /// Result state for cards with a fallback. Only CopyToClipboard uses FallbackText.
        /// </summary>
        private sealed class ResultWithFallbackScope
        {
            public Border CopyButton;
            public SidebarWpfView View;
            public string FallbackText;
            public string Text;
            public ResultWithFallbackScope()
            {
            }

            public void CopyToClipboard()
            {
                try
                {
                    // Copies Text, or FallbackText when Text is null or empty. Exceptions are
                    // swallowed, as in the other copy handler.
                    System.Windows.Clipboard.SetText(!string.IsNullOrEmpty(Text) ? Text : FallbackText);
                    View.UpdateBtnVisualState(CopyButton, azm.ben.aPw());
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Insert handler for a fallback result card.
        /// </summary>
        private sealed class ResultWithFallbackInsertScope
        {
            public ResultWithFallbackScope Result;
            public Border InsertButton;
            public ResultWithFallbackInsertScope()
            {
            }

            public void InsertWithUndo()
            {
                try
                {
                    Result.View.RunWithUndo(azm.ben.aPy(), new Action(this.InsertAtSelection));
                    Result.View.UpdateBtnVisualState(InsertButton, azm.ben.aPZ());
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.aPz() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            public void InsertAtSelection()
            {
                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                if ((wordApp != null) && (wordApp.Selection != null))
                {
                    // Inserts Result.Text, not the fallback, so an empty Text inserts empty
                    // content even though copying would use FallbackText.
                    Result.View.FormatAndInsertToBab(wordApp.Selection, Result.Text, false);
                }
            }
        }

        private sealed class ResultWithFallbackReplaceScope
        {
            public ResultWithFallbackInsertScope InsertScope;
            public ResultWithFallbackScope Result;
            public Border ReplaceButton;
            public ResultWithFallbackReplaceScope()
            {
            }

            public void ReplaceWithUndo()
            {
                try
                {
                    Result.View.RunWithUndo(azm.ben.apA(), new Action(this.ReplaceSelection));
                    // Reuses the same button-state value that ResultReplaceScope sets after a
                    // replace.
                    Result.View.UpdateBtnVisualState(ReplaceButton, azm.ben.aPx());
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.apa() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            public void ReplaceSelection()
            {
                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                if ((wordApp != null) && (wordApp.Selection != null))
                {
                    // Same replace call as ResultReplaceScope.ReplaceSelection, using this card's
                    // Text.
                    Result.View.FormatAndInsertToBab(wordApp.Selection, Result.Text, true);
                }
            }
        }

        /// <summary>
        /// Switches between the assistant-menu panel and the ask-AI panel.
        /// </summary>
        private sealed class ChatTabSwitcher
        {
            public TextBlock AssistantTabText;
            public TextBlock AskAiTabText;
            public SidebarWpfView View;
            public ChatTabSwitcher()
            {
            }

            /// <summary>
            /// chatTabIndex 0 marks the assistant tab. Each method sets the style of both tab
            /// buttons and both labels, so a change to one tab's look must be mirrored in the other
            /// method.
            /// </summary>
            public void SelectAssistantTab(object sender, MouseButtonEventArgs e)
            {
                View.chatTabIndex = 0;
                View.assistantMenuPanel.Visibility = Visibility.Visible;
                View.askAiPanel.Visibility = Visibility.Collapsed;
                View.assistantMenuTabButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(238, 242, 255));
                View.assistantMenuTabButton.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(99, 102, 241));
                View.assistantMenuTabButton.BorderThickness = new Thickness(1.5);
                AssistantTabText.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(67, 56, 202));
                AssistantTabText.FontWeight = FontWeights.SemiBold;
                View.askAiTabButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252));
                View.askAiTabButton.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240));
                View.askAiTabButton.BorderThickness = new Thickness(1);
                AskAiTabText.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139));
                AskAiTabText.FontWeight = FontWeights.Medium;
            }

            public void SelectAskAiTab(object sender, MouseButtonEventArgs e)
            {
                // chatTabIndex 1 marks the ask-AI tab. Only this tab's panel is visible, and the
                // assistant tab goes back to the neutral style.
                View.chatTabIndex = 1;
                View.assistantMenuPanel.Visibility = Visibility.Collapsed;
                View.askAiPanel.Visibility = Visibility.Visible;
                View.askAiTabButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(240, 249, 255));
                View.askAiTabButton.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(2, 132, 199));
                View.askAiTabButton.BorderThickness = new Thickness(1.5);
                AskAiTabText.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(3, 105, 161));
                AskAiTabText.FontWeight = FontWeights.SemiBold;
                View.assistantMenuTabButton.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252));
                View.assistantMenuTabButton.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240));
                View.assistantMenuTabButton.BorderThickness = new Thickness(1);
                AssistantTabText.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139));
                AssistantTabText.FontWeight = FontWeights.Medium;
            }
        }

        /// <summary>
        /// Forwards a fixed command string to RunChatCommand. ChatPromptSender does the same with
        /// its own Command.
        /// </summary>
        private sealed class ChatCommandSender
        {
            public SidebarWpfView View;
            public string Command;
            public ChatCommandSender()
            {
            }

            public void Send()
            {
                View.RunChatCommand(Command);
            }
        }

        private sealed class ChatPromptSender
        {
            public string Command;
            public SidebarWpfView View;
            public ChatPromptSender()
            {
            }

            public void Send()
            {
                View.RunChatCommand(Command);
            }
        }

        /// <summary>
        /// Captures the Word application, document, selection and text for one chat command, so the
        /// action methods can run later, for example as an undoable step, against those objects.
        /// </summary>
        private sealed class CommandContext
        {
            public string CommandMessage;
            public Microsoft.Office.Interop.Word.Application Application;
            public Word.Document Document;
            public Word.Selection Selection;
            public string Text;
            public bool UseSelection;
            public SidebarWpfView View;
            public CommandContext()
            {
            }

            /// <summary>
            /// Replaces the captured selection with Text, with academic formatting applied by
            /// FormatAcademicInsert.
            /// </summary>
            public void ReplaceSelectionWithText()
            {
                View.FormatAcademicInsert(Selection, Text, true);
            }

            public void InsertPageBreak()
            {
                // InsertBreak takes its break type as a ref object, so the enum value is boxed
                // first.
                object breakType = Word.WdBreakType.wdPageBreak;
                Selection.InsertBreak(ref breakType);
            }

            public void InsertNextPageSectionBreak()
            {
                object breakType = Word.WdBreakType.wdSectionBreakNextPage;
                Selection.InsertBreak(ref breakType);
            }

            public void ClearHighlightAndFontColor()
            {
                // With non-whitespace text selected, only the selection is cleared. Otherwise the
                // whole document's highlight is removed and its font colour set to black.
                if ((Selection != null) && !string.IsNullOrEmpty(Selection.Text) && (Selection.Text.Trim().Length > 0))
                {
                    Selection.Range.HighlightColorIndex = Word.WdColorIndex.wdNoHighlight;
                    Selection.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                }
                else
                {
                    Document.Content.HighlightColorIndex = Word.WdColorIndex.wdNoHighlight;
                    Document.Content.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                }
            }

            public void ClearSelectionFormatting()
            {
                // Does nothing unless the selection holds some non-whitespace text.
                if ((Selection != null) && !string.IsNullOrEmpty(Selection.Text) && (Selection.Text.Trim().Length > 0))
                {
                    Selection.ClearFormatting();
                }
            }

            public void RemoveAllComments()
            {
                // Deletes from the last index down to 1 because Word collections are 1-based and
                // each delete renumbers the later comments. With 3 comments it deletes 3, then 2,
                // then 1. Going forward would skip comments.
                for (int index = Document.Comments.Count; index >= 1; index--)
                {
                    Document.Comments[index].Delete();
                }
            }

            public void InsertComparisonTable()
            {
                // Missing.Value leaves these optional COM parameters at Word's defaults.
                object defaultTableBehavior = Missing.Value;
                object autoFitBehavior = Missing.Value;
                Word.Range range = Selection.Range;
                Word.Tables tables = Document.Tables;
                // Adds a 5-row, 3-column table at the selection. Row 1 holds three headers, column
                // 1 of rows 2 to 5 holds labels, and the remaining cells stay empty.
                Word.Table table = tables.Add(range, 5, 3, ref defaultTableBehavior, ref autoFitBehavior);
                // Word expects 1 here rather than a bool, which turns the borders on.
                table.Borders.Enable = 1;
                // Sizes the table to the page width.
                table.AutoFitBehavior(Word.WdAutoFitBehavior.wdAutoFitWindow);
                table.Rows[1].Range.Font.Bold = 1;
                table.Rows[1].Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                table.Cell(1, 1).Range.Text = azm.ben.aiO();
                table.Cell(1, 2).Range.Text = azm.ben.apL();
                table.Cell(1, 3).Range.Text = azm.ben.apl();
                table.Cell(2, 1).Range.Text = azm.ben.apM();
                table.Cell(3, 1).Range.Text = azm.ben.apm();
                table.Cell(4, 1).Range.Text = azm.ben.apN();
                table.Cell(5, 1).Range.Text = azm.ben.apn();
            }

            /// <summary>
            /// Sets bold to on rather than toggling it, so running it twice leaves the text bold.
            /// </summary>
            public void ApplyBold()
            {
                Selection.Font.Bold = 1;
            }

            public void ApplyItalic()
            {
                Selection.Font.Italic = 1;
            }

            public void ApplyUnderline()
            {
                Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
            }

            public void ApplyYellowHighlight()
            {
                Selection.Range.HighlightColorIndex = Word.WdColorIndex.wdYellow;
            }

            public void InsertReferenceEntryTemplate()
            {
                var range = Selection.Range;
                // Adds a paragraph after the selection and collapses the range to its end, so the
                // template text goes after the existing content instead of overwriting it.
                range.InsertParagraphAfter();
                object direction = Word.WdCollapseDirection.wdCollapseEnd;
                range.Collapse(ref direction);
                range.Text = azm.ben.apO();
                // Sets a hanging indent: 1.27 cm (about 36 points) on the left, with the first
                // line pulled back by the same amount to the margin, so only wrapped lines are
                // indented.
                range.ParagraphFormat.LeftIndent = Application.CentimetersToPoints(1.27f);
                range.ParagraphFormat.FirstLineIndent = Application.CentimetersToPoints(-1.27f);
            }

            /// <summary>
            /// Sets both red colour and strikethrough on the selection.
            /// </summary>
            public void ApplyRedStrikethrough()
            {
                Selection.Font.ColorIndex = Word.WdColorIndex.wdRed;
                Selection.Font.StrikeThrough = 1;
            }
        }

        /// <summary>
        /// Pairs a command context with the text for a structured insert.
        /// </summary>
        private sealed class StructuredInsertState
        {
            public CommandContext Context;
            public string Text;
            public StructuredInsertState()
            {
            }

            public void Apply()
            {
                // In selection mode, the selected text is replaced in place. Otherwise the whole
                // document content is deleted first and the text is inserted into the emptied
                // document, so this step cannot be partial.
                if (Context.UseSelection)
                {
                    Context.View.FormatStructuredInsert(Context.Selection, Text, true);
                    return;
                }
                // Missing.Value for unit and count makes Delete remove the whole content range.
                object unit = Missing.Value;
                object count = Missing.Value;
                Context.Document.Content.Delete(ref unit, ref count);
                Context.View.FormatStructuredInsert(Context.Selection, Text, false);
            }
        }

        private sealed partial class EmptyParagraphRemovalState
        {
            /// <summary>
            /// Shares a command context with a running count that starts at zero.
            /// </summary>
            public CommandContext Context;
            public int RemovedCount;
            public EmptyParagraphRemovalState()
            {
            }
        }

        private sealed partial class CommentCardActions
        {
            /// <summary>
            /// A snapshot of the comment's resolved state taken when the card was built.
            /// ToggleResolved inverts this snapshot rather than reading Comment.Done.
            /// </summary>
            public bool IsResolved;
            public string DefaultReplyText;
            public SidebarWpfView View;
            public Word.Comment Comment;
        }
    }
}
