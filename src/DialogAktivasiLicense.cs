/*
 * Shows the current license state in a fixed-size dialog and lets the user activate a key online,
 * re-verify the license or clear it on this machine. The constructor builds every control, then
 * fills the status area once. Each action calls the static license manager and then
 * RefreshDisplay, so the badge, holder, tier and expiry labels show whatever the manager now
 * holds. Before calling the manager, both online actions store a non-empty URL from the text box
 * as the manager's shared base URL. They also disable their button while awaiting and report the
 * outcome in the footer label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    public class DialogAktivasiLisensi : Form
    {
        private Label lblStatusBadge;
        private Label lblPemegang;
        private Label lblPaket;
        private Label lblBerlaku;
        private TextBox txtHardwareId;
        private TextBox txtLicenseKey;
        private TextBox txtHostedApiUrl;
        private Label lblStatusMsg;
        private Button btnAktivasi;
        private Button btnDalam;
        private Button btnDeaktiv;
        private Button btnTutup;
        private Button btnCopy;

        /// <summary>
        /// InitializeComponent must run first, because RefreshDisplay writes into labels and a
        /// button that only exist after it.
        /// </summary>
        public DialogAktivasiLisensi()
        {
            InitializeComponent();
            RefreshDisplay();
        }

        /// <summary>
        /// Positions are absolute pixels inside a fixed border. The hardware ID, key and URL boxes
        /// are filled from the manager only here, so later state changes do not rewrite them. The
        /// close button carries DialogResult.OK and is the AcceptButton, so both a click and Enter
        /// close a modal dialog with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "Aktivasi Lisensi Pintas";
            this.Size = new Size(520, 570);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.BackColor = Color.FromArgb(248, 250, 252);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);

            // Header
            Panel header = new Panel { Dock = DockStyle.Top, Height = 65, BackColor = Color.FromArgb(15, 23, 42) };
            Label hTitle = new Label { Text = "Pintas Asisten Skripsi", Font = new Font("Segoe UI", 11F, FontStyle.Bold, GraphicsUnit.Point), ForeColor = Color.White, Location = new Point(16, 12), AutoSize = true };
            Label hSub = new Label { Text = "Sistem Lisensi & Aktivasi Mandiri", Font = new Font("Segoe UI", 8.25F), ForeColor = Color.FromArgb(148, 163, 184), Location = new Point(17, 36), AutoSize = true };
            header.Controls.Add(hTitle);
            header.Controls.Add(hSub);
            this.Controls.Add(header);

            // Status Group
            GroupBox grpStatus = new GroupBox { Text = "Status Lisensi Saat Ini", Location = new Point(16, 78), Size = new Size(472, 165), Font = new Font("Segoe UI", 8.5F, FontStyle.Bold, GraphicsUnit.Point), ForeColor = Color.FromArgb(30, 41, 59) };
            
            lblStatusBadge = new Label { Text = "Menghitung...", Location = new Point(16, 26), Size = new Size(110, 26), TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Segoe UI", 8F, FontStyle.Bold, GraphicsUnit.Point), ForeColor = Color.White, BackColor = Color.FromArgb(100, 116, 139) };
            grpStatus.Controls.Add(lblStatusBadge);

            lblPemegang = new Label { Text = "Pemegang Lisensi: -", Location = new Point(136, 22), Size = new Size(320, 18), Font = new Font("Segoe UI", 8.5F), ForeColor = Color.FromArgb(15, 23, 42) };
            grpStatus.Controls.Add(lblPemegang);

            lblPaket = new Label { Text = "Tier Paket: -", Location = new Point(136, 42), Size = new Size(320, 18), Font = new Font("Segoe UI", 8.5F), ForeColor = Color.FromArgb(71, 85, 105) };
            grpStatus.Controls.Add(lblPaket);

            lblBerlaku = new Label { Text = "Masa Berlaku: -", Location = new Point(136, 62), Size = new Size(320, 18), Font = new Font("Segoe UI", 8.5F), ForeColor = Color.FromArgb(71, 85, 105) };
            grpStatus.Controls.Add(lblBerlaku);

            Label lblHw = new Label { Text = "ID Perangkat PC / Laptop (Hardware ID):", Location = new Point(16, 92), Size = new Size(200, 16), Font = new Font("Segoe UI", 8F), ForeColor = Color.FromArgb(100, 116, 139) };
            grpStatus.Controls.Add(lblHw);

            txtHardwareId = new TextBox { ReadOnly = true, BackColor = Color.FromArgb(241, 245, 249), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(16, 112), Size = new Size(340, 23), Font = new Font("Consolas", 8F, FontStyle.Regular, GraphicsUnit.Point), Text = PintasLicenseManager.GetHardwareId() };
            grpStatus.Controls.Add(txtHardwareId);

            btnCopy = new Button { Text = "Salin ID", Location = new Point(362, 111), Size = new Size(95, 25), Font = new Font("Segoe UI", 8F), BackColor = Color.White, Cursor = Cursors.Hand };
            btnCopy.Click += BtnCopy_Click;
            grpStatus.Controls.Add(btnCopy);

            this.Controls.Add(grpStatus);

            // Activation Group
            GroupBox grpInput = new GroupBox { Text = "Input Kunci Lisensi & Konfigurasi", Location = new Point(16, 252), Size = new Size(472, 180), Font = new Font("Segoe UI", 8.5F, FontStyle.Bold, GraphicsUnit.Point), ForeColor = Color.FromArgb(30, 41, 59) };

            Label lblKeyTitle = new Label { Text = "Kunci Lisensi Unik Pemesanan (Contoh: PINTASUH-XXXX-XXXX-XXXX):", Location = new Point(16, 25), Size = new Size(260, 16), Font = new Font("Segoe UI", 8.25F), ForeColor = Color.FromArgb(51, 65, 85) };
            grpInput.Controls.Add(lblKeyTitle);

            txtLicenseKey = new TextBox { Location = new Point(16, 44), Size = new Size(440, 23), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold, GraphicsUnit.Point), Text = PintasLicenseManager.Current != null && !string.IsNullOrEmpty(PintasLicenseManager.Current.LicenseKey) ? PintasLicenseManager.Current.LicenseKey : "" };
            grpInput.Controls.Add(txtLicenseKey);

            Label lblUrlTitle = new Label { Text = "URL API Pelayanan Hosting (Hostinger Admin Panel):", Location = new Point(16, 75), Size = new Size(200, 16), Font = new Font("Segoe UI", 8.25F), ForeColor = Color.FromArgb(100, 116, 139) };
            grpInput.Controls.Add(lblUrlTitle);

            txtHostedApiUrl = new TextBox { Location = new Point(16, 94), Size = new Size(440, 23), Font = new Font("Segoe UI", 8.5F, FontStyle.Regular, GraphicsUnit.Point), Text = PintasLicenseManager.HostingApiBaseUrl };
            grpInput.Controls.Add(txtHostedApiUrl);

            // Buttons within Input group
            btnAktivasi = new Button { Text = "🔐  Aktivasi Lisensi Online", Location = new Point(16, 130), Size = new Size(165, 32), BackColor = Color.FromArgb(2, 132, 199), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 8.5F, FontStyle.Bold, GraphicsUnit.Point), Cursor = Cursors.Hand };
            btnAktivasi.FlatAppearance.BorderSize = 0;
            btnAktivasi.Click += BtnAktivasi_Click;
            grpInput.Controls.Add(btnAktivasi);

            btnDalam = new Button { Text = "🔄 Cek Ulang Lisensi Dalam", Location = new Point(188, 130), Size = new Size(130, 32), BackColor = Color.White, ForeColor = Color.FromArgb(30, 41, 59), Font = new Font("Segoe UI", 8.5F), Cursor = Cursors.Hand };
            btnDalam.Click += BtnRefreshLicense_Click;
            grpInput.Controls.Add(btnDalam);

            btnDeaktiv = new Button { Text = "🗑️ Deaktiv Lokal", Location = new Point(325, 130), Size = new Size(130, 32), BackColor = Color.White, ForeColor = Color.FromArgb(220, 38, 38), Font = new Font("Segoe UI", 8.5F), Cursor = Cursors.Hand };
            btnDeaktiv.Click += BtnDeactivate_Click;
            grpInput.Controls.Add(btnDeaktiv);

            this.Controls.Add(grpInput);

            // Footer Status Message
            lblStatusMsg = new Label { Text = "", Location = new Point(18, 440), Size = new Size(468, 40), Font = new Font("Segoe UI", 8.25F), ForeColor = Color.FromArgb(100, 116, 139) };
            this.Controls.Add(lblStatusMsg);

            btnTutup = new Button { Text = "Tutup Dialog", Location = new Point(390, 488), Size = new Size(98, 30), BackColor = Color.FromArgb(226, 232, 240), ForeColor = Color.FromArgb(30, 41, 59), DialogResult = DialogResult.OK, Cursor = Cursors.Hand };
            this.Controls.Add(btnTutup);
            this.AcceptButton = btnTutup;
        }

        /// <summary>
        /// Checks run in order active, suspended, expired, so a license flagged both suspended and
        /// expired shows the suspended badge. Only the final fallback hides the deactivate button.
        /// A null Current returns early and leaves the earlier texts, such as "Menghitung..." and
        /// "-" at construction.
        /// </summary>
        private void RefreshDisplay()
        {
            var info = PintasLicenseManager.Current;
            if (info == null) return;

            if (info.IsActive)
            {
                lblStatusBadge.Text = "✅ AKTIF & TERBUKA";
                lblStatusBadge.BackColor = Color.FromArgb(22, 163, 74);
                btnDeaktiv.Visible = true;
            }
            else if (info.IsSuspended)
            {
                lblStatusBadge.Text = "🔒 DIBEKUKAN (SUSPENDED)";
                lblStatusBadge.BackColor = Color.FromArgb(220, 38, 38);
                btnDeaktiv.Visible = true;
            }
            else if (info.IsExpired)
            {
                lblStatusBadge.Text = "⏰ MASA AKTIF EXPIRED";
                lblStatusBadge.BackColor = Color.FromArgb(234, 88, 12);
                btnDeaktiv.Visible = true;
            }
            else
            {
                lblStatusBadge.Text = "🔓 BELUM TERDAFTAR / FREE PLAN";
                lblStatusBadge.BackColor = Color.FromArgb(100, 116, 139);
                btnDeaktiv.Visible = false;
            }

            string holderName = !string.IsNullOrEmpty(info.CustomerName) ? info.CustomerName : "Belum diisi";
            // The email is appended in parentheses only when present, so an empty email adds
            // nothing.
            string holderEmail = !string.IsNullOrEmpty(info.CustomerEmail) ? " (" + info.CustomerEmail + ")" : "";
            lblPemegang.Text = "Pemegang Lisensi: " + holderName + holderEmail;

            // An empty tier and "skripsi" both map to the perpetual label, and any other tier is
            // shown as-is.
            lblPaket.Text = "Tier Paket: " + (string.IsNullOrEmpty(info.Tier) || info.Tier == "skripsi" ? "Thesis Lifetime (Perpetual)" : info.Tier);

            // An expiry string wins even when the license is not active. The perpetual text
            // appears only when there is no expiry and the license is active.
            if (!string.IsNullOrEmpty(info.ExpiresAt))
            {
                lblBerlaku.Text = string.Format("Masa Berlaku: {0} (Sisa {1} Hari lagi)", info.ExpiresAt, info.DaysLeft);
            }
            else if (info.IsActive)
            {
                lblBerlaku.Text = "Masa Berlaku: Selamanya (Perpetual One-Time Access)";
            }
            else
            {
                lblBerlaku.Text = "Masa Berlaku: Tidak ada masa aktif.";
            }
        }

        private void BtnCopy_Click(object sender, EventArgs e)
        {
            // A clipboard failure is swallowed, so the user then sees no confirmation and no
            // error.
            try
            {
                Clipboard.SetText(txtHardwareId.Text);
                MessageBox.Show("Berhasil disalin ke Clipboard (Pola Ctrl+C):\n" + txtHardwareId.Text, "Pintas Asisten Skripsi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch { }
        }

        private async void BtnAktivasi_Click(object sender, EventArgs e)
        {
            string key = txtLicenseKey.Text.Trim();
            string apiUrl = txtHostedApiUrl.Text.Trim();
            // Only the key is required, and an empty URL still proceeds.
            if (string.IsNullOrEmpty(key))
            {
                MessageBox.Show("Masukkan kunci lisensi terlebih dahulu di kolom input.", "Peringatan", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            btnAktivasi.Enabled = false;
            btnAktivasi.Text = "⏳ Mengaktivasi...";
            lblStatusMsg.Text = "Menghubungi server ALDAVIO.id untuk proses aktivasi...";
            lblStatusMsg.ForeColor = Color.FromArgb(2, 132, 199);

            try
            {
                // An empty URL leaves the stored base URL untouched, yet the empty string is still
                // passed on to the activation call.
                if (!string.IsNullOrEmpty(apiUrl))
                {
                    PintasLicenseManager.HostingApiBaseUrl = apiUrl;
                }
                var result = await PintasLicenseManager.ActivateOnlineAsync(key, apiUrl);
                // The display refreshes before the result is inspected, so the badge reflects the
                // manager's state after a failure too.
                RefreshDisplay();
                if (result.Item1)
                {
                    lblStatusMsg.ForeColor = Color.FromArgb(22, 163, 74);
                    lblStatusMsg.Text = "✅ Sukses: " + result.Item2;
                    MessageBox.Show(result.Item2, "Aktivasi Berhasil", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    lblStatusMsg.ForeColor = Color.FromArgb(220, 38, 38);
                    lblStatusMsg.Text = "❌ Gagal: " + result.Item2;
                    MessageBox.Show(result.Item2, "Aktivasi Gagal", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                lblStatusMsg.ForeColor = Color.FromArgb(220, 38, 38);
                lblStatusMsg.Text = "❌ Gagal: " + ex.Message;
            }
            finally
            {
                // The restored text must match the initial caption set in InitializeComponent.
                btnAktivasi.Enabled = true;
                btnAktivasi.Text = "🔐  Aktivasi Lisensi Online";
            }
        }

        private void BtnDeactivate_Click(object sender, EventArgs e)
        {
            // Nothing changes unless the user answers Yes. The URL box is left as it was.
            if (MessageBox.Show("Apakah Anda yakin ingin menghapus status aktivasi lokal di komputer ini?\nFitur Premium temuruh AI akan terkunci kembali.", "Konfirmasi Reset", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                PintasLicenseManager.ClearLocalLicense();
                RefreshDisplay();
                txtLicenseKey.Text = "";
                lblStatusMsg.ForeColor = Color.FromArgb(100, 116, 139);
                lblStatusMsg.Text = "Lisensi lokal telah berhasil dinonaktifkan dan di-reset.";
            }
        }

        /// <summary>
        /// Unlike activation, this needs no key and shows no message box. Its outcome appears only
        /// in the footer.
        /// </summary>
        private async void BtnRefreshLicense_Click(object sender, EventArgs e)
        {
            btnDalam.Enabled = false;
            btnDalam.Text = "⏳ Menyinkronkan...";
            lblStatusMsg.Text = "Sinkronisasi silang signature digital lisensi dengan server cloud...";
            lblStatusMsg.ForeColor = Color.FromArgb(2, 132, 199);

            try
            {
                string apiUrl = txtHostedApiUrl.Text.Trim();
                if (!string.IsNullOrEmpty(apiUrl))
                {
                    PintasLicenseManager.HostingApiBaseUrl = apiUrl;
                }
                // The trimmed URL goes to the heartbeat call even when empty.
                var result = await PintasLicenseManager.VerifyHeartbeatAsync(apiUrl);
                // The display refreshes before the result is inspected, so it updates whether the
                // sync succeeded or failed.
                RefreshDisplay();
                if (result.Item1)
                {
                    lblStatusMsg.ForeColor = Color.FromArgb(22, 163, 74);
                    lblStatusMsg.Text = "✅ Synced: " + result.Item2;
                }
                else
                {
                    lblStatusMsg.ForeColor = Color.FromArgb(220, 38, 38);
                    lblStatusMsg.Text = "❌ Sync Error: " + result.Item2;
                }
            }
            catch (Exception ex)
            {
                lblStatusMsg.ForeColor = Color.FromArgb(220, 38, 38);
                lblStatusMsg.Text = "❌ Sync Error: " + ex.Message;
            }
            finally
            {
                btnDalam.Enabled = true;
                btnDalam.Text = "🔄 Cek Ulang Lisensi Dalam";
            }
        }
    }
}
