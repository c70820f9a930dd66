/*
 * Manages one Word custom task pane per document window and routes sidebar commands and modal
 * dialogs for the add-in. GetOrCreateTaskPaneForActiveWindow is the central method. It reads the
 * active window's handle and returns the pane cached for that handle in taskPanesByWindow. If
 * there is none, it builds one with the factory that CTPFactoryAvailable stored, docks it on the
 * right and records it in CustomTaskPane. Sidebar commands locate a view through GetActiveWpfView
 * and post command strings to its Dispatcher. Each dialog method parents a form to Word's main
 * window, shows it and returns a result string, a cancel string or an error text.
 */
using System;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.TaskPane
{
    public partial class TaskPaneAddin : IDTExtensibility2, ICustomTaskPaneConsumer, IRibbonExtensibility
    {
        // Receive CTP Factory callback
        public void CTPFactoryAvailable(ICTPFactory CTPFactoryInst)
        {
            // Every pane-creating path depends on this stored factory. Until Office calls this
            // method, GetOrCreateTaskPaneForActiveWindow returns null, and ToggleTaskPane and
            // ShowTaskPane return at once.
            ctpFactory = CTPFactoryInst;
        }

        // Docking commands
        public void EnsureDockedToSidebar(CustomTaskPane ctp)
        {
            // Callers pass the result of GetOrCreateTaskPaneForActiveWindow straight in, and that
            // result can be null, so a null pane is simply ignored.
            if (ctp == null) return;
            try
            {
                // The position is written only when the pane is somewhere else, so a pane already
                // docked on the right is not reassigned.
                if (ctp.DockPosition != MsoCTPDockPosition.msoCTPDockPositionRight)
                {
                    ctp.DockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;
                }
                // The restriction has its own try block so that a failure to set it does not skip
                // the width correction below.
                try
                {
                    ctp.DockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;
                }
                catch { }
                // The width is kept between 380 and 550 inclusive. For example, 300 or 600 becomes
                // 460, while 500 is left as it is.
                if (ctp.Width < 380 || ctp.Width > 550)
                {
                    ctp.Width = 460;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The pane is fetched through GetOrCreateTaskPaneForActiveWindow, so calling this when no
        /// pane exists also creates one. Any failure is ignored.
        /// </summary>
        public void DockToRightSidebar()
        {
            try
            {
                var ctp = GetOrCreateTaskPaneForActiveWindow();
                EnsureDockedToSidebar(ctp);
            }
            catch { }
        }

        // Helper: Get or create task pane for specific Word window
        public CustomTaskPane GetOrCreateTaskPaneForActiveWindow()
        {
            // Without the factory no pane can be created or looked up, so callers get null.
            if (ctpFactory == null) return null;
            try
            {
                // Get Hwnd of active document window
                Window activeWindow = null;
                try
                {
                    // The active window is read only while at least one document is open. With no
                    // documents, activeWindow stays null and the handle stays 0.
                    if (WordApp != null && WordApp.Documents.Count > 0)
                    {
                        activeWindow = WordApp.ActiveWindow;
                    }
                }
                catch { }

                // A handle of 0 means there is no usable window key. Such panes are never cached,
                // so every call made without a window goes on to create a new pane.
                int windowHwnd = 0;
                if (activeWindow != null)
                {
                    try { windowHwnd = activeWindow.Hwnd; } catch { }
                }

                // Return from cache if exists
                if (windowHwnd != 0 && taskPanesByWindow.ContainsKey(windowHwnd))
                {
                    // A cached pane is re-docked and becomes the current CustomTaskPane. If
                    // anything in this block throws, its entry is removed and a new pane is
                    // created below for the same handle.
                    var cachedCtp = taskPanesByWindow[windowHwnd];
                    try
                    {
                        EnsureDockedToSidebar(cachedCtp);
                        this.CustomTaskPane = cachedCtp;
                        return cachedCtp;
                    }
                    catch
                    {
                        taskPanesByWindow.Remove(windowHwnd);
                    }
                }

                // Create new task pane bound to specific window Hwnd
                CustomTaskPane ctp = null;
                
                // Try attach to specific window Hwnd first
                if (activeWindow != null)
                {
                    try
                    {
                        // CreateCTP takes a control identifier, a title and a parent window.
                        // Passing the active window ties the pane to that window. If creation
                        // fails, a second identifier from azm.ben.S() is tried with the same
                        // title.
                        ctp = ctpFactory.CreateCTP(azm.ben.R(), azm.ben.r(), activeWindow);
                    }
                    catch
                    {
                        try
                        {
                            ctp = ctpFactory.CreateCTP(azm.ben.S(), azm.ben.r(), activeWindow);
                        }
                        catch
                        {
                            ctp = null;
                        }
                    }
                }

                // Fallback: global
                if (ctp == null)
                {
                    // This runs when no window-bound pane could be made. Passing Type.Missing as
                    // the parent lets Office choose the window, and the same two identifiers are
                    // tried in the same order.
                    try
                    {
                        ctp = ctpFactory.CreateCTP(azm.ben.R(), azm.ben.r(), Type.Missing);
                    }
                    catch
                    {
                        try
                        {
                            ctp = ctpFactory.CreateCTP(azm.ben.S(), azm.ben.r(), Type.Missing);
                        }
                        catch (Exception) { }
                    }
                }

                // A new pane is docked, and it is cached only when a real handle exists.
                // CustomTaskPane always points at the pane most recently returned, whatever window
                // it belongs to.
                if (ctp != null)
                {
                    EnsureDockedToSidebar(ctp);
                    if (windowHwnd != 0)
                    {
                        taskPanesByWindow[windowHwnd] = ctp;
                    }
                    this.CustomTaskPane = ctp;
                }

                return ctp;
            }
            catch (Exception)
            {
                // Any unexpected failure becomes null, which every caller in this class treats as
                // "no pane".
                return null;
            }
        }

        /// <summary>
        /// The file is looked for under the user's roaming application-data folder first and then
        /// beside the add-in assembly. The first one found is opened with Process.Start. If neither
        /// exists, nothing happens.
        /// </summary>
        private void openGroqApi()
        {
            try
            {
                string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string htmlPath = System.IO.Path.Combine(appDataPath, azm.ben.s());
                if (!System.IO.File.Exists(htmlPath)) {
                    string asmDir = System.IO.Path.GetDirectoryName(typeof(TaskPaneAddin).Assembly.Location);
                    htmlPath = System.IO.Path.Combine(asmDir, azm.ben.T());
                }

                if (System.IO.File.Exists(htmlPath))
                {
                    System.Diagnostics.Process.Start(htmlPath);
                }
            }
            catch { }
        }

        public void ToggleTaskPane()
        {
            // When a different add-in object is registered as Instance, the call is forwarded
            // there. This keeps one pane cache in use, and the call returns without touching this
            // object's own state.
            if (Instance != null && Instance != this)
            {
                Instance.ToggleTaskPane();
                return;
            }

            if (ctpFactory == null) return;

            try
            {
                var ctp = GetOrCreateTaskPaneForActiveWindow();
                if (ctp != null)
                {
                    bool currentlyVisible = false;
                    // If the Visible property cannot be read, the pane is treated as hidden, so
                    // the toggle shows it.
                    try { currentlyVisible = ctp.Visible; } catch { }

                    bool newVisible = !currentlyVisible;
                    ctp.Visible = newVisible;

                    // Docking and width are reapplied only when the pane becomes visible, not when
                    // it is hidden.
                    if (newVisible)
                    {
                        EnsureDockedToSidebar(ctp);
                    }
                }
            }
            catch
            {
                // Fallback: clear cache and recreate
                try
                {
                    // The recovery path clears the cached panes for every window and then rebuilds
                    // one for the active window. It always ends with the pane shown, rather than
                    // toggled.
                    taskPanesByWindow.Clear();
                    var ctp = GetOrCreateTaskPaneForActiveWindow();
                    if (ctp != null)
                    {
                        ctp.Visible = true;
                        EnsureDockedToSidebar(ctp);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// This follows the same forwarding to Instance and factory check as ToggleTaskPane, but it
        /// always leaves the pane visible.
        /// </summary>
        public void ShowTaskPane()
        {
            if (Instance != null && Instance != this)
            {
                Instance.ShowTaskPane();
                return;
            }

            if (ctpFactory == null) return;

            try
            {
                var ctp = GetOrCreateTaskPaneForActiveWindow();
                if (ctp != null)
                {
                    ctp.Visible = true;
                    // The pane is docked after it is made visible, so the position and width
                    // checks run against a shown pane.
                    EnsureDockedToSidebar(ctp);
                }
            }
            catch
            {
                try
                {
                    // If showing fails, the whole cache is dropped and a fresh pane is built and
                    // shown for the active window.
                    taskPanesByWindow.Clear();
                    var ctp = GetOrCreateTaskPaneForActiveWindow();
                    if (ctp != null)
                    {
                        ctp.Visible = true;
                        EnsureDockedToSidebar(ctp);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// This works on this object's own cache and does not forward to Instance. Because it goes
        /// through GetOrCreateTaskPaneForActiveWindow, a window without a pane gets one created and
        /// then hidden.
        /// </summary>
        public void HideTaskPane()
        {
            try
            {
                var ctp = GetOrCreateTaskPaneForActiveWindow();
                if (ctp != null)
                {
                    ctp.Visible = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// This check can also create a pane as a side effect. It reports false when there is no
        /// pane or when any call throws.
        /// </summary>
        public bool IsTaskPaneVisible()
        {
            try
            {
                var ctp = GetOrCreateTaskPaneForActiveWindow();
                return ctp != null && ctp.Visible;
            }
            catch { return false; }
        }

        /// <summary>
        /// The view is taken from the active window's pane only when its content is a
        /// TaskPaneHostControl with a non-null WpfView.
        /// </summary>
        public SidebarWpfView GetActiveWpfView()
        {
            try
            {
                var ctp = GetOrCreateTaskPaneForActiveWindow();
                if (ctp != null && ctp.ContentControl is TaskPaneHostControl host)
                {
                    if (host.WpfView != null)
                    {
                        return host.WpfView;
                    }
                }
            }
            catch { }
            // In every other case, including exceptions, the static SidebarWpfView.CurrentView is
            // returned. That value may be null or may belong to another window's pane.
            return SidebarWpfView.CurrentView;
        }

        public void SwitchToTab(int tabIndex)
        {
            // This call is forwarded to Instance when that is another object, like the other pane
            // entry points.
            if (Instance != null && Instance != this)
            {
                Instance.SwitchToTab(tabIndex);
                return;
            }

            try
            {
                // The pane is shown first so that a view exists before the command is sent.
                ShowTaskPane();
                var view = GetActiveWpfView();
                if (view != null)
                {
                    // The command is the prefix from azm.ben.U() with the index appended; for
                    // example, tabIndex 2 adds "2" to the end. BeginInvoke queues the call on the
                    // view's UI thread and returns immediately, so errors thrown by ProcessCommand
                    // never reach this try block.
                    view.Dispatcher.BeginInvoke(new Action(() => view.ProcessCommand(azm.ben.U() + tabIndex)));
                }
            }
            catch { }
        }

        public void SendChatCommand(string prompt)
        {
            // When another object is registered as Instance, the prompt is handed to it unchanged.
            if (Instance != null && Instance != this)
            {
                Instance.SendChatCommand(prompt);
                return;
            }

            try
            {
                ShowTaskPane();
                var view = GetActiveWpfView();
                if (view != null)
                {
                    // The prompt is appended as it is after the azm.ben.V() prefix and is run
                    // later on the view's dispatcher thread.
                    view.Dispatcher.BeginInvoke(new Action(() => view.ProcessCommand(azm.ben.V() + prompt)));
                }
            }
            catch { }
        }

        /// <summary>
        /// This method and the four that follow do not open the pane. If no view can be found they
        /// do nothing, and otherwise they queue one fixed command string on the view's dispatcher.
        /// </summary>
        public void MarkSelectedTextRedStrikethrough()
        {
            try
            {
                var view = GetActiveWpfView();
                if (view != null)
                {
                    view.Dispatcher.BeginInvoke(new Action(() => view.ProcessCommand(azm.ben.W())));
                }
            }
            catch { }
        }

        public void StrikeAndSuggestImprovement()
        {
            try
            {
                var view = GetActiveWpfView();
                if (view != null)
                {
                    view.Dispatcher.BeginInvoke(new Action(() => view.ProcessCommand(azm.ben.X())));
                }
            }
            catch { }
        }

        public void ClearStrikethroughAndRestore()
        {
            try
            {
                var view = GetActiveWpfView();
                if (view != null)
                {
                    view.Dispatcher.BeginInvoke(new Action(() => view.ProcessCommand(azm.ben.Y())));
                }
            }
            catch { }
        }

        public void ToggleTrackChanges()
        {
            try
            {
                var view = GetActiveWpfView();
                if (view != null)
                {
                    view.Dispatcher.BeginInvoke(new Action(() => view.ProcessCommand(azm.ben.Z())));
                }
            }
            catch { }
        }

        public void ExportRevisionMatrix()
        {
            try
            {
                var view = GetActiveWpfView();
                if (view != null)
                {
                    view.Dispatcher.BeginInvoke(new Action(() => view.ProcessCommand(azm.ben.aa())));
                }
            }
            catch { }
        }

        public void AiAutoReviewBabLengkap()
        {
            try
            {
                // The view is resolved as in the methods above, and a fixed command is queued on
                // its dispatcher. As with the others, failures inside ProcessCommand are not seen
                // here.
                var view = GetActiveWpfView() ?? SidebarWpfView.CurrentView;
                if (view != null)
                {
                    view.Dispatcher.BeginInvoke(new Action(() => view.ProcessCommand(azm.ben.ab())));
                }
            }
            catch { }
        }

        public string ShowRentangHalamanDialog(int startPage, int endPage, int totalPages)
        {
            try
            {
                // The using block disposes the dialog on every exit, including the early returns
                // inside it.
                using (var dialog = new DialogRentangHalaman(startPage, endPage, totalPages))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        // The owner is this process's main window. If that handle is zero or
                        // cannot be read, owner stays null and ShowDialog runs without an explicit
                        // owner.
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        // On OK, the start page, end page and format choice are filled into the
                        // format string. The numbering flag is encoded as azm.ben.u() when true
                        // and azm.ben.U() when false.
                        return string.Format(azm.ben.t(), dialog.StartPage, dialog.EndPage, dialog.FormatChoice, dialog.RestartNumbering ? azm.ben.u() : azm.ben.U());
                    }
                    // Any result other than OK, such as closing the dialog, returns the cancel
                    // string.
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                // Errors come back to the caller as the azm.ben.v() prefix followed by the
                // exception message, rather than being thrown.
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowBersihkanSectionBreakDialog(int activePage, int totalPages, int totalSections)
        {
            try
            {
                using (var dialog = new DialogBersihkanSectionBreak(activePage, totalPages, totalSections))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        // On OK, the scope, page range and clean method are filled into the format
                        // string. The landscape-protection flag is encoded as u() or U(), the same
                        // true/false pair used by the other dialogs.
                        return string.Format(azm.ben.W(), dialog.ScopeMode, dialog.StartPage, dialog.EndPage, dialog.CleanMethod, dialog.ProtectLandscape ? azm.ben.u() : azm.ben.U());
                    }
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowAturHeaderFooterDialog(int activePage, int totalPages, int totalSections)
        {
            try
            {
                using (var dialog = new DialogAturHeaderFooter(activePage, totalPages, totalSections))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        // The clean action returns a three-field string: scope, start page and end
                        // page. Any other confirmed choice uses the thirteen-field format below.
                        if (dialog.IsCleanAction)
                        {
                            return string.Format(azm.ben.w(), dialog.ScopeMode, dialog.StartPage, dialog.EndPage);
                        }
                        // Thirteen values are filled in: scope, page range, the three header
                        // texts, the header border flag, the three footer texts, the footer border
                        // flag, the keep-page-number flag and the different-first-page flag. Each
                        // of the four flags becomes u() or U().
                        return string.Format(azm.ben.X(), dialog.ScopeMode, dialog.StartPage, dialog.EndPage, dialog.HeaderLeft, dialog.HeaderCenter, dialog.HeaderRight, dialog.HeaderBorder ? azm.ben.u() : azm.ben.U(), dialog.FooterLeft, dialog.FooterCenter, dialog.FooterRight, dialog.FooterBorder ? azm.ben.u() : azm.ben.U(), dialog.KeepPageNumber ? azm.ben.u() : azm.ben.U(), dialog.DifferentFirstPage ? azm.ben.u() : azm.ben.U());
                    }
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowCaptionDialog(string captionType, int detectedBab, int nextNumInBab, int nextNumTotal, string currentSelectionText = "")
        {
            try
            {
                using (var dialog = new DialogCaption(captionType, detectedBab, nextNumInBab, nextNumTotal, currentSelectionText))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        // The dialog builds ResultString itself, and it is returned without
                        // change.
                        return dialog.ResultString;
                    }
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowFormatSoalDialog(string initialType = "PG")
        {
            try
            {
                // initialType is passed straight to the dialog; it defaults to "PG" when the
                // caller omits it.
                using (var dialog = new DialogFormatSoal(initialType))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        return dialog.ResultString;
                    }
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowTOEFLWrittenExpressionDialog()
        {
            // This opens the same question-format dialog, with azm.ben.x() as its initial type.
            return ShowFormatSoalDialog(azm.ben.x());
        }

        public string ShowImportSoalDialog()
        {
            try
            {
                using (var dialog = new DialogImportSoal())
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        // On OK the dialog's own ResultString is returned as it stands.
                        return dialog.ResultString;
                    }
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string FormatPilihanGandaSelection(string mode = "RAPID_CLEAN", int styleIndex = 0, int maxOpts = 4, bool applyHanging = true, bool mergeWrapped = true)
        {
            try
            {
                var wordApp = WordApp;
                // The checks run in a fixed order, and each failure returns its own message: no
                // application or no open document, then no active document, then a missing
                // selection or one whose text is blank. A selection of spaces only, for example,
                // returns the azm.ben.Z() text.
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    return azm.ben.Y();
                }

                var activeDoc = wordApp.ActiveDocument;
                if (activeDoc == null)
                {
                    return azm.ben.y();
                }

                var selection = wordApp.Selection;
                if (selection == null || selection.Range == null || string.IsNullOrWhiteSpace(selection.Text))
                {
                    return azm.ben.Z();
                }

                // All of the formatting itself is done by the static core method, which receives
                // the checked objects and the caller's options unchanged.
                return SidebarWpfView.FormatPilihanGandaCore(wordApp, activeDoc, selection, mode, styleIndex, maxOpts, applyHanging, mergeWrapped);
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string FormatNumberingParagrafSelection(string styleKey = "ANGKA_TITIK")
        {
            try
            {
                var wordApp = WordApp;
                if (wordApp == null || wordApp.Documents.Count == 0)
                {
                    return azm.ben.Y();
                }

                var activeDoc = wordApp.ActiveDocument;
                if (activeDoc == null)
                {
                    return azm.ben.y();
                }

                var selection = wordApp.Selection;
                // This check does not require non-blank text, only a selection whose Range and
                // Paragraphs are present. Its failure message also comes from a different call
                // than in the multiple-choice method.
                if (selection == null || selection.Range == null || selection.Paragraphs == null)
                {
                    return azm.ben.z();
                }

                // The formatting is delegated to the static core method along with the style key.
                return SidebarWpfView.FormatNumberingParagrafCore(wordApp, activeDoc, selection, styleKey);
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowKutipanWawancaraDialog(string selectedText = "")
        {
            try
            {
                using (var dialog = new DialogKutipanWawancara(selectedText))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        // On OK the result is the dialog's own ResultString.
                        return dialog.ResultString;
                    }
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowPresisiJarakDialog(double currentCm)
        {
            try
            {
                using (var dialog = new DialogPresisiJarak(currentCm))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        // The distance is formatted with the invariant culture, so the decimal
                        // separator is always a dot. For example, 1.25 stays "1.25" even under a
                        // comma-decimal locale.
                        return string.Format(azm.ben.aA(), dialog.JarakCm.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowPilihanOpsiDialog(string title, string subtitle, string groupTitle, object optionsObj, object subtitlesObj, int defaultIndex = 1)
        {
            try
            {
                // Options and subtitles arrive as untyped objects and are converted to string
                // arrays before the dialog receives them.
                string[] options = ToStringArray(optionsObj);
                string[] subtitles = ToStringArray(subtitlesObj);

                using (var dialog = new DialogPilihanOpsi(title, subtitle, groupTitle, options, subtitles, defaultIndex))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        // On OK the chosen index is returned as text, for example "2".
                        return dialog.SelectedIndex.ToString();
                    }
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowInputTeksDialog(string title, string subtitle, string prompt, string placeholder = "", string defaultValue = "")
        {
            try
            {
                using (var dialog = new DialogInputTeks(title, subtitle, prompt, placeholder, defaultValue))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        // On OK the typed text is returned as it is.
                        return dialog.InputValue;
                    }
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowPesanDialog(string title, string subtitle, string message, string type = "INFO", string buttons = "OK")
        {
            try
            {
                using (var dialog = new DialogPesan(title, subtitle, message, type, buttons))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    // The dialog result is not checked here; only ResultAction is used. A null or
                    // empty action is replaced with azm.ben.aa().
                    dialog.ShowDialog(owner);
                    return string.IsNullOrEmpty(dialog.ResultAction) ? azm.ben.aa() : dialog.ResultAction;
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowPresetStudioDialog(string initialJson)
        {
            try
            {
                using (var dialog = new DialogPresetStudio(initialJson))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    if (dialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
                    {
                        // On OK the dialog's ResultJson is returned unchanged; the caller is left
                        // to read it.
                        return dialog.ResultJson;
                    }
                    return azm.ben.V();
                }
            }
            catch (Exception ex)
            {
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowShortcutManagerDialog()
        {
            try
            {
                using (var dialog = new DialogPengaturanShortcut())
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    // No result is read from this dialog. After it closes, the method returns
                    // azm.ben.aa().
                    dialog.ShowDialog(owner);
                    return azm.ben.aa();
                }
            }
            catch (Exception ex)
            {
                // On failure the error is shown in a message box and also returned with the v()
                // prefix.
                System.Windows.Forms.MessageBox.Show(azm.ben.aB() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowLicenseDialog()
        {
            try
            {
                using (var dialog = new DialogAktivasiLisensi())
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    // Like the shortcut dialog, closing this dialog always returns azm.ben.aa().
                    // Activation status has to be checked separately through IsLicenseActive.
                    dialog.ShowDialog(owner);
                    return azm.ben.aa();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.aC() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return azm.ben.v() + ex.Message;
            }
        }

        public bool IsLicenseActive()
        {
            try
            {
                // Any exception while reading the license state counts as not active.
                return PintasLicenseManager.IsLoggedInAndActive;
            }
            catch { return false; }
        }

        public string ShowLoginDialog()
        {
            // Login uses the same license dialog and returns the same string.
            return ShowLicenseDialog();
        }

        public void CheckForUpdate(bool forceShow = true)
        {
            // This simply forwards forceShow to ShowUpdateDialog.
            ShowUpdateDialog(forceShow);
        }

        public void ShowUpdateDialog(bool forceShow = true)
        {
            try
            {
                // Task.Run moves the check onto a thread-pool thread, so this method returns
                // immediately. The outer catch only covers starting the task, not failures inside
                // it.
                System.Threading.Tasks.Task.Run(async () =>
                {
                    bool? dismissedFlag = null;
                    // The dismissed flag is read before the check starts. If reading it throws,
                    // null is passed instead of a value.
                    try { dismissedFlag = PintasLicenseManager.IsAppUpdateDismissed(); } catch { dismissedFlag = null; }
                    await AppUpdateManager.CheckForUpdatesAsync(forceShow, updateInfo =>
                    {
                        // A null update result produces a message only when forceShow is true, so
                        // background checks stay silent.
                        if (updateInfo == null)
                        {
                            if (forceShow)
                            {
                                System.Windows.Forms.MessageBox.Show(azm.ben.ap0(), azm.ben.ap1(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            }
                            return;
                        }

                        try
                        {
                            // The update dialog is shown without blocking, using Show, and is not
                            // disposed here. It is parented to Word's main window when that handle
                            // is nonzero.
                            var dialog = new DialogSoftwareUpdate(updateInfo, forceShow);
                            IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                            if (wordHwnd != IntPtr.Zero)
                            {
                                dialog.Show(new WindowWrapper(wordHwnd));
                            }
                            else
                            {
                                dialog.Show();
                            }
                        }
                        catch (Exception ex)
                        {
                            if (forceShow)
                            {
                                System.Windows.Forms.MessageBox.Show(azm.ben.ap2() + azm.ben.ap3() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            }
                        }
                    }, dismissedFlag);
                });
            }
            catch (Exception ex)
            {
                if (forceShow)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.ac() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        public void ShowLoginOverlay(string message = null)
        {
            try
            {
                ShowTaskPane();
                var view = GetActiveWpfView() ?? SidebarWpfView.CurrentView;
                if (view != null)
                {
                    // If the caller is already on the view's thread, the overlay is locked
                    // directly. Otherwise the call is queued on the view's dispatcher. A null
                    // message is replaced with azm.ben.aD() in both cases.
                    if (view.Dispatcher.CheckAccess())
                    {
                        view.LockSidebarAndShowLogin(message ?? azm.ben.aD());
                    }
                    else
                    {
                        view.Dispatcher.BeginInvoke(new Action(() => view.LockSidebarAndShowLogin(message ?? azm.ben.aD())));
                    }
                }
            }
            catch { }
        }

        public void ExecuteLogoutSilent()
        {
            try
            {
                // Local license data is cleared with no prompt and no UI. Failures are ignored.
                PintasLicenseManager.ClearLocalLicense();
            }
            catch { }
        }

        public void ExecuteLogoutWithConfirmation()
        {
            try
            {
                var result = System.Windows.Forms.MessageBox.Show(azm.ben.ad(), azm.ben.aE(), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                // Only a Yes answer clears the license. The confirmation box is then shown, and
                // after that the sidebar is locked behind the login overlay.
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    PintasLicenseManager.ClearLocalLicense();
                    System.Windows.Forms.MessageBox.Show(azm.ben.ae(), azm.ben.aF(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    ShowLoginOverlay(azm.ben.af());
                }
            }
            catch { }
        }

        public string ShowDocumentCompareDialog()
        {
            try
            {
                using (var dialog = new DialogKomparasiDokumen())
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    // This dialog's result is not read; the method returns azm.ben.aa() after it
                    // closes.
                    dialog.ShowDialog(owner);
                    return azm.ben.aa();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(azm.ben.aG() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return azm.ben.v() + ex.Message;
            }
        }

        public string ShowRevisionFixerDialog()
        {
            try
            {
                // Without an active license, a warning is shown and the license dialog is opened,
                // and then ah() is returned. The fixer dialog is not opened on this call, even if
                // activation succeeds in that dialog.
                if (!PintasLicenseManager.IsLoggedInAndActive)
                {
                    System.Windows.Forms.MessageBox.Show(azm.ben.ag(), azm.ben.aH(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    ShowLicenseDialog();
                    return azm.ben.ah();
                }

                // The fixer dialog receives the Word application object directly, so that it can
                // work on the open documents.
                using (var dialog = new DialogPerbaikiRevisi(WordApp))
                {
                    System.Windows.Forms.IWin32Window owner = null;
                    try
                    {
                        IntPtr wordHwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                        if (wordHwnd != IntPtr.Zero)
                        {
                            owner = new WindowWrapper(wordHwnd);
                        }
                    }
                    catch { }

                    dialog.ShowDialog(owner);
                    return azm.ben.aa();
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and also returned to the caller with the v()
                // prefix.
                System.Windows.Forms.MessageBox.Show(azm.ben.aI() + ex.Message, azm.ben.ab(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return azm.ben.v() + ex.Message;
            }
        }
    }
}
