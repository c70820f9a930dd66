/*
 * Shows a dialog for viewing and rebinding the keyboard shortcuts of a Word add-in, saves the
 * chosen keys to a small JSON-shaped text file under the user's application-data folder, and
 * pushes them into Word by running a macro. The constructor builds a fixed default list, overlays
 * any saved primary keys, builds the controls and then fills the list view. The shared `shortcuts`
 * list drives everything, and its order matters: list-view row i, action combo item i and
 * `shortcuts[i]` all refer to the same action. A save reads the modifier and key combos and builds
 * a key string. It then checks that string against the other actions, updates the entry, rewrites
 * the file, refreshes the list and calls Word again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Generic;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Modal-style settings form: all state lives in the `shortcuts` list plus the combo boxes that
    /// edit the selected entry.
    /// </summary>
    public class DialogPengaturanShortcut : Form
    {
        /// <summary>
        /// Holds two pages, the read-only list and the editor; the list's double-click handler
        /// switches this control to the editor page.
        /// </summary>
        private TabControl tabControl;
        private TabPage tabPageView;
        private TabPage tabPageCustomize;

        // View Mode Controls
        private ListView listViewShortcuts;

        // Customize Mode Controls
        private ComboBox comboBoxAction;
        /// <summary>
        /// Five fixed entries; `SetComboBoxesFromKey` and `GeneratedShortcut` rely on index 3
        /// meaning Alt alone and index 4 meaning no modifier.
        /// </summary>
        private ComboBox comboBoxModifier;
        private ComboBox comboBoxKey;
        /// <summary>
        /// Shows the key string that a save would store, as built by `GeneratedShortcut`.
        /// </summary>
        private Label lblGeneratedKey;
        private Label lblDescription;
        private Label lblStatus;

        /// <summary>
        /// Per-user file in the roaming application-data folder; its content is JSON-shaped even
        /// though the name ends in .ini.
        /// </summary>
        private string configFilePath;
        /// <summary>
        /// Order is significant: `LoadDefaultShortcuts` fixes it, and list rows and action combo
        /// items are built in the same order, so one index addresses all three.
        /// </summary>
        private List<ShortcutItem> shortcuts = new List<ShortcutItem>();

        /// <summary>
        /// Order matters: defaults must exist before saved keys can overlay them, and the action
        /// combo and list view are filled from the list, so the UI is built after loading and the
        /// list view is filled only once its control exists.
        /// </summary>
        public DialogPengaturanShortcut()
        {
            // Typically resolves to something like
            // C:\Users\<name>\AppData\Roaming\AsistenSkripsi_TaskPane_Shortcuts.ini.
            configFilePath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "AsistenSkripsi_TaskPane_Shortcuts.ini");

            LoadDefaultShortcuts();
            LoadCustomizations();
            InitializeCustomComponents();
            LoadListView();
        }

        /// <summary>
        /// Rebuilds the list from scratch with new items, so earlier edits to PrimaryKey are
        /// discarded; the reset button relies on this.
        /// </summary>
        private void LoadDefaultShortcuts()
        {
            // Clearing keeps the count at exactly twelve when this runs again during a reset, so
            // combo and row indices stay valid.
            shortcuts.Clear();

            // Arguments are id, display name, primary key, a short label, alternate key, category
            // and description; the id is what the saved file and the Word macro lookup use.
            shortcuts.Add(new ShortcutItem("PetaNavigasi_Open", "Buka Drawer Peta Navigasi (Esc)", "ESCAPE", "Esc", "Ctrl+Alt+1", "Navigasi & Tampilan", "Membuka dasbor peta navigasi tab panel sisi."));
            shortcuts.Add(new ShortcutItem("PetaNavigasi_Close", "Tutup Drawer Peta Navigasi (Alt+X)", "ALT+X", "Alt+X", "Ctrl+Alt+2", "Navigasi & Tampilan", "Menutup dasbor peta navigasi sisi."));
            shortcuts.Add(new ShortcutItem("TabSidang_Run", "Buka Tab Sidang TA", "ALT+SHIFT+J", "Alt+Shift+J", "Ctrl+Alt+3", "Navigasi & Tampilan", "Langsung beralih ke tab Sidang dan aktifkan drawer."));
            shortcuts.Add(new ShortcutItem("TabSkripsi_Run", "Buka Tab Skripsi", "ALT+SHIFT+K", "Alt+Shift+K", "Ctrl+Alt+4", "Navigasi & Tampilan", "Langsung beralih ke tab Skripsi dan aktifkan drawer."));
            shortcuts.Add(new ShortcutItem("TabPander_Run", "Buka Tab Bantuan Pander", "ALT+SHIFT+L", "Alt+Shift+L", "Ctrl+Alt+5", "Bantuan & Suara", "Langsung beralih ke tab panduan Pander dan aktifkan drawer."));
            shortcuts.Add(new ShortcutItem("TabTTS_Run", "Buka Tab TTS (Bacakan Otomatis)", "ALT+SHIFT+M", "Alt+Shift+M", "Ctrl+Alt+6", "Bantuan & Suara", "Langsung beralih ke tab TTS dan aktifkan drawer."));
            shortcuts.Add(new ShortcutItem("TabKatalog_Run", "Buka Tab Katalog Referensi", "ALT+SHIFT+I", "Alt+Shift+I", "Ctrl+Alt+7", "Referensi & Pengaturan", "Langsung beralih ke tab Katalog dan aktifkan drawer."));
            shortcuts.Add(new ShortcutItem("TabPengaturan_Run", "Buka Tab Pengaturan", "ALT+SHIFT+O", "Alt+Shift+O", "Ctrl+Alt+8", "Referensi & Pengaturan", "Langsung beralih ke tab Pengaturan dan aktifkan drawer."));
            shortcuts.Add(new ShortcutItem("TabSettingIsi_Run", "Buka Tab Pengaturan Isi", "ALT+SHIFT+P", "Alt+Shift+P", "Ctrl+Alt+9", "Referensi & Pengaturan", "Langsung beralih ke tab Pengaturan Isi dan aktifkan drawer."));
            // An empty alternate key shows as a dash in the list view.
            shortcuts.Add(new ShortcutItem("ToggleImmersiveMode", "Beralih Immersive Mode (Layar Penuh)", "ALT+SHIFT+H", "Alt+Shift+H", "", "Immersive Mode", "Menyembunyikan Ribbon dan Status Bar agar kerja lebih fokus."));
            shortcuts.Add(new ShortcutItem("ToggleZenMode", "Beralih Zen Mode (Mode Fokus Sempit)", "ALT+SHIFT+G", "Alt+Shift+G", "", "Zen Mode", "Mengecilkan area teks utama dan menyembunyikan elemen lainnya."));
            shortcuts.Add(new ShortcutItem("MulaiMembaca", "Mulai Bacakan Suara (TTS)", "F9", "F9", "", "Bacakan Suara (TTS)", "Memulai pembacaan suara otomatis dokumen."));
        }

        /// <summary>
        /// Overlays saved primary keys onto the defaults by id; ids absent from the file keep their
        /// default key, and any read failure silently leaves all defaults in place.
        /// </summary>
        private void LoadCustomizations()
        {
            try
            {
                if (File.Exists(configFilePath))
                {
                    string iniContent = File.ReadAllText(configFilePath, Encoding.UTF8);
                    // Only ids already in the list are looked up, so extra entries in the file are
                    // ignored.
                    foreach (var item in shortcuts)
                    {
                        string key = ExtractKey(iniContent, item.Id);
                        // A missing or empty value yields null from `ExtractKey`, which leaves the
                        // default key untouched.
                        if (!string.IsNullOrEmpty(key))
                        {
                            item.PrimaryKey = key;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Finds `"id": "value"` anywhere in the text with a regex rather than a JSON parser; only
        /// the first match counts, and whitespace around the colon is allowed.
        /// </summary>
        private string ExtractKey(string iniContent, string id)
        {
            try
            {
                // For id `ToggleZenMode` the pattern matches `"ToggleZenMode" : "Alt + Shift + Z"`
                // and captures `Alt + Shift + Z`; `[^"]+` needs at least one character, so `""`
                // does not match.
                string pattern = "\"" + id + "\"\\s*:\\s*\"([^\"]+)\"";
                Match match = Regex.Match(iniContent, pattern);
                if (match.Success)
                {
                    return match.Groups[1].Value;
                }
            }
            catch { }
            // Reached when nothing matched or the regex threw; the caller treats null as "keep the
            // default".
            return null;
        }

        /// <summary>
        /// Writes every entry, not just changed ones, so after the first save the file holds all
        /// twelve ids; errors are swallowed, so a failed write leaves no trace in the UI.
        /// </summary>
        private void SaveCustomizations()
        {
            try
            {
                // The application-data folder normally exists; creating it only matters on an
                // unusual profile.
                string directory = Path.GetDirectoryName(configFilePath);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // Builds the same shape `ExtractKey` reads: one `"id": "key"` pair per line inside
                // braces.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("{");
                for (int i = 0; i < shortcuts.Count; i++)
                {
                    ShortcutItem s = shortcuts[i];
                    // Adds a comma after each pair except the last; with twelve entries that is
                    // eleven commas.
                    sb.AppendFormat("  \"{0}\": \"{1}\"{2}", s.Id, s.PrimaryKey, (i < shortcuts.Count - 1 ? "," : "") + Environment.NewLine);
                }
                sb.AppendLine("}");

                // Overwrites the whole file each time.
                File.WriteAllText(configFilePath, sb.ToString(), Encoding.UTF8);
            }
            catch { }
        }

        /// <summary>
        /// Builds the form chrome: header, footer with status and close button, and the tab control
        /// whose page contents come from the two Create methods.
        /// </summary>
        private void InitializeCustomComponents()
        {
            // Form properties
            this.Text = "Pengaturan Pintasan Keyboard (Custom Shortcuts) v2.0";
            this.ClientSize = new Size(820, 580);
            this.MinimumSize = new Size(760, 520);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Font = new Font("Segoe UI", 9.25f, FontStyle.Regular);
            this.BackColor = Color.FromArgb(248, 250, 252);
            this.Icon = SystemIcons.Application;

            // Header Panel
            Panel panelHeader = new Panel();
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 68;
            panelHeader.BackColor = Color.FromArgb(15, 23, 42);

            Label lblHeaderTitle = new Label();
            lblHeaderTitle.Text = "Customization System Shortcut Custom Addin";
            lblHeaderTitle.Font = new Font("Segoe UI", 11.5f, FontStyle.Bold);
            lblHeaderTitle.ForeColor = Color.White;
            lblHeaderTitle.Location = new Point(20, 12);
            lblHeaderTitle.AutoSize = true;

            Label lblHeaderSubtitle = new Label();
            lblHeaderSubtitle.Text = "Ubah atau tinjau semua pintasan tombol Word Add-in Anda dalam satu tempat";
            lblHeaderSubtitle.Font = new Font("Segoe UI", 8.75f, FontStyle.Regular);
            lblHeaderSubtitle.ForeColor = Color.FromArgb(148, 163, 184);
            lblHeaderSubtitle.Location = new Point(20, 38);
            lblHeaderSubtitle.AutoSize = true;

            panelHeader.Controls.Add(lblHeaderTitle);
            panelHeader.Controls.Add(lblHeaderSubtitle);

            // Bottom panel (Footer)
            Panel panelFooter = new Panel();
            panelFooter.Dock = DockStyle.Bottom;
            panelFooter.Height = 60;
            panelFooter.BackColor = Color.FromArgb(241, 245, 249);

            lblStatus = new Label();
            lblStatus.Text = "Siap";
            lblStatus.ForeColor = Color.FromArgb(71, 85, 105);
            lblStatus.Font = new Font("Segoe UI", 9.0f, FontStyle.Italic);
            lblStatus.Location = new Point(20, 20);
            lblStatus.AutoSize = true;

            Button btnClose = new Button();
            btnClose.Text = "Tutup";
            btnClose.Size = new Size(110, 36);
            // The footer is still at its default 200-pixel width here, so x is 70 and the right
            // edge sits 20 pixels from the panel edge; the right anchor keeps that 20-pixel gap
            // once docking widens the panel.
            btnClose.Location = new Point(panelFooter.ClientSize.Width - 130, 12);
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnClose.BackColor = Color.FromArgb(226, 232, 240);
            btnClose.ForeColor = Color.FromArgb(30, 41, 59);
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnClose.Cursor = Cursors.Hand;
            btnClose.Click += (s, e) => this.Close();

            panelFooter.Controls.Add(lblStatus);
            panelFooter.Controls.Add(btnClose);

            // Tab Control
            tabControl = new TabControl();
            tabControl.Dock = DockStyle.Fill;
            tabControl.Padding = new Point(16, 8);
            tabControl.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);

            tabPageView = new TabPage("📋 Tampilkan / List Pintasan");
            tabPageView.BackColor = Color.White;
            tabPageView.Font = new Font("Segoe UI", 9.0f, FontStyle.Regular);

            tabPageCustomize = new TabPage("⚙️ Ubah Pintasan Keyboard");
            tabPageCustomize.BackColor = Color.White;
            tabPageCustomize.Font = new Font("Segoe UI", 9.0f, FontStyle.Regular);

            tabControl.TabPages.Add(tabPageView);
            tabControl.TabPages.Add(tabPageCustomize);

            // ListView Tab
            CreateViewTabContents();

            // Customize Tab
            CreateCustomizeTabContents();

            // The Fill control is added first so that, under WinForms docking order, the footer
            // and header take their bottom and top strips and the tab control gets the remaining
            // space.
            this.Controls.Add(tabControl);
            this.Controls.Add(panelFooter);
            this.Controls.Add(panelHeader);
        }

        /// <summary>
        /// Builds the read-only grid; its column order matches the sub-items added in
        /// `LoadListView`.
        /// </summary>
        private void CreateViewTabContents()
        {
            listViewShortcuts = new ListView();
            listViewShortcuts.Dock = DockStyle.Fill;
            listViewShortcuts.View = View.Details;
            listViewShortcuts.FullRowSelect = true;
            listViewShortcuts.GridLines = true;
            listViewShortcuts.MultiSelect = false;
            listViewShortcuts.Font = new Font("Segoe UI", 9.25f, FontStyle.Regular);

            listViewShortcuts.Columns.Add("No", 45, HorizontalAlignment.Center);
            listViewShortcuts.Columns.Add("Nama Fungsi / Action", 220, HorizontalAlignment.Left);
            listViewShortcuts.Columns.Add("Pintasan Utama", 130, HorizontalAlignment.Center);
            listViewShortcuts.Columns.Add("Pintasan Alter", 130, HorizontalAlignment.Center);
            listViewShortcuts.Columns.Add("Kategori", 130, HorizontalAlignment.Left);
            listViewShortcuts.Columns.Add("Keterangan Terperinci", 280, HorizontalAlignment.Left);

            // Jumps to the editor for the double-clicked action; this works because the row index
            // equals the action combo index.
            listViewShortcuts.DoubleClick += (s, e) =>
            {
                if (listViewShortcuts.SelectedItems.Count > 0)
                {
                    int index = listViewShortcuts.SelectedItems[0].Index;
                    // Guards against a row index outside the list, which would throw when assigned
                    // to the combo.
                    if (index >= 0 && index < shortcuts.Count)
                    {
                        // Setting the index fires `LoadSelectedAction`, which loads that action's
                        // key into the modifier and key combos before the tab switches.
                        comboBoxAction.SelectedIndex = index;
                        tabControl.SelectedTab = tabPageCustomize;
                    }
                }
            };

            Panel pnlBottomNote = new Panel();
            pnlBottomNote.Dock = DockStyle.Bottom;
            pnlBottomNote.Height = 75;
            pnlBottomNote.BackColor = Color.FromArgb(240, 249, 255);
            pnlBottomNote.Padding = new Padding(12);

            Label lblNote = new Label();
            lblNote.Dock = DockStyle.Fill;
            lblNote.Text = "💡 TIP: Klik dua kali pada salah satu kolom nama fungsi di bawah untuk langsung menuju formulir pengubahan kunci tombol pintasan yang Anda inginkan!";
            lblNote.ForeColor = Color.FromArgb(3, 105, 161);
            lblNote.Font = new Font("Segoe UI", 8.75f, FontStyle.Regular);

            pnlBottomNote.Controls.Add(lblNote);

            // As in the form itself, the Fill list is added before the Bottom note panel so the
            // note keeps its 75-pixel strip.
            tabPageView.Controls.Add(listViewShortcuts);
            tabPageView.Controls.Add(pnlBottomNote);
        }

        /// <summary>
        /// Rebuilds every row from the current list; it is called after each save and reset so the
        /// grid reflects PrimaryKey changes.
        /// </summary>
        private void LoadListView()
        {
            listViewShortcuts.Items.Clear();
            for (int i = 0; i < shortcuts.Count; i++)
            {
                ShortcutItem s = shortcuts[i];
                // The No column is one-based, so `shortcuts[0]` shows as 1.
                ListViewItem row = new ListViewItem((i + 1).ToString());
                row.SubItems.Add(s.Name);
                row.SubItems.Add(s.PrimaryKey);
                // Empty alternates display as a dash, for example for the two mode toggles and the
                // speech entry.
                row.SubItems.Add(string.IsNullOrEmpty(s.AltKey) ? "—" : s.AltKey);
                row.SubItems.Add(s.Category);
                row.SubItems.Add(s.Description);

                // Shades odd indices, so rows numbered 2, 4, 6 and so on get the tint.
                if (i % 2 == 1)
                {
                    row.BackColor = Color.FromArgb(248, 250, 252);
                }

                listViewShortcuts.Items.Add(row);
            }
        }

        /// <summary>
        /// Builds the editor: pick an action, choose modifier and key, preview, save; plus reset
        /// and reapply-to-Word buttons.
        /// </summary>
        private void CreateCustomizeTabContents()
        {
            Panel pnlCustomize = new Panel();
            pnlCustomize.Dock = DockStyle.Fill;
            pnlCustomize.Padding = new Padding(25);
            pnlCustomize.AutoScroll = true;

            GroupBox grpCustomize = new GroupBox();
            grpCustomize.Text = "Pembaruan Skema Shortcut Keyboard";
            grpCustomize.Location = new Point(20, 15);
            grpCustomize.Size = new Size(740, 260);
            grpCustomize.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            grpCustomize.ForeColor = Color.FromArgb(15, 23, 42);

            Label lblActionTitle = new Label();
            lblActionTitle.Text = "1) Pilih Fungsi / Aksi yang Ingin Diubah Shortcut-nya:";
            lblActionTitle.Location = new Point(20, 32);
            lblActionTitle.AutoSize = true;
            lblActionTitle.Font = new Font("Segoe UI", 9.0f, FontStyle.Regular);

            comboBoxAction = new ComboBox();
            comboBoxAction.Location = new Point(20, 54);
            comboBoxAction.Size = new Size(320, 26);
            comboBoxAction.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxAction.Font = new Font("Segoe UI", 9.25f, FontStyle.Regular);

            // Item order follows `shortcuts`, which is what lets `SelectedIndex` be used directly
            // as the list index.
            foreach (var s in shortcuts.ToArray())
            {
                comboBoxAction.Items.Add(s.Name);
            }

            lblDescription = new Label();
            lblDescription.Text = "Pilih fungsi untuk melihat keterangannya.";
            lblDescription.Location = new Point(20, 88);
            lblDescription.Size = new Size(700, 22);
            lblDescription.ForeColor = Color.FromArgb(100, 116, 139);
            lblDescription.Font = new Font("Segoe UI", 8.75f, FontStyle.Italic);

            Label lblModLabel = new Label();
            lblModLabel.Text = "2) Kombinasi Modifier:";
            lblModLabel.Location = new Point(20, 120);
            lblModLabel.AutoSize = true;
            lblModLabel.Font = new Font("Segoe UI", 9.0f, FontStyle.Regular);

            comboBoxModifier = new ComboBox();
            comboBoxModifier.Location = new Point(20, 142);
            comboBoxModifier.Size = new Size(160, 26);
            comboBoxModifier.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxModifier.Font = new Font("Segoe UI", 9.25f, FontStyle.Regular);
            // Only these five forms can be produced, so a saved key using a different modifier
            // cannot be recreated exactly by the editor.
            comboBoxModifier.Items.AddRange(new object[] {
                "Alt + Shift",
                "Ctrl + Shift",
                "Ctrl + Alt",
                "Hanya Alt",
                "Hapus Kombinasi (Hanya Tombol)"
            });

            Label lblKeyLabel = new Label();
            lblKeyLabel.Text = "3) Huruf / Tombol Utama:";
            lblKeyLabel.Location = new Point(200, 120);
            lblKeyLabel.AutoSize = true;
            lblKeyLabel.Font = new Font("Segoe UI", 9.0f, FontStyle.Regular);

            comboBoxKey = new ComboBox();
            comboBoxKey.Location = new Point(200, 142);
            comboBoxKey.Size = new Size(140, 26);
            comboBoxKey.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxKey.Font = new Font("Segoe UI", 9.25f, FontStyle.Regular);

            // 10 digits, 26 letters and F1 to F12 give 48 keys; Escape is not among them.
            for (int i = 0; i <= 9; i++) comboBoxKey.Items.Add(i.ToString());
            for (char c = 'A'; c <= 'Z'; c++) comboBoxKey.Items.Add(c.ToString());
            for (int i = 1; i <= 12; i++) comboBoxKey.Items.Add("F" + i);

            Label lblGeneratedLabel = new Label();
            lblGeneratedLabel.Text = "4) Preview Shortcut Baru:";
            lblGeneratedLabel.Location = new Point(380, 120);
            lblGeneratedLabel.AutoSize = true;
            lblGeneratedLabel.Font = new Font("Segoe UI", 9.0f, FontStyle.Regular);

            lblGeneratedKey = new Label();
            lblGeneratedKey.Text = "-";
            lblGeneratedKey.Location = new Point(380, 142);
            lblGeneratedKey.Size = new Size(330, 32);
            lblGeneratedKey.TextAlign = ContentAlignment.MiddleCenter;
            lblGeneratedKey.Font = new Font("Segoe UI", 12.0f, FontStyle.Bold);
            lblGeneratedKey.ForeColor = Color.FromArgb(2, 132, 199);
            lblGeneratedKey.BackColor = Color.FromArgb(240, 249, 255);
            lblGeneratedKey.BorderStyle = BorderStyle.FixedSingle;

            Button btnSaveShortcut = new Button();
            btnSaveShortcut.Text = "💾 Simpan & Terapkan Pengubahan Pintasan";
            btnSaveShortcut.Location = new Point(20, 195);
            btnSaveShortcut.Size = new Size(260, 42);
            btnSaveShortcut.BackColor = Color.FromArgb(2, 132, 199);
            btnSaveShortcut.ForeColor = Color.White;
            btnSaveShortcut.FlatStyle = FlatStyle.Flat;
            btnSaveShortcut.FlatAppearance.BorderSize = 0;
            btnSaveShortcut.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            btnSaveShortcut.Cursor = Cursors.Hand;
            // Saving uses whatever the combos show, which `LoadSelectedAction` first fills from
            // the selected action.
            btnSaveShortcut.Click += (s, e) => SaveShortcutChange();

            grpCustomize.Controls.Add(lblActionTitle);
            grpCustomize.Controls.Add(comboBoxAction);
            grpCustomize.Controls.Add(lblDescription);
            grpCustomize.Controls.Add(lblModLabel);
            grpCustomize.Controls.Add(comboBoxModifier);
            grpCustomize.Controls.Add(lblKeyLabel);
            grpCustomize.Controls.Add(comboBoxKey);
            grpCustomize.Controls.Add(lblGeneratedLabel);
            grpCustomize.Controls.Add(lblGeneratedKey);
            grpCustomize.Controls.Add(btnSaveShortcut);

            GroupBox grpActions = new GroupBox();
            grpActions.Text = "Manajemen Konfigurasi";
            grpActions.Location = new Point(20, 290);
            grpActions.Size = new Size(740, 120);
            grpActions.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            grpActions.ForeColor = Color.FromArgb(15, 23, 42);

            Button btnReset = new Button();
            btnReset.Text = "↺ Reset ke Pengaturan Pabrik (Default)";
            btnReset.Location = new Point(20, 40);
            btnReset.Size = new Size(250, 40);
            btnReset.BackColor = Color.FromArgb(241, 245, 249);
            btnReset.ForeColor = Color.FromArgb(51, 65, 85);
            btnReset.FlatStyle = FlatStyle.Flat;
            btnReset.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnReset.Font = new Font("Segoe UI", 9.0f, FontStyle.Bold);
            btnReset.Cursor = Cursors.Hand;
            // Asks for confirmation, deletes the file and restores the defaults.
            btnReset.Click += (s, e) => ResetToDefaults();

            Button btnApplyMenus = new Button();
            btnApplyMenus.Text = "🔄 Muat Ulang Menu Custom Pita (Ribbon Word)";
            btnApplyMenus.Location = new Point(290, 40);
            btnApplyMenus.Size = new Size(280, 40);
            btnApplyMenus.BackColor = Color.FromArgb(15, 23, 42);
            btnApplyMenus.ForeColor = Color.White;
            btnApplyMenus.FlatStyle = FlatStyle.Flat;
            btnApplyMenus.FlatAppearance.BorderSize = 0;
            btnApplyMenus.Font = new Font("Segoe UI", 9.0f, FontStyle.Bold);
            btnApplyMenus.Cursor = Cursors.Hand;
            // Passing true shows a result dialog; saves and resets call the same method with false
            // and only update the status line.
            btnApplyMenus.Click += (s, e) => ApplyToWord(true);

            grpActions.Controls.Add(btnReset);
            grpActions.Controls.Add(btnApplyMenus);

            pnlCustomize.Controls.Add(grpCustomize);
            pnlCustomize.Controls.Add(grpActions);

            tabPageCustomize.Controls.Add(pnlCustomize);

            // Handlers are attached before the initial selection below so that selecting index 0
            // immediately fills the description and the combos.
            comboBoxAction.SelectedIndexChanged += (s, e) => LoadSelectedAction();
            comboBoxModifier.SelectedIndexChanged += (s, e) => UpdateGeneratedShortcut();
            comboBoxKey.SelectedIndexChanged += (s, e) => UpdateGeneratedShortcut();

            // With twelve defaults this always runs, selecting the first action and triggering
            // `LoadSelectedAction`.
            if (comboBoxAction.Items.Count > 0)
            {
                comboBoxAction.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows the selected action's description and splits its stored key into the two combos.
        /// </summary>
        private void LoadSelectedAction()
        {
            int idx = comboBoxAction.SelectedIndex;
            if (idx >= 0 && idx < shortcuts.Count)
            {
                ShortcutItem s = shortcuts[idx];
                lblDescription.Text = s.Description;
                
                SetComboBoxesFromKey(s.PrimaryKey);
            }
        }

        /// <summary>
        /// Parses a string such as `Alt + Shift + J` or `ALT+X` into the modifier and key combos; a
        /// null or empty key leaves both combos as they were.
        /// </summary>
        private void SetComboBoxesFromKey(string keyStr)
        {
            if (string.IsNullOrEmpty(keyStr))
            {
                return;
            }

            // Trimming makes `ALT+SHIFT+J` and `Alt + Shift + J` split alike into three parts.
            string[] parts = Array.ConvertAll(keyStr.Split('+'), p => p.Trim());
            string mod = "";
            string key = "";

            // Three parts are two modifiers and a key, two parts are one modifier and a key, and
            // one part is a bare key; four or more parts leave both modifier and key empty.
            if (parts.Length == 3)
            {
                mod = parts[0] + " + " + parts[1];
                key = parts[2];
            }
            else if (parts.Length == 2)
            {
                mod = parts[0];
                key = parts[1];
            }
            else if (parts.Length == 1)
            {
                // A bare key such as `F9` gives an empty modifier, which selects index 4, and key
                // `F9` is found in the key list.
                mod = "";
                key = parts[0];
            }

            // Set modifier
            int modIndex = mod.Length == 0 ? 4 : mod.Equals("Alt", StringComparison.OrdinalIgnoreCase) ? 3 : comboBoxModifier.FindStringExact(mod);
            // Empty selects index 4, a lone Alt selects index 3, and anything else is matched
            // case-insensitively against the item text; for `ALT+SHIFT+J` the rebuilt `ALT +
            // SHIFT` matches `Alt + Shift` at index 0, while `ALT+X` goes to index 3.
            if (modIndex >= 0)
            {
                comboBoxModifier.SelectedIndex = modIndex;
            }
            else
            {
                // An unknown modifier such as `Shift + Ctrl` falls back to Alt + Shift.
                comboBoxModifier.SelectedIndex = 0;
            }

            // Set key
            int keyIndex = comboBoxKey.FindStringExact(key);
            // The key match is also case-insensitive; a key outside the 48 listed, such as
            // `ESCAPE`, falls back to the first entry, `0`.
            if (keyIndex >= 0)
            {
                comboBoxKey.SelectedIndex = keyIndex;
            }
            else
            {
                comboBoxKey.SelectedIndex = 0;
            }

            // Setting SelectedIndex already fires the update when the index changes; this call
            // covers the case where both combos kept their previous index.
            UpdateGeneratedShortcut();
        }

        /// <summary>
        /// Called from both combo change handlers, so the preview follows every edit.
        /// </summary>
        private void UpdateGeneratedShortcut()
        {
            lblGeneratedKey.Text = GeneratedShortcut();
        }

        /// <summary>
        /// Builds the stored key text from the combos: index 4 gives just the key, index 3 gives
        /// `Alt + key`, and any other index uses the item text, for example `Ctrl + Shift + K`.
        /// </summary>
        private string GeneratedShortcut()
        {
            // The fallbacks apply only when nothing is selected; with no modifier selected the
            // index is -1, so the result is `Alt + Shift + -` when neither combo has a selection.
            string mod = comboBoxModifier.SelectedItem != null ? comboBoxModifier.SelectedItem.ToString() : "Alt + Shift";
            string key = comboBoxKey.SelectedItem != null ? comboBoxKey.SelectedItem.ToString() : "-";

            return comboBoxModifier.SelectedIndex == 4 ? key
                : (comboBoxModifier.SelectedIndex == 3 ? "Alt + " + key : mod + " + " + key);
        }

        /// <summary>
        /// Commits the previewed key to the selected action, then saves, refreshes the list and
        /// pushes to Word in that order, so the file and grid agree before Word is called.
        /// </summary>
        private void SaveShortcutChange()
        {
            int idx = comboBoxAction.SelectedIndex;
            if (idx < 0 || idx >= shortcuts.Count) return;

            string newPrimaryKey = GeneratedShortcut();

            // Validate existence
            for (int i = 0; i < shortcuts.Count; i++)
            {
                // Compares case-insensitively against every other action's current key; the
                // selected action itself is skipped, so re-saving its own key causes no prompt.
                if (i != idx && shortcuts[i].PrimaryKey.Equals(newPrimaryKey, StringComparison.OrdinalIgnoreCase))
                {
                    DialogResult response = MessageBox.Show(
                        string.Format("Pintasan keyboard \"{0}\" sudah terdaftar untuk fungsi \"{1}\".\nApakah Anda ingin menumpuk kombinasi ini dan mengganti pintasan tersebut?",
                        newPrimaryKey, shortcuts[i].Name),
                        "Konflik Pintasan Keyboard",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning);

                    // The user is asked once for each conflicting action, and a No at any prompt
                    // cancels the whole save with nothing changed.
                    if (response != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }

            // Only the selected entry changes; the conflicting entries keep their own key.
            shortcuts[idx].PrimaryKey = newPrimaryKey;
            SaveCustomizations();
            LoadListView();
            // False keeps this quiet apart from the status line; the success box below is shown
            // whether or not Word was reached.
            ApplyToWord(false);

            lblStatus.Text = string.Format("Berhasil menyimpan {0} dengan shortcut: {1}", shortcuts[idx].Name, newPrimaryKey);
            MessageBox.Show(string.Format("Berhasil menyimpan pintasan:\nFungsi: {0}\nPintasan: {1}", shortcuts[idx].Name, newPrimaryKey),
                "Sukses", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Restores factory keys after a Yes: deletes the saved file so a later load also gets the
        /// defaults, then rebuilds the list and UI.
        /// </summary>
        private void ResetToDefaults()
        {
            DialogResult result = MessageBox.Show(
                "Apakah Anda yakin ingin mengembalikan seluruh pintasan keyboard ke pengaturan bawaan add-in (Default)?",
                "Konfirmasi Pabrik",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                // A failed delete is ignored; the in-memory defaults are still applied, but the
                // old file would be read again the next time the dialog opens.
                if (File.Exists(configFilePath))
                {
                    try
                    {
                        File.Delete(configFilePath);
                    }
                    catch { }
                }

                // The new items keep the same order and names, so the action combo items built
                // earlier still line up with the list.
                LoadDefaultShortcuts();
                LoadListView();

                // Reloads the combos from the default key of the action that is still selected.
                if (comboBoxAction.SelectedIndex >= 0)
                {
                    LoadSelectedAction();
                }

                ApplyToWord(false);
                lblStatus.Text = "Berhasil reset pengaturan ke bawaan pabrik.";
                MessageBox.Show("Pintasan keyboard berhasil di-reset sepenuhnya ke pengaturan bawaan pabrik!",
                    "Berhasil Reset", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Sends all twelve primary keys to Word by running the `InstalMacro` macro; if no Word
        /// application is available nothing happens, not even a status change.
        /// </summary>
        private void ApplyToWord(bool showDialog)
        {
            try
            {
                // Read from the add-in's static entry point; the shortcut keys are only pushed
                // when Word is reachable through it.
                Microsoft.Office.Interop.Word.Application app = TaskPaneAddin.WordApp;
                if (app != null)
                {
                    // Each lookup returns an empty string for an unknown id, so the macro always
                    // receives twelve string arguments.
                    string k_petaOpen = GetShortcutPrimaryKey("PetaNavigasi_Open");
                    string k_petaClose = GetShortcutPrimaryKey("PetaNavigasi_Close");
                    string k_tabSidang = GetShortcutPrimaryKey("TabSidang_Run");
                    string k_tabSkripsi = GetShortcutPrimaryKey("TabSkripsi_Run");
                    string k_tabPander = GetShortcutPrimaryKey("TabPander_Run");
                    string k_tabTTS = GetShortcutPrimaryKey("TabTTS_Run");
                    string k_tabKatalog = GetShortcutPrimaryKey("TabKatalog_Run");
                    string k_tabPengaturan = GetShortcutPrimaryKey("TabPengaturan_Run");
                    string k_tabSettingIsi = GetShortcutPrimaryKey("TabSettingIsi_Run");
                    string k_immersive = GetShortcutPrimaryKey("ToggleImmersiveMode");
                    string k_zen = GetShortcutPrimaryKey("ToggleZenMode");
                    string k_tts = GetShortcutPrimaryKey("MulaiMembaca");

                    // Panggil InstalMacro
                    try
                    {
                        // The argument order is the contract with the macro: open and close
                        // navigation, the seven tabs, immersive mode, zen mode and reading aloud.
                        app.Run("InstalMacro", 
                            k_petaOpen, k_petaClose, k_tabSidang, k_tabSkripsi, k_tabPander, 
                            k_tabTTS, k_tabKatalog, k_tabPengaturan, k_tabSettingIsi,
                            k_immersive, k_zen, k_tts);
                    }
                    catch
                    {
                        // If the call with arguments throws, the macro is run once more with no
                        // arguments, and a failure there is ignored as well.
                        try
                        {
                            app.Run("InstalMacro");
                        }
                        catch { }
                    }

                    // Set even when both macro calls failed, because those failures are caught
                    // above.
                    lblStatus.Text = "Berhasil memuat ulang fungsi dan pintasan baru ke Word Task Pane Add-in.";
                    if (showDialog)
                    {
                        MessageBox.Show("Berhasil memuat ulang menu Add-in dan pintasan keyboard. Pengubahan tombol sekarang sudah efektif dan fungsional di Word!",
                            "Berhasil Diterapkan", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when something outside the macro calls throws, such as reading the Word
                // application reference.
                lblStatus.Text = "Gagal memuat ulang pintasan: " + ex.Message;
                if (showDialog)
                {
                    MessageBox.Show("Gagal memuat ulang pintasan: " + ex.Message, 
                        "Word Not Open/Running", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Looks up an action's key by id for the Word macro call.
        /// </summary>
        private string GetShortcutPrimaryKey(string id)
        {
            // Returns the first entry with that exact, case-sensitive id, or an empty string when
            // no entry has it.
            ShortcutItem item = shortcuts.Find(s => s.Id == id);
            if (item == null) return "";
            return item.PrimaryKey;
        }
    }
}
