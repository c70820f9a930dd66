namespace AsistenSkripsi.TaskPane
{
    /// <summary>
    /// Teks dan simbol yang ditampilkan oleh <see cref="ModernDropdown"/>.
    /// </summary>
    internal static class AppText
    {
        public const string ChevronDown = "▾";
        public const string ChevronUp = "▴";
        public const string ChooseOption = "Pilih...";
        public const string Checkmark = "✓";
    }
}
