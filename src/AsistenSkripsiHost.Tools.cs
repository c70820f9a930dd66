using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        // BuildToolsTab names its controls; the other parts read the same controls under the names they give them.
        private System.Windows.Controls.TextBox manualBibliographyTextBox { get { return blp; } set { blp = value; } }
        private System.Windows.Controls.TextBox publisherTextBox { get { return blt; } set { blt = value; } }
        private ModernDropdown citationInTextDropdown { get { return blv; } set { blv = value; } }
        private ModernDropdown pageFormatDropdown { get { return blx; } set { blx = value; } }
        private ProgressBar citationProgressBar { get { return blz; } set { blz = value; } }
        private TextBlock citationStatusTextBlock { get { return bma; } set { bma = value; } }
        private System.Windows.Controls.TextBox mainTextBox { get { return bnc; } set { bnc = value; } }
        private System.Windows.Controls.TextBox rewriteResultTextBox { get { return bnk; } set { bnk = value; } }

        private void OnModeSelectionChanged(object sender, EventArgs e) => DocModeChanged(sender, e);
        private UIElement BuildGeneralSection() => CreateChatTabUI();
        private void OnSearchGoogleMouseDown(object sender, MouseButtonEventArgs e) => PrefillDeskripsi();
        private void OnChooseBibliographyFileMouseDown(object sender, MouseButtonEventArgs e) => btnToggleDetail_MouseDown(sender, e);
        private void OnSearchBibliographyClick(object sender, RoutedEventArgs e) => GenerateSection(false);
        private void OnSaveBibliographyClick(object sender, RoutedEventArgs e) => GenerateSection(true);
        private void OnApplyBibliographySampleClick(object sender, RoutedEventArgs e) => GenerateChapters(true);
        private void OnFormatCitationsClick(object sender, RoutedEventArgs e) => GenerateChapters(false);
        private void OnFormatConvertClick(object sender, RoutedEventArgs e) => GenerateOutline();
        private void OnFormatResetClick(object sender, RoutedEventArgs e) => btnClearQuestion_Click(sender, e);
        private void OnMainTextGotFocus(object sender, RoutedEventArgs e) => txtQuestion_GotFocus(sender, e);
        private void OnMainTextLostFocus(object sender, RoutedEventArgs e) => txtQuestion_LostFocus(sender, e);
        private void OnRewriteClick(object sender, RoutedEventArgs e) => btnRunContextual_Click(sender, e);
        private void OnApplyRewriteClick(object sender, RoutedEventArgs e) => btnApply_Click(sender, e);
        private void OnCopyRewriteClick(object sender, RoutedEventArgs e) => BtnCopyWBR_Click(sender, e);

        private void OnCopyMainTextClick(object sender, RoutedEventArgs e)
        {
            if (mainTextBox == null || string.IsNullOrEmpty(mainTextBox.Text)) return;
            System.Windows.Clipboard.SetText(mainTextBox.Text);
            if (formatStatusTextBlock != null) formatStatusTextBlock.Text = Strings.SIDEBAR_STATUS_MAIN_TEXT_COPIED;
        }

        // The prompt the outline tool writes into the main text box: 0 a title prompt, 1 a prompt per chapter, 2 the bibliography prompt.
        private void ProcessFullCitation(ModernDropdown promptKind)
        {
            int kind = promptKind != null ? promptKind.SelectedIndex : 0;
            if (kind <= 0)
            {
                GenerateJudulPrompt();
                return;
            }
            string topic = formatInputTextBox != null ? formatInputTextBox.Text.Trim() : string.Empty;
            if (string.IsNullOrEmpty(topic))
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.aON(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            string genre = formatToDropdown != null && formatToDropdown.SelectedItem != null ? formatToDropdown.SelectedItem.ToString() : azm.ben.gs();
            mainTextBox.Text = GetTemplatePrompt(kind == 1 ? azm.ben.gj() : azm.ben.gJ(), genre, topic);
            formatStatusTextBlock.Text = kind == 1 ? Strings.SIDEBAR_STATUS_CHAPTER_PROMPT_READY : Strings.SIDEBAR_STATUS_BIB_PROMPT_READY;
        }

        // Tool 2 of the generator tab: the main text box (bnc) is the question or prompt the AI answers into outlineAnswerTextBox.
        private StackPanel BuildOutlineAnswerControls()
        {
            var panel = new StackPanel { Margin = new Thickness(0, 6, 0, 0) };
            var askButton = CreateButton(Strings.SIDEBAR_BTN_ASK_AI, Strings.SIDEBAR_TIP_ASK_AI, "#4338CA");
            askButton.Height = 32;
            askButton.Click += btnAskQuestion_Click;
            panel.Children.Add(askButton);
            panel.Children.Add(new TextBlock { Text = Strings.SIDEBAR_LABEL_ANSWER, FontSize = 10, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(Color.FromRgb(37, 99, 235)), Margin = new Thickness(0, 6, 0, 2) });
            outlineAnswerTextBox = new System.Windows.Controls.TextBox { Height = 150, TextWrapping = TextWrapping.Wrap, AcceptsReturn = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Padding = new Thickness(8), FontSize = 11, BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)), Background = Brushes.White, Margin = new Thickness(0, 0, 0, 4) };
            panel.Children.Add(outlineAnswerTextBox);
            var answerGrid = new System.Windows.Controls.Primitives.UniformGrid { Columns = 2 };
            var copyButton = CreateButton(Strings.SIDEBAR_BTN_COPY_ANSWER, Strings.SIDEBAR_TIP_COPY_ANSWER, Strings.BTN_RESET_BG);
            copyButton.Margin = new Thickness(0, 0, 3, 0);
            copyButton.Click += btnCopyAnswer_Click;
            answerGrid.Children.Add(copyButton);
            var insertButton = CreateButton(Strings.SIDEBAR_BTN_INSERT_ANSWER, Strings.SIDEBAR_TIP_INSERT_ANSWER, Strings.PRIMARY_BLUE);
            insertButton.Margin = new Thickness(3, 0, 0, 0);
            insertButton.Click += btnInsertAnswer_Click;
            answerGrid.Children.Add(insertButton);
            panel.Children.Add(answerGrid);
            outlineAnswerStatusTextBlock = new TextBlock { FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), Margin = new Thickness(0, 3, 0, 0) };
            panel.Children.Add(outlineAnswerStatusTextBlock);
            return panel;
        }

        private System.Windows.Controls.Button CreateButton(string text, string tooltip, string backgroundHex)
        {
            Color background = (Color)ColorConverter.ConvertFromString(backgroundHex);
            var button = new System.Windows.Controls.Button
            {
                Content = text,
                ToolTip = tooltip,
                FontSize = 10.5,
                Padding = new Thickness(8, 4, 8, 4),
                Background = new SolidColorBrush(background),
                BorderBrush = new SolidColorBrush(background),
                BorderThickness = new Thickness(1),
                Cursor = Cursors.Hand
            };
            bool light = background.R * 0.299 + background.G * 0.587 + background.B * 0.114 > 186;
            button.Foreground = light ? new SolidColorBrush(Color.FromRgb(30, 41, 59)) : Brushes.White;
            if (!light) button.FontWeight = FontWeights.SemiBold;
            return button;
        }

        // A rounded status chip; the tone picks its colours (0 neutral, 1 blue, 2 amber, 3 green, other values violet).
        private Border CreateStatusBadge(string text, int tone)
        {
            Color fore, back;
            switch (tone)
            {
                case 0: fore = Color.FromRgb(71, 85, 105); back = Color.FromRgb(241, 245, 249); break;
                case 1: fore = Color.FromRgb(3, 105, 161); back = Color.FromRgb(224, 242, 254); break;
                case 2: fore = Color.FromRgb(180, 83, 9); back = Color.FromRgb(254, 243, 199); break;
                case 3: fore = Color.FromRgb(21, 128, 61); back = Color.FromRgb(220, 252, 231); break;
                default: fore = Color.FromRgb(109, 40, 217); back = Color.FromRgb(237, 233, 254); break;
            }
            return new Border
            {
                Background = new SolidColorBrush(back),
                BorderBrush = new SolidColorBrush(Color.FromArgb(90, fore.R, fore.G, fore.B)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(10),
                Padding = new Thickness(7, 2, 7, 2),
                Margin = new Thickness(0, 0, 4, 4),
                Child = new TextBlock { Text = text, FontSize = 9.5, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(fore) }
            };
        }

        // Tool 3 of the generator tab: the chapter agent. The outline picker (outlinePickerBorder/outlineDropdownBorder/outlineListPanel) chooses the chapter, the
        // checklist (agentChecklistItem1CheckBox..agentChecklistItem3CheckBox) follows the chosen chapter, and the buttons review or rewrite it in the chosen style.
        private UIElement BuildQuadraticTextPanel()
        {
            var panel = new StackPanel();
            panel.PreviewMouseDown += Border_MouseDown;
            panel.Children.Add(new TextBlock { Text = BahasaManager.S.Agen_PanelTitle, FontWeight = FontWeights.Bold, FontSize = 12, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)), Margin = new Thickness(0, 0, 0, 2) });
            panel.Children.Add(new TextBlock { Text = BahasaManager.S.Agen_PanelHint, FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) });

            outlinePickerBorder = new Border
            {
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(8, 6, 8, 6),
                Cursor = Cursors.Hand
            };
            var pickerGrid = new Grid();
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            outlinePickerTitleTextBlock = new TextBlock { Text = BahasaManager.S.Agen_RootTitle, FontSize = 10.5, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)), TextTrimming = TextTrimming.CharacterEllipsis };
            Grid.SetColumn(outlinePickerTitleTextBlock, 0);
            pickerGrid.Children.Add(outlinePickerTitleTextBlock);
            outlineToggleTextBlock = new TextBlock { Text = BahasaManager.S.Agen_OutlineHidden, FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(2, 132, 199)), Margin = new Thickness(6, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            Grid.SetColumn(outlineToggleTextBlock, 1);
            pickerGrid.Children.Add(outlineToggleTextBlock);
            outlinePickerBorder.Child = pickerGrid;
            outlinePickerBorder.MouseEnter += BtnFormatAndSuggestWestern_MouseEnter;
            outlinePickerBorder.MouseLeave += BtnFormatAndSuggestWestern_MouseLeave;
            outlinePickerBorder.MouseDown += BtnFormatAndSuggestWestern_MouseDown;
            panel.Children.Add(outlinePickerBorder);

            outlineListPanel = new StackPanel();
            outlineDropdownBorder = new Border
            {
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(2, 132, 199)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(0, 0, 6, 6),
                MaxHeight = 260,
                Visibility = Visibility.Collapsed,
                Child = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = outlineListPanel }
            };
            panel.Children.Add(outlineDropdownBorder);
            var appendixLink = new TextBlock { Text = BahasaManager.S.Agen_LinkLampiran, ToolTip = BahasaManager.S.Agen_TipLampiran, FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(2, 132, 199)), Cursor = Cursors.Hand, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 3, 0, 0) };
            appendixLink.MouseDown += BtnFormatAndSuggestLampiran_MouseDown;
            panel.Children.Add(appendixLink);
            if (entries == null) entries = new System.Collections.Generic.List<EntryInfo>();

            agentFocusTextBlock = new TextBlock { Text = BahasaManager.S.Agen_LabelSelSection + BahasaManager.S.Agen_LabelSelFullDoc, FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(3, 105, 161)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 4) };
            panel.Children.Add(agentFocusTextBlock);
            agentChecklistItem1CheckBox = CreateChk(BahasaManager.S.Agen_Aksi1_Default);
            agentChecklistItem2CheckBox = CreateChk(BahasaManager.S.Agen_Aksi2_Default);
            agentChecklistItem3CheckBox = CreateChk(BahasaManager.S.Agen_Aksi3_Default);
            panel.Children.Add(agentChecklistItem1CheckBox);
            panel.Children.Add(agentChecklistItem2CheckBox);
            panel.Children.Add(agentChecklistItem3CheckBox);
            var checklistGrid = new System.Windows.Controls.Primitives.UniformGrid { Columns = 2, Margin = new Thickness(0, 4, 0, 2) };
            var checkAllButton = CreateButton(BahasaManager.S.Agen_BtnCheckAll, BahasaManager.S.Agen_TipCheckAll, "#F1F5F9");
            checkAllButton.Click += btnCheckAll_Click;
            var uncheckAllButton = CreateButton(BahasaManager.S.Agen_BtnUncheckAll, BahasaManager.S.Agen_TipUncheckAll, "#F1F5F9");
            uncheckAllButton.Click += btnUncheckAll_Click;
            var loadChecklistButton = CreateButton(BahasaManager.S.Agen_BtnLoadChecklist, BahasaManager.S.Agen_TipLoadChecklist, "#F1F5F9");
            loadChecklistButton.Click += btnLoadChecklist_Click;
            var refreshChecklistButton = CreateButton(BahasaManager.S.Agen_BtnRefreshChecklist, BahasaManager.S.Agen_TipRefreshChecklist, "#F1F5F9");
            refreshChecklistButton.Click += btnRefreshChecklist_Click;
            var runAllChecklistButton = CreateButton(BahasaManager.S.Agen_BtnRunAllChecklist, BahasaManager.S.Agen_TipRunAllChecklist, "#F1F5F9");
            runAllChecklistButton.Click += btnRunAllChecklist_Click;
            var clearChecklistButton = CreateButton(BahasaManager.S.Agen_BtnClearChecklist, BahasaManager.S.Agen_TipClearChecklist, "#F1F5F9");
            clearChecklistButton.Click += btnClearChecklist_Click;
            foreach (var b in new[] { checkAllButton, uncheckAllButton, loadChecklistButton, refreshChecklistButton, runAllChecklistButton, clearChecklistButton })
            {
                b.Margin = new Thickness(0, 0, 3, 3);
                b.FontSize = 9.5;
                checklistGrid.Children.Add(b);
            }
            panel.Children.Add(checklistGrid);

            panel.Children.Add(new TextBlock { Text = BahasaManager.S.Agen_StyleLabel, FontSize = 10, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(Color.FromRgb(51, 65, 85)), Margin = new Thickness(0, 6, 0, 2) });
            var styleDropdown = new ModernDropdown();
            styleDropdown.Items.Add(BahasaManager.S.Agen_StyleFree);
            styleDropdown.Items.Add(BahasaManager.S.Agen_StyleJournal);
            styleDropdown.Items.Add(BahasaManager.S.Agen_StyleImitate);
            styleDropdown.SelectedIndex = 0;
            agentRewriteStyle = string.Empty;
            styleDropdown.SelectionChanged += (s, e) =>
            {
                agentRewriteStyle = styleDropdown.SelectedIndex == 1 ? azm.ben.jN() : styleDropdown.SelectedIndex == 2 ? azm.ben.jp() : string.Empty;
            };
            panel.Children.Add(styleDropdown);

            panel.Children.Add(new TextBlock { Text = BahasaManager.S.Agen_InstructionLabel, FontSize = 10, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(Color.FromRgb(51, 65, 85)), Margin = new Thickness(0, 6, 0, 2) });
            agentInstructionTextBox = new System.Windows.Controls.TextBox { Height = 40, TextWrapping = TextWrapping.Wrap, AcceptsReturn = true, Padding = new Thickness(6), FontSize = 10.5, BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)) };
            agentInstructionTextBox.TextChanged += TxtWestInput_TextChanged;
            panel.Children.Add(agentInstructionTextBox);

            var phraseGrid = new System.Windows.Controls.Primitives.UniformGrid { Columns = 4, Margin = new Thickness(0, 4, 0, 6) };
            westCheckButton = CreateButton(BahasaManager.S.Agen_BtnPhraseCheck, BahasaManager.S.Agen_TipPhraseCheck, "#F1F5F9");
            westCheckButton.Click += BtnWestCheck_Click;
            westApplyButton = CreateButton(BahasaManager.S.Agen_BtnPhraseApply, BahasaManager.S.Agen_TipPhraseApply, "#F1F5F9");
            westApplyButton.Click += BtnWestApply_Click;
            westSimilarButton = CreateButton(BahasaManager.S.Agen_BtnPhraseSimilar, BahasaManager.S.Agen_TipPhraseSimilar, "#F1F5F9");
            westSimilarButton.Click += BtnWestFindSimilar_Click;
            westEnhanceButton = CreateButton(BahasaManager.S.Agen_BtnPhraseEnhance, BahasaManager.S.Agen_TipPhraseEnhance, "#F1F5F9");
            westEnhanceButton.Click += BtnWestEnhance_Click;
            foreach (var b in new[] { westCheckButton, westApplyButton, westSimilarButton, westEnhanceButton })
            {
                b.Margin = new Thickness(0, 0, 3, 0);
                b.FontSize = 9.5;
                phraseGrid.Children.Add(b);
            }
            panel.Children.Add(phraseGrid);
            UpdateWesternPopupState(string.Empty);

            agentReviewButton = CreateButton(BahasaManager.S.Agen_BtnReview, BahasaManager.S.Agen_TipReview, Strings.PRIMARY_BLUE);
            agentReviewButton.Height = 30;
            agentReviewButton.Click += btnRunChecklistItem_Click;
            panel.Children.Add(agentReviewButton);
            var autoReviewButton = CreateButton(BahasaManager.S.Agen_BtnAutoReview, BahasaManager.S.Agen_TipAutoReview, "#0F766E");
            autoReviewButton.Height = 30;
            autoReviewButton.Margin = new Thickness(0, 4, 0, 0);
            autoReviewButton.Click += BtnAutoReviewChapter_Click;
            panel.Children.Add(autoReviewButton);
            agentRewriteButton = CreateButton(BahasaManager.S.Agen_BtnRewrite, BahasaManager.S.Agen_TipRewrite, "#4338CA");
            agentRewriteButton.Height = 30;
            agentRewriteButton.Margin = new Thickness(0, 4, 0, 0);
            agentRewriteButton.Click += RewriteBtn_Click;
            panel.Children.Add(agentRewriteButton);
            var bulkButton = CreateButton(BahasaManager.S.Agen_BtnBulkRewrite, BahasaManager.S.Agen_TipBulkRewrite, "#7C3AED");
            bulkButton.Height = 30;
            bulkButton.Margin = new Thickness(0, 4, 0, 0);
            bulkButton.Click += BulkRewriteBtn_Click;
            panel.Children.Add(bulkButton);

            agentProgressBar = new ProgressBar { Height = 4, Margin = new Thickness(0, 6, 0, 2), Visibility = Visibility.Collapsed };
            panel.Children.Add(agentProgressBar);
            agentStatusTextBlock = new TextBlock { Text = BahasaManager.S.Agen_StatusReady, FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 2, 0, 0) };
            panel.Children.Add(agentStatusTextBlock);
            return panel;
        }

        private System.Windows.Controls.Button westCheckButton;
        private System.Windows.Controls.Button westApplyButton;
        private System.Windows.Controls.Button westSimilarButton;
        private System.Windows.Controls.Button westEnhanceButton;
    }
}
