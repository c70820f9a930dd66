/*
 * Builds a dropdown out of a header bar and an inline list panel stacked vertically, in place of a
 * popup. Item strings live in a private list; each add rebuilds one row per string in the list
 * panel, and the SelectedIndex setter updates the header text and the row highlighting and raises
 * SelectionChanged. A static registry of instances lets opening one dropdown close the others, and
 * lets outside code close every open one or all but the one that was clicked.
 * DropdownItemCollection forwards Add, Clear and Count to its owning dropdown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Modern dropdown replacement for ComboBox.
    /// Uses an inline panel that expands below the header.
    /// </summary>
    public class ModernDropdown : StackPanel
    {
        /// <summary>
        /// Source of truth for the item strings; the rows in itemsPanel mirror it in the same
        /// order, so row i shows items[i].
        /// </summary>
        private readonly List<string> items;
        /// <summary>
        /// -1 means nothing is selected; otherwise it is a valid index into items.
        /// </summary>
        private int selectedIndex;
        private readonly Border headerPanel;
        private readonly TextBlock headerText;
        private readonly TextBlock chevron;
        private readonly Border dropdownPanel;
        private readonly StackPanel itemsPanel;
        private readonly DropdownItemCollection itemsCollection;
        private EventHandler selectionChanged;

        // Track all dropdown instances to close others when one opens
        private static readonly List<ModernDropdown> _instances = new List<ModernDropdown>();

        public static void RegisterInstance(ModernDropdown dd)
        {
            // The Contains check keeps an instance from being listed twice, so the loops below
            // visit each dropdown once.
            if (!_instances.Contains(dd))
                _instances.Add(dd);
        }

        public static void UnregisterInstance(ModernDropdown dd)
        {
            _instances.Remove(dd);
        }

        public static bool IsAnyOpen()
        {
            foreach (var d in _instances)
            {
                if (d.IsDropDownOpen) return true;
            }
            return false;
        }

        public static void CloseAll()
        {
            foreach (var d in _instances)
            {
                if (d.IsDropDownOpen)
                    d.CloseDropdown();
            }
        }

        /// <summary>
        /// Closes each open dropdown whose visual tree does not contain the clicked element, so a
        /// click inside a dropdown leaves that one open.
        /// </summary>
        public static void CloseAllExcept(DependencyObject clickedSource)
        {
            foreach (var d in _instances)
            {
                if (!d.IsDropDownOpen) continue;
                bool isInside = false;
                try
                {
                    // Walks from the clicked element up through its visual parents; reaching this
                    // dropdown means the click landed inside it.
                    DependencyObject current = clickedSource;
                    while (current != null)
                    {
                        if (current == d) { isInside = true; break; }
                        // VisualTreeHelper.GetParent throws for elements that are not visuals; the
                        // empty catch then leaves isInside false, so that dropdown is closed.
                        current = System.Windows.Media.VisualTreeHelper.GetParent(current);
                    }
                }
                catch { }
                if (!isInside)
                    d.CloseDropdown();
            }
        }

        public event EventHandler SelectionChanged
        {
            add
            {
                // Lock-free subscribe: combine the handler with the current delegate and swap it
                // in only if the field still holds the value that was read. If another thread
                // changed it in between, CompareExchange returns the newer value and the loop
                // retries.
                EventHandler current = selectionChanged;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref selectionChanged, combined, previous);
                } while (current != previous);
            }
            remove
            {
                // Same retry loop as add, but removes the handler from the current delegate.
                EventHandler current = selectionChanged;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler reduced = (EventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref selectionChanged, reduced, previous);
                } while (current != previous);
            }
        }

        public ModernDropdown()
        {
            // Vertical stacking places the list panel directly below the header, so opening it
            // pushes the content that follows downward.
            this.Orientation = Orientation.Vertical;
            this.items = new List<string>();
            this.selectedIndex = -1;

            // Create items collection
            this.itemsCollection = new DropdownItemCollection(this);

            // === HEADER PANEL ===
            this.headerPanel = new Border
            {
                Height = 28,
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(0xCB, 0xD5, 0xE1)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(5),
                Cursor = Cursors.Hand,
                Padding = new Thickness(8, 0, 8, 0)
            };

            // The star column lets the text take the leftover width and trim with an ellipsis,
            // while the auto column keeps the chevron at its own width.
            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Header text
            this.headerText = new TextBlock
            {
                FontSize = 10.5,
                Foreground = new SolidColorBrush(Color.FromRgb(0x1E, 0x29, 0x3B)),
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis
            };
            Grid.SetColumn(this.headerText, 0);
            headerGrid.Children.Add(this.headerText);

            // Chevron with modern styling
            this.chevron = new TextBlock
            {
                Text = AppText.ChevronDown,
                FontSize = 8,
                Foreground = new SolidColorBrush(Color.FromRgb(0x64, 0x74, 0x8B)),
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(6, 0, 0, 0)
            };
            Grid.SetColumn(this.chevron, 1);
            headerGrid.Children.Add(this.chevron);

            this.headerPanel.Child = headerGrid;
            this.headerPanel.MouseEnter += (s, e) =>
            {
                this.headerPanel.BorderBrush = new SolidColorBrush(Color.FromRgb(0x02, 0x84, 0xC7));
                this.headerPanel.Background = new SolidColorBrush(Color.FromRgb(0xF8, 0xFA, 0xFC));
            };
            // While the list is open the header keeps its highlighted colours; they are restored
            // only when the pointer leaves a closed dropdown.
            this.headerPanel.MouseLeave += (s, e) =>
            {
                if (this.dropdownPanel.Visibility != Visibility.Visible)
                {
                    this.headerPanel.BorderBrush = new SolidColorBrush(Color.FromRgb(0xCB, 0xD5, 0xE1));
                    this.headerPanel.Background = Brushes.White;
                }
            };

            this.headerPanel.PreviewMouseLeftButtonDown += (s, e) =>
            {
                this.ToggleDropdown();
                // Marking the tunnelling press as handled keeps ordinary handlers further along
                // the route from processing the same click.
                e.Handled = true;
            };

            this.Children.Add(this.headerPanel);

            // === PERSISTENT DROPDOWN ===
            this.dropdownPanel = new Border
            {
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(0x02, 0x84, 0xC7)),
                BorderThickness = new Thickness(1.5),
                CornerRadius = new CornerRadius(5),
                Margin = new Thickness(0, 2, 0, 4),
                Visibility = Visibility.Collapsed,
                MaxHeight = 160
            };

            // With horizontal scrolling disabled, the rows are measured at the panel's width, so
            // long item text trims instead of scrolling. Rows beyond the 160-unit MaxHeight scroll
            // vertically.
            var scrollViewer = new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled
            };

            this.itemsPanel = new StackPanel();
            scrollViewer.Content = this.itemsPanel;
            this.dropdownPanel.Child = scrollViewer;
            this.Children.Add(this.dropdownPanel);

            // Register instance
            ModernDropdown.RegisterInstance(this);
            // Removing the instance on Unloaded stops the static list from reaching controls that
            // have left the tree.
            this.Unloaded += (s, e) => ModernDropdown.UnregisterInstance(this);
        }

        public DropdownItemCollection Items { get { return this.itemsCollection; } }

        /// <summary>
        /// Rebuilds every row on each add. When nothing is selected, the first add selects index 0,
        /// which raises SelectionChanged. Example: adding "A" to an empty dropdown shows "A" in the
        /// header and raises the event; adding "B" afterwards leaves the selection on "A".
        /// </summary>
        public void AddItem(string item)
        {
            this.items.Add(item);
            this.RefreshPersistentList();

            if (this.selectedIndex < 0)
                SelectedIndex = 0;
        }

        /// <summary>
        /// Clears the list and the rows directly and resets the header without raising
        /// SelectionChanged.
        /// </summary>
        public void ClearItems()
        {
            this.items.Clear();
            this.itemsPanel.Children.Clear();
            this.selectedIndex = -1;
            this.headerText.Text = AppText.ChooseOption;
        }

        public int ItemCount { get { return this.items.Count; } }

        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            // An in-range value updates the header and highlighting and raises SelectionChanged,
            // even if it equals the current index. A value of -1 clears the selection silently.
            // Any other value, such as 5 with three items, is ignored and leaves the state
            // unchanged.
            set
            {
                if (value >= 0 && value < this.items.Count)
                {
                    this.selectedIndex = value;
                    this.headerText.Text = this.items[this.selectedIndex];
                    RefreshItemHighlighting();

                    if (this.selectionChanged != null)
                    {
                        // Exceptions thrown by subscribers are swallowed, so a failing handler
                        // cannot break the selection or the click that caused it.
                        try { this.selectionChanged(this, EventArgs.Empty); }
                        catch { }
                    }
                }
                else if (value == -1)
                {
                    this.selectedIndex = -1;
                    this.headerText.Text = AppText.ChooseOption;
                }
            }
        }

        public object SelectedItem
        {
            // Returns null when nothing is selected; otherwise it returns the selected string as
            // an object.
            get { return (this.selectedIndex >= 0 && this.selectedIndex < this.items.Count) ? this.items[this.selectedIndex] : null; }
        }

        public bool IsDropDownOpen
        {
            // The open state is read from the list panel's visibility rather than stored in a
            // separate flag.
            get { return this.dropdownPanel.Visibility == Visibility.Visible; }
            set
            {
                if (value)
                    OpenDropdown();
                else
                    CloseDropdown();
            }
        }

        public void ToggleDropdown()
        {
            if (this.dropdownPanel.Visibility == Visibility.Visible)
                CloseDropdown();
            else
                OpenDropdown();
        }

        public void OpenDropdown()
        {
            // Close any other open ModernDropdown instances
            foreach (var d in _instances)
            {
                // Closing every other open registered dropdown first leaves only this one open
                // among the registered instances.
                if (d != this && d.IsDropDownOpen)
                    d.CloseDropdown();
            }

            this.dropdownPanel.Visibility = Visibility.Visible;
            this.chevron.Text = AppText.ChevronUp;
            this.headerPanel.BorderBrush = new SolidColorBrush(Color.FromRgb(0x02, 0x84, 0xC7));
            this.headerPanel.Background = new SolidColorBrush(Color.FromRgb(0xF8, 0xFA, 0xFC));
        }

        public void CloseDropdown()
        {
            this.dropdownPanel.Visibility = Visibility.Collapsed;
            this.chevron.Text = AppText.ChevronDown;
            this.headerPanel.BorderBrush = new SolidColorBrush(Color.FromRgb(0xCB, 0xD5, 0xE1));
            this.headerPanel.Background = Brushes.White;
        }

        private void RefreshPersistentList()
        {
            this.itemsPanel.Children.Clear();

            for (int i = 0; i < this.items.Count; i++)
            {
                // A per-iteration copy is needed because the handlers below would otherwise all
                // share the single loop variable i and see its final value.
                int index = i;
                string text = this.items[i];

                var itemPanel = new Border
                {
                    Padding = new Thickness(8, 6, 8, 6),
                    Background = Brushes.Transparent,
                    Cursor = Cursors.Hand
                };

                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var textBlock = new TextBlock
                {
                    Text = text,
                    FontSize = 10,
                    Foreground = new SolidColorBrush(Color.FromRgb(0x1E, 0x29, 0x3B)),
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    VerticalAlignment = VerticalAlignment.Center
                };
                Grid.SetColumn(textBlock, 0);
                grid.Children.Add(textBlock);

                var checkMark = new TextBlock
                {
                    Text = AppText.Checkmark,
                    FontSize = 10,
                    FontWeight = FontWeights.Bold,
                    Foreground = new SolidColorBrush(Color.FromRgb(0x02, 0x84, 0xC7)),
                    VerticalAlignment = VerticalAlignment.Center,
                    Visibility = (index == selectedIndex) ? Visibility.Visible : Visibility.Collapsed,
                    Margin = new Thickness(4, 0, 0, 0)
                };
                Grid.SetColumn(checkMark, 1);
                grid.Children.Add(checkMark);

                itemPanel.Child = grid;

                itemPanel.MouseEnter += (s, e) =>
                {
                    itemPanel.Background = new SolidColorBrush(Color.FromRgb(0xF0, 0xF9, 0xFF));
                    textBlock.Foreground = new SolidColorBrush(Color.FromRgb(0x02, 0x84, 0xC7));
                };
                // On leave, the row returns either to the selected style or to the plain style,
                // matching what RefreshItemHighlighting would apply.
                itemPanel.MouseLeave += (s, e) =>
                {
                    if (index != selectedIndex)
                    {
                        itemPanel.Background = Brushes.Transparent;
                        textBlock.Foreground = new SolidColorBrush(Color.FromRgb(0x1E, 0x29, 0x3B));
                    }
                    else
                    {
                        itemPanel.Background = new SolidColorBrush(Color.FromRgb(0xE0, 0xF2, 0xFE));
                        textBlock.Foreground = new SolidColorBrush(Color.FromRgb(0x03, 0x69, 0xA1));
                    }
                };

                itemPanel.PreviewMouseLeftButtonDown += (s, e) =>
                {
                    // Setting the selection before closing means SelectionChanged subscribers run
                    // while the list is still visible.
                    SelectedIndex = index;
                    CloseDropdown();
                    e.Handled = true;
                };

                this.itemsPanel.Children.Add(itemPanel);
            }

            RefreshItemHighlighting();
        }

        /// <summary>
        /// Depends on the row layout built by RefreshPersistentList: a Border whose Grid holds the
        /// text first and the check mark second. The type checks skip any child that does not match
        /// this layout. The child index is compared with selectedIndex, so it relies on the rows
        /// being in the same order as the items.
        /// </summary>
        private void RefreshItemHighlighting()
        {
            for (int i = 0; i < this.itemsPanel.Children.Count; i++)
            {
                if (this.itemsPanel.Children[i] is Border itemPanel)
                {
                    if (itemPanel.Child is Grid grid && grid.Children.Count >= 2)
                    {
                        var textBlock = grid.Children[0] as TextBlock;
                        var checkMark = grid.Children[1] as TextBlock;

                        if (i == this.selectedIndex)
                        {
                            itemPanel.Background = new SolidColorBrush(Color.FromRgb(0xE0, 0xF2, 0xFE));
                            if (textBlock != null) textBlock.Foreground = new SolidColorBrush(Color.FromRgb(0x03, 0x69, 0xA1));
                            if (checkMark != null) checkMark.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            itemPanel.Background = Brushes.Transparent;
                            if (textBlock != null) textBlock.Foreground = new SolidColorBrush(Color.FromRgb(0x1E, 0x29, 0x3B));
                            if (checkMark != null) checkMark.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collection wrapper for dropdown items (mimics ComboBox.Items API).
    /// </summary>
    public class DropdownItemCollection
    {
        /// <summary>
        /// Holds no items of its own; each member forwards to the owning dropdown's list.
        /// </summary>
        private readonly ModernDropdown owner;

        public DropdownItemCollection(ModernDropdown owner)
        {
            this.owner = owner;
        }

        public void Add(string item)
        {
            // Goes through AddItem, so the first string added also becomes the selection and
            // raises SelectionChanged.
            this.owner.AddItem(item);
        }

        public void Clear()
        {
            this.owner.ClearItems();
        }

        public int Count
        {
            get { return this.owner.ItemCount; }
        }
    }
}
