using System.Collections.Generic;

namespace Lich.Common
{
    /// <summary>Texts of the sidebar's comment list (lecturer comments, replies, track changes).</summary>
    public static class Loc
    {
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            // Lacak Perubahan
            { "sidebar_track_btn_active", azm.ben.kv() + ": Aktif" },
            { "sidebar_track_btn_inactive", azm.ben.kv() + ": Mati" },
            { "sidebar_track_status_active", "✓ Lacak Perubahan aktif: setiap suntingan tercatat sebagai revisi." },
            { "sidebar_track_status_inactive", "Lacak Perubahan nonaktif: suntingan tidak lagi ditandai sebagai revisi." },

            // Daftar komentar
            { "sidebar_no_active_doc", "📊 Dokumen belum dibuka" },
            { "sidebar_no_comments", "📊 Belum ada komentar di dokumen ini" },
            { "sidebar_comment_click_hint", "Belum ada komentar dosen. Klik 🔄 Segarkan setelah membuka berkas revisi, atau blok teks lalu tambahkan komentar." },
            { "sidebar_total_comments_format", "📊 {0} komentar: {1} selesai, {2} belum" },
            { "sidebar_load_error_prefix", "⚠️ Gagal memuat komentar: " },
            { "sidebar_default_author", "Dosen Pembimbing" },
            // Teks kosong: komentar tanpa isi/teks rujukan dan tanpa balasan tidak menampilkan apa-apa.
            { "sidebar_no_text", "" },
            { "sidebar_reply_tag", " ↩ " },

            // Kartu komentar
            { "sidebar_author_format", "#{0} · {1}" },
            { "sidebar_resolved_tag", "✓ Selesai" },
            { "sidebar_replied_tag", "💬 Dibalas" },
            { "sidebar_unreplied_tag", "⏳ Belum Dibalas" },
            { "sidebar_anchor_format", "Pada teks: “{0}”" },
            { "sidebar_reply_prefix", "↩ Balasan: " },
            { "sidebar_btn_lihat", "🔍 Lihat" },
            { "sidebar_btn_balas", "💬 Balas" },
            { "sidebar_btn_resolve", "✓ Selesai/Buka" },
            { "sidebar_btn_del", "🗑 Hapus Diskusi" },
            { "sidebar_btn_del_res", "🗑 Hapus (Sudah Tuntas)" },
            { "sidebar_btn_del_reply", "↩ Hapus Balasan Terakhir" },

            // Konfirmasi dan dialog balasan
            { "sidebar_confirm_del_thread_msg", "Hapus komentar ini beserta seluruh balasannya dari dokumen?" },
            { "sidebar_confirm_del_thread_title", "Hapus Diskusi" },
            { "sidebar_confirm_del_reply_msg", "Hapus balasan terakhir pada komentar ini?" },
            { "sidebar_confirm_del_reply_title", "Hapus Balasan" },
            { "sidebar_dialog_reply_title", "Balas Komentar Dosen" },
            { "sidebar_dialog_reply_prompt", "Tulis balasan Anda untuk komentar ini:" },
            { "sidebar_btn_ok", "Kirim" },
            { "sidebar_btn_cancel", "Batal" },

            // Status dan pesan
            { "sidebar_comment_added", "✓ Komentar ditambahkan pada teks terpilih." },
            { "sidebar_reply_added", "✓ Balasan ditambahkan ke komentar." },
            { "sidebar_err_add_comment", "Gagal menambahkan komentar: " },
            { "sidebar_err_reply_add", "Gagal menambahkan balasan pada komentar ini." },
            { "sidebar_alert_title", "Peringatan" },
        };

        public static string Str(string key)
        {
            string text;
            return key != null && Texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
