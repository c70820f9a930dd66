/*
 * Builds the WPF content of the chat sidebar and exports the active Word document's comments as a
 * revision matrix table. ExportRevisionMatrix gathers top-level comments and asks for a filter
 * mode. It then appends a page break, a heading and a six-column table at the end of the document
 * inside one custom undo record, and shows a summary count. CreateContent lays out a five-row grid
 * and stores its controls in fields such as chatInputTextBox, chatMessagesPanel and
 * quickActionsPanel, which other members of the class use. The chosen response mode lives in
 * responseModeIndex (0, 1 or 2), and UpdateModeSelectorVisuals keeps the tab highlighting and the
 * input tooltip in step with it. Several small handlers here only forward to handlers defined
 * elsewhere in the class.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        // Mengekspor komentar dokumen menjadi tabel matriks revisi di akhir dokumen,
        // lalu menampilkan ringkasan jumlah komentar yang sudah dan belum diperbaiki.
        public void ExportRevisionMatrix()
        {
            // With no Word application or no open document the method returns silently: no message
            // is shown and nothing is inserted.
            dynamic app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;
            try
            {
                dynamic doc = app.ActiveDocument;
                List<dynamic> listComments = new List<dynamic>();
                // Word collections are 1-based, so the loop runs from 1 to Count inclusive.
                for (int i = 1; i <= doc.Comments.Count; i++)
                {
                    var c = doc.Comments[i];
                    // A comment with an Ancestor is a reply and is skipped, so each table row is a
                    // top-level comment. Replies are collected per comment further down. If
                    // reading Ancestor throws, the comment is kept.
                    try { if (c.Ancestor != null) continue; } catch {}
                    listComments.Add(c);
                }

                // With no top-level comments, only an information box is shown. No undo record is
                // opened and the document is left untouched.
                if (listComments.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show(AsistenSkripsi.TaskPane.L10n.T("msg_matrix_empty"), AsistenSkripsi.TaskPane.L10n.T("msg_info_title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                // The display labels and the key codes are parallel arrays. Index 0 is the "all"
                // option and indexes 1 and 2 are the two other filters; the chosen index becomes
                // filterMode.
                string[] filterOptions = new string[] { AsistenSkripsi.TaskPane.L10n.T("matrix_filter_opt_all"), AsistenSkripsi.TaskPane.L10n.T("matrix_filter_opt_1"), AsistenSkripsi.TaskPane.L10n.T("matrix_filter_opt_2") };
                string[] filterCodes = new string[] { "matrix_filter_opt_all", "matrix_filter_opt_1", "matrix_filter_opt_2" };
                
                // Starts at 1 and is replaced by the dialog's SelectedIndex. The same value 1 is
                // also passed as the dialog's last argument.
                int filterMode = 1;
                using (DialogPilihanOpsi dlg = new DialogPilihanOpsi(AsistenSkripsi.TaskPane.L10n.T("matrix_dialog_filter_title"), AsistenSkripsi.TaskPane.L10n.T("matrix_dialog_filter_desc"), AsistenSkripsi.TaskPane.L10n.T("matrix_question_filter"), filterOptions, filterCodes, 1))
                {
                    // Any result other than OK ends the export before the document is modified or
                    // an undo record is opened.
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                    filterMode = dlg.SelectedIndex;
                }

                // Membuka Undo Record agar seluruh proses pembuatan tabel dan komentar
                // dapat dibatalkan dalam satu kali Ctrl+Z.
                Word.UndoRecord matrixUndoRecord = null;
                try
                {
                    // Reading UndoRecord is wrapped in try, so if it is unavailable or throws, the
                    // export still runs without grouping its edits.
                    matrixUndoRecord = app.UndoRecord;
                    if (matrixUndoRecord != null)
                        matrixUndoRecord.StartCustomRecord(L10n.T("matrix_undo_record_name"));
                }
                catch {}

                // The inner try/finally makes sure EndCustomRecord runs even when an exception is
                // thrown. The outer catch then reports that exception.
                try
                {
                // Despite its name, this is a Range over the whole document content, not the
                // user's Selection. Collapsing it to its end gives an insertion point after the
                // last character, and the user's cursor is not moved.
                dynamic selection = doc.Content;
                selection.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                // The page break and the new paragraph put the heading on its own paragraph at the
                // top of a fresh page. Collapsing again moves the range past them.
                selection.InsertBreak(Word.WdBreakType.wdPageBreak);
                selection.InsertParagraphAfter();
                selection.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                selection.Text = AsistenSkripsi.TaskPane.L10n.T("matrix_export_heading");
                selection.Font.Bold = 1;
                selection.Font.Size = 14;
                selection.Font.Name = AsistenSkripsi.TaskPane.L10n.T("matrix_export_font");
                selection.Font.ColorIndex = Word.WdColorIndex.wdBlack;
                selection.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                selection.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                dynamic tables = doc.Tables;
                // The table has one header row plus one row per comment, and six columns. For
                // example, 4 comments give 5 rows.
                dynamic matrixTable = tables.Add(selection, listComments.Count + 1, 6);
                // Borders, font and size are set for the whole table first. Header cells and
                // status cells override parts of this afterwards.
                matrixTable.Borders.Enable = 1;
                matrixTable.Range.Font.Name = AsistenSkripsi.TaskPane.L10n.T("matrix_export_font");
                matrixTable.Range.Font.Size = 10;
                matrixTable.Range.Font.Bold = 0;
                string[] headers = new string[] { AsistenSkripsi.TaskPane.L10n.T("matrix_export_h1"), AsistenSkripsi.TaskPane.L10n.T("matrix_export_h2"), AsistenSkripsi.TaskPane.L10n.T("matrix_export_h3"), AsistenSkripsi.TaskPane.L10n.T("matrix_export_h4"), AsistenSkripsi.TaskPane.L10n.T("matrix_export_h5"), AsistenSkripsi.TaskPane.L10n.T("matrix_export_h6") };
                // Table cells are 1-based while headers is 0-based, hence headers[i - 1]. Header
                // cells are bold, centred and shaded gray.
                for (int i = 1; i <= 6; i++)
                {
                    dynamic hCell = matrixTable.Cell(1, i);
                    hCell.Range.Text = headers[i - 1];
                    hCell.Range.Font.Bold = 1;
                    hCell.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    hCell.Shading.BackgroundPatternColor = Word.WdColor.wdColorGray15;
                }

                // Every row increments exactly one of these two counters, so their sum always
                // equals listComments.Count in the summary.
                int countPerbaikan = 0;
                int countBelumAman = 0;

                for (int i = 0; i < listComments.Count; i++)
                {
                    var comment = listComments[i];
                    int page = 1;
                    // The page number is taken from the end of the commented range. It stays 1 if
                    // the lookup throws.
                    try { page = comment.Scope.get_Information(Word.WdInformation.wdActiveEndAdjustedPageNumber); } catch {}
                    string quoteText = L10n.T("matrix_na_txt");
                    try
                    {
                        if (comment.Scope != null && !string.IsNullOrEmpty(comment.Scope.Text))
                        {
                            string raw = comment.Scope.Text.Trim();
                            // Long quotes are cut to 45 characters plus the msg_arrow suffix. A
                            // 60-character scope shows its first 45 characters and the suffix,
                            // while a 30-character scope is shown whole.
                            quoteText = raw.Length > 45 ? raw.Substring(0, 45) + L10n.T("msg_arrow") : raw;
                        }
                    } catch {}
                    bool isDone = false;
                    // If Done cannot be read, the comment counts as not marked done.
                    try { isDone = comment.Done; } catch {}

                    string replyText = string.Empty;
                    try
                    {
                        // Reply texts are read 1-based, trimmed, and kept only if non-empty; a
                        // reply that throws is skipped. Two replies give "a" + separator + "b",
                        // and no usable reply leaves replyText empty.
                        if (comment.Replies != null && comment.Replies.Count > 0)
                        {
                            List<string> replies = new List<string>();
                            for (int r = 1; r <= comment.Replies.Count; r++)
                            {
                                try
                                {
                                    var reply = comment.Replies[r];
                                    // Casting to object forces a plain reference null check on the
                                    // dynamic Range before Text is read.
                                    string rText = ((object)reply.Range != null ? reply.Range.Text : L10n.T("matrix_na_txt")).Trim();
                                    if (!string.IsNullOrEmpty(rText)) replies.Add(rText);
                                }
                                catch {}
                            }
                            if (replies.Count > 0)
                            {
                                replyText = string.Join(L10n.T("matrix_separator_rep"), replies.ToArray());
                            }
                        }
                    }
                    catch {}

                    string bosNote = L10n.T("matrix_na_txt");
                    string manageStatus = L10n.T("matrix_na_txt");
                    bool isDraft = false;

                    // In mode 1, a comment counts as fixed when it is marked Done or has at least
                    // one non-empty reply. The note column then shows the joined replies, or the
                    // clean note if there are none. Otherwise the row is unfixed and is flagged
                    // isDraft for gray italic styling.
                    if (filterMode == 1)
                    {
                        if (isDone || !string.IsNullOrEmpty(replyText))
                        {
                            manageStatus = L10n.T("matrix_status_done");
                            countPerbaikan++;
                            bosNote = !string.IsNullOrEmpty(replyText) ? replyText : L10n.T("matrix_note_clean");
                        }
                        else
                        {
                            manageStatus = L10n.T("matrix_status_not_done");
                            countBelumAman++;
                            isDraft = true;
                            bosNote = L10n.T("matrix_note_not_done");
                        }
                    }
                    else if (filterMode == 2)
                    {
                        // In mode 2, every row is marked not done and counted as unfixed, whatever
                        // its Done flag or replies.
                        manageStatus = L10n.T("matrix_status_not_done");
                        countBelumAman++;
                        bosNote = L10n.T("matrix_na_txt");
                    }
                    else
                    {
                        // Mode 0 and any index other than 1 or 2 reach this branch. There, every
                        // row is marked done with the clean note.
                        manageStatus = L10n.T("matrix_status_done");
                        countPerbaikan++;
                        bosNote = L10n.T("matrix_note_clean");
                    }

                    // The row index is offset by 2: one for the 0-based loop and one for the
                    // header row. For i = 0, the data goes to row 2 and the number cell shows 1.
                    int rowIndex = i + 2;
                    matrixTable.Cell(rowIndex, 1).Range.Text = (i + 1).ToString();
                    matrixTable.Cell(rowIndex, 1).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    // Column 2 fills matrix_page_format with the page and either the placeholder
                    // or the quote wrapped in its prefix and closing text.
                    matrixTable.Cell(rowIndex, 2).Range.Text = string.Format(L10n.T("matrix_page_format"), page, string.IsNullOrEmpty(quoteText) ? L10n.T("matrix_na_txt") : L10n.T("matrix_quote_prefix") + quoteText + L10n.T("msg_paren_close"));
                    matrixTable.Cell(rowIndex, 2).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    // A null Author falls back to the default author text.
                    string authName = comment.Author ?? L10n.T("matrix_default_author");
                    string textQuote = (object)comment.Range != null ? comment.Range.Text : L10n.T("matrix_na_txt");
                    // Column 3 holds the author, a separator and the comment's own text. This
                    // differs from the quoted document text in column 2.
                    matrixTable.Cell(rowIndex, 3).Range.Text = authName + L10n.T("matrix_author_separator") + textQuote;
                    matrixTable.Cell(rowIndex, 3).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                    dynamic cell4 = matrixTable.Cell(rowIndex, 4);
                    cell4.Range.Text = bosNote;
                    cell4.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;
                    // Only unfixed rows in mode 1 get the gray italic note.
                    if (isDraft)
                    {
                        cell4.Range.Font.Italic = 1;
                        cell4.Range.Font.ColorIndex = Word.WdColorIndex.wdGray50;
                    }
                    dynamic cell5 = matrixTable.Cell(rowIndex, 5);
                    cell5.Range.Text = manageStatus;
                    cell5.Range.Font.Bold = 1;
                    cell5.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    // The colour is chosen by comparing the cell text with the done label. Rows
                    // from the done branches turn green and all others turn dark red.
                    if (manageStatus == L10n.T("matrix_status_done"))
                    {
                        cell5.Range.Font.ColorIndex = Word.WdColorIndex.wdGreen;
                    }
                    else
                    {
                        cell5.Range.Font.ColorIndex = Word.WdColorIndex.wdDarkRed;
                    }
                    // Column 6 is always filled with the placeholder text.
                    matrixTable.Cell(rowIndex, 6).Range.Text = L10n.T("matrix_na_txt");
                    matrixTable.Cell(rowIndex, 6).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                }

                // Widths are given in centimetres and converted to points, for a total of 16.8 cm.
                // wdAdjustNone sets each column without resizing the other columns.
                matrixTable.Columns[1].SetWidth(app.CentimetersToPoints(1.0f), Word.WdRulerStyle.wdAdjustNone);
                matrixTable.Columns[2].SetWidth(app.CentimetersToPoints(2.5f), Word.WdRulerStyle.wdAdjustNone);
                matrixTable.Columns[3].SetWidth(app.CentimetersToPoints(5.2f), Word.WdRulerStyle.wdAdjustNone);
                matrixTable.Columns[4].SetWidth(app.CentimetersToPoints(5.0f), Word.WdRulerStyle.wdAdjustNone);
                matrixTable.Columns[5].SetWidth(app.CentimetersToPoints(1.6f), Word.WdRulerStyle.wdAdjustNone);
                matrixTable.Columns[6].SetWidth(app.CentimetersToPoints(1.5f), Word.WdRulerStyle.wdAdjustNone);
                // The summary is formatted with three values: the total number of comments, the
                // fixed count and the unfixed count.
                string msgSummary = string.Format(L10n.T("matrix_summary_msg"), listComments.Count, countPerbaikan, countBelumAman);
                System.Windows.Forms.MessageBox.Show(msgSummary, AsistenSkripsi.TaskPane.L10n.T("msg_info_title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                } // end inner try (actual work)
                finally
                {
                    // Selalu tutup UndoRecord agar app.UndoRecord tidak tetap terbuka
                    // jika terjadi exception di tengah proses pembuatan matriks.
                    try { if (matrixUndoRecord != null) matrixUndoRecord.EndCustomRecord(); } catch {}
                }
            }
            catch (Exception ex)
            {
                // Any exception not caught by the inner per-field catches lands here as a warning
                // box with its message. By then the finally block has already ended the undo
                // record, and edits made before the failure stay in the document.
                System.Windows.Forms.MessageBox.Show(AsistenSkripsi.TaskPane.L10n.T("msg_matrix_error") + ex.Message, AsistenSkripsi.TaskPane.L10n.T("msg_info_title"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Builds the whole sidebar tree and returns it without attaching it anywhere. As a side
        /// effect it assigns the control fields used by the other members.
        /// </summary>
        private Grid CreateContent()
        {
            var mainGrid = new Grid
            {
                Background = new SolidColorBrush(Color.FromRgb(248, 250, 252))
            };
            // Rows are used by index in the Grid.SetRow calls below (0 header, 1 modes, 2 presets,
            // 3 conversation, 4 input). Only row 3 is star-sized, so the conversation takes the
            // remaining height.
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); // Header
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); // Mode selector
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); // Prompt presets
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }); // Conversation view
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); // Input panel

            // Panel header: judul, status, dan tombol pengaturan.
            var headerBorder = new Border
            {
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(7),
                Padding = new Thickness(10, 6, 10, 6),
                Margin = new Thickness(12, 4, 12, 4)
            };
            var headerGrid = new Grid();
            // The title stack takes the star column and the settings button sits in the auto
            // column on the right.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titleStack = new StackPanel();
            // Kept in fields so other members can change the header texts after the layout is
            // built. Both start with the localized header title and subtitle.
            docFileNameText = new TextBlock
            {
                Text = AsistenSkripsi.TaskPane.L10n.T("ai_header_title"),
                FontSize = 10.0,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42))
            };
            docStatsText = new TextBlock
            {
                Text = AsistenSkripsi.TaskPane.L10n.T("ai_header_subtitle"),
                FontSize = 9.5,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0, 1, 0, 0)
            };
            titleStack.Children.Add(docFileNameText);
            titleStack.Children.Add(docStatsText);
            // Clicking the stats line runs lblDashRework_MouseDown, and its tooltip advertises a
            // refresh.
            docStatsText.Cursor = Cursors.Hand;
            docStatsText.ToolTip = AsistenSkripsi.TaskPane.L10n.T("ai_header_refresh_tooltip");
            docStatsText.MouseDown += new MouseButtonEventHandler(lblDashRework_MouseDown);

            // Percakapan: mulai baru, hapus semua riwayat, dan lihat riwayat.
            var chatToolsPanel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 4, 0, 0) };
            var newChatBtn = BuildSmallButton(AsistenSkripsi.TaskPane.L10n.T("ai_header_new_chat_text"), "#F1F5F9", "#334155");
            newChatBtn.ToolTip = AsistenSkripsi.TaskPane.L10n.T("ai_header_new_chat_tooltip");
            newChatBtn.Click += new RoutedEventHandler(btnNewChat_Click);
            var clearAllChatsBtn = BuildSmallButton(AsistenSkripsi.TaskPane.L10n.T("ai_header_clear_all_text"), "#F1F5F9", "#334155");
            clearAllChatsBtn.ToolTip = AsistenSkripsi.TaskPane.L10n.T("ai_header_clear_all_tooltip");
            clearAllChatsBtn.Click += new RoutedEventHandler(BtnClearAllChats_Click);
            // The same compact font, padding and 4-pixel right margin are applied to both chat
            // tool buttons before they are added in order.
            foreach (var chatToolBtn in new[] { newChatBtn, clearAllChatsBtn })
            {
                chatToolBtn.FontSize = 9.5;
                chatToolBtn.Padding = new Thickness(6, 2, 6, 2);
                chatToolBtn.Margin = new Thickness(0, 0, 4, 0);
                chatToolsPanel.Children.Add(chatToolBtn);
            }
            // The history link is a TextBlock rather than a button, so it reacts through
            // MouseDown.
            var historyLink = new TextBlock
            {
                Text = AsistenSkripsi.TaskPane.L10n.T("ai_header_history_text"),
                ToolTip = AsistenSkripsi.TaskPane.L10n.T("ai_header_history_tooltip"),
                FontSize = 9.5,
                Foreground = new SolidColorBrush(Color.FromRgb(2, 132, 199)),
                Cursor = Cursors.Hand,
                VerticalAlignment = VerticalAlignment.Center
            };
            historyLink.MouseDown += new MouseButtonEventHandler(btnHistory_MouseDown);
            chatToolsPanel.Children.Add(historyLink);
            titleStack.Children.Add(chatToolsPanel);
            Grid.SetColumn(titleStack, 0);
            headerGrid.Children.Add(titleStack);

            // The settings control is a Border, not a Button, so it has no Click event and uses
            // PreviewMouseLeftButtonDown instead.
            var settingsBtn = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(241, 245, 249)),
                CornerRadius = new CornerRadius(5),
                Padding = new Thickness(6, 4, 6, 4),
                Cursor = Cursors.Hand,
                ToolTip = AsistenSkripsi.TaskPane.L10n.T("ai_header_settings_tooltip"),
                VerticalAlignment = VerticalAlignment.Center
            };
            settingsBtn.Child = new TextBlock
            {
                Text = AsistenSkripsi.TaskPane.L10n.T("ai_header_settings_text"),
                FontSize = 9.5,
                Foreground = new SolidColorBrush(Color.FromRgb(51, 65, 85))
            };
            settingsBtn.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnSettingsButtonClick);
            Grid.SetColumn(settingsBtn, 1);
            headerGrid.Children.Add(settingsBtn);

            headerBorder.Child = headerGrid;
            Grid.SetRow(headerBorder, 0);
            mainGrid.Children.Add(headerBorder);

            // This runs before chatInputTextBox is created. On a first build, the mode tooltip is
            // therefore not applied here, and the input starts with the tooltip set in its own
            // initializer.
            var actionsPanel = CreateActionsPanel();
            Grid.SetRow(actionsPanel, 1);
            mainGrid.Children.Add(actionsPanel);

            // With a hidden horizontal scrollbar, the preset strip can still scroll sideways.
            // Vertical scrolling is disabled.
            var presetScroll = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden,
                VerticalScrollBarVisibility = ScrollBarVisibility.Disabled,
                Margin = new Thickness(12, 2, 12, 4)
            };
            // quickActionsPanel is assigned before BangunDaftarPrompt is called with a null
            // document and selection.
            quickActionsPanel = new StackPanel { Orientation = Orientation.Horizontal };
            BangunDaftarPrompt(null, null);
            presetScroll.Content = quickActionsPanel;
            Grid.SetRow(presetScroll, 2);
            mainGrid.Children.Add(presetScroll);

            // Scroll panel percakapan
            conversationScrollViewer = new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                Padding = new Thickness(12, 4, 12, 4)
            };
            chatMessagesPanel = new StackPanel();
            // The conversation starts with a single greeting bubble.
            chatMessagesPanel.Children.Add(CreateGreetingBubble());
            conversationScrollViewer.Content = chatMessagesPanel;
            Grid.SetRow(conversationScrollViewer, 3);
            mainGrid.Children.Add(conversationScrollViewer);

            // Panel input ketikan
            var inputContainerBorder = new Border
            {
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(10),
                Margin = new Thickness(12, 4, 12, 8),
                Padding = new Thickness(8, 4, 6, 4)
            };
            var inputGrid = new Grid();
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // With AcceptsReturn false, Enter does not insert a line break. Long text wraps, and
            // the box grows only between 32 and 85 pixels high.
            chatInputTextBox = new TextBox
            {
                FontSize = 11,
                BorderThickness = new Thickness(0),
                Background = Brushes.Transparent,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = false,
                MinHeight = 32,
                MaxHeight = 85,
                VerticalAlignment = VerticalAlignment.Center,
                ToolTip = AsistenSkripsi.TaskPane.L10n.T("ai_input_tooltip")
            };
            chatInputTextBox.KeyDown += new KeyEventHandler(OnChatInputKeyDown);

            // A placeholder hint sits in the same cell as the text box. Being added first, it is
            // drawn under the transparent-background box. IsHitTestVisible false lets clicks on it
            // reach the box.
            var inputHint = new TextBlock
            {
                Text = AsistenSkripsi.TaskPane.L10n.T("ai_input_hint"),
                FontSize = 10.5,
                Foreground = new SolidColorBrush(Color.FromRgb(148, 163, 184)),
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(4, 0, 0, 0),
                IsHitTestVisible = false
            };

            Grid.SetColumn(inputHint, 0);
            inputGrid.Children.Add(inputHint);
            chatInputTextBox.TextChanged += new TextChangedEventHandler(delegate(object sender, TextChangedEventArgs e)
            {
                // The hint stays visible while the text is empty or only whitespace, and collapses
                // once real text is typed.
                inputHint.Visibility = string.IsNullOrWhiteSpace(chatInputTextBox.Text) ? Visibility.Visible : Visibility.Collapsed;
            });

            Grid.SetColumn(chatInputTextBox, 0);
            inputGrid.Children.Add(chatInputTextBox);

            // Tombol sirkular kirim yang menyatu dengan kotak input
            chatSendButton = new Border
            {
                Width = 32,
                Height = 32,
                CornerRadius = new CornerRadius(16),
                Background = new SolidColorBrush(Color.FromRgb(2, 132, 199)),
                Cursor = Cursors.Hand,
                Margin = new Thickness(6, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Bottom
            };
            var sendIconTxt = new TextBlock
            {
                Text = AsistenSkripsi.TaskPane.L10n.T("ai_send_btn_text"),
                FontSize = 12.0,
                Foreground = Brushes.White,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            chatSendButton.Child = sendIconTxt;
            // Press, hover-in and hover-out are all forwarded to the BtnSend_* handlers.
            chatSendButton.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnSendButtonClick);
            chatSendButton.MouseEnter += new MouseEventHandler(OnSendButtonMouseEnter);
            chatSendButton.MouseLeave += new MouseEventHandler(OnSendButtonMouseLeave);
            Grid.SetColumn(chatSendButton, 1);
            inputGrid.Children.Add(chatSendButton);

            inputContainerBorder.Child = inputGrid;
            Grid.SetRow(inputContainerBorder, 4);
            mainGrid.Children.Add(inputContainerBorder);

            return mainGrid;
        }

        // Panel pemilih mode respons: Berdiskusi, Tutorial, dan Perintah Kilat.
        private Border CreateActionsPanel()
        {
            // A rounded container holding three equal star-width columns, one per mode tab.
            var actionContainerBorder = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(241, 245, 249)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(3),
                Margin = new Thickness(12, 0, 12, 4)
            };
            var actionStack = new Grid();
            actionStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            actionStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            actionStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // The index passed here is the responseModeIndex value each tab sets: 0 for chat, 1
            // for tutorial and 2 for command.
            discussionModeButton = CreateModeTabBtn(AsistenSkripsi.TaskPane.L10n.T("mode_chat"), AsistenSkripsi.TaskPane.L10n.T("mode_chat_tooltip"), 0);
            tutorialModeButton = CreateModeTabBtn(AsistenSkripsi.TaskPane.L10n.T("mode_tutorial"), AsistenSkripsi.TaskPane.L10n.T("mode_tutorial_tooltip"), 1);
            commandModeButton = CreateModeTabBtn(AsistenSkripsi.TaskPane.L10n.T("mode_command"), AsistenSkripsi.TaskPane.L10n.T("mode_command_tooltip"), 2);

            Grid.SetColumn(discussionModeButton, 0);
            Grid.SetColumn(tutorialModeButton, 1);
            Grid.SetColumn(commandModeButton, 2);

            actionStack.Children.Add(discussionModeButton);
            actionStack.Children.Add(tutorialModeButton);
            actionStack.Children.Add(commandModeButton);

            actionContainerBorder.Child = actionStack;
            
            // Called after all three tab fields are assigned, so the null guard in
            // UpdateModeSelectorVisuals passes and the current mode is highlighted right away.
            UpdateModeSelectorVisuals();
            return actionContainerBorder;
        }

        /// <summary>
        /// Creates one mode tab as a clickable Border with a centred label. The tab's index is
        /// captured by the click handler below.
        /// </summary>
        private Border CreateModeTabBtn(string text, string tooltip, int index)
        {
            var btnBorder = new Border
            {
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(4, 5, 4, 5),
                Cursor = Cursors.Hand,
                ToolTip = tooltip,
                Background = Brushes.Transparent
            };
            var btnText = new TextBlock
            {
                Text = text,
                FontSize = 10.0,
                FontWeight = FontWeights.Normal,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105))
            };
            btnBorder.Child = btnText;

            // The captured index becomes the active mode and the tabs are restyled. Setting
            // Handled stops later handlers from processing this press.
            btnBorder.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(delegate(object sender, MouseButtonEventArgs e)
            {
                responseModeIndex = index;
                UpdateModeSelectorVisuals();
                e.Handled = true;
            });

            return btnBorder;
        }

        /// <summary>
        /// Has the same effect as clicking a tab but takes any integer. A value other than 0, 1 or
        /// 2 leaves every tab inactive and gives the chat input tooltip.
        /// </summary>
        private void SetResponseMode(int mode)
        {
            responseModeIndex = mode;
            UpdateModeSelectorVisuals();
        }

        // Menyorot tab mode aktif dan menyesuaikan tooltip kotak input dengan mode tersebut.
        private void UpdateModeSelectorVisuals()
        {
            // Returns early until all three tab fields exist, for example if it is called before
            // CreateActionsPanel has run.
            if (discussionModeButton == null || tutorialModeButton == null || commandModeButton == null) return;
            ApplyModeTabStyle(discussionModeButton, responseModeIndex == 0);
            ApplyModeTabStyle(tutorialModeButton, responseModeIndex == 1);
            ApplyModeTabStyle(commandModeButton, responseModeIndex == 2);
            if (chatInputTextBox != null)
            {
                // Mode 1 gets the tutorial tooltip and mode 2 the command tooltip. Every other
                // value falls through to the chat tooltip.
                if (responseModeIndex == 1)
                {
                    chatInputTextBox.ToolTip = AsistenSkripsi.TaskPane.L10n.T("ai_input_tooltip_tutorial");
                    return;
                }
                if (responseModeIndex == 2)
                {
                    chatInputTextBox.ToolTip = AsistenSkripsi.TaskPane.L10n.T("ai_input_tooltip_command");
                    return;
                }
                chatInputTextBox.ToolTip = AsistenSkripsi.TaskPane.L10n.T("ai_input_tooltip_chat");
            }
        }

        /// <summary>
        /// Styling is delegated entirely to SetButtonActive.
        /// </summary>
        private void ApplyModeTabStyle(Border tab, bool isActive)
        {
            SetButtonActive(tab, isActive);
        }

        /// <summary>
        /// Forwards both arguments unchanged to BuildQuickActions. CreateContent calls it with two
        /// nulls.
        /// </summary>
        private void BangunDaftarPrompt(Word.Document doc, Word.Selection selection)
        {
            BuildQuickActions(doc, selection);
        }

        /// <summary>
        /// The CornerRadius order is top-left, top-right, bottom-right, bottom-left, so the small
        /// bottom-left corner gives the left-aligned bubble a speech-tail look. The 35-pixel right
        /// margin keeps it off the right edge.
        /// </summary>
        private Border CreateGreetingBubble()
        {
            return new Border
            {
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(12, 12, 12, 2),
                Padding = new Thickness(10, 8, 10, 8),
                Margin = new Thickness(2, 4, 35, 4),
                HorizontalAlignment = HorizontalAlignment.Left,
                Child = new TextBlock
                {
                    Text = AsistenSkripsi.TaskPane.L10n.T("ai_greeting"),
                    FontSize = 11,
                    Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)),
                    TextWrapping = TextWrapping.Wrap
                }
            };
        }

        /// <summary>
        /// Enter handling and the rest of the key logic live in TxtPrompt_KeyDown. This only
        /// forwards the event.
        /// </summary>
        private void OnChatInputKeyDown(object sender, KeyEventArgs e)
        {
            TxtPrompt_KeyDown(sender, e);
        }

        /// <summary>
        /// Forwards the send press to BtnSend_MouseDown with the same sender and arguments.
        /// </summary>
        private void OnSendButtonClick(object sender, MouseButtonEventArgs e)
        {
            BtnSend_MouseDown(sender, e);
        }

        private void OnSendButtonMouseEnter(object sender, MouseEventArgs e)
        {
            BtnSend_MouseEnter(sender, e);
        }

        private void OnSendButtonMouseLeave(object sender, MouseEventArgs e)
        {
            BtnSend_MouseLeave(sender, e);
        }

        /// <summary>
        /// Forwards the settings press to MenuButton_PreviewMouseLeftButtonDown.
        /// </summary>
        private void OnSettingsButtonClick(object sender, MouseButtonEventArgs e)
        {
            MenuButton_PreviewMouseLeftButtonDown(sender, e);
        }
    }
}
