using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        private ProgressBar LoadingIndicator;
        private Button BtnEvaluateDocument;
        private TextBlock txtEvalSubtitle;
        private ModernDropdown cboJournalTarget;
        private ModernDropdown cboDiscipline;
        private ModernDropdown setupPresetSelector;
        private Border ScorePanel;
        private TextBlock txtEvalScoreDisplay;
        private TextBlock txtEvalGrade;
        private TextBlock txtEvalGradeDesc;
        private TextBlock txtEvalReadiness;
        private ProgressBar ProgressStructure, ProgressCitation, ProgressFreshness, ProgressArgument, ProgressPublication;
        private TextBlock TxtStructurePct, TxtCitationPct, TxtFreshnessPct, TxtArgumentPct, TxtPublicationPct;

        private string _evalSelectedJournal;
        private int _lastEvalScore, _lastEvalScoreStructure, _lastEvalScoreCitation, _lastEvalScoreFreshness, _lastEvalScoreArgument, _lastEvalScorePublication;
        private string _lastEvalGrade, _lastEvalGradeDesc, _lastEvalStrengths, _lastEvalImprovements, _lastEvalReadiness;

        private static string API_KEY => AiServiceSettings.GeminiApiKey;

        // Paper evaluation (score per aspect, AI reviewer via Gemini or Ollama) and the three manuscript analyses.
        private StackPanel BuildPaperEvaluationPanel()
        {
            var panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "📊 Evaluasi Paper & Analisis Naskah", FontWeight = FontWeights.Bold, FontSize = 12, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)), Margin = new Thickness(0, 0, 0, 2) });
            txtEvalSubtitle = new TextBlock { Text = "Nilai kesiapan naskah untuk jurnal target.", FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 6) };
            panel.Children.Add(txtEvalSubtitle);

            var choiceGrid = new Grid { Margin = new Thickness(0, 0, 0, 6) };
            choiceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            choiceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            choiceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            cboJournalTarget = new ModernDropdown();
            foreach (string journal in new[] { "Elsevier / Scopus", "Springer Nature", "IEEE Access", "Jurnal Nasional SINTA 2", "Jurnal Nasional SINTA 4" }) cboJournalTarget.Items.Add(journal);
            cboJournalTarget.SelectedIndex = 0;
            choiceGrid.Children.Add(LabeledControl("Target jurnal", cboJournalTarget, 0));
            cboDiscipline = new ModernDropdown();
            foreach (string discipline in new[] { "Sistem Informasi", "Teknik Informatika", "Manajemen", "Pendidikan", "Kesehatan", "Hukum" }) cboDiscipline.Items.Add(discipline);
            cboDiscipline.SelectedIndex = 0;
            choiceGrid.Children.Add(LabeledControl("Bidang ilmu", cboDiscipline, 2));
            panel.Children.Add(choiceGrid);

            setupPresetSelector = new ModernDropdown();
            foreach (string model in new[] { "Gemini 3 Flash (preview)", "Gemini 3.1 Flash Lite (preview)", "Gemini 2.5 Flash Lite", "Gemini 2.0 Flash", "Gemini 2.0 Flash Lite" }) setupPresetSelector.Items.Add(model);
            setupPresetSelector.SelectedIndex = 0;
            setupPresetSelector.ToolTip = "Model Gemini yang dipakai bila kunci API Gemini diatur; tanpa kunci, evaluasi memakai Ollama lokal.";
            var presetHolder = new Grid { Margin = new Thickness(0, 0, 0, 6) };
            presetHolder.Children.Add(LabeledControl("Model Gemini", setupPresetSelector, 0));
            panel.Children.Add(presetHolder);

            BtnEvaluateDocument = CreateButton("🎯 Evaluasi Paper", "Hitung skor struktur, sitasi, kemutakhiran, argumentasi, dan kelayakan publikasi.", "#1D4ED8");
            BtnEvaluateDocument.Height = 32;
            BtnEvaluateDocument.Click += BtnEvaluateDocument_Click;
            panel.Children.Add(BtnEvaluateDocument);
            LoadingIndicator = new ProgressBar { Height = 3, Margin = new Thickness(0, 6, 0, 2), Visibility = Visibility.Collapsed };
            panel.Children.Add(LoadingIndicator);

            var scores = new StackPanel();
            var gradeRow = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 4) };
            txtEvalScoreDisplay = new TextBlock { FontSize = 26, FontWeight = FontWeights.ExtraBold, Foreground = new SolidColorBrush(Color.FromRgb(29, 78, 216)), VerticalAlignment = VerticalAlignment.Center };
            gradeRow.Children.Add(txtEvalScoreDisplay);
            var gradeText = new StackPanel { Margin = new Thickness(10, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            txtEvalGrade = new TextBlock { FontSize = 12, FontWeight = FontWeights.Bold, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)) };
            txtEvalGradeDesc = new TextBlock { FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105)) };
            gradeText.Children.Add(txtEvalGrade);
            gradeText.Children.Add(txtEvalGradeDesc);
            gradeRow.Children.Add(gradeText);
            scores.Children.Add(gradeRow);
            scores.Children.Add(CreateScoreRow("Tata letak & struktur", out ProgressStructure, out TxtStructurePct));
            scores.Children.Add(CreateScoreRow("Kepatuhan istilah baku", out ProgressCitation, out TxtCitationPct));
            scores.Children.Add(CreateScoreRow("Kemutakhiran sitasi", out ProgressFreshness, out TxtFreshnessPct));
            scores.Children.Add(CreateScoreRow("Kekuatan argumentasi", out ProgressArgument, out TxtArgumentPct));
            scores.Children.Add(CreateScoreRow("Kelayakan publikasi", out ProgressPublication, out TxtPublicationPct));
            txtEvalReadiness = new TextBlock { FontSize = 10, TextWrapping = TextWrapping.Wrap, Foreground = new SolidColorBrush(Color.FromRgb(51, 65, 85)), Margin = new Thickness(0, 4, 0, 0) };
            scores.Children.Add(txtEvalReadiness);
            ScorePanel = new Border { Visibility = Visibility.Collapsed, Child = scores, Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)), BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)), BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(6), Padding = new Thickness(10), Margin = new Thickness(0, 6, 0, 10) };
            panel.Children.Add(ScorePanel);

            panel.Children.Add(new TextBlock { Text = "Analisis naskah dengan AI", FontWeight = FontWeights.SemiBold, FontSize = 10.5, Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)), Margin = new Thickness(0, 4, 0, 4) });
            var analysisGrid = new System.Windows.Controls.Primitives.UniformGrid { Columns = 3, Margin = new Thickness(0, 0, 0, 4) };
            var structureButton = CreateButton("Struktur", "Analisis struktur dan kelengkapan bab.", "#0284C7");
            structureButton.Click += (s, e) => RunFirstAnalysis();
            var consistencyButton = CreateButton("Konsistensi", "Keselarasan judul, rumusan masalah, tujuan, dan kesimpulan.", "#0F766E");
            consistencyButton.Click += (s, e) => RunSecondAnalysis();
            var defenseButton = CreateButton("Prediksi Sidang", "Prediksi pertanyaan dosen penguji beserta poin jawabannya.", "#7C3AED");
            defenseButton.Click += (s, e) => RunThirdAnalysis();
            foreach (var b in new[] { structureButton, consistencyButton, defenseButton })
            {
                b.Margin = new Thickness(0, 0, 3, 0);
                b.FontSize = 9.5;
                analysisGrid.Children.Add(b);
            }
            panel.Children.Add(analysisGrid);
            analysisProgressBar = new ProgressBar { Height = 3, Margin = new Thickness(0, 4, 0, 2), Visibility = Visibility.Collapsed };
            panel.Children.Add(analysisProgressBar);
            analysisStatusText = new TextBlock { Text = "Pilih jenis analisis.", FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), TextWrapping = TextWrapping.Wrap };
            panel.Children.Add(analysisStatusText);
            analysisResultText = new TextBox { Height = 180, IsReadOnly = true, TextWrapping = TextWrapping.Wrap, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, FontSize = 10.5, Padding = new Thickness(6), Margin = new Thickness(0, 4, 0, 0) };
            panel.Children.Add(analysisResultText);
            return panel;
        }

        private UIElement LabeledControl(string label, UIElement control, int column)
        {
            var holder = new StackPanel();
            holder.Children.Add(new TextBlock { Text = label, FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), Margin = new Thickness(0, 0, 0, 2) });
            holder.Children.Add(control);
            Grid.SetColumn(holder, column);
            return holder;
        }

        // Google Gemini generateContent: the base address and the key are settings, the model is the chosen preset.
        private string CallGeminiAPI(string systemPrompt, string userPrompt)
        {
            string baseUrl = AiServiceSettings.GeminiApiBaseUrl;
            if (string.IsNullOrEmpty(baseUrl)) throw new InvalidOperationException("Alamat layanan Gemini belum diatur (GEMINI_API_BASE_URL).");
            string url = baseUrl + "/models/" + GetCurrentModel() + ":generateContent?key=" + Uri.EscapeDataString(API_KEY);
            string body = "{\"systemInstruction\":{\"parts\":[{\"text\":" + EscapeJson(systemPrompt) + "}]}," +
                          "\"contents\":[{\"role\":\"user\",\"parts\":[{\"text\":" + EscapeJson(userPrompt) + "}]}]}";
            string reply = PostJson(url, body, 180000);
            string text = PintasLicenseManager.ExtractJsonVal(reply, "text");
            if (string.IsNullOrEmpty(text)) throw new InvalidOperationException(PintasLicenseManager.ExtractJsonVal(reply, "message") ?? "Respons Gemini kosong.");
            return text;
        }

        // Ollama /api/chat without streaming; the model is a setting.
        private string CallOllamaAPI(string url, string systemPrompt, string userPrompt, int timeoutMs)
        {
            string model = AiServiceSettings.OllamaModel;
            if (string.IsNullOrEmpty(model)) throw new InvalidOperationException("Model Ollama belum diatur (OLLAMA_MODEL).");
            string body = "{\"model\":" + EscapeJson(model) + ",\"stream\":false,\"messages\":[" +
                          "{\"role\":\"system\",\"content\":" + EscapeJson(systemPrompt) + "}," +
                          "{\"role\":\"user\",\"content\":" + EscapeJson(userPrompt) + "}]}";
            string reply = PostJson(url, body, timeoutMs);
            string content = PintasLicenseManager.ExtractJsonVal(reply, "content");
            if (string.IsNullOrEmpty(content)) throw new InvalidOperationException(PintasLicenseManager.ExtractJsonVal(reply, "error") ?? "Respons Ollama kosong.");
            return content;
        }

        private static string PostJson(string url, string body, int timeoutMs)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Timeout = timeoutMs;
            request.ReadWriteTimeout = timeoutMs;
            byte[] payload = Encoding.UTF8.GetBytes(body);
            using (Stream stream = request.GetRequestStream()) stream.Write(payload, 0, payload.Length);
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (var reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }
    }
}
