namespace AsistenSkripsi.TaskPane
{
    internal partial class Strings
    {
        // Texts of the sidebar chat: document details, quick-action chips, the document context sent to the AI, chat bubbles.
        internal static class Tr
        {
            // Document details in the chat header
            public const string NoDocumentOpen = "Dokumen belum dibuka";
            public const string OpenWordToUse = "Buka dokumen skripsi di Word untuk mulai menggunakan asisten.";
            public const string FilePrefix = "📄 ";
            public const string SelectionStatsFormat = "{0} kata diblok • halaman {1} dari {2}";
            public const string CursorInsideTable = "Kursor di dalam tabel • halaman {0} dari {1}";
            public const string CursorAtPageLine = "Kursor di halaman {0} dari {1}";
            public const string SampleSitation = "";

            // Quick-action chips: inside a table
            public const string ChipFlawlessTable = "✅ Cek aturan tabel";
            public const string ChipAcademicTableLang = "📝 Bahasa tabel akademik";
            public const string ChipLinkAuditTable = "🔗 Audit rujukan tabel";
            public const string ChipApaAuthorsCorner = "📚 Sitasi APA dalam tabel";
            public const string ChipAnalyzeTableResults = "📊 Analisis hasil tabel";
            public const string ChipCreateTablePartner = "➕ Buat tabel pendamping";

            // Quick-action chips: selection that names a chapter
            public const string ChipExplainActualBab = "📖 Jelaskan isi bab";
            public const string ChipCheckFigureTableLink = "🔍 Cek rujukan tabel/gambar";
            public const string ChipCreateBabNavigation = "🧭 Buat navigasi bab";
            public const string ChipStatementLinkCheck = "🔗 Cek kaitan pernyataan";

            // Quick-action chips: selection that names a table or figure
            public const string ChipExplainTableContent = "📋 Jelaskan isi tabel";
            public const string ChipCreateTableFromText = "🔄 Buat tabel dari teks";
            public const string ChipNoSemicolonUse = "✂️ Rapikan titik koma";

            // Quick-action chips: selected text
            public const string ChipImproveGrammar = "✍️ Perbaiki tata bahasa";
            public const string ChipCorrectDictionWhy = "🎯 Koreksi diksi + alasan";
            public const string ChipParaphraseAca = "🔁 Parafrase akademik";
            public const string ChipCleanParaphraseMarks = "🧹 Bersihkan tanda parafrase";
            public const string ChipPutActiveSubject = "👤 Jadikan kalimat aktif";
            public const string ChipPlagiarismSolution = "🛡️ Solusi plagiarisme";
            public const string ChipNumbersSeparator = "🔢 Penulisan angka";
            public const string ChipAcronymsSpecial = "🔤 Singkatan & akronim";
            public const string ChipTrimSwords = "✂️ Pangkas kata jenuh";
            public const string ChipFixApaTerms = "📐 Istilah gaya APA";

