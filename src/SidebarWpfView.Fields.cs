using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        private static readonly List<ChatHistoryEntry> chatHistory = new List<ChatHistoryEntry>();
        private TextBox blp { get { return textBox6; } set { textBox6 = value; } }
        private TextBox blt { get { return textBox10; } set { textBox10 = value; } }
        private ModernDropdown blv { get { return dropdown6; } set { dropdown6 = value; } }
        private ModernDropdown blx { get { return dropdown8; } set { dropdown8 = value; } }
        private ProgressBar blz { get { return progressBar2; } set { progressBar2 = value; } }
        private TextBlock bma { get { return textBlock6; } set { textBlock6 = value; } }
        private TextBox bnc { get { return textBox13; } set { textBox13 = value; } }
        private TextBox bnk { get { return textBox16; } set { textBox16 = value; } }
    }
}
