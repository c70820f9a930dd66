/*
 * Builds the sidebar's score rows and export panel, and writes check results into the active Word
 * document. CreateScoreRow returns a three-column grid and hands back its bar and value text
 * through out parameters, so the caller can update them later. CreateExportPanel wires two
 * buttons. The first runs ExportReportToActiveDocument, which appends a page break, headings,
 * tables and recommendations built from the class's numberingReport fields, all inside one custom
 * undo record. The second searches the document text for NiDictionary keys and attaches a Word
 * comment to each match.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Office.Interop.Word;
using WdParagraphAlignment = Microsoft.Office.Interop.Word.WdParagraphAlignment;
using WdBreakType = Microsoft.Office.Interop.Word.WdBreakType;
using WdColor = Microsoft.Office.Interop.Word.WdColor;
using System.Windows.Forms;
using UserControl = System.Windows.Controls.UserControl;
using Button = System.Windows.Controls.Button;
using Brushes = System.Windows.Media.Brushes;
using FontFamily = System.Windows.Media.FontFamily;
using MessageBox = System.Windows.MessageBox;
using Orientation = System.Windows.Controls.Orientation;
using TextBox = System.Windows.Controls.TextBox;
using ProgressBar = System.Windows.Controls.ProgressBar;

namespace AsistenSkripsi.TaskPane {
public partial class SidebarWpfView : UserControl
{
    /// <summary>
    /// Builds one label, bar and percentage row. The caller must keep the two out references,
    /// because nothing else links them back to the row.
    /// </summary>
    private Grid CreateScoreRow(string label, out ProgressBar progressBar, out TextBlock valueText)
    {
        Grid row;
        TextBlock labelText;
        Grid grid = new Grid {Margin = new System.Windows.Thickness(0, 2, 0, 3)};
        row = grid;
        ColumnDefinitionCollection labelColumns = row.ColumnDefinitions;
        // The two star columns share whatever width the fixed 38-unit value column leaves, in a
        // 1.3 to 1.1 ratio. For a 276-unit row, 238 remains, so the label gets about 128.9 and the
        // bar about 109.1.
        ColumnDefinition labelColumn = new ColumnDefinition {Width = new System.Windows.GridLength(1.3, System.Windows.GridUnitType.Star)};
        labelColumns.Add(labelColumn);
        ColumnDefinitionCollection barColumns = row.ColumnDefinitions;
        ColumnDefinition barColumn = new ColumnDefinition {Width = new System.Windows.GridLength(1.1, System.Windows.GridUnitType.Star)};
        barColumns.Add(barColumn);
        ColumnDefinitionCollection valueColumns = row.ColumnDefinitions;
        ColumnDefinition valueColumn = new ColumnDefinition {Width = new System.Windows.GridLength(38)};
        valueColumns.Add(valueColumn);
        TextBlock labelBlock = new TextBlock
        {
            Text = label, FontSize = 9,
            Foreground = new SolidColorBrush(Color.FromRgb(51, 65, 85)),
            VerticalAlignment = VerticalAlignment.Center
        };
        labelText=labelBlock;
        // Column indexes 0, 1 and 2 follow the order the column definitions were added, so the
        // label, bar and value must keep that order.
        Grid.SetColumn(labelText, 0);
        row.Children.Add(labelText);
        // Maximum is 100, so callers can assign a percentage straight to Value. The starting Value
        // and the "0%" text are set separately, so a caller has to update both.
        ProgressBar bar = new ProgressBar
        {
            Height = 6, Maximum = 100, Value = 80,
            VerticalAlignment = VerticalAlignment.Center,
            Foreground = new SolidColorBrush(Color.FromRgb(37, 99, 235)),
            Background = new SolidColorBrush(Color.FromRgb(226, 232, 240)),
            Margin = new System.Windows.Thickness(4,0,6,0)
        };
        progressBar=bar;
        Grid.SetColumn(progressBar, 1);
        row.Children.Add(progressBar);
        TextBlock valueBlock = new TextBlock
        {
            Text = "0%", FontSize = 10, FontWeight = FontWeights.Bold,
            Foreground = new SolidColorBrush(Color.FromRgb(30, 41, 59)),
            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Center
        };
        valueText=valueBlock;
        Grid.SetColumn(valueText, 2);
        row.Children.Add(valueText);
        return row;
    }

    /// <summary>
    /// Starts from CreateSectionPanel and stacks a bold heading, a wrapped description and the two
    /// report buttons. The click handlers are attached here, so each button works only after this
    /// panel has been built.
    /// </summary>
    private StackPanel CreateExportPanel()
    {
        StackPanel panel = CreateSectionPanel();
        panel.Children.Add(new TextBlock
        {
            Text = "💾 Ekspor Hasil ke Word",
            FontWeight = FontWeights.Bold, FontSize = 12,
            Foreground = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
            Margin = new System.Windows.Thickness(0, 0, 0, 2)
        });
        panel.Children.Add(new TextBlock
        {
            Text = "Buat laporan terstruktur (.docx) dari hasil cek",
            FontSize = 10,
            Foreground = new SolidColorBrush(Color.FromRgb(100, 116, 139)),
            TextWrapping = TextWrapping.Wrap, Margin = new System.Windows.Thickness(0,0,0,6)
        });
        Button suggestionsButton = CreateReportButton("📋 Saran Perbaikan Struktur", Color.FromRgb(21, 128, 61), ButtonTextColor());
        suggestionsButton.Click += SuggestionsButton_Click;
        panel.Children.Add(suggestionsButton);
        Button evidenceButton = CreateReportButton("📸 Bukti Ketidaksesuaian Terdeteksi", Color.FromRgb(29, 78, 216), ButtonTextColor());
        // The top margin separates the second button from the first; the first keeps its default
        // margin.
        evidenceButton.Margin = new System.Windows.Thickness(0, 6, 0, 0);
        evidenceButton.Click += EvidenceButton_Click;
        panel.Children.Add(evidenceButton);
        return panel;
    }

    /// <summary>
    /// Appends a full report after the last paragraph of the active document. It returns silently
    /// when Word is unavailable or has no documents. The document count is checked before
    /// ActiveDocument is read, because Word raises an error for ActiveDocument when no document is
    /// open.
    /// </summary>
    private void ExportReportToActiveDocument()
    {
        Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
        if (wordApp==null || wordApp.Documents.Count==0){return;}
        Microsoft.Office.Interop.Word.Document document = wordApp.ActiveDocument;
        if (document==null){return;}
        // Nothing is changed unless the user answers Yes; closing the dialog or choosing No
        // returns immediately.
        System.Windows.Forms.DialogResult answer = System.Windows.Forms.MessageBox.Show("Tambah halaman saran ke akhir dokumen aktif?", "Ekspor Perbaikan", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
        if (answer!=System.Windows.Forms.DialogResult.Yes){return;}
        Microsoft.Office.Interop.Word.UndoRecord undoRecord=null;
        // Groups every later edit into a single undo step under this name. If the record can't be
        // obtained or started, the error is swallowed, the export still runs, and its edits undo
        // one by one.
        try{undoRecord=wordApp.UndoRecord;if(undoRecord!=null){undoRecord.StartCustomRecord("Ekspor Hasil Asisten Skripsi");}}catch{}
        // On any exception, the catch block turns screen updating back on and shows the message.
        // The finally block always closes the undo record, so whatever was inserted before a
        // failure stays in the document and can be undone as one step.
        try
        {
            // Turning screen updating off avoids a redraw after each insertion. It is turned back
            // on after success and in the catch block.
            wordApp.ScreenUpdating=false;
            // Content.End-1 sits just before the document's final paragraph mark, so this
            // collapsed range appends at the very end. Each later block recomputes the position
            // because every insertion moves the end.
            Microsoft.Office.Interop.Word.Range pageBreakRange = document.Range(document.Content.End-1, document.Content.End-1);
            pageBreakRange.InsertBreak(WdBreakType.wdPageBreak);
            Microsoft.Office.Interop.Word.Range titleRange = document.Range(document.Content.End-1, document.Content.End-1);
            // Assigning Text to a collapsed range expands the range over the new text, so the font
            // and paragraph settings that follow apply only to the title. The trailing \r closes
            // the paragraph, so the next block starts on a new line.
            titleRange.Text = "HASIL CEK NASKAH SKRIPSI\r";
            titleRange.Font.Name=di(); titleRange.Font.Size=13; titleRange.Font.Bold=1; titleRange.ParagraphFormat.Alignment=WdParagraphAlignment.wdAlignParagraphCenter; titleRange.ParagraphFormat.SpaceAfter=2;
            Microsoft.Office.Interop.Word.Range subtitleRange = document.Range(document.Content.End-1, document.Content.End-1);
            subtitleRange.Text = "Asisten Skripsi Fakultas Kedokteran GALNORIO\r"; subtitleRange.Font.Name=di(); subtitleRange.Font.Size=10; subtitleRange.Font.Italic=1; subtitleRange.Font.Color=WdColor.wdColorGray50; subtitleRange.ParagraphFormat.Alignment=WdParagraphAlignment.wdAlignParagraphCenter; subtitleRange.ParagraphFormat.SpaceAfter=10;
            Microsoft.Office.Interop.Word.Range infoRange = document.Range(document.Content.End-1, document.Content.End-1);
            // The table is four rows by two columns: a bold label on the left and its value on the
            // right.
            Microsoft.Office.Interop.Word.Table infoTable = document.Tables.Add(infoRange, 4, 2);
            infoTable.Borders.Enable=1; infoTable.Range.Font.Name=di(); infoTable.Range.Font.Size=10;
            // The WIB suffix is literal text appended to DateTime.Now, which is local machine
            // time.
            infoTable.Cell(1,1).Range.Text="Tanggal:"; infoTable.Cell(1,1).Range.Font.Bold=1; infoTable.Cell(1,2).Range.Text=DateTime.Now.ToString("dd MMM yyyy HH:mm")+" WIB";
            infoTable.Cell(2,1).Range.Text="Berkas:"; infoTable.Cell(2,1).Range.Font.Bold=1; infoTable.Cell(2,2).Range.Text=numberingReportDocumentName;
            // With 12 errors and numberingRiskPercent 35, the cell reads "12 masalah (35%)".
            infoTable.Cell(3,1).Range.Text="Total Error:"; infoTable.Cell(3,1).Range.Font.Bold=1; infoTable.Cell(3,2).Range.Text=numberingReportErrorCount+" masalah ("+numberingRiskPercent+"%)"; infoTable.Cell(3,2).Range.Font.Bold=1;
            infoTable.Cell(4,1).Range.Text="Tingkat Kepercayaan:"; infoTable.Cell(4,1).Range.Font.Bold=1; infoTable.Cell(4,2).Range.Text=numberingReportRiskLabel; infoTable.Cell(4,2).Range.Font.Bold=1;
            Microsoft.Office.Interop.Word.Range summaryHeadingRange = document.Range(document.Content.End-1, document.Content.End-1);
            summaryHeadingRange.Text="A. Ringkasan Hasil Pemeriksaan Global\r"; summaryHeadingRange.Font.Name=di(); summaryHeadingRange.Font.Size=11; summaryHeadingRange.Font.Bold=1; summaryHeadingRange.ParagraphFormat.Alignment=WdParagraphAlignment.wdAlignParagraphLeft; summaryHeadingRange.ParagraphFormat.SpaceAfter=4;
            Microsoft.Office.Interop.Word.Range summaryRange = document.Range(document.Content.End-1, document.Content.End-1);
            // Seven rows give one header row plus the six data rows of the rows array; five
            // columns match both the headers and the array width.
            Microsoft.Office.Interop.Word.Table summaryTable = document.Tables.Add(summaryRange, 7, 5);
            summaryTable.Borders.Enable=1; summaryTable.Range.Font.Name=di(); summaryTable.Range.Font.Size=9.5f;
            string[] headers ={"Komponen / Aspek","Fakta Analisis","Kesimpulan","Skor (%)","Keputusan Akhir"};
            // Word cells are 1-based, so the header text is taken from index column-1.
            for(int column=1;column<=5;column++) {Cell headerCell=summaryTable.Cell(1,column); headerCell.Range.Text=headers[column-1]; headerCell.Range.Font.Bold=1; headerCell.Shading.BackgroundPatternColor=(WdColor)0xF1F5F9;}
            // Each row holds a label, two fixed texts, a score and a decision. The decision is
            // "SESUAI STANDAR" when the score reaches the threshold and "PERLU REVISI" otherwise.
            // The threshold is 80 everywhere except the third row, which uses 75, so 76 passes
            // there but would fail elsewhere. The sixth row shows numberingReportRiskLabel instead
            // of a computed decision.
            string[,] rows ={
                {"1. Kerangka Paragraf / Standar Ilmiah","Berdasarkan skor heuristik grid dan kepatuhan sistem panduan terbaru fakultas.","Peringatan struktur dan tata letak naskah membutuhkan revisi mandiri.",numberingSharePercent+"%",numberingSharePercent>=80?"SESUAI STANDAR":"PERLU REVISI"},
                {"2. Kerapatan Referensi Ilmiah","Total Dirujuk mencakup integrasi heuristik terkomputasi dari berbagai jenis artikel dan buku referensi ilmiah addin fakultas.","Referensi bertajuk dalam jenis tinjauan pustaka maupun metodologi.",numberingReportStyleMatchPercent+"%",numberingReportStyleMatchPercent>=80?"SESUAI STANDAR":"PERLU REVISI"},
                {"3. Penyengkokolian Langkah Mandiri","Teknik sintaksis analisis berskala lokal JARVIS yang mengikuti prosedur panduan penulisan yang diacu.","Peringatan struktur dan tata letak naskah membutuhkan revisi mandiri.",numberingReportLongParagraphPercent+"%",numberingReportLongParagraphPercent>=75?"SESUAI STANDAR":"PERLU REVISI"},
                {"4. Bentuk Teknik Penulisan Fleksibel","Analisis kepatuhan berbasis sistem pakar pada redaksi kalimat dan penyobekan kata.","Peringatan struktur dan tata letak naskah membutuhkan revisi mandiri.",numberingReportQuestionLinePercent+"%",numberingReportQuestionLinePercent>=80?"SESUAI STANDAR":"PERLU REVISI"},
                {"5. Ungkapan Pembatalan Terselubung","Pencarian lokal eksklusi negasif terhadap kalimat positivisme positivistik & kata keterangan bit bantu.","Redaksi konfirmal kokoh dengan kata sifat deskriptif kompeten.",numberingReportRiskPercent+"%",numberingReportRiskPercent>=80?"SESUAI STANDAR":"PERLU REVISI"},
                {"6. Evaluasi Kebaruan & Validitas Umum","Metrik mesin konsistensi JARVIS terintegrasi memandu evaluasi skor standar normatif heuristik addin fakultas.","Hasil akhir mengikuti tingkat kepercayaan pemeriksaan.",numberingRiskPercent+"%",numberingReportRiskLabel}
            };
            // rowIndex 0 to 5 maps to table rows 2 to 7, because row 1 holds the headers. The last
            // data row is bolded and shaded to set off the overall result. These loop bounds must
            // stay in step with the array's 6 by 5 shape and the 7 by 5 table.
            for(int rowIndex=0;rowIndex<6;rowIndex++) for(int columnIndex=0;columnIndex<5;columnIndex++) { summaryTable.Cell(rowIndex+2,columnIndex+1).Range.Text=rows[rowIndex,columnIndex]; if(rowIndex==5) { summaryTable.Cell(rowIndex+2,columnIndex+1).Range.Font.Bold=1; summaryTable.Cell(rowIndex+2,columnIndex+1).Shading.BackgroundPatternColor=(WdColor)0xDCFCE7;}}
            Microsoft.Office.Interop.Word.Range recommendationHeadingRange = document.Range(document.Content.End-1, document.Content.End-1);
            recommendationHeadingRange.Text="Rekomendasi Poin Prioritas & Kritik\r"; recommendationHeadingRange.Font.Name=di(); recommendationHeadingRange.Font.Size=11; recommendationHeadingRange.Font.Bold=1; recommendationHeadingRange.ParagraphFormat.Alignment=WdParagraphAlignment.wdAlignParagraphLeft; recommendationHeadingRange.ParagraphFormat.SpaceAfter=2;
            Microsoft.Office.Interop.Word.Range recommendationRange = document.Range(document.Content.End-1, document.Content.End-1);
            // The three fields are inserted verbatim, each ending its own numbered paragraph. A
            // null field interpolates as empty text, and any \r inside a field starts an extra
            // paragraph.
            recommendationRange.Text=$"1. Kronologi Skripsi: {numberingReportDetectionSummary}\r2. Referensi Ilmiah: {numberingReportStatusText}\r3. Gaya Bahasa Ilmiah: {numberingReportRiskReasons}\r"; recommendationRange.Font.Name=di(); recommendationRange.Font.Size=10; recommendationRange.ParagraphFormat.SpaceAfter=6;
            Microsoft.Office.Interop.Word.Range signatureRange = document.Range(document.Content.End-1, document.Content.End-1);
            // The 2 by 2 table has its borders off. The dotted lines mark two signature places,
            // and only cell (2,1) gets a caption, which leaves cell (2,2) empty.
            Microsoft.Office.Interop.Word.Table signatureTable = document.Tables.Add(signatureRange, 2, 2);
            signatureTable.Borders.Enable=0; signatureTable.Range.Font.Name=di(); signatureTable.Range.Font.Size=10;
            signatureTable.Cell(1,1).Range.Text="..........................................."; signatureTable.Cell(1,1).Range.ParagraphFormat.Alignment=WdParagraphAlignment.wdAlignParagraphCenter;
            signatureTable.Cell(1,2).Range.Text="..........................................."; signatureTable.Cell(1,2).Range.ParagraphFormat.Alignment=WdParagraphAlignment.wdAlignParagraphCenter;
            signatureTable.Cell(2,1).Range.Text="Tanda Tangan Pengesah Akademik:"; signatureTable.Cell(2,1).Range.Font.Size=8.5f; signatureTable.Cell(2,1).Range.Font.Italic=1; signatureTable.Cell(2,1).Range.Font.Color=WdColor.wdColorGray50;
            // Screen updating is turned back on before the success message, so the inserted report
            // is visible behind the dialog.
            wordApp.ScreenUpdating=true;
            System.Windows.Forms.MessageBox.Show("Berhasil! Laporan lengkap dengan rekomendasi kritis telah ditulis ke akhir dokumen Word Anda.","Asisten Skripsi",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);
        }
        catch(Exception ex){try{wordApp.ScreenUpdating=true;}catch{} System.Windows.Forms.MessageBox.Show("Gagal mengekspor laporan:\r\n"+ex.Message,"Asisten Skripsi",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Hand);}
        finally{try{if(undoRecord!=null){undoRecord.EndCustomRecord();}}catch{}}
    }

    /// <summary>
    /// Forwards to azm.ben.di(). Each block's Font.Name takes the returned string, calling it again
    /// every time.
    /// </summary>
    private static string di() => azm.ben.di();
    /// <summary>
    /// Both report buttons use white text over their own background colours.
    /// </summary>
    private static Color ButtonTextColor() => Colors.White;
    /// <summary>
    /// The sender and event arguments are ignored; every click runs the whole confirm-and-append
    /// export.
    /// </summary>
    private void SuggestionsButton_Click(object sender, RoutedEventArgs e) => ExportReportToActiveDocument();

    /// <summary>
    /// The background colour is reused as the border brush, so the button shows as one solid
    /// colour.
    /// </summary>
    private Button CreateReportButton(string label, Color background, Color foreground)
    {
        return new Button
        {
            Content = label, FontSize = 10.5, FontWeight = FontWeights.SemiBold, Height = 30,
            Background = new SolidColorBrush(background), Foreground = new SolidColorBrush(foreground),
            BorderBrush = new SolidColorBrush(background), Cursor = System.Windows.Input.Cursors.Hand
        };
    }

    // Evidence of the check: every non-standard term of the glossary found in the document gets a Word comment with its standard form.
    private void EvidenceButton_Click(object sender, RoutedEventArgs e)
    {
        // Unlike the full export, this handler asks for no confirmation before marking the
        // document.
        Microsoft.Office.Interop.Word.Application wordApp = TaskPaneAddin.WordApp;
        if (wordApp == null || wordApp.Documents.Count == 0) return;
        Microsoft.Office.Interop.Word.Document document = wordApp.ActiveDocument;
        // A single snapshot of the document text is searched. The match indexes from this string
        // are later passed directly as Word range positions.
        string text = document.Content.Text ?? "";
        var found = new System.Collections.Generic.List<System.Tuple<int, int, string, string>>();
        foreach (var pair in NiDictionary)
        {
            // Entries whose key already equals its value, ignoring case, are skipped because the
            // term is already written in its standard form. For example, a key "Data" with the
            // value "data" produces no matches.
            if (string.Equals(pair.Key, pair.Value, StringComparison.OrdinalIgnoreCase)) continue;
            // Regex.Escape makes the key match literally, the \b anchors restrict it to whole
            // words, and IgnoreCase accepts any capitalisation. Each tuple stores the start,
            // length, text as written, and standard form.
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(text, @"\b" + System.Text.RegularExpressions.Regex.Escape(pair.Key) + @"\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                found.Add(System.Tuple.Create(m.Index, m.Length, m.Value, pair.Value));
        }
        // When nothing is found, only an information message is shown, and the document is left
        // untouched.
        if (found.Count == 0)
        {
            System.Windows.Forms.MessageBox.Show("Tidak ditemukan istilah yang menyimpang dari bentuk baku.", "Asisten Skripsi", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            return;
        }
        // Sorting by descending start means later positions are commented first. Anything inserted
        // there cannot shift the offsets of matches still to be processed. Matches from different
        // keys at the same place each get their own comment.
        found.Sort((x, y) => y.Item1.CompareTo(x.Item1));
        // All comments are added inside the delegate passed to RunWithUndo, together with the
        // label "Bukti Ketidaksesuaian".
        RunWithUndo("Bukti Ketidaksesuaian", () =>
        {
            foreach (var item in found)
            {
                Microsoft.Office.Interop.Word.Range range = document.Range(item.Item1, item.Item1 + item.Item2);
                // The note is typed as object because Comments.Add takes its text by ref. Item3
                // keeps the document's own casing. For example, "Analisa" with the value
                // "analisis" gives: Bukti ketidaksesuaian: "Analisa" sebaiknya ditulis "analisis".
                object note = "Bukti ketidaksesuaian: \"" + item.Item3 + "\" sebaiknya ditulis \"" + item.Item4 + "\".";
                document.Comments.Add(range, ref note);
            }
        });
        // The count is the number of regex matches, so overlapping matches from different keys are
        // each counted.
        System.Windows.Forms.MessageBox.Show(found.Count + " bukti ketidaksesuaian ditandai dengan komentar di dokumen.", "Asisten Skripsi", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
    }
}

}
