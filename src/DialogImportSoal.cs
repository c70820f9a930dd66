/*
 * Runs a Windows Forms dialog that turns pasted, typed or loaded question text into a list of
 * multiple-choice or gap-fill items, previews them in the chosen label style and layout, and on
 * confirmation writes them to a block-structured text file in the temp folder. Every edit or
 * option change goes to UpdatePreview, which re-parses the whole input with
 * ProcessBulkQuizletText. That parser builds items line by line and hands each finished item to
 * ForceAlignOptions, which pads or trims its options, or rewrites a gap-fill sentence through
 * NormalizeTOEFL and ExtractByIndexMatching. The result is kept in parsedItems, so the import
 * button writes the same items the last preview showed and reports the file through ResultString
 * and DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AsistenSkripsi
{
    /// <summary>
    /// Dialog form whose only public output is ResultString together with the DialogResult set by
    /// the footer buttons.
    /// </summary>
    public class DialogImportSoal : Form
    {
        private TextBox txtInput;
        /// <summary>
        /// Shows the save-location hint while the input is empty and the parsed item and option
        /// counts otherwise; UpdatePreview rewrites it on every pass.
        /// </summary>
        private Label lblPreview;
        private RadioButton rbQuizlet;
        private RadioButton rbLink;
        private RadioButton rbPlain;
        /// <summary>
        /// Chooses the label set for options (letters, digits or Roman numerals) through
        /// GetLettersArray; it does not choose the layout.
        /// </summary>
        private ComboBox cmbGaya;
        private ComboBox cmbFormat;
        /// <summary>
        /// Chooses the option layout used in the preview and passed on in ResultString: index 0 two
        /// columns, 1 one per line, 2 all on one line.
        /// </summary>
        private ComboBox cmbTataLetak;
        private NumericUpDown numNomorAwal;
        /// <summary>
        /// Read by ForceAlignOptions while parsing: when checked, padded option slots get
        /// placeholder text, otherwise they are empty strings.
        /// </summary>
        private CheckBox chkOnlyCorrect;
        private TextBox txtPreview;

        /// <summary>
        /// Stays empty until a successful import, which sets it to an "AUTO_SAVE:" record just
        /// before closing with OK.
        /// </summary>
        public string ResultString { get; private set; }
        /// <summary>
        /// Shared state between UpdatePreview, which replaces it on each pass, and BtnImport_Click,
        /// which serialises it; it is cleared when the input is blank.
        /// </summary>
        private List<ItemSoalImport> parsedItems = new List<ItemSoalImport>();

        /// <summary>
        /// Controls must exist before the sample text is loaded, because setting the text raises
        /// TextChanged and UpdatePreview reads the combo boxes and the checkbox.
        /// </summary>
        public DialogImportSoal()
        {
            this.ResultString = "";
            InitComponents();
            // Setting the sample text already triggers one preview through TextChanged; the
            // explicit call after it repeats the parse at no harm.
            CreateDummyTextQuizlet();
            UpdatePreview();
        }

        /// <summary>
        /// Builds every control in code with absolute positions inside a fixed 920 x 680 dialog;
        /// the docked header and footer frame two fixed-position column panels.
        /// </summary>
        private void InitComponents()
        {
            this.Text = "⚡ WIZARD IMPORT SOAL CERDAS";
            this.Size = new Size(920, 680);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.BackColor = Color.FromArgb(248, 250, 252);
            this.Font = new Font("Segoe UI", 9.5f, FontStyle.Regular);

            // ---------------- HEADER PANEL ----------------
            Panel pnlHeader = new Panel();
            // The header docks to the top and the footer to the bottom, and the two column panels
            // start at y = 82, just under the 72-pixel header.
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Height = 72;
            pnlHeader.BackColor = Color.FromArgb(24, 43, 73);
            
            Label lblHeading = new Label();
            lblHeading.Text = "⚡ WIZARD PENGELOLAAN SOAL (IMPORT CERDAS)";
            lblHeading.Font = new Font("Segoe UI", 13.5f, FontStyle.Bold);
            lblHeading.ForeColor = Color.White;
            lblHeading.Location = new Point(20, 12);
            lblHeading.AutoSize = true;
            // UseMnemonic off makes any ampersand in the text display literally instead of marking
            // an access key.
            lblHeading.UseMnemonic = false;
            
            Label lblSubHeading = new Label();
            lblSubHeading.Text = "Impor paket soal dari file asli Quizlet, Google Docs, atau buat template kosong seketika.";
            lblSubHeading.Font = new Font("Segoe UI", 8.8f, FontStyle.Regular);
            lblSubHeading.ForeColor = Color.FromArgb(210, 225, 245);
            lblSubHeading.Location = new Point(22, 40);
            lblSubHeading.AutoSize = true;
            lblSubHeading.UseMnemonic = false;

            pnlHeader.Controls.Add(lblHeading);
            pnlHeader.Controls.Add(lblSubHeading);
            this.Controls.Add(pnlHeader);

            // ---------------- FOOTER BUTTONS PANEL ----------------
            Panel pnlFooter = new Panel();
            pnlFooter.Dock = DockStyle.Bottom;
            pnlFooter.Height = 62;
            pnlFooter.BackColor = Color.FromArgb(241, 245, 249);

            Button btnTutup = new Button();
            btnTutup.Text = "Batal";
            btnTutup.Size = new Size(95, 36);
            // Footer buttons sit at fixed x positions so that they end near the right edge: 725 +
            // 185 = 910 inside the 920-wide form.
            btnTutup.Location = new Point(480, 13);
            btnTutup.BackColor = Color.White;
            btnTutup.ForeColor = Color.FromArgb(71, 85, 105);
            btnTutup.FlatStyle = FlatStyle.Flat;
            btnTutup.Cursor = Cursors.Hand;
            btnTutup.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnTutup.Click += BtnTutup_Click;

            Button btnBimbingan = new Button();
            btnBimbingan.Text = "📖 Panduan";
            btnBimbingan.Size = new Size(130, 36);
            btnBimbingan.Location = new Point(585, 13);
            btnBimbingan.BackColor = Color.White;
            btnBimbingan.ForeColor = Color.FromArgb(30, 41, 59);
            btnBimbingan.FlatStyle = FlatStyle.Flat;
            btnBimbingan.Cursor = Cursors.Hand;
            btnBimbingan.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnBimbingan.Click += BtnBimbingan_Click;

            Button btnImport = new Button();
            btnImport.Text = "Jalankan formattingnya";
            btnImport.Size = new Size(185, 36);
            btnImport.Location = new Point(725, 13);
            btnImport.BackColor = Color.FromArgb(10, 102, 194);
            btnImport.ForeColor = Color.White;
            btnImport.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            btnImport.FlatStyle = FlatStyle.Flat;
            btnImport.Cursor = Cursors.Hand;
            btnImport.FlatAppearance.BorderSize = 0;
            btnImport.Click += BtnImport_Click;

            pnlFooter.Controls.Add(btnTutup);
            pnlFooter.Controls.Add(btnBimbingan);
            pnlFooter.Controls.Add(btnImport);
            this.Controls.Add(pnlFooter);

            // ---------------- LEFT PANEL (INPUT EDITOR) ----------------
            int panelTop = 82;
            int colHeight = 520;

            Panel pnlLeft = new Panel();
            pnlLeft.Location = new Point(16, panelTop);
            pnlLeft.Size = new Size(445, colHeight);
            pnlLeft.BackColor = Color.White;
            // Panels have no border of their own, so a one-pixel light grey outline is painted on
            // every repaint.
            pnlLeft.Paint += (s, e) =>
            {
                ControlPaint.DrawBorder(e.Graphics, pnlLeft.ClientRectangle, Color.FromArgb(226, 232, 240), ButtonBorderStyle.Solid);
            };

            Label lblInputTitle = new Label();
            lblInputTitle.Text = "1. Tempel Teks Soal Koleksi Massal:";
            lblInputTitle.Font = new Font("Segoe UI", 10f, FontStyle.Bold);
            lblInputTitle.ForeColor = Color.FromArgb(24, 43, 73);
            lblInputTitle.Location = new Point(14, 12);
            lblInputTitle.AutoSize = true;
            pnlLeft.Controls.Add(lblInputTitle);

            // Tombol Utilitas Navigasi Input
            FlowLayoutPanel flpInputUtils = new FlowLayoutPanel();
            flpInputUtils.Location = new Point(14, 38);
            // The four utility buttons are 112 + 92 + 95 + 80 = 379 pixels wide plus 4-pixel right
            // margins, so they fit on one row within 415 pixels.
            flpInputUtils.Size = new Size(415, 32);
            flpInputUtils.FlowDirection = FlowDirection.LeftToRight;

            Button btnPasteClip = CreateUtilityButton("📋 Tempel Clipboard", 112);
            btnPasteClip.Click += BtnPasteClip_Click;
            
            Button btnUploadFile = CreateUtilityButton("📁 Pilih File...", 92);
            btnUploadFile.Click += BtnUploadFile_Click;
            
            Button btnLoadSample = CreateUtilityButton("🌟 Load Sampel", 95);
            btnLoadSample.Click += BtnLoadSample_Click;

            Button btnClearTxt = CreateUtilityButton("🗑️ Bersihkan", 80);
            btnClearTxt.Click += BtnClearTxt_Click;

            flpInputUtils.Controls.Add(btnPasteClip);
            flpInputUtils.Controls.Add(btnUploadFile);
            flpInputUtils.Controls.Add(btnLoadSample);
            flpInputUtils.Controls.Add(btnClearTxt);
            pnlLeft.Controls.Add(flpInputUtils);

            // Area Ketik Input Text
            txtInput = new TextBox();
            txtInput.Multiline = true;
            txtInput.ScrollBars = ScrollBars.Vertical;
            txtInput.Location = new Point(14, 76);
            txtInput.Size = new Size(417, 400);
            txtInput.Font = new Font("Segoe UI", 9.2f);
            txtInput.BorderStyle = BorderStyle.FixedSingle;
            txtInput.BackColor = Color.FromArgb(250, 252, 255);
            // Every keystroke re-parses the whole input and rebuilds the preview.
            txtInput.TextChanged += TxtInput_TextChanged;
            pnlLeft.Controls.Add(txtInput);

            // Lokasi Penyimpanan Otomatis File Output .TXT
            lblPreview = new Label();
            lblPreview.Text = "📦 File formatted akan disimpan otomatis di folder: Documents\\AsistenSkripsi_Soal ⚡";
            lblPreview.Font = new Font("Segoe UI", 8.8f, FontStyle.Bold);
            lblPreview.ForeColor = Color.FromArgb(10, 102, 194);
            lblPreview.Location = new Point(14, 484);
            lblPreview.AutoSize = true;
            pnlLeft.Controls.Add(lblPreview);

            this.Controls.Add(pnlLeft);

            // ---------------- RIGHT PANEL (KOMPONEN KONVERSI) ----------------
            Panel pnlRight = new Panel();
            pnlRight.Location = new Point(473, panelTop);
            pnlRight.Size = new Size(420, colHeight);
            pnlRight.BackColor = Color.White;
            pnlRight.Paint += (s, e) =>
            {
                ControlPaint.DrawBorder(e.Graphics, pnlRight.ClientRectangle, Color.FromArgb(226, 232, 240), ButtonBorderStyle.Solid);
            };

            Label lblSetTitle = new Label();
            lblSetTitle.Text = "2. Parameter Konversi Formatting:";
            lblSetTitle.Font = new Font("Segoe UI", 10f, FontStyle.Bold);
            lblSetTitle.ForeColor = Color.FromArgb(24, 43, 73);
            lblSetTitle.Location = new Point(14, 12);
            lblSetTitle.AutoSize = true;
            pnlRight.Controls.Add(lblSetTitle);

            // Jenis Teks Masukan
            GroupBox gbInputType = new GroupBox();
            gbInputType.Text = " Jenis Teks Masukan: ";
            gbInputType.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
            gbInputType.ForeColor = Color.FromArgb(71, 85, 105);
            gbInputType.Location = new Point(14, 36);
            gbInputType.Size = new Size(392, 100);

            rbQuizlet = new RadioButton();
            rbQuizlet.Text = "🗂️ Sumber Quizlet (.txt Standar Term/Definition tabel dengan Tabs)";
            rbQuizlet.Font = new Font("Segoe UI", 8.8f, FontStyle.Regular);
            rbQuizlet.ForeColor = Color.FromArgb(30, 41, 59);
            rbQuizlet.Location = new Point(12, 20);
            rbQuizlet.Size = new Size(365, 22);
            // Checked is set before the CheckedChanged handlers are attached, so this default does
            // not trigger a sample swap or a preview.
            rbQuizlet.Checked = true;

            rbLink = new RadioButton();
            rbLink.Text = "🔗 Sumber Tautan Quizlet Set? (Buka setnya manual di peramban dulu)";
            rbLink.Font = new Font("Segoe UI", 8.8f, FontStyle.Regular);
            rbLink.ForeColor = Color.FromArgb(30, 41, 59);
            rbLink.Location = new Point(12, 44);
            rbLink.Size = new Size(365, 22);
            rbLink.UseMnemonic = false;

            rbPlain = new RadioButton();
            rbPlain.Text = "✍️ Kertas Teks Ketik Manusia Biasa / Soal TOEFL Rangkaian Kalimat / Format Google Doc";
            rbPlain.Font = new Font("Segoe UI", 8.8f, FontStyle.Regular);
            rbPlain.ForeColor = Color.FromArgb(30, 41, 59);
            rbPlain.Location = new Point(12, 68);
            rbPlain.Size = new Size(365, 22);

            // Each handler fires both for the button being unchecked and for the one being
            // checked; the handlers only act when their own button is now checked.
            rbQuizlet.CheckedChanged += RbQuizlet_CheckedChanged;
            rbLink.CheckedChanged += RbLink_CheckedChanged;
            rbPlain.CheckedChanged += RbPlain_CheckedChanged;

            gbInputType.Controls.Add(rbQuizlet);
            gbInputType.Controls.Add(rbLink);
            gbInputType.Controls.Add(rbPlain);
            pnlRight.Controls.Add(gbInputType);

            // Running vertical cursor for the rows under the group box; each row adds 34 pixels
            // and the checkbox row adds 28.
            int currY = 144;

            // Combo Gaya Opsi
            Label lblStyle = new Label();
            lblStyle.Text = "Gaya Opsi:";
            lblStyle.Location = new Point(14, currY + 3);
            lblStyle.AutoSize = true;
            lblStyle.Font = new Font("Segoe UI", 8.8f);
            
            cmbGaya = new ComboBox();
            cmbGaya.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGaya.Location = new Point(110, currY);
            cmbGaya.Size = new Size(296, 26);
            cmbGaya.Font = new Font("Segoe UI", 9.0f);
            cmbGaya.Items.AddRange(new[] { 
                "A/B/C/D (Simetris 2x2)", 
                "A. B. C. D. (Vertikal 1 Kolom)",
                "1. 2. 3. 4. (Angka Berpoin)",
                "1) 2) 3) 4) (Angka Kurung Tutup)",
                "(A) (B) (C) (D) (Dalam Kurung Buka)",
                "[A] [B] [C] [D] (Kotak Siku-siku)",
                "I. II. III. IV. (Angka Romawi)",
                "i. ii. iii. iv. (Angka Romawi Kecil)"
            });
            // The default index is set before the handler is attached, so no preview runs while
            // controls are still missing.
            cmbGaya.SelectedIndex = 0;
            cmbGaya.SelectedIndexChanged += CmbGaya_SelectedIndexChanged;
            
            pnlRight.Controls.Add(lblStyle);
            pnlRight.Controls.Add(cmbGaya);
            currY += 34;

            // Format Jumlah Opsi & Nomor Awal
            Label lblFormat = new Label();
            lblFormat.Text = "Opsi/Soal:";
            lblFormat.Location = new Point(14, currY + 3);
            lblFormat.AutoSize = true;
            lblFormat.Font = new Font("Segoe UI", 8.8f);
            
            cmbFormat = new ComboBox();
            cmbFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFormat.Location = new Point(110, currY);
            cmbFormat.Size = new Size(130, 26);
            cmbFormat.Font = new Font("Segoe UI", 9.0f);
            cmbFormat.Items.AddRange(new[] { "3 Opsi (A,B,C)", "4 Opsi (A,B,C,D)", "5 Opsi (A,B,C,D,E)" });
            // Index 1 means four options per question; UpdatePreview maps index 0 to three and
            // index 2 to five.
            cmbFormat.SelectedIndex = 1; 
            cmbFormat.SelectedIndexChanged += CmbFormat_SelectedIndexChanged;
            
            pnlRight.Controls.Add(lblFormat);
            pnlRight.Controls.Add(cmbFormat);

            Label lblHuruf = new Label();
            lblHuruf.Text = "Label Awal:";
            lblHuruf.Location = new Point(255, currY + 3);
            lblHuruf.AutoSize = true;
            lblHuruf.Font = new Font("Segoe UI", 8.8f);
            
            numNomorAwal = new NumericUpDown();
            numNomorAwal.Location = new Point(325, currY);
            numNomorAwal.Size = new Size(81, 26);
            // Numbering starts here for items that carry no number of their own; an item with an
            // explicit number resets the running count.
            numNomorAwal.Minimum = 1;
            numNomorAwal.Maximum = 999;
            numNomorAwal.Value = 1;
            numNomorAwal.Font = new Font("Segoe UI", 9.0f);
            numNomorAwal.ValueChanged += NumNomorAwal_ValueChanged;
            
            pnlRight.Controls.Add(lblHuruf);
            pnlRight.Controls.Add(numNomorAwal);
            currY += 34;

            // Tata Letak Opsi
            Label lblExtraOpts = new Label();
            lblExtraOpts.Text = "Batas Opsi:";
            lblExtraOpts.Location = new Point(14, currY + 3);
            lblExtraOpts.AutoSize = true;
            lblExtraOpts.Font = new Font("Segoe UI", 8.8f);
            
            cmbTataLetak = new ComboBox();
            cmbTataLetak.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTataLetak.Location = new Point(110, currY);
            cmbTataLetak.Size = new Size(296, 26);
            cmbTataLetak.Font = new Font("Segoe UI", 9.0f);
            cmbTataLetak.Items.AddRange(new[] { "Simetris 2x2", "Vertikal 1 Kolom", "Sebaris Dalam Kurung" });
            cmbTataLetak.SelectedIndex = 0;
            cmbTataLetak.SelectedIndexChanged += CmbTataLetak_SelectedIndexChanged;
            
            pnlRight.Controls.Add(lblExtraOpts);
            pnlRight.Controls.Add(cmbTataLetak);
            currY += 34;

            chkOnlyCorrect = new CheckBox();
            chkOnlyCorrect.Text = "⚡ Generate as column - Berikan satu kunci jawaban benar";
            chkOnlyCorrect.Location = new Point(14, currY);
            chkOnlyCorrect.Size = new Size(392, 22);
            chkOnlyCorrect.Font = new Font("Segoe UI", 8.8f);
            // Checked by default, so padded Quizlet options show placeholders instead of blank
            // strings.
            chkOnlyCorrect.Checked = true;
            chkOnlyCorrect.CheckedChanged += ChkOnlyCorrect_CheckedChanged;
            pnlRight.Controls.Add(chkOnlyCorrect);
            currY += 28;

            // Area Preview Terpadu
            Label lblPreviewTitle = new Label();
            lblPreviewTitle.Text = "Pratinjau Master Formatting Aktual:";
            lblPreviewTitle.Font = new Font("Segoe UI", 8.8f, FontStyle.Bold);
            lblPreviewTitle.ForeColor = Color.FromArgb(71, 85, 105);
            lblPreviewTitle.Location = new Point(14, currY);
            lblPreviewTitle.AutoSize = true;
            pnlRight.Controls.Add(lblPreviewTitle);

            txtPreview = new TextBox();
            txtPreview.Multiline = true;
            txtPreview.ReadOnly = true;
            txtPreview.ScrollBars = ScrollBars.Vertical;
            txtPreview.Location = new Point(14, currY + 22);
            // With currY at 274 after the rows above, the box is 520 - 274 - 32 = 214 pixels tall
            // and sits from 296 to 510 inside the 520-pixel panel.
            txtPreview.Size = new Size(392, colHeight - currY - 32);
            txtPreview.Font = new Font("Consolas", 8.8f);
            txtPreview.BackColor = Color.FromArgb(248, 250, 252);
            txtPreview.BorderStyle = BorderStyle.FixedSingle;
            pnlRight.Controls.Add(txtPreview);

            this.Controls.Add(pnlRight);
        }

        /// <summary>
        /// Shared look for the small buttons in the flow panel; the caller supplies the width so
        /// each label fits.
        /// </summary>
        private Button CreateUtilityButton(string text, int width)
        {
            Button btn = new Button();
            btn.Text = text;
            btn.Size = new Size(width, 28);
            btn.BackColor = Color.FromArgb(241, 245, 249);
            btn.ForeColor = Color.FromArgb(30, 41, 59);
            btn.Font = new Font("Segoe UI", 8.2f, FontStyle.Regular);
            btn.FlatStyle = FlatStyle.Flat;
            btn.Cursor = Cursors.Hand;
            btn.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            // Only a right margin, which gives the 4-pixel gap between neighbours in the
            // left-to-right flow.
            btn.Margin = new Padding(0, 0, 4, 0);
            return btn;
        }

        /// <summary>
        /// Loads one of two samples: numbered questions with lettered options when the plain-text
        /// mode is selected, otherwise tab-separated term and definition pairs.
        /// </summary>
        private void CreateDummyTextQuizlet()
        {
            // rbPlain is null if this runs before InitComponents has created it, in which case the
            // tab sample is used.
            if (rbPlain != null && rbPlain.Checked)
            {
                txtInput.Text = 
                    "1. Early diagnosis and intervention are critical to prevent progression to permanent physical deformity and disability.\n" +
                    "A. Surgical correction is rarely needed in cases of minor alignment deviations.\n" +
                    "B. Performing early imaging is a guarantee against future physical deformity or disability.\n" +
                    "C. Early detection through routine checks allows for intervention before structural deformity forms.\n" +
                    "D. Ignoring early symptoms can only result in permanent physical disfigurement or permanent disability.\n\n" +
                    "2. A randomized controlled trial evaluated the impact of high-intensity interval training (HIIT).\n" +
                    "A. HIIT results in no measurable effect on participant heart rate response.";
                return;
            }
            // Each line holds one tab, which the Quizlet branch of ProcessBulkQuizletText splits
            // into question and first option.
            txtInput.Text = "Diabetes mellitus\tPenyakit metabolik berupa peningkatan glukosa darah akibat defisiensi insulin" + Environment.NewLine +
                            "Hipotiroid\tKondisi kekurangan hormon tiroid ekstrinsik akibat autoantibodi hashimoto tiroiditis" + Environment.NewLine +
                            "Sindrom Metabolik\tGabungan obesitas sentral, dislipidemia, hipertensi, dan gangguan regulasi glukosa";
        }

        /// <summary>
        /// Switching modes swaps in the matching sample only when the box is empty or still holds
        /// the other mode's sample, so user text is never replaced.
        /// </summary>
        private void RbPlain_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPlain != null && rbPlain.Checked)
            {
                // The term text followed by a tab identifies the Quizlet sample.
                if (string.IsNullOrWhiteSpace(txtInput.Text) || txtInput.Text.Contains("Diabetes mellitus\t"))
                {
                    CreateDummyTextQuizlet();
                }
                UpdatePreview();
            }
        }

        private void RbQuizlet_CheckedChanged(object sender, EventArgs e)
        {
            if (rbQuizlet != null && rbQuizlet.Checked)
            {
                // This sentence identifies the plain-text sample; the link mode shares the tab
                // sample because CreateDummyTextQuizlet only distinguishes the plain mode.
                if (string.IsNullOrWhiteSpace(txtInput.Text) || txtInput.Text.Contains("A. Surgical correction is rarely needed"))
                {
                    CreateDummyTextQuizlet();
                }
                UpdatePreview();
            }
        }

        private void RbLink_CheckedChanged(object sender, EventArgs e)
        {
            if (rbLink != null && rbLink.Checked)
            {
                if (string.IsNullOrWhiteSpace(txtInput.Text) || txtInput.Text.Contains("A. Surgical correction is rarely needed"))
                {
                    CreateDummyTextQuizlet();
                }
                UpdatePreview();
            }
        }

        private void BtnUploadFile_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog whether or not a file was chosen.
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "Semua File Didukung (*.txt, *.pdf, *.docx)|*.txt;*.pdf;*.docx|File Quizlet Teks (*.txt)|*.txt|Google Docs Word (*.docx)|*.docx";
                ofd.Title = "Pilih File Koleksi Soal Asli";
                
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Lower-casing makes ".TXT" and ".txt" take the same branch.
                        string fileExt = Path.GetExtension(ofd.FileName).ToLower();
                        
                        // .csv is read the same way as .txt, as UTF-8 text; other extensions leave
                        // the input unchanged.
                        if (fileExt == ".txt" || fileExt == ".csv")
                        {
                            // Pemrosesan TXT UTF-8 Murni
                            txtInput.Text = File.ReadAllText(ofd.FileName, Encoding.UTF8);
                        }
                        else if (fileExt == ".docx")
                        {
                            // Pemrosesan DOCX XML Murni (Tanpa referensi DLL Interop)
                            string docxContent = ExtractTextFromDocx(ofd.FileName);
                            // An empty result covers a docx without word/document.xml, one with no
                            // text, and any read failure, because ExtractTextFromDocx returns ""
                            // in all three.
                            if (!string.IsNullOrEmpty(docxContent))
                            {
                                txtInput.Text = docxContent;
                            }
                            else
                            {
                                MessageBox.Show("File Google Docs tersebut ditemukan kosong atau format keamanannya terenkripsi.", "Peringatan", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        
                        // Assigning txtInput.Text already raised TextChanged; this call also
                        // refreshes after a branch that changed nothing.
                        UpdatePreview();
                    }
                    catch (Exception ex)
                    {
                        // Read errors from the .txt branch land here; the docx branch catches its
                        // own errors and returns "".
                        MessageBox.Show("Gagal memuat file sumber:\n" + ex.Message, "Gagal", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Reads a .docx as a zip archive and pulls plain text from word/document.xml without an
        /// Office library, returning "" when anything fails.
        /// </summary>
        private string ExtractTextFromDocx(string path)
        {
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(path))
                {
                    // Ekstrak koleksi teks mentah dari document.xml milik format Google Docs & MS Word
                    ZipArchiveEntry docEntry = archive.GetEntry("word/document.xml");
                    if (docEntry != null)
                    {
                        using (StreamReader reader = new StreamReader(docEntry.Open(), Encoding.UTF8))
                        {
                            // After reading, closing and bare opening paragraph tags become
                            // newlines, every remaining tag is stripped, and entities such as
                            // &amp; are decoded, so runs inside one paragraph join into one line.
                            string rawXml = reader.ReadToEnd();
                            
                            // Ganti jeda paragraf XML menjadi baris baru murni
                            string plainText = rawXml.Replace("</w:p>", "\n").Replace("<w:p>", "\n");
                            
                            // Hapus sisa-sisa struktur tag XML
                            string cleaned = Regex.Replace(plainText, "<[^>]+>", "");
                            
                            // Pulihkan karakter entitas HTML (seperti '&amp;')
                            return WebUtility.HtmlDecode(cleaned).Trim();
                        }
                    }
                }
            }
            catch { }
            // Reached when the entry is missing or any exception was swallowed above.
            return "";
        }

        private void BtnLoadSample_Click(object sender, EventArgs e)
        {
            CreateDummyTextQuizlet();
            UpdatePreview();
        }

        /// <summary>
        /// Clearing raises TextChanged as well, which empties parsedItems through UpdatePreview's
        /// blank-input branch.
        /// </summary>
        private void BtnClearTxt_Click(object sender, EventArgs e)
        {
            txtInput.Clear();
            UpdatePreview();
        }

        /// <summary>
        /// Re-parses on every change, so parsedItems always matches the current text.
        /// </summary>
        private void TxtInput_TextChanged(object sender, EventArgs e)
        {
            UpdatePreview();
        }

        /// <summary>
        /// Every option control re-runs the full parse, because option count, numbering and
        /// placeholders are applied during parsing, not only when drawing.
        /// </summary>
        private void CmbGaya_SelectedIndexChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void CmbFormat_SelectedIndexChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void NumNomorAwal_ValueChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void CmbTataLetak_SelectedIndexChanged(object sender, EventArgs e) { UpdatePreview(); }
        private void ChkOnlyCorrect_CheckedChanged(object sender, EventArgs e) { UpdatePreview(); }

        /// <summary>
        /// Maps a cmbGaya index to five option labels; callers index it by option position, which
        /// stays below five because ForceAlignOptions caps each multiple-choice item at five
        /// options.
        /// </summary>
        private string[] GetLettersArray(int selectedHurufIndex)
        {
            // Indices 2 and 3 share digits and 4 and 5 share letters; index 0 and any unknown
            // index fall back to A to E.
            switch (selectedHurufIndex)
            {
                case 1: return new string[] { "A", "B", "C", "D", "E" };      
                case 2: return new string[] { "1", "2", "3", "4", "5" };      
                case 3: return new string[] { "1", "2", "3", "4", "5" };      
                case 4: return new string[] { "A", "B", "C", "D", "E" };  
                case 5: return new string[] { "A", "B", "C", "D", "E" };  
                case 6: return new string[] { "I", "II", "III", "IV", "V" };      
                case 7: return new string[] { "i", "ii", "iii", "iv", "v" };      
                default: return new string[] { "A", "B", "C", "D", "E" };     
            }
        }

        /// <summary>
        /// Re-parses the input with the current settings, stores the items in parsedItems, updates
        /// the count label and rebuilds the read-only preview text.
        /// </summary>
        private void UpdatePreview()
        {
            // txtPreview is created last in InitComponents, so once it exists every control this
            // method reads also exists.
            if (txtInput == null || txtPreview == null) return;

            string rawData = txtInput.Text;
            // Blank input resets both the label and the preview and clears parsedItems, which
            // makes the import button refuse to run.
            if (string.IsNullOrWhiteSpace(rawData))
            {
                lblPreview.Text = "📦 File formatted akan disimpan otomatis di folder: Documents\\AsistenSkripsi_Soal ⚡";
                txtPreview.Text = "[Belum terdapat data yang di-paste pada kolom input utama]";
                parsedItems.Clear();
                return;
            }

            // Example: cmbFormat index 2 gives five options, which ForceAlignOptions pads or trims
            // toward.
            int desiredOptions = 4;
            if (cmbFormat.SelectedIndex == 0) desiredOptions = 3;
            else if (cmbFormat.SelectedIndex == 2) desiredOptions = 5;

            string[] curLetters = GetLettersArray(cmbGaya.SelectedIndex);
            int startNum = (int)numNomorAwal.Value;
            // Exactly one of these three flags is true because the radio buttons share a group
            // box.
            bool isBlob = rbQuizlet.Checked;
            bool isLink = rbLink.Checked;
            bool isPlainManualMode = rbPlain.Checked;

            // The list is replaced, not updated, so edits to earlier items never carry over
            // between passes.
            parsedItems = ProcessBulkQuizletText(rawData, isBlob, isLink, isPlainManualMode, desiredOptions, startNum);

            lblPreview.Text = string.Format("📦 Sukses: {0} Soal → {1} Opsi/Soal (Akan otomatis ke Documents\\AsistenSkripsi_Soal). ⚡", parsedItems.Count, desiredOptions);

            StringBuilder sbPrev = new StringBuilder();
            // Layout comes from cmbTataLetak and is compared by these fixed strings below; the
            // labels still come from cmbGaya through curLetters.
            string selectedStyle = cmbTataLetak.SelectedIndex == 0 ? "A/B/C/D (Simetris 2x2)"
                : cmbTataLetak.SelectedIndex == 1 ? "A. B. C. D. (Vertikal 1 Kolom)"
                : "(A) (B) (C) (D) (Dalam Kurung Buka)";
            
            for (int i = 0; i < parsedItems.Count; i++)
            {
                var item = parsedItems[i];
                // Gap-fill items show their rewritten sentence with a status line instead of
                // options, even when option lines were collected for them.
                if (item.Tipe == "TOEFL")
                {
                    sbPrev.AppendLine($"{item.Nomor}. {item.RawTOEFL}");
                    sbPrev.AppendLine("✅ STATUS: Struktur gap-fill otomatis diformat ke page/Paragraph bawah.");
                    sbPrev.AppendLine();
                    continue;
                }

                sbPrev.AppendLine($"{item.Nomor}. {item.Pertanyaan}");
                // Two columns: options are taken in pairs, so four options give rows A/B and C/D,
                // and a fifth option gets a row of its own with an empty right column.
                if (selectedStyle == "A/B/C/D (Simetris 2x2)")
                {
                    for (int j = 0; j < item.Opsi.Count; j += 2)
                    {
                       string C1 = $"{curLetters[j]}. {item.Opsi[j]}";
                       string C2 = j + 1 < item.Opsi.Count ? $"{curLetters[j + 1]}. {item.Opsi[j + 1]}" : "";
                       // The left cell is padded to 38 characters; longer text is not cut and
                       // pushes the right cell further over.
                       sbPrev.AppendLine($"{C1,-38} {C2}");
                    }
                }
                else if (selectedStyle == "(A) (B) (C) (D) (Dalam Kurung Buka)")
                {
                    // All options go on one indented line, each followed by three spaces that
                    // TrimEnd removes after the last one.
                    StringBuilder lineSoal = new StringBuilder("   ");
                    for (int j = 0; j < item.Opsi.Count; j++)
                    {
                        lineSoal.Append($"({curLetters[j]}) {item.Opsi[j]}   ");
                    }
                    sbPrev.AppendLine(lineSoal.ToString().TrimEnd());
                }
                else
                {
                    // Any other layout lists one indented option per line.
                    for (int j = 0; j < item.Opsi.Count; j++)
                    {
                        sbPrev.AppendLine($"   {curLetters[j]}. {item.Opsi[j]}");
                    }
                }
                sbPrev.AppendLine();
            }
            txtPreview.Text = sbPrev.ToString();
        }

        /// <summary>
        /// Walks the input line by line, keeping one open item; a new question header or tab line
        /// closes the open item through ForceAlignOptions and starts the next, and the last item is
        /// closed after the loop.
        /// </summary>
        private List<ItemSoalImport> ProcessBulkQuizletText(string input, bool isQuizlet, bool isLink, bool isManual, int desiredOptions, int startNum)
        {
            List<ItemSoalImport> resultItems = new List<ItemSoalImport>();
            // Splitting on all three newline forms lets text from files, the clipboard and the
            // docx extractor parse the same way.
            string[] rawLines = input.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            
            ItemSoalImport currentItem = null;
            // Running number for items without their own number; it starts at the chosen start
            // value.
            int dynamicCounter = startNum;

            // 1. REGISTRASI COMPILER REGEX CANGGIH
            Regex headerRegex = new Regex(@"^\s*(?:Soal\s+(\d+)|(\d+))\s*(?::|\.|\))\s*(.+)$", RegexOptions.IgnoreCase);
            // Option line: a short label such as "B)" or "[C]." followed by a separator and
            // whitespace, capturing the text in group 4; a bracketed label still needs a
            // separator, so "(A) red" does not match here.
            Regex standardOptionRegex = new Regex(@"^\s*(([A-EabcdeI1-9ivx]{1,3})|([\(\[\{]\s*[A-Za-z0-9]{1,3}\s*[\)\]\}]))\s*(?:\::|:|\.|\)|\-)\s+(.*)$");
            // Several labelled options on one line; group 2 holds each option's text, cut lazily
            // where the lookahead sees the next label or the end of the line.
            Regex inlineOptionRegex = new Regex(@"(?:^|\s+)(\(\s*(?:[A-E]|[0-9]+)\s*\)|\[\s*(?:[A-E]|[0-9]+)\s*\]|\{\s*(?:[A-E]|[0-9]+)\s*\}|(?:[A-E]|[0-9]+)[\.:\)\-])\s+(.*?)(?=(?:\s+(?:\(|\[|\{|[A-E]|[0-9]+)[\.:\)\-\s])|$)", RegexOptions.IgnoreCase);

            foreach (string line in rawLines)
            {
                string lineTrim = line.Trim();
                // Blank lines are skipped and never close an item, so spacing between questions
                // does not matter.
                if (string.IsNullOrEmpty(lineTrim)) continue;

                // Trim removes tabs at the ends, so only a tab inside the line counts, and the
                // split below always yields two parts.
                if (isQuizlet && lineTrim.Contains("\t"))
                {
                    if (currentItem != null)
                    {
                        ForceAlignOptions(currentItem, isQuizlet, desiredOptions);
                        resultItems.Add(currentItem);
                    }
                    // Splitting into at most two parts keeps any later tabs inside the definition.
                    string[] parts = lineTrim.Split(new[] { '\t' }, 2);
                    currentItem = new ItemSoalImport();
                    currentItem.Nomor = dynamicCounter++;
                    currentItem.Tipe = "PG";
                    currentItem.Pertanyaan = parts[0].Trim();
                    // A Quizlet line gives the term as the question and its definition as the only
                    // option; ForceAlignOptions then pads the remaining slots.
                    currentItem.Opsi.Add(parts[1].Trim());
                    continue;
                }

                // Headers take the forms "Soal 12: text", "3. text" or "3) text"; because this
                // test runs before the option tests, a line starting with a number and one of
                // those separators always starts a new question.
                Match hMatch = headerRegex.Match(lineTrim);
                if (hMatch.Success)
                {
                    if (currentItem != null)
                    {
                        ForceAlignOptions(currentItem, isQuizlet, desiredOptions);
                        resultItems.Add(currentItem);
                    }

                    currentItem = new ItemSoalImport();
                    // Example: "Soal 12: ..." sets Nomor to 12 and the next unnumbered item gets
                    // 13, whatever the start value was.
                    int parsedNo = dynamicCounter;
                    string val1 = !string.IsNullOrEmpty(hMatch.Groups[1].Value) ? hMatch.Groups[1].Value : hMatch.Groups[2].Value;
                    // The digits fail to parse only when they cannot form an int, such as a number
                    // too large for it; the running counter is used then.
                    if (int.TryParse(val1, out parsedNo))
                    {
                        currentItem.Nomor = parsedNo;
                        dynamicCounter = parsedNo + 1;
                    }
                    else
                    {
                        currentItem.Nomor = dynamicCounter++;
                    }

                    string trimmedQ = hMatch.Groups[3].Value.Trim();
                    // An item becomes gap-fill in the plain mode, or when its text contains the "
                    // ________ " and " adalah " markers that ExtractByIndexMatching writes, so
                    // already rewritten sentences are recognised again.
                    if (isManual || (trimmedQ.Contains(" ________ ") && trimmedQ.Contains(" adalah ")))
                    {
                        currentItem.Tipe = "TOEFL";
                        currentItem.RawTOEFL = trimmedQ;
                    }
                    else
                    {
                        currentItem.Tipe = "PG";
                        currentItem.Pertanyaan = trimmedQ;
                    }
                    continue;
                }

                // Proses menangkap barisan opsi multi-opsi per baris
                if (currentItem != null)
                {
                    // Option lines are collected for gap-fill items too; NormalizeTOEFL uses them
                    // to find the phrases to blank out.
                    Match sMatch = standardOptionRegex.Match(lineTrim);
                    if (sMatch.Success)
                    {
                        currentItem.Opsi.Add(sMatch.Groups[4].Value.Trim());
                        continue;
                    }

                    // Only tried when the line does not start with an option label, and only taken
                    // when at least two labelled segments are found.
                    MatchCollection iMatches = inlineOptionRegex.Matches(lineTrim);
                    if (iMatches.Count >= 2)
                    {
                        for (int im = 0; im < iMatches.Count; im++)
                        {
                            currentItem.Opsi.Add(iMatches[im].Groups[2].Value.Trim());
                        }
                        continue;
                    }

                    // Other lines extend the question while no options exist; after options,
                    // gap-fill items still absorb them and multiple-choice items drop them.
                    if (currentItem.Opsi.Count == 0)
                    {
                        if (currentItem.Tipe == "TOEFL") currentItem.RawTOEFL += " " + lineTrim;
                        else currentItem.Pertanyaan += " " + lineTrim;
                    }
                    else if (currentItem.Tipe == "TOEFL")
                    {
                        currentItem.RawTOEFL += " " + lineTrim;
                    }
                }
                else
                {
                    // A first line that is neither header nor option begins an unnumbered item
                    // that takes the running counter.
                    currentItem = new ItemSoalImport();
                    currentItem.Nomor = dynamicCounter++;
                    if (isManual || (lineTrim.Contains(" ________ ") && lineTrim.Contains(" adalah ")))
                    {
                        currentItem.Tipe = "TOEFL";
                        currentItem.RawTOEFL = lineTrim;
                    }
                    else
                    {
                        currentItem.Tipe = "PG";
                        currentItem.Pertanyaan = lineTrim;
                    }
                }
            }

            // The open item must be closed here, otherwise the last question would never reach
            // resultItems.
            if (currentItem != null)
            {
                ForceAlignOptions(currentItem, isQuizlet, desiredOptions);
                resultItems.Add(currentItem);
            }

            return resultItems;
        }

        /// <summary>
        /// Rewrites a gap-fill sentence so its four answer spots become blanks, trying a fixed
        /// order of patterns and returning the first rewrite that applies, or the trimmed sentence
        /// unchanged.
        /// </summary>
        public static string NormalizeTOEFL(string sentence, List<string> options = null)
        {
            // Empty or whitespace input returns "" before any pattern runs.
            if (string.IsNullOrWhiteSpace(sentence)) return "";
            string cleaned = sentence.Trim();
            if (options == null) options = new List<string>();

            // Kondisi 1: Sudah berstandar maksimal titik-titik ___ (4 buah)
            MatchCollection dotsCount = Regex.Matches(cleaned, @"(?<=\s)_{4,}(?=\s|[^a-zA-Z0-9]|$)");
            // Four or more whitespace-preceded runs of at least four underscores count as already
            // formatted and are returned as they stand.
            if (dotsCount.Count >= 4)
            {
                return cleaned; 
            }

            // Kondisi 2: Terdapat rangkaian garis bawah atau tanda hubung yang berjarak
            MatchCollection underscoreSpaced = Regex.Matches(cleaned, @"(?<=\s)(?:_\s*){3,}_(?=\s|[^a-zA-Z0-9]|$)", RegexOptions.IgnoreCase);
            // Spaced underscores such as "_ _ _ _" need four occurrences; each is replaced by
            // eight underscores.
            if (underscoreSpaced.Count >= 4)
            {
                return Regex.Replace(cleaned, @"(?<=\s)(?:_\s*){3,}_(?=\s|[^a-zA-Z0-9]|$)", "________", RegexOptions.IgnoreCase);
            }

            MatchCollection hyphenSpaced = Regex.Matches(cleaned, @"(?:-\s*){3,}-(?=\s|[^a-zA-Z0-9]|$)");
            // Hyphen runs of four or more, spaced or not, are handled the same way and also need
            // four occurrences.
            if (hyphenSpaced.Count >= 4)
            {
                return Regex.Replace(cleaned, @"(?:-\s*){3,}-(?=\s|[^a-zA-Z0-9]|$)", "________");
            }

            // Kondisi 3: Label opsi dalam tanda kurung () [] {}
            Regex spaceBoundRegex = new Regex(@"(?<=\s|^)[\(\[\{]\s*(A|B|C|D|E|I|II|III|IV|1|2|3|4|5|i|ii|iii|iv|v)\s*[\)\]\}](?=\s|$)", RegexOptions.IgnoreCase);
            MatchCollection spaceBoundMatches = spaceBoundRegex.Matches(cleaned);
            // Needs exactly four space-bounded labels reading A, B, C, D in order. Example: "He
            // (A) go (B) to (C) school (D) now" becomes "He ________ go ________ to ________
            // school ________ now".
            if (spaceBoundMatches.Count == 4 && 
                spaceBoundMatches[0].Groups[1].Value.Equals("A", StringComparison.OrdinalIgnoreCase) &&
                spaceBoundMatches[1].Groups[1].Value.Equals("B", StringComparison.OrdinalIgnoreCase) &&
                spaceBoundMatches[2].Groups[1].Value.Equals("C", StringComparison.OrdinalIgnoreCase) &&
                spaceBoundMatches[3].Groups[1].Value.Equals("D", StringComparison.OrdinalIgnoreCase))
            {
                return spaceBoundRegex.Replace(cleaned, "________");
            }

            // Same rule without the whitespace bounds, so labels attached to words, as in "go(B)",
            // also count; group 2 holds the label here.
            Regex contiguousRegex = new Regex(@"([\(\[\{])\s*(A|B|C|D|E|I|II|III|IV|1|2|3|4|5|i|ii|iii|iv|v)\s*[\)\]\}]", RegexOptions.IgnoreCase);
            MatchCollection contiguousMatches = contiguousRegex.Matches(cleaned);
            if (contiguousMatches.Count == 4 && 
                contiguousMatches[0].Groups[2].Value.Equals("A", StringComparison.OrdinalIgnoreCase) &&
                contiguousMatches[1].Groups[2].Value.Equals("B", StringComparison.OrdinalIgnoreCase) &&
                contiguousMatches[2].Groups[2].Value.Equals("C", StringComparison.OrdinalIgnoreCase) &&
                contiguousMatches[3].Groups[2].Value.Equals("D", StringComparison.OrdinalIgnoreCase))
            {
                return contiguousRegex.Replace(cleaned, "________");
            }

            // Kondisi 4: Ekstraksi Lokasi Absolut Indeks Kata Posisi Opsi A, B, C, D
            if (options != null && options.Count >= 4)
            {
                // With four or more collected options, the option texts themselves are located in
                // the sentence and marked; a null result falls through to the next rule.
                string customExtract = ExtractByIndexMatching(cleaned, options);
                if (!string.IsNullOrEmpty(customExtract)) return customExtract;
            }

            // Kondisi 5: Klaster label opsi di akhir kalimat
            Regex bCluster = new Regex(@"(?<=\s|^)\(\s*(A|B)\s*\)(?=\s|$)\s*\[\s*(B|C)\s*\](?=\s|$)\s*\{\s*(C|D)\s*\}(?=\s|$)\s*\(\s*(D|A)\s*\)(?=\s|$)", RegexOptions.IgnoreCase);
            // A cluster like "(A) [B] {C} (D)" with mixed brackets: the text before it is searched
            // for the four captured labels as phrases.
            Match bMatch = bCluster.Match(cleaned);
            if (bMatch.Success)
            {
                // Only the text before the cluster is kept, so the cluster itself disappears from
                // any rewritten sentence.
                string prefix = cleaned.Substring(0, bMatch.Index).Trim();

                string token1 = bMatch.Groups[1].Value.Trim();
                string token2 = bMatch.Groups[2].Value.Trim();
                string token3 = bMatch.Groups[3].Value.Trim();
                string token4 = bMatch.Groups[4].Value.Trim();

                List<string> extracted = new List<string>();
                extracted.Add(token1); extracted.Add(token2); extracted.Add(token3); extracted.Add(token4);

                string customExtract = ExtractByIndexMatching(prefix, extracted);
                if (!string.IsNullOrEmpty(customExtract)) return customExtract;
            }

            // No rule applied: the trimmed sentence is returned unchanged.
            return cleaned;
        }

        /// <summary>
        /// Finds the first four options, in order, in the sentence and rewrites each as " ________
        /// phrase adalah "; returns null when fewer than four options exist or any of them cannot
        /// be found.
        /// </summary>
        private static string ExtractByIndexMatching(string cleanedPrefix, List<string> opts)
        {
            if (opts.Count < 4) return null;
            string work = cleanedPrefix;

            int cursor = 0;
            List<int> foundIndices = new List<int>();
            List<int> foundLengths = new List<int>();

            for (int i = 0; i < 4; i++)
            {
                string token = opts[i].Trim();
                // Bracketed labels and surrounding punctuation are stripped from the option, so
                // "(A) going." is searched as "going".
                token = Regex.Replace(token, @"\(\s*(A|B|C|D|E|I|II|III|IV|1|2|3|4|5|i|ii|iii|iv|v)\s*\)", "", RegexOptions.IgnoreCase).Trim();
                token = token.Trim(' ', '.', ',', ';', '(', ')', '[', ']');

                // An option that was only a label leaves nothing to search for, so the whole match
                // fails.
                if (string.IsNullOrEmpty(token)) return null;

                int matchedIndex = -1;
                // Whole-word search first, from the end of the previous find, so the four phrases
                // must appear in option order without overlapping.
                Match m = Regex.Match(work.Substring(cursor), @"\b" + Regex.Escape(token) + @"\b", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    matchedIndex = cursor + m.Index;
                }
                else
                {
                    // Plain substring search as fallback, which finds tokens whose first or last
                    // character is not a word character and so defeats \b.
                    matchedIndex = work.IndexOf(token, cursor, StringComparison.OrdinalIgnoreCase);
                }

                // The stored length is the token's length, and the cursor moves past it so the
                // next option is searched after it.
                if (matchedIndex >= 0)
                {
                    foundIndices.Add(matchedIndex);
                    foundLengths.Add(token.Length);
                    cursor = matchedIndex + token.Length;
                }
                else
                {
                    return null;
                }
            }

            // Rewriting from the last find backwards keeps the earlier stored indices valid,
            // because each insertion only shifts text after it.
            for (int k = 3; k >= 0; k--)
            {
                int targetIdx = foundIndices[k];
                int targetLen = foundLengths[k];
                string matchedPhrase = work.Substring(targetIdx, targetLen);
                // The original casing is kept. Example: "She go to school today" with options go,
                // to, school, today ends with " ________ today adalah " and starts "She  ________
                // go adalah  to", with double spaces where the inserts meet.
                work = work.Substring(0, targetIdx) + " ________ " + matchedPhrase + " adalah " + work.Substring(targetIdx + targetLen);
            }

            return work;
        }

        /// <summary>
        /// Finishes one parsed item: gap-fill items get their sentence rewritten, and
        /// multiple-choice items get their option list fitted to the selected count.
        /// </summary>
        private void ForceAlignOptions(ItemSoalImport item, bool isQuizlet, int desiredOptions)
        {
            // Gap-fill items keep their collected options unchanged and write no option lines on
            // import.
            if (item.Tipe == "TOEFL")
            {
                item.RawTOEFL = NormalizeTOEFL(item.RawTOEFL, item.Opsi);
                return;
            }

            string[] curLetters = new[] { "A", "B", "C", "D", "E" };
            // Only empty items and Quizlet items are fitted to the selected count; a non-Quizlet
            // item with three options keeps three even when four are selected.
            if (item.Opsi.Count == 0 || isQuizlet)
            {
                if (item.Opsi.Count == 0)
                {
                    for (int i = 0; i < desiredOptions; i++)
                    {
                        // Placeholders carry their own label, such as "(B) Paste_teks_disini";
                        // desiredOptions is at most five, so the index stays inside curLetters.
                        string letterLabel = chkOnlyCorrect.Checked ? string.Format("({0}) Paste_teks_disini", curLetters[i]) : "";
                        item.Opsi.Add(letterLabel);
                    }
                }
                else if (item.Opsi.Count < desiredOptions)
                {
                    // Example: a Quizlet item with one definition and four selected options gains
                    // placeholders labelled B, C and D, since each new slot's label follows the
                    // current count.
                    while (item.Opsi.Count < desiredOptions)
                    {
                        int idx = item.Opsi.Count;
                        string letterLabel = chkOnlyCorrect.Checked ? string.Format("({0}) Paste_teks_disini", curLetters[idx]) : "";
                        item.Opsi.Add(letterLabel);
                    }
                }
                else if (item.Opsi.Count > desiredOptions)
                {
                    // Extra options are dropped from the end, keeping the first ones.
                    item.Opsi = item.Opsi.GetRange(0, desiredOptions);
                }
            }
            // Every multiple-choice item ends with at most five options, which keeps the
            // five-entry label arrays in range for the preview and the export.
            if (item.Opsi.Count > curLetters.Length) item.Opsi = item.Opsi.GetRange(0, curLetters.Length);
        }

        /// <summary>
        /// Serialises parsedItems to a text file and closes the dialog with OK, reporting where the
        /// file is and how it should be laid out.
        /// </summary>
        private void BtnImport_Click(object sender, EventArgs e)
        {
            // parsedItems is empty when the input is blank, so there is nothing to write.
            if (parsedItems.Count == 0)
            {
                MessageBox.Show("Tidak ada soal dalam kolom editor input utama untuk diproses.", "Peringatan", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // A fixed file name in the user's temp folder, so each import overwrites the
                // previous one.
                string tempPath = Path.Combine(Path.GetTempPath(), "wizard_auto_save.txt");
                
                StringBuilder txtBuilder = new StringBuilder();
                // The same three layout strings the preview compares against, picked from
                // cmbTataLetak and passed on in ResultString.
                string selectedStyle = "A/B/C/D (Simetris 2x2)";
                if (cmbTataLetak.SelectedIndex == 1) selectedStyle = "A. B. C. D. (Vertikal 1 Kolom)";
                else if (cmbTataLetak.SelectedIndex == 2) selectedStyle = "(A) (B) (C) (D) (Dalam Kurung Buka)";
                int selectedHurufIdx = cmbGaya.SelectedIndex;
                string[] curLetters = GetLettersArray(selectedHurufIdx);

                for (int i = 0; i < parsedItems.Count; i++)
                {
                    var item = parsedItems[i];
                    // Each item is one block between begin and end markers, with one "KEY: value"
                    // line per field.
                    txtBuilder.AppendLine("---BEGIN_QUESTION---");
                    txtBuilder.AppendLine("NOMOR: " + item.Nomor);
                    txtBuilder.AppendLine("TIPE: " + item.Tipe);
                    if (item.Tipe == "TOEFL")
                    {
                        txtBuilder.AppendLine("RAWTOEFL: " + item.RawTOEFL);
                    }
                    else
                    {
                        txtBuilder.AppendLine("PERTANYAAN: " + item.Pertanyaan);
                        txtBuilder.AppendLine("OPSI_COUNT: " + item.Opsi.Count);
                        for (int opt = 0; opt < item.Opsi.Count; opt++)
                        {
                            // Option lines carry the position and the chosen label, such as
                            // "OPSI_1_B: text" with the letter style or "OPSI_3_IV: text" with
                            // upper-case Roman numerals.
                            txtBuilder.AppendLine(string.Format("OPSI_{0}_{1}: {2}", opt, curLetters[opt], item.Opsi[opt]));
                        }
                    }
                    txtBuilder.AppendLine("---END_QUESTION---");
                }

                File.WriteAllText(tempPath, txtBuilder.ToString(), Encoding.UTF8);

                // Four pipe-separated fields after the prefix: file path, item count, layout
                // string and the cmbGaya index.
                this.ResultString = string.Format("AUTO_SAVE:{0}|{1}|{2}|{3}", tempPath, parsedItems.Count, selectedStyle, selectedHurufIdx);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Tidak dapat memproses transformasi teks:\n" + ex.Message, "Gagal", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnTutup_Click(object sender, EventArgs e)
        {
            // Cancel leaves ResultString empty.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Copies the current preview text to the clipboard and confirms it.
        /// </summary>
        private void BtnBimbingan_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText rejects an empty string, so nothing is copied until the preview
            // has text.
            if (!string.IsNullOrEmpty(txtPreview.Text))
            {
                Clipboard.SetText(txtPreview.Text);
                MessageBox.Show("Konten berhasil di-renders & disalin ke ClipBoard!", "Berhasil", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Replaces the whole input with the clipboard text, which starts a fresh parse; non-text
        /// clipboard content only shows a notice.
        /// </summary>
        private void BtnPasteClip_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                txtInput.Text = Clipboard.GetText();
                UpdatePreview();
            }
            else
            {
                MessageBox.Show("Clipboard tidak memiliki konten teks.", "Kosong", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
