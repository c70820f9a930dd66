/*
 * Collects the settings for generating a thesis proposal and passes them to a macro in the running
 * Word application. The constructor builds every control in code, and the proposal-type combo box
 * drives UpdateTipeProposalUI, which rewrites two guidance labels, the sponsor checkbox and the
 * budget checkbox caption. Clicking the generate button runs BtnGenerate_Click: it checks the
 * title, copies the inputs into the public read-only properties with defaults for blank fields,
 * encodes them into one command string and tries up to three macro entry points in turn. The
 * dialog closes with OK only after one of those calls returns, or at once when no Word application
 * reference exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    public class DialogBuatProposal : Form
    {
        /// <summary>
        /// Input controls are kept as fields because BtnGenerate_Click and UpdateTipeProposalUI
        /// read or change them after InitializeComponents has finished.
        /// </summary>
        private ComboBox cbTipeProposal;
        private TextBox txtJudulProposal;
        private TextBox txtNamaPengusul;
        private TextBox txtNim;
        private TextBox txtProdi;
        private TextBox txtInstansi;
        private TextBox txtKotaTahun;
        private CheckBox chkCover;
        private CheckBox chkPengesahan;
        private CheckBox chkDaftarIsi;
        private CheckBox chkJadwal;
        private CheckBox chkRAB;
        private CheckBox chkSponsor;
        private CheckBox chkPanduanTarget;
        private RadioButton radBaruKosong;
        private RadioButton radDokumenAktif;
        /// <summary>
        /// Shows the suggested outline for the selected proposal type. Its text is set only by
        /// UpdateTipeProposalUI.
        /// </summary>
        private Label lblStatusDokumen;
        /// <summary>
        /// Shows the description of the selected proposal type. Like the status label, it must
        /// exist before the first call to UpdateTipeProposalUI.
        /// </summary>
        private Label lblPanduanTipe;
        /// <summary>
        /// The three formatting combo boxes are not copied into properties. They are turned into
        /// the font, spacing and margin tokens only while the command string is built.
        /// </summary>
        private ComboBox cbFontFamily;
        private ComboBox cbSpacing;
        private ComboBox cbMargin;

        /// <summary>
        /// Set only by BtnGenerate_Click from the combo box index plus one, so it runs 1 to 4
        /// rather than 0 to 3. For example, the third entry (index 2) gives 3.
        /// </summary>
        public int TipeProposal { get; private set; }
        /// <summary>
        /// These values are filled only when the generate button passes validation. Before that
        /// they keep their defaults, which is null for strings and false for flags. On a Cancel
        /// close they are never set.
        /// </summary>
        public string JudulProposal { get; private set; }
        public string NamaPengusul { get; private set; }
        public string NimNip { get; private set; }
        public string ProgramStudi { get; private set; }
        public string Instansi { get; private set; }
        public string KotaTahun { get; private set; }
        public bool IncludeCover { get; private set; }
        public bool IncludePengesahan { get; private set; }
        public bool IncludeDaftarIsi { get; private set; }
        public bool IncludeJadwal { get; private set; }
        public bool IncludeRAB { get; private set; }
        public bool IncludeSponsor { get; private set; }
        public bool IncludePanduanTarget { get; private set; }
        /// <summary>
        /// True when the new-blank-document radio button is checked and false when text goes into
        /// the open document at the cursor. The two radio buttons share one group box, so exactly
        /// one of them is checked.
        /// </summary>
        public bool IsNewDocument { get; private set; }

        /// <summary>
        /// All construction happens in InitializeComponents, which also calls UpdateTipeProposalUI
        /// once, so the guidance labels show text before the form appears.
        /// </summary>
        public DialogBuatProposal()
        {
            InitializeComponents();
        }

        /// <summary>
        /// Builds the header, footer and a scrollable body that holds five numbered group boxes.
        /// The combo box event is wired only after the labels it updates exist, and the labels are
        /// filled by one explicit call at the end.
        /// </summary>
        private void InitializeComponents()
        {
            Text = "Buat Proposal Skripsi";
            ClientSize = new Size(820, 735);
            MinimumSize = new Size(780, 600);
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("Segoe UI", 9.25f);
            BackColor = Color.FromArgb(248, 250, 252);
            Icon = SystemIcons.Application;

            // Header band fixed to the top edge with a title and a one-line description. Its
            // height of 70 leaves room for the two labels placed at y 12 and y 38.
            var headerPanel = new Panel { Dock = DockStyle.Top, Height = 70, BackColor = Color.FromArgb(15, 23, 42) };
            var lblHeaderTitle = new Label
            {
                Text = "Generate & Buat Proposal Skripsi 📜",
                Font = new Font("Segoe UI", 12f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(22, 12),
                AutoSize = true
            };
            var lblHeaderDesc = new Label
            {
                Text = "Atur detail parameter struktur halaman, tipe, serta pengisian konten otomatis.",
                Font = new Font("Segoe UI", 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(148, 163, 184),
                Location = new Point(22, 38),
                AutoSize = true
            };
            headerPanel.Controls.Add(lblHeaderTitle);
            headerPanel.Controls.Add(lblHeaderDesc);

            // Footer band fixed to the bottom edge. Its buttons are anchored to the right so they
            // move with the right edge when the form is resized.
            var footerPanel = new Panel { Dock = DockStyle.Bottom, Height = 65, BackColor = Color.FromArgb(241, 245, 249) };
            var btnBatal = new Button
            {
                Text = "Batal",
                Size = new Size(110, 38),
                Location = new Point(footerPanel.ClientSize.Width - 380, 14),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                BackColor = Color.FromArgb(226, 232, 240),
                ForeColor = Color.FromArgb(51, 65, 85),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnBatal.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            // Cancel sets the result explicitly before closing. Nothing is copied into the public
            // properties on this path.
            btnBatal.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };

            var btnGenerate = new Button
            {
                Text = "🚀 Jalankan Generate Naskah Proposal",
                Size = new Size(240, 38),
                Location = new Point(footerPanel.ClientSize.Width - 260, 14),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                BackColor = Color.FromArgb(2, 132, 199),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnGenerate.FlatAppearance.BorderSize = 0;
            // All validation, property copying and macro calls happen in this handler. The form is
            // closed from there only when those steps succeed.
            btnGenerate.Click += BtnGenerate_Click;

            footerPanel.Controls.Add(btnBatal);
            footerPanel.Controls.Add(btnGenerate);

            // AutoScroll lets the five group boxes stay reachable when the client area is shorter
            // than their stacked height. The last box starts at y 710 and is 65 tall, so it
            // reaches past the 735-pixel client height.
            var scrollContainerPanel = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                Padding = new Padding(22)
            };

            // 1. Struktur Format Proposal
            var grpStruktur = new GroupBox
            {
                Text = "1. Struktur Format Proposal Target",
                Location = new Point(20, 15),
                Size = new Size(760, 165),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            // DropDownList stops free typing, so SelectedIndex is always one of the four listed
            // entries once it has been set. UpdateTipeProposalUI and the +1 mapping in
            // BtnGenerate_Click depend on this.
            cbTipeProposal = new ComboBox
            {
                Location = new Point(20, 28),
                Size = new Size(715, 28),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Regular)
            };
            cbTipeProposal.Items.Add("Umum (Standar Program Studi / Tugas Mata Kuliah)");
            cbTipeProposal.Items.Add("Skripsi / PKL (Penelitian Mandiri / Program Kerja Praktek)");
            cbTipeProposal.Items.Add("Gemastik / Kompetisi (Naskah Ilmiah PKM Nasional / Buku Besar)");
            cbTipeProposal.Items.Add("Internasional / Konferensi (Paper IEEE / Scopus / SINTA 1)");
            // Setting the index here does not call the handler, because the handler is attached
            // further down. Without that order, the handler would run before lblPanduanTipe and
            // lblStatusDokumen exist.
            cbTipeProposal.SelectedIndex = 0;

            // Its text comes only from UpdateTipeProposalUI and depends on the selected type.
            lblPanduanTipe = new Label
            {
                Location = new Point(20, 62),
                Size = new Size(715, 36),
                Font = new Font("Segoe UI", 8.75f, FontStyle.Italic),
                ForeColor = Color.FromArgb(3, 105, 161)
            };

            // Multi-line outline text from UpdateTipeProposalUI. It has a fixed height of 52 and
            // uses an embedded newline to split the heading from the outline.
            lblStatusDokumen = new Label
            {
                Location = new Point(20, 100),
                Size = new Size(715, 52),
                Font = new Font("Segoe UI", 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(15, 23, 42),
                BackColor = Color.FromArgb(240, 249, 255),
                BorderStyle = BorderStyle.FixedSingle,
                Padding = new Padding(6, 4, 6, 4)
            };

            // Attached after both labels are created, so any later change of selection can safely
            // rewrite them.
            cbTipeProposal.SelectedIndexChanged += CbTipeProposal_SelectedIndexChanged;

            grpStruktur.Controls.Add(cbTipeProposal);
            grpStruktur.Controls.Add(lblPanduanTipe);
            grpStruktur.Controls.Add(lblStatusDokumen);

            // 2. Identitas Target
            var grpIdentitas = new GroupBox
            {
                Text = "2. Data Identitas Dokumen & Peneliti",
                Location = new Point(20, 190),
                Size = new Size(760, 240),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            var lblJudul = new Label { Text = "Judul Lengkap Rancangan Naskah Proposal *", Location = new Point(20, 28), AutoSize = true, Font = new Font("Segoe UI", 9f, FontStyle.Regular) };
            // A multi-line box with a prefilled title. This is the only field whose blank value
            // stops generation; the other identity fields fall back to defaults instead.
            txtJudulProposal = new TextBox { Location = new Point(20, 48), Size = new Size(715, 42), Multiline = true, Font = new Font("Segoe UI", 9.25f, FontStyle.Regular), Text = "Sistem Rekomendasi Penemuan Dokumen Skripsi Mahasiswa " };

            var lblNama = new Label { Text = "Nama Mahasiswa Pengusul", Location = new Point(20, 98), AutoSize = true, Font = new Font("Segoe UI", 9f, FontStyle.Regular) };
            txtNamaPengusul = new TextBox { Location = new Point(20, 118), Size = new Size(345, 25), Font = new Font("Segoe UI", 9.25f), Text = "Dimas Pratama" };

            var lblNim = new Label { Text = "NPM / NIP Dosen Pembimbing", Location = new Point(390, 98), AutoSize = true, Font = new Font("Segoe UI", 9f, FontStyle.Regular) };
            txtNim = new TextBox { Location = new Point(390, 118), Size = new Size(345, 25), Font = new Font("Segoe UI", 9.25f), Text = "1234567890" };

            var lblProdi = new Label { Text = "Program Studi / Departemen", Location = new Point(20, 150), AutoSize = true, Font = new Font("Segoe UI", 9f, FontStyle.Regular) };
            txtProdi = new TextBox { Location = new Point(20, 170), Size = new Size(345, 25), Font = new Font("Segoe UI", 9.25f), Text = "Informatika / Sistem Informasi" };

            var lblInstansi = new Label { Text = "Instansi Perguruan Tinggi", Location = new Point(390, 150), AutoSize = true, Font = new Font("Segoe UI", 9f, FontStyle.Regular) };
            txtInstansi = new TextBox { Location = new Point(390, 170), Size = new Size(345, 25), Font = new Font("Segoe UI", 9.25f), Text = "Institut Teknologi Nusa Harapan" };

            var lblTahun = new Label { Text = "Domisili Kota & Tahun Anggaran", Location = new Point(20, 202), AutoSize = true, Font = new Font("Segoe UI", 9f, FontStyle.Regular) };
            // The default text ends with the current year from DateTime.Now. BtnGenerate_Click
            // rebuilds the same form of value when this box is left blank.
            txtKotaTahun = new TextBox { Location = new Point(190, 200), Size = new Size(175, 25), Font = new Font("Segoe UI", 9.25f), Text = "Bandar Lampung, " + DateTime.Now.Year };

            grpIdentitas.Controls.Add(lblJudul);
            grpIdentitas.Controls.Add(txtJudulProposal);
            grpIdentitas.Controls.Add(lblNama);
            grpIdentitas.Controls.Add(txtNamaPengusul);
            grpIdentitas.Controls.Add(lblNim);
            grpIdentitas.Controls.Add(txtNim);
            grpIdentitas.Controls.Add(lblProdi);
            grpIdentitas.Controls.Add(txtProdi);
            grpIdentitas.Controls.Add(lblInstansi);
            grpIdentitas.Controls.Add(txtInstansi);
            grpIdentitas.Controls.Add(lblTahun);
            grpIdentitas.Controls.Add(txtKotaTahun);

            // 3. Outline Bab Dinamis
            var grpOutline = new GroupBox
            {
                Text = "3. Konfigurasi Sub-Bab / Struktur Outline Naskah",
                Location = new Point(20, 440),
                Size = new Size(760, 115),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            var lblOutlineInfo = new Label
            {
                Text = "Pilih kerangka bab utama. Daftar sub-bagian akan diperluas secara cerdas dan dinamis di dalam dokumen yang terbuka.",
                Location = new Point(20, 26),
                AutoSize = true,
                Font = new Font("Segoe UI", 9f, FontStyle.Regular)
            };

            // The list order matters: BtnGenerate_Click maps indices 1 to 3 to font names, and
            // index 0 falls through to its Times New Roman default.
            cbFontFamily = new ComboBox
            {
                Location = new Point(20, 48),
                Size = new Size(225, 26),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 9.25f, FontStyle.Regular)
            };
            cbFontFamily.Items.Add("Times New Roman (Standar Akademik)");
            cbFontFamily.Items.Add("Arial (Sans-Serif Bisnis)");
            cbFontFamily.Items.Add("Calibri (Word Standar)");
            cbFontFamily.Items.Add("Cambria (Math Serif)");
            cbFontFamily.SelectedIndex = 0;

            var lblSpasi = new Label { Text = "Jarak Spasi Isi Draft", Location = new Point(265, 26), AutoSize = true, Font = new Font("Segoe UI", 9f, FontStyle.Regular) };
            // Indices 1 to 4 map to the spacing tokens "1.0", "2.0", "1.15" and "1.5pt" in
            // BtnGenerate_Click. Index 0 keeps the default "1.5".
            cbSpacing = new ComboBox
            {
                Location = new Point(265, 48),
                Size = new Size(235, 26),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 9.25f, FontStyle.Regular)
            };
            cbSpacing.Items.Add("1,5 Spasi (Standar Pedoman)");
            cbSpacing.Items.Add("Satu Spasi Tunggal (Rapat)");
            cbSpacing.Items.Add("Dua Spasi Pedoman Penulisan");
            cbSpacing.Items.Add("Multi-Spasi Adaptif 1.15");
            cbSpacing.Items.Add("Spasi Presisi 1.50 pt");
            cbSpacing.SelectedIndex = 0;

            var lblMargin = new Label { Text = "Ukuran Batas Pinggir Kertas", Location = new Point(520, 26), AutoSize = true, Font = new Font("Segoe UI", 9f, FontStyle.Regular) };
            // Only two choices exist. Index 1 becomes the token "2.5", and anything else keeps
            // "4-3-3-3".
            cbMargin = new ComboBox
            {
                Location = new Point(520, 48),
                Size = new Size(220, 26),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 9.25f, FontStyle.Regular)
            };
            cbMargin.Items.Add("Margin Akademik (4-3-3-3)");
            cbMargin.Items.Add("Margin Ketat Semua Sisi (2.5 cm)");
            cbMargin.SelectedIndex = 0;

            var lblBabNotice = new Label
            {
                Text = "Kerangka Bab diatur berdasarkan Deskripsi Panduan Target.",
                Location = new Point(20, 82),
                Size = new Size(720, 22),
                Font = new Font("Segoe UI", 8.25f, FontStyle.Italic),
                ForeColor = Color.FromArgb(3, 105, 161)
            };

            grpOutline.Controls.Add(lblOutlineInfo);
            grpOutline.Controls.Add(cbFontFamily);
            grpOutline.Controls.Add(lblSpasi);
            grpOutline.Controls.Add(cbSpacing);
            grpOutline.Controls.Add(lblMargin);
            grpOutline.Controls.Add(cbMargin);
            grpOutline.Controls.Add(lblBabNotice);

            // 4. Elemen & Komponen Tambahan
            var grpKomponen = new GroupBox
            {
                Text = "4. Komponen Pendukung & Bagian Pustaka Tambahan",
                Location = new Point(20, 565),
                Size = new Size(760, 135),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            // All six component checkboxes start checked except the sponsor one. Each one maps
            // straight to an Include property when generate is clicked.
            chkCover = new CheckBox { Text = "☑ Halaman Cover Depan & Formal", Location = new Point(25, 28), Size = new Size(230, 24), Checked = true, Font = new Font("Segoe UI", 9f) };
            chkPengesahan = new CheckBox { Text = "☑ Lembar Pengesahan Pembimbing", Location = new Point(265, 28), Size = new Size(230, 24), Checked = true, Font = new Font("Segoe UI", 9f) };
            chkDaftarIsi = new CheckBox { Text = "☑ Daftar Isi Dokumen Jurnal (ToC)", Location = new Point(510, 28), Size = new Size(230, 24), Checked = true, Font = new Font("Segoe UI", 9f) };

            chkJadwal = new CheckBox { Text = "☑ Tabel / Jadwal Waktu Penelitian", Location = new Point(25, 62), Size = new Size(230, 24), Checked = true, Font = new Font("Segoe UI", 9f) };
            chkRAB = new CheckBox { Text = "☑ Tabel RAB Biaya / Anggaran Per Unit", Location = new Point(265, 62), Size = new Size(240, 24), Checked = true, Font = new Font("Segoe UI", 9f) };
            // UpdateTipeProposalUI overrides this initial state. Types 0 and 1 force it unchecked
            // and disabled, and types 2 and 3 force it checked and enabled, so any manual choice
            // is reset whenever the type changes.
            chkSponsor = new CheckBox { Text = "☑ Lampiran Surat Pernyataan Sponsor", Location = new Point(510, 62), Size = new Size(230, 24), Checked = false, Font = new Font("Segoe UI", 9f) };

            // Becomes IncludePanduanTarget. It is the last boolean in the command string and the
            // last argument of the fallback macro call.
            chkPanduanTarget = new CheckBox { Text = "☑ Terapkan Deskripsi Tipe sebagai Panduan 10% Cerdas di Dokumen Aktif", Location = new Point(25, 96), Size = new Size(470, 24), Checked = true, Font = new Font("Segoe UI", 9f) };

            grpKomponen.Controls.Add(chkCover);
            grpKomponen.Controls.Add(chkPengesahan);
            grpKomponen.Controls.Add(chkDaftarIsi);
            grpKomponen.Controls.Add(chkJadwal);
            grpKomponen.Controls.Add(chkRAB);
            grpKomponen.Controls.Add(chkSponsor);
            grpKomponen.Controls.Add(chkPanduanTarget);

            // 5. Sumber Dokumen Tujuan Generate
            var grpSumberDokumen = new GroupBox
            {
                Text = "5. Penempatan Target Lembar Kerja Penyuntingan",
                Location = new Point(20, 710),
                Size = new Size(760, 65),
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            // Starts checked, so by default the result targets a new document. IsNewDocument reads
            // only this button.
            radBaruKosong = new RadioButton { Text = "✍️ Buat Buku Kerja (Dokumen) Baru Microsoft Word Kosong", Location = new Point(25, 26), Size = new Size(330, 24), Checked = true, Font = new Font("Segoe UI", 9f) };
            radDokumenAktif = new RadioButton { Text = "✨ Sisipkan Draft Teks Langsung di Posisi Kursor Dokumen Terbuka", Location = new Point(380, 26), Size = new Size(340, 24), Checked = false, Font = new Font("Segoe UI", 9f) };

            grpSumberDokumen.Controls.Add(radBaruKosong);
            grpSumberDokumen.Controls.Add(radDokumenAktif);

            // The group boxes use absolute locations, so the order they are added in does not
            // change where they appear.
            scrollContainerPanel.Controls.Add(grpStruktur);
            scrollContainerPanel.Controls.Add(grpOutline);
            scrollContainerPanel.Controls.Add(grpIdentitas);
            scrollContainerPanel.Controls.Add(grpKomponen);
            scrollContainerPanel.Controls.Add(grpSumberDokumen);

            // The Fill panel is added first so that it is docked last. The Top header and Bottom
            // footer claim their edges first, and the scroll panel takes only the space left
            // between them.
            Controls.Add(scrollContainerPanel);
            Controls.Add(footerPanel);
            Controls.Add(headerPanel);

            // The combo box index was set before the handler was attached, so this direct call is
            // what fills the guidance labels and sets the sponsor state for the initial type.
            UpdateTipeProposalUI();
        }

        /// <summary>
        /// Applies the presets for the selected proposal type: two guidance texts, the sponsor
        /// checkbox state and availability, and the budget checkbox caption. The budget checkbox's
        /// checked state is never changed here. An index outside 0 to 3, such as -1, matches no
        /// branch and leaves everything as it was.
        /// </summary>
        private void UpdateTipeProposalUI()
        {
            int sel = cbTipeProposal.SelectedIndex;
            if (sel == 0)
            {
                lblPanduanTipe.Text = "Deskripsi: Standar umum akademik perguruan tinggi, presentasi singkat, tugas kuliah per semester, atau ringkasan proposal awal.";
                lblStatusDokumen.Text = "Panduan Struktur Outline & Alur Profesional Cerdas:\n▶ Cover & Identitas ▶ Lembar Pengesahan ▶ Hasil Observasi ▶ Latar Belakang ▶ Tujuan";
                // Unchecking before disabling ensures a disabled sponsor box never carries true
                // into IncludeSponsor for type 0.
                chkSponsor.Checked = false;
                chkSponsor.Enabled = false;
                // Only the caption changes; IncludeRAB still reads the same checkbox, whatever its
                // label says.
                chkRAB.Text = "☑ Tabel Ringkasan Kebutuhan Umum";
            }
            else if (sel == 1)
            {
                lblPanduanTipe.Text = "Deskripsi: Naskah Proposal Skripsi, Tugas Akhir, Perancangan Aplikasi Perangkat Lunak, atau Program Kerja Praktik (PKL/Magang).";
                lblStatusDokumen.Text = "Panduan Struktur Outline & Alur Skripsi Nasional Mandiri:\n▶ Cover ▶ Pengesahan ▶ BAB I Pendahuluan (Identifikasi/Rumusan/Batasan) ▶ BAB II Tinjauan Pustaka & Teori ▶ BAB III Metodologi ▶ Hasil Pengembangan Sistem";
                chkSponsor.Checked = false;
                chkSponsor.Enabled = false;
                chkRAB.Text = "☑ Tabel RAB Biaya / Anggaran Per Unit";
            }
            else if (sel == 2)
            {
                lblPanduanTipe.Text = "Deskripsi: Lomba Gerakan Mahasiswa Nasional Inovasi Teknologi (Gemastik Tabulasi Laut / INVOTIF) atau Program Kreativitas Mahasiswa PKM Nasional DIKTI.";
                lblStatusDokumen.Text = "Panduan Struktur Outline & Alur Juri Gemastik Designlab/INVOTIF:\n▶ Judul Inovasi ▶ Ringkasan/Abstrak ▶ Analisis Permasalahan & Solusi ▶ Desain & Arsitektur Teknis ▶ Bukti Kemajuan & Rencana Bisnis";
                // For types 2 and 3 the sponsor attachment is switched on and made editable. The
                // user can uncheck it afterwards, until the type changes again.
                chkSponsor.Checked = true;
                chkSponsor.Enabled = true;
                chkRAB.Text = "☑ Tabel RAB Sesuai Juknis Bantuan Pendanaan PKM";
            }
            else if (sel == 3)
            {
                lblPanduanTipe.Text = "Deskripsi: Artikel Jurnal ilmiah Berpereputasi Tinggi (IEEE Access / Springer / Nature / SINTA 1), East-West University, atau Prosiding Konferensi.";
                lblStatusDokumen.Text = "Panduan Struktur Outline & Alur peer-review Jurnal Internasional Q1/Q2:\n▶ Abstract & Keywords ▶ I. Introduction & Research Gap ▶ II. Related Works & Literature Review ▶ III. Proposed Model & Methodology ▶ IV. Results & Statistical Evaluation Discussions ▶ V. Limitations & Future Works ▶ VI. IEEE Formatted References";
                chkSponsor.Checked = true;
                chkSponsor.Enabled = true;
                chkRAB.Text = "☑ Tabel RAB Biaya / Anggaran Per Unit";
            }
        }

        /// <summary>
        /// Re-applies the type presets each time the selection changes.
        /// </summary>
        private void CbTipeProposal_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateTipeProposalUI();
        }

        /// <summary>
        /// Runs in three stages: it stops on an empty title, copies inputs into the public
        /// properties, then encodes them and calls a Word macro through fallbacks. The properties
        /// are set before the macro attempts, so they hold the entered values even when every
        /// attempt fails and the dialog stays open.
        /// </summary>
        private void BtnGenerate_Click(object sender, EventArgs e)
        {
            // A whitespace-only title counts as empty. Focus returns to the title box and the
            // dialog stays open with no properties changed.
            if (string.IsNullOrWhiteSpace(txtJudulProposal.Text))
            {
                MessageBox.Show("Pengisian Judul Rancangan Proposal wajib dilakukan sebelum melanjutkan proses parsing naskah Word.", "Validasi Nilai Kosong", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtJudulProposal.Focus();
                return;
            }

            // Converts the 0-based index to the 1-based type number used in the command string and
            // in the fallback macro arguments.
            TipeProposal = cbTipeProposal.SelectedIndex + 1;
            JudulProposal = txtJudulProposal.Text.Trim();
            // Blank or whitespace-only identity fields get fixed default text; non-blank input is
            // trimmed. After this step none of these five properties is null or empty.
            NamaPengusul = string.IsNullOrWhiteSpace(txtNamaPengusul.Text) ? "Bagus Dimas Pratama" : txtNamaPengusul.Text.Trim();
            NimNip = string.IsNullOrWhiteSpace(txtNim.Text) ? "1234567890" : txtNim.Text.Trim();
            ProgramStudi = string.IsNullOrWhiteSpace(txtProdi.Text) ? "Informatika / Teknik Komputer Berbasis Kecerdasan Buatan" : txtProdi.Text.Trim();
            Instansi = string.IsNullOrWhiteSpace(txtInstansi.Text) ? "Institut Teknologi Nusa Harapan" : txtInstansi.Text.Trim();
            KotaTahun = string.IsNullOrWhiteSpace(txtKotaTahun.Text) ? "Bandar Lampung, " + DateTime.Now.Year : txtKotaTahun.Text.Trim();
            IncludeCover = chkCover.Checked;
            IncludePengesahan = chkPengesahan.Checked;
            IncludeDaftarIsi = chkDaftarIsi.Checked;
            IncludeJadwal = chkJadwal.Checked;
            IncludeRAB = chkRAB.Checked;
            IncludeSponsor = chkSponsor.Checked;
            // The checkbox is always created in InitializeComponents, so the true fallback applies
            // only if that field were null.
            IncludePanduanTarget = chkPanduanTarget != null ? chkPanduanTarget.Checked : true;
            // Reads the first radio button only; false means the draft goes into the open
            // document.
            IsNewDocument = radBaruKosong.Checked;

            // A failure in the final fallback macro call lands in the catch below. It shows the
            // message and leaves the dialog open without setting DialogResult.
            try
            {
                // When there is no Word application reference, the whole macro block is skipped
                // and the dialog still closes with OK. The filled properties are then the only
                // output.
                Microsoft.Office.Interop.Word.Application app = TaskPaneAddin.WordApp;
                if (app != null)
                {
                    // Maps the font combo box index to a family name; any index other than 1 to 3
                    // keeps Times New Roman. Index 2, for example, gives "Calibri".
                    string pFont = "Times New Roman";
                    if (cbFontFamily != null)
                    {
                        if (cbFontFamily.SelectedIndex == 1) pFont = "Arial";
                        else if (cbFontFamily.SelectedIndex == 2) pFont = "Calibri";
                        else if (cbFontFamily.SelectedIndex == 3) pFont = "Cambria";
                    }

                    // Spacing tokens are passed as text, not numbers. Index 4 yields "1.5pt",
                    // which differs from the default "1.5" only by its unit suffix.
                    string pSpasi = "1.5";
                    if (cbSpacing != null)
                    {
                        if (cbSpacing.SelectedIndex == 1) pSpasi = "1.0";
                        else if (cbSpacing.SelectedIndex == 2) pSpasi = "2.0";
                        else if (cbSpacing.SelectedIndex == 3) pSpasi = "1.15";
                        else if (cbSpacing.SelectedIndex == 4) pSpasi = "1.5pt";
                    }

                    // Only two margin tokens exist, chosen by index 1 against everything else.
                    string pMargin = "4-3-3-3";
                    if (cbMargin != null && cbMargin.SelectedIndex == 1) pMargin = "2.5";

                    // Eighteen placeholders. {0} is the type number, {1} to {6} are the quoted,
                    // escaped identity fields, {7} to {14} are unquoted true/false flags, and {15}
                    // to {17} are the quoted font, spacing and margin tokens. Example start:
                    // AsistenSkripsi.Run 2 "My Title" ...
                    string baseCmd = "AsistenSkripsi.Run {0} \"{1}\" \"{2}\" \"{3}\" \"{4}\" \"{5}\" \"{6}\" {7} {8} {9} {10} {11} {12} {13} {14} \"{15}\" \"{16}\" \"{17}\"";
                    // EscapeParam keeps embedded double quotes from closing the quoted fields
                    // early. A title such as Data "X" becomes Data &quot;X&quot;, so the quotes in
                    // the template still mark field boundaries.
                    string command = string.Format(baseCmd,
                        TipeProposal,
                        EscapeParam(JudulProposal),
                        EscapeParam(NamaPengusul),
                        EscapeParam(NimNip),
                        EscapeParam(ProgramStudi),
                        EscapeParam(Instansi),
                        EscapeParam(KotaTahun),
                        IncludeCover ? "true" : "false",
                        IncludePengesahan ? "true" : "false",
                        IncludeDaftarIsi ? "true" : "false",
                        IncludeJadwal ? "true" : "false",
                        IncludeRAB ? "true" : "false",
                        IncludeSponsor ? "true" : "false",
                        IsNewDocument ? "true" : "false",
                        IncludePanduanTarget ? "true" : "false",
                        pFont,
                        pSpasi,
                        pMargin);

                    // Three entry points are tried in turn. A failure in the first two is
                    // swallowed silently, and only the third can raise an error to the outer
                    // handler.
                    try
                    {
                        // The whole command string, including its leading macro name, is passed as
                        // the single argument to the macro of the same name.
                        app.Run("AsistenSkripsi.Run", command);
                    }
                    catch
                    {
                        try
                        {
                            // Second attempt with a module-qualified name and the same single
                            // string argument.
                            app.Run("Module1.AsistenSkripsi.Run", command);
                        }
                        catch
                        {
                            // The last attempt passes fifteen separate values instead of the
                            // encoded string. These are the unescaped properties with the flags as
                            // booleans; the font, spacing and margin choices are not included.
                            app.Run("Module1.RunFromTaskPane", TipeProposal, JudulProposal, NamaPengusul, NimNip, ProgramStudi, Instansi, KotaTahun, IncludeCover, IncludePengesahan, IncludeDaftarIsi, IncludeJadwal, IncludeRAB, IncludeSponsor, IsNewDocument, IncludePanduanTarget);
                        }
                    }
                }

                // Reached only when the Word reference is null or one of the macro calls returned
                // without throwing.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Shows the exception text. DialogResult is not set, so the dialog stays open for
                // another try or for Cancel.
                MessageBox.Show("Kegagalan saat mengaktifkan Modul VBA di latar belakang:\n" + ex.Message, "Kesalahan Fatal Eksekusi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Makes a value safe to place between double quotes in the command string. Ampersands are
        /// encoded before quotes; otherwise the &amp; added by &amp;quot; would itself be encoded
        /// again into &amp;amp;quot;.
        /// </summary>
        private static string EscapeParam(string str)
        {
            // Null or empty input becomes the single placeholder "-" so the quoted field is never
            // empty. Whitespace-only input is not caught here and passes through unchanged.
            if (string.IsNullOrEmpty(str)) return "-";
            // Carriage returns and line feeds each become a space, so a two-line title "A\r\nB"
            // turns into "A  B" with two spaces, and the command stays on one line.
            return str.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("\r", " ").Replace("\n", " ");
        }
    }
}
