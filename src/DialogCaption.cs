/*
 * Modal Windows Forms dialog that collects a caption's text, numbering mode, separator, position
 * and optional reference label, shows a live preview, and on confirmation packs the choices into
 * ResultString. The constructor clamps the incoming numbers, builds every control in
 * InitializeComponentDialog, then renders the first preview. After that, each input's change event
 * routes back into UpdatePreview, which reads the current control state. BtnOke_Click validates
 * the title, maps the same control state into eight values and formats them with the
 * TaskPaneAssistant.Pulau() template. The caller should read ResultString only after the dialog
 * returns DialogResult.OK, because on cancel it is never assigned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AsistenSkripsi.Helpers;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Pop-up dialog interaktif untuk membuat judul Tabel atau Gambar/Bagan/Grafik beserta penomoran, pemisah, posisi, dan referensinya.
    /// </summary>
    public class DialogCaption : Form
    {
        /// <summary>
        /// Caption type text, defaulting to TaskPaneAssistant.CaptionTabel. It is spliced into the
        /// title bar, headings, radio labels, position options, the preview prefix and the
        /// validation message.
        /// </summary>
        private string bentukCaption;
        private TextBox txtJudul;
        private RadioButton rbStandar;
        private RadioButton rbTandaStrip;
        private NumericUpDown nudBab;
        private NumericUpDown nudTengah;
        private NumericUpDown nudTunggal;
        private ComboBox cboPemisah;
        private ComboBox cboPosisi;
        private CheckBox chkReferensi;
        private TextBox txtLabelReferensi;
        private Label lblPreview;
        private Panel pnlStandar;
        private Panel pnlTandaStrip;

        /// <summary>
        /// Formatted instruction string built by BtnOke_Click. It stays null unless the user
        /// confirms with a non-empty title.
        /// </summary>
        public string ResultString { get; private set; }

        /// <summary>
        /// detectedBab seeds nudTengah, nextNumInBab seeds nudBab, nextNumTotal seeds nudTunggal,
        /// and currentSelectionText pre-fills the title box.
        /// </summary>
        public DialogCaption(string type, int detectedBab, int nextNumInBab, int nextNumTotal, string currentSelectionText = "")
        {
            // A null or empty type falls back to TaskPaneAssistant.CaptionTabel, so every later
            // concatenation with bentukCaption has a value.
            bentukCaption = string.IsNullOrEmpty(type) ? TaskPaneAssistant.CaptionTabel : type;
            // Values below 1 are raised to 1 because all three NumericUpDown controls have Minimum
            // 1, and assigning a Value below Minimum throws ArgumentOutOfRangeException. For
            // example, a detected count of 0 becomes 1.
            if (detectedBab < 1) detectedBab = 1;
            if (nextNumInBab < 1) nextNumInBab = 1;
            if (nextNumTotal < 1) nextNumTotal = 1;

            // Controls must exist before UpdatePreview runs. This explicit call fills lblPreview
            // the first time, since each handler is attached only after its control's initial
            // value is set and so has not fired yet.
            InitializeComponentDialog(detectedBab, nextNumInBab, nextNumTotal, currentSelectionText);
            UpdatePreview();
        }

        /// <summary>
        /// Builds the form in three docked regions: a header, a footer with the cancel and insert
        /// buttons, and a scrolling centre holding five group boxes at absolute positions. Each
        /// event handler is attached after its control's starting value is assigned, so no preview
        /// update fires mid-construction.
        /// </summary>
        private void InitializeComponentDialog(int bBab, int bMid, int bTunggal, string curText)
        {
            Text = TaskPaneAssistant.JudulDialog() + bentukCaption + TaskPaneAssistant.Ellipsis();
            ClientSize = new Size(580, 680);
            MinimumSize = new Size(560, 640);
            // FixedDialog with no maximize or minimize box keeps the user from resizing the
            // fixed-coordinate, 530-pixel-wide group layout.
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9.25f, FontStyle.Regular);
            BackColor = Color.FromArgb(248, 250, 252); // slate-50

            // ---- TOP HEADER PANEL (Anchored Top) ----
            Panel pnlTop = new Panel
            {
                Dock = DockStyle.Top,
                Height = 64,
                BackColor = Color.FromArgb(24, 43, 73) // Harvard Navy
            };

            // UseMnemonic is off here and on lblSub so an ampersand in the caption type or helper
            // text is shown literally instead of becoming an access-key underline.
            Label lblHead = new Label
            {
                Text = TaskPaneAssistant.LabelBuatCaption() + bentukCaption.ToUpper() + ". SEQ fields sync otomatis.",
                UseMnemonic = false,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 10.5f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(18, 11),
                AutoSize = true
            };

            Label lblSub = new Label
            {
                Text = TaskPaneAssistant.SubJudulCaptionWord() + bentukCaption + TaskPaneAssistant.SubJudulCaptionTengah() + bentukCaption + ".",
                UseMnemonic = false,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 8.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(210, 225, 245),
                Location = new Point(18, 35),
                AutoSize = true
            };

            pnlTop.Controls.Add(lblHead);
            pnlTop.Controls.Add(lblSub);

            // ---- BOTTOM BUTTON FOOTER PANEL (Anchored Bottom) ----
            Panel pnlBottom = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 62,
                BackColor = Color.FromArgb(241, 245, 249) // Slate-100 Footer
            };

            // btnBatal carries DialogResult.Cancel, so clicking it closes the modal dialog without
            // running any handler and leaves ResultString unset.
            Button btnBatal = new Button
            {
                Text = TaskPaneAssistant.Batal(),
                DialogResult = DialogResult.Cancel,
                Size = new Size(95, 36),
                Top = 13,
                Left = 330,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9.25f),
                BackColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnBatal.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);

            // btnOke has no DialogResult of its own. BtnOke_Click sets it only after validation,
            // so the dialog stays open when the title is empty.
            Button btnOke = new Button
            {
                Text = TaskPaneAssistant.SisipkanCaption(),
                Size = new Size(130, 36),
                Top = 13,
                Left = 435,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9.5f, FontStyle.Bold),
                BackColor = Color.FromArgb(14, 116, 144), // Ocean Teal
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnOke.FlatAppearance.BorderSize = 0;
            btnOke.Click += BtnOke_Click;

            pnlBottom.Controls.Add(btnBatal);
            pnlBottom.Controls.Add(btnOke);

            // ---- CENTER SCROLLABLE CONTENT PANEL (Dock Fill) ----
            Panel pnlContent = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                Padding = new Padding(16, 10, 16, 10)
            };

            // 1. Text Input
            GroupBox gbJudul = new GroupBox
            {
                Text = TaskPaneAssistant.TextCaption() + bentukCaption + TaskPaneAssistant.colon(),
                Location = new Point(16, 10),
                Size = new Size(530, 80),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            Label lblDesc = new Label
            {
                Text = TaskPaneAssistant.TanpaNumeratorCaption(),
                Location = new Point(16, 23),
                AutoSize = true,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 8.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(71, 85, 105)
            };

            // Pre-filled with the trimmed selection text when there is any, otherwise with
            // TaskPaneAssistant.TeksKosong().
            txtJudul = new TextBox
            {
                Location = new Point(16, 43),
                Size = new Size(495, 26),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9.5f, FontStyle.Regular),
                Text = string.IsNullOrEmpty(curText) ? TaskPaneAssistant.TeksKosong() : curText.Trim()
            };
            txtJudul.TextChanged += TxtJudul_TextChanged;

            gbJudul.Controls.Add(lblDesc);
            gbJudul.Controls.Add(txtJudul);

            // 2. Numbering Mode Radio Buttons
            GroupBox gbNosi = new GroupBox
            {
                Text = TaskPaneAssistant.MetodePenomoranCaption(),
                Location = new Point(16, 98),
                Size = new Size(530, 175),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            // Checked by default, which matches pnlStandar starting enabled and pnlTandaStrip
            // starting disabled.
            rbStandar = new RadioButton
            {
                Text = TaskPaneAssistant.LabelGaya() + bentukCaption + TaskPaneAssistant.KolonBab() + bentukCaption + TaskPaneAssistant.KolonBab2(),
                Location = new Point(16, 22),
                Size = new Size(495, 22),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Checked = true
            };

            Label lblDescStandar = new Label
            {
                Text = TaskPaneAssistant.DeskripsiBabCaption(),
                Location = new Point(36, 44),
                Size = new Size(475, 18),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 8.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(100, 116, 139)
            };

            pnlStandar = new Panel
            {
                Location = new Point(36, 64),
                Size = new Size(475, 30)
            };

            Label lblTengah = new Label
            {
                Text = TaskPaneAssistant.LabelMidNum(),
                Location = new Point(0, 5),
                AutoSize = true,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(51, 65, 85)
            };

            // nudTengah (1–20) is seeded from bBab and supplies the first number of the standard
            // prefix, and also pMid in BtnOke_Click.
            nudTengah = new NumericUpDown
            {
                Location = new Point(80, 2),
                Width = 55,
                Minimum = 1,
                Maximum = 20,
                Value = bBab,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f)
            };
            nudTengah.ValueChanged += NudTengah_ValueChanged;

            Label lblAkhir = new Label
            {
                Text = TaskPaneAssistant.LabelLastNum(),
                Location = new Point(155, 5),
                AutoSize = true,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(51, 65, 85)
            };

            // nudBab (1–99) is seeded from bMid and supplies the second number of the standard
            // prefix, and pEnd in standard mode.
            nudBab = new NumericUpDown
            {
                Location = new Point(300, 2),
                Width = 60,
                Minimum = 1,
                Maximum = 99,
                Value = bMid,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f)
            };
            nudBab.ValueChanged += NudBab_ValueChanged;

            pnlStandar.Controls.Add(lblTengah);
            pnlStandar.Controls.Add(nudTengah);
            pnlStandar.Controls.Add(lblAkhir);
            pnlStandar.Controls.Add(nudBab);

            rbTandaStrip = new RadioButton
            {
                Text = TaskPaneAssistant.LabelStripStyle() + bentukCaption + TaskPaneAssistant.KolonTotalNumbering() + bentukCaption + TaskPaneAssistant.KolonTunggal() + bentukCaption + TaskPaneAssistant.PaddingLeft16B(),
                Location = new Point(16, 102),
                Size = new Size(495, 22),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            Label lblDescStrip = new Label
            {
                Text = TaskPaneAssistant.DeskripsiGlobalCaption(),
                Location = new Point(36, 124),
                Size = new Size(475, 18),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 8.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(100, 116, 139)
            };

            // Starts disabled because rbStandar starts checked; the radio handlers toggle it from
            // then on.
            pnlTandaStrip = new Panel
            {
                Location = new Point(36, 142),
                Size = new Size(475, 28),
                Enabled = false
            };

            Label lblTunggal = new Label
            {
                Text = TaskPaneAssistant.LabelSingleNum(),
                Location = new Point(0, 3),
                AutoSize = true,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(51, 65, 85)
            };

            // nudTunggal (1–999) holds the single running number used as the prefix and as pEnd
            // when rbTandaStrip is checked.
            nudTunggal = new NumericUpDown
            {
                Location = new Point(150, 0),
                Width = 65,
                Minimum = 1,
                Maximum = 999,
                Value = bTunggal,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f)
            };
            nudTunggal.ValueChanged += NudTunggal_ValueChanged;

            pnlTandaStrip.Controls.Add(lblTunggal);
            pnlTandaStrip.Controls.Add(nudTunggal);

            // Both radio buttons sit in gbNosi, so checking one unchecks the other and both
            // CheckedChanged events fire. Each handler sets the two panels to the same state, so
            // either firing order ends consistent.
            rbStandar.CheckedChanged += RbGaya_CheckedChanged;
            rbTandaStrip.CheckedChanged += RbTandaStrip_CheckedChanged;

            gbNosi.Controls.Add(rbStandar);
            gbNosi.Controls.Add(lblDescStandar);
            gbNosi.Controls.Add(pnlStandar);
            gbNosi.Controls.Add(rbTandaStrip);
            gbNosi.Controls.Add(lblDescStrip);
            gbNosi.Controls.Add(pnlTandaStrip);

            // 3. Separator & Position
            GroupBox gbOpsi = new GroupBox
            {
                Text = TaskPaneAssistant.OpsiFormatCaption(),
                Location = new Point(16, 281),
                Size = new Size(530, 75),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            Label lblSep = new Label
            {
                Text = TaskPaneAssistant.LabelTandaBaca(),
                Location = new Point(16, 26),
                AutoSize = true,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(51, 65, 85)
            };

            // DropDownList restricts the separator to the four listed items. Their indices 0–3 are
            // what UpdatePreview and BtnOke_Click map to separator text, so the item order must
            // stay in step with those branches.
            cboPemisah = new ComboBox
            {
                Location = new Point(115, 23),
                Width = 125,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f)
            };
            cboPemisah.Items.AddRange(new object[] { TaskPaneAssistant.TeksOpsiTitikSpasi(), TaskPaneAssistant.TeksOpsiTitikPemisah(), TaskPaneAssistant.TeksOpsiTitikDua(), TaskPaneAssistant.DoubleQuote() });
            cboPemisah.SelectedIndex = 0;
            cboPemisah.SelectedIndexChanged += CboPemisah_SelectedIndexChanged;

            Label lblPos = new Label
            {
                Text = TaskPaneAssistant.LabelPosisiCaption(),
                Location = new Point(255, 26),
                AutoSize = true,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(51, 65, 85)
            };

            cboPosisi = new ComboBox
            {
                Location = new Point(345, 23),
                Width = 168,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f)
            };

            // When the caption type matches TaskPaneAssistant.PC() ignoring case, the second
            // position item is preselected; any other type starts on the first.
            bool batie = bentukCaption.Equals(TaskPaneAssistant.PC(), StringComparison.OrdinalIgnoreCase);
            cboPosisi.Items.Add(TaskPaneAssistant.LabelAtasCaption() + bentukCaption + TaskPaneAssistant.SufiksAtasCaption());
            cboPosisi.Items.Add(TaskPaneAssistant.LabelBawahCaption() + bentukCaption);
            cboPosisi.SelectedIndex = batie ? 1 : 0;

            cboPosisi.SelectedIndexChanged += CboPosisi_SelectedIndexChanged;

            gbOpsi.Controls.Add(lblSep);
            gbOpsi.Controls.Add(cboPemisah);
            gbOpsi.Controls.Add(lblPos);
            gbOpsi.Controls.Add(cboPosisi);

            // 4. Reference
            GroupBox gbReferensi = new GroupBox
            {
                Text = TaskPaneAssistant.JudulReferensiPAPA(),
                Location = new Point(16, 364),
                Size = new Size(530, 85),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            chkReferensi = new CheckBox
            {
                Text = TaskPaneAssistant.CheckReferensi(),
                Location = new Point(16, 22),
                Size = new Size(495, 22),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 41, 59)
            };

            // The default label text is built with the current year. The box stays disabled until
            // chkReferensi is checked.
            txtLabelReferensi = new TextBox
            {
                Location = new Point(16, 47),
                Size = new Size(495, 26),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f, FontStyle.Regular),
                Text = TaskPaneAssistant.PAPADefaultText() + DateTime.Now.Year + TaskPaneAssistant.ClosingParen(),
                Enabled = false
            };

            chkReferensi.CheckedChanged += ChkReferensi_CheckedChanged;
            txtLabelReferensi.TextChanged += TxtLabelReferensi_TextChanged;

            gbReferensi.Controls.Add(chkReferensi);
            gbReferensi.Controls.Add(txtLabelReferensi);

            // 5. Preview Text display
            GroupBox gbPraosigs = new GroupBox
            {
                Text = TaskPaneAssistant.HasilPreviewCaption(),
                Location = new Point(16, 457),
                Size = new Size(530, 95),
                Font = new Font(TaskPaneAssistant.fontMicrosoftSansSerif, 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            Panel pnlPreBox = new Panel
            {
                Location = new Point(16, 22),
                Size = new Size(495, 60),
                BackColor = Color.FromArgb(238, 242, 246),
                BorderStyle = BorderStyle.FixedSingle
            };

            lblPreview = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(TaskPaneAssistant.fontElegantIcons, 10.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(15, 23, 42),
                Text = TaskPaneAssistant.TeksKosong()
            };

            pnlPreBox.Controls.Add(lblPreview);
            gbPraosigs.Controls.Add(pnlPreBox);

            // Assemble Inner Controls in Scrollable Container
            pnlContent.Controls.Add(gbJudul);
            pnlContent.Controls.Add(gbNosi);
            pnlContent.Controls.Add(gbOpsi);
            pnlContent.Controls.Add(gbReferensi);
            pnlContent.Controls.Add(gbPraosigs);

            // Add to Form (Order matters for Dock: Top/Bottom fill before Fill element)
            Controls.Add(pnlContent);
            Controls.Add(pnlBottom);
            Controls.Add(pnlTop);

            // AcceptButton routes Enter to btnOke's validation path, and CancelButton routes Esc
            // to btnBatal's Cancel result.
            AcceptButton = btnOke;
            CancelButton = btnBatal;
        }

        /// <summary>
        /// Rebuilds the preview as prefix + separator + title, plus the reference when enabled,
        /// from the current control state. The null guards let it return or fall back quietly if
        /// reached before the relevant controls exist. BtnOke_Click repeats the separator and
        /// numbering mapping on its own, so a change to one must be mirrored in the other.
        /// </summary>
        private void UpdatePreview()
        {
            if (lblPreview == null) return;

            string sep = TaskPaneAssistant.TitikSpasi();
            // Index 0, or any index outside 1–3, keeps the TitikSpasi() default; indices 1–3 pick
            // the other three separator texts.
            if (cboPemisah != null && cboPemisah.SelectedIndex == 1) sep = TaskPaneAssistant.PandanganTitik();
            else if (cboPemisah != null && cboPemisah.SelectedIndex == 2) sep = TaskPaneAssistant.TitikDuaPasi();
            else if (cboPemisah != null && cboPemisah.SelectedIndex == 3) sep = TaskPaneAssistant.BukaSwung();

            string prefix = TaskPaneAssistant.TeksKosong();
            if (rbStandar != null && rbStandar.Checked)
            {
                // Standard prefix example: with nudTengah at 3 and nudBab at 2, this yields the
                // caption type, BukaSwung(), 3, dX(), then 2.
                prefix = bentukCaption + TaskPaneAssistant.BukaSwung() + nudTengah.Value + TaskPaneAssistant.dX() + nudBab.Value;
            }
            else if (nudTunggal != null)
            {
                // Single-number example: with nudTunggal at 15, this yields the caption type,
                // BukaSwung(), then 15.
                prefix = bentukCaption + TaskPaneAssistant.BukaSwung() + nudTunggal.Value;
            }

            // A blank or whitespace-only title shows a placeholder built from LabelCaption(), the
            // caption type and ClosingParen(), so the preview always has title text. BtnOke_Click
            // rejects that same blank case.
            string txt = txtJudul == null || string.IsNullOrEmpty(txtJudul.Text.Trim()) ? TaskPaneAssistant.LabelCaption() + bentukCaption + TaskPaneAssistant.ClosingParen() : txtJudul.Text.Trim();
            string preview = prefix + sep + txt;

            // The reference part is appended only when the box is checked and its trimmed label is
            // non-empty, joined with Et().
            if (chkReferensi != null && chkReferensi.Checked && txtLabelReferensi != null && !string.IsNullOrEmpty(txtLabelReferensi.Text.Trim()))
            {
                preview += TaskPaneAssistant.Et() + txtLabelReferensi.Text.Trim();
            }

            lblPreview.Text = preview;
        }

        /// <summary>
        /// Validates the title, then packs the dialog state into ResultString and closes with OK.
        /// </summary>
        private void BtnOke_Click(object sender, EventArgs e)
        {
            // Whitespace-only titles count as empty. The message names the caption type in lower
            // case, and focus returns to the title box so the user can correct it.
            if (string.IsNullOrEmpty(txtJudul.Text.Trim()))
            {
                MessageBox.Show(TaskPaneAssistant.TextCaptionCaption() + bentukCaption.ToLower() + TaskPaneAssistant.CountCaptionb(), TaskPaneAssistant.ErrorEmptyCaption(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtJudul.Focus();
                return;
            }

            // Mode token: WholeDoc() when standard numbering is chosen, GlobalCaption() for the
            // single running number.
            string pGaya = rbStandar.Checked ? TaskPaneAssistant.WholeDoc() : TaskPaneAssistant.GlobalCaption();
            // pMid always comes from nudTengah, even in single mode, while pEnd switches between
            // nudBab and nudTunggal. For example, single mode with nudTengah at 3 and nudTunggal
            // at 15 gives pMid "3" and pEnd "15".
            string pMid = nudTengah.Value.ToString();
            string pEnd = rbStandar.Checked ? nudBab.Value.ToString() : nudTunggal.Value.ToString();
            string pTeks = txtJudul.Text.Trim();
            string pSep = TaskPaneAssistant.TitikSpasi();
            // Same index-to-separator mapping as UpdatePreview, but without null checks, since
            // every control exists once the dialog is shown.
            if (cboPemisah.SelectedIndex == 1) pSep = TaskPaneAssistant.PandanganTitik();
            else if (cboPemisah.SelectedIndex == 2) pSep = TaskPaneAssistant.TitikDuaPasi();
            else if (cboPemisah.SelectedIndex == 3) pSep = TaskPaneAssistant.BukaSwung();

            // Index 0 maps to Atas(); index 1, and any other value, maps to Bawanya().
            string pPos = cboPosisi.SelectedIndex == 0 ? TaskPaneAssistant.Atas() : TaskPaneAssistant.Bawanya();

            // With the reference unchecked, pRef is Barat() and pLbl is TeksKosong(), ignoring
            // whatever the disabled label box holds.
            string pRef = chkReferensi.Checked ? TaskPaneAssistant.DisplayName() : TaskPaneAssistant.Barat();
            string pLbl = chkReferensi.Checked ? txtLabelReferensi.Text.Trim() : TaskPaneAssistant.TeksKosong();

            // Pulau() is the format template. The arguments are passed as indices 0–7 in this
            // order: mode, middle number, end number, title, separator, position, reference flag,
            // reference label.
            ResultString = string.Format(TaskPaneAssistant.Pulau(), pGaya, pMid, pEnd, pTeks, pSep, pPos, pRef, pLbl);
            // Setting DialogResult to OK on a modal form ends ShowDialog with that result; Close()
            // is then called explicitly.
            DialogResult = DialogResult.OK;
            Close();
        }

        // ----- Handler Events -----
        private void TxtJudul_TextChanged(object s, EventArgs e) => UpdatePreview();
        /// <summary>
        /// These one-line handlers for the title, number and separator inputs only re-render the
        /// preview from the current control state.
        /// </summary>
        private void NudTengah_ValueChanged(object s, EventArgs e) => UpdatePreview();
        private void NudBab_ValueChanged(object s, EventArgs e) => UpdatePreview();
        private void NudTunggal_ValueChanged(object s, EventArgs e) => UpdatePreview();
        /// <summary>
        /// Enables only the panel for the chosen mode, so the inactive mode's numbers cannot be
        /// edited, then refreshes the prefix.
        /// </summary>
        private void RbGaya_CheckedChanged(object s, EventArgs e)
        {
            pnlStandar.Enabled = rbStandar.Checked;
            pnlTandaStrip.Enabled = !rbStandar.Checked;
            UpdatePreview();
        }
        private void RbTandaStrip_CheckedChanged(object s, EventArgs e)
        {
            pnlStandar.Enabled = !rbTandaStrip.Checked;
            pnlTandaStrip.Enabled = rbTandaStrip.Checked;
            UpdatePreview();
        }
        private void CboPemisah_SelectedIndexChanged(object s, EventArgs e) => UpdatePreview();
        private void CboPosisi_SelectedIndexChanged(object s, EventArgs e) => UpdatePreview();
        /// <summary>
        /// Ties the label box's enabled state to the checkbox; the preview includes the label only
        /// while the box is checked.
        /// </summary>
        private void ChkReferensi_CheckedChanged(object s, EventArgs e)
        {
            txtLabelReferensi.Enabled = chkReferensi.Checked;
            UpdatePreview();
        }
        private void TxtLabelReferensi_TextChanged(object s, EventArgs e) => UpdatePreview();
    }
}
