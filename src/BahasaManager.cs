namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Teks agen bab: kerangka (outline) dokumen, kata kunci pengenal bab, checklist tinjauan per bab, dan tombol panelnya.
    /// </summary>
    internal static class BahasaManager
    {
        internal static class S
        {
            public const string Agen_StrEmpty = "";
            public const string Agen_StrColon = ":";
            public const string Agen_StrEllipsis = "…";
            public const string Agen_PunctPeriod = ".";
            public const string Agen_PunctComma = ",";
            public const string Agen_PunctSemicolon = ";";
            public const string Agen_ContextBab = "BAB";

            // Kata kunci (huruf kecil) yang mengenali jenis bab dari judulnya
            public const string Agen_Hit_Pendahuluan = "pendahuluan";
            public const string Agen_Hit_Intro = "latar belakang";
            public const string Agen_Hit_Tinjauan = "tinjauan pustaka";
            public const string Agen_Hit_Tinjauan2 = "landasan teori";
            public const string Agen_Hit_Kajian = "kajian pustaka";
            public const string Agen_Hit_Kajian2 = "kerangka teori";
            public const string Agen_Hit_Metodologi = "metodologi";
            public const string Agen_Hit_Metode = "metode penelitian";
            public const string Agen_Hit_HasilPembahasan = "hasil dan pembahasan";
            public const string Agen_Hit_Hasil = "hasil penelitian";
            public const string Agen_Hit_Pembahasan = "pembahasan";
            public const string Agen_Hit_Data = "penyajian data";
            public const string Agen_Hit_Analisis = "analisis data";
            public const string Agen_Hit_Hasil2 = "temuan";
            public const string Agen_Hit_Kesimpulan = "kesimpulan";
            public const string Agen_Hit_Saran = "saran";
            public const string Agen_Hit_Kesimpulan2 = "penutup";
            public const string Agen_Hit_Kesimpulan3 = "simpulan";
            public const string Agen_Hit_Kesimpulan4 = "conclusion";
            public const string Agen_Hit_Kesimpulan5 = "implikasi";
            public const string Agen_Hit_Daftar = "daftar pustaka";
            public const string Agen_Hit_Pustaka = "bibliografi";
            public const string Agen_Hit_Referensi = "referensi";
            public const string Agen_Hit_Lainnya1 = "abstrak";
            public const string Agen_Hit_Lainnya2 = "kata pengantar";
            public const string Agen_Hit_Lainnya3 = "lampiran";

            // Checklist tinjauan: tiga poin per jenis bab
            public const string Agen_Aksi1_Pendahuluan = "Latar belakang memuat fenomena, data pendukung, dan kesenjangan penelitian (research gap).";
            public const string Agen_Aksi2_Pendahuluan = "Rumusan masalah selaras dengan tujuan penelitian dan dirumuskan dalam kalimat tanya.";
            public const string Agen_Aksi3_Pendahuluan = "Manfaat teoretis dan praktis serta batasan masalah dijelaskan dengan jelas.";
            public const string Agen_Aksi1_Tinjauan = "Teori utama dikutip dari sumber primer dan mutakhir (maksimal 10 tahun terakhir).";
            public const string Agen_Aksi2_Tinjauan = "Penelitian terdahulu dibandingkan dan posisi penelitian ini ditegaskan.";
            public const string Agen_Aksi3_Tinjauan = "Kerangka pemikiran dan hipotesis diturunkan secara logis dari teori.";
            public const string Agen_Aksi1_Metodologi = "Jenis dan pendekatan penelitian sesuai dengan rumusan masalah.";
            public const string Agen_Aksi2_Metodologi = "Populasi, sampel, atau subjek penelitian beserta teknik pengambilannya dijelaskan.";
            public const string Agen_Aksi3_Metodologi = "Instrumen, teknik pengumpulan data, dan teknik analisis data dirinci dan dapat diulang.";
            public const string Agen_Aksi1_Hasil = "Data disajikan runtut dengan tabel/gambar yang dirujuk dan dijelaskan di teks.";
            public const string Agen_Aksi2_Hasil = "Pembahasan mengaitkan temuan dengan teori dan penelitian terdahulu.";
            public const string Agen_Aksi3_Hasil = "Setiap rumusan masalah terjawab oleh hasil analisis.";
            public const string Agen_Aksi1_Kesimpulan = "Kesimpulan menjawab rumusan masalah secara ringkas tanpa data baru.";
            public const string Agen_Aksi2_Kesimpulan = "Saran operasional, ditujukan kepada pihak yang jelas, dan berangkat dari temuan.";
            public const string Agen_Aksi3_Kesimpulan = "Keterbatasan penelitian dan arah penelitian selanjutnya disebutkan.";
            public const string Agen_Aksi1_Pustaka = "Setiap sitasi di naskah tercantum di daftar pustaka, dan sebaliknya.";
            public const string Agen_Aksi2_Pustaka = "Format rujukan konsisten dengan gaya sitasi yang dipakai (APA/IEEE/Harvard).";
            public const string Agen_Aksi3_Pustaka = "Sebagian besar rujukan berasal dari jurnal bereputasi dan terbit dalam 10 tahun terakhir.";
            public const string Agen_Aksi1_Lainnya = "Isi bagian sesuai pedoman penulisan kampus.";
            public const string Agen_Aksi2_Lainnya = "Ejaan, tanda baca, dan istilah sesuai PUEBI dan KBBI.";
            public const string Agen_Aksi3_Lainnya = "Format halaman, penomoran, dan tata letak konsisten.";
            public const string Agen_Aksi1_Default = "Setiap paragraf memiliki satu gagasan utama yang jelas.";
            public const string Agen_Aksi2_Default = "Ejaan, tanda baca, dan istilah sesuai PUEBI dan KBBI.";
            public const string Agen_Aksi3_Default = "Klaim penting didukung sitasi dan alur antarparagraf runtut.";

            // Kerangka (outline) dokumen
            public const string Agen_RootTitle = "📄 Seluruh Dokumen";
            public const string Agen_MajorPrefix = "▸ ";
            public const string Agen_MinorPrefix = "• ";
            public const string Agen_OutlineVisible = "▴ Tutup";
            public const string Agen_OutlineHidden = "▾ Pilih Bab";
            public const string Agen_SectionCount = "{0} bagian terdeteksi di dokumen.";
            public const string Agen_StatusErrScan = "❌ Gagal memindai struktur dokumen: ";
            public const string Agen_LabelSelectHeading = "Bagian terpilih: ";
            public const string Agen_LabelSelDetected = "teks terpilih ({0} kata)";
            public const string Agen_LabelSelHeading = "Fokus: ";
            public const string Agen_LabelSelSnippet = "cuplikan teks";
            public const string Agen_LabelSelFullDoc = "Seluruh dokumen";
            public const string Agen_LabelSelSection = "Bagian aktif: ";

            // Pengenal judul
            public const string Agen_RegexBabMajor = @"(?i)^BAB\s+[IVXLC]+\b";
            public const string Agen_RegexBabNum = @"(?i)^BAB\s+\d+\b";
            public const string Agen_RegexHeading2Num = @"^\d+(\.\d+)+\.?\s+\S";
            public const string Agen_PatSubBab = "sub bab";
            public const string Agen_PatSubsubBab = "subbab";
            public const string Agen_StyleNameMember = "NameLocal";
            public const string Agen_StyleHeading1Eng = "Heading 1";
            public const string Agen_StyleHeading1Ind = "Judul 1";
            public const string Agen_StyleHeading2Eng = "Heading 2";
            public const string Agen_StyleHeading2Ind = "Judul 2";
            public const string Agen_ClenBA = "\a";
            public const string Agen_ClenBar = "\v";
            public const string Agen_ClenColon = " :";

            // Panel agen bab
            public const string Agen_PanelTitle = "🧭 Agen Bab";
            public const string Agen_PanelHint = "Pilih bab dari kerangka dokumen, centang poin tinjauan, lalu minta AI meninjau atau menulis ulang bab itu dengan gaya pilihan.";
            public const string Agen_StyleLabel = "Gaya tulis ulang";
            public const string Agen_StyleFree = "Instruksi bebas (baku PUEBI)";
            public const string Agen_StyleJournal = "Artikel jurnal";
            public const string Agen_StyleImitate = "Tiru gaya tulisan acuan";
            public const string Agen_InstructionLabel = "Instruksi / acuan gaya / frasa";
            public const string Agen_BtnPhraseCheck = "Cek";
            public const string Agen_TipPhraseCheck = "Cari frasa di paragraf aktif.";
            public const string Agen_BtnPhraseApply = "Sisipkan";
            public const string Agen_TipPhraseApply = "Sisipkan frasa di posisi kursor atau ganti teks terpilih.";
            public const string Agen_BtnPhraseSimilar = "Padanan";
            public const string Agen_TipPhraseSimilar = "Cari padanan kata sesuai konteks paragraf.";
            public const string Agen_BtnPhraseEnhance = "Perhalus";
            public const string Agen_TipPhraseEnhance = "Perhalus teks terpilih dengan AI mengikuti instruksi.";
            public const string Agen_BtnCheckAll = "☑ Centang Semua";
            public const string Agen_TipCheckAll = "Centang ketiga poin checklist.";
            public const string Agen_BtnUncheckAll = "☐ Kosongkan Centang";
            public const string Agen_TipUncheckAll = "Hapus centang dari semua poin checklist.";
            public const string Agen_BtnLoadChecklist = "📑 Pindai Struktur Bab";
            public const string Agen_TipLoadChecklist = "Baca ulang judul bab dan subbab dokumen, lalu sesuaikan checklist dengan bagian di posisi kursor.";
            public const string Agen_BtnRefreshChecklist = "🔄 Ikuti Posisi Kursor";
            public const string Agen_TipRefreshChecklist = "Sesuaikan checklist dengan bagian atau teks terpilih di posisi kursor.";
            public const string Agen_BtnRunAllChecklist = "✅ Tinjau Semua Poin";
            public const string Agen_TipRunAllChecklist = "Centang semua poin lalu AI meninjau bab aktif dan menambahkan komentar di Word.";
            public const string Agen_BtnClearChecklist = "🧹 Bersihkan";
            public const string Agen_TipClearChecklist = "Kosongkan centang dan status tinjauan.";
            public const string Agen_BtnReview = "🔍 Tinjau Poin Checklist";
            public const string Agen_TipReview = "AI meninjau bab aktif pada poin yang dicentang dan menambahkan komentar di Word.";
            public const string Agen_BtnAutoReview = "🤖 Tinjau Bab Lengkap";
            public const string Agen_TipAutoReview = "AI meninjau seluruh isi bab aktif dan menandai masalahnya dengan komentar di Word.";
            public const string Agen_BtnRewrite = "✍️ Tulis Ulang Bagian";
            public const string Agen_TipRewrite = "Tulis ulang bab atau teks terpilih dengan gaya pilihan.";
            public const string Agen_BtnBulkRewrite = "📚 Tulis Ulang per Sub-bab";
            public const string Agen_TipBulkRewrite = "Tulis ulang seluruh sub-bab dari bab aktif satu per satu.";
            public const string Agen_StatusReady = "Siap. Pilih bab lalu jalankan tinjauan atau tulis ulang.";
            public const string Agen_UndoRewrite = "Tulis Ulang AI";
            public const string Agen_LinkLampiran = "📎 Sisipkan Lampiran";
            public const string Agen_TipLampiran = "Sisipkan LAMPIRAN berikutnya di akhir dokumen pada halaman baru; teks terpilih menjadi judulnya.";
        }
    }
}
