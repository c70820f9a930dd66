namespace AsistenSkripsi.TaskPane
{
    // Teks, mode, dan pola pemformat soal pilihan ganda (FormatPilihanGandaCore dan panel "Pilihan Ganda").
    internal static class OpsiGanda
    {
        // Jenis soal pada tabel penyusunan soal (selain keduanya: pilihan ganda).
        public const string ModeAsesmenMandiri = "ASESMEN_MANDIRI";
        public const string ModeStudiKasus = "STUDI_KASUS";

        // Mode pemformat: TxtAuto memberi huruf ulang tiap baris setelah soal; PARAGRAPH_ONLY hanya merapikan paragraf;
        // NON_EMPTY_LINES merapikan baris berisi teks; mode lain (RAPID_CLEAN) mengganti huruf opsi yang sudah ada.
        public static readonly string TxtAuto = azm.ben.Eu();
        public const string TxtParagraphOnly = "PARAGRAPH_ONLY";
        public const string TxtNonEmptyLines = "NON_EMPTY_LINES";

        public const string TxtEmpty = "";
        public const string TxtCarriageReturn = "\r";
        public const string TxtSep = " ";
        public const string TxtLineBreak = "\u2028";
        public const string Chr_LineFeed = "\r\n";
        public const string Chr_VerticalTab = "\v";
        public const string Chr_MultiCr = "\n";

        // Pemisah opsi sebaris ("A. 3   B. 4\tC. 5"): spasi ganda atau tab sebelum penanda opsi berikutnya.
        public const string Opt_RegexMultipleSpace = @"(?<=\S)(?:[ \t]{2,}|\t)(?=\(?[A-Ea-e][.)][ \t])";
        // Penanda opsi: A. / a) (huruf), (A) (huruf dalam kurung), 1) dan (1) (angka), Ⓐ (huruf berlingkar); kelompok 6: isi opsi.
        public const string Opt_RegexParseOption = @"^\s*(?:([A-Za-z])[.)]|\(([A-Za-z])\)|([1-9])\)|\(([1-9])\)|([\u24B6-\u24E9]))\s*(.*)$";
        // Penanda opsi lama yang dibuang sebelum huruf baru dipasang (mode AUTO).
        public const string Opt_RegexOptionBodyCleanup = @"^\s*(?:\(?[A-Za-z1-9]\)|[A-Za-z]\.|[\u24B6-\u24E9]|[•▪◦●○\-–*])\s*";
        // Baris yang bukan opsi: soal bernomor "1.", petunjuk yang diakhiri titik dua, dialog dalam petik, isian titik-titik atau garis.
        public const string Opt_RegexNonoptPunctuation = @"^\s*\d{1,3}\.\s|:\s*$|[?!][""”’']\s*$|\.{3,}\s*$|…\s*$|_{3,}";
        public const string Opt_RegexQuestionMark = @"^pertanyaan\s*\d*\s*[:.)]|\?";

        // Awal baris soal, petunjuk, atau bacaan.
        public const string Opt_FormatSoal = "Soal";
        public const string Opt_FormatCap = "Perhatikan";
        public const string Opt_FormatVirgin = "Bacalah";
        public const string Opt_FormatQuestion = "Pertanyaan";
        public const string TxtDialogueQuestionSatu = "?";
        public const string TxtDialogueExclaim = "!";

        // Awalan opsi menurut gaya prelim (FormatOptionPrefix); tab sesudahnya jatuh pada indentasi gantung 18 pt.
        public const string Opt_FormatHurufKecil = "{0}.\t";
        public const string Opt_FormatHurufKapital = "{0})\t";
        public const string Opt_FormatHurufKecilKurung = "{0})\t";
        public const string Opt_FormatHurufKapitalKurung = "({0})\t";
        public const string Opt_FormatKurungBuka = "{0}\t";
        public const string TxtRomanuI = "\u24B6";
        public const string TxtRomanuII = "\u24B7";
        public const string TxtRomanuIII = "\u24B8";
        public const string TxtRomanuIV = "\u24B9";
        public const string TxtRomanuV = "\u24BA";
        public const string TxtRomanuVI = "\u24BB";

        public const string TxtUndoFormatSoal = "Format Soal Pilihan Ganda";
        public static readonly string TxtSuccessFormatSoal = azm.ben.Ew();
        public static readonly string TxtErrorFormat = azm.ben.v();
        public static readonly string TxtErrorNoSelection = azm.ben.Z();

        // Panel "Pilihan Ganda": gaya prelim (indeks = gaya FormatOptionPrefix) dan jumlah opsi untuk format otomatis.
        public const string TxtGayaAngkaHurufBesar = "A.  B.  C.  D.";
        public const string TxtGayaAngkaHurufKecil = "A)  B)  C)  D)";
        public const string TxtGayaAngkaTitikKurung = "a.  b.  c.  d.";
        public const string TxtGayaAngkaTitikKurung2 = "a)  b)  c)  d)";
        public const string TxtGayaAngkaLingkaran = "\u24B6  \u24B7  \u24B8  \u24B9";
        public const string TxtGayaAngkaLingkaranHitam = "(A)  (B)  (C)  (D)";
        public const string TxtRomawiPrelimHuruf = "4 opsi (A–D)";
        public const string TxtRomawiPrelimRomawi = "5 opsi (A–E)";
        public const string TxtRomawiPrelimAngka = "3 opsi (A–C)";
        public const string TxtCheckNomorSoal = "Nomor opsi menggantung (hanging indent)";
        public const string TxtCheckAutoIndent = "Gabung otomatis baris opsi yang terpotong";
        public const string TxtBtnFormatPG = "✨ Rapikan Opsi Pilihan Ganda";
        public const string TxtTipFormatPG = "Ganti huruf opsi pada soal yang diseleksi dengan gaya prelim terpilih, lalu rapikan indentasi dan baris yang terpotong.";
        public const string TxtBtnFormatPGHTML = "⚡ Format Otomatis (salinan web/HTML)";
        public const string TxtTipFormatPGHTML = "Untuk soal salinan web/HTML tanpa huruf opsi: setiap baris sesudah soal diberi huruf baru menurut jumlah opsi yang dipilih.";
        public const string TxtBtnAccentSoal = "#0F766E";
    }
}
