/*
 * Shows a modal WinForms dialog where the user picks a numeric start and end value, one of seven
 * numbering formats and a restart flag. The constructor builds all controls at once: a header
 * strip, a bottom button bar and a scrolling body holding three group boxes. Only the Apply
 * handler copies the control state into the public read-only properties, so a caller reads them
 * after the dialog closes with OK. The chosen format is stored as a string taken from
 * RuntimeCatalog, not as the radio button itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Self-contained form that builds every control it needs in code, with no separate designer
    /// file.
    /// </summary>
    public class DialogRentangHalaman : Form
    {
        /// <summary>
        /// Spinner for the first value; built in BuildUI with a lower bound of 1 and an upper bound
        /// of at least 9999.
        /// </summary>
        private NumericUpDown nudStart;
        /// <summary>
        /// Spinner for the last value; it gets pushed up whenever nudStart rises above it.
        /// </summary>
        private NumericUpDown nudEnd;
        /// <summary>
        /// All seven format radios sit in the same GroupBox, so WinForms lets only one of them be
        /// checked at a time.
        /// </summary>
        private RadioButton rbArabic;
        private RadioButton rbArabicDash;
        private RadioButton rbRoman;
        private RadioButton rbRomanDash;
        private RadioButton rbLetter;
        private RadioButton rbLetterDash;
        private RadioButton rbNone;
        /// <summary>
        /// Starts checked, so RestartNumbering is true unless the user clears it.
        /// </summary>
        private CheckBox chkRestart;

        /// <summary>
        /// Each result property is written only in BtnApply_Click, so after Cancel they keep their
        /// defaults: 0, null or false.
        /// </summary>
        public int StartPage { get; private set; }
        public int EndPage { get; private set; }
        public string FormatChoice { get; private set; }
        public bool RestartNumbering { get; private set; }

        /// <summary>
        /// The three values only seed the initial control state; the dialog keeps no other copy of
        /// them.
        /// </summary>
        public DialogRentangHalaman(int startP, int endP, int totalP)
        {
            BuildUI(startP, endP, totalP);
        }

        /// <summary>
        /// Builds the dialog once. Group boxes are placed top to bottom with fixed coordinates,
        /// except where a later box's position depends on an earlier box's final height.
        /// </summary>
        private void BuildUI(int startP, int endP, int totalP)
        {
            Text             = AsistenSkripsi.Localization.DialogTextCatalog.RangePageTitle;
            ClientSize       = new Size(620, 600);
            MinimumSize      = new Size(540, 420);
            FormBorderStyle  = FormBorderStyle.Sizable;
            MaximizeBox      = false;
            MinimizeBox      = false;
            ShowInTaskbar    = false;
            StartPosition    = FormStartPosition.CenterParent;
            Font             = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.25f, FontStyle.Regular);
            BackColor        = Color.FromArgb(248, 250, 252);

            Panel header = new Panel
            {
                Dock      = DockStyle.Top,
                Height    = 66,
                BackColor = Color.FromArgb(24, 43, 73)
            };
            Label lblHeader = new Label
            {
                Text      = AsistenSkripsi.Localization.DialogTextCatalog.RangePageHeader,
                UseMnemonic = false,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 11f, FontStyle.Bold),
                ForeColor = Color.White,
                Location  = new Point(18, 11),
                AutoSize  = true
            };
            Label lblSubHeader = new Label
            {
                Text      = AsistenSkripsi.Localization.DialogTextCatalog.RangePageDescription,
                UseMnemonic = false,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 8.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(210, 225, 245),
                Location  = new Point(18, 36),
                AutoSize  = true
            };
            header.Controls.Add(lblHeader);
            header.Controls.Add(lblSubHeader);

            Panel buttonBar = new Panel
            {
                Dock      = DockStyle.Bottom,
                Height    = 64,
                BackColor = Color.FromArgb(241, 245, 249)
            };
            Button btnCancel = new Button
            {
                Text        = AsistenSkripsi.Localization.DialogTextCatalog.Cancel,
                DialogResult = DialogResult.Cancel,
                Size        = new Size(95, 36),
                Top         = 14,
                Font        = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.25f, FontStyle.Regular),
                BackColor   = Color.White,
                FlatStyle   = FlatStyle.Flat,
                Cursor      = Cursors.Hand
            };
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            Button btnApply = new Button
            {
                Text        = AsistenSkripsi.Localization.DialogTextCatalog.ApplyToPages,
                DialogResult = DialogResult.OK,
                Size        = new Size(170, 36),
                Top         = 14,
                Font        = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.5f, FontStyle.Bold),
                BackColor   = Color.FromArgb(10, 102, 194),
                ForeColor   = Color.White,
                FlatStyle   = FlatStyle.Flat,
                Cursor      = Cursors.Hand
            };
            btnApply.FlatAppearance.BorderSize = 0;
            btnApply.Click += BtnApply_Click;
            // Right-aligns both buttons in the bar. For a 620-pixel-wide bar: Apply.Left = 620 -
            // 18 - 170 = 432, and Cancel.Left = 432 - 10 - 95 = 327.
            Action PositionButtons = () =>
            {
                btnApply.Left  = buttonBar.ClientSize.Width - 18 - btnApply.Width;
                btnCancel.Left = btnApply.Left - 10 - btnCancel.Width;
            };
            // Re-runs the alignment on every resize of the bar, so the buttons stay anchored to
            // its right edge while the window is resized.
            buttonBar.Resize += (_, __) => PositionButtons();
            buttonBar.Controls.Add(btnCancel);
            buttonBar.Controls.Add(btnApply);
            // Called once directly so the buttons have a position before any Resize event fires.
            PositionButtons();

            Panel scroll = new Panel
            {
                Dock      = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.FromArgb(248, 250, 252),
                Padding   = new Padding(16, 12, 16, 20)
            };

            GroupBox grpPages = new GroupBox
            {
                Text      = AsistenSkripsi.Localization.DialogTextCatalog.ParagraphRangeTitle,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.25f, FontStyle.Bold),
                Location  = new Point(16, 12),
                Size      = new Size(568, 66),
                ForeColor = Color.FromArgb(24, 43, 73)
            };
            Label lblRange = new Label
            {
                Text      = AsistenSkripsi.Localization.DialogTextCatalog.FromParagraph,
                UseMnemonic = false,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 41, 59),
                Location  = new Point(16, 28),
                AutoSize  = true
            };
            // The maximum is at least 9999, so a small or zero totalP never yields an upper bound
            // below 1. The initial value is clamped into [1, totalP]: with totalP = 50, startP = 0
            // gives 1 and startP = 80 gives 50.
            nudStart = new NumericUpDown
            {
                Location = new Point(112, 25),
                Size     = new Size(70, 24),
                Font     = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.5f, FontStyle.Bold),
                Minimum  = 1,
                Maximum  = Math.Max(totalP, 9999),
                Value    = Math.Max(1, Math.Min(startP, totalP))
            };
            Label lblTo = new Label
            {
                Text      = AsistenSkripsi.Localization.DialogTextCatalog.ToParagraph,
                UseMnemonic = false,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(30, 41, 59),
                Location  = new Point(200, 28),
                AutoSize  = true
            };
            nudEnd = new NumericUpDown
            {
                Location = new Point(290, 25),
                Size     = new Size(70, 24),
                Font     = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.5f, FontStyle.Bold),
                Minimum  = 1,
                Maximum  = Math.Max(totalP, 9999),
                Value    = Math.Max(1, Math.Min(endP, totalP))
            };
            // Shows totalP even though the spinners accept values above it, up to their
            // 9999-or-more maximum.
            Label lblTotalInfo = new Label
            {
                Text      = string.Format(AsistenSkripsi.Localization.DialogTextCatalog.TotalParagraphsFormat, totalP),
                UseMnemonic = false,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 8.5f, FontStyle.Italic),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location  = new Point(372, 28),
                AutoSize  = true
            };
            // Keeps end at or above start when start changes. Example: start raised to 5 while end
            // is 3 sets end to 5.
            nudStart.ValueChanged += (_, __) =>
            {
                if (nudEnd.Value < nudStart.Value) nudEnd.Value = nudStart.Value;
            };
            grpPages.Controls.Add(lblRange);
            grpPages.Controls.Add(nudStart);
            grpPages.Controls.Add(lblTo);
            grpPages.Controls.Add(nudEnd);
            grpPages.Controls.Add(lblTotalInfo);
            scroll.Controls.Add(grpPages);

            GroupBox grpFormat = new GroupBox
            {
                Text      = AsistenSkripsi.Localization.DialogTextCatalog.NumberingFormatTitle,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.25f, FontStyle.Bold),
                Location  = new Point(16, 88),
                Size      = new Size(568, 410),
                ForeColor = Color.FromArgb(24, 43, 73)
            };

            // Picks the default radio: when startP is 1 or less, Arabic is preselected; otherwise
            // lower Roman is. Exactly one of the two gets check = true.
            bool singlePage = startP <= 1;
            // Running vertical offset inside grpFormat. AddFormatRadio advances it by 52 for each
            // row through the ref parameter, so after seven rows it is 38 + 7 × 52 = 402.
            int rbY = 38;
            rbArabic      = AddFormatRadio(grpFormat, ref rbY, AsistenSkripsi.Localization.DialogTextCatalog.ArabicFormatTitle, AsistenSkripsi.Localization.DialogTextCatalog.ArabicFormatPreview, singlePage);
            rbArabicDash  = AddFormatRadio(grpFormat, ref rbY, AsistenSkripsi.Localization.DialogTextCatalog.ArabicFormatDashTitle, AsistenSkripsi.Localization.DialogTextCatalog.ArabicFormatDashPreview, false);
            rbRoman       = AddFormatRadio(grpFormat, ref rbY, AsistenSkripsi.Localization.DialogTextCatalog.RomanFormatTitle, AsistenSkripsi.Localization.DialogTextCatalog.RomanFormatPreview, !singlePage);
            rbRomanDash   = AddFormatRadio(grpFormat, ref rbY, AsistenSkripsi.Localization.DialogTextCatalog.RomanFormatDashTitle, AsistenSkripsi.Localization.DialogTextCatalog.RomanFormatDashPreview, false);
            rbLetter      = AddFormatRadio(grpFormat, ref rbY, AsistenSkripsi.Localization.DialogTextCatalog.LetterFormatTitle, AsistenSkripsi.Localization.DialogTextCatalog.LetterFormatPreview, false);
            rbLetterDash  = AddFormatRadio(grpFormat, ref rbY, AsistenSkripsi.Localization.DialogTextCatalog.LetterFormatDashTitle, AsistenSkripsi.Localization.DialogTextCatalog.LetterFormatDashPreview, false);
            rbNone        = AddFormatRadio(grpFormat, ref rbY, AsistenSkripsi.Localization.DialogTextCatalog.NoPageNumbersTitle, AsistenSkripsi.Localization.DialogTextCatalog.NoPageNumbersPreview, false);
            // Sizes the box to its content: 402 + 12 = 414 pixels, overriding the 410 set in the
            // initializer.
            grpFormat.Height = rbY + 12;
            scroll.Controls.Add(grpFormat);

            // Must be created after grpFormat.Height is set, because its top is grpFormat.Bottom +
            // 12, which is 88 + 414 + 12 = 514.
            GroupBox grpOpts = new GroupBox
            {
                Text      = AsistenSkripsi.Localization.DialogTextCatalog.OptionsTitle,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.25f, FontStyle.Bold),
                Location  = new Point(16, grpFormat.Bottom + 12),
                Size      = new Size(568, 88),
                ForeColor = Color.FromArgb(24, 43, 73)
            };
            chkRestart = new CheckBox
            {
                Text      = AsistenSkripsi.Localization.DialogTextCatalog.RestartNumberingOption,
                UseMnemonic = false,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location  = new Point(16, 26),
                Size      = new Size(530, 24),
                Checked   = true,
                Cursor    = Cursors.Hand
            };
            Label lblRestartNote = new Label
            {
                Text      = AsistenSkripsi.Localization.DialogTextCatalog.RestartNumberingNote,
                UseMnemonic = false,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 8.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(13, 110, 80),
                Location  = new Point(38, 54),
                AutoSize  = true
            };
            grpOpts.Controls.Add(chkRestart);
            grpOpts.Controls.Add(lblRestartNote);
            scroll.Controls.Add(grpOpts);

            // Stretches all three boxes to the scroll panel width minus 32 (its left and right
            // padding of 16 each). Widths never drop below 460, and the panel's AutoScroll adds a
            // horizontal scrollbar when it is narrower.
            scroll.Resize += (_, __) =>
            {
                int innerW = Math.Max(460, scroll.ClientSize.Width - 32);
                grpPages.Width = innerW;
                grpFormat.Width = innerW;
                grpOpts.Width = innerW;
            };

            // WinForms lays out docked controls in reverse order of the Controls collection.
            // Adding the Fill panel first lets the header and button bar claim their edges before
            // it takes the remaining space.
            Controls.Add(scroll);
            Controls.Add(buttonBar);
            Controls.Add(header);

            // Enter runs Apply, which also fires BtnApply_Click, and Escape runs Cancel; both
            // buttons already carry DialogResult values that close the form.
            AcceptButton = btnApply;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Adds one bold radio and a smaller preview label beneath it at offset y, then advances y
        /// for the next row. Example: with y = 38 the radio sits at 38, the label at 62, and y
        /// becomes 90.
        /// </summary>
        private RadioButton AddFormatRadio(GroupBox parent, ref int y, string title, string preview, bool check)
        {
            RadioButton rb = new RadioButton
            {
                Text      = title,
                UseMnemonic = false,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 9.25f, FontStyle.Bold),
                ForeColor = Color.FromArgb(20, 30, 50),
                Location  = new Point(16, y),
                Size      = new Size(535, 24),
                Checked   = check,
                Cursor    = Cursors.Hand
            };
            // Carries both a Size and AutoSize = true; AutoSize lets the label fit its text.
            Label lblP = new Label
            {
                Text      = preview,
                UseMnemonic = false,
                Font      = new Font(AsistenSkripsi.Localization.DialogTextCatalog.PrimaryFont, 8.25f, FontStyle.Regular),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location  = new Point(38, y + 24),
                Size      = new Size(515, 18),
                AutoSize  = true,
                Cursor    = Cursors.Hand
            };
            // Clicking the preview text selects its radio. Because the radios share a parent, this
            // also clears whichever radio was checked before.
            lblP.Click += (_, __) => rb.Checked = true;
            parent.Controls.Add(rb);
            parent.Controls.Add(lblP);
            // 24 for the radio row, 18 for the preview and 10 of spacing add up to the 52-pixel
            // step.
            y += 52;
            return rb;
        }

        /// <summary>
        /// Runs on click or Enter before the form closes with DialogResult.OK, so the properties
        /// are filled by the time ShowDialog returns.
        /// </summary>
        private void BtnApply_Click(object sender, EventArgs e)
        {
            // The spinners use the default of zero decimal places, so the decimal values are whole
            // numbers and the int casts drop nothing.
            StartPage = (int)nudStart.Value;
            EndPage   = (int)nudEnd.Value;
            // Maps the checked radio to its RuntimeCatalog format string in the same order the
            // rows were added. When no radio is checked, the final else falls back to the decimal
            // format.
            if (rbArabic.Checked)          FormatChoice = AsistenSkripsi.Localization.RuntimeCatalog.PageNumberFormatDecimal;
            else if (rbArabicDash.Checked) FormatChoice = AsistenSkripsi.Localization.RuntimeCatalog.PageNumberFormatDecimalDash;
            else if (rbRoman.Checked)      FormatChoice = AsistenSkripsi.Localization.RuntimeCatalog.PageNumberFormatLowerRomanParen;
            else if (rbRomanDash.Checked)  FormatChoice = AsistenSkripsi.Localization.RuntimeCatalog.PageNumberFormatLowerRomanDash;
            else if (rbLetter.Checked)     FormatChoice = AsistenSkripsi.Localization.RuntimeCatalog.PageNumberFormatLowerLetterParen;
            else if (rbLetterDash.Checked) FormatChoice = AsistenSkripsi.Localization.RuntimeCatalog.PageNumberFormatLowerLetterDash;
            else if (rbNone.Checked)       FormatChoice = AsistenSkripsi.Localization.RuntimeCatalog.PageNumberFormatNone;
            else FormatChoice = AsistenSkripsi.Localization.RuntimeCatalog.PageNumberFormatDecimal;
            // Copied last; it does not depend on which format was chosen.
            RestartNumbering = chkRestart.Checked;
        }
    }
}
