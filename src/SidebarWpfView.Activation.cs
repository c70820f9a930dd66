/*
 * Builds the sidebar's activation UI in code: a collapsed status bar, a login card that covers the
 * sidebar, small hover buttons and a vector logo. It also handles the license-key submit flow and
 * locking the sidebar. CreateLoginPanel and CreateActivationStatusBar store the text box, activate
 * button, message block and license label in fields. ActivateLicense, LockSidebarAndShowLogin and
 * the status-bar buttons later read or change those fields, so the builders must run first.
 * Network work (license activation, update check) is moved to the thread pool with Task.Run, and
 * only plain values such as the trimmed key are passed across.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        // --- Helper pembuat tombol instan bungkus Border transparan ---
        private Border CreateFastButton(string cjk, string text, Action clickAction)
        {
            // Builds a clickable row from a Border because Border has no Click event. Preview
            // left-button-down acts as the click, so the action fires on press, not on release.
            // Hover tints the background and press darkens it. No mouse-up handler exists, so the
            // pressed tint stays until the pointer leaves and MouseLeave sets it back to
            // transparent.
            var btnBorder = new Border
            {
                Padding = new Thickness(10, 7, 10, 7),
                Background = Brushes.Transparent,
                CornerRadius = new CornerRadius(5),
                Cursor = Cursors.Hand
            };

            // The first TextBlock shows the cjk icon text, with an 8px right gap before the label.
            // Both sit in a horizontal StackPanel, so the row grows with the label's width.
            StackPanel innerPanel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            innerPanel.Children.Add(new TextBlock
            {
                Text = cjk,
                FontSize = 11, // Diperkecil agar muat
                Margin = new Thickness(0, 0, 8, 0),
                VerticalAlignment = VerticalAlignment.Center
            });
            TextBlock lblTitle = new TextBlock
            {
                Text = text,
                FontSize = 10.5, // Diperkecil agar muat
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(30, 41, 59)),
                VerticalAlignment = VerticalAlignment.Center
            };
            innerPanel.Children.Add(lblTitle);

            btnBorder.Child = innerPanel;

            btnBorder.MouseEnter += (s, e) => btnBorder.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(238, 242, 255));
            btnBorder.MouseLeave += (s, e) => btnBorder.Background = Brushes.Transparent;
            // clickAction is invoked with ?., so passing null still gives the hover and press
            // visuals but does nothing on click.
            btnBorder.PreviewMouseLeftButtonDown += (s, e) =>
            {
                btnBorder.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(199, 210, 254));
                clickAction?.Invoke();
            };

            return btnBorder;
        }

        // --- Helper garis pemisah tipis ---
        private Border CreateSeparatorLine()
        {
            // A 1px-high bordered strip acts as a horizontal rule. The 4px side margins keep it
            // inset from the menu edges.
            return new Border
            {
                Height = 1,
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240)),
                Margin = new Thickness(4, 3, 4, 3)
            };
        }

        // --- Baris status aktivasi di atas sidebar dengan tombol kaitokan lisensi & reset ---
        private Border CreateActivationStatusBar()
        {
            // Starts Collapsed, so the bar takes no space until other code makes it visible, for
            // example after a successful activation.
            Border statusPanel = new Border
            {
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(238, 242, 255)),
                BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(199, 210, 254)),
                BorderThickness = new Thickness(0, 0, 0, 1),
                Padding = new Thickness(12, 6, 12, 6),
                Visibility = System.Windows.Visibility.Collapsed
            };

            // The star column gives the license label all the leftover width, and the two Auto
            // columns fit the buttons. A long label is trimmed with an ellipsis instead of pushing
            // the buttons off the bar.
            Grid statusGrid = new Grid();
            statusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            statusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            statusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // The label is stored in the activeLicenseTextBlock field so other code can rewrite it
            // later. Calling this builder again replaces that reference with the new instance.
            activeLicenseTextBlock = new TextBlock
            {
                Text = "👑 Aplikasi Aktif",
                FontSize = 10.5,
                FontWeight = FontWeights.SemiBold,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(55, 48, 163)),
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = System.Windows.TextTrimming.CharacterEllipsis
            };
            Grid.SetColumn(activeLicenseTextBlock, 0);
            statusGrid.Children.Add(activeLicenseTextBlock);

            // TOMBOL EDIT HALIN: Kaitkan Ulang Lisensi
            Border btnReactivate = new Border
            {
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(79, 70, 229)),
                CornerRadius = new CornerRadius(4),
                Padding = new Thickness(8, 3, 8, 3),
                Margin = new Thickness(6, 0, 0, 0),
                Cursor = Cursors.Hand
            };
            btnReactivate.Child = new TextBlock { Text = "🔄 Aktivasi Ulang", FontSize = 10, FontWeight = FontWeights.Bold, Foreground = System.Windows.Media.Brushes.White, VerticalAlignment = VerticalAlignment.Center };
            btnReactivate.MouseEnter += (s, e) => btnReactivate.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(55, 48, 163));
            btnReactivate.MouseLeave += (s, e) => btnReactivate.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(79, 70, 229));
            // Re-activation runs in a fixed order: ToggleMainPanels(false), then the manual idle
            // lock flag is cleared, then the login overlay is shown with a prompt.
            btnReactivate.PreviewMouseLeftButtonDown += (s, e) =>
            {
                ToggleMainPanels(false);
                IdleWatcher.IsManuallyLocked = false;
                LockSidebarAndShowLogin("Silakan masukkan lisensi baru.");
                // Handled in the preview phase also stops the bubbling MouseLeftButtonDown, so
                // parent elements never see this click.
                e.Handled = true;
            };
            Grid.SetColumn(btnReactivate, 1);
            statusGrid.Children.Add(btnReactivate);

            // Tombol Logout kecil
            Border btnStatusLogout = new Border
            {
                Padding = new Thickness(6, 3, 2, 3),
                Background = System.Windows.Media.Brushes.Transparent,
                Cursor = Cursors.Hand
            };
            btnStatusLogout.Child = new TextBlock { Text = "✕", FontSize = 10, Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(107, 114, 128)), VerticalAlignment = VerticalAlignment.Center };
            btnStatusLogout.PreviewMouseLeftButtonDown += (s, e) =>
            {
                // Picks the lock style from IdleWatcher.AutoLockUserChoice. "minimalkan" minimizes
                // to the tray and "window_aja" uses the windowed lock. Any other value, including
                // null (a string switch sends null to default), falls back to the full-screen
                // lock.
                switch (IdleWatcher.AutoLockUserChoice)
                {
                    case "minimalkan":
                        IdleWatcher.EnableTrayMinimized();
                        break;
                    case "window_aja":
                        IdleWatcher.EnableWindowedLock();
                        break;
                    default:
                        IdleWatcher.PerformFullScreenLock();
                        break;
                }
                e.Handled = true;
            };
            Grid.SetColumn(btnStatusLogout, 2);
            statusGrid.Children.Add(btnStatusLogout);

            statusPanel.Child = statusGrid;

            return statusPanel;
        }

        public void CheckUpdateSilentlyInBackground()
        {
            // The explicit Func<Task> picks the Task.Run overload that unwraps the async method's
            // task. The returned task is discarded, so this method returns at once without waiting
            // for the check.
            Task.Run(new Func<Task>(CheckForUpdateSilentlyAsync));
        }

        // --- Panel login lisensi yang menutupi sidebar ---
        private Border CreateLoginPanel()
        {
            // Visible from the start, so the login card covers the sidebar until something hides
            // loginOverlay.
            Border loginPanel = new Border
            {
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252)),
                BorderBrush = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                Visibility = System.Windows.Visibility.Visible
            };

            // Horizontal scrolling is disabled so the wrapping text blocks get a fixed width and
            // wrap. Vertical scrolling appears only when the card is taller than the pane.
            ScrollViewer loginScroll = new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled
            };

            Border loginCard = new Border
            {
                Background = Brushes.White,
                CornerRadius = new CornerRadius(14),
                BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240)),
                BorderThickness = new Thickness(1),
                Margin = new Thickness(14, 18, 14, 18),
                Padding = new Thickness(16, 20, 16, 20)
            };

            StackPanel cardContent = new StackPanel();

            StackPanel logoPanel = new StackPanel
            {
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 0, 12)
            };
            // The shared static logo builder is used at 42px. Its 128-unit canvas scales down
            // uniformly to fit.
            logoPanel.Children.Add(CreatePintasPaperLogo(42));
            cardContent.Children.Add(logoPanel);

            cardContent.Children.Add(new TextBlock
            {
                Text = "Aktivasi Lisensi Pintas",
                FontWeight = FontWeights.Bold,
                FontSize = 15,
                TextAlignment = TextAlignment.Center,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 0, 0, 4)
            });

            cardContent.Children.Add(new TextBlock
            {
                Text = "Masukkan kunci lisensi Anda untuk membuka semua fitur Asisten Skripsi di perangkat ini.",
                FontSize = 11,
                TextAlignment = TextAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                Margin = new Thickness(0, 0, 0, 16)
            });

            cardContent.Children.Add(new TextBlock
            {
                Text = "Kunci Lisensi",
                FontWeight = FontWeights.SemiBold,
                FontSize = 10.5,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(51, 65, 85)),
                Margin = new Thickness(0, 0, 0, 6)
            });

            // The text box goes into the licenseKeyTextBox field, which ActivateLicense reads.
            // ActivateLicense returns early if that field is still null.
            licenseKeyTextBox = new TextBox
            {
                Height = 34,
                FontSize = 10.5,
                Padding = new Thickness(8, 6, 8, 6),
                VerticalContentAlignment = VerticalAlignment.Center,
                BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225)),
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(248, 250, 252))
            };
            // Pre-fills the key from the current license when one exists with a non-empty key, so
            // re-activation starts from the stored key. Otherwise the box stays empty.
            if (PintasLicenseManager.Current != null && !string.IsNullOrEmpty(PintasLicenseManager.Current.LicenseKey))
            {
                licenseKeyTextBox.Text = PintasLicenseManager.Current.LicenseKey;
            }
            // Keys typed in the box go to txtCustomPrompt_KeyDown.
            licenseKeyTextBox.KeyDown += txtCustomPrompt_KeyDown;
            cardContent.Children.Add(licenseKeyTextBox);

            // Like the other Border buttons, this uses preview mouse-down as its click and is kept
            // in a field. ActivateLicense later disables it and rewrites its child TextBlock.
            activateLicenseButton = new Border
            {
                Height = 36,
                CornerRadius = new CornerRadius(8),
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(30, 64, 175)),
                Cursor = Cursors.Hand,
                Margin = new Thickness(0, 12, 0, 6)
            };
            TextBlock lblActivate = new TextBlock
            {
                Text = "Aktifkan Lisensi",
                FontWeight = FontWeights.Bold,
                FontSize = 10.5,
                Foreground = Brushes.White,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            activateLicenseButton.Child = lblActivate;
            activateLicenseButton.MouseEnter += btnRunAI_MouseEnter;
            activateLicenseButton.MouseLeave += btnRunAI_MouseLeave;
            activateLicenseButton.PreviewMouseLeftButtonDown += btnRunAI_Click;
            cardContent.Children.Add(activateLicenseButton);

            // Starts empty. The activation flow and LockSidebarAndShowLogin write coloured status
            // or error text into it.
            activationMessageTextBlock = new TextBlock
            {
                Text = "",
                FontSize = 10.5,
                TextAlignment = TextAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 4, 0, 12)
            };
            cardContent.Children.Add(activationMessageTextBlock);

            cardContent.Children.Add(new Border
            {
                Height = 1,
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(226, 232, 240)),
                Margin = new Thickness(0, 0, 0, 12)
            });

            StackPanel linkPanel = new StackPanel { HorizontalAlignment = System.Windows.HorizontalAlignment.Center };

            TextBlock lblPrimaryLink = new TextBlock
            {
                Text = "Belum punya lisensi? Hubungi kami lewat WhatsApp",
                FontSize = 10,
                FontWeight = FontWeights.Medium,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(2, 132, 199)),
                Cursor = Cursors.Hand,
                Margin = new Thickness(0, 0, 0, 6),
                TextAlignment = TextAlignment.Center
            };
            lblPrimaryLink.PreviewMouseLeftButtonDown += btnOpenWA_Click;
            linkPanel.Children.Add(lblPrimaryLink);

            TextBlock lblSecondaryLink = new TextBlock
            {
                Text = "Butuh bantuan aktivasi? Chat admin Pintas",
                FontSize = 9.5,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(100, 116, 139)),
                Cursor = Cursors.Hand,
                TextAlignment = TextAlignment.Center
            };
            lblSecondaryLink.PreviewMouseLeftButtonDown += btnDashboardWA_Click;
            linkPanel.Children.Add(lblSecondaryLink);

            cardContent.Children.Add(linkPanel);

            // Only the first 16 characters of the hardware id are shown. A 40-character id shows
            // characters 0–15, and a 10-character id is shown whole. Because .Length is read
            // directly, GetHardwareId must return a non-null string here.
            string hardwareId = PintasLicenseManager.GetHardwareId();
            string shortHardwareId = hardwareId.Length > 16 ? hardwareId.Substring(0, 16) : hardwareId;

            StackPanel hardwarePanel = new StackPanel { Margin = new Thickness(0, 12, 0, 0) };
            hardwarePanel.Children.Add(new TextBlock
            {
                Text = "ID Perangkat: " + shortHardwareId,
                FontSize = 9,
                Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(148, 163, 184)),
                TextAlignment = TextAlignment.Center
            });
            cardContent.Children.Add(hardwarePanel);

            // The tree is assembled from the inside out: content into the card, the card into the
            // scroll viewer, and the scroll viewer into the outer panel that is returned.
            loginCard.Child = cardContent;
            loginScroll.Content = loginCard;
            loginPanel.Child = loginScroll;
            return loginPanel;
        }

        // --- Proses aktivasi lisensi dari kotak input ---
        private void ActivateLicense()
        {
            // Does nothing if the login panel has not been built yet. activationMessageTextBlock
            // and activateLicenseButton are created together with the text box, so once this check
            // passes they are non-null as well.
            if (licenseKeyTextBox == null)
            {
                return;
            }

            // Surrounding whitespace is trimmed first, so a key of only spaces counts as empty and
            // gets the red prompt instead of a server call.
            string licenseKey = licenseKeyTextBox.Text.Trim();
            if (string.IsNullOrEmpty(licenseKey))
            {
                activationMessageTextBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(220, 38, 38));
                activationMessageTextBlock.Text = "Masukkan kunci lisensi terlebih dahulu.";
                return;
            }

            // Disabling the Border stops it from receiving mouse input, so repeated presses cannot
            // start a second activation while one is running. The label switches to a validating
            // text, and the message turns blue with a waiting notice.
            activateLicenseButton.IsEnabled = false;
            TextBlock lblActivate = activateLicenseButton.Child as TextBlock;
            if (lblActivate != null)
            {
                lblActivate.Text = "Memvalidasi...";
            }
            activationMessageTextBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(2, 132, 199));
            activationMessageTextBlock.Text = "⏳ Menghubungi server lisensi...";
            // Only the trimmed string is captured for the background task, so
            // RunLicenseActivationAsync never needs to read the TextBox away from its UI thread.
            Task.Run(() => RunLicenseActivationAsync(licenseKey));
        }

        /// <summary>
        /// Shows the login overlay and writes the message in red with a warning prefix. If
        /// loginOverlay does not exist yet, nothing happens and the message is dropped. Only the
        /// overlay is changed here; the re-activate button calls ToggleMainPanels(false) itself
        /// before calling this.
        /// </summary>
        public void LockSidebarAndShowLogin(string message)
        {
            if (loginOverlay != null)
            {
                loginOverlay.Visibility = System.Windows.Visibility.Visible;
                if (activationMessageTextBlock != null)
                {
                    activationMessageTextBlock.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(220, 38, 38));
                    activationMessageTextBlock.Text = "⚠️ " + message;
                }
            }
        }

        // --- Buat PintasPaper logo ---
        public static FrameworkElement CreatePintasPaperLogo(double size)
        {
            // Static, so it draws the logo without a sidebar instance. Uniform stretch scales the
            // 128×128 canvas by size/128; for example, size 42 gives a factor of about 0.33 on
            // both axes, keeping the proportions.
            var viewBox = new Viewbox
            {
                Width = size,
                Height = size,
                Stretch = System.Windows.Media.Stretch.Uniform
            };

            var canvas = new Canvas
            {
                Width = 128,
                Height = 128
            };

            // Brush points (0,0) to (1,1) are relative to the shape's bounds, so the background
            // gradient runs diagonally from the top-left to the bottom-right.
            var bgGradient = new LinearGradientBrush(
                System.Windows.Media.Color.FromRgb(15, 43, 107),
                System.Windows.Media.Color.FromRgb(29, 78, 216),
                new Point(0, 0),
                new Point(1, 1));

            // Children are painted in insertion order, so this rounded background goes first and
            // every later shape draws over it. The stroke alpha of 46 out of 255 gives a faint
            // white outline.
            var bg = new System.Windows.Shapes.Rectangle
            {
                Width = 128,
                Height = 128,
                RadiusX = 28,
                RadiusY = 28,
                Fill = bgGradient,
                Stroke = new SolidColorBrush(System.Windows.Media.Color.FromArgb(46, 255, 255, 255)),
                StrokeThickness = 2
            };
            canvas.Children.Add(bg);

            // The paper gradient runs from (0,0) to (0,1), a vertical fade from top to bottom.
            var paper = new System.Windows.Shapes.Path
            {
                Data = System.Windows.Media.Geometry.Parse("M32 22h46l14 14v74a6 6 0 0 1-6 6H32a6 6 0 0 1-6-6V28a6 6 0 0 1 6-6z"),
                Fill = new LinearGradientBrush(System.Windows.Media.Color.FromRgb(255, 255, 255), System.Windows.Media.Color.FromRgb(241, 245, 249), new Point(0, 0), new Point(0, 1))
            };
            canvas.Children.Add(paper);

            // Added after the paper, so the fold triangle is drawn on top of the paper's corner.
            var fold = new System.Windows.Shapes.Path
            {
                Data = System.Windows.Media.Geometry.Parse("M78 22v14h14z"),
                Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225)),
                Stroke = new SolidColorBrush(System.Windows.Media.Color.FromRgb(148, 163, 184)),
                StrokeThickness = 0.5
            };
            canvas.Children.Add(fold);

            // All text lines share left 42, and their tops step by about 8 units (38, 47, 55, 63,
            // 71, 79). The first line is taller and semi-transparent (alpha 153 of 255, about
            // 60%), while lines two to six use a solid lighter fill.
            System.Windows.Shapes.Rectangle line1 = new System.Windows.Shapes.Rectangle
            {
                Width = 24,
                Height = 3,
                RadiusX = 1.5,
                RadiusY = 1.5,
                Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(153, 148, 163, 184))
            };
            Canvas.SetLeft(line1, 42);
            Canvas.SetTop(line1, 38);
            canvas.Children.Add(line1);

            System.Windows.Shapes.Rectangle line2 = new System.Windows.Shapes.Rectangle
            {
                Width = 44,
                Height = 2.5,
                RadiusX = 1.25,
                RadiusY = 1.25,
                Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225))
            };
            Canvas.SetLeft(line2, 42);
            Canvas.SetTop(line2, 47);
            canvas.Children.Add(line2);

            System.Windows.Shapes.Rectangle line3 = new System.Windows.Shapes.Rectangle
            {
                Width = 44,
                Height = 2.5,
                RadiusX = 1.25,
                RadiusY = 1.25,
                Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225))
            };
            Canvas.SetLeft(line3, 42);
            Canvas.SetTop(line3, 55);
            canvas.Children.Add(line3);

            System.Windows.Shapes.Rectangle line4 = new System.Windows.Shapes.Rectangle
            {
                Width = 36,
                Height = 2.5,
                RadiusX = 1.25,
                RadiusY = 1.25,
                Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225))
            };
            Canvas.SetLeft(line4, 42);
            Canvas.SetTop(line4, 63);
            canvas.Children.Add(line4);

            System.Windows.Shapes.Rectangle line5 = new System.Windows.Shapes.Rectangle
            {
                Width = 42,
                Height = 2.5,
                RadiusX = 1.25,
                RadiusY = 1.25,
                Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225))
            };
            Canvas.SetLeft(line5, 42);
            Canvas.SetTop(line5, 71);
            canvas.Children.Add(line5);

            System.Windows.Shapes.Rectangle line6 = new System.Windows.Shapes.Rectangle
            {
                Width = 30,
                Height = 2.5,
                RadiusX = 1.25,
                RadiusY = 1.25,
                Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(203, 213, 225))
            };
            Canvas.SetLeft(line6, 42);
            Canvas.SetTop(line6, 79);
            canvas.Children.Add(line6);

            // One orange gradient brush is shared by both pulp shapes, so they get the same
            // diagonal fade.
            var pulpOrange = new LinearGradientBrush(
                System.Windows.Media.Color.FromRgb(251, 146, 60),
                System.Windows.Media.Color.FromRgb(234, 88, 12),
                new Point(0, 0),
                new Point(1, 1));

            // This dark copy uses the same path data as pulp1 and is added just before it. The
            // orange pulp1 is painted exactly over it.
            var pulp1Dark = new System.Windows.Shapes.Path
            {
                Data = System.Windows.Media.Geometry.Parse("M27 47c-3.8-4.2-4-9.7-.5-13.6l11.2-12.5c1.8-2 4-3 6.4-2.7-.3 2.6-1.4 4.8-3.2 6.8L30.5 45.1c-.9 1-2.2 1.5-3.5 1.9z"),
                Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(30, 58, 138))
            };
            canvas.Children.Add(pulp1Dark);

            var pulp1 = new System.Windows.Shapes.Path
            {
                Data = System.Windows.Media.Geometry.Parse("M27 47c-3.8-4.2-4-9.7-.5-13.6l11.2-12.5c1.8-2 4-3 6.4-2.7-.3 2.6-1.4 4.8-3.2 6.8L30.5 45.1c-.9 1-2.2 1.5-3.5 1.9z"),
                Fill = pulpOrange
            };
            canvas.Children.Add(pulp1);

            var pulp2 = new System.Windows.Shapes.Path
            {
                Data = System.Windows.Media.Geometry.Parse("M57 58c3.8 4.2 4 9.7.5 13.6L46.3 84.1c-1.8 2-4 3-6.4 2.7.3-2.6 1.4-4.8 3.2-6.8L53.5 60.9c.9-1 2.2-1.5 3.5-1.9z"),
                Fill = pulpOrange
            };
            canvas.Children.Add(pulp2);

            // Added last, so the white pen shape is painted above every other shape in the logo.
            var pen = new System.Windows.Shapes.Path
            {
                Data = System.Windows.Media.Geometry.Parse("M86 13 117 44c2.1 2.1 1.4 5-1 7.3l-12.1 12-31.7-31.7 12-12C81 12.6 84 11.8 86 13Z"),
                Fill = System.Windows.Media.Brushes.White
            };
            canvas.Children.Add(pen);

            viewBox.Child = canvas;
            return viewBox;
        }

        /// <summary>
        /// Shows a message box with an OK button and the Asterisk icon. Any exception from showing
        /// it is caught and ignored, so a failure here never reaches the caller.
        /// </summary>
        private void ShowInfoMessage()
        {
            try
            {
                System.Windows.Forms.MessageBox.Show("", "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            catch
            {
            }
        }
    }
}
