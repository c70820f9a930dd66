namespace AsistenSkripsi.Localization
{
    /// <summary>
    /// Kode format nomor halaman yang dikirim dialog Rentang Halaman ke makro Word.
    /// </summary>
    public static class RuntimeCatalog
    {
        public const string PageNumberFormatDecimal = "DECIMAL";
        public const string PageNumberFormatDecimalDash = "DECIMAL_DASH";
        public const string PageNumberFormatLowerRomanParen = "LOWER_ROMAN";
        public const string PageNumberFormatLowerRomanDash = "LOWER_ROMAN_DASH";
        public const string PageNumberFormatLowerLetterParen = "LOWER_LETTER";
        public const string PageNumberFormatLowerLetterDash = "LOWER_LETTER_DASH";
        public const string PageNumberFormatNone = "NONE";
    }
}
