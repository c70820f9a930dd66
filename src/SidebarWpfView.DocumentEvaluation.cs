/*
 * Scores the active Word document for the sidebar's evaluation panel and builds review prompts for
 * an AI backend. The click handler reads the document text on the UI thread and computes three
 * local heuristic scores: section headings, terms from NiDictionary, and the share of recent
 * four-digit years. It then sends a truncated copy to Gemini or a local Ollama server on a worker
 * thread and parses two more scores from the reply. The five scores are blended into a weighted
 * overall score and grade, kept in the _lastEval* fields and written into the panel's controls.
 * GenerateModeReviewAsync separately assembles a mode-specific system prompt and returns the text
 * from CallAiWithHistory.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using WinForms = System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Async void because it is a WPF event handler. Failures inside the try are reported in
        /// txtEvalSubtitle, while the guard checks before it only show a message box and return
        /// without touching the loading state.
        /// </summary>
        private async void BtnEvaluateDocument_Click(object sender, RoutedEventArgs e)
        {
            var app = TaskPaneAddin.WordApp;
            // Both a missing Word application and a session with no open documents stop here,
            // before ActiveDocument is read.
            if (app == null || app.Documents.Count == 0)
            {
                WinForms.MessageBox.Show("Buka dokumen Word terlebih dahulu.", "Asisten Skripsi per-NI", WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Information);
                return;
            }

            var doc = app.ActiveDocument;
            if (doc == null) return;

            // Null text is treated as empty, and the 100-character minimum applies to the trimmed
            // length, so leading and trailing whitespace does not count toward it.
            string docText = (doc.Content.Text ?? "").Trim();
            if (docText.Length < 100)
            {
                WinForms.MessageBox.Show("Paper terlalu pendek untuk dievaluasi (minimal 100 karakter).", "Asisten Skripsi per-NI", WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Information);
                return;
            }

            if (LoadingIndicator != null)
            {
                LoadingIndicator.Visibility = Visibility.Visible;
                LoadingIndicator.IsIndeterminate = true;
            }
            // The button stays disabled until the finally block, so a second click cannot start an
            // overlapping evaluation while the AI call is pending.
            if (BtnEvaluateDocument != null) BtnEvaluateDocument.IsEnabled = false;
            if (txtEvalSubtitle != null) txtEvalSubtitle.Text = "Menghitung skor multi-aspek...";

            var sw = Stopwatch.StartNew();

            try
            {
                // 1. Heuristik Skor Struktur (50 - 95)
                int scoreStructure = 50;
                // Counts how many of five section groups appear anywhere in the upper-cased text,
                // and each group adds at most one even if several of its keywords match. For
                // example, finding the introduction, method and reference groups gives 3 and a
                // score of 75, while finding none leaves 50.
                int structureMatches = 0;
                string upper = docText.ToUpperInvariant();
                if (upper.Contains("PENDAHULUAN") || upper.Contains("BAB I") || upper.Contains("CHAPTER 1")) structureMatches++;
                // Contains is an ordinal, case-sensitive comparison against the invariant
                // upper-cased text, so any keyword, including those returned by azm.ben, can only
                // match if it is itself upper case.
                if (upper.Contains("TINJAUAN PUSTAKA") || upper.Contains("LANDASAN TEORI") || upper.Contains("TAHAP") || upper.Contains(azm.ben.aNg())) structureMatches++;
                if (upper.Contains("METODOLOGI") || upper.Contains("METODE PENELITIAN") || upper.Contains("ALUR")) structureMatches++;
                if (upper.Contains("KESIMPULAN") || upper.Contains("PENUTUP") || upper.Contains("CONCLUSIONS") || upper.Contains(azm.ben.aNI())) structureMatches++;
                if (upper.Contains("DAFTAR PUSTAKA") || upper.Contains("REFERENCES") || upper.Contains("KEPUSTAKAAN") || upper.Contains(azm.ben.iN())) structureMatches++;
                if (structureMatches >= 5) scoreStructure = 95;
                else if (structureMatches == 4) scoreStructure = 85;
                else if (structureMatches == 3) scoreStructure = 75;
                else if (structureMatches >= 1) scoreStructure = 60;

                // 2. Heuristik Kitasi NI (40 - 100)
                int penaltyCitation = 0;
                // Each NiDictionary entry whose key and value differ (ignoring case) adds one
                // penalty when the key occurs as a whole word anywhere in the text,
                // case-insensitively. Repeated occurrences of one key still count once, and
                // Regex.Escape keeps punctuation in keys literal.
                foreach (var kvp in NiDictionary)
                {
                    string inggris = kvp.Key;
                    string indonesia = kvp.Value;
                    if (!string.Equals(inggris, indonesia, StringComparison.OrdinalIgnoreCase))
                    {
                        if (Regex.IsMatch(docText, @"\b" + Regex.Escape(inggris) + @"\b", RegexOptions.IgnoreCase))
                        {
                            penaltyCitation++;
                        }
                    }
                }
                // Three points per flagged term, floored at 40. Seven terms give 100 - 21 = 79,
                // and 20 or more terms all give 40.
                int scoreCitation = Math.Max(40, 100 - (penaltyCitation * 3));

                // 3. Heuristik Kemutakhiran Citasi (45 - 98)
                MatchCollection yearMatches = Regex.Matches(docText, @"\b(19|20)\d{2}\b");
                // The pattern matches any standalone four-digit number from 1900 to 2099, so other
                // figures in that range also count as years.
                int totalYears = yearMatches.Count;
                int recentYears = 0;
                foreach (Match ym in yearMatches)
                {
                    if (int.TryParse(ym.Value, out int year) && year >= 2020 && year <= 2026) recentYears++;
                }
                // With no years found, the score stays at a neutral 50. Otherwise ratio * 60 + 40
                // is truncated and clamped to 45..98. Four recent out of ten gives 64, all recent
                // gives 100 capped to 98, and none recent gives 40 raised to 45.
                int scoreFreshness = 50;
                if (totalYears > 0)
                {
                    double ratio = (double)recentYears / totalYears;
                    scoreFreshness = Math.Min(98, Math.Max(45, (int)(ratio * 60.0 + 40.0)));
                }

                // 4. Filter Target Jurnal
                string targetJournal = (cboJournalTarget != null && cboJournalTarget.SelectedItem != null) ? cboJournalTarget.SelectedItem.ToString() : "Elsevier / Scopus";
                string discipline = (cboDiscipline != null && cboDiscipline.SelectedItem != null) ? cboDiscipline.SelectedItem.ToString() : "Sistem Informasi";
                string currentJournalTarget = targetJournal;
                // Stored before the AI call, so it reflects the latest selection even if the call
                // later fails.
                _evalSelectedJournal = currentJournalTarget;

                // 5. Prompt Gemini/Ollama
                string textToEval = docText.Length > 4500 ? docText.Substring(0, 4500) + "\n...(Dokumen Terpotong)..." : docText;
                string sysPrompt = "Anda adalah asisten evaluator editorial dan komite penilai tingkat atas untuk jurnal ilmiah internasional.";
                // The prompt asks for SCORE_ARGUMENT and SCORE_PUBLICATION lines in a fixed format
                // because the parser below looks for exactly those prefixes, so changing the
                // wording here requires changing the parsing too. Only the first 4500 characters
                // are embedded, with a marker when cut, while the heuristics above use the full
                // text.
                string userPrompt = 
                    "Evaluasilah draf artikel ilmiah berikut secara objektif sebagai reviewer jurnal bereputasi.\n" +
                    "Target Publikasi: Artikel Jurnal " + targetJournal + " | Subjek: " + discipline + "\n\n" +
                    "Berikan skor performa per-aspek (skor 0 - 100 untuk setiap aspek: Tata Letak & Struktur, Kepatuhan Kitasi NI, Kemutakhiran Citasi, Kekuatan Argumentasi Akademik, Kelayakan Publikasi).\n" +
                    "Tuliskan juga dua baris terpisah persis dengan format berikut (ganti <skor> dengan angka 1 - 100):\n" +
                    "SCORE_ARGUMENT: <skor>\n" +
                    "SCORE_PUBLICATION: <skor>\n" +
                    "Berikan evaluasi kritis komprehensif per paragraf berserta contoh perbaikannya.\n" +
                    "Setiap kritik harus mengandung blok kode HTML25 berwarna pink yang berisi revisi draf paragraf yang disarankan.\n\n" +
                    "Teks Draf Paper:\n" +
                    textToEval;

                // The call runs on a thread-pool thread so Word's UI stays responsive. The code
                // after await resumes on the UI thread, which is why the controls below can be set
                // directly. A non-blank API_KEY selects Gemini; otherwise the local Ollama chat
                // endpoint is used.
                string rawEvalOutput = await Task.Run(() =>
                {
                    if (!string.IsNullOrWhiteSpace(API_KEY))
                    {
                        return CallGeminiAPI(sysPrompt, userPrompt);
                    }
                    return CallOllamaAPI(
                        "http://localhost:11434/api/chat",
                        sysPrompt,
                        userPrompt,
                        180000);
                });

                sw.Stop();
                string rawEval = rawEvalOutput;

                // 6. Parsing skor dari balasan
                int scoreArgument = 85;
                // These defaults stay in effect when the reply lacks the expected lines or holds
                // an out-of-range number.
                int scorePublication = 82;
                string strengthsText = "- Struktur argumentasi logis";
                string improvementsText = "- Perlu peninjauan kitasi berbasis NI";
                string readinessText = "Siap tinjau untuk jurnal target";

                // Empty lines are dropped and bullet characters removed before prefix matching, so
                // a bulleted SCORE line still matches. When a label appears more than once, the
                // last valid occurrence wins.
                string[] evalLines = rawEval.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in evalLines)
                {
                    string clean = line.Replace("\u2022", "").Trim();
                    if (clean.StartsWith("SCORE_ARGUMENT:", StringComparison.OrdinalIgnoreCase))
                    {
                        // Takes the first run of digits on the line, and values outside 1..100,
                        // including 0, are ignored.
                        string val = Regex.Match(clean, @"\d+").Value;
                        if (int.TryParse(val, out int parsed) && parsed > 0 && parsed <= 100) scoreArgument = parsed;
                    }
                    else if (clean.StartsWith("SCORE_PUBLICATION:", StringComparison.OrdinalIgnoreCase))
                    {
                        string val = Regex.Match(clean, @"\d+").Value;
                        if (int.TryParse(val, out int parsed) && parsed > 0 && parsed <= 100) scorePublication = parsed;
                    }
                    else if (clean.StartsWith(azm.ben.aNo(), StringComparison.OrdinalIgnoreCase))
                    {
                        // Keeps the text after the first 14 characters of the line as that label's
                        // content.
                        strengthsText = clean.Substring(14).Trim();
                    }
                    else if (clean.StartsWith(azm.ben.aNP(), StringComparison.OrdinalIgnoreCase))
                    {
                        improvementsText = clean.Substring(14).Trim();
                    }
                    else if (clean.StartsWith(azm.ben.aNp(), StringComparison.OrdinalIgnoreCase))
                    {
                        readinessText = clean.Substring(14).Trim();
                    }
                }

                // 7. Hitung Skor Keseluruhan
                int overallScore = (int)Math.Round(scoreStructure * 0.20 + scoreCitation * 0.25 + scoreFreshness * 0.20 + scoreArgument * 0.20 + scorePublication * 0.15);
                // The weights sum to 1.00, and the result is clamped to 30..100. For example, 75,
                // 79, 64, 85 and 82 give 15 + 19.75 + 12.8 + 17 + 12.3 = 76.85, which rounds to 77
                // and grades as Q2. The lowest reachable blend is about 29, which the clamp raises
                // to 30.
                overallScore = Math.Max(30, Math.Min(100, overallScore));

                string gradeLabel = "";
                string gradeDesc = "";
                // Thresholds are checked from the highest down, so each score falls into exactly
                // one band: 85 and above is Q1, 75 to 84 is Q2, 60 to 74 is Q3, and anything lower
                // needs revision.
                if (overallScore >= 85)
                {
                    gradeLabel = "Q1";
                    gradeDesc = "Kualitas Top Jurnal Bereputasi";
                }
                else if (overallScore >= 75)
                {
                    gradeLabel = "Q2";
                    gradeDesc = "Kualitas Tinggi Jurnal Nasional";
                }
                else if (overallScore >= 60)
                {
                    gradeLabel = "Q3";
                    gradeDesc = "Cukup, Butuh Peningkatan Argumentasi";
                }
                else
                {
                    gradeLabel = "Perlu Revisi";
                    gradeDesc = "Kekuatan Argumentasi Masih Lemah";
                }

                // Simpan data evaluasi terakhir
                _lastEvalScore = overallScore;
                // These fields are only updated after a successful reply, so a failed run leaves
                // the previous evaluation's values in place.
                _lastEvalScoreStructure = scoreStructure;
                _lastEvalScoreCitation = scoreCitation;
                _lastEvalScoreFreshness = scoreFreshness;
                _lastEvalScoreArgument = scoreArgument;
                _lastEvalScorePublication = scorePublication;
                _lastEvalGrade = gradeLabel;
                _lastEvalGradeDesc = gradeDesc;
                _lastEvalStrengths = strengthsText;
                _lastEvalImprovements = improvementsText;
                _lastEvalReadiness = readinessText;

                // 8. Tampilkan Hasil Evaluasi di UI per-aspek
                if (txtEvalScoreDisplay != null)
                {
                    txtEvalScoreDisplay.Text = overallScore + "%";
                }
                if (txtEvalGrade != null)
                {
                    txtEvalGrade.Text = gradeLabel;
                }
                if (txtEvalGradeDesc != null)
                {
                    txtEvalGradeDesc.Text = gradeDesc;
                }

                // Update progress bars and percentages
                if (ProgressStructure != null)
                {
                    // Each percentage label is set inside its progress bar's null check, so the
                    // label relies on its paired bar being present.
                    ProgressStructure.Value = scoreStructure;
                    TxtStructurePct.Text = scoreStructure + "%";
                }
                if (ProgressCitation != null)
                {
                    ProgressCitation.Value = scoreCitation;
                    TxtCitationPct.Text = scoreCitation + "%";
                }
                if (ProgressFreshness != null)
                {
                    ProgressFreshness.Value = scoreFreshness;
                    TxtFreshnessPct.Text = scoreFreshness + "%";
                }
                if (ProgressArgument != null)
                {
                    ProgressArgument.Value = scoreArgument;
                    TxtArgumentPct.Text = scoreArgument + "%";
                }
                if (ProgressPublication != null)
                {
                    ProgressPublication.Value = scorePublication;
                    TxtPublicationPct.Text = scorePublication + "%";
                }

                if (txtEvalReadiness != null)
                {
                    txtEvalReadiness.Text = string.Format("{0} Strengths / {1} Improvements. Readiness: {2}", 
                        strengthsText, improvementsText, readinessText);
                }

                if (ScorePanel != null)
                {
                    ScorePanel.Visibility = Visibility.Visible;
                }

                if (txtEvalSubtitle != null)
                {
                    // Elapsed time covers both the heuristics and the AI call, since the stopwatch
                    // was stopped right after the await.
                    txtEvalSubtitle.Text = string.Format("Dievaluasi dalam {0:0.0} detik: Skor {1}/100 ({2})", sw.Elapsed.TotalSeconds, overallScore, gradeLabel);
                }
            }
            catch (Exception ex)
            {
                // Any failure in scoring, the AI call or parsing lands here. The score panel keeps
                // whatever it showed before, and only the subtitle reports the message.
                sw.Stop();
                if (txtEvalSubtitle != null)
                {
                    txtEvalSubtitle.Text = "Gagal mengevaluasi paper: " + ex.Message;
                }
            }
            finally
            {
                // Runs on both paths, so the indicator is hidden and the button re-enabled even
                // after an exception.
                if (LoadingIndicator != null)
                {
                    LoadingIndicator.Visibility = Visibility.Collapsed;
                    LoadingIndicator.IsIndeterminate = false;
                }
                if (BtnEvaluateDocument != null)
                {
                    BtnEvaluateDocument.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Builds a system prompt from a mode-specific label and instruction plus the paper's
        /// metadata, optionally appending a document excerpt, then returns the AI reply. The mode
        /// argument must not be null because it is lower-cased before comparison.
        /// </summary>
        private async Task<string> GenerateModeReviewAsync(string mode, string subject, string title, string term, string discipline, string language, string documentText)
        {
            string modeLabel = "";
            string modeInstruction = "";
            string modeKey = mode.ToLower();

            // Each branch compares the lower-cased mode with a string from azm.ben and splices
            // term, discipline, title or subject into the instruction. An unmatched mode falls
            // through to the final branch, which reuses the first branch's label.
            if (modeKey == azm.ben.u())
            {
                modeLabel = azm.ben.aNV();
                modeInstruction = azm.ben.aNv() + term + azm.ben.aNW() + discipline + azm.ben.aNw() + term + azm.ben.aNX() + title + azm.ben.aNx() + term + azm.ben.aNY();
            }
            else if (modeKey == azm.ben.Ft())
            {
                modeLabel = azm.ben.aNy();
                modeInstruction = azm.ben.aNZ();
            }
            else if (modeKey == azm.ben.FW())
            {
                modeLabel = azm.ben.aNz();
                modeInstruction = azm.ben.anA() + term + azm.ben.ana() + term + azm.ben.anB();
            }
            else if (modeKey == azm.ben.FY())
            {
                modeLabel = azm.ben.anb();
                modeInstruction = azm.ben.anC() + term + azm.ben.anc() + term + azm.ben.anD() + discipline + azm.ben.@and() + term + azm.ben.anE() + term + azm.ben.ane() + term + azm.ben.anF() + term + azm.ben.dX();
            }
            else if (modeKey == azm.ben.fA())
            {
                modeLabel = azm.ben.anf();
                modeInstruction = azm.ben.anG() + title + azm.ben.ang() + term + azm.ben.anH() + term + azm.ben.anh();
            }
            else if (modeKey == azm.ben.gJ())
            {
                modeLabel = azm.ben.gm();
                modeInstruction = azm.ben.anI() + subject + azm.ben.ani() + discipline + azm.ben.anJ();
            }
            else
            {
                modeLabel = azm.ben.aNV();
                modeInstruction = azm.ben.anj() + subject + azm.ben.anK();
            }

            // The template is formatted with title, subject, term, discipline and language in that
            // argument order, so its placeholders index into that order.
            string systemPrompt = string.Format(azm.ben.ank(), title, subject, term, discipline, language);
            if (!string.IsNullOrWhiteSpace(documentText))
            {
                // A blank documentText skips the excerpt entirely, and longer text is cut to 2500
                // characters with a suffix appended.
                string excerpt = documentText.Length > 2500 ? documentText.Substring(0, 2500) + azm.ben.anL() : documentText;
                systemPrompt = systemPrompt + azm.ben.anl() + excerpt + azm.ben.anM();
            }
            systemPrompt = systemPrompt + azm.ben.anm() + modeInstruction + azm.ben.anN() + discipline + azm.ben.ann() + modeLabel + azm.ben.anO();
            string userPrompt = azm.ben.ano();

            // Runs on a worker thread, passing 180000 and null through unchanged to
            // CallAiWithHistory.
            string result = await Task.Run(() => CallAiWithHistory(systemPrompt, userPrompt, 180000, null));
            return result;
        }
    }
}
