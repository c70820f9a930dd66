/*
 * Builds a modal Windows Forms dialog that edits one campus formatting preset and moves it between
 * the form, JSON files and the caller. The preset covers margins, fonts, line spacing, heading
 * hierarchy, page options and shortcut keys. The constructor creates the controls, then fills
 * cboSavedPresets from six built-in presets plus each *.json in an AppData folder that parses with
 * a non-empty name. The combo index is kept aligned with loadedPresets, so picking an entry copies
 * that preset into the controls. LoadPresetIntoForm and GatherFormCustomPreset are the two
 * directions of that mapping, and save, export and OK all pass through GatherFormCustomPreset and
 * CampusPreset.ToJson. The caller reads ResultJson after the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Dialog untuk menyusun, menyimpan, mengekspor, dan memuat preset format kampus
    /// (margin, font, spasi, struktur hierarki, opsi halaman, dan pintasan keyboard).
    /// Preset buatan pengguna disimpan di folder AppData.
    /// </summary>
    public class DialogPresetStudio : Form
    {
        /// <summary>
        /// Every font created for the dialog's own controls uses this name. It only styles the UI
        /// and has nothing to do with the document font chosen in cboFontName.
        /// </summary>
        private const string UiFontName = "Segoe UI";

        /// <summary>
        /// The Hierarchy* strings are what a preset stores in Hierarchy. LoadPresetIntoForm does
        /// not compare them whole: it searches the upper-cased text for keywords in a fixed order
        /// (INDEPENDEN, KOMPAK, MANDIRI, A4, PREMIUM, INTERNASIONAL, BERSIH, MODERN, KLASIK,
        /// JURNAL). Each constant must therefore keep its own keyword and avoid the earlier ones.
        /// For example, adding "A4" to HierarchyPremium would make a saved premium preset reload on
        /// the Kuliah radio.
        /// </summary>
        private const string HierarchyFormal = "STRUKTUR BIRO: Bab 2.BAB KAPITAL TENGAH, Sub 2.1. Biro Kapital rata kiri, Anak Sub 2.1.1. diawali tab tanpa titik akhir, Poin 2.1.1.1. diawali tab titik akhir.";
        private const string HierarchyNormal = "STRUKTUR KOLOM-INDEPENDEN: label BAB dan judul terpisah, judul dapat turun ke baris bawah.";
        private const string HierarchyCompact = "STRUKTUR KOMPAK: kepala BAB dan judul dalam satu baris (2.BAB).";
        private const string HierarchyMandiri = "MODE MANDIRI: format aman untuk mahasiswa mandiri, tabulator manual diperbolehkan.";
        /// <summary>
        /// This value is both stored and used as a search key. LoadPresetIntoForm tests
        /// Contains(HierarchyKuliah), which works only because this constant is already upper case
        /// and the text it searches has been upper-cased.
        /// </summary>
        private const string HierarchyKuliah = "FORMAT KULIAH A4";
        private const string HierarchyInternational = "FORMAT INTERNASIONAL: hanging indent presisi dengan posisi tab baku.";
        private const string HierarchyPremium = "STRUKTUR PREMIUM: judul BAB tebal, jarak antar level lebih lega.";
        private const string HierarchyClean = "STRUKTUR BERSIH: penomoran bertingkat tanpa ornamen.";
        private const string HierarchyModern = "STRUKTUR MODERN: judul bernomor desimal, huruf kapital di awal kata.";
        private const string HierarchyClassic = "STRUKTUR KLASIK: BAB bernomor Romawi, sub bab berhuruf kapital.";
        private const string HierarchyJurnal = "FORMAT JURNAL: judul bagian bernomor tanpa label BAB.";

        /// <summary>
        /// Holds the controls that the layout handlers need after BuildDialogUi returns. This lets
        /// the resize and button-placement code run as instance methods subscribed to events
        /// instead of capturing locals.
        /// </summary>
        private sealed class DialogUiState
        {
            public Panel bottomBar;
            public Button btCancel;
            public Button btSave;
            public Button btOk;
            /// <summary>
            /// BuildDialogUi points this at Layout. HandlePanelResize calls through the delegate,
            /// so it must be assigned before the bottom bar is first resized.
            /// </summary>
            public Action layoutBottomButtons;
            public Panel content;
            public GroupBox grpPreset;
            public GroupBox grpMargin;
            public GroupBox grpFont;
            public GroupBox grpStruktur;
            public GroupBox grpAdvanced;
            public GroupBox grpShortcuts;
            public DialogPresetStudio owner;

            /// <summary>
            /// Right-aligns the three closing buttons, working leftwards from the bar's right edge
            /// with an 18 px margin and 8 px gaps. With a 740 px bar: btOk.Left = 740 - 18 - 175 =
            /// 547, btSave.Left = 547 - 8 - 110 = 429, btCancel.Left = 429 - 8 - 85 = 336. That
            /// clears the two left-hand buttons, which end at 255.
            /// </summary>
            public void Layout()
            {
                this.btOk.Left = this.bottomBar.ClientSize.Width - 18 - this.btOk.Width;
                this.btSave.Left = this.btOk.Left - 8 - this.btSave.Width;
                this.btCancel.Left = this.btSave.Left - 8 - this.btCancel.Width;
            }

            /// <summary>
            /// Runs on every resize of the bottom bar, so the right-hand buttons stay attached to
            /// the right edge.
            /// </summary>
            public void HandlePanelResize(object s, EventArgs e)
            {
                this.layoutBottomButtons();
            }

            /// <summary>
            /// Stretches every card to the content width minus 36 px, but never below 520 px; below
            /// that, the panel's AutoScroll adds a horizontal scrollbar. A 740 px content area
            /// gives 704, while a 500 px one stays at 520. Until this first runs, the cards keep
            /// the 680 px width set in BuildDialogUi.
            /// </summary>
            public void HandleContentResize(object s, EventArgs e)
            {
                int cw = Math.Max(520, this.content.ClientSize.Width - 36);
                this.grpPreset.Width = cw;
                this.grpMargin.Width = cw;
                this.grpFont.Width = cw;
                this.grpStruktur.Width = cw;
                this.grpAdvanced.Width = cw;
                this.grpShortcuts.Width = cw;
            }
        }

        /// <summary>
        /// Ties a description label to its radio, so clicking the label text selects that row just
        /// as clicking the radio would.
        /// </summary>
        private sealed class RadioRowUi
        {
            public RadioButton radio;

            /// <summary>
            /// Checking one radio clears the others in the same container, so the structure choice
            /// stays single.
            /// </summary>
            public void FocusRow(object s, EventArgs e)
            {
                this.radio.Checked = true;
            }
        }
        // Kontrol UI Manajemen
        private ComboBox cboSavedPresets;
        /// <summary>
        /// The text in this box becomes the preset name. After sanitising, it is also the file name
        /// used by save and export.
        /// </summary>
        private TextBox txtPresetNama;
        /// <summary>
        /// This is the save button inside the preset card. The bottom bar has a separate Simpan
        /// button held in DialogUiState, and both call SaveCurrentPresetToFile.
        /// </summary>
        private Button btSave;
        private Button btSaveAs;
        private Button btLoad;

        // Kontrol UI Margin & Font
        private NumericUpDown nudMarginKiri;
        private NumericUpDown nudMarginAtas;
        private NumericUpDown nudMarginKanan;
        private NumericUpDown nudMarginBawah;
        private Button btPresetIndonesia;
        private Button btPresetIJU;
        private Button btPresetJUTA;
        private Button btPresetStudi;
        private ComboBox cboFontName;
        private NumericUpDown nudFontBody;
        private NumericUpDown nudFontBab;

        // Kontrol UI Spasi, Struktur & Indentasi
        private NumericUpDown nudIndentKuliah;
        /// <summary>
        /// The spacing radios live in grpFont and the structure radios in grpStruktur, so WinForms
        /// treats them as two separate groups. Choosing a structure never unchecks the spacing
        /// choice.
        /// </summary>
        private RadioButton radSpasi15;
        private RadioButton radSpasi115;
        private RadioButton radSpasi1;
        private RadioButton radSpasi2;
        private RadioButton radStrukturFormal;
        private RadioButton radStrukturNormal;
        private RadioButton radStrukturCompact;
        private RadioButton radStrukturMahasiswaMandiri;
        private RadioButton radStrukturKuliah;
        private RadioButton radStrukturInternational;
        private RadioButton radStrukturPremium;
        private RadioButton radStrukturClean;
        private RadioButton radStrukturModern;
        private RadioButton radStrukturClassic;
        private RadioButton radStrukturJurnal;
        private CheckBox chkCoverPlain;
        private CheckBox chkKatPengantarRoman;
        private CheckBox chkBabBawah;
        private CheckBox chkSafetyMargin;
        private CheckBox chkAutoEnterKonten;

        // Kontrol UI Shortcut Keyboard
        private CheckBox chkShortcuts;
        private ComboBox cboKeyBab;
        private ComboBox cboKeySubBab;
        private ComboBox cboKeyAnakSub;
        private ComboBox cboKeyPoin;

        /// <summary>
        /// Set once by InitializeAppDataDir before RefreshPresetList reads it.
        /// SaveCurrentPresetToFile also writes into this folder.
        /// </summary>
        private string presetStudioDir;
        /// <summary>
        /// Stays null unless BtOk_Click runs; closing with Tutup or Escape leaves it unset.
        /// </summary>
        private string resultJson;
        /// <summary>
        /// Index i of this list is the preset shown at index i of cboSavedPresets, because
        /// RefreshPresetList fills both in the same order. CboSavedPresets_SelectedIndexChanged
        /// relies on that alignment.
        /// </summary>
        private List<CampusPreset> loadedPresets = new List<CampusPreset>();

        public string ResultJson
        {
            get { return resultJson; }
            private set { resultJson = value; }
        }

        /// <summary>
        /// Starts without caller JSON, so the first built-in preset ends up in the form.
        /// </summary>
        public DialogPresetStudio()
            : this(null)
        {
        }

        /// <summary>
        /// The order of the three calls matters. The preset folder must be known before
        /// RefreshPresetList scans it. The controls, including cboSavedPresets, must exist before
        /// RefreshPresetList fills the combo and selects index 0, which already loads the first
        /// preset through the SelectedIndexChanged handler.
        /// </summary>
        public DialogPresetStudio(string initialJson)
        {
            InitializeAppDataDir();
            BuildDialogUi();
            RefreshPresetList();

            // JSON from the caller, when given, overrides whatever RefreshPresetList left in the
            // form, although the combo still shows its first entry as selected. RefreshPresetList
            // always adds six built-ins, so the else branch runs whenever no JSON is passed and
            // reloads entry 0.
            if (!string.IsNullOrEmpty(initialJson))
            {
                CampusPreset initial = CampusPreset.FromJson(initialJson);
                LoadPresetIntoForm(initial);
            }
            else if (loadedPresets.Count > 0)
            {
                LoadPresetIntoForm(loadedPresets[0]);
            }
        }

        /// <summary>
        /// Resolves the per-user roaming AppData folder and a presets subfolder inside it, creating
        /// the subfolder when missing. If any step throws, the application's base directory becomes
        /// the preset folder instead, and later scans read *.json files from there.
        /// </summary>
        private void InitializeAppDataDir()
        {
            try
            {
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                presetStudioDir = Path.Combine(appData, "AsistenSkripsi_Presets");
                if (!Directory.Exists(presetStudioDir))
                {
                    Directory.CreateDirectory(presetStudioDir);
                }
            }
            catch
            {
                presetStudioDir = AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// Rebuilds the preset list from scratch on each call: six built-ins first, then the *.json
        /// files in presetStudioDir, in the order Directory.GetFiles returns them. A file is kept
        /// only if it reads, parses and has a non-empty Name. A file that fails is skipped
        /// silently, and a failure listing the folder leaves only the built-ins. Built-ins are
        /// never written to disk, so a user file with a built-in's name appears as a second entry
        /// after it.
        /// </summary>
        private void RefreshPresetList()
        {
            // Clearing first keeps repeated calls, such as the one after each save, from piling up
            // duplicate entries.
            loadedPresets.Clear();

            // Preset bawaan
            CampusPreset iju = new CampusPreset
            {
                Name = "Standar IJU (Institut Sains Teknologi Weldadex Yogyakarta)",
                MarginKiri = 4.0, MarginAtas = 4.0, MarginKanan = 3.0, MarginBawah = 3.0,
                FontName = "Times New Roman", FontSizeBody = 12.0, FontSizeBab = 14.0, LineSpacing = 1.5,
                FirstLineIndentCm = 1.0,
                Hierarchy = HierarchyFormal,
                CoverPlain = true, FrontRoman = true, ChapterBottom = true,
                SafetyMarginCm = 1.5,
                EnableShortcuts = true,
                ShortcutBab = "F6", ShortcutSubBab = "F7", ShortcutAnakSub = "F8", ShortcutPoin = "F9",
                AutoEnterBody = true
            };
            // The form only copies out of these objects and never writes back into them;
            // GatherFormCustomPreset builds a new preset instead. The built-ins therefore keep
            // their values until the next rebuild.
            loadedPresets.Add(iju);

            CampusPreset pascasarjana = new CampusPreset
            {
                Name = "Standar S2 & S3 (Pascasarjana)",
                MarginKiri = 4.0, MarginAtas = 3.0, MarginKanan = 3.0, MarginBawah = 3.0,
                FontName = "Calibri", FontSizeBody = 12.0, FontSizeBab = 14.0, LineSpacing = 1.5,
                FirstLineIndentCm = 1.0,
                Hierarchy = HierarchyFormal,
                CoverPlain = true, FrontRoman = true, ChapterBottom = true,
                SafetyMarginCm = 1.5,
                EnableShortcuts = true,
                ShortcutBab = "F6", ShortcutSubBab = "F7", ShortcutAnakSub = "F8", ShortcutPoin = "F9",
                AutoEnterBody = true
            };
            loadedPresets.Add(pascasarjana);

            CampusPreset kolomIndependen = new CampusPreset
            {
                Name = "Standar Kolom-Independen",
                MarginKiri = 4.0, MarginAtas = 4.0, MarginKanan = 3.0, MarginBawah = 3.0,
                FontName = "Times New Roman", FontSizeBody = 12.0, FontSizeBab = 14.0, LineSpacing = 1.5,
                FirstLineIndentCm = 1.27,
                Hierarchy = HierarchyNormal,
                CoverPlain = true, FrontRoman = true, ChapterBottom = true,
                SafetyMarginCm = 1.5,
                EnableShortcuts = true,
                ShortcutBab = "F6", ShortcutSubBab = "F7", ShortcutAnakSub = "F8", ShortcutPoin = "F9",
                AutoEnterBody = true
            };
            loadedPresets.Add(kolomIndependen);

            CampusPreset mandiri = new CampusPreset
            {
                Name = "Mode Mahasiswa Mandiri",
                MarginKiri = 4.0, MarginAtas = 4.0, MarginKanan = 3.0, MarginBawah = 3.0,
                FontName = "Georgia", FontSizeBody = 16.0, FontSizeBab = 18.0, LineSpacing = 1.5,
                FirstLineIndentCm = 1.0,
                Hierarchy = HierarchyMandiri,
                CoverPlain = true, FrontRoman = true, ChapterBottom = true,
                SafetyMarginCm = 1.5,
                EnableShortcuts = true,
                ShortcutBab = "F6", ShortcutSubBab = "F7", ShortcutAnakSub = "F8", ShortcutPoin = "F9",
                AutoEnterBody = true
            };
            loadedPresets.Add(mandiri);

            CampusPreset proposal = new CampusPreset
            {
                Name = "Standar Proposal (Spasi 2.0)",
                MarginKiri = 4.0, MarginAtas = 4.0, MarginKanan = 3.0, MarginBawah = 3.0,
                FontName = "Times New Roman", FontSizeBody = 12.0, FontSizeBab = 14.0, LineSpacing = 2.0,
                FirstLineIndentCm = 1.0,
                Hierarchy = HierarchyFormal,
                CoverPlain = true, FrontRoman = true, ChapterBottom = true,
                SafetyMarginCm = 1.5,
                EnableShortcuts = true,
                ShortcutBab = "F6", ShortcutSubBab = "F7", ShortcutAnakSub = "F8", ShortcutPoin = "F9",
                AutoEnterBody = true
            };
            loadedPresets.Add(proposal);

            // This built-in uses HierarchyKuliah rather than HierarchyJurnal, with LineSpacing
            // 1.5. Loading it checks the Kuliah structure radio and the 1.5 spacing radio.
            CampusPreset jurnal = new CampusPreset
            {
                Name = "Format Jurnal A4 (2.54)",
                MarginKiri = 2.54, MarginAtas = 2.54, MarginKanan = 2.54, MarginBawah = 2.54,
                FontName = "Times New Roman", FontSizeBody = 12.0, FontSizeBab = 12.0, LineSpacing = 1.5,
                FirstLineIndentCm = 1.27,
                Hierarchy = HierarchyKuliah,
                CoverPlain = false, FrontRoman = false, ChapterBottom = false,
                SafetyMarginCm = 1.5,
                EnableShortcuts = true,
                ShortcutBab = "F6", ShortcutSubBab = "F7", ShortcutAnakSub = "F8", ShortcutPoin = "F9",
                AutoEnterBody = true
            };
            loadedPresets.Add(jurnal);

            // Muat Folder AppData
            try
            {
                if (Directory.Exists(presetStudioDir))
                {
                    // Only the top level of the folder is scanned, and only files matching *.json.
                    var jsonFiles = Directory.GetFiles(presetStudioDir, "*.json");
                    foreach (var jf in jsonFiles)
                    {
                        try
                        {
                            // Files are read as UTF-8, the same encoding SaveCurrentPresetToFile
                            // and ExportPresetAs write with.
                            string content = File.ReadAllText(jf, Encoding.UTF8);
                            CampusPreset loaded = CampusPreset.FromJson(content);
                            // A preset without a name is dropped. The combo displays Name, and the
                            // reselection after a save matches entries by name.
                            if (!string.IsNullOrEmpty(loaded.Name))
                            {
                                loadedPresets.Add(loaded);
                            }
                        }
                        catch { /* Lewati file yang rusak tanpa crash */ }
                    }
                }
            }
            catch { }

            // The combo is rebuilt from loadedPresets in the same order, so combo index and list
            // index stay in step.
            cboSavedPresets.Items.Clear();
            foreach (CampusPreset preset in loadedPresets)
            {
                cboSavedPresets.Items.Add(preset.Name);
            }
            // Selecting index 0 fires CboSavedPresets_SelectedIndexChanged, which copies the first
            // built-in into every control. Callers that want another preset shown must load or
            // select it afterwards.
            if (cboSavedPresets.Items.Count > 0)
            {
                cboSavedPresets.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Creates every control in code: a fixed header, a bottom bar of action buttons, and a
        /// scrolling content panel holding six stacked cards. A running offset, cy, places each
        /// card below the previous one. Only controls that other methods read or write are kept in
        /// fields; labels stay local.
        /// </summary>
        private void BuildDialogUi()
        {
            // The state object keeps the references the resize handlers use after this method
            // returns.
            DialogUiState ui = new DialogUiState();
            ui.owner = this;

            this.Text = "Composer Preset Resmi Kampus";
            this.ClientSize = new Size(740, 680);
            this.MinimumSize = new Size(660, 520);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Font = new Font(UiFontName, 9.25F, FontStyle.Regular);
            this.BackColor = Color.FromArgb(248, 250, 252);

            // Header
            Panel header = new Panel();
            header.Dock = DockStyle.Top;
            header.Height = 68;
            header.BackColor = Color.FromArgb(24, 43, 73);
            Label title = new Label();
            title.Text = "Composer Preset Kampus";
            title.UseMnemonic = false;
            title.Font = new Font(UiFontName, 11F, FontStyle.Bold);
            title.ForeColor = Color.White;
            title.Location = new Point(18, 12);
            title.AutoSize = true;
            Label sub = new Label();
            sub.Text = "Disesuaikan untuk standar IJU";
            sub.UseMnemonic = false;
            sub.Font = new Font(UiFontName, 8.5F, FontStyle.Regular);
            sub.ForeColor = Color.FromArgb(210, 225, 245);
            sub.Location = new Point(18, 38);
            sub.AutoSize = true;
            header.Controls.Add(title);
            header.Controls.Add(sub);

            // The bottom bar holds two groups. Simpan Sbg and Muat Preset sit at fixed left
            // positions 18 and 140 and never move. Tutup, Simpan and the OK button are placed from
            // the right edge by DialogUiState.Layout.
            ui.bottomBar = new Panel();
            ui.bottomBar.Dock = DockStyle.Bottom;
            ui.bottomBar.Height = 64;
            ui.bottomBar.BackColor = Color.FromArgb(241, 245, 249);

            this.btSaveAs = new Button();
            this.btSaveAs.Text = "Simpan Sbg...";
            this.btSaveAs.Size = new Size(115, 36);
            this.btSaveAs.Top = 14;
            this.btSaveAs.Left = 18;
            this.btSaveAs.Font = new Font(UiFontName, 9F);
            this.btSaveAs.BackColor = Color.White;
            this.btSaveAs.FlatStyle = FlatStyle.Flat;
            this.btSaveAs.Cursor = Cursors.Hand;
            this.btSaveAs.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            this.btSaveAs.Click += new EventHandler(this.BtSaveAs_Click);

            this.btLoad = new Button();
            this.btLoad.Text = "Muat Preset";
            this.btLoad.Size = new Size(115, 36);
            this.btLoad.Top = 14;
            this.btLoad.Left = 140;
            this.btLoad.Font = new Font(UiFontName, 9F);
            this.btLoad.BackColor = Color.White;
            this.btLoad.FlatStyle = FlatStyle.Flat;
            this.btLoad.Cursor = Cursors.Hand;
            this.btLoad.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            this.btLoad.Click += new EventHandler(this.BtLoad_Click);

            // Tutup has DialogResult Cancel and no Click handler, so it only closes the dialog and
            // ResultJson stays unset.
            ui.btCancel = new Button();
            ui.btCancel.Text = "Tutup";
            ui.btCancel.DialogResult = DialogResult.Cancel;
            ui.btCancel.Size = new Size(85, 36);
            ui.btCancel.Top = 14;
            ui.btCancel.Font = new Font(UiFontName, 9.25F);
            ui.btCancel.BackColor = Color.White;
            ui.btCancel.FlatStyle = FlatStyle.Flat;
            ui.btCancel.Cursor = Cursors.Hand;
            ui.btCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);

            ui.btSave = new Button();
            ui.btSave.Text = "Simpan";
            ui.btSave.Size = new Size(110, 36);
            ui.btSave.Top = 14;
            ui.btSave.Font = new Font(UiFontName, 9.25F);
            ui.btSave.BackColor = Color.White;
            ui.btSave.FlatStyle = FlatStyle.Flat;
            ui.btSave.Cursor = Cursors.Hand;
            ui.btSave.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            ui.btSave.Click += new EventHandler(this.BtBottomSave_Click);

            // Because this button carries DialogResult.OK, the form closes after its Click
            // handlers run. BtOk_Click therefore fills ResultJson before the caller sees the OK
            // result.
            ui.btOk = new Button();
            ui.btOk.Text = "Simpan Preset Kampus";
            ui.btOk.DialogResult = DialogResult.OK;
            ui.btOk.Size = new Size(175, 36);
            ui.btOk.Top = 14;
            ui.btOk.Font = new Font(UiFontName, 9.5F, FontStyle.Bold);
            ui.btOk.BackColor = Color.FromArgb(10, 102, 194);
            ui.btOk.ForeColor = Color.White;
            ui.btOk.FlatStyle = FlatStyle.Flat;
            ui.btOk.Cursor = Cursors.Hand;
            ui.btOk.FlatAppearance.BorderSize = 0;
            ui.btOk.Click += new EventHandler(this.BtOk_Click);

            // The delegate must be assigned before the Resize subscription on the next line can
            // call it.
            ui.layoutBottomButtons = ui.Layout;
            ui.bottomBar.Resize += ui.HandlePanelResize;

            ui.bottomBar.Controls.Add(this.btSaveAs);
            ui.bottomBar.Controls.Add(this.btLoad);
            ui.bottomBar.Controls.Add(ui.btCancel);
            ui.bottomBar.Controls.Add(ui.btSave);
            ui.bottomBar.Controls.Add(ui.btOk);

            // This first placement uses the bar's width before it is docked. The Resize handler
            // moves the buttons again once docking, and any later form resize, changes that width.
            ui.layoutBottomButtons();

            ui.content = new Panel();
            ui.content.Dock = DockStyle.Fill;
            // The stacked cards reach far below the 680 px client area, so AutoScroll gives a
            // vertical scrollbar. It also gives a horizontal one when HandleContentResize holds
            // the cards at their 520 px minimum.
            ui.content.AutoScroll = true;
            ui.content.BackColor = Color.FromArgb(248, 250, 252);
            ui.content.Padding = new Padding(16, 12, 16, 20);

            // cy is the top of the next card. Traced through: preset card at 12, margin card at
            // 164, font card at 326, structure card at 506. Because the structure card grows to
            // 572 px, page options start at 1090 and shortcuts at 1262.
            int cy = 12;

            ui.grpPreset = new GroupBox();
            GroupBox grp = ui.grpPreset;
            grp.Text = "Manajemen Preset Tersusun";
            grp.Font = new Font(UiFontName, 9.25F, FontStyle.Bold);
            grp.Location = new Point(16, cy);
            grp.Size = new Size(680, 140);
            grp.ForeColor = Color.FromArgb(24, 43, 73);

            Label lPreset = new Label();
            lPreset.Text = "Pilih die Koleksi Preset Terklasifikasi:";
            lPreset.UseMnemonic = false;
            lPreset.Font = new Font(UiFontName, 8.5F);
            lPreset.ForeColor = Color.FromArgb(50, 60, 80);
            lPreset.Location = new Point(16, 26); lPreset.AutoSize = true;

            this.cboSavedPresets = new ComboBox();
            this.cboSavedPresets.Location = new Point(16, 46);
            this.cboSavedPresets.Size = new Size(420, 26);
            this.cboSavedPresets.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSavedPresets.Font = new Font(UiFontName, 9.25F);
            this.cboSavedPresets.SelectedIndexChanged += new EventHandler(this.CboSavedPresets_SelectedIndexChanged);

            this.btSave = new Button();
            this.btSave.Text = "Simpan ke Koleksi";
            this.btSave.Location = new Point(446, 45); this.btSave.Size = new Size(130, 28);
            this.btSave.Font = new Font(UiFontName, 8.5F);
            this.btSave.BackColor = Color.White; this.btSave.FlatStyle = FlatStyle.Flat; this.btSave.Cursor = Cursors.Hand;
            this.btSave.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.btSave.Click += new EventHandler(this.BtSave_Click);

            Label lName = new Label();
            lName.Text = "Nama Preset untuk Disimpan (Contoh: Preset T.Informatika Weldadex):";
            lName.UseMnemonic = false;
            lName.Font = new Font(UiFontName, 8.5F);
            lName.ForeColor = Color.FromArgb(50, 60, 80);
            lName.Location = new Point(16, 80); lName.AutoSize = true;

            this.txtPresetNama = new TextBox();
            this.txtPresetNama.Location = new Point(16, 100);
            this.txtPresetNama.Size = new Size(420, 24);
            this.txtPresetNama.Font = new Font(UiFontName, 9.25F);

            Label lNamaHint = new Label();
            lNamaHint.Text = "Cantumkan nama afiliasi fakultas/kampus agar disesuaikan di menu Kampus.";
            lNamaHint.UseMnemonic = false;
            lNamaHint.Font = new Font(UiFontName, 8F, FontStyle.Italic);
            lNamaHint.ForeColor = Color.FromArgb(100, 116, 139);
            lNamaHint.Location = new Point(446, 103); lNamaHint.AutoSize = true;

            ui.grpPreset.Controls.Add(lPreset);
            ui.grpPreset.Controls.Add(this.cboSavedPresets);
            ui.grpPreset.Controls.Add(this.btSave);
            ui.grpPreset.Controls.Add(lName);
            ui.grpPreset.Controls.Add(this.txtPresetNama);
            ui.grpPreset.Controls.Add(lNamaHint);

            ui.content.Controls.Add(ui.grpPreset);
            cy += 152;

            // ==========================================================
            // KARTU 2: PENGATURAN MARGIN & SAKU JILID (ILI REQ 1.3, 9.1)
            // ==========================================================
            ui.grpMargin = new GroupBox();
            GroupBox grpMargin = ui.grpMargin;
            grpMargin.Text = "Pengaturan Margin dan Saku Jilid (ILI REQ 1.3, 9.1)";
            grpMargin.Font = new Font(UiFontName, 9.25F, FontStyle.Bold);
            grpMargin.Location = new Point(16, cy);
            grpMargin.Size = new Size(680, 150);
            grpMargin.ForeColor = Color.FromArgb(24, 43, 73);

            Label lbLeft = new Label(); lbLeft.Text = "Kiri (cm):"; lbLeft.UseMnemonic = false; lbLeft.Font = new Font(UiFontName, 8.5F); lbLeft.Location = new Point(16, 26); lbLeft.AutoSize = true;
            // Each margin spinner accepts 0.5 to 10.0 cm in steps of 0.1, shown with two decimals.
            // SetAllNudValues and LoadPresetIntoForm assign into these spinners, so any preset
            // margin must lie in that range or the NumericUpDown Value setter throws
            // ArgumentOutOfRangeException.
            this.nudMarginKiri = new NumericUpDown(); this.nudMarginKiri.Location = new Point(16, 48); this.nudMarginKiri.Size = new Size(68, 24); this.nudMarginKiri.DecimalPlaces = 2; this.nudMarginKiri.Increment = 0.1M; this.nudMarginKiri.Minimum = 0.5M; this.nudMarginKiri.Maximum = 10.0M; this.nudMarginKiri.Value = 4.0M;

            Label lbTop = new Label(); lbTop.Text = "Atas (cm):"; lbTop.UseMnemonic = false; lbTop.Font = new Font(UiFontName, 8.5F); lbTop.Location = new Point(110, 26); lbTop.AutoSize = true;
            this.nudMarginAtas = new NumericUpDown(); this.nudMarginAtas.Location = new Point(110, 48); this.nudMarginAtas.Size = new Size(68, 24); this.nudMarginAtas.DecimalPlaces = 2; this.nudMarginAtas.Increment = 0.1M; this.nudMarginAtas.Minimum = 0.5M; this.nudMarginAtas.Maximum = 10.0M; this.nudMarginAtas.Value = 4.0M;

            Label lbRight = new Label(); lbRight.Text = "Kanan (cm):"; lbRight.UseMnemonic = false; lbRight.Font = new Font(UiFontName, 8.5F); lbRight.Location = new Point(204, 26); lbRight.AutoSize = true;
            this.nudMarginKanan = new NumericUpDown(); this.nudMarginKanan.Location = new Point(204, 48); this.nudMarginKanan.Size = new Size(68, 24); this.nudMarginKanan.DecimalPlaces = 2; this.nudMarginKanan.Increment = 0.1M; this.nudMarginKanan.Minimum = 0.5M; this.nudMarginKanan.Maximum = 10.0M; this.nudMarginKanan.Value = 3.0M;

            Label lbBottom = new Label(); lbBottom.Text = "Bawah (cm):"; lbBottom.UseMnemonic = false; lbBottom.Font = new Font(UiFontName, 8.5F); lbBottom.Location = new Point(298, 26); lbBottom.AutoSize = true;
            this.nudMarginBawah = new NumericUpDown(); this.nudMarginBawah.Location = new Point(298, 48); this.nudMarginBawah.Size = new Size(68, 24); this.nudMarginBawah.DecimalPlaces = 2; this.nudMarginBawah.Increment = 0.1M; this.nudMarginBawah.Minimum = 0.5M; this.nudMarginBawah.Maximum = 10.0M; this.nudMarginBawah.Value = 3.0M;

            Label lbHint = new Label(); lbHint.Text = "Pintasan Cepat / Template Lokal:"; lbHint.UseMnemonic = false; lbHint.Font = new Font(UiFontName, 8.5F); lbHint.Location = new Point(16, 84); lbHint.AutoSize = true;

            // The four quick buttons only rewrite the margin spinners and leave font, spacing and
            // structure as they are. Their left positions and widths are hand-placed so the row
            // fits the 680 px card.
            this.btPresetIndonesia = CreateMarginQuickButton("Margin IJU (4-4-3-3)", 16, 106, 145);
            this.btPresetIndonesia.Click += new EventHandler(this.BtPresetIndonesia_Click);

            this.btPresetStudi = CreateMarginQuickButton("Margin S2 & S3 (4-3-3-3)", 170, 106, 155);
            this.btPresetStudi.Click += new EventHandler(this.BtPresetStudi_Click);

            this.btPresetIJU = CreateMarginQuickButton("Margin Tesis Weldadex (3-3-3-3)", 334, 106, 150);
            this.btPresetIJU.Click += new EventHandler(this.BtPresetIJU_Click);

            this.btPresetJUTA = CreateMarginQuickButton("Tesis JUTA Weldadex (2.54)", 493, 106, 150);
            this.btPresetJUTA.Click += new EventHandler(this.BtPresetJUTA_Click);

            ui.grpMargin.Controls.Add(lbLeft); ui.grpMargin.Controls.Add(this.nudMarginKiri);
            ui.grpMargin.Controls.Add(lbTop); ui.grpMargin.Controls.Add(this.nudMarginAtas);
            ui.grpMargin.Controls.Add(lbRight); ui.grpMargin.Controls.Add(this.nudMarginKanan);
            ui.grpMargin.Controls.Add(lbBottom); ui.grpMargin.Controls.Add(this.nudMarginBawah);
            ui.grpMargin.Controls.Add(lbHint);
            ui.grpMargin.Controls.Add(this.btPresetIndonesia); ui.grpMargin.Controls.Add(this.btPresetStudi);
            ui.grpMargin.Controls.Add(this.btPresetIJU); ui.grpMargin.Controls.Add(this.btPresetJUTA);

            ui.content.Controls.Add(ui.grpMargin);
            cy += 162;

            // ==========================================================
            // KARTU 3: FORMAT TIPOGRAFI & INDENTASI (ILI REQ 1.2, 1.3, 7.1)
            // ==========================================================
            ui.grpFont = new GroupBox();
            GroupBox grpFontUI = ui.grpFont;
            grpFontUI.Text = "Pengaturan Tipografi, Spasi & Indentasi (ILI REQ 1.2, 1.3, 7.1)";
            grpFontUI.Font = new Font(UiFontName, 9.25F, FontStyle.Bold);
            grpFontUI.Location = new Point(16, cy);
            grpFontUI.Size = new Size(680, 168);
            grpFontUI.ForeColor = Color.FromArgb(24, 43, 73);

            Label lbFnt = new Label(); lbFnt.Text = "Font Utama (Dibakukan: Times New"; lbFnt.UseMnemonic = false; lbFnt.Font = new Font(UiFontName, 8.5F); lbFnt.Location = new Point(16, 26); lbFnt.AutoSize = true;
            this.cboFontName = new ComboBox();
            this.cboFontName.Location = new Point(16, 48); this.cboFontName.Size = new Size(190, 24); this.cboFontName.DropDownStyle = ComboBoxStyle.DropDownList; this.cboFontName.Font = new Font(UiFontName, 9.25F);
            // The font list is fixed. LoadPresetIntoForm can select only these names, matching
            // case-insensitively, and GatherFormCustomPreset returns one of them while a selection
            // exists.
            cboFontName.Items.AddRange(new object[] { "Times New Roman", "Calibri", "Arial", "Cambria", "Georgia", "Garamond", "Verdana", "Tahoma", "Aptos" });
            cboFontName.SelectedIndex = 0;

            Label lbBody = new Label(); lbBody.Text = "Body (pt):"; lbBody.UseMnemonic = false; lbBody.Font = new Font(UiFontName, 8.5F); lbBody.Location = new Point(220, 26); lbBody.AutoSize = true;
            // Body size ranges from 8 to 24 pt and BAB size from 8 to 36 pt. LoadPresetIntoForm
            // clamps preset values to exactly these limits before assigning.
            this.nudFontBody = new NumericUpDown(); this.nudFontBody.Location = new Point(220, 48); this.nudFontBody.Size = new Size(65, 24); this.nudFontBody.DecimalPlaces = 1; this.nudFontBody.Increment = 0.5M; this.nudFontBody.Minimum = 8.0M; this.nudFontBody.Maximum = 24.0M; this.nudFontBody.Value = 12.0M;

            Label lbBab = new Label(); lbBab.Text = "BAB (pt):"; lbBab.UseMnemonic = false; lbBab.Font = new Font(UiFontName, 8.5F); lbBab.Location = new Point(300, 26); lbBab.AutoSize = true;
            this.nudFontBab = new NumericUpDown(); this.nudFontBab.Location = new Point(300, 48); this.nudFontBab.Size = new Size(65, 24); this.nudFontBab.DecimalPlaces = 1; this.nudFontBab.Increment = 0.5M; this.nudFontBab.Minimum = 8.0M; this.nudFontBab.Maximum = 36.0M; this.nudFontBab.Value = 14.0M;

            Label lbSpasi = new Label(); lbSpasi.Text = "Indentasi Paragraf Kuliah (cm):"; lbSpasi.UseMnemonic = false; lbSpasi.Font = new Font(UiFontName, 8.5F); lbSpasi.Location = new Point(380, 26); lbSpasi.AutoSize = true;
            // The indent ranges from 0 to 5 cm, again matched by the clamp in LoadPresetIntoForm,
            // so 0 is accepted.
            this.nudIndentKuliah = new NumericUpDown(); this.nudIndentKuliah.Location = new Point(380, 48); this.nudIndentKuliah.Size = new Size(80, 24); this.nudIndentKuliah.DecimalPlaces = 2; this.nudIndentKuliah.Increment = 0.1M; this.nudIndentKuliah.Minimum = 0.0M; this.nudIndentKuliah.Maximum = 5.0M; this.nudIndentKuliah.Value = 1.0M;

            Label lbSpasiPil = new Label(); lbSpasiPil.Text = "Spasi Baris Teks (dibakukkan oleh builder):"; lbSpasiPil.UseMnemonic = false; lbSpasiPil.Font = new Font(UiFontName, 8.5F); lbSpasiPil.Location = new Point(16, 86); lbSpasiPil.AutoSize = true;

            // Only these four spacings exist, and GatherFormCustomPreset turns them into 1.5, 2.0,
            // 1.15 or 1.0. radSpasi15 starts checked and is also the fallback when loading.
            this.radSpasi15 = new RadioButton(); this.radSpasi15.Text = "Baku: spasi 1,5 (standar tesis)"; this.radSpasi15.UseMnemonic = false; this.radSpasi15.Font = new Font(UiFontName, 9F); this.radSpasi15.Location = new Point(16, 108); this.radSpasi15.Size = new Size(180, 22); this.radSpasi15.Checked = true; this.radSpasi15.Cursor = Cursors.Hand;
            this.radSpasi2 = new RadioButton(); this.radSpasi2.Text = "Standar: Proposal (spasi 2.0)"; this.radSpasi2.UseMnemonic = false; this.radSpasi2.Font = new Font(UiFontName, 9F); this.radSpasi2.Location = new Point(205, 108); this.radSpasi2.Size = new Size(180, 22); this.radSpasi2.Cursor = Cursors.Hand;
            this.radSpasi115 = new RadioButton(); this.radSpasi115.Text = "Standar: Jurnal A4 (spasi 1.15)"; this.radSpasi115.UseMnemonic = false; this.radSpasi115.Font = new Font(UiFontName, 9F); this.radSpasi115.Location = new Point(390, 108); this.radSpasi115.Size = new Size(185, 22); this.radSpasi115.Cursor = Cursors.Hand;
            this.radSpasi1 = new RadioButton(); this.radSpasi1.Text = "Standar: Turnitin Raw (spasi 1)"; this.radSpasi1.UseMnemonic = false; this.radSpasi1.Font = new Font(UiFontName, 9F); this.radSpasi1.Location = new Point(16, 134); this.radSpasi1.Size = new Size(180, 22); this.radSpasi1.Cursor = Cursors.Hand;

            ui.grpFont.Controls.Add(lbFnt); ui.grpFont.Controls.Add(cboFontName);
            ui.grpFont.Controls.Add(lbBody); ui.grpFont.Controls.Add(nudFontBody);
            ui.grpFont.Controls.Add(lbBab); ui.grpFont.Controls.Add(nudFontBab);
            ui.grpFont.Controls.Add(lbSpasi); ui.grpFont.Controls.Add(nudIndentKuliah);
            ui.grpFont.Controls.Add(lbSpasiPil);
            ui.grpFont.Controls.Add(radSpasi15); ui.grpFont.Controls.Add(radSpasi2);
            ui.grpFont.Controls.Add(radSpasi115); ui.grpFont.Controls.Add(radSpasi1);

            ui.content.Controls.Add(ui.grpFont);
            cy += 180;

            // ==========================================================
            // KARTU 4: STRUKTUR HIERARKI & ATURAN KLASIFIKASI TERPERINCI
            // ==========================================================
            ui.grpStruktur = new GroupBox();
            GroupBox grpStruktur = ui.grpStruktur;
            grpStruktur.Text = "Struktur dan Opsi Spesial Universitas (ILI REQ 1.2, 1.3, 8.2)";
            grpStruktur.Font = new Font(UiFontName, 9.25F, FontStyle.Bold);
            grpStruktur.Location = new Point(16, cy);
            grpStruktur.Size = new Size(680, 275);
            grpStruktur.ForeColor = Color.FromArgb(24, 43, 73);

            // y is the top of the next structure row inside the card; AddStrukturRadioRow moves it
            // down by 48 per row.
            int y = 32;
            // Only this first row starts checked, so exactly one structure radio is checked from
            // the start. All eleven share grpStruktur and therefore exclude one another.
            this.radStrukturFormal = AddStrukturRadioRow(grpStruktur, ref y, "Struktur Formal Baku IJU Kampus Weldadex (Makalah / Skripsi / Tesis)", "BAB/SUB label rata kiri, anak sub & poin wajib diawali tabulator baku.", true);
            this.radStrukturNormal = AddStrukturRadioRow(grpStruktur, ref y, "Struktur Kolom-Independen Label & Tulisan Hemat Posisi", "BAB label diapit spasi lebar, BAB tulisan dapat turun ke baris bawah otomatis.", false);
            this.radStrukturCompact = AddStrukturRadioRow(grpStruktur, ref y, "Struktur Kompak (2.BAB)", "Kepala BAB, BAB, tulisan dan Bagian dengan 2 spasi.", false);
            this.radStrukturMahasiswaMandiri = AddStrukturRadioRow(grpStruktur, ref y, "Mode Mahasiswa Mandiri (Universal)", "Format aman untuk mahasiswa mandiri, tabulator manual diperbolehkan.", false);
            this.radStrukturKuliah = AddStrukturRadioRow(grpStruktur, ref y, "Format Kuliah A4 (Proposal/Jurnal Standar)", "BAB label kapital kiri, maksimal 4 level, tanpa skip level.", false);
            this.radStrukturInternational = AddStrukturRadioRow(grpStruktur, ref y, "Format Internasional Global Standar", "High-precision hanging indent, tab positions, Heptagram 1cm, double namespace XML.", false);
            this.radStrukturPremium = AddStrukturRadioRow(grpStruktur, ref y, "Struktur Premium Kampus", "Judul BAB tebal dengan jarak antar level lebih lega.", false);
            this.radStrukturClean = AddStrukturRadioRow(grpStruktur, ref y, "Struktur Bersih Minimalis", "Penomoran bertingkat tanpa ornamen tambahan.", false);
            this.radStrukturModern = AddStrukturRadioRow(grpStruktur, ref y, "Struktur Modern Desimal", "Judul bernomor desimal dengan huruf kapital di setiap awal kata.", false);
            this.radStrukturClassic = AddStrukturRadioRow(grpStruktur, ref y, "Struktur Klasik Romawi", "BAB bernomor Romawi, sub bab bernomor huruf kapital.", false);
            this.radStrukturJurnal = AddStrukturRadioRow(grpStruktur, ref y, "Format Artikel Jurnal", "Judul bagian bernomor tanpa label BAB, cocok untuk naskah jurnal.", false);
            // The card height follows the rows, replacing the 275 set above. Eleven rows move y
            // from 32 to 32 + 11 * 48 = 560, so the card becomes 572 px tall. Each added row grows
            // it by 48 without further changes.
            ui.grpStruktur.Height = y + 12;

            ui.content.Controls.Add(ui.grpStruktur);
            // Uses the computed height, so the following cards shift down with the structure card.
            cy += ui.grpStruktur.Height + 12;

            // ==========================================================
            // KARTU 5: OPSI HALAMAN KAMPUS
            // ==========================================================
            ui.grpAdvanced = new GroupBox();
            GroupBox grpAdvanced = ui.grpAdvanced;
            grpAdvanced.Text = "Format Standar Kampus Builder (OOXML Baku)";
            grpAdvanced.Font = new Font(UiFontName, 9.25F, FontStyle.Bold);
            grpAdvanced.Location = new Point(16, cy);
            grpAdvanced.Size = new Size(680, 160);
            grpAdvanced.ForeColor = Color.FromArgb(24, 43, 73);

            // These four boxes map one-to-one onto CoverPlain, FrontRoman, ChapterBottom and
            // SafetyMarginCm. The last is stored as a number rather than a flag; see
            // GatherFormCustomPreset.
            this.chkCoverPlain = new CheckBox(); this.chkCoverPlain.Text = "Cover Anti-Plagiarism Bersih"; this.chkCoverPlain.UseMnemonic = false; this.chkCoverPlain.Font = new Font(UiFontName, 9F); this.chkCoverPlain.Location = new Point(16, 28); this.chkCoverPlain.Size = new Size(580, 24); this.chkCoverPlain.Checked = true; this.chkCoverPlain.Cursor = Cursors.Hand;
            this.chkKatPengantarRoman = new CheckBox(); this.chkKatPengantarRoman.Text = "Sistem Penomoran Romawi Prelim"; this.chkKatPengantarRoman.UseMnemonic = false; this.chkKatPengantarRoman.Font = new Font(UiFontName, 9F); this.chkKatPengantarRoman.Location = new Point(16, 56); this.chkKatPengantarRoman.Size = new Size(580, 24); this.chkKatPengantarRoman.Checked = true; this.chkKatPengantarRoman.Cursor = Cursors.Hand;
            this.chkBabBawah = new CheckBox(); this.chkBabBawah.Text = "BAB Diletakkan di Posisi Bawah Halaman"; this.chkBabBawah.UseMnemonic = false; this.chkBabBawah.Font = new Font(UiFontName, 9F); this.chkBabBawah.Location = new Point(16, 84); this.chkBabBawah.Size = new Size(580, 24); this.chkBabBawah.Checked = true; this.chkBabBawah.Cursor = Cursors.Hand;
            this.chkSafetyMargin = new CheckBox(); this.chkSafetyMargin.Text = "Cek Margin Jilid 1.5 cm"; this.chkSafetyMargin.UseMnemonic = false; this.chkSafetyMargin.Font = new Font(UiFontName, 9F); this.chkSafetyMargin.ForeColor = Color.FromArgb(13, 110, 80); this.chkSafetyMargin.Location = new Point(16, 112); this.chkSafetyMargin.Size = new Size(580, 24); this.chkSafetyMargin.Checked = true; this.chkSafetyMargin.Cursor = Cursors.Hand;

            ui.grpAdvanced.Controls.Add(this.chkCoverPlain);
            ui.grpAdvanced.Controls.Add(this.chkKatPengantarRoman);
            ui.grpAdvanced.Controls.Add(this.chkBabBawah);
            ui.grpAdvanced.Controls.Add(this.chkSafetyMargin);

            ui.content.Controls.Add(ui.grpAdvanced);
            cy += 172;

            // ==========================================================
            // KARTU 6: SHORTCUT KEYBOARD (ILI REQ 7.2)
            // ==========================================================
            ui.grpShortcuts = new GroupBox();
            GroupBox grpShortcuts = ui.grpShortcuts;
            grpShortcuts.Text = "Navigasi Cepat: Pintasan Kibor Komposisi Teks Kuliah (ILI REQ 7.2)";
            grpShortcuts.Font = new Font(UiFontName, 9.25F, FontStyle.Bold);
            grpShortcuts.Location = new Point(16, cy);
            grpShortcuts.Size = new Size(680, 180);
            grpShortcuts.ForeColor = Color.FromArgb(24, 43, 73);

            // This box is stored as EnableShortcuts. The four combos below keep their values
            // whether or not it is checked.
            this.chkShortcuts = new CheckBox(); this.chkShortcuts.Text = "Aktifkan Pintasan Keyboard Word (Ctrl+1..4, Ctrl+Shift+B)"; this.chkShortcuts.UseMnemonic = false; this.chkShortcuts.Font = new Font(UiFontName, 9.25F, FontStyle.Bold); this.chkShortcuts.ForeColor = Color.FromArgb(15, 23, 42); this.chkShortcuts.Location = new Point(16, 26); this.chkShortcuts.Size = new Size(500, 24); this.chkShortcuts.Checked = true; this.chkShortcuts.Cursor = Cursors.Hand;

            Label lbKeyBab = new Label(); lbKeyBab.Text = "1) Bab:";
            lbKeyBab.UseMnemonic = false; lbKeyBab.Font = new Font(UiFontName, 8.25F); lbKeyBab.Location = new Point(16, 56); lbKeyBab.AutoSize = true;
            // Each combo starts on its level's default key. These are the same F6 to F9 defaults
            // used as fallbacks in LoadPresetIntoForm and GatherFormCustomPreset. Nothing here
            // stops two levels from picking the same key.
            this.cboKeyBab = CreateShortcutCombo(16, 76, "F6");

            Label lbKeySub = new Label(); lbKeySub.Text = "2) Sub Bab:";
            lbKeySub.UseMnemonic = false; lbKeySub.Font = new Font(UiFontName, 8.25F); lbKeySub.Location = new Point(175, 56); lbKeySub.AutoSize = true;
            this.cboKeySubBab = CreateShortcutCombo(175, 76, "F7");

            Label lbKeyAnak = new Label(); lbKeyAnak.Text = "3) Anak Bab:";
            lbKeyAnak.UseMnemonic = false; lbKeyAnak.Font = new Font(UiFontName, 8.25F); lbKeyAnak.Location = new Point(334, 56); lbKeyAnak.AutoSize = true;
            this.cboKeyAnakSub = CreateShortcutCombo(334, 76, "F8");

            Label lbKeyPOIN = new Label(); lbKeyPOIN.Text = "4) Poin:";
            lbKeyPOIN.UseMnemonic = false; lbKeyPOIN.Font = new Font(UiFontName, 8.25F); lbKeyPOIN.Location = new Point(493, 56); lbKeyPOIN.AutoSize = true;
            this.cboKeyPoin = CreateShortcutCombo(493, 76, "F9");

            // Stored as AutoEnterBody in the preset.
            this.chkAutoEnterKonten = new CheckBox(); this.chkAutoEnterKonten.Text = "Perapian Otomatis"; this.chkAutoEnterKonten.UseMnemonic = false; this.chkAutoEnterKonten.Font = new Font(UiFontName, 8.5F); this.chkAutoEnterKonten.ForeColor = Color.FromArgb(30, 41, 59); this.chkAutoEnterKonten.Location = new Point(16, 112); this.chkAutoEnterKonten.Size = new Size(640, 36); this.chkAutoEnterKonten.Checked = true; this.chkAutoEnterKonten.Cursor = Cursors.Hand;

            Label lbKeyHint = new Label(); lbKeyHint.Text = "Tekan F-Key atau gunakan Makro Menu Set Heading Preset Bab Topik/Sub, Bulir Poin, dan Baris Kutipan";
            lbKeyHint.UseMnemonic = false; lbKeyHint.Font = new Font(UiFontName, 8F, FontStyle.Italic); lbKeyHint.ForeColor = Color.FromArgb(100, 116, 139); lbKeyHint.Location = new Point(16, 150); lbKeyHint.AutoSize = true;

            ui.grpShortcuts.Controls.Add(this.chkShortcuts);
            ui.grpShortcuts.Controls.Add(lbKeyBab); ui.grpShortcuts.Controls.Add(this.cboKeyBab);
            ui.grpShortcuts.Controls.Add(lbKeySub); ui.grpShortcuts.Controls.Add(this.cboKeySubBab);
            ui.grpShortcuts.Controls.Add(lbKeyAnak); ui.grpShortcuts.Controls.Add(this.cboKeyAnakSub);
            ui.grpShortcuts.Controls.Add(lbKeyPOIN); ui.grpShortcuts.Controls.Add(this.cboKeyPoin);
            ui.grpShortcuts.Controls.Add(this.chkAutoEnterKonten);
            ui.grpShortcuts.Controls.Add(lbKeyHint);

            ui.content.Controls.Add(ui.grpShortcuts);
            cy += 195;

            // Subscribed only after all six cards exist, because the handler writes the width of
            // every card.
            ui.content.Resize += new EventHandler(ui.HandleContentResize);

            // The order of Add matters for docking: WinForms docks the most recently added control
            // first. The header takes the top, the bottom bar the bottom, and the Fill panel,
            // added first, gets what remains. Reordering these lines can put the cards under the
            // header or the bar.
            this.Controls.Add(ui.content);
            this.Controls.Add(ui.bottomBar);
            this.Controls.Add(header);

            // Enter triggers the OK button and Escape triggers Tutup, so both keys go through the
            // same DialogResult handling as the mouse.
            this.AcceptButton = ui.btOk;
            this.CancelButton = ui.btCancel;
        }

        /// <summary>
        /// Shared styling for the four margin quick buttons; each caller attaches its own Click
        /// handler.
        /// </summary>
        private Button CreateMarginQuickButton(string text, int left, int top, int width)
        {
            Button btn = new Button();
            btn.Text = text;
            btn.Location = new Point(left, top);
            btn.Size = new Size(width, 26);
            btn.Font = new Font(UiFontName, 8F);
            btn.BackColor = Color.White;
            btn.FlatStyle = FlatStyle.Flat;
            btn.Cursor = Cursors.Hand;
            btn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(203, 213, 225);
            return btn;
        }

        /// <summary>
        /// Builds one shortcut picker over a fixed key list. On a new combo, a selected value that
        /// is not in the list matches no item, and the fallback then picks index 0, which is F6.
        /// </summary>
        private ComboBox CreateShortcutCombo(int left, int top, string selected)
        {
            ComboBox cbo = new ComboBox();
            cbo.Location = new Point(left, top);
            cbo.Size = new Size(140, 24);
            cbo.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo.Font = new Font(UiFontName, 9F);
            // Each combo gets its own copy of the same 17 key names in this order; the stored
            // preset keeps only the chosen text.
            cbo.Items.AddRange(new object[] { "F6", "F7", "F8", "F9", "F1", "F2", "F3", "F4", "F5", "F10", "F11", "F12", "Ctrl+1", "Ctrl+2", "Ctrl+3", "Ctrl+4", "Ctrl+Shift+B" });
            cbo.SelectedItem = selected;
            if (cbo.SelectedIndex < 0 && cbo.Items.Count > 0) cbo.SelectedIndex = 0;
            return cbo;
        }

        /// <summary>
        /// Adds one bold radio to grp with a grey description line under it, at y and y + 22, and
        /// moves y down by 48 for the next row. It returns the radio so the caller can keep it in a
        /// field. Each row gets its own RadioRowUi, so a click on a description checks that row's
        /// radio.
        /// </summary>
        private RadioButton AddStrukturRadioRow(GroupBox grp, ref int y, string title, string desc, bool isChecked)
        {
            RadioRowUi rowUi = new RadioRowUi();
            RadioButton rd = new RadioButton();
            rd.Text = title;
            rd.UseMnemonic = false;
            rd.Font = new Font(UiFontName, 9.25F, FontStyle.Bold);
            rd.ForeColor = Color.FromArgb(20, 30, 50);
            rd.Location = new Point(16, y);
            rd.Size = new Size(620, 22);
            rd.Checked = isChecked;
            rd.Cursor = Cursors.Hand;
            rowUi.radio = rd;

            Label lbDesc = new Label();
            lbDesc.Text = desc;
            lbDesc.UseMnemonic = false;
            lbDesc.Font = new Font(UiFontName, 8.25F, FontStyle.Regular);
            lbDesc.ForeColor = Color.FromArgb(100, 116, 139);
            lbDesc.Location = new Point(38, y + 22);
            lbDesc.Size = new Size(600, 18);
            lbDesc.AutoSize = true;
            lbDesc.Cursor = Cursors.Hand;
            lbDesc.Click += new EventHandler(rowUi.FocusRow);

            grp.Controls.Add(rd);
            grp.Controls.Add(lbDesc);
            // The 48 px step is what the card-height formula in BuildDialogUi relies on.
            y += 48;
            return rd;
        }

        /// <summary>
        /// Writes the four margin spinners in left, top, right, bottom order. Each double is cast
        /// to decimal and must fall within the spinners' 0.5 to 10.0 cm range.
        /// </summary>
        private void SetAllNudValues(double left, double top, double right, double bottom)
        {
            nudMarginKiri.Value = (decimal)left;
            nudMarginAtas.Value = (decimal)top;
            nudMarginKanan.Value = (decimal)right;
            nudMarginBawah.Value = (decimal)bottom;
        }

        /// <summary>
        /// Copies a preset into the controls, the inverse of GatherFormCustomPreset. Sizes are
        /// clamped to the spinner ranges, and spacing and structure are chosen by tolerance and
        /// keyword matching. A font name not in the list leaves the font combo unchanged. Called
        /// from the constructor, on combo selection and after importing a file.
        /// </summary>
        private void LoadPresetIntoForm(CampusPreset preset)
        {
            // A null preset changes nothing in the form.
            if (preset == null) return;

            // The name box takes the preset's name, so saving straight after selecting a preset
            // writes a file under that same name.
            txtPresetNama.Text = preset.Name;

            SetAllNudValues(
                preset.MarginKiri,
                preset.MarginAtas,
                preset.MarginKanan,
                preset.MarginBawah
            );

            // A case-insensitive match selects the font. A name not in cboFontName, or a null
            // name, leaves the previously selected font in place rather than falling back to the
            // first entry.
            for (int i = 0; i < cboFontName.Items.Count; i++)
            {
                if (string.Equals(cboFontName.Items[i].ToString(), preset.FontName, StringComparison.OrdinalIgnoreCase))
                { cboFontName.SelectedIndex = i; break; }
            }

            // Clamping keeps each assignment within the spinner's Minimum and Maximum.
            // FontSizeBody 30 becomes Min(24, 30) = 24, then Max(8, 24) = 24. FontSizeBab 6
            // becomes Max(8, 6) = 8, and an indent of -1 becomes 0.
            nudFontBody.Value = (decimal)Math.Max(8.0, Math.Min(24.0, preset.FontSizeBody));
            nudFontBab.Value = (decimal)Math.Max(8.0, Math.Min(36.0, preset.FontSizeBab));
            nudIndentKuliah.Value = (decimal)Math.Max(0.0, Math.Min(5.0, preset.FirstLineIndentCm));

            // Spacing maps to a radio by tolerance, tested in this order: within 0.1 of 2.0,
            // within 0.05 of 1.15, within 0.05 of 1.0, otherwise 1.5. For example, 1.95 selects
            // spacing 2, 1.12 selects 1.15 and 0.98 selects 1. Values of 1.3 or 0 fall through to
            // 1.5.
            double pSpasi = preset.LineSpacing;
            if (Math.Abs(pSpasi - 2.0) < 0.1)
                radSpasi2.Checked = true;
            else if (Math.Abs(pSpasi - 1.15) < 0.05)
                radSpasi115.Checked = true;
            else if (Math.Abs(pSpasi - 1.0) < 0.05)
                radSpasi1.Checked = true;
            else
                radSpasi15.Checked = true;

            // A null Hierarchy becomes an empty string, which matches no keyword and so lands on
            // the formal structure.
            string hNames = (preset.Hierarchy ?? "").ToUpperInvariant();
            // Keywords are tested in this order and the first hit wins, so text with several
            // keywords picks the earliest. A free-text hierarchy of "Jurnal A4" upper-cases to
            // "JURNAL A4", hits the A4 test before JURNAL, and selects the Kuliah radio. Each
            // Hierarchy* constant maps back to its own radio, and HierarchyFormal is reached only
            // through the final else.
            if (hNames.Contains("INDEPENDEN"))
                radStrukturNormal.Checked = true;
            else if (hNames.Contains("COMPACT") || hNames.Contains("KOMPAK"))
                radStrukturCompact.Checked = true;
            else if (hNames.Contains("MANDIRI") || hNames.Contains("MAHASISWA"))
                radStrukturMahasiswaMandiri.Checked = true;
            else if (hNames.Contains(HierarchyKuliah) || hNames.Contains("A4"))
                radStrukturKuliah.Checked = true;
            else if (hNames.Contains("PREMIUM"))
                radStrukturPremium.Checked = true;
            else if (hNames.Contains("INTERNASIONAL"))
                radStrukturInternational.Checked = true;
            else if (hNames.Contains("BERSIH"))
                radStrukturClean.Checked = true;
            else if (hNames.Contains("MODERN"))
                radStrukturModern.Checked = true;
            else if (hNames.Contains("KLASIK"))
                radStrukturClassic.Checked = true;
            else if (hNames.Contains("JURNAL"))
                radStrukturJurnal.Checked = true;
            else
                radStrukturFormal.Checked = true;

            // The three page flags copy straight across. The safety margin is a number in the
            // preset but only a checkbox here, so any positive value checks it.
            chkCoverPlain.Checked = preset.CoverPlain;
            chkKatPengantarRoman.Checked = preset.FrontRoman;
            chkBabBawah.Checked = preset.ChapterBottom;
            chkSafetyMargin.Checked = preset.SafetyMarginCm > 0.0;

            chkShortcuts.Checked = preset.EnableShortcuts;
            // The ?? fallback applies only to a null key name; a non-null name that is not in the
            // combo list is not replaced by these defaults.
            cboKeyBab.SelectedItem = preset.ShortcutBab ?? "F6";
            cboKeySubBab.SelectedItem = preset.ShortcutSubBab ?? "F7";
            cboKeyAnakSub.SelectedItem = preset.ShortcutAnakSub ?? "F8";
            cboKeyPoin.SelectedItem = preset.ShortcutPoin ?? "F9";
            chkAutoEnterKonten.Checked = preset.AutoEnterBody;
        }

        /// <summary>
        /// Reads every control into a new CampusPreset, the inverse of LoadPresetIntoForm. Every
        /// field this dialog edits is filled, with fallbacks where a control could be empty. Save,
        /// export and OK all use this one method, so they serialise the same values.
        /// </summary>
        private CampusPreset GatherFormCustomPreset()
        {
            CampusPreset preset = new CampusPreset();
            // Surrounding spaces are trimmed. A blank or whitespace-only name becomes "Preset
            // Kampus Kustom", which is also the file name on save.
            preset.Name = string.IsNullOrEmpty(txtPresetNama.Text.Trim()) ? "Preset Kampus Kustom" : txtPresetNama.Text.Trim();
            preset.MarginKiri = (double)nudMarginKiri.Value;
            preset.MarginAtas = (double)nudMarginAtas.Value;
            preset.MarginKanan = (double)nudMarginKanan.Value;
            preset.MarginBawah = (double)nudMarginBawah.Value;
            // cboFontName is a DropDownList whose index 0 is selected at build time, so this
            // fallback matters only if the selection is cleared.
            preset.FontName = cboFontName.SelectedItem != null ? cboFontName.SelectedItem.ToString() : "Times New Roman";
            preset.FontSizeBody = (double)nudFontBody.Value;
            preset.FontSizeBab = (double)nudFontBab.Value;
            preset.FirstLineIndentCm = (double)nudIndentKuliah.Value;

            // Produces exactly 2.0, 1.15, 1.0 or 1.5, and LoadPresetIntoForm maps each of these
            // back to the same radio.
            if (radSpasi2.Checked)
                preset.LineSpacing = 2.0;
            else if (radSpasi115.Checked)
                preset.LineSpacing = 1.15;
            else if (radSpasi1.Checked)
                preset.LineSpacing = 1.0;
            else
                preset.LineSpacing = 1.5;

            // The structure radios exclude one another, so the order of these tests does not
            // change the result. The final else maps radStrukturFormal to HierarchyFormal.
            if (radStrukturNormal.Checked)
                preset.Hierarchy = HierarchyNormal;
            else if (radStrukturPremium.Checked)
                preset.Hierarchy = HierarchyPremium;
            else if (radStrukturInternational.Checked)
                preset.Hierarchy = HierarchyInternational;
            else if (radStrukturClean.Checked)
                preset.Hierarchy = HierarchyClean;
            else if (radStrukturModern.Checked)
                preset.Hierarchy = HierarchyModern;
            else if (radStrukturClassic.Checked)
                preset.Hierarchy = HierarchyClassic;
            else if (radStrukturJurnal.Checked)
                preset.Hierarchy = HierarchyJurnal;
            else if (radStrukturCompact.Checked)
                preset.Hierarchy = HierarchyCompact;
            else if (radStrukturMahasiswaMandiri.Checked)
                preset.Hierarchy = HierarchyMandiri;
            else if (radStrukturKuliah.Checked)
                preset.Hierarchy = HierarchyKuliah;
            else
                preset.Hierarchy = HierarchyFormal;

            preset.CoverPlain = chkCoverPlain.Checked;
            preset.FrontRoman = chkKatPengantarRoman.Checked;
            preset.ChapterBottom = chkBabBawah.Checked;
            // The safety margin is saved as either 1.5 cm or 0. A preset loaded with
            // SafetyMarginCm 2.0 shows the box checked and is saved back as 1.5.
            preset.SafetyMarginCm = chkSafetyMargin.Checked ? 1.5 : 0.0;
            preset.EnableShortcuts = chkShortcuts.Checked;
            // The key fallbacks match the defaults used at load time, so a level with no selection
            // still gets F6, F7, F8 or F9.
            preset.ShortcutBab = cboKeyBab.SelectedItem != null ? cboKeyBab.SelectedItem.ToString() : "F6";
            preset.ShortcutSubBab = cboKeySubBab.SelectedItem != null ? cboKeySubBab.SelectedItem.ToString() : "F7";
            preset.ShortcutAnakSub = cboKeyAnakSub.SelectedItem != null ? cboKeyAnakSub.SelectedItem.ToString() : "F8";
            preset.ShortcutPoin = cboKeyPoin.SelectedItem != null ? cboKeyPoin.SelectedItem.ToString() : "F9";
            preset.AutoEnterBody = chkAutoEnterKonten.Checked;
            return preset;
        }

        /// <summary>
        /// Gathers the form and writes it as UTF-8 JSON into presetStudioDir under the sanitised
        /// preset name. It then reloads the collection so the new file appears in the combo. Saving
        /// under an existing name replaces that file, since File.WriteAllText overwrites. Any
        /// exception from gathering, writing or reloading is shown in a message box instead of
        /// propagating.
        /// </summary>
        private void SaveCurrentPresetToFile()
        {
            try
            {
                CampusPreset preset = GatherFormCustomPreset();
                // Characters not allowed in Windows file names are replaced by underscores, then
                // the result is trimmed. For example, "Preset A/B: Teknik" becomes "Preset A_B_
                // Teknik".
                string fname = System.Text.RegularExpressions.Regex.Replace(preset.Name, @"[\\/:*?""<>|]", "_").Trim();
                // Covers the case where nothing is left after trimming.
                if (string.IsNullOrEmpty(fname)) fname = "IJU_Preset";

                string path = Path.Combine(presetStudioDir, fname + ".json");
                File.WriteAllText(path, preset.ToJson(), Encoding.UTF8);

                MessageBox.Show("Preset berhasil disimpan di: " + path,
                                "Preset Tersimpan", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Segarkan list
                RefreshPresetList();
                // Cari index yang cocok
                for (int i = cboSavedPresets.Items.Count - 1; i >= 0; i--)
                {
                    // RefreshPresetList has just selected index 0, which loaded the first built-in
                    // into the form. This loop reselects the saved name, which loads the saved
                    // values back. It scans from the end so a user file wins over a built-in with
                    // the same name. If nothing matches, the first built-in stays in the form.
                    if (cboSavedPresets.Items[i].ToString() == preset.Name)
                    {
                        cboSavedPresets.SelectedIndex = i;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Gagal menyimpan file preset: " + ex.Message, "Kesalahan Tulis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Writes the gathered preset as UTF-8 JSON to a path the user picks, without touching
        /// presetStudioDir or the combo list. A cancelled file dialog writes nothing.
        /// </summary>
        private void ExportPresetAs()
        {
            try
            {
                CampusPreset preset = GatherFormCustomPreset();
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    // The suggested file name uses the same character replacement as saving, so
                    // exported files and collection files are named alike.
                    string fname = System.Text.RegularExpressions.Regex.Replace(preset.Name, @"[\\/:*?""<>|]", "_").Trim();
                    sfd.FileName = fname + ".json";
                    sfd.Filter = "Preset JSON (*.json)|*.json|Semua File (*.*)|*.*";
                    sfd.Title = "Simpan Preset sebagai ke Lokasi Lain";

                    if (sfd.ShowDialog(this) == DialogResult.OK)
                    {
                        // Replaces any existing file at the chosen path; SaveFileDialog asks
                        // before overwriting by default.
                        File.WriteAllText(sfd.FileName, preset.ToJson(), Encoding.UTF8);
                        MessageBox.Show("Preset berhasil diekspor ke: " + sfd.FileName, "Ekspor Selesai", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Gagal mengekspor preset: " + ex.Message, "Kesalahan Ekspor", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Reads a preset from a file the user chooses and applies it to the form only. It is not
        /// added to loadedPresets or the combo, and the combo keeps its previous selection; saving
        /// afterwards copies it into the collection. Read or parse errors are shown in a message
        /// box.
        /// </summary>
        private void ImportPresetFrom()
        {
            try
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = "Preset JSON (*.json)|*.json|Semua File (*.*)|*.*";
                    ofd.Title = "Muat Preset Kampus dari File Eksternal";

                    if (ofd.ShowDialog(this) == DialogResult.OK)
                    {
                        string content = File.ReadAllText(ofd.FileName, Encoding.UTF8);
                        CampusPreset loaded = CampusPreset.FromJson(content);
                        // The imported preset goes through the same clamping and keyword matching
                        // as a collection preset.
                        LoadPresetIntoForm(loaded);
                        MessageBox.Show("Berhasil memuat dan menerapkan preset kampus bernama: '" + loaded.Name + "'", "Pemuatan Sukses", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Gagal memuat file preset: " + ex.Message, "Kesalahan Pembacaan", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void BtLoad_Click(object sender, EventArgs e)
        {
            ImportPresetFrom();
        }

        /// <summary>
        /// The bottom bar's Simpan and the card's Simpan ke Koleksi do the same thing. Neither
        /// closes the dialog or sets ResultJson.
        /// </summary>
        private void BtBottomSave_Click(object sender, EventArgs e)
        {
            SaveCurrentPresetToFile();
        }

        private void BtSave_Click(object sender, EventArgs e)
        {
            SaveCurrentPresetToFile();
        }

        /// <summary>
        /// Runs before the form closes with DialogResult.OK. It only serialises the current
        /// controls and writes no file, so the caller receives the preset even if it was never
        /// saved to the collection.
        /// </summary>
        private void BtOk_Click(object sender, EventArgs e)
        {
            CampusPreset preset = GatherFormCustomPreset();
            ResultJson = preset.ToJson();
        }

        /// <summary>
        /// Relies on the shared index between the combo and loadedPresets. An index of -1 fails the
        /// bounds test and leaves the form unchanged.
        /// </summary>
        private void CboSavedPresets_SelectedIndexChanged(object sender, EventArgs e)
        {
            int idx = cboSavedPresets.SelectedIndex;
            if (idx >= 0 && idx < loadedPresets.Count)
            {
                LoadPresetIntoForm(loadedPresets[idx]);
            }
        }

        private void BtSaveAs_Click(object sender, EventArgs e)
        {
            ExportPresetAs();
        }

        /// <summary>
        /// The quick margin handlers change only the four margin spinners, in left, top, right,
        /// bottom order: 4, 4, 3, 3 here.
        /// </summary>
        private void BtPresetIndonesia_Click(object sender, EventArgs e)
        {
            SetAllNudValues(4.0, 4.0, 3.0, 3.0);
        }

        /// <summary>
        /// Sets all four margins to 3 cm.
        /// </summary>
        private void BtPresetIJU_Click(object sender, EventArgs e)
        {
            SetAllNudValues(3.0, 3.0, 3.0, 3.0);
        }
        /// <summary>
        /// Sets all four margins to 2.54 cm, which is within the 0.5 to 10 cm spinner range.
        /// </summary>
        private void BtPresetJUTA_Click(object sender, EventArgs e) { SetAllNudValues(2.54, 2.54, 2.54, 2.54); }
        /// <summary>
        /// Sets the left margin to 4 cm and the other three to 3 cm.
        /// </summary>
        private void BtPresetStudi_Click(object sender, EventArgs e)
        {
            SetAllNudValues(4.0, 3.0, 3.0, 3.0);
        }

    }
}
