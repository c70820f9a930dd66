using System.Collections.Generic;

namespace AsistenSkripsi.TaskPane
{
    // Texts of the sidebar's AI chat panel and of the revision-matrix export, by key.
    internal static class L10n
    {
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            // Chat panel
            { "ai_header_title", "💬 Asisten AI Skripsi" },
            { "ai_header_subtitle", "Tanyakan apa saja atau beri perintah untuk dokumen aktif." },
            { "ai_header_settings_text", "⚙️ Pengaturan" },
            { "ai_header_settings_tooltip", azm.ben.By() },
            { "ai_header_refresh_tooltip", "Klik untuk memperbarui ringkasan dokumen aktif" },
            { "ai_header_new_chat_text", "＋ Chat Baru" },
            { "ai_header_new_chat_tooltip", "Mulai percakapan baru; riwayat percakapan ini dihapus" },
            { "ai_header_clear_all_text", "🗑 Hapus Semua" },
            { "ai_header_clear_all_tooltip", "Hapus percakapan, sesi multi-paragraf, dan riwayatnya" },
            { "ai_header_history_text", "🕘 Riwayat" },
            { "ai_header_history_tooltip", "Lihat riwayat percakapan AI sesi ini" },
            { "ai_input_hint", "Ketik pertanyaan atau perintah…" },
            { "ai_input_tooltip", "Ketik pertanyaan atau perintah, lalu tekan Enter untuk mengirim." },
            { "ai_input_tooltip_chat", "Mode Berdiskusi: perintah format dikenali otomatis, pertanyaan dijawab AI. Tekan Enter untuk mengirim." },
            { "ai_input_tooltip_tutorial", "Mode Tutorial: AI menjalankan permintaan Anda dan menjelaskan langkah-langkahnya. Tekan Enter untuk mengirim." },
            { "ai_input_tooltip_command", "Mode Perintah Kilat: hasil tulis ulang dan suntingan AI langsung diterapkan ke dokumen. Tekan Enter untuk mengirim." },
            { "ai_send_btn_text", "➤" },
            { "ai_greeting", "👋 Halo! Saya Asisten Skripsi. Blok teks di dokumen lalu ketik perintah seperti \"rapikan paragraf\", \"spasi 1.5\", atau \"buat daftar isi\", atau ajukan pertanyaan seputar skripsi Anda." },
            { "mode_chat", "💬 Berdiskusi" },
            { "mode_chat_tooltip", "Diskusi bebas: perintah dikenali otomatis, selebihnya dijawab AI" },
            { "mode_tutorial", "📘 Tutorial" },
            { "mode_tutorial_tooltip", "Setiap pesan dikerjakan AI sebagai perintah, lengkap dengan penjelasannya" },
            { "mode_command", "⚡ Perintah Kilat" },
            { "mode_command_tooltip", "Hasil tulis ulang dan suntingan AI langsung diterapkan ke dokumen" },

            // Revision matrix export
            { "msg_info_title", "Asisten Skripsi - Matriks Revisi" },
            { "msg_matrix_empty", "Dokumen ini tidak memiliki komentar dosen untuk dijadikan matriks revisi." },
            { "msg_matrix_error", "Gagal membuat matriks revisi: " },
            { "msg_arrow", "…" },
            { "msg_paren_close", "\")" },
            { "matrix_dialog_filter_title", azm.ben.bq() },
            { "matrix_dialog_filter_desc", "Komentar dosen akan disusun menjadi tabel matriks revisi di akhir dokumen." },
            { "matrix_question_filter", "Bagaimana status perbaikan setiap komentar ditentukan?" },
            { "matrix_filter_opt_all", "Sesuai status komentar (selesai atau sudah dibalas = sudah diperbaiki)" },
            { "matrix_filter_opt_1", "Tandai semua komentar belum diperbaiki" },
            { "matrix_filter_opt_2", "Tandai semua komentar sudah diperbaiki" },
            { "matrix_undo_record_name", azm.ben.bq() },
            { "matrix_export_heading", "MATRIKS PERBAIKAN REVISI" },
            { "matrix_export_font", "Times New Roman" },
            { "matrix_export_h1", "No." },
            { "matrix_export_h2", "Halaman / Bagian" },
            { "matrix_export_h3", "Catatan Dosen" },
            { "matrix_export_h4", "Tanggapan / Perbaikan" },
            { "matrix_export_h5", "Status" },
            { "matrix_export_h6", "Paraf Dosen" },
            { "matrix_na_txt", "" },
            { "matrix_page_format", "Hal. {0}\n{1}" },
            { "matrix_quote_prefix", "(\"" },
            { "matrix_default_author", "Dosen Pembimbing" },
            { "matrix_author_separator", ": " },
            { "matrix_separator_rep", "; " },
            { "matrix_status_done", "Sudah" },
            { "matrix_status_not_done", "Belum" },
            { "matrix_note_clean", "Sudah diperbaiki sesuai catatan dosen." },
            { "matrix_note_not_done", "Belum ditanggapi atau diperbaiki." },
            { "matrix_summary_msg", "Matriks revisi berhasil dibuat di akhir dokumen.\n\nJumlah komentar: {0}\nSudah diperbaiki: {1}\nBelum diperbaiki: {2}" },
        };

        public static string T(string key)
        {
            string text;
            return key != null && Texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
