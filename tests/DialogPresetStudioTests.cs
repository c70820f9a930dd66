using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // ShowPresetStudioDialog(initialJson), called as a macro calls it (the sidebar passes ""): the preset's JSON.
    // Saved presets go to GetFolderPath(ApplicationData)/AsistenSkripsi_Presets; under Mono that folder is
    // $XDG_CONFIG_HOME (read at each call), pointed here at a temporary folder.
    public class DialogPresetStudioTests : TempConfigHome
    {
        [Fact]
        public void ShowPresetStudioDialog_ReturnsTheCallersPresetWithTheUsersChanges()
        {
            var initial = new CampusPreset
            {
                Name = "FT UNY", MarginKiri = 3.5, MarginAtas = 3.5, MarginKanan = 2.5, MarginBawah = 2.5,
                FontName = "Cambria", FontSizeBody = 11, FontSizeBab = 16, LineSpacing = 2.0, FirstLineIndentCm = 1.25,
                Hierarchy = "STRUKTUR KOMPAK: kepala BAB dan judul dalam satu baris (2.BAB).",
                CoverPlain = false, FrontRoman = true, ChapterBottom = false, SafetyMarginCm = 1.5,
                EnableShortcuts = true, ShortcutBab = "Ctrl+1", ShortcutSubBab = "Ctrl+2", ShortcutAnakSub = "F8", ShortcutPoin = "F10",
                AutoEnterBody = false,
            };
            using (var word = new WordHost())
            {
                string result = word.Show("ShowPresetStudioDialog", new object[] { initial.ToJson() }, d =>
                {
                    Ui.Press(d, "Margin Tesis Weldadex (3-3-3-3)");
                    Ui.Field<RadioButton>(d, "radSpasi1").Checked = true;
                    Ui.Field<CheckBox>(d, "chkSafetyMargin").Checked = false;
                    Ui.Press(d, "Simpan Preset Kampus");
                });

                var expected = CampusPreset.FromJson(initial.ToJson());
                expected.MarginKiri = expected.MarginAtas = expected.MarginKanan = expected.MarginBawah = 3.0;
                expected.LineSpacing = 1.0;
                expected.SafetyMarginCm = 0;
                Assert.Equal(expected.ToJson(), CampusPreset.FromJson(result).ToJson());
            }
        }

        [Fact]
        public void ShowPresetStudioDialog_SavedPreset_IsWrittenToThePresetsFolderAndListedNextTime()
        {
            const string name = "FT/UNY: S1";   // '/' and ':' can't stand in a file name
            string file = Path.Combine(configHome, "AsistenSkripsi_Presets", "FT_UNY_ S1.json");
            using (var word = new WordHost())
            {
                string message = null, selected = null, listed = null;
                bool kept = false;
                word.Show("ShowPresetStudioDialog", new object[] { "" }, d =>
                {
                    Ui.Field<TextBox>(d, "txtPresetNama").Text = name;
                    Ui.Field<ComboBox>(d, "cboFontName").SelectedItem = "Georgia";
                    Ui.Field<RadioButton>(d, "radSpasi115").Checked = true;
                    Ui.Field<RadioButton>(d, "radStrukturModern").Checked = true;
                    Ui.Press(d, "Simpan ke Koleksi");
                    selected = (string)Ui.Field<ComboBox>(d, "cboSavedPresets").SelectedItem;
                    kept = Ui.Field<RadioButton>(d, "radSpasi115").Checked && Ui.Field<RadioButton>(d, "radStrukturModern").Checked;
                }, box => message = Ui.Title(box));
                word.Show("ShowPresetStudioDialog", new object[] { "" }, d => listed = Ui.Field<ComboBox>(d, "cboSavedPresets").Items.Cast<string>().Last());

                Assert.Equal("Preset Tersimpan: Preset berhasil disimpan di: " + file, message);
                var saved = CampusPreset.FromJson(File.ReadAllText(file));
                Assert.Equal((name, "Georgia", 1.15), (saved.Name, saved.FontName, saved.LineSpacing));
                Assert.Equal((name, true, name), (selected, kept, listed));
            }
        }
    }
}
