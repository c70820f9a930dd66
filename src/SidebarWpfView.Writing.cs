using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        // The term glossary is the revision list the chapter review applies and the term check reads.
        private static Dictionary<string, string> TermGlossary => PintasDict;
        private static Dictionary<string, string> NiDictionary => PintasDict;
        private static int bju { get { return selectedTabIndex; } set { selectedTabIndex = value; } }

        private string CallAi(string prompt, string system, int timeoutMs, List<ChatHistoryEntry> history) => CallAiApi(prompt, system, timeoutMs, history);
        private string CallAiWithHistory(string system, string prompt, int timeoutMs, List<ChatHistoryEntry> history) => CallAiApi(prompt, system, timeoutMs, history);

        private void LaunchWesternFormatPopup() => ToggleOutline();
        private void CloseWesternPopup() => CollapseOutline();
        private void ClearSingleChat() => ClearChat();

        private void ShowLoginScreenIfNeeded()
        {
            if (!PintasLicenseManager.IsLoggedInAndActive) ShowLoginScreen();
        }

        private void LaunchLampiranFormatPopup()
        {
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;
            HandleAppendixCommand(app.ActiveDocument, app.Selection);
        }

        // ── Chats ──
        private void ClearChat()
        {
            chatHistory.Clear();
            if (chatMessagesPanel != null)
            {
                chatMessagesPanel.Children.Clear();
                chatMessagesPanel.Children.Add(CreateGreetingBubble());
            }
        }

        private void ClearMultiChat()
        {
            lastMultiAction = null;
            if (bnk != null) bnk.Text = HukumLocalizer.GetString("AppNone");
            if (rewriteStatusTextBlock != null) rewriteStatusTextBlock.Text = HukumLocalizer.GetString("TaskPaneMultiSessionNew");
        }

        private void ClearMultiChatHistory()
        {
            chatMemory.Clear();
            if (rewriteStatusTextBlock != null) rewriteStatusTextBlock.Text = HukumLocalizer.GetString("TaskPaneMultiHistoryCleared");
        }

        private void ClearAllChats()
        {
            ClearChat();
            ClearMultiChat();
            ClearMultiChatHistory();
        }

        private void ShowHistoryDialog()
        {
            var sb = new StringBuilder();
            foreach (var entry in chatHistory.Concat(chatMemory))
            {
                if (entry == null || string.IsNullOrEmpty(entry.Content)) continue;
                string who = string.Equals(entry.Role, "user", StringComparison.OrdinalIgnoreCase) ? HukumLocalizer.GetString("TaskPaneHistoryYou") : HukumLocalizer.GetString("TaskPaneHistoryAi");
                string text = entry.Content.Length > 400 ? entry.Content.Substring(0, 400) + "…" : entry.Content;
                sb.AppendLine(who + ": " + text.Trim());
                sb.AppendLine();
            }
            string body = sb.Length > 0 ? sb.ToString().TrimEnd() : HukumLocalizer.GetString("TaskPaneHistoryEmpty");
            using (var dialog = new DialogPesan(HukumLocalizer.GetString("TaskPaneHistoryTitle"), HukumLocalizer.GetString("TaskPaneHistorySubtitle"), body))
            {
                dialog.ShowDialog();
            }
        }

        // ── Paragraph tools (tools 4, 5 and 6 of the generator tab) ──
        private static readonly string[] ParagraphActionKeys = { "TaskPaneActionParaphrase", "TaskPaneActionGrammar", "TaskPaneActionConcise", "TaskPaneActionManual" };
        private static readonly string[] ParagraphActionInstructionKeys = { "TaskPaneActionParaphraseInstruction", "TaskPaneActionGrammarInstruction", "TaskPaneActionConciseInstruction" };
        private static readonly string[] ToneKeys = { "TaskPaneToneFormal", "TaskPaneToneSemiFormal", "TaskPaneToneNarrative", "TaskPaneToneConcise" };
        private System.Windows.Controls.Button[] optionButtons;

        private StackPanel BuildParagraphActionControls()
        {
            var panel = new StackPanel { Margin = new Thickness(0, 4, 0, 0) };
            var choiceGrid = new Grid { Margin = new Thickness(0, 0, 0, 6) };
            choiceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.2, GridUnitType.Star) });
            choiceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            choiceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var actionPanel = new StackPanel();
            actionPanel.Children.Add(SmallLabel(HukumLocalizer.GetString("TaskPaneActionLabel")));
            paragraphActionDropdown = new ModernDropdown();
            foreach (string key in ParagraphActionKeys) paragraphActionDropdown.Items.Add(HukumLocalizer.GetString(key));
            paragraphActionDropdown.SelectedIndex = 0;
            paragraphActionDropdown.SelectionChanged += CboAction_SelectionChanged;
            actionPanel.Children.Add(paragraphActionDropdown);
            Grid.SetColumn(actionPanel, 0);
            choiceGrid.Children.Add(actionPanel);
            var tonePanel = new StackPanel();
            tonePanel.Children.Add(SmallLabel(HukumLocalizer.GetString("TaskPaneToneLabel")));
            paragraphToneDropdown = new ModernDropdown();
            foreach (string key in ToneKeys) paragraphToneDropdown.Items.Add(HukumLocalizer.GetString(key));
            paragraphToneDropdown.SelectedIndex = 0;
            tonePanel.Children.Add(paragraphToneDropdown);
            Grid.SetColumn(tonePanel, 2);
            choiceGrid.Children.Add(tonePanel);
            panel.Children.Add(choiceGrid);

            manualInstructionPanel = new StackPanel { Visibility = Visibility.Collapsed, Margin = new Thickness(0, 0, 0, 6) };
            manualInstructionPanel.Children.Add(SmallLabel(HukumLocalizer.GetString("TaskPaneManualInstruction")));
            manualInstructionTextBox = new System.Windows.Controls.TextBox { Height = 40, TextWrapping = TextWrapping.Wrap, AcceptsReturn = true, Padding = new Thickness(6), FontSize = 10.5, BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)) };
            manualInstructionPanel.Children.Add(manualInstructionTextBox);
            var sendButton = CreateButton(HukumLocalizer.GetString("TaskPaneSendInstruction"), HukumLocalizer.GetString("TaskPaneSendInstructionTip"), "#0284C7");
            sendButton.Margin = new Thickness(0, 4, 0, 0);
            sendButton.Click += btnSendManualInstruction_Click;
            manualInstructionPanel.Children.Add(sendButton);
            panel.Children.Add(manualInstructionPanel);

            var actionGrid = new System.Windows.Controls.Primitives.UniformGrid { Columns = 2, Margin = new Thickness(0, 0, 0, 6) };
            actionGrid.Children.Add(ToolButton("TaskPaneRefreshParagraph", "TaskPaneRefreshParagraphTip", "#F1F5F9", btnRefreshPara_Click));
            actionGrid.Children.Add(ToolButton("TaskPaneRunAction", "TaskPaneRunActionTip", "#0284C7", btnRunSingleAction_Click));
            actionGrid.Children.Add(ToolButton("TaskPaneRunMultiAction", "TaskPaneRunMultiActionTip", "#4338CA", btnRunMultiAction_Click));
            actionGrid.Children.Add(ToolButton("TaskPaneAlternatives", "TaskPaneAlternativesTip", "#7C3AED", btnGenerateAlternatives_Click));
            actionGrid.Children.Add(ToolButton("TaskPaneNewMultiSession", "TaskPaneNewMultiSessionTip", "#F1F5F9", BtnNewMultiChat_Click));
            actionGrid.Children.Add(ToolButton("TaskPaneClearMultiHistory", "TaskPaneClearMultiHistoryTip", "#F1F5F9", BtnClearMultiChat_Click));
            panel.Children.Add(actionGrid);

            paragraphEmptyResultBorder = new Border { Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)), BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)), BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(6), Padding = new Thickness(8), Margin = new Thickness(0, 0, 0, 6) };
            paragraphEmptyResultBorder.Child = new TextBlock { Text = HukumLocalizer.GetString("TaskPaneEmptyResult"), FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), TextWrapping = TextWrapping.Wrap };
            panel.Children.Add(paragraphEmptyResultBorder);

            var resultPanel = new StackPanel();
            var optionGrid = new System.Windows.Controls.Primitives.UniformGrid { Columns = 3, Margin = new Thickness(0, 0, 0, 4) };
            optionButtons = new[]
            {
                ToolButton("TaskPaneApplyOption1", "TaskPaneApplyOptionTip", "#15803D", btnApplyOption1_Click),
                ToolButton("TaskPaneApplyOption2", "TaskPaneApplyOptionTip", "#15803D", btnApplyOption2_Click),
                ToolButton("TaskPaneApplyOption3", "TaskPaneApplyOptionTip", "#15803D", btnApplyOption3_Click)
            };
            foreach (var b in optionButtons) optionGrid.Children.Add(b);
            resultPanel.Children.Add(optionGrid);
            var diffGrid = new System.Windows.Controls.Primitives.UniformGrid { Columns = 2, Margin = new Thickness(0, 0, 0, 4) };
            diffToggleButton = ToolButton("TaskPaneShowDiff", "TaskPaneShowDiffTip", "#F1F5F9", (s, e) => ToggleDiffView());
            diffGrid.Children.Add(diffToggleButton);
            diffGrid.Children.Add(ToolButton("TaskPaneResetResult", "TaskPaneResetResultTip", "#F1F5F9", btnResetInput_Click));
            diffGrid.Children.Add(ToolButton("TaskPaneInsertComment", "TaskPaneInsertCommentTip", "#F1F5F9", (s, e) => HandleInsertCommentClick()));
            diffGrid.Children.Add(ToolButton("TaskPaneRedo", "TaskPaneRedoTip", "#F1F5F9", (s, e) => HandleRedoClick()));
            resultPanel.Children.Add(diffGrid);
            diffPreviewRichTextBox = new RichTextBox { Height = 150, IsReadOnly = true, Visibility = Visibility.Collapsed, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)), Margin = new Thickness(0, 0, 0, 4) };
            resultPanel.Children.Add(diffPreviewRichTextBox);
            diffSummaryTextBlock = new TextBlock { FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105)), TextWrapping = TextWrapping.Wrap };
            resultPanel.Children.Add(diffSummaryTextBlock);
            diffLegendBorder = new Border { Visibility = Visibility.Collapsed, Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)), CornerRadius = new CornerRadius(4), Padding = new Thickness(6, 3, 6, 3), Margin = new Thickness(0, 2, 0, 0) };
            resultPanel.Children.Add(diffLegendBorder);
            paragraphResultBorder = new Border { Visibility = Visibility.Collapsed, Child = resultPanel, Margin = new Thickness(0, 0, 0, 6) };
            panel.Children.Add(paragraphResultBorder);
            if (bnk != null) bnk.TextChanged += TxtInput_TextChanged;

            panel.Children.Add(SmallLabel(HukumLocalizer.GetString("TaskPaneValidatorLabel")));
            var validatorGrid = new System.Windows.Controls.Primitives.UniformGrid { Columns = 2, Margin = new Thickness(0, 0, 0, 4) };
            validatorGrid.Children.Add(ToolButton("TaskPaneSearchWbr", "TaskPaneSearchWbrTip", "#F1F5F9", btnSearchWBR_Click));
            validatorGrid.Children.Add(ToolButton("TaskPaneVerifyWbr", "TaskPaneVerifyWbrTip", "#0F766E", btnVerifyWBR_Click));
            panel.Children.Add(validatorGrid);
            _tbSessionStatus = new TextBlock { Text = HukumLocalizer.GetString("TaskPaneSessionIdle"), FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), TextWrapping = TextWrapping.Wrap };
            panel.Children.Add(_tbSessionStatus);
            setupLogInput = new System.Windows.Controls.TextBox { Height = 90, IsReadOnly = true, TextWrapping = TextWrapping.Wrap, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, FontSize = 9.5, FontFamily = new FontFamily(Strings.MONOSPACE_FONT), Margin = new Thickness(0, 4, 0, 0) };
            panel.Children.Add(setupLogInput);
            return panel;
        }

        private TextBlock SmallLabel(string text)
        {
            return new TextBlock { Text = text, FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), Margin = new Thickness(0, 0, 0, 2) };
        }

        private System.Windows.Controls.Button ToolButton(string textKey, string tipKey, string backgroundHex, RoutedEventHandler click)
        {
            var button = CreateButton(HukumLocalizer.GetString(textKey), HukumLocalizer.GetString(tipKey), backgroundHex);
            button.FontSize = 9.5;
            button.Margin = new Thickness(0, 0, 3, 3);
            button.Click += click;
            return button;
        }

        // The text the paragraph tools work on: the selection, or the paragraph under the cursor.
        private string ReadParagraphTarget(out bool isParagraph)
        {
            isParagraph = false;
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return string.Empty;
            var selection = app.Selection;
            if (selection == null) return string.Empty;
            string text = (selection.Text ?? string.Empty).Trim();
            if (text.Length < 2 && selection.Paragraphs != null && selection.Paragraphs.Count > 0)
            {
                text = (selection.Paragraphs[1].Range.Text ?? string.Empty).Trim();
                isParagraph = true;
            }
            return text;
        }

        private void RefreshParagraph()
        {
            lastSelectionText = null;
            RefreshSelectionPreview(true);
        }

        private void ProcessCurrentParagraph()
        {
            RefreshParagraph();
            RunSingleParagraphAction(false);
        }

        private void ProcessSelectedRange()
        {
            RefreshParagraph();
            RunMultiParagraphAction(false);
        }

        private string ParagraphActionInstruction(bool fromActionList, out string label)
        {
            int index = fromActionList && paragraphActionDropdown != null ? paragraphActionDropdown.SelectedIndex : 1;
            if (index == 3)
            {
                label = HukumLocalizer.GetString("TaskPaneManualInstruction");
                return manualInstructionTextBox != null ? manualInstructionTextBox.Text.Trim() : string.Empty;
            }
            if (index < 0 || index > 2) index = 0;
            label = HukumLocalizer.GetString(ParagraphActionKeys[index]);
            return HukumLocalizer.GetString(ParagraphActionInstructionKeys[index]);
        }

        private void RunSingleParagraphAction(bool fromActionList)
        {
            string label;
            string instruction = ParagraphActionInstruction(fromActionList, out label);
            if (string.IsNullOrEmpty(instruction))
            {
                System.Windows.Forms.MessageBox.Show(HukumLocalizer.GetString("TaskPaneInstructionEmpty"), HukumLocalizer.GetString("AppTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            SendInstructionPrompt(label, instruction);
        }

        private void GenerateAlternatives()
        {
            SendInstructionPrompt(HukumLocalizer.GetString("TaskPaneModeSixLabel"), HukumLocalizer.GetString("TaskPaneAlternativesInstruction"));
        }

        // Sends the selection (or the current paragraph) with the instruction; the answer holds three options [1] [2] [3].
        private async void SendInstructionPrompt(string label, string instruction)
        {
            bool isParagraph;
            string original = ReadParagraphTarget(out isParagraph);
            if (original.Length < 2)
            {
                System.Windows.Forms.MessageBox.Show(HukumLocalizer.GetString("TaskPaneNoParagraph"), HukumLocalizer.GetString("AppTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            lastSelectionText = original;
            lastSelectionIsParagraph = isParagraph;
            diffOriginalText = original;
            int tone = GetSelectedToneIndex();
            string toneText = HukumLocalizer.GetString(ToneKeys[tone >= 0 && tone < ToneKeys.Length ? tone : 0]);
            string system = HukumLocalizer.GetString("TaskPaneParagraphSystemPrompt");
            string prompt = string.Format(HukumLocalizer.GetString("TaskPaneParagraphPrompt"), instruction, toneText, original);
            if (rewriteStatusTextBlock != null) rewriteStatusTextBlock.Text = string.Format(HukumLocalizer.GetString("TaskPaneWorking"), label);
            SetParagraphBusy(true);
            try
            {
                string result = await Task.Run(() => CallAiApi(prompt, system, 90000, new List<ChatHistoryEntry>()));
                selectedOptionNumber = 1;
                if (bnk != null) bnk.Text = (result ?? string.Empty).Trim();
                if (rewriteStatusTextBlock != null) rewriteStatusTextBlock.Text = string.Format(HukumLocalizer.GetString("TaskPaneDone"), label);
                RenderDiffPreview();
            }
            catch (Exception ex)
            {
                if (rewriteStatusTextBlock != null) rewriteStatusTextBlock.Text = HukumLocalizer.GetString("TaskPaneFailed") + ex.Message;
            }
            finally
            {
                SetParagraphBusy(false);
            }
        }

        // Applies the action to every paragraph of the selection, one AI call per paragraph, in one undo step.
        private async void RunMultiParagraphAction(bool fromActionList)
        {
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;
            var selection = app.Selection;
            string label;
            string instruction = ParagraphActionInstruction(fromActionList, out label);
            if (string.IsNullOrEmpty(instruction))
            {
                System.Windows.Forms.MessageBox.Show(HukumLocalizer.GetString("TaskPaneInstructionEmpty"), HukumLocalizer.GetString("AppTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            var targets = new List<Word.Range>();
            if (selection != null && selection.Paragraphs != null)
            {
                foreach (Word.Paragraph p in selection.Paragraphs)
                {
                    string t = (p.Range.Text ?? string.Empty).Trim();
                    if (t.Length >= 35 && !IsChapterHeading(p, t) && !IsSubChapterHeading(p, t)) targets.Add(p.Range);
                }
            }
            if (targets.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(HukumLocalizer.GetString("TaskPaneNoRange"), HukumLocalizer.GetString("AppTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            int tone = GetSelectedToneIndex();
            string toneText = HukumLocalizer.GetString(ToneKeys[tone >= 0 && tone < ToneKeys.Length ? tone : 0]);
            string system = HukumLocalizer.GetString("TaskPaneMultiSystemPrompt");
            lastMultiAction = label;
            var results = new string[targets.Count];
            SetParagraphBusy(true);
            try
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    if (rewriteStatusTextBlock != null) rewriteStatusTextBlock.Text = string.Format(HukumLocalizer.GetString("TaskPaneMultiProgress"), label, i + 1, targets.Count);
                    string original = targets[i].Text.TrimEnd('\r', '\n', '\a', '\v');
                    string prompt = string.Format(HukumLocalizer.GetString("TaskPaneMultiPrompt"), instruction, toneText, original.Trim());
                    var memory = chatMemory.ToList();
                    results[i] = (await Task.Run(() => CallAiApi(prompt, system, 90000, memory)) ?? string.Empty).Trim();
                    chatMemory.Add(new ChatHistoryEntry { Role = "user", Content = label + ": " + original.Trim() });
                    chatMemory.Add(new ChatHistoryEntry { Role = "assistant", Content = results[i] });
                    while (chatMemory.Count > 12) chatMemory.RemoveAt(0);
                }
                int changed = 0;
                RunWithUndo(label, () =>
                {
                    for (int i = targets.Count - 1; i >= 0; i--)
                    {
                        string rewritten = results[i];
                        if (string.IsNullOrEmpty(rewritten)) continue;
                        var range = targets[i];
                        var body = range.Document.Range(range.Start, range.End - 1);
                        if (body.Text == rewritten) continue;
                        body.Text = rewritten;
                        changed++;
                    }
                });
                if (rewriteStatusTextBlock != null) rewriteStatusTextBlock.Text = string.Format(HukumLocalizer.GetString("TaskPaneMultiDone"), label, changed, targets.Count);
            }
            catch (Exception ex)
            {
                if (rewriteStatusTextBlock != null) rewriteStatusTextBlock.Text = HukumLocalizer.GetString("TaskPaneFailed") + ex.Message;
            }
            finally
            {
                SetParagraphBusy(false);
            }
        }

        private void SetParagraphBusy(bool busy)
        {
            if (rewriteProgressBar != null)
            {
                rewriteProgressBar.Visibility = busy ? Visibility.Visible : Visibility.Collapsed;
                rewriteProgressBar.IsIndeterminate = busy;
            }
            if (rewriteButton != null) rewriteButton.IsEnabled = !busy;
        }

        private void UpdateInputState()
        {
            string option1, option2, option3;
            ExtractThreeOptions(bnk.Text, out option1, out option2, out option3);
            if (optionButtons != null)
            {
                optionButtons[0].IsEnabled = !string.IsNullOrEmpty(option1);
                optionButtons[1].IsEnabled = !string.IsNullOrEmpty(option2) && option2 != option1;
                optionButtons[2].IsEnabled = !string.IsNullOrEmpty(option3) && option3 != option1;
            }
            if (isDiffViewShown) RenderDiffPreview();
        }

        private void UpdateDiffLegend(List<DiffItem> diff)
        {
            if (diffLegendBorder == null) return;
            int deleted = diff.Count(d => d.Op == DiffOp.Delete);
            int inserted = diff.Count(d => d.Op == DiffOp.Insert);
            diffLegendBorder.Visibility = deleted + inserted > 0 ? Visibility.Visible : Visibility.Collapsed;
            var legend = new TextBlock { FontSize = 9.5, TextWrapping = TextWrapping.Wrap };
            legend.Inlines.Add(new System.Windows.Documents.Run(string.Format(HukumLocalizer.GetString("TaskPaneDiffDeleted"), deleted)) { Foreground = new SolidColorBrush(Color.FromRgb(220, 38, 38)), TextDecorations = TextDecorations.Strikethrough });
            legend.Inlines.Add(new System.Windows.Documents.Run("   "));
            legend.Inlines.Add(new System.Windows.Documents.Run(string.Format(HukumLocalizer.GetString("TaskPaneDiffInserted"), inserted)) { Foreground = new SolidColorBrush(Color.FromRgb(21, 128, 61)), FontWeight = FontWeights.Bold });
            diffLegendBorder.Child = legend;
        }

        // ── Validator (WBR): local typo and informal-word check of the selection, result in the paragraph tool ──
        private string _verLastInput;
        private string _verOriginalText;
        private readonly Dictionary<string, string> _verFoundFreq = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private TextBlock _tbSessionStatus;
        private System.Windows.Controls.TextBox setupLogInput;
        private System.Windows.Controls.TextBox setupTargetInput { get { return bnk; } set { bnk = value; } }
        private static Dictionary<string, string[]> _thesaurus;

        private static readonly Dictionary<string, string> _typoDictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "analisa", "analisis" }, { "praktek", "praktik" }, { "resiko", "risiko" }, { "sistim", "sistem" },
            { "aktifitas", "aktivitas" }, { "efektifitas", "efektivitas" }, { "kwalitas", "kualitas" }, { "kwantitas", "kuantitas" },
            { "obyek", "objek" }, { "subyek", "subjek" }, { "obyektif", "objektif" }, { "nasehat", "nasihat" },
            { "ijin", "izin" }, { "jadual", "jadwal" }, { "merubah", "mengubah" }, { "mensukseskan", "menyukseskan" },
            { "silahkan", "silakan" }, { "tehnik", "teknik" }, { "standarisasi", "standardisasi" }, { "frekwensi", "frekuensi" },
            { "hipotesa", "hipotesis" }, { "apotik", "apotek" }, { "kadaluarsa", "kedaluwarsa" }, { "sekedar", "sekadar" },
            { "antri", "antre" }, { "diagnosa", "diagnosis" }, { "azas", "asas" }, { "himbauan", "imbauan" },
            { "karir", "karier" }, { "konkrit", "konkret" }, { "trampil", "terampil" }, { "ekstrim", "ekstrem" },
            { "propinsi", "provinsi" }, { "metoda", "metode" }, { "prosentase", "persentase" }, { "jaman", "zaman" },
            { "kreatifitas", "kreativitas" }, { "produktifitas", "produktivitas" }, { "tehnologi", "teknologi" }, { "dimana", "di mana" }
        };

        private void SetVerificationStatus(bool verified)
        {
            if (!verified)
            {
                bool isParagraph;
                _verLastInput = ReadParagraphTarget(out isParagraph);
                lastSelectionText = _verLastInput;
                lastSelectionIsParagraph = isParagraph;
                _verOriginalText = null;
                _verFoundFreq.Clear();
            }
            if (_tbSessionStatus == null) return;
            if (string.IsNullOrEmpty(_verLastInput))
                _tbSessionStatus.Text = HukumLocalizer.GetString("TaskPaneSessionIdle");
            else if (verified)
                _tbSessionStatus.Text = string.Format(HukumLocalizer.GetString("TaskPaneSessionVerified"), _verFoundFreq.Count);
            else
                _tbSessionStatus.Text = string.Format(HukumLocalizer.GetString("TaskPaneSessionCaptured"), _verLastInput.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length);
        }

        // Captures the selection and lists which dictionary words occur in it.
        private void SearchWBR()
        {
            SetVerificationStatus(false);
            if (string.IsNullOrEmpty(_verLastInput)) return;
            var log = new StringBuilder();
            foreach (var pair in _typoDictionary)
            {
                int count = Regex.Matches(_verLastInput, @"\b" + Regex.Escape(pair.Key) + @"\b", RegexOptions.IgnoreCase).Count;
                if (count > 0) log.AppendLine(string.Format(HukumLocalizer.GetString("TaskPaneWbrTypoLine"), pair.Key, pair.Value, count));
            }
            foreach (var pair in AcademicThesaurus)
            {
                int count = Regex.Matches(_verLastInput, @"\b" + Regex.Escape(pair.Key) + @"\b", RegexOptions.IgnoreCase).Count;
                if (count > 0) log.AppendLine(string.Format(HukumLocalizer.GetString("TaskPaneWbrSynonymLine"), pair.Key, string.Join(", ", pair.Value), count));
            }
            if (termNoteCache == null) termNoteCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in BuildGlossary())
            {
                int count = Regex.Matches(_verLastInput, @"\b" + Regex.Escape(pair.Key) + @"\b", RegexOptions.IgnoreCase).Count;
                if (count == 0) continue;
                string note = DescribeTerm(pair.Key, pair.Value);
                termNoteCache[pair.Key.ToLowerInvariant()] = note;
                log.AppendLine(string.Format(HukumLocalizer.GetString("TaskPaneWbrGlossaryLine"), pair.Key, pair.Value, count, note));
            }
            if (log.Length == 0) log.AppendLine(HukumLocalizer.GetString("TaskPaneWbrNothingFound"));
            log.AppendLine();
            log.AppendLine(HukumLocalizer.GetString("TaskPaneWbrLocalVariants"));
            log.Append(BuildVerificationPayload(_verLastInput.Trim(), DetectLanguageMode(_verLastInput) == "EN"));
            if (setupLogInput != null) setupLogInput.Text = log.ToString();
        }

        private void VerifyWBR()
        {
            _verLastInput = null;
            DoVerificationPayload();
            if (!string.IsNullOrEmpty(_verOriginalText))
            {
                diffOriginalText = _verOriginalText;
                selectedOptionNumber = 1;
                RenderDiffPreview();
            }
        }

        // ── Phrase tools of the chapter agent: the phrase is the instruction box agentInstructionTextBox ──
        private void UpdateWesternPopupState(string phrase)
        {
            bool hasPhrase = !string.IsNullOrEmpty(phrase);
            foreach (var button in new[] { westCheckButton, westApplyButton, westSimilarButton })
            {
                if (button != null) button.IsEnabled = hasPhrase;
            }
            if (westEnhanceButton != null) westEnhanceButton.IsEnabled = true;
        }

        private void CheckWesternPhraseInParagraph(bool report)
        {
            string phrase = agentInstructionTextBox != null ? agentInstructionTextBox.Text.Trim() : string.Empty;
            var app = TaskPaneAddin.WordApp;
            if (string.IsNullOrEmpty(phrase) || app == null || app.Documents.Count == 0) return;
            var selection = app.Selection;
            if (selection == null || selection.Paragraphs == null || selection.Paragraphs.Count == 0) return;
            var paragraphRange = selection.Paragraphs[1].Range;
            string text = paragraphRange.Text ?? string.Empty;
            var matches = Regex.Matches(text, @"\b" + Regex.Escape(phrase) + @"\b", RegexOptions.IgnoreCase);
            if (matches.Count > 0)
            {
                int start = paragraphRange.Start + matches[0].Index;
                paragraphRange.Document.Range(start, start + matches[0].Length).Select();
            }
            if (report && agentStatusTextBlock != null)
                agentStatusTextBlock.Text = matches.Count > 0 ? string.Format(HukumLocalizer.GetString("TaskPanePhraseFound"), phrase, matches.Count) : string.Format(HukumLocalizer.GetString("TaskPanePhraseMissing"), phrase);
        }

        private void ApplyWesternPhrase()
        {
            string phrase = agentInstructionTextBox != null ? agentInstructionTextBox.Text.Trim() : string.Empty;
            var app = TaskPaneAddin.WordApp;
            if (string.IsNullOrEmpty(phrase) || app == null || app.Documents.Count == 0) return;
            var selection = app.Selection;
            if (selection == null) return;
            RunWithUndo(HukumLocalizer.GetString("TaskPanePhraseApplyUndo"), () =>
            {
                if (selection.Type == Word.WdSelectionType.wdSelectionIP) selection.TypeText(phrase);
                else selection.Range.Text = phrase;
            });
            if (agentStatusTextBlock != null) agentStatusTextBlock.Text = string.Format(HukumLocalizer.GetString("TaskPanePhraseApplied"), phrase);
        }

        // Synonyms of the phrase (or the selected word): the sense whose clues occur around it in the paragraph, else the thesaurus.
        private void FindSimilarWordsForWestern()
        {
            string word = agentInstructionTextBox != null ? agentInstructionTextBox.Text.Trim() : string.Empty;
            var app = TaskPaneAddin.WordApp;
            string context = string.Empty;
            if (app != null && app.Documents.Count > 0 && app.Selection != null)
            {
                string selected = (app.Selection.Text ?? string.Empty).Trim();
                if (string.IsNullOrEmpty(word)) word = selected;
                if (app.Selection.Paragraphs != null && app.Selection.Paragraphs.Count > 0) context = app.Selection.Paragraphs[1].Range.Text ?? string.Empty;
            }
            if (string.IsNullOrEmpty(word)) return;
            string[] synonyms = SimilarWords(word, context);
            if (agentStatusTextBlock != null)
                agentStatusTextBlock.Text = synonyms.Length > 0 ? string.Format(HukumLocalizer.GetString("TaskPaneSimilarWords"), word, string.Join(", ", synonyms)) : string.Format(HukumLocalizer.GetString("TaskPaneNoSimilarWords"), word);
        }

        private static string[] SimilarWords(string word, string context)
        {
            if (!polywordsLoaded)
            {
                polywordsCache = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                foreach (var poly in PolysemyCatalog)
                    polywordsCache[poly.Word] = poly.Senses.SelectMany(s => s.Synonyms).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
                polywordsLoaded = true;
            }
            var polyWord = PolysemyCatalog.FirstOrDefault(p => string.Equals(p.Word, word, StringComparison.OrdinalIgnoreCase));
            if (polyWord != null)
            {
                string lower = (context ?? string.Empty).ToLowerInvariant();
                var best = polyWord.Senses.OrderByDescending(s => s.Clues.Count(c => lower.Contains(c.ToLowerInvariant()))).First();
                if (best.Clues.Any(c => lower.Contains(c.ToLowerInvariant()))) return best.Synonyms.Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
                return polywordsCache[polyWord.Word];
            }
            string[] thesaurus;
            return AcademicThesaurus.TryGetValue(word, out thesaurus) ? thesaurus : new string[0];
        }

        // Rewrites the selected passage with AI in the agent's style (the phrase box is the user's instruction).
        private async void EnhanceSelectedWesternPhrase()
        {
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0 || app.Selection == null) return;
            var selection = app.Selection;
            string selected = (selection.Text ?? string.Empty).Trim();
            if (selected.Length < 2)
            {
                System.Windows.Forms.MessageBox.Show(HukumLocalizer.GetString("TaskPaneSelectPhrase"), HukumLocalizer.GetString("AppTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            string instruction = agentInstructionTextBox != null ? agentInstructionTextBox.Text.Trim() : string.Empty;
            string prompt = string.Format(HukumLocalizer.GetString("TaskPaneEnhancePrompt"), string.IsNullOrEmpty(instruction) ? HukumLocalizer.GetString("TaskPaneActionParaphraseInstruction") : instruction, selected);
            if (agentStatusTextBlock != null) agentStatusTextBlock.Text = HukumLocalizer.GetString("TaskPaneEnhanceWorking");
            var range = selection.Range;
            try
            {
                string result = (await Task.Run(() => CallAiApi(prompt, HukumLocalizer.GetString("TaskPaneEnhanceSystemPrompt"), 60000, new List<ChatHistoryEntry>())) ?? string.Empty).Trim();
                if (string.IsNullOrEmpty(result)) { if (agentStatusTextBlock != null) agentStatusTextBlock.Text = HukumLocalizer.GetString("TaskPaneEnhanceEmpty"); return; }
                RunWithUndo(HukumLocalizer.GetString("TaskPaneEnhanceUndo"), () => { range.Text = result; });
                if (agentStatusTextBlock != null) agentStatusTextBlock.Text = HukumLocalizer.GetString("TaskPaneEnhanceDone");
            }
            catch (Exception ex)
            {
                if (agentStatusTextBlock != null) agentStatusTextBlock.Text = HukumLocalizer.GetString("TaskPaneFailed") + ex.Message;
            }
        }

        // ── Revision notes: the lecturer's notes (one per line) become a revision matrix table at the end of the document ──
        private void CompileRevisionMatrix(string notes)
        {
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;
            var doc = app.ActiveDocument;
            var lines = notes.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim().TrimStart('-', '•', '*').Trim()).Where(l => l.Length > 0).ToList();
            if (lines.Count == 0) return;
            RunWithUndo(HukumLocalizer.GetString("TaskPaneMatrixUndo"), () =>
            {
                var end = doc.Range(doc.Content.End - 1, doc.Content.End - 1);
                end.InsertParagraphAfter();
                var heading = doc.Range(doc.Content.End - 1, doc.Content.End - 1);
                heading.Text = HukumLocalizer.GetString("TaskPaneMatrixHeading");
                heading.Font.Bold = 1;
                heading.InsertParagraphAfter();
                var at = doc.Range(doc.Content.End - 1, doc.Content.End - 1);
                object defaultBehavior = System.Reflection.Missing.Value, autoFit = System.Reflection.Missing.Value;
                var table = doc.Tables.Add(at, lines.Count + 1, 4, ref defaultBehavior, ref autoFit);
                table.Borders.Enable = 1;
                string[] headers = { HukumLocalizer.GetString("TaskPaneMatrixNo"), HukumLocalizer.GetString("TaskPaneMatrixNote"), HukumLocalizer.GetString("TaskPaneMatrixLocation"), HukumLocalizer.GetString("TaskPaneMatrixFollowUp") };
                for (int c = 0; c < 4; c++)
                {
                    table.Cell(1, c + 1).Range.Text = headers[c];
                    table.Cell(1, c + 1).Range.Font.Bold = 1;
                }
                for (int i = 0; i < lines.Count; i++)
                {
                    table.Cell(i + 2, 1).Range.Text = (i + 1).ToString();
                    table.Cell(i + 2, 2).Range.Text = lines[i];
                    table.Cell(i + 2, 3).Range.Text = LocateNote(doc, lines[i]);
                    table.Cell(i + 2, 4).Range.Text = HukumLocalizer.GetString("TaskPaneMatrixPending");
                }
            });
            System.Windows.Forms.MessageBox.Show(string.Format(HukumLocalizer.GetString("TaskPaneMatrixDone"), lines.Count), HukumLocalizer.GetString("AppTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        // The heading under which a quoted passage of the note ("...") stands in the document.
        private string LocateNote(Word.Document doc, string note)
        {
            var quote = Regex.Match(note, "[\"“]([^\"”]{4,})[\"”]");
            if (!quote.Success) return "-";
            string text = doc.Content.Text ?? string.Empty;
            int at = text.IndexOf(quote.Groups[1].Value, StringComparison.OrdinalIgnoreCase);
            if (at < 0) return "-";
            string heading = "-";
            foreach (Word.Paragraph p in doc.Paragraphs)
            {
                if (p.Range.Start > at) break;
                string t = (p.Range.Text ?? string.Empty).Trim();
                if (IsChapterHeading(p, t) || IsSubChapterHeading(p, t)) heading = CleanTitle(t);
            }
            return heading;
        }

        // Counts the document's comments (done / open / per reviewer) and appends the summary at the end of the document.
        private void ExportRevisionSummary()
        {
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;
            var doc = app.ActiveDocument;
            int total = 0, done = 0;
            var perAuthor = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int i = 1; i <= doc.Comments.Count; i++)
            {
                Word.Comment comment = doc.Comments[i];
                try { if (comment.Ancestor != null) continue; } catch { }
                total++;
                if (comment.Done) done++;
                string author = string.IsNullOrEmpty(comment.Author) ? "-" : comment.Author;
                perAuthor[author] = perAuthor.TryGetValue(author, out int n) ? n + 1 : 1;
            }
            if (total == 0)
            {
                System.Windows.Forms.MessageBox.Show(HukumLocalizer.GetString("TaskPaneSummaryEmpty"), HukumLocalizer.GetString("AppTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            var sb = new StringBuilder();
            sb.Append(HukumLocalizer.GetString("TaskPaneSummaryHeading")).Append('\r');
            sb.Append(string.Format(HukumLocalizer.GetString("TaskPaneSummaryCounts"), total, done, total - done, (int)Math.Round(done * 100.0 / total))).Append('\r');
            foreach (var pair in perAuthor.OrderByDescending(p => p.Value))
                sb.Append(string.Format(HukumLocalizer.GetString("TaskPaneSummaryAuthor"), pair.Key, pair.Value)).Append('\r');
            RunWithUndo(HukumLocalizer.GetString("TaskPaneSummaryUndo"), () =>
            {
                var end = doc.Range(doc.Content.End - 1, doc.Content.End - 1);
                end.InsertParagraphAfter();
                var at = doc.Range(doc.Content.End - 1, doc.Content.End - 1);
                at.Text = sb.ToString().TrimEnd('\r');
            });
            System.Windows.Forms.MessageBox.Show(string.Format(HukumLocalizer.GetString("TaskPaneSummaryDone"), total, done), HukumLocalizer.GetString("AppTitle"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }
    }
}
