/*
 * These methods let callers outside the sidebar drive the WPF sidebar inside the custom task pane.
 * Each one finds the pane's host control, reaches its SidebarWpfView and passes the call on,
 * ignoring any exception, so a missing pane or a failed command never reaches the caller. The
 * update check asks the license manager whether an update exists, then shows a dialog on its own
 * STA thread, owned by the process main window. TaskPaneHostControl is the WinForms control the
 * pane holds; it wraps one SidebarWpfView in an ElementHost. DocCommentItem pairs a Word comment
 * with display data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms.Integration;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class TaskPaneAddin : Extensibility.IDTExtensibility2, ICustomTaskPaneConsumer, IRibbonExtensibility
    {
        /// <summary>
        /// Returns null when no pane exists or its content is not a TaskPaneHostControl; every
        /// forwarder below uses null-conditional access, so in that case it does nothing.
        /// </summary>
        public TaskPaneHostControl TaskPaneControl => CustomTaskPane?.ContentControl as TaskPaneHostControl;

        public void RestoreSelectedCommentsFromOutside(System.Collections.IList comments)
        {
            try
            {
                SidebarWpfView sidebarWpfViewInstance = this.TaskPaneControl?.WpfView;
                if (sidebarWpfViewInstance != null)
                {
                    // IList already implements IEnumerable, so this cast only narrows the static
                    // type; a null list is passed on as null.
                    sidebarWpfViewInstance.RestoreSelectedComments(comments as System.Collections.IEnumerable);
                }
            }
            catch { }
        }

        public void DeleteSelectedCommentsFromOutside(System.Collections.IList comments)
        {
            try
            {
                SidebarWpfView sidebarWpfViewInstance = this.TaskPaneControl?.WpfView;
                if (sidebarWpfViewInstance != null)
                {
                    sidebarWpfViewInstance.DeleteSelectedComments(comments as System.Collections.IEnumerable);
                }
            }
            catch { }
        }
        /// <summary>
        /// The index is passed on unchecked; SwitchTab decides what an out-of-range value does.
        /// </summary>
        public void JumpSidebarTabFromOutside(int tabIndex)
        {
            try { this.TaskPaneControl?.WpfView?.SwitchTab(tabIndex); } catch { }
        }

        public void ShowAiChatFromOutside(string text)
        {
            try { this.TaskPaneControl?.WpfView?.SendChatCommandFromOutside(text); } catch { }
        }

        public void MarkSelectedTextRedStrikethroughFromOutside()
        {
            try { this.TaskPaneControl?.WpfView?.MarkSelectedTextRedStrikethrough(); } catch { }
        }

        public void StrikeAndSuggestImprovementFromOutside()
        {
            try { this.TaskPaneControl?.WpfView?.StrikeAndSuggestImprovement(); } catch { }
        }

        public void ClearStrikethroughAndRestoreFromOutside()
        {
            try { this.TaskPaneControl?.WpfView?.ClearStrikethroughAndRestore(); } catch { }
        }

        public void ToggleTrackChangesFromOutside()
        {
            try { this.TaskPaneControl?.WpfView?.ToggleTrackChanges(); } catch { }
        }

        public void ExportRevisionMatrixFromOutside()
        {
            try { this.TaskPaneControl?.WpfView?.ExportRevisionMatrix(); } catch { }
        }

        /// <summary>
        /// Any exception from the license check or from starting the thread is swallowed, so the
        /// awaiting caller never sees a failure.
        /// </summary>
        public async Task CheckForUpdatesAsync(bool explicitCheck)
        {
            try
            {
                var info = await PintasLicenseManager.CheckForUpdateAsync(explicitCheck);
                IntPtr hWnd = IntPtr.Zero;
                // The handle stays IntPtr.Zero when the process has no main window or it cannot be
                // read; the dialog is then shown without an owner.
                try { hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle; } catch { }
                
                // An automatic check (false) whose result is null or has HasUpdate false shows
                // nothing; an explicit check (true) always shows the dialog, which then receives
                // info as it is, even null.
                if (explicitCheck || (info != null && info.HasUpdate))
                {
                    // Jalankan dialog pembaruan di thread STA terpisah
                    var thread = new System.Threading.Thread(() =>
                    {
                        // The handle is captured before the thread starts, and the wrapper lets
                        // ShowDialog take it as an IWin32Window owner.
                        System.Windows.Forms.IWin32Window owner = (hWnd != IntPtr.Zero) ? new WindowWrapper(hWnd) : null;
                        using (var dlg = new DialogPembaruanAplikasi(info))
                        {
                            if (owner != null)
                                dlg.ShowDialog(owner);
                            else
                                dlg.ShowDialog();
                        }
                    });
                    // Windows Forms dialogs need a single-threaded apartment, and the state must
                    // be set before Start; the method returns without waiting for the dialog to
                    // close.
                    thread.SetApartmentState(System.Threading.ApartmentState.STA);
                    thread.Start();
                }
            }
            catch { }
        }

        public void SetStandaloneStateFromOutside(string name)
        {
            // A null name falls back to "Pengguna" before the sidebar is locked.
            try { this.TaskPaneControl?.WpfView?.LockSidebarAndShowLogin(name ?? "Pengguna"); } catch { }
        }

        public void SwitchToProposalGeneratorFromOutside()
        {
            try { this.TaskPaneControl?.WpfView?.SwitchToProposalGenerator(); } catch { }
        }

        public void SwitchToJudulGeneratorFromOutside()
        {
            try { this.TaskPaneControl?.WpfView?.SwitchToJudulGenerator(); } catch { }
        }

        public void SwitchToOutlineGeneratorFromOutside()
        {
            try { this.TaskPaneControl?.WpfView?.SwitchToOutlineGenerator(); } catch { }
        }

        public void ShowAiDosenFromOutside()
        {
            // Posts a fixed announcement into the chat; the two trailing arguments are passed as
            // null.
            try { this.TaskPaneControl?.WpfView?.AddAiChatMessage("🚀💬 Fitur Simulator AI Dosen Pembimbing 1 & 2 sudah siap digunakan! Klik menu Tanya Jawab AI Dosen (P1 & P2) di SV-CHANG untuk berlatih sidang dan mendapatkan evaluasi detail.", null, null); } catch { }
        }

        public void ExecuteAutoPageNumberingRomawiArabFromOutside(Microsoft.Office.Interop.Word.Document doc)
        {
            try { this.TaskPaneControl?.WpfView?.HandleAutoPageNumberingRomawiArabCommand(doc); } catch { }
        }

        public void ExecuteBersihkanEnterBerlebihFromOutside(Microsoft.Office.Interop.Word.Document doc)
        {
            try { this.TaskPaneControl?.WpfView?.HandleBersihkanEnterBerlebihCommand(doc); } catch { }
        }

        public void ShowAutoFormatMenuDummyFromOutside()
        {
            try { this.TaskPaneControl?.WpfView?.AddAiChatMessage("──────────────────────────\n✨ Pojok Auto Format Dokumen:\n\nSilakan pilih fitur auto format yang tersedia di bar atas SV-CHANG bagian atas jendela task pane!", null, null); } catch { }
        }

        public void ShowMenuFromOutside(string menuName)
        {
            // String concatenation turns a null menuName into an empty string, so the message then
            // reads "Menu baru '' …".
            try { this.TaskPaneControl?.WpfView?.AddAiChatMessage("Menu baru '" + menuName + "' sedang dalam antrean pengembangan sistem SV-CHANG.", null, null); } catch { }
        }

        /// <summary>
        /// The document and selection are passed through untouched; the view's handler decides what
        /// to do with them.
        /// </summary>
        public void ExecuteFormatTabelSpssApaFromOutside(Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Selection sel)
        {
            try { this.TaskPaneControl?.WpfView?.HandleFormatTabelSpssApaCommand(doc, sel); } catch { }
        }

        public void ExecuteFormatDaftarPustakaFromOutside(Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Selection sel, bool escapeBehavior)
        {
            try { this.TaskPaneControl?.WpfView?.HandleFormatDaftarPustakaCommand(doc, sel, escapeBehavior); } catch { }
        }

        public void ExecuteAuditSitasiFromOutside(Microsoft.Office.Interop.Word.Document doc)
        {
            try { this.TaskPaneControl?.WpfView?.HandleAuditSitasiCommand(doc); } catch { }
        }

        public void ExecuteMiringkanKataAsingFromOutside(Microsoft.Office.Interop.Word.Document doc, Microsoft.Office.Interop.Word.Selection sel, bool isGlobal)
        {
            try { this.TaskPaneControl?.WpfView?.HandleMiringkanKataAsingCommand(doc, sel, isGlobal); } catch { }
        }
    }

    /// <summary>
    /// ComVisible, ProgId and Guid let COM create this control by ProgId, which is how a custom
    /// task pane gets its content control.
    /// </summary>
    [ProgId("AsistenSkripsi.TaskPaneControl")]
    [ComVisible(true)]
    [Guid("F8E9B302-8754-52CF-C323-B4E5F6A7B8D9")]
    public class TaskPaneHostControl : System.Windows.Forms.UserControl
    {
        private ElementHost _elementHost;
        private SidebarWpfView _wpfView;

        public SidebarWpfView WpfView { get { return _wpfView; } }

        public TaskPaneHostControl()
        {
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            // A fixed light RGB(248, 250, 252) background, visible behind the element host.
            this.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);

            _elementHost = new ElementHost();
            _elementHost.Dock = System.Windows.Forms.DockStyle.Fill;

            try
            {
                // Any exception here is ignored, so the WPF view is still built and attached.
                ElementHost.EnableModelessKeyboardInterop(null);
            }
            catch { }

            // The view is created once per host control, and WpfView returns this same instance
            // for the control's whole life.
            _wpfView = new SidebarWpfView();
            _elementHost.Child = _wpfView;

            this.Controls.Add(_elementHost);
        }
    }

    /// <summary>
    /// Data holder for one Word comment; RawComment keeps the interop object so callers can act on
    /// the actual comment, while the other fields hold data read from it.
    /// </summary>
    public class DocCommentItem
    {
        public int Index { get; set; }
        public string Author { get; set; }
        public string Text { get; set; }
        public string ScopeText { get; set; }
        public int PageNumber { get; set; }
        public Microsoft.Office.Interop.Word.Comment RawComment { get; set; }
    }



}
