/*
 * Builds the sidebar's chat tab and handles its buttons. A two-way switcher toggles between an
 * assistant-menu panel and a free-question panel, and shared status, progress and result areas sit
 * below both. The widgets created in CreateChatTabUI are kept in fields that the handlers and
 * SwitchChatTab read later, so that method must run first. Several handlers take a topic from the
 * result box through GetSelectedChatTextOrWord and pass it to a generator or type it into Word,
 * while extraction fills the instructions box from the Word selection or the opening paragraphs.
 * Sending merges the chat input, topic and instructions through PromptBuilder and queues the
 * request on the dispatcher at Background priority.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        // ================================================================
        // TAB CHAT EDU UI: RUANG CERDAS ALUR SKRIPSI
        // ================================================================
        private Border CreateChatTabUI()
        {
            // The outer Border is stored in chatTabPanel and also returned, so the caller places
            // the same instance that the rest of the class refers to.
            chatTabPanel = new Border { Visibility = Visibility.Visible };
            var panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "✨ Ruang Cerdas Alur Skripsi", FontWeight = FontWeights.Bold, FontSize = 12, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)), Margin = new Thickness(0, 0, 0, 2) });
            panel.Children.Add(new TextBlock { Text = "Gunakan Mode Asisten untuk melakukan tindakan langsung (Outline/Proposal) di dokumen, atau Mode Tanya untuk pertanyaan bebas.", FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) });

            // TAB SWITCHER
            var switcherGrid = new Grid { Margin = new Thickness(0, 0, 0, 8) };
            // Star, 6 px and star columns split the width into two equal halves with a fixed gap;
            // the middle column stays empty.
            switcherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            switcherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            switcherGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // The starting look of both headers is set inline here, and the first SwitchChatTab
            // call replaces it with the static brushes. Child must remain a TextBlock, because
            // SwitchChatTab casts it.
            assistantMenuTabButton = new Border { CornerRadius = new CornerRadius(6), Padding = new Thickness(0, 6, 0, 6), Background = new SolidColorBrush(Color.FromRgb(238, 242, 255)), BorderBrush = new SolidColorBrush(Color.FromRgb(99, 102, 241)), BorderThickness = new Thickness(1.5), Cursor = System.Windows.Input.Cursors.Hand };
            var btnTabAsistenMenuTxt = new TextBlock { Text = "🛠️ Asisten Menu", FontSize = 10.5, FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(Color.FromRgb(67, 56, 202)), HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
            assistantMenuTabButton.Child = btnTabAsistenMenuTxt;
            // MouseDown fires for any mouse button, so a right click also switches; false selects
            // the assistant menu.
            assistantMenuTabButton.MouseDown += delegate { SwitchChatTab(false); };
            Grid.SetColumn(assistantMenuTabButton, 0);
            switcherGrid.Children.Add(assistantMenuTabButton);

            askAiTabButton = new Border { CornerRadius = new CornerRadius(6), Padding = new Thickness(0, 6, 0, 6), Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)), BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)), BorderThickness = new Thickness(1), Cursor = System.Windows.Input.Cursors.Hand };
            var btnTabTanyaAITxt = new TextBlock { Text = "💬 Tanya AI", FontSize = 10.5, FontWeight = FontWeights.Medium, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
            askAiTabButton.Child = btnTabTanyaAITxt;
            // true selects the Tanya AI panel.
            askAiTabButton.MouseDown += delegate { SwitchChatTab(true); };
            Grid.SetColumn(askAiTabButton, 2);
            switcherGrid.Children.Add(askAiTabButton);
            panel.Children.Add(switcherGrid);

            // MENU ASISTEN
            assistantMenuPanel = new StackPanel { Visibility = Visibility.Visible };
            var row1 = new Grid { Margin = new Thickness(0, 0, 0, 6) };
            // The 1.1 : 0.9 star ratio gives the left column a little more room: with 206 px of
            // width, 200 remain after the 6 px gap, split into 110 px and 90 px.
            row1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.1, GridUnitType.Star) });
            row1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            row1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });
            var lv = new StackPanel(); lv.Children.Add(new TextBlock { Text = "Kategori Materi Buku:", FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), Margin = new Thickness(0, 0, 0, 2) });
            // SelectedIndex 0 makes the first entry the default, as for the other two dropdowns.
            subjectCategoryDropdown = new ModernDropdown(); subjectCategoryDropdown.Items.Add("📝 Skripsi / Penelitian"); subjectCategoryDropdown.Items.Add("📘 Metodologi Penelitian"); subjectCategoryDropdown.Items.Add("📑 Penulisan KTI / Karya Ilmiah"); subjectCategoryDropdown.Items.Add("⚖️ Hukum & Legal Systems"); subjectCategoryDropdown.Items.Add("🩺 Kesehatan & Medis"); subjectCategoryDropdown.Items.Add("📈 Ekonomi & Bisnis"); subjectCategoryDropdown.Items.Add("🤖 Teknologi & Informatika"); subjectCategoryDropdown.Items.Add("🧠 Psikologi & SDM"); subjectCategoryDropdown.Items.Add("🌐 Buku Umum / Umum"); subjectCategoryDropdown.SelectedIndex = 0;
            lv.Children.Add(subjectCategoryDropdown); Grid.SetColumn(lv, 0); row1.Children.Add(lv);
            var rv = new StackPanel(); rv.Children.Add(new TextBlock { Text = "Gaya Bahasa:", FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), Margin = new Thickness(0, 0, 0, 2) });
            languageStyleDropdown = new ModernDropdown(); languageStyleDropdown.Items.Add("🧑 Santai/Bimbingan"); languageStyleDropdown.Items.Add("🎓 Formal"); languageStyleDropdown.Items.Add("🔬 Teknis/Ilmiah"); languageStyleDropdown.Items.Add("🤝 Sopan/Halus"); languageStyleDropdown.SelectedIndex = 0;
            rv.Children.Add(languageStyleDropdown); Grid.SetColumn(rv, 2); row1.Children.Add(rv);
            assistantMenuPanel.Children.Add(row1);

            var rowS = new Grid { Margin = new Thickness(0, 0, 0, 6) };
            rowS.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var sv = new StackPanel(); sv.Children.Add(new TextBlock { Text = "Panjang Analisa:", FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), Margin = new Thickness(0, 0, 0, 2) });
            analysisLengthDropdown = new ModernDropdown(); analysisLengthDropdown.Items.Add("✍️ Sedang (2-3 Alinea)"); analysisLengthDropdown.Items.Add("✂️ Ringkas (1 Alinea)"); analysisLengthDropdown.Items.Add("📚 Panjang (4-5 Alinea)"); analysisLengthDropdown.Items.Add("📜 Sangat Panjang"); analysisLengthDropdown.Items.Add("📐 Paragraf"); analysisLengthDropdown.SelectedIndex = 0;
            sv.Children.Add(analysisLengthDropdown); rowS.Children.Add(sv);
            assistantMenuPanel.Children.Add(rowS);

            assistantMenuPanel.Children.Add(new TextBlock { Text = "Topik Skripsi / Judul Utama:", FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), Margin = new Thickness(0, 0, 0, 2) });
            // Read when the queued send runs in assistant mode; a non-empty value is appended to
            // the message as the main topic.
            thesisTopicTextBox = new TextBox { Height = 28, Padding = new Thickness(6, 4, 6, 4), FontSize = 10.5, BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)), Background = Brushes.White, Margin = new Thickness(0, 0, 0, 6) };
            assistantMenuPanel.Children.Add(thesisTopicTextBox);

            // TULIS OUTLINE runs GenerateTopicSuggestions through BtnChatWriteOutline_Click.
            Button btn1 = CreateButtonSmall("🛠️ TULIS OUTLINE", AccentBrush, AccentDarkBrush); btn1.FontWeight = FontWeights.Bold; btn1.Height = 32; btn1.Click += BtnChatWriteOutline_Click; assistantMenuPanel.Children.Add(btn1);
            panel.Children.Add(assistantMenuPanel);

            // MENU TANYA AI
            askAiPanel = new StackPanel { Visibility = Visibility.Collapsed };
            // The Tanya AI panel starts collapsed while the assistant menu starts visible.
            var row2 = new Grid { Margin = new Thickness(0, 0, 0, 2) };
            row2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }); row2.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var lblExtractNote = new TextBlock { Text = "Ekstrak Instruksi / Catatan Khusus:", FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)) };
            Grid.SetColumn(lblExtractNote, 0); row2.Children.Add(lblExtractNote);
            var lblExtractDoc = new TextBlock { Text = "⚡ Ekstrak Dokumen", FontSize = 9.5, Foreground = new SolidColorBrush(Color.FromRgb(2, 132, 199)), Cursor = System.Windows.Input.Cursors.Hand, FontWeight = FontWeights.SemiBold };
            // This label and the 5 JUDUL IDE button run the same extraction, because
            // LblChatExtractDocument_MouseDown forwards to BtnChatExtractAll_Click.
            lblExtractDoc.MouseDown += LblChatExtractDocument_MouseDown;
            Grid.SetColumn(lblExtractDoc, 1); row2.Children.Add(lblExtractDoc);
            askAiPanel.Children.Add(row2);

            // Filled by the extraction handlers. It is sent along as the Catatan Khusus note, but
            // only in Tanya AI mode.
            specialInstructionsTextBox = new TextBox { Height = 44, TextWrapping = TextWrapping.Wrap, AcceptsReturn = true, Padding = new Thickness(6), FontSize = 11, BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)), Background = Brushes.White, Margin = new Thickness(0, 0, 0, 6) };
            askAiPanel.Children.Add(specialInstructionsTextBox);
            // KIRIM sends the text of chatInputTextBox, not of the box above; that box only
            // travels with the message as a note.
            Button btnSend = CreateButtonSmall("KIRIM", SecondaryBrush, BorderBrush); btnSend.FontWeight = FontWeights.Bold; btnSend.Height = 32; btnSend.Click += BtnSendChat_Click; askAiPanel.Children.Add(btnSend);
            panel.Children.Add(askAiPanel);

            // Shown only while a send queued by BtnSendChat_Click runs; that action's finally
            // block collapses it again.
            chatTabProgressBar = new ProgressBar { Height = 3, Margin = new Thickness(0, 6, 0, 2), Visibility = Visibility.Collapsed }; panel.Children.Add(chatTabProgressBar);
            chatTabStatusTextBlock = new TextBlock { Text = "Anda bisa menanyakan keraguan atau meminta analisis naturopati/medis/hukum di sini secara bebas.", FontSize = 10, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), Margin = new Thickness(0, 2, 0, 4), TextWrapping = TextWrapping.Wrap }; panel.Children.Add(chatTabStatusTextBlock);

            // GetSelectedChatTextOrWord reads this box: its selected text first, then a JUDUL
            // SKRIPSI line, then the first long line.
            chatTabResultTextBox = new TextBox { Height = 150, TextWrapping = TextWrapping.Wrap, AcceptsReturn = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Padding = new Thickness(8), FontSize = 11, BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)), Background = Brushes.White, Margin = new Thickness(0, 2, 0, 6) };
            panel.Children.Add(chatTabResultTextBox);
            Button btnCopyResult = CreateButtonSmall("📋 SALIN HASIL", SecondaryBrush, BorderBrush); btnCopyResult.Height = 28; btnCopyResult.Margin = new Thickness(0, 0, 0, 6); btnCopyResult.Click += btnCopyResult_Click; panel.Children.Add(btnCopyResult);

            var row3 = new Grid { Margin = new Thickness(0, 0, 0, 4) };
            row3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }); row3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) }); row3.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // EKSTRAK TEKS is wired to BtnBkWriteProposal_Click, which takes a topic from the
            // result box and opens the proposal generator.
            Button btn2 = CreateButtonSmall("✍️ EKSTRAK TEKS", SecondaryBrush, BorderBrush); btn2.FontWeight = FontWeights.SemiBold; btn2.Height = 30; btn2.ToolTip = "Hapus bahasa gaul/typo secara lokal tanpa internet."; btn2.Click += BtnBkWriteProposal_Click; Grid.SetColumn(btn2, 0); row3.Children.Add(btn2);
            // TERJEMAH ID is wired to BtnChatInsertToDoc_Click, which types the extracted topic
            // into the active Word document.
            Button btn3 = CreateButtonSmall("🌐 TERJEMAH ID", AccentBrush, AccentDarkBrush); btn3.FontWeight = FontWeights.SemiBold; btn3.Height = 30; btn3.ToolTip = "Otomatis menerjemahkan bahasa gaul/inggris ke bahasa formal KBBI Bahasa Indonesia."; btn3.Click += BtnChatInsertToDoc_Click; Grid.SetColumn(btn3, 2); row3.Children.Add(btn3);
            panel.Children.Add(row3);

            var rowPrompts = new Grid { Margin = new Thickness(0, 0, 0, 2) };
            rowPrompts.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.1, GridUnitType.Star) });
            rowPrompts.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            rowPrompts.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });
            Button btn4 = CreateButtonSmall("🔗 5 JUDUL IDE", PrimaryLightBrush, PrimaryDarkBrush); btn4.FontWeight = FontWeights.SemiBold; btn4.Height = 28; btn4.Click += BtnChatExtractAll_Click; Grid.SetColumn(btn4, 0); rowPrompts.Children.Add(btn4);
            // Empties the instructions and result boxes through BtnChatClearAllSpecial_Click.
            Button btn5 = CreateButtonSmall("🧹 HAPUS KHUSUS AI", DangerBrush, DangerDarkBrush); btn5.Height = 28; btn5.Click += BtnChatClearAllSpecial_Click; Grid.SetColumn(btn5, 2); rowPrompts.Children.Add(btn5);
            panel.Children.Add(rowPrompts);

            chatTabPanel.Child = panel; return chatTabPanel;
        }

        /// <summary>
        /// Stores the mode first, through _isTanyaAI into chatTabIndex. It then shows one panel and
        /// collapses the other, writes that mode's hint into the status line, and restyles both
        /// headers so the active one gets the thicker border and bold text. Panels, headers and
        /// status block are used without null checks, so this may only run after CreateChatTabUI.
        /// </summary>
        private void SwitchChatTab(bool isTanyaAI)
        {
            _isTanyaAI = isTanyaAI;
            if (isTanyaAI)
            {
                assistantMenuPanel.Visibility = Visibility.Collapsed;
                askAiPanel.Visibility = Visibility.Visible;
                chatTabStatusTextBlock.Text = "Anda bisa menanyakan keraguan atau meminta analisis naturopati/medis/hukum di sini secara bebas.";
                // The casts rely on each header's Child having been set to a TextBlock in
                // CreateChatTabUI.
                assistantMenuTabButton.Background = SurfaceBrush; assistantMenuTabButton.BorderBrush = BorderBrush; assistantMenuTabButton.BorderThickness = new Thickness(1); ((TextBlock)assistantMenuTabButton.Child).FontWeight = FontWeights.Medium; ((TextBlock)assistantMenuTabButton.Child).Foreground = SecondaryBrush;
                askAiTabButton.Background = PrimaryBrush; askAiTabButton.BorderBrush = PrimaryLightBrush; askAiTabButton.BorderThickness = new Thickness(1.5); ((TextBlock)askAiTabButton.Child).FontWeight = FontWeights.Bold; ((TextBlock)askAiTabButton.Child).Foreground = IndigoTextBrush;
            }
            else
            {
                assistantMenuPanel.Visibility = Visibility.Visible;
                askAiPanel.Visibility = Visibility.Collapsed;
                chatTabStatusTextBlock.Text = "Gunakan tombol " + "\u201C" + "Ambil Judul & Topik Aktif dari Dokumen" + "\u201D" + " agar AI otomatis menulis Outline/Proposal untuk seluruh topik skripsi Anda.";
                assistantMenuTabButton.Background = PrimaryBrush; assistantMenuTabButton.BorderBrush = IndigoBorderBrush; assistantMenuTabButton.BorderThickness = new Thickness(1.5); ((TextBlock)assistantMenuTabButton.Child).FontWeight = FontWeights.Bold; ((TextBlock)assistantMenuTabButton.Child).Foreground = PrimaryDarkBrush;
                askAiTabButton.Background = SurfaceBrush; askAiTabButton.BorderBrush = BorderBrush; askAiTabButton.BorderThickness = new Thickness(1); ((TextBlock)askAiTabButton.Child).FontWeight = FontWeights.Medium; ((TextBlock)askAiTabButton.Child).Foreground = SecondaryBrush;
            }
        }

        /// <summary>
        /// Picks a topic from the result box by falling priority. It returns an empty string when
        /// the box is missing or blank, or when no rule matches, and every caller treats empty as
        /// nothing to work with.
        /// </summary>
        private string GetSelectedChatTextOrWord()
        {
            if (chatTabResultTextBox != null && !string.IsNullOrWhiteSpace(chatTabResultTextBox.Text))
            {
                string prn = chatTabResultTextBox.SelectedText;
                // A selection counts only when its trimmed length exceeds 5, so selecting a short
                // word like "data" falls through to the text rules. Example: a selection of "
                // “Analisis Kinerja” " becomes Analisis Kinerja once spaces and straight, curly
                // and single quotes are trimmed.
                if (!string.IsNullOrWhiteSpace(prn) && prn.Trim().Length > 5)
                {
                    return prn.Trim().Trim('"', '\u201C', '\u201D', '‘', '’', '\'');
                }
                string raw = chatTabResultTextBox.Text;
                // Requires the numbered form and ignores case. The .+ stops at a line feed but can
                // take a trailing \r, which Trim removes: "1. Judul Skripsi: Pengaruh
                // Motivasi\r\n2. ..." returns "Pengaruh Motivasi". Unlike the next rule, quotes
                // are not stripped here.
                var m1 = System.Text.RegularExpressions.Regex.Match(raw, @"1\.\s*JUDUL\s*SKRIPSI\s*:\s*(.+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (m1.Success && !string.IsNullOrWhiteSpace(m1.Groups[1].Value)) return m1.Groups[1].Value.Trim();

                // Fallback for the label without the "1." prefix, found anywhere in the text, with
                // surrounding double quotes stripped.
                var m2 = System.Text.RegularExpressions.Regex.Match(raw, @"JUDUL\s*SKRIPSI\s*:\s*(.+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (m2.Success && !string.IsNullOrWhiteSpace(m2.Groups[1].Value)) return m2.Groups[1].Value.Trim().Trim('"', '\u201C', '\u201D');

                // RemoveEmptyEntries drops the empty piece that a \r\n pair leaves between its two
                // characters.
                var lines = raw.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in lines)
                {
                    string t = line.Trim();
                    // The first line longer than 15 characters after trimming wins, unless it
                    // begins with one of these four headings. This StartsWith is case-sensitive,
                    // so a line starting "Persona" is not skipped.
                    if (t.Length > 15 && !t.StartsWith("PERSONA") && !t.StartsWith("TUGAS:") && !t.StartsWith("SYARAT") && !t.StartsWith("CONTOH"))
                    {
                        // Before returning, the line passes through this pattern replacement and
                        // then the same double-quote trimming as the rule above.
                        string k = System.Text.RegularExpressions.Regex.Replace(t, @"^\d+^^[\.\)]\s*", "");
                        return k.Trim().Trim('"', '\u201C', '\u201D');
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Takes a topic from the result box and warns and stops when none is found. Otherwise it
        /// copies the topic into formatInputTextBox, when that exists, and opens the outline
        /// generator.
        /// </summary>
        private void BtnBkWriteOutline_Click(object sender, RoutedEventArgs e)
        {
            string topic = GetSelectedChatTextOrWord();
            if (string.IsNullOrEmpty(topic)) { System.Windows.Forms.MessageBox.Show("\u26A0\uFE0F Teks topik atau area kerangka topik masih kosong.", "Asisten Chat", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk); return; }
            if (formatInputTextBox != null) formatInputTextBox.Text = topic;
            SwitchToOutlineGenerator();
        }

        /// <summary>
        /// Same flow as BtnBkWriteOutline_Click, except the topic goes into blp and the proposal
        /// generator opens; the EKSTRAK TEKS button calls it.
        /// </summary>
        private void BtnBkWriteProposal_Click(object sender, RoutedEventArgs e)
        {
            string topic = GetSelectedChatTextOrWord();
            if (string.IsNullOrEmpty(topic)) { System.Windows.Forms.MessageBox.Show("\u26A0\uFE0F Teks topik atau area kerangka topik masih kosong.", "Asisten Chat", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk); return; }
            if (blp != null) blp.Text = topic;
            SwitchToProposalGenerator();
        }

        /// <summary>
        /// Types the topic at the current Word selection. It checks for an empty topic first, then
        /// for a Word instance with at least one open document. A failure from Word is shown in a
        /// message box instead of being thrown.
        /// </summary>
        private void BtnChatInsertToDoc_Click(object sender, RoutedEventArgs e)
        {
            string topic = GetSelectedChatTextOrWord();
            if (string.IsNullOrEmpty(topic)) { System.Windows.Forms.MessageBox.Show("\u26A0\uFE0F Teks topik atau area kerangka topik masih kosong.", "Asisten Chat", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk); return; }
            var app = AsistenSkripsi.TaskPane.TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) { System.Windows.Forms.MessageBox.Show("\u26A0\uFE0F Silakan buka dokumen Word terlebih dahulu.", "Asisten Chat", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation); return; }
            try { app.Selection.TypeText(topic); chatTabStatusTextBlock.Text = "\u2705 Outline BAB I berhasil disisipkan."; }
            catch (Exception ex) { System.Windows.Forms.MessageBox.Show("Gagal menyisipkan teks: " + ex.Message, "Asisten Chat", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand); }
        }

        /// <summary>
        /// Fills the instructions box from Word. A usable selection wins; otherwise the scan takes
        /// the first paragraph longer than 15 characters that does not begin with
        /// Lokalisasi.chatTanyaSkripsiBab, compared without case. If nothing qualifies, nothing
        /// changes, and any exception from Word ends the handler silently.
        /// </summary>
        private void BtnChatExtractAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Office.Interop.Word.Application app = AsistenSkripsi.TaskPane.TaskPaneAddin.WordApp;
                if (app == null || app.Documents.Count == 0) return;
                Microsoft.Office.Interop.Word.Selection sel = app.Selection;
                // Only a selection longer than 3 characters after trimming counts; shorter ones
                // fall through to the paragraph scan.
                if (sel != null && !string.IsNullOrWhiteSpace(sel.Text) && sel.Text.Trim().Length > 3)
                {
                    if (specialInstructionsTextBox != null)
                    {
                        specialInstructionsTextBox.Text = sel.Text.Trim();
                        if (chatTabStatusTextBlock != null) chatTabStatusTextBlock.Text = "\uD83D\uDD0D Topik terdeteksi dari teks yang Anda blok.";
                    }
                    // Returns even when the instructions box is missing, so the paragraph scan
                    // runs only when there is no usable selection.
                    return;
                }
                Microsoft.Office.Interop.Word.Document doc = app.ActiveDocument;
                if (doc != null && doc.Paragraphs.Count > 0)
                {
                    // Word collections are 1-based, hence i runs from 1 through the count.
                    // Math.Min caps the scan, so a 40-paragraph document reads only paragraphs 1
                    // to 15.
                    for (int i = 1; i <= Math.Min(doc.Paragraphs.Count, 15); i++)
                    {
                        // Trim also removes the paragraph mark that Range.Text ends with, so the
                        // length test counts only the visible text.
                        string paraTxt = doc.Paragraphs[i].Range.Text.Trim();
                        if (paraTxt.Length > 15 && !paraTxt.StartsWith(AsistenSkripsi.TaskPane.Lokalisasi.chatTanyaSkripsiBab, StringComparison.OrdinalIgnoreCase))
                        {
                            if (specialInstructionsTextBox != null)
                            {
                                specialInstructionsTextBox.Text = paraTxt;
                                if (chatTabStatusTextBlock != null) chatTabStatusTextBlock.Text = "\uD83D\uDD0D Topik dan judul diambil otomatis dari dokumen aktif.";
                            }
                            return;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Public entry point: switches to tab 1 through SwitchTab, shows the prompt and queues the
        /// send at Background priority, so pending layout and rendering run before the request
        /// starts. The prompt goes out as given, without PromptBuilder, and any exception from the
        /// send is caught and dropped.
        /// </summary>
        public void SendChatCommandFromOutside(string prompt)
        {
            SwitchTab(1); AddChatBubble(prompt); ScrollChatToBottom();
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(async () => { try { await SendInBackground(prompt); } catch { } }));
        }

        /// <summary>
        /// Sends the chat input. A missing input box or empty input does nothing; otherwise the box
        /// is cleared and the text shown before the queued work builds and sends the prompt.
        /// </summary>
        private void BtnSendChat_Click(object sender, RoutedEventArgs e)
        {
            if (chatInputTextBox == null) return;
            string txt = (chatInputTextBox.Text ?? "").Trim();
            if (string.IsNullOrEmpty(txt)) return;
            chatInputTextBox.Text = "";
            AddChatBubble(txt); ScrollChatToBottom();
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(async () =>
            {
                try
                {
                    // Shown inside the queued action and collapsed in its finally block, so it
                    // hides again whether the send completes or throws.
                    chatTabProgressBar.Visibility = Visibility.Visible;
                    // Both fields are read when the queued action runs, not at click time, so
                    // edits made in between are included.
                    string topic = thesisTopicTextBox != null ? (thesisTopicTextBox.Text ?? "").Trim() : "";
                    string isi   = specialInstructionsTextBox != null ? (specialInstructionsTextBox.Text ?? "").Trim() : "";
                    // Only Topic and Isi can carry values; the other fields are empty, so
                    // AppendNote writes no note for them.
                    var pbState = new PromptBuilder.State { Topic = topic, Isi = isi, Scope = "", SpecificScope = "", Metodologi="", StrukturKosakata="", RencanaTabel="" };
                    string finalPrompt;
                    // In assistant mode Chat adds no Topic note, so the topic is appended inline
                    // here instead. "Buat outline" becomes "Buat outline\n\n[Topik Skripsi Utama:
                    // \"Pengaruh Motivasi\"]", and Isi is not sent in this mode.
                    if (!_isTanyaAI)
                    {
                        if (!string.IsNullOrEmpty(topic))
                        {
                            txt += $"\n\n[Topik Skripsi Utama: \"{topic}\"]";
                        }
                        finalPrompt = msgBuilder.Chat(pbState, chatHistory, txt, isChatTanyaAI: false);
                    }
                    else
                    {
                        // In Tanya AI mode Chat adds the !tanya prefix plus the Topik Skripsi
                        // Utama and Catatan Khusus notes.
                        finalPrompt = msgBuilder.Chat(pbState, chatHistory, txt, isChatTanyaAI: true);
                    }
                    await SendInBackground(finalPrompt);
                }
                finally { if (chatTabProgressBar != null) chatTabProgressBar.Visibility = Visibility.Collapsed; }
            }));
        }

        /// <summary>
        /// Shared brushes for the chat tab. They are static and not frozen, so they belong to the
        /// thread that first initializes this class.
        /// </summary>
        private static readonly SolidColorBrush AccentBrush = new SolidColorBrush(Color.FromRgb(2, 132, 199));
        private static readonly SolidColorBrush AccentDarkBrush = new SolidColorBrush(Color.FromRgb(3, 105, 161));
        private static readonly SolidColorBrush SecondaryBrush = new SolidColorBrush(Color.FromRgb(100, 116, 139));
        /// <summary>
        /// The new modifier hides the inherited Control.BorderBrush property. Inside this class,
        /// BorderBrush means this static brush, so CreateButtonSmall calls and SwitchChatTab use it
        /// rather than the control's own border brush.
        /// </summary>
        private static new readonly SolidColorBrush BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240));
        private static readonly SolidColorBrush SurfaceBrush = new SolidColorBrush(Color.FromRgb(248, 250, 252));
        private static readonly SolidColorBrush PrimaryBrush = new SolidColorBrush(Color.FromRgb(238, 242, 255));
        private static readonly SolidColorBrush PrimaryLightBrush = new SolidColorBrush(Color.FromRgb(129, 140, 248));
        private static readonly SolidColorBrush PrimaryDarkBrush = new SolidColorBrush(Color.FromRgb(67, 56, 202));
        private static readonly SolidColorBrush IndigoBorderBrush = new SolidColorBrush(Color.FromRgb(99, 102, 241));
        private static readonly SolidColorBrush IndigoTextBrush = new SolidColorBrush(Color.FromRgb(55, 48, 163));
        private static readonly SolidColorBrush DangerBrush = new SolidColorBrush(Color.FromRgb(220, 38, 38));
        private static readonly SolidColorBrush DangerDarkBrush = new SolidColorBrush(Color.FromRgb(185, 28, 28));

        /// <summary>
        /// One PromptBuilder serves every send; it has no fields, so calls do not affect each
        /// other.
        /// </summary>
        private readonly PromptBuilder msgBuilder = new PromptBuilder();

        /// <summary>
        /// The mode flag is kept in chatTabIndex: 1 means Tanya AI and 0 the assistant menu.
        /// Reading compares against 1, so any other index reads as false.
        /// </summary>
        private bool _isTanyaAI { get { return chatTabIndex == 1; } set { chatTabIndex = value ? 1 : 0; } }

        /// <summary>
        /// Creates a new Button on each call, with white text on the given background and a 1 px
        /// border. Callers then set height, weight, margin or tooltip on the result.
        /// </summary>
        private Button CreateButtonSmall(string text, Brush background, Brush border)
        {
            return new Button
            {
                Content = text,
                FontSize = 10.5,
                Foreground = Brushes.White,
                Background = background,
                BorderBrush = border,
                BorderThickness = new Thickness(1),
                Padding = new Thickness(8, 4, 8, 4),
                Margin = new Thickness(0, 0, 0, 4),
                Cursor = System.Windows.Input.Cursors.Hand
            };
        }

        /// <summary>
        /// Hands off to GenerateTopicSuggestions; no topic is read here.
        /// </summary>
        private void BtnChatWriteOutline_Click(object sender, RoutedEventArgs e)
        {
            GenerateTopicSuggestions();
        }

        /// <summary>
        /// MouseButtonEventArgs derives from RoutedEventArgs, so the button handler accepts it;
        /// that handler reads neither sender nor args.
        /// </summary>
        private void LblChatExtractDocument_MouseDown(object sender, MouseButtonEventArgs e)
        {
            BtnChatExtractAll_Click(sender, e);
        }

        // "Hapus khusus AI": empties the special instructions and the AI result, then restores the hint of the open tab.
        private void BtnChatClearAllSpecial_Click(object sender, RoutedEventArgs e)
        {
            if (specialInstructionsTextBox != null) specialInstructionsTextBox.Text = "";
            if (chatTabResultTextBox != null) chatTabResultTextBox.Text = "";
            // Calling SwitchChatTab with the current mode keeps the tab unchanged and only
            // rewrites its hint and header styles. The guard skips this before CreateChatTabUI has
            // run.
            if (assistantMenuPanel != null && askAiPanel != null && chatTabStatusTextBlock != null) SwitchChatTab(_isTanyaAI);
        }

        /// <summary>
        /// Each chat message shown here, including the user's own text, goes through
        /// AddSystemChatMessage.
        /// </summary>
        private void AddChatBubble(string text)
        {
            AddSystemChatMessage(text);
        }

        /// <summary>
        /// Returns the task of SendChatMessageAsync, so callers can await it and observe its
        /// exceptions.
        /// </summary>
        private System.Threading.Tasks.Task SendInBackground(string prompt)
        {
            return SendChatMessageAsync(prompt);
        }

        /// <summary>
        /// Sends the chat input without a click. BtnSendChat_Click reads neither the sender nor the
        /// null event args.
        /// </summary>
        private void HandleSendPrompt()
        {
            BtnSendChat_Click(chatSendButton, null);
        }

        // Turns the chat input into the message the dispatcher reads: "Tanya AI" goes straight to the AI
        // ("!tanya"), and the filled-in fields of the chat tab travel along as bracketed notes.
        private sealed class PromptBuilder
        {
            /// <summary>
            /// Values attached to a message as notes; a null or blank property adds nothing.
            /// </summary>
            public sealed class State
            {
                public string Topic { get; set; }
                public string Isi { get; set; }
                public string Scope { get; set; }
                public string SpecificScope { get; set; }
                public string Metodologi { get; set; }
                public string StrukturKosakata { get; set; }
                public string RencanaTabel { get; set; }
            }

            /// <summary>
            /// Builds one string: the trimmed message, optionally prefixed, then one bracketed note
            /// per non-blank field, each on its own line. Topic and Isi are written only in Tanya
            /// AI mode, and a null state yields just the message. Example: Tanya AI mode, message
            /// "Apa itu variabel?" and Topic "Pengaruh Motivasi" give "!tanya Apa itu
            /// variabel?\n[Topik Skripsi Utama: \"Pengaruh Motivasi\"]".
            /// </summary>
            public string Chat(State state, List<ChatHistoryEntry> history, string message, bool isChatTanyaAI)
            {
                var sb = new System.Text.StringBuilder();
                string text = (message ?? "").Trim();
                // A message that already starts with "!", such as "!tanya X", is not prefixed a
                // second time.
                if (isChatTanyaAI && !text.StartsWith("!")) sb.Append("!tanya ");
                sb.Append(text);
                if (state != null)
                {
                    if (isChatTanyaAI)
                    {
                        AppendNote(sb, "Topik Skripsi Utama", state.Topic);
                        AppendNote(sb, "Catatan Khusus", state.Isi);
                    }
                    AppendNote(sb, "Ruang Lingkup", state.Scope);
                    AppendNote(sb, "Lingkup Khusus", state.SpecificScope);
                    AppendNote(sb, "Metodologi", state.Metodologi);
                    AppendNote(sb, "Struktur Kosakata", state.StrukturKosakata);
                    AppendNote(sb, "Rencana Tabel", state.RencanaTabel);
                }
                return sb.ToString();
            }

            /// <summary>
            /// Skips null, empty and whitespace values. Other values are trimmed and wrapped as
            /// [label: "value"], with no escaping of quotes inside the value.
            /// </summary>
            private static void AppendNote(System.Text.StringBuilder sb, string label, string value)
            {
                if (string.IsNullOrWhiteSpace(value)) return;
                sb.Append("\n[").Append(label).Append(": \"").Append(value.Trim()).Append("\"]");
            }
        }
    }
}
