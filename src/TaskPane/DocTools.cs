using System.Collections.Generic;

namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Teks dialog Komparasi Dokumen dan Input Revisi Manual, disimpan terenkripsi di kode pemanggil; Ax mengembalikan teks aslinya.
    /// </summary>
    public static class DocTools
    {
        public const string Up = "Asisten Skripsi";
        public const string ZeroWidth = "";

        static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "Goz5WtPlKQkq1zl1a+FJtQ==", "Segoe UI" },
            { "I97yiXV6C/YMEIzTDjt+eA==", "Batal" },
            { "KE/X8QWRSAraFRX2ZWKvRMC4fs4cyF+CstMAZmoVuvQ=", "Sekadar informasi" },
            { "3skbDzzNwJ3j1ww8EYGCOA==", "Info:" },
            { "FHhIC5pI7ac6ltMAzYnGWSGwOFeER1SgWJWqxsXfxwM=", "Tidak perlu direvisi" },
            { "9V8bVF+SBIaoJzaLOOX9PA==", "Sudah benar" },
            { "AvlOEYLvC/GphHYdeK+XUC5BO6pq829bAH7e6VPiTVY=", "Sudah sesuai, lanjutkan" },
            { "n9rQusM9yVQ8fqJKWtoZWwTL/Jjo3lUTlRTtLLyXloY=", "Tambah Revisi Manual" },
            { "0Ah72VZSW1tQAXlo9Uj6XT8ZaRQrnW72pOfLTJcq9TE=", "Input Revisi Manual Dosen" },
            { "GpIgklZLkCOUXe9lq1aYYImQCYMlk+bYh+fd0GP+JyjYp/pZ83n2Fbp6yDeiAVoc", "Catat revisi dosen yang tidak berupa komentar" },
            { "gnD87x98m+P8sNqrRsS0VhHgpnINX3Id6zrBF9zygPw=", "Simpan ke Daftar Revisi" },
            { "QtRENK6SpVLVUUwIRFc3XqHMWRr50YvstdqmXByoF0s=", "Teks yang perlu direvisi:" },
            { "9uGHitVYkqTfJYuBrKNXNKrgLPIKyX6yt1Z3fiKHp04=", "Catatan / kritik dosen:" },
            { "ltY9yXVIpRvKN7Sq1zsgA2m5bHBtsJQbY7T8odLT6EXrpwFqocahAU9G7ynmSrmqunc9Lrk/RMXiFqSc2uzXWw==", "Catatan / kritik dosen wajib diisi sebelum disimpan." },
            { "T29ja+YPAOAVyPaOD5vIjw==", "Banding Dokumen" },
            { "PxTDCYjUM7E/XF98DjSS49Bm6KglF6jK0XiKhLSdrcY=", "Komparasi Dokumen Lama & Baru" },
            { "u4/oQjRrgJNHC9HeJqzdday+SyuPTBpeRUBXrHHX7eiBz7avzgH+f/yhlCuzhylE", "Lihat apa saja yang berubah setelah revisi." },
            { "4LNIOiqB6iAVZ2QmE8CPUCfMM1KDcR+NDEAp86+jcAaIGZDctZ+rDy97WgrdtCm/", "Langkah 1: Dokumen lama (sebelum revisi)" },
            { "Qk2iICVR3CXXQFWv6UDTOQ==", "Dokumen Aktif" },
            { "uK0RtQ8tyPYAY4TFOgw5xQ==", "Telusuri" },
            { "bC2K0FPthItMG4MED84EVyUyWrYurp7zVZsIb/At8vmJUjLd2pnZaDpS3kfBcDxi", "Langkah 2: Dokumen baru (setelah revisi)" },
            { "PU8iuyWF+cWkHzhdIrpucxsMl+g24TfNvBGpJ9crzNo=", "Opsi Perbandingan" },
            { "mdozf/yiXlgtmzdwRydfSTqumzoV+PtI2Rr1YC8GY+68M8uOlkiuuHaQZw3UBwHt", "Tandai teks yang ditambahkan (garis bawah)" },
            { "xNgzBr+secmyCIC5UHeocTGWoiFMJIIYxe07a27pmt6zLFxttTVpR6Yj8sZJwKCO", "Tandai teks yang dihapus (dicoret)" },
            { "wWZ7yq05U0/iI+BHXWp2jw7I1T8DveXUf9bkSnA1Z4T7rzH9rNROm3SqmTfXDrxg", "Abaikan track changes yang sudah ada" },
            { "6dXSS5PLJiYAJm5uMtIlazsMl+g24TfNvBGpJ9crzNo=", "Pilih dokumen lama dan baru." },
            { "em11KoGg5OCq+V9DGr3fmhqLaqhuoGEQvELwPzEldptty9Zg4zyo14uBfkD89VPz", "Jalankan Perbandingan Dokumen di Word" },
            { "WrlckY3vuPOGC3oFyDI7IkQNQTVMWF2z3PWZStaPucLlf5Fo5VpKouYZ6pji9TUo", "Dokumen aktif terdeteksi sebagai dokumen lama." },
            { "2vnLBSMOXVUzk5BZ0zljDsrla74mtJXeK1BQPfP5uUjeIYfFbKPgBheIjdyfJZac", "Tidak ada dokumen yang terbuka di Word." },
            { "2hbY2PoA2Wjw1ztfouySby01OVnZb7FyT5DZB84j0VtqV/pIY16aYE9OoWYjcWbQ", "Simpan dulu dokumen aktif sebagai file." },
            { "JDo9H4h7v+URYhyN4dPCRrs+Cf89hPY8LxeqvdMILQ+hNQQlHYvos9DTg7N8b7+8", "Dokumen aktif dipakai sebagai dokumen lama." },
            { "zScevk5n7OQKNtONT/ceaATOX6RAk/EGZWcrAmRVBg8=", "Gagal membaca dokumen aktif: " },
            { "pYi7MXxzMecBkuBjzp8/fMM+PaFpUHJg6jZ6nbQJcus=", "Pilih Dokumen Lama" },
            { "HhPI4BzacIOPs2FHY6R3SWsBv05zpYEQojKHLKUBoBs=", "Pilih Dokumen Baru (Revisi)" },
            { "Ot0gN4uaJ9lwhZ8WqI1IvA==", "Word|*.doc*" },
        };

        public static string Ax(string encoded)
        {
            return texts[encoded];
        }
    }
}
