/*
 * Nests a three-member diff operation enum inside the sidebar view class.
 */
namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : System.Windows.Controls.UserControl
    {
        public enum DiffOp
        {
            /// <summary>
            /// Being first, Equal is 0, so it is the default value.
            /// </summary>
            Equal,
            Delete,
            Insert
        }
    }
}
