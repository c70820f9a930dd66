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
        [Theory]
        [InlineData("Ctrl + Alt", "Ctrl + Alt + F5")]
        [InlineData("Hanya Alt", "Alt + F5")]
        public void ShowShortcutManagerDialog_SavesTheChangedShortcut_ListedNextTime(string modifier, string shortcut)
        {
            using (var word = new WordHost())
            {
                string message = null, listed = null;
                object reloaded = null;
                word.Show("ShowShortcutManagerDialog", new object[0], d =>
                {
                    Ui.Field<TabControl>(d, "tabControl").SelectedIndex = 1;   // "Ubah Pintasan Keyboard"
                    Ui.Field<ComboBox>(d, "comboBoxAction").SelectedIndex = 1;
                    Ui.Field<ComboBox>(d, "comboBoxModifier").SelectedItem = modifier;
                    Ui.Field<ComboBox>(d, "comboBoxKey").SelectedItem = "F5";
                    Ui.Press(d, "💾 Simpan & Terapkan Pengubahan Pintasan");
                    Ui.Press(d, "Tutup");
                }, box => message = Ui.Title(box));
                word.Show("ShowShortcutManagerDialog", new object[0], d =>
                {
                    listed = Ui.Field<ListView>(d, "listViewShortcuts").Items[1].SubItems[2].Text;
                    Ui.Field<ComboBox>(d, "comboBoxAction").SelectedIndex = 1;
                    reloaded = Ui.Field<ComboBox>(d, "comboBoxModifier").SelectedItem;
                });

                Assert.Equal("Sukses: Berhasil menyimpan pintasan:\nFungsi: Tutup Drawer Peta Navigasi (Alt+X)\nPintasan: " + shortcut, message);
                Assert.Contains("\"PetaNavigasi_Close\": \"" + shortcut + "\"", File.ReadAllText(Path.Combine(configHome, "AsistenSkripsi_TaskPane_Shortcuts.ini")));
                Assert.Equal(shortcut, listed);
                Assert.Equal(modifier, reloaded);
            }
        }
    }
}
