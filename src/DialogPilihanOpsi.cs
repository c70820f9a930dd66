/*
 * Shows a modal WinForms choice dialog with a header, a scrolling list of radio options with
 * optional wrapped descriptions, and a footer with cancel and apply buttons. The constructor
 * builds every control, lays the options out top to bottom, and wires resize handlers so the
 * buttons and the option group follow the window width. Each display string passes through
 * CleanMojibake, which replaces known garbled character sequences with ASCII punctuation before
 * the text is shown. When OK fires, btnOK_Click copies the checked option into SelectedIndex and
 * SelectedText, so callers read those properties after ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Custom dialog pilihan opsi interaktif bergaya modern dengan RadioButtons.
    /// </summary>
    public class DialogPilihanOpsi : Form
    {
        /// <summary>
        /// Holds the radio buttons in the same order as optionTitles, so list position i maps to
        /// the 1-based SelectedIndex i + 1.
        /// </summary>
        private List<RadioButton> _radioButtons = new List<RadioButton>();
        public int SelectedIndex { get; private set; }
        public string SelectedText { get; private set; }

        /// <summary>
        /// defaultIndex is 1-based: the default 1 checks the first option, and 0 or any value above
        /// optionTitles.Length leaves every option unchecked.
        /// </summary>
        public DialogPilihanOpsi(string headerTitle, string headerSubtitle, string groupTitle, string[] optionTitles, string[] optionSubtitles, int defaultIndex = 1)
        {
            Text = CleanMojibake(headerTitle);
            ClientSize = new Size(620, 580);
            MinimumSize = new Size(520, 420);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font("Segoe UI", 9.25f, FontStyle.Regular);
            BackColor = Color.FromArgb(248, 250, 252);

            // Header Panel (Biru Gelap Solid)
            Panel headerPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 72,
                BackColor = Color.FromArgb(24, 43, 73)
            };
            Label lblHeader = new Label
            {
                Text = CleanMojibake(headerTitle),
                UseMnemonic = false,
                Font = new Font("Segoe UI", 10.5f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(18, 10),
                AutoSize = true
            };
            Label lblSubHeader = new Label
            {
                Text = string.IsNullOrEmpty(headerSubtitle) ? "Atur detail plugin dan pemrosesan dokumen Anda." : CleanMojibake(headerSubtitle),
                UseMnemonic = false,
                Font = new Font("Segoe UI", 8.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(210, 225, 245),
                Location = new Point(18, 34),
                AutoSize = true
            };
            headerPanel.Controls.Add(lblHeader);
            headerPanel.Controls.Add(lblSubHeader);
            // Grows the header only when the subtitle label ends below 60 px; otherwise the 72 px
            // minimum stays.
            headerPanel.Height = Math.Max(72, lblSubHeader.Bottom + 12);

            // Footer Panel (Abu-abu Muda)
            Panel footerPanel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 64,
                BackColor = Color.FromArgb(241, 245, 249)
            };
            Button btnCancel = new Button
            {
                Text = "Batal",
                DialogResult = DialogResult.Cancel,
                Size = new Size(95, 36),
                Top = 14,
                Font = new Font("Segoe UI", 9.25f),
                BackColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            Button btnOK = new Button
            {
                Text = "Terapkan Perubahan",
                DialogResult = DialogResult.OK,
                Size = new Size(160, 36),
                Top = 14,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                BackColor = Color.FromArgb(10, 102, 194),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnOK.FlatAppearance.BorderSize = 0;
            btnOK.Click += new EventHandler(btnOK_Click);
            // Right-aligns both buttons with an 18 px margin and a 10 px gap; for a 620 px footer,
            // OK starts at 620 - 18 - 160 = 442 and Cancel at 442 - 10 - 95 = 337.
            Action RepositionFooterButtons = () =>
            {
                btnOK.Left = footerPanel.ClientSize.Width - 18 - btnOK.Width;
                btnCancel.Left = btnOK.Left - 10 - btnCancel.Width;
            };
            footerPanel.Resize += (soft_s, soft_e) => RepositionFooterButtons();
            footerPanel.Controls.Add(btnCancel);
            footerPanel.Controls.Add(btnOK);
            // Resize only fires on later size changes, so one explicit call gives the buttons
            // their first positions.
            RepositionFooterButtons();

            // Main Panel (Tengah)
            Panel mainPanel = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.FromArgb(248, 250, 252),
                Padding = new Padding(16, 12, 16, 20)
            };

            GroupBox gbOptions = new GroupBox
            {
                Text = "???? Pilih " + (string.IsNullOrEmpty(groupTitle) ? "Opsi" : groupTitle) + " ????",
                Font = new Font("Segoe UI", 9.25f, FontStyle.Bold),
                Location = new Point(16, 12),
                Size = new Size(548, 300),
                ForeColor = Color.FromArgb(24, 43, 73)
            };

            // The vertical cursor for the next option inside the group box; it starts at 32 to
            // clear the group caption.
            int currentY = 32;
            for (int i = 0; i < optionTitles.Length; i++)
            {
                bool isChecked = ((i + 1) == defaultIndex);
                string title = CleanMojibake(optionTitles[i]);
                // A missing or shorter subtitle array is allowed, and those options get no
                // description label.
                string subTitle = (optionSubtitles != null && i < optionSubtitles.Length) ? CleanMojibake(optionSubtitles[i]) : null;

                RadioButton rb = new RadioButton
                {
                    Text = title,
                    UseMnemonic = false,
                    Font = new Font("Segoe UI", 9.25f, FontStyle.Bold),
                    ForeColor = Color.FromArgb(15, 23, 42),
                    Location = new Point(16, currentY),
                    Size = new Size(515, 22),
                    Checked = isChecked,
                    Cursor = Cursors.Hand
                };
                // rb is declared inside the loop, so each lambda captures its own radio button
                // rather than the last one created.
                rb.DoubleClick += (soft_s, soft_e) => btnOK.PerformClick();
                _radioButtons.Add(rb);
                gbOptions.Controls.Add(rb);

                if (!string.IsNullOrEmpty(subTitle))
                {
                    Font descFont = new Font("Segoe UI", 8.25f, FontStyle.Regular);
                    // The measurement uses the same 490 px width and word-wrapping as the label,
                    // so the label gets a height that fits its wrapped text; the +6 padding and
                    // the 20 px floor keep a single short line from being clipped.
                    Size descSize = TextRenderer.MeasureText(subTitle, descFont, new Size(490, 0), TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak);
                    int descHeight = Math.Max(20, descSize.Height + 6);
                    Label lblDesc = new Label
                    {
                        Text = subTitle,
                        UseMnemonic = false,
                        Font = descFont,
                        ForeColor = Color.FromArgb(100, 116, 139),
                        Location = new Point(38, currentY + 24),
                        Size = new Size(490, descHeight),
                        AutoSize = false,
                        Cursor = Cursors.Hand
                    };
                    // All options share gbOptions as their container, so checking one through its
                    // description also unchecks the others.
                    lblDesc.Click += (soft_s, soft_e) => rb.Checked = true;
                    lblDesc.DoubleClick += (soft_s, soft_e) => { rb.Checked = true; btnOK.PerformClick(); };
                    gbOptions.Controls.Add(lblDesc);
                    // Example: a description measured at 30 px gets a height of 36, so the next
                    // option starts 24 + 36 + 14 = 74 px lower; an option without a description
                    // advances 34 px.
                    currentY += 24 + descHeight + 14;
                }
                else
                {
                    rb.Font = new Font("Segoe UI", 9.25f, FontStyle.Regular);
                    currentY += 34;
                }
            }

            // Example: a described option of height 36 followed by a plain option ends at 32 + 74
            // + 34 = 140, giving a group height of 156.
            gbOptions.Height = currentY + 16;
            mainPanel.Controls.Add(gbOptions);

            // Panel bantu untuk memberikan space bawah
            Panel bottomSpacer = new Panel
            {
                Location = new Point(16, gbOptions.Bottom),
                Size = new Size(548, 20),
                BackColor = Color.Transparent
            };
            // The spacer is placed from gbOptions.Bottom after the height is final, so
            // AutoScroll's scroll range includes 20 px below the group.
            mainPanel.Controls.Add(bottomSpacer);

            // Responsif: sesuaikan lebar GroupBox dengan panel utama agar tidak terpotong saat ukuran diubah
            mainPanel.Resize += (soft_s, soft_e) =>
            {
                // Subtracting 32 matches the 16 px left offset on both sides; the 440 floor makes
                // the panel scroll horizontally instead of squeezing the options.
                gbOptions.Width = Math.Max(440, mainPanel.ClientSize.Width - 32);
            };

            // The Fill panel is added first so that, with docking applied from the back of the
            // z-order, the header and footer take their edges before it fills the remaining space.
            Controls.Add(mainPanel);
            Controls.Add(footerPanel);
            Controls.Add(headerPanel);

            // Enter triggers btnOK, and with it btnOK_Click, and Escape triggers Cancel, which
            // leaves SelectedIndex and SelectedText unassigned.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Returns "" for null or empty input, so callers never receive null.
        /// </summary>
        public static string CleanMojibake(string input)
        {
            if (string.IsNullOrEmpty(input)) return "";
            string s = input;

            // A character in the U+0600–U+06FF or U+4E00–U+9FFF ranges skips the re-decoding step,
            // so text in those scripts is not reinterpreted byte by byte.
            bool hasCjk = false;
            foreach (char ch in s)
            {
                if ((ch >= 0x0600 && ch <= 0x06FF) || (ch >= 0x4E00 && ch <= 0x9FFF))
                {
                    hasCjk = true;
                    break;
                }
            }

            if (!hasCjk)
            {
                if (s.Contains("Ã") || s.Contains("Â") || s.Contains("â"))
                {
                    try
                    {
                        // Re-encodes the text as code page 1252 bytes and reads those bytes back
                        // as UTF-8; any exception here, including an unavailable code page, leaves
                        // s unchanged.
                        byte[] b = System.Text.Encoding.GetEncoding(1252).GetBytes(s);
                        string utf8 = System.Text.Encoding.UTF8.GetString(b);
                        // The result is kept only if it has no replacement character and is
                        // strictly shorter; for example, 10 characters becoming 8 is accepted,
                        // while an equal length is rejected.
                        if (!utf8.Contains("\uFFFD") && utf8.Length < s.Length)
                        {
                            s = utf8;
                        }
                    }
                    catch { }
                }
            }

            // Longer sequences are replaced before the final lone "â" removal; reversing that
            // order would strip only their first character and leave the rest in the text.
            s = s.Replace("â€“", "-")
                 .Replace("Ã¢â‚¬â€œ", "-")
                 .Replace("Ã¢â‚¬â€œ", "-")
                 .Replace("â€˜", "'")
                 .Replace("â€™", "'")
                 .Replace("â€™", "'")
                 .Replace("â€œ", "\"")
                 .Replace("â€", "\"")
                 .Replace("Ã¢â‚¬Å“", "\"")
                 .Replace("Ã¢â‚¬Â", "\"")
                 .Replace("â€œ", "\"")
                 .Replace("Ã¢â‚¬Å“", "\"")
                 .Replace("Ã‚Â", "")
                 .Replace("â", "");

            return s;
        }

        /// <summary>
        /// Runs when OK is clicked, through Enter, or through PerformClick from a double-click; the
        /// button's DialogResult.OK then closes the dialog with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Falls back to 1 when nothing is checked; in that case the loop assigns nothing, so
            // SelectedText keeps its earlier value, which is null on the first click.
            SelectedIndex = 1;
            for (int i = 0; i < _radioButtons.Count; i++)
            {
                if (_radioButtons[i].Checked)
                {
                    SelectedIndex = i + 1;
                    SelectedText = _radioButtons[i].Text;
                    break;
                }
            }
        }
    }
}
