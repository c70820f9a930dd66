using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        // Model cadangan yang dicoba CallAiApi bila model aktif gagal.
        private static readonly string[] fallbackModels = { TaskPaneStrings.Model_DeepseekChat, TaskPaneStrings.Model_GptOss120B, TaskPaneStrings.Model_Llama3, TaskPaneStrings.Model_Mistral };

        private static string SelectedAiModel;
        private static Action restartSelectionTimerAction;
        private UpdateManager _updateManager;

        private TextBlock lblLicenseBadge;
        private Border licenseStatusBar;
        private Border licenseStatusBarBdr;
        private TextBlock licenseStatusText;
        private Border warningBanner;
        private TextBlock licenseWarningText;
        private TextBox txtActivateKey;
        private Button btnActivate;
        private TextBlock txtActivateError;
        private Button btnCheckUpdate;
        private Border updateBanner;
        private TextBlock updateBannerText;
        private Border cardUpdaterStatus;
        private TextBlock lblStatusUpdater;
        private WrapPanel customPromptChips;

        private string GetActiveAiModel() { return !string.IsNullOrEmpty(SelectedAiModel) ? SelectedAiModel : ModelName; }
        private string GetActiveApiUrl() { return ApiUrl; }
        private string GetActiveProvider() { return ApiKey; }

        // Pemantauan pilihan teks di Word: setiap perubahan pilihan menunda penyegaran konteks sidebar sejenak.
        private void StartSelectionTracking()
        {
            selectionDebounceTimer = new DispatcherTimer(DispatcherPriority.Background, Dispatcher) { Interval = TimeSpan.FromMilliseconds(700) };
            selectionDebounceTimer.Tick += SelectionTimer_Tick;
            try
            {
                var app = TaskPaneAddin.WordApp;
                if (app == null) return;
                if (selectionChangeHandler != null) app.WindowSelectionChange -= selectionChangeHandler;
                selectionChangeHandler = new Word.ApplicationEvents4_WindowSelectionChangeEventHandler(OnWordSelectionChanged);
                app.WindowSelectionChange += selectionChangeHandler;
            }
            catch { }
        }

        // Kartu akun di tab Revisi Dosen: status lisensi, aktivasi dengan kunci, dan pembaruan aplikasi.
        private StackPanel BuildAccountSettingsPanel()
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "Akun, Lisensi & Pembaruan", FontWeight = FontWeights.Bold, FontSize = 12, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)), Margin = new Thickness(0, 0, 0, 6) });

            licenseStatusBar = new Border { CornerRadius = new CornerRadius(6), Padding = new Thickness(8, 6, 8, 6), Background = new SolidColorBrush(Color.FromRgb(100, 116, 139)) };
            StackPanel statusRow = new StackPanel { Orientation = Orientation.Horizontal };
            licenseStatusBarBdr = new Border { CornerRadius = new CornerRadius(4), Padding = new Thickness(5, 1, 5, 1), Margin = new Thickness(0, 0, 8, 0), BorderBrush = Brushes.White, BorderThickness = new Thickness(1), Background = new SolidColorBrush(Color.FromRgb(100, 116, 139)), VerticalAlignment = VerticalAlignment.Center };
            lblLicenseBadge = new TextBlock { FontSize = 9.5, FontWeight = FontWeights.Bold, Foreground = Brushes.White };
            licenseStatusBarBdr.Child = lblLicenseBadge;
            statusRow.Children.Add(licenseStatusBarBdr);
            licenseStatusText = new TextBlock { FontSize = 10, Foreground = Brushes.White, TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center };
            statusRow.Children.Add(licenseStatusText);
            licenseStatusBar.Child = statusRow;
            panel.Children.Add(licenseStatusBar);

            warningBanner = new Border { Visibility = Visibility.Collapsed, CornerRadius = new CornerRadius(6), Padding = new Thickness(8, 5, 8, 5), Margin = new Thickness(0, 6, 0, 0), Background = new SolidColorBrush(Color.FromRgb(254, 243, 199)), BorderBrush = new SolidColorBrush(Color.FromRgb(253, 230, 138)), BorderThickness = new Thickness(1) };
            licenseWarningText = new TextBlock { FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(146, 64, 14)), TextWrapping = TextWrapping.Wrap };
            warningBanner.Child = licenseWarningText;
            panel.Children.Add(warningBanner);

            panel.Children.Add(new TextBlock { Text = "Kunci lisensi baru / perpanjangan:", FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105)), Margin = new Thickness(0, 8, 0, 2) });
            txtActivateKey = new TextBox { Height = 28, FontSize = 10.5, Padding = new Thickness(6, 4, 6, 4), VerticalContentAlignment = VerticalAlignment.Center, BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)) };
            panel.Children.Add(txtActivateKey);
            btnActivate = BuildSmallButton("Verifikasi & Aktifkan", "#1E40AF", "#FFFFFF");
            btnActivate.Margin = new Thickness(0, 4, 0, 0);
            btnActivate.Click += async (s, e) => await RunActivation();
            panel.Children.Add(btnActivate);
            txtActivateError = new TextBlock { FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(220, 38, 38)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 2, 0, 0) };
            panel.Children.Add(txtActivateError);

            btnCheckUpdate = BuildSmallButton(azm.ben.bS(), "#F1F5F9", "#1E293B");
            btnCheckUpdate.Margin = new Thickness(0, 10, 0, 0);
            btnCheckUpdate.Click += async (s, e) => await DoUpdateCheck();
            panel.Children.Add(btnCheckUpdate);

            updateBanner = new Border { Visibility = Visibility.Collapsed, Cursor = Cursors.Hand, CornerRadius = new CornerRadius(6), Padding = new Thickness(8, 5, 8, 5), Margin = new Thickness(0, 6, 0, 0), Background = new SolidColorBrush(Color.FromRgb(220, 252, 231)), BorderBrush = new SolidColorBrush(Color.FromRgb(134, 239, 172)), BorderThickness = new Thickness(1) };
            updateBannerText = new TextBlock { FontSize = 10, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(Color.FromRgb(22, 101, 52)), TextWrapping = TextWrapping.Wrap };
            updateBanner.Child = updateBannerText;
            updateBanner.MouseLeftButtonDown += updateBanner_Click;
            panel.Children.Add(updateBanner);

            cardUpdaterStatus = new Border { Visibility = Visibility.Collapsed, CornerRadius = new CornerRadius(6), Padding = new Thickness(8, 5, 8, 5), Margin = new Thickness(0, 6, 0, 0), Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)), BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)), BorderThickness = new Thickness(1) };
            lblStatusUpdater = new TextBlock { FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105)), TextWrapping = TextWrapping.Wrap };
            cardUpdaterStatus.Child = lblStatusUpdater;
            panel.Children.Add(cardUpdaterStatus);

            panel.Loaded += ShowCheckUpdate_Click;
            UpdateLicenseBadge(PintasLicenseManager.Current);
            return panel;
        }

        // Checklist bab (tiga aksi per bab pada tab Generator, alat "Review & Checklist").
        private void LoadChecklistForAction()
        {
            lastAgentFocusText = null;
            AnalyzeDocumentStructure(false);
            SyncWordSelectionToSection();
        }

        private void RefreshChecklistStatus()
        {
            lastAgentFocusText = null;
            SyncWordSelectionToSection();
        }

        private void SetAllItemsChecked(bool isChecked)
        {
            foreach (CheckBox item in new[] { agentChecklistItem1CheckBox, agentChecklistItem2CheckBox, agentChecklistItem3CheckBox })
            {
                if (item != null) item.IsChecked = isChecked;
            }
        }

        private void RunSelectedChecklistItem()
        {
            P2LCheckAllChecklist();
        }

        private void RunAllChecklistItems()
        {
            SetAllItemsChecked(true);
            P2LCheckAllChecklist();
        }

        private void ClearChecklistResults()
        {
            SetAllItemsChecked(false);
            if (agentStatusTextBlock != null) agentStatusTextBlock.Text = string.Empty;
        }

        // Aksi kontekstual: alat paragraf/rentang yang sedang dipilih di tab Generator (alat paragraf bila belum ada yang dipilih).
        private void RunDynamicContextualAction()
        {
            if (modeDropdown != null && modeDropdown.SelectedIndex < 4) modeDropdown.SelectedIndex = 4;
            RunSelectedTool();
        }

        private void RefreshDashboardSummary()
        {
            RefreshDocumentDetails();
        }

        private void ReloadPresetList()
        {
            var app = TaskPaneAddin.WordApp;
            bool hasDocument = app != null && app.Documents.Count > 0;
            BangunDaftarPrompt(hasDocument ? app.ActiveDocument : null, hasDocument ? app.Selection : null);
        }

        private void ReloadActionList()
        {
            RefreshDocumentDetails();
        }

        // Percakapan digambar ulang dari riwayatnya (chatHistory).
        private void RebuildHistoryPanel()
        {
            if (chatMessagesPanel == null) return;
            var entries = new List<ChatHistoryEntry>(chatHistory);
            chatHistory.Clear();
            chatMessagesPanel.Children.Clear();
            chatMessagesPanel.Children.Add(CreateGreetingBubble());
            foreach (ChatHistoryEntry entry in entries)
            {
                if (entry.Role == Strings.Tr.ChatAiRole) AddAiChatMessage(entry.Content);
                else AddSystemChatMessage(entry.Content);
            }
        }

        // Pertanyaan tersimpan untuk kolom "Tanyakan ke Skripsiku" di panel alat AI.
        private static List<string> CustomPrompts
        {
            get
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Pintas\AsistenSkripsi"))
                    {
                        string[] values = key != null ? key.GetValue("CustomPrompts") as string[] : null;
                        return values != null ? new List<string>(values) : new List<string>();
                    }
                }
                catch { return new List<string>(); }
            }
            set
            {
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Pintas\AsistenSkripsi"))
                    {
                        key.SetValue("CustomPrompts", value.ToArray(), RegistryValueKind.MultiString);
                    }
                }
                catch { }
            }
        }

        private StackPanel BuildCustomPromptRow()
        {
            StackPanel row = new StackPanel { Margin = new Thickness(0, 4, 0, 0) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            Button save = BuildSmallButton("💾 Simpan", "#F1F5F9", "#1E293B");
            save.Click += btnSaveCustomPrompt_Click;
            buttons.Children.Add(save);
            Button delete = BuildSmallButton("🗑️ Hapus", "#F1F5F9", "#1E293B");
            delete.Margin = new Thickness(4, 0, 0, 0);
            delete.Click += btnDeleteCustomPrompt_Click;
            buttons.Children.Add(delete);
            TextBlock suggestions = new TextBlock { Text = "📋 Pertanyaan tersimpan ▾", FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(2, 132, 199)), Cursor = Cursors.Hand, Margin = new Thickness(8, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            suggestions.MouseDown += suggestionArea_MouseDown;
            buttons.Children.Add(suggestions);
            row.Children.Add(buttons);
            customPromptChips = new WrapPanel { Margin = new Thickness(0, 4, 0, 0) };
            row.Children.Add(customPromptChips);
            RefreshCustomPromptChips();
            return row;
        }

        private void RefreshCustomPromptChips()
        {
            if (customPromptChips == null) return;
            customPromptChips.Children.Clear();
            List<string> prompts = CustomPrompts;
            for (int i = 0; i < prompts.Count; i++)
            {
                string label = prompts[i].Length > 40 ? prompts[i].Substring(0, 40) + "..." : prompts[i];
                customPromptChips.Children.Add(BuildPromptChip(label, i));
            }
        }

        private void SaveCustomPrompt()
        {
            string prompt = txtCustomSoal.Text.Trim();
            if (prompt.Length == 0) return;
            List<string> prompts = CustomPrompts;
            if (!prompts.Contains(prompt)) prompts.Add(prompt);
            CustomPrompts = prompts;
            RefreshCustomPromptChips();
        }

        private void DeleteCustomPrompt()
        {
            List<string> prompts = CustomPrompts;
            if (prompts.Remove(txtCustomSoal.Text.Trim()))
            {
                CustomPrompts = prompts;
                txtCustomSoal.Text = string.Empty;
                RefreshCustomPromptChips();
            }
        }

        private void ApplyQuickPrompt(int index)
        {
            List<string> prompts = CustomPrompts;
            if (index < 0 || index >= prompts.Count) return;
            txtCustomSoal.Text = prompts[index];
            txtCustomSoal.Focus();
        }

        private void OpenSuggestionList()
        {
            List<string> prompts = CustomPrompts;
            ContextMenu menu = new ContextMenu { PlacementTarget = txtCustomSoal };
            for (int i = 0; i < prompts.Count; i++)
            {
                int index = i;
                MenuItem item = new MenuItem { Header = prompts[i] };
                item.Click += (s, e) => ApplyQuickPrompt(index);
                menu.Items.Add(item);
            }
            if (prompts.Count == 0) menu.Items.Add(new MenuItem { Header = "Belum ada pertanyaan tersimpan", IsEnabled = false });
            menu.IsOpen = true;
        }

        // Tanya-jawab di alat Outline: pertanyaan di bnc, jawaban di outlineAnswerTextBox.
        private async void SubmitQuestion()
        {
            string question = bnc.Text.Trim();
            if (question.Length == 0)
            {
                formatStatusTextBlock.Text = "Tulis pertanyaan terlebih dahulu.";
                return;
            }
            formatStatusTextBlock.Text = "⏳ AI sedang menjawab...";
            try
            {
                string answer = await Task.Run(() => CallAiApi(question, "Anda adalah dosen pembimbing skripsi. Jawab pertanyaan mahasiswa dengan jelas dalam Bahasa Indonesia yang baku.", 90000, chatHistory));
                outlineAnswerTextBox.Text = CleanDung(answer);
                outlineAnswerStatusTextBlock.Text = string.Empty;
                formatStatusTextBlock.Text = "✅ Jawaban siap.";
            }
            catch (Exception ex)
            {
                formatStatusTextBlock.Text = "❌ Gagal: " + ex.Message;
            }
        }

        private void InsertTextAtSelection(string text)
        {
            var app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;
            InsertIntoSelection(app.Selection, text, false);
        }
    }
}
