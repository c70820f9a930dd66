/*
 * Switches the sidebar to its title, proposal or outline generator, prefills their inputs from the
 * Word selection or early document paragraphs, and builds the prompt text the title generator
 * shows. Each SwitchTo method selects tab 0 and sets modeDropdown to a mode index. The proposal
 * and outline methods then copy input text from Word. GenerateJudulPrompt reads the input box and
 * the genre dropdown, passes them to GetJudulGeneratorPromptForTemplate, and writes the assembled
 * prompt into bnc. CleanDung strips leading chatter and labels from generated text,
 * GetTemplatePrompt maps a template key to a prompt, and RunSelectedTool dispatches on the mode
 * index.
 */
namespace AsistenSkripsi.TaskPane
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Controls;

    /// <summary>
    /// Panel Utama Asisten Skripsi (WPF).
    /// </summary>
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Metode <see cref="SwitchToJudulGenerator"/> digunakan untuk berpindah ke alat Judul.
        /// </summary>
        public void SwitchToJudulGenerator()
        {
            // Mode index 0 selects the title tool; the null check skips the mode change when
            // modeDropdown is not set.
            SwitchTab(0);
            if (modeDropdown != null)
            {
                modeDropdown.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Metode <see cref="SwitchToProposalGenerator"/> digunakan untuk berpindah ke alat Proposal.
        /// </summary>
        public void SwitchToProposalGenerator()
        {
            SwitchTab(0);
            if (modeDropdown != null)
            {
                modeDropdown.SelectedIndex = 1;
            }

            // Prefill runs last, after tab and mode are set, and overwrites blp whenever Word
            // offers a usable selection or paragraph.
            PrefillDeskripsi();
        }

        /// <summary>
        /// Metode <see cref="SwitchToOutlineGenerator"/> digunakan untuk berpindah ke alat Outline.
        /// </summary>
        public void SwitchToOutlineGenerator()
        {
            SwitchTab(0);
            if (modeDropdown != null)
            {
                modeDropdown.SelectedIndex = 2;
            }

            // Unlike the proposal prefill, this one keeps existing input when it falls back to
            // document paragraphs; only a selection overwrites it.
            PrefillParagraf();
        }

        /// <summary>
        /// Fills formatInputTextBox from Word in priority order. A selection whose trimmed text is
        /// longer than 3 characters wins and replaces any current input. Otherwise the first of
        /// paragraphs 1 to 10 that is longer than 10 characters and does not start with "BAB " is
        /// used, but only when the box is empty. Example: with paragraphs "BAB I" and
        /// "PENDAHULUAN", the first is skipped by its prefix and the second, at 11 characters, is
        /// taken.
        /// </summary>
        private void PrefillParagraf()
        {
            try
            {
                var word = TaskPaneAddin.WordApp;
                // Documents.Count is checked first, so Selection and ActiveDocument are only read
                // when a document is open; with none, the inputs are left alone.
                if (word == null || word.Documents.Count == 0) return;

                var sel = word.Selection;
                // A selection of 3 or fewer non-space characters falls through to the paragraph
                // scan.
                if (sel != null && !string.IsNullOrWhiteSpace(sel.Text) && sel.Text.Trim().Length > 3)
                {
                    if (formatInputTextBox != null)
                    {
                        formatInputTextBox.Text = sel.Text.Trim();
                        if (formatStatusTextBlock != null) formatStatusTextBlock.Text = "Input dari teks yang disorot (seleksi).";
                    }
                    // Returns even when formatInputTextBox is null, so a qualifying selection
                    // always suppresses the paragraph scan.
                    return;
                }

                var doc = word.ActiveDocument;
                if (doc != null && doc.Paragraphs.Count > 0)
                {
                    if (formatInputTextBox == null || string.IsNullOrWhiteSpace(formatInputTextBox.Text))
                    {
                        // Word paragraph collections are 1-based; the scan stops at paragraph 10
                        // or at the document end, whichever comes first.
                        for (int i = 1; i <= Math.Min(10, doc.Paragraphs.Count); i++)
                        {
                            var pText = doc.Paragraphs[i].Range.Text.Trim();
                            // A paragraph's Range.Text ends with its paragraph mark, which Trim
                            // removes before the length test.
                            if (pText.Length > 10 && !pText.StartsWith("BAB ", StringComparison.OrdinalIgnoreCase))
                            {
                                // Each break stops the scan after the first qualifying paragraph,
                                // whether or not the status box exists.
                                if (formatInputTextBox == null) break;
                                formatInputTextBox.Text = pText;
                                if (formatStatusTextBlock == null) break;
                                formatStatusTextBlock.Text = "Input dari paragraf pertama dokumen otomatis.";
                                break;
                            }
                        }
                    }
                }
            }
            catch { /* silently fail */ }
        }

        /// <summary>
        /// Same selection-then-paragraph priority as PrefillParagraf, but it targets blp and bma.
        /// Here blp is overwritten by the paragraph scan even when it already holds text.
        /// </summary>
        private void PrefillDeskripsi()
        {
            try
            {
                var word = TaskPaneAddin.WordApp;
                if (word == null || word.Documents.Count == 0) return;

                var sel = word.Selection;
                if (sel != null && !string.IsNullOrWhiteSpace(sel.Text) && sel.Text.Trim().Length > 3)
                {
                    blp.Text = sel.Text.Trim();
                    if (bma != null) bma.Text = "Input dari teks yang disorot (seleksi).";
                    return;
                }

                var doc = word.ActiveDocument;
                if (doc != null && doc.Paragraphs.Count > 0)
                {
                    for (int i = 1; i <= Math.Min(10, doc.Paragraphs.Count); i++)
                    {
                        var pText = doc.Paragraphs[i].Range.Text.Trim();
                        if (pText.Length > 10 && !pText.StartsWith("BAB ", StringComparison.OrdinalIgnoreCase))
                        {
                            blp.Text = pText;
                            if (bma != null) bma.Text = "Input dari paragraf pertama dokumen otomatis.";
                            break;
                        }
                    }
                }
            }
            catch { /* silently fail */ }
        }

        /// <summary>
        /// Lower-cases the key with the current culture and compares it against the keys in order,
        /// returning the first match; the result depends only on tmpl.
        /// </summary>
        private string GetTemplatePrompt(string tmpl, string genre, string title)
        {
            string key = tmpl.ToLower();
            if (key == azm.ben.u()) return azm.ben.gK();
            if (key == azm.ben.Ft()) return azm.ben.gk();
            if (key == azm.ben.FW()) return azm.ben.gL();
            if (key == azm.ben.FY()) return azm.ben.gl();
            if (key == azm.ben.fA()) return azm.ben.gM();
            if (key == azm.ben.gJ()) return azm.ben.gm();
            // The combined key returns the first five single-key prompts joined by "\n\n",
            // followed by the text of azm.ben.gn(). The prompt for the azm.ben.gJ() key is not
            // part of it.
            if (key == azm.ben.gj())
            {
                return GetTemplatePrompt(azm.ben.u(), genre, title) + "\n\n" +
                       GetTemplatePrompt(azm.ben.Ft(), genre, title) + "\n\n" +
                       GetTemplatePrompt(azm.ben.FW(), genre, title) + "\n\n" +
                       GetTemplatePrompt(azm.ben.FY(), genre, title) + "\n\n" +
                       GetTemplatePrompt(azm.ben.fA(), genre, title) + azm.ben.gn();
            }
            // Any unmatched key yields this fixed message rather than an exception.
            return "Template tidak dikenal.";
        }

        private void RunSelectedTool()
        {
            // A missing dropdown counts as index 4 and runs the paragraph tool. Indexes 4, 5 and 6
            // map to the paragraph, range and alternatives tools. Any other index, including the
            // generator modes 0 to 2, does nothing here.
            int tabIdx = modeDropdown != null ? modeDropdown.SelectedIndex : 4;
            if (tabIdx == 4)
            {
                RunParagraphTool();
                return;
            }
            if (tabIdx == 5)
            {
                RunRangeTool();
                return;
            }
            if (tabIdx == 6) RunAlternativesTool();
        }

        /// <summary>
        /// Returns azm.ben.aK() for null or empty input; otherwise it trims the text and applies
        /// six regex removals in sequence.
        /// </summary>
        private string CleanDung(string txt)
        {
            if (string.IsNullOrEmpty(txt)) return azm.ben.aK();
            var t = txt.Trim();
            // Without RegexOptions.Multiline, ^ anchors only at the start of the text, so only a
            // first line opening with one of these words is matched, through its end and any
            // following whitespace. In "Berikut judul yang cocok:\nAnalisis Kinerja" the match is
            // "Berikut judul yang cocok:\n". \b stops "yang" or "baiklah" from matching "ya" or
            // "baik".
            t = Regex.Replace(t, @"^(ya|tentu|siap|baik|berikut|ini adalah|berikut adalah|berikut judul|ini)\b[^\n]*:?\s*", azm.ben.aK(), RegexOptions.IgnoreCase);
            // Order matters. "Draft Judul: X" passes this line and loses its label at the next
            // one. "Proposal: Judul: X" is only stripped by the third removal and keeps "Judul:
            // X".
            t = Regex.Replace(t, @"^Judul:\s*", "", RegexOptions.IgnoreCase);
            t = Regex.Replace(t, @"^Draft Judul:\s*", "", RegexOptions.IgnoreCase);
            t = Regex.Replace(t, @"^Proposal:\s*", "", RegexOptions.IgnoreCase);
            t = Regex.Replace(t, azm.ben.gR(), "");
            t = Regex.Replace(t, azm.ben.gr(), "");
            return t.Trim();
        }

        private void GenerateJudulPrompt()
        {
            // Requires formatInputTextBox, formatToDropdown, bnc and formatStatusTextBlock to be
            // set, because none of them is null-checked here.
            var input = formatInputTextBox.Text.Trim();
            if (string.IsNullOrEmpty(input))
            {
                // Empty or whitespace-only input shows an information box and leaves bnc and the
                // status text untouched.
                System.Windows.Forms.MessageBox.Show(azm.ben.gS(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            // When no genre is selected, azm.ben.gs() is passed as the genre.
            var genre = formatToDropdown.SelectedItem != null ? formatToDropdown.SelectedItem.ToString() : azm.ben.gs();
            bnc.Text = GetJudulGeneratorPromptForTemplate(input, genre);
            formatStatusTextBlock.Text = azm.ben.gT();
        }

        private static string GetJudulGeneratorPromptForTemplate(string deskripsi, string genre)
        {
            // The genre is lower-cased invariantly and tested by substring to set four flags. The
            // flags are not exclusive, and every later choice checks them in the fixed order umum,
            // bisnis, teknik, then the rest. Example: a genre containing both the azm.ben.gu() and
            // the azm.ben.gv() text sets isBisnis and isTeknik, and the bisnis lines win
            // everywhere.
            string g = (genre ?? azm.ben.aK()).ToLowerInvariant();
            // A genre containing the azm.ben.gU() text is never umum, even when it also contains
            // the azm.ben.gt() text.
            bool isUmum = g.Contains(azm.ben.gt()) && !g.Contains(azm.ben.gU());
            bool isBisnis = g.Contains(azm.ben.gu()) || g.Contains(azm.ben.gV());
            bool isTeknik = g.Contains(azm.ben.gv()) || g.Contains(azm.ben.gW());
            // isKomunikasi only picks bidangScope, and only when bisnis and teknik did not match.
            // In every later branch komunikasi genres share the final else with unmatched genres.
            bool isKomunikasi = g.Contains(azm.ben.gU());

            var sb = new System.Text.StringBuilder();
            // Both lambdas write into the same sb: append ends each line with "\n", and bullet
            // also adds a "- " prefix.
            Action<string> append = (line) => sb.Append(line).Append("\n");
            Action<string> bullet = (line) => sb.Append("- ").Append(line).Append("\n");

            string bidangScope = isUmum ? azm.ben.gy() :
                                 isBisnis ? azm.ben.gY() :
                                 isTeknik ? azm.ben.gx() :
                                 isKomunikasi ? azm.ben.gX() : azm.ben.gw();

            append(azm.ben.gZ() + deskripsi + azm.ben.gz() + bidangScope + azm.ben.HA());
            append(azm.ben.aK());
            append(azm.ben.cE());
            append(azm.ben.cF());
            append(azm.ben.Ha());
            bullet(azm.ben.HB());
            bullet(azm.ben.Hb());
            // Bisnis differs from umum here, while teknik, komunikasi and other genres share the
            // third option.
            bullet(isUmum ? azm.ben.HD() : isBisnis ? azm.ben.Hc() : azm.ben.HC());
            bullet(isUmum ? azm.ben.He() : isBisnis ? azm.ben.HE() : azm.ben.Hd());
            bullet(azm.ben.HF());
            bullet(azm.ben.Hf());
            bullet(azm.ben.HG());
            append(azm.ben.Hg());
            bullet(azm.ben.HH());
            bullet(azm.ben.Hh());
            append(azm.ben.HI());
            // Only umum gets a different bullet here; every other genre shares the second option.
            bullet(isUmum ? azm.ben.HJ() : azm.ben.Hi());
            append(azm.ben.Hj());
            if (isUmum)
            {
                bullet(azm.ben.HK());
                bullet(azm.ben.Hk());
                bullet(azm.ben.HL());
            }
            else if (isBisnis)
            {
                bullet(azm.ben.Hl());
                bullet(azm.ben.HM());
                bullet(azm.ben.Hm());
            }
            else if (isTeknik)
            {
                bullet(azm.ben.HN());
                bullet(azm.ben.Hn());
                bullet(azm.ben.HO());
            }
            else
            {
                bullet(azm.ben.Ho());
                bullet(azm.ben.HP());
                bullet(azm.ben.Hp());
            }
            append(azm.ben.HQ());
            bullet(azm.ben.Hq());
            bullet(azm.ben.HR());
            bullet(azm.ben.Hr());
            append(azm.ben.HS());
            bullet(azm.ben.Hs());
            bullet(azm.ben.HT());
            bullet(azm.ben.Ht());
            append(azm.ben.HU());
            bullet(azm.ben.Hu());

            // This and each following section opens with append(azm.ben.aK()) and repeats the
            // umum, bisnis, teknik, other branching, with its own bullets per branch.
            append(azm.ben.aK());
            append(azm.ben.HV());
            append(azm.ben.Hv());
            append(azm.ben.HW());
            // In this section teknik has no branch of its own and shares the else block with
            // komunikasi and unmatched genres.
            if (isUmum)
            {
                append(azm.ben.Hw());
                bullet(azm.ben.HX());
                bullet(azm.ben.Hx());
                bullet(azm.ben.HY());
                append(azm.ben.Hy());
                bullet(azm.ben.HZ());
            }
            else if (isBisnis)
            {
                append(azm.ben.Hz());
                bullet(azm.ben.hA());
                bullet(azm.ben.ha());
                append(azm.ben.hB());
                bullet(azm.ben.hb());
                bullet(azm.ben.hC());
                append(azm.ben.hc());
                bullet(azm.ben.hD());
            }
            else
            {
                append(azm.ben.hd());
                bullet(azm.ben.HX());
                bullet(azm.ben.hE());
                bullet(azm.ben.he());
                append(azm.ben.hF());
                bullet(azm.ben.HX());
                bullet(azm.ben.hE());
                bullet(azm.ben.he());
                append(azm.ben.hf());
                bullet(azm.ben.hG());
                append(azm.ben.hg());
                bullet(azm.ben.hH());
                bullet(azm.ben.hh());
                bullet(azm.ben.hI());
            }
            append(azm.ben.hi());
            bullet(azm.ben.hJ());
            bullet(azm.ben.hj());
            bullet(azm.ben.hK());
            append(azm.ben.hk());
            bullet(azm.ben.hL());
            bullet(azm.ben.hl());
            // This extra block is added only when umum, bisnis and teknik all failed to match,
            // which includes komunikasi genres.
            if (!isUmum && !isBisnis && !isTeknik)
            {
                append(azm.ben.hM());
                bullet(azm.ben.hm());
                bullet(azm.ben.hN());
                bullet(azm.ben.hn());
            }

            append(azm.ben.aK());
            append(azm.ben.hO());
            append(azm.ben.ho());
            append(azm.ben.hP());
            bullet(azm.ben.hp());
            append(azm.ben.hQ());
            bullet(azm.ben.hq());
            bullet(azm.ben.hR());
            if (isUmum)
            {
                append(azm.ben.hr());
                bullet(azm.ben.hS());
                append(azm.ben.hs());
                bullet(azm.ben.hT());
                append(azm.ben.ht());
                bullet(azm.ben.hU());
                bullet(azm.ben.hu());
                bullet(azm.ben.hV());
                append(azm.ben.hv());
                bullet(azm.ben.hW());
                bullet(azm.ben.hw());
                bullet(azm.ben.hX());
                append(azm.ben.hx());
                bullet(azm.ben.hY());
                bullet(azm.ben.hy());
            }
            else if (isBisnis)
            {
                append(azm.ben.hZ());
                bullet(azm.ben.hz());
                bullet(azm.ben.IA());
                bullet(azm.ben.Ia());
                bullet(azm.ben.IB());
                append(azm.ben.Ib());
                bullet(azm.ben.IC());
                bullet(azm.ben.Ic());
                append(azm.ben.ID());
                bullet(azm.ben.Id());
                bullet(azm.ben.IE());
                append(azm.ben.hv());
                bullet(azm.ben.Ie());
                bullet(azm.ben.IF());
            }
            else if (isTeknik)
            {
                append(azm.ben.If());
                bullet(azm.ben.IG());
                append(azm.ben.Ig());
                bullet(azm.ben.IH());
                append(azm.ben.Ih());
                bullet(azm.ben.II());
                bullet(azm.ben.Ii());
            }
            else
            {
                append(azm.ben.IJ());
                bullet(azm.ben.Ij());
                bullet(azm.ben.IK());
                bullet(azm.ben.Ik());
                append(azm.ben.IL());
                bullet(azm.ben.Il());
                append(azm.ben.ht());
                bullet(azm.ben.IM());
                bullet(azm.ben.Im());
                append(azm.ben.IN());
                bullet(azm.ben.In());
                bullet(azm.ben.IO());
                append(azm.ben.Io());
                bullet(azm.ben.IP());
                bullet(azm.ben.Ip());
                bullet(azm.ben.IQ());
                bullet(azm.ben.Iq());
            }

            append(azm.ben.aK());
            append(azm.ben.cB());
            append(azm.ben.IR());
            append(azm.ben.Ir());
            bullet(azm.ben.IS());
            bullet(isUmum ? azm.ben.IT() : azm.ben.Is());
            if (isUmum)
            {
                append(azm.ben.It());
                bullet(azm.ben.IU());
                bullet(azm.ben.Iu());
                bullet(azm.ben.IV());
                append(azm.ben.Iv());
                bullet(azm.ben.IW());
                bullet(azm.ben.Iw());
                bullet(azm.ben.IX());
            }
            else if (isBisnis)
            {
                append(azm.ben.Ix());
                bullet(azm.ben.IY());
                bullet(azm.ben.Iy());
                append(azm.ben.IZ());
                bullet(azm.ben.Iz());
                bullet(azm.ben.iA());
                append(azm.ben.ia());
                bullet(azm.ben.iB());
                bullet(azm.ben.ib());
            }
            else if (isTeknik)
            {
                append(azm.ben.iC());
                bullet(azm.ben.ic());
                append(azm.ben.iD());
                bullet(azm.ben.id());
                bullet(azm.ben.iE());
                append(azm.ben.ia());
                bullet(azm.ben.ie());
            }
            else
            {
                append(azm.ben.iF());
                bullet(azm.ben.@if());
                bullet(azm.ben.iG());
                append(azm.ben.ig());
                bullet(azm.ben.iH());
                bullet(azm.ben.ih());
                append(azm.ben.iI());
                bullet(azm.ben.ii());
                bullet(azm.ben.iJ());
                bullet(azm.ben.ij());
                bullet(azm.ben.iK());
                append(azm.ben.ik());
                bullet(azm.ben.iL());
                bullet(azm.ben.il());
                bullet(azm.ben.iM());
                bullet(azm.ben.im());
            }

            append(azm.ben.aK());
            append(azm.ben.cc());
            append(azm.ben.iN());
            append(azm.ben.@in());
            bullet(azm.ben.iO());
            bullet(azm.ben.io());
            bullet(azm.ben.iP());
            append(azm.ben.ip());
            bullet(azm.ben.iQ());
            append(azm.ben.iq());
            bullet(azm.ben.iR());
            bullet(azm.ben.ir());

            // TrimEnd with an empty array trims white space, so the "\n" after the last line is
            // removed.
            return sb.ToString().TrimEnd(new char[0]);
        }
    }
}
