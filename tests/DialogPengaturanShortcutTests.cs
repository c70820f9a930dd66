using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowShortcutManagerDialog(), called as a macro calls it: the dialog saves its own changes (to
    // GetFolderPath(ApplicationData)/AsistenSkripsi_TaskPane_Shortcuts.ini, $XDG_CONFIG_HOME under Mono, pointed at a
    // temporary folder here); it has only "Tutup".
    public class DialogPengaturanShortcutTests : TempConfigHome
    {
        [Fact]
        public void ShowShortcutManagerDialog_SavesTheChangedShortcut_ListedNextTime()
        {
            using (var word = new WordHost())
            {
                string message = null, listed = null;
                word.Show("ShowShortcutManagerDialog", new object[0], d =>
                {
                    Ui.Field<TabControl>(d, "tabControl").SelectedIndex = 1;   // "Ubah Pintasan Keyboard"
                    Ui.Field<ComboBox>(d, "comboBoxAction").SelectedIndex = 1;
                    Ui.Field<ComboBox>(d, "comboBoxModifier").SelectedItem = "Ctrl + Alt";
                    Ui.Field<ComboBox>(d, "comboBoxKey").SelectedItem = "F5";
                    Ui.Press(d, "💾 Simpan & Terapkan Pengubahan Pintasan");
                    Ui.Press(d, "Tutup");
                }, box => message = Ui.Title(box));
                word.Show("ShowShortcutManagerDialog", new object[0], d => listed = Ui.Field<ListView>(d, "listViewShortcuts").Items[1].SubItems[2].Text);

                Assert.Equal("Sukses: Berhasil menyimpan pintasan:\nFungsi: Tutup Drawer Peta Navigasi (Alt+X)\nPintasan: Ctrl + Alt + F5", message);
                Assert.Contains("\"PetaNavigasi_Close\": \"Ctrl + Alt + F5\"", File.ReadAllText(Path.Combine(configHome, "AsistenSkripsi_TaskPane_Shortcuts.ini")));
                Assert.Equal("Ctrl + Alt + F5", listed);
            }
        }
    }
}
