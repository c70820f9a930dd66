namespace AsistenSkripsi.Services
{
    /// <summary>
    /// Identitas add-in yang ditampilkan di kepala panel standar kampus (tab Format).
    /// </summary>
    internal static class WordAddIn
    {
        internal static class Branding
        {
            public static string ProjectNameCode { get { return azm.ben.ab(); } }

            // Lencana paket lisensi aktif, atau keterangan lisensi tidak aktif.
            public static string LicenseBadge
            {
                get
                {
                    AsistenSkripsi.TaskPane.PintasLicenseInfo license = AsistenSkripsi.TaskPane.PintasLicenseManager.Current;
                    return license != null && license.IsActive ? (license.Tier ?? azm.ben.bg()) : azm.ben.bf();
                }
            }

            public const string AuthorLabel = "Dibuat oleh Elvaza";
            public const string StandardAuto = "Deteksi otomatis dari dokumen";
            public const string StandardUniversity = "Pedoman resmi universitas Anda";
            public static string Description { get { return azm.ben.ab() + " v" + AsistenSkripsi.TaskPane.PintasApp.CurrentVersion + " — asisten penulisan skripsi. Periksa kembali hasil AI sebelum diserahkan ke dosen pembimbing."; } }
        }
    }
}
