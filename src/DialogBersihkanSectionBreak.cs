/*
 * Builds a dialog that asks how section breaks should be cleaned: which pages (all, a typed range,
 * or the active page), which of three cleaning methods, and whether to protect landscape sections.
 * All controls are created in code. AddRadioOption stacks each radio button with its description
 * label and moves a shared y-offset forward, so each group box's height follows from how many
 * options it holds. The public result properties are set only in the Start button's click handler.
 * If the dialog is cancelled they keep their defaults of 0 and false, so callers should read them
 * only after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    public class DialogBersihkanSectionBreak : Form
    {
        /// <summary>
        /// The option controls are kept as fields because the Start click handler reads their state
        /// when the user confirms.
        /// </summary>
        private RadioButton rbScopeAll, rbScopeRange, rbScopePage;
        private NumericUpDown nudStartPage, nudEndPage;
        private RadioButton rbMethodLegacy, rbMethodBoth, rbMethodAll;
        private CheckBox chkProtectLandscape;

        /// <summary>
        /// ScopeMode is set to 1 for all pages, 2 for a typed range and 3 for the active page only.
        /// It stays 0 until Start is clicked.
        /// </summary>
        public int ScopeMode { get; private set; } // 1/2/3
        /// <summary>
        /// StartPage and EndPage form an inclusive page range. For range scope they are ordered so
        /// that StartPage is never greater than EndPage.
        /// </summary>
        public int StartPage { get; private set; }
        public int EndPage { get; private set; }
        /// <summary>
        /// CleanMethod is set to 1 for legacy, 2 for both and 3 for all types, matching the three
        /// action radio buttons.
        /// </summary>
        public int CleanMethod { get; private set; } // 1/2/3
        /// <summary>
        /// ProtectLandscape is copied from the checkbox, which starts checked, so it is true unless
        /// the user clears it.
        /// </summary>
        public bool ProtectLandscape { get; private set; }

        /// <summary>
        /// activeP feeds the one-page label and result. totalP feeds the labels, the spinner limits
        /// and the end of the full range. totalSec appears only in the subtitle.
        /// </summary>
        public DialogBersihkanSectionBreak(int activeP, int totalP, int totalSec)
        {
            InitializeDialog(activeP, totalP, totalSec);
        }

        private void InitializeDialog(int activeP, int totalP, int totalSec)
        {
            Text = Db.Texts.DB_CLEAN_SECBREAK_TITLE;
            ClientSize = new Size(640, 680);
            // The form can be resized down to this minimum; content that no longer fits is reached
            // through the scrolling body panel.
            MinimumSize = new Size(560, 520);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font(Db.Texts.DB_CLEAN_FONT, 9.25f, FontStyle.Regular);
            BackColor = Color.FromArgb(248, 250, 252);

            // Header
            var header = new Panel { Dock = DockStyle.Top, Height = 70, BackColor = Color.FromArgb(24, 43, 73) };
            var lblHeader = new Label { Text = Db.Texts.DB_CLEAN_HEADER, UseMnemonic = false, Font = new Font(Db.Texts.DB_CLEAN_FONT, 11.5f, FontStyle.Bold), ForeColor = Color.White, Location = new Point(18, 12), AutoSize = true };
            var lblSub = new Label { Text = string.Format(Db.Texts.DB_CLEAN_SUB, totalSec, totalP), UseMnemonic = false, Font = new Font(Db.Texts.DB_CLEAN_FONT, 8.75f, FontStyle.Regular), ForeColor = Color.FromArgb(210, 225, 245), Location = new Point(18, 38), AutoSize = true };
            header.Controls.Add(lblHeader);
            header.Controls.Add(lblSub);

            // Footer
            var footer = new Panel { Dock = DockStyle.Bottom, Height = 64, BackColor = Color.FromArgb(241, 245, 249) };
            var btnCancel = new Button { Text = Db.Texts.DB_CLEAN_CANCEL, DialogResult = DialogResult.Cancel, Size = new Size(95, 36), Top = 14, Font = new Font(Db.Texts.DB_CLEAN_FONT, 9.25f, FontStyle.Regular), BackColor = Color.White, FlatStyle = FlatStyle.Flat, Cursor = Cursors.Hand };
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            var btnStart = new Button { Text = Db.Texts.DB_CLEAN_START, DialogResult = DialogResult.OK, Size = new Size(230, 36), Top = 14, Font = new Font(Db.Texts.DB_CLEAN_FONT, 9.5f, FontStyle.Bold), BackColor = Color.FromArgb(10, 102, 194), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Cursor = Cursors.Hand };
            btnStart.FlatAppearance.BorderSize = 0;

            // Right-aligns the buttons: Start sits 18 px from the footer's right edge and Cancel
            // sits 10 px left of Start. With a 640 px footer, Start.Left = 640-18-230 = 392 and
            // Cancel.Left = 392-10-95 = 287.
            Action updateFooterLayout = () =>
            {
                btnStart.Left = footer.ClientSize.Width - 18 - btnStart.Width;
                btnCancel.Left = btnStart.Left - 10 - btnCancel.Width;
            };
            // Positions are absolute, so they are recomputed whenever the docked footer changes
            // width. They are also computed once below for the initial size.
            footer.Resize += (s, e) => updateFooterLayout();
            footer.Controls.Add(btnCancel);
            footer.Controls.Add(btnStart);
            updateFooterLayout();

            // Body
            var body = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.FromArgb(248, 250, 252), Padding = new Padding(16, 12, 16, 20) };

            // GroupBox Cakupan
            var gbCakupan = new GroupBox { Text = Db.Texts.DB_CLEAN_GB_SCOPE, Font = new Font(Db.Texts.DB_CLEAN_FONT, 9.25f, FontStyle.Bold), Location = new Point(16, 12), Size = new Size(588, 195), ForeColor = Color.FromArgb(24, 43, 73), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            // Running vertical offset inside the scope group. Each AddRadioOption call adds 52 to
            // it.
            int yInG1 = 24;
            rbScopeAll = AddRadioOption(gbCakupan, string.Concat(Db.Texts.DB_CLEAN_OPT_ALL_LABEL, totalP, Db.Texts.DB_CLEAN_LABEL_SUFFIX), Db.Texts.DB_CLEAN_OPT_ALL_DESC, true, ref yInG1);
            rbScopeRange = AddRadioOption(gbCakupan, Db.Texts.DB_CLEAN_OPT_RANGE_LABEL, Db.Texts.DB_CLEAN_OPT_RANGE_DESC, false, ref yInG1);
            // The range panel sits just under the range option and starts disabled because "all
            // pages" is the default choice.
            var pnlRange = new Panel { Location = new Point(36, yInG1), Size = new Size(gbCakupan.ClientSize.Width - 52, 34), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Enabled = false };
            var lblHal = new Label { Text = Db.Texts.DB_CLEAN_PAGE_FROM, UseMnemonic = false, Font = new Font(Db.Texts.DB_CLEAN_FONT, 9f, FontStyle.Regular), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(0, 7), AutoSize = true };
            // The maximum is at least 9999, so the spinner lets users enter page numbers above
            // totalP.
            nudStartPage = new NumericUpDown { Location = new Point(88, 4), Size = new Size(65, 24), Font = new Font(Db.Texts.DB_CLEAN_FONT, 9.25f, FontStyle.Bold), Minimum = 1, Maximum = Math.Max(totalP, 9999), Value = 1 };
            var lblSam = new Label { Text = Db.Texts.DB_CLEAN_PAGE_TO, UseMnemonic = false, Font = new Font(Db.Texts.DB_CLEAN_FONT, 9f, FontStyle.Regular), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(165, 7), AutoSize = true };
            // The default end is the smaller of 15 and totalP: 8 pages gives 8, 120 pages gives
            // 15. totalP must be at least 1, because a Value below the Minimum of 1 makes
            // NumericUpDown throw ArgumentOutOfRangeException.
            nudEndPage = new NumericUpDown { Location = new Point(250, 4), Size = new Size(65, 24), Font = new Font(Db.Texts.DB_CLEAN_FONT, 9.25f, FontStyle.Bold), Minimum = 1, Maximum = Math.Max(totalP, 9999), Value = Math.Min(15, totalP) };
            var lblHint = new Label { Text = string.Format(Db.Texts.DB_CLEAN_TOTAL_PAGES_HINT, totalP), UseMnemonic = false, Font = new Font(Db.Texts.DB_CLEAN_FONT, 8.5f, FontStyle.Italic), ForeColor = Color.FromArgb(100, 116, 139), Location = new Point(325, 7), AutoSize = true };
            pnlRange.Controls.Add(lblHal);
            pnlRange.Controls.Add(nudStartPage);
            pnlRange.Controls.Add(lblSam);
            pnlRange.Controls.Add(nudEndPage);
            pnlRange.Controls.Add(lblHint);
            gbCakupan.Controls.Add(pnlRange);
            // Reserves space for the 34 px range panel plus a gap before the next option.
            yInG1 += 40;
            rbScopePage = AddRadioOption(gbCakupan, string.Concat(Db.Texts.DB_CLEAN_OPT_PAGE_LABEL, activeP, Db.Texts.DB_CLEAN_LABEL_SUFFIX), Db.Texts.DB_CLEAN_OPT_PAGE_DESC, false, ref yInG1);

            // Every scope radio recomputes the panel state, so the range inputs are enabled
            // exactly when the range option is checked, whichever button changed.
            rbScopeAll.CheckedChanged += (s, e) => pnlRange.Enabled = rbScopeRange.Checked;
            rbScopeRange.CheckedChanged += (s, e) => pnlRange.Enabled = rbScopeRange.Checked;
            rbScopePage.CheckedChanged += (s, e) => pnlRange.Enabled = rbScopeRange.Checked;
            // The height replaces the initial 195. Tracing y: 24, then 76, then 128, then 168
            // after the panel, then 220, so the height becomes 230.
            gbCakupan.Height = yInG1 + 10;

            // GroupBox Tindakan
            var gbAksi = new GroupBox { Text = Db.Texts.DB_CLEAN_GB_ACTION, Font = new Font(Db.Texts.DB_CLEAN_FONT, 9.25f, FontStyle.Bold), Location = new Point(16, gbCakupan.Bottom + 12), Size = new Size(588, 190), ForeColor = Color.FromArgb(24, 43, 73), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            int yInG2 = 24;
            rbMethodLegacy = AddRadioOption(gbAksi, Db.Texts.DB_CLEAN_OPT_ACT_LEGACY_LABEL, Db.Texts.DB_CLEAN_OPT_ACT_LEGACY_DESC, true, ref yInG2);
            rbMethodBoth = AddRadioOption(gbAksi, Db.Texts.DB_CLEAN_OPT_ACT_BOTH_LABEL, Db.Texts.DB_CLEAN_OPT_ACT_BOTH_DESC, false, ref yInG2);
            rbMethodAll = AddRadioOption(gbAksi, Db.Texts.DB_CLEAN_OPT_ACT_ALL_LABEL, Db.Texts.DB_CLEAN_OPT_ACT_ALL_DESC, false, ref yInG2);
            // Three options move y from 24 to 180, giving a height of 190.
            gbAksi.Height = yInG2 + 10;

            // GroupBox Lanjutan
            var gbLain = new GroupBox { Text = Db.Texts.DB_CLEAN_GB_OPTIONS, Font = new Font(Db.Texts.DB_CLEAN_FONT, 9.25f, FontStyle.Bold), Location = new Point(16, gbAksi.Bottom + 12), Size = new Size(588, 75), ForeColor = Color.FromArgb(24, 43, 73), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            chkProtectLandscape = new CheckBox { Text = Db.Texts.DB_CLEAN_OPT_PROTECT_LANDSCAPE, Checked = true, Font = new Font(Db.Texts.DB_CLEAN_FONT, 9.25f, FontStyle.Bold), ForeColor = Color.FromArgb(30, 41, 59), Location = new Point(16, 22), Size = new Size(gbLain.ClientSize.Width - 32, 22), Cursor = Cursors.Hand, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            var lblNoteLain = new Label { Text = Db.Texts.DB_CLEAN_NOTE_BOTTOM, UseMnemonic = false, Font = new Font(Db.Texts.DB_CLEAN_FONT, 8.25f, FontStyle.Regular), ForeColor = Color.FromArgb(100, 116, 139), Location = new Point(36, 44), Size = new Size(gbLain.ClientSize.Width - 52, 24), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            gbLain.Controls.Add(chkProtectLandscape);
            gbLain.Controls.Add(lblNoteLain);

            body.Controls.Add(gbCakupan);
            body.Controls.Add(gbAksi);
            body.Controls.Add(gbLain);

            // The Fill body is added before the top and bottom docked panels, so it takes only the
            // space those panels leave.
            Controls.Add(body);
            Controls.Add(footer);
            Controls.Add(header);

            // Button OK's DialogResult closes the form after this handler runs, so the properties
            // are already filled when the caller sees OK.
            btnStart.Click += (s, e) =>
            {
                if (rbScopeAll.Checked)
                {
                    ScopeMode = 1; // Full
                    StartPage = 1;
                    EndPage = totalP;
                }
                else if (rbScopeRange.Checked)
                {
                    ScopeMode = 2; // Range
                    StartPage = (int)nudStartPage.Value;
                    EndPage = (int)nudEndPage.Value;
                    // A reversed range is swapped, so 20 to 5 becomes 5 to 20. Pages equal to each
                    // other stay as entered.
                    if (EndPage < StartPage)
                    {
                        int temp = StartPage;
                        StartPage = EndPage;
                        EndPage = temp;
                    }
                }
                else
                {
                    // Reached only when neither "all" nor "range" is checked, meaning the
                    // active-page option is selected.
                    ScopeMode = 3; // OnePage
                    StartPage = activeP;
                    EndPage = activeP;
                }

                if (rbMethodLegacy.Checked)
                {
                    CleanMethod = 1; // Legacy
                }
                else if (rbMethodBoth.Checked)
                {
                    CleanMethod = 2; // Both
                }
                else
                {
                    // Any state other than legacy or both maps to all types.
                    CleanMethod = 3; // AllTypes
                }

                ProtectLandscape = chkProtectLandscape.Checked;
            };
        }

        /// <summary>
        /// Adds a bold radio button at yPos with its description label 22 px below it, then
        /// advances yPos by 52: 22 for the radio, 26 for the label and a 4 px gap. Widths come from
        /// the group box's current client width, and the right anchor stretches them when the form
        /// widens.
        /// </summary>
        private RadioButton AddRadioOption(GroupBox gb, string title, string desc, bool isChecked, ref int yPos)
        {
            var rb = new RadioButton
            {
                Text = title,
                UseMnemonic = false,
                Font = new Font(Db.Texts.DB_CLEAN_FONT, 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                Location = new Point(16, yPos),
                Size = new Size(gb.ClientSize.Width - 32, 22),
                Checked = isChecked,
                Cursor = Cursors.Hand,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            var l = new Label
            {
                Text = desc,
                UseMnemonic = false,
                Font = new Font(Db.Texts.DB_CLEAN_FONT, 8.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(36, yPos + 22),
                Size = new Size(gb.ClientSize.Width - 52, 26),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
            };
            gb.Controls.Add(rb);
            gb.Controls.Add(l);
            // The caller's offset is advanced through ref, so consecutive calls stack their
            // options without overlapping.
            yPos += 52;
            return rb;
        }
    }
}
