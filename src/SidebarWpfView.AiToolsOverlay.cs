/*
 * Builds the sidebar's scrollable AI tools overlay entirely in code: a header row with provider
 * and model dropdowns and a chips button, then one bordered card that holds two alternative
 * panels. BuildAiToolsOverlay creates each control and wires button clicks to the class's
 * handlers. It also stores the controls the rest of this partial class works with in shared
 * fields, such as the dropdowns, hint editors, labels, progress bar and result area. The welcome
 * panel starts visible and the working panel starts collapsed, so the two can be swapped by
 * setting Visibility instead of rebuilding. Inside the working panel, the custom question box,
 * progress bar and result area also start collapsed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using WinForms = System.Windows.Forms;
using WpfTextBox = System.Windows.Controls.TextBox;
using WpfButton = System.Windows.Controls.Button;
using WpfBrushes = System.Windows.Media.Brushes;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// Each call creates a fresh tree and reassigns every shared field, such as cmbProvider,
        /// txtHintEvery and resultPanel. After a second call those fields point at the newest
        /// controls, and any earlier tree returned by this method is left detached from them. The
        /// caller must place the returned Grid in the visual tree, because nothing here attaches
        /// it.
        /// </summary>
        private Grid BuildAiToolsOverlay()
        {
            // The outer Grid has one row and one column and holds only the ScrollViewer, so the
            // scroll area fills whatever space the caller gives the overlay.
            Grid root = new Grid();

            // Auto visibility shows the vertical bar only when the stacked content is taller than
            // the viewport. The 12 px side padding keeps the content off the pane edges.
            ScrollViewer scroll = new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(12, 4, 12, 10)
            };

            // This vertical stack holds two children in order: the header row (modelGrid), then
            // the bordered card (chipsHint).
            StackPanel content = new StackPanel();

            // The header uses five columns: provider, a 6 px gap, model, a 6 px gap, and the
            // auto-sized chips button. Controls go only into the even columns, and the odd columns
            // are fixed spacers.
            Grid modelGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 8)
            };
            // The two star columns share the width left after both gaps and the button. For
            // example, with 235 px left, the 1.35 : 1 ratio gives the provider about 135 px and
            // the model about 100 px.
            modelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.35, GridUnitType.Star) });
            modelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            modelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            modelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            modelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // The provider list is filled in this order, so SelectedIndex 0 is the first entry,
            // TaskPaneStrings.Provider_Openrouter. Code that reads the selection by index depends
            // on this order.
            cmbProvider = new ModernDropdown();
            cmbProvider.Items.Add(TaskPaneStrings.Provider_Openrouter);
            cmbProvider.Items.Add(TaskPaneStrings.Provider_Openai);
            cmbProvider.Items.Add(TaskPaneStrings.Provider_Ollama_Local);
            cmbProvider.Items.Add(TaskPaneStrings.Provider_Ollama_Cloud);
            // The default selection is set before SelectionChanged is attached at the end of this
            // method, so this assignment cannot reach ProviderModelChanged.
            cmbProvider.SelectedIndex = 0;
            Grid.SetColumn(cmbProvider, 0);
            modelGrid.Children.Add(cmbProvider);

            // The model list defaults to index 0, Model_DeepseekChat. No selection handler is
            // attached to cmbModel in this method.
            cmbModel = new ModernDropdown();
            cmbModel.Items.Add(TaskPaneStrings.Model_DeepseekChat);
            cmbModel.Items.Add(TaskPaneStrings.Model_GptOss120B);
            cmbModel.Items.Add(TaskPaneStrings.Model_Llama3);
            cmbModel.Items.Add(TaskPaneStrings.Model_Mistral);
            cmbModel.SelectedIndex = 0;
            Grid.SetColumn(cmbModel, 2);
            modelGrid.Children.Add(cmbModel);

            // The chips button takes the Auto column, so its width follows its text and its 10 px
            // side padding. The fixed 28 px height keeps it in line with the two dropdowns.
            Button btnChips = MakeButton(TaskPaneStrings.Btn_Chips, CBlue, CBtnText);
            btnChips.FontWeight = FontWeights.Bold;
            btnChips.Padding = new Thickness(10, 0, 10, 0);
            btnChips.Height = 28;
            btnChips.Click += BtnChips_Click;
            Grid.SetColumn(btnChips, 4);
            modelGrid.Children.Add(btnChips);

            content.Children.Add(modelGrid);

            // This white rounded card wraps both alternative panels, the welcome view and the
            // working view. Its own 8 px bottom margin separates it from anything that later
            // follows in the content stack.
            Border chipsHint = new Border
            {
                Background = WpfBrushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(14),
                Margin = new Thickness(0, 0, 0, 8)
            };

            // chipsPanel stacks the two alternative panels: chipsPanelContainer first, then
            // chipsPanelInnerContainer. Only their Visibility decides which one the user sees.
            StackPanel chipsPanel = new StackPanel();

            // This is the welcome view, visible at start. Collapsing it and showing
            // chipsPanelInnerContainer switches the card to the working tools without rebuilding
            // anything.
            chipsPanelContainer = new Border
            {
                Padding = new Thickness(4, 16, 4, 16),
                Visibility = Visibility.Visible
            };

            // The welcome content stacks a title, a subtitle, a light-blue banner and two large
            // action buttons, in that order.
            StackPanel chipsInner = new StackPanel();
            TextBlock chipsTitle = new TextBlock
            {
                Text = TaskPaneStrings.Chips_Welcome_Title,
                FontSize = 17,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)),
                Margin = new Thickness(0, 12, 0, 4)
            };
            chipsInner.Children.Add(chipsTitle);

            TextBlock chipsSubtitle = new TextBlock
            {
                Text = TaskPaneStrings.Chips_Welcome_Subtitle,
                FontSize = 10.5,
                Foreground = new SolidColorBrush(Color.FromRgb(148, 163, 184)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 20)
            };
            chipsInner.Children.Add(chipsSubtitle);

            // The banner Border holds only apaItuBannerText. Because that TextBlock is kept in a
            // field, its text can be changed later without finding it in the tree.
            Border apaItuBanner = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(240, 249, 255)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(186, 230, 253)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(10, 8, 10, 8),
                Margin = new Thickness(0, 0, 0, 18)
            };
            // TextWrapping.Wrap lets long banner text grow the banner's height instead of being
            // clipped at the pane width.
            apaItuBannerText = new TextBlock
            {
                Text = TaskPaneStrings.Chips_ApaItu_Banner,
                FontSize = 10.5,
                Foreground = new SolidColorBrush(Color.FromRgb(3, 105, 161)),
                TextWrapping = TextWrapping.Wrap
            };
            apaItuBanner.Child = apaItuBannerText;
            chipsInner.Children.Add(apaItuBanner);

            // Two entry buttons with an 8 px gap share the width 1.3 : 1. For example, with 238 px
            // available, 230 px remain after the gap, and the buttons get about 130 px and 100 px.
            Grid initialCardGrid = new Grid();
            initialCardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });
            initialCardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
            initialCardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            WpfButton btnAnalisisCepat = MakeButton(TaskPaneStrings.Btn_AnalisisCepat, CBlue, CBtnText);
            btnAnalisisCepat.FontWeight = FontWeights.Bold;
            btnAnalisisCepat.Height = 34;
            btnAnalisisCepat.Click += BtnAnalisisCepat_Click;
            Grid.SetColumn(btnAnalisisCepat, 0);
            initialCardGrid.Children.Add(btnAnalisisCepat);

            // This button uses BtnAnalisisOutlineClick. The similarly labelled button in
            // actionRow2 uses a different handler, BtnAnalisisOutline Bab4_Click, so the two are
            // not interchangeable.
            WpfButton btnOutlineBab4 = MakeButton(TaskPaneStrings.Btn_OutlineBab4, CCard, CBtnText);
            btnOutlineBab4.FontWeight = FontWeights.Bold;
            btnOutlineBab4.Height = 34;
            btnOutlineBab4.Click += BtnAnalisisOutlineClick;
            Grid.SetColumn(btnOutlineBab4, 2);
            initialCardGrid.Children.Add(btnOutlineBab4);

            chipsInner.Children.Add(initialCardGrid);

            chipsPanelContainer.Child = chipsInner;
            chipsPanel.Children.Add(chipsPanelContainer);

            // This is the working view, collapsed at start. Everything that follows, up to
            // resultPanel, goes inside it through chipsInnerStack.
            chipsPanelInnerContainer = new Border
            {
                Visibility = Visibility.Collapsed
            };

            StackPanel chipsInnerStack = new StackPanel();

            // The status row puts the selected-count label in the star column and the clear button
            // in the Auto column, so the button keeps its full size.
            Grid checkboxRow = new Grid { Margin = new Thickness(0, 0, 0, 6) };
            checkboxRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            checkboxRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // CharacterEllipsis trims a long count text with an ellipsis, so it never pushes the
            // clear button out of the row. The text starts as Chips_NoneSelected.
            lblSelectedCount = new TextBlock
            {
                Text = TaskPaneStrings.Chips_NoneSelected,
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                TextTrimming = TextTrimming.CharacterEllipsis,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(lblSelectedCount, 0);
            checkboxRow.Children.Add(lblSelectedCount);

            // The clear button is a plain WpfButton rather than one from MakeButton, so its small
            // neutral look comes only from the properties set here.
            WpfButton btnClearChips = new WpfButton
            {
                Content = TaskPaneStrings.Btn_Hapus,
                FontSize = 9.5,
                Padding = new Thickness(6, 2, 6, 2),
                Background = new SolidColorBrush(Color.FromRgb(241, 245, 249)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                Cursor = Cursors.Hand
            };
            btnClearChips.Click += BtnClearChips_Click;
            Grid.SetColumn(btnClearChips, 1);
            checkboxRow.Children.Add(btnClearChips);

            chipsInnerStack.Children.Add(checkboxRow);

            // chipsInnerButtons starts collapsed and groups the custom question box with its
            // submit button, so both are shown or hidden together.
            chipsInnerButtons = new StackPanel
            {
                Margin = new Thickness(0, 0, 0, 6),
                Visibility = Visibility.Collapsed
            };

            // The fixed 44 px height with AcceptsReturn means the Enter key adds a new line inside
            // the question instead of leaving the box. Longer text wraps but does not grow the
            // box.
            txtCustomSoal = new WpfTextBox
            {
                Height = 44,
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = true,
                Padding = new Thickness(6),
                FontSize = 11,
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                Background = WpfBrushes.White
            };
            chipsInnerButtons.Children.Add(txtCustomSoal);

            // The submit button sits directly under the question box with a 4 px gap, inside the
            // same collapsible group.
            WpfButton btnSubmitCustomInChips = MakeButton(TaskPaneStrings.Btn_TanyakanSkripsiku, CPurple, CBtnText);
            btnSubmitCustomInChips.Margin = new Thickness(0, 4, 0, 0);
            btnSubmitCustomInChips.Height = 26;
            btnSubmitCustomInChips.Click += BtnSubmitCustomInChips_Click;
            chipsInnerButtons.Children.Add(btnSubmitCustomInChips);

            chipsInnerStack.Children.Add(chipsInnerButtons);

            // This section header row pairs the everyLabel heading with a borderless help button
            // in the Auto column.
            Grid chipsRow1 = new Grid { Margin = new Thickness(0, 2, 0, 2) };
            chipsRow1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            chipsRow1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            everyLabel = new TextBlock
            {
                Text = TaskPaneStrings.Chips_HeaderGeneral,
                FontSize = 10,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139))
            };
            Grid.SetColumn(everyLabel, 0);
            chipsRow1.Children.Add(everyLabel);

            // The help button has a transparent background and border, so it reads as an icon. It
            // also carries a tooltip, and clicking it runs ToggleEveryHelp_Click.
            Button helpEveryButton = new Button
            {
                Content = TaskPaneStrings.Icon_Help,
                FontSize = 9.5,
                Padding = new Thickness(6, 1, 6, 1),
                Background = WpfBrushes.Transparent,
                BorderBrush = WpfBrushes.Transparent,
                Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
                Cursor = Cursors.Hand,
                ToolTip = TaskPaneStrings.Tip_HeaderGeneral
            };
            helpEveryButton.Click += ToggleEveryHelp_Click;

            Grid.SetColumn(helpEveryButton, 1);
            chipsRow1.Children.Add(helpEveryButton);
            chipsInnerStack.Children.Add(chipsRow1);

            // The thin 3 px progress bar starts collapsed and in determinate mode. Nothing in this
            // method sets its value or shows it.
            everyProgressBar = new ProgressBar
            {
                IsIndeterminate = false,
                Height = 3,
                Margin = new Thickness(0, 2, 0, 4),
                Visibility = Visibility.Collapsed
            };
            chipsInnerStack.Children.Add(everyProgressBar);

            // The hint header row pairs the trimmed hint label in the star column with the
            // empty-box button in the Auto column.
            Grid chipsEvery = new Grid { Margin = new Thickness(0, 2, 0, 4) };
            chipsEvery.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            chipsEvery.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // As with lblSelectedCount, CharacterEllipsis keeps a long hint label on one line
            // beside the button instead of wrapping under it.
            lblEveryHint = new TextBlock
            {
                Text = TaskPaneStrings.Hint_HeaderGeneral,
                FontSize = 10,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 118, 110)),
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis
            };
            Grid.SetColumn(lblEveryHint, 0);
            chipsEvery.Children.Add(lblEveryHint);

            // btnToggleEveryHint is stored in a field, so its Content and ToolTip, which start as
            // Btn_Kosongkan and Tip_Kosongkan, can be changed later.
            btnToggleEveryHint = new Button
            {
                Content = TaskPaneStrings.Btn_Kosongkan,
                FontSize = 9.5,
                FontWeight = FontWeights.Medium,
                Padding = new Thickness(8, 2, 8, 2),
                Background = new SolidColorBrush(Color.FromRgb(241, 245, 249)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)),
                Cursor = Cursors.Hand,
                ToolTip = TaskPaneStrings.Tip_Kosongkan
            };
            btnToggleEveryHint.Click += BtnToggleEveryHint_Click;
            Grid.SetColumn(btnToggleEveryHint, 1);
            chipsEvery.Children.Add(btnToggleEveryHint);

            chipsInnerStack.Children.Add(chipsEvery);

            // The read-only RichTextBox and the editable txtHintEvery below take turns in the same
            // place. _isShowingRichEveryOutlineHint, read at build time, makes exactly one of them
            // visible. Both use the same 170 px height and margins, so swapping them does not
            // shift the controls beneath.
            rtbHintEvery = new RichTextBox
            {
                Height = 170,
                IsReadOnly = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(8),
                FontSize = 10.5,
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                Background = WpfBrushes.White,
                Margin = new Thickness(0, 2, 0, 6),
                Visibility = _isShowingRichEveryOutlineHint ? Visibility.Visible : Visibility.Collapsed
            };
            chipsInnerStack.Children.Add(rtbHintEvery);

            // The editable hint box is the opposite of rtbHintEvery: it is visible when
            // _isShowingRichEveryOutlineHint is false. It accepts Enter for new lines and scrolls
            // vertically once its text goes past 170 px.
            txtHintEvery = new WpfTextBox
            {
                Height = 170,
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(8),
                FontSize = 10.5,
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                Background = WpfBrushes.White,
                Margin = new Thickness(0, 2, 0, 6),
                Visibility = _isShowingRichEveryOutlineHint ? Visibility.Collapsed : Visibility.Visible
            };
            // The handler is attached after the box is built with no Text set, so building the box
            // raises no TextChanged event.
            txtHintEvery.TextChanged += TxtHintEvery_TextChanged;
            chipsInnerStack.Children.Add(txtHintEvery);

            // Three equal action buttons are separated by 4 px gaps in columns 1 and 3. For
            // example, with 248 px of width, each button gets 80 px.
            Grid actionRow1 = new Grid
            {
                Margin = new Thickness(0, 0, 0, 8)
            };
            actionRow1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            actionRow1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            actionRow1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            actionRow1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            actionRow1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            WpfButton btnSendEveryToTxt = MakeButton(TaskPaneStrings.Btn_ObrolKembali, CSlate, CBtnText);
            btnSendEveryToTxt.ToolTip = TaskPaneStrings.Tip_ObrolKembali;
            btnSendEveryToTxt.Click += BtnSendEveryToTxt_Click;
            Grid.SetColumn(btnSendEveryToTxt, 0);
            actionRow1.Children.Add(btnSendEveryToTxt);

            WpfButton btnRefreshEveryDirect = MakeButton(TaskPaneStrings.Btn_PerbaruiKotak, CIndigo, CBtnText);
            btnRefreshEveryDirect.ToolTip = TaskPaneStrings.Tip_PerbaruiKotak;
            btnRefreshEveryDirect.Click += BtnRefreshEveryDirect_Click;
            Grid.SetColumn(btnRefreshEveryDirect, 2);
            actionRow1.Children.Add(btnRefreshEveryDirect);

            WpfButton btnAutoResizeEvery = MakeButton(TaskPaneStrings.Btn_SesuaikanHuruf, CGreen, CBtnText);
            btnAutoResizeEvery.ToolTip = TaskPaneStrings.Tip_SesuaikanHuruf;
            btnAutoResizeEvery.Click += BtnAutoResizeEvery_Click;
            Grid.SetColumn(btnAutoResizeEvery, 4);
            actionRow1.Children.Add(btnAutoResizeEvery);

            chipsInnerStack.Children.Add(actionRow1);

            // The tools row has four buttons: the first column is weighted 1.3 and the others 1,
            // with three 4 px gaps. For example, with 312 px, 300 px remain, so the first button
            // gets about 90.7 px and each of the others about 69.8 px.
            Grid toolsRow = new Grid();
            toolsRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });
            toolsRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            toolsRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            toolsRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            toolsRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            toolsRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            toolsRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            WpfButton btnTool1 = MakeButton(TaskPaneStrings.Btn_Tool1, COrange, CBtnText);
            btnTool1.ToolTip = TaskPaneStrings.Tip_Tool1;
            btnTool1.Click += BtnTool1_Click;
            Grid.SetColumn(btnTool1, 0);
            toolsRow.Children.Add(btnTool1);

            WpfButton btnTool2 = MakeButton(TaskPaneStrings.Btn_Tool2, CTeal, CBtnText);
            btnTool2.ToolTip = TaskPaneStrings.Tip_Tool2;
            btnTool2.Click += BtnTool2_Click;
            Grid.SetColumn(btnTool2, 2);
            toolsRow.Children.Add(btnTool2);

            WpfButton btnTool3 = MakeButton(TaskPaneStrings.Btn_Tool3, CAmber, CBtnText);
            btnTool3.ToolTip = TaskPaneStrings.Tip_Tool3;
            btnTool3.Click += BtnTool3_Click;
            Grid.SetColumn(btnTool3, 4);
            toolsRow.Children.Add(btnTool3);

            WpfButton btnTool4 = MakeButton(TaskPaneStrings.Btn_Tool4, CRed, CBtnText);
            btnTool4.ToolTip = TaskPaneStrings.Tip_Tool4;
            btnTool4.Click += BtnTool4_Click;
            Grid.SetColumn(btnTool4, 6);
            toolsRow.Children.Add(btnTool4);

            chipsInnerStack.Children.Add(toolsRow);

            // The second action row splits its two buttons evenly with a 4 px gap. Its 6 px top
            // margin separates it from the tools row.
            Grid actionRow2 = new Grid
            {
                Margin = new Thickness(0, 6, 0, 0)
            };
            actionRow2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            actionRow2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4) });
            actionRow2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            WpfButton btnJelaskanMetodologi = MakeButton(TaskPaneStrings.Btn_JelaskanMetodologi, CViolet, CBtnText);
            btnJelaskanMetodologi.ToolTip = TaskPaneStrings.Tip_JelaskanMetodologi;
            btnJelaskanMetodologi.Click += BtnJelaskanMetodologi_Click;
            Grid.SetColumn(btnJelaskanMetodologi, 0);
            actionRow2.Children.Add(btnJelaskanMetodologi);

            WpfButton btnAnalisisOutlineBab4 = MakeButton(TaskPaneStrings.Btn_AnalisisOutlineBab4, CMint, CBtnText);
            btnAnalisisOutlineBab4.ToolTip = TaskPaneStrings.Tip_AnalisisOutlineBab4;
            btnAnalisisOutlineBab4.Click += BtnAnalisisOutlineBab4_Click;
            Grid.SetColumn(btnAnalisisOutlineBab4, 2);
            actionRow2.Children.Add(btnAnalisisOutlineBab4);

            chipsInnerStack.Children.Add(actionRow2);

            // resultPanel starts collapsed, so the empty result area takes no space until
            // something makes it visible.
            resultPanel = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(8),
                Margin = new Thickness(0, 8, 0, 0),
                Visibility = Visibility.Collapsed
            };

            StackPanel resultStack = new StackPanel();

            // The result header puts the title in the star column and the green apply button in
            // the Auto column on its right.
            Grid resultHeader = new Grid { Margin = new Thickness(0, 0, 0, 6) };
            resultHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            resultHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            lblResultTitle = new TextBlock
            {
                Text = TaskPaneStrings.Result_Title,
                FontSize = 11,
                FontWeight = FontWeights.Bold,
                Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(lblResultTitle, 0);
            resultHeader.Children.Add(lblResultTitle);

            // The apply button is styled inline, with a green background and white text, instead
            // of through MakeButton. Its Click runs BtnResultApply_Click.
            WpfButton btnResultApply = new WpfButton
            {
                Content = TaskPaneStrings.Btn_ResultApply,
                FontSize = 9.5,
                FontWeight = FontWeights.SemiBold,
                Padding = new Thickness(6, 2, 6, 2),
                Background = new SolidColorBrush(Color.FromRgb(22, 163, 74)),
                BorderBrush = WpfBrushes.Transparent,
                Foreground = WpfBrushes.White,
                Cursor = Cursors.Hand,
                ToolTip = TaskPaneStrings.Tip_ResultApply
            };
            btnResultApply.Click += BtnResultApply_Click;
            Grid.SetColumn(btnResultApply, 1);
            resultHeader.Children.Add(btnResultApply);

            resultStack.Children.Add(resultHeader);

            // resultItemsPanel starts empty and is kept in a field. Nothing in this method adds
            // items to it.
            resultItemsPanel = new StackPanel();
            resultStack.Children.Add(resultItemsPanel);

            resultPanel.Child = resultStack;
            chipsInnerStack.Children.Add(resultPanel);

            // The tree is assembled from the inside out here: the working stack goes into its
            // collapsible Border, that Border goes into chipsPanel after the welcome view, and
            // chipsPanel becomes the card's single child.
            chipsPanelInnerContainer.Child = chipsInnerStack;
            chipsPanel.Children.Add(chipsPanelInnerContainer);
            chipsHint.Child = chipsPanel;
            content.Children.Add(chipsHint);

            // The provider handler is attached only after the whole tree exists, so
            // ProviderModelChanged can use any field assigned above when the user changes the
            // provider.
            cmbProvider.SelectionChanged += ProviderModelChanged;
            scroll.Content = content;
            root.Children.Add(scroll);
            // The caller receives the outer Grid. The ScrollViewer has already been given its
            // content stack and added as the Grid's only child.
            return root;
        }
    }
}
