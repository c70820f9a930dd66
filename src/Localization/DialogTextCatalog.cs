namespace AsistenSkripsi.Localization
{
    /// <summary>
    /// Teks dialog Rentang Halaman (DialogRentangHalaman).
    /// </summary>
    public static class DialogTextCatalog
    {
        public const string PrimaryFont = "Segoe UI";
        public const string RangePageTitle = "Nomor Halaman per Rentang";
        public const string RangePageHeader = "Atur Nomor Halaman pada Rentang Halaman";
        public const string RangePageDescription = "Pilih halaman awal dan akhir, lalu format nomor halaman untuk rentang itu.";
        public const string Cancel = "Batal";
        public const string ApplyToPages = "Terapkan ke Halaman";

        public const string ParagraphRangeTitle = "Rentang Halaman";
        public const string FromParagraph = "Dari halaman:";
        public const string ToParagraph = "sampai:";
        public const string TotalParagraphsFormat = "(total {0} halaman)";

        public const string NumberingFormatTitle = "Format Nomor Halaman";
        public const string ArabicFormatTitle = "Angka Arab (1, 2, 3, ...)";
        public const string ArabicFormatPreview = "Untuk isi skripsi: BAB I sampai lampiran.";
        public const string ArabicFormatDashTitle = "Angka Arab bertanda hubung (- 1 -, - 2 -, ...)";
        public const string ArabicFormatDashPreview = "Nomor diapit tanda hubung, misalnya - 1 -.";
        public const string RomanFormatTitle = "Angka Romawi kecil (i, ii, iii, ...)";
        public const string RomanFormatPreview = "Untuk bagian awal: halaman judul, kata pengantar, daftar isi.";
        public const string RomanFormatDashTitle = "Angka Romawi kecil bertanda hubung (- i -, - ii -, ...)";
        public const string RomanFormatDashPreview = "Nomor Romawi diapit tanda hubung, misalnya - i -.";
        public const string LetterFormatTitle = "Huruf kecil (a, b, c, ...)";
        public const string LetterFormatPreview = "Untuk lampiran atau halaman sisipan.";
        public const string LetterFormatDashTitle = "Huruf kecil bertanda hubung (- a -, - b -, ...)";
        public const string LetterFormatDashPreview = "Huruf diapit tanda hubung, misalnya - a -.";
        public const string NoPageNumbersTitle = "Tanpa nomor halaman";
        public const string NoPageNumbersPreview = "Nomor halaman dihapus dari rentang ini, misalnya untuk halaman sampul.";

        public const string OptionsTitle = "Opsi";
        public const string RestartNumberingOption = "Mulai penomoran dari awal (1, i atau a) di halaman pertama rentang";
        public const string RestartNumberingNote = "Nomor halaman di luar rentang ini tetap seperti semula.";
    }
}
