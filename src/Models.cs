/*
 * Data holder for one imported question, with its number, question text, answer options, type and
 * a separately kept raw text field.
 */
using System.Collections.Generic;

namespace AsistenSkripsi
{
    /// <summary>
    /// Model item soal hasil impor
    /// </summary>
    public class ItemSoalImport
    {
        public int Nomor { get; set; }
        public string Pertanyaan { get; set; }
        public List<string> Opsi { get; set; }
        public string Tipe { get; set; }
        public string RawTOEFL { get; set; }

        /// <summary>
        /// Starts every field except Nomor non-null: an empty option list, empty strings and type
        /// "PG".
        /// </summary>
        public ItemSoalImport()
        {
            Opsi = new List<string>();
            Tipe = "PG";
            Pertanyaan = "";
            RawTOEFL = "";
        }
    }
}
