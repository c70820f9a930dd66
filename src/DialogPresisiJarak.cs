/*
 * Shows a modal WinForms dialog where the user picks an item spacing in centimetres, either from
 * three presets or as a custom value, and reports the choice through JarakCm. The constructor
 * builds a header, a footer with the OK and Cancel buttons, and a scrollable main panel. The main
 * panel's group box holds the options, and the constructor preselects the one that matches the
 * value passed in. Clicking OK runs btnOK_Click, which copies the checked option into JarakCm
 * before ShowDialog returns OK. Cancel leaves JarakCm untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Custom dialog rapi untuk pengaturan jarak progres presisi antar item.
    /// </summary>
    public class DialogPresisiJarak : Form
    {
        /// <summary>
        /// Assigned only in btnOK_Click, so it stays 0 when the dialog is cancelled or closed;
        /// callers should read it only after ShowDialog returns OK.
        /// </summary>
        public double JarakCm { get; private set; }

        /// <summary>
        /// All four radio buttons share gbOptions as their parent, so WinForms unchecks the others
        /// whenever one is checked and keeps at most one selected.
        /// </summary>
        private RadioButton _rb15, _rb175, _rb20, _rbCustom;
        private NumericUpDown _nudCustom;

        /// <summary>
        /// currentCm chooses the initial option: within 0.05 of a preset selects that preset, zero
        /// or negative selects 1.5, and anything else selects Custom. For example, 1.78 is 0.03
        /// from 1.75 and selects it, while 3.2 selects Custom with the spinner at 3.2.
        /// </summary>
        public DialogPresisiJarak(double currentCm)
        {
            Text = "Atur Jarak Item Presisi";
            ClientSize = new Size(560, 440);
            MinimumSize = new Size(500, 360);
            // The form is resizable, so the footer buttons and the group box are repositioned by
            // resize handlers rather than staying at fixed coordinates.
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font("Segoe UI", 9.25f, FontStyle.Regular);
            BackColor = Color.FromArgb(248, 250, 252);

            // Header Panel
            Panel headerPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 64,
                BackColor = Color.FromArgb(24, 43, 73)
            };
            Label lblHeader = new Label
            {
                Text = "Atur Jarak Item Presisi",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 10.5f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(18, 10),
                AutoSize = true
            };
            Label lblSubHeader = new Label
            {
                Text = "Atur jarak baris untuk scan presisi pada halaman maupun antar bab secara harmonis.",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 8.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(210, 225, 245),
                Location = new Point(18, 34),
                AutoSize = true
            };
            headerPanel.Controls.Add(lblHeader);
            headerPanel.Controls.Add(lblSubHeader);

            // Footer Panel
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
                Text = "Terapkan Jarak",
                DialogResult = DialogResult.OK,
                Size = new Size(165, 36),
                Top = 14,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                BackColor = Color.FromArgb(10, 102, 194),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnOK.FlatAppearance.BorderSize = 0;
            btnOK.Click += new EventHandler(btnOK_Click);
            // The buttons are right-aligned by hand. OK sits 18 px from the footer's right edge,
            // and Cancel sits 10 px to the left of OK. For a 560 px footer, OK.Left = 560 - 18 -
            // 165 = 377 and Cancel.Left = 377 - 10 - 95 = 272.
            Action RepositionFooterButtons = () =>
            {
                btnOK.Left = footerPanel.ClientSize.Width - 18 - btnOK.Width;
                btnCancel.Left = btnOK.Left - 10 - btnCancel.Width;
            };
            footerPanel.Resize += (soft_s, soft_e) => RepositionFooterButtons();
            footerPanel.Controls.Add(btnCancel);
            footerPanel.Controls.Add(btnOK);
            // Gives the buttons a position immediately, before the footer's first Resize event
            // fires once it is docked.
            RepositionFooterButtons();

            // Main Panel
            Panel mainPanel = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.FromArgb(248, 250, 252),
                Padding = new Padding(16, 12, 16, 16)
            };

            GroupBox gbOptions = new GroupBox
            {
                Text = "Pilih Standar Jarak",
                Font = new Font("Segoe UI", 9.25f, FontStyle.Bold),
                Location = new Point(16, 12),
                Size = new Size(512, 246),
                ForeColor = Color.FromArgb(24, 43, 73)
            };

            _rb15 = new RadioButton
            {
                Text = "1,5 spasi (1.5) - Default & Sangat Disarankan pada skripsi",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new Point(16, 32),
                Size = new Size(480, 24),
                Checked = Math.Abs(currentCm - 1.5) < 0.05 || currentCm <= 0,
                Cursor = Cursors.Hand
            };
            Label desc15 = new Label
            {
                Text = "Minimalisir spasi antar item, pas untuk daftar bullet list yang rapat.",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 8.25f),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(38, 58),
                AutoSize = true,
                Cursor = Cursors.Hand
            };
            // Clicking a description label selects its radio button, so the whole text block acts
            // as a click target.
            desc15.Click += (soft_s, soft_e) => _rb15.Checked = true;

            _rb175 = new RadioButton
            {
                Text = "1,75 spasi (1.75) - Kompak & Elegan",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new Point(16, 86),
                Size = new Size(480, 24),
                Checked = Math.Abs(currentCm - 1.75) < 0.05,
                Cursor = Cursors.Hand
            };
            Label desc175 = new Label
            {
                Text = "Guna menambah jarak sedikit antar item agar tidak saling menempel.",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 8.25f),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(38, 112),
                AutoSize = true,
                Cursor = Cursors.Hand
            };
            desc175.Click += (soft_s, soft_e) => _rb175.Checked = true;

            _rb20 = new RadioButton
            {
                Text = "1 spasi (2.0) - Jarak terbuka standar",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new Point(16, 140),
                Size = new Size(480, 24),
                Checked = Math.Abs(currentCm - 2.0) < 0.05,
                Cursor = Cursors.Hand
            };
            Label desc20 = new Label
            {
                Text = "Jarak luas yang umum digunakan pada dokumen biasa.",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 8.25f),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(38, 166),
                AutoSize = true,
                Cursor = Cursors.Hand
            };
            desc20.Click += (soft_s, soft_e) => _rb20.Checked = true;

            _rbCustom = new RadioButton
            {
                Text = "Kustom:",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new Point(16, 196),
                Size = new Size(82, 26),
                Checked = !(_rb15.Checked || _rb175.Checked || _rb20.Checked),
                Cursor = Cursors.Hand
            };
            _nudCustom = new NumericUpDown
            {
                Location = new Point(102, 197),
                Size = new Size(68, 24),
                DecimalPlaces = 2,
                Increment = 0.1m,
                Minimum = 0.5m,
                Maximum = 5.0m,
                Value = (decimal)Math.Max(0.5, Math.Min(5.0, currentCm > 0 ? currentCm : 1.5))
            };
            Label lblCm = new Label
            {
                Text = "centimeter (cm)",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 9.0f),
                ForeColor = Color.FromArgb(30, 41, 59),
                Location = new Point(176, 200),
                AutoSize = true,
                Cursor = Cursors.Hand
            };
            lblCm.Click += (soft_s, soft_e) => _rbCustom.Checked = true;
            // This handler is attached after Value is initialised, so the starting value does not
            // force Custom; any later edit or spin of the spinner switches the selection to
            // Custom.
            _nudCustom.ValueChanged += (soft_s, soft_e) => _rbCustom.Checked = true;

            gbOptions.Controls.Add(_rb15);
            gbOptions.Controls.Add(desc15);
            gbOptions.Controls.Add(_rb175);
            gbOptions.Controls.Add(desc175);
            gbOptions.Controls.Add(_rb20);
            gbOptions.Controls.Add(desc20);
            gbOptions.Controls.Add(_rbCustom);
            gbOptions.Controls.Add(_nudCustom);
            gbOptions.Controls.Add(lblCm);

            mainPanel.Controls.Add(gbOptions);
            mainPanel.Resize += (soft_s, soft_e) =>
            {
                // The group box stretches with the main panel, leaving 16 px on each side (32 in
                // total), but never narrower than 420 px. Below that width, AutoScroll on the main
                // panel lets the user scroll to the clipped content.
                gbOptions.Width = Math.Max(420, mainPanel.ClientSize.Width - 32);
            };

            // The add order matters for docking. WinForms docks controls from the back of the
            // z-order forward, so the header (added last) and the footer claim the top and bottom
            // edges first, and the Fill panel takes the space that remains.
            Controls.Add(mainPanel);
            Controls.Add(footerPanel);
            Controls.Add(headerPanel);

            // Enter clicks OK, which also runs btnOK_Click, and Esc clicks Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Maps the checked option to a value, converting the spinner's decimal to double for
            // Custom; a spinner showing 2.35 yields JarakCm = 2.35. The last branch falls back to
            // 1.5 if no option is checked.
            if (_rb15.Checked) JarakCm = 1.5;
            else if (_rb175.Checked) JarakCm = 1.75;
            else if (_rb20.Checked) JarakCm = 2.0;
            else if (_rbCustom.Checked) JarakCm = (double)_nudCustom.Value;
            else JarakCm = 1.5;
        }
    }
}
