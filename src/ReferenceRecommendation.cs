namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Satu rekomendasi sumber referensi untuk bab skripsi: nomor, prioritas, jurnal, Perpusnas,
    /// skripsi/tesis, perpustakaan digital, repositori, kesesuaian dan catatan.
    /// </summary>
    internal sealed class ReferenceRecommendation
    {
        public int ReferenceNumber;
        public string PriorityLabel;
        public string JournalSource;
        public string PerpusnasSource;
        public string ThesisSource;
        public string DigitalLibrarySource;
        public string RepositorySource;
        public string RelevanceLevel;
        public string RecommendationNote;
    }
}
