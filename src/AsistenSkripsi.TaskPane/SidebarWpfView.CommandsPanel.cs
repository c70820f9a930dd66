using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView
    {
        /// <summary>
        /// The "Perintah Dokumen" panel: buttons for the document commands that need no typed request (page setup, clean-up,
        /// tables, orientation, templates, the paraphrase of the introduction) and the chapter reference recommendations.
        /// </summary>
        private StackPanel CreateDocumentCommandsPanel()
        {
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(new TextBlock { Text = "Perintah Dokumen", FontSize = 14, FontWeight = FontWeights.Bold, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)), Margin = new Thickness(0, 0, 0, 6) });

            AddCommandGroup(panel, "Halaman dan struktur",
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Halaman A4, margin 4-4-3-3", (d, s) => ExecutePageSetup(d, s)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Susun ulang daftar isi", (d, s) => HandleFixDaftarIsiCommand(d, s, "rapikan heading daftar isi", "Rapikan heading daftar isi")),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Perbarui semua daftar isi", (d, s) => { RunWithUndo("Perbarui Daftar Isi", () => UpdateTablesOfContents(d)); AddAiChatMessage("✅ " + d.TablesOfContents.Count + " daftar isi diperbarui.", null, null); }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Analisis nomor halaman", (d, s) => AnalyzePageNumberingSections(d)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Ekspor ke PDF", (d, s) => HandleExportPdfCommand(d)));

            AddCommandGroup(panel, "Paragraf dan teks",
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Rata kanan-kiri semua paragraf", (d, s) => HandleSetAlignJustifyCommand(d, s, false)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Indentasi daftar pustaka", (d, s) => HandleFormatIndentDaftarPustakaCommand(d, s, HasText(s, 3))),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Rapikan spasi terpilih", (d, s) => FixSelectionSpacing(d, s)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Perbaiki teks terpilih", (d, s) => ApplyWordSelectionFix(d, s)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Format teks terpilih", (d, s) => FormatSelectedText(d, s)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Indentasi gantung terpilih", (d, s) => ApplySelectionOption(d, s, true)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Hapus indentasi terpilih", (d, s) => ApplySelectionOption(d, s, false)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Parafrase pendahuluan (AI)", (d, s) => ExecuteParaphraseNarration(d, s, "pendahuluan")),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Parafrase latar belakang KAK (AI)", (d, s) => ExecuteParaphraseNarration(d, s, "kak")));

            AddCommandGroup(panel, "Pembersihan tempelan",
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Hapus teks tempelan terpilih", (d, s) =>
                {
                    if (!HasText(s, 12)) AddAiChatMessage("⚠️ Blok teks tempelan yang ingin dihapus dari seluruh dokumen terlebih dahulu.", null, null);
                    else RunXmlOnlyPlagiarismCleaningPipeline(d, s.Text);
                }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Bersihkan sisa pemeriksa plagiasi", (d, s) => RunExternalGhostCleaning(d)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Hapus paragraf tempelan", (d, s) => RemovePastedParagraphsKeepingStructure(d)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Bersihkan isian templat", (d, s) => { HandleBlankDocumentInit(); AddAiChatMessage("✅ Teks isian templat dan paragraf kosong di akhir dokumen dibersihkan; header dan footer halaman pertama dikosongkan.", null, null); }));

            AddCommandGroup(panel, "Tabel dan templat",
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Perbaiki tabel terpilih", (d, s) => FixSelectedTable(d, s)),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Tambah baris tabel", (d, s) =>
                {
                    if (!InTable(s)) AddAiChatMessage("⚠️ Letakkan kursor di dalam tabel terlebih dahulu.", null, null);
                    else { RunWithUndo("Tambah Baris Tabel", new TableState { Table = s.Tables[1] }.AddRow); AddAiChatMessage("✅ Satu baris ditambahkan di akhir tabel.", null, null); }
                }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Tabel identitas tim peneliti", (d, s) => HandleTableInsertCommand(d, s, "tabel identitas tim peneliti", "Tabel identitas tim peneliti")),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Lembar pengesahan ujian", (d, s) => { RunWithUndo("Lembar Pengesahan", () => FillCoverTemplate(d, s, new TemplateFormInput())); AddAiChatMessage("✅ Lembar pengesahan ujian disisipkan di posisi kursor. Lengkapi nama peserta, penguji, dan pembimbing.", null, null); }));

            AddCommandGroup(panel, "Orientasi halaman",
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Landscape untuk teks terpilih", (d, s) => { RunWithUndo("Landscape Terpilih", () => AplikasikanPerubahanOrientasi(d, s, true)); AddAiChatMessage("✅ Bagian terpilih dijadikan section landscape tersendiri.", null, null); }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Landscape halaman ini saja", (d, s) =>
                {
                    int page = PageOf(s.Range);
                    int landscape = 0;
                    foreach (Word.Section section in d.Sections)
                    {
                        if (section.PageSetup.Orientation == Word.WdOrientation.wdOrientLandscape) landscape++;
                    }
                    RunWithUndo("Landscape Halaman", () => EksekusiAturOrientasiKeselarasanEstafet(d, page, landscape, true));
                    AddAiChatMessage("✅ Halaman " + page + " dijadikan landscape; halaman lain tetap portrait.", null, null);
                }),
                Tuple.Create<string, Action<Word.Document, Word.Selection>>("Semua halaman portrait", (d, s) => { RunWithUndo("Semua Portrait", () => AplikasikanPerubahanOrientasi(d, false)); AddAiChatMessage("✅ Semua section dikembalikan ke A4 portrait.", null, null); }));

            panel.Children.Add(CreateReferenceRecommendationSection());
            return panel;
        }

        private void AddCommandGroup(StackPanel panel, string title, params Tuple<string, Action<Word.Document, Word.Selection>>[] commands)
        {
            panel.Children.Add(new TextBlock { Text = title, FontSize = 11, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105)), Margin = new Thickness(0, 8, 0, 4) });
            var wrap = new WrapPanel();
            foreach (var command in commands)
            {
                var button = new Button
                {
                    Content = command.Item1,
                    FontSize = 10.5,
                    Padding = new Thickness(8, 4, 8, 4),
                    Margin = new Thickness(0, 0, 4, 4),
                    Background = new SolidColorBrush(Color.FromRgb(241, 245, 249)),
                    BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                    Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                    Cursor = System.Windows.Input.Cursors.Hand
                };
                Action<Word.Document, Word.Selection> run = command.Item2;
                button.Click += (sender, e) => RunDocumentCommand(run);
                wrap.Children.Add(button);
            }
            panel.Children.Add(wrap);
        }

        private void RunDocumentCommand(Action<Word.Document, Word.Selection> run)
        {
            Word.Application app = WordApp;
            if (app == null || app.Documents.Count == 0)
            {
                AddAiChatMessage(azm.ben.ok(), null, null);
                return;
            }
            try
            {
                run(app.ActiveDocument, app.Selection);
            }
            catch (Exception ex)
            {
                AddAiChatMessage("⚠️ Perintah gagal dijalankan: " + ex.Message, null, null);
            }
        }

        /// <summary>Reference recommendations for a chapter: the chapter's key passages go to the AI, its answer becomes cards (defaults when it has none).</summary>
        private Border CreateReferenceRecommendationSection()
        {
            var section = new StackPanel();
            section.Children.Add(new TextBlock { Text = "Rekomendasi referensi bab", FontSize = 11, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105)), Margin = new Thickness(0, 0, 0, 4) });
            var mode = new ComboBox { FontSize = 10.5, Margin = new Thickness(0, 0, 0, 4) };
            foreach (string item in new[] { "Bab 1 (Pendahuluan)", "Bab 4 (Hasil dan Pembahasan)", "Bab 5 (Kesimpulan)", "Deteksi otomatis" }) mode.Items.Add(item);
            mode.SelectedIndex = 3;
            section.Children.Add(mode);
            var results = new StackPanel();
            var status = new TextBlock { FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 2, 0, 4) };
            var button = new Button { Content = "Cari rekomendasi referensi (AI)", FontSize = 10.5, Padding = new Thickness(8, 4, 8, 4), HorizontalAlignment = HorizontalAlignment.Left };
            button.Click += async (sender, e) =>
            {
                Word.Application app = WordApp;
                if (app == null || app.Documents.Count == 0)
                {
                    status.Text = azm.ben.ok();
                    return;
                }
                string text = app.ActiveDocument.Content.Text ?? string.Empty;
                string chapterKey;
                string context = BuildChapterContext(text, mode.SelectedIndex, out chapterKey);
                bps = chapterKey;
                button.IsEnabled = false;
                status.Text = "Menganalisis isi bab dan mencari sumber yang sesuai...";
                results.Children.Clear();
                string response = null;
                try
                {
                    string system = "Anda pustakawan akademik Indonesia. Dari cuplikan bab skripsi, rekomendasikan 3 sumber referensi. Untuk tiap sumber tulis baris \"===\" lalu baris-baris: Prioritas:, Jurnal:, Perpusnas:, Skripsi:, Perpustakaan Digital:, Repositori:, Kesesuaian: (HIGH/MEDIUM/LOW), Catatan:.";
                    response = await System.Threading.Tasks.Task.Run(() => QueryAiModel(system, context));
                    status.Text = "Rekomendasi untuk " + mode.SelectedItem + ":";
                }
                catch (Exception ex)
                {
                    status.Text = "⚠️ Layanan AI tidak dapat dihubungi (" + ex.Message + "). Berikut rujukan umum untuk bab ini:";
                }
                foreach (azt reference in ParseReferences(response, chapterKey))
                {
                    results.Children.Add(CreateReferenceCard(reference));
                }
                button.IsEnabled = true;
            };
            section.Children.Add(button);
            section.Children.Add(status);
            section.Children.Add(results);
            return new Border { Child = section, Margin = new Thickness(0, 10, 0, 0), Padding = new Thickness(0, 6, 0, 0), BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)), BorderThickness = new Thickness(0, 1, 0, 0) };
        }
    }
}
