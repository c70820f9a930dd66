using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        private const string CBlue = "#2563EB";
        private const string CCard = "#334155";
        private const string CPurple = "#7C3AED";
        private const string CSlate = "#475569";
        private const string CIndigo = "#4F46E5";
        private const string CGreen = "#16A34A";
        private const string COrange = "#EA580C";
        private const string CTeal = "#0D9488";
        private const string CAmber = "#D97706";
        private const string CRed = "#DC2626";
        private const string CViolet = "#6D28D9";
        private const string CMint = "#059669";
        private const string CBtnText = "#FFFFFF";

        private ModernDropdown cmbProvider;
        private ModernDropdown cmbModel;
        private Border chipsPanelContainer;
        private Border chipsPanelInnerContainer;
        private TextBlock apaItuBannerText;
        private TextBlock lblSelectedCount;
        private StackPanel chipsInnerButtons;
        private TextBox txtCustomSoal;
        private TextBlock everyLabel;
        private ProgressBar everyProgressBar;
        private TextBlock lblEveryHint;
        private Button btnToggleEveryHint;
        private RichTextBox rtbHintEvery;
        private TextBox txtHintEvery;
        private Border resultPanel;
        private TextBlock lblResultTitle;
        private StackPanel resultItemsPanel;
        private bool _isShowingRichEveryOutlineHint;
        private string lastEveryPrompt;

        private Button MakeButton(string text, string backgroundHex, string foregroundHex)
        {
            return BuildSmallButton(text, backgroundHex, foregroundHex);
        }

        // Penyedia dan model berpasangan menurut urutannya; model terpilih dipakai semua permintaan AI.
        private void ProviderModelChanged(object sender, EventArgs e)
        {
            if (sender == cmbProvider && cmbProvider.SelectedIndex >= 0 && cmbProvider.SelectedIndex < cmbModel.ItemCount)
            {
                cmbModel.SelectedIndex = cmbProvider.SelectedIndex;
            }
            if (cmbModel.SelectedItem != null) SelectedAiModel = cmbModel.SelectedItem.ToString();
        }

        private void BtnChips_Click(object sender, RoutedEventArgs e)
        {
            bool showTools = chipsPanelInnerContainer.Visibility != Visibility.Visible;
            chipsPanelInnerContainer.Visibility = showTools ? Visibility.Visible : Visibility.Collapsed;
            chipsInnerButtons.Visibility = showTools ? Visibility.Visible : Visibility.Collapsed;
            chipsPanelContainer.Visibility = showTools ? Visibility.Collapsed : Visibility.Visible;
        }

        private void BtnAnalisisCepat_Click(object sender, RoutedEventArgs e)
        {
            RunEveryAnalysis(TaskPaneStrings.Prompt_QuickAnalysis, true, false);
        }

        private void BtnAnalisisOutlineClick(object sender, RoutedEventArgs e)
        {
            BtnAnalisisOutlineBab4_Click(sender, e);
        }

        private void BtnAnalisisOutlineBab4_Click(object sender, RoutedEventArgs e)
        {
            RunEveryAnalysis(TaskPaneStrings.Prompt_OutlineBab4, true, true);
        }

        private void BtnJelaskanMetodologi_Click(object sender, RoutedEventArgs e)
        {
            RunEveryAnalysis(TaskPaneStrings.Prompt_Methodology, true, false);
        }

        private void BtnSubmitCustomInChips_Click(object sender, RoutedEventArgs e)
        {
            string question = txtCustomSoal.Text.Trim();
            if (string.IsNullOrEmpty(question))
            {
                lblEveryHint.Text = TaskPaneStrings.Hint_NoQuestion;
                return;
            }
            RunEveryAnalysis(TaskPaneStrings.Prompt_CustomQuestion.Replace("{1}", question), true, false);
        }

        private void BtnTool1_Click(object sender, RoutedEventArgs e) { RunEveryAnalysis(TaskPaneStrings.Prompt_Tool1, false, false); }
        private void BtnTool2_Click(object sender, RoutedEventArgs e) { RunEveryAnalysis(TaskPaneStrings.Prompt_Tool2, false, false); }
        private void BtnTool3_Click(object sender, RoutedEventArgs e) { RunEveryAnalysis(TaskPaneStrings.Prompt_Tool3, false, false); }
        private void BtnTool4_Click(object sender, RoutedEventArgs e) { RunEveryAnalysis(TaskPaneStrings.Prompt_Tool4, false, false); }

        private void BtnRefreshEveryDirect_Click(object sender, RoutedEventArgs e)
        {
            if (lastEveryPrompt != null) AskEveryBox(lastEveryPrompt, _isShowingRichEveryOutlineHint);
        }

        private void ToggleEveryHelp_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show(TaskPaneStrings.Help_HeaderGeneral, TaskPaneStrings.Chips_HeaderGeneral, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        private void BtnToggleEveryHint_Click(object sender, RoutedEventArgs e)
        {
            txtHintEvery.Text = string.Empty;
            rtbHintEvery.Document = new FlowDocument();
            ShowEveryText(string.Empty, false);
            lblEveryHint.Text = TaskPaneStrings.Hint_HeaderGeneral;
        }

        private void TxtHintEvery_TextChanged(object sender, TextChangedEventArgs e)
        {
            string text = txtHintEvery.Text ?? string.Empty;
            int words = text.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
            int lines = text.Length == 0 ? 0 : text.Split('\n').Length;
            lblEveryHint.Text = words == 0 ? TaskPaneStrings.Hint_HeaderGeneral : string.Format(TaskPaneStrings.Hint_CountFormat, words, lines);
        }

        // Isi kotak hasil dipindah ke kolom percakapan di tab Tanya.
        private void BtnSendEveryToTxt_Click(object sender, RoutedEventArgs e)
        {
            string text = txtHintEvery.Text.Trim();
            if (string.IsNullOrEmpty(text) || chatInputTextBox == null) return;
            chatInputTextBox.Text = text;
            chatOverlayGrid.Visibility = Visibility.Collapsed;
            chatInputTextBox.Focus();
            chatInputTextBox.SelectAll();
        }

        private void BtnAutoResizeEvery_Click(object sender, RoutedEventArgs e)
        {
            double size = txtHintEvery.FontSize >= 13 ? 10.5 : txtHintEvery.FontSize + 1.5;
            txtHintEvery.FontSize = size;
            rtbHintEvery.FontSize = size;
        }

        private void BtnClearChips_Click(object sender, RoutedEventArgs e)
        {
            foreach (object child in resultItemsPanel.Children)
            {
                CheckBox item = child as CheckBox;
                if (item != null) item.IsChecked = false;
            }
            UpdateSelectedCount();
        }

        // Saran yang dicentang disisipkan ke posisi kursor di dokumen.
        private void BtnResultApply_Click(object sender, RoutedEventArgs e)
        {
            var chosen = new List<string>();
            foreach (object child in resultItemsPanel.Children)
            {
                CheckBox item = child as CheckBox;
                if (item != null && item.IsChecked == true) chosen.Add(item.Tag as string);
            }
            if (chosen.Count == 0) return;
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;
            try
            {
                var selection = app.Selection;
                selection.SetRange(selection.End, selection.End);
                selection.TypeText(string.Join("\r", chosen));
                selection.TypeParagraph();
                lblEveryHint.Text = string.Format(TaskPaneStrings.Result_Applied, chosen.Count);
            }
            catch (Exception ex)
            {
                lblEveryHint.Text = string.Format(TaskPaneStrings.Hint_FailedFormat, ex.Message);
            }
        }

        // Permintaan ke AI atas seluruh naskah (wholeDocument) atau teks yang disorot; hasilnya ke kotak hasil.
        private void RunEveryAnalysis(string promptFormat, bool wholeDocument, bool rich)
        {
            string text = null;
            try
            {
                var app = TaskPaneAddin.WordApp;
                if (app != null && app.Documents.Count > 0)
                {
                    text = wholeDocument ? app.ActiveDocument.Content.Text : app.Selection.Text;
                }
            }
            catch { }
            text = (text ?? string.Empty).Trim();
            if (text.Length == 0)
            {
                lblEveryHint.Text = wholeDocument ? TaskPaneStrings.Hint_EmptyDocument : TaskPaneStrings.Hint_NoSelection;
                return;
            }
            if (text.Length > 24000) text = text.Substring(0, 24000);
            chipsPanelContainer.Visibility = Visibility.Collapsed;
            chipsPanelInnerContainer.Visibility = Visibility.Visible;
            AskEveryBox(promptFormat.Replace("{0}", text), rich);
        }

        private async void AskEveryBox(string prompt, bool rich)
        {
            lastEveryPrompt = prompt;
            everyProgressBar.Visibility = Visibility.Visible;
            everyProgressBar.IsIndeterminate = true;
            lblEveryHint.Text = TaskPaneStrings.Hint_Working;
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                string answer = await Task.Run(() => CallAiApi(prompt, TaskPaneStrings.Prompt_System, 120000, new List<ChatHistoryEntry>()));
                ShowEveryText(answer, rich);
                lblEveryHint.Text = string.Format(TaskPaneStrings.Hint_DoneFormat, watch.Elapsed.TotalSeconds);
            }
            catch (Exception ex)
            {
                lblEveryHint.Text = string.Format(TaskPaneStrings.Hint_FailedFormat, ex.Message);
            }
            finally
            {
                everyProgressBar.IsIndeterminate = false;
                everyProgressBar.Visibility = Visibility.Collapsed;
            }
        }

        // Jawaban tampil di kotak teks (atau kotak kaya untuk outline: judul bab dan subbab tebal); butir bernomor menjadi saran yang bisa dicentang.
        private void ShowEveryText(string text, bool rich)
        {
            _isShowingRichEveryOutlineHint = rich;
            txtHintEvery.Text = text;
            FlowDocument document = new FlowDocument();
            foreach (string line in text.Split('\n'))
            {
                string trimmed = line.Trim();
                Paragraph paragraph = new Paragraph { Margin = new Thickness(0, 0, 0, 2) };
                Run run = new Run(trimmed);
                if (Regex.IsMatch(trimmed, @"^(BAB\s+[IVX\d]+|\d+(\.\d+)+\s)")) run.FontWeight = FontWeights.Bold;
                paragraph.Inlines.Add(run);
                document.Blocks.Add(paragraph);
            }
            rtbHintEvery.Document = document;
            rtbHintEvery.Visibility = rich ? Visibility.Visible : Visibility.Collapsed;
            txtHintEvery.Visibility = rich ? Visibility.Collapsed : Visibility.Visible;

            resultItemsPanel.Children.Clear();
            foreach (Match match in Regex.Matches(text, @"^\s*\d+[.)]\s+(.+)$", RegexOptions.Multiline))
            {
                string suggestion = match.Groups[1].Value.Trim();
                CheckBox item = new CheckBox
                {
                    Content = new TextBlock { Text = suggestion, TextWrapping = TextWrapping.Wrap, FontSize = 10.5 },
                    Tag = suggestion,
                    Margin = new Thickness(0, 2, 0, 2)
                };
                item.Checked += (s, e) => UpdateSelectedCount();
                item.Unchecked += (s, e) => UpdateSelectedCount();
                resultItemsPanel.Children.Add(item);
            }
            resultPanel.Visibility = resultItemsPanel.Children.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            UpdateSelectedCount();
        }

        private void UpdateSelectedCount()
        {
            int total = resultItemsPanel.Children.Count;
            int selected = 0;
            foreach (object child in resultItemsPanel.Children)
            {
                CheckBox item = child as CheckBox;
                if (item != null && item.IsChecked == true) selected++;
            }
            lblSelectedCount.Text = selected == 0 ? TaskPaneStrings.Chips_NoneSelected : string.Format(TaskPaneStrings.Chips_SelectedFormat, selected, total);
            lblResultTitle.Text = TaskPaneStrings.Result_Title + " (" + total + ")";
        }
    }
}
