using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        // Word yang dipakai pembuat bab; dibawa ke tugas latar (makro RunJson).
        private sealed class WordContext
        {
            public Word.Application Application;
        }

        private sealed partial class GenerationMacroRunner
        {
            public WordContext Context;
            public string PayloadJson;
        }

        // Templat bab lewat makro templat Word: azm.ben.anP(), lalu anp() dan anQ() bila makro sebelumnya tidak ada.
        private sealed class TemplateMacroRunner
        {
            public WordContext Context;
            public string PayloadJson;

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

        // Alat paragraf (4), rentang halaman (5), dan alternatif kalimat (6) di tab Generator.
        private void RunParagraphTool() { btnProcessPara_Click(rewriteButton, new System.Windows.RoutedEventArgs()); }
        private void RunRangeTool() { btnProcessRange_Click(rewriteButton, new System.Windows.RoutedEventArgs()); }
        private void RunAlternativesTool() { GenerateAlternatives(); }

        private static string SectionLabel(string section)
        {
            return section == azm.ben.u() ? azm.ben.aOf()
                : section == azm.ben.Ft() ? azm.ben.aOG()
                : section == azm.ben.FW() ? azm.ben.aOg()
                : section == azm.ben.FY() ? azm.ben.aOh()
                : section == azm.ben.fA() ? azm.ben.aOI()
                : azm.ben.aOH();
        }

        private static readonly string[][] SectionSubheadings =
        {
            new[] { "1.1 Latar Belakang", "1.2 Rumusan Masalah", "1.3 Tujuan Penelitian", "1.4 Manfaat Penelitian", "1.5 Batasan Masalah", "1.6 Sistematika Penulisan" },
            new[] { "2.1 Landasan Teori", "2.2 Penelitian Terdahulu", "2.3 Kerangka Pemikiran", "2.4 Hipotesis Penelitian" },
            new[] { "3.1 Jenis dan Pendekatan Penelitian", "3.2 Lokasi dan Waktu Penelitian", "3.3 Populasi dan Sampel", "3.4 Teknik Pengumpulan Data", "3.5 Definisi Operasional Variabel", "3.6 Teknik Analisis Data" },
            new[] { "4.1 Gambaran Umum Objek Penelitian", "4.2 Hasil Penelitian", "4.3 Pembahasan" },
            new[] { "5.1 Kesimpulan", "5.2 Saran" }
        };

        // Templat kosong satu bagian skripsi: judul bab dan subbab baku, siap diisi mahasiswa.
        private string BuildSectionTemplate(string section, string title, string institution)
        {
            var sb = new StringBuilder();
            string label = SectionLabel(section);
            int chapter;
            if (int.TryParse(section, out chapter) && chapter >= 1 && chapter <= 5)
            {
                int space = label.IndexOf(' ', 4);
                sb.Append(label.Substring(0, space).ToUpperInvariant()).Append('\r');
                sb.Append(label.Substring(space + 1).ToUpperInvariant()).Append('\r');
                foreach (string sub in SectionSubheadings[chapter - 1])
                {
                    sb.Append(sub).Append('\r');
                    sb.Append("[Tuliskan isi subbab " + sub.Substring(sub.IndexOf(' ') + 1).ToLowerInvariant() + " untuk penelitian \"" + title + "\".]").Append('\r');
                }
            }
            else
            {
                sb.Append(label.ToUpperInvariant()).Append('\r');
                sb.Append("[Tuliskan daftar pustaka penelitian \"" + title + "\" sesuai pedoman penulisan " + institution + ", diurutkan menurut abjad nama penulis.]").Append('\r');
            }
            return sb.ToString();
        }

        // Teks hasil pembuat bab disisipkan di posisi kursor; newPage memulai bab baru di halaman baru.
        private void InsertGeneratedText(string content, bool newPage)
        {
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0 || string.IsNullOrEmpty(content)) return;
            Word.Document doc = app.ActiveDocument;
            Word.Selection selection = app.Selection;
            selection.SetRange(selection.End, selection.End);
            if (newPage) selection.InsertBreak(Word.WdBreakType.wdPageBreak);
            int start = selection.Start;
            string text = Regex.Replace(content.Replace("\r\n", "\r").Replace('\n', '\r').TrimEnd('\r'), "\r{3,}", "\r\r");
            selection.TypeText(text);
            selection.TypeParagraph();
            Word.Range inserted = doc.Range(start, selection.Start);
            foreach (Word.Paragraph paragraph in inserted.Paragraphs)
            {
                string line = (paragraph.Range.Text ?? string.Empty).Trim();
                if (Regex.IsMatch(line, @"^(BAB\s+[IVX]+|DAFTAR PUSTAKA)\b") || (line.Length > 0 && line.Length < 60 && line == line.ToUpperInvariant() && Regex.IsMatch(line, "[A-Z]")))
                {
                    paragraph.Range.Font.Bold = 1;
                    paragraph.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                }
                else if (Regex.IsMatch(line, @"^\d+(\.\d+)+\s+\S"))
                {
                    paragraph.Range.Font.Bold = 1;
                    paragraph.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                }
            }
        }

        // Satu bagian skripsi disusun AI dari judul, program studi, institusi, gaya, bahasa, dan konteks (outline) pengguna.
        private async Task<string> GenerateSectionWithAiAsync(string section, string title, string studyProgram, string institution, string style, string language, string context)
        {
            string label = SectionLabel(section);
            int chapter;
            string outline = int.TryParse(section, out chapter) && chapter >= 1 && chapter <= 5
                ? "Gunakan subbab berikut: " + string.Join("; ", SectionSubheadings[chapter - 1]) + "."
                : "Susun daftar pustaka 10–15 rujukan yang relevan, urut abjad nama penulis.";
            var prompt = new StringBuilder();
            prompt.Append("Tulis ").Append(label).Append(" untuk skripsi berjudul \"").Append(title).Append("\".\n");
            prompt.Append("Program studi / penulis: ").Append(studyProgram).Append("\n");
            prompt.Append("Institusi: ").Append(institution).Append("\n");
            prompt.Append("Gaya penulisan: ").Append(style).Append("\n");
            prompt.Append("Bahasa: ").Append(language).Append("\n");
            if (!string.IsNullOrWhiteSpace(context)) prompt.Append("Konteks dan kerangka dari mahasiswa:\n").Append(context).Append("\n");
            prompt.Append(outline).Append("\n");
            prompt.Append("Awali dengan judul bab dalam huruf kapital, tulis judul subbab bernomor pada baris tersendiri, dan isi setiap subbab dengan paragraf akademik yang utuh. Jangan gunakan format markdown.");
            string system = "Anda adalah penulis akademik berpengalaman yang membantu mahasiswa Indonesia menyusun skripsi sesuai kaidah karya ilmiah. Jawab hanya dengan isi bagian yang diminta, tanpa kalimat pengantar atau penutup.";
            string result = await Task.Run(() => CallAiApi(prompt.ToString(), system, 120000, new System.Collections.Generic.List<ChatHistoryEntry>()));
            result = Regex.Replace(result ?? string.Empty, @"```\w*", string.Empty);
            result = Regex.Replace(result, @"^\s*#+\s*", string.Empty, RegexOptions.Multiline);
            return result.Replace("**", string.Empty).Trim();
        }

        // Outline bawaan BAB I–V bila AI tidak bisa dihubungi atau jawabannya tidak berformat outline.
        private string BuildDefaultOutline(string topic, string field)
        {
            var writer = new OutlineWriter { Builder = new StringBuilder() };
            writer.AppendLine("OUTLINE SKRIPSI");
            writer.AppendLine("Topik: " + topic);
            writer.AppendLine("Bidang ilmu: " + field);
            writer.AppendLine(string.Empty);
            string[] chapters = { "BAB I PENDAHULUAN", "BAB II TINJAUAN PUSTAKA", "BAB III METODOLOGI PENELITIAN", "BAB IV HASIL DAN PEMBAHASAN", "BAB V KESIMPULAN DAN SARAN" };
            for (int i = 0; i < chapters.Length; i++)
            {
                writer.AppendLine(chapters[i]);
                foreach (string sub in SectionSubheadings[i]) writer.AppendSubheading(sub);
                writer.AppendLine(string.Empty);
            }
            writer.AppendLine("DAFTAR PUSTAKA");
            return writer.Builder.ToString().TrimEnd();
        }
    }
}
