/*
 * Five async handlers build a prompt from document context, an instruction and, when there is a
 * selection, the selected text. They send it through QueryAi on a background thread and report the
 * outcome in one status element. Each handler calls ShowStatus before its try block and hands the
 * returned Border to RenderResult or RenderExplainedResult, so a reply, an empty reply and a
 * caught exception all land in the same element. The rewrite, extraction, extract-clean and
 * command handlers can write the reply into Word through RunWordAction, using the selection read
 * from TaskPaneAddin.WordApp at that moment; the question handler only displays its answer. All of
 * them pass the shared chatHistory field to QueryAi.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Sends a rewrite request and, when applyToDocument is true, replaces text through
        /// ReplaceInWord. A failure while applying is caught on its own, so the revised text is
        /// still shown together with the error message instead of being lost.
        /// </summary>
        private async Task CallAiRewrite(string instruction, Microsoft.Office.Interop.Word.Document activeDoc, Microsoft.Office.Interop.Word.Selection selection, string selectedText, bool hasSelection, bool applyToDocument)
        {
            // Created outside the try so that the catch block at the end can still render its
            // error into this same element.
            System.Windows.Controls.Border statusBorder = ShowStatus(azm.ben.aXu());
            try
            {
                string systemPrompt = azm.ben.aXV();
                ActiveAiFeature = azm.ben.Mh();
                string documentContext = BuildDocumentContext(activeDoc, selection, azm.ben.aK(), false);
                // Prompt used when there is no selection; the hasSelection branch below rebuilds
                // it with the selected text between the context and the instruction.
                string prompt = documentContext + azm.ben.aXv() + instruction;
                if (hasSelection)
                {
                    // Long selections are cut: a 3000-character selection becomes its first 2500
                    // characters plus an appended suffix, while one of exactly 2500 characters is
                    // kept whole.
                    string truncatedText = selectedText.Length > 2500 ? selectedText.Substring(0, 2500) + azm.ben.Ca() : selectedText;
                    prompt = documentContext + azm.ben.aXW() + truncatedText + azm.ben.aXw() + instruction;
                }
                // Task.Run keeps the blocking query off the UI thread; the numeric argument is
                // 55000 here and 50000 in the extract-clean and command handlers.
                string raw = await Task.Run(() => QueryAi(prompt, systemPrompt, 55000, chatHistory));
                // A null or empty reply skips all processing and renders a fixed message with no
                // result text.
                if (!string.IsNullOrEmpty(raw))
                {
                    string revised = StripAiThinking(raw.Trim());
                    if (applyToDocument)
                    {
                        // Set only inside the lambda, so it stays false when there is no Word
                        // application, no open document or no selection, or when ReplaceInWord
                        // throws.
                        bool applied = false;
                        string applyError = azm.ben.aK();
                        try
                        {
                            RunWordAction(azm.ben.aXX(), () =>
                            {
                                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                                if (wordApp != null && wordApp.Documents.Count > 0)
                                {
                                    // The live selection is read here rather than reusing the
                                    // selection parameter, which was captured before the await and
                                    // may no longer match where the user is.
                                    Microsoft.Office.Interop.Word.Selection currentSelection = wordApp.Selection;
                                    if (currentSelection != null)
                                    {
                                        ReplaceInWord(currentSelection, revised, hasSelection);
                                        applied = true;
                                    }
                                }
                            });
                        }
                        catch (Exception applyEx)
                        {
                            // Only the message is kept; if the lambda returned without applying,
                            // applyError keeps its initial value and the fallback message shows
                            // that instead.
                            applyError = applyEx.Message;
                        }
                        if (applied)
                        {
                            // On success the revised text is passed with false as the last
                            // argument, whereas the failure branch below passes hasSelection.
                            RenderResult(statusBorder, azm.ben.aXx(), revised, false);
                        }
                        else
                        {
                            RenderResult(statusBorder, azm.ben.aXY() + applyError + azm.ben.aXT(), revised, hasSelection);
                        }
                    }
                    else
                    {
                        // Preview mode: nothing is written to Word, and the revised text is shown
                        // after a message prefix.
                        RenderResult(statusBorder, azm.ben.aXy() + revised, revised, hasSelection);
                    }
                }
                else
                {
                    RenderResult(statusBorder, azm.ben.aVD(), null, false);
                }
            }
            catch (Exception ex)
            {
                // Falls back to a fixed text in case an exception type returns a null Message.
                string error = ex.Message ?? azm.ben.aVd();
                RenderResult(statusBorder, azm.ben.aXU() + error, null, false);
            }
        }
        /// <summary>
        /// Follows the same flow as CallAiRewrite but truncates the selection at 2000 characters
        /// and cleans the reply with CleanAiOutput before applying or showing it.
        /// </summary>
        private async Task CallAiExtraction(string instruction, Microsoft.Office.Interop.Word.Document activeDoc, Microsoft.Office.Interop.Word.Selection selection, string selectedText, bool hasSelection, bool applyToDocument)
        {
            System.Windows.Controls.Border statusBorder = ShowStatus(azm.ben.aXZ());
            try
            {
                string systemPrompt = azm.ben.aXz();
                ActiveAiFeature = azm.ben.MI();
                string documentContext = BuildDocumentContext(activeDoc, selection, azm.ben.aK(), false);
                string prompt = documentContext + azm.ben.axA() + instruction;
                if (hasSelection)
                {
                    string truncatedText = selectedText.Length > 2000 ? selectedText.Substring(0, 2000) + azm.ben.Ca() : selectedText;
                    prompt = documentContext + azm.ben.axa() + truncatedText + azm.ben.aXw() + instruction;
                }
                string raw = await Task.Run(() => QueryAi(prompt, systemPrompt, 55000, chatHistory));
                if (!string.IsNullOrEmpty(raw))
                {
                    string stripped = StripAiThinking(raw.Trim());
                    // The order matters: the thinking part is stripped first, then CleanAiOutput
                    // runs on what remains, and this result is what gets applied and displayed.
                    string revisedMath = CleanAiOutput(stripped);
                    if (applyToDocument)
                    {
                        bool applied = false;
                        string applyError = azm.ben.aK();
                        try
                        {
                            RunWordAction(azm.ben.axB(), () =>
                            {
                                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                                if (wordApp != null && wordApp.Documents.Count > 0)
                                {
                                    Microsoft.Office.Interop.Word.Selection currentSelection = wordApp.Selection;
                                    if (currentSelection != null)
                                    {
                                        ReplaceInWord(currentSelection, revisedMath, hasSelection);
                                        applied = true;
                                    }
                                }
                            });
                        }
                        catch (Exception applyEx)
                        {
                            applyError = applyEx.Message;
                        }
                        if (applied)
                        {
                            RenderResult(statusBorder, azm.ben.axb(), revisedMath, false);
                        }
                        else
                        {
                            RenderResult(statusBorder, azm.ben.axC() + applyError + azm.ben.aXT(), revisedMath, hasSelection);
                        }
                    }
                    else
                    {
                        RenderResult(statusBorder, azm.ben.axc() + revisedMath, revisedMath, hasSelection);
                    }
                }
                else
                {
                    RenderResult(statusBorder, azm.ben.aVD(), null, false);
                }
            }
            catch (Exception ex)
            {
                string error2 = ex.Message ?? azm.ben.aVd();
                RenderResult(statusBorder, azm.ben.aXU() + error2, null, false);
            }
        }
        /// <summary>
        /// Unlike the rewrite and extraction handlers, it has no applyToDocument switch and always
        /// tries to write the reply into Word, using ReplaceInWordExtract. It does not assign
        /// ActiveAiFeature.
        /// </summary>
        private async Task CallAiExtractClean(string instruction, Microsoft.Office.Interop.Word.Document activeDoc, Microsoft.Office.Interop.Word.Selection selection, string selectedText, bool hasSelection)
        {
            System.Windows.Controls.Border statusBorder = ShowStatus(azm.ben.axD());
            try
            {
                string systemPrompt = azm.ben.axd();
                string documentContext = BuildDocumentContext(activeDoc, selection, azm.ben.aK(), false);
                string prompt = documentContext + azm.ben.axE() + instruction;
                if (hasSelection)
                {
                    string truncatedText = selectedText.Length > 2500 ? selectedText.Substring(0, 2500) + azm.ben.Ca() : selectedText;
                    prompt = documentContext + azm.ben.axe() + truncatedText + azm.ben.axF() + instruction;
                }
                // Unlike the extraction handler, the reply is only trimmed and stripped of
                // thinking, without CleanAiOutput.
                string raw = await Task.Run(() => QueryAi(prompt, systemPrompt, 50000, chatHistory));
                if (!string.IsNullOrEmpty(raw))
                {
                    string cleaned = StripAiThinking(raw.Trim());
                    bool applied = false;
                    string applyError = azm.ben.aK();
                    try
                    {
                        RunWordAction(azm.ben.axf(), () =>
                        {
                            Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                            if (wordApp != null && wordApp.Documents.Count > 0)
                            {
                                Microsoft.Office.Interop.Word.Selection currentSelection = wordApp.Selection;
                                if (currentSelection != null)
                                {
                                    ReplaceInWordExtract(currentSelection, cleaned, hasSelection);
                                    applied = true;
                                }
                            }
                        });
                    }
                    catch (Exception applyEx)
                    {
                        applyError = applyEx.Message;
                    }
                    if (applied)
                    {
                        // The success message shows at most 220 characters; a 500-character reply
                        // appears as its first 220 characters plus a suffix, while the full text
                        // is still passed as the result.
                        string preview = cleaned.Length > 220 ? cleaned.Substring(0, 220) + azm.ben.Ca() : cleaned;
                        RenderResult(statusBorder, azm.ben.axG() + preview + azm.ben.axg(), cleaned, false);
                    }
                    else
                    {
                        // When applying fails, the full cleaned text is passed along with
                        // hasSelection, so the reply is not lost.
                        RenderResult(statusBorder, azm.ben.axH() + applyError + azm.ben.aXT(), cleaned, hasSelection);
                    }
                }
                else
                {
                    RenderResult(statusBorder, azm.ben.aVD(), null, false);
                }
            }
            catch (Exception ex)
            {
                string error = ex.Message ?? azm.ben.aVd();
                RenderResult(statusBorder, azm.ben.aXU() + error, null, false);
            }
        }
        /// <summary>
        /// Takes two commands: command is placed in the prompt, while userCommand is only checked
        /// for keywords that decide whether the result replaces the selection.
        /// </summary>
        private async Task CallAiCommand(string command, string userCommand, Microsoft.Office.Interop.Word.Document activeDoc, Microsoft.Office.Interop.Word.Selection selection, string selectedText, bool hasSelection)
        {
            System.Windows.Controls.Border statusBorder = ShowStatus(azm.ben.axh());
            try
            {
                string systemPrompt = azm.ben.axI();
                ActiveAiFeature = azm.ben.axi();
                string documentContext = BuildDocumentContext(activeDoc, selection, azm.ben.aK(), false);
                string prompt = documentContext + azm.ben.aVc() + command;
                if (hasSelection)
                {
                    // Allows the longest selection of the five handlers, 3000 characters, before
                    // truncating.
                    string truncatedText = selectedText.Length > 3000 ? selectedText.Substring(0, 3000) + azm.ben.Ca() : selectedText;
                    prompt = documentContext + azm.ben.axJ() + truncatedText + azm.ben.aXw() + command + azm.ben.axj();
                }
                string raw = await Task.Run(() => QueryAi(prompt, systemPrompt, 50000, chatHistory));
                if (!string.IsNullOrEmpty(raw))
                {
                    string trimmed = raw.Trim();
                    string explanation = azm.ben.aK();
                    string resultText = azm.ben.aK();
                    // Splits the reply into an explanation and a result at the first marker found,
                    // trying three markers in turn. The first marker is searched without regard to
                    // case.
                    int markerIndex = trimmed.IndexOf(azm.ben.axK(), StringComparison.OrdinalIgnoreCase);
                    if (markerIndex >= 0)
                    {
                        explanation = trimmed.Substring(0, markerIndex).Trim();
                        // The result starts right after the marker; for a marker found at index 10
                        // with length 7, it begins at index 17.
                        resultText = trimmed.Substring(markerIndex + azm.ben.axK().Length).Trim();
                        // The regex then removes matching text from the explanation, ignoring
                        // case.
                        explanation = Regex.Replace(explanation, azm.ben.axk(), azm.ben.aK(), RegexOptions.IgnoreCase).Trim();
                    }
                    else if (trimmed.Contains(azm.ben.axL()))
                    {
                        // Contains is case-sensitive, but IndexOf here ignores case, so the split
                        // happens at the first case-insensitive match, which is at or before the
                        // exact-case match.
                        int secondIndex = trimmed.IndexOf(azm.ben.axL(), StringComparison.OrdinalIgnoreCase);
                        explanation = trimmed.Substring(0, secondIndex).Trim();
                        resultText = trimmed.Substring(secondIndex + azm.ben.axL().Length).Trim();
                    }
                    else if (trimmed.Contains(azm.ben.axl()))
                    {
                        int thirdIndex = trimmed.IndexOf(azm.ben.axl(), StringComparison.OrdinalIgnoreCase);
                        explanation = trimmed.Substring(0, thirdIndex).Trim();
                        resultText = trimmed.Substring(thirdIndex + azm.ben.axl().Length).Trim();
                    }
                    else
                    {
                        // With no marker, the whole reply is treated as the result and a fixed
                        // explanation is used.
                        explanation = azm.ben.axM();
                        resultText = trimmed;
                    }
                    // Stripping and cleaning apply only to the result text; the explanation is
                    // left as split.
                    resultText = CleanAiOutput(StripAiThinking(resultText));
                    // Writing to Word needs both a selection and one of four substrings in
                    // userCommand, matched with case-sensitive Contains.
                    bool applyToSelection = hasSelection && (userCommand.Contains(azm.ben.aqS()) || userCommand.Contains(azm.ben.axm()) || userCommand.Contains(azm.ben.axN()) || userCommand.Contains(azm.ben.axn()));
                    if (applyToSelection)
                    {
                        try
                        {
                            RunWordAction(azm.ben.axO(), () =>
                            {
                                Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
                                // Unlike the other handlers, this does not check the document
                                // count, and it always passes true to ReplaceInWordExtract.
                                if (wordApp != null && wordApp.Selection != null)
                                {
                                    ReplaceInWordExtract(wordApp.Selection, resultText, true);
                                }
                            });
                            // The prefix is added only when RunWordAction returns normally; if it
                            // throws, the empty catch leaves the explanation unchanged and the
                            // error is not shown.
                            explanation = azm.ben.axo() + explanation;
                        }
                        catch
                        {
                        }
                    }
                    // Runs whether or not the result was applied, so the explanation and result
                    // are always displayed.
                    RenderExplainedResult(statusBorder, explanation, resultText, hasSelection);
                }
                else
                {
                    RenderResult(statusBorder, azm.ben.aVD(), null, false);
                }
            }
            catch (Exception ex)
            {
                string error = ex.Message ?? azm.ben.aVd();
                // Errors in this handler are wrapped in a prefix and suffix that differ from the
                // rewrite and extraction handlers.
                RenderResult(statusBorder, azm.ben.axP() + error + azm.ben.axp(), null, false);
            }
        }
        /// <summary>
        /// Answers a question without changing the document. It is the only handler that passes
        /// selectedText and hasSelection to BuildDocumentContext rather than adding the selection
        /// to the prompt itself.
        /// </summary>
        private async Task CallAiQuestion(string question, Microsoft.Office.Interop.Word.Document activeDoc, Microsoft.Office.Interop.Word.Selection selection, string selectedText, bool hasSelection)
        {
            System.Windows.Controls.Border statusBorder = ShowStatus(azm.ben.axQ());
            try
            {
                string systemPrompt = azm.ben.axq();
                string documentContext = BuildDocumentContext(activeDoc, selection, selectedText, hasSelection);
                string prompt = documentContext + azm.ben.axR() + question;
                string raw = await Task.Run(() => QueryAi(prompt, systemPrompt, 55000, chatHistory));
                if (!string.IsNullOrEmpty(raw))
                {
                    string answer = StripAiThinking(raw.Trim());
                    // The answer is shown as the message, with a null result text, so there is
                    // nothing to apply.
                    RenderResult(statusBorder, answer, null, false);
                }
                else
                {
                    RenderResult(statusBorder, azm.ben.aVD(), null, false);
                }
            }
            catch (Exception ex)
            {
                string error = ex.Message ?? azm.ben.aVd();
                // Uses the same error prefix as the command handler but a different suffix.
                RenderResult(statusBorder, azm.ben.axP() + error + azm.ben.axr(), null, false);
            }
        }
    }
}
