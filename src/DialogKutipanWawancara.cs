/*
 * Builds a modal dialog that collects interview-quote settings: one of three modes, a respondent
 * profile chosen from fixed combo boxes, and text inputs that depend on the mode. All controls are
 * created in code by InitializeMyComponent. Every input change calls GenerateString, which
 * rebuilds the preview label from the current control state. The mode radio buttons also call
 * UpdatePanels, which shows only the matching input panel. On accept, BtnAccept_Click turns each
 * selection into a string, formats twelve values into ResultString and closes the dialog with OK.
 * Cancel closes it without setting ResultString.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// The controls are kept as fields because GenerateString and BtnAccept_Click read their state
    /// after construction. Labels and group boxes that are never read again stay as locals inside
    /// InitializeMyComponent.
    /// </summary>
    public class DialogKutipanWawancara : Form
    {
        /// <summary>
        /// All three radios are added to the same GroupBox, so WinForms lets only one of them be
        /// checked at a time. rbWC starts checked, which makes WC the default mode for both the
        /// preview and ResultString.
        /// </summary>
        private RadioButton rbWC;
        private RadioButton rbWD;
        private RadioButton rbWE;

        private ComboBox cmbJenisOrang;
        private ComboBox cmbJK;
        private ComboBox cmbAgama;
        private ComboBox cmbEtnik;
        private ComboBox cmbPekerjaan;
        private CheckBox chkPronoun;

        /// <summary>
        /// The three panels share the same location and size inside gbKonfig and sit on top of each
        /// other. UpdatePanels makes only the one for the checked radio visible.
        /// </summary>
        private Panel pnlWC;
        private TextBox txtWC_Inisial;
        private CheckBox chkWC_Rec;

        private Panel pnlWD;
        private TextBox txtWD_Alias;
        private TextBox txtWD_Letter;

        private Panel pnlWE;
        private TextBox txtWE_Inisial;
        private TextBox txtWE_Tgl;

        private Label lblResult;

        /// <summary>
        /// Set only in the constructor. GenerateString uses it as the quote text in the WC and WD
        /// modes when it is not null or empty.
        /// </summary>
        private string _selectedText;
        /// <summary>
        /// Only BtnAccept_Click sets this, so it keeps its default null after Cancel, Escape or
        /// closing the window.
        /// </summary>
        public string ResultString { get; private set; }

        public DialogKutipanWawancara(string selectedText = "")
        {
            // A null argument is replaced with azm.ben.aK(). GenerateString still checks
            // IsNullOrEmpty before it uses this value as the quote.
            _selectedText = selectedText ?? azm.ben.aK();
            // The controls must exist before UpdatePanels and GenerateString read them. During
            // construction, initial values are set before handlers are attached, so nothing fires
            // then and the explicit GenerateString call is what fills the first preview.
            InitializeMyComponent();
            UpdatePanels();
            GenerateString();
        }

        /// <summary>
        /// Lays out every control with absolute pixel positions in a 620x720 client area. The form
        /// has a header docked to the top, a footer with buttons docked to the bottom, and a
        /// scrollable content panel that fills the rest.
        /// </summary>
        private void InitializeMyComponent()
        {
            this.Text = azm.ben.aFc();
            this.ClientSize = new Size(620, 720);
            this.MinimumSize = new Size(600, 680);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Font = new Font(azm.ben.acM(), 9.25f, FontStyle.Regular);
            this.BackColor = Color.FromArgb(248, 250, 252);

            // Header Panel
            Panel pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 64,
                BackColor = Color.FromArgb(24, 43, 73)
            };
            // With UseMnemonic set to false, an ampersand in the text is shown as a literal
            // character instead of turning into an access-key underline.
            Label lblTitle = new Label
            {
                Text = azm.ben.aFD(),
                UseMnemonic = false,
                Font = new Font(azm.ben.acM(), 10.5f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(18, 11),
                AutoSize = true
            };
            Label lblSub = new Label
            {
                Text = azm.ben.aFd(),
                UseMnemonic = false,
                Font = new Font(azm.ben.acM(), 8.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(210, 225, 245),
                Location = new Point(18, 35),
                AutoSize = true
            };
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(lblSub);

            // Footer Panel
            Panel pnlFooter = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 60,
                BackColor = Color.White,
                Padding = new Padding(16, 12, 16, 12)
            };
            // Because DialogResult is Cancel, clicking this button closes the modal dialog with
            // Cancel without any handler, and ResultString is left unset.
            Button btnCancel = new Button
            {
                Text = azm.ben.acn(),
                DialogResult = DialogResult.Cancel,
                Width = 95,
                Height = 36,
                Location = new Point(390, 12),
                Font = new Font(azm.ben.acM(), 9f),
                BackColor = Color.White,
                ForeColor = Color.FromArgb(70, 70, 70),
                FlatStyle = FlatStyle.Flat
            };
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(210, 215, 220);

            // This button has no DialogResult of its own. BtnAccept_Click sets OK only after
            // ResultString is built, so the caller never gets OK with an empty result.
            Button btnAccept = new Button
            {
                Text = azm.ben.aFE(),
                Width = 145,
                Height = 36,
                Location = new Point(490, 12),
                Font = new Font(azm.ben.acM(), 9.25f, FontStyle.Bold),
                BackColor = Color.FromArgb(14, 116, 144),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnAccept.FlatAppearance.BorderSize = 0;
            btnAccept.Click += BtnAccept_Click;

            pnlFooter.Controls.Add(btnCancel);
            pnlFooter.Controls.Add(btnAccept);

            // Content Panel
            Panel pnlContent = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                Padding = new Padding(16)
            };

            // 1. Tipe Mode Wawancara
            GroupBox gbMode = new GroupBox
            {
                Text = azm.ben.aFe(),
                Location = new Point(16, 12),
                Size = new Size(570, 68),
                Font = new Font(azm.ben.acM(), 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };
            // rbWC's Checked value is set in the initializer, before its CheckedChanged handler is
            // attached at the lines below, so this does not trigger a preview rebuild.
            rbWC = new RadioButton
            {
                Text = azm.ben.aFF(),
                Location = new Point(16, 26),
                AutoSize = true,
                Checked = true,
                Font = new Font(azm.ben.acM(), 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 41, 59)
            };
            rbWD = new RadioButton
            {
                Text = azm.ben.aFf(),
                Location = new Point(236, 26),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 41, 59)
            };
            rbWE = new RadioButton
            {
                Text = azm.ben.aFG(),
                Location = new Point(430, 26),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 41, 59)
            };
            // A mode switch raises CheckedChanged on both the radio being unchecked and the one
            // being checked, so these run twice. Each run rebuilds from the current state, so the
            // second gives the same panels and text.
            rbWC.CheckedChanged += (s, e) => { UpdatePanels(); GenerateString(); };
            rbWD.CheckedChanged += (s, e) => { UpdatePanels(); GenerateString(); };
            rbWE.CheckedChanged += (s, e) => { UpdatePanels(); GenerateString(); };
            gbMode.Controls.Add(rbWC);
            gbMode.Controls.Add(rbWD);
            gbMode.Controls.Add(rbWE);

            // 2. Profil Responden
            GroupBox gbProfil = new GroupBox
            {
                Text = azm.ben.aFg(),
                Location = new Point(16, 88),
                Size = new Size(570, 168),
                Font = new Font(azm.ben.acM(), 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };
            Label lblOrang = new Label
            {
                Text = azm.ben.aFH(),
                Location = new Point(16, 25),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(51, 65, 85)
            };
            cmbJenisOrang = new ComboBox
            {
                Location = new Point(125, 22),
                Width = 150,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font(azm.ben.acM(), 9f)
            };
            // Only SelectedIndex matters, both in BtnAccept_Click and here. Reordering the items
            // changes which mapped string each choice produces. DropDownList blocks free typing,
            // so the index stays within the items.
            cmbJenisOrang.Items.AddRange(new object[] { azm.ben.aFh(), azm.ben.aFI(), azm.ben.aFi() });
            // The index is set before the handler is attached, so this selection does not run
            // GenerateString.
            cmbJenisOrang.SelectedIndex = 0;
            cmbJenisOrang.SelectedIndexChanged += (s, e) => GenerateString();

            Label lblJK = new Label
            {
                Text = azm.ben.aFJ(),
                Location = new Point(300, 25),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(51, 65, 85)
            };
            cmbJK = new ComboBox
            {
                Location = new Point(395, 22),
                Width = 155,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font(azm.ben.acM(), 9f)
            };
            // There are two items. BtnAccept_Click maps index 1 to aff() and every other index to
            // afF().
            cmbJK.Items.AddRange(new object[] { azm.ben.aFj(), azm.ben.aFK() });
            cmbJK.SelectedIndex = 0;
            cmbJK.SelectedIndexChanged += (s, e) => GenerateString();

            Label lblAgama = new Label
            {
                Text = azm.ben.aFk(),
                Location = new Point(16, 60),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(51, 65, 85)
            };
            cmbAgama = new ComboBox
            {
                Location = new Point(125, 57),
                Width = 150,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font(azm.ben.acM(), 9f)
            };
            // The index affects more than ResultString: in WD mode, index 1 also inserts
            // azm.ben.afA() before the quote in the preview.
            cmbAgama.Items.AddRange(new object[] { azm.ben.aFL(), azm.ben.aFl(), azm.ben.aFM() });
            cmbAgama.SelectedIndex = 0;
            cmbAgama.SelectedIndexChanged += (s, e) => GenerateString();

            Label lblEtnik = new Label
            {
                Text = azm.ben.aFm(),
                Location = new Point(300, 60),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(51, 65, 85)
            };
            cmbEtnik = new ComboBox
            {
                Location = new Point(395, 57),
                Width = 155,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font(azm.ben.acM(), 9f)
            };
            // Index 0 maps to afF(), index 1 to afh() and index 2 to afI() when accepted.
            cmbEtnik.Items.AddRange(new object[] { azm.ben.aFN(), azm.ben.aFn(), azm.ben.aFO() });
            cmbEtnik.SelectedIndex = 0;
            cmbEtnik.SelectedIndexChanged += (s, e) => GenerateString();

            Label lblPekerjaan = new Label
            {
                Text = azm.ben.aFo(),
                Location = new Point(16, 95),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(51, 65, 85)
            };
            cmbPekerjaan = new ComboBox
            {
                Location = new Point(125, 92),
                Width = 150,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font(azm.ben.acM(), 9f)
            };
            // The mapping here is the reverse of the gender combo: index 1 gives afF() and index 0
            // gives afi().
            cmbPekerjaan.Items.AddRange(new object[] { azm.ben.aFP(), azm.ben.aFp() });
            cmbPekerjaan.SelectedIndex = 0;
            cmbPekerjaan.SelectedIndexChanged += (s, e) => GenerateString();

            // This checkbox is read in two places. In the WC and WD previews it adds azm.ben.aFy()
            // before the indent. In ResultString it chooses between u() and U().
            chkPronoun = new CheckBox
            {
                Text = azm.ben.aFQ(),
                Location = new Point(16, 130),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 41, 59),
                Checked = false
            };
            chkPronoun.CheckedChanged += (s, e) => GenerateString();

            gbProfil.Controls.Add(lblOrang);
            gbProfil.Controls.Add(cmbJenisOrang);
            gbProfil.Controls.Add(lblJK);
            gbProfil.Controls.Add(cmbJK);
            gbProfil.Controls.Add(lblAgama);
            gbProfil.Controls.Add(cmbAgama);
            gbProfil.Controls.Add(lblEtnik);
            gbProfil.Controls.Add(cmbEtnik);
            gbProfil.Controls.Add(lblPekerjaan);
            gbProfil.Controls.Add(cmbPekerjaan);
            gbProfil.Controls.Add(chkPronoun);

            // 3. Konfigurasi Kutipan (Dynamic Panels)
            GroupBox gbKonfig = new GroupBox
            {
                Text = azm.ben.aFq(),
                Location = new Point(16, 264),
                Size = new Size(570, 115),
                Font = new Font(azm.ben.acM(), 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };

            // Panel WC Input
            pnlWC = new Panel
            {
                Location = new Point(10, 20),
                Size = new Size(550, 85)
            };
            Label lblWC = new Label
            {
                Text = azm.ben.aFR(),
                Location = new Point(6, 12),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(51, 65, 85)
            };
            // The prefilled text appears in the preview only while chkWC_Rec is checked and the
            // text is not empty after trimming.
            txtWC_Inisial = new TextBox
            {
                Location = new Point(220, 9),
                Width = 315,
                Text = azm.ben.aFr(),
                Font = new Font(azm.ben.acM(), 9f)
            };
            // Each keystroke rebuilds the whole preview string.
            txtWC_Inisial.TextChanged += (s, e) => GenerateString();
            chkWC_Rec = new CheckBox
            {
                Text = azm.ben.aFS(),
                Location = new Point(10, 46),
                AutoSize = true,
                Checked = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(30, 41, 59)
            };
            chkWC_Rec.CheckedChanged += (s, e) => GenerateString();

            pnlWC.Controls.Add(lblWC);
            pnlWC.Controls.Add(txtWC_Inisial);
            pnlWC.Controls.Add(chkWC_Rec);

            // Panel WD Input
            pnlWD = new Panel
            {
                Location = new Point(10, 20),
                Size = new Size(550, 85),
                Visible = false
            };
            Label lblWD_A = new Label
            {
                Text = azm.ben.aFs(),
                Location = new Point(6, 12),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(51, 65, 85)
            };
            txtWD_Alias = new TextBox
            {
                Location = new Point(160, 9),
                Width = 375,
                Text = azm.ben.aFT(),
                Font = new Font(azm.ben.acM(), 9f)
            };
            txtWD_Alias.TextChanged += (s, e) => GenerateString();
            Label lblWD_L = new Label
            {
                Text = azm.ben.aFt(),
                Location = new Point(6, 46),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(51, 65, 85)
            };
            // The preview adds an extra indented line for this value only when it is not empty
            // after trimming.
            txtWD_Letter = new TextBox
            {
                Location = new Point(160, 43),
                Width = 375,
                Text = azm.ben.aFU(),
                Font = new Font(azm.ben.acM(), 9f)
            };
            txtWD_Letter.TextChanged += (s, e) => GenerateString();

            pnlWD.Controls.Add(lblWD_A);
            pnlWD.Controls.Add(txtWD_Alias);
            pnlWD.Controls.Add(lblWD_L);
            pnlWD.Controls.Add(txtWD_Letter);

            // Panel WE Input
            pnlWE = new Panel
            {
                Location = new Point(10, 20),
                Size = new Size(550, 85),
                Visible = false
            };
            Label lblWE_I = new Label
            {
                Text = azm.ben.aFu(),
                Location = new Point(6, 12),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(51, 65, 85)
            };
            txtWE_Inisial = new TextBox
            {
                Location = new Point(160, 9),
                Width = 375,
                Text = azm.ben.aFV(),
                Font = new Font(azm.ben.acM(), 9f)
            };
            txtWE_Inisial.TextChanged += (s, e) => GenerateString();
            Label lblWE_T = new Label
            {
                Text = azm.ben.aFv(),
                Location = new Point(6, 46),
                AutoSize = true,
                Font = new Font(azm.ben.acM(), 8.75f),
                ForeColor = Color.FromArgb(51, 65, 85)
            };
            // Used only as the argument to string.Format(azm.ben.afb(), ...) in the WE preview and
            // as the last value in ResultString.
            txtWE_Tgl = new TextBox
            {
                Location = new Point(160, 43),
                Width = 375,
                Text = azm.ben.aFW(),
                Font = new Font(azm.ben.acM(), 9f)
            };
            txtWE_Tgl.TextChanged += (s, e) => GenerateString();

            pnlWE.Controls.Add(lblWE_I);
            pnlWE.Controls.Add(txtWE_Inisial);
            pnlWE.Controls.Add(lblWE_T);
            pnlWE.Controls.Add(txtWE_Tgl);

            gbKonfig.Controls.Add(pnlWC);
            gbKonfig.Controls.Add(pnlWD);
            gbKonfig.Controls.Add(pnlWE);

            // 4. Pratinjau
            GroupBox gbPratinjau = new GroupBox
            {
                Text = azm.ben.aEv(),
                Location = new Point(16, 388),
                Size = new Size(570, 195),
                Font = new Font(azm.ben.acM(), 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42)
            };
            // AutoScroll is on, but the label inside is docked to Fill, so the label's size
            // follows the panel rather than its text.
            Panel pnlPratinjauInner = new Panel
            {
                Location = new Point(16, 22),
                Size = new Size(538, 160),
                BackColor = Color.FromArgb(238, 242, 246),
                BorderStyle = BorderStyle.FixedSingle,
                AutoScroll = true
            };
            // Uses a different font source, azm.ben.aEW(), from the rest of the form.
            // GenerateString replaces its text on every change.
            lblResult = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.TopLeft,
                Padding = new Padding(12),
                Font = new Font(azm.ben.aEW(), 9f, FontStyle.Regular),
                ForeColor = Color.FromArgb(15, 23, 42),
                Text = azm.ben.aK()
            };
            pnlPratinjauInner.Controls.Add(lblResult);
            gbPratinjau.Controls.Add(pnlPratinjauInner);

            // The group boxes are stacked at fixed Y offsets. For example, gbMode ends at 12 + 68
            // = 80, and gbProfil starts 8 pixels lower at 88.
            pnlContent.Controls.Add(gbMode);
            pnlContent.Controls.Add(gbProfil);
            pnlContent.Controls.Add(gbKonfig);
            pnlContent.Controls.Add(gbPratinjau);

            // WinForms docks controls starting from the last one added. The header and footer
            // therefore claim the top and bottom strips first, and the Fill panel added here takes
            // only the space left between them. Changing the order would let the content panel sit
            // underneath them.
            this.Controls.Add(pnlContent);
            this.Controls.Add(pnlFooter);
            this.Controls.Add(pnlHeader);
            // Enter triggers btnAccept's Click, which runs BtnAccept_Click. Escape triggers
            // btnCancel and closes with Cancel.
            this.AcceptButton = btnAccept;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// The three radios share gbMode, so at most one panel is visible. With rbWC checked at
        /// start, pnlWC is the visible one.
        /// </summary>
        private void UpdatePanels()
        {
            pnlWC.Visible = rbWC.Checked;
            pnlWD.Visible = rbWD.Checked;
            pnlWE.Visible = rbWE.Checked;
        }

        /// <summary>
        /// Rebuilds the whole preview from the current control state. The WC and WD branches quote
        /// _selectedText, or a fallback string when it is empty. The final else covers WE and any
        /// state where neither rbWC nor rbWD is checked.
        /// </summary>
        private void GenerateString()
        {
            // Change handlers are attached earlier in InitializeMyComponent than lblResult is
            // created. This guard makes any call before that point return instead of writing to a
            // null label.
            if (lblResult == null) return;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Placed after the optional pronoun prefix and before the quote in WC and WD. In WD it
            // also starts the letter line.
            string baseIndent = azm.ben.aFw();
            
            if (rbWC.Checked) // Mode WC
            {
                sb.AppendLine(azm.ben.aFX());
                sb.AppendLine(azm.ben.aFx());
                sb.AppendLine();
                
                // An empty or null selection gives azm.ben.aFY() here, while WD falls back to
                // aFz(). The two modes show different placeholder text.
                string quote = string.IsNullOrEmpty(_selectedText) ? azm.ben.aFY() : _selectedText;
                
                if (chkPronoun.Checked)
                {
                    sb.Append(azm.ben.aFy());
                }
                
                sb.Append(baseIndent);
                sb.Append(quote);
                
                // Trimming first means whitespace-only initials count as empty. For example, "  "
                // trims to "", so nothing is appended even with chkWC_Rec checked.
                if (chkWC_Rec.Checked && !string.IsNullOrEmpty(txtWC_Inisial.Text.Trim()))
                {
                    sb.Append(azm.ben.Bk() + txtWC_Inisial.Text.Trim());
                }
                // Ends the quote line. In WC mode the optional suffix shares a line with the
                // quote.
                sb.AppendLine();
            }
            else if (rbWD.Checked) // Mode WD
            {
                sb.AppendLine(azm.ben.aFZ());
                // The alias line is written even when the trimmed alias is empty, so it then holds
                // only azm.ben.ES().
                sb.AppendLine(txtWD_Alias.Text.Trim() + azm.ben.ES());
                sb.AppendLine();
                
                string quote = string.IsNullOrEmpty(_selectedText) ? azm.ben.aFz() : _selectedText;
                if (chkPronoun.Checked)
                {
                    sb.Append(azm.ben.aFy());
                }
                
                sb.Append(baseIndent);
                
                // Only WD mode looks at the religion combo in the preview, and only index 1 adds
                // text.
                if (cmbAgama.SelectedIndex == 1)
                {
                    sb.Append(azm.ben.afA());
                }
                // In WD the quote line ends here, so the optional letter line below starts on its
                // own line with the same base indent.
                sb.AppendLine(quote);
                
                if (!string.IsNullOrEmpty(txtWD_Letter.Text.Trim()))
                {
                    sb.Append(baseIndent);
                    // The trimmed letter text sits between azm.ben.ee() and azm.ben.kf().
                    sb.AppendLine(azm.ben.ee() + txtWD_Letter.Text.Trim() + azm.ben.kf());
                }
            }
            else // Mode WE
            {
                // WE mode ignores _selectedText and chkPronoun and writes no blank line after the
                // header. It shows only the trimmed initials and date, each inserted through its
                // own format string.
                sb.AppendLine(azm.ben.afa());
                string inisial = txtWE_Inisial.Text.Trim();
                string tgl = txtWE_Tgl.Text.Trim();
                sb.AppendLine(string.Format(azm.ben.afB(), inisial));
                sb.AppendLine(string.Format(azm.ben.afb(), tgl));
            }

            // Assignment replaces the whole previous preview, so stale lines from another mode
            // never remain.
            lblResult.Text = sb.ToString();
        }

        /// <summary>
        /// Every control state is turned into a string, and ResultString is built from all of them
        /// regardless of mode. Inputs are not validated: empty trimmed text boxes pass through as
        /// empty values.
        /// </summary>
        private void BtnAccept_Click(object sender, EventArgs e)
        {
            // afC() is the default, so WC is chosen when neither rbWD nor rbWE is checked.
            string mode = azm.ben.afC();
            if (rbWD.Checked) mode = azm.ben.afc();
            else if (rbWE.Checked) mode = azm.ben.afD();

            // Index 0, or any index other than 1 or 2, keeps afd().
            string jenisOrang = azm.ben.afd();
            if (cmbJenisOrang.SelectedIndex == 1) jenisOrang = azm.ben.afE();
            else if (cmbJenisOrang.SelectedIndex == 2) jenisOrang = azm.ben.afe();

            string gender = cmbJK.SelectedIndex == 1 ? azm.ben.aff() : azm.ben.afF();

            // The same pattern applies: the default covers index 0, and only indexes 1 and 2
            // change the value.
            string agama = azm.ben.afG();
            if (cmbAgama.SelectedIndex == 1) agama = azm.ben.afg();
            else if (cmbAgama.SelectedIndex == 2) agama = azm.ben.afH();

            string suku = azm.ben.afF();
            if (cmbEtnik.SelectedIndex == 1) suku = azm.ben.afh();
            else if (cmbEtnik.SelectedIndex == 2) suku = azm.ben.afI();

            string pekerjaan = cmbPekerjaan.SelectedIndex == 1 ? azm.ben.afF() : azm.ben.afi();
            // Unlike in GenerateString, this reads chkPronoun for every mode, WE included.
            string pronominaRule = chkPronoun.Checked ? azm.ben.u() : azm.ben.U();

            // All five text fields are trimmed and passed, including those on hidden panels.
            // Values typed in another mode still reach ResultString.
            string wcInis = txtWC_Inisial.Text.Trim();
            string wdAlias = txtWD_Alias.Text.Trim();
            string wdLetter = txtWD_Letter.Text.Trim();
            string weInis = txtWE_Inisial.Text.Trim();
            string weTgl = txtWE_Tgl.Text.Trim();

            // The argument order is the contract with the format string azm.ben.aFC(): mode is
            // {0}, jenisOrang {1}, gender {2}, agama {3}, suku {4}, pekerjaan {5}, pronominaRule
            // {6}, wcInis {7}, wdAlias {8}, wdLetter {9}, weInis {10} and weTgl {11}. Reordering
            // the arguments shifts every later meaning.
            ResultString = string.Format(
                azm.ben.aFC(), 
                mode, jenisOrang, gender, agama, suku, pekerjaan, 
                pronominaRule, wcInis, wdAlias, wdLetter, weInis, weTgl
            );
            // ResultString is already set at this point, so a caller that sees OK from ShowDialog
            // can read it right away.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
