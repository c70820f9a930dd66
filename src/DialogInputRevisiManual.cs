/*
 * Holds one revision entry and provides a modal dialog for typing one in by hand. RevisionItem
 * carries a Word comment together with its page, author, quoted text, critique, instruction,
 * proposed solution and done/manual flags, and classifies itself as informational when its
 * critique opens with one of five fixed prefixes. DialogInputRevisiManual collects a quoted text
 * and a critique. A caller shows it modally, checks for DialogResult.OK and then reads the trimmed
 * OriginalText and Critique properties, which are assigned only when Save is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Plain mutable record with no validation; every property starts at its type default, so
    /// Comment, Author and the text fields are null until a caller sets them.
    /// </summary>
    public class RevisionItem
    {
        public int Index { get; set; }
        public Microsoft.Office.Interop.Word.Comment Comment { get; set; }
        public int PageNumber { get; set; }
        public string Author { get; set; }
        public string OriginalText { get; set; }
        public string Critique { get; set; }
        public string FixInstruction { get; set; }
        public string SolutionText { get; set; }
        public bool IsDone { get; set; }
        public bool IsManual { get; set; }
        /// <summary>
        /// Computed on each read, never stored. A null or empty Critique gives false; otherwise the
        /// critique is trimmed and the result is true when it starts with any of the five prefixes
        /// returned by DocTools.Ax. StartsWith(string) compares culture-sensitively and
        /// case-sensitively, so a prefix typed in different case does not match.
        /// </summary>
        public bool IsInformational
        {
            get
            {
                if (string.IsNullOrEmpty(Critique)) return false;
                // Trimming first lets a critique with leading spaces or line breaks still match a
                // prefix.
                string c = Critique.Trim();
                return c.StartsWith(DocTools.Ax("KE/X8QWRSAraFRX2ZWKvRMC4fs4cyF+CstMAZmoVuvQ=")) || 
                       c.StartsWith(DocTools.Ax("3skbDzzNwJ3j1ww8EYGCOA==")) || 
                       c.StartsWith(DocTools.Ax("FHhIC5pI7ac6ltMAzYnGWSGwOFeER1SgWJWqxsXfxwM=")) || 
                       c.StartsWith(DocTools.Ax("9V8bVF+SBIaoJzaLOOX9PA==")) || 
                       c.StartsWith(DocTools.Ax("AvlOEYLvC/GphHYdeK+XUC5BO6pq829bAH7e6VPiTVY="));
            }
        }
    }

    /// <summary>
    /// Fixed-size modal form made of a header strip, a button strip and a fill area holding two
    /// stacked multiline text boxes.
    /// </summary>
    public class DialogInputRevisiManual : Form
    {
        private TextBox txtOrigText;
        private TextBox txtCritique;
        private Button btnSave;
        private Button btnCancel;

        /// <summary>
        /// Set only by BtnSave_Click, already trimmed; it stays null if the dialog closes through
        /// Cancel, Escape or the close box.
        /// </summary>
        public string OriginalText { get; private set; }
        /// <summary>
        /// Required field: Save refuses a value that is empty after trimming, so whenever the
        /// dialog ends with OK this holds non-empty text.
        /// </summary>
        public string Critique { get; private set; }

        /// <summary>
        /// The passed text prefills the first box; null is replaced by DocTools.ZeroWidth.
        /// </summary>
        public DialogInputRevisiManual(string defaultOrigText)
        {
            InitComponents(defaultOrigText);
        }

        private void InitComponents(string defaultText)
        {
            this.Text = DocTools.Ax("n9rQusM9yVQ8fqJKWtoZWwTL/Jjo3lUTlRTtLLyXloY=");
            this.Size = new Size(560, 440);
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9f, FontStyle.Regular);
            this.BackColor = Color.FromArgb(248, 250, 252);

            // Panel Header
            Panel pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 55,
                BackColor = Color.FromArgb(15, 23, 42),
                Padding = new Padding(16, 8, 16, 5)
            };

            Label lblHeader = new Label
            {
                Text = DocTools.Ax("0Ah72VZSW1tQAXlo9Uj6XT8ZaRQrnW72pOfLTJcq9TE="),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 11f, FontStyle.Bold),
                ForeColor = Color.White,
                AutoSize = true
            };

            Label lblSubHeader = new Label
            {
                Text = DocTools.Ax("GpIgklZLkCOUXe9lq1aYYImQCYMlk+bYh+fd0GP+JyjYp/pZ83n2Fbp6yDeiAVoc"),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 8.5f),
                ForeColor = Color.FromArgb(148, 163, 184),
                AutoSize = true,
                Top = 28
            };

            pnlHeader.Controls.Add(lblHeader);
            pnlHeader.Controls.Add(lblSubHeader);
            this.Controls.Add(pnlHeader);

            // Panel Tombol Bawah
            Panel pnlButtons = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 50,
                BackColor = Color.FromArgb(241, 245, 249),
                Padding = new Padding(12, 8, 12, 8)
            };

            // DialogResult.OK makes a click close the dialog with OK. WinForms assigns that result
            // to the form before raising Click, which lets BtnSave_Click veto it.
            btnSave = new Button
            {
                Text = DocTools.Ax("gnD87x98m+P8sNqrRsS0VhHgpnINX3Id6zrBF9zygPw="),
                DialogResult = DialogResult.OK,
                Size = new Size(170, 32),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Location = new Point(260, 9),
                BackColor = Color.FromArgb(37, 99, 235),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9f, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.Click += new EventHandler(this.BtnSave_Click);

            // Needs no handler: its DialogResult.Cancel closes the form, and as the CancelButton
            // it is also triggered by Escape.
            btnCancel = new Button
            {
                Text = DocTools.Ax("I97yiXV6C/YMEIzTDjt+eA=="),
                DialogResult = DialogResult.Cancel,
                Size = new Size(90, 32),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Location = new Point(440, 9),
                BackColor = Color.FromArgb(226, 232, 240),
                ForeColor = Color.FromArgb(51, 65, 85),
                FlatStyle = FlatStyle.Flat,
                Cursor = Cursors.Hand
            };
            btnCancel.FlatAppearance.BorderSize = 0;

            pnlButtons.Controls.Add(btnSave);
            pnlButtons.Controls.Add(btnCancel);
            this.Controls.Add(pnlButtons);

            // Panel Isi (TableLayoutPanel)
            TableLayoutPanel pnlMain = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(15, 12, 15, 12),
                RowCount = 4,
                ColumnCount = 1
            };
            // Rows alternate label and text box: the auto-sized label rows take their natural
            // height, and the two text boxes split the remaining height 45/55, giving the critique
            // box the larger share.
            pnlMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlMain.RowStyles.Add(new RowStyle(SizeType.Percent, 45f));
            pnlMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            pnlMain.RowStyles.Add(new RowStyle(SizeType.Percent, 55f));

            Label lblTargetLabel = new Label
            {
                Text = DocTools.Ax("QtRENK6SpVLVUUwIRFc3XqHMWRr50YvstdqmXByoF0s="),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                Margin = new Padding(0, 0, 0, 4),
                AutoSize = true
            };

            txtOrigText = new TextBox
            {
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill,
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9f),
                Text = defaultText ?? DocTools.ZeroWidth 
            };

            Label lblCritiqueLabel = new Label
            {
                Text = DocTools.Ax("9uGHitVYkqTfJYuBrKNXNKrgLPIKyX6yt1Z3fiKHp04="),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                Margin = new Padding(0, 8, 0, 4),
                AutoSize = true
            };

            txtCritique = new TextBox
            {
                Multiline = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill,
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9f)
            };

            pnlMain.Controls.Add(lblTargetLabel, 0, 0);
            pnlMain.Controls.Add(txtOrigText, 0, 1);
            pnlMain.Controls.Add(lblCritiqueLabel, 0, 2);
            pnlMain.Controls.Add(txtCritique, 0, 3);

            // Added last, the fill panel would sit at the back of the z-order, and docking lays
            // out back controls first, so it would claim the whole client area behind the header
            // and buttons. BringToFront moves it to the front so it is docked last and gets only
            // the space left between the two strips.
            this.Controls.Add(pnlMain);
            pnlMain.BringToFront();

            // Enter activates Save, which still goes through the empty-critique check.
            this.AcceptButton = btnSave;
            this.CancelButton = btnCancel;
        }

        /// <summary>
        /// Both properties are assigned before validation, so they hold the trimmed values even
        /// when the check fails and the dialog stays open.
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e)
        {
            this.OriginalText = txtOrigText.Text.Trim();
            this.Critique = txtCritique.Text.Trim();

            if (string.IsNullOrEmpty(this.Critique))
            {
                MessageBox.Show(DocTools.Ax("ltY9yXVIpRvKN7Sq1zsgA2m5bHBtsJQbY7T8odLT6EXrpwFqocahAU9G7ynmSrmqunc9Lrk/RMXiFqSc2uzXWw=="), DocTools.Up, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Resetting to None overrides the OK set by the button and keeps the form open so
                // the critique can be filled in.
                this.DialogResult = DialogResult.None;
            }
        }
    }
}