            // Quick-action chips: whole document
            public const string ChipAnalyzeProblemRqs = "❓ Analisis rumusan masalah";
            public const string ChipFormatApaReferences = "📚 Format referensi APA";
            public const string ChipExtractKeywordsProof = "🔑 Ekstrak kata kunci";
            public const string ChipTableIllustration = "🖼️ Tabel & ilustrasi";
            public const string ChipExtractFindings = "📈 Ekstrak temuan penelitian";
            public const string ChipScoreOriginality = "💡 Nilai orisinalitas";
            public const string ChipShowZeroViolations = "🚫 Tampilkan pelanggaran format";
            public const string ChipCheckCaption = "🏷️ Cek caption";
            public const string ChipFormatHeaders = "🔠 Rapikan heading";
            public const string ChipValidateApaRefs = "✔️ Validasi referensi APA";
            public const string ChipCheckCitation = "🔎 Cek sitasi";
            public const string ChipNormalizeAbstract = "📄 Rapikan abstrak";
            public const string ChipLiteratureMissing = "🕳️ Celah literatur";
            public const string ChipCreateMethodology = "🧪 Susun metodologi";
            public const string ChipValidateTableFormat = "📏 Validasi format tabel";
            public const string ChipFormatAnnex = "📎 Format lampiran";
            public const string ChipEnglishAbstractAutofix = "🌐 Perbaiki abstract (Inggris)";
            public const string ChipAlignAbstractConsistency = "⚖️ Samakan abstrak & abstract";
            public const string ChipCreateFlowchart = "🔀 Buat diagram alir";
            public const string ChipExplainProcess = "⚙️ Jelaskan alur proses";
            public const string ChipAnalyzeGraph = "📉 Analisis grafik";
            public const string ChipCheckTableFigureConsistency = "🔗 Konsistensi tabel & gambar";
            public const string ChipValidateAllIllustrationApa = "🔢 Cek penomoran ilustrasi";
            public const string ChipVerifyAllIllustrationLinks = "🔗 Cek rujukan semua ilustrasi";
            public const string ChipExtractKeywordsFaculty = "🗝️ Kata kunci abstrak";
            public const string ChipExplainSyntax = "🧩 Jelaskan struktur kalimat";
            public const string ChipCheckBahasaBanget = "🗣️ Cek bahasa tidak baku";
            public const string ChipDetectLogicGap = "🧠 Deteksi celah logika";
            public const string ChipStandardUnit = "📐 Satuan SI baku";
            public const string ChipProofreadAi = "🔍 Proofread AI";
            public const string ChipMasterClean = "🧼 Bersihkan format total";
            public const string ChipNormalIssues = "🩹 Perbaikan aman";
            public const string ChipCreateGannt = "📅 Buat jadwal penelitian (Gantt)";
            public const string ChipFormatCriteria = "📋 Kriteria BAB III";
            public const string ChipAddCompliance = "✅ Kelengkapan BAB III";
            public const string ChipCheckIllustrationRefs = "🖼️ Cek rujukan ilustrasi";
            public const string ChipProtocolTable = "📊 Tabel protokol penelitian";
            public const string ChipPolishFormula = "➗ Rapikan rumus";
            public const string ChipPolishTitlePage = "📘 Rapikan halaman judul";
            public const string ChipPolishApprovalPage = "🖊️ Rapikan halaman pengesahan";
            public const string ChipCompileReferenceDashboard = "📚 Rekap daftar pustaka";
            public const string ChipMapMiddleChaptersBab2 = "🗺️ Peta isi BAB II";
            public const string ChipAutoDrawFigureBab2 = "🖌️ Kerangka gambar BAB II";

            // Document context sent to the AI
            public const string CtxNoDocument = "Tidak ada dokumen Word yang terbuka.";
            public const string CtxHeader = "[KONTEKS DOKUMEN WORD]";
            public const string CtxFilePrefix = "Nama file: ";
            public const string CtxPositionFormat = "Posisi kursor: halaman {0} dari {1}.";
            public const string CtxTableSizeFormat = "Kursor berada di dalam tabel berukuran {0} baris × {1} kolom.";
            public const string CtxTableUnknown = "Kursor berada di dalam tabel.";
            public const string CtxNotInTable = "Kursor tidak berada di dalam tabel.";
            public const string CtxTruncated = " …(dipotong)";
            public const string CtxSelectionLengthFormat = "Teks yang diblok pengguna ({0} karakter):";
            public const string CtxSelectionOpen = "---\n";
            public const string CtxBlockClose = "\n---";
            public const string CtxNoSelection = "Pengguna tidak memblok teks apa pun.";
            public const string CtxDocumentOpen = "Cuplikan awal dokumen:\n---\n";
            public const string RxContextCleanA = @"[\r\n\a\f\v]+";
            public const string RxContextCleanB = @"[ \t]{2,}";
            public const string ContextJoiner = " ";
            public const string ContextCleanBReplacement = " ";
            public const string TruncatedSuffix = "…";
            public const string CtxPageContextFormat = "Paragraf di sekitar kursor (halaman {0}): {1}";
            public const string CtxHeadingsPrefix = "Judul bagian dalam dokumen: ";
            public const string CtxHeadingsSeparator = " | ";
            public const string CtxActiveModePrefix = "Aksi cepat yang dipilih pengguna: ";

            // Chat bubbles and history
            public const string ChatSystemRole = "user";
            public const string ChatAiRole = "assistant";
            public const string ChatSuggestionPrefix = "💡 Saran: ";
            public const string DemoReplace = "Ganti Teks Terpilih";
            public const string ChatApplyBorderColor = "#0284C7";
            public const string TooltipChatApply = "Ganti teks yang Anda blok di dokumen dengan hasil ini";
            public const string ChatApplyActionTitle = "Terapkan hasil AI ke teks terpilih";
            public const string ChatApplied = "✓ Sudah diterapkan";
            public const string ChatApplyFailed = "⚠️ Hasil gagal diterapkan ke dokumen: ";
            public const string ExplainedResultSeparator = "\n\nHasil:\n";
        }
    }
}
