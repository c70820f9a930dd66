namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Teks dialog Perbaiki Revisi (DialogPerbaikiRevisi): label, pesan, dan prompt AI.
    /// </summary>
    partial class Strings
    {
        public const string UI_Font = "Segoe UI";
        public const string UI_EmptyStr = "";
        public const string UI_TitleSystem = "Asisten Skripsi";
        public const string UI_ConfirmTitle = "Konfirmasi";

        // Jendela dan tombol
        public static readonly string UI_RevisionTitle = azm.ben.bm();
        public const string UI_RevisionTitleLabel = "Perbaikan Catatan Dosen dengan AI";
        public const string UI_RevisionSubLabel = "Komentar dosen dibaca satu per satu; AI menyusun perbaikannya, Anda yang memutuskan.";
        public const string UI_BtnGenerateAllPending = "Perbaiki Semua Revisi Tertunda (AI)";
        public const string UI_BtnExportMatrix = "Analisis Seksi Aktif";
        public const string UI_BtnExportSarang = "Ekspor Matriks Revisi (Excel)";
        public const string UI_BtnClose = "Tutup";
        public const string UI_BtnRefreshList = "Muat Ulang";
        public const string UI_BtnManualInput = "+ Revisi Manual";
        public const string UI_CheckboxHideCompleted = "Sembunyikan yang selesai";
        public const string UI_BtnAmbilComment = "Tunjukkan di Dokumen";
        public const string UI_BtnGenerateSingle = "Buat Perbaikan dengan AI";
        public const string UI_BtnApplyWordComment = "Terapkan ke Dokumen & Selesai";
        public const string UI_BtnSaveHistoryOnly = "Balas Komentar Saja";
        public const string UI_BtnMarkRejected = "Abaikan Revisi";
        public const string UI_ReadyState = "Siap.";
        public const string UI_AnalysisReady = "Siap membaca komentar dosen.";

        // Daftar revisi
        public const string Col_Num = "No";
        public const string Col_Page = "Hal.";
        public const string Col_Dosen = "Dosen";
        public const string Col_Critique = "Catatan";
        public const string Col_Status = "Status";
        public const string UI_RevisionPagePrefix = "Hal. ";
        public const string UI_DefaultPageNumber = "-";
        public const string UI_StatusCompleted = "Selesai";
        public const string UI_StatusInformational = "Info";
        public const string UI_StatusPending = "Belum";
        public const string UI_RevisionAnonymous = "Tanpa nama";
        public const string UI_ManualAuthor = "Manual";
        public const string UI_RevisionStatsFmt = "{0} komentar: {1} belum, {2} selesai";
        public const string UI_InfoRevisionFmt = "{0} komentar revisi dimuat. Pilih satu untuk mulai memperbaiki.";
        public const string UI_NoRevision = "Tidak ada komentar revisi di dokumen ini.";
        public const string UI_LoadErr = "Gagal memuat komentar: ";
        public const string Err_NoDocument = "Tidak ada dokumen yang terbuka.";
        public const string Err_NoActiveDocument = "Dokumen aktif tidak ditemukan.";
        public const string UI_ProgressNoDocument = "Buka dokumen yang berisi komentar dosen, lalu klik Muat Ulang.";

        // Rincian revisi
        public const string UI_GroupActiveSection = "Teks yang Dikomentari & Catatan Dosen";
        public const string UI_RevisionDetailActiveText = "Pilih revisi di daftar sebelah kiri.";
        public const string UI_RevisionDetailListFmt = "Revisi #{0} · {1} · {2} · {3}";
        public const string UI_VerbCompleted = "Selesai";
        public const string UI_VerbPending = "Belum diperbaiki";
        public const string UI_RevisionHintOriginal = "Teks asli (boleh diedit):";
        public const string UI_RevisionHintCritique = "Catatan dosen (boleh diedit):";
        public const string UI_GoToCommentErr = "Gagal menuju komentar: ";
        public const string UI_InfoRevisionAdded = "Revisi manual ditambahkan ke daftar.";

        // Pengaturan AI
        public const string UI_GroupAiConfigDialog = "Pengaturan AI";
        public const string UI_LabelAiProvider = "Penyedia AI:";
        public const string UI_LabelGeminiApiKeySmall = "API key sendiri (opsional):";
        public const string UI_ProviderCloudDefault = "Cloud Asisten Skripsi (bawaan)";
        public const string UI_ProviderCloudKeyword = "Cloud";
        public const string UI_ProviderOpenRouter = "OpenRouter";
        public const string UI_ProviderGroq = "Groq";
        public const string UI_ProviderNvidia = "NVIDIA NIM";
        public const string UI_ProviderGemini = "Google Gemini";
        public const string UI_ProviderDeepSeek = "DeepSeek";
        public const string UI_ProviderHuggingFace = "Hugging Face";

        // Hasil perbaikan
        public const string UI_GroupFinalResultDialog = "Hasil Perbaikan (boleh diedit sebelum diterapkan)";
        public const string UI_PanelProccessingAI = "Memproses dengan AI...";
        public const string UI_StatusAnalyzingAlternative = "AI sedang menyusun perbaikan, mohon tunggu...";
        public const string UI_SetProgressWaiting = "Menunggu jawaban AI...";
        public const string UI_WarningSelectRevisionList = "Pilih salah satu revisi di daftar terlebih dahulu.";
        public const string UI_WarningEmptyParams = "Isi teks asli atau catatan dosen terlebih dahulu.";
        public const string UI_WarningGenerateSolution = "Belum ada teks perbaikan. Buat dengan AI atau tulis sendiri terlebih dahulu.";
        public const string UI_InfoAIRefactorSuccess = "Perbaikan dari AI siap. Periksa, lalu terapkan ke dokumen.";
        public const string UI_AIGenErr = "AI tidak mengembalikan perbaikan. Coba lagi.";
        public const string UI_ConnectingAIErr = "Gagal terhubung ke AI: ";
        public const string UI_InfoApplySuccess = "Perbaikan diterapkan ke dokumen dan komentar ditandai selesai.";
        public const string UI_ApplyErr = "Gagal menerapkan perbaikan: ";
        public const string UI_ReplyPrefix = "Sudah diperbaiki: \"";
        public const string UI_ReplySuffix = "\"";
        public const string UI_SolutionRevisionReplyFmt = "Sudah diperbaiki (AI): \"";
        public const string UI_SaveOnlyDefaultReply = "Sudah diperbaiki.";
        public const string UI_InfoSaveOnlySuccess = "Balasan disimpan dan komentar ditandai selesai.";
        public const string UI_SaveOnlyErr = "Gagal menyimpan balasan: ";
        public const string UI_InfoCommentRemoved = "Revisi ditandai selesai tanpa mengubah teks.";
        public const string UI_RejectErr = "Gagal menandai revisi: ";

        // Perbaikan massal
        public const string UI_InfoAllPerfect = "Semua revisi sudah selesai. Tidak ada yang perlu diperbaiki.";
        public const string UI_ConfirmGenerateAll = "Perbaiki {0} revisi yang belum selesai dengan AI?\n\nTeks di dokumen langsung diganti dan komentarnya ditandai selesai.";
        public const string UI_ProgressBatchWaiting = "Memperbaiki semua revisi tertunda dengan AI...";
        public const string UI_StatusBatchProofreading = "Memproses {0} revisi...";
        public const string UI_StatusBatchProgress = "Memproses {0}/{1}...";
        public const string UI_StatusBatchProcessing = "Revisi {0} dari {1} (halaman {2}) sedang diproses AI...";
        public const string UI_StatusBatchGenerating = "[{0}/{1}] Menyusun perbaikan untuk catatan:\r\n{2}";
        public const string UI_EllipsisJson = " ...";
        public const string UI_ErrGenerateSolErr = "Gagal membuat perbaikan: `";
        public const string UI_SuccessBatchProcessed = "{0} revisi selesai diperbaiki dan diterapkan.";
        public const string UI_InfoBatchSuccessFmt = "{0} dari {1} revisi berhasil diperbaiki dan diterapkan ke dokumen.";
        public const string UI_InfoBatchSuccess = "Perbaikan Massal";
        public const string UI_BatchWithErrFmt = "{0} berhasil, {1} gagal.";
        public const string UI_WarningBatchResultFmt = "{0} revisi berhasil diperbaiki, {1} revisi gagal.\n\nPilih revisi yang gagal lalu coba lagi satu per satu.";
        public const string UI_BatchErr = "Perbaikan massal terhenti: ";

        // Analisis seksi aktif
        public const string UI_KW_Heading1 = "heading 1";
        public const string UI_KW_Heading = "heading";
        public const string UI_KW_Judul = "judul";
        public const string UI_KW_Pasal = "pasal";
        public const string UI_KW_ChapterStyle = "bab";
        public const string UI_HEADING_1 = "Heading 1";
        public const string UI_WarningSelectContent = "Letakkan kursor pada seksi yang ingin dianalisis, atau tulis teksnya terlebih dahulu.";
        public const string UI_ProgressFetchingComment = "Menganalisis seksi: {0}";
        public const string UI_PlaceholderFetchingComment = "Menganalisis seksi berikut dengan AI...\r\n\r\n{0}";
        public const string UI_GuidanceSectionPromptFmt = "Seksi ini bagian dari: {0}\n\n";
        public const string UI_Err = "Error";
        public const string UI_FetchProcessedTemplateFmt = "SEKSI YANG DIANALISIS:\r\n{0}\r\n\r\n";
        public const string UI_FetchGuidancePrefix = "BAB: ";
        public const string UI_FetchGuidanceSuffix = "\r\n\r\n";
        public const string UI_FetchResultBodyFmt = "SARAN PERBAIKAN:\r\n{1}";
        public const string UI_DetailFetchCommentTemplateFmt = "Analisis AI untuk seksi \"{0}\":\r{1}";
        public const string UI_StatusSavedToHistory = "Hasil analisis disisipkan sebagai komentar di dokumen.";
        public const string UI_StatusClipboardFallback = "Komentar tidak dapat disisipkan; salin hasil analisis dari kotak hasil.";
        public const string UI_ErrNoAiResponse = "AI tidak memberi jawaban.";
        public const string UI_ErrX = "Gagal: ";
        public const string UI_ProviderGeminiErr = "Analisis AI gagal. Periksa koneksi atau penyedia AI.";
        public const string UI_ConnectionErrPrefix = "Kesalahan koneksi: ";
        public const string UI_FetchAIErr = "Gagal menganalisis seksi: ";
        public const string UI_ErrExcelFailed = "Gagal mengekspor matriks revisi: ";

        // Prompt AI
        public const string UI_AiSystemPromptWord = "Anda asisten penulisan skripsi berbahasa Indonesia. Perbaiki teks sesuai catatan dosen. Jawab hanya dengan teks pengganti yang siap ditempel ke Word, tanpa penjelasan dan tanpa markdown.";
        public const string UI_AiSystemPromptBatch = "Anda asisten penulisan skripsi berbahasa Indonesia. Perbaiki teks sesuai catatan dosen dengan bahasa akademik yang baku. Jawab hanya dengan teks hasil perbaikan, tanpa penjelasan dan tanpa markdown.";
        public const string UI_AiSystemPromptMentor = "Anda dosen pembimbing skripsi yang teliti. Tinjau seksi skripsi yang diberikan: sebutkan kekurangan isi, struktur dan bahasanya, lalu beri saran perbaikan yang konkret. Jawab dalam bahasa Indonesia, ringkas, tanpa markdown.";
        public const string UI_PromptDefaultProvider = "Penyedia AI: bawaan.";
        public const string UI_PromptActiveProvider = "Penyedia AI: ";
        public const string UI_PromptCustomKey = "\nAPI key: ";
        public const string UI_AiPromptUserRevisionRefactor = "Teks asli:\n{0}\n\nCatatan dosen:\n{1}\n\nTulis ulang teks asli sehingga catatan dosen terpenuhi.\n\n{2}{3}";
        public const string UI_AiPromptUserRevisionBatch = "Teks asli:\n{0}\n\nCatatan dosen:\n{1}\n\nTulis ulang teks asli sehingga catatan dosen terpenuhi.";
        public const string UI_AiPromptUserCommentTemplate = "{0}Tinjau seksi skripsi berikut dan beri saran perbaikan:\n\n{1}";
    }
}
