/*
 * Supports a paraphrase and verification sidebar with a cached synonym table, a keyword-count
 * language guess, and parsing of a generated reply into three options by locating numbered
 * headers. Rule-based rewrites build a three-section payload, with most word swaps going through
 * SafeReplace for whole-word, case-insensitive substitution. DoVerificationPayload takes the
 * pending input, applies each entry of a correction dictionary to a running copy, flags informal
 * markers found in the untouched input, and writes the corrected text, a log and a status line
 * back to the view. GetCurrentModel maps the preset selector's index to a model identifier,
 * reading the index through the dispatcher when called off the UI thread.
 */
#pragma warning disable 105

using System;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Word = Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.Windows.Data;
using WinForms = System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using BrushConverter = System.Windows.Media.BrushConverter;
using NumberFormatInfo = System.Globalization.NumberFormatInfo;
using DispatcherPriority = System.Windows.Threading.DispatcherPriority;
using Exp = System.Windows.Data.BindingExpression;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        // -----------------------------------------------------------------
        // Academic Thesaurus - Kamus sinonim akademik Bahasa Indonesia
        // -----------------------------------------------------------------
        public static Dictionary<string, string[]> AcademicThesaurus
        {
            get
            {
                // Built on first access and cached in _thesaurus afterwards. OrdinalIgnoreCase
                // means a lookup for "Namun" finds the "namun" entry, and keys may be multi-word
                // phrases such as "hal ini".
                if (_thesaurus == null)
                {
                    _thesaurus = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
                    {
                        { "membahas", new[] { "mengkaji", "menelaah", "meneliti" } },
                        { "meneliti", new[] { "mengkaji", "menelaah", "menginvestigasi" } },
                        { "menganalisis", new[] { "mengevaluasi", "menelaah", "menginterpretasi" } },
                        { "menunjukkan", new[] { "memperlihatkan", "mengindikasikan", "mengilustrasikan" } },
                        { "membuktikan", new[] { "memperkuat", "menguji", "memvalidasi" } },
                        { "menemukan", new[] { "mengidentifikasi", "mendeteksi" } },
                        { "menjelaskan", new[] { "memaparkan", "menguraikan", "mendeskripsikan" } },
                        { "menggambarkan", new[] { "mendeskripsikan", "menvisualisasikan", "melukiskan" } },
                        { "implikasi", new[] { "dampak", "konsekuensi", "efek" } },
                        { "akibat", new[] { "dampak", "pengaruh", "efek" } },
                        { "penting", new[] { "krusial", "esensial" } },
                        { "namun", new[] { "akan tetapi", "meskipun demikian", "walaupun begitu" } },
                        { "efektif", new[] { "berdaya guna", "terlaksana", "mampu" } },
                        { "efisien", new[] { "berdayaguna", "tepat" } },
                        { "hal ini", new[] { "kondisi ini", "situasi ini" } },
                        { "selain itu", new[] { "tambahan lagi", "di samping itu" } },
                        { "kompleks", new[] { "beragam", "terintegrasi", "mendalam" } },
                        { "komprehensif", new[] { "holistik", "menyeluruh" } },
                        { "valid", new[] { "absah", "sah" } },
                        { "reliabel", new[] { "dapat diandalkan", "konsisten" } },
                        { "oleh karena itu", new[] { "dengan demikian", "maka dari itu" } },
                        { "relevan", new[] { "terkait", "berkaitan" } },
                        { "akurat", new[] { "benar", "presisi" } },
                        { "objektif", new[] { "faktual", "netral" } },
                        { "spesifik", new[] { "khusus", "tertentu" } },
                        { "terperinci", new[] { "detail", "rinci" } },
                        { "faktor", new[] { "unsur", "variabel" } },
                        { "holistik", new[] { "menyeluruh", "terintegrasi" } },
                        { "metode", new[] { "pendekatan", "strategi" } },
                        { "tujuan", new[] { "maksud", "sasaran" } },
                        { "terdapat", new[] { "ditemukan", "terdeteksi" } },
                        { "aspek", new[] { "dimensi", "segi" } },
                        { "konsep", new[] { "gagasan", "pemikiran" } }
                    };
                }
                return _thesaurus;
            }
        }

        private static string DetectLanguageMode(string text)
        {
            // Null or empty input returns "ID" without scanning anything.
            if (string.IsNullOrEmpty(text)) return "ID"; // Default

            // Deteksi Arabic characters
            foreach (char c in text)
            {
                // A single character in the Arabic Unicode block U+0600–U+06FF decides the result
                // immediately, before any keyword counting.
                if (c >= 0x0600 && c <= 0x06FF) return "AR"; // Arabic
            }

            // Deteksi Indonesia keywords (yg paling umum)
            string[] idKeywords = { "yang", "adalah", "dan", "dari", "untuk", "dengan", "ke", "di", "pada",
                                    "ini", "itu", "tersebut", "merupakan", "dapat", "oleh karena itu", "data",
                                    "hal ini", "namun", "selain itu", "bahwa", "atau", "oleh", "sebagai",
                                    "dalam", "akibat" };

            // Hitung berapa banyak keyword Indonesia yg muncul
            int idCount = 0;
            // Counts how many distinct keywords appear, not how often: "dan ... dan" adds 1.
            // Keywords go into the pattern unescaped, which works because they contain only
            // letters and spaces.
            foreach (string keyword in idKeywords)
            {
                if (Regex.IsMatch(text, @"\b" + keyword + @"\b", RegexOptions.IgnoreCase))
                    idCount++;
            }

            // Deteksi Inggris keywords
            string[] enKeywords = { "the", "is", "are", "and", "of", "to", "in", "that", "was", "were",
                                    "be", "being", "been", "have", "has", "had", "do", "does", "did",
                                    "will", "would", "should", "data", "can", "might", "must",
                                    "which", "who", "what" };

            int enCount = 0;
            // "data" is in both lists, so it raises both counts equally. Ties go to "ID". For "the
            // data is": the English count is 3 (the, is, data) and the Indonesian count is 1
            // (data), so the result is "EN".
            foreach (string keyword in enKeywords)
            {
                if (Regex.IsMatch(text, @"\b" + keyword + @"\b", RegexOptions.IgnoreCase))
                    enCount++;
            }

            // Return bahasa dengan confidence tertinggi
            if (enCount > idCount)
                return "EN"; // English
            else
                return "ID"; // Indonesian (atau mixed)
        }

        public static void ExtractThreeOptions(string fullText, out string opt1, out string opt2, out string opt3)
        {
            // All three outputs are assigned first, so the early return on empty input still
            // satisfies the out parameters.
            opt1 = ""; opt2 = ""; opt3 = "";
            if (string.IsNullOrEmpty(fullText)) return;

            // 1. Cari penanda posisi secara resilient (mendukung variasi header Gemini)
            int h1Start = FindHeaderIndex(fullText, 1, 0);
            // Each header search starts at the previous header's position, or at 0 when that
            // header was missing. This keeps option 2 from being found before option 1.
            int h2Start = FindHeaderIndex(fullText, 2, h1Start >= 0 ? h1Start : 0);
            int h3Start = FindHeaderIndex(fullText, 3, h2Start >= 0 ? h2Start : 0);

            // 2. Ekstrak teks Opsi 1 secara aman (memotong setelah tanda tutup ']' agar '[' tidak ikut)
            if (h1Start >= 0 && h2Start > h1Start)
            {
                // Option text starts after the first ']' lying before the next header, dropping
                // the "[1]" marker itself. For "[1] Teks A [2] Teks B": h1=0, h2=11, and the ']'
                // is at 2. So start1=3, Substring(3, 8) is " Teks A ", which cleans to "Teks A".
                int startBracketClose = fullText.IndexOf(']', h1Start);
                int start1 = startBracketClose >= 0 && startBracketClose < h2Start ? startBracketClose + 1 : h1Start;
                // Runs only when header 2 lies after header 1; otherwise opt1 stays empty and
                // falls to the fallback below.
                opt1 = CleanExtractedResult(fullText.Substring(start1, h2Start - start1));
            }

            // 3. Ekstrak teks Opsi 2 secara aman
            if (h2Start >= 0 && h3Start > h2Start)
            {
                int startBracketClose = fullText.IndexOf(']', h2Start);
                int start2 = startBracketClose >= 0 && startBracketClose < h3Start ? startBracketClose + 1 : h2Start;
                opt2 = CleanExtractedResult(fullText.Substring(start2, h3Start - start2));
            }

            // 4. Ekstrak teks Opsi 3 secara aman
            if (h3Start >= 0)
            {
                int startBracketClose = fullText.IndexOf(']', h3Start);
                // Unlike options 1 and 2, any ']' after header 3 is accepted as the start point,
                // with no upper bound.
                int start3 = startBracketClose >= 0 ? startBracketClose + 1 : h3Start;

                // Cari pembatas akhir (bisa berupa 4, 5, 6, atau akhir dokumen)
                int end3 = fullText.IndexOf("[4]", start3);
                // The end markers are tried in the fixed order "[4]", "[5]", "[6]", not by
                // earliest position. If "[5]" appears before "[4]", the "[4]" position still wins.
                if (end3 < 0) end3 = fullText.IndexOf("[5]", start3);
                if (end3 < 0) end3 = fullText.IndexOf("[6]", start3);
                if (end3 < 0) end3 = fullText.Length;

                opt3 = CleanExtractedResult(fullText.Substring(start3, end3 - start3));
            }

            // Fallback jika parsing gagal total
            if (string.IsNullOrEmpty(opt1)) opt1 = CleanExtractedResult(fullText);
            // When option 1 could not be parsed, the whole cleaned reply becomes option 1. Missing
            // options 2 and 3 copy it, so all three are non-empty whenever the cleaned text is.
            if (string.IsNullOrEmpty(opt2)) opt2 = opt1;
            if (string.IsNullOrEmpty(opt3)) opt3 = opt1;
        }

        // Pembersih Sisa-sisa Konteks agar tidak bocor ke teks verifikasi
        private static string CleanExtractedResult(string raw)
        {
            // Null or empty input gives "", which ExtractThreeOptions treats as "not found" for
            // its fallback.
            if (string.IsNullOrEmpty(raw)) return "";
            string text = raw.Trim();

            // Hapus awalan dalam kurung di awal teks, berulang selama masih ada
            while (text.StartsWith("(") && text.Contains(")"))
            {
                int closeIdx = text.IndexOf(')');
                // Leading parenthesised prefixes are removed repeatedly, so "(konteks) (catatan)
                // Hasil" becomes "Hasil". Stripping stops, leaving the text as is, once the
                // closing ')' sits at index 160 or beyond.
                if (closeIdx <= 0 || closeIdx >= 160) break;
                text = text.Substring(closeIdx + 1).Trim();
            }

            // Hapus karakter tanda kutip/titik dua yang tidak sengaja ikut terbawa di awal string
            while (text.StartsWith(":") || text.StartsWith("\""))
            {
                // Leading ':' and '"' are stripped one at a time with a trim in between, so ':
                // "Teks' becomes 'Teks'. Trailing quotes are left in place.
                text = text.Substring(1).Trim();
            }

            return text.Trim();
        }

        // Fungsi bantu untuk mencari index header opsi Gemini yang lebih fleksibel/resilient
        private static int FindHeaderIndex(string text, int targetIndex, int startPos)
        {
            // Several header spellings are tried, and the earliest index at or after startPos
            // wins, compared case-insensitively. For "**Opsi 1" at position 5, the "Opsi 1" form
            // matches at 7 but the "**Opsi 1" form matches at 5, so 5 is returned.
            string[] headers = new string[]
            {
                $"Opsi {targetIndex}",
                $"**Opsi {targetIndex}",
                $"##### [{targetIndex}]",
                $"**[{targetIndex}]",
                $"[{targetIndex}]",
                $"{targetIndex}/{targetIndex}",
                $"{targetIndex}.{targetIndex}"
            };

            int firstFound = -1;
            foreach (string h in headers)
            {
                int idx = text.IndexOf(h, startPos, StringComparison.OrdinalIgnoreCase);
                if (idx >= 0)
                {
                    if (firstFound < 0 || idx < firstFound)
                    {
                        firstFound = idx;
                    }
                }
            }
            // Returns -1 when no form matches, which the callers check before slicing.
            return firstFound;
        }
        // -----------------------------------------------------------------
        // VERIFIKASI PAYLOAD
        // -----------------------------------------------------------------
        private string BuildVerificationPayload(string cleanText, bool isEnglish)
        {
            // Both branches emit the same three labelled sections in the same order; only the
            // rewrite helpers chosen by isEnglish differ.
            if (isEnglish)
            {
                string opt1 = ReplaceEnglishNominalization(cleanText);
                string opt2 = ReplaceEnglishVerbs(cleanText);
                string opt3 = ReciprocalPassive(cleanText);

                StringBuilder sb = new StringBuilder();
                // Section labels use fullwidth brackets 【】 and are separated by blank lines.
                sb.AppendLine("【BAHASA INDONESIA / BAHASA INDONESIA TERJEMAHAN】");
                sb.AppendLine(opt1);
                sb.AppendLine();
                sb.AppendLine("【BAHASA INDONESIA / BAHASA INDONESIA KALIMAT PASIF】");
                sb.AppendLine(opt2);
                sb.AppendLine();
                sb.AppendLine("【BAHASA INDONESIA / BAHASA INDONESIA ARUS DISTORSI】");
                sb.AppendLine(opt3);
                return sb.ToString();
            }
            else
            {
                string opt1 = ReplaceNominalization(cleanText);
                string opt2 = ReplaceFirstVerb(cleanText);
                string opt3 = ReplaceFirstNoun(cleanText);

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("【BAHASA INDONESIA / BAHASA INDONESIA TERJEMAHAN】");
                sb.AppendLine(opt1);
                sb.AppendLine();
                sb.AppendLine("【BAHASA INDONESIA / BAHASA INDONESIA KALIMAT PASIF】");
                sb.AppendLine(opt2);
                sb.AppendLine();
                sb.AppendLine("【BAHASA INDONESIA / BAHASA INDONESIA ARUS DISTORSI】");
                sb.AppendLine(opt3);
                return sb.ToString();
            }
        }

        private string ReplaceNominalization(string text)
        {
            // Only the first matching rule in the else-if chain is applied, so at most one kind of
            // change happens per call.
            string res = text;
            // Ganti nominalisasi awalan "pem-...-an" menjadi bentuk proses akademik.
            if (Regex.IsMatch(res, @"\b(pemeriksaan|pengujian|pengkajian|pembahasan)\b", RegexOptions.IgnoreCase))
            {
                // The captured word keeps its original casing via $1, and " dilaksanakan" is
                // appended to the end of the whole text. For example, "pengujian data" becomes
                // "proses pengujian data dilaksanakan".
                res = Regex.Replace(res, @"\b(pemeriksaan|pengujian|pengkajian|pembahasan)\b", "proses $1", RegexOptions.IgnoreCase) + " dilaksanakan";
            }
            // Ganti nominalisasi dengan awalan "peneliti-"
            else if (Regex.IsMatch(res, @"\b(peneliti\w+n)\b", RegexOptions.IgnoreCase))
            {
                // Matches words that start with "peneliti", have at least one more letter and end
                // in "n". For example, "penelitian" becomes "cara penelitian".
                res = Regex.Replace(res, @"\b(peneliti\w+n)\b", "cara $1", RegexOptions.IgnoreCase);
            }
            // Ganti frasa "berdasarkan h..."
            else if (res.Contains("berdasarkan h"))
            {
                // A plain case-sensitive Replace that changes every occurrence. "Berdasarkan h"
                // with a capital letter is not matched by this rule.
                res = res.Replace("berdasarkan h", "atas dasar h");
            }
            else if (res.Contains("seiring denga"))
            {
                // When none of the four rules match, the final branch lowercases the first
                // character and prefixes a connector. For example, "Data ini valid" becomes "Dari
                // sudut pandang konseptual, data ini valid".
                res = res.Replace("seiring denga", "selaras denga");
            }
            else
            {
                // Fallback: tambahkan konektor elaboratif
                res = "Dari sudut pandang konseptual, " + char.ToLower(res[0]) + (res.Length > 1 ? res.Substring(1) : "");
            }
            return res.Trim();
        }

        private string ReciprocalPassive(string text)
        {
            string res = text;
            // Each swap applies to the output of the previous one and replaces every whole-word
            // occurrence. The replacement is inserted verbatim, so "Found" becomes "identified" in
            // lowercase.
            res = SafeReplace(res, "examined", "investigated");
            res = SafeReplace(res, "found", "identified");
            res = SafeReplace(res, "can", "is able to");
            res = SafeReplace(res, "result", "outcome");
            return res.Trim();
        }

        // Ganti kata dengan sinonim dari kamus akademik
        private string ReplaceFirstNoun(string text)
        {
            string res = text;
            // Despite the method name, every occurrence of each word is replaced. The phrase "hal
            // ini" is bounded by \b at both ends, like single words.
            res = SafeReplace(res, "akibat", "dampak");
            res = SafeReplace(res, "efektif", "berdaya guna");
            res = SafeReplace(res, "hal ini", "kondisi ini");
            res = SafeReplace(res, "komprehensif", "holistik");
            return res.Trim();
        }

        private string ReplaceFirstVerb(string text)
        {
            // Ganti kata dengan sinonim dari kamus akademik
            string res = text;
            res = SafeReplace(res, "terdapat", "tersimpan");
            // The word boundaries keep longer words intact: "intensif" is not touched, only a
            // standalone "intens".
            res = SafeReplace(res, "intens", "mendalam");
            res = SafeReplace(res, "aspek", "sisi");
            res = SafeReplace(res, "konsep", "gagasan");
            res = SafeReplace(res, "bertujuan", "berupaya");
            res = SafeReplace(res, "menunjukkan", "memperlihatkan");
            return res.Trim();
        }

        private string ReplaceEnglishNominalization(string text)
        {
            string res = text;
            // Same first-match-only chain as the Indonesian version. For example, "evaluation of
            // data" becomes "the process of evaluation of data was carried out".
            if (Regex.IsMatch(res, @"\b(examination|assessment|evaluation)\b", RegexOptions.IgnoreCase))
            {
                res = Regex.Replace(res, @"\b(examination|assessment|evaluation)\b", "the process of $1", RegexOptions.IgnoreCase) + " was carried out";
            }
            else if (Regex.IsMatch(res, @"\b(investigation|analysis)\b", RegexOptions.IgnoreCase))
            {
                // Inserts a participle after the noun, so "analysis shows" becomes "the analysis
                // conducted shows".
                res = Regex.Replace(res, @"\b(investigation|analysis)\b", "the $1 conducted", RegexOptions.IgnoreCase);
            }
            else
            {
                // Fallback when neither noun group appears; it lowercases the first character like
                // the Indonesian fallback.
                res = "From a conceptual standpoint, " + char.ToLower(res[0]) + (res.Length > 1 ? res.Substring(1) : "");
            }
            return res.Trim();
        }

        private string ReplaceEnglishVerbs(string text)
        {
            string res = text;
            // "may" is matched as a whole word, so "mayor" is untouched, while "May" becomes
            // lowercase "might".
            res = SafeReplace(res, "shows", "indicates");
            res = SafeReplace(res, "uses", "employs");
            res = SafeReplace(res, "may", "might");
            res = SafeReplace(res, "important", "essential");
            return res.Trim();
        }

        private static string SafeReplace(string text, string pattern, string replacement)
        {
            // Regex.Escape makes the search word literal. The lambda evaluator returns the
            // replacement as is, so characters like '$' in it are not read as substitution tokens.
            return Regex.Replace(text, @"\b" + Regex.Escape(pattern) + @"\b", m => replacement, RegexOptions.IgnoreCase);
        }

        private void DoVerificationPayload()
        {
            string text = _verLastInput;
            if (string.IsNullOrEmpty(text))
            {
                // With no pending input, SetVerificationStatus(false) is called and the field is
                // read again afterwards, so that call gets a chance to supply text.
                SetVerificationStatus(false);
                text = _verLastInput;
            }
            if (string.IsNullOrEmpty(text))
            {
                // Still empty: the user is told to enter or extract text, and the output boxes are
                // left untouched.
                WinForms.MessageBox.Show("Sila masukkan teks kreasi untuk divalidasi atau ekstrak teks seleksi dahulu.",
                    "Validator Replikasi", WinForms.MessageBoxButtons.OK, WinForms.MessageBoxIcon.Asterisk);
                return;
            }

            // The timing covers only the dictionary pass and the marker scan; it is stopped before
            // the log is assembled.
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

            // Simpan teks asli sebelum di-tag
            _verOriginalText = text;
            // The original is stored and the found-map reset each run, so flags from an earlier
            // run do not carry over.
            _verFoundFreq.Clear();

            List<string> log = new List<string>();
            string result = text;

            // Proses semua kata yang ada di kamus, tanpa peduli range-nya
            foreach (KeyValuePair<string, string> kvp in _typoDictionary)
            {
                string pattern = @"\b" + Regex.Escape(kvp.Key) + @"\b";
                // Each key is matched against the progressively corrected result, not the
                // original. A correction made earlier in enumeration order can therefore create or
                // remove a match for a later key. The logged count is taken before replacing.
                MatchCollection matches = Regex.Matches(result, pattern, RegexOptions.IgnoreCase);

                if (matches.Count > 0)
                {
                    _verFoundFreq[kvp.Key] = "DETECTED"; // tanda ada kata yang ke-detect
                    log.Add(string.Format("• '{0}' -> [{1}] x{2}", kvp.Key, kvp.Value, matches.Count));

                    // Ganti semua kemunculan kata dengan koreksinya
                    result = Regex.Replace(result, pattern, m => kvp.Value, RegexOptions.IgnoreCase);
                }
            }

            // Tandai kata informal yang muncul pada teks asli
            string[] informalMarkers = { "gak", "nggak", "udah", "aja", "banget", "kayak", "gimana", "emang" };
            foreach (string marker in informalMarkers)
            {
                // Markers are searched in the original text, so corrections cannot hide them. The
                // search is case-sensitive, so "Gak" is not tagged. Markers are only logged and
                // tagged, never replaced.
                string markerPattern = @"(?<!\w)" + marker + @"\b";
                MatchCollection markerMatches = Regex.Matches(text, markerPattern);
                if (markerMatches.Count > 0)
                {
                    // Overwrites a "DETECTED" flag if a marker is also a dictionary key.
                    _verFoundFreq[marker] = "TAGGED";
                    // "banget", "gimana" and "emang" have no specific mapping and fall to "ragam
                    // lisan".
                    string label = marker == "gak" ? "tidak" :
                                   marker == "nggak" ? "tidak (lisan)" :
                                   marker == "udah" ? "sudah" :
                                   marker == "aja" ? "saja" :
                                   marker == "kayak" ? "seperti" : "ragam lisan";
                    log.Add(string.Format("• [{0}] -> {1}", marker, label));
                }
            }

            sw.Stop();

            StringBuilder sbLog = new StringBuilder();
            // log holds both dictionary lines and marker lines, so the count in the header and
            // status line adds the two together.
            if (log.Count == 0)
            {
                sbLog.AppendLine("INFO: [TIDAK ADA KATA DAN TAG YG DETECT]");
                sbLog.AppendLine("----------------------------------------");
                sbLog.AppendLine("Teks tidak dimasukkan ke kusangan typo.");
                sbLog.AppendLine();
                sbLog.AppendLine("--- TEKS TIDAK BERUBAH ---");
                sbLog.AppendLine(text);
                _tbSessionStatus.Text = string.Format("Session: tidak ada kata ter-detect. ({0:F2} ms)", sw.Elapsed.TotalMilliseconds);
            }
            else
            {
                sbLog.AppendLine(string.Format("INFO: [{0} KATA DIGUNAKAN] ({1:F2} ms)", log.Count, sw.Elapsed.TotalMilliseconds));
                sbLog.AppendLine("----------------------------------------");
                sbLog.AppendLine("Kata yang terdeteksi:");
                foreach (string l in log) sbLog.AppendLine(l);
                sbLog.AppendLine();
                sbLog.AppendLine("----------------------------------------");
                sbLog.AppendLine("--- TEKS HASIL + TAGGING ---");
                sbLog.AppendLine(result);
                _tbSessionStatus.Text = string.Format("Session: {0} opsi kata ter-detect. ({1:F2} ms)", log.Count, sw.Elapsed.TotalMilliseconds);
            }

            // When nothing matched, result still equals the input, so the target box receives
            // unchanged text.
            setupTargetInput.Text = result;
            setupLogInput.Text = sbLog.ToString();
        }

        private string GetCurrentModel()
        {
            int idx = 0;
            if (setupPresetSelector != null)
            {
                // SelectedIndex is read directly on the UI thread, otherwise through
                // Dispatcher.Invoke; a failed invoke or a null selector leaves the index at 0.
                if (setupPresetSelector.Dispatcher.CheckAccess()) idx = setupPresetSelector.SelectedIndex;
                else { try { idx = setupPresetSelector.Dispatcher.Invoke(() => setupPresetSelector.SelectedIndex); } catch { idx = 0; } }
            }
            // Indexes 1–4 map to fixed identifiers; 0, -1 (no selection) and any other value fall
            // to the default identifier.
            switch (idx)
            {
                case 1: return "gemini-3.1-flash-lite-preview";
                case 2: return "gemini-2.5-flash-lite";
                case 3: return "gemini-2.0-flash";
                case 4: return "gemini-2.0-flash-lite";
                default: return "gemini-3-flash-preview";
            }
        }
    }
}
