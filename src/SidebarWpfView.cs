/*
 * Builds a WPF sidebar for Word entirely in code and lets outside code drive it through string
 * commands. The constructor lays out a five-row grid (header, activation banner, tab bar, tab
 * content and footer), adds an account popup and a login overlay, registers the instance as
 * CurrentView, starts selection tracking and queues an asynchronous license check.
 * License-dependent values are read from PintasLicenseManager rather than stored here: API
 * address, key, model, overlay visibility and account menu contents. ProcessCommand maps text
 * commands to revision, review, chat and tab-switching actions. Most controls are held in fields
 * so that later handlers can reach them after layout.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        /// <summary>
        /// The four tab panels share one cell of the tab-content row in BuildLayout, and SwitchTab
        /// chooses which one shows.
        /// </summary>
        private Grid firstTabPanel;
        private Grid secondTabPanel;
        private Grid thirdTabPanel;
        private Grid fourthTabPanel;
        /// <summary>
        /// Covers rows 1 to 4 of the root grid, so the header row stays reachable while it is
        /// shown.
        /// </summary>
        private Border loginOverlay;
        private TextBox licenseKeyTextBox;
        private Border activateLicenseButton;
        private TextBlock activationMessageTextBlock;
        private Border secondTabButton;
        private Border firstTabButton;
        private Border thirdTabButton;
        private Border fourthTabButton;
        private StackPanel chatMessagesPanel;
        private ScrollViewer conversationScrollViewer;
        private TextBox chatInputTextBox;
        private TextBlock docFileNameText;
        private TextBlock docStatsText;
        private Border chatSendButton;
        private int responseModeIndex;
        private Border discussionModeButton;
        private Border tutorialModeButton;
        private Border commandModeButton;
        private StackPanel quickActionsPanel;
        private Border menuButton;
        private Border accountMenu;
        private Border noticeBanner;
        private TextBlock activeLicenseTextBlock;
        private Border chatTabPanel;
        private ModernDropdown subjectCategoryDropdown;
        private ModernDropdown analysisLengthDropdown;
        private ModernDropdown languageStyleDropdown;
        private TextBox thesisTopicTextBox;
        private TextBox specialInstructionsTextBox;
        private ProgressBar chatTabProgressBar;
        private TextBlock chatTabStatusTextBlock;
        private TextBox chatTabResultTextBox;
        private Border assistantMenuTabButton;
        private Border askAiTabButton;
        private StackPanel assistantMenuPanel;
        private StackPanel askAiPanel;
        private int chatTabIndex;
        private Border citationPanel;
        private ModernDropdown bibliographySourceDropdown;
        private ModernDropdown bibliographyFormatDropdown;
        private TextBox textBox6;
        private TextBox authorTextBox;
        private TextBox yearTextBox;
        private TextBox titleTextBox;
        private TextBox textBox10;
        private TextBox resultCountTextBox;
        private ModernDropdown dropdown6;
        private ModernDropdown pageNumberDropdown;
        private ModernDropdown dropdown8;
        private ModernDropdown pagePositionDropdown;
        private ProgressBar progressBar2;
        private TextBlock textBlock6;
        private StackPanel bibliographyDetailsPanel;
        private TextBlock chooseFileTextBlock;
        private ModernDropdown modeDropdown;
        private Border formatPanel;
        private Border quadraticPanel;
        private Border rewritePanel;
        private ModernDropdown dropdown11;
        private ModernDropdown cbRomawiPrelim;
        private ModernDropdown cbGayaAngka;
        private CheckBox chkNomorSoal;
        private CheckBox chkAutoIndent;
        private Button btnFormatPG;
        private Button btnFormatPGHTML;
        private TextBlock txtPGStatus;
        private TextBlock rewriteTitleTextBlock;
        private TextBlock rewriteDescriptionTextBlock;
        private Button rewriteButton;
        private ModernDropdown paragraphActionDropdown;
        private Border paragraphEmptyResultBorder;
        private Border paragraphResultBorder;
        private StackPanel manualInstructionPanel;
        private TextBlock selectionPreviewTextBlock;
        private TextBox formatInputTextBox;
        private ModernDropdown formatFromDropdown;
        private ModernDropdown formatToDropdown;
        private ProgressBar formatProgressBar;
        private TextBlock formatStatusTextBlock;
        private TextBox textBox13;
        private TextBlock selectionSummaryTextBlock;
        private ProgressBar progressBar4;
        private TextBlock outlineAnswerStatusTextBlock;
        private TextBox outlineAnswerTextBox;
        private TextBlock rewriteSelectionTextBlock;
        private ModernDropdown paragraphToneDropdown;
        private TextBox manualInstructionTextBox;
        private TextBox textBox16;
        private RichTextBox diffPreviewRichTextBox;
        private Button diffToggleButton;
        private TextBlock diffSummaryTextBlock;
        private Border diffLegendBorder;
        private StackPanel stackPanel7;
        private TextBlock textBlock17;
        private bool isDiffViewShown;
        private int selectedOptionNumber;
        private string diffOriginalText;
        private Dictionary<string, string> termNoteCache;
        private TextBlock rewriteStatusTextBlock;
        private ProgressBar rewriteProgressBar;
        private string lastSelectionText;
        private bool lastSelectionIsParagraph;
        private ModernDropdown numberingFormatDropdown;
        private ModernDropdown numberingScopeDropdown;
        private Button applyNumberingButton;
        private ProgressBar numberingProgressBar;
        private TextBlock numberingStatusTextBlock;
        private Border numberingResultBorder;
        private TextBlock numberingScoreTextBlock;
        private TextBlock numberingVerdictTextBlock;
        private TextBlock numberingSummaryTextBlock;
        private ProgressBar resourceLimitProgressBar;
        private TextBlock resourceLimitTextBlock;
        private ProgressBar modelChoiceProgressBar;
        private TextBlock modelChoiceTextBlock;
        private ProgressBar responseComplexityProgressBar;
        private TextBlock responseComplexityTextBlock;
        private ProgressBar contextDistributionProgressBar;
        private TextBlock contextDistributionTextBlock;
        private ProgressBar accuracyRiskProgressBar;
        private TextBlock accuracyRiskTextBlock;
        private TextBlock numberingRiskReasonTextBlock;
        private Button numberingDetailsButton;
        private int numberingRiskPercent;
        private int numberingReportErrorCount;
        private int numberingSharePercent;
        private int numberingReportStyleMatchPercent;
        private int numberingReportLongParagraphPercent;
        private int numberingReportQuestionLinePercent;
        private int numberingReportRiskPercent;
        private string numberingReportRiskLabel;
        private string text4;
        private string numberingReportDetectionSummary;
        private string numberingReportStatusText;
        private string numberingReportRiskReasons;
        private string numberingReportDocumentName;
        private Button button7;
        private ProgressBar progressBar12;
        private TextBlock textBlock29;
        private Border border17;
        private TextBlock textBlock30;
        private TextBlock textBlock31;
        private StackPanel stackPanel8;
        private TextBlock textBlock32;
        private Button button8;
        private List<ReferenceRecommendation> itemInfos;
        private string text9;
        private string text10;
        private string referenceChapterKey;
        private TextBlock agentFocusTextBlock;
        private Border outlinePickerBorder;
        private TextBlock outlinePickerTitleTextBlock;
        private TextBlock outlineToggleTextBlock;
        private Border outlineDropdownBorder;
        private StackPanel outlineListPanel;
        private SidebarWpfView.EntryInfo currentEntry;
        private List<SidebarWpfView.EntryInfo> entries;
        private CheckBox agentChecklistItem1CheckBox;
        private CheckBox agentChecklistItem2CheckBox;
        private CheckBox agentChecklistItem3CheckBox;
        private Button button9;
        private Button agentRewriteButton;
        private Button agentReviewButton;
        private Button button12;
        private ProgressBar agentProgressBar;
        private TextBlock agentStatusTextBlock;
        private string lastAgentFocusText;
        private bool isScanningOutline;
        private string agentRewriteStyle;
        private Button button13;
        private Button button14;
        private Button button15;
        private TextBox agentInstructionTextBox;
        private TextBlock lblTrackStatus;
        private Button btnToggleTrack;
        private TextBox revisionNoteTextBox;
        private TextBlock lblPendingCount;
        private StackPanel panelListKomentar;
        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher thread it was created on, so a tick
        /// handler can touch these controls directly.
        /// </summary>
        private DispatcherTimer selectionDebounceTimer;
        /// <summary>
        /// Static, so one handler reference is shared by every SidebarWpfView instance rather than
        /// held per view. Its delegate type matches Word's WindowSelectionChange event.
        /// </summary>
        private static Word.ApplicationEvents4_WindowSelectionChangeEventHandler selectionChangeHandler;
        /// <summary>
        /// Static, so the value survives when a new view is constructed. BuildLayout passes it to
        /// SwitchTab to choose the visible tab.
        /// </summary>
        private static int selectedTabIndex;

        /// <summary>
        /// Set by the constructor to the newest instance, after BuildLayout has run. Because it is
        /// static, a second view replaces the first here. The getter is public while the setter is
        /// private.
        /// </summary>
        public static SidebarWpfView CurrentView { get; private set; }

        /// <summary>
        /// Order matters here. BuildLayout runs first because every later call works on the
        /// controls it creates. CurrentView is published before selection tracking starts and
        /// before the panels are toggled. RefreshSidebarState waits for the Loaded event, when the
        /// control is in the visual tree.
        /// </summary>
        public SidebarWpfView()
        {
            BuildLayout();
            CurrentView = this;
            StartSelectionTracking();
            ToggleMainPanels(PintasLicenseManager.IsLoggedInAndActive);
            Loaded += (s, e) => RefreshSidebarState();
            RefreshHistoryView();
            // BeginInvoke queues the lambda on the dispatcher, so the license check starts after
            // the constructor returns instead of blocking it. RefreshAccountState runs only once
            // VerifyLicenseISH has completed. Wrapped as an Action, the lambda is async void, so
            // nothing here awaits it or sees its outcome.
            Dispatcher.BeginInvoke(new System.Action(async () => { await VerifyLicenseISH(); RefreshAccountState(); }));
        }

        /// <summary>
        /// Dispatches a text command, and a null or empty command does nothing. Exact-match
        /// commands are tested first, in order. The two prefix forms are tried only if none of
        /// those matches, so a string equal to an exact command never reaches them. A string that
        /// matches nothing is ignored silently.
        /// </summary>
        public void ProcessCommand(string command)
        {
            if (string.IsNullOrEmpty(command)) return;
            if (command == azm.ben.W()) MarkSelectedTextRedStrikethrough();
            else if (command == azm.ben.X()) StrikeAndSuggestImprovement();
            else if (command == azm.ben.Y()) ClearStrikethroughAndRestore();
            else if (command == azm.ben.Z()) ToggleTrackChanges();
            else if (command == azm.ben.aa()) ExportRevisionMatrix();
            else if (command == azm.ben.ab()) AiAutoReviewBabLengkap();
            else if (command.StartsWith(azm.ben.V())) SendChatCommandFromOutside(command.Substring(azm.ben.V().Length));
            else if (command.StartsWith(azm.ben.U()) && int.TryParse(command.Substring(azm.ben.U().Length), out int tabIndex)) SwitchTab(tabIndex);
        }

        /// <summary>
        /// Read from PintasLicenseManager on every access, so a change of active license is seen
        /// the next time without refreshing anything here. ApiKey and ModelName below work the same
        /// way.
        /// </summary>
        private static string ApiUrl
        {
            get { return PintasLicenseManager.ActiveApiUrl; }
        }

        private static string ApiKey
        {
            get { return PintasLicenseManager.ActiveApiKey; }
        }

        private static string ModelName
        {
            get { return PintasLicenseManager.ActiveModelName; }
        }

        /// <summary>
        /// Builds the whole visual tree and assigns it to Content at the end. The root rows are a
        /// 46 px header, an Auto-height banner, a 44 px tab bar, a star row that takes the
        /// remaining height for tab content, and a 26 px footer. Elements added later to the same
        /// Grid draw above earlier ones unless ZIndex says otherwise.
        /// </summary>
        private void BuildLayout()
        {
            Background = new SolidColorBrush(Color.FromRgb(248, 250, 252));
            var root = new Grid();
            // PreviewMouseLeftButtonDown tunnels down from the root. This handler therefore sees
            // every left click in the sidebar before the clicked control does, including clicks on
            // buttons and text boxes.
            root.PreviewMouseLeftButtonDown += btnClearSelection_Click;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(46) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(44) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(26) });

            var header = new Border
            {
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(0, 0, 0, 1),
                Padding = new Thickness(14, 0, 14, 0)
            };
            // The star column holds the title and stretches, while the Auto column fits the menu
            // button at the right edge.
            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titlePanel = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
            // CreatePintasPaperLogo takes a size: 28 here and 24 in the account menu header.
            var logo = CreatePintasPaperLogo(28);
            logo.Margin = new Thickness(0, 0, 8, 0);
            logo.Cursor = Cursors.Hand;
            logo.ToolTip = azm.ben.Bx();
            logo.PreviewMouseLeftButtonDown += Logo_PreviewMouseLeftButtonDown;
            titlePanel.Children.Add(logo);
            var title = new TextBlock { Text = azm.ben.ab(), Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)), FontWeight = FontWeights.Bold, FontSize = 14, VerticalAlignment = VerticalAlignment.Center };
            titlePanel.Children.Add(title);
            var subtitle = new TextBlock { Text = azm.ben.BY(), Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), FontSize = 11, Margin = new Thickness(6, 2, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            titlePanel.Children.Add(subtitle);
            Grid.SetColumn(titlePanel, 0);
            headerGrid.Children.Add(titlePanel);

            // The button is drawn as a pill from a Border: a radius of 15 is half the 30 px
            // height, which rounds the ends fully. A Border has no Click event, so hover and press
            // are wired by hand below.
            menuButton = new Border
            {
                Width = 38,
                Height = 30,
                CornerRadius = new CornerRadius(15),
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                BorderThickness = new Thickness(1),
                Cursor = Cursors.Hand,
                ToolTip = azm.ben.By()
            };
            var menuButtonContent = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            var menuIcon = new TextBlock { Text = azm.ben.BZ(), FontSize = 12, Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)), VerticalAlignment = VerticalAlignment.Center };
            var menuArrow = new TextBlock { Text = azm.ben.Bz(), FontSize = 8, Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)), Margin = new Thickness(2, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            menuButtonContent.Children.Add(menuIcon);
            menuButtonContent.Children.Add(menuArrow);
            menuButton.Child = menuButtonContent;
            // The menu button uses the same MouseEnter and MouseLeave handlers as the ones named
            // for the logo.
            menuButton.MouseEnter += Logo_MouseEnter;
            menuButton.MouseLeave += Logo_MouseLeave;
            menuButton.PreviewMouseLeftButtonDown += MenuButton_PreviewMouseLeftButtonDown;
            Grid.SetColumn(menuButton, 1);
            headerGrid.Children.Add(menuButton);
            header.Child = headerGrid;
            Grid.SetRow(header, 0);
            root.Children.Add(header);

            // Placed in the Auto row, so that row shrinks to zero height whenever the banner is
            // collapsed.
            noticeBanner = CreateActivationStatusBar();
            Grid.SetRow(noticeBanner, 1);
            root.Children.Add(noticeBanner);

            var tabBar = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)),
                Margin = new Thickness(12, 7, 12, 7)
            };
            // Only the first selector is created with true. The tab actually shown is then set by
            // SwitchTab(selectedTabIndex) further down, which may pick a different one.
            firstTabButton = CreateScopeSelector(azm.ben.bA(), true, btnTabMulai_Click, azm.ben.ba());
            tabBar.Children.Add(firstTabButton);
            secondTabButton = CreateScopeSelector(azm.ben.bB(), false, btnTabRenungkan_Click, azm.ben.bb());
            tabBar.Children.Add(secondTabButton);
            thirdTabButton = CreateScopeSelector(azm.ben.bC(), false, btnTabKilat_Click, azm.ben.bc());
            tabBar.Children.Add(thirdTabButton);
            fourthTabButton = CreateScopeSelector(azm.ben.bD(), false, btnTabRevisi_Click, azm.ben.bd());
            tabBar.Children.Add(fourthTabButton);
            Grid.SetRow(tabBar, 2);
            root.Children.Add(tabBar);

            // All four panels go into one cell and overlap. SwitchTab is called only after all
            // four panel fields are assigned, so they are set when it runs.
            var tabHost = new Grid();
            firstTabPanel = BuildToolsTab();
            secondTabPanel = CreateSecondTabContent();
            thirdTabPanel = CreateThirdTabContent();
            fourthTabPanel = CreateFourthTabContent();
            tabHost.Children.Add(firstTabPanel);
            tabHost.Children.Add(secondTabPanel);
            tabHost.Children.Add(thirdTabPanel);
            tabHost.Children.Add(fourthTabPanel);
            Grid.SetRow(tabHost, 3);
            root.Children.Add(tabHost);
            SwitchTab(selectedTabIndex);

            // Footer row of 26 px: a status text in the stretching column and an info text
            // right-aligned in the Auto column.
            var footer = new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(248, 250, 252)),
                BorderBrush = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(0, 1, 0, 0),
                Padding = new Thickness(14, 0, 14, 0)
            };
            var footerGrid = new Grid();
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var footerStatus = new TextBlock { Text = azm.ben.bE(), Foreground = new SolidColorBrush(Color.FromRgb(22, 101, 52)), FontSize = 9.5, FontWeight = FontWeights.Medium, VerticalAlignment = VerticalAlignment.Center };
            Grid.SetColumn(footerStatus, 0);
            footerGrid.Children.Add(footerStatus);
            var footerInfo = new TextBlock { Text = azm.ben.be(), Foreground = new SolidColorBrush(Color.FromRgb(148, 163, 184)), FontSize = 9.5, VerticalAlignment = VerticalAlignment.Center };
            Grid.SetColumn(footerInfo, 1);
            footerGrid.Children.Add(footerInfo);
            footer.Child = footerGrid;
            Grid.SetRow(footer, 4);
            root.Children.Add(footer);

            // RowSpan 5 lets the popup float over every row, and its 44 px top margin places it
            // just under the 46 px header. It is added before the overlay, but its ZIndex of 9999
            // beats the overlay's 9998, so it still draws on top.
            accountMenu = BuildAccountMenu();
            Grid.SetRowSpan(accountMenu, 5);
            root.Children.Add(accountMenu);

            // Spans rows 1 to 4 and leaves row 0 uncovered, so the header and the menu button stay
            // usable while the overlay is up.
            loginOverlay = CreateLoginPanel();
            Grid.SetRow(loginOverlay, 1);
            Grid.SetRowSpan(loginOverlay, 4);
            Panel.SetZIndex(loginOverlay, 9998);
            root.Children.Add(loginOverlay);
            // Visibility is decided once, from the license state at build time.
            if (PintasLicenseManager.IsLoggedInAndActive)
            {
                loginOverlay.Visibility = Visibility.Collapsed;
            }
            else
            {
                loginOverlay.Visibility = Visibility.Visible;
            }

            Content = root;
        }

        /// <summary>
        /// Builds the account popup in a collapsed state: a header with logo, name and license
        /// status, then a list of action items. License data is read once, when this method runs,
        /// so the texts and the logout item reflect the state at that moment. The popup is
        /// right-aligned and 230 px wide.
        /// </summary>
        private Border BuildAccountMenu()
        {
            Border menu;
            StackPanel items, header;
            FrameworkElement logo;
            StackPanel accountInfo;
            PintasLicenseInfo license;
            string displayName, status;
            Border container = new Border
            {
                Width = 230,
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(203, 213, 225)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(4),
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 44, 12, 0),
                Visibility = Visibility.Collapsed
            };
            menu = container;
            Panel.SetZIndex(menu, 9999);
            items = new StackPanel();
            header = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(10, 8, 10, 8) };
            logo = CreatePintasPaperLogo(24);
            logo.Margin = new Thickness(0, 0, 8, 0);
            header.Children.Add(logo);
            accountInfo = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
            license = PintasLicenseManager.Current;
            // The customer name is used only when a license exists, is active and has a non-empty
            // name. Any other case, including a null license, falls back to the default text.
            displayName = license != null && license.IsActive && !string.IsNullOrEmpty(license.CustomerName) ? license.CustomerName : azm.ben.bF();
            // An active license shows a prefix joined to the tier, with a fallback text when Tier
            // is null. An inactive or missing license shows a separate text. The colour on the
            // next TextBlock uses the same test: green when active, red otherwise.
            status = license != null && license.IsActive ? azm.ben.bG() + (license.Tier ?? azm.ben.bg()) : azm.ben.bf();
            accountInfo.Children.Add(new TextBlock { Text = displayName, FontWeight = FontWeights.Bold, FontSize = 11, Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)) });
            accountInfo.Children.Add(new TextBlock { Text = status, FontSize = 9, Foreground = new SolidColorBrush(license != null && license.IsActive ? Color.FromRgb(22, 101, 52) : Color.FromRgb(220, 38, 38)) });
            header.Children.Add(accountInfo);
            items.Children.Add(header);
            items.Children.Add(CreateSeparatorLine());

            // Each item takes two texts and a click handler. The order of these calls is the
            // on-screen order, and separators split the groups.
            items.Children.Add(CreateMenuItem(azm.ben.bH(), azm.ben.bh(), OpenPresetStudio));
            items.Children.Add(CreateMenuItem(azm.ben.bI(), azm.ben.bi(), OpenProposalBuilder));
            items.Children.Add(CreateMenuItem(azm.ben.bJ(), azm.ben.bj(), OpenShortcutManager));
            items.Children.Add(CreateMenuItem(azm.ben.bK(), azm.ben.bk(), OpenLicenseForm));
            items.Children.Add(CreateMenuItem(azm.ben.bL(), azm.ben.bl(), OpenDocumentComparison));
            items.Children.Add(CreateMenuItem(azm.ben.bM(), azm.ben.bm(), OpenRevisionFixer));
            items.Children.Add(CreateMenuItem(azm.ben.bN(), azm.ben.bn(), btnAutoReviewBab_Click));
            items.Children.Add(CreateMenuItem(azm.ben.bO(), azm.ben.bo(), btnGoToReview_Click));
            items.Children.Add(CreateMenuItem(azm.ben.bP(), azm.ben.bp(), btnContextualRun_Click));
            items.Children.Add(CreateMenuItem(azm.ben.bQ(), azm.ben.bq(), btnExportMatrix_Click));
            items.Children.Add(CreateSeparatorLine());
            items.Children.Add(CreateMenuItem(azm.ben.bR(), azm.ben.br(), btnRefreshContext_Click));
            items.Children.Add(CreateMenuItem(azm.ben.bR(), azm.ben.bS(), OpenUpdateDialog));
            items.Children.Add(CreateMenuItem(azm.ben.bs(), azm.ben.bT(), btnAbout_Click));

            // The logout item appears only when a logged-in, active license exists at the moment
            // the menu is built. The close item below it is always added.
            if (PintasLicenseManager.IsLoggedInAndActive)
            {
                items.Children.Add(CreateMenuItem(azm.ben.bt(), azm.ben.bU(), btnLogout_Click));
            }
            items.Children.Add(CreateMenuItem(azm.ben.bu(), azm.ben.bV(), btnCloseSidebar_Click));
            menu.Child = items;
            return menu;
        }
    }
}
