/*
 * Builds the sidebar's tools tab in code as a WPF element tree and returns its root, with no XAML
 * involved. A scroll viewer wraps one vertical stack: a mode dropdown, a wrapping row of status
 * badges, and a bordered card. The card holds the general section and then four panels that start
 * collapsed: citationPanel, formatPanel, quadraticPanel and rewritePanel. Many of the inputs,
 * dropdowns, progress bars and status labels are stored in instance fields, and event handlers
 * from the rest of this partial class are wired to buttons and clickable areas. The mode
 * dropdown's SelectionChanged handler is subscribed last, after every panel field has been
 * assigned.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Each call creates a brand-new set of controls and overwrites the instance fields, so the
        /// fields always refer to the tree from the most recent call. The caller receives only the
        /// root Grid; the fields are how the other members reach the inputs. Children are added top
        /// to bottom in the order the Children.Add calls run, so moving a block of code here also
        /// moves it on screen.
        /// </summary>
        private Grid BuildToolsTab()
        {
            // The outer Grid has no row or column definitions, so its single child, the scroll
            // viewer, fills whatever space the tab gives the Grid.
            Grid root = new Grid();
            // With Auto, the vertical scrollbar appears only once the stacked content is taller
            // than the viewport. Thickness values run left, top, right, bottom, so this gives 12
            // px at each side, 4 px at the top and 10 px at the bottom. The horizontal scrollbar
            // is left at its default, so content is measured to the viewport width, and that width
            // is what the wrapping TextBlocks and text boxes below wrap against.
            ScrollViewer scrollViewer = new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(12.0, 4.0, 12.0, 10.0)
            };
            // Vertical stack holding every section of the tab: the mode row first, then the badge
            // row, then the card.
            StackPanel content = new StackPanel();
            // A single star column stretches the mode dropdown across the full width. The 8 px
            // bottom margin is the gap used between the top-level blocks of this tab.
            Grid modeGrid = new Grid
            {
                Margin = new Thickness(0.0, 0.0, 0.0, 8.0)
            };
            modeGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            // Entries are appended in order, so each entry's SelectedIndex is its position here: 0
            // through 6 for these seven strings. Inserting or reordering entries changes what
            // every index value refers to.
            this.modeDropdown = new ModernDropdown();
            this.modeDropdown.Items.Add(Strings.SIDEBAR_ITEM_GENERAL);
            this.modeDropdown.Items.Add(Strings.ROLE_PELAJAR);
            this.modeDropdown.Items.Add(Strings.PROMPT_ITEM_HUMANIZER);
            this.modeDropdown.Items.Add(Strings.PROMPT_ITEM_HUMANIZER_SHORT);
            this.modeDropdown.Items.Add(Strings.PROMPT_ITEM_BIBLIOGRAPHY);
            this.modeDropdown.Items.Add(Strings.PROMPT_ITEM_BIBLIOGRAPHY_SHORT);
            this.modeDropdown.Items.Add(Strings.SIDEBAR_CITATION_FORM);
            // Index 0 is selected before OnModeSelectionChanged is subscribed at the end of this
            // method, so setting it does not run the mode handler during construction.
            this.modeDropdown.SelectedIndex = 0;
            Grid.SetColumn(this.modeDropdown, 0);
            modeGrid.Children.Add(this.modeDropdown);
            content.Children.Add(modeGrid);
            // A WrapPanel places the badges left to right and starts a new line when the width
            // runs out, so a narrow sidebar shows them on two or more rows instead of clipping
            // them.
            WrapPanel statusPanel = new WrapPanel
            {
                Margin = new Thickness(0.0, 0.0, 0.0, 8.0)
            };
            // Every badge goes through CreateStatusBadge with a label string and a number. The
            // numbers passed are 0, 1, 2, 3 and then 6, so the number is not the badge's position
            // in the row: the fifth badge receives 6.
            Func<string, int, Border> createBadge = new Func<string, int, Border>(this.CreateStatusBadge);
            statusPanel.Children.Add(createBadge(Strings.STATUS_UPLOADED, 0));
            statusPanel.Children.Add(createBadge(Strings.STATUS_WRITING, 1));
            statusPanel.Children.Add(createBadge(Strings.STATUS_CHECKING, 2));
            statusPanel.Children.Add(createBadge(Strings.STATUS_READY, 3));
            statusPanel.Children.Add(createBadge(Strings.STATUS_PROCESSING, 6));
            content.Children.Add(statusPanel);
            // The card is the one framed surface in the tab: a white background, a 1 px border, 8
            // px rounded corners and 14 px of padding on every side. All mode-specific content is
            // placed inside it.
            Border card = new Border
            {
                Background = System.Windows.Media.Brushes.White,
                BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1.0),
                CornerRadius = new CornerRadius(8.0),
                Padding = new Thickness(14.0),
                Margin = new Thickness(0.0, 0.0, 0.0, 8.0)
            };
            // The card's stack ends up in this order: the general section, citationPanel,
            // formatPanel, quadraticPanel and rewritePanel. The general section is added as
            // BuildGeneralSection returns it; the four panels after it are created Collapsed here.
            StackPanel cardContent = new StackPanel();
            cardContent.Children.Add(this.BuildGeneralSection());
            // Collapsed, unlike Hidden, takes no layout space, so while this panel is collapsed
            // the panels below it move up into its place. The Border only serves as a visibility
            // switch for everything in citationContent.
            this.citationPanel = new Border
            {
                Visibility = Visibility.Collapsed
            };
            // The heading of this panel uses Strings.ROLE_PELAJAR, the same string as entry 1 of
            // the mode dropdown.
            StackPanel citationContent = new StackPanel();
            citationContent.Children.Add(new TextBlock
            {
                Text = Strings.ROLE_PELAJAR,
                FontWeight = System.Windows.FontWeights.Bold,
                FontSize = 12.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0.0, 0.0, 0.0, 2.0)
            });
            // The workflow description wraps within the card width and has an 8 px bottom margin
            // that separates it from the first labelled field.
            citationContent.Children.Add(new TextBlock
            {
                Text = Strings.SIDEBAR_CITATION_WORKFLOW,
                FontSize = 10.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0.0, 0.0, 0.0, 8.0)
            });
            citationContent.Children.Add(new TextBlock
            {
                Text = Strings.SIDEBAR_LABEL_SOURCE,
                FontSize = 10.5,
                FontWeight = System.Windows.FontWeights.SemiBold,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 65, 85)),
                Margin = new Thickness(0.0, 2.0, 0.0, 2.0)
            });
            // Four source entries, at indices 0 to 3 in the order added; index 0 is selected to
            // start with. The 6 px bottom margin matches the spacing of the other fields in this
            // panel.
            this.bibliographySourceDropdown = new ModernDropdown();
            this.bibliographySourceDropdown.Items.Add(Strings.SIDEBAR_BIB_SOURCE_PROMPT);
            this.bibliographySourceDropdown.Items.Add(Strings.SIDEBAR_BIB_SOURCE_TEMPLATE);
            this.bibliographySourceDropdown.Items.Add(Strings.SIDEBAR_BIB_SOURCE_FILE);
            this.bibliographySourceDropdown.Items.Add(Strings.SIDEBAR_BIB_SOURCE_UPLOADED);
            this.bibliographySourceDropdown.SelectedIndex = 0;
            this.bibliographySourceDropdown.Margin = new Thickness(0.0, 0.0, 0.0, 6.0);
            citationContent.Children.Add(this.bibliographySourceDropdown);
            citationContent.Children.Add(new TextBlock
            {
                Text = Strings.SIDEBAR_LABEL_BIB_FORMAT,
                FontSize = 10.5,
                FontWeight = System.Windows.FontWeights.SemiBold,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 65, 85)),
                Margin = new Thickness(0.0, 2.0, 0.0, 2.0)
            });
            // Nine format entries, at indices 0 to 8. Index 0, Strings.SIDEBAR_ITEM_NONE, is the
            // starting selection, and the format strings follow it in the order listed.
            this.bibliographyFormatDropdown = new ModernDropdown();
            this.bibliographyFormatDropdown.Items.Add(Strings.SIDEBAR_ITEM_NONE);
            this.bibliographyFormatDropdown.Items.Add(Strings.FORMAT_IEEE);
            this.bibliographyFormatDropdown.Items.Add(Strings.FORMAT_APA7);
            this.bibliographyFormatDropdown.Items.Add(Strings.FORMAT_REFERENCE_ID);
            this.bibliographyFormatDropdown.Items.Add(Strings.FORMAT_PUB_MED);
            this.bibliographyFormatDropdown.Items.Add(Strings.FORMAT_CHICAGO);
            this.bibliographyFormatDropdown.Items.Add(Strings.FORMAT_HARVARD);
            this.bibliographyFormatDropdown.Items.Add(Strings.FORMAT_VANCOUVER);
            this.bibliographyFormatDropdown.Items.Add(Strings.FORMAT_MLA);
            this.bibliographyFormatDropdown.SelectedIndex = 0;
            this.bibliographyFormatDropdown.Margin = new Thickness(0.0, 0.0, 0.0, 6.0);
            citationContent.Children.Add(this.bibliographyFormatDropdown);
            // A UniformGrid with two columns gives both buttons equal width. The 3 px right margin
            // on the first button and the 3 px left margin on the second add up to a 6 px gap, the
            // same width as the spacer columns in the Grids below.
            System.Windows.Controls.Primitives.UniformGrid sectionStepGrid = new System.Windows.Controls.Primitives.UniformGrid { Columns = 2, Margin = new Thickness(0.0, 0.0, 0.0, 6.0) };
            System.Windows.Controls.Button previousSectionButton = this.CreateButton(Strings.SIDEBAR_BTN_PREV_SECTION, Strings.SIDEBAR_TIP_PREV_SECTION, Strings.BTN_RESET_BG);
            previousSectionButton.Margin = new Thickness(0.0, 0.0, 3.0, 0.0);
            // The previous and next buttons call btnPrevOption_Click and btnNextOption_Click. Both
            // are created with Strings.BTN_RESET_BG as CreateButton's third argument, the same
            // value the reset button further down uses.
            previousSectionButton.Click += new RoutedEventHandler(this.btnPrevOption_Click);
            sectionStepGrid.Children.Add(previousSectionButton);
            System.Windows.Controls.Button nextSectionButton = this.CreateButton(Strings.SIDEBAR_BTN_NEXT_SECTION, Strings.SIDEBAR_TIP_NEXT_SECTION, Strings.BTN_RESET_BG);
            nextSectionButton.Margin = new Thickness(3.0, 0.0, 0.0, 0.0);
            nextSectionButton.Click += new RoutedEventHandler(this.btnNextOption_Click);
            sectionStepGrid.Children.Add(nextSectionButton);
            citationContent.Children.Add(sectionStepGrid);
            // A star column followed by an Auto column: the link column is sized to its text and
            // pinned to the right, and the label takes the remaining width.
            Grid bibliographyHeaderGrid = new Grid
            {
                Margin = new Thickness(0.0, 2.0, 0.0, 2.0)
            };
            bibliographyHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            bibliographyHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = System.Windows.GridLength.Auto
            });
            TextBlock bibliographyLabel = new TextBlock
            {
                Text = Strings.SIDEBAR_LABEL_BIBLIOGRAPHY,
                FontSize = 10.5,
                FontWeight = System.Windows.FontWeights.SemiBold,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 65, 85)),
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };
            Grid.SetColumn(bibliographyLabel, 0);
            bibliographyHeaderGrid.Children.Add(bibliographyLabel);
            // A TextBlock has no Click event, so this link reacts to MouseDown. MouseDown fires
            // when a button is pressed, not released, and for any mouse button, including a right
            // or middle press. The hand cursor is the only visual cue that the text is clickable.
            TextBlock searchGoogleLink = new TextBlock
            {
                Text = Strings.SEARCH_GOOGLE_BUTTON,
                FontSize = 10.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(2, 132, 199)),
                Cursor = System.Windows.Input.Cursors.Hand,
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };
            searchGoogleLink.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.OnSearchGoogleMouseDown);
            Grid.SetColumn(searchGoogleLink, 1);
            bibliographyHeaderGrid.Children.Add(searchGoogleLink);
            citationContent.Children.Add(bibliographyHeaderGrid);
            // The fixed 44 px height holds about two lines, and longer input stays inside that
            // height. AcceptsReturn lets Enter insert a line break. The prompt string is set as
            // real Text, not as a watermark, so reading Text returns the prompt until the user
            // replaces it.
            this.manualBibliographyTextBox = new System.Windows.Controls.TextBox
            {
                Height = 44.0,
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = true,
                Padding = new Thickness(6.0),
                FontSize = 11.0,
                BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225)),
                Background = System.Windows.Media.Brushes.White,
                Text = Strings.SIDEBAR_MANUAL_BIBLIOGRAPHY_PROMPT,
                Margin = new Thickness(0.0, 0.0, 0.0, 6.0)
            };
            citationContent.Children.Add(this.manualBibliographyTextBox);
            // This Border acts as a button: it has a hand cursor, and its MouseDown handler is
            // attached further down, after the details panel is built. MouseDown is a bubbling
            // routed event, so a press on the chooseFileTextBlock inside it also reaches the
            // Border's handler.
            Border chooseFileBorder = new Border
            {
                Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252)),
                BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1.0),
                CornerRadius = new CornerRadius(4.0),
                Padding = new Thickness(6.0, 4.0, 6.0, 4.0),
                Margin = new Thickness(0.0, 0.0, 0.0, 6.0),
                Cursor = System.Windows.Input.Cursors.Hand
            };
            // Unlike most of the labels here, this text block is kept in a field, so other members
            // can reach it after the build.
            this.chooseFileTextBlock = new TextBlock
            {
                Text = Strings.BIBLIOGRAPHY_CHOOSE_FILE,
                FontSize = 10.0,
                FontWeight = System.Windows.FontWeights.SemiBold,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(71, 85, 105))
            };
            chooseFileBorder.Child = this.chooseFileTextBlock;
            citationContent.Children.Add(chooseFileBorder);
            // The details panel starts Collapsed and holds three blocks: the author and year row,
            // the title and publisher row, and the result count field. Nothing inside this method
            // makes it visible.
            this.bibliographyDetailsPanel = new StackPanel
            {
                Visibility = Visibility.Collapsed,
                Margin = new Thickness(0.0, 0.0, 0.0, 6.0)
            };
            // Columns of 1*, 6 px and 1*: the two fields share the width equally, with a fixed 6
            // px gap. For example, 220 px of width minus the 6 px spacer leaves 214, so each field
            // gets 107. Column 1 never receives a child; it exists only as the gap.
            Grid authorYearGrid = new Grid
            {
                Margin = new Thickness(0.0, 0.0, 0.0, 4.0)
            };
            authorYearGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            authorYearGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(6.0)
            });
            authorYearGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            StackPanel authorPanel = new StackPanel();
            authorPanel.Children.Add(new TextBlock
            {
                Text = Strings.LABEL_FIRST_AUTHOR,
                FontSize = 9.5,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139))
            });
            // The default author text is real Text that can be edited, not a hint, and the field
            // has a fixed 26 px height like its siblings.
            this.authorTextBox = new System.Windows.Controls.TextBox
            {
                Text = Strings.SIDEBAR_AUTHOR_DEFAULT,
                FontSize = 10.5,
                Padding = new Thickness(4.0),
                Height = 26.0
            };
            authorPanel.Children.Add(this.authorTextBox);
            Grid.SetColumn(authorPanel, 0);
            authorYearGrid.Children.Add(authorPanel);
            StackPanel yearPanel = new StackPanel();
            yearPanel.Children.Add(new TextBlock
            {
                Text = Strings.SEARCH_FIELD_YEAR,
                FontSize = 9.5,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139))
            });
            this.yearTextBox = new System.Windows.Controls.TextBox
            {
                Text = Strings.SIDEBAR_YEAR_DEFAULT,
                FontSize = 10.5,
                Padding = new Thickness(4.0),
                Height = 26.0
            };
            yearPanel.Children.Add(this.yearTextBox);
            // The year panel goes into column 2. Column 1 stays empty as the 6 px spacer.
            Grid.SetColumn(yearPanel, 2);
            authorYearGrid.Children.Add(yearPanel);
            this.bibliographyDetailsPanel.Children.Add(authorYearGrid);
            // The same 1*, 6 px, 1* layout as the author and year row, here for title and
            // publisher. The label above the title field uses
            // Strings.SIDEBAR_THESIS_TITLE_PLACEHOLDER.
            Grid titlePublisherGrid = new Grid
            {
                Margin = new Thickness(0.0, 0.0, 0.0, 4.0)
            };
            titlePublisherGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            titlePublisherGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(6.0)
            });
            titlePublisherGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            StackPanel titlePanel = new StackPanel();
            titlePanel.Children.Add(new TextBlock
            {
                Text = Strings.SIDEBAR_THESIS_TITLE_PLACEHOLDER,
                FontSize = 9.5,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139))
            });
            this.titleTextBox = new System.Windows.Controls.TextBox
            {
                Text = Strings.SIDEBAR_TITLE_DEFAULT,
                FontSize = 10.5,
                Padding = new Thickness(4.0),
                Height = 26.0
            };
            titlePanel.Children.Add(this.titleTextBox);
            Grid.SetColumn(titlePanel, 0);
            titlePublisherGrid.Children.Add(titlePanel);
            StackPanel publisherPanel = new StackPanel();
            publisherPanel.Children.Add(new TextBlock
            {
                Text = Strings.LABEL_PUBLISHER,
                FontSize = 9.5,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139))
            });
            this.publisherTextBox = new System.Windows.Controls.TextBox
            {
                Text = Strings.SIDEBAR_PUBLISHER_DEFAULT,
                FontSize = 10.5,
                Padding = new Thickness(4.0),
                Height = 26.0
            };
            publisherPanel.Children.Add(this.publisherTextBox);
            Grid.SetColumn(publisherPanel, 2);
            titlePublisherGrid.Children.Add(publisherPanel);
            this.bibliographyDetailsPanel.Children.Add(titlePublisherGrid);
            // The result count gets a full-width row of its own instead of half of a two-column
            // row. Its default comes from Strings.SIDEBAR_RESULT_COUNT_DEFAULT as plain text.
            StackPanel resultCountPanel = new StackPanel
            {
                Margin = new Thickness(0.0, 0.0, 0.0, 4.0)
            };
            resultCountPanel.Children.Add(new TextBlock
            {
                Text = Strings.BIBLIOGRAPHY_RESULT_COUNT,
                FontSize = 9.5,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139))
            });
            this.resultCountTextBox = new System.Windows.Controls.TextBox
            {
                Text = Strings.SIDEBAR_RESULT_COUNT_DEFAULT,
                FontSize = 10.5,
                Padding = new Thickness(4.0),
                Height = 26.0
            };
            resultCountPanel.Children.Add(this.resultCountTextBox);
            this.bibliographyDetailsPanel.Children.Add(resultCountPanel);
            // The click handler for the choose-file area is attached here, after the details panel
            // has been filled.
            chooseFileBorder.MouseDown += new System.Windows.Input.MouseButtonEventHandler(OnChooseBibliographyFileMouseDown);
            citationContent.Children.Add(this.bibliographyDetailsPanel);
            // A second 1*, 6 px, 1* row: the in-text citation style on the left and the page
            // number choice on the right.
            Grid inTextPageGrid = new Grid
            {
                Margin = new Thickness(0.0, 0.0, 0.0, 6.0)
            };
            inTextPageGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            inTextPageGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(6.0)
            });
            inTextPageGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            StackPanel inTextPanel = new StackPanel();
            TextBlock inTextLabel = new TextBlock
            {
                Text = Strings.SIDEBAR_LABEL_IN_TEXT,
                FontSize = 9.5,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0.0, 0.0, 0.0, 2.0)
            };
            inTextPanel.Children.Add(inTextLabel);
            // Four in-text entries at indices 0 to 3, with Strings.ITEM_AUTO at index 0 as the
            // starting selection.
            this.citationInTextDropdown = new ModernDropdown();
            this.citationInTextDropdown.Items.Add(Strings.ITEM_AUTO);
            this.citationInTextDropdown.Items.Add(Strings.NUMBERED_IEEE);
            this.citationInTextDropdown.Items.Add(Strings.NAME_YEAR);
            this.citationInTextDropdown.Items.Add(Strings.NONE_OPTION);
            this.citationInTextDropdown.SelectedIndex = 0;
            inTextPanel.Children.Add(this.citationInTextDropdown);
            Grid.SetColumn(inTextPanel, 0);
            inTextPageGrid.Children.Add(inTextPanel);
            StackPanel pageNumberPanel = new StackPanel();
            TextBlock pageNumberLabel = new TextBlock
            {
                Text = Strings.SIDEBAR_LABEL_PAGE_NO,
                FontSize = 9.5,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0.0, 0.0, 0.0, 2.0)
            };
            pageNumberPanel.Children.Add(pageNumberLabel);
            // Index 0 is Strings.SCOPE_ALL, and NO_1 to NO_4 follow at indices 1 to 4, so for
            // those four entries the index equals the number in the string's name.
            this.pageNumberDropdown = new ModernDropdown();
            this.pageNumberDropdown.Items.Add(Strings.SCOPE_ALL);
            this.pageNumberDropdown.Items.Add(Strings.NO_1);
            this.pageNumberDropdown.Items.Add(Strings.NO_2);
            this.pageNumberDropdown.Items.Add(Strings.NO_3);
            this.pageNumberDropdown.Items.Add(Strings.NO_4);
            this.pageNumberDropdown.SelectedIndex = 0;
            pageNumberPanel.Children.Add(this.pageNumberDropdown);
            Grid.SetColumn(pageNumberPanel, 2);
            inTextPageGrid.Children.Add(pageNumberPanel);
            citationContent.Children.Add(inTextPageGrid);
            Grid pageFormatGrid = new Grid
            {
                Margin = new Thickness(0.0, 0.0, 0.0, 8.0)
            };
            pageFormatGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            pageFormatGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(6.0)
            });
            pageFormatGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            StackPanel pageFormatPanel = new StackPanel();
            TextBlock pageFormatLabel = new TextBlock
            {
                Text = Strings.SIDEBAR_LABEL_PAGE_FORMAT,
                FontSize = 9.5,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0.0, 0.0, 0.0, 2.0)
            };
            pageFormatPanel.Children.Add(pageFormatLabel);
            // Two page-format entries: index 0 is SIDEBAR_ITEM_NUMBERS, index 1 is
            // ROMAN_NUMERAL_LOWER.
            this.pageFormatDropdown = new ModernDropdown();
            this.pageFormatDropdown.Items.Add(Strings.SIDEBAR_ITEM_NUMBERS);
            this.pageFormatDropdown.Items.Add(Strings.ROMAN_NUMERAL_LOWER);
            this.pageFormatDropdown.SelectedIndex = 0;
            pageFormatPanel.Children.Add(this.pageFormatDropdown);
            Grid.SetColumn(pageFormatPanel, 0);
            pageFormatGrid.Children.Add(pageFormatPanel);
            StackPanel pagePositionPanel = new StackPanel();
            TextBlock pagePositionLabel = new TextBlock
            {
                Text = Strings.PAGE_POSITION_LABEL,
                FontSize = 9.5,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0.0, 0.0, 0.0, 2.0)
            };
            pagePositionPanel.Children.Add(pagePositionLabel);
            // Three position entries, at indices 0 to 2 in the order added. This row's 8 px bottom
            // margin sets it off from the action buttons below.
            this.pagePositionDropdown = new ModernDropdown();
            this.pagePositionDropdown.Items.Add(Strings.PAGE_POSITION_BOTTOM);
            this.pagePositionDropdown.Items.Add(Strings.PAGE_POSITION_TOP);
            this.pagePositionDropdown.Items.Add(Strings.RIGHT);
            this.pagePositionDropdown.SelectedIndex = 0;
            pagePositionPanel.Children.Add(this.pagePositionDropdown);
            Grid.SetColumn(pagePositionPanel, 2);
            pageFormatGrid.Children.Add(pagePositionPanel);
            citationContent.Children.Add(pageFormatGrid);
            // The search button and the save button below are both bold and full width, at 32 px
            // and 34 px high. They call OnSearchBibliographyClick and OnSaveBibliographyClick.
            System.Windows.Controls.Button searchBibliographyButton = this.CreateButton(Strings.SIDEBAR_BTN_SEARCH_BIBLIOGRAPHY, Strings.TOOLTIP_SEARCH_BIBLIOGRAPHY, Strings.PRIMARY_BLUE);
            searchBibliographyButton.FontWeight = System.Windows.FontWeights.Bold;
            searchBibliographyButton.Height = 32.0;
            searchBibliographyButton.Margin = new Thickness(0.0, 0.0, 0.0, 4.0);
            searchBibliographyButton.Click += new RoutedEventHandler(OnSearchBibliographyClick);
            citationContent.Children.Add(searchBibliographyButton);
            System.Windows.Controls.Button saveBibliographyButton = this.CreateButton(Strings.BTN_SAVE_BIB, Strings.TOOLTIP_SAVE_BIB, Strings.PRIMARY_BLUE);
            saveBibliographyButton.FontWeight = System.Windows.FontWeights.Bold;
            saveBibliographyButton.Height = 34.0;
            saveBibliographyButton.Margin = new Thickness(0.0, 0.0, 0.0, 6.0);
            saveBibliographyButton.Click += new RoutedEventHandler(OnSaveBibliographyClick);
            citationContent.Children.Add(saveBibliographyButton);
            // The sample and format buttons share one 1*, 6 px, 1* row, each 28 px high.
            Grid sampleGrid = new Grid
            {
                Margin = new Thickness(0.0, 0.0, 0.0, 6.0)
            };
            sampleGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            sampleGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(6.0)
            });
            sampleGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            System.Windows.Controls.Button applySampleButton = this.CreateButton(Strings.APPLY_BIB_SAMPLE_BUTTON, Strings.TOOLTIP_APPLY_BIB_SAMPLE, Strings.PRIMARY_BLUE);
            applySampleButton.Height = 28.0;
            applySampleButton.Click += new RoutedEventHandler(OnApplyBibliographySampleClick);
            Grid.SetColumn(applySampleButton, 0);
            sampleGrid.Children.Add(applySampleButton);
            System.Windows.Controls.Button formatCitationsButton = this.CreateButton(Strings.BUTTON_FORMAT, Strings.TOOLTIP_CONVERT_SELECTED_CITATIONS, Strings.PRIMARY_BLUE);
            formatCitationsButton.Height = 28.0;
            formatCitationsButton.Click += new RoutedEventHandler(OnFormatCitationsClick);
            Grid.SetColumn(formatCitationsButton, 2);
            sampleGrid.Children.Add(formatCitationsButton);
            citationContent.Children.Add(sampleGrid);
            // A 3 px progress bar that starts Collapsed, so it takes no height until it is shown.
            this.citationProgressBar = new ProgressBar
            {
                Height = 3.0,
                Margin = new Thickness(0.0, 2.0, 0.0, 2.0),
                Visibility = Visibility.Collapsed
            };
            citationContent.Children.Add(this.citationProgressBar);
            // The status line wraps, unlike the status lines in the format and rewrite panels. Its
            // starting text comes from Strings.SIDEBAR_STATUS_SAMPLE_NOT_LOADED.
            this.citationStatusTextBlock = new TextBlock
            {
                Text = Strings.SIDEBAR_STATUS_SAMPLE_NOT_LOADED,
                FontSize = 10.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0.0, 2.0, 0.0, 2.0),
                TextWrapping = TextWrapping.Wrap
            };
            citationContent.Children.Add(this.citationStatusTextBlock);
            // Only after this assignment does citationPanel contain anything. Adding the Border to
            // cardContent places the whole citation block after the general section.
            this.citationPanel.Child = citationContent;
            cardContent.Children.Add(this.citationPanel);
            // The format panel uses the same pattern as the citation panel: a collapsed Border
            // whose Child is a StackPanel that is filled below.
            this.formatPanel = new Border
            {
                Visibility = Visibility.Collapsed
            };
            StackPanel formatContent = new StackPanel();
            formatContent.Children.Add(new TextBlock
            {
                Text = Strings.FRONTEND_EDIT_FORMATS_HELPER_TITLE,
                FontWeight = System.Windows.FontWeights.Bold,
                FontSize = 12.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0.0, 0.0, 0.0, 2.0)
            });
            formatContent.Children.Add(new TextBlock
            {
                Text = Strings.FRONTEND_EDIT_FORMATS_HELPER_STATUS,
                FontSize = 10.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0.0, 0.0, 0.0, 8.0)
            });
            formatContent.Children.Add(new TextBlock
            {
                Text = Strings.DOC_LABEL_INPUT_TEKS,
                FontSize = 10.5,
                FontWeight = System.Windows.FontWeights.SemiBold,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 65, 85)),
                Margin = new Thickness(0.0, 2.0, 0.0, 3.0)
            });
            // The same shape as the manual bibliography box, 44 px high and accepting Enter, but
            // with no initial Text, so it starts empty.
            this.formatInputTextBox = new System.Windows.Controls.TextBox
            {
                Height = 44.0,
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = true,
                Padding = new Thickness(6.0),
                FontSize = 11.0,
                BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225)),
                Background = System.Windows.Media.Brushes.White
            };
            formatContent.Children.Add(this.formatInputTextBox);
            Grid formatDirectionGrid = new Grid
            {
                Margin = new Thickness(0.0, 6.0, 0.0, 8.0)
            };
            formatDirectionGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            formatDirectionGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(6.0)
            });
            formatDirectionGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            // The from-list has six entries at indices 0 to 5, and the to-list below has five at
            // indices 0 to 4. The two lists are independent, so the same index in each does not
            // name a matching pair.
            this.formatFromDropdown = new ModernDropdown();
            this.formatFromDropdown.Items.Add(Strings.FROM_IEEE);
            this.formatFromDropdown.Items.Add(Strings.QUADRATIC_TEXT);
            this.formatFromDropdown.Items.Add(Strings.SIDEBAR_METHOD_MIXED);
            this.formatFromDropdown.Items.Add(Strings.SIDEBAR_METHOD_RND);
            this.formatFromDropdown.Items.Add(Strings.FROM_HARVARD);
            this.formatFromDropdown.Items.Add(Strings.PLAIN_TEXT);
            this.formatFromDropdown.SelectedIndex = 0;
            Grid.SetColumn(this.formatFromDropdown, 0);
            formatDirectionGrid.Children.Add(this.formatFromDropdown);
            this.formatToDropdown = new ModernDropdown();
            this.formatToDropdown.Items.Add(Strings.TO_IEEE);
            this.formatToDropdown.Items.Add(Strings.ROMAN_NUMERAL_UPPER);
            this.formatToDropdown.Items.Add(Strings.TO_ROMAN_LOWER);
            this.formatToDropdown.Items.Add(Strings.TO_APA7);
            this.formatToDropdown.Items.Add(Strings.TO_HARVARD);
            this.formatToDropdown.SelectedIndex = 0;
            Grid.SetColumn(this.formatToDropdown, 2);
            formatDirectionGrid.Children.Add(this.formatToDropdown);
            formatContent.Children.Add(formatDirectionGrid);
            // Columns of 2.2*, 6 px and 1* make the convert button wider than reset. For example,
            // 226 px minus the 6 px spacer leaves 220; 220 / 3.2 = 68.75, so reset gets 68.75 px
            // and convert gets 2.2 × 68.75 = 151.25 px.
            Grid formatActionGrid = new Grid
            {
                Margin = new Thickness(0.0, 4.0, 0.0, 0.0)
            };
            formatActionGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(2.2, GridUnitType.Star)
            });
            formatActionGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(6.0)
            });
            formatActionGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            // Setting ToolTip here replaces whatever tooltip CreateButton set from
            // Strings.TOOLTIP_CONVERT, so the button shows SIDEBAR_TIP_CONVERT.
            System.Windows.Controls.Button convertButton = this.CreateButton(Strings.BTN_CONVERT, Strings.TOOLTIP_CONVERT, Strings.PRIMARY_BLUE);
            convertButton.FontWeight = System.Windows.FontWeights.Bold;
            convertButton.Height = 32.0;
            convertButton.ToolTip = Strings.SIDEBAR_TIP_CONVERT;
            convertButton.Click += new RoutedEventHandler(OnFormatConvertClick);
            Grid.SetColumn(convertButton, 0);
            formatActionGrid.Children.Add(convertButton);
            // The reset button gets an explicit 1 px border on top of CreateButton's styling, and
            // its tooltip is replaced in the same way as the convert button's.
            System.Windows.Controls.Button resetButton = this.CreateButton(Strings.BTN_RESET, Strings.BTN_RESET_TIP, Strings.BTN_RESET_BG);
            resetButton.Height = 32.0;
            resetButton.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225));
            resetButton.BorderThickness = new Thickness(1.0);
            resetButton.ToolTip = Strings.SIDEBAR_TIP_RESET_BUTTON;
            resetButton.Click += new RoutedEventHandler(OnFormatResetClick);
            Grid.SetColumn(resetButton, 2);
            formatActionGrid.Children.Add(resetButton);
            formatContent.Children.Add(formatActionGrid);
            this.formatProgressBar = new ProgressBar
            {
                Height = 3.0,
                Margin = new Thickness(0.0, 6.0, 0.0, 2.0),
                Visibility = Visibility.Collapsed
            };
            formatContent.Children.Add(this.formatProgressBar);
            // This status line has no TextWrapping set, so it stays on a single line and longer
            // text runs past the panel's edge.
            this.formatStatusTextBlock = new TextBlock
            {
                Text = Strings.FRONTEND_TRANSFORM_TEXT_HELPER,
                FontSize = 10.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0.0, 3.0, 0.0, 4.0)
            };
            formatContent.Children.Add(this.formatStatusTextBlock);
            // Header row for the main text box: a label in a star column and a small copy button
            // in an Auto column on the right.
            Grid mainTextHeaderGrid = new Grid
            {
                Margin = new Thickness(0.0, 4.0, 0.0, 2.0)
            };
            mainTextHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            mainTextHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = System.Windows.GridLength.Auto
            });
            TextBlock mainTextLabel = new TextBlock
            {
                Text = Strings.LABEL_MAIN_TEXT,
                FontSize = 10.0,
                FontWeight = System.Windows.FontWeights.SemiBold,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(37, 99, 235)),
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };
            Grid.SetColumn(mainTextLabel, 0);
            mainTextHeaderGrid.Children.Add(mainTextLabel);
            // This button is built directly instead of through CreateButton, so it gets its own
            // smaller font, padding and colours. Its Click handler is attached further down, once
            // mainTextBox exists.
            System.Windows.Controls.Button copyMainTextButton = new System.Windows.Controls.Button
            {
                Content = Strings.BUTTON_COPY_MAIN_TEXT,
                FontSize = 9.0,
                Padding = new Thickness(6.0, 2.0, 6.0, 2.0),
                Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(241, 245, 249)),
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225)),
                BorderThickness = new Thickness(1.0),
                Cursor = System.Windows.Input.Cursors.Hand
            };
            Grid.SetColumn(copyMainTextButton, 1);
            mainTextHeaderGrid.Children.Add(copyMainTextButton);
            formatContent.Children.Add(mainTextHeaderGrid);
            // A fixed 180 px editing area with wrapping and an automatic vertical scrollbar. The
            // font family is created from the name in Strings.MONOSPACE_FONT. The 1.5 px border is
            // thicker than that of any other text box in this tab.
            this.mainTextBox = new System.Windows.Controls.TextBox
            {
                Height = 180.0,
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(8.0),
                FontSize = 10.5,
                FontFamily = new System.Windows.Media.FontFamily(Strings.MONOSPACE_FONT),
                BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(99, 102, 241)),
                BorderThickness = new Thickness(1.5),
                Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 255)),
                Margin = new Thickness(0.0, 0.0, 0.0, 2.0)
            };
            // Focus handlers are attached to both gaining and losing focus, so OnMainTextGotFocus
            // and OnMainTextLostFocus run in pairs as the user enters and leaves the box.
            this.mainTextBox.GotFocus += new RoutedEventHandler(OnMainTextGotFocus);
            this.mainTextBox.LostFocus += new RoutedEventHandler(OnMainTextLostFocus);
            formatContent.Children.Add(this.mainTextBox);
            copyMainTextButton.Click += new RoutedEventHandler(OnCopyMainTextClick);
            // Two Runs inside one TextBlock let the first part use 10 pt while the second inherits
            // the TextBlock's 9.5 pt, and both wrap together as one paragraph.
            System.Windows.Documents.Run timestampRun = new System.Windows.Documents.Run(Strings.TIMESTAMP_INDONESIAN)
            {
                FontSize = 10.0
            };
            System.Windows.Documents.Run exampleRun = new System.Windows.Documents.Run(Strings.TIMESTAMP_EXAMPLE);
            TextBlock timestampHint = new TextBlock
            {
                TextWrapping = TextWrapping.Wrap,
                FontSize = 9.5,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0.0, 1.0, 0.0, 6.0)
            };
            timestampHint.Inlines.Add(timestampRun);
            timestampHint.Inlines.Add(exampleRun);
            formatContent.Children.Add(timestampHint);
            TextBlock inTextStyleLabel = new TextBlock
            {
                Text = Strings.IN_TEXT_STYLE_LABEL,
                FontSize = 9.5,
                FontWeight = System.Windows.FontWeights.SemiBold,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(71, 85, 105)),
                Margin = new Thickness(0.0, 4.0, 0.0, 3.0)
            };
            formatContent.Children.Add(inTextStyleLabel);
            // This dropdown is not stored in a field, so nothing outside this method can reach it
            // by name. The button's lambda below captures it, and that is how its selection
            // reaches ProcessFullCitation.
            ModernDropdown fullCitationStyleDropdown = new ModernDropdown();
            fullCitationStyleDropdown.Items.Add(Strings.IN_TEXT_AUTO_DETECT);
            fullCitationStyleDropdown.Items.Add(Strings.IN_TEXT_NUMBERED);
            fullCitationStyleDropdown.Items.Add(Strings.IN_TEXT_NAME_YEAR);
            fullCitationStyleDropdown.SelectedIndex = 0;
            fullCitationStyleDropdown.Margin = new Thickness(0.0, 0.0, 0.0, 6.0);
            formatContent.Children.Add(fullCitationStyleDropdown);
            System.Windows.Controls.Button processFullCitationButton = this.CreateButton(Strings.BUTTON_PROCESS_FULL_CITATION, Strings.TOOLTIP_CONVERT, Strings.PRIMARY_BLUE);
            processFullCitationButton.FontWeight = System.Windows.FontWeights.Bold;
            processFullCitationButton.Height = 35.0;
            processFullCitationButton.ToolTip = Strings.SIDEBAR_TIP_PROCESS_FULL_CITATION;
            // The lambda passes the captured dropdown itself, not its index at build time, so
            // ProcessFullCitation sees whatever is selected when the button is clicked.
            processFullCitationButton.Click += (sender, args) => this.ProcessFullCitation(fullCitationStyleDropdown);
            formatContent.Children.Add(processFullCitationButton);
            // The outline answer controls come from BuildOutlineAnswerControls and sit at the
            // bottom of the format panel.
            formatContent.Children.Add(this.BuildOutlineAnswerControls());
            this.formatPanel.Child = formatContent;
            cardContent.Children.Add(this.formatPanel);
            // The rewrite panel is built before the quadratic panel but added to the card after
            // it, further down.
            this.rewritePanel = new Border
            {
                Visibility = Visibility.Collapsed
            };
            StackPanel rewriteContent = new StackPanel();
            // The title block is kept in a field and starts with Strings.PROMPT_ITEM_BIBLIOGRAPHY,
            // the same string as entry 4 of the mode dropdown.
            this.rewriteTitleTextBlock = new TextBlock
            {
                Text = Strings.PROMPT_ITEM_BIBLIOGRAPHY,
                FontWeight = System.Windows.FontWeights.Bold,
                FontSize = 12.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0.0, 0.0, 0.0, 2.0)
            };
            rewriteContent.Children.Add(this.rewriteTitleTextBlock);
            this.rewriteDescriptionTextBlock = new TextBlock
            {
                Text = Strings.PROOFREAD_HELPER_STATUS,
                FontSize = 10.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0.0, 0.0, 0.0, 8.0)
            };
            rewriteContent.Children.Add(this.rewriteDescriptionTextBlock);
            // CharacterEllipsis keeps this line to one row and cuts long text with an ellipsis
            // instead of wrapping it.
            this.rewriteSelectionTextBlock = new TextBlock
            {
                Text = Strings.PROOFING_TEXT_TO_PROOFREAD,
                FontSize = 10.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(3, 105, 161)),
                TextTrimming = TextTrimming.CharacterEllipsis,
                Margin = new Thickness(0.0, 0.0, 0.0, 8.0)
            };
            rewriteContent.Children.Add(this.rewriteSelectionTextBlock);
            // Unlike the other buttons in this tab, this one is kept in a field, so other members
            // can change it after the build. It calls OnRewriteClick.
            this.rewriteButton = this.CreateButton(Strings.BUTTON_REWRITE_SELECTION, Strings.TOOLTIP_CONVERT_SELECTED_CITATIONS, Strings.PRIMARY_BLUE);
            this.rewriteButton.FontWeight = System.Windows.FontWeights.Bold;
            this.rewriteButton.Height = 32.0;
            this.rewriteButton.Click += new RoutedEventHandler(this.OnRewriteClick);
            rewriteContent.Children.Add(this.rewriteButton);
            this.rewriteProgressBar = new ProgressBar
            {
                Height = 3.0,
                Margin = new Thickness(0.0, 6.0, 0.0, 2.0),
                Visibility = Visibility.Collapsed
            };
            rewriteContent.Children.Add(this.rewriteProgressBar);
            // Like the format status line, this text block has no wrapping and stays on a single
            // line.
            this.rewriteStatusTextBlock = new TextBlock
            {
                Text = Strings.INSTRUCTION_REWRITE_SELECTED_TEXT,
                FontSize = 10.0,
                Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0.0, 3.0, 0.0, 4.0)
            };
            rewriteContent.Children.Add(this.rewriteStatusTextBlock);
            // Result area: 160 px high, wrapping, with a vertical scrollbar once the text is
            // taller than the box.
            this.rewriteResultTextBox = new System.Windows.Controls.TextBox
            {
                Height = 160.0,
                TextWrapping = TextWrapping.Wrap,
                AcceptsReturn = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(8.0),
                FontSize = 11.0,
                BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225)),
                Background = System.Windows.Media.Brushes.White,
                Margin = new Thickness(0.0, 2.0, 0.0, 6.0)
            };
            rewriteContent.Children.Add(this.rewriteResultTextBox);
            // No margin on this row. The gap above comes from the result box's 6 px bottom margin,
            // and the usual 1*, 6 px, 1* columns split the apply and copy buttons.
            Grid rewriteActionGrid = new Grid();
            rewriteActionGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            rewriteActionGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(6.0)
            });
            rewriteActionGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star)
            });
            System.Windows.Controls.Button applyRewriteButton = this.CreateButton(Strings.BUTTON_FIX_TEXT, Strings.TOOLTIP_REPLACE_WITH_REWRITE, Strings.PRIMARY_BLUE);
            applyRewriteButton.Click += new RoutedEventHandler(OnApplyRewriteClick);
            Grid.SetColumn(applyRewriteButton, 0);
            rewriteActionGrid.Children.Add(applyRewriteButton);
            System.Windows.Controls.Button copyRewriteButton = this.CreateButton(Strings.BUTTON_COPY_RESULT, Strings.TOOLTIP_COPY_OUTPUT, Strings.PRIMARY_BLUE);
            copyRewriteButton.Click += new RoutedEventHandler(this.OnCopyRewriteClick);
            Grid.SetColumn(copyRewriteButton, 2);
            rewriteActionGrid.Children.Add(copyRewriteButton);
            rewriteContent.Children.Add(rewriteActionGrid);
            // Paragraph action controls from BuildParagraphActionControls close the rewrite panel.
            rewriteContent.Children.Add(this.BuildParagraphActionControls());
            this.rewritePanel.Child = rewriteContent;
            // The quadratic panel is wrapped in a collapsed Border built here. The Border is
            // assigned to quadraticPanel only after its Child is set, so the field never refers to
            // an empty wrapper.
            Border quadraticBorder = new Border
            {
                Visibility = Visibility.Collapsed
            };
            quadraticBorder.Child = this.BuildQuadraticTextPanel();
            this.quadraticPanel = quadraticBorder;
            // Visual order follows Add order: quadraticPanel sits above rewritePanel even though
            // the rewrite panel was built first.
            cardContent.Children.Add(this.quadraticPanel);
            cardContent.Children.Add(this.rewritePanel);
            card.Child = cardContent;
            content.Children.Add(card);
            // Subscribed last, so by the time OnModeSelectionChanged can first run, every panel
            // and input field has been assigned. The earlier SelectedIndex = 0 did not run it.
            this.modeDropdown.SelectionChanged += new EventHandler(this.OnModeSelectionChanged);
            // The filled stack becomes the scroll viewer's content, and the scroll viewer becomes
            // the root's only child.
            scrollViewer.Content = content;
            root.Children.Add(scrollViewer);
            return root;
        }
    }
}
