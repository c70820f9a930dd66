using System;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Meminta teks seksi yang akan dianalisis AI, beserta judul bab tempat seksi itu berada (opsional).
    /// </summary>
    public class DialogInputSeksi : Form
    {
        private TextBox txtSection;
        private TextBox txtGuidance;

        public DialogInputSeksi()
        {
            Text = "Teks Seksi";
            ClientSize = new Size(520, 360);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Font = new Font("Segoe UI", 9f);
            BackColor = Color.FromArgb(248, 250, 252);

            Label lblSection = new Label
            {
                Text = "Tempel teks seksi yang ingin dianalisis:",
                Location = new Point(14, 12),
                AutoSize = true
            };
            txtSection = new TextBox
            {
                Multiline = true,
                AcceptsReturn = true,
                ScrollBars = ScrollBars.Vertical,
                Location = new Point(14, 34),
                Size = new Size(492, 210)
            };

            Label lblGuidance = new Label
            {
                Text = "Judul bab (opsional), misalnya BAB II TINJAUAN PUSTAKA:",
                Location = new Point(14, 254),
                AutoSize = true
            };
            txtGuidance = new TextBox
            {
                Location = new Point(14, 276),
                Size = new Size(492, 24)
            };

            Button btnOk = new Button
            {
                Text = "Analisis",
                DialogResult = DialogResult.OK,
                Location = new Point(316, 316),
                Size = new Size(95, 32)
            };
            Button btnCancel = new Button
            {
                Text = "Batal",
                DialogResult = DialogResult.Cancel,
                Location = new Point(411, 316),
                Size = new Size(95, 32)
            };

            Controls.Add(lblSection);
            Controls.Add(txtSection);
            Controls.Add(lblGuidance);
            Controls.Add(txtGuidance);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);

            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public string GetSectionText()
        {
            return txtSection.Text.Trim();
        }

        public string GetGuidance()
        {
            return txtGuidance.Text.Trim();
        }
    }
}
