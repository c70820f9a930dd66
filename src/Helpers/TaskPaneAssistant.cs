namespace AsistenSkripsi.Helpers
{
    /// <summary>
    /// Teks dialog caption (DialogCaption): label, pilihan pemisah/posisi, dan format hasil yang dikirim ke makro Word.
    /// </summary>
    public static class TaskPaneAssistant
    {
        public const string CaptionTabel = "Tabel";
        public const string fontMicrosoftSansSerif = "Microsoft Sans Serif";
        public const string fontElegantIcons = "Times New Roman";

        public static string JudulDialog() => "Sisipkan Caption ";
        public static string Ellipsis() => "...";
        public static string LabelBuatCaption() => "BUAT CAPTION ";
        public static string SubJudulCaptionWord() => "Caption Word asli untuk ";
        public static string SubJudulCaptionTengah() => ", otomatis masuk ke Daftar ";
        public static string Batal() => "Batal";
        public static string SisipkanCaption() => "Sisipkan Caption";

        public static string TextCaption() => "Judul ";
        public static string colon() => ":";
        public static string TanpaNumeratorCaption() => "Tulis judulnya saja, tanpa nomor (nomor dibuat otomatis).";
        public static string TeksKosong() => "";

        public static string MetodePenomoranCaption() => "Metode Penomoran";
        public static string LabelGaya() => "Per bab (";
        public static string KolonBab() => " 4.1, ";
        public static string KolonBab2() => " 4.2, ...)";
        public static string DeskripsiBabCaption() => "Nomor bab lalu nomor urut di dalam bab; mulai dari 1 lagi di setiap bab.";
        public static string LabelMidNum() => "Nomor bab:";
        public static string LabelLastNum() => "Nomor urut di bab:";
        public static string LabelStripStyle() => "Berurutan satu dokumen (";
        public static string KolonTotalNumbering() => " 1, ";
        public static string KolonTunggal() => " 2, ";
        public static string PaddingLeft16B() => " 3, ...)";
        public static string DeskripsiGlobalCaption() => "Satu nomor urut untuk seluruh dokumen, tanpa nomor bab.";
        public static string LabelSingleNum() => "Nomor urut di dokumen:";

        public static string OpsiFormatCaption() => "Pemisah & Posisi";
        public static string LabelTandaBaca() => "Pemisah judul:";
        public static string TeksOpsiTitikSpasi() => "Titik ( . )";
        public static string TeksOpsiTitikPemisah() => "Tanda pisah ( – )";
        public static string TeksOpsiTitikDua() => "Titik dua ( : )";
        public static string DoubleQuote() => "Spasi saja";
        public static string LabelPosisiCaption() => "Posisi caption:";
        public static string LabelAtasCaption() => "Di atas ";
        public static string SufiksAtasCaption() => " (sebelum objek)";
        public static string LabelBawahCaption() => "Di bawah ";
        public static string PC() => "Gambar";

        public static string JudulReferensiPAPA() => "Sumber (Gaya APA)";
        public static string CheckReferensi() => "Tambahkan baris sumber di bawah caption";
        public static string PAPADefaultText() => "Sumber: Data diolah peneliti (";
        public static string ClosingParen() => ")";

        public static string HasilPreviewCaption() => "Pratinjau Caption";
        public static string LabelCaption() => "(Judul ";
        public static string Et() => "\n";

        public static string TitikSpasi() => ". ";
        public static string PandanganTitik() => " – ";
        public static string TitikDuaPasi() => ": ";
        public static string BukaSwung() => " ";
        public static string dX() => ".";

        public static string TextCaptionCaption() => "Judul ";
        public static string CountCaptionb() => " belum diisi. Tulis judulnya terlebih dahulu.";
        public static string ErrorEmptyCaption() => "Judul Kosong";

        public static string WholeDoc() => "BAB";
        public static string GlobalCaption() => "GLOBAL";
        public static string Atas() => "ATAS";
        public static string Bawanya() => "BAWAH";
        public static string DisplayName() => "1";
        public static string Barat() => "0";
        public static string Pulau() => "OK|{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}";
    }
}
