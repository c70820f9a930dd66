using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        private Grid tabAktifitasGrid { get { return firstTabPanel; } }
        private Grid tabChatGrid { get { return secondTabPanel; } }
        private Grid tabSkripsiGrid { get { return thirdTabPanel; } }
        private Grid tabSetelanGrid { get { return fourthTabPanel; } }
        private Border btnTabAktifitas { get { return firstTabButton; } }
        private Border btnTabChat { get { return secondTabButton; } }
        private Border btnTabSkripsi { get { return thirdTabButton; } }
        private Border btnTabSetelan { get { return fourthTabButton; } }
        private int activeTabIndex { get { return selectedTabIndex; } set { selectedTabIndex = value; } }

        private Grid chatOverlayGrid;
        private ModernDropdown cbModelAI;
        private Button btnSaveLLM;
        private ProgressBar pbLlmStatus;
        private TextBlock txtLlmStatus;
        private Border gallelorReleaseNotes;
        private TextBlock txtGallelorTitle;
        private TextBlock txtGallelorBody;
        private StackPanel spRekomendasiAktif;
        private TextBlock txtRekomendasiTitle;
        private Button btnCekManual;

        // Tab "Tanya": percakapan AI, dengan panel alat AI (penyedia, model, analisis cepat) yang melayang di atasnya.
        private Grid CreateSecondTabContent()
        {
            Grid tab = new Grid();
            tab.Children.Add(CreateContent());

            chatOverlayGrid = BuildAiToolsOverlay();
            cmbModel.SelectionChanged += ProviderModelChanged;
            chipsInnerButtons.Children.Add(BuildCustomPromptRow());
            chatOverlayGrid.Background = new SolidColorBrush(Color.FromRgb(248, 250, 252));
            chatOverlayGrid.Visibility = Visibility.Collapsed;
            Panel.SetZIndex(chatOverlayGrid, 10);
            tab.Children.Add(chatOverlayGrid);

            Button overlayToggle = BuildSmallButton(TaskPaneStrings.Btn_AiTools, "#0284C7", "#FFFFFF");
            overlayToggle.ToolTip = TaskPaneStrings.Tip_AiTools;
            overlayToggle.Click += (s, e) => ToggleChatOverlay();
            overlayToggle.HorizontalAlignment = HorizontalAlignment.Right;
            overlayToggle.VerticalAlignment = VerticalAlignment.Bottom;
            overlayToggle.Margin = new Thickness(0, 0, 14, 62);
            Panel.SetZIndex(overlayToggle, 11);
            tab.Children.Add(overlayToggle);
            return tab;
        }

        // Tab "Format": standar kampus, perintah dokumen, penomoran, pilihan ganda, evaluasi naskah, dan ekspor hasil cek.
        private Grid CreateThirdTabContent()
        {
            Grid tab = new Grid();
            StackPanel content = BuildOuterTabPanel();
            content.Children.Add(CreateChatTabView());
            content.Children.Add(WrapTabPanel(CreateDocumentCommandsPanel()));
            content.Children.Add(WrapTabPanel(BuildAppUiStackPanel()));
            content.Children.Add(WrapTabPanel(BuildPilihanGandaSection()));
            content.Children.Add(WrapTabPanel(BuildPaperEvaluationPanel()));
            content.Children.Add(WrapTabPanel(CreateExportPanel()));
            tab.Children.Add(WrapInScroll(content));
            return tab;
        }

        // Tab keempat (azm.ben.bD()): panel revisi, lalu setelan AI, lisensi, dan pembaruan.
        private Grid CreateFourthTabContent()
        {
            Grid tab = new Grid();
            StackPanel content = BuildOuterTabPanel();
            content.Children.Add(CreateRevisionPanel());
            content.Children.Add(WrapTabPanel(CreateSetelanTabView()));
            content.Children.Add(WrapTabPanel(BuildAccountSettingsPanel()));
            tab.Children.Add(WrapInScroll(content));
            return tab;
        }

        private ScrollViewer WrapInScroll(FrameworkElement content)
        {
            return new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                Padding = new Thickness(12, 4, 12, 10),
                Content = content
            };
        }

        private void ToggleChatOverlay()
        {
            if (chatOverlayGrid == null) return;
            chatOverlayGrid.Visibility = chatOverlayGrid.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void HideFloatingPanels()
        {
            if (accountMenu != null) accountMenu.Visibility = Visibility.Collapsed;
        }

        // Tab Format dibuka: baca ulang dokumen aktif (ringkasan, aksi cepat) dan struktur bab/subbabnya.
        private void LoadAndAnalyzeDocument()
        {
            RefreshSelectionContext(true);
            AnalyzeDocumentStructure(false);
        }

        private StackPanel CreateScrollContainer()
        {
            return new StackPanel { Margin = new Thickness(0, 0, 0, 4) };
        }

        private Button CreateActionButton(string content, string description, string colorHex)
        {
            Button button = BuildSmallButton(content, colorHex, "#FFFFFF");
            button.HorizontalAlignment = HorizontalAlignment.Stretch;
            button.Margin = new Thickness(0, 4, 0, 0);
            button.ToolTip = description;
            return button;
        }

        private UIElement CreateModernButton(string text, string bgHex, string fgHex, string borderHex, Action action, string tooltip)
        {
            return CreateActionButton(text, string.IsNullOrEmpty(bgHex) ? "#F1F5F9" : bgHex, string.IsNullOrEmpty(fgHex) ? "#1E293B" : fgHex, string.IsNullOrEmpty(borderHex) ? "#CBD5E1" : borderHex, action, tooltip);
        }

        // Model AI yang dipakai CallAiApi: model dari lisensi dan model cadangan; pilihan di setelan menggantikan model lisensi.
        private void LoadModelsList()
        {
            if (cbModelAI == null) return;
            string active = GetActiveAiModel();
            var models = new System.Collections.Generic.List<string>();
            if (!string.IsNullOrEmpty(ModelName)) models.Add(ModelName);
            foreach (string model in fallbackModels)
            {
                if (!models.Contains(model)) models.Add(model);
            }
            cbModelAI.Items.Clear();
            foreach (string model in models) cbModelAI.Items.Add(model);
            int index = models.IndexOf(active);
            if (models.Count > 0) cbModelAI.SelectedIndex = index >= 0 ? index : 0;
            if (txtLlmStatus != null) txtLlmStatus.Text = string.Format(TaskPaneStrings.Settings_ActiveModel, string.IsNullOrEmpty(active) ? TaskPaneStrings.Settings_ModelFromLicense : active);
        }

        private void BtnSaveLLM_Click(object sender, RoutedEventArgs e)
        {
            if (cbModelAI == null || cbModelAI.SelectedItem == null) return;
            SelectedAiModel = cbModelAI.SelectedItem.ToString();
            txtLlmStatus.Text = string.Format(TaskPaneStrings.Settings_ActiveModel, SelectedAiModel);
        }

        // Catatan rilis dan templat kampus: catatan versi terbaru dari server pembaruan, dan templat Word (.dotx/.dotm) pengguna.
        private async void RefreshConfigFilesList()
        {
            if (spRekomendasiAktif == null) return;
            spRekomendasiAktif.Children.Clear();
            string folder = TemplateFolder;
            string[] files = new string[0];
            try
            {
                if (System.IO.Directory.Exists(folder))
                {
                    files = System.IO.Directory.GetFiles(folder, "*.dot*");
                }
            }
            catch { }
            foreach (string file in files)
            {
                string path = file;
                spRekomendasiAktif.Children.Add(CreateFastButton(TaskPaneStrings.Icon_Template, System.IO.Path.GetFileName(path), () => AttachTemplate(path)));
            }
            if (files.Length == 0)
            {
                spRekomendasiAktif.Children.Add(new TextBlock { Text = TaskPaneStrings.Settings_NoTemplate, FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), TextWrapping = TextWrapping.Wrap });
            }

            AppUpdateInfo info = null;
            try { info = await PintasLicenseManager.CheckForUpdateAsync(false); } catch { }
            if (info != null && string.IsNullOrEmpty(info.ErrorMessage) && !string.IsNullOrEmpty(info.Changelog))
            {
                txtGallelorTitle.Text = string.Format(TaskPaneStrings.Settings_ReleaseTitle, info.LatestVersion);
                txtGallelorBody.Text = info.Changelog;
            }
            gallelorReleaseNotes.Visibility = Visibility.Visible;
        }

        private static string TemplateFolder
        {
            get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Templates"); }
        }

        // Dokumen baru berdasarkan templat kampus yang dipilih.
        private static void AttachTemplate(string path)
        {
            try
            {
                var app = TaskPaneAddin.WordApp;
                if (app == null) return;
                app.Documents.Add(path);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        private void BtnCekManual_Click(object sender, RoutedEventArgs e)
        {
            string url = PintasLicenseManager.HostingApiBaseUrl;
            if (string.IsNullOrEmpty(url))
            {
                System.Windows.Forms.MessageBox.Show(TaskPaneStrings.Settings_NoServer, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            try { Process.Start(url + "/templates"); } catch { }
        }

        private Border CreateMenuItem(string icon, string label, Action action)
        {
            return CreateFastButton(icon, label, () => { HideFloatingPanels(); action(); });
        }

        private void MenuButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) { userNameLabelBrdr_MouseLeftButtonDown(sender, e); }

        private void Logo_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) { btnAbout_Click(); e.Handled = true; }

        private static Microsoft.Office.Interop.Word.Document ActiveDocumentOrNull()
        {
            var app = TaskPaneAddin.WordApp;
            return app != null && app.Documents.Count > 0 ? app.ActiveDocument : null;
        }

        private void RefreshAccountState()
        {
            var root = Content as Grid;
            if (root != null && accountMenu != null)
            {
                int index = root.Children.IndexOf(accountMenu);
                accountMenu = BuildAccountMenu();
                Grid.SetRowSpan(accountMenu, 5);
                if (index >= 0) root.Children[index] = accountMenu;
            }
            UpdateLicenseBadge(PintasLicenseManager.Current);
            bool active = PintasLicenseManager.IsLoggedInAndActive;
            ToggleMainPanels(active);
            if (active && loginOverlay != null) loginOverlay.Visibility = Visibility.Collapsed;
        }
    }
}
