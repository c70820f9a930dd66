/*
 * Routes each chat message typed into the sidebar either to a Word editing action or to an AI
 * call, then posts a reply bubble into the chat panel. SendChatMessageAsync lowercases and
 * normalizes the text, reads the active document and selection, and strips an optional command
 * prefix. It then tests keyword groups in a fixed order, and the first group that matches wins: a
 * first tier mostly guarded against question-like text, a looser second tier that also parses
 * numbers out of the message, and finally a free-form AI query. The helpers further down wrap
 * shared routines so that a result replaces the typing bubble in place and can be written back
 * into the selection. A static property and a static field hold state that every instance of the
 * view shares.
 */
using System;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Entry point for one chat message. Every branch ends in return, so at most one action
        /// runs per message. Because several keyword groups share keywords, reordering these checks
        /// changes which handler receives a message that mentions more than one feature. Word
        /// objects are read on the calling thread throughout; within this method, only the final
        /// free-form AI query moves work off that thread, through Task.Run.
        /// </summary>
        private async System.Threading.Tasks.Task SendChatMessageAsync(string originalMessage)
        {
            // Null or empty input ends the call silently, and no reply bubble is posted.
            if (string.IsNullOrEmpty(originalMessage))
            {
                return;
            }
            // This lowercase, trimmed and substituted copy is used only to detect the command
            // prefixes below. Routing later switches to the cleaned copy built from the text after
            // the prefix. The six Replace pairs come from Strings and are applied in the same
            // order to cleanedLower, so both copies share one normalized form.
            string lowerMsg = originalMessage.ToLowerInvariant()
                .Trim()
                .Replace(Strings.Uh(), Strings.UI())
                .Replace(Strings.Uj(), Strings.UJ())
                .Replace(Strings.UL(), Strings.Ul())
                .Replace(Strings.Um(), Strings.UN())
                .Replace(Strings.Uo(), Strings.UP())
                .Replace(Strings.Up(), Strings.UQ());
            // Without a running Word instance or an open document there is nothing to edit, so the
            // user is asked to open the thesis first. Count is tested before ActiveDocument is
            // read because Word raises a COM error when ActiveDocument is read while no document
            // is open.
            Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0)
            {
                AddAiChatMessage("📝 Tolong buka dan fokuskan pada dokumen skripsi di Word terlebih dahulu agar saya dapat membantu mengedit naskah Anda.");
                return;
            }
            // doc and sel are captured once here and passed to every handler and action lambda.
            // Each handler therefore works on the document and selection as they were when the
            // message arrived.
            Document doc = wordApp.ActiveDocument;
            Selection sel = wordApp.Selection;
            // Selection.Text can be null, so it is guarded before trimming. A selection counts
            // only when it holds more than two characters. A collapsed cursor, for which Word
            // reports the single character after the insertion point, therefore is not treated as
            // a selection. For example, a selected "ok" gives false and "oke." gives true.
            string selText = (sel != null && !string.IsNullOrEmpty(sel.Text)) ? sel.Text.Trim() : string.Empty;
            bool hasActiveSelection = !string.IsNullOrEmpty(selText) && selText.Length > 2;

            // Parse command prefixes
            bool forceExecute = lowerMsg.StartsWith("!exec ") || lowerMsg.StartsWith("!eksekusi ") || lowerMsg == "!exec" || lowerMsg == "!eksekusi";
            bool forceChat = lowerMsg.StartsWith("!chat ") || lowerMsg.StartsWith("!tanya ") || lowerMsg == "!chat" || lowerMsg == "!tanya";
            // The search prefix and its bare form come from Strings. forceSearch routes nowhere by
            // itself. It makes the method skip agent mode and the whole first tier, so the message
            // goes straight to the second tier of keyword checks.
            bool forceSearch = lowerMsg.StartsWith(Strings.apw()) || lowerMsg == Strings.apX();
            // cleanedMsg keeps the user's original casing, because some handlers and the replace
            // and table-header regexes read it. For a prefix followed by text, everything after
            // the first space is kept and trimmed. For example, "!tanya jelaskan bab 2" becomes
            // "jelaskan bab 2". A bare prefix leaves cleanedMsg unchanged.
            string cleanedMsg = originalMessage;
            if (lowerMsg.StartsWith("!exec ") || lowerMsg.StartsWith("!eksekusi "))
            {
                cleanedMsg = originalMessage.Substring(originalMessage.IndexOf(' ') + 1).Trim();
            }
            else if (lowerMsg.StartsWith("!chat ") || lowerMsg.StartsWith("!tanya "))
            {
                cleanedMsg = originalMessage.Substring(originalMessage.IndexOf(' ') + 1).Trim();
            }
            else if (lowerMsg.StartsWith(Strings.apw()))
            {
                cleanedMsg = originalMessage.Substring(originalMessage.IndexOf(' ') + 1).Trim();
            }
            string cleanedLower = cleanedMsg.ToLowerInvariant()
                .Trim()
                .Replace(Strings.Uh(), Strings.UI())
                .Replace(Strings.Uj(), Strings.UJ())
                .Replace(Strings.UL(), Strings.Ul())
                .Replace(Strings.Um(), Strings.UN())
                .Replace(Strings.Uo(), Strings.UP())
                .Replace(Strings.Up(), Strings.UQ());
            // The normalized command text is stored in an instance field. Every message overwrites
            // it, including messages that end up in the AI fallback.
            chatCommandMessage = cleanedLower;

            // The chat prefix bypasses every keyword check. It goes straight to the question
            // handler, passing the text with the prefix removed.
            if (forceChat)
            {
                await HandleChatOnlyAsync(cleanedMsg, cleanedLower, doc, sel, selText, hasActiveSelection);
                return;
            }

            // Agent mode (responseModeIndex 1) sends every message to the agent handler unless the
            // search prefix was used. The execute prefix does the same in any mode. Neither path
            // reaches the keyword tiers below.
            if (forceExecute || (responseModeIndex == 1 && !forceSearch))
            {
                await HandleAgentRequestAsync(cleanedMsg, cleanedLower, doc, sel, selText, hasActiveSelection);
                return;
            }

            // First tier. Most checks combine a topic keyword group with an action keyword group,
            // and most also require IsQuestionLike to be false. That way a question that only
            // mentions a feature is answered by the AI rather than executed. The groups share
            // keywords such as Strings.oq() and Strings.@or(), so the order of these blocks
            // decides which handler gets a mixed message.
            if (!forceSearch)
            {
                // An exact match on one of six reset phrases clears the model history, the shared
                // intent value and every bubble in the panel, then posts a fresh greeting. These
                // are whole-message comparisons, so a longer sentence that merely contains a reset
                // word does not reset anything.
                if (cleanedLower == Strings.apx() || cleanedLower == Strings.apY() || cleanedLower == Strings.apy() || cleanedLower == Strings.apZ() || cleanedLower == Strings.apz() || cleanedLower == Strings.aQA())
                {
                    chatHistory.Clear();
                    SidebarWpfView.lastQuizIntentType = null;
                    if (chatMessagesPanel != null)
                    {
                        chatMessagesPanel.Children.Clear();
                    }
                    AddAiChatMessage(Strings.aQa());
                    return;
                }

                // The first part needs "intent", "chat" or one of four Strings keywords (two as
                // whole-message matches, two as substrings). The second part passes when the
                // shared intent value is the literal "None", or when the message lacks
                // "third-person". Unlike most groups here, this one has no question check, so
                // questions that match it also go to the rewrite handler.
                bool isAnnouncedChat = (cleanedLower.Contains("intent") || cleanedLower.Contains("chat") || cleanedLower == Strings.aQB() || cleanedLower == Strings.aQb() || cleanedLower.Contains(Strings.aQC()) || cleanedLower.Contains(Strings.aQc())) && (SidebarWpfView.lastQuizIntentType == "None" || !cleanedLower.Contains("third-person"));

                if (isAnnouncedChat)
                {
                    // forceChat is always false at this point because that case already returned.
                    // The last argument therefore depends only on whether responseModeIndex is 2.
                    await HandleRewriteRequestAsync(cleanedMsg, cleanedLower, doc, sel, selText, hasActiveSelection, forceChat || responseModeIndex == 2);
                    return;
                }

                // The navigation group mixes substring and whole-message matches. The second tier
                // repeats six of these eight keywords without a question check, for
                // search-prefixed messages and for non-questions that miss here.
                bool isNavigationCommand = cleanedLower.Contains(Strings.aQd()) || cleanedLower.Contains(Strings.aQE()) || cleanedLower.Contains(Strings.aQe()) || cleanedLower == Strings.aQF() || cleanedLower == Strings.aQf() || cleanedLower == Strings.aQG() || cleanedLower.Contains(Strings.aQg()) || cleanedLower.Contains(Strings.aQH());
                if (isNavigationCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleNavigationCommand(doc, sel, cleanedLower, cleanedMsg);
                    return;
                }

                // Grammar check needs one keyword from the first group and one from the second.
                // Strings.oq() appears in the first group and also as a whole-message match in the
                // second, so a message made of that keyword alone qualifies by itself.
                bool isGrammarCheckCommand = (cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.aQh()) || cleanedLower.Contains(Strings.aQI()) || cleanedLower.Contains(Strings.aQi()))
                    && (cleanedLower.Contains(Strings.tS()) || cleanedLower.Contains(Strings.aQJ()) || cleanedLower.Contains(Strings.aQj()) || cleanedLower.Contains(Strings.aQK()) || cleanedLower.Contains(Strings.aQk()) || cleanedLower.Contains(Strings.aQL()) || cleanedLower.Contains(Strings.aQl()) || cleanedLower.Contains(Strings.aQM()) || cleanedLower == Strings.aQm() || cleanedLower == Strings.aQN() || cleanedLower == Strings.aQn() || cleanedLower == Strings.oq());
                // The exclusion list holds keywords used by the text-analysis, rewrite,
                // selection-improve and table groups further down. A message that also carries one
                // of those keywords skips grammar check, so the later handler can take it.
                if (isGrammarCheckCommand && !cleanedLower.Contains(Strings.aQO()) && !cleanedLower.Contains(Strings.aQo()) && !cleanedLower.Contains(Strings.Tj()) && !cleanedLower.Contains(Strings.TK()) && !cleanedLower.Contains(Strings.aQP()) && !cleanedLower.Contains(Strings.aQp()) && !cleanedLower.Contains(Strings.aQQ()) && !cleanedLower.Contains(Strings.aQq()) && !cleanedLower.Contains(Strings.aQR()) && !cleanedLower.Contains(Strings.Qj()) && !cleanedLower.Contains(Strings.TC()) && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleGrammarCheckCommand(doc, sel, hasActiveSelection, selText, cleanedLower);
                    return;
                }

                // Heading numbering uses the same two-group pattern. Strings.aQU() also belongs to
                // the table-of-contents group, but heading numbering is tested first and wins when
                // both groups match.
                bool isHeadingNumberingCommand = (cleanedLower.Contains(Strings.aQr()) || cleanedLower.Contains(Strings.aQS()) || cleanedLower.Contains(Strings.aQs()) || cleanedLower.Contains(Strings.aQT()))
                    && (cleanedLower.Contains(Strings.oR()) || cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.aQt()) || cleanedLower.Contains(Strings.aQU()) || cleanedLower.Contains(Strings.aQu()) || cleanedLower.Contains(Strings.aQV()) || cleanedLower.Contains(Strings.aQv()) || cleanedLower.Contains(Strings.aQW()) || cleanedLower == Strings.aQw() || cleanedLower == Strings.aQX() || cleanedLower == Strings.aQx());
                if (isHeadingNumberingCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleHeadingNumberingCommand(doc, sel);
                    return;
                }

                // Captions need only one keyword from a single group. HandleCaptionCommand also
                // receives the original-case text, so it can read details from it.
                bool isCaptionCommand = cleanedLower.Contains(Strings.aQY()) || cleanedLower.Contains(Strings.aQy()) || cleanedLower.Contains(Strings.aQZ()) || cleanedLower.Contains(Strings.aQz()) || cleanedLower.Contains(Strings.aqA());
                if (isCaptionCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleCaptionCommand(doc, sel, cleanedLower, cleanedMsg);
                    return;
                }

                // The second condition always needs Strings.aqc() as a substring, or the whole
                // message equal to Strings.aqD(). Because of the outer AND, a whole-message
                // Strings.aqD() still also needs one of the six first-group keywords.
                bool isTableOfContentsCommand = (cleanedLower.Contains(Strings.aqa()) || cleanedLower.Contains(Strings.aqB()) || cleanedLower.Contains(Strings.aqb()) || cleanedLower.Contains(Strings.aQU()) || cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aqC()))
                    && (cleanedLower.Contains(Strings.aqc()) || cleanedLower == Strings.aqc() || cleanedLower == Strings.aqD());
                if (isTableOfContentsCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleTableOfContentsCommand(doc);
                    return;
                }

                // Citation audit shares Strings.aqE() with the citation-format group below. It is
                // tested first, so a message that satisfies both groups gets the audit.
                bool isCitationAuditCommand = (cleanedLower.Contains(Strings.aqd()) || cleanedLower.Contains(Strings.aqE()) || cleanedLower.Contains(Strings.aqe()) || cleanedLower.Contains(Strings.aqF()))
                    && (cleanedLower.Contains(Strings.aqf()) || cleanedLower.Contains(Strings.aqG()) || cleanedLower.Contains(Strings.aqg()) || cleanedLower.Contains(Strings.aqH()) || cleanedLower.Contains(Strings.aqh()) || cleanedLower.Contains(Strings.aqI()) || cleanedLower == Strings.aqi() || cleanedLower == Strings.aqJ());
                if (isCitationAuditCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleAuditSitasiCommand(doc);
                    return;
                }

                // The foreign-word group receives the selection flag. Its handler can therefore
                // limit itself to the selected text when one exists.
                bool isForeignWordCommand = (cleanedLower.Contains(Strings.aqj()) || cleanedLower.Contains(Strings.aqK()) || cleanedLower.Contains(Strings.aqk()))
                    && (cleanedLower.Contains(Strings.aqL()) || cleanedLower.Contains(Strings.pr()) || cleanedLower.Contains(Strings.aql()) || cleanedLower.Contains(Strings.aqM()) || cleanedLower == Strings.mA() || cleanedLower == Strings.aqm());
                if (isForeignWordCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleMiringkanKataAsingCommand(doc, sel, hasActiveSelection);
                    return;
                }

                // The cover-page group is excluded when Strings.aqq() or Strings.aqR() appears.
                // Strings.aqq() is also a keyword of the format-audit handler near the end of the
                // second tier.
                bool isCoverPageCommand = cleanedLower.Contains(Strings.CP()) || cleanedLower.Contains(Strings.aqN()) || cleanedLower.Contains(Strings.aqn()) || cleanedLower.Contains(Strings.aqO()) || cleanedLower.Contains(Strings.aqo()) || cleanedLower.Contains(Strings.aqP()) || cleanedLower.Contains(Strings.aqp()) || cleanedLower == Strings.aqf() || cleanedLower == Strings.aqQ();
                if (isCoverPageCommand && !cleanedLower.Contains(Strings.aqq()) && !cleanedLower.Contains(Strings.aqR()) && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleCoverPageCommand(doc);
                    return;
                }

                // Citation formatting needs one of two topic keywords together with an action
                // keyword. Its action group reuses the generic Strings.oR() and Strings.oq() that
                // many other groups also use.
                bool isCitationFormatCommand = (cleanedLower.Contains(Strings.aqE()) || cleanedLower.Contains(Strings.aqr()))
                    && (cleanedLower.Contains(Strings.aqS()) || cleanedLower.Contains(Strings.aqs()) || cleanedLower.Contains(Strings.ts()) || cleanedLower.Contains(Strings.oR()) || cleanedLower.Contains(Strings.oq()) || cleanedLower == Strings.aqT());
                if (isCitationFormatCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleCitationFormatCommand(doc, sel, hasActiveSelection);
                    return;
                }

                // The SPSS table group pairs the table keywords Strings.Qj() or Strings.QK() with
                // one of four qualifier keywords. Grammar check above is excluded by Strings.Qj(),
                // which leaves this path open.
                bool isSpssTableCommand = (cleanedLower.Contains(Strings.Qj()) || cleanedLower.Contains(Strings.QK()))
                    && (cleanedLower.Contains(Strings.aqt()) || cleanedLower.Contains(Strings.aqU()) || cleanedLower.Contains(Strings.aqu()) || cleanedLower.Contains(Strings.aqV()));
                if (isSpssTableCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleFormatTabelSpssApaCommand(doc, sel);
                    return;
                }

                // Paragraph formatting needs one of four topic keywords plus an action keyword, or
                // a whole-message match on one of two keywords.
                bool isParagraphFormatCommand = (cleanedLower.Contains(Strings.aqv()) || cleanedLower.Contains(Strings.aqW()) || cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.aqw()))
                    && (cleanedLower.Contains(Strings.aQS()) || cleanedLower.Contains(Strings.aqX()) || cleanedLower.Contains(Strings.aqx()) || cleanedLower == Strings.aqY() || cleanedLower == Strings.aqy());
                if (isParagraphFormatCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleParagraphFormatCommand(doc, sel, hasActiveSelection);
                    return;
                }

                // Section insertion matches on Strings.aqZ() alone, or on Strings.sM() paired with
                // Strings.aqz() or Strings.aRA(). Strings.sM() also starts the appendix group
                // further down.
                bool isInsertSectionCommand = cleanedLower.Contains(Strings.aqZ()) || (cleanedLower.Contains(Strings.sM()) && (cleanedLower.Contains(Strings.aqz()) || cleanedLower.Contains(Strings.aRA())));
                if (isInsertSectionCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleInsertSectionCommand(doc, sel, cleanedLower, cleanedMsg);
                    return;
                }

                // List formatting passes the lowercase text to its handler, so the handler can
                // pick the list kind from it.
                bool isListFormatCommand = (cleanedLower.Contains(Strings.Tt()) || cleanedLower.Contains(Strings.ps()))
                    && (cleanedLower.Contains(Strings.oR()) || cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.aQt()) || cleanedLower.Contains(Strings.pr()) || cleanedLower == Strings.aRa() || cleanedLower == Strings.aRB());
                if (isListFormatCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleListFormatCommand(doc, sel, cleanedLower);
                    return;
                }

                // Table insertion also accepts messages that start with Strings.aRb(), even
                // without a keyword from the second group's other substrings.
                bool isTableInsertCommand = (cleanedLower.Contains(Strings.aRb()) || cleanedLower.Contains(Strings.aRC()) || cleanedLower.Contains(Strings.aRc()))
                    && (cleanedLower.Contains(Strings.os()) || cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aRD()) || cleanedLower.Contains(Strings.aRd()) || cleanedLower.StartsWith(Strings.aRb()));
                if (isTableInsertCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    // A false return lets the message continue down the chain instead of ending
                    // here. This differs from the other handlers in this method, which end the
                    // call unconditionally.
                    if (HandleTableInsertCommand(doc, sel, cleanedLower, cleanedMsg)) return;
                }

                bool isFigureFormatCommand = cleanedLower.Contains(Strings.aRE()) || cleanedLower.Contains(Strings.aRe()) || cleanedLower.Contains(Strings.aRF()) || cleanedLower.Contains(Strings.aRf());
                if (isFigureFormatCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleFigureFormatCommand(doc, sel);
                    return;
                }

                // Page numbering needs Strings.UT() and Strings.Uu() together, or one of two
                // standalone keywords, or a whole-message match on Strings.Cl().
                bool isPageNumberingCommand = (cleanedLower.Contains(Strings.UT()) && cleanedLower.Contains(Strings.Uu())) || cleanedLower.Contains(Strings.aRG()) || cleanedLower.Contains(Strings.aRg()) || cleanedLower.Contains(Strings.aRH()) || cleanedLower == Strings.Cl();
                if (isPageNumberingCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleAutoPageNumberingRomawiArabCommand(doc);
                    return;
                }

                // The group for removing extra Enter presses needs one of two topic keywords plus
                // one of four detail keywords, or a whole-message match on one of two keywords.
                bool isCleanEnterCommand = (cleanedLower.Contains(Strings.aRh()) || cleanedLower.Contains(Strings.Uv()))
                    && (cleanedLower.Contains(Strings.aRI()) || cleanedLower.Contains(Strings.aRi()) || cleanedLower.Contains(Strings.aRJ()) || cleanedLower.Contains(Strings.aRj()) || cleanedLower == Strings.aRK() || cleanedLower == Strings.aRk());
                if (isCleanEnterCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleBersihkanEnterBerlebihCommand(doc);
                    return;
                }

                // Strings.aRl() appears in both halves of the footnote condition, so it satisfies
                // the whole group alone.
                bool isFootnoteCommand = (cleanedLower.Contains(Strings.aQR()) || cleanedLower.Contains(Strings.aRL()) || cleanedLower.Contains(Strings.aRl()))
                    && (cleanedLower.Contains(Strings.aRl()) || cleanedLower.Contains(Strings.aRM()) || cleanedLower.Contains(Strings.aRm()) || cleanedLower.Contains(Strings.aRN()) || cleanedLower == Strings.aRn() || cleanedLower == Strings.aRO());
                if (isFootnoteCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleFootnoteCommand(doc, sel);
                    return;
                }

                // Spelling matches on two standalone keywords, or on Strings.aQq() paired with one
                // of five others. Strings.aQq() is also a selection-improve keyword, and this
                // earlier check takes the paired form first.
                bool isSpellingCommand = cleanedLower.Contains(Strings.TX()) || cleanedLower.Contains(Strings.aRo()) || (cleanedLower.Contains(Strings.aQq()) && (cleanedLower.Contains(Strings.aQj()) || cleanedLower.Contains(Strings.aRP()) || cleanedLower.Contains(Strings.aRp()) || cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aRD())));
                if (isSpellingCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleSpellingCommand(doc, sel);
                    return;
                }

                // Style cleanup matches on one substring keyword or two whole-message keywords.
                bool isStyleCleanupCommand = cleanedLower.Contains(Strings.TT()) || cleanedLower == Strings.aRQ() || cleanedLower == Strings.aRq();
                if (isStyleCleanupCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleStyleCleanupCommand(doc, sel);
                    return;
                }

                // Quote formatting shares Strings.aRh() with the Enter-cleanup and image groups.
                // Each group also needs its own topic keyword, so they do not collide.
                bool isQuoteFormatCommand = (cleanedLower.Contains(Strings.aRR()) || cleanedLower.Contains(Strings.aRr()) || cleanedLower.Contains(Strings.aRS()) || cleanedLower.Contains(Strings.aRs()))
                    && (cleanedLower.Contains(Strings.aRT()) || cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.rd()) || cleanedLower.Contains(Strings.oR()) || cleanedLower.Contains(Strings.aRh()) || cleanedLower == Strings.aRt());
                if (isQuoteFormatCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleQuoteFormatCommand(doc, sel, hasActiveSelection);
                    return;
                }

                // The table-of-figures group is tested before the list-of-tables group. Both use
                // Strings.@or() and Strings.aRD() in their second half, so each is kept apart only
                // by its own first-half keywords.
                bool isTableOfFiguresCommand = (cleanedLower.Contains(Strings.aRU()) || cleanedLower.Contains(Strings.aRu()) || cleanedLower.Contains(Strings.aRV()))
                    && (cleanedLower.Contains(Strings.aqz()) || cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aRD()) || cleanedLower == Strings.aRv());
                if (isTableOfFiguresCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleTableOfFiguresCommand(doc, sel);
                    return;
                }

                bool isListOfTablesCommand = (cleanedLower.Contains(Strings.aRW()) || cleanedLower.Contains(Strings.aRw()))
                    && (cleanedLower.Contains(Strings.aRX()) || cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aRD()) || cleanedLower.Contains(Strings.aRx()) || cleanedLower == Strings.aRY() || cleanedLower == Strings.aRy());
                if (isListOfTablesCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleListOfTablesCommand(doc, sel);
                    return;
                }

                // The abstract handler receives only the document, so it works on the whole
                // document regardless of any selection.
                bool isAbstractCommand = (cleanedLower.Contains(Strings.aRZ()) || cleanedLower.Contains(Strings.aRz()))
                    && (cleanedLower.Contains(Strings.oR()) || cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.aQt()) || cleanedLower.Contains(Strings.Vh()) || cleanedLower == Strings.arA() || cleanedLower == Strings.ara());
                if (isAbstractCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleAbstractCommand(doc);
                    return;
                }

                // Bibliography formatting receives the selection flag. Its second-tier twin near
                // the end accepts single keywords without the action part.
                bool isBibliographyFormatCommand = (cleanedLower.Contains(Strings.sL()) || cleanedLower.Contains(Strings.arB()) || cleanedLower.Contains(Strings.arb()) || cleanedLower.Contains(Strings.arC()))
                    && (cleanedLower.Contains(Strings.oR()) || cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.aQt()) || cleanedLower.Contains(Strings.arc()) || cleanedLower.Contains(Strings.arD()) || cleanedLower.Contains(Strings.ard()) || cleanedLower == Strings.CK() || cleanedLower == Strings.arE());
                if (isBibliographyFormatCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleFormatDaftarPustakaCommand(doc, sel, hasActiveSelection);
                    return;
                }

                bool isEquationCommand = (cleanedLower.Contains(Strings.are()) || cleanedLower.Contains(Strings.arF()) || cleanedLower.Contains(Strings.arf()) || cleanedLower.Contains(Strings.arG()))
                    && (cleanedLower.Contains(Strings.Qj()) || cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aRD()) || cleanedLower == Strings.arg());
                if (isEquationCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleEquationCommand(doc, sel);
                    return;
                }

                // The appendix group matches standalone keywords, or Strings.sM() paired with one
                // of three keywords.
                bool isAppendixCommand = cleanedLower.Contains(Strings.arH()) || cleanedLower.Contains(Strings.arh()) || (cleanedLower.Contains(Strings.sM()) && (cleanedLower.Contains(Strings.rE()) || cleanedLower.Contains(Strings.arI()) || cleanedLower.Contains(Strings.ari())));
                if (isAppendixCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleAppendixCommand(doc, sel);
                    return;
                }

                // Chapter formatting passes the lowercase text, so the handler can read details
                // such as which chapter from it.
                bool isChapterFormatCommand = (cleanedLower.Contains(Strings.arJ()) || cleanedLower.Contains(Strings.arj()) || cleanedLower.Contains(Strings.arK()) || cleanedLower.Contains(Strings.ark()) || cleanedLower.Contains(Strings.arL()))
                    && (cleanedLower.Contains(Strings.aqf()) || cleanedLower.Contains(Strings.aqG()) || cleanedLower.Contains(Strings.rd()) || cleanedLower.Contains(Strings.rE()) || cleanedLower.Contains(Strings.aqg()) || cleanedLower == Strings.arl() || cleanedLower == Strings.arM());
                if (isChapterFormatCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleChapterFormatCommand(doc, cleanedLower);
                    return;
                }

                // Header and footer match on four standalone keywords, or on Strings.aro() paired
                // with one of four action keywords.
                bool isHeaderFooterCommand = cleanedLower.Contains(Strings.arm()) || cleanedLower.Contains(Strings.arN()) || cleanedLower.Contains(Strings.arn()) || cleanedLower.Contains(Strings.arO()) || (cleanedLower.Contains(Strings.aro()) && (cleanedLower.Contains(Strings.arP()) || cleanedLower.Contains(Strings.gt()) || cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aRD())));
                if (isHeaderFooterCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleHeaderFooterCommand(doc, sel);
                    return;
                }

                // Search in document passes the original-case text, so the handler can search for
                // the user's exact wording.
                bool isSearchInDocumentCommand = (cleanedLower.Contains(Strings.arp()) || cleanedLower.Contains(Strings.arQ()) || cleanedLower.Contains(Strings.arq()))
                    && (cleanedLower.Contains(Strings.arR()) || cleanedLower.Contains(Strings.oR()) || cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.uJ()) || cleanedLower.Contains(Strings.arr()) || cleanedLower == Strings.arS() || cleanedLower == Strings.ars());
                if (isSearchInDocumentCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleSearchInDocumentCommand(doc, sel, cleanedMsg);
                    return;
                }

                bool isSectionBreakCommand = (cleanedLower.Contains(Strings.arT()) || cleanedLower.Contains(Strings.art()) || cleanedLower.Contains(Strings.arU()) || cleanedLower.Contains(Strings.aru()) || cleanedLower.Contains(Strings.arV()))
                    && (cleanedLower.Contains(Strings.aql()) || cleanedLower.Contains(Strings.aqM()) || cleanedLower.Contains(Strings.aqf()) || cleanedLower.Contains(Strings.aqG()) || cleanedLower == Strings.arv());
                if (isSectionBreakCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleSectionBreakCommand(doc, cleanedLower);
                    return;
                }

                bool isTableStyleCommand = (cleanedLower.Contains(Strings.arW()) || cleanedLower.Contains(Strings.arw()) || cleanedLower.Contains(Strings.arX()) || cleanedLower.Contains(Strings.arx()))
                    && (cleanedLower.Contains(Strings.Qj()) || cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aRD()) || cleanedLower == Strings.arW());
                if (isTableStyleCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleTableStyleCommand(doc, sel);
                    return;
                }

                bool isImageFormatCommand = (cleanedLower.Contains(Strings.aqt()) || cleanedLower.Contains(Strings.arY()))
                    && (cleanedLower.Contains(Strings.sM()) || cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.oR()) || cleanedLower.Contains(Strings.aRh()) || cleanedLower == Strings.ary());
                if (isImageFormatCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleImageFormatCommand(doc, sel);
                    return;
                }

                // The document-check group mixes substring and whole-message tests. Some keywords,
                // such as Strings.Nk() and Strings.arZ(), appear in both forms, so a message
                // consisting of that keyword alone also matches.
                bool isDocumentCheckCommand = cleanedLower.Contains(Strings.arZ()) || cleanedLower.Contains(Strings.Nk()) || cleanedLower.Contains(Strings.arz()) || cleanedLower.Contains(Strings.aSA()) || cleanedLower.Contains(Strings.aSa()) || cleanedLower.Contains(Strings.aSB()) || cleanedLower.Contains(Strings.aSb()) || cleanedLower == Strings.Nk() || cleanedLower == Strings.aSC() || cleanedLower == Strings.arZ();
                if (isDocumentCheckCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleDocumentCheckCommand(doc);
                    return;
                }

                bool isTranslateCommand = cleanedLower.Contains(Strings.aSc()) || cleanedLower.Contains(Strings.aSD()) || cleanedLower.Contains(Strings.aSd()) || cleanedLower.Contains(Strings.aSE()) || cleanedLower.Contains(Strings.aSe()) || cleanedLower.Contains(Strings.aSF()) || cleanedLower == Strings.aSf() || cleanedLower == Strings.aSG();
                if (isTranslateCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleTranslateCommand(doc, sel, cleanedLower);
                    return;
                }

                bool isConsistencyCheckCommand = cleanedLower.Contains(Strings.aSg()) || cleanedLower.Contains(Strings.aSH()) || cleanedLower.Contains(Strings.aSh()) || cleanedLower.Contains(Strings.Nm()) || cleanedLower.Contains(Strings.aSI()) || cleanedLower.Contains(Strings.aSi()) || cleanedLower.Contains(Strings.aSJ()) || cleanedLower == Strings.Nm() || cleanedLower == Strings.aSh();
                if (isConsistencyCheckCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleConsistencyCheckCommand(doc);
                    return;
                }

                // The comment-review, summary, abbreviation and numbering-fix checks below do not
                // call IsQuestionLike. A question that contains their keywords therefore runs the
                // command rather than reaching the agent.
                bool isCommentReviewCommand = cleanedLower.Contains(Strings.aSj()) || cleanedLower.Contains(Strings.aSK()) || cleanedLower == Strings.MO();
                if (isCommentReviewCommand)
                {
                    HandleCommentReviewCommand(doc, sel);
                    return;
                }

                bool isDocumentSummaryCommand = cleanedLower.Contains(Strings.NS()) || cleanedLower.Contains(Strings.aSk()) || cleanedLower.Contains(Strings.aSL()) || cleanedLower == Strings.NS();
                if (isDocumentSummaryCommand)
                {
                    HandleDocumentSummaryCommand(doc);
                    return;
                }

                bool isAbbreviationCommand = (cleanedLower.Contains(Strings.uI()) || cleanedLower.Contains(Strings.aSl()))
                    && (cleanedLower.Contains(Strings.aSM()) || cleanedLower.Contains(Strings.aSm()) || cleanedLower.Contains(Strings.aSN()));
                if (isAbbreviationCommand)
                {
                    HandleAbbreviationCommand(doc, sel);
                    return;
                }

                bool isNumberingFixCommand = cleanedLower.Contains(Strings.aSn()) || cleanedLower.Contains(Strings.aSO()) || cleanedLower.Contains(Strings.aSo());
                if (isNumberingFixCommand)
                {
                    HandleNumberingFixCommand(doc, sel, hasActiveSelection);
                    return;
                }

                bool isHyperlinkCommand = (cleanedLower.Contains(Strings.aSP()) || cleanedLower.Contains(Strings.aSp()) || cleanedLower.Contains(Strings.aSQ()))
                    && (cleanedLower.Contains(Strings.aSq()) || cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aSR()) || cleanedLower.Contains(Strings.aRD()) || cleanedLower == Strings.MU());
                if (isHyperlinkCommand && !IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    HandleHyperlinkCommand(doc, sel);
                    return;
                }

                // Text analysis pairs an action keyword with the same six keywords the grammar
                // check excludes. It has no question check, and it runs before the rewrite group
                // that uses those keywords too.
                bool isTextAnalysisCommand = (cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.oR()) || cleanedLower.Contains(Strings.aSr()) || cleanedLower.Contains(Strings.aQt()))
                    && (cleanedLower.Contains(Strings.aQO()) || cleanedLower.Contains(Strings.aQo()) || cleanedLower.Contains(Strings.Tj()) || cleanedLower.Contains(Strings.TK()) || cleanedLower.Contains(Strings.aQP()) || cleanedLower.Contains(Strings.aQp()));
                if (isTextAnalysisCommand)
                {
                    // With a selection, only the selected text is analyzed; otherwise the whole
                    // document body is. Text shorter than 10 characters after trimming gets an
                    // explanatory reply instead of an analysis.
                    string textToAnalyze = hasActiveSelection ? selText : doc.Content.Text;
                    if (string.IsNullOrEmpty(textToAnalyze) || textToAnalyze.Trim().Length < 10)
                    {
                        AddAiChatMessage(Strings.aSS());
                        return;
                    }
                    // The confirmation is posted after ExecuteWordAction returns.
                    ExecuteWordAction(Strings.aSs(), () => AnalyzeText(doc, textToAnalyze));
                    AddAiChatMessage(Strings.aST());
                    return;
                }

                // Rewrite needs a style keyword together with a creation keyword, or else review
                // mode (responseModeIndex 2). The !isTextAnalysisCommand term is always true here,
                // because a true value already returned above.
                bool isRewriteRequest = (cleanedLower.Contains(Strings.aQO()) || cleanedLower.Contains(Strings.aQo()) || cleanedLower.Contains(Strings.Tj()) || cleanedLower.Contains(Strings.TK()) || cleanedLower.Contains(Strings.aQP()) || cleanedLower.Contains(Strings.aQp()) || cleanedLower.Contains(Strings.Tb()) || cleanedLower.Contains(Strings.TC()))
                    && (cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aSt()) || cleanedLower.Contains(Strings.oT()) || cleanedLower.Contains(Strings.aSU()) || cleanedLower.Contains(Strings.aRx()) || cleanedLower.Contains(Strings.aSu()) || forceChat || responseModeIndex == 2)
                    && !isTextAnalysisCommand && !IsQuestionLike(cleanedLower, cleanedMsg);
                if (isRewriteRequest)
                {
                    await HandleRewriteRequestAsync(cleanedMsg, cleanedLower, doc, sel, selText, hasActiveSelection, forceChat || responseModeIndex == 2);
                    return;
                }

                // Selection improvement requires an action keyword plus one of three improve
                // keywords. Without a selection the user gets a prompt to select text, and the
                // call ends there.
                bool isSelectionImproveCommand = (cleanedLower.Contains(Strings.oq()) || cleanedLower.Contains(Strings.oR()) || cleanedLower.Contains(Strings.aSr()) || cleanedLower.Contains(Strings.aQt()))
                    && (cleanedLower.Contains(Strings.aQQ()) || cleanedLower.Contains(Strings.aQq()) || cleanedLower.Contains(Strings.aQR()));
                if (isSelectionImproveCommand)
                {
                    if (!hasActiveSelection)
                    {
                        AddAiChatMessage(Strings.aSV());
                        return;
                    }
                    ExecuteWordAction(Strings.aSv(), () => ImproveSelectedText(doc, sel));
                    AddAiChatMessage(Strings.aSW());
                    return;
                }

                // The review group reuses the creation keywords of the rewrite group. It excludes
                // messages already classed as selection improvement, which have returned by this
                // point.
                bool isReviewRequest = (cleanedLower.Contains(Strings.aQQ()) || cleanedLower.Contains(Strings.TX()) || cleanedLower.Contains(Strings.aRn()) || cleanedLower.Contains(Strings.Tx()))
                    && (cleanedLower.Contains(Strings.@or()) || cleanedLower.Contains(Strings.aSt()) || cleanedLower.Contains(Strings.oT()) || cleanedLower.Contains(Strings.aSU()) || cleanedLower.Contains(Strings.aRx()) || forceChat || responseModeIndex == 2)
                    && !isSelectionImproveCommand && !IsQuestionLike(cleanedLower, cleanedMsg);
                if (isReviewRequest)
                {
                    await HandleReviewRequestAsync(cleanedMsg, cleanedLower, doc, sel, selText, hasActiveSelection, forceChat || responseModeIndex == 2);
                    return;
                }

                // Chat starters are recognized only at the start of the message, and then only
                // when one of four keywords also appears anywhere in it.
                bool isChatStarter = (cleanedLower.StartsWith(Strings.aSw()) || cleanedLower.StartsWith(Strings.aSX()) || cleanedLower.StartsWith(Strings.aSx()))
                    && (cleanedLower.Contains(Strings.aSY()) || cleanedLower.Contains(Strings.aSy()) || cleanedLower.Contains(Strings.aSZ()) || cleanedLower.Contains(Strings.aSz()));
                if (isChatStarter)
                {
                    await HandleChatOnlyAsync(cleanedMsg, cleanedLower, doc, sel, selText, hasActiveSelection);
                    return;
                }

                // Selection edits are caught by eleven edit keywords unless Strings.ase() is
                // present. HandleSelectionEditAsync receives the selection flag and decides for
                // itself what to do without one.
                bool isSelectionEditRequest = (cleanedLower.Contains(Strings.rd()) || cleanedLower.Contains(Strings.asA()) || cleanedLower.Contains(Strings.asa()) || cleanedLower.Contains(Strings.asB()) || cleanedLower.Contains(Strings.asb()) || cleanedLower.Contains(Strings.asC()) || cleanedLower.Contains(Strings.asc()) || cleanedLower.Contains(Strings.asD()) || cleanedLower.Contains(Strings.asd()) || cleanedLower.Contains(Strings.aQI()) || cleanedLower.Contains(Strings.asE()))
                    && !cleanedLower.Contains(Strings.ase());
                if (isSelectionEditRequest)
                {
                    await HandleSelectionEditAsync(cleanedMsg, cleanedLower, doc, sel, selText, hasActiveSelection);
                    return;
                }

                // Review mode adds two routes. A message that starts with a creation keyword, and
                // contains none of the keywords the margin, font, spacing and table checks look
                // for, goes to the chat handler. Otherwise any active selection is handed to the
                // AI edit handler.
                if (responseModeIndex == 2)
                {
                    bool isCreateRequest = cleanedLower.StartsWith(Strings.@or()) || cleanedLower.StartsWith(Strings.aSt()) || cleanedLower.StartsWith(Strings.aSU()) || cleanedLower.StartsWith(Strings.aRx()) || cleanedLower.StartsWith(Strings.asF());
                    if (isCreateRequest && !cleanedLower.Contains(Strings.wJ()) && !cleanedLower.Contains(Strings.asf()) && !cleanedLower.Contains(Strings.asG()) && !cleanedLower.Contains(Strings.Qj()))
                    {
                        await HandleChatOnlyAsync(cleanedMsg, cleanedLower, doc, sel, selText, hasActiveSelection);
                        return;
                    }
                    if (hasActiveSelection)
                    {
                        await HandleSelectionEditAsync(cleanedMsg, cleanedLower, doc, sel, selText, hasActiveSelection);
                        return;
                    }
                }

                // Anything that reaches this point and looks like a question goes to the agent.
                // Non-questions fall through to the second tier.
                if (IsQuestionLike(cleanedLower, cleanedMsg))
                {
                    await HandleAgentRequestAsync(cleanedMsg, cleanedLower, doc, sel, selText, hasActiveSelection);
                    return;
                }
            }

            // Second tier. It is reached by non-question messages that no first-tier group took,
            // and directly by search-prefixed messages. From here on, lowerMsg and originalMessage
            // hold the cleaned text without the prefix. Every parser below therefore reads the
            // cleaned text, and the looser single-keyword checks do not test IsQuestionLike again.
            lowerMsg = cleanedLower;
            originalMessage = cleanedMsg;

            if (lowerMsg.Contains(Strings.asg()) || lowerMsg.Contains(Strings.asH()) || lowerMsg.Contains(Strings.ash()) || lowerMsg.Contains(Strings.asI()) || lowerMsg.Contains(Strings.asi()) || lowerMsg.Contains(Strings.asJ()))
            {
                // Word's own statistics are used, so the counts follow Word's rules for words,
                // characters and pages. Computing the page count can make Word repaginate the
                // document.
                int words = doc.ComputeStatistics(WdStatistic.wdStatisticWords);
                int characters = doc.ComputeStatistics(WdStatistic.wdStatisticCharacters);
                int charactersWithSpaces = doc.ComputeStatistics(WdStatistic.wdStatisticCharactersWithSpaces);
                int paragraphs = doc.ComputeStatistics(WdStatistic.wdStatisticParagraphs);
                int pages = doc.ComputeStatistics(WdStatistic.wdStatisticPages);
                // Reading time assumes 200 words per minute, rounds up, and never goes below one
                // minute. For example, 450 words gives 2.25, rounded up to 3, while an empty
                // document gives 0, raised to 1.
                int readingMinutes = Math.Max(1, (int)Math.Ceiling(words / 200d));
                // The format string receives the document name followed by six numbers in this
                // fixed order. Its placeholders must keep the same order.
                string statistics = string.Format(Strings.asj(), doc.Name, words, characters, charactersWithSpaces, paragraphs, pages, readingMinutes);
                AddAiChatMessage(statistics);
                return;
            }
            if (lowerMsg.Contains(Strings.aQd()) || lowerMsg.Contains(Strings.aQE()) || lowerMsg.Contains(Strings.aQe()) || lowerMsg == Strings.aQF() || lowerMsg == Strings.aQf() || lowerMsg == Strings.aQG())
            {
                HandleNavigationCommand(doc, sel, lowerMsg, originalMessage);
                return;
            }
            // Second-tier grammar check: a verb keyword, then one of six detail keywords, then the
            // absence of four keywords that belong to text analysis, selection improvement, tables
            // and spacing.
            if (lowerMsg.Contains(Strings.oq()) || lowerMsg.Contains(Strings.oR()))
            {
                if (lowerMsg.Contains(Strings.tS()) || lowerMsg.Contains(Strings.aQJ()) || lowerMsg.Contains(Strings.aQj()) || lowerMsg.Contains(Strings.aQK()) || lowerMsg.Contains(Strings.tr()) || lowerMsg == Strings.oq())
                {
                    if (!lowerMsg.Contains(Strings.aQO()) && !lowerMsg.Contains(Strings.aQQ()) && !lowerMsg.Contains(Strings.Qj()) && !lowerMsg.Contains(Strings.asG()))
                    {
                        HandleGrammarCheckCommand(doc, sel, hasActiveSelection, selText, lowerMsg);
                        return;
                    }
                }
            }
            if (lowerMsg.Contains(Strings.aQr()) || lowerMsg.Contains(Strings.aQs()) || lowerMsg.Contains(Strings.aQT()) || lowerMsg == Strings.aQX())
            {
                HandleHeadingNumberingCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.aQY()) || lowerMsg.Contains(Strings.aQy()) || lowerMsg.Contains(Strings.aQZ()))
            {
                HandleCaptionCommand(doc, sel, lowerMsg, originalMessage);
                return;
            }
            // Table of contents here matches three new substring keywords, or the two
            // whole-message keywords already used in the first tier.
            if (lowerMsg.Contains(Strings.asK()) || lowerMsg.Contains(Strings.ask()) || lowerMsg.Contains(Strings.asL()) || lowerMsg == Strings.aqc() || lowerMsg == Strings.aqD())
            {
                HandleTableOfContentsCommand(doc);
                return;
            }
            if (lowerMsg.Contains(Strings.aqd()) || lowerMsg.Contains(Strings.aqE()))
            {
                HandleAuditSitasiCommand(doc);
                return;
            }
            if (lowerMsg.Contains(Strings.mA()) || lowerMsg.Contains(Strings.aqm()) || (lowerMsg.Contains(Strings.aqj()) && lowerMsg.Contains(Strings.aqL())))
            {
                HandleMiringkanKataAsingCommand(doc, sel, hasActiveSelection);
                return;
            }
            if (lowerMsg.Contains(Strings.CP()) || lowerMsg.Contains(Strings.asl()) || lowerMsg.Contains(Strings.aqO()))
            {
                HandleCoverPageCommand(doc);
                return;
            }
            if (lowerMsg.Contains(Strings.aqT()) || lowerMsg.Contains(Strings.asM()) || lowerMsg.Contains(Strings.asm()))
            {
                HandleCitationFormatCommand(doc, sel, hasActiveSelection);
                return;
            }
            if (lowerMsg.Contains(Strings.aqt()) || (lowerMsg.Contains(Strings.Qj()) && lowerMsg.Contains(Strings.asN())))
            {
                HandleFormatTabelSpssApaCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.aqY()) || lowerMsg.Contains(Strings.aqy()) || lowerMsg.Contains(Strings.asn()))
            {
                HandleParagraphFormatCommand(doc, sel, hasActiveSelection);
                return;
            }
            if (lowerMsg.Contains(Strings.aqZ()))
            {
                HandleInsertSectionCommand(doc, sel, cleanedLower, cleanedMsg);
                return;
            }
            if (lowerMsg.Contains(Strings.aRa()) || lowerMsg.Contains(Strings.aRB()) || lowerMsg.Contains(Strings.asO()) || lowerMsg.Contains(Strings.aso()))
            {
                HandleListFormatCommand(doc, sel, cleanedLower);
                return;
            }
            // A message with Strings.aRb() plus a table keyword tries table insertion. If the
            // handler returns false, the message continues toward the later table-creation block,
            // which may still build a table.
            if (lowerMsg.Contains(Strings.aRb()))
            {
                if (lowerMsg.Contains(Strings.Qj()) || lowerMsg.Contains(Strings.PB()) || lowerMsg.Contains(Strings.QK()) || lowerMsg.Contains(Strings.Pb()))
                {
                    if (HandleTableInsertCommand(doc, sel, cleanedLower, cleanedMsg)) return;
                }
            }
            if (lowerMsg.Contains(Strings.asP()) || lowerMsg.Contains(Strings.aRe()) || lowerMsg.Contains(Strings.aRf()))
            {
                HandleFigureFormatCommand(doc, sel);
                return;
            }
            if ((lowerMsg.Contains(Strings.UT()) && lowerMsg.Contains(Strings.Uu())) || lowerMsg.Contains(Strings.aRg()) || lowerMsg.Contains(Strings.aRG()))
            {
                HandleAutoPageNumberingRomawiArabCommand(doc);
                return;
            }
            if (lowerMsg.Contains(Strings.aRK()) || lowerMsg.Contains(Strings.asp()) || lowerMsg.Contains(Strings.aRi()))
            {
                HandleBersihkanEnterBerlebihCommand(doc);
                return;
            }
            if (lowerMsg.Contains(Strings.aRn()) || lowerMsg.Contains(Strings.aRO()) || lowerMsg.Contains(Strings.asQ()))
            {
                HandleFootnoteCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.TX()) || lowerMsg.Contains(Strings.asq()) || lowerMsg.Contains(Strings.aRo()))
            {
                HandleSpellingCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.TT()))
            {
                HandleStyleCleanupCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.aRR()) || lowerMsg.Contains(Strings.aRr()) || lowerMsg.Contains(Strings.aRS()))
            {
                HandleQuoteFormatCommand(doc, sel, hasActiveSelection);
                return;
            }
            if (lowerMsg.Contains(Strings.aRv()) || lowerMsg.Contains(Strings.asR()) || lowerMsg.Contains(Strings.asr()))
            {
                HandleTableOfFiguresCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.aRW()) || lowerMsg.Contains(Strings.aRw()))
            {
                HandleListOfTablesCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.aRZ()) || lowerMsg.Contains(Strings.aRz()))
            {
                HandleAbstractCommand(doc);
                return;
            }
            if (lowerMsg.Contains(Strings.sL()) || lowerMsg.Contains(Strings.arB()) || lowerMsg.Contains(Strings.asS()))
            {
                HandleFormatDaftarPustakaCommand(doc, sel, hasActiveSelection);
                return;
            }
            if (lowerMsg.Contains(Strings.are()) || lowerMsg.Contains(Strings.arF()) || lowerMsg.Contains(Strings.arf()))
            {
                HandleEquationCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.arH()) || lowerMsg.Contains(Strings.arh()) || lowerMsg.Contains(Strings.ari()))
            {
                HandleAppendixCommand(doc, sel);
                return;
            }
            // Chapter formatting and section breaks both receive cleanedLower. It equals lowerMsg
            // here, because the two were made identical above.
            if (lowerMsg.Contains(Strings.arl()) || lowerMsg.Contains(Strings.ass()) || lowerMsg.Contains(Strings.arj()) || lowerMsg.Contains(Strings.arK()))
            {
                HandleChapterFormatCommand(doc, cleanedLower);
                return;
            }
            if (lowerMsg.Contains(Strings.arm()) || lowerMsg.Contains(Strings.arN()) || lowerMsg.Contains(Strings.asT()))
            {
                HandleHeaderFooterCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.ars()) || lowerMsg.Contains(Strings.arS()) || lowerMsg.Contains(Strings.ast()) || lowerMsg.Contains(Strings.asU()))
            {
                HandleSearchInDocumentCommand(doc, sel, cleanedMsg);
                return;
            }
            if (lowerMsg.Contains(Strings.arv()) || lowerMsg.Contains(Strings.arU()) || lowerMsg.Contains(Strings.aru()))
            {
                HandleSectionBreakCommand(doc, cleanedLower);
                return;
            }
            if (lowerMsg.Contains(Strings.arW()) || lowerMsg.Contains(Strings.arX()) || lowerMsg.Contains(Strings.arx()))
            {
                HandleTableStyleCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.arY()) || lowerMsg.Contains(Strings.asu()))
            {
                if (lowerMsg.Contains(Strings.sM()) || lowerMsg.Contains(Strings.oq()) || lowerMsg.Contains(Strings.oR()))
                {
                    HandleImageFormatCommand(doc, sel);
                    return;
                }
            }
            if (lowerMsg.Contains(Strings.arZ()) || lowerMsg.Contains(Strings.asV()) || lowerMsg.Contains(Strings.arz()) || lowerMsg.Contains(Strings.aSA()) || lowerMsg.Contains(Strings.aSa()))
            {
                HandleDocumentCheckCommand(doc);
                return;
            }
            if (lowerMsg.Contains(Strings.aSc()) || lowerMsg.Contains(Strings.aSD()) || lowerMsg.Contains(Strings.aSd()) || lowerMsg.Contains(Strings.aSE()) || lowerMsg.Contains(Strings.aSe()))
            {
                HandleTranslateCommand(doc, sel, cleanedLower);
                return;
            }
            if (lowerMsg.Contains(Strings.aSg()) || lowerMsg.Contains(Strings.aSH()) || lowerMsg.Contains(Strings.aSh()) || lowerMsg.Contains(Strings.aSi()) || lowerMsg.Contains(Strings.asv()))
            {
                HandleConsistencyCheckCommand(doc);
                return;
            }
            if (lowerMsg.Contains(Strings.aSj()) || lowerMsg.Contains(Strings.aSK()))
            {
                HandleCommentReviewCommand(doc, sel);
                return;
            }
            if (lowerMsg.Contains(Strings.NS()) || lowerMsg.Contains(Strings.aSk()) || lowerMsg.Contains(Strings.aSL()))
            {
                HandleDocumentSummaryCommand(doc);
                return;
            }
            if (lowerMsg.Contains(Strings.uI()) || lowerMsg.Contains(Strings.aSl()))
            {
                if (lowerMsg.Contains(Strings.aSM()) || lowerMsg.Contains(Strings.aSm()))
                {
                    HandleAbbreviationCommand(doc, sel);
                    return;
                }
            }
            if (lowerMsg.Contains(Strings.aSn()) || lowerMsg.Contains(Strings.aSO()))
            {
                HandleNumberingFixCommand(doc, sel, hasActiveSelection);
                return;
            }
            if (lowerMsg.Contains(Strings.aSP()) || lowerMsg.Contains(Strings.aSp()) || lowerMsg.Contains(Strings.aSQ()))
            {
                HandleHyperlinkCommand(doc, sel);
                return;
            }

            // A text-format command matches one of six direct keywords, or one keyword from each
            // of three groups. Several keywords in these groups (Strings.UI(), Strings.UJ(),
            // Strings.Ul(), Strings.UN(), Strings.UP(), Strings.UQ()) are the replacement values
            // of the normalization chain. Spelling variants rewritten by those Replace calls
            // therefore land on them.
            bool isTextFormatCommand = lowerMsg.Contains(Strings.uJ()) || lowerMsg.Contains(Strings.asW()) || lowerMsg.Contains(Strings.asw()) || lowerMsg.Contains(Strings.asX()) || lowerMsg.Contains(Strings.asx()) || lowerMsg.Contains(Strings.asY())
                || ((lowerMsg.Contains(Strings.aRX()) || lowerMsg.Contains(Strings.asy()) || lowerMsg.Contains(Strings.asZ()) || lowerMsg.Contains(Strings.UI()) || lowerMsg.Contains(Strings.Uq()))
                    && (lowerMsg.Contains(Strings.UP()) || lowerMsg.Contains(Strings.UQ()) || lowerMsg.Contains(Strings.uk()) || lowerMsg.Contains(Strings.asz()))
                    && (lowerMsg.Contains(Strings.Ul()) || lowerMsg.Contains(Strings.UJ()) || lowerMsg.Contains(Strings.UN()) || lowerMsg.Contains(Strings.ug()) || lowerMsg.Contains(Strings.uH()) || lowerMsg.Contains(Strings.uM())));
            if (isTextFormatCommand)
            {
                ApplyTextFormatCommand(doc, sel, cleanedMsg);
                return;
            }
            // Bold and italic together need a keyword from each of two pairs. This block comes
            // before the single-emphasis blocks, so a combined request is not taken as only one of
            // the two.
            if (lowerMsg.Contains(Strings.Uq()) || lowerMsg.Contains(Strings.UR()))
            {
                if (lowerMsg.Contains(Strings.UI()) || lowerMsg.Contains(Strings.US()))
                {
                    ApplyBoldItalicCommand(doc, sel, cleanedMsg);
                    return;
                }
            }
            // The boolean passed to ApplyEmphasisCommand picks between the two emphasis kinds.
            // true goes with the Strings.Uq(), Strings.UR() and Strings.Ur() keywords, and false
            // goes with Strings.UI(), Strings.US() and Strings.Us().
            if (lowerMsg.Contains(Strings.Uq()) || lowerMsg.Contains(Strings.UR()) || lowerMsg.Contains(Strings.Ur()))
            {
                ApplyEmphasisCommand(doc, sel, true, cleanedMsg);
                return;
            }
            if (lowerMsg.Contains(Strings.UI()) || lowerMsg.Contains(Strings.US()) || lowerMsg.Contains(Strings.Us()))
            {
                ApplyEmphasisCommand(doc, sel, false, cleanedMsg);
                return;
            }
            // Whole-document presets run through ExecuteWordAction with a label from Strings, and
            // a fixed confirmation follows. These presets take no parameters from the message.
            if (lowerMsg.Contains(Strings.aTA()) || lowerMsg.Contains(Strings.aTa()))
            {
                ExecuteWordAction(Strings.aTB(), () => ApplyStandardThesisFormat(doc));
                AddAiChatMessage(Strings.aTb());
                return;
            }
            if (lowerMsg.Contains(Strings.aTC()) || lowerMsg.Contains(Strings.aTc()))
            {
                ExecuteWordAction(Strings.aTD(), () => ApplyStandardHeadingStyles(doc));
                AddAiChatMessage(Strings.aTd());
                return;
            }
            if (lowerMsg.Contains(Strings.aTE()) || lowerMsg.Contains(Strings.aRj()) || lowerMsg.Contains(Strings.aTe()) || lowerMsg.Contains(Strings.aTF()))
            {
                // The lambda writes the number of removed spaces into this local, and the next
                // line formats it into the reply.
                int removedSpaces = 0;
                ExecuteWordAction(Strings.sR(), () => removedSpaces = RemoveDoubleSpaces(doc));
                AddAiChatMessage(string.Format(Strings.aTf(), removedSpaces));
                return;
            }
            if (lowerMsg.Contains(Strings.aTG()) || lowerMsg.Contains(Strings.aRi()) || lowerMsg.Contains(Strings.aTg()) || lowerMsg.Contains(Strings.aTH()))
            {
                // Empty paragraphs, highlights and revisions each use the same pattern: one
                // labelled action, then a fixed confirmation message.
                ExecuteWordAction(Strings.aTh(), () => RemoveEmptyParagraphs(doc));
                AddAiChatMessage(Strings.aTI());
                return;
            }
            if (lowerMsg.Contains(Strings.aTi()) || lowerMsg.Contains(Strings.aTJ()) || lowerMsg.Contains(Strings.aTj()) || lowerMsg.Contains(Strings.aTK()))
            {
                ExecuteWordAction(Strings.aTk(), () => RemoveHighlights(doc));
                AddAiChatMessage(Strings.aTL());
                return;
            }
            if (lowerMsg.Contains(Strings.aTl()) || lowerMsg.Contains(Strings.aTM()) || lowerMsg.Contains(Strings.aTm()))
            {
                ExecuteWordAction(Strings.aTN(), () => AcceptAllRevisions(doc));
                AddAiChatMessage(Strings.aTn());
                return;
            }
            if (lowerMsg.Contains(Strings.aTO()) || lowerMsg.Contains(Strings.aTo()))
            {
                // The comment count is taken before the delete action runs, so the reply reports
                // how many comments existed.
                int commentCount = doc.Comments.Count;
                ExecuteWordAction(Strings.aTP(), () => DeleteAllComments(doc));
                AddAiChatMessage(string.Format(Strings.aTp(), commentCount));
                return;
            }

            // Margin branch, entered on the margin keyword or a regex hit. If no side ends up
            // positive, the branch does nothing and the message goes on to the font check.
            if (lowerMsg.Contains(Strings.wJ()) || Regex.IsMatch(lowerMsg, Strings.aTQ()))
            {
                // -1 marks a side the message did not mention. Only values above zero are treated
                // as requested.
                float topCm = -1f;
                float leftCm = -1f;
                float rightCm = -1f;
                float bottomCm = -1f;
                Match topMatch = Regex.Match(lowerMsg, Strings.aTq());
                Match leftMatch = Regex.Match(lowerMsg, Strings.aTR());
                Match rightMatch = Regex.Match(lowerMsg, Strings.aTr());
                Match bottomMatch = Regex.Match(lowerMsg, Strings.aTS());
                // Per-side patterns take priority, each capturing its number in group 1. Sides
                // without a match keep -1. ParseFloat falls back to 0 on bad text, and 0 is not
                // applied.
                if (topMatch.Success || leftMatch.Success || rightMatch.Success || bottomMatch.Success)
                {
                    if (topMatch.Success)
                    {
                        topCm = ParseFloat(topMatch.Groups[1].Value, 0f);
                    }
                    if (leftMatch.Success)
                    {
                        leftCm = ParseFloat(leftMatch.Groups[1].Value, 0f);
                    }
                    if (rightMatch.Success)
                    {
                        rightCm = ParseFloat(rightMatch.Groups[1].Value, 0f);
                    }
                    if (bottomMatch.Success)
                    {
                        bottomCm = ParseFloat(bottomMatch.Groups[1].Value, 0f);
                    }
                }
                else
                {
                    // The all-four pattern fills groups 1 to 4 in the order top, left, right,
                    // bottom.
                    Match allFourMatch = Regex.Match(lowerMsg, Strings.aTs());
                    if (allFourMatch.Success)
                    {
                        topCm = ParseFloat(allFourMatch.Groups[1].Value, 0f);
                        leftCm = ParseFloat(allFourMatch.Groups[2].Value, 0f);
                        rightCm = ParseFloat(allFourMatch.Groups[3].Value, 0f);
                        bottomCm = ParseFloat(allFourMatch.Groups[4].Value, 0f);
                    }
                    else if (lowerMsg.Contains(Strings.aQj()) || lowerMsg.Contains(Strings.aTT()))
                    {
                        topCm = 4f;
                        leftCm = 4f;
                        rightCm = 3f;
                        bottomCm = 3f;
                    }
                    else if (lowerMsg.Contains(Strings.aTt()))
                    {
                        topCm = 2.54f;
                        leftCm = 2.54f;
                        rightCm = 2.54f;
                        bottomCm = 2.54f;
                    }
                    else if (lowerMsg.Contains(Strings.aTU()) || lowerMsg.Contains(Strings.aTu()))
                    {
                        topCm = 1.27f;
                        leftCm = 1.27f;
                        rightCm = 1.27f;
                        bottomCm = 1.27f;
                    }
                    else if (lowerMsg.Contains(Strings.aTV()))
                    {
                        topCm = 2.54f;
                        bottomCm = 2.54f;
                        leftCm = 1.91f;
                        rightCm = 1.91f;
                    }
                    else
                    {
                        // A single number sets all four sides, but only when it parses to a value
                        // above zero.
                        Match singleMatch = Regex.Match(lowerMsg, Strings.aTv());
                        if (singleMatch.Success)
                        {
                            float allCm = ParseFloat(singleMatch.Groups[1].Value, 0f);
                            if (allCm > 0f)
                            {
                                topCm = allCm;
                                leftCm = allCm;
                                rightCm = allCm;
                                bottomCm = allCm;
                            }
                        }
                    }
                }
                if (topCm > 0f || leftCm > 0f || rightCm > 0f || bottomCm > 0f)
                {
                    // ApplyPageMargins receives -1 for every side that was not requested.
                    ExecuteWordAction(Strings.aTW(), () => ApplyPageMargins(doc, topCm, leftCm, rightCm, bottomCm));
                    // Sides that were not given are shown from the document's current margin,
                    // converted from points to centimeters at 28.3465 points per cm. For example,
                    // a TopMargin of 85.04 pt shows as 3.0. These values are read after the
                    // action, so they reflect the updated page setup.
                    float shownTop = topCm > 0f ? topCm : doc.PageSetup.TopMargin / 28.3465f;
                    float shownLeft = leftCm > 0f ? leftCm : doc.PageSetup.LeftMargin / 28.3465f;
                    float shownRight = rightCm > 0f ? rightCm : doc.PageSetup.RightMargin / 28.3465f;
                    float shownBottom = bottomCm > 0f ? bottomCm : doc.PageSetup.BottomMargin / 28.3465f;
                    // A suffix is appended to the base format when certain keywords appear. The
                    // format then receives the four shown values, top, left, right and bottom, in
                    // that order.
                    string marginFormat = Strings.aTw() + (lowerMsg.Contains(Strings.afI()) ? Strings.aTx() : (lowerMsg.Contains(Strings.app()) || lowerMsg.Contains(Strings.apQ())) ? Strings.aTX() : string.Empty);
                    AddAiChatMessage(string.Format(marginFormat, shownTop, shownLeft, shownRight, shownBottom));
                    return;
                }
            }

            bool isFontCommand = lowerMsg.Contains(Strings.asf()) || lowerMsg.Contains(Strings.aTY()) || lowerMsg.Contains(Strings.aTy()) || Regex.IsMatch(lowerMsg, Strings.aTZ());
            if (isFontCommand)
            {
                string fontName = null;
                float fontSize = -1f;
                // The first array entry whose lowercase form occurs anywhere in the message is
                // taken. The order of the array therefore decides between names that could both
                // match.
                string[] knownFonts = new string[]
                {
                    Strings.di(), Strings.agM(), Strings.aHD(), Strings.aHF(), Strings.aHf(), Strings.aTz(),
                    Strings.atA(), Strings.ata(), Strings.atB(), Strings.atb(), Strings.atC()
                };
                foreach (string font in knownFonts)
                {
                    if (lowerMsg.IndexOf(font.ToLowerInvariant()) >= 0)
                    {
                        fontName = font;
                        break;
                    }
                }
                // Every number match is checked in turn, and the first one between 8 and 72 points
                // inclusive is kept. For example, matches "3" and then "12" give 12, because 3 is
                // out of range. Text that does not parse becomes 0 and is skipped.
                foreach (Match sizeMatch in Regex.Matches(lowerMsg, Strings.atc()))
                {
                    float size = ParseFloat(sizeMatch.Groups[1].Value, 0f);
                    if (size >= 8f && size <= 72f)
                    {
                        fontSize = size;
                        break;
                    }
                }
                // Either a font name or a size is enough to act. A missing name stays null and a
                // missing size stays -1, for ApplyFont to interpret.
                if (!string.IsNullOrEmpty(fontName) || fontSize > 0f)
                {
                    // Here any non-blank selected text counts as a target, unlike the spacing
                    // check below, which needs more than two characters.
                    bool applyToSelection = sel != null && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 0;
                    ExecuteWordAction(Strings.atD(), () => ApplyFont(doc, sel, applyToSelection, fontName, fontSize));
                    string target = applyToSelection ? Strings.atE() : Strings.atd();
                    // The details string joins a name part and a size part, with a separator only
                    // when both exist. With only a size it is the size prefix, the number and the
                    // suffix.
                    string details = (fontName != null ? Strings.ate() + fontName : string.Empty)
                        + (fontName != null && fontSize > 0f ? Strings.Py() : string.Empty)
                        + (fontSize > 0f ? Strings.atF() + fontSize + Strings.atf() : string.Empty);
                    AddAiChatMessage(string.Format(Strings.atG(), target, details));
                    return;
                }
            }

            if (lowerMsg.Contains(Strings.asG()) || lowerMsg.Contains(Strings.atg()) || lowerMsg.Contains(Strings.atH()))
            {
                float spacingValue = -1f;
                // The default rule, Multiple, is used with spacingValue for 1.15, 1.25 and parsed
                // numbers. The three preset rules (1.5, double, single) leave spacingValue at -1.
                WdLineSpacing spacingRule = WdLineSpacing.wdLineSpaceMultiple;
                string spacingLabel = string.Empty;
                if (lowerMsg.Contains(Strings.afI()) || lowerMsg.Contains(Strings.ath()) || lowerMsg.Contains(Strings.atI()))
                {
                    spacingRule = WdLineSpacing.wdLineSpace1pt5;
                    spacingLabel = Strings.afI();
                }
                else if (lowerMsg.Contains(Strings.ati()) || lowerMsg.Contains(Strings.Ft()) || lowerMsg.Contains(Strings.app()) || lowerMsg.Contains(Strings.apQ()) || lowerMsg.Contains(Strings.atJ()))
                {
                    spacingRule = WdLineSpacing.wdLineSpaceDouble;
                    spacingLabel = Strings.atj();
                }
                else if (lowerMsg.Contains(Strings.aff()) || lowerMsg.Contains(Strings.atK()))
                {
                    spacingValue = 1.15f;
                    spacingLabel = Strings.aff();
                }
                else if (lowerMsg.Contains(Strings.afh()) || lowerMsg.Contains(Strings.atk()))
                {
                    spacingValue = 1.25f;
                    spacingLabel = Strings.afh();
                }
                else if (lowerMsg.Contains(Strings.afF()) || lowerMsg.Contains(Strings.u()) || lowerMsg.Contains(Strings.atL()) || lowerMsg.Contains(Strings.atl()) || lowerMsg.Contains(Strings.atM()))
                {
                    spacingRule = WdLineSpacing.wdLineSpaceSingle;
                    spacingLabel = Strings.atm();
                }
                else
                {
                    // The same general number pattern, Strings.atN(), is reused by the indent
                    // parser below.
                    Match spacingMatch = Regex.Match(lowerMsg, Strings.atN());
                    if (spacingMatch.Success)
                    {
                        spacingValue = ParseFloat(spacingMatch.Groups[1].Value, 0f);
                        spacingLabel = spacingValue.ToString(Strings.atn());
                    }
                }
                // spacingLabel stays empty only when neither a preset keyword nor a number
                // matched. In that case nothing is applied and the message continues to the
                // alignment check.
                if (!string.IsNullOrEmpty(spacingLabel))
                {
                    // The selection counts only with more than two trimmed characters; otherwise
                    // spacing applies to the whole document.
                    bool applyToSelection = sel != null && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 2;
                    ExecuteWordAction(Strings.atO() + spacingLabel, () => ApplyLineSpacing(doc, sel, applyToSelection, spacingRule, spacingValue));
                    AddAiChatMessage(string.Format(Strings.ato(), applyToSelection ? Strings.atp() : Strings.atP(), spacingLabel));
                    return;
                }
            }

            if (lowerMsg.Contains(Strings.atQ()) || lowerMsg.Contains(Strings.atq()) || lowerMsg.Contains(Strings.ug()) || lowerMsg.Contains(Strings.atR()))
            {
                // The alignment stays null until a direction keyword is found. Justify is tested
                // first, then center, right and left.
                WdParagraphAlignment? alignment = null;
                string alignmentLabel = string.Empty;
                if (lowerMsg.Contains(Strings.atq()) || lowerMsg.Contains(Strings.atr()) || lowerMsg.Contains(Strings.atS()) || lowerMsg.Contains(Strings.ats()) || lowerMsg.Contains(Strings.atT()))
                {
                    alignment = WdParagraphAlignment.wdAlignParagraphJustify;
                    alignmentLabel = Strings.att();
                }
                else if (lowerMsg.Contains(Strings.UN()) || lowerMsg.Contains(Strings.ug()))
                {
                    alignment = WdParagraphAlignment.wdAlignParagraphCenter;
                    alignmentLabel = Strings.atU();
                }
                else if (lowerMsg.Contains(Strings.UJ()) || lowerMsg.Contains(Strings.uH()))
                {
                    alignment = WdParagraphAlignment.wdAlignParagraphRight;
                    alignmentLabel = Strings.atu();
                }
                else if (lowerMsg.Contains(Strings.Ul()) || lowerMsg.Contains(Strings.uM()))
                {
                    alignment = WdParagraphAlignment.wdAlignParagraphLeft;
                    alignmentLabel = Strings.atV();
                }
                // A message that passed the outer gate but named no direction falls through to the
                // indent check.
                if (alignment.HasValue)
                {
                    bool applyToSelection = sel != null && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 0;
                    ExecuteWordAction(Strings.atv() + alignmentLabel, () => ApplyAlignment(doc, sel, applyToSelection, alignment.Value));
                    AddAiChatMessage(string.Format(Strings.atW(), applyToSelection ? Strings.atX() : Strings.atw(), alignmentLabel));
                    return;
                }
            }

            if (lowerMsg.Contains(Strings.atx()) || lowerMsg.Contains(Strings.atY()) || lowerMsg.Contains(Strings.aty()))
            {
                bool applyToSelection = sel != null && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 0;
                // The target ParagraphFormat is chosen before the action runs and captured by the
                // lambdas: the selection's format, or the whole document content's format.
                ParagraphFormat paragraphFormat = applyToSelection ? sel.ParagraphFormat : doc.Content.ParagraphFormat;
                // Removal keywords are checked before any number is parsed, so a removal request
                // that contains a number still removes the indent.
                if (lowerMsg.Contains(Strings.atZ()) || lowerMsg.Contains(Strings.arc()))
                {
                    ExecuteWordAction(Strings.atz(), () => RemoveFirstLineIndent(paragraphFormat));
                    AddAiChatMessage(Strings.aUA());
                    return;
                }
                // The default indent is 1.27 cm, used when neither the dedicated indent pattern
                // nor the general number pattern matches.
                float indentCm = 1.27f;
                Match indentMatch = Regex.Match(lowerMsg, Strings.aUa());
                if (indentMatch.Success)
                {
                    indentCm = ParseFloat(indentMatch.Groups[1].Value, 0f);
                }
                else
                {
                    Match numberMatch = Regex.Match(lowerMsg, Strings.atN());
                    if (numberMatch.Success)
                    {
                        indentCm = ParseFloat(numberMatch.Groups[1].Value, 0f);
                    }
                }
                ExecuteWordAction(Strings.aUB(), () => ApplyFirstLineIndent(paragraphFormat, indentCm));
                AddAiChatMessage(string.Format(Strings.aUb(), indentCm));
                return;
            }

            // The replace patterns run on the original-case cleaned text, with IgnoreCase. The
            // captured search and replacement strings therefore keep the user's casing. The second
            // pattern is tried only when the first fails.
            Match replaceMatch = Regex.Match(originalMessage, Strings.aUC(), RegexOptions.IgnoreCase);
            Match altReplaceMatch = !replaceMatch.Success ? Regex.Match(originalMessage, Strings.aUc(), RegexOptions.IgnoreCase) : null;
            if (replaceMatch.Success || (altReplaceMatch != null && altReplaceMatch.Success))
            {
                // Group 1 is the text to find and group 2 its replacement, taken from whichever
                // pattern matched.
                string findText = replaceMatch.Success ? replaceMatch.Groups[1].Value : altReplaceMatch.Groups[1].Value;
                string replaceText = replaceMatch.Success ? replaceMatch.Groups[2].Value : altReplaceMatch.Groups[2].Value;
                // An empty search string skips replacement and lets the message continue. An empty
                // replacement is allowed and is passed on as is.
                if (!string.IsNullOrEmpty(findText))
                {
                    int replacedCount = 0;
                    ExecuteWordAction(Strings.aUD(), () => replacedCount = ReplaceAllText(doc, findText, replaceText));
                    AddAiChatMessage(string.Format(Strings.aUd(), replacedCount, findText, replaceText));
                    return;
                }
            }

            if (lowerMsg.Contains(Strings.Xy()) || lowerMsg.Contains(Strings.aUE()) || lowerMsg.Contains(Strings.aUe()) || lowerMsg.Contains(Strings.aUF()) || lowerMsg.Contains(Strings.aUf()) || lowerMsg.Contains(Strings.aUG()))
            {
                // Changing letter case needs non-blank selected text; without it the user is told
                // to select something first.
                if (sel == null || string.IsNullOrEmpty(sel.Text) || sel.Text.Trim().Length == 0)
                {
                    AddAiChatMessage(Strings.aUg());
                    return;
                }
                // Title case of each word is the default when no upper, lower or sentence keyword
                // is found.
                WdCharacterCase caseType = WdCharacterCase.wdTitleWord;
                string caseLabel = Strings.aUH();
                if ((lowerMsg.Contains(Strings.tr()) && (lowerMsg.Contains(Strings.aUh()) || lowerMsg.Contains(Strings.Xy()))) || lowerMsg.Contains(Strings.aUF()))
                {
                    caseType = WdCharacterCase.wdUpperCase;
                    caseLabel = Strings.aUI();
                }
                else if (lowerMsg.Contains(Strings.aUi()) || lowerMsg.Contains(Strings.aUf()))
                {
                    caseType = WdCharacterCase.wdLowerCase;
                    caseLabel = Strings.aUJ();
                }
                else if (lowerMsg.Contains(Strings.aUj()) || lowerMsg.Contains(Strings.aUK()))
                {
                    caseType = WdCharacterCase.wdTitleSentence;
                    caseLabel = Strings.aUk();
                }
                ExecuteWordAction(Strings.aUL(), () => ApplyCharacterCase(sel, caseType));
                AddAiChatMessage(string.Format(Strings.aUl(), caseLabel));
                return;
            }

            bool isInTable = false;
            try
            {
                // Information returns an object that is cast to bool here. Any exception from this
                // COM call is swallowed, leaving isInTable false, so the table branch is skipped.
                isInTable = sel != null && (bool)sel.Information[WdInformation.wdWithInTable];
            }
            catch
            {
            }
            if (isInTable && sel.Tables != null && sel.Tables.Count > 0)
            {
                // Word collections are 1-based, so this is the first table touching the selection.
                Table table = sel.Tables[1];
                if (lowerMsg.Contains(Strings.aUM()) || lowerMsg.Contains(Strings.aUm()) || lowerMsg.Contains(Strings.aUN()))
                {
                    ExecuteWordAction(Strings.aUn(), () => ApplyTableBorders(table));
                    AddAiChatMessage(Strings.aUO());
                    // Each table action sets the shared intent value to Strings.aUo(). Table
                    // insertion below sets the same value.
                    SidebarWpfView.lastQuizIntentType = Strings.aUo();
                    return;
                }
                if (lowerMsg.Contains(Strings.aUP()) || lowerMsg.Contains(Strings.aUp()) || lowerMsg.Contains(Strings.aUQ()) || lowerMsg.Contains(Strings.aUq()) || lowerMsg.Contains(Strings.aUR()))
                {
                    ExecuteWordAction(Strings.aUr(), () => ApplyTableHeaderStyle(table));
                    AddAiChatMessage(Strings.aUS());
                    SidebarWpfView.lastQuizIntentType = Strings.aUo();
                    return;
                }
                // Auto-fit needs Strings.uk() together with one of four fit keywords.
                if (lowerMsg.Contains(Strings.uk()))
                {
                    if (lowerMsg.Contains(Strings.aUs()) || lowerMsg.Contains(Strings.aUT()) || lowerMsg.Contains(Strings.aUt()) || lowerMsg.Contains(Strings.aUU()))
                    {
                        ExecuteWordAction(Strings.aUu(), () => AutoFitTable(table));
                        AddAiChatMessage(Strings.aUV());
                        SidebarWpfView.lastQuizIntentType = Strings.aUo();
                        return;
                    }
                }
                if (lowerMsg.Contains(Strings.asN()) || lowerMsg.Contains(Strings.aQj()) || (lowerMsg.Contains(Strings.oR()) && lowerMsg.Contains(Strings.Qj())) || lowerMsg.Contains(Strings.aUv()))
                {
                    ExecuteWordAction(Strings.pK(), () => ApplyApaTableStyle(table));
                    AddAiChatMessage(Strings.aUW());
                    SidebarWpfView.lastQuizIntentType = Strings.aUo();
                    return;
                }
            }

            // Table creation runs whether or not the cursor is inside a table. Strings.aUw()
            // switches to building a table from the selected text.
            if (lowerMsg.Contains(Strings.Qj()) || lowerMsg.Contains(Strings.QK()))
            {
                if (lowerMsg.Contains(Strings.aUw()))
                {
                    ExecuteWordAction(Strings.aUX(), () => InsertTableFromSelection(doc, sel));
                    AddAiChatMessage(Strings.aUx());
                    return;
                }
                // The default size is 4 rows by 3 columns when no numbers are given.
                int rows = 4;
                int columns = 3;
                // A combined size pattern captures rows in group 1 and columns in group 2.
                // Otherwise, separate row and column patterns each capture group 1.
                Match sizeMatch = Regex.Match(lowerMsg, Strings.aUY());
                if (sizeMatch.Success)
                {
                    rows = int.Parse(sizeMatch.Groups[1].Value);
                    columns = int.Parse(sizeMatch.Groups[2].Value);
                }
                else
                {
                    Match rowMatch = Regex.Match(lowerMsg, Strings.aUy());
                    Match columnMatch = Regex.Match(lowerMsg, Strings.aUZ());
                    if (rowMatch.Success)
                    {
                        rows = int.Parse(rowMatch.Groups[1].Value);
                    }
                    if (columnMatch.Success)
                    {
                        columns = int.Parse(columnMatch.Groups[1].Value);
                    }
                }
                // Sizes are clamped: fewer than one row or column becomes 3, and the maximum is
                // 100 rows and 20 columns. For example, 0 rows becomes 3, and 35 columns becomes
                // 20.
                if (rows < 1)
                {
                    rows = 3;
                }
                if (columns < 1)
                {
                    columns = 3;
                }
                if (rows > 100)
                {
                    rows = 100;
                }
                if (columns > 20)
                {
                    columns = 20;
                }
                // Header names are read from the original-case text and split on comma, semicolon
                // or pipe, with empty entries dropped. Their count then sets the column count
                // after the clamp. For example, "Nama; Nilai | Ket" gives 3 columns.
                string[] headers = null;
                Match headerMatch = Regex.Match(originalMessage, Strings.aUz(), RegexOptions.IgnoreCase);
                if (headerMatch.Success)
                {
                    headers = headerMatch.Groups[1].Value.Split(new char[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (headers.Length > 0)
                    {
                        columns = headers.Length;
                    }
                }
                ExecuteWordAction(Strings.auA(), () => InsertTable(doc, sel, rows, columns, headers));
                SidebarWpfView.lastQuizIntentType = Strings.aUo();
                // The reply reports rows and columns after clamping and the header override.
                AddAiChatMessage(string.Format(Strings.aua(), rows, columns));
                return;
            }

            // Format audit is the handler that the cover-page exclusion in the first tier leaves
            // Strings.aqq() for.
            if (lowerMsg.Contains(Strings.aqq()) || lowerMsg.Contains(Strings.auB()) || lowerMsg.Contains(Strings.aub()) || lowerMsg.Contains(Strings.auC()) || lowerMsg.Contains(Strings.auc()))
            {
                HandleAuditFormatCommand(doc);
                return;
            }

            // Superscript, italic, subscript and underline each need non-empty selection text.
            // Without it, the message does not stop here and continues to the heading checks.
            if (lowerMsg.Contains(Strings.auF()) || lowerMsg.Contains(Strings.auf()))
            {
                if (sel != null && !string.IsNullOrEmpty(sel.Text))
                {
                    ExecuteWordAction(Strings.auG(), () => SetSelectionSuperscript(sel));
                    AddAiChatMessage(Strings.aug());
                    return;
                }
            }
            if (lowerMsg.Contains(Strings.aqj()) || lowerMsg.Contains(Strings.aqK()))
            {
                if (sel != null && !string.IsNullOrEmpty(sel.Text))
                {
                    ExecuteWordAction(Strings.auH(), () => ItalicizeSelection(sel));
                    AddAiChatMessage(Strings.auh());
                    return;
                }
            }
            if (lowerMsg.Contains(Strings.auI()) || lowerMsg.Contains(Strings.aui()))
            {
                if (sel != null && !string.IsNullOrEmpty(sel.Text))
                {
                    ExecuteWordAction(Strings.auJ(), () => SetSelectionSubscript(sel));
                    AddAiChatMessage(Strings.auj());
                    return;
                }
            }
            if (lowerMsg.Contains(Strings.auK()) || lowerMsg.Contains(Strings.auk()))
            {
                if (sel != null && !string.IsNullOrEmpty(sel.Text))
                {
                    ExecuteWordAction(Strings.auL(), () => UnderlineSelection(sel));
                    AddAiChatMessage(Strings.aul());
                    return;
                }
            }

            // Heading levels 1 to 5 match a direct keyword, or Strings.aun() paired with a level
            // keyword. The matching style is applied to the selection and a confirmation follows.
            if (lowerMsg.Contains(Strings.auM()) || lowerMsg.Contains(Strings.aum()) || lowerMsg.Contains(Strings.auN()) || (lowerMsg.Contains(Strings.aun()) && lowerMsg.Contains(Strings.jY())))
            {
                ApplyHeading1Style(sel);
                AddAiChatMessage(Strings.auO());
                return;
            }
            if (lowerMsg.Contains(Strings.auo()) || lowerMsg.Contains(Strings.auP()) || lowerMsg.Contains(Strings.aup()) || (lowerMsg.Contains(Strings.aun()) && (lowerMsg.Contains(Strings.KG()) || lowerMsg.Contains(Strings.gv()))))
            {
                ApplyHeading2Style(sel);
                AddAiChatMessage(Strings.auQ());
                return;
            }
            if (lowerMsg.Contains(Strings.auq()) || lowerMsg.Contains(Strings.auR()) || lowerMsg.Contains(Strings.aur()) || (lowerMsg.Contains(Strings.aun()) && lowerMsg.Contains(Strings.cs())))
            {
                ApplyHeading3Style(sel);
                AddAiChatMessage(Strings.auS());
                return;
            }
            if (lowerMsg.Contains(Strings.aus()) || lowerMsg.Contains(Strings.auT()) || lowerMsg.Contains(Strings.aut()) || (lowerMsg.Contains(Strings.aun()) && (lowerMsg.Contains(Strings.KN()) || lowerMsg.Contains(Strings.Kn()))))
            {
                ApplyHeading4Style(sel);
                AddAiChatMessage(Strings.auU());
                return;
            }
            if (lowerMsg.Contains(Strings.auu()) || lowerMsg.Contains(Strings.auV()) || lowerMsg.Contains(Strings.auv()) || (lowerMsg.Contains(Strings.aun()) && (lowerMsg.Contains(Strings.cx()) || lowerMsg.Contains(Strings.KQ()))))
            {
                ApplyHeading5Style(sel);
                AddAiChatMessage(Strings.auW());
                return;
            }

            // Inserting a bibliography needs an action keyword plus one of four bibliography
            // keywords.
            if (lowerMsg.Contains(Strings.oS()) || lowerMsg.Contains(Strings.@or()) || lowerMsg.Contains(Strings.aSR()) || lowerMsg.Contains(Strings.oR()))
            {
                if (lowerMsg.Contains(Strings.sL()) || lowerMsg.Contains(Strings.auw()) || lowerMsg.Contains(Strings.auX()) || lowerMsg.Contains(Strings.arB()))
                {
                    ExecuteWordAction(Strings.aux(), () => InsertBibliography(doc, sel));
                    AddAiChatMessage(Strings.auY());
                    return;
                }
            }

            // Block formatting needs non-blank selected text; otherwise the user is asked to
            // select the block.
            if (lowerMsg.Contains(Strings.auy()) || lowerMsg.Contains(Strings.auZ()) || lowerMsg.Contains(Strings.auz()))
            {
                if (sel == null || string.IsNullOrEmpty(sel.Text) || sel.Text.Trim().Length == 0)
                {
                    AddAiChatMessage(Strings.aVA());
                    return;
                }
                ExecuteWordAction(Strings.aVa(), () => FormatSelectedBlock(sel));
                AddAiChatMessage(Strings.aVB());
                return;
            }

            // Free-form fallback. A typing bubble is shown first; UpdateAiChatMessage later
            // replaces it in place with the answer or an error.
            var thinkingMessage = AddThinkingMessage(Strings.aVb());
            try
            {
                string systemPrompt = Strings.aVC();
                // The prompt is the document context, a separator from Strings, and then the
                // cleaned message.
                string documentContext = BuildDocumentContext(doc, sel, selText, hasActiveSelection);
                string prompt = documentContext + Strings.aVc() + originalMessage;
                // Task.Run keeps the blocking model call off the WPF thread. The await resumes on
                // the captured UI context, so the bubble updates afterward run on the UI thread.
                string response = await System.Threading.Tasks.Task.Run(() => QueryAiModel(systemPrompt, prompt));
                if (!string.IsNullOrEmpty(response))
                {
                    // A non-empty answer is cleaned of reasoning tags and wrappers. It is offered
                    // for insertion only when a selection was active when the message arrived.
                    string cleanedResponse = CleanAiResponse(response.Trim());
                    UpdateAiChatMessage(thinkingMessage, cleanedResponse, cleanedResponse, hasActiveSelection);
                }
                else
                {
                    UpdateAiChatMessage(thinkingMessage, Strings.aVD(), null, false);
                }
            }
            catch (Exception ex)
            {
                // A null exception message is replaced by a fallback text from Strings before it
                // is wrapped in the error template.
                string error = ex.Message ?? Strings.aVd();
                UpdateAiChatMessage(thinkingMessage, Strings.aVE() + error + Strings.aVe(), null, false);
            }
        }

        /// <summary>
        /// A static property over the lastMultiAction field, so every instance of the view shares
        /// one value. It is set to null on reset and to Strings.aUo() after table actions, and it
        /// is compared with "None" when routing.
        /// </summary>
        private static string lastQuizIntentType { get { return lastMultiAction; } set { lastMultiAction = value; } }

        /// <summary>
        /// The backing store for ActiveAiFeature. Because it is static, the active feature is
        /// shared across all instances of the view.
        /// </summary>
        private static string s_activeFeature;

        /// <summary>
        /// Holds the normalized command text of the latest message. SendChatMessageAsync overwrites
        /// it on each call.
        /// </summary>
        private string chatCommandMessage;

        private string ActiveAiFeature { get { return s_activeFeature; } set { s_activeFeature = value; } }

        /// <summary>
        /// Openers are matched with StartsWith. The trailing spaces in "apa " and "cara " require a
        /// following word, so only the word itself at the start counts.
        /// </summary>
        private static readonly string[] QuestionOpeners = new string[]
        {
            "apa itu", "apakah", "apa ", "bagaimana", "gimana", "mengapa", "kenapa", "kapan", "siapa", "di mana", "dimana",
            "berapa", "bisakah", "bolehkah", "haruskah", "perlukah", "adakah", "jelaskan", "tolong jelaskan", "cara ",
            "what", "how", "why", "when", "who", "which", "can you", "is it", "does"
        };

        /// <summary>
        /// A message counts as a question when its original text ends with "?", or when its
        /// lowercase text starts with one of the openers. Empty text is never a question.
        /// </summary>
        private bool IsQuestionLike(string lowerMessage, string originalMessage)
        {
            string lower = (lowerMessage ?? string.Empty).Trim();
            if (lower.Length == 0)
            {
                return false;
            }
            // The question mark is checked before the APA exception below, so even a message
            // starting with "apa style" that ends in "?" is still a question.
            if ((originalMessage ?? string.Empty).Trim().EndsWith("?"))
            {
                return true;
            }
            // Messages beginning with apa followed by "style" or a digit, such as "apa 7 untuk
            // tabel", return false here. Otherwise the "apa " opener would claim them.
            if (Regex.IsMatch(lower, @"^apa\s+(?:style|\d)"))
            {
                return false;
            }
            foreach (string opener in QuestionOpeners)
            {
                if (lower.StartsWith(opener))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ExecuteWordAction and RunWordAction both pass the label and the action to RunWithUndo
        /// unchanged.
        /// </summary>
        private void ExecuteWordAction(string label, Action action)
        {
            RunWithUndo(label, action);
        }

        private void RunWordAction(string label, Action action)
        {
            RunWithUndo(label, action);
        }

        /// <summary>
        /// Delegates to ParseFloatInvariant. The callers in this file pass 0 as the fallback, so
        /// unparsable text becomes 0.
        /// </summary>
        private float ParseFloat(string text, float defaultValue)
        {
            return ParseFloatInvariant(text, defaultValue);
        }

        /// <summary>
        /// Routes plain chat to CallAiQuestion, together with the document and selection context.
        /// </summary>
        private System.Threading.Tasks.Task HandleChatOnlyAsync(string message, string lowerMessage, Document doc, Selection sel, string selText, bool hasSelection)
        {
            return CallAiQuestion(message, doc, sel, selText, hasSelection);
        }

        /// <summary>
        /// Agent requests go to CallAiCommand, which alone among these wrappers also receives the
        /// lowercase text.
        /// </summary>
        private System.Threading.Tasks.Task HandleAgentRequestAsync(string message, string lowerMessage, Document doc, Selection sel, string selText, bool hasSelection)
        {
            return CallAiCommand(message, lowerMessage, doc, sel, selText, hasSelection);
        }

        /// <summary>
        /// Selection edits go to CallAiExtractClean.
        /// </summary>
        private System.Threading.Tasks.Task HandleSelectionEditAsync(string message, string lowerMessage, Document doc, Selection sel, string selText, bool hasSelection)
        {
            return CallAiExtractClean(message, doc, sel, selText, hasSelection);
        }

        /// <summary>
        /// applyToDocument is passed through to CallAiRewrite; the callers set it when review mode
        /// is active.
        /// </summary>
        private System.Threading.Tasks.Task HandleRewriteRequestAsync(string message, string lowerMessage, Document doc, Selection sel, string selText, bool hasSelection, bool applyToDocument)
        {
            return CallAiRewrite(message, doc, sel, selText, hasSelection, applyToDocument);
        }

        /// <summary>
        /// Review requests go to CallAiExtraction, with the same applyToDocument flag as rewrites.
        /// </summary>
        private System.Threading.Tasks.Task HandleReviewRequestAsync(string message, string lowerMessage, Document doc, Selection sel, string selText, bool hasSelection, bool applyToDocument)
        {
            return CallAiExtraction(message, doc, sel, selText, hasSelection, applyToDocument);
        }

        /// <summary>
        /// AddThinkingMessage, ShowStatus and ShowPendingCard each return the Border from
        /// AddTypingIndicator. That Border is what UpdateAiChatMessage later locates and removes.
        /// </summary>
        private System.Windows.Controls.Border AddThinkingMessage(string label)
        {
            return AddTypingIndicator(label);
        }

        private System.Windows.Controls.Border ShowStatus(string label)
        {
            return AddTypingIndicator(label);
        }

        private System.Windows.Controls.Border ShowPendingCard(string label)
        {
            return AddTypingIndicator(label);
        }

        // Replaces the "thinking" bubble with the AI's answer; when the answer can replace the
        // user's selection, the bubble gets a button that writes it into the document.
        private void UpdateAiChatMessage(System.Windows.Controls.Border thinkingMessage, string message, string applyText, bool canApply)
        {
            // position stays -1 when there is no placeholder, or when it has already left the
            // panel (IndexOf returns -1). In that case the answer simply stays at the end.
            int position = -1;
            if (thinkingMessage != null && chatMessagesPanel != null)
            {
                position = chatMessagesPanel.Children.IndexOf(thinkingMessage);
                chatMessagesPanel.Children.Remove(thinkingMessage);
            }
            if (canApply && !string.IsNullOrEmpty(applyText))
            {
                System.Windows.Controls.Border bubble = null;
                // applied guards against repeated clicks. The button inserts the text at most
                // once, and only after a successful replace.
                bool applied = false;
                string textToApply = applyText;
                // The click handler uses the Word selection as it is at click time, not the one
                // from when the question was asked.
                AddAiChatMessage(message, Strings.Tr.ChatApplyActionTitle, () =>
                {
                    if (applied)
                    {
                        return;
                    }
                    try
                    {
                        RunWordAction(Strings.Tr.ChatApplyActionTitle, () =>
                        {
                            Application wordApp = TaskPaneAddin.WordApp;
                            if (wordApp != null && wordApp.Documents.Count > 0 && wordApp.Selection != null)
                            {
                                ReplaceInWord(wordApp.Selection, textToApply, true);
                                applied = true;
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // A failed insert posts a new bubble with the error and leaves the button
                        // unchanged, so the user can try again.
                        AddAiChatMessage(Strings.Tr.ChatApplyFailed + ex.Message);
                        return;
                    }
                    if (applied)
                    {
                        UpdateBtnVisualState(FindChatApplyButton(bubble), Strings.Tr.ChatApplied);
                    }
                });
                // bubble is assigned after AddAiChatMessage returns. The click handler reads it
                // later, when the newly added bubble is the one this assignment found.
                bubble = LastChatBubble();
            }
            else
            {
                AddAiChatMessage(message);
            }
            // The answer is moved back to the placeholder's old index. For example, a placeholder
            // at index 3 of 5 children is removed, leaving 4, and the answer is appended at index
            // 4. Since 3 < 4, the answer is moved to 3. If the placeholder was last, the answer
            // already sits at its place and is left alone.
            if (position >= 0 && chatMessagesPanel != null)
            {
                System.Windows.Controls.Border answer = LastChatBubble();
                if (answer != null && position < chatMessagesPanel.Children.Count - 1)
                {
                    chatMessagesPanel.Children.Remove(answer);
                    chatMessagesPanel.Children.Insert(position, answer);
                }
            }
        }

        private void RenderResult(System.Windows.Controls.Border statusBorder, string message, string resultText, bool canApply)
        {
            UpdateAiChatMessage(statusBorder, message, resultText, canApply);
        }

        private void ShowResultCard(System.Windows.Controls.Border card, string message, string resultText, bool canApply)
        {
            UpdateAiChatMessage(card, message, resultText, canApply);
        }

        /// <summary>
        /// The explanation is shown with the result appended after a separator, but only the result
        /// text is offered for insertion.
        /// </summary>
        private void RenderExplainedResult(System.Windows.Controls.Border statusBorder, string explanation, string resultText, bool canApply)
        {
            string message = string.IsNullOrEmpty(resultText) ? explanation : explanation + Strings.Tr.ExplainedResultSeparator + resultText;
            UpdateAiChatMessage(statusBorder, message, resultText, canApply);
        }

        private System.Windows.Controls.Border LastChatBubble()
        {
            // Returns null when the panel is missing or empty, or when the last child is not a
            // Border.
            if (chatMessagesPanel == null || chatMessagesPanel.Children.Count == 0)
            {
                return null;
            }
            return chatMessagesPanel.Children[chatMessagesPanel.Children.Count - 1] as System.Windows.Controls.Border;
        }

        // The apply button sits in the action box that AddAiChatMessage puts under the answer text.
        private static System.Windows.Controls.Border FindChatApplyButton(System.Windows.Controls.Border bubble)
        {
            // The path is: bubble, then its StackPanel child, then the last child Border (the
            // action box), then its StackPanel, then the last Border in it. The answer text must
            // come first, so the container needs at least two children.
            System.Windows.Controls.StackPanel container = bubble != null ? bubble.Child as System.Windows.Controls.StackPanel : null;
            if (container == null || container.Children.Count < 2)
            {
                return null;
            }
            System.Windows.Controls.Border actionBorder = container.Children[container.Children.Count - 1] as System.Windows.Controls.Border;
            System.Windows.Controls.StackPanel actionPanel = actionBorder != null ? actionBorder.Child as System.Windows.Controls.StackPanel : null;
            if (actionPanel == null || actionPanel.Children.Count == 0)
            {
                return null;
            }
            return actionPanel.Children[actionPanel.Children.Count - 1] as System.Windows.Controls.Border;
        }

        /// <summary>
        /// The arguments are swapped here: the system prompt comes in first but is passed second,
        /// because CallAiApi takes the prompt first.
        /// </summary>
        private string QueryAiModel(string systemPrompt, string prompt)
        {
            return CallAiApi(prompt, systemPrompt);
        }

        /// <summary>
        /// QueryAi and CallAssistant forward the same four arguments in the same order, with a
        /// timeout and a chat history list.
        /// </summary>
        private string QueryAi(string prompt, string systemPrompt, int timeoutMs, System.Collections.Generic.List<ChatHistoryEntry> history)
        {
            return CallAiApi(prompt, systemPrompt, timeoutMs, history);
        }

        private string CallAssistant(string prompt, string systemPrompt, int timeoutMs, System.Collections.Generic.List<ChatHistoryEntry> history)
        {
            return CallAiApi(prompt, systemPrompt, timeoutMs, history);
        }

        /// <summary>
        /// Reasoning tags are removed first; then the outer hyphen wrapper and the formatting
        /// placeholders are removed.
        /// </summary>
        private string CleanAiResponse(string text)
        {
            return CleanAiOutput(StripAiThinking(text));
        }

        // Removes the reasoning block (<think>…</think>) some models put before their answer.
        private string StripAiThinking(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            // Complete tag pairs, with or without "ing", are removed lazily, so each opening tag
            // pairs with the nearest closing tag.
            string result = Regex.Replace(text, @"<think(?:ing)?>[\s\S]*?</think(?:ing)?>", string.Empty, RegexOptions.IgnoreCase);
            // A closing tag left without a partner drops everything before it, including the tag
            // itself.
            Match closing = Regex.Match(result, @"</think(?:ing)?>", RegexOptions.IgnoreCase);
            if (closing.Success)
            {
                result = result.Substring(closing.Index + closing.Length);
            }
            // An opening tag left without a partner drops everything from it onward. For example,
            // "a</think>b<think>c" becomes "b".
            Match opening = Regex.Match(result, @"<think(?:ing)?>", RegexOptions.IgnoreCase);
            if (opening.Success)
            {
                result = result.Substring(0, opening.Index);
            }
            return result.Trim();
        }

        /// <summary>
        /// Only reasoning tags are stripped here; the wrapper and placeholder cleanup in
        /// CleanAiOutput is not applied.
        /// </summary>
        private string CleanAssistantText(string text)
        {
            return StripAiThinking(text);
        }

        /// <summary>
        /// The hyphen wrapper is removed before the placeholders.
        /// </summary>
        private string CleanAiOutput(string text)
        {
            return RemoveFormattingPlaceholders(RemoveOuterHyphenWrapper(text));
        }

        /// <summary>
        /// ReplaceInWord, and InsertIntoSelection through it, insert via FormatAndInsertToBab.
        /// replaceSelection decides whether the selected text is overwritten.
        /// </summary>
        private void ReplaceInWord(Selection selection, string text, bool replaceSelection)
        {
            FormatAndInsertToBab(selection, text, replaceSelection);
        }

        /// <summary>
        /// The extract variant inserts through InsertSmartFormattedText instead.
        /// </summary>
        private void ReplaceInWordExtract(Selection selection, string text, bool replaceSelection)
        {
            InsertSmartFormattedText(selection, text, replaceSelection);
        }

        private void InsertIntoSelection(Selection selection, string text, bool replaceSelection)
        {
            ReplaceInWord(selection, text, replaceSelection);
        }
    }
}
