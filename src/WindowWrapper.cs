using System;

namespace AsistenSkripsi.TaskPane
{
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private nint A;

        public WindowWrapper(nint handle)
        {
            A = handle;
        }

        public nint Handle => A;
    }
}
