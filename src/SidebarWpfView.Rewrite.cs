/*
 * Rewrites prose in the active Word document through a backend text-generation call, either for
 * the section at the cursor or for every sub-chapter of one chapter. Both click handlers find a
 * range, build a system prompt and a user prompt from agentRewriteStyle and the instruction box,
 * run BackendClient.GenerateStyledText through Task.Run, and pass the reply to ApplyRewrite.
 * ApplyRewrite spreads the reply's lines over the range's body paragraphs, leaving heading
 * paragraphs alone, and writes them inside a RunWithUndo call. While a request runs, the handlers
 * show agentProgressBar and disable buttons, then restore them in finally blocks.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO.Compression;
using Microsoft.Office.Interop.Word;
using Task = System.Threading.Tasks.Task;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Rewrites the section from P2LObtainCurrentBabRange in a single backend request.
        /// Exceptions thrown inside the try, including those after the await, end up in the status
        /// text rather than escaping this async void handler.
        /// </summary>
        private async void RewriteBtn_Click(object sender, RoutedEventArgs args)
        {
            var wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) { System.Windows.Forms.MessageBox.Show(azm.ben.kP(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
            var document = wordApp.ActiveDocument; if (document == null) return;
            // P2LObtainCurrentBabRange returns the range and also fills tabName and paragraph
            // through out parameters; both the range and the paragraph must be non-null to
            // continue.
            string tabName; Paragraph paragraph; Range range = P2LObtainCurrentBabRange(out tabName, out paragraph);
            if (range == null || paragraph == null) { System.Windows.Forms.MessageBox.Show(azm.ben.aoh(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            // Scroll Word window mengarah ke paragraf yang sedang diproses
            // supaya user bisa lihat progress visual di dokumen sambil menunggu.
            try { paragraph.Range.Select(); } catch { }
            // Trimmed sections shorter than 35 characters are rejected with a message that
            // includes tabName.
            string rawText = range.Text ?? azm.ben.aK(); string text = rawText.Trim(); if (text.Length < 35) { System.Windows.Forms.MessageBox.Show(azm.ben.aoI() + tabName + azm.ben.aoi(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
            // Only the first 5000 characters are sent, followed by a suffix. For a 7200-character
            // section, the last 2200 characters are not sent, yet ApplyRewrite still gets the
            // whole range, so body paragraphs past the reply's lines keep their text.
            string inputText = text.Length > 5000 ? text.Substring(0, 5000) + azm.ben.aoJ() : text;
            // Tampilkan progress bar pada tampilan tengah (agentProgressBar).
            if (agentProgressBar != null) { agentProgressBar.Visibility = System.Windows.Visibility.Visible; agentProgressBar.IsIndeterminate = true; }
            // Disabled so a second click cannot start another request during the await; the
            // finally block re-enables it.
            if (agentRewriteButton != null) agentRewriteButton.IsEnabled = false;
            if (agentStatusTextBlock != null) agentStatusTextBlock.Text = azm.ben.aoj() + tabName + azm.ben.aoK();
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                // The trimmed instruction changes both the target label and the rule text chosen
                // below.
                string instruction = agentInstructionTextBox != null ? agentInstructionTextBox.Text.Trim() : azm.ben.aK();
                string systemBase = azm.ben.aK(); string styleRules = azm.ben.aK(); string target = azm.ben.aK();
                // Three branches: two match specific agentRewriteStyle values, and the last covers
                // every other value. Each sets target, systemBase and styleRules. A non-empty
                // instruction replaces the default target and picks a rules body that embeds it.
                if (agentRewriteStyle == azm.ben.jN()) { string targetLabel = !string.IsNullOrEmpty(instruction) ? azm.ben.aoL() + instruction : azm.ben.aok(); target = targetLabel; systemBase = azm.ben.aol(); string rulesHead = azm.ben.aoM(); string rulesBody = string.IsNullOrEmpty(instruction) ? azm.ben.aom() : azm.ben.aoN() + target + azm.ben.aon() + instruction + azm.ben.aoO(); styleRules = rulesHead + rulesBody + azm.ben.aoo(); }
                else if (agentRewriteStyle == azm.ben.jp()) { string targetLabel = !string.IsNullOrEmpty(instruction) ? instruction : azm.ben.aoP(); target = targetLabel; systemBase = azm.ben.aop(); string rulesHead = azm.ben.aoQ(); string rulesBody = string.IsNullOrEmpty(instruction) ? azm.ben.aoq() : azm.ben.aoR() + instruction + azm.ben.aor() + instruction + azm.ben.aoS() + instruction + azm.ben.aos() + instruction + azm.ben.aoT(); styleRules = rulesHead + rulesBody + azm.ben.aot(); }
                else { string targetLabel = !string.IsNullOrEmpty(instruction) ? instruction : azm.ben.aoU(); target = targetLabel; systemBase = azm.ben.aou(); string rulesHead = azm.ben.aoV(); string rulesBody = string.IsNullOrEmpty(instruction) ? azm.ben.aov() : azm.ben.aoW() + instruction + azm.ben.aow() + instruction + azm.ben.aoX() + instruction + azm.ben.aox(); styleRules = rulesHead + rulesBody + azm.ben.aoY(); }
                // The user prompt puts tabName first, then the style rules, then target repeated
                // five times with the optional instruction. inputText goes last.
                string systemPrompt = systemBase + azm.ben.aoy(); string userPrompt = azm.ben.aoZ() + tabName + azm.ben.gN() + styleRules + azm.ben.aoz() + target + azm.ben.aPA() + (!string.IsNullOrEmpty(instruction) ? azm.ben.aPa() + instruction : azm.ben.aK()) + azm.ben.aPB() + target + azm.ben.aPb() + target + azm.ben.aPC() + target + azm.ben.aPc() + target + azm.ben.aPD() + inputText;
                // Task.Run keeps the blocking backend call off the UI thread. The continuation
                // resumes on the WPF dispatcher, so the controls below can be touched directly.
                string result = await Task.Run(() => BackendClient.GenerateStyledText(userPrompt, systemPrompt));
                // The stopwatch stops before ApplyRewrite, so the reported time covers prompt
                // building and the backend call but not the document edits.
                stopwatch.Stop(); int changeCount = ApplyRewrite(document, range, paragraph, result);
                // Format arguments are elapsed seconds, the changed-paragraph count and tabName,
                // in that order.
                if (agentStatusTextBlock != null) agentStatusTextBlock.Text = string.Format(azm.ben.aPd(), stopwatch.Elapsed.TotalSeconds, changeCount, tabName);
                RefreshListKomentar();
            }
            catch (Exception ex) { stopwatch.Stop(); if (agentStatusTextBlock != null) agentStatusTextBlock.Text = azm.ben.aPE() + ex.Message; }
            finally { if (agentProgressBar != null) { agentProgressBar.Visibility = System.Windows.Visibility.Collapsed; agentProgressBar.IsIndeterminate = false; } if (agentRewriteButton != null) agentRewriteButton.IsEnabled = true; }
        }
        /// <summary>
        /// Finds a chapter heading, splits the chapter into sub-chapters, asks for confirmation,
        /// then rewrites each sub-chapter with its own request.
        /// </summary>
        private async void BulkRewriteBtn_Click(object sender, RoutedEventArgs args)
        {
            var wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) { System.Windows.Forms.MessageBox.Show(azm.ben.kP(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
            var document = wordApp.ActiveDocument; if (document == null) return;
            Paragraph heading = null; var selection = wordApp.Selection;
            // First search: start at the paragraph holding currentEntry's start offset and walk
            // back through Previous() for at most 200 paragraphs, looking for a chapter heading.
            // Any exception leaves heading null so the next search runs.
            if (currentEntry != null && currentEntry.GetStart() >= 0) { try { var anchorRange = document.Range(currentEntry.GetStart(), currentEntry.GetStart()); if (anchorRange.Paragraphs != null && anchorRange.Paragraphs.Count > 0) { var candidate = anchorRange.Paragraphs[1]; for (int limit = 200; candidate != null && limit-- > 0; ) { string candidateText = (candidate.Range.Text ?? azm.ben.aK()).Trim(); if (IsChapterHeading(candidate, candidateText)) { heading = candidate; break; } try { candidate = candidate.Previous(); } catch { break; } } } } catch { } }
            if (heading == null && selection != null && selection.Paragraphs != null && selection.Paragraphs.Count > 0)
            {
                // Second search: walk back from the first selected paragraph for up to 300
                // paragraphs. Unlike the first search, empty paragraphs are skipped before
                // IsChapterHeading is called.
                var candidate = selection.Paragraphs[1]; for (int limit = 300; candidate != null && limit-- > 0; )
                {
                    string candidateText = (candidate.Range.Text ?? azm.ben.aK()).Trim(); if (!string.IsNullOrEmpty(candidateText) && IsChapterHeading(candidate, candidateText)) { heading = candidate; break; }
                    try { candidate = candidate.Previous(); } catch { break; }
                }
            }
            // Last fallback: the first chapter heading anywhere in the document, wherever the
            // cursor is.
            if (heading == null) { foreach (Paragraph para in document.Paragraphs) { string paraText = (para.Range.Text ?? azm.ben.aK()).Trim(); if (IsChapterHeading(para, paraText)) { heading = para; break; } } }
            if (heading == null) { System.Windows.Forms.MessageBox.Show(azm.ben.aPe(), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            // sectionEnd starts at the document end, so the last chapter runs to the end of the
            // content.
            string headingTitle = CleanTitle((heading.Range.Text ?? azm.ben.aK()).Trim()); int headingStart = heading.Range.Start; int sectionEnd = document.Content.End;
            try
            {
                // Scans up to 1500 following paragraphs; the start of the next chapter heading
                // becomes the exclusive end of this chapter.
                var next = heading.Next(); for (int limit = 1500; next != null && limit-- > 0; ) { string nextText = (next.Range.Text ?? azm.ben.aK()).Trim(); if (IsChapterHeading(next, nextText)) { sectionEnd = next.Range.Start; break; } try { next = next.Next(); } catch { break; } }
            }
            catch { }
            // Collects sub-chapter headings that start before sectionEnd. End is provisional here
            // and is fixed in the next step.
            var subHeadings = new List<SubChapter>(); try { var next = heading.Next(); for (int limit = 1500; next != null && next.Range.Start < sectionEnd && limit-- > 0; ) { string nextText = (next.Range.Text ?? azm.ben.aK()).Trim(); if (IsSubChapterHeading(next, nextText)) subHeadings.Add(new SubChapter { Heading = next, Title = CleanTitle(nextText), Start = next.Range.Start, End = sectionEnd }); try { next = next.Next(); } catch { break; } } }
            catch { }
            // Each span ends where the next sub-heading starts. With sub-headings at 1200 and 3400
            // and sectionEnd 9000, the spans are 1200–3400 and 3400–9000. Spans include their own
            // heading paragraph, which ApplyRewrite skips.
            for (int i = 0; i < subHeadings.Count; i++) { if (i < subHeadings.Count - 1) subHeadings[i].End = subHeadings[i + 1].Start; else subHeadings[i].End = sectionEnd; }
            if (subHeadings.Count == 0) { System.Windows.Forms.MessageBox.Show(string.Format(azm.ben.aPF(), headingTitle), azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
            // The preview numbers at most six titles from 1. With nine sub-chapters, six are
            // listed and one extra line reports the remaining 3.
            var overview = new System.Text.StringBuilder(); int shown = Math.Min(subHeadings.Count, 6); for (int i = 0; i < shown; i++) overview.AppendLine(string.Format(azm.ben.aPf(), i + 1, subHeadings[i].Title));
            if (subHeadings.Count > shown) overview.AppendLine(string.Format(azm.ben.aPG(), subHeadings.Count - shown));
            string confirmText = string.Format(azm.ben.aPg(), headingTitle, subHeadings.Count, overview.ToString());
            // Any answer other than Yes returns before any button or progress bar is changed.
            if (System.Windows.Forms.MessageBox.Show(confirmText, azm.ben.aPH(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            string instruction = agentInstructionTextBox != null ? agentInstructionTextBox.Text.Trim() : azm.ben.aK(); string systemBase = azm.ben.aK(); string styleRules = azm.ben.aK(); string target = azm.ben.aK();
            // Same three style branches as the single rewrite, but the last two insert the
            // instruction once, using different rule pieces.
            if (agentRewriteStyle == azm.ben.jN()) { string targetLabel = !string.IsNullOrEmpty(instruction) ? azm.ben.aoL() + instruction : azm.ben.aok(); target = targetLabel; systemBase = azm.ben.aol(); string rulesHead = azm.ben.aoM(); string rulesBody = string.IsNullOrEmpty(instruction) ? azm.ben.aom() : azm.ben.aoN() + target + azm.ben.aon() + instruction + azm.ben.aoO(); styleRules = rulesHead + rulesBody + azm.ben.aoo(); }
            else if (agentRewriteStyle == azm.ben.jp()) { string targetLabel = !string.IsNullOrEmpty(instruction) ? instruction : azm.ben.aoP(); target = targetLabel; systemBase = azm.ben.aop(); string rulesHead = azm.ben.aPh(); string rulesBody = !string.IsNullOrEmpty(instruction) ? azm.ben.aoR() + instruction + azm.ben.aPI() : azm.ben.aoq(); styleRules = rulesHead + rulesBody + azm.ben.aot(); }
            else { string targetLabel = !string.IsNullOrEmpty(instruction) ? instruction : azm.ben.aoU(); target = targetLabel; systemBase = azm.ben.aou(); string rulesHead = azm.ben.aoV(); string rulesBody = !string.IsNullOrEmpty(instruction) ? azm.ben.aoW() + instruction + azm.ben.aPi() : azm.ben.aov(); styleRules = rulesHead + rulesBody + azm.ben.aoY(); }
            // changeCount totals edited paragraphs plus the summary comment. doneCount counts
            // sub-chapters whose reply was applied.
            string systemPrompt = systemBase + azm.ben.aPJ(); var stopwatch = System.Diagnostics.Stopwatch.StartNew(); int changeCount = 0; int doneCount = 0;
            // Tampilkan progress bar di area prompt (atas chat).
            // Pada Bulk Rewrite, progress di-tune bertahap per paragraf
            // (Minimum=0, Maximum=TotalParagraf, Value=jumlah yang sudah diproses)
            // sehingga user bisa melihat dengan jelas persentase paragraf yang
            // sudah diproses.
            if (agentProgressBar != null)
            {
                agentProgressBar.Visibility = System.Windows.Visibility.Visible;
                agentProgressBar.IsIndeterminate = false;
                agentProgressBar.Minimum = 0;
                // The determinate bar counts sub-chapters, not paragraphs; Value moves by one per
                // sub-chapter.
                agentProgressBar.Maximum = subHeadings.Count;
                agentProgressBar.Value = 0;
            }
            // Disable kedua tombol utama (Submit Reviewer / Submit Rewrite)
            // pada tab aktif, agar user tidak bisa menekan tombol apa pun
            // ketika proses Bulk Rewrite berjalan.
            if (agentReviewButton != null) agentReviewButton.IsEnabled = false;
            // Both main buttons stay disabled for the whole loop and are re-enabled in finally.
            if (agentRewriteButton != null) agentRewriteButton.IsEnabled = false;
            try
            {
                for (int i = 0; i < subHeadings.Count; i++)
                {
                    var sub = subHeadings[i];
                    // Value is set to the index before processing, so it reflects sub-chapters
                    // already finished.
                    if (agentProgressBar != null) agentProgressBar.Value = i;
                    if (agentStatusTextBlock != null) agentStatusTextBlock.Text = string.Format(azm.ben.aPj(), i + 1, subHeadings.Count, sub.Title);
                    // The short delay yields to the dispatcher so the new status text and bar
                    // value can render before the Word calls.
                    await Task.Delay(25);
                    try { sub.Heading.Range.Select(); } catch { }
                    // The range is rebuilt from the offsets stored when the sub-chapters were
                    // collected.
                    var subRange = document.Range(sub.Start, sub.End);
                    string rawText = subRange.Text ?? azm.ben.aK(); string text = rawText.Trim();
                    // Sub-chapters under 30 trimmed characters are skipped and not counted in
                    // doneCount.
                    if (text.Length < 30) continue;
                    // Same truncation as the single rewrite, with a 4800-character limit.
                    string inputText = text.Length > 4800 ? text.Substring(0, 4800) + azm.ben.aoJ() : text;
                    // Unlike the single-section prompt, this one starts with the chapter title and
                    // the sub-chapter title.
                    string userPrompt = azm.ben.aPK() + headingTitle + azm.ben.aPk() + sub.Title + azm.ben.gN() + styleRules + azm.ben.aoz() + target + azm.ben.aPA() + (!string.IsNullOrEmpty(instruction) ? azm.ben.aPa() + instruction : azm.ben.aK()) + azm.ben.aPB() + target + azm.ben.aPb() + target + azm.ben.aPC() + target + azm.ben.aPc() + target + azm.ben.aPD() + inputText;
                    string result = null; Exception error = null;
                    try { result = await Task.Run(() => BackendClient.GenerateStyledText(userPrompt, systemPrompt)); }
                    catch (Exception callEx) { error = callEx; }
                    // Retries once after 1.5 seconds, but only when the first call threw. An empty
                    // reply without an exception gets no retry.
                    if (string.IsNullOrEmpty(result) && error != null)
                    {
                        await Task.Delay(1500);
                        try { result = await Task.Run(() => BackendClient.GenerateStyledText(userPrompt, systemPrompt)); }
                        catch (Exception retryEx) { if (agentStatusTextBlock != null) agentStatusTextBlock.Text = string.Format(azm.ben.aPL(), sub.Title, retryEx.Message); }
                    }
                    // doneCount rises even when ApplyRewrite reports zero changed paragraphs.
                    if (!string.IsNullOrEmpty(result)) { int changes = ApplyRewrite(document, subRange, sub.Heading, result); changeCount += changes; doneCount++; }
                }
                // Adds a Word comment on the chapter heading with its title and doneCount, counted
                // as one change. A failure here is ignored.
                try { object commentText = string.Format(azm.ben.aPl(), headingTitle, doneCount); document.Comments.Add(heading.Range, ref commentText); changeCount++; } catch { }
                // Value is set to the full count so the bar shows complete before it is hidden.
                stopwatch.Stop(); if (agentProgressBar != null) agentProgressBar.Value = subHeadings.Count; if (agentStatusTextBlock != null) agentStatusTextBlock.Text = string.Format(azm.ben.aPM(), stopwatch.Elapsed.TotalSeconds, doneCount, headingTitle, changeCount);
                RefreshListKomentar(); System.Windows.Forms.MessageBox.Show(string.Format(azm.ben.aPm(), headingTitle, doneCount, changeCount), azm.ben.aPN(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) { stopwatch.Stop(); if (agentStatusTextBlock != null) agentStatusTextBlock.Text = azm.ben.aPn() + ex.Message; System.Windows.Forms.MessageBox.Show(azm.ben.aPn() + ex.Message, azm.ben.ab(), MessageBoxButtons.OK, MessageBoxIcon.Error); }
            finally
            {
                // Runs whether the loop finished or threw, so the UI never stays locked.
                if (agentProgressBar != null) { agentProgressBar.Visibility = System.Windows.Visibility.Collapsed; agentProgressBar.IsIndeterminate = false; }
                if (agentReviewButton != null) agentReviewButton.IsEnabled = true;
                if (agentRewriteButton != null) agentRewriteButton.IsEnabled = true;
            }
        }


        // A sub-chapter of the bulk rewrite: its heading, title, and the span of its text.
        private sealed class SubChapter
        {
            /// <summary>
            /// The sub-heading paragraph; also passed to ApplyRewrite as the anchor.
            /// </summary>
            public Paragraph Heading;
            public string Title;
            /// <summary>
            /// Document offset where the sub-heading paragraph starts.
            /// </summary>
            public int Start;
            /// <summary>
            /// Exclusive end: the next sub-heading's start or the chapter's end.
            /// </summary>
            public int End;
        }

        // Writes the AI rewrite over the body paragraphs of range (headings stay), paragraph by paragraph, and returns how many changed.
        private int ApplyRewrite(Document document, Range range, Paragraph anchor, string rewritten)
        {
            // A null document or range, or a blank reply, returns 0 without touching the document.
            if (document == null || range == null || string.IsNullOrWhiteSpace(rewritten)) return 0;
            var bodies = new List<Range>();
            // Case-insensitive set of heading texts, used to drop reply lines that repeat a
            // heading.
            var headings = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Paragraph paragraph in range.Paragraphs)
            {
                string text = (paragraph.Range.Text ?? azm.ben.aK()).Trim();
                if (text.Length == 0) continue;
                // Heading paragraphs never become write targets, so titles stay untouched.
                if (IsChapterHeading(paragraph, text) || IsSubChapterHeading(paragraph, text)) { headings.Add(text); continue; }
                bodies.Add(paragraph.Range);
            }
            // When the range has no body paragraphs, the anchor paragraph becomes the only target.
            if (bodies.Count == 0 && anchor != null) bodies.Add(anchor.Range);
            // Normalises CRLF and lone CR to LF, then splits, trims and drops blank lines and
            // lines equal to a heading in the range.
            var replacements = rewritten.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n')
                .Select(t => t.Trim()).Where(t => t.Length > 0 && !headings.Contains(t)).ToList();
            if (bodies.Count == 0 || replacements.Count == 0) return 0;
            if (replacements.Count > bodies.Count)
            {
                string rest = string.Join("\r", replacements.Skip(bodies.Count - 1));
                replacements = replacements.Take(bodies.Count - 1).ToList();
                replacements.Add(rest);
            }
            int changes = 0;
            RunWithUndo(BahasaManager.S.Agen_UndoRewrite, () =>
            {
                // Goes from last to first so that length changes in later paragraphs do not shift
                // the stored offsets of earlier ones. With fewer lines than bodies, the trailing
                // bodies are left as they are.
                for (int i = Math.Min(bodies.Count, replacements.Count) - 1; i >= 0; i--)
                {
                    // End − 1 leaves out the paragraph mark so it is not overwritten. Math.Max
                    // keeps the range from going negative for an empty paragraph.
                    var body = document.Range(bodies[i].Start, Math.Max(bodies[i].Start, bodies[i].End - 1));
                    // Text that already matches its replacement is not rewritten and not counted.
                    if (string.Equals((body.Text ?? azm.ben.aK()).Trim(), replacements[i], StringComparison.Ordinal)) continue;
                    body.Text = replacements[i];
                    changes++;
                }
            });
            return changes;
        }
    }
}
