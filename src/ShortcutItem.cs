namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Satu pintasan keyboard add-in: fungsi yang dijalankan, tombol bawaannya, dan tombol yang dipilih pengguna.
    /// </summary>
    public class ShortcutItem
    {
        public string Id { get; private set; }
        public string Name { get; private set; }
        public string KeyCode { get; private set; }
        public string PrimaryKey { get; set; }
        public string AltKey { get; private set; }
        public string Category { get; private set; }
        public string Description { get; private set; }

        public ShortcutItem(string id, string name, string keyCode, string primaryKey, string altKey, string category, string description)
        {
            Id = id;
            Name = name;
            KeyCode = keyCode;
            PrimaryKey = primaryKey;
            AltKey = altKey;
            Category = category;
            Description = description;
        }
    }
}
