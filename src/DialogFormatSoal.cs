/*
 * Runs a modal WinForms dialog where the user picks a formative question type and its parameters,
 * sees a text preview, and gets the choices back as one pipe-delimited string. The constructor
 * builds every control first, then checks the radio for the requested type, then syncs the panels
 * and the preview. Each radio, combo and number control is wired to a handler that redraws the
 * preview. The type radios also swap which parameter panel is visible. Save, or Enter, packs the
 * current value of every control into ResultString, whatever the type, and closes with OK. Cancel
 * closes with ResultString left null.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Dialog "Atur Format Soal" - Fitur-kaya untuk membuat blok soal Latihan formatif.
    /// Mendukung PG, Esai, Menjodohkan, Benar/Salah, dan Source Code.
    /// </summary>
    public class DialogFormatSoal : Form
    {
        /// <summary>
        /// The five type radios share the typeGroup container, so WinForms keeps them mutually
        /// exclusive. The checked one decides the visible panel, the preview branch and the type
        /// name saved in ResultString.
        /// </summary>
        private RadioButton radioPilihanGanda;
        private RadioButton radioEsai, radioMenjodohkan, radioBenarSalah, radioSourceCode;

        /// <summary>
        /// Each question type owns one parameter panel. All five panels sit at the same spot in
        /// parameterGroup and are stacked on each other, so UpdatePanelVisibility must show exactly
        /// one of them.
        /// </summary>
        private Panel panelPilihanGanda; private ComboBox comboTingkatPilihan, comboJumlahOpsi, comboBentukOpsi;
        private Panel panelEsai; private ComboBox comboKesulitanEsai, comboPanjangEsai;
        private Panel panelMenjodohkan; private ComboBox comboKesulitanMenjodohkan, comboJumlahPasangan;
        private Panel panelBenarSalah;
        private Panel panelSourceCode; private ComboBox comboKompleksitas;

        /// <summary>
        /// Start number ranges over 1–999 and question count over 1–100. The casts to int in
        /// UpdatePreview and OnSaveClick stay in range because of these limits.
        /// </summary>
        private NumericUpDown numNomorAwal, numJumlahSoal;
        private CheckBox checkKunciJawaban;
        private Label labelPratinjau;

        /// <summary>
        /// Stays null until OnSaveClick runs. A caller should read it only after the dialog returns
        /// DialogResult.OK. It holds 12 fields joined by '|', in the order built in OnSaveClick.
        /// </summary>
        public string ResultString { get; private set; }

        /// <summary>
        /// Any initialType that matches none of the four compared names, including null, falls
        /// through to multiple choice. The comparisons ignore case, so "esai" selects the essay
        /// radio.
        /// </summary>
        public DialogFormatSoal(string initialType = "PG")
        {
            // Must run first, because every field used below is null until BuildLayout creates it.
            BuildLayout();
            if (string.Equals(initialType, "Source Code", StringComparison.OrdinalIgnoreCase))
            {
                // Checking the radio already fires OnSourceCodeChanged, which moves a start number
                // of 1 to 16. The explicit assignment makes the same result hold here.
                radioSourceCode.Checked = true; numNomorAwal.Value = 16;
            }
            else if (string.Equals(initialType, "Esai", StringComparison.OrdinalIgnoreCase))
            {
                radioEsai.Checked = true;
            }
            else if (string.Equals(initialType, "Menjodohkan", StringComparison.OrdinalIgnoreCase))
            {
                radioMenjodohkan.Checked = true;
            }
            else if (string.Equals(initialType, "Benar/Salah", StringComparison.OrdinalIgnoreCase))
            {
                radioBenarSalah.Checked = true;
            }
            else
            {
                radioPilihanGanda.Checked = true;
            }
            // Called explicitly because the default multiple-choice path may fire no
            // CheckedChanged: that radio is already checked in BuildLayout, before its handler is
            // attached.
            UpdatePanelVisibility(); UpdatePreview();
        }

        /// <summary>
        /// Creates all controls with fixed pixel positions. Most initial SelectedIndex and Value
        /// settings are made before their change handlers are attached, so building the layout
        /// raises none of those events.
        /// </summary>
        private void BuildLayout()
        {
            Text = "Atur Format Soal";
            // The fixed-dialog border stops the user from resizing, so MinimumSize has no visible
            // effect while the border stays fixed.
            ClientSize = new Size(620, 730);
            MinimumSize = new Size(600, 680);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false; MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font("Segoe UI", 9.25f, FontStyle.Regular);
            BackColor = Color.FromArgb(248, 250, 252);

            var headerPanel = new Panel { Dock = DockStyle.Top, Height = 64, BackColor = Color.FromArgb(24, 43, 73) };
            var titleLabel = new Label
            {
                Text = "Konfigurasi Blok Latihan Formatif",
                UseMnemonic = false,
                Font = new Font("Segoe UI", 10.5f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(18, 11),
                AutoSize = true
            };
            var subtitleLabel = new Label
            {
                Text = "Desain visual kerangka soal Word (ekstraksi bot Telegram dinonaktifkan).",
                UseMnemonic = false, Font = new Font("Segoe UI", 8.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(210, 225, 245),
                Location = new Point(18, 35),
                AutoSize = true
            };
            headerPanel.Controls.Add(titleLabel); headerPanel.Controls.Add(subtitleLabel);

            // The footer buttons use absolute Locations inside a 60-pixel-high panel. The panel's
            // Padding does not move them.
            var footerPanel = new Panel { Dock = DockStyle.Bottom, Height = 60, BackColor = Color.White, Padding = new Padding(16, 12, 16, 12) };
            // DialogResult.Cancel makes this button close the dialog without running OnSaveClick,
            // so ResultString stays null.
            var cancelButton = new Button { Text = "Batal", DialogResult = DialogResult.Cancel, Width = 95, Height = 36, Location = new Point(350, 12), Font = new Font("Segoe UI", 9f), BackColor = Color.White, ForeColor = Color.FromArgb(70, 70, 70), FlatStyle = FlatStyle.Flat };
            cancelButton.FlatAppearance.BorderColor = Color.FromArgb(210, 215, 220);
            // No DialogResult is set here: OnSaveClick sets DialogResult.OK itself after it has
            // built ResultString.
            var saveButton = new Button { Text = "✨ Simpan & Susun Soal", Width = 180, Height = 36, Location = new Point(455, 12), Font = new Font("Segoe UI", 9.25f, FontStyle.Bold), BackColor = Color.FromArgb(14, 116, 144), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Cursor = Cursors.Hand };
            saveButton.FlatAppearance.BorderSize = 0;
            saveButton.Click += OnSaveClick;
            footerPanel.Controls.Add(cancelButton); footerPanel.Controls.Add(saveButton);

            // AutoScroll lets the four stacked group boxes scroll if the client area is smaller
            // than their total height.
            var contentPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(16) };

            // Tipe soal
            var typeGroup = new GroupBox { Text = "1. Tipe Soal Latihan", Location = new Point(16, 10), Size = new Size(570, 88), Font = new Font("Segoe UI", 9f, FontStyle.Bold), ForeColor = Color.FromArgb(15, 23, 42) };
            // Checked is set in the initializer, before the CheckedChanged handler is attached two
            // lines below. That is why the constructor's default branch needs its own explicit
            // UpdatePanelVisibility and UpdatePreview call.
            radioPilihanGanda = new RadioButton { Text = "Pilihan Ganda", Location = new Point(16, 24), AutoSize = true, Checked = true, Font = new Font("Segoe UI", 8.75f, FontStyle.Regular), ForeColor = Color.FromArgb(30, 41, 59) };
            radioEsai = new RadioButton { Text = "Esai / Uraian", Location = new Point(180, 24), AutoSize = true, Font = new Font("Segoe UI", 8.75f, FontStyle.Regular), ForeColor = Color.FromArgb(30, 41, 59) };
            radioMenjodohkan = new RadioButton { Text = "Menjodohkan", Location = new Point(370, 24), AutoSize = true, Font = new Font("Segoe UI", 8.75f, FontStyle.Regular), ForeColor = Color.FromArgb(30, 41, 59) };
            radioBenarSalah = new RadioButton { Text = "Benar / Salah", Location = new Point(16, 54), AutoSize = true, Font = new Font("Segoe UI", 8.75f, FontStyle.Regular), ForeColor = Color.FromArgb(30, 41, 59) };
            radioSourceCode = new RadioButton { Text = "Source Code (Skenario)", Location = new Point(230, 54), AutoSize = true, Font = new Font("Segoe UI", 8.75f, FontStyle.Bold), ForeColor = Color.FromArgb(14, 116, 144) };
            // CheckedChanged fires both on the radio being checked and on the one being unchecked.
            // A type switch therefore runs two handlers. Each one reapplies visibility and the
            // preview from the current state, so the order does not matter.
            radioPilihanGanda.CheckedChanged += OnPilihanGandaChanged; radioEsai.CheckedChanged += OnEsaiChanged; radioMenjodohkan.CheckedChanged += OnMenjodohkanChanged; radioBenarSalah.CheckedChanged += OnBenarSalahChanged; radioSourceCode.CheckedChanged += OnSourceCodeChanged;
            typeGroup.Controls.Add(radioPilihanGanda); typeGroup.Controls.Add(radioEsai); typeGroup.Controls.Add(radioMenjodohkan); typeGroup.Controls.Add(radioBenarSalah); typeGroup.Controls.Add(radioSourceCode);

            // Parameter soal
            var parameterGroup = new GroupBox { Text = "2. Parameter Spesifik Soal", Location = new Point(16, 106), Size = new Size(570, 155), Font = new Font("Segoe UI", 9f, FontStyle.Bold), ForeColor = Color.FromArgb(15, 23, 42) };
            panelPilihanGanda = new Panel { Location = new Point(10, 20), Size = new Size(550, 128) };
            // PG
            var tingkatLabel = new Label { Text = "Butir Pilihan:", Location = new Point(8, 12), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            // Its SelectedIndex, 0–7, is passed as the level to GetSampleOptions and saved
            // unchanged as the second field of ResultString.
            comboTingkatPilihan = new ComboBox { Location = new Point(160, 8), Width = 375, DropDownStyle = ComboBoxStyle.DropDownList, Font = new Font("Segoe UI", 9f) };
            comboTingkatPilihan.Items.AddRange(new object[] { "Sangat Mudah (Benar/Salah)", "Mudah (Pilihan Ganda A-E)", "Sedang (PG Analitis A-E)", "Sulit (PG Studi Kasus A-E)", "Sangat Sulit (PG Evaluasi A-E)", "Analisis Kritis (PG Kompleks)", "Evaluasi & Sintesis (PG Mendalam)", "Kreativitas & Perkuliahan (PG Lanjut)" });
            comboTingkatPilihan.SelectedIndex = 0; comboTingkatPilihan.SelectedIndexChanged += OnTingkatPilihanChanged;
            var jumlahOpsiLabel = new Label { Text = "Jumlah Opsi:", Location = new Point(8, 44), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            comboJumlahOpsi = new ComboBox { Location = new Point(160, 40), Width = 375, DropDownStyle = ComboBoxStyle.DropDownList, Font = new Font("Segoe UI", 9f) };
            // The index order is 2, 5, 3 options, not rising. UpdatePreview and OnSaveClick both
            // map index 1 to 5 and index 2 to 3, and every other index to 2.
            comboJumlahOpsi.Items.AddRange(new object[] { "2 Opsi (Benar / Salah)", "5 Opsi (Huruf A-E)", "3 Opsi (Huruf A-C)" });
            comboJumlahOpsi.SelectedIndex = 0; comboJumlahOpsi.SelectedIndexChanged += OnJumlahOpsiChanged;
            var bentukOpsiLabel = new Label { Text = "Bentuk Opsi:", Location = new Point(8, 76), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            comboBentukOpsi = new ComboBox { Location = new Point(160, 72), Width = 375, DropDownStyle = ComboBoxStyle.DropDownList, Font = new Font("Segoe UI", 9f) };
            // UpdatePreview and OnSaveClick both branch on this index, 1 or 2, not on the item
            // text. Reordering these items changes both the preview layout and the saved text.
            comboBentukOpsi.Items.AddRange(new object[] { "Kalimat Satu Baris", "Kalimat Pendahuluan & Opsi", "Angka / Pernyataan Singkat" });
            comboBentukOpsi.SelectedIndex = 0; comboBentukOpsi.SelectedIndexChanged += OnBentukOpsiChanged;
            panelPilihanGanda.Controls.Add(tingkatLabel); panelPilihanGanda.Controls.Add(comboTingkatPilihan); panelPilihanGanda.Controls.Add(jumlahOpsiLabel); panelPilihanGanda.Controls.Add(comboJumlahOpsi); panelPilihanGanda.Controls.Add(bentukOpsiLabel); panelPilihanGanda.Controls.Add(comboBentukOpsi);

            // Esai
            panelEsai = new Panel { Location = new Point(10, 20), Size = new Size(550, 128), Visible = false };
            var kesulitanEsaiLabel = new Label { Text = "Tingkat Kesulitan:", Location = new Point(8, 15), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            comboKesulitanEsai = new ComboBox { Location = new Point(160, 11), Width = 375, DropDownStyle = ComboBoxStyle.DropDownList, Font = new Font("Segoe UI", 9f) };
            comboKesulitanEsai.Items.AddRange(new object[] { "Mudah", "Sedang", "Sulit" });
            comboKesulitanEsai.SelectedIndex = 0; comboKesulitanEsai.SelectedIndexChanged += OnKesulitanEsaiChanged;
            var panjangEsaiLabel = new Label { Text = "Spesifikasi (Kata):", Location = new Point(8, 52), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            comboPanjangEsai = new ComboBox { Location = new Point(160, 48), Width = 375, DropDownStyle = ComboBoxStyle.DropDownList, Font = new Font("Segoe UI", 9f) };
            comboPanjangEsai.Items.AddRange(new object[] { "40-50 Kata", "51-60 Kata", "61-70 Kata" });
            comboPanjangEsai.SelectedIndex = 0; comboPanjangEsai.SelectedIndexChanged += OnPanjangEsaiChanged;
            panelEsai.Controls.Add(kesulitanEsaiLabel); panelEsai.Controls.Add(comboKesulitanEsai); panelEsai.Controls.Add(panjangEsaiLabel); panelEsai.Controls.Add(comboPanjangEsai);

            // Menjodohkan
            panelMenjodohkan = new Panel { Location = new Point(10, 20), Size = new Size(550, 128), Visible = false };
            var kesulitanMenjodohkanLabel = new Label { Text = "Level Kesulitan:", Location = new Point(8, 15), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            comboKesulitanMenjodohkan = new ComboBox { Location = new Point(160, 11), Width = 375, DropDownStyle = ComboBoxStyle.DropDownList, Font = new Font("Segoe UI", 9f) };
            // OnSaveClick saves this index as 4 when Sedang (index 1) is chosen and as 5
            // otherwise.
            comboKesulitanMenjodohkan.Items.AddRange(new object[] { "Mudah", "Sedang" });
            comboKesulitanMenjodohkan.SelectedIndex = 0; comboKesulitanMenjodohkan.SelectedIndexChanged += OnKesulitanMenjodohkanChanged;
            var jumlahPasanganLabel = new Label { Text = "Jumlah Pasangan:", Location = new Point(8, 52), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            comboJumlahPasangan = new ComboBox { Location = new Point(160, 48), Width = 375, DropDownStyle = ComboBoxStyle.DropDownList, Font = new Font("Segoe UI", 9f) };
            comboJumlahPasangan.Items.AddRange(new object[] { "4 Pasang (4 Aksi x 5 Tokoh)", "5 Pasang (5 Aksi x 5 Tokoh)" });
            comboJumlahPasangan.SelectedIndex = 0; comboJumlahPasangan.SelectedIndexChanged += OnJumlahPasanganChanged;
            panelMenjodohkan.Controls.Add(kesulitanMenjodohkanLabel); panelMenjodohkan.Controls.Add(comboKesulitanMenjodohkan); panelMenjodohkan.Controls.Add(jumlahPasanganLabel); panelMenjodohkan.Controls.Add(comboJumlahPasangan);

            // Benar Salah
            panelBenarSalah = new Panel { Location = new Point(10, 20), Size = new Size(550, 128), Visible = false };
            // This panel holds only a descriptive label. No Benar/Salah setting exists, and
            // ResultString has no field specific to it.
            var benarSalahLabel = new Label { Text = "Spesifikasi: tracing analisis sintaksis–theme–transition dan biner Benar/Salah.", Location = new Point(8, 20), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            panelBenarSalah.Controls.Add(benarSalahLabel);

            // Source Code
            panelSourceCode = new Panel { Location = new Point(10, 20), Size = new Size(550, 128), Visible = false };
            var kompleksitasLabel = new Label { Text = "Kompleksitas Skenario:", Location = new Point(8, 15), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            comboKompleksitas = new ComboBox { Location = new Point(160, 11), Width = 375, DropDownStyle = ComboBoxStyle.DropDownList, Font = new Font("Segoe UI", 9f) };
            comboKompleksitas.Items.AddRange(new object[] { "Sedang", "Sulit", "Sangat Sulit" });
            comboKompleksitas.SelectedIndex = 0; comboKompleksitas.SelectedIndexChanged += OnKompleksitasChanged;
            var outputLabel = new Label { Text = "Output: Blok Skenario + Contoh Kode + Opsi PG + Analisis Dampak", Location = new Point(8, 55), AutoSize = true, Font = new Font("Segoe UI", 8.25f, FontStyle.Regular), ForeColor = Color.FromArgb(14, 116, 144) };
            panelSourceCode.Controls.Add(kompleksitasLabel); panelSourceCode.Controls.Add(comboKompleksitas); panelSourceCode.Controls.Add(outputLabel);

            // All five panels go into the same group at the same location. Only the Visible flag,
            // set in UpdatePanelVisibility, decides which one the user sees.
            parameterGroup.Controls.Add(panelPilihanGanda); parameterGroup.Controls.Add(panelEsai); parameterGroup.Controls.Add(panelMenjodohkan); parameterGroup.Controls.Add(panelBenarSalah); parameterGroup.Controls.Add(panelSourceCode);

            // Konfigurasi
            var configGroup = new GroupBox { Text = "3. Konfigurasi Umum", Location = new Point(16, 268), Size = new Size(570, 85), Font = new Font("Segoe UI", 9f, FontStyle.Bold), ForeColor = Color.FromArgb(15, 23, 42) };
            var nomorAwalLabel = new Label { Text = "Nomor Soal Awal:", Location = new Point(16, 25), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            numNomorAwal = new NumericUpDown { Location = new Point(105, 22), Width = 70, Minimum = 1, Maximum = 999, Value = 1, Font = new Font("Segoe UI", 9f) };
            numNomorAwal.ValueChanged += OnNomorAwalChanged;
            var jumlahSoalLabel = new Label { Text = "Jumlah Soal:", Location = new Point(220, 25), AutoSize = true, Font = new Font("Segoe UI", 8.75f), ForeColor = Color.FromArgb(51, 65, 85) };
            numJumlahSoal = new NumericUpDown { Location = new Point(340, 22), Width = 70, Minimum = 1, Maximum = 100, Value = 1, Font = new Font("Segoe UI", 9f) };
            numJumlahSoal.ValueChanged += OnJumlahSoalChanged;
            // Saved as the literal "Ya" when checked and "Tidak" when unchecked. It starts
            // checked, so an untouched dialog saves "Ya".
            checkKunciJawaban = new CheckBox { Text = "Susun kunci jawaban dekat soal (kolom kanan tabel)", Location = new Point(16, 52), Size = new Size(530, 20), Font = new Font("Segoe UI", 8.75f, FontStyle.Regular), ForeColor = Color.FromArgb(30, 41, 59), Checked = true };
            configGroup.Controls.Add(nomorAwalLabel); configGroup.Controls.Add(numNomorAwal); configGroup.Controls.Add(jumlahSoalLabel); configGroup.Controls.Add(numJumlahSoal); configGroup.Controls.Add(checkKunciJawaban);

            var previewGroup = new GroupBox { Text = "Pratinjau Outline Visual", Location = new Point(16, 360), Size = new Size(570, 185), Font = new Font("Segoe UI", 9f, FontStyle.Bold), ForeColor = Color.FromArgb(15, 23, 42) };
            var previewPanel = new Panel { Location = new Point(16, 22), Size = new Size(538, 150), BackColor = Color.FromArgb(238, 242, 246), BorderStyle = BorderStyle.FixedSingle, AutoScroll = true };
            // Consolas, a fixed-width font, keeps the indented preview columns from UpdatePreview
            // aligned. The label fills an AutoScroll panel, but a Dock.Fill label does not grow,
            // so long text is clipped rather than scrolled.
            labelPratinjau = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.TopLeft, Padding = new Padding(10), Font = new Font("Consolas", 9f, FontStyle.Regular), ForeColor = Color.FromArgb(15, 23, 42), Text = "..." };
            previewPanel.Controls.Add(labelPratinjau); previewGroup.Controls.Add(previewPanel);

            contentPanel.Controls.Add(typeGroup); contentPanel.Controls.Add(parameterGroup); contentPanel.Controls.Add(configGroup); contentPanel.Controls.Add(previewGroup);
            // The fill panel is added first, so it is docked last and takes only the space the
            // header and footer leave.
            Controls.Add(contentPanel); Controls.Add(footerPanel); Controls.Add(headerPanel);
            // AcceptButton makes Enter raise saveButton's Click, and so OnSaveClick. CancelButton
            // makes Escape act like Batal.
            AcceptButton = saveButton; CancelButton = cancelButton;
        }

        /// <summary>
        /// Each panel's visibility mirrors its own radio. Because the radios are exclusive, at most
        /// one panel is shown at a time.
        /// </summary>
        private void UpdatePanelVisibility()
        {
            panelPilihanGanda.Visible = radioPilihanGanda.Checked; panelEsai.Visible = radioEsai.Checked; panelMenjodohkan.Visible = radioMenjodohkan.Checked; panelBenarSalah.Visible = radioBenarSalah.Checked; panelSourceCode.Visible = radioSourceCode.Checked;
        }

        /// <summary>
        /// Returns the first min(count, 5) sample strings of the row chosen by level, since every
        /// row has five entries. An out-of-range level, such as -1 when no combo item is selected,
        /// falls back to row 0. Example: level 3 with count 3 gives the first three strings of row
        /// 3.
        /// </summary>
        private string[] GetSampleOptions(int level, int count)
        {
            var samples = new[] {
                new[] { "Kemudian mahasiswa akan", "menyimpulkan bahwa posisi teks yang langsung berada di bawah fitur Footer Space That Looks Good to Print Per Page Is Bigger Than 0 Inch dapat terdeteksi dengan album", "domain mempengaruhi cara pengambilan keputusan oleh DBMS akhir dalam melakukan substitusi remark tag 'Footer'", "akan tetap dimulai di dalam satu paragraf tunggal atau blok halaman 400x800 layar baru", "berbentuk pseudo-element CSS sehingga tidak membutuhkan anchor HTML tambahan pada scrollbar" },
                new[] { "Mata kuliah Kecerdasan Buatan", "Pengembangan Perangkat Lunak", "Basis Data Terdistribusi", "Sistem Operasi", "Internet of Things" },
                new[] { "Visi dan misi teknologi informasi", "Masalah organisasi modern yang mendesak", "Kurikulum komputasi berbasis proyek", "Strategi agile pada manajemen proyek", "Kompetensi mengintegrasikan berbagai disiplin ilmu" },
                new[] { "Mengintegrasikan paradigma database relasional Microsoft Word", "Melakukan serialisasi objek model bisnis dan lapisan data pada backend", "Melakukan evaluasi performa kueri dengan pendekatan desain konkurensi optimization", "Melakukan profiling pada aplikasi anjungan transaksi back-end cards options payment", "Menerapkan skrip otomasi DI sebagai metrik dan logika web layer GUI terpusat" },
                new[] { "Rekam Medis Elektronik (Electronic Invoice API Discount Field)", "Sistem Informasi Akademik Terpadu", "Perbankan dengan mekanisme Process Flow 12 rows projection", "E-learning Multiregion Using Natural Language Document", "Platform IoT Real-time Operation Transaction" },
                new[] { "efisiensi pemrosesan transaksi dan validasi data sebelum tiba ke pangkalan server", "integritas informasi dan otentikasi pengguna pengakses layanan web lokal", "ketersediaan layanan terintegrasi berbasis web kedisionan SMS Gateway", "keamanan transaksi berbasis box payload dan privasi multimedia stream", "invalidasi cache GUI terpusat tiap kali beda" },
                new[] { "Kecerdasan emosional dalam pendampingan perkuliahan daring asinkron dan sinkron", "Kolaborasi Kontinu antara manusia peneliti dengan asisten algoritma berbasis LLM", "Adaptasi teknologi pendidikan secara berkelanjutan sesuai kebutuhan mahasiswa", "Constraint proofs berbasis underlying levels assurance block sup", "Optimization Conjunction Blocks Word Document Construction Token" },
                new[] { "Analisis teknis mendalam kodebase", "Identifikasi celah keamanan kerentanan akses", "Mempelajari Birdview design terhadap batas penyediaan layanan resource layout elements", "Menerapkan algoritme penyetelan parameter GUI modul konstruktor dokumen latihan formatif", "Evaluasi performa secara holistis" }
            };
            if (level < 0 || level >= samples.Length) level = 0;
            var source = samples[level];
            // If count is 0 or less, Math.Min gives a length below 1. A negative length makes the
            // array allocation throw. UpdatePreview only passes 2, 3 or 5.
            var result = new string[Math.Min(count, source.Length)];
            for (int index = 0; index < result.Length; index++) result[index] = source[index];
            return result;
        }

        /// <summary>
        /// Rebuilds the whole preview text from scratch on every call, using only the current
        /// control values. Handlers can therefore call it in any order.
        /// </summary>
        private void UpdatePreview()
        {
            // Returns early if the preview label has not been created yet, so an event raised
            // while the form is still being built cannot dereference a null label.
            if (labelPratinjau == null) return;
            var sb = new StringBuilder();
            int startNumber = (int)numNomorAwal.Value;
            if (radioPilihanGanda.Checked)
            {
                // Example: index 1 gives 5 options, so GetSampleOptions returns all five strings
                // of the chosen row, lettered A to E.
                int optionCount = comboJumlahOpsi.SelectedIndex == 1 ? 5 : comboJumlahOpsi.SelectedIndex == 2 ? 3 : 2;
                string[] options = GetSampleOptions(comboTingkatPilihan.SelectedIndex, optionCount);
                sb.AppendLine($"▶ BLOK SOAL PILIHAN GANDA (mulai nomor {startNumber}):");
                // Layout index 1 puts two options on each line. With 5 options it prints A–B, C–D,
                // then E, on three lines. With 2 or 3 options only the A–B line is printed.
                if (comboBentukOpsi.SelectedIndex == 1)
                {
                    // The casts turn the ASCII codes 65 to 69 into the letters A to E.
                    sb.AppendLine($"  • Silahkan berikan {(char)65}. {options[0]}    {(char)66}. {options[1]}");
                    if (optionCount >= 4) sb.AppendLine($"    Silahkan berikan {(char)67}. {options[2]}    {(char)68}. {options[3]}");
                    if (optionCount == 5) sb.AppendLine($"    {(char)69}. {options[4]}");
                }
                else if (comboBentukOpsi.SelectedIndex == 2)
                {
                    // Layout index 2 writes every option on one indented line, each followed by
                    // four spaces. AppendLine then closes that line.
                    sb.Append("    ");
                    for (int index = 0; index < options.Length; index++)
                        sb.Append($"{(char)(65 + index)}. {options[index]}    ");
                    sb.AppendLine();
                }
                else
                {
                    // Default layout, index 0 or none selected, prints one option per line,
                    // lettered from 'A' by adding the position to 65.
                    for (int index = 0; index < options.Length; index++)
                        sb.AppendLine($"    {(char)(65 + index)}. {options[index]}");
                }
            }
            else if (radioEsai.Checked)
            {
                // SelectedIndex 2, and any index other than 0 or 1, prints the SULIT heading.
                if (comboKesulitanEsai.SelectedIndex == 0) sb.AppendLine($"▶ BLOK SOAL ESAI MUDAH ({startNumber}).");
                else if (comboKesulitanEsai.SelectedIndex == 1) sb.AppendLine($"▶ BLOK SOAL ESAI SEDANG ({startNumber}).");
                else sb.AppendLine($"▶ BLOK SOAL ESAI SULIT ({startNumber}).");
            }
            else if (radioMenjodohkan.Checked)
            {
                // Pasangan index 1 shows five lettered slots, A–E. Any other index shows four,
                // A–D.
                string pairsText = comboJumlahPasangan.SelectedIndex == 1 ? "A. ... B. ... C. ... D. ... E. ..." : "A. ... B. ... C. ... D. ...";
                if (comboKesulitanMenjodohkan.SelectedIndex == 1)
                {
                    sb.AppendLine("▶ BLOK SOAL MENJODOHKAN MUDAH.");
                    sb.AppendLine($"  Susun kemampuan ({startNumber}) Aspek pasangan tabel [{pairsText}].");
                }
                else
                {
                    sb.AppendLine("▶ BLOK SOAL MENJODOHKAN SEDANG.");
                    sb.AppendLine($"  Susun persamaan ({startNumber}) Aspek pasangan tabel [{pairsText}].");
                }
            }
            else if (radioSourceCode.Checked)
            {
                // Kompleksitas index 1 prints one short line. Indices 0 and 2 both print the
                // longer sample with a multiple-choice line.
                sb.AppendLine("▶ BLOK LATIHAN SOURCE CODE SOLVING QUESTION AL-BADR QUIZ.");
                if (comboKompleksitas.SelectedIndex == 1) sb.AppendLine($"  Susun Pernyataan Soal susun kode ({startNumber}).");
                else { sb.AppendLine($"  Dampak pernyataan soal ({startNumber}): Jelaskan sebutkan kolom apa saja yang terdapat pada template layar web interface GUI Panel Surat Pernyataan Beban Kerja Dosen?"); sb.AppendLine("  Pilih Jawaban PILIHAN GANDA"); sb.AppendLine("   A. Panel 'procedure' script"); }
            }
            else
            {
                // This branch is reached only when the Benar/Salah radio is checked, or if no
                // radio is checked. Example: a start number of 1 prints "hal. 1", then "L.1.1 …
                // (2)".
                sb.AppendLine("▶ BLOK DAFTAR ISI LATIHAN SOURCE CODE.");
                sb.AppendLine($"  L. Latihan Formatif Menggunakan Soal Latihan Source Code (hal. {startNumber})");
                sb.AppendLine($"     L.{startNumber}.1 Source Code Quiz latihan nomor praktiks soal ({startNumber+1})");
            }
            labelPratinjau.Text = sb.ToString();
        }

        /// <summary>
        /// Reads every control, not only those for the chosen type, so fields from hidden panels
        /// are saved with their current values.
        /// </summary>
        private void OnSaveClick(object sender, EventArgs e)
        {
            // Type names are checked in the order Esai, Menjodohkan, Benar/Salah, Source Code,
            // with "Pilihan Ganda" as the fallback. "Pilihan Ganda" matches none of the
            // constructor's names, but it still reopens as multiple choice through the
            // constructor's default branch.
            string type = "Pilihan Ganda";
            if (radioEsai.Checked) type = "Esai"; else if (radioMenjodohkan.Checked) type = "Menjodohkan";
            else if (radioBenarSalah.Checked) type = "Benar/Salah"; else if (radioSourceCode.Checked) type = "Source Code";
            int tingkatPilihan = comboTingkatPilihan.SelectedIndex;
            // Uses the same index-to-count mapping as UpdatePreview, so the saved count matches
            // the previewed count.
            int jumlahOpsi = comboJumlahOpsi.SelectedIndex == 1 ? 5 : comboJumlahOpsi.SelectedIndex == 2 ? 3 : 2;
            // The saved text comes from these literals, not from the combo items. None of the
            // three contains '|', so the field count stays at 12.
            string bentukOpsi = comboBentukOpsi.SelectedIndex == 1 ? "Dua Kalimat (1. Kalimat ... 2. Kalimat ...)" : comboBentukOpsi.SelectedIndex == 2 ? "Angka & Singkat (a. Kata Kunci)" : "Kalimat Satu Baris";
            int kesulitanEsai = comboKesulitanEsai.SelectedIndex; int panjangEsai = comboPanjangEsai.SelectedIndex;
            int kesulitanMenjodohkan = comboKesulitanMenjodohkan.SelectedIndex == 1 ? 4 : 5; int jumlahPasangan = comboJumlahPasangan.SelectedIndex;
            int nomorAwal = (int)numNomorAwal.Value; int jumlahSoal = (int)numJumlahSoal.Value;
            string kunciJawaban = checkKunciJawaban.Checked ? "Ya" : "Tidak";
            int kompleksitas = comboKompleksitas.SelectedIndex;
            // Example: a dialog left on its defaults yields "Pilihan Ganda|0|2|Kalimat Satu
            // Baris|0|0|5|0|1|1|Ya|0". A reader must split on '|' in this same field order.
            string result = $"{type}|{tingkatPilihan}|{jumlahOpsi}|{bentukOpsi}|{kesulitanEsai}|{panjangEsai}|{kesulitanMenjodohkan}|{jumlahPasangan}|{nomorAwal}|{jumlahSoal}|{kunciJawaban}|{kompleksitas}";
            ResultString = result;
            // Setting DialogResult on a modal form already ends ShowDialog. Close() also covers
            // the case where the form was shown modelessly.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Type radios refresh both the visible panel and the preview. Each parameter control below
        /// refreshes only the preview.
        /// </summary>
        private void OnPilihanGandaChanged(object sender, EventArgs e) { UpdatePanelVisibility(); UpdatePreview(); }
        private void OnEsaiChanged(object sender, EventArgs e) { UpdatePanelVisibility(); UpdatePreview(); }
        private void OnMenjodohkanChanged(object sender, EventArgs e) { UpdatePanelVisibility(); UpdatePreview(); }
        private void OnBenarSalahChanged(object sender, EventArgs e) { UpdatePanelVisibility(); UpdatePreview(); }
        /// <summary>
        /// Runs only when this radio becomes checked, and moves the start number to 16 only if it
        /// is still at its default of 1. A number the user already changed is kept, and unchecking
        /// the radio never touches it. Setting the value raises OnNomorAwalChanged, which also
        /// redraws the preview.
        /// </summary>
        private void OnSourceCodeChanged(object sender, EventArgs e) { if (radioSourceCode.Checked && numNomorAwal.Value == 1) numNomorAwal.Value = 16; UpdatePanelVisibility(); UpdatePreview(); }
        private void OnTingkatPilihanChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void OnJumlahOpsiChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void OnBentukOpsiChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void OnKesulitanEsaiChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void OnPanjangEsaiChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void OnKesulitanMenjodohkanChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void OnJumlahPasanganChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void OnKompleksitasChanged(object sender, EventArgs e) { UpdatePreview(); }
        /// <summary>
        /// The start number appears in every preview branch, so any change redraws the preview.
        /// </summary>
        private void OnNomorAwalChanged(object sender, EventArgs e) { UpdatePreview(); }
        /// <summary>
        /// The question count is not used in the preview text, so this redraw leaves the shown text
        /// unchanged. The count is only saved by OnSaveClick.
        /// </summary>
        private void OnJumlahSoalChanged(object sender, EventArgs e) { UpdatePreview(); }
    }
}
