namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Teks tab generator (BuildToolsTab): pemilih alat, generator bab, outline dan prompt judul, serta alat paragraf.
    /// </summary>
    partial class Strings
    {
        public const string PRIMARY_BLUE = "#0284C7";
        public const string BTN_RESET_BG = "#F1F5F9";
        public const string MONOSPACE_FONT = "Consolas";

        // Pemilih alat (bmd)
        public const string SIDEBAR_ITEM_GENERAL = "💡 Ide Judul & Tanya AI";
        public const string ROLE_PELAJAR = "📑 Generator Bab Skripsi";
        public const string PROMPT_ITEM_HUMANIZER = "🗂️ Outline & Prompt Judul";
        public const string PROMPT_ITEM_HUMANIZER_SHORT = "🧭 Agen Bab";
        public const string PROMPT_ITEM_BIBLIOGRAPHY = "✍️ Perbaiki Paragraf Aktif";
        public const string PROMPT_ITEM_BIBLIOGRAPHY_SHORT = "⇶ Perbaiki Rentang Paragraf";
        public const string SIDEBAR_CITATION_FORM = "✨ Alternatif Kalimat";

        // Tahapan kerja
        public const string STATUS_UPLOADED = "① Ide & Judul";
        public const string STATUS_WRITING = "② Menulis Bab";
        public const string STATUS_CHECKING = "③ Tinjau & Cek";
        public const string STATUS_READY = "④ Siap Bimbingan";
        public const string STATUS_PROCESSING = "AI siap membantu";

        // Generator bab (alat 1)
        public const string SIDEBAR_CITATION_WORKFLOW = "Isi identitas, pilih jenis naskah dan bagian, lalu biarkan AI menyusun drafnya atau sisipkan template bab. Outline dari alat Outline dipakai sebagai konteks.";
        public const string SIDEBAR_LABEL_SOURCE = "Jenis naskah";
        public const string SIDEBAR_BIB_SOURCE_PROMPT = "Skripsi lengkap (BAB I–V)";
        public const string SIDEBAR_BIB_SOURCE_TEMPLATE = "Proposal skripsi (BAB I–III)";
        public const string SIDEBAR_BIB_SOURCE_FILE = "Proposal tesis (BAB I–III)";
        public const string SIDEBAR_BIB_SOURCE_UPLOADED = "Proposal tugas akhir (BAB I–III)";
        public const string SIDEBAR_LABEL_BIB_FORMAT = "Bagian yang dibuat";
        public const string SIDEBAR_ITEM_NONE = "BAB I Pendahuluan";
        public const string FORMAT_IEEE = "BAB II Tinjauan Pustaka";
        public const string FORMAT_APA7 = "BAB III Metodologi Penelitian";
        public const string FORMAT_REFERENCE_ID = "BAB IV Hasil dan Pembahasan";
        public const string FORMAT_PUB_MED = "BAB V Kesimpulan dan Saran";
        public const string FORMAT_CHICAGO = "Halaman Sampul";
        public const string FORMAT_HARVARD = "Lembar Pengesahan";
        public const string FORMAT_VANCOUVER = "Daftar Pustaka";
        public const string FORMAT_MLA = "Semua Bagian Sekaligus";
        public const string SIDEBAR_BTN_PREV_SECTION = "◀ Bagian Sebelumnya";
        public const string SIDEBAR_TIP_PREV_SECTION = "Pilih bagian sebelum bagian yang dipilih.";
        public const string SIDEBAR_BTN_NEXT_SECTION = "Bagian Berikutnya ▶";
        public const string SIDEBAR_TIP_NEXT_SECTION = "Pilih bagian sesudahnya, dari BAB I sampai Daftar Pustaka.";
        public const string SIDEBAR_LABEL_BIBLIOGRAPHY = "Judul penelitian";
        public const string SEARCH_GOOGLE_BUTTON = "⤓ Ambil dari dokumen";
        public const string SIDEBAR_MANUAL_BIBLIOGRAPHY_PROMPT = "";
        public const string BIBLIOGRAPHY_CHOOSE_FILE = "▸ Tampilkan detail";
        public const string LABEL_FIRST_AUTHOR = "Nama mahasiswa";
        public const string SIDEBAR_AUTHOR_DEFAULT = "";
        public const string SEARCH_FIELD_YEAR = "NIM";
        public const string SIDEBAR_YEAR_DEFAULT = "";
        public const string SIDEBAR_THESIS_TITLE_PLACEHOLDER = "Program studi";
        public const string SIDEBAR_TITLE_DEFAULT = "";
        public const string LABEL_PUBLISHER = "Institusi";
        public const string SIDEBAR_PUBLISHER_DEFAULT = "";
        public const string BIBLIOGRAPHY_RESULT_COUNT = "Tahun";
        public const string SIDEBAR_RESULT_COUNT_DEFAULT = "";
        public const string SIDEBAR_LABEL_IN_TEXT = "Gaya penulisan";
        public const string ITEM_AUTO = "Formal";
        public const string NUMBERED_IEEE = "Agak formal";
        public const string NAME_YEAR = "Naratif";
        public const string NONE_OPTION = "Ringkas";
        public const string SIDEBAR_LABEL_PAGE_NO = "Gaya sitasi";
        public const string SCOPE_ALL = "APA edisi 6";
        public const string NO_1 = "APA edisi 7";
        public const string NO_2 = "Harvard";
        public const string NO_3 = "IEEE";
        public const string NO_4 = "Chicago";
        public const string SIDEBAR_LABEL_PAGE_FORMAT = "Bahasa";
        public const string SIDEBAR_ITEM_NUMBERS = "Bahasa Indonesia";
        public const string ROMAN_NUMERAL_LOWER = "Bahasa Inggris";
        public const string PAGE_POSITION_LABEL = "Tingkat detail";
        public const string PAGE_POSITION_BOTTOM = "Standar";
        public const string PAGE_POSITION_TOP = "Ringkas";
        public const string RIGHT = "Mendalam";
        public const string SIDEBAR_BTN_SEARCH_BIBLIOGRAPHY = "✨ Buat dengan AI";
        public const string TOOLTIP_SEARCH_BIBLIOGRAPHY = "AI menyusun bagian terpilih lalu menyisipkannya ke dokumen.";
        public const string BTN_SAVE_BIB = "📄 Sisipkan Template Bagian";
        public const string TOOLTIP_SAVE_BIB = "Sisipkan kerangka baku bagian terpilih tanpa AI.";
        public const string APPLY_BIB_SAMPLE_BUTTON = "Draf Proposal";
        public const string TOOLTIP_APPLY_BIB_SAMPLE = "Susun draf BAB I–III dan Daftar Pustaka dari outline atau deskripsi penelitian.";
        public const string BUTTON_FORMAT = "Draf Skripsi";
        public const string TOOLTIP_CONVERT_SELECTED_CITATIONS = "Jalankan pada naskah di dokumen Word yang aktif.";
        public const string SIDEBAR_STATUS_SAMPLE_NOT_LOADED = "Siap membuat bagian skripsi.";

        // Outline dan prompt judul (alat 2)
        public const string FRONTEND_EDIT_FORMATS_HELPER_TITLE = "🗂️ Outline & Prompt Judul";
        public const string FRONTEND_EDIT_FORMATS_HELPER_STATUS = "Tulis topik penelitian, pilih metode dan bidang ilmu, lalu susun outline BAB I–V atau prompt judul.";
        public const string DOC_LABEL_INPUT_TEKS = "Topik / deskripsi penelitian";
        public const string FROM_IEEE = "Kuantitatif";
        public const string QUADRATIC_TEXT = "Kualitatif";
        public const string SIDEBAR_METHOD_MIXED = "Campuran (Mixed Methods)";
        public const string SIDEBAR_METHOD_RND = "Penelitian dan Pengembangan (R&D)";
        public const string FROM_HARVARD = "Penelitian Tindakan Kelas (PTK)";
        public const string PLAIN_TEXT = "Studi Literatur";
        public const string TO_IEEE = "Umum";
        public const string ROMAN_NUMERAL_UPPER = "Ekonomi, Bisnis & Manajemen";
        public const string TO_ROMAN_LOWER = "Teknik & Informatika";
        public const string TO_APA7 = "Ilmu Komunikasi & Media";
        public const string TO_HARVARD = "Sosial & Humaniora";
        public const string BTN_CONVERT = "🗂️ Susun Outline";
        public const string TOOLTIP_CONVERT = "Hasilnya tampil di kotak teks utama.";
        public const string SIDEBAR_TIP_CONVERT = "AI menyusun outline BAB I–V dari topik; bila AI tidak tersedia, outline bawaan ditampilkan.";
        public const string BTN_RESET = "Bersihkan";
        public const string BTN_RESET_TIP = "Kosongkan hasil";
        public const string SIDEBAR_TIP_RESET_BUTTON = "Kosongkan kotak teks utama dan status.";
        public const string FRONTEND_TRANSFORM_TEXT_HELPER = "Siap menerima topik.";
        public const string LABEL_MAIN_TEXT = "Hasil (outline / prompt)";
        public const string BUTTON_COPY_MAIN_TEXT = "📋 Salin";
        public const string TIMESTAMP_INDONESIAN = "Tips: ";
        public const string TIMESTAMP_EXAMPLE = "outline di kotak ini dipakai sebagai konteks oleh Generator Bab dan Draf Proposal/Skripsi.";
        public const string IN_TEXT_STYLE_LABEL = "Jenis prompt";
        public const string IN_TEXT_AUTO_DETECT = "Prompt judul penelitian";
        public const string IN_TEXT_NUMBERED = "Prompt template per bab (BAB I–V)";
        public const string IN_TEXT_NAME_YEAR = "Prompt daftar pustaka";
        public const string BUTTON_PROCESS_FULL_CITATION = "🧾 Buat Prompt";
        public const string SIDEBAR_TIP_PROCESS_FULL_CITATION = "Susun prompt siap pakai di kotak teks utama untuk dikirim ke AI.";
        public const string SIDEBAR_STATUS_MAIN_TEXT_COPIED = "📋 Teks utama disalin.";
        public const string SIDEBAR_STATUS_CHAPTER_PROMPT_READY = "Prompt template per bab siap. Salin lalu kirim ke AI.";
        public const string SIDEBAR_STATUS_BIB_PROMPT_READY = "Prompt daftar pustaka siap. Salin lalu kirim ke AI.";
        public const string SIDEBAR_BTN_ASK_AI = "💬 Tanyakan ke AI";
        public const string SIDEBAR_TIP_ASK_AI = "Kirim isi kotak teks utama (pertanyaan atau prompt) ke AI; jawabannya tampil di bawah.";
        public const string SIDEBAR_LABEL_ANSWER = "Jawaban AI";
        public const string SIDEBAR_BTN_COPY_ANSWER = "📋 Salin Jawaban";
        public const string SIDEBAR_TIP_COPY_ANSWER = "Salin jawaban AI ke clipboard.";
        public const string SIDEBAR_BTN_INSERT_ANSWER = "📥 Sisipkan ke Word";
        public const string SIDEBAR_TIP_INSERT_ANSWER = "Sisipkan jawaban AI di posisi kursor dokumen.";

        // Alat paragraf (alat 4, 5, 6)
        public const string PROOFREAD_HELPER_STATUS = "AI memeriksa paragraf aktif dan menawarkan tiga opsi perbaikan.";
        public const string PROOFING_TEXT_TO_PROOFREAD = "Teks yang diproses: belum ada seleksi.";
        public const string BUTTON_REWRITE_SELECTION = "🔍 Cek Paragraf";
        public const string INSTRUCTION_REWRITE_SELECTED_TEXT = "Pilih teks atau letakkan kursor di paragraf.";
        public const string BUTTON_FIX_TEXT = "✅ Terapkan ke Word";
        public const string TOOLTIP_REPLACE_WITH_REWRITE = "Ganti teks di Word dengan opsi terpilih.";
        public const string BUTTON_COPY_RESULT = "📋 Salin Hasil";
        public const string TOOLTIP_COPY_OUTPUT = "Salin hasil ke clipboard.";
    }
}
