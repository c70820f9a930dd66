using System;

namespace AsistenSkripsi.Localization
{
    /// <summary>
    /// Texts written in both languages where they are used: T("Indonesian", "English") gives the one of the
    /// sidebar's language, Indonesian unless the language is set to English ("en").
    /// </summary>
    public static class AppLocalization
    {
        public static string Language { get; set; } = "id";

        public static string T(string indonesian, string english)
        {
            return string.Equals(Language, "en", StringComparison.OrdinalIgnoreCase) && english != null ? english : indonesian;
        }
    }
}
