/*
 * Adds a "Pilihan Ganda" (multiple-choice) section to the Word sidebar. It rewrites the option
 * prefixes of selected multiple-choice text and inserts a question-compilation table with a
 * sign-off block at the end of the active document. BuildPilihanGandaSection creates the controls
 * and wires three buttons: two go to formatting routines, and the third goes to AturTabelSoal.
 * AturTabelSoal collects the question type and activity through dialogs, reads numbered lines from
 * the selection into daftarSoal, and then calls SisipkanTabelSoal, which reads those shared fields
 * to build the table. FormatPilihanGandaCore relabels options using FormatOptionPrefix,
 * TryParseOptionLine and IsQuestionOrDialogueLine. Both Word-editing routines turn off screen
 * updating and group their edits in one custom undo record.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using MessageBox = System.Windows.Forms.MessageBox;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView : UserControl
    {
        #region Sisipkan Tabel Soal

        /// <summary>
        /// Membuat tabel soal terstruktur di akhir dokumen, diikuti bagian pengesahan.
        /// Tabel berisi penyusun, kolom jenis soal, tugas asesor, nomor LO, nomor LK, dan keterangan.
        /// </summary>
        private void SisipkanTabelSoal()
        {
            // Without a Word instance or an open document the method returns silently, showing no
            // message.
            Word.Application app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;
            Word.Document doc = app.ActiveDocument;
            if (doc == null) return;

            // Peringatan konfirmasi
            DialogResult konfir = MessageBox.Show(
                "Pastikan kursor ada di posisi yang benar.\n\nSisipkan tabel soal di sini?",
                "Konfirmasi Sisipkan Tabel",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            // Any answer other than Yes cancels here, before an undo record is opened, so a
            // cancelled run leaves nothing in the undo history. The content is always placed at
            // the end of the document, wherever the cursor is.
            if (konfir != DialogResult.Yes) return;

            Word.UndoRecord undo = null;
            // Every edit below is grouped under one undo entry. Errors while starting it are
            // swallowed, so the insertion still runs without grouping. The matching
            // EndCustomRecord is in the finally block.
            try { undo = app.UndoRecord; if (undo != null) undo.StartCustomRecord("Sisipkan Tabel Soal"); } catch { }

            try
            {
                // Screen updating is switched back on both after success and in the catch block.
                // An exception therefore does not leave Word frozen.
                app.ScreenUpdating = false;

                // 1. Posisi penyisipan: akhir dokumen
                Word.Range insertRange = doc.Range(
                    doc.Content.End - 1,
                    doc.Content.End - 1);

                // Pemisah halaman sebelum tabel
                insertRange.InsertBreak(Word.WdBreakType.wdPageBreak);

                // 2. Judul tabel
                string jenisLabel = jenisSoalMode == OpsiGanda.ModeAsesmenMandiri ? "ASESMEN MANDIRI" :
                                    jenisSoalMode == OpsiGanda.ModeStudiKasus ? "STUDI KASUS" :
                                    "PILIHAN GANDA";
                // Each piece gets a fresh collapsed range at Content.End - 1, just before the
                // document's final paragraph mark. Because the end is recomputed every time, each
                // new piece lands after the previous one, including after the tables.
                Word.Range titleRange = doc.Range(
                    doc.Content.End - 1, doc.Content.End - 1);
                // Setting Text on a collapsed range makes the range span the inserted text, so the
                // font and paragraph settings that follow apply only to the title. The trailing
                // newline closes the paragraph so the subtitle starts on its own line.
                titleRange.Text = "TABEL PENYUSUNAN " + jenisLabel + Environment.NewLine;
                titleRange.Font.Name = "Times New Roman";
                titleRange.Font.Size = 13;
                titleRange.Font.Bold = 1;
                titleRange.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                titleRange.ParagraphFormat.SpaceAfter = 2;

                // 3. Subjudul
                Word.Range subTitleRange = doc.Range(
                    doc.Content.End - 1, doc.Content.End - 1);
                // A null jenisSoalMode (the multiple-choice case) falls through to the last,
                // general variant.
                string subJudul = jenisSoalMode == OpsiGanda.ModeAsesmenMandiri ? "(Sesuai Format Asesmen Mandiri Diklat Fungsional Auditor Muda dan Madya)" + Environment.NewLine :
                                  jenisSoalMode == OpsiGanda.ModeStudiKasus ? "(Sesuai Format Studi Kasus Diklat Fungsional Auditor Muda dan Madya)" + Environment.NewLine :
                                  "(Sesuai Format Asesmen Diklat Fungsional Auditor Muda dan Madya)" + Environment.NewLine;
                subTitleRange.Text = subJudul;
                subTitleRange.Font.Name = "Times New Roman";
                subTitleRange.Font.Size = 9.5f;
                subTitleRange.Font.Italic = 1;
                subTitleRange.Font.Color = Word.WdColor.wdColorGray50;
                subTitleRange.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                subTitleRange.ParagraphFormat.SpaceAfter = 10;

                // 4. Baris header kolom tabel
                int soalCount = (daftarSoal != null && daftarSoal.Count > 0) ? daftarSoal.Count : 1;
                // When daftarSoal is null or empty, soalCount becomes 1, so the table still has
                // one blank data row. For example, 5 parsed questions give 6 rows and 0 questions
                // give 2.
                int numRows = soalCount + 1; // 1 header + N soal

                // Tentukan jumlah kolom berdasarkan jenis soal
                string[] headers;
                int numCols;

                // Each branch sets numCols to the length of its headers array. The header loop
                // indexes headers[col - 1] for col up to numCols, so the two must stay in step.
                if (jenisSoalMode == OpsiGanda.ModeAsesmenMandiri)
                {
                    numCols = 6;
                    headers = new string[] {
                        "No. Soal",
                        "Penyusun 1",
                        "Penyusun 2",
                        "Tugas Asesor",
                        "Jenis Soal",
                        "Keterangan"
                    };
                }
                else if (jenisSoalMode == OpsiGanda.ModeStudiKasus)
                {
                    numCols = 7;
                    headers = new string[] {
                        "No. Soal",
                        "Penyusun 1",
                        "Penyusun 2",
                        "Jenis Soal",
                        "Prosem Diklat",
                        "Kelas/TP",
                        "Keterangan"
                    };
                }
                else
                {
                    numCols = 7;
                    headers = new string[] {
                        "No. Soal",
                        "Penyusun 1",
                        "Penyusun 2",
                        "Jenis Soal",
                        "Nomor LO",
                        "Nomor LK",
                        "Keterangan"
                    };
                }

                // 5. Buat tabel
                Word.Range tableRange = doc.Range(
                    doc.Content.End - 1,
                    doc.Content.End - 1);
                // The table is created at the end of the document with all borders on. The whole
                // table's font is set once, before the cells are filled.
                Word.Table tbl = doc.Tables.Add(tableRange, numRows, numCols);
                tbl.Borders.Enable = 1;
                tbl.Range.Font.Name = "Times New Roman";
                tbl.Range.Font.Size = 9.5f;

                // 6. Isi header
                for (int col = 1; col <= numCols; col++)
                {
                    // Row 1 is the header: each cell gets bold, centred text and the shaded
                    // background.
                    Word.Cell cell = tbl.Cell(1, col);
                    cell.Range.Text = headers[col - 1];
                    cell.Range.Font.Bold = 1;
                    cell.Shading.BackgroundPatternColor = (Word.WdColor)0xF1F5F9;
                    cell.Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;
                }

                // 7. Isi baris soal dari daftarSoal (dengan fallback placeholder)
                if (daftarSoal != null && daftarSoal.Count > 0)
                {
                    // Data rows start at row 2 because row 1 holds the headers, so item i goes to
                    // row i + 2. For example, the third question (i = 2) lands in row 4.
                    for (int i = 0; i < daftarSoal.Count; i++)
                    {
                        DataSoalAsesmen soal = daftarSoal[i];
                        int row = i + 2;

                        // In the six-column Asesmen Mandiri layout, null fields show "-", a null
                        // Keterangan shows "N/A", and the last column is bold.
                        if (jenisSoalMode == OpsiGanda.ModeAsesmenMandiri)
                        {
                            tbl.Cell(row, 1).Range.Text = soal.NomorUrut.ToString();
                            tbl.Cell(row, 2).Range.Text = soal.Penyusun1 ?? "-";
                            tbl.Cell(row, 3).Range.Text = soal.Penyusun2 ?? "-";
                            tbl.Cell(row, 4).Range.Text = soal.TugasAsesor ?? "-";
                            tbl.Cell(row, 5).Range.Text = soal.JenisSoal ?? "-";
                            tbl.Cell(row, 6).Range.Text = soal.Keterangan ?? "N/A";
                            tbl.Cell(row, 6).Range.Font.Bold = 1;
                        }
                        else
                        {
                            // Every other mode uses seven columns. Columns 5 and 6 are filled from
                            // NomorLO and NomorLK whether jenisSoalMode is Studi Kasus or null.
                            tbl.Cell(row, 1).Range.Text = soal.NomorUrut.ToString();
                            tbl.Cell(row, 2).Range.Text = soal.Penyusun1 ?? "-";
                            tbl.Cell(row, 3).Range.Text = soal.Penyusun2 ?? "-";
                            tbl.Cell(row, 4).Range.Text = soal.JenisSoal ?? "-";
                            tbl.Cell(row, 5).Range.Text = soal.NomorLO ?? "-";
                            tbl.Cell(row, 6).Range.Text = soal.NomorLK ?? "-";
                            tbl.Cell(row, 7).Range.Text = soal.Keterangan ?? "N/A";
                            tbl.Cell(row, 7).Range.Font.Bold = 1;
                        }
                    }
                }

                // 8. Bagian pengesahan: judul, keterangan opsional, lalu tabel TTD 2x2 tanpa border
                Word.Range beforeTTD = doc.Range(
                    doc.Content.End - 1,
                    doc.Content.End - 1);

                // string.Format turns a null namaKegiatan into an empty string, which gives the
                // heading "PENYUSUNAN " with nothing after it.
                beforeTTD.Text = string.Format("PENYUSUNAN {0}" + Environment.NewLine, namaKegiatan);
                beforeTTD.Font.Name = "Times New Roman";
                beforeTTD.Font.Size = 10.5f;
                beforeTTD.Font.Bold = 1;
                beforeTTD.ParagraphFormat.SpaceAfter = 2;

                // The note line is added only when keteranganKegiatan has text. AturTabelSoal
                // trims the input, so whitespace-only input counts as empty.
                if (!string.IsNullOrEmpty(keteranganKegiatan))
                {
                    Word.Range keteranganRange = doc.Range(
                        doc.Content.End - 1,
                        doc.Content.End - 1);
                    keteranganRange.Text = "Keterangan: " + keteranganKegiatan + Environment.NewLine;
                    keteranganRange.Font.Name = "Times New Roman";
                    keteranganRange.Font.Size = 9.8f;
                    keteranganRange.ParagraphFormat.SpaceAfter = 6;
                }

                // Tabel TTD 2x2 tanpa border
                Word.Range ttdRange = doc.Range(
                    doc.Content.End - 1,
                    doc.Content.End - 1);
                // The 2x2 sign-off table has its borders disabled so it reads as plain layout.
                // Cell (2,2) is never filled.
                Word.Table ttdTable = doc.Tables.Add(ttdRange, 2, 2);
                ttdTable.Borders.Enable = 0;
                ttdTable.Range.Font.Name = "Times New Roman";
                ttdTable.Range.Font.Size = 10;

                // Baris 1: Kolom kiri + kanan - Tanda pengesahan
                ttdTable.Cell(1, 1).Range.Text = "Diketahui,";
                ttdTable.Cell(1, 1).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;

                // Only Studi Kasus changes the right-hand heading. Asesmen Mandiri and the null
                // multiple-choice mode both show "Disusun oleh Asesor".
                string tandaPengesahan = jenisSoalMode == OpsiGanda.ModeStudiKasus
                    ? "Kepala Bidang Perencanaan dan Program"
                    : "Disusun oleh Asesor";
                ttdTable.Cell(1, 2).Range.Text = tandaPengesahan + ",";
                ttdTable.Cell(1, 2).Range.ParagraphFormat.Alignment = Word.WdParagraphAlignment.wdAlignParagraphCenter;

                // Baris 2: keterangan asesor
                string labelAsesor = jenisSoalMode == OpsiGanda.ModeAsesmenMandiri ? "Pengembangan Pendidikan" :
                                      jenisSoalMode == OpsiGanda.ModeStudiKasus ? "Pengembangan Pendidikan" :
                                      "Pendidikan";
                // Asesmen Mandiri and Studi Kasus both yield "Pengembangan Pendidikan"; only the
                // multiple-choice mode gives "Pendidikan".
                ttdTable.Cell(2, 1).Range.Text = "Asesor " + labelAsesor;
                ttdTable.Cell(2, 1).Range.Font.Size = 8.5f;
                ttdTable.Cell(2, 1).Range.Font.Italic = 1;
                ttdTable.Cell(2, 1).Range.Font.Color = Word.WdColor.wdColorGray50;

                // Screen updating is turned back on before the modal message, so the user sees the
                // inserted content behind it.
                app.ScreenUpdating = true;
                MessageBox.Show(
                    "Tabel soal berhasil disisipkan di akhir dokumen.",
                    "Asisten Skripsi",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // This is guarded by its own try because the COM call can fail again. Content
                // inserted before the failure stays in the document, inside the same undo record.
                try { app.ScreenUpdating = true; } catch { }
                MessageBox.Show(
                    "Gagal menyisipkan tabel:\n\n" + ex.Message,
                    "Asisten Skripsi",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            finally
            {
                // The undo record is closed on every path that opened it, whether the insertion
                // succeeded or failed.
                try { if (undo != null) undo.EndCustomRecord(); } catch { }
            }
        }

        /// <summary>
        /// Builds the panel top-down: title, subtitle, a row with two dropdowns, two checkboxes,
        /// three buttons and a status line. Several controls are stored in fields instead of locals
        /// so that other handlers can read their state later.
        /// </summary>
        System.Windows.Controls.StackPanel BuildPilihanGandaSection()
        {
            StackPanel page = BuildOuterTabPanel();

            TextBlock lblTitle = new TextBlock();
            lblTitle.Text = "Pilihan Ganda";
            lblTitle.FontWeight = FontWeights.Bold;
            lblTitle.FontSize = 12;
            lblTitle.Foreground = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromRgb(15, 23, 42));
            lblTitle.Margin = new Thickness(0, 0, 0, 2);
            page.Children.Add(lblTitle);

            TextBlock lblSub = new TextBlock();
            lblSub.Text = "Satu tombol, otomatisasi opsi & soal PG.";
            lblSub.FontSize = 10;
            lblSub.Foreground = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromRgb(100, 116, 139));
            lblSub.TextWrapping = TextWrapping.Wrap;
            lblSub.Margin = new Thickness(0, 0, 0, 8);
            page.Children.Add(lblSub);

            // Baris dropdown: Gaya Prelim | Gaya Angka
            Grid grid = new Grid();
            // The layout is a stretching left column, a fixed 6-pixel spacer and a fixed 110-pixel
            // right column. Because spC is placed in column 2, the spacer stays empty.
            grid.Margin = new Thickness(0, 0, 0, 6);
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });

            StackPanel spL = new StackPanel();
            TextBlock lblPrelim = new TextBlock();
            lblPrelim.Text = "Gaya Prelim Soal";
            lblPrelim.FontSize = 9.5;
            lblPrelim.FontWeight = FontWeights.SemiBold;
            lblPrelim.Foreground = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromRgb(71, 85, 105));
            lblPrelim.Margin = new Thickness(0, 0, 0, 2);
            spL.Children.Add(lblPrelim);
            // This dropdown sits under the "Gaya Prelim Soal" label and is filled with the
            // TxtGayaAngka* entries. It starts on the first entry.
            cbRomawiPrelim = new ModernDropdown();
            cbRomawiPrelim.Items.Add(OpsiGanda.TxtGayaAngkaHurufBesar);
            cbRomawiPrelim.Items.Add(OpsiGanda.TxtGayaAngkaHurufKecil);
            cbRomawiPrelim.Items.Add(OpsiGanda.TxtGayaAngkaTitikKurung);
            cbRomawiPrelim.Items.Add(OpsiGanda.TxtGayaAngkaTitikKurung2);
            cbRomawiPrelim.Items.Add(OpsiGanda.TxtGayaAngkaLingkaran);
            cbRomawiPrelim.Items.Add(OpsiGanda.TxtGayaAngkaLingkaranHitam);
            cbRomawiPrelim.SelectedIndex = 0;
            spL.Children.Add(cbRomawiPrelim);
            Grid.SetColumn(spL, 0);
            grid.Children.Add(spL);

            StackPanel spC = new StackPanel();
            TextBlock lblAngka = new TextBlock();
            lblAngka.Text = "Gaya Angka";
            lblAngka.FontSize = 9.5;
            lblAngka.FontWeight = FontWeights.SemiBold;
            lblAngka.Foreground = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromRgb(71, 85, 105));
            lblAngka.Margin = new Thickness(0, 0, 0, 2);
            spC.Children.Add(lblAngka);
            // The narrower right-hand dropdown, labelled "Gaya Angka", holds the three
            // TxtRomawiPrelim* entries and starts on the first one.
            cbGayaAngka = new ModernDropdown();
            cbGayaAngka.Items.Add(OpsiGanda.TxtRomawiPrelimHuruf);
            cbGayaAngka.Items.Add(OpsiGanda.TxtRomawiPrelimRomawi);
            cbGayaAngka.Items.Add(OpsiGanda.TxtRomawiPrelimAngka);
            cbGayaAngka.SelectedIndex = 0;
            spC.Children.Add(cbGayaAngka);
            Grid.SetColumn(spC, 2);
            grid.Children.Add(spC);

            page.Children.Add(grid);

            // Toggle checkbox
            chkNomorSoal = new CheckBox();
            chkNomorSoal.Content = OpsiGanda.TxtCheckNomorSoal;
            // Both checkboxes start checked, so their options are on by default.
            chkNomorSoal.IsChecked = true;
            chkNomorSoal.FontSize = 10;
            chkNomorSoal.Foreground = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromRgb(51, 65, 85));
            chkNomorSoal.Margin = new Thickness(0, 3, 0, 3);
            page.Children.Add(chkNomorSoal);

            chkAutoIndent = new CheckBox();
            chkAutoIndent.Content = OpsiGanda.TxtCheckAutoIndent;
            chkAutoIndent.IsChecked = true;
            chkAutoIndent.FontSize = 10;
            chkAutoIndent.Foreground = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromRgb(51, 65, 85));
            chkAutoIndent.Margin = new Thickness(0, 0, 0, 8);
            page.Children.Add(chkAutoIndent);

            // Tombol Utama
            btnFormatPG = BuildSmallButton(OpsiGanda.TxtBtnFormatPG, SidebarHoverBlue, SidebarPrimaryBg);
            btnFormatPG.FontWeight = FontWeights.Bold;
            btnFormatPG.ToolTip = OpsiGanda.TxtTipFormatPG;
            // The two formatting buttons go through named handlers that call
            // ApplyMultipleChoiceFormat and ApplyMultipleChoiceFormatWithOptionCount.
            btnFormatPG.Click += btnFormatPG_Click;
            page.Children.Add(btnFormatPG);

            btnFormatPGHTML = BuildSmallButton(OpsiGanda.TxtBtnFormatPGHTML, OpsiGanda.TxtBtnAccentSoal, SidebarPrimaryBg);
            btnFormatPGHTML.FontWeight = FontWeights.Bold;
            btnFormatPGHTML.Margin = new Thickness(0, 6, 0, 0);
            btnFormatPGHTML.ToolTip = OpsiGanda.TxtTipFormatPGHTML;
            btnFormatPGHTML.Click += BtnFormatPGHTML_Click;
            page.Children.Add(btnFormatPGHTML);

            Button btnTabelSoal = BuildSmallButton("📋 Sisipkan Tabel Soal", "#475569", SidebarPrimaryBg);
            btnTabelSoal.Margin = new Thickness(0, 6, 0, 0);
            btnTabelSoal.ToolTip = "Tabel penyusunan soal dan bagian pengesahan di akhir dokumen; nomor soal diambil dari soal yang diseleksi.";
            // The lambda ignores its sender and event arguments. AturTabelSoal asks for the table
            // settings before SisipkanTabelSoal asks for its own confirmation.
            btnTabelSoal.Click += (s, e) => AturTabelSoal();
            page.Children.Add(btnTabelSoal);

            // Baris Status
            txtPGStatus = new TextBlock();
            // This is the initial hint; txtPGStatus is kept as a field so its text can be replaced
            // later.
            txtPGStatus.Text = "Seleksi dokumen lalu klik tombol.";
            txtPGStatus.FontSize = 9;
            txtPGStatus.Foreground = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromRgb(100, 116, 139));
            txtPGStatus.TextWrapping = TextWrapping.Wrap;
            txtPGStatus.Margin = new Thickness(0, 6, 0, 2);
            page.Children.Add(txtPGStatus);

            return page;
        }

        /// <summary>
        /// Returns the prefix text for the option at zero-based position index in the chosen style.
        /// Letters come from index modulo 26, and each case passes the letter or Roman numeral to a
        /// format string from OpsiGanda.
        /// </summary>
        public static string FormatOptionPrefix(int index, int styleIndex)
        {
            // The modulo makes letters wrap after Z. For example, index 2 gives 'C'/'c', and index
            // 27 gives 'B'/'b'.
            char huruf = (char)('A' + (index % 26));
            char hurufKecil = (char)('a' + (index % 26));

            switch (styleIndex)
            {
                case 1: return string.Format(OpsiGanda.Opt_FormatHurufKapital, huruf);
                case 2: return string.Format(OpsiGanda.Opt_FormatHurufKecil, hurufKecil);
                case 3: return string.Format(OpsiGanda.Opt_FormatHurufKecilKurung, hurufKecil);
                case 4:
                    string[] romans = { OpsiGanda.TxtRomanuI, OpsiGanda.TxtRomanuII, OpsiGanda.TxtRomanuIII, OpsiGanda.TxtRomanuIV, OpsiGanda.TxtRomanuV, OpsiGanda.TxtRomanuVI };
                    // The Roman table has six entries, so indexes 0 to 5 use it. For example,
                    // index 7 falls back to the uppercase letter 'H'.
                    string rv = (index >= 0 && index < romans.Length) ? romans[index] : huruf.ToString();
                    return string.Format(OpsiGanda.Opt_FormatKurungBuka, rv);
                case 5: return string.Format(OpsiGanda.Opt_FormatHurufKapitalKurung, huruf);
                // Any other style index, 0 included, formats the uppercase letter with the
                // Opt_FormatHurufKecil string.
                default: return string.Format(OpsiGanda.Opt_FormatHurufKecil, huruf);
            }
        }

        /// <summary>
        /// Recognises a line that already carries an option marker. It returns true with the
        /// marker's zero-based position and the text after it; otherwise it returns false, with
        /// body set to the whole line and letterIndex set to -1.
        /// </summary>
        public static bool TryParseOptionLine(string line, out int letterIndex, out string body)
        {
            // The out values are set first so that every return path, including the early ones,
            // leaves them defined.
            letterIndex = -1;
            body = line;
            if (string.IsNullOrWhiteSpace(line)) return false;

            Match m = Regex.Match(line, OpsiGanda.Opt_RegexParseOption);
            if (m.Success)
            {
                string idPart = OpsiGanda.TxtEmpty;
                // Capture groups 1 to 5 are alternative marker forms. The first one with text is
                // used, and group 6 is taken as the option body.
                for (int i = 1; i <= 5; i++)
                {
                    if (m.Groups[i].Success && !string.IsNullOrEmpty(m.Groups[i].Value)) { idPart = m.Groups[i].Value; break; }
                }
                if (!string.IsNullOrEmpty(idPart))
                {
                    char c = idPart[0];
                    if (c >= 'A' && c <= 'Z') letterIndex = c - 'A';
                    else if (c >= 'a' && c <= 'z') letterIndex = c - 'a';
                    else if (c >= '1' && c <= '9') letterIndex = c - '1';
                    else if (c >= '\u24B6' && c <= '\u24BF') letterIndex = c - '\u24B6';

                    // The body is trimmed here, so spacing after the marker does not reach the
                    // rewritten line.
                    body = m.Groups[6].Value.Trim();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decides whether a line is a question stem or dialogue rather than an option. A true
        /// result stops the line being relabeled and resets option numbering in
        /// FormatPilihanGandaCore.
        /// </summary>
        public static bool IsQuestionOrDialogueLine(string line)
        {
            if (string.IsNullOrWhiteSpace(line)) return false;
            string t = line.Trim();

            if (t.StartsWith(OpsiGanda.Opt_FormatSoal, StringComparison.OrdinalIgnoreCase)) return true;
            if (t.StartsWith(OpsiGanda.Opt_FormatCap, StringComparison.OrdinalIgnoreCase)) return true;
            if (t.StartsWith(OpsiGanda.Opt_FormatVirgin, StringComparison.OrdinalIgnoreCase)) return true;
            // A line that starts with the question prefix counts only if it also matches the
            // question-mark pattern. The other prefixes qualify on their own, ignoring case.
            if (t.StartsWith(OpsiGanda.Opt_FormatQuestion, StringComparison.OrdinalIgnoreCase) && Regex.IsMatch(t, OpsiGanda.Opt_RegexQuestionMark, RegexOptions.IgnoreCase)) return true;
            if (t.EndsWith(OpsiGanda.TxtDialogueQuestionSatu) || t.EndsWith(OpsiGanda.TxtDialogueExclaim)) return true;

            // The last check is the punctuation pattern over the whole trimmed line; if it does
            // not match, the line is treated as an option.
            if (Regex.IsMatch(t, OpsiGanda.Opt_RegexNonoptPunctuation)) return true;

            return false;
        }

        /// <summary>
        /// Rewrites the selected text in Word one line at a time under one of four modes, then
        /// formats the paragraphs marked as options. The result is reported as a status string, and
        /// exceptions are turned into error text rather than thrown. result and wasOption are
        /// filled in parallel, one entry per output paragraph, and the formatting pass depends on
        /// that alignment.
        /// </summary>
        public static string FormatPilihanGandaCore(
            Word.Application wordApp, Word.Document doc, Word.Selection sel,
            string mode, int chosenStyle, int maxOpts, bool applyHanging, bool mergeWrapped)
        {
            // A missing app, document, selection or blank selection returns the no-selection
            // message without touching the document or opening an undo record.
            if (wordApp == null || doc == null || sel == null || sel.Range == null || string.IsNullOrWhiteSpace(sel.Text))
                return OpsiGanda.TxtErrorNoSelection;

            Word.UndoRecord undo = null;
            try
            {
                undo = wordApp.UndoRecord;
                if (undo != null) undo.StartCustomRecord(OpsiGanda.TxtUndoFormatSoal);
            }
            catch { }

            try
            {
                wordApp.ScreenUpdating = false;
                string original = sel.Text ?? OpsiGanda.TxtEmpty;

                // 1. Normalisasi berbagai jenis pemisah baris
                original = original.Replace(OpsiGanda.Chr_LineFeed, OpsiGanda.TxtCarriageReturn)
                                   .Replace(OpsiGanda.Chr_VerticalTab, OpsiGanda.TxtCarriageReturn)
                                   .Replace(OpsiGanda.Chr_MultiCr, OpsiGanda.TxtCarriageReturn);
                // After the direct replacements, the regex pass also maps its matches to carriage
                // returns, so every separator ends up as '\r' before the split.
                original = Regex.Replace(original, OpsiGanda.Opt_RegexMultipleSpace, OpsiGanda.TxtCarriageReturn);

                // Only in automatic mode, text that contains TxtLineBreak but no carriage return
                // has those breaks turned into carriage returns. This keeps it from arriving as a
                // single line.
                if (mode == OpsiGanda.TxtAuto && original.Contains(OpsiGanda.TxtLineBreak) && !original.Contains(OpsiGanda.TxtCarriageReturn))
                {
                    original = original.Replace(OpsiGanda.TxtLineBreak, OpsiGanda.TxtCarriageReturn);
                }

                // Splitting on '\r' gives one array entry per future paragraph; blank entries are
                // kept so that positions stay aligned.
                string[] lines = original.Split('\r');
                var result = new System.Collections.Generic.List<string>();
                var wasOption = new System.Collections.Generic.List<bool>();

                // Every line, blanks included, is trimmed and flagged for option formatting, but
                // no prefix is added.
                if (mode == OpsiGanda.TxtParagraphOnly)
                {
                    foreach (string l in lines)
                    {
                        result.Add(l.Trim());
                        wasOption.Add(true);
                    }
                }
                else if (mode == OpsiGanda.TxtNonEmptyLines)
                {
                    // Lines are kept as they are, and only non-blank ones are flagged for
                    // formatting.
                    foreach (string l in lines)
                    {
                        result.Add(l);
                        wasOption.Add(!string.IsNullOrWhiteSpace(l));
                    }
                }
                else if (mode == OpsiGanda.TxtAuto)
                {
                    // optionIndex counts options since the last question line and picks the letter
                    // given to the next option.
                    int optionIndex = 0;
                    for (int k = 0; k < lines.Length; k++)
                    {
                        string t = lines[k].Trim();
                        if (string.IsNullOrWhiteSpace(t))
                        {
                            result.Add(OpsiGanda.TxtEmpty);
                            wasOption.Add(false);
                            continue;
                        }
                        // A question line is copied unchanged and restarts lettering, so the next
                        // option becomes the first letter again.
                        if (IsQuestionOrDialogueLine(t))
                        {
                            result.Add(t);
                            wasOption.Add(false);
                            optionIndex = 0;
                            continue;
                        }
                        // The cleanup pattern strips any existing marker. If stripping leaves
                        // nothing, the whole trimmed line is kept as the body so the line is not
                        // lost.
                        string body = Regex.Replace(t, OpsiGanda.Opt_RegexOptionBodyCleanup, OpsiGanda.TxtEmpty).Trim();
                        if (string.IsNullOrEmpty(body)) body = t;

                        string newPrefix = FormatOptionPrefix(optionIndex, chosenStyle);
                        result.Add(newPrefix + body);
                        wasOption.Add(true);
                        optionIndex++;
                        // Lettering wraps at maxOpts. For example, with maxOpts 4 five consecutive
                        // options get positions 0, 1, 2, 3, 0. If maxOpts is 0 or less, every
                        // option gets position 0.
                        if (optionIndex >= maxOpts) optionIndex = 0;
                    }
                }
                else
                {
                    // In the remaining, parsing mode only lines that already carry a marker are
                    // relabeled, and lettering does not wrap at maxOpts.
                    int optionIndex = 0;
                    for (int k = 0; k < lines.Length; k++)
                    {
                        string raw = lines[k].TrimEnd();
                        if (string.IsNullOrWhiteSpace(raw))
                        {
                            result.Add(OpsiGanda.TxtEmpty);
                            wasOption.Add(false);
                            continue;
                        }
                        int letterIdx;
                        string body;
                        bool isOpt = TryParseOptionLine(raw, out letterIdx, out body);

                        if (isOpt)
                        {
                            // A recognised marker resets the counter to its own position. For
                            // example, a line marked 'C' keeps position 2 in the new style even if
                            // earlier options were missing.
                            if (letterIdx >= 0) optionIndex = letterIdx;
                            string newPrefix = FormatOptionPrefix(optionIndex, chosenStyle);
                            result.Add(newPrefix + body);
                            wasOption.Add(true);
                            optionIndex++;
                        }
                        else if (mergeWrapped && wasOption.Count > 0 && wasOption[wasOption.Count - 1] && !IsQuestionOrDialogueLine(raw))
                        {
                            // With mergeWrapped on, a non-question line that follows an option is
                            // treated as that option's wrapped continuation.
                            int lastIdx = result.Count - 1;
                            // The continuation is joined to the previous entry with TxtSep and
                            // adds nothing to result or wasOption, so both lists stay the same
                            // length. Because wasOption still ends with true, several wrapped
                            // lines in a row all join the same option.
                            result[lastIdx] = result[lastIdx] + OpsiGanda.TxtSep + raw.Trim();
                        }
                        else
                        {
                            // Any other line is copied with its trailing spaces removed and left
                            // unformatted. If it is a question, lettering restarts.
                            result.Add(raw);
                            wasOption.Add(false);
                            if (IsQuestionOrDialogueLine(raw)) optionIndex = 0;
                        }
                    }
                }

                // The whole selection is replaced in one assignment, joining the entries with
                // carriage returns so that each entry becomes one paragraph.
                sel.Text = string.Join(OpsiGanda.TxtCarriageReturn, result);

                Word.Paragraphs paras = sel.Paragraphs;
                int modified = 0;

                // Paragraph p is paired with wasOption[p - 1], and the loop stops at whichever
                // count is shorter so a mismatch cannot index past the list.
                for (int p = 1; p <= paras.Count && p <= wasOption.Count; p++)
                {
                    if (wasOption[p - 1])
                    {
                        Word.Paragraph par = paras[p];
                        if (applyHanging)
                        {
                            // The hanging indent uses 18 pt for both the left indent and the tab
                            // stop, so the text after the prefix lines up with the wrapped lines.
                            // Errors while setting tab stops are ignored, and the indent is kept
                            // either way.
                            par.Format.LeftIndent = 18f;
                            par.Format.FirstLineIndent = -18f;
                            try
                            {
                                par.Format.TabStops.ClearAll();
                                par.Format.TabStops.Add(18f, Word.WdTabAlignment.wdAlignTabLeft, Word.WdTabLeader.wdTabLeaderSpaces);
                            }
                            catch { }
                        }
                        // Spacing is set for every flagged paragraph, whether or not the hanging
                        // indent is applied.
                        par.Format.SpaceBefore = 0f;
                        par.Format.SpaceAfter = 2f;
                        modified++;
                    }
                }

                wordApp.ScreenUpdating = true;
                // The count placed in the success message is the number of paragraphs formatted,
                // not the number of options relabeled.
                return string.Format(OpsiGanda.TxtSuccessFormatSoal, modified);
            }
            catch (Exception ex)
            {
                try { wordApp.ScreenUpdating = true; } catch { }
                // Failures return the error prefix plus the exception message. Text already
                // replaced before the failure stays, inside the undo record.
                return OpsiGanda.TxtErrorFormat + ex.Message;
            }
            finally
            {
                // The custom undo record is closed whether the method succeeded or failed.
                try { if (undo != null) undo.EndCustomRecord(); } catch { }
            }
        }
        #endregion

        // Kontrol panel "Pilihan Ganda", yang dibaca ApplyMultipleChoiceFormat dan ApplyMultipleChoiceFormatWithOptionCount.
        private const string SidebarHoverBlue = "#2563EB";
        private const string SidebarPrimaryBg = "#FFFFFF";

        // Tabel penyusunan soal: jenis soal (OpsiGanda.ModeAsesmenMandiri, ModeStudiKasus, atau pilihan ganda), soalnya, dan kegiatannya.
        private string jenisSoalMode;
        /// <summary>
        /// Starts empty and is replaced with a new list on each AturTabelSoal run. When it is
        /// empty, SisipkanTabelSoal inserts one blank data row.
        /// </summary>
        private List<DataSoalAsesmen> daftarSoal = new List<DataSoalAsesmen>();
        /// <summary>
        /// These keep their last values between runs, and AturTabelSoal offers them as the dialog
        /// defaults next time.
        /// </summary>
        private string namaKegiatan;
        private string keteranganKegiatan;

        private void btnFormatPG_Click(object sender, RoutedEventArgs e)
        {
            ApplyMultipleChoiceFormat();
        }

        private void BtnFormatPGHTML_Click(object sender, RoutedEventArgs e)
        {
            ApplyMultipleChoiceFormatWithOptionCount();
        }

        // Menanyakan jenis soal dan kegiatan, mengambil nomor soal ("1.", "2." ...) dari teks yang diseleksi, lalu menyisipkan tabel soal.
        private void AturTabelSoal()
        {
            // Returns silently when there is no Word instance or no open document, before any
            // dialog is shown.
            Word.Application app = TaskPaneAddin.WordApp;
            if (app == null || app.Documents.Count == 0) return;

            string[] jenis = { "Pilihan Ganda", "Asesmen Mandiri", "Studi Kasus" };
            // The three arrays are parallel by position. kodeJenis[0] is null, so the
            // multiple-choice type is stored as a null jenisSoalMode, which the table code treats
            // as its default branch.
            string[] kodeJenis = { null, OpsiGanda.ModeAsesmenMandiri, OpsiGanda.ModeStudiKasus };
            string[] kolomJenis = { "Kolom Nomor LO dan Nomor LK", "Kolom Tugas Asesor", "Kolom Prosem Diklat dan Kelas/TP" };
            int pilihan;
            // The initial choice is one-based. For example, a null mode matches kodeJenis[0] and
            // gives 1, and Studi Kasus gives 3. An unknown code gives -1, which Math.Max lifts to
            // 0 and then 1.
            using (DialogPilihanOpsi dialog = new DialogPilihanOpsi("Tabel Penyusunan Soal", "Pilih jenis soal yang disusun.", "Jenis Soal", jenis, kolomJenis, Math.Max(0, Array.IndexOf(kodeJenis, jenisSoalMode)) + 1))
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;
                // The dialog's one-based result is clamped to 1–3 and shifted to zero-based. For
                // example, 0 becomes 0 (Pilihan Ganda) and 5 becomes 2 (Studi Kasus).
                pilihan = Math.Max(1, Math.Min(jenis.Length, dialog.SelectedIndex)) - 1;
            }
            using (DialogInputTeks dialog = new DialogInputTeks("Tabel Penyusunan Soal", "Nama kegiatan ditulis sesudah \"PENYUSUNAN\" pada bagian pengesahan.", "Nama kegiatan", "SOAL DIKLAT FUNGSIONAL AUDITOR", namaKegiatan ?? string.Empty))
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;
                // The activity name is saved as soon as this dialog is confirmed, so cancelling
                // the next dialog keeps the new name but inserts nothing.
                namaKegiatan = (dialog.InputValue ?? string.Empty).Trim();
            }
            using (DialogInputTeks dialog = new DialogInputTeks("Tabel Penyusunan Soal", "Keterangan kegiatan (boleh dikosongkan).", "Keterangan", "Angkatan, tempat, atau tanggal kegiatan", keteranganKegiatan ?? string.Empty))
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;
                keteranganKegiatan = (dialog.InputValue ?? string.Empty).Trim();
            }

            // The type and the question list are committed only after all three dialogs are
            // confirmed.
            jenisSoalMode = kodeJenis[pilihan];
            daftarSoal = new List<DataSoalAsesmen>();
            // The selection is split on carriage return, vertical tab and line feed, so paragraph
            // and manual line breaks both start new lines.
            string teks = app.Selection != null ? (app.Selection.Text ?? string.Empty) : string.Empty;
            foreach (string baris in teks.Split('\r', '\v', '\n'))
            {
                // A line counts as a question when it starts with one to three digits, a dot and
                // whitespace. For example, "12. Apa" matches with number 12, while "1234. x" and
                // "3.5 kg" do not.
                Match nomor = Regex.Match(baris, @"^\s*(\d{1,3})\.\s");
                if (nomor.Success)
                {
                    // int.Parse cannot overflow here because the captured group has at most three
                    // digits. JenisSoal takes the display name of the chosen type.
                    daftarSoal.Add(new DataSoalAsesmen { NomorUrut = int.Parse(nomor.Groups[1].Value), JenisSoal = jenis[pilihan] });
                }
            }
            // SisipkanTabelSoal then asks for its own confirmation, and a No there discards the
            // insertion while keeping the updated fields.
            SisipkanTabelSoal();
        }
    }
}
