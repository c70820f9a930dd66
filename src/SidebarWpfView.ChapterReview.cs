/*
 * Finds the chapter around the cursor or selection in the active Word document, then acts on it in
 * one of three ways: a checklist comment on its heading, inline marking of glossary term
 * replacements, or an AI review whose findings become Word comments. P2LObtainCurrentBabRange is
 * the shared first step, and each action uses the range and heading paragraph it returns. On the
 * AI path, CallAiApi runs on a worker thread, then P2LAddCommentsFromLlmIssues parses the reply
 * line by line and places each finding through P2LAddOneComment. Each action that edits the
 * document opens a custom undo record and closes it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Returns the range to work on and, through out parameters, a display title and the
        /// paragraph to anchor comments on. It returns null when no document is open or nothing is
        /// found. It tries, in order: a long selection, the stored currentEntry offset, a search by
        /// its title, a backwards walk to the nearest heading, and finally the cursor paragraph
        /// plus a few following ones.
        /// </summary>
        private Microsoft.Office.Interop.Word.Range P2LObtainCurrentBabRange(out string babTitle, out Microsoft.Office.Interop.Word.Paragraph babHeadingPara)
        {
            // Both out parameters are assigned first, so every early return below leaves them set,
            // as C# requires.
            babTitle = azm.ben.aK();
            babHeadingPara = null;

            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return null;
            var doc = app.ActiveDocument;
            if (doc == null) return null;

            Paragraph anchorPara = null;
            var sel = app.Selection;

            // The selection path runs only when no currentEntry is set and something is actually
            // selected. A bare insertion point (wdSelectionIP) falls through to the heading
            // search.
            if (currentEntry == null && sel != null && sel.Type != Microsoft.Office.Interop.Word.WdSelectionType.wdSelectionIP && sel.Range != null)
            {
                string selText = (sel.Text ?? azm.ben.aK()).Trim();
                // Selections shorter than 25 trimmed characters fall through, so selecting a stray
                // word still reviews the whole chapter instead of that word.
                if (selText.Length >= 25) // Selection is substantial (long text)
                {
                    var firstPara = sel.Paragraphs != null && sel.Paragraphs.Count > 0 ? sel.Paragraphs[1] : null;
                    // Word collections are 1-based. The anchor is the selection's first paragraph,
                    // or the document's first paragraph if the selection reports none.
                    babHeadingPara = firstPara ?? (doc.Paragraphs.Count > 0 ? doc.Paragraphs[1] : null);

                    string[] lines = selText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    string firstLine = lines.Length > 0 ? lines[0].Trim() : azm.ben.aK();
                    // The first selected line becomes the title only if it is at most 65
                    // characters and passes the three text checks. A 70-character first line gets
                    // the fallback label instead.
                    if (firstLine.Length <= 65 && !firstLine.EndsWith(azm.ben.dX()) && !firstLine.Contains(azm.ben.Ks()) && !firstLine.Contains(azm.ben.KT()))
                    {
                        babTitle = azm.ben.kd() + P2LCleanBabDisplayName(firstLine);
                    }
                    else
                    {
                        babTitle = azm.ben.kE(); // fallback label
                    }
                    // The selection itself is returned, with no search for heading bounds.
                    return sel.Range;
                }
            }

            // A negative start offset means currentEntry carries no usable position.
            if (currentEntry != null && currentEntry.GetStart() >= 0)
            {
                var head = currentEntry;
                try
                {
                    // A collapsed range at the stored offset yields the paragraph containing it.
                    // An offset past the document end throws, which is swallowed so the title
                    // search below can still run.
                    var r = doc.Range(head.GetStart(), head.GetStart());
                    if (r.Paragraphs != null && r.Paragraphs.Count > 0)
                    {
                        anchorPara = r.Paragraphs[1];
                        babTitle = head.GetTitle();
                    }
                }
                catch { }

                // Jika masih gagal, cari berdasarkan judul Bab yang tersimpan
                if (anchorPara == null && head != null && !string.IsNullOrEmpty(head.GetTitle()))
                {
                    // Matching is case-insensitive by equality or containment either way. A stored
                    // "BAB II" matches a heading "BAB II TINJAUAN PUSTAKA", and the first match in
                    // document order wins.
                    string targetTitle = head.GetTitle().Trim();
                    foreach (Paragraph p in doc.Paragraphs)
                    {
                        string t = (p.Range.Text ?? azm.ben.aK()).Trim();
                        // Texts under 3 characters are skipped; otherwise a one-letter heading
                        // would contain-match almost any stored title.
                        if (string.IsNullOrEmpty(t) || t.Length < 3) continue;
                        if (P2LIsHeadingText(p, t) || P2LIsMajorHeading(p, t))
                        {
                            if (string.Equals(t, targetTitle, StringComparison.OrdinalIgnoreCase) || 
                                t.IndexOf(targetTitle, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                targetTitle.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                anchorPara = p;
                                babTitle = P2LCleanBabDisplayName(t);
                                break;
                            }
                        }
                    }
                }
            }

            // Fallback: Jika masih gagal, naik dari paragraf aktif
            if (anchorPara == null && sel != null && sel.Paragraphs != null && sel.Paragraphs.Count > 0)
            {
                // Walks upwards from the cursor's paragraph for at most 150 paragraphs and stops
                // at the first heading or subheading. The null check or the catch ends the walk at
                // the top of the document.
                var curr = sel.Paragraphs[1];
                int safety = 150;
                while (curr != null && safety-- > 0)
                {
                    string t = (curr.Range.Text ?? azm.ben.aK()).Trim();
                    if (!string.IsNullOrEmpty(t))
                    {
                        if (P2LIsHeadingText(curr, t) || P2LIsMajorHeading(curr, t))
                        {
                            anchorPara = curr;
                            babTitle = P2LCleanBabDisplayName(t);
                            break;
                        }
                    }
                    try { curr = curr.Previous(); } catch { break; }
                }
            }

            // Final fallback: Gunakan awal paragraf aktif dan sertakan beberapa paragraf berikutnya
            if (anchorPara == null && sel != null && sel.Paragraphs != null && sel.Paragraphs.Count > 0)
            {
                // Last resort: the cursor paragraph is both anchor and heading. Its text longer
                // than 28 characters is cut to 25 plus a suffix, so a 40-character paragraph shows
                // its first 25.
                anchorPara = sel.Paragraphs[1];
                babHeadingPara = anchorPara;
                string targetTitle = (anchorPara.Range.Text ?? azm.ben.aK()).Trim();
                babTitle = !string.IsNullOrEmpty(targetTitle) ? azm.ben.kF() + (targetTitle.Length > 28 ? targetTitle.Substring(0, 25) + azm.ben.Ca() : targetTitle) + azm.ben.kf() : azm.ben.ke();

                int startPos = anchorPara.Range.Start;
                int endPos = doc.Content.End;
                try
                {
                    var curr = anchorPara;
                    // The loop body runs up to 10 times, each time moving endPos to the end of the
                    // visited paragraph. The range therefore spans the anchor plus at most nine
                    // following paragraphs, fewer at the document end.
                    int safety = 10; // safety limit
                    while (curr != null && safety-- > 0)
                    {
                        endPos = curr.Range.End;
                        try { curr = curr.Next(); }
                        catch { break; }
                    }
                }
                catch { }
                // This branch returns directly, so the heading-bound search below applies only to
                // anchors found through a heading.
                return doc.Range(startPos, endPos);
            }

            // Reached only when the selection reports no paragraphs, so none of the fallbacks
            // could run.
            if (anchorPara == null)
            {
                return null;
            }

            babHeadingPara = anchorPara;

            // Cari batas akhir bab
            int bStart = anchorPara.Range.Start;
            int bEnd = doc.Content.End;
            try
            {
                var curr = anchorPara;
                // Scanning starts after the anchor so the anchor heading does not end its own
                // range.
                var nextNode = curr.Next(); // skip current one
                curr = nextNode;
                // The range ends where the next chapter or subchapter heading starts, looking at
                // most 500 paragraphs ahead. If none is found, or an error occurs, it runs to the
                // document end.
                int safety = 500;
                while (curr != null && safety-- > 0)
                {
                    string t = (curr.Range.Text ?? azm.ben.aK()).Trim();
                    if (!string.IsNullOrEmpty(t))
                    {
                        if (P2LIsHeadingText(curr, t) || P2LIsMajorHeading(curr, t))
                        {
                            bEnd = curr.Range.Start;
                            break;
                        }
                    }
                    try { curr = curr.Next(); }
                    catch { break; }
                }
            }
            catch { }

            // Keeps the result from being empty or reversed by falling back to the anchor
            // paragraph alone.
            if (bEnd <= bStart)
            {
                bEnd = anchorPara.Range.End;
            }

            return doc.Range(bStart, bEnd);
        }

        /// <summary>
        /// Writes a single Word comment on the chapter heading that lists the ticked checklist
        /// items, led by the user's instruction. Only the heading paragraph from
        /// P2LObtainCurrentBabRange is used here.
        /// </summary>
        private void P2LCheckAllChecklist()
        {
            System.Collections.Generic.List<string> ckList = new System.Collections.Generic.List<string>();
            
            if (agentChecklistItem1CheckBox != null && agentChecklistItem1CheckBox.IsChecked == true) ckList.Add(P2LTag(agentChecklistItem1CheckBox));
            if (agentChecklistItem2CheckBox != null && agentChecklistItem2CheckBox.IsChecked == true) ckList.Add(P2LTag(agentChecklistItem2CheckBox));
            if (agentChecklistItem3CheckBox != null && agentChecklistItem3CheckBox.IsChecked == true) ckList.Add(P2LTag(agentChecklistItem3CheckBox));

            // With nothing ticked, the user is told and the document is left untouched.
            if (ckList.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.kG(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;
            var doc = app.ActiveDocument;
            if (doc == null) return;

            string babTitle;
            Paragraph babHeadingPara;
            P2LObtainCurrentBabRange(out babTitle, out babHeadingPara);
            // A null heading means no chapter could be located, whichever branch ran.
            if (babHeadingPara == null)
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.kg(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            Microsoft.Office.Interop.Word.UndoRecord undo = null;
            try
            {
                // If opening the undo record fails, undo stays null and the finally block skips
                // EndCustomRecord.
                undo = app.UndoRecord;
                if (undo != null) undo.StartCustomRecord(azm.ben.kH());
            }
            catch { }

            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // A non-empty instruction is wrapped according to agentRewriteStyle. Without one,
                // a fixed opening line is used.
                string customUserText = agentInstructionTextBox != null ? agentInstructionTextBox.Text.Trim() : azm.ben.aK();
                if (!string.IsNullOrEmpty(customUserText))
                {
                    if (agentRewriteStyle == azm.ben.jN())
                    {
                        sb.AppendLine(azm.ben.kh() + customUserText + azm.ben.kI());
                    }
                    else if (agentRewriteStyle == azm.ben.jp())
                    {
                        sb.AppendLine(azm.ben.ki() + customUserText + azm.ben.ES());
                    }
                    else
                    {
                        sb.AppendLine(azm.ben.ki() + customUserText + azm.ben.ES());
                    }
                }
                else
                {
                    sb.AppendLine(azm.ben.kJ());
                }
                // Items follow checkbox order 1 to 3, one line each.
                foreach (var tag in ckList)
                {
                    sb.AppendLine(azm.ben.ix() + tag);
                }

                Microsoft.Office.Interop.Word.Comments comments = doc.Comments;
                Microsoft.Office.Interop.Word.Range rangeClaim = babHeadingPara.Range;
                // Trim removes the trailing newline left by AppendLine. The interop Add takes the
                // text as a ref object.
                object textClaim = sb.ToString().Trim();
                comments.Add(rangeClaim, ref textClaim);

                if (agentStatusTextBlock != null)
                {
                    // The format string receives the item count as {0} and the chapter title as
                    // {1}.
                    agentStatusTextBlock.Text = string.Format(azm.ben.kj(), ckList.Count, babTitle);
                }

                P2LShowResultTab();
            }
            catch (System.Exception ex)
            {
                // Failures are shown in the status line rather than rethrown, and the undo record
                // is still closed.
                if (agentStatusTextBlock != null)
                {
                    agentStatusTextBlock.Text = azm.ben.kK() + ex.Message;
                }
            }
            finally
            {
                // Runs on every path so each StartCustomRecord is paired with an end, even after
                // an exception.
                try { if (undo != null) undo.EndCustomRecord(); } catch { }
            }
        }

        /// <summary>
        /// Parses an AI reply and returns the number of comments added. The expected lines use the
        /// same prefixes AiAutoReviewBabLengkap writes into its prompt: an issue header, a quoted
        /// excerpt, an explanation and one general note. A pending issue is flushed when the next
        /// header or the note line arrives, or at the end. An empty reply returns 0. If nothing can
        /// be parsed, the simplified reply becomes a single comment.
        /// </summary>
        private int P2LAddCommentsFromLlmIssues(
            Microsoft.Office.Interop.Word.Document doc,
            Microsoft.Office.Interop.Word.Range bab,
            Microsoft.Office.Interop.Word.Paragraph fallbackPara,
            string fallbackComment)
        {
            if (string.IsNullOrEmpty(fallbackComment)) return 0;
            var app = TaskPaneAddin.WordApp;
            Microsoft.Office.Interop.Word.UndoRecord undo = null;
            try
            {
                if (app != null)
                {
                    undo = app.UndoRecord;
                    if (undo != null) undo.StartCustomRecord(azm.ben.kk());
                }
            }
            catch { }

            int cnt = 0;
            try
            {
                string[] arr = fallbackComment.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // q holds the quoted excerpt, cmt the explanation and c the general note. inIssue
                // is true once the note line is seen, so later free lines extend the note.
                string q = azm.ben.aK(), cmt = azm.ben.aK(), c = azm.ben.aK();
                bool inIssue = false;
                foreach (var raw in arr)
                {
                    string ln = raw.Trim();
                    // Prefix checks use tr, with the azm.ben.DS() text removed. The untouched line
                    // ln is what gets appended to the note.
                    string tr = ln.Replace(azm.ben.DS(), azm.ben.aK()).Trim();
                    // An issue header ends note mode and flushes the pending issue only if both
                    // excerpt and explanation exist. A lone excerpt carries over until a later
                    // excerpt line replaces it.
                    if (tr.StartsWith(azm.ben.kL(), StringComparison.OrdinalIgnoreCase))
                    {
                        inIssue = false;
                        if (!string.IsNullOrEmpty(q) && !string.IsNullOrEmpty(cmt))
                        {
                            if (P2LAddOneComment(doc, bab, fallbackPara, q, cmt)) cnt++;
                            q = azm.ben.aK(); cmt = azm.ben.aK();
                        }
                        continue;
                    }
                    if (tr.StartsWith(azm.ben.kl(), StringComparison.OrdinalIgnoreCase))
                    {
                        // Takes the text after the first 8 characters and strips quotes and
                        // brackets from both ends. An excerpt written as "[teks]" is therefore
                        // searched as teks.
                        string v = tr.Substring(8).Trim();
                        q = v.Trim(new[] { '"', '\'', '[', ']' });
                        continue;
                    }
                    if (tr.StartsWith(azm.ben.Dw(), StringComparison.OrdinalIgnoreCase))
                    {
                        string v = tr.Substring(8).Trim();
                        cmt = v.Trim(new[] { '"', '\'', '[', ']' });
                        continue;
                    }
                    // The note line flushes the last issue first, so the final finding is not lost
                    // when the note follows it directly.
                    if (tr.StartsWith(azm.ben.kM(), StringComparison.OrdinalIgnoreCase))
                    {
                        inIssue = true;
                        if (!string.IsNullOrEmpty(q) && !string.IsNullOrEmpty(cmt))
                        {
                            if (P2LAddOneComment(doc, bab, fallbackPara, q, cmt)) cnt++;
                            q = azm.ben.aK(); cmt = azm.ben.aK();
                        }
                        // Text after the first 17 characters. An empty note keeps any earlier
                        // value of c.
                        string note = tr.Substring(17).Trim();
                        note = note.Trim(new[] { '"', '\'', '[', ']' });
                        if (!string.IsNullOrEmpty(note)) c = note;
                        continue;
                    }
                    // Free lines extend the note in note mode. Otherwise they extend the
                    // explanation, but only once one has started, so stray lines before the first
                    // explanation are dropped.
                    if (inIssue)
                    {
                        c = c + (string.IsNullOrEmpty(c) ? azm.ben.aK() : azm.ben.Bl()) + ln;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(cmt)) cmt = cmt + azm.ben.Bk() + tr;
                    }
                }
                // Flushes the last issue when the reply ends without a note line.
                if (!string.IsNullOrEmpty(q) && !string.IsNullOrEmpty(cmt) && P2LAddOneComment(doc, bab, fallbackPara, q, cmt)) cnt++;
                if (!string.IsNullOrEmpty(c))
                {
                    // The general note becomes its own comment on the heading paragraph and is
                    // counted.
                    try { var cs = doc.Comments; var cr = fallbackPara.Range; object tx = azm.ben.km() + c.Trim(); cs.Add(cr, ref tx); cnt++; }
                    catch { }
                }
                // Fallback for replies that match none of the prefixes. The text is cut at 397
                // characters plus a suffix once longer than 400, and cnt becomes 1 if the comment
                // is added.
                if (cnt == 0 && !string.IsNullOrEmpty(fallbackComment))
                {
                    string msg = SimplifyLlmForHuman(fallbackComment);
                    if (msg.Length > 400) msg = msg.Substring(0, 397) + azm.ben.Ca();
                    try { var cs = doc.Comments; var cr = fallbackPara.Range; object tx = azm.ben.kN() + msg; cs.Add(cr, ref tx); cnt = 1; } catch { }
                }
            }
            catch { }
            finally
            {
                try { if (undo != null) undo.EndCustomRecord(); } catch { }
            }
            return cnt;
        }

        /// <summary>
        /// Places one finding. It searches the chapter range for the excerpt and comments on the
        /// sentence containing it. If the excerpt is not found, the comment goes on para and quotes
        /// the searched excerpt. It returns false only for an empty excerpt or a Word error.
        /// </summary>
        private bool P2LAddOneComment(Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Range bab, Microsoft.Office.Interop.Word.Paragraph para, string q, string comment)
        {
            try
            {
                if (string.IsNullOrEmpty(q)) return false;
                string f = q.Trim();
                // A 60-character excerpt is searched by its first 42 characters, while one of 45
                // is searched whole.
                if (f.Length > 45) f = f.Substring(0, 42);
                object missing = System.Reflection.Missing.Value;
                // Find narrows the range it runs on to the match, so it works on a copy and bab
                // keeps the chapter bounds.
                Range t = bab.Duplicate;
                t.Find.ClearFormatting();
                t.Find.Text = f;
                t.Find.Forward = true;
                t.Find.Wrap = WdFindWrap.wdFindStop;
                // Passing Missing for every argument makes Execute use the Find properties set
                // above. The bounds check rejects a match that lies outside the chapter.
                if (t.Find.Execute(missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing) && t.Start >= bab.Start && t.End <= bab.End)
                {
                    // The comment covers the first sentence that contains the match, not just the
                    // matched fragment.
                    var cmRange = t.Sentences.Count > 0 ? t.Sentences[1] : t;
                    var com = doc.Comments;
                    object tx = azm.ben.kn() + comment.Trim();
                    com.Add(cmRange, ref tx);
                    return true;
                }
                // The excerpt is repeated in the comment text so a reader can still locate the
                // passage.
                var c2 = doc.Comments;
                object tx2 = azm.ben.kO() + f + azm.ben.ko() + comment.Trim();
                c2.Add(para.Range, ref tx2);
                return true;
            }
            catch { return false; }
        }

        // ===========================================================================
        //  P2L REDAKSI - Revisi langsung naskah (coret + sorot warna)
        // ===========================================================================
        private void P2LApplyRedaksi()
        {
            // For each TermGlossary pair, marks every whole-word, case-insensitive occurrence of
            // the key inside the chapter in red strikethrough. It inserts the wrapped replacement
            // right after each one in bold sea green, and the status reports how many occurrences
            // were marked.
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.kP(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            var doc = app.ActiveDocument;
            if (doc == null) return;

            string babTitle;
            Paragraph babHeadingPara;
            var babRange = P2LObtainCurrentBabRange(out babTitle, out babHeadingPara);
            // A null range means no chapter was located; nothing is edited.
            if (babRange == null)
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.kp(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            Microsoft.Office.Interop.Word.UndoRecord undo = null;
            try
            {
                undo = app.UndoRecord;
                if (undo != null) undo.StartCustomRecord(azm.ben.kQ());
            }
            catch { }

            int aplikasi = 0;
            try
            {
                // Screen updating is turned off for the edit loop and restored both after it and
                // in the catch block.
                app.ScreenUpdating = false;
                object missing = System.Reflection.Missing.Value;

                foreach (var kv in TermGlossary)
                {
                    string cari = kv.Key;
                    string pengganti = kv.Value;
                    // Pairs that differ only in case are skipped, since marking them would change
                    // nothing.
                    if (string.Equals(cari, pengganti, StringComparison.OrdinalIgnoreCase)) continue; // revisi identik

                    // A fresh copy per term, so every term is searched across the whole chapter.
                    Range r = babRange.Duplicate;
                    r.Find.ClearFormatting();
                    r.Find.Text = cari;
                    r.Find.MatchWholeWord = true;
                    r.Find.MatchCase = false; // Case insensitive search
                    r.Find.Forward = true;
                    r.Find.Wrap = WdFindWrap.wdFindStop;

                    while (r.Find.Execute(missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing))
                    {
                        // A match past the chapter end stops this term's loop.
                        if (r.End > babRange.End) break;

                        // Tandai teks lama (coret merah), sisipkan teks baru (hijau tebal)
                        r.Font.StrikeThrough = 1;
                        r.Font.Color = WdColor.wdColorRed;

                        // Setting Text on the collapsed end inserts after the old word, and the
                        // range then covers the new text, so the formatting below applies only to
                        // the insertion.
                        Range insertRange = r.Duplicate;
                        insertRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        insertRange.Text = azm.ben.kq() + pengganti + azm.ben.kR();
                        insertRange.Font.StrikeThrough = 0;
                        insertRange.Font.Color = WdColor.wdColorSeaGreen;
                        insertRange.Font.Bold = 1;

                        aplikasi++;

                        // The search resumes after the inserted text, so a replacement containing
                        // the key is not matched again, which would otherwise loop. babRange is a
                        // live Word range, so its end already includes the insertions.
                        r.Start = insertRange.End;
                        r.End = babRange.End;
                        if (r.Start >= r.End) break;
                    }
                }

                app.ScreenUpdating = true;

                if (agentStatusTextBlock != null)
                {
                    if (aplikasi > 0)
                    {
                        agentStatusTextBlock.Text = string.Format(azm.ben.kr(), aplikasi, babTitle);
                    }
                    else
                    {
                        agentStatusTextBlock.Text = string.Format(azm.ben.kS(), babTitle);
                    }
                }
            }
            catch (Exception ex)
            {
                // Restores screen updating before reporting, in case the loop failed midway.
                try { app.ScreenUpdating = true; } catch { }
                if (agentStatusTextBlock != null)
                {
                    agentStatusTextBlock.Text = azm.ben.ks() + ex.Message;
                }
            }
            finally
            {
                try { if (undo != null) undo.EndCustomRecord(); } catch { }
            }
        }

        /// <summary>
        /// These four wrappers map the P2L names onto the view's shared helpers. P2LIsMajorHeading
        /// checks subchapter headings, so every heading scan in this class stops at subchapters as
        /// well as chapters.
        /// </summary>
        private string P2LCleanBabDisplayName(string text) => CleanTitle(text);

        private bool P2LIsHeadingText(Paragraph paragraph, string text) => IsChapterHeading(paragraph, text);

        private bool P2LIsMajorHeading(Paragraph paragraph, string text) => IsSubChapterHeading(paragraph, text);

        private string P2LTag(System.Windows.Controls.CheckBox checkBox) => GetChkText(checkBox);

        // The review results are Word comments: show them in the comment list of the revision tab.
        private void P2LShowResultTab()
        {
            // The list is refreshed after switching so it includes the comments just added.
            SwitchTab(3);
            RefreshListKomentar();
        }

        // Plain sentences out of an AI answer: no markdown marks, bullets or line breaks.
        private static string SimplifyLlmForHuman(string raw)
        {
            if (string.IsNullOrEmpty(raw)) return string.Empty;
            // Marks are removed anywhere in the text. For example, "- **Alur** lemah" becomes "-
            // Alur lemah" here and "Alur lemah" after the line trim below.
            string text = raw.Replace("**", string.Empty).Replace("__", string.Empty).Replace("`", string.Empty);
            List<string> parts = new List<string>();
            foreach (string line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only leading markers are trimmed, so numbered items such as "1." keep their
                // numbers.
                string part = line.Trim().TrimStart('#', '>', '-', '*', '•').Trim();
                if (part.Length > 0) parts.Add(part);
            }
            // Lines are joined with single spaces and runs of whitespace collapse to one.
            return System.Text.RegularExpressions.Regex.Replace(string.Join(" ", parts), @"\s{2,}", " ").Trim();
        }

        // ===========================================================================
        //  P2L REVIEW - AI membaca bab aktif lalu menuliskan temuannya sebagai komentar Word
        // ===========================================================================
        public async void AiAutoReviewBabLengkap()
        {
            // async void lets a UI handler call it directly. Exceptions are caught inside because
            // no caller can observe them. The flow is: locate the chapter, check its length, build
            // the prompt, call the AI off the UI thread, then turn the reply into comments.
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.kP(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            var doc = app.ActiveDocument;
            if (doc == null) return;

            string babTitle;
            Paragraph babHeadingPara;
            var babRange = P2LObtainCurrentBabRange(out babTitle, out babHeadingPara);
            if (babRange == null || babHeadingPara == null)
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.kg(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            string babText = (babRange.Text ?? string.Empty).Trim();
            // Chapters under 80 characters are refused, and text beyond 12000 characters is cut
            // off before prompting.
            if (babText.Length < 80)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Teks {0} terlalu pendek untuk direview AI. Letakkan kursor di dalam bab yang sudah berisi beberapa paragraf.", babTitle), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            if (babText.Length > 12000) babText = babText.Substring(0, 12000);

            string focus = agentInstructionTextBox != null ? agentInstructionTextBox.Text.Trim() : string.Empty;
            string systemPrompt = "Anda adalah dosen pembimbing skripsi di perguruan tinggi Indonesia yang memeriksa naskah bab mahasiswa dengan teliti: alur logika, kecukupan argumen dan sitasi, konsistensi istilah, serta ejaan dan tata bahasa sesuai PUEBI dan KBBI. Jawab dalam bahasa Indonesia tanpa format markdown.";
            StringBuilder prompt = new StringBuilder();
            // The prompt writes the same prefixes the parser looks for. The parser skips a fixed 8
            // or 17 characters after them, so the prefix text and those offsets must stay in step.
            prompt.AppendLine("Periksa " + babTitle + " berikut dan tuliskan paling banyak 8 temuan terpenting dengan format persis seperti ini:");
            prompt.AppendLine(azm.ben.kL() + "1");
            prompt.AppendLine(azm.ben.kl() + " potongan kalimat yang bermasalah, disalin persis dari naskah (paling panjang 40 karakter)");
            prompt.AppendLine(azm.ben.Dw() + " penjelasan masalahnya dan saran perbaikan yang konkret");
            prompt.AppendLine(azm.ben.kL() + "2");
            prompt.AppendLine("...");
            prompt.AppendLine("Akhiri dengan satu baris:");
            prompt.AppendLine(azm.ben.kM() + " catatan umum untuk keseluruhan bab");
            if (!string.IsNullOrEmpty(focus)) prompt.AppendLine("Fokus pemeriksaan: " + focus);
            prompt.AppendLine();
            prompt.AppendLine("Naskah bab:");
            prompt.Append(babText);
            string userPrompt = prompt.ToString();

            // The review button stays disabled while the request runs, so a second review cannot
            // start. The finally block restores it.
            if (agentProgressBar != null) { agentProgressBar.Visibility = Visibility.Visible; agentProgressBar.IsIndeterminate = true; }
            if (agentReviewButton != null) agentReviewButton.IsEnabled = false;
            if (agentStatusTextBlock != null) agentStatusTextBlock.Text = "⏳ AI sedang mereview " + babTitle + "...";
            UpdateTrackRevisionsLabel("⏳ AI sedang mereview " + babTitle + "...");
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                // The await resumes on the WPF UI thread, so the Word and control access after it
                // runs there.
                string result = await System.Threading.Tasks.Task.Run(() => CallAiApi(userPrompt, systemPrompt, 120000, null));
                stopwatch.Stop();
                // A blank reply only updates the status; the finally block still resets the busy
                // state.
                if (string.IsNullOrWhiteSpace(result))
                {
                    string empty = "⚠️ AI tidak mengembalikan hasil review. Coba ulangi beberapa saat lagi.";
                    if (agentStatusTextBlock != null) agentStatusTextBlock.Text = empty;
                    UpdateTrackRevisionsLabel(empty);
                    return;
                }

                int added = P2LAddCommentsFromLlmIssues(doc, babRange, babHeadingPara, result);
                // With 3 comments after 12.34 seconds, the message shows 3 and 12.3.
                string done = string.Format("✅ {0} komentar review AI ditambahkan pada {1} ({2:0.0} detik).", added, babTitle, stopwatch.Elapsed.TotalSeconds);
                if (agentStatusTextBlock != null) agentStatusTextBlock.Text = done;
                P2LShowResultTab();
                UpdateTrackRevisionsLabel(done);
            }
            catch (Exception ex)
            {
                stopwatch.Stop();
                if (agentStatusTextBlock != null) agentStatusTextBlock.Text = "❌ Gagal mereview bab: " + ex.Message;
                System.Windows.Forms.MessageBox.Show("Gagal mereview bab: " + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            finally
            {
                // Runs on every path, including the early return for a blank reply.
                if (agentProgressBar != null) { agentProgressBar.Visibility = Visibility.Collapsed; agentProgressBar.IsIndeterminate = false; }
                if (agentReviewButton != null) agentReviewButton.IsEnabled = true;
            }
        }
    }
}
