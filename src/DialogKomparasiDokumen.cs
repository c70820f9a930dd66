/*
 * Lets the user pick an older and a newer Word file on disk and produces Word's comparison of them
 * in a new document. The constructor builds fixed-position controls and then tries to prefill the
 * older path from the active document; the browse buttons fill either read-only path box.
 * BtnRunComparison_Click validates both paths and opens each file through OpenForComparison. It
 * can stop on pending tracked changes, then runs CompareDocuments, accepts the insertions or
 * deletions the user chose to hide, activates the result and closes the dialog. Documents this run
 * opened are closed again without saving once it ends, whatever the outcome.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AsistenSkripsi.TaskPane
{
    public partial class DialogKomparasiDokumen : Form
    {
        /// <summary>
        /// Read-only, so it changes only through the browse buttons, BtnUseActive_Click or
        /// AutoDetectActiveDocument; the comparison reads both path boxes trimmed.
        /// </summary>
        private TextBox txtLamaPath;
        private TextBox txtBaruPath;
        /// <summary>
        /// Checked by default. Unchecking this box or the next makes the comparison accept every
        /// revision of that type in the result, so those changes no longer show as marks.
        /// </summary>
        private CheckBox chkShowAdded;
        private CheckBox chkShowDeleted;
        /// <summary>
        /// Unchecked by default; while unchecked, any existing tracked change in either input
        /// document blocks the comparison.
        /// </summary>
        private CheckBox chkIgnoreTracked;
        /// <summary>
        /// Status line under the options; its text is replaced whenever the active document is
        /// taken as the older file.
        /// </summary>
        private Label lblBaruSource;
        private Button btnRunComparison;
        private Button btnUseActive;
        private Button btnBrowseLama;
        private Button btnBrowseBaru;
        private Button btnCancel;

        /// <summary>
        /// Order matters: the controls must exist before AutoDetectActiveDocument writes into
        /// txtLamaPath and lblBaruSource.
        /// </summary>
        public DialogKomparasiDokumen()
        {
            InitComponents();
            AutoDetectActiveDocument();
        }

        private void InitComponents()
        {
            // All controls below use absolute coordinates inside a fixed, non-resizable form, so
            // moving or resizing one usually means adjusting its neighbours too.
            this.Text = DocTools.Ax("T29ja+YPAOAVyPaOD5vIjw==");
            this.Size = new Size(620, 520);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9f, FontStyle.Regular);
            this.BackColor = Color.FromArgb(248, 250, 252);

            // Header
            Panel pnlTop = new Panel
            {
                Dock = DockStyle.Top,
                Height = 65,
                BackColor = Color.FromArgb(30, 64, 175)
            };

            Label lblHeader = new Label
            {
                Text = DocTools.Ax("PxTDCYjUM7E/XF98DjSS49Bm6KglF6jK0XiKhLSdrcY="),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 11.5f, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(16, 12),
                AutoSize = true
            };

            Label lblDesc = new Label
            {
                Text = DocTools.Ax("u4/oQjRrgJNHC9HeJqzdday+SyuPTBpeRUBXrHHX7eiBz7avzgH+f/yhlCuzhylE"),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 8.5f, FontStyle.Regular),
                ForeColor = Color.FromArgb(219, 234, 254),
                Location = new Point(18, 36),
                AutoSize = true
            };

            pnlTop.Controls.Add(lblHeader);
            pnlTop.Controls.Add(lblDesc);
            this.Controls.Add(pnlTop);

            // Main Panel
            Panel pnlMain = new Panel
            {
                Location = new Point(16, 75),
                Size = new Size(572, 385)
            };

            // Step 1: Original (Lama)
            Label lblStep1 = new Label
            {
                Text = DocTools.Ax("4LNIOiqB6iAVZ2QmE8CPUCfMM1KDcR+NDEAp86+jcAaIGZDctZ+rDy97WgrdtCm/"),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new Point(0, 5),
                AutoSize = true
            };
            pnlMain.Controls.Add(lblStep1);

            txtLamaPath = new TextBox
            {
                Location = new Point(2, 26),
                Size = new Size(385, 25),
                ReadOnly = true,
                BackColor = Color.White,
                ForeColor = Color.FromArgb(30, 41, 59)
            };
            pnlMain.Controls.Add(txtLamaPath);

            btnUseActive = new Button
            {
                Text = DocTools.Ax("Qk2iICVR3CXXQFWv6UDTOQ=="),
                Location = new Point(392, 25),
                Size = new Size(110, 27),
                Cursor = Cursors.Hand,
                BackColor = Color.FromArgb(239, 246, 255),
                ForeColor = Color.FromArgb(30, 64, 175),
                FlatStyle = FlatStyle.Flat
            };
            btnUseActive.FlatAppearance.BorderColor = Color.FromArgb(191, 219, 254);
            btnUseActive.Click += new EventHandler(this.BtnUseActive_Click);
            pnlMain.Controls.Add(btnUseActive);

            btnBrowseLama = new Button
            {
                Text = DocTools.Ax("uK0RtQ8tyPYAY4TFOgw5xQ=="),
                Location = new Point(506, 25),
                Size = new Size(65, 27),
                Cursor = Cursors.Hand,
                BackColor = Color.White,
                FlatStyle = FlatStyle.Flat
            };
            btnBrowseLama.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnBrowseLama.Click += new EventHandler(this.BtnBrowseLama_Click);
            pnlMain.Controls.Add(btnBrowseLama);

            // Step 2: Revised (Baru)
            Label lblStep2 = new Label
            {
                Text = DocTools.Ax("bC2K0FPthItMG4MED84EVyUyWrYurp7zVZsIb/At8vmJUjLd2pnZaDpS3kfBcDxi"),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9f, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new Point(0, 68),
                AutoSize = true
            };
            pnlMain.Controls.Add(lblStep2);

            txtBaruPath = new TextBox
            {
                Location = new Point(2, 89),
                Size = new Size(495, 25),
                ReadOnly = true,
                BackColor = Color.White,
                ForeColor = Color.FromArgb(30, 41, 59)
            };
            pnlMain.Controls.Add(txtBaruPath);

            btnBrowseBaru = new Button
            {
                Text = DocTools.Ax("uK0RtQ8tyPYAY4TFOgw5xQ=="),
                Location = new Point(502, 88),
                Size = new Size(69, 27),
                Cursor = Cursors.Hand,
                BackColor = Color.White,
                FlatStyle = FlatStyle.Flat
            };
            btnBrowseBaru.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnBrowseBaru.Click += new EventHandler(this.BtnBrowseBaru_Click);
            pnlMain.Controls.Add(btnBrowseBaru);

            // Options GroupBox
            GroupBox grpOptions = new GroupBox
            {
                Text = DocTools.Ax("PU8iuyWF+cWkHzhdIrpucxsMl+g24TfNvBGpJ9crzNo="),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 8.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(51, 65, 85),
                Location = new Point(2, 130),
                Size = new Size(568, 125)
            };

            chkShowAdded = new CheckBox
            {
                Text = DocTools.Ax("mdozf/yiXlgtmzdwRydfSTqumzoV+PtI2Rr1YC8GY+68M8uOlkiuuHaQZw3UBwHt"),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 8.5f, FontStyle.Regular),
                Location = new Point(14, 25),
                AutoSize = true,
                Checked = true
            };
            grpOptions.Controls.Add(chkShowAdded);

            chkShowDeleted = new CheckBox
            {
                Text = DocTools.Ax("xNgzBr+secmyCIC5UHeocTGWoiFMJIIYxe07a27pmt6zLFxttTVpR6Yj8sZJwKCO"),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 8.5f, FontStyle.Regular),
                Location = new Point(14, 55),
                AutoSize = true,
                Checked = true
            };
            grpOptions.Controls.Add(chkShowDeleted);

            chkIgnoreTracked = new CheckBox
            {
                Text = DocTools.Ax("wWZ7yq05U0/iI+BHXWp2jw7I1T8DveXUf9bkSnA1Z4T7rzH9rNROm3SqmTfXDrxg"),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 8.5f, FontStyle.Regular),
                Location = new Point(14, 85),
                AutoSize = true,
                Checked = false
            };
            grpOptions.Controls.Add(chkIgnoreTracked);

            pnlMain.Controls.Add(grpOptions);

            // Label Status
            lblBaruSource = new Label
            {
                Text = DocTools.Ax("6dXSS5PLJiYAJm5uMtIlazsMl+g24TfNvBGpJ9crzNo="),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 8f, FontStyle.Italic),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(4, 265),
                Size = new Size(564, 30)
            };
            pnlMain.Controls.Add(lblBaruSource);

            // Run button
            btnRunComparison = new Button
            {
                Text = DocTools.Ax("em11KoGg5OCq+V9DGr3fmhqLaqhuoGEQvELwPzEldptty9Zg4zyo14uBfkD89VPz"),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9.5f, FontStyle.Bold),
                ForeColor = Color.White,
                BackColor = Color.FromArgb(234, 88, 12),
                Location = new Point(2, 305),
                Size = new Size(440, 42),
                Cursor = Cursors.Hand,
                FlatStyle = FlatStyle.Flat
            };
            btnRunComparison.FlatAppearance.BorderSize = 0;
            btnRunComparison.Click += new EventHandler(this.BtnRunComparison_Click);
            pnlMain.Controls.Add(btnRunComparison);

            // Cancel button
            btnCancel = new Button
            {
                Text = DocTools.Ax("I97yiXV6C/YMEIzTDjt+eA=="),
                Font = new Font(DocTools.Ax("Goz5WtPlKQkq1zl1a+FJtQ=="), 9f, FontStyle.Regular),
                ForeColor = Color.FromArgb(71, 85, 105),
                BackColor = Color.FromArgb(241, 245, 249),
                Location = new Point(450, 305),
                Size = new Size(120, 42),
                Cursor = Cursors.Hand,
                FlatStyle = FlatStyle.Flat
            };
            btnCancel.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnCancel.Click += new EventHandler(this.BtnCancel_Click);
            pnlMain.Controls.Add(btnCancel);

            this.Controls.Add(pnlMain);
        }

        /// <summary>
        /// Best-effort prefill: any exception, for example from a Word instance that cannot be
        /// reached, is swallowed and the boxes stay as built. The path is taken only when the
        /// active document's FullName exists as a file, so a never-saved document leaves the older
        /// box empty.
        /// </summary>
        private void AutoDetectActiveDocument()
        {
            try
            {
                var wordApp = TaskPaneAddin.WordApp;
                // Checking Count first avoids asking for ActiveDocument when no document is open.
                if (wordApp != null && wordApp.Documents.Count > 0)
                {
                    var doc = wordApp.ActiveDocument;
                    string path = doc.FullName;
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        txtLamaPath.Text = path;
                        lblBaruSource.Text = DocTools.Ax("WrlckY3vuPOGC3oFyDI7IkQNQTVMWF2z3PWZStaPucLlf5Fo5VpKouYZ6pji9TUo");
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same checks as AutoDetectActiveDocument, but every failure is reported in a message box
        /// instead of being ignored.
        /// </summary>
        private void BtnUseActive_Click(object sender, EventArgs e)
        {
            try
            {
                var wordApp = TaskPaneAddin.WordApp;
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    MessageBox.Show(DocTools.Ax("2vnLBSMOXVUzk5BZ0zljDsrla74mtJXeK1BQPfP5uUjeIYfFbKPgBheIjdyfJZac"), DocTools.Up, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                var doc = wordApp.ActiveDocument;
                string path = doc.FullName;
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                {
                    MessageBox.Show(DocTools.Ax("2hbY2PoA2Wjw1ztfouySby01OVnZb7FyT5DZB84j0VtqV/pIY16aYE9OoWYjcWbQ"), DocTools.Up, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                txtLamaPath.Text = path;
                lblBaruSource.Text = DocTools.Ax("JDo9H4h7v+URYhyN4dPCRrs+Cf89hPY8LxeqvdMILQ+hNQQlHYvos9DTg7N8b7+8");
            }
            catch (Exception ex)
            {
                MessageBox.Show(DocTools.Ax("zScevk5n7OQKNtONT/ceaATOX6RAk/EGZWcrAmRVBg8=") + ex.Message, DocTools.Up, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Cancelling the file dialog leaves the current path unchanged; both browse handlers use
        /// the same filter string and differ only in title and target box.
        /// </summary>
        private void BtnBrowseLama_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = DocTools.Ax("pYi7MXxzMecBkuBjzp8/fMM+PaFpUHJg6jZ6nbQJcus=");
                ofd.Filter = DocTools.Ax("Ot0gN4uaJ9lwhZ8WqI1IvA==");
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    txtLamaPath.Text = ofd.FileName;
                }
            }
        }

        private void BtnBrowseBaru_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = DocTools.Ax("HhPI4BzacIOPs2FHY6R3SWsBv05zpYEQojKHLKUBoBs=");
                ofd.Filter = DocTools.Ax("Ot0gN4uaJ9lwhZ8WqI1IvA==");
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    txtBaruPath.Text = ofd.FileName;
                }
            }
        }

        /// <summary>
        /// Closes without comparing and without opening or touching any document.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Checks run before any document is opened: both files must exist, must not be the same
        /// file, and Word must be reachable. An empty path box fails File.Exists, so nothing chosen
        /// means the first warning.
        /// </summary>
        private void BtnRunComparison_Click(object sender, EventArgs e)
        {
            string lamaPath = txtLamaPath.Text.Trim();
            string baruPath = txtBaruPath.Text.Trim();
            if (!File.Exists(lamaPath) || !File.Exists(baruPath))
            {
                MessageBox.Show("Pilih dokumen lama dan dokumen baru terlebih dahulu.", DocTools.Up, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // GetFullPath resolves relative segments, and the case-insensitive compare matches how
            // Windows treats file names, so C:\A\b.docx and c:\a\B.DOCX count as the same file.
            if (string.Equals(Path.GetFullPath(lamaPath), Path.GetFullPath(baruPath), StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("Dokumen lama dan dokumen baru adalah file yang sama.", DocTools.Up, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var wordApp = TaskPaneAddin.WordApp;
            if (wordApp == null)
            {
                MessageBox.Show("Word tidak dapat dihubungi.", DocTools.Up, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Microsoft.Office.Interop.Word.Document docLama = null;
            Microsoft.Office.Interop.Word.Document docBaru = null;
            // These flags stay false unless OpenForComparison reports that it newly opened the
            // document, so the finally block closes only what this click opened.
            bool closeLama = false;
            bool closeBaru = false;
            Cursor = Cursors.WaitCursor;
            try
            {
                docLama = OpenForComparison(wordApp, lamaPath, out closeLama);
                docBaru = OpenForComparison(wordApp, baruPath, out closeBaru);

                // The return below still runs the finally block, so documents opened just for this
                // check are closed again.
                if (!chkIgnoreTracked.Checked && (docLama.Revisions.Count > 0 || docBaru.Revisions.Count > 0))
                {
                    MessageBox.Show("Dokumen masih berisi track changes yang belum diterima atau ditolak. Selesaikan dulu, atau centang \"" + chkIgnoreTracked.Text + "\".", DocTools.Up, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // wdCompareDestinationNew puts the result in a new document, leaving both inputs
                // unchanged; IgnoreAllComparisonWarnings suppresses Word's prompts during the
                // compare.
                Microsoft.Office.Interop.Word.Document hasil = wordApp.CompareDocuments(docLama, docBaru, Microsoft.Office.Interop.Word.WdCompareDestination.wdCompareDestinationNew, IgnoreAllComparisonWarnings: true);

                // Walks from the last revision down to 1 because Revisions is 1-based and
                // accepting one removes it from the collection; counting up would skip the item
                // that slides into the current index. Example: with 3 revisions where 3 and 2 are
                // accepted, i goes 3, 2, 1 and each index is still valid when read.
                for (int i = hasil.Revisions.Count; i >= 1; i--)
                {
                    Microsoft.Office.Interop.Word.Revision rev = hasil.Revisions[i];
                    // Accepting an insertion turns it into plain text and accepting a deletion
                    // removes the text, so either way that change stops being marked in the
                    // result.
                    if ((!chkShowAdded.Checked && rev.Type == Microsoft.Office.Interop.Word.WdRevisionType.wdRevisionInsert)
                        || (!chkShowDeleted.Checked && rev.Type == Microsoft.Office.Interop.Word.WdRevisionType.wdRevisionDelete))
                    {
                        rev.Accept();
                    }
                }

                // The result is activated before the dialog closes; the finally block still runs
                // afterwards and closes only the input documents this click opened, never hasil.
                hasil.Activate();
                Close();
            }
            catch (Exception ex)
            {
                // Any failure from opening, comparing or accepting ends up here and leaves the
                // dialog open for another try.
                MessageBox.Show("Perbandingan gagal: " + ex.Message, DocTools.Up, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // Close errors are swallowed so the cursor is always reset. If opening the newer
                // file throws, closeBaru stays false and only the older file is closed.
                try
                {
                    if (closeBaru) docBaru.Close(Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges);
                    if (closeLama) docLama.Close(Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges);
                }
                catch { }
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reports through opened whether Open added a document, by comparing Documents.Count
        /// before and after. Example: with 2 documents open, opening a new file gives 3 &gt; 2, so
        /// opened is true. When the count does not grow, as when Word hands back a document it
        /// already had open, opened is false and the caller leaves that window open.
        /// </summary>
        private static Microsoft.Office.Interop.Word.Document OpenForComparison(Microsoft.Office.Interop.Word.Application wordApp, string path, out bool opened)
        {
            int before = wordApp.Documents.Count;
            Microsoft.Office.Interop.Word.Document doc = wordApp.Documents.Open(path);
            opened = wordApp.Documents.Count > before;
            return doc;
        }
    }
}
