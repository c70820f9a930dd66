namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Teks templat dokumen: penanda isian templat kosong dan baris lembar pengesahan ujian.
    /// </summary>
    internal static class AppConfig
    {
        public const string LangMetinAtuan1 = "[Ketik teks di sini]";
        public const string LangMetinAtuan2 = "【Ketik teks di sini】";
        public const string LangMetinRingkasanA = "LEMBAR PENGESAHAN";
        public const string LangMetinRingkasanB = "LAPORAN HASIL UJIAN";
        public const string LangMetinPenanggungJawab = "Penanggung Jawab:";
        public const string LangMetinPemeriksa = "Pemeriksa,";
        public const string LangMetinMengetahui = "Mengetahui,";
        public const string LangMetinDosenPenguji = "Dosen Penguji";
        public const string LangMetinDosenPembimbing = "Dosen Pembimbing";
    }

    /// <summary>
    /// Isian pengguna untuk templat lembar pengesahan.
    /// </summary>
    internal sealed class TemplateFormInput
    {
        public string FontName = "Times New Roman";
    }
}
