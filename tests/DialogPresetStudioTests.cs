using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // TaskPaneAddin.ShowPresetStudioDialog(initialJson) returns ResultJson after OK; the sidebar passes "".
    // Saved presets go to GetFolderPath(ApplicationData)/AsistenSkripsi_Presets; under Mono that folder is
    // $XDG_CONFIG_HOME (read at each call), pointed here at a temporary folder.
    public class DialogPresetStudioTests : IDisposable
    {
        readonly string configHome = Path.Combine(Path.GetTempPath(), "presetstudio-" + Guid.NewGuid().ToString("N"));
        readonly string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public DialogPresetStudioTests()
        {
            Directory.CreateDirectory(configHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
            Directory.Delete(configHome, true);
        }

        [Fact]
        public void Ok_ResultJsonHoldsTheCallersPresetWithTheUsersChanges()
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
            using (var d = new DialogPresetStudio(initial.ToJson()))
            {
                var result = Ui.Run(d, () =>
                {
                    Ui.Press(d, "Margin Tesis Weldadex (3-3-3-3)");
                    Ui.Field<RadioButton>(d, "radSpasi1").Checked = true;
                    Ui.Field<CheckBox>(d, "chkSafetyMargin").Checked = false;
                    Ui.Press(d, "Simpan Preset Kampus");
                });

                Assert.Equal(DialogResult.OK, result);
                var expected = CampusPreset.FromJson(initial.ToJson());
                expected.MarginKiri = expected.MarginAtas = expected.MarginKanan = expected.MarginBawah = 3.0;
                expected.LineSpacing = 1.0;
                expected.SafetyMarginCm = 0;
                Assert.Equal(expected.ToJson(), CampusPreset.FromJson(d.ResultJson).ToJson());
            }
        }

        [Fact]
        public void SavedPreset_IsWrittenToThePresetsFolderAndListedNextTime()
        {
            const string name = "FT/UNY: S1";   // '/' and ':' can't stand in a file name
            string dir = Path.Combine(configHome, "AsistenSkripsi_Presets");
            using (var d = new DialogPresetStudio(""))
            {
                string message = null;
                Ui.Run(d, () =>
                {
                    Ui.Field<TextBox>(d, "txtPresetNama").Text = name;
                    Ui.Field<ComboBox>(d, "cboFontName").SelectedItem = "Georgia";
                    Ui.Field<RadioButton>(d, "radSpasi115").Checked = true;
                    Ui.Field<RadioButton>(d, "radStrukturModern").Checked = true;
                    message = Ui.AnswerMessageBox(() => Ui.Press(d, "Simpan ke Koleksi"));
                });

                string file = Path.Combine(dir, "FT_UNY_ S1.json");
                Assert.Equal("Preset Tersimpan: Preset berhasil disimpan di: " + file, message);
                var saved = CampusPreset.FromJson(File.ReadAllText(file));
                Assert.Equal((name, "Georgia", 1.15), (saved.Name, saved.FontName, saved.LineSpacing));
                Assert.Equal(name, Ui.Field<ComboBox>(d, "cboSavedPresets").SelectedItem);
                Assert.True(Ui.Field<RadioButton>(d, "radSpasi115").Checked && Ui.Field<RadioButton>(d, "radStrukturModern").Checked);
            }

            using (var again = new DialogPresetStudio(""))
            {
                var listed = Ui.Field<ComboBox>(again, "cboSavedPresets").Items.Cast<string>();
                Assert.Equal(name, listed.Last());
            }
        }
    }
}
