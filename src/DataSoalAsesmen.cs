namespace AsistenSkripsi.TaskPane
{
    // Satu baris tabel penyusunan soal (SisipkanTabelSoal): nomor soal dan keterangan penyusunannya.
    public class DataSoalAsesmen
    {
        public int NomorUrut { get; set; }
        public string Penyusun1 { get; set; }
        public string Penyusun2 { get; set; }
        public string TugasAsesor { get; set; }
        public string JenisSoal { get; set; }
        public string NomorLO { get; set; }
        public string NomorLK { get; set; }
        public string Keterangan { get; set; }
    }
}
