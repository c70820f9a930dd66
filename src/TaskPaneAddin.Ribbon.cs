/*
 * Runs the add-in's ribbon tab and its commands inside Word. GetCustomUI returns the XML built by
 * BuildRibbonXml, where every button calls OnRibbonAction. That method checks the license state
 * and then switches on the button id to a command method. Several commands here only check that a
 * document is open, show the task pane and queue the real work on the WPF view's dispatcher.
 * Margin, spacing and the fallback paste cleanup edit the document directly inside a single custom
 * undo record. The static WordApp reference and the task pane are shared with the rest of the
 * class, and OnDisconnection clears them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using Extensibility;
using WF = System.Windows.Forms;
using System.Windows.Threading;

namespace AsistenSkripsi.TaskPane
{
    public partial class TaskPaneAddin : IDTExtensibility2, Office.ICustomTaskPaneConsumer, Office.IRibbonExtensibility
    {
        /// <summary>
        /// Maps an int key to one custom task pane. A Dictionary holds a single value per key, so
        /// Add with a key that is already present throws instead of replacing the pane.
        /// </summary>
        private Dictionary<int, Office.CustomTaskPane> taskPanesByWindow = new Dictionary<int, Office.CustomTaskPane>();

        /// <summary>
        /// Shows the task pane, then switches the sidebar view to the proposal generator. The view
        /// comes from GetActiveWpfView, or from SidebarWpfView.CurrentView when that returns null.
        /// If both are null, only the pane is shown and the result is still "OK". Any exception is
        /// shown in a message box and returned as "ERR: " followed by its message.
        /// </summary>
        public string ShowProposalBuilderDialog()
        {
            try
            {
                ShowTaskPane();
                var viewModel = GetActiveWpfView() ?? SidebarWpfView.CurrentView;
                if (viewModel != null)
                {
                    // CheckAccess is true only on the view's own dispatcher thread, where the
                    // switch can run at once. From any other thread the switch is queued with
                    // BeginInvoke and runs later, so "OK" can be returned before the view has
                    // changed.
                    if (viewModel.Dispatcher.CheckAccess())
                        viewModel.SwitchToProposalGenerator();
                    else
                        viewModel.Dispatcher.BeginInvoke(new System.Action(() => viewModel.SwitchToProposalGenerator()));
                }
                return "OK";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Gagal membuka form Proposal KTI: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "ERR: " + ex.Message;
            }
        }

        /// <summary>
        /// Same steps and fallbacks as ShowProposalBuilderDialog, ending in SwitchToJudulGenerator.
        /// </summary>
        public string ShowJudulGeneratorDialog()
        {
            try
            {
                ShowTaskPane();
                var viewModel = GetActiveWpfView() ?? SidebarWpfView.CurrentView;
                if (viewModel != null)
                {
                    if (viewModel.Dispatcher.CheckAccess())
                        viewModel.SwitchToJudulGenerator();
                    else
                        viewModel.Dispatcher.BeginInvoke(new System.Action(() => viewModel.SwitchToJudulGenerator()));
                }
                return "OK";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Gagal membuka Judul Generator: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "ERR: " + ex.Message;
            }
        }

        /// <summary>
        /// Same steps and fallbacks as ShowProposalBuilderDialog, ending in
        /// SwitchToOutlineGenerator.
        /// </summary>
        public string ShowOutlineGeneratorDialog()
        {
            try
            {
                ShowTaskPane();
                var viewModel = GetActiveWpfView() ?? SidebarWpfView.CurrentView;
                if (viewModel != null)
                {
                    if (viewModel.Dispatcher.CheckAccess())
                        viewModel.SwitchToOutlineGenerator();
                    else
                        viewModel.Dispatcher.BeginInvoke(new System.Action(() => viewModel.SwitchToOutlineGenerator()));
                }
                return "OK";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Gagal membuka Outline Generator: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "ERR: " + ex.Message;
            }
        }

        /// <summary>
        /// Word event handler that re-runs EnsureShortcutsActive each time an existing document is
        /// opened.
        /// </summary>
        private void OnDocumentOpen(Word.Document doc)
        {
            this.EnsureShortcutsActive();
        }

        /// <summary>
        /// Counterpart of OnDocumentOpen for newly created documents.
        /// </summary>
        private void OnNewDocument(Word.Document doc)
        {
            this.EnsureShortcutsActive();
        }

        /// <summary>
        /// Runs before Word closes a document. Setting a template's Saved flag tells Word it has no
        /// unsaved changes, so Word does not offer to save it. cancel is never set, so the close
        /// always goes ahead, and any COM error is swallowed without reaching Word.
        /// </summary>
        private static void OnDocumentBeforeClose(Word.Document doc, ref bool cancel)
        {
            try
            {
                foreach (Word.Template template in ((Word._Application)WordApp).Templates)
                {
                    // The match is a case-insensitive substring test, so both "Normal.dotm" and
                    // any other template whose name merely contains "normal" are marked as saved.
                    if (template.Name.IndexOf("Normal", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        template.Saved = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Turns a COM return value into a string array. null gives an empty array, and a string[]
        /// is returned as is. Any other one-dimensional Array is copied element by element through
        /// ToString.
        /// </summary>
        private static string[] ToStringArray(object value)
        {
            if (value == null) return new string[0];
            if (value is string[]) return (string[])value;
            if (value is System.Array)
            {
                System.Array arr = (System.Array)value;
                string[] res = new string[arr.Length];
                for (int i = 0; i < arr.Length; i++)
                {
                    // COM SAFEARRAYs can start at index 1, so reading from GetLowerBound(0) + i
                    // works for any base. For example, a 1-based array with indices 1, 2 and 3
                    // fills res[0], res[1] and res[2]. A null element becomes an empty string.
                    object val = arr.GetValue(arr.GetLowerBound(0) + i);
                    res[i] = val != null ? val.ToString() : "";
                }
                return res;
            }
            // Any other non-null value, including a single plain string, yields an empty array
            // rather than a one-item array.
            return new string[0];
        }

        /// <summary>
        /// Office calls this with the ID of the ribbon it is loading. The ID is ignored, so the
        /// same XML is returned for every ribbon.
        /// </summary>
        public string GetCustomUI(string RibbonID)
        {
            return BuildRibbonXml();
        }

        /// <summary>
        /// Builds one tab with four groups of large buttons. Every onAction names OnRibbonAction,
        /// so that method must stay public with its IRibbonControl parameter. Each button id must
        /// match a case label there, or a click on that button does nothing.
        /// </summary>
        private string BuildRibbonXml()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Uses the 2009/07 customUI namespace. startFromScratch="false" keeps Word's built-in
            // tabs visible next to this one.
            sb.Append("<customUI xmlns=\"http://schemas.microsoft.com/office/2009/07/customui\">");
            sb.Append("  <ribbon startFromScratch=\"false\">");
            sb.Append("    <tabs>");
            sb.Append("      <tab id=\"cbPintasTab\" label=\"Asisten Skripsi Pro\">");

            // Grup 1: Pintas Format
            sb.Append("        <group id=\"cbGroupFormat\" label=\"Pintas Format\">");
            sb.Append("          <button id=\"cbBtnMargin\" label=\"Margin APA 4-4-4-3\" screentip=\"Set margin kiri 4 cm, atas 4 cm, kanan 3 cm, bawah 3 cm untuk dokumen aktif\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("          <button id=\"cbBtnHeader\" label=\"Nomor Romawi/Arab\" screentip=\"Sisipkan header/number halaman pintar (Romawi-Arab) secara otomatis\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("          <button id=\"cbBtnBersih\" label=\"Bersihkan Copas Word\" screentip=\"Hapus format warna, tabel rusak, multi-space, dan enter ganda secara instan\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("          <button id=\"cbBtnSpasi\" label=\"Spasi 1.5 + Justify\" screentip=\"Atur spasi baris paragraf terseleksi ke 1.5 dan alignment ke Justified sesuai standar UNJ\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("        </group>");

            // Grup 2: AI Bab Generator (Ultimate Workflow)
            sb.Append("        <group id=\"cbGroupAi\" label=\"AI Bab Generator Ultimate\">");
            // The ampersand is written as &amp; because a bare & would make the attribute invalid
            // XML, and Office would then reject the whole ribbon.
            sb.Append("          <button id=\"cbBtnUpload\" label=\"Upload &amp; Bandingkan Revisi (Step 1)\" screentip=\"Unggah draf bab dari Kabul atau bandingkan perubahan dokumen (Track Changes) secara instan\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("          <button id=\"cbBtnFix\" label=\"Perbaiki 1 Per 1 (Step 2)\" screentip=\"Standby koreksi satu per satu. Highlight kata salah di Word untuk tampil di panel, setelah cocok baru Word diperbaiki\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("          <button id=\"cbBtnAi\" label=\"Cetak Revisi (Step 3)\" screentip=\"Suntikkan SELURUH revisi standby secara otomatis dengan garis coret merah Track Changes\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("          <button id=\"cbBtnMatrix\" label=\"Ekspor Matriks Revisi (Step 4)\" screentip=\"Buat file Word terpisah berisi daftar revisi (Sebelum vs Sesudah)\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("        </group>");

            // Grup 3: Fitur Canggih Pro
            sb.Append("        <group id=\"cbGroupPro\" label=\"Fitur Canggih Pro\">");
            sb.Append("          <button id=\"cbBtnTableApa\" label=\"Format Tabel APA 7\" screentip=\"Ubah tabel terpilih menjadi format 3 garis horizontal, hapus garis rapat internal, dan atur border bold paling atas\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("          <button id=\"cbBtnDaftarPustaka\" label=\"Rapikan Daftar Pustaka\" screentip=\"Format otomatis alfabetis, paragraf menggantung (hanging indent 1 cm), dan spasi 1.0\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("          <button id=\"cbBtnSitasiAudit\" label=\"Audit Sitasi APA 7\" screentip=\"Pindai dokumen untuk mencari kutipan yang tidak sinkron, hilang sumbernya, atau salah plagiarisme\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("          <button id=\"cbBtnIstilahAsing\" label=\"Selaraskan Istilah Asing\" screentip=\"Ganti istilah bahasa asing seragam (misal: Text Mining -> Text Mining) dan auto-italic huruf miring\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("        </group>");

            // Grup 4: Bantuan Konsultasi
            sb.Append("        <group id=\"cbGroupBantuan\" label=\"Bantuan Konsultasi\">");
            sb.Append("          <button id=\"cbBtnDashboard\" label=\"Buka Dasbor Pintasan\" screentip=\"Buka dasbor pintas di sidebar\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("          <button id=\"cbBtnLicense\" label=\"Aktivasi / Lisensi\" screentip=\"Aktivasi atau perpanjang lisensi premium Asisten Skripsi Pro Anda\" onAction=\"OnRibbonAction\" size=\"large\" />");
            sb.Append("        </group>");

            sb.Append("      </tab>");
            sb.Append("    </tabs>");
            sb.Append("  </ribbon>");
            sb.Append("</customUI>");
            return sb.ToString();
        }

        /// <summary>
        /// Single callback for every ribbon button. A null control is ignored. Otherwise the
        /// license state is checked first, and then control.Id selects the command.
        /// </summary>
        public void OnRibbonAction(Office.IRibbonControl control)
        {
            if (control == null) return;
            try
            {
                // Dashboard & Aktivasi DIBEBASKAN dari proteksi lisensi agar user bisa login
                if (control.Id != "cbBtnDashboard" && control.Id != "cbBtnLicense" && !PintasLicenseManager.IsLoggedInAndActive)
                {
                    // Any other button pressed while not logged in and active shows this warning.
                    // It then opens the pane and the license dialog, and returns without running
                    // the command.
                    MessageBox.Show("Akses Terbatas!\n\nSidebar Pintas saat ini terkunci. Silakan buka Kartu Member Anda di Discord kemudian jalankan perintah /redeem <kode>.\n\nSidebar akan terbuka secara otomatis untuk aktivasi.", "Aktivasi Member", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ShowTaskPane();
                    ShowLicenseDialog();
                    return;
                }

                // An id with no case label falls through and nothing happens. The commands in this
                // file catch their own exceptions; anything that still escapes is shown by the
                // catch below.
                switch (control.Id)
                {
                    case "cbBtnMargin": ApplyMargin4433(); break;
                    case "cbBtnHeader": ApplyNomorRomawiArab(); break;
                    case "cbBtnBersih": ApplyBersihCopas(); break;
                    case "cbBtnSpasi": ApplySpasi15Justify(); break;
                    case "cbBtnUpload": ShowDocumentCompareDialog(); break;
                    case "cbBtnFix": ShowRevisionFixerDialog(); break;
                    case "cbBtnAi": AiAutoReviewBabLengkap(); break;
                    case "cbBtnMatrix": ExportRevisionMatrix(); break;
                    case "cbBtnMarkComment": MarkSelectedTextRedStrikethrough(); break;
                    case "cbBtnTrackChanges": ToggleTrackChanges(); break;
                    case "cbBtnTableApa": FormatActiveTableAsApa3Lines(); break;
                    case "cbBtnDaftarPustaka": FormatDaftarPustaka(); break;
                    case "cbBtnSitasiAudit": AuditSitasiText(); break;
                    case "cbBtnIstilahAsing": SelaraskanIstilahAsing(); break;
                    case "cbBtnDashboard": ToggleTaskPane(); break;
                    case "cbBtnLicense": ShowLicenseDialog(); break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Terjadi kesalahan: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the active document's page margins in points. CentimetersToPoints(4f) gives about
        /// 113.4 points (4 / 2.54 × 72), and 3 cm gives about 85 points. All four assignments sit
        /// in one custom undo record, so a single Undo reverts them together.
        /// </summary>
        public void ApplyMargin4433()
        {
            try
            {
                var wordApp = WordApp;
                // A Documents.Count of 0 means there is no ActiveDocument to read, so the user is
                // told to open or create one first. The same guard opens every command below.
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    MessageBox.Show("Buka atau buat dokumen di Word terlebih dahulu.", "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var doc = wordApp.ActiveDocument;
                if (doc == null) return;

                // Opening the undo record is best effort. If UndoRecord cannot be read or
                // StartCustomRecord throws, the margins are still set.
                Word.UndoRecord undoRecord = null;
                try
                {
                    undoRecord = wordApp.UndoRecord;
                    if (undoRecord != null)
                        undoRecord.StartCustomRecord("Asisten Skripsi Pro: Set Margin APA 4-4-4-3");
                }
                catch { }

                try
                {
                    // Atur margin dokumen aktif (unit = Point)
                    doc.PageSetup.TopMargin = wordApp.CentimetersToPoints(4f);    // Atas 4cm
                    doc.PageSetup.LeftMargin = wordApp.CentimetersToPoints(4f);   // Kiri 4cm
                    doc.PageSetup.RightMargin = wordApp.CentimetersToPoints(3f);  // Kanan 3cm
                    doc.PageSetup.BottomMargin = wordApp.CentimetersToPoints(3f); // Bawah 3cm

                    // The status bar write has its own try, so a failure there is not reported as
                    // a failed margin change.
                    try
                    {
                        wordApp.StatusBar = "Asisten Skripsi Pro: Margin diatur ke 4-4-4-3 cm untuk dokumen aktif";
                    }
                    catch { }
                }
                finally
                {
                    // EndCustomRecord sits in finally so the undo group is closed even when a
                    // margin assignment throws. Its own try keeps a failure to close from hiding
                    // the original error.
                    try
                    {
                        if (undoRecord != null) undoRecord.EndCustomRecord();
                    }
                    catch { }
                }

                // The chat confirmation is queued only after the undo record is closed. Without a
                // view the margins are still applied, but no message appears.
                var wpfView = GetActiveWpfView();
                if (wpfView != null)
                {
                    wpfView.Dispatcher.BeginInvoke(new System.Action(delegate
                    {
                        wpfView.AddAiChatMessage("✅ Margin diatur ke 4-4-4-3 cm untuk dokumen aktif.", null, null);
                    }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Gagal menerapkan margin: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Does no numbering itself. After the document check it shows the pane and queues
        /// HandleAutoPageNumberingRomawiArabCommand on the view's dispatcher. If no view is found,
        /// nothing further happens and no message is shown.
        /// </summary>
        public void ApplyNomorRomawiArab()
        {
            try
            {
                var wordApp = WordApp;
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    MessageBox.Show("Buka atau buat dokumen di Word terlebih dahulu.", "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var doc = wordApp.ActiveDocument;
                if (doc == null) return;

                ShowTaskPane();
                var wpfView = GetActiveWpfView();
                if (wpfView != null)
                {
                    wpfView.Dispatcher.BeginInvoke(new System.Action(delegate
                    {
                        // doc is captured by the lambda, so the handler works on the document that
                        // was active at the click, even if another document becomes active before
                        // the queued call runs.
                        wpfView.HandleAutoPageNumberingRomawiArabCommand(doc);
                    }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error penomoran halaman: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Has two paths. When a view exists, the cleanup is delegated to
        /// HandleBersihkanEnterBerlebihCommand. Otherwise it runs here inside one undo record: runs
        /// of spaces are collapsed and empty paragraphs are deleted. ShowTaskPane is not called
        /// first, so the local path runs whenever no view is currently available.
        /// </summary>
        public void ApplyBersihCopas()
        {
            try
            {
                var wordApp = WordApp;
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    MessageBox.Show("Buka atau buat dokumen di Word terlebih dahulu.", "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var doc = wordApp.ActiveDocument;
                if (doc == null) return;

                var wpfView = GetActiveWpfView();
                if (wpfView != null)
                {
                    wpfView.Dispatcher.BeginInvoke(new System.Action(delegate
                    {
                        wpfView.HandleBersihkanEnterBerlebihCommand(doc);
                    }));
                }
                else
                {
                    Word.UndoRecord undoRecord = null;
                    try
                    {
                        undoRecord = wordApp.UndoRecord;
                        if (undoRecord != null) undoRecord.StartCustomRecord("Asisten Skripsi Pro: Bersihkan Copas");
                    }
                    catch { }

                    try
                    {
                        // Missing.Value fills the optional COM parameters of Find.Execute and
                        // Range.Delete, leaving them at Word's defaults.
                        object missing = Missing.Value;

                        // 1. Suppress double/triple spaces
                        var find = doc.Content.Find;
                        find.ClearFormatting();
                        find.Replacement.ClearFormatting();
                        // Each ReplaceAll turns every pair of spaces into one, roughly halving a
                        // run. For example, 8 spaces become 4, then 2, then 1 over three passes.
                        find.Text = "  ";
                        find.Replacement.Text = " ";
                        find.Forward = true;
                        // wdFindContinue lets the search wrap, so ReplaceAll covers the whole
                        // content rather than stopping at the end.
                        find.Wrap = Word.WdFindWrap.wdFindContinue;
                        find.MatchWildcards = false;
                        // At most five passes are made. That collapses a run of up to 32 spaces to
                        // one (32, 16, 8, 4, 2, 1), while longer runs can keep two or more.
                        // Execute returns false once no double space is found, which ends the loop
                        // early.
                        for (int i = 0; i < 5; i++)
                        {
                            object replace = Word.WdReplace.wdReplaceAll;
                            if (!find.Execute(ref missing, ref missing,
                                ref missing, ref missing, ref missing,
                                ref missing, ref missing, ref missing,
                                ref missing, ref missing, ref replace,
                                ref missing, ref missing, ref missing, ref missing))
                            {
                                break;
                            }
                        }

                        // 2. Remove empty paragraphs (Clean paste artifacts safely)
                        // Iterate backwards to safely delete paragraphs
                        for (int i = doc.Paragraphs.Count; i >= 1; i--)
                        {
                            // Each paragraph is handled in its own try, so a paragraph that fails
                            // is skipped and the rest are still checked. Walking from the last
                            // index to the first keeps the indexes of paragraphs not yet visited
                            // valid after a deletion.
                            try
                            {
                                var p = doc.Paragraphs[i];
                                // A paragraph is deleted only if three things hold. Its text is
                                // empty after stripping breaks, spaces and form feeds. It has at
                                // most one character, which is just its paragraph mark, so a line
                                // of spaces is kept. It ends before the document's end, so the
                                // final paragraph is never touched.
                                string txt = p.Range.Text ?? "";
                                // Strip paragraph marks, spaces and page breaks to detect empty paragraphs
                                string cleanTxt = txt.Replace("\r", "").Replace("\n", "").Replace(" ", "").Replace("\x0c", "").Replace("\f", "");

                                // If paragraph is empty (no visible text) and is not the last paragraph of the document
                                if (string.IsNullOrEmpty(cleanTxt) && p.Range.Characters.Count <= 1 && p.Range.End < doc.Content.End)
                                {
                                    // Delete range including paragraph mark
                                    p.Range.Delete(ref missing, ref missing);
                                }
                            }
                            catch { }
                        }

                        // The status bar is updated only after both cleanup steps, and a failure
                        // there is ignored.
                        try { wordApp.StatusBar = "Asisten Skripsi Pro: Dokumen berhasil dibersihkan (format warna dan multi-spasi dihapus rapi)"; } catch { }
                    }
                    finally
                    {
                        // Closes the undo group even if a step above throws, so the space
                        // replacement and the paragraph deletions undo as one action.
                        try
                        {
                            if (undoRecord != null) undoRecord.EndCustomRecord();
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error pembersihan: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Applies 1.5 line spacing and justified alignment inside one undo record, then posts a
        /// chat confirmation if a view exists. The scope depends on the selection: the selected
        /// text, or the whole document.
        /// </summary>
        public void ApplySpasi15Justify()
        {
            try
            {
                var wordApp = WordApp;
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    MessageBox.Show("Buka atau buat dokumen di Word terlebih dahulu.", "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var doc = wordApp.ActiveDocument;
                if (doc == null) return;
                var sel = wordApp.Selection;

                Word.UndoRecord undoRecord = null;
                try
                {
                    undoRecord = wordApp.UndoRecord;
                    if (undoRecord != null) undoRecord.StartCustomRecord("Asisten Skripsi Pro: Spasi 1.5 + Justify");
                }
                catch { }

                try
                {
                    // The selection is used only when its trimmed text is longer than 5
                    // characters. For example, selecting "abc" or just placing the cursor applies
                    // the format to every paragraph in the document.
                    if (sel != null && sel.Range != null && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 5)
                    {
                        sel.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpace1pt5;
                        sel.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphJustify;
                    }
                    else
                    {
                        doc.Content.ParagraphFormat.LineSpacingRule = Word.WdLineSpacing.wdLineSpace1pt5;
                        doc.Content.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphJustify;
                    }

                    // The status bar update is best effort and sits inside the undo try, so it
                    // runs only if both format assignments succeed.
                    try { wordApp.StatusBar = "Asisten Skripsi Pro: Spasi diubah menjadi 1.5 dan Justify sesuai standar UNJ"; } catch { }
                }
                finally
                {
                    try
                    {
                        if (undoRecord != null) undoRecord.EndCustomRecord();
                    }
                    catch { }
                }

                var wpfView = GetActiveWpfView();
                if (wpfView != null)
                {
                    wpfView.Dispatcher.BeginInvoke(new System.Action(delegate
                    {
                        wpfView.AddAiChatMessage("✅ Spasi diubah menjadi 1.5 dan Justify sesuai standar UNJ.", null, null);
                    }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Formats nothing directly. It checks for a document, shows the pane and queues
        /// HandleFormatTabelSpssApaCommand with the document and the current Selection object. If
        /// no view is found, the click has no effect.
        /// </summary>
        public void FormatActiveTableAsApa3Lines()
        {
            try
            {
                var wordApp = WordApp;
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    MessageBox.Show("Buka atau buat dokumen di Word terlebih dahulu.", "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var doc = wordApp.ActiveDocument;
                if (doc == null) return;
                var sel = wordApp.Selection;

                ShowTaskPane();
                var wpfView = GetActiveWpfView();
                if (wpfView != null)
                {
                    wpfView.Dispatcher.BeginInvoke(new System.Action(delegate
                    {
                        wpfView.HandleFormatTabelSpssApaCommand(doc, sel);
                    }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error format tabel: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Delegates the reference-list formatting to HandleFormatDaftarPustakaCommand, passing the
        /// document, the Selection object and a flag.
        /// </summary>
        public void FormatDaftarPustaka()
        {
            try
            {
                var wordApp = WordApp;
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    MessageBox.Show("Buka atau buat dokumen di Word terlebih dahulu.", "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var doc = wordApp.ActiveDocument;
                if (doc == null) return;
                var sel = wordApp.Selection;

                // The flag needs more than 20 trimmed characters. For example, selecting a
                // 15-character title gives false. It is worked out now, before the handler is
                // queued, so it reflects the selection at the click.
                bool hasSelection = sel != null && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 20;

                ShowTaskPane();
                var wpfView = GetActiveWpfView();
                if (wpfView != null)
                {
                    wpfView.Dispatcher.BeginInvoke(new System.Action(delegate
                    {
                        wpfView.HandleFormatDaftarPustakaCommand(doc, sel, hasSelection);
                    }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Daftar Pustaka: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Queues HandleAuditSitasiCommand for the active document after showing the pane. The
        /// selection is not read here.
        /// </summary>
        public void AuditSitasiText()
        {
            try
            {
                var wordApp = WordApp;
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    MessageBox.Show("Buka atau buat dokumen di Word terlebih dahulu.", "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var doc = wordApp.ActiveDocument;
                if (doc == null) return;

                ShowTaskPane();
                var wpfView = GetActiveWpfView();
                if (wpfView != null)
                {
                    wpfView.Dispatcher.BeginInvoke(new System.Action(delegate
                    {
                        wpfView.HandleAuditSitasiCommand(doc);
                    }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Audit Sitasi: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same pattern as FormatDaftarPustaka, with a lower threshold for the flag.
        /// </summary>
        public void SelaraskanIstilahAsing()
        {
            try
            {
                var wordApp = WordApp;
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    MessageBox.Show("Buka atau buat dokumen di Word terlebih dahulu.", "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var doc = wordApp.ActiveDocument;
                if (doc == null) return;
                var sel = wordApp.Selection;

                // Here more than 5 trimmed characters count as a selection. For example, a
                // selected single word like "mining" (6 characters) gives true, while "data" gives
                // false.
                bool hasSelection = sel != null && !string.IsNullOrEmpty(sel.Text) && sel.Text.Trim().Length > 5;

                ShowTaskPane();
                var wpfView = GetActiveWpfView();
                if (wpfView != null)
                {
                    wpfView.Dispatcher.BeginInvoke(new System.Action(delegate
                    {
                        wpfView.HandleMiringkanKataAsingCommand(doc, sel, hasSelection);
                    }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Istilah Asing: " + ex.Message, "Asisten Skripsi Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Called when Word unloads the add-in. Clearing the task pane, the static WordApp and
        /// Instance drops this class's references so they can be collected. Any command shown here
        /// that runs afterwards finds WordApp null and shows the open-a-document message instead of
        /// using a released object.
        /// </summary>
        public void OnDisconnection(Extensibility.ext_DisconnectMode RemoveMode, ref Array custom)
        {
            this.CustomTaskPane = null;
            WordApp = null;  // Bersihkan referensi COM instance global
            Instance = null;
        }
        /// <summary>
        /// The remaining IDTExtensibility2 members are required by the interface and have no work
        /// to do here.
        /// </summary>
        public void OnAddInsUpdate(ref Array custom) { }
        public void OnStartupComplete(ref Array custom) { }
        public void OnBeginShutdown(ref Array custom) { }
    }
}
