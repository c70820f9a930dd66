/*
 * Builds the result cards that the sidebar conversation shows, and wires their buttons to Word
 * formatting actions. ShowSimpleCard and ShowScanningCard each record the bot text in chatHistory,
 * trimmed to the latest twelve entries. Each then replaces the given border's content with a
 * freshly built StackPanel and queues a scroll to the bottom of the conversation. Buttons made by
 * CreateModernButton call ConfigStyleHelper.ApplyLayerStyle on the document that currentDoc
 * returns, or call ApplyImageLayerTemplate, which resizes the selected inline pictures and inserts
 * the cleaned result text as a centered caption below them. The string helpers strip code fences,
 * quotes, button tags and markdown markers from model text, and spot fragments of JSON output.
 */
namespace AsistenSkripsi.TaskPane {
    public partial class SidebarWpfView : System.Windows.Controls.UserControl {

        /// <summary>
        /// Builds up to three blocks: a grey box holding textToShow, a green box holding
        /// textToShowForButtons, and below it a bubble of formatting buttons. The button bubble
        /// appears only when textToShowForButtons is non-empty, and isCaptionFig adds the caption
        /// button to it. Whatever targetBorder held before is replaced.
        /// </summary>
        private void ShowSimpleCard(System.Windows.Controls.Border targetBorder, string textToShow, string textToShowForButtons, bool isCaptionFig = false)
        {
            if (targetBorder == null) return;
            // Any failure while recording history is swallowed by the empty catch, so the card is
            // still built.
            try {
                // The two texts are joined with a newline only when the first is present: "A" and
                // "B" give "A\nB", while null and "B" give just "B".
                string fullText = (!string.IsNullOrEmpty(textToShow) ? textToShow + "\n" : string.Empty) + (!string.IsNullOrEmpty(textToShowForButtons) ? textToShowForButtons : string.Empty);
                if (!string.IsNullOrEmpty(fullText))
                {
                    chatHistory.Add(new ChatHistoryEntry { 
                        Role = "Bot", 
                        Content = fullText 
                    });
                    // Removing the oldest entry after each add keeps the history at twelve entries
                    // once it has reached that size, provided it held at most twelve before the
                    // add.
                    if (chatHistory.Count > 12)
                    {
                        chatHistory.RemoveAt(0);
                    }
                }
            } catch {}

            // If both texts are null or empty this stays empty, yet it is still assigned to
            // targetBorder, which clears the previous card.
            var mainStack = new System.Windows.Controls.StackPanel();

            if (!string.IsNullOrEmpty(textToShow))
            {
                System.Windows.Controls.Border layerBox = new System.Windows.Controls.Border();
                layerBox.Background = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252)));
                layerBox.BorderBrush = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240)));
                layerBox.BorderThickness = new System.Windows.Thickness(1);
                layerBox.CornerRadius = new System.Windows.CornerRadius((double)(6));
                layerBox.Padding = new System.Windows.Thickness(10, 8, 10, 8);
                layerBox.Margin = new System.Windows.Thickness(0, 0, 0, 8);

                var innerStack = new System.Windows.Controls.StackPanel();

                var titleBlock = new System.Windows.Controls.TextBlock();
                titleBlock.Text = "";
                titleBlock.FontSize = 10.5;
                titleBlock.FontWeight = System.Windows.FontWeights.Bold;
                titleBlock.Foreground = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(3, 105, 161)));
                titleBlock.Margin = new System.Windows.Thickness(0, 0, 0, 4);
                innerStack.Children.Add(titleBlock);

                var textBlock = new System.Windows.Controls.TextBlock();
                textBlock.Text = textToShow;
                textBlock.FontSize = 10.5;
                textBlock.Foreground = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 65, 85)));
                textBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
                innerStack.Children.Add(textBlock);

                layerBox.Child = innerStack;
                mainStack.Children.Add(layerBox);
            }

            if (!string.IsNullOrEmpty(textToShowForButtons))
            {
                System.Windows.Controls.Border resultBox = new System.Windows.Controls.Border();
                resultBox.Background = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(240, 253, 244)));
                resultBox.BorderBrush = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(187, 247, 208)));
                resultBox.BorderThickness = new System.Windows.Thickness(1);
                resultBox.CornerRadius = new System.Windows.CornerRadius((double)(6));
                resultBox.Padding = new System.Windows.Thickness(10, 8, 10, 8);
                resultBox.Margin = new System.Windows.Thickness(0, 0, 0, 8);

                var resultStack = new System.Windows.Controls.StackPanel();

                var resultLabel = new System.Windows.Controls.TextBlock();
                resultLabel.Text = "";
                resultLabel.FontSize = 10;
                resultLabel.FontWeight = System.Windows.FontWeights.SemiBold;
                resultLabel.Foreground = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(22, 101, 52)));
                resultLabel.Margin = new System.Windows.Thickness(0, 0, 0, 4);
                resultStack.Children.Add(resultLabel);

                var resultText = new System.Windows.Controls.TextBlock();
                resultText.Text = textToShowForButtons;
                resultText.FontSize = 11;
                resultText.Foreground = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(15, 23, 42)));
                resultText.TextWrapping = System.Windows.TextWrapping.Wrap;
                resultStack.Children.Add(resultText);

                resultBox.Child = resultStack;
                mainStack.Children.Add(resultBox);

                // Holds the formatting buttons and sits directly under the green result box,
                // inside the same main stack.
                System.Windows.Controls.Border layerBubble = new System.Windows.Controls.Border();
                layerBubble.Background = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(241, 245, 249)));
                layerBubble.BorderBrush = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225)));
                layerBubble.BorderThickness = new System.Windows.Thickness(1);
                layerBubble.CornerRadius = new System.Windows.CornerRadius((double)(6));
                layerBubble.Padding = new System.Windows.Thickness(8);
                layerBubble.Margin = new System.Windows.Thickness(0, 0, 0, 2);

                var layerStack = new System.Windows.Controls.StackPanel();

                var layerLabel = new System.Windows.Controls.TextBlock();
                layerLabel.Text = "Lapis Layer Teknis (Format Dokumen)";
                layerLabel.FontSize = 9.5;
                layerLabel.FontWeight = System.Windows.FontWeights.SemiBold;
                layerLabel.Foreground = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(71, 85, 105)));
                layerLabel.Margin = new System.Windows.Thickness(0, 0, 0, 6);
                layerStack.Children.Add(layerLabel);

                var row1 = new System.Windows.Controls.WrapPanel();
                // The lambda reads currentDoc when the button is clicked, not when the card is
                // built, so the style goes to whichever document is active at click time.
                row1.Children.Add(CreateModernButton("Cobek Garing & Kotor", "", "", "", () => ConfigStyleHelper.ApplyLayerStyle(this.currentDoc, 1, true, true, false, false, 16.0, 1.15, 426.0, 510.0, 3.0, 4.0, 3.0, 3.0, 1.27, 0.95, 0.95, 1.90), "Membakukan Layer 1 untuk Elemen Kosong dan Teks Kotor"));

                if (isCaptionFig)
                {
                    row1.Children.Add(CreateModernButton("Caption (Hama WPF Case)", "", "", "", () => ConfigStyleHelper.ApplyLayerStyle(this.currentDoc, 2, true, true, true, true, 16.0, 1.15, 252.0, 255.0, 3.0, 4.0, 3.0, 3.0, 5.3, 0.85, 3.81, 3.81), "Membakukan Caption Hama (Table Caption SNBT)"));
                }

                // The captured textToShowForButtons becomes the caption, with null turned into an
                // empty string. Inside ApplyImageLayerTemplate the Electron format is used for two
                // or more pictures and ManuscriptThor for a single picture.
                row1.Children.Add(CreateModernButton("Electron (Tabel)", "", "", "", () => {
                    string txt = textToShowForButtons ?? string.Empty;
                    this.ApplyImageLayerTemplate(
                        ConfigStyleHelper.ManuscriptElectronReferenceFormat,
                        ConfigStyleHelper.ManuscriptThor,
                        txt);
                }, "Membakukan gambar memakai template Layer 2 atau 3 berdampingan. Referensi dimensi: Electron"));

                layerStack.Children.Add(row1);
                layerBubble.Child = layerStack;
                mainStack.Children.Add(layerBubble);
            }

            targetBorder.Child = mainStack;
            ScrollToEnd();
        }

        /// <summary>
        /// Always shows plainText followed by a box of layer buttons. The Layer 2 label and button
        /// appear only when textToDisplay is non-empty. The caption button needs both a non-empty
        /// textToDisplay and isCaptionFigure. The Layer 3 button is always added, so the box is
        /// never empty.
        /// </summary>
        private void ShowScanningCard(System.Windows.Controls.Border targetBorder, string plainText, string textToDisplay = null, bool isCaptionFigure = false)
        {
            if (targetBorder == null) return;
            try {
                // History stores textToDisplay when present, otherwise plainText; for example
                // ("scan", null) stores "scan".
                string effectiveText = !string.IsNullOrEmpty(textToDisplay) ? textToDisplay : plainText;
                if (!string.IsNullOrEmpty(effectiveText))
                {
                    chatHistory.Add(new ChatHistoryEntry { 
                        Role = "Bot", 
                        Content = effectiveText 
                    });
                    if (chatHistory.Count > 12)
                    {
                        chatHistory.RemoveAt(0);
                    }
                }
            } catch {}

            var mainStack = new System.Windows.Controls.StackPanel();
            
            var rootText = new System.Windows.Controls.TextBlock();
            rootText.Text = plainText;
            rootText.FontSize = 11;
            rootText.Foreground = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(30, 41, 59)));
            rootText.TextWrapping = System.Windows.TextWrapping.Wrap;
            mainStack.Children.Add(rootText);

            System.Windows.Controls.Border layerBox = new System.Windows.Controls.Border();
            layerBox.Background = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252)));
            layerBox.BorderBrush = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240)));
            layerBox.BorderThickness = new System.Windows.Thickness(1);
            layerBox.CornerRadius = new System.Windows.CornerRadius((double)(6));
            layerBox.Padding = new System.Windows.Thickness(8);
            layerBox.Margin = new System.Windows.Thickness(0, 8, 0, 2);

            var innerStack = new System.Windows.Controls.StackPanel();
            var innerButtons = new System.Windows.Controls.WrapPanel();

            if (!string.IsNullOrEmpty(textToDisplay))
            {
                var l2Label = new System.Windows.Controls.TextBlock();
                l2Label.Text = "Template Grid (Colour Tagging & Bingkai)";
                l2Label.FontSize = 9.5;
                l2Label.FontWeight = System.Windows.FontWeights.SemiBold;
                l2Label.Foreground = (new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(3, 105, 161)));
                l2Label.Margin = new System.Windows.Thickness(0, 0, 0, 6);
                innerStack.Children.Add(l2Label);

                System.Windows.UIElement l2Inner = null;
                l2Inner = CreateModernButton("Layer 2", "", "", "", () => ConfigStyleHelper.ApplyLayerStyle(this.currentDoc, 2, true, false, false, false, 16.0, 1.15, 426.0, 439.0, 3.0, 4.0, 3.0, 3.0, 0.95, 0.95, 0.95, 1.90), "Membakukan Layer 2 untuk Teks Kapital");
                innerButtons.Children.Add(l2Inner);

                if (isCaptionFigure)
                {
                    innerButtons.Children.Add(CreateModernButton("Caption (Hama WPF Case)", "", "", "", () => ConfigStyleHelper.ApplyLayerStyle(this.currentDoc, 2, true, true, true, true, 16.0, 1.15, 252.0, 255.0, 3.0, 4.0, 3.0, 3.0, 5.3, 0.85, 3.81, 3.81), "Membakukan Caption Hama (Table Caption SNBT)"));
                }
            }

            System.Windows.UIElement l3Inner = null;
            // These arguments match the Layer 2 button except for the layer number and the first
            // of the last four values (1.27 here, 0.95 there).
            l3Inner = CreateModernButton("Layer 3", "", "", "", () => ConfigStyleHelper.ApplyLayerStyle(this.currentDoc, 3, true, false, false, false, 16.0, 1.15, 426.0, 439.0, 3.0, 4.0, 3.0, 3.0, 1.27, 0.95, 0.95, 1.90), "Membakukan Layer 3 untuk Teks Kapital");
            innerButtons.Children.Add(l3Inner);
            innerStack.Children.Add(innerButtons);

            layerBox.Child = innerStack;
            mainStack.Children.Add(layerBox);

            targetBorder.Child = mainStack;
            ScrollToEnd();
        }

        /// <summary>
        /// Returns true when bodyText contains a closing brace, or when titleLabel starts with one
        /// of the listed key fragments or contains one right after a backtick. An empty bodyText
        /// returns false before the title is looked at.
        /// </summary>
        private bool IsJsonFragmentOrTooShort(string titleLabel, string bodyText)
        {
            if (string.IsNullOrEmpty(bodyText)) return false;
            string t = bodyText.Trim();

            // A closing brace anywhere in the body counts, so "done }" returns true.
            if (t.EndsWith("}") || t.Contains("}")) return true;

            // Most keys are listed both with and without their opening quote, so a title that was
            // cut just after the opening quote, such as proof", still matches at its start.
            // "explanation" appears only in its fully quoted form.
            string[] exactOrPartial = new string[] {
                "\"manuscript_found\"", "manuscript_found\"",
                "\"proof\"", "proof\"",
                "\"action\"", "action\"",
                "\"refined_text\"", "refined_text\"",
                "\"what_i_do\"", "what_i_do\"",
                "\"why_im_doing\"", "why_im_doing\"",
                "\"summarized_text\"", "summarized_text\"",
                "\"title\"", "title\"",
                "\"findings\"", "findings\"",
                "\"check\"", "check\"",
                "\"manuscript_conclusion\"", "manuscript_conclusion\"",
                "\"literature_match\"", "literature_match\"",
                "\"empirical_status\"", "empirical_status\"",
                "\"drafted_text\"", "drafted_text\"",
                "\"academic_logic\"", "academic_logic\"",
                "\"explanation\""
            };
            foreach (var f in exactOrPartial) {
                // For example, a title "\"title\": x" starts with "\"title\"" and returns true,
                // and a title "see `proof\"" matches through the backtick form.
                if (titleLabel.StartsWith(f) || titleLabel.Contains("`" + f)) return true;
            }
            return false;
        }

        /// <summary>
        /// Removes one layer of wrapping from model text, in a fixed order. First it removes a ```
        /// fence together with its opening line, then a pair of straight double quotes or curly
        /// single quotes, and finally the [BUTTON_1] and [BUTTON_2] tags wherever they occur.
        /// </summary>
        private string RemoveOuterHyphenWrapper(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            string t = text.Trim();

            // The length check of more than 6 skips a bare pair of fences with nothing between
            // them. For example, "```json\nabc\n```" loses the "```json" line to become
            // "abc\n```", then loses the closing fence, leaving "abc".
            if (t.StartsWith("```") && t.EndsWith("```") && t.Length > 6)
            {
                int nl = t.IndexOf('\n');
                // Without a newline the opening fence stays and only the closing one is cut, so
                // "```abc```" becomes "```abc".
                if (nl > 0) t = t.Substring(nl + 1);
                if (t.EndsWith("```")) t = t.Substring(0, t.Length - 3).Trim();
            }

            if ((t.StartsWith("\"") && t.EndsWith("\"")) || (t.StartsWith("‘") && t.EndsWith("’")))
            {
                // The length check of more than 2 leaves a bare pair of quotes unchanged.
                if (t.Length > 2) t = t.Substring(1, t.Length - 2).Trim();
            }

            // These tags are matched case-sensitively here, while RemoveFormattingPlaceholders
            // ignores case for its tags.
            t = System.Text.RegularExpressions.Regex.Replace(t, @"\[BUTTON_1\]", string.Empty);
            t = System.Text.RegularExpressions.Regex.Replace(t, @"\[BUTTON_2\]", string.Empty);

            return t.Trim();
        }

        /// <summary>
        /// Removes two button tags regardless of case, removes every "### " and "**" marker, and
        /// removes one fixed sentence, then trims the result.
        /// </summary>
        private string RemoveFormattingPlaceholders(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            string t = text.Trim();

            t = System.Text.RegularExpressions.Regex.Replace(t, @"(?i)\[BUTTON_2_IMAGE_CAPTION\]", string.Empty);
            t = System.Text.RegularExpressions.Regex.Replace(t, @"(?i)\[BUTTON_3_ROTATE_TO_1_5_SPACING\]", string.Empty);

            // The markers are removed wherever they occur, not only at line starts, so "a ### b"
            // becomes "a b".
            t = t.Replace("### ", string.Empty).Replace("**", string.Empty);
            t = t.Replace("Ini adalah hasil akhir dari proses format yang bebas.", string.Empty);

            return t.Trim();
        }

        /// <summary>
        /// Commas become dots before parsing with the invariant culture, so "1,5" gives 1.5. A
        /// value such as "1,234.5" turns into "1.234.5", fails to parse and returns defaultValue.
        /// </summary>
        private float ParseFloatInvariant(string text, float defaultValue = 0f)
        {
            if (string.IsNullOrEmpty(text)) return defaultValue;
            text = text.Replace(',', '.').Trim();
            float result;
            // NumberStyles.Float allows surrounding whitespace, a leading sign, a decimal point
            // and an exponent, so "2e3" parses as 2000.
            if (System.Single.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
            { return result; }
            return defaultValue;
        }

        /// <summary>
        /// Queues the scroll at Loaded priority on the viewer's dispatcher, so it runs after the
        /// newly assigned card has been laid out and the scroll extent includes it. When the viewer
        /// is null, nothing is queued.
        /// </summary>
        private void ScrollToEnd()
        {
            System.Action scrollAction = () => this.conversationScrollViewer.ScrollToEnd();
            if (this.conversationScrollViewer != null)
            {
                this.conversationScrollViewer.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, scrollAction);
            }
        }

        /// <summary>
        /// Each read calls ActiveDocumentOrNull again, so code that needs the same document across
        /// several steps keeps it in a local, as ApplyImageLayerTemplate does.
        /// </summary>
        private Microsoft.Office.Interop.Word.Document currentDoc
        {
            get { return ActiveDocumentOrNull(); }
        }

        // Gambar yang disorot dibakukan: dua gambar atau lebih memakai ukuran berdampingan, satu gambar memakai ukuran selebar teks;
        // keterangan dari kartu hasil disisipkan di bawah gambar terakhir.
        private void ApplyImageLayerTemplate(string referenceFormat, string fallbackFormat, string caption)
        {
            var app = TaskPaneAddin.WordApp;
            Microsoft.Office.Interop.Word.Document doc = currentDoc;
            if (app == null || doc == null) return;
            // With an empty selection (start equals end) every inline shape in the document is
            // collected. Otherwise only shapes lying wholly inside the selection are collected, so
            // a picture that is only partly selected is skipped.
            int start = app.Selection.Start, end = app.Selection.End;
            var pictures = new System.Collections.Generic.List<Microsoft.Office.Interop.Word.InlineShape>();
            foreach (Microsoft.Office.Interop.Word.InlineShape shape in doc.InlineShapes)
            {
                if (start == end || (shape.Range.Start >= start && shape.Range.End <= end)) pictures.Add(shape);
            }
            if (pictures.Count == 0) return;
            double width, height;
            // If TryParseSize fails, no picture is resized and no caption is added.
            if (!ConfigStyleHelper.TryParseSize(pictures.Count > 1 ? referenceFormat : fallbackFormat, out width, out height)) return;
            ConfigStyleHelper.FitPictures(pictures, width, height);

            // The wrapper is removed before the placeholders. For example, "```\n**Gambar
            // 1**\n```" first becomes "**Gambar 1**" and then "Gambar 1". If the cleaned text is
            // empty, the pictures stay resized but get no caption.
            string text = RemoveFormattingPlaceholders(RemoveOuterHyphenWrapper(caption));
            if (string.IsNullOrEmpty(text)) return;
            // The paragraph used is the one holding the last collected picture.
            // InsertParagraphAfter extends this range over the new paragraph, so after.End - 1
            // sits just before the new paragraph mark and the text lands inside the new, empty
            // paragraph.
            Microsoft.Office.Interop.Word.Range after = pictures[pictures.Count - 1].Range.Paragraphs[1].Range;
            after.InsertParagraphAfter();
            Microsoft.Office.Interop.Word.Range captionRange = doc.Range(after.End - 1, after.End - 1);
            captionRange.InsertAfter(text);
            // Only the new caption paragraph is centered; the picture's paragraph keeps its own
            // alignment.
            captionRange.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
        }
    }
}
