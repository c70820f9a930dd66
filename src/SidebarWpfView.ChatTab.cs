/*
 * Builds, in code, the header card with its guideline option cards, the settings tab content and
 * pill-shaped selector buttons, and switches which of four tab grids is visible. Option cards and
 * pills share UpdateScopeStyle, which marks the selected element with a blue border and the others
 * with a grey one. The hover handlers read that border colour back to tell whether an element is
 * selected. Clicking a card or pill first resets its siblings in the same panel and then selects
 * itself. SwitchTab syncs the grids and tab buttons to one index and queues per-tab loading work
 * on the dispatcher.
 */
using System;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;
using WordApp = Microsoft.Office.Interop.Word.Application;
using AsistenSkripsi.Services;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Builds one option card: an emoji label and a value text side by side inside a rounded
        /// Border. Selection is tracked only through the border colour that UpdateScopeStyle sets,
        /// so there is no separate flag. The card's child is a StackPanel, so UpdateScopeStyle
        /// finds no TextBlock. It changes only the card's background, border brush and thickness,
        /// and both texts keep the styling given here. Every card starts with the grey border, so
        /// none starts selected.
        /// </summary>
        private Border CreateTabRadioButton(string labelContent, string value, string tooltip)
        {
            Border btn = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(9, 7, 9, 7),
                Margin = new Thickness(0, 0, 0, 5),
                Cursor = Cursors.Hand
            };

            StackPanel horizontalLayout = new StackPanel
            {
                Orientation = Orientation.Horizontal
            };

            TextBlock txtLabel = new TextBlock
            {
                Text = labelContent,
                FontSize = 12,
                Margin = new Thickness(0, 0, 8, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            horizontalLayout.Children.Add(txtLabel);

            TextBlock txtValue = new TextBlock
            {
                Text = value,
                FontSize = 10,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)),
                VerticalAlignment = VerticalAlignment.Center,
                TextWrapping = TextWrapping.Wrap
            };
            horizontalLayout.Children.Add(txtValue);

            btn.Child = horizontalLayout;

            // Hover Effects
            btn.MouseEnter += (s, e) =>
            {
                // The blue border (2,132,199) is the selected colour from UpdateScopeStyle, so a
                // selected card keeps its white background instead of taking the hover tint.
                // Colours are compared by value, so any brush with that colour counts as selected.
                if (btn.BorderBrush is SolidColorBrush bg && bg.Color == Color.FromRgb(2, 132, 199)) return;
                btn.Background = new SolidColorBrush(Color.FromRgb(241, 245, 249));
            };

            btn.MouseLeave += (s, e) =>
            {
                if (btn.BorderBrush is SolidColorBrush bg && bg.Color == Color.FromRgb(2, 132, 199)) return;
                // Restores the same background UpdateScopeStyle gives unselected cards, so
                // hovering leaves no trace on an unselected card.
                btn.Background = new SolidColorBrush(Color.FromRgb(248, 250, 252));
            };

            // Click wiring
            btn.PreviewMouseLeftButtonDown += (s, e) =>
            {
                // The Preview (tunnelling) event reaches the card before its inner TextBlocks see
                // the press. Only siblings that are Borders wrapping a StackPanel are reset. In
                // the header from CreateChatTabView, that skips the Grid brand row, the childless
                // separator Border and the caution Border whose child is a TextBlock, so those
                // keep their own look.
                if (btn.Parent is Panel parentPanel)
                {
                    foreach (var child in parentPanel.Children)
                    {
                        if (child is Border b && b.Child is StackPanel)
                        {
                            UpdateScopeStyle(b, false);
                        }
                    }
                }
                // Runs after the loop, which also reset this card, so the clicked card always ends
                // selected, even if it was already selected. If the card has no Panel parent, only
                // this line runs.
                UpdateScopeStyle(btn, true);
            };

            return btn;
        }

        /// <summary>
        /// Builds the header card: brand row, separator, intro text, a label, five option cards and
        /// a caution box, stacked in one StackPanel. The option cards are added directly into
        /// headerPanel so they are siblings, which the click handler in CreateTabRadioButton
        /// depends on to deselect the others. Returns the outer Border and stores nothing in
        /// fields.
        /// </summary>
        private Border CreateChatTabView()
        {
            // --- Top Header & Lamp Section ---
            Border headerBorder = new Border
            {
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(12),
                Padding = new Thickness(12, 12, 12, 12),
                Margin = new Thickness(2, 4, 2, 8)
            };

            StackPanel headerPanel = new StackPanel();

            // Brand Row: Logo + Title + Badge
            Grid topRow = new Grid { Margin = new Thickness(0, 0, 0, 8) };
            // The Auto column sizes to the logo, and the star column takes the remaining width for
            // the title and author lines.
            topRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            topRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Project Logo
            FrameworkElement logoIcon = CreatePintasPaperLogo(40);
            // A right margin of 10 keeps space between the 40-unit logo and the text column.
            logoIcon.Margin = new Thickness(0, 0, 10, 0);
            Grid.SetColumn(logoIcon, 0);
            topRow.Children.Add(logoIcon);

            StackPanel brandTextPanel = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
            StackPanel titleLine = new StackPanel { Orientation = Orientation.Horizontal };
            titleLine.Children.Add(new TextBlock
            {
                Text = WordAddIn.Branding.ProjectNameCode,
                FontSize = 12,
                FontWeight = FontWeights.Bold,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42))
            });

            // The badge sits in the horizontal title line right after the project name, offset by
            // a 6-unit left margin.
            Border badgeLicense = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(240, 253, 244)), // Soft Green
                BorderBrush = new SolidColorBrush(Color.FromRgb(187, 247, 208)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4),
                Padding = new Thickness(4, 1, 4, 1),
                Margin = new Thickness(6, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Child = new TextBlock
                {
                    Text = WordAddIn.Branding.LicenseBadge,
                    FontSize = 9,
                    FontWeight = FontWeights.SemiBold,
                    Foreground = new SolidColorBrush(Color.FromRgb(21, 128, 61))
                }
            };
            titleLine.Children.Add(badgeLicense);

            brandTextPanel.Children.Add(titleLine);

            StackPanel authorMetaLine = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 3, 0, 0) };
            authorMetaLine.Children.Add(new TextBlock
            {
                Text = WordAddIn.Branding.AuthorLabel,
                FontSize = 9,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(Color.FromRgb(5, 150, 105))
            });

            brandTextPanel.Children.Add(authorMetaLine);
            Grid.SetColumn(brandTextPanel, 1);
            topRow.Children.Add(brandTextPanel);
            headerPanel.Children.Add(topRow);

            // --- Standard options ---
            Border separator = new Border { Height = 1, Background = new SolidColorBrush(Color.FromRgb(241, 245, 249)), Margin = new Thickness(0, 2, 0, 8) };
            // A childless Border of height 1 acts as the divider. Because it has no StackPanel
            // child, the option cards' reset loop leaves it alone.
            headerPanel.Children.Add(separator);

            TextBlock introTxt = new TextBlock
            {
                Text = "Asisten akan memandu dan mengoreksi struktur skripsi Anda sesuai standar kampus Anda:",
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(51, 65, 85)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 8),
                LineHeight = 14
            };
            headerPanel.Children.Add(introTxt);

            TextBlock menuSelectorLabel = new TextBlock
            {
                Text = "🎓 Kampus Saya Menggunakan Standar Pedoman Resmi:",
                FontSize = 9,
                FontWeight = FontWeights.Bold,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0, 0, 0, 6)
            };
            headerPanel.Children.Add(menuSelectorLabel);

            // Arguments are label, value and tooltip in that order: the emoji becomes the small
            // label and the second string the bold value text. The first card takes its value from
            // Branding; the fourth takes a literal value and passes a Branding string as the
            // tooltip.
            headerPanel.Children.Add(CreateTabRadioButton("📚", WordAddIn.Branding.StandardAuto, "Deteksi Standar Kampus Otomatis"));
            headerPanel.Children.Add(CreateTabRadioButton("🏛️", "Jenjang D3 / Sarjana Terapan (D4)", "Spasi 1.15 • Margin 4433"));
            headerPanel.Children.Add(CreateTabRadioButton("🎓", "Sarjana S1/S2/S3", "Spasi Standar 4444"));
            headerPanel.Children.Add(CreateTabRadioButton("⚙️", "Pedoman Resmi Kampus Tab", WordAddIn.Branding.StandardUniversity));
            headerPanel.Children.Add(CreateTabRadioButton("📝", "Pedoman Lainnya", "Standar pedoman lainnya"));

            // Discreet Developer Footnote / Caution
            Border cautionBadge = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(8, 5, 8, 5),
                Margin = new Thickness(0, 6, 0, 0),
                Child = new TextBlock
                {
                    Text = WordAddIn.Branding.Description,
                    FontSize = 9,
                    Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                    TextWrapping = TextWrapping.Wrap
                }
            };
            // The caution box comes after the option cards, and its TextBlock child keeps it out
            // of their reset loop.
            headerPanel.Children.Add(cautionBadge);

            headerBorder.Child = headerPanel;
            return headerBorder;
        }

        /// <summary>
        /// Builds a 30-unit-high pill whose only child is a TextBlock, so UpdateScopeStyle restyles
        /// both the pill and its text. An empty or null tooltipText leaves ToolTip null, so no
        /// empty tooltip appears. The first look comes from UpdateScopeStyle using isSelected, so
        /// the hover colour check below matches from the start.
        /// </summary>
        private Border CreateScopeSelector(string labelText, bool isSelected, System.Action onClick, string tooltipText = "")
        {
            Border scopeBtn = new Border
            {
                CornerRadius = new CornerRadius(15),
                Height = 30,
                Padding = new Thickness(13, 0, 13, 0),
                Margin = new Thickness(0, 0, 6, 0),
                Cursor = Cursors.Hand,
                ToolTip = string.IsNullOrEmpty(tooltipText) ? null : tooltipText
            };
            TextBlock txt = new TextBlock
            {
                Text = labelText,
                FontSize = 11,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            scopeBtn.Child = txt;
            UpdateScopeStyle(scopeBtn, isSelected);

            // Hover Effects
            scopeBtn.MouseEnter += (s, e) =>
            {
                // Uses the same selected test as the option cards: a blue border means selected,
                // and then hover leaves the white background as it is.
                if (scopeBtn.BorderBrush is SolidColorBrush bb && bb.Color == Color.FromRgb(2, 132, 199)) return;
                scopeBtn.Background = new SolidColorBrush(Color.FromRgb(241, 245, 249));
            };

            scopeBtn.MouseLeave += (s, e) =>
            {
                if (scopeBtn.BorderBrush is SolidColorBrush bb && bb.Color == Color.FromRgb(2, 132, 199)) return;
                scopeBtn.Background = new SolidColorBrush(Color.FromRgb(248, 250, 252));
            };

            // Click wiring
            scopeBtn.PreviewMouseLeftButtonDown += (s, e) =>
            {
                // Unlike the option cards, a pill needs a StackPanel parent and resets every
                // Border sibling whatever its child is. Inside any other container, the press
                // changes no style and onClick is never called.
                StackPanel parentStack = scopeBtn.Parent as StackPanel;
                if (parentStack != null)
                {
                    foreach (var child in parentStack.Children)
                    {
                        if (child is Border b)
                        {
                            UpdateScopeStyle(b, false);
                        }
                    }

                    // Selecting after the reset leaves exactly one pill in the row marked, even
                    // when the selected pill is pressed again.
                    UpdateScopeStyle(scopeBtn, true);

                    // The callback runs after the styles change, on the press rather than the
                    // release. A null onClick is skipped.
                    onClick?.Invoke();
                }
            };

            return scopeBtn;
        }

        /// <summary>
        /// Applies the selected or unselected look to a Border, and to its text when the child is a
        /// TextBlock. Selected means a white background, a 1.5 blue border and bold blue text.
        /// Unselected means a light grey background, a 1-unit grey border and normal slate text.
        /// The hover handlers compare against this blue value, so changing it here needs the same
        /// change there. A null Border is ignored, so SwitchTab can pass tab button fields that are
        /// still null.
        /// </summary>
        private void UpdateScopeStyle(Border btn, bool isSelected)
        {
            if (btn == null) return;
            // A child that is not a TextBlock, such as an option card's StackPanel, gives null
            // here, so only the Border changes.
            TextBlock txt = btn.Child as TextBlock;
            if (isSelected)
            {
                btn.Background = Brushes.White;
                btn.BorderBrush = new SolidColorBrush(Color.FromRgb(2, 132, 199));
                btn.BorderThickness = new Thickness(1.5);
                if (txt != null)
                {
                    txt.FontWeight = FontWeights.Bold;
                    txt.Foreground = new SolidColorBrush(Color.FromRgb(2, 132, 199));
                }
            }
            else
            {
                btn.Background = new SolidColorBrush(Color.FromRgb(248, 250, 252));
                btn.BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240));
                btn.BorderThickness = new Thickness(1);
                if (txt != null)
                {
                    txt.FontWeight = FontWeights.Normal;
                    txt.Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139));
                }
            }
        }

        /// <summary>
        /// Shows the grid matching the index and collapses the rest: 0 is tabAktifitasGrid, 1
        /// tabChatGrid, 2 tabSkripsiGrid and 3 tabSetelanGrid. Any other index, such as -1 or 4,
        /// collapses all four grids, deselects all four buttons and queues no loading work. Null
        /// grid fields are skipped.
        /// </summary>
        public void SwitchTab(int tabIndex)
        {
            // These calls and the overlay collapse run first on every switch, including a switch
            // to the tab already shown.
            HideFloatingPanels();
            ModernDropdown.CloseAll();
            if (chatOverlayGrid != null) chatOverlayGrid.Visibility = Visibility.Collapsed;
            // activeTabIndex is set before any visibility change and keeps the raw value, even
            // outside 0 to 3.
            activeTabIndex = tabIndex;
            if (tabAktifitasGrid != null) tabAktifitasGrid.Visibility = tabIndex == 0 ? Visibility.Visible : Visibility.Collapsed;
            if (tabChatGrid != null) tabChatGrid.Visibility = tabIndex == 1 ? Visibility.Visible : Visibility.Collapsed;
            if (tabSkripsiGrid != null) tabSkripsiGrid.Visibility = tabIndex == 2 ? Visibility.Visible : Visibility.Collapsed;
            if (tabSetelanGrid != null) tabSetelanGrid.Visibility = tabIndex == 3 ? Visibility.Visible : Visibility.Collapsed;

            // Tab buttons use the pill styling, and only the button matching tabIndex turns blue.
            // For example, tabIndex 2 selects btnTabSkripsi and resets the other three.
            UpdateScopeStyle(btnTabAktifitas, tabIndex == 0);
            UpdateScopeStyle(btnTabChat, tabIndex == 1);
            UpdateScopeStyle(btnTabSkripsi, tabIndex == 2);
            UpdateScopeStyle(btnTabSetelan, tabIndex == 3);

            if (tabIndex == 2)
            {
                // Background priority makes this wait until WPF has handled higher-priority work
                // such as layout and rendering, so the newly visible tab can appear before
                // LoadAndAnalyzeDocument runs. SwitchTab returns without waiting, and each switch
                // to tab 2 queues another call.
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() => LoadAndAnalyzeDocument()));
            }
            else if (tabIndex == 3)
            {
                // Both loads for tab 3 run in one queued action, in this order, at the same
                // Background priority.
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() =>
                {
                    LoadModelsList();
                    RefreshConfigFilesList();
                }));
            }
        }

        /// <summary>
        /// Builds the settings tab inside the panel from CreateScrollContainer. It stores in fields
        /// the model dropdown, configure button, progress bar, status text, notes box with its
        /// title and body texts, template list panel, note text and download button. Calling it
        /// again points those fields at new controls.
        /// </summary>
        private StackPanel CreateSetelanTabView()
        {
            StackPanel panel = CreateScrollContainer();

            // Section 1: Settings Header
            TextBlock pTitle = new TextBlock
            {
                Text = "Konfigurasi Koneksi AI LLM Terpusat",
                FontWeight = FontWeights.Bold,
                FontSize = 12,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 0, 0, 2)
            };
            panel.Children.Add(pTitle);

            TextBlock pDesc = new TextBlock
            {
                Text = "Kelola pengaturan AI klien lokal Ollama untuk speed-up proofreading.",
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 6)
            };
            panel.Children.Add(pDesc);

            // AI model selector row
            Grid modelRow = new Grid { Margin = new Thickness(0, 0, 0, 8) };
            // A fixed 85-unit label column keeps the dropdown's left edge in place while the
            // dropdown fills the rest of the row.
            modelRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85) });
            modelRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            TextBlock lbModel = new TextBlock
            {
                Text = "Pilih Model AI:",
                FontSize = 10,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105)),
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(lbModel, 0);
            modelRow.Children.Add(lbModel);

            // Four labels are added in order, and SelectedIndex 3 picks the fourth, the last in
            // the list. The index must stay below the item count.
            cbModelAI = new ModernDropdown();
            cbModelAI.Items.Add("Chat & Curhat (Gemma/Health - Zero Filter)");
            cbModelAI.Items.Add("01 HukumOnline (Gemini-2.0-flash)");
            cbModelAI.Items.Add("02 Skripsi Claude (Llama-3.1-70B)");
            cbModelAI.Items.Add("03 Alsan Keperawatan (Gemma-2-27B)");
            cbModelAI.SelectedIndex = 3;
            Grid.SetColumn(cbModelAI, 1);
            modelRow.Children.Add(cbModelAI);

            panel.Children.Add(modelRow);

            // Section 1.1: Primary Configure Button
            btnSaveLLM = CreateActionButton("Konfigurasi", "Simpan URL, Token API, dan Model Ollama", "#1E293B");
            // Bold weight and the tooltip are set after CreateActionButton returns, so they
            // override any values it gave those properties. Click is routed to BtnSaveLLM_Click.
            btnSaveLLM.FontWeight = FontWeights.Bold;
            btnSaveLLM.ToolTip = "Arahkan ke Ollama dan lakukan proses penyetelan manual (Neuro-Symbolic LLM Configure)";
            btnSaveLLM.Click += BtnSaveLLM_Click;
            panel.Children.Add(btnSaveLLM);

            // Progress Bar LLM
            pbLlmStatus = new ProgressBar
            {
                Height = 3,
                Margin = new Thickness(0, 6, 0, 2),
                Visibility = Visibility.Collapsed,
                Foreground = new SolidColorBrush(Color.FromRgb(2, 132, 199))
            };
            // The progress bar is 3 units high and starts collapsed, so it takes no space until
            // its Visibility changes.
            panel.Children.Add(pbLlmStatus);

            // Status Text
            txtLlmStatus = new TextBlock
            {
                Text = "Siap menerima konfigurasi AI.",
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0, 3, 0, 4),
                TextWrapping = TextWrapping.Wrap
            };
            // txtLlmStatus starts with a ready message and is held in a field, so other methods of
            // this class can replace the text.
            panel.Children.Add(txtLlmStatus);

            // Release notes box
            gallelorReleaseNotes = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(10),
                Margin = new Thickness(0, 4, 0, 0),
                Visibility = Visibility.Collapsed
            };

            // The notice card, template heading, template list, note box and download button all
            // sit inside the notes Border. That Border starts collapsed, so all of them stay
            // hidden until its Visibility changes.
            StackPanel releaseSection = new StackPanel();

            Border gallelorCard = new Border
            {
                Background = new LinearGradientBrush(Color.FromRgb(240, 249, 255), Color.FromRgb(224, 242, 254), new Point(0, 0), new Point(1, 1)), // Light sky blue indicator
                BorderBrush = new SolidColorBrush(Color.FromRgb(186, 230, 253)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(10, 8, 10, 8),
                Margin = new Thickness(0, 0, 0, 8)
            };

            StackPanel gallelorPanel = new StackPanel();

            // The notice card's title and body TextBlocks are fields, so the texts set here are
            // only starting values.
            txtGallelorTitle = new TextBlock
            {
                Text = "Dari Gallelor (Admin):",
                FontWeight = FontWeights.Bold,
                FontSize = 10.5,
                Foreground = new SolidColorBrush(Color.FromRgb(3, 105, 161))
            };
            gallelorPanel.Children.Add(txtGallelorTitle);

            txtGallelorBody = new TextBlock
            {
                Text = "Selamat datang bestie!",
                FontSize = 9,
                Foreground = new SolidColorBrush(Color.FromRgb(71, 85, 105)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 2, 0, 0)
            };
            gallelorPanel.Children.Add(txtGallelorBody);

            gallelorCard.Child = gallelorPanel;
            releaseSection.Children.Add(gallelorCard);

            // Template & settings header
            TextBlock templateTitle = new TextBlock
            {
                Text = "Templat & Konfigurasi Kampus",
                FontWeight = FontWeights.SemiBold,
                FontSize = 10.5,
                Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)),
                Margin = new Thickness(0, 2, 0, 4)
            };
            releaseSection.Children.Add(templateTitle);

            // Recommended template list
            spRekomendasiAktif = new StackPanel();
            // spRekomendasiAktif is created empty, and this method adds nothing to it, so the list
            // shows nothing until children are added.
            releaseSection.Children.Add(spRekomendasiAktif);

            // Template note
            Border gallelorWarning = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(254, 252, 232)), // Soft amber style
                BorderBrush = new SolidColorBrush(Color.FromRgb(254, 240, 138)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(5),
                Padding = new Thickness(8, 6, 8, 6),
                Margin = new Thickness(0, 8, 0, 8)
            };
            StackPanel spGallelor = new StackPanel();
            spGallelor.Children.Add(new TextBlock
            {
                Text = "Catatan Gallelor:",
                FontWeight = FontWeights.Bold,
                FontSize = 10.5,
                Foreground = new SolidColorBrush(Color.FromRgb(133, 77, 14)),
                Margin = new Thickness(0, 0, 0, 3)
            });
            txtRekomendasiTitle = new TextBlock
            {
                Text = "Percuma kalau habis bebelot bibirnya (cerewet it's so cute), tapi naskah ketuker & otomatisasi berantakan nyatanya, tolong pakai template aku ya bestie. (Rekomendasikan buat download versi CLJ ready dan url yg dikasih adalah domain sekunder untuk go click)",
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(66, 32, 6)),
                TextWrapping = TextWrapping.Wrap,
                LineHeight = 15
            };
            spGallelor.Children.Add(txtRekomendasiTitle);
            gallelorWarning.Child = spGallelor;
            releaseSection.Children.Add(gallelorWarning);

            // Reuses the action button style. Bold weight and the tooltip set afterwards override
            // any from CreateActionButton, and Click goes to BtnCekManual_Click.
            btnCekManual = CreateActionButton("Download Template Ready CLJ", "Unduh dan pasang template kampusmu yang tervalidasi & bersih dari error", "#1E293B");
            btnCekManual.FontWeight = FontWeights.Bold;
            btnCekManual.ToolTip = "Klik di sini, silahkan download template terbaru yang sudah bersih error (melalui web, akan terpasang otomatis di folder Word default kamu)!";
            btnCekManual.Click += BtnCekManual_Click;
            releaseSection.Children.Add(btnCekManual);

            gallelorReleaseNotes.Child = releaseSection;
            // The notes Border is the last child of the scroll panel, placed below the status
            // text.
            panel.Children.Add(gallelorReleaseNotes);

            return panel;
        }
    }
}
