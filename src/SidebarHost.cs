/*
 * Drives the sidebar's AI features against the active Word document. GenerateChapters reads the
 * description, title, author, institution, style and language from the panel, asks for sections
 * one at a time, and inserts each into the document. Three analysis handlers send the document
 * text with their own prompt pair to CallAi and show the reply. The analyses share the cached
 * documentContext, which RefreshDocumentContext fills, and they write to one status line, progress
 * bar and result box, so whichever call finishes last sets what is shown.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Builds the document section by section: compact picks a four-section list, otherwise a
        /// six-section list. Because the method is async void, callers cannot await it; failures
        /// inside the try block are reported to the user rather than rethrown.
        /// </summary>
        private async void GenerateChapters(bool compact)
        {
            // A non-blank description is required; without one the method shows a notice and
            // returns before any control state changes.
            string description = descriptionTextBox.Text.Trim();
            if (string.IsNullOrEmpty(description))
            {
                MessageBox.Show(azm.ben.aOS(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Without a running Word application there is nowhere to insert text, so the method
            // stops with a warning before any AI call.
            var wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null)
            {
                MessageBox.Show(azm.ben.anq(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string title = titleField.Text.Trim();
            if (string.IsNullOrEmpty(title))
            {
                // An empty title field falls back to capture group 1 of a pattern matched against
                // the description, or to a fixed default when nothing matches. The chosen title is
                // written back so the user sees it.
                Match titleMatch = Regex.Match(description, azm.ben.aOs(), RegexOptions.IgnoreCase);
                if (titleMatch.Success)
                    title = titleMatch.Groups[1].Value.Trim();
                else
                    title = azm.ben.aOT();
            }
            if (titleField != null)
                titleField.Text = title;

            // Missing or blank author and institution boxes fall back to fixed defaults, so the
            // generator always gets non-empty values.
            string author = authorTextBox != null && !string.IsNullOrWhiteSpace(authorTextBox.Text) ? authorTextBox.Text.Trim() : azm.ben.anr();
            string institution = institutionTextBox != null && !string.IsNullOrWhiteSpace(institutionTextBox.Text) ? institutionTextBox.Text.Trim() : azm.ben.anS();
            string style = azm.ben.agQ();
            if (styleComboBox != null)
            {
                // Indices 1 to 3 pick an alternative style; index 0, -1 (no selection) or any
                // higher index keeps the default set just above.
                int styleIndex = styleComboBox.SelectedIndex;
                if (styleIndex == 1) style = azm.ben.ajm();
                else if (styleIndex == 2) style = azm.ben.ans();
                else if (styleIndex == 3) style = azm.ben.anT();
            }
            // Only index 1 selects the alternative language; every other index uses the default.
            string language = (languageComboBox != null && languageComboBox.SelectedIndex == 1) ? azm.ben.ajR() : azm.ben.ajq();

            // The bar is shown before the try block and hidden in finally, so it disappears on
            // success and on error alike.
            if (generateProgressBar != null)
            {
                generateProgressBar.Visibility = System.Windows.Visibility.Visible;
                generateProgressBar.IsIndeterminate = true;
            }

            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                if (compact)
                {
                    // Section keys and display labels are paired by index, so both arrays must
                    // stay the same length and order.
                    string[] sections = new string[] { azm.ben.u(), azm.ben.Ft(), azm.ben.FW(), azm.ben.gJ() };
                    string[] sectionLabels = new string[] { azm.ben.aOf(), azm.ben.aOG(), azm.ben.aOt(), azm.ben.aOH() };
                    for (int i = 0; i < sections.Length; i++)
                    {
                        if (generateStatusText != null)
                            generateStatusText.Text = string.Format(azm.ben.aOi(), sectionLabels[i], i + 1, sections.Length);
                        // Sections are requested strictly in sequence. Each request gets the same
                        // inputs and differs only in the section key.
                        string sectionText = await GenerateSectionAsync(sections[i], title, author, institution, style, language, description);
                        // Blank results are skipped. Every section after the first asks for a new
                        // page, even when the first came back empty; for example, if section 0 is
                        // blank, section 1 still gets newPage true.
                        if (!string.IsNullOrWhiteSpace(sectionText))
                            InsertSection(sectionText, i > 0);
                    }
                    stopwatch.Stop();
                    if (generateStatusText != null)
                        generateStatusText.Text = string.Format(azm.ben.aOU(), stopwatch.Elapsed.TotalSeconds);
                    MessageBox.Show(azm.ben.aOu(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // The full run shares its first three sections and its last with the compact
                    // run, adding two in between.
                    string[] sections = new string[] { azm.ben.u(), azm.ben.Ft(), azm.ben.FW(), azm.ben.FY(), azm.ben.fA(), azm.ben.gJ() };
                    string[] sectionLabels = new string[] { azm.ben.aOf(), azm.ben.aOG(), azm.ben.aOt(), azm.ben.aOh(), azm.ben.aOI(), azm.ben.aOH() };
                    for (int i = 0; i < sections.Length; i++)
                    {
                        if (generateStatusText != null)
                            generateStatusText.Text = string.Format(azm.ben.aOi(), sectionLabels[i], i + 1, sections.Length);
                        string sectionText = await GenerateSectionAsync(sections[i], title, author, institution, style, language, description);
                        if (!string.IsNullOrWhiteSpace(sectionText))
                            InsertSection(sectionText, i > 0);
                    }
                    stopwatch.Stop();
                    if (generateStatusText != null)
                        generateStatusText.Text = string.Format(azm.ben.aOV(), stopwatch.Elapsed.TotalSeconds);
                    MessageBox.Show(azm.ben.aOv(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (System.Exception ex)
            {
                // Any exception ends the loop at once: later sections are never requested, while
                // sections already inserted stay in the document.
                stopwatch.Stop();
                if (generateStatusText != null)
                    generateStatusText.Text = azm.ben.aOM() + ex.Message;
                MessageBox.Show(azm.ben.aOW() + ex.Message, azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (generateProgressBar != null)
                {
                    generateProgressBar.IsIndeterminate = false;
                    generateProgressBar.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        private async void RunFirstAnalysis()
        {
            // Uses the cached text if present; otherwise it reads the document once, without a
            // status message, and gives up with a notice if the text is still empty.
            string context = documentContext;
            if (string.IsNullOrEmpty(context))
            {
                RefreshDocumentContext(false);
                context = documentContext;
            }
            if (string.IsNullOrEmpty(context))
            {
                MessageBox.Show(azm.ben.aOw(), azm.ben.aOX(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            analysisStatusText.Text = azm.ben.aOx();
            analysisProgressBar.Visibility = System.Windows.Visibility.Visible;
            analysisProgressBar.IsIndeterminate = true;
            // Only this analysis clears the result box before the call; the other two leave the
            // previous result visible until replaced.
            analysisResultText.Text = azm.ben.aOY();
            Stopwatch stopwatch = Stopwatch.StartNew();
            // The document text fills placeholder {0} of the prompt template; the system prompt is
            // fixed per analysis.
            string prompt = string.Format(azm.ben.aOy(), context);
            string systemPrompt = azm.ben.aOZ();

            try
            {
                // CallAi is blocking, so it runs on a pool thread; the await returns to the UI
                // context, which is why the controls can be set directly afterwards. The 65000
                // argument is passed unchanged.
                string result = await Task.Run(() => CallAi(prompt, systemPrompt, 65000, null));
                stopwatch.Stop();
                analysisResultText.Text = result;
                analysisStatusText.Text = string.Format(azm.ben.aOz(), stopwatch.Elapsed.TotalSeconds);
            }
            catch (System.Exception ex)
            {
                stopwatch.Stop();
                analysisResultText.Text = azm.ben.aoA() + ex.Message;
                // On failure the error goes into the result box and the status line gets a shared
                // text used by all three analyses.
                analysisStatusText.Text = azm.ben.alv();
            }
            finally
            {
                analysisProgressBar.Visibility = System.Windows.Visibility.Collapsed;
                analysisProgressBar.IsIndeterminate = false;
            }
        }

        /// <summary>
        /// Same flow as RunFirstAnalysis, differing only in its message, prompt and status strings.
        /// </summary>
        private async void RunSecondAnalysis()
        {
            string context = documentContext;
            if (string.IsNullOrEmpty(context))
            {
                RefreshDocumentContext(false);
                context = documentContext;
            }
            if (string.IsNullOrEmpty(context))
            {
                MessageBox.Show(azm.ben.aoa(), azm.ben.aoB(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            analysisStatusText.Text = azm.ben.aob();
            analysisProgressBar.Visibility = System.Windows.Visibility.Visible;
            analysisProgressBar.IsIndeterminate = true;
            Stopwatch stopwatch = Stopwatch.StartNew();
            string prompt = string.Format(azm.ben.aoC(), context);
            string systemPrompt = azm.ben.aoc();

            try
            {
                string result = await Task.Run(() => CallAi(prompt, systemPrompt, 65000, null));
                stopwatch.Stop();
                analysisResultText.Text = result;
                analysisStatusText.Text = string.Format(azm.ben.aoD(), stopwatch.Elapsed.TotalSeconds);
            }
            catch (System.Exception ex)
            {
                stopwatch.Stop();
                analysisResultText.Text = azm.ben.aod() + ex.Message;
                analysisStatusText.Text = azm.ben.alv();
            }
            finally
            {
                analysisProgressBar.Visibility = System.Windows.Visibility.Collapsed;
                analysisProgressBar.IsIndeterminate = false;
            }
        }

        /// <summary>
        /// Same flow again with its own message, prompt and status strings.
        /// </summary>
        private async void RunThirdAnalysis()
        {
            string context = documentContext;
            if (string.IsNullOrEmpty(context))
            {
                RefreshDocumentContext(false);
                context = documentContext;
            }
            if (string.IsNullOrEmpty(context))
            {
                MessageBox.Show(azm.ben.aoE(), azm.ben.aoe(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            analysisStatusText.Text = azm.ben.aoF();
            analysisProgressBar.Visibility = System.Windows.Visibility.Visible;
            analysisProgressBar.IsIndeterminate = true;
            Stopwatch stopwatch = Stopwatch.StartNew();
            string prompt = string.Format(azm.ben.aof(), context);
            string systemPrompt = azm.ben.aoG();

            try
            {
                string result = await Task.Run(() => CallAi(prompt, systemPrompt, 65000, null));
                stopwatch.Stop();
                analysisResultText.Text = result;
                analysisStatusText.Text = string.Format(azm.ben.aog(), stopwatch.Elapsed.TotalSeconds);
            }
            catch (System.Exception ex)
            {
                stopwatch.Stop();
                analysisResultText.Text = azm.ben.aoH() + ex.Message;
                analysisStatusText.Text = azm.ben.alv();
            }
            finally
            {
                analysisProgressBar.Visibility = System.Windows.Visibility.Collapsed;
                analysisProgressBar.IsIndeterminate = false;
            }
        }

        // The whole-thesis generator works in the section generator's panel (tool 1 of the generator tab).
        private System.Windows.Controls.TextBox descriptionTextBox { get { return bnc; } set { bnc = value; } }
        /// <summary>
        /// Each property only reads and writes its backing field; callers null-check them because
        /// the fields may be unset.
        /// </summary>
        private System.Windows.Controls.TextBox titleField { get { return blp; } set { blp = value; } }
        private System.Windows.Controls.TextBox institutionTextBox { get { return blt; } set { blt = value; } }
        private ModernDropdown styleComboBox { get { return blv; } set { blv = value; } }
        private ModernDropdown languageComboBox { get { return blx; } set { blx = value; } }
        private System.Windows.Controls.ProgressBar generateProgressBar { get { return blz; } set { blz = value; } }
        private System.Windows.Controls.TextBlock generateStatusText { get { return bma; } set { bma = value; } }

        /// <summary>
        /// Thin adapters so GenerateChapters can call the section generator and the inserter under
        /// shorter names; arguments pass through unchanged.
        /// </summary>
        private Task<string> GenerateSectionAsync(string section, string title, string author, string institution, string style, string language, string description)
            => GenerateSectionWithAiAsync(section, title, author, institution, style, language, description);
        private void InsertSection(string text, bool newPage) => InsertGeneratedText(text, newPage);

        /// <summary>
        /// Null means the document has not been read or produced no text; the analyses treat that
        /// as a reason to re-read.
        /// </summary>
        private string documentContext;
        private System.Windows.Controls.TextBlock analysisStatusText;
        private System.Windows.Controls.ProgressBar analysisProgressBar;
        private System.Windows.Controls.TextBox analysisResultText;
        /// <summary>
        /// Limit in characters, not words; the truncation marker is appended after the cut, so the
        /// stored text can slightly exceed it.
        /// </summary>
        private const int DocumentContextLimit = 24000;

        // Reads the active document's text for the analyses (the start of a long manuscript, cut at a paragraph).
        private void RefreshDocumentContext(bool showStatus)
        {
            // Cleared first, so every early return below leaves the cache empty rather than stale.
            documentContext = null;
            var wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) return;
            // Word ends paragraphs with carriage returns; turning them into newlines lets the cut
            // below find paragraph breaks.
            string text = (wordApp.ActiveDocument.Content.Text ?? string.Empty).Replace('\r', '\n').Trim();
            if (text.Length > DocumentContextLimit)
            {
                // Searches backward from index 24000 for the last newline.
                int cut = text.LastIndexOf('\n', DocumentContextLimit);
                // The paragraph cut is kept only if it saves more than half the limit. Example:
                // for 30000 characters with the last newline at 23500, 23500 characters are kept;
                // with it at 5000, or with no newline (cut is -1), the hard 24000 cut is used.
                text = text.Substring(0, cut > DocumentContextLimit / 2 ? cut : DocumentContextLimit) + azm.ben.aoJ();
            }
            // Whitespace-only documents trim to an empty string and are stored as null.
            documentContext = text.Length > 0 ? text : null;
            if (showStatus && analysisStatusText != null)
            {
                // Counts words in the possibly truncated text including the marker, splitting on
                // space, newline and tab and dropping empty pieces.
                int words = text.Split(new[] { ' ', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
                analysisStatusText.Text = string.Format("Naskah terbaca: {0} kata.", words);
            }
        }
    }
}
