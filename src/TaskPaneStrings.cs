namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Teks panel alat AI di atas percakapan (penyedia dan model, analisis cepat, kotak hasil) dan setelan model AI.
    /// </summary>
    internal static class TaskPaneStrings
    {
        public const string Provider_Openrouter = "OpenRouter";
        public const string Provider_Openai = "OpenAI";
        public const string Provider_Ollama_Local = "Ollama (Lokal)";
        public const string Provider_Ollama_Cloud = "Ollama Cloud";

        public const string Model_DeepseekChat = "deepseek-chat";
        public const string Model_GptOss120B = "gpt-oss-120b";
        public const string Model_Llama3 = "llama3";
        public const string Model_Mistral = "mistral";

        public const string Btn_Chips = "✨ Alat";
        public const string Btn_AiTools = "✨ Alat AI";
        public const string Tip_AiTools = "Buka atau tutup panel alat AI: pilihan model, analisis cepat, dan kotak hasil";

        public const string Chips_Welcome_Title = "Analisis Skripsi dengan AI";
        public const string Chips_Welcome_Subtitle = "Pilih analisis cepat untuk seluruh naskah, atau buka alat untuk bertanya dan memeriksa bab tertentu.";
        public const string Chips_ApaItu_Banner = "Apa itu? AI membaca naskah di dokumen aktif lalu menuliskan temuan dan saran di kotak hasil. Dokumen tidak diubah sampai Anda menekan Terapkan.";
        public const string Btn_AnalisisCepat = "⚡ Analisis Cepat";
        public const string Btn_OutlineBab4 = "🗂️ Outline BAB IV";

        public const string Chips_NoneSelected = "Belum ada saran yang dipilih";
        public const string Chips_SelectedFormat = "{0} dari {1} saran dipilih";
        public const string Btn_Hapus = "Hapus";
        public const string Btn_TanyakanSkripsiku = "💬 Tanyakan ke Skripsiku";

        public const string Chips_HeaderGeneral = "Hasil analisis umum";
        public const string Icon_Help = "❔";
        public const string Tip_HeaderGeneral = "Penjelasan kotak hasil analisis";
        public const string Help_HeaderGeneral = "Kotak ini menampung jawaban AI dari analisis cepat, alat, atau pertanyaan Anda.\n\n• Kosongkan: menghapus isi kotak.\n• Obrol Kembali: memindahkan isi kotak ke kolom percakapan.\n• Perbarui Kotak: menjalankan ulang permintaan terakhir.\n• Sesuaikan Huruf: mengganti ukuran huruf kotak.\n• Saran bernomor muncul di daftar hasil; centang lalu tekan Terapkan untuk menyisipkannya ke dokumen.";
        public const string Hint_HeaderGeneral = "Belum ada analisis";
        public const string Hint_CountFormat = "{0} kata • {1} baris";
        public const string Hint_Working = "⏳ AI sedang membaca naskah...";
        public const string Hint_DoneFormat = "✅ Analisis rampung ({0:F1} detik)";
        public const string Hint_FailedFormat = "❌ Gagal: {0}";
        public const string Hint_EmptyDocument = "Naskah belum berisi teks untuk dianalisis.";
        public const string Hint_NoSelection = "Sorot teks yang ingin diproses terlebih dahulu.";
        public const string Hint_NoQuestion = "Tulis pertanyaan Anda terlebih dahulu.";

        public const string Btn_Kosongkan = "Kosongkan";
        public const string Tip_Kosongkan = "Hapus isi kotak hasil";
        public const string Btn_ObrolKembali = "💬 Obrol Kembali";
        public const string Tip_ObrolKembali = "Pindahkan isi kotak hasil ke kolom percakapan untuk ditanyakan lebih lanjut";
        public const string Btn_PerbaruiKotak = "🔄 Perbarui Kotak";
        public const string Tip_PerbaruiKotak = "Jalankan ulang permintaan terakhir";
        public const string Btn_SesuaikanHuruf = "🔠 Sesuaikan Huruf";
        public const string Tip_SesuaikanHuruf = "Ganti ukuran huruf kotak hasil";

        public const string Btn_Tool1 = "📝 Ringkas";
        public const string Tip_Tool1 = "Ringkas teks yang disorot menjadi satu paragraf";
        public const string Btn_Tool2 = "🔁 Parafrase";
        public const string Tip_Tool2 = "Tulis ulang teks yang disorot dengan kalimat akademik yang berbeda";
        public const string Btn_Tool3 = "✔️ Ejaan";
        public const string Tip_Tool3 = "Periksa ejaan dan tata bahasa teks yang disorot sesuai PUEBI";
        public const string Btn_Tool4 = "⚠️ Kelemahan";
        public const string Tip_Tool4 = "Temukan argumen yang lemah atau tanpa rujukan pada teks yang disorot";

        public const string Btn_JelaskanMetodologi = "🔬 Jelaskan Metodologi";
        public const string Tip_JelaskanMetodologi = "Jelaskan metode penelitian pada naskah (BAB III) dengan bahasa sederhana";
        public const string Btn_AnalisisOutlineBab4 = "📊 Analisis Outline BAB IV";
        public const string Tip_AnalisisOutlineBab4 = "Susun saran outline BAB IV (Hasil dan Pembahasan) dari rumusan masalah dan metode naskah";

        public const string Result_Title = "Saran dari AI";
        public const string Btn_ResultApply = "Terapkan";
        public const string Tip_ResultApply = "Sisipkan saran yang dicentang ke posisi kursor di dokumen";
        public const string Result_Applied = "✅ {0} saran disisipkan ke dokumen.";

        public const string Prompt_System = "Anda adalah dosen pembimbing skripsi di perguruan tinggi Indonesia. Jawab dalam Bahasa Indonesia yang baku dan jelas. Bila memberi saran, tulis setiap saran sebagai butir bernomor (1., 2., 3.) agar dapat dipilih satu per satu.";
        public const string Prompt_QuickAnalysis = "Berikut naskah skripsi mahasiswa:\n\n{0}\n\nLakukan analisis cepat: sebutkan kekuatan naskah, kelemahan utama, dan saran perbaikan yang paling penting.";
        public const string Prompt_OutlineBab4 = "Berikut naskah skripsi mahasiswa:\n\n{0}\n\nSusun outline BAB IV Hasil dan Pembahasan yang menjawab setiap rumusan masalah sesuai metode penelitian naskah. Tulis setiap subbab sebagai butir bernomor beserta isi singkatnya.";
        public static readonly string Prompt_CustomQuestion = "Berikut naskah skripsi mahasiswa:\n\n{0}" + azm.ben.axR() + "{1}";
        public const string Prompt_Tool1 = "Ringkas teks berikut menjadi satu paragraf akademik yang padat tanpa mengubah makna:\n\n{0}";
        public const string Prompt_Tool2 = "Tulis ulang (parafrase) teks berikut dengan kalimat akademik yang berbeda namun bermakna sama. Pertahankan data dan sitasi:\n\n{0}";
        public const string Prompt_Tool3 = "Periksa ejaan dan tata bahasa teks berikut sesuai PUEBI dan KBBI. Sebutkan setiap kesalahan sebagai butir bernomor beserta perbaikannya:\n\n{0}";
        public const string Prompt_Tool4 = "Temukan argumen yang lemah, klaim tanpa rujukan, atau logika yang melompat pada teks berikut. Tulis setiap temuan sebagai butir bernomor beserta saran perbaikannya:\n\n{0}";
        public const string Prompt_Methodology = "Berikut naskah skripsi mahasiswa:\n\n{0}\n\nJelaskan metode penelitian yang digunakan naskah ini (jenis penelitian, populasi dan sampel, teknik pengumpulan data, dan teknik analisis) dengan bahasa yang mudah dipahami, lalu sebutkan bagian metode yang masih perlu dilengkapi sebagai butir bernomor.";

        public const string Settings_ActiveModel = "Model AI aktif: {0}";
        public const string Settings_ModelFromLicense = "bawaan lisensi";
        public const string Icon_Template = "📄";
        public const string Settings_NoTemplate = "Belum ada templat Word (.dotx/.dotm) di folder templat pengguna.";
        public const string Settings_ReleaseTitle = "Catatan rilis versi {0}:";
        public const string Settings_NoServer = "Alamat server Pintas belum diatur. Isi URL API Pelayanan Hosting pada dialog Aktivasi Lisensi.";
    }
}
