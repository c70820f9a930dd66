// Stand-in for the decryption of the dialog texts that the first commit holds encrypted: Ax gives the string table's fixed placeholder.
namespace AsistenSkripsi.TaskPane
{
    public static class DocTools
    {
        public const string Up = "Asisten Skripsi";
        public const string ZeroWidth = "";

        public static string Ax(string encoded)
        {
            return azm.ben.Placeholder;
        }
    }
}
