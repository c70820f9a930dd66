namespace AI_Skripsi_Word_AddIn
{
    /// <summary>
    /// Teks, judul bagian, pola dan daftar singkatan yang dipakai perintah dokumen sidebar (alias MC).
    /// </summary>
    public static class MainController
    {
        public const string _lengO = "";
        public const string _lengSpasi = " ";

        // Pesan umum
        public const string _pesanNoDocument = "⚠️ Tidak ada dokumen yang terbuka. Buka naskah skripsi di Word terlebih dahulu.";
        public static readonly string _pesanNoDocumentAktif = azm.ben.ok();

        // Parafrase pendahuluan / KAK
        public const string _labelKAK = "kak";
        public const string _labelProposal = "proposal";
        public const string _labelProposalTesis = "proposal tesis";
        public const string _guiPendahuluanKAK = "LATAR BELAKANG";
        public const string _gui1Pendahuluan = "PENDAHULUAN";
        public const string _labelBab1 = "BAB II";
        public const string _labelSubSpasi = "1.2 ";
        public const string _labelLatarBelakangSabak = "MAKSUD DAN TUJUAN";
        public const string _pesanGantimpilNarasi = "⚠️ Bagian pendahuluan tidak ditemukan. Blok paragraf pendahuluan yang ingin diparafrase, atau pastikan ada judul \"PENDAHULUAN\" di dokumen.";
        public const string UndoParafraseKAK = "Parafrase Latar Belakang KAK";
        public const string UndoParafrasePendahuluan = "Parafrase Pendahuluan";
        public const string _labelPendahuluan = "Panjang narasi ";
        public const string _labelSudahSesuai = " kata, sudah sesuai rentang ideal 150–250 kata.";
        public const string _labelPendahuluanKurang = "Narasi baru ";
        public const string _labelKurang125kata = " kata, masih kurang dari 150 kata. Tambahkan data pendukung, fenomena, dan rujukan penelitian terdahulu.";
        public const string _labelPendahuluanLebih = "Narasi berisi ";
        public const string _labelMelebihi250kata = " kata, melebihi 250 kata. Padatkan kalimat yang berulang agar pokok masalah lebih tajam.";
        public const string _labelRingkasanEksekusi = "📋 Ringkasan eksekusi: ";
        public const string _labelBagian1KAK = "Bagian 1 KAK (Latar Belakang)";
        public const string _labelPendahuluanBab1 = "Pendahuluan Bab I";
        public const string _labelBerhasilAnalisis1 = " telah diparafrase. Bagian \"";
        public const string _labelBerhasilAnalisis2 = "\" sudah dianalisis.\n💡 Saran: ";
        public const string _labelSaranKAK = "pastikan latar belakang KAK memuat dasar hukum, gambaran umum kegiatan, dan alasan kegiatan perlu dilaksanakan.";
        public const string _labelSaranPendahuluan = "pastikan pendahuluan mengalir dari fenomena umum, data pendukung, kesenjangan penelitian, hingga pokok masalah.";
        public const string _labelSubTatBtnParaPendahuluan = "\n📊 ";

        // Keterangan (caption) gambar dan tabel
        public const string _kataTabel = "tabel";
        public const string _kataTable = "table";
        public const string _kataTabelLain = "judul tabel";
        public const string _kataTableLain = "table caption";
        public const string _kataKunciKeterangan = "gambar";
        public const string _kataKunciKeteranganLain = "figure";
        public const string _labelTabel = "Tabel";
        public const string _labelGambar = "Gambar";
        public const string _exprBabHeading = @"^BAB\s+([IVX]+|\d+)\b";
        public const string _romawiI = "I";
        public const string _romawiII = "II";
        public const string _romawiIII = "III";
        public const string _romawiIV = "IV";
        public const string _romawiV = "V";
        public const string _romawiVI = "VI";
        public const string _angka1 = "1";
        public const string _angka2 = "2";
        public const string _angka3 = "3";
        public const string _angka4 = "4";
        public const string _angka5 = "5";
        public const string _angka6 = "6";
        public const string _exprKeteranganAwal = @"^";
        public const string _exprKeteranganTengah = @"\s+";
        public const string _exprKeteranganAkhir = @"\.(\d+)\b";
        public const string _keteranganDefaultTabel = "[Judul tabel]";
        public const string _keteranganDefaultGambar = "[Judul gambar]";
        public const string _formatKeterangan = "{0} {1}.{2} {3}";
        public const string UndoSisipKeterangan = "Sisipkan Keterangan ";
        public const string _pesanKeterangan1 = "✅ Keterangan \"";
        public const string _pesanKeterangan2 = "\" berhasil disisipkan (Bab ";
        public const string _pesanKeterangan3 = ", nomor urut ";
        public const string _pesanKeterangan4 = ").\n💡 ";
        public const string _pesanKeteranganTabel = "Keterangan tabel diletakkan di atas tabel";
        public const string _pesanKeteranganGambar = "Keterangan gambar diletakkan di bawah gambar";
        public const string _pesanKeterangan5 = ", rata tengah, dengan label dan nomor dicetak tebal.";

        // Pengaturan halaman
        public const string UndoPengaturanHalaman = "Pengaturan Halaman Skripsi";
        public const string _pesanPengaturanHalaman = "✅ Halaman diatur sesuai standar skripsi: kertas A4, margin kiri 4 cm, atas 4 cm, kanan 3 cm, bawah 3 cm.";

        // Nomor halaman romawi-arab
        public const string UndoNomorHalaman = "Nomor Halaman Romawi-Arab";
        public const string _pesanNomorHalaman1 = "✅ Nomor halaman otomatis terpasang: bagian awal memakai angka romawi kecil (i, ii, iii) di tengah bawah, isi mulai BAB I memakai angka arab (1, 2, 3).";
        public const string _pesanNomorHalamanCatatan = "\n⚠️ Judul BAB I tidak ditemukan, jadi pemisah bagian awal dan isi memakai section yang sudah ada.";
        public const string _pesanNomorHalaman2 = "\n💡 Halaman pertama tiap bab bernomor di tengah bawah, halaman berikutnya di kanan atas.";

        // Enter berlebih
        public const string UndoBersihkanEnter = "Bersihkan Enter Berlebih";
        public const string _pesanBersihkanEnter1 = "✅ Enter berlebih dibersihkan: ";
        public const string _pesanBersihkanEnter2 = " paragraf kosong dihapus.";

        // Judul / heading
        public const string UndoFormatJudul = "Format Judul Bab dan Subbab";
        public const string _pesanFormatJudul = "✅ Judul bab dan subbab dirapikan: BAB rata tengah tebal kapital, subbab rata kiri tebal, memakai style Heading agar masuk daftar isi.";

        // Paragraf
        public const string UndoFormatParagraf = "Format Paragraf Skripsi";
        public const string _pesanFormatParagraf = "✅ Paragraf dirapikan: Times New Roman 12, rata kanan-kiri, spasi 1,5, dan indentasi baris pertama 1,27 cm.";

        // Tabel
        public const string UndoFormatTabel = "Format Tabel Akademik";
        public const string _pesanFormatTabel = "✅ Tabel dirapikan gaya akademik: garis horizontal saja, baris judul tebal dan berulang di tiap halaman.";

        // Gambar
        public const string UndoFormatGambar = "Format Gambar";
        public const string _pesanFormatGambar = "✅ Paragraf gambar dirapikan: rata tengah, spasi tunggal, tanpa indentasi.";

        // Daftar singkatan
        public const string UndoDaftarSingkatan = "Daftar Singkatan";
        public const string _exprSingkatan = @"\b[A-Z]{2,6}\b";
        public const string _kecualiSingkatan1 = "BAB";
        public const string _kecualiSingkatan2 = "DAFTAR";
        public const string _kecualiSingkatan3 = "ISI";
        public const string _kecualiSingkatan4 = "TABEL";
        public const string _kecualiSingkatan5 = "GAMBAR";
        public const string _kecualiSingkatan6 = "PUSTAKA";
        public const string _kecualiSingkatan7 = "LAMPIRAN";
        public const string _kecualiSingkatan8 = "ABSTRAK";
        public const string _pesanDaftarSingkatan1 = "✅ Daftar singkatan disisipkan di posisi kursor dengan ";
        public const string _pesanDaftarSingkatan2 = " singkatan, urut abjad.\n💡 Lengkapi kepanjangan yang masih kosong.";
        public const string _singkatan01 = "SPSS";
        public const string _kepanjangan01 = "Statistical Package for the Social Sciences";
        public const string _singkatan02 = "SEM";
        public const string _kepanjangan02 = "Structural Equation Modeling";
        public const string _singkatan03 = "PLS";
        public const string _kepanjangan03 = "Partial Least Squares";
        public const string _singkatan04 = "ANOVA";
        public const string _kepanjangan04 = "Analysis of Variance";
        public const string _singkatan05 = "KBBI";
        public const string _kepanjangan05 = "Kamus Besar Bahasa Indonesia";
        public const string _singkatan06 = "APA";
        public const string _kepanjangan06 = "American Psychological Association";
        public const string _singkatan07 = "PUEBI";
        public const string _kepanjangan07 = "Pedoman Umum Ejaan Bahasa Indonesia";
        public const string _singkatan08 = "SDM";
        public const string _kepanjangan08 = "Sumber Daya Manusia";
        public const string _singkatan09 = "UMKM";
        public const string _kepanjangan09 = "Usaha Mikro, Kecil, dan Menengah";
        public const string _singkatan10 = "BPS";
        public const string _kepanjangan10 = "Badan Pusat Statistik";
        public const string _singkatan11 = "OJK";
        public const string _kepanjangan11 = "Otoritas Jasa Keuangan";
        public const string _singkatan12 = "BI";
        public const string _kepanjangan12 = "Bank Indonesia";
        public const string _singkatan13 = "BUMN";
        public const string _kepanjangan13 = "Badan Usaha Milik Negara";
        public const string _singkatan14 = "DPR";
        public const string _kepanjangan14 = "Dewan Perwakilan Rakyat";
        public const string _singkatan15 = "KPK";
        public const string _kepanjangan15 = "Komisi Pemberantasan Korupsi";
        public const string _singkatan16 = "UU";
        public const string _kepanjangan16 = "Undang-Undang";
        public const string _singkatan17 = "PP";
        public const string _kepanjangan17 = "Peraturan Pemerintah";
        public const string _singkatan18 = "TIK";
        public const string _kepanjangan18 = "Teknologi Informasi dan Komunikasi";
        public const string _singkatan19 = "IPTEK";
        public const string _kepanjangan19 = "Ilmu Pengetahuan dan Teknologi";
        public const string _singkatan20 = "PT";
        public const string _kepanjangan20 = "Perguruan Tinggi";
        public const string _singkatan21 = "SMA";
        public const string _kepanjangan21 = "Sekolah Menengah Atas";
        public const string _singkatan22 = "SMP";
        public const string _kepanjangan22 = "Sekolah Menengah Pertama";
        public const string _singkatan23 = "SD";
        public const string _kepanjangan23 = "Sekolah Dasar";
        public const string _singkatan24 = "RPP";
        public const string _kepanjangan24 = "Rencana Pelaksanaan Pembelajaran";
        public const string _singkatan25 = "DOI";
        public const string _kepanjangan25 = "Digital Object Identifier";
        public const string _singkatan26 = "ISBN";
        public const string _kepanjangan26 = "International Standard Book Number";
        public const string _singkatan27 = "ISSN";
        public const string _kepanjangan27 = "International Standard Serial Number";
        public const string _singkatan28 = "AI";
        public const string _kepanjangan28 = "Artificial Intelligence";
        public const string _singkatan29 = "IoT";
        public const string _kepanjangan29 = "Internet of Things";
        public const string _singkatan30 = "UI";
        public const string _kepanjangan30 = "User Interface";
        public const string _singkatan31 = "UX";
        public const string _kepanjangan31 = "User Experience";
        public const string _singkatan32 = "SINTA";
        public const string _kepanjangan32 = "Science and Technology Index";
        public const string _singkatan33 = "ROA";
        public const string _kepanjangan33 = "Return on Assets";
        public const string _singkatan34 = "ROE";
        public const string _kepanjangan34 = "Return on Equity";
        public const string _singkatan35 = "CSR";
        public const string _kepanjangan35 = "Corporate Social Responsibility";
        public const string _singkatan36 = "GCG";
        public const string _kepanjangan36 = "Good Corporate Governance";
        public const string _singkatan37 = "KPI";
        public const string _kepanjangan37 = "Key Performance Indicator";
        public const string _singkatan38 = "PDB";
        public const string _kepanjangan38 = "Produk Domestik Bruto";
        public const string _singkatan39 = "APBN";
        public const string _kepanjangan39 = "Anggaran Pendapatan dan Belanja Negara";
        public const string _singkatan40 = "WHO";
        public const string _kepanjangan40 = "World Health Organization";
        public const string _singkatan41 = "UNESCO";
        public const string _kepanjangan41 = "United Nations Educational, Scientific and Cultural Organization";
        public const string _singkatan42 = "TAM";
        public const string _kepanjangan42 = "Technology Acceptance Model";

        // Daftar isi
        public const string UndoDaftarIsi = "Daftar Isi Otomatis";
        public const string _pesanDaftarIsi = "✅ Daftar isi otomatis siap: yang sudah ada diperbarui, yang belum ada disisipkan di posisi kursor.\n💡 Judul bab dan subbab perlu memakai style Heading agar tercantum.";

        // Catatan kaki
        public const string UndoCatatanKaki = "Format Catatan Kaki";
        public const string _pesanTidakAdaCatatanKaki = "ℹ️ Dokumen belum memiliki catatan kaki (footnote).";
        public const string _pesanCatatanKaki1 = "✅ ";
        public const string _pesanCatatanKaki2 = " catatan kaki dirapikan: Times New Roman 10, spasi tunggal, rata kanan-kiri, indentasi baris pertama 0,75 cm.";

        // Daftar pustaka
        public const string _judulDaftarPustaka = "DAFTAR PUSTAKA";
        public const string _judulReferensi = "REFERENSI";
        public const string _judulBibliografi = "BIBLIOGRAFI";
        public const string _exprAkhirPustaka1 = @"^LAMPIRAN\b";
        public const string _exprAkhirPustaka2 = @"^(BAB\s+([IVX]+|\d+)\b|RIWAYAT HIDUP|DAFTAR RIWAYAT HIDUP)";
        public const string _pesanPustakaTidakDitemukan = "⚠️ Judul \"DAFTAR PUSTAKA\" tidak ditemukan. Blok entri daftar pustaka yang ingin dirapikan, lalu coba lagi.";
        public const string UndoFormatPustaka = "Format Daftar Pustaka";
        public const string _pesanFormatPustaka1 = "✅ Daftar pustaka dirapikan: ";
        public const string _pesanFormatPustaka2 = " entri diurutkan abjad, hanging indent 1,27 cm, spasi tunggal dengan jarak 12 pt antarentri.";

        // Sampul
        public const string UndoFormatSampul = "Format Halaman Sampul";
        public const string _pesanFormatSampul = "✅ Halaman sampul dirapikan: semua baris rata tengah, judul kapital tebal 14 pt, tanpa header dan footer.";

        // Spasi
        public const string UndoRapikanSpasi = "Rapikan Spasi dan Tanda Baca";
        public const string _pesanRapikanSpasi1 = "✅ Spasi dirapikan: ";
        public const string _pesanRapikanSpasi2 = " jenis kesalahan spasi (spasi ganda, spasi sebelum tanda baca, spasi di dalam kurung) diperbaiki.";
        public const string _pesanSpasiSudahRapi = "✨ Spasi dan tanda baca di dokumen sudah rapi.";
    }
}
