/*
 * Builds a message form with a colored header, a scrolling read-only message body and a footer
 * whose buttons depend on the buttons argument, while the type argument picks the accent color and
 * default subtitle. Each button's click handler records a result string in ResultAction alongside
 * the button's DialogResult.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    public class DialogPesan : Form
    {
        /// <summary>
        /// Stays null if the form closes without a button click, for example through the title bar
        /// close box.
        /// </summary>
        public string ResultAction { get; private set; }

        public DialogPesan(string headerTitle, string headerSubtitle, string messageBody, string type = "INFO", string buttons = "OK")
        {
            InitializeComponent(headerTitle, headerSubtitle, messageBody, type, buttons);
        }

        private void InitializeComponent(string headerTitle, string headerSubtitle, string messageBody, string type, string buttons)
        {
            this.Text = string.IsNullOrEmpty(headerTitle) ? azm.ben.ab() : headerTitle;
            this.ClientSize = new Size(560, 380);
            this.MinimumSize = new Size(480, 280);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Font = new Font(azm.ben.acM(), 9.25f, FontStyle.Regular);
            this.BackColor = Color.FromArgb(248, 250, 252);

            Color accent = Color.FromArgb(24, 43, 73);
            Color iconColor = Color.FromArgb(10, 102, 194);
            string defaultSub = azm.ben.afz();

            string typeUp = (type ?? azm.ben.aK()).ToUpperInvariant();
            if (typeUp == azm.ben.aGA())
            {
                iconColor = Color.FromArgb(16, 185, 129);
                defaultSub = azm.ben.aGa();
            }
            else if (typeUp == azm.ben.aGB())
            {
                iconColor = Color.FromArgb(245, 158, 11);
                defaultSub = azm.ben.aGb();
            }
            else if (typeUp == azm.ben.aGC())
            {
                iconColor = Color.FromArgb(239, 68, 68);
                defaultSub = azm.ben.aGc();
            }
            else if (typeUp == azm.ben.aGD())
            {
                iconColor = Color.FromArgb(59, 130, 246);
                defaultSub = azm.ben.aGd();
            }

            Panel pnlHeader = new Panel();
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Height = 64;
            pnlHeader.BackColor = accent;
            Label lblHeaderTitle = new Label();
            lblHeaderTitle.Text = string.IsNullOrEmpty(headerTitle) ? azm.ben.ab() : headerTitle;
            lblHeaderTitle.UseMnemonic = false;
            lblHeaderTitle.Font = new Font(azm.ben.acM(), 10.5f, FontStyle.Bold);
            lblHeaderTitle.ForeColor = Color.White;
            lblHeaderTitle.Location = new Point(18, 10);
            lblHeaderTitle.AutoSize = true;
            Label lblHeaderSubtitle = new Label();
            lblHeaderSubtitle.Text = string.IsNullOrEmpty(headerSubtitle) ? defaultSub : headerSubtitle;
            lblHeaderSubtitle.UseMnemonic = false;
            lblHeaderSubtitle.Font = new Font(azm.ben.acM(), 8.5f, FontStyle.Regular);
            lblHeaderSubtitle.ForeColor = Color.FromArgb(210, 225, 245);
            lblHeaderSubtitle.Location = new Point(18, 34);
            lblHeaderSubtitle.AutoSize = true;
            Panel pnlHeaderBar = new Panel();
            pnlHeaderBar.Dock = DockStyle.Bottom;
            pnlHeaderBar.Height = 4;
            pnlHeaderBar.BackColor = iconColor;
            pnlHeader.Controls.Add(lblHeaderTitle);
            pnlHeader.Controls.Add(lblHeaderSubtitle);
            pnlHeader.Controls.Add(pnlHeaderBar);

            Panel pnlFooter = new Panel();
            pnlFooter.Dock = DockStyle.Bottom;
            pnlFooter.Height = 64;
            pnlFooter.BackColor = Color.FromArgb(241, 245, 249);

            string buttonsUp = (buttons ?? azm.ben.aa()).ToUpperInvariant();
            if (buttonsUp == azm.ben.aGE() || buttonsUp == azm.ben.aGe())
            {
                Button btnYes = new Button();
                btnYes.Text = azm.ben.aGf();
                btnYes.DialogResult = DialogResult.Yes;
                btnYes.Size = new Size(130, 36);
                btnYes.Top = 14;
                btnYes.Font = new Font(azm.ben.acM(), 9.5f, FontStyle.Bold);
                btnYes.BackColor = iconColor;
                btnYes.ForeColor = Color.White;
                btnYes.FlatStyle = FlatStyle.Flat;
                btnYes.Cursor = Cursors.Hand;
                btnYes.FlatAppearance.BorderSize = 0;
                btnYes.Click += new EventHandler(this.OnYesClick);

                Button btnCancel = null;
                if (buttonsUp == azm.ben.aGe())
                {
                    btnCancel = new Button();
                    btnCancel.Text = azm.ben.acn();
                    btnCancel.DialogResult = DialogResult.Cancel;
                    btnCancel.Size = new Size(95, 36);
                    btnCancel.Top = 14;
                    btnCancel.Font = new Font(azm.ben.acM(), 9.25f);
                    btnCancel.BackColor = Color.White;
                    btnCancel.FlatStyle = FlatStyle.Flat;
                    btnCancel.Cursor = Cursors.Hand;
                    btnCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
                    btnCancel.Click += new EventHandler(this.OnYesNoCancelCancelClick);
                    pnlFooter.Controls.Add(btnCancel);
                }

                Button btnNo = new Button();
                btnNo.Text = azm.ben.aGF();
                btnNo.DialogResult = DialogResult.No;
                btnNo.Size = new Size(95, 36);
                btnNo.Top = 14;
                btnNo.Font = new Font(azm.ben.acM(), 9.25f);
                btnNo.BackColor = Color.White;
                btnNo.FlatStyle = FlatStyle.Flat;
                btnNo.Cursor = Cursors.Hand;
                btnNo.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
                btnNo.Click += new EventHandler(this.OnNoClick);

                pnlFooter.Controls.Add(btnNo);
                pnlFooter.Controls.Add(btnYes);

                Action PositionFooterButtonsYesNo = delegate {
                    int rightEdge = pnlFooter.ClientSize.Width - 18;
                    if (btnCancel != null)
                    {
                        btnCancel.Left = rightEdge - btnCancel.Width;
                        rightEdge = btnCancel.Left - 10;
                    }
                    btnNo.Left = rightEdge - btnNo.Width;
                    btnYes.Left = btnNo.Left - 10 - btnYes.Width;
                };

                pnlFooter.Resize += delegate(object sender, EventArgs e) { PositionFooterButtonsYesNo(); };
                PositionFooterButtonsYesNo();

                this.AcceptButton = btnYes;
                this.CancelButton = btnCancel ?? btnNo;
            }
            else if (buttonsUp == azm.ben.aGG())
            {
                Button btnCancelSt = new Button();
                btnCancelSt.Text = azm.ben.acn();
                btnCancelSt.DialogResult = DialogResult.Cancel;
                btnCancelSt.Size = new Size(95, 36);
                btnCancelSt.Top = 14;
                btnCancelSt.Font = new Font(azm.ben.acM(), 9.25f);
                btnCancelSt.BackColor = Color.White;
                btnCancelSt.FlatStyle = FlatStyle.Flat;
                btnCancelSt.Cursor = Cursors.Hand;
                btnCancelSt.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
                btnCancelSt.Click += new EventHandler(this.OnOkCancelCancelClick);

                Button btnOkSt = new Button();
                btnOkSt.Text = azm.ben.aa();
                btnOkSt.DialogResult = DialogResult.OK;
                btnOkSt.Size = new Size(95, 36);
                btnOkSt.Top = 14;
                btnOkSt.Font = new Font(azm.ben.acM(), 9.5f, FontStyle.Bold);
                btnOkSt.BackColor = iconColor;
                btnOkSt.ForeColor = Color.White;
                btnOkSt.FlatStyle = FlatStyle.Flat;
                btnOkSt.Cursor = Cursors.Hand;
                btnOkSt.FlatAppearance.BorderSize = 0;
                btnOkSt.Click += new EventHandler(this.OnOkCancelOkClick);

                Action PositionFooterButtonsOkCancel = delegate {
                    btnOkSt.Left = pnlFooter.ClientSize.Width - 18 - btnOkSt.Width;
                    btnCancelSt.Left = btnOkSt.Left - 10 - btnCancelSt.Width;
                };

                pnlFooter.Resize += delegate(object sender, EventArgs e) { PositionFooterButtonsOkCancel(); };
                pnlFooter.Controls.Add(btnCancelSt);
                pnlFooter.Controls.Add(btnOkSt);
                PositionFooterButtonsOkCancel();
                this.AcceptButton = btnOkSt;
                this.CancelButton = btnCancelSt;
            }
            else
            {
                Button btnOk = new Button();
                btnOk.Text = azm.ben.aGg();
                btnOk.DialogResult = DialogResult.OK;
                btnOk.Size = new Size(135, 36);
                btnOk.Top = 14;
                btnOk.Font = new Font(azm.ben.acM(), 9.5f, FontStyle.Bold);
                btnOk.BackColor = iconColor;
                btnOk.ForeColor = Color.White;
                btnOk.FlatStyle = FlatStyle.Flat;
                btnOk.Cursor = Cursors.Hand;
                btnOk.FlatAppearance.BorderSize = 0;
                btnOk.Click += new EventHandler(this.OnOkClick);

                Action PositionFooterButtonsOk = delegate {
                    btnOk.Left = pnlFooter.ClientSize.Width - 18 - btnOk.Width;
                };

                pnlFooter.Resize += delegate(object sender, EventArgs e) { PositionFooterButtonsOk(); };
                pnlFooter.Controls.Add(btnOk);
                PositionFooterButtonsOk();
                this.AcceptButton = btnOk;
                this.CancelButton = btnOk;
            }

            Panel pnlBody = new Panel();
            pnlBody.Dock = DockStyle.Fill;
            pnlBody.BackColor = Color.FromArgb(248, 250, 252);
            pnlBody.Padding = new Padding(20, 16, 20, 16);
            TextBox txtMessage = new TextBox();
            txtMessage.Multiline = true;
            txtMessage.ReadOnly = true;
            txtMessage.BorderStyle = BorderStyle.None;
            txtMessage.BackColor = Color.FromArgb(248, 250, 252);
            txtMessage.ForeColor = Color.FromArgb(30, 41, 59);
            txtMessage.Font = new Font(azm.ben.acM(), 9.5f, FontStyle.Regular);
            txtMessage.Location = new Point(20, 16);
            txtMessage.ScrollBars = ScrollBars.Vertical;
            txtMessage.Text = (messageBody ?? azm.ben.aK()).Replace(azm.ben.Et(), azm.ben.Bl()).Replace(azm.ben.Bl(), azm.ben.Et());
            pnlBody.Controls.Add(txtMessage);

            Action ResizeTextBox = delegate {
                txtMessage.Width = Math.Max(280, pnlBody.ClientSize.Width - 40);
                txtMessage.Height = Math.Max(120, pnlBody.ClientSize.Height - 32);
            };
            pnlBody.Resize += delegate(object sender, EventArgs e) { ResizeTextBox(); };

            this.Controls.Add(pnlBody);
            this.Controls.Add(pnlFooter);
            this.Controls.Add(pnlHeader);
        }

        private void OnYesClick(object sender, EventArgs e) { 
            this.ResultAction = azm.ben.aGh(); 
        }
        private void OnYesNoCancelCancelClick(object sender, EventArgs e) { 
            this.ResultAction = azm.ben.V(); 
        }
        private void OnNoClick(object sender, EventArgs e) { 
            this.ResultAction = azm.ben.aGH(); 
        }
        private void OnOkCancelOkClick(object sender, EventArgs e) { 
            this.ResultAction = azm.ben.aa(); 
        }
        private void OnOkCancelCancelClick(object sender, EventArgs e) { 
            this.ResultAction = azm.ben.V(); 
        }
        private void OnOkClick(object sender, EventArgs e) { 
            this.ResultAction = azm.ben.aa(); 
        }
    }
}
