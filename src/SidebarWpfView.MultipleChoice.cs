/*
 * Adds and removes numbering on Word paragraphs and runs the multiple-choice and
 * paragraph-numbering controls of the sidebar. FormatNumberingParagrafCore walks the paragraphs of
 * a selection, strips a leading number found by a pattern, writes a new prefix built with
 * ToLetterNumber or ToRomanNumeral and sets a hanging indent, all inside one custom undo record
 * with screen updating off. BuildAppUiStackPanel creates the numbering card and stores its
 * dropdowns, progress bar, status text and score rows in fields. btnApplySmart_Click reads those
 * dropdowns, scores the target paragraphs before changing them, selects the target, calls the core
 * method and then fills the card, and btnSelengkapnya_Click shows the card's texts in a message
 * box. The two ApplyMultipleChoiceFormat methods read other sidebar controls, pass them to
 * FormatPilihanGandaCore and show its result in txtPGStatus.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Text.RegularExpressions;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Sidebar WPF untuk format nomor paragraf dan pilihan ganda.
    /// </summary>
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        #region Format Penomoran dan Pilihan Ganda

        /// <summary>
        /// Numbers or un-numbers the selected paragraphs in place and returns a status string
        /// rather than throwing. styleKey picks the prefix shape, and one key value switches on
        /// remove-only mode. Callers tell the exception path apart by checking whether the result
        /// starts with azm.ben.v().
        /// </summary>
        public static string FormatNumberingParagrafCore(Word.Application wordApp, Word.Document doc, Word.Selection sel, string styleKey)
        {
            // A missing COM object ends the call before an undo record is opened, so nothing needs
            // closing on this path.
            if (wordApp == null || doc == null || sel == null || sel.Paragraphs == null)
            {
                return azm.ben.EX();
            }

            // Declared outside the try so that the finally block closes the same record. It stays
            // null if the host has no undo record or starting one throws, and the edits are then
            // recorded step by step.
            Word.UndoRecord undoRecord = null;
            try
            {
                undoRecord = wordApp.UndoRecord;
                if (undoRecord != null)
                {
                    undoRecord.StartCustomRecord(azm.ben.Ex());
                }
            }
            catch
            {
            }

            try
            {
                // Screen updating is off so that each delete and insert doesn't repaint. It is
                // switched back on after the loop and again in the catch block.
                wordApp.ScreenUpdating = false;

                // The COM collection is copied into a list so that it can be swapped for the block
                // found below and indexed while the document text changes.
                List<Word.Paragraph> paragraphs = new List<Word.Paragraph>();
                foreach (Word.Paragraph paragraph in sel.Paragraphs)
                {
                    paragraphs.Add(paragraph);
                }

                if (paragraphs.Count == 0)
                {
                    return azm.ben.EY();
                }

                // When the selection is a single paragraph whose text is empty once the three
                // marks are removed, the target becomes the run of non-empty paragraphs directly
                // above it. Placing the cursor on the empty line after a list therefore numbers
                // that list.
                if (paragraphs.Count == 1)
                {
                    string singleText = (paragraphs[0].Range.Text ?? azm.ben.aK())
                        .Replace(azm.ben.BL(), azm.ben.aK())
                        .Replace(azm.ben.Bl(), azm.ben.aK())
                        .Replace(azm.ben.Bm(), azm.ben.aK())
                        .Trim();
                    if (string.IsNullOrEmpty(singleText))
                    {
                        List<Word.Paragraph> block = new List<Word.Paragraph>();
                        Word.Paragraph previous = paragraphs[0].Previous();
                        // Walks backward until an empty paragraph or the document start. For the
                        // lines "x", "", "y", "z", "" with the cursor on the last one, the block
                        // is "z" and "y".
                        while (previous != null)
                        {
                            string previousText = (previous.Range.Text ?? azm.ben.aK())
                                .Replace(azm.ben.BL(), azm.ben.aK())
                                .Replace(azm.ben.Bl(), azm.ben.aK())
                                .Replace(azm.ben.Bm(), azm.ben.aK())
                                .Trim();
                            if (string.IsNullOrEmpty(previousText))
                            {
                                break;
                            }
                            block.Add(previous);
                            previous = previous.Previous();
                        }
                        // If the paragraph above is empty or absent, the block stays empty and the
                        // list keeps the lone empty paragraph, which later gets a placeholder.
                        if (block.Count > 0)
                        {
                            // The walk collects paragraphs bottom-up, so the block is flipped into
                            // document order and number 1 lands on the top paragraph.
                            block.Reverse();
                            paragraphs = block;
                        }
                    }
                }

                Regex existingNumber = new Regex(azm.ben.Ey(), RegexOptions.IgnoreCase);
                // In remove-only mode old numbers are deleted and each paragraph gets a plain
                // first-line indent instead of a new prefix.
                bool removeOnly = string.Equals(styleKey, azm.ben.EZ(), StringComparison.OrdinalIgnoreCase);
                // number advances only when a prefix is written, so empty paragraphs in the middle
                // use up no number: "p", "", "q" become 1 and 2. processed counts every paragraph
                // changed in either mode and goes into the returned message.
                int number = 1;
                int processed = 0;

                for (int i = 0; i < paragraphs.Count; i++)
                {
                    Word.Paragraph para = paragraphs[i];
                    Word.Range range = para.Range;
                    string rawText = range.Text ?? azm.ben.aK();
                    string cleanText = rawText
                        .Replace(azm.ben.BL(), azm.ben.aK())
                        .Replace(azm.ben.Bl(), azm.ben.aK())
                        .Replace(azm.ben.Bm(), azm.ben.aK())
                        .Trim();

                    if (!string.IsNullOrEmpty(cleanText))
                    {
                        // The pattern runs on the raw text. The deleted span starts at the
                        // paragraph start and is match.Length characters long, so the old prefix
                        // is gone before the new one is inserted and numbers don't pile up on
                        // repeated runs.
                        Match match = existingNumber.Match(rawText);
                        if (match.Success)
                        {
                            Word.Range oldNumber = range.Duplicate;
                            oldNumber.End = oldNumber.Start + match.Length;
                            oldNumber.Delete();
                        }

                        if (!removeOnly)
                        {
                            // The key is upper-cased before comparison, so style keys match
                            // regardless of case. A null key, or one matching no branch, falls
                            // back to the plain number with the azm.ben.ed() suffix.
                            string key = (styleKey ?? azm.ben.aK()).ToUpperInvariant();
                            string prefix;
                            if (key == azm.ben.Ez())
                                prefix = number + azm.ben.ed();
                            else if (key == azm.ben.eA())
                                prefix = ToLetterNumber(number) + azm.ben.ed();
                            else if (key == azm.ben.ea())
                                prefix = number + azm.ben.eE();
                            else if (key == azm.ben.eB())
                                prefix = ToLetterNumber(number) + azm.ben.eE();
                            else if (key == azm.ben.eb())
                                prefix = ToLetterNumber(number).ToUpperInvariant() + azm.ben.ed();
                            else if (key == azm.ben.eC())
                                prefix = azm.ben.ee() + number + azm.ben.eE();
                            else if (key == azm.ben.ec())
                                prefix = azm.ben.ee() + ToLetterNumber(number) + azm.ben.eE();
                            else if (key == azm.ben.eD())
                                prefix = ToRomanNumeral(number) + azm.ben.ed();
                            else
                                prefix = number + azm.ben.ed();

                            // A duplicate collapsed to the paragraph start makes the Text
                            // assignment an insert before the content instead of a replacement of
                            // the whole paragraph.
                            Word.Range insertAt = range.Duplicate;
                            insertAt.Collapse(Word.WdCollapseDirection.wdCollapseStart);
                            insertAt.Text = prefix;
                            try
                            {
                                // An 18 pt left indent with a −18 pt first line is a hanging
                                // indent: the prefix sits at the margin, and the single tab stop
                                // at 18 pt lines the text up with its wrapped lines. Formatting
                                // errors are swallowed, so the inserted prefix stays even if
                                // indenting fails.
                                para.Format.LeftIndent = 18f;
                                para.Format.FirstLineIndent = -18f;
                                para.Format.TabStops.ClearAll();
                                para.Format.TabStops.Add(18f, Word.WdTabAlignment.wdAlignTabLeft, Word.WdTabLeader.wdTabLeaderSpaces);
                            }
                            catch
                            {
                            }
                            number++;
                        }
                        else
                        {
                            try
                            {
                                // Remove mode clears the hanging layout: no left indent, a 28.35
                                // pt first-line indent (1 cm) and no tab stops left over from
                                // numbering.
                                para.Format.LeftIndent = 0f;
                                para.Format.FirstLineIndent = 28.35f;
                                para.Format.TabStops.ClearAll();
                            }
                            catch
                            {
                            }
                        }
                        processed++;
                    }
                    else if (!removeOnly && paragraphs.Count == 1)
                    {
                        // An empty paragraph is changed only when it is the whole target, which
                        // means the upward search found nothing. It gets a fixed placeholder
                        // picked by the same key list, azm.ben.eF() for unknown keys, plus the
                        // same hanging indent.
                        string emptyKey = (styleKey ?? azm.ben.aK()).ToUpperInvariant();
                        string placeholder = azm.ben.eF();
                        if (emptyKey == azm.ben.eA())
                            placeholder = azm.ben.ef();
                        else if (emptyKey == azm.ben.ea())
                            placeholder = azm.ben.eG();
                        else if (emptyKey == azm.ben.eB())
                            placeholder = azm.ben.eg();
                        else if (emptyKey == azm.ben.eb())
                            placeholder = azm.ben.eH();
                        else if (emptyKey == azm.ben.eC())
                            placeholder = azm.ben.eh();
                        else if (emptyKey == azm.ben.ec())
                            placeholder = azm.ben.eI();
                        else if (emptyKey == azm.ben.eD())
                            placeholder = azm.ben.ei();

                        Word.Range insertAt = range.Duplicate;
                        insertAt.Collapse(Word.WdCollapseDirection.wdCollapseStart);
                        insertAt.Text = placeholder;
                        try
                        {
                            para.Format.LeftIndent = 18f;
                            para.Format.FirstLineIndent = -18f;
                            para.Format.TabStops.ClearAll();
                            para.Format.TabStops.Add(18f, Word.WdTabAlignment.wdAlignTabLeft, Word.WdTabLeader.wdTabLeaderSpaces);
                        }
                        catch
                        {
                        }
                        processed++;
                    }
                }

                // Reached only when the loop finishes. A processed count of 0 means every target
                // paragraph was empty and nothing was written.
                wordApp.ScreenUpdating = true;
                if (processed == 0)
                {
                    return azm.ben.eJ();
                }
                // The processed count fills the azm.ben.Ew() template. Callers treat any result
                // without the error prefix as this success text.
                return string.Format(azm.ben.Ew(), processed);
            }
            catch (Exception ex)
            {
                // A COM exception ends the whole pass. Paragraphs already changed stay changed but
                // sit in the same undo record, and the returned text is azm.ben.v() followed by
                // the exception message.
                try
                {
                    wordApp.ScreenUpdating = true;
                }
                catch
                {
                }
                return azm.ben.v() + ex.Message;
            }
            finally
            {
                // Runs on every path, including the early returns inside the try, so the custom
                // record is closed and one Undo reverts the whole pass.
                try
                {
                    if (undoRecord != null)
                    {
                        undoRecord.EndCustomRecord();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Turns a positive number into a letter sequence in the order a, b … z, aa, ab, like
        /// spreadsheet columns. Numbers of 0 or less return azm.ben.ej() instead.
        /// </summary>
        private static string ToLetterNumber(int value)
        {
            if (value <= 0)
            {
                return azm.ben.ej();
            }
            string result = azm.ben.aK();
            for (; value > 0; value /= 26)
            {
                // Decrementing before each letter makes the base-26 digits run 1 to 26 instead of
                // 0 to 25. So 26 gives 'z' in one step, and 27 gives 26 → 'a', then 27/26 = 1,
                // then 0 → 'a', putting two a's in front of the starting string.
                value--;
                result = (char)('a' + value % 26) + result;
            }
            return result;
        }

        /// <summary>
        /// Greedy conversion to Roman form. Values outside 1 to 3999 come back as plain decimal
        /// digits, so numbering still produces a prefix for them.
        /// </summary>
        private static string ToRomanNumeral(int value)
        {
            if (value <= 0 || value > 3999)
            {
                return value.ToString();
            }
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            // Each symbol pairs by index with the number at the same position in values, so both
            // arrays must keep the same length and order.
            string[] symbols =
            {
                azm.ben.eK(), azm.ben.ek(), azm.ben.eL(), azm.ben.el(), azm.ben.eM(),
                azm.ben.em(), azm.ben.eN(), azm.ben.en(), azm.ben.eO(), azm.ben.eo(),
                azm.ben.eP(), azm.ben.ep(), azm.ben.eQ()
            };
            string result = azm.ben.aK();
            // Repeatedly takes the largest value that still fits. For 1994 it takes 1000, 900, 90
            // and 4 and appends their symbols in that order.
            for (int i = 0; i < values.Length; i++)
            {
                while (value >= values[i])
                {
                    result += symbols[i];
                    value -= values[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Sends the active selection to FormatPilihanGandaCore with a fixed option count of four.
        /// It does nothing when Word or an open document is missing.
        /// </summary>
        private void ApplyMultipleChoiceFormat()
        {
            Word.Application app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0)
            {
                return;
            }
            Word.Document doc = app.ActiveDocument;
            Word.Selection sel = app.Selection;
            // A missing combo box gives style index 0, and a missing check box counts as
            // unchecked.
            int styleIndex = cbRomawiPrelim != null ? cbRomawiPrelim.SelectedIndex : 0;
            bool lowerCase = chkNomorSoal != null && chkNomorSoal.IsChecked == true;
            bool period = chkAutoIndent != null && chkAutoIndent.IsChecked == true;
            string result = FormatPilihanGandaCore(app, doc, sel, azm.ben.eq(), styleIndex, 4, lowerCase, period);
            if (txtPGStatus != null)
            {
                // The success-prefix test runs first. A success result shows everything after its
                // first eight characters inside the azm.ben.er() template. The error result shows
                // everything after its first six characters, and any other result leaves the
                // status text as it was.
                if (result.StartsWith(azm.ben.eR()))
                {
                    txtPGStatus.Text = string.Format(azm.ben.er(), result.Substring(8));
                    return;
                }
                if (result.StartsWith(azm.ben.v()))
                {
                    txtPGStatus.Text = result.Substring(6);
                }
            }
        }

        /// <summary>
        /// Works like ApplyMultipleChoiceFormat, but the option count comes from cbGayaAngka: index
        /// 1 gives five, index 2 gives three, and anything else, including a missing or unselected
        /// box, gives four. The last flag is always true here.
        /// </summary>
        private void ApplyMultipleChoiceFormatWithOptionCount()
        {
            Word.Application app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0)
            {
                return;
            }
            Word.Document doc = app.ActiveDocument;
            Word.Selection sel = app.Selection;
            int styleIndex = cbRomawiPrelim != null ? cbRomawiPrelim.SelectedIndex : 0;
            int optionCount = 4;
            if (cbGayaAngka != null)
            {
                if (cbGayaAngka.SelectedIndex == 1)
                {
                    optionCount = 5;
                }
                else if (cbGayaAngka.SelectedIndex == 2)
                {
                    optionCount = 3;
                }
            }
            bool lowerCase = chkNomorSoal != null && chkNomorSoal.IsChecked == true;
            string result = FormatPilihanGandaCore(app, doc, sel, azm.ben.Eu(), styleIndex, optionCount, lowerCase, true);
            if (txtPGStatus != null)
            {
                if (result.StartsWith(azm.ben.eR()))
                {
                    // Same prefix handling as ApplyMultipleChoiceFormat, but the success text uses
                    // the azm.ben.eS() template.
                    txtPGStatus.Text = string.Format(azm.ben.eS(), result.Substring(8));
                    return;
                }
                if (result.StartsWith(azm.ben.v()))
                {
                    txtPGStatus.Text = result.Substring(6);
                }
            }
        }
        #endregion

        #region Konstruksi UI WPF

        /// <summary>
        /// Builds the numbering card: a title and hint, two dropdowns side by side, the apply
        /// button, a hidden progress bar, a status line, and a result panel that stays hidden until
        /// a run succeeds.
        /// </summary>
        private StackPanel BuildAppUiStackPanel()
        {
            StackPanel root = BuildOuterTabPanel();

            root.Children.Add(new TextBlock
            {
                Text = "Format Otomatis",
                FontWeight = FontWeights.Bold,
                FontSize = 12,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 0, 0, 2)
            });

            root.Children.Add(new TextBlock
            {
                Text = "Pilih format penomoran dan cakupan dokumen yang akan diproses.",
                FontSize = 10,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 8)
            });

            Grid grid = new Grid { Margin = new Thickness(0, 0, 0, 6) };
            // The 6-pixel middle column is a gutter, and the format column is slightly wider than
            // the scope column (1.1 star against 1).
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            StackPanel sp1 = new StackPanel();
            sp1.Children.Add(new TextBlock
            {
                Text = "Format Penomoran",
                FontSize = 10,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 65, 85)),
                Margin = new Thickness(0, 0, 0, 2)
            });
            // The order of these three items must match styleKeys and stylePatterns in
            // btnApplySmart_Click, which index both arrays by SelectedIndex.
            numberingFormatDropdown = new ModernDropdown();
            numberingFormatDropdown.Items.Add("1. 2. 3.");
            numberingFormatDropdown.Items.Add("(1) (2) (3)");
            numberingFormatDropdown.Items.Add("a. b. c.");
            numberingFormatDropdown.SelectedIndex = 0;
            sp1.Children.Add(numberingFormatDropdown);
            Grid.SetColumn(sp1, 0);
            grid.Children.Add(sp1);

            StackPanel sp3 = new StackPanel();
            sp3.Children.Add(new TextBlock
            {
                Text = "Sasaran Proses",
                FontSize = 10,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 65, 85)),
                Margin = new Thickness(0, 0, 0, 2)
            });
            // btnApplySmart_Click reads index 1 as the selection, index 2 as the block starting at
            // the first selected paragraph, and any other index as the whole document.
            numberingScopeDropdown = new ModernDropdown();
            numberingScopeDropdown.Items.Add("Semua Dokumen");
            numberingScopeDropdown.Items.Add("Paragraf Terpilih");
            numberingScopeDropdown.Items.Add("Pilihan Pertama");
            numberingScopeDropdown.SelectedIndex = 0;
            sp3.Children.Add(numberingScopeDropdown);
            Grid.SetColumn(sp3, 2);
            grid.Children.Add(sp3);

            root.Children.Add(grid);

            applyNumberingButton = BuildSmallButton("Terapkan Format Paragraf", azm.ben.ex(), azm.ben.Cu());
            applyNumberingButton.FontWeight = FontWeights.Bold;
            applyNumberingButton.Click += btnApplySmart_Click;
            root.Children.Add(applyNumberingButton);

            // Starts collapsed and becomes visible only around the call to the core method.
            numberingProgressBar = new System.Windows.Controls.ProgressBar { Height = 3, Margin = new Thickness(0, 6, 0, 2), Visibility = Visibility.Collapsed, Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(67, 56, 202)) };
            root.Children.Add(numberingProgressBar);

            numberingStatusTextBlock = new TextBlock { Text = "Menunggu proses...", FontSize = 10, Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)), Margin = new Thickness(0, 3, 0, 6), TextWrapping = TextWrapping.Wrap };
            root.Children.Add(numberingStatusTextBlock);

            // Collapsed until a successful run shows it. A later error hides it again, so old
            // scores are never shown next to a new error.
            numberingResultBorder = new Border
            {
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252)),
                BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(10),
                Margin = new Thickness(0, 4, 0, 0),
                Visibility = Visibility.Collapsed
            };
            StackPanel dp = new StackPanel();

            Border wm = new Border
            {
                Background = new LinearGradientBrush(System.Windows.Media.Color.FromRgb(240, 253, 244), System.Windows.Media.Color.FromRgb(236, 253, 245), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)),
                BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(187, 247, 208)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(10, 8, 10, 8),
                Margin = new Thickness(0, 0, 0, 8)
            };
            Grid wgrid = new Grid();
            wgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            wgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });
            wgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // "98", "Mode Aman" and the texts below are only initial values. btnApplySmart_Click
            // overwrites all of them before the panel is first shown.
            numberingScoreTextBlock = new TextBlock
            {
                Text = "98",
                FontSize = 30,
                FontWeight = FontWeights.ExtraBold,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(22, 101, 52)),
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(numberingScoreTextBlock, 0);
            wgrid.Children.Add(numberingScoreTextBlock);

            StackPanel wtext = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
            numberingVerdictTextBlock = new TextBlock
            {
                Text = "Mode Aman",
                FontWeight = FontWeights.Bold,
                FontSize = 11,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(21, 128, 61))
            };
            wtext.Children.Add(numberingVerdictTextBlock);
            numberingSummaryTextBlock = new TextBlock
            {
                Text = "Kata kunci tersedia. Dokumen akan diproses secara lokal.",
                FontSize = 9.5,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(71, 85, 105)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 2, 0, 0)
            };
            wtext.Children.Add(numberingSummaryTextBlock);
            Grid.SetColumn(wtext, 2);
            wgrid.Children.Add(wtext);

            wm.Child = wgrid;
            dp.Children.Add(wm);

            dp.Children.Add(new TextBlock
            {
                Text = "Faktor Penentu",
                FontWeight = FontWeights.SemiBold,
                FontSize = 10.5,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(30, 41, 59)),
                Margin = new Thickness(0, 2, 0, 4)
            });

            // Each CreateScoreRow call returns, through its out parameters, the bar and percent
            // label that btnApplySmart_Click fills and btnSelengkapnya_Click reads, in this row
            // order.
            dp.Children.Add(CreateScoreRow("Keterbatasan Sumber Daya", out resourceLimitProgressBar, out resourceLimitTextBlock));
            dp.Children.Add(CreateScoreRow("Pemilihan Model", out modelChoiceProgressBar, out modelChoiceTextBlock));
            dp.Children.Add(CreateScoreRow("Kompleksitas Respons", out responseComplexityProgressBar, out responseComplexityTextBlock));
            dp.Children.Add(CreateScoreRow("Distribusi Konteks", out contextDistributionProgressBar, out contextDistributionTextBlock));
            dp.Children.Add(CreateScoreRow("Risiko Akurasi", out accuracyRiskProgressBar, out accuracyRiskTextBlock));

            Border rb = new Border
            {
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(254, 252, 232)),
                BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(254, 240, 138)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(5),
                Padding = new Thickness(8, 6, 8, 6),
                Margin = new Thickness(0, 8, 0, 8)
            };
            StackPanel rp = new StackPanel();
            rp.Children.Add(new TextBlock
            {
                Text = "Alasan Risiko:",
                FontWeight = FontWeights.Bold,
                FontSize = 10.5,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(133, 77, 14)),
                Margin = new Thickness(0, 0, 0, 3)
            });
            numberingRiskReasonTextBlock = new TextBlock
            {
                Text = "Dokumen dapat dipindai secara lokal karena kata kunci ujian terdeteksi.",
                FontSize = 10,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(66, 32, 6)),
                TextWrapping = TextWrapping.Wrap,
                LineHeight = 15
            };
            rp.Children.Add(numberingRiskReasonTextBlock);
            rb.Child = rp;
            dp.Children.Add(rb);

            // The button sits inside the result panel, so it can only be clicked after a
            // successful run.
            numberingDetailsButton = BuildSmallButton("Lihat Penjelasan Lengkap", azm.ben.CZ(), azm.ben.Cu());
            numberingDetailsButton.FontWeight = FontWeights.Bold;
            numberingDetailsButton.ToolTip = "Lihat analisis rinci otomatis di kanan";
            numberingDetailsButton.Click += btnSelengkapnya_Click;
            dp.Children.Add(numberingDetailsButton);

            numberingResultBorder.Child = dp;
            root.Children.Add(numberingResultBorder);

            return root;
        }
        #endregion

        // "Terapkan Format Paragraf": menomori paragraf sasaran (numberingFormatDropdown: format nomor, numberingScopeDropdown: cakupan) dengan FormatNumberingParagrafCore,
        // lalu menampilkan pemeriksaan lokal atas paragraf itu: skor, status, lima faktor, dan alasan risikonya.
        private void btnApplySmart_Click(object sender, RoutedEventArgs e)
        {
            // Without Word or an open document the handler only sets a status message, and nothing
            // is scored or changed.
            Word.Application app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0)
            {
                numberingStatusTextBlock.Text = "Dokumen Word belum dibuka.";
                return;
            }
            Word.Document doc = app.ActiveDocument;
            Word.Selection sel = app.Selection;
            string[] styleKeys = { azm.ben.Ez(), azm.ben.eC(), azm.ben.eA() };
            // Any index outside 1 to 2, including −1 when nothing is selected, maps to 0. This
            // keeps styleIndex valid for both styleKeys and stylePatterns.
            int styleIndex = numberingFormatDropdown != null && numberingFormatDropdown.SelectedIndex > 0 && numberingFormatDropdown.SelectedIndex < styleKeys.Length ? numberingFormatDropdown.SelectedIndex : 0;
            int scope = numberingScopeDropdown != null ? numberingScopeDropdown.SelectedIndex : 0;
            // Strips the \r, \n and \a marks Word keeps in paragraph and table-cell text, so
            // emptiness and word counts see only the content.
            Func<string, string> bersih = t => (t ?? string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\a", string.Empty).Trim();

            Word.Range target;
            if (scope == 1)
            {
                target = sel.Range;
            }
            else if (scope == 2)
            {
                // Word collections start at 1, so [1] is the first selected paragraph. The range
                // then grows forward while the next paragraph is non-empty, stopping at the first
                // empty one or at the document end.
                Word.Paragraph first = sel.Paragraphs[1];
                Word.Paragraph last = first;
                for (Word.Paragraph next = first.Next(); next != null && bersih(next.Range.Text).Length > 0; next = next.Next())
                {
                    last = next;
                }
                target = doc.Range(first.Range.Start, last.Range.End);
            }
            else
            {
                target = doc.Content;
            }

            // Only non-empty paragraphs are scored, just as the core method skips empty ones. The
            // scan runs before formatting, so the counts describe the numbers already in the text.
            List<string> lines = new List<string>();
            foreach (Word.Paragraph para in target.Paragraphs)
            {
                string t = bersih(para.Range.Text);
                if (t.Length > 0) lines.Add(t);
            }
            // Math.Max keeps the share division below from dividing by zero.
            int total = Math.Max(1, doc.Paragraphs.Count);
            Regex existingNumber = new Regex(azm.ben.Ey(), RegexOptions.IgnoreCase);
            // Each pattern lines up by index with styleKeys: up to three digits with "." or ")",
            // digits in parentheses, or one lower-case letter with "." or ")". A numbered line
            // matching the chosen pattern counts as already in the selected style.
            string[] stylePatterns = { @"^\s*\d{1,3}[.)]", @"^\s*\(\d{1,3}\)", @"^\s*[a-z][.)]" };
            int numbered = 0, sameStyle = 0, longParas = 0, examLines = 0, optionLines = 0;
            bool afterQuestion = false;
            foreach (string t in lines)
            {
                if (existingNumber.IsMatch(t))
                {
                    numbered++;
                    if (Regex.IsMatch(t, stylePatterns[styleIndex])) sameStyle++;
                }
                // A paragraph with more than 40 space- or tab-separated words counts as long.
                if (t.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length > 40) longParas++;
                int letter;
                string body;
                // A line counts as an answer option only if an earlier line passed
                // IsQuestionOrDialogueLine, TryParseOptionLine accepts it, and it doesn't start
                // with a digit (optionally after "("). afterQuestion is never reset. Each line
                // adds to at most one of optionLines and examLines, so their sum never exceeds the
                // line count.
                if (afterQuestion && TryParseOptionLine(t, out letter, out body) && !Regex.IsMatch(t, @"^\s*\(?\d"))
                {
                    optionLines++;
                }
                else if (IsQuestionOrDialogueLine(t))
                {
                    examLines++;
                    afterQuestion = true;
                }
            }

            if (numberingProgressBar != null) numberingProgressBar.Visibility = Visibility.Visible;
            numberingStatusTextBlock.Text = "Memproses penomoran...";
            // The core method reads paragraphs from the selection, so the target is selected first
            // and app.Selection is fetched again instead of reusing sel.
            target.Select();
            string result = FormatNumberingParagrafCore(app, doc, app.Selection, styleKeys[styleIndex]);
            if (numberingProgressBar != null) numberingProgressBar.Visibility = Visibility.Collapsed;
            // On the error result the text after its first six characters becomes the status, and
            // the result card is hidden.
            if (result.StartsWith(azm.ben.v()))
            {
                numberingStatusTextBlock.Text = result.Substring(6);
                numberingResultBorder.Visibility = Visibility.Collapsed;
                return;
            }
            // Any other result is treated as success, and the text after its first eight
            // characters fills the count slot. The format name shown is the dropdown's selected
            // item.
            numberingStatusTextBlock.Text = string.Format("{0} paragraf dinomori dengan format {1}.", result.Substring(8), numberingFormatDropdown != null ? numberingFormatDropdown.SelectedItem : styleKeys[styleIndex]);

            int n = Math.Max(1, lines.Count);
            // Percentages use integer division, so they truncate. 12 scored lines in a
            // 40-paragraph document give a share of 30. For match, 3 of 4 old numbers in the
            // chosen style give 75, and no old numbers at all give 100.
            int share = Math.Min(100, lines.Count * 100 / total);
            int match = numbered == 0 ? 100 : sameStyle * 100 / numbered;
            int complexity = longParas * 100 / n;
            int context = (examLines + optionLines) * 100 / n;
            // A long line can also be an option line, so the sum can exceed n and is capped at
            // 100. Example: 10 lines, 1 long and 2 options give risk 30, score 70 and the verdict
            // "Perlu Dicek" in amber.
            int risk = Math.Min(100, (longParas + optionLines) * 100 / n);
            resourceLimitProgressBar.Value = share; resourceLimitTextBlock.Text = share + "%";
            modelChoiceProgressBar.Value = match; modelChoiceTextBlock.Text = match + "%";
            responseComplexityProgressBar.Value = complexity; responseComplexityTextBlock.Text = complexity + "%";
            contextDistributionProgressBar.Value = context; contextDistributionTextBlock.Text = context + "%";
            accuracyRiskProgressBar.Value = risk; accuracyRiskTextBlock.Text = risk + "%";
            numberingScoreTextBlock.Text = (100 - risk).ToString();
            // Below 20 gives the green verdict, 20 to 49 amber and 50 or more red. The score text
            // takes the same brush.
            numberingVerdictTextBlock.Text = risk < 20 ? "Mode Aman" : risk < 50 ? "Perlu Dicek" : "Berisiko";
            numberingVerdictTextBlock.Foreground = new SolidColorBrush(risk < 20 ? System.Windows.Media.Color.FromRgb(21, 128, 61) : risk < 50 ? System.Windows.Media.Color.FromRgb(180, 83, 9) : System.Windows.Media.Color.FromRgb(185, 28, 28));
            numberingScoreTextBlock.Foreground = numberingVerdictTextBlock.Foreground;
            numberingSummaryTextBlock.Text = (examLines + optionLines > 0
                ? string.Format("Kata kunci ujian terdeteksi ({0} baris soal, {1} baris opsi). ", examLines, optionLines)
                : "Tidak ada kata kunci ujian. ")
                + string.Format("{0} dari {1} paragraf diproses secara lokal.", lines.Count, doc.Paragraphs.Count);

            // Each nonzero count adds one sentence. numbered > sameStyle means some old numbers in
            // another style were replaced. With no reasons, a fixed all-clear text is shown.
            List<string> reasons = new List<string>();
            if (optionLines > 0) reasons.Add(string.Format("{0} baris opsi jawaban (A., B., ...) ikut dinomori; rapikan opsi dengan panel Pilihan Ganda.", optionLines));
            if (longParas > 0) reasons.Add(string.Format("{0} paragraf panjang (lebih dari 40 kata) ikut dinomori; periksa apakah itu paragraf isi.", longParas));
            if (numbered > sameStyle) reasons.Add(string.Format("{0} nomor lama bergaya lain diganti dengan format yang dipilih.", numbered - sameStyle));
            numberingRiskReasonTextBlock.Text = reasons.Count > 0 ? string.Join(" ", reasons) : "Semua paragraf sasaran pendek dan bukan opsi jawaban, sehingga penomoran aman.";
            // Copies this run's values and displayed texts into report fields. Risk is stored
            // twice, in numberingRiskPercent and numberingReportRiskPercent, and the error count
            // is long lines plus option lines.
            numberingReportDocumentName = doc.Name; numberingRiskPercent = risk; numberingReportErrorCount = longParas + optionLines; numberingSharePercent = share; numberingReportStyleMatchPercent = match; numberingReportLongParagraphPercent = complexity; numberingReportQuestionLinePercent = context; numberingReportRiskPercent = risk;
            numberingReportRiskLabel = numberingVerdictTextBlock.Text; numberingReportDetectionSummary = numberingSummaryTextBlock.Text; numberingReportStatusText = numberingStatusTextBlock.Text; numberingReportRiskReasons = numberingRiskReasonTextBlock.Text;
            numberingResultBorder.Visibility = Visibility.Visible;
        }

        // "Lihat Penjelasan Lengkap": rincian pemeriksaan terakhir yang ditampilkan di kartu hasil.
        private void btnSelengkapnya_Click(object sender, RoutedEventArgs e)
        {
            // Built from the labels' current texts rather than the report fields, so it repeats
            // exactly what the card shows from the last successful run.
            string detail = string.Format(
                "Skor: {0} ({1})\n{2}\n\nFaktor Penentu:\n" +
                "- Keterbatasan Sumber Daya (bagian dokumen yang diproses): {3}\n" +
                "- Pemilihan Model (nomor lama yang sudah sesuai format): {4}\n" +
                "- Kompleksitas Respons (paragraf panjang): {5}\n" +
                "- Distribusi Konteks (baris soal dan opsi): {6}\n" +
                "- Risiko Akurasi (paragraf yang mungkin tidak seharusnya dinomori): {7}\n\n" +
                "Alasan Risiko:\n{8}",
                numberingScoreTextBlock.Text, numberingVerdictTextBlock.Text, numberingSummaryTextBlock.Text, resourceLimitTextBlock.Text, modelChoiceTextBlock.Text, responseComplexityTextBlock.Text, contextDistributionTextBlock.Text, accuracyRiskTextBlock.Text, numberingRiskReasonTextBlock.Text);
            MessageBox.Show(detail, "Format Otomatis", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
