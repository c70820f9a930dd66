/*
 * Generates thesis chapter sections and research outlines from a Word task pane. GenerateSection
 * reads the sidebar's form controls and uses a stored default for any missing or blank value. It
 * then inserts a local template, passes a hand-built JSON payload to a Word macro on a background
 * thread, or asks the AI helper for one or several sections and inserts each result.
 * GenerateOutline sends topic, method and field to CallAiApi and falls back to BuildDefaultOutline
 * when the reply is blank, fails a pattern check, or throws. Both methods show an indeterminate
 * progress bar while they work and hide it again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Controls;
using System.Windows;
using System.Diagnostics;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// WPF-based sidebar view hosted in the Word Task Pane.
    /// </summary>
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        private sealed partial class GenerationMacroRunner
        {
            /// <summary>
            /// Tries three macro names in turn with the same PayloadJson. Each catch swallows the
            /// previous failure, so only a failure of the third call escapes. Because
            /// GenerateSection runs this through Task.Run, that exception surfaces at its await and
            /// is reported by its catch. Context and PayloadJson must be set before this is called.
            /// </summary>
            public void RunMacro()
            {
                try
                {
                    Context.Application.Run(azm.ben.anP(), PayloadJson);
                }
                catch
                {
                    try
                    {
                        Context.Application.Run(azm.ben.anp(), PayloadJson);
                    }
                    catch
                    {
                        Context.Application.Run(azm.ben.anQ(), PayloadJson);
                    }
                }
            }
        }

        /// <summary>
        /// Appends lines to the StringBuilder held in Builder. The caller must assign Builder
        /// first, or every append throws a NullReferenceException.
        /// </summary>
        private sealed class OutlineWriter
        {
            public StringBuilder Builder;

            public void AppendLine(string line)
            {
                Builder.AppendLine(line);
            }

            public void AppendSubheading(string line)
            {
                // Subheadings differ from plain lines only by the fixed prefix from azm.ben.Jc
                // placed in front of the text.
                Builder.AppendLine(azm.ben.Jc() + line);
            }
        }

        /// <summary>
        /// This is async void, so an exception escaping it could not be observed by a caller. The
        /// try/catch below therefore reports every failure itself. useTemplate selects the template
        /// branch; otherwise the branch is chosen by the section value.
        /// </summary>
        private async void GenerateSection(bool useTemplate)
        {
            WordContext wordContext = new WordContext();
            wordContext.Application = TaskPaneAddin.WordApp;
            // Stops before any control changes if no Word application is available, so the
            // progress bar is never shown in this case.
            if (wordContext.Application == null)
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.anq(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // A missing blp gives the aK fallback. A blank or empty title after trimming is then
            // replaced by the fW default.
            string title = blp != null ? blp.Text.Trim() : azm.ben.aK();
            if (string.IsNullOrEmpty(title))
            {
                title = azm.ben.fW();
            }

            int chapterIndex = bibliographySourceDropdown != null ? bibliographySourceDropdown.SelectedIndex : 0;
            // The chapter number is one-based: SelectedIndex 0 gives chapter 1. With no selection,
            // a WPF ComboBox reports -1, which gives chapter 0; that is not 1, so the batch branch
            // later uses the four-section list.
            int chapter = chapterIndex + 1;
            int sectionIndex = bibliographyFormatDropdown != null ? bibliographyFormatDropdown.SelectedIndex : 0;
            string section = azm.ben.u();
            // Maps the dropdown index to one of nine section values. An index of -1 or above 8
            // falls to the default, the same value as case 0. Cases 5 and 6 lead to the macro
            // branches, and case 8 leads to the multi-section batch.
            switch (sectionIndex)
            {
                case 0:
                    section = azm.ben.u();
                    break;
                case 1:
                    section = azm.ben.Ft();
                    break;
                case 2:
                    section = azm.ben.FW();
                    break;
                case 3:
                    section = azm.ben.FY();
                    break;
                case 4:
                    section = azm.ben.fA();
                    break;
                case 5:
                    section = azm.ben.Ux();
                    break;
                case 6:
                    section = azm.ben.anR();
                    break;
                case 7:
                    section = azm.ben.gJ();
                    break;
                case 8:
                    section = azm.ben.gj();
                    break;
                default:
                    section = azm.ben.u();
                    break;
            }

            // Each of these five fields uses its trimmed text only when the control exists and the
            // text is not whitespace; otherwise it uses its own default.
            string authorName = authorTextBox != null && !string.IsNullOrWhiteSpace(authorTextBox.Text) ? authorTextBox.Text.Trim() : azm.ben.fx();
            string studentId = yearTextBox != null && !string.IsNullOrWhiteSpace(yearTextBox.Text) ? yearTextBox.Text.Trim() : azm.ben.fy();
            string studyProgram = titleTextBox != null && !string.IsNullOrWhiteSpace(titleTextBox.Text) ? titleTextBox.Text.Trim() : azm.ben.anr();
            string institution = blt != null && !string.IsNullOrWhiteSpace(blt.Text) ? blt.Text.Trim() : azm.ben.anS();
            string year = resultCountTextBox != null && !string.IsNullOrWhiteSpace(resultCountTextBox.Text) ? resultCountTextBox.Text.Trim() : azm.ben.Gb();

            // Index 0, no selection, or any index above 3 keeps the agQ default.
            string writingStyle = azm.ben.agQ();
            if (blv != null)
            {
                int styleIndex = blv.SelectedIndex;
                if (styleIndex == 1)
                {
                    writingStyle = azm.ben.ajm();
                }
                else if (styleIndex == 2)
                {
                    writingStyle = azm.ben.ans();
                }
                else if (styleIndex == 3)
                {
                    writingStyle = azm.ben.anT();
                }
            }

            // Index 1 selects the same xi value as the default, so a missing control, index 1, and
            // any unmatched index all give identical payloads.
            string citationStyle = azm.ben.xi();
            if (pageNumberDropdown != null)
            {
                int citationIndex = pageNumberDropdown.SelectedIndex;
                if (citationIndex == 0)
                {
                    citationStyle = azm.ben.ajO();
                }
                else if (citationIndex == 1)
                {
                    citationStyle = azm.ben.xi();
                }
                else if (citationIndex == 2)
                {
                    citationStyle = azm.ben.ant();
                }
                else if (citationIndex == 3)
                {
                    citationStyle = azm.ben.anU();
                }
                else if (citationIndex == 4)
                {
                    citationStyle = azm.ben.anu();
                }
            }

            // Only index 1 selects ajR; every other state, including a missing control, gives ajq.
            string language = blx != null && blx.SelectedIndex == 1 ? azm.ben.ajR() : azm.ben.ajq();

            string detailLevel = azm.ben.anV();
            if (pagePositionDropdown != null)
            {
                if (pagePositionDropdown.SelectedIndex == 1)
                {
                    detailLevel = azm.ben.anv();
                }
                else if (pagePositionDropdown.SelectedIndex == 2)
                {
                    detailLevel = azm.ben.anW();
                }
            }

            // The bar is shown before the try block so that the finally block can always hide it,
            // whichever branch runs or fails.
            if (blz != null)
            {
                blz.Visibility = Visibility.Visible;
                blz.IsIndeterminate = true;
            }

            try
            {
                if (useTemplate)
                {
                    if (bma != null)
                    {
                        bma.Text = azm.ben.anw();
                    }

                    // In template mode, only the Ux and anR sections go through a macro. Every
                    // other section is built locally by BuildSectionTemplate and inserted
                    // directly.
                    if (section == azm.ben.Ux() || section == azm.ben.anR())
                    {
                        TemplateMacroRunner macroTask = new TemplateMacroRunner();
                        macroTask.Context = wordContext;

                        // This payload has the same thirteen keys and values as the one in the
                        // generation branch, except the value stored under the aOa key: aGp here,
                        // aGP there.
                        Dictionary<string, object> payload = new Dictionary<string, object>
                        {
                            { azm.ben.anX(), chapter },
                            { azm.ben.uD(), section },
                            { azm.ben.uc(), title },
                            { azm.ben.anx(), authorName },
                            { azm.ben.anY(), studentId },
                            { azm.ben.any(), studyProgram },
                            { azm.ben.yD(), institution },
                            { azm.ben.anZ(), year },
                            { azm.ben.anz(), writingStyle },
                            { azm.ben.aOA(), citationStyle },
                            { azm.ben.YH(), language },
                            { azm.ben.aOa(), azm.ben.aGp() },
                            { azm.ben.aOB(), detailLevel }
                        };

                        // Builds the JSON by hand. The opening string comes first, then a
                        // separator before every pair except the first: index++ > 0 is false only
                        // on the first pass. Each value is escaped and formatted with aOb, and the
                        // closing string is appended last.
                        StringBuilder json = new StringBuilder(azm.ben.aGI());
                        int index = 0;
                        foreach (KeyValuePair<string, object> pair in payload)
                        {
                            if (index++ > 0)
                            {
                                json.Append(azm.ben.Ks());
                            }
                            // Applies four replacements in this fixed order to the value's
                            // ToString text. The last two both substitute Bk. The chapter number
                            // passes through the same path as text.
                            string value = pair.Value.ToString().Replace(azm.ben.agf(), azm.ben.aBt()).Replace(azm.ben.OJ(), azm.ben.aBU()).Replace(azm.ben.BL(), azm.ben.Bk()).Replace(azm.ben.Bl(), azm.ben.Bk());
                            json.AppendFormat(azm.ben.aOb(), pair.Key, value);
                        }
                        json.Append(azm.ben.aGu());
                        macroTask.PayloadJson = json.ToString();

                        // Task.Run moves the blocking macro call off the UI thread. The
                        // continuation resumes on the captured context, so the following bma
                        // update runs on the UI thread again.
                        await Task.Run(new Action(macroTask.RunMacro));
                    }
                    else
                    {
                        string content = BuildSectionTemplate(section, title, institution);
                        InsertGeneratedText(content, false);
                    }

                    if (bma != null)
                    {
                        bma.Text = azm.ben.aOC();
                    }
                }
                else if (section == azm.ben.Ux() || section == azm.ben.anR())
                {
                    GenerationMacroRunner macroRunner = new GenerationMacroRunner();
                    macroRunner.Context = wordContext;
                    if (bma != null)
                    {
                        // The status text is built from three parts; the middle part depends on
                        // whether the section is Ux or anR.
                        bma.Text = azm.ben.aOc() + (section == azm.ben.Ux() ? azm.ben.aOd() : azm.ben.aOD()) + azm.ben.Ca();
                    }

                    Dictionary<string, object> payload = new Dictionary<string, object>
                    {
                        { azm.ben.anX(), chapter },
                        { azm.ben.uD(), section },
                        { azm.ben.uc(), title },
                        { azm.ben.anx(), authorName },
                        { azm.ben.anY(), studentId },
                        { azm.ben.any(), studyProgram },
                        { azm.ben.yD(), institution },
                        { azm.ben.anZ(), year },
                        { azm.ben.anz(), writingStyle },
                        { azm.ben.aOA(), citationStyle },
                        { azm.ben.YH(), language },
                        { azm.ben.aOa(), azm.ben.aGP() },
                        { azm.ben.aOB(), detailLevel }
                    };

                    StringBuilder json = new StringBuilder(azm.ben.aGI());
                    int index = 0;
                    foreach (KeyValuePair<string, object> pair in payload)
                    {
                        if (index++ > 0)
                        {
                            json.Append(azm.ben.Ks());
                        }
                        string value = pair.Value.ToString().Replace(azm.ben.agf(), azm.ben.aBt()).Replace(azm.ben.OJ(), azm.ben.aBU()).Replace(azm.ben.BL(), azm.ben.Bk()).Replace(azm.ben.Bl(), azm.ben.Bk());
                        json.AppendFormat(azm.ben.aOb(), pair.Key, value);
                    }
                    json.Append(azm.ben.aGu());
                    macroRunner.PayloadJson = json.ToString();

                    await Task.Run(new Action(macroRunner.RunMacro));

                    if (bma != null)
                    {
                        bma.Text = azm.ben.aOE() + (section == azm.ben.Ux() ? azm.ben.aOe() : azm.ben.aOD()) + azm.ben.aOF();
                    }
                }
                else if (section == azm.ben.gj())
                {
                    // Chapter 1 gets six sections and every other chapter gets four. sectionLabels
                    // is built in parallel with sections and must keep the same length and order,
                    // because index i reads both arrays.
                    string[] sections = chapter != 1
                        ? new string[] { azm.ben.u(), azm.ben.Ft(), azm.ben.FW(), azm.ben.gJ() }
                        : new string[] { azm.ben.u(), azm.ben.Ft(), azm.ben.FW(), azm.ben.FY(), azm.ben.fA(), azm.ben.gJ() };
                    string[] sectionLabels = chapter != 1
                        ? new string[] { azm.ben.aOf(), azm.ben.aOG(), azm.ben.aOg(), azm.ben.aOH() }
                        : new string[] { azm.ben.aOf(), azm.ben.aOG(), azm.ben.aOg(), azm.ben.aOh(), azm.ben.aOI(), azm.ben.aOH() };
                    // The outline text in bnc is passed as context, so every generated section
                    // draws on the current outline.
                    string context = bnc != null ? bnc.Text.Trim() : azm.ben.aK();

                    for (int i = 0; i < sections.Length; i++)
                    {
                        if (bma != null)
                        {
                            // Progress shows the label, the one-based step and the total. For
                            // example, chapter 2 on its second pass shows label aOG with 2 and 4.
                            bma.Text = string.Format(azm.ben.aOi(), sectionLabels[i], i + 1, sections.Length);
                        }
                        // Sections are generated one after another, each awaited before the next
                        // starts. An exception in any step skips the remaining sections and jumps
                        // to the catch block.
                        string result = await GenerateSectionWithAiAsync(sections[i], title, studyProgram, institution, writingStyle, language, context);
                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            // Blank results are skipped and the loop goes on. The first inserted
                            // section passes false and every later one passes true.
                            InsertGeneratedText(result, i > 0);
                        }
                    }

                    if (bma != null)
                    {
                        bma.Text = azm.ben.aOJ();
                    }
                    System.Windows.Forms.MessageBox.Show(azm.ben.aOj(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Only the u, Ft, FW, FY, fA and gJ sections can reach this branch. Any value
                    // other than the first five, including gJ, gets the aOH label.
                    string sectionLabel = section == azm.ben.u() ? azm.ben.aOf()
                        : section == azm.ben.Ft() ? azm.ben.aOG()
                        : section == azm.ben.FW() ? azm.ben.aOg()
                        : section == azm.ben.FY() ? azm.ben.aOh()
                        : section == azm.ben.fA() ? azm.ben.aOI()
                        : azm.ben.aOH();
                    if (bma != null)
                    {
                        bma.Text = string.Format(azm.ben.aOK(), sectionLabel);
                    }
                    string context = bnc != null ? bnc.Text.Trim() : azm.ben.aK();
                    string result = await GenerateSectionWithAiAsync(section, title, studyProgram, institution, writingStyle, language, context);
                    // A blank result only updates the status text. No text is inserted and no
                    // message box appears.
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        InsertGeneratedText(result, false);
                        if (bma != null)
                        {
                            bma.Text = string.Format(azm.ben.aOk(), sectionLabel);
                        }
                        System.Windows.Forms.MessageBox.Show(string.Format(azm.ben.aOL(), sectionLabel), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else if (bma != null)
                    {
                        bma.Text = azm.ben.aOl();
                    }
                }
            }
            catch (Exception ex)
            {
                if (bma != null)
                {
                    // The exception message is shown both in the status text and in an error
                    // message box.
                    bma.Text = azm.ben.aOM() + ex.Message;
                }
                System.Windows.Forms.MessageBox.Show(azm.ben.aOm() + ex.Message, azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                if (blz != null)
                {
                    // This runs whether the branch finished, returned a blank result, or threw.
                    blz.IsIndeterminate = false;
                    blz.Visibility = Visibility.Collapsed;
                }
            }
        }

        private async void GenerateOutline()
        {
            // An empty topic stops here with an information box, before the progress bar or bnc
            // are changed.
            string topic = formatInputTextBox.Text.Trim();
            if (string.IsNullOrEmpty(topic))
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.aON(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Method and field take the selected item's ToString text, or their defaults when
            // nothing is selected.
            string method = formatFromDropdown.SelectedItem != null ? formatFromDropdown.SelectedItem.ToString() : azm.ben.KX();
            string field = formatToDropdown.SelectedItem != null ? formatToDropdown.SelectedItem.ToString() : azm.ben.gs();

            formatStatusTextBlock.Text = azm.ben.aOn();
            formatProgressBar.Visibility = Visibility.Visible;
            formatProgressBar.IsIndeterminate = true;
            // bnc gets placeholder text at once. Every path through the try/catch below replaces
            // it with either the AI reply or the default outline.
            bnc.Text = azm.ben.aOO();

            // The stopwatch times only the AI call; its elapsed seconds appear in the success
            // message.
            Stopwatch stopwatch = Stopwatch.StartNew();
            string prompt = string.Format(azm.ben.aOo(), topic, method, field);
            string systemPrompt = azm.ben.aOP();

            try
            {
                // The call runs on a background thread with the fixed argument 120000 and a null
                // chat history.
                string result = await Task.Run(() => CallAiApi(prompt, systemPrompt, 120000, (List<ChatHistoryEntry>)null));
                stopwatch.Stop();
                // A reply is kept only if it is not blank and matches the aOp pattern, ignoring
                // case. Otherwise the default outline built from topic and field is used.
                if (string.IsNullOrWhiteSpace(result) || !Regex.IsMatch(result, azm.ben.aOp(), RegexOptions.IgnoreCase))
                {
                    bnc.Text = BuildDefaultOutline(topic, field);
                    formatStatusTextBlock.Text = azm.ben.aOQ();
                }
                else
                {
                    bnc.Text = result;
                    formatStatusTextBlock.Text = string.Format(azm.ben.aOq(), stopwatch.Elapsed.TotalSeconds);
                }
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                // On any exception the user still gets the default outline. The exception message
                // is placed between the aOR and aOr strings in the status text.
                bnc.Text = BuildDefaultOutline(topic, field);
                formatStatusTextBlock.Text = azm.ben.aOR() + ex.Message + azm.ben.aOr();
            }
            finally
            {
                // The progress bar is hidden on every path, including after an exception.
                formatProgressBar.Visibility = Visibility.Collapsed;
                formatProgressBar.IsIndeterminate = false;
            }
        }
    }
}
