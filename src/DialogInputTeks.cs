/*
 * Modal WinForms prompt with a header, one text box and OK/Cancel buttons; clicking OK stores the
 * trimmed text in InputValue, and once shown the box gets focus with its text selected.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    public class DialogInputTeks : Form
    {
        private TextBox txtInput;
        public string InputValue { get; private set; }

        public DialogInputTeks(string headerTitle, string headerSubtitle, string promptLabel, string placeholderText = "", string defaultValue = "")
        {
            InitializeComponent(headerTitle, headerSubtitle, promptLabel, placeholderText, defaultValue);
        }

        private void InitializeComponent(string headerTitle, string headerSubtitle, string promptLabel, string placeholderText, string defaultValue)
        {
            this.Text = headerTitle;
            this.ClientSize = new Size(540, 270);
            this.MinimumSize = new Size(480, 250);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Font = new Font(azm.ben.acM(), 9.25f, FontStyle.Regular);
            this.BackColor = Color.FromArgb(248, 250, 252);

            Panel pnlHeader = new Panel();
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Height = 62;
            pnlHeader.BackColor = Color.FromArgb(24, 43, 73);
            Label lblHeaderTitle = new Label();
            lblHeaderTitle.Text = headerTitle;
            lblHeaderTitle.UseMnemonic = false;
            lblHeaderTitle.Font = new Font(azm.ben.acM(), 10.5f, FontStyle.Bold);
            lblHeaderTitle.ForeColor = Color.White;
            lblHeaderTitle.Location = new Point(18, 10);
            lblHeaderTitle.AutoSize = true;
            Label lblHeaderSubtitle = new Label();
            lblHeaderSubtitle.Text = string.IsNullOrEmpty(headerSubtitle) ? azm.ben.afY() : headerSubtitle;
            lblHeaderSubtitle.UseMnemonic = false;
            lblHeaderSubtitle.Font = new Font(azm.ben.acM(), 8.5f, FontStyle.Regular);
            lblHeaderSubtitle.ForeColor = Color.FromArgb(210, 225, 245);
            lblHeaderSubtitle.Location = new Point(18, 33);
            lblHeaderSubtitle.AutoSize = true;
            pnlHeader.Controls.Add(lblHeaderTitle);
            pnlHeader.Controls.Add(lblHeaderSubtitle);

            Panel pnlFooter = new Panel();
            pnlFooter.Dock = DockStyle.Bottom;
            pnlFooter.Height = 64;
            pnlFooter.BackColor = Color.FromArgb(241, 245, 249);

            Button btnCancel = new Button();
            btnCancel.Text = azm.ben.acn();
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Size = new Size(95, 36);
            btnCancel.Top = 14;
            btnCancel.Font = new Font(azm.ben.acM(), 9.25f);
            btnCancel.BackColor = Color.White;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.Cursor = Cursors.Hand;
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);

            Button btnOk = new Button();
            btnOk.Text = azm.ben.afy();
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Size = new Size(150, 36);
            btnOk.Top = 14;
            btnOk.Font = new Font(azm.ben.acM(), 9.5f, FontStyle.Bold);
            btnOk.BackColor = Color.FromArgb(10, 102, 194);
            btnOk.ForeColor = Color.White;
            btnOk.FlatStyle = FlatStyle.Flat;
            btnOk.Cursor = Cursors.Hand;
            btnOk.FlatAppearance.BorderSize = 0;
            btnOk.Click += new EventHandler(this.OnOkClick);
            Action PositionFooterButtons = delegate {
                btnOk.Left = pnlFooter.ClientSize.Width - 18 - btnOk.Width;
                btnCancel.Left = btnOk.Left - 10 - btnCancel.Width;
            };
            pnlFooter.Resize += delegate(object sender, EventArgs e) { PositionFooterButtons(); };
            pnlFooter.Controls.Add(btnCancel);
            pnlFooter.Controls.Add(btnOk);
            PositionFooterButtons();

            Panel pnlBody = new Panel();
            pnlBody.Dock = DockStyle.Fill;
            pnlBody.BackColor = Color.FromArgb(248, 250, 252);
            pnlBody.Padding = new Padding(20, 16, 20, 16);
            Label lblPrompt = new Label();
            lblPrompt.Text = promptLabel;
            lblPrompt.UseMnemonic = false;
            lblPrompt.Font = new Font(azm.ben.acM(), 9.5f, FontStyle.Bold);
            lblPrompt.ForeColor = Color.FromArgb(24, 43, 73);
            lblPrompt.Location = new Point(20, 14);
            lblPrompt.AutoSize = true;
            txtInput = new TextBox();
            txtInput.Location = new Point(20, 42);
            txtInput.Size = new Size(480, 28);
            txtInput.Font = new Font(azm.ben.acM(), 10f);
            txtInput.Text = defaultValue;
            if (!string.IsNullOrEmpty(placeholderText))
            {
                Label lblHint = new Label();
                lblHint.Text = azm.ben.afZ() + placeholderText;
                lblHint.UseMnemonic = false;
                lblHint.Font = new Font(azm.ben.acM(), 8.25f, FontStyle.Italic);
                lblHint.ForeColor = Color.FromArgb(100, 116, 139);
                lblHint.Location = new Point(20, 75);
                lblHint.AutoSize = true;
                pnlBody.Controls.Add(lblHint);
            }
            pnlBody.Controls.Add(lblPrompt);
            pnlBody.Controls.Add(this.txtInput);

            Action ResizeInputField = delegate {
                txtInput.Width = Math.Max(300, pnlBody.ClientSize.Width - 40);
            };
            pnlBody.Resize += delegate(object sender, EventArgs e) { ResizeInputField(); };
            this.Controls.Add(pnlBody);
            this.Controls.Add(pnlFooter);
            this.Controls.Add(pnlHeader);
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
            this.Shown += new EventHandler(this.OnDialogShown);
        }

        private void OnOkClick(object sender, EventArgs e) { 
            // Cancel or closing the window never sets InputValue, so it stays null; check
            // DialogResult first.
            this.InputValue = this.txtInput.Text.Trim(); 
        }
        private void OnDialogShown(object sender, EventArgs e) { 
            this.txtInput.Focus(); 
            this.txtInput.SelectAll(); 
        }
    }
}
