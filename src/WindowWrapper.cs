using System;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Adapts a raw window handle to IWin32Window, such as for a WinForms dialog owner.
    /// </summary>
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private nint handle;

        /// <summary>
        /// The handle is stored unchecked; zero is accepted.
        /// </summary>
        public WindowWrapper(nint handle)
        {
            this.handle = handle;
        }

        public nint Handle => handle;
    }
}
