namespace AsistenSkripsi.TaskPane
{
    public partial class SidebarWpfView
    {
        // Tabel identitas tim peneliti
        private static string res_str_TabelLU_Title() { return azm.ben.awm(); }
        private static string res_str_TabelLU_Label() { return azm.ben.awN(); }
        private static string res_str_Fn() { return "Times New Roman"; }
        private static string res_str_NoL() { return "No."; }
        private static string res_str_NamaPelaku() { return "Nama Pelaku"; }
        private static string res_str_JenisKelamin() { return "Jenis Kelamin"; }
        private static string res_str_UsiaTahun() { return "Usia (Tahun)"; }
        private static string res_str_SINTAID() { return "SINTA ID"; }
        private static string res_str_ORCIDID() { return "ORCID ID"; }
        private static string res_str_ID() { return "1"; }
        private static string res_str_Ft() { return "2"; }
        private static string res_str_Fs() { return "3"; }
        private static string res_str_NamaPenanggungJawab() { return "[Nama Penanggung Jawab]"; }
        private static string res_str_NamaAnggota() { return "[Nama Anggota 1]"; }
        private static string res_str_NamaAnggota2() { return "[Nama Anggota 2]"; }
        private static string res_str_Manajemen() { return "Manajemen"; }
        private static string res_str_SistemInformasi() { return "Sistem Informasi"; }
        private static string res_str_SistemInformasi2() { return "Sistem Informasi"; }
        private static string res_str_DoktorMagister() { return "Doktor/Magister"; }
        private static string res_str_Sarjana() { return "Sarjana"; }
        private static string res_str_Sarjana2() { return "Sarjana"; }
        private static string res_str_Laki() { return "L"; }
        private static string res_str_OrcidPenanggungJawab() { return "0000-0000-0000-0000"; }
        private static string res_str_Orcid1() { return "0000-0000-0000-0000"; }
        private static string res_str_Orcid2() { return "0000-0000-0000-0000"; }
        private static string res_str_Jumlah() { return "Jumlah anggota tim: 3 orang (1 penanggung jawab, 2 anggota)."; }

        // Penomoran keterangan tabel dan gambar bernomor bab romawi (Tabel II.1, Gambar III.2)
        private static string res_str_re_TableRomawi() { return @"^Tabel\s+([IVX]+)\.(\d+)\s*(.*)$"; }
        private static string res_str_reg_WarnTable() { return "⚠️ Tabel {0}.{1} seharusnya Tabel {0}.{2} (\"{3}\")"; }
        private static string res_str_re_RepTableRomawi() { return "Tabel {0}.{1} {2}\r"; }
        private static string res_str_re_FindTableRomawi() { return "Tabel {0}.{1}"; }
        private static string res_str_re_GambarRomawi() { return @"^Gambar\s+([IVX]+)\.(\d+)\s*(.*)$"; }
        private static string res_str_reg_WarnFigure() { return "⚠️ Gambar {0}.{1} seharusnya Gambar {0}.{2} (\"{3}\")"; }
        private static string res_str_re_RepGambarRomawi() { return "Gambar {0}.{1} {2}\r"; }
        private static string res_str_re_FindGambarRomawi() { return "Gambar {0}.{1}"; }

        // Baris sumber di bawah tabel atau gambar: pemilik karya, lalu sumbernya di tepi kanan
        private static string res_str_SourceText() { return "Sumber: {0}\t\t{1}"; }
    }
}
