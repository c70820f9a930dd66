namespace AsistenSkripsi.TaskPane
{
    // Texts of the chat tab ("Ruang Cerdas Alur Skripsi").
    internal static class Lokalisasi
    {
        // Chapter headings start with this word; the topic taken from the document skips them.
        public const string chatTanyaSkripsiBab = "BAB";
    }
}
