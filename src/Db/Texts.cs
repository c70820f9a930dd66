namespace AsistenSkripsi.TaskPane.Db
{
    /// <summary>
    /// Teks dialog Bersihkan Section Break (DialogBersihkanSectionBreak).
    /// </summary>
    public static class Texts
    {
        public const string DB_CLEAN_SECBREAK_TITLE = "Bersihkan Section Break";
        public const string DB_CLEAN_FONT = "Segoe UI";
        public const string DB_CLEAN_HEADER = "Bersihkan Section Break yang Tidak Perlu";
        public const string DB_CLEAN_SUB = "Dokumen ini memiliki {0} section dan {1} halaman. Pilih cakupan dan cara pembersihannya.";
        public const string DB_CLEAN_CANCEL = "Batal";
        public const string DB_CLEAN_START = "Mulai Bersihkan Section Break";

        public const string DB_CLEAN_GB_SCOPE = "Cakupan Halaman";
        public const string DB_CLEAN_OPT_ALL_LABEL = "Seluruh dokumen (total halaman: ";
        public const string DB_CLEAN_LABEL_SUFFIX = ")";
        public const string DB_CLEAN_OPT_ALL_DESC = "Periksa setiap section break dari awal sampai akhir dokumen.";
        public const string DB_CLEAN_OPT_RANGE_LABEL = "Rentang halaman tertentu";
        public const string DB_CLEAN_OPT_RANGE_DESC = "Hanya section break di antara halaman awal dan halaman akhir yang dipilih.";
        public const string DB_CLEAN_PAGE_FROM = "Dari halaman:";
        public const string DB_CLEAN_PAGE_TO = "sampai:";
        public const string DB_CLEAN_TOTAL_PAGES_HINT = "(dari {0} halaman)";
        public const string DB_CLEAN_OPT_PAGE_LABEL = "Halaman aktif saja (halaman ";
        public const string DB_CLEAN_OPT_PAGE_DESC = "Hanya section break di halaman tempat kursor berada.";

        public const string DB_CLEAN_GB_ACTION = "Cara Pembersihan";
        public const string DB_CLEAN_OPT_ACT_LEGACY_LABEL = "Hapus section break Next Page saja";
        public const string DB_CLEAN_OPT_ACT_LEGACY_DESC = "Cara standar: section break halaman baru dihapus, section break Continuous dibiarkan.";
        public const string DB_CLEAN_OPT_ACT_BOTH_LABEL = "Hapus section break Next Page dan Continuous";
        public const string DB_CLEAN_OPT_ACT_BOTH_DESC = "Kedua jenis section break yang paling sering muncul dihapus sekaligus.";
        public const string DB_CLEAN_OPT_ACT_ALL_LABEL = "Hapus semua jenis section break";
        public const string DB_CLEAN_OPT_ACT_ALL_DESC = "Termasuk section break Even Page dan Odd Page (mulai di halaman genap/ganjil).";

        public const string DB_CLEAN_GB_OPTIONS = "Opsi Lanjutan";
        public const string DB_CLEAN_OPT_PROTECT_LANDSCAPE = "Lindungi halaman landscape";
        public const string DB_CLEAN_NOTE_BOTTOM = "Section break di awal dan akhir halaman landscape dipertahankan agar orientasinya tidak berubah.";
    }
}
