namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Satu rekomendasi sumber referensi untuk bab skripsi: nomor (A), prioritas (brs), jurnal (a), Perpusnas (B),
    /// skripsi/tesis (b), perpustakaan digital (C), repositori (c), kesesuaian (D) dan catatan (d).
    /// </summary>
    internal sealed class azt
    {
        public int A;
        public string brs;
        public string a;
        public string B;
        public string b;
        public string C;
        public string c;
        public string D;
        public string d;
    }
}
