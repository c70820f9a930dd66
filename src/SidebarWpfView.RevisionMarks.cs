/*
 * Builds the WPF content of the sidebar's revision tab and holds the Word actions behind it: red
 * strikethrough marking, strike-and-suggest, clearing marks, toggling Track Changes, saving a
 * dated copy, and routing to other tools. CreateRevisionPanel stacks eight white cards inside one
 * ScrollViewer, using CreateSectionPanel, CreateSectionCard, CreateCardButton and
 * CreateIntentButton. It assigns fields such as revisionNoteTextBox, btnToggleTrack,
 * lblTrackStatus, lblPendingCount and panelListKomentar, which other members of the partial class
 * then read or refresh. Each document action first checks TaskPaneAddin.WordApp and the
 * open-document count. Edits to the selection are wrapped in one Word custom undo record, and any
 * failure is reported in a message box instead of being thrown back into Word.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;
using Application = Microsoft.Office.Interop.Word.Application;

namespace AsistenSkripsi.TaskPane {
    public partial class SidebarWpfView : UserControl {

        /// <summary>
        /// Returns the root Grid for the tab. The cards are added in this order: chapter review,
        /// proofreading, marking, rewrite, comment status, save version, load files, advices.
        /// Several controls are stored in fields instead of locals so later calls can update them:
        /// for example, RefreshListKomentar fills panelListKomentar, and UpdateTrackRevisionsLabel
        /// receives status text. This method must therefore run before anything that touches those
        /// fields.
        /// </summary>
        private Grid CreateRevisionPanel() {
            Grid rootGrid = new Grid();
            // The handler is a Preview (tunnelling) event on the outermost grid. It runs before
            // the clicked child control handles the press, so a click on any button in the tab
            // refreshes the track status before that button's own Click handler runs.
            rootGrid.PreviewMouseLeftButtonDown += RevisionPanel_PreviewMouseLeftButtonDown;
            ScrollViewer scrollViewer = new ScrollViewer {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(12)
            };

            // The StackPanel is the ScrollViewer's only content, so every card added here scrolls
            // together and the 12-pixel padding surrounds all of them.
            StackPanel contentPanel = new StackPanel();
            
            StackPanel headerSection = CreateChapterReviewSection();
            contentPanel.Children.Add(CreateSectionCard(headerSection));

            StackPanel secondSection = CreateProofreadingSection();
            contentPanel.Children.Add(CreateSectionCard(secondSection));

            StackPanel markingSection = CreateSectionPanel();
            markingSection.Children.Add(new TextBlock {
                Text = azm.ben.kT(),
                FontWeight = FontWeights.Bold,
                FontSize = 12,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 0, 0, 2)
            });
            markingSection.Children.Add(new TextBlock {
                Text = azm.ben.kt(),
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 8)
            });

            // The layout is two equal star columns with a fixed 6-pixel column between them, and
            // two Auto rows with a 6-pixel row between them. Buttons go only into rows 0 and 2 and
            // columns 0 and 2, which makes a 2x2 grid with even gaps. A button placed in row or
            // column 1 would sit inside a gap.
            Grid markingGrid = new Grid();
            markingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            markingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            markingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            
            markingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            markingGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6) });
            markingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The second and third arguments are passed to CreateCardButton as background and
            // foreground color strings. ColorConverter parses them there, so a string it can't
            // parse would throw while the panel is being built.
            Button markRedButton = CreateCardButton(azm.ben.kU(), azm.ben.Jx(), azm.ben.Cu());
            markRedButton.Click += BtnMarkRed_Click;
            Grid.SetRow(markRedButton, 0);
            Grid.SetColumn(markRedButton, 0);
            markingGrid.Children.Add(markRedButton);

            Button strikeSuggestButton = CreateCardButton(azm.ben.ku(), azm.ben.GM(), azm.ben.Cu());
            strikeSuggestButton.Click += BtnStrikeSuggest_Click;
            Grid.SetRow(strikeSuggestButton, 0);
            Grid.SetColumn(strikeSuggestButton, 2);
            markingGrid.Children.Add(strikeSuggestButton);

            Button clearButton = CreateCardButton(azm.ben.kV(), azm.ben.gg(), azm.ben.Cu());
            clearButton.Click += BtnClearMarks_Click;
            Grid.SetRow(clearButton, 2);
            Grid.SetColumn(clearButton, 0);
            markingGrid.Children.Add(clearButton);

            // btnToggleTrack is stored in a field rather than a local so that code outside this
            // method can reach the button after the panel is built.
            btnToggleTrack = CreateCardButton(azm.ben.kv(), azm.ben.JU(), azm.ben.Cu());
            btnToggleTrack.Click += BtnToggleTrack_Click;
            Grid.SetRow(btnToggleTrack, 2);
            Grid.SetColumn(btnToggleTrack, 2);
            markingGrid.Children.Add(btnToggleTrack);

            markingSection.Children.Add(markingGrid);

            // lblTrackStatus is the label that the marking methods below pass text to through
            // UpdateTrackRevisionsLabel. It must be assigned before any of those methods run.
            lblTrackStatus = new TextBlock {
                Text = azm.ben.kW(),
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0, 6, 0, 0)
            };
            markingSection.Children.Add(lblTrackStatus);

            contentPanel.Children.Add(CreateSectionCard(markingSection));

            StackPanel rewriteSection = CreateSectionPanel();
            rewriteSection.Children.Add(new TextBlock {
                Text = azm.ben.kw(),
                FontWeight = FontWeights.Bold,
                FontSize = 12,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 0, 0, 2)
            });
            rewriteSection.Children.Add(new TextBlock {
                Text = azm.ben.kX(),
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 8)
            });

            // Uses the same gutter pattern as markingGrid but with three content rows (0, 2, 4)
            // and 5-pixel spacer rows (1, 3). That gives room for six preset buttons in a 3x2
            // layout.
            Grid presetGrid = new Grid();
            presetGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            presetGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            presetGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            presetGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            presetGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            presetGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            presetGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            presetGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Each preset button only copies its second argument into revisionNoteTextBox when
            // clicked; it does not edit the document. The field is assigned further down in this
            // method, but the click delegate reads it at click time, so it is already set by then.
            Button presetButton1 = CreateIntentButton(azm.ben.kx(), azm.ben.kY());
            Grid.SetRow(presetButton1, 0);
            Grid.SetColumn(presetButton1, 0);
            presetGrid.Children.Add(presetButton1);

            Button presetButton2 = CreateIntentButton(azm.ben.ky(), azm.ben.kZ());
            Grid.SetRow(presetButton2, 0);
            Grid.SetColumn(presetButton2, 2);
            presetGrid.Children.Add(presetButton2);

            Button presetButton3 = CreateIntentButton(azm.ben.kz(), azm.ben.LA());
            Grid.SetRow(presetButton3, 2);
            Grid.SetColumn(presetButton3, 0);
            presetGrid.Children.Add(presetButton3);

            Button presetButton4 = CreateIntentButton(azm.ben.La(), azm.ben.LB());
            Grid.SetRow(presetButton4, 2);
            Grid.SetColumn(presetButton4, 2);
            presetGrid.Children.Add(presetButton4);

            Button presetButton5 = CreateIntentButton(azm.ben.Lb(), azm.ben.LC());
            Grid.SetRow(presetButton5, 4);
            Grid.SetColumn(presetButton5, 0);
            presetGrid.Children.Add(presetButton5);

            Button presetButton6 = CreateIntentButton(azm.ben.Lc(), azm.ben.LD());
            Grid.SetRow(presetButton6, 4);
            Grid.SetColumn(presetButton6, 2);
            presetGrid.Children.Add(presetButton6);

            rewriteSection.Children.Add(presetGrid);

            rewriteSection.Children.Add(new TextBlock {
                Text = azm.ben.Ld(),
                FontSize = 10,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(Color.FromRgb(51, 65, 85)),
                Margin = new Thickness(0, 8, 0, 3)
            });

            // revisionNoteTextBox is shared state. Preset buttons write into it, and
            // StrikeAndSuggestImprovement reads it, and resets it, as the suggestion text.
            revisionNoteTextBox = new TextBox {
                Height = 38,
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = true,
                Padding = new Thickness(6),
                FontSize = 11,
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                Background = Brushes.White
            };
            rewriteSection.Children.Add(revisionNoteTextBox);

            Button suggestButton = CreateCardButton(azm.ben.LE(), azm.ben.Jn(), azm.ben.Cu());
            suggestButton.Margin = new Thickness(0, 6, 0, 0);
            suggestButton.Click += BtnSuggestRewrite_Click;
            rewriteSection.Children.Add(suggestButton);
            // The tooltip says each line of the note text becomes one row of a revision matrix at
            // the end of the document. The work itself happens in BtnExportMatrix_Click.
            Button notesMatrixButton = CreateCardButton("📋 Susun Matriks dari Catatan", azm.ben.Jr(), azm.ben.Cu());
            notesMatrixButton.Margin = new Thickness(0, 6, 0, 0);
            notesMatrixButton.ToolTip = "Setiap baris catatan di atas menjadi satu baris tabel matriks revisi di akhir dokumen.";
            notesMatrixButton.Click += BtnExportMatrix_Click;
            rewriteSection.Children.Add(notesMatrixButton);

            contentPanel.Children.Add(CreateSectionCard(rewriteSection));

            StackPanel statusSection = CreateSectionPanel();
            Grid statusHeaderGrid = new Grid();
            statusHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            statusHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // lblPendingCount starts with a fixed text and takes the star column, so the refresh
            // button in the Auto column stays pinned to the right edge.
            lblPendingCount = new TextBlock {
                Text = azm.ben.Le(),
                FontWeight = FontWeights.Bold,
                FontSize = 10.5,
                Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)),
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(lblPendingCount, 0);
            statusHeaderGrid.Children.Add(lblPendingCount);

            Button refreshButton = new Button {
                Content = azm.ben.jH(),
                FontSize = 10,
                Padding = new Thickness(8, 3, 8, 3),
                Background = new SolidColorBrush(Color.FromRgb(241, 245, 249)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                Cursor = System.Windows.Input.Cursors.Hand
            };
            refreshButton.Click += BtnRefreshStatus_Click;
            Grid.SetColumn(refreshButton, 1);
            statusHeaderGrid.Children.Add(refreshButton);

            statusSection.Children.Add(statusHeaderGrid);

            // panelListKomentar starts with no children. RevisionPanel_PreviewMouseLeftButtonDown
            // uses an empty Children collection as its signal to call RefreshListKomentar.
            panelListKomentar = new StackPanel {
                Margin = new Thickness(0, 6, 0, 0)
            };
            statusSection.Children.Add(panelListKomentar);
            // The tooltip says the summary lists resolved and unresolved lecturer comments and
            // counts per commenter, written at the end of the document. BtnExportSummary_Click
            // does the work.
            Button summaryButton = CreateCardButton("🧾 Sisipkan Ringkasan Komentar", azm.ben.Jn(), azm.ben.Cu());
            summaryButton.Margin = new Thickness(0, 6, 0, 0);
            summaryButton.ToolTip = "Jumlah komentar dosen (selesai, belum selesai, per pemberi komentar) ditulis di akhir dokumen.";
            summaryButton.Click += BtnExportSummary_Click;
            statusSection.Children.Add(summaryButton);

            contentPanel.Children.Add(CreateSectionCard(statusSection));

            StackPanel saveVersionSection = CreateSectionPanel();
            saveVersionSection.Children.Add(new TextBlock {
                Text = azm.ben.LF(),
                FontWeight = FontWeights.Bold,
                FontSize = 12,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 0, 0, 2)
            });
            saveVersionSection.Children.Add(new TextBlock {
                Text = azm.ben.Lf(),
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 8)
            });
            Button saveVersionButton = CreateCardButton(azm.ben.LG(), azm.ben.Jr(), azm.ben.Cu());
            saveVersionButton.FontWeight = FontWeights.Bold;
            saveVersionButton.Click += BtnSaveVersion_Click;
            saveVersionSection.Children.Add(saveVersionButton);
            contentPanel.Children.Add(CreateSectionCard(saveVersionSection));

            StackPanel loadFilesSection = CreateSectionPanel();
            loadFilesSection.Children.Add(new TextBlock {
                Text = azm.ben.Lg(),
                FontWeight = FontWeights.Bold,
                FontSize = 12,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 0, 0, 2)
            });
            loadFilesSection.Children.Add(new TextBlock {
                Text = azm.ben.LH(),
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 8)
            });
            // The load-files and advices cards each carry one bold button. Their handlers delegate
            // to other click handlers and then rebuild the comment list.
            Button loadFilesButton = CreateCardButton(azm.ben.Lh(), azm.ben.LI(), azm.ben.Cu());
            loadFilesButton.FontWeight = FontWeights.Bold;
            loadFilesButton.Click += BtnLoadFiles_Click;
            loadFilesSection.Children.Add(loadFilesButton);
            contentPanel.Children.Add(CreateSectionCard(loadFilesSection));

            StackPanel advicesSection = CreateSectionPanel();
            advicesSection.Children.Add(new TextBlock {
                Text = azm.ben.Li(),
                FontWeight = FontWeights.Bold,
                FontSize = 12,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 0, 0, 2)
            });
            advicesSection.Children.Add(new TextBlock {
                Text = azm.ben.LJ(),
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 8)
            });
            Button advicesButton = CreateCardButton(azm.ben.Lj(), azm.ben.FH(), azm.ben.Cu());
            advicesButton.FontWeight = FontWeights.Bold;
            advicesButton.Click += BtnOpenAdvices_Click;
            advicesSection.Children.Add(advicesButton);
            contentPanel.Children.Add(CreateSectionCard(advicesSection));

            scrollViewer.Content = contentPanel;
            rootGrid.Children.Add(scrollViewer);
            return rootGrid;
        }

        /// <summary>
        /// Makes a light preset button. The intent string is used both as the tooltip and as the
        /// text written into revisionNoteTextBox, so hovering shows exactly what a click will
        /// insert.
        /// </summary>
        private Button CreateIntentButton(string label, string intent) {
            Button button = new Button {
                Content = label,
                FontSize = 10,
                FontWeight = FontWeights.Medium,
                Padding = new Thickness(4, 5, 4, 5),
                Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                BorderThickness = new Thickness(1),
                Cursor = System.Windows.Input.Cursors.Hand,
                ToolTip = intent
            };
            // The anonymous delegate captures intent, so each of the six buttons keeps its own
            // text. The click replaces any text already in revisionNoteTextBox instead of
            // appending to it.
            button.Click += delegate(object obj, RoutedEventArgs eventArgs) {
                revisionNoteTextBox.Text = intent;
            };
            return button;
        }

        /// <summary>
        /// Turns the current Word selection red with strikethrough and reports the result through
        /// UpdateTrackRevisionsLabel. Nothing happens when Word is missing or no document is open.
        /// </summary>
        public void MarkSelectedTextRedStrikethrough() {
            Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) {
                return;
            }
            try {
                Selection selection = wordApp.Selection;
                // Rejects a null selection, an empty one, or one that holds only whitespace. For
                // example, a selected lone paragraph mark "\r" trims to length 0 and shows the
                // information message instead of being formatted.
                if (selection == null || string.IsNullOrEmpty(selection.Text) || selection.Text.Trim().Length == 0) {
                    System.Windows.Forms.MessageBox.Show(azm.ben.LK(), azm.ben.Lk(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }
                // Both formatting steps go inside one custom undo record, so a single Undo in Word
                // reverts them together. Failing to get or start the record is swallowed, so the
                // formatting still happens, just without grouping.
                UndoRecord undoRecord = null;
                try {
                    undoRecord = wordApp.UndoRecord;
                    if (undoRecord != null) {
                        undoRecord.StartCustomRecord(azm.ben.LL());
                    }
                }
                catch {
                }
                // Color and strikethrough are set on the selection's Font. This is plain
                // formatting, separate from Track Changes revisions.
                try {
                    selection.Font.ColorIndex = WdColorIndex.wdRed;
                    selection.Font.StrikeThrough = 1;
                    UpdateTrackRevisionsLabel(azm.ben.Ll());
                }
                finally {
                    // EndCustomRecord runs in finally, so the undo record is closed even when the
                    // formatting throws. Errors from closing it are ignored so they don't hide the
                    // original exception, which reaches the outer catch.
                    try {
                        if (undoRecord != null) {
                            undoRecord.EndCustomRecord();
                        }
                    }
                    catch {
                    }
                }
            }
            catch (Exception error) {
                System.Windows.Forms.MessageBox.Show(azm.ben.LM() + error.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Strikes the selection in red and inserts a suggestion right after it in bold green. Both
        /// edits form one undo step. The suggestion comes from revisionNoteTextBox when that box
        /// has non-blank text; otherwise it comes from an input dialog.
        /// </summary>
        public void StrikeAndSuggestImprovement() {
            Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) {
                return;
            }
            try {
                Selection selection = wordApp.Selection;
                if (selection == null || string.IsNullOrEmpty(selection.Text) || selection.Text.Trim().Length == 0) {
                    System.Windows.Forms.MessageBox.Show(azm.ben.Lm(), azm.ben.Lk(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }
                // suggestion starts as azm.ben.aK(). When the note box is used, the box is
                // overwritten with that same value, so one note is consumed by one strike.
                string suggestion = azm.ben.aK();
                if (revisionNoteTextBox != null && !string.IsNullOrEmpty(revisionNoteTextBox.Text.Trim())) {
                    suggestion = revisionNoteTextBox.Text.Trim();
                    revisionNoteTextBox.Text = azm.ben.aK();
                }
                else {
                    // The dialog path runs only when the note box is null or blank. Its return
                    // value replaces the starting value completely.
                    suggestion = TaskPaneAddin.Instance.ShowInputTeksDialog(azm.ben.LN(), azm.ben.Ln(), azm.ben.LO(), azm.ben.Lo(), azm.ben.aK());
                }

                // If the dialog was cancelled or returned nothing usable, the method returns here,
                // before the undo record opens and before the selection is touched. A null or
                // empty result, or one equal to azm.ben.V(), leaves the document unchanged.
                if (string.IsNullOrEmpty(suggestion) || suggestion == azm.ben.V()) {
                    return;
                }
                UndoRecord undoRecord = null;
                try {
                    undoRecord = wordApp.UndoRecord;
                    if (undoRecord != null) {
                        undoRecord.StartCustomRecord(azm.ben.LP());
                    }
                }
                catch {
                }
                // Strikethrough is applied to the original selection first. The inserted text then
                // gets its own formatting, so it does not inherit the red strikethrough.
                try {
                    selection.Font.ColorIndex = WdColorIndex.wdRed;
                    selection.Font.StrikeThrough = 1;
                    // insertRange and collapseRange are the same Range object. Collapsing one
                    // collapses both to the end of the selection, so assigning Text inserts the
                    // suggestion after the struck words instead of replacing them.
                    Range insertRange = selection.Range;
                    Range collapseRange = insertRange;
                    collapseRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                    // The suggestion is wrapped between the results of azm.ben.Lp() and
                    // azm.ben.LQ(). The Range then covers the new text, which is why the following
                    // Font settings affect only the insertion. StrikeThrough = 0 explicitly clears
                    // the strikethrough the new text could otherwise pick up from the neighboring
                    // struck text.
                    insertRange.Text = azm.ben.Lp() + suggestion + azm.ben.LQ();
                    insertRange.Font.ColorIndex = WdColorIndex.wdGreen;
                    insertRange.Font.Bold = 1;
                    insertRange.Font.StrikeThrough = 0;
                    UpdateTrackRevisionsLabel(azm.ben.Lq());
                }
                finally {
                    try {
                        if (undoRecord != null) {
                            undoRecord.EndCustomRecord();
                        }
                    }
                    catch {
                    }
                }
            }
            catch (Exception error) {
                System.Windows.Forms.MessageBox.Show(azm.ben.LR() + error.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Resets the selection to black, no strikethrough and not bold, as one undo step. It
        /// applies to the whole selection, so bold or colored text that was there before marking is
        /// reset as well. Both the red-struck text and the bold green suggestions come out as plain
        /// black text.
        /// </summary>
        public void ClearStrikethroughAndRestore() {
            Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) {
                return;
            }
            try {
                Selection selection = wordApp.Selection;
                if (selection == null || string.IsNullOrEmpty(selection.Text) || selection.Text.Trim().Length == 0) {
                    System.Windows.Forms.MessageBox.Show(azm.ben.Lr(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return;
                }
                UndoRecord undoRecord = null;
                try {
                    undoRecord = wordApp.UndoRecord;
                    if (undoRecord != null) {
                        undoRecord.StartCustomRecord(azm.ben.LS());
                    }
                }
                catch {
                }
                try {
                    // The color is forced to wdBlack rather than restored to any earlier value, so
                    // text that was another color before marking ends up black.
                    selection.Font.ColorIndex = WdColorIndex.wdBlack;
                    selection.Font.StrikeThrough = 0;
                    selection.Font.Bold = 0;
                    UpdateTrackRevisionsLabel(azm.ben.Ls());
                }
                finally {
                    try {
                        if (undoRecord != null) {
                            undoRecord.EndCustomRecord();
                        }
                    }
                    catch {
                    }
                }
            }
            catch (Exception error) {
                System.Windows.Forms.MessageBox.Show(azm.ben.LT() + error.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Flips Track Changes on the active document and then calls UpdateTrackRevisionsStatus so
        /// the button and label match the new state. Any failure is shown in a message box.
        /// </summary>
        public void ToggleTrackChanges() {
            Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0) {
                return;
            }
            try {
                Document document = wordApp.ActiveDocument;
                // Reading and writing the same property flips it: on becomes off and off becomes
                // on. Two quick clicks therefore return the document to its starting state.
                document.TrackRevisions = !document.TrackRevisions;
                UpdateTrackRevisionsStatus();
            }
            catch (Exception error) {
                System.Windows.Forms.MessageBox.Show(azm.ben.Lt() + error.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Expression-bodied async void wrapper that awaits SendChatMessageAsync with the given
        /// command.
        /// </summary>
        private async void RunChatCommand(string command) => await SendChatMessageAsync(command);

        private StackPanel CreateSectionPanel()
        {
            return new StackPanel { Orientation = Orientation.Vertical };
        }

        /// <summary>
        /// Wraps a section in a white card with an 8-pixel corner radius. The 10-pixel bottom
        /// margin spaces the stacked cards apart inside contentPanel.
        /// </summary>
        private System.Windows.Controls.Border CreateSectionCard(StackPanel section)
        {
            return new System.Windows.Controls.Border
            {
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(12, 10, 12, 10),
                Margin = new Thickness(0, 0, 0, 10),
                Child = section
            };
        }

        /// <summary>
        /// backgroundHex is parsed once and used for both Background and BorderBrush, so the
        /// one-pixel border blends into the fill. For example, "#4F46E5" gives a solid indigo
        /// button with no visible outline. foregroundHex is parsed separately for the text color.
        /// </summary>
        private Button CreateCardButton(string label, string backgroundHex, string foregroundHex)
        {
            Color background = (Color)ColorConverter.ConvertFromString(backgroundHex);
            return new Button
            {
                Content = label,
                FontSize = 10.5,
                FontWeight = FontWeights.SemiBold,
                Padding = new Thickness(6, 6, 6, 6),
                Background = new SolidColorBrush(background),
                Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(foregroundHex)),
                BorderBrush = new SolidColorBrush(background),
                BorderThickness = new Thickness(1),
                Cursor = Cursors.Hand
            };
        }

        /// <summary>
        /// Builds the first card's content: a title, AI review buttons in a 2x2 grid, two shortcuts
        /// to the Generator tab, and a free-text box for adding a Word comment to the selected
        /// text.
        /// </summary>
        private StackPanel CreateChapterReviewSection()
        {
            StackPanel header = CreateSectionPanel();
            header.Children.Add(new TextBlock
            {
                Text = azm.ben.bD(),
                FontWeight = FontWeights.Bold,
                FontSize = 14,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42))
            });
            header.Children.Add(new TextBlock
            {
                Text = azm.ben.bd(),
                FontSize = 10.5,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 2, 0, 0)
            });
            header.Children.Add(new TextBlock
            {
                Text = "🤖 Review Bab & Komentar",
                FontWeight = FontWeights.Bold,
                FontSize = 12,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 10, 0, 2)
            });
            header.Children.Add(new TextBlock
            {
                Text = "Letakkan kursor di dalam bab (atau blok teksnya). AI membaca bab tersebut lalu menuliskan temuannya sebagai komentar Word pada kalimat yang bersangkutan. Komentar Anda sendiri bisa ditambahkan pada teks yang diblok.",
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 8)
            });

            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The review, checklist and redaksi buttons use anonymous delegates that ignore the
            // event arguments and call the AI actions directly. The redaksi button also calls
            // RefreshListKomentar afterwards, so comments it produced appear in the list.
            Button reviewButton = CreateCardButton("🤖 Review Bab Ini", "#4F46E5", azm.ben.Cu());
            reviewButton.Click += delegate { AiAutoReviewBabLengkap(); };
            Grid.SetRow(reviewButton, 0);
            Grid.SetColumn(reviewButton, 0);
            grid.Children.Add(reviewButton);

            Button checklistButton = CreateCardButton("📋 Checklist ke Komentar", "#0F766E", azm.ben.Cu());
            checklistButton.Click += delegate { P2LCheckAllChecklist(); };
            Grid.SetRow(checklistButton, 0);
            Grid.SetColumn(checklistButton, 2);
            grid.Children.Add(checklistButton);

            Button redaksiButton = CreateCardButton("🖊 Perbaiki Redaksi Bab", azm.ben.Jx(), azm.ben.Cu());
            redaksiButton.Click += delegate { P2LApplyRedaksi(); RefreshListKomentar(); };
            Grid.SetRow(redaksiButton, 2);
            Grid.SetColumn(redaksiButton, 0);
            grid.Children.Add(redaksiButton);

            Button matrixButton = CreateCardButton(azm.ben.bq(), azm.ben.Jr(), azm.ben.Cu());
            matrixButton.Click += BtnExportVerbatimZip_Click;
            Grid.SetRow(matrixButton, 2);
            Grid.SetColumn(matrixButton, 2);
            grid.Children.Add(matrixButton);

            header.Children.Add(grid);
            // A UniformGrid with two columns gives both shortcut buttons equal width. The 3-pixel
            // right and left margins on the buttons add up to a 6-pixel gap, which matches the
            // gutters of the other grids.
            var generatorGrid = new System.Windows.Controls.Primitives.UniformGrid { Columns = 2, Margin = new Thickness(0, 6, 0, 0) };
            Button goToChecklistButton = CreateCardButton("📋 Buka Checklist Bab", "#F1F5F9", "#1E293B");
            goToChecklistButton.ToolTip = "Buka Agen Bab di tab Generator dengan checklist bab di posisi kursor.";
            goToChecklistButton.Margin = new Thickness(0, 0, 3, 0);
            goToChecklistButton.Click += btnGoToChecklist_Click;
            generatorGrid.Children.Add(goToChecklistButton);
            Button goToContextualButton = CreateCardButton("✍️ Perbaiki Paragraf (AI)", "#F1F5F9", "#1E293B");
            goToContextualButton.ToolTip = "Buka alat paragraf di tab Generator dan jalankan pada teks terpilih.";
            goToContextualButton.Margin = new Thickness(3, 0, 0, 0);
            goToContextualButton.Click += btnGoToContextual_Click;
            generatorGrid.Children.Add(goToContextualButton);
            header.Children.Add(generatorGrid);

            header.Children.Add(new TextBlock
            {
                Text = "Komentar untuk teks terpilih:",
                FontSize = 10,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(Color.FromRgb(51, 65, 85)),
                Margin = new Thickness(0, 8, 0, 3)
            });
            // commentInput is a local captured only by the add-comment delegate below, not a
            // field, so no other member reads or clears it.
            TextBox commentInput = new TextBox
            {
                Height = 38,
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = true,
                Padding = new Thickness(6),
                FontSize = 11,
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                Background = Brushes.White
            };
            header.Children.Add(commentInput);
            Button addCommentButton = CreateCardButton("💬 Tambah Komentar", azm.ben.Jn(), azm.ben.Cu());
            addCommentButton.Margin = new Thickness(0, 6, 0, 0);
            // Trims the text and refuses a blank comment with an information message. The input is
            // cleared only after ListBtnStartKomentar returns, so if that call throws, the typed
            // text stays in the box.
            addCommentButton.Click += delegate
            {
                string commentText = commentInput.Text.Trim();
                if (commentText.Length == 0)
                {
                    System.Windows.Forms.MessageBox.Show("Tulis isi komentar terlebih dahulu.", azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
                ListBtnStartKomentar(commentText);
                commentInput.Text = "";
            };
            header.Children.Add(addCommentButton);
            return header;
        }

        // A click anywhere in the revision tab brings the track-changes button in line with the document
        // (Lacak Perubahan may have been switched on Word's own ribbon meanwhile) and, the first time, loads the comment list.
        private void RevisionPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UpdateTrackRevisionsStatus();
            if (panelListKomentar != null && panelListKomentar.Children.Count == 0) RefreshListKomentar();
        }

        /// <summary>
        /// These thin handlers forward to other click handlers with the same sender and arguments.
        /// BtnStrikeSuggest_Click and BtnSuggestRewrite_Click both call BtnStrikeAndRediksi_Click,
        /// so the strike-and-suggest button and the rewrite button start the same action.
        /// </summary>
        private void BtnMarkRed_Click(object sender, RoutedEventArgs e)
        {
            BtnMarkStrikethroughWestern_Click(sender, e);
        }

        private void BtnStrikeSuggest_Click(object sender, RoutedEventArgs e)
        {
            BtnStrikeAndRediksi_Click(sender, e);
        }

        private void BtnClearMarks_Click(object sender, RoutedEventArgs e)
        {
            BtnClearLiveWestern_Click(sender, e);
        }

        private void BtnToggleTrack_Click(object sender, RoutedEventArgs e)
        {
            BtnToggleTrackWestern_Click(sender, e);
        }

        private void BtnSuggestRewrite_Click(object sender, RoutedEventArgs e)
        {
            BtnStrikeAndRediksi_Click(sender, e);
        }

        /// <summary>
        /// The comment list is rebuilt first and the track status second. The refresh button
        /// therefore updates both views, not just the comment list its card shows.
        /// </summary>
        private void BtnRefreshStatus_Click(object sender, RoutedEventArgs e)
        {
            RefreshListKomentar();
            UpdateTrackRevisionsStatus();
        }

        // saveVersionButton: saves the document, then keeps a dated copy next to it.
        private void BtnSaveVersion_Click(object sender, RoutedEventArgs e)
        {
            // Without Word or an open document, the method shows an information message and stops
            // before anything is saved.
            Word.Application wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null || wordApp.Documents.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.kP(), azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            try
            {
                Word.Document document = wordApp.ActiveDocument;
                // Word's Document.Path is empty for a document that has never been saved. In that
                // case there is no folder to put the copy in, so the user is asked to save first.
                if (string.IsNullOrEmpty(document.Path))
                {
                    System.Windows.Forms.MessageBox.Show("Simpan dokumen ini terlebih dahulu (Ctrl+S) agar versi draf dapat dibuat di folder yang sama.", azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
                // Save runs before the copy because File.Copy reads the file on disk, not Word's
                // in-memory document. Without it, unsaved edits would be missing from the version.
                document.Save();
                string extension = Path.GetExtension(document.Name);
                // The timestamp has minute precision. For example, "Bab1.docx" becomes
                // "Bab1_versi_" plus the date as yyyy-MM-dd, an underscore, the time as HHmm, and
                // ".docx". A name with no extension gets ".docx".
                string versionName = Path.GetFileNameWithoutExtension(document.Name) + "_versi_" + DateTime.Now.ToString("yyyy-MM-dd_HHmm") + (string.IsNullOrEmpty(extension) ? ".docx" : extension);
                string versionPath = Path.Combine(document.Path, versionName);
                // The overwrite flag is true, so two saves in the same minute produce the same
                // name and the second copy replaces the first without an error.
                File.Copy(document.FullName, versionPath, true);
                UpdateTrackRevisionsLabel("✓ Versi draf tersimpan: " + versionName);
                System.Windows.Forms.MessageBox.Show("Versi draf tersimpan sebagai:\n" + versionPath, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
            catch (Exception error)
            {
                System.Windows.Forms.MessageBox.Show("Gagal menyimpan versi draf: " + error.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        // loadFilesButton: the lecturer's file is opened and compared in the document comparison dialog.
        private void BtnLoadFiles_Click(object sender, RoutedEventArgs e)
        {
            // RefreshListKomentar runs as soon as the compare handler returns, so the list shows
            // the comments present in the active document at that moment.
            BtnCompareDocs_Click(sender, e);
            RefreshListKomentar();
        }

        // advicesButton: the lecturer's comments become the worklist of the revision fixer.
        private void BtnOpenAdvices_Click(object sender, RoutedEventArgs e)
        {
            // As with loading files, the comment list is rebuilt after the revision-fixer handler
            // returns.
            BtnOpenRevisionFixer_Click(sender, e);
            RefreshListKomentar();
        }
    }
}
