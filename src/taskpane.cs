/*
 * Two WinForms dialogs. DialogPengaturanApiKey collects a Groq key and a required Gemini key, and
 * exposes them through read-only properties once OK is accepted. DialogPembaruanAplikasi builds
 * one of two layouts from an optional AppUpdateInfo: an update screen with a changelog, progress
 * bar and download button, or a plain activation notice with a single close button. In update mode
 * the download button starts an asynchronous WebClient download into the temp folder. Its events
 * report progress and the result back on the UI thread, and a finished download is handed to
 * PintasLicenseManager.LaunchSilentUpdate before the dialog closes with OK. Closing the form
 * cancels any download still running.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace AsistenSkripsi
{
    /// <summary>
    /// Modal key-entry dialog. Callers should read GroqKey and GeminiKey after ShowDialog returns
    /// OK, because until then both are empty strings.
    /// </summary>
    internal class DialogPengaturanApiKey : Form
    {
        TextBox textBoxApiKey, textBoxGeminiKey;
        public string GroqKey => groqKey;
        public string GeminiKey => geminiKey;
        /// <summary>
        /// Backing values start empty and are assigned only in the OK handler, so a cancelled
        /// dialog reports empty keys rather than whatever text was typed.
        /// </summary>
        string groqKey = "", geminiKey = "";

        public DialogPengaturanApiKey()
        {
            Text = "Pengaturan LLM API Key";
            Size = new Size(500, 230);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false; MinimizeBox = false;
            Font = new System.Drawing.Font("Segoe UI", 9F);
            BackColor = Color.FromArgb(248,250,252);

            Label l1 = new Label { Text = "Groq API Key (terminal/offline AI):", Location = new Point(14,14), AutoSize = true };
            textBoxApiKey = new TextBox { Location = new Point(14,34), Width = 456, Font = new System.Drawing.Font("Segoe UI", 9.5F) };
            Label l2 = new Label { Text = "Gemini API Key (PDF Import, masukkan kunci valid):", Location = new Point(14,68), AutoSize = true };
            textBoxGeminiKey = new TextBox { Location = new Point(14,88), Width = 456, Font = new System.Drawing.Font("Segoe UI", 9.5F) };
            Button okBtn = new Button {
                Text = "Simpan", DialogResult = DialogResult.OK,
                Location = new Point(260,148), Size = new Size(160,34),
                BackColor = Color.FromArgb(109,40,217), ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat, Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Bold)
            };
            okBtn.FlatAppearance.BorderSize = 0;
            // The button's DialogResult of OK would close the form after this handler runs.
            // Resetting it to None when the Gemini box is blank or whitespace keeps the dialog
            // open so the key can be entered.
            okBtn.Click += (sender, e) => {
                if (string.IsNullOrWhiteSpace(textBoxGeminiKey.Text)) {
                    MessageBox.Show("Gemini API Key wajib diisi untuk fitur Import PDF AI.","Asisten Skripsi AI", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DialogResult = DialogResult.None;
                    return;
                }
                // The Groq key is optional and may be stored as an empty string. Both values are
                // trimmed, so spaces around a pasted key are dropped.
                groqKey = textBoxApiKey.Text.Trim();
                geminiKey = textBoxGeminiKey.Text.Trim();
            };
            Button cancelBtn = new Button {
                Text = "Batal", DialogResult = DialogResult.Cancel,
                Location = new Point(166,148), Size = new Size(84,34),
                FlatStyle = FlatStyle.Flat
            };

            Controls.AddRange(new Control[]{l1, textBoxApiKey, l2, textBoxGeminiKey, okBtn, cancelBtn});
            // Enter runs the same validation as clicking the save button, and Escape closes the
            // dialog with Cancel without touching the stored keys.
            AcceptButton = okBtn; CancelButton = cancelBtn;
        }
    }
}

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Dialog pop-up yang menampilkan pembaruan versi aplikasi
    /// atau dialog Aktivasi Lisensi bergaya modern.
    /// </summary>
    public class DialogPembaruanAplikasi : Form
    {
        /// <summary>
        /// Supplied update details. A null value, or HasUpdate false, selects the activation-notice
        /// layout instead of the update layout.
        /// </summary>
        AppUpdateInfo _updateInfo;
        /// <summary>
        /// Kept in a field so OnFormClosing can cancel a download that is still in progress.
        /// </summary>
        WebClient _webClient;
        /// <summary>
        /// Fixed installer path in the temp folder. It is set on each download attempt and passed
        /// to the launcher once the download succeeds.
        /// </summary>
        string _tempSetupPath;

        /// <summary>
        /// progressBar, lblStatusTeks and btnSecondary are created only in update mode and stay
        /// null in the activation layout. btnUpdate_Click is attached only in update mode, so it
        /// can use progressBar and lblStatusTeks without null checks.
        /// </summary>
        ProgressBar progressBar;
        Label lblStatusTeks;
        Button btnPrimary;
        Button btnSecondary;

        public DialogPembaruanAplikasi(AppUpdateInfo info = null)
        {
            _updateInfo = info;
            InitializeComponentDialog();
        }

        private void InitializeComponentDialog()
        {
            // Short-circuit test: a null info counts as no update. Every later _updateInfo access
            // in this method sits behind hasUpdate, so none of them dereferences null.
            bool hasUpdate = _updateInfo != null && _updateInfo.HasUpdate;

            this.Text = hasUpdate ? "Pembaruan Tersedia - Asisten Skripsi AI Pintas" : "Aktivasi Lisensi - Asisten Skripsi AI Pintas";
            // Height grows from 320 to 480 in update mode to fit the changelog, progress bar and
            // status line. The content panel height changes to match, from 120 to 280.
            this.Size = new Size(540, hasUpdate ? 480 : 320);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = true;
            this.BackColor = Color.FromArgb(248, 250, 252);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular);

            // Panel header dengan warna dinamis
            Panel headerPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 72,
                BackColor = hasUpdate ? Color.FromArgb(15, 23, 42) : Color.FromArgb(241, 245, 249)
            };

            Label lblHeader = new Label
            {
                Text = hasUpdate ? "Pembaruan Asisten Skripsi AI Tersedia!" : "Aktivasi Perangkat Belum Lengkap",
                Location = new Point(20, 16),
                AutoSize = true,
                Font = new System.Drawing.Font("Segoe UI", 11.5F, FontStyle.Bold),
                ForeColor = hasUpdate ? Color.White : Color.FromArgb(30, 41, 59)
            };

            // In update mode this label shows the installed version from
            // AppUpdateChecker.AppVersion next to the server's LatestVersion. Otherwise it shows a
            // fixed activation instruction.
            Label lblVersions = new Label
            {
                Text = hasUpdate ? $"Versi terpasang: v{AppUpdateChecker.AppVersion}   •   Versi terbaru: v{_updateInfo.LatestVersion}" : string.Format("Perangkat belum diaktivasi. Silakan masukkan Kode Aktivasi (XXXX-XXXX-XXXX-XXXX) di menu Pengaturan / Pintas PPTX untuk membuka fitur penuh aplikasi ini.", AppUpdateChecker.AppVersion, 360),
                Location = new Point(22, 42),
                AutoSize = true,
                Font = new System.Drawing.Font("Segoe UI", 8.5F),
                ForeColor = hasUpdate ? Color.FromArgb(203, 213, 225) : Color.FromArgb(100, 116, 139)
            };

            headerPanel.Controls.Add(lblHeader);
            headerPanel.Controls.Add(lblVersions);

            // Panel konten putih
            Panel contentPanel = new Panel
            {
                Location = new Point(20, 88),
                Size = new Size(484, hasUpdate ? 280 : 120),
                BackColor = Color.White
            };
            // A custom Paint handler draws a one-pixel solid border around the white panel on
            // every repaint.
            contentPanel.Paint += (sender, e) => ControlPaint.DrawBorder(e.Graphics, contentPanel.ClientRectangle, Color.FromArgb(226, 232, 240), ButtonBorderStyle.Solid);

            if (hasUpdate)
            {
                Label lblChangelogTitle = new Label
                {
                    Text = "Daftar Perubahan di Versi Terbaru:",
                    Location = new Point(16, 14),
                    AutoSize = true,
                    Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Bold),
                    ForeColor = Color.FromArgb(30, 41, 59)
                };

                // Read-only scrolling changelog. Literal backslash-n character pairs in the server
                // text become real line breaks, so the text A, backslash, n, B shows as two lines.
                // A null or empty changelog falls back to a default message.
                TextBox txtChangelog = new TextBox
                {
                    Location = new Point(16, 38),
                    Size = new Size(452, 170),
                    Multiline = true,
                    ReadOnly = true,
                    ScrollBars = ScrollBars.Vertical,
                    BackColor = Color.White,
                    BorderStyle = BorderStyle.None,
                    Font = new System.Drawing.Font("Segoe UI", 8.8F),
                    ForeColor = Color.FromArgb(51, 65, 85),
                    Text = string.IsNullOrEmpty(_updateInfo.Changelog) ? "Perbaikan kestabilan aplikasi dan sistem integrasi key pintas software asisten mekanik skripsi." : _updateInfo.Changelog.Replace("\\n", Environment.NewLine)
                };

                // Hidden until a download starts. Its Value follows the download's
                // ProgressPercentage within the 0 to 100 range.
                progressBar = new ProgressBar
                {
                    Location = new Point(16, 222),
                    Size = new Size(452, 14),
                    Minimum = 0,
                    Maximum = 100,
                    Value = 0,
                    Visible = false
                };

                lblStatusTeks = new Label
                {
                    Text = "Siap mengunduh pembaruan aplikasi secara otomatis...",
                    Location = new Point(16, 244),
                    Size = new Size(452, 24),
                    Font = new System.Drawing.Font("Segoe UI", 8.2F, FontStyle.Regular),
                    ForeColor = Color.FromArgb(100, 116, 139)
                };

                contentPanel.Controls.Add(lblChangelogTitle);
                contentPanel.Controls.Add(txtChangelog);
                contentPanel.Controls.Add(progressBar);
                contentPanel.Controls.Add(lblStatusTeks);
            }
            else
            {
                Label lblMessage = new Label
                {
                    Text = "PERHATIAN!\n\nPerangkat ini direfleksikan sebagai belum memiliki lisensi aktif. Kode lisensi berfungsi untuk membuka semua fitur menu plugin secara permanen.",
                    Location = new Point(20, 32),
                    Size = new Size(444, 60),
                    Font = new System.Drawing.Font("Segoe UI", 9.5F, FontStyle.Regular),
                    ForeColor = Color.FromArgb(51, 65, 85)
                };
                contentPanel.Controls.Add(lblMessage);
            }

            // Tombol Aksi
            btnPrimary = new Button
            {
                Text = hasUpdate ? "Unduh & Perbarui Sekarang" : "Tutup",
                DialogResult = hasUpdate ? DialogResult.None : DialogResult.OK,
                Location = new Point(hasUpdate ? 294 : 394, hasUpdate ? 388 : 228),
                Size = new Size(hasUpdate ? 210 : 110, 38),
                BackColor = hasUpdate ? Color.FromArgb(37, 99, 235) : Color.FromArgb(241, 245, 249),
                ForeColor = hasUpdate ? Color.White : Color.FromArgb(30, 41, 59),
                FlatStyle = FlatStyle.Flat,
                Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            // In update mode the primary button's DialogResult is None, so clicking it runs the
            // download without closing the form. In activation mode its OK result closes the
            // dialog directly, and it gets a visible one-pixel border.
            btnPrimary.FlatAppearance.BorderSize = hasUpdate ? 0 : 1;
            btnPrimary.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);

            if (hasUpdate)
            {
                // Only the update layout has this "later" button. As the CancelButton, it or
                // Escape closes the dialog with Cancel.
                btnSecondary = new Button
                {
                    Text = "Nanti Saja",
                    DialogResult = DialogResult.Cancel,
                    Location = new Point(184, 388),
                    Size = new Size(100, 38),
                    FlatStyle = FlatStyle.Flat,
                    BackColor = Color.White,
                    ForeColor = Color.FromArgb(100, 116, 139),
                    Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular),
                    Cursor = Cursors.Hand
                };
                btnSecondary.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
                btnPrimary.Click += btnUpdate_Click;

                this.Controls.Add(btnSecondary);
                this.CancelButton = btnSecondary;
            }
            else
            {
                // Activation mode has a single button, so Enter presses it and closes the dialog
                // with OK.
                this.AcceptButton = btnPrimary;
            }

            // headerPanel docks to the top. The content panel and buttons use absolute positions
            // placed below its 72-pixel height.
            this.Controls.Add(headerPanel);
            this.Controls.Add(contentPanel);
            this.Controls.Add(btnPrimary);
        }

        /// <summary>
        /// Validates the download URL, disables both buttons so a second download cannot start, and
        /// begins an asynchronous download. The outcome arrives through the WebClient events wired
        /// below. Every failure path after the guard re-enables the buttons so the user can retry
        /// or leave.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (_updateInfo == null || string.IsNullOrEmpty(_updateInfo.DownloadUrl))
            {
                MessageBox.Show("Tautan unduhan pembaruan tidak ditemukan pada server.", "Asisten Skripsi AI", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            btnPrimary.Enabled = false;
            if (btnSecondary != null) btnSecondary.Enabled = false;

            progressBar.Visible = true;
            lblStatusTeks.Text = "Menghubungkan ke server pembaruan aman (github.com)...";
            lblStatusTeks.ForeColor = Color.FromArgb(37, 99, 235);

            string tempPath = Path.GetTempPath();
            // The same file name is used on every attempt, so a leftover copy from an earlier
            // attempt is removed first.
            _tempSetupPath = Path.Combine(tempPath, "AsistenSkripsi_AI_Pintas_Setup_Update.exe");

            try
            {
                // If the old file cannot be deleted, the error is swallowed and the download is
                // still attempted.
                if (File.Exists(_tempSetupPath))
                {
                    try { File.Delete(_tempSetupPath); } catch { }
                }

                _webClient = new WebClient();
                // Sets the process-wide allowed protocols, including TLS 1.2, before the request
                // is made.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // WebClient events may arrive off the UI thread. Each handler returns early on a
                // disposed form, then marshals through BeginInvoke before touching any controls.
                _webClient.DownloadProgressChanged += (s, args) =>
                {
                    if (this.IsDisposed) return;
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        progressBar.Value = args.ProgressPercentage;
                        // Bytes become MB by dividing by 1048576 (1024 × 1024). For example,
                        // 5242880 received of 20971520 shows as 25% (5.00 MB / 20.00 MB).
                        double diterima = args.BytesReceived / 1048576.0;
                        double total = args.TotalBytesToReceive / 1048576.0;
                        // TotalBytesToReceive is -1 when the server sends no length, which makes
                        // total negative. In that case only the received amount is shown.
                        if (total > 0)
                            lblStatusTeks.Text = string.Format("Mengunduh installer pembaruan... {0}% ({1:F2} MB / {2:F2} MB)", args.ProgressPercentage, diterima, total);
                        else
                            lblStatusTeks.Text = string.Format("Mengunduh installer pembaruan... {0:F2} MB", diterima);
                    }));
                };

                _webClient.DownloadFileCompleted += (s, args) =>
                {
                    if (this.IsDisposed) return;
                    this.BeginInvoke((MethodInvoker)(() =>
                    {
                        // Error is checked before Cancelled. A failed download shows a red status
                        // and a message box, while a cancellation only updates the status line;
                        // both re-enable the buttons.
                        if (args.Error != null)
                        {
                            lblStatusTeks.Text = "Gagal mengunduh: " + args.Error.Message;
                            lblStatusTeks.ForeColor = Color.FromArgb(220, 38, 38);
                            btnPrimary.Enabled = true;
                            if (btnSecondary != null) btnSecondary.Enabled = true;

                            MessageBox.Show("Gagal mengunduh file pembaruan otomatis dari server: " + args.Error.Message + "\n\nSilakan hubungi dukungan ElreNex.", "Asisten Skripsi AI", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else if (args.Cancelled)
                        {
                            lblStatusTeks.Text = "Pengunduhan dibatalkan.";
                            btnPrimary.Enabled = true;
                            if (btnSecondary != null) btnSecondary.Enabled = true;
                        }
                        else
                        {
                            lblStatusTeks.Text = "Pengunduhan berhasil. Menyiapkan instalasi otomatis di latar belakang...";
                            lblStatusTeks.ForeColor = Color.FromArgb(22, 101, 52);

                            try
                            {
                                // LaunchSilentUpdate receives the downloaded installer path. The
                                // dialog closes with OK only if that call returns without
                                // throwing.
                                PintasLicenseManager.LaunchSilentUpdate(_tempSetupPath);
                                this.DialogResult = DialogResult.OK;
                                this.Close();
                            }
                            catch (Exception launchEx)
                            {
                                // A launch failure leaves the dialog open with the buttons
                                // re-enabled, so the user can try again or close it.
                                MessageBox.Show("File installer berhasil diunduh namun gagal dimulai secara senyap: " + launchEx.Message, "Asisten Skripsi AI", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                btnPrimary.Enabled = true;
                                if (btnSecondary != null) btnSecondary.Enabled = true;
                            }
                        }
                    }));
                };

                // Returns immediately; the handlers above report progress and the final outcome.
                _webClient.DownloadFileAsync(new Uri(_updateInfo.DownloadUrl), _tempSetupPath);
            }
            catch (Exception ex)
            {
                // Handles failures raised before the download starts, such as a malformed
                // DownloadUrl rejected by the Uri constructor. It shows the error in red and
                // restores the buttons.
                lblStatusTeks.Text = "Kesalahan unduhan: " + ex.Message;
                lblStatusTeks.ForeColor = Color.FromArgb(220, 38, 38);
                btnPrimary.Enabled = true;
                if (btnSecondary != null) btnSecondary.Enabled = true;
                MessageBox.Show("Kesalahan saat menyinkronkan unduhan: " + ex.Message, "Asisten Skripsi AI", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancels a running download whenever the dialog closes. The completion event then
            // reports Cancelled, or returns early if the form has already been disposed.
            if (_webClient != null && _webClient.IsBusy)
                _webClient.CancelAsync();
            base.OnFormClosing(e);
        }
    }
}
