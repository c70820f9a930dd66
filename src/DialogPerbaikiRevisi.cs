/*
 * Shows the active Word document's top-level comments as revision items and helps the user answer
 * each one with AI-written text. The user picks an item, edits the commented passage and the
 * critique, asks an AI for a rewrite, and applies the result to the document. Applying adds a
 * reply, sets the comment's done flag and replaces the commented text. The constructor builds the
 * controls, then loads the comments into the shared revisions list. Every later action works on
 * that list and on selectedRevision, and RefreshListView rebuilds the visible rows after each
 * change. AI calls go through PintasLicenseManager.CallAiAsync; SetUIBlocked locks the controls
 * while one is awaited, and isBlocked makes list clicks ignored. One handler processes every
 * pending item in turn, and another analyses the section at the Word cursor and inserts the answer
 * as a new comment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using AsistenSkripsi.TaskPane.Lang;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Modal-style form that owns all revision state for one session; nothing is saved outside the
    /// Word document itself, so closing the form discards manual entries and generated text that
    /// were not applied.
    /// </summary>
    public class DialogPerbaikiRevisi : Form
    {
        /// <summary>
        /// Word application handed in by the caller; handlers check it for null before touching
        /// documents, selection or activation.
        /// </summary>
        private Microsoft.Office.Interop.Word.Application wordApp;
        /// <summary>
        /// In-memory items in display order, holding both comments read from the document and
        /// manual entries; a manual entry's Index is derived from this list's count, and
        /// RefreshListView reads only this list.
        /// </summary>
        private List<RevisionItem> revisions = new List<RevisionItem>();
        /// <summary>
        /// Item currently shown in the editor, or null when nothing is selected; set by the list
        /// selection handler and reset by ClearEditor, and read by the apply, save, reject,
        /// generate and section-analysis handlers.
        /// </summary>
        private RevisionItem selectedRevision;

        // Controls UI
        private SplitContainer splitContainer;
        private ListView lvRevisions;
        private TextBox txtOriginalText;
        private TextBox txtCritique;
        private ComboBox cmbProvider;
        private TextBox txtGeminiApiKey;
        private TextBox txtSolutionText;
        private Label lblOriginalInfo;
        private Label lblProgress;
        private Label lblStatus;
        private ProgressBar cloudProgressBar;
        private ProgressBar progressBar;
        /// <summary>
        /// True only while an AI request is awaited; written solely by SetUIBlocked and checked by
        /// the list selection handler and the section-analysis handler so they do nothing
        /// mid-request.
        /// </summary>
        private bool isBlocked = false;
        private CheckBox chkHideDone;
        private Button btnRefresh;
        private Button btnEditManual;
        private Button btnFetchComment;
        private Button btnGenerateSingle;
        private Button btnApply;
        private Button btnSaveOnly;
        private Button btnReject;
        private Button btnGenerateAll;
        private Button btnExportMatrix;
        private Button btnExportSarang;
        private Button btnClose;

        /// <summary>
        /// The order matters: the controls must exist before loading, because
        /// LoadActiveDocumentRevisions calls ClearEditor and writes to labels and text boxes that
        /// InitializeCustomComponent creates.
        /// </summary>
        public DialogPerbaikiRevisi(Microsoft.Office.Interop.Word.Application wordApp)
        {
            this.wordApp = wordApp;
            InitializeCustomComponent();
            LoadActiveDocumentRevisions();
        }

        /// <summary>
        /// Builds the whole layout in code: a dark header docked at the top, a button bar docked at
        /// the bottom, and a split container filling the rest. The split container holds the
        /// revision list on the left and the editor on the right.
        /// </summary>
        private void InitializeCustomComponent()
        {
            this.Text = Strings.UI_RevisionTitle;
            // Starts at 1120 by 750 pixels; the 950 by 620 minimum keeps the fixed 380-pixel list
            // panel and the editor's fixed-height rows from collapsing.
            this.Size = new Size(1120, 750);
            this.MinimumSize = new Size(950, 620);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Font = new Font(Strings.UI_Font, 9F);
            this.BackColor = Color.FromArgb(248, 250, 252); // Slate-50

            // 1. Panel Header Atas
            Panel panelHeader = new Panel();
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 65;
            panelHeader.BackColor = Color.FromArgb(15, 23, 42); // Slate-900
            panelHeader.Padding = new Padding(18, 10, 18, 8);
            
            Label lblTitle = new Label();
            lblTitle.Text = Strings.UI_RevisionTitleLabel;
            lblTitle.Font = new Font(Strings.UI_Font, 12F, FontStyle.Bold);
            lblTitle.ForeColor = Color.White;
            lblTitle.AutoSize = true;
            
            Label lblSub = new Label();
            lblSub.Text = Strings.UI_RevisionSubLabel;
            lblSub.Font = new Font(Strings.UI_Font, 8.5F);
            lblSub.ForeColor = Color.FromArgb(148, 163, 184);
            lblSub.AutoSize = true;
            lblSub.Top = 32;
            
            panelHeader.Controls.Add(lblTitle);
            panelHeader.Controls.Add(lblSub);
            this.Controls.Add(panelHeader);

            // 2. Panel Toolbar Bawah (Tombol AI)
            TableLayoutPanel bottomTable = new TableLayoutPanel();
            bottomTable.Dock = DockStyle.Bottom;
            bottomTable.Height = 56;
            bottomTable.BackColor = Color.FromArgb(241, 245, 249);
            bottomTable.Padding = new Padding(10, 8, 10, 8);
            // Five columns: three auto-sized action buttons, a 100 percent column for the status
            // area that absorbs all spare width, and an auto-sized close button pinned to the
            // right edge.
            bottomTable.ColumnCount = 5;
            bottomTable.RowCount = 1;
            bottomTable.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            bottomTable.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            bottomTable.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            bottomTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            bottomTable.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            
            // Runs the AI over every pending item and writes each result into Word; SetUIBlocked
            // does not touch this button, so its handler disables and restores it itself.
            btnGenerateAll = new Button();
            btnGenerateAll.Text = Strings.UI_BtnGenerateAllPending;
            btnGenerateAll.Size = new Size(240, 36);
            btnGenerateAll.BackColor = Color.FromArgb(217, 119, 6); // Amber/Orange
            btnGenerateAll.ForeColor = Color.White;
            btnGenerateAll.FlatStyle = FlatStyle.Flat;
            btnGenerateAll.Font = new Font(Strings.UI_Font, 9F, FontStyle.Bold);
            btnGenerateAll.Cursor = Cursors.Hand;
            btnGenerateAll.Margin = new Padding(0, 0, 8, 0);
            btnGenerateAll.FlatAppearance.BorderSize = 0;
            btnGenerateAll.Click += btnGenerateAll_Click;

            // Despite the field name, its click handler analyses the section at the Word cursor
            // with the AI and inserts the answer as a new comment.
            btnExportMatrix = new Button();
            btnExportMatrix.Text = Strings.UI_BtnExportMatrix;
            btnExportMatrix.Size = new Size(160, 36);
            btnExportMatrix.BackColor = Color.FromArgb(109, 40, 217); // Purple
            btnExportMatrix.ForeColor = Color.White;
            btnExportMatrix.FlatStyle = FlatStyle.Flat;
            btnExportMatrix.Font = new Font(Strings.UI_Font, 9F, FontStyle.Bold);
            btnExportMatrix.Cursor = Cursors.Hand;
            btnExportMatrix.Margin = new Padding(0, 0, 8, 0);
            btnExportMatrix.FlatAppearance.BorderSize = 0;
            btnExportMatrix.Click += btnExportMatrix_Click;

            btnExportSarang = new Button();
            btnExportSarang.Text = Strings.UI_BtnExportSarang;
            btnExportSarang.Size = new Size(210, 36);
            btnExportSarang.BackColor = Color.FromArgb(15, 118, 110); // Teal
            btnExportSarang.ForeColor = Color.White;
            btnExportSarang.FlatStyle = FlatStyle.Flat;
            btnExportSarang.Font = new Font(Strings.UI_Font, 9F, FontStyle.Bold);
            btnExportSarang.Cursor = Cursors.Hand;
            btnExportSarang.Margin = new Padding(0, 0, 10, 0);
            btnExportSarang.FlatAppearance.BorderSize = 0;
            btnExportSarang.Click += btnExportSarang_Click;
            
            // Holds the status label on top and a thin marquee bar below it; the bar is shown only
            // while SetUIBlocked has the form blocked.
            Panel progressContainer = new Panel();
            progressContainer.Dock = DockStyle.Fill;
            progressContainer.Margin = new Padding(4, 0, 8, 0);
            
            // Main status line for the whole form; handlers write success text in green, warnings
            // in amber and failures in red, and AutoEllipsis cuts long error messages.
            lblProgress = new Label();
            lblProgress.Text = Strings.UI_ReadyState;
            lblProgress.Font = new Font(Strings.UI_Font, 8.5F, FontStyle.Regular);
            lblProgress.ForeColor = Color.FromArgb(71, 85, 105);
            lblProgress.Dock = DockStyle.Top;
            lblProgress.Height = 20;
            lblProgress.AutoEllipsis = true;
            
            cloudProgressBar = new ProgressBar();
            cloudProgressBar.Dock = DockStyle.Bottom;
            cloudProgressBar.Height = 8;
            // Marquee style gives an indeterminate animation, since the AI call reports no
            // percentage while it is awaited.
            cloudProgressBar.Style = ProgressBarStyle.Marquee;
            cloudProgressBar.MarqueeAnimationSpeed = 25;
            cloudProgressBar.Visible = false;

            progressContainer.Controls.Add(lblProgress);
            progressContainer.Controls.Add(cloudProgressBar);
            
            btnClose = new Button();
            btnClose.Text = Strings.UI_BtnClose;
            btnClose.Size = new Size(90, 36);
            btnClose.BackColor = Color.FromArgb(226, 232, 240);
            btnClose.ForeColor = Color.FromArgb(51, 65, 85);
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.Font = new Font(Strings.UI_Font, 9F, FontStyle.Bold);
            btnClose.Cursor = Cursors.Hand;
            btnClose.Margin = new Padding(0);
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.Click += btnClose_Click;

            bottomTable.Controls.Add(btnGenerateAll, 0, 0);
            bottomTable.Controls.Add(btnExportMatrix, 1, 0);
            bottomTable.Controls.Add(btnExportSarang, 2, 0);
            bottomTable.Controls.Add(progressContainer, 3, 0);
            bottomTable.Controls.Add(btnClose, 4, 0);
            // Added after the header so both dock panels are in place before the fill-docked split
            // container is added.
            this.Controls.Add(bottomTable);

            // 3. Split Container Utama (Kiri: List, Kanan: Detail)
            splitContainer = new SplitContainer();
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Orientation = Orientation.Vertical;
            // Keeping Panel1 fixed means extra form width on resize goes to the editor, while the
            // list keeps its width.
            splitContainer.FixedPanel = FixedPanel.Panel1; // Panel kiri tetap saat form di-resize
            splitContainer.SplitterDistance = 380;
            splitContainer.SplitterWidth = 6;
            splitContainer.BackColor = Color.FromArgb(203, 213, 225);
            splitContainer.Panel1.BackColor = Color.FromArgb(248, 250, 252);
            splitContainer.Panel2.BackColor = Color.FromArgb(248, 250, 252);
            this.Controls.Add(splitContainer);
            // Bringing the fill-docked container to the front of the z-order makes WinForms lay it
            // out after the top and bottom panels, so it fills only the space they leave.
            splitContainer.BringToFront();

            // --- PANEL KIRI: LIST VIEW REVISI ---
            // Kontrol atas list view (Tombol Refresh & Opsi Filter)
            Panel panelLeftActions = new Panel();
            panelLeftActions.Dock = DockStyle.Top;
            panelLeftActions.Height = 65;
            panelLeftActions.Padding = new Padding(10, 8, 10, 5);
            
            // Reloads all comments from the active document; this also drops manual entries and
            // any generated text not yet applied.
            btnRefresh = new Button();
            btnRefresh.Text = Strings.UI_BtnRefreshList;
            btnRefresh.Size = new Size(100, 28);
            btnRefresh.Location = new Point(10, 5);
            btnRefresh.BackColor = Color.FromArgb(2, 132, 199); // Sky-600
            btnRefresh.ForeColor = Color.White;
            btnRefresh.FlatStyle = FlatStyle.Flat;
            btnRefresh.Font = new Font(Strings.UI_Font, 8.5F, FontStyle.Bold);
            btnRefresh.Cursor = Cursors.Hand;
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.Click += btnRefresh_Click;

            // Adds a revision that is not tied to a Word comment, prefilled from the current Word
            // selection.
            btnEditManual = new Button();
            btnEditManual.Text = Strings.UI_BtnManualInput;
            btnEditManual.Size = new Size(125, 28);
            btnEditManual.Location = new Point(116, 5);
            btnEditManual.BackColor = Color.FromArgb(71, 85, 105);
            btnEditManual.ForeColor = Color.White;
            btnEditManual.FlatStyle = FlatStyle.Flat;
            btnEditManual.Font = new Font(Strings.UI_Font, 8.5F, FontStyle.Bold);
            btnEditManual.Cursor = Cursors.Hand;
            btnEditManual.FlatAppearance.BorderSize = 0;
            btnEditManual.Click += btnEditManual_Click;

            // Filter only: toggling it rebuilds the rows from the in-memory list without rereading
            // the document.
            chkHideDone = new CheckBox();
            chkHideDone.Text = Strings.UI_CheckboxHideCompleted;
            chkHideDone.Location = new Point(248, 9);
            chkHideDone.AutoSize = true;
            chkHideDone.Font = new Font(Strings.UI_Font, 8.5F);
            chkHideDone.CheckedChanged += chkHideDone_CheckedChanged;

            // Shows the total, pending and done counts after a load, or the no-document message.
            lblStatus = new Label();
            lblStatus.Text = Strings.UI_AnalysisReady;
            lblStatus.Font = new Font(Strings.UI_Font, 8F, FontStyle.Italic);
            lblStatus.ForeColor = Color.FromArgb(100, 116, 139);
            lblStatus.Location = new Point(10, 38);
            lblStatus.AutoSize = true;

            panelLeftActions.Controls.Add(btnRefresh);
            panelLeftActions.Controls.Add(btnEditManual);
            panelLeftActions.Controls.Add(chkHideDone);
            panelLeftActions.Controls.Add(lblStatus);
            splitContainer.Panel1.Controls.Add(panelLeftActions);

            // ListView Revisi
            lvRevisions = new ListView();
            lvRevisions.Dock = DockStyle.Fill;
            lvRevisions.View = View.Details;
            lvRevisions.FullRowSelect = true;
            lvRevisions.GridLines = true;
            lvRevisions.MultiSelect = false;
            lvRevisions.HideSelection = false;
            lvRevisions.Font = new Font(Strings.UI_Font, 8.5F);
            // Fixed widths 32, 45, 95 and 65 for number, page, author and status; the critique
            // column is resized to take the remaining width.
            lvRevisions.Columns.Add(Strings.Col_Num, 32);
            lvRevisions.Columns.Add(Strings.Col_Page, 45);
            lvRevisions.Columns.Add(Strings.Col_Dosen, 95);
            lvRevisions.Columns.Add(Strings.Col_Critique, 130);
            lvRevisions.Columns.Add(Strings.Col_Status, 65);
            // Selecting a row copies that item into the editor; it is the only way
            // selectedRevision gets set from the list.
            lvRevisions.SelectedIndexChanged += lvRevisions_SelectedIndexChanged;
            // Gives the critique column the width left after the other four columns plus 6 pixels
            // of slack, 243 in total; at a client width of 380 it gets 137. Below 324 the computed
            // width is 80 or less and the column is left as is. Errors during resize are
            // swallowed.
            lvRevisions.Resize += delegate {
                try
                {
                    int catWidth = lvRevisions.ClientSize.Width - (32 + 45 + 95 + 65 + 6);
                    if (catWidth > 80) lvRevisions.Columns[3].Width = catWidth;
                }
                catch { }
            };
            splitContainer.Panel1.Controls.Add(lvRevisions);
            // Brought to the front so its fill docking is applied after the top action panel and
            // it does not slide under it.
            lvRevisions.BringToFront();

            // --- PANEL KANAN: DETAIL & EDITOR REVISI ---
            Panel rightContainer = new Panel();
            rightContainer.Dock = DockStyle.Fill;
            // AutoScroll lets the editor scroll when the form is smaller than the three stacked
            // groups need.
            rightContainer.AutoScroll = true;
            rightContainer.Padding = new Padding(12);
            splitContainer.Panel2.Controls.Add(rightContainer);

            TableLayoutPanel tableDetail = new TableLayoutPanel();
            tableDetail.Dock = DockStyle.Fill;
            tableDetail.ColumnCount = 1;
            // Row split: 38 percent for original text and critique, a fixed 135 pixels for the AI
            // settings, and 62 percent for the editable result with its action buttons.
            tableDetail.RowCount = 3;
            tableDetail.RowStyles.Add(new RowStyle(SizeType.Percent, 38F)); // Seksi Aktif
            tableDetail.RowStyles.Add(new RowStyle(SizeType.Absolute, 135F)); // Perintah/Catatan Dosen
            tableDetail.RowStyles.Add(new RowStyle(SizeType.Percent, 62F)); // Perbaikan Teks & Log AI
            tableDetail.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            rightContainer.Controls.Add(tableDetail);

            // Bagian 1: SECTION AKTIF ASLI
            GroupBox groupOriginal = new GroupBox();
            groupOriginal.Text = Strings.UI_GroupActiveSection;
            groupOriginal.Font = new Font(Strings.UI_Font, 9F, FontStyle.Bold);
            groupOriginal.ForeColor = Color.FromArgb(15, 23, 42);
            groupOriginal.Dock = DockStyle.Fill;
            groupOriginal.Padding = new Padding(10, 8, 10, 8);
            groupOriginal.Margin = new Padding(0, 0, 0, 10);
            tableDetail.Controls.Add(groupOriginal, 0, 0);

            TableLayoutPanel innerOriginal = new TableLayoutPanel();
            innerOriginal.Dock = DockStyle.Fill;
            // Two equal columns put the commented passage on the left and the lecturer's critique
            // on the right; rows hold the heading and button, a hint line, and the text boxes.
            innerOriginal.ColumnCount = 2;
            innerOriginal.RowCount = 3;
            innerOriginal.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            innerOriginal.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            innerOriginal.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F)); // Label & Button Row
            innerOriginal.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F)); // Hint Row
            innerOriginal.RowStyles.Add(new RowStyle(SizeType.Percent, 100F)); // TextBox Row
            
            lblOriginalInfo = new Label();
            lblOriginalInfo.Text = Strings.UI_RevisionDetailActiveText;
            lblOriginalInfo.Font = new Font(Strings.UI_Font, 9F, FontStyle.Bold);
            lblOriginalInfo.ForeColor = Color.FromArgb(37, 99, 235);
            lblOriginalInfo.Dock = DockStyle.Fill;
            lblOriginalInfo.TextAlign = ContentAlignment.MiddleLeft;
            lblOriginalInfo.AutoEllipsis = true;
            
            // Jumps to the commented passage in Word; enabled only when the selected item is
            // backed by a real document comment.
            btnFetchComment = new Button();
            btnFetchComment.Text = Strings.UI_BtnAmbilComment;
            btnFetchComment.Size = new Size(150, 24);
            btnFetchComment.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnFetchComment.BackColor = Color.FromArgb(238, 242, 255);
            btnFetchComment.ForeColor = Color.FromArgb(67, 56, 202);
            btnFetchComment.FlatStyle = FlatStyle.Flat;
            btnFetchComment.Font = new Font(Strings.UI_Font, 8F, FontStyle.Bold);
            btnFetchComment.Cursor = Cursors.Hand;
            btnFetchComment.Margin = new Padding(0);
            btnFetchComment.FlatAppearance.BorderColor = Color.FromArgb(199, 210, 254);
            btnFetchComment.Click += btnFetchComment_Click;
            
            Label lblOriginalHint = new Label();
            lblOriginalHint.Text = Strings.UI_RevisionHintOriginal;
            lblOriginalHint.Font = new Font(Strings.UI_Font, 8F, FontStyle.Regular);
            lblOriginalHint.ForeColor = Color.FromArgb(71, 85, 105);
            lblOriginalHint.Dock = DockStyle.Fill;
            lblOriginalHint.TextAlign = ContentAlignment.BottomLeft;

            Label lblCritiqueHint = new Label();
            lblCritiqueHint.Text = Strings.UI_RevisionHintCritique;
            lblCritiqueHint.Font = new Font(Strings.UI_Font, 8F, FontStyle.Regular);
            lblCritiqueHint.ForeColor = Color.FromArgb(71, 85, 105);
            lblCritiqueHint.Dock = DockStyle.Fill;
            lblCritiqueHint.TextAlign = ContentAlignment.BottomLeft;
            
            // Editable copy of the commented passage; edits reach the item only when single
            // generation copies them back.
            txtOriginalText = new TextBox();
            txtOriginalText.Multiline = true;
            txtOriginalText.ScrollBars = ScrollBars.Vertical;
            txtOriginalText.Font = new Font(Strings.UI_Font, 8.5F);
            txtOriginalText.Dock = DockStyle.Fill;
            txtOriginalText.Margin = new Padding(0, 2, 4, 0);
            
            // Editable copy of the comment body; like the original text box, it is copied into the
            // item only by btnGenerateSingle_Click.
            txtCritique = new TextBox();
            txtCritique.Multiline = true;
            txtCritique.ScrollBars = ScrollBars.Vertical;
            txtCritique.Font = new Font(Strings.UI_Font, 8.5F);
            txtCritique.Dock = DockStyle.Fill;
            txtCritique.Margin = new Padding(4, 2, 0, 0);
            
            innerOriginal.Controls.Add(lblOriginalInfo, 0, 0);
            innerOriginal.Controls.Add(btnFetchComment, 1, 0);
            innerOriginal.Controls.Add(lblOriginalHint, 0, 1);
            innerOriginal.Controls.Add(lblCritiqueHint, 1, 1);
            innerOriginal.Controls.Add(txtOriginalText, 0, 2);
            innerOriginal.Controls.Add(txtCritique, 1, 2);
            groupOriginal.Controls.Add(innerOriginal);

            // Bagian 2: PANEL KONFIGURASI AI
            GroupBox groupConfig = new GroupBox();
            groupConfig.Text = Strings.UI_GroupAiConfigDialog;
            groupConfig.Font = new Font(Strings.UI_Font, 9F, FontStyle.Bold);
            groupConfig.ForeColor = Color.FromArgb(15, 23, 42);
            groupConfig.Dock = DockStyle.Fill;
            groupConfig.Padding = new Padding(10, 8, 10, 8);
            groupConfig.Margin = new Padding(0, 0, 0, 10);
            tableDetail.Controls.Add(groupConfig, 0, 1);

            TableLayoutPanel innerConfig = new TableLayoutPanel();
            innerConfig.Dock = DockStyle.Fill;
            innerConfig.ColumnCount = 2;
            // Four rows: the two labels, the provider and key inputs, the full-width generate
            // button, and a 6-pixel row for the marquee bar.
            innerConfig.RowCount = 4;
            innerConfig.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            innerConfig.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            innerConfig.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            innerConfig.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            innerConfig.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            innerConfig.RowStyles.Add(new RowStyle(SizeType.Absolute, 6F));
            
            Label lblProvider = new Label();
            lblProvider.Text = Strings.UI_LabelAiProvider;
            lblProvider.Font = new Font(Strings.UI_Font, 8F);
            lblProvider.ForeColor = Color.FromArgb(71, 85, 105);
            lblProvider.Dock = DockStyle.Fill;
            
            Label lblGeminiKey = new Label();
            lblGeminiKey.Text = Strings.UI_LabelGeminiApiKeySmall;
            lblGeminiKey.Font = new Font(Strings.UI_Font, 8F);
            lblGeminiKey.ForeColor = Color.FromArgb(71, 85, 105);
            lblGeminiKey.Dock = DockStyle.Fill;
            
            cmbProvider = new ComboBox();
            cmbProvider.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbProvider.Font = new Font(Strings.UI_Font, 8.5F);
            cmbProvider.Dock = DockStyle.Fill;
            cmbProvider.Margin = new Padding(0, 0, 4, 0);
            // The chosen entry's text goes into the single-item prompt; entries containing the
            // cloud keyword get the default-provider wording, and any other entry is named as the
            // active provider.
            cmbProvider.Items.AddRange(new object[] { 
                Strings.UI_ProviderCloudDefault, 
                Strings.UI_ProviderOpenRouter, 
                Strings.UI_ProviderGroq, 
                Strings.UI_ProviderNvidia, 
                Strings.UI_ProviderGemini,
                Strings.UI_ProviderDeepSeek,
                Strings.UI_ProviderHuggingFace
            });
            // The first entry is preselected, so SelectedItem is normally non-null;
            // ProcessSingleRevisionAsync still falls back to the cloud keyword.
            cmbProvider.SelectedIndex = 0;
            
            // Its trimmed text is added to the prompt only by ProcessSingleRevisionAsync; the
            // batch and section-analysis paths never read it.
            txtGeminiApiKey = new TextBox();
            txtGeminiApiKey.Font = new Font(Strings.UI_Font, 8.5F);
            txtGeminiApiKey.Dock = DockStyle.Fill;
            txtGeminiApiKey.Margin = new Padding(4, 0, 0, 0);
            
            btnGenerateSingle = new Button();
            btnGenerateSingle.Text = Strings.UI_BtnGenerateSingle;
            btnGenerateSingle.Dock = DockStyle.Fill;
            btnGenerateSingle.BackColor = Color.FromArgb(37, 99, 235);
            btnGenerateSingle.ForeColor = Color.White;
            btnGenerateSingle.FlatStyle = FlatStyle.Flat;
            btnGenerateSingle.Font = new Font(Strings.UI_Font, 9F, FontStyle.Bold);
            btnGenerateSingle.Cursor = Cursors.Hand;
            btnGenerateSingle.Margin = new Padding(0, 4, 0, 0);
            btnGenerateSingle.FlatAppearance.BorderSize = 0;
            btnGenerateSingle.Click += btnGenerateSingle_Click;

            progressBar = new ProgressBar();
            progressBar.Dock = DockStyle.Fill;
            progressBar.Height = 6;
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.MarqueeAnimationSpeed = 25;
            progressBar.Visible = false;
            progressBar.Margin = new Padding(0, 2, 0, 0);

            innerConfig.Controls.Add(lblProvider, 0, 0);
            innerConfig.Controls.Add(lblGeminiKey, 1, 0);
            innerConfig.Controls.Add(cmbProvider, 0, 1);
            innerConfig.Controls.Add(txtGeminiApiKey, 1, 1);
            innerConfig.Controls.Add(btnGenerateSingle, 0, 2);
            innerConfig.Controls.Add(progressBar, 0, 3);
            // The button and the progress bar each span both columns, so they run the full width
            // under the two inputs.
            innerConfig.SetColumnSpan(btnGenerateSingle, 2);
            innerConfig.SetColumnSpan(progressBar, 2);
            groupConfig.Controls.Add(innerConfig);

            // Bagian 3: REVISI HASIL & LOG (EDITABLE - UJI KELAYAKAN)
            GroupBox groupLog = new GroupBox();
            groupLog.Text = Strings.UI_GroupFinalResultDialog;
            groupLog.Font = new Font(Strings.UI_Font, 9F, FontStyle.Bold);
            groupLog.ForeColor = Color.FromArgb(15, 23, 42);
            groupLog.Dock = DockStyle.Fill;
            groupLog.Padding = new Padding(10, 8, 10, 8);
            groupLog.Margin = new Padding(0);
            tableDetail.Controls.Add(groupLog, 0, 2);

            TableLayoutPanel innerLog = new TableLayoutPanel();
            innerLog.Dock = DockStyle.Fill;
            innerLog.ColumnCount = 1;
            innerLog.RowCount = 2;
            innerLog.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            innerLog.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            
            // Result editor: apply and save read its current text rather than the item's stored
            // SolutionText, so manual edits here are what reaches Word. It is read-only while the
            // form is blocked.
            txtSolutionText = new TextBox();
            txtSolutionText.Multiline = true;
            txtSolutionText.ScrollBars = ScrollBars.Vertical;
            txtSolutionText.Font = new Font(Strings.UI_Font, 9.5F);
            txtSolutionText.Dock = DockStyle.Fill;
            txtSolutionText.Margin = new Padding(0, 0, 0, 6);
            
            // No wrapping, with scrolling instead, keeps the three result buttons on one line in
            // the fixed 42-pixel row when the panel is narrow.
            FlowLayoutPanel flowBtns = new FlowLayoutPanel();
            flowBtns.Dock = DockStyle.Fill;
            flowBtns.WrapContents = false;
            flowBtns.AutoScroll = true;
            flowBtns.Margin = new Padding(0);
            
            // Replies, marks the comment done and overwrites the commented passage with the
            // result.
            btnApply = new Button();
            btnApply.Text = Strings.UI_BtnApplyWordComment;
            btnApply.Size = new Size(220, 36);
            btnApply.BackColor = Color.FromArgb(5, 150, 105); // Emerald 600
            btnApply.ForeColor = Color.White;
            btnApply.FlatStyle = FlatStyle.Flat;
            btnApply.Font = new Font(Strings.UI_Font, 9F, FontStyle.Bold);
            btnApply.Cursor = Cursors.Hand;
            btnApply.Margin = new Padding(0, 0, 10, 0);
            btnApply.FlatAppearance.BorderSize = 0;
            btnApply.Click += btnApply_Click;
            
            // Replies with the result and marks done, leaving the document text unchanged.
            btnSaveOnly = new Button();
            btnSaveOnly.Text = Strings.UI_BtnSaveHistoryOnly;
            btnSaveOnly.Size = new Size(180, 36);
            btnSaveOnly.BackColor = Color.FromArgb(59, 130, 246); // Blue 500
            btnSaveOnly.ForeColor = Color.White;
            btnSaveOnly.FlatStyle = FlatStyle.Flat;
            btnSaveOnly.Font = new Font(Strings.UI_Font, 8.5F, FontStyle.Bold);
            btnSaveOnly.Cursor = Cursors.Hand;
            btnSaveOnly.Margin = new Padding(0, 0, 10, 0);
            btnSaveOnly.FlatAppearance.BorderSize = 0;
            btnSaveOnly.Click += btnSaveOnly_Click;

            // Only marks the item done; no reply is added and no document text is changed.
            btnReject = new Button();
            btnReject.Text = Strings.UI_BtnMarkRejected;
            btnReject.Size = new Size(150, 36);
            btnReject.BackColor = Color.FromArgb(100, 116, 139); // Slate 500
            btnReject.ForeColor = Color.White;
            btnReject.FlatStyle = FlatStyle.Flat;
            btnReject.Font = new Font(Strings.UI_Font, 8.5F, FontStyle.Bold);
            btnReject.Cursor = Cursors.Hand;
            btnReject.Margin = new Padding(0);
            btnReject.FlatAppearance.BorderSize = 0;
            btnReject.Click += btnReject_Click;
            
            flowBtns.Controls.Add(btnApply);
            flowBtns.Controls.Add(btnSaveOnly);
            flowBtns.Controls.Add(btnReject);
            
            innerLog.Controls.Add(txtSolutionText, 0, 0);
            innerLog.Controls.Add(flowBtns, 0, 1);
            groupLog.Controls.Add(innerLog);
        }

        // --- EVENT HANDLERS ---

        private void LoadActiveDocumentRevisions()
        {
            // Everything is reset before reading, so a reload never mixes old and new items.
            // Manual entries are discarded as well, and the editor is cleared even when no
            // document is open.
            revisions.Clear();
            selectedRevision = null;
            ClearEditor();

            // With no Word instance or no open document, the list is rebuilt from the now-empty
            // collection and the red status explains why.
            if (wordApp == null || wordApp.Documents.Count == 0)
            {
                lblStatus.Text = Strings.Err_NoDocument;
                lblProgress.Text = Strings.UI_ProgressNoDocument;
                lblProgress.ForeColor = Color.Red;
                RefreshListView();
                return;
            }

            try
            {
                Microsoft.Office.Interop.Word.Document doc = wordApp.ActiveDocument;
                if (doc == null)
                {
                    lblStatus.Text = Strings.Err_NoActiveDocument;
                    RefreshListView();
                    return;
                }

                int totalComments = 0;
                int countPending = 0;
                int countDone = 0;

                // Word's Comments collection is 1-based, so the loop runs from 1 to Count
                // inclusive.
                for (int i = 1; i <= doc.Comments.Count; i++)
                {
                    Microsoft.Office.Interop.Word.Comment c = doc.Comments[i];
                    
                    // Abaikan komentar balasan (replies)
                    try
                    {
                        // Replies have a non-null Ancestor and are skipped, so only top-level
                        // comments become items; if reading Ancestor throws, the comment is
                        // treated as top-level.
                        if (c.Ancestor != null) continue;
                    }
                    catch { }

                    // The counter rises only after the reply check, so Index is the position among
                    // top-level comments: comments A, a reply to A, and B get Index 1 and 2.
                    totalComments++;

                    // 1. Ekstrak halaman
                    int pageNum = 1;
                    // Each property read below has its own try block and a fallback value, so one
                    // unreadable comment field does not drop the comment or stop the loop; the
                    // page falls back to 1.
                    try
                    {
                        // Uses the page on which the commented range ends, as Word lays it out.
                        pageNum = (int)c.Scope.get_Information(Microsoft.Office.Interop.Word.WdInformation.wdActiveEndAdjustedPageNumber);
                    }
                    catch { }

                    // 2. Ekstrak Author
                    string authorName = Strings.UI_RevisionAnonymous;
                    try
                    {
                        if (!string.IsNullOrEmpty(c.Author)) authorName = c.Author;
                    }
                    catch { }

                    // 3. Ekstrak teks yg dikomentari dan isi komentar dosen (dengan sanitasi ketat XML)
                    string originalText = Strings.UI_EmptyStr;
                    try
                    {
                        // Scope is the document passage the comment is anchored to and becomes
                        // OriginalText; Range is the comment body and becomes Critique. Both are
                        // cleaned by SanitizeString.
                        if (c.Scope != null && c.Scope.Text != null)
                            originalText = SanitizeString(c.Scope.Text);
                    }
                    catch { }

                    string critiqueText = Strings.UI_EmptyStr;
                    try
                    {
                        if (c.Range != null && c.Range.Text != null)
                            critiqueText = SanitizeString(c.Range.Text);
                    }
                    catch { }

                    // 4. Cek status selesai (Done)
                    bool isDone = false;
                    try
                    {
                        // If the done flag cannot be read, the comment counts as pending.
                        isDone = c.Done;
                    }
                    catch { }

                    if (isDone) countDone++;
                    else countPending++;

                    // The live COM comment is kept in the item so that apply, save, reject and
                    // batch processing can later reply to it, mark it done or rewrite its passage.
                    RevisionItem ri = new RevisionItem
                    {
                        Index = totalComments,
                        Comment = c,
                        PageNumber = pageNum,
                        Author = authorName,
                        OriginalText = originalText,
                        Critique = critiqueText,
                        IsDone = isDone,
                        IsManual = false
                    };
                    revisions.Add(ri);
                }

                // Rows are built before the counts are shown, so with Hide Completed on, the
                // visible row count can be lower than the total.
                RefreshListView();
                lblStatus.Text = string.Format(Strings.UI_RevisionStatsFmt, totalComments, countPending, countDone);

                if (totalComments == 0)
                {
                    lblProgress.Text = Strings.UI_NoRevision;
                    lblProgress.ForeColor = Color.FromArgb(180, 83, 9);
                }
                else
                {
                    lblProgress.Text = string.Format(Strings.UI_InfoRevisionFmt, totalComments);
                    lblProgress.ForeColor = Color.FromArgb(22, 101, 52);
                    // Selecting the first row raises SelectedIndexChanged, which fills the editor;
                    // the count check covers the case where every item is done and hidden.
                    if (lvRevisions.Items.Count > 0)
                    {
                        lvRevisions.Items[0].Selected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception outside the per-field guards stops reading, and the message is
                // shown in red.
                lblProgress.Text = Strings.UI_LoadErr + ex.Message;
                lblProgress.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Rebuilds every row from the revisions list, skipping done items when the filter is on.
        /// Each row's Tag holds its item, which the selection handler and the manual-add handler
        /// use to find it. BeginUpdate and EndUpdate suppress repainting during the rebuild.
        /// </summary>
        private void RefreshListView()
        {
            lvRevisions.BeginUpdate();
            lvRevisions.Items.Clear();

            bool hideDone = chkHideDone != null && chkHideDone.Checked;

            foreach (RevisionItem ri in revisions)
            {
                // Done items are hidden only from the view; they stay in revisions and keep their
                // Index.
                if (hideDone && ri.IsDone) continue;

                // Page 0, the value given to manual entries, shows the default page text instead
                // of a number.
                string pageStr = ri.PageNumber > 0 ? Strings.UI_RevisionPagePrefix + ri.PageNumber : Strings.UI_DefaultPageNumber;
                // Done wins over informational, and informational over pending, so a done
                // informational item shows as completed.
                string statusStr = ri.IsDone ? Strings.UI_StatusCompleted : ri.IsInformational ? Strings.UI_StatusInformational : Strings.UI_StatusPending;

                // Line breaks are flattened to spaces so the critique fits one row. A null
                // critique becomes the empty string.
                string shortCritique = ri.Critique != null ? ri.Critique.Replace(Constants.NEWLINE, Constants.SPACE).Replace(Constants.NEWLINE_WIN, Constants.SPACE) : Strings.UI_EmptyStr;
                // Critiques over 50 characters are cut to 47 plus an ellipsis; a 60-character
                // critique shows its first 47 characters.
                if (shortCritique.Length > 50)
                {
                    shortCritique = shortCritique.Substring(0, 47) + Constants.ELLIPSIS;
                }

                ListViewItem lvi = new ListViewItem(new string[]
                {
                    ri.Index.ToString(),
                    pageStr,
                    ri.Author,
                    shortCritique,
                    statusStr
                });
                lvi.Tag = ri;

                // Informational items are blue, done items grey on pale green, and pending items
                // dark on white.
                if (ri.IsInformational)
                {
                    lvi.ForeColor = Color.FromArgb(2, 132, 199);
                    lvi.BackColor = ri.IsDone ? Color.FromArgb(240, 249, 255) : Color.White;
                }
                else if (ri.IsDone)
                {
                    lvi.ForeColor = Color.FromArgb(71, 85, 105);
                    lvi.BackColor = Color.FromArgb(240, 253, 244);
                }
                else
                {
                    lvi.ForeColor = Color.FromArgb(15, 23, 42);
                    lvi.BackColor = Color.White;
                }

                lvRevisions.Items.Add(lvi);
            }

            lvRevisions.EndUpdate();
        }

        /// <summary>
        /// Ignored while blocked, so an in-flight AI request keeps working on the item it started
        /// with. An empty selection clears the editor; otherwise the item's fields fill the three
        /// text boxes.
        /// </summary>
        private void lvRevisions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isBlocked) return;

            if (lvRevisions.SelectedItems.Count == 0)
            {
                ClearEditor();
                return;
            }

            // The Tag set in RefreshListView carries the item, so no index mapping is needed when
            // the view is filtered.
            selectedRevision = (RevisionItem)lvRevisions.SelectedItems[0].Tag;
            if (selectedRevision == null) return;

            lblOriginalInfo.Text = string.Format(Strings.UI_RevisionDetailListFmt, 
                selectedRevision.Index, 
                selectedRevision.PageNumber > 0 ? Strings.UI_RevisionPagePrefix + selectedRevision.PageNumber : Strings.UI_DefaultPageNumber, 
                selectedRevision.Author, 
                selectedRevision.IsDone ? Strings.UI_VerbCompleted : Strings.UI_VerbPending);

            lblOriginalInfo.ForeColor = selectedRevision.IsDone ? Color.FromArgb(5, 150, 105) : Color.FromArgb(37, 99, 235);

            txtOriginalText.Text = selectedRevision.OriginalText ?? Strings.UI_EmptyStr;
            txtCritique.Text = selectedRevision.Critique ?? Strings.UI_EmptyStr;
            // Shows whatever result was stored earlier for this item, or an empty box if none was
            // generated yet.
            txtSolutionText.Text = selectedRevision.SolutionText ?? Strings.UI_EmptyStr;

            // Manual items and items without a Word comment have nothing to jump to, so the button
            // is disabled for them.
            btnFetchComment.Enabled = !selectedRevision.IsManual && selectedRevision.Comment != null;
        }

        /// <summary>
        /// Resets the editor to its idle state and forgets the selected item; the list rows are
        /// left untouched.
        /// </summary>
        private void ClearEditor()
        {
            selectedRevision = null;
            lblOriginalInfo.Text = Strings.UI_RevisionDetailActiveText;
            lblOriginalInfo.ForeColor = Color.FromArgb(37, 99, 235);
            
            txtOriginalText.Text = Strings.UI_EmptyStr;
            txtCritique.Text = Strings.UI_EmptyStr;
            txtSolutionText.Text = Strings.UI_EmptyStr;
            btnFetchComment.Enabled = false;
        }

        /// <summary>
        /// A full reload: manual entries and unapplied results are lost, and the first visible row
        /// is selected again.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadActiveDocumentRevisions();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        // Pilih teks yang dikomentari di dokumen Word
        private void btnFetchComment_Click(object sender, EventArgs e)
        {
            // Selects the commented passage in Word and brings the Word window forward so the user
            // sees it; failures are shown as a warning box.
            if (selectedRevision == null) return;

            try
            {
                if (selectedRevision.Comment != null && selectedRevision.Comment.Scope != null)
                {
                    selectedRevision.Comment.Scope.Select();
                    if (wordApp != null)
                    {
                        wordApp.Activate();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.UI_GoToCommentErr + ex.Message, Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Opens the manual-entry dialog prefilled with the current Word selection, trimmed. On OK
        /// it appends a manual item and selects its row. A failed selection read leaves the prefill
        /// empty.
        /// </summary>
        private void btnEditManual_Click(object sender, EventArgs e)
        {
            string currentSelection = Strings.UI_EmptyStr;
            try
            {
                if (wordApp != null && wordApp.Selection != null && !string.IsNullOrEmpty(wordApp.Selection.Text))
                {
                    currentSelection = wordApp.Selection.Text.Trim();
                }
            }
            catch { }

            using (DialogInputRevisiManual diag = new DialogInputRevisiManual(currentSelection))
            {
                if (diag.ShowDialog(this) == DialogResult.OK)
                {
                    // Index continues after the last item, so with 5 items the manual entry gets
                    // 6. Page 0 shows as the default page, and Comment is null because no Word
                    // comment backs it.
                    RevisionItem newManual = new RevisionItem
                    {
                        Index = revisions.Count + 1,
                        Comment = null,
                        PageNumber = 0,
                        Author = Strings.UI_ManualAuthor,
                        OriginalText = diag.OriginalText,
                        Critique = diag.Critique,
                        IsDone = false,
                        IsManual = true
                    };
                    revisions.Add(newManual);
                    RefreshListView();

                    // Pilih item manual baru
                    foreach (ListViewItem lvi in lvRevisions.Items)
                    {
                        if (lvi.Tag == newManual)
                        {
                            lvi.Selected = true;
                            break;
                        }
                    }

                    lblProgress.Text = Strings.UI_InfoRevisionAdded;
                    lblProgress.ForeColor = Color.FromArgb(22, 101, 52);
                }
            }
        }

        /// <summary>
        /// The prompt must see the user's edits, so the trimmed editor text is copied into the item
        /// before processing; nothing is sent when no item is selected.
        /// </summary>
        private async void btnGenerateSingle_Click(object sender, EventArgs e)
        {
            if (selectedRevision == null)
            {
                MessageBox.Show(Strings.UI_WarningSelectRevisionList, Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            selectedRevision.OriginalText = txtOriginalText.Text.Trim();
            selectedRevision.Critique = txtCritique.Text.Trim();

            await ProcessSingleRevisionAsync(selectedRevision);
        }

        /// <summary>
        /// Asks the AI to rewrite one item and shows the answer in the result box, storing it in
        /// SolutionText; nothing is written to Word until the user applies it. The form stays
        /// blocked for the whole call and is always unblocked in the finally block.
        /// </summary>
        private async Task ProcessSingleRevisionAsync(RevisionItem ri)
        {
            if (ri == null) return;

            // At least one of passage or critique must be non-empty; with both empty, no request
            // is made.
            if (string.IsNullOrEmpty(ri.OriginalText) && string.IsNullOrEmpty(ri.Critique))
            {
                MessageBox.Show(Strings.UI_WarningEmptyParams, 
                    Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string provider = cmbProvider.SelectedItem != null ? cmbProvider.SelectedItem.ToString() : Strings.UI_ProviderCloudKeyword;
            string customKey = txtGeminiApiKey.Text.Trim();

            // Blocking also puts a placeholder in the result box, so every branch below writes the
            // result box itself.
            SetUIBlocked(true, Strings.UI_SetProgressWaiting);

            try
            {
                string systemPrompt = Strings.UI_AiSystemPromptWord;

                string customKeyValue = Strings.UI_EmptyStr;
                // The provider label is matched by substring, so any item whose text contains the
                // cloud keyword uses the default-provider wording.
                if (provider.Contains(Strings.UI_ProviderCloudKeyword))
                    customKeyValue = Strings.UI_PromptDefaultProvider;
                else
                    customKeyValue = Strings.UI_PromptActiveProvider + provider;
                
                // The four format slots take the cleaned passage, the cleaned critique, the
                // provider wording and an optional custom-key line that is left empty when no key
                // was typed.
                string promptUser = string.Format(Strings.UI_AiPromptUserRevisionRefactor,
                    SanitizeString(ri.OriginalText),
                    SanitizeString(ri.Critique),
                    customKeyValue,
                    string.IsNullOrEmpty(customKey) ? Strings.UI_EmptyStr : Strings.UI_PromptCustomKey + SanitizeString(customKey));

                string text = await PintasLicenseManager.CallAiAsync(promptUser, systemPrompt, 50000);

                // A null or empty reply counts as a generation failure and leaves the item's
                // stored solution unchanged.
                if (!string.IsNullOrEmpty(text))
                {
                    string solutionValue = text.Trim();
                    
                    // Clean markdown wrappers if accidentally included
                    if (solutionValue.StartsWith(Constants.BACKTICK) && solutionValue.EndsWith(Constants.BACKTICK))
                    {
                        int newLinePos = solutionValue.IndexOf(Constants.CHAR_NEWLINE);
                        // The upper bound keeps the substring length, Length minus newline
                        // position minus 4, from going negative; a reply with no newline is kept
                        // as it is.
                        if (newLinePos > 0 && newLinePos < solutionValue.Length - 3)
                        {
                            solutionValue = solutionValue.Substring(newLinePos + 1, solutionValue.Length - newLinePos - 4).Trim();
                        }
                    }

                    ri.SolutionText = solutionValue;
                    txtSolutionText.Text = solutionValue;
                    txtSolutionText.ForeColor = Color.FromArgb(15, 23, 42);

                    lblProgress.Text = Strings.UI_InfoAIRefactorSuccess;
                    lblProgress.ForeColor = Color.FromArgb(22, 101, 52);
                }
                else
                {
                    txtSolutionText.Text = Strings.UI_EmptyStr;
                    lblProgress.Text = Strings.UI_AIGenErr;
                    lblProgress.ForeColor = Color.Red;
                }
            }
            catch (Exception ex)
            {
                txtSolutionText.Text = Strings.UI_EmptyStr;
                lblProgress.Text = Strings.UI_ConnectingAIErr + ex.Message;
                lblProgress.ForeColor = Color.Red;
            }
            finally
            {
                // An empty status text makes SetUIBlocked leave the success or error message
                // written above in place.
                SetUIBlocked(false, Strings.UI_EmptyStr);
            }
        }

        /// <summary>
        /// Applies the selected item; with no selection, a warning box is shown.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            ApplyRevisionToDoc(selectedRevision);
        }

        /// <summary>
        /// Writes the result box's current text into Word, marks the item done and stores the text.
        /// A document comment gets a reply, a done flag and its passage replaced. A manual item
        /// replaces whatever is selected in Word at that moment.
        /// </summary>
        private void ApplyRevisionToDoc(RevisionItem ri)
        {
            if (ri == null)
            {
                MessageBox.Show(Strings.UI_WarningSelectRevisionList, Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Reads the editor rather than ri.SolutionText, so hand edits are applied and an empty
            // editor stops the action.
            string solutionValue = txtSolutionText.Text.Trim();
            if (string.IsNullOrEmpty(solutionValue))
            {
                MessageBox.Show(Strings.UI_WarningGenerateSolution, Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                if (!ri.IsManual && ri.Comment != null)
                {
                    // --- A. ADD REPLY AS SINGLE LINE ---
                    Microsoft.Office.Interop.Word.Comment c = ri.Comment;
                    // Each of the three Word steps has its own catch, so a failed reply or done
                    // flag does not stop the passage replacement, and the item is still marked
                    // done locally.
                    try
                    {
                        // The reply is capped at 90 characters: longer text keeps 87 characters
                        // plus an ellipsis, so a 120-character result yields 87 characters and the
                        // ellipsis.
                        string shortReply = solutionValue.Length > 90 ? solutionValue.Substring(0, 87) + Constants.ELLIPSIS : solutionValue;
                        c.Replies.Add(c.Range, Strings.UI_ReplyPrefix + shortReply + Strings.UI_ReplySuffix);
                    }
                    catch { }

                    // --- B. MARK DONE ---
                    try { c.Done = true; } catch { }

                    // --- C. REPLACE TEXT ---
                    try
                    {
                        // The whole anchored passage is overwritten with the full, untruncated
                        // result.
                        if (c.Scope != null)
                            c.Scope.Text = solutionValue;
                    }
                    catch { }
                }
                else if (ri.IsManual)
                {
                    // Jika entri manual, ganti seleksi aktif di kursor Word
                    try
                    {
                        // Manual items have no anchor, so the text replaces the live Word
                        // selection, whatever the cursor has selected now.
                        if (wordApp != null && wordApp.Selection != null)
                        {
                            wordApp.Selection.Text = solutionValue;
                        }
                    }
                    catch { }
                }

                // Set even if the Word steps above failed silently, so the row turns completed
                // regardless.
                ri.IsDone = true;
                ri.SolutionText = solutionValue;

                RefreshListView();
                lblProgress.Text = Strings.UI_InfoApplySuccess;
                lblProgress.ForeColor = Color.FromArgb(22, 101, 52);
            }
            catch (Exception ex)
            {
                lblProgress.Text = Strings.UI_ApplyErr + ex.Message;
                lblProgress.ForeColor = Color.Red;
                MessageBox.Show(Strings.UI_ApplyErr + ex.Message, Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSaveOnly_Click(object sender, EventArgs e)
        {
            SaveOnlyRevisionToDoc(selectedRevision);
        }

        /// <summary>
        /// Posts the result as a reply and marks the comment done, but leaves the document passage
        /// unchanged; an empty editor falls back to a default reply text. Manual items are only
        /// flagged done locally, and SolutionText is not updated.
        /// </summary>
        private void SaveOnlyRevisionToDoc(RevisionItem ri)
        {
            if (ri == null)
            {
                return;
            }

            string solutionValue = txtSolutionText.Text.Trim();
            if (string.IsNullOrEmpty(solutionValue))
            {
                solutionValue = Strings.UI_SaveOnlyDefaultReply;
            }

            try
            {
                if (!ri.IsManual && ri.Comment != null)
                {
                    // --- ADD REPLY ---
                    Microsoft.Office.Interop.Word.Comment c = ri.Comment;
                    // The full text is sent without truncation, and this call has no own catch, so
                    // a failure goes to the error box and the item is not marked done.
                    c.Replies.Add(c.Range, solutionValue);

                    // --- MARK DONE ---
                    try { c.Done = true; } catch { }
                }

                ri.IsDone = true;

                RefreshListView();
                lblProgress.Text = Strings.UI_InfoSaveOnlySuccess;
                lblProgress.ForeColor = Color.FromArgb(22, 101, 52);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.UI_SaveOnlyErr + ex.Message, Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnReject_Click(object sender, EventArgs e)
        {
            RejectRevisionInDoc(selectedRevision);
        }

        /// <summary>
        /// Closes an item without any reply or text change: the Word comment's done flag and the
        /// local flag are set, and the row is redrawn.
        /// </summary>
        private void RejectRevisionInDoc(RevisionItem ri)
        {
            if (ri == null)
            {
                return;
            }

            try
            {
                if (!ri.IsManual && ri.Comment != null)
                {
                    // A failure to set the Word flag is swallowed, so the item still becomes done
                    // locally.
                    try { ri.Comment.Done = true; } catch { }
                }

                ri.IsDone = true;

                RefreshListView();
                lblProgress.Text = Strings.UI_InfoCommentRemoved;
                lblProgress.ForeColor = Color.FromArgb(22, 101, 52);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.UI_RejectErr + ex.Message, Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // --- GENERATE ALL PENDING ---
        private async void btnGenerateAll_Click(object sender, EventArgs e)
        {
            // Tandai revisi informasional sebagai selesai
            foreach (RevisionItem r in revisions)
            {
                // Informational items are closed first, in Word too where a comment exists, so
                // they never reach the AI and the later pending count excludes them.
                if (r.IsInformational && !r.IsDone)
                {
                    r.IsDone = true;
                    try { if (r.Comment != null) r.Comment.Done = true; } catch { }
                }
            }

            // Pending means not done and not informational; manual items qualify too, but with no
            // Comment their results are stored only in SolutionText and never written to Word.
            List<RevisionItem> pendingList = new List<RevisionItem>();
            foreach (RevisionItem r in revisions)
            {
                if (!r.IsDone && !r.IsInformational)
                {
                    pendingList.Add(r);
                }
            }

            // With nothing pending, the list is refreshed to show the informational items just
            // closed, and an information box ends the run.
            if (pendingList.Count == 0)
            {
                RefreshListView();
                MessageBox.Show(Strings.UI_InfoAllPerfect, Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            DialogResult confirm = MessageBox.Show(
                string.Format(Strings.UI_ConfirmGenerateAll, pendingList.Count),
                Strings.UI_ConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Anything but Yes cancels; the informational items closed above stay closed.
            if (confirm != DialogResult.Yes) return;

            // Blokir & Loading State UI
            SetUIBlocked(true, Strings.UI_ProgressBatchWaiting);
            // SetUIBlocked does not cover this button, so it is disabled here and its text is
            // reused as a progress counter.
            btnGenerateAll.Enabled = false;
            btnGenerateAll.Text = string.Format(Strings.UI_StatusBatchProofreading, pendingList.Count);

            int successCount = 0;
            int errCount = 0;

            try
            {
                try
                {
                    // Bubungan pemanggilan AI berurutan per item
                    for (int i = 0; i < pendingList.Count; i++)
                    {
                        // Items run strictly one after another: each await finishes before the
                        // next request, so replies are written in list order and only one request
                        // is open at a time.
                        RevisionItem ri = pendingList[i];

                        try
                        {
                            btnGenerateAll.Text = string.Format(Strings.UI_StatusBatchProgress, i + 1, pendingList.Count);
                            lblProgress.Text = string.Format(Strings.UI_StatusBatchProcessing, i + 1, pendingList.Count, ri.PageNumber);
                            lblProgress.ForeColor = Color.FromArgb(217, 119, 6);
                            
                            txtSolutionText.Text = string.Format(Strings.UI_StatusBatchGenerating, i + 1, pendingList.Count, ri.Critique);
                            // Processes pending window messages so the progress text repaints
                            // before the next request.
                            System.Windows.Forms.Application.DoEvents(); // Render UI sementara menunggu koneksi internet

                            // Cleaned text is capped at 1800 characters for the passage and 800
                            // for the critique, with a marker appended after a cut; a
                            // 2000-character passage sends its first 1800 characters plus the
                            // marker.
                            string origText = SanitizeString(ri.OriginalText);
                            string critiq = SanitizeString(ri.Critique);
                            
                            // Amankan ukuran prompt agar tidak timeout jika teks terlalu panjang (maksimal 1800 karakter base + 800 karakter catatan)
                            string safeOrig = origText.Length > 1800 ? origText.Substring(0, 1800) + Strings.UI_EllipsisJson : origText;
                            string safeCrit = critiq.Length > 800 ? critiq.Substring(0, 800) + Strings.UI_EllipsisJson : critiq;

                            string systemPrompt = Strings.UI_AiSystemPromptBatch;
                            string promptUser = string.Format(Strings.UI_AiPromptUserRevisionBatch, safeOrig, safeCrit);

                            // Asinkroneksekusi berurutan (1 per 1)
                            string aiResponse = await PintasLicenseManager.CallAiAsync(promptUser, systemPrompt, 45000);
                            string text = aiResponse;

                            // An empty reply counts as neither success nor error, so the item
                            // stays pending and the totals can add up to less than the list size.
                            if (!string.IsNullOrEmpty(text))
                            {
                                string solutionValue = text.Trim();
                                
                                // Same fence stripping as in ProcessSingleRevisionAsync: the first
                                // line and the last three characters are dropped.
                                if (solutionValue.StartsWith(Constants.BACKTICK) && solutionValue.EndsWith(Constants.BACKTICK))
                                {
                                    int newLinePos = solutionValue.IndexOf(Constants.CHAR_NEWLINE);
                                    if (newLinePos > 0 && newLinePos < solutionValue.Length - 3)
                                    {
                                        solutionValue = solutionValue.Substring(newLinePos + 1, solutionValue.Length - newLinePos - 4).Trim();
                                    }
                                }

                                ri.SolutionText = solutionValue;

                                // APPLY LANGSUNG KE DOKUMEN WORD
                                if (ri.Comment != null)
                                {
                                    try
                                    {
                                        // Same 90-character cap as a single apply, with a
                                        // batch-specific reply prefix.
                                        string shortReply = solutionValue.Length > 90 ? solutionValue.Substring(0, 87) + Constants.ELLIPSIS : solutionValue;
                                        ri.Comment.Replies.Add(ri.Comment.Range, Strings.UI_SolutionRevisionReplyFmt + shortReply + Strings.UI_ReplySuffix);
                                    }
                                    catch { }

                                    try { ri.Comment.Done = true; } catch { }
                                    try
                                    {
                                        // Replaces the anchored passage with the full result, as
                                        // in ApplyRevisionToDoc.
                                        if (ri.Comment.Scope != null)
                                            ri.Comment.Scope.Text = solutionValue;
                                    }
                                    catch { }
                                }

                                ri.IsDone = true;
                                successCount++;
                            }
                        }
                        catch (Exception ex)
                        {
                            errCount++;
                            // A per-item failure is counted and its message is kept as the item's
                            // solution text, and the loop moves on to the next item.
                            ri.SolutionText = Strings.UI_ErrGenerateSolErr + ex.Message + Constants.CHAR_BACKTICK;
                        }
                    }

                    // Perbarui ListView status menjadi Completed ✅
                    RefreshListView();

                    // A clean run reports successes out of the pending count; otherwise it reports
                    // both counts as a warning.
                    if (errCount == 0)
                    {
                        lblProgress.Text = string.Format(Strings.UI_SuccessBatchProcessed, successCount);
                        lblProgress.ForeColor = Color.FromArgb(22, 101, 52);
                        MessageBox.Show(string.Format(Strings.UI_InfoBatchSuccessFmt, successCount, pendingList.Count), Strings.UI_InfoBatchSuccess, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        lblProgress.Text = string.Format(Strings.UI_BatchWithErrFmt, successCount, errCount);
                        lblProgress.ForeColor = Color.FromArgb(217, 119, 6);
                        MessageBox.Show(string.Format(Strings.UI_WarningBatchResultFmt, successCount, errCount), Strings.UI_InfoBatchSuccess, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures outside the per-item handler, such as an error while
                    // refreshing the list.
                    lblProgress.Text = Strings.UI_BatchErr + ex.Message;
                    lblProgress.ForeColor = Color.Red;
                }
            }
            finally
            {
                // Unblokir UI
                SetUIBlocked(false, Strings.UI_EmptyStr);
                // Always restores the button's text, colour and enabled state, even when the batch
                // failed.
                btnGenerateAll.Enabled = true;
                btnGenerateAll.Text = Strings.UI_BtnGenerateAllPending;
                btnGenerateAll.BackColor = Color.FromArgb(217, 119, 6);
            }
        }

        /// <summary>
        /// Prepares text for prompts and display: CR, LF and tab are kept, vertical tabs become
        /// newlines, and any other character below the space constant is dropped. The result is
        /// then trimmed. Null or empty input gives the empty-string constant, so callers never
        /// receive null.
        /// </summary>
        private static string SanitizeString(string input)
        {
            if (string.IsNullOrEmpty(input)) return Strings.UI_EmptyStr;
            StringBuilder cleaned = new StringBuilder(input.Length);
            foreach (char c in input)
            {
                if (c == Constants.CHAR_CR || c == Constants.CHAR_NEWLINE || c == Constants.CHAR_TAB)
                {
                    cleaned.Append(c);
                }
                else if (c == Constants.CHAR_VTAB)
                {
                    // Word uses the vertical tab for manual line breaks, so it becomes a newline
                    // instead of being dropped.
                    cleaned.Append(Constants.CHAR_NEWLINE);
                }
                else if (c >= Constants.CHAR_SPACE) // Abaikan karakter kontrol ASCII ilegal XML
                {
                    cleaned.Append(c);
                }
            }
            return cleaned.ToString().Trim();
        }

        // Analisis seksi aktif dengan AI lalu sisipkan hasilnya sebagai komentar
        private async void btnExportMatrix_Click(object sender, EventArgs e)
        {
            // Gathers a section text and an optional chapter heading, asks the AI to review them,
            // and inserts the answer as a new Word comment. It does nothing while another AI
            // request is running.
            if (isBlocked) return;

            string comment = Strings.UI_EmptyStr;
            string header = Strings.UI_EmptyStr;

            if (selectedRevision != null && !string.IsNullOrEmpty(selectedRevision.OriginalText))
            {
                // The selected item's passage, capped at 120 characters, is the first choice for
                // the section text.
                comment = selectedRevision.OriginalText.Length > 120 ? selectedRevision.OriginalText.Substring(0, 120) : selectedRevision.OriginalText;
            }

            // Tangkap teks seksi dan judul BAB dari posisi kursor Word
            try
            {
                if (wordApp != null && wordApp.Documents.Count > 0)
                {
                    Microsoft.Office.Interop.Word.Selection sel = wordApp.Selection;
                    if (sel != null)
                    {
                        // Only the first paragraph of the selection is inspected; if its style
                        // name contains one of the heading keywords, that paragraph's text
                        // replaces the section text.
                        Microsoft.Office.Interop.Word.Range para = sel.Paragraphs[1].Range;
                        string styleName = Strings.UI_EmptyStr;
                        // If the style cannot be read, its name stays empty and the paragraph is
                        // not treated as a heading.
                        try { styleName = ((Microsoft.Office.Interop.Word.Style)para.ParagraphFormat.Style).NameLocal; } catch { }
                        if (styleName.ToLower().Contains(Strings.UI_KW_Heading1) || styleName.ToLower().Contains(Strings.UI_KW_Heading) || styleName.ToLower().Contains(Strings.UI_KW_Judul) || styleName.ToLower().Contains(Strings.UI_KW_Pasal))
                        {
                            // Trailing CR, LF and BELL characters are removed; Word leaves these
                            // at the end of paragraph and table-cell text.
                            comment = (para.Text ?? Strings.UI_EmptyStr).Trim().TrimEnd(Constants.CHAR_CR, Constants.CHAR_NEWLINE, Constants.CHAR_BELL);
                        }

                        try
                        {
                            Microsoft.Office.Interop.Word.Document doc = wordApp.ActiveDocument;
                            object startPos = 0;
                            object endPos = sel.Range.Start;
                            // Builds a range from the document start to the selection start, so
                            // only paragraphs before the cursor are searched for the chapter
                            // heading.
                            Microsoft.Office.Interop.Word.Range rangeBeforeSelection = doc.Range(ref startPos, ref endPos);
                            
                            // Walking backwards finds the nearest preceding chapter-style or
                            // heading-1 paragraph; if none is found, the header stays empty.
                            for (int i = rangeBeforeSelection.Paragraphs.Count; i >= 1; i--)
                            {
                                string pStyle = Strings.UI_EmptyStr;
                                try { pStyle = ((Microsoft.Office.Interop.Word.Style)rangeBeforeSelection.Paragraphs[i].Range.ParagraphFormat.Style).NameLocal; } catch { }
                                
                                if (pStyle.ToLower().Contains(Strings.UI_KW_ChapterStyle) || pStyle == Strings.UI_HEADING_1)
                                {
                                    header = (rangeBeforeSelection.Paragraphs[i].Range.Text ?? Strings.UI_EmptyStr).Trim().TrimEnd(Constants.CHAR_CR, Constants.CHAR_NEWLINE, Constants.CHAR_BELL);
                                    break; // Header BAB ditemukan
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }

            // Jika teks seksi masih kosong, minta input manual
            if (string.IsNullOrWhiteSpace(comment))
            {
                // The dialog is shown only when neither the selected item nor the cursor gave any
                // text; Cancel aborts without a message.
                using (DialogInputSeksi diag = new DialogInputSeksi())
                {
                    if (diag.ShowDialog(this) != DialogResult.OK)
                    {
                        return; // Batal
                    }
                    comment = diag.GetSectionText();
                    header = diag.GetGuidance();
                }
            }

            // The dialog can still return empty text, and that ends here with a warning.
            if (string.IsNullOrWhiteSpace(comment))
            {
                MessageBox.Show(Strings.UI_WarningSelectContent, Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            comment = SanitizeString(comment);
            header = SanitizeString(header);

            // The status line and the placeholder show the section text, and DoEvents repaints
            // them before the request starts.
            SetUIBlocked(true, string.Format(Strings.UI_ProgressFetchingComment, comment));
            btnExportMatrix.Enabled = false;
            txtSolutionText.Text = string.Format(Strings.UI_PlaceholderFetchingComment, comment);
            System.Windows.Forms.Application.DoEvents();

            try
            {
                try
                {
                    string systemPrompt = Strings.UI_AiSystemPromptMentor;
                    // Guidance is included only when a chapter heading was found or entered.
                    string guidance = string.IsNullOrEmpty(header) ? Strings.UI_EmptyStr : string.Format(Strings.UI_GuidanceSectionPromptFmt, header);

                    string promptUser = string.Format(Strings.UI_AiPromptUserCommentTemplate,
                        guidance, 
                        comment);

                    string aiResponse = await PintasLicenseManager.CallAiAsync(promptUser, systemPrompt, 50000);
                    string text = aiResponse;

                    // A reply that begins with the error prefix is handled like an empty reply, so
                    // error text from the AI layer is not inserted as a comment.
                    if (!string.IsNullOrEmpty(text) && !text.StartsWith(Strings.UI_Err))
                    {
                        string solutionValue = text.Trim();
                        
                        txtSolutionText.Text = string.Format(Strings.UI_FetchProcessedTemplateFmt
                            + (string.IsNullOrEmpty(header) ? Strings.UI_EmptyStr : Strings.UI_FetchGuidancePrefix + header + Strings.UI_FetchGuidanceSuffix)
                            + Strings.UI_FetchResultBodyFmt, comment, solutionValue);
                        txtSolutionText.ForeColor = Color.FromArgb(15, 23, 42);

                        // Sisipkan hasil analisis sebagai komentar baru di Word
                        bool isInserted = false;
                        try
                        {
                            if (wordApp != null && wordApp.Documents.Count > 0)
                            {
                                Microsoft.Office.Interop.Word.Document doc = wordApp.ActiveDocument;
                                Microsoft.Office.Interop.Word.Range targetRange = null;

                                // PRIORITAS 1: Jika revisi tersedia, gunakan teks yang dikomentari aslinya
                                if (selectedRevision != null && selectedRevision.Comment != null && selectedRevision.Comment.Scope != null)
                                {
                                    targetRange = selectedRevision.Comment.Scope;
                                }
                                else
                                {
                                    // PRIORITAS 2: Jika tidak ada revisi terpilih, gunakan paragraf aktif kursor
                                    try
                                    {
                                        targetRange = wordApp.Selection.Paragraphs[1].Range;
                                    }
                                    catch { }
                                    if (targetRange == null)
                                    {
                                        try { targetRange = wordApp.Selection.Range; } catch { }
                                    }
                                }

                                if (targetRange != null)
                                {
                                    // Comments.Add takes the text by ref object, so the formatted
                                    // string is boxed into an object variable first.
                                    object newComment = string.Format(Strings.UI_DetailFetchCommentTemplateFmt, comment, solutionValue);
                                    doc.Comments.Add(targetRange, ref newComment);
                                    isInserted = true;
                                }
                            }
                        }
                        catch { }

                        string insertStatus = isInserted ? Strings.UI_StatusSavedToHistory : Strings.UI_StatusClipboardFallback;
                        lblProgress.Text = insertStatus;
                        lblProgress.ForeColor = Color.FromArgb(22, 101, 52);
                    }
                    else
                    {
                        // A null reply shows the no-response text in place of the missing error
                        // message.
                        string errOut = text ?? Strings.UI_ErrNoAiResponse;
                        txtSolutionText.Text = Strings.UI_ErrX + errOut;
                        lblProgress.Text = Strings.UI_ProviderGeminiErr;
                        lblProgress.ForeColor = Color.Red;
                    }
                }
                catch (Exception ex)
                {
                    txtSolutionText.Text = Strings.UI_ConnectionErrPrefix + ex.Message;
                    lblProgress.Text = Strings.UI_FetchAIErr + ex.Message;
                    lblProgress.ForeColor = Color.Red;
                }
            }
            finally
            {
                SetUIBlocked(false, Strings.UI_EmptyStr);
                // The finally block always unblocks the form and re-enables this button, even
                // after a failure.
                btnExportMatrix.Enabled = true;
            }
        }

        /// <summary>
        /// Hands the work to the add-in's ExportRevisionMatrix; any exception it raises is shown in
        /// an error box and leaves the form open.
        /// </summary>
        private void btnExportSarang_Click(object sender, EventArgs e)
        {
            try
            {
                TaskPaneAddin.Instance.ExportRevisionMatrix();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Strings.UI_ErrExcelFailed + ex.Message, Strings.UI_TitleSystem, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Central lock for AI calls: sets isBlocked and enables or disables the action buttons and
        /// the list together. It shows the marquee bars and the wait cursor, and makes the result
        /// box read-only. It leaves alone the batch, export, close and fetch buttons and the filter
        /// box.
        /// </summary>
        private void SetUIBlocked(bool blocked, string statusText)
        {
            isBlocked = blocked;
            btnGenerateSingle.Enabled = !blocked;
            btnApply.Enabled = !blocked;
            btnSaveOnly.Enabled = !blocked;
            btnReject.Enabled = !blocked;
            btnRefresh.Enabled = !blocked;
            btnEditManual.Enabled = !blocked;
            if (btnExportMatrix != null) btnExportMatrix.Enabled = !blocked;
            lvRevisions.Enabled = !blocked;
            
            cloudProgressBar.Visible = blocked;
            if (progressBar != null) progressBar.Visible = blocked;
            if (blocked)
            {
                this.UseWaitCursor = true;
                btnGenerateSingle.Text = Strings.UI_PanelProccessingAI;
                btnGenerateSingle.BackColor = Color.FromArgb(217, 119, 6);
                btnGenerateSingle.ForeColor = Color.White;
                // Blocking overwrites the result box with a placeholder, so callers must write
                // their outcome after blocking; unblocking does not restore the box's text.
                txtSolutionText.Text = Strings.UI_StatusAnalyzingAlternative;
                txtSolutionText.ForeColor = Color.FromArgb(100, 116, 139);
                txtSolutionText.ReadOnly = true;
            }
            else
            {
                this.UseWaitCursor = false;
                btnGenerateSingle.Text = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(Strings.UI_BtnGenerateSingle));
                btnGenerateSingle.BackColor = Color.FromArgb(37, 99, 235);
                btnGenerateSingle.ForeColor = Color.White;
                txtSolutionText.ForeColor = Color.FromArgb(15, 23, 42);
                txtSolutionText.ReadOnly = false;
            }
            // An empty status text leaves the status line as it is, which lets finally blocks
            // unblock without erasing the result message.
            if (!string.IsNullOrEmpty(statusText))
            {
                lblProgress.Text = statusText;
                lblProgress.ForeColor = blocked ? Color.FromArgb(217, 119, 6) : Color.FromArgb(37, 99, 235);
            }
        }

        /// <summary>
        /// Only the view changes; the item list and the Word document are not touched.
        /// </summary>
        private void chkHideDone_CheckedChanged(object sender, EventArgs e)
        {
            RefreshListView();
        }
    }
}
