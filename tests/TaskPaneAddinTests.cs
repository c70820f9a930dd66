using System.IO;
using System.Linq;
using AsistenSkripsi.TaskPane;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace AsistenSkripsi.Tests
{
    // The add-in's start as Word makes it: OnConnection, the ribbon and its licence gate.
    public class TaskPaneAddinTests
    {
        const string LicenceDialog = "Aktivasi Lisensi Pintas";

        [Fact]
        public void OnConnection_PublishesTheAddInAsTheComAddInsObject()
        {
            using (var word = new WordHost())
            {
                Assert.Same(word.Addin, word.ComAddIn.Object);
            }
        }

        [Fact]
        public void GetCustomUI_GivesTheRibbonsFourteenButtons_AllCallingOnRibbonAction()
        {
            using (var word = new WordHost())
            {
                var buttons = word.Buttons();

                Assert.Equal(new[]
                {
                    "cbBtnMargin", "cbBtnHeader", "cbBtnBersih", "cbBtnSpasi", "cbBtnUpload", "cbBtnFix", "cbBtnAi", "cbBtnMatrix",
                    "cbBtnTableApa", "cbBtnDaftarPustaka", "cbBtnSitasiAudit", "cbBtnIstilahAsing", "cbBtnDashboard", "cbBtnLicense",
                }, buttons.Select(b => b.Id));
                Assert.All(buttons, b => Assert.Equal("OnRibbonAction", b.OnAction));
            }
        }

        [Fact]
        public void GatedButtons_WithoutALicence_ShowTheNoticeAndOpenTheLicenceDialog_WithoutDoingTheirJob()
        {
            using (new PintasService())
            using (var word = new WordHost())
            {
                string text = word.Document.Content.Text;
                foreach (var id in word.Buttons().Select(b => b.Id).Where(id => id != "cbBtnDashboard" && id != "cbBtnLicense"))
                {
                    var windows = Ui.Windows(() => word.Click(id));

                    Assert.Equal(2, windows.Count);
                    Assert.StartsWith("Aktivasi Member: Akses Terbatas!\n\nSidebar Pintas saat ini terkunci.", windows[0]);
                    Assert.Equal(LicenceDialog, windows[1]);
                }
                Assert.Equal(text, word.Document.Content.Text);
                Assert.Equal(72f, word.Document.PageSetup.TopMargin);   // cbBtnMargin's 4 cm not applied
            }
        }

        [Fact]
        public void EnsureShortcutsActive_LoadsTheShortcutTemplateBesideTheAddIn_AndMarksItSaved()
        {
            // The shortcut template ships beside the add-in; its macros aren't in the sources, so an empty file stands for it.
            // Its name is a hidden text: the string table's accessor gives it.
            string name = (string)typeof(TaskPaneAddin).Assembly.GetType("azm.ben").GetMethod("b").Invoke(null, null);
            string file = Path.Combine(Path.GetDirectoryName(typeof(TaskPaneAddin).Assembly.Location), name);
            File.WriteAllText(file, "");
            try
            {
                using (var word = new WordHost())
                {
                    word.Word.Documents.Add();   // Word's NewDocument: OnConnection hooked EnsureShortcutsActive to it
                    Word.Template template = word.Word.Templates.Cast<Word.Template>().Single(t => t.Name == name);
                    template.Saved = false;      // as running its shortcut macro leaves it

                    word.Macro("EnsureShortcutsActive");

                    Assert.True(template.Saved);
                    Assert.Equal(new[] { "Normal.dotm", name }, word.Word.Templates.Cast<Word.Template>().Select(t => t.Name));
                }
            }
            finally { File.Delete(file); }
        }
    }
}
