/*
 * Builds a modal WinForms dialog that collects three-part header and footer text, border and
 * page-number options, and a page scope, then exposes the choices through read-only properties
 * once the dialog closes. The constructor builds every control. The radio buttons keep the page
 * inputs enabled or disabled through UpdateEnableStates. The apply button runs ExtractScopeData
 * and then copies the trimmed texts and checkbox states into the properties. The clear-all button
 * fills only the scope and IsCleanAction, so the text and option properties stay at their defaults
 * on that path, and Cancel fills nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AsistenSkripsi.TaskPane
{
    public class DialogAturHeaderFooter : Form
    {
        private RadioButton rbActivePage;
        private RadioButton rbFromPage;
        private RadioButton rbRange;
        private RadioButton rbAllPages;
        private NumericUpDown numRangeStart;
        private NumericUpDown numRangeEnd;
        private NumericUpDown numFromPage;
        private TextBox txtHeaderLeft;
        private TextBox txtHeaderCenter;
        private TextBox txtHeaderRight;
        private CheckBox chkHeaderBorder;
        private TextBox txtFooterLeft;
        private TextBox txtFooterCenter;
        private TextBox txtFooterRight;
        private CheckBox chkFooterBorder;
        private CheckBox chkKeepPageNumber;
        private CheckBox chkDifferentFirstPage;

        /// <summary>
        /// Takes one of four codes from ExtractScopeData: 1 active page, 2 from a page to the end,
        /// 3 explicit range, 4 whole document.
        /// </summary>
        public int ScopeMode { get; private set; }
        public int StartPage { get; private set; }
        public int EndPage { get; private set; }
        public string HeaderLeft { get; private set; }
        public string HeaderCenter { get; private set; }
        public string HeaderRight { get; private set; }
        public bool HeaderBorder { get; private set; }
        public string FooterLeft { get; private set; }
        public string FooterCenter { get; private set; }
        public string FooterRight { get; private set; }
        public bool FooterBorder { get; private set; }
        public bool KeepPageNumber { get; private set; }
        public bool DifferentFirstPage { get; private set; }
        /// <summary>
        /// True only when the dialog was closed through the clear-all button. The apply button
        /// resets it to false.
        /// </summary>
        public bool IsCleanAction { get; private set; }

        /// <summary>
        /// The constructor takes the active page, the total page count and a third count. The
        /// active page and total feed the labels, the numeric defaults and both button handlers.
        /// The third count is passed to BuildUI but not read there.
        /// </summary>
        public DialogAturHeaderFooter(int activeP, int totalP, int totalSec)
        {
            BuildUI(activeP, totalP, totalSec);
        }

        /// <summary>
        /// Assigns every control field, so it must finish before any event handler or
        /// UpdateEnableStates can run.
        /// </summary>
        private void BuildUI(int activeP, int totalP, int totalSec)
        {
            // Dialog lebar yang nyaman dibaca dan kolom header/footer tidak saling mepet.
            Text = "Atur Header & Footer";
            // With a client size of 670 by 720 and a minimum of 590 by 560, a shrunken form falls
            // back on the scrolling main panel further down.
            ClientSize = new Size(670, 720);
            MinimumSize = new Size(590, 560);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Font = new System.Drawing.Font("Segoe UI", 9.25F);
            BackColor = Color.FromArgb(248, 250, 252);

            // Header card
            Panel pnlHead = new Panel { Dock = DockStyle.Top, Height = 70, BackColor = Color.FromArgb(24, 43, 73) };
            Label lHead = new Label
            {
                Text = "Atur Header & Footer",
                UseMnemonic = false,
                Font = new System.Drawing.Font("Segoe UI", 11.5F, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(18, 12), AutoSize = true
            };
            // totalP is shown here as given. It is not clamped, unlike the numeric defaults below.
            Label lSubHead = new Label
            {
                Text = $"Naskah berjumlah {totalP} halaman fisik asli.",
                UseMnemonic = false,
                Font = new System.Drawing.Font("Segoe UI", 8.75F),
                ForeColor = Color.FromArgb(210, 225, 245),
                Location = new Point(18, 38), AutoSize = true
            };
            pnlHead.Controls.Add(lHead);
            pnlHead.Controls.Add(lSubHead);

            // ===== Panel bawah dengan tombol selalu rata kanan =====
            Panel pnlBot = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 64,
                BackColor = Color.FromArgb(241, 245, 249)
            };

            Button btnClean = new Button
            {
                Text = "HAPUS SEMUA",
                Size = new Size(160, 36),
                Top = 14,
                Left = 18, 
                Font = new System.Drawing.Font("Segoe UI", 9F),
                BackColor = Color.White,
                ForeColor = Color.FromArgb(185, 28, 28),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnClean.FlatAppearance.BorderColor = Color.FromArgb(252, 165, 165);
            // Records only the scope before closing explicitly, because this button has no
            // DialogResult of its own. Header and footer texts are not read here, so they keep
            // their default null values.
            btnClean.Click += (_, e) => { IsCleanAction = true; ExtractScopeData(activeP, totalP); DialogResult = DialogResult.OK; Close(); };

            // Has no Click handler, so on Cancel every result property keeps its default.
            Button btnBatal = new Button
            {
                Text = "Batal",
                DialogResult = DialogResult.Cancel,
                Size = new Size(90, 36),
                Top = 14,
                Font = new System.Drawing.Font("Segoe UI", 9.25F),
                BackColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnBatal.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);

            Button btnOKBig = new Button
            {
                Text = "Terapkan Perubahan",
                UseMnemonic = false,
                DialogResult = DialogResult.OK,
                Size = new Size(200, 36),
                Top = 14,
                Font = new System.Drawing.Font("Segoe UI", 9.5f, FontStyle.Bold),
                BackColor = Color.FromArgb(10, 102, 194),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnOKBig.FlatAppearance.BorderSize = 0;

            // Because the button's DialogResult is OK, the modal loop ends after this handler has
            // filled the properties.
            btnOKBig.Click += (_, e) =>
            {
                IsCleanAction = false;
                ExtractScopeData(activeP, totalP);
                // Trim turns whitespace-only input into an empty string, so consumers see ""
                // rather than spaces for a blank slot.
                HeaderLeft = txtHeaderLeft.Text.Trim(); HeaderCenter = txtHeaderCenter.Text.Trim(); HeaderRight = txtHeaderRight.Text.Trim(); HeaderBorder = chkHeaderBorder.Checked;
                FooterLeft = txtFooterLeft.Text.Trim(); FooterCenter = txtFooterCenter.Text.Trim(); FooterRight = txtFooterRight.Text.Trim(); FooterBorder = chkFooterBorder.Checked;
                KeepPageNumber = chkKeepPageNumber.Checked; DifferentFirstPage = chkDifferentFirstPage.Checked;
            };

            // Atur posisi tombol rata kanan - tetap benar saat form di-resize
            Action PositionButtons = () =>
            {
                // Right-aligns the pair against the panel edge. At a panel width of 670, OK starts
                // at 670 - 18 - 200 = 452 and Batal at 452 - 10 - 90 = 352.
                btnOKBig.Left = pnlBot.ClientSize.Width - 18 - btnOKBig.Width;
                btnBatal.Left = btnOKBig.Left - 10 - btnBatal.Width;
            };
            // The first direct call below runs before the panel is docked into the form, so this
            // Resize hook is what places the buttons once docking gives the panel its real width,
            // and again on every resize.
            pnlBot.Resize += (_, __) => PositionButtons();
            pnlBot.Controls.Add(btnClean);
            pnlBot.Controls.Add(btnBatal);
            pnlBot.Controls.Add(btnOKBig);
            PositionButtons();

            // Panel utama yang bisa di-scroll kalau layar kecil
            Panel pnlMain = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.FromArgb(248, 250, 252),
                Padding = new Padding(16, 12, 16, 20)
            };

            // Rentang halaman
            GroupBox grpScope = new GroupBox
            {
                Text = "Pilih rentang halaman target aturan",
                Font = new System.Drawing.Font("Segoe UI", 9.25F, FontStyle.Bold),
                Location = new Point(16, 12),
                Size = new Size(618, 175),
                ForeColor = Color.FromArgb(24, 43, 73),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            // Mode 1 later uses activeP exactly as shown in this text, without the clamping
            // applied to the numeric defaults.
            rbActivePage = new RadioButton { Text = $"Hanya pada halaman aktif saat ini (Halaman Fisik ke-{activeP})", Font = new System.Drawing.Font("Segoe UI", 9.25F, FontStyle.Bold), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(16, 22), Size = new Size(580, 22), Checked = false, Cursor = Cursors.Hand };
            // This option is checked by default, which is why numFromPage is the only page input
            // created enabled.
            rbFromPage = new RadioButton { Text = "Dari halaman fisik:", Font = new System.Drawing.Font("Segoe UI", 9.25F, FontStyle.Bold), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(16, 50), Size = new Size(420, 22), Checked = true, Cursor = Cursors.Hand };
            // Minimum and Maximum are set before Value in the initializer so that Value is checked
            // against the final range. Maximum is at least 9999, so pages beyond totalP can be
            // typed. The default clamps activeP into 1..totalP: with activeP 80 and totalP 50 it
            // becomes 50, and with activeP 0 it becomes 1.
            numFromPage = new NumericUpDown { Location = new Point(445, 49), Size = new Size(60, 24), Font = new System.Drawing.Font("Segoe UI", 9.25F, FontStyle.Bold), Minimum = 1, Maximum = Math.Max(totalP, 9999), Value = Math.Max(1, Math.Min(activeP, totalP)) };
            rbRange = new RadioButton { Text = "Spesifik rentang halaman fisik:", Font = new System.Drawing.Font("Segoe UI", 9.25F, FontStyle.Bold), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(16, 80), Size = new Size(290, 22), Checked = false, Cursor = Cursors.Hand };
            Label labelFrom = new Label { Text = "Dari hal.", Location = new Point(310, 82), AutoSize = true, Font = new System.Drawing.Font("Segoe UI", 9) };
            numRangeStart = new NumericUpDown { Location = new Point(340, 79), Size = new Size(55, 24), Font = new System.Drawing.Font("Segoe UI", 9.25F, FontStyle.Bold), Minimum = 1, Maximum = Math.Max(totalP, 9999), Value = Math.Max(1, Math.Min(activeP, totalP)), Enabled = false };
            Label labelTo = new Label { Text = "Sampai hal.", Location = new Point(405, 82), AutoSize = true, Font = new System.Drawing.Font("Segoe UI", 9) };
            // Defaults to ten pages past the active page, capped at the total: activeP 5 and
            // totalP 50 give 15, activeP 45 gives 50. Unlike the start value there is no lower
            // bound of 1, so this relies on totalP being at least 1 for Value to fall inside
            // Minimum.
            numRangeEnd = new NumericUpDown { Location = new Point(435, 79), Size = new Size(55, 24), Font = new System.Drawing.Font("Segoe UI", 9.25F, FontStyle.Bold), Minimum = 1, Maximum = Math.Max(totalP, 9999), Value = Math.Min(activeP + 10, totalP), Enabled = false };
            rbAllPages = new RadioButton { Text = "Seluruh naskah fisik persiapan (Semua Halaman)", Font = new System.Drawing.Font("Segoe UI", 9.25F, FontStyle.Bold), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(16, 110), Size = new Size(580, 22), Checked = false, Cursor = Cursors.Hand };
            Label lblNote = new Label { Text = "Catatan: Halaman fisik={nomor halaman yang terbaca di Word}. Kalau nomor halaman sengaja dimulai dari angka lain, pilihan halaman aktif otomatis menyesuaikan.", Font = new System.Drawing.Font("Segoe UI", 8.25F, FontStyle.Italic), ForeColor = Color.FromArgb(100, 116, 139), Location = new Point(16, 142), AutoSize = true };

            // Radio buttons in the same group uncheck each other, so one click raises
            // CheckedChanged on two buttons. UpdateEnableStates recomputes everything from the
            // current states, so the double call does no harm.
            rbActivePage.CheckedChanged += (s, e) => UpdateEnableStates();
            rbFromPage.CheckedChanged += (s, e) => UpdateEnableStates();
            rbRange.CheckedChanged += (s, e) => UpdateEnableStates();
            rbAllPages.CheckedChanged += (s, e) => UpdateEnableStates();

            grpScope.Controls.Add(rbActivePage);
            grpScope.Controls.Add(rbFromPage);
            grpScope.Controls.Add(numFromPage);
            grpScope.Controls.Add(rbRange);
            grpScope.Controls.Add(labelFrom); grpScope.Controls.Add(numRangeStart);
            grpScope.Controls.Add(labelTo); grpScope.Controls.Add(numRangeEnd);
            grpScope.Controls.Add(rbAllPages);
            grpScope.Controls.Add(lblNote);

            // Bagian atur teks header
            GroupBox grpHeader = new GroupBox
            {
                Text = "Bagian Header (kanan bawah margin atas)",
                Font = new System.Drawing.Font("Segoe UI", 9.25f, FontStyle.Bold),
                Location = new Point(16, grpScope.Bottom + 12),
                Size = new Size(618, 145),
                ForeColor = Color.FromArgb(24, 43, 73),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            Label lblL = new Label { Text = "Label Kiri:", Location = new Point(16, 26), AutoSize = true, Font = new System.Drawing.Font("Segoe UI", 8.75F) };
            txtHeaderLeft = new TextBox { Location = new Point(16, 46), Size = new Size(185, 24), Font = new System.Drawing.Font("Segoe UI", 9) };
            Label lblC = new Label { Text = "Label Tengah:", Location = new Point(216, 26), AutoSize = true, Font = new System.Drawing.Font("Segoe UI", 8.75F) };
            txtHeaderCenter = new TextBox { Location = new Point(216, 46), Size = new Size(185, 24), Font = new System.Drawing.Font("Segoe UI", 9) };
            Label lblR = new Label { Text = "Label Kanan:", Location = new Point(416, 26), AutoSize = true, Font = new System.Drawing.Font("Segoe UI", 8.75F) };
            txtHeaderRight = new TextBox { Location = new Point(416, 46), Size = new Size(185, 24), Font = new System.Drawing.Font("Segoe UI", 9) };
            chkHeaderBorder = new CheckBox { Text = "Bubuhkan garis horizontal di bawah area teks Header ini", Checked = true, Font = new System.Drawing.Font("Segoe UI", 9), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(16, 82), Size = new Size(585, 24), Cursor = Cursors.Hand };
            // Its Checked state, on by default, is what the apply handler copies into
            // DifferentFirstPage.
            chkDifferentFirstPage = new CheckBox { Text = "Terapkan sebagai kebijakan permanen (Simpan sebagai profil)", Checked = true, Font = new System.Drawing.Font("Segoe UI", 9, FontStyle.Bold), ForeColor = Color.FromArgb(10, 102, 194), Location = new Point(16, 110), Size = new Size(585, 24), Cursor = Cursors.Hand };
            grpHeader.Controls.Add(lblL); grpHeader.Controls.Add(txtHeaderLeft);
            grpHeader.Controls.Add(lblC); grpHeader.Controls.Add(txtHeaderCenter);
            grpHeader.Controls.Add(lblR); grpHeader.Controls.Add(txtHeaderRight);
            grpHeader.Controls.Add(chkHeaderBorder);
            grpHeader.Controls.Add(chkDifferentFirstPage);

            // Bagian atur teks footer
            GroupBox grpFooter = new GroupBox
            {
                Text = "Bagian Footer (kiri bawah margin bawah)",
                Font = new System.Drawing.Font("Segoe UI", 9.25f, FontStyle.Bold),
                Location = new Point(16, grpHeader.Bottom + 12),
                Size = new Size(618, 140),
                ForeColor = Color.FromArgb(24, 43, 73),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            Label lblFL = new Label { Text = "Label Kiri:", Location = new Point(16, 26), AutoSize = true, Font = new System.Drawing.Font("Segoe UI", 8.75F) };
            txtFooterLeft = new TextBox { Location = new Point(16, 46), Size = new Size(185, 24), Font = new System.Drawing.Font("Segoe UI", 9) };
            Label lblFC = new Label { Text = "Label Tengah:", Location = new Point(216, 26), AutoSize = true, Font = new System.Drawing.Font("Segoe UI", 8.75F) };
            txtFooterCenter = new TextBox { Location = new Point(216, 46), Size = new Size(185, 24), Font = new System.Drawing.Font("Segoe UI", 9) };
            Label lblFR = new Label { Text = "Label Kanan:", Location = new Point(416, 26), AutoSize = true, Font = new System.Drawing.Font("Segoe UI", 8.75F) };
            txtFooterRight = new TextBox { Location = new Point(416, 46), Size = new Size(185, 24), Font = new System.Drawing.Font("Segoe UI", 9) };
            // Its Checked state, on by default, becomes KeepPageNumber on apply.
            chkKeepPageNumber = new CheckBox { Text = "Otomatis pastikan terjepit 100% aman di bawah kotak Margin Bawah (Bebas Numpuk)", Checked = true, Font = new System.Drawing.Font("Segoe UI", 9, FontStyle.Bold), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(16, 80), Size = new Size(585, 24), Cursor = Cursors.Hand };
            // Unlike the header line, this border option starts unchecked.
            chkFooterBorder = new CheckBox { Text = "Bubuhkan garis horizontal di atas area teks Footer ini", Checked = false, Font = new System.Drawing.Font("Segoe UI", 9, FontStyle.Regular), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(16, 106), Size = new Size(585, 24), Cursor = Cursors.Hand };
            grpFooter.Controls.Add(lblFL); grpFooter.Controls.Add(txtFooterLeft);
            grpFooter.Controls.Add(lblFC); grpFooter.Controls.Add(txtFooterCenter);
            grpFooter.Controls.Add(lblFR); grpFooter.Controls.Add(txtFooterRight);
            grpFooter.Controls.Add(chkKeepPageNumber);
            grpFooter.Controls.Add(chkFooterBorder);

            pnlMain.Controls.Add(grpScope);
            pnlMain.Controls.Add(grpHeader);
            pnlMain.Controls.Add(grpFooter);

            // WinForms docks controls in reverse order of addition, so pnlHead and pnlBot, added
            // after it, claim the top and bottom strips first. The Fill panel must be added first
            // so it gets only the space left between them.
            Controls.Add(pnlMain);
            Controls.Add(pnlBot);
            Controls.Add(pnlHead);
        }

        /// <summary>
        /// Derives each input's Enabled state purely from the radio buttons. The active-page and
        /// all-pages options enable nothing, because they need no page number.
        /// </summary>
        private void UpdateEnableStates()
        {
            numFromPage.Enabled = rbFromPage.Checked;
            numRangeStart.Enabled = rbRange.Checked;
            numRangeEnd.Enabled = rbRange.Checked;
        }

        /// <summary>
        /// d is the active page and e is the total page count, as both button handlers pass them.
        /// When no radio button is checked, the final else falls back to mode 4.
        /// </summary>
        private void ExtractScopeData(int d, int e)
        {
            if (rbActivePage.Checked) { ScopeMode = 1; StartPage = d; EndPage = d; }
            else if (rbFromPage.Checked) { ScopeMode = 2; StartPage = (int)numFromPage.Value; EndPage = e; }
            else if (rbRange.Checked)
            {
                ScopeMode = 3; StartPage = (int)numRangeStart.Value; EndPage = (int)numRangeEnd.Value;
                // Reversed ranges are normalised so that StartPage never exceeds EndPage in mode
                // 3. For example, 20 to 12 becomes StartPage 12 and EndPage 20.
                if (EndPage < StartPage) { int sw = StartPage; StartPage = EndPage; EndPage = sw; }
            }
            else { ScopeMode = 4; StartPage = 1; EndPage = e; }
        }
    }
}
